/*
 * MoodScheme is an Asset that holds a list of TraitValue entries (MoodStates) and maps an integer
 * mood value to one of those entries through the shared Dictionary.MoodRanges table. The copy
 * constructor, CopyFrom and the three Clone methods share entries registered in
 * ClassCreator.StaticObjects and duplicate the rest. Pack/UnPack flatten an object graph into a
 * list of dictionaries, using Pack_ID and Pack_Num to mark objects already written in the current
 * pass. The plain binary, version-safe binary, FileStringSaver/Loader and GStringWriter/Reader
 * formats each store ID, Name_TagID, Description_TagID and the list. They write static entries by
 * ID, repeated entries as a hash reference and all other entries in full, and each reader reads
 * back in exactly the order its writer used.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using LogicEngine;

namespace LogicEngine
{
    /// <summary>
    /// Алиас MoodScheme
    /// </summary>
    public class MoodScheme : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Событие создания объекта
        /// </summary>
        public static Action<MoodScheme> OnObjectCreated;

        /// <summary>
        /// Pack_Num
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Pack_ID
        /// </summary>
        public long Pack_ID;

        /// <summary>
        /// Статический ID объекта
        /// </summary>
        public long MoodScheme_ObjectID;

        /// <summary>
        /// Трейты
        /// </summary>
        public List<TraitValue> MoodStates = new List<TraitValue>();

        /// <summary>
        /// Обновляет информацию у Трейтов
        /// </summary>
        public void UpdateMoodTraits()
        {
            // Every entry must be non-null and carry a MoodTrait, or the cast or dereference
            // throws. Each trait gets a back-reference to this scheme, and its Level is the
            // absolute value of the entry's Value, so both -3 and 3 give level 3.
            foreach (var item in MoodStates)
            {
                ((MoodTrait)item.Trait).MoodScheme = this;
                ((MoodTrait)item.Trait).Level = System.Math.Abs(item.Value);
            }
        }
        /// <summary>
        /// вычислить и вернуть Трейт
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Trait GetMoodTrait(int value)
        {
            // Delegates to GetMoodRange, so the same index arithmetic, fallback on no match and
            // out-of-range exceptions apply here.
            return GetMoodRange(value).MoodTrait;
        }

        /// <summary>
        /// Вернуть индекс Трейта
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int GetMoodIndex(int value)
        {
            // Returns the list index that GetMoodRange settled on, not the index stored in the
            // matched range, because it includes the centring offset.
            return GetMoodRange(value).Index;
        }

        /// <summary>
        /// Вычислить и вернуть диапазон Трейта
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public MoodTraitRange GetMoodRange(int value)
        {
            // The base offset into MoodStates, which the matched range's Index is added to.
            int index = 0;
            var resulRange = new MoodTraitRange();
            // Only a list of exactly CONST.MOOD_STATES entries is centred. For example, if that
            // constant were 7, the base would be 3 by integer division, and a range with Index 2
            // would select entry 5. With any other count the base stays 0 and the range Index is
            // used directly.
            if (MoodStates.Count == CONST.MOOD_STATES)
            {
                index = CONST.MOOD_STATES / 2;
            }

            // Bounds are inclusive on both ends, and the first range that contains value wins, so
            // the order of Dictionary.MoodRanges decides overlaps. If no range matches, index
            // stays at the base and resulRange keeps its default contents.
            foreach (var range in Dictionary.MoodRanges)
            {
                if (value >= range.Min && value <= range.Max)
                {
                    // The result is a new MoodTraitRange built from the match. Setting MoodTrait
                    // on it below therefore changes this new object and not the entry held in
                    // Dictionary.MoodRanges.
                    resulRange = new MoodTraitRange(range);
                    // This is the only place the range shifts the index. With no match, the centre
                    // entry is used for a centred list and entry 0 otherwise.
                    index += range.Index;
                    break;
                }
            }

            // An index outside the list, including any index into an empty list, makes the List
            // indexer throw ArgumentOutOfRangeException. A null slot makes the .Trait access
            // throw.
            var moodTrait = MoodStates[index].Trait;
            resulRange.MoodTrait = moodTrait;
            return resulRange;
        }

        #region public override Methods
        /// <summary>
        /// Получить Имя объекта редактирования
        /// </summary>
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Вернуть статический ID.
        /// Статический объект не создается при загрузке.
        /// </summary>
        public override long Static_ObjectID
        {
            // MoodScheme_ObjectID is only set by Deserialize(ReadItem, true). Pack checks this
            // value to decide whether to emit a bare reference instead of the object's contents.
            get { return MoodScheme_ObjectID; }         //Чтобы в каждом объекте можно было бы определить, является ли объект статическим
        }
        #endregion
 
    #region public side Methods
        
        #region public constructor

        //удалять запрещено, API
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public MoodScheme()
        {
            // Subscribers see the object before any field is filled. UnPack, DeserializeObject,
            // DeserializeObjectVersionSafe and Deserialize(string) all create objects through this
            // constructor. The copy constructor does not chain to it, so clones do not raise the
            // event.
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
 
        }
        #endregion

        #region public override Add fields in list for treeview
        /// <summary>
        /// Добавляет все поля  в список для отображения в TreeView
        /// </summary>
        /// <param name="list">IList список полей</param>
        ///<param name="goInDeep">Бежать вглубь</param>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // The base list is always filled shallowly (false), whatever the caller passed,
            // whereas GetAbilityFieldList below forwards goInDeep.
            base.GetFieldList(list, false);
        }
        /// <summary>
        /// Добавляет все поля (способности) в список для отображения в TreeView
        /// </summary>
        /// <param name="list">IList список полей</param>
        ///<param name="goInDeep">Зайти вглубь</param>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes the caller's goInDeep through unchanged.
            base.GetAbilityFieldList(list, goInDeep);

        }
        #endregion


        ///<summary>
        ///Деструктор, нужен только для особых случаев
        ///</summary>
        ~MoodScheme()
        {
        }

        #region public Copy Methods

        ///<summary>
        ///Полностью копирует все параметры из переданного объекта, переносит информацию о нем в текущий объект полностью за исключением УНИКАЛЬНЫХ ИДЕНТИФИКАТОРОВ 
        ///</summary>
        /// <param name="obj">Объект откуда копируем</param>
        public void CopyFrom(MoodScheme obj)
        {
            // A null source leaves this object untouched.
            if (obj == null)
            {
                return;
            }
            // The ID is kept; Name_TagID and Description_TagID are taken over.
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;

            // The list is copied like in the copy constructor: static entries are shared, others
            // get their own TraitValue copy.
            MoodStates = obj.MoodStates == null ? null : obj.MoodStates.Select(s => (s == null || ClassCreator.StaticObjects.ContainsKey(s.Static_ObjectID)) ? s : new TraitValue(s)).ToList();

        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        /// <param name="obj">копируемый объект</param>
        public MoodScheme(MoodScheme obj)
        {
            // On a null source the new object keeps the empty list from the field initializer and
            // no fresh ID is assigned.
            if (obj == null)
            {
                return;
            }
            // Unlike CopyFrom, which keeps the current ID, a copy always gets a new unique ID from
            // Uin.NewUIN, so the clone and its source are distinct assets.
            ID = Uin.NewUIN; //generator new unique
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;

            // A null source list stays null rather than becoming empty. The binary writers keep
            // that distinction, writing -1 for null and 0 for an empty list.
            if (obj.MoodStates != null)
            {
                MoodStates = new List<TraitValue>();
                for (int i = 0; i < obj.MoodStates.Count; i++)
                {
                    if (obj.MoodStates[i] != null)
                    {
                        // Entries whose Static_ObjectID is registered as static are shared by
                        // reference. All other entries get their own TraitValue, so editing the
                        // clone's value leaves the source unchanged.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.MoodStates[i].Static_ObjectID))
                        {
                            MoodStates.Add(obj.MoodStates[i]);
                        }
                        else
                        {
                            MoodStates.Add(new TraitValue(obj.MoodStates[i]));
                        }
                    }
                    else
                    {
                        // Null slots are kept in place so that positions, which GetMoodRange
                        // indexes into, line up with the source.
                        MoodStates.Add(null);
                    }
                }
            }
            else
            {
                MoodStates = null;
            }
        }

        ///<summary>
        ///Чистит информацию в объекте
        ///</summary>
        public override void Clear()
        {
            // The list is emptied in place, so any other holder of the same list instance also
            // sees it empty. A null list is skipped before the base state is cleared.
            if (MoodStates != null)
            {
                MoodStates.Clear();
            }
            base.Clear();
        }

        /// <summary>
        /// Создает копию текущего объекта
        /// </summary>
        /// <returns></returns>
        public MoodScheme Clone()
        {
            // Clone, CloneObject and CloneParent all go through the copy constructor: new ID,
            // shared static entries, copied others. They differ only in the type they return.
            return new MoodScheme(this);
        }
        /// <summary>
        /// Создает копию текущего объекта
        /// </summary>
        /// <returns></returns>
        public object CloneObject()
        {
            // Same copy as Clone, typed as object.
            return new MoodScheme(this);
        }
        /// <summary>
        /// Создает копию текущего объекта
        /// </summary>
        /// <returns></returns>
        public Asset CloneParent()
        {
            // Same copy as Clone, typed as Asset.
            return new MoodScheme(this);
        }


        #endregion
       
       #region public Packing Methods
        /// <summary>
        /// Упаковывает текущий объект во временный список объектов
        /// </summary>
        /// <returns></returns>
        public override List<Dictionary<string, object>> PackObject()
        {
            // Each call uses a new pass ID so that Pack, which compares Pack_ID with it, treats
            // objects marked by earlier passes as not yet written.
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            // UnPackObject starts reading from slot 0, so this root is expected to be the first
            // item added to the fresh list.
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Упаковывает текущий объект в конкретный пакет
        /// </summary>
        /// <param name="packList">список для упаковки</param>
        /// <param name="packID">ID по которуму идет распоковка</param>
        /// <returns></returns>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            // Every return value is a reference string of the form "MoodScheme#n", where n is a
            // slot number or a static ID.
            string headerType = this.GetType().Name;
            // Registered static objects are never written out. Only their static ID goes into the
            // reference, and UnPack resolves it from ClassCreator.StaticObjects.
            if ((Static_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)))
            {
                return headerType + "#" + Static_ObjectID;
            }
            //проверка на распаковку
            if (Pack_ID == packID)
            {
                // Already written in this pass, so only a reference to its earlier slot is
                // returned. This also ends cycles in the object graph.
                return headerType + "#" + Pack_Num;
            }
            //если предмет отсутствует то добавляем его
            Dictionary<string, object> packItem = new Dictionary<string, object>();
            // Global.AddItem places the new dictionary into packList and returns the slot number
            // that references and UnPack use.
            int num = Global.AddItem(packList, packItem);
            // The pass mark is set before the children are packed. A child that refers back to
            // this object then hits the check above and gets a reference instead of causing
            // infinite recursion.
            this.Pack_ID = packID;
            this.Pack_Num = num;
            packItem["Pack_Num"] = num;
            packItem["ID"] = ID.ToString();
            // The presence test is on Name and Description, but the stored values are the tag IDs,
            // which UnPack reads back into Name_TagID and Description_TagID. A key that is left
            // out keeps its default when unpacked.
            if (Name != null) packItem["Name"] = Name_TagID.ToString();
            if (Description != null) packItem["Description"] = Description_TagID.ToString();
            
            // A null list writes no key. UnPack then leaves the unpacked object's list as the
            // empty one from the field initializer.
            if (MoodStates != null)
            {
                List<object> MoodStatesList = new List<object>();
                foreach (var item in MoodStates)
                {
                    // Each entry must be non-null here. Its Pack returns a reference string, which
                    // ClassCreator.UnPack later resolves.
                    MoodStatesList.Add(item.Pack(packList, packID));
                }
                packItem["MoodStates"] = MoodStatesList;
            }

            // A reference to the slot that was just filled.
            return headerType + "#" + num;
        }
        /// <summary>
        /// Распаковывает упакованный объект
        /// </summary>
        /// <param name="packList">список для распаковки</param>
        /// <returns></returns>
        public static MoodScheme UnPackObject(List<Dictionary<string, object>> packList)
        {
            // A null list, an empty list or a null first item all give null.
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                // Maps slot numbers to objects already built. It is shared through the whole
                // recursive unpack so that repeated references resolve to one instance.
                Dictionary<int, object> objList = new Dictionary<int, object>();

                // Unpacking starts at slot 0, where PackObject put the root.
                return (MoodScheme)UnPack(packList, 0, objList);

            }
            return null;
        }

        /// <summary>
        /// Распаковывает упакованный объект
        /// </summary>
        /// <param name="packList">список для распаковки</param>
        /// <param name="id">ID объекта для распаковки</param>
        /// <param name="objList">список всех ранее распакованных объектов при вызове рекурсии</param>
        /// <returns></returns>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            //если статический элемент
            if ((id >> 32) != 0)
            {
                // A value with any of the upper 32 bits set is treated as a static object ID, and
                // slot numbers fit in the lower 32 bits. For example, 5 means slot 5. An
                // unregistered static ID falls through and returns null.
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                // Truncates to the slot number used as the key in objList and as the index into
                // packList.
                int id_num = (int)id;
                object pitem;
                //если элемент распаковывался уже ранее то возвращаем его
                if (objList.TryGetValue(id_num, out pitem))
                {
                    // Returns the instance built earlier for this slot, keeping shared references
                    // shared.
                    return pitem;
                }
                else
                {
                    // A slot past the end of packList yields null.
                    if (id_num < packList.Count)
                    {
                        Dictionary<string, object> packItem = packList[id_num];

                        MoodScheme res = new MoodScheme();
                        // The object is registered before its fields are read. A nested reference
                        // back to this slot, reached through ClassCreator.UnPack, then returns
                        // this same instance.
                        objList[id_num] = res; //запоминаем что данный объект был обработан и что именно мы получили в итоге

                        // Every key is optional. Convert accepts both boxed numbers and numeric
                        // strings, which matters because Pack stores ID and the tag IDs as
                        // strings.
                        if (packItem.TryGetValue("Pack_Num", out pitem)) res.Pack_Num = Convert.ToInt32(pitem);
                        if (packItem.TryGetValue("ID", out pitem)) res.ID = Convert.ToInt64(pitem);
                        if (packItem.TryGetValue("Name", out pitem)) res.Name_TagID = Convert.ToInt64(pitem);
                        if (packItem.TryGetValue("Description", out pitem)) res.Description_TagID = Convert.ToInt64(pitem);
                        if (packItem.TryGetValue("MoodStates", out pitem))
                        {
                            // The value must be the List<object> of reference strings that Pack
                            // wrote, or this cast throws.
                            List<object> MoodStatesList = (List<object>)pitem;
                            res.MoodStates = new List<TraitValue>(MoodStatesList.Count);
                            {
                                foreach (var item in MoodStatesList)
                                {
                                    // Each reference string is resolved by ClassCreator.UnPack
                                    // with the same packList and objList, so entries already
                                    // unpacked are reused.
                                    res.MoodStates.Add((TraitValue)ClassCreator.UnPack(item, packList, objList));
                                }
                            }
                        }

                        return res;
                    }
                }
            }
            // Reached for an unregistered static ID or an out-of-range slot.
            return null;
        }

        #endregion

        #endregion

        #region public sealed override Binary str Methods

        #region public sealed override Save/Load from BinaryStr file Methods
        /// <summary>
        /// Сохраняет объект в бинарном формате в файл
        /// </summary>
        /// <param name="fileName">имя файла для сохранения</param>
        public override void SerializeToBinFile(string fileName)
        {
            // The bytes start with the type-name string, which DeserializeFromBinFile skips when
            // reading back.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Сохраняет объект в бинарном формате в файл
        /// </summary>
        /// <param name="fileName">имя файла для сохранения</param>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compressed with Utils.CompressData and read back by DeserializeFromBinFileZip, which
            // decompresses first.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Сохраняет объект в бинарном формате в байтовый массив
        /// </summary>
        public override byte[] SerializeBin()
        {
            // A new writer for each call means its saved-object set starts empty, so every shared
            // entry is written in full once per output.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return (bw.ToArray());
            }
        }
        /// <summary>
        /// Сохраняет объект в бинарном формате в байтовый массив со сжатием
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // The same bytes as SerializeBin, compressed with Utils.CompressData.
                // DeserializeBinZip undoes this.
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Запись данных в буфер, специальная функция для целей CopyPaste
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            //Сохраняем тип объекта, для правильной работы CopyPaste и проверки данных
            bw.Write("MoodScheme");
            // After the type name, the layout is three longs (ID, Name_TagID, Description_TagID),
            // then an int count or -1 for a null list, then one int marker per entry.
            // DeserializeBin(GBufferReader) reads these in exactly this order, so reordering
            // either side corrupts every later value.
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            if (MoodStates != null)
            {
                bw.Write(MoodStates.Count);
                for (int i = 0; i < MoodStates.Count; i++)
                {
                    if (MoodStates[i] != null)
                    {
                        // Entries with a static ID are written as the -2 marker plus that ID. The
                        // reader looks the ID up in ClassCreator.StaticObjects instead of reading
                        // a body.
                        if (MoodStates[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(MoodStates[i].Static_ObjectID);
                        }
                        else
                        {
                            // The entry's HashID is both the marker written here and the key for
                            // repeats. A later entry with the same HashID writes only the hash,
                            // and the reader maps it back to the instance it already read.
                            int hash = MoodStates[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                // The hash is registered before the body is written, so any nested
                                // reference back to this entry is written as a hash only.
                                bw.AddToSaveObject(hash);
                                // Element bodies use the plain binary layout here, and
                                // DeserializeBin reads them back with DeserializeBin after
                                // reading a type-name string.
                                MoodStates[i].SerializeBin(bw);
                            }
                        }
                    }
                    else
                    {
                        // -1 marks a null entry, and the reader adds null at the same position.
                        bw.Write(-1);
                    }
                }
            }
            else
            {
                // -1 in the count position marks a null list, and the reader sets MoodStates to
                // null.
                bw.Write(-1);
            }
        }

        #endregion

        #region public sealed override Version Safe Save/Load from BinaryStr file Methods
        /// <summary>
        /// Сохраняет объект в бинарном формате в файл
        /// </summary>
        /// <param name="fileName">имя файла для сохранения</param>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the version-safe layout, including its leading type-name string, which
            // DeserializeFromBinFileVersionSafe skips.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        /// <summary>
        /// Сохраняет объект в бинарном формате в файл
        /// </summary>
        /// <param name="fileName">имя файла для сохранения</param>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Compressed counterpart, read by DeserializeFromBinFileVersionSafeZip.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Сохраняет объект в бинарном формате в байтовый массив
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            // A new writer per call, so shared entries are written in full once in this output.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return (bw.ToArray());
            }
        }
        /// <summary>
        /// Сохраняет объект в бинарном формате в байтовый массив со сжатием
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
        /// Запись данных в буфер, специальная функция для целей CopyPaste, с записью хеша и сохранением смещения
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            //Сохраняем тип класса, для правильной работы CopyPaste и проверки данных
            bw.Write("MoodScheme");       //@    ClassName
            
            //Начало объекта
            bw.Write(4);  //count members - @

            //Сохраняем поле ID
            bw.Write(Utils.GetHash(3854986338613201393, 8));    //@  Хеш поля MoodScheme.ID
            // Each field record is a field identifier, a name-and-type identifier, an int end
            // offset and then the data. The count written above must equal the number of records.
            // The reader tries the first identifier, falls back to the second, and jumps to the
            // end offset if neither is known.
            bw.Write(Utils.GetHash("ID", "long"));   //@  Хеш имени и типа поля
            // Remembers where the offset placeholder goes so it can be overwritten once the data
            // length is known.
            int pos = bw.Position; //Получаем текущую позицию
            // A placeholder value that is overwritten three steps later.
            bw.Write(pos); //@  Смещение на следующее поле
            bw.Write(ID);  //@  Запись данных
            // This is an absolute position, not a length. For example, if the placeholder sits at
            // 100 and takes four bytes, an eight-byte ID ends at 112, and 112 is what gets stored
            // at 100.
            Int32 posDelta = bw.Position; //Получаем смещение для элемента
            // Back-patches the placeholder, then returns to the end so the next record follows the
            // data.
            bw.Position = pos; //Возвращаемся назад
            bw.Write(posDelta); //@  Смещение на следующее поле
            bw.Position = posDelta; //Идем дальше

            //Сохраняем поле Name
            bw.Write(Utils.GetHash(8034326776488789977, 8));    //@  Хеш поля MoodScheme.Name
            bw.Write(Utils.GetHash("Name", "long"));   //@  Хеш имени и типа поля
            pos = bw.Position; //Получаем текущую позицию
            bw.Write(pos); //@  Смещение на следующее поле
            // Stores the tag number Name_TagID under the name "Name", as the other formats do.
            bw.Write(Name_TagID);  //@  Запись данных
            posDelta = bw.Position; //Получаем смещение для элемента
            bw.Position = pos; //Возвращаемся назад
            bw.Write(posDelta); //@  Смещение на следующее поле
            bw.Position = posDelta; //Идем дальше

            //Сохраняем поле Description
            bw.Write(Utils.GetHash(1699941084605888104, 8));    //@  Хеш поля MoodScheme.Description
            bw.Write(Utils.GetHash("Description", "long"));   //@  Хеш имени и типа поля
            pos = bw.Position; //Получаем текущую позицию
            bw.Write(pos); //@  Смещение на следующее поле
            // Stores Description_TagID under the name "Description".
            bw.Write(Description_TagID);  //@  Запись данных
            posDelta = bw.Position; //Получаем смещение для элемента
            bw.Position = pos; //Возвращаемся назад
            bw.Write(posDelta); //@  Смещение на следующее поле
            bw.Position = posDelta; //Идем дальше

            //Сохраняем поле MoodStates
            bw.Write(Utils.GetHash(6739156000135366705, 543667851006063233));    //@  Хеш поля MoodScheme.MoodStates
            // The list record uses the same envelope. Its body matches SerializeBin's list
            // encoding, except that new entries are written with SerializeBinVersionSafe.
            bw.Write(Utils.GetHash("MoodStates", "List<TraitValue>"));   //@  Хеш имени и типа поля
            pos = bw.Position; //Получаем текущую позицию
            bw.Write(pos); //@  Смещение на следующее поле
            if (MoodStates != null)
            {
                bw.Write(MoodStates.Count);  //@ Количество элементов
                for (int i = 0; i < MoodStates.Count; i++)
                {
                    if (MoodStates[i] != null)
                    {
                        if (MoodStates[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(MoodStates[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = MoodStates[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // The nested body is in the version-safe layout, so the MoodStates
                                // handler in ReadField reads it with DeserializeBinVersionSafe.
                                MoodStates[i].SerializeBinVersionSafe(bw);  //@ Данные объекта
                            }
                        }
                    }
                    else
                    {
                        bw.Write(-1); //Значение null
                    }
                }
            }
            else
            {
                bw.Write(-1); //Значение null
            }
            // The end offset covers the whole list, nested bodies included, so skipping an unknown
            // record jumps past all of them.
            posDelta = bw.Position; //Получаем смещение для элемента
            bw.Position = pos; //Возвращаемся назад
            bw.Write(posDelta); //@  Смещение на следующее поле
            bw.Position = posDelta; //Идем дальше
        }

        #endregion

        #region public sealed override Deserialize from BinaryStr methods

        /// <summary>
        /// Десереализует объект из бинарного файла
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is silently ignored and the object stays unchanged.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }


        /// <summary>
        /// Десереализует объект из бинарного zip файла
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The file is decompressed first, then handled like the uncompressed form.
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }


        /// <summary>
        /// Десереализует объект из бинарного массива
        /// </summary>
        /// <param name="data">массив байт</param>
        public override void DeserializeBin(byte[] data)
        {
            // The reader starts at offset 0 of the given bytes.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // Skips the type-name string that SerializeBin writes first. Its value is not
                // checked.
                br.ReadString();
                DeserializeBin(br);
            }
        }


        /// <summary>
        /// Десереализует объект из бинарного массива
        /// </summary>
        /// <param name="data">массив байт</param>
        public override void DeserializeBinZip(byte[] data)
        {
            // Decompresses, then skips the type name the same way as the uncompressed overload.
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }


        /// <summary>
        /// Десереализует объект из бинарного буфера
        /// </summary>
        /// <param name="br">буфер для чтения</param>
        public override void DeserializeBin(GBufferReader br)
        {
            //Читаем содержимое объекта
            int cid = 0;

            // The int written after the three longs: -1 for null, otherwise the entry count.
            Int32 listLength = 0;
            // Must follow SerializeBin's order exactly, because every value is read positionally
            // with no field identifiers.
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
            listLength = br.ReadInt32();
            // -1 means the list was null. A count of 0 gives an empty list.
            if (listLength == -1)
            {
                MoodStates = null;
            }
            else
            {
                MoodStates = new List<TraitValue>();
                for (int i = 0; i < listLength; i++)
                {
                    // Per-entry marker: -1 null, -2 static ID, anything else the hash of an object
                    // that is inline or already read.
                    cid = br.ReadInt32();
                    if (cid == -1)
                    {
                        MoodStates.Add(null);
                    }
                    else if (cid == -2)
                    {
                        // An unregistered or zero static ID adds null, which keeps the positions
                        // of later entries unchanged.
                        long guid = br.ReadInt64();
                        if ((guid != 0) && (ClassCreator.StaticObjects.ContainsKey(guid)))
                        {
                            TraitValue loadItem = (TraitValue)ClassCreator.StaticObjects[guid];
                            MoodStates.Add(loadItem);
                        }
                        else
                        {
                            MoodStates.Add(null);    
                        }
                    }
                    else
                    {
                        // A hash seen earlier in this buffer resolves to the instance already
                        // read, so entries that were shared when written come back shared.
                        if (br.ContainReadObject(cid))
                        {
                            MoodStates.Add((TraitValue)br.GetReadObject(cid));
                        }
                        else
                        {
                            // A new hash is followed by a type-name string, which
                            // ClassCreator.Create turns into an instance. If that is not a
                            // TraitValue, the slot holds null.
                            TraitValue loadItem = ClassCreator.Create(br.ReadString()) as TraitValue;
                            if (loadItem != null)
                            {
                                // Registered before its body is read, so nested references to the
                                // same hash resolve to this instance.
                                br.AddToReadObject(cid, loadItem);
                                loadItem.DeserializeBin(br);
                            }
                            MoodStates.Add(loadItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Десереализует объект из бинарного массива
        /// </summary>
        /// <param name="data">массив байт</param>
        public static MoodScheme DeserializeObject(byte[] data)
        {
            // Skips the type-name string before reading the fields.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Десереализует объект из бинарного массива
        /// </summary>
        /// <param name="br">входящий массив байт</param>
        public static MoodScheme DeserializeObject(GBufferReader br)
        {
            // Built through the event-raising constructor, then filled from the buffer.
            MoodScheme item = new MoodScheme();
            item.DeserializeBin(br);
            return item;
        }

        #endregion

        #region public sealed override Deserialize from Binary Version Safe methods
        /// <summary>
        /// Десериализация объекта из бинарного вида с учетом сохранения смещений, бинарный прототип должен соответствовать этой функциональной спецификаци.
        /// Любое различие не позволит корректно загрузить объект.
        /// </summary>
        /// <param name="br">Буффер для чтения</param>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns false if any record throws. The exception message is logged, and fields
            // applied before the failure stay applied.
            bool result = true;
            try
            {
                // The record count that SerializeBinVersionSafe wrote before the first field.
                Int32 count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // Each call consumes exactly one record, either by its handler or by jumping
                    // to the record's end offset.
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, ""); //Внутренняя функция лога ошибок, кидает сообщение о найденной ошибке и если возможно строку этой ошибки
            }
            return result;
        }
        //Внутренняя функция чтения объекта 
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Reads the two identifiers and the absolute end offset that close out the record
            // envelope.
            string fieldName = br.ReadString();
            string hashName = br.ReadString();
            Int32 offset = br.ReadInt32();
            // ReadField holds each handler under both identifiers, so a record with either one
            // still reaches the correct field.
            if (ReadField.ContainsKey(fieldName))
            {
                ReadField[fieldName](br, this);
            }
            else
            {
                // This message is logged whenever the first identifier is unknown, even if the
                // fallback lookup then succeeds.
                Error.AddError("DeserializeBinVersionSafe: " + "HashID " + "MoodScheme." + hashName + " not found. Try load by hashName...", ""); //Внутренняя функция лога ошибок, кидает сообщение о найденной ошибке и если возможно строку этой ошибки
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: " + "HashName " + "MoodScheme." + hashName + " not found. Goto next field.", ""); //Внутренняя функция лога ошибок, кидает сообщение о найденной ошибке и если возможно строку этой ошибки
                    // Skips the unknown field's data. This works only because the writer
                    // back-patched the end offset.
                    br.Position = offset; //Переходим к следующему полю данных
                }

            }
        }
        //Заполняемый список название поля - действие
        static Dictionary<string, DReadMoodSchemeField> ReadField = new Dictionary<string, DReadMoodSchemeField>();
        /// <summary>
        /// Handlers receive the reader positioned at the start of the field data, plus the object
        /// to fill.
        /// </summary>
        private delegate void DReadMoodSchemeField(GBufferReader br, MoodScheme obj);

        /// <summary>
        /// Fills ReadField once per type before it is first used. Each chained assignment registers
        /// the same handler under both keys for its field.
        /// </summary>
        static MoodScheme()
        {
            // ID: one long. The Name and Description handlers below also read a single long each.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) =>  
            {  
                obj.ID = br.ReadInt64();  
                return;  
            };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) =>  
            {  
                obj.Name_TagID = br.ReadInt64();  
                return;  
            };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) =>  
            {  
                obj.Description_TagID = br.ReadInt64();  
                return;  
            };
            // MoodStates: same marker scheme as DeserializeBin, but new entries are read with
            // DeserializeBinVersionSafe to match what the version-safe writer produced.
            ReadField[Utils.GetHash("MoodStates", "List<TraitValue>")] = ReadField[Utils.GetHash(6739156000135366705, 543667851006063233)] = (br, obj) =>  
            {  
                int cid = 0;  
                Int32 listLength3 = 0;  
                listLength3 = br.ReadInt32();  
                if (listLength3 == -1)  
                {  
                    obj.MoodStates = null;  
                }  
                else  
                {  
                    obj.MoodStates = new List<TraitValue>();  
                    for (int index3 = 0; index3 < listLength3; index3++)  
                   {  
                        // The marker is -1 for null, -2 for a static ID, or otherwise a hash.
                        cid = br.ReadInt32();  
                        if (cid == -1)  
                        {  
                            obj.MoodStates.Add(null);  
                        }  
                        else if (cid == -2)  
                        {  
                            long guid1 = br.ReadInt64();  
                            if ((guid1 != 0) && (ClassCreator.StaticObjects.ContainsKey(guid1)))  
                            {  
                                obj.MoodStates.Add((TraitValue)ClassCreator.StaticObjects[guid1]);  
                            }  
                            else  
                            {  
                                obj.MoodStates.Add(null);  
                            }  
                        }  
                        else  
                        {  
                            // Reuses an entry already read under this hash, keeping shared entries
                            // shared.
                            if (br.ContainReadObject(cid))  
                            {  
                                obj.MoodStates.Add((TraitValue)br.GetReadObject(cid));  
                            }  
                            else  
                            {  
                                TraitValue loadItem1 = ClassCreator.Create(br.ReadString()) as TraitValue;  
                                if (loadItem1 != null)  
                                {  
                                    // Registered before the body is read so nested back-references
                                    // resolve. If Create gives no TraitValue, null is added.
                                    br.AddToReadObject(cid, loadItem1);  
                                    loadItem1.DeserializeBinVersionSafe(br);  
                                }  
                                obj.MoodStates.Add(loadItem1);  
                            }  
                        }  
                    }  
                }  
                return;  
            };
        }

        #endregion

        #region public sealed override ZIP

        /// <summary>
        /// Десереализует объект из бинарного zip файла
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // Decompresses, then uses the byte-array overload, which skips the type name.
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Десереализует объект из бинарного файла
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            // A missing file is ignored.
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Десереализует объект из бинарного массива
        /// </summary>
        /// <param name="data">массив байт</param>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            // Skips the leading type-name string, then reads the count and the records.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }


        /// <summary>
        /// Десереализует объект из бинарного zip массива
        /// </summary>
        /// <param name="data">массив байт</param>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses, skips the type name, then reads the records.
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десереализует объект из бинарного массива
        /// </summary>
        /// <param name="data">массив байт</param>
        public static MoodScheme DeserializeObjectVersionSafe(byte[] data)
        {
            // Skips the type name, then builds a new object from the records.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Десереализует объект из бинарного массива
        /// </summary>
        /// <param name="br">входящий массив байт</param>
        public static MoodScheme DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The bool result from DeserializeBinVersionSafe is dropped, so a partly read object
            // is still returned.
            MoodScheme item = new MoodScheme();
            item.DeserializeBinVersionSafe(br);
            return item;
        }
        #endregion


        #endregion

        /// <summary>
        /// Adds to the progress maximum one step per item that Save(FileStringSaver...) will write,
        /// so the two must change together. For example, a nonzero ID and Name, a zero Description
        /// and a list with one static and one null entry give 9 steps: header, ID, Name, list
        /// opener, Count, two entries, list end and object end.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) 
        {
            pc.MaxValue++;
            if (ID != 0) pc.IncMax(1);
            if (Name_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            if (MoodStates != null) 
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < MoodStates.Count; i++)
                {
                    if (MoodStates[i] != null)
                    {
                        // Static entries, counted by TraitValue_ObjectID as Save does, take one
                        // step.
                        if (MoodStates[i].TraitValue_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(MoodStates[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(MoodStates[i].GetHashCode());
                            MoodStates[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }

                }
                // The list's closing item.
                pc.IncMax(1);
            } 
            pc.MaxValue++;
        }

        /// <summary>
        /// Progress is sized before writing when a ProgressCalc is given. The whole object is built
        /// in memory, then written to the file in one call.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null) 
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] res = null;
            using(FileStringSaver fs = new FileStringSaver(prg)) 
            {
                // The root uses a fixed class ID as its objID, and Load skips that header because
                // no case matches it.
                Save(fs, "MoodScheme", "058649CDF10266B2", ((uint)GetHashCode()).ToString());
                res = fs.ToArray();
            }
            File.WriteAllBytes(fileName, res);
        }

        /// <summary>
        /// The saver is built around the file name, so no byte array is produced here.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null) 
        {
            if (prg != null) CalcMaxSize(prg);
            using(FileStringSaver fs = new FileStringSaver(fileName, prg)) 
            {
                Save(fs, "MoodScheme", "058649CDF10266B2", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Items are 'O' (open), 'P' (property) and 'E' (end). Zero-valued long fields are left
        /// out, so loading into an existing object leaves those fields as they were.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") 
        {
            // A nested call passes an empty objID and gets a bare header without class or field
            // IDs.
            if (objID != "") fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "058649CDF10266B2", FieldID = objID, KeyValue = key, Hash = objHash});
            else fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
            // Load switches on these fixed FieldID strings, not on the names, so a changed FieldID
            // makes earlier files unreadable for that field.
            if (ID != 0) fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
            if (Name_TagID != 0) fs.Write(new FSItem('P'){Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
            if (Description_TagID != 0) fs.Write(new FSItem('P'){Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
            if (MoodStates != null) 
            {
                // Load accepts the list only when ListType, FieldType and ClassID match these
                // values.
                fs.Write(new FSItem('O'){Name = "MoodStates", FieldID = "5D864AAD3202C831", ListType = "List", FieldType = "Class", ClassID = "078B7F07AF043281", Hash = ((uint)MoodStates.GetHashCode()).ToString()});
                // The Count item must come right after the list opener, because Load reads it
                // next.
                fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = MoodStates.Count.ToString()});
                for (int i = 0; i < MoodStates.Count; i++)
                {
                    if (MoodStates[i] != null)
                    {
                        if (MoodStates[i].TraitValue_ObjectID != 0)
                        {
                            // Static entries are written as a StaticID reference, which Load
                            // resolves from ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P'){Name = "MoodStates[" + i + "]", StaticID = MoodStates[i].TraitValue_ObjectID.ToString()});
                        }
                        else if (!fs.ObjSet.Contains(MoodStates[i].GetHashCode()))
                        {
                            // The hash is recorded before the body is saved, so a later appearance
                            // of the same entry becomes a hash reference.
                            fs.ObjSet.Add(MoodStates[i].GetHashCode());
                            MoodStates[i].Save(fs, "MoodStates[" + i + "]", "", ((uint)MoodStates[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            // A repeat is written as a bare property carrying the hash, and Load
                            // maps it to the object read first.
                            fs.Write(new FSItem('P'){Name = "MoodStates[" + i + "]", Hash = ((uint)MoodStates[i].GetHashCode()).ToString()});
                        }
                    }
                    else
                    {
                        // On load this property has no StaticID or Hash and its mode is 'P', so
                        // the slot stays null.
                        fs.Write(new FSItem('P'){Name = "MoodStates[" + i + "]", Value = "null"});
                    }

                }
                // Ends the list with the list's FieldID, which the skip loops in Load stop on.
                fs.Write(new FSItem('E'){Name = "MoodStates", FieldID = "5D864AAD3202C831"});
            } 
            // The closing item that makes Load(FileStringLoader) return.
            fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
        }

        /// <summary>
        /// A missing file is ignored and the object stays unchanged.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null) 
        {
            if (File.Exists(fileName)) 
            {
                // The whole file is read into memory and then parsed.
                using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// The loader is built around the file name instead of a byte array, and a missing file is
        /// ignored.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null) 
        {
            if (File.Exists(fileName)) 
            {
                using(FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads items until the end of input or the first 'E' at this level. Nested lists are
        /// consumed inside their case, and any FieldID with no case, such as the root header, is
        /// skipped.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fs = sr.Read();
                // The 'E' that ends this object. A nested TraitValue.Load returns the same way at
                // its own end item.
                if (fs.Mode == 'E') return;
                switch (fs.FieldID)
                {
                    case "357FA9A67F0609F1":
                    {
                        FSItem fs0 = fs;
                        // A "Long" property is assigned directly. Any other item under this
                        // FieldID is skipped through to its matching 'E'.
                        if (fs.FieldType == "Long")
                        {
                            if (fs0.Mode == 'E' && fs0.FieldID == "357FA9A67F0609F1") continue;
                            ID = fs0.AsLong();
                            continue;
                        }
                        // Skips the contents of an unexpected object-typed item until its own 'E'
                        // or the end of input, so the outer loop resumes after it.
                        if (fs0.Mode != 'E' || (fs0.Mode == 'E' && fs0.FieldID != "357FA9A67F0609F1")) while (true)
                        {
                            fs0 = sr.Read();
                            if (fs0.Mode == 'E' && fs0.FieldID == "357FA9A67F0609F1") break;
                            else if (sr.EndFile) break;
                        }
                        continue;
                    }
                    case "6F7FA9A2B20607D9":
                    {
                        FSItem fs0 = fs;
                        // The same pattern as ID, applied to Name_TagID.
                        if (fs.FieldType == "Long")
                        {
                            if (fs0.Mode == 'E' && fs0.FieldID == "6F7FA9A2B20607D9") continue;
                            Name_TagID = fs0.AsLong();
                            continue;
                        }
                        if (fs0.Mode != 'E' || (fs0.Mode == 'E' && fs0.FieldID != "6F7FA9A2B20607D9")) while (true)
                        {
                            fs0 = sr.Read();
                            if (fs0.Mode == 'E' && fs0.FieldID == "6F7FA9A2B20607D9") break;
                            else if (sr.EndFile) break;
                        }
                        continue;
                    }
                    case "17976768E706B668":
                    {
                        FSItem fs0 = fs;
                        // The same pattern as ID, applied to Description_TagID.
                        if (fs.FieldType == "Long")
                        {
                            if (fs0.Mode == 'E' && fs0.FieldID == "17976768E706B668") continue;
                            Description_TagID = fs0.AsLong();
                            continue;
                        }
                        if (fs0.Mode != 'E' || (fs0.Mode == 'E' && fs0.FieldID != "17976768E706B668")) while (true)
                        {
                            fs0 = sr.Read();
                            if (fs0.Mode == 'E' && fs0.FieldID == "17976768E706B668") break;
                            else if (sr.EndFile) break;
                        }
                        continue;
                    }
                    case "5D864AAD3202C831":
                    {
                        FSItem fs0 = fs;
                        // Only a list opener that matches the writer's ListType, FieldType and
                        // ClassID is parsed, and anything else is skipped.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "078B7F07AF043281")
                        {
                            // Reads the Count item. A count that fails to parse gives 0 and an
                            // empty list. The list is pre-filled with nulls so any unfilled slot
                            // stays null.
                            fs0 = sr.Read(); Int32 listLength3 = 0;Int32.TryParse(fs0.Value, out listLength3); MoodStates = new List<TraitValue>(new TraitValue[listLength3]); for (int index3 = 0; index3 < listLength3; index3++) 
                            {
                                fs0 = sr.Read();
                                // An early list end stops the loop, and the skip below is then not
                                // entered because fs0 is already that end.
                                if (fs0.Mode == 'E' && fs0.FieldID == "5D864AAD3202C831") break;
                                long guid2 = 0;
                                uint hash3 = 0;
                                TraitValue loadItem2 = null;
                                // An empty StaticID or "0" leaves guid2 at 0, which skips the
                                // static lookup.
                                if (!String.IsNullOrEmpty(fs0.StaticID) && fs0.StaticID != "0") Int64.TryParse(fs0.StaticID, out guid2);
                                if ((guid2 != 0) && (ClassCreator.StaticObjects.ContainsKey(guid2))) 
                                {
                                    loadItem2 = (TraitValue)ClassCreator.StaticObjects[guid2];
                                }
                                else 
                                {
                                    if (!String.IsNullOrEmpty(fs0.Hash) && fs0.Hash != "0") UInt32.TryParse(fs0.Hash, out hash3);
                                    // A hash already seen in this load resolves to the earlier
                                    // instance.
                                    if (hash3 != 0 && sr.Exists(hash3)) 
                                    {
                                        loadItem2 = (TraitValue)sr.Objects[hash3];
                                    }
                                    else if (fs0.Mode != 'P') 
                                    {
                                        // An 'O' item starts an inline body. The new entry is
                                        // registered under its hash before loading, so references
                                        // inside it resolve, and its Load consumes everything up
                                        // to its own 'E'.
                                        loadItem2 = new TraitValue();
                                        if (hash3 != 0) sr.Objects[hash3] = loadItem2;
                                        loadItem2.Load(sr);
                                    }
                                }
                                // A 'P' item that is neither a known static nor a known hash, such
                                // as a written "null", leaves the slot null.
                                MoodStates[index3] = loadItem2;
                            }
                        }
                        // After a full list, fs0 is the last entry rather than the list's 'E', so
                        // this reads forward to the 'E' before the outer loop continues.
                        if (fs0.Mode != 'E' || (fs0.Mode == 'E' && fs0.FieldID != "5D864AAD3202C831")) while (true)
                        {
                            fs0 = sr.Read();
                            if (fs0.Mode == 'E' && fs0.FieldID == "5D864AAD3202C831") break;
                            else if (sr.EndFile) break;
                        }
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a "MoodScheme" object in the text and applies it as an overlay only if it has
        /// fields. The reader's root is freed even when applying it throws.
        /// </summary>
        public override void LoadMod(string data) 
        {
            using (GStringReader gr = new GStringReader(data))
            {
                if(gr.RootObject != null)
                {
                    ReadItem root = gr.RootObject.ReadObject("MoodScheme");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            LoadMod(root);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gr.RootObject.Free();
                    }

                }
            }
        }

        /// <summary>
        /// An overlay: only keys that are present overwrite the long fields, and list changes are
        /// matched by static ID.
        /// </summary>
        public override void LoadMod(ReadItem sr) 
        {
            if(sr == null) return;
	        
	        ReadItem element = null;
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
	        // A missing MoodStates object leaves the list unchanged.
	        element = sr.ReadObject("MoodStates");
	        if(element != null) 
	        {
                foreach(var kvp in element.Fields)
                {
                    long guid = 0;
                    // List items without a nonzero StaticObjectID are ignored entirely.
                    if(kvp.Value.Exists("StaticObjectID")) guid = kvp.Value.ReadInt64("StaticObjectID");
                    if(guid != 0)
                    {
                        TraitValue item = null;
                        // A linear search. The first entry whose Static_ObjectID matches gets the
                        // overlay.
                        foreach(var it in MoodStates) 
		                {
                            if(it.Static_ObjectID == guid) { item = it; break; }
                        }
                        if (item != null) 
		                {
                            item.LoadMod(kvp.Value);
                        } 
		                else if(sr.Exists("MoodStates")) 
		                {
                            // An unmatched static ID appends a new entry, built from the overlay
                            // data, at the end of the list.
                            item = new TraitValue();
                            item.LoadMod(kvp.Value);
                            MoodStates.Add(item);
                            if(kvp.Value.Exists("StaticObjectID")) 
		                    {
                                // Registered in both static tables, so later static-ID lookups,
                                // such as those done by the readers above, find this same
                                // instance.
                                item.TraitValue_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
					            ClassCreator.StaticObjects[item.TraitValue_ObjectID] = item;
					            ClassCreator.AllStaticObjects[item.TraitValue_ObjectID] = item;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same wrapper as LoadMod(string), but it applies InitMod to the root.
        /// </summary>
        public override void InitMod(string data) 
        {
            using (GStringReader gr = new GStringReader(data))
            {
                if(gr.RootObject != null)
                {
                    ReadItem root = gr.RootObject.ReadObject("MoodScheme");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            InitMod(root);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gr.RootObject.Free();
                    }

                }
            }
        }

        /// <summary>
        /// Unlike LoadMod, this leaves ID, Name and Description alone and never adds entries. It
        /// only forwards data to existing entries that have a matching static ID.
        /// </summary>
        public override void InitMod(ReadItem sr) 
        {
            if(sr == null) return;
	        
	        ReadItem element = null;
	        element = sr.ReadObject("MoodStates");
	        if(element != null) 
	        {
                foreach(var kvp in element.Fields)
                {
                    long guid = 0;
                    if(kvp.Value.Exists("StaticObjectID")) guid = kvp.Value.ReadInt64("StaticObjectID");
                    if(guid != 0)
                    {
                        TraitValue item = null;
                        foreach(var it in MoodStates) 
		                {
                            if(it.Static_ObjectID == guid) { item = it; break; }
                        }
                        // Static IDs with no matching entry are ignored.
                        if (item != null) item.InitMod(kvp.Value);
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag defaults to "MoodScheme". A new writer means its ObjSet starts empty for
        /// this output.
        /// </summary>
        public override string Serialize(string tag_name) 
        {
            if(tag_name == "") tag_name = "MoodScheme";
            using(GStringWriter gw = new GStringWriter())
            {
                Serialize(gw, tag_name);
                return gw.ToString();
            }
        }

        /// <summary>
        /// A null writer is replaced by a new one before writing.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name) 
        {
            if(tag_name == "") tag_name = "MoodScheme";
            if(sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize(string) fills the object only when this ClassID value is read back
            // unchanged.
            sw.WriteField("ClassID", 398086765929457330);
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
	        // A null list writes no MoodStates object, and Deserialize(ReadItem) then keeps the
	        // empty list it starts with.
	        if (MoodStates != null) 
	        {
                sw.WriteObject("MoodStates");
                sw.WriteField("Count", MoodStates.Count);
                for (int i = 0; i < MoodStates.Count; i++)
                {
                    // Null entries write nothing. The reader's pre-filled list leaves that index
                    // null.
                    if (MoodStates[i] != null) 
	                {
                        // Static entries write only their ObjectID, which the reader resolves
                        // through ClassCreator.StaticObjects.
                        if (MoodStates[i].TraitValue_ObjectID != 0 ) 
		                {
                            sw.WriteField("MoodStates[" + i + "].ObjectID", MoodStates[i].TraitValue_ObjectID);
                        } 
		                else 
		                {
                            // The hash is always written. The body follows only the first time
                            // that hash appears in this writer, so repeats resolve to one instance
                            // when read.
                            sw.WriteField("MoodStates[" + i + "].Hash", MoodStates[i].GetHashCode());
                            if (!sw.ObjSet.Contains(MoodStates[i].GetHashCode())) 
		                    {
                                MoodStates[i].Serialize(sw, "MoodStates[" + i + "]");
                                sw.ObjSet.Add(MoodStates[i].GetHashCode());
                            }
                        }
                    }
                }
                // Closes the list object that was opened above.
                sw.WriteEndObject("MoodStates");
            }
            sw.WriteEndObject(tag_name);
        }


        ///<summary>
        /// Заполнение текущего объекта из буфера содержащего текст
        ///</summary>
        ///<param name="data">Входящий набор данных</param>
        ///<param name="tag_name">Имя корневого объекта, если пусто - используется по умолчанию "MoodScheme"</param>
        ///<param name="isStatic">Выполнять добавление в статические объекты при чтении</param>
        public static MoodScheme Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // An empty tag name selects the default root "MoodScheme".
            if(tag_name == "") tag_name = "MoodScheme";
            using (GStringReader gr = new GStringReader(data))
            {
                if(gr.RootObject != null)
                {
                    ReadItem root = gr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // A root that is missing or has no fields falls through to return null.
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            MoodScheme res = new MoodScheme();
                            // With a different ClassID, an empty MoodScheme is returned instead of
                            // null.
                            if (root.ReadInt64("ClassID") == 398086765929457330) 
	                        {
                                res.Deserialize(root, isStatic);
                            }
                            return res;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The parsed root is freed whether reading succeeds or throws.
                        gr.RootObject.Free();
                    }

                }
            }
	        // Reached when there is no root object or the root has no fields.
	        return null;
        }

        ///<summary>
        /// Десериализация объекта из generic списка
        ///</summary>
        ///<param name="sr">Структура описывающая объект</param>
        ///<param name="isStatic">Выполнять добавление в статические объекты при чтении</param>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {   
	        // The list is reset first, so even a null sr leaves an empty list instead of the
	        // previous contents.
	        MoodStates = new List<TraitValue>();        
            if(sr != null)
	        {
                Int32 hash = 0;
                long guid = 0;
                ReadItem element = null;
                // Static registration only happens when isStatic is true. If another object is
                // already registered under that ID in AllStaticObjects, it stays there, and
                // nothing is added to StaticObjects here.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    MoodScheme_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (MoodScheme_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MoodScheme_ObjectID)) ClassCreator.AllStaticObjects[MoodScheme_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
	            element = sr.ReadObject("MoodStates");
	            if (element != null) 
	            {
                    // The list is pre-filled with Count nulls, so indexes with no matching keys
                    // stay null.
                    Int32 count = element.ReadInt32("Count");
		            MoodStates = new List<TraitValue>(new TraitValue[count]);
                    for(int i = 0; i < count; i++)
                    {
                        // A static reference. An unknown or zero ID leaves the slot null.
                        if(element.Exists("MoodStates[" + i + "].ObjectID"))
	                    {
                            guid = element.ReadInt64("MoodStates[" + i + "].ObjectID");
                            if (guid != 0 && ClassCreator.StaticObjects.ContainsKey(guid)) 
	                        {
                                MoodStates[i] = (TraitValue)ClassCreator.StaticObjects[guid];
                            }
                        }
                        else if (element.Exists("MoodStates[" + i + "]") || element.Exists("MoodStates[" + i + "].Hash")) 
		                {
                            // If this reader already holds an object for the hash, for example
                            // from an earlier body in the same text, that instance is reused so
                            // shared entries stay shared.
                            hash = element.ReadInt32("MoodStates[" + i + "].Hash");
                            if (hash != 0 && element.StringReader.Exists(hash))            
		                    {
                                MoodStates[i] = (TraitValue)element.StringReader.Objects[hash];
                            }
                            else
                            {
                                // Otherwise the entry is built from its nested object, with
                                // isStatic passed down.
                                MoodStates[i] = new TraitValue();
                                ReadItem element2 = element.ReadObject("MoodStates[" + i + "]");
                                MoodStates[i].Deserialize(element2, isStatic);
                                // A zero hash is never registered, so only nonzero hashes can be
                                // reused later.
                                if (hash != 0)
                                {
                                    element.StringReader.Objects[hash] = MoodStates[i];
                                }
                            }
                        }
                    }
                }

            }
        }
    }

}
