/*
 * Holds a season asset made of two integer bounds (Min, Max), name and description tag IDs, and an
 * optional link to another Season, and moves it through several persistence formats. Every format
 * writes the scalar fields in a fixed order and writes NextSeason in one of three ways: as a
 * static-object ID when it has one, as a back reference when the same instance was already written
 * in this pass, or as a nested object otherwise. Readers reverse this by looking up static IDs in
 * ClassCreator tables and back references in per-reader object tables. The binary, pack and
 * FileString readers register each new nested Season before filling it, so a chain that loops back
 * to an earlier season resolves to the same instance. The version-safe binary format tags each
 * field with two hash keys and an end position, so fields that are unknown or renamed can be
 * matched by name or skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// A Season may be a shared static object, identified by a non-zero Season_ObjectID, or an
    /// ordinary instance. Every writer and reader below branches on that distinction whenever it
    /// handles NextSeason.
    /// </summary>
    public class Season : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Static hook raised by the parameterless constructor for each Season it builds. This
        /// includes the seasons created by UnPack, DeserializeObject and the nested loads.
        /// </summary>
        [NonSerialized]
        public static Action<Season> OnObjectCreated;

        /// <summary>
        /// Index of this object's dictionary in the pack list from the most recent Pack pass. Later
        /// references within that same pass point back to it as "Season#Pack_Num".
        /// </summary>
        public int Pack_Num = 0;
        /// <summary>
        /// Marks the pack pass that last packed this object. When it equals the current pass ID,
        /// Pack emits a reference instead of writing the object again.
        /// </summary>
        public long Pack_ID = 0L;
        /// <summary>
        /// Non-zero only for static seasons. It is set by Deserialize when isStatic is true, and
        /// writers use it to emit an ID reference instead of the object's contents.
        /// </summary>
        public long Season_ObjectID = 0;

        /// <summary>
        /// The base-class view of Season_ObjectID. Pack and the binary writers test this value,
        /// while the Save, CalcMaxSize and Serialize paths read Season_ObjectID directly.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return Season_ObjectID; }
        }

        private delegate void DReadSeasonField(GBufferReader br, Season obj);
        /// <summary>
        /// Maps a field key string to the reader for that field, for the version-safe binary
        /// format. Each field is registered under two keys: the hash of its numeric pair and the
        /// hash of its name and type. Either key written by SerializeBinVersionSafe can then find
        /// the reader.
        /// </summary>
        private static Dictionary<string, DReadSeasonField> ReadField = new Dictionary<string, DReadSeasonField>();
        static Season()
        {
            // The chained assignment stores the same lambda under both keys. This lets
            // DeserializeFieldVersionSafe fall back to the name-and-type key when the first key is
            // not found.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash((long)3854986338613201393L, (long)8L)] = (br, obj) =>
            {
                obj.ID = br.ReadInt64();
            };

            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash((long)8034326776488789977L, (long)8L)] = (br, obj) =>
            {
                obj.Name_TagID = br.ReadInt64();
            };

            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash((long)1699941084605888104L, (long)8L)] = (br, obj) =>
            {
                obj.Description_TagID = br.ReadInt64();
            };

            // NextSeason uses the same tag scheme as DeserializeBin, but a nested object is read
            // with the version-safe reader. This matches SerializeBinVersionSafe, which nests
            // objects with its own version-safe writer.
            ReadField[Utils.GetHash("NextSeason", "Season")] = ReadField[Utils.GetHash((long)2175706417674167994L, (long)8588829918543060351L)] = (br, obj) =>
            {
                int clsType = 0;
                clsType = br.ReadInt32();
                // A tag of -1 means null, -2 means a static reference followed by a long ID, and
                // any other value is the writer's HashID for the instance.
                if (clsType == -1)
                {
                    obj.NextSeason = null;
                }
                else if (clsType == -2)
                {
                    long staticObjID = br.ReadInt64();
                    // A static ID that is zero, or missing from StaticObjects, leaves NextSeason
                    // null rather than failing.
                    if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                    {
                        obj.NextSeason = (Season)ClassCreator.StaticObjects[staticObjID];
                    }
                    else
                        obj.NextSeason = null;
                }
                else
                {
                    // A HashID seen earlier in this read resolves to the instance already built,
                    // so shared or circular links come back as one object.
                    if (br.ContainReadObject(clsType))
                        obj.NextSeason = (Season)br.GetReadObject(clsType);
                    else
                    {
                        // The nested object starts with its class-name string, written by the
                        // nested SerializeBinVersionSafe. ClassCreator.Create builds an instance
                        // from that name, and if the result is not a Season the "as" cast yields
                        // null and nothing more is read for it.
                        obj.NextSeason = ClassCreator.Create(br.ReadString()) as Season;
                        if (null != obj.NextSeason)
                        {
                            // The new object is registered under its hash before its own fields
                            // are read. A link deeper in the chain that points back to it then
                            // finds it instead of creating a duplicate.
                            br.AddToReadObject(clsType, obj.NextSeason);
                            obj.NextSeason.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };

            ReadField[Utils.GetHash("Min", "int")] = ReadField[Utils.GetHash((long)6288954035404012153L, (long)1L)] = (br, obj) =>
            {
                obj.Min = br.ReadInt32();
            };

            ReadField[Utils.GetHash("Max", "int")] = ReadField[Utils.GetHash((long)4559571793828117427L, (long)1L)] = (br, obj) =>
            {
                obj.Max = br.ReadInt32();
            };
        }
        #region Fields

        /// <summary>
        /// Link to another season. Whether it is written as a reference or as a nested copy depends
        /// on Season_ObjectID and on whether the same instance has already been written in the
        /// current pass.
        /// </summary>
        public Season NextSeason;
        /// <summary>
        /// Defaults 6 and 16 apply to every fresh Season. Readers that skip absent or zero-valued
        /// fields (Load, LoadMod, UnPack) leave these defaults in place.
        /// </summary>
        public int Min = 6;
        public int Max = 16;
        #endregion

        #region Requared methods and functions
        /// <summary>
        /// Raises OnObjectCreated when a subscriber is attached. The copy constructor does not
        /// chain to this constructor, so clones do not raise the hook.
        /// </summary>
        public Season()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        public override string EditorObjectName { get; set; }

        ~Season()
        {
        }
        #endregion

        #region Copy, Clone, Move methods
        /// <summary>
        /// Overwrites this object's ID, link and bounds with those of the source; a null source
        /// changes nothing. NextSeason is taken by reference, so both objects then point to the
        /// same next season.
        /// </summary>
        public void CopyFrom(Season obj)
        {
            if (obj == null)
                return;

            ID = obj.ID;
            NextSeason = obj.NextSeason;
            Min = obj.Min;
            Max = obj.Max;
        }

        /// <summary>
        /// Builds a copy under a fresh ID from Uin.NewUIN. Tag IDs and bounds are copied by value,
        /// while NextSeason is shared by reference on both branches. A null source leaves the
        /// object with its field defaults.
        /// </summary>
        public Season(Season obj)
        {
            if (obj == null)
                return;

            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            if (obj.NextSeason != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.NextSeason.Static_ObjectID))
                {
                    NextSeason = obj.NextSeason;
                }
                else
                {
                    NextSeason = obj.NextSeason;
                }
            }
            else
                NextSeason = null;

            Min = obj.Min;
            Max = obj.Max;
        }

        /// <summary>
        /// Clears the linked season in place rather than detaching it, so any other holder of that
        /// same instance sees it cleared. Min and Max are then set to 0, below their constructor
        /// defaults.
        /// </summary>
        public override void Clear()
        {
            if (NextSeason != null)
                NextSeason.Clear();
            Min = 0;
            Max = 0;
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor. Each result
        /// therefore gets a new ID and shares NextSeason with the source.
        /// </summary>
        public Season Clone()
        {
            return new Season(this);
        }

        public object CloneObject()
        {
            return new Season(this);
        }

        public Asset CloneParent()
        {
            return new Season(this);
        }
        #endregion

        #region Pack Object
        /// <summary>
        /// Starts a pack pass whose output is a list of dictionaries, with this object at index 0
        /// when it is not static. UnPackObject later starts reading from that index.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // The current tick count serves as the pass ID. Objects whose Pack_ID already equals
            // it are emitted as references, which keeps shared or circular links from being packed
            // twice.
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form "Season#n". The n is the static ID for static
        /// objects, or the list index for objects packed in this pass.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string clsName = GetType().Name;
            // A static season is never expanded into a dictionary; only its static ID goes into
            // the reference string.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return clsName + "#" + Static_ObjectID;
            // This object was already added in this pass, so only a reference to its earlier entry
            // is returned. This check is what ends recursion around a cycle of seasons.
            if (Pack_ID == packID)
            {
                return clsName + "#" + Pack_Num;
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The dictionary is added to the list and Pack_ID is stamped before NextSeason is
            // packed. If NextSeason leads back to this object, the recursive call sees the
            // matching Pack_ID and returns a reference.
            int num = Global.AddItem<Dictionary<string, object>>(packList, dict);
            Pack_ID = packID;
            Pack_Num = num;
            dict["Pack_Num"] = num;
            dict["ID"] = ID.ToString();
            if (Name != null)
                dict["Name"] = Name_TagID.ToString();
            if (Description != null)
                dict["Description"] = Description_TagID.ToString();
            // The nested call either adds NextSeason's dictionary and returns its reference, or
            // returns an existing reference. Only the reference string is stored under
            // "NextSeason".
            if (NextSeason != null)
                dict["NextSeason"] = NextSeason.Pack(packList, packID);
            dict["Min"] = Min;
            dict["Max"] = Max;
            return clsName + "#" + num;
        }

        /// <summary>
        /// Expects the root object at index 0, as PackObject produces it. A null, empty, or
        /// null-first list gives null. The objList cache lives for this one call.
        /// </summary>
        public static Season UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (Season)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Turns one id into an object: a static-object lookup when the value needs more than 32
        /// bits, otherwise an index into packList. For example, id 3 has (3 &gt;&gt; 32) == 0 and
        /// reads packList[3].
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            Dictionary<string, object> dict;
            object value;
            int num;
            // A static ID that fits in the low 32 bits does not take this branch; it is treated as
            // a list index instead.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                num = (int)id;
                // An index already built in this call returns the same instance, so references
                // between entries keep their identity.
                if (objList.TryGetValue(num, out value))
                    return value;
                if (num < packList.Count)
                {
                    dict = packList[num];
                    Season obj = new Season();
                    // The new object is cached before its fields are read, so a NextSeason
                    // reference that comes back to this index returns this object.
                    objList[num] = obj;
                    if (dict.TryGetValue("Pack_Num", out value))
                        obj.Pack_Num = Convert.ToInt32(value);
                    if (dict.TryGetValue("ID", out value))
                        obj.ID = Convert.ToInt64(value);
                    if (dict.TryGetValue("Name", out value))
                        obj.Name_TagID = Convert.ToInt64(value);
                    if (dict.TryGetValue("Description", out value))
                        obj.Description_TagID = Convert.ToInt64(value);
                    if (dict.TryGetValue("NextSeason", out value))
                        obj.NextSeason = (Season)ClassCreator.UnPack(value, packList, objList);
                    if (dict.TryGetValue("Min", out value))
                        obj.Min = Convert.ToInt32(value);
                    if (dict.TryGetValue("Max", out value))
                        obj.Max = Convert.ToInt32(value);
                    return obj;
                }
            }
            return null;
        }
        #endregion

        #region Serialize and DeSerialize

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Writes the plain binary form: a class-name string, then the fields in a fixed order with
        /// no keys. Readers must therefore consume the fields in exactly the same order.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return gbw.ToArray();
            }
        }

        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }

        /// <summary>
        /// The field order here must match DeserializeBin exactly. Adding, removing or reordering a
        /// field breaks every existing plain binary buffer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The leading class-name string is skipped by DeserializeBin(byte[]) for the root, and
            // read by ClassCreator.Create for nested objects.
            bw.Write("Season");
            // [Common]
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            // Writes the same -1 / -2 / HashID tags that DeserializeBin expects. Only a non-zero
            // Static_ObjectID is written as a static reference.
            if (this.NextSeason == null)
            {
                bw.Write((int)-1);
            }
            else if (this.NextSeason.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write((long)this.NextSeason.Static_ObjectID);
            }
            else
            {
                int NextSeasonHash = this.NextSeason.HashID;
                bw.Write(NextSeasonHash);
                // The nested object's full data follows its hash only the first time that hash is
                // written in this buffer. Later occurrences carry just the hash, which the reader
                // resolves from its table.
                if (!bw.ContainSavedObject(NextSeasonHash))
                {
                    // The hash is marked as saved before recursing, so a chain that loops back to
                    // this object writes only its hash.
                    bw.AddToSaveObject(NextSeasonHash);
                    this.NextSeason.SerializeBin(bw);
                }
            }
            bw.Write(Min);
            bw.Write(Max);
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
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return gbw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }

        /// <summary>
        /// Each field is written as a numeric-pair hash key, a name-and-type hash key, an int end
        /// position, and then the value. A reader can match the field by either key or jump past
        /// it.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Season");
            // [Common]
            bw.Write((int)6);
            int fieldOffset;
            int fieldLen;

            bw.Write(Utils.GetHash((long)3854986338613201393L, (long)8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // A placeholder int is written at this position. After the value is written, the
            // writer goes back and overwrites it with the position just past the value, then
            // returns there. For example, a placeholder at 100 whose value ends at 112 ends up
            // holding 112.
            fieldOffset = bw.Position;
            bw.Write((int)fieldOffset);
            bw.Write(ID);
            fieldLen = bw.Position;
            bw.Position = fieldOffset;
            bw.Write(fieldLen);
            bw.Position = fieldLen;

            bw.Write(Utils.GetHash((long)8034326776488789977L, (long)8L));
            bw.Write(Utils.GetHash("Name", "long"));
            fieldOffset = bw.Position;
            bw.Write((int)fieldOffset);
            bw.Write(Name_TagID);
            fieldLen = bw.Position;
            bw.Position = fieldOffset;
            bw.Write(fieldLen);
            bw.Position = fieldLen;

            bw.Write(Utils.GetHash((long)1699941084605888104L, (long)8L));
            bw.Write(Utils.GetHash("Description", "long"));
            fieldOffset = bw.Position;
            bw.Write((int)fieldOffset);
            bw.Write(Description_TagID);
            fieldLen = bw.Position;
            bw.Position = fieldOffset;
            bw.Write(fieldLen);
            bw.Position = fieldLen;

            bw.Write(Utils.GetHash((long)2175706417674167994L, (long)8588829918543060351L));
            bw.Write(Utils.GetHash("NextSeason", "Season"));
            fieldOffset = bw.Position;
            bw.Write((int)fieldOffset);
            // The NextSeason value uses the same tag scheme as the plain format, with nested
            // objects written by the version-safe writer. The stored end position therefore covers
            // the whole nested object.
            if (this.NextSeason == null)
            {
                bw.Write((int)-1);
            }
            else if (this.NextSeason.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write((long)this.NextSeason.Static_ObjectID);
            }
            else
            {
                int NextSeasonHash = this.NextSeason.HashID;
                bw.Write(NextSeasonHash);
                if (!bw.ContainSavedObject(NextSeasonHash))
                {
                    bw.AddToSaveObject(NextSeasonHash);
                    this.NextSeason.SerializeBinVersionSafe(bw);
                }
            }
            fieldLen = bw.Position;
            bw.Position = fieldOffset;
            bw.Write(fieldLen);
            bw.Position = fieldLen;

            bw.Write(Utils.GetHash((long)6288954035404012153L, (long)1L));
            bw.Write(Utils.GetHash("Min", "int"));
            fieldOffset = bw.Position;
            bw.Write((int)fieldOffset);
            bw.Write(Min);
            fieldLen = bw.Position;
            bw.Position = fieldOffset;
            bw.Write(fieldLen);
            bw.Position = fieldLen;

            bw.Write(Utils.GetHash((long)4559571793828117427L, (long)1L));
            bw.Write(Utils.GetHash("Max", "int"));
            fieldOffset = bw.Position;
            bw.Write((int)fieldOffset);
            bw.Write(Max);
            fieldLen = bw.Position;
            bw.Position = fieldOffset;
            bw.Write(fieldLen);
            bw.Position = fieldLen;

        }

        /// <summary>
        /// Does nothing when the file is missing; the object keeps its current values.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Skips the leading class-name string and then reads the fields in plain binary order into
        /// this object.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                DeserializeBin(gbr);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(Utils.DecompressData(data), 0))
            {
                gbr.ReadString();
                DeserializeBin(gbr);
            }
        }

        /// <summary>
        /// Reads fields in the exact order SerializeBin writes them. A buffer from a different
        /// field layout misreads every field after the first difference.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // [Common]
            int clsType = 0;
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
            // The int read here is either -1 (null), -2 (static ID follows) or the writer's HashID
            // for the nested instance.
            clsType = br.ReadInt32();
            if (clsType == -1)
            {
                NextSeason = null;
            }
            else if (clsType == -2)
            {
                long staticObjID = br.ReadInt64();
                if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                {
                    NextSeason = (Season)ClassCreator.StaticObjects[staticObjID];
                }
                else
                    NextSeason = null;
            }
            else
            {
                if (br.ContainReadObject(clsType))
                    NextSeason = (Season)br.GetReadObject(clsType);
                else
                {
                    // Reads the nested class name, creates the instance, and registers it under
                    // its hash before recursing. Back references inside the nested data then
                    // resolve to this instance.
                    NextSeason = ClassCreator.Create(br.ReadString()) as Season;
                    if (null != NextSeason)
                    {
                        br.AddToReadObject(clsType, NextSeason);
                        NextSeason.DeserializeBin(br);
                    }
                }
            }
            Min = br.ReadInt32();
            Max = br.ReadInt32();
        }

        /// <summary>
        /// Creates a new Season, raising OnObjectCreated, skips the class-name string and fills the
        /// object from plain binary data.
        /// </summary>
        public static Season DeserializeObject(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                return DeserializeObject(gbr);
            }
        }

        public static Season DeserializeObject(GBufferReader br)
        {
            Season obj = new Season();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count and then that many keyed fields. Any exception is logged through
        /// Error.AddError and turns the result into false, but fields read before the failure keep
        /// their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ret = true;
            try
            {
                int cnt = br.ReadInt32();
                for (int i = 0; i < cnt; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                ret = false;
                Error.AddError(ex.Message, "");
            }
            return ret;
        }

        /// <summary>
        /// The stored len is the absolute end position of the field's value, so assigning it to
        /// Position skips a field that no reader matches.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int len = br.ReadInt32();
            // The numeric-pair key is tried first, then the name-and-type key. A field matched by
            // either key is read through the same lambda.
            if (ReadField.ContainsKey(hashID))
                ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Season." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Season." + hashName + " not found. Goto next field.", "");
                    br.Position = len;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Skips the class-name string and reads the keyed field blocks, ignoring the bool result
        /// of the inner reader.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                DeserializeBinVersionSafe(gbr);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(Utils.DecompressData(data), 0))
            {
                gbr.ReadString();
                DeserializeBinVersionSafe(gbr);
            }
        }

        public static Season DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data, 0))
            {
                gbr.ReadString();
                return DeserializeObjectVersionSafe(gbr);
            }
        }

        public static Season DeserializeObjectVersionSafe(GBufferReader br)
        {
            Season obj = new Season();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion

        #region Save and Load from DataString

        /// <summary>
        /// Adds the number of items Save will write for this object to the progress maximum: one
        /// for the opening item, one for each non-zero field, and one for the end item. Its
        /// branches must stay in step with Save.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            // Static: ID
            if (ID != 0) pc.IncMax(1);
            
            // Static: Name
            if (Name_TagID != 0) pc.IncMax(1);
            
            // Static: Description
            if (Description_TagID != 0) pc.IncMax(1);
            
            // Class: NextSeason
            if (NextSeason != null)
            {
                // A static NextSeason costs one reference item. A NextSeason not yet seen adds its
                // own full count through recursion, and one already seen costs one back-reference
                // item.
                if (NextSeason.Season_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(NextSeason.GetHashCode()))
                {
                    pc.ObjSet.Add(NextSeason.GetHashCode());
                    NextSeason.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            // Static: Min
            if (Min != 0) pc.IncMax(1);
            
            // Static: Max
            if (Max != 0) pc.IncMax(1);
            
            pc.MaxValue++;
        }

        /// <summary>
        /// Counts progress first, then writes the item stream into memory and writes the whole
        /// buffer to the file at once. SaveStr instead hands the file name to FileStringSaver.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] data = null;
            using (FileStringSaver fsw = new FileStringSaver(prg))
            {
                // The root passes the class ID as its objID, so it is written with the full class
                // header. Its hash is the unsigned form of GetHashCode.
                Save(fsw, "Season", "7731A74E2B019D7F", ((uint)GetHashCode()).ToString(), "");
                data = fsw.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Season", "7731A74E2B019D7F", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, one 'P' item for each non-zero field, and a closing 'E' item
        /// carrying objID. Load stops at that 'E' item. Zero-valued fields are left out, so a later
        /// Load leaves the target's existing values for them.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7731A74E2B019D7F", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            // Static: ID
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            // Static: Name
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            // Static: Description
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            // Class: NextSeason
            if (NextSeason != null)
            {
                // A static season is written as one 'P' item carrying its static ID instead of its
                // contents.
                if (NextSeason.Season_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "NextSeason", ClassID = "7731A74E2B019D7F", FieldType = "Class", FieldID = "1E31A975A101A6BA", StaticID = NextSeason.Season_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(NextSeason.GetHashCode()))
                {
                    // The hash is added to ObjSet before recursing. A loop back to this season is
                    // then written as the hash-only 'P' item below instead of being expanded
                    // again.
                    fs.ObjSet.Add(NextSeason.GetHashCode());
                    NextSeason.Save(fs, "NextSeason", "1E31A975A101A6BA", ((uint)NextSeason.GetHashCode()).ToString(), "");
                }
                else
                {
                    // A back reference: a 'P' item with the hash but no contents. Load resolves it
                    // from objects registered earlier in the same stream.
                    fs.Write(new FSItem('P') { Name = "NextSeason", Hash = ((uint)NextSeason.GetHashCode()).ToString(), ClassID = "7731A74E2B019D7F", FieldType = "Class", FieldID = "1E31A975A101A6BA" });
                }
            }
            
            // Static: Min
            if (Min != 0)
                fs.Write(new FSItem('P') { Name = "Min", FieldType = "Int", FieldID = "5746DA5FF903FA79", Value = Min.ToString() });
            // Static: Max
            if (Max != 0)
                fs.Write(new FSItem('P') { Name = "Max", FieldType = "Int", FieldID = "3F46DA638B03FBB3", Value = Max.ToString() });

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fsr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fsr);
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
        /// Reads items until the first 'E' item that reaches this loop, which closes this object.
        /// Nested objects consume their own 'E' items inside the recursive Load. Items whose
        /// FieldID matches no case are ignored one at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E')
                {
                    return;
                }
                else
                {
                    // Cases are keyed by the FieldID strings written by Save. A matching ID with
                    // an unexpected FieldType causes the reader to skip ahead to that field's 'E'
                    // item or to the end of the file.
                    switch (item.FieldID)
                    {
                        case "357FA9A67F0609F1":
                            if (item.FieldType == "Long")
                            {
                                // Inside the matching-type branch, an end item that carries this
                                // field's ID is not taken as a value.
                                if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                    break;
                                ID = item.AsLong();
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                        break;
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        case "6F7FA9A2B20607D9":
                            if (item.FieldType == "Long")
                            {
                                if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                    break;
                                Name_TagID = item.AsLong();
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                        break;
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        case "17976768E706B668":
                            if (item.FieldType == "Long")
                            {
                                if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                    break;
                                Description_TagID = item.AsLong();
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "17976768E706B668"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                        break;
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        case "1E31A975A101A6BA":
                            // NextSeason is resolved in a fixed order: a non-zero static ID found
                            // in StaticObjects, then a known hash in the loader's table, then a
                            // nested object when the item is not a 'P' reference.
                            if (item.FieldType == "Class" && item.ClassID == "7731A74E2B019D7F")
                            {
                                if (item.Mode == 'E' && item.FieldID == "1E31A975A101A6BA")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                Season clsObj = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                    long.TryParse(item.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    clsObj = (Season)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                        uint.TryParse(item.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                        clsObj = (Season)sr.Objects[hash];
                                    else
                                    {
                                        // A 'P' item whose hash is not registered carries no
                                        // contents. In that case clsObj stays null and NextSeason
                                        // is set to null.
                                        if (item.Mode != 'P')
                                        {
                                            clsObj = new Season();
                                            // The new season is registered under its hash before
                                            // its own Load runs, so later hash-only references in
                                            // the stream resolve to it.
                                            if (hash != 0)
                                                sr.Objects[hash] = clsObj;
                                            clsObj.Load(sr);
                                        }
                                    }
                                }
                                NextSeason = clsObj;
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "1E31A975A101A6BA"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1E31A975A101A6BA")
                                        break;
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        case "5746DA5FF903FA79":
                            if (item.FieldType == "Int")
                            {
                                if (item.Mode == 'E' && item.FieldID == "5746DA5FF903FA79")
                                    break;
                                Min = item.AsInt();
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "5746DA5FF903FA79"))
                            {
                                while (true)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5746DA5FF903FA79")
                                        break;
                                    if (sr.EndFile) break;
                                }
                            }
                            break;
                        case "3F46DA638B03FBB3":
                            if (item.FieldType == "Int")
                            {
                                if (item.Mode == 'E' && item.FieldID == "3F46DA638B03FBB3")
                                    break;
                                Max = item.AsInt();
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "3F46DA638B03FBB3"))
                            {
                                // Same skip as the other cases: reads at least one item and stops
                                // at this field's 'E' item or at the end of the file.
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "3F46DA638B03FBB3")
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a "Season" object in the text and applies it as a partial overlay. Nothing
        /// changes when that object is missing or has no fields, and the root is freed whether or
        /// not an exception is thrown.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject("Season");
                    try
                    {
                        if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                            LoadMod(rootItem);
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
        /// Overwrites only the fields present in the mod data; absent fields keep their current
        /// values.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long id = 0;
            ReadItem field = null;
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");

            if (sr.Exists("Name"))
                Name_TagID = sr.ReadInt64("Name");

            if (sr.Exists("Description"))
                Description_TagID = sr.ReadInt64("Description");

            if (sr.Exists("NextSeason"))
            {
                field = sr.ReadObject("NextSeason");
                if (field != null)
                {
                    // A ValueID switches the link to a static object from AllStaticObjects; a zero
                    // or unknown ID leaves the link unchanged. Without a ValueID the nested mod is
                    // applied to the current NextSeason in place, and is dropped when NextSeason
                    // is null.
                    if (field.Exists("ValueID"))
                    {
                        id = field.ReadInt64("ValueID");
                        if (id != 0) if (ClassCreator.AllStaticObjects.ContainsKey(id)) { NextSeason = (Season)ClassCreator.AllStaticObjects[id]; }
                    }
                    else
                        if (NextSeason != null) NextSeason.LoadMod(field);
                }
            }

            if (sr.Exists("Min"))
                Min = sr.ReadInt32("Min");

            if (sr.Exists("Max"))
                Max = sr.ReadInt32("Max");

        }

        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject("Season");
                    try
                    {
                        if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                            InitMod(rootItem);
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
        /// Applies only the NextSeason link from the mod data, and only when it is given as a
        /// ValueID found in AllStaticObjects.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long id = 0;
            ReadItem field = null;
            if (sr.Exists("NextSeason"))
            {
                field = sr.ReadObject("NextSeason");
                if (field != null)
                {
                    if (field.Exists("ValueID"))
                    {
                        id = field.ReadInt64("ValueID");
                        if (id != 0) if (ClassCreator.AllStaticObjects.ContainsKey(id)) { NextSeason = (Season)ClassCreator.AllStaticObjects[id]; }
                    }
                }
            }

        }

        /// <summary>
        /// An empty tag name becomes "Season". The result is text that the static Deserialize can
        /// read back under the same tag.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "Season";
            using (GStringWriter gsw = new GStringWriter())
            {
                Serialize(gsw, tag_name);
                return gsw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "Season";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // This constant is checked by the static Deserialize. An object written under a
            // different ClassID is returned with its defaults instead of being filled.
            sw.WriteField("ClassID", 8588829918543060351L);
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            if (NextSeason != null)
            {
                if (NextSeason.Season_ObjectID != 0)
                {
                    sw.WriteField("NextSeason.ObjectID", NextSeason.Season_ObjectID);
                }
                else
                {
                    // The hash field is always written for a non-static link, but the nested
                    // object is written only the first time its hash appears. Later references
                    // carry only the hash.
                    sw.WriteField("NextSeason.Hash", NextSeason.GetHashCode());
                    if (!sw.ObjSet.Contains(NextSeason.GetHashCode()))
                    {
                        NextSeason.Serialize(sw, "NextSeason");
                        sw.ObjSet.Add(NextSeason.GetHashCode());
                    }
                }
            }
            sw.WriteField("Min", Min);
            sw.WriteField("Max", Max);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no matching object with fields. When the object is found
        /// but its ClassID differs, it returns a fresh Season with default values rather than null.
        /// </summary>
        public static Season Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Season";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rootItem = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (rootItem != null && rootItem.Fields != null && rootItem.Fields.Count > 0)
                        {
                            Season obj = new Season();
                            if (rootItem.ReadInt64("ClassID") == 8588829918543060351L)
                                obj.Deserialize(rootItem, isStatic);
                            return obj;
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

        /// <summary>
        /// Fills this object from a parsed text object. NextSeason is set to null first, so a link
        /// that cannot be resolved stays null instead of keeping a previous value.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            NextSeason = null;
            if (sr != null)
            {
                int tmpHash = 0;
                long staticObjID = 0;
                // A static ID is stored, and registered in AllStaticObjects, only when isStatic is
                // true. An existing registration under the same ID is kept, so the first object
                // loaded for an ID wins.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    Season_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (Season_ObjectID != 0)
                        if (!ClassCreator.AllStaticObjects.ContainsKey(Season_ObjectID))
                            ClassCreator.AllStaticObjects[Season_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                // A static reference is resolved from StaticObjects, not AllStaticObjects. A zero
                // or unregistered ID leaves NextSeason null.
                if (sr.Exists("NextSeason.ObjectID"))
                {
                    staticObjID = sr.ReadInt64("NextSeason.ObjectID");
                    if (staticObjID != 0)
                        if (ClassCreator.StaticObjects.ContainsKey(staticObjID))
                            NextSeason = (Season)ClassCreator.StaticObjects[staticObjID];
                }
                else if (sr.Exists("NextSeason") || sr.Exists("NextSeason.Hash"))
                {
                    // A known non-zero hash reuses the instance already built. Otherwise a new
                    // season is read from the nested "NextSeason" object and registered under its
                    // hash after it has been read.
                    tmpHash = sr.ReadInt32("NextSeason.Hash");
                    if (tmpHash != 0 && sr.StringReader.Exists(tmpHash))
                        NextSeason = (Season)sr.StringReader.Objects[tmpHash];
                    else
                    {
                        NextSeason = new Season();
                        ReadItem readItem = sr.ReadObject("NextSeason");
                        NextSeason.Deserialize(readItem, isStatic);
                        if (tmpHash != 0)
                            sr.StringReader.Objects[tmpHash] = NextSeason;
                    }
                }

                // Min and Max are read unconditionally, unlike LoadMod, which reads only the
                // fields present.
                Min = sr.ReadInt32("Min");
                Max = sr.ReadInt32("Max");
            }
        }
        #endregion

    }
}
