/*
 * Holds one trait group: an ID, tag IDs for its name and description, and an ailment flag. It
 * converts that data to and from five forms: a pack list of dictionaries with cross-references, a
 * fixed-order binary layout, a binary layout that tags each field with hashes and an end offset, a
 * field-ID item stream for the file string saver and loader, and a tagged string form. In every
 * form the writer and its matching reader must cover the same fields; the fixed binary form also
 * depends on their order. State shared by all instances is the static ReadField table and the
 * OnObjectCreated hook. Each instance also keeps Pack_ID and Pack_Num, so that packing it again
 * within one pack run yields a reference instead of a second copy.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class TraitGroup : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Called only from the parameterless constructor, so UnPack, DeserializeObject and
		/// Deserialize trigger it, but the copy constructor used by the Clone methods does not.
		/// </summary>
		public static Action<TraitGroup> OnObjectCreated = null;
		
		
		public override string EditorObjectName { get; set; }
		
		/// <summary>
		/// Index of this object in the pack list it was last packed into; it is meaningful only
		/// while Pack_ID matches the current pack run.
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;
		/// <summary>
		/// Set by Deserialize only when isStatic is true and StaticObjectID is present. When
		/// nonzero and registered in ClassCreator.StaticObjects, Pack writes a reference to it
		/// instead of the fields.
		/// </summary>
		public long TraitGroup_ObjectID = 0;
		public override long Static_ObjectID { get { return TraitGroup_ObjectID; } }
		/// <summary>
		/// Maps a field key to the reader for that field, for the version-safe binary format. It is
		/// shared by all instances and filled once by the static constructor.
		/// </summary>
		private static Dictionary<string, DReadTraitGroupField> ReadField = new Dictionary<string, DReadTraitGroupField>();
		public bool IsAilment;

		private delegate void DReadTraitGroupField(GBufferReader br, TraitGroup obj);

		static TraitGroup()
		{
			// The chained assignment stores one lambda under two keys, the name/type hash and the
			// numeric hash. DeserializeFieldVersionSafe can therefore match either key written for
			// the field. Each lambda must read the same type that SerializeBinVersionSafe writes
			// for its field.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("IsAilment", "bool")] = ReadField[Utils.GetHash(8646269021282634657L, 3L)] = (br, obj) => { obj.IsAilment = br.ReadBool(); };
		}
		
		public TraitGroup() : base()
		{
			if (OnObjectCreated != null) OnObjectCreated.Invoke(this);
		}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
			
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~TraitGroup()
		{
		}

		/// <summary>
		/// Copies only ID and IsAilment onto this instance; a null source leaves it unchanged.
		/// </summary>
		public void CopyFrom(TraitGroup obj)
		{
			if (obj == null) return;
			ID = obj.ID;
			IsAilment = obj.IsAilment;
		}

		/// <summary>
		/// The clone gets a fresh ID from Uin.NewUIN, so it has its own identity, while the tag IDs
		/// and the flag are copied. Pack_ID, Pack_Num and TraitGroup_ObjectID start at 0. A null
		/// source yields an instance with only base-constructor defaults.
		/// </summary>
		public TraitGroup(TraitGroup obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN; // ВАЖНО
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			IsAilment = obj.IsAilment;
		}

		public override void Clear()
		{
			IsAilment = false;
			base.Clear();
		}

		public TraitGroup Clone() { return new TraitGroup(this); }
		public object CloneObject() { return new TraitGroup(this); }
		public Asset CloneParent() { return new TraitGroup(this); }

		/// <summary>
		/// A fresh pack ID ensures that no earlier Pack_ID matches, so this object and everything
		/// it references are written anew into the new list.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> new_list = new List<Dictionary<string, object>>();
			long packID = ClassCreator.NewPackID();
			Pack(new_list, packID);
			return new_list;
		}

		/// <summary>
		/// Returns a reference string "ClassName#n" in one of three ways. A registered static
		/// object gives "#StaticID". An object already packed in this run gives "#Pack_Num".
		/// Otherwise a new dictionary is appended and its index is used. Pack_ID and Pack_Num are
		/// set before any field is written, so a cycle back to this object resolves to the same
		/// index. The long fields are stored as strings, Name and Description are written only when
		/// those properties are non-null, and IsAilment is written only when true.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return className + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID) return className + "#" + Pack_Num;
			Dictionary<string, object> newobj = new Dictionary<string, object>();
			int packnum = Global.AddItem(packList, newobj);
			Pack_ID = packID;
			Pack_Num = packnum;
			newobj["Pack_Num"] = packnum;
			newobj["ID"] = ID.ToString();
			if (Name != null) newobj["Name"] = Name_TagID.ToString();
			if (Description != null) newobj["Description"] = Description_TagID.ToString();
			if (IsAilment != false) newobj["IsAilment"] = IsAilment;
			return className + "#" + packnum;
		}

		/// <summary>
		/// Returns null for a null or empty list or a null first entry. Otherwise it expects the
		/// root at index 0 and shares one memo table across the whole unpack.
		/// </summary>
		public static TraitGroup UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> unpackedObjects = new Dictionary<int, object>();
				return (TraitGroup)UnPack(packList, 0, unpackedObjects);
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit set above the low 32 is treated as a static object ID, and an
			// unregistered one yields null. A smaller id is a pack index: for example, id 3 gives
			// pack_num 3, while 1L << 32 goes to the static lookup.
			if((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) {  return ClassCreator.StaticObjects[id]; }
				return null;
			}
			int pack_num = (int)id;
			object tmpobj;
			if (objList.TryGetValue(pack_num, out tmpobj)) return tmpobj;
			// An index past the end of the list gives null rather than throwing.
			if (pack_num >= packList.Count) return null;
			Dictionary<string, object> objitem = packList[pack_num];
			TraitGroup obj = new TraitGroup();
			// The object is recorded before its fields are filled, so any reference back to this
			// index returns this same instance. A key missing from the dictionary leaves the
			// default value.
			objList[pack_num] = obj;
			if (objitem.TryGetValue("Pack_Num", out tmpobj)) obj.Pack_Num = Convert.ToInt32(tmpobj);
			if (objitem.TryGetValue("ID", out tmpobj)) obj.ID = Convert.ToInt64(tmpobj);
			if (objitem.TryGetValue("Name", out tmpobj)) obj.Name_TagID = Convert.ToInt64(tmpobj);
			if (objitem.TryGetValue("Description", out tmpobj)) obj.Description_TagID = Convert.ToInt64(tmpobj);
			if (objitem.TryGetValue("IsAilment", out tmpobj)) obj.IsAilment = Convert.ToBoolean(tmpobj);
			return obj;
		}

		
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw); return Utils.CompressData(bw.ToArray()); }
		}

		/// <summary>
		/// Writes the class name, then ID, Name_TagID, Description_TagID and IsAilment in this
		/// fixed order. DeserializeBin(GBufferReader) reads the fields in the same order without
		/// the name, which is why the byte[] overloads call ReadString first.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("TraitGroup");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(IsAilment);
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Layout: the class name, a field count of 4, then one block per field holding the numeric
		/// hash, the name/type hash, an int end offset and the value. The count must equal the
		/// number of blocks written below.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("TraitGroup");
			bw.Write(4);
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			// Writing ptr only reserves the int slot. After the value is written, the slot is
			// overwritten with the end position and the writer returns there, so a reader can skip
			// a field it does not recognise.
			bw.Write(Utils.GetHash("ID", "long")); int ptr = bw.Position; bw.Write(ptr);
			bw.Write(ID);
			int endptr = bw.Position; bw.Position = ptr; bw.Write(endptr); bw.Position = endptr;
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long")); ptr = bw.Position; bw.Write(ptr);
			bw.Write(Name_TagID);
			endptr = bw.Position; bw.Position = ptr; bw.Write(endptr); bw.Position = endptr;
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long")); ptr = bw.Position; bw.Write(ptr);
			bw.Write(Description_TagID);
			endptr = bw.Position; bw.Position = ptr; bw.Write(endptr); bw.Position = endptr;
			bw.Write(Utils.GetHash(8646269021282634657L, 3L));
			bw.Write(Utils.GetHash("IsAilment", "bool")); ptr = bw.Position; bw.Write(ptr);
			bw.Write(IsAilment);
			endptr = bw.Position; bw.Position = ptr; bw.Write(endptr); bw.Position = endptr;
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads the four values with no framing, so the input must come from SerializeBin in the
		/// same field order, with the class name already consumed.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			IsAilment = br.ReadBool();
		}

		public static TraitGroup DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				return DeserializeObject(br);
			}
		}

		public static TraitGroup DeserializeObject(GBufferReader br)
		{
			TraitGroup obj = new TraitGroup();
			obj.DeserializeBin(br);
			return obj;
		}

		
		/// <summary>
		/// Reads the field count, then that many field blocks. On any exception it logs the message
		/// and returns false; fields assigned before the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int fieldsCount = br.ReadInt32();
				for(int i = 0; i < fieldsCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			} catch(Exception e)
			{
				result = false;
				Error.AddError(e.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Looks up the numeric hash first, then the name/type hash, logging an error when the
		/// first lookup misses. If both miss, it jumps to the stored end offset, so unknown fields
		/// are skipped and the next block can still be read.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int nextFieldPosBuf = br.ReadInt32();
			if(ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID TraitGroup." + hashName + " not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(hashName))
				{
					ReadField[hashName](br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName TraitGroup." + hashName + " not found. Goto next field.", "");
					br.Position = nextFieldPosBuf;
				}
			}
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static TraitGroup DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static TraitGroup DeserializeObjectVersionSafe(GBufferReader br)
		{
			TraitGroup obj = new TraitGroup();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Counts the items Save writes: one for the object header, one for each field that is
		/// nonzero or true, and one for the end item. For example, a nonzero ID and Description
		/// with Name_TagID 0 and IsAilment false add 2 + 2 = 4.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			if (IsAilment != false) pc.IncMax(1);
			pc.MaxValue++;
		}

		/// <summary>
		/// Builds the whole item stream in memory and writes the file once at the end; SaveStr
		/// instead hands the file name to the saver. The object hash is the unsigned GetHashCode as
		/// a decimal string.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] resData = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "TraitGroup", "1F936AC2D901B0E5", ((uint)GetHashCode()).ToString(), "");
				resData = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, resData);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "TraitGroup", "1F936AC2D901B0E5", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Fields equal to 0 or false are not written, so a later Load leaves them at the value the
		/// loading instance already has. Class and field IDs are added to the header only when
		/// objID is non-empty.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1F936AC2D901B0E5", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			if (IsAilment != false) fs.Write(new FSItem('P') { Name = "IsAilment", FieldType = "Bool", FieldID = "77FDB7DD6E040BA1", Value = IsAilment.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
		}

		/// <summary>
		/// Reads items until an end item or the end of the file. Each item is dispatched on
		/// FieldID, and items with unknown IDs are ignored. When an item has the expected type, its
		/// value is assigned. When the type differs, items are skipped up to the end item with the
		/// same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile) {
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID) {
				case "357FA9A67F0609F1": {
					{
						if (item.FieldType == "Long") {
							if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") continue;
							ID = item.AsLong();
						} else {
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "357FA9A67F0609F1"))
							{
								do {
									item = sr.Read();
									if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
								} while (!sr.EndFile);
							}
						}
					}
					break;
				}
				case "6F7FA9A2B20607D9": {
					{
						if (item.FieldType == "Long") {
							if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") continue;
							Name_TagID = item.AsLong();
						} else {
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6F7FA9A2B20607D9"))
							{
								do {
									item = sr.Read();
									if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
								} while (!sr.EndFile);
							}
						}
					}
					break;
				}
				case "17976768E706B668": {
					{
						if (item.FieldType == "Long") {
							if (item.Mode == 'E' && item.FieldID == "17976768E706B668") continue;
							Description_TagID = item.AsLong();
						} else {
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "17976768E706B668"))
							{
								do {
									item = sr.Read();
									if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
								} while (!sr.EndFile);
							}
						}
					}
					break;
				}
				case "77FDB7DD6E040BA1": {
					{
						if (item.FieldType == "Bool") {
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "77FDB7DD6E040BA1")) IsAilment = item.AsBool();
						} else {
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "77FDB7DD6E040BA1"))
							{
								do {
									item = sr.Read();
									if (item.Mode == 'E' && item.FieldID == "77FDB7DD6E040BA1") break;
								} while (!sr.EndFile);
							}
						}
					}
					break;
				}
				}
			}
		}

		/// <summary>
		/// Parses the text and applies the "TraitGroup" object only when it has at least one field.
		/// The finally block frees RootObject whether or not applying throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var root = sr.RootObject.ReadObject("TraitGroup");
					try {
					if ((root != null) && (root.Fields != null) && (root.Fields.Count > 0))
						LoadMod(root);
					} catch (Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
		}

		/// <summary>
		/// Only keys present in the data overwrite fields, so partial mod data keeps the current
		/// values of the rest.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("IsAilment")) IsAilment = sr.ReadBoolean("IsAilment");
		}

		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var root = sr.RootObject.ReadObject("TraitGroup");
					try {
					if ((root != null) && (root.Fields != null) && (root.Fields.Count > 0))
						InitMod(root);
					} catch (Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
		}

		public override void InitMod(ReadItem sr)
		{
		}

		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "TraitGroup";
			using (GStringWriter sw = new GStringWriter()) { Serialize(sw, tag_name); return sw.ToString(); }
		}

		/// <summary>
		/// Replaces an empty tag_name with the class name and creates a writer when sw is null. The
		/// ClassID value written here is the one the static Deserialize compares before filling an
		/// instance.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "TraitGroup";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 2275279621849198821L);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("IsAilment", IsAilment, false);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root object, no tagged object or no fields. When ClassID
		/// does not match, it returns a new instance whose fields are left unfilled.
		/// </summary>
		public static TraitGroup Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "TraitGroup";
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var root = sr.RootObject.ReadObject(tag_name);
					try {
					if ((root != null) && (root.Fields != null) && (root.Fields.Count > 0)) {
						TraitGroup asset = new TraitGroup();
						if (root.ReadInt64("ClassID") == 2275279621849198821) asset.Deserialize(root, isStatic);
						return asset;
					} else return null;
					} catch (Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike LoadMod, this reads all four keys without checking Exists. A nonzero static ID is
		/// registered in AllStaticObjects only if no object holds it yet, so the first instance
		/// registered under an ID stays.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr == null) return;
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				TraitGroup_ObjectID = sr.ReadInt64("StaticObjectID");
				if (TraitGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TraitGroup_ObjectID))
					ClassCreator.AllStaticObjects[TraitGroup_ObjectID] = this;
			}
			ID = sr.ReadInt64("ID");
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
			IsAilment = sr.ReadBoolean("IsAilment");
		}
	}
}
