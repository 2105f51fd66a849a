/*
 * Gives one moral-choice record, made of two numeric tag IDs and a list of Ability references,
 * several round-trip forms: cloning, a packed list of dictionaries, a plain binary stream, a
 * field-tagged binary stream that tolerates unknown fields, a FileStringSaver item stream, and a
 * GStringReader/GStringWriter text form with mod overlays. Every form handles Abilities entries in
 * the same three ways: null, a reference to a registered static object by ID, or an inline object
 * written once and referred to again by a per-pass identity. Identity tables (Pack_ID/Pack_Num,
 * writer and reader saved-object sets, ObjSet, sr.Objects, StringReader.Objects) keep shared or
 * cyclic abilities from being written twice and let readers hand back the same instance. Global
 * registries in ClassCreator (StaticObjects, AllStaticObjects) are read by all forms and written
 * by Deserialize and LoadMod.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// MoralChoice
    /// </summary>
    public class MoralChoice : IPackable, IClonable
    {
        #region ============================= Поля/свойства класса ==============================

        /// <summary>
        /// Static hook run by the parameterless constructor for each new instance; the copy
        /// constructor does not call it, so clones are not reported.
        /// </summary>
        public static Action<MoralChoice> OnObjectCreated = null;

        //Список используемых в файле объектов
        private static Dictionary<string, DReadMoralChoiceField> ReadField = new Dictionary<string, DReadMoralChoiceField>();

        /// <summary>
        /// Builds the ReadField table used by DeserializeFieldVersionSafe: each field reader is
        /// stored under two string keys, the hash of a numeric pair and the hash of the field name
        /// and type, because the version-safe stream carries both and the reader falls back from
        /// the first to the second.
        /// </summary>
        static MoralChoice()
        {
            // The chained assignment stores one delegate under both keys, so either key found in a
            // stream runs the same reader.
            ReadField[Utils.GetHash("Tag", "long")] = 
            ReadField[Utils.GetHash(1673899616464149561, 8)] = (GBufferReader br, MoralChoice obj) =>
            {
                
                obj.Tag_TagID = br.ReadInt64();
            };

            ReadField[Utils.GetHash("OutcomeTag", "long")] = 
            ReadField[Utils.GetHash(1037292703848837823, 8)] = (GBufferReader br, MoralChoice obj) =>
            {
                
                obj.OutcomeTag_TagID = br.ReadInt64();
            };

            // Reads the Abilities block in the same layout SerializeBinVersionSafe writes: a
            // count, then per entry a marker that is -1 for null, -2 for a static reference
            // followed by its ID, or an identity number followed, on first sight only, by a type
            // name and the object's own field-tagged data.
            ReadField[Utils.GetHash("Abilities", "List<Ability>")] = 
            ReadField[Utils.GetHash(4544995211209883047, 1549457072735065385)] = (GBufferReader br, MoralChoice obj) =>
            {
                int ID = 0;
                int count = 0;
                
                count = br.ReadInt32();
                // A count of -1 marks a list that was null when written, which is different from
                // an empty list (count 0).
                if (count == -1)
                {
                    obj.Abilities = null;
                } else {
                    obj.Abilities = new List<Ability>();
                    for (int i = 0; i < count; i++)
                    {
                        ID = br.ReadInt32();
                        if (ID == -1) // null
                        {
                            obj.Abilities.Add(null);
                        } else if (ID == -2) { // static object
                            long objID = br.ReadInt64();
                            // An ID of zero, or one not registered in StaticObjects at read time,
                            // gives a null entry instead of an exception.
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                            } else {
                                obj.Abilities.Add(null);
                            }
                        } else if (br.ContainReadObject(ID)) { // object влияет на производительность
                            // The identity number was seen earlier in this stream, so the same
                            // Ability instance is added again; shared references survive the round
                            // trip.
                            obj.Abilities.Add((Ability)br.GetReadObject(ID));
                        } else {
                            // ClassCreator.Create builds the instance from the type name; if it
                            // returns null or something that is not an Ability, the entry is null
                            // and the object's data is not read.
                            Ability tempAbilities = ClassCreator.Create(br.ReadString()) as Ability; // object влияет на производительность
                            if (tempAbilities != null)
                            {
                                // The instance is registered before its data is read so that any
                                // reference back to the same identity inside that data resolves to
                                // this object.
                                br.AddToReadObject(ID, tempAbilities);
                                tempAbilities.DeserializeBinVersionSafe(br); // object влияет на производительность
                            }
                            
                            obj.Abilities.Add(tempAbilities);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Resolves the stored ID through TagValues and, when the OnGetTag_Tag hook is set, lets it
        /// replace the resolved string; nothing is cached, so each read repeats the lookup.
        /// </summary>
        public string Tag
        {
            get { return OnGetTag_Tag == null ? TagValues.GetValue(Tag_TagID) : OnGetTag_Tag(this, TagValues.GetValue(Tag_TagID)); }
        }

        public string OutcomeTag
        {
            get { return OnGetTag_OutcomeTag == null ? TagValues.GetValue(OutcomeTag_TagID) : OnGetTag_OutcomeTag(this, TagValues.GetValue(OutcomeTag_TagID)); }
        }

        /// <summary>
        /// Starts as an empty list; serialized readers replace it with a new list, or set it to
        /// null when the data marks the list as null.
        /// </summary>
        public List<Ability> Abilities = new List<Ability>();

        /// <summary>
        /// Имя объекта в редакторе
        /// </summary>
        public string EditorObjectName { get; set; }

        /// <summary>
        /// Id объекта в базе данного типа
        /// </summary>
        public long Static_ObjectID { get { return MoralChoice_ObjectID; } }

        /// <summary>
        /// Identity used by the binary writers to detect a second occurrence of the same object;
        /// zero means not yet assigned.
        /// </summary>
        private int hashID = 0;

        public int HashID
        {
            get
            {
                // Assigns a fresh number on first read when the field is still zero, which is the
                // case for copies made by the copy constructor, since that constructor does not
                // run the parameterless one.
                if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        /// <summary>
        /// Pack (Упаковка)
        /// </summary>
        public int Pack_Num = 0;

        /// <summary>
        /// Pack (Упаковка)
        /// </summary>
        public Int64 Pack_ID = 0;

        /// <summary>
        /// Ссылка на объект-прототип (в редакторе)
        /// </summary>
        [IgnoreCopy]
        [SkipCopy]
        public MoralChoice PrototypeObject = null;

        /// <summary>
        /// Optional hook that receives this object and the resolved tag string and returns the
        /// string the Tag property exposes; OnGetTag_OutcomeTag plays the same part for OutcomeTag.
        /// </summary>
        public DOnGetTagValue<MoralChoice> OnGetTag_Tag = null; // нельзя считывать напрямую, надо использовать этот метод
        /// <summary>
        /// Only the numeric tag ID is kept and serialized; the text is looked up from TagValues on
        /// demand.
        /// </summary>
        public Int64 Tag_TagID = 0; // хранится тут (чтобы костяк кода не грузить строкой) 
        public DOnGetTagValue<MoralChoice> OnGetTag_OutcomeTag = null; // нельзя считывать напрямую, надо использовать этот метод
        public Int64 OutcomeTag_TagID = 0; // хранится тут (чтобы костяк кода не грузить строкой) 

        /// <summary>
        /// StaticObject (AdditionalType: MoralChoice)
        /// </summary>
        public Int64 MoralChoice_ObjectID = 0;

        #endregion ------------------------- Поля/свойства класса --------------------------


        #region ============================= ClassMethods ======================================
        /// <summary>
        /// Создать объект класса
        /// </summary>
        public MoralChoice()
        {
            // Every instance made this way gets its own identity up front, before the creation
            // hook sees it.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Получить список используемых в файле объектов
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        /// <summary>
        /// Получить список используемых в файле объектов по ID Ability
        /// </summary>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        //Деструктор
        ~MoralChoice()
        {
        }
        #endregion ------------------------- ClassMethods --------------------------------

        #region ---------------------------- Clone/Pack/Unpack --------------------------------

        /// <summary>
        /// Копировать свойства из другого объекта
        /// </summary>
        public void CopyFrom(MoralChoice obj)
        {
            if (obj == null) return;
            // Only the list reference is taken, so both objects then share one list; tags and
            // other fields are left unchanged.
            Abilities = obj.Abilities;

        }

        /// <summary>
        /// Создать не связанную копию класса
        /// </summary>
        public MoralChoice(MoralChoice obj)
        {
            // Copy constructor: a null source leaves every field at its default, including an
            // empty Abilities list.
            if (obj == null) return;

            Tag_TagID = obj.Tag_TagID;
            OutcomeTag_TagID = obj.OutcomeTag_TagID;
            // Tag IDs are copied; EditorObjectName, MoralChoice_ObjectID, PrototypeObject and the
            // pack fields are not, so the copy reports Static_ObjectID 0.
            if (obj.Abilities != null)
            {
                Abilities = new List<Ability>();
                for (int i = 0; i < obj.Abilities.Count; i++)
                {
                    if (obj.Abilities[i] != null)
                    {
                        // Abilities whose Static_ObjectID is registered in StaticObjects are
                        // shared as the same instance; any other entry is copied through Ability's
                        // copy constructor, and null entries stay null.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID) )
                        {
                            Abilities.Add(obj.Abilities[i]);
                        } else {
                            Abilities.Add(new Ability(obj.Abilities[i]));
                        }
                    } else Abilities.Add(null);
                }
            } else Abilities = null;
        }

        /// <summary>
        /// Очистить содержимое списков экземпляра класса
        /// </summary>
        public void Clear()
        {
            // Empties the list in place, so any other holder of the same list, such as one set by
            // CopyFrom, sees it empty too.
            if (Abilities != null) Abilities.Clear();
        }

        /// <summary>
        /// Создать не связанную копию класса
        /// </summary>
        public MoralChoice Clone()
        {
            // Same deep-copy rules as the copy constructor; CloneObject returns the same kind of
            // copy typed as object.
            return new MoralChoice(this);
        }

        /// <summary>
        /// Создать не связанную копию класса
        /// </summary>
        public object CloneObject()
        {
            return new MoralChoice(this);
        }

        /// <summary>
        /// Упаковать (Pack) объект в список словарей
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // The current tick count is the pass stamp compared against Pack_ID, so objects packed
            // in an earlier call are packed again rather than referred to.
            Int64 packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Упаковать (Pack) объект в список словарей
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, Int64 packID)
        {
            string packStr = this.GetType().Name;
            // A registered static object is never expanded; it is written as the type name, a hash
            // sign and its static ID, for example "MoralChoice#42" for ID 42.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return packStr + "#" + Static_ObjectID;
            }
            // Already packed in this pass: return a reference to its earlier entry number instead
            // of packing it again, which also ends cycles.
            if (Pack_ID == packID)
            {
                return packStr + "#" + Pack_Num;
            }
            Dictionary<string, object> item = new Dictionary<string, object>();
            // Adds the empty dictionary first and takes its number; UnPack later uses that number
            // as the index into packList.
            int num = packList.AddItem(item);
            // The stamp and number are set before the abilities are packed, so an ability that
            // refers back to this object gets the short reference.
            Pack_ID = packID;
            Pack_Num = num;
            item["Pack_Num"] = num;
            // The condition goes through the Tag property, but the value stored is the numeric ID
            // as a string.
            if (Tag != null) item["Tag"] = Tag_TagID.ToString();
            if (OutcomeTag != null) item["OutcomeTag"] = OutcomeTag_TagID.ToString();
            if (Abilities != null)
            {
                List<object> tempAbilities = new List<object>();
                foreach (Ability item2 in Abilities)
                {
                    // A null entry in Abilities is packed as null.
                    tempAbilities.Add(item2 != null ? item2.Pack(packList, packID) : null);
                }
                // Each list element is either the reference string returned by Ability.Pack or
                // null; the key is absent altogether when Abilities is null.
                item["Abilities"] = tempAbilities;
            }
            return packStr + "#" + num;
        }

        /// <summary>
        /// Распаковать (UnPack) объект из списка словарей
        /// </summary>
        public static MoralChoice UnPackObject(List<Dictionary<string, object>> packList)
        {
            //Список объектов, созданный в процессе Unpack
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                // The root is read from index 0, the first dictionary PackObject adds; objList
                // collects every object built during this unpack so repeated references resolve to
                // one instance.
                return (MoralChoice)UnPack(packList, 0, objList);
            }

            return null;
        }

        /// <summary>
        /// Распаковать (UnPack) объект из списка словарей
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
        {
            // статический объект
            if (id >> 32 != 0)
            {
                // An id with any bit set above the low 32 is treated as a static object ID, e.g.
                // 4294967296 shifts to 1 and is looked up in StaticObjects; an unregistered ID
                // falls through to null.
                if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
            }
            else
            {
                // Otherwise the id is an index into packList, e.g. 3 selects packList[3].
                int idNum = (int)id;
                object val;
                // An index already unpacked returns the same instance, keeping shared and cyclic
                // references intact.
                if (objList.TryGetValue(idNum, out val)) return val;
                // если надо распаковать объект
                if (idNum < packList.Count)
                {
                    Dictionary<string, object> item = packList[idNum];
                    MoralChoice obj = new MoralChoice();
                    // The new object is registered before its fields are read so that an ability
                    // referring back to index idNum gets this object.
                    objList[idNum] = obj;
                    if (item.TryGetValue("Pack_Num", out val)) obj.Pack_Num = Convert.ToInt32(val);
                    if (item.TryGetValue("Tag", out val)) obj.Tag_TagID = Convert.ToInt64(val);
                    if (item.TryGetValue("OutcomeTag", out val)) obj.OutcomeTag_TagID = Convert.ToInt64(val);
                    if (item.TryGetValue("Abilities", out val)) {
                        List<object> tempAbilities = (List<object>)val;
                        obj.Abilities = new List<Ability>(tempAbilities.Count);
                        foreach (object item2 in tempAbilities) {
                            // Each element is handed to ClassCreator.UnPack together with packList
                            // and objList, so references to static objects and to other entries
                            // share the same tables.
                            obj.Abilities.Add((Ability)ClassCreator.UnPack(item2, packList, objList));
                        }
                    }
                    return obj;
                }
            }
            // Reached for an unregistered static ID or an index past the end of packList.
            return null;
        }
        #endregion ------------------------- Clone/Pack/Unpack ---------------------------

        #region ==================================== Бинарный ===========================================

        public void SerializeToBinFile(string fileName)
        {
		// Writes the uncompressed byte array that SerializeBinZip returns.
		File.WriteAllBytes(fileName, SerializeBinZip());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            // Writes the compressed byte array that SerializeBin returns.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // Output here is compressed, so DeserializeBinZip, which decompresses first, is
                // the byte-array reader that matches it; SerializeBinZip returns the same bytes
                // uncompressed.
                return bw.ToArray().CompressData();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public void SerializeBin(GBufferWriter bw)
        {
            // The leading type name is skipped with ReadString by the byte-array readers before
            // DeserializeBin(GBufferReader) runs, so that method expects the name already
            // consumed.
            bw.Write("MoralChoice");
            bw.Write(Tag_TagID);
            bw.Write(OutcomeTag_TagID);
            // Fixed layout with no field tags: tag ID, outcome tag ID, then count or -1; the
            // reader must consume the values in exactly this order.
            if (Abilities == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Abilities.Count);
                for(int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] == null)
                    {
                        bw.Write((int)-1); // признак того, что объект null
                    }
                    else if (Abilities[i].Static_ObjectID != 0) // статический объект
                    {
                        // Any nonzero Static_ObjectID is written as a reference, whether or not it
                        // is registered; the reader turns unregistered IDs into null.
                        bw.Write((int) -2); // признак того, что объект-ссылка на статический объект
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        // влияет на производительность
                        int tempAbilitiesHashID = Abilities[i].HashID;
                        // The identity is written every time; the object's data follows only on
                        // its first appearance in this writer.
                        bw.Write(tempAbilitiesHashID);
                        if (!bw.ContainSavedObject(tempAbilitiesHashID))
                        {
                            // Marked as saved before its data is written, so a reference back to
                            // it from inside its own data is written as the identity alone.
                            bw.AddToSaveObject(tempAbilitiesHashID);
                            Abilities[i].SerializeBin(bw);
                        }
                    }
                }
            }
        }


        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Same bytes as SerializeBinVersionSafe, compressed;
            // DeserializeFromBinFileVersionSafeZip and DeserializeBinVersionSafeZip decompress
            // before reading.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }

        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray().CompressData();
            }

        }

        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("MoralChoice");

            // DeserializeBinVersionSafe reads this number back as the count of field blocks that
            // follow, and exactly three blocks are written: Tag, OutcomeTag and Abilities.
            bw.Write(3); // версия данных
            // Each block starts with two strings, the numeric-pair hash and the name-and-type
            // hash, matching the two keys ReadField registers, then an int slot, then the value.
            bw.Write(Utils.GetHash(1673899616464149561L, 8));
            bw.Write(Utils.GetHash("Tag", "long"));
            // запись размера данных - занимает фиксированное кол-во байт
            int pos = bw.Position;
            // The slot is first filled with a placeholder and later overwritten with the absolute
            // position where the block ends; a reader that does not know the field jumps straight
            // there.
            bw.Write(pos); //резерв под размер данных поля
            //запись значения поля Tag_TagID
            bw.Write(Tag_TagID);
            //перезапись размера в зарезервированное под размер место
            int end = bw.Position;
            // Back-patching: if the slot starts at 40 and the value ends at 52, the writer seeks
            // to 40, writes 52, and returns to 52 to continue.
            bw.Position = pos;
            bw.Write(end);
            bw.Position = end;
            bw.Write(Utils.GetHash(1037292703848837823L, 8));
            bw.Write(Utils.GetHash("OutcomeTag", "long"));
            // запись размера данных - занимает фиксированное кол-во байт
            pos = bw.Position;
            bw.Write(pos); //резерв под размер данных поля
            //запись значения поля OutcomeTag_TagID
            bw.Write(OutcomeTag_TagID);
            //перезапись размера в зарезервированное под размер место
            end = bw.Position;
            bw.Position = pos;
            bw.Write(end);
            bw.Position = end;
            bw.Write(Utils.GetHash(4544995211209883047L, 1549457072735065385L));
            bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
            // запись размера данных - занимает фиксированное кол-во байт
            pos = bw.Position;
            bw.Write(pos); //резерв под размер данных поля
            // The Abilities value uses the same markers as the plain binary form, but nested
            // inline abilities are written in their own field-tagged form.
            if (Abilities == null)
            {
                bw.Write((int)-1);
            }
            else
            {
                bw.Write(Abilities.Count);
                for(int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] == null)
                    {
                        bw.Write((int)-1); // признак того, что объект null
                    }
                    else if (Abilities[i].Static_ObjectID != 0) // статический объект
                    {
                        bw.Write((int) -2); // признак того, что объект-ссылка на статический объект
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        // влияет на производительность
                        int tempAbilitiesHashID = Abilities[i].HashID;
                        bw.Write(tempAbilitiesHashID);
                        if (!bw.ContainSavedObject(tempAbilitiesHashID))
                        {
                            bw.AddToSaveObject(tempAbilitiesHashID);
                            Abilities[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            //перезапись размера в зарезервированное под размер место
            end = bw.Position;
            // The end position covers every nested ability written inside this block, so skipping
            // an unknown Abilities field skips them as well.
            bw.Position = pos;
            bw.Write(end);
            bw.Position = end;
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            // A missing file is silently ignored and the object keeps its current values; the
            // other file readers here behave the same way.
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
        }

        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the type name written at the start of the stream before the field values.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data.DecompressData()))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int ID = 0;
            int count = 0;


            // Reads in the fixed order SerializeBin writes; nested inline abilities, however, are
            // read through ClassCreator.Create and DeserializeBinVersionSafe.
            Tag_TagID = br.ReadInt64();
            OutcomeTag_TagID = br.ReadInt64();
            // The count -1 means the list was null when written; 0 gives an empty list.
            count = br.ReadInt32();
            if (count == -1)
            {
                Abilities = null;
            } else {
                Abilities = new List<Ability>();
                for (int i = 0; i < count; i++)
                {
                    ID = br.ReadInt32();
                    if (ID == -1) // null
                    {
                        Abilities.Add(null);
                    } else if (ID == -2) { // static object
                        long objID = br.ReadInt64();
                        // A zero or unregistered static ID becomes a null entry.
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        {
                            Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                        } else {
                            Abilities.Add(null);
                        }
                    } else if (br.ContainReadObject(ID)) { // object влияет на производительность
                        // An identity already read from this stream yields the same Ability
                        // instance.
                        Abilities.Add((Ability)br.GetReadObject(ID));
                    } else {
                        // A type name follows the identity only on first appearance; if Create
                        // does not yield an Ability, the entry is null and the object's data is
                        // left unread.
                        Ability tempAbilities = ClassCreator.Create(br.ReadString()) as Ability; // object влияет на производительность
                        if (tempAbilities != null)
                        {
                            // Registered before reading its data so that references back to this
                            // identity resolve to this instance.
                            br.AddToReadObject(ID, tempAbilities);
                            tempAbilities.DeserializeBinVersionSafe(br); // object влияет на производительность
                        }
                        
                        Abilities.Add(tempAbilities);
                    }
                }
            }

        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public static MoralChoice DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public static MoralChoice DeserializeObject(GBufferReader br)
        {
            // Returns a fresh object filled from the stream; the caller must already have consumed
            // the type name.
            MoralChoice obj = new MoralChoice();
            obj.DeserializeBin(br);
            return obj;

        }

        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                // The count comes from the number SerializeBinVersionSafe writes as its version,
                // so each loop pass consumes one field block.
                int count = br.ReadInt32(); // количество прочитанных полей структуры
                for (int i = 0; i < count; i++) DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                // Any exception stops reading and is logged; fields read before it keep their new
                // values and the rest keep their old ones.
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // First string is the numeric-pair hash, second the name-and-type hash, then the
            // block's end position.
            string fHash = br.ReadString();
            string fName = br.ReadString();
            int size = br.ReadInt32();
            
            // The numeric-pair hash is tried first; a match runs the registered reader, which
            // consumes the value itself.
            if (ReadField.ContainsKey(fHash))
            {
                ReadField[fHash](br, this);
                return;
            }

            Error.AddError(string.Format("DeserializeBinVersionSafe: HashID {0}.{1} not found. Try load by hashName...", "MoralChoice", fName), "");
            // After logging the miss, the name-and-type hash is tried as a fallback.
            if (ReadField.ContainsKey(fName))
            {
                ReadField[fName](br, this);
                return;
            }
            Error.AddError(string.Format("DeserializeBinVersionSafe: HashName {0}.{1} not found. Goto next field.", "MoralChoice", fName), "");
            // Neither key is known: the stored end position is absolute, so assigning it moves the
            // reader past the unknown value to the next block.
            br.Position = size;
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data.DecompressData()))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public static MoralChoice DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public static MoralChoice DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The result flag of DeserializeBinVersionSafe is ignored, so a failed read still
            // returns the partly filled object.
            MoralChoice obj = new MoralChoice();
            obj.DeserializeBinVersionSafe(br);
            return obj;

        }


        /// <summary>
        /// Signature of the entries in ReadField: read one field's value from the stream into the
        /// given object.
        /// </summary>
        private delegate void DReadMoralChoiceField(GBufferReader br, MoralChoice obj);
        #endregion ------------------------------------ Бинарный ---------------------------------
        #region ======================= CalcMaxSize==============================
        /// <summary>
        /// Просчитать размер блоков данных для бинарной сериализации
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            // Raises the progress maximum by the same number of steps Save writes items: one for
            // the opening item here and one for the closing item at the end.
            pc.MaxValue++; //цифра, определяющая размер

            //#tag = 173AE2D51D021C39
            //PROP: Tag (TypeProp Property)
            //System.Int64
            if (Tag_TagID != 0) pc.IncMax(1);

            //#tag = 0E653437E503B2BF
            //PROP: OutcomeTag (TypeProp Property)
            //System.Int64
            if (OutcomeTag_TagID != 0) pc.IncMax(1);

            //#tag = 3F1311106E043DA7
            //PROP: Abilities (TypeProp ListProperty)
            //LogicEngine.Ability
            if (Abilities != null)
            {
                // Two steps for the list's opening item and its Count item.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        // A static entry costs one step, matching the single StaticID item Save
                        // writes; like Save, this tests Ability_ObjectID, not Static_ObjectID.
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else if (pc.ObjSet.Contains(Abilities[i].GetHashCode()) == false)
                        {
                            // First sighting of an inline ability recurses into its own count;
                            // pc.ObjSet is keyed by GetHashCode, as fs.ObjSet is in Save.
                            pc.ObjSet.Add(Abilities[i].GetHashCode());
                            Abilities[i].CalcMaxSize(pc);
                        } else { // объект уже может записывался
                            // A repeated ability costs one step for the hash-only reference item;
                            // null entries cost one step as well.
                            pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                // One step for the list's closing item; e.g. both tags set and two abilities, one
                // static and one null, gives 1+1+1+2+1+1+1+1 = 9.
                pc.IncMax(1);
            }



            pc.MaxValue++; // в конец добавить
        }
        #endregion ------------------------ CalcMaxSize -------------------------------------

        #region ====================== Методы для сохранения/загрузки настроек ==============


        /// <summary>
        /// Сохранить настройки
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress maximum is computed before writing so the saver can report progress
            // against it.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Builds the whole item stream in memory and only then writes the file, so a
                // failure while saving leaves the file untouched.
                Save(fs, "MoralChoice", "363AE2CF4202199E", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }

            File.WriteAllBytes(fileName, data);

        }

        /// <summary>
        /// Сохранить настройки
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Here the saver is given the file name itself instead of returning bytes to be
            // written.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
            Save(fs, "MoralChoice", "363AE2CF4202199E", ((uint)GetHashCode()).ToString(), "");
            }

        }


        /// <summary>
        /// Сохранить настройки
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID adds the class and field identifiers to the opening item; nested
            // abilities are saved with an empty objID and get only the name, key and hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class",   ClassID = "363AE2CF4202199E",  FieldID = objID , KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });


            //#tag = 173AE2D51D021C39
            //PROP: Tag (TypeProp Property)
            //System.Int64
            if (Tag_TagID != 0)
            {
                // Tags are written only when nonzero, so loading a stream without them leaves the
                // current IDs in place.
                fs.Write(new FSItem('P') { Name = "Tag", FieldType = "Long", FieldID = "173AE2D51D021C39", Value = Tag_TagID.ToString() });
            }

            //#tag = 0E653437E503B2BF
            //PROP: OutcomeTag (TypeProp Property)
            //System.Int64
            if (OutcomeTag_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "OutcomeTag", FieldType = "Long", FieldID = "0E653437E503B2BF", Value = OutcomeTag_TagID.ToString() });
            }

            //#tag = 3F1311106E043DA7
            //PROP: Abilities (TypeProp ListProperty)
            //LogicEngine.Ability
            if (Abilities != null)
            {
                // The opening item's ListType, FieldType and ClassID are the values Load checks
                // before it reads the list.
                fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "3F1311106E043DA7", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529",  Hash = ((uint)Abilities.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int",
 Value = Abilities.Count.ToString() });
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            // Static entries are written as a property item carrying only the
                            // static ID, which Load resolves through StaticObjects.
                            fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString() });
                        }
                        else if (fs.ObjSet.Contains(Abilities[i].GetHashCode()) == false)
                        {
                            // An inline ability is saved in full once per saver, tracked in
                            // fs.ObjSet by GetHashCode; the nested call writes its own opening and
                            // closing items.
                            fs.ObjSet.Add(Abilities[i].GetHashCode());
                            Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            // A repeat is written as a property item holding only its hash, which
                            // Load resolves through the loader's object table.
                            fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        // Null entries are written as a property with value "null"; Load leaves
                        // such entries null.
                        fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "3F1311106E043DA7" });
            }



            // The closing item carries objID as FieldID; Load stops at the first closing item it
            // meets at its own level.
            fs.Write(new FSItem('E') { Name = objName,  FieldID = objID  });

        }

        /// <summary>
        /// Загрузить настройки
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            // Reads the whole file into memory and hands the bytes to the loader; LoadStr passes
            // the file name instead.
            if (File.Exists(fileName))
            {
            using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
            {
                    Load(fs);
                }
            }

        }

        /// <summary>
        /// Загрузить настройки
        /// </summary>
        public void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Загрузить настройки
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            // Reads items until a closing item or the end of the stream; fields whose IDs are not
            // matched by a case are skipped item by item.
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // A closing item ends this object; when called from a parent list this returns
                // control to the parent right after the nested object.
                if (item.Mode == 'E') return;

                switch (item.FieldID)
                {
                     //#tag = 173AE2D51D021C39
                    //PROP: Tag (TypeProp Property)
                    //System.Int64
                    case "173AE2D51D021C39":
                        {
                            var itm = item;
                            // A Tag item of any other type is not applied; items are then
                            // discarded up to the closing item carrying this field ID.
                            if (item.FieldType == "Long")
                            {
                                if (itm.Mode == 'E' && (itm.FieldID == "173AE2D51D021C39"))
                                {
                                } else {
                                    Tag_TagID = itm.AsLong();
                                }
                            } else {
                                if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "173AE2D51D021C39"))
                                {
                                    do {
                                        itm = sr.Read();
                                        if (itm.Mode == 'E' && itm.FieldID == "173AE2D51D021C39") break; //конец прочтения текущего объекта
                                    } while (!sr.EndFile);
                                }
                            }

                        } break;

                    //#tag = 0E653437E503B2BF
                    //PROP: OutcomeTag (TypeProp Property)
                    //System.Int64
                    case "0E653437E503B2BF":
                        {
                            var itm = item;
                            if (item.FieldType == "Long")
                            {
                                if (itm.Mode == 'E' && (itm.FieldID == "0E653437E503B2BF"))
                                {
                                } else {
                                    OutcomeTag_TagID = itm.AsLong();
                                }
                            } else {
                                if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "0E653437E503B2BF"))
                                {
                                    do {
                                        itm = sr.Read();
                                        if (itm.Mode == 'E' && itm.FieldID == "0E653437E503B2BF") break; //конец прочтения текущего объекта
                                    } while (!sr.EndFile);
                                }
                            }

                        } break;

                    //#tag = 3F1311106E043DA7
                    //PROP: Abilities (TypeProp ListProperty)
                    //LogicEngine.Ability
                    case "3F1311106E043DA7":
                        {
                            var itm = item;
                            // The list is read only when the opening item has the expected list
                            // type, field type and class ID; otherwise items are skipped up to the
                            // list's closing item.
                            if (itm.ListType == "List" && itm.FieldType == "Class" && itm.ClassID == "1580C6FF8F171529")
                            {
                                // The item after the list header is the Count item; a value that
                                // does not parse leaves count at 0, giving an empty list.
                                itm = sr.Read();
                                int count;
                                int.TryParse(itm.Value, out count);
                                // The list is pre-sized with nulls, so entries that do not resolve
                                // stay null at their index.
                                Abilities = new List<Ability>(new Ability[count]);

                                for (int i = 0; i < count; i++)
                                {
                                    itm = sr.Read();
                                    // A closing item for this list before count entries ends the
                                    // loop early, leaving later slots null.
                                    if (itm.Mode == 'E' && (itm.FieldID == "3F1311106E043DA7"))
                                        break;
                                    long tempStaticID = 0;
                                    uint tempAbilitiesHash = 0;
                                    Ability tempAbilities = null;
                                    if (!string.IsNullOrEmpty(itm.StaticID) && itm.StaticID != "0") long.TryParse(itm.StaticID, out tempStaticID);
                                    // A StaticID that parses to a registered ID takes the shared
                                    // static instance.
                                    if (tempStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(tempStaticID))
                                    {
                                        tempAbilities = (Ability)ClassCreator.StaticObjects[tempStaticID];
                                    } else {
                                        if (!string.IsNullOrEmpty(itm.Hash) && itm.Hash != "0") uint.TryParse(itm.Hash, out tempAbilitiesHash);
                                        // A nonzero hash already known to the loader means this
                                        // item refers to an ability loaded earlier in the same
                                        // stream.
                                        if (tempAbilitiesHash != 0 && sr.Exists(tempAbilitiesHash))
                                        {
                                            tempAbilities = (Ability)sr.Objects[tempAbilitiesHash];
                                        } else if (itm.Mode != 'P') { //создать объект
                                            // A non-property item is a nested object: a new
                                            // Ability is built and loads its own items up to its
                                            // closing item; property items with an unknown hash or
                                            // the value "null" leave the slot null.
                                            tempAbilities = new Ability();
                                            if (tempAbilitiesHash != 0)
                                            {
                                                // Registered under its hash before loading so later
                                                // references, including ones inside its own data,
                                                // resolve to this instance.
                                                sr.Objects[tempAbilitiesHash] = tempAbilities;
                                            }
                                            tempAbilities.Load(sr);
                                        }
                                    }
                                    Abilities[i] = tempAbilities;
                                }
                            }
                            // After the entries, items are consumed up to this list's closing item
                            // so the outer loop resumes at the next field.
                            if (itm.Mode != 'E' || (itm.Mode == 'E' && itm.FieldID != "3F1311106E043DA7"))
                            {
                                do {
                                    itm = sr.Read();
                                    if (itm.Mode == 'E' && itm.FieldID == "3F1311106E043DA7") break; //конец прочтения текущего объекта
                                } while (!sr.EndFile);
                            }
                        } break;

                }
            }
        }


        /// <summary>
        /// Изменить значения полей на основе строкового словаря (для модификаций)
        /// </summary>
        public void LoadMod(string data)
        {
            // Parses the text and applies the "MoralChoice" object only when it has at least one
            // field; the reader's root object is freed whether or not applying throws.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tag = sr.RootObject.ReadObject("MoralChoice");
                    try
                    {
                        if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
                            LoadMod(tag);
                    }
                    catch (Exception e)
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

         
        /// <summary>
        /// Изменить значения полей на основе строкового словаря (для модификаций)
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            // Mod overlay: a null item changes nothing, and tags are overwritten only when the mod
            // names them.
            if (sr == null) return;
            //ObjID
            //System.Int64
            if (sr.Exists("Tag") == true)
                Tag_TagID = sr.ReadInt64("Tag");

            //ObjID
            //System.Int64
            if (sr.Exists("OutcomeTag") == true)
                OutcomeTag_TagID = sr.ReadInt64("OutcomeTag");

            ReadItem itemObject = null;

            // Only children carrying a nonzero StaticObjectID take part; other children of the
            // Abilities object are ignored.
            itemObject = sr.ReadObject("Abilities");
            if (itemObject != null)
            {
                foreach(KeyValuePair<string, ReadItem> kvp in itemObject.Fields)
                {
                    Int64 objectID = 0; 
                    // The ID is matched against the Static_ObjectID of the entries already in
                    // Abilities; the first match receives the mod.
                    if (kvp.Value.Exists("StaticObjectID")) objectID = kvp.Value.ReadInt64("StaticObjectID"); // если объект - поле является ссылкой на класс и представлен как StaticObjectID
                    if (objectID != 0)
                    {
                        Ability staticObj = null;
                        foreach(Ability obj in Abilities)
                        {
                            // Null entries in Abilities are skipped.
                            if (obj != null && obj.Static_ObjectID == objectID)
                            {
                                staticObj = obj;
                                break;
                            }
                        }
                        if (staticObj != null)
                        {
                            staticObj.LoadMod(kvp.Value);
                        } else if(sr.Exists("Abilities")) {
                            
                            // No existing entry matched: a new Ability is built from the mod data
                            // and appended, but only when the mod root also reports an Abilities
                            // entry.
                            staticObj = new Ability();
                            staticObj.LoadMod(kvp.Value);
                            Abilities.Add(staticObj);
                            
                            if (kvp.Value.Exists("StaticObjectID")) {
                                staticObj.Ability_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                
                                // The new ability is stored under the ID in both StaticObjects and
                                // AllStaticObjects, replacing any object already registered there.
                                ClassCreator.StaticObjects[staticObj.Ability_ObjectID] = staticObj;
                                ClassCreator.AllStaticObjects[staticObj.Ability_ObjectID] = staticObj;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Инициализировать объекты на основе строкового словаря (для модификаций)
        /// Инициализируются объекты, на которые ссылаются поля класса
        /// </summary>
        public void InitMod(string data)
        {
            // Same parsing and cleanup as LoadMod(string), calling InitMod instead.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tag = sr.RootObject.ReadObject("MoralChoice");
                    try
                    {
                        if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
                            InitMod(tag);
                    }
                    catch (Exception e)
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

         

        /// <summary>
        /// Инициализировать объекты на основе строкового словаря (для модификаций)
        /// Инициализируются объекты, на которые ссылаются поля класса
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem itemObject = null;

            // Unlike LoadMod, only abilities already present and matched by Static_ObjectID are
            // passed their mod data; no new abilities are created or registered.
            itemObject = sr.ReadObject("Abilities");
            if (itemObject != null)
            {
                foreach(KeyValuePair<string, ReadItem> kvp in itemObject.Fields)
                {
                    Int64 objectID = 0; 
                    if (kvp.Value.Exists("StaticObjectID")) objectID = kvp.Value.ReadInt64("StaticObjectID"); // если объект - поле является ссылкой на класс и представлен как StaticObjectID
                    if (objectID != 0)
                    {
                        Ability staticObj = null;
                        foreach(Ability obj in Abilities)
                        {
                            if (obj.Static_ObjectID == objectID)
                            {
                                staticObj = obj;
                                break;
                            }
                        }
                        if (staticObj != null)
                            staticObj.InitMod(kvp.Value);
                    }
                }
            }
        }


        /// <summary>
        /// Сохранить настройки в строку
        /// </summary>
        public string Serialize(string tag_name)
        {
            // An empty tag name falls back to "MoralChoice", the name Deserialize also defaults
            // to.
            if (tag_name == "") tag_name = "MoralChoice";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

         
        /// <summary>
        /// Сохранить настройки
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "MoralChoice";
            if (sw == null)
            {
                sw = new GStringWriter();
            }

            sw.WriteObject(tag_name);

            // Deserialize fills the object only when this class ID reads back unchanged; both tag
            // IDs are then written even when zero, unlike Save.
            sw.WriteField("ClassID", 3907685006490868126L);

            //#tag = 173AE2D51D021C39
            //ID = System.Int64 
            //System.Int64 
            //Tag
            //Сериализовать Property
            sw.WriteField("Tag", Tag_TagID);

            //#tag = 0E653437E503B2BF
            //ID = System.Int64 
            //System.Int64 
            //OutcomeTag
            //Сериализовать Property
            sw.WriteField("OutcomeTag", OutcomeTag_TagID);

            //#tag = 3F1311106E043DA7
            //ID = LogicEngine.Ability 
            //LogicEngine.Ability 
            //Abilities 
            //Сериализовать ListProperty
            if (Abilities != null)
            {
                sw.WriteObject("Abilities");

                sw.WriteField("Count", Abilities.Count);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        // Static entries are written by ID alone; Deserialize looks them up in
                        // StaticObjects.
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            //это экземпляр класса из базы и параметр ссылается на объект из набора
                            sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
                        }
                        else 
                        {
                            // The hash is written for every inline entry, and the nested object
                            // only on its first appearance in this writer, tracked in sw.ObjSet.
                            sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
                            if (sw.ObjSet.Contains(Abilities[i].GetHashCode()) == false)
                            {
                                Abilities[i].Serialize(sw, "Abilities["+i+"]");
                                // Added after the nested write, so a reference back to this object
                                // from inside its own data would be written in full again.
                                sw.ObjSet.Add(Abilities[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Abilities");
            }



            sw.WriteEndObject(tag_name);
        }

        public static MoralChoice Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when the text has no root, the named object is missing or it has no
            // fields; otherwise returns a new object.
            if (tag_name == "") tag_name = "MoralChoice";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tag = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
                        {
                            MoralChoice obj = new MoralChoice();
                            // A different class ID still returns an object, left at its
                            // constructor defaults.
                            if (tag.ReadInt64("ClassID") == 3907685006490868126L)
                                obj.Deserialize(tag, isStatic);
                            return obj;
                        }
                    }
                    catch(Exception e)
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

        /// <summary>
        /// Десериализация класса MoralChoice
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // The list is reset before the null check, so even a null item leaves Abilities empty
            // rather than untouched.
            Abilities = new List<Ability>();

            if (sr == null) return;
            int tempHashID = 0;
            Int64 tempObjectID = 0;
            ReadItem itemObject = null;

            // The static ID is taken only when isStatic is set; it is added to AllStaticObjects
            // only if no object is registered under that ID yet.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                // если статический объект
                MoralChoice_ObjectID = sr.ReadInt64("StaticObjectID");
                if (MoralChoice_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MoralChoice_ObjectID))
                    ClassCreator.AllStaticObjects[MoralChoice_ObjectID] = this;
            }

            //#tag = 173AE2D51D021C39
            //ID = System.Int64 
            //System.Int64 
            //Tag
            //Десериализация Property
            Tag_TagID = sr.ReadInt64("Tag");

            //#tag = 0E653437E503B2BF
            //ID = System.Int64 
            //System.Int64 
            //OutcomeTag
            //Десериализация Property
            OutcomeTag_TagID = sr.ReadInt64("OutcomeTag");


            //#tag = 3F1311106E043DA7
            //ID = LogicEngine.Ability 
            //LogicEngine.Ability 
            //Abilities 
            //Десериализация ListProperty
            itemObject = sr.ReadObject("Abilities");
            if (itemObject != null)
            {
                // The list is pre-sized from Count with nulls; entries with neither key, which is
                // how Serialize writes null entries, stay null.
                int count = itemObject.ReadInt32("Count");

                Abilities = new List<Ability>(new Ability[count]);
                for (int i = 0; i < count; i++)
                {
                    // An ObjectID entry takes the registered static instance, or stays null when
                    // the ID is zero or unregistered.
                    if (itemObject.Exists("Abilities[" + i + "].ObjectID"))
                    {
                        tempObjectID = itemObject.ReadInt64("Abilities[" + i + "].ObjectID");
                        //это экземпляр класса из базы и параметр ссылается на объект из набора
                        if (tempObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tempObjectID)) Abilities[i] = (Ability)ClassCreator.StaticObjects[tempObjectID];
                    }
                    else if (itemObject.Exists("Abilities[" + i + "]") || itemObject.Exists("Abilities[" + i + "].Hash"))
                    {
                        tempHashID = itemObject.ReadInt32("Abilities[" + i + "].Hash");

                        // A nonzero hash already read from this text returns the same instance,
                        // keeping shared abilities shared.
                        if (tempHashID != 0 && itemObject.StringReader.Exists(tempHashID))
                        {
                            Abilities[i] = (Ability)itemObject.StringReader.Objects[tempHashID];
                        }
                        else 
                        {
                            //создать объект
                            Abilities[i] = new Ability();
                            // The nested object is read from the key "Abilities[i]", the tag name
                            // Serialize gives it, and isStatic is passed down.
                            ReadItem tempItem = itemObject.ReadObject("Abilities["+i+"]");
                            Abilities[i].Deserialize(tempItem, isStatic);
                            if (tempHashID != 0)
                            {
                                // The hash is registered only after the nested read, so later
                                // entries with the same hash reuse this instance.
                                itemObject.StringReader.Objects[tempHashID] = Abilities[i];
                            }
                        }
                    }

                }
            }


        }
        #endregion -------------------- Методы для сохранения/загрузки настроек data ---------
    }
}
