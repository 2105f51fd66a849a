/*
 * Holds an integer Value next to the ID and the name and description tag IDs it inherits from
 * StoryMarker, and carries these four fields through several storage formats: packed dictionary
 * lists (Pack/UnPack), fixed-order binary, self-describing binary whose fields can be skipped by
 * offset, line-item files written by FileStringSaver and read by FileStringLoader, and tagged text
 * through GStringWriter and GStringReader. Each format has a paired writer and reader that must
 * agree on field order or keys. The static ReadField table is filled once by the type initializer
 * and shared by every instance during field-by-field binary reads. Pack and UnPack share state
 * through Pack_ID and Pack_Num and through the caller's objList, so repeated references resolve to
 * one entry or one instance.
 */
using System.Collections.Generic;

namespace LogicEngine
{
	public class ValueMarker : StoryMarker, IPackable, IClonable
	{
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID => ValueMarker_ObjectID;
		public int Pack_Num;
		/// <summary>
		/// Pack_ID and Pack_Num record the last pack pass this object joined and its index in that
		/// pass's list, so a second Pack call in the same pass returns a reference instead of a new
		/// entry.
		/// </summary>
		public long Pack_ID = 0L;
		public long ValueMarker_ObjectID = 0L;
		private delegate void DReadValueMarkerField(GBufferReader br, ValueMarker obj);
		/// <summary>
		/// Maps a field key to the action that reads that field's payload;
		/// DeserializeFieldVersionSafe looks fields up here.
		/// </summary>
		private static Dictionary<string, DReadValueMarkerField> ReadField = new Dictionary<string, DReadValueMarkerField>();
		public int Value;

		public static System.Action<ValueMarker> OnObjectCreated;

		static ValueMarker()
		{
			// Each reader is stored under two keys, the numeric-seed hash and the name/type hash,
			// because SerializeBinVersionSafe writes both and DeserializeFieldVersionSafe tries
			// them in that order.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = delegate(GBufferReader br, ValueMarker obj)
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = delegate(GBufferReader br, ValueMarker obj)
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = delegate(GBufferReader br, ValueMarker obj)
			{
				obj.Description_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(6492277578773216709L, 1L)] = delegate(GBufferReader br, ValueMarker obj)
			{
				obj.Value = br.ReadInt32();
			};
		}

		public ValueMarker() : base()
		{
			// Subscribers see the object before any fields are loaded, since every deserializer
			// here calls this constructor first and fills fields afterward.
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

		~ValueMarker()
		{
		}

		/// <summary>
		/// Copies only ID and Value onto this instance; a null source leaves it unchanged.
		/// </summary>
		public void CopyFrom(ValueMarker obj)
		{
			if (obj == null)
				return;
			ID = obj.ID;
			Value = obj.Value;
		}

		/// <summary>
		/// Gives the copy a fresh ID from Uin.NewUIN rather than the source's, so clones never
		/// share an ID. With a null source every field keeps its default. Unlike the parameterless
		/// constructor, this one does not raise OnObjectCreated.
		/// </summary>
		public ValueMarker(ValueMarker obj)
		{
			if (obj == null)
				return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			Value = obj.Value;
		}

		public override void Clear()
		{
			Value = 0;
			base.Clear();
		}

		/// <summary>
		/// Clone, CloneObject and CloneParent all go through the copy constructor and differ only
		/// in their return type.
		/// </summary>
		public ValueMarker Clone()
		{
			return new ValueMarker(this);
		}

		public object CloneObject()
		{
			return new ValueMarker(this);
		}

		public StoryMarker CloneParent()
		{
			return new ValueMarker(this);
		}

		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			// The current tick count serves as the pack-pass ID, so a Pack_ID left over from an
			// earlier pass no longer matches and the object is packed again.
			long ticks = System.DateTime.Now.Ticks;
			Pack(list, ticks);
			return list;
		}

		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string typeName = this.GetType().Name;
			// An object with a non-zero static ID that is registered in StaticObjects is written
			// only as "TypeName#staticID", with no entry of its own.
			if (Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return typeName + "#" + Static_ObjectID;
			}
			// Already packed in this pass: return the existing reference, which also keeps shared
			// or cyclic references from being packed twice.
			if (Pack_ID == packID) {
				return typeName + "#" + Pack_Num;
			}
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			// The index returned by Global.AddItem becomes both the reference number and the
			// stored Pack_Num; it is recorded before any field is written.
			int num = Global.AddItem<Dictionary<string, object>>(packList, dictionary);
			Pack_ID = packID;
			Pack_Num = num;
			dictionary["Pack_Num"] = num;
			// Longs are stored as strings; UnPack turns them back with Convert.ToInt64.
			dictionary["ID"] = ID.ToString();
			if (Name != null) {
				dictionary["Name"] = Name_TagID.ToString();
			}
			if (Description != null) {
				dictionary["Description"] = Description_TagID.ToString();
			}
			// A zero Value is left out and comes back as the default 0 in UnPack, so the round
			// trip is unchanged.
			if (Value != 0) {
				dictionary["Value"] = Value;
			}
			return typeName + "#" + num;
		}

		public static ValueMarker UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Null or empty input, or a null first entry, yields null; otherwise entry 0 is read
			// as the root.
			if (packList != null && packList.Count > 0 && packList[0] != null) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (ValueMarker)UnPack(packList, 0L, objList);
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit set in its upper 32 bits is treated as a static object ID; if it
			// isn't registered the method returns null. A smaller id is an index into packList.
			if ((id >> 32) != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
			}
			else {
				int num = (int)id;
				// A cached instance is returned first, so an entry referenced several times maps
				// to one object.
				if (objList.TryGetValue(num, out object value)) {
					return value;
				}
				if (num < packList.Count) {
					Dictionary<string, object> dictionary = packList[num];
					ValueMarker valueMarker = new ValueMarker();
					// Caching the new instance before its fields are read means a reference back
					// to this entry made while reading it gets this same instance.
					objList[num] = valueMarker;
					if (dictionary.TryGetValue("Pack_Num", out value)) {
						valueMarker.Pack_Num = System.Convert.ToInt32(value);
					}
					if (dictionary.TryGetValue("ID", out value)) {
						valueMarker.ID = System.Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Name", out value)) {
						valueMarker.Name_TagID = System.Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Description", out value)) {
						valueMarker.Description_TagID = System.Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Value", out value)) {
						valueMarker.Value = System.Convert.ToInt32(value);
					}
					return valueMarker;
				}
			}
			return null;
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
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Fixed layout with no field tags: type name, then ID, Name_TagID and Description_TagID as
		/// longs, then Value as an int. DeserializeBin must read the same order.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write(typeof(ValueMarker).Name);
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(Value);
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
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes the type name and a field count of 4, then for each field a numeric-seed hash
		/// key, a name/type hash key, an int end offset, and the value.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			int currPos;
			int lastPos;
			bw.Write(typeof(ValueMarker).Name);
			bw.Write(4);
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// Writes the current position as a placeholder, writes the field, then moves back and
			// overwrites the placeholder with the field's end position. For example, a placeholder
			// at 100 and a field ending at 112 leave 112 stored at 100, which a reader uses to
			// jump past a field it doesn't know.
			currPos = bw.Position;
			bw.Write(currPos);
			bw.Write(ID);
			lastPos = bw.Position;
			bw.Position = currPos;
			bw.Write(lastPos);
			bw.Position = lastPos;
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			currPos = bw.Position;
			bw.Write(currPos);
			bw.Write(Name_TagID);
			lastPos = bw.Position;
			bw.Position = currPos;
			bw.Write(lastPos);
			bw.Position = lastPos;
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));
			currPos = bw.Position;
			bw.Write(currPos);
			bw.Write(Description_TagID);
			lastPos = bw.Position;
			bw.Position = currPos;
			bw.Write(lastPos);
			bw.Position = lastPos;
			bw.Write(Utils.GetHash(6492277578773216709L, 1L));
			bw.Write(Utils.GetHash("Value", "int"));
			currPos = bw.Position;
			bw.Write(currPos);
			bw.Write(Value);
			lastPos = bw.Position;
			bw.Position = currPos;
			bw.Write(lastPos);
			bw.Position = lastPos;
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file leaves the object unchanged and reports nothing; the other file
			// loaders below do the same.
			if (System.IO.File.Exists(fileName)) {
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
				return;
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
				return;
			}
		}
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads the four fields in the order SerializeBin writes them after the type name, so the
		/// reader must already be positioned at ID.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			Value = br.ReadInt32();
		}
		public static ValueMarker DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) {
				return DeserializeObject(br);
			}
		}
		public static ValueMarker DeserializeObject(GBufferReader br)
		{
			ValueMarker obj = new ValueMarker();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Expects the reader at the field count. An exception stops the loop, is logged through
		/// Error.AddError and makes the result false; fields read before the failure keep their new
		/// values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try {
				int num = br.ReadInt32();
				for (int i = 0; i < num; i++) {
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (System.Exception ex) {
				res = false;
				Error.AddError(ex.Message, "");
			}
			return res;
		}
		/// <summary>
		/// Reads the two hash keys and the end offset, then tries the first key and then the second
		/// in ReadField. If neither matches, it logs and seeks to the end offset, skipping the
		/// unknown payload.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string key = br.ReadString();
			string text = br.ReadString();
			int position = br.ReadInt32();
			if (ReadField.ContainsKey(key)) {
				ReadField[key](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID ValueMarker." + text + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(text)) {
				ReadField[text](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName ValueMarker." + text + " not found. Goto next field.", "");
			br.Position = position;
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
				return;
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName)) {
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
				return;
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBinVersionSafe(br);
			}
		}
		public static ValueMarker DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0)) {
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static ValueMarker DeserializeObjectVersionSafe(GBufferReader br)
		{
			ValueMarker obj = new ValueMarker();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Adds one unit for the opening item, one for each non-zero field and one for the closing
		/// item, matching what Save writes. With only ID and Value set, the maximum grows by 4.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0L) {
				pc.IncMax(1);
			}
			if (Name_TagID != 0L) {
				pc.IncMax(1);
			}
			if (Description_TagID != 0L) {
				pc.IncMax(1);
			}
			if (Value != 0) {
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}

		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) {
				CalcMaxSize(prg);
			}
			// Builds the whole file in memory and writes it in one call; SaveStr instead hands the
			// file name to FileStringSaver.
			byte[] fileData = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) {
				Save(fs, nameof(ValueMarker), "3A1933EDF702B922", ((uint)GetHashCode()).ToString(), "");
				fileData = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, fileData);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) {
				CalcMaxSize(prg);
			}
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, nameof(ValueMarker), "3A1933EDF702B922", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Writes an 'O' item, with class details only when objID is not empty, then a 'P' item for
		/// each non-zero field and a closing 'E' item. Zero fields are left out and so keep
		/// whatever value the target has when loaded.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") {
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3A1933EDF702B922", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if (ID != 0L) {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			}
			if (Name_TagID != 0L) {
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			}
			if (Description_TagID != 0L) {
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			}
			if (Value != 0) {
				fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "5A19340F7202BDC5", Value = Value.ToString() });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName)) {
				using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) {
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName)) {
				using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads items until an 'E' item or the end of the file, matching by FieldID. The opening
		/// 'O' item and any unknown FieldID match no case and are passed over. A known ID with an
		/// unexpected FieldType goes to SkipField.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile) {
				FSItem item = sr.Read();
				if (item.Mode == 'E') {
					break;
				}
				switch (item.FieldID) {
					case "357FA9A67F0609F1":
						if (item.FieldType == "Long") {
							ID = item.AsLong();
						}
						else {
							SkipField(sr, item.FieldID);
						}
						break;
					case "6F7FA9A2B20607D9":
						if (item.FieldType == "Long") {
							Name_TagID = item.AsLong();
						}
						else {
							SkipField(sr, item.FieldID);
						}
						break;
					case "17976768E706B668":
						if (item.FieldType == "Long") {
							Description_TagID = item.AsLong();
						}
						else {
							SkipField(sr, item.FieldID);
						}
						break;
					case "5A19340F7202BDC5":
						if (item.FieldType == "Int") {
							Value = item.AsInt();
						}
						else {
							SkipField(sr, item.FieldID);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Consumes items until an 'E' item whose FieldID equals fieldID, or the end of the file;
		/// the do-while always reads at least one item.
		/// </summary>
		private static void SkipField(FileStringLoader sr, string fieldID)
		{
			do {
				FSItem item = sr.Read();
				if (item.Mode == 'E' && item.FieldID == fieldID) {
					break;
				}
			} while (!sr.EndFile);
		}

		/// <summary>
		/// Looks for an object tagged with the class name. The root object is freed in the finally
		/// block whether or not loading succeeds.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader gStringReader = new GStringReader(data)) {
				if (gStringReader.RootObject != null) {
					ReadItem sr = gStringReader.RootObject.ReadObject(nameof(ValueMarker));
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							LoadMod(sr);
						}
					}
					catch (System.Exception ex) {
						throw ex;
					}
					finally {
						gStringReader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Only keys present in the data overwrite fields, so a partial record updates just those
		/// fields.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr != null) {
				if (sr.Exists("ID")) {
					ID = sr.ReadInt64("ID");
				}
				if (sr.Exists("Name")) {
					Name_TagID = sr.ReadInt64("Name");
				}
				if (sr.Exists("Description")) {
					Description_TagID = sr.ReadInt64("Description");
				}
				if (sr.Exists("Value")) {
					Value = sr.ReadInt32("Value");
				}
			}
		}

		public override void InitMod(string data)
		{
			using (GStringReader gStringReader = new GStringReader(data)) {
				if (gStringReader.RootObject != null) {
					ReadItem sr = gStringReader.RootObject.ReadObject(nameof(ValueMarker));
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							InitMod(sr);
						}
					}
					catch (System.Exception ex) {
						throw ex;
					}
					finally {
						gStringReader.RootObject.Free();
					}
				}
			}
		}
		public override void InitMod(ReadItem sr)
		{
		}

		public override string Serialize(string tag_name)
		{
			if (tag_name == "") {
				tag_name = nameof(ValueMarker);
			}
			using (GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes every field, zero or not, together with a ClassID that the static Deserialize
		/// checks before reading the fields back.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") {
				tag_name = nameof(ValueMarker);
			}
			if (sw == null) {
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 4186434425762003234);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("Value", Value);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when there is no root or the object has no fields. If ClassID doesn't
		/// match, a new ValueMarker with default fields is still returned.
		/// </summary>
		public static ValueMarker Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") {
				tag_name = nameof(ValueMarker);
			}
			using (GStringReader gStringReader = new GStringReader(data)) {
				if (gStringReader.RootObject != null) {
					ReadItem sr = gStringReader.RootObject.ReadObject(tag_name);
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							ValueMarker valueMarker = new ValueMarker();
							if (sr.ReadInt64("ClassID") == 4186434425762003234) {
								valueMarker.Deserialize(sr, isStatic);
							}
							return valueMarker;
						}
					}
					catch (System.Exception ex) {
						throw ex;
					}
					finally {
						gStringReader.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Reads all four fields whether or not their keys are present, unlike LoadMod.
		/// StaticObjectID is read only when isStatic is true. A non-zero ID is registered in
		/// AllStaticObjects only if that ID is not already there, so the first object loaded under
		/// an ID keeps it.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null) {
				if (sr.Exists("StaticObjectID") && isStatic) {
					ValueMarker_ObjectID = sr.ReadInt64("StaticObjectID");
					if (ValueMarker_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(ValueMarker_ObjectID)) {
						ClassCreator.AllStaticObjects[ValueMarker_ObjectID] = this;
					}
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				Value = sr.ReadInt32("Value");
			}
		}
	}
}
