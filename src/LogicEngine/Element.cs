/*
 * Defines Element, an Asset that holds three long values (ID, Name_TagID, Description_TagID) and
 * can move them through five paired formats: a dictionary-based pack list, a fixed-order binary
 * stream, a tagged version-safe binary stream, an FSItem line format and a
 * GStringWriter/GStringReader object format. In each pair the writer and reader must agree on
 * field order and keys. For example, SerializeBin writes a type-name string and then three longs,
 * and DeserializeBin(byte[]) skips that string before reading the longs back. The static ReadField
 * table, filled once by the static constructor, maps hash keys to reader delegates so version-safe
 * loading can find a field by key rather than by position. Objects registered in ClassCreator are
 * shared by ID: Pack writes a reference to them instead of their data, and UnPack resolves such a
 * reference back to the registered instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public class Element : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Static hook that the parameterless constructor calls with the new instance, before any
        /// caller sets fields. The copy constructor chains only to the implicit base(), so clones
        /// do not raise it.
        /// </summary>
        static public Action<Element> OnObjectCreated;
        /// <summary>
        /// Идентификатор буфера
        /// /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Идентрификатор упаковки
        /// /// </summary>
        public long Pack_ID;

        /// <summary>
        /// Backing value of Static_ObjectID. It is set only by Deserialize when isStatic is true. A
        /// nonzero value that is registered in ClassCreator.StaticObjects makes Pack emit a
        /// reference rather than data.
        /// </summary>
        public long Element_ObjectID;
        /// <summary>
        /// Reads one field's value from the reader into the given object. ReadField looks these
        /// delegates up by the hash keys written in version-safe streams.
        /// </summary>
        private delegate void DReadElementField(GBufferReader br, Element obj);
        /// <summary>
        /// Shared by all instances and filled by the static constructor; 256 is only the initial
        /// capacity.
        /// </summary>
        static Dictionary<string, DReadElementField> ReadField = new Dictionary<string, DReadElementField>(256);

        public override string ToString()
        {
            // Never returns null, so an unnamed object prints as an empty string.
            return (EditorObjectName ?? "");
        }


        // Редакторское название объекта
        override public string EditorObjectName { get; set; }

        /// <summary>
        /// Статический идентификатор
        /// /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                // Element's static identity comes from its own field, which Deserialize fills from
                // the StaticObjectID key.
                return Element_ObjectID;
            }
        }

        #region RegionFieldWork    // ============ РАБОТА С ПОЛЯМИ КЛАССА ==================

        /// <summary>
        /// Создать список полей
        /// /// </summary>
        /// <param name="list"></param>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes false for goInDeep whatever the caller asked, while GetAbilityFieldList
            // forwards the caller's value.
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Создать список полей
        /// /// </summary>
        /// <param name="list"></param>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        #endregion          // ========================================================================

        /// <summary>
        /// Runs once before the type is first used. Each field is registered under two keys, the
        /// name/type hash and the numeric hash, which are the same pair SerializeBinVersionSafe
        /// writes before each value. This lets DeserializeFieldVersionSafe match on either key.
        /// </summary>
        static Element()
        {
            // The chained assignment stores one delegate instance under both keys.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8)] = delegate (GBufferReader br, Element obj)
            {
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8)] = delegate (GBufferReader br, Element obj)
            {
                obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8)] = delegate (GBufferReader br, Element obj)
            {
                obj.Description_TagID = br.ReadInt64();
            };
        }

        #region Constructors           // ====================== КОНСТРУКТОРЫ =====================

        public Element() : base()
        {
            // The null-conditional call means creating an Element with no subscriber does nothing
            // extra.
            OnObjectCreated?.Invoke(this);
        }

        ~Element()
        {
        }

        /// <summary>
        /// A null source is a no-op. Only ID is copied; the tag IDs and pack state keep their
        /// current values.
        /// </summary>
        public void CopyFrom(Element obj)
        {
            if (obj == null)
                return;

            ID = obj.ID;
        }

        /// <summary>
        /// A null source leaves a default Element. Otherwise ID is taken from Uin.NewUIN rather
        /// than from the source, and only the two tag IDs are copied. Pack_ID, Pack_Num and
        /// Element_ObjectID stay at their defaults.
        /// </summary>
        public Element(Element obj)
        {
            if (obj == null)
                return;

            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
        }
        #endregion

        #region CloneInterface         // ===================== ИНТЕРФЕЙС КЛОН ====================
        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor and differ only
        /// in their declared return type.
        /// </summary>
        public Element Clone()
        {
            return new Element(this);
        }

        public object CloneObject()
        {
            return new Element(this);
        }

        public Asset CloneParent()
        {
            return new Element(this);
        }
        #endregion          // ========================================================================   

        #region PackInterface          // ========== ИНТЕРФЕЙС ДЛЯ ОПТИМИЗИРОВАННОЙ ПЕРЕДАЧИ ====

        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // The current tick count serves as the pass identifier that Pack compares with
            // Pack_ID. A fresh value means objects packed in earlier passes are emitted again
            // rather than referenced.
            long packID = DateTime.Now.Ticks;
            // If this object is a registered static, Pack adds nothing. packList then stays empty,
            // and UnPackObject returns null for it.
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form "TypeName#n" in one of three ways. First, a
        /// registered static object gives "#StaticObjectID". Second, an object already packed in
        /// this pass gives "#Pack_Num". Otherwise a new dictionary is added and its index is used.
        /// For example, a first call with pass P adds the dictionary and records P. A second call
        /// with P returns the same string and adds nothing. GetType().Name yields the runtime
        /// type's name for a subclass.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string packType = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return packType + "#" + Static_ObjectID;
            }

            if (Pack_ID == packID)
            {
                return packType + "#" + Pack_Num;
            }
            Dictionary<string, object> data = new Dictionary<string, object>();
            int num = Global.AddItem(packList, data);

            // Recorded before the fields are written, so any nested reference back to this object
            // within the same pass resolves to this index.
            Pack_ID = packID;
            Pack_Num = num;
            data["Pack_Num"] = num;



            // Values are stored as strings, and UnPack converts them back with Convert.ToInt64.
            // Name and Description are included only when the Name and Description properties are
            // non-null, but the value written is the tag ID.
            data["ID"] = ID.ToString();
            if (Name != null)
                data["Name"] = Name_TagID.ToString();

            if (Description != null)
                data["Description"] = Description_TagID.ToString();

            return packType + "#" + num;
        }


        /// <summary>
        /// Returns null for a null or empty list or a null first entry. Otherwise it unpacks the
        /// root from index 0 with a fresh cache, so each call builds new instances.
        /// </summary>
        public static Element UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList == null || packList.Count <= 0 || packList[0] == null)
            {
                return null;
            }
            Dictionary<int, object> unpackObjList = new Dictionary<int, object>();
            return UnPack(packList, 0, unpackObjList) as Element;
        }

        /// <summary>
        /// Nonzero high 32 bits mark id as a static object ID that is looked up in
        /// ClassCreator.StaticObjects, with null if it is absent. Otherwise the low 32 bits are a
        /// list index. For example, id 5 reads packList[5], while id 0x100000000 is a static
        /// lookup. A negative id also has nonzero high bits after the arithmetic shift, so it takes
        /// the static path.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            object obj = null;
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    obj = ClassCreator.StaticObjects[id];
                    return obj;
                }
                return null;
            }

            int num = (int)id;
            // The cache keyed by index makes repeated references to one entry return the same
            // instance.
            if (objList.TryGetValue(num, out obj))
            {
                return obj;
            }

            if (num < packList.Count)
            {
                Dictionary<string, object> data = packList[num];
                // Always builds a plain Element, whatever type name the reference string carried.
                var item = new Element();
                // Cached before its fields are read, so a recursive UnPack of the same index
                // returns this item.
                objList[num] = item;

                if (data.TryGetValue("Pack_Num", out obj))
                {
                    // Restores the pack index; Pack_ID is not restored and stays 0.
                    item.Pack_Num = Convert.ToInt32(obj);
                }
                if (data.TryGetValue("ID", out obj))
                {
                    item.ID = Convert.ToInt64(obj);
                }
                if (data.TryGetValue("Name", out obj))
                {
                    item.Name_TagID = Convert.ToInt64(obj);
                }
                if (data.TryGetValue("Description", out obj))
                {
                    item.Description_TagID = Convert.ToInt64(obj);
                }
                return item;
            }
            // An index past the end of the list yields null rather than an exception.
            return null;
        }
        #endregion          // ========================================================================

        #region SerializationInterface // ===== ИНТЕРФЕЙС ДЛЯ БИНАРНОЙ СЕРИАЛИЗАЦИИ ==============

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            // Compresses the same bytes SerializeBin returns; DeserializeFromBinFileZip reverses
            // this with Utils.DecompressData.
            File.WriteAllBytes(fileName,Utils.CompressData( SerializeBin()));
        }

        public override byte[] SerializeBin()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBin(GBW);
                return GBW.ToArray();
            }
        }

        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBin(GBW);
                return Utils.CompressData(GBW.ToArray());
            }
        }

        /// <summary>
        /// Fixed layout: the type-name string, then ID, Name_TagID and Description_TagID in that
        /// order. DeserializeBin(GBufferReader) reads the three longs positionally, so any change
        /// here must be mirrored there.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {

            // The byte[] readers skip this string, but the reader overload expects to be
            // positioned after it already.
            bw.Write("Element");

            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
        }



        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBinVersionSafe(GBW);
                return GBW.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBinVersionSafe(GBW);
                return Utils.CompressData(GBW.ToArray());
            }
        }
        /// <summary>
        /// Version-safe layout: the type-name string, an int, then one record per field. Each
        /// record holds the numeric hash key, the name hash key, an int slot and the value. The
        /// reader can then find each field by key and skip any record it does not recognise.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Element");

            // Запись в бинарник версии файла
            bw.Write(3); // FileVersion

            bw.Write(Utils.GetHash(3854986338613201393L, 8)); // Hash64
            bw.Write(Utils.GetHash("ID", "long")); // GetHash name

            // Writes a placeholder, writes the value, then seeks back and overwrites the
            // placeholder with the position after the value. For example, if the slot is at 40 and
            // the value ends at 52, 52 is stored at 40. DeserializeFieldVersionSafe jumps there to
            // skip an unknown field.
            int placeForFieldSize = bw.Position;
            bw.Write(placeForFieldSize);
            bw.Write(ID);
            int afterWritePosition = bw.Position;
            bw.Position = placeForFieldSize;
            bw.Write(afterWritePosition);
            // Returns to the end so the next record is appended after this value rather than over
            // it.
            bw.Position = afterWritePosition;


            // Same record pattern as ID, with this field's own pair of keys.
            bw.Write(Utils.GetHash(8034326776488789977L, 8)); // Hash64
            bw.Write(Utils.GetHash("Name", "long")); // GetHash name

            placeForFieldSize = bw.Position;
            bw.Write(placeForFieldSize);
            bw.Write(Name_TagID);
            afterWritePosition = bw.Position;
            bw.Position = placeForFieldSize;
            bw.Write(afterWritePosition);
            bw.Position = afterWritePosition;


            // Same record pattern again for the last field.
            bw.Write(Utils.GetHash(1699941084605888104L, 8)); // Hash64
            bw.Write(Utils.GetHash("Description", "long")); // GetHash name

            placeForFieldSize = bw.Position;
            bw.Write(placeForFieldSize);
            bw.Write(Description_TagID);
            afterWritePosition = bw.Position;
            bw.Position = placeForFieldSize;
            bw.Write(afterWritePosition);
            bw.Position = afterWritePosition;
        }

        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored silently and the object is left unchanged.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Discards the type-name tag written by SerializeBin before reading the fields.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBin(GBufferReader br)
        {
            // The read order must match the write order in SerializeBin(GBufferWriter).
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
        }

        /// <summary>
        /// Expects the type-name tag at the start of data and skips it.
        /// </summary>
        static public Element DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        static public Element DeserializeObject(GBufferReader br)
        {
            // Uses the parameterless constructor, so OnObjectCreated fires before the fields are
            // read.
            Element element = new Element();
            element.DeserializeBin(br);
            return element;
        }


        /// <summary>
        /// Reads a record count and then that many field records. Any exception is caught, its
        /// message is passed to Error.AddError, and false is returned. Fields read before the
        /// failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ok = true;
            try
            {
                int num = br.ReadInt32();
                for (int i = 0; i < num; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                ok = false;
                Error.AddError(e.Message);
            }
            return ok;
        }

        /// <summary>
        /// Resolves one record. It first tries the numeric hash key and then the name hash key; if
        /// neither is known, it moves the reader to the stored end position. A matched delegate
        /// must consume exactly the value, because nextPosition is not applied in that case.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string _hash = br.ReadString();
            string hashName = br.ReadString();
            int nextPosition = br.ReadInt32();

            if (ReadField.ContainsKey(_hash))
            {
                ReadField[_hash](br, this);
                return;
            }

            // Logged each time the first key misses, even when the name key then succeeds.
            Error.AddError("DeserializeBinVersionSafe: HashID Element." + hashName + " not found. Try load by hashName...");

            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
                return;
            }

            Error.AddError("DeserializeBinVersionSafe: HashName Element." + hashName + " not found. Goto next field.");
            br.Position = nextPosition;

        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses before handing the bytes to the version-safe byte[] reader, which
                // skips the type tag.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the type-name tag; the int that follows is read as the record count.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Expects data produced by SerializeBinVersionSafe, starting with the type tag.
        /// </summary>
        static public Element DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        static public Element DeserializeObjectVersionSafe(GBufferReader br)
        {
            // A failed read is reported through Error.AddError, and a partially filled Element is
            // still returned.
            Element element = new Element();
            element.DeserializeBinVersionSafe(br);
            return element;
        }

        #endregion          // ========================================================================

        #region SaveLoadInterface      // === ИНТЕРФЕЙС ДЛЯ СОХРАНЕНИЯ И ЗАГРУЗКИ ИЗ ТАКТОВОГО ФОРМАТА ==

        /// <summary>
        /// Counts the items Save will write: one plain increment for the opening 'O' item, one
        /// IncMax per nonzero field, and one plain increment for the closing 'E' item. For example,
        /// ID = 7 with both tag IDs zero gives two increments and one IncMax.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (ID != 0)
                pc.IncMax();
            if (Name_TagID != 0)
                pc.IncMax();
            if (Description_TagID != 0)
                pc.IncMax();
            pc.MaxValue++;
        }

        /// <summary>
        /// Builds the whole output in memory and writes the file only after the saver is disposed.
        /// The hash text is GetHashCode taken as unsigned.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            byte[] bytes = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "Element", "5F7FA95B1405FFD5", ((uint)GetHashCode()).ToString(), "");
                bytes = fs.ToArray();
            }

            File.WriteAllBytes(fileName, bytes);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            // Unlike Save, this saver is given the file name directly instead of returning bytes.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Element", "5F7FA95B1405FFD5", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, then a 'P' item per nonzero field, then an 'E' item. An
        /// empty objID gives a header without class or field IDs. Zero fields are not written, so
        /// loading leaves such a field at whatever value the target already holds.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5F7FA95B1405FFD5", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });

            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });

            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });

            // Load stops at the first 'E' item, so this closing item ends the object's read.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }


        /// <summary>
        /// A missing file is ignored silently; the progress object goes to the loader and is not
        /// pre-sized here.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until end of input or the first 'E' item and dispatches each by FieldID. A
        /// "Long" item sets the field. An item of any other FieldType makes the loader skip ahead
        /// to the 'E' item that carries the same FieldID. Items with an unknown FieldID are
        /// ignored.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem loadItem = sr.Read();
                if (loadItem.Mode == 'E') break;                    // Пора уходить.... '{'

                switch (loadItem.FieldID)
                {
                    case "357FA9A67F0609F1":                // ID
                        {
                            FSItem item = loadItem;
                            switch (loadItem.FieldType)
                            {
                                case "Long":
                                    if (item.Mode != 'E' || item.FieldID != "357FA9A67F0609F1")
                                        ID = item.AsLong();
                                    break;
                                default:
                                    if (item.Mode != 'E' || item.FieldID != "357FA9A67F0609F1")
                                    {
                                        // Consumes a nested block up to its own closing item, so
                                        // that item does not end the outer Load loop early.
                                        do
                                        {
                                            item = sr.Read();
                                            if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                                break;
                                        } while (!sr.EndFile);
                                    }
                                    break;
                            }
                            break;
                        }
                    case "6F7FA9A2B20607D9":                // Name
                        {
                            FSItem item = loadItem;
                            switch (loadItem.FieldType)
                            {
                                case "Long":
                                    if (item.Mode != 'E' || item.FieldID != "6F7FA9A2B20607D9")
                                        Name_TagID = item.AsLong();
                                    break;
                                default:
                                    if (item.Mode != 'E' || item.FieldID != "6F7FA9A2B20607D9")
                                    {
                                        do
                                        {
                                            item = sr.Read();
                                            if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                                break;
                                        } while (!sr.EndFile);
                                    }
                                    break;
                            }
                            break;
                        }
                    case "17976768E706B668":                // Description
                        {
                            FSItem item = loadItem;
                            switch (loadItem.FieldType)
                            {
                                case "Long":
                                    if (item.Mode != 'E' || (item.Mode != 'E' || (item.FieldID != "17976768E706B668")))
                                        Description_TagID = item.AsLong();
                                    break;
                                default:
                                    if (item.Mode != 'E' || ((item.Mode == 'E') && (item.FieldID != "17976768E706B668")))
                                    {
                                        do
                                        {
                                            item = sr.Read();
                                            if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                                break;
                                        } while (!sr.EndFile);
                                    }
                                    break;
                            }
                            break;
                        }
                }
            }
        }


        /// <summary>
        /// Parses the text, takes the "Element" child of the root, and applies it only when it has
        /// at least one field. The root is freed in the finally block whether or not an exception
        /// is rethrown.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader GSR = new GStringReader(data))
            {
                if (GSR.RootObject != null)
                {
                    ReadItem ri = GSR.RootObject.ReadObject("Element");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        GSR.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Partial update: only keys that are present overwrite their field; absent keys keep
        /// current values.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");
            if (sr.Exists("Name"))
                Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description"))
                Description_TagID = sr.ReadInt64("Description");
        }


        /// <summary>
        /// Same parsing and cleanup as LoadMod, but InitMod(ReadItem) is empty, so no field
        /// changes.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader GSR = new GStringReader(data))
            {
                if (GSR.RootObject != null)
                {
                    ReadItem ri = GSR.RootObject.ReadObject("Element");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        GSR.RootObject.Free();
                    }
                }
            }
        }

        public override void InitMod(ReadItem sr)
        {
        }
        #endregion          // ========================================================================

        #region SerializeFix       // ===== НОВЫЙ ПРОТОКОЛ СЕРИАЛИЗАЦИИ ============

        /// <summary>
        /// An empty tag name falls back to "Element", the same default Deserialize uses when
        /// reading.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "Element";

            using (GStringWriter SW = new GStringWriter())
            {
                Serialize(SW, tag_name);
                return SW.ToString();
            }
        }

        /// <summary>
        /// All three fields are written even when zero, unlike Save. A null writer is replaced by a
        /// new local one.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "Element";

            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);

            // Deserialize(string, ...) compares this constant and reads the fields only when it
            // matches.
            sw.WriteField("ClassID", 6881404964288462805L);
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);

            sw.WriteEndObject(tag_name);
        }


        #region Deserialization
        /// <summary>
        /// Returns null when there is no root object or the tagged object has no fields. If ClassID
        /// does not match, it still returns a new Element, with no values read from the data.
        /// </summary>
        static public Element Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Element";

            using (GStringReader GSR = new GStringReader(data))
            {
                if (GSR.RootObject != null)
                {
                    var ri = GSR.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            Element obj = new Element();
                            if (ri.ReadInt64("ClassID") == 6881404964288462805)
                            {
                                obj.Deserialize(ri, isStatic);
                            }
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // Frees the parsed tree on every path, including the rethrow.
                        GSR.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// StaticObjectID is read only when it is present and isStatic is true. A nonzero ID is
        /// added to ClassCreator.AllStaticObjects only if absent, so the first instance registered
        /// under an ID stays. ID and both tag IDs are then read from their keys whether or not they
        /// are present.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    Element_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (Element_ObjectID != 0)
                    {
                        if (!ClassCreator.AllStaticObjects.ContainsKey(Element_ObjectID))
                            ClassCreator.AllStaticObjects[Element_ObjectID] = this;
                    }
                }

                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
            }
        }
        #endregion
        #endregion          // ========================================================================
    }
}
