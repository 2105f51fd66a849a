/*
 * Gives an object a unique ID and a hash ID, and moves it through several storage formats: a
 * packed list of dictionaries, plain and version-tolerant binary (each optionally compressed), a
 * text stream of FSItem records, and a tagged string format read through GStringReader. Both
 * binary writers begin with the class name string, and the byte-array readers skip that string
 * before reading fields, so writers and readers must be used in matching pairs. Version-tolerant
 * data stores a field count, then for each field two hash keys, an end offset and the value, and
 * the static ReadField table maps either key to a reader. Pack and UnPack use Pack_ID, Pack_Num
 * and a per-call cache so an object reached twice in one pass is stored once and referenced by
 * index.
 */
using System;
using System.IO;
using System.Collections.Generic;

/// @file BaseObject.cs
namespace LogicEngine {
	public class BaseObject : IAsset, IPackable, IClonable
	{
		/// <summary>
		/// Invoked by the parameterless constructor with each new instance; the copy constructor
		/// does not raise it.
		/// </summary>
		public static Action<BaseObject> OnObjectCreated;
		/// <summary>
		/// Pack_ID holds the pass id of the last Pack call that stored this object, and Pack_Num
		/// holds its entry number in that pass's list; together they let a second visit in the same
		/// pass return a reference instead of adding an entry.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public BaseObject PrototypeObject;
		/// <summary>
		/// Static_ObjectID returns this value, and Pack emits a static reference instead of data
		/// when ClassCreator.StaticObjects holds it.
		/// </summary>
		public long BaseObject_ObjectID;
		public long GetID()
		{
			return ID;
		}

		public virtual string EditorObjectName { get; set; }
		public string GetEditorName()
		{
			return EditorObjectName;
		}

		public virtual long Static_ObjectID
		{
			get { return BaseObject_ObjectID; }
		}

#region AUTO NEW HASH ID
		private int hashID;
		/// <summary>
		/// The constructor assigns a hash, but the copy constructor leaves hashID at 0, so the
		/// first read there draws one; Interlocked.Exchange makes that store atomic.
		/// </summary>
		public int HashID {
			get {
				if (hashID==0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
#endregion

		/// <summary>
		/// This initializer runs for both constructors, so every instance starts with a new UIN.
		/// </summary>
		public long ID = Uin.NewUIN;
		/// <summary>
		/// Subscribers to OnObjectCreated see the object before any derived constructor body has
		/// run.
		/// </summary>
		public BaseObject()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }
		public virtual void GetAbilityFieldList (List<object> list, bool goInDeep = false) { }

		~BaseObject()
		{
		}

		/// <summary>
		/// Copies only ID from obj; a null source leaves this object unchanged.
		/// </summary>
		public void CopyFrom(BaseObject obj)
		{
			if (obj == null)
				return;
			this.ID = obj.ID;
		}

		/// <summary>
		/// With a non-null source the initializer's UIN is replaced by another new one and no field
		/// of obj is copied; a null source keeps the initializer's UIN.
		/// </summary>
		public BaseObject(BaseObject obj)
		{
			if (obj == null)
				return;
			ID = Uin.NewUIN;
		}

		/// <summary>
		/// With ID at 0, Pack omits the "ID" key, Save writes no ID record and CalcMaxSize counts
		/// one record less.
		/// </summary>
		public virtual void Clear()
		{
			ID = 0;
		}

		/// <summary>
		/// Both clone methods use the copy constructor, so the result is a BaseObject with a fresh
		/// ID rather than the source's.
		/// </summary>
		public BaseObject Clone()
		{
			return new BaseObject(this);
		}

		public object CloneObject()
		{
			return new BaseObject(this);
		}

		public virtual List<Dictionary<string, object>> PackObject()
		{
			var list = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass id. Pack_ID left over from an
			// earlier pass will not match, so every call packs the object again.
			var pkID = ClassCreator.NewPackID();
			Pack(list, pkID);
			return list;
		}

		/// <summary>
		/// Returns a "Class#n" reference string instead of the data. The order of checks matters: a
		/// registered static object is referenced by its static ID and never added; an object
		/// already packed in this pass returns its stored Pack_Num; otherwise a new dictionary is
		/// added, and the value Global.AddItem returns is stored as Pack_Num, written under
		/// "Pack_Num" and used in the reference.
		/// </summary>
		public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			var cls = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return cls + "#" + Static_ObjectID;
			if (Pack_ID == packID)
				return cls + "#" + Pack_Num;
			var dd = new Dictionary<string, object>();
			var i = Global.AddItem(packList, dd);
			Pack_ID = packID;
			Pack_Num = i;
			dd["Pack_Num"] = i;
			// ID is stored as a string, and UnPack turns it back into a long with Convert.ToInt64.
			if (ID != 0)
				dd["ID"] = ID.ToString();
			return cls + "#" + i;
		}

		/// <summary>
		/// Entry 0 is taken as the root object; a null or empty list, or a null first entry,
		/// returns null.
		/// </summary>
		public static BaseObject UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
				return (BaseObject)UnPack(packList, 0, new Dictionary<int, object>());
			return null;
		}

		/// <summary>
		/// An id with any bit set above the low 32 is looked up only in ClassCreator.StaticObjects
		/// and yields null if absent; smaller ids index packList, and an index past the end yields
		/// null. objList caches each built object under its index before the fields are read, so a
		/// repeated index returns the same instance.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
				return null;
			}
			var ii = (int)id;
			object obj;
			if (objList.TryGetValue(ii, out obj))
				return obj;
			if (ii >= packList.Count)
				return null;
			var dd = packList[ii];
			var item = new BaseObject();
			objList[ii] = item;
			if (dd.TryGetValue("Pack_Num", out obj))
				item.Pack_Num = Convert.ToInt32(obj);
			if (dd.TryGetValue("ID", out obj))
				item.ID = System.Convert.ToInt64(obj);
			return item;
		}

#region SERIALIZER
#region FILE

#region SERIALIZE BIN
		public virtual void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public virtual void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public virtual byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public virtual byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the class name, then ID as a long; DeserializeBin(GBufferReader) reads only the
		/// long, so an override must write and read its fields in the same order.
		/// </summary>
		public virtual void SerializeBin(GBufferWriter bw)
		{
			bw.Write("BaseObject");
			bw.Write(ID);
		}
#endregion
#region SERIALIZE BIN VERSION SAFE
		public virtual void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public virtual void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public virtual byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public virtual byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public virtual void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("BaseObject");
			bw.Write(1); // field count
			// The two hash keys are written in the order DeserializeFieldVersionSafe reads them:
			// first the key it looks up first, then its fallback.
			bw.Write(Utils.GetHash(3567536618255688389, 8)); bw.Write(Utils.GetHash("ID", "long")); //ID
			// A placeholder offset goes here; after the value is written the writer seeks back,
			// overwrites it with the position just past the field, and returns to the end, so a
			// reader that cannot decode the field can jump over it.
			var p2=bw.Position;
			bw.Write(p2);
			bw.Write(ID);
			var pp = bw.Position;
			bw.Position = p2;
			bw.Write(pp);
			bw.Position = pp;
		}
#endregion
#endregion
#region DESERIALIZE BIN
		public virtual void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		public virtual void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public virtual void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public virtual void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		private delegate void DReadBaseObjectField(GBufferReader br, BaseObject obj);
		/// <summary>
		/// Maps both hash keys of each known field to the same reader; filled once by the static
		/// constructor.
		/// </summary>
		private static Dictionary<string, DReadBaseObjectField> ReadField = new Dictionary<string, DReadBaseObjectField>(); 
		static BaseObject() {
			ReadField[Utils.GetHash("ID", "long")] =
			ReadField[Utils.GetHash(3567536618255688389, 8)] = (br, obj) => {
				obj.ID = br.ReadInt64();
			}; //ID
		}

		/// <summary>
		/// Expects the class name to be consumed already and reads ID directly.
		/// </summary>
		public virtual void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
		}

		public static BaseObject DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Always builds a plain BaseObject; the class name in the data is read by the byte-array
		/// overload and discarded.
		/// </summary>
		public static BaseObject DeserializeObject(GBufferReader br)
		{
			var obj = new BaseObject();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// The class name must already be consumed. Any exception while reading is reported through
		/// Error.AddError and makes the result false; fields read before it keep their new values.
		/// </summary>
		public virtual bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ok = true;
			try {
				var fc = br.ReadInt32();
				for (var i = 0; i < fc; ++i) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception ex) {
				ok = false;
				Error.AddError(ex.Message);
			}
			return ok;
		}

		/// <summary>
		/// Looks the field up by its first key, then by the fallback key; if neither is known the
		/// reader jumps to the stored end offset so the next field starts in the right place. The
		/// first miss is logged even when the fallback succeeds.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var hashID = br.ReadString();
			var hashName = br.ReadString();
			var pos = br.ReadInt32();
			if (ReadField.ContainsKey(hashID)) {
				ReadField[hashID](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID BaseObject." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName BaseObject." + hashName + " not found. Goto next field.");
					br.Position = pos;
				}
			}
		}

		public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public virtual void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public virtual void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public virtual void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static BaseObject DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static BaseObject DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new BaseObject();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
#endregion
#region CALC PROGRESS
		/// <summary>
		/// Counts the records Save writes: one for the start, one for the end, and one IncMax(1)
		/// step for the ID record when ID is non-zero.
		/// </summary>
		public virtual void CalcMaxSize(ProgressCalc pc) { pc.MaxValue++;
		if (ID != 0) pc.IncMax(1);
		pc.MaxValue++; }
#endregion
#region SAVE TEXT
		public virtual void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg)) {
				// The unsigned GetHashCode text serves as objHash, and the bytes are written to
				// the file only after the saver has been disposed.
				Save(fs, "BaseObject", "2D8241F64EB42F67", ((uint)GetHashCode()).ToString(), ""); data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}

		public virtual void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "BaseObject", "2D8241F64EB42F67", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes an 'O' start record, a 'P' record for ID only when it is non-zero, and an 'E' end
		/// record carrying objID; an empty objID gives a start record without class or field IDs.
		/// </summary>
		public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2D8241F64EB42F67", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (this.ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public virtual void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader loader=new FileStringLoader(System.IO.File.ReadAllBytes(fileName),prg)) {
					Load(loader);
				}
		}

		public virtual void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using (FileStringLoader loader=new FileStringLoader(fileName, prg)) {
					Load(loader);
				}
		}

		/// <summary>
		/// Reads records until any 'E' record or the end of input. A record with ID's field ID and
		/// type "Long" sets ID; one with that field ID but another type makes the reader skip ahead
		/// to an 'E' record with the same field ID. Records with other field IDs are passed over.
		/// </summary>
		public virtual void Load(FileStringLoader sr)
		{
			while(!sr.EndFile) {
				var item = sr.Read();
				if (item.Mode == 'E')
					return;
				var fieldID = item.FieldID;
				if (fieldID== "31826FA7165422C5") {
					var fsi = item;
					if (item.FieldType== "Long") {
						if (fsi.Mode != 'E' || fsi.FieldID != "31826FA7165422C5") {
							this.ID = fsi.AsLong();
						}
					} else if (fsi.Mode != 'E' || fsi.Mode == 'E' && fsi.FieldID != "31826FA7165422C5") {
						do {
							fsi = sr.Read();
							if (fsi.Mode == 'E' && fsi.FieldID == "31826FA7165422C5")
								break;
						} while (!sr.EndFile);
					}
				}
			}
		}
#endregion
#region LOAD_MOD
		/// <summary>
		/// Applies the "BaseObject" element only when it has at least one field; RootObject.Free
		/// runs whether or not LoadMod throws.
		/// </summary>
		public virtual void LoadMod(string data)
		{
			using (GStringReader reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					var item = reader.RootObject.ReadObject("BaseObject");
					try {
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							LoadMod(item);
					} catch (Exception ex) {
						throw ex;
					} finally {
						reader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Changes only fields present in the data, so an item without "ID" keeps the current ID.
		/// </summary>
		public virtual void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			if (sr.Exists("ID"))
				this.ID = sr.ReadInt64("ID");
		}
#endregion

		public virtual void InitMod(string data)
		{
			using (GStringReader reader = new GStringReader(data)) {
				if (reader.RootObject!=null) {
					var item = reader.RootObject.ReadObject("BaseObject");
					try {
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							InitMod(item);
					} catch (Exception ex) {
						throw ex;
					} finally {
						reader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing here; InitMod(string) reaches it only for an element with fields.
		/// </summary>
		public virtual void InitMod(ReadItem sr)
		{
		}
#region SERIALIZE XML
		public virtual string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "BaseObject";
			using (GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// ClassID is written before ID, and the static Deserialize compares it before loading
		/// fields; an empty tag name becomes "BaseObject".
		/// </summary>
		public virtual void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "BaseObject";
			if (sw == null)
				sw=new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3279256004817334119);
			sw.WriteField("ID", ID);
			sw.WriteEndObject(tag_name);
		}
#endregion
#region DESERIALIZE XML
		/// <summary>
		/// Returns a new BaseObject whenever the element has fields, but fills it only if ClassID
		/// matches the value Serialize writes; otherwise it keeps its constructor-made ID. A
		/// missing root or element, or an element with no fields, returns null.
		/// </summary>
		public static BaseObject Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "BaseObject";
			using (GStringReader reader = new GStringReader(data)) {
				if (reader.RootObject!=null) {
					var item = reader.RootObject.ReadObject(tag_name);
					try {
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							var obj=new BaseObject();
							if (item.ReadInt64("ClassID") == 3279256004817334119)
								obj.Deserialize(item, isStatic);
							return obj;
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						reader.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// When isStatic is true and a "StaticObjectID" field exists, its value goes into
		/// BaseObject_ObjectID, and a non-zero value not already present registers this object in
		/// ClassCreator.AllStaticObjects, keeping any existing entry. ID is then read without an
		/// Exists check.
		/// </summary>
		public virtual void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null) {
				if (sr.Exists("StaticObjectID") & isStatic) {
					BaseObject_ObjectID = sr.ReadInt64("StaticObjectID");
					if (BaseObject_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(BaseObject_ObjectID))
						ClassCreator.AllStaticObjects[BaseObject_ObjectID] = this;
				}
				this.ID = sr.ReadInt64("ID");
			}
		}
#endregion
#endregion
	}
}
