/*
 * Extends Location with a MadeChoice reference and carries all of its fields through five
 * persistence routes: pack lists (Pack/UnPack), positional binary (SerializeBin/DeserializeBin),
 * tagged binary with per-field end offsets read through the ReadField table, FSItem streams
 * (Save/Load), and a text tree (Serialize, Deserialize, LoadMod, InitMod). In every route the
 * reference fields Type, Area, s_Inventory and MadeChoice are written in one of three forms: a
 * null marker, a static-object id resolved through ClassCreator, or a per-run hash or pack number.
 * With the third form an object met twice is written once, and later uses point back to it. Each
 * writer and its matching reader must agree on field order and encoding.
 */
using System;
using System.Linq;
using System.Collections.Generic;
namespace LogicEngine
{
///---------------------------------------------------------------------------
// Структура для хранения нравственной истории:
// в структуре содержатся поля истории
// - указатель на тип истории
// - выбор принятый игроком
// - координаты локации где произошла история
//
public class MoralStory : Location, IPackable, IClonable
{
    //заплаcнятель делегата создания экземпляра   
    public static Action<MoralStory> OnObjectCreated;

    // Номер упаковки  
    public int Pack_Num;
	// Тэг упаковки(пакета)  
	public long Pack_ID;
	// идентификатор локации
	public long MoralStory_ObjectID;
    //делегат для функций чтения различных полей  
    private delegate void DReadMoralStoryField(GBufferReader br, MoralStory obj);
    //словарь с функциями чтения данных из файла
    private static Dictionary<string, DReadMoralStoryField> ReadField;

    /// <summary>
    /// Выбор принятый игроком
    /// </summary>
    public MoralChoice MadeChoice;

    /// <summary>
    /// Plain auto-property with its own storage; none of the pack, binary, stream or text routes
    /// below writes or reads it.
    /// </summary>
    public override string EditorObjectName { get; set; }

    //идентификатор локации          
    public override long Static_ObjectID
    {
        // A nonzero value marks this story as a static object: Pack then emits only a reference to
        // it, and Deserialize with isStatic sets the backing field and registers the object.
        get { return MoralStory_ObjectID; }
    }


    //статический конструктор
    static MoralStory()
    {
        // Each field's reader is stored under two string keys: one computed from a pair of numbers
        // and one from the field's name and type strings. DeserializeFieldVersionSafe tries the
        // first key and falls back to the second, so either key alone is enough to find the
        // reader.
        ReadField = new Dictionary<string, DReadMoralStoryField>();

        // Reference reader shared in shape by Type, Area, s_Inventory and MadeChoice. A marker of
        // -1 means null. A marker of -2 is followed by a long static id; an unknown id gives null.
        // Any other value is the writer's hash: an object already read under it is reused,
        // otherwise a class name is read, ClassCreator.Create builds the instance, it is
        // registered before its body is read so a reference back to it resolves, and then the body
        // is read version-safe.
        ReadField[("Type").GetHash("clLocationType")] = ReadField[(6277298425549916490L).GetHash(7602695188719878047L)] = (GBufferReader br, MoralStory obj) => { int tmp_hash_sd; tmp_hash_sd = br.ReadInt32();if (tmp_hash_sd == -1) {obj.Type = default(clLocationType);}else if(tmp_hash_sd == -2){long static_obj_id = br.ReadInt64();if(static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id)){obj.Type = (clLocationType)ClassCreator.StaticObjects[static_obj_id];}else{obj.Type = default(clLocationType);}}else{if(br.ContainReadObject(tmp_hash_sd)){obj.Type = (clLocationType)br.GetReadObject(tmp_hash_sd);} else{obj.Type = ClassCreator.Create(br.ReadString()) as clLocationType;if(obj.Type != null){br.AddToReadObject(tmp_hash_sd, obj.Type);obj.Type.DeserializeBinVersionSafe(br);}}} };
        // Coord has no marker or sharing; HexCoord reads its own version-safe block and returns
        // the value.
        ReadField[("Coord").GetHash("HexCoord")] = ReadField[(3120476793308239359L).GetHash(3394243165619188936L)] = (GBufferReader br, MoralStory obj) => { obj.Coord = HexCoord.DeserializeObjectVersionSafe(br); };
        // Scalars are read raw, with no marker and no length; the value bytes must be exactly what
        // the writer put before the end offset.
        ReadField[("Level").GetHash("int")] = ReadField[(1089151617942783956L).GetHash(1)] = (GBufferReader br, MoralStory obj) => { obj.Level = br.ReadInt32(); };
        // The int is cast straight to the enum, so a number that matches no defined member is kept
        // as is.
        ReadField[("Visibility").GetHash("eVisibility")] = ReadField[(7718453645108727883L).GetHash(4882531350087627612L)] = (GBufferReader br, MoralStory obj) => { obj.Visibility = (eVisibility)br.ReadInt32(); };
        // Same marker scheme as Type: -1, -2 with a static id, or a hash with a body on first
        // sight.
        ReadField[("Area").GetHash("Area")] = ReadField[(4857024335821216909L).GetHash(6009944713301132909L)] = (GBufferReader br, MoralStory obj) => { int tmp_hash_sd; tmp_hash_sd = br.ReadInt32();if (tmp_hash_sd == -1) {obj.Area = default(Area);}else if(tmp_hash_sd == -2){long static_obj_id = br.ReadInt64();if(static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id)){obj.Area = (Area)ClassCreator.StaticObjects[static_obj_id];}else{obj.Area = default(Area);}}else{if(br.ContainReadObject(tmp_hash_sd)){obj.Area = (Area)br.GetReadObject(tmp_hash_sd);} else{obj.Area = ClassCreator.Create(br.ReadString()) as Area;if(obj.Area != null){br.AddToReadObject(tmp_hash_sd, obj.Area);obj.Area.DeserializeBinVersionSafe(br);}}} };
        // Same marker scheme as Type, with the result cast to Inventory.
        ReadField[("s_Inventory").GetHash("Inventory")] = ReadField[(3436922002773298620L).GetHash(2818045275950947232L)] = (GBufferReader br, MoralStory obj) => { int tmp_hash_sd; tmp_hash_sd = br.ReadInt32();if (tmp_hash_sd == -1) {obj.s_Inventory = default(Inventory);}else if(tmp_hash_sd == -2){long static_obj_id = br.ReadInt64();if(static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id)){obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[static_obj_id];}else{obj.s_Inventory = default(Inventory);}}else{if(br.ContainReadObject(tmp_hash_sd)){obj.s_Inventory = (Inventory)br.GetReadObject(tmp_hash_sd);} else{obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;if(obj.s_Inventory != null){br.AddToReadObject(tmp_hash_sd, obj.s_Inventory);obj.s_Inventory.DeserializeBinVersionSafe(br);}}} };
        // The persisted form of Name is its tag id, so this key fills Name_TagID rather than Name.
        ReadField[("Name").GetHash("long")] = ReadField[(280770624639825552L).GetHash(8)] = (GBufferReader br, MoralStory obj) => { obj.Name_TagID = br.ReadInt64(); };
        ReadField[("IsCompleted").GetHash("bool")] = ReadField[(7317764716401925589L).GetHash(3)] = (GBufferReader br, MoralStory obj) => { obj.IsCompleted = br.ReadBool(); };
        // The stored ID is restored as is; only the copy constructor assigns a fresh one.
        ReadField[("ID").GetHash("long")] = ReadField[(3567536618255688389L).GetHash(8)] = (GBufferReader br, MoralStory obj) => { obj.ID = br.ReadInt64(); };
        // Same marker scheme as Type, with the result cast to MoralChoice.
        ReadField[("MadeChoice").GetHash("MoralChoice")] = ReadField[(9108011801307666391L).GetHash(3907685006490868126L)] = (GBufferReader br, MoralStory obj) => { int tmp_hash_sd; tmp_hash_sd = br.ReadInt32();if (tmp_hash_sd == -1) {obj.MadeChoice = default(MoralChoice);}else if(tmp_hash_sd == -2){long static_obj_id = br.ReadInt64();if(static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id)){obj.MadeChoice = (MoralChoice)ClassCreator.StaticObjects[static_obj_id];}else{obj.MadeChoice = default(MoralChoice);}}else{if(br.ContainReadObject(tmp_hash_sd)){obj.MadeChoice = (MoralChoice)br.GetReadObject(tmp_hash_sd);} else{obj.MadeChoice = ClassCreator.Create(br.ReadString()) as MoralChoice;if(obj.MadeChoice != null){br.AddToReadObject(tmp_hash_sd, obj.MadeChoice);obj.MadeChoice.DeserializeBinVersionSafe(br);}}} };
    }

    //вызов конструктора создания наследника 
    public MoralStory()
        : base()
    {
        // Raised for every instance made through this constructor, which includes those built by
        // UnPack, DeserializeObject, DeserializeObjectVersionSafe and Deserialize(string). The
        // copy constructor does not raise it.
        if (OnObjectCreated != null)
        {
            // Runs before the creating code assigns any field, so a subscriber sees default
            // values.
            OnObjectCreated(this);
        }
    }

    //добавляет все поля обьекта в список 
    public override void GetFieldList(List<Object> list, bool goInDeep = false)
    {
        // Passes false whatever goInDeep is, so the list is built only by the base class's shallow
        // walk, and MadeChoice is not added here.
        base.GetFieldList(list, false);
    }
    //добавляет все поля обьекта в список 
    public override void GetAbilityFieldList(List<Object> list, bool goInDeep = false)
    {
        // Forwards goInDeep unchanged to the base class and adds nothing of its own.
        base.GetAbilityFieldList(list, goInDeep);
    }

    //фаза разрушения объекта 
    ~MoralStory()
    {
    }

    // Функция копирования из объекта obj
    public void CopyFrom(MoralStory obj)
    {
        // A null source leaves this object unchanged.
        if (obj == null)
            return;

        // Shallow copy: every reference field ends up pointing at the source's instance. ID is
        // copied too, so both objects then carry the same ID, unlike the copy constructor.
        Type = obj.Type;
        Coord = obj.Coord;
        Level = obj.Level;
        Visibility = obj.Visibility;
        Area = obj.Area;
        s_Inventory = obj.s_Inventory;
        Name_TagID = obj.Name_TagID;
        IsCompleted = obj.IsCompleted;
        ID = obj.ID;
        MadeChoice = obj.MadeChoice;
    }

    // Конструктор копирования
    public MoralStory(MoralStory obj)
    {
        // A null source leaves every field at its default. This constructor does not raise
        // OnObjectCreated.
        if (obj == null)
            return;

        // Reference fields follow one rule: an instance whose Static_ObjectID is a key in
        // ClassCreator.StaticObjects is shared, and any other instance is deep-copied through its
        // own copy constructor. Shared static data is therefore never duplicated, and per-story
        // data becomes independent of the source.
        if (obj.Type != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
            {
                Type = obj.Type;
            }
            else
            {
                Type = new clLocationType(obj.Type);
            }
        }
        else
        {
            Type = null;
        }

        // Coord, Level and Visibility are assigned directly from the source.
        Coord = obj.Coord;
        Level = obj.Level;
        Visibility = obj.Visibility;
        // Same share-or-copy rule as Type.
        if (obj.Area != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Area.Static_ObjectID))
            {
                Area = obj.Area;
            }
            else
            {
                Area = new Area(obj.Area);
            }
        }
        else
        {
            Area = null;
        }
        // Same share-or-copy rule as Type; an inventory that is not registered is copied, so item
        // changes on the clone do not reach the source.
        if (obj.s_Inventory != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID))
            {
                s_Inventory = obj.s_Inventory;
            }
            else
            {
                s_Inventory = new Inventory(obj.s_Inventory);
            }
        }
        else
        {
            s_Inventory = null;
        }

        // Name_TagID and IsCompleted carry over unchanged.
        Name_TagID = obj.Name_TagID;
        IsCompleted = obj.IsCompleted;
        // The clone gets a new ID from Uin.NewUIN instead of the source's ID.
        ID = Uin.NewUIN;
        // Same share-or-copy rule as Type.
        if (obj.MadeChoice != null)
        {
            if (ClassCreator.StaticObjects.ContainsKey(obj.MadeChoice.Static_ObjectID))
            {
                MadeChoice = obj.MadeChoice;
            }
            else
            {
                MadeChoice = new MoralChoice(obj.MadeChoice);
            }
        }
        else
        {
            MadeChoice = null;
        }
    }

    //очищает обьект и его дочерние обьекты
    public override void Clear()
    {
        // Clear acts on the MadeChoice instance itself. If that instance is shared, for example
        // through CopyFrom or as a static object, every holder sees it cleared.
        if (MadeChoice != null)
            MadeChoice.Clear();

        // Runs after MadeChoice is cleared, so base cleanup comes last.
        base.Clear();
    }

    // Конструктор дубликата 
    public MoralStory Clone()
    {
        // Delegates to the copy constructor, so the result has a new ID and deep copies of every
        // reference that is not static.
        return new MoralStory(this);
    }

    /// <summary>
    /// Same copy as Clone, returned as Object.
    /// </summary>
    public Object CloneObject()
    {
        return new MoralStory(this);
    }
    /// <summary>
    /// Same copy as Clone, returned as its base type Location.
    /// </summary>
    public Location CloneParent()
    {
        return new MoralStory(this);
    }

    /// <summary>
    /// Метод упаковывает объект в пакет и возвращает его как список полей и значения
    /// </summary>
    /// <returns></returns>
    public override List<Dictionary<string, object>> PackObject()
    {
        // Each call gets a new pack id from ClassCreator.NewPackID, so Pack_ID marks left by
        // earlier runs do not match and every reachable object is packed again. UnPackObject reads
        // the root from index 0, so this object has to be the first pack added to the list.
        List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
        long packID = ClassCreator.NewPackID();
        // The reference string that Pack returns for the root is discarded; the list itself is the
        // result.
        Pack(result, packID);

        return result;
    }
    /// <summary>
    /// Поместить объект в упаковку
    /// </summary>
    /// <param name="packList"></param>
    /// <returns></returns>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
        // References have the form "TypeName#number". If Global.AddItem returned 2 for this pack,
        // the result is "MoralStory#2".
        string hashStr = base.GetType().Name;
        // A registered static object is never expanded; the reference carries its static id in
        // place of a pack number.
        if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            return hashStr + "#" + Static_ObjectID;

        // Сделать проверку сделан ли пак раньше
        if (Pack_ID == packID)
            return hashStr + "#" + Pack_Num;

        // Создаем пак
        Dictionary<string, object> pack = new Dictionary<string, object>();
        // Добавляем в общий список
        int num = Global.AddItem(packList, pack);

        // Отмечаем для метода что пак сделан
        Pack_ID = packID;
        // Pack_ID and Pack_Num are set before the child fields are packed. A cycle that leads back
        // to this object then gets the existing reference through the Pack_ID check instead of
        // recursing again.
        Pack_Num = num;

        // Добавляем в пак номер 
        pack["Pack_Num"] = num;

        // Заполняем пак параметрами
        if (Type != null)
        {
            // Each child packs itself into the same list with the same packID, and its reference
            // string is stored as the value.
            pack["Type"] = Type.Pack(packList, packID);
        }
        // Coord is packed on every call, with no null check.
        pack["Coord"] = Coord.Pack(packList, packID);
        // Default values are omitted: Level 0, Visibility 0, IsCompleted false and ID 0. UnPack
        // leaves a fresh object's defaults for absent keys, so omitting them still round-trips.
        if (Level != 0)
        {
            pack["Level"] = Level;
        }
        if (Visibility != 0)
        {
            pack["Visibility"] = Visibility;
        }
        if (Area != null)
        {
            pack["Area"] = Area.Pack(packList, packID);
        }
        if (s_Inventory != null)
        {
            pack["s_Inventory"] = s_Inventory.Pack(packList, packID);
        }
        // The key is written only when Name is non-null, and its value is Name_TagID as a decimal
        // string; UnPack turns it back with Convert.ToInt64.
        if (Name != null)
        {
            pack["Name"] = Name_TagID.ToString();
        }
        if (IsCompleted == true)
        {
            pack["IsCompleted"] = IsCompleted;
        }
        if (ID != 0)
        {
            // ID is stored as a string and converted back with Convert.ToInt64 in UnPack.
            pack["ID"] = ID.ToString();
        }
        if (MadeChoice != null)
        {
            pack["MadeChoice"] = MadeChoice.Pack(packList, packID);
        }

        // The reference uses the number returned by Global.AddItem.
        return hashStr + "#" + num;
    }

    //распаковать ссылку      
    public static MoralStory UnPackObject(List<Dictionary<string, object>> packList)
    {
        // A null or empty list, or a null first entry, gives null. The objList memo is new on each
        // call, so no instances are shared across separate unpack calls.
        if (packList != null && packList.Count > 0 && packList[0] != null)
        {
            Dictionary<int, object> objList = new Dictionary<int, object>();

            // Unpacking starts from index 0, where PackObject puts the root.
            return (MoralStory)UnPack(packList, 0, objList);
        }

        return null;
    }

    //распаковка
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
        // An id with any bit set above the low 32 is a static-object id and is looked up in
        // ClassCreator.StaticObjects; an id that is not registered falls through to null. An id of
        // 5 is instead taken as the pack at index 5.
        if ((id >> 32) != 0)
        {
            // Если это статический обьект, то возвращаем ссылку на обьект в словаре статических обьектов    
            if (ClassCreator.StaticObjects.ContainsKey(id))
                return ClassCreator.StaticObjects[id];
        }
        else
        {
            // Привидение к нормальному типу  
            int num = (int)id;

            // Если этот пакет уже ранее распаковывался возвращаем упакованный обьект   
            // Если обьект уже распакован и есть в списке не создаем опять
            object obj;
            // The memo is keyed by pack index, so shared and cyclic references resolve to one
            // instance.
            if (objList.TryGetValue(num, out obj))
                return obj;

            // An index at or past the end of the list gives null.
            if (num < packList.Count)
            {
                // Получаем пакет  
                Dictionary<string, object> pack = packList[num];

                // Создаем обьект  
                MoralStory unpackObj = new MoralStory();

                //добавляем обьект в список распакованных обьектов
                objList[num] = unpackObj;

                // Pack_Num is restored from the pack; Pack_ID is not.
                if (pack.TryGetValue("Pack_Num", out obj)) { unpackObj.Pack_Num = Convert.ToInt32(obj); }
                // ClassCreator.UnPack resolves the stored reference against packList and objList.
                // It can come back to this method for nested stories, and the memo entry is
                // already set by then.
                if (pack.TryGetValue("Type", out obj)) { unpackObj.Type = (clLocationType)ClassCreator.UnPack(obj, packList, objList); }
                // A missing Coord key leaves the Coord set by the constructor.
                if (pack.TryGetValue("Coord", out obj)) { unpackObj.Coord = (HexCoord)ClassCreator.UnPack(obj, packList, objList); }
                if (pack.TryGetValue("Level", out obj)) { unpackObj.Level = Convert.ToInt32(obj); }
                // Pack stores the enum value itself, and Convert.ToString turns it into its name
                // for TryParse. A string that fails to parse gives default(eVisibility), because
                // TryParse overwrites its out argument.
                if (pack.TryGetValue("Visibility", out obj)) { eVisibility tmpEnum = eVisibility.Hidden; if (pack.TryGetValue("Visibility", out obj)) { Enum.TryParse(Convert.ToString(obj), out tmpEnum); } unpackObj.Visibility = tmpEnum; }
                if (pack.TryGetValue("Area", out obj)) { unpackObj.Area = (Area)ClassCreator.UnPack(obj, packList, objList); }
                if (pack.TryGetValue("s_Inventory", out obj)) { unpackObj.s_Inventory = (Inventory)ClassCreator.UnPack(obj, packList, objList); }
                // The Name key holds the tag id.
                if (pack.TryGetValue("Name", out obj)) { unpackObj.Name_TagID = Convert.ToInt64(obj); }
                if (pack.TryGetValue("IsCompleted", out obj)) { unpackObj.IsCompleted = Convert.ToBoolean(obj); }
                if (pack.TryGetValue("ID", out obj)) { unpackObj.ID = Convert.ToInt64(obj); }
                if (pack.TryGetValue("MadeChoice", out obj)) { unpackObj.MadeChoice = (MoralChoice)ClassCreator.UnPack(obj, packList, objList); }

                // Any key that is absent leaves the default from the parameterless constructor.
                return unpackObj;
            }
        }

        return null;
    }

    // Сериализовать в бинарный файл
    public override void SerializeToBinFile(string fileName)
    {
        // Writes the positional format uncompressed; the bytes begin with the "MoralStory" name.
        System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }

    // Сериализовать в бинарный файл zip
    public override void SerializeToBinFileZip(string fileName)
    {
        // Same bytes after Utils.CompressData; DeserializeFromBinFileZip reverses it.
        System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    // Сериализовать в бинарный буфер
    public override byte[] SerializeBin()
    {
        // Each call uses a new writer, so its set of saved objects starts empty and a shared child
        // is written in full once per buffer.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }

    // Сериализовать в бинарный буфер zip
    public override byte[] SerializeBinZip()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            // Compresses the whole buffer after every field has been written.
            return Utils.CompressData(bw.ToArray());
        }
    }


    // Сериализовать в буфер 
    public override void SerializeBin(GBufferWriter bw)
    {
        // Positional layout with no tags or lengths: the name, then Type, Coord, Level,
        // Visibility, Area, s_Inventory, Name_TagID, IsCompleted, ID and MadeChoice.
        // DeserializeBin reads in exactly this order, so adding or reordering fields makes older
        // buffers unreadable.
        bw.Write("MoralStory");
        // Reference encoding: -1 for null; -2 followed by the long static id; otherwise HashID,
        // followed by the body only the first time that hash is written to this writer.
        if (Type == null)
        {
            bw.Write((int)-1);
        }
        else if (Type.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(Type.Static_ObjectID);
        }
        else
        {
            int hashCode = Type.HashID;
            bw.Write(hashCode);
            // A later field or child holding the same object writes only the hash, and the reader
            // resolves it with ContainReadObject.
            if (!bw.ContainSavedObject(hashCode))
            {
                // The hash is marked before the body is written, so a cycle back to Type writes
                // just the hash.
                bw.AddToSaveObject(hashCode);
                Type.SerializeBin(bw);
            }
        }
        // Coord is written with no marker; DeserializeBin reads it back through
        // HexCoord.DeserializeObjectVersionSafe.
        Coord.SerializeBin(bw);
        // Level and Visibility are written as raw ints, with no default omitted in this format.
        bw.Write(Level);
        bw.Write((int)Visibility);
        // Same reference encoding as Type.
        if (Area == null)
        {
            bw.Write((int)-1);
        }
        else if (Area.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(Area.Static_ObjectID);
        }
        else
        {
            int hashCode = Area.HashID;
            bw.Write(hashCode);
            if (!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                Area.SerializeBin(bw);
            }
        }
        // Same reference encoding as Type.
        if (s_Inventory == null)
        {
            bw.Write((int)-1);
        }
        else if (s_Inventory.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(s_Inventory.Static_ObjectID);
        }
        else
        {
            int hashCode = s_Inventory.HashID;
            bw.Write(hashCode);
            if (!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                s_Inventory.SerializeBin(bw);
            }
        }
        // Name goes out as its tag id, followed by IsCompleted and ID, in the order DeserializeBin
        // expects.
        bw.Write(Name_TagID);
        bw.Write(IsCompleted);
        bw.Write(ID);
        // Same reference encoding as Type.
        if (MadeChoice == null)
        {
            bw.Write((int)-1);
        }
        else if (MadeChoice.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(MadeChoice.Static_ObjectID);
        }
        else
        {
            int hashCode = MadeChoice.HashID;
            bw.Write(hashCode);
            if (!bw.ContainSavedObject(hashCode))
            {
                bw.AddToSaveObject(hashCode);
                MadeChoice.SerializeBin(bw);
            }
        }
    }

    // Сериализовать в бинарный файл. Версия защищенная от вставки и удаления полей
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
        // Writes the tagged format, which older or newer readers can step through field by field.
        System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    // Сериализовать в бинарный файл zip. Версия защищенная от вставки и удаления полей
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
        // Same bytes after Utils.CompressData.
        System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }

    // Сериализовать в бинарный буфер. Версия защищенная от вставки и удаления полей
    public override byte[] SerializeBinVersionSafe()
    {
        // A new writer per call, so sharing by hash is scoped to this one buffer.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return bw.ToArray();
        }
    }

    // Сериализовать в бинарный буфер zip. Версия защищенная от вставки и удаления полей
    public override byte[] SerializeBinVersionSafeZip()
    {
        // Compresses the whole tagged buffer after every field has been written.
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }

    // Сериализовать в буфер. Версия защищенная от вставки и удаления полей
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {

        // Tagged layout: the name, the field count, then for each field a numeric-pair key, a
        // name-and-type key, an int slot for the end position, and the value.
        bw.Write("MoralStory");
        // The count must equal the number of field blocks below (ten); DeserializeBinVersionSafe
        // loops exactly this many times.
        bw.Write((int)10);
        int posAdr;
        // This first key is the one the reader reads as fieldName and tries first in ReadField.
        bw.Write((6277298425549916490L).GetHash(7602695188719878047L));

        // This second key is the reader's fallback when the first is not registered.
        bw.Write(("Type").GetHash("clLocationType"));
        // Reserves an int slot at the current position; its content is replaced once the value's
        // length is known.
        posAdr = bw.Position;
        bw.Write(posAdr);
        // Same reference markers as SerializeBin, but a nested body is written in its tagged form.
        if (Type == null)
        {
            bw.Write((int)-1);
        }
        else if (Type.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(Type.Static_ObjectID);
        }
        else
        {
            int ItemHashID = Type.HashID;
            bw.Write(ItemHashID);
            if (!bw.ContainSavedObject(ItemHashID))
            {
                bw.AddToSaveObject(ItemHashID);
                Type.SerializeBinVersionSafe(bw);
            }
        }
        // After the value, jumps back to the slot, writes the end position, and returns to the
        // end. If the slot sat at 40 and the value ended at 57, then 57 is written at 40 and
        // writing continues from 57. The reader uses this to skip a field it cannot read.
        int savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for Coord, then the same slot, value and patch steps.
        bw.Write((3120476793308239359L).GetHash(3394243165619188936L));

        bw.Write(("Coord").GetHash("HexCoord"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        // Coord writes its own tagged block inside this field.
        Coord.SerializeBinVersionSafe(bw);
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for Level.
        bw.Write((1089151617942783956L).GetHash(1));

        bw.Write(("Level").GetHash("int"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        bw.Write(Level);
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for Visibility.
        bw.Write((7718453645108727883L).GetHash(4882531350087627612L));

        bw.Write(("Visibility").GetHash("eVisibility"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        // Stored as an int, matching the cast in the reader.
        bw.Write((int)Visibility);
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for Area.
        bw.Write((4857024335821216909L).GetHash(6009944713301132909L));

        bw.Write(("Area").GetHash("Area"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        if (Area == null)
        {
            bw.Write((int)-1);
        }
        else if (Area.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(Area.Static_ObjectID);
        }
        else
        {
            int ItemHashID = Area.HashID;
            bw.Write(ItemHashID);
            if (!bw.ContainSavedObject(ItemHashID))
            {
                bw.AddToSaveObject(ItemHashID);
                Area.SerializeBinVersionSafe(bw);
            }
        }
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for s_Inventory.
        bw.Write((3436922002773298620L).GetHash(2818045275950947232L));

        bw.Write(("s_Inventory").GetHash("Inventory"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        if (s_Inventory == null)
        {
            bw.Write((int)-1);
        }
        else if (s_Inventory.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(s_Inventory.Static_ObjectID);
        }
        else
        {
            int ItemHashID = s_Inventory.HashID;
            bw.Write(ItemHashID);
            if (!bw.ContainSavedObject(ItemHashID))
            {
                bw.AddToSaveObject(ItemHashID);
                s_Inventory.SerializeBinVersionSafe(bw);
            }
        }
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for Name; the value is the tag id.
        bw.Write((280770624639825552L).GetHash(8));

        bw.Write(("Name").GetHash("long"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        bw.Write(Name_TagID);
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for IsCompleted.
        bw.Write((7317764716401925589L).GetHash(3));

        bw.Write(("IsCompleted").GetHash("bool"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        bw.Write(IsCompleted);
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for ID.
        bw.Write((3567536618255688389L).GetHash(8));

        bw.Write(("ID").GetHash("long"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        bw.Write(ID);
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;

        // Key pair for MadeChoice, the last of the ten blocks.
        bw.Write((9108011801307666391L).GetHash(3907685006490868126L));

        bw.Write(("MadeChoice").GetHash("MoralChoice"));
        posAdr = bw.Position;
        bw.Write(posAdr);
        if (MadeChoice == null)
        {
            bw.Write((int)-1);
        }
        else if (MadeChoice.Static_ObjectID != 0)
        {
            bw.Write((int)-2);
            bw.Write(MadeChoice.Static_ObjectID);
        }
        else
        {
            int ItemHashID = MadeChoice.HashID;
            bw.Write(ItemHashID);
            if (!bw.ContainSavedObject(ItemHashID))
            {
                bw.AddToSaveObject(ItemHashID);
                MadeChoice.SerializeBinVersionSafe(bw);
            }
        }
        // The final patch leaves Position at the end of the last field, where a parent writer
        // continues.
        savePath = bw.Position;
        bw.Position = posAdr;
        bw.Write(savePath);
        bw.Position = savePath;
    }

    //десериализовать из бинарного файла
    public override void DeserializeFromBinFile(string fileName)
    {
        // Если файл существует то прочитать    
        if (System.IO.File.Exists(fileName))
            DeserializeBin(System.IO.File.ReadAllBytes(fileName));
    }
    //десериализовать из бинарного файла zip
    public override void DeserializeFromBinFileZip(string fileName)
    {
        // Если файл существует то прочитать    
        if (System.IO.File.Exists(fileName))
            DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
    }

    // десериализовать из бинарного буфера
    public override void DeserializeBin(byte[] data)
    {
        // Skips the type name string that SerializeBin writes before the fields.
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    //десериализовать из бинарного буфера zip
    public override void DeserializeBinZip(byte[] data)
    {
        // Decompresses, then skips the type name as in the unzipped path.
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }

    // Десериализовать из буфера
    public override void DeserializeBin(GBufferReader br)
    {

        // Reads in exactly SerializeBin's order, with the same -1, -2 and hash markers.
        int tmp_hashcode = 0;
        tmp_hashcode = br.ReadInt32();
        if (tmp_hashcode == -1)
        {
            Type = null;
        }
        else if (tmp_hashcode == -2)
        {
            long static_obj_id = br.ReadInt64();
            // A static id that is zero or not registered gives null.
            if (static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id))
            {
                Type = (clLocationType)ClassCreator.StaticObjects[static_obj_id];
            }
            else
            {
                Type = null;
            }
        }
        else
        {
            // A hash already seen in this buffer resolves to the instance read earlier.
            if (br.ContainReadObject(tmp_hashcode))
            {
                Type = (clLocationType)br.GetReadObject(tmp_hashcode);
            }
            else
            {
                // The class name comes before the body. If Create gives null or a different type,
                // Type stays null and the body is not read.
                Type = ClassCreator.Create(br.ReadString()) as clLocationType;
                if (Type != null)
                {
                    // Registered before its body is read, so a reference back to this Type inside
                    // that body resolves to the same instance.
                    br.AddToReadObject(tmp_hashcode, Type);
                    Type.DeserializeBin(br);
                }
            }
        }
        // Coord is read through the version-safe HexCoord reader.
        Coord = HexCoord.DeserializeObjectVersionSafe(br);
        Level = br.ReadInt32();
        // The int is cast to the enum with no range check.
        Visibility = (eVisibility)br.ReadInt32();
        // Area uses the same marker scheme as Type.
        tmp_hashcode = br.ReadInt32();
        if (tmp_hashcode == -1)
        {
            Area = null;
        }
        else if (tmp_hashcode == -2)
        {
            long static_obj_id = br.ReadInt64();
            if (static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id))
            {
                Area = (Area)ClassCreator.StaticObjects[static_obj_id];
            }
            else
            {
                Area = null;
            }
        }
        else
        {
            if (br.ContainReadObject(tmp_hashcode))
            {
                Area = (Area)br.GetReadObject(tmp_hashcode);
            }
            else
            {
                Area = ClassCreator.Create(br.ReadString()) as Area;
                if (Area != null)
                {
                    br.AddToReadObject(tmp_hashcode, Area);
                    Area.DeserializeBin(br);
                }
            }
        }
        // s_Inventory uses the same marker scheme as Type.
        tmp_hashcode = br.ReadInt32();
        if (tmp_hashcode == -1)
        {
            s_Inventory = null;
        }
        else if (tmp_hashcode == -2)
        {
            long static_obj_id = br.ReadInt64();
            if (static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id))
            {
                s_Inventory = (Inventory)ClassCreator.StaticObjects[static_obj_id];
            }
            else
            {
                s_Inventory = null;
            }
        }
        else
        {
            if (br.ContainReadObject(tmp_hashcode))
            {
                s_Inventory = (Inventory)br.GetReadObject(tmp_hashcode);
            }
            else
            {
                s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                if (s_Inventory != null)
                {
                    br.AddToReadObject(tmp_hashcode, s_Inventory);
                    s_Inventory.DeserializeBin(br);
                }
            }
        }
        // Name tag id, completion flag and ID, in the writer's order.
        Name_TagID = br.ReadInt64();
        IsCompleted = br.ReadBool();
        ID = br.ReadInt64();
        // MadeChoice uses the same marker scheme as Type.
        tmp_hashcode = br.ReadInt32();
        if (tmp_hashcode == -1)
        {
            MadeChoice = null;
        }
        else if (tmp_hashcode == -2)
        {
            long static_obj_id = br.ReadInt64();
            if (static_obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_obj_id))
            {
                MadeChoice = (MoralChoice)ClassCreator.StaticObjects[static_obj_id];
            }
            else
            {
                MadeChoice = null;
            }
        }
        else
        {
            if (br.ContainReadObject(tmp_hashcode))
            {
                MadeChoice = (MoralChoice)br.GetReadObject(tmp_hashcode);
            }
            else
            {
                MadeChoice = ClassCreator.Create(br.ReadString()) as MoralChoice;
                if (MadeChoice != null)
                {
                    br.AddToReadObject(tmp_hashcode, MadeChoice);
                    MadeChoice.DeserializeBin(br);
                }
            }
        }
    }
    //десериализовать из буфера          
    public static MoralStory DeserializeObject(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            // Skips the leading type name before reading the fields.
            br.ReadString();
            return DeserializeObject(br);
        }
    }
    //десериализовать из буфера          
    public static MoralStory DeserializeObject(GBufferReader br)
    {
        // The parameterless constructor raises OnObjectCreated before any field is read.
        var ret = new MoralStory();
        ret.DeserializeBin(br);
        return ret;
    }

    // Десериализовать из буфера. Версия защищенная от вставки и удаления полей
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        // Any exception is caught and logged through Error.AddError, and false is returned. Fields
        // read before the failure keep their new values.
        bool retVal = true;
        try
        {
            // The count comes from the stream rather than from this class, so data with fewer or
            // extra fields can still be read.
            int tmpAllFields = br.ReadInt32();
            for (int i = 0; i < tmpAllFields; i++)
            {
                // Each call consumes one field block, or skips it.
                DeserializeFieldVersionSafe(br);
            }
        }
        catch (Exception e)
        {
            retVal = false;
            Error.AddError(e.Message, "");
        }
        return retVal;
    }

    //десериализовать одно поле из буфера  
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        // Reads the two keys and the end position that SerializeBinVersionSafe wrote in front of
        // each value.
        string fieldName = br.ReadString();
        string fieldType = br.ReadString();
        // Whether a reader is found or not, the stream ends up at this position: through the
        // reader's own reads, or by the jump below.
        int readPos = br.ReadInt32();

        // Ищем функцию чтения в словаре 
        if (ReadField.ContainsKey(fieldName))
        {
            // Вызываем найденную функцию  
            ReadField[fieldName](br, this);
        }
        else
        {
            // Both log messages name the field by its second key.
            Error.AddError("DeserializeBinVersionSafe: HashID MoralStory." + fieldType + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(fieldType))
            {
                // Вызываем найденную функцию  
                ReadField[fieldType](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashName MoralStory." + fieldType + " not found. Goto next field.", "");
                // No reader knows either key, so the value bytes are skipped by jumping to the
                // stored end position.
                br.Position = readPos;
            }
        }
    }
    // Десериализовать из бинарного файла
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        // Если файл существует то прочитать    
        if (System.IO.File.Exists(fileName))
            DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
    }
    // Десериализовать из бинарного файла
    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
        // Если файл существует то прочитать    
        if (System.IO.File.Exists(fileName))
            DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
    }
    // Десериализовать из бинарного буфера
    public override void DeserializeBinVersionSafe(byte[] data)
    {
        // Skips the type name, then reads the count and the tagged fields.
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

    // Десериализовать из бинарного буфера
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
        // Decompresses, skips the type name, then reads the tagged fields.
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

    //десериализовать из буфера          
    public static MoralStory DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            // Skips the type name before building the object.
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }
    //десериализовать из буфера          
    public static MoralStory DeserializeObjectVersionSafe(GBufferReader br)
    {
        // Builds through the parameterless constructor, which raises OnObjectCreated. Returns the
        // object even if reading failed part way.
        var ret = new MoralStory();
        ret.DeserializeBinVersionSafe(br);
        return ret;
    }

    //расчет примерного размера в байтах и условных единицах для прогресса
    public override void CalcMaxSize(ProgressCalc pc)
    {
        // Progress total for Save: MaxValue is raised once here and once at the end. IncMax(1) is
        // added for each scalar that is not a default and for each reference written as a static
        // id or as a repeat. A first-seen nested object recurses. A story with only Level 3 set
        // gets the two direct increments, one IncMax(1) and whatever Coord adds.
        ++pc.MaxValue;
        if (Type != null)
        {
            // Mirrors Save: a nonzero clLocationType_ObjectID is written as a single static
            // reference.
            if (Type.clLocationType_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else
            {
                // pc.ObjSet follows the same first-seen rule by GetHashCode as fs.ObjSet in Save,
                // so the estimate tracks which nested objects are written in full.
                if (!pc.ObjSet.Contains(Type.GetHashCode()))
                {
                    pc.ObjSet.Add(Type.GetHashCode());
                    Type.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
        }

        // Coord is counted on every call, as Save always writes it.
        Coord.CalcMaxSize(pc);

        // Level, Visibility, Name_TagID, IsCompleted and ID count only when Save would write them.
        if (Level != 0)
        {
            pc.IncMax(1);
        }

        if (Visibility != 0)
        {
            pc.IncMax(1);
        }

        if (Area != null)
        {
            // Same static, repeat or first-seen rule as Type.
            if (Area.Area_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else
            {
                if (!pc.ObjSet.Contains(Area.GetHashCode()))
                {
                    pc.ObjSet.Add(Area.GetHashCode());
                    Area.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
        }

        if (s_Inventory != null)
        {
            // Same static, repeat or first-seen rule as Type.
            if (s_Inventory.Inventory_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else
            {
                if (!pc.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    pc.ObjSet.Add(s_Inventory.GetHashCode());
                    s_Inventory.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
        }

        if (Name_TagID != 0)
        {
            pc.IncMax(1);
        }

        if (IsCompleted == true)
        {
            pc.IncMax(1);
        }

        if (ID != 0)
        {
            pc.IncMax(1);
        }

        if (MadeChoice != null)
        {
            // Same static, repeat or first-seen rule as Type.
            if (MadeChoice.MoralChoice_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else
            {
                if (!pc.ObjSet.Contains(MadeChoice.GetHashCode()))
                {
                    pc.ObjSet.Add(MadeChoice.GetHashCode());
                    MadeChoice.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
        }

        // Second direct increment, for the closing item.
        ++pc.MaxValue;
    }

    // Сохранить в файле    
    public override void Save(string fileName, ProgressCalc prg = null)
    {
        // The progress total is computed before any item is written, so the saver can report
        // against it.
        if (prg != null)
            CalcMaxSize(prg);

        byte[] data = null;
        using (FileStringSaver fs = new FileStringSaver(prg))
        {
            // The root is opened with the class id string, and the hash is the unsigned form of
            // GetHashCode.
            Save(fs, "MoralStory", "572DCCEEDD02669C", ((uint)GetHashCode()).ToString(), "");
            data = fs.ToArray();
        }
        // The whole stream is buffered in memory and written to the file in one call.
        System.IO.File.WriteAllBytes(fileName, data);
    }
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null)
            CalcMaxSize(prg);
        // Streams directly to the file instead of buffering it.
        using (FileStringSaver sw = new FileStringSaver(fileName, prg))
        {
            Save(sw, "MoralStory", "572DCCEEDD02669C", ((uint)GetHashCode()).ToString(), "");
        }
    }
    // Сохранить в потоке
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
        // @@@Формат@@@
        // O (Begin Object) Name, FieldType = "Class", ClassID = "ClassID", FieldID = "FieldCD"
        // P (Parameter)    Name, FieldType = "FieldType", FieldID = "FieldCD", ClassID = "ClassID", Values = { "FieldValue1", "FieldValue2"}
        // P (Parameter)    Name, FieldType, FieldID, Values = { "FieldValue1", "FieldValue2"}
        // P (Parameter)    Name, Hash = "HashCode", FieldType = "Class", ClassID = "ClassID", FieldID = "FieldCD"  - Объект внизу в этом файле, учитывается только первое появление
        // P (Parameter)    Name, StaticID = "ObjectID", FieldType = "Class", ClassID = "ClassID", FieldID = "FieldCD"  - Статический объект ищем в таблице
        // E (End Object)   Name, FieldID
        if (objID != "")
            fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "572DCCEEDD02669C", FieldID = objID, KeyValue = key, Hash = objHash });
        else
            fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

        // Reference fields are written in one of three ways: as a 'P' item with StaticID, as a
        // nested object (its own 'O'..'E' block) the first time its hash appears in fs.ObjSet, or
        // as a 'P' item with only Hash on later appearances. Load resolves each of these three
        // forms.
        if (Type != null)
        {
            if (Type.clLocationType_ObjectID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Type", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A", StaticID = Type.clLocationType_ObjectID.ToString() });
            }
            else
            {
                // The hash is recorded before the nested Save, so a cycle back to this Type
                // produces a Hash item instead of endless nesting.
                if (!fs.ObjSet.Contains(Type.GetHashCode()))
                {
                    fs.ObjSet.Add(Type.GetHashCode());
                    Type.Save(fs, "Type", "571D71A8D405894A", ((uint)Type.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A" });
                }
            }
        }

        // Coord is always written as a nested object.
        Coord.Save(fs, "Coord", "2B4E291C4AFCD5FF", ((uint)Coord.GetHashCode()).ToString(), "");

        // Scalars at their default are not written, and Load leaves the matching fields as they
        // are.
        if (Level != 0)
        {
            fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "0F1D71A03E0587D4", Value = Level.ToString() });
        }

        if (Visibility != 0)
        {
            // Visibility is written as its name, together with an enum class id that Load checks
            // before parsing.
            fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "6B1D74B23406504B", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
        }

        // Same three-way scheme as Type.
        if (Area != null)
        {
            if (Area.Area_ObjectID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Area", ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "43679DE65A0D1C8D", StaticID = Area.Area_ObjectID.ToString() });
            }
            else
            {
                if (!fs.ObjSet.Contains(Area.GetHashCode()))
                {
                    fs.ObjSet.Add(Area.GetHashCode());
                    Area.Save(fs, "Area", "43679DE65A0D1C8D", ((uint)Area.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "Area", Hash = ((uint)Area.GetHashCode()).ToString(), ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "43679DE65A0D1C8D" });
                }
            }
        }

        // Same three-way scheme as Type.
        if (s_Inventory != null)
        {
            if (s_Inventory.Inventory_ObjectID != 0)
            {
                fs.Write(new FSItem('P') { Name = "s_Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2FB2665A1806CDBC", StaticID = s_Inventory.Inventory_ObjectID.ToString() });
            }
            else
            {
                if (!fs.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    fs.ObjSet.Add(s_Inventory.GetHashCode());
                    s_Inventory.Save(fs, "s_Inventory", "2FB2665A1806CDBC", ((uint)s_Inventory.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "s_Inventory", Hash = ((uint)s_Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2FB2665A1806CDBC" });
                }
            }
        }

        if (Name_TagID != 0)
        {
            // Name is stored as its tag id.
            fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "03E57F6541057690", Value = Name_TagID.ToString() });
        }

        if (IsCompleted != false)
        {
            fs.Write(new FSItem('P') { Name = "IsCompleted", FieldType = "Bool", FieldID = "658DEC3D07061DD5", Value = IsCompleted.ToString() });
        }

        if (ID != 0)
        {
            fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
        }

        // Same three-way scheme as Type.
        if (MadeChoice != null)
        {
            if (MadeChoice.MoralChoice_ObjectID != 0)
            {
                fs.Write(new FSItem('P') { Name = "MadeChoice", ClassID = "363AE2CF4202199E", FieldType = "Class", FieldID = "7E66287A1B0257D7", StaticID = MadeChoice.MoralChoice_ObjectID.ToString() });
            }
            else
            {
                if (!fs.ObjSet.Contains(MadeChoice.GetHashCode()))
                {
                    fs.ObjSet.Add(MadeChoice.GetHashCode());
                    MadeChoice.Save(fs, "MadeChoice", "7E66287A1B0257D7", ((uint)MadeChoice.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "MadeChoice", Hash = ((uint)MadeChoice.GetHashCode()).ToString(), ClassID = "363AE2CF4202199E", FieldType = "Class", FieldID = "7E66287A1B0257D7" });
                }
            }
        }
        // The 'E' item closes this object; a parent's Load, or this class's own Load, stops
        // reading fields there.
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    // Загрузить из файла    
    public override void Load(string fileName, ProgressCalc prg = null)
    {
        // Если файл существует то прочитать    
        if (System.IO.File.Exists(fileName))
        {
            // Reads the whole file into memory. A missing file does nothing and raises no error.
            using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
            {
                Load(fs);
            }
        }
    }
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
        // Если файл существует то прочитать    
        if (System.IO.File.Exists(fileName))
        {
            // Reads from the path through the loader; a missing file does nothing.
            using (FileStringLoader sr = new FileStringLoader(fileName, prg))
            {
                Load(sr);
            }
        }
    }

    // Поочередно читает поля объекта до конца объекта, неизвестные поля пропускаются
    public override void Load(FileStringLoader sr)
    {
        // Reads items until an 'E' ends this object or the file ends. A FieldID with no case below
        // falls through the switch and is dropped.
        while (!sr.EndFile)
        {
            FSItem item = sr.Read();
            if (item.Mode == 'E')
                break;

            // Dispatch on FieldID; the names in the case comments are the fields they fill.
            switch (item.FieldID)
            {
                case "571D71A8D405894A": // Type
                    {
                        FSItem itm = item;
                        // FieldType and ClassID must both match before the item is taken as a Type
                        // value; otherwise the skip loop below runs.
                        if (item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "571D71A8D405894A")
                                continue;
                            {
                                long static_id = 0;
                                uint item_hash = 0;
                                clLocationType tmp_obj = null;
                                // StaticID is parsed only when it is present and not "0"; a parse
                                // failure leaves static_id at 0.
                                if (!string.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0")
                                    long.TryParse(itm.StaticID, out static_id);

                                // A registered static object takes precedence over any hash on the
                                // item.
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                {
                                    tmp_obj = (clLocationType)ClassCreator.StaticObjects[static_id];
                                }
                                else
                                {
                                    // Hash points at an object already loaded earlier in this same
                                    // stream.
                                    if (!string.IsNullOrEmpty(itm.Hash) && itm.Hash != "0")
                                        uint.TryParse(itm.Hash, out item_hash);

                                    if (item_hash != 0 && sr.Exists(item_hash))
                                    {
                                        tmp_obj = (clLocationType)sr.Objects[item_hash];
                                    }
                                    else
                                    {
                                        // A 'P' item whose static id and hash both fail to resolve
                                        // leaves tmp_obj null. Any other mode opens a nested
                                        // block: the object is created, registered under its hash
                                        // before loading so later or cyclic references find it,
                                        // and then loads itself up to its own 'E'.
                                        if (itm.Mode != 'P')
                                        {
                                            tmp_obj = new clLocationType();

                                            if (item_hash != 0)
                                                sr.Objects[item_hash] = tmp_obj;

                                            tmp_obj.Load(sr);
                                        }
                                    }
                                }
                                // Assigned even when null, so an unresolved reference clears Type.
                                Type = tmp_obj;
                            }
                            continue;
                        }
                        // For a mismatched item, items are read and dropped until an 'E' carrying
                        // this field's FieldID appears, or the file ends.
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "571D71A8D405894A"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "571D71A8D405894A")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "2B4E291C4AFCD5FF": // Coord
                    {
                        FSItem itm = item;
                        if (item.FieldType == "Class" && item.ClassID == "2F1AC62CF80774C8")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "2B4E291C4AFCD5FF")
                                continue;
                            // HexCoord reads its own block from the loader.
                            Coord = new HexCoord(sr);
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2B4E291C4AFCD5FF"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "2B4E291C4AFCD5FF")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "0F1D71A03E0587D4": // Level
                    {
                        FSItem itm = item;
                        // Only an item of type "Int" sets Level; any other type is skipped.
                        if (item.FieldType == "Int")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "0F1D71A03E0587D4")
                                continue;
                            // Level takes the item's value through AsInt.
                            Level = itm.AsInt();
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0F1D71A03E0587D4"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "0F1D71A03E0587D4")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "6B1D74B23406504B": // Visibility
                    {
                        FSItem itm = item;
                        // The enum class id must match as well as FieldType.
                        if (item.FieldType == "Enum" && item.ClassID == "43C23C64E6AE735C")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "6B1D74B23406504B")
                                continue;
                            {
                                // An empty value gives Hidden. A value that fails to parse gives
                                // default(eVisibility), because TryParse overwrites its out
                                // argument.
                                eVisibility result0 = eVisibility.Hidden;
                                if (!string.IsNullOrEmpty(itm.Value))
                                    Enum.TryParse<eVisibility>(itm.Value, out result0);
                                Visibility = result0;
                            }
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6B1D74B23406504B"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "6B1D74B23406504B")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "43679DE65A0D1C8D": // Area
                    {
                        FSItem itm = item;
                        // Same resolution order as Type: static id first, then hash, then a nested
                        // block.
                        if (item.FieldType == "Class" && item.ClassID == "53679CDFEC0D066D")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "43679DE65A0D1C8D")
                                continue;
                            {
                                long static_id = 0;
                                uint item_hash = 0;
                                Area tmp_obj = null;
                                if (!string.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0")
                                    long.TryParse(itm.StaticID, out static_id);

                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                {
                                    tmp_obj = (Area)ClassCreator.StaticObjects[static_id];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(itm.Hash) && itm.Hash != "0")
                                        uint.TryParse(itm.Hash, out item_hash);

                                    if (item_hash != 0 && sr.Exists(item_hash))
                                    {
                                        tmp_obj = (Area)sr.Objects[item_hash];
                                    }
                                    else
                                    {
                                        if (itm.Mode != 'P')
                                        {
                                            tmp_obj = new Area();

                                            if (item_hash != 0)
                                                sr.Objects[item_hash] = tmp_obj;

                                            tmp_obj.Load(sr);
                                        }
                                    }
                                }
                                Area = tmp_obj;
                            }
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "43679DE65A0D1C8D"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "43679DE65A0D1C8D")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "2FB2665A1806CDBC": // s_Inventory
                    {
                        FSItem itm = item;
                        // Same resolution order as Type, with the result typed as Inventory.
                        if (item.FieldType == "Class" && item.ClassID == "271BB53F72061BA0")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "2FB2665A1806CDBC")
                                continue;
                            {
                                long static_id = 0;
                                uint item_hash = 0;
                                Inventory tmp_obj = null;
                                if (!string.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0")
                                    long.TryParse(itm.StaticID, out static_id);

                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                {
                                    tmp_obj = (Inventory)ClassCreator.StaticObjects[static_id];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(itm.Hash) && itm.Hash != "0")
                                        uint.TryParse(itm.Hash, out item_hash);

                                    if (item_hash != 0 && sr.Exists(item_hash))
                                    {
                                        tmp_obj = (Inventory)sr.Objects[item_hash];
                                    }
                                    else
                                    {
                                        if (itm.Mode != 'P')
                                        {
                                            tmp_obj = new Inventory();

                                            if (item_hash != 0)
                                                sr.Objects[item_hash] = tmp_obj;

                                            tmp_obj.Load(sr);
                                        }
                                    }
                                }
                                s_Inventory = tmp_obj;
                            }
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2FB2665A1806CDBC"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "2FB2665A1806CDBC")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "03E57F6541057690": // Name
                    {
                        FSItem itm = item;
                        if (item.FieldType == "Long")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "03E57F6541057690")
                                continue;
                            // The Name field carries the tag id.
                            Name_TagID = itm.AsLong();
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "03E57F6541057690"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "03E57F6541057690")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "658DEC3D07061DD5": // IsCompleted
                    {
                        FSItem itm = item;
                        if (item.FieldType == "Bool")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "658DEC3D07061DD5")
                                continue;
                            // The flag is read with AsBool.
                            IsCompleted = itm.AsBool();
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "658DEC3D07061DD5"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "658DEC3D07061DD5")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "31826FA7165422C5": // ID
                    {
                        FSItem itm = item;
                        if (item.FieldType == "Long")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "31826FA7165422C5")
                                continue;
                            // The stored ID is kept as is; no new id is assigned on load.
                            ID = itm.AsLong();
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "31826FA7165422C5"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "31826FA7165422C5")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
                case "7E66287A1B0257D7": // MadeChoice
                    {
                        FSItem itm = item;
                        // Same resolution order as Type, with the result typed as MoralChoice.
                        if (item.FieldType == "Class" && item.ClassID == "363AE2CF4202199E")
                        {
                            if (itm.Mode == 'E' && itm.FieldID == "7E66287A1B0257D7")
                                continue;
                            {
                                long static_id = 0;
                                uint item_hash = 0;
                                MoralChoice tmp_obj = null;
                                if (!string.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0")
                                    long.TryParse(itm.StaticID, out static_id);

                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                {
                                    tmp_obj = (MoralChoice)ClassCreator.StaticObjects[static_id];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(itm.Hash) && itm.Hash != "0")
                                        uint.TryParse(itm.Hash, out item_hash);

                                    if (item_hash != 0 && sr.Exists(item_hash))
                                    {
                                        tmp_obj = (MoralChoice)sr.Objects[item_hash];
                                    }
                                    else
                                    {
                                        if (itm.Mode != 'P')
                                        {
                                            tmp_obj = new MoralChoice();

                                            if (item_hash != 0)
                                                sr.Objects[item_hash] = tmp_obj;

                                            tmp_obj.Load(sr);
                                        }
                                    }
                                }
                                MadeChoice = tmp_obj;
                            }
                            continue;
                        }
                        if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7E66287A1B0257D7"))
                        {
                            do
                            {
                                itm = sr.Read();
                                if (itm.Mode == 'E' && itm.FieldID == "7E66287A1B0257D7")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    }
            }
        }
    }



    //загрузить из строки
    public override void LoadMod(string data)
    {
        // Parses the text, finds the "MoralStory" object, and applies it only when it has fields.
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var obj = sr.RootObject.ReadObject("MoralStory");
                try
                {
                    if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        LoadMod(obj);
                }
                catch (Exception exc)
                {
                    // Rethrows after the finally block has run, so the parsed tree is freed either
                    // way.
                    throw (exc);
                }
                finally
                {
                    // RootObject.Free runs whether the load succeeded or threw.
                    sr.RootObject.Free();
                }
            }
        }
    }
    //загрузить из чтеца
    public override void LoadMod(ReadItem sr)
    {
        // An overlay: only keys present in sr change fields, and everything else keeps its current
        // value, unlike Deserialize, which resets references first.
        if (sr == null)
            return;
        long item_id = 0;
        ReadItem obj_sr = null;

        string tmp_enum_str = "";

        if (sr.Exists("Type"))
        {
            obj_sr = sr.ReadObject("Type");
            if (obj_sr != null)
            {
                // A ValueID rebinds the field to an object in ClassCreator.AllStaticObjects; a
                // zero or unknown id leaves the field unchanged.
                bool is_object_id = obj_sr.Exists("ValueID");

                if (is_object_id)
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        Type = (clLocationType)ClassCreator.AllStaticObjects[item_id];
                    }
                }
                else
                {
                    // Without a ValueID, the existing Type loads changes from the outer reader sr.
                    Type.LoadMod(sr);
                }
            }
        }


        if (sr.Exists("Coord"))
        {
            // Coord applies its changes from the same outer reader.
            Coord.LoadMod(sr);
        }


        if (sr.Exists("Level"))
        {
            Level = sr.ReadInt32("Level");
        }


        if (sr.Exists("Visibility"))
        {
            // An empty string gives Hidden. A string that fails to parse gives
            // default(eVisibility), since TryParse overwrites its out argument.
            eVisibility tmp_enum = eVisibility.Hidden;
            tmp_enum_str = sr.ReadString("Visibility");
            if (!string.IsNullOrEmpty(tmp_enum_str))
                Enum.TryParse(tmp_enum_str, out tmp_enum);

            Visibility = tmp_enum;
        }


        if (sr.Exists("Area"))
        {
            // Same ValueID rule as Type.
            obj_sr = sr.ReadObject("Area");
            if (obj_sr != null)
            {
                bool is_object_id = obj_sr.Exists("ValueID");

                if (is_object_id)
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        Area = (Area)ClassCreator.AllStaticObjects[item_id];
                    }
                }
                else
                {
                    Area.LoadMod(sr);
                }
            }
        }


        if (sr.Exists("s_Inventory"))
        {
            // Same ValueID rule as Type.
            obj_sr = sr.ReadObject("s_Inventory");
            if (obj_sr != null)
            {
                bool is_object_id = obj_sr.Exists("ValueID");

                if (is_object_id)
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        s_Inventory = (Inventory)ClassCreator.AllStaticObjects[item_id];
                    }
                }
                else
                {
                    s_Inventory.LoadMod(sr);
                }
            }
        }


        if (sr.Exists("Name"))
        {
            // Name, IsCompleted and ID change only when their keys are present.
            Name_TagID = sr.ReadInt64("Name");
        }


        if (sr.Exists("IsCompleted"))
        {
            IsCompleted = sr.ReadBoolean("IsCompleted");
        }


        if (sr.Exists("ID"))
        {
            ID = sr.ReadInt64("ID");
        }


        if (sr.Exists("MadeChoice"))
        {
            // Same ValueID rule as Type.
            obj_sr = sr.ReadObject("MadeChoice");
            if (obj_sr != null)
            {
                bool is_object_id = obj_sr.Exists("ValueID");

                if (is_object_id)
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        MadeChoice = (MoralChoice)ClassCreator.AllStaticObjects[item_id];
                    }
                }
                else
                {
                    MadeChoice.LoadMod(sr);
                }
            }
        }
    }

    /// <summary>
    /// Same parse, apply and free sequence as LoadMod(string), but it calls InitMod.
    /// </summary>
    public override void InitMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                var obj = sr.RootObject.ReadObject("MoralStory");
                try
                {
                    if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        InitMod(obj);
                }
                catch (Exception exc)
                {
                    throw (exc);
                }
                finally
                {
                    sr.RootObject.Free();
                }
            }
        }
    }
    //загрузить из чтеца
    public override void InitMod(ReadItem sr)
    {
        // Only rebinds Type, Area, s_Inventory and MadeChoice to static objects named by ValueID.
        // Scalars, Coord and nested content are not touched, and unknown ids leave fields
        // unchanged.
        if (sr == null)
            return;

        long item_id = 0;
        ReadItem obj_sr = null;

        if (sr.Exists("Type"))
        {
            obj_sr = sr.ReadObject("Type");
            if (obj_sr != null)
            {
                if (obj_sr.Exists("ValueID"))
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        Type = (clLocationType)ClassCreator.AllStaticObjects[item_id];
                    }
                }
            }
        }

        if (sr.Exists("Area"))
        {
            obj_sr = sr.ReadObject("Area");
            if (obj_sr != null)
            {
                if (obj_sr.Exists("ValueID"))
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        Area = (Area)ClassCreator.AllStaticObjects[item_id];
                    }
                }
            }
        }

        if (sr.Exists("s_Inventory"))
        {
            obj_sr = sr.ReadObject("s_Inventory");
            if (obj_sr != null)
            {
                if (obj_sr.Exists("ValueID"))
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        s_Inventory = (Inventory)ClassCreator.AllStaticObjects[item_id];
                    }
                }
            }
        }

        if (sr.Exists("MadeChoice"))
        {
            obj_sr = sr.ReadObject("MadeChoice");
            if (obj_sr != null)
            {
                if (obj_sr.Exists("ValueID"))
                {
                    item_id = obj_sr.ReadInt64("ValueID");

                    if (item_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(item_id))
                    {
                        MadeChoice = (MoralChoice)ClassCreator.AllStaticObjects[item_id];
                    }
                }
            }
        }
    }

    //сериализовать в строку 	 
    public override string Serialize(string tag_name)
    {
        // An empty tag name defaults to "MoralStory".
        if (tag_name == "")
            tag_name = "MoralStory";

        // A new writer per call, so its ObjSet starts empty and a shared child is written in full
        // once per string.
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }
    //сериализовать в поток 
    public override void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "")
            tag_name = "MoralStory";

        if (sw == null)
            sw = new GStringWriter();

        sw.WriteObject(tag_name);
        // Deserialize(string) fills the object only when ClassID reads as 0.
        sw.WriteField("ClassID"    				           ,    0);
        if( Type != null )
        {
            // A static Type is written as "Type.ObjectID". Any other Type is written as
            // "Type.Hash", with a nested "Type" object the first time that hash appears.
            if (Type.clLocationType_ObjectID != 0)
            {
                sw.WriteField("Type.ObjectID"     ,  Type.clLocationType_ObjectID);
            }
            else
            {
                sw.WriteField("Type.Hash"         ,  Type.GetHashCode());
                if (!sw.ObjSet.Contains(Type.GetHashCode()))
                {
                    Type.Serialize(sw, "Type");
                    // Unlike Save, the hash is added to ObjSet only after the nested Serialize has
                    // returned.
                    sw.ObjSet.Add(Type.GetHashCode());
                }
            }
        }
        // Coord is always written as a nested object.
        Coord.Serialize(sw, "Coord");
        // Level is written even when 0; Visibility is written, as its name, only when nonzero.
        sw.WriteField("Level"                         ,  Level);
        if (Visibility != 0)
            sw.WriteField("Visibility"                ,  Visibility.ToString());
        // Same ObjectID or Hash scheme as Type.
        if( Area != null )
        {
            if (Area.Area_ObjectID != 0)
            {
                sw.WriteField("Area.ObjectID"     ,  Area.Area_ObjectID);
            }
            else
            {
                sw.WriteField("Area.Hash"         ,  Area.GetHashCode());
                if (!sw.ObjSet.Contains(Area.GetHashCode()))
                {
                    Area.Serialize(sw, "Area");
                    sw.ObjSet.Add(Area.GetHashCode());
                }
            }
        }
        // Same ObjectID or Hash scheme as Type.
        if( s_Inventory != null )
        {
            if (s_Inventory.Inventory_ObjectID != 0)
            {
                sw.WriteField("s_Inventory.ObjectID" ,  s_Inventory.Inventory_ObjectID);
            }
            else
            {
                sw.WriteField("s_Inventory.Hash"    ,  s_Inventory.GetHashCode());
                if (!sw.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    s_Inventory.Serialize(sw, "s_Inventory");
                    sw.ObjSet.Add(s_Inventory.GetHashCode());
                }
            }
        }
        // Name goes out as its tag id.
        sw.WriteField("Name"                          ,  Name_TagID);
        sw.WriteField("IsCompleted"                   ,  IsCompleted, false);
        sw.WriteField("ID"                            ,  ID);
        // Same ObjectID or Hash scheme as Type.
        if( MadeChoice != null )
        {
            if (MadeChoice.MoralChoice_ObjectID != 0)
            {
                sw.WriteField("MadeChoice.ObjectID"  ,  MadeChoice.MoralChoice_ObjectID);
            }
            else
            {
                sw.WriteField("MadeChoice.Hash"      ,  MadeChoice.GetHashCode());
                if (!sw.ObjSet.Contains(MadeChoice.GetHashCode()))
                {
                    MadeChoice.Serialize(sw, "MadeChoice");
                    sw.ObjSet.Add(MadeChoice.GetHashCode());
                }
            }
        }
        // The end-object tag name must match the one opened above.
        sw.WriteEndObject(tag_name);
    }
    //десериализовать из строки 	 
    public static MoralStory Deserialize(string data, string tag_name, bool isStatic = false)
    {
        // An empty tag name defaults to "MoralStory".
        if (tag_name == "")
            tag_name = "MoralStory";

        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem obj = sr.RootObject.ReadObject(tag_name);
                try
                {
                    if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                    {
                        MoralStory tmp_obj = new MoralStory();
                        // With a ClassID other than 0, the new object is returned unfilled,
                        // holding only constructor defaults.
                        if (obj.ReadInt64("ClassID") == 0)
                        {
                            tmp_obj.Deserialize(obj, isStatic);
                        }
                        return tmp_obj;
                    }
                }
                catch (Exception exc)
                {
                    throw (exc);
                }
                finally
                {
                    // The parsed tree is freed whether reading succeeded or threw.
                    sr.RootObject.Free();
                }
            }
        }
        // Null when there is no root, or no non-empty object under tag_name.
        return null;
    }

    //десериализовать из чтеца    
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
        // References are reset first. Type, Area and MadeChoice become null, Coord is new, and
        // s_Inventory becomes a new empty Inventory, so a missing s_Inventory key leaves an empty
        // inventory rather than null. With a null sr only this reset happens.
        Type = null;
        Coord = new HexCoord();
        Area = null;
        s_Inventory = new Inventory();
        MadeChoice = null;

        if (sr != null)
        {
            int tmp_hash = 0;
            long item_id = 0;
            string tmp_enum_str = "";
            // Registration happens only when isStatic is set and the key exists. An id already
            // present in AllStaticObjects keeps its earlier object.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                MoralStory_ObjectID = sr.ReadInt64("StaticObjectID");
                if(MoralStory_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MoralStory_ObjectID))
                {
                    ClassCreator.AllStaticObjects[MoralStory_ObjectID] = this;
                }
            }

            // Unlike LoadMod, ObjectID is resolved against ClassCreator.StaticObjects.
            if (sr.Exists("Type.ObjectID"))
            {
                item_id = sr.ReadInt64("Type.ObjectID");

                if (item_id != 0 && ClassCreator.StaticObjects.ContainsKey(item_id))
                {
                    Type = (clLocationType)ClassCreator.StaticObjects[item_id];
                }
            }
            else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
            {
                // A hash that is already known in this reader reuses the object read earlier.
                // Otherwise a new clLocationType is deserialized from the nested "Type" object and
                // registered under the hash afterwards.
                tmp_hash = sr.ReadInt32("Type.Hash");
                if (tmp_hash != 0 && sr.StringReader.Exists(tmp_hash))
                {
                    Type = (clLocationType)sr.StringReader.Objects[tmp_hash];
                }
                else
                {
                    Type = new clLocationType();
                    var obj = sr.ReadObject("Type");
                    Type.Deserialize(obj, isStatic);
                    if (tmp_hash != 0)
                        sr.StringReader.Objects[tmp_hash] = Type;
                }
            }


            // Coord is replaced only when the key exists; otherwise the new Coord from the reset
            // remains.
            if (sr.Exists("Coord"))
            {
                Coord = new HexCoord(sr.ReadObject("Coord"), false);
            }


            // Level is read without checking that the key exists.
            Level                = sr.ReadInt32("Level");;


            // An empty string gives Hidden. A string that fails to parse gives
            // default(eVisibility).
            eVisibility tmp_enumVisibility = eVisibility.Hidden;
            tmp_enum_str = sr.ReadString("Visibility");
            if (!string.IsNullOrEmpty(tmp_enum_str))
                Enum.TryParse(tmp_enum_str, out tmp_enumVisibility);

            Visibility           = tmp_enumVisibility;;

            // Same ObjectID or Hash resolution as Type.
            if (sr.Exists("Area.ObjectID"))
            {
                item_id = sr.ReadInt64("Area.ObjectID");

                if (item_id != 0 && ClassCreator.StaticObjects.ContainsKey(item_id))
                {
                    Area = (Area)ClassCreator.StaticObjects[item_id];
                }
            }
            else if (sr.Exists("Area") || sr.Exists("Area.Hash"))
            {
                tmp_hash = sr.ReadInt32("Area.Hash");
                if (tmp_hash != 0 && sr.StringReader.Exists(tmp_hash))
                {
                    Area = (Area)sr.StringReader.Objects[tmp_hash];
                }
                else
                {
                    Area = new Area();
                    var obj = sr.ReadObject("Area");
                    Area.Deserialize(obj, isStatic);
                    if (tmp_hash != 0)
                        sr.StringReader.Objects[tmp_hash] = Area;
                }
            }

            // Same ObjectID or Hash resolution as Type, replacing the empty Inventory from the
            // reset.
            if (sr.Exists("s_Inventory.ObjectID"))
            {
                item_id = sr.ReadInt64("s_Inventory.ObjectID");

                if (item_id != 0 && ClassCreator.StaticObjects.ContainsKey(item_id))
                {
                    s_Inventory = (Inventory)ClassCreator.StaticObjects[item_id];
                }
            }
            else if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
            {
                tmp_hash = sr.ReadInt32("s_Inventory.Hash");
                if (tmp_hash != 0 && sr.StringReader.Exists(tmp_hash))
                {
                    s_Inventory = (Inventory)sr.StringReader.Objects[tmp_hash];
                }
                else
                {
                    s_Inventory = new Inventory();
                    var obj = sr.ReadObject("s_Inventory");
                    s_Inventory.Deserialize(obj, isStatic);
                    if (tmp_hash != 0)
                        sr.StringReader.Objects[tmp_hash] = s_Inventory;
                }
            }


            // Name, IsCompleted and ID are read without checking that their keys exist.
            Name_TagID           = sr.ReadInt64("Name");;


            IsCompleted          = sr.ReadBoolean("IsCompleted");;


            ID                   = sr.ReadInt64("ID");;

            // Same ObjectID or Hash resolution as Type.
            if (sr.Exists("MadeChoice.ObjectID"))
            {
                item_id = sr.ReadInt64("MadeChoice.ObjectID");

                if (item_id != 0 && ClassCreator.StaticObjects.ContainsKey(item_id))
                {
                    MadeChoice = (MoralChoice)ClassCreator.StaticObjects[item_id];
                }
            }
            else if (sr.Exists("MadeChoice") || sr.Exists("MadeChoice.Hash"))
            {
                tmp_hash = sr.ReadInt32("MadeChoice.Hash");
                if (tmp_hash != 0 && sr.StringReader.Exists(tmp_hash))
                {
                    MadeChoice = (MoralChoice)sr.StringReader.Objects[tmp_hash];
                }
                else
                {
                    MadeChoice = new MoralChoice();
                    var obj = sr.ReadObject("MadeChoice");
                    MadeChoice.Deserialize(obj, isStatic);
                    if (tmp_hash != 0)
                        sr.StringReader.Objects[tmp_hash] = MadeChoice;
                }
            }

        }
    }

}
}
