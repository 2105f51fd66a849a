/*
 * Holds a single icon record: a numeric ID plus a tag ID whose text is resolved through TagValues,
 * with an optional hook that can rewrite it. The record can be saved and restored in several ways:
 * a packed list of dictionaries, a fixed-order binary layout, a tagged binary layout that
 * tolerates field changes, a line-based item stream written by FileStringSaver, and GString text.
 * Every creation path that uses the parameterless constructor fires the static OnObjectCreated
 * hook, while clones go through the copy constructor. Packing marks each object with the current
 * pass ID so that repeated references become "name#number" links. Static objects keyed by
 * clLogIcon_ObjectID are shared through ClassCreator tables instead of being copied.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class clLogIcon : BaseObject, IPackable, IClonable
    {
        /// <summary>
        /// Static hook that the parameterless constructor invokes on every new instance, including
        /// those built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and Deserialize;
        /// the copy constructor does not invoke it.
        /// </summary>
        public static Action<clLogIcon> OnObjectCreated;

        /// <summary>
        /// Index of this object's dictionary in the pack list of the pass named by Pack_ID; Pack
        /// reuses it when the same object is met again in that pass.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Pass marker set by Pack; it equals the packID of the pass that last stored this object,
        /// so a match means the object is already in the list.
        /// </summary>
        public long Pack_ID;

        /// <summary>
        /// Static object key: only Deserialize with isStatic sets it to a nonzero value, and Pack
        /// and Static_ObjectID read it.
        /// </summary>
        public long clLogIcon_ObjectID;

        /// <summary>
        /// Maps field hashes to reader delegates for the tagged binary format; each field is
        /// registered under both its hashID and its hashName, so either one finds the same reader.
        /// </summary>
        static Dictionary<string, DReadclLogIconField> ReadField;

        /// <summary>
        /// Optional hook that receives this object and the raw tag text; whatever it returns
        /// becomes the value of Text.
        /// </summary>
        public DOnGetTagValue<clLogIcon> OnGetTag_Text;
        /// <summary>
        /// Key into TagValues: this ID is what every format stores for Text, not the text itself.
        /// </summary>
        public long Text_TagID;

        /// <summary>
        /// Shows the resolved text, or falls back to EditorObjectName when the text is null or
        /// empty.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.Text))
            {
                return this.Text;
            }
            return this.EditorObjectName;
        }

        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID
        {
            get
            {
                return clLogIcon_ObjectID;
            }
        }

        /// <summary>
        /// Fills ReadField once per type. Each delegate reads exactly one Int64, which matches the
        /// single long that SerializeBinVersionSafe writes per field.
        /// </summary>
        static clLogIcon()
        {
            ReadField = new Dictionary<string, DReadclLogIconField>();
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, clLogIcon obj) => { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Text", "long")] = ReadField[Utils.GetHash(7796000259511878255, 8)] = (GBufferReader br, clLogIcon obj) => { obj.Text_TagID = br.ReadInt64(); };
        }

        /// <summary>
        /// Read-only: the text is looked up from Text_TagID on every access, so changing Text_TagID
        /// changes Text.
        /// </summary>
        public string Text
        {
            get
            {
                if (this.OnGetTag_Text == null)
                    return TagValues.GetValue(this.Text_TagID);
                else
                     return this.OnGetTag_Text(this, TagValues.GetValue(this.Text_TagID));
            }
        }

        public clLogIcon() : base()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        /// <summary>
        /// Always passes false for goInDeep to the base, whatever the caller asked for.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~clLogIcon()
        {
        }

        /// <summary>
        /// Copies only ID from obj; Text_TagID and the pack fields keep their current values, and a
        /// null obj changes nothing.
        /// </summary>
        public void CopyFrom(clLogIcon obj)
        {
            if (obj == null) return;
            ID = obj.ID;
        }

        /// <summary>
        /// Gives the copy a fresh ID from Uin.NewUIN and shares the source's Text_TagID; with a
        /// null source the new object keeps its default ID and tag.
        /// </summary>
        public clLogIcon(clLogIcon obj)
        {
            if (obj == null)
                return;
            ID = Uin.NewUIN;
            this.Text_TagID = obj.Text_TagID;
        }

        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all return a new object made by the copy constructor,
        /// so each clone has a new ID.
        /// </summary>
        public clLogIcon Clone()
        {
            return new clLogIcon(this);
        }

        public object CloneObject()
        {
            return new clLogIcon(this);
        }

        public BaseObject CloneParent()
        {
            return new clLogIcon(this);
        }

        /// <summary>
        /// Starts a new packing pass whose ID is the current tick count. The root object lands at
        /// index 0, which is where UnPackObject starts reading.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = System.DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string rather than the data. A registered static object becomes
        /// "clLogIcon#&lt;static ID&gt;". An object already packed in this pass becomes
        /// "clLogIcon#&lt;Pack_Num&gt;". Otherwise the object adds a new dictionary and returns its
        /// number: for example, a first visit where Global.AddItem returns 3 sets Pack_Num to 3 and
        /// returns "clLogIcon#3".
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string name = this.GetType().Name;
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
                return name + "#" + this.Static_ObjectID;
            if (this.Pack_ID == packID)
            {
                return name + "#" + this.Pack_Num;
            }
            else
            {
                Dictionary<string, object> _clLogIcon = new Dictionary<string, object>();
                int _Pack_Num = Global.AddItem(packList, _clLogIcon);
                // Marks the object before its fields are written, so a second visit in the same
                // pass hits the Pack_ID branch instead of adding a duplicate.
                this.Pack_ID = packID;
                this.Pack_Num = _Pack_Num;
                _clLogIcon["Pack_Num"] = _Pack_Num;
                // A zero ID is left out, and UnPack then keeps the default value.
                if (this.ID != 0)
                    _clLogIcon["ID"] = this.ID.ToString();
                // The null check resolves the text through TagValues, but the stored value is the
                // tag ID as a string.
                if (this.Text != null)
                    _clLogIcon["Text"] = this.Text_TagID.ToString();
                return name + "#" + _Pack_Num;
            }
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry; otherwise it unpacks entry
        /// 0 with a new object cache.
        /// </summary>
        static public clLogIcon UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (clLogIcon)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// An id with any bits above the low 32 is a static object key, looked up in
        /// ClassCreator.StaticObjects (null if not there). A smaller id is an index into packList:
        /// for example, id 2 reads packList[2], and an index at or past Count gives null.
        /// </summary>
        static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int _id = (int)id;
                object obj = null;
                if (objList.TryGetValue(_id, out obj))
                    return obj;
                if (_id < packList.Count)
                {
                    Dictionary<string, object> _clLogIcon = (Dictionary<string, object>)packList[_id];
                    clLogIcon retValue = new clLogIcon();
                    // The new object is cached before its fields are read, so a later reference to
                    // the same index returns this instance instead of building another.
                    objList[_id] = retValue;
                    // Values are stored as strings by Pack, so Convert parses them back; a missing
                    // key leaves the default value.
                    if (_clLogIcon.TryGetValue("Pack_Num", out obj))
                        retValue.Pack_Num = Convert.ToInt32(obj);
                    if (_clLogIcon.TryGetValue("ID", out obj))
                        retValue.ID = Convert.ToInt64(obj);
                    if (_clLogIcon.TryGetValue("Text", out obj))
                        retValue.Text_TagID = Convert.ToInt64(obj);
                    return retValue;
                }
            }
            return null;
        }

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// Writes the fixed-order layout through the writer overload and passes the bytes through
        /// Utils.CompressData before returning them.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Returns the fixed-order layout without calling Utils.CompressData.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Fixed-order layout: the class name string, then ID, then Text_TagID, with no field tags.
        /// A reader of this layout must take the two Int64 values in the same order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clLogIcon");
            bw.Write(ID);
            bw.Write(this.Text_TagID);
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Tagged layout without Utils.CompressData; SerializeBinVersionSafeZip is the same but
        /// compresses the bytes.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Tagged layout: the class name, a field count of 2, then for each field its hashID
        /// string, its hashName string, an Int32 end position and the value. The end position is
        /// written first as a placeholder, then overwritten with the position after the value, and
        /// the writer seeks back to the end to continue.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clLogIcon");
            bw.Write(2);
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            int pos = bw.Position;
            bw.Write(pos);
            bw.Write(ID);
            int epos = bw.Position;
            // Back-patches the placeholder with the end offset; a reader skipping an unknown field
            // jumps straight to this offset.
            bw.Position = pos; bw.Write(epos); bw.Position = epos;
            bw.Write(Utils.GetHash(7796000259511878255, 8));
            bw.Write(Utils.GetHash("Text", "long"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(this.Text_TagID);
            epos = bw.Position;
            bw.Position = pos; bw.Write(epos); bw.Position = epos;
        }

        /// <summary>
        /// A missing file leaves the object unchanged; the same holds for every file-based loader
        /// below.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                this.DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the two Int64 values in the order SerializeBin(GBufferWriter) writes them after
        /// the class name; it does not check the data length.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            ID = br.ReadInt64();
            this.Text_TagID = br.ReadInt64();
        }
        static public clLogIcon DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds a new object (firing OnObjectCreated) and fills it from the reader's current
        /// position.
        /// </summary>
        static public clLogIcon DeserializeObject(GBufferReader br)
        {
            clLogIcon obj = new clLogIcon();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads a field count and then that many tagged fields. Any exception stops the loop, is
        /// logged through Error.AddError and gives false; fields read before the failure keep their
        /// new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int FieldCount = br.ReadInt32();
                for (int i = 0; i < FieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Tries hashID first, then hashName, logging each miss. If neither key matches, it moves
        /// the reader to posEnd so the next field stays aligned. When a reader is found, posEnd is
        /// not used, and alignment relies on the delegate reading exactly the bytes written.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int posEnd = br.ReadInt32();

            if (ReadField.ContainsKey(hashID))
                ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clLogIcon." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clLogIcon." + hashName + " not found. Goto next field.");
                    br.Position = posEnd;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }

        static public clLogIcon DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        static public clLogIcon DeserializeObjectVersionSafe(GBufferReader br)
        {
            clLogIcon obj = new clLogIcon();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Counts progress steps to match what Save writes: one for the object start, one IncMax
        /// step for each nonzero field, and one for the end item. For example, ID 5 with Text_TagID
        /// 0 gives two MaxValue increments and one IncMax.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (this.ID != 0)
                pc.IncMax(1);
            if (this.Text_TagID != 0)
                pc.IncMax(1);
            pc.MaxValue++; //End Class
        }

        /// <summary>
        /// Builds the whole item stream in memory and writes the file only after the saver is
        /// disposed. SaveStr writes through a file-backed saver instead.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fsd = new FileStringSaver(prg))
            {
                // The hash passed along is this object's GetHashCode cast to uint, written as
                // decimal text.
                this.Save(fsd, "clLogIcon", "0E30F4D4000EFD69", ((uint)this.GetHashCode()).ToString());
                data = fsd.ToArray();
            }

            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clLogIcon", "0E30F4D4000EFD69", ((uint)this.GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' start item with class details only when objID is not empty, then a 'P'
        /// item for each nonzero field, then an 'E' end item. Zero fields are left out, so Load
        /// keeps the current values for them.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0E30F4D4000EFD69", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (Text_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "6C30F4EE590F026F", Value = Text_TagID.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    this.Load(sr);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    this.Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until an 'E' item or the end of the stream and matches each item by FieldID;
        /// unknown IDs are ignored. A field whose type is "Long" is parsed directly. Any other type
        /// is skipped by reading forward until the matching 'E' item for that FieldID.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fs = sr.Read();
                if (fs.Mode == 'E') return;
                switch (fs.FieldID)
                {
                    case "31826FA7165422C5": // ID
                        {
                            FSItem fsv = fs;
                            if (fs.FieldType == "Long")
                            {
                                if (fsv.Mode == 'E' && (fsv.FieldID == "31826FA7165422C5"))
                                    break;
                                this.ID = fsv.AsLong();
                            }
                            else
                            {
                                // Non-Long payloads are consumed so that their inner items are not
                                // mistaken for this object's fields.
                                if (!(fsv.Mode == 'E' && fsv.FieldID == "31826FA7165422C5"))
                                {
                                    do
                                    {
                                        fsv = sr.Read();
                                        if (fsv.Mode == 'E' && (fsv.FieldID == "31826FA7165422C5")) break;
                                    }
                                    while (!sr.EndFile);
                                }

                            }
                        }
                        break;

                    case "6C30F4EE590F026F": // Text
                        {
                            FSItem fsv = fs;
                            if (fs.FieldType == "Long")
                            {
                                if (!(fsv.Mode == 'E' && (fsv.FieldID == "6C30F4EE590F026F")))
                                    this.Text_TagID = fsv.AsLong();
                            }
                            else
                            {
                                if (fsv.Mode != 'E' || fsv.FieldID != "6C30F4EE590F026F")
                                {
                                    do
                                    {
                                        fsv = sr.Read();
                                        if (fsv.Mode == 'E' && (fsv.FieldID == "6C30F4EE590F026F")) break;
                                    }
                                    while (!sr.EndFile);
                                }

                            }
                        }
                        break;

                }
            }
        }
        /// <summary>
        /// Reads the "clLogIcon" object from the text and applies it only if it has fields. The
        /// root object is always freed in finally, even when LoadMod throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("clLogIcon");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.LoadMod(item);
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

        }
        /// <summary>
        /// Overwrites only the fields present in the item, so this can apply partial changes on top
        /// of existing values.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            if (sr.Exists("ID"))
                this.ID = sr.ReadInt64("ID");
            if (sr.Exists("Text"))
                this.Text_TagID = sr.ReadInt64("Text");
        }

        /// <summary>
        /// Same parsing and freeing pattern as LoadMod(string), but it passes the item to
        /// InitMod(ReadItem).
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("clLogIcon");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.InitMod(item);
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
        }
        public override void InitMod(ReadItem sr)
        {
        }

        /// <summary>
        /// An empty tag_name defaults to the class name; the writer's text is returned after one
        /// object is written.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clLogIcon";

            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes ClassID, ID and Text_TagID inside an object named tag_name; Deserialize checks
        /// that same ClassID before filling fields.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clLogIcon";

            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 1022586306784329065);
            sw.WriteField("ID", ID);
            sw.WriteField("Text", this.Text_TagID);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, no matching object or an empty object. If the
        /// ClassID differs, it still returns a new object, but with default fields. The root object
        /// is freed in finally whichever path is taken.
        /// </summary>
        static public clLogIcon Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clLogIcon";

            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            clLogIcon result = new clLogIcon();
                            if (item.ReadInt64("ClassID") == 1022586306784329065)
                                result.Deserialize(item, isStatic);
                            return result;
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
        /// With isStatic and a StaticObjectID present, it records the key and registers this
        /// instance in ClassCreator.AllStaticObjects. A key of zero or one already registered is
        /// not overwritten, so the first instance keeps the slot. ID and Text are read whether or
        /// not they exist in the item.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.clLogIcon_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.clLogIcon_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLogIcon_ObjectID))
                        ClassCreator.AllStaticObjects[this.clLogIcon_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                this.Text_TagID = sr.ReadInt64("Text");
            }
        }

        /// <summary>
        /// Signature of the readers in ReadField: each reads one field value from br into obj.
        /// </summary>
        private delegate void DReadclLogIconField(GBufferReader br, clLogIcon obj);
    }
}
