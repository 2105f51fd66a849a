/*
 * Stores a reference to a ConditionTokenType plus an int Power, and saves and restores them in
 * several separate formats: a list of dictionaries (Pack/UnPack), plain binary, field-hash-keyed
 * version-tolerant binary, an item stream (Save/Load), a tagged string form
 * (Serialize/Deserialize) and mod overlays (LoadMod/InitMod). Types registered as static objects
 * in ClassCreator are written as an ID and looked up again on read. Other Type instances are
 * written in full on first sight and as a back reference afterwards. For this, each writer and
 * reader keeps its own record of objects already handled, keyed by pack number, HashID or
 * GetHashCode. Each reader must consume fields in exactly the order its matching writer emits
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;

#pragma warning disable 162

namespace LogicEngine {

	public class ConditionToken : IPackable, IClonable {
		/// <summary>
		/// Raised only by the parameterless constructor, so tokens made by the copy constructor or
		/// Clone do not trigger it.
		/// </summary>
		public static Action<ConditionToken> OnObjectCreated;
		public override string ToString() {
			return string.Format("{0}: {1}", this.Type.EditorObjectName, this.Power); 
		}

		/// <summary>
		/// Zero means no hash has been assigned yet. The parameterless constructor assigns one at
		/// once, but the copy constructor leaves it at zero, so copies get their hash here on first
		/// read.
		/// </summary>
		public int HashID
		{ 
			get { 
				if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID; 
			}
		}

		/// <summary>
		/// Slot number and pass ID from the latest Pack call. When Pack_ID matches the current
		/// pass, Pack returns a reference to Pack_Num instead of adding the token again.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;

		public ConditionToken PrototypeObject;
		/// <summary>
		/// A nonzero value marks this token as a static object. In the shown code it is set only by
		/// Deserialize with isStatic.
		/// </summary>
		public long ConditionToken_ObjectID;

		public string EditorObjectName { get; set; }
		public long Static_ObjectID { get { return this.ConditionToken_ObjectID; } }
		public ConditionTokenType Type;
		public int Power;
		private int hashID;

		public ConditionToken() {
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
		}
		~ConditionToken() {
		}

		/// <summary>
		/// Shallow copy: the Type reference is shared, not cloned. A null source leaves this token
		/// unchanged.
		/// </summary>
		public void CopyFrom(ConditionToken obj) {
			if (obj == null) return;
			this.Type = obj.Type;
			this.Power = obj.Power;
		}

		/// <summary>
		/// Like CopyFrom, this shares the source's Type instance. It assigns no hashID and does not
		/// raise OnObjectCreated.
		/// </summary>
		public ConditionToken(ConditionToken obj) {
			if (obj == null) return;
			if (obj.Type != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)) {
					this.Type = obj.Type;
				} else {
					this.Type = obj.Type;
				}
			} else this.Type = null;
			this.Power = obj.Power;
		}

		/// <summary>
		/// Calls Clear on the Type instance itself, so every token sharing that instance sees the
		/// change. Type must be non-null.
		/// </summary>
		public void Clear() {
			this.Type.Clear();
			this.Power = 0;
		}

		public ConditionToken Clone() {
			return new ConditionToken(this);
		}

		public object CloneObject() {
			return new ConditionToken(this);
		}

		public List<Dictionary<string, object>> PackObject() {
			List<Dictionary<string, object>> plist = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass ID; it only has to differ from any
			// Pack_ID left on objects by an earlier pass.
			long pid = ClassCreator.NewPackID();
			Pack(plist, pid);
			return plist;
		}
		/// <summary>
		/// Returns a reference string of the form "ConditionToken#n". A registered static object
		/// yields its static ID. A token already packed in this pass yields its earlier slot.
		/// Anything else adds a new dictionary whose slot number (later used by UnPack as a list
		/// index) becomes n.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID) {
			string typeName = GetType().Name;
			if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID)) {
				return typeName + "#" + this.Static_ObjectID.ToString();
			}
			if (this.Pack_ID == packID) {
				return typeName + "#" + this.Pack_Num.ToString();
			}
			Dictionary<string, object> obj = new Dictionary<string, object>(); 
			int num = Global.AddItem<Dictionary<string, object>>(packList, obj);
			// Recording the pass and slot before Type is packed means a cycle leading back to this
			// token resolves to "#num" instead of recursing forever.
			this.Pack_ID = packID;
			this.Pack_Num = num;
			obj["Pack_Num"] = num;
				if (this.Type != null) {
					obj["Type"] = this.Type.Pack(packList, packID);
				}
				// A zero Power is left out. UnPack then keeps the constructor's default of 0, so
				// the value still round-trips.
				if (this.Power != 0) {
					obj["Power"] = this.Power;
				}
			return typeName + "#" + num.ToString();
		}

		/// <summary>
		/// The root token is always entry 0. objList maps slot numbers to the objects already
		/// rebuilt and is shared by all nested UnPack calls.
		/// </summary>
		public static ConditionToken UnPackObject(List<Dictionary<string, object>> packList) {
			if (packList != null && packList.Count > 0 && packList[0] != null) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return UnPack(packList, 0, objList) as ConditionToken;
			}
			return null;
		}
		/// <summary>
		/// An id with any of its upper 32 bits set is treated as a static object ID, and an unknown
		/// one gives null. Otherwise it is a slot number: for example, id 3 returns the object
		/// cached for slot 3 or builds it from packList[3].
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
			if ((id >> 32) != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
			} else {
				int num = (int)id;
				object tmpObj;
				if (objList.TryGetValue(num, out tmpObj)) return tmpObj;
				if (num < packList.Count) {
					var obj = packList[num];

					ConditionToken value = new ConditionToken();
					// The token is cached before its fields are read, so a nested reference back
					// to the same slot returns this instance.
					objList[num] =  value;
					if (obj.TryGetValue("Pack_Num", out tmpObj)) {
						value.Pack_Num = Convert.ToInt32(tmpObj);
					}

					if (obj.TryGetValue("Type", out tmpObj)) {
						// The stored value is the reference string produced by Type.Pack. It is
						// resolved with the same objList so shared Types stay shared.
						value.Type = ClassCreator.UnPack(tmpObj, packList, objList) as ConditionTokenType;
					}
					if (obj.TryGetValue("Power", out tmpObj)) {
					value.Power = Convert.ToInt32(tmpObj);
					}
					return value;
				}
			}
			return null;
		}

		
		public void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, this.SerializeBin().CompressData());
		}
		public byte[] SerializeBin() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray().CompressData();
			}
		}
		public byte[] SerializeBinZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
	

		/// <summary>
		/// Layout: the class name, an int tag for Type, then Power. The tag is -1 for null, or -2
		/// followed by the long static ID, or the Type's HashID followed by the Type's own body
		/// only the first time that hash is written to this writer. The class name is what a parent
		/// reader reads to pick which class ClassCreator.Create builds.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {

			bw.Write("ConditionToken"); // Name of class
				if (this.Type == null)
				bw.Write(-1);
			else if (this.Type.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.Type.Static_ObjectID);
				} else {
					// The hash is marked as saved before the Type body is written, so a cycle back
					// to the same Type ends as a bare hash.
					int hashID = this.Type.HashID;
					bw.Write(hashID);
					if (!bw.ContainSavedObject(hashID)) {
						bw.AddToSaveObject(hashID);
						this.Type.SerializeBin(bw);
					}
				}
				bw.Write(this.Power);

		}
		public void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe().CompressData());
		}
		public byte[] SerializeBinVersionSafe() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray().CompressData();
			}
		}
	

		/// <summary>
		/// Layout: the class name, a field count, then for each field an ID hash, a name hash, an
		/// int slot and the value. Each slot is back-patched with the position where its value
		/// ends.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw) {

			bw.Write("ConditionToken"); // Name of class

			// Must equal the number of field blocks written below, because the reader loops
			// exactly this many times.
			bw.Write(2);	// Count of fields

				// The reader tries this first key and falls back to the name-and-type key written
				// next. Both keys are registered in ReadField.
				bw.Write(Utils.GetHash(3855027750469767611L, 6304981671079182696L)); // Field "Type: ConditionTokenType"
				bw.Write(Utils.GetHash("Type", "ConditionTokenType"));

				// Placeholder for the field's end position. For example, if the slot sits at 40
				// and the value ends at 52, the slot is rewritten to hold 52, and a reader that
				// does not know the field jumps straight to 52.
				int posSize = bw.Position;
				bw.Write(posSize);
				if (this.Type == null)
				bw.Write(-1);
			else if (this.Type.Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(this.Type.Static_ObjectID);
				} else {
					int hashID = this.Type.HashID;
					bw.Write(hashID);
					if (!bw.ContainSavedObject(hashID)) {
						bw.AddToSaveObject(hashID);
						this.Type.SerializeBinVersionSafe(bw);
					}
				}
				// Overwrites the placeholder with the end position, then moves the writer back to
				// the end so the next field follows on.
				int newPos = bw.Position;
				bw.Position = posSize;
				bw.Write(newPos);
				bw.Position = newPos;
	

				bw.Write(Utils.GetHash(2702106296513336811L, 1L)); // Field "Power: int"
				bw.Write(Utils.GetHash("Power", "int"));

				posSize = bw.Position;
				bw.Write(posSize);
				bw.Write(this.Power);

				newPos = bw.Position;
				bw.Position = posSize;
				bw.Write(newPos);
				bw.Position = newPos;

		}
		
		/// <summary>
		/// A missing file is ignored silently, and the token keeps its current values; the other
		/// file loaders behave the same way.
		/// </summary>
		public void DeserializeFromBinFile(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
			}
		}
		public void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(data.DecompressData())) {
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads the same tag scheme as SerializeBin. An unknown static ID gives null, and a hash
		/// already read reuses that object. Otherwise the class name is read and an instance is
		/// created and registered under the hash before its body is read, so back references
		/// resolve to it. If Create yields null or another class, nothing is registered and no body
		/// is read.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			int count = 0;
			count = br.ReadInt32();
				if (count == -1) {
				this.Type = null;
				} else if (count == -2) {
					long static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) {
						this.Type = ClassCreator.StaticObjects[static_id] as ConditionTokenType;
					} else {
						this.Type = null;
					}
				} else if (br.ContainReadObject(count)) {
					this.Type = br.GetReadObject(count) as ConditionTokenType;
				} else {
				this.Type = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
				if (this.Type != null) {
						br.AddToReadObject(count, this.Type);
					this.Type.DeserializeBinVersionSafe(br);
					}
				}
				this.Power = br.ReadInt32();
		}

		public static ConditionToken DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// The parameterless constructor runs first, so OnObjectCreated fires and a hash is
		/// assigned before any data is read.
		/// </summary>
		public static ConditionToken DeserializeObject(GBufferReader br) {
			ConditionToken obj = new ConditionToken();
			obj.DeserializeBin(br);
			return obj;
		}


		

		/// <summary>
		/// Any exception is caught, its message is logged and false is returned. Fields read before
		/// the failure stay applied, and the reader stops wherever it failed.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br) {
			bool result = true;
			try
			{
				int countFields = br.ReadInt32();	// Count of fields
				for (int i = 0; i < countFields; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (System.Exception ex) {
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}
/// <summary>
/// Maps each field's ID hash and name hash to the same reader delegate. It is filled once by the
/// static constructor.
/// </summary>
static  Dictionary<string, DReadConditionTokenField>  ReadField = new Dictionary<string, DReadConditionTokenField>();
		private delegate void DReadConditionTokenField(GBufferReader br, ConditionToken obj);
	static ConditionToken() {
		// Same tag handling as DeserializeBin, but written to the target obj so it can be shared
		// through ReadField.
		ReadField[Utils.GetHash("Type", "ConditionTokenType")] = ReadField[Utils.GetHash(3855027750469767611L, 6304981671079182696L)] = (br, obj) => { // Field "Type: ConditionTokenType"
			int count = 0; long static_id = 0;
			count = br.ReadInt32();
				if (count == -1) {
					obj.Type = null;
					return;
				} else if (count == -2) {
					static_id = br.ReadInt64();
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) {
						obj.Type = ClassCreator.StaticObjects[static_id] as ConditionTokenType;
					} else {
						obj.Type = null;
					}
					return;
				} else if (br.ContainReadObject(count)) {
					obj.Type = br.GetReadObject(count) as ConditionTokenType;
					return;
				} else {
				obj.Type = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
				if (obj.Type != null) {
						br.AddToReadObject(count, obj.Type);
					obj.Type.DeserializeBinVersionSafe(br);
					}
				}
				return;
					};
		ReadField[Utils.GetHash("Power", "int")] = ReadField[Utils.GetHash(2702106296513336811L, 1L)] = (br, obj) => { // Field "Power: int"
			
				obj.Power = br.ReadInt32();
					return;
					};
	}
		/// <summary>
		/// Reads the ID hash, the name hash and the end position. It dispatches by ID hash, falls
		/// back to the name hash, and otherwise logs the field and jumps to its end. When a
		/// delegate handles the field, pos is unused, so the delegate must consume exactly the
		/// bytes written for it.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string hashIDString = br.ReadString();
			string hashNameString = br.ReadString();
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(hashIDString)) {
				ReadField[hashIDString](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID ConditionToken." + hashNameString + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashNameString)) {
					ReadField[hashNameString](br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName ConditionToken." + hashNameString + " not found. Goto next field.");
					br.Position = pos;
				}
			}
		}
		public void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
			}
		}
		public void DeserializeFromBinFileVersionSafe(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(data.DecompressData())) {
				DeserializeBinVersionSafe(br);
			}
		}
		public static ConditionToken DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data)) {
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static ConditionToken DeserializeObjectVersionSafe(GBufferReader br) {
			ConditionToken obj = new ConditionToken();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Adds the number of steps Save will report: one each for the open and end items, and one
		/// for each written field. A non-static Type seen for the first time adds its own count
		/// recursively and is marked in pc.ObjSet so it is counted only once.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;
				if (this.Type != null) {
				if (this.Type.ConditionTokenType_ObjectID != 0) {
						pc.IncMax(1);
					} else if (!pc.ObjSet.Contains(this.Type.GetHashCode())) {
						pc.ObjSet.Add(this.Type.GetHashCode());
						this.Type.CalcMaxSize(pc);
					} else {
						pc.IncMax(1);
					}
				}
					if (this.Power != 0) {
						pc.IncMax(1);
					}
			pc.MaxValue++;
		}
		/// <summary>
		/// Builds the whole output in memory and writes the file in one call. The root object's
		/// hash is its GetHashCode as an unsigned string.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			byte[] arrData = null;
			using (FileStringSaver sr = new FileStringSaver(prg)) {
				this.Save(sr, "ConditionToken", "757FCF3FAF060D8A", ((uint)GetHashCode()).ToString());
				arrData = sr.ToArray();
			}
			File.WriteAllBytes(fileName, arrData);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null) {
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver sr = new FileStringSaver(fileName, prg)) {
				this.Save(sr, "ConditionToken", "757FCF3FAF060D8A", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' open item, 'P' items for the fields and a closing 'E' carrying objID. With
		/// an empty objID the open item has no class or field IDs. Type is written as a 'P' item
		/// with StaticID, as a nested object on first sight, or as a 'P' item carrying only its
		/// hash after that. A zero Power is left out.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "757FCF3FAF060D8A", FieldID = objID, KeyValue = key, Hash = objHash });
			else 
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
				if (this.Type != null) {
					if (this.Type.ConditionTokenType_ObjectID != 0) {
						fs.Write(new FSItem('P') { Name = "Type", ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "357FCF50720611BB", StaticID = this.Type.ConditionTokenType_ObjectID.ToString() });
					} else if (!fs.ObjSet.Contains(this.Type.GetHashCode())) {
						fs.ObjSet.Add(this.Type.GetHashCode());
						this.Type.Save(fs, "Type", "357FCF50720611BB", ((uint)this.Type.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)this.Type.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "357FCF50720611BB" });
					}
				}
				if (this.Power != 0) {
					fs.Write(new FSItem('P') { Name = "Power", FieldType = "Int", FieldID = "257FCF5C3D0615EB", Value = this.Power.ToString() });
				}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public void Load(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					this.Load(sr);
				}
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (FileStringLoader sr = new FileStringLoader(fileName, prg)) {
					this.Load(sr);
				}
			}
		}
		/// <summary>
		/// Reads items until an 'E' item ends this object. Items whose FieldID matches neither case
		/// are passed over one at a time.
		/// </summary>
		public void Load(FileStringLoader sr) {
			while (!sr.EndFile) {
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch (item.FieldID) {
					case "357FCF50720611BB" : { // Field "TypeConditionTokenType"
						FSItem fTmp = item;
						// Type is resolved in this order: static ID, then a hash already in
						// sr.Objects, then a nested object. A nested object is only read from an
						// open item, not from a 'P' item, and it is registered under its hash
						// before Load reads its body. A 'P' item whose hash is unknown sets Type
						// to null.
						if (item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168") {
							if (fTmp.Mode != 'E' || fTmp.FieldID != "357FCF50720611BB") {
								long static_id = 0; uint hash = 0; ConditionTokenType res = null;
								if (!string.IsNullOrEmpty(fTmp.StaticID) && fTmp.StaticID != "0") long.TryParse(fTmp.StaticID, out static_id);
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) {
									res = ClassCreator.StaticObjects[static_id] as ConditionTokenType;
								} else {
									if (!string.IsNullOrEmpty(fTmp.Hash) && fTmp.Hash != "0") uint.TryParse(fTmp.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) {
										res = sr.Objects[hash] as ConditionTokenType;
									} else if (fTmp.Mode != 'P'){
										res = new ConditionTokenType();
										if (hash != 0) sr.Objects[hash] = res;
										res.Load(sr);
									}
								}
								this.Type = res;
							}
						} else {
							// When the item's type or class does not match, items are skipped up
							// to the end marker with this FieldID, so the whole nested body is
							// passed over.
							if (fTmp.Mode != 'E' || (fTmp.Mode == 'E' && fTmp.FieldID != "357FCF50720611BB")) {
								do {
									fTmp = sr.Read();
									if (fTmp.Mode == 'E' && fTmp.FieldID == "357FCF50720611BB") {
		                                break;
		                            }
		                        } while (!sr.EndFile);
		                    }
		                }
						break;
					}
					case "257FCF5C3D0615EB" : { // Field "PowerInt"
						FSItem fTmp = item;
						// A Power item with any other FieldType is skipped up to its matching end
						// marker and leaves Power unchanged.
						if (item.FieldType == "Int") {
							if (fTmp.Mode != 'E' || fTmp.FieldID != "257FCF5C3D0615EB") {
								this.Power = fTmp.AsInt();
							}
						} else {
							if (fTmp.Mode != 'E' || (fTmp.Mode == 'E' && fTmp.FieldID != "257FCF5C3D0615EB"))
								do {
									fTmp = sr.Read();
									if (fTmp.Mode == 'E' && fTmp.FieldID == "257FCF5C3D0615EB") {
										break;
									}
								} while (!sr.EndFile);
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Applies the mod only when a "ConditionToken" item with at least one field exists. The
		/// parsed root is freed in every case.
		/// </summary>
		public void LoadMod(string data) {
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem item = sr.RootObject.ReadObject("ConditionToken");
					try {
					if (item != null && item.Fields != null && item.Fields.Count > 0)
						LoadMod(item);
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Overlay: only fields present in the item change, and absent ones keep their values. A
		/// "ValueID" whose ID is not in AllStaticObjects leaves Type as it is. Without a ValueID,
		/// the existing Type (created if null) is changed in place, which affects every token that
		/// shares it.
		/// </summary>
		public void LoadMod(ReadItem sr) {
			if (sr == null) return;
			long val = 0;
			ReadItem obj = null;
			if (sr.Exists("Type")) {
				obj = sr.ReadObject("Type");
				if (obj != null) {
					if (obj.Exists("ValueID")) {
						val = obj.ReadInt64("ValueID");
						if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey(val)) {
							this.Type = ClassCreator.AllStaticObjects[val] as ConditionTokenType;
						}
					} else {
						// Applies the mod fields from the Type's own item obj to the existing
						// Type, creating one first if Type is null.
						if (this.Type == null) this.Type = new ConditionTokenType();
						this.Type.LoadMod(obj);
					}
				}
			}
			if (sr.Exists("Power")) {
				this.Power = sr.ReadInt32("Power");
			}
		}
		public void InitMod(string data) {
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem item = sr.RootObject.ReadObject("ConditionToken");
					try {
					if (item != null && item.Fields != null && item.Fields.Count > 0)
						InitMod(item);
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Unlike LoadMod, this applies only static "ValueID" references for Type. Nested Type
		/// fields and Power are ignored.
		/// </summary>
		public void InitMod(ReadItem sr) {
			if (sr == null) return;
			long val = 0;
			ReadItem obj = null;
			if (sr.Exists("Type")) {
				obj = sr.ReadObject("Type");
				if (obj != null) {
					if (obj.Exists("ValueID")) {
						val = obj.ReadInt64("ValueID");
						if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey(val)) {
							this.Type = ClassCreator.AllStaticObjects[val] as ConditionTokenType;
						}
					} 
				}
			}
		}
		
		public string Serialize(string tag_name) {
			if (tag_name == "") tag_name = "ConditionToken";
			using (GStringWriter sw = new GStringWriter()) {
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Always writes Power, even when it is zero, unlike Save and Pack. An empty tag name
		/// defaults to "ConditionToken".
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") tag_name = "ConditionToken";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", long.Parse("757FCF3FAF060D8A", System.Globalization.NumberStyles.HexNumber));
				// The Type.Hash field is written before the nested body and the hash is marked
				// before it too, so a Type that refers back to itself is written only once.
				if (this.Type != null) {
					if (this.Type.ConditionTokenType_ObjectID != 0) {
						sw.WriteField("Type.ObjectID", this.Type.ConditionTokenType_ObjectID);
					} else {
						sw.WriteField("Type.Hash", this.Type.GetHashCode());
						if (!sw.ObjSet.Contains(this.Type.GetHashCode())) {
							sw.ObjSet.Add(this.Type.GetHashCode());
							this.Type.Serialize(sw, "Type");
						}
					}
				}
					sw.WriteField("Power", this.Power);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tagged item is missing or has no fields. When ClassID does not
		/// match, it still returns a new token with default values.
		/// </summary>
		public static ConditionToken Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = "ConditionToken";
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try {
					if (item != null && item.Fields != null && item.Fields.Count > 0) {
						ConditionToken obj = new ConditionToken();
						if (item.ReadInt64("ClassID") == long.Parse("757FCF3FAF060D8A", System.Globalization.NumberStyles.HexNumber))
							obj.Deserialize(item, isStatic);
						return obj;
					}
					} catch (Exception ex) {
						throw ex;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Type is reset to null first, so input without Type fields leaves it null. With isStatic,
		/// this token is registered under its StaticObjectID unless that ID is already taken.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false) {
			Type = null;
			if (sr != null) {
				int hash = 0; long val = 0;
				if (sr.Exists("StaticObjectID")) {
					if (isStatic) {
						this.ConditionToken_ObjectID = sr.ReadInt64("StaticObjectID");
						if (this.ConditionToken_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.ConditionToken_ObjectID)) ClassCreator.AllStaticObjects[this.ConditionToken_ObjectID] = this;
					}
				}
				if (sr.Exists("Type.ObjectID")) {
					val = sr.ReadInt64("Type.ObjectID");
					if (val != 0 && ClassCreator.StaticObjects.ContainsKey(val)) {
						Type = ClassCreator.StaticObjects[val] as ConditionTokenType;
					}
				} else if (sr.Exists("Type") || sr.Exists("Type.Hash")) {
					hash = sr.ReadInt32("Type.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) {
						Type = sr.StringReader.Objects[hash] as ConditionTokenType;
					} else {
						Type = new ConditionTokenType();
			ReadItem obj = sr.ReadObject("Type");
			Type.Deserialize(obj, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Type;
					}
				}
					this.Power = sr.ReadInt32("Power");
		}
		}

	}
}
