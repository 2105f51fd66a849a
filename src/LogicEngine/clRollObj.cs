/*
 * Holds one weighted entry for a roll: an arbitrary Object plus an integer Possibility, with
 * HashID, pack bookkeeping and a static object id. Of these, only Possibility passes through the
 * persistence formats. These are a packed dictionary list, a plain binary stream, a versioned
 * binary stream with hashed field keys and skip offsets, an item-based save format keyed by field
 * ids, and a tagged text format with a class id check and mod overlays. Object lives only in
 * memory and is shared, not duplicated, by Clone and CopyFrom. Static objects are resolved through
 * ClassCreator tables rather than written out.
 */
namespace LogicEngine{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Threading;
    
    
    public class clRollObj : IPackable, IClonable {
        
        /// <summary>
        /// Raised only by the parameterless constructor, so Clone and the copy constructor do not
        /// fire it.
        /// </summary>
        public static Action<clRollObj> OnObjectCreated;
        
        /// <summary>
        /// Pack_ID records the pack run that last wrote this object and Pack_Num its index in that
        /// run. A second Pack in the same run therefore returns a reference instead of a new entry.
        /// </summary>
        public int Pack_Num;
        
        public long Pack_ID;
        
        public clRollObj PrototypeObject = null;
        
        
        
        public long clRollObj_ObjectID = 0;
        
        /// <summary>
        /// Maps both key forms, the hashed id and the hashed name/type, to the same reader, so
        /// DeserializeFieldVersionSafe can fall back from one to the other.
        /// </summary>
        private static Dictionary<string, DReadclRollObjField> ReadField= new Dictionary<string, DReadclRollObjField>();
        
        private delegate void DReadclRollObjField(GBufferReader br, clRollObj obj);
        
        public object Object;
        
        public int Possibility;
        /// <summary>
        /// 0 means not yet assigned; the copy constructor leaves it 0, so HashID assigns it on
        /// first read.
        /// </summary>
        private int hashID = 0;

        /// <summary>
        /// Shows a placeholder when no Object is attached; otherwise defers to the Object.
        /// </summary>
        public override string ToString()
        {
            if (Object == null)
            {
                return "*Object not found*";
            }
            return Object.ToString();
        }

        public string EditorObjectName { get; set; } = null;
        /// <summary>
        /// Pack and the static lookups read the object id through this property; Deserialize sets
        /// it for static objects.
        /// </summary>
        public long Static_ObjectID
        {
            get { return clRollObj_ObjectID; }
        }

        static clRollObj() {
            // HashID fields access delegate
            ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(649359492008976857, 1)] = (br, obj) => obj.Possibility = br.ReadInt32();
        }
        /// <summary>
        /// Assigns a fresh hash on first read while the field is still 0, with the store done
        /// through Interlocked.
        /// </summary>
        public Int32 HashID
        {
            get
            {
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        public clRollObj()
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

        ~clRollObj()
        {
        }
        /// <summary>
        /// Copies Object and Possibility only; HashID, pack state and the object id keep their
        /// current values.
        /// </summary>
        public void CopyFrom(clRollObj obj)
        {
            if (obj == null) return;
            this.Object = obj.Object;
            this.Possibility = obj.Possibility;
        }
        
        /// <summary>
        /// Draws no hash and raises no OnObjectCreated; a null source leaves a default object.
        /// </summary>
        public clRollObj(clRollObj obj)
        {
            if (obj == null) return;
            this.Object = obj.Object;
            this.Possibility = obj.Possibility;
        }
        
        /// <summary>
        /// Only Possibility is reset; Object stays attached.
        /// </summary>
        public void Clear()
        {
            this.Possibility = 0;
        }
        
        public clRollObj Clone()
        {
            return new clRollObj(this);
        }
        public object CloneObject()
        {
            return new clRollObj(this);
        }

        public List<Dictionary<string, object>> PackObject()
        {
            var res = new List<Dictionary<string, object>>();
            // The current clock ticks serve as the run id, so objects packed in an earlier run
            // carry a different Pack_ID and are written again.
            var packID = DateTime.Now.Ticks;
            Pack(res, packID);
            return res;
        }

        /// <summary>
        /// Returns a "TypeName#number" reference string and appends the field dictionary to
        /// packList only on the first visit in this run.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            var type = GetType().Name;
            // A registered static object is referenced by its object id and adds no entry.
            if ((Static_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)))
            {
                return string.Format("{0}#{1}", type, Static_ObjectID);
            }
            if (Pack_ID != packID)
            {
                var res = new Dictionary<string, object>();
                var packNum = Global.AddItem(packList, res);
                Pack_ID = packID;
                Pack_Num = packNum;
                res["Pack_Num"] = packNum;
                // A zero value is left out, and UnPack then keeps the default 0.
                if (Possibility != 0)
                    res["Possibility"] = Possibility;
                return string.Format("{0}#{1}", type, packNum);
            }
            else
            {
                return string.Format("{0}#{1}", type, Pack_Num);
            }
        }
        
        /// <summary>
        /// Index 0 is taken as the root object, and each call starts with a fresh cache of unpacked
        /// entries.
        /// </summary>
        public static clRollObj UnPackObject(List<Dictionary<string,object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                var unPackList = new Dictionary<int, object>();
                return (clRollObj) UnPack(packList, 0, unPackList);
            }
            return null;
        }
        
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // Ids with any bits above the low 32 name static objects and are looked up in
            // ClassCreator.StaticObjects. Smaller ids index packList, e.g. 3 reads packList[3].
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
                return null;
            }
            var num = (int) id;
            object val;
            if (objList.TryGetValue(num, out val))
            {
                return val;
            }
            if (num < packList.Count)
            {
                var map = packList[num];
                var res = new clRollObj();
                // The new object is cached before its fields are read, so any later request for
                // the same index returns this instance.
                objList[num] = res;
                if (map.TryGetValue("Pack_Num", out val))
                {
                    res.Pack_Num = Convert.ToInt32(val);
                }
                if (map.TryGetValue("Possibility", out val))
                {
                    res.Possibility = Convert.ToInt32(val);
                }
                return res;
            }
            return null;
        }
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        
        public Byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return  Utils.CompressData(bw.ToArray());
            }
        }
        
        public Byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        
        /// <summary>
        /// Positional layout: the class name, then Possibility, with no field keys, so a reader
        /// must follow this exact order.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clRollObj");
            bw.Write(this.Possibility);
        }
        
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        
        public Byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        
        public Byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Layout: the class name and the field count, then, for each field, the id hash, the name
        /// hash, an end offset and the value. The offset is first written as a placeholder and then
        /// overwritten with the position after the value, so a reader can jump over a field it does
        /// not know. The writer then returns to the end.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clRollObj");
            bw.Write(1);
            {   // Possibility
                bw.Write(Utils.GetHash(649359492008976857, 1));
                bw.Write(Utils.GetHash("Possibility", "int"));
                int fieldStart = bw.Position;
                bw.Write(fieldStart);
                bw.Write(this.Possibility);
                int fieldEnd = bw.Position;
                bw.Position = fieldStart;
                bw.Write(fieldEnd);
                bw.Position = fieldEnd;
            }
        }
        
        /// <summary>
        /// A missing file leaves the object unchanged.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        public void DeserializeBin(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                this.DeserializeBin(br);
            }
        }
        
        public void DeserializeBinZip(Byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                this.DeserializeBin(br);
            }
        }
        
        public void DeserializeBin(GBufferReader br)
        {
            this.Possibility = br.ReadInt32();
        }
        
        public static clRollObj DeserializeObject(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                return clRollObj.DeserializeObject(br);
            }
        }
        
        public static clRollObj DeserializeObject(GBufferReader br)
        {
            var res = new clRollObj();
            res.DeserializeBin(br);
            return res;
        }
        
        /// <summary>
        /// Reads a field count and then that many fields. Any exception is logged through
        /// Error.AddError and reported as false, and fields read before it stay applied.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i) this.DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                res = false;
                Error.AddError(e.Message);
            }
            return res;
        }
        /// <summary>
        /// Tries the id hash first, then the name hash; if neither is registered, it jumps to the
        /// stored end offset. Each miss is logged.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHashID = br.ReadString();
            string fieldHashName = br.ReadString();
            int fieldEnd = br.ReadInt32();
            if (ReadField.TryGetValue(fieldHashID, out var dRead))
            {
                dRead(br, this);
            }
            else
            {
                Error.AddError($"DeserializeBinVersionSafe: HashID clRollObj.{fieldHashName} not found. Try load by hashName...");
                if (ReadField.TryGetValue(fieldHashName, out dRead))
                {
                    dRead(br, this);
                }
                else
                {
                    Error.AddError($"DeserializeBinVersionSafe: HashName clRollObj.{fieldHashName} not found. Goto next field.");
                    br.Position = fieldEnd;
                }
            }
        }
        
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
        public void DeserializeBinVersionSafe(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }
        
        public void DeserializeBinVersionSafeZip(Byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }
        
        public static clRollObj DeserializeObjectVersionSafe(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                return clRollObj.DeserializeObjectVersionSafe(br);
            }
        }
        
        public static clRollObj DeserializeObjectVersionSafe(GBufferReader br)
        {
            var res = new clRollObj();
            res.DeserializeBinVersionSafe(br);
            return res;
        }
        
        /// <summary>
        /// MaxValue rises once for the opening item and once for the end item, and IncMax is called
        /// for Possibility only when it is nonzero, matching the items Save writes.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (this.Possibility != 0)pc.IncMax();
            pc.MaxValue++;
        }
        
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            byte[] data = null;
            using (var fsw = new FileStringSaver(prg))
            {
                // The object hash is the runtime hash code printed as an unsigned number, so it
                // never carries a minus sign.
                this.Save(fsw, "clRollObj", "6982FD0466ADE936", ((uint)this.GetHashCode()).ToString(), "");
                data = fsw.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }
        
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) this.CalcMaxSize(prg);
            using (var fsw = new FileStringSaver(fileName, prg))
            {
                this.Save(fsw, "clRollObj", "6982FD0466ADE936", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        
        /// <summary>
        /// With a non-empty objID, the opening item also carries the class and field ids.
        /// Possibility is written only when nonzero, and Load does not reset it, so loading into a
        /// used object then keeps its old value.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6982FD0466ADE936", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            if (Possibility != 0)
            {
                fs.Write(new FSItem('P') { Name = "Possibility", FieldType = "Int", FieldID = "0902FD047CB921D9", Value = this.Possibility.ToString() });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (var fsr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    this.Load(fsr);
                }
            }
        }
        
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (var fsr = new FileStringLoader(fileName, prg))
                {
                    this.Load(fsr);
                }
            }
        }
        
        /// <summary>
        /// Reads items up to the first end item or the end of the file. Only the Possibility field
        /// id is handled; other ids are passed over one item at a time.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var el = sr.Read();
                if (el.Mode == 'E') break;
                switch(el.FieldID)
                {
                    case "0902FD047CB921D9" :  // Possibility
                        var sr1 = el;
                        // An Int item sets Possibility directly; any other type under this id
                        // makes the loader skip forward to the end item carrying the same field
                        // id.
                        if (el.FieldType == "Int")
                        {
                            if ((sr1.Mode != 'E') || (sr1.FieldID != "0902FD047CB921D9"))
                            {
                                this.Possibility = sr1.AsInt();
                            }
                        }
                        else
                        {
                            if ((sr1.Mode != 'E') || ((sr1.Mode == 'E') && (sr1.FieldID != "0902FD047CB921D9")))
                            {
                                do
                                {
                                    sr1 = sr.Read();
                                    if ((sr1.Mode == 'E') && (sr1.FieldID == "0902FD047CB921D9")) break;
                                } while (!sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Parses the text and applies the clRollObj element when it has fields. The parsed root is
        /// freed in every case, including when applying throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var el = sr.RootObject.ReadObject("clRollObj");
                    try
                    {
                        if ((el != null) && (el.Fields != null) && (el.Fields.Count > 0))
                        {
                            this.LoadMod(el);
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
        /// Overlay semantics: Possibility changes only when the mod names it.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            if (sr.Exists("Possibility")) this.Possibility = sr.ReadInt32("Possibility");
        }
        
        public void InitMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var el = sr.RootObject.ReadObject("clRollObj");
                    try
                    {
                        if ((el != null) && (el.Fields != null) && (el.Fields.Count > 0))
                        {
                            this.InitMod(el);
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
        
        public void InitMod(ReadItem sr)
        {
        }
        
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "clRollObj";
            using (var sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        
        /// <summary>
        /// Writes one element holding the class id and Possibility; an empty tag name falls back to
        /// clRollObj.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clRollObj";
            if (sw == null) sw = new GStringWriter();
            {
                sw.WriteObject(tag_name);
                sw.WriteField("ClassID", 7602917316299188534);
                sw.WriteField("Possibility", this.Possibility);
                sw.WriteEndObject(tag_name);
            }
        }
        
        /// <summary>
        /// Returns null when the text has no root or the element has no fields. A present element
        /// with a different ClassID yields a fresh default object rather than null.
        /// </summary>
        public static clRollObj Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clRollObj";
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var el = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((el != null) && (el.Fields != null) && (el.Fields.Count > 0))
                        {
                            var res = new clRollObj();
                            if (el.ReadInt64("ClassID") ==  7602917316299188534)
                                res.Deserialize(el, isStatic);
                            return res;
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
        /// When isStatic is set and a StaticObjectID exists, the id is stored and the object is
        /// registered in ClassCreator.AllStaticObjects unless that id is already taken, so the
        /// first registration wins. Possibility is read in every case.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr == null) return;
            if ((sr.Exists("StaticObjectID")) & (isStatic))
            {
                this.clRollObj_ObjectID = sr.ReadInt64("StaticObjectID");
                if ((this.clRollObj_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(this.clRollObj_ObjectID)))
                    ClassCreator.AllStaticObjects[this.clRollObj_ObjectID] = this;
            }
            this.Possibility = sr.ReadInt32("Possibility");
        }
        
    }
    
}
