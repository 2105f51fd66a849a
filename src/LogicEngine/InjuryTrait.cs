/*
 * Holds an injury trait's data and converts it to and from five formats: a positional binary
 * stream, a version-safe binary stream of tagged field records, packed dictionaries, a line-item
 * text format, and a keyed string format. In the binary, text and keyed formats a sub-object
 * becomes a null marker, a static object id looked up in ClassCreator.StaticObjects, or an inline
 * copy written once and then referenced by number or hash, so a sub-object referenced twice is
 * read back as one instance. The two binary readers follow their writer's field order exactly,
 * while Load and the keyed readers find fields by id or name. The static ReadField table drives
 * version-safe reading, and GetNameTagID names the trait by progression stage.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace LogicEngine
{
	/// <summary>
	/// Implements IPackable and IClonable on top of Trait. The lists and tag-id fields it
	/// serializes (Modifiers, Progression, FemaleName_TagID and the rest) are not declared in this
	/// class, so they come from its base.
	/// </summary>
	public class InjuryTrait : Trait, IPackable, IClonable
	{
		/// <summary>
		/// Static hook that the parameterless constructor calls with each new instance, which
		/// covers objects built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and
		/// Deserialize. The copy constructor does not call it, so clones are not reported.
		/// </summary>
		public static Action<InjuryTrait> OnObjectCreated;
		
		/// <summary>
		/// Reads one field's value from the reader into the given instance. The version-safe stream
		/// says which field comes next through the key strings in front of each record.
		/// </summary>
		private delegate void DReadInjuryTraitField(GBufferReader br, InjuryTrait obj);
		/// <summary>
		/// Built once in the static constructor and shared by all instances. Each field is
		/// registered under both key strings that SerializeBinVersionSafe writes ahead of its
		/// record, so DeserializeFieldVersionSafe can match it by either one.
		/// </summary>
		private static Dictionary<string, DReadInjuryTraitField> ReadField;

		/// <summary>
		/// Maps the stage index returned by Progression.GetStage to a name tag id for GetNameTagID:
		/// -1 yields 0, and 0 through 3 yield the minor, moderate, severe and permanent injury
		/// tags. The lambdas read Dictionary.DataTags_Obj only when invoked, so that data need not
		/// exist when the trait is constructed. Any other stage value has no entry, and the
		/// dictionary indexer then throws KeyNotFoundException.
		/// </summary>
		private Dictionary<int, Func<long>> tagDictionary = new Dictionary<int, Func<long>>()
		{
			{-1, () => { return 0; }},
			{0, () => { return Dictionary.DataTags_Obj.InjuryMinor.Tag_TagID; }},
			{1, () => { return Dictionary.DataTags_Obj.InjuryModerate.Tag_TagID; }},
			{2, () => { return Dictionary.DataTags_Obj.InjurySevere.Tag_TagID; }},
			{3, () => { return Dictionary.DataTags_Obj.InjuryPermanent.Tag_TagID; }},
		};
		
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Index of this object's dictionary within the pack list of the session stamped in
		/// Pack_ID. Pack sets it and UnPack reads it back.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Id of the last Pack session that included this object. Pack compares it with the current
		/// session id so that it emits a reference instead of packing the object twice.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Static object id of this trait. When it is nonzero and also registered, Pack emits a
		/// reference instead of a dictionary. Deserialize sets it when isStatic is true.
		/// </summary>
		public long InjuryTrait_ObjectID;
		public override long Static_ObjectID { get { return InjuryTrait_ObjectID; } }
		
		/// <summary>
		/// Fills ReadField with one reader for each of the thirteen fields written by
		/// SerializeBinVersionSafe. A record in a stream that has no reader here is skipped by its
		/// end offset. A reader registered here must consume exactly the bytes its writer produced,
		/// because the offset is not used once a reader runs.
		/// </summary>
		static InjuryTrait()
		{
			ReadField = new Dictionary<string, DReadInjuryTraitField>();
			// Each assignment chain stores one delegate under both keys of the field. The key
			// strings are whatever Utils.GetHash returns for these arguments, and they must equal
			// what SerializeBinVersionSafe writes for the same field.
			ReadField[Utils.GetHash("FemaleName", "long")] = ReadField[Utils.GetHash(6170942530940126665L, 8)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				// Stores into FemaleName_TagID directly rather than through any FemaleName member.
				obj.FemaleName_TagID = br.ReadInt64();
			};
			// List layout: an int count, where -1 means a null list, then one entry per element.
			// An entry starts with an int: -1 is a null element, -2 is followed by a long static
			// id, and any other value is a stream-local object number. A number seen before
			// returns the instance already read, while a new number is followed by the class name
			// and the object's own version-safe data.
			ReadField[Utils.GetHash("Modifiers", "List<EncounterModifier>")] = ReadField[Utils.GetHash(6098436486784021007L, 6162353374760494304)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				int type;
				int n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.Modifiers = null;
				}
				else
				{
					obj.Modifiers = new List<EncounterModifier>();
					for (int i = 0; i < n; i++)
					{
						type = br.ReadInt32();
						if (type == -1)
							obj.Modifiers.Add(null);
						else if (type == -2)
						{
							long id = br.ReadInt64();
							// An id of 0, or one not registered in ClassCreator.StaticObjects,
							// adds a null element, so the list keeps its length.
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[id]);
							else 
								obj.Modifiers.Add(null);
						}
						else if (br.ContainReadObject(type))
							obj.Modifiers.Add((EncounterModifier)br.GetReadObject(type));
						else
						{
							// The class name at the start of the nested object's data picks the
							// concrete type. If ClassCreator.Create yields nothing of this type, a
							// null element is added.
							EncounterModifier subobj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
							if (subobj != null)
							{
								// The number is registered before the nested object is read, so a
								// reference back to it from inside its own data resolves to this
								// same instance instead of creating another.
								br.AddToReadObject(type, subobj);
								subobj.DeserializeBinVersionSafe(br);
							}
							obj.Modifiers.Add(subobj);
						}
					}
				}
			};
			// A single reference using the same entry encoding as a list element, but with no
			// count: -1 for null, -2 plus a static id, a known object number, or a new number
			// followed by class name and data.
			ReadField[Utils.GetHash("Progression", "ProgressionGroup")] = ReadField[Utils.GetHash(7320464801128649833L, 934506499299020923)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				int type;
				type = br.ReadInt32();
				if (type == -1)
					obj.Progression = null;
				else if (type == -2)
				{
					long id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						obj.Progression = (ProgressionGroup)ClassCreator.StaticObjects[id];
					else 
						obj.Progression = null;
				}
				else if (br.ContainReadObject(type))
					obj.Progression = (ProgressionGroup)br.GetReadObject(type);
				else
				{
					obj.Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
					if (obj.Progression != null)
					{
						// Registered before DeserializeBinVersionSafe for the same reason as list
						// elements, so back references from inside the group resolve to it.
						br.AddToReadObject(type, obj.Progression);
						obj.Progression.DeserializeBinVersionSafe(br);
					}
				}
			};
			// Same list layout as Modifiers, with Ability elements.
			ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(6274837781407683682L, 1549457072735065385)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				int type;
				int n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.Abilities = null;
				}
				else
				{
					obj.Abilities = new List<Ability>();
					for (int i = 0; i < n; i++)
					{
						type = br.ReadInt32();
						if (type == -1)
							obj.Abilities.Add(null);
						else if (type == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								obj.Abilities.Add((Ability)ClassCreator.StaticObjects[id]);
							else 
								obj.Abilities.Add(null);
						}
						else if (br.ContainReadObject(type))
							obj.Abilities.Add((Ability)br.GetReadObject(type));
						else
						{
							Ability subobj = ClassCreator.Create(br.ReadString()) as Ability;
							if (subobj != null)
							{
								br.AddToReadObject(type, subobj);
								subobj.DeserializeBinVersionSafe(br);
							}
							obj.Abilities.Add(subobj);
						}
					}
				}
			};
			// Same list layout as Modifiers, with FaceChange elements.
			ReadField[Utils.GetHash("FaceChange", "List<FaceChange>")] = ReadField[Utils.GetHash(4549130985240920714L, 2875857494914205074)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				int type;
				int n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.FaceChange = null;
				}
				else
				{
					obj.FaceChange = new List<FaceChange>();
					for (int i = 0; i < n; i++)
					{
						type = br.ReadInt32();
						if (type == -1)
							obj.FaceChange.Add(null);
						else if (type == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								obj.FaceChange.Add((FaceChange)ClassCreator.StaticObjects[id]);
							else 
								obj.FaceChange.Add(null);
						}
						else if (br.ContainReadObject(type))
							obj.FaceChange.Add((FaceChange)br.GetReadObject(type));
						else
						{
							FaceChange subobj = ClassCreator.Create(br.ReadString()) as FaceChange;
							if (subobj != null)
							{
								br.AddToReadObject(type, subobj);
								subobj.DeserializeBinVersionSafe(br);
							}
							obj.FaceChange.Add(subobj);
						}
					}
				}
			};
			// Plain int field whose value follows the record header directly.
			ReadField[Utils.GetHash("DefaultDuration", "int")] = ReadField[Utils.GetHash(5630014048427974224L, 1)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				obj.DefaultDuration = br.ReadInt32();
			};
			// Same list layout as Modifiers, with StatInt elements.
			ReadField[Utils.GetHash("ChangeStat", "List<StatInt>")] = ReadField[Utils.GetHash(4027302739049516529L, 5123965535469926525)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				int type;
				int n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.ChangeStat = null;
				}
				else
				{
					obj.ChangeStat = new List<StatInt>();
					for (int i = 0; i < n; i++)
					{
						type = br.ReadInt32();
						if (type == -1)
							obj.ChangeStat.Add(null);
						else if (type == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								obj.ChangeStat.Add((StatInt)ClassCreator.StaticObjects[id]);
							else 
								obj.ChangeStat.Add(null);
						}
						else if (br.ContainReadObject(type))
							obj.ChangeStat.Add((StatInt)br.GetReadObject(type));
						else
						{
							StatInt subobj = ClassCreator.Create(br.ReadString()) as StatInt;
							if (subobj != null)
							{
								br.AddToReadObject(type, subobj);
								subobj.DeserializeBinVersionSafe(br);
							}
							obj.ChangeStat.Add(subobj);
						}
					}
				}
			};
			// Same list layout as Modifiers, with TraitGroup elements.
			ReadField[Utils.GetHash("Groups", "List<TraitGroup>")] = ReadField[Utils.GetHash(8472232804892128655L, 2275279621849198821)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				int type;
				int n = 0;
				n = br.ReadInt32();
				if (n == -1)
				{
					obj.Groups = null;
				}
				else
				{
					obj.Groups = new List<TraitGroup>();
					for (int i = 0; i < n; i++)
					{
						type = br.ReadInt32();
						if (type == -1)
							obj.Groups.Add(null);
						else if (type == -2)
						{
							long id = br.ReadInt64();
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								obj.Groups.Add((TraitGroup)ClassCreator.StaticObjects[id]);
							else 
								obj.Groups.Add(null);
						}
						else if (br.ContainReadObject(type))
							obj.Groups.Add((TraitGroup)br.GetReadObject(type));
						else
						{
							TraitGroup subobj = ClassCreator.Create(br.ReadString()) as TraitGroup;
							if (subobj != null)
							{
								br.AddToReadObject(type, subobj);
								subobj.DeserializeBinVersionSafe(br);
							}
							obj.Groups.Add(subobj);
						}
					}
				}
			};
			ReadField[Utils.GetHash("ScoreCost", "int")] = ReadField[Utils.GetHash(2866440950346224721L, 1)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				obj.ScoreCost = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxStacks", "int")] = ReadField[Utils.GetHash(6914706853537096443L, 1)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				obj.MaxStacks = br.ReadInt32();
			};
			// Restores the stored ID as written; unlike the copy constructor, this issues no new
			// id.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				obj.ID = br.ReadInt64();
			};
			// Name and Description, like FemaleName, are stored as tag ids and written straight
			// into the _TagID fields.
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8)] = delegate(GBufferReader br, InjuryTrait obj)
			{
				obj.Description_TagID = br.ReadInt64();
			};
		}

		/// <summary>
		/// Parameterless constructor used by every reader in this class that builds a new instance.
		/// The hook runs before any serialized data is applied, so handlers see the object before
		/// it is filled.
		/// </summary>
		public InjuryTrait() 
		{ 
			if (OnObjectCreated != null)
				OnObjectCreated(this); 
		}
		
		/// <summary>
		/// Always asks the base for a shallow list, whatever goInDeep is passed in.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
        
		/// <summary>
		/// Passes goInDeep through unchanged, unlike GetFieldList.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
            base.GetAbilityFieldList(list, goInDeep);
		}
		
		~InjuryTrait() {}
		/// <summary>
		/// Copies values from obj by assignment, so both traits then share the same list and
		/// Progression instances, and a change to one list shows in the other. ID is copied as is,
		/// whereas the copy constructor issues a new one. A null source does nothing.
		/// </summary>
		public void CopyFrom(InjuryTrait obj)
		{
			if (obj == null)
				return;
			Modifiers = obj.Modifiers;
			Progression = obj.Progression;
			Abilities = obj.Abilities;
			FaceChange = obj.FaceChange;
			DefaultDuration = obj.DefaultDuration;
			ChangeStat = obj.ChangeStat;
			Groups = obj.Groups;
			ScoreCost = obj.ScoreCost;
			MaxStacks = obj.MaxStacks;
			ID = obj.ID;
		}
		/// <summary>
		/// Copy constructor used by all three clone methods. Each non-null list is rebuilt as a new
		/// list, so adding or removing elements on the clone leaves the source unchanged, while a
		/// null list stays null. Elements whose Static_ObjectID is registered in
		/// ClassCreator.StaticObjects are shared. Other Modifiers, Abilities and ChangeStat
		/// elements are copied through their own copy constructors, while Progression and the
		/// FaceChange and Groups elements are always shared by reference. Null elements stay null,
		/// and a null source leaves the fields unset.
		/// </summary>
		public InjuryTrait(InjuryTrait obj)
		{
			if (obj == null)
				return;
			FemaleName_TagID = obj.FemaleName_TagID;
			if (obj.Modifiers != null)
			{
				Modifiers = new List<EncounterModifier>();
				for (int i=0 ; i<obj.Modifiers.Count ; i++)
				{
					if (obj.Modifiers[i] != null)
					{
						// A registered static element is kept as the same instance, so the clone
						// points at the registered object instead of a copy of it.
						if (ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[i].Static_ObjectID))
							Modifiers.Add((EncounterModifier)obj.Modifiers[i]);
						else 
							Modifiers.Add(new EncounterModifier(obj.Modifiers[i]));
					}
					else 
						Modifiers.Add(null);
				}
			}
			else 
				Modifiers = null;
			if (obj.Progression != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Progression.Static_ObjectID))
					Progression = (ProgressionGroup)obj.Progression;
				else 
					Progression = (ProgressionGroup)obj.Progression;
			}
			else 
				Progression = null;
			if (obj.Abilities != null)
			{
				Abilities = new List<Ability>();
				for (int i=0 ; i<obj.Abilities.Count ; i++)
				{
					if (obj.Abilities[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
							Abilities.Add((Ability)obj.Abilities[i]);
						else 
							Abilities.Add(new Ability(obj.Abilities[i]));
					}
					else 
						Abilities.Add(null);
				}
			}
			else 
				Abilities = null;
			if (obj.FaceChange != null)
			{
				FaceChange = new List<FaceChange>();
				for (int i=0 ; i<obj.FaceChange.Count ; i++)
				{
					if (obj.FaceChange[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.FaceChange[i].Static_ObjectID))
							FaceChange.Add((FaceChange)obj.FaceChange[i]);
						else 
							FaceChange.Add((FaceChange)obj.FaceChange[i]);
					}
					else 
						FaceChange.Add(null);
				}
			}
			else 
				FaceChange = null;
			DefaultDuration = obj.DefaultDuration;
			if (obj.ChangeStat != null)
			{
				ChangeStat = new List<StatInt>();
				for (int i=0 ; i<obj.ChangeStat.Count ; i++)
				{
					if (obj.ChangeStat[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.ChangeStat[i].Static_ObjectID))
							ChangeStat.Add((StatInt)obj.ChangeStat[i]);
						else 
							ChangeStat.Add(new StatInt(obj.ChangeStat[i]));
					}
					else 
						ChangeStat.Add(null);
				}
			}
			else 
				ChangeStat = null;
			if (obj.Groups != null)
			{
				Groups = new List<TraitGroup>();
				for (int i=0 ; i<obj.Groups.Count ; i++)
				{
					if (obj.Groups[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID))
							Groups.Add((TraitGroup)obj.Groups[i]);
						else 
							Groups.Add((TraitGroup)obj.Groups[i]);
					}
					else 
						Groups.Add(null);
				}
			}
			else 
				Groups = null;
			ScoreCost = obj.ScoreCost;
			MaxStacks = obj.MaxStacks;
			// The clone gets a fresh ID from Uin.NewUIN instead of the source's, so the two
			// objects do not share an identity.
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
		}
		
		public override void Clear() 
		{
			base.Clear();
		}
		
		/// <summary>
		/// All three clone methods return a new instance built by the copy constructor and differ
		/// only in return type.
		/// </summary>
		public InjuryTrait Clone()
		{
			return new InjuryTrait(this);
		}
		
		public object CloneObject()
		{
			return new InjuryTrait(this);
		}
		public Trait CloneParent()
		{
			return new InjuryTrait(this);
		}

		/// <summary>
		/// Starts a new pack session: the current tick count becomes the session id, so Pack_ID
		/// stamps left by earlier sessions do not match and every object is packed again. This
		/// object's dictionary is the first one added to the list. The exception is a registered
		/// static object: Pack then only returns a reference, and the list stays empty.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Adds this object's fields to packList as one dictionary and returns a reference string
		/// made of the class name, '#', and a number. A registered static object returns its static
		/// id instead, and an object already packed in this session returns its earlier Pack_Num,
		/// so shared and cyclic references appear only once. For example, if Global.AddItem returns
		/// 4, the dictionary gets Pack_Num 4 and the call returns InjuryTrait#4.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return className + "#" + Static_ObjectID;

			if (Pack_ID == packID)
				return className + "#" + Pack_Num;

			Dictionary<string, object> packClass = new Dictionary<string, object>();
			int num = Global.AddItem(packList, packClass);
			// The session stamp is set before any child is packed, so a child that refers back to
			// this object receives the reference instead of recursing again.
			Pack_ID = packID;
			Pack_Num = num;
			packClass["Pack_Num"] = num;

			// Long values are stored as strings, and UnPack converts them back with
			// Convert.ToInt64. The three name tags are gated on the FemaleName, Name and
			// Description members being non-null, but what gets stored is the _TagID values.
			if (FemaleName != null)
				packClass["FemaleName"] = FemaleName_TagID.ToString();
			if (Modifiers != null)
			{
				List<object> listModifiers = new List<object>();
				// The stored list holds the reference returned by each element's Pack, in list
				// order; UnPack resolves each one through ClassCreator.UnPack.
				foreach (EncounterModifier field in Modifiers)
					listModifiers.Add( field.Pack(packList, packID) );
				packClass["Modifiers"] = listModifiers;
			}
			if (Progression != null)
				packClass["Progression"] = Progression.Pack(packList, packID);
			if (Abilities != null)
			{
				List<object> listAbilities = new List<object>();
				foreach (Ability field in Abilities)
					listAbilities.Add( field.Pack(packList, packID) );
				packClass["Abilities"] = listAbilities;
			}
			if (FaceChange != null)
			{
				List<object> listFaceChange = new List<object>();
				foreach (FaceChange field in FaceChange)
					listFaceChange.Add( field.Pack(packList, packID) );
				packClass["FaceChange"] = listFaceChange;
			}
			// A zero DefaultDuration or ScoreCost is omitted, and UnPack then leaves the field at
			// its default. MaxStacks and ID are always written.
			if (DefaultDuration != 0)
				packClass["DefaultDuration"] = DefaultDuration;
			if (ChangeStat != null)
			{
				List<object> listChangeStat = new List<object>();
				foreach (StatInt field in ChangeStat)
					listChangeStat.Add( field.Pack(packList, packID) );
				packClass["ChangeStat"] = listChangeStat;
			}
			if (Groups != null)
			{
				List<object> listGroups = new List<object>();
				foreach (TraitGroup field in Groups)
					listGroups.Add( field.Pack(packList, packID) );
				packClass["Groups"] = listGroups;
			}
			if (ScoreCost != 0)
				packClass["ScoreCost"] = ScoreCost;
			packClass["MaxStacks"] = MaxStacks;
			packClass["ID"] = ID.ToString();

			if (Name != null)
				packClass["Name"] = Name_TagID.ToString();
			if (Description != null)
				packClass["Description"] = Description_TagID.ToString();

			return className + "#" + num;
		}

		/// <summary>
		/// Rebuilds the trait whose dictionary sits at index 0 of packList, which is where
		/// PackObject puts the root. A null or empty list, or a null first entry, yields null.
		/// objList is created here and shared by the whole recursive unpack, so each index is built
		/// only once.
		/// </summary>
		public static InjuryTrait UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (InjuryTrait)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// Resolves an id that is either a static object id or an index into packList. A value with
		/// any bit set in its upper 32 bits, including any negative value, is looked up in
		/// ClassCreator.StaticObjects; otherwise it is an index. For example, 7 gives index 7,
		/// while 4294967296 is treated as a static id. An unknown static id or an out-of-range
		/// index returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if ((id>>32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				// The cast keeps only the low 32 bits, which is the whole value here because the
				// upper bits are zero.
				int num = (int)id;
				object obj;
				if (objList.TryGetValue(num, out obj))
					return obj;

				if (num < packList.Count)
				{
					Dictionary<string, object> packClass = packList[num];
					InjuryTrait newObj = new InjuryTrait();
					// The new object is recorded before its fields are read, so a nested entry
					// that points back to this index returns it instead of recursing forever.
					objList[num] = newObj;
					// A key absent from the dictionary leaves its field at the default, which
					// matches the fields Pack omits when they are zero or null.
					if (packClass.TryGetValue("Pack_Num", out obj))
						newObj.Pack_Num = Convert.ToInt32(obj);

					if (packClass.TryGetValue("FemaleName", out obj))
						newObj.FemaleName_TagID = Convert.ToInt64(obj);
					if (packClass.TryGetValue("Modifiers", out obj))
					{
						// The value is the List<object> of references that Pack stored. Each one
						// is resolved by ClassCreator.UnPack with the same packList and objList,
						// and the new list is filled in stored order.
						List<object> listModifiers = (List<object>)obj;
						newObj.Modifiers = new List<EncounterModifier>(listModifiers.Count);
						foreach ( object item in listModifiers )
							newObj.Modifiers.Add((EncounterModifier)ClassCreator.UnPack(item, packList, objList));
					}
					if (packClass.TryGetValue("Progression", out obj))
						newObj.Progression = (ProgressionGroup)ClassCreator.UnPack(obj, packList, objList);
					if (packClass.TryGetValue("Abilities", out obj))
					{
						List<object> listAbilities = (List<object>)obj;
						newObj.Abilities = new List<Ability>(listAbilities.Count);
						foreach ( object item in listAbilities )
							newObj.Abilities.Add((Ability)ClassCreator.UnPack(item, packList, objList));
					}
					if (packClass.TryGetValue("FaceChange", out obj))
					{
						List<object> listFaceChange = (List<object>)obj;
						newObj.FaceChange = new List<FaceChange>(listFaceChange.Count);
						foreach ( object item in listFaceChange )
							newObj.FaceChange.Add((FaceChange)ClassCreator.UnPack(item, packList, objList));
					}
					if (packClass.TryGetValue("DefaultDuration", out obj))
						newObj.DefaultDuration = Convert.ToInt32(obj);
					if (packClass.TryGetValue("ChangeStat", out obj))
					{
						List<object> listChangeStat = (List<object>)obj;
						newObj.ChangeStat = new List<StatInt>(listChangeStat.Count);
						foreach ( object item in listChangeStat )
							newObj.ChangeStat.Add((StatInt)ClassCreator.UnPack(item, packList, objList));
					}
					if (packClass.TryGetValue("Groups", out obj))
					{
						List<object> listGroups = (List<object>)obj;
						newObj.Groups = new List<TraitGroup>(listGroups.Count);
						foreach ( object item in listGroups )
							newObj.Groups.Add((TraitGroup)ClassCreator.UnPack(item, packList, objList));
					}
					if (packClass.TryGetValue("ScoreCost", out obj))
						newObj.ScoreCost = Convert.ToInt32(obj);
					if (packClass.TryGetValue("MaxStacks", out obj))
						newObj.MaxStacks = Convert.ToInt32(obj);
					if (packClass.TryGetValue("ID", out obj))
						newObj.ID = Convert.ToInt64(obj);
					if (packClass.TryGetValue("Name", out obj))
						newObj.Name_TagID = Convert.ToInt64(obj);
					if (packClass.TryGetValue("Description", out obj))
						newObj.Description_TagID = Convert.ToInt64(obj);

					return newObj;
				}
			}
			return null;
		}

		/// <summary>
		/// File and byte-array wrappers around SerializeBin(GBufferWriter). The Zip variants pass
		/// the finished bytes through Utils.CompressData.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		public override byte[] SerializeBin()
		{
			using ( GBufferWriter bw = new GBufferWriter() )
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using ( GBufferWriter bw = new GBufferWriter() )
			{
				SerializeBin(bw);
				return Utils.CompressData( bw.ToArray() );
			}
		}
		/// <summary>
		/// Writes the class name, then every field in a fixed order with no field markers:
		/// FemaleName, Modifiers, Progression, Abilities, FaceChange, DefaultDuration, ChangeStat,
		/// Groups, ScoreCost, MaxStacks, ID, Name, Description. DeserializeBin reads the same
		/// order, so adding, removing or reordering a field here must be mirrored there.
		/// Sub-objects use the entry encoding described for ReadField, with nested objects written
		/// by SerializeBin.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// The class name leads the data. DeserializeBin(byte[]) skips it, and the
			// nested-object branches of DeserializeBin read each sub-object's name to pass to
			// ClassCreator.Create.
			bw.Write("InjuryTrait");

			bw.Write(FemaleName_TagID);
			if ( Modifiers == null )
				bw.Write(-1);
			else
			{
				bw.Write(Modifiers.Count);
				for (int i=0 ; i<Modifiers.Count ; i++)
				{
					if ( Modifiers[i] == null )
						bw.Write(-1);
					else if (Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					}
					else 
					{
						// HashID serves as the object's number within this stream. The first
						// occurrence is registered and followed by the full object, while later
						// occurrences write only the number, which the reader maps back through
						// its table of objects already read.
						int saveSubObjectNum = Modifiers[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							// Registered before recursing, so a cycle that reaches this element
							// again writes only its number.
							bw.AddToSaveObject(saveSubObjectNum);
							Modifiers[i].SerializeBin(bw);
						}
					}
				}
			}
			if ( Progression == null )
				bw.Write(-1);
			else if (Progression.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Progression.Static_ObjectID);
			}
			else 
			{
				int saveSubObjectNum = Progression.HashID;
				bw.Write(saveSubObjectNum);
				if ( !bw.ContainSavedObject(saveSubObjectNum) )
				{
					bw.AddToSaveObject(saveSubObjectNum);
					Progression.SerializeBin(bw);
				}
			}
			if ( Abilities == null )
				bw.Write(-1);
			else
			{
				bw.Write(Abilities.Count);
				for (int i=0 ; i<Abilities.Count ; i++)
				{
					if ( Abilities[i] == null )
						bw.Write(-1);
					else if (Abilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = Abilities[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							Abilities[i].SerializeBin(bw);
						}
					}
				}
			}
			if ( FaceChange == null )
				bw.Write(-1);
			else
			{
				bw.Write(FaceChange.Count);
				for (int i=0 ; i<FaceChange.Count ; i++)
				{
					if ( FaceChange[i] == null )
						bw.Write(-1);
					else if (FaceChange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(FaceChange[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = FaceChange[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							FaceChange[i].SerializeBin(bw);
						}
					}
				}
			}

			// Scalars between lists are written bare, so only their position identifies them.
			bw.Write(DefaultDuration);
			if ( ChangeStat == null )
				bw.Write(-1);
			else
			{
				bw.Write(ChangeStat.Count);
				for (int i=0 ; i<ChangeStat.Count ; i++)
				{
					if ( ChangeStat[i] == null )
						bw.Write(-1);
					else if (ChangeStat[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(ChangeStat[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = ChangeStat[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							ChangeStat[i].SerializeBin(bw);
						}
					}
				}
			}
			if ( Groups == null )
				bw.Write(-1);
			else
			{
				bw.Write(Groups.Count);
				for (int i=0 ; i<Groups.Count ; i++)
				{
					if ( Groups[i] == null )
						bw.Write(-1);
					else if (Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Groups[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = Groups[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							Groups[i].SerializeBin(bw);
						}
					}
				}
			}

			bw.Write(ScoreCost);
			bw.Write(MaxStacks);
			bw.Write(ID);

			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using ( GBufferWriter bw = new GBufferWriter() )
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using ( GBufferWriter bw = new GBufferWriter() )
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes the class name, a field count, then one record per field: the field's first key
		/// string, its second key string, an int end offset, and the value. Because of this, a
		/// reader can skip records it does not know by their offset and can take fields in any
		/// order. The count must equal the number of records that follow, and each key pair must be
		/// registered in ReadField.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("InjuryTrait");
			// Thirteen records follow. This number becomes the loop bound in
			// DeserializeBinVersionSafe, so it must change whenever the field list changes.
			bw.Write(13);

			bw.Write(Utils.GetHash(6170942530940126665L, 8));
			bw.Write(Utils.GetHash("FemaleName", "long"));
			// pos_size marks where the end offset goes: a placeholder is written now and
			// overwritten once the value is written. For example, if the placeholder sits at 40
			// and the value ends at 52, then 52 is written at 40 and the writer moves back to 52
			// for the next record.
			int pos_size = bw.Position;
			bw.Write(pos_size);
			bw.Write(FemaleName_TagID);
			int pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(6098436486784021007L, 6162353374760494304));
			bw.Write(Utils.GetHash("Modifiers", "List<EncounterModifier>"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			if ( Modifiers == null )
				bw.Write(-1);
			else
			{
				bw.Write(Modifiers.Count);
				for (int i=0 ; i<Modifiers.Count ; i++)
				{
					if ( Modifiers[i] == null )
						bw.Write(-1);
					else if (Modifiers[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = Modifiers[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							// Nested objects are written in the version-safe form too, so their
							// own fields are tagged and skippable.
							Modifiers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Backpatch for the list record. The offset covers the count and every nested object,
			// so a reader without this field jumps past all of it.
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(7320464801128649833L, 934506499299020923));
			bw.Write(Utils.GetHash("Progression", "ProgressionGroup"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			if ( Progression == null )
				bw.Write(-1);
			else if (Progression.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Progression.Static_ObjectID);
			}
			else 
			{
				int saveSubObjectNum = Progression.HashID;
				bw.Write(saveSubObjectNum);
				if ( !bw.ContainSavedObject(saveSubObjectNum) )
				{
					bw.AddToSaveObject(saveSubObjectNum);
					Progression.SerializeBinVersionSafe(bw);
				}
			}
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(6274837781407683682L, 1549457072735065385));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			if ( Abilities == null )
				bw.Write(-1);
			else
			{
				bw.Write(Abilities.Count);
				for (int i=0 ; i<Abilities.Count ; i++)
				{
					if ( Abilities[i] == null )
						bw.Write(-1);
					else if (Abilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = Abilities[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							Abilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(4549130985240920714L, 2875857494914205074));
			bw.Write(Utils.GetHash("FaceChange", "List<FaceChange>"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			if ( FaceChange == null )
				bw.Write(-1);
			else
			{
				bw.Write(FaceChange.Count);
				for (int i=0 ; i<FaceChange.Count ; i++)
				{
					if ( FaceChange[i] == null )
						bw.Write(-1);
					else if (FaceChange[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(FaceChange[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = FaceChange[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							FaceChange[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(5630014048427974224L, 1));
			bw.Write(Utils.GetHash("DefaultDuration", "int"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			bw.Write(DefaultDuration);
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(4027302739049516529L, 5123965535469926525));
			bw.Write(Utils.GetHash("ChangeStat", "List<StatInt>"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			if ( ChangeStat == null )
				bw.Write(-1);
			else
			{
				bw.Write(ChangeStat.Count);
				for (int i=0 ; i<ChangeStat.Count ; i++)
				{
					if ( ChangeStat[i] == null )
						bw.Write(-1);
					else if (ChangeStat[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(ChangeStat[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = ChangeStat[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							ChangeStat[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(8472232804892128655L, 2275279621849198821));
			bw.Write(Utils.GetHash("Groups", "List<TraitGroup>"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			if ( Groups == null )
				bw.Write(-1);
			else
			{
				bw.Write(Groups.Count);
				for (int i=0 ; i<Groups.Count ; i++)
				{
					if ( Groups[i] == null )
						bw.Write(-1);
					else if (Groups[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Groups[i].Static_ObjectID);
					}
					else 
					{
						int saveSubObjectNum = Groups[i].HashID;
						bw.Write(saveSubObjectNum);
						if ( !bw.ContainSavedObject(saveSubObjectNum) )
						{
							bw.AddToSaveObject(saveSubObjectNum);
							Groups[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(2866440950346224721L, 1));
			bw.Write(Utils.GetHash("ScoreCost", "int"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			bw.Write(ScoreCost);
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(6914706853537096443L, 1));
			bw.Write(Utils.GetHash("MaxStacks", "int"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			bw.Write(MaxStacks);
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(3854986338613201393L, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			bw.Write(ID);
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(8034326776488789977L, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			bw.Write(Name_TagID);
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

			bw.Write(Utils.GetHash(1699941084605888104L, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			pos_size = bw.Position;
			bw.Write(pos_size);
			bw.Write(Description_TagID);
			pos_end = bw.Position;
			bw.Position = pos_size;
			bw.Write(pos_end);
			bw.Position = pos_end;

		}
		

		
		/// <summary>
		/// A missing file leaves the object untouched and reports nothing; the Zip form behaves the
		/// same way.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if ( File.Exists(fileName) )
				DeserializeBin(File.ReadAllBytes(fileName));
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if ( File.Exists(fileName) )
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		/// <summary>
		/// Skips the class name written by SerializeBin without checking it, then reads the fields.
		/// The data must come from SerializeBin, not from the version-safe writer.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using ( GBufferReader br = new GBufferReader(data) )
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using ( GBufferReader br = new GBufferReader(Utils.DecompressData(data)) )
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads fields in exactly the order SerializeBin writes them. There are no markers to
		/// resynchronize on, so any mismatch shifts every later field. Each list is replaced by a
		/// new one, and elements use the same entry encoding as the version-safe readers, except
		/// that nested objects are read with DeserializeBin.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int n;

			int type=0;
			FemaleName_TagID = br.ReadInt64();
			n = br.ReadInt32();
			if ( n == -1 )
				Modifiers = null;
			else
			{
				Modifiers = new List<EncounterModifier>();
				for (int i=0 ; i<n ; i++)
				{
					type = br.ReadInt32();
					if ( type == -1 )
						Modifiers.Add(null);
					else if (type == -2)
					{
						long id = br.ReadInt64();
						// An id that is 0 or not registered becomes a null element, keeping the
						// element count.
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[id]);
						else 
							Modifiers.Add(null);
					}
					else if ( br.ContainReadObject(type) )
						Modifiers.Add((EncounterModifier)br.GetReadObject(type));
					else
					{
						EncounterModifier subobj;
						subobj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
						if ( subobj != null )
						{
							// Registered before its fields are read, so a back reference inside it
							// resolves to this instance.
							br.AddToReadObject(type, subobj);
							subobj.DeserializeBin(br);
						}
						Modifiers.Add(subobj);
					}
				}
			}
			type = br.ReadInt32();
			if ( type == -1 )
				Progression = null;
			else if (type == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
					Progression = (ProgressionGroup)ClassCreator.StaticObjects[id];
				else 
					Progression = null;
			}
			else if ( br.ContainReadObject(type) )
				Progression = (ProgressionGroup)br.GetReadObject(type);
			else
			{
				// The nested group is created from its class name and registered under its number
				// before DeserializeBin fills it.
				Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
				if ( Progression != null )
				{
					br.AddToReadObject(type, Progression);
					Progression.DeserializeBin(br);
				}
			}
			n = br.ReadInt32();
			if ( n == -1 )
				Abilities = null;
			else
			{
				Abilities = new List<Ability>();
				for (int i=0 ; i<n ; i++)
				{
					type = br.ReadInt32();
					if ( type == -1 )
						Abilities.Add(null);
					else if (type == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							Abilities.Add((Ability)ClassCreator.StaticObjects[id]);
						else 
							Abilities.Add(null);
					}
					else if ( br.ContainReadObject(type) )
						Abilities.Add((Ability)br.GetReadObject(type));
					else
					{
						Ability subobj;
						subobj = ClassCreator.Create(br.ReadString()) as Ability;
						if ( subobj != null )
						{
							br.AddToReadObject(type, subobj);
							subobj.DeserializeBin(br);
						}
						Abilities.Add(subobj);
					}
				}
			}
			n = br.ReadInt32();
			if ( n == -1 )
				FaceChange = null;
			else
			{
				FaceChange = new List<FaceChange>();
				for (int i=0 ; i<n ; i++)
				{
					type = br.ReadInt32();
					if ( type == -1 )
						FaceChange.Add(null);
					else if (type == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							FaceChange.Add((FaceChange)ClassCreator.StaticObjects[id]);
						else 
							FaceChange.Add(null);
					}
					else if ( br.ContainReadObject(type) )
						FaceChange.Add((FaceChange)br.GetReadObject(type));
					else
					{
						FaceChange subobj;
						subobj = ClassCreator.Create(br.ReadString()) as FaceChange;
						if ( subobj != null )
						{
							br.AddToReadObject(type, subobj);
							subobj.DeserializeBin(br);
						}
						FaceChange.Add(subobj);
					}
				}
			}
			// DefaultDuration sits between FaceChange and ChangeStat in the positional layout, as
			// in SerializeBin.
			DefaultDuration = br.ReadInt32();
			n = br.ReadInt32();
			if ( n == -1 )
				ChangeStat = null;
			else
			{
				ChangeStat = new List<StatInt>();
				for (int i=0 ; i<n ; i++)
				{
					type = br.ReadInt32();
					if ( type == -1 )
						ChangeStat.Add(null);
					else if (type == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							ChangeStat.Add((StatInt)ClassCreator.StaticObjects[id]);
						else 
							ChangeStat.Add(null);
					}
					else if ( br.ContainReadObject(type) )
						ChangeStat.Add((StatInt)br.GetReadObject(type));
					else
					{
						StatInt subobj;
						subobj = ClassCreator.Create(br.ReadString()) as StatInt;
						if ( subobj != null )
						{
							br.AddToReadObject(type, subobj);
							subobj.DeserializeBin(br);
						}
						ChangeStat.Add(subobj);
					}
				}
			}
			n = br.ReadInt32();
			if ( n == -1 )
				Groups = null;
			else
			{
				Groups = new List<TraitGroup>();
				for (int i=0 ; i<n ; i++)
				{
					type = br.ReadInt32();
					if ( type == -1 )
						Groups.Add(null);
					else if (type == -2)
					{
						long id = br.ReadInt64();
						if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							Groups.Add((TraitGroup)ClassCreator.StaticObjects[id]);
						else 
							Groups.Add(null);
					}
					else if ( br.ContainReadObject(type) )
						Groups.Add((TraitGroup)br.GetReadObject(type));
					else
					{
						TraitGroup subobj;
						subobj = ClassCreator.Create(br.ReadString()) as TraitGroup;
						if ( subobj != null )
						{
							br.AddToReadObject(type, subobj);
							subobj.DeserializeBin(br);
						}
						Groups.Add(subobj);
					}
				}
			}

			ScoreCost = br.ReadInt32();
			MaxStacks = br.ReadInt32();
			// The stored ID is restored as written.
			ID = br.ReadInt64();

			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();

		}
		/// <summary>
		/// Creates a new trait and fills it from positional binary data, skipping the class name
		/// without checking that it names this class.
		/// </summary>
		public static InjuryTrait DeserializeObject(byte[] data)
		{
			using ( GBufferReader br = new GBufferReader(data) )
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static InjuryTrait DeserializeObject(GBufferReader br)
		{
			InjuryTrait obj = new InjuryTrait();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads the field count, then that many records. Any exception stops reading, is logged
		/// through Error.AddError, and makes the method return false. Fields read before the
		/// failure keep their new values, and the rest keep their old ones. The byte-array and file
		/// overloads ignore the returned flag.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int count = br.ReadInt32();
				for (int i=0 ; i<count ; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}
		/// <summary>
		/// Reads a record header: the first key, the second key, then the end offset. The first key
		/// is tried first and the second key next, with an Error.AddError entry for each one that
		/// is missing. If neither is known, the reader jumps to the end offset. When a reader does
		/// run, the offset is not used, so that reader must consume exactly the record's value.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldHash = br.ReadString();
			string fieldName = br.ReadString();
			int nextPos = br.ReadInt32();
			if (ReadField.ContainsKey(fieldHash))
				ReadField[fieldHash](br, this);
			else 
			{
				Error.AddError("DeserializeBinVersionSafe: HashID InjuryTrait."+fieldName+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldName))
					ReadField[fieldName](br, this);
				else 
				{
					Error.AddError("DeserializeBinVersionSafe: HashName InjuryTrait."+fieldName+" not found. Goto next field.");
					br.Position = nextPos;
				}
			}
		}
		
		
		/// <summary>
		/// File wrappers: a missing file does nothing, and the Zip form decompresses with
		/// Utils.DecompressData before reading.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if ( File.Exists(fileName) )
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if ( File.Exists(fileName) )
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		/// <summary>
		/// Skips the leading class name, then reads the field records.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using ( GBufferReader br = new GBufferReader(data) )
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using ( GBufferReader br = new GBufferReader(Utils.DecompressData(data)) )
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Builds a new trait from version-safe data. A read failure is logged by
		/// DeserializeBinVersionSafe, and the partly filled object is still returned.
		/// </summary>
		public static InjuryTrait DeserializeObjectVersionSafe(byte[] data)
		{
			using ( GBufferReader br = new GBufferReader(data) )
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static InjuryTrait DeserializeObjectVersionSafe(GBufferReader br)
		{
			InjuryTrait obj = new InjuryTrait();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Counts how many items Save will write, so a ProgressCalc can report progress. Each
		/// branch mirrors Save: a step each for the object's opening and end items, one per nonzero
		/// scalar, and for a list its opening and Count items, its elements, and its end item. For
		/// example, a trait whose only nonzero values are ScoreCost and ID gives two MaxValue
		/// increments and two IncMax(1) calls. These match the opening item, two property items and
		/// the end item that Save writes.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (FemaleName_TagID != 0) 
				pc.IncMax(1);
			if (Modifiers != null)
			{
				// Two steps for the list's opening item and its Count item.
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0 ; i<Modifiers.Count ; i++)
				{
					if (Modifiers[i] != null)
					{
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							pc.IncMax(1);
						else 
						{
							// Uses pc.ObjSet keyed by GetHashCode, as Save uses fs.ObjSet. An
							// object already counted therefore adds one step when it appears
							// again, matching the single hash item Save writes in that case.
							if (!pc.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								pc.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].CalcMaxSize(pc);
							}
							else 
								pc.IncMax(1);
						}
					}
					else 
						pc.IncMax(1);
				}
				// The list's end item.
				pc.IncMax(1);
			}
			if (Progression != null)
			{
				// A static group counts one step, because Save writes a single item for it.
				if (Progression.ProgressionGroup_ObjectID != 0)
					pc.IncMax(1);
				else 
				{
					if (!pc.ObjSet.Contains(Progression.GetHashCode()))
					{
						pc.ObjSet.Add(Progression.GetHashCode());
						Progression.CalcMaxSize(pc);
					}
					else 
						pc.IncMax(1);
				}
			}
			if (Abilities != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0 ; i<Abilities.Count ; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0)
							pc.IncMax(1);
						else 
						{
							if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								pc.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].CalcMaxSize(pc);
							}
							else 
								pc.IncMax(1);
						}
					}
					else 
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (FaceChange != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0 ; i<FaceChange.Count ; i++)
				{
					if (FaceChange[i] != null)
					{
						if (FaceChange[i].FaceChange_ObjectID != 0)
							pc.IncMax(1);
						else 
						{
							if (!pc.ObjSet.Contains(FaceChange[i].GetHashCode()))
							{
								pc.ObjSet.Add(FaceChange[i].GetHashCode());
								FaceChange[i].CalcMaxSize(pc);
							}
							else 
								pc.IncMax(1);
						}
					}
					else 
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			// The scalar steps use the same zero checks as Save, so a field Save skips adds
			// nothing here.
			if (DefaultDuration != 0) 
				pc.IncMax(1);
			if (ChangeStat != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0 ; i<ChangeStat.Count ; i++)
				{
					if (ChangeStat[i] != null)
					{
						if (ChangeStat[i].StatInt_ObjectID != 0)
							pc.IncMax(1);
						else 
						{
							if (!pc.ObjSet.Contains(ChangeStat[i].GetHashCode()))
							{
								pc.ObjSet.Add(ChangeStat[i].GetHashCode());
								ChangeStat[i].CalcMaxSize(pc);
							}
							else 
								pc.IncMax(1);
						}
					}
					else 
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Groups != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i=0 ; i<Groups.Count ; i++)
				{
					if (Groups[i] != null)
					{
						if (Groups[i].TraitGroup_ObjectID != 0)
							pc.IncMax(1);
						else 
						{
							if (!pc.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								pc.ObjSet.Add(Groups[i].GetHashCode());
								Groups[i].CalcMaxSize(pc);
							}
							else 
								pc.IncMax(1);
						}
					}
					else 
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (ScoreCost != 0) 
				pc.IncMax(1);
			if (MaxStacks != 0) 
				pc.IncMax(1);
			if (ID != 0) 
				pc.IncMax(1);
			if (Name_TagID != 0) 
				pc.IncMax(1);
			if (Description_TagID != 0) 
				pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// When a progress tracker is given, counts the items first. It then builds the whole
		/// output in memory and writes the file in one call, whereas SaveStr hands the file name to
		/// FileStringSaver. The root is named InjuryTrait, carries the class id string, and uses
		/// its GetHashCode, cast to uint, as its hash.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg=null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] result = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "InjuryTrait", "1F6E39F64001D061", ((uint)GetHashCode()).ToString());
				result = fs.ToArray();
			}
			File.WriteAllBytes(fileName, result);
		}
		public override void SaveStr(string fileName, ProgressCalc prg=null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "InjuryTrait", "1F6E39F64001D061", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes this object as a sequence of items: an 'O' item opening it, one 'P' item per
		/// nonzero scalar, an opening item with Count and entries for each non-null list, and an
		/// 'E' item closing it. With an empty objID, as for list elements, the opening item carries
		/// only the name, key and hash. Zero scalars and null lists are left out entirely, and Load
		/// then leaves those fields unchanged.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name=objName, FieldType="Class", ClassID="1F6E39F64001D061", FieldID=objID, KeyValue=key, Hash=objHash} );
			else 
				fs.Write(new FSItem('O') { Name=objName, KeyValue=key, Hash=objHash} );

			if (FemaleName_TagID != 0) 
			{
				fs.Write(new FSItem('P') { Name="FemaleName", FieldType="Long", FieldID="55A397896E0945C9", Value=(FemaleName_TagID).ToString()});
			}
			if (Modifiers != null)
			{
				fs.Write(new FSItem('O') { Name="Modifiers", FieldID="54A1FFAC800AF20F"
									, ListType="List", FieldType="Class", ClassID="558513BEAB0764E0", Hash=((uint)Modifiers.GetHashCode()).ToString()});
				// The Count item comes right after the list's opening item, and Load reads it as
				// the next item to size the list.
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value=(Modifiers.Count).ToString() });
				for (int i=0 ; i<Modifiers.Count ; i++)
				{
					if (Modifiers[i] != null)
					{
						// Each element takes one of four forms: a 'P' item with its static id, a
						// full nested object the first time its hash is seen, a 'P' item with only
						// the hash after that, or a 'P' item whose Value is null.
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							fs.Write(new FSItem('P') { Name="Modifiers["+i+"]", StaticID=Modifiers[i].EncounterModifier_ObjectID.ToString() } );
						else 
						{
							// The hash is recorded before the nested Save, so a cycle back to this
							// element writes a hash item instead of recursing.
							if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								fs.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].Save(fs, "Modifiers["+i+"]", "", ((uint)Modifiers[i].GetHashCode()).ToString());
							}
							else 
								fs.Write(new FSItem('P') { Name="Modifiers["+i+"]", Hash=((uint)Modifiers[i].GetHashCode()).ToString() } );
						}
					}
					else 
						fs.Write(new FSItem('P') { Name="Modifiers["+i+"]", Value="null"} );
				}
				// The list's end item repeats the field id, so Load can find the end of the list
				// when skipping.
				fs.Write(new FSItem('E') { Name="Modifiers", FieldID="54A1FFAC800AF20F" });
			}
			if (Progression != null)
			{
				// Progression uses the same forms without an index. When it is written in full,
				// its field id is passed as objID, so its opening and end items carry that id.
				if (Progression.ProgressionGroup_ObjectID != 0)
					fs.Write(new FSItem('P') { Name="Progression", ClassID="0CF808B5BB03107B", FieldType="Class", FieldID="659783F37E061469"
										, StaticID=Progression.ProgressionGroup_ObjectID.ToString() } );
				else 
				{
					if (!fs.ObjSet.Contains(Progression.GetHashCode()))
					{
						fs.ObjSet.Add(Progression.GetHashCode());
						Progression.Save(fs, "Progression", "659783F37E061469", ((uint)Progression.GetHashCode()).ToString());
					}
					else 
						fs.Write(new FSItem('P') { Name="Progression", Hash=((uint)Progression.GetHashCode()).ToString(), ClassID="0CF808B5BB03107B", FieldType="Class"
											, FieldID="659783F37E061469" } );
				}
			}
			if (Abilities != null)
			{
				fs.Write(new FSItem('O') { Name="Abilities", FieldID="5714B3B778015462"
									, ListType="List", FieldType="Class", ClassID="1580C6FF8F171529", Hash=((uint)Abilities.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value=(Abilities.Count).ToString() });
				for (int i=0 ; i<Abilities.Count ; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0)
							fs.Write(new FSItem('P') { Name="Abilities["+i+"]", StaticID=Abilities[i].Ability_ObjectID.ToString() } );
						else 
						{
							if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								fs.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].Save(fs, "Abilities["+i+"]", "", ((uint)Abilities[i].GetHashCode()).ToString());
							}
							else 
								fs.Write(new FSItem('P') { Name="Abilities["+i+"]", Hash=((uint)Abilities[i].GetHashCode()).ToString() } );
						}
					}
					else 
						fs.Write(new FSItem('P') { Name="Abilities["+i+"]", Value="null"} );
				}
				fs.Write(new FSItem('E') { Name="Abilities", FieldID="5714B3B778015462" });
			}
			if (FaceChange != null)
			{
				fs.Write(new FSItem('O') { Name="FaceChange", FieldID="3F21C2875C02028A"
									, ListType="List", FieldType="Class", ClassID="27E9192799018592", Hash=((uint)FaceChange.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value=(FaceChange.Count).ToString() });
				for (int i=0 ; i<FaceChange.Count ; i++)
				{
					if (FaceChange[i] != null)
					{
						if (FaceChange[i].FaceChange_ObjectID != 0)
							fs.Write(new FSItem('P') { Name="FaceChange["+i+"]", StaticID=FaceChange[i].FaceChange_ObjectID.ToString() } );
						else 
						{
							if (!fs.ObjSet.Contains(FaceChange[i].GetHashCode()))
							{
								fs.ObjSet.Add(FaceChange[i].GetHashCode());
								FaceChange[i].Save(fs, "FaceChange["+i+"]", "", ((uint)FaceChange[i].GetHashCode()).ToString());
							}
							else 
								fs.Write(new FSItem('P') { Name="FaceChange["+i+"]", Hash=((uint)FaceChange[i].GetHashCode()).ToString() } );
						}
					}
					else 
						fs.Write(new FSItem('P') { Name="FaceChange["+i+"]", Value="null"} );
				}
				fs.Write(new FSItem('E') { Name="FaceChange", FieldID="3F21C2875C02028A" });
			}
			if (DefaultDuration != 0) 
			{
				fs.Write(new FSItem('P') { Name="DefaultDuration", FieldType="Int", FieldID="4E21D3F2AD021E50", Value=(DefaultDuration).ToString()});
			}
			if (ChangeStat != null)
			{
				fs.Write(new FSItem('O') { Name="ChangeStat", FieldID="37E3DA80EC010DF1"
									, ListType="List", FieldType="Class", ClassID="471BFB81AF07787D", Hash=((uint)ChangeStat.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value=(ChangeStat.Count).ToString() });
				for (int i=0 ; i<ChangeStat.Count ; i++)
				{
					if (ChangeStat[i] != null)
					{
						if (ChangeStat[i].StatInt_ObjectID != 0)
							fs.Write(new FSItem('P') { Name="ChangeStat["+i+"]", StaticID=ChangeStat[i].StatInt_ObjectID.ToString() } );
						else 
						{
							if (!fs.ObjSet.Contains(ChangeStat[i].GetHashCode()))
							{
								fs.ObjSet.Add(ChangeStat[i].GetHashCode());
								ChangeStat[i].Save(fs, "ChangeStat["+i+"]", "", ((uint)ChangeStat[i].GetHashCode()).ToString());
							}
							else 
								fs.Write(new FSItem('P') { Name="ChangeStat["+i+"]", Hash=((uint)ChangeStat[i].GetHashCode()).ToString() } );
						}
					}
					else 
						fs.Write(new FSItem('P') { Name="ChangeStat["+i+"]", Value="null"} );
				}
				fs.Write(new FSItem('E') { Name="ChangeStat", FieldID="37E3DA80EC010DF1" });
			}
			if (Groups != null)
			{
				fs.Write(new FSItem('O') { Name="Groups", FieldID="75936AD92601B58F"
									, ListType="List", FieldType="Class", ClassID="1F936AC2D901B0E5", Hash=((uint)Groups.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value=(Groups.Count).ToString() });
				for (int i=0 ; i<Groups.Count ; i++)
				{
					if (Groups[i] != null)
					{
						if (Groups[i].TraitGroup_ObjectID != 0)
							fs.Write(new FSItem('P') { Name="Groups["+i+"]", StaticID=Groups[i].TraitGroup_ObjectID.ToString() } );
						else 
						{
							if (!fs.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								fs.ObjSet.Add(Groups[i].GetHashCode());
								Groups[i].Save(fs, "Groups["+i+"]", "", ((uint)Groups[i].GetHashCode()).ToString());
							}
							else 
								fs.Write(new FSItem('P') { Name="Groups["+i+"]", Hash=((uint)Groups[i].GetHashCode()).ToString() } );
						}
					}
					else 
						fs.Write(new FSItem('P') { Name="Groups["+i+"]", Value="null"} );
				}
				fs.Write(new FSItem('E') { Name="Groups", FieldID="75936AD92601B58F" });
			}
			if (ScoreCost != 0) 
			{
				fs.Write(new FSItem('P') { Name="ScoreCost", FieldType="Int", FieldID="27C7A4DB77051451", Value=(ScoreCost).ToString()});
			}
			if (MaxStacks != 0) 
			{
				fs.Write(new FSItem('P') { Name="MaxStacks", FieldType="Int", FieldID="5FF5F93F6309A2FB", Value=(MaxStacks).ToString()});
			}
			if (ID != 0) 
			{
				fs.Write(new FSItem('P') { Name="ID", FieldType="Long", FieldID="357FA9A67F0609F1", Value=(ID).ToString()});
			}
			if (Name_TagID != 0) 
			{
				fs.Write(new FSItem('P') { Name="Name", FieldType="Long", FieldID="6F7FA9A2B20607D9", Value=(Name_TagID).ToString()});
			}
			if (Description_TagID != 0) 
			{
				fs.Write(new FSItem('P') { Name="Description", FieldType="Long", FieldID="17976768E706B668", Value=(Description_TagID).ToString()});
			}
			// Load(FileStringLoader) stops on this end item. Nested objects end with their own, so
			// each Load returns at its own boundary.
			fs.Write(new FSItem('E') { Name=objName, FieldID=objID } );
		}
		/// <summary>
		/// A missing file does nothing. LoadStr differs only in letting FileStringLoader read the
		/// file itself.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg=null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					Load(fs);
		}
		
		public override void LoadStr(string fileName, ProgressCalc prg=null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					Load(fs);
		}
		
		/// <summary>
		/// Reads items until end of file or until the first 'E' item that reaches this loop, which
		/// is this object's closing item because nested objects and lists consume their own. Each
		/// item is dispatched on FieldID, and items with an unknown id are passed over. A field
		/// whose item never appears keeps its current value.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem temp = sr.Read();
				if (temp.Mode == 'E')
					return;
				switch (temp.FieldID)
				{
					case "55A397896E0945C9":
					{
						// A 'P' item of the expected type sets the field. Any other type means a
						// different layout, and items are then skipped until the end item carrying
						// this field id.
						if (temp.FieldType == "Long")
						{
							if (temp.Mode == 'E' & temp.FieldID == "55A397896E0945C9")
								break;
							FemaleName_TagID = temp.AsLong();
						}
						else 
							while ((temp.Mode != 'E' | (temp.Mode == 'E' && temp.FieldID != "55A397896E0945C9")) && !sr.EndFile)
								temp = sr.Read();
					} break;
					case "54A1FFAC800AF20F":
					{
						FSItem sub=temp;
						// The list is read only when its header names a class list with the
						// expected class id. The next item is Count, and the list is preallocated
						// with that many nulls, so unresolved entries stay null. A count that
						// cannot be parsed gives 0.
						if (temp.ListType == "List" && temp.FieldType == "Class" && temp.ClassID == "558513BEAB0764E0")
						{
							sub = sr.Read();
							int count;
							int.TryParse(sub.Value, out count);
							Modifiers = new List<EncounterModifier>(new EncounterModifier[count]);
							for (int i=0 ; i<count ; i++)
							{
								sub = sr.Read();
								if (sub.Mode == 'E' && sub.FieldID == "54A1FFAC800AF20F")
									break;
								long id = 0;
								uint hash = 0;
								EncounterModifier subobj = null;
								// An element is resolved first by static id through
								// ClassCreator.StaticObjects, then by hash among the objects
								// already loaded from this file. Only an 'O' item starts a new
								// object, which is stored under its hash before Load, so later
								// hash items and back references find it. A 'P' item that resolves
								// neither way leaves the slot null.
								if (!string.IsNullOrEmpty(sub.StaticID) && sub.StaticID != "0")
									long.TryParse(sub.StaticID, out id);
								if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									subobj = (EncounterModifier)ClassCreator.StaticObjects[id];
								else 
								{
									if (!string.IsNullOrEmpty(sub.Hash) && sub.Hash != "0")
										uint.TryParse(sub.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										subobj = (EncounterModifier)sr.Objects[hash];
									else if (sub.Mode != 'P')
									{
										// A new element is always created as EncounterModifier
										// here, not as a type named in the file.
										subobj = new EncounterModifier();
										if (hash != 0)
											sr.Objects[hash] = subobj;
										subobj.Load(sr);
									}
								}
								Modifiers[i] = subobj;
							}
						}
						// If the last item read is already this list's end item, the loop moves
						// on; otherwise items are skipped until that end item. For example, with
						// Count 2, a first element whose Load consumes its own end item, and a
						// second element that is a hash item, the last item read is that hash
						// item, so one more read reaches the list's end item.
						if (sub.Mode == 'E' & sub.FieldID == "54A1FFAC800AF20F")
							continue;
						while (!sr.EndFile)
						{
							sub = sr.Read();
							if ( sub.Mode == 'E' && sub.FieldID == "54A1FFAC800AF20F" )
								break;
						}
					} break;
					case "659783F37E061469":
					{
						FSItem sub=temp;
						// Progression has no wrapper: the item itself is either the reference or
						// the nested object's opening item. After assigning, continue goes
						// straight to the next item, because a nested Load has already consumed
						// the group's end item.
						if (temp.FieldType == "Class" && temp.ClassID == "0CF808B5BB03107B")
						{
							if (sub.Mode == 'E' & sub.FieldID == "659783F37E061469")
								break;
							long id = 0;
							uint hash = 0;
							ProgressionGroup subobj = null;
							if (!string.IsNullOrEmpty(sub.StaticID) && sub.StaticID != "0")
								long.TryParse(sub.StaticID, out id);
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								subobj = (ProgressionGroup)ClassCreator.StaticObjects[id];
							else 
							{
								if (!string.IsNullOrEmpty(sub.Hash) && sub.Hash != "0")
									uint.TryParse(sub.Hash, out hash);
								if (hash != 0 && sr.Exists(hash))
									subobj = (ProgressionGroup)sr.Objects[hash];
								else if (sub.Mode != 'P')
								{
									// Like list elements, a new group is always created as
									// ProgressionGroup.
									subobj = new ProgressionGroup();
									if (hash != 0)
										sr.Objects[hash] = subobj;
									subobj.Load(sr);
								}
							}
							Progression = subobj;
							continue;
						}
						// Reached only when the type or class id did not match; items are then
						// skipped through the end item carrying this field id.
						if (sub.Mode == 'E' & sub.FieldID == "659783F37E061469")
							continue;
						while (!sr.EndFile)
						{
							sub = sr.Read();
							if ( sub.Mode == 'E' && sub.FieldID == "659783F37E061469" )
								break;
						}
					} break;
					case "5714B3B778015462":
					{
						FSItem sub=temp;
						if (temp.ListType == "List" && temp.FieldType == "Class" && temp.ClassID == "1580C6FF8F171529")
						{
							sub = sr.Read();
							int count;
							int.TryParse(sub.Value, out count);
							// Same procedure as Modifiers, for Ability elements.
							Abilities = new List<Ability>(new Ability[count]);
							for (int i=0 ; i<count ; i++)
							{
								sub = sr.Read();
								if (sub.Mode == 'E' && sub.FieldID == "5714B3B778015462")
									break;
								long id = 0;
								uint hash = 0;
								Ability subobj = null;
								if (!string.IsNullOrEmpty(sub.StaticID) && sub.StaticID != "0")
									long.TryParse(sub.StaticID, out id);
								if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									subobj = (Ability)ClassCreator.StaticObjects[id];
								else 
								{
									if (!string.IsNullOrEmpty(sub.Hash) && sub.Hash != "0")
										uint.TryParse(sub.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										subobj = (Ability)sr.Objects[hash];
									else if (sub.Mode != 'P')
									{
										subobj = new Ability();
										if (hash != 0)
											sr.Objects[hash] = subobj;
										subobj.Load(sr);
									}
								}
								Abilities[i] = subobj;
							}
						}
						if (sub.Mode == 'E' & sub.FieldID == "5714B3B778015462")
							continue;
						while (!sr.EndFile)
						{
							sub = sr.Read();
							if ( sub.Mode == 'E' && sub.FieldID == "5714B3B778015462" )
								break;
						}
					} break;
					case "3F21C2875C02028A":
					{
						FSItem sub=temp;
						if (temp.ListType == "List" && temp.FieldType == "Class" && temp.ClassID == "27E9192799018592")
						{
							sub = sr.Read();
							int count;
							int.TryParse(sub.Value, out count);
							// Same procedure as Modifiers, for FaceChange elements.
							FaceChange = new List<FaceChange>(new FaceChange[count]);
							for (int i=0 ; i<count ; i++)
							{
								sub = sr.Read();
								if (sub.Mode == 'E' && sub.FieldID == "3F21C2875C02028A")
									break;
								long id = 0;
								uint hash = 0;
								FaceChange subobj = null;
								if (!string.IsNullOrEmpty(sub.StaticID) && sub.StaticID != "0")
									long.TryParse(sub.StaticID, out id);
								if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									subobj = (FaceChange)ClassCreator.StaticObjects[id];
								else 
								{
									if (!string.IsNullOrEmpty(sub.Hash) && sub.Hash != "0")
										uint.TryParse(sub.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										subobj = (FaceChange)sr.Objects[hash];
									else if (sub.Mode != 'P')
									{
										subobj = new FaceChange();
										if (hash != 0)
											sr.Objects[hash] = subobj;
										subobj.Load(sr);
									}
								}
								FaceChange[i] = subobj;
							}
						}
						if (sub.Mode == 'E' & sub.FieldID == "3F21C2875C02028A")
							continue;
						while (!sr.EndFile)
						{
							sub = sr.Read();
							if ( sub.Mode == 'E' && sub.FieldID == "3F21C2875C02028A" )
								break;
						}
					} break;
					// DefaultDuration follows the FemaleName pattern, with Int in place of Long.
					case "4E21D3F2AD021E50":
					{
						if (temp.FieldType == "Int")
						{
							if (temp.Mode == 'E' & temp.FieldID == "4E21D3F2AD021E50")
								break;
							DefaultDuration = temp.AsInt();
						}
						else 
							while ((temp.Mode != 'E' | (temp.Mode == 'E' && temp.FieldID != "4E21D3F2AD021E50")) && !sr.EndFile)
								temp = sr.Read();
					} break;
					case "37E3DA80EC010DF1":
					{
						FSItem sub=temp;
						if (temp.ListType == "List" && temp.FieldType == "Class" && temp.ClassID == "471BFB81AF07787D")
						{
							sub = sr.Read();
							int count;
							int.TryParse(sub.Value, out count);
							// Same procedure as Modifiers, for StatInt elements.
							ChangeStat = new List<StatInt>(new StatInt[count]);
							for (int i=0 ; i<count ; i++)
							{
								sub = sr.Read();
								if (sub.Mode == 'E' && sub.FieldID == "37E3DA80EC010DF1")
									break;
								long id = 0;
								uint hash = 0;
								StatInt subobj = null;
								if (!string.IsNullOrEmpty(sub.StaticID) && sub.StaticID != "0")
									long.TryParse(sub.StaticID, out id);
								if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									subobj = (StatInt)ClassCreator.StaticObjects[id];
								else 
								{
									if (!string.IsNullOrEmpty(sub.Hash) && sub.Hash != "0")
										uint.TryParse(sub.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										subobj = (StatInt)sr.Objects[hash];
									else if (sub.Mode != 'P')
									{
										subobj = new StatInt();
										if (hash != 0)
											sr.Objects[hash] = subobj;
										subobj.Load(sr);
									}
								}
								ChangeStat[i] = subobj;
							}
						}
						if (sub.Mode == 'E' & sub.FieldID == "37E3DA80EC010DF1")
							continue;
						while (!sr.EndFile)
						{
							sub = sr.Read();
							if ( sub.Mode == 'E' && sub.FieldID == "37E3DA80EC010DF1" )
								break;
						}
					} break;
					case "75936AD92601B58F":
					{
						FSItem sub=temp;
						if (temp.ListType == "List" && temp.FieldType == "Class" && temp.ClassID == "1F936AC2D901B0E5")
						{
							sub = sr.Read();
							int count;
							int.TryParse(sub.Value, out count);
							// Same procedure as Modifiers, for TraitGroup elements.
							Groups = new List<TraitGroup>(new TraitGroup[count]);
							for (int i=0 ; i<count ; i++)
							{
								sub = sr.Read();
								if (sub.Mode == 'E' && sub.FieldID == "75936AD92601B58F")
									break;
								long id = 0;
								uint hash = 0;
								TraitGroup subobj = null;
								if (!string.IsNullOrEmpty(sub.StaticID) && sub.StaticID != "0")
									long.TryParse(sub.StaticID, out id);
								if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									subobj = (TraitGroup)ClassCreator.StaticObjects[id];
								else 
								{
									if (!string.IsNullOrEmpty(sub.Hash) && sub.Hash != "0")
										uint.TryParse(sub.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										subobj = (TraitGroup)sr.Objects[hash];
									else if (sub.Mode != 'P')
									{
										subobj = new TraitGroup();
										if (hash != 0)
											sr.Objects[hash] = subobj;
										subobj.Load(sr);
									}
								}
								Groups[i] = subobj;
							}
						}
						if (sub.Mode == 'E' & sub.FieldID == "75936AD92601B58F")
							continue;
						while (!sr.EndFile)
						{
							sub = sr.Read();
							if ( sub.Mode == 'E' && sub.FieldID == "75936AD92601B58F" )
								break;
						}
					} break;
					case "27C7A4DB77051451":
					{
						if (temp.FieldType == "Int")
						{
							if (temp.Mode == 'E' & temp.FieldID == "27C7A4DB77051451")
								break;
							ScoreCost = temp.AsInt();
						}
						else 
							while ((temp.Mode != 'E' | (temp.Mode == 'E' && temp.FieldID != "27C7A4DB77051451")) && !sr.EndFile)
								temp = sr.Read();
					} break;
					case "5FF5F93F6309A2FB":
					{
						if (temp.FieldType == "Int")
						{
							if (temp.Mode == 'E' & temp.FieldID == "5FF5F93F6309A2FB")
								break;
							MaxStacks = temp.AsInt();
						}
						else 
							while ((temp.Mode != 'E' | (temp.Mode == 'E' && temp.FieldID != "5FF5F93F6309A2FB")) && !sr.EndFile)
								temp = sr.Read();
					} break;
					case "357FA9A67F0609F1":
					{
						if (temp.FieldType == "Long")
						{
							if (temp.Mode == 'E' & temp.FieldID == "357FA9A67F0609F1")
								break;
							ID = temp.AsLong();
						}
						else 
							while ((temp.Mode != 'E' | (temp.Mode == 'E' && temp.FieldID != "357FA9A67F0609F1")) && !sr.EndFile)
								temp = sr.Read();
					} break;
					case "6F7FA9A2B20607D9":
					{
						if (temp.FieldType == "Long")
						{
							if (temp.Mode == 'E' & temp.FieldID == "6F7FA9A2B20607D9")
								break;
							Name_TagID = temp.AsLong();
						}
						else 
							while ((temp.Mode != 'E' | (temp.Mode == 'E' && temp.FieldID != "6F7FA9A2B20607D9")) && !sr.EndFile)
								temp = sr.Read();
					} break;
					// Description follows the same scalar pattern as Name.
					case "17976768E706B668":
					{
						if (temp.FieldType == "Long")
						{
							if (!(temp.Mode == 'E' & temp.FieldID == "17976768E706B668"))
								Description_TagID = temp.AsLong();
						}
						else 
							while ((temp.Mode != 'E' | (temp.Mode == 'E' && temp.FieldID != "17976768E706B668")) && !sr.EndFile)
								temp = sr.Read();
					} break;
				}
			}
		}
		
		/// <summary>
		/// Parses data with GStringReader and applies LoadMod to its InjuryTrait object when that
		/// object has fields. The root object is freed in finally whether or not LoadMod throws,
		/// and exceptions reach the caller.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem root = sr.RootObject.ReadObject("InjuryTrait");
					try
					{
						if (root != null && root.Fields != null && root.Fields.Count > 0)
							LoadMod(root);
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
		/// Overlays a mod onto the current values. Scalars change only when their key is present,
		/// and list entries are matched to existing elements by StaticObjectID. A matched element
		/// receives the entry through its own LoadMod. An unmatched one is created, loaded,
		/// appended, and registered under that id in both ClassCreator.StaticObjects and
		/// ClassCreator.AllStaticObjects. Entries without a nonzero StaticObjectID are ignored. The
		/// current list is searched, so it must not be null when the mod names an element for it.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long val = 0;
			ReadItem obj = null;
			ReadItem objList = null;
			
			if (sr.Exists("FemaleName"))
				FemaleName_TagID = sr.ReadInt64("FemaleName");
			objList = sr.ReadObject("Modifiers");
			if (objList != null)
			{
				// Entries are visited in the order of the mod's fields.
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						EncounterModifier item_obj = null;
						// Linear search; the first element whose Static_ObjectID equals the
						// entry's id is used.
						foreach ( EncounterModifier item_item in Modifiers )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.LoadMod(item.Value);
						else if (sr.Exists("Modifiers"))
						{
							item_obj = new EncounterModifier();
							item_obj.LoadMod(item.Value);
							Modifiers.Add(item_obj);
							// The new element takes the id from the entry and replaces whatever
							// was registered under that id before.
							if ( item.Value.Exists("StaticObjectID") )
							{
								item_obj.EncounterModifier_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item_obj.EncounterModifier_ObjectID] = item_obj;
								ClassCreator.AllStaticObjects[item_obj.EncounterModifier_ObjectID] = item_obj;
							}
						}
					}
				}
			}
			// With ValueID, Progression is replaced by the registered object with that id from
			// AllStaticObjects, and an id that is not found leaves it as is. Without ValueID, the
			// mod is applied to the existing group in place, and nothing happens when there is
			// none.
			if (sr.Exists("Progression"))
			{
				obj = sr.ReadObject("Progression");
				if (obj != null)
				{
					if ( obj.Exists("ValueID") )
					{
						val = obj.ReadInt64("ValueID");
						if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey(val))
							Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[val];
					}
					else if (Progression != null)
						Progression.LoadMod(obj);
				}
			}
			// Abilities, FaceChange, ChangeStat and Groups follow the Modifiers procedure, each
			// with its own element type and id field.
			objList = sr.ReadObject("Abilities");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						Ability item_obj = null;
						foreach ( Ability item_item in Abilities )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.LoadMod(item.Value);
						else if (sr.Exists("Abilities"))
						{
							item_obj = new Ability();
							item_obj.LoadMod(item.Value);
							Abilities.Add(item_obj);
							if ( item.Value.Exists("StaticObjectID") )
							{
								item_obj.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item_obj.Ability_ObjectID] = item_obj;
								ClassCreator.AllStaticObjects[item_obj.Ability_ObjectID] = item_obj;
							}
						}
					}
				}
			}
			objList = sr.ReadObject("FaceChange");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						FaceChange item_obj = null;
						foreach ( FaceChange item_item in FaceChange )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.LoadMod(item.Value);
						else if (sr.Exists("FaceChange"))
						{
							item_obj = new FaceChange();
							item_obj.LoadMod(item.Value);
							FaceChange.Add(item_obj);
							if ( item.Value.Exists("StaticObjectID") )
							{
								item_obj.FaceChange_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item_obj.FaceChange_ObjectID] = item_obj;
								ClassCreator.AllStaticObjects[item_obj.FaceChange_ObjectID] = item_obj;
							}
						}
					}
				}
			}
			// Scalar keys are optional; a missing one keeps the current value.
			if (sr.Exists("DefaultDuration"))
				DefaultDuration = sr.ReadInt32("DefaultDuration");
			objList = sr.ReadObject("ChangeStat");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						StatInt item_obj = null;
						foreach ( StatInt item_item in ChangeStat )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.LoadMod(item.Value);
						else if (sr.Exists("ChangeStat"))
						{
							item_obj = new StatInt();
							item_obj.LoadMod(item.Value);
							ChangeStat.Add(item_obj);
							if ( item.Value.Exists("StaticObjectID") )
							{
								item_obj.StatInt_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item_obj.StatInt_ObjectID] = item_obj;
								ClassCreator.AllStaticObjects[item_obj.StatInt_ObjectID] = item_obj;
							}
						}
					}
				}
			}
			objList = sr.ReadObject("Groups");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						TraitGroup item_obj = null;
						foreach ( TraitGroup item_item in Groups )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.LoadMod(item.Value);
						else if (sr.Exists("Groups"))
						{
							item_obj = new TraitGroup();
							item_obj.LoadMod(item.Value);
							Groups.Add(item_obj);
							if ( item.Value.Exists("StaticObjectID") )
							{
								item_obj.TraitGroup_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[item_obj.TraitGroup_ObjectID] = item_obj;
								ClassCreator.AllStaticObjects[item_obj.TraitGroup_ObjectID] = item_obj;
							}
						}
					}
				}
			}
			if (sr.Exists("ScoreCost"))
				ScoreCost = sr.ReadInt32("ScoreCost");
			if (sr.Exists("MaxStacks"))
				MaxStacks = sr.ReadInt32("MaxStacks");
			if (sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
			if (sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description"))
				Description_TagID = sr.ReadInt64("Description");
		}
		
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but forwarding to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem root = sr.RootObject.ReadObject("InjuryTrait");
					try
					{
						if (root != null && root.Fields != null && root.Fields.Count > 0)
							InitMod(root);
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
		/// A narrower pass than LoadMod. It hands entries only to list elements that already exist
		/// with a matching StaticObjectID, and it can switch Progression by ValueID. It never adds
		/// elements, edits Progression in place, or touches scalar fields.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long val = 0;
			ReadItem obj = null;
			ReadItem objList = null;
			
			objList = sr.ReadObject("Modifiers");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						EncounterModifier item_obj = null;
						foreach ( EncounterModifier item_item in Modifiers )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.InitMod(item.Value);
					}
				}
			}
			if (sr.Exists("Progression"))
			{
				obj = sr.ReadObject("Progression");
				if (obj != null)
				{
					if ( obj.Exists("ValueID") )
					{
						val = obj.ReadInt64("ValueID");
						if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey(val))
							Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[val];
					}
				}
			}
			objList = sr.ReadObject("Abilities");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						Ability item_obj = null;
						foreach ( Ability item_item in Abilities )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.InitMod(item.Value);
					}
				}
			}
			objList = sr.ReadObject("FaceChange");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						FaceChange item_obj = null;
						foreach ( FaceChange item_item in FaceChange )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.InitMod(item.Value);
					}
				}
			}
			objList = sr.ReadObject("ChangeStat");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						StatInt item_obj = null;
						foreach ( StatInt item_item in ChangeStat )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.InitMod(item.Value);
					}
				}
			}
			objList = sr.ReadObject("Groups");
			if (objList != null)
			{
				foreach (KeyValuePair<string, ReadItem> item in objList.Fields)
				{
					long item_id = 0;
					if ( item.Value.Exists("StaticObjectID") )
						item_id = item.Value.ReadInt64("StaticObjectID");
					if (item_id != 0)
					{
						TraitGroup item_obj = null;
						foreach ( TraitGroup item_item in Groups )
						{
							if (item_item.Static_ObjectID == item_id)
							{
								item_obj = item_item;
								break;
							}
						}
						if (item_obj != null)
							item_obj.InitMod(item.Value);
					}
				}
			}
		}

		/// <summary>
		/// Returns the keyed string form; an empty tag name becomes InjuryTrait.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "InjuryTrait";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a keyed object under tag_name, starting with a fixed ClassID that Deserialize
		/// checks before reading. Unlike Save, it writes scalars even when they are zero. Each list
		/// gets a Count, and each element gets either an ObjectID field or a Hash field, with the
		/// nested object written under the element's name the first time that hash is seen. A null
		/// element writes nothing, and the reader leaves its preallocated slot null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "InjuryTrait";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 2264811392412536929);

			// FemaleName is written as its tag id.
			sw.WriteField("FemaleName", FemaleName_TagID);
			if (Modifiers != null)
			{
				sw.WriteObject("Modifiers");
				sw.WriteField("Count", Modifiers.Count);
				for (int i=0 ; i<Modifiers.Count ; i++)
				{
					if (Modifiers[i] != null)
					{
						if (Modifiers[i].EncounterModifier_ObjectID != 0)
							sw.WriteField("Modifiers["+ i +"].ObjectID", Modifiers[i].EncounterModifier_ObjectID);
						else 
						{
							// The hash field comes before the nested object, and the hash is
							// recorded after it, so a second reference to the same element writes
							// only the hash.
							sw.WriteField("Modifiers["+ i +"].Hash", Modifiers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								Modifiers[i].Serialize(sw, "Modifiers["+ i +"]");
								sw.ObjSet.Add(Modifiers[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Modifiers");
			}
			if (Progression != null)
			{
				if (Progression.ProgressionGroup_ObjectID != 0)
					sw.WriteField("Progression.ObjectID", Progression.ProgressionGroup_ObjectID);
				else 
				{
					sw.WriteField("Progression.Hash", Progression.GetHashCode());
					if (!sw.ObjSet.Contains(Progression.GetHashCode()))
					{
						Progression.Serialize(sw, "Progression");
						sw.ObjSet.Add(Progression.GetHashCode());
					}
				}
			}
			if (Abilities != null)
			{
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for (int i=0 ; i<Abilities.Count ; i++)
				{
					if (Abilities[i] != null)
					{
						if (Abilities[i].Ability_ObjectID != 0)
							sw.WriteField("Abilities["+ i +"].ObjectID", Abilities[i].Ability_ObjectID);
						else 
						{
							sw.WriteField("Abilities["+ i +"].Hash", Abilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								Abilities[i].Serialize(sw, "Abilities["+ i +"]");
								sw.ObjSet.Add(Abilities[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			if (FaceChange != null)
			{
				sw.WriteObject("FaceChange");
				sw.WriteField("Count", FaceChange.Count);
				for (int i=0 ; i<FaceChange.Count ; i++)
				{
					if (FaceChange[i] != null)
					{
						if (FaceChange[i].FaceChange_ObjectID != 0)
							sw.WriteField("FaceChange["+ i +"].ObjectID", FaceChange[i].FaceChange_ObjectID);
						else 
						{
							sw.WriteField("FaceChange["+ i +"].Hash", FaceChange[i].GetHashCode());
							if (!sw.ObjSet.Contains(FaceChange[i].GetHashCode()))
							{
								FaceChange[i].Serialize(sw, "FaceChange["+ i +"]");
								sw.ObjSet.Add(FaceChange[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("FaceChange");
			}
			// DefaultDuration is written between FaceChange and ChangeStat.
			sw.WriteField("DefaultDuration", DefaultDuration);
			if (ChangeStat != null)
			{
				sw.WriteObject("ChangeStat");
				sw.WriteField("Count", ChangeStat.Count);
				for (int i=0 ; i<ChangeStat.Count ; i++)
				{
					if (ChangeStat[i] != null)
					{
						if (ChangeStat[i].StatInt_ObjectID != 0)
							sw.WriteField("ChangeStat["+ i +"].ObjectID", ChangeStat[i].StatInt_ObjectID);
						else 
						{
							sw.WriteField("ChangeStat["+ i +"].Hash", ChangeStat[i].GetHashCode());
							if (!sw.ObjSet.Contains(ChangeStat[i].GetHashCode()))
							{
								ChangeStat[i].Serialize(sw, "ChangeStat["+ i +"]");
								sw.ObjSet.Add(ChangeStat[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ChangeStat");
			}
			if (Groups != null)
			{
				sw.WriteObject("Groups");
				sw.WriteField("Count", Groups.Count);
				for (int i=0 ; i<Groups.Count ; i++)
				{
					if (Groups[i] != null)
					{
						if (Groups[i].TraitGroup_ObjectID != 0)
							sw.WriteField("Groups["+ i +"].ObjectID", Groups[i].TraitGroup_ObjectID);
						else 
						{
							sw.WriteField("Groups["+ i +"].Hash", Groups[i].GetHashCode());
							if (!sw.ObjSet.Contains(Groups[i].GetHashCode()))
							{
								Groups[i].Serialize(sw, "Groups["+ i +"]");
								sw.ObjSet.Add(Groups[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Groups");
			}
			// The remaining scalars close the object, and Deserialize reads each of them by key.
			sw.WriteField("ScoreCost", ScoreCost);
			sw.WriteField("MaxStacks", MaxStacks);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Parses data and builds a new trait from the object named tag_name. Returns null when
		/// there is no root or the object has no fields. When ClassID differs from this class's
		/// value, an unfilled trait is returned instead of null. The root object is freed in
		/// finally.
		/// </summary>
		public static InjuryTrait Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if (tag_name == "")
				tag_name = "InjuryTrait";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem root = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (root != null && root.Fields != null && root.Fields.Count > 0)
						{
							InjuryTrait obj = new InjuryTrait();
							if (root.ReadInt64("ClassID") == 2264811392412536929L)
								obj.Deserialize(root, isStatic);
							return obj;
						}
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
		/// First resets every list to an empty list and Progression to null, so a list missing from
		/// the data ends up empty, not null. With isStatic and a StaticObjectID present, the id is
		/// stored and this object is registered in ClassCreator.AllStaticObjects unless that id is
		/// already taken. Elements resolve by ObjectID through ClassCreator.StaticObjects, then by
		/// Hash among objects the same string reader has already produced, and otherwise are built
		/// and deserialized here.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic=false)
		{
			Modifiers = new List<EncounterModifier>();
			Progression = null;
			Abilities = new List<Ability>();
			FaceChange = new List<FaceChange>();
			ChangeStat = new List<StatInt>();
			Groups = new List<TraitGroup>();

			if (sr != null)
			{
				int n;
				long id;
				ReadItem obj;
				// isStatic is also passed to each nested Deserialize call, so inline sub-objects
				// register themselves the same way.
				if ( sr.Exists("StaticObjectID") && isStatic )
				{
					InjuryTrait_ObjectID = sr.ReadInt64("StaticObjectID");
					if (InjuryTrait_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(InjuryTrait_ObjectID))
						ClassCreator.AllStaticObjects[InjuryTrait_ObjectID] = this;
				}
				FemaleName_TagID = sr.ReadInt64("FemaleName");
				obj = sr.ReadObject("Modifiers");
				if ( obj != null )
				{
					n = obj.ReadInt32("Count");
					// Preallocated with n nulls, so an element whose id is not registered, or that
					// wrote nothing because it was null, stays null.
					Modifiers = new List<EncounterModifier>(new EncounterModifier[n]);
					for ( int i=0 ; i<n ; i++ )
					{
						if (obj.Exists("Modifiers["+i+"].ObjectID"))
						{
							id = obj.ReadInt64("Modifiers["+i+"].ObjectID");
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								Modifiers[i] = (EncounterModifier)ClassCreator.StaticObjects[id];
						}
						else if (obj.Exists("Modifiers["+i+"]") || obj.Exists("Modifiers["+i+"].Hash"))
						{
							int hash = obj.ReadInt32("Modifiers["+i+"].Hash");
							if ( hash != 0 && obj.StringReader.Exists(hash) )
								Modifiers[i] = (EncounterModifier)obj.StringReader.Objects[hash];
							else
							{
								Modifiers[i] = new EncounterModifier();
								ReadItem subobj = obj.ReadObject("Modifiers["+i+"]");
								Modifiers[i].Deserialize(subobj, isStatic);
								// A new element is stored under its hash only after it has been
								// read, so later references in the same document reuse it.
								if ( hash != 0 )
									obj.StringReader.Objects[hash] = Modifiers[i];
							}
						}
					}
				}
				// Progression follows the element rules without an index, and stays null when
				// nothing matches.
				if (sr.Exists("Progression.ObjectID"))
				{
					id = sr.ReadInt64("Progression.ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						Progression = (ProgressionGroup)ClassCreator.StaticObjects[id];
				}
				else if (sr.Exists("Progression") || sr.Exists("Progression.Hash"))
				{
					int hash = sr.ReadInt32("Progression.Hash");
					if ( hash != 0 && sr.StringReader.Exists(hash) )
						Progression = (ProgressionGroup)sr.StringReader.Objects[hash];
					else
					{
						Progression = new ProgressionGroup();
						ReadItem subobj = sr.ReadObject("Progression");
						Progression.Deserialize(subobj, isStatic);
						if ( hash != 0 )
							sr.StringReader.Objects[hash] = Progression;
					}
				}
				obj = sr.ReadObject("Abilities");
				if ( obj != null )
				{
					n = obj.ReadInt32("Count");
					Abilities = new List<Ability>(new Ability[n]);
					for ( int i=0 ; i<n ; i++ )
					{
						if (obj.Exists("Abilities["+i+"].ObjectID"))
						{
							id = obj.ReadInt64("Abilities["+i+"].ObjectID");
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								Abilities[i] = (Ability)ClassCreator.StaticObjects[id];
						}
						else if (obj.Exists("Abilities["+i+"]") || obj.Exists("Abilities["+i+"].Hash"))
						{
							int hash = obj.ReadInt32("Abilities["+i+"].Hash");
							if ( hash != 0 && obj.StringReader.Exists(hash) )
								Abilities[i] = (Ability)obj.StringReader.Objects[hash];
							else
							{
								Abilities[i] = new Ability();
								ReadItem subobj = obj.ReadObject("Abilities["+i+"]");
								Abilities[i].Deserialize(subobj, isStatic);
								if ( hash != 0 )
									obj.StringReader.Objects[hash] = Abilities[i];
							}
						}
					}
				}
				obj = sr.ReadObject("FaceChange");
				if ( obj != null )
				{
					n = obj.ReadInt32("Count");
					FaceChange = new List<FaceChange>(new FaceChange[n]);
					for ( int i=0 ; i<n ; i++ )
					{
						if (obj.Exists("FaceChange["+i+"].ObjectID"))
						{
							id = obj.ReadInt64("FaceChange["+i+"].ObjectID");
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								FaceChange[i] = (FaceChange)ClassCreator.StaticObjects[id];
						}
						else if (obj.Exists("FaceChange["+i+"]") || obj.Exists("FaceChange["+i+"].Hash"))
						{
							int hash = obj.ReadInt32("FaceChange["+i+"].Hash");
							if ( hash != 0 && obj.StringReader.Exists(hash) )
								FaceChange[i] = (FaceChange)obj.StringReader.Objects[hash];
							else
							{
								FaceChange[i] = new FaceChange();
								ReadItem subobj = obj.ReadObject("FaceChange["+i+"]");
								FaceChange[i].Deserialize(subobj, isStatic);
								if ( hash != 0 )
									obj.StringReader.Objects[hash] = FaceChange[i];
							}
						}
					}
				}
				DefaultDuration = sr.ReadInt32("DefaultDuration");
				obj = sr.ReadObject("ChangeStat");
				if ( obj != null )
				{
					n = obj.ReadInt32("Count");
					ChangeStat = new List<StatInt>(new StatInt[n]);
					for ( int i=0 ; i<n ; i++ )
					{
						if (obj.Exists("ChangeStat["+i+"].ObjectID"))
						{
							id = obj.ReadInt64("ChangeStat["+i+"].ObjectID");
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								ChangeStat[i] = (StatInt)ClassCreator.StaticObjects[id];
						}
						else if (obj.Exists("ChangeStat["+i+"]") || obj.Exists("ChangeStat["+i+"].Hash"))
						{
							int hash = obj.ReadInt32("ChangeStat["+i+"].Hash");
							if ( hash != 0 && obj.StringReader.Exists(hash) )
								ChangeStat[i] = (StatInt)obj.StringReader.Objects[hash];
							else
							{
								ChangeStat[i] = new StatInt();
								ReadItem subobj = obj.ReadObject("ChangeStat["+i+"]");
								ChangeStat[i].Deserialize(subobj, isStatic);
								if ( hash != 0 )
									obj.StringReader.Objects[hash] = ChangeStat[i];
							}
						}
					}
				}
				obj = sr.ReadObject("Groups");
				if ( obj != null )
				{
					n = obj.ReadInt32("Count");
					Groups = new List<TraitGroup>(new TraitGroup[n]);
					for ( int i=0 ; i<n ; i++ )
					{
						if (obj.Exists("Groups["+i+"].ObjectID"))
						{
							id = obj.ReadInt64("Groups["+i+"].ObjectID");
							if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								Groups[i] = (TraitGroup)ClassCreator.StaticObjects[id];
						}
						else if (obj.Exists("Groups["+i+"]") || obj.Exists("Groups["+i+"].Hash"))
						{
							int hash = obj.ReadInt32("Groups["+i+"].Hash");
							if ( hash != 0 && obj.StringReader.Exists(hash) )
								Groups[i] = (TraitGroup)obj.StringReader.Objects[hash];
							else
							{
								Groups[i] = new TraitGroup();
								ReadItem subobj = obj.ReadObject("Groups["+i+"]");
								Groups[i].Deserialize(subobj, isStatic);
								if ( hash != 0 )
									obj.StringReader.Objects[hash] = Groups[i];
							}
						}
					}
				}
				ScoreCost = sr.ReadInt32("ScoreCost");
				MaxStacks = sr.ReadInt32("MaxStacks");
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
			}
		}

        /// <summary>
        /// When Progression is set, the stage it reports for this trait selects the name tag
        /// through tagDictionary, and gender is not used; for example, stage 2 returns the severe
        /// injury tag and stage -1 returns 0. Without Progression, the base class chooses by
        /// gender.
        /// </summary>
        public override long GetNameTagID(clGender gender = null)
        {
            if (Progression != null) return tagDictionary[Progression.GetStage(this)].Invoke();

            return base.GetNameTagID(gender);
        }
    }
}
