/*
 * Persists and copies a WinEncounterGoal, whose state is the goal type, the goal state, the
 * running count in CurrentValue, and the Entity, Family and DeathType that choose which defeats
 * count. It writes and reads that state in several forms: a plain binary stream, a binary stream
 * with per-field tags and end offsets that tolerates unknown fields, a list of dictionaries, an
 * item stream for FileStringSaver and FileStringLoader, and a named-field string format. Mod
 * loading patches fields in place. In every form a child reference is either a registered static
 * object ID or an identity whose full body is written once per run and referred to afterwards, so
 * shared children stay shared after reading. Instances built by the parameterless constructor are
 * reported to OnObjectCreated, but they do not subscribe to encounter events the way the GoalType
 * constructor does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
    public partial class WinEncounterGoal : Goal, IPackable, IClonable
    {
        /// <summary>
        /// Hook raised by the parameterless constructor. Every instance made by UnPack,
        /// DeserializeObject, DeserializeObjectVersionSafe or the static Deserialize therefore
        /// reaches it. The copy constructor does not chain to the parameterless one, so clones are
        /// never reported here.
        /// </summary>
        public static System.Action<WinEncounterGoal> OnObjectCreated;
        /// <summary>
        /// Index this object got in the pack list the last time Pack added it. While Pack_ID still
        /// equals the current run's ID, further references to this object are packed as
        /// "WinEncounterGoal#" plus this number instead of a second dictionary.
        /// </summary>
        public int Pack_Num = 0;
        /// <summary>
        /// ID of the pack run that last packed this object. Pack compares it with the run ID it is
        /// given to tell a repeat visit in the same run from a new run; PackObject makes a fresh ID
        /// from the clock on each call.
        /// </summary>
        public long Pack_ID = 0;

        /// <summary>
        /// Nonzero only when this object is a registered static object. Deserialize sets it when
        /// called with isStatic, and Static_ObjectID returns it, which lets Pack emit a name#ID
        /// reference instead of the object's fields.
        /// </summary>
        public long WinEncounterGoal_ObjectID = 0;

        /// <summary>
        /// Reads one field's payload from the reader into obj. The reader is expected to be
        /// positioned just after the field's two hash strings and its end offset.
        /// </summary>
        private delegate void DReadWinEncounterGoalField(GBufferReader br, WinEncounterGoal obj);

        /// <summary>
        /// Per-field readers for the version-safe binary format, covering Type, State,
        /// CurrentValue, Entity, Family and DeathType. Each field has two keys, one hashed from two
        /// numeric constants and one hashed from the field's name and type name, and both keys lead
        /// to the same reader. DeserializeFieldVersionSafe tries the first hash and falls back to
        /// the name hash. After a known field the stream is not moved to the stored end offset, so
        /// each reader must consume exactly what SerializeBinVersionSafe wrote for that field.
        /// </summary>
        private static Dictionary<string, DReadWinEncounterGoalField> ReadField
            = new Dictionary<string, DReadWinEncounterGoalField>()
                {
                    { Utils.GetHash(6779637976549892282, 9085480397218846712), (br, obj) =>
                        {
                            // Reference encoding shared by every class-typed field: -1 means null,
                            // -2 is followed by an Int64 static object ID, and any other value is
                            // the writer's per-object ID (its HashID).
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.Type = null;
                            }
                            else if (mod == -2)
                            {
                                // A static ID of 0, or one missing from
                                // ClassCreator.StaticObjects, gives null rather than an error, so
                                // a save that names an unregistered static object loads with an
                                // empty Type.
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.Type = (GoalType)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.Type = null;
                                }
                            }
                            else
                            {
                                // The same ID was already read earlier in this stream, so the
                                // existing instance is reused. An object that the writer shared
                                // between several fields or owners stays a single shared instance
                                // after reading.
                                if (br.ContainReadObject(mod))
                                {
                                    obj.Type = (GoalType)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    // First time this ID appears: the writer put the class name
                                    // before the body, and ClassCreator.Create builds an instance
                                    // from that name. The "as" cast leaves Type null when the
                                    // created object is not a GoalType.
                                    obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                                    if (obj.Type != null)
                                    {
                                        // The instance is registered before its body is read, so a
                                        // reference back to this same ID met while reading the
                                        // body resolves to this instance instead of building
                                        // another one.
                                        br.AddToReadObject(mod, obj.Type);
                                        // Nested objects are always read in their version-safe
                                        // layout, whichever path reached this reader.
                                        obj.Type.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                    { Utils.GetHash("Type", "GoalType"), (br, obj) =>
                        {
                            // Same decoding as the entry above; this copy is found through the
                            // field's name and type-name hash when the first hash is unknown.
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.Type = null;
                            }
                            else if (mod == -2)
                            {
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.Type = (GoalType)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.Type = null;
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(mod))
                                {
                                    obj.Type = (GoalType)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                                    if (obj.Type != null)
                                    {
                                        br.AddToReadObject(mod, obj.Type);
                                        obj.Type.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                    { Utils.GetHash(3977639655792590315, 6211424945172789555), (br, obj) =>
                        {
                            // The goal state is stored as the enum's int value, so renumbering
                            // eGoalState members changes how saved states read back.
                            obj.State = (eGoalState)br.ReadInt32();
                        }
                    },
                    { Utils.GetHash("State", "eGoalState"), (br, obj) =>
                        {
                            // Name-hash twin of the State reader above.
                            obj.State = (eGoalState)br.ReadInt32();
                        }
                    },
                    { Utils.GetHash(3320871798127540075, 1), (br, obj) =>
                        {
                            // CurrentValue is a plain Int32 with no reference encoding.
                            obj.CurrentValue = br.ReadInt32();
                        }
                    },
                    { Utils.GetHash("CurrentValue", "int"), (br, obj) =>
                        {
                            // Name-hash twin of the CurrentValue reader above.
                            obj.CurrentValue = br.ReadInt32();
                        }
                    },
                    { Utils.GetHash(8607398880763534064, 8034649252531944855), (br, obj) =>
                        {
                            // Entity reader, using the same -1, -2 and per-object ID scheme as
                            // Type and casting to EncounterEntityType; an unregistered static ID
                            // or a non-matching class gives null.
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.Entity = null;
                            }
                            else if (mod == -2)
                            {
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.Entity = (EncounterEntityType)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.Entity = null;
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(mod))
                                {
                                    obj.Entity = (EncounterEntityType)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    obj.Entity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                                    if (obj.Entity != null)
                                    {
                                        br.AddToReadObject(mod, obj.Entity);
                                        obj.Entity.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                    { Utils.GetHash("Entity", "EncounterEntityType"), (br, obj) =>
                        {
                            // Name-hash twin of the Entity reader above.
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.Entity = null;
                            }
                            else if (mod == -2)
                            {
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.Entity = (EncounterEntityType)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.Entity = null;
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(mod))
                                {
                                    obj.Entity = (EncounterEntityType)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    obj.Entity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                                    if (obj.Entity != null)
                                    {
                                        br.AddToReadObject(mod, obj.Entity);
                                        obj.Entity.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                    { Utils.GetHash(6852649515657458377, 5755641304864438464), (br, obj) =>
                        {
                            // Family reader, using the same reference scheme and casting to
                            // CreatureFamily.
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.Family = null;
                            }
                            else if (mod == -2)
                            {
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.Family = (CreatureFamily)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.Family = null;
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(mod))
                                {
                                    obj.Family = (CreatureFamily)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    obj.Family = ClassCreator.Create(br.ReadString()) as CreatureFamily;
                                    if (obj.Family != null)
                                    {
                                        br.AddToReadObject(mod, obj.Family);
                                        obj.Family.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                    { Utils.GetHash("Family", "CreatureFamily"), (br, obj) =>
                        {
                            // Name-hash twin of the Family reader above.
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.Family = null;
                            }
                            else if (mod == -2)
                            {
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.Family = (CreatureFamily)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.Family = null;
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(mod))
                                {
                                    obj.Family = (CreatureFamily)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    obj.Family = ClassCreator.Create(br.ReadString()) as CreatureFamily;
                                    if (obj.Family != null)
                                    {
                                        br.AddToReadObject(mod, obj.Family);
                                        obj.Family.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                    { Utils.GetHash(8024571278855978576, 2816001876808503398), (br, obj) =>
                        {
                            // DeathType reader, using the same reference scheme and casting to
                            // DeathType.
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.DeathType = null;
                            }
                            else if (mod == -2)
                            {
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.DeathType = (DeathType)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.DeathType = null;
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(mod))
                                {
                                    obj.DeathType = (DeathType)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    obj.DeathType = ClassCreator.Create(br.ReadString()) as DeathType;
                                    if (obj.DeathType != null)
                                    {
                                        br.AddToReadObject(mod, obj.DeathType);
                                        obj.DeathType.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                    { Utils.GetHash("DeathType", "DeathType"), (br, obj) =>
                        {
                            // Name-hash twin of the DeathType reader above.
                            int mod = 0;
                            mod = br.ReadInt32();
                            if (mod == -1)
                            {
                                obj.DeathType = null;
                            }
                            else if (mod == -2)
                            {
                                long staticCode = br.ReadInt64();
                                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                                {
                                    obj.DeathType = (DeathType)(ClassCreator.StaticObjects[staticCode]);
                                }
                                else
                                {
                                    obj.DeathType = null;
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(mod))
                                {
                                    obj.DeathType = (DeathType)(br.GetReadObject(mod));
                                }
                                else
                                {
                                    obj.DeathType = ClassCreator.Create(br.ReadString()) as DeathType;
                                    if (obj.DeathType != null)
                                    {
                                        br.AddToReadObject(mod, obj.DeathType);
                                        obj.DeathType.DeserializeBinVersionSafe(br);
                                    }
                                }
                            }
                        }
                    },
                };

        /// <summary>
        /// A single encounter entity to count. When it is set, IsTarget compares against it alone
        /// and Family is ignored.
        /// </summary>
        public EncounterEntityType Entity;
        /// <summary>
        /// Consulted only while Entity is null: an entity counts when any creature type in this
        /// family has it as its encounter entity.
        /// </summary>
        public CreatureFamily Family;
        /// <summary>
        /// When set, only defeats reported with this same death type count. Retreats pass a null
        /// death, so with a DeathType set a retreat never adds to CurrentValue.
        /// </summary>
        public DeathType DeathType;

        /// <summary>
        /// Bare instance for the readers to fill. It does not call Subscribe, so the goal does not
        /// hear deaths or retreats until Subscribe is called on it.
        /// </summary>
        public WinEncounterGoal()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        /// <summary>
        /// Always passes false to the base, whatever goInDeep is, so nested objects are not walked
        /// from here.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Passes goInDeep through unchanged; this class adds no fields of its own to the list.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~WinEncounterGoal()
        {
        }

        /// <summary>
        /// Shallow copy: every reference, including child objects that are not static, ends up
        /// shared with obj. A null obj leaves this object unchanged. Pack bookkeeping and the
        /// static object ID are not copied.
        /// </summary>
        public void CopyFrom(WinEncounterGoal obj)
        {
            if (obj == null)
            {
                return;
            }
            this.Type = obj.Type;
            this.State = obj.State;
            this.CurrentValue = obj.CurrentValue;
            this.Entity = obj.Entity;
            this.Family = obj.Family;
            this.DeathType = obj.DeathType;
        }


        /// <summary>
        /// Copy used by the clone methods. Children registered as static objects are shared, while
        /// Type, Family and DeathType that are not static are copied through their own copy
        /// constructors. A null obj leaves every field at its default.
        /// </summary>
        public WinEncounterGoal(WinEncounterGoal obj)
        {
            if (obj == null)
            {
                return;
            }

            if (obj.Type != null)
            {
                // Membership in StaticObjects decides between sharing and copying, so a shared
                // static GoalType keeps its identity in the clone.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    this.Type = obj.Type;
                }
                else
                {
                    this.Type = new GoalType(obj.Type);
                }
            }
            else
            {
                this.Type = null;
            }
            // State and CurrentValue are value types, so the clone's progress changes
            // independently of the source.
            this.State = obj.State;
            this.CurrentValue = obj.CurrentValue;
            if (obj.Entity != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Entity.Static_ObjectID))
                {
                    this.Entity = obj.Entity;
                }
                else
                {
                    this.Entity = obj.Entity;
                }
            }
            else
            {
                this.Entity = null;
            }
            if (obj.Family != null)
            {
                // Same share-or-copy rule as Type, applied to Family.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Family.Static_ObjectID))
                {
                    this.Family = obj.Family;
                }
                else
                {
                    this.Family = new CreatureFamily(obj.Family);
                }
            }
            else
            {
                this.Family = null;
            }
            if (obj.DeathType != null)
            {
                // Same share-or-copy rule, applied to DeathType.
                if (ClassCreator.StaticObjects.ContainsKey(obj.DeathType.Static_ObjectID))
                {
                    this.DeathType = obj.DeathType;
                }
                else
                {
                    this.DeathType = new DeathType(obj.DeathType);
                }
            }
            else
            {
                this.DeathType = null;
            }
        }

        /// <summary>
        /// Clears the child objects first and then runs the base class's Clear.
        /// </summary>
        public override void Clear()
        {
            Entity.Clear();
            Family.Clear();
            DeathType.Clear();
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all return the same kind of copy through the copy
        /// constructor; they differ only in the declared return type each interface needs.
        /// </summary>
        public WinEncounterGoal Clone()
        {
            return new WinEncounterGoal(this);
        }
        public object CloneObject()
        {
            return new WinEncounterGoal(this);
        }
        public Goal CloneParent()
        {
            return new WinEncounterGoal(this);
        }

        /// <summary>
        /// Packs this object and everything it reaches into a fresh list. The result's entries
        /// refer to each other by "ClassName#index" strings, and UnPackObject reads the list back.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> FBPacked = new List<Dictionary<string, object>>();
            // The clock's tick count serves as this run's ID. Objects remember it in Pack_ID so
            // that a second visit during the same run becomes a back-reference rather than a
            // duplicate entry.
            long FBPack_ID = DateTime.Now.Ticks;
            Pack(FBPacked, FBPack_ID);
            return FBPacked;
        }

        /// <summary>
        /// Returns the reference string for this object and, on the first visit in a run, adds its
        /// dictionary to packList. For example, if AddItem returns 3, the dictionary gets Pack_Num
        /// 3 and the result is "WinEncounterGoal#3"; any later reference in the same run returns
        /// that same string at once.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string result = this.GetType().Name;
            // A registered static object is never expanded; the name plus its static ID is enough
            // to find it again at unpack time.
            if ((Static_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)))
            {
                return result + "#" + Static_ObjectID;
            }
            if (this.Pack_ID == packID)
            {
                return result + "#" + Pack_Num;
            }
            Dictionary<string, object> values = new Dictionary<string, object>();
            // The dictionary is added, and Pack_ID and Pack_Num are set, before any child is
            // packed. A child that leads back to this object therefore takes the early return
            // above instead of recursing. It also puts the root ahead of its children, which is
            // where UnPackObject starts reading.
            int result_id = packList.AddItem(values);
            Pack_ID = packID;
            Pack_Num = result_id;
            values["Pack_Num"] = result_id;
            if (Type != null)
            {
                values["Type"] = Type.Pack(packList, packID);
            }
            // Fields holding their defaults (state Started, CurrentValue 0, null references) are
            // left out of the dictionary, and UnPack keeps the defaults when a key is missing.
            if (State != eGoalState.Started)
            {
                values["State"] = State;
            }
            if (CurrentValue != 0)
            {
                values["CurrentValue"] = CurrentValue;
            }
            if (Entity != null)
            {
                values["Entity"] = Entity.Pack(packList, packID);
            }
            if (Family != null)
            {
                values["Family"] = Family.Pack(packList, packID);
            }
            if (DeathType != null)
            {
                values["DeathType"] = DeathType.Pack(packList, packID);
            }
            return result + "#" + result_id;
        }
        /// <summary>
        /// Unpacks the root, which Pack placed at index 0 when the list started empty. A null or
        /// empty list, or a null first entry, gives null.
        /// </summary>
        public static WinEncounterGoal UnPackObject(List<Dictionary<string, object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (WinEncounterGoal)UnPack(packList, 0, objList);
            }
            return null;
        }
        /// <summary>
        /// Resolves one reference: from the static registry when id has any upper 32 bits set,
        /// otherwise from the list index. For example, id 5 shifts to 0 and reads packList[5],
        /// while an ID with bits above 32 set is looked up in ClassCreator.StaticObjects and gives
        /// null if it is absent. An index that is out of range also gives null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {

            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int fb_ref_id = (int)id;
                // objList holds everything already unpacked in this call, keyed by list index, so
                // shared references and cycles resolve to one instance.
                if (objList.TryGetValue(fb_ref_id, out object result))
                {
                    return result;
                }
                else if (fb_ref_id < packList.Count)
                {
                    Dictionary<string, object> values = packList[fb_ref_id];
                    var target = new WinEncounterGoal();
                    // Registered before its fields are read, so a child that points back at this
                    // index gets this same object.
                    objList[fb_ref_id] = target;
                    if (values.TryGetValue("Pack_Num", out result))
                    {
                        target.Pack_Num = Convert.ToInt32(result);
                    }
                    if (values.TryGetValue("Type", out result))
                    {
                        // Child values are the "Class#id" strings that Pack produced, and
                        // ClassCreator.UnPack turns them back into objects.
                        target.Type = (GoalType)ClassCreator.UnPack(result, packList, objList);
                    }
                    if (values.TryGetValue("State", out result))
                    {
                        eGoalState res = eGoalState.Started;
                        // Convert.ToString gives the enum's name when the packed value is still an
                        // eGoalState and gives text otherwise. Enum.TryParse accepts either the
                        // name or the number as text.
                        if (values.TryGetValue("State", out result)) Enum.TryParse<eGoalState>(Convert.ToString(result), out res);
                        target.State = res;
                    }
                    if (values.TryGetValue("CurrentValue", out result))
                    {
                        target.CurrentValue = Convert.ToInt32(result);
                    }
                    if (values.TryGetValue("Entity", out result))
                    {
                        target.Entity = (EncounterEntityType)ClassCreator.UnPack(result, packList, objList);
                    }
                    if (values.TryGetValue("Family", out result))
                    {
                        target.Family = (CreatureFamily)ClassCreator.UnPack(result, packList, objList);
                    }
                    if (values.TryGetValue("DeathType", out result))
                    {
                        target.DeathType = (DeathType)ClassCreator.UnPack(result, packList, objList);
                    }
                    return target;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the plain binary form straight to a file, replacing any existing content.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Same bytes as SerializeToBinFile, compressed as a whole with Utils.CompressData before
        /// writing.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Serializes into a fresh writer and returns its bytes. The using block disposes the
        /// writer after ToArray has copied them out.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBin(GBW);
                return GBW.ToArray();
            }
        }
        /// <summary>
        /// Compressed version of SerializeBin.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBin(GBW);
                return Utils.CompressData(GBW.ToArray());
            }
        }
        /// <summary>
        /// Plain binary layout: the class name, Type, State as int, CurrentValue, Entity, Family
        /// and DeathType, in that fixed order, with no field tags. DeserializeBin(GBufferReader)
        /// reads the fields in the same order but does not read a leading class name.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Class name first, so a reader can pick the class with ClassCreator.Create before
            // reading the body.
            bw.Write("WinEncounterGoal");

            if (Type == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                // A nonzero static ID is written as the marker -2 followed by the ID, so the
                // reader looks the object up instead of reading a body.
                if (Type.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(Type.Static_ObjectID);
                }
                else
                {
                    // Non-static children are keyed by HashID. The body follows only the first
                    // time this writer sees that ID, so an object referenced from several places
                    // is stored once. The reader's ContainReadObject check mirrors this.
                    int mod_id = Type.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        Type.SerializeBin(bw);
                    }
                }
            }
            // State goes out as its int value, with no name stored.
            bw.Write((int)(State));
            bw.Write((int)(CurrentValue));
            if (Entity == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (Entity.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(Entity.Static_ObjectID);
                }
                else
                {
                    int mod_id = Entity.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        Entity.SerializeBin(bw);
                    }
                }
            }
            if (Family == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (Family.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(Family.Static_ObjectID);
                }
                else
                {
                    int mod_id = Family.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        Family.SerializeBin(bw);
                    }
                }
            }
            if (DeathType == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (DeathType.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(DeathType.Static_ObjectID);
                }
                else
                {
                    int mod_id = DeathType.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        DeathType.SerializeBin(bw);
                    }
                }
            }
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        /// <summary>
        /// Compressed version of SerializeToBinFileVersionSafe.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBinVersionSafe(GBW);
                return GBW.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter GBW = new GBufferWriter())
            {
                SerializeBinVersionSafe(GBW);
                return Utils.CompressData(GBW.ToArray());
            }
        }
        /// <summary>
        /// Tagged layout: the class name, the field count, then for each field its primary hash,
        /// its name hash, an Int32 holding the position where the field ends, and the field data.
        /// Storing the end position lets DeserializeFieldVersionSafe jump past fields it does not
        /// recognise.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("WinEncounterGoal");
            // The field count; it must match the number of tagged fields written below, because
            // the reader loops exactly this many times.
            bw.Write((int)(6));
            // Both hash strings are written so that DeserializeFieldVersionSafe can match by the
            // primary hash and fall back to the name hash.
            bw.Write(Utils.GetHash(6779637976549892282, 9085480397218846712));
            bw.Write(Utils.GetHash("Type", "GoalType"));

            // Reserves room for the field's end position by writing a placeholder at the current
            // position; the real value is patched in once the field has been written.
            int pos_reserv = bw.Position;
            bw.Write(pos_reserv);
            if (Type == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (Type.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(Type.Static_ObjectID);
                }
                else
                {
                    int mod_id = Type.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        // Nested children use the tagged layout too, which is what the ReadField
                        // readers expect when they call DeserializeBinVersionSafe on them.
                        Type.SerializeBinVersionSafe(bw);
                    }
                }
            }
            // Backpatch: if the placeholder sat at position 120 and the field data ended at 137,
            // then 137 is written at 120 and writing resumes at 137. A reader that skips this
            // field then lands on the next field's hash.
            int posTmp = bw.Position;
            bw.Position = pos_reserv;
            bw.Write(posTmp);
            bw.Position = posTmp;
            bw.Write(Utils.GetHash(3977639655792590315, 6211424945172789555));
            bw.Write(Utils.GetHash("State", "eGoalState"));

            // The same reserve-and-backpatch steps repeat for every field that follows.
            pos_reserv = bw.Position;
            bw.Write(pos_reserv);
            bw.Write((int)(State));
            posTmp = bw.Position;
            bw.Position = pos_reserv;
            bw.Write(posTmp);
            bw.Position = posTmp;
            bw.Write(Utils.GetHash(3320871798127540075, 1));
            bw.Write(Utils.GetHash("CurrentValue", "int"));

            pos_reserv = bw.Position;
            bw.Write(pos_reserv);
            bw.Write((int)(CurrentValue));
            posTmp = bw.Position;
            bw.Position = pos_reserv;
            bw.Write(posTmp);
            bw.Position = posTmp;
            bw.Write(Utils.GetHash(8607398880763534064, 8034649252531944855));
            bw.Write(Utils.GetHash("Entity", "EncounterEntityType"));

            pos_reserv = bw.Position;
            bw.Write(pos_reserv);
            if (Entity == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (Entity.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(Entity.Static_ObjectID);
                }
                else
                {
                    int mod_id = Entity.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        Entity.SerializeBinVersionSafe(bw);
                    }
                }
            }
            posTmp = bw.Position;
            bw.Position = pos_reserv;
            bw.Write(posTmp);
            bw.Position = posTmp;
            bw.Write(Utils.GetHash(6852649515657458377, 5755641304864438464));
            bw.Write(Utils.GetHash("Family", "CreatureFamily"));

            pos_reserv = bw.Position;
            bw.Write(pos_reserv);
            if (Family == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (Family.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(Family.Static_ObjectID);
                }
                else
                {
                    int mod_id = Family.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        Family.SerializeBinVersionSafe(bw);
                    }
                }
            }
            posTmp = bw.Position;
            bw.Position = pos_reserv;
            bw.Write(posTmp);
            bw.Position = posTmp;
            bw.Write(Utils.GetHash(8024571278855978576, 2816001876808503398));
            bw.Write(Utils.GetHash("DeathType", "DeathType"));

            pos_reserv = bw.Position;
            bw.Write(pos_reserv);
            if (DeathType == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (DeathType.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write(DeathType.Static_ObjectID);
                }
                else
                {
                    int mod_id = DeathType.HashID;
                    bw.Write(mod_id);
                    if (!bw.ContainSavedObject(mod_id))
                    {
                        bw.AddToSaveObject(mod_id);
                        DeathType.SerializeBinVersionSafe(bw);
                    }
                }
            }
            posTmp = bw.Position;
            bw.Position = pos_reserv;
            bw.Write(posTmp);
            bw.Position = posTmp;
        }

        /// <summary>
        /// A missing file is ignored silently and leaves the object unchanged.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Decompresses the whole file before reading the plain binary form; a missing file is
        /// ignored.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader GBR = new GBufferReader(data))
            {
                DeserializeBin(GBR);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader GBR = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBin(GBR);
            }
        }
        /// <summary>
        /// Reads the plain binary fields in the order SerializeBin writes them, starting directly
        /// at Type, and uses the same -1, -2 and per-object ID reference scheme as the ReadField
        /// readers.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int mod = 0;
            mod = br.ReadInt32();
            if (mod == -1)
            {
                Type = null;
            }
            else if (mod == -2)
            {
                long staticCode = br.ReadInt64();
                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                {
                    Type = (GoalType)(ClassCreator.StaticObjects[staticCode]);
                }
                else
                {
                    Type = null;
                }
            }
            else
            {
                if (br.ContainReadObject(mod))
                {
                    Type = (GoalType)(br.GetReadObject(mod));
                }
                else
                {
                    Type = ClassCreator.Create(br.ReadString()) as GoalType;
                    if (Type != null)
                    {
                        // Registered before its body is read, so a reference back to this ID
                        // inside the body resolves to this instance.
                        br.AddToReadObject(mod, Type);
                        Type.DeserializeBinVersionSafe(br);
                    }
                }
            }
            // State and CurrentValue are read as two consecutive Int32 values, matching the two
            // writes that follow Type in SerializeBin.
            State = (eGoalState)br.ReadInt32();
            CurrentValue = br.ReadInt32();
            mod = br.ReadInt32();
            if (mod == -1)
            {
                Entity = null;
            }
            else if (mod == -2)
            {
                long staticCode = br.ReadInt64();
                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                {
                    Entity = (EncounterEntityType)(ClassCreator.StaticObjects[staticCode]);
                }
                else
                {
                    Entity = null;
                }
            }
            else
            {
                if (br.ContainReadObject(mod))
                {
                    Entity = (EncounterEntityType)(br.GetReadObject(mod));
                }
                else
                {
                    Entity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                    if (Entity != null)
                    {
                        br.AddToReadObject(mod, Entity);
                        Entity.DeserializeBinVersionSafe(br);
                    }
                }
            }
            mod = br.ReadInt32();
            if (mod == -1)
            {
                Family = null;
            }
            else if (mod == -2)
            {
                long staticCode = br.ReadInt64();
                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                {
                    Family = (CreatureFamily)(ClassCreator.StaticObjects[staticCode]);
                }
                else
                {
                    Family = null;
                }
            }
            else
            {
                if (br.ContainReadObject(mod))
                {
                    Family = (CreatureFamily)(br.GetReadObject(mod));
                }
                else
                {
                    Family = ClassCreator.Create(br.ReadString()) as CreatureFamily;
                    if (Family != null)
                    {
                        br.AddToReadObject(mod, Family);
                        Family.DeserializeBinVersionSafe(br);
                    }
                }
            }
            mod = br.ReadInt32();
            if (mod == -1)
            {
                DeathType = null;
            }
            else if (mod == -2)
            {
                long staticCode = br.ReadInt64();
                if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                {
                    DeathType = (DeathType)(ClassCreator.StaticObjects[staticCode]);
                }
                else
                {
                    DeathType = null;
                }
            }
            else
            {
                if (br.ContainReadObject(mod))
                {
                    DeathType = (DeathType)(br.GetReadObject(mod));
                }
                else
                {
                    DeathType = ClassCreator.Create(br.ReadString()) as DeathType;
                    if (DeathType != null)
                    {
                        br.AddToReadObject(mod, DeathType);
                        DeathType.DeserializeBinVersionSafe(br);
                    }
                }
            }
        }

        //static
        public static WinEncounterGoal DeserializeObject(byte[] data)
        {
            // Wraps the bytes in a reader and builds a new instance from them.
            using (GBufferReader GBR = new GBufferReader(data))
            {
                return DeserializeObject(GBR);
            }
        }
        /// <summary>
        /// A fresh instance is filled in place; it is reported to OnObjectCreated but is not
        /// subscribed to events.
        /// </summary>
        public static WinEncounterGoal DeserializeObject(GBufferReader br)
        {
            WinEncounterGoal target = new WinEncounterGoal();
            target.DeserializeBin(br);
            return target;
        }

        /// <summary>
        /// Expects the class name to have been consumed already, as the ReadField readers do before
        /// they call this on a child. It then reads the field count and that many tagged fields.
        /// Any exception stops reading, logs its message through Error.AddError and returns false;
        /// fields read before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int length = br.ReadInt32();
                for (int i = 0; i < length; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Field header: the primary hash string, the name hash string and the field's end
            // position, in the order SerializeBinVersionSafe writes them.
            string hash = br.ReadString();
            string hashName = br.ReadString();
            int i1 = br.ReadInt32();
            // Primary hash first. A recognised field is read by its reader, which leaves the
            // stream at the field's end.
            if (ReadField.ContainsKey(hash))
            {
                ReadField[hash](br, this);
            }
            else
            {
                // The fallback is logged even when the name hash then succeeds, so a notice here
                // does not by itself mean data was lost.
                Error.AddError("DeserializeBinVersionSafe: HashID WinEncounterGoal." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName WinEncounterGoal." + hashName + " not found. Goto next field.", "");
                    // Neither hash is known, so the stored end position skips the field's data and
                    // reading continues with the next field.
                    br.Position = i1;
                }
            }
        }

        /// <summary>
        /// Decompresses the file and reads it through the tagged byte-array path; a missing file is
        /// ignored.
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
        /// <summary>
        /// Passes the bytes to DeserializeBinVersionSafe(GBufferReader), which begins by reading
        /// the field count.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader GBR = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(GBR);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader GBR = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(GBR);
            }
        }

        //static
        public static WinEncounterGoal DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader GBR = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(GBR);
            }
        }
        /// <summary>
        /// Builds a fresh instance and fills it from the tagged stream; a failed read still returns
        /// the partly filled instance, since the bool result is not checked.
        /// </summary>
        public static WinEncounterGoal DeserializeObjectVersionSafe(GBufferReader br)
        {
            WinEncounterGoal target = new WinEncounterGoal();
            target.DeserializeBinVersionSafe(br);
            return target;
        }
        /// <summary>
        /// Adds to the progress maximum the number of items Save will emit: one each for the
        /// object's start and end items, one for each non-default field written as a reference or
        /// value, and a recursive count for each child written in full. pc.ObjSet follows Save's
        /// fs.ObjSet, so a child met again is counted as one reference item instead of being walked
        /// again.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Type != null)
            {
                if (Type.GoalType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (pc.ObjSet.Contains(Type.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(Type.GetHashCode());
                        Type.CalcMaxSize(pc);
                    }
                }
            }
            if (State != eGoalState.Started)
            {
                pc.IncMax(1);
            }
            if (CurrentValue != 0)
            {
                pc.IncMax(1);
            }
            if (Entity != null)
            {
                if (Entity.EncounterEntityType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (pc.ObjSet.Contains(Entity.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(Entity.GetHashCode());
                        Entity.CalcMaxSize(pc);
                    }
                }
            }
            if (Family != null)
            {
                if (Family.CreatureFamily_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (pc.ObjSet.Contains(Family.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(Family.GetHashCode());
                        Family.CalcMaxSize(pc);
                    }
                }
            }
            if (DeathType != null)
            {
                if (DeathType.DeathType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (pc.ObjSet.Contains(DeathType.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(DeathType.GetHashCode());
                        DeathType.CalcMaxSize(pc);
                    }
                }
            }
            pc.MaxValue++;
        }

        /// <summary>
        /// When a progress object is given, the total is computed before writing so that the
        /// progress can run against it. The item stream is built in memory and written to the file
        /// in one step.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] arr = null;
            using (FileStringSaver FFS = new FileStringSaver(prg))
            {
                Save(FFS, "WinEncounterGoal", "5F739F8B8201580A", ((uint)this.GetHashCode()).ToString(), "");
                arr = FFS.ToArray();
            }
            File.WriteAllBytes(fileName, arr);
        }
        /// <summary>
        /// Same item stream as Save, but FileStringSaver writes it to the named file itself.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver FSS = new FileStringSaver(fileName, prg))
            {
                Save(FSS, "WinEncounterGoal", "5F739F8B8201580A", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Emits an 'O' start item, one 'P' item per non-default field or an inline nested object,
        /// and a closing 'E' item carrying objID. Load stops at the first 'E' item it reads, so
        /// each nested object's own 'E' must close that object before the parent continues.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID gives a full header with class and field IDs; nested children are
            // saved with their field ID here, so Load can match them in its switch.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5F739F8B8201580A", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            if (Type != null)
            {
                // A static child is written as a single 'P' item carrying its static ID, with no
                // body.
                if (Type.GoalType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA", StaticID = Type.GoalType_ObjectID.ToString() });
                }
                else
                {
                    // The first occurrence of a non-static child is saved in full under its hash
                    // code. Later occurrences in the same saver become 'P' items carrying only
                    // that hash, which Load resolves through sr.Objects.
                    if (!fs.ObjSet.Contains(Type.GetHashCode()))
                    {
                        fs.ObjSet.Add(Type.GetHashCode());
                        Type.Save(fs, "Type", "5E161CD1D20120BA", ((uint)Type.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA" });
                    }
                }
            }
            // Default values (state Started, CurrentValue 0) produce no item, and Load keeps its
            // defaults for anything missing.
            if (State != eGoalState.Started)
            {
                fs.Write(new FSItem('P') { Name = "State",  FieldID = "37336A3148063DEB",  FieldType = "Enum",  ClassID = "56336A13FE063933", Value = State.ToString() });
            }
            if (CurrentValue != 0)
            {
                fs.Write(new FSItem('P') { Name = "CurrentValue",  FieldType = "Int",  FieldID = "2E161B4E4001376B", Value = CurrentValue.ToString() });
            }
            if (Entity != null)
            {
                if (Entity.EncounterEntityType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Entity", ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "77739FAD98015AF0", StaticID = Entity.EncounterEntityType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Entity.GetHashCode()))
                    {
                        fs.ObjSet.Add(Entity.GetHashCode());
                        Entity.Save(fs, "Entity", "77739FAD98015AF0", ((uint)Entity.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Entity", Hash = ((uint)Entity.GetHashCode()).ToString(), ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "77739FAD98015AF0" });
                    }
                }
            }
            if (Family != null)
            {
                if (Family.CreatureFamily_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Family", ClassID = "4FE02545A702B8C0", FieldType = "Class", FieldID = "5F19806D7703F2C9", StaticID = Family.CreatureFamily_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Family.GetHashCode()))
                    {
                        fs.ObjSet.Add(Family.GetHashCode());
                        Family.Save(fs, "Family", "5F19806D7703F2C9", ((uint)Family.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Family", Hash = ((uint)Family.GetHashCode()).ToString(), ClassID = "4FE02545A702B8C0", FieldType = "Class", FieldID = "5F19806D7703F2C9" });
                    }
                }
            }
            if (DeathType != null)
            {
                if (DeathType.DeathType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "DeathType", ClassID = "271472C982011066", FieldType = "Class", FieldID = "6F5D010FE7033E50", StaticID = DeathType.DeathType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(DeathType.GetHashCode()))
                    {
                        fs.ObjSet.Add(DeathType.GetHashCode());
                        DeathType.Save(fs, "DeathType", "6F5D010FE7033E50", ((uint)DeathType.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "DeathType", Hash = ((uint)DeathType.GetHashCode()).ToString(), ClassID = "271472C982011066", FieldType = "Class", FieldID = "6F5D010FE7033E50" });
                    }
                }
            }
            // The end item closes this object; a parent's Load reading this object's fields
            // returns here.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Loads from a file read fully into memory; a missing file leaves the object unchanged.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader FSL = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(FSL);
                }
            }
        }
        /// <summary>
        /// Same as Load(string) but lets FileStringLoader open the file itself.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader FSL = new FileStringLoader(fileName, prg))
                {
                    Load(FSL);
                }
            }
        }
        /// <summary>
        /// Reads items until this object's 'E' item or the end of the file. Each FieldID that Save
        /// writes is handled by a case; items with any other FieldID fall through the switch and
        /// are passed over.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fsItem = sr.Read();
                if (fsItem.Mode == 'E')
                {
                    return;
                }
                FSItem fs, fsIn;
                switch (fsItem.FieldID)
                {
                    case "5E161CD1D20120BA":
                        {
                            fs = fsItem;
                            // Type check: when the item's field type or class ID differs from what
                            // Save writes for this field, items are skipped up to the 'E' item
                            // with this FieldID, or to the end of the file.
                            if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "7E161C48CA0117F8"))
                            { }
                            else
                            {
                                fsIn = fs;
                                while ((fsIn.Mode != 'E') || (fsIn.FieldID != "5E161CD1D20120BA"))
                                {
                                    fsIn = sr.Read();
                                    if (sr.EndFile) break;
                                }
                                continue;
                            }
                            // An 'E' item for this field, met on its own, carries no value and is
                            // passed over.
                            if ((fs.Mode == 'E') && (fs.FieldID == "5E161CD1D20120BA"))
                            {
                                continue;
                            }
                            long staticCode = 0;
                            uint fieldHash = 0;
                            GoalType res = null;
                            if (!string.IsNullOrEmpty(fs.StaticID) && (fs.StaticID != "0"))
                            {
                                long.TryParse(fs.StaticID, out staticCode);
                            }
                            // Resolution order: a static ID in the registry comes first, then an
                            // object already loaded under the item's hash, then a new object read
                            // from the stream.
                            if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                            {
                                res = (GoalType)ClassCreator.StaticObjects[staticCode];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(fs.Hash) && (fs.Hash != "0"))
                                {
                                    uint.TryParse(fs.Hash, out fieldHash);
                                }
                                // A 'P' item carrying only a hash refers to an object loaded
                                // earlier in this stream.
                                if ((fieldHash != 0) && (sr.Exists(fieldHash)))
                                {
                                    res = (GoalType)sr.Objects[fieldHash];
                                }
                                else if (fs.Mode != 'P')
                                {
                                    // Only a non-'P' item, the start of an inline object, builds a
                                    // new instance. A 'P' reference whose hash is unknown leaves
                                    // res null, and the field is then set to null.
                                    res = new GoalType();
                                    if (fieldHash != 0)
                                    {
                                        // Registered under its hash before it loads, so references
                                        // to that hash inside its own items resolve to this
                                        // instance.
                                        sr.Objects[fieldHash] = res;
                                    }
                                    // The child consumes items up to and including its own 'E'
                                    // item, then control returns to this loop.
                                    res.Load(sr);
                                }
                            }
                            Type = res;
                            continue;
                        }
                    case "37336A3148063DEB":
                        {
                            fs = fsItem;
                            if ((fsItem.FieldType == "Enum") && (fsItem.ClassID == "56336A13FE063933"))
                            { }
                            else
                            {
                                fsIn = fs;
                                while ((fsIn.Mode != 'E') || (fsIn.FieldID != "37336A3148063DEB"))
                                {
                                    fsIn = sr.Read();
                                    if (sr.EndFile) break;
                                }
                                continue;
                            }
                            if ((fs.Mode == 'E') && (fs.FieldID == "37336A3148063DEB"))
                            {
                                continue;
                            }
                            // An empty Value keeps Started.
                            eGoalState res = eGoalState.Started;
                            if (!string.IsNullOrEmpty(fs.Value)) Enum.TryParse<eGoalState>(fs.Value, out res);
                            State = res;
                            continue;
                        }
                    case "2E161B4E4001376B":
                        {
                            fs = fsItem;
                            if (fsItem.FieldType == "Int")
                            { }
                            else
                            {
                                fsIn = fs;
                                while ((fsIn.Mode != 'E') || (fsIn.FieldID != "2E161B4E4001376B"))
                                {
                                    fsIn = sr.Read();
                                    if (sr.EndFile) break;
                                }
                                continue;
                            }
                            if ((fs.Mode == 'E') && (fs.FieldID == "2E161B4E4001376B"))
                            {
                                continue;
                            }
                            // CurrentValue is taken from the item's value through AsInt.
                            CurrentValue = fs.AsInt();
                            continue;
                        }
                    // Entity case: the same type check, skip and resolution steps as the Type
                    // case, with EncounterEntityType in place of GoalType.
                    case "77739FAD98015AF0":
                        {
                            fs = fsItem;
                            if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "6F80CEED00063D97"))
                            { }
                            else
                            {
                                fsIn = fs;
                                while ((fsIn.Mode != 'E') || (fsIn.FieldID != "77739FAD98015AF0"))
                                {
                                    fsIn = sr.Read();
                                    if (sr.EndFile) break;
                                }
                                continue;
                            }
                            if ((fs.Mode == 'E') && (fs.FieldID == "77739FAD98015AF0"))
                            {
                                continue;
                            }
                            long staticCode = 0;
                            uint fieldHash = 0;
                            EncounterEntityType res = null;
                            if (!string.IsNullOrEmpty(fs.StaticID) && (fs.StaticID != "0"))
                            {
                                long.TryParse(fs.StaticID, out staticCode);
                            }
                            if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                            {
                                res = (EncounterEntityType)ClassCreator.StaticObjects[staticCode];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(fs.Hash) && (fs.Hash != "0"))
                                {
                                    uint.TryParse(fs.Hash, out fieldHash);
                                }
                                if ((fieldHash != 0) && (sr.Exists(fieldHash)))
                                {
                                    res = (EncounterEntityType)sr.Objects[fieldHash];
                                }
                                else if (fs.Mode != 'P')
                                {
                                    res = new EncounterEntityType();
                                    if (fieldHash != 0)
                                    {
                                        sr.Objects[fieldHash] = res;
                                    }
                                    res.Load(sr);
                                }
                            }
                            Entity = res;
                            continue;
                        }
                    // Family case, following the same steps with CreatureFamily.
                    case "5F19806D7703F2C9":
                        {
                            fs = fsItem;
                            if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "4FE02545A702B8C0"))
                            { }
                            else
                            {
                                fsIn = fs;
                                while ((fsIn.Mode != 'E') || (fsIn.FieldID != "5F19806D7703F2C9"))
                                {
                                    fsIn = sr.Read();
                                    if (sr.EndFile) break;
                                }
                                continue;
                            }
                            if ((fs.Mode == 'E') && (fs.FieldID == "5F19806D7703F2C9"))
                            {
                                continue;
                            }
                            long staticCode = 0;
                            uint fieldHash = 0;
                            CreatureFamily res = null;
                            if (!string.IsNullOrEmpty(fs.StaticID) && (fs.StaticID != "0"))
                            {
                                long.TryParse(fs.StaticID, out staticCode);
                            }
                            if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                            {
                                res = (CreatureFamily)ClassCreator.StaticObjects[staticCode];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(fs.Hash) && (fs.Hash != "0"))
                                {
                                    uint.TryParse(fs.Hash, out fieldHash);
                                }
                                if ((fieldHash != 0) && (sr.Exists(fieldHash)))
                                {
                                    res = (CreatureFamily)sr.Objects[fieldHash];
                                }
                                else if (fs.Mode != 'P')
                                {
                                    res = new CreatureFamily();
                                    if (fieldHash != 0)
                                    {
                                        sr.Objects[fieldHash] = res;
                                    }
                                    res.Load(sr);
                                }
                            }
                            Family = res;
                            continue;
                        }
                    // DeathType case, following the same steps with DeathType.
                    case "6F5D010FE7033E50":
                        {
                            fs = fsItem;
                            if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "271472C982011066"))
                            { }
                            else
                            {
                                fsIn = fs;
                                while ((fsIn.Mode != 'E') || (fsIn.FieldID != "6F5D010FE7033E50"))
                                {
                                    fsIn = sr.Read();
                                    if (sr.EndFile) break;
                                }
                                continue;
                            }
                            if ((fs.Mode == 'E') && (fs.FieldID == "6F5D010FE7033E50"))
                            {
                                continue;
                            }
                            long staticCode = 0;
                            uint fieldHash = 0;
                            DeathType res = null;
                            if (!string.IsNullOrEmpty(fs.StaticID) && (fs.StaticID != "0"))
                            {
                                long.TryParse(fs.StaticID, out staticCode);
                            }
                            if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                            {
                                res = (DeathType)ClassCreator.StaticObjects[staticCode];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(fs.Hash) && (fs.Hash != "0"))
                                {
                                    uint.TryParse(fs.Hash, out fieldHash);
                                }
                                if ((fieldHash != 0) && (sr.Exists(fieldHash)))
                                {
                                    res = (DeathType)sr.Objects[fieldHash];
                                }
                                else if (fs.Mode != 'P')
                                {
                                    res = new DeathType();
                                    if (fieldHash != 0)
                                    {
                                        sr.Objects[fieldHash] = res;
                                    }
                                    res.Load(sr);
                                }
                            }
                            DeathType = res;
                            continue;
                        }
                }
            }
        }
        /// <summary>
        /// Parses the mod text, finds its "WinEncounterGoal" object and applies it only when that
        /// object has fields. The finally block frees the parsed root whether applying succeeded or
        /// threw.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader GSR = new GStringReader(data))
            { 
                if (GSR.RootObject != null)
                {
                    ReadItem sr = GSR.RootObject.ReadObject("WinEncounterGoal");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            LoadMod(sr);
                        }
                    }
                    catch (Exception E)
                    {
                        throw E;
                    }
                    finally
                    {
                        GSR.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Patches only the fields present in the mod, so any field the mod does not mention keeps
        /// its current value. References given as a ValueID are looked up in
        /// ClassCreator.AllStaticObjects, and an unknown or zero ID leaves the field unchanged.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }
            long staticCode = 0;
            ReadItem fields = null;
            string s = "";

            if (sr.Exists("Type"))
            {
                fields = sr.ReadObject("Type");
                if (fields  != null)
                {
                    // A ValueID swaps in a registered object; without one, the existing child is
                    // asked to apply the mod through its own LoadMod.
                    if (fields.Exists("ValueID"))
                    {
                        staticCode = fields.ReadInt64("ValueID");
                        if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                        {
                            this.Type = (GoalType)(ClassCreator.AllStaticObjects[staticCode]);
                        }
                    }
                    else
                    {
                        Type.LoadMod(sr);
                    }
                }
            }
            if (sr.Exists("State"))
            {
                // A State key that is present but empty resets the state to Started.
                eGoalState res = eGoalState.Started;
                s = sr.ReadString("State");
                if (!string.IsNullOrEmpty(s)) Enum.TryParse<eGoalState>(s, out res);
                this.State = res;
            }
            if (sr.Exists("CurrentValue"))
            {
                // CurrentValue is replaced only when the mod includes it.
                this.CurrentValue = sr.ReadInt32("CurrentValue");
            }
            if (sr.Exists("Entity"))
            {
                fields = sr.ReadObject("Entity");
                if (fields  != null)
                {
                    if (fields.Exists("ValueID"))
                    {
                        staticCode = fields.ReadInt64("ValueID");
                        if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                        {
                            this.Entity = (EncounterEntityType)(ClassCreator.AllStaticObjects[staticCode]);
                        }
                    }
                    else
                    {
                        Entity.LoadMod(sr);
                    }
                }
            }
            if (sr.Exists("Family"))
            {
                fields = sr.ReadObject("Family");
                if (fields  != null)
                {
                    if (fields.Exists("ValueID"))
                    {
                        staticCode = fields.ReadInt64("ValueID");
                        if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                        {
                            this.Family = (CreatureFamily)(ClassCreator.AllStaticObjects[staticCode]);
                        }
                    }
                    else
                    {
                        Family.LoadMod(sr);
                    }
                }
            }
            if (sr.Exists("DeathType"))
            {
                fields = sr.ReadObject("DeathType");
                if (fields  != null)
                {
                    if (fields.Exists("ValueID"))
                    {
                        staticCode = fields.ReadInt64("ValueID");
                        if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                        {
                            this.DeathType = (DeathType)(ClassCreator.AllStaticObjects[staticCode]);
                        }
                    }
                    else
                    {
                        DeathType.LoadMod(sr);
                    }
                }
            }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but it applies InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader GSR = new GStringReader(data))
            { 
                if (GSR.RootObject != null)
                {
                    ReadItem sr = GSR.RootObject.ReadObject("WinEncounterGoal");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            InitMod(sr);
                        }
                    }
                    catch (Exception E)
                    {
                        throw E;
                    }
                    finally
                    {
                        GSR.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Sets only the four references, and only from ValueID entries found in
        /// ClassCreator.AllStaticObjects. State and CurrentValue are never touched, and nested
        /// objects are never patched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }
            long staticCode = 0;
            ReadItem fields = null;

            if (sr.Exists("Type"))
            {
                fields = sr.ReadObject("Type");
                if (fields != null && fields.Exists("ValueID"))
                {
                    staticCode = fields.ReadInt64("ValueID");
                    if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                    {
                        this.Type = (GoalType)(ClassCreator.AllStaticObjects[staticCode]);
                    }
                }
            }
            if (sr.Exists("Entity"))
            {
                fields = sr.ReadObject("Entity");
                if (fields != null && fields.Exists("ValueID"))
                {
                    staticCode = fields.ReadInt64("ValueID");
                    if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                    {
                        this.Entity = (EncounterEntityType)(ClassCreator.AllStaticObjects[staticCode]);
                    }
                }
            }
            if (sr.Exists("Family"))
            {
                fields = sr.ReadObject("Family");
                if (fields != null && fields.Exists("ValueID"))
                {
                    staticCode = fields.ReadInt64("ValueID");
                    if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                    {
                        this.Family = (CreatureFamily)(ClassCreator.AllStaticObjects[staticCode]);
                    }
                }
            }
            if (sr.Exists("DeathType"))
            {
                fields = sr.ReadObject("DeathType");
                if (fields != null && fields.Exists("ValueID"))
                {
                    staticCode = fields.ReadInt64("ValueID");
                    if ((staticCode != 0) && (ClassCreator.AllStaticObjects.ContainsKey(staticCode)))
                    {
                        this.DeathType = (DeathType)(ClassCreator.AllStaticObjects[staticCode]);
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to the class name, so the static Deserialize called with an
        /// empty tag finds the object again.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "WinEncounterGoal";
            }
            using (GStringWriter GSW = new GStringWriter())
            {
                Serialize(GSW, tag_name);
                return GSW.ToString();
            }
        }
        /// <summary>
        /// Writes a named object: the class ID, then each reference either as "X.ObjectID" for
        /// static objects or as "X.Hash" plus, the first time, an inline object tagged with the
        /// field name.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "WinEncounterGoal";
            }
            // A null writer is replaced by a new one, but that writer is local, so its output does
            // not reach the caller.
            if (sw == null)
            {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            // Deserialize checks this same class ID before it fills an instance.
            sw.WriteField("ClassID", 6878016477455276042);
            if (Type != null)
            {
                if (Type.GoalType_ObjectID != 0)
                {
                    sw.WriteField("Type.ObjectID", Type.GoalType_ObjectID);
                }
                else
                {
                    // The hash is written every time, while the body is written once per writer;
                    // sw.ObjSet records it after the body is done.
                    sw.WriteField("Type.Hash", Type.GetHashCode());
                    if (!sw.ObjSet.Contains(Type.GetHashCode()))
                    {
                        Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(Type.GetHashCode());
                    }
                }
            }
            // State is omitted when it is Started, while CurrentValue is always written.
            if (State != eGoalState.Started)
            {
                sw.WriteField("State", State.ToString());
            }
            sw.WriteField("CurrentValue", CurrentValue);
            if (Entity != null)
            {
                if (Entity.EncounterEntityType_ObjectID != 0)
                {
                    sw.WriteField("Entity.ObjectID", Entity.EncounterEntityType_ObjectID);
                }
                else
                {
                    sw.WriteField("Entity.Hash", Entity.GetHashCode());
                    if (!sw.ObjSet.Contains(Entity.GetHashCode()))
                    {
                        Entity.Serialize(sw, "Entity");
                        sw.ObjSet.Add(Entity.GetHashCode());
                    }
                }
            }
            if (Family != null)
            {
                if (Family.CreatureFamily_ObjectID != 0)
                {
                    sw.WriteField("Family.ObjectID", Family.CreatureFamily_ObjectID);
                }
                else
                {
                    sw.WriteField("Family.Hash", Family.GetHashCode());
                    if (!sw.ObjSet.Contains(Family.GetHashCode()))
                    {
                        Family.Serialize(sw, "Family");
                        sw.ObjSet.Add(Family.GetHashCode());
                    }
                }
            }
            if (DeathType != null)
            {
                if (DeathType.DeathType_ObjectID != 0)
                {
                    sw.WriteField("DeathType.ObjectID", DeathType.DeathType_ObjectID);
                }
                else
                {
                    sw.WriteField("DeathType.Hash", DeathType.GetHashCode());
                    if (!sw.ObjSet.Contains(DeathType.GetHashCode()))
                    {
                        DeathType.Serialize(sw, "DeathType");
                        sw.ObjSet.Add(DeathType.GetHashCode());
                    }
                }
            }
            sw.WriteEndObject(tag_name);
        }
        //static
        public static WinEncounterGoal Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // An empty tag name falls back to the class name, matching Serialize.
            if (tag_name == "")
            {
                tag_name = "WinEncounterGoal";
            }
            using (GStringReader GSR = new GStringReader(data))
            { 
                if (GSR.RootObject != null)
                {
                    ReadItem sr = GSR.RootObject.ReadObject(tag_name);
                    try
                    {
                        // An absent object or one with no fields gives null. A matching tag with
                        // the wrong ClassID gives a new, unfilled instance instead.
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            WinEncounterGoal target = new WinEncounterGoal();
                            if (sr.ReadInt64("ClassID") == 6878016477455276042)
                            {
                                target.Deserialize(sr, isStatic);
                            }
                            return target;
                        }
                    }
                    catch (Exception E)
                    {
                        throw E;
                    }
                    finally
                    {
                        // The parsed root is freed on every path once the object has been read or
                        // the read has thrown.
                        GSR.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the state rather than patching it: the four references are cleared first, so
        /// any reference missing from sr ends up null. A null sr leaves the object with those nulls
        /// and its other fields unchanged.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.Type = null;
            this.Entity = null;
            this.Family = null;
            this.DeathType = null;
            if (sr != null)
            {
                int fieldHash = 0;
                long staticCode = 0;
                ReadItem fields = null;
                string s = "";
                // When loading statics, this object is registered under its StaticObjectID in
                // AllStaticObjects, unless that ID is zero or already taken.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    WinEncounterGoal_ObjectID = sr.ReadInt64("StaticObjectID");
                    if ((WinEncounterGoal_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(WinEncounterGoal_ObjectID)))
                    {
                        ClassCreator.AllStaticObjects[WinEncounterGoal_ObjectID] = this;
                    }
                }
                // A static reference is looked up in StaticObjects; an unknown ID leaves the field
                // null.
                if (sr.Exists("Type.ObjectID"))
                {
                    staticCode = sr.ReadInt64("Type.ObjectID");
                    if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                    {
                        this.Type = (GoalType)(ClassCreator.StaticObjects[staticCode]);
                    }
                }
                else
                {
                    if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                    {
                        // An object already read under the same hash in this reader is reused,
                        // which keeps shared children shared.
                        fieldHash = sr.ReadInt32("Type.Hash");
                        if ((fieldHash != 0) && (sr.StringReader.Exists(fieldHash)))
                        {
                            this.Type = (GoalType)(sr.StringReader.Objects[fieldHash]);
                        }
                        else
                        {
                            // Otherwise a new child is read from the nested object and recorded
                            // under its hash after it has been read, so later "Hash" fields point
                            // to it.
                            Type = new GoalType();
                            fields = sr.ReadObject("Type");
                            Type.Deserialize(fields, isStatic);
                            if (fieldHash != 0)
                            {
                                sr.StringReader.Objects[fieldHash] = Type;
                            }
                        }
                    }
                }
                {
                    // An empty or missing State text gives Started.
                    eGoalState res = eGoalState.Started;
                    s = sr.ReadString("State");
                    if (!string.IsNullOrEmpty(s)) Enum.TryParse<eGoalState>(s, out res);
                    this.State = res;
                }
                // CurrentValue is read unconditionally, because Serialize always writes it.
                CurrentValue = sr.ReadInt32("CurrentValue");
                if (sr.Exists("Entity.ObjectID"))
                {
                    staticCode = sr.ReadInt64("Entity.ObjectID");
                    if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                    {
                        this.Entity = (EncounterEntityType)(ClassCreator.StaticObjects[staticCode]);
                    }
                }
                else
                {
                    if (sr.Exists("Entity") || sr.Exists("Entity.Hash"))
                    {
                        fieldHash = sr.ReadInt32("Entity.Hash");
                        if ((fieldHash != 0) && (sr.StringReader.Exists(fieldHash)))
                        {
                            this.Entity = (EncounterEntityType)(sr.StringReader.Objects[fieldHash]);
                        }
                        else
                        {
                            Entity = new EncounterEntityType();
                            fields = sr.ReadObject("Entity");
                            Entity.Deserialize(fields, isStatic);
                            if (fieldHash != 0)
                            {
                                sr.StringReader.Objects[fieldHash] = Entity;
                            }
                        }
                    }
                }
                if (sr.Exists("Family.ObjectID"))
                {
                    staticCode = sr.ReadInt64("Family.ObjectID");
                    if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                    {
                        this.Family = (CreatureFamily)(ClassCreator.StaticObjects[staticCode]);
                    }
                }
                else
                {
                    if (sr.Exists("Family") || sr.Exists("Family.Hash"))
                    {
                        fieldHash = sr.ReadInt32("Family.Hash");
                        if ((fieldHash != 0) && (sr.StringReader.Exists(fieldHash)))
                        {
                            this.Family = (CreatureFamily)(sr.StringReader.Objects[fieldHash]);
                        }
                        else
                        {
                            Family = new CreatureFamily();
                            fields = sr.ReadObject("Family");
                            Family.Deserialize(fields, isStatic);
                            if (fieldHash != 0)
                            {
                                sr.StringReader.Objects[fieldHash] = Family;
                            }
                        }
                    }
                }
                if (sr.Exists("DeathType.ObjectID"))
                {
                    staticCode = sr.ReadInt64("DeathType.ObjectID");
                    if ((staticCode != 0) && (ClassCreator.StaticObjects.ContainsKey(staticCode)))
                    {
                        this.DeathType = (DeathType)(ClassCreator.StaticObjects[staticCode]);
                    }
                }
                else
                {
                    if (sr.Exists("DeathType") || sr.Exists("DeathType.Hash"))
                    {
                        fieldHash = sr.ReadInt32("DeathType.Hash");
                        if ((fieldHash != 0) && (sr.StringReader.Exists(fieldHash)))
                        {
                            this.DeathType = (DeathType)(sr.StringReader.Objects[fieldHash]);
                        }
                        else
                        {
                            DeathType = new DeathType();
                            fields = sr.ReadObject("DeathType");
                            DeathType.Deserialize(fields, isStatic);
                            if (fieldHash != 0)
                            {
                                sr.StringReader.Objects[fieldHash] = DeathType;
                            }
                        }
                    }
                }
            }
        }
    }
}
