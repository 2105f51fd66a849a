/*
 * Holds one tag ID (Name_TagID) that resolves to text through TagValues, and moves it through
 * several formats: reference-aware packing into dictionary lists, plain and versioned binary
 * buffers (optionally compressed), a debug item stream, and a tagged string format. Binary and
 * string readers skip or check a leading type name or class ID before reading the field. Packing
 * writes Pack_ID and Pack_Num on the object itself. UnPack shares a per-call object table so that
 * repeated references resolve to a single instance. Objects registered as static are identified by
 * clFaceSubgroup_ObjectID and looked up in ClassCreator's static tables instead of being copied.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class clFaceSubgroup: IPackable, IClonable
	{
		// Статичные поля
		public static Action<clFaceSubgroup> OnObjectCreated;

		// Поля класса для сериализации и десериализации данных
		public int Pack_Num;
		/// <summary>
		/// Holds the pack pass that last wrote this object; when it equals the current packID, Pack
		/// emits a reference to Pack_Num instead of a second copy.
		/// </summary>
		public Int64 Pack_ID;
		public clFaceSubgroup PrototypeObject;
		/// <summary>
		/// Zero means the object is not static; Deserialize sets it only when isStatic is
		/// requested.
		/// </summary>
		public Int64 clFaceSubgroup_ObjectID = 0;
		/// <summary>
		/// Maps a field key to its reader; the static constructor registers one reader under both
		/// the field ID key and the name/type hash key.
		/// </summary>
		static Dictionary<string, DReadclFaceSubgroupField> ReadField;
		private delegate void DReadclFaceSubgroupField(GBufferReader br, clFaceSubgroup obj);


		// Теги для получения текста
		public DOnGetTagValue<clFaceSubgroup> OnGetTag_Name;
		public Int64 Name_TagID;

		// HashID класса
		private Int32 hashID;

		// Имя в редакторе
		public string EditorObjectName { get; set; }
		public Int64 Static_ObjectID
		{
			get { return clFaceSubgroup_ObjectID; }
		}
		static clFaceSubgroup()
		{
			ReadField = new Dictionary<string, DReadclFaceSubgroupField>();
			// Both keys point to the same lambda, so a versioned stream can match by either the ID
			// or the hash and still read the same Int64.
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(7819163557598267277, 8)] = (br, obj) =>
				{
					var tag_id = br.ReadInt64();
					obj.Name_TagID = tag_id;
				};
		}
		// Значения полей класса
		public string Name
		{
			get
			{
				// Without a hook the raw tag text is returned; with one, the hook receives this
				// object and the raw text and its result replaces it.
				if(OnGetTag_Name == null)
					return TagValues.GetValue(Name_TagID);
				return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
			}
		}
		// Свойство HashID класса
		public Int32 HashID
		{
			get
			{
				// The copy constructor never assigns hashID, so clones get their value here on
				// first access instead of in the constructor.
				if(hashID == 0)
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}

		}
		// Конструктор класса
		public clFaceSubgroup()
		{
			hashID = ClassCreator.NewHash;
			if(OnObjectCreated != null)
				OnObjectCreated(this);
		}
		// Виртуальный метод заполнения списка полей
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}
		// Деструктор
		~clFaceSubgroup()
		{

		}
		// Метод копирования из одного класса в другой
		public void CopyFrom(clFaceSubgroup obj)
		{

		}
		// Конструктор копирования класса
		public clFaceSubgroup(clFaceSubgroup obj)
		{
			// A null source leaves every field at its default; this constructor neither assigns
			// hashID nor raises OnObjectCreated.
			if(obj == null) return;
			Name_TagID = obj.Name_TagID;
		}

		public void Clear()
		{

		}
		// Метод копирования класса
		public clFaceSubgroup Clone()
		{
			return new clFaceSubgroup(this);
		}
		// Метод для получения копии класса
		public object CloneObject()
		{
			return new clFaceSubgroup(this);
		}
		// Упаковка класса
		public List<Dictionary<string,object>> PackObject()
		{
			List<Dictionary<string,object>> packList = new List<Dictionary<string, object>>();
			var packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}
		// Метод упаковки данных
		public object Pack(List<Dictionary<string, object>> packList, Int64 packID)
		{
			var typeName = this.GetType().Name;
			// A registered static object is emitted only as a "type#staticID" reference, never
			// expanded into packList.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return typeName + "#" + Static_ObjectID;
			// Already packed during this pass: return the same reference, so shared or cyclic
			// references produce one entry. For example, the first call returns "clFaceSubgroup#0"
			// and a second call with the same packID returns that string again.
			if(Pack_ID == packID)
				return typeName + "#" + Pack_Num;

			var dict = new Dictionary<string, object>();
			// The slot is reserved and recorded before fields are written, so any nested
			// back-reference during packing finds Pack_ID already set.
			int num = Global.AddItem(packList, dict);
			Pack_ID = packID;
			Pack_Num = num;
			dict["Pack_Num"] = num;
			// Evaluating Name runs TagValues and any OnGetTag_Name hook just to test for null; the
			// stored value is the tag ID as a string, not the text.
			if(Name != null)
				dict["Name"] = Name_TagID.ToString();
			return typeName + "#" + num;
		}
		// Распаковка данных
		public static  clFaceSubgroup UnPackObject(List<Dictionary<string,object>> packList)
		{
			if(packList == null) return null;
			if(packList.Count == 0) return null;
			// The root object is always entry 0 of packList.
			if(packList[0] == null) return null;
			var objList = new Dictionary<Int32, object>();
			return (clFaceSubgroup)UnPack(packList, 0, objList);
		}
		public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<Int32, object> objList)
		{
			// A nonzero upper 32 bits marks a static object ID. For example, 0x100000005 is looked
			// up in StaticObjects, while 3 is read from packList[3].
			if((id >> 32) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
				return null;
			}
			var ID = (Int32)id;
			object obj;
			if(objList.TryGetValue(ID, out obj)) return obj;
			if(ID >= packList.Count) return null;
			var dict = packList[ID];
			var val = new clFaceSubgroup();
			// The new object is registered before its fields are read, so a later reference to the
			// same index returns this instance.
			objList[ID] = val;
			if(dict.TryGetValue("Pack_Num", out obj))
				val.Pack_Num = Convert.ToInt32(obj);
			if(dict.TryGetValue("Name", out obj))
				val.Name_TagID = Convert.ToInt64(obj);
			return val;
		}
		
		// Сохранение в простой файл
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
			using(var buffer = new GBufferWriter())
			{
				SerializeBin(buffer);
				return buffer.ToArray();
			}
		}
		public byte[] SerializeBinZip()
		{
			using(var buffer = new GBufferWriter())
			{
				SerializeBin(buffer);
				return Utils.CompressData(buffer.ToArray());
			}
		}
		public void SerializeBin(GBufferWriter bw)
		{
			// The plain binary writes the type name before the value; the byte[] readers skip
			// that name before DeserializeBin reads the Int64.
			bw.Write("clFaceSubgroup");
			bw.Write(Name_TagID);
		}
		// Сохранение в простой файл с поддержкой версионности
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
			using(var buffer = new GBufferWriter())
			{
				SerializeBinVersionSafe(buffer);
				return buffer.ToArray();
			}
		}
		public byte[] SerializeBinVersionSafeZip()
		{
			using(var buffer = new GBufferWriter())
			{
				SerializeBinVersionSafe(buffer);
				return Utils.CompressData(buffer.ToArray());
			}
		}
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clFaceSubgroup");
			bw.Write(1); // Version
			// The field ID and field hash written here are the same two keys the static
			// constructor registers, which DeserializeFieldVersionSafe matches in that order.
			bw.Write(Utils.GetHash(7819163557598267277, 8)); // Name fieldID

			bw.Write(Utils.GetHash("Name", "long")); // Name fieldHash

			// A placeholder Int32 is written, then overwritten with the absolute end position of
			// the field. If startPos were 40 and the two writes took 12 bytes, 52 would be stored
			// at 40, and the writer is returned to 52.
			int startPos = bw.Position;
			bw.Write(startPos); // Размер поля + размер размера
			bw.Write(Name_TagID);
			int endPos = bw.Position;
			bw.Position = startPos;
			bw.Write(endPos); // Размер поля + размер размера
			bw.Position = endPos;
		}
		// Загрузка из простого файла
		public void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public void DeserializeBin(byte[] data)
		{
			using(var buffer = new GBufferReader(data))
			{
				buffer.ReadString();
				DeserializeBin(buffer);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			using(var buffer = new GBufferReader(Utils.DecompressData(data)))
			{
				buffer.ReadString();
				DeserializeBin(buffer);
			}
		}
		public void DeserializeBin(GBufferReader br)
		{
			Name_TagID = br.ReadInt64();
		}
		public static clFaceSubgroup DeserializeObject(byte[] data)
		{
			using(var br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static clFaceSubgroup DeserializeObject(GBufferReader br)
		{
			var obj = new clFaceSubgroup();
			obj.DeserializeBin(br);
			return obj;
		}
		// Загрузка из простого файла (версионная)
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			var res = true;
			try
			{
				// Reads the field count that precedes the field records, then reads that many
				// records in sequence.
				var cnt = br.ReadInt32();
				for(var i = 0; i < cnt; i ++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception ex)
			{
				// Fields read before the exception remain applied; the caller only learns of the
				// failure through the false result and the Error log.
				res = false;
				Error.AddError(ex.Message);
			}
			return res;
		}
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var fieldID = br.ReadString(); // FieldID
			var fieldHash = br.ReadString(); // FieldHash
			var posNext = br.ReadInt32(); // Размер поля + размер размера
			// A matched reader must consume exactly the field's bytes, because posNext is used
			// only when no reader matches.
			if(ReadField.ContainsKey(fieldID))
			{
				ReadField[fieldID](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID clFaceSubgroup." + fieldHash + " not found. Try load by hashName...");
			if(ReadField.ContainsKey(fieldHash))
			{
				ReadField[fieldHash](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName clFaceSubgroup." + fieldHash + " not found. Goto next field.");
			// posNext is an absolute position written by SerializeBinVersionSafe, so an unknown
			// field is skipped by jumping past it.
			br.Position = posNext;
		}
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using(var buffer = new GBufferReader(data))
			{
				buffer.ReadString();
				DeserializeBinVersionSafe(buffer);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(var buffer = new GBufferReader(Utils.DecompressData(data)))
			{
				buffer.ReadString();
				DeserializeBinVersionSafe(buffer);
			}
		}
		public static clFaceSubgroup DeserializeObjectVersionSafe(byte[] data)
		{
			using(var br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clFaceSubgroup DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new clFaceSubgroup();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		// Методы отладочного сохранения и загрузки (S)
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Counts one unit for the object start, one for each non-zero field and one for the
			// end, matching the items Save writes. For example, Name_TagID = 5 gives 3 and 0 gives
			// 2.
			pc.MaxValue ++; // Класс/Структура clFaceSubgroup
			if(Name_TagID != 0)
				pc.IncMax(1); // Поле Name
			pc.MaxValue++; // End клиасса/структуры clFaceSubgroup
		}
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			byte[] data = null;
			using(var fs = new FileStringSaver(prg))
			{
				// The hash passed on is this object's GetHashCode, written as an unsigned decimal.
				Save(fs, "clFaceSubgroup", "1F433FD3EF955C35", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			using(var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clFaceSubgroup", "1F433FD3EF955C35", ((uint)GetHashCode()).ToString());
			}
		}

		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// With a non-empty objID the start item carries the full class header; otherwise it
			// holds only the name, key and hash.
			if(objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1F433FD3EF955C35", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			// A zero tag ID is omitted, which is why CalcMaxSize counts this field only when it is
			// non-zero.
			if(Name_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6C833FD3F353078D", Value = Name_TagID.ToString() });

			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		// Метод отладочной загрузки класса
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		// Метод отладочной загрузки класса
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		// Метод отладочной загрузки класса
		public void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				var it = sr.Read();
				// An 'E' item ends this object, so loading stops at its end marker even if more
				// items follow.
				if(it.Mode == 'E') return;
				var fieldName = it.FieldID;
				if(fieldName == "6C833FD3F353078D") { // field:Name
				var x_it = it;
				if(it.FieldType == "Long")
				{
					// The loop body runs once and takes the value from the current item.
					if(x_it.Mode != 'E' || x_it.FieldID != "6C833FD3F353078D") do
					{
						Name_TagID = x_it.AsLong();
						break;
					} while(true);
				}
				else
				{
					// When the type is not "Long", items are read and discarded until this field's
					// own end marker or the end of the file.
					if(x_it.Mode != 'E' || (x_it.Mode == 'E' && x_it.FieldID != "6C833FD3F353078D")) do
					{
						x_it = sr.Read();
						if(x_it.Mode == 'E' && x_it.FieldID == "6C833FD3F353078D") break;
					} while(!sr.EndFile);
				}}
			}
		}

		public void LoadMod(string data)
		{
			using(var gs = new GStringReader(data))
			{
				if(gs.RootObject == null) return;
				// Only the object tagged "clFaceSubgroup" is read; a missing or empty object
				// leaves this instance unchanged, and the root is freed in the finally block
				// either way.
				var sr = gs.RootObject.ReadObject("clFaceSubgroup");
				try{
					if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
					{
						LoadMod(sr);
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally{
					gs.RootObject.Free();
				}
			}
		}
		public void LoadMod(ReadItem sr)
		{
			if(sr == null) return;
			// Name is overwritten only when present, so a partial mod keeps the current value;
			// Deserialize, by contrast, reads it unconditionally.
			if(sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
		}
		public void InitMod(string data)
		{
			using(var gs = new GStringReader(data))
			{
				if(gs.RootObject == null) return;
				var sr = gs.RootObject.ReadObject("clFaceSubgroup");
				try{
					if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
					{
						InitMod(sr);
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally{
					gs.RootObject.Free();
				}
			}
		}
		public void InitMod(ReadItem sr)
		{
		}

		// Метод сериализации в строку
		public string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "clFaceSubgroup";
			using(var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "clFaceSubgroup";
			if(sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// The class ID is written first so that the static Deserialize can check it before
			// trusting the fields.
			sw.WriteField("ClassID", 2252714418105572405);
			sw.WriteField("Name", Name_TagID);
			sw.WriteEndObject(tag_name);
		}

		// Метод десериализации из строки
		public static clFaceSubgroup Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "clFaceSubgroup";
			using(var gs = new GStringReader(data))
			{
				if(gs.RootObject == null) return null;
				var sr = gs.RootObject.ReadObject(tag_name);
				try{
					if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
					{
						var obj = new clFaceSubgroup();
						// On a ClassID mismatch the new object is still returned, with all fields
						// left at their defaults.
						if(sr.ReadInt64("ClassID") == 2252714418105572405)
						{
							obj.Deserialize(sr, isStatic);
						}
						return obj;
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally{
					gs.RootObject.Free();
				}
			}
			return null;
		}
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if(sr != null)
			{
				// The static ID is taken only when the caller passes isStatic, and only the first
				// object registered under a given ID is kept in AllStaticObjects.
				if(sr.Exists("StaticObjectID") && isStatic)
				{
					clFaceSubgroup_ObjectID = sr.ReadInt64("StaticObjectID");
					if(clFaceSubgroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clFaceSubgroup_ObjectID))
						ClassCreator.AllStaticObjects[clFaceSubgroup_ObjectID] = this;
				}
				Name_TagID = sr.ReadInt64("Name");
			}
		}
	}
}
