/*
 * Keeps a quest's ID, its name and description tag IDs and its list of goals, and converts it to
 * and from six formats: a pack list of dictionaries, a plain binary stream, a version-safe binary
 * stream with tagged fields, a record stream of FSItem entries, and a string tree written by
 * GStringWriter that is read back with GStringReader. Every format handles a goal in the same
 * three ways. A goal with a static object ID is stored by that ID and looked up again in
 * ClassCreator.StaticObjects. A null goal gets its own marker. Any other goal is written in full
 * the first time it is seen and by a per-stream key after that, so goals that appear more than
 * once stay shared after loading. Each reader uses the same rules as its writer, so a change to
 * one side needs the same change on the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace LogicEngine
{
    public class Quest : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Reads one field's value for the version-safe format from the reader into the quest,
        /// starting just after the field's header.
        /// </summary>
        delegate void DReadQuestField(GBufferReader br, Quest obj);
        /// <summary>
        /// Called with each new instance by the parameterless constructor, and so also by UnPack,
        /// DeserializeObject and Deserialize. The copy constructor does not chain to that
        /// constructor, so clones do not raise it.
        /// </summary>
        public static Action<Quest> OnObjectCreated;
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Filled once by the static constructor and keyed by hash strings from Utils.GetHash. Each
        /// field is stored under both its ID-based hash and its name-based hash, so
        /// DeserializeFieldVersionSafe can fall back to the name when the ID hash is unknown.
        /// </summary>
        private static Dictionary<string, DReadQuestField> ReadField;
        #region Object Fields

        /// <summary>
        /// Can be null and can hold null entries; each format writes a null list and a null entry
        /// as separate markers so both come back as they were.
        /// </summary>
        public  List<GoalType> Goals = new List<GoalType>();
        #endregion
        /// <summary>
        /// Index of this quest's dictionary in the pack list from the most recent Pack pass; it
        /// only has meaning together with Pack_ID.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Pack pass that Pack_Num belongs to; Pack compares it with the current pass ID to see
        /// whether this quest is already in the list.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// A nonzero value marks this quest as a static object; in the code shown it is only set by
        /// Deserialize when isStatic is true.
        /// </summary>
        public long Quest_ObjectID;
        /// <summary>
        /// Pack checks this value first and emits a reference by ID instead of packing the quest's
        /// fields.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return Quest_ObjectID; }
        }
        static Quest()
        {
            ReadField = new Dictionary<string, DReadQuestField>();
            // Each assignment chain puts one lambda under two keys, the ID-based hash and the
            // name-based hash, so either header string finds the same reader.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
            // Reads the Goals payload exactly as SerializeBinVersionSafe writes it: a count, then
            // one marker per entry.
            ReadField[Utils.GetHash("Goals", "List<GoalType>")] = ReadField[Utils.GetHash(5626717133435120703L, 9085480397218846712L)] = (br, obj) =>
            {
                int cid;
                int count;
                count = br.ReadInt32();
                // A count of -1 stands for a null list, which is different from an empty list with
                // count 0.
                if (count == -1)
                {
                    obj.Goals = null;
                    return;
                }
                obj.Goals = new List<GoalType>();
                for (int i=0;i<count;i++)
                {
                    // The marker is -1 for a null entry, -2 for a static reference followed by a
                    // long ID, or otherwise the goal's per-stream key.
                    cid = br.ReadInt32();
                    if (cid == -1)
                    {
                        obj.Goals.Add(null);
                    }
                    else
                  if (cid == -2)
                    {
                        long id = br.ReadInt64();
                        // An ID of 0, or one that is not registered, adds a null so that later
                        // entries keep their indexes.
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            obj.Goals.Add((GoalType)ClassCreator.StaticObjects[id]);
                        }
                        else
                        {
                            obj.Goals.Add(null);
                        }
                    }
                    else
                    if (br.ContainReadObject(cid))
                    {
                        obj.Goals.Add((GoalType)br.GetReadObject(cid));
                    }
                    else
                    {
                        // On first sight the goal's class name comes next and names the type to
                        // create. It is registered under its key before its body is read, so
                        // nested references back to it resolve to this instance.
                        GoalType tmp_Goals = ClassCreator.Create(br.ReadString()) as GoalType;
                        if (tmp_Goals != null)
                        {
                            br.AddToReadObject(cid, tmp_Goals);
                            tmp_Goals.DeserializeBinVersionSafe(br);
                        }
                        obj.Goals.Add(tmp_Goals);
                    }
                }
            };
        }
        public Quest()
        {
            // Runs for every instance built through this constructor, before any loader sets its
            // fields.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Always passes false for goInDeep to the base, whatever the caller asked for.
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~Quest()
        {
        }
        /// <summary>
        /// Copies only ID and the Goals reference, so afterwards both quests share one list object;
        /// the tag IDs are not copied, and a null source changes nothing.
        /// </summary>
        public void CopyFrom(Quest obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            Goals = obj.Goals;
        }
        /// <summary>
        /// Gives the copy a fresh ID from Uin.NewUIN and copies both tag IDs. It builds a new list
        /// that holds the same goal instances. Quest_ObjectID and the pack fields are left at zero,
        /// so the clone is never treated as a static object. A null source leaves every field at
        /// its default.
        /// </summary>
        public Quest(Quest obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            {
                // A null source list stays null, and null entries are kept at their positions; a
                // non-null goal is added by reference in either branch.
                if (obj.Goals != null)
                {
                    Goals = new List<GoalType>();
                    for (int i = 0; i < obj.Goals.Count; i++)
                    {
                        if (obj.Goals[i] != null)
                        {
                            if (ClassCreator.StaticObjects.ContainsKey(obj.Goals[i].Static_ObjectID))
                            {
                                Goals.Add(obj.Goals[i]);
                            }
                            else
                            {
                                Goals.Add(obj.Goals[i]);
                            }
                        }
                        else
                        {
                            Goals.Add(null);

                        }
                    }
                }
                else
                {
                    Goals = null;
                }
            }
        }
        /// <summary>
        /// Empties the list in place, so a list shared with another quest through CopyFrom becomes
        /// empty for both.
        /// </summary>
        public override void Clear()
        {
            if (Goals != null) Goals.Clear();
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all run the copy constructor and differ only in the
        /// type they return, one per interface.
        /// </summary>
        public Quest Clone()
        {
            return (new Quest(this));
        }
        public object CloneObject()
        {
            return (new Quest(this));
        }
        public Asset CloneParent()
        {
            return (new Quest(this));
        }
        /// <summary>
        /// Each call draws a new pass ID, so Pack_ID values left from earlier passes never match
        /// and every reachable object is packed again. UnPackObject expects the root at index 0 of
        /// the returned list.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Returns a reference string made of the class name, "#" and a number, and adds a
        /// dictionary to packList only the first time this quest is reached in the pass.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string className = GetType().Name;
            // A registered static quest is never stored in the list; for example, a
            // Static_ObjectID of 42 gives "Quest#42".
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return className + "#" + Static_ObjectID;
            }
            // Already packed in this pass, for example through a goal that leads back here, so
            // only a reference to the existing slot is returned, such as "Quest#3".
            if (Pack_ID == packID)
            {
                return className + "#" + Pack_Num;
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // Pack_ID and Pack_Num are set before the goals are packed, so a cycle that leads back
            // to this quest ends at the check above instead of recursing forever.
            int num = Global.AddItem(packList, dict);
            Pack_ID = packID;
            Pack_Num = num;
            dict["Pack_Num"] = num;
            // Numbers are stored as strings and read back with Convert.ToInt64 in UnPack.
            dict["ID"] = ID.ToString();
            // The Name key is only written when Name is not null, yet what is stored is
            // Name_TagID; the same holds for Description below.
            if (Name != null)
                dict["Name"] = Name_TagID.ToString();
            if (Description != null)
                dict["Description"] = Description_TagID.ToString();
            // A null list leaves out the key, and UnPack then keeps the empty list set by the
            // field initializer.
            if (Goals != null)
            {
                List<object> list = new List<object>();
                foreach (GoalType it in Goals)
                {
                    // Each goal packs itself into the same list with the same pass ID and returns
                    // its own reference string.
                    list.Add(it.Pack(packList, packID));
                }
                dict["Goals"] = list;
            }
            return className + "#" + num;
        }
        public static Quest UnPackObject(List<Dictionary<string, object>> packList)
        {
            // A null or empty list, or a null first entry, gives null.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> dict = new Dictionary<int, object>();
                return UnPack(packList, 0, dict) as Quest;
            }
            return null;
        }
        /// <summary>
        /// The id is read in two ways. When its upper 32 bits are nonzero it is a static object ID;
        /// otherwise its lower 32 bits are an index into packList.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            int num = (int)id;
            // For example, an id of 2 reads packList[2], while 0x100000002 has a high part, so it
            // is looked up only as a static ID.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
                return null;
            }
            object o;
            // objList caches every object already built in this unpack, so shared and cyclic
            // references return one instance.
            if (objList.TryGetValue(num, out o))
            {
                return o;
            }
            if (num < packList.Count)
            {
                Dictionary<string, object> dict = packList[num];
                Quest ret = new Quest();
                // Added to the cache before its fields are read, so a goal that refers back to
                // this quest gets this same object.
                objList[num] = ret;
                if (dict.TryGetValue("Pack_Num", out o))
                {
                    ret.Pack_Num = Convert.ToInt32(o);
                }
                if (dict.TryGetValue("ID", out o))
                {
                    ret.ID = (long)Convert.ToInt64(o);
                }
                if (dict.TryGetValue("Name", out o))
                {
                    ret.Name_TagID = (long)Convert.ToInt64(o);
                }
                if (dict.TryGetValue("Description", out o))
                {
                    ret.Description_TagID = (long)Convert.ToInt64(o);
                }
                if (dict.TryGetValue("Goals", out o))
                {
                    // Each element is resolved through ClassCreator.UnPack with the same packList
                    // and objList, which keeps sharing across the whole graph.
                    List<object> list = (List<object>)o;
                    ret.Goals = new List<GoalType>(list.Count);
                    for (int i=0;i<list.Count; i++)
                    {
                        ret.Goals.Add((GoalType)ClassCreator.UnPack(list[i], packList, objList));
                    }
                }
                return ret;
            }
            else
            {
                // An index past the end of packList gives null.
                return null;
            }
        }
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// This method returns the raw bytes and SerializeBinZip compresses them, as the names
        /// suggest. SerializeToBinFile writes the raw bytes, and SerializeToBinFileZip compresses
        /// them once.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return (bw.ToArray());
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// The plain layout has no field tags: the class name, ID, name tag and description tag,
        /// then the goal count or -1, then one marker per goal. DeserializeBin must read these in
        /// exactly this order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("Quest");
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            if (Goals != null)
            {
                bw.Write((Int32)Goals.Count);
                for (int i = 0; i < Goals.Count; i++)
                {
                    if (Goals[i] != null)
                    {
                        // A static goal is written as the marker -2 followed by its ID and is
                        // never embedded.
                        if (Goals[i].Static_ObjectID != 0)
                        {
                            bw.Write((Int32)(-2));
                            bw.Write(Goals[i].Static_ObjectID);
                        }
                        else
                        {
                            // HashID is the goal's key within this writer; the full body follows
                            // only the first time, and later entries write just the key.
                            int ci = Goals[i].HashID;
                            bw.Write(ci);
                            if (!bw.ContainSavedObject(ci))
                            {
                                bw.AddToSaveObject(ci);
                                // The goal body is written in the plain binary format, which
                                // DeserializeBin reads back with the plain reader.
                                Goals[i].SerializeBin(bw);
                            }
                        }
                    }
                    else
                    {
                        bw.Write((Int32)(-1));
                    }
                }
            }
            else
            {
                bw.Write((Int32)(-1));
            }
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
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the class name, the field count, and then, for each field, its ID hash, its name
        /// hash, a slot for its end position, and its value. A reader can skip a field it does not
        /// know by jumping to that end position.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Quest");
            {
                // Four fields: ID, Name, Description and Goals; this must match the number of
                // header blocks below.
                int field_count = 0 + 1 + 1 + 1 + 1;
                bw.Write((Int32)field_count);
            }
            // The ID-based hash comes first and the name-based hash second, which is the order
            // DeserializeFieldVersionSafe reads them.
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            {
                // A 0 is written as a placeholder, then the value. The writer then moves back and
                // overwrites the placeholder with the position just after the value, and returns
                // there. For example, a placeholder at 40 and a value ending at 52 leave 52 stored
                // at 40, and writing goes on from 52.
                int startPos = bw.Position;
                bw.Write(0);
                bw.Write(ID);
                int endPos = bw.Position;
                bw.Position = startPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            {
                int startPos = bw.Position;
                bw.Write(0);
                bw.Write(Name_TagID);
                int endPos = bw.Position;
                bw.Position = startPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write(Utils.GetHash("Description", "long"));
            {
                int startPos = bw.Position;
                bw.Write(0);
                bw.Write(Description_TagID);
                int endPos = bw.Position;
                bw.Position = startPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }
            bw.Write(Utils.GetHash(5626717133435120703L, 9085480397218846712L));
            bw.Write(Utils.GetHash("Goals", "List<GoalType>"));
            {
                int startPos = bw.Position;
                bw.Write(0);
                // Goals use the same markers as the plain format, but a nested goal body is
                // written in the version-safe format so that the lambda in the static constructor
                // can read it.
                if (Goals != null)
                {
                    bw.Write((Int32)Goals.Count);

                    for (int i = 0; i < Goals.Count; i++)
                    {
                        if (Goals[i] != null)
                        {
                            if (Goals[i].Static_ObjectID != 0)
                            {
                                bw.Write((Int32)(-2));
                                bw.Write(Goals[i].Static_ObjectID);
                            }
                            else
                            {
                                int ci = Goals[i].HashID;
                                bw.Write(ci);
                                if (!bw.ContainSavedObject(ci))
                                {
                                    bw.AddToSaveObject(ci);
                                    Goals[i].SerializeBinVersionSafe(bw);
                                }
                            }
                        }
                        else
                        {
                            bw.Write((Int32)(-1));
                        }
                    }
                }
                else
                {
                    bw.Write((Int32)(-1));
                }
                int endPos = bw.Position;
                bw.Position = startPos;
                bw.Write(endPos);
                bw.Position = endPos;
            }
        }

        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The bytes are read uncompressed, matching what SerializeToBinFile writes.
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
            // The leading class name written by SerializeBin is read and discarded before the
            // fields.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the class name to have been read already, and reads the fields in the fixed
        /// order SerializeBin writes them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int cid = 0;
            int count = 0;
            {
                ID = br.ReadInt64();
                Name_TagID = br.ReadInt64();
                Description_TagID = br.ReadInt64();
                count = br.ReadInt32();
                // -1 stands for a null list; any other count builds a new list, so earlier entries
                // are replaced, not merged.
                if (count == -1)
                {
                    Goals = null;
                }
                else
                {
                    Goals = new List<GoalType>();
                    for (int i = 0; i < count; i++)
                    {
                        // The marker is decoded as in the version-safe reader: -1 for null, -2 for
                        // a static ID, a key seen before for a shared goal, otherwise a new goal.
                        cid = br.ReadInt32();
                        if (cid == -1)
                        {
                            Goals.Add(null);
                        }
                        else
                            if (cid == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                Goals.Add((GoalType)ClassCreator.StaticObjects[id]);
                            }
                            else
                            {
                                Goals.Add(null);
                            }
                        }
                        else
                                if (br.ContainReadObject(cid))
                        {
                            Goals.Add((GoalType)br.GetReadObject(cid));
                        }
                        else
                        {
                            // The goal's type is created from the class name stored in front of
                            // its body, and registered under its key before that body is read.
                            GoalType it = ClassCreator.Create(br.ReadString()) as GoalType;
                            if (it != null)
                            {
                                br.AddToReadObject(cid, it);
                                it.DeserializeBin(br);
                            }
                            Goals.Add(it);
                        }
                    }
                }
            }
        }
        public static Quest DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds a new quest, which raises OnObjectCreated, and fills it from the current reader
        /// position.
        /// </summary>
        public static Quest DeserializeObject(GBufferReader br)
        {
            Quest obj = new Quest();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count and then that many fields. Any exception is logged through
        /// Error.AddError and gives false, and fields read before the failure keep their new
        /// values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool ret = true;
            try
            {
                int field_count = 0;
                field_count = br.ReadInt32();
                for (int i = 0; i < field_count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                ret = false;
                Error.AddError(ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Reads a field's two hash strings and its end position, then chooses a reader by the ID
        /// hash, then by the name hash, or skips the field.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHashID = br.ReadString();
            string fieldHashName = br.ReadString();
            // fPos is the end position that the writer patched into the field header.
            int fPos = br.ReadInt32();
            if (ReadField.ContainsKey(fieldHashID))
            {
                ReadField[fieldHashID](br, this);
            }
            else
            {
                // An unknown ID hash is logged before the name-based hash is tried, so a field
                // whose ID has changed but whose name has not still loads.
                Error.AddError("DeserializeBinVersionSafe: HashID Quest." + fieldHashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(fieldHashName))
                {
                    ReadField[fieldHashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Quest." + fieldHashName + " not found. Goto next field.");
                    // When neither hash is known, the reader jumps past the field's value so the
                    // next field header is read correctly.
                    br.Position = fPos;
                }
            }

        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // These byte[] overloads return void, unlike the GBufferReader overload, so the
                // success flag is lost here.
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
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // Skips the class name, as the plain byte[] reader does.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static Quest DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Makes a new quest and fills it; a failed read still returns the quest with whatever
        /// fields were loaded.
        /// </summary>
        public static Quest DeserializeObjectVersionSafe(GBufferReader br)
        {
            Quest obj = new Quest();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #region StreamDataSaving

        /// <summary>
        /// Adds to the progress total roughly one step per record Save will write. For example, a
        /// quest with only a nonzero ID and a list of two distinct non-static goals adds 1, 1 for
        /// ID, 2 for the list header and count, whatever the two goals add, 1 for the list end and
        /// 1 more.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (ID != 0) pc.IncMax(1);
            if (Name_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            if (Goals != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Goals.Count; i++)
                {
                    if (Goals[i] != null)
                    {
                        // Follows the branches of Save: a static goal, a goal already seen and a
                        // null goal each add one step. A goal seen for the first time is recorded
                        // in pc.ObjSet by its hash code and counted recursively.
                        if(Goals[i].GoalType_ObjectID !=0)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(Goals[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Goals[i].GetHashCode());
                            Goals[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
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
        /// The progress total is worked out before writing so that the saver can report against it.
        /// The whole output is built in memory and only then written to the file.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] sd = null;
            using (FileStringSaver saver = new FileStringSaver(prg))
            {
                // The root is saved under the name "Quest" with the fixed class ID, and its hash
                // code cast to uint serves as its key.
                Save(saver, "Quest", "36161D4872012A85", ((uint)GetHashCode()).ToString());
                sd = saver.ToArray();
            }
            File.WriteAllBytes(fileName, sd);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Unlike Save, this hands the file name to the saver itself instead of writing a byte
            // array afterwards.
            using (FileStringSaver saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "Quest", "36161D4872012A85", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' record that opens the object, one 'P' record per nonzero field, the Goals
        /// block, and an 'E' record that closes the object. Load stops at the first 'E' that
        /// reaches its own loop.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID writes a full class header; nested goals are saved with an empty
            // objID and get only a name, key and hash.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "36161D4872012A85", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Zero values are left out, so Load keeps the value the field already has.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            }
            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            }
            if (Description_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            }
            if (Goals != null)
            {
                // The Goals block opens with an 'O' header carrying the list and class type that
                // Load checks, followed by a Count record.
                fs.Write(new FSItem('O') { Name = "Goals", FieldID = "4E161D6BD6012C3F", ListType = "List", FieldType = "Class", ClassID = "7E161C48CA0117F8", Hash = ((uint)Goals.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Goals.Count.ToString() });
                for (int i0 = 0; i0 < Goals.Count; i0++)
                {
                    if (Goals[i0] != null)
                    {
                        if (Goals[i0].GoalType_ObjectID != 0)
                        {
                            // A static goal is written only as its ID, and Load resolves it
                            // through ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "Goals[" + i0 + "]", StaticID = Goals[i0].GoalType_ObjectID.ToString() });
                        }
                        else
                            if (!fs.ObjSet.Contains(Goals[i0].GetHashCode()))
                        {
                            fs.ObjSet.Add(Goals[i0].GetHashCode());
                            Goals[i0].Save(fs, "Goals[" + i0 + "]", "", ((uint)Goals[i0].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Goals[" + i0 + "]", Hash = ((uint)Goals[i0].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        // A null entry becomes a 'P' record with neither a static ID nor a hash,
                        // which Load leaves as null.
                        fs.Write(new FSItem('P') { Name = "Goals[" + i0 + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Goals", FieldID = "4E161D6BD6012C3F" });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads records until an 'E' ends this object or the file ends. Records are matched to
        /// fields by the FieldID strings that Save writes, and a record with any other FieldID is
        /// passed over.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem it = sr.Read();
                if (it.Mode == 'E') break;
                switch (it.FieldID)
                {
                    case "357FA9A67F0609F1":
                        {
                            FSItem tmp = it;
                            // A stored type of "Long" is parsed into the field; any other type
                            // sends the reader through the skip branch.
                            if (it.FieldType == "Long")
                            {
                                if (tmp.Mode == 'E' && tmp.FieldID == "357FA9A67F0609F1") continue;
                                ID = tmp.AsLong();
                            }
                            else
                            {
                                // Discards records up to the end marker that carries this field's
                                // ID, or up to the end of the file, so whatever the field's
                                // contents were, they are not read as quest fields.
                                if (!(tmp.Mode == 'E' && !(tmp.Mode == 'E' && tmp.FieldID != "357FA9A67F0609F1")))
                                {
                                    do
                                    {
                                        tmp = sr.Read();
                                        if (tmp.Mode == 'E' && !(tmp.FieldID != "357FA9A67F0609F1")) break; if (sr.EndFile) break;
                                    }
                                    while (true);
                                }
                            }
                        }
                        break;
                    case "6F7FA9A2B20607D9":
                        {
                            FSItem tmp = it;
                            if (it.FieldType == "Long")
                            {
                                if (tmp.Mode == 'E' && tmp.FieldID == "6F7FA9A2B20607D9") continue;
                                Name_TagID = tmp.AsLong();
                            }
                            else
                            {
                                if (!(tmp.Mode == 'E' && !(tmp.Mode == 'E' && tmp.FieldID != "6F7FA9A2B20607D9")))
                                {
                                    do
                                    {
                                        tmp = sr.Read();
                                        if (tmp.Mode == 'E' && !(tmp.FieldID != "6F7FA9A2B20607D9")) break; if (sr.EndFile) break;
                                    }
                                    while (true);
                                }
                            }
                        }
                        break;
                    case "17976768E706B668":
                        {
                            FSItem tmp = it;
                            if (it.FieldType == "Long")
                            {
                                if (tmp.Mode == 'E' && tmp.FieldID == "17976768E706B668") continue;
                                Description_TagID = tmp.AsLong();
                            }
                            else
                            {
                                if (!(tmp.Mode == 'E' && !(tmp.Mode == 'E' && tmp.FieldID != "17976768E706B668")))
                                {
                                    do
                                    {
                                        tmp = sr.Read();
                                        if (tmp.Mode == 'E' && !(tmp.FieldID != "17976768E706B668")) break; if (sr.EndFile) break;
                                    }
                                    while (true);
                                }
                            }
                        }
                        break;
                    case "4E161D6BD6012C3F":
                        {
                            FSItem tmp = it;
                            // The block is only read as goals when the header names a list of the
                            // expected class; otherwise tmp is still the header and the skip at
                            // the end discards the whole block.
                            if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "7E161C48CA0117F8")
                            {
                                // The record after the header holds the count; a value that does
                                // not parse gives 0 and an empty list.
                                tmp = sr.Read();
                                int Goals_count;
                                int.TryParse(tmp.Value, out Goals_count);
                                // The list is filled with nulls first so that each entry can be
                                // set by index; entries the loop never reaches stay null.
                                Goals = new List<GoalType>(new GoalType[Goals_count]);
                                for (int i0 = 0; i0 < Goals_count; i0++)
                                {
                                    tmp = sr.Read();
                                    // An end marker that comes before Count entries have been read
                                    // stops the loop early.
                                    if (tmp.Mode == 'E' && tmp.FieldID == "4E161D6BD6012C3F") break;
                                    long Goals_StaticObjectID = 0;
                                    uint Goals_number = 0;
                                    GoalType Goals_o = null;
                                    if (!string.IsNullOrEmpty(tmp.StaticID) && tmp.StaticID != "0") long.TryParse(tmp.StaticID, out Goals_StaticObjectID);
                                    if (Goals_StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Goals_StaticObjectID))
                                    {
                                        Goals_o = (GoalType)ClassCreator.StaticObjects[Goals_StaticObjectID];
                                    }
                                    else
                                    {
                                        // When there is no usable static ID, the hash is looked up
                                        // among objects already loaded by this loader to restore
                                        // sharing.
                                        if (!string.IsNullOrEmpty(tmp.Hash) && tmp.Hash != "0") uint.TryParse(tmp.Hash, out Goals_number);
                                        if (Goals_number != 0 && sr.Exists(Goals_number))
                                        {
                                            Goals_o = (GoalType)sr.Objects[Goals_number];
                                        }
                                        else
                                        {
                                            // Only an 'O' record starts a nested goal; a 'P'
                                            // record with an unknown hash or the value "null"
                                            // leaves the entry null.
                                            if (tmp.Mode != 'P')
                                            {
                                                // Always builds a GoalType itself, not a type chosen
                                                // by name as the binary readers do. It is registered
                                                // by hash before Load so that references back to it
                                                // resolve.
                                                Goals_o = new GoalType();
                                                if (Goals_number != 0) sr.Objects[Goals_number] = Goals_o;
                                                Goals_o.Load(sr);
                                            }
                                        }
                                    }
                                    Goals[i0] = Goals_o;
                                }
                            }
                            // Reads up to the Goals end marker unless the last record read was
                            // that marker, so the outer loop goes on at the next field.
                            if (tmp.Mode != 'E' || tmp.FieldID != "4E161D6BD6012C3F")
                            {
                                do
                                {
                                    tmp = sr.Read();
                                    if (tmp.Mode == 'E' && !(tmp.FieldID != "4E161D6BD6012C3F")) break; if (sr.EndFile) break;
                                }
                                while (true);
                            }
                        }
                        break;
                    default: continue;
                }
            }
        }
        #endregion
        #region StringDataSaving 
        /// <summary>
        /// Parses the text, finds the "Quest" object and applies it with the ReadItem overload only
        /// if it has fields. The root is freed in the finally block whether or not an exception is
        /// thrown.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem it = sr.RootObject.ReadObject("Quest");
                    try
                    {
                        if (it != null && it.Fields != null && it.Fields.Count > 0)
                        {
                            LoadMod(it);
                        }
                    }
                    catch (Exception ex)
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
        /// <summary>
        /// Applies a mod on top of the current values: scalar fields change only when their key is
        /// present, and goals are merged rather than replaced.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem it0 = null;
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description"))
            {
                Description_TagID = sr.ReadInt64("Description");
            }
            // Each entry under Goals is matched to an existing goal by static object ID; an entry
            // with no StaticObjectID, or with 0, is ignored.
            it0 = sr.ReadObject("Goals");
            if (it0 != null)
            {
                foreach (var item0 in it0.Fields)
                {
                    long StaticObjectID = 0;
                    if (item0.Value.Exists("StaticObjectID"))
                    {
                        StaticObjectID = item0.Value.ReadInt64("StaticObjectID");
                    }
                    if (StaticObjectID != 0)
                    {
                        GoalType tmp_Goals = null;
                        // A null Goals list is not searched, and null entries are passed over.
                        if (Goals != null)
                        foreach (var item in Goals)
                        {
                            if (item != null && item.Static_ObjectID == StaticObjectID)
                            {
                                tmp_Goals = item;
                                break;
                            }
                        }
                        if (tmp_Goals != null)
                        {
                            // A matching goal takes the mod's values in place, so every holder of
                            // that instance sees the change.
                            tmp_Goals.LoadMod(item0.Value);
                        }
                        else
                            if (sr.Exists("Goals"))
                        {
                            // A goal with no match is created, filled from the entry, appended,
                            // and registered under its ID in both static tables, so later
                            // references to that ID find this new goal.
                            tmp_Goals = new GoalType();
                            tmp_Goals.LoadMod(item0.Value);
                            if (Goals == null) Goals = new List<GoalType>();
                            Goals.Add(tmp_Goals);
                            if (item0.Value.Exists("StaticObjectID"))
                            {
                                tmp_Goals.GoalType_ObjectID = item0.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[tmp_Goals.GoalType_ObjectID] = tmp_Goals;
                                ClassCreator.AllStaticObjects[tmp_Goals.GoalType_ObjectID] = tmp_Goals;
                            }
                        }
                    }
                }
            }
        }
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem it = sr.RootObject.ReadObject("Quest");
                    try
                    {
                        if (it != null && it.Fields != null && it.Fields.Count > 0)
                        {
                            InitMod(it);
                        }
                    }
                    catch (Exception ex)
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
        /// <summary>
        /// Works like LoadMod but only updates goals that already exist with the same static ID; it
        /// never reads the scalar fields and never adds goals.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem it0 = null;
            it0 = sr.ReadObject("Goals");
            if (it0 != null)
            {
                foreach (var item0 in it0.Fields)
                {
                    long StaticObjectID = 0;
                    if (item0.Value.Exists("StaticObjectID"))
                    {
                        StaticObjectID = item0.Value.ReadInt64("StaticObjectID");
                    }
                    if (StaticObjectID != 0)
                    {
                        GoalType tmp_Goals = null;
                        if (Goals != null)
                        foreach (var item in Goals)
                        {
                            if (item != null && item.Static_ObjectID == StaticObjectID)
                            {
                                tmp_Goals = item;
                                break;
                            }
                        }
                        if (tmp_Goals != null)
                        {
                            tmp_Goals.InitMod(item0.Value);
                        }
                    }
                }
            }
        }
        public override string Serialize(string tag_name)
        {
            using (GStringWriter sw = new GStringWriter())
            {
                // An empty tag_name falls back to "Quest", which is also the default tag that
                // Deserialize looks for.
                if (tag_name == "") tag_name = "Quest";
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "Quest";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The class ID constant is written first, and Deserialize fills the quest only when it
            // reads back the same value.
            sw.WriteField("ClassID", 3897334724523272837);
            // All three scalars are written even when they are zero, unlike in Save.
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            if (Goals != null)
            {
                sw.WriteObject("Goals");
                sw.WriteField("Count", Goals.Count);
                for (int i0 = 0; i0 < Goals.Count; i0++)
                {
                    // A null goal writes nothing; Deserialize preallocates Count nulls, so that
                    // index comes back as null.
                    if (Goals[i0] != null)
                    {
                        if (Goals[i0].GoalType_ObjectID != 0)
                        {
                            sw.WriteField("Goals[" + i0 + "].ObjectID", Goals[i0].GoalType_ObjectID);
                        }
                        else
                        {
                            // The hash is written for every non-static goal, while the nested body
                            // under the key "Goals[i]" is written only the first time sw.ObjSet
                            // sees that hash.
                            sw.WriteField("Goals[" + i0 + "].Hash", Goals[i0].GetHashCode());
                            if (!sw.ObjSet.Contains(Goals[i0].GetHashCode()))
                            {
                                Goals[i0].Serialize(sw, "Goals[" + i0 + "]");
                                sw.ObjSet.Add(Goals[i0].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Goals");
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root or no non-empty object with the tag. When the
        /// ClassID does not match, it returns a new quest with default values.
        /// </summary>
        public static Quest Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Quest";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem it = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (it != null && it.Fields != null && it.Fields.Count > 0)
                        {
                            Quest obj = new Quest();
                            if (it.ReadInt64("ClassID") == 3897334724523272837)
                            {
                                obj.Deserialize(it, isStatic);
                            }
                            return obj;
                        }
                    }
                    catch (Exception ex)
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
        /// <summary>
        /// Replaces Goals with an empty list before anything else, so a null item, or one with no
        /// Goals object, leaves an empty list rather than the old one.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Goals = new List<GoalType>();
            if (sr != null)
            {
                int number = 0;
                long StaticObjectID = 0;
                ReadItem it = null;
                #region StaticObject Load
                // Only when isStatic is true is the static ID read. It is added to
                // AllStaticObjects unless that table already has an entry for it, and
                // ClassCreator.StaticObjects is not changed here.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    Quest_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (Quest_ObjectID != 0)
                        if (!ClassCreator.AllStaticObjects.ContainsKey(Quest_ObjectID))
                        {
                            ClassCreator.AllStaticObjects[Quest_ObjectID] = this;
                        }
                }
                #endregion
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                it = sr.ReadObject("Goals");
                if (it != null)
                {
                    int Count = it.ReadInt32("Count");
                    // Count null slots are made up front; an index that has neither an ObjectID
                    // nor a Hash key stays null.
                    Goals = new List<GoalType>(new GoalType[Count]);
                    for (int i0 = 0; i0 < Count; i0++)
                    {
                        if (it.Exists("Goals[" + i0 + "].ObjectID"))
                        {
                            StaticObjectID = it.ReadInt64("Goals[" + i0 + "].ObjectID");
                            // A static ID that is 0 or not registered leaves the slot null.
                            if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) { Goals[i0] = (GoalType)ClassCreator.StaticObjects[StaticObjectID]; }
                        }
                        else if (it.Exists("Goals[" + i0 + "]") || it.Exists("Goals[" + i0 + "].Hash"))
                        {
                            // A hash already loaded anywhere in this parse reuses that goal.
                            // Otherwise the nested "Goals[i]" object is read into a new GoalType
                            // and stored under the hash, but only after it has been read.
                            number = it.ReadInt32("Goals[" + i0 + "].Hash");
                            if (number != 0 && it.StringReader.Exists(number)) { Goals[i0] = (GoalType)it.StringReader.Objects[number]; }
                            else
                            {
                                Goals[i0] = new GoalType(); ReadItem it0 = it.ReadObject("Goals[" + i0 + "]");
                                Goals[i0].Deserialize(it0, isStatic); if (number != 0) { it.StringReader.Objects[number] = Goals[i0]; }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
