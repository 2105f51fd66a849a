/*
 * EncounterModifier holds a trigger condition, an Asset reference, an integer value, a Season, a
 * list of Abilities and a tag ID, and turns its abilities into command lists for an owner or a
 * ModifierContainer. Most of the code converts it to and from several forms: a pack list of
 * dictionaries, a plain binary stream, a version-safe binary stream with keyed field blocks, an
 * item stream read and written through FileStringSaver and FileStringLoader, and a
 * GStringWriter/GStringReader text form, plus overlays applied through LoadMod and InitMod. In
 * every form, a reference to a registered static object is written as its ID and resolved through
 * ClassCreator on reading. Other nested objects are written in full the first time a writer meets
 * them, and later occurrences refer back by a hash, so objects shared inside one stream stay
 * shared after reading. Fields are written and read in one fixed order: ID, Condition, Object,
 * Value, Season, Abilities, Tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeExtensions;
using DeInspektor;
using Sirenix.Serialization;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

namespace LogicEngine
{
	public class EncounterModifier : BaseObject, IPackable, IClonable
	{
		/// <summary>
		/// Invoked by the parameterless constructor for each instance it builds, including those
		/// created during unpacking and deserialization; the copy constructor does not invoke it.
		/// </summary>
		public static Action<EncounterModifier> OnObjectCreated;
	
		/// <summary>
		/// Index of this object's dictionary in the pack list of the most recent Pack pass; Pack
		/// returns it as a back-reference when this object is visited again in the same pass.
		/// </summary>
		public int	           Pack_Num ;
		/// <summary>
		/// Pass ID of the most recent Pack call that packed this object; Pack compares it with the
		/// current pass ID to tell whether this object has already been packed.
		/// </summary>
		public long	           Pack_ID ;
		
		/// <summary>
		/// Static object ID returned by Static_ObjectID. Only Deserialize sets it, and only when
		/// isStatic is true. When it is nonzero and registered, Pack writes a reference string
		/// instead of the field values.
		/// </summary>
		public long EncounterModifier_ObjectID;

		/// <summary>
		/// Reads one field's payload from the reader at its current position and stores it on obj.
		/// </summary>
		private delegate void DReadEncounterModifierField(GBufferReader br, EncounterModifier obj);

		/// <summary>
		/// Lookup used by DeserializeFieldVersionSafe. Each field appears under two keys, one built
		/// from the name and type strings and one built from two numbers, and both keys map to the
		/// same reading logic. The version-safe writer emits both keys for every field, and the
		/// reader falls back to the second key when the first is unknown.
		/// </summary>
		private static Dictionary<string, DReadEncounterModifierField> ReadField = new Dictionary<string, DReadEncounterModifierField>()
		{
			{ Utils.GetHash("ID", "long"), (br, obj) => obj.ID = br.ReadInt64() },
			{ Utils.GetHash(3567536618255688389, 8), (br, obj) => obj.ID = br.ReadInt64() },
			{ Utils.GetHash("Condition", "eModifierCondition"), (br, obj) => obj.Condition = (eModifierCondition)br.ReadInt32() },
			{ Utils.GetHash(5009695318766745482, 5153809933162475980), (br, obj) => obj.Condition = (eModifierCondition)br.ReadInt32() },
			{ Utils.GetHash("Object", "Asset"), (br, obj) => {
				// The first Int32 is a marker: -1 means null, -2 means an Int64 static object ID
				// follows, and any other value is a hash local to this stream. If the reader
				// already knows that hash, the shared instance is reused; otherwise a type name
				// and the object's body follow.
				int hash = 0;
				hash = br.ReadInt32();
				if (hash == -1) obj.Object = null;
				else if (hash == -2)
				{
				// An ID of 0, or an ID missing from ClassCreator.StaticObjects, leaves the field
				// null; the eight ID bytes are still consumed, so the stream stays aligned.
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Object = (Asset)ClassCreator.StaticObjects[id];
				else obj.Object = null;
				}
				else if (br.ContainReadObject(hash)) obj.Object = (Asset)br.GetReadObject(hash); 
				else  
				{
					// If the named type cannot be created or is not an Asset, the result is null,
					// and neither the hash is registered nor the body read.
					obj.Object = ClassCreator.Create(br.ReadString()) as Asset;
					if (obj.Object != null)
						{
						// The hash is registered before the body is read, so a back-reference to
						// this object found inside its own body resolves to this instance.
						br.AddToReadObject(hash, obj.Object);
						obj.Object.DeserializeBinVersionSafe(br);
					}
				}
			} },
			{ Utils.GetHash(3424445235890461892, 7313750817654571989), (br, obj) => {
				// Same decoding as the string-keyed entry above, reached when the reader looks up
				// the numeric key.
				int hash = 0;
				hash = br.ReadInt32();
				if (hash == -1) obj.Object = null;
				else if (hash == -2)
				{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Object = (Asset)ClassCreator.StaticObjects[id];
				else obj.Object = null;
				}
				else if (br.ContainReadObject(hash)) obj.Object = (Asset)br.GetReadObject(hash); 
				else  
				{
					obj.Object = ClassCreator.Create(br.ReadString()) as Asset;
					if (obj.Object != null)
						{
						br.AddToReadObject(hash, obj.Object);
						obj.Object.DeserializeBinVersionSafe(br);
					}
				}
			} },
			{ Utils.GetHash("Value", "int"), (br, obj) => obj.Value = br.ReadInt32() },
			{ Utils.GetHash(2822094522345986189, 1), (br, obj) => obj.Value = br.ReadInt32() },
			{ Utils.GetHash("Season", "Season"), (br, obj) => {
				int hash = 0;
				hash = br.ReadInt32();
				if (hash == -1) obj.Season = null;
				else if (hash == -2)
				{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Season = (Season)ClassCreator.StaticObjects[id];
				else obj.Season = null;
				}
				else if (br.ContainReadObject(hash)) obj.Season = (Season)br.GetReadObject(hash); 
				else  
				{
					obj.Season = ClassCreator.Create(br.ReadString()) as Season;
					if (obj.Season != null)
						{
						br.AddToReadObject(hash, obj.Season);
						obj.Season.DeserializeBinVersionSafe(br);
					}
				}
			} },
			{ Utils.GetHash(2873212130671378649, 8588829918543060351), (br, obj) => {
				int hash = 0;
				hash = br.ReadInt32();
				if (hash == -1) obj.Season = null;
				else if (hash == -2)
				{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Season = (Season)ClassCreator.StaticObjects[id];
				else obj.Season = null;
				}
				else if (br.ContainReadObject(hash)) obj.Season = (Season)br.GetReadObject(hash); 
				else  
				{
					obj.Season = ClassCreator.Create(br.ReadString()) as Season;
					if (obj.Season != null)
						{
						br.AddToReadObject(hash, obj.Season);
						obj.Season.DeserializeBinVersionSafe(br);
					}
				}
			} },
			{ Utils.GetHash("Abilities", "List<Ability>"), (br, obj) => {
				// A count of -1 gives a null list and 0 gives an empty one. Each element is then
				// read with the same marker scheme used for single references, and null elements
				// keep their slots.
				int hash = 0;
				int counter = 0;
				counter = br.ReadInt32();
				if (counter == -1) obj.Abilities = null;
				else
				{
					obj.Abilities = new List<Ability>();
					for(int i = 0 ; i < counter; i++)
					{
						hash = br.ReadInt32();
						if (hash == -1) obj.Abilities.Add(null);
						else if (hash == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Abilities.Add((Ability)ClassCreator.StaticObjects[id]);
							else obj.Abilities.Add(null);
						}
						else if (br.ContainReadObject(hash)) obj.Abilities.Add((Ability)br.GetReadObject(hash)); 
						else  
						{
							// When the type name does not yield an Ability, a null is added in its
							// place and no body is read for that element.
							Ability val = ClassCreator.Create(br.ReadString()) as Ability;
							if (val != null)
							{
								br.AddToReadObject(hash, val);
								val.DeserializeBinVersionSafe(br);
							}
							obj.Abilities.Add(val);
						}
					}
				}
				
			} },
			{ Utils.GetHash(7459656103186889356, 1549457072735065385), (br, obj) => {
				// Same list decoding as the string-keyed Abilities entry above.
				int hash = 0;
				int counter = 0;
				counter = br.ReadInt32();
				if (counter == -1) obj.Abilities = null;
				else
				{
					obj.Abilities = new List<Ability>();
					for(int i = 0 ; i < counter; i++)
					{
						hash = br.ReadInt32();
						if (hash == -1) obj.Abilities.Add(null);
						else if (hash == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.Abilities.Add((Ability)ClassCreator.StaticObjects[id]);
							else obj.Abilities.Add(null);
						}
						else if (br.ContainReadObject(hash)) obj.Abilities.Add((Ability)br.GetReadObject(hash)); 
						else  
						{
							Ability val = ClassCreator.Create(br.ReadString()) as Ability;
							if (val != null)
							{
								br.AddToReadObject(hash, val);
								val.DeserializeBinVersionSafe(br);
							}
							obj.Abilities.Add(val);
						}
					}
				}
				
			} },
			{ Utils.GetHash("Tag", "long"), (br, obj) => obj.Tag_TagID = br.ReadInt64() },
			{ Utils.GetHash(5158699281099918099, 8), (br, obj) => obj.Tag_TagID = br.ReadInt64() },
		};

		/// <summary>
		/// EntersEncounter and 0 are the defaults that Pack and Save leave out; both readers start
		/// from a fresh or existing instance and keep these values when the entry is absent.
		/// </summary>
		public eModifierCondition	       Condition = eModifierCondition.EntersEncounter ;
		public Asset	                   Object ;
		public int	                       Value = 0 ;
		public Season                      Season;
		/// <summary>
		/// Starts as an empty list. It can become null after reading a count of -1, and every
		/// writer has a separate branch for a null list.
		/// </summary>
		public List<Ability>			   Abilities = new List<Ability>();
		/// <summary>
		/// Optional callback. When set, Tag returns the callback's result, which receives this
		/// modifier and the looked-up tag string.
		/// </summary>
		public DOnGetTagValue<EncounterModifier>	           OnGetTag_Tag = null ;
		/// <summary>
		/// The tag key that every serialized form stores. The string is looked up again through
		/// TagValues each time Tag is read.
		/// </summary>
		public long                            Tag_TagID = 0 ;
		public string Tag { get
		{
			// Without a callback the tag string comes straight from TagValues for Tag_TagID.
			if (OnGetTag_Tag == null) return TagValues.GetValue(Tag_TagID);
			return OnGetTag_Tag(this, TagValues.GetValue(Tag_TagID));
		} }


	   public override string EditorObjectName { get; set; }
		public override string ToString()
		{
			// Produces e.g. "EntersEncounter <Object> -> <abilities>"; string.Format renders a
			// null Object or a null Abilities list as an empty segment.
			return string.Format("{0} {1} -> {2}" 
			   , Condition 
			   , Object 
			   , Abilities?.ElementsToString());
		}

		public EncounterModifier()
		{
			OnObjectCreated?.Invoke(this);
		}

		/// <summary>
		/// Forwards to the base list without passing goInDeep on, while GetAbilityFieldList below
		/// does pass it.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
				
		/// <summary>
		/// Concatenates the commands of each ability in list order, passing this modifier as the
		/// source and the given owner. Abilities and each of its elements are dereferenced, so both
		/// must be non-null.
		/// </summary>
		public List<ICommand> CreateCommands(IHasTokenSystem Owner)
		{
			List<ICommand> commands = new List<ICommand>();
			foreach(var ability in Abilities)
			{
				commands.AddRange(ability.GetCommands(this, Owner));
			}
			return commands;
		}

		/// <summary>
		/// Same as the overload above, but passes the container as the source and the container's
		/// Owner as the owner.
		/// </summary>
		public List<ICommand> CreateCommands(ModifierContainer container)
		{
			List<ICommand> commands = new List<ICommand>();
			foreach(var ability in Abilities)
			{
				commands.AddRange(ability.GetCommands(container, container.Owner));
			}
			return commands;
		}

		/// <summary>
		/// A nonzero value makes the writers below emit only a reference to this object.
		/// </summary>
		public override long Static_ObjectID { get { return EncounterModifier_ObjectID; } }

		~EncounterModifier()
		{
	
		}

		/// <summary>
		/// Shallow copy: Object, Season and the same Abilities list instance are shared with obj
		/// and the ID is taken over. Tag_TagID and OnGetTag_Tag are left unchanged. A null obj
		/// changes nothing.
		/// </summary>
		public void CopyFrom(EncounterModifier obj)
		{
			if (obj == null) return;
			ID = obj.ID;
			Condition = obj.Condition;
			Object = obj.Object;
			Value = obj.Value;
			Season = obj.Season;
			Abilities = obj.Abilities;
		}

		/// <summary>
		/// Copy used by all three clone methods. The clone gets a fresh ID, shares Object and
		/// Season with obj, copies the tag ID, and builds a new Abilities list. It does not run the
		/// parameterless constructor, so OnObjectCreated is not invoked for clones.
		/// </summary>
		public EncounterModifier(EncounterModifier obj)
		{
			if (obj == null) return;
			// A new ID keeps the clone distinct from the source wherever IDs are compared.
			ID = Uin.NewUIN;
			Condition = obj.Condition;
				if (obj.Object != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.Object.Static_ObjectID)) Object = obj.Object;
					else Object = obj.Object; 
				}
				else Object = null;
			Value = obj.Value;
				if (obj.Season != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.Season.Static_ObjectID)) Season = obj.Season;
					else Season = obj.Season; 
				}
				else Season = null;
				// A null list stays null. Otherwise each null element stays null in the new list.
				if (obj.Abilities != null)
				{
					Abilities = new List<Ability>();
					for(var i= 0; i< obj.Abilities.Count; i++)
					{
						if (obj.Abilities[i] != null)
						{
							// Registered static abilities are shared by reference. All other
							// abilities are copied with Ability's copy constructor, so editing the
							// clone's abilities does not touch the source's.
							if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID)) Abilities.Add(obj.Abilities[i]); 
							else Abilities.Add(new Ability(obj.Abilities[i]));
						}
						else Abilities.Add(null);
					}
				}
				else Abilities = null;
			Tag_TagID = obj.Tag_TagID;
		}

		/// <summary>
		/// Resets Condition and Value, clears Object and Season in place, empties the Abilities
		/// list, then runs the base reset. Object and Season are dereferenced without a check, so
		/// both must be set. Because clones share Object and Season, clearing them here also
		/// changes the clones' instances.
		/// </summary>
		public override void Clear()
		{
			Condition = eModifierCondition.EntersEncounter;
			Object.Clear() ;
			Value = 0;
			Season.Clear() ;
			Abilities?.Clear() ;
			base.Clear();
		}

		/// <summary>
		/// Clone, CloneObject and CloneParent all return a copy made by the copy constructor; they
		/// differ only in their return types.
		/// </summary>
		public EncounterModifier Clone()
		{
			return new EncounterModifier(this);
		}
		
		public object CloneObject()
		{
			return new EncounterModifier(this); 
		}

		public BaseObject CloneParent()
		{
			return new EncounterModifier(this);
		}
		
		/// <summary>
		/// Each pass uses the current tick count as its pass ID, so Pack_ID values left from
		/// earlier passes no longer match and every object is packed again. UnPackObject reads the
		/// root back from index 0.
		/// </summary>
		public override List<Dictionary<string,object>> PackObject()
		{
			List<Dictionary<string,object>> packList = new List<Dictionary<string,object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;   
		}
		/// <summary>
		/// Returns a reference string of the form type#number. A registered static object returns
		/// its static ID, an object already packed in this pass returns its stored index, and a new
		/// object returns the index of its new dictionary. For example, the first object packed
		/// gets "EncounterModifier#0", and a second visit in the same pass returns the same string.
		/// </summary>
		public override object Pack(List<Dictionary<string,object>> packList, long packID)
		{
			string type = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return type + "#" + Static_ObjectID; 
			if (Pack_ID == packID) return type + "#" + Pack_Num; 
			Dictionary<string,object> obj = new Dictionary<string,object>();
			int index = Global.AddItem(packList, obj) ;
			// The pass ID and index are recorded before the children are packed, so a child that
			// refers back to this modifier gets the index instead of causing endless recursion.
			Pack_ID = packID;
			Pack_Num = index;
			obj["Pack_Num"] = index;
	
			// Fields at their default values are left out; UnPack leaves those fields at the
			// defaults of a new instance.
			if (ID != 0) obj["ID"] = ID.ToString();
			if (Condition != eModifierCondition.EntersEncounter) obj["Condition"] = Condition; 
			if (Object != null) obj["Object"] = Object.Pack(packList, packID); 
			if (Value != 0) obj["Value"] = Value; 
			if (Season != null) obj["Season"] = Season.Pack(packList, packID); 
			if (Abilities != null)
			{
				List<object> Abilities_List = new List<object>();
				foreach(Ability Abilities_item in Abilities)
				{
				 // The list holds the reference string each ability returns from its Pack, in list
				 // order.
				 Abilities_List.Add ( Abilities_item.Pack(packList, packID));
				}
				obj["Abilities"] = Abilities_List;
			}
			// The tag is stored as its ID string, and only when the tag lookup yields a non-null
			// string.
			if (Tag != null) obj["Tag"] = Tag_TagID.ToString(); 
			return type + "#" + index; 
		}
		/// <summary>
		/// Returns null for a null or empty pack list or a null first entry. Otherwise it starts at
		/// index 0 with a fresh index-to-object map that is shared across the whole unpack.
		/// </summary>
		public static EncounterModifier UnPackObject(List<Dictionary<string,object>> packList) 
		{
			if (packList != null && packList.Count > 0 && packList[0] != null) 
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (EncounterModifier)UnPack(packList, 0, objList);
			}
			return null;
		}
		
		/// <summary>
		/// An id whose upper 32 bits are nonzero is treated as a static object ID and looked up in
		/// ClassCreator.StaticObjects. A smaller id is an index into packList. For example, id 3
		/// reads entry 3, while id 4294967296 (1 shifted left by 32) is looked up as a static
		/// object.
		/// </summary>
		public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int,object> objList)
		{
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];  
				} 
			}
			else
			{
				int index = (int)id;
				object result;
				// An index unpacked earlier returns the same instance, which keeps shared
				// references and cycles intact.
				if (objList.TryGetValue(index, out result)) return result; 
				if (index < packList.Count)
				{
					Dictionary<string,object> obj = packList[index];
					EncounterModifier item =  new EncounterModifier();
					// The new item is registered before its fields are read, so nested entries
					// that refer back to this index receive this instance.
					objList[index] = item;
					if (obj.TryGetValue("Pack_Num", out result)) item.Pack_Num = Convert.ToInt32(result); 
					if (obj.TryGetValue("ID", out result)) item.ID = Convert.ToInt64(result); 
					if (obj.TryGetValue("Condition", out result)) 
					{ 
					   eModifierCondition local = eModifierCondition.EntersEncounter;
					   // Enum.TryParse accepts the name written by Pack. If parsing fails, local
					   // receives the enum's zero value.
					   if (obj.TryGetValue("Condition", out result)) Enum.TryParse(Convert.ToString(result), out local); 
					   item.Condition = local;
				 	}
				 	
					// Object and Season values are reference strings resolved through
					// ClassCreator.UnPack with the same packList and objList.
					if (obj.TryGetValue("Object", out result)) item.Object = (Asset)ClassCreator.UnPack(result, packList, objList); 
					if (obj.TryGetValue("Value", out result)) item.Value = Convert.ToInt32(result); 
					if (obj.TryGetValue("Season", out result)) item.Season = (Season)ClassCreator.UnPack(result, packList, objList); 
					if (obj.TryGetValue("Abilities", out result))
					{		
						// The entry must be a List<object> of reference strings; each one is
						// resolved in order, and the list is sized to match.
						List<object> Abilities_List = (List<object>)result;
						item.Abilities = new List<Ability>(Abilities_List.Count);
						foreach(object Abilities_item in Abilities_List)
						{
						item.Abilities.Add((Ability)ClassCreator.UnPack(Abilities_item, packList, objList));
						}
					}
					// The tag ID is stored as a string and parsed back with Convert.ToInt64.
					if (obj.TryGetValue("Tag", out result)) item.Tag_TagID = Convert.ToInt64(result); 
					return item;

				}
			}
			// Reached for a static ID that is not registered or an index past the end of packList.
			return null;
		}

		public override void SerializeToBinFile(string fileName)
		{
			// Writes the plain binary form; DeserializeFromBinFile reads it back.
			File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public override void SerializeToBinFileZip(string fileName)
		{
			// Compressed variant of the file writer above; DeserializeFromBinFileZip reverses it.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		/// <summary>
		/// The bytes begin with the type name written by SerializeBin(GBufferWriter);
		/// DeserializeBin(byte[]) skips that string before reading the fields.
		/// </summary>
		public override byte[] SerializeBin()
		{
		   byte[] result;
			using(GBufferWriter str = new GBufferWriter())
			{
				SerializeBin(str);
				// The plain binary output is returned uncompressed here, matching DeserializeBin;
				// SerializeBinZip compresses it, matching DeserializeBinZip.
				result = str.ToArray();
			}
			return result;
		}
		public override byte[] SerializeBinZip()
		{
			byte[] result;
			using(GBufferWriter str = new GBufferWriter())
			{
				SerializeBin(str);
				result = Utils.CompressData(str.ToArray());
			}
			return result;
		}
		/// <summary>
		/// Plain binary layout: the type name, then each field's value in the fixed order without
		/// any keys, so reader and writer must change together. References use -1 for null, -2
		/// followed by a static ID, or a hash followed by the object's own data the first time that
		/// hash is written to this writer.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("EncounterModifier");
			bw.Write(ID);
			bw.Write((int)Condition);
			if (Object == null) bw.Write(-1); 
			else if (Object.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Object.Static_ObjectID);
			}
			else
			{
				int hash = Object.HashID;
				bw.Write(hash);
				// The hash is recorded before the body is written, so a reference back to this
				// object found inside the body writes only the hash.
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Object.SerializeBin(bw);
				}
			}
			bw.Write(Value);
			if (Season == null) bw.Write(-1); 
			else if (Season.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Season.Static_ObjectID);
			}
			else
			{
				int hash = Season.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Season.SerializeBin(bw);
				}
			}
			// A null list is written as -1; otherwise the count comes first and each element
			// follows with the same marker scheme.
			if (Abilities == null) bw.Write(-1);
			else
			{
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count ; i++)
				{
					if (Abilities[i] == null) bw.Write(-1);
					else if (Abilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					}
					else
					{
						int hash2 = Abilities[i].HashID;
						bw.Write(hash2);
						if (!bw.ContainSavedObject(hash2))
						{
							bw.AddToSaveObject(hash2);
							Abilities[i].SerializeBin(bw);
						}
					}
				}
			}
			// The tag ID is the last value of the plain layout.
			bw.Write(Tag_TagID);
		}
		
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			// Writes the version-safe binary form; DeserializeFromBinFileVersionSafe reads files.
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			// Compressed variant of the version-safe file writer above.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe()
		{
		   byte[] result;
			using(GBufferWriter str = new GBufferWriter())
			{
				SerializeBinVersionSafe(str);
				result = str.ToArray();
			}
			return result;
		}
		
		public override byte[] SerializeBinVersionSafeZip()
		{
		   byte[] result;
			using(GBufferWriter str = new GBufferWriter())
			{
				SerializeBinVersionSafe(str);
				result = Utils.CompressData(str.ToArray());
			}
			return result;
		}
		/// <summary>
		/// Version-safe layout: the type name, a field count, then one block per field made of two
		/// key strings, an Int32 end position and the payload. The count written must equal the
		/// number of blocks that follow. When this object is nested inside another, the reader
		/// consumes the type name to create the instance, and DeserializeBinVersionSafe then starts
		/// at the count.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("EncounterModifier");
			bw.Write(7);
			// The numeric key comes first and the name key second; DeserializeFieldVersionSafe
			// tries them in that order, and both are keys of ReadField.
			bw.Write(Utils.GetHash(3567536618255688389, 8)); // ID long]
			bw.Write(Utils.GetHash("ID", "long"));
			// The end position is not known until the payload is written, so a placeholder is
			// written, the payload follows, and the writer seeks back to store the position after
			// the payload. For example, with the placeholder at 40, a 4-byte position and an
			// 8-byte ID, 52 is stored at 40.
			int pos = bw.Position;
			bw.Write(pos); // End position field
			// *** Size unknown previously
			bw.Write(ID);
			int lastpos = bw.Position;
			//Update end position field 
			bw.Position = pos;
			bw.Write(lastpos);
			bw.Position = lastpos;	
			
			bw.Write(Utils.GetHash(5009695318766745482, 5153809933162475980)); // Condition eModifierCondition]
			bw.Write(Utils.GetHash("Condition", "eModifierCondition"));
			pos = bw.Position;
			bw.Write(pos); // End position field
			// *** Size unknown previously
			bw.Write((int)Condition);
			lastpos = bw.Position;
			//Update end position field 
			bw.Position = pos;
			bw.Write(lastpos);
			bw.Position = lastpos;	
			
			bw.Write(Utils.GetHash(3424445235890461892, 7313750817654571989)); // Object Asset]
			bw.Write(Utils.GetHash("Object", "Asset"));
			pos = bw.Position;
			bw.Write(pos); // End position field
			// *** Size unknown previously
			if (Object == null) bw.Write(-1);
			else if (Object.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Object.Static_ObjectID);
			}
			else
			{
				// Nested objects are written in their own version-safe form, so their fields carry
				// keys and end positions as well.
				int hash = Object.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Object.SerializeBinVersionSafe(bw);
				}
			}
			lastpos = bw.Position;
			//Update end position field 
			bw.Position = pos;
			bw.Write(lastpos);
			bw.Position = lastpos;	
			
			bw.Write(Utils.GetHash(2822094522345986189, 1)); // Value int]
			bw.Write(Utils.GetHash("Value", "int"));
			pos = bw.Position;
			bw.Write(pos); // End position field
			// *** Size unknown previously
			bw.Write(Value);
			lastpos = bw.Position;
			//Update end position field 
			bw.Position = pos;
			bw.Write(lastpos);
			bw.Position = lastpos;	
			
			bw.Write(Utils.GetHash(2873212130671378649, 8588829918543060351)); // Season Season]
			bw.Write(Utils.GetHash("Season", "Season"));
			pos = bw.Position;
			bw.Write(pos); // End position field
			// *** Size unknown previously
			if (Season == null) bw.Write(-1);
			else if (Season.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Season.Static_ObjectID);
			}
			else
			{
				int hash = Season.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Season.SerializeBinVersionSafe(bw);
				}
			}
			lastpos = bw.Position;
			//Update end position field 
			bw.Position = pos;
			bw.Write(lastpos);
			bw.Position = lastpos;	
			
			// The list payload uses the same -1 or count layout as the plain form, with nested
			// bodies written in version-safe form.
			bw.Write(Utils.GetHash(7459656103186889356, 1549457072735065385)); // Abilities List<Ability>]
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			pos = bw.Position;
			bw.Write(pos); // End position field
			// *** Size unknown previously
			if (Abilities == null) bw.Write(-1);
			else
			{
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count ; i++)
				{
					if (Abilities[i] == null) bw.Write(-1);
					else if (Abilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					}
					else
					{
						int hash = Abilities[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Abilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			lastpos = bw.Position;
			//Update end position field 
			bw.Position = pos;
			bw.Write(lastpos);
			bw.Position = lastpos;	
			
			// The tag block is the last of the seven counted blocks.
			bw.Write(Utils.GetHash(5158699281099918099, 8)); // Tag long]
			bw.Write(Utils.GetHash("Tag", "long"));
			pos = bw.Position;
			bw.Write(pos); // End position field
			// *** Size unknown previously
			bw.Write(Tag_TagID);
			lastpos = bw.Position;
			//Update end position field 
			bw.Position = pos;
			bw.Write(lastpos);
			bw.Position = lastpos;	
			
		}
		
		/// <summary>
		/// Does nothing if the file does not exist.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		/// <summary>
		/// Skips the leading type name, then reads the fields in the plain layout.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader str = new GBufferReader(data, 0))
			{
				str.ReadString();
				DeserializeBin(str);
			}
		}
		
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader str = new GBufferReader(Utils.DecompressData(data), 0))
			{
				str.ReadString();
				DeserializeBin(str);
			}
		}
		/// <summary>
		/// Reads values in exactly the order SerializeBin writes them. No keys are read, so data
		/// written before any change to the layout cannot be read after it.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int hash; int counter;
			
			ID = br.ReadInt64();
			Condition = (eModifierCondition)br.ReadInt32();
			hash = br.ReadInt32();
			if (hash == -1) Object = null;
			else if (hash == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Object = (Asset)ClassCreator.StaticObjects[id];
				else Object = null;
			}
			else if (br.ContainReadObject(hash)) Object = (Asset)br.GetReadObject(hash); 
			else  
			{
				Object = ClassCreator.Create(br.ReadString()) as Asset;
				if (Object != null)
				{
					// The object is registered under its hash before its body is read, so
					// back-references inside the body resolve to it.
					br.AddToReadObject(hash, Object);
					Object.DeserializeBin(br);
				}
			}
			Value = br.ReadInt32();
			hash = br.ReadInt32();
			if (hash == -1) Season = null;
			else if (hash == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Season = (Season)ClassCreator.StaticObjects[id];
				else Season = null;
			}
			else if (br.ContainReadObject(hash)) Season = (Season)br.GetReadObject(hash); 
			else  
			{
				Season = ClassCreator.Create(br.ReadString()) as Season;
				if (Season != null)
				{
					br.AddToReadObject(hash, Season);
					Season.DeserializeBin(br);
				}
			}
			// A count of -1 gives a null list; otherwise elements are read with the same marker
			// scheme.
			counter = br.ReadInt32();
			if (counter == -1) Abilities = null;
			else
			{
				Abilities = new List<Ability>();
				for(int i = 0 ; i < counter; i++)
				{
					hash = br.ReadInt32();
					if (hash == -1) Abilities.Add(null);
					else if (hash == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Abilities.Add((Ability)ClassCreator.StaticObjects[id]);
						else Abilities.Add(null);
					}
					else if (br.ContainReadObject(hash)) Abilities.Add((Ability)br.GetReadObject(hash)); 
					else  
					{
						Ability val = ClassCreator.Create(br.ReadString()) as Ability;
						if (val != null)
						{
							br.AddToReadObject(hash, val);
							val.DeserializeBin(br);
						}
						Abilities.Add(val);
					}
				}
			}
			Tag_TagID = br.ReadInt64();
		}

		/// <summary>
		/// Skips the type name and reads into a new instance; creating the instance invokes
		/// OnObjectCreated.
		/// </summary>
		public static EncounterModifier DeserializeObject(byte[] data)
		{
			EncounterModifier item;
			using(GBufferReader str = new GBufferReader(data, 0))
			{
				str.ReadString();
				item = DeserializeObject(str);
			}
			return item;
		}
		
		public static EncounterModifier DeserializeObject(GBufferReader br)
		{
			EncounterModifier item = new EncounterModifier();
			item.DeserializeBin(br);
			return item;
		}
		
		/// <summary>
		/// Reads the field count, then that many field blocks. Any exception stops reading, is
		/// reported through Error.AddError and makes the result false; fields already read keep
		/// their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				
				int count = br.ReadInt32();
				for(int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message, "");
			}
			return result;
		}
		
		/// <summary>
		/// Reads the two keys and the end position. The first key is looked up in ReadField; if it
		/// is missing, the second key is tried after an error is logged. If neither is known, the
		/// reader seeks to the end position and skips the payload, so a field this class does not
		/// know does not break the fields after it.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string name = br.ReadString();
			string nickName = br.ReadString();
			int position = br.ReadInt32();
			if (ReadField.ContainsKey(name))
			{
				ReadField[name](br, this);
			}
			else
			{
				Error.AddError($"DeserializeBinVersionSafe: HashID EncounterModifier.{nickName} not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(nickName))
				{
					ReadField[nickName](br, this);
				}
				else
				{
					Error.AddError($"DeserializeBinVersionSafe: HashName EncounterModifier.{nickName} not found. Goto next field.", "");
					br.Position = position;
				}
			} 
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// Decompresses the file and passes it to the version-safe byte reader; nothing
				// happens if the file does not exist.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				// Does nothing if the file does not exist.
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			// Starts reading at offset 0 with the field count.
			using(GBufferReader str = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(str);
			}
		}
		
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader str = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(str);
			}
		}

		/// <summary>
		/// The result of DeserializeBinVersionSafe is not checked, so a partly read instance is
		/// returned when reading fails.
		/// </summary>
		public static EncounterModifier DeserializeObjectVersionSafe(byte[] data)
		{
			EncounterModifier item;
			using(GBufferReader str = new GBufferReader(data, 0))
			{
				item = DeserializeObjectVersionSafe(str);
			}
			return item;
		}
		
		public static EncounterModifier DeserializeObjectVersionSafe(GBufferReader br)
		{
			EncounterModifier item = new EncounterModifier();
			item.DeserializeBinVersionSafe(br);
			return item;
		}
		
		/// <summary>
		/// Raises the progress maximum by one step for each item that Save writes, so progress
		/// reported during Save matches this total. For example, a modifier with a nonzero ID,
		/// default Condition and Value, null Object and Season, two static abilities and tag 0 adds
		/// 8: start, ID, list header, count, two elements, list end, and end.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax();
			if (Condition != eModifierCondition.EntersEncounter) pc.IncMax();
			if (Object != null)
			{ 
				if (Object.Asset_ObjectID != 0) pc.IncMax();
				else 
				{
					// Objects already counted are tracked by hash code in pc.ObjSet, mirroring how
					// Save writes a nested body only once and a hash-only item afterwards.
					if (!pc.ObjSet.Contains(Object.GetHashCode()))
					{
						pc.ObjSet.Add(Object.GetHashCode()); 
						Object.CalcMaxSize(pc);
					}
					else pc.IncMax(); 
				}
			}
			if (Value != 0) pc.IncMax();
			if (Season != null)
			{ 
				if (Season.Season_ObjectID != 0) pc.IncMax();
				else 
				{
					if (!pc.ObjSet.Contains(Season.GetHashCode()))
					{
						pc.ObjSet.Add(Season.GetHashCode()); 
						Season.CalcMaxSize(pc);
					}
					else pc.IncMax(); 
				}
			}
			if (Abilities != null)
			{
				// These two steps cover the list's start item and its Count item; the step after
				// the loop covers the list's end item.
				pc.IncMax();
				pc.IncMax();
				for(int i = 0; i < Abilities .Count; i++)
				{
					if (Abilities[i] != null)
					{ 
						if (Abilities[i].Ability_ObjectID != 0) pc.IncMax();
						else 
						{
							if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								pc.ObjSet.Add(Abilities[i].GetHashCode()); 
								Abilities[i].CalcMaxSize(pc);
							}
							else pc.IncMax(); 
						}
					}
					else pc.IncMax(); 
				}
				pc.IncMax();
			}
			if (Tag_TagID != 0) pc.IncMax();
			pc.MaxValue++;
		}

		/// <summary>
		/// Counts progress first when a ProgressCalc is given, writes every item into an in-memory
		/// saver, then writes all the bytes to the file at once.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using(FileStringSaver saver = new FileStringSaver(prg))
			{
				Save(saver, "EncounterModifier", "558513BEAB0764E0", ((uint)GetHashCode()).ToString(), "");
				data = saver.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// Same as Save, but hands the file name to the saver and does not write the bytes
			// itself.
			using(FileStringSaver str = new FileStringSaver(fileName, prg))
			{
				Save(str, "EncounterModifier", "558513BEAB0764E0", ((uint)GetHashCode()).ToString(), "");
			}
		}
		
		/// <summary>
		/// Emits an 'O' start item, 'P' items for fields that are not at their defaults, and an 'E'
		/// end item. Nested objects are written as their own start-to-end blocks the first time
		/// their hash code appears in fs.ObjSet, and as hash-only 'P' items afterwards. Static
		/// references are written as StaticID items. When objID is empty, the start item carries no
		/// class or field IDs.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "" )
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O'){ Name = objName, FieldType = "Class", ClassID = "558513BEAB0764E0"
				, FieldID = objID, KeyValue = key, Hash = objHash});
			}
			else fs.Write(new FSItem('O'){ Name = objName, KeyValue = key, Hash = objHash});
			if (ID  != 0 ) fs.Write(new FSItem('P'){ Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()}); 
			if (Condition  != eModifierCondition.EntersEncounter ) fs.Write(new FSItem('P'){ Name = "Condition", FieldID = "458603599407778A", FieldType = "Enum", ClassID = "478602D4020771CC", Value = Condition.ToString()}); 
			if (Object != null) 
			{
				if (Object.Asset_ObjectID != 0) fs.Write(new FSItem('P'){ Name = "Object", ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "2F8612CC6E079CC4", StaticID = Object.Asset_ObjectID.ToString()}); 
				else
				{
					// The hash code written here is the key Load uses to find an instance it has
					// already read in sr.Objects.
					if (!fs.ObjSet.Contains(Object.GetHashCode()))
					{
						fs.ObjSet.Add(Object.GetHashCode());
						Object.Save(fs, "Object", "2F8612CC6E079CC4", ((uint)Object.GetHashCode()).ToString()); 
					}
					else fs.Write(new FSItem('P'){ Name = "Object", Hash = ((uint)Object.GetHashCode()).ToString(), ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "2F8612CC6E079CC4"});
				}
			}
			if (Value  != 0 ) fs.Write(new FSItem('P'){ Name = "Value", FieldType = "Int", FieldID = "272A18041702188D", Value = Value.ToString()}); 
			if (Season != null) 
			{
				if (Season.Season_ObjectID != 0) fs.Write(new FSItem('P'){ Name = "Season", ClassID = "7731A74E2B019D7F", FieldType = "Class", FieldID = "27DFB335BD02C0D9", StaticID = Season.Season_ObjectID.ToString()}); 
				else
				{
					if (!fs.ObjSet.Contains(Season.GetHashCode()))
					{
						fs.ObjSet.Add(Season.GetHashCode());
						Season.Save(fs, "Season", "27DFB335BD02C0D9", ((uint)Season.GetHashCode()).ToString()); 
					}
					else fs.Write(new FSItem('P'){ Name = "Season", Hash = ((uint)Season.GetHashCode()).ToString(), ClassID = "7731A74E2B019D7F", FieldType = "Class", FieldID = "27DFB335BD02C0D9"});
				}
			}
			if (Abilities != null)
			{
				// A list is written as its own block: a header, a Count item, one item or nested
				// block per element with null elements written as the value "null", then an end
				// item.
				fs.Write(new FSItem('O'){ Name = "Abilities", FieldID = "678605B3F1077A8C", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString()}); 
				fs.Write(new FSItem('P'){ Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString()});
				for(int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0) fs.Write(new FSItem('P'){ Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString()}); 
						else
						{
							if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								fs.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
							}
							else fs.Write(new FSItem('P'){ Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString()});
						}
					}
					else fs.Write(new FSItem('P'){ Name = "Abilities[" + i + "]", Value = "null"});
				}
				fs.Write(new FSItem('E'){ Name = "Abilities", FieldID = "678605B3F1077A8C"});
			}
			if (Tag_TagID  != 0 ) fs.Write(new FSItem('P'){ Name = "Tag", FieldType = "Long", FieldID = "479761AA09060B13", Value = Tag_TagID.ToString()}); 
			fs.Write(new FSItem('E'){ Name = objName, FieldID = objID});
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// Does nothing if the file does not exist.
			if (File.Exists(fileName))
			{
				using(FileStringLoader str = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(str);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using(FileStringLoader str = new FileStringLoader(fileName, prg))
				{
					Load(str);
				}
			}
		}

		/// <summary>
		/// Reads items until this object's end item or the end of the stream, dispatching on
		/// FieldID. Items with unknown FieldIDs are ignored, and fields that do not appear keep
		/// their current values.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				var item = sr.Read() ;
				if (item.Mode == 'E') return;
				switch(item.FieldID)
				{
					case "31826FA7165422C5": // EncounterModifier.ID
						{
							if (item.FieldType == "Long")
							{ 
								if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5") break;
								ID = item.AsLong();
							}
							else
								if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "31826FA7165422C5")
									do
									{
										// When the type or class of the item does not match, the
										// reader skips ahead to the end item with the same
										// FieldID, so the nested content is not read as fields of
										// this object.
										item = sr.Read();
										if (item.Mode == 'E' && item.FieldID == "31826FA7165422C5") break;
									} while(!sr.EndFile);
						}
						break;
					case "458603599407778A": // EncounterModifier.Condition
						{
							if (item.FieldType == "Enum" && item.ClassID == "478602D4020771CC")
							{ 
								if (item.Mode == 'E' && item.FieldID == "458603599407778A") break;
								eModifierCondition val = eModifierCondition.EntersEncounter;
								// An empty value keeps EntersEncounter; a value that fails to
								// parse gives the enum's zero value.
								if (!string.IsNullOrEmpty(item.Value)) Enum.TryParse(item.Value, out val) ;
								Condition = (eModifierCondition)val;
							}
							else
								if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "458603599407778A")
									do
									{
										item = sr.Read();
										if (item.Mode == 'E' && item.FieldID == "458603599407778A") break;
									} while(!sr.EndFile);
						}
						break;
					case "2F8612CC6E079CC4": // EncounterModifier.Object
						{
							if (item.FieldType == "Class" && item.ClassID == "657FA99E660603D5")
							{ 
								if (item.Mode == 'E' && item.FieldID == "2F8612CC6E079CC4") break;
								long lid = 0;
								uint id = 0;
								Asset val = null;
								// Resolution order: a nonzero StaticID registered in
								// ClassCreator.StaticObjects; otherwise a hash already loaded into
								// sr.Objects; otherwise, for a start item only, a new Asset that
								// reads its own block. A 'P' item whose hash is unknown leaves the
								// field null.
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out lid); 
								if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid)) val = (Asset)ClassCreator.StaticObjects[lid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out id); 
									if (id != 0  && sr.Exists(id)) val = (Asset)sr.Objects[id];  
									else if (item.Mode != 'P')
									{
										val =  new Asset();
										if (id != 0)
										{
											// The new object is registered before it loads its
											// block, so later hash-only items for the same object
											// resolve to it.
											sr.Objects[id] = val;
										}
										val.Load(sr);
									}
								}
								Object = val;
							}
							else
								if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "2F8612CC6E079CC4")
									do
									{
										item = sr.Read();
										if (item.Mode == 'E' && item.FieldID == "2F8612CC6E079CC4") break;
									} while(!sr.EndFile);
						}
						break;
					case "272A18041702188D": // EncounterModifier.Value
						{
							if (item.FieldType == "Int")
							{ 
								if (item.Mode == 'E' && item.FieldID == "272A18041702188D") break;
								Value = item.AsInt();
							}
							else
								if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "272A18041702188D")
									do
									{
										item = sr.Read();
										if (item.Mode == 'E' && item.FieldID == "272A18041702188D") break;
									} while(!sr.EndFile);
						}
						break;
					case "27DFB335BD02C0D9": // EncounterModifier.Season
						{
							if (item.FieldType == "Class" && item.ClassID == "7731A74E2B019D7F")
							{ 
								if (item.Mode == 'E' && item.FieldID == "27DFB335BD02C0D9") break;
								long lid = 0;
								uint id = 0;
								Season val = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out lid); 
								if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid)) val = (Season)ClassCreator.StaticObjects[lid];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out id); 
									if (id != 0  && sr.Exists(id)) val = (Season)sr.Objects[id];  
									else if (item.Mode != 'P')
									{
										val =  new Season();
										if (id != 0)
										{
											sr.Objects[id] = val;
										}
										val.Load(sr);
									}
								}
								Season = val;
							}
							else
								if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "27DFB335BD02C0D9")
									do
									{
										item = sr.Read();
										if (item.Mode == 'E' && item.FieldID == "27DFB335BD02C0D9") break;
									} while(!sr.EndFile);
						}
						break;
					case "678605B3F1077A8C": // EncounterModifier.Abilities
						{
							if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
							{
								item = sr.Read();
								// A count that fails to parse is 0 and gives an empty list. The
								// list is filled with count nulls so each element can be set by
								// index.
								int.TryParse(item.Value, out int count);
								Abilities = new List<Ability>(new Ability[count]);
								for(int i = 0; i < count; i++)
								{
									item = sr.Read();
									// Reaching the list's end item early stops the loop, and the
									// slots that remain stay null.
									if (item.Mode == 'E' && item.FieldID == "678605B3F1077A8C") break;
									long lid = 0;
									uint id = 0;
									Ability val = null;
									if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out lid); 
									if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid)) val = (Ability)ClassCreator.StaticObjects[lid];
									else
									{
										if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out id); 
										if (id != 0  && sr.Exists(id)) val = (Ability)sr.Objects[id];  
										else if (item.Mode != 'P')
										{
											val =  new Ability();
											if (id != 0)
											{
												sr.Objects[id] = val;
											}
											val.Load(sr);
										}
									}
									Abilities[i] = val;
								}
							}
							// After the elements, the list's own end item is read here, so the
							// outer loop continues after the list.
							if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "678605B3F1077A8C")
								do
								{
									item = sr.Read();
									if (item.Mode == 'E' && item.FieldID == "678605B3F1077A8C") break;
								} while(!sr.EndFile);
						}
						break;
					case "479761AA09060B13": // EncounterModifier.Tag
						{
							if (item.FieldType == "Long")
							{ 
								// Tag IDs are read only from a 'Long' item; any other type is
								// skipped up to its end item.
								if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "479761AA09060B13") Tag_TagID = item.AsLong();
							}
							else
							{
								if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "479761AA09060B13")
									do
									{
										item = sr.Read();
										if (item.Mode == 'E' && item.FieldID == "479761AA09060B13") break;
									} while(!sr.EndFile);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Parses the text, finds the "EncounterModifier" element under the root and applies it
		/// only if it has fields. The root is freed in every case and exceptions are passed on.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var srItem = sr.RootObject.ReadObject("EncounterModifier");
					try
					{
						if (srItem != null && srItem.Fields != null && srItem.Fields.Count > 0) LoadMod(srItem);
						return; 
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Overlays only the fields present in sr and leaves the others unchanged. Object and
		/// Season either switch to a static object named by ValueID or are updated in place.
		/// Ability entries are matched by StaticObjectID: a match is updated, and an entry with no
		/// match is created, appended and registered under that ID. Entries without a nonzero
		/// StaticObjectID are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			long id = 0;
			ReadItem obj = null;
			ReadItem arr = null;
			string s = "";
			if (sr.Exists("ID")) ID = sr.ReadInt64("ID" );
			if (sr.Exists("Condition"))
			{
					eModifierCondition val = eModifierCondition.EntersEncounter;
					s = sr.ReadString("Condition"); 
					// An empty value keeps EntersEncounter; a value that fails to parse gives the
					// enum's zero value.
					if (!string.IsNullOrEmpty(s)) Enum.TryParse(s, out val); 
					Condition = (eModifierCondition)val;
			}
			if (sr.Exists("Object"))
			{
				obj = sr.ReadObject("Object");
				if (obj != null)
				{
				if (obj.Exists("ValueID"))
				{
					id = obj.ReadInt64("ValueID");
					// In mod data, a ValueID replaces the reference with a static object. Without
					// a ValueID, the current Object is updated in place; a null Object is left
					// null.
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) Object = (Asset)ClassCreator.AllStaticObjects[id];
				}
				else if (Object != null) Object.LoadMod(obj);
				}
			}
			if (sr.Exists("Value")) Value = sr.ReadInt32("Value" );
			if (sr.Exists("Season"))
			{
				obj = sr.ReadObject("Season");
				if (obj != null)
				{
				if (obj.Exists("ValueID"))
				{
					id = obj.ReadInt64("ValueID");
					// Same rule as Object: a registered ValueID replaces the reference, otherwise
					// the current Season is updated in place.
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) Season = (Season)ClassCreator.AllStaticObjects[id];
				}
				else if (Season != null) Season.LoadMod(obj);
				}
			}
			arr = sr.ReadObject("Abilities");
			if (arr != null)
			{
				foreach(var item in arr.Fields)
				{
					long uid = 0;
					if (item.Value.Exists("StaticObjectID"))
					{
						uid = item.Value.ReadInt64("StaticObjectID");
					}
					if (uid != 0)
					{
						Ability val = null;
						// The search dereferences each existing element, so the list must not
						// contain nulls when an entry carries a StaticObjectID.
						foreach(var val0 in Abilities)
						{
							if (val0.Static_ObjectID == uid)
							{	
								val = val0;
								break;
							}
						}
						if (val != null) val.LoadMod(item.Value); 
						else if (sr.Exists("Abilities")) 
						{
							val =  new Ability();
							val.LoadMod(item.Value);
							Abilities.Add(val);
							if (item.Value.Exists("StaticObjectID")) 
							{
								// Registering in both tables lets later lookups by this ID,
								// including later mod entries, find the new ability.
								val.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[val.Ability_ObjectID] =  val;
								ClassCreator.AllStaticObjects[val.Ability_ObjectID] =  val;
							}
						}
					}
				}
			}
			if (sr.Exists("Tag")) Tag_TagID = sr.ReadInt64("Tag" );
		}

		public override void InitMod(string data)
		{
			// Same parse-and-apply flow as LoadMod(string), but calls InitMod.
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var srItem = sr.RootObject.ReadObject("EncounterModifier");
					try
					{
						if (srItem != null && srItem.Fields != null && srItem.Fields.Count > 0) InitMod(srItem);
						return; 
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Narrower than LoadMod: it only points Object and Season at static objects named by
		/// ValueID and forwards InitMod to existing abilities matched by StaticObjectID. It reads
		/// no scalar fields and creates no abilities.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			long id = 0;
			ReadItem obj = null;
			ReadItem arr = null;
			if (sr.Exists("Object"))
			{
				obj = sr.ReadObject("Object");
				if (obj != null && obj.Exists("ValueID"))
				{
					id = obj.ReadInt64("ValueID");
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) Object = (Asset)ClassCreator.AllStaticObjects[id];
				}
			}
			if (sr.Exists("Season"))
			{
				obj = sr.ReadObject("Season");
				if (obj != null && obj.Exists("ValueID"))
				{
					id = obj.ReadInt64("ValueID");
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) Season = (Season)ClassCreator.AllStaticObjects[id];
				}
			}
			arr = sr.ReadObject("Abilities");
			if (arr != null)
			{
				foreach(var item in arr.Fields)
				{
					long uid = 0;
					if (item.Value.Exists("StaticObjectID"))
					{
						uid = item.Value.ReadInt64("StaticObjectID");
					}
					if (uid != 0)
					{
						Ability val = null;
						foreach(var val0 in Abilities)
						{
							if (val0.Static_ObjectID == uid)
							{	
								val = val0;
								break;
							}
						}
						if (val != null) val.InitMod(item.Value); 
					}
				}
			}
		}

		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to "EncounterModifier", the element name that
			// Deserialize also uses by default.
			if (tag_name == "") tag_name = "EncounterModifier";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		/// <summary>
		/// Writes a ClassID that Deserialize compares before reading. ID, Value and Tag are written
		/// in every case, and Condition only when it is not the default. A static Object, Season or
		/// ability is written as an ObjectID; any other is written as a Hash, and its body is
		/// written the first time that hash appears in sw.ObjSet. Null abilities write no key.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "EncounterModifier";
			if (sw == null)
			{
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 6162353374760494304L);
			sw.WriteField("ID", ID);
			if (Condition != eModifierCondition.EntersEncounter) sw.WriteField("Condition", Condition.ToString()); 
			if (Object != null)
			{
				if (Object.Asset_ObjectID != 0) sw.WriteField("Object.ObjectID", Object.Asset_ObjectID);
				else 
				{
					sw.WriteField("Object.Hash", Object.GetHashCode());
					if (!sw.ObjSet.Contains(Object.GetHashCode()))
					{
						Object.Serialize(sw, "Object");
						sw.ObjSet.Add(Object.GetHashCode());
					}
				}
			}
			sw.WriteField("Value", Value); 
			if (Season != null)
			{
				if (Season.Season_ObjectID != 0) sw.WriteField("Season.ObjectID", Season.Season_ObjectID);
				else 
				{
					sw.WriteField("Season.Hash", Season.GetHashCode());
					if (!sw.ObjSet.Contains(Season.GetHashCode()))
					{
						Season.Serialize(sw, "Season");
						sw.ObjSet.Add(Season.GetHashCode());
					}
				}
			}
			if (Abilities != null)
			{
				// The Count field lets the reader size the list; each element uses keys indexed by
				// its position, e.g. "Abilities[2].Hash".
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for(int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0) sw.WriteField("Abilities["+i+"].ObjectID", Abilities[i].Ability_ObjectID);
						else 
						{
							sw.WriteField("Abilities["+i+"].Hash", Abilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								Abilities[i].Serialize(sw, "Abilities["+i+"]");
								sw.ObjSet.Add(Abilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			sw.WriteField("Tag", Tag_TagID); 
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null if the text has no root or no non-empty element with this tag name. If the
		/// element exists but its ClassID differs, a new instance with default values is returned
		/// without reading any fields.
		/// </summary>
		public static EncounterModifier Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "EncounterModifier";
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var srItem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (srItem != null && srItem.Fields != null && srItem.Fields.Count > 0)
						{
							EncounterModifier instance = new EncounterModifier();
							if(srItem.ReadInt64("ClassID") == 6162353374760494304L)
							{
								instance.Deserialize(srItem, isStatic);
							}
						return instance; }
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Resets Object, Season and Abilities first, so references missing from sr end up null or
		/// empty. With isStatic set, a StaticObjectID is stored and registered in AllStaticObjects
		/// unless that ID is already registered.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Object = null;
			Season = null;
			Abilities = new List<Ability>();
			if (sr != null)
			{
				int hash = 0;
				long id = 0;
				ReadItem obj = null;
				int count;
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					EncounterModifier_ObjectID = sr.ReadInt64("StaticObjectID");
					if (EncounterModifier_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(EncounterModifier_ObjectID)) ClassCreator.AllStaticObjects[EncounterModifier_ObjectID] = this;
				}
				// ID, Condition, Value and Tag are read without an Exists check, unlike the
				// reference fields.
				ID = sr.ReadInt64("ID" );
				eModifierCondition val = eModifierCondition.EntersEncounter;
				string s = sr.ReadString("Condition"); 
				if (!string.IsNullOrEmpty(s)) Enum.TryParse(s, out val); 
				Condition = (eModifierCondition)val;
				if (sr.Exists("Object.ObjectID"))
				{
					id = sr.ReadInt64("Object.ObjectID");
					// An ObjectID that is not registered in ClassCreator.StaticObjects leaves
					// Object null.
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Object = (Asset)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("Object") || sr.Exists("Object.Hash"))
				{
	   				// A hash already loaded in this reader reuses that instance. Otherwise a new
	   				// Asset is read from the nested "Object" element and registered under the hash
	   				// afterwards, so later items with the same hash share it.
	   				hash = sr.ReadInt32("Object.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) Object = (Asset)sr.StringReader.Objects[hash];
					else
					{
						Object = new Asset();
						obj = sr.ReadObject("Object" );
						Object.Deserialize(obj, isStatic);
						if (hash != 0)
						{
							sr.StringReader.Objects[hash] = Object;
						}
					}
				}
				Value = sr.ReadInt32("Value" );
				if (sr.Exists("Season.ObjectID"))
				{
					id = sr.ReadInt64("Season.ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Season = (Season)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("Season") || sr.Exists("Season.Hash"))
				{
	   				hash = sr.ReadInt32("Season.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) Season = (Season)sr.StringReader.Objects[hash];
					else
					{
						Season = new Season();
						obj = sr.ReadObject("Season" );
						Season.Deserialize(obj, isStatic);
						if (hash != 0)
						{
							sr.StringReader.Objects[hash] = Season;
						}
					}
				}
				ReadItem arr = sr.ReadObject("Abilities");
				if (arr != null)
				{
					count = arr.ReadInt32("Count");
					// The list is filled with count nulls. Elements whose static ID is not
					// registered, or that have no keys at all, stay null.
					Abilities = new List<Ability>(new Ability[count]);
					for (int i = 0; i < count; i++)
					{
						if (arr.Exists("Abilities[" + i + "].ObjectID"))
						{
							id = arr.ReadInt64("Abilities[" + i + "].ObjectID");
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) Abilities[i] = (Ability)ClassCreator.StaticObjects[id];
							continue;
						}
						else if (arr.Exists("Abilities[" + i + "]") || arr.Exists("Abilities[" + i + "].Hash"))
						{
	   						hash = arr.ReadInt32("Abilities[" + i + "].Hash");
							if (hash != 0 && arr.StringReader.Exists(hash)) Abilities[i] = (Ability)arr.StringReader.Objects[hash];
							else
							{
								Abilities[i] = new Ability();
								obj = arr.ReadObject("Abilities[" + i + "]" );
								Abilities[i].Deserialize(obj, isStatic);
								if (hash != 0)
								{
									arr.StringReader.Objects[hash] = Abilities[i];
								}
							}
						}
					}
				}
				// The tag ID is the last field read, mirroring Serialize.
				Tag_TagID = sr.ReadInt64("Tag" );
			}
		}
	}
}
