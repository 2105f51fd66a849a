/*
 * Holds a map-modification asset made of three long values (ID, Name_TagID, Description_TagID) and
 * moves it through several persistence formats. The formats are a packed list of dictionaries with
 * back-references, a fixed-order binary stream, a version-safe binary stream of self-describing
 * field records, a tagged FSItem item stream, and GString object text. Version-safe reading goes
 * through the static ReadField table, which the static constructor fills. Packing relies on the
 * per-object Pack_ID/Pack_Num marks and on ClassCreator's static-object registries. Cloning always
 * goes through the copy constructor, so every clone gets a fresh ID.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public class MapModification : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Signature of a field reader: it consumes one field's value from br and stores it on obj.
        /// </summary>
        private delegate void DReadMapModificationField(GBufferReader br, MapModification obj);

        /// <summary>
        /// Invoked by the parameterless constructor for each instance built that way; the copy
        /// constructor does not chain to it, so clones do not raise this hook.
        /// </summary>
        public static System.Action<MapModification> OnObjectCreated;

        /// <summary>
        /// Index this object received in the list of the pack pass recorded in Pack_ID; Pack
        /// returns it as a back-reference instead of adding a second entry.
        /// </summary>
        public Int32 Pack_Num;
        /// <summary>
        /// Id of the last pack pass that added this object; compared with the packID argument to
        /// detect a repeat visit within the same pass.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Static object id exposed through Static_ObjectID; it is set only by Deserialize when
        /// isStatic is true, and a non-zero value lets Pack emit a registry reference.
        /// </summary>
        public long MapModification_ObjectID;
        /// <summary>
        /// Maps a field key to its reader; each field is stored under two keys so that either key
        /// found in a version-safe record reaches the same reader.
        /// </summary>
        private static Dictionary<string, DReadMapModificationField> ReadField;
        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID { get { return MapModification_ObjectID; } }

        /// <summary>
        /// Runs once before first use of the type; the two keys registered per field are the same
        /// two strings SerializeBinVersionSafe writes into each record, so records written by this
        /// class resolve on the first lookup.
        /// </summary>
        static MapModification()
        {
            ReadField = new Dictionary<string, DReadMapModificationField>();
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = ((br, obj) =>
            {
                obj.ID = br.ReadInt64();
            });
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = ((br, obj) =>
            {
                obj.Name_TagID = br.ReadInt64();
            });
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = ((br, obj) =>
            {
                obj.Description_TagID = br.ReadInt64();
            });
        }

        public MapModification()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Contributes no fields of its own beyond what the base class lists.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~MapModification()
        {
        }

        /// <summary>
        /// A null source is ignored and leaves this object as it was.
        /// </summary>
        public void CopyFrom(LogicEngine.MapModification obj)
        {
            if (obj == null)
                return;

			ID = obj.ID;
        }

        /// <summary>
        /// Copy constructor: assigns a fresh ID from Uin.NewUIN and copies both tag IDs; the static
        /// object id and pack marks stay at their defaults, and a null source yields an object with
        /// default fields.
        /// </summary>
        public MapModification(LogicEngine.MapModification obj)
        {
            if (obj == null)
                return;

            ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
        }

        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Each of the three clone entry points builds through the copy constructor, so the result
        /// never shares this object's ID.
        /// </summary>
        public MapModification Clone()
        {
            return new LogicEngine.MapModification(this);
        }

        public object CloneObject()
        {
            return new LogicEngine.MapModification(this);
        }

        public Asset CloneParent()
        {
            return new LogicEngine.MapModification(this);
        }

        /// <summary>
        /// Starts a new pack pass with a fresh id from ClassCreator, so marks left by earlier
        /// passes do not count as repeat visits; UnPackObject reads the root back from index 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string "TypeName#n" and adds a dictionary only on the first visit in
        /// a pass. A registered static object yields its static id, and a repeat visit yields the
        /// stored index. For example, with packID 7 the first call adds an entry and returns, say,
        /// "MapModification#0". A second call with packID 7 returns "MapModification#0" again and
        /// adds nothing.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string type = GetType().Name;

            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return type + "#" + Static_ObjectID;
            }

            if (Pack_ID == packID)
            {
                return type + "#" + Pack_Num;
            }

            Dictionary<string, object> cur_sost = new Dictionary<string, object>();
            int num = Global.AddItem(packList, cur_sost);
            // The marks are set before any field is written, so any further Pack call in the same
            // pass gets the back-reference.
            Pack_ID = packID;
            Pack_Num = num;
            cur_sost["Pack_Num"] = num;

			// Values are stored as decimal strings; UnPack converts them back with
			// Convert.ToInt64. Name and Description entries are added only when the matching
			// property is non-null, and the value written is the tag ID.
			cur_sost["ID"] = ID.ToString();
			if(Name != null) cur_sost["Name"] = Name_TagID.ToString();
			if(Description != null) cur_sost["Description"] = Description_TagID.ToString();


            return type + "#" + num;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry; each call uses its own
        /// index-to-object cache.
        /// </summary>
        public static MapModification UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (MapModification)MapModification.UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Ids with any bit set above the low 32 bits are treated as static object ids and resolved
        /// only from ClassCreator.StaticObjects, giving null if they are unregistered. For example,
        /// 0x100000005 &gt;&gt; 32 is 1, so it goes to the registry, while 5 is read as list index
        /// 5. Negative ids also take the registry path.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
                return null;
            }

            int cur_id = (int)id;
            object tObj;

            // A cached index returns the instance already built, so repeated references to one
            // entry share a single object.
            if (objList.TryGetValue(cur_id, out tObj))
            {
                return tObj;
            }

            // An index past the end of the list yields null rather than an exception.
            if (cur_id >= packList.Count)
            {
                return null;
            }
            Dictionary<string, object> cur_sost = packList[cur_id];


            MapModification t = new MapModification();

            // The instance is cached before its fields are read, so a reference back to this index
            // made while it is being read resolves to the same object.
            objList[cur_id] = t;

            // Missing keys leave the constructor defaults in place.
            if (cur_sost.TryGetValue("Pack_Num", out tObj)) t.Pack_Num = Convert.ToInt32(tObj);

			if (cur_sost.TryGetValue("ID", out tObj)) t.ID = Convert.ToInt64(tObj);
			if (cur_sost.TryGetValue("Name", out tObj)) t.Name_TagID = Convert.ToInt64(tObj);
			if (cur_sost.TryGetValue("Description", out tObj)) t.Description_TagID = Convert.ToInt64(tObj);


            return t;
        }

        /// <summary>
        /// The file and byte-array variants all route through SerializeBin(GBufferWriter); the Zip
        /// variants only pass the finished bytes through Utils.CompressData.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            using (GBufferWriter stream = new GBufferWriter())
            {
                SerializeBin(stream);
                return stream.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter stream = new GBufferWriter())
            {
                SerializeBin(stream);
                return Utils.CompressData(stream.ToArray());
            }
        }

        /// <summary>
        /// Layout: the type name string followed by three Int64 values in the order ID, Name_TagID,
        /// Description_TagID; DeserializeBin(GBufferReader) reads the three longs in this same
        /// order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("MapModification");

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
            using (GBufferWriter stream = new GBufferWriter())
            {
                SerializeBinVersionSafe(stream);
                return stream.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter stream = new GBufferWriter())
            {
                SerializeBinVersionSafe(stream);
                return Utils.CompressData(stream.ToArray());
            }
        }
        /// <summary>
        /// Each field record is a hash key, a name key, an Int32 end position and the value. The
        /// end position is unknown until the value is written, so a placeholder goes in first and
        /// is overwritten afterwards. For example, if the placeholder sits at 40 and the value ends
        /// at 52, 52 is written at 40 and writing resumes at 52.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("MapModification");

            // Must equal the number of records written below, because the reader loops exactly
            // this many times.
            bw.Write(3); //fields count

            int startpos, currpos;

            bw.Write(Utils.GetHash(3854986338613201393, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            startpos = bw.Position;
            bw.Write(startpos);
            bw.Write(ID);
            currpos = bw.Position;
            // Without this seek-back the stored end position would point at the placeholder
            // itself, and a reader skipping an unknown field would land inside the record.
            bw.Position = startpos;
            bw.Write(currpos);
            // Restores the write position so the next record is appended after the value instead
            // of over the placeholder.
            bw.Position = currpos;
            bw.Write(Utils.GetHash(8034326776488789977, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            startpos = bw.Position;
            bw.Write(startpos);
            bw.Write(Name_TagID);
            currpos = bw.Position;
            bw.Position = startpos;
            bw.Write(currpos);
            bw.Position = currpos;
            bw.Write(Utils.GetHash(1699941084605888104, 8));
            bw.Write(Utils.GetHash("Description", "long"));
            startpos = bw.Position;
            bw.Write(startpos);
            bw.Write(Description_TagID);
            currpos = bw.Position;
            bw.Position = startpos;
            bw.Write(currpos);
            bw.Position = currpos;
        }

        /// <summary>
        /// The file variants silently do nothing when the file does not exist.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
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
            using (GBufferReader stream = new GBufferReader(data, 0))
            {
                DeserializeBin(stream);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader stream = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBin(stream);
            }
        }
        /// <summary>
        /// Reads exactly three Int64 values and overwrites all three fields; there is no count or
        /// key, so the bytes must follow SerializeBin's field order.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
        }

        public static MapModification DeserializeObject(byte[] data)
        {
            using (GBufferReader stream = new GBufferReader(data, 0))
            {
                return DeserializeObject(stream);
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor, so OnObjectCreated fires before any data
        /// is read.
        /// </summary>
        public static MapModification DeserializeObject(GBufferReader br)
        {
            MapModification res = new MapModification();
            res.DeserializeBin(br);
            return res;
        }
        /// <summary>
        /// Any exception stops reading, is reported through Error.AddError and turns the result
        /// false; fields read before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                int fields_count = br.ReadInt32();
                for (int i = 0; i < fields_count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                res = false;
                Error.AddError(ex.Message);
            }
            return res;
        }
        /// <summary>
        /// Tries the hash key first, then the name key; only when neither is known does it seek to
        /// the stored end position, so an unrecognised field is skipped without desynchronising the
        /// following records.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hash = br.ReadString();
            string name = br.ReadString();
            int endpos = br.ReadInt32();

            if (ReadField.ContainsKey(hash))
            {
                // The end position is not used on this path, so the matching reader must consume
                // exactly the bytes that were written for the value.
                ReadField[hash](br, this);
                return;
            }

            // Logged whenever the hash key misses, even if the name key then succeeds.
            Error.AddError("DeserializeBinVersionSafe: HashID MapModification." + name + " not found. Try load by hashName...");

            if (ReadField.ContainsKey(name))
            {
                ReadField[name](br, this);
                return;
            }

            Error.AddError("DeserializeBinVersionSafe: HashName MapModification." + name + " not found. Goto next field.");
            br.Position = endpos;
        }

        /// <summary>
        /// These void wrappers discard the success flag; failures are visible only through Error.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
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
            using (GBufferReader stream = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(stream);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader stream = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(stream);
            }
        }

        public static MapModification DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader stream = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(stream);
            }
        }

        /// <summary>
        /// The object is returned even when reading failed, possibly with only some fields set.
        /// </summary>
        public static MapModification DeserializeObjectVersionSafe(GBufferReader br)
        {
            MapModification res = new MapModification();
            res.DeserializeBinVersionSafe(br);
            return res;
        }

        /// <summary>
        /// Reserves one progress unit for the opening tag, one per non-zero field and one for the
        /// end tag; for example, ID 5, Name_TagID 0 and Description_TagID 9 give 1 + 2 + 1 = 4,
        /// which matches the items Save writes.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++; //Tag begin

			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);

            pc.MaxValue++; //Tag end
        }
        /// <summary>
        /// Builds the whole item stream in memory and writes the file once; SaveStr hands the file
        /// name to FileStringSaver instead. The object hash passed is GetHashCode taken as
        /// unsigned.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            byte[] data = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "MapModification", "3F48DE3C2E02931B", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }

            File.WriteAllBytes(fileName, data);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "MapModification", "3F48DE3C2E02931B", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' item, then one 'P' item per non-zero field, then an 'E' item. Fields equal
        /// to zero are omitted, so loading such a stream leaves those fields at whatever value the
        /// target already holds. A non-empty objID adds the class and field identifiers to the
        /// opening item.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3F48DE3C2E02931B", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			if(ID != 0) fs.Write(new FSItem('P') {Name="ID", FieldType="Long", FieldID = "357FA9A67F0609F1", Value=ID.ToString()});
			if(Name_TagID != 0) fs.Write(new FSItem('P') {Name="Name", FieldType="Long", FieldID = "6F7FA9A2B20607D9", Value=Name_TagID.ToString()});
			if(Description_TagID != 0) fs.Write(new FSItem('P') {Name="Description", FieldType="Long", FieldID = "17976768E706B668", Value=Description_TagID.ToString()});

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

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
        /// Reads items until an 'E' item or the end of the stream and dispatches on FieldID. The
        /// opening item written by Save carries the object's id in FieldID, which matches no case
        /// and is passed over, like any unknown field. A "Long" item sets its field through AsLong.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    case "357FA9A67F0609F1":
                        {
                            FSItem tempItem = item;

                            if (item.FieldType == "Long")
                            {
                                if (tempItem.Mode == 'E' && tempItem.FieldID == "357FA9A67F0609F1") continue;


                                ID = tempItem.AsLong();
                            }
                            else
                            {
                                if (tempItem.Mode == 'E' && (tempItem.Mode != 'E' || tempItem.FieldID == "357FA9A67F0609F1")) continue;

                                // A matching field of any other type is discarded by reading items
                                // up to its own 'E' item or the end of the stream.
                                while (true)
                                {
                                    tempItem = sr.Read();

                                    if (tempItem.Mode == 'E' && tempItem.FieldID == "357FA9A67F0609F1")
                                    {
                                        break;
                                    }
                                    if (sr.EndFile) break;
                                }
                            }
                        }
                        break;
                    case "6F7FA9A2B20607D9":
                        {
                            FSItem tempItem = item;

                            if (item.FieldType == "Long")
                            {
                                if (tempItem.Mode == 'E' && tempItem.FieldID == "6F7FA9A2B20607D9") continue;


                                Name_TagID = tempItem.AsLong();
                            }
                            else
                            {
                                if (tempItem.Mode == 'E' && (tempItem.Mode != 'E' || tempItem.FieldID == "6F7FA9A2B20607D9")) continue;

                                while (true)
                                {
                                    tempItem = sr.Read();

                                    if (tempItem.Mode == 'E' && tempItem.FieldID == "6F7FA9A2B20607D9")
                                    {
                                        break;
                                    }
                                    if (sr.EndFile) break;
                                }
                            }
                        }
                        break;
                    case "17976768E706B668":
                        {
                            FSItem tempItem = item;

                            if (item.FieldType == "Long")
                            {
                                if (tempItem.Mode != 'E' || tempItem.FieldID != "17976768E706B668")
                                {
                                    Description_TagID = tempItem.AsLong();
                                }
                            }
                            else
                            {
                                if (tempItem.Mode == 'E' && (tempItem.Mode != 'E' || tempItem.FieldID == "17976768E706B668")) continue;

                                while (true)
                                {
                                    tempItem = sr.Read();

                                    if (tempItem.Mode == 'E' && tempItem.FieldID == "17976768E706B668")
                                    {
                                        break;
                                    }
                                    if (sr.EndFile) break;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses GString text, takes the object under the "MapModification" tag and applies it
        /// only if that object has at least one field; the root object is freed in every case.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var rootObj = sr.RootObject.ReadObject("MapModification");
                    try
                    {
                        if (rootObj != null && rootObj.Fields != null && rootObj.Fields.Count > 0)
                        {
                            LoadMod(rootObj);
                        }
                    }
                    catch (System.Exception ex) { throw ex; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites only the fields present in sr, so a partial modification leaves the other
        /// fields unchanged.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

			if(sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if(sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if(sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
        }

        /// <summary>
        /// Parses the text the same way as LoadMod, but the ReadItem overload it calls does nothing
        /// for this type.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var rootObj = sr.RootObject.ReadObject("MapModification");
                    try
                    {
                        if (rootObj != null && rootObj.Fields != null && rootObj.Fields.Count > 0)
                        {
                            InitMod(rootObj);
                        }
                    }
                    catch (System.Exception ex) { throw ex; }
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
        /// An empty tag name defaults to "MapModification".
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "MapModification";

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the ClassID field first, then all three fields including zero values, unlike
        /// Save, which omits zeros; Deserialize checks this ClassID before reading the fields.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "MapModification";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 4560138972763951899);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or the tagged object has no fields. When the ClassID
        /// differs, it still returns a new object, left at its defaults.
        /// </summary>
        public static LogicEngine.MapModification Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "MapModification";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var rootObj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (rootObj != null && rootObj.Fields != null && rootObj.Fields.Count > 0)
                        {
                            LogicEngine.MapModification t = new LogicEngine.MapModification();
                            if (rootObj.ReadInt64("ClassID") == 4560138972763951899)
                            {
                                t.Deserialize(rootObj, isStatic);
                            }
                            return t;
                        }
                    }
                    catch (System.Exception ex) { throw ex; }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// With isStatic set and a StaticObjectID present, the object is registered in
        /// ClassCreator.AllStaticObjects under a non-zero id. An id that is already registered
        /// keeps its existing object.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr == null)
                return;

            if (sr.Exists("StaticObjectID") && isStatic)
            {
                MapModification_ObjectID = sr.ReadInt64("StaticObjectID");
                if (MapModification_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MapModification_ObjectID))
                    ClassCreator.AllStaticObjects[MapModification_ObjectID] = this;
            }

			// All three fields are read without an Exists check, unlike LoadMod(ReadItem).
			ID = sr.ReadInt64("ID");
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
        }
    }

}
