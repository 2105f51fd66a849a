using System;
using System.Collections.Generic;
using System.IO;


using UnityEngine;

namespace LogicEngine{
	/// <summary>
	/// A Location that can be packed and cloned. Fields such as Type, Coord, Level, Area,
	/// s_Inventory, Name_TagID, IsCompleted and ID are used here without being declared, so they
	/// come from the base class; Rooms is the only data field this class adds.
	/// </summary>
	public class clSpire : Location, IPackable, IClonable{

		/// <summary>
		/// Static hook called with each instance built by the parameterless constructor. The copy
		/// constructor shown does not call it, so clones made through Clone are not reported here.
		/// </summary>
		public static Action<clSpire> OnObjectCreated;

		/// <summary>
		/// Signature shared by every field reader in ReadField: it reads one field's value from the
		/// stream and stores it on the given instance.
		/// </summary>
		private delegate void DReadclSpireField(GBufferReader br, clSpire obj);
		/// <summary>
		/// Index of this object's entry in the pack list during the pack run whose ID is in
		/// Pack_ID; UnPack also restores it from the "Pack_Num" key.
		/// </summary>
		public int    Pack_Num;
		/// <summary>
		/// Pack run this object was last packed in. When it matches the current packID, Pack writes
		/// a back-reference instead of packing the object a second time.
		/// </summary>
		public long   Pack_ID;
		/// <summary>
		/// Static object ID returned by Static_ObjectID. It is only set by Deserialize when
		/// isStatic is true and the input has a "StaticObjectID" key.
		/// </summary>
		public long   clSpire_ObjectID;

		/// <summary>
		/// String-keyed field readers for DeserializeFieldVersionSafe. Each reader is stored under
		/// two keys: the hash of two numbers, which the writer puts in the field-name slot, and the
		/// hash of the field's name and type strings, which goes in the description slot. A field
		/// can therefore be found by either hash.
		/// </summary>
		private static Dictionary<string, DReadclSpireField> ReadField = new Dictionary<string, DReadclSpireField>();
		public override string EditorObjectName { get; set;}

        /// <summary>
        /// A non-zero value tells Pack to write this object as "clSpire#&lt;id&gt;" when the ID is
        /// also present in ClassCreator.StaticObjects.
        /// </summary>
        public override long Static_ObjectID {
			get{
			return clSpire_ObjectID;
			}
		}

		/// <summary>
		/// Runs once per type and fills ReadField before any instance can be read in the
		/// version-safe form.
		/// </summary>
		static clSpire(){

// Reference encoding shared by Type, Area and s_Inventory: Int32 -1 means null; -2 is followed by
// an Int64 static ID; any other value is a handle, either already seen or followed by the class
// name and that object's own version-safe data.
ReadField[Utils.GetHash("Type", "clLocationType")] = ReadField[Utils.GetHash(6277298425549916490, 7602695188719878047)] = 
(GBufferReader br, clSpire obj) => {
	int tid = 0;

	tid = br.ReadInt32();
	if (tid == -1) {
		obj.Type = null;
		return;		
	}
	if (tid == -2) {
		long id = br.ReadInt64();
		// A static ID of 0, or one not registered in ClassCreator.StaticObjects, yields null
		// rather than an error.
		if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
			obj.Type = (clLocationType)ClassCreator.StaticObjects[id];
		} else {
			obj.Type = null;
		}
		return;		
	}
	// A handle seen earlier in this stream maps to the instance already built, so two fields that
	// pointed at one object still share it after reading.
	if (br.ContainReadObject(tid)) {
		obj.Type = (clLocationType)br.GetReadObject(tid);
		return;
	}
	// The class is chosen by the name in the stream. The `as` cast leaves Type null when the
	// created object is not a clLocationType.
	obj.Type = ClassCreator.Create(br.ReadString()) as clLocationType;
	if (obj.Type != null) {
		// The handle is registered before the nested read, so references to this handle inside the
		// nested data resolve to this same instance.
		br.AddToReadObject(tid, obj.Type);
		obj.Type.DeserializeBinVersionSafe(br);
	}
};


// Coord has no null or handle marker; HexCoord reads its own value in place.
ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(3120476793308239359, 3394243165619188936)] = 
(GBufferReader br, clSpire obj) => {
	obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
};


ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(1089151617942783956, 1)] = 
(GBufferReader br, clSpire obj) => {
	obj.Level = br.ReadInt32();
};


// The enum travels as its Int32 value, so changing the numeric values of eVisibility changes what
// stored data means.
ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(7718453645108727883, 4882531350087627612)] = 
(GBufferReader br, clSpire obj) => {
	obj.Visibility = (eVisibility)br.ReadInt32();
};


// Same reference decoding as Type, typed to Area.
ReadField[Utils.GetHash("Area", "Area")] = ReadField[Utils.GetHash(4857024335821216909, 6009944713301132909)] = 
(GBufferReader br, clSpire obj) => {
	int tid = 0;

	tid = br.ReadInt32();
	if (tid == -1) {
		obj.Area = null;
		return;		
	}
	if (tid == -2) {
		long id = br.ReadInt64();
		if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
			obj.Area = (Area)ClassCreator.StaticObjects[id];
		} else {
			obj.Area = null;
		}
		return;		
	}
	if (br.ContainReadObject(tid)) {
		obj.Area = (Area)br.GetReadObject(tid);
		return;
	}
	obj.Area = ClassCreator.Create(br.ReadString()) as Area;
	if (obj.Area != null) {
		br.AddToReadObject(tid, obj.Area);
		obj.Area.DeserializeBinVersionSafe(br);
	}
};


// Same reference decoding as Type, typed to Inventory.
ReadField[Utils.GetHash("s_Inventory", "Inventory")] = ReadField[Utils.GetHash(3436922002773298620, 2818045275950947232)] = 
(GBufferReader br, clSpire obj) => {
	int tid = 0;

	tid = br.ReadInt32();
	if (tid == -1) {
		obj.s_Inventory = null;
		return;		
	}
	if (tid == -2) {
		long id = br.ReadInt64();
		if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
			obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[id];
		} else {
			obj.s_Inventory = null;
		}
		return;		
	}
	if (br.ContainReadObject(tid)) {
		obj.s_Inventory = (Inventory)br.GetReadObject(tid);
		return;
	}
	obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
	if (obj.s_Inventory != null) {
		br.AddToReadObject(tid, obj.s_Inventory);
		obj.s_Inventory.DeserializeBinVersionSafe(br);
	}
};


// The field stored as "Name" holds Name_TagID, a long, not a string.
ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(280770624639825552, 8)] = 
(GBufferReader br, clSpire obj) => {
	obj.Name_TagID = br.ReadInt64();
};


ReadField[Utils.GetHash("IsCompleted", "bool")] = ReadField[Utils.GetHash(7317764716401925589, 3)] = 
(GBufferReader br, clSpire obj) => {
	obj.IsCompleted = br.ReadBool();
};


ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = 
(GBufferReader br, clSpire obj) => {
	obj.ID = br.ReadInt64();
};


// Int32 count, then count pairs of Int64 key and Int32 value. A count of -1 gives a null Rooms and
// 0 gives an empty one. A key that repeats keeps its last value because the indexer overwrites.
ReadField[Utils.GetHash("Rooms", "Dictionary<long,int>")] = ReadField[Utils.GetHash(5369109220434985173, 1)] = 
(GBufferReader br, clSpire obj) => {
	int count = 0;
	long k0;
	int v0;

	count = br.ReadInt32();
	if (count == -1) {
		obj.Rooms = null;
		return;
	}
	obj.Rooms = new Dictionary<long, int>();
	for (int i = 0; i < count; i++) {
		k0 = br.ReadInt64();
		v0 = br.ReadInt32();
		obj.Rooms[k0] = v0;
	}
};

		}
#pragma warning disable 0108

		/// <summary>
		/// Starts empty, not null. Null Rooms is a separate state that the binary forms keep with a
		/// -1 count and the pack and text forms keep by leaving the key out.
		/// </summary>
		public Dictionary<long, int> Rooms = new Dictionary<long, int>();
#pragma warning restore 0108


		/// <summary>
		///  Конструктор
		/// </summary>
		public clSpire(){
			// Raises the creation hook after field initialisers have run, so a subscriber sees an
			// empty Rooms.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}


///<summary>
///  Получение списка полей
///</summary>
///<param name="list"> Список</param>
///<param name="goInDeep"> Уходить ли в глубину</param>
		public override void GetFieldList(List<object> list, bool goInDeep = false){
		// Adds nothing of its own and passes goInDeep to the base as false whatever the caller
		// asked for.
		base.GetFieldList(list, false);
		}

///<summary>
///  Получение списка полей абилок
///</summary>
///<param name="list"> Список</param>
///<param name="goInDeep"> Уходить ли в глубину</param>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false){
		// Adds nothing of its own; it forwards to the base with goInDeep unchanged.
		base.GetAbilityFieldList(list, goInDeep);
		}



		//  Деструктор
		~clSpire(){

		}


		/// <summary>
		///  Скопировать из другого объекта
		/// </summary>
		/// <param name="obj"> Объект из которого копируются данные</param>
		public void CopyFrom(clSpire obj){
			// Shallow copy: Type, Area, s_Inventory and the Rooms dictionary are shared with obj
			// afterwards, so adding a room to one is seen by the other. ID is copied as well, so
			// both objects end up with the same ID.
			if (obj == null) return;

			Type  = obj.Type;
			Coord = obj.Coord;
			Level = obj.Level;
			Visibility = obj.Visibility;
			Area = obj.Area;
			s_Inventory = obj.s_Inventory;
			IsCompleted = obj.IsCompleted;
			ID  = obj.ID;
			Rooms  = obj.Rooms;
		}

		/// <summary>
		///  Конструктор по образцу
		/// </summary>
		/// <param name="obj"> Тот объект которого копируем</param>
		public clSpire(clSpire obj){
			// A null source leaves a default instance with an empty Rooms.
			if (obj == null) return;

			// Objects registered as static are shared. Any other referenced object is deep-copied
			// through its own copy constructor, so the clone does not share it with the source.
			if (obj.Type != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)) {
					Type  = obj.Type;
				} else {
					Type  = new clLocationType (obj.Type);
				}
			} else {
				Type  = null;
			}

			// Coord, Level and Visibility are assigned directly.
			Coord = obj.Coord;
			Level = obj.Level;
			Visibility = obj.Visibility;

			if (obj.Area != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.Area.Static_ObjectID)) {
					Area  = obj.Area;
				} else {
					Area  = new Area (obj.Area);
				}
			} else {
				Area  = null;
			}

			if (obj.s_Inventory != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID)) {
					s_Inventory  = obj.s_Inventory;
				} else {
					s_Inventory  = new Inventory (obj.s_Inventory);
				}
			} else {
				s_Inventory  = null;
			}

			Name_TagID = obj.Name_TagID;
			IsCompleted = obj.IsCompleted;
			// A clone always gets a fresh UIN instead of the source's ID. CopyFrom, by contrast,
			// copies ID.
			ID = Uin.NewUIN;

			if (obj.Rooms != null) {
				// Rooms is rebuilt entry by entry, so the clone's dictionary is separate from the
				// source's; a null source dictionary stays null.
				Rooms = new Dictionary<long, int>();
				foreach(KeyValuePair<long, int> kvp in obj.Rooms) {
					Rooms.Add(kvp.Key, kvp.Value);
				}
			} else {
				Rooms = null;
			}
		}

		/// <summary>
		///  Очищение данных объекта
		/// </summary>
		public override void Clear(){
			// The dictionary is emptied in place, so any other holder of the same instance (for
			// example after CopyFrom) sees it empty too.
			if (Rooms != null) Rooms.Clear();
			base.Clear();
		}



		/// <summary>
		///  Клонирование объекта 
		/// </summary>
		public clSpire Clone(){
			// Clone, CloneObject and CloneParent differ only in their return type; each one goes
			// through the copy constructor.
			return new clSpire(this);
		}
		public object CloneObject(){
			return new clSpire(this);
		}
		public Location CloneParent(){
			return new clSpire(this);
		}

#region Packing

		/// <summary>
		///  Упаковка объекта 
		/// </summary>
		public override List<Dictionary<string, object>> PackObject(){
			// The current clock ticks serve as the ID of this pack run. Objects already stamped
			// with it are written as back-references, so a shared object is stored once in
			// packList.
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = System.DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		///  Упаковка класса 
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID){
			string classType = GetType().Name; // Получаем имя класса
			// A registered static object is never expanded; it is written as "clSpire#<static id>"
			// and looked up again when unpacked.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return classType + "#" + Static_ObjectID;
			} else {
				// The object was already packed in this run, so only its list index is returned,
				// for example "clSpire#3".
				if (Pack_ID == packID) {
					return classType + "#" + Pack_Num;
				} else {
					Dictionary<string, object> packObj = new Dictionary<string, object>();
					// Pack_ID and Pack_Num are set before any child is packed. A cycle from a
					// child back to this object then ends at the back-reference branch instead of
					// recursing.
					int Pack_Num = Global.AddItem(packList, packObj);
					Pack_ID = packID;
					this.Pack_Num = Pack_Num;
				packObj["Pack_Num"] = Pack_Num;
				if (Type != null) packObj["Type"] = Type.Pack(packList, packID);
				packObj["Coord"] = Coord.Pack(packList, packID);
				// Zero, false and null values are left out. UnPack keeps its defaults for missing
				// keys, so they come back as zero or false on a new object.
				if (Level != 0) packObj["Level"] = Level;
				if (Visibility != 0) packObj["Visibility"] = Visibility;
				if (Area != null) packObj["Area"] = Area.Pack(packList, packID);
				if (s_Inventory != null) packObj["s_Inventory"] = s_Inventory.Pack(packList, packID);
				// This is written only when Name is non-null, but the value stored is Name_TagID
				// as a decimal string.
				if (Name != null) packObj["Name"] =  Name_TagID.ToString();
				if (IsCompleted) packObj["IsCompleted"] = IsCompleted;
				if (ID != 0) packObj["ID"] =  ID.ToString();
							if (Rooms != null) {
					Dictionary<string, object> packRooms = new Dictionary<string, object>();
					foreach(KeyValuePair<long, int> kvp in Rooms) {
						// Dictionary keys become strings, for example {5: 3} becomes {"5": 3};
						// UnPack turns them back with Convert.ToInt64.
						packRooms[kvp.Key.ToString()] = kvp.Value;
					}
					packObj["Rooms"] = packRooms;
				}
					return classType + "#" + Pack_Num;
				}
			}
		}


		/// <summary>
		///  Распаковка объекта 
		/// </summary>
		public static clSpire UnPackObject(List<Dictionary<string, object>> packList){
			// Entry 0 is the root, because packing the root object adds it to packList before any
			// of its children.
			if ((packList != null) && (packList.Count > 0) && (packList[0] != null)) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (clSpire)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		///  Распаковка класса 
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList){
		// Если можно то используем созданный ранее объект
		if ((id >> 32) != 0) {
			// An id with any of its upper 32 bits set is a static object ID, not a list index; it
			// gives null when that ID is not registered. For example, 5 is index 5, while
			// 4294967296 is treated as a static ID.
			if (ClassCreator.StaticObjects.ContainsKey(id)) {
				return ClassCreator.StaticObjects[id];
			} else {
				return null;
			}
		}
		// Only the low 32 bits are used as the index into packList and objList.
		int idx = (int)id;
		object val;
		// Если объект уже был создан то возвращаем ранее созданный объект
		if (objList.TryGetValue(idx, out val)) { return val; }
		// Если индекс больше числа созданных объектов то ошибка
		if (idx >= packList.Count) {
			return null;
		}

		// Создаем данные объекта
		Dictionary<string, object> packObj = packList[idx];
		clSpire obj = new clSpire();
		// The new object is registered before its fields are read, so a child whose entry points
		// back to this index gets this instance rather than a second copy.
		objList[idx] = obj;

		// Заполняем данными
		if (packObj.TryGetValue("Pack_Num", out val)) obj.Pack_Num = Convert.ToInt32(val);
		// Referenced objects are resolved by ClassCreator.UnPack from whatever Pack stored for
		// them, with objList shared so repeated indices return one instance.
		if (packObj.TryGetValue("Type", out val)) obj.Type = (clLocationType)ClassCreator.UnPack(val, packList, objList);
		if (packObj.TryGetValue("Coord", out val)) obj.Coord = (HexCoord)ClassCreator.UnPack(val, packList, objList);
		if (packObj.TryGetValue("Level", out val)) obj.Level = Convert.ToInt32(val);
		// Visibility is turned into a string and parsed by name or number. If parsing fails it
		// falls back to Hidden instead of leaving the previous value.
		if (packObj.TryGetValue("Visibility", out val)) { 
			eVisibility enm_val = eVisibility.Hidden; 
			if (packObj.TryGetValue("Visibility", out val)) Enum.TryParse(Convert.ToString(val), out enm_val); obj.Visibility = enm_val; 
		}
		if (packObj.TryGetValue("Area", out val)) obj.Area = (Area)ClassCreator.UnPack(val, packList, objList);
		if (packObj.TryGetValue("s_Inventory", out val)) obj.s_Inventory = (Inventory)ClassCreator.UnPack(val, packList, objList);
		if (packObj.TryGetValue("Name", out val)) obj.Name_TagID =  Convert.ToInt64(val); 
		if (packObj.TryGetValue("IsCompleted", out val)) obj.IsCompleted = Convert.ToBoolean(val);
		if (packObj.TryGetValue("ID", out val)) obj.ID =  Convert.ToInt64(val); 
				if (packObj.TryGetValue("Rooms", out val)) {
			// This expects the string-keyed dictionary that Pack produced; any other shape throws
			// InvalidCastException here.
			Dictionary<string, object> val_dict = (Dictionary<string, object>)val;
			obj.Rooms = new Dictionary<long, int>(val_dict.Count);
			foreach(KeyValuePair<string, object> kvp in val_dict) {
				obj.Rooms[Convert.ToInt64(kvp.Key)] = Convert.ToInt32(kvp.Value);
			}
		}
		// Возвращаем результат
		return obj;
		}

#endregion

#region Serialization

		/// <summary>
		/// The file-writing variants delegate to SerializeBin; the Zip ones pass the bytes through
		/// Utils.CompressData first.
		/// </summary>
		public override void SerializeToBinFile (string fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip (string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin(){
			using (GBufferWriter bw = new GBufferWriter()){
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip(){
			using (GBufferWriter bw = new GBufferWriter()){
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// The fixed-order form writes the class name and then every field with no tags. A reader
		/// that has just read a reference handle uses that name to create the right class, and
		/// DeserializeBin itself starts right after the name.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw){
			bw.Write("clSpire");
					// Упаковываем Type
					if (Type == null) bw.Write((int)-1);
					else if (Type.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(Type.Static_ObjectID); }
					else { 
						// HashID is the handle. The first time a handle is met in this writer, the
						// object is written in full; later occurrences write only the handle,
						// which the reader maps back to the same instance.
						int id = Type.HashID;
						bw.Write(id);
						if (!bw.ContainSavedObject(id)){
							bw.AddToSaveObject(id);
							Type.SerializeBin(bw);
						}
					}
					// Coord is written without a null marker, so it must be readable at this
					// point.
					Coord.SerializeBin(bw);
					bw.Write((int)Level);
					bw.Write((int)Visibility);
					// Упаковываем Area
					if (Area == null) bw.Write((int)-1);
					else if (Area.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(Area.Static_ObjectID); }
					else { 
						int id = Area.HashID;
						bw.Write(id);
						if (!bw.ContainSavedObject(id)){
							bw.AddToSaveObject(id);
							Area.SerializeBin(bw);
						}
					}
					// Упаковываем s_Inventory
					if (s_Inventory == null) bw.Write((int)-1);
					else if (s_Inventory.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(s_Inventory.Static_ObjectID); }
					else { 
						int id = s_Inventory.HashID;
						bw.Write(id);
						if (!bw.ContainSavedObject(id)){
							bw.AddToSaveObject(id);
							s_Inventory.SerializeBin(bw);
						}
					}
					// Name_TagID, IsCompleted and ID are always written, even when they are zero
					// or false, because this form has no per-field presence flags.
					bw.Write(Name_TagID);
					bw.Write((bool)IsCompleted);
					bw.Write(ID);
					// -1 marks a null Rooms; otherwise the count is followed by key and value
					// pairs in dictionary enumeration order.
					if (Rooms == null) { bw.Write((int)-1); }
					else {
						bw.Write(Rooms.Count);
						foreach(KeyValuePair<long, int> kvp in Rooms) {
							bw.Write(kvp.Key);
							bw.Write(kvp.Value);
						}
					}
		}

		public override void SerializeToBinFileVersionSafe (string fileName) {
			File.WriteAllBytes (fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip (string fileName) {
			File.WriteAllBytes (fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe(){
			using (GBufferWriter bw = new GBufferWriter()){
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip(){
			using (GBufferWriter bw = new GBufferWriter()){
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// The version-safe form writes the class name, a field count, and then one block per
		/// field: name hash, description hash, an Int32 slot, and the value. The slot is later
		/// filled in with the position where the block ends, so a reader can skip a field it does
		/// not know.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw){
			bw.Write("clSpire");
			// Записываем количество полей
			bw.Write(10); 
		// The count written just above must equal the number of blocks below, which is ten: Type,
		// Coord, Level, Visibility, Area, s_Inventory, Name, IsCompleted, ID and Rooms.
		int offset = 0;
		int fieldPos = 0;
		bw.Write(Utils.GetHash(6277298425549916490, 7602695188719878047));		// Хэш имя поля 
		bw.Write(Utils.GetHash("Type", "clLocationType"));	// Хэш описание поля
		// The current position is written as a placeholder; it marks where the block's end offset
		// will be patched in.
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				if (Type == null) bw.Write((int)-1);
				else if (Type.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(Type.Static_ObjectID); }
				else { 
					// Nested objects also use the version-safe form here, matching the readers in
					// ReadField, which call DeserializeBinVersionSafe.
					int id = Type.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)){
						bw.AddToSaveObject(id);
						Type.SerializeBinVersionSafe(bw);
					}
				}
		// The writer goes back to the slot, stores the end position, and then returns to the end.
		// For example, if the slot is at 100 and the value ends at 120, position 100 receives 120
		// and writing resumes at 120.
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		bw.Write(Utils.GetHash(3120476793308239359, 3394243165619188936));		// Хэш имя поля 
		bw.Write(Utils.GetHash("Coord", "HexCoord"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				Coord.SerializeBinVersionSafe(bw);
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		bw.Write(Utils.GetHash(1089151617942783956, 1));		// Хэш имя поля 
		bw.Write(Utils.GetHash("Level", "int"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				bw.Write((int)Level);
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		bw.Write(Utils.GetHash(7718453645108727883, 4882531350087627612));		// Хэш имя поля 
		bw.Write(Utils.GetHash("Visibility", "eVisibility"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				bw.Write((int)Visibility);
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		bw.Write(Utils.GetHash(4857024335821216909, 6009944713301132909));		// Хэш имя поля 
		bw.Write(Utils.GetHash("Area", "Area"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				if (Area == null) bw.Write((int)-1);
				else if (Area.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(Area.Static_ObjectID); }
				else { 
					int id = Area.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)){
						bw.AddToSaveObject(id);
						Area.SerializeBinVersionSafe(bw);
					}
				}
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		bw.Write(Utils.GetHash(3436922002773298620, 2818045275950947232));		// Хэш имя поля 
		bw.Write(Utils.GetHash("s_Inventory", "Inventory"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				if (s_Inventory == null) bw.Write((int)-1);
				else if (s_Inventory.Static_ObjectID != 0) { bw.Write((int)-2); bw.Write(s_Inventory.Static_ObjectID); }
				else { 
					int id = s_Inventory.HashID;
					bw.Write(id);
					if (!bw.ContainSavedObject(id)){
						bw.AddToSaveObject(id);
						s_Inventory.SerializeBinVersionSafe(bw);
					}
				}
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		// The block keyed as "Name" holds Name_TagID, matching the reader registered under the
		// "Name"/"long" hash.
		bw.Write(Utils.GetHash(280770624639825552, 8));		// Хэш имя поля 
		bw.Write(Utils.GetHash("Name", "long"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				bw.Write(Name_TagID);        
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		bw.Write(Utils.GetHash(7317764716401925589, 3));		// Хэш имя поля 
		bw.Write(Utils.GetHash("IsCompleted", "bool"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				bw.Write(IsCompleted);
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		bw.Write(Utils.GetHash(3567536618255688389, 8));		// Хэш имя поля 
		bw.Write(Utils.GetHash("ID", "long"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				bw.Write(ID);        
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		// Rooms uses the same -1 or count-then-pairs layout as the ReadField entry, which reads it
		// back.
		bw.Write(Utils.GetHash(5369109220434985173, 1));		// Хэш имя поля 
		bw.Write(Utils.GetHash("Rooms", "Dictionary<long,int>"));	// Хэш описание поля
		fieldPos = bw.Position;
		bw.Write(fieldPos);	// Позиция начала поля

				// Записываем значени поля 
				if (Rooms == null) { bw.Write((int)-1); }
				else {
					bw.Write(Rooms.Count);
					foreach(KeyValuePair<long, int> kvp2 in Rooms) {
						bw.Write(kvp2.Key);
						bw.Write(kvp2.Value);
					}
				}
		// After the last patch the position is at the end of the stream, so a caller can keep
		// writing after this object.
		offset = bw.Position;
		bw.Position = fieldPos;
		bw.Write(offset);	// Позиция следующего поля  
		bw.Position = offset;	// Перемещаемся в позицию следующего поля
		}

		/// <summary>
		/// A missing file is ignored silently and the object keeps its current values; the same
		/// holds for every DeserializeFrom... method below.
		/// </summary>
		public override void DeserializeFromBinFile (string fileName) {
			if (File.Exists(fileName)){
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip (string fileName) {
			if (File.Exists(fileName)){
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeBin(byte[] data){
			using (GBufferReader br = new GBufferReader(data)){
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data){
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))){
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads fields in exactly the order SerializeBin writes them, starting after the class
		/// name. A reordered writer or reader shifts every later field.
		/// </summary>
		public override void DeserializeBin(GBufferReader br){
					// Распаковываем Type
					int subtid = br.ReadInt32();
					if (subtid == -1) {
						Type = null;
					} else if (subtid == -2) {
						long tid = br.ReadInt64();
						if (tid != 0 && ClassCreator.StaticObjects.ContainsKey(tid)) {
							Type = (clLocationType)ClassCreator.StaticObjects[tid];
						} else {
							Type = null;
						}
					}
					else {
						if (br.ContainReadObject(subtid)) {
							Type = (clLocationType)br.GetReadObject(subtid);
						} else {
							// The nested object is read with DeserializeBinVersionSafe, the same
							// call the ReadField readers make.
							Type = ClassCreator.Create(br.ReadString()) as clLocationType;
							if (Type != null) {
							    // The handle is registered before the nested read so that
							    // back-references inside it resolve to this instance.
							    br.AddToReadObject(subtid, Type);
								Type.DeserializeBinVersionSafe(br);
							}
						}
					}
					// Coord is read in its version-safe form.
					Coord = HexCoord.DeserializeObjectVersionSafe(br);
					Level = br.ReadInt32();
					Visibility = (eVisibility)br.ReadInt32();
					// Распаковываем Area
					subtid = br.ReadInt32();
					if (subtid == -1) {
						Area = null;
					} else if (subtid == -2) {
						long tid = br.ReadInt64();
						if (tid != 0 && ClassCreator.StaticObjects.ContainsKey(tid)) {
							Area = (Area)ClassCreator.StaticObjects[tid];
						} else {
							Area = null;
						}
					}
					else {
						if (br.ContainReadObject(subtid)) {
							Area = (Area)br.GetReadObject(subtid);
						} else {
							Area = ClassCreator.Create(br.ReadString()) as Area;
							if (Area != null) {
							    br.AddToReadObject(subtid, Area);
								Area.DeserializeBinVersionSafe(br);
							}
						}
					}
					// Распаковываем s_Inventory
					subtid = br.ReadInt32();
					if (subtid == -1) {
						s_Inventory = null;
					} else if (subtid == -2) {
						long tid = br.ReadInt64();
						if (tid != 0 && ClassCreator.StaticObjects.ContainsKey(tid)) {
							s_Inventory = (Inventory)ClassCreator.StaticObjects[tid];
						} else {
							s_Inventory = null;
						}
					}
					else {
						if (br.ContainReadObject(subtid)) {
							s_Inventory = (Inventory)br.GetReadObject(subtid);
						} else {
							s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
							if (s_Inventory != null) {
							    br.AddToReadObject(subtid, s_Inventory);
								s_Inventory.DeserializeBinVersionSafe(br);
							}
						}
					}
					Name_TagID = br.ReadInt64();
					IsCompleted = br.ReadBool();
					ID = br.ReadInt64();
					// -1 gives a null Rooms. Because Rooms is the last field, the early return
					// skips nothing.
					int tcount = br.ReadInt32();
					if (tcount == -1) {
						Rooms = null;
						return;
					} else {
						Rooms = new Dictionary<long, int>();
						for (int i = 0; i < tcount; i ++) {
							long k0 = br.ReadInt64();
							int v0 = br.ReadInt32();
							Rooms[k0] = v0;
						}
					}
		}

    public static clSpire DeserializeObject(byte[] data){
			using (GBufferReader br = new GBufferReader(data)){
				return DeserializeObject(br);
			}
		}

    /// <summary>
    /// Builds a new instance, raising OnObjectCreated, and fills it through DeserializeBin.
    /// </summary>
    public static clSpire DeserializeObject(GBufferReader br){
      clSpire obj = new clSpire();
      obj.DeserializeBin(br);
			return obj;
    }

		/// <summary>
		/// Reading starts at the field count, so the caller must already have consumed the class
		/// name. Any exception is logged through Error.AddError and the method returns false;
		/// fields read before the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br){
			bool retVal = true;

			try {
			int fieldCount = br.ReadInt32();
			for (int iField = 0; iField < fieldCount; iField ++) {
				DeserializeFieldVersionSafe (br);
			}
			} catch (Exception e) {
				retVal = false;
				Error.AddError(e.Message, "");
			}

			return retVal;
		}


		/// <summary>
		/// Each block names its field twice. The name hash is tried first and the description hash
		/// second; if neither is known, the reader jumps to the block's end offset. A matched
		/// reader must consume exactly the value bytes, because the position is not reset after it.
		/// </summary>
		private void DeserializeFieldVersionSafe (GBufferReader br) {
			string fieldName = br.ReadString();
			string fieldDescr = br.ReadString();
			int filedPos = br.ReadInt32();

			if(ReadField.ContainsKey(fieldName)){
				ReadField[fieldName](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID clSpire." + fieldDescr + " not found. Try load by hashName...", "");

			if(ReadField.ContainsKey(fieldDescr)){
				ReadField[fieldDescr](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName clSpire." + fieldDescr + " not found. Goto next field.", "");
			// Jumps to the end offset that the writer patched in, so an unknown field is skipped
			// without being parsed.
			br.Position = filedPos;
		}


		/// <summary>
		/// These file and byte-array entry points hand the whole buffer to
		/// DeserializeBinVersionSafe(GBufferReader), decompressing first in the Zip variants.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip (string fileName) {
			if (File.Exists(fileName)){
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName){
			if (File.Exists(fileName)){
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data){
			using (GBufferReader br = new GBufferReader(data)){
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data){
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))){
				DeserializeBinVersionSafe(br);
			}
		}


    public static clSpire DeserializeObjectVersionSafe(byte[] data){
			using (GBufferReader br = new GBufferReader(data)){
				return DeserializeObjectVersionSafe(br);
			}
		}

    /// <summary>
    /// Builds a new instance, raising OnObjectCreated, and fills it through the field-tagged
    /// reader. The bool result is dropped, so a partial read still returns an object.
    /// </summary>
    public static clSpire DeserializeObjectVersionSafe(GBufferReader br){
      clSpire obj = new clSpire();
      obj.DeserializeBinVersionSafe(br);
			return obj;
    }

#endregion

#region StaticSerialization

		// Расчет максимального размера 
		public override void CalcMaxSize(ProgressCalc pc){
			// Estimates how many items Save will write, for progress reporting. The object's open
			// and close items add one each, each non-default scalar adds one, and a reference adds
			// one when written by ID or hash; otherwise it recurses once per GetHashCode.
			pc.MaxValue++;
			if (Type != null) {
                if (Type.clLocationType_ObjectID != 0) pc.IncMax(1);	// сохраняем ID	
				else if (!pc.ObjSet.Contains(Type.GetHashCode())){	// сохраняем объект	
					pc.ObjSet.Add(Type.GetHashCode());
					Type.CalcMaxSize(pc);
				} else pc.IncMax(1);	// объект будет взят из сохраненных ранее	
			}

			// Coord is always counted, just as Save always writes it.
			Coord.CalcMaxSize(pc);

			if (Level != 0) pc.IncMax(1);	// Пишем поле Level
			if (Visibility != 0) pc.IncMax(1);	// Пишем поле Visibility
			if (Area != null) {
                if (Area.Area_ObjectID != 0) pc.IncMax(1);	// сохраняем ID	
				else if (!pc.ObjSet.Contains(Area.GetHashCode())){	// сохраняем объект	
					pc.ObjSet.Add(Area.GetHashCode());
					Area.CalcMaxSize(pc);
				} else pc.IncMax(1);	// объект будет взят из сохраненных ранее	
			}
			if (s_Inventory != null) {
                if (s_Inventory.Inventory_ObjectID != 0) pc.IncMax(1);	// сохраняем ID	
				else if (!pc.ObjSet.Contains(s_Inventory.GetHashCode())){	// сохраняем объект	
					pc.ObjSet.Add(s_Inventory.GetHashCode());
					s_Inventory.CalcMaxSize(pc);
				} else pc.IncMax(1);	// объект будет взят из сохраненных ранее	
			}
			if (Name_TagID != 0) pc.IncMax(1);
			if (IsCompleted) pc.IncMax(1);	// Пишем поле IsCompleted
			if (ID != 0) pc.IncMax(1);
				// Rooms adds its open item, its Count item, one item per entry and its end item;
				// three entries add 1 + 1 + 3 + 1 = 6, matching Save.
				if (Rooms != null) {
					pc.IncMax(1);
                	pc.IncMax(1);
					int tRooms = 0;
					foreach(KeyValuePair<long, int> kvp in Rooms) {
						pc.IncMax(1);
						tRooms++;
					}
					pc.IncMax(1);	
				}
			pc.MaxValue++;
		}

		/// <summary>
		/// Progress is only sized when a ProgressCalc is passed. The items are built in memory and
		/// written to the file in one step.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null){
			if (prg != null) CalcMaxSize(prg);

            byte [] data1 = null;
            using(FileStringSaver fs1 = new FileStringSaver(prg)){
                Save (fs1, "clSpire", "6C02E86369BAA1E7", ((uint)GetHashCode()).ToString());
                data1 = fs1.ToArray();
            } 
            File.WriteAllBytes (fileName, data1);
        }

		/// <summary>
		/// Same as Save, but the FileStringSaver writes to the file itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null){
			if (prg != null) CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg)){
				Save(fs, "clSpire", "6C02E86369BAA1E7", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' item, the fields as 'P' items or nested objects, and an 'E' item carrying
		/// the same name and objID. An empty objID gives a header without class and field IDs. Load
		/// stops at the first 'E' it meets at its own level, so every 'O' here needs its matching
		/// 'E'.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = ""){
			FSItem item;
			if (objID != "") {
				item = new FSItem('O');
				item.Name = objName;
				item.FieldType = "Class";
				item.ClassID = "6C02E86369BAA1E7";
				item.FieldID = objID;
				item.KeyValue = key;
				item.Hash = objHash;
				fs.Write(item);
			} else {
				item = new FSItem('O');
				item.Name = objName;
				item.KeyValue = key;
				item.Hash = objHash;
				fs.Write(item);
			}
				// A static Type becomes a 'P' item holding its ID. Otherwise it is saved inline
				// the first time its hash code is met in fs.ObjSet, and after that as a 'P' item
				// holding only that hash, which Load looks up in sr.Objects.
				if (Type != null) {
                    if (Type.clLocationType_ObjectID != 0) {
						item = new FSItem('P');
						item.Name = "Type";
						item.ClassID = "698232FE4B383F9F"; 
						item.FieldType = "Class";
						item.FieldID = "571D71A8D405894A";
						item.StaticID = Type.clLocationType_ObjectID.ToString();
						fs.Write(item);
					} else {
						if (!fs.ObjSet.Contains(Type.GetHashCode())){
							fs.ObjSet.Add(Type.GetHashCode());
							Type.Save(fs, "Type", "571D71A8D405894A", ((uint)Type.GetHashCode()).ToString());
						} else {
							item = new FSItem('P');
							item.Name = "Type";
							item.Hash = ((uint)Type.GetHashCode()).ToString();
							item.ClassID = "698232FE4B383F9F"; 
							item.FieldType = "Class";
							item.FieldID = "571D71A8D405894A";
							fs.Write(item);
						}
					}
				}
					// Coord is always written, with its hash code as the item hash.
					Coord.Save(fs, "Coord", "2B4E291C4AFCD5FF", ((uint)Coord.GetHashCode()).ToString());
				// Level, Visibility, Name, IsCompleted and ID are written only when they are
				// non-zero or true, so Load keeps their previous values when they are absent.
				if (Level != 0) {
					item = new FSItem('P');
					item.Name = "Level";
					item.FieldType = "Int";
					item.FieldID = "0F1D71A03E0587D4";
					item.Value = Level.ToString();
					fs.Write(item);
				}
				if (Visibility != 0) {
					item = new FSItem('P');
					item.Name = "Visibility";
					item.FieldID = "6B1D74B23406504B"; 
					item.FieldType = "Enum";
					item.ClassID = "43C23C64E6AE735C";
					// The enum is stored by name, and Load parses it back by name.
					item.Value = Visibility.ToString();
					fs.Write(item);
				}
				// Same three cases as Type: static ID, first inline save, or a hash-only
				// reference.
				if (Area != null) {
                    if (Area.Area_ObjectID != 0) {
						item = new FSItem('P');
						item.Name = "Area";
						item.ClassID = "53679CDFEC0D066D"; 
						item.FieldType = "Class";
						item.FieldID = "43679DE65A0D1C8D";
						item.StaticID = Area.Area_ObjectID.ToString();
						fs.Write(item);
					} else {
						if (!fs.ObjSet.Contains(Area.GetHashCode())){
							fs.ObjSet.Add(Area.GetHashCode());
							Area.Save(fs, "Area", "43679DE65A0D1C8D", ((uint)Area.GetHashCode()).ToString());
						} else {
							item = new FSItem('P');
							item.Name = "Area";
							item.Hash = ((uint)Area.GetHashCode()).ToString();
							item.ClassID = "53679CDFEC0D066D"; 
							item.FieldType = "Class";
							item.FieldID = "43679DE65A0D1C8D";
							fs.Write(item);
						}
					}
				}
				if (s_Inventory != null) {
                    if (s_Inventory.Inventory_ObjectID != 0) {
						item = new FSItem('P');
						item.Name = "s_Inventory";
						item.ClassID = "271BB53F72061BA0"; 
						item.FieldType = "Class";
						item.FieldID = "2FB2665A1806CDBC";
						item.StaticID = s_Inventory.Inventory_ObjectID.ToString();
						fs.Write(item);
					} else {
						if (!fs.ObjSet.Contains(s_Inventory.GetHashCode())){
							fs.ObjSet.Add(s_Inventory.GetHashCode());
							s_Inventory.Save(fs, "s_Inventory", "2FB2665A1806CDBC", ((uint)s_Inventory.GetHashCode()).ToString());
						} else {
							item = new FSItem('P');
							item.Name = "s_Inventory";
							item.Hash = ((uint)s_Inventory.GetHashCode()).ToString();
							item.ClassID = "271BB53F72061BA0"; 
							item.FieldType = "Class";
							item.FieldID = "2FB2665A1806CDBC";
							fs.Write(item);
						}
					}
				}
				// The item called "Name" holds Name_TagID.
				if (Name_TagID != 0) {
					item = new FSItem('P');
					item.Name = "Name";
					item.FieldType = "Long";
					item.FieldID = "03E57F6541057690";
					item.Value =  Name_TagID.ToString();
					fs.Write(item);
				}
				if (IsCompleted) {
					item = new FSItem('P');
					item.Name = "IsCompleted";
					item.FieldType = "Bool";
					item.FieldID = "658DEC3D07061DD5";
					item.Value = IsCompleted.ToString();
					fs.Write(item);
				}
				if (ID != 0) {
					item = new FSItem('P');
					item.Name = "ID";
					item.FieldType = "Long";
					item.FieldID = "31826FA7165422C5";
					item.Value =  ID.ToString();
					fs.Write(item);
				}
					// Rooms becomes a 'Dict' block: a Count item, one item per entry with the key
					// in KeyValue and the value in Value, and a closing 'E'. The "Rooms[i]" names
					// only number the entries; Load relies on their order.
					if (Rooms != null) {
						item = new FSItem('O');
						item.Name = "Rooms";
						item.FieldID = "4A82E863A44D40D5"; 
						item.ListType = "Dict";
						item.FieldType = "Int";
						item.Hash = ((uint)Rooms.GetHashCode()).ToString();
						fs.Write(item);
							item = new FSItem('P');
							item.Name = "Count";
							item.FieldType = "Int";
							item.Value = Rooms.Count.ToString();
							fs.Write(item);
						int count2 = 0;
						foreach(KeyValuePair<long, int> kvp in Rooms) {
							item = new FSItem('P');
							item.Name = "Rooms[" + count2 + "]";
							item.Value = kvp.Value.ToString();
							item.KeyValue = kvp.Key.ToString();
							fs.Write(item);
							count2++;
						}
						item = new FSItem('E');
						item.Name = "Rooms";
						item.FieldID = "4A82E863A44D40D5"; 
						fs.Write(item);
					}
				item = new FSItem('E');
				item.Name = objName;
				item.FieldID = objID;
				fs.Write(item);
		}

		/// <summary>
		/// A missing file is ignored. The FileStringLoader drives the progress calculation when one
		/// is passed.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null){
			if (File.Exists(fileName)) {
				using(FileStringLoader fs1 = new FileStringLoader(File.ReadAllBytes(fileName), prg)){
					Load(fs1);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null){
			if (File.Exists(fileName)) {
				using(FileStringLoader fs1 = new FileStringLoader(fileName, prg)){
					Load(fs1);
				}
			}
		}

		/// <summary>
		/// Reads items until the stream ends or an 'E' closes this object, choosing a branch by
		/// FieldID. Items with unknown IDs are passed over one at a time.
		/// </summary>
		public override void Load (FileStringLoader sr) {
			while(!sr.EndFile){
				FSItem item = sr.Read();
				if (item.Mode == 'E') return;
				switch(item.FieldID) {
						// For Type, the static ID is tried first, then an object already loaded
						// under the same hash. Only an 'O' item creates a new object, which is
						// registered under its hash before its own Load so nested references back
						// to it resolve.
						case "571D71A8D405894A": ///< Чтение объекта
						FSItem item1 = item;
						if (item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F") {	// Если объект найден класса clLocationType
							if ((item1.Mode == 'E') && (item1.FieldID == "571D71A8D405894A")) break;
							long tStaticID = 0;
							uint tHash = 0;
							clLocationType tmpObj = null;
							if (!String.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0"){
								long.TryParse(item1.StaticID, out tStaticID);
							}
							if (tStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tStaticID)) {
								tmpObj = (clLocationType)ClassCreator.StaticObjects[tStaticID];
							} else {
								if (!String.IsNullOrEmpty(item1.Hash) && item1.Hash != "0"){
									uint.TryParse(item1.Hash, out tHash);
								}
								if (tHash != 0 && sr.Exists(tHash)) {
									tmpObj = (clLocationType)sr.Objects[tHash];
								} else if (item1.Mode != 'P') {
									tmpObj = new clLocationType();
									if (tHash != 0) {
										sr.Objects[tHash] = tmpObj;
									}
									tmpObj.Load(sr);
								}
							}
							Type = tmpObj;
						} else {
							if ((item1.Mode == 'E') && (item1.FieldID == "571D71A8D405894A")) break;
							do {
								item1 = sr.Read();
								if ((item1.Mode == 'E') && (item1.FieldID == "571D71A8D405894A")) break;
							} while(!sr.EndFile);
						}
						break;
						case "2B4E291C4AFCD5FF": ///< Чтение объекта
						FSItem item2 = item;
						if (item.FieldType == "Class" && item.ClassID == "2F1AC62CF80774C8") {	// Если объект найден 
							if ((item2.Mode == 'E') && (item2.FieldID == "2B4E291C4AFCD5FF")) break;
							// HexCoord reads its own items from the loader, through to its end
							// item.
							Coord = new HexCoord(sr);
						} else {
							if ((item2.Mode == 'E') && (item2.FieldID == "2B4E291C4AFCD5FF")) break;
							do {
								item2 = sr.Read();
								if ((item2.Mode == 'E') && (item2.FieldID == "2B4E291C4AFCD5FF")) break;
							} while(!sr.EndFile);
						}
						break;
						case "0F1D71A03E0587D4": ///< Чтение поля int Level
						FSItem item3 = item;
						if (item.FieldType == "Int") {	
							if ((item3.Mode == 'E') && (item3.FieldID == "0F1D71A03E0587D4")) break;
							Level = item3.AsInt();
						} else {
							if ((item3.Mode == 'E') && (item3.FieldID == "0F1D71A03E0587D4")) break;
							do {
								item3 = sr.Read();
								if ((item3.Mode == 'E') && (item3.FieldID == "0F1D71A03E0587D4")) break;
							} while(!sr.EndFile);
						}
						break;
						case "6B1D74B23406504B": ///< Чтение поля enum Visibility
						FSItem item4 = item;
					if (item.FieldType == "Enum" && item.ClassID == "43C23C64E6AE735C") {	
						if ((item4.Mode == 'E') && (item4.FieldID == "6B1D74B23406504B")) break;
						// An empty or unparsable value gives Hidden.
						eVisibility enmVal = eVisibility.Hidden; if (!String.IsNullOrEmpty(item4.Value)) Enum.TryParse(item4.Value, out enmVal); Visibility = enmVal;
					} else {
						if ((item4.Mode == 'E') && (item4.FieldID == "6B1D74B23406504B")) break;
						do {
							item4 = sr.Read();
							if ((item4.Mode == 'E') && (item4.FieldID == "6B1D74B23406504B")) break;
						} while(!sr.EndFile);
					}
					break;
						// Area is resolved in the same order as Type: static ID, known hash, then
						// a new object loaded inline.
						case "43679DE65A0D1C8D": ///< Чтение объекта
						FSItem item5 = item;
						if (item.FieldType == "Class" && item.ClassID == "53679CDFEC0D066D") {	// Если объект найден класса Area
							if ((item5.Mode == 'E') && (item5.FieldID == "43679DE65A0D1C8D")) break;
							long tStaticID = 0;
							uint tHash = 0;
							Area tmpObj = null;
							if (!String.IsNullOrEmpty(item5.StaticID) && item5.StaticID != "0"){
								long.TryParse(item5.StaticID, out tStaticID);
							}
							if (tStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tStaticID)) {
								tmpObj = (Area)ClassCreator.StaticObjects[tStaticID];
							} else {
								if (!String.IsNullOrEmpty(item5.Hash) && item5.Hash != "0"){
									uint.TryParse(item5.Hash, out tHash);
								}
								if (tHash != 0 && sr.Exists(tHash)) {
									tmpObj = (Area)sr.Objects[tHash];
								} else if (item5.Mode != 'P') {
									tmpObj = new Area();
									if (tHash != 0) {
										sr.Objects[tHash] = tmpObj;
									}
									tmpObj.Load(sr);
								}
							}
							Area = tmpObj;
						} else {
							if ((item5.Mode == 'E') && (item5.FieldID == "43679DE65A0D1C8D")) break;
							do {
								item5 = sr.Read();
								if ((item5.Mode == 'E') && (item5.FieldID == "43679DE65A0D1C8D")) break;
							} while(!sr.EndFile);
						}
						break;
						// s_Inventory is resolved in the same order as Type.
						case "2FB2665A1806CDBC": ///< Чтение объекта
						FSItem item6 = item;
						if (item.FieldType == "Class" && item.ClassID == "271BB53F72061BA0") {	// Если объект найден класса Inventory
							if ((item6.Mode == 'E') && (item6.FieldID == "2FB2665A1806CDBC")) break;
							long tStaticID = 0;
							uint tHash = 0;
							Inventory tmpObj = null;
							if (!String.IsNullOrEmpty(item6.StaticID) && item6.StaticID != "0"){
								long.TryParse(item6.StaticID, out tStaticID);
							}
							if (tStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tStaticID)) {
								tmpObj = (Inventory)ClassCreator.StaticObjects[tStaticID];
							} else {
								if (!String.IsNullOrEmpty(item6.Hash) && item6.Hash != "0"){
									uint.TryParse(item6.Hash, out tHash);
								}
								if (tHash != 0 && sr.Exists(tHash)) {
									tmpObj = (Inventory)sr.Objects[tHash];
								} else if (item6.Mode != 'P') {
									tmpObj = new Inventory();
									if (tHash != 0) {
										sr.Objects[tHash] = tmpObj;
									}
									tmpObj.Load(sr);
								}
							}
							s_Inventory = tmpObj;
						} else {
							if ((item6.Mode == 'E') && (item6.FieldID == "2FB2665A1806CDBC")) break;
							do {
								item6 = sr.Read();
								if ((item6.Mode == 'E') && (item6.FieldID == "2FB2665A1806CDBC")) break;
							} while(!sr.EndFile);
						}
						break;
						case "03E57F6541057690": ///< Чтение поля long Name
						FSItem item7 = item;
						if (item.FieldType == "Long") {	
							if ((item7.Mode == 'E') && (item7.FieldID == "03E57F6541057690")) break;
							Name_TagID = item7.AsLong();
						} else {
							if ((item7.Mode == 'E') && (item7.FieldID == "03E57F6541057690")) break;
							do {
								item7 = sr.Read();
								if ((item7.Mode == 'E') && (item7.FieldID == "03E57F6541057690")) break;
							} while(!sr.EndFile);
						}
						break;
						case "658DEC3D07061DD5": ///< Чтение поля bool IsCompleted
						FSItem item8 = item;
						if (item.FieldType == "Bool") {	
							if ((item8.Mode == 'E') && (item8.FieldID == "658DEC3D07061DD5")) break;
							IsCompleted = item8.AsBool();
						} else {
							if ((item8.Mode == 'E') && (item8.FieldID == "658DEC3D07061DD5")) break;
							do {
								item8 = sr.Read();
								if ((item8.Mode == 'E') && (item8.FieldID == "658DEC3D07061DD5")) break;
							} while(!sr.EndFile);
						}
						break;
						case "31826FA7165422C5": ///< Чтение поля long ID
						FSItem item9 = item;
						if (item.FieldType == "Long") {	
							if ((item9.Mode == 'E') && (item9.FieldID == "31826FA7165422C5")) break;
							ID = item9.AsLong();
						} else {
							if ((item9.Mode == 'E') && (item9.FieldID == "31826FA7165422C5")) break;
							do {
								item9 = sr.Read();
								if ((item9.Mode == 'E') && (item9.FieldID == "31826FA7165422C5")) break;
							} while(!sr.EndFile);
						}
						break;	
						case "4A82E863A44D40D5": ///< Чтение Dictionary
						FSItem item10 = item;
						// The item after the header is Count, and then up to that many entries are
						// read. The loop stops early if it meets the Rooms 'E'. For example, with
						// Count 2 the reader takes two entries and the drain loop below then
						// consumes the closing 'E'.
						if (item.ListType == "Dict" && item.FieldType == "Int") {
							item10 = sr.Read();
							int tCount = 0; int.TryParse(item10.Value, out tCount);
							Rooms = new Dictionary<long, int>(tCount);
							for (int i = 0; i < tCount; i++) {
								item10 = sr.Read();
								if ((item10.Mode == 'E') && (item10.FieldID == "4A82E863A44D40D5")) break;
								Rooms[item10.KeyAsLong()] = item10.AsInt();
							}
						}
						// If the entry loop already stopped on the closing item, nothing is left
						// to drain. Otherwise items are read until this block's 'E'.
						if ((item10.Mode == 'E') && (item10.FieldID == "4A82E863A44D40D5")) break;
						do {
							item10 = sr.Read();
							if ((item10.Mode == 'E') && (item10.FieldID == "4A82E863A44D40D5")) break;		
						} while(!sr.EndFile);
						break;
				}
			}
		}

		/// <summary>
		/// Applies the "clSpire" object found in a string as a partial overlay; the parsed tree is
		/// freed whether or not applying it throws.
		/// </summary>
		public override void LoadMod(string data){
			using (GStringReader fs = new GStringReader(data)){
				if (fs.RootObject != null) {
					ReadItem item = fs.RootObject.ReadObject("clSpire");
					try{
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							LoadMod(item);
						}
					} catch (Exception e){
						throw e;
					} finally {
						fs.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Changes only the fields present in sr and leaves the rest as they are, including Rooms,
		/// which it never touches. A reference with a ValueID is rebound through
		/// ClassCreator.AllStaticObjects, and an unknown ID keeps the current object.
		/// </summary>
		public override void LoadMod(ReadItem sr){
			if (sr == null) return;

			long valueID = 0;
			ReadItem item = null;
			string str_val = "";
				if (sr.Exists("Type")) {
					item = sr.ReadObject("Type");
					if (item != null) {
						if (item.Exists("ValueID")) {
							valueID = item.ReadInt64("ValueID");	
							if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
								Type = (clLocationType)ClassCreator.AllStaticObjects[valueID];
							}
						} else {
							// With no ValueID, the existing Type is edited in place using this
							// object's own item sr, which assumes Type is not null.
							Type.LoadMod(sr);
						}
					}
				}
				if (sr.Exists("Coord")) {
					// Coord is updated in place from this object's own item.
					Coord.LoadMod(sr);
				}
				if (sr.Exists("Level")) {
					Level = sr.ReadInt32("Level");
				}	
				if (sr.Exists("Visibility")) {
					eVisibility enm_val = eVisibility.Hidden; str_val = sr.ReadString("Visibility");
					// An empty or unparsable value gives Hidden rather than the previous value.
					if (!String.IsNullOrEmpty(str_val)) Enum.TryParse(str_val, out enm_val); Visibility = enm_val;
				}
				if (sr.Exists("Area")) {
					item = sr.ReadObject("Area");
					if (item != null) {
						if (item.Exists("ValueID")) {
							valueID = item.ReadInt64("ValueID");	
							if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
								Area = (Area)ClassCreator.AllStaticObjects[valueID];
							}
						} else {
							Area.LoadMod(sr);
						}
					}
				}
				if (sr.Exists("s_Inventory")) {
					item = sr.ReadObject("s_Inventory");
					if (item != null) {
						if (item.Exists("ValueID")) {
							valueID = item.ReadInt64("ValueID");	
							if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
								s_Inventory = (Inventory)ClassCreator.AllStaticObjects[valueID];
							}
						} else {
							s_Inventory.LoadMod(sr);
						}
					}
				}
			// Name_TagID, IsCompleted and ID are replaced only when their keys exist.
			if (sr.Exists("Name")) Name_TagID =  sr.ReadInt64("Name");
			if (sr.Exists("IsCompleted")) IsCompleted = sr.ReadBoolean("IsCompleted");
			if (sr.Exists("ID")) ID =  sr.ReadInt64("ID");
		}

		/// <summary>
		/// The string entry point for InitMod, with the same lookup and cleanup as LoadMod.
		/// </summary>
		public override void InitMod(string data){
			using (GStringReader fs = new GStringReader(data)){
				if (fs.RootObject != null) {
					ReadItem item = fs.RootObject.ReadObject("clSpire");
					try{
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							InitMod(item);
						}
					} catch (Exception e){
						throw e;
					} finally {
						fs.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only rebinds Type, Area and s_Inventory to registered static objects through a ValueID;
		/// scalars and Rooms are left unchanged.
		/// </summary>
		public override void InitMod(ReadItem sr){
			if (sr == null) return;

			long valueID = 0;
			ReadItem item = null;
				if (sr.Exists("Type")) {
					item = sr.ReadObject("Type");
					if (item != null) {
						if (item.Exists("ValueID")) {
							valueID = item.ReadInt64("ValueID");	
							if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
								Type = (clLocationType)ClassCreator.AllStaticObjects[valueID];
							}
						}
					}
				}
				if (sr.Exists("Area")) {
					item = sr.ReadObject("Area");
					if (item != null) {
						if (item.Exists("ValueID")) {
							valueID = item.ReadInt64("ValueID");	
							if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
								Area = (Area)ClassCreator.AllStaticObjects[valueID];
							}
						}
					}
				}
				if (sr.Exists("s_Inventory")) {
					item = sr.ReadObject("s_Inventory");
					if (item != null) {
						if (item.Exists("ValueID")) {
							valueID = item.ReadInt64("ValueID");	
							if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
								s_Inventory = (Inventory)ClassCreator.AllStaticObjects[valueID];
							}
						}
					}
				}
		}

		/// <summary>
		/// An empty tag name falls back to "clSpire", which Deserialize also uses by default.
		/// </summary>
		public override string Serialize(string tag_name){
			if (tag_name == "") tag_name = "clSpire";	
			using(GStringWriter sw = new GStringWriter()){
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Opens the object with a ClassID constant that Deserialize checks before reading. Level,
		/// Name, IsCompleted and ID are always written; Visibility is written only when it is
		/// non-zero.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name){
			if (tag_name == "") tag_name = "clSpire";	
			if (sw == null) sw = new GStringWriter();
				sw.WriteObject(tag_name);
				sw.WriteField("ClassID", 7783038619722883559);
				// Type is written as "Type.ObjectID" when static. Otherwise "Type.Hash" is
				// written, followed by the full object the first time that hash is met in
				// sw.ObjSet.
				if (Type != null) {
                    if (Type.clLocationType_ObjectID != 0) sw.WriteField("Type.ObjectID",  Type.clLocationType_ObjectID);	// сохраняем ID	
                    else {										// сохраняем Hash ID	
						sw.WriteField("Type.Hash", Type.GetHashCode()); 
						if (!sw.ObjSet.Contains(Type.GetHashCode())){
							Type.Serialize(sw, "Type");		// сохраняем объект	
							sw.ObjSet.Add(Type.GetHashCode());
						}
					}
				}
					Coord.Serialize(sw, "Coord");
				sw.WriteField("Level", Level);
				if (Visibility != 0) sw.WriteField("Visibility", Visibility.ToString());
				if (Area != null) {
                    if (Area.Area_ObjectID != 0) sw.WriteField("Area.ObjectID",  Area.Area_ObjectID);	// сохраняем ID	
                    else {										// сохраняем Hash ID	
						sw.WriteField("Area.Hash", Area.GetHashCode()); 
						if (!sw.ObjSet.Contains(Area.GetHashCode())){
							Area.Serialize(sw, "Area");		// сохраняем объект	
							sw.ObjSet.Add(Area.GetHashCode());
						}
					}
				}
				if (s_Inventory != null) {
                    if (s_Inventory.Inventory_ObjectID != 0) sw.WriteField("s_Inventory.ObjectID",  s_Inventory.Inventory_ObjectID);	// сохраняем ID	
                    else {										// сохраняем Hash ID	
						sw.WriteField("s_Inventory.Hash", s_Inventory.GetHashCode()); 
						if (!sw.ObjSet.Contains(s_Inventory.GetHashCode())){
							s_Inventory.Serialize(sw, "s_Inventory");		// сохраняем объект	
							sw.ObjSet.Add(s_Inventory.GetHashCode());
						}
					}
				}
				sw.WriteField("Name", Name_TagID);				
				sw.WriteField("IsCompleted", IsCompleted, false);
				sw.WriteField("ID", ID);				
				if (Rooms != null) {
					sw.WriteObject("Rooms");
					sw.WriteField("Count", Rooms.Count);
					int count2 = 0;
					foreach(KeyValuePair<long, int> kvp in Rooms) {
						// Each entry becomes a pair of indexed fields; for example {7: 2} gives
						// Count 1, Rooms[0].Key 7 and Rooms[0].Value 2.
						sw.WriteField("Rooms[" + count2 + "].Key", kvp.Key);
						sw.WriteField("Rooms[" + count2 + "].Value", kvp.Value);
						count2++;
					}
					sw.WriteEndObject("Rooms");
				}
				sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null only when the tag is missing or has no fields. If ClassID does not match,
		/// it returns a new default object instead of reading the data.
		/// </summary>
		public static clSpire Deserialize(string data, string tag_name, bool isStatic = false){
			if (tag_name == "") tag_name = "clSpire";	
			using (GStringReader fs = new GStringReader(data)){
				if (fs.RootObject != null) {
					ReadItem item = fs.RootObject.ReadObject(tag_name);
					try{
						if (item != null && item.Fields != null && item.Fields.Count > 0) {
							clSpire obj = new clSpire();
							if (item.ReadInt64("ClassID") == 7783038619722883559) {
								obj.Deserialize(item, isStatic); 
							}
							return obj;
						}
					} catch (Exception e){
						throw e;
					} finally {
						fs.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Every reference and collection is reset first, so missing keys give these defaults and
		/// not leftover values. s_Inventory becomes a new Inventory, not null, and Rooms becomes
		/// empty.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false){
			Type  = null;
			Coord = new HexCoord();
			Area  = null;
			s_Inventory  = new Inventory();
			Rooms = new Dictionary<long, int>();
			if (sr != null) {
					int tid = 0;	// Hash ID для объекта (если 0 то объекта нет)
					long tStaticID = 0;
					ReadItem item2 = null;
					// With isStatic set, this object registers itself in AllStaticObjects under
					// its StaticObjectID unless that ID is already taken, in which case the
					// earlier registrant is kept.
					if (sr.Exists("StaticObjectID") && isStatic) {clSpire_ObjectID = sr.ReadInt64("StaticObjectID");if (clSpire_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clSpire_ObjectID)) ClassCreator.AllStaticObjects[clSpire_ObjectID] = this;}
    		// A "Type.ObjectID" is looked up in ClassCreator.StaticObjects. Failing that, a known
    		// "Type.Hash" reuses the instance read earlier; otherwise a new instance is read from
    		// the nested "Type" object and then stored under that hash.
    		if (sr.Exists("Type.ObjectID")) { tStaticID = sr.ReadInt64("Type.ObjectID");if (tStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tStaticID)) Type = (clLocationType)ClassCreator.StaticObjects[tStaticID]; } 
				else if (sr.Exists("Type") || sr.Exists("Type.Hash")) { 
					tid = sr.ReadInt32("Type.Hash");if (tid != 0 && sr.StringReader.Exists(tid)) Type = (clLocationType)sr.StringReader.Objects[tid]; else {Type = new clLocationType(); ReadItem item3 = sr.ReadObject("Type"); Type.Deserialize(item3, isStatic); if(tid != 0) { sr.StringReader.Objects[tid] = Type; }}}
					if (sr.Exists("Coord")) Coord = new HexCoord(sr.ReadObject("Coord"), false);
			Level = sr.ReadInt32("Level");
					// An empty or unparsable Visibility gives Hidden.
					eVisibility enm_val = eVisibility.Hidden; string str_val = sr.ReadString("Visibility");
					if (!String.IsNullOrEmpty(str_val)) Enum.TryParse(str_val, out enm_val); Visibility = enm_val;
    		// Area is resolved in the same order as Type.
    		if (sr.Exists("Area.ObjectID")) { tStaticID = sr.ReadInt64("Area.ObjectID");if (tStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tStaticID)) Area = (Area)ClassCreator.StaticObjects[tStaticID]; } 
				else if (sr.Exists("Area") || sr.Exists("Area.Hash")) { 
					tid = sr.ReadInt32("Area.Hash");if (tid != 0 && sr.StringReader.Exists(tid)) Area = (Area)sr.StringReader.Objects[tid]; else {Area = new Area(); ReadItem item3 = sr.ReadObject("Area"); Area.Deserialize(item3, isStatic); if(tid != 0) { sr.StringReader.Objects[tid] = Area; }}}
    		// s_Inventory is resolved in the same order as Type. An unknown static ID leaves the
    		// new Inventory created by the reset.
    		if (sr.Exists("s_Inventory.ObjectID")) { tStaticID = sr.ReadInt64("s_Inventory.ObjectID");if (tStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tStaticID)) s_Inventory = (Inventory)ClassCreator.StaticObjects[tStaticID]; } 
				else if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash")) { 
					tid = sr.ReadInt32("s_Inventory.Hash");if (tid != 0 && sr.StringReader.Exists(tid)) s_Inventory = (Inventory)sr.StringReader.Objects[tid]; else {s_Inventory = new Inventory(); ReadItem item3 = sr.ReadObject("s_Inventory"); s_Inventory.Deserialize(item3, isStatic); if(tid != 0) { sr.StringReader.Objects[tid] = s_Inventory; }}}
			Name_TagID =  sr.ReadInt64("Name");
			IsCompleted = sr.ReadBoolean("IsCompleted");
			ID =  sr.ReadInt64("ID");
					// Without a "Rooms" object, Rooms stays the empty dictionary from the reset. A
					// null Rooms written by Serialize therefore comes back empty.
					item2 = sr.ReadObject("Rooms");
					if (item2 != null) {
						int count = item2.ReadInt32("Count");
						Rooms = new Dictionary<long, int>(count);
						for (int i = 0; i < count; i++){
							Rooms[item2.ReadInt64("Rooms[" + i + "].Key")] = item2.ReadInt32("Rooms[" + i + "].Value");
						}
					}
			}
		}

#endregion

	}
}
