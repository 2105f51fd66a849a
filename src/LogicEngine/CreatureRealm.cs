/*
 * Defines CreatureRealm, an Asset carrying three long values (ID, Name_TagID and
 * Description_TagID) that can be cloned and moved in and out of several formats: a packed list of
 * dictionaries, a fixed-order binary stream, a tagged binary stream that tolerates field changes,
 * a line-item file read through FileStringLoader, and a tagged text form read through
 * GStringReader. Each format pairs a writer with a reader that must agree on field order or field
 * keys. Packing and unpacking share per-session state through Pack_ID and Pack_Num, so an object
 * that is reached twice is stored once and then referred to by index. Static objects registered in
 * ClassCreator are written as references rather than copied.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
	public class CreaturePackRoll
	{
		/// <summary>
		/// Builds a new empty list on every call, so callers never share or see each other's
		/// changes.
		/// </summary>
		public List<CreatureType> GetCreatures()
		{
			return new List<CreatureType>();
		}
	}
	public class CreatureRealm : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor; the copy constructor does not chain to it,
		/// so clones do not fire this hook.
		/// </summary>
		public static Action<CreatureRealm> OnObjectCreated;
		/// <summary>
		/// Index of this object's entry in the pack list, valid only while Pack_ID matches the
		/// current pack session.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Marks the pack session that last wrote this object, letting Pack spot a second visit in
		/// the same session.
		/// </summary>
		public long Pack_ID;
		public long CreatureRealm_ObjectID;
		public override string ToString()
		{
			return EditorObjectName ?? "";
		}
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Nonzero only after Deserialize has read a StaticObjectID with isStatic set; Pack uses it
		/// to decide whether to write a reference instead of a copy.
		/// </summary>
		public override long Static_ObjectID { get { return CreatureRealm_ObjectID; } }
		public CreatureRealm()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~CreatureRealm()
		{
		}
		/// <summary>
		/// Copies only ID and keeps this object's name and description tags, unlike the copy
		/// constructor, which copies the tags and assigns a fresh ID.
		/// </summary>
		public void CopyFrom(CreatureRealm obj)
		{
			if (obj == null)
				return;
			this.ID = obj.ID;
		}
		public CreatureRealm(CreatureRealm obj)
		{
			if (obj == null)
				return;
			// The clone gets a new identifier from Uin.NewUIN, so it does not share its source's
			// ID.
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
		}

		public override void Clear()
		{
			base.Clear();
		}
		public CreatureRealm Clone()
		{
			return new CreatureRealm(this);
		}
		public object CloneObject()
		{
			return new CreatureRealm(this);
		}
		public Asset CloneParent()
		{
			return new CreatureRealm(this);
		}
		public override List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// The current tick count serves as the session stamp; objects whose Pack_ID equals it
			// are treated as already written during this call.
			var packID = DateTime.Now.Ticks;
			this.Pack(packList, packID);
			return packList;
		}
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			// GetType is not virtual, so this gives the runtime type name even though it is called
			// through base.
			var type = base.GetType().Name;
			// .. Is StaticObject?
			if (Static_ObjectID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				// A registered static object is written only as "type#staticID" and adds no
				// dictionary entry.
				return type + '#' + this.Static_ObjectID.ToString();
			}
			else
			// .. Is PackedObject?
			if (this.Pack_ID == packID)
			{
				// Already packed in this session, so only a back-reference to its existing index
				// is returned, which keeps shared or cyclic references to a single entry.
				return type + '#' + this.Pack_Num.ToString();
			}
			var dc = new Dictionary<string, object>();
			var num = LogicEngine.Global.AddItem<Dictionary<string, object>>(packList, dc);
			// The session stamp and index are set before the fields are written, so any re-entry
			// during packing finds the object already marked.
			this.Pack_ID = packID;
			this.Pack_Num = num;
			dc["Pack_Num"] = num;
			dc["ID"] = this.ID.ToString();
			// The presence check is on Name, but the value stored is the tag ID, written as a
			// string.
			if (this.Name != null) dc["Name"] = this.Name_TagID.ToString();
			if (this.Description != null) dc["Description"] = this.Description_TagID.ToString();
			return type + '#' + num.ToString();
		}
		public static CreatureRealm UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Expects the root object at index 0, where PackObject's first Pack call places its
			// entry.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (CreatureRealm)CreatureRealm.UnPack(packList, 0, objList);
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// A nonzero upper half marks a static-object ID; for example, id 5 has upper half 0
			// and is read as list index 5.
			var isStaticID = id >> 32;
			if (isStaticID != 0)
			{
				if (LogicEngine.ClassCreator.StaticObjects.ContainsKey(id))
				{
					return LogicEngine.ClassCreator.StaticObjects[id];
				}
				// Static IDs that are not registered resolve to null, not to a new object.
				return null;
			}
			var num = (int)id;
			object obj;
			// Objects already built in this unpack pass are returned again, so the same index
			// always yields the same instance.
			if (objList.TryGetValue(num, out obj))
				return obj;
			if (num < packList.Count)
			{
				var src = packList[num];
				var dst = new CreatureRealm();
				// Registered in objList before any field is read, so references that lead back to
				// this index while it is being filled get this instance.
				objList[num] = dst;
				// Keys missing from the dictionary leave the defaults from the parameterless
				// constructor in place.
				if (src.TryGetValue("Pack_Num", out obj)) dst.Pack_Num = Convert.ToInt32(obj);
				if (src.TryGetValue("ID", out obj)) dst.ID = Convert.ToInt64(obj);
				if (src.TryGetValue("Name", out obj)) dst.Name_TagID = Convert.ToInt64(obj);
				if (src.TryGetValue("Description", out obj)) dst.Description_TagID = Convert.ToInt64(obj);
				return dst;
			}
			return null;
		}
		public override void SerializeToBinFile(string fileName)
		{
			var data = SerializeBin();
			File.WriteAllBytes(fileName, data);
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			var data = SerializeBin();
			File.WriteAllBytes(fileName, Utils.CompressData(data));
		}
		public override byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBin(GBufferWriter bw)
		{
			// The class name comes first; the byte-array readers skip it with ReadString before
			// DeserializeBin(GBufferReader) reads the three longs in the same order.
			bw.Write("CreatureRealm");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
		}
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			var data = SerializeBinVersionSafe();
			File.WriteAllBytes(fileName, data);
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			var data = SerializeBinVersionSafe();
			File.WriteAllBytes(fileName, Utils.CompressData(data));
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("CreatureRealm");
			// Format version written after the class name.
			bw.Write(3); //! Пакуем версию выходных данных -> 3
			bw.Write(Utils.GetHash(3854986338613201393, 8)); //! Пакуем HashID
			bw.Write(Utils.GetHash("ID", "long"));
			// Each field is written as id hash, name hash, a slot holding the current position,
			// then the value; the slot is then rewritten with the end position and the writer
			// moves back to the end. So a slot at position p ends up holding the position just
			// past that field's value.
			var pos_1 = bw.Position;
			bw.Write(pos_1);
			bw.Write(this.ID);
			var pos_2 = bw.Position;
			bw.Position = pos_1;
			bw.Write(pos_2);
			bw.Position = pos_2;
			bw.Write(Utils.GetHash(8034326776488789977, 8)); //! Пакуем HashID
			bw.Write(Utils.GetHash("Name", "long"));
			pos_1 = bw.Position;
			bw.Write(pos_1);
			bw.Write(this.Name_TagID);
			pos_2 = bw.Position;
			bw.Position = pos_1;
			bw.Write(pos_2);
			bw.Position = pos_2;
			bw.Write(Utils.GetHash(1699941084605888104, 8)); //! Пакуем HashID
			bw.Write(Utils.GetHash("Description", "long"));
			pos_1 = bw.Position;
			bw.Write(pos_1);
			bw.Write(this.Description_TagID);
			pos_2 = bw.Position;
			bw.Position = pos_1;
			bw.Write(pos_2);
			bw.Position = pos_2;
		}
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				this.DeserializeBin(data);
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				this.DeserializeBin(Utils.DecompressData(data));
			}
		}
		public override void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				this.DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				this.DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads with no tags or checks, so the order here must match SerializeBin(GBufferWriter)
		/// exactly.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
		}
		public static CreatureRealm DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static CreatureRealm DeserializeObject(GBufferReader br)
		{
			var resObj = new CreatureRealm();
			resObj.DeserializeBin(br);
			return resObj;
		}
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var res = true;
			try
			{
				// Reads the field count before the field records; each record is then handled by
				// DeserializeFieldVersionSafe, and any exception ends the loop, is logged, and
				// makes the result false.
				var fieldsCount = br.ReadInt32();
				for (int i = 0; i < fieldsCount; i++)
				{
					this.DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				res = false;
				Error.AddError(ex.Message);
			}
			return res;
		}
		delegate void DReadCreatureRealmField(GBufferReader br, CreatureRealm obj);
		/// <summary>
		/// Filled once by the static constructor before first use; each field reader is stored
		/// under two keys, the hash of name and type and the hash of the field's numeric ID, so a
		/// field can be matched by either.
		/// </summary>
		static Dictionary<string, DReadCreatureRealmField> ReadField;
		static CreatureRealm()
		{
			ReadField = new Dictionary<string, DReadCreatureRealmField>();
			// Every field here is a long, so each handler reads one Int64 into its property.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) => { obj.ID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
		}
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// The first string is looked up first, then the second; a field matched by neither is
			// logged and skipped by moving the reader to the stored position, so unknown fields do
			// not stop the read.
			var fieldHash12 = br.ReadString();
			var fieldHash62 = br.ReadString();
			var fieldLength = br.ReadInt32();
			if (ReadField.ContainsKey(fieldHash12))
			{
				ReadField[fieldHash12](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID CreatureRealm." + fieldHash62 + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(fieldHash62))
			{
				ReadField[fieldHash62](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName CreatureRealm." + fieldHash62 + " not found. Goto next field.");
			br.Position = fieldLength;
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				DeserializeBinVersionSafe(Utils.DecompressData(data));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				var data = File.ReadAllBytes(fileName);
				DeserializeBinVersionSafe(data);
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				// Skips the leading class-name string, as the other byte-array readers do.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static CreatureRealm DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static CreatureRealm DeserializeObjectVersionSafe(GBufferReader br)
		{
			var resObj = new CreatureRealm();
			resObj.DeserializeBinVersionSafe(br);
			return resObj;
		}
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// One step for the object header and one for its end item, plus one per nonzero field,
			// matching Save, which writes only nonzero fields. With ID and Name set and
			// Description zero, MaxValue grows by 2 and IncMax is called twice.
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (var fs = new FileStringSaver(prg))
			{
				// Writes into memory first and then to the file; the hash is the unsigned form of
				// GetHashCode.
				this.Save(fs, "CreatureRealm", "07CD4B8E0701C3D3", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			// Here the saver is given the file name directly instead of a byte array being written
			// afterward.
			using (var fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "CreatureRealm", "07CD4B8E0701C3D3", ((uint)GetHashCode()).ToString(), "");
			}
		}
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A nonempty objID writes a header with class metadata; an empty one writes a header
			// with only name, key and hash.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "07CD4B8E0701C3D3", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Zero-valued fields are left out, so on load they stay at whatever value the object
			// already had.
			if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					this.Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
				{
					this.Load(fs);
				}
			}
		}
		public override void Load(FileStringLoader sr)
		{
			// Reads items until the first end item or the end of input; the switch keys are the
			// FieldIDs written by Save, and items with any other FieldID are passed over.
			while (!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E')
					break;
				switch (item.FieldID)
				{
					case "357FA9A67F0609F1":
						var prop_1 = item;
						// Only an item typed "Long" is assigned; any other type makes the loop
						// skip ahead to the end item with the same FieldID.
						if (item.FieldType == "Long")
						{
							if (prop_1.Mode == 'E' && prop_1.FieldID == "357FA9A67F0609F1")
								break;
							this.ID = prop_1.AsLong();
							break;
						}
						else if (prop_1.Mode != 'E' || (prop_1.Mode == 'E' && prop_1.FieldID != "357FA9A67F0609F1"))
						{
							do
							{
								prop_1 = sr.Read();
								if (prop_1.Mode == 'E' && prop_1.FieldID == "357FA9A67F0609F1")
									break;
							}
							while (!sr.EndFile);
						}
						break;
					case "6F7FA9A2B20607D9":
						var prop_2 = item;
						if (item.FieldType == "Long")
						{
							if (prop_2.Mode == 'E' && prop_2.FieldID == "6F7FA9A2B20607D9")
								break;
							this.Name_TagID = prop_2.AsLong();
							break;
						}
						else if (prop_2.Mode != 'E' || (prop_2.Mode == 'E' && prop_2.FieldID != "6F7FA9A2B20607D9"))
						{
							do
							{
								prop_2 = sr.Read();
								if (prop_2.Mode == 'E' && prop_2.FieldID == "6F7FA9A2B20607D9")
									break;
							}
							while (!sr.EndFile);
						}
						break;
					case "17976768E706B668":
						var prop_3 = item;
						if (item.FieldType == "Long")
						{
							if (!(prop_3.Mode == 'E' && prop_3.FieldID == "17976768E706B668"))
								this.Description_TagID = prop_3.AsLong();
						}
						else if (prop_3.Mode != 'E' || (prop_3.Mode == 'E' && prop_3.FieldID != "17976768E706B668"))
						{
							do
							{
								prop_3 = sr.Read();
								if (prop_3.Mode == 'E' && prop_3.FieldID == "17976768E706B668")
									break;
							}
							while (!sr.EndFile);
						}
						break;
				}
			}
		}
		public override void LoadMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject("CreatureRealm");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							this.LoadMod(item);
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
		}
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			// Only keys present in the data are overwritten, so LoadMod can apply a partial change
			// on top of existing values.
			if (sr.Exists("ID")) { ID = sr.ReadInt64("ID"); }
			if (sr.Exists("Name")) { Name_TagID = sr.ReadInt64("Name"); }
			if (sr.Exists("Description")) { Description_TagID = sr.ReadInt64("Description"); }
		}
		public override void InitMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject("CreatureRealm");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							this.InitMod(item);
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
		}
		public override void InitMod(ReadItem sr)
		{
		}
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to the class name; the same fallback is used by
			// Deserialize, so default-tagged text round-trips.
			if (tag_name == "") tag_name = "CreatureRealm";
			using (var sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "CreatureRealm";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// This decimal ClassID equals the hex constant that Deserialize checks and the class
			// ID string used by Save.
			sw.WriteField("ClassID", 562188601866175443);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteEndObject(tag_name);
		}
		public static CreatureRealm Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "CreatureRealm";
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							var res = new CreatureRealm();
							var cid = item.ReadInt64("ClassID");
							// When the ClassID does not match, a new object with default values is
							// still returned, not null.
							if (cid == 0x07CD4B8E0701C3D3)
								res.Deserialize(item, isStatic);
							return res;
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
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null)
			{
				// A static ID is taken only when the caller asks for static loading; the first
				// object seen with a given nonzero ID stays registered in AllStaticObjects, and
				// later ones do not replace it.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					this.CreatureRealm_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.CreatureRealm_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CreatureRealm_ObjectID))
						ClassCreator.AllStaticObjects[CreatureRealm_ObjectID] = this;
				}
				// All three values are read whether or not their keys exist, unlike
				// LoadMod(ReadItem), which checks each key first.
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
			}
		}
	}
}
