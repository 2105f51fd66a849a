/*
 * Gives an encounter effect (a condition token, an integer cost and a list of abilities) several
 * save and load formats. These are a packed dictionary list, plain and version-safe binary
 * streams, an item-based text file, a tag-based string format, and mod overlays that patch an
 * object already loaded. Every format handles nested objects the same way: null, a reference by
 * static object ID, or a reference to an object already written in the same pass. That way shared
 * and cyclic objects are stored once and rebuilt as one instance. The static constructor fills the
 * field-reader table that version-safe loading dispatches through. `GetSource` searches the global
 * game data for the asset that owns the effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VALSAFEN;
using LogicEngine;

namespace LogicEngine
{
	/// <summary>
	/// An object with a nonzero static object ID acts as a shared, registered instance. Every
	/// serializer writes only its ID, and readers look it up in `ClassCreator` tables instead of
	/// rebuilding it.
	/// </summary>
	public class EncounterEffect : BaseObject, IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, so objects made by the copy constructor or
		/// by `Clone` never trigger it.
		/// </summary>
		public static Action<EncounterEffect> OnObjectCreated;

		/// <summary>
		/// These `new` fields hide the base members of the same name. Code holding a `BaseObject`
		/// reference reaches the base fields, not these. `Pack` uses them to recognise an object
		/// already packed in the current pass.
		/// </summary>
		public new int Pack_Num;
		public new long Pack_ID;
		/// <summary>
		/// Backing value for `Static_ObjectID`. It is set only by a static `Deserialize`, and a
		/// nonzero value makes `Pack` and the writers treat this object as a reference.
		/// </summary>
		public long EncounterEffect_ObjectID;

		public override string ToString()
		{
			// Builds a display string such as "Name [token 3] abilities": editor name, token,
			// cost, then the ability list rendered by `ElementsToString`.
			return string.Format("{0} [{1} {2}] {3}", EditorObjectName, Token, Cost, Abilities.ElementsToString());
		}
	
		override public string EditorObjectName 
		{
			get;
			set;
		}
		override public long

		Static_ObjectID
		{ 
			get 
			{
				return EncounterEffect_ObjectID;
			}
		}

		/// <summary>
		/// Each reader consumes exactly one field payload from the stream and stores it on the
		/// target object; it returns nothing.
		/// </summary>
		delegate void DReadEncounterEffectField(GBufferReader br, EncounterEffect obj);
		/// <summary>
		/// Maps both key forms of a field to one reader. The key returned by `Utils.GetHash` is a
		/// string, so it can be compared directly with the strings read from the stream.
		/// </summary>
		static Dictionary<string, DReadEncounterEffectField> ReadField;

		static EncounterEffect()
		{
		// Every lambda is registered under two keys: the name-and-type key and the numeric key. A
		// stream is readable as long as either one still matches.
		ReadField = new Dictionary<string, DReadEncounterEffectField>();
		// The ID payload is a raw 64-bit value with no null marker, so it always consumes exactly
		// eight bytes.
		ReadField[Utils.GetHash("ID", "long")] = 
						ReadField[Utils.GetHash(3567536618255688389, 8)] = 
						(GBufferReader br, EncounterEffect obj)  =>
						{
						obj.ID = br.ReadInt64();
						};
		ReadField[Utils.GetHash("Token", "ConditionTokenType")] = 
						ReadField[Utils.GetHash(3278890069314150065, 6304981671079182696)] = 
						(GBufferReader br, EncounterEffect obj)  =>
						{
						// The first int tells how the token was stored: the `Null` marker, the
						// `Ref` marker followed by a static ID, or a per-stream hash of an object
						// that is inline or already read.
						int token = 0;
						token = br.ReadInt32();
						if(token == (int)GSerializer.Null)
							obj.Token = null;
						else if(token == (int)GSerializer.Ref)
							{
								// A static reference whose ID is zero or is not registered loads
								// as null rather than failing.
								long refIndex = br.ReadInt64();
								if(refIndex != 0 && ClassCreator.StaticObjects.ContainsKey(refIndex)) 
									obj.Token = (ConditionTokenType)ClassCreator.StaticObjects[refIndex];
								else
									obj.Token = null;
							}
						else
						{
							// If the hash was seen earlier in this stream, the same instance is
							// reused, so shared tokens stay shared after loading.
							if(br.ContainReadObject(token)) obj.Token = (ConditionTokenType)br.GetReadObject(token);
							else
							{
								// A new inline object starts with its class name, which
								// `ClassCreator.Create` turns into an instance. A name that does
								// not produce a `ConditionTokenType` leaves `Token` null, and the
								// rest of that payload is not consumed here.
								obj.Token = (ClassCreator.Create(br.ReadString()) as ConditionTokenType);
								if(obj.Token != null)
								{
									// The object is registered before its own fields are read, so
									// a nested reference back to it resolves to this instance
									// instead of recursing.
									br.AddToReadObject(token, obj.Token);
									obj.Token.DeserializeBinVersionSafe(br);
								}
							}
						}
						};
		ReadField[Utils.GetHash("Cost", "int")] = 
						ReadField[Utils.GetHash(4431813200052662777, 1)] = 
						(GBufferReader br, EncounterEffect obj)  =>
						{
						obj.Cost = br.ReadInt32();
						};
		ReadField[Utils.GetHash("Abilities", "List<Ability>")] = 
						ReadField[Utils.GetHash(8636735961616691770, 1549457072735065385)] = 
						(GBufferReader br, EncounterEffect obj)  =>
						{
						int token = 0;
						int Abilities_Count = 0;
						// The `Null` marker is written in place of the count, so a null list and a
						// count are told apart by this one int.
						Abilities_Count = br.ReadInt32();
						if(Abilities_Count == (int)GSerializer.Null)
							obj.Abilities = null;
						else
						{
							obj.Abilities = new List<Ability>();
							for(int i = 0; i < Abilities_Count; i ++)
							{
								token = br.ReadInt32();
								if(token == (int)GSerializer.Null)
									obj.Abilities.Add(null);
								else if(token == (int)GSerializer.Ref)
									{
								long refIndex = br.ReadInt64();
								if(refIndex != 0 && ClassCreator.StaticObjects.ContainsKey(refIndex)) 
									obj.Abilities.Add((Ability)ClassCreator.StaticObjects[refIndex]);
								else
									obj.Abilities.Add(null);
									}
								else
								{
									if(br.ContainReadObject(token)) obj.Abilities.Add((Ability)br.GetReadObject(token));
									else
									{
										// Same three-way decoding as `Token`, applied per element.
										// An element whose class name cannot be created is still
										// added as null, keeping list positions aligned.
										Ability e = (ClassCreator.Create(br.ReadString()) as Ability);
										if(e != null)
										{
											br.AddToReadObject(token, e);
											e.DeserializeBinVersionSafe(br);
										}
										// Added after its own fields are read; nested elements
										// that are loaded first will already sit at earlier
										// positions.
										obj.Abilities.Add(e);
									}
								}
							}
						}
						};
		}


		public ConditionTokenType

		Token; 
		public int

		Cost; 
		public List<Ability>

		Abilities = new List<Ability>(); 


		/// <summary>
		/// The `Abilities` field initializer has already run here, so a new effect starts with an
		/// empty list, not a null one.
		/// </summary>
		public EncounterEffect()
		{
			if(OnObjectCreated != null) OnObjectCreated(this);
		}

		/// <summary>
		/// The creature or location type whose encounter entity lists this effect; null when none
		/// does.
		/// </summary>
		public Asset GetSource()
		{
			// Creatures are searched first, then location types, then dwellings, and the first
			// owner found wins. An effect listed by several assets reports only the first in that
			// order.
			foreach (var creature in GameData.Creatures)
				if (creature.EncounterEntity?.Effects.Contains(this) == true)
					return creature;
			foreach (var location in GameData.LocationTypes)
				if (location.EncounterEntity?.Effects.Contains(this) == true)
					return location;
			foreach (var dwelling in GameData.Dwellings)
				if (dwelling.EncounterEntity?.Effects.Contains(this) == true)
					return dwelling;
			return null;
		}

		public override void
		GetFieldList(List<object> list, bool goInDeep = false)
		{
			// Always passes `false` to the base, whatever `goInDeep` was requested.
			base.GetFieldList(list, false);
		}

		public override void
		GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~EncounterEffect()
		{
		}
	
		public void 

		CopyFrom(EncounterEffect obj)
		{
			// A null source leaves this object unchanged.
			if(obj == null) return;
			ID = obj.ID;
			Token = obj.Token;
			Cost = obj.Cost;
			// Shallow copy: `Token` and the `Abilities` list instance itself are shared with the
			// source, so later list edits on either object show on both. The static object ID is
			// not copied.
			Abilities = obj.Abilities;
		}


		public EncounterEffect(EncounterEffect obj)
		{
			if(obj == null) return;
			// A copy gets a fresh ID from `Uin.NewUIN`, not the source's ID, so clones are
			// distinct objects in ID-keyed lookups.
			ID = Uin.NewUIN;
			// In both branches the copy shares the source's `Token` reference; the token is never
			// duplicated.
			if(obj.Token != null) 
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Token.Static_ObjectID)) Token = obj.Token;
				else Token = obj.Token;
			}
			else
				Token = null;
			Cost = obj.Cost;
			// Element by element: null stays null, registered static abilities are shared, and
			// every other ability is deep-copied through its own copy constructor. A null source
			// list stays null.
			if(obj.Abilities != null)
			{
				Abilities = new List<Ability>();
				for(var i = 0; i < obj.Abilities.Count; i ++)
				{
					if(obj.Abilities[i] != null) 
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID)) Abilities.Add(obj.Abilities[i]);
						else Abilities.Add(new Ability(obj.Abilities[i]));
					}
					else
						Abilities.Add(null);
				}
			}
			else
				Abilities = null;
		}


		public override void 

		Clear()
		{
			// Clears the referenced token in place. Any other effect that shares the same `Token`
			// instance sees the change.
			if(Token != null) Token.Clear();
			Cost = 0;
			if(Abilities != null) Abilities.Clear();
			base.Clear();
		}


		/// <summary>
		/// `Clone`, `CloneObject` and `CloneParent` all go through the copy constructor, so each
		/// one returns an object with a new ID and a copied ability list.
		/// </summary>
		public EncounterEffect 

		Clone()
		{
			return new EncounterEffect(this);
		}

		public object CloneObject()
		{
			return new EncounterEffect(this);
		}

		public BaseObject CloneParent()
		{
			return new EncounterEffect(this);
		}


		public override List<Dictionary<string, object>> 

		PackObject()
		{
			// The root is always packed first, so it lands at index 0, which is where
			// `UnPackObject` starts.
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The current tick count serves as a pass marker, letting `Pack` tell objects packed
			// in this pass from ones left over from an earlier pass.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		public override object 

		Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string	objName	= GetType().Name;
			// A registered static object is packed as "TypeName#staticID" and gets no dictionary
			// entry.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return objName + "#" + Static_ObjectID;
			}
			// If this object was already packed in this pass, only a "TypeName#index" reference is
			// returned. This is what stops shared or cyclic objects from being packed twice or
			// looping forever.
			if(Pack_ID == packID)
			{
				return objName + "#" + Pack_Num;
			}

			Dictionary<string, object> objPack	= new Dictionary<string, object>();
			// The entry is added to `packList` and its index recorded before the fields are
			// packed. Nested objects that point back here then find `Pack_ID` already set and get
			// a reference.
			int index = packList.AddItem(objPack);
			Pack_ID = packID;  
			Pack_Num = index;
			objPack["Pack_Num"]	= index;
 			// Zero ID, null `Token` and zero `Cost` are left out of the dictionary; `UnPack`
 			// leaves them at their defaults.
 			if(ID != 0) objPack["ID"] = ID.ToString(); 
			if(Token != null)
			{
				objPack["Token"] = Token.Pack(packList, packID);
			}
			if(Cost != 0) objPack["Cost"] = Cost; 
			if(Abilities != null)
			{
				List<object> list = new List<object>();
				foreach(var item in Abilities)
				{
					// Each element stores whatever its own `Pack` returns, so the list holds
					// references or inline results in the same order as `Abilities`.
					list.Add(item.Pack(packList, packID));
				}
				objPack["Abilities"] = list;
			}
			return objName + "#" + index;
		}

		static public EncounterEffect 

		UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Returns null for a null or empty list, or when its first entry is null. Otherwise it
			// unpacks entry 0 with a fresh identity map.
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (EncounterEffect) UnPack(packList, 0, objList);
			}
			return null;
		}

		static public object 

		UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// A value with any of its upper 32 bits set is treated as a static object ID; smaller
			// values are indexes into `packList`. For example, an id of 5 means entry 5, and a
			// static ID that is not registered returns null.
			if((id >> 32) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				// Each index is built at most once per call tree: `objList` returns the instance
				// already made, which keeps sharing and cycles intact.
				int iid = (int)id;
				object obj;
				if(objList.TryGetValue(iid, out obj))
				{
					return obj;
				}
				else
				{
					if(iid < packList.Count)
					{
						Dictionary<string, object> objPack = packList[iid];
						EncounterEffect newObj	= new EncounterEffect();
						// Stored in the map before any fields are read, so nested entries that
						// refer back to this index get this object.
						objList[iid] = newObj;
						if(objPack.TryGetValue("Pack_Num", out obj)) 
							newObj.Pack_Num	= Convert.ToInt32(obj);
						if(objPack.TryGetValue("ID", out obj)) 
							newObj.ID	= Convert.ToInt64(obj);
						if(objPack.TryGetValue("Token", out obj)) 
							newObj.Token	= (ConditionTokenType) ClassCreator.UnPack(obj, packList, objList);
						if(objPack.TryGetValue("Cost", out obj)) 
							newObj.Cost	= Convert.ToInt32(obj);
						if(objPack.TryGetValue("Abilities", out obj)) 
						{
							// The stored list is rebuilt with the same length and order; each
							// element is resolved through `ClassCreator.UnPack`.
							List<object> list = (List<object>) obj;
							newObj.Abilities = new List<Ability>(list.Count);
							foreach(var item in list)
							{
								newObj.Abilities.Add((Ability) ClassCreator.UnPack(item, packList, objList));
							}
						}
						return newObj;
					}
				}
			}
			return null;
		}

		
		public override void 

		SerializeToBinFile(string fileName)
		{ 
			// Writes the plain binary form produced by `SerializeBin()`, with no compression and
			// no field keys.
			File.WriteAllBytes(fileName, SerializeBin()); 
		}

		public override void 

		SerializeToBinFileZip(string fileName)
		{ 
			// Same bytes as the plain binary form, compressed with `CompressData`;
			// `DeserializeFromBinFileZip` undoes this.
			File.WriteAllBytes(fileName, SerializeBin().CompressData()); 
		}

		public override byte[] 

		SerializeBin()
		{ 
			using (GBufferWriter bw = new GBufferWriter()) 
			{ 
				SerializeBin(bw); 
				return bw.ToArray();
			}
		}

		public override byte[] 
		SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) 
			{ 
				SerializeBin(bw); 
				return bw.ToArray().CompressData(); 
			}
		}

		/// <summary>
		/// Plain binary layout: class name, ID, token, cost, then the ability count and elements,
		/// in a fixed order with no field keys. Readers must use `DeserializeBin`, which expects
		/// exactly this order.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			 // The leading class name lets `ClassCreator.Create` build the right type when this
			 // object is nested. Top-level readers skip it before calling
			 // `DeserializeBin(GBufferReader)`.
			 bw.Write("EncounterEffect"); 
			 bw.Write(ID);
			// Nested objects are written in one of three forms: a `Null` marker; a `Ref` marker
			// plus the static ID; or the object's `HashID` followed by its full body the first
			// time that hash appears in this writer.
			if(Token == null)
				bw.Write((int)GSerializer.Null);
			else if(Token.Static_ObjectID != 0 )
			{
				bw.Write((int)GSerializer.Ref);
				bw.Write(Token.Static_ObjectID);
			}
			else
			{
				// A repeated hash writes only the hash, and the reader maps it back through its
				// read-object table to the instance it already built.
				int hash = Token.HashID;
 				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Token.SerializeBin(bw);
				}
			}
			bw.Write(Cost);
			if(Abilities == null)
				bw.Write((int)GSerializer.Null);
			else
			{
				// Only a null list writes the `Null` marker in the count slot; an empty list
				// writes 0 with no elements.
				bw.Write(Abilities.Count);
				for(var i = 0; i < Abilities.Count; i++)
				{
			if(Abilities[i] == null)
				bw.Write((int)GSerializer.Null);
			else if(Abilities[i].Static_ObjectID != 0 )
			{
				bw.Write((int)GSerializer.Ref);
				bw.Write(Abilities[i].Static_ObjectID);
			}
			else
			{
				int hash = Abilities[i].HashID;
 				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Abilities[i].SerializeBin(bw);
				}
			}
				}
			}
		}
		
		public override void 

		SerializeToBinFileVersionSafe(string fileName)
		{ 
			File.WriteAllBytes(fileName, SerializeBinVersionSafe()); 
		}

		public override void 

		SerializeToBinFileVersionSafeZip(string fileName)
		{ 
			File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData()); 
		}

		public override byte[] 

		SerializeBinVersionSafe()
		{ 
			using (GBufferWriter bw = new GBufferWriter()) 
			{ 
				SerializeBinVersionSafe(bw); 
				return bw.ToArray();
			}
		}

		public override byte[] 
		SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) 
			{ 
				SerializeBinVersionSafe(bw); 
				return bw.ToArray().CompressData(); 
			}
		}

		/// <summary>
		/// Version-safe layout: class name, field count, then for each field two key strings, an
		/// end-offset slot and the payload. The end offset lets a reader skip fields it does not
		/// recognise.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("EncounterEffect");
			// Field count read by `DeserializeBinVersionSafe`. It has to match the number of field
			// blocks written below.
			bw.Write(4);
			// Numeric key first, name-and-type key second. The reader treats the first as its
			// primary lookup and falls back to the second.
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Placeholder pattern: the current position is written as a dummy int, and after the
			// payload the writer seeks back and overwrites it with the end position. If the slot
			// started at P and the payload ended at E, the slot holds E.
			int lenPosition = bw.Position;
			bw.Write(lenPosition);
			bw.Write(ID);
			int endPosition = bw.Position;
			// Restoring the position to `endPosition` afterwards is required; otherwise the next
			// field would overwrite this one's payload.
			bw.Position = lenPosition;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(3278890069314150065, 6304981671079182696));
			bw.Write(Utils.GetHash("Token", "ConditionTokenType"));
			lenPosition = bw.Position;
			bw.Write(lenPosition);
			if(Token == null)
				bw.Write((int)GSerializer.Null);
			else if(Token.Static_ObjectID != 0 )
			{
				bw.Write((int)GSerializer.Ref);
				bw.Write(Token.Static_ObjectID);
			}
			else
			{
				int hash = Token.HashID;
 				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Token.SerializeBinVersionSafe(bw);
				}
			}
			endPosition = bw.Position;
			bw.Position = lenPosition;
			bw.Write(endPosition);
			bw.Position = endPosition;
			bw.Write(Utils.GetHash(4431813200052662777, 1));
			bw.Write(Utils.GetHash("Cost", "int"));
			lenPosition = bw.Position;
			bw.Write(lenPosition);
			bw.Write(Cost);
			endPosition = bw.Position;
			bw.Position = lenPosition;
			bw.Write(endPosition);
			bw.Position = endPosition;
			// The ability block reuses the same three-way element encoding as `SerializeBin`.
			// Nested objects are written with their own version-safe form, so they carry their own
			// field keys.
			bw.Write(Utils.GetHash(8636735961616691770, 1549457072735065385));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			lenPosition = bw.Position;
			bw.Write(lenPosition);
			if(Abilities == null)
				bw.Write((int)GSerializer.Null);
			else
			{
				bw.Write(Abilities.Count);
				for(var i = 0; i < Abilities.Count; i++)
				{
			if(Abilities[i] == null)
				bw.Write((int)GSerializer.Null);
			else if(Abilities[i].Static_ObjectID != 0 )
			{
				bw.Write((int)GSerializer.Ref);
				bw.Write(Abilities[i].Static_ObjectID);
			}
			else
			{
				int hash = Abilities[i].HashID;
 				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Abilities[i].SerializeBinVersionSafe(bw);
				}
			}
				}
			}
			endPosition = bw.Position;
			bw.Position = lenPosition;
			bw.Write(endPosition);
			bw.Position = endPosition;
		}


		public override void 

		DeserializeFromBinFile(string fileName)
		{
			// A missing file is silently ignored, and the object keeps its current values.
			if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}

		public override void

		DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
		}

		public override void 

		DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) 
			{ 
				// Skips the leading class name that `SerializeBin` writes, so that
				// `DeserializeBin(GBufferReader)` starts at the ID.
				br.ReadString();
				DeserializeBin(br); 
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data.DecompressData())) 
			{ 
				br.ReadString();
				DeserializeBin(br); 
			}
		}

		/// <summary>
		/// Reads fields in exactly the order `SerializeBin` writes them, with the class name
		/// already consumed. Any change to one of the two methods needs the same change in the
		/// other.
		/// </summary>
		public override void

		DeserializeBin(GBufferReader br)
		{
			int token = 0;
			int Abilities_Count = 0;
			ID = br.ReadInt64();
			// The token int is either a marker or a per-stream hash. Only the `Ref` marker is
			// followed by a 64-bit static ID.
			token = br.ReadInt32();
			if(token == (int)GSerializer.Null)
				Token = null;
			else if(token == (int)GSerializer.Ref)
			{
				long refIndex = br.ReadInt64();
				if(refIndex != 0 && ClassCreator.StaticObjects.ContainsKey(refIndex)) 
					Token = (ConditionTokenType)ClassCreator.StaticObjects[refIndex];
				else
					Token = null;
			}
			else
			{
				if(br.ContainReadObject(token)) Token = (ConditionTokenType)br.GetReadObject(token);
				else
				{
					// The inline body starts with the nested class name, which is consumed here to
					// create the instance.
					Token = (ClassCreator.Create(br.ReadString()) as ConditionTokenType);
					if(Token != null)
					{
						// The object is registered under its hash before its body is read, so
						// references back to it inside that body resolve to this instance.
						br.AddToReadObject(token, Token);
						Token.DeserializeBin(br);
					}
				}
			}
			Cost = br.ReadInt32();
			// A count equal to the `Null` marker means the list was null; any other value is taken
			// as the number of elements that follow.
			Abilities_Count = br.ReadInt32();
			if(Abilities_Count == (int)GSerializer.Null)
				Abilities = null;
			else
			{
				Abilities = new List<Ability>();
				for(int i = 0; i < Abilities_Count; i++)
				{
					// Each element carries its own marker or hash, decoded in the same way as
					// `Token`.
					token = br.ReadInt32();
					if(token == (int)GSerializer.Null)
						Abilities.Add(null);
					else if(token == (int)GSerializer.Ref)
					{
				long refIndex = br.ReadInt64();
				if(refIndex != 0 && ClassCreator.StaticObjects.ContainsKey(refIndex)) 
					Abilities.Add((Ability)ClassCreator.StaticObjects[refIndex]);
				else
					Abilities.Add(null);
					}
					else
					{
						if(br.ContainReadObject(token)) Abilities.Add((Ability)br.GetReadObject(token));
						else
						{
							Ability a = (ClassCreator.Create(br.ReadString()) as Ability);
							if(a != null)
							{
								br.AddToReadObject(token, a);
								a.DeserializeBin(br);
							}
							Abilities.Add(a);
						}
					}
				}
			}
		}

		static public EncounterEffect DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) 
			{ 
				br.ReadString();
				return DeserializeObject(br); 
			}
		}

		/// <summary>
		/// The reader must already be past the class name; `DeserializeObject(byte[])` handles that
		/// step.
		/// </summary>
		static public EncounterEffect DeserializeObject(GBufferReader br)
		{
			EncounterEffect obj = new EncounterEffect();
			obj.DeserializeBin(br);
			return obj;
		}
 

		/// <summary>
		/// Returns false if any field read throws. The exception message goes to `Error`, and
		/// fields read before the failure keep their new values.
		/// </summary>
		public override bool

		DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				// Number of field blocks that follow, as written by `SerializeBinVersionSafe`.
				int rc = br.ReadInt32();
				for(int j = 0; j < rc; j++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception ex) 
			{
				result	= false;
				Error.AddError(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Reads one field block. It dispatches on the first key, falls back to the second, and
		/// otherwise jumps past the payload.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Read in the same order the writer emits them: the numeric key first, then the
			// name-and-type key.
			string fieldType = br.ReadString();
			string fieldName = br.ReadString();
			int len = br.ReadInt32();
			// A known key hands the stream to the registered reader, which consumes the payload
			// and leaves the position at the field's end.
			if(ReadField.ContainsKey(fieldType))
			{
				ReadField[fieldType](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID EncounterEffect." + fieldName + " not found. Try load by hashName...");
				// The fallback tries the second key, so renaming the field or changing its type
				// breaks only one of the two lookups.
				if(ReadField.ContainsKey(fieldName))
				{
					ReadField[fieldName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName EncounterEffect." + fieldName + " not found. Goto next field.");
					// `len` holds the end position the writer back-patched, not a length, so
					// assigning it moves the reader straight past this field's payload to the next
					// block.
					br.Position = len; // пропускаем поле
				}
			}
		}

		public override void

		DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
		}

		public override void 

		DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public override void 

		DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) 
			{ 
				br.ReadString();
				DeserializeBinVersionSafe(br); 
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data.DecompressData())) 
			{ 
				br.ReadString();
				DeserializeBinVersionSafe(br); 
			}
		}

		static public EncounterEffect DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) 
			{ 
				br.ReadString();
				return DeserializeObjectVersionSafe(br); 
			}
		}

		static public EncounterEffect DeserializeObjectVersionSafe(GBufferReader br)
		{
			EncounterEffect obj = new EncounterEffect();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
 
		/// <summary>
		/// Counts the progress steps that `Save` will report. It adds one for the object's open and
		/// end items and one per written property, and recurses into nested objects the first time
		/// their hash code is seen.
		/// </summary>
		public override void 

		CalcMaxSize(ProgressCalc pc)
		{
			// Matches the opening 'O' item that `Save` writes; the closing increment below matches
			// the 'E' item.
			pc.MaxValue ++;
			if(ID != 0) pc.IncMax();
			if(Token != null)
			{
				if(Token.ConditionTokenType_ObjectID != 0) pc.IncMax();
				else if(!pc.ObjSet.Contains(Token.GetHashCode()))
				{
					pc.ObjSet.Add(Token.GetHashCode());
					Token.CalcMaxSize(pc);
				}
				else
					pc.IncMax();
			}
			if(Cost != 0) pc.IncMax();
			if(Abilities != null)
			{
				// The two increments match the list's 'O' item and its Count item. Each element
				// then adds one or recurses, and the increment after the loop matches the list's
				// 'E' item.
				pc.IncMax();
				pc.IncMax();
				for(var i = 0; i < Abilities.Count; i++)
				{
					if(Abilities[i] != null)
					{
			if(Abilities[i].Ability_ObjectID != 0) pc.IncMax();
			else if(!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
			{
				pc.ObjSet.Add(Abilities[i].GetHashCode());
				Abilities[i].CalcMaxSize(pc);
			}
			else
				pc.IncMax();
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			pc.MaxValue ++;
		}

		public override void

		Save(string fileName, ProgressCalc prg = null)
		{
			// The maximum is computed before writing so the progress tracker knows the total
			// number of steps up front.
			if(prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fss = new FileStringSaver(prg)) 
			{ 
				// The object's own hash code, cast to `uint`, is written as its identity, so
				// references elsewhere in the file can point back to it.
				Save(fss, nameof(EncounterEffect), "1D80D0374C0641BB", ((uint)GetHashCode()).ToString(), ""); 
				data = fss.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public override void

		SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			using (FileStringSaver fss = new FileStringSaver(fileName, prg)) 
			{ 
				Save(fss, nameof(EncounterEffect), "1D80D0374C0641BB", ((uint)GetHashCode()).ToString(), ""); 
			}
		}



		/// <summary>
		/// Writes an item stream: 'O' opens an object, 'P' is a property and 'E' closes. Properties
		/// are keyed by fixed field IDs that `Load` switches on, and zero or null fields are left
		/// out.
		/// </summary>
		public override void

		Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// With an empty `objID` only the name, key and hash are written. List elements are
			// saved this way and `Load` accepts them.
			if(objID != "") fs.Write( new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1D80D0374C0641BB", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write( new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			{
				if(ID != 0) fs.Write( new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
				if(Token != null)
				{
					// A static token is written as a single property holding its static ID. A
					// token not yet written is saved in full, and one already written becomes a
					// property holding only its hash.
					if(Token.ConditionTokenType_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Token", ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "2D80F5254F069EB1", StaticID = Token.ConditionTokenType_ObjectID.ToString() });
					else if(!fs.ObjSet.Contains(Token.GetHashCode()))
					{
						fs.ObjSet.Add(Token.GetHashCode());
						Token.Save(fs, "Token", "2D80F5254F069EB1", ((uint)Token.GetHashCode()).ToString());
					}
					else
						fs.Write( new FSItem('P') { Name = "Token", Hash = ((uint)Token.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "2D80F5254F069EB1" });
				}
				if(Cost != 0) fs.Write( new FSItem('P') { Name = "Cost", FieldType = "Int", FieldID = "3D80F69FEC06B1F9", Value = Cost.ToString() });
				if(Abilities != null)
				{
					// The list is wrapped in its own 'O'/'E' pair, with a Count property first.
					// `Load` reads the count to size the list before reading the elements.
					fs.Write( new FSItem('O') { Name = "Abilities", FieldID = "77DBD9990301323A", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString() });
					fs.Write( new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
					for(var i = 0; i < Abilities.Count; i++)
					{
						if(Abilities[i] != null)
						{
					// Elements follow the same three cases as `Token`. A null element is written
					// as a property whose value is "null", which `Load` turns back into a null
					// slot.
					if(Abilities[i].Ability_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString() });
					else if(!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
					{
						fs.ObjSet.Add(Abilities[i].GetHashCode());
						Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
					}
					else
						fs.Write( new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString() });
						}
						else
							fs.Write( new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
					}
					fs.Write( new FSItem('E') { Name = "Abilities", FieldID = "77DBD9990301323A" });
				}
			}
			// Closes this object; `Load` stops at the first 'E' it reads at this level.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}




		public override void 

		Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) 
				{ 
					Load(fs); 
				}  
			}
		}

		public override void 

		LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg)) 
				{ 
					Load(fs); 
				} 
			}
		}

		/// <summary>
		/// Reads items until the first 'E' at this level; nested loaders consume their own end
		/// items. Fields are matched by field ID, so their order does not matter, and unknown IDs
		/// are ignored.
		/// </summary>
		public override void

		Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();
				// Any end item returns here, whatever its field ID, so this object's end must be
				// the first 'E' not taken by a nested load.
				if(item.Mode == 'E') return;
				switch(item.FieldID)
				{
					case "31826FA7165422C5": 
						{
							FSItem item1 = item;
							// A field whose stored type no longer matches is skipped by reading
							// ahead to its matching end item, instead of being parsed.
							if(item.FieldType == "Long")
							{
								if(item1.Mode == 'E' && item1.FieldID == "31826FA7165422C5") break;
								ID = item1.AsLong();
							}
							else
							{
								if(item1.Mode == 'E' && (item1.Mode != 'E' || item1.FieldID == "31826FA7165422C5")) break;
								do
								{
									item1 = sr.Read();
									if(item1.Mode == 'E' && item1.FieldID == "31826FA7165422C5") break;
								} while (!sr.EndFile);
							}
						} 
						break;
					case "2D80F5254F069EB1": 
						{
			FSItem item1 = item;
			// The token is loaded only when both the field type and the class ID match what `Save`
			// writes; otherwise the field is skipped below.
			if(item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168")
			{
							if(item1.Mode == 'E' && item1.FieldID == "2D80F5254F069EB1") break;
							ConditionTokenType _Token = null;
			{
				long refIndex = 0; 
				uint hash = 0; 
				// Resolution order: static ID first, then a hash already loaded, and only then a
				// new inline object.
				if(!string.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0") long.TryParse(item1.StaticID, out refIndex);
				if(refIndex != 0 && ClassCreator.StaticObjects.ContainsKey(refIndex)) _Token = (ConditionTokenType)ClassCreator.StaticObjects[refIndex];
				else
				{
					if(!string.IsNullOrEmpty(item1.Hash) && item1.Hash != "0") uint.TryParse(item1.Hash, out hash);
					// `sr.Exists(hash)` finds objects already created in this load, so shared
					// tokens come back as one instance.
					if(hash != 0 && sr.Exists(hash))
					{
						_Token = (ConditionTokenType)sr.Objects[hash];
					}
					else if(item1.Mode != 'P')
					{
						// Only an opening item can carry an inline body. A 'P' item whose hash is
						// not yet known leaves the token null.
						_Token = new ConditionTokenType();
						// Registered under its hash before `Load` reads the body, so
						// self-references inside it resolve.
						if(hash !=  0) sr.Objects[hash]= _Token;
						_Token.Load(sr);
					}
				}
			}
			Token = _Token;
			}
			else
			{
							if(item1.Mode == 'E' && (item1.Mode != 'E' || item1.FieldID == "2D80F5254F069EB1")) break;
							do
							{
								item1 = sr.Read();
								if(item1.Mode == 'E' && item1.FieldID == "2D80F5254F069EB1") break;
							} while (!sr.EndFile);
			}
						} 
						break;
					case "3D80F69FEC06B1F9": 
						{
							FSItem item1 = item;
							if(item.FieldType == "Int")
							{
								if(item1.Mode == 'E' && item1.FieldID == "3D80F69FEC06B1F9") break;
								Cost = item1.AsInt();
							}
							else
							{
								if(item1.Mode == 'E' && (item1.Mode != 'E' || item1.FieldID == "3D80F69FEC06B1F9")) break;
								do
								{
									item1 = sr.Read();
									if(item1.Mode == 'E' && item1.FieldID == "3D80F69FEC06B1F9") break;
								} while (!sr.EndFile);
							}
						} 
						break;
					case "77DBD9990301323A": 
						{
							FSItem item1 = item;
			if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
			{
				// The first item inside the list is the Count property written by `Save`. If it
				// does not parse, the count is 0.
				item1 = sr.Read(); 
				int.TryParse(item1.Value, out int cnt);
				// The list is pre-filled with nulls, so a "null" element item, or one that cannot
				// be resolved, simply leaves its slot null.
				Abilities = new List<Ability>(new Ability[cnt]);
				for(var i = 0; i < cnt; i++) 
				{ 
					item1 = sr.Read(); 
					// An early end item stops the loop, and any slots not yet filled remain null.
					if(item1.Mode == 'E' && item1.FieldID == "77DBD9990301323A") break;
					long refIndex = 0; 
					uint hash = 0; 
					Ability obj = null; 
					if(!string.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0") long.TryParse(item1.StaticID, out refIndex);
					if(refIndex != 0 && ClassCreator.StaticObjects.ContainsKey(refIndex)) obj = (Ability)ClassCreator.StaticObjects[refIndex];
					else
					{
						if(!string.IsNullOrEmpty(item1.Hash) && item1.Hash != "0") uint.TryParse(item1.Hash, out hash);
						if(hash != 0 && sr.Exists(hash))
						{
							obj = (Ability)sr.Objects[hash];
						}
						else if(item1.Mode != 'P')
						{
							obj = new Ability();
							if(hash !=  0) sr.Objects[hash]= obj;
							obj.Load(sr);
						}
					}
					Abilities[i] = obj;
				}
			}
			// Unless the last item read was this list's own end, it reads forward to that end item
			// so the outer loop continues from the next field.
			if(item1.Mode != 'E' || item1.Mode == 'E' && item1.FieldID != "77DBD9990301323A")
			{
				do
				{
					item1 = sr.Read();
					if(item1.Mode == 'E' && item1.FieldID == "77DBD9990301323A") break;
				} while (!sr.EndFile);
			}
			} 
						break;
				}
			}
		}

		public override void

		LoadMod(string data)
		{
			using (GStringReader gsr= new GStringReader(data)) 
			{
				if(gsr.RootObject != null)
				{
					ReadItem sr=gsr.RootObject.ReadObject(nameof(EncounterEffect));
					try
					{
						if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							LoadMod(sr);
						}
					}
					catch(Exception ex)
					{
						throw ex;
					}
					finally
					{
						gsr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Applies a mod on top of existing data: only keys present in the mod are changed.
		/// Abilities are matched by static object ID rather than by position.
		/// </summary>
		public override void

		LoadMod(ReadItem sr)
		{
			if(sr == null) return;
			long objId = 0;
			ReadItem item = null;
			ReadItem obj = null;
			// ID and Cost are overwritten only when the mod supplies them.
			if(sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
			if(sr.Exists("Token")) 
			{
				item = sr.ReadObject("Token");
				if(item != null)
				{
					// A "ValueID" swaps in a registered object from `AllStaticObjects`. Without
					// one, the mod's Token entry patches the current token in place, and does
					// nothing if `Token` is null.
					if(item.Exists("ValueID")) 
					{
						objId = item.ReadInt64("ValueID"); 
						if(objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
							Token = (ConditionTokenType)ClassCreator.AllStaticObjects[objId];
					}
					else if(Token != null)
						Token.LoadMod(item);
				}
			}
			if(sr.Exists("Cost"))
				Cost = sr.ReadInt32("Cost");
			// Entries without a nonzero StaticObjectID are ignored; there is no way to address
			// them.
			obj = sr.ReadObject("Abilities");
			if(obj != null)
			{
				foreach(var fld in obj.Fields)
				{
					long objectID = 0;
					if(fld.Value.Exists("StaticObjectID"))
						objectID = fld.Value.ReadInt64("StaticObjectID");
					// An existing ability with the same static ID is patched in place.
					if(objectID != 0)
					{
						Ability o = null;
						foreach(Ability arrItem in Abilities)
						{
							if(arrItem.Static_ObjectID == objectID)
							{
								o = arrItem;
								break;
							}
						}
						if(o != null)
						{
							o.LoadMod(fld.Value);
						}
						else if(sr.Exists(nameof(Abilities)))
						{
							// An unmatched static ID appends a new ability, which is then
							// registered in both static tables so later references to that ID
							// resolve to it.
							o = new Ability();
							o.LoadMod(fld.Value);
							Abilities.Add(o);
							if(fld.Value.Exists("StaticObjectID"))
							{
								o.Ability_ObjectID = fld.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[o.Ability_ObjectID] = o;
								ClassCreator.AllStaticObjects[o.Ability_ObjectID] = o;
							}
						}
					}
				}
			}
		}

		public override void

		InitMod(string data)
		{
			using (GStringReader gsr= new GStringReader(data)) 
			{
				if(gsr.RootObject != null)
				{
					ReadItem sr=gsr.RootObject.ReadObject(nameof(EncounterEffect));
					try
					{
						if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							InitMod(sr);
						}
					}
					catch(Exception ex)
					{
						throw ex;
					}
					finally
					{
						gsr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Limited form of `LoadMod`: it only swaps `Token` for a registered object and patches
		/// abilities already in the list. It never changes ID or Cost and never adds abilities.
		/// </summary>
		public override void

		InitMod(ReadItem sr)
		{
			if(sr == null) return;
			long objId = 0;
			ReadItem item = null;
			ReadItem obj = null;
			if(sr.Exists("Token")) 
			{
				item = sr.ReadObject("Token");
				if(item != null)
				{
					if(item.Exists("ValueID")) 
					{
						objId = item.ReadInt64("ValueID"); 
						if(objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
							Token = (ConditionTokenType)ClassCreator.AllStaticObjects[objId];
					}
				}
			}
			obj = sr.ReadObject("Abilities");
			if(obj != null)
			{
				foreach(var fld in obj.Fields)
				{
					long objectID = 0;
					if(fld.Value.Exists("StaticObjectID"))
						objectID = fld.Value.ReadInt64("StaticObjectID");
					if(objectID != 0)
					{
						Ability o = null;
						foreach(Ability arrItem in Abilities)
						{
							if(arrItem.Static_ObjectID == objectID)
							{
								o = arrItem;
								break;
							}
						}
						if(o != null)
						{
							o.InitMod(fld.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag name falls back to the class name; the tag must match what `Deserialize` is
		/// given.
		/// </summary>
		public override string

		Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = nameof(EncounterEffect);
			using (GStringWriter ws= new GStringWriter()) 
			{ 
				Serialize(ws, tag_name);
				return ws.ToString();
			}
		}


		/// <summary>
		/// Tag-based string format. ID and Cost are always written, and nested objects are written
		/// once per writer, identified by their hash code.
		/// </summary>
		public override void

		Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = nameof(EncounterEffect);
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Class marker checked by the static `Deserialize`. A tag whose marker differs yields
			// an object with no fields loaded.
			sw.WriteField("ClassID", 2125927960036131259);
			sw.WriteField("ID", ID);
			if(Token != null)
			{
				if(Token.ConditionTokenType_ObjectID != 0)
				{
					sw.WriteField("Token." + "ObjectID", Token.ConditionTokenType_ObjectID);
				}
				else
				{
					// The hash field is written every time; the nested body is written only the
					// first time this hash code appears in `sw.ObjSet`.
					sw.WriteField("Token." + "Hash", Token.GetHashCode());
					if(!sw.ObjSet.Contains(Token.GetHashCode()))
					{
						Token.Serialize(sw, "Token");
						sw.ObjSet.Add(Token.GetHashCode());
					}
				}
			}
			sw.WriteField("Cost", Cost);
			if(Abilities != null)
			{
				sw.WriteObject("Abilities");
				// A null element writes no field at all. `Deserialize` then finds neither key for
				// that index and leaves the slot null.
				sw.WriteField("Count", Abilities.Count);
				for(var i = 0; i < Abilities.Count; i++)
				{
					if(Abilities[i] != null)
					{
			if(Abilities[i].Ability_ObjectID != 0)
			{
				sw.WriteField("Abilities[" + i + "]." + "ObjectID", Abilities[i].Ability_ObjectID);
			}
			else
			{
				sw.WriteField("Abilities[" + i + "]." + "Hash", Abilities[i].GetHashCode());
				if(!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
				{
					Abilities[i].Serialize(sw, "Abilities[" + i + "]");
					sw.ObjSet.Add(Abilities[i].GetHashCode());
				}
			}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the root, the tag or its fields are missing. If the class marker
		/// differs, it returns a new object with nothing loaded.
		/// </summary>
		public static EncounterEffect Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = nameof(EncounterEffect);
			using (GStringReader gsr= new GStringReader(data)) 
			{
				if(gsr.RootObject != null)
				{
					ReadItem sr=gsr.RootObject.ReadObject(tag_name);
					try
					{
						if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							EncounterEffect result = new EncounterEffect();
							// `isStatic` is passed down so nested objects can register their
							// static IDs as well.
							if (sr.ReadInt64("ClassID") == 2125927960036131259) result.Deserialize(sr, isStatic);
							return result;
						}
					}
					catch(Exception ex)
					{
						throw ex;
					}
					finally
					{
						gsr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Resets `Token` and `Abilities` first, so fields missing from the input end up null or
		/// empty rather than keeping old values.
		/// </summary>
		public override void

		Deserialize(ReadItem sr, bool isStatic = false)
		{
		// A later `Token.Hash` that is not found below is replaced by a new token, so an empty
		// Token entry still yields an object.
		Token = null;
		Abilities = new List<Ability>();
			if(sr != null)
			{
				int refIndex = 0; 
				long objId = 0; 
				ReadItem vssr = null;
				// With `isStatic`, the stored static ID is adopted and this object is registered
				// in `AllStaticObjects` unless that ID is already taken.
				if(sr.Exists("StaticObjectID") && isStatic) { EncounterEffect_ObjectID = sr.ReadInt64("StaticObjectID"); if(EncounterEffect_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(EncounterEffect_ObjectID)) ClassCreator.AllStaticObjects[EncounterEffect_ObjectID] = this;  }
				ID = sr.ReadInt64("ID");
				// Token resolution order: static ID first, then an object already read under the
				// same hash, then a new token read from the nested "Token" tag.
				if(sr.Exists("Token.ObjectID"))
				{
					objId = sr.ReadInt64("Token.ObjectID"); 
					if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) Token = (ConditionTokenType)ClassCreator.StaticObjects[objId];
				} 
				else if(sr.Exists("Token") || sr.Exists("Token.Hash"))
				{
					// The hash key may be absent when only a "Token" tag exists; the read value is
					// then used as the hash as it comes back.
					refIndex = sr.ReadInt32("Token.Hash"); 
					if(refIndex != 0 && sr.StringReader.Exists(refIndex))
					{
						Token = (ConditionTokenType)sr.StringReader.Objects[refIndex];
					}
					else
					{
						Token = new ConditionTokenType();
						ReadItem ssr = sr.ReadObject("Token");
					Token.Deserialize(ssr, isStatic);
					// Registered after its body is read, so later tokens with this hash reuse the
					// instance.
					if(refIndex !=  0) sr.StringReader.Objects[refIndex]= Token;
					}
				}
				Cost = sr.ReadInt32("Cost");
				ReadItem lsr = sr.ReadObject("Abilities");
				if(lsr != null)
				{
					int cnt = lsr.ReadInt32("Count");
					// The list is pre-sized with `cnt` nulls, so indexes with no stored entry stay
					// null.
					Abilities = new List<Ability>(new Ability[cnt]);
					for(var i = 0; i < cnt; i++)
					{
						if(lsr.Exists("Abilities[" + i + "]." + "ObjectID"))
						{
							objId = lsr.ReadInt64("Abilities[" + i + "]." + "ObjectID");
							if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) 
							Abilities[i] = (Ability)ClassCreator.StaticObjects[objId];
						} 
						else if(lsr.Exists("Abilities[" + i + "]") || lsr.Exists("Abilities[" + i + "]." + "Hash"))
						{
							refIndex = lsr.ReadInt32("Abilities[" + i + "]." + "Hash"); 
							if(refIndex != 0 && lsr.StringReader.Exists(refIndex))
							{
								Abilities[i] = (Ability)lsr.StringReader.Objects[refIndex];
							}
							else
							{
							// A new ability is filled from the nested tag and then stored under
							// its hash, so later elements with that hash share this instance.
							Abilities[i] = new Ability();
		
			vssr = lsr.ReadObject("Abilities[" + i + "]");
			Abilities[i].Deserialize(vssr, isStatic);
							if(refIndex !=  0) lsr.StringReader.Objects[refIndex]= Abilities[i];
							}
						}
					}
				}
			}
		}
	}
}
