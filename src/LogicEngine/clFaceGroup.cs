/*
 * Holds a record of two values, a tag ID that resolves to a name and an integer Possibility that
 * defaults to 100, and moves it through several storage formats. Pack and UnPack flatten it into a
 * list of dictionaries and link entries by reference strings. The plain binary path writes the
 * fields in a fixed order, while the version-safe path puts hash keys and an end offset before
 * each field so unknown fields can be skipped. Save/Load and Serialize/Deserialize go through text
 * item writers and readers. Pack_ID and Pack_Num carry state from one packing pass to the lookups
 * made later in that same pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using LogicEngine;






namespace LogicEngine {
	public class clFaceGroup : IPackable, IClonable {
		/// <summary>
		/// Raised only by the parameterless constructor; the copy constructor, and so Clone and
		/// CloneObject, never raise it.
		/// </summary>
		public static Action<clFaceGroup> OnObjectCreated;

		/// <summary>
		/// Pack_ID records the pass that last packed this object and Pack_Num records its index in
		/// that pass's list; together they let Pack return a back-reference instead of packing the
		/// object again.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public clFaceGroup PrototypeObject;
		/// <summary>
		/// Becomes non-zero only through Deserialize with isStatic set; Pack then emits a reference
		/// to the static object instead of its fields.
		/// </summary>
		public long clFaceGroup_ObjectID;
		/// <summary>
		/// Maps both the hash-of-hash key and the name-plus-type key of each field to its reader,
		/// so DeserializeFieldVersionSafe can fall back from one key to the other.
		/// </summary>
		private static Dictionary<string, DReadclFaceGroupField> ReadField = new Dictionary<string, DReadclFaceGroupField>();
		public string EditorObjectName { get; set; }
		public long Static_ObjectID { get { return clFaceGroup_ObjectID; } }

		static clFaceGroup() {
			// Each reader is stored under two keys at once through chained assignment.
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(7711052786156025722L, 8L)] = new DReadclFaceGroupField((GBufferReader br, clFaceGroup obj) => {
				obj.Name_TagID = br.ReadInt64();
			});
			ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(6197862403086787948L, 1L)] = new DReadclFaceGroupField((GBufferReader br, clFaceGroup obj) => {
				obj.Possibility = br.ReadInt32();
			});
		}


		public DOnGetTagValue<clFaceGroup> OnGetTag_Name;
		public long Name_TagID;
		/// <summary>
		/// Resolves the stored tag ID through TagValues; when OnGetTag_Name is set, the resolved
		/// text is passed through it first.
		/// </summary>
		public string Name { get {
				if (OnGetTag_Name == null)
					return TagValues.GetValue(Name_TagID);
				return OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); } }
		private int hashID;
		/// <summary>
		/// Assigned lazily for instances made by the copy constructor, which does not run the
		/// parameterless one; Interlocked.Exchange makes the store atomic.
		/// </summary>
		public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
		public int Possibility = 100;
	
        public clFaceGroup()
        {
            hashID = ClassCreator.NewHash;
			
		if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
		}

		
		~clFaceGroup() {
			
		}

		/// <summary>
		/// Only Possibility is taken over, and Name_TagID keeps its current value. A null source
		/// leaves the object unchanged.
		/// </summary>
		public void CopyFrom(clFaceGroup obj) {
			if (obj == null)
				return;
			Possibility = obj.Possibility;
		}

		/// <summary>
		/// Does not chain to the parameterless constructor, so hashID starts at 0 and
		/// OnObjectCreated is not raised.
		/// </summary>
		public clFaceGroup(clFaceGroup obj) {
			if (obj == null)
				return;
			Name_TagID = obj.Name_TagID;
			Possibility = obj.Possibility;
		}

		public void Clear() {
			
			// With Possibility at zero, Save and CalcMaxSize leave the field out.
			Possibility = 0;
		}

		#region COPY
		public clFaceGroup Clone() { return new clFaceGroup(this); }
		public object CloneObject() { return new clFaceGroup(this); }
		#endregion

		#region PACK
		/// <summary>
		/// Starts a fresh pass with a new pack ID, so the root always lands at index 0, which is
		/// where UnPackObject starts reading.
		/// </summary>
		public List<Dictionary<string, object>> PackObject() {
			var packList = new List<Dictionary<string, object>>();
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}
		public object Pack(List<Dictionary<string, object>> packList, long packID) {
			string obTypeName = GetType().Name;
			// A registered static object is written as a reference "clFaceGroup#<ObjectID>" with
			// no dictionary, so it is never duplicated in the list.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return obTypeName + "#" + Static_ObjectID;

			// If the object was already packed in this same pass, the earlier index is returned
			// instead of adding a second entry.
			if (Pack_ID == packID)
				return obTypeName + "#" + Pack_Num;

			var packObj = new Dictionary<string, object>();

			// The index is recorded before any fields are written, so references made later in
			// this pass resolve to it.
			int index = Global.AddItem(packList, packObj);
			Pack_ID = packID;
			Pack_Num = index;
			packObj["Pack_Num"] = index;

			// Name goes through TagValues; the raw tag ID is stored only when that lookup returns
			// a non-null string.
			if (Name != null)
				packObj["Name"] = Name_TagID.ToString();
			packObj["Possibility"] = Possibility;
		
			return obTypeName + "#" + index;
		}

		public static clFaceGroup UnPackObject(List<Dictionary<string, object>> packList) {
			if (packList != null && packList.Count > 0 && packList[0] != null) {

				var objList = new Dictionary<int, object>();
				return (clFaceGroup)UnPack(packList, 0, objList);
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
			// IDs with any bit set above the low 32 are static object IDs. For example,
			// 0x100000005 >> 32 is 1, so that ID is looked up in StaticObjects, while 3 >> 32 is
			// 0, so 3 is used as a list index.
			if ((id >> 32) != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			} else {
				int index = (int)id;
				object obj;
				// objList caches unpacked objects by index, so every reference to the same index
				// yields one instance.
				if (objList.TryGetValue(index, out obj))
					return obj;
				// An index past the end of the list, or a static ID that is not registered, yields
				// null.
				if (index < packList.Count) {
					var packObj = packList[index];
				
					var unpackObj = new clFaceGroup();
					// The object is registered before its fields are read, so any lookup of this
					// index during the fill returns this same object.
					objList[index] = unpackObj;
					if (packObj.TryGetValue("Pack_Num", out obj))
						unpackObj.Pack_Num = Convert.ToInt32(obj);

						if (packObj.TryGetValue("Name", out obj)) unpackObj.Name_TagID = Convert.ToInt64(obj);
						if (packObj.TryGetValue("Possibility", out obj)) unpackObj.Possibility = Convert.ToInt32(obj);
						
					return unpackObj;
				}
			}
			return null;
		}
		#endregion 

		#region  SERIALIZE BINARY
		public void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		public byte[] SerializeBin() {
			using (var bw = new GBufferWriter()) {
				SerializeBin(bw);
				return (bw.ToArray());
			}
		}
		public byte[] SerializeBinZip() {
			using (var bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes a type-name string, then Name_TagID, then Possibility;
		/// DeserializeBin(GBufferReader) must read them in that same order.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {
			bw.Write("clFaceGroup");
			//save fields

                bw.Write(Name_TagID);
                bw.Write(Possibility); 
        }
		#endregion

		#region  SERIALIZE BINARY VERSION SAFE
		public void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public byte[] SerializeBinVersionSafe() {
			using (var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip() {
			using (var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("clFaceGroup");

			//save fields
			bw.Write(2);
			bw.Write(Utils.GetHash(7711052786156025722L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			// A placeholder int is written at pos_start and the value follows. The writer then
			// seeks back and overwrites the placeholder with the end position. For example, with
			// the placeholder at 40 and the value ending at 52, 52 is stored at 40 and writing
			// resumes at 52.
			int pos_start = bw.Position;
			bw.Write(pos_start);
			bw.Write(Name_TagID);
			int pos_end = bw.Position;
			bw.Position = pos_start;
			bw.Write(pos_end);
			bw.Position = pos_end;
			bw.Write(Utils.GetHash(6197862403086787948L, 1L));
			bw.Write(Utils.GetHash("Possibility", "int"));
			pos_start = bw.Position;
			bw.Write(pos_start);
			bw.Write(Possibility);
			pos_end = bw.Position;
			bw.Position = pos_start;
			bw.Write(pos_end);
			bw.Position = pos_end;
		}
		public void DeserializeFromBinFile(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeBin(byte[] data) {
			using (var br = new GBufferReader(data, 0)) {
				// Skips the type-name string that SerializeBin writes first.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data) {
			using (var br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// No type-name skip happens here, so a caller passing a raw reader must already be past
		/// that string.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			//load fields

            Name_TagID = br.ReadInt64();
            Possibility = br.ReadInt32();
        }

		public static clFaceGroup DeserializeObject(byte[] data) {
			using (var br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clFaceGroup DeserializeObject(GBufferReader br) {
			var obj = new clFaceGroup();
			obj.DeserializeBin(br);
		
			return obj;
		}
		/// <summary>
		/// Returns true when all field records were read and false when any read threw. The
		/// exception message goes to Error, and fields read before the failure keep their new
		/// values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br) {

			bool error = true;
			try {
				int fieldsCount = br.ReadInt32();
				for (int i = 0; i < fieldsCount; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception ex) {
				error = false;
				Error.AddError(ex.Message, "");
			}
			return error;
		}

		/// <summary>
		/// Each record holds hashID, hashName and the end offset, followed by the value.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			var hashID = br.ReadString(); //Serialize with HashCode
			var hashName = br.ReadString(); //Handler HashName + FiledType
			int posEnd = br.ReadInt32();

			// Tries the hashID key first, then hashName; a record that matches neither is skipped
			// by jumping to its stored end offset.
			if (ReadField.ContainsKey(hashID)) {
				ReadField[hashID](br, this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashID clFaceGroup." + hashName + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashName)) {
				ReadField[hashName](br, this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashName clFaceGroup." + hashName + " not found. Goto next field.", "");
			br.Position = posEnd;
    }
		
		public void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public void DeserializeFromBinFileVersionSafe(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Expects the type-name string first, the way SerializeBinVersionSafe writes it.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data) {
			using (var br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data) {
			using (var br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
	
		public static clFaceGroup DeserializeObjectVersionSafe(byte[] data) {
			using (var br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clFaceGroup DeserializeObjectVersionSafe(GBufferReader br) {
			var obj = new clFaceGroup();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion 

		#region SAVE AND LOAD

		/// <summary>
		/// Adds one step for the start item and one for the end item, plus one through IncMax for
		/// each non-zero field. A field counts under the same condition that makes Save write a 'P'
		/// item for it, so Name_TagID 0 and Possibility 100 add one field step.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			
			pc.MaxValue++;
			
			if (Name_TagID != 0) { pc.IncMax(1); }
			if (Possibility != 0) { pc.IncMax(1); }
			pc.MaxValue++;
		}

		public void Save(string fileName, ProgressCalc prg = null) {
			if (prg != null)
				CalcMaxSize(prg);
			byte[] buffer = null;
			using (var fs = new FileStringSaver(prg)) {
				// GetHashCode is cast to uint so the hash text never carries a minus sign.
				Save(fs, "clFaceGroup", "358329A76949EB57", ((uint)this.GetHashCode()).ToString());
				buffer = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buffer);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null) {
			if (prg != null)
				CalcMaxSize(prg);
			using (var fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "clFaceGroup", "358329A76949EB57", ((uint)this.GetHashCode()).ToString());
			}
		}
		
		/// <summary>
		/// Writes an 'O' start item, a 'P' item for each non-zero field and an 'E' end item. When
		/// objID is empty, the start item carries no class or field IDs. Because zero fields are
		/// omitted, loading into an existing object leaves those fields unchanged.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "358329A76949EB57", FieldID = objID, KeyValue = key, Hash = objHash, });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			
			if (Name_TagID != 0) 
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6B0329A7731DB77A", Value = Name_TagID.ToString() });
			if (Possibility != 0) 
				fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "56033B0496BCA56C", Value = Possibility.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public void Load(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (var sr = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					Load(sr);
				}
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (var sr = new FileStringLoader(fileName, prg)) {
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' item or the end of input, dispatching on FieldID. Unknown IDs
		/// are ignored, and fields that are absent keep their current values.
		/// </summary>
		public void Load(FileStringLoader sr) {

			while(!sr.EndFile) {

				var fsi = sr.Read();

				if (fsi.Mode == 'E') return;

				string fieldID = fsi.FieldID;
				switch (fieldID) {
					case "6B0329A7731DB77A":
						{ //Name
							var fsii = fsi;
							// When the stored type matches, the value is read directly; otherwise
							// items are consumed up to the end item that carries this field's ID,
							// which skips over a nested value.
							if (fsi.FieldType == "Long") {
								
						if (fsii.Mode == 'E' && fsii.FieldID == "6B0329A7731DB77A") continue;
						 Name_TagID = fsii.AsLong();
              
					} else { 
						do {

							fsii = sr.Read();
							if (fsii.Mode == 'E' && fsii.FieldID == "6B0329A7731DB77A") break;
						} while (!sr.EndFile);
		
					}
							break;
						}
					
					case "56033B0496BCA56C":
						{ //Possibility
							var fsii = fsi;
							if (fsi.FieldType == "Int") {
								
						if (fsii.Mode == 'E' && fsii.FieldID == "56033B0496BCA56C") break;
						 Possibility = fsii.AsInt();
              
					} else { 
						do {

							fsii = sr.Read();
							if (fsii.Mode == 'E' && fsii.FieldID == "56033B0496BCA56C") break;
						} while (!sr.EndFile);
		
					}
							break;
						}
					
				}
			}
		}
		#endregion

		#region SAVE AND LOAD MOD

		/// <summary>
		/// Parses the text, picks out the "clFaceGroup" object and applies it only when it has
		/// fields. The root is freed in every case, and exceptions propagate.
		/// </summary>
		public void LoadMod(string data) {
			using (var sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var sri = sr.RootObject.ReadObject("clFaceGroup");
					try {
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
							LoadMod(sri);
					} catch (Exception e) {
						throw (e);
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only fields present in the item are overwritten.
		/// </summary>
		public void LoadMod(ReadItem sr) {
		if (sr == null) return;

			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Possibility")) Possibility = sr.ReadInt32("Possibility");
		
		}

		public void InitMod(string data) {
			using (var sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var sri = sr.RootObject.ReadObject("clFaceGroup");
					try {
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
							InitMod(sri);
					} catch (Exception e) {
						throw (e);
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		public void InitMod(ReadItem sr) {
		}
		#endregion

		#region SERIALIZE DESERIALIZE

		public string Serialize(string tag_name) {
			// An empty tag name falls back to the class name, here and in Deserialize.
			if (tag_name == "") tag_name = "clFaceGroup";
			using (var sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") tag_name = "clFaceGroup";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// The class ID lets Deserialize refuse to fill the object from data written for
			// another type.
			sw.WriteField("ClassID", (long)3855971504962005847);
			
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Possibility", Possibility);
		
			sw.WriteEndObject(tag_name);
		}

		public static clFaceGroup Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = "clFaceGroup";
			using (var sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var sri = sr.RootObject.ReadObject(tag_name);
					try {
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0) {
							var obj = new clFaceGroup();
							// With a different ClassID, the new object is returned unfilled and
							// keeps its defaults, such as Possibility 100. Null comes back only
							// when the root or tagged object is missing or has no fields.
							if (sri.ReadInt64("ClassID") == 3855971504962005847)
								obj.Deserialize(sri, isStatic);
							return obj;
						}
					} catch (Exception e) {
						throw (e);
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		public void Deserialize(ReadItem sr, bool isStatic = false) {
			if (sr != null) {
				// Static registration happens only when isStatic is set. The first object
				// registered under an ID stays, and later ones do not replace it.
				if (sr.Exists("StaticObjectID") && isStatic) {
					clFaceGroup_ObjectID = sr.ReadInt64("StaticObjectID");
                		if (clFaceGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFaceGroup_ObjectID))
                    			ClassCreator.AllStaticObjects[clFaceGroup_ObjectID] = this;
				}
				
				// Both fields are read without an Exists check, unlike LoadMod.
				Name_TagID = sr.ReadInt64("Name");
				Possibility = sr.ReadInt32("Possibility");
			}

		}

		#endregion 
		
		#region  READ BINARY VERSION SAFE
		/// <summary>
		/// The signature of the per-field readers stored in ReadField.
		/// </summary>
		private delegate void DReadclFaceGroupField(GBufferReader br, clFaceGroup obj);
		#endregion
		
	}
}
