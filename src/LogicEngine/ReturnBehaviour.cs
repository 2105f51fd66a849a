/*
 * Steers a creature party one step along a path back to its base each time a command is asked for.
 * It also carries the copying, packing, binary, text and mod serialization code for a behaviour
 * with no stored fields. GetCommand acts only for CreatureParty owners and stops once the party's
 * coordinate equals its base's. Otherwise it asks the map for a path and moves to its first entry,
 * so repeated calls walk the party home. No state is kept between calls and no game event is
 * subscribed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public partial class ReturnBehaviour : MoveBehaviour
    {
        /// <summary>
        /// Returns null for an owner that is not a CreatureParty, for a party already on its base's
        /// coordinate and for a party that cannot move right now.
        /// </summary>
        public override IPlayerCommand GetCommand(ICanMove owner)
        {
            if(owner is CreatureParty party)
            {
                // The at-base check comes first, so a party standing on its base returns null
                // without consulting CanMove.
                if(party.Coord == party.Base.Coord) 
                    return null;
                if(!party.CanMove())
                    return null;          

                // The path is recomputed on each call from the party's current coordinate, so a
                // party moved elsewhere between calls is steered from where it now stands.
                List<HexCoord> path = SM.Game.Map.FindPathForAIParty(party, party.Coord, party.Base.Coord);

                // Only path[0] is used, giving one step per command; the rest of the path is
                // dropped and rebuilt on the next call.
                return new MoveCommand(SM.GameLogic.AIPlayer, party, path[0]);
            }
            return null;       
        }
    }

    public partial class ReturnBehaviour : MoveBehaviour, IPackable, IClonable
    {
        /// <summary>
        /// Static hook raised by the parameterless constructor for each new instance; the copy
        /// constructor does not raise it.
        /// </summary>
        public static System.Action<ReturnBehaviour> OnObjectCreated;
        /// <summary>
        /// Entry index from the last packing pass, meaningful only while Pack_ID equals that pass's
        /// ID.
        /// </summary>
        public int Pack_Num;

        public override string EditorObjectName 
        {
            get; 
            set; 
        }

        //------------------------------ Interface----------------------------------
        public override long Static_ObjectID { get { return ReturnBehaviour_ObjectID; } }
        /// <summary>
        /// Pass ID stamped by Pack; a match means this object already has an entry in the current
        /// list.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Static object ID, set only by a static Deserialize; Pack emits it instead of a list
        /// index once ClassCreator.StaticObjects holds it.
        /// </summary>
        public long ReturnBehaviour_ObjectID;

        /// <summary>
        /// Version-safe field readers, looked up first by hash ID and then by field name.
        /// </summary>
        static Dictionary<string, DReadReturnBehaviourField> ReadField = new Dictionary<string, DReadReturnBehaviourField>();

        /// <summary>
        /// Only raises the creation hook; unlike the wandering behaviour it makes no event
        /// subscription.
        /// </summary>
        public ReturnBehaviour()
        {
            if(OnObjectCreated != null)
                OnObjectCreated(this);
            
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Always passes false down, whatever goInDeep is; this class contributes no fields of
            // its own.
            base.GetFieldList(list, false);
		}

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~ReturnBehaviour()
        {
        }

        public void CopyFrom(ReturnBehaviour obj)
        {
        }
                
        /// <summary>
        /// Copies nothing; with no fields to carry over, a null source and a real one give the same
        /// blank object.
        /// </summary>
        public ReturnBehaviour(ReturnBehaviour obj)
		{
            if(obj == null)
            {
                return;
            }            

		}		

        public override void Clear()
		{
            base.Clear();
        }

        /// <summary>
        /// Each clone entry point builds a fresh instance through the copy constructor.
        /// </summary>
        public ReturnBehaviour Clone()
        {
            return new ReturnBehaviour(this);
        }

        public object CloneObject()
        {
            return new ReturnBehaviour(this);
        }

        public MoveBehaviour CloneParent()
        {
            return new ReturnBehaviour(this);
        }

        public override List<Dictionary<string,object>> PackObject()
        {
            List<Dictionary<string,object>> packList = new List<Dictionary<string, object>>();
            // Tick count as pass ID makes each call a new pass, so Pack adds a fresh entry rather
            // than reusing one from an earlier call.
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }          


        /// <summary>
        /// Reference string is the type name, "#" and an ID; an object packed earlier in the same
        /// pass gets its stored index back, e.g. "ReturnBehaviour#2" if index 2 was recorded.
        /// </summary>
        public override object Pack(List<Dictionary<string,object>> packList, long packID)
        {
            string name = this.GetType().Name;
            if(Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return name + "#" + Static_ObjectID;
            }
            else if(Pack_ID == packID)
            {            
                return name +"#"+ Pack_Num;
            }
            else
            {
                Dictionary<string, object> fields = new Dictionary<string, object>();


                // Pass ID and index are recorded at once, so a second visit in this pass takes the
                // branch above.
                int num = Global.AddItem<Dictionary<string, object>>(packList, fields);
                Pack_ID = packID;
                Pack_Num = num;
                // Stored in the entry so UnPack can put the index back on the rebuilt object.
                fields["Pack_Num"] = num;


                return name +"#"+ num;

            }
        }

        /// <summary>
        /// Unpacking starts from the entry at index 0; a null list, an empty list or a null first
        /// entry returns null.
        /// </summary>
        public static ReturnBehaviour UnPackObject(List<Dictionary<string,object>> packList)
        {
            if(packList != null)
            if(packList.Count > 0)
            if(packList[0] != null)
            {
                // Memo of rebuilt objects by local index, shared by every UnPack call in this
                // unpacking.
                Dictionary<Int32, object> unPacked = new Dictionary<Int32, object>();

                return (ReturnBehaviour) UnPack(packList, 0, unPacked);
            }
            return null;
        }            

        public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<Int32, object> objList)
        {
            // A nonzero upper 32 bits marks a static ID, such as 1L << 32; smaller values like 4
            // index the pack list directly.
            if(id >> 32 != 0)
            {
                if(ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int LocalID = (Int32) id;
                object resObj = null;
                // A repeated index returns the instance already built, so two references to one
                // entry stay one object.
                if(objList.TryGetValue(LocalID, out resObj))
                {
                    return resObj;
                }
                else if(LocalID < packList.Count)
                {
                    Dictionary<string, object> fields = packList[LocalID];

                    ReturnBehaviour newObj = new ReturnBehaviour();
                    // Recorded before the fields are read, so a nested reference back to this
                    // index finds the object in progress.
                    objList[LocalID] = newObj;

                    if(fields.TryGetValue("Pack_Num", out resObj))
                        newObj.Pack_Num = System.Convert.ToInt32(resObj);


                    return newObj;
                }
            }
            // Reached when a static ID is not registered or a local index is beyond the pack list.
            return null;
        }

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
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }           

        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("ReturnBehaviour");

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
        /// Type name then a field count of zero, matching the count that DeserializeBinVersionSafe
        /// reads first.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("ReturnBehaviour");
            bw.Write(0);
        }

        public override void DeserializeFromBinFile(string fileName)
        {
            if(File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if(File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader bw = new GBufferReader(data))
            {
                DeserializeBin(bw);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader bw = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBin(bw);
            }
        }

        public override void DeserializeBin(GBufferReader br)
        {
        }     

        public static ReturnBehaviour DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds a blank object via the parameterless constructor, so the creation hook fires.
        /// </summary>
        public static ReturnBehaviour DeserializeObject(GBufferReader br)
        {
            ReturnBehaviour res = new ReturnBehaviour();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Field records are read until the count is used up; an exception ends reading, is logged
        /// and makes the method return false.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try 
            {
                int fieldCount = br.ReadInt32();
                for(int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch(Exception e)
            {
                res = false;
                Error.AddError(e.Message);
            }
            return res;
        }

        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // A record holds a hash ID, a field name and the offset of the next record, read in
            // that order.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int backOffset = br.ReadInt32();
            // Hash ID first, then name as a fallback after logging; an unknown field under both
            // keys is skipped.
            if(ReadField.ContainsKey(hashID))
            {                
                ReadField[hashID](br, this);
            }
            else
            {
                Error.AddError($"DeserializeBinVersionSafe: HashID ReturnBehaviour.{hashName} not found. Try load by hashName...");
                if(ReadField.ContainsKey(hashName))
                {                
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError($"DeserializeBinVersionSafe: HashName ReturnBehaviour.{hashName} not found. Goto next field.");
                    // Jumping to the stored offset moves past the unread field so the loop stays
                    // aligned on record boundaries.
                    br.Position = backOffset;
                }

            }
        }


        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if(File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if(File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public static ReturnBehaviour DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static ReturnBehaviour DeserializeObjectVersionSafe(GBufferReader br)
        {
            ReturnBehaviour res = new ReturnBehaviour();
            res.DeserializeBinVersionSafe(br);
            return res;
        }


        /// <summary>
        /// Two progress steps: the opening and closing items that are all Save writes for this
        /// class.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++; // SaveStart
            pc.MaxValue++; // SaveEnd
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if(prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] res = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Casting the hash code to uint avoids a signed string; -1 would be written as
                // 4294967295.
                Save(fs, "ReturnBehaviour", "7B4B2B40E4058449" , ((uint)GetHashCode()).ToString(), "");
                res = fs.ToArray();
            }
            // The file is written in one go from the bytes built in memory above.
            System.IO.File.WriteAllBytes(fileName, res);

        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if(prg != null)
            {
                CalcMaxSize(prg);
            }

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                // Streams through a saver opened on the file name and leaves key at its empty
                // default.
                Save(fs, "ReturnBehaviour", "7B4B2B40E4058449" , ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// A non-empty objID adds type, class and field IDs to the opening item; an empty one
        /// writes only name, key and hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7B4B2B40E4058449" , FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override  void Load(string fileName, ProgressCalc prg = null)
        {
            if(System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if(System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        public override void Load(FileStringLoader sr)
        {
            // Reads up to and including the first closing item, or to the end of the file, leaving
            // a shared reader positioned after this object.
            while(!sr.EndFile)
            {
                FSItem item = sr.Read();
                if(item.Mode == 'E') return;
            }
        }     

        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if(sr.RootObject != null)
                {
                    // RootObject is freed in the finally block whichever way the try is left.
                    ReadItem ri = sr.RootObject.ReadObject("ReturnBehaviour");
                    try
                    {
                        // Dispatches only for an object that exists and has fields; otherwise
                        // nothing is applied.
                        if(ri != null)
                        if(ri.Fields != null)
                        if(ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                        return;
                    }
                    catch(Exception e)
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

        public override void LoadMod(ReadItem sr)
        {
        }

        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if(sr.RootObject != null)
                {
                    // Mirrors LoadMod's lookup and cleanup but calls InitMod(ReadItem).
                    ReadItem ri = sr.RootObject.ReadObject("ReturnBehaviour");
                    try
                    {
                        if(ri != null)
                        if(ri.Fields != null)
                        if(ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                        return;
                    }
                    catch(Exception e)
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

        public override string Serialize(string tag_name)
        {
            // An empty tag defaults to the class name, the same default Deserialize applies when
            // reading.
            if(tag_name == "")
            {
                tag_name = "ReturnBehaviour";
            }
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if(tag_name == "")
            {
                tag_name = "ReturnBehaviour";
            }
            if(sw == null)
            {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);            
            // The class ID is the only field written; Deserialize checks it before applying
            // anything.
            sw.WriteField("ClassID", 8884242247621903433L);            
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null if the root or tagged object is missing or has no fields; a ClassID
        /// mismatch still returns a blank new instance without Deserialize(ReadItem) applied.
        /// </summary>
        public static ReturnBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if(tag_name == "")
            {
                tag_name = "ReturnBehaviour";
            }
            using (GStringReader sr = new GStringReader(data))
            {
                if(sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if(ri != null)
                        if(ri.Fields != null)
                        if(ri.Fields.Count > 0)
                        {
                            ReturnBehaviour res = new ReturnBehaviour();
                            long ClassID = ri.ReadInt64("ClassID");
                            if(ClassID == 8884242247621903433L)
                            {
                                res.Deserialize(ri, isStatic);
                            }
                            return res;
                        }
                    }
                    catch(Exception e)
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
        /// Records StaticObjectID only on a static load where the field exists; a zero ID is not
        /// registered, and an ID already in ClassCreator.AllStaticObjects keeps its first object.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if(sr != null)
            {
                if(sr.Exists("StaticObjectID"))
                if(isStatic)
                {
                    ReturnBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
                    if(ReturnBehaviour_ObjectID != 0)
                    {
                        if(!ClassCreator.AllStaticObjects.ContainsKey(ReturnBehaviour_ObjectID))
                        {
                            ClassCreator.AllStaticObjects[ReturnBehaviour_ObjectID] = this;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reader signature for ReadField entries: one field read from the buffer into the target
        /// object.
        /// </summary>
        private delegate void DReadReturnBehaviourField(GBufferReader br, ReturnBehaviour obj);
    };
}
