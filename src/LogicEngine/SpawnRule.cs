/*
 * Holds a roll chance plus a list of CreatureChance entries, and moves that data through five
 * separate formats: a list of dictionaries ("pack"), a compact binary layout, a binary layout
 * where each field carries hash keys and an end offset, a stream of FSItem records, and a tagged
 * string format with mod overlays. Creatures with a non-zero static id are written as references
 * and resolved back through ClassCreator.StaticObjects. Other creatures are written once per
 * writer, tracked by hash, and later occurrences point back to the first. Each reader keeps a
 * matching map, so shared instances come back shared.
 */
using System.Collections.Generic;
using System;
using System.IO;

namespace LogicEngine {
public class SpawnRule : IPackable, IClonable {
    /// <summary>
    /// Raised only by the parameterless constructor; the copy constructor does not raise it.
    /// </summary>
    public static Action<SpawnRule> OnObjectCreated;
	/// <summary>
	/// Pack_Num is this object's index in the current packList, and Pack_ID is the run id it was
	/// packed under; when Pack sees a matching run id it returns a back-reference instead of
	/// packing again.
	/// </summary>
	public int Pack_Num;
	public long Pack_ID;
    public SpawnRule PrototypeObject;
    /// <summary>
    /// A non-zero value makes Pack return a "SpawnRule#id" reference when the id is in
    /// StaticObjects; Deserialize sets it when called with isStatic.
    /// </summary>
    public long SpawnRule_ObjectID = 0;
    public string EditorObjectName { get; set; }
	public long Static_ObjectID { get { return SpawnRule_ObjectID; } }
    private delegate void DReadSpawnRuleField(GBufferReader br, SpawnRule obj);
    /// <summary>
    /// Each field is registered under two keys, the hash of its numeric pair and the hash of its
    /// name and type, so DeserializeFieldVersionSafe can fall back from one key to the other.
    /// </summary>
    private static Dictionary<string, DReadSpawnRuleField> ReadField;
	static SpawnRule() {
		ReadField = new Dictionary<string, DReadSpawnRuleField>();
		ReadField[Utils.GetHash("RollChance", "int")] = ReadField[Utils.GetHash(8492687689584306751, 1)] = 
			(GBufferReader br, SpawnRule obj) => { 
				obj.RollChance = br.ReadInt32();
			};
		// Same layout as the list block in DeserializeBin, except that nested creatures are read
		// with DeserializeBinVersionSafe. A count of -1 means a null list; an element marker of -1
		// means null, and -2 is followed by an Int64 static id.
		ReadField[Utils.GetHash("Creatures", "List<CreatureChance>")] = ReadField[Utils.GetHash(3376598587029941083, 5178038856922002724)] = 
			(GBufferReader br, SpawnRule obj) => { 
				int objHash = 0; 
				int count = 0; 
				count = br.ReadInt32(); 
				if (count == -1) { 
					obj.Creatures = null; 
					return; 
				} 
				obj.Creatures = new System.Collections.Generic.List<CreatureChance>(); 
				for (int i = 0; i < count; i++) { 
					objHash = br.ReadInt32(); 
					if (objHash == -1) { 
						obj.Creatures.Add(null); 
					} else if (objHash == -2) { 
						long static_id = br.ReadInt64(); 
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) { 
							obj.Creatures.Add((CreatureChance)ClassCreator.StaticObjects[static_id]); 
						} else { 
							obj.Creatures.Add(null); 
						} 
					} else { 
						// Any other marker is an object hash; a hash already seen reuses that
						// instance, so shared creatures stay shared after loading.
						if (br.ContainReadObject(objHash)) { 
							obj.Creatures.Add((CreatureChance)br.GetReadObject(objHash)); 
						} else { 
							CreatureChance readObj = null; 
							readObj = ClassCreator.Create(br.ReadString()) as CreatureChance; 
							if (readObj != null) { 
								// Registered before its body is read, so a nested reference back
								// to the same hash resolves to this instance.
								br.AddToReadObject(objHash, readObj); 
								readObj.DeserializeBinVersionSafe(br); 
							} 
							obj.Creatures.Add(readObj); 
						} 
					} 
				} 
			};
	}
    private int hashID;
	public int HashID { 
		get { 
			// Assigned on first read when still zero; copies made by the copy constructor start at
			// zero and get their hash here.
			if (hashID == 0) { System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); } return hashID; 
		} 
	}
	/// <summary>
	/// Defaults to 100 for any new instance, including one that a reader only partly fills.
	/// </summary>
	public int RollChance = 100;
	public List<CreatureChance> Creatures = new List<CreatureChance>();
	public SpawnRule() {
        hashID = ClassCreator.NewHash;
        if (OnObjectCreated != null) OnObjectCreated(this);
	}
	public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) { }
	public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) { }
	~SpawnRule() {} // Finalizer
	/// <summary>
	/// Shallow: both objects end up holding the same list instance, so adding to or clearing it
	/// through one affects the other. A null source leaves this unchanged.
	/// </summary>
	public void CopyFrom(SpawnRule obj) {
		if (obj == null) return;
		this.RollChance = obj.RollChance;
		this.Creatures = obj.Creatures;
	}
	/// <summary>
	/// Deep copy of the list. Entries whose Static_ObjectID is in StaticObjects are shared, other
	/// entries are copied with the CreatureChance copy constructor, and nulls are kept. A creature
	/// that appears twice becomes two separate copies. Field initializers still run, so a null
	/// source yields RollChance 100 and an empty list.
	/// </summary>
	public SpawnRule(SpawnRule obj) { // copy constructor
		if (obj == null) return;
		this.RollChance = obj.RollChance;
		if (obj.Creatures != null) {
			this.Creatures = new System.Collections.Generic.List<CreatureChance>();
			for (int i1 = 0; i1 < obj.Creatures.Count; i1++) {
				if (obj.Creatures[i1] != null) {
					if (ClassCreator.StaticObjects.ContainsKey(obj.Creatures[i1].Static_ObjectID)) {
						this.Creatures.Add(obj.Creatures[i1]);
					} else {
						this.Creatures.Add(new CreatureChance(obj.Creatures[i1]));
					}
				} else {
					this.Creatures.Add(null);
				}
			}
		} else {
			this.Creatures = null;
		}
	}
	public void Clear() {
		RollChance = 0;
		// Empties the list in place rather than replacing it, so any object sharing it through
		// CopyFrom also sees it empty.
		if (Creatures != null) Creatures.Clear();
	}
	public SpawnRule Clone() {
		return new SpawnRule(this);
	}
	public object CloneObject() {
		return new SpawnRule(this);
	}
	public List<Dictionary<string, object>> PackObject() {
		List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
		// The current tick count serves as the run id, so Pack_ID values left by earlier runs
		// never match and each object is packed again.
		long packID = DateTime.Now.Ticks;
		this.Pack(packList, packID);
		return packList;
	}
	/// <summary>
	/// Returns a "ClassName#n" reference string. Static objects are checked first, then objects
	/// already packed in this run. Pack_ID and Pack_Num are set before the creatures are packed, so
	/// a cycle back to this object gets a reference. Example: a registered object with static id 5
	/// returns "SpawnRule#5" and adds no item.
	/// </summary>
	public object Pack(List<Dictionary<string, object>> packList, long packID) {
		string className = GetType().Name;
		if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
			return className + "#" + Static_ObjectID;
		}
		if (this.Pack_ID == packID) { return className + "#" + this.Pack_Num; }
		Dictionary<string, object> packItem = new Dictionary<string, object>();
		int itemNum = Global.AddItem<Dictionary<string, object>>(packList, packItem);
		this.Pack_ID = packID;
		this.Pack_Num = itemNum;
		packItem["Pack_Num"] = itemNum;
		packItem["RollChance"] = this.RollChance;
		// A null list writes no "Creatures" key, so UnPack keeps the constructor's empty list
		// rather than null.
		if (this.Creatures != null) {
			List<object> tmpList0 = new List<object>();
			foreach(var item1 in this.Creatures) {
				tmpList0.Add(item1.Pack(packList, packID));
			}
			packItem["Creatures"] = tmpList0;
		}
		return className + "#" + itemNum;
	}
	public static SpawnRule UnPackObject(List<Dictionary<string, object>> packList) {
		// The root is taken from packList[0]; objList maps indexes to instances already created
		// during this call.
		if (packList != null && packList.Count > 0 && packList[0] != null) {
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (SpawnRule)UnPack(packList, 0, objList);
		}
		return null;
	}
	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
		// An id with any bit above the low 32 is a static id, looked up in StaticObjects; an
		// unknown one returns null. Example: 0x100000000 takes this path, and 3 reads packList[3].
		if ((id >> 32) != 0) {
			// long object id
			if (ClassCreator.StaticObjects.ContainsKey(id)) {
				return ClassCreator.StaticObjects[id];
			}
		} else {
			int id_int = (int)id;
			object packObj;
			if (objList.TryGetValue(id_int, out packObj) == true) {
				return packObj;
			}
			if (id_int < packList.Count) {
				SpawnRule _this = new SpawnRule();
				Dictionary<string, object> packField = packList[id_int];
				// Stored before the fields are read, so a reference back to this index returns the
				// same instance.
				objList[id_int] = _this;
				// Missing keys keep the constructor defaults (RollChance 100, empty list); an
				// index past the end of packList returns null.
				if (packField.TryGetValue("Pack_Num", out packObj) == true) { 
					_this.Pack_Num = Convert.ToInt32(packObj); 
				} 
				if (packField.TryGetValue("RollChance", out packObj) == true) { 
					_this.RollChance = Convert.ToInt32(packObj); 
				} 
				if (packField.TryGetValue("Creatures", out packObj) == true) { 
					List<object> tmpList0 = (List<object>)packObj;
					_this.Creatures = new System.Collections.Generic.List<CreatureChance>(tmpList0.Count);
					foreach(var item1 in tmpList0) {
						// Each element is a reference value produced by Pack, resolved by
						// ClassCreator.UnPack against the same packList and objList.
						_this.Creatures.Add((CreatureChance)ClassCreator.UnPack(item1, packList, objList));
					}
				} 
                return _this;
			}
		}
		return null;
	}
	public void SerializeToBinFile(string fileName) {
		File.WriteAllBytes(fileName, SerializeBin());
	}
	public void SerializeToBinFileZip(string fileName) {
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	public byte[] SerializeBin() {
		using (GBufferWriter bw = new GBufferWriter()) {
			SerializeBin(bw);
			return bw.ToArray();
		}
	}
	public byte[] SerializeBinZip() {
		using (GBufferWriter bw = new GBufferWriter()) {
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}
	/// <summary>
	/// Layout: class name, RollChance as Int32, then the count (-1 for a null list) and one marker
	/// per element. The static-reference case tests only Static_ObjectID != 0, while the reader
	/// also requires the id to be in StaticObjects and adds null otherwise.
	/// </summary>
	public void SerializeBin(GBufferWriter bw) {
		bw.Write("SpawnRule"); // save class name
		bw.Write(this.RollChance);
		if (this.Creatures == null) {
			bw.Write(-1);
		} else {
			bw.Write(this.Creatures.Count);
			for (int i = 0; i < this.Creatures.Count; i++) {
				if (this.Creatures[i] == null) {
					bw.Write(-1);
				} else if (this.Creatures[i].Static_ObjectID != 0) {
					bw.Write(-2); // special hash code
					bw.Write(this.Creatures[i].Static_ObjectID); // StaticObjectID
				} else {
					// The first occurrence of a hash is followed by its full body; later
					// occurrences write the hash alone. The reader expects a class-name string
					// right after the hash of a first occurrence.
					int objHash = this.Creatures[i].HashID;
					bw.Write(objHash);
					if (bw.ContainSavedObject(objHash) == false) {
						bw.AddToSaveObject(objHash);
						this.Creatures[i].SerializeBin(bw);
					}
				}
			}
		}
	}

	public void SerializeToBinFileVersionSafe(string fileName) {
		File.WriteAllBytes(fileName, SerializeBinVersionSafe());
	}
	public void SerializeToBinFileVersionSafeZip(string fileName) {
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
			return Utils.CompressData(bw.ToArray());
		}
	}
	public void SerializeBinVersionSafe(GBufferWriter bw) {
		bw.Write("SpawnRule"); // save class name
		// Must equal the number of field blocks written below, because the reader loops exactly
		// that many times.
		bw.Write(2); // field count
		// RollChance
		bw.Write(Utils.GetHash(8492687689584306751, 1));
		bw.Write(Utils.GetHash("RollChance", "int"));
		// The placeholder is later overwritten with the absolute stream position at the end of the
		// field, not a length; the reader assigns it to Position to skip fields it does not know.
		int pos1 = bw.Position; // field length storage
		bw.Write(pos1);
		bw.Write(this.RollChance);
		int pos2 = bw.Position;
		// Jumps back to patch the placeholder, then restores the position so the next field
		// follows this one.
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
		// Creatures
		bw.Write(Utils.GetHash(3376598587029941083, 5178038856922002724));
		bw.Write(Utils.GetHash("Creatures", "List<CreatureChance>"));
		pos1 = bw.Position; // field length storage
		bw.Write(pos1);
		if (this.Creatures == null) {
			bw.Write(-1);
		} else {
			bw.Write(this.Creatures.Count);
			for (int i = 0; i < this.Creatures.Count; i++) {
				if (this.Creatures[i] == null) {
					bw.Write(-1);
				} else if (this.Creatures[i].Static_ObjectID != 0) {
					bw.Write(-2); // special hash code
					bw.Write(this.Creatures[i].Static_ObjectID); // StaticObjectID
				} else {
					int objHash = this.Creatures[i].HashID;
					bw.Write(objHash);
					if (bw.ContainSavedObject(objHash) == false) {
						bw.AddToSaveObject(objHash);
						this.Creatures[i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		pos2 = bw.Position;
		bw.Position = pos1;
		bw.Write(pos2);
		bw.Position = pos2;
	}
	public void DeserializeFromBinFile(string fileName) {
		// A missing file returns silently and leaves the object unchanged.
		if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
	}
	public void DeserializeFromBinFileZip(string fileName) {
		if (File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}

	public void DeserializeBin(byte[] data) {
		using (GBufferReader br = new GBufferReader(data)) {
			// Skips the class name written by SerializeBin; the name is read but not checked.
			br.ReadString();
			this.DeserializeBin(br);
		}
	}
	public void DeserializeBinZip(byte[] data) {
		using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
			br.ReadString();
			this.DeserializeBin(br);
		}
	}
	/// <summary>
	/// Reads the layout written by SerializeBin without the leading class name; nested objects are
	/// read with DeserializeBin.
	/// </summary>
	public void DeserializeBin(GBufferReader br) {
		// Objects are registered in the reader before DeserializeBin is called on them, so
		// back-references inside a nested object resolve to the same instance.
		int objHash = 0;
		int count = 0;
		this.RollChance = br.ReadInt32();
		// List
		count = br.ReadInt32(); // Count
		if (count == -1) {
			this.Creatures = null;
		} else {
			this.Creatures = new System.Collections.Generic.List<CreatureChance>();
			for (int i = 0; i < count; i++) {
				objHash = br.ReadInt32(); // Hash Code
				if (objHash == -1) {
					this.Creatures.Add(null);
				} else if (objHash == -2) {
					long static_id = br.ReadInt64(); // StaticObjectID
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) {
						this.Creatures.Add((CreatureChance)ClassCreator.StaticObjects[static_id]);
					} else {
						this.Creatures.Add(null);
					}
				} else {
					if (br.ContainReadObject(objHash)) {
						this.Creatures.Add((CreatureChance)br.GetReadObject(objHash));
					} else {
						CreatureChance readObj = null;
						readObj = ClassCreator.Create(br.ReadString()) as CreatureChance;
						if (readObj != null) {
							br.AddToReadObject(objHash, readObj);
							readObj.DeserializeBin(br);
						}
						this.Creatures.Add(readObj);
					}
				}
			}
		}
	}
	/// <summary>
	/// The new instance is built by the parameterless constructor, so OnObjectCreated fires before
	/// any data is read.
	/// </summary>
	public static SpawnRule DeserializeObject(byte[] data) {
		using (GBufferReader br = new GBufferReader(data)) {
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	public static SpawnRule DeserializeObject(GBufferReader br) {
		SpawnRule result = new SpawnRule();
		result.DeserializeBin(br);
		return result;
	}
	/// <summary>
	/// Expects the position to be just after the class name. Any exception ends the read, is passed
	/// to Error.AddError and yields false; fields read before the failure stay applied.
	/// </summary>
	public bool DeserializeBinVersionSafe(GBufferReader br) {
		bool result = true;
		try {
			int cnt = br.ReadInt32();
			for (int i = 0; i < cnt; i++) {
				DeserializeFieldVersionSafe(br);
			}
		} catch (Exception ex) { result = false; Error.AddError(ex.Message); }
		return result;
	}
	/// <summary>
	/// The stored end offset is used only for fields neither key knows; a known field's reader must
	/// consume exactly that field's bytes.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br) {
		string uniID = br.ReadString();
		string hashName = br.ReadString();
		int fieldEnd = br.ReadInt32();
		if (ReadField.ContainsKey(uniID) == true) {
			ReadField[uniID](br, this);
		} else {
			// A uniID miss is recorded as an error even when the hashName fallback then succeeds.
			Error.AddError("DeserializeBinVersionSafe: HashID SpawnRule." + hashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(hashName) == true) {
				ReadField[hashName](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashName SpawnRule." + hashName + " not found. Goto next field.");
				br.Position = fieldEnd;
			}
		}
	}
	public void DeserializeFromBinFileVersionSafeZip(string fileName) {
		if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}
	public void DeserializeFromBinFileVersionSafe(string fileName) {
		if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
	}
	public void DeserializeBinVersionSafe(byte[] data) {
		using (GBufferReader br = new GBufferReader(data)) {
			br.ReadString();
			this.DeserializeBinVersionSafe(br);
		}
	}
	public void DeserializeBinVersionSafeZip(byte[] data) {
		using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
			br.ReadString();
			this.DeserializeBinVersionSafe(br);
		}
	}
	public static SpawnRule DeserializeObjectVersionSafe(byte[] data) {
		using (GBufferReader br = new GBufferReader(data)) {
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	public static SpawnRule DeserializeObjectVersionSafe(GBufferReader br) {
		SpawnRule result = new SpawnRule();
		result.DeserializeBinVersionSafe(br);
		return result;
	}
	/// <summary>
	/// Counts the items Save will write: the opening and closing items, RollChance only when
	/// non-zero, a list header, a count, one item per element and the list end. A creature seen for
	/// the first time adds its own count instead of one item. pc.ObjSet marks creatures already
	/// counted, mirroring fs.ObjSet in Save.
	/// </summary>
	public void CalcMaxSize(ProgressCalc pc) {
		pc.MaxValue++;
		if (this.RollChance != 0) pc.IncMax(); // RollChance
		if (this.Creatures != null) {
			pc.IncMax(); // Creatures
			pc.IncMax(); // Count
            for(int i1 = 0; i1 < this.Creatures.Count; i1++) {
				if (this.Creatures[i1] != null) {
					if (this.Creatures[i1].CreatureChance_ObjectID != 0) {
						pc.IncMax(); // Creatures
					} else if (pc.ObjSet.Contains(this.Creatures[i1].GetHashCode()) == false) {
						pc.ObjSet.Add(this.Creatures[i1].GetHashCode());
						this.Creatures[i1].CalcMaxSize(pc);
					} else {
						pc.IncMax(); // Creatures
					}
				} else {
					pc.IncMax(); // Creatures
				}
			}
			pc.IncMax(); // Creatures
		}
		pc.MaxValue++;
	}
	public void Save(string fileName, ProgressCalc prg = null) {
		// The maximum is computed first so the saver can report progress against it while writing.
		if (prg != null) CalcMaxSize(prg);
		byte[] dataLzma = null;
		using (FileStringSaver fs = new FileStringSaver(prg)) {
			// The root is written with a fixed class id and its own hash code; Load does not check
			// the root class id.
			this.Save(fs, "SpawnRule", "2FDC15A165016820", ((uint)GetHashCode()).ToString());
			dataLzma = fs.ToArray();
		}
		File.WriteAllBytes(fileName, dataLzma);
	}
	public void SaveStr(string fileName, ProgressCalc prg = null) {
		if (prg != null) CalcMaxSize(prg);
		using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
			this.Save(fs, "SpawnRule", "2FDC15A165016820", ((uint)GetHashCode()).ToString());
		}
	}
	/// <summary>
	/// A nested call passes an empty objID and writes only name, key and hash. Static creatures are
	/// identified by CreatureChance_ObjectID here, while the binary writers test Static_ObjectID.
	/// </summary>
	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
		if (objID != "") { fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2FDC15A165016820", FieldID = objID, KeyValue = key, Hash = objHash}); 
		} else { fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash}); }
		// Zero is not written. Loading then leaves the field as it was, so a saved RollChance of 0
		// loads into a new SpawnRule as 100.
		if (this.RollChance != 0) fs.Write(new FSItem('P') { Name = "RollChance", FieldType = "Int", FieldID = "75DC16751E016A3F", Value = this.RollChance.ToString()});
		if (this.Creatures != null) {
			fs.Write(new FSItem('O') { Name = "Creatures", FieldID = "2EDC168661016B5B", ListType = "List", FieldType = "Class", ClassID = "47DC16E7EC017524", Hash = ((uint)this.Creatures.GetHashCode()).ToString()});
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.Creatures.Count.ToString()});
			for (int i1 = 0; i1 < Creatures.Count; i1++) {
				if (Creatures[i1] != null) {
					if (Creatures[i1].CreatureChance_ObjectID != 0) {
						fs.Write(new FSItem('P') { Name = "Creatures[" + i1 + "]", StaticID = Creatures[i1].CreatureChance_ObjectID.ToString()});
					} else {
						// Identity is by GetHashCode: the first occurrence is written in full,
						// later ones as a 'P' item carrying only the hash, which Load resolves
						// through sr.Objects.
						if (fs.ObjSet.Contains(Creatures[i1].GetHashCode()) == false) {
							fs.ObjSet.Add(Creatures[i1].GetHashCode());
							Creatures[i1].Save(fs, "Creatures[" + i1 + "]", "", ((uint)Creatures[i1].GetHashCode()).ToString());
						} else {
							fs.Write(new FSItem('P') { Name = "Creatures[" + i1 + "]", Hash = ((uint)Creatures[i1].GetHashCode()).ToString()});
						}
					}
				} else {
					fs.Write(new FSItem('P') { Name = "Creatures[" + i1 + "]", Value = "null"});
				}
			}
			fs.Write(new FSItem('E') { Name = "Creatures", FieldID = "2EDC168661016B5B"});
		}
		fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
	}
	public void Load(string fileName, ProgressCalc prg = null) {
		if (File.Exists(fileName)) {
			using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
				this.Load(fs);
			}
		}
	}
	public void LoadStr(string fileName, ProgressCalc prg = null) {
		if (File.Exists(fileName)) {
			using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
				this.Load(fs);
			}
		}
	}
	/// <summary>
	/// Reads until the 'E' item that closes this object or the end of the file, dispatching on
	/// FieldID; items with other ids are passed over one at a time.
	/// </summary>
	public void Load(FileStringLoader sr) {
		while (sr.EndFile == false) {
			FSItem readItem = sr.Read();
            if (readItem.Mode == 'E') {
                break;
            }
			switch(readItem.FieldID) {
			case "75DC16751E016A3F": // RollChance
				{
					FSItem fsi1 = readItem;
                    // When the type is not "Int", the items are skipped up to the end item
                    // carrying this field id.
                    if (fsi1.FieldType == "Int") { 
						if (fsi1.Mode == 'E' && fsi1.FieldID == "75DC16751E016A3F") {
						} else { RollChance = fsi1.AsInt(); }
					} else {
						if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "75DC16751E016A3F")) {
							while((fsi1 = sr.Read()).Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "75DC16751E016A3F")) {
								if (sr.EndFile) break;
							};
						}
					}
				}
				break;
			case "2EDC168661016B5B": // Creatures
				{
					FSItem fsi1 = readItem;
					// The list is read only when list type, field type and class id all match;
					// otherwise the block is skipped to its end item.
					if (readItem.ListType == "List" && readItem.FieldType == "Class" && readItem.ClassID == "47DC16E7EC017524") {
						fsi1 = sr.Read(); // Count
						// A count that fails to parse gives 0, which yields an empty list.
						int.TryParse(fsi1.Value, out int cnt1);
						// Pre-filled with nulls so elements can be assigned by index; an early
						// list end leaves the remaining slots null.
						Creatures = new System.Collections.Generic.List<CreatureChance>(new CreatureChance[cnt1]);
						for(int i1 = 0; i1 < cnt1; i1++) {
							fsi1 = sr.Read();
							if (fsi1.Mode == 'E' == true && fsi1.FieldID == "2EDC168661016B5B") break;
                            long static_id = 0;
                            uint objHash = 0;
                            CreatureChance readObj = null;
							// Resolution order: a static id registered in StaticObjects, then a
							// hash already loaded, then a new nested object when the item is not
							// 'P'. A 'P' item with Value "null" therefore stays null.
							if (string.IsNullOrEmpty(fsi1.StaticID) == false && fsi1.StaticID != "0") {
								long.TryParse(fsi1.StaticID, out static_id); // static_id
							}
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) {
								readObj = (CreatureChance)ClassCreator.StaticObjects[static_id];
							} else { 
								if (string.IsNullOrEmpty(fsi1.Hash) == false && fsi1.Hash != "0") {
									uint.TryParse(fsi1.Hash, out objHash); // objHash
								}
								if (objHash != 0 && sr.Exists(objHash)) {
									readObj = (CreatureChance)sr.Objects[objHash];
								} else {
									if (fsi1.Mode != 'P') {
										readObj = new CreatureChance();
										// Registered before its Load so references back to this
										// hash inside the nested object resolve to it.
										if (objHash != 0) sr.Objects[objHash] = readObj;
										(readObj).Load(sr);
									}
								}
							}
							Creatures[i1] = readObj;
						}
					}
					// After the loop, fsi1 is the last element item rather than the list's end
					// item, so the remaining items are read up to the end item carrying this
					// list's id.
					if (fsi1.Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "2EDC168661016B5B")) {
						while((fsi1 = sr.Read()).Mode != 'E' || (fsi1.Mode == 'E' && fsi1.FieldID != "2EDC168661016B5B")) {
							if (sr.EndFile) break;
						};
					}
				}
				break;				
			}
		}
	}
	public void LoadMod(string data) {
		using (GStringReader gr = new GStringReader(data)) {
			if (gr.RootObject != null) {
                // Only the "SpawnRule" child of the root is applied, and only if it has fields;
                // the root is freed whether or not this succeeds.
                ReadItem gri = gr.RootObject.ReadObject("SpawnRule");
				try {
					if (gri != null && gri.Fields != null && gri.Fields.Count > 0) {
						LoadMod(gri);
					}
				} catch (Exception ex) {
					throw ex;
				} finally {
					gr.RootObject.Free();
				}
			}
		}
	}
	/// <summary>
	/// Applies an overlay. RollChance changes only when present. Each Creatures child with a
	/// non-zero StaticObjectID patches the entry whose Static_ObjectID matches; children without
	/// one are ignored.
	/// </summary>
	public void LoadMod(ReadItem sr) {
		if (sr == null) return;
        ReadItem gri = null;
        if (sr.Exists("RollChance")) {
            this.RollChance = sr.ReadInt32("RollChance");
        }
        gri = sr.ReadObject("Creatures");
        if (gri != null) {
            foreach(var kvp1 in gri.Fields) {
                long static_id = 0;
                if (kvp1.Value.Exists("StaticObjectID")) {
                    static_id = kvp1.Value.ReadInt64("StaticObjectID");
                }
                if (static_id != 0) {
                    CreatureChance readObj = null;
                    foreach(var item1 in this.Creatures) {
                        if (item1.Static_ObjectID == static_id) {
                            readObj = item1;
                            break;
                        }
                    }
                    if (readObj != null) {
                        readObj.LoadMod(kvp1.Value);
                    } else {
                        // An unmatched id creates a new creature, appends it and registers it in
                        // both StaticObjects and AllStaticObjects, so later lookups by that id
                        // find it.
                        if (sr.Exists("Creatures")) {
                            readObj = new CreatureChance();
                            readObj.LoadMod(kvp1.Value);
                            this.Creatures.Add(readObj);
                            if (kvp1.Value.Exists("StaticObjectID")) {
                                readObj.CreatureChance_ObjectID = kvp1.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[readObj.CreatureChance_ObjectID] = readObj;
                                ClassCreator.AllStaticObjects[readObj.CreatureChance_ObjectID] = readObj;
                            }
				        }
                    }
                }
            }
        }
	}
	public void InitMod(string data) {
		using (GStringReader gr = new GStringReader(data)) {
			if (gr.RootObject != null) {
                ReadItem gri = gr.RootObject.ReadObject("SpawnRule");
				try {
					if (gri != null && gri.Fields != null && gri.Fields.Count > 0) {
						InitMod(gri);
					}
				} catch (Exception ex) {
					throw ex;
				} finally {
					gr.RootObject.Free();
				}
			}
		}
	}
	/// <summary>
	/// Like LoadMod but narrower: RollChance is not touched and only existing creatures matched by
	/// static id are updated; unmatched ids add nothing.
	/// </summary>
	public void InitMod(ReadItem sr) {
		if (sr == null) return;
        ReadItem gri = null;
        gri = sr.ReadObject("Creatures");
        if (gri != null) {
            foreach(var kvp1 in gri.Fields) {
                long static_id = 0;
                if (kvp1.Value.Exists("StaticObjectID")) {
                    static_id = kvp1.Value.ReadInt64("StaticObjectID");
                }
                if (static_id != 0) {
                    CreatureChance readObj = null;
                    foreach(var item1 in this.Creatures) {
                        if (item1.Static_ObjectID == static_id) {
                            readObj = item1;
                            break;
                        }
                    }
                    if (readObj != null) {
                        readObj.InitMod(kvp1.Value);
                    }
                }
            }
        }
	}
    public string Serialize(string tag_name) {
        if (tag_name == "") tag_name = "SpawnRule";
        using (GStringWriter sw = new GStringWriter()) {
            this.Serialize(sw, tag_name);
            return sw.ToString();
        }
    }
    /// <summary>
    /// The fixed ClassID written here is compared by the static Deserialize before any fields are
    /// read.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name) {
        if (tag_name == "") tag_name = "SpawnRule";
        if (sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", (Int64)3448655197587466272);
        sw.WriteField("RollChance", RollChance);
        if (this.Creatures != null) {
            sw.WriteObject("Creatures");
            sw.WriteField("Count", this.Creatures.Count);
            for (int i1 = 0; i1 < this.Creatures.Count; i1++) {
                // Null elements write nothing, so on reading those indexes stay null in the
                // pre-sized list.
                if (this.Creatures[i1] != null) {
                    if (Creatures[i1].CreatureChance_ObjectID != 0) {
                        sw.WriteField("Creatures[" + i1 + "].ObjectID", Creatures[i1].CreatureChance_ObjectID);
                    } else {
                        // The hash is always written, but the full object only on its first
                        // occurrence in this writer.
                        sw.WriteField("Creatures[" + i1 + "].Hash", Creatures[i1].GetHashCode());
                        if (sw.ObjSet.Contains(Creatures[i1].GetHashCode()) == false) {
                            Creatures[i1].Serialize(sw, "Creatures[" + i1 + "]");
                            sw.ObjSet.Add(Creatures[i1].GetHashCode());
                        }
                    }
                }
            }
            sw.WriteEndObject("Creatures");
        }
        sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when the tag is missing or has no fields. A ClassID mismatch still returns a
    /// new SpawnRule with default values rather than null.
    /// </summary>
    public static SpawnRule Deserialize(string data, string tag_name, bool isStatic = false) {
        if (tag_name == "") tag_name = "SpawnRule";
        using (GStringReader gr = new GStringReader(data)) {
            if (gr.RootObject != null) {
                ReadItem gri = gr.RootObject.ReadObject(tag_name);
                try {
                    if (gri != null && gri.Fields != null && gri.Fields.Count > 0) {
                        SpawnRule result = new SpawnRule();
						if (gri.ReadInt64("ClassID") == 3448655197587466272) {
                        	result.Deserialize(gri, isStatic);
						}
                        return result;
                    }
                    return null;
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    gr.RootObject.Free();
                }
            }
        }
        return null;
    }
    public void Deserialize(ReadItem sr, bool isStatic = false) {
        // Resets the list first, so a null sr leaves an empty list and RollChance unchanged.
        Creatures = new List<CreatureChance>();
        if (sr != null) {
            int objectId = 0;
            long static_id = 0;
            ReadItem gri = null;
            // With isStatic, the static id is recorded and added to AllStaticObjects only if that
            // id is not already there; StaticObjects is not changed here.
            if (sr.Exists("StaticObjectID") && isStatic) {
                SpawnRule_ObjectID = sr.ReadInt64("StaticObjectID");
                if (SpawnRule_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(SpawnRule_ObjectID) == false) {
                    ClassCreator.AllStaticObjects[SpawnRule_ObjectID] = this;
                }
            }
            this.RollChance = sr.ReadInt32("RollChance");
            gri = sr.ReadObject("Creatures");
            if (gri != null) {
                int cnt1 = gri.ReadInt32("Count");
                Creatures = new System.Collections.Generic.List<CreatureChance>(new CreatureChance[cnt1]);
                for (int i1 = 0; i1 < cnt1; i1++) {
                    // A static reference not found in StaticObjects leaves the slot null.
                    if (gri.Exists("Creatures[" + i1 + "].ObjectID")) {
                        static_id = gri.ReadInt64("Creatures[" + i1 + "].ObjectID");
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) {
                            Creatures[i1] = (CreatureChance)ClassCreator.StaticObjects[static_id];
                        }
                    } else if (gri.Exists("Creatures[" + i1 + "]") || gri.Exists("Creatures[" + i1 + "].Hash")) {
                        objectId = gri.ReadInt32("Creatures[" + i1 + "].Hash");
                        // Reuses an instance already registered under this hash. A new instance is
                        // registered only after its own Deserialize returns, and a hash of 0 is
                        // never registered.
                        if (objectId != 0 && gri.StringReader.Exists(objectId)) {
                            Creatures[i1] = (CreatureChance)gri.StringReader.Objects[objectId];
                        } else {
                            Creatures[i1] = new CreatureChance();
                            ReadItem readItem1 = gri.ReadObject("Creatures[" + i1 + "]");
                            (Creatures[i1]).Deserialize(readItem1, isStatic);
                            if (objectId != 0) gri.StringReader.Objects[objectId] = Creatures[i1];
                        }
                    }
                }
            }
        }
    }
}
}
