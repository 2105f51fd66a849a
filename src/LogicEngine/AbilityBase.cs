/*
 * Defines a data object with an ID, name and description tag IDs, and a DontShowValues flag, and
 * moves it through several storage forms. These are a dictionary-list pack, a fixed-order binary
 * stream, a tagged binary stream that tolerates unknown fields, an item-based string file, and a
 * tag-based text form. Each writer has a matching reader, and each pair must keep the same keys,
 * field IDs or field order. Static instances are looked up by ID through ClassCreator, both when
 * packing and when deserializing text with isStatic. Clones get a fresh ID from Uin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Debug = UnityEngine.Debug;

namespace LogicEngine {
	/// <summary>
	/// Navki and Abilities base data class
	/// </summary>
	public class AbilityBase : Asset, IPackable, IClonable {
		/// <summary>
		/// Hook invoked by the parameterless constructor for every instance created that way,
		/// including those built by UnPack and the Deserialize methods. The copy constructor does
		/// not chain to it, so clones do not raise it.
		/// </summary>
		public static Action<AbilityBase> OnObjectCreated;
		/// <summary>
		/// Index of this object's dictionary in the pack list from the most recent Pack call; it is
		/// only meaningful while Pack_ID matches the current pack pass.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Identifies the pack pass that last wrote this object, so a second reference in the same
		/// pass becomes a "Type#Pack_Num" link instead of a duplicate entry.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Static object ID, set only by Deserialize with isStatic; a non-zero value registered in
		/// ClassCreator.StaticObjects makes Pack emit a reference instead of field data.
		/// </summary>
		public long AbilityBase_ObjectID;
		public bool DontShowValues;

		public override string EditorObjectName {
			get;
			set;
		}

		public override long Static_ObjectID {
			get { 
				return AbilityBase_ObjectID; 
			}
		}

		/// <summary>
		/// Maps a field key to a reader for the tagged binary format. Every field has two keys, one
		/// from the numeric hash and one from the name/type hash, and both point to the same
		/// lambda, so either key written by SerializeBinVersionSafe is found.
		/// </summary>
		private static Dictionary<string, DReadAbilityBaseField> ReadField;
		/// <summary>
		/// Builds the field reader table once per type; DeserializeFieldVersionSafe depends on it
		/// being filled before any tagged read.
		/// </summary>
		static AbilityBase() {
			ReadField = new Dictionary<string, DReadAbilityBaseField>();
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, AbilityBase obj) => {
				obj.ID = br.ReadInt64(); // type is long
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, AbilityBase obj) => {
				obj.Name_TagID = br.ReadInt64(); // type is long
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, AbilityBase obj) => {
				obj.Description_TagID = br.ReadInt64(); // type is long
			};
			ReadField[Utils.GetHash("DontShowValues", "bool")] = ReadField[Utils.GetHash(6631206871032318087L, 3L)] = (GBufferReader br, AbilityBase obj) => {
				obj.DontShowValues = br.ReadBool(); // type is bool
			};
		}

		/// <summary>
		/// Parameterless construction leaves all fields at their defaults; the readers then fill
		/// them.
		/// </summary>
		public AbilityBase() {
			if(OnObjectCreated != null)
				OnObjectCreated(this);
		} 

		/// <summary>
		/// Always passes false to the base, so a deep listing is never requested from here,
		/// whatever the caller asks.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false) {
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
		}

		~AbilityBase() {
		}

		/// <summary>
		/// Overwrites only ID and DontShowValues from the source, keeping the source's ID.
		/// Name_TagID and Description_TagID stay unchanged. A null source leaves the object
		/// untouched.
		/// </summary>
		public void CopyFrom(AbilityBase obj) {
			if(obj == null) {
				return;
			}
			ID = obj.ID;
			DontShowValues = obj.DontShowValues;
		}

		/// <summary>
		/// Copy constructor behind all three Clone methods. A null source yields an object with
		/// default fields and ID 0.
		/// </summary>
		public AbilityBase(AbilityBase obj) {
			if(obj == null) {
				return;
			}
			// Clones never share the source's ID; each one takes a new one from Uin.
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			DontShowValues = obj.DontShowValues;
		}

		/// <summary>
		/// Resets this type's own flag, then lets the base clear the shared fields.
		/// </summary>
		public override void Clear() {
			DontShowValues = false;
			base.Clear();
		}

		public AbilityBase Clone() {
			return new AbilityBase(this);
		}

		public object CloneObject() {
			return new AbilityBase(this);
		}

		public Asset CloneParent() {
			return new AbilityBase(this);
		}
		
		/// <summary>
		/// Starts a fresh pack pass; the root object always lands at index 0, which is where
		/// UnPackObject starts.
		/// </summary>
		public override List<Dictionary<string,object>> PackObject() {
			List<Dictionary<string,object>> packList = new List<Dictionary<string,object>>();
			// Clock ticks serve as the pass ID, so that Pack_ID values left from an earlier pass
			// do not match and the objects are packed again.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a "TypeName#n" reference string, appending a dictionary to packList only when
		/// this object is neither static nor already packed in this pass.
		/// </summary>
		public override object Pack(List<Dictionary<string,object>> packList, long packID) {
			string packTypeName = GetType().Name;
			// Registered static objects are referenced by their static ID, for example
			// "AbilityBase#<id>". UnPack resolves such an ID because its upper 32 bits are
			// non-zero.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return packTypeName + "#" + Static_ObjectID;
			}
			
			// Already packed in this pass; reuse the earlier index so a shared or cyclic reference
			// is written once.
			if(Pack_ID == packID) {
				return packTypeName + "#" + Pack_Num;
			}
			var dict = new Dictionary<string,object>();
			// The index is recorded on the object before fields are written, so any nested Pack in
			// the same pass that reaches this object gets a reference.
			int packObjectNumber = Global.AddItem(packList, dict);
			Pack_ID = packID;
			Pack_Num = packObjectNumber;
			
			dict["Pack_Num"] = packObjectNumber;
			dict["ID"] = ID.ToString(); // long
			// Name and Description are written only when the base's Name or Description is
			// non-null, while the value written is the tag ID; missing keys leave the unpacked tag
			// IDs at 0.
			if(Name != null) dict["Name"] = Name_TagID.ToString(); // long
			if(Description != null) dict["Description"] = Description_TagID.ToString(); // long
			if(DontShowValues) dict["DontShowValues"] = DontShowValues; // bool
			return packTypeName + "#" + packObjectNumber;
		}
		
		/// <summary>
		/// Treats packList[0] as the root; an empty list or a null first entry yields null.
		/// </summary>
		public static AbilityBase UnPackObject(List<Dictionary<string,object>> packList) {
			if(packList != null && packList.Count > 0 && packList[0] != null) {
				var objList = new Dictionary<int,object>();
				return (AbilityBase)AbilityBase.UnPack(packList, 0, objList);
			}
			return null;
		}
		
		/// <summary>
		/// Resolves an id either as a static object ID or as an index into packList, caching
		/// unpacked objects by index in objList.
		/// </summary>
		public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int,object> objList) {
			// IDs with any bit above the low 32 set are static IDs; an unregistered one falls
			// through and returns null. Pack indexes always fit in the low 32 bits.
			if((id >> 32) != 0) {
				if(ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
			} else {
				// id is ObjectPackNumber - serch in packList & unpack
				var objPackNumber = (int)id;
				object __this;
				
				if(objList.TryGetValue(objPackNumber, out __this)) {
					return __this;
				}
				if(objPackNumber < packList.Count) {
					// Found Dict in packList by objPackNumber & unpack it
					var values = packList[objPackNumber];
					AbilityBase obj = new AbilityBase();
					// Cached before its fields are read, so a reference back to this index during
					// unpacking returns the same instance.
					objList[objPackNumber] = obj;
					
					if(values.TryGetValue("Pack_Num", out __this)) obj.Pack_Num = Convert.ToInt32(__this);
					if(values.TryGetValue("ID", out __this)) obj.ID = Convert.ToInt64(__this);
					if(values.TryGetValue("Name", out __this)) obj.Name_TagID = Convert.ToInt64(__this);
					if(values.TryGetValue("Description", out __this)) obj.Description_TagID = Convert.ToInt64(__this);
					if(values.TryGetValue("DontShowValues", out __this)) obj.DontShowValues = Convert.ToBoolean(__this);
					return obj;
				}
			}
			return null;
		}

		public override void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName, this.SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		/// <summary>
		/// Fixed-order binary: the class name string comes first, then the fields in the order
		/// DeserializeBin(GBufferReader) reads them back.
		/// </summary>
		public override byte[] SerializeBin() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return (bw.ToArray());
			}
		}
		
		public override byte[] SerializeBinZip() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// The leading class name string is written here; DeserializeBin(GBufferReader) does not
		/// read it, the byte[] readers skip it.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) {
			bw.Write("AbilityBase"); // for ver check for unity class version
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(DontShowValues);
		}

		public override void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		public override byte[] SerializeBinVersionSafe() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return (bw.ToArray());
			}
		}
		
		public override byte[] SerializeBinVersionSafeZip() {
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Each field record is the numeric hash key, the name/type hash key, an int end offset,
		/// and then the value. The reader can skip any record whose keys it does not know.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("AbilityBase");
			bw.Write(4); // field_count
			int seek1, seek2;
			
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long")); // field_type
			// Writes a placeholder int at seek1. After the value is written, the placeholder is
			// overwritten with the absolute position just past the value.
			seek1 = bw.Position; bw.Write(seek1); // write seek1..
			bw.Write(ID); // type is long

			// Back-patches the end offset and restores the write position. The stored value is
			// where DeserializeFieldVersionSafe jumps when it skips this field.
			seek2 = bw.Position; bw.Position = seek1; bw.Write(seek2); // update seek1 & return position
			bw.Position = seek2; // write seek2..
			
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long")); // field_type
			seek1 = bw.Position; bw.Write(seek1); // write seek1..
			bw.Write(Name_TagID); // type is long

			seek2 = bw.Position; bw.Position = seek1; bw.Write(seek2); // update seek1 & return position
			bw.Position = seek2; // write seek2..
			
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long")); // field_type
			seek1 = bw.Position; bw.Write(seek1); // write seek1..
			bw.Write(Description_TagID); // type is long

			seek2 = bw.Position; bw.Position = seek1; bw.Write(seek2); // update seek1 & return position
			bw.Position = seek2; // write seek2..
			
			bw.Write(Utils.GetHash(6631206871032318087L, 3L));
			bw.Write(Utils.GetHash("DontShowValues", "bool")); // field_type
			seek1 = bw.Position; bw.Write(seek1); // write seek1..
			bw.Write(DontShowValues); // type is bool

			seek2 = bw.Position; bw.Position = seek1; bw.Write(seek2); // update seek1 & return position
			bw.Position = seek2; // write seek2..
		}
		
		public override void DeserializeFromBinFile(string fileName) {
			if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}
		
		public override void DeserializeFromBinFileZip(string fileName) {
			if(File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeBin(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public override void DeserializeBinZip(byte[] data) {
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/// <summary>
		/// Reads fields positionally with no names or markers, so the order must match SerializeBin
		/// exactly; a reordered field would read the wrong bytes.
		/// </summary>
		public override void DeserializeBin(GBufferReader br) {
			ID = br.ReadInt64(); // type is long
			Name_TagID = br.ReadInt64(); // type is long
			Description_TagID = br.ReadInt64(); // type is long
			DontShowValues = br.ReadBool(); // type is bool
		}

		public static AbilityBase DeserializeObject(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				return AbilityBase.DeserializeObject(br);
			}
		}
		
		public static AbilityBase DeserializeObject(GBufferReader br) {
			AbilityBase ret = new AbilityBase();
			ret.DeserializeBin(br);
			return ret;
		}

		/// <summary>
		/// Reads the field count, then that many field records. Any exception stops the loop, is
		/// logged through Error, and gives false; fields read before the failure keep their new
		/// values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) {
			bool ret = true;
			try {
				int fieldCount = br.ReadInt32();
				for(int i = 0; i < fieldCount; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception e) {
				ret = false;
				Error.AddError(e.Message, "");
			}
			return ret;
		}

		/// <summary>
		/// Reads the two keys and the end offset of one record, then dispatches on the numeric key
		/// first and the name/type key second.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string fieldHash = br.ReadString();
			string fieldName = br.ReadString();
			int seek = br.ReadInt32();
			
			if(ReadField.ContainsKey(fieldHash)) {
				ReadField[fieldHash](br, this);
				return;
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID AbilityBase." + fieldName + " not found. Try load by hashName...", "");
				// Fallback for a record whose numeric hash is not in the table, so a field can
				// still be read by its name/type hash.
				if(ReadField.ContainsKey(fieldName)) {
					ReadField[fieldName](br, this);
					return;
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName AbilityBase." + fieldName + " not found. Goto next field.", "");
					// Unknown field: jumping to the stored end offset skips its value and leaves
					// the reader at the next record.
					br.Position = seek;
				}
			}
		}
		
		public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if(File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		
		public override void DeserializeFromBinFileVersionSafe(string fileName) {
			if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		
		public override void DeserializeBinVersionSafe(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBinVersionSafe(br);
			}
		}
		
		public override void DeserializeBinVersionSafeZip(byte[] data) {
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBinVersionSafe(br);
			}
		}
		
		public static AbilityBase DeserializeObjectVersionSafe(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				return AbilityBase.DeserializeObjectVersionSafe(br);
			}
		}
		
		public static AbilityBase DeserializeObjectVersionSafe(GBufferReader br) {
			AbilityBase ret = new AbilityBase();
			ret.DeserializeBinVersionSafe(br);
			return ret;
		}

		private delegate void DReadAbilityBaseField(GBufferReader br, AbilityBase obj);

		/// <summary>
		/// Counts the items Save will write: one opening item, one per non-default field, one end
		/// item. For example, ID = 5 with every other field at its default gives 3.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++; // for class Name
			if(ID != 0) pc.IncMax(1); // field 'ID' of type := 'long'
			if(Name_TagID != 0) pc.IncMax(1); // field 'Name_TagID' of type := 'long'
			if(Description_TagID != 0) pc.IncMax(1); // field 'Description_TagID' of type := 'long'
			if(DontShowValues != false) pc.IncMax(1); // field 'DontShowValues' of type := 'bool'
			pc.MaxValue++; // for class Name end
		}

		/// <summary>
		/// Builds the whole item stream in memory and writes it to the file only after Save
		/// succeeds.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null) {
			if(prg != null) CalcMaxSize(prg);
			
			byte[] fileData = null;
			using(FileStringSaver fs = new FileStringSaver(prg)) {
				// Passes the class ID as objID, so the opening item is written in its full class
				// form with the field type and class ID.
				Save(fs, "AbilityBase", "1780C6CACD1710E3", ((uint)GetHashCode()).ToString(), "");
				fileData = fs.ToArray();
			}
			File.WriteAllBytes(fileName, fileData);
		}
		
		public override void SaveStr(string fileName, ProgressCalc prg = null) {
			if(prg != null) CalcMaxSize(prg);
			
			using(FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "AbilityBase", "1780C6CACD1710E3", ((uint)GetHashCode()).ToString(), "");
			}
		}
		
		/// <summary>
		/// Fields at their default values (0 or false) are not written, so Load leaves such fields
		/// as they were before loading.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if(objID != "") {
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1780C6CACD1710E3", FieldID = objID, KeyValue = key, Hash = objHash });
			} else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			// FieldID strings here must match the case labels in Load(FileStringLoader), which
			// dispatches on FieldID and not on Name.
			if(ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() }); // field 'ID' of type := 'long'
			if(Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() }); // field 'Name_TagID' of type := 'long'
			if(Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() }); // field 'Description_TagID' of type := 'long'
			if(DontShowValues != false) fs.Write(new FSItem('P') { Name = "DontShowValues", FieldType = "Bool", FieldID = "5C06C783FC02C887", Value = DontShowValues.ToString() }); // field 'DontShowValues' of type := 'bool'
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID }); // end of Class
		}
		
		public override void Load(string fileName, ProgressCalc prg = null) {
			if(File.Exists(fileName)) {
				using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					Load(fs);
				}
			}
		}
		
		public override void LoadStr(string fileName, ProgressCalc prg = null) {
			if(File.Exists(fileName)) {
				using(FileStringLoader fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Reads items until an end item or end of file. Items with unknown field IDs fall through
		/// the switch and are ignored.
		/// </summary>
		public override void Load(FileStringLoader sr) {
			FSItem item;
			while(!sr.EndFile) {
				item = sr.Read();
				if(item.Mode == 'E') return; // end of Object
				switch(item.FieldID) {
				case "357FA9A67F0609F1" : // field : ID ----------------
					{
						FSItem tmp = item;
						// The value is taken only when the stored type is Long, and continue
						// returns to the outer loop for the next item.
						if(item.FieldType == "Long") { if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "357FA9A67F0609F1")) { ID = tmp.AsLong(); } continue; } // type := 'long'
						// Type mismatch: items are consumed until the end item carrying this
						// field's ID, so a nested structure stored under the ID is skipped as a
						// whole.
						if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "357FA9A67F0609F1")) while(!sr.EndFile) {
							tmp = sr.Read();
							if(tmp.Mode == 'E' && tmp.FieldID == "357FA9A67F0609F1") { break; }
						}
					}
					break;
				case "6F7FA9A2B20607D9" : // field : Name_TagID ----------------
					{
						FSItem tmp = item;
						if(item.FieldType == "Long") { if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "6F7FA9A2B20607D9")) { Name_TagID = tmp.AsLong(); } continue; } // type := 'long'
						if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "6F7FA9A2B20607D9")) while(!sr.EndFile) {
							tmp = sr.Read();
							if(tmp.Mode == 'E' && tmp.FieldID == "6F7FA9A2B20607D9") { break; }
						}
					}
					break;
				case "17976768E706B668" : // field : Description_TagID ----------------
					{
						FSItem tmp = item;
						if(item.FieldType == "Long") { if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "17976768E706B668")) { Description_TagID = tmp.AsLong(); } continue; } // type := 'long'
						if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "17976768E706B668")) while(!sr.EndFile) {
							tmp = sr.Read();
							if(tmp.Mode == 'E' && tmp.FieldID == "17976768E706B668") { break; }
						}
					}
					break;
				case "5C06C783FC02C887" : // field : DontShowValues ----------------
					{
						FSItem tmp = item;
						if(item.FieldType == "Bool") { if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "5C06C783FC02C887")) { DontShowValues = tmp.AsBool(); } continue; } // type := 'bool'
						if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "5C06C783FC02C887")) while(!sr.EndFile) {
							tmp = sr.Read();
							if(tmp.Mode == 'E' && tmp.FieldID == "5C06C783FC02C887") { break; }
						}
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Applies a partial update from text. Only the root object is read, and it is read only
		/// when it has at least one field; the root is freed even if applying fails.
		/// </summary>
		public override void LoadMod(string data) {
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var obj = sr.RootObject.ReadObject("AbilityBase");
					try {
						if(obj != null && obj.Fields != null && obj.Fields.Count > 0) {
							LoadMod(obj);
						}
					} catch(Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
				
			}
		}
		
		/// <summary>
		/// Overwrites only the fields present in the text; absent ones keep their current values,
		/// unlike Deserialize(ReadItem).
		/// </summary>
		public override void LoadMod(ReadItem sr) {
			if(sr == null) return; 
			if(sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if(sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if(sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
			if(sr.Exists("DontShowValues")) DontShowValues = sr.ReadBoolean("DontShowValues"); 
		}
		
		public override void InitMod(string data) {
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var obj = sr.RootObject.ReadObject("AbilityBase");
					try {
						if(obj != null && obj.Fields != null && obj.Fields.Count > 0) {
							InitMod(obj);
						}
					} catch(Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
				
			}
		}
		
		/// <summary>
		/// Accepts the item but sets no fields for this type.
		/// </summary>
		public override void InitMod(ReadItem sr) {
			if(sr == null) return; 
		}
		
		public override string Serialize(string tag_name) {
			if(tag_name == "") tag_name = "AbilityBase";
			using(GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		/// <summary>
		/// Writes ClassID ahead of the fields; the static Deserialize compares it before applying
		/// any values.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) {
			if(tag_name == "") tag_name = "AbilityBase";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 1693572034217840867);
			sw.WriteField("ID", ID); // long type
			sw.WriteField("Name", Name_TagID); // long type
			sw.WriteField("Description", Description_TagID); // long type
			sw.WriteField("DontShowValues", DontShowValues, false);
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null when the text has no root, the tag is missing, or the tag has no fields.
		/// When the ClassID differs, it returns a new object with default fields.
		/// </summary>
		public static AbilityBase Deserialize(string data, string tag_name, bool isStatic = false) {
			if(tag_name == "") tag_name = "AbilityBase";
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					var obj = sr.RootObject.ReadObject(tag_name);
					try {
						if(obj != null && obj.Fields != null && obj.Fields.Count > 0) {
							AbilityBase ret;
							ret = new AbilityBase();
							if(obj.ReadInt64("ClassID") == 1693572034217840867) {
								ret.Deserialize(obj, isStatic);
							}
							return ret;
						}
					} catch(Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
				
			}
			return null;
		}
		
		/// <summary>
		/// Assigns every field unconditionally from the reader, so the result does not depend on
		/// the object's previous values.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
			if(sr != null) {
				// The static ID is taken only when the caller asks for a static load, and only
				// when the text carries one.
				if(sr.Exists("StaticObjectID") && isStatic) {
					AbilityBase_ObjectID = sr.ReadInt64("StaticObjectID");
					// The first object registered under a static ID stays; a later one with the
					// same ID keeps the ID but is not registered.
					if(AbilityBase_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(AbilityBase_ObjectID)) {
						ClassCreator.AllStaticObjects[AbilityBase_ObjectID] = this;
					}
				}
				ID = sr.ReadInt64("ID"); // long type
				Name_TagID = sr.ReadInt64("Name"); // long type
				Description_TagID = sr.ReadInt64("Description"); // long type
				DontShowValues = sr.ReadBoolean("DontShowValues"); 
			}
		}
		
		/// <summary>
		/// Shows the editor name, or an empty string when none is set.
		/// </summary>
		public override string ToString() {
			return (EditorObjectName == null) ? "" : EditorObjectName;
		}
	}
}
