/*
 * DeathType is an asset record with an IsKill flag plus the ID, Name and Description tag ids it
 * shares with Asset, and it can be written and read in five ways. These are a list of dictionaries
 * (Pack/UnPack), a positional binary stream, a binary stream of hash-tagged field records, an
 * item-based text format (Save/Load), and a tagged string document (Serialize/Deserialize, plus
 * LoadMod). In each pair the writer and the reader must agree on field order or field keys.
 * Objects created through the parameterless constructor raise the static OnObjectCreated hook.
 * Static objects are registered in and looked up from ClassCreator dictionaries by their static
 * object id.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq.Expressions;

namespace LogicEngine
{
    public class DeathType : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Reads one field value from the reader into the given instance; the version-safe binary
        /// reader calls these through the ReadField table.
        /// </summary>
        private delegate void DReadDeathTypeField(GBufferReader br, DeathType obj);

        /// <summary>
        /// Raised by the parameterless constructor, so it also fires for objects built by UnPack,
        /// DeserializeObject, DeserializeObjectVersionSafe and Deserialize, before their fields are
        /// filled.
        /// </summary>
        public static System.Action<DeathType> OnObjectCreated = null;
        /// <summary>
        /// Index of this object's item in the list from the last Pack pass that included it.
        /// </summary>
        public int Pack_Num = 0;
        /// <summary>
        /// Id of the last Pack pass that wrote this object; Pack compares it with the current pass
        /// id to spot objects it has already written.
        /// </summary>
        public long Pack_ID = 0;
 
        /// <summary>
        /// Static object id, set only by Deserialize when isStatic is true; Static_ObjectID exposes
        /// it to Pack.
        /// </summary>
        public long DeathType_ObjectID = 0;

        /// <summary>
        /// Shared by all instances and filled once by the static constructor; keys are hash strings
        /// and values are the per-field readers.
        /// </summary>
        private static Dictionary<string, DReadDeathTypeField> ReadField = new Dictionary<string, DReadDeathTypeField>();

        /// <summary>
        /// Pack and Save omit this flag when it is false; both binary formats always write it.
        /// </summary>
        public bool IsKill = false;

        public override string ToString()
        {
            // Falls back to an empty string when no editor name is set, so callers never get null.
            return this.EditorObjectName ?? "";
        }

        public override string EditorObjectName { get; set; } = null; 
		public override long Static_ObjectID => DeathType_ObjectID;
        static DeathType()
        {
            // Each reader is stored under two keys: the name/type hash and the numeric hash. A
            // record can then be matched by either of the two hashes SerializeBinVersionSafe
            // writes before each value. After a known reader runs, the position is not moved to
            // the record's end, so each reader must consume exactly the value type the writer
            // used.
            ReadField[Utils.GetHash("ID", "long")]= ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate (GBufferReader br, DeathType obj)
            {
                        obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Name", "long")]= ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate (GBufferReader br, DeathType obj)
            {
                        // Name is kept as a tag id, not as text, in every format.
                        obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Description", "long")]= ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate (GBufferReader br, DeathType obj)
            {
                        obj.Description_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("IsKill", "bool")]= ReadField[Utils.GetHash(5718722723094695107, 3)] = delegate (GBufferReader br, DeathType obj)
            {
                        // Read as a bool to match the bool written for IsKill in
                        // SerializeBinVersionSafe.
                        obj.IsKill = br.ReadBool();
            };
        }
		
		public DeathType()
        {
            // Fires the creation hook; the copy constructor does not chain here, so clones do not
            // raise it.
            OnObjectCreated?.Invoke(this);
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Always passes false for goInDeep, whatever the caller asked for.
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Forwards goInDeep unchanged, unlike GetFieldList.
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~DeathType()
        {
        }

        /// <summary>
        /// Copies only ID and IsKill and keeps the source's ID; Name and Description tag ids stay
        /// as they were. A null source is ignored.
        /// </summary>
        public void CopyFrom(DeathType obj)
        {
            if (obj == null) return;
            //Field ID:  DeathType.ID
            this.ID = obj.ID;
            //Field ID:  DeathType.IsKill
            this.IsKill = obj.IsKill;

        }
        /// <summary>
        /// The clone gets a fresh ID from Uin.NewUIN, while the name and description tag ids and
        /// IsKill are copied. A null source leaves the new instance at its defaults.
        /// </summary>
        public DeathType(DeathType obj)
        {
            if (obj == null) return;
            //Field ID:  DeathType.ID
            ID = Uin.NewUIN;
            //Field ID:  DeathType.Name
            Name_TagID = obj.Name_TagID;
            //Field ID:  DeathType.Description
            Description_TagID = obj.Description_TagID;
            //Field ID:  DeathType.IsKill
            this.IsKill = obj.IsKill;

        }
        public override void Clear()
        {
            // Resets this class's own field before the base class clears the shared asset fields.
            IsKill = false;
            base.Clear();
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor and differ only
        /// in their return type.
        /// </summary>
        public DeathType Clone()
        {
            return new DeathType(this);
        }
        public object CloneObject()
        {
            return new DeathType(this);
        }

        public Asset CloneParent()
        {
            return new DeathType(this);
        }

        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // The current tick count identifies this pass; an object whose Pack_ID already equals
            // it counts as written in this pass.
            long packID = System.DateTime.Now.Ticks;
            this.Pack(packList, packID);
            return packList;
        }
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string myClassName = this.GetType().Name;
            // A registered static object is written as a reference rather than an item; for
            // example, Static_ObjectID 42 gives "DeathType#42".
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return myClassName + "#" + Static_ObjectID;
            // If this object was already written in this pass, only a reference to its index is
            // returned, so an object reached twice yields one item.
            if (this.Pack_ID == packID)
                return myClassName + "#" + Pack_Num;
            Dictionary<string, object> objItem = new Dictionary<string, object>();
            int objNum = Global.AddItem(packList, objItem);
            // Pack_ID and Pack_Num are set before the fields are written, so any later visit in
            // the same pass gets a reference.
            this.Pack_ID = packID;
            this.Pack_Num = objNum;
            objItem["Pack_Num"] = objNum;
            // Ids are stored as strings; UnPack turns them back into numbers with Convert.ToInt64.
            objItem["ID"] = this.ID.ToString();
            // The tag id is written only when the Name property is non-null, and the same applies
            // to Description below.
            if (this.Name!=null)
                objItem["Name"] = this.Name_TagID.ToString();
            if (this.Description!=null)
                objItem["Description"] = this.Description_TagID.ToString();
            // Written only when true; UnPack keeps the default false when the key is absent.
            if (this.IsKill)
                objItem["IsKill"] = this.IsKill;

            return myClassName + "#" + objNum;
        }

        public static DeathType UnPackObject(List<Dictionary<string, object>> packList)
        {
            // A null or empty list, or a null first item, gives null; the root object is always
            // item 0.
            if (packList == null || packList.Count == 0 || packList[0] == null) return null;
            Dictionary<int, object> objList = new Dictionary<int, object>();
            // The object list caches every instance built during this call, keyed by item index.
            return (DeathType)UnPack(packList, 0, objList);
        }
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An id with any bit set above the low 32 is a static object id and is returned from
            // ClassCreator.StaticObjects, or null if not found. Smaller ids are item indexes: id 5
            // reads packList[5].
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                return null;
            }

            int itemNum = (int)(id);

            object o = null;
            // Returns the instance already built for this index, so shared references resolve to
            // one object.
            if (objList.TryGetValue(itemNum, out o))
                return o;
            // An index past the end of the list gives null instead of throwing.
            if (itemNum >= packList.Count)
                return null;
            Dictionary<string, object> objItem = packList[itemNum];
            DeathType obj = new DeathType();
            // The instance is cached before its fields are read, so a nested lookup of the same
            // index finds it.
            objList[itemNum] = obj;
            if (objItem.TryGetValue("Pack_Num", out o))
                obj.Pack_Num = Convert.ToInt32(o);
            if (objItem.TryGetValue("ID", out o))
                obj.ID = Convert.ToInt64(o);
            if (objItem.TryGetValue("Name", out o))
                obj.Name_TagID = Convert.ToInt64(o);
            if (objItem.TryGetValue("Description", out o))
                obj.Description_TagID = Convert.ToInt64(o);
            if (objItem.TryGetValue("IsKill", out o))
                obj.IsKill = Convert.ToBoolean(o);
            return obj;
        }

        public override void SerializeToBinFile(string fileName)
        {
            // Writes the uncompressed positional bytes, class name first.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeToBinFile, passed through Utils.CompressData; read them back
            // with DeserializeFromBinFileZip.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public override byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // The bytes are taken inside the using block, while the writer is still open.
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// No field tags are written, so DeserializeBin must read the fields in this same order.
        /// Adding or reordering a field on only one side shifts every later value.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The class name is written first. DeserializeBin does not read it; the byte[] readers
            // and ClassCreator.Create read past it before calling.
            bw.Write("DeathType");
            //Field: ID
            bw.Write(this.ID);
            //Field: Name
            bw.Write(this.Name_TagID);
            //Field: Description
            bw.Write(this.Description_TagID);
            //Field: IsKill
            bw.Write(this.IsKill);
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
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            //v.4: Version 4
            bw.Write("DeathType");
            // This Int32 follows the class name and is what
            // DeserializeBinVersionSafe(GBufferReader) reads as the number of field records to
            // loop over. Four records follow.
            bw.Write(4);
            //Field: 3854986338613201393, 8 (Long) long ID = 0
            bw.Write(Utils.GetHash(3854986338613201393, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // A placeholder is written at __sizePos and overwritten once the value's end is known.
            // For example, if the placeholder sits at 40 and the position after the value is 52,
            // then 52 is written at 40 and the writer returns to 52.
            int __sizePos = bw.Position;
            bw.Write(__sizePos);
            bw.Write(this.ID);
            int __fieldSize = bw.Position;
            bw.Position = __sizePos;
            bw.Write(__fieldSize);
            // Going back to the end position is needed, or the next record would overwrite this
            // value.
            bw.Position = __fieldSize;
            //Field: 8034326776488789977, 8 (Long) long Name = 0
            bw.Write(Utils.GetHash(8034326776488789977, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            // Same back-patching pattern as for ID; the stored number is an absolute position, not
            // a length.
            __sizePos = bw.Position;
            bw.Write(__sizePos);
            bw.Write(this.Name_TagID);
            __fieldSize = bw.Position;
            bw.Position = __sizePos;
            bw.Write(__fieldSize);
            bw.Position = __fieldSize;
            //Field: 1699941084605888104, 8 (Long) long Description = 0
            bw.Write(Utils.GetHash(1699941084605888104, 8));
            bw.Write(Utils.GetHash("Description", "long"));
            __sizePos = bw.Position;
            bw.Write(__sizePos);
            bw.Write(this.Description_TagID);
            __fieldSize = bw.Position;
            bw.Position = __sizePos;
            bw.Write(__fieldSize);
            bw.Position = __fieldSize;
            //Field: 5718722723094695107, 3 (Bool) bool IsKill = False
            bw.Write(Utils.GetHash(5718722723094695107, 3));
            bw.Write(Utils.GetHash("IsKill", "bool"));
            __sizePos = bw.Position;
            bw.Write(__sizePos);
            bw.Write(this.IsKill);
            __fieldSize = bw.Position;
            bw.Position = __sizePos;
            bw.Write(__fieldSize);
            bw.Position = __fieldSize;

        }

        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is skipped silently and the object keeps its current values.
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public override void DeserializeBin(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                // Skips the class name written first by SerializeBin; the reader overload expects
                // to start at the ID.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(Byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin field by field; there is no length or tag check, so a stream
        /// written in another layout is misread without error.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            //Field: ID
            this.ID = br.ReadInt64();
            //Field: Name
            this.Name_TagID = br.ReadInt64();
            //Field: Description
            this.Description_TagID = br.ReadInt64();
            //Field: IsKill
            this.IsKill = br.ReadBool();
        }

        /// <summary>
        /// Expects the class name header, which it skips; the GBufferReader overload expects the
        /// reader to be already past it.
        /// </summary>
        public static DeathType DeserializeObject(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static DeathType DeserializeObject(GBufferReader br)
        {
            // Built through the parameterless constructor, so OnObjectCreated sees the object
            // before its fields are filled.
            DeathType obj = new DeathType();
            obj.DeserializeBin(br);
            return obj;
        }

        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Any exception is logged through Error.AddError and gives false. Fields read before
            // the failure stay set on the object.
            bool result = true;
            try
            {
                // The record count comes from the stream; a count larger than the records present
                // ends in an exception and a false result.
                int fieldNum = br.ReadInt32();
                for (int i = 0; i < fieldNum; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);

            }
            return result;
        }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The record header matches SerializeBinVersionSafe: numeric hash, name/type hash,
            // then end position.
            string HashID = br.ReadString();
            string HashName = br.ReadString();
            int PosNext = br.ReadInt32();
            // Lookup tries the numeric hash first, then the name/type hash, and each miss is
            // logged.
            if (ReadField.ContainsKey(HashID))
            {
                ReadField[HashID](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID " + nameof(DeathType) + "." + HashName + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(HashName))
            {
                ReadField[HashName](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName " + nameof(DeathType) + "." + HashName + " not found. Goto next field.");
            // For a record no reader knows, the reader jumps to the stored end position so the
            // next record starts aligned.
            br.Position = PosNext;
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // Decompresses the whole file before parsing; a missing file is skipped silently.
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// The bool result of the reader overload is discarded here, so failures show only through
        /// Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(Byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static DeathType DeserializeObjectVersionSafe(Byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the object even when reading failed; it then holds whatever fields were read
        /// before the error.
        /// </summary>
        public static DeathType DeserializeObjectVersionSafe(GBufferReader br)
        {
            DeathType obj = new DeathType();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        

        public override void CalcMaxSize(ProgressCalc pc)
        {
            // The count mirrors what Save writes: one open item, one per non-default field, and
            // one close item. For example, with ID set, IsKill true and both tag ids 0, the total
            // is 1 + 2 + 1 = 4.
            pc.MaxValue += 1; //Object name
            if (this.ID != 0) pc.IncMax(1);
            if (this.Name_TagID != 0) pc.IncMax(1);
            if (this.Description_TagID != 0) pc.IncMax(1);
            if (this.IsKill) pc.IncMax(1);
            pc.MaxValue += 1; //Close object
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress maximum is set before saving so the saver can report against it.
            if (prg != null)
                CalcMaxSize(prg);
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The object hash is GetHashCode cast to uint and written as text, so -1 becomes
                // "4294967295".
                Save(fs, nameof(DeathType), "271472C982011066", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            // The whole text is built in memory before the file is written; SaveStr passes the
            // file name to FileStringSaver instead.
            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (var fw = new FileStringSaver(fileName, prg))
                Save(fw, nameof(DeathType), "271472C982011066", ((uint)GetHashCode()).ToString());
        }

        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID writes a plain object item without class and field ids.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "271472C982011066", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Fields at their default are not written, and Load leaves such fields untouched.
            // Loading into a used object therefore keeps its old values for them.
            if (this.ID!=0)
                fs.Write(new FSItem('P'){Name="ID", FieldType="Long", FieldID="357FA9A67F0609F1", Value=ID.ToString()});
            if (this.Name_TagID!=0)
                fs.Write(new FSItem('P'){Name="Name", FieldType="Long", FieldID="6F7FA9A2B20607D9", Value=Name_TagID.ToString()});
            if (this.Description_TagID!=0)
                fs.Write(new FSItem('P'){Name="Description", FieldType="Long", FieldID="17976768E706B668", Value=Description_TagID.ToString()});
            if (this.IsKill)
                fs.Write(new FSItem('P'){Name="IsKill", FieldType="Bool", FieldID="4F5CFC047F038CC3", Value=IsKill.ToString()});
            // The close item ends the object; Load returns when it reads an 'E' item.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                    Load(fs);
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                    Load(fs);
            }
        }

        public override void Load(FileStringLoader sr)
        {
            // Reads items until a close item or the end of the file; items with unknown FieldIDs
            // are passed over.
            while (!sr.EndFile)
            {
                var item = sr.Read();
                if (item.Mode == 'E') //Object close - exit
                    return;
                switch (item.FieldID) //Load fields
                {
                    // These FieldID strings must match the ones Save writes, or the field is
                    // ignored on load.
                    case "357FA9A67F0609F1": //Long long ID = 0
                        {
                            var tag = item;
                            if (tag.FieldType == "Long") // ID
                            {
                                if (tag.Mode == 'E' && tag.FieldID == "357FA9A67F0609F1")
                                    break;
                                ID = tag.AsLong();
                            }
                            else //Wrong tag!
                            {
                                // On a type mismatch, items are skipped until a close item with
                                // this FieldID appears or the file ends.
                                if (!(tag.Mode == 'E' && tag.FieldID == "357FA9A67F0609F1"))
                                    do
                                    {
                                        tag = sr.Read();
                                        if (tag.Mode == 'E' && tag.FieldID == "357FA9A67F0609F1")
                                            break;
                                    } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "6F7FA9A2B20607D9": //Long long Name = 0
                        {
                            var tag = item;
                            if (tag.FieldType == "Long") // Name
                            {
                                if (tag.Mode == 'E' && tag.FieldID == "6F7FA9A2B20607D9")
                                    break;
                                Name_TagID = tag.AsLong();
                            }
                            else //Wrong tag!
                            {
                                if (!(tag.Mode == 'E' && tag.FieldID == "6F7FA9A2B20607D9"))
                                    do
                                    {
                                        tag = sr.Read();
                                        if (tag.Mode == 'E' && tag.FieldID == "6F7FA9A2B20607D9")
                                            break;
                                    } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "17976768E706B668": //Long long Description = 0
                        {
                            var tag = item;
                            if (tag.FieldType == "Long") // Description
                            {
                                if (tag.Mode == 'E' && tag.FieldID == "17976768E706B668")
                                    break;
                                Description_TagID = tag.AsLong();
                            }
                            else //Wrong tag!
                            {
                                if (!(tag.Mode == 'E' && tag.FieldID == "17976768E706B668"))
                                    do
                                    {
                                        tag = sr.Read();
                                        if (tag.Mode == 'E' && tag.FieldID == "17976768E706B668")
                                            break;
                                    } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "4F5CFC047F038CC3": //Bool bool IsKill = False
                        {
                            var tag = item;
                            if (tag.FieldType == "Bool") // IsKill
                            {
                                // Takes the value unless the item is this field's close marker.
                                if (!(tag.Mode == 'E' && tag.FieldID == "4F5CFC047F038CC3"))
                                    IsKill = tag.AsBool();
                            }
                            else //Wrong tag!
                            {
                                if (!(tag.Mode == 'E' && tag.FieldID == "4F5CFC047F038CC3"))
                                    do
                                    {
                                        tag = sr.Read();
                                        if (tag.Mode == 'E' && tag.FieldID == "4F5CFC047F038CC3")
                                            break;
                                    } while (!sr.EndFile);
                            }
                            break;
                        }
                }
            }
        }

        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                // A document with no root object leaves this object unchanged.
                if (sr.RootObject != null)
                {
                    ReadItem tag = sr.RootObject.ReadObject(nameof(DeathType));
                    try
                    {
                        // A missing or empty DeathType tag applies nothing.
                        if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
                            LoadMod(tag);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // The root is freed in finally, whether or not applying the fields threw.
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Only fields present in the tag overwrite values and the rest are kept, so a partial tag
        /// acts as a patch.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            if (sr.Exists("ID"))
                this.ID = sr.ReadInt64("ID");
            if (sr.Exists("Name"))
                this.Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description"))
                this.Description_TagID = sr.ReadInt64("Description");
            if (sr.Exists("IsKill"))
                this.IsKill = sr.ReadBoolean("IsKill");
        }
        /// <summary>
        /// Same parse-and-free wrapper as LoadMod, passing the DeathType tag to InitMod(ReadItem).
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tag = sr.RootObject.ReadObject(nameof(DeathType));
                    try
                    {
                        if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
                            InitMod(tag);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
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
            if (sr == null)
                return;
 
        }

        public override string Serialize(string tag_name)
        {
            // An empty tag name becomes "DeathType"; Deserialize uses the same default, so both
            // sides match.
            if (tag_name == "")
                tag_name = nameof(DeathType);
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = nameof(DeathType);
            if (sw == null)
                sw = new GStringWriter();
            // The ClassID field written next is what the static Deserialize checks before reading
            // fields.
            sw.WriteObject(tag_name);
            //v: hashClassID("DeathType")= 271472C982011066
            sw.WriteField("ClassID", 2816001876808503398);

            //Field: ID, org=Asset, Index=Asset.ID
            //v: hashFieldName("ID")= 357FA9A67F0609F1
            sw.WriteField("ID", this.ID);

            //Field: Name, org=Asset, Index=Asset.Name
            //v: hashFieldName("Name")= 6F7FA9A2B20607D9
            sw.WriteField("Name", this.Name_TagID);

            //Field: Description, org=Asset
            //v: hashFieldName("Description")= 17976768E706B668
            sw.WriteField("Description", this.Description_TagID);

            //Field: IsKill, org=DeathType
            //v: hashFieldName("IsKill")= 4F5CFC047F038CC3
            sw.WriteField("IsKill", this.IsKill);

            // Closes the object under the same tag name it was opened with.
            sw.WriteEndObject(tag_name);
        }

        public static DeathType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = nameof(DeathType);
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tag = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // A missing or field-less tag falls through to return null after the root
                        // is freed.
                        if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
                        {
                            DeathType obj = new DeathType();
                            // On a ClassID mismatch, a new object is still returned, but none of
                            // its fields are read.
                            if (tag.ReadInt64("ClassID") == 2816001876808503398)//v: hashClassID("DeathType")= 271472C982011066
                                obj.Deserialize(tag, isStatic);
                            return obj;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                // The static id is read only when the caller asks for it. Registration in
                // AllStaticObjects keeps the first object stored under that id.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.DeathType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.DeathType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.DeathType_ObjectID))
                        ClassCreator.AllStaticObjects[this.DeathType_ObjectID] = this;
                }
                //Field: ID, org=Asset, Index=Asset.ID
                this.ID = sr.ReadInt64("ID");

                //Field: Name, org=Asset, Index=Asset.Name
                this.Name_TagID = sr.ReadInt64("Name");

                //Field: Description, org=Asset
                this.Description_TagID = sr.ReadInt64("Description");

                //Field: IsKill, org=DeathType
                this.IsKill = sr.ReadBoolean("IsKill");
            }
        }
    }
}
