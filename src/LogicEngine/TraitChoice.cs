/*
 * Holds a reference to a Trait together with an integer Chance that starts at 100, and moves that
 * pair through several persistence formats: packed dictionary lists, raw binary, tagged and
 * versioned binary, an item stream written by FileStringSaver and read by FileStringLoader, and a
 * text form also used for mod data. Pack leaves the handling of the Trait to Trait.Pack. The
 * binary, item-stream and text writers encode the Trait in one of three ways: by static object id
 * when it has one, by a per-session key when it was already written, or in full the first time it
 * is seen. The matching readers check the static registry, then the objects already read in the
 * session, and only then build a new Trait, so a Trait shared by several holders stays shared
 * after loading. The versioned binary reader dispatches each field record through the static
 * ReadField table.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// The Trait reference is shared, not deep-copied, by CopyFrom, the copy constructor and Clone,
    /// so changes made through one holder's Trait show in every holder of it.
    /// </summary>
    public class TraitChoice : IPackable, IClonable
    {
        //---------------
        //Static part
        //---------------

        private delegate void DReadTraitChoiceField(GBufferReader br, TraitChoice obj);

        /// <summary>
        /// Maps a field key string to the routine that reads that field's payload into an instance.
        /// Each field is entered under two keys, the hash of its stored ids and the hash of its
        /// name and type. These match the two strings SerializeBinVersionSafe writes at the start
        /// of each field record, so a record can still be matched when only one of them is known.
        /// </summary>
        private static Dictionary<string, DReadTraitChoiceField> ReadField;
        /// <summary>
        /// Fills ReadField once, before any instance reads versioned data.
        /// </summary>
        static TraitChoice()
        {
            ReadField = new Dictionary<string, DReadTraitChoiceField>();

            // Both keys point to the same reader. It must consume exactly the payload
            // SerializeBinVersionSafe wrote for Trait, because DeserializeFieldVersionSafe does
            // not seek to the stored end position after a successful read.
            ReadField[Utils.GetHash("Trait", "Trait")] = ReadField[Utils.GetHash(2297929432515549621L, 1126457751758280828L)] = (br, obj) =>
                {
                    int num = 0;

                    // The leading int picks the encoding: -1 is a null Trait, and -2 is followed
                    // by an int64 static object id. Any other value is the writer's HashID of the
                    // Trait, which is either an object already read from this buffer or is
                    // followed by a full record.
                    num = br.ReadInt32();
                    if (num == -1)
                        obj.Trait = null;
                    else
                        if (num == -2)
                    {
                        long lid = br.ReadInt64();
                        // A zero id, or one absent from ClassCreator.StaticObjects, gives a null
                        // Trait instead of an exception.
                        if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                            obj.Trait = ClassCreator.StaticObjects[lid] as Trait;
                        else
                            obj.Trait = null;
                    }
                    else
                        if (br.ContainReadObject(num))
                        obj.Trait = br.GetReadObject(num) as Trait;
                    else
                    {
                        // A new record starts with the type name, which ClassCreator.Create turns
                        // into an instance; if Create gives nothing that is a Trait, the field
                        // stays null.
                        string hashName = br.ReadString();
                        obj.Trait = ClassCreator.Create(hashName) as Trait;
                        if (obj.Trait != null)
                        {
                            // Registering the number before reading the body lets a reference back
                            // to this same Trait from inside its own data resolve to this instance
                            // instead of building a second one.
                            br.AddToReadObject(num, obj.Trait);
                            // The nested Trait is read with its versioned reader, which starts at
                            // its field count now that the type name has been consumed.
                            obj.Trait.DeserializeBinVersionSafe(br);
                        }
                    }
                };

            // Chance is stored as a bare int32 with no marker.
            ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(4603772458556791455L, 1L)] = (br, obj) =>
                {
                    obj.Chance = br.ReadInt32();
                };
        }

        //---------------
        //Dynamic part
        //---------------
        #region Static & Cached data

        private string EditorObjectName_;
        public string EditorObjectName
        {
            get { return EditorObjectName_; }
            set { EditorObjectName_ = value; }
        }
        /// <summary>
        /// Raised only by the parameterless constructor; objects built by the copy constructor or
        /// Clone do not trigger it.
        /// </summary>
        public static Action<TraitChoice> OnObjectCreated = null;
        private int hashID = 0;
        /// <summary>
        /// The binary writers use a HashID as an object's deduplication key, as SerializeBin does
        /// with Trait.HashID. The parameterless constructor sets the field, but the copy
        /// constructor leaves it at 0, so the first read of the property on a copy draws a fresh
        /// value from ClassCreator.NewHash.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }
        /// <summary>
        /// Pack treats a nonzero value found in ClassCreator.StaticObjects as a registered shared
        /// object. In this class the backing field is set only by Deserialize when isStatic is
        /// true.
        /// </summary>
        public long Static_ObjectID
        {
            get { return TraitChoice_ObjectID; }
        }
        /// <summary>
        /// Pack_ID holds the id of the last Pack session that wrote this object, and Pack_Num holds
        /// its number in that session's list. Together they let Pack emit a back-reference instead
        /// of packing the object twice.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        public TraitChoice PrototypeObject = null;
        public long TraitChoice_ObjectID = 0;

        #endregion
        #region Fields

        public Trait Trait = null;

        /// <summary>
        /// Clear sets this to 0, and InitMod never touches it.
        /// </summary>
        public int Chance = 100;

        #endregion
        #region Create, Destroy, Assign, Clone, Clear

        /// <summary>
        /// Takes a fresh hash before raising OnObjectCreated, so a handler already sees a nonzero
        /// hashID.
        /// </summary>
        public TraitChoice()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
            //inherited classes override this
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            //inherited classes override this
        }
        ~TraitChoice()
        {
        }
        /// <summary>
        /// Shallow copy into an existing object. A null source leaves this object unchanged, and
        /// hash, pack and static ids are not copied.
        /// </summary>
        public void CopyFrom(TraitChoice obj)
        {
            if (obj == null)
                return;

            this.Trait = obj.Trait;
            this.Chance = obj.Chance;
        }
        /// <summary>
        /// Shallow copy: the new object points at the source's Trait instance. A null source leaves
        /// the field defaults, Chance 100 and Trait null. hashID stays 0 because this constructor
        /// does not chain to the parameterless one.
        /// </summary>
        public TraitChoice(TraitChoice obj)
        {
            if (obj == null)
                return;

            if (obj.Trait != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Trait.Static_ObjectID))
                    this.Trait = obj.Trait;
                else
                    this.Trait = obj.Trait;
            }
            else
                this.Trait = null;

            this.Chance = obj.Chance;
        }
        /// <summary>
        /// Clears the referenced Trait in place rather than dropping the reference, so every holder
        /// sharing that Trait sees it cleared. Chance becomes 0, not the default 100.
        /// </summary>
        public void Clear()
        {
            this.Trait.Clear();
            this.Chance = 0;
        }

        /// <summary>
        /// Returns a shallow copy through the copy constructor; see its notes on Trait sharing and
        /// the unset hash.
        /// </summary>
        public TraitChoice Clone()
        {
            return new TraitChoice(this);
        }

        public object CloneObject()
        {
            //interface IClonable implementation
            //do not inherited
            return new TraitChoice(this);
        }

        #endregion
        //---------------
        //IPackable
        //---------------
        #region IPackable, Pack, UnPack
        public List<Dictionary<string, object>> PackObject()
        {
            // UnPackObject starts from index 0, so the root's dictionary must be the first one
            // added to the list. That holds here because the list starts empty.
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each call a new pack id, marking which objects were
            // already packed in this call.
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Returns a reference string made of the type name, '#' and a number, and adds this
        /// object's dictionary to packList only on its first visit in a session. For example, if
        /// Global.AddItem gave 3 on the first call, that call and any later call with the same
        /// packID both return "TraitChoice#3", and only the first adds a dictionary.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string resultType = this.GetType().Name;
            // A registered static object is not copied into the list at all; the reference carries
            // its static id instead of a list number.
            if (Static_ObjectID != 0 & ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return resultType + "#" + Static_ObjectID;
            }
            if (this.Pack_ID == packID)
            {
                return resultType + "#" + Pack_Num;
            }
            Dictionary<string, object> pack = new Dictionary<string, object>();
            int num = Global.AddItem<Dictionary<string, object>>(packList, pack);
            // The session id and number are stored before the Trait is packed. If the Trait's data
            // leads back to this object, the recursion stops at the back-reference branch above.
            this.Pack_ID = packID;
            this.Pack_Num = num;
            pack["Pack_Num"] = num;

            // A null Trait is left out of the dictionary, and UnPack then leaves the field at its
            // null default.
            if (this.Trait != null)
                pack["Trait"] = this.Trait.Pack(packList, packID);
            pack["Chance"] = this.Chance;
            return resultType + "#" + num;
        }
        /// <summary>
        /// Gives null for a null or empty list or a null first entry. A fresh objList per call
        /// means index references are resolved only within this one list.
        /// </summary>
        public static TraitChoice UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0)
            {
                if (packList[0] != null)
                {
                    Dictionary<int, object> objList = new Dictionary<int, object>();
                    return UnPack(packList, 0, objList) as TraitChoice;
                }
                else return null;
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            object result;
            // Ids with any bit set above the low 32 are static object ids; the rest are list
            // indices. For example, id 5 reads packList[5], while id 0x100000000 is looked up in
            // ClassCreator.StaticObjects and gives null when absent.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int idx = (int)id;
                if (objList.TryGetValue(idx, out result))
                    return result;
                // An index past the end of the list gives null.
                if (idx < packList.Count)
                {
                    Dictionary<string, object> pack = packList[idx];
                    TraitChoice obj = new TraitChoice();
                    // The new object is recorded under its index before its fields are read, so a
                    // reference back to this index while reading them resolves to this instance.
                    objList[idx] = obj;
                    if (pack.TryGetValue("Pack_Num", out result))
                        obj.Pack_Num = Convert.ToInt32(result);
                    if (pack.TryGetValue("Trait", out result))
                        obj.Trait = ClassCreator.UnPack(result, packList, objList) as Trait;
                    if (pack.TryGetValue("Chance", out result))
                        obj.Chance = Convert.ToInt32(result);

                    return obj;
                }
                else return null;
            }
            return null;
        }
        #endregion
        #region Serialize Binary

        #region Version UNSAFE

        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return (bw.ToArray());
            }
        }
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the type name, then the Trait, then Chance, with no field tags, so DeserializeBin
        /// must read them in exactly this order and the two must change together. The reader begins
        /// at the int after the name, so a caller of DeserializeBin(GBufferReader) must consume the
        /// name first, as the Trait reader does with its type name.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("TraitChoice");
            if (Trait == null)
                bw.Write(-1);
            else
                if (Trait.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Trait.Static_ObjectID);
            }
            else
            {
                // A Trait with no static id is keyed by its HashID. For example, two TraitChoice
                // objects sharing a Trait with HashID 7 and written to the same writer produce 7
                // followed by the Trait's data the first time, and only 7 the second time.
                int num = Trait.HashID;
                bw.Write(num);
                if (!bw.ContainSavedObject(num))
                {
                    bw.AddToSaveObject(num);
                    Trait.SerializeBin(bw);
                }
            }

            bw.Write(Chance);
        }

        #endregion

        #region Version SAFE

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the versioned form: the type name, an int, and then one record per field. Each
        /// record holds the field's hash-id string, its name-hash string, an int end position and
        /// the payload. The end position lets a reader skip a record it has no reader for, so
        /// fields can be added or removed without breaking older data.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("TraitChoice");
            // DeserializeBinVersionSafe reads this int as the number of field records that follow,
            // so it must equal the count of records written below, two here.
            bw.Write(2); //version

            //---------------------
            bw.Write(Utils.GetHash(2297929432515549621L, 1126457751758280828L));
            bw.Write(Utils.GetHash("Trait", "Trait"));

            // The int written here is only a placeholder. Once the payload is written, it is
            // replaced by the absolute position where the payload ends, not a byte count. For
            // example, a placeholder at 40 with the payload ending at 49 ends up holding 49.
            int infoPos = bw.Position;
            bw.Write(infoPos); //посчитаем длину данного поля и запишем по адресу infoPos
            if (Trait == null)
                bw.Write(-1);
            else
                if (Trait.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Trait.Static_ObjectID);
            }
            else
            {
                int num = Trait.HashID;
                bw.Write(num);
                if (!bw.ContainSavedObject(num))
                {
                    bw.AddToSaveObject(num);
                    Trait.SerializeBinVersionSafe(bw);
                }
            }
            int lastPos = bw.Position;
            bw.Position = infoPos;
            bw.Write(lastPos); //длина поля
            // Moving back to lastPos is needed so the next record is appended after this payload
            // instead of overwriting it.
            bw.Position = lastPos;
            //---------------------
            bw.Write(Utils.GetHash(4603772458556791455L, 1L));
            bw.Write(Utils.GetHash("Chance", "int"));

            infoPos = bw.Position;
            bw.Write(infoPos); //посчитаем длину данного поля и запишем по адресу infoPos
            bw.Write(Chance);
            lastPos = bw.Position;
            bw.Position = infoPos;
            bw.Write(lastPos); //длина поля
            bw.Position = lastPos;
        }

        public void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }
        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the unversioned form, starting at the Trait int after the caller has read the type
        /// name. It resolves the Trait like the Trait entry of ReadField, except that nested Traits
        /// are read with DeserializeBin. Chance is read last and unconditionally.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int num = 0;

            num = br.ReadInt32();
            if (num == -1)
                Trait = null;
            else
                if (num == -2)
            {
                long lid = br.ReadInt64();
                if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                    Trait = ClassCreator.StaticObjects[lid] as Trait;
                else
                    Trait = null;
            }
            else
                if (br.ContainReadObject(num))
                Trait = br.GetReadObject(num) as Trait;
            else
            {
                string hashName = br.ReadString();
                Trait = ClassCreator.Create(hashName) as Trait;
                if (Trait != null)
                {
                    br.AddToReadObject(num, Trait);
                    Trait.DeserializeBin(br);
                }
            }

            Chance = br.ReadInt32();
        }

        public static TraitChoice DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds a default object and fills it, so both fields come from the data rather than from
        /// defaults.
        /// </summary>
        public static TraitChoice DeserializeObject(GBufferReader br)
        {
            TraitChoice result = new TraitChoice();
            result.DeserializeBin(br);
            return result;
        }

        /// <summary>
        /// Expects the reader at the field count that follows the type name. Any exception while
        /// reading stops the loop, is logged through Error.AddError and makes the result false.
        /// Fields already read keep their new values, so the object can end up partly loaded.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int num = br.ReadInt32();
                for (int i = 0; i < num; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                result = false;
        Error.AddError(e.Message);
            }
            return result;
        }
        /// <summary>
        /// Each record starts with the two key strings and the end position written by
        /// SerializeBinVersionSafe. The hash id is tried first, then the name hash, and a miss on
        /// the first key is logged even when the second one succeeds. When neither is known, the
        /// reader jumps to the stored end position, so an unknown field costs two log entries and
        /// the next record still starts in the right place.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int infoPos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
        Error.AddError("DeserializeBinVersionSafe: HashID TraitChoice."+hashName+" not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
        Error.AddError("DeserializeBinVersionSafe: HashName TraitChoice."+hashName+" not found. Goto next field.");
                    br.Position = infoPos;
                }
            }
        }

        /// <summary>
        /// A missing file is ignored without notice, and the success flag from
        /// DeserializeBinVersionSafe is dropped.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public static TraitChoice DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static TraitChoice DeserializeObjectVersionSafe(GBufferReader br)
        {
            TraitChoice result = new TraitChoice();
            result.DeserializeBinVersionSafe(br);
            return result;
        }

        #endregion

        #endregion

        #region New Save

        /// <summary>
        /// Sizes pc to match the items Save writes: the opening item, the Trait, Chance and the
        /// closing item. A static Trait, or one already seen, adds one step; a Trait met for the
        /// first time adds its own nested count. It uses the same Trait_ObjectID test and hash-code
        /// set as Save, so both take the same branches. For example, with a null Trait it adds two
        /// to MaxValue directly and calls IncMax once.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (Trait != null)
            {
                if (Trait.Trait_ObjectID != 0)
                    pc.IncMax();
                else
                {
                    if (!pc.ObjSet.Contains(Trait.GetHashCode()))
                    {
                        pc.ObjSet.Add(Trait.GetHashCode());
                        Trait.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax();
                }
            }

            // Chance is always counted because Save always writes it.
            pc.IncMax();

            pc.MaxValue += 1;
        }

        /// <summary>
        /// When prg is given, the expected size is computed into it first. The whole item stream is
        /// then built in memory and written to the file in one call. The root's hash is this
        /// object's hash code as an unsigned decimal string.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            byte[] strData = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "TraitChoice", "05E3E2979B011673", ((uint)GetHashCode()).ToString(), "");
                strData = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, strData);
        }
        /// <summary>
        /// Same as Save, except the FileStringSaver is given the file name, so the bytes are not
        /// gathered here.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "TraitChoice", "05E3E2979B011673", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes one object as an item stream: an 'O' item opens it, 'P' items carry fields or
        /// references, and an 'E' item with the same name and objID closes it. Load matches fields
        /// by the FieldID strings and the Trait's ClassID, so these literals must stay identical to
        /// the ones in Load. An empty objID writes a bare 'O' item without class or field ids.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "05E3E2979B011673",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            else
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });
            if (this.Trait != null)
            {
                // A Trait with a static id is written as a single reference item; Load resolves
                // its StaticID through ClassCreator.StaticObjects.
                if (this.Trait.Trait_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "Trait",
                        ClassID = "0FA1FB5B6409987C",
                        FieldType = "Class",
                        FieldID = "1FE3E2A4D80119B5",
                        StaticID = Trait.Trait_ObjectID.ToString()
                    });
                }
                else
                {
                    // The Trait's hash code keys the set. The first sighting writes the full
                    // nested object, opened by an 'O' item carrying the Trait field's id. Later
                    // sightings write a 'P' item with just the hash, which Load resolves through
                    // sr.Objects.
                    if (!fs.ObjSet.Contains(Trait.GetHashCode()))
                    {
                        fs.ObjSet.Add(Trait.GetHashCode());
                        this.Trait.Save(fs, "Trait", "1FE3E2A4D80119B5", ((uint)Trait.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P')
                        {
                            Name = "Trait",
                            Hash = ((uint)Trait.GetHashCode()).ToString(),
                            ClassID = "0FA1FB5B6409987C",
                            FieldType = "Class",
                            FieldID = "1FE3E2A4D80119B5",
                        });
                }
            }

            // Chance is always written, so a zero Chance loads as zero.
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Chance",
                    FieldType = "Int",
                    FieldID = "3FE3E2A8C3011A9F",
                    Value = Chance.ToString()
                });
            }

            // A nested Load returns as soon as it reads an 'E' item, so every object opened here
            // must end with one.
            fs.Write(new FSItem('E')
            {
                Name = objName,
                FieldID = objID
            });
        }

        #endregion

        #region New Load
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until an 'E' item or end of file and sets fields by FieldID. Items with
        /// other FieldIDs, including this object's own opening item when loading from a file, match
        /// no case and are skipped one at a time.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item2 = sr.Read();

                if (item2.Mode == 'E') return; //дочитали структуру до конца

                switch (item2.FieldID)
                {
                    case "1FE3E2A4D80119B5":
                        {
                            FSItem fsi;
                            // A matching item resolves the Trait in this order: a static id in
                            // ClassCreator.StaticObjects, then a hash already loaded in this
                            // session, then, only for an 'O' item, a new Trait read from the
                            // following items. For example, a 'P' item with Hash "123" that comes
                            // after the object with that hash gives the same instance.
                            if (item2.FieldType == "Class" && item2.ClassID == "0FA1FB5B6409987C")
                            {
                                fsi = item2;
                                //---------------------------------------
                                if (fsi.Mode == 'E' && fsi.FieldID == "1FE3E2A4D80119B5") continue;
                                {
                                    long lid = 0;
                                    uint uid = 0;
                                    Trait iTrait = null;
                                    if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0")
                                        long.TryParse(fsi.StaticID, out lid);
                                    if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                                        iTrait = ClassCreator.StaticObjects[lid] as Trait;
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0")
                                            uint.TryParse(fsi.Hash, out uid);
                                        if (uid != 0 && sr.Exists(uid))
                                            iTrait = sr.Objects[uid] as Trait;
                                        else
                                        {
                                            if (fsi.Mode != 'P')
                                            {
                                                iTrait = new Trait();
                                                // The new Trait is registered under its hash before
                                                // its items are read, so a reference back to it from
                                                // inside resolves to this instance.
                                                if (uid != 0)
                                                    sr.Objects[uid] = iTrait;
                                                iTrait.Load(sr);
                                            }
                                        }
                                    }
                                    // Assigned even when nothing resolved, so an unresolvable
                                    // reference item clears any Trait set before.
                                    this.Trait = iTrait;
                                }
                                //---------------------------------------
                            }
                            else
                            {
                                // The item does not carry the expected type. Items are read and
                                // dropped until the closing item of this field or end of file,
                                // which skips a whole nested object of another type.
                                fsi = item2;
                                if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "1FE3E2A4D80119B5"))
                                {
                                    while (true)
                                    {
                                        fsi = sr.Read();
                                        if (fsi.Mode == 'E' && fsi.FieldID == "1FE3E2A4D80119B5")
                                            break;
                                        if (sr.EndFile)
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    case "3FE3E2A8C3011A9F":
                        {
                            FSItem fsi = item2;
                            // Chance is taken from an Int item's value; an item of another type is
                            // skipped up to its closing item, as for Trait.
                            if (item2.FieldType == "Int")
                            {
                                if (fsi.Mode != 'E' || fsi.FieldID != "3FE3E2A8C3011A9F")
                                    this.Chance = fsi.AsInt();
                            }
                            else
                            {
                                if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != "3FE3E2A8C3011A9F"))
                                {
                                    while (true)
                                    {
                                        fsi = sr.Read();
                                        if (fsi.Mode == 'E' && fsi.FieldID == "3FE3E2A8C3011A9F")
                                            break;
                                        if (sr.EndFile)
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
        #endregion
        #region Mod supporting
        /// <summary>
        /// Parses mod text, looks for a "TraitChoice" object and applies it only when that object
        /// has fields. The parsed tree is freed in the finally block whether LoadMod succeeds or
        /// throws, and exceptions reach the caller.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    ReadItem ri = gsr.RootObject.ReadObject("TraitChoice");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                        return;
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Patches only the entries present, unlike Deserialize, which resets Trait first. A Trait
        /// entry with ValueID links to an object in ClassCreator.AllStaticObjects, and an unknown
        /// or zero id leaves Trait unchanged. Without ValueID the existing Trait is edited in
        /// place, or created when null, so the change reaches every holder sharing that Trait.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long lid = 0;
            ReadItem ri = null;
            

            if (sr.Exists("Trait"))
            {
                ri = sr.ReadObject("Trait");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        lid = ri.ReadInt64("ValueID");
                        if (lid != 0 && ClassCreator.AllStaticObjects.ContainsKey(lid))
                            Trait = ClassCreator.AllStaticObjects[lid] as Trait;
                    }
                    else
                    {
                        if (Trait == null)
                            Trait = new Trait();
                        Trait.LoadMod(ri);
                    }
                }
            }
            if (sr.Exists("Chance"))
            {
                Chance = sr.ReadInt32("Chance");
            }
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    ReadItem ri = gsr.RootObject.ReadObject("TraitChoice");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                        return;
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally { gsr.RootObject.Free(); }
                }
            }
        }
        /// <summary>
        /// Only links the Trait by ValueID through ClassCreator.AllStaticObjects; inline Trait data
        /// and Chance are ignored.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long lid = 0;
            ReadItem ri = null;

            if (sr.Exists("Trait"))
            {
                ri = sr.ReadObject("Trait");
                if (ri != null)
                {
                    if (ri.Exists("ValueID"))
                    {
                        lid = ri.ReadInt64("ValueID");
                        if (lid != 0 && ClassCreator.AllStaticObjects.ContainsKey(lid))
                            Trait = ClassCreator.AllStaticObjects[lid] as Trait;
                    }
                }
            }
        }
        #endregion
        #region Serialize Text
        /// <summary>
        /// An empty tag name falls back to "TraitChoice".
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "TraitChoice";
            using (GStringWriter gsw = new GStringWriter())
            {
                Serialize(gsw, tag_name);
                return gsw.ToString();
            }
        }
        /// <summary>
        /// Writes ClassID first, which Deserialize(string, ...) compares before reading fields. A
        /// static Trait is written as its object id. Otherwise its hash code is always written, and
        /// the nested "Trait" object only the first time this writer sees that hash, so later
        /// holders share it when read back. Chance is written unconditionally.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "TraitChoice";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0x05E3E2979B011673);


            if (Trait != null)
            {
                if (Trait.Trait_ObjectID != 0)
                {
                    sw.WriteField("Trait.ObjectID", Trait.Trait_ObjectID);
                }
                else
                {
                    sw.WriteField("Trait.Hash", Trait.GetHashCode());
                    if (!sw.ObjSet.Contains(Trait.GetHashCode()))
                    {
                        Trait.Serialize(sw, "Trait");
                        sw.ObjSet.Add(Trait.GetHashCode());
                    }
                }
            }

            sw.WriteField("Chance", Chance);

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, or no non-empty object with the tag. When the
        /// ClassID does not match, a default object with Chance 100 and a null Trait is returned
        /// rather than null.
        /// </summary>
        public static TraitChoice Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "TraitChoice";
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    ReadItem ri = gsr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            TraitChoice result = new TraitChoice();
                            if (ri.ReadInt64("ClassID") == 0x05E3E2979B011673)
                            {
                                result.Deserialize(ri, isStatic);
                            }
                            return result;
                        }
                        else
                            return null;
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally { gsr.RootObject.Free(); }
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Fills this object from a parsed text node. Trait is reset first, so data without a Trait
        /// entry leaves it null. With isStatic and a nonzero StaticObjectID the object registers
        /// itself in ClassCreator.AllStaticObjects, but an id already present keeps its earlier
        /// object.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.Trait = null;

            if (sr == null)
                return;

            int hash = 0;
            long lid = 0;
            ReadItem ri = null;

            if (sr.Exists("StaticObjectID") && isStatic)
            {
                TraitChoice_ObjectID = sr.ReadInt64("StaticObjectID");
                if (TraitChoice_ObjectID != 0)
                {
                    if (!ClassCreator.AllStaticObjects.ContainsKey(TraitChoice_ObjectID))
                        ClassCreator.AllStaticObjects[TraitChoice_ObjectID] = this;
                }
            }

            // A Trait object id is resolved through ClassCreator.StaticObjects, not the
            // AllStaticObjects registry this method adds itself to; an unknown id leaves Trait
            // null.
            if (sr.Exists("Trait.ObjectID"))
            {
                lid = sr.ReadInt64("Trait.ObjectID");
                if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                    Trait = ClassCreator.StaticObjects[lid] as Trait;
            }
            else
                if (sr.Exists("Trait") || sr.Exists("Trait.Hash"))
            {
                // A hash already seen by this StringReader reuses that Trait. Otherwise a new
                // Trait is read from the nested "Trait" object and, for a nonzero hash, recorded
                // so that later holders with the same hash share it.
                hash = sr.ReadInt32("Trait.Hash");

                if (hash != 0 && sr.StringReader.Exists(hash))
                    Trait = sr.StringReader.Objects[hash] as Trait;
                else
                {
                    Trait = new Trait();
                    ri = sr.ReadObject("Trait");
                    Trait.Deserialize(ri, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = Trait;
                }
            }

            // Chance is read without an Exists check, unlike LoadMod.
            Chance = sr.ReadInt32("Chance");
        }
        #endregion

        //---------------
        //Custom part
        //---------------

    }
}
