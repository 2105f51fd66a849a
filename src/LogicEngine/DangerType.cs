/*
 * DangerType holds one danger event's movement settings (behaviour, speed and a percent chance to
 * move) and two lists of effect objects, and converts them to and from five storage forms: a pack
 * list of dictionaries, a plain binary stream, a binary stream that tags each field with keys and
 * an end offset, a stream of FSItem records, and GStringWriter text blocks that are also used to
 * patch objects from mod data. Every form handles a list entry in one of three ways: as null, as a
 * reference by ID to an object in ClassCreator.StaticObjects, or as an embedded object that is
 * written once and then referred to again by hash or pack number. Each reader registers a new
 * object in its lookup table before filling it, so a repeated reference resolves to the same
 * instance. State shared across calls is the static ReadField table, built once by the static
 * constructor, the Pack_ID/Pack_Num markers that Pack leaves on each object, and the ObjSet and
 * Objects tables held by the savers, loaders and readers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
    /// <summary>
    /// Класс: Опасность. Класс описывает в целом эффекты которые могут произойти на локации с игроком в случае выпадения такого события
    /// </summary>
    public class DangerType : /*End*/Asset, IPackable, IClonable
    {
        /// <summary>
        /// Hook that the parameterless constructor calls with each new instance. When it runs, the
        /// field initializers have already run (both lists are empty, MoveChance is 100), but no
        /// deserializer has filled the object yet. The copy constructor does not call it. A null
        /// value means no hook is set.
        /// </summary>
        public static Action<DangerType> OnObjectCreated = null;
        /// <summary>
        /// Index of this object's dictionary in the packList from the most recent Pack call. Pack
        /// returns "DangerType#" plus this number when the object is met again in the same run, and
        /// UnPack reads it back from the "Pack_Num" entry.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// packID of the last Pack run that stored this object. When it equals the current run's
        /// packID, the object has already been packed, and Pack returns a reference instead of
        /// adding a second dictionary.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Static object ID, where 0 means the object is not a static one. Static_ObjectID exposes
        /// it, Pack uses it to emit a reference instead of a body, and Deserialize sets it when
        /// isStatic is true and the data has a StaticObjectID.
        /// </summary>
        public long DangerType_ObjectID = 0;
        /// <summary>
        /// Never returns null: a null EditorObjectName becomes the empty string.
        /// </summary>
        public override String ToString() { return (/*255:*/EditorObjectName ?? "");  }
        /// <summary>
        /// Multiplies the VisionDifficulty values of all hex effects, starting from 1, so an empty
        /// list gives 1 and effects with values 2 and 3 give 6. It expects HexEffects to be
        /// non-null and to have no null entries, because each element is read directly.
        /// </summary>
        public /*17727862703185591660:*/int GetVisionDifficulty() { int Difficulty = 1; foreach (/*615:*/HexEffectType he in HexEffects) { Difficulty *= /*2675: */he.VisionDifficulty; } return Difficulty; }
        
        /// <summary>
        /// Наименование
        /// </summary>
        public override String /*255:*/EditorObjectName { get; set; }
        /// <summary>
        /// Static identity as seen by the base class and by the other serializers. It is just
        /// DangerType_ObjectID, so 0 means "not static".
        /// </summary>
        public override long Static_ObjectID { get { return DangerType_ObjectID; } }
        /// <summary>
        /// Maps a field key read from a version-safe stream to the delegate that reads that field's
        /// value into an instance. Each field is stored under two keys, a hash of its name and type
        /// and a hash of two numbers, so whichever of the two identifiers
        /// DeserializeFieldVersionSafe tries first finds the same reader. All instances share the
        /// table, and it is filled only once.
        /// </summary>
        private static Dictionary<String,DReadDangerTypeField> ReadField = new Dictionary<String,DReadDangerTypeField>();
        /// <summary>
        /// Runs before the type is first used, so ReadField is complete before any call to
        /// DeserializeBinVersionSafe.
        /// </summary>
        static DangerType()
        {
            // The chained assignment points both keys at one delegate. Each delegate must read
            // exactly the value that SerializeBinVersionSafe wrote for its field, here one Int64,
            // so that the next field starts where the stream expects it.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate (GBufferReader br, DangerType obj) { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate (GBufferReader br, DangerType obj) { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate (GBufferReader br, DangerType obj) { obj.Description_TagID = br.ReadInt64(); };
            // The enum is read as a raw Int32 and cast, so any stored integer is accepted,
            // including one that matches no named member.
            ReadField[Utils.GetHash("MoveBehaviour", "eMoveBehaviour")] = ReadField[Utils.GetHash(6010186740932113867, 5449369627417568659)] = delegate (GBufferReader br, DangerType obj) { obj.MoveBehaviour = (eMoveBehaviour)br.ReadInt32(); };
            ReadField[Utils.GetHash("Speed", "int")] = ReadField[Utils.GetHash(3127883056002988775, 1)] = delegate (GBufferReader br, DangerType obj) { obj.Speed = br.ReadInt32(); };
            ReadField[Utils.GetHash("MoveChance", "int")] = ReadField[Utils.GetHash(7740024642718759137, 1)] = delegate (GBufferReader br, DangerType obj) { obj.MoveChance = br.ReadInt32(); };
            // Reads a list in the same entry encoding that SerializeBinVersionSafe writes. The
            // difference from DeserializeBin is that a nested item body is filled with
            // DeserializeBinVersionSafe, matching the way the writer stores nested items in this
            // format.
            ReadField[Utils.GetHash("HexEffects", "List<HexEffectType>")] = ReadField[Utils.GetHash(1090019192360477680, 6854622353033336959)] = delegate (GBufferReader br, DangerType obj) {
                int TYPE = 0;
                int count = 0;
                // The count is the first value in the field's payload, and each entry follows as a
                // tag.
                count = br.ReadInt32(); //List<> count
                // A count of -1 restores a null list, while a count of 0 gives an empty one, so
                // the two cases stay distinct across a round trip.
                if (count == -1) { obj.HexEffects = null; return; }
                obj.HexEffects = new List<HexEffectType>();
                for (int i = 0; i < count; i++) {
                    // A tag of -1 is a null entry, -2 is followed by an Int64 static ID, and any
                    // other value is a hash that either refers to an item already read in this
                    // stream or comes right before that item's body.
                    TYPE = br.ReadInt32();//TYPE: >=0-HashID | -1-NULL | -2-Static item
                    if (TYPE == -1) obj.HexEffects.Add(null);
                    else if (TYPE == -2) {
                        // An ID of 0, or one missing from ClassCreator.StaticObjects, adds a null
                        // placeholder. This keeps the later entries at the same indexes as in the
                        // written list.
                        Int64 StaticID = br.ReadInt64();
                        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                            obj.HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[StaticID]);
                        else //not found item in static enums objects
                            obj.HexEffects.Add(null);
                    }
                    else if (br.ContainReadObject(TYPE)) obj.HexEffects.Add((HexEffectType)br.GetReadObject(TYPE));
                    else {
                        // The item body starts with a class name string, which ClassCreator.Create
                        // turns into an instance. If the result is not a HexEffectType, a null
                        // entry is added.
                        HexEffectType DeserializedObj = ClassCreator.Create(br.ReadString()) as HexEffectType;
                        if (DeserializedObj != null) {
                            // The instance is registered under its hash before its body is read. A
                            // reference to the same hash inside that body then resolves to this
                            // instance instead of creating another one.
                            br.AddToReadObject(TYPE, DeserializedObj);
                            DeserializedObj.DeserializeBinVersionSafe(br);
                        }
                        obj.HexEffects.Add(DeserializedObj);
                    }
                }
            };
            // Same entry encoding and steps as the HexEffects reader, with
            // EnviromentalEffectTrigger as the item type.
            ReadField[Utils.GetHash("EnvironmentalEffects", "List<EnviromentalEffectTrigger>")] = ReadField[Utils.GetHash(3435082638216664176, 8997076079168551457)] = delegate (GBufferReader br, DangerType obj) {
                int TYPE = 0;
                int count = 0;
                count = br.ReadInt32(); //List<> count
                // As with HexEffects, -1 means a null list and 0 an empty one.
                if (count == -1) { obj.EnvironmentalEffects = null; return; }
                obj.EnvironmentalEffects = new List<EnviromentalEffectTrigger>();
                for (int i = 0; i < count; i++) {
                    TYPE = br.ReadInt32();//TYPE: >=0-HashID | -1-NULL | -2-Static item
                    if (TYPE == -1) obj.EnvironmentalEffects.Add(null);
                    else if (TYPE == -2) {
                        // An unknown or zero static ID keeps a null placeholder so the indexes
                        // stay aligned.
                        Int64 StaticID = br.ReadInt64();
                        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                            obj.EnvironmentalEffects.Add((EnviromentalEffectTrigger)ClassCreator.StaticObjects[StaticID]);
                        else //not found item in static enums objects
                            obj.EnvironmentalEffects.Add(null);
                    }
                    else if (br.ContainReadObject(TYPE)) obj.EnvironmentalEffects.Add((EnviromentalEffectTrigger)br.GetReadObject(TYPE));
                    else {
                        EnviromentalEffectTrigger DeserializedObj = ClassCreator.Create(br.ReadString()) as EnviromentalEffectTrigger;
                        if (DeserializedObj != null) {
                            // The item is registered before it is filled, so a self-reference or
                            // back-reference with this hash gets the same object.
                            br.AddToReadObject(TYPE, DeserializedObj);
                            DeserializedObj.DeserializeBinVersionSafe(br);
                        }
                        obj.EnvironmentalEffects.Add(DeserializedObj);
                    }
                }
            };
        }
        /// <summary>
        /// Signature of the entries in ReadField: the reader is positioned at a field's value, and
        /// the delegate stores the value into obj.
        /// </summary>
        private delegate void DReadDangerTypeField (GBufferReader br, DangerType obj);
        /// <summary>
        /// A value equal to 0 is left out by Pack, Save, Serialize and CalcMaxSize, and every
        /// reader then falls back to eMoveBehaviour.None or keeps its current value.
        /// </summary>
        public eMoveBehaviour MoveBehaviour;
        /// <summary>
        /// Pack and Save leave it out when it is 0, while Serialize and both binary formats always
        /// write it.
        /// </summary>
        public Int32 Speed;
        /// <summary>
        /// Вероятность перемещения с данным движением, в процентах 0-100
        /// </summary>
        public Int32 MoveChance = /*1:*/100;
        /// <summary>
        /// Список типов гекс-эффектов, сразу действующих на гекс при выпадении события
        /// </summary>
        public /*3434538953484715859:*/List<HexEffectType> HexEffects = new List<HexEffectType>();
        /// <summary>
        /// Список окружений-триггеров такого события. Описывает переход из текущего окружения гекса с таким опасным событием в новое, в зависимости от определённых условий, например от наличия определённого проишествия или здания на смежном гексе
        /// </summary>
        public /*7529219134707344840:*/List<EnviromentalEffectTrigger> EnvironmentalEffects = new List<EnviromentalEffectTrigger>();

        /// <summary>
        /// Creates an object with the field initializer defaults (empty lists, MoveChance 100),
        /// then notifies OnObjectCreated. Every deserialize and unpack path that builds a new
        /// object goes through here.
        /// </summary>
        public DangerType() : base()
        {
            // The hook is raised before any fields are loaded, so a handler sees only the default
            // values.
            if (OnObjectCreated != null) OnObjectCreated(this);
            // Start Объявление примитивных типов
            //EndС
            // End Объявление примитивных типов
            // Start Объявление строковых переменных
            //EndС
            // End Объявление строковых переменных
            // Start Объявление объектных переменных
            //EndС
            // End Объявление объектных переменных
            // Start  Объявление массивов
            //EndС
            // End Объявление массивов
        }
        /// <summary>
        /// Возвращает список полей для которых нужно рассчитать размер выделяемой памяти и записать в ProgressCalc.MaxSize
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Adds no fields of this class, and passes false to the base however goInDeep was set.
            base.GetFieldList(list, /*2330561052941910400:*/false);

            // Start Массивы
            // End Массивы
        }
        /// <summary>
        /// Возвращает список полей специфичных или переопределённых для DangerType, для которых нужно рассчитать размер выделяемой памяти и записать в ProgressCalc.MaxSize
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, this one passes goInDeep through to the base unchanged.
            base.GetAbilityFieldList(list, /*2330561052941910400:*/goInDeep);
        }
        ~DangerType()
        {
            // Start Массивы
            // End Массивы
        }
        /// <summary>
        /// Copies ID, the three movement settings and the two list references into this object.
        /// After the call both objects share the same list instances, so adding to or clearing a
        /// list through one of them changes the other.
        /// </summary>
        public void CopyFrom(DangerType obj)
        {
            // A null source leaves this object unchanged.
            if (obj == /*167:*/null) return;
            // Start Объявление примитивных типов
            //EndС
            // End Объявление примитивных типов
            // Start Копирование простых типов
            //End.
            this.ID = obj.ID;
            // The scalar copies are plain value assignments; nothing is validated or clamped.
            this.MoveBehaviour = obj.MoveBehaviour;
            this.Speed = obj.Speed;
            this.MoveChance = obj.MoveChance;
            // End Копирование простых типов
            // Start Копирование строковых переменных
            //EndС
            // End Копирование строковых переменных
            // Start Копирование объектных переменных
            this.HexEffects = obj.HexEffects;
            // Only the reference is copied, so this object and obj now share the same list.
            this.EnvironmentalEffects = obj.EnvironmentalEffects;
            // End Копирование объектных переменных
            // Start  Копирование массивов
            //EndС
            // End Копирование массивов
        }
        /// <summary>
        /// Builds a copy with a fresh ID from Uin.NewUIN and new list objects. It does not call the
        /// parameterless constructor, so OnObjectCreated is not raised for copies.
        /// </summary>
        public DangerType (DangerType obj)
        {
            // With a null source the copy keeps the field initializer defaults, and no ID is
            // assigned.
            if (obj == null) return;
            // Start Объявление примитивных типов
            //EndС
            // End Объявление примитивных типов
            // Start Копирование простых типов
            this.ID = Uin.NewUIN;
            //End.
            this.Name_TagID = obj.Name_TagID;
            // Name and description are carried over as tag IDs; the text they stand for is not
            // copied or looked up.
            this.Description_TagID = obj.Description_TagID;
            // Movement settings are copied by value.
            this.MoveBehaviour = obj.MoveBehaviour;
            this.Speed = obj.Speed;
            this.MoveChance = obj.MoveChance;
            // End Копирование простых типов
            // Start Копирование строковых переменных
            //EndС
            // End Копирование строковых переменных
            // Start Копирование объектных переменных
            if (obj.HexEffects != null)
            {
                // The copy gets its own HexEffects list, but each non-null element is added by
                // reference in both branches, so the effect objects themselves are shared with the
                // source. Null entries are kept at the same index.
                this.HexEffects = new List<HexEffectType>();
                for (int i = 0; i < obj.HexEffects.Count; i++)
                { 
                    if (obj.HexEffects[i] != null)
                    {
                        // The static lookup runs on Static_ObjectID even for non-static elements;
                        // its result does not change what gets added.
                        if (ClassCreator.StaticObjects.ContainsKey(/*7901430933253861361:*/obj.HexEffects[i].Static_ObjectID)) HexEffects.Add(/*7901430933253861361:*/obj.HexEffects[i]);
                        else
                            HexEffects.Add(/*7901430933253861361:*/obj.HexEffects[i]);
                    }
                    else HexEffects.Add(null);
                }
            }
            else this.HexEffects = null;
             
            // A null source list stays null in the copy instead of becoming an empty list.
            if (obj.EnvironmentalEffects != null)
            {
                // Unlike HexEffects, the elements of this list are copied in depth. Static
                // triggers, found in ClassCreator.StaticObjects, stay shared, and every other
                // trigger is duplicated through its copy constructor, so editing a copied trigger
                // does not affect the source.
                this.EnvironmentalEffects = new List<EnviromentalEffectTrigger>();
                for (int i = 0; i < obj.EnvironmentalEffects.Count; i++)
                { 
                    if (obj.EnvironmentalEffects[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(/*7901430933253861361:*/obj.EnvironmentalEffects[i].Static_ObjectID)) EnvironmentalEffects.Add(/*7901430933253861361:*/obj.EnvironmentalEffects[i]);
                        else
                            EnvironmentalEffects.Add(/*7901430933253861361:*/new EnviromentalEffectTrigger(obj.EnvironmentalEffects[i]));
                    }
                    else EnvironmentalEffects.Add(null);
                }
            }
            else this.EnvironmentalEffects = null;
             
            // End Копирование объектных переменных
            // Start  Копирование массивов
            //EndС
            // End Копирование массивов
        }
        /// <summary>
        /// Resets the movement settings and empties the lists in place, then lets the base class
        /// clear its own state.
        /// </summary>
        public override void Clear()
        {
            // Start Очищение примитивных типов
            this.MoveBehaviour = eMoveBehaviour.None;
            this.Speed = /*0:*/0;
            // Clear sets MoveChance to 0, not to the initializer's 100, so a cleared object has a
            // 0 percent chance until it is set again.
            this.MoveChance = /*0:*/0;
            // End Очищение примитивных типов
            // Start Очищение строковых переменных
            //EndС
            // End Очищение строковых переменных
            // Start Очищение объектных переменных
            if (HexEffects!=null) HexEffects.Clear();
            // The lists are emptied, not replaced. Any object that shares them, for example after
            // CopyFrom, sees them emptied as well.
            if (EnvironmentalEffects!=null) EnvironmentalEffects.Clear();
            // End Очищение объектных переменных
            // Start  Очищение простых массивов
            //EndС
            // End Очищение простых массивов
            // Start  Очищение объектных массивов
            //EndС
            // End Очищение объектных массивов
            // Start NotPublished
            //End
            base.Clear();
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor. Each clone
        /// therefore gets a new ID and shared HexEffects elements but copied non-static
        /// EnvironmentalEffects.
        /// </summary>
        public DangerType Clone()
        {
            return new DangerType(this);
        }
        /// <summary>
        /// Same result as Clone, typed as object for the IClonable contract.
        /// </summary>
        public object CloneObject()
        {
            return new DangerType(this);
        }
        /// <summary>
        /// Same result as Clone, typed as Asset.
        /// </summary>
        public Asset CloneParent()
        {
            return new DangerType(this);
        }
        /// <summary>
        /// Packs this object and everything it reaches into a flat list of dictionaries, with the
        /// root at index 0 when it is not a static object. UnPackObject reverses this.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string,object>> PackList = new List<Dictionary<string, object>>();
            // The current tick count serves as the run identifier. Any value that differs from the
            // Pack_ID stored on an object makes Pack treat that object as not yet packed in this
            // run.
            Int64 PackID = DateTime.Now.Ticks;
            // The string reference that Pack returns for the root is discarded; the caller gets
            // only the list.
            Pack(PackList, PackID);
            return PackList;
        }
        /// <summary>
        /// Returns a reference string of the form "ClassName#number" and, the first time in a run,
        /// appends this object's dictionary to packList. For example, the third object packed in a
        /// run gets index 2 and returns "DangerType#2".
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, Int64 packID)
        {
            var ClassName = GetType().Name;
            // Static objects are never embedded; only their static ID is emitted, and UnPack later
            // finds them in ClassCreator.StaticObjects.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return ClassName + "#" + Static_ObjectID;
            // The object is already in packList for this run, so a reference to its existing index
            // is returned. This is also what stops a cycle from recursing forever.
            if (Pack_ID == packID) return ClassName + "#" + Pack_Num;
                
            var dict = new Dictionary<string, object>();
            // Global.AddItem returns the new dictionary's index. Pack_ID and Pack_Num are set
            // before the child lists are packed, so a child that refers back to this object gets a
            // reference instead of a second copy.
            int numObj = Global.AddItem(packList, dict);
            Pack_ID = packID;
            Pack_Num = numObj;
            dict["Pack_Num"] = numObj;
            // ID is stored as a string; UnPack converts it back with Convert.ToInt64.
            dict["ID"] = ID.ToString();
            // The tag IDs are stored only when the Name or Description property is non-null, but
            // the value stored is the numeric tag ID as a string.
            if (Name!=null) dict["Name"] = Name_TagID.ToString();
            if (Description!=null) dict["Description"] = Description_TagID.ToString();
            // Start Packing Простые типы
            if (/*3160346159617008546:*/this.MoveBehaviour != 0) dict["MoveBehaviour"] = this.MoveBehaviour;
            if (/*16203512326043131816:*/Speed != 0) dict["Speed"] = Speed;
            dict["MoveChance"] = MoveChance;
            // End Packing Простые типы
            // Start Packing Строковых типы
            // End Packing Строковых типы
            // Start Packing Массивов
            if (HexEffects != null)
            {
                // The packed list keeps the same length and order as HexEffects.
                List<object> HexEffectsList = new List<object>();
                foreach (var HexEffectsItem in HexEffects)
                {
                    // Each entry becomes either a reference string or the result of packing the
                    // child into packList, and a null entry stays null. Both lists share the same
                    // packList and packID, so one object referenced from both lists is stored once.
                    HexEffectsList.Add(HexEffectsItem != null ? HexEffectsItem.Pack(packList, packID) : null);
                }
                // A null HexEffects list writes no key at all, and UnPack then leaves the new
                // object's empty list in place.
                dict["HexEffects"] = HexEffectsList;
            }
            if (EnvironmentalEffects != null)
            {
                List<object> EnvironmentalEffectsList = new List<object>();
                foreach (var EnvironmentalEffectsItem in EnvironmentalEffects)
                {
                    // Same rule as for HexEffects: each entry is a reference string or a packed
                    // result, and a null entry stays null.
                    EnvironmentalEffectsList.Add(EnvironmentalEffectsItem != null ? EnvironmentalEffectsItem.Pack(packList, packID) : null);
                }
                // As with HexEffects, a null list adds no key.
                dict["EnvironmentalEffects"] = EnvironmentalEffectsList;
            }
            // End Packing Массивов
            return ClassName + "#" + numObj;
        }
        /// <summary>
        /// Rebuilds the object graph, starting from the root dictionary at index 0. A null list, an
        /// empty list or a null first entry returns null.
        /// </summary>
        public static DangerType UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                // Maps pack indexes to objects already rebuilt in this call, so each shared entry
                // is created once.
                var idList = new Dictionary<int,object>();
                return (DangerType)UnPack(packList, 0, idList);
            }
            return null;
        }
        /// <summary>
        /// Resolves one pack id. Ids with any of the upper 32 bits set are static object IDs;
        /// smaller ids are indexes into packList. Hides the base UnPack.
        /// </summary>
        public new static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int,object> objList)
        {
            // For example, an id of 4294967301 has a nonzero upper half and is looked up in
            // ClassCreator.StaticObjects, giving null if it is not registered. An id of 5
            // continues as index 5.
            if ((id >> 32)!=0) { if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id]; return null; }
            int idL = (int)id;
            object o;
            // A repeated or cyclic reference returns the instance already built for that index.
            if (objList.TryGetValue(idL, out o)) return o;
            // An index past the end of packList returns null.
            if (idL < packList.Count)
            {
                var dict = packList[idL];
                DangerType obj = new DangerType();
                // The object is stored before its fields and lists are read. A nested entry that
                // points back to this index then resolves to this instance instead of recursing.
                objList[idL] = obj;
                // Convert.ToInt32 and Convert.ToInt64 accept both the strings Pack wrote (ID,
                // Name, Description) and boxed numbers (Speed, MoveChance).
                if (dict.TryGetValue("Pack_Num", out o)) obj.Pack_Num = Convert.ToInt32(o);
                if (dict.TryGetValue("ID", out o)) obj.ID = Convert.ToInt64(o);
                if (dict.TryGetValue("Name", out o)) obj.Name_TagID = Convert.ToInt64(o);
                if (dict.TryGetValue("Description", out o)) obj.Description_TagID = Convert.ToInt64(o);
                // Start UnPacking Простые типы
                if (dict.TryGetValue("MoveBehaviour", out o))
                {
                    eMoveBehaviour tempEnum = eMoveBehaviour.None;
                    // Pack stores the enum value itself, so Convert.ToString yields its name,
                    // which Enum.TryParse reads back; a numeric string also parses. On failure,
                    // TryParse sets tempEnum to the enum's zero value.
                    if (dict.TryGetValue("MoveBehaviour", out o)) Enum.TryParse(Convert.ToString(o), out tempEnum);
                    obj.MoveBehaviour = tempEnum;
                }
                if (dict.TryGetValue("Speed", out o)) obj.Speed = Convert.ToInt32(o);
                // A missing MoveChance key keeps the constructor default of 100.
                if (dict.TryGetValue("MoveChance", out o)) obj.MoveChance = Convert.ToInt32(o);
                 
                // End UnPacking Простые типы
                // Start UnPacking Строковые типы
                // End UnPacking Строковые типы
                // Start UnPacking Массивов
                if (dict.TryGetValue("HexEffects", out o))
                {
                    // The value must be a List<object>. Each item is a reference string or null,
                    // and ClassCreator.UnPack resolves it against the same packList and objList.
                    var listItems = (List<object>)o;
                    // The list is rebuilt at the packed length, so null entries and order are
                    // kept.
                    obj.HexEffects = new List<HexEffectType>(listItems.Count);
                    foreach (object listItem in listItems)
                    {
                        obj.HexEffects.Add((HexEffectType)ClassCreator.UnPack(listItem, packList, objList));
                    }
                }
                if (dict.TryGetValue("EnvironmentalEffects", out o))
                {
                    // Same steps as HexEffects, using the shared objList so that objects are
                    // shared across both lists.
                    var listItems = (List<object>)o;
                    obj.EnvironmentalEffects = new List<EnviromentalEffectTrigger>(listItems.Count);
                    foreach (object listItem in listItems)
                    {
                        obj.EnvironmentalEffects.Add((EnviromentalEffectTrigger)ClassCreator.UnPack(listItem, packList, objList));
                    }
                }
                 
                // End UnPacking Массивов
                return obj;
            }
            // Reached only for an index at or past packList.Count.
            return null;
        }
        
        /// <summary>
        /// Writes the plain binary form; an existing file is overwritten.
        /// </summary>
        public override void SerializeToBinFile(String fileName)
        {
            // File.WriteAllBytes creates or replaces the file in one call.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Same bytes as SerializeToBinFile, passed through Utils.CompressData first.
        /// </summary>
        public override void SerializeToBinFileZip(String fileName)
        {
            // A reader of this file must decompress it before deserializing, as
            // DeserializeFromBinFileZip does.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Serializes into a fresh buffer and returns its contents; the writer is disposed when the
        /// using block ends.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return gbw.ToArray();
            }
        }
        /// <summary>
        /// Compressed variant of SerializeBin; DeserializeBinZip reads it back.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }
        /// <summary>
        /// Writes the plain binary layout: the class name, then ID, Name_TagID, Description_TagID,
        /// MoveBehaviour as an Int32, Speed and MoveChance, then the two lists. Field order and
        /// types must match DeserializeBin exactly, because nothing in this layout marks where a
        /// field starts or ends.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // When this object is nested in another list, this class name is what the reader
            // passes to ClassCreator.Create to choose the type. DeserializeBin itself starts
            // reading at ID.
            bw.Write("DangerType");
            // Начало объекта
            // Start Сохранение полей
            // Start Сохранение простых полей
            bw.Write(this.ID);
            bw.Write(this.Name_TagID);
            bw.Write(this.Description_TagID);
            // The enum is written as its Int32 value, so renaming members does not affect this
            // format.
            bw.Write((int)this.MoveBehaviour);
            bw.Write(this.Speed);
            bw.Write(this.MoveChance);
            // End Сохранение простых полей
            // Start Сохранение объектных полей
            if (HexEffects == null) bw.Write(-1);//-1-NULL
            else {
                bw.Write(HexEffects.Count);
                for (int i = 0; i < HexEffects.Count; i++) {
                    if (HexEffects[i] == null) bw.Write(-1);//-1-NULL
                    else if (HexEffects[i].Static_ObjectID != 0) {
                        bw.Write(-2);//-2-Static item
                        bw.Write(HexEffects[i].Static_ObjectID);
                    }
                    else {
                        // HashID identifies the item within this writer. The item's body follows
                        // only the first time that hash is seen, and AddToSaveObject records it
                        // before the body is written, so a nested back-reference writes just the
                        // hash.
                        Int32 Hash = HexEffects[i].HashID;//==-1-NULL | >=0-HashID
                        bw.Write(Hash);
                        if (!/*6196089739253320138:*/bw.ContainSavedObject(Hash)) { bw.AddToSaveObject(Hash); HexEffects[i].SerializeBin(bw); }
                    }
                }
            }
             
            // Same encoding as HexEffects. Both lists go through the same writer, so an item's
            // hash seen in the first list is not written out again in the second.
            if (EnvironmentalEffects == null) bw.Write(-1);//-1-NULL
            else {
                bw.Write(EnvironmentalEffects.Count);
                for (int i = 0; i < EnvironmentalEffects.Count; i++) {
                    if (EnvironmentalEffects[i] == null) bw.Write(-1);//-1-NULL
                    else if (EnvironmentalEffects[i].Static_ObjectID != 0) {
                        bw.Write(-2);//-2-Static item
                        bw.Write(EnvironmentalEffects[i].Static_ObjectID);
                    }
                    else {
                        Int32 Hash = EnvironmentalEffects[i].HashID;//==-1-NULL | >=0-HashID
                        bw.Write(Hash);
                        if (!/*11361443429068908146:*/bw.ContainSavedObject(Hash)) { bw.AddToSaveObject(Hash); EnvironmentalEffects[i].SerializeBin(bw); }
                    }
                }
            }
             
            // End Сохранение объектных полей
            // Start Сохранение массивов
            // End Сохранение массивов
            // End Сохранение полей
        }
        /// <summary>
        /// Writes the version-safe binary form to a file, overwriting any existing file.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(String fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        /// <summary>
        /// Compressed version-safe form; DeserializeFromBinFileVersionSafeZip reads it back.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(String fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Returns the version-safe bytes from a fresh buffer, disposed afterwards.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Compresses the version-safe bytes before returning them.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the class name, a field count, then one block per field: two Int32 key hashes, an
        /// Int32 slot that ends up holding the stream position where the field's value ends, and
        /// the value itself. A reader can thus look up a field by either key and skip any field it
        /// does not know by jumping to that position.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("DangerType");
            // The count must match the number of field blocks written below (ID, Name,
            // Description, MoveBehaviour, Speed, MoveChance, HexEffects, EnvironmentalEffects),
            // because the reader loops exactly that many times.
            bw.Write(8);// количество полей
            // Backpatching the end offset: p1 is where the slot sits, the value is written, p2 is
            // the position after it, then the writer seeks back to p1, writes p2 and returns to
            // p2. For example, with the slot at 100 and the value ending at 112, the slot ends up
            // holding 112.
            bw.Write(Utils.GetHash(3854986338613201393, 8));bw.Write(Utils.GetHash("ID","long"));Int32 p1 = bw.Position; bw.Write(p1); bw.Write(this.ID); Int32 p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;
            bw.Write(Utils.GetHash(8034326776488789977, 8));bw.Write(Utils.GetHash("Name","long"));p1 = bw.Position; bw.Write(p1); bw.Write(this.Name_TagID); p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;
            bw.Write(Utils.GetHash(1699941084605888104, 8));bw.Write(Utils.GetHash("Description","long"));p1 = bw.Position; bw.Write(p1); bw.Write(this.Description_TagID); p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;
            // The enum is written as an Int32, just as the ReadField delegate for this key reads
            // it.
            bw.Write(Utils.GetHash(6010186740932113867, 5449369627417568659));bw.Write(Utils.GetHash("MoveBehaviour","eMoveBehaviour"));p1 = bw.Position; bw.Write(p1); bw.Write((int)this.MoveBehaviour); p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;
            bw.Write(Utils.GetHash(3127883056002988775, 1));bw.Write(Utils.GetHash("Speed","int"));p1 = bw.Position; bw.Write(p1); bw.Write(this.Speed); p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;
            bw.Write(Utils.GetHash(7740024642718759137, 1));bw.Write(Utils.GetHash("MoveChance","int"));p1 = bw.Position; bw.Write(p1); bw.Write(this.MoveChance); p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;
            // The list payload uses the same -1/-2/hash encoding as SerializeBin, but nested item
            // bodies are written with SerializeBinVersionSafe so that they carry their own field
            // keys and offsets.
            bw.Write(Utils.GetHash(1090019192360477680, 6854622353033336959));bw.Write(Utils.GetHash("HexEffects","List<HexEffectType>"));p1 = bw.Position; bw.Write(p1);if (HexEffects == null) bw.Write(-1);//-1-NULL
            else {
                bw.Write(HexEffects.Count);
                for (int i = 0; i < HexEffects.Count; i++) {
                    if (HexEffects[i] == null) bw.Write(-1);//-1-NULL
                    else if (HexEffects[i].Static_ObjectID != 0) {
                        bw.Write(-2);//-2-Static item
                        bw.Write(HexEffects[i].Static_ObjectID);
                    }
                    else {
                        Int32 Hash = HexEffects[i].HashID;//==-1-NULL | >=0-HashID
                        bw.Write(Hash);
                        // As in the plain format, the hash is recorded before the body so that
                        // repeated and cyclic references store only the hash.
                        if (!/*6196089739253320138:*/bw.ContainSavedObject(Hash)) { bw.AddToSaveObject(Hash); HexEffects[i].SerializeBinVersionSafe(bw); }
                    }
                }
            }
            // First backpatches the HexEffects end offset, and only then starts the
            // EnvironmentalEffects block, so each list's offset covers only its own payload.
            p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;bw.Write(Utils.GetHash(3435082638216664176, 8997076079168551457));bw.Write(Utils.GetHash("EnvironmentalEffects","List<EnviromentalEffectTrigger>"));p1 = bw.Position; bw.Write(p1);if (EnvironmentalEffects == null) bw.Write(-1);//-1-NULL
            else {
                bw.Write(EnvironmentalEffects.Count);
                for (int i = 0; i < EnvironmentalEffects.Count; i++) {
                    if (EnvironmentalEffects[i] == null) bw.Write(-1);//-1-NULL
                    else if (EnvironmentalEffects[i].Static_ObjectID != 0) {
                        bw.Write(-2);//-2-Static item
                        bw.Write(EnvironmentalEffects[i].Static_ObjectID);
                    }
                    else {
                        Int32 Hash = EnvironmentalEffects[i].HashID;//==-1-NULL | >=0-HashID
                        bw.Write(Hash);
                        // Nested triggers are also written in the version-safe form, matching the
                        // ReadField reader for this key.
                        if (!/*11361443429068908146:*/bw.ContainSavedObject(Hash)) { bw.AddToSaveObject(Hash); EnvironmentalEffects[i].SerializeBinVersionSafe(bw); }
                    }
                }
            }
            // Closes the last field by backpatching its end offset and leaves the writer
            // positioned after it.
            p2 = bw.Position; bw.Position = p1; bw.Write(p2); bw.Position = p2;// End corrected Field
        }
        /// <summary>
        /// A missing file leaves the object unchanged; nothing is read or reset.
        /// </summary>
        public override void DeserializeFromBinFile(String fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Decompresses the file contents before reading them in the plain binary layout.
        /// </summary>
        public override void DeserializeFromBinFileZip(String fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Reads the plain layout from the start of data.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data))
            {
                DeserializeBin(gbr);
            }
        }
        /// <summary>
        /// Decompresses the data, then reads the plain layout.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBin(gbr);
            }
        }

        /// <summary>
        /// Reads the fields in the same order SerializeBin writes them, starting at ID. Any leading
        /// class name must already have been consumed, as ClassCreator.Create does for nested
        /// items.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // TYPE holds each entry's tag and count holds each list's length; both are reused for
            // the second list.
            int TYPE = 0;
            int count = 0;
            // Start Сохранение полей
            // Start Сохранение простых полей
            this.ID = br.ReadInt64();
            this.Name_TagID = br.ReadInt64();
            this.Description_TagID = br.ReadInt64();
            // Any stored integer is cast to the enum without checking it.
            this.MoveBehaviour = (eMoveBehaviour)br.ReadInt32();
            this.Speed = br.ReadInt32();
            this.MoveChance = br.ReadInt32();
            // End Сохранение простых полей
            // Start Сохранение объектных полей
            count = br.ReadInt32(); //List<> count
            // A count of -1 gives a null list, and 0 gives an empty one.
            if (count == -1) HexEffects = null;//-1-NULL
            else {
                HexEffects = new List<HexEffectType>();
                for (int i = 0; i < count; i++) {
                    // Tag values mean the same as in SerializeBin: -1 is null, -2 is a static ID,
                    // anything else is a hash.
                    TYPE = br.ReadInt32();//TYPE: >=0-HashID | -1-NULL | -2-Static item
                    if (TYPE == -1) HexEffects.Add(null);
                    else if (TYPE == -2) {
                        // A static ID that is 0 or not registered becomes a null entry, so the
                        // entries that follow keep their indexes.
                        Int64 StaticID = br.ReadInt64();
                        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                            HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[StaticID]);
                        else //not found item in static enums objects
                            HexEffects.Add(null);
                    }
                    else if (br.ContainReadObject(TYPE)) HexEffects.Add((HexEffectType)br.GetReadObject(TYPE));
                    else {
                        // The body begins with a class name. A type that does not resolve to
                        // HexEffectType adds a null entry.
                        HexEffectType DeserializedObj = ClassCreator.Create(br.ReadString()) as HexEffectType;
                        if(DeserializedObj!=null) {
                            // The instance is registered before its body is read, so a
                            // back-reference in the body returns this instance.
                            br.AddToReadObject(TYPE, DeserializedObj);
                            // Nested items are filled through DeserializeBin, matching the plain
                            // layout that SerializeBin writes for them.
                            DeserializedObj.DeserializeBin(br);
                        }
                        HexEffects.Add(DeserializedObj);
                    }
                }
            }
            // The second list is read right after the first with the same encoding.
            count = br.ReadInt32(); //List<> count
            if (count == -1) EnvironmentalEffects = null;//-1-NULL
            else {
                EnvironmentalEffects = new List<EnviromentalEffectTrigger>();
                for (int i = 0; i < count; i++) {
                    TYPE = br.ReadInt32();//TYPE: >=0-HashID | -1-NULL | -2-Static item
                    if (TYPE == -1) EnvironmentalEffects.Add(null);
                    else if (TYPE == -2) {
                        // An unregistered or zero static ID is kept as a null entry.
                        Int64 StaticID = br.ReadInt64();
                        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                            EnvironmentalEffects.Add((EnviromentalEffectTrigger)ClassCreator.StaticObjects[StaticID]);
                        else //not found item in static enums objects
                            EnvironmentalEffects.Add(null);
                    }
                    else if (br.ContainReadObject(TYPE)) EnvironmentalEffects.Add((EnviromentalEffectTrigger)br.GetReadObject(TYPE));
                    else {
                        // The class name in the body chooses the concrete trigger type; a type
                        // that cannot be cast gives a null entry.
                        EnviromentalEffectTrigger DeserializedObj = ClassCreator.Create(br.ReadString()) as EnviromentalEffectTrigger;
                        if(DeserializedObj!=null) {
                            br.AddToReadObject(TYPE, DeserializedObj);
                            // Read with DeserializeBin, matching SerializeBin for nested triggers.
                            DeserializedObj.DeserializeBin(br);
                        }
                        EnvironmentalEffects.Add(DeserializedObj);
                    }
                }
            }
             
            // End Сохранение объектных полей
            // Start Сохранение массивов
            // End Сохранение массивов
            // End Сохранение полей
        }
        /// <summary>
        /// Creates a new DangerType from plain binary data; the reader is disposed afterwards.
        /// </summary>
        public static DangerType DeserializeObject(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data))
            {
                return DeserializeObject(gbr);
            }
        }
        /// <summary>
        /// The new object goes through the parameterless constructor, so OnObjectCreated fires
        /// before any fields are read.
        /// </summary>
        public static DangerType DeserializeObject(GBufferReader br)
        {
            DangerType tmp = new DangerType();
            tmp.DeserializeBin(br);
            return tmp;
        }
        /// <summary>
        /// Reads as many field blocks as the stream says it holds, whatever their order. Any
        /// exception stops the read, is logged through Error.AddError and makes the result false.
        /// Fields read before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ok = true;
            //Start reading object
            try
            {
                // The field count comes from the stream rather than the 8 this class writes, so
                // data with more or fewer fields can still be read.
                Int32 fields = br.ReadInt32();//количество записанных полей
                for (Int32 n=0; n<fields; n++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception err)
            {
                ok = false;
                Error.AddError(err.Message, "");
            }
            return ok;
        }
        /// <summary>
        /// Reads one field block: two identifiers and the end offset, then the value, through the
        /// matching ReadField delegate.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldName = br.ReadString();
            string fieldType = br.ReadString();
            // This value is the absolute position where the field's value ends, as backpatched by
            // SerializeBinVersionSafe, not a byte length.
            int size     = br.ReadInt32();
            DReadDangerTypeField readField;
            // The first identifier is tried first; a match reads the value and leaves the reader
            // at the end of the field.
            if (ReadField.TryGetValue(fieldName, out readField)) readField(br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID DangerType."
                    +fieldType
                    +" not found. Try load by hashName...", "");
                // If the first identifier is unknown, the second is tried as a key into the same
                // table.
                if (ReadField.TryGetValue(fieldType, out readField)) readField(br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName DangerType."
                        +fieldType
                        +" not found. Goto next field.", "");
                    // Neither identifier matches, so the reader jumps to the stored end position,
                    // skipping the value. For example, a value stored between 100 and 112 with 112
                    // in its slot resumes reading at 112, which is the start of the next field.
                    br.Position = size;
                }
            }
        }
        /// <summary>
        /// Decompresses the file and reads it in the version-safe layout; a missing file leaves the
        /// object unchanged.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(String fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Reads an uncompressed version-safe file, if the file exists.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(String fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Wraps data in a reader; the success flag returned by the reader overload is not passed
        /// on.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(gbr);
            }
        }
        /// <summary>
        /// Decompresses before reading in the version-safe layout.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(gbr);
            }
        }
        /// <summary>
        /// Builds a new object from version-safe data; a failed read still returns the partly
        /// filled object.
        /// </summary>
        public static DangerType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(gbr);
            }
        }
        /// <summary>
        /// The success flag is not checked, so callers get an object even when a field failed to
        /// read.
        /// </summary>
        public static DangerType DeserializeObjectVersionSafe(GBufferReader br)
        {
            DangerType tmp = new DangerType();
            tmp.DeserializeBinVersionSafe(br);
            return tmp;
        }
        /// <summary>
        /// Adds up, in pc, the number of progress steps that Save will report for this object and
        /// everything it reaches. Objects that are neither static nor already in pc.ObjSet recurse
        /// into their own CalcMaxSize, and every other entry counts as one step.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // One step for the object's opening, matched by the MaxValue++ at the end for its
            // closing.
            pc.MaxValue++;
            // Each scalar counts only when it is nonzero, mirroring the conditions in Save;
            // MoveChance counts on every call.
            if (ID != 0) pc.IncMax();
            if (Name_TagID!=0) pc.IncMax();
            if (Description_TagID!=0) pc.IncMax();
            // Start Расчет размера для сериализации простых типов
            if (/*559:*/this.MoveBehaviour != 0) pc.IncMax();
            if (Speed != 0) pc.IncMax();
            pc.IncMax();
             
            // End Расчет размера для сериализации простых типов
            // Start Расчет размера для сериализации строковых типов
            // End Расчет размера для сериализации строковых типов
            // Start Расчет размера для сериализации массивов
            if (HexEffects != null)
            {
                // A non-null list counts two steps up front, one step per entry that is static,
                // repeated or null, and one step after the loop. For example, a list of two null
                // entries adds 2 + 2 + 1 = 5.
                pc.IncMax();
                // Размер поля указывающего на сохраняемый класс (для загрузки)
                pc.IncMax();
                // Размер поля определяющего кол-во элементов
                for (int i = 0; i < HexEffects.Count; i++)
                { 
                    if (HexEffects[i] != null)
                    {
                        // Static entries are counted as one step because Save writes only their
                        // ID.
                        if (HexEffects[i].HexEffectType_ObjectID != 0) pc.IncMax();
                        else if (!pc.ObjSet.Contains(HexEffects[i].GetHashCode()))
                        {
                            // The hash code is added before the recursive call, so a cycle back to
                            // this entry counts as a single step instead of recursing again.
                            pc.ObjSet.Add(HexEffects[i].GetHashCode());
                            HexEffects[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                // Counts the list's closing step.
                pc.IncMax();
            }
            // Same counting as for HexEffects, and the same pc.ObjSet, so an object reachable from
            // both lists is counted in full only once.
            if (EnvironmentalEffects != null)
            {
                pc.IncMax();
                // Размер поля указывающего на сохраняемый класс (для загрузки)
                pc.IncMax();
                // Размер поля определяющего кол-во элементов
                for (int i = 0; i < EnvironmentalEffects.Count; i++)
                { 
                    if (EnvironmentalEffects[i] != null)
                    {
                        // Entries with a nonzero static ID cost one step.
                        if (EnvironmentalEffects[i].EnviromentalEffectTrigger_ObjectID != 0) pc.IncMax();
                        else if (!pc.ObjSet.Contains(EnvironmentalEffects[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(EnvironmentalEffects[i].GetHashCode());
                            // First sighting: the trigger's own fields and lists are counted
                            // recursively.
                            EnvironmentalEffects[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                // Counts the list's closing step.
                pc.IncMax();
            }
             
            // End Расчет размера для сериализации массивов
            pc.MaxValue++;
        }
        /// <summary>
        /// Builds the whole record stream in memory, then writes it to fileName in one call.
        /// </summary>
        public override void Save(String fileName, ProgressCalc prg = null)
        {
            // The progress maximum is computed before any record is written, so progress reporting
            // has its total from the start.
            if (prg!=null) CalcMaxSize(prg);
            byte[] bytes = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root is written under the name "DangerType", with the class ID string as its
                // objID and its hash code as an unsigned decimal string.
                Save(fs, "DangerType", /*10066:*/"6B660B734E061114", (/*2468:*/(uint)GetHashCode()).ToString(), "");
                // The buffer is taken before the saver is disposed.
                bytes = fs.ToArray();
            }
            // Creates or overwrites the file with the buffered bytes.
            File.WriteAllBytes(fileName, bytes);
        }
        /// <summary>
        /// Same records as Save, but the saver is built on the file name and writes there itself.
        /// </summary>
        public override void SaveStr(String fileName, ProgressCalc prg = null)
        {
            if (prg!=null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                // Same root record arguments as Save.
                Save(fs, "DangerType", /*10066:*/"6B660B734E061114", (/*2468:*/(uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an 'O' record for the object, 'P' records for the scalars, an 'O' ... 'E' group
        /// for each non-null list, and a closing 'E' record named objName. Load reads these records
        /// back, matching them by FieldID.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Start Сохранение полей
            if (objID != "") fs.Write(new FSItem(/*8972:*/'O'){Name=objName, FieldType="Class", ClassID="6B660B734E061114"/*10066*/, FieldID=objID/*16647*/, KeyValue=key/*0*/, Hash=objHash/*11032*/});
            else fs.Write(new FSItem(/*8972:*/'O'){Name=objName, KeyValue=key/*0*/, Hash=objHash/*11032*/});
            // Start Сохранение простых полей          
            if (ID != 0) fs.Write(new FSItem(/*1196:*/'P'){Name="ID", FieldType="Long", FieldID="357FA9A67F0609F1"/*57199*/, Value=ID.ToString()/*1F2463355195*/});
            // The scalars are written only when nonzero, and Load keeps the current value for any
            // that are missing.
            if (/*803:*/Name_TagID != 0) fs.Write(new FSItem(/*1196:*/'P'){Name="Name", FieldType="Long", FieldID="6F7FA9A2B20607D9"/*92209*/, Value=Name_TagID.ToString()/*375216*/});
            if (/*804:*/Description_TagID != 0) fs.Write(new FSItem(/*1196:*/'P'){Name="Description", FieldType="Long", FieldID="17976768E706B668"/*53859446*/, Value=Description_TagID.ToString()/*5563D55D0BE8*/});
            // The enum is written by name, together with an enum ClassID that Load checks before
            // it parses the name.
            if (/*3167034990158215329:*/this.MoveBehaviour != 0) fs.Write(new FSItem(/*1196:*/'P'){Name="MoveBehaviour", FieldID="536878FF5F0575CB"/*5886187*/, FieldType="Enum", ClassID="4BA00CCDDC06E593"/*2231871*/, Value=this.MoveBehaviour.ToString()/*3F86F244195*/});
            // Speed is left out when 0.
            if (/*16203512326043131816:*/Speed != 0) fs.Write(new FSItem(/*1196:*/'P'){Name="Speed", FieldType="Int", FieldID="2B68791134057AE7"/*54289*/, Value=Speed.ToString()/*195*/});
            // MoveChance is always written, so a value of 0 is stored and does not load back as
            // the constructor default of 100.
            fs.Write(new FSItem(/*1196:*/'P'){Name="MoveChance", FieldType="Int", FieldID="6B6A1767760578E1", Value=MoveChance.ToString()});
             
            // End Сохранение простых полей
            // Start Сохранение строковых полей
            // End Сохранение строковых полей
            // Start Сохранение полей классовой ссылки или простых массивов
            if (HexEffects != null)
            {
                // Opens the list group. Load checks ListType, FieldType and ClassID on this record
                // before reading the count that follows.
                fs.Write(new FSItem(/*8972:*/'O'){Name="HexEffects", FieldID="0F2086AE270123F0", ListType="List", FieldType="Class", ClassID="5F2082B67601187F", Hash=((uint)HexEffects.GetHashCode()).ToString()});
                // The count record comes right after the opening record, where Load reads it to
                // size the list.
                fs.Write(new FSItem(/*1196:*/'P'){Name="Count", FieldType="Int", Value=HexEffects.Count.ToString()});
                for (int i = 0; i < HexEffects.Count; i++)
                { 
                    if (HexEffects[i] != null)
                    {
                        // A static entry is written as a single 'P' record with its StaticID, and
                        // Load looks it up in ClassCreator.StaticObjects.
                        if (HexEffects[i].HexEffectType_ObjectID != 0) fs.Write(new FSItem(/*8972:*/'P'){Name="HexEffects["+i+"]", StaticID=HexEffects[i].HexEffectType_ObjectID.ToString()});
                        else if (!fs.ObjSet.Contains(HexEffects[i].GetHashCode()))
                        {
                            // The hash is recorded before the nested Save, so a later or cyclic
                            // reference to the same object writes only a 'P' record carrying the
                            // hash.
                            fs.ObjSet.Add(HexEffects[i].GetHashCode());
                            HexEffects[i].Save(fs, "HexEffects["+i+"]", "", ((uint)HexEffects[i].GetHashCode()).ToString(), "");
                        }
                        else fs.Write(new FSItem(/*1196:*/'P'){Name="HexEffects["+i+"]", Hash=((uint)HexEffects[i].GetHashCode()).ToString()});
                    }
                    else fs.Write(new FSItem(/*2482:*/'P'){Name="HexEffects["+i+"]", Value="null"});
                }
                // Closes the group. Load's skip loop stops at this 'E' record because its FieldID
                // matches.
                fs.Write(new FSItem('E'){Name="HexEffects", FieldID="0F2086AE270123F0"});
            }
            // Same record layout as HexEffects. fs.ObjSet is shared, so a trigger already written
            // elsewhere is stored here by hash only.
            if (EnvironmentalEffects != null)
            {
                fs.Write(new FSItem(/*8972:*/'O'){Name="EnvironmentalEffects", FieldID="2FABDD75A9041470", ListType="List", FieldType="Class", ClassID="7CDC090684017A21", Hash=((uint)EnvironmentalEffects.GetHashCode()).ToString()});
                fs.Write(new FSItem(/*1196:*/'P'){Name="Count", FieldType="Int", Value=EnvironmentalEffects.Count.ToString()});
                for (int i = 0; i < EnvironmentalEffects.Count; i++)
                { 
                    if (EnvironmentalEffects[i] != null)
                    {
                        // A static trigger is written as its static ID only.
                        if (EnvironmentalEffects[i].EnviromentalEffectTrigger_ObjectID != 0) fs.Write(new FSItem(/*8972:*/'P'){Name="EnvironmentalEffects["+i+"]", StaticID=EnvironmentalEffects[i].EnviromentalEffectTrigger_ObjectID.ToString()});
                        else if (!fs.ObjSet.Contains(EnvironmentalEffects[i].GetHashCode()))
                        {
                            // Recorded before writing the body, so references from inside the body
                            // are written as hashes.
                            fs.ObjSet.Add(EnvironmentalEffects[i].GetHashCode());
                            EnvironmentalEffects[i].Save(fs, "EnvironmentalEffects["+i+"]", "", ((uint)EnvironmentalEffects[i].GetHashCode()).ToString(), "");
                        }
                        else fs.Write(new FSItem(/*1196:*/'P'){Name="EnvironmentalEffects["+i+"]", Hash=((uint)EnvironmentalEffects[i].GetHashCode()).ToString()});
                    }
                    else fs.Write(new FSItem(/*2482:*/'P'){Name="EnvironmentalEffects["+i+"]", Value="null"});
                }
                // End marker for the trigger list group.
                fs.Write(new FSItem('E'){Name="EnvironmentalEffects", FieldID="2FABDD75A9041470"});
            }
             
            // End Сохранение полей классовой ссылки или простых массивов
            fs.Write(new FSItem('E'){Name=objName, FieldID=objID});
            // End Сохранение полей
        }
        /// <summary>
        /// Reads the whole file into memory and parses its records; a missing file leaves the
        /// object unchanged.
        /// </summary>
        public override void Load(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    // This Load expects the reader to be past the root's opening record, as its
                    // summary states.
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Same as Load(fileName), but the loader reads from the file by name.
        /// </summary>
        public override void LoadStr(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Метод загружает данные из файла отпарсив их по тегам. Предполагается, что объект считан полностью, а чтение идет с поля следующего за началом объекта
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            // Reads records until the end of the file or this object's closing 'E' record. Records
            // with an unknown FieldID fall through the switch and are ignored.
            while (!sr.EndFile)
            {
                FSItem sritem = sr.Read();
                // The first 'E' record at this level ends the object, which is how a nested Load
                // returns control to the list loop that called it.
                if (sritem.Mode == 'E') return;
                // Each case checks that the record's type matches what this class writes. If so,
                // it stores the value; if not, it skips records up to the 'E' with the same
                // FieldID, so a field stored as a nested object of some other type is passed over
                // whole.
                switch (sritem.FieldID)
                {
                    // ID field: a "Long" record is parsed with AsLong; any other record type is
                    // skipped as described above.
                    case "357FA9A67F0609F1": // ID
                        {
                            var item = sritem; 
                            if (item.FieldType == "Long")
                            {
                                // Only an 'E' record with this FieldID ends the case without
                                // assigning.
                                if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
                                ID = item.AsLong();
                            }
                            else if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "357FA9A67F0609F1"))
                            {
                                // Consumes records until this field's end marker, or until the end
                                // of the file if there is none.
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
                                }
                            }
                            break;
                        }
                    // Same handling as ID, for the Name tag ID.
                    case "6F7FA9A2B20607D9": // Name
                        {
                            var item = sritem; 
                            if (item.FieldType == "Long")
                            {
                                if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
                                Name_TagID = item.AsLong();
                            }
                            else if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "6F7FA9A2B20607D9"))
                            {
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
                                }
                            }
                            break;
                        }
                    // Same handling as ID, for the Description tag ID.
                    case "17976768E706B668": // Description
                        {
                            var item = sritem; 
                            if (item.FieldType == "Long")
                            {
                                if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
                                Description_TagID = item.AsLong();
                            }
                            else if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "17976768E706B668"))
                            {
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
                                }
                            }
                            break;
                        }
                    // The enum is accepted only when both FieldType and ClassID match, so an enum
                    // of another type stored under this FieldID is skipped.
                    case "536878FF5F0575CB": // MoveBehaviour
                        {
                            var item = sritem; 
                            if (item.FieldType == "Enum" && item.ClassID == "4BA00CCDDC06E593")
                            {
                                if (item.Mode == 'E' && item.FieldID == "536878FF5F0575CB") break;
                                // An empty value gives None. A name that does not parse makes
                                // TryParse set the enum's zero value.
                                eMoveBehaviour tempEnum = eMoveBehaviour.None; if (!string.IsNullOrEmpty(item.Value)) Enum.TryParse(item.Value, out tempEnum);
                                this.MoveBehaviour = tempEnum;
                            }
                            else if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "536878FF5F0575CB"))
                            {
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "536878FF5F0575CB") break;
                                }
                            }
                            break;
                        }
                    // Speed: an "Int" record is parsed with AsInt.
                    case "2B68791134057AE7": // Speed
                        {
                            var item = sritem; 
                            if (item.FieldType == "Int")
                            {
                                if (item.Mode == 'E' && item.FieldID == "2B68791134057AE7") break;
                                Speed = item.AsInt();
                            }
                            else if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "2B68791134057AE7"))
                            {
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2B68791134057AE7") break;
                                }
                            }
                            break;
                        }
                    // MoveChance: an "Int" record replaces the current value, and if the field is
                    // missing the constructor default of 100 stays.
                    case "6B6A1767760578E1": // MoveChance
                        {
                            var item = sritem; 
                            if (item.FieldType == "Int")
                            {
                                if (item.Mode == 'E' && item.FieldID == "6B6A1767760578E1") break;
                                MoveChance = item.AsInt();
                            }
                            else if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "6B6A1767760578E1"))
                            {
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6B6A1767760578E1") break;
                                }
                            }
                            break;
                        }
                    // Rebuilds the list from its group: the count record, then one record or
                    // nested object per entry, then the end marker.
                    case "0F2086AE270123F0": // HexEffects
                        {
                            var item = sritem;
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5F2082B67601187F")
                            {
                                // The count record follows the opening record directly; a value
                                // that does not parse leaves Length at 0.
                                item = sr.Read();
                                int Length = 0;//count
                                Int32.TryParse(item.Value, out Length);
                                // The list is created full of nulls, so an entry that is null or
                                // cannot be resolved stays null at its index.
                                HexEffects = new List<HexEffectType>(new HexEffectType[Length]);
                                for (int i = 0; i < Length; i++)
                                {
                                    item = sr.Read();
                                    // An early end marker stops the loop and leaves the remaining
                                    // entries null. It also satisfies the skip check below, so no
                                    // records are consumed after it.
                                    if (item.Mode == 'E' && item.FieldID == "0F2086AE270123F0") break;
                                    long StaticID = 0;UInt32 fieldHash = 0;
                                    HexEffectType newObj = null;
                                    // A StaticID of "0" or an empty one is not parsed, so only
                                    // real static references reach the lookup.
                                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out StaticID);
                                    // A registered static object is shared, not copied.
                                    if (StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) newObj = (HexEffectType)ClassCreator.StaticObjects[StaticID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out fieldHash);
                                        // A hash already loaded anywhere in this stream reuses
                                        // that instance, rebuilding the shared references that
                                        // Save wrote.
                                        if (fieldHash!=0 && sr.Exists(fieldHash)) newObj = (HexEffectType)sr.Objects[fieldHash];
                                        else if (item.Mode != 'P') { newObj = new HexEffectType(); if(fieldHash!=0) sr.Objects[fieldHash]=newObj; newObj.Load(sr); }
                                    }
                                    // A 'P' record with an unknown hash, or with the "null" value,
                                    // leaves this entry null.
                                    HexEffects[i] = newObj;
                                }
                            }
                            // After a normal loop the last record read is not this list's end
                            // marker, so records are consumed up to it. The same loop skips a
                            // whole group whose type did not match.
                            if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "0F2086AE270123F0"))
                            {
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "0F2086AE270123F0") break;
                                }
                            }
                            break;
                        }
                    // Same steps as the HexEffects case, with EnviromentalEffectTrigger as the
                    // item type.
                    case "2FABDD75A9041470": // EnvironmentalEffects
                        {
                            var item = sritem;
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "7CDC090684017A21")
                            {
                                item = sr.Read();
                                int Length = 0;//count
                                Int32.TryParse(item.Value, out Length);
                                EnvironmentalEffects = new List<EnviromentalEffectTrigger>(new EnviromentalEffectTrigger[Length]);
                                for (int i = 0; i < Length; i++)
                                {
                                    item = sr.Read();
                                    // An end marker found early stops reading entries and leaves
                                    // the rest null.
                                    if (item.Mode == 'E' && item.FieldID == "2FABDD75A9041470") break;
                                    long StaticID = 0;UInt32 fieldHash = 0;
                                    EnviromentalEffectTrigger newObj = null;
                                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out StaticID);
                                    // Static triggers are taken from the registry by ID.
                                    if (StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) newObj = (EnviromentalEffectTrigger)ClassCreator.StaticObjects[StaticID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out fieldHash);
                                        // An already loaded hash reuses that trigger. Otherwise a
                                        // non-'P' record starts a nested trigger, which is
                                        // registered under its hash before it loads.
                                        if (fieldHash!=0 && sr.Exists(fieldHash)) newObj = (EnviromentalEffectTrigger)sr.Objects[fieldHash];
                                        else if (item.Mode != 'P') { newObj = new EnviromentalEffectTrigger(); if(fieldHash!=0) sr.Objects[fieldHash]=newObj; newObj.Load(sr); }
                                    }
                                    EnvironmentalEffects[i] = newObj;
                                }
                            }
                            // Consumes records up to the list's end marker, just as for
                            // HexEffects.
                            if ((item.Mode != 'E') || (item.Mode == 'E' && item.FieldID != "2FABDD75A9041470"))
                            {
                                while (!sr.EndFile)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "2FABDD75A9041470") break;
                                }
                            }
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// То метод загружает из .dat файлв изменения на объект в режиме Patch
        /// </summary>
        public override void LoadMod(String data)
        {
            // Parses mod text and applies the block named "DangerType" as a patch on this object.
            // The parsed root is freed in the finally block even when the patch throws.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var read = sr.RootObject.ReadObject("DangerType");
                    try
                    {
                        // An empty or missing block leaves the object unchanged.
                        if (read != null && read.Fields != null && read.Fields.Count > 0)
                        {
                            LoadMod(read);
                        }
                    }
                    catch (Exception err)
                    {
                        // Any exception is passed on to the caller after the finally block runs.
                        throw err;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// То метод загружает из .dat файлв изменения на объект в режиме Patch
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Patches only what the mod block contains: each scalar present overwrites its value,
            // and list entries are matched by static ID. A null block changes nothing.
            if (sr == null) return;
            ReadItem obj;
            string txt = "";
            // Scalars missing from the block keep their current values.
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
            // An empty value gives None. A name that does not parse makes TryParse set the enum's
            // zero value.
            if (sr.Exists("MoveBehaviour")) { eMoveBehaviour tempEnum = eMoveBehaviour.None; txt = sr.ReadString("MoveBehaviour"); if (!string.IsNullOrEmpty(txt)) Enum.TryParse(txt, out tempEnum); this.MoveBehaviour = tempEnum; }
            if (sr.Exists("Speed")) Speed = sr.ReadInt32("Speed");
            if (sr.Exists("MoveChance")) MoveChance = sr.ReadInt32("MoveChance");
             
            // Each sub-entry of the HexEffects block is applied by its StaticObjectID. Entries
            // without one, or with 0, are ignored, so the mod cannot add or change non-static
            // effects.
            obj = sr.ReadObject("HexEffects");
            if (obj != null)
            {
                foreach (var subobj in obj.Fields)
                {
                    long StaticObjectID = 0;
                    if (subobj.Value.Exists("StaticObjectID")) StaticObjectID = subobj.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        HexEffectType value = null;
                        // Looks for an existing effect with the same static ID. Every element is
                        // read directly, so the list must be non-null and hold no null entries.
                        foreach(var objOld in HexEffects) if (objOld.Static_ObjectID == StaticObjectID) { value = objOld; break; }
                        if (value != null)
                        {
                            // An effect that matches is patched in place; the list itself is not
                            // changed.
                            value.LoadMod(subobj.Value);
                        }
                        else if (sr.Exists("HexEffects"))
                        {
                            // No match, so a new effect is built from the sub-entry and appended
                            // to the list.
                            value = new HexEffectType();
                            value.LoadMod(subobj.Value);
                            HexEffects.Add(value);
                            if (subobj.Value.Exists("StaticObjectID"))
                            {
                                value.HexEffectType_ObjectID = subobj.Value.ReadInt64("StaticObjectID");
                                // The new effect is registered under its static ID in both
                                // registries, so later lookups by that ID, including in other
                                // objects, find it.
                                ClassCreator.StaticObjects[value.HexEffectType_ObjectID] = value;
                                ClassCreator.AllStaticObjects[value.HexEffectType_ObjectID] = value;
                            }
                        }
                    }
                }
            }

            // Same matching, patching and appending as for HexEffects, applied to the trigger
            // list.
            obj = sr.ReadObject("EnvironmentalEffects");
            if (obj != null)
            {
                foreach (var subobj in obj.Fields)
                {
                    long StaticObjectID = 0;
                    if (subobj.Value.Exists("StaticObjectID")) StaticObjectID = subobj.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        EnviromentalEffectTrigger value = null;
                        // Matching by static ID requires a non-null list without null entries.
                        foreach(var objOld in EnvironmentalEffects) if (objOld.Static_ObjectID == StaticObjectID) { value = objOld; break; }
                        if (value != null)
                        {
                            value.LoadMod(subobj.Value);
                        }
                        else if (sr.Exists("EnvironmentalEffects"))
                        {
                            // An unmatched static ID becomes a new trigger, built from the
                            // sub-entry and appended.
                            value = new EnviromentalEffectTrigger();
                            value.LoadMod(subobj.Value);
                            EnvironmentalEffects.Add(value);
                            if (subobj.Value.Exists("StaticObjectID"))
                            {
                                value.EnviromentalEffectTrigger_ObjectID = subobj.Value.ReadInt64("StaticObjectID");
                                // Registered in both registries so that its static ID resolves to
                                // this new instance.
                                ClassCreator.StaticObjects[value.EnviromentalEffectTrigger_ObjectID] = value;
                                ClassCreator.AllStaticObjects[value.EnviromentalEffectTrigger_ObjectID] = value;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Метод выполняется после загрузки всех .dat файлов и обновления объекта новыми данными
        /// </summary>
        public override void InitMod(String data)
        {
            // Runs InitMod on the "DangerType" block parsed from mod text, freeing the parsed root
            // afterwards whether or not it throws.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var read = sr.RootObject.ReadObject("DangerType");
                    try
                    {
                        // An empty or missing block skips initialisation.
                        if (read != null && read.Fields != null && read.Fields.Count > 0)
                        {
                            InitMod(read);
                        }
                    }
                    catch (Exception err)
                    {
                        // The exception reaches the caller after the finally block runs.
                        throw err;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Метод выполняется после загрузки всех .dat файлов и обновления объекта новыми данными
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // Passes each list sub-entry with a nonzero StaticObjectID on to the element that has
            // the same static ID. Unlike LoadMod, it changes no scalars and adds no elements.
            if (sr == null) return;
            ReadItem obj;

            // Sub-entries of the HexEffects block are matched by static ID, in list order.
            obj = sr.ReadObject("HexEffects");
            if (obj != null)
            {
                foreach (var subobj in obj.Fields)
                {
                    long StaticObjectID = 0;
                    if (subobj.Value.Exists("StaticObjectID")) StaticObjectID = subobj.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        HexEffectType value = null;
                        // Takes the first element whose static ID matches; entries must be
                        // non-null for this comparison.
                        for (var i = 0; i < HexEffects.Count; i++)
                        {
                            var obj1 = HexEffects[i];
                            if (obj1.Static_ObjectID == StaticObjectID)
                            {
                                value = obj1;
                                break;
                            }
                        }
                        if (value != null)
                        {
                            // A static ID with no matching element is ignored.
                            value.InitMod(subobj.Value);
                        }
                    }
                }
            }
             
            // Same matching for triggers; an unmatched ID is ignored.
            obj = sr.ReadObject("EnvironmentalEffects");
            if (obj != null)
            {
                foreach (var subobj in obj.Fields)
                {
                    long StaticObjectID = 0;
                    if (subobj.Value.Exists("StaticObjectID")) StaticObjectID = subobj.Value.ReadInt64("StaticObjectID");
                    if (StaticObjectID != 0)
                    {
                        EnviromentalEffectTrigger value = null;
                        // Linear search, stopping at the first element with the same static ID.
                        for (var i = 0; i < EnvironmentalEffects.Count; i++)
                        {
                            var obj1 = EnvironmentalEffects[i];
                            if (obj1.Static_ObjectID == StaticObjectID)
                            {
                                value = obj1;
                                break;
                            }
                        }
                        if (value != null)
                        {
                            // Only a matched trigger gets its InitMod call.
                            value.InitMod(subobj.Value);
                        }
                    }
                }
            }
             
        }
        
        /// <summary>
        /// Сериализует данные объекта в строку для .dat файлов.
        /// Применяется для редакторов
        /// </summary>
        public override String Serialize(string tag_name)
        {
            // Writes this object as a text block and returns the text; an empty tag_name becomes
            // "DangerType".
            if (tag_name == "") tag_name = "DangerType";
            using (GStringWriter sw = new GStringWriter()) {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Сериализует данные объекта в объект для .dat файлов.
        /// Применяется для редакторов
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            // Writes a named block holding ClassID, the scalars and the two list groups.
            // Deserialize reads it back and ignores the block if ClassID differs.
            if (tag_name == "") tag_name = "DangerType";
            // With a null writer the block goes into a fresh writer that the caller never sees.
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this constant with the value it reads, and fills the object
            // only when they match.
            sw.WriteField("ClassID", /*17727862703185591660:*/7738885599540941076);
            // ID and both tag IDs are written even when they are 0.
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            // Start Сериализация простых полей
            if (/*8221607233815059099:*/this.MoveBehaviour != 0) sw.WriteField("MoveBehaviour", this.MoveBehaviour.ToString());
            // Speed and MoveChance are written here even when 0, unlike in Pack and Save.
            sw.WriteField("Speed", Speed);
            sw.WriteField("MoveChance", MoveChance);
             
            // End Сериализация простых полей
            // Start Сериализация массивов
            if (HexEffects != null)
            {
                // The list group begins with Count, then per-entry fields named after the entry's
                // index, such as "HexEffects[2].ObjectID" or "HexEffects[2].Hash".
                sw.WriteObject("HexEffects");
                sw.WriteField("Count", HexEffects.Count);
                for (var i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] != null)
                    {
                        // Static effects are written as their ID only and are resolved on read
                        // through ClassCreator.StaticObjects.
                        if (HexEffects[i].HexEffectType_ObjectID != 0) 
                            sw.WriteField("HexEffects["+i+"].ObjectID", HexEffects[i].HexEffectType_ObjectID);
                        else
                        {
                            // The hash field is always written. The nested body follows only the
                            // first time the hash appears in this writer, so shared effects appear
                            // once and are reused by hash on read.
                            sw.WriteField("HexEffects["+i+"].Hash", HexEffects[i].GetHashCode());
                            if (!sw.ObjSet.Contains(HexEffects[i].GetHashCode()))
                            {
                                HexEffects[i].Serialize(sw, "HexEffects["+i+"]");
                                // The hash is added after the body is written.
                                sw.ObjSet.Add(HexEffects[i].GetHashCode());
                            }
                        }
                    }
                }
                // Null entries write no fields, and Deserialize leaves their slots null.
                sw.WriteEndObject("HexEffects");
            }
            if (EnvironmentalEffects != null)
            {
                // Same layout as HexEffects, sharing sw.ObjSet with it.
                sw.WriteObject("EnvironmentalEffects");
                sw.WriteField("Count", EnvironmentalEffects.Count);
                for (var i = 0; i < EnvironmentalEffects.Count; i++)
                {
                    if (EnvironmentalEffects[i] != null)
                    {
                        if (EnvironmentalEffects[i].EnviromentalEffectTrigger_ObjectID != 0) 
                            sw.WriteField("EnvironmentalEffects["+i+"].ObjectID", EnvironmentalEffects[i].EnviromentalEffectTrigger_ObjectID);
                        else
                        {
                            // The hash field comes first, and then the body, but only when this
                            // trigger has not been written yet.
                            sw.WriteField("EnvironmentalEffects["+i+"].Hash", EnvironmentalEffects[i].GetHashCode());
                            if (!sw.ObjSet.Contains(EnvironmentalEffects[i].GetHashCode()))
                            {
                                EnvironmentalEffects[i].Serialize(sw, "EnvironmentalEffects["+i+"]");
                                sw.ObjSet.Add(EnvironmentalEffects[i].GetHashCode());
                            }
                        }
                    }
                }
                // Closes the trigger list group.
                sw.WriteEndObject("EnvironmentalEffects");
            }
             
            // End Сериализация массивов
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Десериализует из строки
        /// Применяется для редакторов
        /// </summary>
        /// <param name="tag_name">Имя именнованного блока для чтения</param>
        public static DangerType Deserialize(String data, string tag_name, bool isStatic = false)
        {
            // Parses text and returns a new DangerType from the named block, or null when the
            // block is missing or has no fields.
            if (tag_name == "") tag_name = "DangerType";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem read = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (read != null && read.Fields != null && read.Fields.Count > 0)
                        {
                            DangerType temp = new DangerType();
                            // With a different ClassID the object is still returned, but left at
                            // its constructor defaults.
                            if (read.ReadInt64("ClassID") == /*17727862703185591660:*/7738885599540941076) temp.Deserialize(read, isStatic);
                            return temp;
                        }
                    }
                    catch (Exception err)
                    {
                        // The exception reaches the caller after the parsed root is freed.
                        throw err;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            // Reached when the text has no root or the named block is missing or empty.
            return null;
        }
        /// <summary>
        /// Десериализует данные из объекта
        /// Применяется для редакторов
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // The lists are reset first, so a null block produces an object with empty lists, not
            // null ones.
            HexEffects = new List<HexEffectType>();
            EnvironmentalEffects = new List<EnviromentalEffectTrigger>();
            if (sr != null)
            {
                int HashID = 0;long StaticID = 0;ReadItem objField = null;
                // Registers this object as a static one only when isStatic is set and the block
                // has StaticObjectID. An ID that is already in AllStaticObjects keeps its earlier
                // owner.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    DangerType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (DangerType_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(DangerType_ObjectID)) ClassCreator.AllStaticObjects[DangerType_ObjectID] = this;
                }
                 
                // Start Десериализация простых полей
                this.ID = sr.ReadInt64("ID");
                this.Name_TagID = sr.ReadInt64("Name");
                this.Description_TagID = sr.ReadInt64("Description");
                eMoveBehaviour tempEnum = eMoveBehaviour.None;
                string txt = sr.ReadString("MoveBehaviour");
                // A missing or empty name gives None. A name that does not parse makes TryParse
                // set the enum's zero value.
                if (!string.IsNullOrEmpty(txt)) Enum.TryParse(txt, out tempEnum);
                this.MoveBehaviour = tempEnum;
                 
                this.Speed = sr.ReadInt32("Speed");
                this.MoveChance = sr.ReadInt32("MoveChance");
                 
                // End Десериализация простых полей
                // Start Десериализация массивов
                objField = sr.ReadObject("HexEffects");
                if (objField != null)
                {
                    int Length = objField.ReadInt32("Count");
                    // The list is presized with nulls to Count, so entries that are missing or
                    // cannot be resolved stay null at their index.
                    HexEffects = new List<HexEffectType>(new HexEffectType[Length]);
                    for (int i = 0; i < Length; i++)
                    {
                        // A static reference that is not registered leaves the slot null.
                        if (objField.Exists("HexEffects["+i+"].ObjectID"))
                        {
                            StaticID = objField.ReadInt64("HexEffects["+i+"].ObjectID");
                            if (StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) 
                                HexEffects[i] = (HexEffectType)ClassCreator.StaticObjects[StaticID];
                        }
                        else if (objField.Exists("HexEffects["+i+"]") || objField.Exists("HexEffects["+i+"].Hash"))
                        {
                            // A hash already read through this StringReader reuses that instance,
                            // which restores effects that Serialize shared by hash.
                            HashID = objField.ReadInt32("HexEffects["+i+"].Hash");
                            if (HashID!=0 && objField.StringReader.Exists(HashID))
                                HexEffects[i] = (HexEffectType)objField.StringReader.Objects[HashID];
                            else
                            {
                                // A new effect is filled from the nested block and only then
                                // registered under its hash, and a hash of 0 is not registered.
                                HexEffects[i] = new HexEffectType();
                                ReadItem objTemp = objField.ReadObject("HexEffects["+i+"]");
                                HexEffects[i].Deserialize(objTemp, isStatic);
                                if (HashID != 0) objField.StringReader.Objects[HashID] = HexEffects[i];
                            }
                        }
                    }
                }
                // Same steps as for HexEffects, applied to the trigger list.
                objField = sr.ReadObject("EnvironmentalEffects");
                if (objField != null)
                {
                    int Length = objField.ReadInt32("Count");
                    // Presized with nulls to the stored Count.
                    EnvironmentalEffects = new List<EnviromentalEffectTrigger>(new EnviromentalEffectTrigger[Length]);
                    for (int i = 0; i < Length; i++)
                    {
                        if (objField.Exists("EnvironmentalEffects["+i+"].ObjectID"))
                        {
                            // A trigger referenced by static ID is shared from the registry, or
                            // left null if that ID is not registered.
                            StaticID = objField.ReadInt64("EnvironmentalEffects["+i+"].ObjectID");
                            if (StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) 
                                EnvironmentalEffects[i] = (EnviromentalEffectTrigger)ClassCreator.StaticObjects[StaticID];
                        }
                        else if (objField.Exists("EnvironmentalEffects["+i+"]") || objField.Exists("EnvironmentalEffects["+i+"].Hash"))
                        {
                            // The hash key is read when either the nested block or its hash field
                            // is present.
                            HashID = objField.ReadInt32("EnvironmentalEffects["+i+"].Hash");
                            if (HashID!=0 && objField.StringReader.Exists(HashID))
                                EnvironmentalEffects[i] = (EnviromentalEffectTrigger)objField.StringReader.Objects[HashID];
                            else
                            {
                                // A new trigger is read from its nested block and registered under
                                // its nonzero hash for the entries that follow.
                                EnvironmentalEffects[i] = new EnviromentalEffectTrigger();
                                ReadItem objTemp = objField.ReadObject("EnvironmentalEffects["+i+"]");
                                EnvironmentalEffects[i].Deserialize(objTemp, isStatic);
                                if (HashID != 0) objField.StringReader.Objects[HashID] = EnvironmentalEffects[i];
                            }
                        }
                    }
                }
                 
                // End Десериализация массивов
            }
        }
    }
}
