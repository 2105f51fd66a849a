/*
 * Holds a list of DoubleInt cost entries and moves it through several persistence paths:
 * dictionary packing, a compact binary stream, a field-tagged binary stream that can skip unknown
 * fields, FileStringSaver/FileStringLoader items, a GStringWriter text form, and mod overlays.
 * Every path handles list entries the same way. A null entry gets its own marker. An entry with a
 * static id is written as that id alone and resolved through ClassCreator.StaticObjects on read.
 * Any other entry is written in full once, then referenced by a hash, so a shared instance is
 * still shared after reading. Each writer has a matching reader that expects the same order of
 * tokens.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public class RoomCostTable : IPackable, IClonable
    {
        /// <summary>
        /// Static hook that the parameterless constructor invokes for every new instance, including
        /// those built by UnPack and by the deserializers; the copy constructor does not chain to
        /// it, so clones do not fire it.
        /// </summary>
        public static Action<RoomCostTable> OnObjectCreated;
        /// <summary>
        /// Index of this object's dictionary in the pack list from the latest Pack pass; paired
        /// with Pack_ID it lets a second visit in the same pass emit a back-reference instead of a
        /// duplicate.
        /// </summary>
        public int Pack_Num = 0;
        /// <summary>
        /// Id of the Pack pass that last visited this object; Pack compares it with the current
        /// pass id to detect a repeat visit.
        /// </summary>
        public long Pack_ID = 0;
        public RoomCostTable PrototypeObject = null;

        #region Class Variables


        #region Cost
        /// <summary>
        /// The table's entries; the list may be null and may hold null slots, and the binary
        /// writers encode both cases with a -1 marker so readers can restore them.
        /// </summary>
        public List<DoubleInt> Cost = new List<DoubleInt>();
        #endregion

        #endregion

        #region Static Variables


        /// <summary>
        /// Nonzero marks this table as a static object: Pack then emits only a reference when the
        /// id is registered, and Deserialize sets it when asked to load as static.
        /// </summary>
        public long RoomCostTable_ObjectID = 0;

        #endregion

        /// <summary>
        /// Set by the parameterless constructor; stays zero for instances made by the copy
        /// constructor until HashID is first read.
        /// </summary>
        private int hashID;

        public int HashID
        {
            get
            {
                // A zero value means the instance came from the copy constructor, so a value is
                // drawn on first access; Interlocked.Exchange makes the store itself atomic.
                if (hashID == 0)
                {
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }
                return hashID;
            }
        }

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Exposes the static id under the name that list writers read from their entries, as this
        /// class does with Cost[i].Static_ObjectID.
        /// </summary>
        public long Static_ObjectID { get { return RoomCostTable_ObjectID; } }

        public RoomCostTable()
        {
            hashID = ClassCreator.NewHash;
            OnObjectCreated?.Invoke(this);
        }

        /// <summary>
        /// Adds nothing to the list, whatever goInDeep is.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        /// <summary>
        /// Adds nothing to the list, whatever goInDeep is.
        /// </summary>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {

        }

        #region Dtor 
        
        ~RoomCostTable()
        { }
        #endregion


        #region Copy 


        /// <summary>
        /// Shallow copy: builds a new list that holds the same DoubleInt instances, unlike the copy
        /// constructor, which clones non-static entries. A null source leaves this object
        /// unchanged, and a null source list is copied as null.
        /// </summary>
        public void CopyFrom(RoomCostTable obj)
        {
            if (obj == null) return;
            
            Cost = obj.Cost == null ? null : new List<DoubleInt>(obj.Cost);
        }
        

        /// <summary>
        /// Deep copy of the list. Entries registered as static objects are shared by reference,
        /// other entries are cloned with DoubleInt's copy constructor, and null slots stay null.
        /// Ids, pack markers and EditorObjectName are not copied, so the clone is never itself
        /// static. Example: [static entry 7, plain x, null] becomes [same static 7, new copy of x,
        /// null].
        /// </summary>
        public RoomCostTable(RoomCostTable obj)
        {

            if (obj == null) return;



            if (obj.Cost != null)
            {
                Cost = new List<DoubleInt>();
                for (int i = 0; i < obj.Cost.Count; i++)
                {
                    if (obj.Cost[i] != null)
                    {
                        // Keeps an entry that is registered in the static registry as a shared
                        // reference, so every clone points at the one registry object.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Cost[i].Static_ObjectID))
                        {
                            Cost.Add(obj.Cost[i]);
                        }
                        else Cost.Add(new DoubleInt(obj.Cost[i]));
                    }
                    else Cost.Add(null);
                }
            }
            else Cost = null;

        }

        #endregion


        #region Clear
        /// <summary>
        /// Empties the existing list in place and keeps the list object; a null list stays null and
        /// ids are left untouched.
        /// </summary>
        public void Clear()
        {
            if (Cost != null)
            {
                Cost.Clear();
            }

        }

        #endregion


        #region Clone


        /// <summary>
        /// Same deep copy as the copy constructor, typed as RoomCostTable.
        /// </summary>
        public RoomCostTable Clone()
        {
            return new RoomCostTable(this);
        }

        /// <summary>
        /// Same deep copy, returned as object.
        /// </summary>
        public object CloneObject()
        {
            return new RoomCostTable(this);
        }


        #endregion


        #region Pack/UnPack
        /// <summary>
        /// Starts a fresh pack pass. The current tick count becomes the pass id, so Pack_ID markers
        /// left by earlier passes do not match. This table's dictionary is the first one added to
        /// the new list, and UnPackObject reads the root from index 0.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;

            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string "RoomCostTable#n". There are three cases. A registered static
        /// table returns its static id without adding a dictionary. A table already visited in this
        /// pass returns its earlier Pack_Num. Otherwise a new dictionary is added and its index is
        /// returned. Pack_ID and Pack_Num are set before the entries are packed, so a cycle that
        /// leads back here produces a back-reference instead of endless recursion.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string typeName = GetType().Name;

            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return typeName + "#" + Static_ObjectID;

            if (Pack_ID == packID) return typeName + "#" + Pack_Num;

            var obj = new Dictionary<string, object>();

            int num = Global.AddItem(packList, obj);
            Pack_ID = packID;
            Pack_Num = num;

            obj["Pack_Num"] = num;

            if (Cost != null)
            {
                var lst = new List<object>();
                foreach (var i in Cost)
                {
                    // Stores whatever each entry's own Pack returns, so the entry shares the same
                    // packList and pass id and deduplicates the same way.
                    lst.Add(i == null ? null : i.Pack(packList, packID));
                }
                obj["Cost"] = lst;
            }


            return typeName + "#" + num;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first dictionary. Otherwise it unpacks
        /// from index 0 with a fresh cache, so separate calls never share objects.
        /// </summary>
        public static RoomCostTable UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();

                return (RoomCostTable) UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Resolves one id. When the upper 32 bits are nonzero, the id is looked up in the static
        /// registry, and the result is null if it is not registered. Otherwise the id is an index
        /// into packList. Example: id 3 reads packList[3], and an id of (1 &lt;&lt; 32) + 5 goes to
        /// the registry. Results are cached in objList by index, and an index past the end returns
        /// null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
            }
            else
            {
                int num = (int) id;
                object obj;

                if (objList.TryGetValue(num, out obj)) return obj;

                if (num < packList.Count)
                {
                    var dict = packList[num];

                    RoomCostTable newObj = new RoomCostTable();

                    // Caches the new object before its fields are read, so an entry that refers
                    // back to this index gets this same instance.
                    objList[num] = newObj;

                    if (dict.TryGetValue("Pack_Num", out obj))
                    {
                        newObj.Pack_Num = Convert.ToInt32(obj);
                    }

                    // Without a "Cost" key, the list stays the empty one the constructor made.
                    if (dict.TryGetValue("Cost", out obj))
                    {
                        var lst = (List<object>) obj;

                        newObj.Cost = new List<DoubleInt>(lst.Count);
                        foreach (var i in lst)
                        {
                            // Each element is resolved through ClassCreator.UnPack with the same
                            // packList and objList, so shared entries come back as one instance.
                            newObj.Cost.Add((DoubleInt) ClassCreator.UnPack(i, packList, objList));
                        }
                    }
                    return newObj;
                }
            }
            return null;
        }


        #endregion


        #region SerializeLoad

        /// <summary>
        /// Writes the uncompressed SerializeBin bytes to the file.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Compresses the entire SerializeBin buffer with Utils.CompressData and writes the result.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Serializes into a new writer, whose saved-object set starts empty, so every plain entry
        /// is written in full the first time it appears.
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


        /// <summary>
        /// Layout: the type name, then the count (-1 for a null list), then one token per entry. A
        /// null entry is -1. A static entry is -2 followed by its 64-bit id. Any other entry is its
        /// HashID, followed by its own serialization only the first time that hash appears in this
        /// writer. Example: [a, a, null] writes 3, hash(a), a's body, hash(a), -1.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {

            // DeserializeBin(GBufferReader) does not read this name back. The byte-array readers
            // consume it first, and a list reader takes it as the type tag passed to
            // ClassCreator.Create.
            bw.Write("RoomCostTable");

            if (Cost == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Cost.Count);
                for (int i = 0; i < Cost.Count; i++) 
                {
                    if (Cost[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Cost[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Cost[i].Static_ObjectID);
                    }
                    else
                    {
                        int hID = Cost[i].HashID;

                        bw.Write(hID);

                        // Marks the hash before writing the body, so a later occurrence in this
                        // writer, including one reached inside the body, writes only the hash.
                        if (!bw.ContainSavedObject(hID))
                        {
                            bw.AddToSaveObject(hID);

                            Cost[i].SerializeBin(bw);
                        }
                    }
                }
            }
            

            
            

            
        }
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
        /// Layout: the type name, the value 1, then one field record. The record holds two key
        /// strings, an int that is later overwritten with the end position of the record, and the
        /// list data in the same token format as SerializeBin. Nested entries use their own
        /// version-safe form.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {

            bw.Write("RoomCostTable");

            // DeserializeBinVersionSafe reads this value as the number of field records that
            // follow, and exactly one record is written.
            bw.Write(1); // Version

            // Two keys for the same field; the static constructor maps both to one reader, so a
            // reader can match the record by either key.
            bw.Write(Utils.GetHash(2858612093454954567, 6317377258365694582));
            bw.Write(Utils.GetHash("Cost", "List<DoubleInt>"));
            
            // Reserves room for the end offset; its value is replaced once the field data has been
            // written.
            int lastpos = bw.Position;
            bw.Write(lastpos);


                if (Cost == null)
                {
                    bw.Write(-1);
                }
                else
                {
                    bw.Write(Cost.Count);
                    for (int i = 0; i < Cost.Count; i++) 
                    {
                        if (Cost[i] == null)
                        {
                            bw.Write(-1);
                        }
                        else if (Cost[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Cost[i].Static_ObjectID);
                        }
                        else
                        {
                            int hID = Cost[i].HashID;

                            bw.Write(hID);

                            if (!bw.ContainSavedObject(hID))
                            {
                                bw.AddToSaveObject(hID);

                                Cost[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            // Back-patches the reserved slot with the position just past the field data, then
            // returns to the end, so a reader that does not know the key can jump over the record.
            int nextpos = bw.Position;
            bw.Position = lastpos;
            bw.Write(nextpos);
            bw.Position = nextpos;
            

            
            

            
        }
        /// <summary>
        /// A missing file is ignored, and the object keeps its current state.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Same as the plain file reader, but decompresses the whole file before parsing.
        /// </summary>
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Skips the leading type name, then reads the list.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Decompresses the data, skips the leading type name, then reads the list.
        /// </summary>
        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin after the type name. A -2 token whose id is zero or not registered
        /// yields a null slot. A hash the reader has already seen reuses that instance. Otherwise
        /// the type name is read, the object is created, registered under the hash before its body
        /// is read, and then filled in.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int i1 = 0;
            int i2 = 0;
            i2 = br.ReadInt32();
            if (i2 == -1)
            {
                // A -1 count restores a null list, not an empty one.
                Cost = null;
                return;
            }

            Cost = new List<DoubleInt>();
            for (int j2 = 0; j2 < i2; j2++)
            {
                i1 = br.ReadInt32();
                if (i1 == -1)
                {
                    Cost.Add(null);
                }
                else if (i1 == -2)
                {
                    long i3 = br.ReadInt64();
                    if ((i3 != 0) && (ClassCreator.StaticObjects.ContainsKey(i3)))
                        Cost.Add((DoubleInt)ClassCreator.StaticObjects[i3]);
                    else Cost.Add(null);
                }
                else if (br.ContainReadObject(i1))
                    Cost.Add((DoubleInt)br.GetReadObject(i1));
                else
                {
                    DoubleInt obj2 = ClassCreator.Create(br.ReadString()) as DoubleInt;
                    if (obj2 != null)
                    {
                        br.AddToReadObject(i1, obj2);
                        obj2.DeserializeBin(br);
                    }
                    Cost.Add(obj2);
                }
            }
        }



        /// <summary>
        /// Creates a new table from bytes that start with the type name.
        /// </summary>
        public static RoomCostTable DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Expects the reader to be positioned after the type name.
        /// </summary>
        public static RoomCostTable DeserializeObject(GBufferReader br)
        {
            RoomCostTable res = new RoomCostTable();

            res.DeserializeBin(br);

            return res;
        }

        /// <summary>
        /// Never throws: any exception is recorded through Error.AddError and turns the result into
        /// false. Fields read before the failure keep their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {

            bool correct = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++) DeserializeFieldVersionSafe(br);
            }
            catch (Exception ex)
            {
                correct = false;
                Error.AddError(ex.Message);
            }
            return correct;
        }

        /// <summary>
        /// Signature of a per-field reader: it consumes one field's data from the stream and stores
        /// it on the target table.
        /// </summary>
        delegate void DReadRoomCostTableField(GBufferReader br, RoomCostTable obj);
        /// <summary>
        /// Shared by all instances and filled once in the static constructor; it maps each key
        /// string that can appear in a field record to its reader.
        /// </summary>
        static Dictionary<string, DReadRoomCostTableField> ReadField = new Dictionary<string, DReadRoomCostTableField>();

        static RoomCostTable()
        {

            // Registers one reader under both keys the writer emits. Unlike DeserializeBin, it
            // recurses through DeserializeBinVersionSafe and adds a newly created entry to the
            // list before reading that entry's body.
            ReadField[Utils.GetHash("Cost", "List<DoubleInt>")] = ReadField[Utils.GetHash(2858612093454954567, 6317377258365694582)]
            = new DReadRoomCostTableField((GBufferReader br, RoomCostTable obj) =>
            {
                                int i1 = 0;
                                int i2 = 0;
                                i2 = br.ReadInt32();
                                if (i2 == -1)
                                {
                                    obj.Cost = null;
                                }
                                else
                                {
                                    obj.Cost = new List<DoubleInt>();
                                    for (int j2 = 0; j2 < i2; j2++)
                                    {
                                        i1 = br.ReadInt32();
                                        if (i1 == -1)
                                        {
                                            obj.Cost.Add(null);
                                        }
                                        else if (i1 == -2)
                                        {
                                            long i3 = br.ReadInt64();
                                            if ((i3 != 0) && (ClassCreator.StaticObjects.ContainsKey(i3)))
                                                obj.Cost.Add((DoubleInt)ClassCreator.StaticObjects[i3]);
                                            else obj.Cost.Add(null);
                                        }
                                        else if (br.ContainReadObject(i1))
                                            obj.Cost.Add((DoubleInt)br.GetReadObject(i1));
                                        else
                                        {
                                            DoubleInt obj2;
                                            obj2 = ClassCreator.Create(br.ReadString()) as DoubleInt;
                                            if (obj2 != null)
                                            {
                                                obj.Cost.Add(obj2);
                                                br.AddToReadObject(i1, obj2);
                                                obj2.DeserializeBinVersionSafe(br);
                                            }
                                            else obj.Cost.Add(null);
                                        }
                                    }
                                }
                            }
                            );

        }

        /// <summary>
        /// Reads one record header: the first key, the second key and the end offset. It tries the
        /// first key, then the second, logging each miss. When neither key is known, it jumps to
        /// the end offset and skips the data. A matched reader must consume exactly the field's
        /// data, because the offset is not used in that case.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string name = br.ReadString();
            string hashName = br.ReadString();
            int curPos = br.ReadInt32();

            if (ReadField.ContainsKey(name))
            {
                ReadField[name](br, this);
            }
            else 
            {
                 Error.AddError("DeserializeBinVersionSafe: HashID RoomCostTable."+ hashName+ " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName RoomCostTable." + hashName + " not found. Goto next field.");
                    // curPos is the back-patched position just past this field's data, so the next
                    // record starts there.
                    br.Position = curPos;
                }
            }
        }
        
        /// <summary>
        /// Decompresses the file, then reads it with the version-safe format; a missing file is
        /// ignored.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Reads the file with the version-safe format; a missing file is ignored.
        /// </summary>
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }


        /// <summary>
        /// Skips the leading type name before reading the field records.
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Decompresses the data, skips the leading type name, then reads the field records.
        /// </summary>
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Creates a new table from version-safe bytes that start with the type name.
        /// </summary>
        public static RoomCostTable DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Read errors are logged and not thrown, so a partly filled table can be returned.
        /// </summary>
        public static RoomCostTable DeserializeObjectVersionSafe(GBufferReader br)
        {
            RoomCostTable res = new RoomCostTable();

            res.DeserializeBinVersionSafe(br);

            return res;
        }


        #endregion


        #region ProgressBar

        /// <summary>
        /// Adds to the progress maximum one unit for each item that Save writes. That covers the
        /// object's open and end items, the list's open, count and end items, and one item per
        /// null, static or repeated entry. A first-seen plain entry adds its own CalcMaxSize
        /// instead. Repeats are detected by GetHashCode in pc.ObjSet, which mirrors the
        /// deduplication Save does with fs.ObjSet.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;

            if (Cost != null) 
            {
                pc.IncMax(1);

                pc.IncMax(1);
                for (int i = 0; i < Cost.Count; i++) 
                {
                    if (Cost[i] != null) 
                    {
                        if (Cost[i].DoubleInt_ObjectID != 0) {
                            pc.IncMax(1);
                        }
                        else 
                        {
                            if (!pc.ObjSet.Contains(Cost[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Cost[i].GetHashCode());

                                Cost[i].CalcMaxSize(pc);
                            }
                            else
                            {
                                pc.IncMax(1);
                            }
                        }
                    }
                    else 
                    { 
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            pc.MaxValue += 1;
        }


        /// <summary>
        /// Builds the whole item stream in memory and then writes it to the file in one call; the
        /// progress object is sized first, when one is given.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) { CalcMaxSize(prg); }

            byte[] arr = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "RoomCostTable", "47ABD4846404AD6D", ((uint)GetHashCode()).ToString());

                arr = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, arr);
        }


        /// <summary>
        /// Hands the file name to FileStringSaver, which writes the output itself, instead of
        /// collecting bytes.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) { CalcMaxSize(prg); }

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "RoomCostTable", "47ABD4846404AD6D", ((uint)GetHashCode()).ToString());
            }

        }

        /// <summary>
        /// Writes an 'O' open item, the Cost field, then an 'E' end item. An empty objID writes the
        /// short open form used for nested entries. Each entry becomes a 'P' item with StaticID for
        /// a static entry, a nested Save for a first-seen hash, a 'P' item with only Hash for a
        /// repeat, or a 'P' item with Value "null".
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "47ABD4846404AD6D", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            if (Cost != null)
            {
                // Load finds this field by its FieldID and checks ListType, FieldType and ClassID
                // before reading the count.
                fs.Write(new FSItem('O') { Name = "Cost", FieldID = "27ABD48DAD04B047", ListType = "List", FieldType = "Class", ClassID = "57ABD5254504B276", Hash = ((uint)Cost.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Cost.Count.ToString() });
                for (int q25 = 0; q25 < Cost.Count; q25++)
                {
                    if (Cost[q25] != null)
                    {
                        if (Cost[q25].DoubleInt_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Cost[" + q25 + "]", StaticID = Cost[q25].DoubleInt_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Cost[q25].GetHashCode()))
                            {
                                fs.ObjSet.Add(Cost[q25].GetHashCode());

                                Cost[q25].Save(fs, "Cost[" + q25 + "]", "", ((uint)Cost[q25].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Cost[" + q25 + "]", Hash = ((uint)Cost[q25].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else fs.Write(new FSItem('P') { Name = "Cost[" + q25 + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Cost", FieldID = "27ABD48DAD04B047" });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the whole file into memory for the loader; a missing file is ignored.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Lets the loader open the file by name; a missing file is ignored.
        /// </summary>
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until an 'E' item, the end of this object, or the end of the file. Only
        /// Cost's field id is handled, and all other items are read and ignored.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fi = sr.Read();

                if (fi.Mode == 'E') break;

                string id = fi.FieldID;
                switch (id)
                {
                    case "27ABD48DAD04B047":
                        {
                            //Read: Cost
                            FSItem fs = fi;
                            // When the metadata does not match, the count and entries are not
                            // parsed; the loop below advances to Cost's end item.
                            if (fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "57ABD5254504B276")
                            {
                                fs = sr.Read(); // Read count
                                {
                                    int arrL2;
                                    int.TryParse(fs.Value, out arrL2);
                                    // Pre-fills the list with nulls so each slot can be set by
                                    // index. A count that fails to parse gives 0, and a "null"
                                    // item leaves its slot null.
                                    Cost = new List<DoubleInt>(new DoubleInt[arrL2]);
                                    for (int q3 = 0; q3 < arrL2; q3++)
                                    {
                                        fs = sr.Read();
                                        // An early end item stops reading, and the remaining slots
                                        // stay null.
                                        if ((fs.Mode == 'E') && (fs.FieldID == "27ABD48DAD04B047")) break;

                                        long stID = 0; uint hashID = 0;
                                        DoubleInt sw = null;

                                        if (!string.IsNullOrEmpty(fs.StaticID) && (fs.StaticID != "0"))
                                            long.TryParse(fs.StaticID, out stID);

                                        // Resolution order: a registered static id, then a hash
                                        // the loader has already seen, then a nested object. A 'P'
                                        // item that matches neither leaves the slot null.
                                        if ((stID != 0) && ClassCreator.StaticObjects.ContainsKey(stID))
                                            sw = (DoubleInt)ClassCreator.StaticObjects[stID];
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(fs.Hash) && (fs.Hash != "0"))
                                                uint.TryParse(fs.Hash, out hashID);


                                            if ((hashID != 0) && sr.Exists(hashID))
                                                sw = (DoubleInt)sr.Objects[hashID];
                                            else
                                            {
                                                // A non-'P' item is the open item of a nested
                                                // object. The new entry is registered under its hash
                                                // before loading, so later references to that hash
                                                // reuse it.
                                                if (fs.Mode != 'P')
                                                {
                                                    sw = new DoubleInt();

                                                    if (hashID != 0) sr.Objects[hashID] = sw;
                                                    sw.Load(sr);
                                                }
                                            }
                                        }
                                        Cost[q3] = (DoubleInt)sw;
                                    }
                                }
                            }
                            // fs is the last item read. Unless it is already Cost's end item, this
                            // reads forward until it, so the outer loop resumes after the field.
                            // Example: with count 2, both entries are read and this loop consumes
                            // the end item.
                            if ((fs.Mode != 'E') || ((fs.Mode == 'E') && (fs.FieldID != "27ABD48DAD04B047")))
                            {
                                do
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "27ABD48DAD04B047")) break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }


        #endregion


        #region Mod

        /// <summary>
        /// Parses the text, applies the "RoomCostTable" object when it has fields, and frees the
        /// parsed root in finally, even when applying fails.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rdi = sr.RootObject.ReadObject("RoomCostTable");
                    try
                    {
                        if ((rdi != null) && (rdi.Fields != null) && (rdi.Fields.Count > 0))
                        {
                            LoadMod(rdi);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlay: for each child of "Cost" with a nonzero StaticObjectID, the entry with the same
        /// Static_ObjectID is updated in place. When no entry matches, a new DoubleInt is built
        /// from the child, appended, and registered under that id in both StaticObjects and
        /// AllStaticObjects. Children without an id are ignored.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            ReadItem rdi = null;

            rdi = sr.ReadObject("Cost");
            if (rdi != null)
            {
                foreach (var QWER in rdi.Fields)
                {
                    long stID = 0;

                    if (QWER.Value.Exists("StaticObjectID"))
                    {
                        stID = QWER.Value.ReadInt64("StaticObjectID");
                    }

                    if (stID != 0)
                    {
                        DoubleInt obj = null;

                       
                        foreach (var DDD in Cost)
                        {
                            if (DDD.Static_ObjectID == stID)
                            {
                                obj = DDD;
                                break;
                            }
                        }


                        if (obj != null)
                        {
                            obj.LoadMod(QWER.Value);
                        }
                        else if(sr.Exists("Cost"))
                        {

                            obj = new DoubleInt();
                            obj.LoadMod(QWER.Value);
                            Cost.Add((DoubleInt)obj);

                            if (QWER.Value.Exists("StaticObjectID"))
                            {
                                ((DoubleInt)obj).DoubleInt_ObjectID = QWER.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[((DoubleInt)obj).DoubleInt_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[((DoubleInt)obj).DoubleInt_ObjectID] = obj;

                            }

                            
                        }
                        
                        
                    }
                }
            }
        }


        /// <summary>
        /// Same parsing and cleanup as LoadMod, but applies InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rdi = sr.RootObject.ReadObject("RoomCostTable");
                    try
                    {
                        if ((rdi != null) && (rdi.Fields != null) && (rdi.Fields.Count > 0))
                        {
                            InitMod(rdi);
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Like LoadMod, but only entries already in the list with a matching static id are
        /// updated; unmatched children never add entries.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            ReadItem rdi = null;

            rdi = sr.ReadObject("Cost");
            if (rdi != null)
            {
                foreach (var QWER in rdi.Fields)
                {
                    long stID = 0;

                    if (QWER.Value.Exists("StaticObjectID"))
                    {
                        stID = QWER.Value.ReadInt64("StaticObjectID");
                    }

                    if (stID != 0)
                    {
                        DoubleInt obj = null;

                       
                        foreach (var DDD in Cost)
                        {
                            if (DDD.Static_ObjectID == stID)
                            {
                                obj = DDD;
                                break;
                            }
                        }


                        if (obj != null)
                        {
                            obj.InitMod(QWER.Value);
                        }
                    }
                }
            }
        }


        #endregion
	

		#region Serialize/Deserialize


        /// <summary>
        /// An empty tag falls back to the class name.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "RoomCostTable";

            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }


        /// <summary>
        /// Writes an object tagged with a fixed ClassID, which Deserialize checks. For each index,
        /// a static entry gets an ObjectID field. Any other entry gets a Hash field, plus a nested
        /// object the first time that hash appears. Null entries write nothing, so the pre-sized
        /// list on read leaves those slots null.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "RoomCostTable";

            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 5164455062789205357);

            if (Cost != null)
            {
                sw.WriteObject("Cost");
                sw.WriteField("Count", Cost.Count);
                for (int i = 0; i < Cost.Count; i++)
                {
                    if (Cost[i] != null)
                    {
                        if (Cost[i].DoubleInt_ObjectID != 0)
                        {
                            sw.WriteField("Cost[" + i +"].ObjectID", Cost[i].DoubleInt_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Cost[" + i + "].Hash", Cost[i].GetHashCode());

                            if (!sw.ObjSet.Contains(Cost[i].GetHashCode()))
                            {
                                Cost[i].Serialize(sw, "Cost[" + i + "]");
                                // The hash is recorded after the nested object is written, so a
                                // later index with the same entry writes only its Hash field.
                                sw.ObjSet.Add(Cost[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Cost");
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root, or the tagged object is missing or has no
        /// fields. With a different ClassID, it returns a new empty table instead of null. isStatic
        /// is passed down to every nested entry.
        /// </summary>
        public static RoomCostTable Deserialize(string data, string tag_name, bool isStatic = false)
        {

            if (tag_name == "")
                tag_name = "RoomCostTable";
                
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rdi = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((rdi != null) && (rdi.Fields != null) && (rdi.Fields.Count > 0))
                        {
                            RoomCostTable resObj = new RoomCostTable();
                            if (rdi.ReadInt64("ClassID") == 5164455062789205357)
                            {
                                resObj.Deserialize(rdi, isStatic);
                            }
                            return resObj;
                        }
                    }
                    catch (Exception ex) { throw ex; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets Cost to an empty list first, so a null item yields an empty list, not null. When
        /// isStatic is set and the item carries StaticObjectID, that id is adopted and registered
        /// in AllStaticObjects only if the id is not there yet, so the first registration wins.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {

            Cost = new List<DoubleInt>();

            if (sr == null) return;

            int hashID = 0;
            long stID = 0;

            ReadItem rdi = null;

            if (sr.Exists("StaticObjectID") && isStatic)
            {
                RoomCostTable_ObjectID = sr.ReadInt64("StaticObjectID");

                if( (RoomCostTable_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(RoomCostTable_ObjectID)) ) 
                {
                    ClassCreator.AllStaticObjects[RoomCostTable_ObjectID] = this;
                }

            }

            rdi = sr.ReadObject("Cost");
            if (rdi != null)
            {
                int cCount = rdi.ReadInt32("Count");

                // Pre-fills the list with nulls, so an index that has no field, or an unregistered
                // static id, stays null.
                Cost = new List<DoubleInt>( new DoubleInt[cCount] );

                for (int cCountID = 0; cCountID < cCount; cCountID++)
                {
                    if ( rdi.Exists("Cost[" + cCountID + "].ObjectID")) 
                    {
                        stID = rdi.ReadInt64("Cost[" + cCountID + "].ObjectID");
                        if ( (stID != 0) && ClassCreator.StaticObjects.ContainsKey(stID) )
                        {
                            Cost[cCountID] = (DoubleInt)ClassCreator.StaticObjects[stID];
                        }
                    }
                    else if (rdi.Exists("Cost[" + cCountID + "]") || rdi.Exists("Cost[" + cCountID + "].Hash"))
                    {
                        // Example: when Cost[0].Hash is 42 and the reader already holds 42, that
                        // instance is shared. Otherwise a new entry is read from the nested object
                        // and stored under 42 for later indices.
                        hashID = rdi.ReadInt32("Cost[" + cCountID + "].Hash");
                        if ((hashID != 0) && (rdi.StringReader.Exists(hashID)))
                        {
                            Cost[cCountID] = (DoubleInt)rdi.StringReader.Objects[hashID];
                        }
                        else
                        {
                            Cost[cCountID] = new DoubleInt();
                            ReadItem nextObj = rdi.ReadObject("Cost[" + cCountID + "]");
                            Cost[cCountID].Deserialize(nextObj, isStatic);

                            if (hashID != 0)
                            {
                                rdi.StringReader.Objects[hashID] = Cost[cCountID];
                            }
                        }
                    }
                }

            }


        }



		#endregion
		
    }
}
