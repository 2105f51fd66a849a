/*
 * StatTag holds one int Value and two long tag IDs, TagM and TagF, whose text is looked up through
 * TagValues when the TagM or TagF properties are read. The rest of the class moves those three
 * numbers in and out of several formats: a packed list of dictionaries that uses back-references,
 * plain binary, version-tolerant binary with per-field keys and end offsets, a stream of FSItem
 * records, and a tagged text form. The version-tolerant reader shares the static ReadField table,
 * which the static constructor builds. Pack_ID and Pack_Num mark which packing pass last visited
 * an object. ClassCreator's static-object registries let objects be referenced by ID instead of
 * copied.
 */
namespace LogicEngine
{
    using System.Collections.Generic;
    using System.IO;
    using System;

    public class StatTag : IPackable, IClonable
    {
        /// <summary>
        /// Raised by the parameterless constructor, so objects made by UnPack, DeserializeObject
        /// and Deserialize raise it too. The copy constructor does not chain to that constructor,
        /// so clones do not raise it.
        /// </summary>
        public static Action<StatTag> OnObjectCreated;
        public int Pack_Num;
        public long Pack_ID;
        public StatTag PrototypeObject;
        /// <summary>
        /// A non-zero value makes Pack emit a reference to ClassCreator.StaticObjects instead of
        /// the fields, provided that registry holds the ID. Deserialize sets it when isStatic is
        /// passed.
        /// </summary>
        public long StatTag_ObjectID;
        /// <summary>
        /// Maps a field key to the reader for that field's payload. Each field is stored under two
        /// keys, so a stream can be matched either by its hash ID or by its hash name.
        /// </summary>
        private static Dictionary<string, DReadStatTagField> ReadField;
        public int Value;
        /// <summary>
        /// Optional filter: the TagM getter passes the looked-up text through it and returns what
        /// it gives back.
        /// </summary>
        public DOnGetTagValue<StatTag> OnGetTag_TagM;
        public long TagM_TagID;
        public DOnGetTagValue<StatTag> OnGetTag_TagF;
        public long TagF_TagID;
        /// <summary>
        /// The copy constructor leaves this at zero, so the HashID getter fills it on first read.
        /// </summary>
        private int hashID;

        public string EditorObjectName { get; set; }

        public long Static_ObjectID
        {
            get { return StatTag_ObjectID; }
        }

        /// <summary>
        /// Each line chains two indexer assignments, registering the same lambda under both the ID
        /// hash and the name hash. These pairs match exactly what SerializeBinVersionSafe writes
        /// before each field.
        /// </summary>
        static StatTag()
        {
            ReadField = new Dictionary<string, DReadStatTagField>();
            ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(4406893428001055273L, 1L)] = (br, obj) =>
            {
                obj.Value = br.ReadInt32();
            };
            ReadField[Utils.GetHash("TagM", "long")] = ReadField[Utils.GetHash(7865657916269895911L, 8L)] = (br, obj) =>
            {
                obj.TagM_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("TagF", "long")] = ReadField[Utils.GetHash(8009774378759883644L, 8L)] = (br, obj) =>
            {
                obj.TagF_TagID = br.ReadInt64();
            };
        }

        /// <summary>
        /// Resolves TagM_TagID through TagValues.GetValue, then applies OnGetTag_TagM if one is
        /// set. Pack tests this getter for null, so the handler runs during packing too.
        /// </summary>
        public string TagM
        {
            get
            {
                if (OnGetTag_TagM == null)
                    return TagValues.GetValue(TagM_TagID);
                return OnGetTag_TagM(this, TagValues.GetValue(TagM_TagID));
            }
        }

        public string TagF
        {
            get
            {
                if (OnGetTag_TagF == null)
                    return TagValues.GetValue(TagF_TagID);
                return OnGetTag_TagF(this, TagValues.GetValue(TagF_TagID));
            }
        }

        /// <summary>
        /// Assigns a hash lazily when the stored value is zero, which is the case for objects built
        /// by the copy constructor. Interlocked.Exchange makes the store atomic, though two racing
        /// readers may each draw a new hash.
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
        /// Every object built here gets a hash and is announced through OnObjectCreated, which is
        /// still null-checked.
        /// </summary>
        public StatTag()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~StatTag()
        {
        }

        /// <summary>
        /// Copies only Value. TagM_TagID and TagF_TagID keep their current values, unlike the copy
        /// constructor, which copies all three.
        /// </summary>
        public void CopyFrom(StatTag obj)
        {
            if (obj == null)
                return;
            Value = obj.Value;
        }

        /// <summary>
        /// With a null source, all three fields stay at their defaults.
        /// </summary>
        public StatTag(StatTag obj)
        {
            if (obj == null)
                return;
            Value = obj.Value;
            TagM_TagID = obj.TagM_TagID;
            TagF_TagID = obj.TagF_TagID;
        }

        /// <summary>
        /// Resets only Value; the two tag IDs are left as they are.
        /// </summary>
        public void Clear()
        {
            Value = 0;
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone gets its hash lazily and OnObjectCreated
        /// is not raised.
        /// </summary>
        public StatTag Clone()
        {
            return new StatTag(this);
        }

        public object CloneObject()
        {
            return new StatTag(this);
        }

        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each call a new pass ID, so marks left on objects by
            // earlier passes do not match this one.
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form type name, '#', number. The owning item adds this
        /// string to packList unless the object is static or already packed in this pass. For
        /// example, the first StatTag packed into an empty list returns "StatTag#" followed by the
        /// index that Global.AddItem reports.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string typeName = GetType().Name;
            // Objects registered as static are referenced by their object ID and never written
            // into packList.
            if (Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return typeName + "#" + Static_ObjectID;
            // A match means this object was already added during the current pass, so only a
            // back-reference to its earlier entry is returned. This keeps shared objects from
            // being written twice.
            if (Pack_ID == packID)
                return typeName + "#" + Pack_Num;
            Dictionary<string, object> item = new Dictionary<string, object>();
            int num = Global.AddItem<Dictionary<string, object>>(packList, item);
            // Pack_ID and Pack_Num are set before the fields are filled, so a later visit in the
            // same pass finds the mark.
            Pack_ID = packID;
            Pack_Num = num;
            item["Pack_Num"] = num;
            // Zero Value is omitted. UnPack then leaves the new object's Value at its default of
            // zero, so the round trip still holds.
            if (Value != 0)
                item["Value"] = Value;
            // The test uses the resolved text, but the stored value is the numeric ID as a string.
            // UnPack converts it back with Convert.ToInt64.
            if (TagM != null)
                item["TagM"] = TagM_TagID.ToString();
            if (TagF != null)
                item["TagF"] = TagF_TagID.ToString();
            return typeName + "#" + num;
        }

        /// <summary>
        /// Unpacking starts from entry 0, which is the root object. objList is shared across the
        /// whole call so repeated references resolve to one instance.
        /// </summary>
        public static StatTag UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (StatTag)UnPack(packList, 0L, objList);
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // IDs with any bit set above the low 32 are looked up as static object IDs. This
            // includes negative IDs, because the shift keeps the sign. IDs such as 0 or 5 are
            // treated as indexes into packList.
            if (id >> 32 != 0L)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int index = (int)id;
                object value;
                // A hit returns the instance built earlier for this index, so objects referenced
                // more than once unpack to the same object.
                if (objList.TryGetValue(index, out value))
                    return value;
                // An index past the end, or a static ID that is not registered, falls through to
                // return null.
                if (index < packList.Count)
                {
                    Dictionary<string, object> item = packList[index];
                    StatTag obj = new StatTag();
                    // The object is registered before its fields are read, so a reference back to
                    // this index during unpacking would get this instance rather than a second
                    // one.
                    objList[index] = obj;
                    if (item.TryGetValue("Pack_Num", out value))
                        obj.Pack_Num = Convert.ToInt32(value);
                    if (item.TryGetValue("Value", out value))
                        obj.Value = Convert.ToInt32(value);
                    if (item.TryGetValue("TagM", out value))
                        obj.TagM_TagID = Convert.ToInt64(value);
                    if (item.TryGetValue("TagF", out value))
                        obj.TagF_TagID = Convert.ToInt64(value);
                    return obj;
                }
            }
            return null;
        }

        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Writes the type name followed by the three fields in a fixed order with no field keys.
        /// DeserializeBin must read them back in the same order.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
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

        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("StatTag");
            bw.Write(Value);
            bw.Write(TagM_TagID);
            bw.Write(TagF_TagID);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
        /// Layout after the name and field count: for each field, the ID hash, the name hash, a
        /// position slot, then the value. The slot is then rewritten with the writer position just
        /// past that value. A reader that does not know a field jumps to that saved position.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("StatTag");
            // The field count must equal the number of field blocks that follow, because
            // DeserializeBinVersionSafe loops exactly this many times.
            bw.Write(3);

            bw.Write(Utils.GetHash(4406893428001055273L, 1L));
            bw.Write(Utils.GetHash("Value", "int"));
            // A placeholder is written first because the end position is not known until the value
            // has been written.
            int sizePos = bw.Position;
            bw.Write(sizePos);
            bw.Write(Value);
            int endPos = bw.Position;
            // Seeks back to overwrite the placeholder with endPos, then returns to endPos so the
            // next field starts right after this one.
            bw.Position = sizePos;
            bw.Write(endPos);
            bw.Position = endPos;

            bw.Write(Utils.GetHash(7865657916269895911L, 8L));
            bw.Write(Utils.GetHash("TagM", "long"));
            sizePos = bw.Position;
            bw.Write(sizePos);
            bw.Write(TagM_TagID);
            endPos = bw.Position;
            bw.Position = sizePos;
            bw.Write(endPos);
            bw.Position = endPos;

            bw.Write(Utils.GetHash(8009774378759883644L, 8L));
            bw.Write(Utils.GetHash("TagF", "long"));
            sizePos = bw.Position;
            bw.Write(sizePos);
            bw.Write(TagF_TagID);
            endPos = bw.Position;
            bw.Position = sizePos;
            bw.Write(endPos);
            bw.Position = endPos;
        }

        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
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
        /// Reads Value, TagM_TagID and TagF_TagID in that order, starting at the reader's current
        /// position.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            Value = br.ReadInt32();
            TagM_TagID = br.ReadInt64();
            TagF_TagID = br.ReadInt64();
        }

        public static StatTag DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }

        public static StatTag DeserializeObject(GBufferReader br)
        {
            StatTag obj = new StatTag();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Returns false if any read throws. The message goes to Error.AddError, and fields already
        /// read keep their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                // The count comes first in the stream, so the reader must already be past any
                // leading type name when this is called.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Lookup tries the ID hash first, then the name hash. If neither key is known, the field
        /// is skipped by seeking to the end position stored with it. When a reader is found,
        /// nextPos is not used, so that reader must consume exactly the field's payload.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int nextPos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID StatTag." + hashName + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName StatTag." + hashName + " not found. Goto next field.", "");
            // nextPos is the absolute position the writer recorded just after the field's value.
            br.Position = nextPos;
        }

        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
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

        public static StatTag DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static StatTag DeserializeObjectVersionSafe(GBufferReader br)
        {
            StatTag obj = new StatTag();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds one step for the object's start record and one for its end record, plus one for
        /// each non-zero field. This matches the FSItem records that Save writes. For example,
        /// Value 7 with both tag IDs zero adds 3 steps.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Value != 0)
                pc.IncMax(1);
            if (TagM_TagID != 0L)
                pc.IncMax(1);
            if (TagF_TagID != 0L)
                pc.IncMax(1);
            pc.MaxValue++;
        }

        /// <summary>
        /// Builds the whole record stream in memory and then writes it out in one call. SaveStr
        /// instead hands the file name to FileStringSaver.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The object hash is GetHashCode cast to uint, so it is written without a minus
                // sign.
                Save(fs, "StatTag", "3F286E2E16019EC9", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "StatTag", "3F286E2E16019EC9", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// A non-empty objID writes a full class header carrying ClassID and FieldID. Otherwise
        /// only the name, key and hash are written. Each object closes with an 'E' record that
        /// carries objID, which SkipField looks for.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3F286E2E16019EC9", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Zero-valued fields are not written. Load never resets fields, so loading into an
            // existing object keeps any value whose record was omitted.
            if (Value != 0)
                fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "3D286E395B01A229", Value = Value.ToString() });
            if (TagM_TagID != 0L)
                fs.Write(new FSItem('P') { Name = "TagM", FieldType = "Long", FieldID = "6D286E336801A0E7", Value = TagM_TagID.ToString() });
            if (TagF_TagID != 0L)
                fs.Write(new FSItem('P') { Name = "TagF", FieldType = "Long", FieldID = "6F286F5C21020B7C", Value = TagF_TagID.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads records until an 'E' record or the end of the stream. Records with unknown
        /// FieldIDs, including the object's own header, are ignored.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E')
                    return;
                switch (item.FieldID)
                {
                    case "3D286E395B01A229":
                        // A matching FieldID with an unexpected FieldType is treated as a nested
                        // block and skipped to its end record.
                        if (item.FieldType == "Int")
                            Value = item.AsInt();
                        else
                            SkipField(sr, "3D286E395B01A229");
                        break;
                    case "6D286E336801A0E7":
                        if (item.FieldType == "Long")
                            TagM_TagID = item.AsLong();
                        else
                            SkipField(sr, "6D286E336801A0E7");
                        break;
                    case "6F286F5C21020B7C":
                        if (item.FieldType == "Long")
                            TagF_TagID = item.AsLong();
                        else
                            SkipField(sr, "6F286F5C21020B7C");
                        break;
                }
            }
        }

        /// <summary>
        /// Reads forward until an 'E' record whose FieldID equals fieldID, or until the stream
        /// ends.
        /// </summary>
        private static void SkipField(FileStringLoader sr, string fieldID)
        {
            FSItem item;
            do
            {
                item = sr.Read();
            } while (!(item.Mode == 'E' && item.FieldID == fieldID) && !sr.EndFile);
        }

        /// <summary>
        /// Applies only the fields present in the text, so it can overlay part of an existing
        /// object. The parsed root is freed even if applying throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("StatTag");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            LoadMod(item);
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            if (sr.Exists("Value"))
                Value = sr.ReadInt32("Value");
            if (sr.Exists("TagM"))
                TagM_TagID = sr.ReadInt64("TagM");
            if (sr.Exists("TagF"))
                TagF_TagID = sr.ReadInt64("TagF");
        }

        /// <summary>
        /// Parses the text and passes the "StatTag" object to InitMod(ReadItem), then frees the
        /// root.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("StatTag");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            InitMod(item);
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        public void InitMod(ReadItem sr)
        {
        }

        public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "StatTag";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Every field is written even when it is zero, unlike Save. The ClassID field is what the
        /// static Deserialize checks before reading the fields.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "StatTag";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 4551008567674642121L);
            sw.WriteField("Value", Value);
            sw.WriteField("TagM", TagM_TagID);
            sw.WriteField("TagF", TagF_TagID);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or the named object is missing or has no fields. If
        /// the ClassID does not match, it returns a new StatTag with default fields rather than
        /// null.
        /// </summary>
        public static StatTag Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "StatTag";
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            StatTag obj = new StatTag();
                            if (item.ReadInt64("ClassID") == 4551008567674642121L)
                                obj.Deserialize(item, isStatic);
                            return obj;
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// When isStatic is true and StaticObjectID is present, the object registers itself in
        /// ClassCreator.AllStaticObjects, but only if no object holds that ID yet, so the first one
        /// registered stays. The three data fields are then read without an Exists check.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr == null)
                return;
            // The non-short-circuit & evaluates Exists even when isStatic is false; the branch
            // still runs only when both are true.
            if (sr.Exists("StaticObjectID") & isStatic)
            {
                StatTag_ObjectID = sr.ReadInt64("StaticObjectID");
                if (StatTag_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(StatTag_ObjectID))
                    ClassCreator.AllStaticObjects[StatTag_ObjectID] = this;
            }
            Value = sr.ReadInt32("Value");
            TagM_TagID = sr.ReadInt64("TagM");
            TagF_TagID = sr.ReadInt64("TagF");
        }

        /// <summary>
        /// Reads one field's payload from the reader into the given object; these are the entries
        /// of the ReadField table.
        /// </summary>
        private delegate void DReadStatTagField(GBufferReader br, StatTag obj);
    }
}
