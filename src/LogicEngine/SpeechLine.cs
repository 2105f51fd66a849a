/*
 * Defines a speech line that holds two tag IDs, one for a male and one for a female variant, and
 * resolves each to text through TagValues. The same two IDs are written and read in several
 * formats: a pack list of dictionaries with "Name#num" references, a plain binary layout, a binary
 * layout keyed per field that can skip unknown fields, an item stream (Save/Load), and tagged
 * string objects (Serialize/Deserialize, LoadMod). Reading back needs the same format and order
 * that wrote the data. The binary byte[] readers first skip the leading class-name string that the
 * writers emit. Static objects found by ID in ClassCreator tables are referenced by ID instead of
 * being copied.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.IO.Compression;

using UnityEngine;

namespace LogicEngine
{
	public class SpeechLine: IPackable, IClonable
	{
		/// <summary>
		/// Raised by the parameterless constructor only, so objects made by the copy constructor or
		/// by Clone do not raise it.
		/// </summary>
		public static Action<SpeechLine> OnObjectCreated;

		/// <summary>
		/// Pack_Num is this object's index in the current pack list. Pack_ID is the token of the
		/// pack pass that assigned that index. Together they let Pack detect an object already
		/// written in the same pass.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;

		public SpeechLine PrototypeObject;

		public long SpeechLine_ObjectID; // static object id field

		/// <summary>
		/// Maps a field key to its reader. The static constructor registers each field under two
		/// keys.
		/// </summary>
		private static Dictionary<string, DReadSpeechLineField> ReadField = new Dictionary<string, DReadSpeechLineField>();

		public DOnGetTagValue<SpeechLine> OnGetTag_Male;
		public long Male_TagID = 0L; 
		public DOnGetTagValue<SpeechLine> OnGetTag_Female;
		public long Female_TagID = 0L; 

		public string EditorObjectName{ get; set; }
		
		public long Static_ObjectID {
			get {
				return SpeechLine_ObjectID;
			}
		}

		static SpeechLine()
		{
			// Both the ID key and the name/type hash key point to the same lambda, so
			// DeserializeFieldVersionSafe can match a field by either one.
			ReadField[Utils.GetHash("Male", "long")] = ReadField[Utils.GetHash(5148541783973645104L, 8L)] = (GBufferReader br, SpeechLine obj) => { obj.Male_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Female", "long")] = ReadField[Utils.GetHash(6877924061838658650L, 8L)] = (GBufferReader br, SpeechLine obj) => { obj.Female_TagID = br.ReadInt64(); };

		}

		public string Male { 
			// Looks up the text for the tag ID. If a hook is set, the hook gets this object and
			// the looked-up text and returns the final value.
			get { return OnGetTag_Male == null ? TagValues.GetValue(Male_TagID) : OnGetTag_Male(this, TagValues.GetValue(Male_TagID)); }
		}

		public string Female { 
			get { return OnGetTag_Female == null ? TagValues.GetValue(Female_TagID) : OnGetTag_Female(this, TagValues.GetValue(Female_TagID)); }
		}

		public int HashID {
			get {
				// The copy constructor never sets hashID, so clones get their hash here on first
				// read. Interlocked.Exchange makes the store atomic.
				if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		
		private int hashID;
		public SpeechLine()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            
        }

		~SpeechLine()
		{
		}

		public void CopyFrom(SpeechLine obj)
		{
		}


		/// <summary>
		/// Copies only the two tag IDs. The object ID, pack state, hooks and editor name stay at
		/// their defaults, and hashID stays 0 until HashID is read.
		/// </summary>
		public SpeechLine(SpeechLine obj)
		{
			if (obj == null)
				return;

			Male_TagID = obj.Male_TagID;
			Female_TagID = obj.Female_TagID;
		}

		public void Clear()
		{

		}

		public SpeechLine Clone()
		{
			return new SpeechLine(this);
		}
		
		public object CloneObject()
		{
			return new SpeechLine(this);
		}

		public List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pack token; a packID left from an
			// earlier pack in the object will not match a new one.
			long packID = ClassCreator.NewPackID(); 
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string instead of the data when the object is already represented. A
		/// registered static object gives "SpeechLine#&lt;objectID&gt;". An object already packed
		/// in this pass gives "SpeechLine#&lt;Pack_Num&gt;", so shared or cyclic references are
		/// written once.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID) 
		{
			string name = GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return name + "#" + Static_ObjectID;
			
			if (Pack_ID == packID)
				return name + "#" + Pack_Num;
			
			var item = new Dictionary<string, object>();
			// The item is added and its index recorded before the fields are written, so a
			// reference back to this object during packing resolves to this index.
			int num = Global.AddItem(packList, item);
			Pack_ID = packID;
			Pack_Num = num;

			item["Pack_Num"] = num;


			// The ID is stored as a string and is only written when the resolved text is non-null.
			// UnPack turns it back into a long with Convert.ToInt64.
			if (Male != null) item["Male"] = Male_TagID.ToString();
			if (Female != null) item["Female"] = Female_TagID.ToString();

			return name + "#" + num;
		}

		
		/// <summary>
		/// Unpacking starts at index 0, the first item PackObject adds for the root object.
		/// </summary>
		public static SpeechLine UnPackObject(List<Dictionary<string, object>> packList) 
		{
			if (packList != null && packList.Count > 0) {
				if (packList[0] != null) {
					var objList = new Dictionary<int, object>();
					return (UnPack(packList, 0, objList)) as SpeechLine;
				}
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) 
		{
			// An id with any bit set above the low 32 is treated as a static object ID. A smaller
			// id is an index into packList; for example, id 3 reads packList[3].
			if ((id >> 32) != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			} else 
			{
				var num = (int)id;
				object val;
				if (objList.TryGetValue(num, out val))
					return val;

				if (num < packList.Count) {
					var item = packList[num];
					var obj = new SpeechLine();
					// The new object is cached before its fields are read, so a later lookup of
					// the same index returns this instance.
					objList[num] = obj;
					if (item.TryGetValue("Pack_Num", out val)) obj.Pack_Num = Convert.ToInt32(val);
					if (item.TryGetValue("Male", out val)) obj.Male_TagID = Convert.ToInt64(val); 
					if (item.TryGetValue("Female", out val)) obj.Female_TagID = Convert.ToInt64(val); 
					return obj;
				}
			}
			return null;
		}
		

 

		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		public byte[] SerializeBin()
		{
			using(var bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using(var bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes a fixed layout: the class name, then Male_TagID, then Female_TagID.
		/// DeserializeBin(GBufferReader) reads the two longs in the same order.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("SpeechLine");		
			bw.Write(Male_TagID);
			bw.Write(Female_TagID);

		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		public byte[] SerializeBinVersionSafe()
		{
			using(var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using(var bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// For each field, the layout is: an ID key, a name/type hash key, an int slot, then the
		/// value. The slot is first written as a placeholder, then overwritten with the position
		/// just after the value, so a reader can jump past a field it does not know.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("SpeechLine");			
			bw.Write(2);			// number of fields
			bw.Write(Utils.GetHash(5148541783973645104L, 8L));	// field Male ID

			bw.Write(Utils.GetHash("Male", "long"));	// field Male hash
			int pos0 = bw.Position;
			bw.Write(pos0);		// field Male seek position

			bw.Write(Male_TagID);

			int pos1 = bw.Position;
			// Seeks back to the placeholder, patches it, then returns to the end so the next field
			// is appended.
			bw.Position = pos0;
			bw.Write(pos1);	// field Male write actual position
			bw.Position = pos1;

			bw.Write(Utils.GetHash(6877924061838658650L, 8L));	// field Female ID

			bw.Write(Utils.GetHash("Female", "long"));	// field Female hash
			pos0 = bw.Position;
			bw.Write(pos0);		// field Female seek position

			bw.Write(Female_TagID);

			pos1 = bw.Position;
			bw.Position = pos0;
			bw.Write(pos1);	// field Female write actual position
			bw.Position = pos1;
		}

		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeBin(byte [] data)
		{
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public void DeserializeBinZip(byte [] data)
		{
			using(var br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Expects the reader to be past the class-name string already, as the byte[] overloads
		/// arrange.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			Male_TagID = br.ReadInt64();
			Female_TagID = br.ReadInt64();
		}

		public static SpeechLine DeserializeObject(byte [] data)
		{
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static SpeechLine DeserializeObject(GBufferReader br)
		{
			var newItem = new SpeechLine();
			newItem.DeserializeBin(br);
			return newItem;
		}
		
		/// <summary>
		/// Reads a field count, then that many fields. On any exception the error is logged and
		/// false is returned, and fields read before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var ok = true;
			try{
				var count = br.ReadInt32();
				for(int i = 0; i < count; ++i) {
					DeserializeFieldVersionSafe(br);
				}
			} catch(Exception e) {
					ok = false;
					Error.AddError(e.Message, "");
			}
			return ok;
		}
	
		delegate void DReadSpeechLineField(GBufferReader br, SpeechLine obj);

		/// <summary>
		/// Tries the ID key first, then the name/type hash key. If neither is known, it seeks to
		/// the stored end position, skipping the value without knowing its type.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var id = br.ReadString();
			var hash_name = br.ReadString();
			var posValue = br.ReadInt32();

			if (ReadField.ContainsKey(id)) {
				ReadField[id](br, this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashID SpeechLine." + hash_name + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(hash_name)) {
				ReadField[hash_name](br, this);
				return;
			}

			Error.AddError("DeserializeBinVersionSafe: HashName SpeechLine." + hash_name + " not found. Goto next field.", "");
			br.Position = posValue;
		}

 
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeBinVersionSafe(byte [] data)
		{
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public void DeserializeBinVersionSafeZip(byte [] data)
		{
			using(var br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static SpeechLine DeserializeObjectVersionSafe(byte [] data)
		{
			using(var br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static SpeechLine DeserializeObjectVersionSafe(GBufferReader br)
		{
			var newItem = new SpeechLine();
			newItem.DeserializeBinVersionSafe(br);
			return newItem;
		}


		/// <summary>
		/// Adds one step for the object start, one per nonzero tag, and one for the end, matching
		/// the items Save writes. With both tags set, MaxValue grows by 4.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Male_TagID != 0) pc.IncMax(1);
			if (Female_TagID != 0) pc.IncMax(1);
			pc.MaxValue++;
		}

		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			
			byte[] data = null;	
			using(var fs = new FileStringSaver(prg)) {
				// The object hash passed is the runtime GetHashCode cast to uint, so it can differ
				// between runs.
				Save(fs, "SpeechLine", "1E734B5E97014929", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);

			using(var fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "SpeechLine", "1E734B5E97014929", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' start item, a 'P' item for each nonzero tag, and an 'E' end item with the
		/// same objID. Zero tags are omitted, so Load leaves those fields unchanged.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class" , ClassID = "1E734B5E97014929", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key , Hash = objHash });

			if (Male_TagID != 0) fs.Write(new FSItem('P') { Name = "Male", FieldType = "Long", FieldID ="47734B7971014B30", Value = Male_TagID.ToString()});
			if (Female_TagID != 0) fs.Write(new FSItem('P') { Name = "Female", FieldType = "Long", FieldID ="5F734B7E52014C5A", Value = Female_TagID.ToString()});
			fs.Write(new FSItem('E') { Name = objName, FieldID =  objID});
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using(var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					Load(fs);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using(var fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' item or the end of the stream, dispatching on FieldID. Unknown
		/// IDs are ignored.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while(!sr.EndFile) {
				var fsItem = sr.Read();
				if (fsItem.Mode == 'E') return;
 
				switch(fsItem.FieldID) {
					case "47734B7971014B30":
					{
						var frec10 = fsItem;
						// A Long item sets the field. For any other type, items are read and
						// dropped until an 'E' item carrying this field's ID.
						if (fsItem.FieldType == "Long") {
							if (frec10.Mode == 'E' && frec10.FieldID == "47734B7971014B30") continue;
							Male_TagID = frec10.AsLong();
						} else 
						if (frec10.Mode == 'E' && (frec10.Mode != 'E' || frec10.FieldID == "47734B7971014B30")) continue;
						else {
							do {
								frec10 = sr.Read();
								if (frec10.Mode == 'E' && frec10.FieldID == "47734B7971014B30") break;

							} while(!sr.EndFile);
						}

					}
					break;
					case "5F734B7E52014C5A":
					{
						var frec11 = fsItem;
						// Same handling as the Male case: a Long value is stored, otherwise items
						// are skipped up to this field's end item.
						if (fsItem.FieldType == "Long") {
							if (frec11.Mode != 'E' || frec11.FieldID != "5F734B7E52014C5A") Female_TagID = frec11.AsLong();
						} else 
						if (frec11.Mode != 'E' || frec11.Mode == 'E' && frec11.FieldID != "5F734B7E52014C5A") {
							do {
								frec11 = sr.Read();
								if (frec11.Mode == 'E' && frec11.FieldID == "5F734B7E52014C5A") break;

							} while(!sr.EndFile);
						}

					}
					break;
				}
			} // while
		} // Load

		public void LoadMod(string data)
		{
			using(var reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					var sr = reader.RootObject.ReadObject("SpeechLine");
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
							LoadMod(sr);
					} catch(Exception e) {
						throw e;
					} finally {
						// The root object is freed whether or not loading throws.
						reader.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only fields present in the data are overwritten, so this applies partial changes to
		/// existing values.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("Male")) Male_TagID = sr.ReadInt64("Male");
			if (sr.Exists("Female")) Female_TagID = sr.ReadInt64("Female");
		}

		public void InitMod(string data)
		{
			using(var reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					var sr = reader.RootObject.ReadObject("SpeechLine");
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
							InitMod(sr);
					} catch(Exception e) {
						throw e;
					} finally {
						reader.RootObject.Free();
					}
				}
			}
		}

		public void InitMod(ReadItem sr)
		{
			
		}

		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "SpeechLine";
			using(var sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Unlike Save, both IDs are always written, including zeros. The ClassID field lets
		/// Deserialize check the object type.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "SpeechLine";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 2194180313092016425L);
			sw.WriteField("Male", Male_TagID);
			sw.WriteField("Female", Female_TagID);
			sw.WriteEndObject(tag_name);
		}

		public static SpeechLine Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "SpeechLine";
			using(var reader = new GStringReader(data)) {
				if (reader.RootObject != null) {
					var sr = reader.RootObject.ReadObject(tag_name);
					try {
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
							var obj = new SpeechLine();
							// If the ClassID does not match, a new object with default fields is
							// still returned.
							if (sr.ReadInt64("ClassID") == 2194180313092016425L)
								obj.Deserialize(sr, isStatic);
							return obj;
						}
					} catch(Exception e) {
						throw e;
					} finally {
						reader.RootObject.Free();
					}
				}
			}

			return null;
		}

		/// <summary>
		/// A static object ID is only taken when isStatic is set. It is registered only if that ID
		/// is not already in AllStaticObjects, so the first object loaded with an ID keeps it.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr == null) return;
			if (sr.Exists("StaticObjectID") && isStatic) {
				SpeechLine_ObjectID = sr.ReadInt64("StaticObjectID");
				if (SpeechLine_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(SpeechLine_ObjectID))
					ClassCreator.AllStaticObjects[SpeechLine_ObjectID] = this;
			}

			Male_TagID = sr.ReadInt64("Male");
			Female_TagID = sr.ReadInt64("Female");
		}
 	}

}
