/*
 * Holds one mood band made of six data fields (Min, Max, Index, a tag ID, a negative-trait flag
 * and an inspiration power) and moves it through several storage formats. Pack and UnPack flatten
 * object graphs into a list of dictionaries linked by "ClassName#number" references. SerializeBin
 * writes a fixed-order binary stream. SerializeBinVersionSafe writes key-tagged field blocks with
 * patched end offsets, which the static ReadField table reads back by key. Save and Load use
 * FSItem records, and Serialize, Deserialize and LoadMod use the GStringWriter/GStringReader text
 * form. Each writer has a matching reader, and both sides must agree on field order, keys and IDs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
/// <summary>
/// The parameterless constructor assigns a HashID and fires OnObjectCreated. The copy constructor
/// does neither, so a copy gets its HashID lazily on first read.
/// </summary>
public class MoodRange : IPackable, IClonable
{
	/// <summary>
	/// Static hook that the parameterless constructor calls with each new instance. This includes
	/// the instances built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and the
	/// static Deserialize.
	/// </summary>
	public static Action<MoodRange> OnObjectCreated;

	/// <summary>
	/// Pack_Num is this object's entry number in the list built by the last Pack pass, and Pack_ID
	/// is that pass's ID. Together they let a second visit in the same pass return a reference
	/// instead of adding a new entry.
	/// </summary>
	public Int32 Pack_Num;
	public Int64 Pack_ID;

	public MoodRange PrototypeObject;//Объект прототип
	//Фиксированные параметры

	public Int64 MoodRange_ObjectID;//№ статической записи
	/// <summary>
	/// Maps a key string to the reader for one field's value. Each field is registered under two
	/// keys: the hash written first in a version-safe block and the name/type hash written second.
	/// This lets DeserializeFieldVersionSafe fall back from one key to the other.
	/// </summary>
	private static Dictionary<string, DReadMoodRangeField> ReadField = new Dictionary<string, DReadMoodRangeField>();

	/// <summary>
	/// Runs once before the class is first used, so ReadField is filled before any version-safe
	/// load. A new field needs an entry here whose keys and value read match the block written in
	/// SerializeBinVersionSafe.
	/// </summary>
	static MoodRange()
	{
		//чтение полей public Int32 Min
		ReadField[Utils.GetHash("Min","int")] = ReadField[Utils.GetHash(8490750275370575338L, 1L)] = (GBufferReader br, MoodRange obj) => { obj.Min = br.ReadInt32(); };
		//чтение полей public Int32 Max
		ReadField[Utils.GetHash("Max","int")] = ReadField[Utils.GetHash(5608446530949441330L, 1L)] = (GBufferReader br, MoodRange obj) => { obj.Max = br.ReadInt32(); };
		//чтение полей public Int32 Index
		ReadField[Utils.GetHash("Index","int")] = ReadField[Utils.GetHash(3446718780141693404L, 1L)] = (GBufferReader br, MoodRange obj) => { obj.Index = br.ReadInt32(); };
		//чтение полей public TTag Tag
		ReadField[Utils.GetHash("Tag","long")] = ReadField[Utils.GetHash(996760526665246842L, 8L)] = (GBufferReader br, MoodRange obj) => { obj.Tag_TagID = br.ReadInt64(); };
		//чтение полей public Boolean HasNegativeTrait
		ReadField[Utils.GetHash("HasNegativeTrait","bool")] = ReadField[Utils.GetHash(7566526357795200146L, 3L)] = (GBufferReader br, MoodRange obj) => { obj.HasNegativeTrait = br.ReadBool(); };
		//чтение полей public Int32 InspirationPower
		ReadField[Utils.GetHash("InspirationPower","int")] = ReadField[Utils.GetHash(5476856194717146752L, 1L)] = (GBufferReader br, MoodRange obj) => { obj.InspirationPower = br.ReadInt32(); };
	}
	public string EditorObjectName { get; set;}
	
  /// <summary>
  /// Nonzero only when set by Deserialize with isStatic. Pack uses it to emit a reference to a
  /// registered static object instead of the object's values.
  /// </summary>
  public long Static_ObjectID { get { return MoodRange_ObjectID; } }
	//Изменяемые поля
	public Int32 Min;//Min(left connector)
	public Int32 Max;//Max(right connector)
	public Int32 Index;//Index(номер графической иконки)

	public DOnGetTagValue<MoodRange> OnGetTag_Tag; public Int64 Tag_TagID;//Тэг объекта
	/// <summary>
	/// Resolves Tag_TagID through TagValues. When OnGetTag_Tag is set, that delegate receives the
	/// looked-up value and its result is returned instead.
	/// </summary>
	public string Tag { get { if (OnGetTag_Tag == null) return TagValues.GetValue(Tag_TagID); return OnGetTag_Tag(this, TagValues.GetValue(Tag_TagID)); } }

	public Boolean HasNegativeTrait;//HasNegativeTrait
	public Int32 InspirationPower;//Inspiration
	private int hashID;//Уникальный HashID объекта класса 
	/// <summary>
	/// Nonzero after the parameterless constructor. For objects made by the copy constructor it
	/// stays zero until the first read, which then draws ClassCreator.NewHash.
	/// </summary>
	public int HashID 
	{ 
		get 
		{
			if(hashID==0)
				Interlocked.Exchange(ref hashID,ClassCreator.NewHash);
			return hashID;
		} 
	}

	//Конструктор класса
	public MoodRange()
	{
		hashID=ClassCreator.NewHash;
		OnObjectCreated?.Invoke(this);
	}

	//Список всех полей класса
	public virtual void GetFieldList(List<object> list, bool goInDeep = false)
	{

	}
	public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{

	}

	~MoodRange()
	{

	}

	/// <summary>
	/// Overwrites Min, Max, Index, HasNegativeTrait and InspirationPower from obj. Tag_TagID, the
	/// pack bookkeeping, HashID and the static ID keep their current values, and a null obj leaves
	/// everything unchanged.
	/// </summary>
	public void CopyFrom(MoodRange obj)
	{
		if (obj == null) return;
		
		this.Min = obj.Min;
		this.Max = obj.Max;
		this.Index = obj.Index;
		this.HasNegativeTrait = obj.HasNegativeTrait;
		this.InspirationPower = obj.InspirationPower;
	}

	/// <summary>
	/// Does not chain to the parameterless constructor, so OnObjectCreated is not raised and hashID
	/// starts at zero. A null obj yields an instance with all default values.
	/// </summary>
	public MoodRange(MoodRange obj)
	{
		if (obj == null) return;
		
		this.Min = obj.Min;
		this.Max = obj.Max;
		this.Index = obj.Index;
		this.Tag_TagID = obj.Tag_TagID;
		this.HasNegativeTrait = obj.HasNegativeTrait;
		this.InspirationPower = obj.InspirationPower;
	}

	/// <summary>
	/// Resets the same five value fields that CopyFrom copies; Tag_TagID and the identity fields
	/// are left as they are.
	/// </summary>
	public void Clear()
	{
		Min = 0;
		Max = 0;
		Index = 0;
		HasNegativeTrait = false;
		InspirationPower = 0;
	}

	//Клонировать объект
	public MoodRange Clone()
	{
		return new MoodRange(this);
	}

	//Клонировать объект
	public object CloneObject()
	{
		return new MoodRange(this);
	}
	//Упаковка класса в двоичный формат
	public List<Dictionary<string,object>> PackObject() 
	{
		List<Dictionary<string,object>> PackList = new List<Dictionary<string,object>>();
		// The current tick count is the pass ID stamped on every object packed in this call, so an
		// object reached twice is emitted once and referenced afterwards.
		Int64 PackID = DateTime.Now.Ticks;

		Pack(PackList, PackID);

		return PackList;
	}
	public object Pack(List<Dictionary<string,object>> packList, long packID)
	{
		// Returns a reference string instead of a new entry in two cases. A registered static
		// object gives "MoodRange#" plus its static ID, and an object already packed in this pass
		// gives "MoodRange#" plus its entry number.
		string sid = this.GetType().Name;
		if (Static_ObjectID != 0)
			if(ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return sid+"#"+Static_ObjectID;

		if (Pack_ID == packID) return sid+"#"+Pack_Num;

		var dObj = new Dictionary<string, object>();
		// The entry is added and the object stamped before its fields are written, so any
		// reference back to this object later in the same pass resolves to this entry.
		int packNum = Global.AddItem(packList, dObj);

		Pack_ID = packID; Pack_Num = packNum;

		dObj["Pack_Num"] = packNum;

		// Zero and false values are left out of the dictionary, and UnPack leaves missing keys at
		// the constructor defaults, so the round trip keeps them. Tag is written as the decimal
		// string of Tag_TagID, and only when the Tag property returns non-null.
		if (Min != 0)
			dObj["Min"] = Min;
		if (Max != 0)
			dObj["Max"] = Max;
		if (Index != 0)
			dObj["Index"] = Index;
		if (Tag != null) 
			dObj["Tag"] = Tag_TagID.ToString();
		if (HasNegativeTrait)
			dObj["HasNegativeTrait"] = HasNegativeTrait;
		if (InspirationPower != 0)
			dObj["InspirationPower"] = InspirationPower;

		return sid+"#"+packNum;
	}

	//Распаковка класса из двоичного формата
	public static MoodRange UnPackObject(List<Dictionary<string, object>> packList)
	{
		// Entry 0 is taken as the root. A null or empty list, or a null first entry, gives null.
		if (packList != null && packList.Count > 0 && packList[0] != null)
		{
			var objList = new Dictionary<int, object>();
			return UnPack(packList, (int)0, objList) as MoodRange;
		}
		return null;
	}

	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
	{
		// An ID with any bit set above the low 32 is a static object ID, looked up in
		// ClassCreator.StaticObjects and giving null when absent; smaller IDs are entry numbers.
		// For example, id 5 gives 5 >> 32 = 0 and reads entry 5, while 4294967299 (2^32 + 3) gives
		// 1 and goes to the static lookup.
		if(id >> 32 != 0)
		{
			if(ClassCreator.StaticObjects.ContainsKey(id))
				return ClassCreator.StaticObjects[id];
			else
				return null;
		}
		int packNum = (int)id; object dO;

		// objList caches the objects already built in this unpack, so repeated references to one
		// entry return the same instance.
		if (objList.TryGetValue(packNum, out dO)) return dO;

		if (packNum < packList.Count)
		{
			Dictionary<string, object> dObj = packList[packNum];

			MoodRange obj = new MoodRange();
			// The object is cached before its fields are filled, matching the entry-first order
			// Pack uses.
			objList[packNum] = obj;

			// Convert.ToInt64 parses the decimal string that Pack stored for Tag. Absent keys keep
			// their default values.
			if (dObj.TryGetValue("Pack_Num", out dO)) obj.Pack_Num = Convert.ToInt32(dO);
			if (dObj.TryGetValue("Min", out dO)) obj.Min = Convert.ToInt32(dO);
			if (dObj.TryGetValue("Max", out dO)) obj.Max = Convert.ToInt32(dO);
			if (dObj.TryGetValue("Index", out dO)) obj.Index = Convert.ToInt32(dO);
			if (dObj.TryGetValue("Tag", out dO)) obj.Tag_TagID = Convert.ToInt64(dO);
			if (dObj.TryGetValue("HasNegativeTrait", out dO)) obj.HasNegativeTrait = Convert.ToBoolean(dO);
			if (dObj.TryGetValue("InspirationPower", out dO)) obj.InspirationPower = Convert.ToInt32(dO);
			return obj;
		}
		// An entry number at or past the end of packList yields null.
		return null;
	}
	//Сохранение и загрузка в двоичном формате
	//Сохранение в файл
	public void SerializeToBinFile(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBin());
	}
	//Сериализировать в файл
	public void SerializeToBinFileZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	//Сохранить в массив байт
	public byte[] SerializeBin()
	{
		using(var bw = new GBufferWriter())
		{
			SerializeBin(bw);
			// The bytes from SerializeBin(bw) are returned exactly as written, with no
			// Utils.CompressData step, so DeserializeBin(byte[]) is the reader that takes this output.
			return bw.ToArray();
		}
	}
	//Сохранить в массив байт
	public byte[] SerializeBinZip()
	{
		using(var bw = new GBufferWriter())
		{
			SerializeBin(bw);
			// The bytes are passed through Utils.CompressData before being returned, so
			// DeserializeBinZip is the reader that takes this output.
			return Utils.CompressData(bw.ToArray());
		}
	}
	//Сохранить в поток байт, в упакованном формате
	public void SerializeBin(GBufferWriter bw)
	{
		// The plain layout is the class name string followed by Min, Max, Index, Tag_TagID,
		// HasNegativeTrait and InspirationPower in this order, with no keys.
		// DeserializeBin(GBufferReader) must read the same fields in the same order, so any change
		// here must be mirrored there.
		bw.Write("MoodRange");
		bw.Write(Min);
		bw.Write(Max);
		bw.Write(Index);

		//сохранить поле TTag Tag
		bw.Write(Tag_TagID);

		bw.Write(HasNegativeTrait);
		bw.Write(InspirationPower);

	}
	//Сохранение в файл
	public void SerializeToBinFileVersionSafe(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBinVersionSafe());
	}
	//Сериализировать в файл
	public void SerializeToBinFileVersionSafeZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
	}
	//Сохранить в массив байт
	public byte[] SerializeBinVersionSafe()
	{
		using(var bw = new GBufferWriter())
		{
			SerializeBinVersionSafe(bw);
			return bw.ToArray();
		}
	}
	//Сохранить в массив байт
	public byte[] SerializeBinVersionSafeZip()
	{
		using(var bw = new GBufferWriter())
		{
			SerializeBinVersionSafe(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}
	//Сохранить в поток байт, с поддержкой версионности
	public void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write("MoodRange");
		// This is the field count that DeserializeBinVersionSafe reads back. It has to equal the
		// number of field blocks written below, which is 6 right now. Like the plain format, this
		// "MoodRange" name string is skipped by the byte array loaders before the count is read.
		bw.Write(6);

		//сохранить поле public Int32 Min
		bw.Write(Utils.GetHash(8490750275370575338L, 1L));
		bw.Write(Utils.GetHash("Min","int"));
		// save_pos marks where the block's end offset goes. A placeholder is written, then the
		// value, then the writer jumps back to overwrite the placeholder with the position after
		// the value and returns to the end. The reader uses that offset to skip a field it cannot
		// match; the same steps repeat for each field below.
		int save_pos = bw.Position;
		bw.Write(save_pos);
		bw.Write(Min);
		int save_pos_end = bw.Position;
		bw.Position = save_pos;
		bw.Write(save_pos_end);
		bw.Position = save_pos_end;

		//сохранить поле public Int32 Max
		bw.Write(Utils.GetHash(5608446530949441330L, 1L));
		bw.Write(Utils.GetHash("Max","int"));
		save_pos = bw.Position;
		bw.Write(save_pos);
		bw.Write(Max);
		save_pos_end = bw.Position;
		bw.Position = save_pos;
		bw.Write(save_pos_end);
		bw.Position = save_pos_end;

		//сохранить поле public Int32 Index
		bw.Write(Utils.GetHash(3446718780141693404L, 1L));
		bw.Write(Utils.GetHash("Index","int"));
		save_pos = bw.Position;
		bw.Write(save_pos);
		bw.Write(Index);
		save_pos_end = bw.Position;
		bw.Position = save_pos;
		bw.Write(save_pos_end);
		bw.Position = save_pos_end;

		//сохранить поле public TTag Tag
		bw.Write(Utils.GetHash(996760526665246842L, 8L));
		bw.Write(Utils.GetHash("Tag","long"));
		save_pos = bw.Position;
		bw.Write(save_pos);
		bw.Write(Tag_TagID);
		save_pos_end = bw.Position;
		bw.Position = save_pos;
		bw.Write(save_pos_end);
		bw.Position = save_pos_end;

		//сохранить поле public Boolean HasNegativeTrait
		bw.Write(Utils.GetHash(7566526357795200146L, 3L));
		bw.Write(Utils.GetHash("HasNegativeTrait","bool"));
		save_pos = bw.Position;
		bw.Write(save_pos);
		bw.Write(HasNegativeTrait);
		save_pos_end = bw.Position;
		bw.Position = save_pos;
		bw.Write(save_pos_end);
		bw.Position = save_pos_end;

		//сохранить поле public Int32 InspirationPower
		bw.Write(Utils.GetHash(5476856194717146752L, 1L));
		bw.Write(Utils.GetHash("InspirationPower","int"));
		save_pos = bw.Position;
		bw.Write(save_pos);
		bw.Write(InspirationPower);
		save_pos_end = bw.Position;
		bw.Position = save_pos;
		bw.Write(save_pos_end);
		bw.Position = save_pos_end;

	}
	//Загрузка из файла
	public void DeserializeFromBinFile(string fileName)
	{
		// A missing file is ignored silently, leaving the object's values unchanged.
		if(!System.IO.File.Exists(fileName)) return;
		DeserializeBin(File.ReadAllBytes(fileName));
	}
	//Загрузка из файла
	public void DeserializeFromBinFileZip(string fileName)
	{
		if(!System.IO.File.Exists(fileName)) return;
		// Decompresses the file, then uses the plain DeserializeBin(byte[]) reader, which also
		// skips the leading class name.
		DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}
	//Загрузка из массива байт
	public void DeserializeBin(byte[] data)
	{
		using(var br = new GBufferReader(data))
		{
			// Consumes the class name string that SerializeBin writes first.
			// DeserializeBin(GBufferReader) expects the reader to be positioned just after it.
			br.ReadString();
			DeserializeBin(br);
		}
	}
	//Загрузка из массива байт
	public void DeserializeBinZip(byte[] data)
	{
		using(var br = new GBufferReader(Utils.DecompressData(data)))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	//Загрузка из буфера
	public void DeserializeBin(GBufferReader br)
	{
		// Reads the six fields in the exact order SerializeBin writes them.
		Min = br.ReadInt32();
		Max = br.ReadInt32();
		Index = br.ReadInt32();

		//загрузка поля TTag Tag
		Tag_TagID = br.ReadInt64();

		HasNegativeTrait = br.ReadBool();
		InspirationPower = br.ReadInt32();
	}
	//Загрузка из массива байт, в упакованном формате данных
	public static MoodRange DeserializeObject(byte[] data)
	{
		using(var br = new GBufferReader(data))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	//Загрузка из буфера
	public static MoodRange DeserializeObject(GBufferReader br)
	{
		// Expects the class name already consumed, as the byte[] overload does. The new instance
		// raises OnObjectCreated before its fields are read.
		MoodRange obj = new MoodRange();
		obj.DeserializeBin(br);
		return obj;
	}
	//Загрузка из буфера
	public bool DeserializeBinVersionSafe(GBufferReader br)
	{
		// If any read throws, the method logs the message through Error.AddError and returns
		// false. Fields read before the failure keep their new values, and the rest keep their old
		// ones.
		bool result = true;
		try
		{
			//Загрузка из массива байт, с проверкой версионности
			int cntFlds = br.ReadInt32();
			//Загрузить все поля
			for(int i=0; i<cntFlds; i++)
			{
				// Blocks are matched by key rather than position, so fields may come in any order
				// and unmatched ones are skipped. The loop runs exactly as many times as the count
				// read above.
				DeserializeFieldVersionSafe(br);
			}
		}catch(Exception e)
		{
			result = false;
			Error.AddError(e.Message);
		}
		return result;
	}
	delegate void DReadMoodRangeField(GBufferReader br, MoodRange obj);

	/// <summary>
	/// Reads one block: the first key, the name/type key, then the end offset patched in by
	/// SerializeBinVersionSafe. The first key is tried, then the second; if neither is registered,
	/// the reader jumps to the end offset so the next block starts in the right place. When a key
	/// matches, the end offset is not used, so that reader must consume exactly the stored value.
	/// </summary>
	void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string hashID = br.ReadString();
		string hashName = br.ReadString();
		int save_pos = br.ReadInt32();

		if (ReadField.ContainsKey(hashID))
		{
			ReadField[hashID](br, this);
		}else
		{
			// A missing first key is logged even when the second key then succeeds.
			Error.AddError("DeserializeBinVersionSafe: HashID MoodRange."+hashName+" not found. Try load by hashName...");
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
			}else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName MoodRange."+hashName+" not found. Goto next field.");
				br.Position = save_pos;
				return;
			}

		}
	}
	//Загрузка из файла
	public void DeserializeFromBinFileVersionSafeZip(string fileName)
	{
		if(!System.IO.File.Exists(fileName)) return;
		// Decompresses into the byte[] version-safe loader, which skips the class name before
		// reading the field count.
		DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
	}
	//Загрузка из файла
	public void DeserializeFromBinFileVersionSafe(string fileName)
	{
		if(!System.IO.File.Exists(fileName)) return;
		DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
	}
	//Загрузка из массива байт
	public void DeserializeBinVersionSafe(byte[] data)
	{
		using(var br = new GBufferReader(data))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	//Загрузка из массива байт
	public void DeserializeBinVersionSafeZip(byte[] data)
	{
		using(var br = new GBufferReader(Utils.DecompressData(data)))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	//Загрузка из массива байт, в упакованном формате данных
	public static MoodRange DeserializeObjectVersionSafe(byte[] data)
	{
		using(var br = new GBufferReader(data))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	//Загрузка из буфера
	public static MoodRange DeserializeObjectVersionSafe(GBufferReader br)
	{
		MoodRange obj = new MoodRange();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	}

	//Сохранение и загрузка в строковом формате
//Вычислить количество условных ячеек памяти
	public void CalcMaxSize(ProgressCalc pc)
	{
		// Counts one progress unit per record Save writes: one for the opening object record, one
		// for each field that is nonzero or true, and one for the end record. For Min = 3, Index =
		// 2 and the rest zero, that is 1 + 2 + 1 = 4.
		pc.MaxValue ++;
		if (Min != 0) pc.IncMax(1);
		if (Max != 0) pc.IncMax(1);
		if (Index != 0) pc.IncMax(1);
		if (Tag_TagID != 0) pc.IncMax(1);
		if (HasNegativeTrait) pc.IncMax(1);
		if (InspirationPower != 0) pc.IncMax(1);
		pc.MaxValue ++;
	}
	//Сохранение
	public void Save(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		byte[] saveData = null;
		using (var fs = new FileStringSaver(prg))
		{
			// The object's runtime hash code, as an unsigned decimal string, becomes the record's
			// Hash value. The class ID string is passed as objID, so the opening record carries
			// the full class info.
			Save(fs, "MoodRange", "25D5345D0E03638C", ((uint)GetHashCode()).ToString());
			saveData = fs.ToArray();
		}
		// The whole output is built in memory and written in one call, whereas SaveStr lets
		// FileStringSaver write to the file name itself.
		File.WriteAllBytes(fileName, saveData);
	}

	public void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if (prg != null) CalcMaxSize(prg);
		using (var fs = new FileStringSaver(fileName, prg))
		{
			Save(fs, "MoodRange", "25D5345D0E03638C", ((uint)GetHashCode()).ToString());
		}
	}

	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		// A non-empty objID writes a full class record with type, class ID and field ID; an empty
		// one writes just name, key and hash.
		if (objID != "")
			fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "25D5345D0E03638C", FieldID = objID, KeyValue = key, Hash = objHash });
		else
			fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

		// As in Pack, only fields that are nonzero or true get a record, which keeps the count
		// equal to CalcMaxSize. Load leaves absent fields at their current values.
		if (Min != 0) 
			fs.Write(new FSItem('P') { Name = "Min", FieldType = "Int", FieldID = "75D53463B80365EA", Value = Min.ToString()});

		if (Max != 0) 
			fs.Write(new FSItem('P') { Name = "Max", FieldType = "Int", FieldID = "4DD53467B3036732", Value = Max.ToString()});

		if (Index != 0) 
			fs.Write(new FSItem('P') { Name = "Index", FieldType = "Int", FieldID = "2FD53478130369DC", Value = Index.ToString()});

		if (Tag_TagID != 0) 
			fs.Write(new FSItem('P') { Name = "Tag", FieldType = "Long", FieldID = "0DD5346AFE03687A", Value = Tag_TagID.ToString()});

		if (HasNegativeTrait) 
			fs.Write(new FSItem('P') { Name = "HasNegativeTrait", FieldType = "Bool", FieldID = "6901B3A21C035C92", Value = HasNegativeTrait.ToString()});

		if (InspirationPower != 0) 
			fs.Write(new FSItem('P') { Name = "InspirationPower", FieldType = "Int", FieldID = "4C01B3B104035E80", Value = InspirationPower.ToString()});


		// The end record carries objID, but Load stops on the record's mode alone.
		fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
	}
	//Загрузка
	public void Load(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
			{
				Load(fs);
			}
		}
	}

	public void LoadStr(string fileName, ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			using (var fs = new FileStringLoader(fileName, prg))
			{
				Load(fs);
			}
		}
	}

	public void Load(FileStringLoader sr)
	{
		// Reads records until the end of input or the first end record, dispatching each one by
		// its field ID string. The opening object record and unknown IDs fall to the default
		// branch and are passed over one record at a time.
		while (!sr.EndFile)
		{
			FSItem item = sr.Read();
			if (item.Mode == 'E') break;// + name class

			switch (item.FieldID)
			{
				case "75D53463B80365EA":
					{
						FSItem fsi = item;
						// When the stored type matches, the value comes from the record itself. On
						// a type mismatch, records are read and discarded until an end record with
						// this field's ID or the end of input, so a nested value under this ID is
						// skipped whole. Each case below follows the same pattern.
						if (item.FieldType == "Int")
						{
							if (!(fsi.Mode == 'E' && fsi.FieldID == "75D53463B80365EA"))
							{
								Min = fsi.AsInt();
							}
						}else
						{
							if (fsi.Mode == 'E' && !(fsi.Mode == 'E' && fsi.FieldID != "75D53463B80365EA" )) break;
							do
							{
								fsi = sr.Read();
								if (fsi.Mode == 'E' && !(fsi.FieldID != "75D53463B80365EA" )) break;
							} while (!sr.EndFile);
						}
						break;
					}
					
				case "4DD53467B3036732":
					{
						FSItem fsi = item;
						if (item.FieldType == "Int")
						{
							if (!(fsi.Mode == 'E' && fsi.FieldID == "4DD53467B3036732"))
							{
								Max = fsi.AsInt();
							}
						}else
						{
							if (fsi.Mode == 'E' && !(fsi.Mode == 'E' && fsi.FieldID != "4DD53467B3036732" )) break;
							do
							{
								fsi = sr.Read();
								if (fsi.Mode == 'E' && !(fsi.FieldID != "4DD53467B3036732" )) break;
							} while (!sr.EndFile);
						}
						break;
					}
					
				case "2FD53478130369DC":
					{
						FSItem fsi = item;
						if (item.FieldType == "Int")
						{
							if (!(fsi.Mode == 'E' && fsi.FieldID == "2FD53478130369DC"))
							{
								Index = fsi.AsInt();
							}
						}else
						{
							if (fsi.Mode == 'E' && !(fsi.Mode == 'E' && fsi.FieldID != "2FD53478130369DC" )) break;
							do
							{
								fsi = sr.Read();
								if (fsi.Mode == 'E' && !(fsi.FieldID != "2FD53478130369DC" )) break;
							} while (!sr.EndFile);
						}
						break;
					}

				case "0DD5346AFE03687A":
					{
						FSItem fsi = item;
						if (item.FieldType == "Long")
						{
							if (!(fsi.Mode == 'E' && fsi.FieldID == "0DD5346AFE03687A"))
							{
								Tag_TagID = fsi.AsLong();
							}
						}else
						{
							if (fsi.Mode == 'E' && !(fsi.Mode == 'E' && fsi.FieldID != "0DD5346AFE03687A" )) break;
							do
							{
								fsi = sr.Read();
								if (fsi.Mode == 'E' && !(fsi.FieldID != "0DD5346AFE03687A" )) break;
							} while (!sr.EndFile);
						}
						break;
					}
					
				case "6901B3A21C035C92":
					{
						FSItem fsi = item;
						if (item.FieldType == "Bool")
						{
							if (!(fsi.Mode == 'E' && fsi.FieldID == "6901B3A21C035C92"))
							{
								HasNegativeTrait = fsi.AsBool();
							}
						}else
						{
							if (fsi.Mode == 'E' && !(fsi.Mode == 'E' && fsi.FieldID != "6901B3A21C035C92" )) break;
							do
							{
								fsi = sr.Read();
								if (fsi.Mode == 'E' && !(fsi.FieldID != "6901B3A21C035C92" )) break;
							} while (!sr.EndFile);
						}
						break;
					}
					
				case "4C01B3B104035E80":
					{
						FSItem fsi = item;
						if (item.FieldType == "Int")
						{
							if (!(fsi.Mode == 'E' && fsi.FieldID == "4C01B3B104035E80"))
							{
								InspirationPower = fsi.AsInt();
							}
						}else
						{
							if (fsi.Mode == 'E' && !(fsi.Mode == 'E' && fsi.FieldID != "4C01B3B104035E80" )) break;
							do
							{
								fsi = sr.Read();
								if (fsi.Mode == 'E' && !(fsi.FieldID != "4C01B3B104035E80" )) break;
							} while (!sr.EndFile);
						}
						break;
					}
					

				default://в остальных случаях делаем пропуск значения поля (и всех вложенных)
					continue;
			}

		}
	}
	
	/// <summary>
	/// Applies a partial update. It parses data, finds the object named "MoodRange" under the root
	/// and passes it to LoadMod(ReadItem) only if it has fields. The root is freed in finally even
	/// when applying the fields throws.
	/// </summary>
	public void LoadMod(string data)
	{
		using(var sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				var objn = sr.RootObject.ReadObject("MoodRange");
				try
				{
					if (objn != null && objn.Fields!=null && objn.Fields.Count>0)
					{
						LoadMod(objn);
					}

					return;
				}catch(Exception e) 
				{ 
					throw e; 
				}
				finally
				{
					sr.RootObject.Free();
				}
			}
		}
	}

	public void LoadMod(ReadItem sr)
	{
		// Each field is assigned only when its key exists, so absent keys keep the current values.
		// Deserialize(ReadItem), by contrast, reads every field.
		if (sr == null) return;

		if (sr.Exists("Min")) Min = sr.ReadInt32("Min");
		if (sr.Exists("Max")) Max = sr.ReadInt32("Max");
		if (sr.Exists("Index")) Index = sr.ReadInt32("Index");
		if (sr.Exists("Tag")) Tag_TagID = sr.ReadInt64("Tag");
		if (sr.Exists("HasNegativeTrait")) HasNegativeTrait = sr.ReadBoolean("HasNegativeTrait");
		if (sr.Exists("InspirationPower")) InspirationPower = sr.ReadInt32("InspirationPower");
	}
	
	public void InitMod(string data)
	{
		using(var sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				// Parses and frees the root the same way as LoadMod(string), but hands the found
				// object to InitMod(ReadItem).
				var objn = sr.RootObject.ReadObject("MoodRange");
				try
				{
					if (objn != null && objn.Fields!=null && objn.Fields.Count>0)
					{
						InitMod(objn);
					}

					return;
				}catch(Exception e) 
				{ 
					throw e; 
				}
				finally
				{
					sr.RootObject.Free();
				}
			}
		}
	}

	public void InitMod(ReadItem sr)
	{
	}
		
	public string Serialize(string tag_name)
	{
		// An empty tag_name falls back to "MoodRange", which is the name LoadMod and InitMod look
		// for.
		if (tag_name == "") tag_name = "MoodRange";
		using(var sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}

	public void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "") tag_name = "MoodRange";
		if (sw == null) sw = new GStringWriter();

		sw.WriteObject(tag_name);

		// The ClassID written here must equal the constant the static Deserialize compares
		// against; otherwise that method returns an instance with default values.
		sw.WriteField("ClassID", 2726142723714409356);
		sw.WriteField("Min", Min);
		sw.WriteField("Max", Max);
		sw.WriteField("Index", Index);
		//Сохранение поля TTag Tag
		sw.WriteField("Tag", Tag_TagID);

		sw.WriteField("HasNegativeTrait", HasNegativeTrait, false);
		sw.WriteField("InspirationPower", InspirationPower);

		sw.WriteEndObject(tag_name);
	}

	public static MoodRange Deserialize(string data, string tag_name, bool isStatic = false)
	{
		if (tag_name == "") tag_name = "MoodRange";

		using(var sr = new GStringReader(data))
		{
			if(sr.RootObject != null)
			{
				var objn = sr.RootObject.ReadObject(tag_name);
				try
				{
					if (objn != null && objn.Fields != null && objn.Fields.Count>0)
					{
						MoodRange obj = new MoodRange();
						// On a ClassID mismatch, a new default instance is still returned, with
						// OnObjectCreated already raised. Null comes only when the root is null or
						// the named object is missing or has no fields.
						if (objn.ReadInt64("ClassID") == 2726142723714409356)
		 					obj.Deserialize(objn, isStatic);

						return obj;
					}

				}catch(Exception e) 
				{ 
					throw e; 
				}
				finally
				{
					sr.RootObject.Free();
				}
			}
		}

		return null;
	}

	public void Deserialize(ReadItem sr, bool isStatic = false)
	{
		if (sr != null)
		{
			// The static ID is taken only when isStatic is set. A nonzero ID is registered in
			// ClassCreator.AllStaticObjects only if no object holds it yet, so the first
			// registration wins.
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				MoodRange_ObjectID = sr.ReadInt64("StaticObjectID");
				if (MoodRange_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MoodRange_ObjectID))
					ClassCreator.AllStaticObjects[MoodRange_ObjectID] = this;
			}

			Min = sr.ReadInt32("Min");
			Max = sr.ReadInt32("Max");
			Index = sr.ReadInt32("Index");
			//Загрузка поля TTag Tag
			Tag_TagID = sr.ReadInt64("Tag");

			HasNegativeTrait = sr.ReadBoolean("HasNegativeTrait");
			InspirationPower = sr.ReadInt32("InspirationPower");
		}
	}


}//end of class MoodRange
}//end of namespace
