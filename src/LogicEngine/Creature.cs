/*
 * Defines a game-logic creature that can be cloned, killed and removed from its party, and stored
 * in several formats. Each format writes the creature's ID plus references to its CreatureType and
 * Party. The formats are plain and version-safe binary, a dictionary-list packing, an FSItem
 * record stream, and a tagged string format with mod overlays. Objects registered in
 * ClassCreator's static tables are written as bare ids and resolved back to the same instance.
 * Per-session sets and maps make each shared nested object written once and read back as one
 * instance. Version-safe reading relies on the ReadField table that the static constructor fills
 * before any instance is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
    public class Creature : BaseObject, IPartyMember, ICanDie, IPackable, IClonable
    {
        /// <summary>
        /// Falls back to an empty string, so this never returns null even when no editor name has
        /// been set.
        /// </summary>
        public override string ToString()
        {
            return EditorObjectName ?? "";
        }

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Set only by Death and read by GetIsDead. None of the save, pack or serialize paths below
        /// write or read it, so a creature built by a loader starts with it false.
        /// </summary>
        public bool IsDead = false;

        /// <summary>
        /// Static hook shared by every Creature and invoked only from the parameterless
        /// constructor. Copies made through the copy constructor (Clone, CloneObject, CloneParent)
        /// do not trigger it.
        /// </summary>
        public static Action<Creature> OnObjectCreated;
        /// <summary>
        /// Pack_Num is this creature's entry index in the list built by the current Pack session,
        /// and Pack_ID is that session's id. Pack compares Pack_ID with the incoming session id to
        /// detect a creature already packed in the same pass.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Static identity exposed through Static_ObjectID. A nonzero value that is present in
        /// ClassCreator.StaticObjects makes Pack emit a bare reference instead of a body.
        /// Deserialize sets it only when asked for a static load.
        /// </summary>
        public long Creature_ObjectID;

        public CreatureType Type;
        #region Party
        /// <summary>
        /// Backing field that all serializers read and write directly. The Party property only
        /// forwards to it, so both routes see the same value.
        /// </summary>
        public Party s_Party;
        public Party Party
        {
            get { return s_Party; }
            set { s_Party = value; }
        }
        #endregion


        public void NewTurn()
        {
        }

        #region IPartyMember

        //Capacity=-1 - Party isn't inventory, 
        //      if >=0 - then Party works as inventory
        public int Capacity { get { return 0; } }
        #endregion

        #region Is Dead

        public bool GetIsDead()
        {
            return IsDead;
        }

        /// <summary>
        /// Sets the flag first and then asks the current Party, reached through the property, to
        /// remove this creature. Any code the party runs during removal therefore already sees
        /// GetIsDead returning true.
        /// </summary>
        public void Death()
        {
            IsDead = true;
            Party.RemoveMember(this);
        }

        public void Revive()
        {
        }

        #endregion Is Dead

        #region StaticObject
        /// <summary>
        /// Returns Creature_ObjectID, so Pack and the serializers of objects that hold a Creature
        /// treat it as static whenever that field is nonzero.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return Creature_ObjectID; }
        }


        #endregion StaticObject

        #region Read
        /// <summary>
        /// Fills ReadField once per process before any Creature is used. Each field reader is
        /// stored under two keys: one from Utils.GetHash on the field and type names, and one from
        /// two numeric arguments. DeserializeFieldVersionSafe tries the first string in the stream,
        /// then the second, so either key alone is enough to find the reader.
        /// </summary>
        static Creature()
        {
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash((Int64)3567536618255688389, (Int64)8)] = (br, obj) =>
            {
                obj.ID = br.ReadInt64();
            };

            // Decodes a reference slot the same way SerializeBinVersionSafe encodes it. The first
            // Int32 is -1 for null or -2 followed by an Int64 static id. Otherwise it is a
            // per-stream object hash: an already-seen hash yields that instance, and a new one is
            // followed by a class name and a version-safe body.
            ReadField[Utils.GetHash("Type", "CreatureType")] = ReadField[Utils.GetHash((Int64)2242012416274079896, (Int64)1315760028363062114)] = (br, obj) =>
            {
                Int32 hash = 0;
                hash = br.ReadInt32();
                if (hash == -1) //null
                {
                    obj.Type = null;
                }
                else if (hash == -2) //static object
                {
                    Int64 objID;
                    objID = br.ReadInt64();
                    // A static id of 0 or one missing from the registry yields null instead of an
                    // exception. A stream written against a different set of static objects
                    // therefore loads with an empty reference.
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Type = (CreatureType)ClassCreator.StaticObjects[objID];
                    else
                        obj.Type = null;
                }
                else if (br.ContainReadObject(hash))//Was read object
                    obj.Type = (CreatureType)br.GetReadObject(hash);
                else
                {
                    obj.Type = (ClassCreator.Create(br.ReadString()) as CreatureType);
                    if (obj.Type != null)
                    {
                        // The new object is recorded under its hash before its body is read. A
                        // nested reference back to it, even deep in its own fields, resolves to
                        // this same instance instead of starting another read.
                        br.AddToReadObject(hash, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same reference decoding as the Type reader, applied to the party field. Shared
            // parties keep their identity across creatures read from the same stream.
            ReadField[Utils.GetHash("s_Party", "Party")] = ReadField[Utils.GetHash((Int64)6853696622107739596, (Int64)3106272860860454435)] = (br, obj) =>
            {
                Int32 hash = 0;
                hash = br.ReadInt32();
                if (hash == -1) //null
                {
                    obj.s_Party = null;
                }
                else if (hash == -2) //static object
                {
                    Int64 objID;
                    objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.s_Party = (Party)ClassCreator.StaticObjects[objID];
                    else
                        obj.s_Party = null;
                }
                else if (br.ContainReadObject(hash))//Was read object
                    obj.s_Party = (Party)br.GetReadObject(hash);
                else
                {
                    obj.s_Party = (ClassCreator.Create(br.ReadString()) as Party);
                    if (obj.s_Party != null)
                    {
                        br.AddToReadObject(hash, obj.s_Party);
                        obj.s_Party.DeserializeBinVersionSafe(br);
                    }
                }
            };
        }

        private delegate void DReadCreatureField(GBufferReader br, Creature obj);

        /// <summary>
        /// Static and shared by all instances, keyed by the hash strings written in the
        /// version-safe stream. Adding a new field to the version-safe format requires a reader
        /// here under the key the writer emits.
        /// </summary>
        private static Dictionary<string, DReadCreatureField> ReadField = new Dictionary<string, DReadCreatureField>();
        #endregion Read

        #region Constructs
        /// <summary>
        /// Every loader that builds a fresh creature (UnPack, DeserializeObject,
        /// DeserializeObjectVersionSafe, Deserialize) goes through here, so the creation hook also
        /// fires for loaded objects.
        /// </summary>
        public Creature()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Always passes false to the base regardless of goInDeep. Callers asking for a deep list
        /// from a Creature get only the base's shallow result.
        /// </summary>
        public override void GetFieldList(List<Object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }


        /// <summary>
        /// Unlike GetFieldList, this forwards goInDeep unchanged to the base.
        /// </summary>
        public override void GetAbilityFieldList(List<Object> list, bool goInDeep=false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~Creature()
        {
        }

        /// <summary>
        /// Shallow copy: ID is copied as is, and Type and Party are copied as references.
        /// Afterwards both creatures share the same ID and the same nested instances. A null source
        /// leaves this object untouched.
        /// </summary>
        public void CopyFrom(Creature obj)
        {
            if (obj == null)
                return;

            ID = obj.ID;

            Type = obj.Type;

            s_Party = obj.s_Party;
        }

        /// <summary>
        /// Builds a copy with a fresh ID from Uin.NewUIN. A nested object whose Static_ObjectID is
        /// a key in StaticObjects is shared; any other is duplicated through its own copy
        /// constructor. For example, a Type with static id 7 that is registered under 7 stays the
        /// same instance, while an unregistered Type becomes a new CreatureType. Passing null
        /// yields a creature with default fields.
        /// </summary>
        public Creature(Creature obj)
        {
            if (obj == null)
                return;

            ID = Uin.NewUIN;

            Type = obj.Type != null ? (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID) ? obj.Type : new CreatureType(obj.Type)) : null;

            s_Party = obj.s_Party != null ? (ClassCreator.StaticObjects.ContainsKey(obj.s_Party.Static_ObjectID) ? obj.s_Party : new Party(obj.s_Party)) : null;
        }

        /// <summary>
        /// Calls Clear on the referenced Type and Party themselves, not just on this creature's
        /// links. When those objects are shared, through CopyFrom, a static registration or a
        /// common party, the other holders see the cleared state too. The base is cleared last.
        /// </summary>
        public override void Clear()
        {
            Type.Clear();
            
            s_Party.Clear();
            
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor, so each gets a
        /// new ID and duplicates non-static nested objects.
        /// </summary>
        public Creature Clone()
        {
            return new Creature(this);
        }
        #endregion Constructs

        #region Log
        public object CloneObject()
        {
            return new Creature(this);
        }

        public BaseObject CloneParent()
        {
            return new Creature(this);
        }
        #endregion Log

        #region Packing
        //For binSerializer
        public override List<Dictionary<String, Object>> PackObject()
        {
            // Starts a pack session whose id comes from the current tick count, so Pack_ID stamps
            // left by an earlier session do not match. The returned list holds one dictionary per
            // packed object, and UnPackObject later reads the root from entry 0.
            List<Dictionary<String, Object>> packList = new List<Dictionary<String, Object>>();
            Int64 id = DateTime.Now.Ticks;
            Pack(packList, id);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form type name, '#', number, and adds a dictionary to
        /// packList only the first time this creature is met in a session. For example, a
        /// registered static creature with id 42 returns "Creature#42" and adds nothing. A creature
        /// already packed as entry 3 in this session returns "Creature#3".
        /// </summary>
        public override Object Pack(List<Dictionary<String, Object>> packList, Int64 packID)
        {
            // Uses the runtime type name, so a subclass instance packs under its own name rather
            // than "Creature".
            string mName = this.GetType().Name;
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
                return mName + "#" + this.Static_ObjectID;

            if (this.Pack_ID == packID)
                return mName + "#" + this.Pack_Num;

            Dictionary<String, Object> dic = new Dictionary<String, Object>();
            // Pack_ID and Pack_Num are stamped right after the entry is added and before Type and
            // Party are packed. If those objects lead back to this creature, the second call hits
            // the Pack_ID check above and returns a reference instead of recursing forever.
            int num = Global.AddItem<Dictionary<String, Object>>(packList, dic);
            Pack_ID = packID;
            Pack_Num = num;

            dic["Pack_Num"] = num;

            // ID is stored as a string and only when nonzero. UnPack converts it back with
            // Convert.ToInt64, and an absent key leaves ID at its default.
            if (this.ID != 0)
                dic["ID"] = this.ID.ToString();

            if (this.Type != null)
                dic["Type"] = this.Type.Pack(packList, packID);

            if (this.s_Party != null)
                dic["s_Party"] = this.s_Party.Pack(packList, packID);

            return mName + "#" + num;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry. Otherwise it unpacks entry
        /// 0 with one fresh objList, so every object shared within the graph maps to a single
        /// instance.
        /// </summary>
        static public Creature UnPackObject(List<Dictionary<String, Object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, Object> objList = new Dictionary<int, object>();
                return (Creature)UnPack(packList, (long)0, objList);
            }
            return null;
        }

        /// <summary>
        /// An id with any of its upper 32 bits set is looked up only in ClassCreator.StaticObjects
        /// and yields null if missing. An id that fits in 32 bits is always treated as a list
        /// index. For example, id 3 reads packList[3], and an index at or past the end returns
        /// null.
        /// </summary>
        static public Object UnPack(List<Dictionary<String, Object>> packList, Int64 id, Dictionary<int, Object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int num = (int)id;
                object obj;
                if (objList.TryGetValue(num, out obj))
                    return obj;

                if (num < packList.Count)
                {
                    Dictionary<String, Object> dic = packList[num];
                    Creature res = new Creature();
                    // The new creature is recorded in objList before its fields are read. A nested
                    // reference back to the same index, resolved through ClassCreator.UnPack with
                    // this objList, returns this instance.
                    objList[num] = res;
                    if (dic.TryGetValue("Pack_Num", out obj))
                        res.Pack_Num = Convert.ToInt32(obj);
                    if (dic.TryGetValue("ID", out obj))
                        res.ID = Convert.ToInt64(obj);
                    if (dic.TryGetValue("Type", out obj))
                        res.Type = (CreatureType)ClassCreator.UnPack(obj, packList, objList);
                    if (dic.TryGetValue("s_Party", out obj))
                        res.s_Party = (Party)ClassCreator.UnPack(obj, packList, objList);
                    return res;
                }
            }
            return null;
        }
        #endregion Packing

        #region Deserialize Bin
        /// <summary>Сериализовать объект в bin файл.</summary>
        /// <param name="fileName">Полный путь к bin файлу.</param>
        public override void SerializeToBinFile(String fileName)
        { System.IO.File.WriteAllBytes(fileName, SerializeBin()); }
        /// <summary>Сериализовать объект в bin файл c архивацией.</summary>
        /// <param name="fileName">Полный путь к bin.Zip файлу.</param>
        public override void SerializeToBinFileZip(String fileName)
        { System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin())); }
        /// <summary>Сериализовать объект в массив байт.</summary>
        /// <returns>Массив байт.</returns>
        public override Byte[] SerializeBin()
        {
            // Plain binary form: the class name string, then ID as Int64, then one encoded
            // reference slot for Type and one for Party. There are no field tags, so the reader
            // must consume exactly this order.
            Byte[] resData;
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                resData = bw.ToArray();
                return resData;
            }
        }
        /// <summary>Сериализовать объект в массив байт c архивацией.</summary>
        /// <returns>Массив байт c архивацией.</returns>
        public override Byte[] SerializeBinZip()
        {
            Byte[] resData;
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                resData = bw.ToArray();
                return Utils.CompressData(resData);
            }
        }
        /// <summary>Сериализовать объект в GBufferWriter.</summary>
        /// <param name="bw">GBufferWriter</param>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The leading class name lets a container reader pick the class.
            // DeserializeBin(byte[]) discards it, while DeserializeBin(GBufferReader) expects it
            // already consumed.
            bw.Write((String)"Creature");
            bw.Write(this.ID);
            // Reference slot encoding shared by every binary path: -1 means null. -2 is followed
            // by the Int64 Static_ObjectID when that id is nonzero. Otherwise the object's HashID
            // is written, followed by its full body only the first time this writer sees that
            // hash.
            if (this.Type == null)
                bw.Write((Int32)(-1)); //null
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2)); //static object prefix
                bw.Write(this.Type.Static_ObjectID);
            }
            else
            {
                int hash = this.Type.HashID;
                bw.Write(hash);
                // The saved-object set belongs to this writer, so an object shared by several
                // creatures written together has its body emitted once. Later slots carry only the
                // hash.
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    // The nested SerializeBin begins with its own class name. At this point the
                    // reader passes that name to ClassCreator.Create before calling DeserializeBin
                    // on the result.
                    this.Type.SerializeBin(bw);
                }
            }

            if (this.s_Party == null)
                bw.Write((Int32)(-1)); //null
            else if (this.s_Party.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2)); //static object prefix
                bw.Write(this.s_Party.Static_ObjectID);
            }
            else
            {
                int hash = this.s_Party.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    this.s_Party.SerializeBin(bw);
                }
            }
        }
        /// <summary>Сериализовать объект в bin файл с указанием полей (сериализация для разной версии конфигурации).</summary>
        /// <param name="fileName">Полный путь к bin файлу.</param>
        public override void SerializeToBinFileVersionSafe(String fileName)
        { System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe()); }
        /// <summary>Сериализовать объект в bin файл c архивацией с указанием полей (сериализация для разной версии конфигурации).</summary>
        /// <param name="fileName">Полный путь к bin.Zip файлу.</param>
        public override void SerializeToBinFileVersionSafeZip(String fileName)
        { System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe())); }
        /// <summary>Сериализовать объект в массив байт с указанием полей (сериализация для разной версии конфигурации).</summary>
        /// <returns>Массив байт.</returns>
        public override Byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        /// <summary>Сериализовать объект в массив байт c архивацией с указанием полей (сериализация для разной версии конфигурации).</summary>
        /// <returns>Массив байт c архивацией.</returns>
        public override Byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>Сериализовать объект в GBufferWriter с указанием полей (сериализация для разной версии конфигурации).</summary>
        /// <param name="bw">GBufferWriter</param>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Version-safe layout: the class name, a field count, then for each field its id-hash
            // string, name-hash string, an Int32 end position, and the value. The reader can jump
            // past any field it does not recognise by using that end position.
            Int32 lastPos;

            bw.Write((String)"Creature");
            // Must equal the number of field blocks written below. DeserializeBinVersionSafe loops
            // exactly this many times, so a mismatch shifts every later read.
            bw.Write((Int32)3); //Количество полей

            // The first string is the key the reader tries first. The name-and-type hash written
            // next is only its fallback.
            bw.Write(Utils.GetHash((Int64)3567536618255688389, (Int64)8));

            bw.Write(Utils.GetHash("ID", "long"));
            // A placeholder Int32 is written here, the value is written, and then the writer seeks
            // back to overwrite the placeholder with the end position. For example, if the
            // placeholder starts at 100, the 8-byte ID occupies 104 to 111 and the slot is patched
            // to 112. Position is then restored to 112 for the next field.
            lastPos = bw.Position;
            bw.Write((Int32)lastPos); //Позиция начала поля
            bw.Write(this.ID);
            int nextPos = bw.Position;
            bw.Position = lastPos;
            bw.Write((Int32)nextPos); //Позиция конца поля
            bw.Position = nextPos;

            bw.Write(Utils.GetHash((Int64)2242012416274079896, (Int64)1315760028363062114));

            bw.Write(Utils.GetHash("Type", "CreatureType"));
            lastPos = bw.Position;
            bw.Write((Int32)lastPos); //Позиция начала поля
            if (this.Type == null)
                bw.Write((Int32)(-1)); //null
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2)); //static object prefix
                bw.Write(this.Type.Static_ObjectID);
            }
            else
            {
                int hash = this.Type.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    // The nested object is written in its version-safe form here, matching the
                    // ReadField readers, which call DeserializeBinVersionSafe on it.
                    this.Type.SerializeBinVersionSafe(bw);
                }
            }
            // The end position is patched after the whole reference, including any nested body.
            // Skipping this field on read therefore also skips the nested object.
            nextPos = bw.Position;
            bw.Position = lastPos;
            bw.Write((Int32)nextPos); //Позиция конца поля
            bw.Position = nextPos;

            bw.Write(Utils.GetHash((Int64)6853696622107739596, (Int64)3106272860860454435));

            bw.Write(Utils.GetHash("s_Party", "Party"));
            lastPos = bw.Position;
            bw.Write((Int32)lastPos); //Позиция начала поля
            if (this.s_Party == null)
                bw.Write((Int32)(-1)); //null
            else if (this.s_Party.Static_ObjectID != 0)
            {
                bw.Write((Int32)(-2)); //static object prefix
                bw.Write(this.s_Party.Static_ObjectID);
            }
            else
            {
                int hash = this.s_Party.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    this.s_Party.SerializeBinVersionSafe(bw);
                }
            }
            nextPos = bw.Position;
            bw.Position = lastPos;
            bw.Write((Int32)nextPos); //Позиция конца поля
            bw.Position = nextPos;
        }
        #endregion Deserialize Bin

        #region Load Bin
        /// <summary>Загрузить объект из bin файла.</summary>
        /// <param name="fileName">Полный путь к bin файлу.</param>
        public override void DeserializeFromBinFile(String fileName)
        {
            // A missing file is silently ignored and leaves this object unchanged. The same holds
            // for every file-based loader below.
            if (System.IO.File.Exists(fileName))
                this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }
        /// <summary>Загрузить объект из bin файла c архивацией.</summary>
        /// <param name="fileName">Полный путь к bin.Zip файлу.</param>
        public override void DeserializeFromBinFileZip(String fileName)
        {
            if (System.IO.File.Exists(fileName))
                this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        /// <summary>Загрузить объект из массива байт.</summary>
        /// <param name="data">Массив байт.</param>
        public override void DeserializeBin(Byte[] data)
        {
            // Discards the class name written by SerializeBin before reading the fields into this
            // instance.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        /// <summary>Загрузить объект из массива байт c архивацией.</summary>
        /// <param name="data">Массив байт c архивацией.</param>
        public override void DeserializeBinZip(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        /// <summary>Загрузить объект из GBufferReader.</summary>
        /// <param name="br">GBufferReader</param>
        public override void DeserializeBin(GBufferReader br)
        {
            // Reads in exactly the order SerializeBin writes: ID, Type slot, then Party slot. Any
            // change to one method must be mirrored in the other.
            Int32 hash = 0;

            this.ID = br.ReadInt64();

            hash = br.ReadInt32();
            if (hash == -1) //null
            {
                this.Type = null;
            }
            else if (hash == -2) //static object
            {
                Int64 objID;
                objID = br.ReadInt64();
                // A -2 slot whose static id is 0 or unregistered leaves the field null instead of
                // failing.
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    this.Type = (CreatureType)ClassCreator.StaticObjects[objID];
                else
                    this.Type = null;
            }
            else if (br.ContainReadObject(hash))//Was read object
                this.Type = (CreatureType)br.GetReadObject(hash);
            else
            {
                this.Type = (ClassCreator.Create(br.ReadString()) as CreatureType);
                if (this.Type != null)
                {
                    // The object is registered with the reader before its body is read, so
                    // references back to it inside that body resolve to this instance.
                    br.AddToReadObject(hash, this.Type);
                    this.Type.DeserializeBin(br);
                }
            }

            hash = br.ReadInt32();
            if (hash == -1) //null
            {
                this.s_Party = null;
            }
            else if (hash == -2) //static object
            {
                Int64 objID;
                objID = br.ReadInt64();
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    this.s_Party = (Party)ClassCreator.StaticObjects[objID];
                else
                    this.s_Party = null;
            }
            else if (br.ContainReadObject(hash))//Was read object
                this.s_Party = (Party)br.GetReadObject(hash);
            else
            {
                this.s_Party = (ClassCreator.Create(br.ReadString()) as Party);
                if (this.s_Party != null)
                {
                    br.AddToReadObject(hash, this.s_Party);
                    this.s_Party.DeserializeBin(br);
                }
            }
        }
        /// <summary>Дессериализация массива байт.</summary>
        /// <param name="data">Массив байт.</param>
        public static Creature DeserializeObject(Byte[] data)
        {
            // Hands the reader straight to DeserializeBin, which starts by reading the Int64 ID.
            // The data given here must therefore begin at the ID, not at the class name header.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }
        /// <summary>Дессериализация в GBufferReader.</summary>
        /// <param name="br">GBufferReader</param>
        public static Creature DeserializeObject(GBufferReader br)
        {
            Creature res = new Creature();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>Загрузить объект из GBufferReader с указанием полей (дессериализация для разной версии конфигурации).</summary>
        /// <param name="br">GBufferReader</param>
        /// <returns>Для загрузки объекта true, иначе false</returns>
        public override Boolean DeserializeBinVersionSafe(GBufferReader br)
        {
            // Expects the class name already consumed, as happens on the nested path after
            // ClassCreator.Create, and starts at the field count. Any exception ends the loop, is
            // logged through Error.AddError and makes the result false. Fields read before the
            // failure keep their new values.
            Boolean loaded = true;
            try
            {
                Int32 count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e) { loaded = false; Error.AddError(e.Message); }
            return loaded;
        }

        /// <summary>
        /// Reads the two key strings and the end position, then dispatches to a ReadField reader by
        /// the first key, falling back to the second. When neither key is known, the reader seeks
        /// to the end position so the next field starts in the right place. A matched reader must
        /// consume exactly its value, since the end position is not used in that case.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            String hashID = br.ReadString();
            String hashName = br.ReadString();
            Int32 lastPos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Creature." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Creature." + hashName + " not found. Goto next field.");
                    br.Position = lastPos;
                }
            }
        }

        //! Загрузить объект из bin файла c архивацией с указанием полей (дессериализация для разной версии конфигурации).
        //! param name fileName - Полный путь к bin.Zip файлу.
        public override void DeserializeFromBinFileVersionSafeZip(String fileName)
        {
            // Decompresses the file before the version-safe load. A missing file leaves the object
            // unchanged.
            if (System.IO.File.Exists(fileName))
                this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        //! Загрузить объект из bin файла с указанием полей (дессериализация для разной версии конфигурации).
        //! param name fileName - Полный путь к bin файлу.
        public override void DeserializeFromBinFileVersionSafe(String fileName)
        {
            if (System.IO.File.Exists(fileName))
                this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }

        //! Загрузить объект из массива байт  с указанием полей (дессериализация для разной версии конфигурации).
        //! param name data - Массив байт.
        public override void DeserializeBinVersionSafe(Byte[] data)
        {
            // Passes the whole buffer, starting at offset 0, to the reader-based overload, which
            // begins by reading the field count.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }

        //! Загрузить объект из массива байт c архивацией с указанием полей (дессериализация для разной версии конфигурации).
        //! param name data - Массив байт c архивацией.
        public override void DeserializeBinVersionSafeZip(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>Дессериализация массива байт с указанием полей (дессериализация для разной версии конфигурации).</summary>
        /// <param name="data">Массив байт.</param>
        public static Creature DeserializeObjectVersionSafe(Byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>Дессериализация в GBufferReader с указанием полей (дессериализация для разной версии конфигурации).</summary>
        /// <param name="br">GBufferReader</param>
        public static Creature DeserializeObjectVersionSafe(GBufferReader br)
        {
            Creature res = new Creature();
            res.DeserializeBinVersionSafe(br);
            return res;
        }

        #endregion Load Bin

        #region Size
        //! Подсчет количества объектов
        //! param name pc - класс содержащий счетчик объектов.
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Adds to the progress totals: one MaxValue step before and one after this object, and
            // one IncMax(1) for a nonzero ID. A reference written by static id, or one already in
            // pc.ObjSet, adds one IncMax(1); a first-seen object is added to the set and counted
            // recursively. For example, with a nonzero ID, a static Type and a null Party, this
            // makes two MaxValue steps and two IncMax(1) calls.
            pc.MaxValue++;

            if (this.ID != 0) { pc.IncMax(1); };
            if (this.Type != null)
            {
                if (this.Type.CreatureType_ObjectID != 0) { pc.IncMax(1); }
                else if (!pc.ObjSet.Contains(this.Type.GetHashCode()))
                {
                    pc.ObjSet.Add(this.Type.GetHashCode());
                    this.Type.CalcMaxSize(pc);
                }
                else { pc.IncMax(1); }
            }

            if (this.s_Party != null)
            {
                if (this.s_Party.Party_ObjectID != 0) { pc.IncMax(1); }
                else if (!pc.ObjSet.Contains(this.s_Party.GetHashCode()))
                {
                    pc.ObjSet.Add(this.s_Party.GetHashCode());
                    this.s_Party.CalcMaxSize(pc);
                }
                else { pc.IncMax(1); }
            }

            pc.MaxValue++;
        }

        #endregion Size

        #region Save
        //! Сохранить объект в файл
        //! param name fileName - Полный путь к файлу.
        //! param name prg - ссылка на объект ProgressCalc.
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Totals are computed before any record is written, so the saver given prg can report
            // progress against them.
            if (prg != null)
                this.CalcMaxSize(prg);

            byte[] resData = null;

            // Builds the whole record stream in memory and writes the file only after the saver is
            // disposed. SaveStr instead hands the file name to the saver.
            using (FileStringSaver sv = new FileStringSaver(prg))
            {
                // The root record is tagged with this object's GetHashCode as an unsigned decimal
                // string, the same form nested references use.
                Save(sv, "Creature", "331D38BD0806C306", ((UInt32)this.GetHashCode()).ToString());
                resData = sv.ToArray();
            }

            System.IO.File.WriteAllBytes(fileName, resData);
        }

        //! Сохранить объект в файл (формат переносимый)
        //! param name fileName - Полный путь к файлу.
        //! param name prg - ссылка на объект ProgressCalc.
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Creature", "331D38BD0806C306", ((UInt32)this.GetHashCode()).ToString());
            }
        }

        //Save (FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Record stream layout: an 'O' record opens the object, 'P' records carry properties,
            // and an 'E' record with the same name and FieldID closes it. An empty objID writes a
            // root record without class or field ids.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "331D38BD0806C306", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (this.ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
            }

            // Type is written in one of three forms. A nonzero CreatureType_ObjectID gives a 'P'
            // record carrying StaticID. A first-seen object gives a full nested block opened under
            // this field's FieldID. An already-written object gives a 'P' record carrying only its
            // Hash, which Load resolves through sr.Objects.
            if (this.Type != null)
            {
                if (this.Type.CreatureType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "1F1D3A69F6082098", StaticID = this.Type.CreatureType_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(this.Type.GetHashCode()))
                {
                    // The hash goes into fs.ObjSet before the nested save runs. A reference back
                    // to this Type from inside its own data becomes a hash-only record instead of
                    // recursing.
                    fs.ObjSet.Add(this.Type.GetHashCode());
                    this.Type.Save(fs, "Type", "1F1D3A69F6082098", ((UInt32)this.Type.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "Type", Hash = ((UInt32)this.Type.GetHashCode()).ToString(), ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "1F1D3A69F6082098" });
                }
            }

            // Same three-way choice as for Type, applied to the party, so a party shared by
            // several creatures is written in full once per save.
            if (this.s_Party != null)
            {
                if (this.s_Party.Party_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "s_Party", ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "5F1D38C3EF06C5CC", StaticID = this.s_Party.Party_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(this.s_Party.GetHashCode()))
                {
                    fs.ObjSet.Add(this.s_Party.GetHashCode());
                    this.s_Party.Save(fs, "s_Party", "5F1D38C3EF06C5CC", ((UInt32)this.s_Party.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "s_Party", Hash = ((UInt32)this.s_Party.GetHashCode()).ToString(), ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "5F1D38C3EF06C5CC" });
                }
            }

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        #endregion Save

        #region Load
        //! Загрузить объект из файла
        //! param name fileName - Полный путь к файлу.
        //! param name prg - ссылка на объект ProgressCalc.
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }

        //! Загрузить объект из файла (формат переносимый)
        //! param name fileName - Полный путь к файлу.
        //! param name prg - ссылка на объект ProgressCalc.
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        //! Загрузить объект из файла
        //! param name sr - объект FileStringLoader из которого загружается объект.
        public override void Load(FileStringLoader sr)
        {
            // Reads records until an 'E' record closes this object or the stream ends, and
            // dispatches on FieldID. A record with an unrecognised FieldID is read and dropped as
            // a single record.
            while (!sr.EndFile)
            {
                FSItem fsItem = sr.Read();
                if (fsItem.Mode == 'E') break;

                switch (fsItem.FieldID)
                {
                    case "31826FA7165422C5": //ID
                        {
                            FSItem fsVItem = fsItem;
                            // An ID record of any type other than "Long" is treated as a block:
                            // records are consumed until the 'E' record that closes this field,
                            // and ID is left unchanged.
                            if (fsItem.FieldType == "Long")
                            {
                                if (fsVItem.Mode == 'E' && fsVItem.FieldID == "31826FA7165422C5") break;
                                this.ID = fsVItem.AsLong();
                            }
                            else
                            {
                                if (fsVItem.Mode == 'E' && fsVItem.FieldID == "31826FA7165422C5") break;
                                do { fsVItem = sr.Read(); if (fsVItem.Mode == 'E' && fsVItem.FieldID == "31826FA7165422C5") break; } while (!sr.EndFile);
                            }
                            break;
                        }

                    case "1F1D3A69F6082098": //Type
                        {
                            FSItem fsVItem = fsItem;
                            // Resolves Type in order: a nonzero StaticID registered in
                            // StaticObjects gives that instance; a nonzero Hash already present in
                            // sr.Objects gives the instance loaded earlier. Otherwise, when the
                            // record opens a nested block rather than being a 'P', a new
                            // CreatureType is created and loaded from the following records.
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "124284C64C3CFB62")
                            {
                                if (fsVItem.Mode == 'E' && fsVItem.FieldID == "1F1D3A69F6082098") break;
                                Int64 static_id = 0;
                                UInt32 hash = 0;
                                CreatureType res = null;
                                if (!String.IsNullOrEmpty(fsVItem.StaticID) && fsVItem.StaticID != "0")
                                    Int64.TryParse(fsVItem.StaticID, out static_id);
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    res = (CreatureType)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    if (!String.IsNullOrEmpty(fsVItem.Hash) && fsVItem.Hash != "0")
                                        UInt32.TryParse(fsVItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        res = (CreatureType)sr.Objects[hash];
                                    else
                                    {
                                        // A 'P' record whose hash is not yet known has no body to
                                        // read, so Type becomes null. That happens when the
                                        // referenced object appears later in the stream than this
                                        // reference.
                                        if (fsVItem.Mode != 'P')
                                        {
                                            res = new CreatureType();
                                            // The new object is stored under its hash before Load
                                            // reads its body, so references back to it inside that
                                            // body find it.
                                            if (hash != 0)
                                                sr.Objects[hash] = res;
                                            res.Load(sr);
                                        }
                                    }
                                }
                                // Assigns even when resolution produced null, replacing any Type
                                // this creature already had.
                                this.Type = res;
                            }
                            else
                            {
                                if (fsVItem.Mode == 'E' && fsVItem.FieldID == "1F1D3A69F6082098") break;
                                do { fsVItem = sr.Read(); if (fsVItem.Mode == 'E' && fsVItem.FieldID == "1F1D3A69F6082098") break; } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "5F1D38C3EF06C5CC": //s_Party
                        {
                            FSItem fsVItem = fsItem;
                            // Same resolution order as for Type: static id, then loader hash, then
                            // a nested block. The loaded Party is shared by every later record
                            // carrying the same hash.
                            if (fsItem.FieldType == "Class" && fsItem.ClassID == "2B1BB2B58F061623")
                            {
                                if (fsVItem.Mode == 'E' && fsVItem.FieldID == "5F1D38C3EF06C5CC") break;
                                Int64 static_id = 0;
                                UInt32 hash = 0;
                                Party res = null;
                                if (!String.IsNullOrEmpty(fsVItem.StaticID) && fsVItem.StaticID != "0")
                                    Int64.TryParse(fsVItem.StaticID, out static_id);
                                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    res = (Party)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    if (!String.IsNullOrEmpty(fsVItem.Hash) && fsVItem.Hash != "0")
                                        UInt32.TryParse(fsVItem.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        res = (Party)sr.Objects[hash];
                                    else
                                    {
                                        if (fsVItem.Mode != 'P')
                                        {
                                            res = new Party();
                                            if (hash != 0)
                                                sr.Objects[hash] = res;
                                            res.Load(sr);
                                        }
                                    }
                                }
                                this.s_Party = res;
                            }
                            else
                            {
                                if (fsVItem.Mode == 'E' && fsVItem.FieldID == "5F1D38C3EF06C5CC") break;
                                do { fsVItem = sr.Read(); if (fsVItem.Mode == 'E' && fsVItem.FieldID == "5F1D38C3EF06C5CC") break; } while (!sr.EndFile);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Parses the text, looks for a "Creature" object under the root and applies it only when
        /// it has at least one field. The root is freed in the finally block on both success and
        /// failure, and the caught exception is thrown again.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem res = sr.RootObject.ReadObject("Creature");
                    try
                    {
                        if (res != null && res.Fields != null && res.Fields.Count > 0)
                            LoadMod(res);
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

        //! Загрузить объект из ReadItem
        //! param name sr - объект ReadItem.
        public override void LoadMod(ReadItem sr)
        {
            // Overlay load: only fields present in the item change. For Type and s_Party, a
            // ValueID found in ClassCreator.AllStaticObjects replaces the reference, while a
            // ValueID of 0 or an unknown one leaves it as it was. Without a ValueID, the mod data
            // is applied in place to the existing nested object, which may be shared with other
            // creatures.
            if (sr == null)
                return;
            Int64 obj_id = 0;
            ReadItem rdItem = null;
            if (sr.Exists("ID"))
                this.ID = sr.ReadInt64("ID");
            if (sr.Exists("Type"))
            {
                rdItem = sr.ReadObject("Type");
                if (rdItem != null)
                {
                    if (rdItem.Exists("ValueID"))
                    {
                        obj_id = rdItem.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            this.Type = (CreatureType)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else if (this.Type != null)
                        this.Type.LoadMod(rdItem);
                }
            }
            if (sr.Exists("s_Party"))
            {
                rdItem = sr.ReadObject("s_Party");
                if (rdItem != null)
                {
                    if (rdItem.Exists("ValueID"))
                    {
                        obj_id = rdItem.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            this.s_Party = (Party)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else if (this.s_Party != null)
                        this.s_Party.LoadMod(rdItem);
                }
            }
        }

        /// <summary>
        /// Same parse-and-free wrapper as LoadMod(string), but it dispatches to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem res = sr.RootObject.ReadObject("Creature");
                    try
                    {
                        if (res != null && res.Fields != null && res.Fields.Count > 0)
                            InitMod(res);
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

        //! Инициализация объекта из ReadItem
        //! param name sr - объект ReadItem.
        public override void InitMod(ReadItem sr)
        {
            // Unlike LoadMod, this ignores ID and never edits nested objects in place. It only
            // rebinds Type and s_Party to registered static objects named by ValueID, and ids that
            // are 0 or unknown leave the old reference.
            if (sr == null)
                return;
            Int64 obj_id = 0;
            ReadItem rdItem = null;
            if (sr.Exists("Type"))
            {
                rdItem = sr.ReadObject("Type");
                if (rdItem != null && rdItem.Exists("ValueID"))
                {
                    obj_id = rdItem.ReadInt64("ValueID");
                    if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                        this.Type = (CreatureType)ClassCreator.AllStaticObjects[obj_id];
                }
            }
            if (sr.Exists("s_Party"))
            {
                rdItem = sr.ReadObject("s_Party");
                if (rdItem != null && rdItem.Exists("ValueID"))
                {
                    obj_id = rdItem.ReadInt64("ValueID");
                    if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                        this.s_Party = (Party)ClassCreator.AllStaticObjects[obj_id];
                }
            }
        }

        #endregion Load
        #region Serialize
        //! Сериализовать объект Creature в тег tag_name
        //! param name tag_name - Имя тега.
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to "Creature", the tag that LoadMod, InitMod and
            // Deserialize look for by default.
            if (tag_name == "")
                tag_name = "Creature";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        //! Сериализовать объект Creature в тег tag_name
        //! param name sw - тег в котором сериализуется объект.
        //! param name tag_name - Имя тега.
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "Creature";
            if (sw == null)
                sw = new GStringWriter();

            // Writes the opening tag, then a fixed ClassID that Deserialize compares before
            // filling fields. ID is written even when it is 0, unlike the record and pack formats,
            // which skip a zero ID.
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3683162454793569030);
            sw.WriteField("ID", this.ID);

            if (this.Type != null)
            {
                // A Type with a nonzero CreatureType_ObjectID is written as an id only. Otherwise
                // its hash field is always written, and its nested body is written only while the
                // hash is not yet in sw.ObjSet, so later references carry just the hash.
                if (this.Type.CreatureType_ObjectID != 0)
                {
                    sw.WriteField("Type.ObjectID", this.Type.CreatureType_ObjectID);
                }
                else
                {
                    sw.WriteField("Type.Hash", this.Type.GetHashCode());
                    if (!sw.ObjSet.Contains(this.Type.GetHashCode()))
                    {
                        this.Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(this.Type.GetHashCode());
                    }
                }
            }

            if (this.s_Party != null)
            {
                // Same id-or-hash choice for the party, under field names prefixed with "s_Party".
                if (this.s_Party.Party_ObjectID != 0)
                {
                    sw.WriteField("s_Party.ObjectID", this.s_Party.Party_ObjectID);
                }
                else
                {
                    sw.WriteField("s_Party.Hash", this.s_Party.GetHashCode());
                    if (!sw.ObjSet.Contains(this.s_Party.GetHashCode()))
                    {
                        this.s_Party.Serialize(sw, "s_Party");
                        sw.ObjSet.Add(this.s_Party.GetHashCode());
                    }
                }
            }

            sw.WriteEndObject(tag_name);
        }

        //Deserialize Creature
        //! param name data - строка содержащая данные для инициализации.
        //! param name tag_name - Имя тега.
        //! param name isStatic - is static flag.
        public new static Creature Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when the root or the tag is missing or the tag has no fields. When the
            // tag exists but ClassID differs, a new Creature with default fields is still
            // returned.
            if (tag_name == "")
                tag_name = "Creature";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem res = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (res != null && res.Fields != null && res.Fields.Count > 0)
                        {
                            Creature val = new Creature();
                            if (res.ReadInt64("ClassID") == 3683162454793569030)
                                val.Deserialize(res, isStatic);
                            return val;
                        }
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
            return null;
        }

        //Deserialize Creature
        //! param name sr - объект ReadItem.
        //! param name isStatic - is static flag.
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Both references are cleared first, so a field missing from the data ends up null.
            // This differs from LoadMod, which keeps existing values.
            Type = null;
            s_Party = null;
            if (sr != null)
            {
                Int32 hash = 0;
                Int64 obj_id = 0;
                // The non-short-circuit & evaluates both sides but still requires isStatic to be
                // true. A nonzero id is registered in AllStaticObjects only when it is not already
                // taken, so the first object loaded with a given id stays registered.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.Creature_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.Creature_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.Creature_ObjectID))
                        ClassCreator.AllStaticObjects[this.Creature_ObjectID] = this;
                }
                // Read unconditionally, so the ID in the data always replaces the current one.
                ID = sr.ReadInt64("ID");
                if (sr.Exists("Type.ObjectID"))
                {
                    // Static references are looked up in ClassCreator.StaticObjects here, not in
                    // AllStaticObjects. An id found in neither place leaves Type null.
                    obj_id = sr.ReadInt64("Type.ObjectID");
                    if (obj_id != 0 && (ClassCreator.StaticObjects.ContainsKey(obj_id)))
                        Type = (CreatureType)ClassCreator.StaticObjects[obj_id];
                }
                else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    // A nonzero hash already known to the string reader reuses that instance.
                    // Otherwise a new CreatureType is built from the nested "Type" object and
                    // recorded under its hash only after it is fully read.
                    hash = sr.ReadInt32("Type.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        Type = (CreatureType)sr.StringReader.Objects[hash];
                    else
                    {
                        Type = new CreatureType();
                        ReadItem obj = sr.ReadObject("Type");
                        Type.Deserialize(obj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Type;
                    }
                }
                if (sr.Exists("s_Party.ObjectID"))
                {
                    obj_id = sr.ReadInt64("s_Party.ObjectID");
                    if (obj_id != 0 && (ClassCreator.StaticObjects.ContainsKey(obj_id)))
                        s_Party = (Party)ClassCreator.StaticObjects[obj_id];
                }
                else if (sr.Exists("s_Party") || sr.Exists("s_Party.Hash"))
                {
                    // Same hash-or-nested resolution as for Type. A later creature in the same
                    // data that carries this hash gets the same Party instance.
                    hash = sr.ReadInt32("s_Party.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        s_Party = (Party)sr.StringReader.Objects[hash];
                    else
                    {
                        s_Party = new Party();
                        ReadItem obj = sr.ReadObject("s_Party");
                        s_Party.Deserialize(obj, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = s_Party;
                    }
                }
            }
        }
        #endregion Serialize
    }
}
