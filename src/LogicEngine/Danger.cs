/*
 * Represents a danger that occupies one hex of an area's map and moves across hexes each turn, and
 * saves and loads its state in several formats. NewTurn refills a per-turn hex budget from the
 * danger type's speed. CanMove checks that budget and the move behaviour, and MoveTo spends one
 * hex per step, moving the danger between the per-hex Dangers lists or destroying it when the
 * target hex has no data. The rest of the class persists ID, Type, MoveBehaviour, Coord and
 * ParentArea through dictionary packing, fixed-order binary, tagged version-safe binary, a
 * line-item file format and a string tree with mod overlays. Each format writes registered static
 * objects as IDs and shared objects once per pass, so every reader must be paired with the writer
 * of the same format.
 */
using System.Collections.Generic;
using UnityEngine;
using DeInspektor;
using System.IO;
using System;
using System.Linq;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Runtime.CompilerServices;

namespace LogicEngine
{ 
    /// <summary>
    /// Runtime and serialized state of one danger. The movement members use hexesLeft, which is not
    /// persisted by any format here, so a loaded or cloned danger cannot move until NewTurn runs.
    /// </summary>
    public class Danger : BaseObject, ICanMove, IHasCoord, IPackable, IClonable
    {
        /// <summary>
        /// Gives a new empty list when the danger has no parent area, so CanMoveTo then returns
        /// false for every hex. Otherwise it gives the allowed biome list of the area's type.
        /// </summary>
        public List<clBiomeType> Biomes => ParentArea == null ? new List<clBiomeType>() : ParentArea.Type.AllowedBiomes;
        /// <summary>
        /// Interpolating a null Type yields an empty string rather than throwing.
        /// </summary>
        public override string ToString()
        {
            return $"{Type}";
        }
        /// <summary>
        /// Raised as the last step of DestroyDanger, after the danger has been taken out of its
        /// parent area, and also when it had no area.
        /// </summary>
        public Action Destroyed;
        /// <summary>
        /// When set, MoveTo passes the arrival callback to this handler instead of calling it, so
        /// the handler must invoke that callback itself or the arrival is never reported.
        /// </summary>
        public Action<Action> OnMove { get; set; }
        /// <summary>
        /// Hexes this danger may still move this turn. It starts at zero, NewTurn sets it to the
        /// type's speed, MoveTo lowers it by one per step and DestroyDanger zeroes it.
        /// </summary>
        private int hexesLeft;
        /// <summary>
        /// Read-write view of the Coord field. Assigning it only changes Coord and does not move
        /// the danger between hex Dangers lists the way MoveTo does.
        /// </summary>
        public HexCoord Coordinate 
        { 
            get
            {
                return Coord;
            }
            set
            {
                Coord = value;
            }
        }

        /// <summary>
        /// May return null when the behaviour lookup in the gameplay constructor found none, and
        /// CanMove treats that as unable to move.
        /// </summary>
        public MoveBehaviour GetMoveBehaviour()
        {
            return MoveBehaviour;
        }

        /// <summary>
        /// Read from the type on each access, not stored on the danger.
        /// </summary>
        public int MoveChance { get { return Type.MoveChance; } }
        /// <summary>
        /// Gameplay constructor. Unlike the parameterless constructor it does not raise
        /// OnObjectCreated. It leaves hexesLeft at zero, so NewTurn must run before the first move.
        /// </summary>
        public Danger(DangerType type, Area area, HexCoord startCoord)
        {
            ParentArea = area;
            this.Type = type;
            this.Coord = startCoord;
            // Resolves the behaviour object from the setting held by the danger type, so two
            // dangers of one type get whatever BehaviourLogic returns for that setting.
            this.MoveBehaviour = BehaviourLogic.GetMoveBehaviour(type.MoveBehaviour);
        }
        /// <summary>
        /// Both conditions must hold. For example, with Speed 2, after NewTurn two MoveTo calls
        /// succeed and CanMove is false before a third.
        /// </summary>
        public bool CanMove()
        {
            return MoveBehaviour != null && hexesLeft > 0;
        }
        
        /// <summary>
        /// Allowed only when the target hex's biome is in Biomes. A hex with no data gives a null
        /// biome through the null-conditional, which matches only if the list itself holds null.
        /// </summary>
        public bool CanMoveTo(HexCoord coord)
        {
            return Biomes.Contains(MapUtils.CoordData(coord)?.BiomeType);
        }

        /// <summary>
        /// Returns false as soon as any hex effect of the type prohibits the creature's realm. A
        /// type with no hex effects lets every creature in.
        /// </summary>
        public bool CanEnter(CreatureType creatureType)
        {
            foreach (HexEffectType effect in Type.HexEffects)
            {
                if (effect.ProhibitedRealms.Contains(creatureType.Realm)) return false;
            }
            return true;
        }

        /// <summary>
        /// Performs no CanMove or CanMoveTo check, so callers must test those first. The hex budget
        /// is spent before the target is examined, so even a step onto a hex with no data costs one
        /// hex.
        /// </summary>
        public virtual void MoveTo(HexCoord target, Action OnArrive)
        {
            hexesLeft--;
            // A target without hex data destroys the danger. In that case OnArrive and OnMove are
            // never called and the danger stays listed on its old hex.
            if (MapUtils.CoordData(target) == null)
            {
                DestroyDanger();
                return;
            }
            // Must run while Coord still names the old hex, because Coord is the key used to find
            // the list. Reassigning Coord first would leave the danger listed on the old hex.
            MapUtils.CoordData(Coord).Dangers.Remove(this);
            Coord = target;
            MapUtils.CoordData(Coord).Dangers.Add(this);
            // Hands arrival to OnMove when one is attached. Otherwise OnArrive is called directly,
            // and a null OnArrive is simply skipped.
            if(OnMove != null) OnMove(OnArrive);
            else if (OnArrive != null) OnArrive();
        }

        /// <summary>
        /// Refills the per-turn budget. It replaces whatever was left rather than adding to it, so
        /// unused hexes do not carry over.
        /// </summary>
        public void NewTurn()
        {
            hexesLeft = GetSpeed();
        }
        public int GetSpeed()
        {
            return Type.Speed;
        }

        /// <summary>
        /// Zeroes the budget so CanMove is false from here on. It removes the danger from the
        /// parent area only when the area still lists it, so a second call does not call
        /// RemoveDanger again, but it does raise Destroyed again.
        /// </summary>
        public virtual void DestroyDanger()
        {
            hexesLeft = 0;
            if (ParentArea != null && ParentArea.Dangers.Contains(this))
            {
                ParentArea.RemoveDanger(this);
            }
            Destroyed?.Invoke();
        }

        public HexCoord GetCoord()
        {
            return this.Coord;
        }


        public override string EditorObjectName {  get; set; }
        /// <summary>
        /// A nonzero value marks this danger as a registered static instance. Pack then emits only
        /// a reference string, and the binary writers used by an owner emit only the ID.
        /// </summary>
        public override long Static_ObjectID { get => Danger_ObjectID; }

        /// <summary>
        /// Reader for one field's value in the version-safe binary format, applied to the object
        /// being filled.
        /// </summary>
        private delegate void DReadDangerField(GBufferReader br, Danger obj);
        /// <summary>
        /// Built once by the static constructor. Each field's reader is stored under two keys, one
        /// built from a numeric pair and one from the field name and type strings.
        /// DeserializeFieldVersionSafe tries the first key read from the stream and falls back to
        /// the second.
        /// </summary>
        private static Dictionary<string, DReadDangerField> ReadField;
        /// <summary>
        /// Hook raised by the parameterless constructor, which UnPack and every deserializer use to
        /// create instances. The gameplay and copy constructors do not raise it.
        /// </summary>
        public static Action<Danger> OnObjectCreated;
        
        static Danger ()
        {
           ReadField = new Dictionary<string, DReadDangerField>(); 
           // The ID value is stored inline with no reference tag.
           ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(0x31826FA7165422C5,0x0000000000000008)] = delegate (GBufferReader br, Danger obj)
            {
                obj.ID = br.ReadInt64();
            };
               // Reference tag scheme shared with SerializeBinVersionSafe. A tag of -1 means null.
               // A tag of -2 means a static object ID follows, and an ID of 0 or one not
               // registered gives null. Any other tag is an object key: a key already read reuses
               // that instance, while a new key is followed by a class name and then the object's
               // body.
               ReadField[Utils.GetHash("Type", "DangerType")] = ReadField[Utils.GetHash(0x33679CF0610D0CED,0x6B660B734E061114)] = delegate (GBufferReader br, Danger obj)
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                {
                    obj.Type = null;
                }
                else
                if (t == -2)
                {
                    Int64 u;
                    u = br.ReadInt64();
                    if (u != 0 && ClassCreator.StaticObjects.ContainsKey(u))
                    {
                        obj.Type = (DangerType)ClassCreator.StaticObjects[u];
                    }
                    else 
                    {
                        obj.Type = null;
                    }
                }
                else
                {
                
                    if (br.ContainReadObject(t))
                    {
                        obj.Type = (DangerType)br.GetReadObject(t);
                    }
                    else
                    {
                        // The class name read here is the string a nested SerializeBinVersionSafe
                        // writes first. An unknown name makes Create yield nothing, and the field
                        // becomes null.
                        obj.Type = ClassCreator.Create(br.ReadString()) as DangerType;
                        if (obj.Type!=null)
                        {
                            // The new object is recorded under its key before its body is read, so
                            // a reference back to the same key inside that body resolves to this
                            // instance instead of creating a second one.
                            br.AddToReadObject(t, obj.Type);
                            obj.Type.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
               // Same tag scheme as Type: -1 for null, -2 for a static ID, otherwise an object key
               // that is reused or read in full.
               ReadField[Utils.GetHash("MoveBehaviour", "MoveBehaviour")] = ReadField[Utils.GetHash(0x2768794EC2058DC3,0x3F4B28B2D60DF101)] = delegate (GBufferReader br, Danger obj)
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                {
                    obj.MoveBehaviour = null;
                }
                else
                if (t == -2)
                {
                    Int64 u;
                    u = br.ReadInt64();
                    if (u != 0 && ClassCreator.StaticObjects.ContainsKey(u))
                    {
                        obj.MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[u];
                    }
                    else 
                    {
                        obj.MoveBehaviour = null;
                    }
                }
                else
                {
                
                    if (br.ContainReadObject(t))
                    {
                        obj.MoveBehaviour = (MoveBehaviour)br.GetReadObject(t);
                    }
                    else
                    {
                        obj.MoveBehaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                        if (obj.MoveBehaviour!=null)
                        {
                            br.AddToReadObject(t, obj.MoveBehaviour);
                            obj.MoveBehaviour.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
               // Coord has no reference tag. Its value is always present and is read directly.
               ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(0x43687D522F062D54,0x2F1AC62CF80774C8)] = delegate (GBufferReader br, Danger obj)
            {
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            };
               // Same tag scheme as Type. Because an area can list this danger in its own Dangers,
               // recording the area before reading its body lets a back reference resolve without
               // looping.
               ReadField[Utils.GetHash("ParentArea", "Area")] = ReadField[Utils.GetHash(0x0B688381C006CD6A,0x53679CDFEC0D066D)] = delegate (GBufferReader br, Danger obj)
            {
                int t = 0;
                t = br.ReadInt32();
                if (t == -1)
                {
                    obj.ParentArea = null;
                }
                else
                if (t == -2)
                {
                    Int64 u;
                    u = br.ReadInt64();
                    if (u != 0 && ClassCreator.StaticObjects.ContainsKey(u))
                    {
                        obj.ParentArea = (Area)ClassCreator.StaticObjects[u];
                    }
                    else 
                    {
                        obj.ParentArea = null;
                    }
                }
                else
                {
                
                    if (br.ContainReadObject(t))
                    {
                        obj.ParentArea = (Area)br.GetReadObject(t);
                    }
                    else
                    {
                        obj.ParentArea = ClassCreator.Create(br.ReadString()) as Area;
                        if (obj.ParentArea!=null)
                        {
                            br.AddToReadObject(t, obj.ParentArea);
                            obj.ParentArea.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Constructor used by unpacking and deserialization, which fill the fields afterwards. It
        /// leaves the fields at their defaults and lets OnObjectCreated observe each new instance.
        /// </summary>
        public Danger()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }
        // ------------------------------------------------------------
        public int Pack_Num;
        /// <summary>
        /// Pack_ID is the pass ID that last packed this object, and Pack_Num is the index it
        /// received in that pass. They let Pack emit a back reference instead of a second copy
        /// within one pass.
        /// </summary>
        public Int64 Pack_ID;
        /// <summary>
        /// Nonzero only for instances registered as static, which Deserialize sets when isStatic is
        /// true. Static_ObjectID returns this value.
        /// </summary>
        public Int64 Danger_ObjectID;
        // ------------------------------------------------------------
        public DangerType Type;
        public MoveBehaviour MoveBehaviour;
        /// <summary>
        /// Unlike the three reference fields, Coord is written by every serializer here without a
        /// null check or reference tag.
        /// </summary>
        public HexCoord Coord;
        public Area ParentArea;

        /// <summary>
        /// Adds nothing of its own and passes only the list to the base, so goInDeep is not
        /// forwarded.
        /// </summary>
        public override void GetFieldList(List<System.Object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }

        /// <summary>
        /// Forwards both arguments unchanged.
        /// </summary>
        public override void GetAbilityFieldList(List<System.Object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~Danger()
        {
        }

        /// <summary>
        /// Shallow copy: the ID is copied and the three references are shared with the source
        /// rather than duplicated. hexesLeft, the pack stamps, Danger_ObjectID and the events are
        /// left as they are. A null source does nothing.
        /// </summary>
        public void CopyFrom(Danger obj)
        {
            if (obj == null) return;
            this.ID = obj.ID;
            this.Type = obj.Type;
            this.MoveBehaviour = obj.MoveBehaviour;
            this.Coord = obj.Coord;
            this.ParentArea = obj.ParentArea;
        }

        /// <summary>
        /// Copy constructor used by the clone methods. The copy gets a fresh ID from Uin.NewUIN and
        /// a zero move budget, and OnObjectCreated is not raised. A null source leaves every field
        /// at its default.
        /// </summary>
        public Danger(Danger obj)
        {
            if (obj == null) return;
            this.ID = Uin.NewUIN;
            if (obj.Type != null)
            {
                // An object registered in ClassCreator.StaticObjects is shared definition data, so
                // the copy points to the same instance. An unregistered one is duplicated through
                // its own copy constructor.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    this.Type = obj.Type;
                }
                else
                {
                    this.Type = new DangerType(obj.Type);
                }
            }
            else
            {
                this.Type = null;
            }
            if (obj.MoveBehaviour != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.MoveBehaviour.Static_ObjectID))
                {
                    this.MoveBehaviour = obj.MoveBehaviour;
                }
                else
                {
                    this.MoveBehaviour = new MoveBehaviour(obj.MoveBehaviour);
                }
            }
            else
            {
                this.MoveBehaviour = null;
            }
            // Coord is assigned directly with no static-object check.
            this.Coord = obj.Coord;
            if (obj.ParentArea != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.ParentArea.Static_ObjectID))
                {
                    this.ParentArea = obj.ParentArea;
                }
                else
                {
                    this.ParentArea = new Area(obj.ParentArea);
                }
            }
            else
            {
                this.ParentArea = null;
            }
        }

        /// <summary>
        /// Clears each member before the base state. None of Type, MoveBehaviour, Coord or
        /// ParentArea is checked for null, so all must be set before calling it.
        /// </summary>
        public override void Clear()
        {
            Type.Clear();
            MoveBehaviour.Clear();
            Coord.Clear();
            ParentArea.Clear();
            base.Clear();
        }


        /// <summary>
        /// This and the next two methods return the same kind of copy through the copy constructor
        /// and differ only in declared return type.
        /// </summary>
        public Danger Clone()
        {
            Danger res = new Danger(this);
            return res;
        }

        public System.Object CloneObject()
        {
            System.Object res = new Danger(this);
            return res;
        }

        public BaseObject CloneParent()
        {
            BaseObject res = new Danger(this);
            return res;
        }

        /// <summary>
        /// Starts a new packing pass and returns the flat list of packed dictionaries. UnPackObject
        /// expects the root object at index 0.
        /// </summary>
        public override List<Dictionary<string, System.Object>> PackObject()
        {
            List<Dictionary<string, System.Object>> packList = new List<Dictionary<string, System.Object>>();
            // ClassCreator.NewPackID gives each call a new pass id, so Pack_ID values stamped by an
            // earlier pass do not match and objects are packed afresh.
            Int64 packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form "ClassName#number". A static object gives
        /// "Danger#" plus its static ID and adds no entry. An object already packed in this pass
        /// gives its earlier index. Otherwise a new dictionary is appended and its index is
        /// returned; for example, the first object of a pass becomes "Danger#0".
        /// </summary>
        public override System.Object Pack(List<Dictionary<string, System.Object>> packList, Int64 packID)
        {
            // Uses the runtime type name, so a subclass instance is tagged with its own class name
            // rather than "Danger".
            string className = this.GetType().Name;
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return className + "#" + Static_ObjectID;
            }
            if (this.Pack_ID == packID)
            {
                return className + "#" + Pack_Num;
            }
            var packObject = new Dictionary<string, System.Object>();
            var num = Global.AddItem(packList, packObject);
            // The stamp is set before the fields are packed. A cycle such as the parent area
            // listing this danger then comes back as a reference to this entry instead of
            // recursing without end.
            this.Pack_ID = packID;
            this.Pack_Num = num;
            packObject["Pack_Num"] = num;
            if (this.ID != 0)
            {
                // Stored as a string and converted back with Convert.ToInt64 in UnPack. A zero ID
                // is omitted, so unpacking leaves it at 0.
                packObject["ID"] = ID.ToString();
            }
            if (Type != null)
            {
                packObject["Type"] = Type.Pack(packList, packID);
            }
            if (MoveBehaviour != null)
            {
                packObject["MoveBehaviour"] = MoveBehaviour.Pack(packList, packID);
            }
            // Packed even when it holds default values. Type, MoveBehaviour and ParentArea are
            // omitted when null.
            packObject["Coord"] = Coord.Pack(packList, packID);
            if (ParentArea != null)
            {
                packObject["ParentArea"] = ParentArea.Pack(packList, packID);
            }
            return className + "#" + num;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry. Otherwise it unpacks from
        /// index 0 with a fresh map from index to created object, so shared entries come back as
        /// shared instances.
        /// </summary>
        public new static Danger UnPackObject(List<Dictionary<string, System.Object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, System.Object>();
                return (Danger)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// An ID with any of its upper 32 bits set is treated as a static object ID and looked up
        /// in ClassCreator.StaticObjects, giving null when it is unknown. A smaller ID is a pack
        /// index; for example, 3 selects packList[3]. An index already created returns that
        /// instance, and an index past the end returns null.
        /// </summary>
        public static new System.Object UnPack(List<Dictionary<string, System.Object>> packList, Int64 id, Dictionary<int, System.Object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
            }
            else
            {
                var num = (int)id;
                System.Object res;
                if (objList.TryGetValue(num, out res))
                {
                    return res;
                }
                if (num < packList.Count)
                {
                    Dictionary<string, object> packObject = packList[num];
                    Danger obj = new Danger();
                    // The object is recorded before its fields are read, so a nested entry that
                    // refers back to this index gets this same instance.
                    objList[num] = obj;
                    if (packObject.TryGetValue("Pack_Num", out res))
                    {
                        obj.Pack_Num = Convert.ToInt32(res);
                    }
                    if (packObject.TryGetValue("ID", out res))
                    {
                        obj.ID = Convert.ToInt64(res);
                    }
                    if (packObject.TryGetValue("Type", out res))
                    {
                        // ClassCreator.UnPack resolves the reference value that Pack stored, which
                        // is either a static ID or an index entry, using the same index map.
                        obj.Type = (DangerType)ClassCreator.UnPack(res, packList, objList);
                    }
                    if (packObject.TryGetValue("MoveBehaviour", out res))
                    {
                        obj.MoveBehaviour = (MoveBehaviour)ClassCreator.UnPack(res, packList, objList);
                    }
                    if (packObject.TryGetValue("Coord", out res))
                    {
                        obj.Coord = (HexCoord)ClassCreator.UnPack(res, packList, objList);
                    }
                    if (packObject.TryGetValue("ParentArea", out res))
                    {
                        obj.ParentArea = (Area)ClassCreator.UnPack(res, packList, objList);
                    }
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the fixed-order binary form uncompressed. The file is replaced if it exists.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// The raw buffer from SerializeBin(GBufferWriter) is returned without compression.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {

                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// The buffer passes through Utils.CompressData before it is returned.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {

                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Fixed-order binary layout: the class name, the ID, then Type, MoveBehaviour, Coord and
        /// ParentArea in that order, with no field names. DeserializeBin must read exactly this
        /// order, so adding or reordering a field changes both methods together.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The leading class name is what an owner's reader passes to ClassCreator.Create for a
            // nested object. The top-level byte readers skip it before calling DeserializeBin.
            bw.Write("Danger");
            bw.Write(ID);
            int len;
            // Reference tags: -1 for null, -2 followed by the static ID, otherwise the object's
            // HashID as its key.
            if (Type == null)
            {
                bw.Write(-1);
            }
            else 
            if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                len = Type.HashID;
                bw.Write(len);
                // The body is written only the first time this writer sees the key. Later
                // references write the key alone, and the reader resolves them from the objects it
                // has already read.
                if (!bw.ContainSavedObject(len))
                {
                    bw.AddToSaveObject(len);
                    Type.SerializeBin(bw);
                }
            }
            if (MoveBehaviour == null)
            {
                bw.Write(-1);
            }
            else 
            if (MoveBehaviour.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(MoveBehaviour.Static_ObjectID);
            }
            else
            {
                len = MoveBehaviour.HashID;
                bw.Write(len);
                if (!bw.ContainSavedObject(len))
                {
                    bw.AddToSaveObject(len);
                    MoveBehaviour.SerializeBin(bw);
                }
            }
            // Coord is written inline with no tag, so it must not be null here.
            Coord.SerializeBin(bw);
            if (ParentArea == null)
            {
                bw.Write(-1);
            }
            else 
            if (ParentArea.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(ParentArea.Static_ObjectID);
            }
            else
            {
                len = ParentArea.HashID;
                bw.Write(len);
                if (!bw.ContainSavedObject(len))
                {
                    bw.AddToSaveObject(len);
                    ParentArea.SerializeBin(bw);
                }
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
        /// <summary>
        /// Version-safe form without compression. The class name written first is skipped by the
        /// matching byte-array reader.
        /// </summary>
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
        /// Tagged binary layout: the class name, the number of field blocks, then one block per
        /// field. Each block holds a numeric key string, a name-and-type key string, an int holding
        /// the block's end position, and the value. The count must match the blocks written, so
        /// adding a field means raising the count, writing a block and adding a ReadField entry.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Danger");
            bw.Write(5);
                    bw.Write(Utils.GetHash(0x31826FA7165422C5, 0x0000000000000008));//(ID)
                    bw.Write(Utils.GetHash("ID", "long"));
                    // The position is recorded, a placeholder int is written, and after the value
                    // the writer seeks back to overwrite the placeholder with the end position.
                    // For example, a placeholder at 40 and a value ending at 52 leave 52 stored at
                    // 40. The writer then returns to 52.
                    int len_ID = bw.Position;
                    bw.Write(len_ID);
							bw.Write(ID);
                    int len_end_ID = bw.Position;
                    bw.Position = len_ID;
                    bw.Write(len_end_ID);
                    bw.Position = len_end_ID;
                    bw.Write(Utils.GetHash(0x33679CF0610D0CED, 0x6B660B734E061114));//(Type)
                    bw.Write(Utils.GetHash("Type", "DangerType"));
                    int len_Type = bw.Position;
                    bw.Write(len_Type);
                            // Holds each reference field's object key. It follows the same -1 / -2
                            // / key scheme as SerializeBin, but nested bodies use the version-safe
                            // form.
                            int len; 
                            if (Type == null)
                            {
                                bw.Write(-1);
                            }
                            else 
                            if (Type.Static_ObjectID!=0)
                            {
                                bw.Write(-2);
                                bw.Write(Type.Static_ObjectID);
                            }
                            else
                            {
                    			len = Type.HashID;
                    			bw.Write(len);
                    			if (!bw.ContainSavedObject(len))
                    			{
                    				bw.AddToSaveObject(len);
                    				// The nested body starts with its own class name and field
                    				// count, which is what the Type reader in ReadField consumes
                    				// after the key.
                    				Type.SerializeBinVersionSafe(bw);
                    			}
                            }
                    int len_end_Type = bw.Position;
                    bw.Position = len_Type;
                    bw.Write(len_end_Type);
                    bw.Position = len_end_Type;
                    bw.Write(Utils.GetHash(0x2768794EC2058DC3, 0x3F4B28B2D60DF101));//(MoveBehaviour)
                    bw.Write(Utils.GetHash("MoveBehaviour", "MoveBehaviour"));
                    int len_MoveBehaviour = bw.Position;
                    bw.Write(len_MoveBehaviour);
                            if (MoveBehaviour == null)
                            {
                                bw.Write(-1);
                            }
                            else 
                            if (MoveBehaviour.Static_ObjectID!=0)
                            {
                                bw.Write(-2);
                                bw.Write(MoveBehaviour.Static_ObjectID);
                            }
                            else
                            {
                    			len = MoveBehaviour.HashID;
                    			bw.Write(len);
                    			if (!bw.ContainSavedObject(len))
                    			{
                    				bw.AddToSaveObject(len);
                    				MoveBehaviour.SerializeBinVersionSafe(bw);
                    			}
                            }
                    int len_end_MoveBehaviour = bw.Position;
                    bw.Position = len_MoveBehaviour;
                    bw.Write(len_end_MoveBehaviour);
                    bw.Position = len_end_MoveBehaviour;
                    // The Coord block holds Coord's own version-safe form with no reference tag,
                    // matching the Coord entry in ReadField.
                    bw.Write(Utils.GetHash(0x43687D522F062D54, 0x2F1AC62CF80774C8));//(Coord)
                    bw.Write(Utils.GetHash("Coord", "HexCoord"));
                    int len_Coord = bw.Position;
                    bw.Write(len_Coord);
                                Coord.SerializeBinVersionSafe(bw);
                    int len_end_Coord = bw.Position;
                    bw.Position = len_Coord;
                    bw.Write(len_end_Coord);
                    bw.Position = len_end_Coord;
                    bw.Write(Utils.GetHash(0x0B688381C006CD6A, 0x53679CDFEC0D066D));//(ParentArea)
                    bw.Write(Utils.GetHash("ParentArea", "Area"));
                    int len_ParentArea = bw.Position;
                    bw.Write(len_ParentArea);
                            if (ParentArea == null)
                            {
                                bw.Write(-1);
                            }
                            else 
                            if (ParentArea.Static_ObjectID!=0)
                            {
                                bw.Write(-2);
                                bw.Write(ParentArea.Static_ObjectID);
                            }
                            else
                            {
                    			len = ParentArea.HashID;
                    			bw.Write(len);
                    			if (!bw.ContainSavedObject(len))
                    			{
                    				bw.AddToSaveObject(len);
                    				ParentArea.SerializeBinVersionSafe(bw);
                    			}
                            }
                    int len_end_ParentArea = bw.Position;
                    bw.Position = len_ParentArea;
                    bw.Write(len_end_ParentArea);
                    bw.Position = len_end_ParentArea;
        }
        /// <summary>
        /// A missing file leaves the object unchanged and reports nothing.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Decompresses the whole file with Utils.DecompressData before parsing, matching
        /// SerializeToBinFileZip.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the class name that SerializeBin writes first, then reads the fields.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString(); // Class Name
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString(); // Class Name
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in the fixed order written by SerializeBin. Nested objects created here are
        /// filled through DeserializeBin, matching the SerializeBin that wrote them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int t = 0;
            // The caller must already have consumed the class name, so the ID is the first value
            // read here.
            ID = br.ReadInt64();
            // Reference tag for Type: -1 for null, -2 for a static ID, otherwise an object key.
            t = br.ReadInt32();
            if (t == -1)
            {
                Type = null;
            }
            else
            if (t == -2)
            {
                Int64 u;
                u = br.ReadInt64();
                if (u != 0 && ClassCreator.StaticObjects.ContainsKey(u))
                {
                    Type = (DangerType)ClassCreator.StaticObjects[u];
                }
                else 
                {
                    Type = null;
                }
            }
            else
            {
            
                if (br.ContainReadObject(t))
                {
                    Type = (DangerType)br.GetReadObject(t);
                }
                else
                {
                    // A new key is followed by the nested object's class name, as written at the
                    // start of its SerializeBin. An unknown name yields null.
                    Type = ClassCreator.Create(br.ReadString()) as DangerType;
                    if (Type!=null)
                    {
                        // Recorded before its body is read, so a back reference inside that body
                        // resolves to this instance.
                        br.AddToReadObject(t, Type);
                        Type.DeserializeBin(br);
                    }
                }
            }
            // MoveBehaviour uses the same tag scheme and order as Type.
            t = br.ReadInt32();
            if (t == -1)
            {
                MoveBehaviour = null;
            }
            else
            if (t == -2)
            {
                Int64 u;
                u = br.ReadInt64();
                if (u != 0 && ClassCreator.StaticObjects.ContainsKey(u))
                {
                    MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[u];
                }
                else 
                {
                    MoveBehaviour = null;
                }
            }
            else
            {
            
                if (br.ContainReadObject(t))
                {
                    MoveBehaviour = (MoveBehaviour)br.GetReadObject(t);
                }
                else
                {
                    MoveBehaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                    if (MoveBehaviour!=null)
                    {
                        br.AddToReadObject(t, MoveBehaviour);
                        MoveBehaviour.DeserializeBin(br);
                    }
                }
            }
        Coord = HexCoord.DeserializeObjectVersionSafe(br);
            // ParentArea uses the same tag scheme. Its key lookup lets an area that has already
            // been read be reused instead of being read again.
            t = br.ReadInt32();
            if (t == -1)
            {
                ParentArea = null;
            }
            else
            if (t == -2)
            {
                Int64 u;
                u = br.ReadInt64();
                if (u != 0 && ClassCreator.StaticObjects.ContainsKey(u))
                {
                    ParentArea = (Area)ClassCreator.StaticObjects[u];
                }
                else 
                {
                    ParentArea = null;
                }
            }
            else
            {
            
                if (br.ContainReadObject(t))
                {
                    ParentArea = (Area)br.GetReadObject(t);
                }
                else
                {
                    ParentArea = ClassCreator.Create(br.ReadString()) as Area;
                    if (ParentArea!=null)
                    {
                        br.AddToReadObject(t, ParentArea);
                        ParentArea.DeserializeBin(br);
                    }
                }
            }
        }
        /// <summary>
        /// Creates a new Danger from a full buffer, skipping the leading class name first.
        /// </summary>
        public static new Danger DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString(); // Class Name
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Expects the reader to be positioned just after the class name. The new object is created
        /// through the parameterless constructor, so OnObjectCreated fires before the fields are
        /// filled.
        /// </summary>
        public static new Danger DeserializeObject(GBufferReader br)
        {
            Danger obj = new Danger();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count and then that many field blocks. Any exception stops the loop,
        /// logs its message through Error.AddError and makes the result false. Fields read before
        /// the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            int cnt;
            try
            {
                cnt = br.ReadInt32();
                for (int i = 0; i < cnt; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                res = false;
                Error.AddError(e.Message);
            }
            return res;
        }
        /// <summary>
        /// Reads a block's two keys and its end position, then dispatches to the matching reader.
        /// The first key is tried first and the name-and-type key second. A block whose keys are
        /// both unknown is skipped by jumping to the stored end position, so unrecognised fields do
        /// not stop the load.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            int pos;
			string hashID = "";
			string hashName = "";
            hashID = br.ReadString();
            hashName = br.ReadString();

            pos = br.ReadInt32();
            // When a reader is found, the end position is not used, so each reader must consume
            // exactly the bytes of its block.
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Danger." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Danger." + hashName + " not found. Goto next field.");
                    // Jumping to the end position written by the placeholder patch lands at the
                    // start of the next block.
                    br.Position = pos;
                }
            }
        }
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
        /// Skips the class name before reading the counted field blocks.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString(); // Class Name
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString(); // Class Name
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Creates a new Danger from a full version-safe buffer, skipping the class name first.
        /// </summary>
        public static new Danger DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString(); // Class Name
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// The bool result from DeserializeBinVersionSafe is dropped, so a partly read object is
        /// still returned.
        /// </summary>
        public static new Danger DeserializeObjectVersionSafe(GBufferReader br)
        {
            Danger obj = new Danger();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Raises the progress maximum by one for each item Save will write, so the progress bar
        /// reaches its end. It counts one for the opening item, one for a nonzero ID, one for each
        /// static or repeated reference, recurses into first-seen nested objects, and adds one for
        /// the closing item.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (ID != 0)
            {
                pc.IncMax(1);
            }
            if (Type != null)
            {
                if (Type.DangerType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // Uses the same ObjSet-by-GetHashCode test as Save. An object counted in full
                    // once is counted as a single reference item after that. For example, a Type
                    // shared by two dangers adds its full size once and then 1.
                    if (!pc.ObjSet.Contains(Type.GetHashCode()))
                    {
                        pc.ObjSet.Add(Type.GetHashCode());
                        Type.CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
            }
            if (MoveBehaviour != null)
            {
                if (MoveBehaviour.MoveBehaviour_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(MoveBehaviour.GetHashCode()))
                    {
                        pc.ObjSet.Add(MoveBehaviour.GetHashCode());
                        MoveBehaviour.CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
            }

            Coord.CalcMaxSize(pc);
            
            if (ParentArea != null)
            {
                if (ParentArea.Area_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(ParentArea.GetHashCode()))
                    {
                        pc.ObjSet.Add(ParentArea.GetHashCode());
                        ParentArea.CalcMaxSize(pc);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
            }
            pc.MaxValue++;
        }
		
        /// <summary>
        /// Counts the progress total first when a tracker is given, builds the whole item stream in
        /// memory, then writes it to the file in one step.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] res = null;
            using (FileStringSaver fss = new FileStringSaver(prg))
            {
                // The root's hash is GetHashCode cast to uint and written as a string, matching
                // the uint parse that Load uses for reference hashes.
                Save(fss, "Danger", "4F679CECBA0D09AB", ((uint)GetHashCode()).ToString());
                res = fss.ToArray();
            }
            File.WriteAllBytes(fileName, res);
        }
    	/// <summary>
    	/// Same content as Save, but the saver is constructed with the file name instead of being
    	/// collected in memory first.
    	/// </summary>
    	public override void SaveStr(string fileName, ProgressCalc prg = null)
    	{
    	    if (prg != null)
    	    {
    	        CalcMaxSize(prg);
    	    }
    	    using (FileStringSaver fs = new FileStringSaver(fileName, prg))
    	    {
					Save(fs, "Danger", "4F679CECBA0D09AB", ((uint)GetHashCode()).ToString());
    	    }
    	}
        /// <summary>
        /// Writes this object as a block. An 'O' item opens it, carrying the class and field
        /// identifiers when objID is not empty. Plain fields become 'P' items, and an 'E' item with
        /// objID as its FieldID closes it. Nested objects are written as their own O-to-E blocks
        /// inside this one.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID!="") fs.Write(new FSItem('O') {Name=objName,FieldType="Class",ClassID="4F679CECBA0D09AB",FieldID=objID, KeyValue=key,Hash=objHash});
            else fs.Write(new FSItem('O') {Name=objName, KeyValue=key, Hash=objHash});
            // A zero ID is not written, so Load then leaves the existing ID unchanged.
            if (ID != 0)
            {
                    fs.Write(new FSItem('P') {Name="ID",FieldType="Long",FieldID="31826FA7165422C5",Value=ID.ToString()});
            }
            if (Type != null)
            {
                // A static Type is written as a single 'P' item holding its static ID, which Load
                // resolves through ClassCreator.StaticObjects.
                if (Type.DangerType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') {Name="Type",ClassID="6B660B734E061114",FieldType="Class",FieldID="33679CF0610D0CED",StaticID=Type.DangerType_ObjectID.ToString()});
                }
                else
                {
                    // The first time a Type is seen it is saved as a full nested block. Any later
                    // reference in the same saver writes only a 'P' item with its hash, which Load
                    // resolves from the objects it has already loaded.
                    if (!fs.ObjSet.Contains(Type.GetHashCode()))
                    {
                        fs.ObjSet.Add(Type.GetHashCode());
                        Type.Save(fs, "Type",  "33679CF0610D0CED", ((uint)Type.GetHashCode()).ToString());
                    }
                    else{
                        fs.Write(new FSItem('P') {Name="Type",Hash=((uint)Type.GetHashCode()).ToString(),ClassID="6B660B734E061114",FieldType="Class",FieldID="33679CF0610D0CED"});
                    }
                }
            }
            if (MoveBehaviour != null)
            {
                if (MoveBehaviour.MoveBehaviour_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') {Name="MoveBehaviour",ClassID="3F4B28B2D60DF101",FieldType="Class",FieldID="2768794EC2058DC3",StaticID=MoveBehaviour.MoveBehaviour_ObjectID.ToString()});
                }
                else
                {
                    if (!fs.ObjSet.Contains(MoveBehaviour.GetHashCode()))
                    {
                        fs.ObjSet.Add(MoveBehaviour.GetHashCode());
                        MoveBehaviour.Save(fs, "MoveBehaviour",  "2768794EC2058DC3", ((uint)MoveBehaviour.GetHashCode()).ToString());
                    }
                    else{
                        fs.Write(new FSItem('P') {Name="MoveBehaviour",Hash=((uint)MoveBehaviour.GetHashCode()).ToString(),ClassID="3F4B28B2D60DF101",FieldType="Class",FieldID="2768794EC2058DC3"});
                    }
                }
            }
                    // Coord is always written as a full nested block with no static or repeat
                    // check.
                    Coord.Save(fs, "Coord",  "43687D522F062D54", ((uint)Coord.GetHashCode()).ToString());
            if (ParentArea != null)
            {
                if (ParentArea.Area_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') {Name="ParentArea",ClassID="53679CDFEC0D066D",FieldType="Class",FieldID="0B688381C006CD6A",StaticID=ParentArea.Area_ObjectID.ToString()});
                }
                else
                {
                    if (!fs.ObjSet.Contains(ParentArea.GetHashCode()))
                    {
                        fs.ObjSet.Add(ParentArea.GetHashCode());
                        ParentArea.Save(fs, "ParentArea",  "0B688381C006CD6A", ((uint)ParentArea.GetHashCode()).ToString());
                    }
                    else{
                        fs.Write(new FSItem('P') {Name="ParentArea",Hash=((uint)ParentArea.GetHashCode()).ToString(),ClassID="53679CDFEC0D066D",FieldType="Class",FieldID="0B688381C006CD6A"});
                    }
                }
            }
            // The closing item is what makes this object's Load return. Its FieldID equals the
            // objID the owner passed in, so an owner skipping a field stops at this item.
            fs.Write(new FSItem('E') {Name=objName,FieldID=objID});
        }
        /// <summary>
        /// Reads the whole file into memory first. A missing file leaves the object unchanged.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using(FileStringLoader fl = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fl);
                }
            }
        }
    	public override void LoadStr(string fileName, ProgressCalc prg = null)
    	{
    	    if (File.Exists(fileName))
    	    {
    	        using(FileStringLoader fs = new FileStringLoader(fileName, prg))
    	        {
    	            Load(fs);
    	        }
    	    }
    	}
        /// <summary>
        /// Reads items until an 'E' item or the end of input. Each item is dispatched on its
        /// FieldID, and unknown IDs are ignored. A known field whose type or class ID does not
        /// match is skipped by reading up to the 'E' item carrying that field's ID.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
                FSItem line = sr.Read();
                // Consumes the closing item of this object's block, so the owner continues with
                // the next field after it.
                if (line.Mode == 'E')
                {
                    return;
                }
                switch (line.FieldID)
                {
                    case "31826FA7165422C5": //ID
                        FSItem line0 = line;
                        if (line.FieldType == "Long")
                        {
                            if (line0.Mode=='E' && line0.FieldID=="31826FA7165422C5")
                            {
                                continue;
                            }
                            ID = line0.AsLong();
                            continue;
                        }
                        
                        if (line0.Mode=='E' && line0.FieldID=="31826FA7165422C5")
                        {
                            continue;
                        }
                        // Passes over a block of an unexpected type by reading up to its closing
                        // item. If no closing item appears, reading stops at the end of input.
                        do
                        {
                            line0 = sr.Read();
                            if (line0.Mode=='E' && line0.FieldID=="31826FA7165422C5")
                            {
                                break;
                            }
                        }while(!sr.EndFile);
                        continue;
        
                    case "33679CF0610D0CED": //DangerType
                        FSItem line1 = line;
                        if (line.FieldType == "Class" && line.ClassID == "6B660B734E061114")
                        {
                            if (line1.Mode=='E' && line1.FieldID=="33679CF0610D0CED")
                            {
                                continue;
                            }
                            DangerType newtype1 = null;
                            long id1 = 0;
                            uint uid1 = 0;
                            // Parses the static ID when present. An unparsable value leaves 0 and
                            // falls through to the hash lookup.
                            if (!string.IsNullOrEmpty(line1.StaticID) && line1.StaticID!="0")
                            {
                                long.TryParse(line1.StaticID, out id1);
                            }
                            if (id1 != 0 && ClassCreator.StaticObjects.ContainsKey(id1))
                            {
                                newtype1 = (DangerType)ClassCreator.StaticObjects[id1];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(line1.Hash) && line1.Hash!="0")
                                {
                                    uint.TryParse(line1.Hash, out uid1);
                                }
                                // A hash already registered by the loader reuses that instance,
                                // which is how a repeated 'P' reference from Save is resolved.
                                if (uid1!=0 && sr.Exists(uid1))
                                {
                                    newtype1 = (DangerType)sr.Objects[uid1];
                                }
                                else 
                                {
                                    // A 'P' item here is a reference to an object not yet known,
                                    // so the field becomes null. Any other mode opened a nested
                                    // block whose contents follow.
                                    if (line1.Mode != 'P')
                                    {
                                        newtype1 = new DangerType();
                                        // The object is registered under its hash before its block
                                        // is read, so references back to it inside the block find
                                        // this instance.
                                        if(uid1!=0) sr.Objects[uid1] = newtype1;
                                        newtype1.Load(sr);
                                    }
                                }
                            }
                            // Assigned even when null, so an unresolved reference clears any
                            // existing Type.
                            Type = newtype1;
                            continue;
                        }
                        
                        if (line1.Mode=='E' && line1.FieldID=="33679CF0610D0CED")
                        {
                            continue;
                        }
                        do
                        {
                            line1 = sr.Read();
                            if (line1.Mode=='E' && line1.FieldID=="33679CF0610D0CED")
                            {
                                break;
                            }
                        }while(!sr.EndFile);
                        continue;
                    case "2768794EC2058DC3": //MoveBehaviour
                        FSItem line2 = line;
                        if (line.FieldType == "Class" && line.ClassID == "3F4B28B2D60DF101")
                        {
                            if (line2.Mode=='E' && line2.FieldID=="2768794EC2058DC3")
                            {
                                continue;
                            }
                            MoveBehaviour newMoveBehaviour2 = null;
                            long id2 = 0;
                            uint uid2 = 0;
                            if (!string.IsNullOrEmpty(line2.StaticID) && line2.StaticID!="0")
                            {
                                long.TryParse(line2.StaticID, out id2);
                            }
                            if (id2 != 0 && ClassCreator.StaticObjects.ContainsKey(id2))
                            {
                                newMoveBehaviour2 = (MoveBehaviour)ClassCreator.StaticObjects[id2];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(line2.Hash) && line2.Hash!="0")
                                {
                                    uint.TryParse(line2.Hash, out uid2);
                                }
                                if (uid2!=0 && sr.Exists(uid2))
                                {
                                    newMoveBehaviour2 = (MoveBehaviour)sr.Objects[uid2];
                                }
                                else
                                {
                                    if (line2.Mode != 'P')
                                    {
                                        newMoveBehaviour2 = new MoveBehaviour();
                                        if(uid2!=0) sr.Objects[uid2] = newMoveBehaviour2;
                                        newMoveBehaviour2.Load(sr);
                                    }
                                }
                            }
                            MoveBehaviour = newMoveBehaviour2;
                            continue;
                        }
                        
                        if (line2.Mode=='E' && line2.FieldID=="2768794EC2058DC3")
                        {
                            continue;
                        }
                        do
                        {
                            line2 = sr.Read();
                            if (line2.Mode=='E' && line2.FieldID=="2768794EC2058DC3")
                            {
                                break;
                            }
                        }while(!sr.EndFile);
                        continue;
                    case "43687D522F062D54": //Coord
                        FSItem line3 = line;
                        if (line.FieldType == "Class" && line.ClassID == "2F1AC62CF80774C8")
                        {
                            if (line3.Mode=='E' && line3.FieldID=="43687D522F062D54")
                            {
                                continue;
                            }
                            // HexCoord's reader constructor consumes the nested Coord block,
                            // including its closing item.
                            Coord = new HexCoord(sr);
                            continue;
                        }
                        
                        if (line3.Mode=='E' && line3.FieldID=="43687D522F062D54")
                        {
                            continue;
                        }
                        do
                        {
                            line3 = sr.Read();
                            if (line3.Mode=='E' && line3.FieldID=="43687D522F062D54")
                            {
                                break;
                            }
                        }while(!sr.EndFile);
                        continue;
                    case "0B688381C006CD6A": //ParentArea
                        FSItem line4 = line;
                        if (line.FieldType == "Class" && line.ClassID == "53679CDFEC0D066D")
                        {
                            if (line4.Mode=='E' && line4.FieldID=="0B688381C006CD6A")
                            {
                                continue;
                            }
                            Area newArea4 = null;
                            long id4 = 0;
                            uint uid4 = 0;
                            if (!string.IsNullOrEmpty(line4.StaticID) && line4.StaticID!="0")
                            {
                                long.TryParse(line4.StaticID, out id4);
                            }
                            if (id4 != 0 && ClassCreator.StaticObjects.ContainsKey(id4))
                            {
                                newArea4 = (Area)ClassCreator.StaticObjects[id4];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(line4.Hash) && line4.Hash!="0")
                                {
                                    uint.TryParse(line4.Hash, out uid4);
                                }
                                if (uid4!=0 && sr.Exists(uid4))
                                {
                                    newArea4 = (Area)sr.Objects[uid4];
                                }
                                else 
                                {
                                    if (line4.Mode != 'P')
                                    {
                                        // Same resolution order as for Type: static ID, then known
                                        // hash, then a new Area read from the following block.
                                        newArea4 = new Area();
                                        if(uid4!=0) sr.Objects[uid4] = newArea4;
                                        newArea4.Load(sr);
                                    }
                                }
                            }
                            ParentArea = newArea4;
                            continue;
                        }
                        
                        if (line4.Mode=='E' && line4.FieldID=="0B688381C006CD6A")
                        {
                            continue;
                        }
                        do
                        {
                            line4 = sr.Read();
                            if (line4.Mode=='E' && line4.FieldID=="0B688381C006CD6A")
                            {
                                break;
                            }
                        }while(!sr.EndFile);
                        continue;
                    default:
                        continue;
                }
            }
        }
        
    	/// <summary>
    	/// Parses the text, finds the "Danger" object under the root and applies it only when it
    	/// has at least one field. The root object is freed in the finally block whether or not the
    	/// overlay succeeds.
    	/// </summary>
    	public override void LoadMod(string data)
    	{
    	    using (var sr = new GStringReader(data))
    	    {
    	        if (sr.RootObject != null)
    	        {
    	            var item = sr.RootObject.ReadObject("Danger");
    	            try
    	            {
    	                if (item != null && item.Fields != null && item.Fields.Count > 0)
    	                {
    	                    LoadMod(item); 
    	                }
    	            }
    	            catch (System.Exception e)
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
    	/// Overlays only the fields present in the item and leaves all others unchanged. The ID is
    	/// overwritten when listed.
    	/// </summary>
    	public override void LoadMod(ReadItem sr)
    	{
    	    if (sr == null) return;
    	    long _ValueID = 0L;
    	    ReadItem _item = null;
    	    if (sr.Exists("ID"))
    	    {
    	        ID = sr.ReadInt64("ID");
    	    }
    	    if (sr.Exists("Type"))
    	    {
    	        _item = sr.ReadObject("Type");
    	        if (_item != null)
    	        {
    	            // A ValueID replaces the reference with a registered static object, and an
    	            // unknown ValueID leaves the field unchanged. Without ValueID, the existing
    	            // object is modified in place and receives its own item.
    	            if (_item.Exists("ValueID"))
    	            {
    					_ValueID = _item.ReadInt64("ValueID");
    					if (_ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(_ValueID))
    					{
    						Type = (DangerType)ClassCreator.AllStaticObjects[_ValueID];            
    					}
    	            }
    	            else
    	            {
    	                Type?.LoadMod(_item);
    	            }
    	        }
    	    }
    	    if (sr.Exists("MoveBehaviour"))
    	    {
    	        _item = sr.ReadObject("MoveBehaviour");
    	        if (_item != null)
    	        {
    	            if (_item.Exists("ValueID"))
    	            {
    					_ValueID = _item.ReadInt64("ValueID");
    					if (_ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(_ValueID))
    					{
    						MoveBehaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[_ValueID];            
    					}
    	            }
    	            else
    	            {
    	                MoveBehaviour.LoadMod(_item);
    	            }
    	        }
    	    }
    	    if (sr.Exists("Coord"))
    	    {
    	        // Coord is always modified in place from its item and never replaced.
    	        Coord.LoadMod(sr.ReadObject("Coord"));
    	    }
    	    if (sr.Exists("ParentArea"))
    	    {
    	        _item = sr.ReadObject("ParentArea");
    	        if (_item != null)
    	        {
    	            if (_item.Exists("ValueID"))
    	            {
    					_ValueID = _item.ReadInt64("ValueID");
    					if (_ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(_ValueID))
    					{
    						ParentArea = (Area)ClassCreator.AllStaticObjects[_ValueID];            
    					}
    	            }
    	            else
    	            {
    	                ParentArea.LoadMod(_item);
    	            }
    	        }
    	    }
    	}
    	/// <summary>
    	/// Parses the text and applies InitMod to the "Danger" object when it has at least one
    	/// field, freeing the root afterwards.
    	/// </summary>
    	public override void InitMod(string data)
    	{
    	    using (var sr = new GStringReader(data))
    	    {
    	        if (sr.RootObject != null)
    	        {
    	            var item = sr.RootObject.ReadObject("Danger");
    	            try
    	            {
    	                if (item != null && item.Fields != null && item.Fields.Count > 0)
    	                {
    	                    InitMod(item); 
    	                }
    	            }
    	            catch (System.Exception e)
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
    	/// Only switches references to registered static objects through ValueID. Unlike LoadMod it
    	/// never edits nested objects in place and leaves ID and Coord untouched. An unknown or
    	/// zero ValueID keeps the current reference.
    	/// </summary>
    	public override void InitMod(ReadItem sr)
    	{
    	    if (sr == null) return;
    	    long _ValueID = 0L;
    	    ReadItem _item = null;
    	    if (sr.Exists("Type"))
    	    {
    	        _item = sr.ReadObject("Type");
    	        if (_item != null)
    	        {
    	            if (_item.Exists("ValueID"))
    	            {
    					_ValueID = _item.ReadInt64("ValueID");
    					if (_ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(_ValueID))
    					{
    						Type = (DangerType)ClassCreator.AllStaticObjects[_ValueID];            
    					}
    		        }
    		    }
    	    }
    	    if (sr.Exists("MoveBehaviour"))
    	    {
    	        _item = sr.ReadObject("MoveBehaviour");
    	        if (_item != null)
    	        {
    	            if (_item.Exists("ValueID"))
    	            {
    					_ValueID = _item.ReadInt64("ValueID");
    					if (_ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(_ValueID))
    					{
    						MoveBehaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[_ValueID];            
    					}
    		        }
    		    }
    	    }
    	    if (sr.Exists("ParentArea"))
    	    {
    	        _item = sr.ReadObject("ParentArea");
    	        if (_item != null)
    	        {
    	            if (_item.Exists("ValueID"))
    	            {
    					_ValueID = _item.ReadInt64("ValueID");
    					if (_ValueID != 0L && ClassCreator.AllStaticObjects.ContainsKey(_ValueID))
    					{
    						ParentArea = (Area)ClassCreator.AllStaticObjects[_ValueID];            
    					}
    		        }
    		    }
    	    }
    	}
    
    	/// <summary>
    	/// An empty tag name defaults to "Danger". The string is built with a fresh writer, so
    	/// objects shared with other calls are written in full again.
    	/// </summary>
    	public override string Serialize(string tag_name)
    	{
    	    if (tag_name == "") tag_name = "Danger";
    	    using (GStringWriter sw = new GStringWriter())
    	    {
    	        Serialize(sw, tag_name);
    	        return sw.ToString();
    	    }
    	}
    	/// <summary>
    	/// Writes the class ID and ID, then each reference either as "Name.ObjectID" for a static
    	/// object or as "Name.Hash" from GetHashCode. A nested object is added only the first time
    	/// the writer's ObjSet sees that hash. Coord is always nested. Deserialize reads these same
    	/// field names.
    	/// </summary>
    	public override void Serialize(GStringWriter sw, string tag_name)
    	{
    	    if (tag_name == "") tag_name = "Danger";
    	    if (sw == null) sw = new GStringWriter();
    	    sw.WriteObject(tag_name);
    	    sw.WriteField("ClassID", 0x4F679CECBA0D09AB);
    	    sw.WriteField("ID", ID);
    	    if (Type != null)
    	    {
    	        if (Type.DangerType_ObjectID != 0L)
    	        {
    	            sw.WriteField("Type.ObjectID", Type.DangerType_ObjectID);
    	        }
    	        else
    	        {
                    // The hash field is written even when the body is not, so a later reference in
                    // the same writer points back to the first full copy.
                    sw.WriteField("Type.Hash", Type.GetHashCode());
    	            if (!sw.ObjSet.Contains(Type.GetHashCode()))
    	            {
    	                Type.Serialize(sw, "Type");
        	            sw.ObjSet.Add(Type.GetHashCode());
    	            }
    	        }
    	    }
    	    if (MoveBehaviour != null)
    	    {
    	        if (MoveBehaviour.MoveBehaviour_ObjectID != 0L)
    	        {
    	            sw.WriteField("MoveBehaviour.ObjectID", MoveBehaviour.MoveBehaviour_ObjectID);
    	        }
    	        else
    	        {
                    sw.WriteField("MoveBehaviour.Hash", MoveBehaviour.GetHashCode());
    	            if (!sw.ObjSet.Contains(MoveBehaviour.GetHashCode()))
    	            {
    	                MoveBehaviour.Serialize(sw, "MoveBehaviour");
        	            sw.ObjSet.Add(MoveBehaviour.GetHashCode());
    	            }
    	        }
    	    }
    	    Coord.Serialize(sw, "Coord");
    	    if (ParentArea != null)
    	    {
    	        if (ParentArea.Area_ObjectID != 0L)
    	        {
    	            sw.WriteField("ParentArea.ObjectID", ParentArea.Area_ObjectID);
    	        }
    	        else
    	        {
                    sw.WriteField("ParentArea.Hash", ParentArea.GetHashCode());
    	            if (!sw.ObjSet.Contains(ParentArea.GetHashCode()))
    	            {
    	                ParentArea.Serialize(sw, "ParentArea");
        	            sw.ObjSet.Add(ParentArea.GetHashCode());
    	            }
    	        }
    	    }
    	    sw.WriteEndObject(tag_name);
    	}
    
    	/// <summary>
    	/// Returns null when the text has no root or the tagged object is missing or empty. When
    	/// the ClassID field differs from this class's ID, a Danger with default fields is returned
    	/// instead of a filled one.
    	/// </summary>
    	public static Danger Deserialize(string data, string tag_name, bool isStatic = false)
    	{
    	    if (tag_name == "") tag_name = "Danger";
    	    using (var sr = new GStringReader(data))
    	    {
    	        if (sr.RootObject != null)
    	        {
    	            var item = sr.RootObject.ReadObject(tag_name);
    	            try
    	            {
    	                if (item != null && item.Fields != null && item.Fields.Count > 0)
    	                {
    	                    Danger res = new Danger();
    	                    if (item.ReadInt64("ClassID")==0x4F679CECBA0D09AB)
    	                    {
    	                        res.Deserialize(item, isStatic);
    	                    }
    	                    return res;
    	                }
    	            }
    	            catch (System.Exception e)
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
    	/// Clears every reference field and resets Coord before reading, so any field absent from
    	/// the item ends up null or default even when the object is reused. A null item leaves that
    	/// reset state.
    	/// </summary>
    	public override void Deserialize(ReadItem sr, bool isStatic = false)
    	{
    	    Type = null;
    	    MoveBehaviour = null;
    	    Coord = new HexCoord();
    	    ParentArea = null;
    	    if (sr == null) return;
    	    int hash = 0;
    	    long hash_id = 0L;
    	    // Registers this instance as static only when asked to and when the ID is nonzero. An
    	    // ID already registered keeps its earlier instance.
    	    if (sr.Exists("StaticObjectID") && isStatic)
    	    {
    	        Danger_ObjectID = sr.ReadInt64("StaticObjectID");
    	        if (Danger_ObjectID != 0L)
    	        {
    	            if (!ClassCreator.AllStaticObjects.ContainsKey(Danger_ObjectID))
    	            {
    	                ClassCreator.AllStaticObjects[Danger_ObjectID] = this;
    	            }
    	        }
    	    }
    	    ID = sr.ReadInt64("ID");
    	    // A static reference is resolved from ClassCreator.StaticObjects. An unknown ID leaves
    	    // the field null.
    	    if (sr.Exists("Type.ObjectID"))
    	    {
    	        hash_id = sr.ReadInt64("Type.ObjectID");
    	        if (hash_id != 0L && ClassCreator.StaticObjects.ContainsKey(hash_id))
    	        {
    	            Type = (DangerType)ClassCreator.StaticObjects[hash_id];
    	        }
    	    }
    	    else  
    	    if (sr.Exists("Type") || sr.Exists("Type.Hash"))
    	    {
    	        // A known hash reuses the instance read earlier by this string reader. Otherwise a
    	        // new object is read from the nested item and recorded under the hash, unless the
    	        // hash is 0, in which case the object is not recorded.
    	        hash = sr.ReadInt32("Type.Hash");
    	        if (hash != 0 && sr.StringReader.Exists(hash))
    	        {
    	            Type = (DangerType)sr.StringReader.Objects[hash];
    	        }
    	        else
    	        {
    	            Type = new DangerType();
    	            ReadItem item = sr.ReadObject("Type");
    	            Type.Deserialize(item, isStatic);
    	            if (hash != 0)
    	            {
    	                sr.StringReader.Objects[hash] = Type;
    	            }
    	        }
    	    }
    	    // MoveBehaviour follows the same static-then-hash resolution as Type.
    	    if (sr.Exists("MoveBehaviour.ObjectID"))
    	    {
    	        hash_id = sr.ReadInt64("MoveBehaviour.ObjectID");
    	        if (hash_id != 0L && ClassCreator.StaticObjects.ContainsKey(hash_id))
    	        {
    	            MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[hash_id];
    	        }
    	    }
    	    else  
    	    if (sr.Exists("MoveBehaviour") || sr.Exists("MoveBehaviour.Hash"))
    	    {
    	        hash = sr.ReadInt32("MoveBehaviour.Hash");
    	        if (hash != 0 && sr.StringReader.Exists(hash))
    	        {
    	            MoveBehaviour = (MoveBehaviour)sr.StringReader.Objects[hash];
    	        }
    	        else
    	        {
    	            MoveBehaviour = new MoveBehaviour();
    	            ReadItem item = sr.ReadObject("MoveBehaviour");
    	            MoveBehaviour.Deserialize(item, isStatic);
    	            if (hash != 0)
    	            {
    	                sr.StringReader.Objects[hash] = MoveBehaviour;
    	            }
    	        }
    	    }
    	    if (sr.Exists("Coord"))
    	    {
    	        // Builds a new HexCoord from the nested item. Without one, Coord stays the default
    	        // set at the start.
    	        Coord = new HexCoord(sr.ReadObject("Coord"));
    	    }
    	    // ParentArea follows the same static-then-hash resolution as Type.
    	    if (sr.Exists("ParentArea.ObjectID"))
    	    {
    	        hash_id = sr.ReadInt64("ParentArea.ObjectID");
    	        if (hash_id != 0L && ClassCreator.StaticObjects.ContainsKey(hash_id))
    	        {
    	            ParentArea = (Area)ClassCreator.StaticObjects[hash_id];
    	        }
    	    }
    	    else  
    	    if (sr.Exists("ParentArea") || sr.Exists("ParentArea.Hash"))
    	    {
    	        hash = sr.ReadInt32("ParentArea.Hash");
    	        if (hash != 0 && sr.StringReader.Exists(hash))
    	        {
    	            ParentArea = (Area)sr.StringReader.Objects[hash];
    	        }
    	        else
    	        {
    	            ParentArea = new Area();
    	            ReadItem item = sr.ReadObject("ParentArea");
    	            ParentArea.Deserialize(item, isStatic);
    	            if (hash != 0)
    	            {
    	                sr.StringReader.Objects[hash] = ParentArea;
    	            }
    	        }
    	    }
    	}
    }
}
