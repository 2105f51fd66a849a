/*
 * Holds one tag id and converts it to and from several forms: a list of dictionaries for packing,
 * a plain binary stream, a version-safe binary stream with per-field hashes and skip offsets, an
 * item-based saver and loader, and a named-field string reader and writer. Each writer has a
 * matching reader that expects the same leading type-name string or object name. Pack and UnPack
 * share the Pack_ID and Pack_Num state on the object so that repeated objects become references.
 * The version-safe reader looks up fields through the static ReadField table built in the static
 * constructor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Threading;
using System;
using System.IO;

namespace LogicEngine
{
	public class DataTag: IPackable , IClonable {
		//Информация для Паковки и последующей Распаковки
		public int Pack_Num;
		/// <summary>
		/// Pack_ID records the pack pass that last wrote this object, and Pack_Num records its
		/// entry number in that pass. Pack compares Pack_ID with the current pass to decide whether
		/// to emit a reference.
		/// </summary>
		public long Pack_ID;
		public DataTag PrototypeObject;
////Информация для ReadVersionSafe

		public long DataTag_ObjectID;
		private delegate void DReadDataTagField(GBufferReader br, DataTag obj);
		/// <summary>
		/// Maps field hashes to reader delegates for version-safe loading; it is filled once in the
		/// static constructor.
		/// </summary>
		private static Dictionary<string, DReadDataTagField> ReadField;

		static DataTag()
		{
			ReadField = new Dictionary<string, DReadDataTagField>();
			//Version Safe. Tag
			ReadField[Utils.GetHash("Tag", "long")] = (br, obj) => { obj.Tag_TagID = br.ReadInt64(); };
			// The same reader is registered under the hash of the field's id constant, so a record
			// can be resolved by either its id hash or its name hash.
			ReadField[Utils.GetHash(0x3BACE95859057E00, 0x8)] = ReadField[Utils.GetHash("Tag", "long")];
		}
	
		/// <summary>
		/// Raised from the parameterless constructor, so copies, clones and unpacked or
		/// deserialized objects also trigger it.
		/// </summary>
		public static System.Action<DataTag> OnObjectCreated;

		public string EditorObjectName { get; set; }
		public long Static_ObjectID { get { return DataTag_ObjectID; } }
	
		/// <summary>
		/// When set, the Tag getter passes the object and the resolved tag string to this hook and
		/// returns the hook's result instead.
		/// </summary>
		public DOnGetTagValue<DataTag> OnGetTag_Tag;
		//В этой переменной хранится сам элемент данных
		public long Tag_TagID;
		//Расчетный:
		public string Tag {get{ return (OnGetTag_Tag == null)?TagValues.GetValue(Tag_TagID):OnGetTag_Tag(this, TagValues.GetValue(Tag_TagID)); }}		private int hashID;
		/// <summary>
		/// If hashID is still zero, a new hash is assigned through Interlocked.Exchange on first
		/// read.
		/// </summary>
		public int HashID { get {if (hashID == 0) {Interlocked.Exchange(ref hashID, ClassCreator.NewHash);}
						return hashID;}}

		public DataTag()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
	
		public virtual void GetFieldList(List<object> list, bool goInDeep = false) {}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {}

		~DataTag()
		{
		}
	
		//Копировать значение из другого объекта (замещает все элементы объекта)
		public void CopyFrom(DataTag obj)
		{
		}
	
		/// <summary>
		/// Copying from null leaves a default object. Only Tag_TagID is copied, so the copy gets
		/// its own hash and no pack or static id.
		/// </summary>
		public DataTag(DataTag obj) : this()
		{
			if (obj == null) {
				return;
			}
			Tag_TagID = obj.Tag_TagID;
		}
		public void Clear()
		{
		}
	
		public DataTag Clone()
		{
			return new DataTag(this);
		}

		public object CloneObject()
		{
			return new DataTag(this);
		}

		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each pack call its own id, so objects already written in
			// this pack are seen as references.
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string of the form "TypeName#number". Static objects use their
		/// static id, objects already written in this pass reuse their Pack_Num, and any other
		/// object gets a new entry.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string typeName = this.GetType().Name;
			// Registered static objects are never expanded into the list; only their id is
			// emitted.
			if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return typeName + "#" + Static_ObjectID;
			}
			// This object was already written in this pass, so shared or cyclic references point
			// back to the same entry.
			if (this.Pack_ID == packID) {
				return typeName + "#" + Pack_Num;
			}
			Dictionary<string, object> packObj = new Dictionary<string, object>();
			// Pack_ID and Pack_Num are set right after the entry is added, so any nested reference
			// to this object that is reached afterwards resolves to this entry.
			int num = Global.AddItem(packList, packObj);
			Pack_ID = packID;
			Pack_Num = num;
			packObj["Pack_Num"] = num;
			// The null check is on the resolved Tag string, but the value written is the numeric
			// id as a string, which UnPack parses back with Convert.ToInt64.
			if (Tag != null) {packObj["Tag"] = Tag_TagID.ToString();}
			return typeName + "#" + num;
		}
		public static DataTag UnPackObject(List<Dictionary<string, object>> packList)
		{
			// A null or empty list, or a null first entry, yields null. Otherwise entry 0 is
			// treated as the root.
			if (packList == null || packList.Count <= 0 || packList[0] == null) {
				return null;
			}
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return UnPack(packList, 0, objList) as DataTag;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with nonzero upper 32 bits is a static object id: 1L<<32 is looked up in
			// StaticObjects, while 7 indexes packList[7].
			if ((id >> 32) != 0) {
				if (ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
				return null;
			}
			int num = ((int)id);
			object obj = null;
			// Entries already unpacked in this call are returned directly, so shared references
			// map to one instance.
			if (objList.TryGetValue(num, out obj)) {
				return obj;
			}
			// An index past the list yields null instead of throwing.
			if (num >= packList.Count) {
				return null;
			}
			Dictionary<string, object> packObj = packList[num];
			DataTag unpackObj = new DataTag();
			// Registered before its fields are read, so a reference back to this entry during
			// unpacking finds the same object.
			objList[num] = unpackObj;
			if (packObj.TryGetValue("Pack_Num", out obj)) {unpackObj.Pack_Num = Convert.ToInt32(obj);}
			//Начало TagID Unpack
			if (packObj.TryGetValue("Tag", out obj)) {
				unpackObj.Tag_TagID = Convert.ToInt64(obj);
			}
			//Конец TagID Unpack
			return unpackObj;
		}
	

		//Запись в файл в бинарном представлении (словарь в кодировке UTF8 + Данные)
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
	
		/// <summary>
		/// Same bytes as SerializeBin, passed through Utils.CompressData before writing; the
		/// DeserializeFromBinFileZip method reverses this.
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
	
	
		public byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return (bw.ToArray());
			}
		}
	
		public byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
	
		public void SerializeBin( GBufferWriter bw)
		{
			// The type-name header must come first, because every byte-array reader skips one
			// string before reading fields.
			bw.Write("DataTag");
		//Есть сериализируемые поля Tag = LogicEngine.Long
		bw.Write(Tag_TagID);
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
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return (bw.ToArray());
			}
		}
	
		public byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
	
		public void SerializeBinVersionSafe( GBufferWriter bw)
		{
			// Layout: type name, field count, then per field its id hash, name hash, an end offset
			// and the value.
			bw.Write("DataTag");
			// The count of 1 matches the single Tag field, and the reader loops exactly this many
			// times.
			bw.Write(1);
			bw.Write(Utils.GetHash(0x3BACE95859057E00, 0x8)); //HashID
			bw.Write(Utils.GetHash("Tag", "long")); //Hash
		{
		//Есть сериализируемые поля Tag = LogicEngine.Long
		int tempPos1 = bw.Position;
		// Placeholder for the end offset; it is overwritten once the value's length is known.
		bw.Write(tempPos1);
			bw.Write(Tag_TagID);
		//Запись в начале индекса в конец таблицы индексов значения размера
		int tempPos2 = bw.Position;
		// Back-patches the placeholder with the position just past the value, then returns to the
		// end so writing can continue.
		bw.Position = tempPos1;
		bw.Write(tempPos2);
		bw.Position = tempPos2;
		}
		}
	
		//Считывание из файла в бинарном представлении (словарь в кодировке UTF8 + Данные)
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file leaves the object unchanged and raises no error.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
	
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeBin( byte[] data)
		{
			using (var bw = new GBufferReader(data))
			{
				// Skips the type-name header written by SerializeBin.
				bw.ReadString();
				DeserializeBin(bw);
			}
		}
	
		public void DeserializeBinZip( byte[] data)
		{
			using (var bw = new GBufferReader(Utils.DecompressData(data)))
			{
				bw.ReadString();
				DeserializeBin(bw);
			}
		}

		public void DeserializeBin( GBufferReader br)
		{
			// Reads only the raw value with no field markers, so the layout must match
			// SerializeBin exactly.
			Tag_TagID = br.ReadInt64();
		}
	
		public static DataTag DeserializeObject(byte[] data)
		{
			using (var bw = new GBufferReader(data))
			{
				bw.ReadString();
				return DeserializeObject(bw);
			}
		}
	
		public static DataTag DeserializeObject(GBufferReader br)
		{
			var res = new DataTag();
			res.DeserializeBin(br);
			return res;
				
		}
	
		public bool DeserializeBinVersionSafe( GBufferReader br)
		{
			bool value = true;
			try {
				// On any exception the message is logged and false is returned; fields read before
				// the failure keep their new values.
				int count = br.ReadInt32();
				//В цикле зачитываем данные пока они есть
				for (int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception ex) {
				value = false;
				Error.AddError(ex.Message);
			}
			return value;
		}
	
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			// The end offset written by the version-safe writer, used to jump over a value whose
			// reader is unknown.
			int position = br.ReadInt32();
			if (ReadField.ContainsKey(hashID)) {
	            ReadField[hashID](br, this);
			} else {
				// The id hash is checked first; the name hash is the fallback for fields whose id
				// changed but whose name and type did not.
				Error.AddError("DeserializeBinVersionSafe: HashID DataTag." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName)) {
					ReadField[hashName](br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName DataTag." + hashName + " not found. Goto next field.");
					// Neither hash is known, so the value is skipped by seeking to its recorded
					// end offset.
					br.Position = position;
				} 
			}
		}
	
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
	
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
	
		public void DeserializeBinVersionSafe( byte[] data)
		{
			using (var bw = new GBufferReader(data))
			{
				bw.ReadString();
				DeserializeBinVersionSafe(bw);
			}
		}
	
		public void DeserializeBinVersionSafeZip( byte[] data)
		{
			using (var bw = new GBufferReader(Utils.DecompressData(data)))
			{
				bw.ReadString();
				DeserializeBinVersionSafe(bw);
			}
		}
	
		public static DataTag DeserializeObjectVersionSafe(byte[] data)
		{
			using (var bw = new GBufferReader(data))
			{
				bw.ReadString();
				return DeserializeObjectVersionSafe(bw);
			}
		}
	
		public static DataTag DeserializeObjectVersionSafe(GBufferReader br)
		{
			var res = new DataTag();
			res.DeserializeBinVersionSafe(br);
			return res;
		}
	

		//Подсчет максимального размер файла документа
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Counts the items Save will write: the opening item, the Tag item only when nonzero,
			// and the closing item, so a tagged object counts 3.
			pc.MaxValue += 1;  //Начало класса
			if (Tag_TagID != 0) {
				pc.IncMax(1); //Атрибут
			}
			pc.MaxValue += 1;  //Конец класса
		}

		//Создание файла
		public void Save(string fileName, ProgressCalc prg = null)
		{
		//Подсчет максимального размер файла документа
			if (prg != null) {
			CalcMaxSize(prg);
			}
			byte[] data = null;
			using (var fs = new FileStringSaver(prg)) {
				// Builds the data in memory and then writes the file; SaveStr instead gives the
				// file name to the saver. The id string matches the ClassID that Serialize writes.
				Save(fs, "DataTag", "27ACE95455057A64", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		//Создание файла
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
		//Подсчет максимального размер файла документа
			if (prg != null) {
			CalcMaxSize(prg);
			}
			using (var fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "DataTag", "27ACE95455057A64", ((uint)GetHashCode()).ToString(), "");
			}
		}
		//Запись в файл XML
		
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			//Открывающий TAG
			if (objID != "") {
				// With an objID the opening item also carries class and field ids; without one it
				// carries only the name, key and hash.
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "27ACE95455057A64", FieldID = objID, KeyValue = key, Hash = objHash });  
			} else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
            // A zero tag is not written, so loading such data leaves Tag_TagID at its current
            // value.
            if (Tag_TagID != 0) {
                fs.Write(new FSItem('P') { Name = "Tag", FieldType = "Long", FieldID = "3BACE95859057E00", Value = Tag_TagID.ToString() });    
            }

		// Закрывающий TAG
		fs.Write(new FSItem('E') {Name = objName, FieldID = objID} );
		}
		//Чтение данных в объект из XML файла
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					Load(fs);
				}
			}
		}
		//Чтение данных в объект из XML файла
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using (var fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}
		//Чтение данных из потока
		public void Load(FileStringLoader sr)
		{
			// Reads items until the closing 'E' item or the end of input; items whose field id is
			// not handled are ignored.
			while (!sr.EndFile) {
				var member = sr.Read();
				if (member.Mode == 'E') {
					return;
				}

				string id = member.FieldID;
				switch (id) {
					case "3BACE95859057E00": {
						var cur = member;
						//Начало Atom Tag
						if (member.FieldType == "Long") {
							if (!(cur.Mode == 'E' && cur.FieldID == "3BACE95859057E00")) {
								Tag_TagID = cur.AsLong();
							}
						} else {
							//Скипаем неизвестный объект
							if (!(cur.Mode == 'E' && cur.FieldID == "3BACE95859057E00")) {//if1
								// A Tag item of an unexpected type is skipped by reading on until
								// its matching end item.
								do {
									cur = sr.Read();
									if (cur.Mode == 'E' && cur.FieldID == "3BACE95859057E00") {
										break;
									}
								}
								while (!sr.EndFile);
							}//if1
						}
						//Конец Atom Tag
						}
						//Конец Case Tag
							break;
				}
			}
		}

		
		//Загрузка из Строки Load(Mod)
		public void LoadMod(string data) {
		using (var sr = new GStringReader(data)) {
			if (sr.RootObject != null) {
				var rootObject = sr.RootObject.ReadObject("DataTag");
				// Fields are applied only when the named object exists and has fields. The root is
				// freed on every path, including when an exception is rethrown.
				if (rootObject != null && rootObject.Fields != null && rootObject.Fields.Count > 0) { 
					try {
						LoadMod(rootObject);
						sr.RootObject.Free();
					} catch (Exception ex) {
						sr.RootObject.Free();
						throw ex;
					}
					return;
				}
				sr.RootObject.Free();
			}
		}
		}
		
		
		//Загрузка из XMLReader Load
		
		public void LoadMod(ReadItem sr) {
			if (sr == null) {
				return;
			}
		//Имеет сериализируемые поля Tag = LogicEngine.Long
		if (sr.Exists("Tag")) {
		// The tag is overwritten only when present, so a mod can leave it unchanged; Deserialize
		// reads it unconditionally.
		Tag_TagID = sr.ReadInt64("Tag");
		}
		}
		
		//InitMod (Только для полей с атрибутом INIT_MOD)
		public void InitMod(string data) {
		using (var sr = new GStringReader(data)) {
			if (sr.RootObject != null) {
				var rootObject = sr.RootObject.ReadObject("DataTag");
				if (rootObject != null && rootObject.Fields != null && rootObject.Fields.Count > 0) { 
					try {
						InitMod(rootObject);
						sr.RootObject.Free();
					} catch (Exception ex) {
						sr.RootObject.Free();
						throw ex;
					}
					return;
				}
				sr.RootObject.Free();
			}
		}
		}
		
		
		//InitMod (Только для полей с атрибутом INIT_MOD)
		public void InitMod(ReadItem sr) {
			if (sr == null) {
				return;
			}
		}
		

		//Serialize (XML)
		public string Serialize(string tag_name)
		{
			// An empty name falls back to "DataTag", which is the name Deserialize also uses by
			// default.
			if (tag_name == "") {
				tag_name = "DataTag";
			}
			using (var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		//Serialize (XML) it`s StringWriter realization
		public void Serialize(GStringWriter sw, string tag_name)
		{	
			if (tag_name == "") {
				tag_name = "DataTag";
			}
			if (sw == null) {
				sw = new GStringWriter();
			}
			sw.WriteObject(tag_name);
			// The ClassID written here is compared by Deserialize before any fields are read.
			sw.WriteField("ClassID", 0x27ACE95455057A64);
		sw.WriteField("Tag", Tag_TagID);
			sw.WriteEndObject(tag_name);
		}
		
	
		//Deserialize (XML)
		public static DataTag Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") {
				tag_name = "DataTag";
			}
			using (var sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					var rootObject = sr.RootObject.ReadObject(tag_name);
					try {
						// No root, a missing object or an object without fields returns null.
						if (rootObject != null && rootObject.Fields != null && rootObject.Fields.Count > 0) { 
							var res = new DataTag();
							// A ClassID mismatch still returns a new object, but with default
							// fields.
							if (rootObject.ReadInt64("ClassID") == 0x27ACE95455057A64) {
								res.Deserialize(rootObject, isStatic);
							}
							return res;
						}
					} catch (Exception ex) {
						throw ex;
					} finally {
						// The root is freed in finally, so this also runs on the early return
						// above.
						sr.RootObject.Free();
					}
				}
				return null;
		
		}
		}
		//Deserialize (XML) it`s XMLReader realization
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr == null) {
				return;
			}
		// Only when loading as static: a nonzero id not yet in AllStaticObjects is registered with
		// this instance, so the first registration for an id is kept.
		if (sr.Exists("StaticObjectID") && isStatic) {
			DataTag_ObjectID = sr.ReadInt64("StaticObjectID");
			if (DataTag_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(DataTag_ObjectID)) {
				ClassCreator.AllStaticObjects[DataTag_ObjectID] = this;
			}
		}
		//Имеет сериализируемые поля Tag = LogicEngine.Long
		Tag_TagID = sr.ReadInt64("Tag");
		}
	}

}
