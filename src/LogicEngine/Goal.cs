/*
 * Holds one goal's link to a GoalType, its progress State and a CurrentValue counter, and moves
 * that data through several formats: a pack list of dictionaries, a plain binary stream, a
 * version-tolerant binary stream that tags each field, a FileStringSaver/FileStringLoader item
 * stream, and a GStringWriter/GStringReader text tree with mod patching. The binary, item-stream
 * and text writers store Type as a reference to a static object registered in ClassCreator, as a
 * reference to an instance already written in the same pass, or as the nested object itself, so a
 * GoalType shared by several goals is written once. Each reader follows its writer's field order
 * and markers, so the two sides must change together. State changes go through a property that
 * fires OnStateChanged, and once Init has run, each CanComplete value publishes a
 * QuestCanCompleteMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using UniRx;

namespace LogicEngine
{
    /// <summary>
    /// A goal whose completion is gated by CanComplete; subclasses hook in through the virtual
    /// Subscribe, Unsubscribe and CheckCanComplete members.
    /// </summary>
    public class Goal : IPackable, IClonable
    {
        /// <summary>
        /// Sets State through the property, so OnStateChanged would fire, but no handler can be
        /// attached yet. This constructor neither runs Init nor sets hashID, so HashID assigns its
        /// value lazily on first use.
        /// </summary>
        public Goal(GoalType goalType)
        {
            Type = goalType;
            State = eGoalState.Started;
        }

        /// <summary>
        /// Process-wide hook that the parameterless constructor calls after the message
        /// subscription is set up; it is not called by the other constructors.
        /// </summary>
        public static Action<Goal> OnObjectCreated = null;

        /// <summary>
        /// Reactive backing store for CanComplete, so observers such as the one Init adds react to
        /// each change.
        /// </summary>
        public readonly ReactiveProperty<bool> CanCompleteReactive = new ReactiveProperty<bool>();

        public bool CanComplete
        {
            get => CanCompleteReactive.Value;
            set => CanCompleteReactive.Value = value;
        }

        /// <summary>
        /// Base check only reads the flag; an override can add conditions and CompleteGoal will
        /// respect them.
        /// </summary>
        public virtual bool CheckCanComplete()
        {
            return CanComplete;
        }

        /// <summary>
        /// Completion is silently skipped when the check fails. On success the state change fires
        /// OnStateChanged before Unsubscribe runs, so handlers see the goal still subscribed.
        /// </summary>
        public virtual void CompleteGoal()
        {
            if (CheckCanComplete())
            {
                State = eGoalState.Completed;
                Unsubscribe();
            }
        }

        /// <summary>
        /// Empty in the base class; overrides attach whatever listeners drive CanComplete, and
        /// CompleteGoal calls Unsubscribe to detach them.
        /// </summary>
        public virtual void Subscribe()
        {
        }

        public virtual void Unsubscribe()
        {
        }

        public virtual string EditorObjectName { get; set; }

        /// <summary>
        /// Non-zero only after Deserialize has read a StaticObjectID with isStatic set; Pack uses
        /// it to emit a reference instead of the goal's fields.
        /// </summary>
        public virtual long Static_ObjectID
        {
            get
            {
                return Goal_ObjectID;
            }
        }

        /// <summary>
        /// Pack_Num and Pack_ID remember the slot this goal got in the most recent pack pass, so a
        /// second visit in the same pass emits a reference instead of a duplicate entry.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        public Goal PrototypeObject;

        public long Goal_ObjectID;

        /// <summary>
        /// Maps field tags from the version-safe format to reader delegates; it is shared by all
        /// Goal instances and filled once by the static constructor.
        /// </summary>
        private static Dictionary<string, DReadGoalField> ReadField = new Dictionary<string, DReadGoalField>();

        static Goal()
        {
            // Each reader is registered under both of its tags, so DeserializeFieldVersionSafe
            // finds it by whichever tag it tries.
            ReadField[Utils.GetHash("Type", "GoalType")] = ReadField[Utils.GetHash(6779637976549892282L, 9085480397218846712L)] = (br, obj) =>
            {
                int hash = 0;
                hash = br.ReadInt32();
                // Marker -1 means no Type was written and -2 means a static id follows; any other
                // value is the HashID of an instance that is either already read or follows in
                // full.
                if (hash == -1)
                    obj.Type = null;
                else
                if (hash == -2)
                {
                    // A static id that is zero or not registered leaves Type null instead of
                    // failing.
                    long staticId = br.ReadInt64();
                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                        obj.Type = (GoalType)ClassCreator.StaticObjects[staticId];
                    else
                        obj.Type = null;
                }
                else
                    if (br.ContainReadObject(hash))
                    obj.Type = (GoalType)br.GetReadObject(hash);
                else
                {
                    // The nested object begins with its type name, which ClassCreator.Create uses
                    // to build the instance; if it does not produce a GoalType, nothing further is
                    // read for it.
                    obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                    if (obj.Type != null)
                    {
                        // The instance is registered under its hash before its body is read, so
                        // references back to it from inside that body resolve to the same object.
                        br.AddToReadObject(hash, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                }
            };

            // State travels as its integer enum value.
            ReadField[Utils.GetHash("State", "eGoalState")] = ReadField[Utils.GetHash(3977639655792590315L, 6211424945172789555L)] = (br, obj) =>
            {
                obj.State = (eGoalState)br.ReadInt32();
            };

            ReadField[Utils.GetHash("CurrentValue", "int")] = ReadField[Utils.GetHash(3320871798127540075L, 1L)] = (br, obj) =>
            {
                obj.CurrentValue = br.ReadInt32();
            };
        }

        /// <summary>
        /// The setter fires OnStateChanged with the old and new values on every assignment, even
        /// when the value does not change, so each deserializer, CopyFrom and Clear notify
        /// listeners.
        /// </summary>
        public eGoalState State
        {
            get => f_State;
            set
            {
                eGoalState old = f_State;
                f_State = value;
                // Copying the delegate into a local would guard against a handler being removed on
                // another thread between the check and the call; here the field is read twice.
                if (OnStateChanged != null)
                    OnStateChanged(this, old, value);
            }
        }

        public GoalType Type;
        private eGoalState f_State;
        /// <summary>
        /// Per-instance callback that receives the goal, the previous state and the new state.
        /// </summary>
        public DCBAction<Goal, eGoalState, eGoalState> OnStateChanged;
        public int CurrentValue;


        private int hashID = 0;
        private delegate void DReadGoalField(GBufferReader br, Goal obj);

        /// <summary>
        /// Identity used by the binary writers to spot a Type instance they have already written;
        /// it is unrelated to GetHashCode, which the item-stream and text writers use.
        /// </summary>
        public int HashID
        {
            get
            {
                // Zero means not yet assigned; Interlocked.Exchange stores a fresh
                // ClassCreator.NewHash for instances built by the constructors that skip it.
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        /// <summary>
        /// Called by the parameterless constructor and at the end of Deserialize(ReadItem); only
        /// after it has run does a CanComplete value publish a QuestCanCompleteMessage.
        /// </summary>
        private void Init()
        {
            CanCompleteReactive.Subscribe(b =>
            {
                MessageHub.Publish(new QuestCanCompleteMessage(this));
            });
        }

        /// <summary>
        /// Assigns the hash eagerly, wires the CanComplete message, then reports the new object
        /// through OnObjectCreated; every deserializer that builds a Goal uses this constructor.
        /// </summary>
        public Goal()
        {
            hashID = ClassCreator.NewHash;
            Init();
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~Goal()
        {

        }

        /// <summary>
        /// Shallow copy: Type is shared, not cloned, and State is assigned through the property, so
        /// this goal's OnStateChanged fires. A null source leaves the goal unchanged.
        /// </summary>
        public void CopyFrom(Goal obj)
        {
            if (obj == null)
                return;
            Type = obj.Type;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
        }

        /// <summary>
        /// Copy constructor used by Clone and CloneObject. It does not run Init or OnObjectCreated
        /// and does not copy handlers or the pack bookkeeping.
        /// </summary>
        public Goal(Goal obj)
        {
            if (obj == null)
                return;
            if (obj.Type != null)
            {
                // A registered static GoalType is shared by reference; any other Type is
                // duplicated through GoalType's copy constructor, so the clone can change it
                // without touching the source.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                    Type = obj.Type;
                else
                    Type = new GoalType(obj.Type);
            }
            else
                Type = null;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
        }

        /// <summary>
        /// Returns the goal to the defaults that Pack and Save leave out, Started and zero; Type is
        /// cleared in place, not dropped, so a shared Type is cleared for every goal holding it.
        /// </summary>
        public virtual void Clear()
        {
            Type?.Clear();
            State = eGoalState.Started;
            CurrentValue = 0;
        }

        /// <summary>
        /// Clone and CloneObject both build a new Goal through the copy constructor; CloneObject
        /// only returns it as object.
        /// </summary>
        public Goal Clone()
        {
            return new Goal(this);
        }

        public object CloneObject()
        {
            return new Goal(this);
        }

        /// <summary>
        /// Uses the current time's ticks as the pass id, so Pack_ID values left from an earlier
        /// pass will not match and each object is packed afresh.
        /// </summary>
        public virtual List<Dictionary<string, object>> PackObject()
        {
            var list = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(list, packID);
            return list;
        }       

        /// <summary>
        /// Returns a reference string of the form type name, '#', number; the number is either a
        /// static id or the pack number of this goal's dictionary in packList.
        /// </summary>
        public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string type = GetType().Name;
            // A registered static goal gets no dictionary at all, only a reference built from its
            // static id.
            if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return type + "#" + Static_ObjectID;
            // Already packed in this pass: returns the same reference again, so a goal reachable
            // twice is stored once.
            if (Pack_ID == packID)
                return type + "#" + Pack_Num;
            var dict = new Dictionary<string, object>();
            // The dictionary is added and Pack_ID set before Type is packed, so a cycle that leads
            // back to this goal hits the previous check instead of looping.
            int packNum = Global.AddItem(packList, dict);
            Pack_ID = packID;
            Pack_Num = packNum;
            dict["Pack_Num"] = packNum;
          
            // Type.Pack returns the reference string for the nested object, which
            // ClassCreator.UnPack later resolves.
            if (Type != null)
                dict["Type"] = Type.Pack(packList, packID);
            // Default values are left out of the dictionary; UnPack restores them by leaving
            // Started and zero in place when a key is missing.
            if (State != eGoalState.Started)
                dict["State"] = State;
            if (CurrentValue != 0)
                dict["CurrentValue"] = CurrentValue;
            return type + "#" + packNum;
        }

        /// <summary>
        /// Reads the entry at index 0 as the root goal; objList gathers every object rebuilt during
        /// this call so repeated references resolve to one instance.
        /// </summary>
        public static Goal UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (Goal)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Ids with any of the upper 32 bits set are looked up as static object ids; smaller ids
        /// are pack numbers. For example an id of 3 gives packNum 3, while 1 shifted left by 32
        /// goes to the static lookup.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An unregistered static id falls through to the final return and yields null.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                // The upper half is zero here, so the cast keeps the whole value.
                int packNum = (int)id;
                object o;
                // A pack number seen earlier in this call returns the same object, which keeps
                // shared and cyclic references intact.
                if (objList.TryGetValue(packNum, out o))
                    return o;
                if (packNum < packList.Count)
                {
                    var dict = packList[packNum];
                    Goal goal = new Goal();
                    // Registered before its fields are read, so a nested Type that refers back to
                    // this goal gets this instance.
                    objList[packNum] = goal;
                    if(dict.TryGetValue("Pack_Num", out o))
                        goal.Pack_Num = Convert.ToInt32(o);
                    if (dict.TryGetValue("Type", out o))
                        goal.Type = (GoalType)ClassCreator.UnPack(o, packList, objList);
                    // The stored value is turned into a string and parsed by name; a value that
                    // does not parse leaves enumVal at Started.
                    if (dict.TryGetValue("State", out o))
                    {
                        eGoalState enumVal = eGoalState.Started;
                        if (dict.TryGetValue("State", out o))
                            Enum.TryParse<eGoalState>(Convert.ToString(o), out enumVal);
                        goal.State = enumVal;
                    }                    
                    if (dict.TryGetValue("CurrentValue", out o))
                        goal.CurrentValue = Convert.ToInt32(o);
                    return goal;
                }
            }
            // Reached for an unknown static id or a pack number at or beyond the end of packList.
            return null;
        }

        public virtual void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public virtual void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// The writer is disposed by the using block after ToArray has copied its contents out.
        /// </summary>
        public virtual byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public virtual byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout: the type name, the Type marker or hash (with the nested object on its first
        /// appearance), then State and CurrentValue as Int32s; DeserializeBin reads everything
        /// after the name, in the same order.
        /// </summary>
        public virtual void SerializeBin(GBufferWriter bw)
        {
            bw.Write("Goal");
            // -1 and -2 are the markers DeserializeBin checks before treating the value as a
            // HashID.
            if (Type == null)
                bw.Write(-1);
            else
            if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                int hash = Type.HashID;
                bw.Write(hash);
                // The writer remembers hashes it has already written in this stream, so a GoalType
                // shared by several goals has its body written once and later goals write only its
                // hash.
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    // The nested Type is written in its plain form here, and DeserializeBin
                    // reads it back through DeserializeBin.
                    Type.SerializeBin(bw);
                }
            }
            // These two fields have no tags, so the plain format can only be read back by code
            // with this exact field order.
            bw.Write((int)State);
            bw.Write(CurrentValue);
        }

        public virtual void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public virtual void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public virtual byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public virtual byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Layout: the type name, a field count, then per field two tag strings, an Int32 end
        /// offset and the payload; the reader uses the offset to skip fields it does not know.
        /// </summary>
        public virtual void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Goal");
            // Field count read by DeserializeBinVersionSafe; it must match the number of field
            // blocks written below.
            bw.Write(3);

            // Type
            bw.Write(Utils.GetHash(6779637976549892282L, 9085480397218846712L));
            bw.Write(Utils.GetHash("Type", "GoalType"));
            // Reserves four bytes for the end offset: the current position is written as a
            // placeholder and patched once the payload length is known.
            int dPosPos = bw.Position;
            bw.Write(dPosPos);
            if (Type == null)
                bw.Write(-1);
            else
            if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                int hash = Type.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Type.SerializeBinVersionSafe(bw);
                }
            }

            // Back-patch: jumps to the placeholder, writes the position just past this field's
            // payload, then returns to the end to continue. The same three steps close the State
            // and CurrentValue blocks.
            int dPos = bw.Position;
            bw.Position = dPosPos;
            bw.Write(dPos);
            bw.Position = dPos;

            // State
            bw.Write(Utils.GetHash(3977639655792590315L, 6211424945172789555L));
            bw.Write(Utils.GetHash("State", "eGoalState"));
            dPosPos = bw.Position;
            bw.Write(dPosPos);
            bw.Write((int)State);

            dPos = bw.Position;
            bw.Position = dPosPos;
            bw.Write(dPos);
            bw.Position = dPos;

            // CurrentValue
            bw.Write(Utils.GetHash(3320871798127540075L, 1L));
            bw.Write(Utils.GetHash("CurrentValue", "int"));
            dPosPos = bw.Position;
            bw.Write(dPosPos);
            bw.Write(CurrentValue);

            dPos = bw.Position;
            bw.Position = dPosPos;
            bw.Write(dPos);
            bw.Position = dPos;

        }

        /// <summary>
        /// A missing file is ignored and the goal keeps its current values.
        /// </summary>
        public virtual void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        public virtual void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public virtual void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
                DeserializeBin(br);
        }

        public virtual void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBin(br);
        }

        /// <summary>
        /// Mirrors SerializeBin after the type name: Type marker or hash, then State, then
        /// CurrentValue. The caller or ClassCreator.Create is expected to have read the name
        /// already.
        /// </summary>
        public virtual void DeserializeBin(GBufferReader br)
        {
            int hash = 0;
            hash = br.ReadInt32();
            if (hash == -1)
                Type = null;
            else
            if (hash == -2)
            {
                long staticId = br.ReadInt64();
                if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Type = (GoalType)ClassCreator.StaticObjects[staticId];
                else
                    Type = null;
            }
            else
                if (br.ContainReadObject(hash))
                Type = (GoalType)br.GetReadObject(hash);
            else
            {
                // First appearance of this hash in the stream: the nested type name follows, then
                // its body.
                Type = ClassCreator.Create(br.ReadString()) as GoalType;
                if (Type != null)
                {
                    // Registered before reading the body so back references inside it resolve to
                    // this instance.
                    br.AddToReadObject(hash, Type);
                    Type.DeserializeBin(br);
                }
            }
            // The enum is cast from the raw Int32 without range checking.
            State = (eGoalState)br.ReadInt32();
            CurrentValue = br.ReadInt32();
        }

        public static Goal DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
                return DeserializeObject(br);
        }

        /// <summary>
        /// Builds the goal with the parameterless constructor, so Init and OnObjectCreated run
        /// before any field is read.
        /// </summary>
        public static Goal DeserializeObject(GBufferReader br)
        {
            Goal obj = new Goal();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count and then each tagged field; any exception stops the loop, is
        /// logged through Error.AddError and makes the method return false, leaving fields read so
        /// far in place.
        /// </summary>
        public virtual bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                // The count comes from the stream, so a different number of fields than this class
                // knows is handled by the per-field lookup below.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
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
        /// Reads both tags and the end offset, then tries a reader under the first tag, falls back
        /// to the second, and if neither is registered jumps to the end offset so the next field
        /// starts at the right place.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashName = br.ReadString();
            string hashID = br.ReadString();
            int dPos = br.ReadInt32();

            // A matching reader consumes the payload itself; dPos is not applied in this branch,
            // so the reader must consume exactly what the writer wrote.
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Goal." + hashID + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashID))
                {
                    ReadField[hashID](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Goal." + hashID + " not found. Goto next field.");
                    // Skips an unknown field by moving straight to the offset the writer
                    // back-patched.
                    br.Position = dPos;
                }
            }

        }

        public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public virtual void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        public virtual void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
                DeserializeBinVersionSafe(br);
        }

        public virtual void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBinVersionSafe(br);
        }

        public static Goal DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
                return DeserializeObjectVersionSafe(br);
        }

        public static Goal DeserializeObjectVersionSafe(GBufferReader br)
        {
            Goal obj = new Goal();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds to the progress total the items Save will write: one for the opening item, one for
        /// each non-default field, one for the end item, and the nested Type's own items when it is
        /// written in full.
        /// </summary>
        public virtual void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Type != null)
            {
                // Follows the same branches as Save: a static Type or one already counted adds a
                // single reference item, an unseen one recurses once, tracked by GetHashCode in
                // ObjSet.
                if (Type.GoalType_ObjectID != 0)
                    pc.IncMax();
                else
                if (!pc.ObjSet.Contains(Type.GetHashCode()))
                {
                    pc.ObjSet.Add(Type.GetHashCode());
                    Type.CalcMaxSize(pc);
                }
                else
                    pc.IncMax();
            }
            if (State != eGoalState.Started)
                pc.IncMax();
            if (CurrentValue != 0)
                pc.IncMax();
            // Counts the closing item that Save writes last.
            pc.MaxValue++;
        }

        /// <summary>
        /// The total is computed before writing so the saver can report progress against it; the
        /// items are built in memory and written to the file in one step.
        /// </summary>
        public virtual void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] buf = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "Goal", "33F698AFEE057236", ((uint)GetHashCode()).ToString());
                buf = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buf);
        }

        /// <summary>
        /// Same item stream as Save, but the saver is built with the file name and writes the file
        /// itself.
        /// </summary>
        public virtual void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Goal", "33F698AFEE057236", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, one item per Type and per non-default field, and a closing
        /// 'E' item; objID identifies the slot this object fills in its parent, and Load matches
        /// the FieldID values written here.
        /// </summary>
        public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID writes an opening item without class and field ids.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "33F698AFEE057236", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Type != null)
            {
                // A static Type is written as a 'P' item carrying its static id; Load looks it up
                // in ClassCreator.StaticObjects.
                if (Type.GoalType_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA", StaticID = Type.GoalType_ObjectID.ToString() });
                else
                if (!fs.ObjSet.Contains(Type.GetHashCode()))
                {
                    // The hash is recorded before the nested object is saved, so any later goal
                    // sharing this Type writes only a 'P' item with its hash.
                    fs.ObjSet.Add(Type.GetHashCode());
                    Type.Save(fs, "Type", "5E161CD1D20120BA", ((uint)Type.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA" });

            }
            // State and CurrentValue are only written when they differ from Started and zero, and
            // Load leaves the current values alone when they are missing.
            if (State != eGoalState.Started)
                fs.Write(new FSItem('P') { Name = "State", FieldID = "37336A3148063DEB", FieldType = "Enum", ClassID = "56336A13FE063933", Value = State.ToString() });
            if (CurrentValue != 0)
                fs.Write(new FSItem('P') { Name = "CurrentValue", FieldType = "Int", FieldID = "2E161B4E4001376B", Value = CurrentValue.ToString() });
            // Closing item that tells Load where this object's fields end.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

        }

        /// <summary>
        /// A missing file leaves the goal as it is; the loader takes the file's bytes and the
        /// optional progress tracker.
        /// </summary>
        public virtual void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                    Load(fs);
            }
        }

        public virtual void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                    Load(fs);
            }
        }

        /// <summary>
        /// Reads items until the closing 'E' item or the end of the stream and dispatches on
        /// FieldID; items with an unknown FieldID are skipped one at a time.
        /// </summary>
        public virtual void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // An 'E' item ends this object, including the closing item of the outer object in
                // a nested load.
                if (item.Mode == 'E')
                    break;
                // Each case checks that the field and class types match what Save writes; on a
                // mismatch it reads ahead to that field's own closing item so its contents are not
                // taken as this goal's fields.
                switch (item.FieldID)
                {
                    case "5E161CD1D20120BA":
                        {
                            FSItem item1 = item;
                            // Only a Class item with the GoalType class id is loaded as Type;
                            // other shapes for this field are skipped below.
                            if (item.FieldType == "Class" && item.ClassID == "7E161C48CA0117F8")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "5E161CD1D20120BA")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                GoalType t = null;
                                // A static id of "0", empty or unparsable leaves staticID at zero,
                                // so the hash branch is tried next.
                                if (!string.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
                                    long.TryParse(item1.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    t = (GoalType)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
                                        uint.TryParse(item1.Hash, out hash);
                                    // A 'P' item with a known hash reuses the GoalType already
                                    // loaded; a 'P' item whose hash is not known leaves t null,
                                    // and Type becomes null.
                                    if (hash != 0 && sr.Exists(hash))
                                        t = (GoalType)sr.Objects[hash];
                                    else
                                    if (item1.Mode != 'P')
                                    {
                                        // An 'O' item starts a nested GoalType; its fields follow
                                        // in the stream and are read by t.Load up to its closing
                                        // item.
                                        t = new GoalType();
                                        // Registered under its hash before loading so later
                                        // references in the same file resolve to this instance.
                                        if (hash != 0)
                                            sr.Objects[hash] = t;
                                        t.Load(sr);
                                    }
                                }
                                // Assigned on every path through this branch, so an unresolved
                                // reference clears any earlier Type.
                                Type = t;
                                break;
                            }
                            else
                            if (item1.Mode == 'E' && item1.FieldID == "5E161CD1D20120BA")
                                break;
                            // Mismatched Type item: consumes items up to this field's closing item
                            // or the end of the stream.
                            do
                            {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && item1.FieldID == "5E161CD1D20120BA")
                                    break;
                            } while (!sr.EndFile);
                            break;
                        }
                    case "37336A3148063DEB":
                        {
                            FSItem item1 = item;
                            if (item.FieldType == "Enum" && item.ClassID == "56336A13FE063933")
                            {
                                if (item1.Mode == 'E' && item1.FieldID == "37336A3148063DEB")
                                    break;
                                // A missing or unparsable value sets State to Started rather than
                                // keeping the current state.
                                eGoalState value = eGoalState.Started;
                                if (!string.IsNullOrEmpty(item1.Value))
                                    Enum.TryParse<eGoalState>(item1.Value, out value);
                                State = value;
                                break;
                            }
                            else
                            if (item1.Mode == 'E' && item1.FieldID == "37336A3148063DEB")
                                break;
                            do
                            {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && item1.FieldID == "37336A3148063DEB")
                                    break;
                            } while (!sr.EndFile);
                            break;
                        }
                    case "2E161B4E4001376B":
                        {
                            FSItem item1 = item;
                            // Any item with FieldType Int is read as CurrentValue unless it is
                            // this field's closing item.
                            if (item.FieldType == "Int")
                            {
                                // Same closing-item test as the other fields, written in its
                                // negated form.
                                if (item1.Mode != 'E' || item1.FieldID != "2E161B4E4001376B")
                                    CurrentValue = item1.AsInt();
                            }
                            else
                            if (item1.Mode != 'E' || item1.FieldID != "2E161B4E4001376B")
                            {
                                // Skips a mismatched CurrentValue item by reading until its
                                // closing item or the end of the stream.
                                while (item1.Mode != 'E' || item1.FieldID != "2E161B4E4001376B")
                                {
                                    item1 = sr.Read();
                                    if (item1.Mode == 'E' && item1.FieldID == "2E161B4E4001376B")
                                        break;
                                    if (sr.EndFile)
                                        break;
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Applies a text patch found under a root "Goal" object; an absent or empty object changes
        /// nothing, and the reader's root is freed in every case.
        /// </summary>
        public virtual void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sr1 = sr.RootObject.ReadObject("Goal");

                    try
                    {
                        if (sr1 != null && sr1.Fields != null && sr1.Fields.Count > 0)
                        {
                            LoadMod(sr1);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Runs whether or not patching threw, so the root tree is released.
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Patches only the fields the patch names and leaves the rest untouched, unlike
        /// Deserialize, which resets Type and State.
        /// </summary>
        public virtual void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long valueID = 0;
            ReadItem item = null;
            string value = "";
            if (sr.Exists("Type"))
            {
                item = sr.ReadObject("Type");
                if (item != null)
                {
                    // A ValueID swaps in a static GoalType from AllStaticObjects; without one the
                    // existing Type is patched in place, and nothing happens when Type is null.
                    if (item.Exists("ValueID"))
                    {
                        valueID = item.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                            Type = (GoalType)ClassCreator.AllStaticObjects[valueID];
                    }
                    else
                        Type?.LoadMod(item);
                }
            }
            if (sr.Exists("State"))
            {
                eGoalState enumVal = eGoalState.Started;
                value = sr.ReadString("State");
                if (!string.IsNullOrEmpty(value))
                    Enum.TryParse<eGoalState>(value, out enumVal);
                State = enumVal;
            }
            if (sr.Exists("CurrentValue"))
                CurrentValue = sr.ReadInt32("CurrentValue");
        }
        /// <summary>
        /// Same wrapper as LoadMod(string), but runs the reduced InitMod(ReadItem).
        /// </summary>
        public virtual void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sr1 = sr.RootObject.ReadObject("Goal");

                    try
                    {
                        if (sr1 != null && sr1.Fields != null && sr1.Fields.Count > 0)
                        {
                            InitMod(sr1);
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
        /// Only resolves Type to a static GoalType by ValueID; State and CurrentValue are not
        /// touched, and a missing or unregistered id leaves Type as it was.
        /// </summary>
        public virtual void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long valueID = 0;
            ReadItem item = null;
            if (sr.Exists("Type"))
            {
                item = sr.ReadObject("Type");
                if (item != null && item.Exists("ValueID"))
                {
                    valueID = item.ReadInt64("ValueID");
                    if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        Type = (GoalType)ClassCreator.AllStaticObjects[valueID];
                }            }
        }
        /// <summary>
        /// An empty tag name falls back to "Goal", the name Deserialize and LoadMod look for by
        /// default.
        /// </summary>
        public virtual string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "Goal";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the ClassID check value, Type as a static id or as a hash plus the nested object
        /// on its first appearance, State when not Started, and CurrentValue always.
        /// </summary>
        public virtual void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "Goal";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);

            // Deserialize(string) compares this value and skips field reading when it differs.
            sw.WriteField("ClassID", unchecked((long)3744348021585179190));

            if (Type != null)
            {
                // A static Type is written only as "Type.ObjectID", which Deserialize resolves
                // through ClassCreator.StaticObjects.
                if (Type.GoalType_ObjectID != 0)
                    sw.WriteField("Type.ObjectID", Type.GoalType_ObjectID);
                else
                {
                    // The hash is always written so Deserialize can find an instance already read;
                    // the nested object follows only the first time, and its hash is added to
                    // ObjSet after it is written.
                    sw.WriteField("Type.Hash", Type.GetHashCode());
                    if (!sw.ObjSet.Contains(Type.GetHashCode()))
                    {
                        Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(Type.GetHashCode());
                    }
                }
            }
            if (State != eGoalState.Started)
                sw.WriteField("State", State.ToString());
            // Always written, including zero, unlike State.
            sw.WriteField("CurrentValue", CurrentValue);

            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the tag is missing or empty; when the ClassID does not match it
        /// returns a new default Goal without reading any fields.
        /// </summary>
        public static Goal Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "Goal";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem sr1 = sr.RootObject.ReadObject(tag_name);

                    try
                    {
                        if (sr1 != null && sr1.Fields != null && sr1.Fields.Count > 0)
                        {
                            Goal obj = new Goal();
                            // The same check value Serialize writes, guarding against reading
                            // another class's object under the same tag.
                            if (sr1.ReadInt64("ClassID") == unchecked((long)3744348021585179190))
                                obj.Deserialize(sr1, isStatic);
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
        /// Resets Type, then fills every field from the tree; a missing State or CurrentValue takes
        /// the reader's default, not the goal's current value.
        /// </summary>
        public virtual void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Cleared first so a missing or unresolved Type leaves null instead of an earlier
            // value.
            Type = null;
            if (sr != null)
            {
                int hash = 0; long staticId = 0;
                string value = "";
                // With isStatic set, the goal registers itself in AllStaticObjects under its id
                // unless that id is already taken, which lets later lookups by ValueID find it.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    Goal_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (Goal_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Goal_ObjectID))
                        ClassCreator.AllStaticObjects[Goal_ObjectID] = this;
                }
                // An unregistered static id leaves Type null.
                if (sr.Exists("Type.ObjectID"))
                {
                    staticId = sr.ReadInt64("Type.ObjectID");
                    if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                        Type = (GoalType)ClassCreator.StaticObjects[staticId];
                }
                else
                if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    // A hash already seen in this reader returns the shared GoalType; otherwise a
                    // new one is read from the nested "Type" object.
                    hash = sr.ReadInt32("Type.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        Type = (GoalType)sr.StringReader.Objects[hash];
                    else
                    {
                        // A new GoalType is created and deserialized even when no nested "Type"
                        // object exists, in which case it receives whatever Deserialize gives for
                        // a missing item.
                        Type = new GoalType();
                        ReadItem item = sr.ReadObject("Type");
                        Type.Deserialize(item, isStatic);
                        // Registered after its body is read, so later goals with the same hash
                        // share it.
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Type;
                    }
                }
                // A missing or unparsable State sets Started.
                eGoalState enumVal = eGoalState.Started;
                value = sr.ReadString("State");
                if (!string.IsNullOrEmpty(value))
                    Enum.TryParse<eGoalState>(value, out enumVal);
                State = enumVal;
                CurrentValue = sr.ReadInt32("CurrentValue");
            }
            // Runs at the end whether or not sr was null, adding the CanComplete message
            // subscription for this goal.
            Init();
        }
    }
}
