/*
 * Decides, once per game round, whether a creature takes one random step to a free neighbouring
 * hex. It also carries the copying, packing, binary, text and mod serialization code for a
 * behaviour with no saved fields of its own. Construction subscribes the instance to
 * SM.GameLogic.OnStateStart. A GameRoundState start re-arms MoveAllowed, and the next GetCommand
 * spends it whether or not a move results. The serialization paths write only a type tag, a zero
 * field count, a class ID or an open/end item pair, so loading yields a blank behaviour apart from
 * a static object ID that Deserialize can record.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public partial class RandomWanderingBehaviour : MoveBehaviour
    {
        /// <summary>
        /// Last tile this creature stepped off, skipped as a target on the next roll. It is only
        /// set after a move is issued and is never saved, packed or copied, so a fresh or cloned
        /// behaviour starts without one.
        /// </summary>
        HexCoord _prevCoord;
        /// <summary>
        /// Starts false, so a new behaviour makes no move until the first GameRoundState start it
        /// sees; OnStateStart sets it and GetCommand clears it.
        /// </summary>
        bool MoveAllowed = false;

        /// <summary>
        /// Hands out a new instance built by the copy constructor rather than this one, so the copy
        /// has its own round subscription, no previous tile and movement not yet allowed.
        /// </summary>
        public override MoveBehaviour GetBehaviour()
        {
            return new RandomWanderingBehaviour(this);
        }

        /// <summary>
        /// Any other state start leaves the flag as it is, so only the start of a new round grants
        /// another attempt.
        /// </summary>
        private void OnStateStart(State state)
        {
            if(state is GameRoundState)
            {
                MoveAllowed = true;
            }
        }

        /// <summary>
        /// Rules, in order: the owner must be able to move, at most one attempt per round, a chance
        /// roll against MoveChance, then a random free neighbour other than the tile stepped off
        /// last time. Returns null when no move is made.
        /// </summary>
        public override IPlayerCommand GetCommand(ICanMove owner)
        {
            // Checked before the flag, so a creature that cannot move does not spend this round's
            // attempt and may still try later in the same round.
            if(!owner.CanMove())
                return null;            
            if(!MoveAllowed)
                return null;

            // Cleared before the chance check, so a failed roll, or finding no free tile below,
            // still uses up the round's single attempt.
            MoveAllowed = false;
            // With MoveChance 30, a result of 31 or more gives up the move for this round, while
            // 30 or less goes on to pick a tile.
            if(DM.Random(0,100) > owner.MoveChance)
                return null;
            
            // Candidates are collected first, so the pick below chooses only among tiles that
            // passed both checks.
            List<HexCoord> targets = new List<HexCoord>();
            foreach (HexCoord candidate in owner.Coordinate.Neighbors())
            {
                // Skipping the tile just left keeps the creature from stepping straight back,
                // which would bounce it between two hexes; that tile is eligible again after one
                // more move elsewhere.
                if(candidate == _prevCoord) continue;
                
                if(owner.CanMoveTo(candidate))
                {
                    targets.Add(candidate);
                }
            }

            // A creature hemmed in by blocked tiles, or whose only free neighbour is the tile it
            // came from, stays put for this round.
            if(targets.Count == 0) 
                return null;

            // The index bounds passed are 0 and Count-1; with three targets the call gets 0 and 2.
            HexCoord neighbor = targets[DM.Random(0, targets.Count-1)];

            // The tile being left is recorded as soon as the command is built, before it is carried out.
            _prevCoord = owner.Coordinate;
            // The move is issued for the AI player of SM.GameLogic, with the creature as the mover
            // and the picked hex as the destination.
            return new MoveCommand(SM.GameLogic.AIPlayer, owner, neighbor);
        }

        /// <summary>
        /// Both constructors call this, except the copy constructor when given null; the handler
        /// then runs on each state start and filters for rounds itself.
        /// </summary>
        void InitCreate()
        {
            SM.GameLogic.OnStateStart += OnStateStart;
        }
    }           

    public partial class RandomWanderingBehaviour : MoveBehaviour, IPackable, IClonable
    {
        /// <summary>
        /// Static hook raised for each instance built by the parameterless constructor, before its
        /// round subscription is made; the copy constructor does not raise it.
        /// </summary>
        public static System.Action<RandomWanderingBehaviour> OnObjectCreated;
        /// <summary>
        /// Index of this object's entry in the most recent pack list; it is meaningful only while
        /// Pack_ID matches the current pass.
        /// </summary>
        public int Pack_Num;

        public override string EditorObjectName 
        {
            get; 
            set; 
        }

        //------------------------------ Interface----------------------------------
        public override long Static_ObjectID { get { return RandomWanderingBehaviour_ObjectID; } }
        /// <summary>
        /// Identifier of the packing pass that last wrote this object; Pack compares it with the
        /// pass ID to reuse the existing entry instead of adding another.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Static object ID, set only by Deserialize for static loads; Pack emits it in place of a
        /// list entry when ClassCreator.StaticObjects holds it.
        /// </summary>
        public long RandomWanderingBehaviour_ObjectID;

        /// <summary>
        /// Readers for the version-safe binary format, keyed by field hash ID or field name;
        /// DeserializeFieldVersionSafe looks each field up here.
        /// </summary>
        static Dictionary<string, DReadRandomWanderingBehaviourField> ReadField = new Dictionary<string, DReadRandomWanderingBehaviourField>();

        /// <summary>
        /// Raises the creation hook before subscribing to state starts, so a hook handler sees the
        /// object before it is wired to the game logic.
        /// </summary>
        public RandomWanderingBehaviour()
        {
            if(OnObjectCreated != null)
                OnObjectCreated(this);
            
            InitCreate();
        }

        /// <summary>
        /// Passes false to the base whatever goInDeep says; this class adds no fields to the list.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
		}

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~RandomWanderingBehaviour()
        {
        }

        public void CopyFrom(RandomWanderingBehaviour obj)
        {
        }
                
        /// <summary>
        /// Copies nothing from obj, as there is no saved state to carry; a null source returns
        /// before InitCreate and leaves the object without a round subscription.
        /// </summary>
        public RandomWanderingBehaviour(RandomWanderingBehaviour obj)
		{
            if(obj == null)
            {
                return;
            }            
            InitCreate();

		}		

        public override void Clear()
		{
            base.Clear();
        }

        /// <summary>
        /// Every clone entry point goes through the copy constructor, so a clone gets its own
        /// subscription and none of the source's previous tile.
        /// </summary>
        public RandomWanderingBehaviour Clone()
        {
            return new RandomWanderingBehaviour(this);
        }

        public object CloneObject()
        {
            return new RandomWanderingBehaviour(this);
        }

        public MoveBehaviour CloneParent()
        {
            return new RandomWanderingBehaviour(this);
        }

        /// <summary>
        /// The current tick count serves as the pass ID, so a Pack_ID left by an earlier pass does
        /// not match and this object gets a fresh entry.
        /// </summary>
        public override List<Dictionary<string,object>> PackObject()
        {
            List<Dictionary<string,object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }          


        /// <summary>
        /// Returns a reference string made of the type name, a hash sign and an ID: the static ID
        /// when registered, otherwise the list index, e.g. "RandomWanderingBehaviour#0" for an
        /// entry at index 0. An object reached twice in one pass returns its earlier index rather
        /// than adding a duplicate.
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


                // Pack_ID and Pack_Num are stored right after the entry is added, so any later
                // visit in the same pass finds them.
                int num = Global.AddItem<Dictionary<string, object>>(packList, fields);
                Pack_ID = packID;
                Pack_Num = num;
                // The index is saved inside the entry so UnPack can restore Pack_Num on the
                // rebuilt object.
                fields["Pack_Num"] = num;


                return name +"#"+ num;

            }
        }

        /// <summary>
        /// The root is the entry at index 0; a null or empty list, or a null first entry, yields
        /// null.
        /// </summary>
        public static RandomWanderingBehaviour UnPackObject(List<Dictionary<string,object>> packList)
        {
            if(packList != null)
            if(packList.Count > 0)
            if(packList[0] != null)
            {
                // Holds the objects already rebuilt, by local index, so that repeated references
                // resolve to one instance.
                Dictionary<Int32, object> unPacked = new Dictionary<Int32, object>();

                return (RandomWanderingBehaviour) UnPack(packList, 0, unPacked);
            }
            return null;
        }            

        public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<Int32, object> objList)
        {
            // IDs with any bit set above the low 32 are treated as static IDs and looked up in
            // ClassCreator.StaticObjects; e.g. 1L << 32 goes there, while 5 is read as list index
            // 5.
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
                // An index seen before returns the same instance, which keeps shared references
                // and cycles intact.
                if(objList.TryGetValue(LocalID, out resObj))
                {
                    return resObj;
                }
                else if(LocalID < packList.Count)
                {
                    Dictionary<string, object> fields = packList[LocalID];

                    RandomWanderingBehaviour newObj = new RandomWanderingBehaviour();
                    // Registered before its fields are read, so a field pointing back to this
                    // index resolves to this object instead of building another.
                    objList[LocalID] = newObj;

                    if(fields.TryGetValue("Pack_Num", out resObj))
                        newObj.Pack_Num = System.Convert.ToInt32(resObj);


                    return newObj;
                }
            }
            // Reached for a static ID that is not registered, or for a local index at or past the
            // end of the pack list.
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
            bw.Write("RandomWanderingBehaviour");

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
        /// Writes the type name followed by a field count of zero, so no field records follow.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("RandomWanderingBehaviour");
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

        public static RandomWanderingBehaviour DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Returns an instance from the parameterless constructor, so it fires the creation hook
        /// and subscribes to rounds like any new behaviour.
        /// </summary>
        public static RandomWanderingBehaviour DeserializeObject(GBufferReader br)
        {
            RandomWanderingBehaviour res = new RandomWanderingBehaviour();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Reads a field count, then that many field records. Any exception stops the loop, is
        /// logged through Error.AddError and makes the result false; fields read before it stay
        /// applied.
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
            // Each record begins with a hash ID, a field name and the offset at which the next
            // record starts.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int backOffset = br.ReadInt32();
            // Tries the hash ID first and falls back to the name, logging the miss in between, so
            // a field can still load when only one of the two keys matches.
            if(ReadField.ContainsKey(hashID))
            {                
                ReadField[hashID](br, this);
            }
            else
            {
                Error.AddError($"DeserializeBinVersionSafe: HashID RandomWanderingBehaviour.{hashName} not found. Try load by hashName...");
                if(ReadField.ContainsKey(hashName))
                {                
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError($"DeserializeBinVersionSafe: HashName RandomWanderingBehaviour.{hashName} not found. Goto next field.");
                    // With no reader for either key, seeking to the stored offset skips the
                    // unknown field's bytes and the next record is read from its start.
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

        public static RandomWanderingBehaviour DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static RandomWanderingBehaviour DeserializeObjectVersionSafe(GBufferReader br)
        {
            RandomWanderingBehaviour res = new RandomWanderingBehaviour();
            res.DeserializeBinVersionSafe(br);
            return res;
        }


        /// <summary>
        /// Counts one progress step for the opening item and one for the closing item that Save
        /// writes.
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
                // The hash code is cast to uint before formatting, so a negative code such as -1
                // becomes 4294967295 and the string has no minus sign.
                Save(fs, "RandomWanderingBehaviour", "5B683C973A083527" , ((uint)GetHashCode()).ToString(), "");
                res = fs.ToArray();
            }
            // The save is built fully in memory and written in one call after all items have been
            // produced.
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
                // Unlike Save, this passes the file name to the saver and leaves key at its empty
                // default.
                Save(fs, "RandomWanderingBehaviour", "5B683C973A083527" , ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// An empty objID writes a bare opening item without type or class details; in both cases
        /// the closing item repeats the name and objID.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5B683C973A083527" , FieldID = objID, KeyValue = key, Hash = objHash });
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
            // Consumes items up to and including the first closing item, or to the end of the
            // file, so a reader shared with an enclosing object resumes after this block.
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
                    // The finally block frees RootObject on every way out of the try, including
                    // the early return and a rethrown exception.
                    ReadItem ri = sr.RootObject.ReadObject("RandomWanderingBehaviour");
                    try
                    {
                        // Only an object that was found and has at least one field is passed on;
                        // otherwise the call returns without changes.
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
                    // Same lookup, field check and freeing as LoadMod, dispatching to
                    // InitMod(ReadItem) instead.
                    ReadItem ri = sr.RootObject.ReadObject("RandomWanderingBehaviour");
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
            // An empty tag falls back to the class name, matching the default Deserialize uses, so
            // output written with either default reads back.
            if(tag_name == "")
            {
                tag_name = "RandomWanderingBehaviour";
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
                tag_name = "RandomWanderingBehaviour";
            }
            if(sw == null)
            {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);            
            // The class ID is the only field written; Deserialize compares it before applying
            // anything.
            sw.WriteField("ClassID", 6586581075240695079L);            
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the data has no root or the tagged object is missing or has no fields.
        /// A found object whose ClassID differs still yields a new blank instance, just without
        /// Deserialize(ReadItem) applied.
        /// </summary>
        public static RandomWanderingBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if(tag_name == "")
            {
                tag_name = "RandomWanderingBehaviour";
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
                            RandomWanderingBehaviour res = new RandomWanderingBehaviour();
                            long ClassID = ri.ReadInt64("ClassID");
                            if(ClassID == 6586581075240695079L)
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
        /// Only a static load whose data has StaticObjectID records the ID. Zero is stored but not
        /// registered, and an ID already in ClassCreator.AllStaticObjects keeps its earlier object.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if(sr != null)
            {
                if(sr.Exists("StaticObjectID"))
                if(isStatic)
                {
                    RandomWanderingBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
                    if(RandomWanderingBehaviour_ObjectID != 0)
                    {
                        if(!ClassCreator.AllStaticObjects.ContainsKey(RandomWanderingBehaviour_ObjectID))
                        {
                            ClassCreator.AllStaticObjects[RandomWanderingBehaviour_ObjectID] = this;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Signature of the readers held in ReadField: each reads one field from the buffer into
        /// the given object.
        /// </summary>
        private delegate void DReadRandomWanderingBehaviourField(GBufferReader br, RandomWanderingBehaviour obj);
    };
}
