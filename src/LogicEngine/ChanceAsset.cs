/*
 * Pairs an optional Asset with an integer Chance, which is 50 by default. It carries several
 * parallel persistence formats for that pair: a dictionary pack list, a plain binary stream, a
 * field-tagged binary stream that can skip unknown fields, a tagged item saver and loader, and a
 * string writer and reader with mod overlays. Each format writes the Asset in one of three ways:
 * as a reference to a registered static object, as a reference to an object already written in the
 * same pass, or in full the first time it is seen, so shared and cyclic Assets are written once.
 * The readers mirror that three-way choice and cache nested objects under the same key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
namespace LogicEngine {
public class ChanceAsset : IPackable, IClonable {
	/// <summary>
	/// Raised only from the parameterless constructor; clones built by the copy constructor do not
	/// raise it.
	/// </summary>
	public static Action<ChanceAsset> OnObjectCreated = null;
	/// <summary>
	/// Pack_Num is this object's index in the current pack list, and Pack_ID is the packing pass
	/// that assigned it. A different pass id makes both stale.
	/// </summary>
	public int Pack_Num = 0;
	public long Pack_ID = 0;
	public ChanceAsset PrototypeObject = null;
	/// <summary>
	/// Set only when Deserialize registers this object as static; once it is registered, Pack emits
	/// a reference instead of data.
	/// </summary>
	public long ChanceAsset_ObjectID = 0;
	/// <summary>
	/// Maps field hash keys to field readers for the version-safe format. Each field is registered
	/// under both keys the writer emits, so either key finds the same reader.
	/// </summary>
	private static Dictionary<string, DReadChanceAssetField> ReadField;
	static ChanceAsset() {
		ReadField = new Dictionary<string, DReadChanceAssetField>();
		// Reads the Asset tag. A value of -1 means null. A value of -2 is followed by a static
		// object id. A number already seen by this reader reuses that object. Any other number is
		// followed by a class name and the nested fields, and the new object is registered before
		// those fields are read so that cycles resolve.
		ReadField[Utils.GetHash("Asset", "Asset")] = ReadField[Utils.GetHash(4609734047629965581L, 7313750817654571989L)] = (GBufferReader br, ChanceAsset obj) => {
			int num = 0; num = br.ReadInt32();
			if (num == -1) {
				obj.Asset = null;
			} else if (num == -2) {
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
					obj.Asset = (Asset)ClassCreator.StaticObjects[id];
				else
					obj.Asset = null;
			} else if (br.ContainReadObject(num)) {
				obj.Asset = (Asset)br.GetReadObject(num);
			} else {
				obj.Asset = ClassCreator.Create(br.ReadString()) as Asset;
				if (obj.Asset != null) {
					br.AddToReadObject(num, obj.Asset);
					obj.Asset.DeserializeBinVersionSafe(br);
				}
			}
		};
		ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(6195001270764441659L, 1L)] = (GBufferReader br, ChanceAsset obj) => { obj.Chance = br.ReadInt32(); };
	}
	private int hashID = 0;
	public int HashID {
		// The hash is filled on first read. This matters for copies, because the copy constructor
		// does not assign a hash.
		get {
			if (hashID == 0)
				Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
			return hashID;
		}
	} // HashID
	public string EditorObjectName {get; set;}
	public Asset Asset = null;
	public int Chance = 50;
	public long Static_ObjectID {
		get { return ChanceAsset_ObjectID; }
	} // Static_ObjectID
	public ChanceAsset() : base() {
		hashID = ClassCreator.NewHash;
		if (OnObjectCreated != null) {
			OnObjectCreated(this);
		}
	} // ChanceAsset
	public virtual void GetFieldList(List<object> list, bool goInDeep = false) {
	} // GetFieldList
	public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
	} // GetAbilityFieldList
	~ChanceAsset() {
	} // ~ChanceAsset
	/// <summary>
	/// Shallow copy: the Asset reference is shared, not duplicated.
	/// </summary>
	public void CopyFrom(ChanceAsset obj) {
		if (obj == null)
			return;
		Asset = obj.Asset;
		Chance = obj.Chance;
	} // CopyFrom
	/// <summary>
	/// Does not chain to the parameterless constructor, so hashID stays 0 until HashID is read and
	/// OnObjectCreated is not raised. The Asset reference is shared with obj.
	/// </summary>
	public ChanceAsset(ChanceAsset obj) : base() {
		if (obj == null)
			return;
		if (obj.Asset != null) {
			if (ClassCreator.StaticObjects.ContainsKey(obj.Asset.Static_ObjectID)) {
				this.Asset = obj.Asset;
			} else {
				this.Asset = obj.Asset;
			}
		} else {
			Asset = null;
		}
		Chance = obj.Chance;
	} // ChanceAsset
	/// <summary>
	/// Expects Asset to be set. It clears the Asset's own contents, which any copies sharing that
	/// reference will also see.
	/// </summary>
	public void Clear() {
		Asset.Clear();
		Chance = 0;
	} // Clear
	public ChanceAsset Clone() {
		return new ChanceAsset(this);
	} // Clone

	public object CloneObject() {
		return (object)new ChanceAsset(this);
	} // CloneObject

	public List<Dictionary<string, object>> PackObject() {
		List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
		// Ticks give each packing pass a fresh id, so Pack_ID marks left by an earlier pass do not
		// count as already packed.
		long packID = DateTime.Now.Ticks;
		Pack(packList, packID);
		return packList;
	} // PackObject

	public object Pack(List<Dictionary<string, object>> packList, long packID) {
		string className = this.GetType().Name;
		// A registered static object is written as the reference "ClassName#staticId" rather than
		// as a copy.
		if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			return className + "#" + Static_ObjectID;
		// If the object was already packed in this pass, only a reference to its slot is returned.
		// This stops shared or cyclic Assets from being packed twice.
		if (Pack_ID == packID)
			return className + "#" + Pack_Num;

		Dictionary<string, object> objPack = new Dictionary<string, object>();
		int pack_Num = Global.AddItem(packList, objPack);
		// The object is marked before Asset is packed, so a cycle leading back here yields a
		// reference instead of endless recursion.
		Pack_ID = packID;
		Pack_Num = pack_Num;
		objPack["Pack_Num"] = pack_Num;

		if (this.Asset != null)
			objPack["Asset"] = this.Asset.Pack(packList, packID);
		objPack["Chance"] = Chance;
		
		return className + "#" + pack_Num;
	} // Pack

	public static ChanceAsset UnPackObject(List<Dictionary<string, object>> packList) {
		// Treats entry 0 as the root. An empty list or a null first entry gives null.
		if (packList != null && packList.Count > 0 && packList[0] != null) {
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (ChanceAsset)UnPack(packList, 0, objList);
		}
		return null;
	} // UnPackObject

	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
		// Ids with any bit above the low 32 are static object ids, and an unregistered one falls
		// through to null. Smaller ids are pack indexes: for example, 3 returns the object already
		// built for index 3, or builds it from packList[3].
		if ((id >> 32) != 0) {
			if (ClassCreator.StaticObjects.ContainsKey(id))
				return ClassCreator.StaticObjects[id];
		} else {
			int packID = (int)id;
			object readPackObject = null;
			if (objList.TryGetValue(packID, out readPackObject)) {
				return readPackObject;
			} else if (packID < packList.Count) {
				Dictionary<string, object> objPack = packList[packID];
				ChanceAsset obj = new ChanceAsset();
            	// Registered before its fields are read, so a nested reference back to this index
            	// returns this same object.
            	objList[packID] = obj;
				readPackObject = null;
				if (objPack.TryGetValue("Pack_Num", out readPackObject)) { obj.Pack_Num = Convert.ToInt32(readPackObject); }
		if (objPack.TryGetValue("Asset", out readPackObject)) { obj.Asset = (Asset)ClassCreator.UnPack(readPackObject, packList, objList); }
		if (objPack.TryGetValue("Chance", out readPackObject)) { obj.Chance = Convert.ToInt32(readPackObject); }
				return obj;
			}
		}
		// An index beyond the end of the pack list also ends here and gives null.
		return null;
	} // UnPack

	public void SerializeToBinFile(string fileName) {
		File.WriteAllBytes(fileName, SerializeBin());
	} // SerializeToBinFile

	public void SerializeToBinFileZip(string fileName) {
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	} // SerializeToBinFileZip

	public byte[] SerializeBin() {
		using(GBufferWriter bw = new GBufferWriter()) {
			SerializeBin(bw);
			return (bw.ToArray());
		}
	} // SerializeBin

	public byte[] SerializeBinZip() {
		using(GBufferWriter bw = new GBufferWriter()) {
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	} // SerializeBinZip

	/// <summary>
	/// Plain binary layout: class name, then the Asset tag, then Chance. There are no field keys,
	/// so the reader must consume fields in exactly this order.
	/// </summary>
	public void SerializeBin(GBufferWriter bw) {
		bw.Write("ChanceAsset");

		if (this.Asset == null) {
			bw.Write((int)-1);
		} else if (this.Asset.Static_ObjectID != 0) {
			bw.Write((int)-2);
			bw.Write(this.Asset.Static_ObjectID);
		} else {
			// HashID identifies the Asset within this writer. Its nested fields follow only the
			// first time; later occurrences write just the hash.
			int hash = this.Asset.HashID;
			bw.Write(hash);
			if (!bw.ContainSavedObject(hash)) {
				bw.AddToSaveObject(hash);
				this.Asset.SerializeBin(bw);
			}
		}
		bw.Write((int)Chance);

	} // SerializeBin

	public void SerializeToBinFileVersionSafe(string fileName) {
		File.WriteAllBytes(fileName, SerializeBinVersionSafe());
	} // SerializeToBinFileVersionSafe

	public void SerializeToBinFileVersionSafeZip(string fileName) {
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
	} // SerializeToBinFileVersionSafeZip

	public byte[] SerializeBinVersionSafe() {
		using(GBufferWriter bw = new GBufferWriter()) {
			SerializeBinVersionSafe(bw);
			return (bw.ToArray());
		}
	} // SerializeBinVersionSafe

	public byte[] SerializeBinVersionSafeZip() {
		using(GBufferWriter bw = new GBufferWriter()) {
			SerializeBinVersionSafe(bw);
			return Utils.CompressData(bw.ToArray());
		}
	} // SerializeBinVersionSafeZip

	/// <summary>
	/// Layout: class name, field count, then for each field two hash keys, an end-position slot and
	/// the value. The count is fixed at 2 and must match the number of fields written below.
	/// </summary>
	public void SerializeBinVersionSafe(GBufferWriter bw) {
		bw.Write("ChanceAsset");

		const int fieldCount = 2;
		bw.Write(fieldCount);
		bw.Write(Utils.GetHash(4609734047629965581L, 7313750817654571989L));
		bw.Write(Utils.GetHash("Asset", "Asset"));
		// This slot is a placeholder for the position after the field. It is overwritten once the
		// field is written, so a reader can jump past a field it does not know.
		int fieldStartPos = bw.Position;
		bw.Write(fieldStartPos);
		if (this.Asset == null) {
			bw.Write((int)-1);
		} else if (this.Asset.Static_ObjectID != 0) {
			bw.Write((int)-2);
			bw.Write(this.Asset.Static_ObjectID);
		} else {
			int hash = this.Asset.HashID;
			bw.Write(hash);
			if (!bw.ContainSavedObject(hash)) {
				bw.AddToSaveObject(hash);
				this.Asset.SerializeBinVersionSafe(bw);
			}
		}
		// Back-patches the slot. For example, if the slot sits at 40 and the field ends at 58, the
		// value 58 is written at 40 and the writer returns to 58.
		int pos = bw.Position; bw.Position = fieldStartPos; bw.Write(pos); bw.Position = pos;
		bw.Write(Utils.GetHash(6195001270764441659L, 1L));
		bw.Write(Utils.GetHash("Chance", "int"));
		fieldStartPos = bw.Position;
		bw.Write(fieldStartPos);
		bw.Write((int)Chance);
		pos = bw.Position; bw.Position = fieldStartPos; bw.Write(pos); bw.Position = pos;

	} // SerializeBinVersionSafe

	public void DeserializeFromBinFile(string fileName) {
		if (File.Exists(fileName)) {
			DeserializeBin(File.ReadAllBytes(fileName));
		}
	} // DeserializeFromBinFile

	public void DeserializeFromBinFileZip(string fileName) {
		if (File.Exists(fileName)) {
			DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	} // DeserializeFromBinFileZip

	/// <summary>
	/// Skips the leading class name written by SerializeBin.
	/// </summary>
	public void DeserializeBin(byte[] data) {
		using(GBufferReader br = new GBufferReader(data)) {
			br.ReadString();
			DeserializeBin(br);
		}
	} // DeserializeBin

	public void DeserializeBinZip(byte[] data) {
		using(GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
			br.ReadString();
			DeserializeBin(br);
		}
	} // DeserializeBinZip

	/// <summary>
	/// Must read exactly what SerializeBin(GBufferWriter) writes after the class name, in the same
	/// order.
	/// </summary>
	public void DeserializeBin(GBufferReader br) {
		int num = 0; num = br.ReadInt32();
		if (num == -1) {
			Asset = null;
		} else if (num == -2) {
			long id = br.ReadInt64();
			if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
				Asset = (Asset)ClassCreator.StaticObjects[id];
			else
				Asset = null;
		} else if (br.ContainReadObject(num)) {
			Asset = (Asset)br.GetReadObject(num);
		} else {
			Asset = ClassCreator.Create(br.ReadString()) as Asset;
			if (Asset != null) {
				br.AddToReadObject(num, Asset);
				Asset.DeserializeBin(br);
			}
		}
		Chance = br.ReadInt32();
	} // DeserializeBin

	public static ChanceAsset DeserializeObject(byte[] data) {
		using(GBufferReader br = new GBufferReader(data)) {
			br.ReadString();
			return DeserializeObject(br);
		}
	} // DeserializeObject

	public static ChanceAsset DeserializeObject(GBufferReader br) {
		ChanceAsset obj = new ChanceAsset();
		obj.DeserializeBin(br);
		return obj;
	} // DeserializeObject
	/// <summary>
	/// Any exception is logged and reported as false. Fields read before the failure keep their new
	/// values.
	/// </summary>
	public bool DeserializeBinVersionSafe(GBufferReader br) {
		bool deserializeResult = true;
		try {
			int fieldCount = br.ReadInt32();
			for (int i=0; i<fieldCount; i++) {
				DeserializeFieldVersionSafe(br);
			}
		} catch (Exception e) {
			deserializeResult = false;
			Error.AddError(e.Message, "");
		}
		return deserializeResult;
	} // DeserializeBinVersionSafe
	delegate void DReadChanceAssetField(GBufferReader br, ChanceAsset obj);
	/// <summary>
	/// The first key is tried, then the second. If neither is known, the reader jumps to the
	/// recorded end position. When a known reader runs, the end position is ignored, so that reader
	/// must consume the field exactly.
	/// </summary>
	private void DeserializeFieldVersionSafe(GBufferReader br) {
		string hashName = br.ReadString();
		string hashField = br.ReadString();
		int nextPos = br.ReadInt32();
		if (ReadField.ContainsKey(hashName)) {
			ReadField[hashName](br, this);
		} else {
			Error.AddError("DeserializeBinVersionSafe: HashID ChanceAsset." + hashField + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hashField)) {
				ReadField[hashField](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashName ChanceAsset." + hashField + " not found. Goto next field.", "");
				br.Position = nextPos;
			}
		}
	} // DeserializeFieldVersionSafe

	public void DeserializeFromBinFileVersionSafeZip(string fileName) {
		if (File.Exists(fileName)) {
			DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	} // DeserializeFromBinFileVersionSafeZip

	public void DeserializeFromBinFileVersionSafe(string fileName) {
		if (File.Exists(fileName)) {
			DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
	} // DeserializeFromBinFileVersionSafe

	public void DeserializeBinVersionSafe(byte[] data) {
		using(GBufferReader br = new GBufferReader(data)) {
			DeserializeBinVersionSafe(br);
		}
	} // DeserializeBinVersionSafe

	public void DeserializeBinVersionSafeZip(byte[] data) {
		using(GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
			DeserializeBinVersionSafe(br);
		}
	} // DeserializeBinVersionSafeZip

	public static ChanceAsset DeserializeObjectVersionSafe(byte[] data) {
		using(GBufferReader br = new GBufferReader(data)) {
			return DeserializeObjectVersionSafe(br);
		}
	} // DeserializeObjectVersionSafe

	public static ChanceAsset DeserializeObjectVersionSafe(GBufferReader br) {
		ChanceAsset obj = new ChanceAsset();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	} // DeserializeObjectVersionSafe
	/// <summary>
	/// Counts progress steps alongside Save's branches: the start item, one step for the Asset (a
	/// static reference, a nested object counted recursively, or a repeated reference), one step
	/// for Chance when it is non-zero, and the end item.
	/// </summary>
	public void CalcMaxSize(ProgressCalc pc) {
		pc.MaxValue++;
		if (this.Asset != null) {
			if (this.Asset.Asset_ObjectID != 0) {
				pc.IncMax(1);
			}
			else if (!pc.ObjSet.Contains(this.Asset.GetHashCode())) {
				pc.ObjSet.Add(this.Asset.GetHashCode());
				this.Asset.CalcMaxSize(pc);
			}
			else {
				pc.IncMax(1);
			}
		}
		if (Chance != 0) {
			pc.IncMax(1);
		}
		pc.MaxValue++;
	} // CalcMaxSize

	/// <summary>
	/// Builds the output in memory through FileStringSaver and writes the file in one call. SaveStr
	/// instead hands the file name to the saver.
	/// </summary>
	public void Save(string fileName, ProgressCalc prg = null) {
		if (prg != null) {
			CalcMaxSize(prg);
		}
		byte[] res = null;
		using (FileStringSaver fs = new FileStringSaver(prg)) {
			Save(fs, "ChanceAsset", "05F9109EDC01F6F3", ((uint)GetHashCode()).ToString(), ""); // Save
			res = fs.ToArray();
		}
		File.WriteAllBytes(fileName, res);
	} // Save

	public void SaveStr(string fileName, ProgressCalc prg = null) {
		if (prg != null) {
			CalcMaxSize(prg);
		}
		using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
			Save(fs, "ChanceAsset", "05F9109EDC01F6F3", ((uint)GetHashCode()).ToString(), ""); // Save
		}
	} // SaveStr

	/// <summary>
	/// Writes an 'O' start item, a 'P' item for each field, and an 'E' end item named objName. The
	/// Asset becomes a static reference when Asset_ObjectID is set, a nested saved object the first
	/// time its hash code is seen, and otherwise a 'P' item carrying only the hash.
	/// </summary>
	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
		if (objID != "") {
			fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "05F9109EDC01F6F3", FieldID = objID, KeyValue = key, Hash = objHash });
		} else {
			fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
		}
		if (this.Asset != null) { // Save Asset:Asset
			if (this.Asset.Asset_ObjectID != 0) {
				fs.Write(new FSItem('P'){Name = "Asset", ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "3FF910B16201F90D", StaticID = this.Asset.Asset_ObjectID.ToString()}); // Static
			}
			else if (!fs.ObjSet.Contains(this.Asset.GetHashCode())) {
				fs.ObjSet.Add(this.Asset.GetHashCode());
				this.Asset.Save(fs, "Asset", "3FF910B16201F90D", ((uint)this.Asset.GetHashCode()).ToString(), ""); // Local
			}
			else {
				fs.Write(new FSItem('P'){Name = "Asset", Hash = ((uint)this.Asset.GetHashCode()).ToString(), ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "3FF910B16201F90D"});
			}
		}
		// A zero Chance writes no item, so loading leaves Chance at whatever the target already
		// holds, which is 50 on a new instance.
		if (Chance != 0) { // Save Chance:Int
				fs.Write(new FSItem('P'){Name = "Chance", FieldType = "Int", FieldID = "55F910D54F02103B", Value = Chance.ToString()});
		}
		
		fs.Write(new FSItem('E'){Name = objName, FieldID = objID}); // Write End object
	} // Save

	public void Load(string fileName, ProgressCalc prg = null) {
		if (File.Exists(fileName)) {
			using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
				Load(fs);
			}
		}
	} // Load

	public void LoadStr(string fileName, ProgressCalc prg = null) {
		if (File.Exists(fileName)) {
			using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
				Load(fs);
			}
		}
	} // LoadStr

	/// <summary>
	/// Reads items until this object's 'E' item or the end of the file, dispatching each item on
	/// its FieldID.
	/// </summary>
	public void Load(FileStringLoader sr) { // Load
		while (!sr.EndFile) {
			FSItem fsItem = sr.Read();
			if (fsItem.Mode == 'E') return;
			switch (fsItem.FieldID) {
			case "3FF910B16201F90D": { // Read Asset:Asset
				if (fsItem.FieldType == "Class" && fsItem.ClassID == "657FA99E660603D5") {
					// Local
					if (fsItem.Mode == 'E' && fsItem.FieldID == "3FF910B16201F90D") { continue; }
					long id = 0;
					uint hash = 0;
					Asset readObj = null;
					// Resolution order: a registered static id first, then an object already
					// loaded under the same hash, then, for a non-'P' item only, a new Asset
					// loaded from the items that follow. A 'P' item that resolves neither way
					// leaves Asset null.
					if (!string.IsNullOrEmpty(fsItem.StaticID) && fsItem.StaticID != "0") { long.TryParse(fsItem.StaticID, out id); };
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
						readObj =(Asset)ClassCreator.StaticObjects[id];
					} else {
						if (!string.IsNullOrEmpty(fsItem.Hash) && fsItem.Hash != "0") { uint.TryParse(fsItem.Hash, out hash); };
						if (hash != 0 && sr.Exists(hash)) {
							readObj = (Asset)sr.Objects[hash];
						} else if (fsItem.Mode != 'P') {
							readObj = new Asset();
							// Cached before loading, so nested references to the same hash resolve
							// to this object.
							if (hash != 0)
								sr.Objects[hash] = readObj;
							readObj.Load(sr);
						}
					}
					this.Asset = readObj;
					continue;
				}
				if (fsItem.Mode == 'E' && fsItem.FieldID == "3FF910B16201F90D") { continue; }

				// For an unexpected field type, items are skipped up to the end item carrying this
				// FieldID.
				do { fsItem = sr.Read(); if (fsItem.Mode == 'E' && fsItem.FieldID == "3FF910B16201F90D") break; } while (!sr.EndFile);
			} break; // Read Asset:Asset
			case "55F910D54F02103B": { // Read Chance:Int
				if (fsItem.FieldType == "Int") {
					if (!(fsItem.Mode == 'E' && fsItem.FieldID == "55F910D54F02103B")) {
						Chance = fsItem.AsInt();
					}
				} else if (!(fsItem.Mode == 'E' && fsItem.FieldID == "55F910D54F02103B")) {
					do { fsItem = sr.Read(); if (fsItem.Mode == 'E' && fsItem.FieldID == "55F910D54F02103B") break; } while (!sr.EndFile);
				}
			} break; // Read Chance:Int
		}
	}
} // Load

	/// <summary>
	/// Finds the ChanceAsset item in the string and applies it only if it has fields. The root item
	/// is freed whether or not applying succeeds.
	/// </summary>
	public void LoadMod(string data) {
		using (GStringReader sr = new GStringReader(data)) {
			if (sr.RootObject != null) {
				ReadItem ri = sr.RootObject.ReadObject("ChanceAsset");
				try {
					if (ri != null && ri.Fields != null && ri.Fields.Count>0) {
						LoadMod(ri);
					}
				}
				catch (Exception e) {
					throw e;
				}
				finally {
					sr.RootObject.Free();
				}
			}
		}
	} // LoadMod

	/// <summary>
	/// Only fields present in the item change. An Asset item with a ValueID swaps in a registered
	/// static object, and an unknown id leaves Asset as it was. Without a ValueID, the nested
	/// values update the existing Asset in place.
	/// </summary>
	public void LoadMod(ReadItem sr) {
		if (sr == null) { return; }
		long id = 0;
		ReadItem ri = null;
		if (sr.Exists("Asset")) {
			ri = sr.ReadObject("Asset");
			if (ri != null) {
				if (ri.Exists("ValueID")) {
					id = ri.ReadInt64("ValueID");
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) {
						this.Asset = (Asset)ClassCreator.AllStaticObjects[id];
					}
				} else {
					// Asset's own fields are read from the nested item; a null Asset is left null.
					if (this.Asset != null) this.Asset.LoadMod(ri); // Asset
				}
			}
		}
		if (sr.Exists("Chance")) {
			Chance = sr.ReadInt32("Chance"); // Chance
		}
	} // LoadMod

	public void InitMod(string data) {
		using (GStringReader sr = new GStringReader(data)) {
			if (sr.RootObject != null) {
				ReadItem ri = sr.RootObject.ReadObject("ChanceAsset");
				try {
					if (ri != null && ri.Fields != null && ri.Fields.Count>0) {
						InitMod(ri);
					}
				}
				catch (Exception e) {
					throw e;
				}
				finally {
					sr.RootObject.Free();
				}
			}
		}
	} // InitMod

	/// <summary>
	/// Works like LoadMod but only resolves the Asset's ValueID reference; Chance and nested Asset
	/// values are left untouched.
	/// </summary>
	public void InitMod(ReadItem sr) {
		if (sr == null) { return; }
		long id = 0;
		ReadItem ri = null;
		if (sr.Exists("Asset")) {
			ri = sr.ReadObject("Asset");
			if (ri != null) {
				if (ri.Exists("ValueID")) {
					id = ri.ReadInt64("ValueID");
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id)) {
						this.Asset = (Asset)ClassCreator.AllStaticObjects[id];
					}
				}
			}
		}
	} // InitMod

	public string Serialize(string tag_name) {
		if (tag_name == "") tag_name = "ChanceAsset";
		using (GStringWriter sw = new GStringWriter()) {
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	} // Serialize
	
	/// <summary>
	/// Writes the object tag, the ClassID that Deserialize checks, and then the Asset, either as an
	/// object id or as a hash followed by its nested object the first time that hash appears in
	/// this writer. Chance is written last, even when it is zero.
	/// </summary>
	public void Serialize(GStringWriter sw, string tag_name) {
		if (tag_name == "") tag_name = "ChanceAsset";
		if (sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name);
		sw.WriteField("ClassID", 430393513872586483L);
		if (this.Asset != null) { // Write Asset:Asset
			if (this.Asset.Asset_ObjectID != 0) {
				sw.WriteField("Asset.ObjectID", this.Asset.Asset_ObjectID);
			}
			else {
				sw.WriteField("Asset.Hash", this.Asset.GetHashCode());
				if (!sw.ObjSet.Contains(this.Asset.GetHashCode())) {
					this.Asset.Serialize(sw, "Asset");
					sw.ObjSet.Add(this.Asset.GetHashCode());
				}
			}
		}
		sw.WriteField("Chance", Chance); // Write Chance:Int
		sw.WriteEndObject(tag_name);
	} // Serialize

	public static ChanceAsset Deserialize(string data, string tag_name, bool isStatic = false) {
		if (tag_name == "") tag_name = "ChanceAsset";
		using(GStringReader sr = new GStringReader(data)) {
			if (sr.RootObject != null) {
				ReadItem ri = sr.RootObject.ReadObject(tag_name);
				try {
					if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
						ChanceAsset obj = new ChanceAsset();
						// A ClassID mismatch still returns a new object with default values, not
						// null. Null comes only when the tag is missing or has no fields.
						if (ri.ReadInt64("ClassID") == 430393513872586483L)
							obj.Deserialize(ri, isStatic);
						return obj;
					}
				}
				catch (Exception e) {
					throw e;
				}
				finally {
					sr.RootObject.Free();
				}
			}
		}
		return null;
	} // Deserialize

	/// <summary>
	/// Asset is reset first, so an item without Asset fields leaves it null.
	/// </summary>
	public void Deserialize(ReadItem sr, bool isStatic = false) {
		this.Asset = null;
		if (sr != null) {
			int hash = 0;
			long id = 0;

			// With isStatic set, a StaticObjectID registers this object in AllStaticObjects unless
			// that id is already taken.
			if (sr.Exists("StaticObjectID") && isStatic) {
				ChanceAsset_ObjectID = sr.ReadInt64("StaticObjectID");
				if (ChanceAsset_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ChanceAsset_ObjectID)) {
					ClassCreator.AllStaticObjects[ChanceAsset_ObjectID] = this;
				}
			}
			if (sr.Exists("Asset.ObjectID")) { // Read Asset:Asset
				id = sr.ReadInt64("Asset.ObjectID");
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
				this.Asset = (Asset)ClassCreator.StaticObjects[id];
				}
			} else if (sr.Exists("Asset") || sr.Exists("Asset.Hash")) {
				// A hash of 0, or one this reader has not seen, builds a new Asset from the nested
				// "Asset" item. A non-zero hash is then cached so later references in the same
				// reader reuse that Asset.
				hash = sr.ReadInt32("Asset.Hash");
				if (hash != 0 && sr.StringReader.Exists(hash)) {
					this.Asset = (Asset)sr.StringReader.Objects[hash];
				} else {
					this.Asset = new Asset();
					ReadItem sri = sr.ReadObject("Asset");
					this.Asset.Deserialize(sri, isStatic);
					if (hash != 0) sr.StringReader.Objects[hash] = this.Asset;
				}
			}
			Chance = sr.ReadInt32("Chance"); // Read Chance:Int
		}
	} // Deserialize
} // ChanceAsset

} // LogicEngine
