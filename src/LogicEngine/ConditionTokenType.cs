/*
 * Holds a condition token type: three flags, a list of integer parameters, and lists of TokenRule
 * and StringValue elements. It converts this data to and from five forms: a dictionary pack list
 * (Pack/UnPack), a positional binary stream (SerializeBin/DeserializeBin), a keyed binary stream
 * that can skip unknown fields (SerializeBinVersionSafe with the static ReadField table), an item
 * stream through FileStringSaver/FileStringLoader (Save/Load), and a text tree through
 * GStringWriter/GStringReader (Serialize/Deserialize, LoadMod, InitMod). The binary, item-stream
 * and text writers write each nested element as a static-object id, a back-reference to an element
 * already written in the same pass, or a full nested write, so a shared element is written once.
 * Each writer and its reader must agree on field order or keys, so a field added on one side must
 * be added on the other.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class ConditionTokenType : Asset, IPackable, IClonable
	{
		public override string ToString()
		{
			return EditorObjectName;
		}

		public override string EditorObjectName
		{
			get;set;
		}

		/// <summary>
		/// Static_ObjectID reads ConditionTokenType_ObjectID, which this class sets only in
		/// Deserialize when isStatic is true and a StaticObjectID field exists. Pack writes only a
		/// reference for this object when that id is nonzero and is also a key in
		/// ClassCreator.StaticObjects.
		/// </summary>
		public override long Static_ObjectID
		{
			get
			{
				return ConditionTokenType_ObjectID;
			}
		}


		/// <summary>
		/// Signature of the readers stored in ReadField: each one consumes one field's value from
		/// br and assigns it to obj.
		/// </summary>
		private delegate void DReadConditionTokenTypeField(GBufferReader br, ConditionTokenType obj);

		/// <summary>
		/// Invoked by the parameterless constructor with the new instance, before any deserialiser
		/// assigns fields, so handlers see default values; the copy constructor does not invoke it.
		/// </summary>
		public static Action<ConditionTokenType> OnObjectCreated;
		/// <summary>
		/// Pack_Num is this object's index in the pack list from the latest Pack pass, and Pack_ID
		/// records which pass that was; Pack compares Pack_ID with the current packID to detect an
		/// object it has already emitted.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public long ConditionTokenType_ObjectID = 0;
		/// <summary>
		/// Maps field keys to readers for the version-safe format. Each reader is registered under
		/// two keys, one computed from a pair of numbers and one from the field's name and type
		/// text, and DeserializeFieldVersionSafe tries the two keys read from the stream in that
		/// order.
		/// </summary>
		static Dictionary<string, DReadConditionTokenTypeField> ReadField = new Dictionary<string, DReadConditionTokenTypeField>();
		public bool OnlyEncounter;
		public bool Invisible;
		/// <summary>
		/// Fills ReadField once per process. Lookup is by key, so the order of registration does
		/// not matter, but each reader must consume exactly the bytes SerializeBinVersionSafe wrote
		/// for its field, because known fields do not use the stored end offset.
		/// </summary>
		static ConditionTokenType()
		{
				// The chained assignment evaluates the lambda once, so both keys map to the same
				// delegate instance.
				ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					obj.ID = br.ReadInt64();
				};
				ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					obj.Name_TagID = br.ReadInt64();
				};
				ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					obj.Description_TagID = br.ReadInt64();
				};
				ReadField[Utils.GetHash("OnlyEncounter", "bool")] = ReadField[Utils.GetHash(3279960049216526631, 3)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					obj.OnlyEncounter = br.ReadBool();
				};
				ReadField[Utils.GetHash("Params", "List<int>")] = ReadField[Utils.GetHash(5149305752422272857, 1)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					// A count of -1 marks a null list, distinct from 0, which gives an empty list;
					// for example a count of 2 followed by 7 and 9 yields Params [7, 9].
					int count = 0;
					count = br.ReadInt32();
					if (count == -1)
					{
						obj.Params = null;
					}
					else
					{
						obj.Params = new List<int>();
						for(int i = 0; i < count; i++)
						{
							obj.Params.Add(br.ReadInt32());
						}
					}
				};
				ReadField[Utils.GetHash("Invisible", "bool")] = ReadField[Utils.GetHash(3998414670502441582, 3)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					obj.Invisible = br.ReadBool();
				};
				ReadField[Utils.GetHash("HasDiscovery", "bool")] = ReadField[Utils.GetHash(6883867754672271054, 3)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					obj.HasDiscovery = br.ReadBool();
				};
				// Each element starts with a 32-bit marker: -1 for null, -2 followed by a 64-bit
				// static object id, or an identity hash. An identity hash either matches an
				// element already read from this stream or is followed by a class name and that
				// element's version-safe body.
				ReadField[Utils.GetHash("Rules", "List<TokenRule>")] = ReadField[Utils.GetHash(2845328732032552277, 8033466432648357892)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					int hashCode = 0;
					int count = 0;
					count = br.ReadInt32();
					if (count == -1)
					{
						obj.Rules = null;
					}
					else
					{
						obj.Rules = new List<TokenRule>();
						for(int i = 0; i < count; i++)
						{
							hashCode = br.ReadInt32();
							if (hashCode == -1)
							{
								obj.Rules.Add((TokenRule)null);
							}
							else if (hashCode == -2)
							{
								long id = br.ReadInt64();
								// An id of 0, or one not registered in ClassCreator.StaticObjects,
								// becomes a null slot, so the list keeps its written length.
								if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									obj.Rules.Add((TokenRule)ClassCreator.StaticObjects[id]);
								else
									obj.Rules.Add(null);
							}
							else if(br.ContainReadObject(hashCode))
								obj.Rules.Add((TokenRule)br.GetReadObject(hashCode));
							else
							{
								// ClassCreator.Create builds an instance from the class name read
								// from the stream; only a non-null TokenRule result is registered
								// and has its body read.
								TokenRule tmp = ClassCreator.Create(br.ReadString()) as TokenRule;
								if(tmp != null)
								{
									// Registering under the hash before reading the body lets any
									// later element with the same hash resolve to this instance
									// instead of producing a second copy. This includes an element
									// inside this rule's own body.
									br.AddToReadObject(hashCode, tmp);
									tmp.DeserializeBinVersionSafe(br);
								}
								obj.Rules.Add(tmp);
							}
						}
					}
				};
				// Uses the same element encoding as Rules, with StringValue as the element type.
				ReadField[Utils.GetHash("States", "List<StringValue>")] = ReadField[Utils.GetHash(1129596355111790910, 6806624919212973961)] = (GBufferReader br, ConditionTokenType obj) =>
				{
					int hashCode = 0;
					int count = 0;
					count = br.ReadInt32();
					if (count == -1)
					{
						obj.States = null;
					}
					else
					{
						obj.States = new List<StringValue>();
						for(int i = 0; i < count; i++)
						{
							hashCode = br.ReadInt32();
							if (hashCode == -1)
							{
								obj.States.Add((StringValue)null);
							}
							else if (hashCode == -2)
							{
								long id = br.ReadInt64();
								if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									obj.States.Add((StringValue)ClassCreator.StaticObjects[id]);
								else
									obj.States.Add(null);
							}
							else if(br.ContainReadObject(hashCode))
								obj.States.Add((StringValue)br.GetReadObject(hashCode));
							else
							{
								StringValue tmp = ClassCreator.Create(br.ReadString()) as StringValue;
								if(tmp != null)
								{
									br.AddToReadObject(hashCode, tmp);
									tmp.DeserializeBinVersionSafe(br);
								}
								obj.States.Add(tmp);
							}
						}
					}
				};
		}

		/// <summary>
		/// These initialisers make a new instance start with empty, non-null lists, which is what
		/// UnPack and the other readers keep when a list is absent from their input. HasDiscovery
		/// starts true.
		/// </summary>
		public List<int> Params = new List<int>();
		public bool HasDiscovery = true;
		public List<TokenRule> Rules = new List<TokenRule>();
		public List<StringValue> States = new List<StringValue>();


		public ConditionTokenType() : base()
		{
			if(OnObjectCreated != null) OnObjectCreated(this);
		}

		/// <summary>
		/// Passes false for goInDeep to the base whatever the caller asked, whereas
		/// GetAbilityFieldList forwards the caller's value.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~ConditionTokenType()
		{
		}


		/// <summary>
		/// Copies field values from obj and does nothing when obj is null. Params, Rules and States
		/// are assigned by reference, so afterwards both objects share the same list instances and
		/// a change made through one is seen through the other. The tag ids are not copied here,
		/// unlike in the copy constructor.
		/// </summary>
		public void CopyFrom(ConditionTokenType obj)
		{
			if(obj == null) return;
			this.ID = obj.ID;
			this.OnlyEncounter = obj.OnlyEncounter;
			this.Params = obj.Params;
			this.Invisible = obj.Invisible;
			this.HasDiscovery = obj.HasDiscovery;
			this.Rules = obj.Rules;
			this.States = obj.States;
		}

		/// <summary>
		/// Builds a copy with a fresh ID from Uin.NewUIN instead of obj's ID, copies the tag ids
		/// and flags, and gives the copy its own Params, Rules and States lists. A null list in obj
		/// stays null. A null obj leaves the instance with its initialiser defaults.
		/// </summary>
		public ConditionTokenType(ConditionTokenType obj)
		{
			if(obj == null) return;
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
			this.OnlyEncounter = obj.OnlyEncounter;
			if(obj.Params != null)
			{
				this.Params = new List<int>();
				for(int i = 0; i < obj.Params.Count; i++)
				{
					this.Params.Add(obj.Params[i]);
				}
			}
			else this.Params = null;
			this.Invisible = obj.Invisible;
			this.HasDiscovery = obj.HasDiscovery;
			if(obj.Rules != null)
			{
				this.Rules = new List<TokenRule>();
				for(int i = 0; i < obj.Rules.Count; i++)
				{
					if(obj.Rules[i] != null)
					{
						// A rule whose Static_ObjectID is a key in ClassCreator.StaticObjects is
						// shared, not copied; any other rule is duplicated through the TokenRule
						// copy constructor. For example, [static R1, local R2] becomes [R1, copy
						// of R2].
						if(ClassCreator.StaticObjects.ContainsKey(obj.Rules[i].Static_ObjectID))
							Rules.Add(obj.Rules[i]);
						else
							this.Rules.Add(new TokenRule(obj.Rules[i]));
					}
					else this.Rules.Add((TokenRule)null);
				}
			}
			else this.Rules = null;
			if(obj.States != null)
			{
				// The new States list is a separate list, but both branches below add obj's own
				// StringValue instances, so the elements themselves are shared with obj.
				this.States = new List<StringValue>();
				for(int i = 0; i < obj.States.Count; i++)
				{
					if(obj.States[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.States[i].Static_ObjectID))
							States.Add(obj.States[i]);
						else
							this.States.Add(obj.States[i]);
					}
					else this.States.Add((StringValue)null);
				}
			}
			else this.States = null;
		}

		/// <summary>
		/// Sets the flags to false and empties existing lists in place without replacing them; null
		/// lists stay null. Any other holder of the same list instances, such as an object filled
		/// by CopyFrom, sees those lists emptied. HasDiscovery ends false here, although a new
		/// instance starts with true.
		/// </summary>
		public override void Clear()
		{
			OnlyEncounter = false;
			if(Params != null)
			{
				Params.Clear();
			}
			Invisible = false;
			HasDiscovery = false;
			if(Rules != null)
			{
				Rules.Clear();
			}
			if(States != null)
			{
				States.Clear();
			}
			base.Clear();
		}

		/// <summary>
		/// Clone, CloneObject and CloneParent all go through the copy constructor, so every clone
		/// gets a new ID and its own lists.
		/// </summary>
		public ConditionTokenType Clone()
		{
			return new ConditionTokenType(this);
		}

		public object CloneObject()
		{
			return new ConditionTokenType(this);
		}
		public Asset CloneParent()
		{
			return new ConditionTokenType(this);
		}

		/// <summary>
		/// Starts a new pass keyed by the current tick count, so Pack_ID values left over from
		/// earlier passes do not match and objects are emitted again. UnPackObject expects the root
		/// at index 0, and the root's entry is the first one Pack adds to the empty list.
		/// </summary>
		public override List<Dictionary<string,object>> PackObject()
		{
			List<Dictionary<string,object>> packList = new List<Dictionary<string,object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string "ClassName#n", not the dictionary. Here n is the static id
		/// when this object is a registered static object, and otherwise its index in packList. A
		/// second visit within the same pass returns the stored Pack_Num without adding an entry,
		/// so shared and cyclic references are not duplicated.
		/// </summary>
		public override object Pack(List<Dictionary<string,object>> packList, long packID)
		{
			string className = this.GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return className + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID)
			{
				return className + "#" + Pack_Num;
			}
			Dictionary<string,object> tempObj = new Dictionary<string,object>();
			// The entry is added and Pack_ID/Pack_Num are set before any nested object is packed.
			// A nested object that points back to this one therefore gets the back-reference
			// instead of recursing again.
			int packObjectIndex = Global.AddItem<Dictionary<string,object>>(packList, tempObj);
			Pack_ID = packID;
			Pack_Num = packObjectIndex;
			tempObj["Pack_Num"] = packObjectIndex;
			// Ids are stored as strings, and UnPack converts them back with Convert.ToInt64.
			tempObj["ID"] = ID.ToString();
			// Name and Description are checked for null, but only their tag ids are stored, and
			// only when the matching property is non-null.
			if(Name != null)
				tempObj["Name"] = Name_TagID.ToString();
			if(Description != null)
				tempObj["Description"] = Description_TagID.ToString();
			// False flags are omitted, and UnPack leaves absent keys at their defaults.
			// HasDiscovery is written even when true because its default is true, so an omitted
			// false value would come back as true.
			if(OnlyEncounter)
				tempObj["OnlyEncounter"] = OnlyEncounter;
			if(Params != null)
			{
				List<object> ParamsT = new List<object>();
				foreach(var it in Params)
					ParamsT.Add(it);
				tempObj["Params"] = ParamsT;
			}
			if(Invisible)
				tempObj["Invisible"] = Invisible;
			tempObj["HasDiscovery"] = HasDiscovery;
			if(Rules != null)
			{
				// Each element's Pack returns its reference string, so the stored list holds
				// references into packList rather than nested dictionaries.
				List<object> RulesT = new List<object>();
				foreach(var it in Rules)
					RulesT.Add(it.Pack(packList, packID));
				tempObj["Rules"] = RulesT;
			}
			if(States != null)
			{
				List<object> StatesT = new List<object>();
				foreach(var it in States)
					StatesT.Add(it.Pack(packList, packID));
				tempObj["States"] = StatesT;
			}
			return className + "#" + packObjectIndex;
		}

		/// <summary>
		/// Returns null for a null or empty list or a null first entry. Otherwise it unpacks entry
		/// 0 with a fresh objList, which maps pack indexes to the objects already built during this
		/// call.
		/// </summary>
		public static ConditionTokenType UnPackObject(List<Dictionary<string,object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (ConditionTokenType)ConditionTokenType.UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// An id with any bit set in its upper 32 bits is treated as a static object id and gives
		/// null when it is unregistered. Otherwise the low 32 bits index packList. For example, id
		/// 3 returns objList[3] if that object is already built, or else builds it from
		/// packList[3]; an index at or past packList.Count gives null.
		/// </summary>
		public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int, object> objList)
		{
			if(((id >> 32) & 0xFFFFFFFF) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int intID = (int)(id);
				object result = null;
				if(objList.TryGetValue(intID, out result))
				{
					return result;
				}
				if(intID < packList.Count)
				{
					Dictionary<string,object> tempObj = packList[intID];
					ConditionTokenType newObj = new ConditionTokenType();
					// Storing the new object in objList before its lists are read lets nested
					// entries that point back to this index receive this instance, so cycles end.
					objList[intID] = newObj;
					if(tempObj.TryGetValue("Pack_Num", out result)) newObj.Pack_Num = Convert.ToInt32(result);
					if(tempObj.TryGetValue("ID", out result)) newObj.ID = Convert.ToInt64(result);
					if(tempObj.TryGetValue("Name", out result)) newObj.Name_TagID = Convert.ToInt64(result);
					if(tempObj.TryGetValue("Description", out result)) newObj.Description_TagID = Convert.ToInt64(result);
					if(tempObj.TryGetValue("OnlyEncounter", out result)) newObj.OnlyEncounter = Convert.ToBoolean(result);
					// A list key that is absent from the entry leaves the instance's empty default
					// list in place, so a list that was null when packed comes back empty rather
					// than null.
					if(tempObj.TryGetValue("Params", out result))
					{
						List<object> data = (List<object>)result;
						newObj.Params = new List<int>(data.Count);
						foreach(var it in data)
							newObj.Params.Add(Convert.ToInt32(it));
					}
					if(tempObj.TryGetValue("Invisible", out result)) newObj.Invisible = Convert.ToBoolean(result);
					if(tempObj.TryGetValue("HasDiscovery", out result)) newObj.HasDiscovery = Convert.ToBoolean(result);
					if(tempObj.TryGetValue("Rules", out result))
					{
						List<object> data = (List<object>)result;
						newObj.Rules = new List<TokenRule>(data.Count);
						// ClassCreator.UnPack turns each stored reference string back into an
						// object. The same objList is passed along, so repeated references can
						// resolve to one instance.
						foreach(var it in data)
							newObj.Rules.Add((TokenRule)LogicEngine.ClassCreator.UnPack(it, packList, objList));
					}
					if(tempObj.TryGetValue("States", out result))
					{
						List<object> data = (List<object>)result;
						newObj.States = new List<StringValue>(data.Count);
						foreach(var it in data)
							newObj.States.Add((StringValue)LogicEngine.ClassCreator.UnPack(it, packList, objList));
					}
					return newObj;
				}
			}
			return null;
		}

		/// <summary>
		/// These file and byte-array wrappers surround SerializeBin(GBufferWriter). The Zip
		/// variants pass the whole buffer through Utils.CompressData, and the Zip readers reverse
		/// that with Utils.DecompressData.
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
			using (GBufferWriter d_bw = new GBufferWriter())
			{
				SerializeBin(d_bw);
				return d_bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter d_bw = new GBufferWriter())
			{
				SerializeBin(d_bw);
				return Utils.CompressData(d_bw.ToArray());
			}
		}

		/// <summary>
		/// Writes a positional layout with no field keys: the type name, the three 64-bit ids,
		/// OnlyEncounter, Params, Invisible, HasDiscovery, Rules and States. DeserializeBin reads
		/// the same order after the type name has been skipped, so reordering or adding a field
		/// here requires the same change in the reader.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("ConditionTokenType");
			bw.Write(ID); 
			bw.Write(Name_TagID); 
			bw.Write(Description_TagID); 
			bw.Write(OnlyEncounter); 
			// A list is written as a 32-bit count followed by its items, with -1 in place of the
			// count for a null list; for example, Params [4, 5] writes 2, 4, 5.
			if(Params == null) bw.Write(-1);
			else
			{
				bw.Write(Params.Count);
				for(int d_i = 0; d_i < Params.Count; d_i++)
				{
					bw.Write(Params[d_i]);
				}
			}
			bw.Write(Invisible); 
			bw.Write(HasDiscovery); 
			if(Rules == null) bw.Write(-1);
			else
			{
				bw.Write(Rules.Count);
				for(int d_i = 0; d_i < Rules.Count; d_i++)
				{
					// Element markers are -1 for null, or -2 plus Static_ObjectID for a static
					// object. Otherwise HashID is written, followed by the full element only the
					// first time that hash is written to this writer.
					if(Rules[d_i] == null) bw.Write(-1);
					else if(Rules[d_i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Rules[d_i].Static_ObjectID);
					}
					else
					{
						// The hash is recorded before the element body is written, so any later
						// occurrence in the same buffer, including one inside that body, is
						// written as the bare hash.
						int hashCode = Rules[d_i].HashID;
						bw.Write(hashCode);
						if(!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							Rules[d_i].SerializeBin(bw);
						}
					}
				}
			}
			if(States == null) bw.Write(-1);
			else
			{
				bw.Write(States.Count);
				for(int d_i = 0; d_i < States.Count; d_i++)
				{
					if(States[d_i] == null) bw.Write(-1);
					else if(States[d_i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(States[d_i].Static_ObjectID);
					}
					else
					{
						int hashCode = States[d_i].HashID;
						bw.Write(hashCode);
						if(!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							States[d_i].SerializeBin(bw);
						}
					}
				}
			}
		}


		/// <summary>
		/// These wrappers mirror the plain-format ones but call
		/// SerializeBinVersionSafe(GBufferWriter).
		/// </summary>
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
			using (GBufferWriter d_bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(d_bw);
				return d_bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter d_bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(d_bw);
				return Utils.CompressData(d_bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the type name and a field count, then one block per field: a numeric key, a
		/// name-and-type key, a 32-bit slot and the value. The slot is first written with its own
		/// position and then overwritten with the position just past the value, so a reader that
		/// does not know the key can jump to the next field. The literal 9 must equal the number of
		/// blocks that follow.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("ConditionTokenType");
			bw.Write(9);
			bw.Write(Utils.GetHash(3854986338613201393, 8)); 
			bw.Write(Utils.GetHash("ID", "long"));
			// The slot is backpatched: remember where it is, write the value, record the end
			// position, rewind to store that end in the slot, then return to the end. If a 4-byte
			// slot sits at 40 and ID takes 8 bytes, the slot ends up holding 52.
			int pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID); 
			int length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(8034326776488789977, 8)); 
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Name_TagID); 
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(1699941084605888104, 8)); 
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Description_TagID); 
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(3279960049216526631, 3)); 
			bw.Write(Utils.GetHash("OnlyEncounter", "bool"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(OnlyEncounter); 
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(5149305752422272857, 1)); 
			bw.Write(Utils.GetHash("Params", "List<int>"));
			pos = bw.Position;
			bw.Write(pos);
			if(Params == null) bw.Write(-1);
			else
			{
				bw.Write(Params.Count);
				for(int d_i = 0; d_i < Params.Count; d_i++)
				{
					bw.Write(Params[d_i]);
				}
			}
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(3998414670502441582, 3)); 
			bw.Write(Utils.GetHash("Invisible", "bool"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Invisible); 
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(6883867754672271054, 3)); 
			bw.Write(Utils.GetHash("HasDiscovery", "bool"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(HasDiscovery); 
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(2845328732032552277, 8033466432648357892)); 
			bw.Write(Utils.GetHash("Rules", "List<TokenRule>"));
			pos = bw.Position;
			bw.Write(pos);
			if(Rules == null) bw.Write(-1);
			else
			{
				bw.Write(Rules.Count);
				for(int d_i = 0; d_i < Rules.Count; d_i++)
				{
					if(Rules[d_i] == null) bw.Write(-1);
					else if(Rules[d_i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Rules[d_i].Static_ObjectID);
					}
					else
					{
						int hashCode = Rules[d_i].HashID;
						bw.Write(hashCode);
						if(!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							// Nested elements are written in their own version-safe form, so a
							// TokenRule body also carries its own keys and skip offsets.
							Rules[d_i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
			bw.Write(Utils.GetHash(1129596355111790910, 6806624919212973961)); 
			bw.Write(Utils.GetHash("States", "List<StringValue>"));
			pos = bw.Position;
			bw.Write(pos);
			if(States == null) bw.Write(-1);
			else
			{
				bw.Write(States.Count);
				for(int d_i = 0; d_i < States.Count; d_i++)
				{
					if(States[d_i] == null) bw.Write(-1);
					else if(States[d_i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(States[d_i].Static_ObjectID);
					}
					else
					{
						int hashCode = States[d_i].HashID;
						bw.Write(hashCode);
						if(!bw.ContainSavedObject(hashCode))
						{
							bw.AddToSaveObject(hashCode);
							States[d_i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			length = bw.Position;
			bw.Position = pos;
			bw.Write(length);
			bw.Position = length;
		}

		/// <summary>
		/// A missing file leaves this object unchanged; no error is raised.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader d_br = new GBufferReader(data, 0))
			{
				// The type name that SerializeBin wrote is read and discarded; it is not compared
				// with this class.
				d_br.ReadString();
				DeserializeBin(d_br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader d_br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				d_br.ReadString();
				DeserializeBin(d_br);
			}
		}

		/// <summary>
		/// The counterpart of SerializeBin(GBufferWriter). It expects the stream to begin at the
		/// ID, with the type name already consumed. Nested objects are read in the plain format.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int hashCode = 0;
			int dC_count = 0;
			// Reads fields in exactly the order SerializeBin wrote them. There are no keys to
			// resynchronise on, so a mismatch misreads every later field.
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			OnlyEncounter = br.ReadBool();
			dC_count = br.ReadInt32();
			if (dC_count == -1)
			{
				Params = null;
			}
			else
			{
				Params = new List<int>();
				for(int dC_i = 0; dC_i < dC_count; dC_i++)
				{
					Params.Add(br.ReadInt32());
				}
			}
			Invisible = br.ReadBool();
			HasDiscovery = br.ReadBool();
			dC_count = br.ReadInt32();
			if (dC_count == -1)
			{
				Rules = null;
			}
			else
			{
				Rules = new List<TokenRule>();
				for(int dC_i = 0; dC_i < dC_count; dC_i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1)
					{
						Rules.Add((TokenRule)null);
					}
					else if (hashCode == -2)
					{
						long id = br.ReadInt64();
						if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							Rules.Add((TokenRule)ClassCreator.StaticObjects[id]);
						else
							Rules.Add(null);
					}
					else if(br.ContainReadObject(hashCode))
						Rules.Add((TokenRule)br.GetReadObject(hashCode));
					else
					{
						// Nested elements are read in the plain format here. The class name before
						// the body chooses the concrete type, and the element is registered under
						// its hash before its body is read so that later references reuse it.
						TokenRule tmp = ClassCreator.Create(br.ReadString()) as TokenRule;
						if(tmp != null)
						{
							br.AddToReadObject(hashCode, tmp);
							tmp.DeserializeBin(br);
						}
						Rules.Add(tmp);
					}
				}
			}
			dC_count = br.ReadInt32();
			if (dC_count == -1)
			{
				States = null;
			}
			else
			{
				States = new List<StringValue>();
				for(int dC_i = 0; dC_i < dC_count; dC_i++)
				{
					hashCode = br.ReadInt32();
					if (hashCode == -1)
					{
						States.Add((StringValue)null);
					}
					else if (hashCode == -2)
					{
						long id = br.ReadInt64();
						if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
							States.Add((StringValue)ClassCreator.StaticObjects[id]);
						else
							States.Add(null);
					}
					else if(br.ContainReadObject(hashCode))
						States.Add((StringValue)br.GetReadObject(hashCode));
					else
					{
						StringValue tmp = ClassCreator.Create(br.ReadString()) as StringValue;
						if(tmp != null)
						{
							br.AddToReadObject(hashCode, tmp);
							tmp.DeserializeBin(br);
						}
						States.Add(tmp);
					}
				}
			}
		}

		/// <summary>
		/// Unlike DeserializeBin(byte[]), this overload does not skip a type name, so data must
		/// begin at the ID field.
		/// </summary>
		public static ConditionTokenType DeserializeObject(byte[] data)
		{
			using (GBufferReader d_br = new GBufferReader(data, 0))
			{
				return DeserializeObject(d_br);
			}
		}

		public static ConditionTokenType DeserializeObject(GBufferReader br)
		{
			ConditionTokenType obj = new ConditionTokenType();
			obj.DeserializeBin(br);
			return obj;
		}


		/// <summary>
		/// Reads the field count and then that many keyed fields. The reader must already be past
		/// the type name, as the ReadField element readers leave it after ClassCreator.Create
		/// consumes the name. Any exception stops reading, is logged through Error.AddError and
		/// makes the result false, and fields read before the failure stay assigned.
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
		/// Reads the numeric key, the name-and-type key and the stored end offset. A reader found
		/// under the first key, or else under the second, consumes the value. If neither key
		/// matches, both misses are logged and the position jumps to the end offset, so an unknown
		/// field is skipped.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName = br.ReadString();
			string hashTypeName = br.ReadString();
			int pos = br.ReadInt32();
			if(ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID ConditionTokenType."+hashTypeName+" not found. Try load by hashName...", "");
			if(ReadField.ContainsKey(hashTypeName))
			{
				ReadField[hashTypeName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName ConditionTokenType."+hashTypeName+" not found. Goto next field.", "");
			br.Position = pos;
		}


		/// <summary>
		/// A missing file leaves this object unchanged. The byte-array overloads below drop the
		/// bool that the reader overload returns.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader d_br = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(d_br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader d_br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(d_br);
			}
		}

		/// <summary>
		/// Returns a new instance even when reading fails, because the bool result is dropped. The
		/// reader must be positioned past the type name.
		/// </summary>
		public static ConditionTokenType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader d_br = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(d_br);
			}
		}

		public static ConditionTokenType DeserializeObjectVersionSafe(GBufferReader br)
		{
			ConditionTokenType obj = new ConditionTokenType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Adds to pc the number of items Save will write for this object. Each non-default scalar
		/// adds one step. Each non-null list adds one step for its opening item, one for its count,
		/// one per element and one for its closing item. A nested element seen for the first time,
		/// tracked by GetHashCode in pc.ObjSet, adds its own steps recursively, while a static or
		/// repeated element adds one. MaxValue is also raised directly once before and once after.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if(this.ID != 0) pc.IncMax();
			if(this.Name_TagID != 0) pc.IncMax();
			if(this.Description_TagID != 0) pc.IncMax();
			if(this.OnlyEncounter) pc.IncMax();
			if(this.Params != null)
			{
				pc.IncMax();
				pc.IncMax();
				for(int i = 0; i < this.Params.Count; i++)
				{
					pc.IncMax();
				}
				pc.IncMax();
			}
			if(this.Invisible) pc.IncMax();
			if(this.HasDiscovery) pc.IncMax();
			if(this.Rules != null)
			{
				pc.IncMax();
				pc.IncMax();
				for(int i = 0; i < this.Rules.Count; i++)
				{
					if(this.Rules[i] != null)
					{
						if(this.Rules[i].TokenRule_ObjectID != 0)
						{
							pc.IncMax();
							continue;
						}
						if(!pc.ObjSet.Contains(this.Rules[i].GetHashCode()))
						{
							pc.ObjSet.Add(this.Rules[i].GetHashCode());
							this.Rules[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if(this.States != null)
			{
				pc.IncMax();
				pc.IncMax();
				for(int i = 0; i < this.States.Count; i++)
				{
					if(this.States[i] != null)
					{
						if(this.States[i].StringValue_ObjectID != 0)
						{
							pc.IncMax();
							continue;
						}
						if(!pc.ObjSet.Contains(this.States[i].GetHashCode()))
						{
							pc.ObjSet.Add(this.States[i].GetHashCode());
							this.States[i].CalcMaxSize(pc);
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Sizes the progress counter first when one is given and builds the whole output in an
		/// in-memory FileStringSaver. The file is written only afterwards, so an exception while
		/// building leaves any existing file untouched. SaveStr instead passes the file name to
		/// FileStringSaver.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)	CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "ConditionTokenType", "577FCB6CB4060168", ((uint)this.GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)	CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "ConditionTokenType", "577FCB6CB4060168", ((uint)this.GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Emits an 'O' item that opens this object, 'P' items for non-default scalars, and an 'O',
		/// count, entries, 'E' group for each non-null list, then a closing 'E' carrying objID.
		/// When objID is empty, as for nested elements, the opening item carries no class or field
		/// id. Load matches fields by the FieldID strings written here.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
				fs.Write(new FSItem('O') { Name=objName, FieldType="Class", ClassID="577FCB6CB4060168", FieldID=objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name=objName, KeyValue = key, Hash = objHash });
			// Zero ids and false flags produce no item, and Load then leaves those fields as they
			// were before loading.
			if(ID != 0)
				fs.Write(new FSItem('P') { Name="ID", FieldType="Long", FieldID="357FA9A67F0609F1", Value=ID.ToString()});
			if(Name_TagID != 0)
				fs.Write(new FSItem('P') { Name="Name", FieldType="Long", FieldID="6F7FA9A2B20607D9", Value=Name_TagID.ToString()});
			if(Description_TagID != 0)
				fs.Write(new FSItem('P') { Name="Description", FieldType="Long", FieldID="17976768E706B668", Value=Description_TagID.ToString()});
			if(OnlyEncounter)
				fs.Write(new FSItem('P') { Name="OnlyEncounter", FieldType="Bool", FieldID="2D84C2496B061927", Value=OnlyEncounter.ToString()});
			if(Params != null)
			{
				fs.Write(new FSItem('O') { Name="Params", FieldID="4776024CB5014F59", ListType="List", FieldType="Int", Hash = ((uint)this.Params.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value = Params.Count.ToString()});
				for(int i = 0; i < this.Params.Count; i++)
				{
					fs.Write(new FSItem('P') { Name="Params["+i+"]", Value=Params[i].ToString()});
				}
				fs.Write(new FSItem('E') { Name="Params", FieldID="4776024CB5014F59"});
			}
			if(Invisible)
				fs.Write(new FSItem('P') { Name="Invisible", FieldType="Bool", FieldID="377D38F55402326E", Value=Invisible.ToString()});
			if(HasDiscovery)
				fs.Write(new FSItem('P') { Name="HasDiscovery", FieldType="Bool", FieldID="5F8869402601AECE", Value=HasDiscovery.ToString()});
			if(Rules != null)
			{
				fs.Write(new FSItem('O') { Name="Rules", FieldID="277CA36816034D55", ListType="List", FieldType="Class", ClassID="6F7C9B284907A804", Hash = ((uint)this.Rules.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value = Rules.Count.ToString()});
				for(int i = 0; i < this.Rules.Count; i++)
				{
					if(this.Rules[i] != null)
					{
						// A rule with a nonzero TokenRule_ObjectID is written only as its static
						// id, and one already in fs.ObjSet only as its hash. Any other rule is
						// added to ObjSet before it is written as a nested object named Rules[i],
						// so references back to it from inside become hashes.
						if(this.Rules[i].TokenRule_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name="Rules["+i+"]", StaticID=this.Rules[i].TokenRule_ObjectID.ToString() });
							continue;
						}
						if(!fs.ObjSet.Contains(this.Rules[i].GetHashCode()))
						{
							fs.ObjSet.Add(this.Rules[i].GetHashCode());
						this.Rules[i].Save(fs, "Rules["+i+"]", "", ((uint)this.Rules[i].GetHashCode()).ToString());
					}
						else
							fs.Write(new FSItem('P') { Name="Rules["+i+"]", Hash=((uint)this.Rules[i].GetHashCode()).ToString()});
					}
					else
						fs.Write(new FSItem('P') { Name="Rules["+i+"]", Value="null"});
				}
				fs.Write(new FSItem('E') { Name="Rules", FieldID="277CA36816034D55"});
			}
			if(States != null)
			{
				fs.Write(new FSItem('O') { Name="States", FieldID="0FAD21E66E03A93E", ListType="List", FieldType="Class", ClassID="5E75FD4D0D02DF89", Hash = ((uint)this.States.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name="Count", FieldType="Int", Value = States.Count.ToString()});
				for(int i = 0; i < this.States.Count; i++)
				{
					if(this.States[i] != null)
					{
						if(this.States[i].StringValue_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name="States["+i+"]", StaticID=this.States[i].StringValue_ObjectID.ToString() });
							continue;
						}
						if(!fs.ObjSet.Contains(this.States[i].GetHashCode()))
						{
							fs.ObjSet.Add(this.States[i].GetHashCode());
						this.States[i].Save(fs, "States["+i+"]", "", ((uint)this.States[i].GetHashCode()).ToString());
					}
						else
							fs.Write(new FSItem('P') { Name="States["+i+"]", Hash=((uint)this.States[i].GetHashCode()).ToString()});
					}
					else
						fs.Write(new FSItem('P') { Name="States["+i+"]", Value="null"});
				}
				fs.Write(new FSItem('E') { Name="States", FieldID="0FAD21E66E03A93E"});
			}
			fs.Write(new FSItem('E') { Name=objName, FieldID=objID});
		}

		/// <summary>
		/// A missing file leaves this object unchanged. LoadStr differs only in passing the file
		/// name, rather than its bytes, to FileStringLoader.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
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
		/// Reads items until the stream ends or an 'E' item closes the object being loaded. Nested
		/// loads stop at their own closing item, so this loop resumes after them. Items are matched
		/// on FieldID alone, and an unrecognised FieldID is passed over without effect.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if(item.Mode == 'E') return;
				switch(item.FieldID)
				{
					case "357FA9A67F0609F1":
					{
						FSItem item_0 = item;
						// When the stored type differs from the expected one, items are consumed
						// up to an 'E' carrying this FieldID, so a group written under a different
						// type is dropped as a whole.
						if(item.FieldType == "Long")
							ID = item_0.AsLong();
						else
							if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "357FA9A67F0609F1"))
								while (!sr.EndFile)
								{
									item_0 = sr.Read();
									if(item_0.Mode == 'E' && item_0.FieldID == "357FA9A67F0609F1") break;
								}
					}
					break;
					case "6F7FA9A2B20607D9":
					{
						FSItem item_0 = item;
						if(item.FieldType == "Long")
							Name_TagID = item_0.AsLong();
						else
							if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "6F7FA9A2B20607D9"))
								while (!sr.EndFile)
								{
									item_0 = sr.Read();
									if(item_0.Mode == 'E' && item_0.FieldID == "6F7FA9A2B20607D9") break;
								}
					}
					break;
					case "17976768E706B668":
					{
						FSItem item_0 = item;
						if(item.FieldType == "Long")
							Description_TagID = item_0.AsLong();
						else
							if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "17976768E706B668"))
								while (!sr.EndFile)
								{
									item_0 = sr.Read();
									if(item_0.Mode == 'E' && item_0.FieldID == "17976768E706B668") break;
								}
					}
					break;
					case "2D84C2496B061927":
					{
						FSItem item_0 = item;
						if(item.FieldType == "Bool")
							OnlyEncounter = item_0.AsBool();
						else
							if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "2D84C2496B061927"))
								while (!sr.EndFile)
								{
									item_0 = sr.Read();
									if(item_0.Mode == 'E' && item_0.FieldID == "2D84C2496B061927") break;
								}
					}
					break;
					case "4776024CB5014F59":
					{
						FSItem item_0 = item;
						// The item after the list header holds the count. The list is pre-sized
						// with zeros and filled in order, and an early 'E' for this FieldID stops
						// filling. For example, a count of 3 with only two values gives [a, b, 0].
						if(item.ListType == "List" && item.FieldType == "Int")
						{
							item_0 = sr.Read();
							int lCount_0 = 0;
							int.TryParse(item_0.Value, out lCount_0);
							// An unparsable count leaves lCount_0 at 0, giving an empty list.
							Params = new List<int>(new int[lCount_0]);
							for(int lC_0 = 0; lC_0 < lCount_0; lC_0++)
							{
								item_0 = sr.Read();
								if(item_0.Mode == 'E' && item_0.FieldID == "4776024CB5014F59") break;
								Params[lC_0] = item_0.AsInt();
							}
						}
						// Any items left before this list's closing 'E' are consumed, so the outer
						// loop starts at the next field. For example, after a full read item_0 is
						// the last value item, which triggers this skip to the closing item.
						if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "4776024CB5014F59"))
							while (!sr.EndFile)
							{
								item_0 = sr.Read();
								if(item_0.Mode == 'E' && item_0.FieldID == "4776024CB5014F59") break;
							}
					}
					break;
					case "377D38F55402326E":
					{
						FSItem item_0 = item;
						if(item.FieldType == "Bool")
							Invisible = item_0.AsBool();
						else
							if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "377D38F55402326E"))
								while (!sr.EndFile)
								{
									item_0 = sr.Read();
									if(item_0.Mode == 'E' && item_0.FieldID == "377D38F55402326E") break;
								}
					}
					break;
					case "5F8869402601AECE":
					{
						FSItem item_0 = item;
						if(item.FieldType == "Bool")
							HasDiscovery = item_0.AsBool();
						else
							if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "5F8869402601AECE"))
								while (!sr.EndFile)
								{
									item_0 = sr.Read();
									if(item_0.Mode == 'E' && item_0.FieldID == "5F8869402601AECE") break;
								}
					}
					break;
					case "277CA36816034D55":
					{
						FSItem item_0 = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F7C9B284907A804")
						{
							item_0 = sr.Read();
							int lCount_0 = 0;
							int.TryParse(item_0.Value, out lCount_0);
							Rules = new List<TokenRule>(new TokenRule[lCount_0]);
							for(int lC_0 = 0; lC_0 < lCount_0; lC_0++)
							{
								item_0 = sr.Read();
								if(item_0.Mode == 'E' && item_0.FieldID == "277CA36816034D55") break;
								long id_0 = 0;
								uint hash_0 = 0;
								TokenRule newObj_0 = null;
								// Each element is resolved in this order: a registered static id,
								// then a hash already loaded from this stream into sr.Objects.
								// Failing both, and when the item is not a plain 'P' reference, a
								// new TokenRule reads its own items up to its closing 'E'. A 'P'
								// item that resolves neither way leaves the slot null.
								if(!string.IsNullOrEmpty(item_0.StaticID) && item_0.StaticID != "0")
									long.TryParse(item_0.StaticID, out id_0);
								if(id_0 != 0 && ClassCreator.StaticObjects.ContainsKey(id_0))
									newObj_0 = (TokenRule)ClassCreator.StaticObjects[id_0];
								else
								{
									if(!string.IsNullOrEmpty(item_0.Hash) && item_0.Hash != "0")
										uint.TryParse(item_0.Hash, out hash_0);
									if(hash_0 != 0 && sr.Exists(hash_0))
										newObj_0 = (TokenRule)sr.Objects[hash_0];
									else
									if(item_0.Mode != 'P')
									{
										newObj_0 = new TokenRule();
										// The new rule is registered under its hash before it
										// loads its body, so later references, including ones
										// inside it, resolve to this instance.
										if(hash_0 != 0) sr.Objects[hash_0] = newObj_0;
										newObj_0.Load(sr);
									}
								}
								Rules[lC_0] = newObj_0;
							}
						}
						if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "277CA36816034D55"))
							while (!sr.EndFile)
							{
								item_0 = sr.Read();
								if(item_0.Mode == 'E' && item_0.FieldID == "277CA36816034D55") break;
							}
					}
					break;
					case "0FAD21E66E03A93E":
					{
						FSItem item_0 = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5E75FD4D0D02DF89")
						{
							item_0 = sr.Read();
							int lCount_0 = 0;
							int.TryParse(item_0.Value, out lCount_0);
							States = new List<StringValue>(new StringValue[lCount_0]);
							for(int lC_0 = 0; lC_0 < lCount_0; lC_0++)
							{
								item_0 = sr.Read();
								if(item_0.Mode == 'E' && item_0.FieldID == "0FAD21E66E03A93E") break;
								long id_0 = 0;
								uint hash_0 = 0;
								StringValue newObj_0 = null;
								if(!string.IsNullOrEmpty(item_0.StaticID) && item_0.StaticID != "0")
									long.TryParse(item_0.StaticID, out id_0);
								if(id_0 != 0 && ClassCreator.StaticObjects.ContainsKey(id_0))
									newObj_0 = (StringValue)ClassCreator.StaticObjects[id_0];
								else
								{
									if(!string.IsNullOrEmpty(item_0.Hash) && item_0.Hash != "0")
										uint.TryParse(item_0.Hash, out hash_0);
									if(hash_0 != 0 && sr.Exists(hash_0))
										newObj_0 = (StringValue)sr.Objects[hash_0];
									else
									if(item_0.Mode != 'P')
									{
										newObj_0 = new StringValue();
										if(hash_0 != 0) sr.Objects[hash_0] = newObj_0;
										newObj_0.Load(sr);
									}
								}
								States[lC_0] = newObj_0;
							}
						}
						if(item_0.Mode != 'E' || (item_0.Mode == 'E' && item_0.FieldID != "0FAD21E66E03A93E"))
							while (!sr.EndFile)
							{
								item_0 = sr.Read();
								if(item_0.Mode == 'E' && item_0.FieldID == "0FAD21E66E03A93E") break;
							}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Parses the text, finds the ConditionTokenType object under the root, and applies it only
		/// when that object has fields. The root is freed in finally whether or not applying
		/// throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem r_item = sr.RootObject.ReadObject("ConditionTokenType");
					try
					{
						if (r_item != null && r_item.Fields != null && r_item.Fields.Count > 0)
							LoadMod(r_item);
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Applies a partial update: each scalar is overwritten only when its key exists, and
		/// Params is not touched. In Rules and States, only entries with a nonzero StaticObjectID
		/// are used. An existing element with that Static_ObjectID is updated in place; otherwise a
		/// new element is built from the entry, appended, and registered in both ClassCreator
		/// static tables.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null) return;
			ReadItem l_item = null;
			if(sr.Exists("ID")) this.ID = sr.ReadInt64("ID");
			if(sr.Exists("Name")) this.Name_TagID = sr.ReadInt64("Name");
			if(sr.Exists("Description")) this.Description_TagID = sr.ReadInt64("Description");
			if(sr.Exists("OnlyEncounter")) this.OnlyEncounter = sr.ReadBoolean("OnlyEncounter");
			if(sr.Exists("Invisible")) this.Invisible = sr.ReadBoolean("Invisible");
			if(sr.Exists("HasDiscovery")) this.HasDiscovery = sr.ReadBoolean("HasDiscovery");
			l_item = sr.ReadObject("Rules");
			if(l_item != null)
			{
				foreach(var it in l_item.Fields)
				{
					long id = 0;
					if(it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if(id != 0)
					{
						TokenRule tempObj = null;
						// This is a linear search by Static_ObjectID, and the first matching
						// element wins if several share an id.
						foreach(var el in Rules)
						{
							if(el.Static_ObjectID == id)
							{
								tempObj = el;
								break;
							}
						}
						if(tempObj != null)
						{
							tempObj.LoadMod(it.Value);
						}
						else 
						if(sr.Exists("Rules"))
						{
							tempObj = new TokenRule();
							tempObj.LoadMod(it.Value);
							Rules.Add(tempObj);
							if(it.Value.Exists("StaticObjectID"))
							{
								// The new element takes the entry's id, and indexer assignment
								// maps that id to it in both tables, replacing any earlier
								// mapping.
								tempObj.TokenRule_ObjectID = it.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[tempObj.TokenRule_ObjectID] = tempObj;
								ClassCreator.AllStaticObjects[tempObj.TokenRule_ObjectID] = tempObj;
							}
						}
					}
				}
			}
			l_item = sr.ReadObject("States");
			if(l_item != null)
			{
				foreach(var it in l_item.Fields)
				{
					long id = 0;
					if(it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if(id != 0)
					{
						StringValue tempObj = null;
						foreach(var el in States)
						{
							if(el.Static_ObjectID == id)
							{
								tempObj = el;
								break;
							}
						}
						if(tempObj != null)
						{
							tempObj.LoadMod(it.Value);
						}
						else 
						if(sr.Exists("States"))
						{
							tempObj = new StringValue();
							tempObj.LoadMod(it.Value);
							States.Add(tempObj);
							if(it.Value.Exists("StaticObjectID"))
							{
								tempObj.StringValue_ObjectID = it.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[tempObj.StringValue_ObjectID] = tempObj;
								ClassCreator.AllStaticObjects[tempObj.StringValue_ObjectID] = tempObj;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but it dispatches to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem r_item = sr.RootObject.ReadObject("ConditionTokenType");
					try
					{
						if (r_item != null && r_item.Fields != null && r_item.Fields.Count > 0)
							InitMod(r_item);
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Unlike LoadMod, it changes no scalar fields and adds no elements. It forwards each entry
		/// with a static id to the existing element that has that Static_ObjectID and ignores
		/// entries without a match.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null) return;
			ReadItem l_item = null;
			l_item = sr.ReadObject("Rules");
			if(l_item != null)
			{
				foreach(var it in l_item.Fields)
				{
					long id = 0;
					if(it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if(id != 0)
					{
						TokenRule tempObj = null;
						foreach(var el in Rules)
						{
							if(el.Static_ObjectID == id)
							{
								tempObj = el;
								break;
							}
						}
						if(tempObj != null)
						{
							tempObj.InitMod(it.Value);
						}
					}
				}
			}
			l_item = sr.ReadObject("States");
			if(l_item != null)
			{
				foreach(var it in l_item.Fields)
				{
					long id = 0;
					if(it.Value.Exists("StaticObjectID"))
						id = it.Value.ReadInt64("StaticObjectID");
					if(id != 0)
					{
						StringValue tempObj = null;
						foreach(var el in States)
						{
							if(el.Static_ObjectID == id)
							{
								tempObj = el;
								break;
							}
						}
						if(tempObj != null)
						{
							tempObj.InitMod(it.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag_name falls back to the class name, and the text produced by the writer
		/// overload is returned.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "ConditionTokenType";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes a named object with a ClassID field that Deserialize checks, every scalar
		/// including zero and false values, and a child object with Count and indexed entries for
		/// each non-null list. A null list writes no child, and a null element in Rules or States
		/// writes nothing for its index.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "ConditionTokenType";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 6304981671079182696);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("OnlyEncounter", OnlyEncounter);
			if(Params != null)
			{
				sw.WriteObject("Params");
				sw.WriteField("Count", Params.Count);
				for(int i = 0; i < this.Params.Count; i++)
				{
					sw.WriteField("Params["+i+"]", Params[i]);
				}
				sw.WriteEndObject("Params");
			}
			sw.WriteField("Invisible", Invisible);
			sw.WriteField("HasDiscovery", HasDiscovery);
			if(Rules != null)
			{
				sw.WriteObject("Rules");
				sw.WriteField("Count", Rules.Count);
				for(int i = 0; i < this.Rules.Count; i++)
				{
					if(this.Rules[i] != null)
					{
					// A rule with a nonzero TokenRule_ObjectID becomes Rules[i].ObjectID.
					// Otherwise Rules[i].Hash is written, and the full rule follows as a child
					// named Rules[i] only when that hash is not yet in sw.ObjSet.
					if(this.Rules[i].TokenRule_ObjectID != 0)
						sw.WriteField("Rules["+i+"].ObjectID", Rules[i].TokenRule_ObjectID);
					else
					{
						sw.WriteField("Rules["+i+"].Hash", Rules[i].GetHashCode());
						if(!sw.ObjSet.Contains(this.Rules[i].GetHashCode()))
						{
							this.Rules[i].Serialize(sw, "Rules["+i+"]");
							sw.ObjSet.Add(this.Rules[i].GetHashCode());
						}
					}
				}
				}
				sw.WriteEndObject("Rules");
			}
			if(States != null)
			{
				sw.WriteObject("States");
				sw.WriteField("Count", States.Count);
				for(int i = 0; i < this.States.Count; i++)
				{
					if(this.States[i] != null)
					{
					if(this.States[i].StringValue_ObjectID != 0)
						sw.WriteField("States["+i+"].ObjectID", States[i].StringValue_ObjectID);
					else
					{
						sw.WriteField("States["+i+"].Hash", States[i].GetHashCode());
						if(!sw.ObjSet.Contains(this.States[i].GetHashCode()))
						{
							this.States[i].Serialize(sw, "States["+i+"]");
							sw.ObjSet.Add(this.States[i].GetHashCode());
						}
					}
				}
				}
				sw.WriteEndObject("States");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or no non-empty object named tag_name. Otherwise
		/// it returns a new instance, which is filled only when its ClassID field equals the value
		/// Serialize writes; on a mismatch it keeps its constructor defaults.
		/// </summary>
		public static ConditionTokenType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "ConditionTokenType";
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem r_item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (r_item != null && r_item.Fields != null && r_item.Fields.Count > 0)
						{
							ConditionTokenType obj = new ConditionTokenType();
							if(r_item.ReadInt64("ClassID") == 6304981671079182696)
								obj.Deserialize(r_item, isStatic);
							return obj;
						}
					}
					catch (Exception ex)
					{
						throw ex;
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
		/// First replaces all three lists with empty ones, so an absent list comes back empty
		/// rather than null. Scalars are read without an existence check.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Params = new List<int>();
			Rules = new List<TokenRule>();
			States = new List<StringValue>();
			if(sr != null)
			{
				int hashCode = 0;
				long id = 0;
				int l_count = 0;
				ReadItem l_item = null;
				// With isStatic and a StaticObjectID field, the id is kept in
				// ConditionTokenType_ObjectID and added to ClassCreator.AllStaticObjects unless
				// already present. Nested elements receive the same isStatic flag.
				if(sr.Exists("StaticObjectID") & isStatic)
				{
					this.ConditionTokenType_ObjectID = sr.ReadInt64("StaticObjectID");
					if(this.ConditionTokenType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.ConditionTokenType_ObjectID))
					{
						ClassCreator.AllStaticObjects[this.ConditionTokenType_ObjectID] = this;
					}
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				OnlyEncounter = sr.ReadBoolean("OnlyEncounter");
				l_item = sr.ReadObject("Params");
				if(l_item != null)
				{
					l_count = l_item.ReadInt32("Count");
					// The Params child is pre-sized from Count and filled by indexed name; for
					// example, Count 2 reads Params[0] and Params[1].
					Params = new List<int>(new int[l_count]);
					for(int lC_i = 0; lC_i < l_count; lC_i++)
					{
						Params[lC_i] = l_item.ReadInt32("Params["+lC_i+"]");
					}
				}
				Invisible = sr.ReadBoolean("Invisible");
				HasDiscovery = sr.ReadBoolean("HasDiscovery");
				l_item = sr.ReadObject("Rules");
				if(l_item != null)
				{
					l_count = l_item.ReadInt32("Count");
					Rules = new List<TokenRule>(new TokenRule[l_count]);
					for(int lC_i = 0; lC_i < l_count; lC_i++)
					{
						// Each index is resolved as a static ObjectID, or else by Hash against
						// objects already read through the same StringReader. Failing both, the
						// child Rules[i] is deserialised and recorded under its nonzero hash so
						// that later indexes can share it. An index with neither key, or with an
						// unregistered static id, stays null.
						if(l_item.Exists("Rules["+lC_i+"].ObjectID"))
						{
							id = l_item.ReadInt64("Rules["+lC_i+"].ObjectID");
							if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								Rules[lC_i] = (TokenRule)ClassCreator.StaticObjects[id];
						}
						else
						if(l_item.Exists("Rules["+lC_i+"]") || l_item.Exists("Rules["+lC_i+"].Hash"))
						{
							hashCode = l_item.ReadInt32("Rules["+lC_i+"].Hash");
							if(hashCode != 0 && l_item.StringReader.Exists(hashCode))
								Rules[lC_i] = (TokenRule)l_item.StringReader.Objects[hashCode];
							else
							{
								Rules[lC_i] = new TokenRule();
								ReadItem r_item = l_item.ReadObject("Rules["+lC_i+"]");
								Rules[lC_i].Deserialize(r_item, isStatic);
								if(hashCode != 0) l_item.StringReader.Objects[hashCode] = Rules[lC_i];
							}
						}
					}
				}
				l_item = sr.ReadObject("States");
				if(l_item != null)
				{
					l_count = l_item.ReadInt32("Count");
					States = new List<StringValue>(new StringValue[l_count]);
					for(int lC_i = 0; lC_i < l_count; lC_i++)
					{
						if(l_item.Exists("States["+lC_i+"].ObjectID"))
						{
							id = l_item.ReadInt64("States["+lC_i+"].ObjectID");
							if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
								States[lC_i] = (StringValue)ClassCreator.StaticObjects[id];
						}
						else
						if(l_item.Exists("States["+lC_i+"]") || l_item.Exists("States["+lC_i+"].Hash"))
						{
							hashCode = l_item.ReadInt32("States["+lC_i+"].Hash");
							if(hashCode != 0 && l_item.StringReader.Exists(hashCode))
								States[lC_i] = (StringValue)l_item.StringReader.Objects[hashCode];
							else
							{
								States[lC_i] = new StringValue();
								ReadItem r_item = l_item.ReadObject("States["+lC_i+"]");
								States[lC_i].Deserialize(r_item, isStatic);
								if(hashCode != 0) l_item.StringReader.Objects[hashCode] = States[lC_i];
							}
						}
					}
				}
			}
		}

	}
}
