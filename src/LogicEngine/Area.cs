/*
 * Models a map area: a hex region centred on Coord that owns a list of dangers, moves them
 * together with itself, and takes itself off the game map once its last danger is removed. Turn
 * play runs through NewTurn, which refills the per-turn move budget, and CanMove and MoveTo, which
 * spend it. AddDanger and RemoveDanger keep the area's danger list and each map cell's danger list
 * in step. The rest of the class stores the same six fields (ID, Type, Dangers, Coord,
 * MoveBehaviour, SpawnBehaviour) in several formats: packed dictionaries, a plain and a
 * field-tagged binary stream, a tagged item stream, and a text format with mod patching. In these
 * formats a static reference is written as its ID, and other referenced objects are written in
 * full once per pass and then referred to by hash or pack number; Coord is written inline. The
 * readers register each object they build, so later references in the same stream resolve to that
 * same instance.
 */
using System;
using System.Collections.Generic;
using VALSAFEN;
using UnityEngine;


namespace LogicEngine
{
    public class Area : BaseObject, ICanMove, IPackable, IClonable
    {
        /// <summary>
        /// The parameterless constructor is the only place that raises the static OnObjectCreated
        /// event. UnPack, both DeserializeObject overloads, DeserializeObjectVersionSafe and the
        /// static Deserialize all build through it, so listeners see those areas before any of
        /// their fields are filled in.
        /// </summary>
        public Area()
        {
            OnObjectCreated?.Invoke(this);
        }
        
        /// <summary>
        /// Builds a live area at baseCoordinate and resolves its move behaviour from the type's
        /// MoveBehaviour setting through BehaviourLogic. It does not raise OnObjectCreated.
        /// hexesLeft stays 0, so CanMove returns false until the first NewTurn.
        /// </summary>
        public Area(AreaType type, HexCoord baseCoordinate)
        {
            Type = type;
            Coord = baseCoordinate;
            MoveBehaviour = BehaviourLogic.GetMoveBehaviour(type.MoveBehaviour);
        }

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Reports Area_ObjectID as this object's static ID. If the value is non-zero and is a key
        /// of ClassCreator.StaticObjects, Pack writes only a reference string and none of the
        /// fields.
        /// </summary>
        public override long Static_ObjectID => Area_ObjectID;

        /// <summary>
        /// Pack_Num and Pack_ID record the slot this area got in the packed list during the pass
        /// whose ID is Pack_ID. Pack compares Pack_ID with the current pass ID to tell whether the
        /// area was already packed.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Set by Deserialize only when isStatic is true. CopyFrom and the clone constructor leave
        /// it at 0, so copies never count as static objects.
        /// </summary>
        public long Area_ObjectID;

        /// <summary>
        /// Holds the Coord for which _coordinates was last computed. It starts at (-1, -1), so the
        /// first read with any other Coord fills the cache.
        /// </summary>
        private HexCoord cashedCoordIn = new HexCoord(-1, -1);
        private HashSet<HexCoord> _coordinates;
        /// <summary>
        /// The hexes of the area. They are recomputed from Coord, Type.Distance and the biome of
        /// the centre cell only when Coord differs from the last Coord used. Changing Type or the
        /// centre cell's biome without moving does not refresh the set.
        /// </summary>
        public HashSet<HexCoord> Coordinates
        {
            get
            {
                if (cashedCoordIn != Coord)
                {
                    cashedCoordIn = Coord;
                    // The centre cell's BiomeType is read through MapUtils.CoordData(Coord), so
                    // the centre must have map data whenever the cache is refilled.
                    _coordinates = MapLogic.GetAreaByMaxDistance(Coord, Type.Distance,
                        MapUtils.CoordData(Coord).BiomeType);
                }
                return _coordinates;
            }
        }

        /// <summary>
        /// Collects the Coordinate of each danger in list order. An area without dangers yields an
        /// empty list.
        /// </summary>
        public List<HexCoord> GetDangerCoordinates()
        {
            List<HexCoord> coords = new List<HexCoord>();
            foreach (Danger danger in Dangers)
            {
                coords.Add(danger.Coordinate);
            }

            return coords;
        }
        
        /// <summary>
        /// The same list as Type.AllowedBiomes. AddDanger treats a null or empty list as no biome
        /// restriction.
        /// </summary>
        public List<clBiomeType> Biomes => Type.AllowedBiomes;

        /// <summary>
        /// The dangers owned by the area. AddDanger and RemoveDanger mirror each change into the
        /// danger list of the cell at the danger's Coord, and removing the last danger through
        /// RemoveDanger destroys the area.
        /// </summary>
        public clList<Danger> Dangers = new clList<Danger>();
        
        /// <summary>
        /// Raised by DestroyArea after every danger has been destroyed and the area has been
        /// removed from the map's area list.
        /// </summary>
        public Action Destroyed;
        
        /// <summary>
        /// The hexes the area may still move this turn. NewTurn sets it to GetSpeed, each MoveTo
        /// takes one, and CanMove needs it above 0. With Speed 2, NewTurn sets 2, two MoveTo calls
        /// bring it to 0, and CanMove stays false until the next NewTurn.
        /// </summary>
        private int hexesLeft;

        /// <summary>
        /// Moves the centre to target and shifts every danger by the same offset (target minus the
        /// old Coord), so the dangers keep their positions relative to the centre. Dangers are
        /// moved with a null callback, so only this area's OnArrive reports arrival.
        /// </summary>
        public void MoveTo(HexCoord target, Action OnArrive)
        {
            hexesLeft--;
            
            // The offset must be taken before Coord is overwritten. Taken afterwards it would be
            // zero, and the dangers would stay where they were.
            var shift = target - Coord;
            Coord = target;
            // Walking from the end keeps the index valid if moving a danger removes that danger,
            // or later entries, from the list.
            for (var i = Dangers.Count - 1; i >= 0; i--)
            {
                var d = Dangers[i];
                d.MoveTo(d.Coord + shift, null);
            }
            // When an OnMove handler is set, it receives OnArrive and becomes responsible for
            // calling it. Without a handler, arrival is reported at once.
            if(OnMove != null) OnMove(OnArrive);
            else OnArrive();
        }

        /// <summary>
        /// Starts a turn: refills the move budget from Type.Speed and passes NewTurn on to each
        /// danger in list order.
        /// </summary>
        public void NewTurn()
        {
            hexesLeft = GetSpeed();
            foreach (Danger danger in Dangers)
            {
                danger.NewTurn();
            }
        }

        /// <summary>
        /// The speed comes straight from the area type, so every area sharing one AreaType instance
        /// gets the same per-turn budget.
        /// </summary>
        public int GetSpeed()
        {
            return Type.Speed;
        }

        /// <summary>
        /// Tears the area down. It destroys each danger from last to first, so the loop stays valid
        /// if DestroyDanger removes the danger from Dangers. It then removes the area from
        /// SM.Game.Map.Areas and only then raises Destroyed, so handlers see the area already gone
        /// from the map.
        /// </summary>
        public void DestroyArea()
        {
            for (int i = Dangers.Count - 1; i >= 0; i--)
            {
                Dangers[i].DestroyDanger();
            }

            SM.Game.Map.Areas.Remove(this);
            Destroyed?.Invoke();
        }

        /// <summary>
        /// Attaches a danger only when three checks pass. Its cell must have map data. The cell's
        /// biome must be allowed by the type; a null or empty list allows any biome. The cell must
        /// not already hold a danger of the same Type, whether from this area or another. On
        /// success the danger goes into this list and into the cell's list. On any rejection
        /// neither list changes and the caller gets no signal.
        /// </summary>
        public void AddDanger(Danger danger)
        {
            if (MapUtils.CoordData(danger.Coord) == null) return;
            // Example: if AllowedBiomes holds one biome and the danger sits on a cell of a
            // different biome, the danger is refused. If AllowedBiomes is empty, the same danger
            // is accepted.
            if (!Type.AllowedBiomes.IsNullOrEmpty() && !Type.AllowedBiomes.Contains(MapUtils.CoordData(danger.Coord).BiomeType)) return;
            // Duplicates are judged per cell by danger Type, so this method never puts two dangers
            // of one type on the same cell.
            foreach (Danger d in MapUtils.CoordData(danger.Coord).Dangers)
            {
                if (d.Type == danger.Type) return;
            }
            Dangers.Add(danger);
            MapUtils.CoordData(danger.Coord).Dangers.Add(danger);
        }

        /// <summary>
        /// Only dangers already in this area's list are touched. The cell entry is removed through
        /// a null-conditional call, so a danger whose cell has no map data can still leave the
        /// list. Removing the last danger destroys the whole area through DestroyArea.
        /// </summary>
        public void RemoveDanger(Danger danger)
        {
            if (Dangers.Contains(danger))
            {
                MapUtils.CoordData(danger.Coord)?.Dangers.Remove(danger);
                Dangers.Remove(danger);
                if(Dangers.Count == 0) DestroyArea();
            }
        }


        /// <summary>
        /// Optional hook used by MoveTo. It receives the arrival callback and must call it itself.
        /// </summary>
        public Action<Action> OnMove { get; set; }
        /// <summary>
        /// Reads and writes the same Coord field under the Coordinate name.
        /// </summary>
        public HexCoord Coordinate { get => Coord; set => Coord = value; }

        #region ICanMove
        /// <summary>
        /// Set from the type in the typed constructor, or restored by the clone constructor,
        /// CopyFrom and the loaders. A null value makes CanMove false.
        /// </summary>
        public MoveBehaviour MoveBehaviour;
        public MoveBehaviour GetMoveBehaviour()
        {
            return MoveBehaviour;
        }

        /// <summary>
        /// Taken directly from the area type.
        /// </summary>
        public int MoveChance => Type.MoveChance;

        /// <summary>
        /// True only when the area has a move behaviour and at least one hex of budget left this
        /// turn.
        /// </summary>
        public bool CanMove()
        {
            return MoveBehaviour != null && hexesLeft > 0;
        }

        /// <summary>
        /// Accepts every target, so this method adds no limit of its own on where the area may go.
        /// </summary>
        public bool CanMoveTo(HexCoord coord)
        {
            return true;
        }
        
        #endregion

        #region Константы

        /// <summary>
        /// The shared definition from which the area reads its distance, speed, move chance,
        /// allowed biomes and move behaviour setting.
        /// </summary>
        public AreaType Type;

        /// <summary>
        /// Координата, в центре области
        /// </summary>
        public HexCoord Coord;

        /// <summary>
        /// Static, so one set of handlers sees areas created anywhere. It is raised only by the
        /// parameterless constructor.
        /// </summary>
        public static Action<Area> OnObjectCreated;

        #endregion

        /// <summary>
        /// Passes false instead of goInDeep to the base, so this class always asks for a shallow
        /// field list.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        #region ObjectProcs
        ~Area()
        {

        }

        /// <summary>
        /// Stored, copied and persisted with the area; no gameplay method in this class reads it.
        /// </summary>
        public SpawnBehaviour SpawnBehaviour;

        /// <summary>
        /// Overwrites this area with obj's fields, including obj's ID. Each reference field is
        /// assigned as it is, whereas the clone constructor builds new copies of non-static
        /// members. A null obj leaves this area unchanged. Area_ObjectID, the pack fields and the
        /// move budget are not copied.
        /// </summary>
        public void CopyFrom(Area obj)
        {
            if (obj == null) return;
            ID = obj.ID;
            Type = obj.Type;
            Dangers = obj.Dangers;
            Coord = obj.Coord;
            MoveBehaviour = obj.MoveBehaviour;
            SpawnBehaviour = obj.SpawnBehaviour;
        }

        /// <summary>
        /// Clone constructor. The copy gets a fresh ID from Uin.NewUIN. For Type, each danger and
        /// both behaviours, it reuses the same instance when that object's Static_ObjectID is a key
        /// of ClassCreator.StaticObjects; otherwise it builds a new object with that type's copy
        /// constructor. Null members stay null, and null dangers keep their slots. Coord is
        /// assigned directly. A null obj gives an area with default fields. OnObjectCreated is not
        /// raised.
        /// </summary>
        public Area(Area obj)
        {
            if (obj == null) return;
            ID = Uin.NewUIN;
            if (obj.Type != null)
            {
                // Registration is checked with the child's own Static_ObjectID. A child with a
                // non-zero but unregistered static ID is therefore copied rather than shared.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    Type = obj.Type;
                }
                else
                {
                    Type = new AreaType(obj.Type);
                }
            }
            else Type = null;
            if (obj.Dangers != null)
            {
                Dangers = new clList<Danger>();
                for (int i = 0; i < obj.Dangers.Count; i++)
                {
                    if (obj.Dangers[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Dangers[i].Static_ObjectID))
                        {
                            Dangers.Add(obj.Dangers[i]);
                        }
                        else
                        {
                            Dangers.Add(new Danger(obj.Dangers[i]));
                        }
                    }
                    else Dangers.Add(null);
                }
            }
            else Dangers = null;
            Coord = obj.Coord;
            if (obj.MoveBehaviour != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.MoveBehaviour.Static_ObjectID))
                {
                    MoveBehaviour = obj.MoveBehaviour;
                }
                else
                {
                    MoveBehaviour = new MoveBehaviour(obj.MoveBehaviour);
                }
            }
            else MoveBehaviour = null;
            if (obj.SpawnBehaviour != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.SpawnBehaviour.Static_ObjectID))
                {
                    SpawnBehaviour = obj.SpawnBehaviour;
                }
                else
                {
                    SpawnBehaviour = new SpawnBehaviour(obj.SpawnBehaviour);
                }
            }
            else SpawnBehaviour = null;
        }

        /// <summary>
        /// Calls Clear on Type, Coord and both behaviours, empties the danger list, then clears the
        /// base fields. A Type shared through the static registry is the same instance other areas
        /// use, so clearing it here clears it for them as well.
        /// </summary>
        public override void Clear()
        {
            Type.Clear();
            Dangers?.Clear();
            Coord.Clear();
            MoveBehaviour.Clear();
            SpawnBehaviour.Clear();
            base.Clear();
        }
        
        /// <summary>
        /// Clone, CloneObject and CloneParent all return a copy made by the clone constructor, so
        /// they follow its rules for static and non-static members.
        /// </summary>
        public Area Clone()
        {
            return new Area(this);
        }

        public object CloneObject()
        {
            return new Area(this);
        }

        public BaseObject CloneParent()
        {
            return new Area(this);
        }
        #endregion

        #region PackedFormat
        /// <summary>
        /// Starts a new packing pass. The current tick count serves as the pass ID, so Pack_ID
        /// values left by earlier passes no longer match and every object is packed afresh.
        /// UnPackObject expects the root at index 0 of the resulting list.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packedList = new List<Dictionary<string, object>>();
            long packedID = DateTime.Now.Ticks;
            Pack(packedList, packedID);
            return packedList;
        }

        /// <summary>
        /// Returns a reference string made of the type name, '#', and a number. A registered static
        /// object yields its static ID. An area already packed in this pass yields its earlier pack
        /// number, which keeps shared or cyclic references from being packed twice. Otherwise a new
        /// dictionary is appended and its index is returned. Example: the first Pack of an area in
        /// a pass adds a dictionary and returns 'Area#' plus that index; a second Pack in the same
        /// pass returns the same string and adds nothing.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string name = GetType().Name;
            // A zero static ID, or a non-zero one that is not registered, falls through, and the
            // area is packed in full.
            if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return name + "#" + Static_ObjectID;
            }
            if (Pack_ID == packID)
            {
                return name + "#" + Pack_Num;
            }
            // Pack_ID and Pack_Num are stored before any child is packed. A child that refers back
            // to this area then receives the reference string instead of recursing without end.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            int packNum = Global.AddItem(packList, dict);
            Pack_ID = packID;
            Pack_Num = packNum;
            dict["Pack_Num"] = packNum;
            // ID is written as decimal text, and only when it is non-zero. UnPack turns it back
            // into a long with Convert.ToInt64.
            if (ID != 0) dict["ID"] = ID.ToString();
            if (Type != null) dict["Type"] = Type.Pack(packList, packID);
            // Each danger is packed in list order, and UnPack rebuilds the list in that same
            // order.
            if (Dangers != null)
            {
                List<object> Dangers_list = new List<object>();
                foreach (var item in Dangers)
                {
                    Dangers_list.Add(item.Pack(packList, packID));
                }
                dict["Dangers"] = Dangers_list;
            }
            // Coord is written on every pack, with no null case.
            dict["Coord"] = Coord.Pack(packList, packID);
            if (MoveBehaviour != null) dict["MoveBehaviour"] = MoveBehaviour.Pack(packList, packID);
            if (SpawnBehaviour != null) dict["SpawnBehaviour"] = SpawnBehaviour.Pack(packList, packID);
            return name + "#" + packNum;
        }

        /// <summary>
        /// Unpacks the root object at index 0 using a fresh table of objects already built. A null
        /// or empty list, or a null first entry, yields null.
        /// </summary>
        public static Area UnPackObject(List<Dictionary<string, object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (Area)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Resolves one reference. An id with any of its upper 32 bits set is treated as a static
        /// object ID and looked up in ClassCreator.StaticObjects; any other id is an index into
        /// packList. Example: id 3 gives 3 &gt;&gt; 32 == 0, so dictionary 3 is either reused from
        /// objList or read. An unregistered static ID, or an index past the end of the list, yields
        /// null.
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
                int packID = (int)id;
                object obj;
                if (objList.TryGetValue(packID, out obj))
                {
                    return obj;
                }
                if (packID < packList.Count)
                {
                    Dictionary<string, object> dict = packList[packID];
                    // The new area is put into objList before its fields are read. A child that
                    // points back to this index then gets this same instance rather than a second
                    // copy.
                    Area res = new Area();
                    objList[packID] = res;
                    if (dict.TryGetValue("Pack_Num", out obj)) res.Pack_Num = Convert.ToInt32(obj);
                    if (dict.TryGetValue("ID", out obj)) res.ID = Convert.ToInt64(obj);
                    // Type, Coord and both behaviours are resolved through ClassCreator.UnPack
                    // with the shared objList. References by pack number or static ID therefore
                    // map onto instances already built.
                    if (dict.TryGetValue("Type", out obj)) res.Type = (AreaType)ClassCreator.UnPack(obj, packList, objList);
                    if (dict.TryGetValue("Dangers", out obj))
                    {
                        List<object> objAsList = (List<object>)obj;
                        // The list is created with room for the stored count. Each danger is
                        // resolved in stored order, so positions match the packed list.
                        res.Dangers = new clList<Danger>(objAsList.Count);
                        foreach (var item in objAsList)
                        {
                            res.Dangers.Add((Danger)ClassCreator.UnPack(item, packList, objList));
                        }
                    }
                    if (dict.TryGetValue("Coord", out obj)) res.Coord = (HexCoord)ClassCreator.UnPack(obj, packList, objList);
                    if (dict.TryGetValue("MoveBehaviour", out obj)) res.MoveBehaviour = (MoveBehaviour)ClassCreator.UnPack(obj, packList, objList);
                    if (dict.TryGetValue("SpawnBehaviour", out obj)) res.SpawnBehaviour = (SpawnBehaviour)ClassCreator.UnPack(obj, packList, objList);
                    return res;
                }

            }
            return null;
        }
        #endregion

        #region SerializeObjectBin
        /// <summary>
        /// Writes the plain binary form to a file. The Zip variants pass the same bytes through
        /// Utils.CompressData, so the matching readers must run Utils.DecompressData first.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Each call uses a new GBufferWriter, so its record of objects already written starts
        /// empty every time.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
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
        /// Writes the plain binary layout. It has no field names or skip offsets, so DeserializeBin
        /// must read exactly the same sequence: the 'Area' tag (consumed by the caller), ID, Type,
        /// Dangers, Coord, MoveBehaviour, SpawnBehaviour. Each reference uses a marker: -1 for
        /// null; -2 followed by the static object ID; or the object's HashID, followed by its body
        /// only the first time this writer sees that HashID.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("Area");
            bw.Write(ID);
            if (Type == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (Type.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Type.Static_ObjectID);
                }
                else
                {
                    int hashcode = Type.HashID;
                    bw.Write(hashcode);
                    // The HashID is recorded before the body is written. A reference back to the
                    // same object from inside the body is therefore written as the bare HashID and
                    // does not recurse.
                    if (!bw.ContainSavedObject(hashcode))
                    {
                        bw.AddToSaveObject(hashcode);
                        Type.SerializeBin(bw);
                    }
                }
            }
            if (Dangers == null)
            {
                bw.Write(-1);
            }
            else
            {
                // The danger count goes first, and -1 in its place marks a null list. Each element
                // then carries its own marker, so null elements keep their index.
                bw.Write(Dangers.Count);
                for (int i = 0; i < Dangers.Count; i++)
                {
                    if (Dangers[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    {
                        if (Dangers[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Dangers[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashcode = Dangers[i].HashID;
                            bw.Write(hashcode);
                            if (!bw.ContainSavedObject(hashcode))
                            {
                                bw.AddToSaveObject(hashcode);
                                Dangers[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }

            // Coord is written inline with no marker.
            Coord.SerializeBin(bw);
            if (MoveBehaviour == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (MoveBehaviour.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(MoveBehaviour.Static_ObjectID);
                }
                else
                {
                    int hashcode = MoveBehaviour.HashID;
                    bw.Write(hashcode);
                    if (!bw.ContainSavedObject(hashcode))
                    {
                        bw.AddToSaveObject(hashcode);
                        MoveBehaviour.SerializeBin(bw);
                    }
                }
            }
            if (SpawnBehaviour == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (SpawnBehaviour.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(SpawnBehaviour.Static_ObjectID);
                }
                else
                {
                    int hashcode = SpawnBehaviour.HashID;
                    bw.Write(hashcode);
                    if (!bw.ContainSavedObject(hashcode))
                    {
                        bw.AddToSaveObject(hashcode);
                        SpawnBehaviour.SerializeBin(bw);
                    }
                }
            }
        }
        #endregion

        #region SerializeObjectBinVersionSafe
        /// <summary>
        /// File and Zip wrappers for the field-tagged layout. The bytes are exactly those
        /// SerializeBinVersionSafe produces.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
        /// Writes the field-tagged layout: the 'Area' tag, a field count of 6, then for each field
        /// two key strings, an int slot for the field's end offset, and the field data. The two
        /// keys are the ones ReadField is registered under, and the slot lets a reader skip a field
        /// it has no reader for. Adding a field needs a new block here, a matching ReadField entry
        /// and a higher count.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Area");
            bw.Write(6); //количество полей
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Remembers where the offset slot is and writes a placeholder there. Once the field is
            // written, the code seeks back and overwrites the slot with the position after the
            // field. Example: a slot at 40 and field data ending at 52 leave 52 in the slot, which
            // DeserializeFieldVersionSafe reads as nextFieldPos.
            int pos_address = bw.Position;
            bw.Write(pos_address);
            bw.Write(ID);
            // Writing the end position over the placeholder and then restoring Position keeps
            // later writes appending after the field instead of overwriting it. Every field block
            // below repeats this patch-and-return step.
            int saved_pos = bw.Position;
            bw.Position = pos_address;
            bw.Write(saved_pos);
            bw.Position = saved_pos;
            bw.Write(Utils.GetHash(245337648838545937, 4280562144301088211));
            bw.Write(Utils.GetHash("Type", "AreaType"));
            pos_address = bw.Position;
            bw.Write(pos_address);
            if (Type == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (Type.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Type.Static_ObjectID);
                }
                else
                {
                    int hashcode = Type.HashID;
                    bw.Write(hashcode);
                    if (!bw.ContainSavedObject(hashcode))
                    {
                        bw.AddToSaveObject(hashcode);
                        // Nested objects are written in their own field-tagged form, so they can
                        // also be read field by field.
                        Type.SerializeBinVersionSafe(bw);
                    }
                }
            }
            saved_pos = bw.Position;
            bw.Position = pos_address;
            bw.Write(saved_pos);
            bw.Position = saved_pos;
            bw.Write(Utils.GetHash(3704101959604440749, 5721714392145136043));
            bw.Write(Utils.GetHash("Dangers", "clList<Danger>"));
            pos_address = bw.Position;
            bw.Write(pos_address);
            if (Dangers == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Dangers.Count);
                for (int i = 0; i < Dangers.Count; i++)
                {
                    if (Dangers[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    {
                        if (Dangers[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Dangers[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashcode = Dangers[i].HashID;
                            bw.Write(hashcode);
                            if (!bw.ContainSavedObject(hashcode))
                            {
                                bw.AddToSaveObject(hashcode);
                                Dangers[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            saved_pos = bw.Position;
            bw.Position = pos_address;
            bw.Write(saved_pos);
            bw.Position = saved_pos;
            bw.Write(Utils.GetHash(5721714872409724689, 3394243165619188936));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            pos_address = bw.Position;
            bw.Write(pos_address);
            // Coord goes through HexCoord's own field-tagged writer, with no null marker.
            Coord.SerializeBinVersionSafe(bw);
            saved_pos = bw.Position;
            bw.Position = pos_address;
            bw.Write(saved_pos);
            bw.Position = saved_pos;
            bw.Write(Utils.GetHash(4568995348303548790, 4560783796203286785));
            bw.Write(Utils.GetHash("MoveBehaviour", "MoveBehaviour"));
            pos_address = bw.Position;
            bw.Write(pos_address);
            if (MoveBehaviour == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (MoveBehaviour.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(MoveBehaviour.Static_ObjectID);
                }
                else
                {
                    int hashcode = MoveBehaviour.HashID;
                    bw.Write(hashcode);
                    if (!bw.ContainSavedObject(hashcode))
                    {
                        bw.AddToSaveObject(hashcode);
                        MoveBehaviour.SerializeBinVersionSafe(bw);
                    }
                }
            }
            saved_pos = bw.Position;
            bw.Position = pos_address;
            bw.Write(saved_pos);
            bw.Position = saved_pos;
            bw.Write(Utils.GetHash(533770120347751642, 2263152072516665562));
            bw.Write(Utils.GetHash("SpawnBehaviour", "SpawnBehaviour"));
            pos_address = bw.Position;
            bw.Write(pos_address);
            if (SpawnBehaviour == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (SpawnBehaviour.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(SpawnBehaviour.Static_ObjectID);
                }
                else
                {
                    int hashcode = SpawnBehaviour.HashID;
                    bw.Write(hashcode);
                    if (!bw.ContainSavedObject(hashcode))
                    {
                        bw.AddToSaveObject(hashcode);
                        SpawnBehaviour.SerializeBinVersionSafe(bw);
                    }
                }
            }
            saved_pos = bw.Position;
            bw.Position = pos_address;
            bw.Write(saved_pos);
            bw.Position = saved_pos;
        }
        #endregion

        #region DeserializeObjectBin
        /// <summary>
        /// Both file readers do nothing when the file is missing, leaving this area's fields as
        /// they were.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName)) DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName)) DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Reads past the leading 'Area' tag written by SerializeBin before reading the fields.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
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
        /// Reads fields in the order SerializeBin wrote them; the type tag must already be
        /// consumed. For each reference, -1 gives null. -2 reads a static ID and takes the object
        /// from ClassCreator.StaticObjects, giving null if the ID is 0 or unknown. A HashID already
        /// read returns the same instance. A new HashID reads the class name, creates the object
        /// through ClassCreator.Create and fills it from the stream.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int i;
            int hashcode = 0;
            int count = 0;
            ID = br.ReadInt64();
            hashcode = br.ReadInt32();
            if (hashcode == -1)
            {
                Type = null;
            }
            else
            {
                if (hashcode == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        Type = (AreaType)ClassCreator.StaticObjects[id];
                    }
                    else Type = null;
                }
                else
                {
                    if (br.ContainReadObject(hashcode))
                    {
                        Type = (AreaType)br.GetReadObject(hashcode);
                    }
                    else
                    {
                        Type = ClassCreator.Create(br.ReadString()) as AreaType;
                        if (Type != null)
                        {
                            // The object is registered under its HashID before its body is read. A
                            // reference back to it from inside the body then resolves to this
                            // instance.
                            br.AddToReadObject(hashcode, Type);
                            Type.DeserializeBin(br);
                        }
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1)
            {
                Dangers = null;
            }
            else
            {
                // A count of -1 gives a null list. Otherwise each of the count markers adds
                // exactly one entry, nulls included, so positions match the saved list.
                Dangers = new clList<Danger>();
                for (i = 0; i < count; i++)
                {
                    hashcode = br.ReadInt32();
                    if (hashcode == -1)
                    {
                        Dangers.Add(null);
                    }
                    else
                    {
                        if (hashcode == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                Dangers.Add((Danger)ClassCreator.StaticObjects[id]);
                            }
                            else Dangers.Add(null);
                        }
                        else
                        {
                            if (br.ContainReadObject(hashcode))
                            {
                                Dangers.Add((Danger)br.GetReadObject(hashcode));
                            }
                            else
                            {
                                // If the class name does not give a Danger, the slot is filled
                                // with null.
                                var obj = ClassCreator.Create(br.ReadString()) as Danger;
                                if (obj != null)
                                {
                                    br.AddToReadObject(hashcode, obj);
                                    obj.DeserializeBin(br);
                                }
                                Dangers.Add(obj);
                            }
                        }
                    }
                }
            }
            Coord = HexCoord.DeserializeObjectVersionSafe(br);
            hashcode = br.ReadInt32();
            if (hashcode == -1)
            {
                MoveBehaviour = null;
            }
            else
            {
                if (hashcode == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[id];
                    }
                    else MoveBehaviour = null;
                }
                else
                {
                    if (br.ContainReadObject(hashcode))
                    {
                        MoveBehaviour = (MoveBehaviour)br.GetReadObject(hashcode);
                    }
                    else
                    {
                        MoveBehaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                        if (MoveBehaviour != null)
                        {
                            br.AddToReadObject(hashcode, MoveBehaviour);
                            MoveBehaviour.DeserializeBin(br);
                        }
                    }
                }
            }
            hashcode = br.ReadInt32();
            if (hashcode == -1)
            {
                SpawnBehaviour = null;
            }
            else
            {
                if (hashcode == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        SpawnBehaviour = (SpawnBehaviour)ClassCreator.StaticObjects[id];
                    }
                    else SpawnBehaviour = null;
                }
                else
                {
                    if (br.ContainReadObject(hashcode))
                    {
                        SpawnBehaviour = (SpawnBehaviour)br.GetReadObject(hashcode);
                    }
                    else
                    {
                        SpawnBehaviour = ClassCreator.Create(br.ReadString()) as SpawnBehaviour;
                        if (SpawnBehaviour != null)
                        {
                            br.AddToReadObject(hashcode, SpawnBehaviour);
                            SpawnBehaviour.DeserializeBin(br);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new area through the parameterless constructor, so OnObjectCreated fires before
        /// the fields are read, then fills it with DeserializeBin.
        /// </summary>
        public static Area DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }

        public static Area DeserializeObject(GBufferReader br)
        {
            Area obj = new Area();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion

        /// <summary>
        /// Reader for one field of the field-tagged layout. When it runs, the stream is positioned
        /// at the field data, just past the header.
        /// </summary>
        private delegate void DReadAreaField(GBufferReader br, Area obj);
        /// <summary>
        /// Maps each field key to its reader. Every field is registered twice, under both keys the
        /// writer emits, so a stream can be matched by either key.
        /// </summary>
        static Dictionary<string, DReadAreaField> ReadField;

        #region DeserializeObjectBinVersionSafe
        /// <summary>
        /// Fills ReadField once for the type. Each reader mirrors the matching block of
        /// SerializeBinVersionSafe and reads nested objects in their field-tagged form.
        /// </summary>
        static Area()
        {
            ReadField = new Dictionary<string, DReadAreaField>();
            // ID is a plain 64-bit read.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = delegate(GBufferReader br, Area obj) { obj.ID = br.ReadInt64(); };
            // For Type, -1 gives null. -2 reads a static ID and takes the object from
            // ClassCreator.StaticObjects, giving null if the ID is 0 or unknown. A known HashID
            // reuses that object. Otherwise the class name is read, and the object is created,
            // registered and filled before it is assigned.
            ReadField[Utils.GetHash("Type", "AreaType")] = ReadField[Utils.GetHash(245337648838545937, 4280562144301088211)] = delegate(GBufferReader br, Area obj)
            {
                int hashcode = 0;
                hashcode = br.ReadInt32();
                if (hashcode == -1)
                {
                    obj.Type = null;
                }
                else
                {
                    if (hashcode == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            obj.Type = (AreaType)ClassCreator.StaticObjects[id];
                        }
                        else obj.Type = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(hashcode))
                        {
                            obj.Type = (AreaType)br.GetReadObject(hashcode);
                        }
                        else
                        {
                            var newobj = ClassCreator.Create(br.ReadString()) as AreaType;
                            if (newobj != null)
                            {
                                br.AddToReadObject(hashcode, newobj);
                                newobj.DeserializeBinVersionSafe(br);
                            }
                            obj.Type = newobj;
                        }
                    }
                }
            };
            // For Dangers, each element follows the same reference rules as Type. A count of -1
            // gives a null list, and each element keeps its slot, null ones included.
            ReadField[Utils.GetHash("Dangers", "clList<Danger>")] = ReadField[Utils.GetHash(3704101959604440749, 5721714392145136043)] = delegate(GBufferReader br, Area obj)
            {
                int i;
                int hashcode = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Dangers = null;
                }
                else
                {
                    obj.Dangers = new clList<Danger>();
                    for (i = 0; i < count; i++)
                    {
                        hashcode = br.ReadInt32();
                        if (hashcode == -1)
                        {
                            obj.Dangers.Add(null);
                        }
                        else
                        {
                            if (hashcode == -2)
                            {
                                long id = br.ReadInt64();
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                {
                                    obj.Dangers.Add((Danger)ClassCreator.StaticObjects[id]);
                                }
                                else obj.Dangers.Add(null);
                            }
                            else
                            {
                                if (br.ContainReadObject(hashcode))
                                {
                                    obj.Dangers.Add((Danger)br.GetReadObject(hashcode));
                                }
                                else
                                {
                                    var newobj = ClassCreator.Create(br.ReadString()) as Danger;
                                    if (newobj != null)
                                    {
                                        br.AddToReadObject(hashcode, newobj);
                                        newobj.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Dangers.Add(newobj);
                                }
                            }
                        }
                    }
                }
            };
            // Coord is read through HexCoord's own field-tagged reader.
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(5721714872409724689, 3394243165619188936)] = delegate(GBufferReader br, Area obj) { obj.Coord = HexCoord.DeserializeObjectVersionSafe(br); };
            // MoveBehaviour follows the same reference rules as Type.
            ReadField[Utils.GetHash("MoveBehaviour", "MoveBehaviour")] = ReadField[Utils.GetHash(4568995348303548790, 4560783796203286785)] = delegate(GBufferReader br, Area obj)
            {
                int hashcode = 0;
                hashcode = br.ReadInt32();
                if (hashcode == -1)
                {
                    obj.MoveBehaviour = null;
                }
                else
                {
                    if (hashcode == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            obj.MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[id];
                        }
                        else obj.MoveBehaviour = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(hashcode))
                        {
                            obj.MoveBehaviour = (MoveBehaviour)br.GetReadObject(hashcode);
                        }
                        else
                        {
                            var newobj = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                            if (newobj != null)
                            {
                                br.AddToReadObject(hashcode, newobj);
                                newobj.DeserializeBinVersionSafe(br);
                            }
                            obj.MoveBehaviour = newobj;
                        }
                    }
                }
            };
            // SpawnBehaviour follows the same reference rules as Type.
            ReadField[Utils.GetHash("SpawnBehaviour", "SpawnBehaviour")] = ReadField[Utils.GetHash(533770120347751642, 2263152072516665562)] = delegate(GBufferReader br, Area obj)
            {
                int hashcode = 0;
                hashcode = br.ReadInt32();
                if (hashcode == -1)
                {
                    obj.SpawnBehaviour = null;
                }
                else
                {
                    if (hashcode == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            obj.SpawnBehaviour = (SpawnBehaviour)ClassCreator.StaticObjects[id];
                        }
                        else obj.SpawnBehaviour = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(hashcode))
                        {
                            obj.SpawnBehaviour = (SpawnBehaviour)br.GetReadObject(hashcode);
                        }
                        else
                        {
                            var newobj = ClassCreator.Create(br.ReadString()) as SpawnBehaviour;
                            if (newobj != null)
                            {
                                br.AddToReadObject(hashcode, newobj);
                                newobj.DeserializeBinVersionSafe(br);
                            }
                            obj.SpawnBehaviour = newobj;
                        }
                    }
                }
            };
        }



        /// <summary>
        /// The file readers do nothing when the file is missing. The Zip forms run
        /// Utils.DecompressData before reading.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName)) DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Builds a new area through the parameterless constructor, so OnObjectCreated fires, then
        /// reads it. A read error leaves in place the fields read so far and is reported only
        /// through Error, not to the caller.
        /// </summary>
        public static Area DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static Area DeserializeObjectVersionSafe(GBufferReader br)
        {
            Area obj = new Area();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count and then that many fields. Any exception stops the loop, is logged
        /// through Error.AddError and sets the result to false. Fields assigned before the failure
        /// stay assigned.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                // The writer stores 6 here for this class. Fields are read in stream order, not by
                // position, so their order does not matter to this reader.
                int allfields = br.ReadInt32();
                for (int i = 0; i < allfields; i++)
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
        /// Reads one field header: hash key, name key and end offset. It dispatches on the hash key
        /// first, then on the name key, logging each miss through Error.AddError.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldName_Hash = br.ReadString();
            string fieldName_Name = br.ReadString();
            int nextFieldPos = br.ReadInt32();
            if (ReadField.ContainsKey(fieldName_Hash))
            {
                ReadField[fieldName_Hash](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Area." + fieldName_Name + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(fieldName_Name)) //грузим по имени поля
                {
                    ReadField[fieldName_Name](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Area." + fieldName_Name + " not found. Goto next field.");
                    // When neither key is known, Position jumps to the stored end offset. The
                    // field this class has no reader for is skipped, and the next header is read
                    // normally.
                    br.Position = nextFieldPos;
                }
            }
        }
        #endregion

        #region ProgressCalcMaxSize

        /// <summary>
        /// Adds to pc.MaxValue the number of items Save writes for this area, case by case: one for
        /// the opening item and one for a non-zero ID. Each static or already-seen reference adds
        /// one, and a reference seen for the first time adds its own nested total. The danger list
        /// adds two before and one after its elements, plus one per static, already-seen or null
        /// danger. The closing item adds one more.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (ID != 0) pc.IncMax(1);
            if (Type != null)
            {
                if (Type.AreaType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // The visited set is keyed by GetHashCode, as in Save, so a shared object is
                    // counted in full only once.
                    if (!pc.ObjSet.Contains(Type.GetHashCode()))
                    {
                        pc.ObjSet.Add(Type.GetHashCode());
                        Type.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            if (Dangers != null)
            {
                // These two units and the one after the loop match the list's opening item, its
                // Count item and its closing item in Save.
                pc.IncMax(1); //List
                pc.IncMax(1); //Count
                for (int i = 0; i < Dangers.Count; i++)
                {
                    if (Dangers[i] != null)
                    {
                        if (Dangers[i].Danger_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Dangers[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Dangers[i].GetHashCode());
                                Dangers[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1); //List
            }
            Coord.CalcMaxSize(pc);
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
                    else pc.IncMax(1);
                }
            }
            if (SpawnBehaviour != null)
            {
                if (SpawnBehaviour.SpawnBehaviour_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(SpawnBehaviour.GetHashCode()))
                    {
                        pc.ObjSet.Add(SpawnBehaviour.GetHashCode());
                        SpawnBehaviour.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            pc.MaxValue++;
        }
        #endregion

        /// <summary>
        /// When a progress tracker is given, the maximum is computed first so progress can be
        /// reported while saving. The items are built in memory and written to fileName in a single
        /// call.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] resdata = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The top-level call passes the class ID as objID, so the opening item carries
                // FieldType and ClassID. Its hash is this object's hash code as unsigned decimal
                // text.
                Save(fs, "Area", "53679CDFEC0D066D", ((uint)GetHashCode()).ToString(), "");
                resdata = fs.ToArray();
            }
            //End сохранения
            System.IO.File.WriteAllBytes(fileName, resdata);
        }

        /// <summary>
        /// Writes the same item stream as Save, but through a FileStringSaver bound to fileName
        /// instead of collecting it in memory first.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Area", "53679CDFEC0D066D", ((uint)GetHashCode()).ToString(), "");
            }
            //End сохранения
        }

        #region Обычный формат Binary '11111111732269A5D15766F0'

        /// <summary>
        /// Writes this area as an item stream: an 'O' item opening the object, a 'P' item for each
        /// plain value or reference, nested 'O'…'E' blocks for objects written in full, and a
        /// closing 'E' item with objName and objID. Load dispatches on the FieldID strings, so
        /// those strings must stay in step between the two methods.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            //Начали сохранять класс
            if (objID != "")
            {
                // With a non-empty objID, the opening item also carries FieldType and ClassID.
                // Type and the behaviours are saved with their field IDs, while danger elements
                // are saved with an empty objID.
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "53679CDFEC0D066D", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            // ID is left out when it is 0, so Load then keeps whatever ID the area already had.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }
            // References fall into three cases. An object with a non-zero static ID becomes one
            // 'P' item with StaticID. Its first occurrence in this stream, tracked by GetHashCode
            // in fs.ObjSet, is written in full. Later occurrences become a 'P' item carrying only
            // the hash. Load resolves them in that same order.
            if (Type != null)
            {
                if (Type.AreaType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "3B679C97420CFDD3", FieldType = "Class", FieldID = "03679D4AB10D1211", StaticID = Type.AreaType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Type.GetHashCode()))
                    {
                        fs.ObjSet.Add(Type.GetHashCode());
                        Type.Save(fs, "Type", "03679D4AB10D1211", ((uint)Type.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "3B679C97420CFDD3", FieldType = "Class", FieldID = "03679D4AB10D1211" });
                    }
                }
            }
            if (Dangers != null)
            {
                // The list is framed by an 'O' item and an 'E' item with the Dangers field ID. Its
                // first child is the Count item, which Load uses to size the list.
                fs.Write(new FSItem('O') { Name = "Dangers", FieldID = "33679D1B6A0D0EAD", ListType = "List", FieldType = "Class", ClassID = "4F679CECBA0D09AB", Hash = ((uint)Dangers.GetHashCode()).ToString() });
                //Сохраняем количество членов массива
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Dangers.Count.ToString() });
                for (int i = 0; i < Dangers.Count; i++)
                {
                    if (Dangers[i] != null)
                    {
                        if (Dangers[i].Danger_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Dangers[" + i + "]", StaticID = Dangers[i].Danger_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Dangers[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Dangers[i].GetHashCode());
                                Dangers[i].Save(fs, "Dangers[" + i + "]", "", ((uint)Dangers[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Dangers[" + i + "]", Hash = ((uint)Dangers[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // Null entries are written as a 'P' item with the value 'null', so element
                        // indexes stay aligned on reading.
                        fs.Write(new FSItem('P') { Name = "Dangers[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Dangers", FieldID = "33679D1B6A0D0EAD" });
            }
            // Coord is written in full under its field ID on every save.
            Coord.Save(fs, "Coord", "4F679D5C8C0D1711", ((uint)Coord.GetHashCode()).ToString());
            if (MoveBehaviour != null)
            {
                if (MoveBehaviour.MoveBehaviour_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "MoveBehaviour", ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "3F68550FCC0B9176", StaticID = MoveBehaviour.MoveBehaviour_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(MoveBehaviour.GetHashCode()))
                    {
                        fs.ObjSet.Add(MoveBehaviour.GetHashCode());
                        MoveBehaviour.Save(fs, "MoveBehaviour", "3F68550FCC0B9176", ((uint)MoveBehaviour.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "MoveBehaviour", Hash = ((uint)MoveBehaviour.GetHashCode()).ToString(), ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "3F68550FCC0B9176" });
                    }
                }
            }
            if (SpawnBehaviour != null)
            {
                if (SpawnBehaviour.SpawnBehaviour_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "SpawnBehaviour", ClassID = "1F6854D1BB0B80DA", FieldType = "Class", FieldID = "07685518AF0B94DA", StaticID = SpawnBehaviour.SpawnBehaviour_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(SpawnBehaviour.GetHashCode()))
                    {
                        fs.ObjSet.Add(SpawnBehaviour.GetHashCode());
                        SpawnBehaviour.Save(fs, "SpawnBehaviour", "07685518AF0B94DA", ((uint)SpawnBehaviour.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "SpawnBehaviour", Hash = ((uint)SpawnBehaviour.GetHashCode()).ToString(), ClassID = "1F6854D1BB0B80DA", FieldType = "Class", FieldID = "07685518AF0B94DA" });
                    }
                }
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Both readers do nothing when the file is missing. Load reads the bytes into memory
        /// first, while LoadStr lets the loader open the file by name.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until this object's closing 'E' item or the end of the stream, dispatching
        /// each on FieldID. Items with any other FieldID are dropped. Fields absent from the stream
        /// keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi;
                fsi = sr.Read();
                // Nested objects consume their own closing items, so the first 'E' item that
                // reaches this level closes this area.
                if (fsi.Mode == 'E') return; //Закончили чтение класса..
                switch (fsi.FieldID)
                {
                    case "31826FA7165422C5":
                        { //Type: System.Int64	ID	, Id: "31826FA7165422C5"
                            var fieldItemIn1007930000240219717 = fsi; // [id1007930000240219717]
                            // The ID is read only when the item's type is Long. An item of any
                            // other shape is skipped up to the closing 'E' with the same field ID.
                            if (fieldItemIn1007930000240219717.FieldType == "Long")
                            { //Вложенный примитивный тип.
                                if (fieldItemIn1007930000240219717.Mode == 'E' && fieldItemIn1007930000240219717.FieldID == "31826FA7165422C5") break;
                                ID = fieldItemIn1007930000240219717.AsLong();
                            }
                            else
                            { //Чтение до закрытия тега.
                                if(fieldItemIn1007930000240219717.Mode != 'E' || (fieldItemIn1007930000240219717.Mode == 'E' && fieldItemIn1007930000240219717.FieldID != "31826FA7165422C5"))
                                {
                                    do
                                    {
                                        fieldItemIn1007930000240219717 = sr.Read();
                                        if(fieldItemIn1007930000240219717.Mode == 'E' && fieldItemIn1007930000240219717.FieldID == "31826FA7165422C5") break;
                                    } while (!sr.EndFile);
                                }
                            }
                            break;
                        }
                    case "03679D4AB10D1211":
                        { //Type:  Type	Type, Id: "03679D4AB10D1211"
                            var fieldItemIn2408003000270409603 = fsi; // [id2408003000270409603]
                            // Type is resolved in this order: a registered static ID; then an
                            // object already loaded under the same hash in sr.Objects; then, for
                            // an item that opens a full block, a new AreaType loaded from that
                            // block. A 'P' item whose hash is unknown leaves Type null.
                            if (fieldItemIn2408003000270409603.FieldType == "Class" && fieldItemIn2408003000270409603.ClassID == "3B679C97420CFDD3")
                            { //Вложенный тип Type.
                                if (fieldItemIn2408003000270409603.Mode == 'E' && fieldItemIn2408003000270409603.FieldID == "03679D4AB10D1211") break;
                                var staticID = 0L;
                                var hash = 0u;
                                AreaType Type_InItem = null;
                                if ((!string.IsNullOrEmpty(fieldItemIn2408003000270409603.StaticID)) && (fieldItemIn2408003000270409603.StaticID != "0"))
                                    long.TryParse(fieldItemIn2408003000270409603.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    Type_InItem = (AreaType)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if ((!string.IsNullOrEmpty(fieldItemIn2408003000270409603.Hash)) && (fieldItemIn2408003000270409603.Hash != "0"))
                                        uint.TryParse(fieldItemIn2408003000270409603.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        Type_InItem = (AreaType)sr.Objects[hash];
                                    }
                                    else if (fieldItemIn2408003000270409603.Mode != 'P')
                                    {
                                        Type_InItem = new AreaType();
                                        // The new object is registered under its hash before it is
                                        // loaded. A later 'P' item with that hash, even one inside
                                        // its own block, then resolves to this instance.
                                        if (hash != 0) sr.Objects[hash] = Type_InItem;
                                        Type_InItem.Load(sr);
                                    }
                                }
                                Type = Type_InItem;
                            }
                            else
                            { //Чтение до закрытия тега.
                                if(fieldItemIn2408003000270409603.Mode != 'E' || (fieldItemIn2408003000270409603.Mode == 'E' && fieldItemIn2408003000270409603.FieldID != "03679D4AB10D1211"))
                                {
                                    do
                                    {
                                        fieldItemIn2408003000270409603 = sr.Read();
                                        if(fieldItemIn2408003000270409603.Mode == 'E' && fieldItemIn2408003000270409603.FieldID == "03679D4AB10D1211") break;
                                    } while (!sr.EndFile);
                                }
                            }
                            break;
                        }
                    case "33679D1B6A0D0EAD":
                        { //Type: clList<LogicEngine.Danger>	Dangers	, Id: "33679D1B6A0D0EAD"
                            var fieldItemIn2608000000125619203 = fsi; // [id2608000000125619203]
                            // Elements are read only when the header says List of the expected
                            // class. Otherwise only the skip loop below runs.
                            if (fieldItemIn2608000000125619203.ListType == "List" && fieldItemIn2608000000125619203.FieldType == "Class" && fieldItemIn2608000000125619203.ClassID == "4F679CECBA0D09AB")
                            { //Вложенный тип List.
                                // The first item inside the block is the Count item. A count that
                                // cannot be parsed becomes 0 and gives an empty list.
                                fieldItemIn2608000000125619203 = sr.Read(); //тег c Count
                                int count;
                                int.TryParse(fieldItemIn2608000000125619203.Value, out count);
                                // The list is pre-filled with count nulls and assigned by index,
                                // so any slot not filled stays null.
                                Dangers = new clList<Danger>(new Danger[count]);
                                for (int i = 0; i < count; i++) //Проходим по членам списка. Заполняем.
                                {
                                    fieldItemIn2608000000125619203 = sr.Read();
                                    // If the block closes before count elements have been read,
                                    // the loop stops and the remaining slots stay null.
                                    if (fieldItemIn2608000000125619203.Mode == 'E' && fieldItemIn2608000000125619203.FieldID == "33679D1B6A0D0EAD") //тег закрылся раньше кол-ва членов списка.
                                        break;
                                    var staticID = 0L;
                                    var hash = 0u;
                                    Danger Dangers_InItem = null;
                                    if ((!string.IsNullOrEmpty(fieldItemIn2608000000125619203.StaticID)) && (fieldItemIn2608000000125619203.StaticID != "0"))
                                        long.TryParse(fieldItemIn2608000000125619203.StaticID, out staticID);
                                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    {
                                        Dangers_InItem = (Danger)ClassCreator.StaticObjects[staticID];
                                    }
                                    else
                                    {
                                        if ((!string.IsNullOrEmpty(fieldItemIn2608000000125619203.Hash)) && (fieldItemIn2608000000125619203.Hash != "0"))
                                            uint.TryParse(fieldItemIn2608000000125619203.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                        {
                                            Dangers_InItem = (Danger)sr.Objects[hash];
                                        }
                                        else if (fieldItemIn2608000000125619203.Mode != 'P')
                                        {
                                            Dangers_InItem = new Danger();
                                            if (hash != 0) sr.Objects[hash] = Dangers_InItem;
                                            Dangers_InItem.Load(sr);
                                        }
                                    }
                                    Dangers[i] = Dangers_InItem;
                                }
                            }
                            //Чтение до закрытия тега.
                            if(fieldItemIn2608000000125619203.Mode != 'E' || (fieldItemIn2608000000125619203.Mode == 'E' && fieldItemIn2608000000125619203.FieldID != "33679D1B6A0D0EAD"))
                            {
                                // Finishes the list case by consuming items up to the Dangers
                                // closing item. After a normal fill, the last item read is a
                                // danger item, the Count item or a nested opening item, so this
                                // loop consumes the closing 'E'. After an early close, that 'E'
                                // has already been read and the check before the loop skips the
                                // loop.
                                do
                                {
                                    fieldItemIn2608000000125619203 = sr.Read();
                                    if(fieldItemIn2608000000125619203.Mode == 'E' && fieldItemIn2608000000125619203.FieldID == "33679D1B6A0D0EAD") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "4F679D5C8C0D1711":
                        { //Type: LogicEngine.HexCoord	Coord	, Id: "4F679D5C8C0D1711"
                            var fieldItemIn2808003000247308037 = fsi; // [id2808003000247308037]
                            // When the item has the expected class ID, Coord is built from the
                            // following items by HexCoord's stream constructor. Any other shape is
                            // skipped up to its closing 'E'.
                            if (fieldItemIn2808003000247308037.FieldType == "Class" && fieldItemIn2808003000247308037.ClassID == "2F1AC62CF80774C8")
                            { //Вложенный тип Coord.
                                if (fieldItemIn2808003000247308037.Mode == 'E' && fieldItemIn2808003000247308037.FieldID == "4F679D5C8C0D1711") break;
                                Coord = new HexCoord(sr);
                            }
                            else
                            { //Чтение до закрытия тега.
                                if(fieldItemIn2808003000247308037.Mode != 'E' || (fieldItemIn2808003000247308037.Mode == 'E' && fieldItemIn2808003000247308037.FieldID != "4F679D5C8C0D1711"))
                                {
                                    do
                                    {
                                        fieldItemIn2808003000247308037 = sr.Read();
                                        if(fieldItemIn2808003000247308037.Mode == 'E' && fieldItemIn2808003000247308037.FieldID == "4F679D5C8C0D1711") break;
                                    } while (!sr.EndFile);
                                }
                            }
                            break;
                        }
                    case "3F68550FCC0B9176":
                        { //Type: LogicEngine.MoveBehaviour	MoveBehaviour	, Id: "3F68550FCC0B9176"
                            var fieldItemIn1608010000106508528 = fsi; // [id1608010000106508528]
                            // MoveBehaviour uses the same resolution order as Type.
                            if (fieldItemIn1608010000106508528.FieldType == "Class" && fieldItemIn1608010000106508528.ClassID == "3F4B28B2D60DF101")
                            { //Вложенный тип MoveBehaviour.
                                if (fieldItemIn1608010000106508528.Mode == 'E' && fieldItemIn1608010000106508528.FieldID == "3F68550FCC0B9176") break;
                                var staticID = 0L;
                                var hash = 0u;
                                MoveBehaviour MoveBehaviour_InItem = null;
                                if ((!string.IsNullOrEmpty(fieldItemIn1608010000106508528.StaticID)) && (fieldItemIn1608010000106508528.StaticID != "0"))
                                    long.TryParse(fieldItemIn1608010000106508528.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    MoveBehaviour_InItem = (MoveBehaviour)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if ((!string.IsNullOrEmpty(fieldItemIn1608010000106508528.Hash)) && (fieldItemIn1608010000106508528.Hash != "0"))
                                        uint.TryParse(fieldItemIn1608010000106508528.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        MoveBehaviour_InItem = (MoveBehaviour)sr.Objects[hash];
                                    }
                                    else if (fieldItemIn1608010000106508528.Mode != 'P')
                                    {
                                        MoveBehaviour_InItem = new MoveBehaviour();
                                        if (hash != 0) sr.Objects[hash] = MoveBehaviour_InItem;
                                        MoveBehaviour_InItem.Load(sr);
                                    }
                                }
                                MoveBehaviour = MoveBehaviour_InItem;
                            }
                            else
                            { //Чтение до закрытия тега.
                                if(fieldItemIn1608010000106508528.Mode != 'E' || (fieldItemIn1608010000106508528.Mode == 'E' && fieldItemIn1608010000106508528.FieldID != "3F68550FCC0B9176"))
                                {
                                    do
                                    {
                                        fieldItemIn1608010000106508528 = sr.Read();
                                        if(fieldItemIn1608010000106508528.Mode == 'E' && fieldItemIn1608010000106508528.FieldID == "3F68550FCC0B9176") break;
                                    } while (!sr.EndFile);
                                }
                            }
                            break;
                        }
                    case "07685518AF0B94DA":
                        { //Type: LogicEngine.SpawnBehaviour	SpawnBehaviour	, Id: "07685518AF0B94DA"
                            var fieldItemIn1608001000106607520 = fsi; // [id1608001000106607520]
                            // SpawnBehaviour uses the same resolution order as Type. An 'E' item
                            // for this field is passed over by the negated check instead of a
                            // break.
                            if (fieldItemIn1608001000106607520.FieldType == "Class" && fieldItemIn1608001000106607520.ClassID == "1F6854D1BB0B80DA")
                            { //Вложенный тип SpawnBehaviour.
                                if(!(fieldItemIn1608001000106607520.Mode == 'E' && fieldItemIn1608001000106607520.FieldID == "07685518AF0B94DA"))
                                {
                                    var staticID = 0L;
                                    var hash = 0u;
                                    SpawnBehaviour SpawnBehaviour_InItem = null;
                                    if((!string.IsNullOrEmpty(fieldItemIn1608001000106607520.StaticID)) && (fieldItemIn1608001000106607520.StaticID != "0"))
                                        long.TryParse(fieldItemIn1608001000106607520.StaticID, out staticID);
                                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                    {
                                        SpawnBehaviour_InItem = (SpawnBehaviour)ClassCreator.StaticObjects[staticID];
                                    }
                                    else
                                    {
                                        if ((!string.IsNullOrEmpty(fieldItemIn1608001000106607520.Hash)) && (fieldItemIn1608001000106607520.Hash != "0"))
                                            uint.TryParse(fieldItemIn1608001000106607520.Hash, out hash);
                                        if (hash != 0 && sr.Exists(hash))
                                        {
                                            SpawnBehaviour_InItem = (SpawnBehaviour)sr.Objects[hash];
                                        }
                                        else if (fieldItemIn1608001000106607520.Mode != 'P')
                                        {
                                            SpawnBehaviour_InItem = new SpawnBehaviour();
                                            if (hash != 0) sr.Objects[hash] = SpawnBehaviour_InItem;
                                            SpawnBehaviour_InItem.Load(sr);
                                        }
                                    }
                                    SpawnBehaviour = SpawnBehaviour_InItem;
                                }
                            }
                            else
                            { //Чтение до закрытия тега.
                                if(fieldItemIn1608001000106607520.Mode != 'E' || (fieldItemIn1608001000106607520.Mode == 'E' && fieldItemIn1608001000106607520.FieldID != "07685518AF0B94DA"))
                                {
                                    do
                                    {
                                        fieldItemIn1608001000106607520 = sr.Read();
                                        if(fieldItemIn1608001000106607520.Mode == 'E' && fieldItemIn1608001000106607520.FieldID == "07685518AF0B94DA") break;
                                    } while (!sr.EndFile);
                                }
                            }
                            break;
                        }
                }
            } //конец while !EndFile
        }

        #endregion

        #region Формат LogicMod

        /// <summary>
        /// Parses the text, picks the 'Area' object and patches this area with it only when that
        /// object has fields. The parsed root is freed in every case, and exceptions still reach
        /// the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rd = sr.RootObject.ReadObject("Area");
                    try
                    {
                        if ((rd != null) && (rd.Fields != null) && (rd.Fields.Count > 0))
                        {
                            LoadMod(rd);
                        }
                    }
                    catch(Exception ex)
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
        /// Patches an existing area from a mod entry. ID is replaced when present. For Type and the
        /// behaviours, a ValueID replaces the reference with the object registered in
        /// ClassCreator.AllStaticObjects; a 0 or unknown ID changes nothing. Without ValueID, the
        /// current object, if there is one, is patched in place.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long objID = 0; ReadItem rd = null;
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            if (sr.Exists("Type"))
            {
                rd = sr.ReadObject("Type");
                if (rd != null)
                {
                    if (rd.Exists("ValueID"))
                    {
                        objID = rd.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) { Type = (AreaType)ClassCreator.AllStaticObjects[objID]; }
                    }
                    else if (Type != null) Type.LoadMod(rd);
                }
            }
            // Dangers are matched by StaticObjectID. A danger already in the list with that
            // Static_ObjectID is patched. Otherwise a new Danger is loaded from the entry,
            // appended, and registered under that ID in both ClassCreator tables. Entries with a
            // missing or zero StaticObjectID are ignored.
            rd = sr.ReadObject("Dangers");
            if (rd != null)
            {
                foreach (var item in rd.Fields)
                {
                    long sobjID = 0;
                    if (item.Value.Exists("StaticObjectID")) sobjID = item.Value.ReadInt64("StaticObjectID");
                    if (sobjID != 0)
                    {
                        Danger Danger_sobj = null;
                        foreach (var cell in Dangers)
                        {
                            if (cell.Static_ObjectID == sobjID)
                            {
                                Danger_sobj = cell; break;
                            }
                        }
                        if (Danger_sobj != null) { Danger_sobj.LoadMod(item.Value);}
                        else if (sr.Exists("Dangers"))
                        {
                            Danger_sobj = new Danger();
                            Danger_sobj.LoadMod(item.Value);
                            Dangers.Add(Danger_sobj);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                Danger_sobj.Danger_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[Danger_sobj.Danger_ObjectID] = Danger_sobj;
                                ClassCreator.AllStaticObjects[Danger_sobj.Danger_ObjectID] = Danger_sobj;
                            }
                        }
                    }
                }
            }
            // Coord is patched in place rather than replaced.
            if (sr.Exists("Coord")) Coord.LoadMod(sr.ReadObject("Coord"));
            if (sr.Exists("MoveBehaviour"))
            {
                rd = sr.ReadObject("MoveBehaviour");
                if (rd != null)
                {
                    if (rd.Exists("ValueID"))
                    {
                        objID = rd.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) { MoveBehaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[objID]; }
                    }
                    else if (MoveBehaviour != null) MoveBehaviour.LoadMod(rd);
                }
            }
            if (sr.Exists("SpawnBehaviour"))
            {
                rd = sr.ReadObject("SpawnBehaviour");
                if (rd != null)
                {
                    if (rd.Exists("ValueID"))
                    {
                        objID = rd.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) { SpawnBehaviour = (SpawnBehaviour)ClassCreator.AllStaticObjects[objID]; }
                    }
                    else if (SpawnBehaviour != null) SpawnBehaviour.LoadMod(rd);
                }
            }
        }

        /// <summary>
        /// Parses and cleans up the same way as LoadMod(string), but applies InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rd = sr.RootObject.ReadObject("Area");
                    try
                    {
                        if ((rd != null) && (rd.Fields != null) && (rd.Fields.Count > 0))
                        {
                            InitMod(rd);
                        }
                    }
                    catch(Exception ex)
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
        /// A narrower pass than LoadMod. It only swaps Type and the behaviours for registered
        /// objects named by ValueID, and forwards InitMod to dangers already in the list with a
        /// matching static ID. ID, Coord and in-place patching of references are left alone, and no
        /// new dangers are created.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long objID = 0; ReadItem rd = null;
            if (sr.Exists("Type"))
            {
                rd = sr.ReadObject("Type");
                if (rd != null)
                {
                    if (rd.Exists("ValueID"))
                    {
                        objID = rd.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) { Type = (AreaType)ClassCreator.AllStaticObjects[objID]; }
                    }
                }
            }
            rd = sr.ReadObject("Dangers");
            if (rd != null)
            {
                foreach (var item in rd.Fields)
                {
                    long sobjID = 0;
                    if (item.Value.Exists("StaticObjectID")) sobjID = item.Value.ReadInt64("StaticObjectID");
                    if (sobjID != 0)
                    {
                        Danger Danger_sobj = null;
                        foreach (var cell in Dangers)
                        {
                            if (cell.Static_ObjectID == sobjID)
                            {
                                Danger_sobj = cell; break;
                            }
                        }
                        if (Danger_sobj != null) { Danger_sobj.InitMod(item.Value);}
                    }
                }
            }
            if (sr.Exists("MoveBehaviour"))
            {
                rd = sr.ReadObject("MoveBehaviour");
                if (rd != null)
                {
                    if (rd.Exists("ValueID"))
                    {
                        objID = rd.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) { MoveBehaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[objID]; }
                    }
                }
            }
            if (sr.Exists("SpawnBehaviour"))
            {
                rd = sr.ReadObject("SpawnBehaviour");
                if (rd != null)
                {
                    if (rd.Exists("ValueID"))
                    {
                        objID = rd.ReadInt64("ValueID");
                        if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) { SpawnBehaviour = (SpawnBehaviour)ClassCreator.AllStaticObjects[objID]; }
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag_name falls back to 'Area'. The writer is created here, so each call starts
        /// with an empty set of written objects.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "Area";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the text form: a fixed ClassID that Deserialize checks, and ID even when it is 0.
        /// Each reference becomes 'name.ObjectID' for a non-zero static ID, or 'name.Hash' plus, on
        /// its first occurrence in this writer, a nested object under the field name. Dangers are
        /// written as a block with a Count, Coord is written in full, and the closing tag comes
        /// last.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "Area";
            if (sw == null) { sw = new GStringWriter(); }
            sw.WriteObject(tag_name);
            // The static Deserialize compares this constant with the stored ClassID and leaves the
            // area unfilled when they differ.
            sw.WriteField("ClassID", 6009944713301132909);
            sw.WriteField("ID", ID);
            if (Type != null)
            {
                if (Type.AreaType_ObjectID != 0) sw.WriteField("Type.ObjectID", Type.AreaType_ObjectID);
                else
                {
                    sw.WriteField("Type.Hash", Type.GetHashCode());
                    if (!sw.ObjSet.Contains(Type.GetHashCode()))
                    {
                        Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(Type.GetHashCode());
                    }
                }
            }
            if (Dangers != null)
            {
                sw.WriteObject("Dangers");
                sw.WriteField("Count", Dangers.Count);
                for (int i = 0; i < Dangers.Count; i++)
                {
                    // Null entries write nothing. Deserialize then leaves those slots null in its
                    // pre-sized list.
                    if (Dangers[i] != null)
                    {
                        if (Dangers[i].Danger_ObjectID != 0) sw.WriteField("Dangers[" + i + "].ObjectID", Dangers[i].Danger_ObjectID);
                        else
                        {
                            sw.WriteField("Dangers[" + i + "].Hash", Dangers[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Dangers[i].GetHashCode()))
                            {
                                Dangers[i].Serialize(sw, "Dangers[" + i + "]");
                                sw.ObjSet.Add(Dangers[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Dangers");
            }
            Coord.Serialize(sw, "Coord");
            if (MoveBehaviour != null)
            {
                if (MoveBehaviour.MoveBehaviour_ObjectID != 0) sw.WriteField("MoveBehaviour.ObjectID", MoveBehaviour.MoveBehaviour_ObjectID);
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
            if (SpawnBehaviour != null)
            {
                if (SpawnBehaviour.SpawnBehaviour_ObjectID != 0) sw.WriteField("SpawnBehaviour.ObjectID", SpawnBehaviour.SpawnBehaviour_ObjectID);
                else
                {
                    sw.WriteField("SpawnBehaviour.Hash", SpawnBehaviour.GetHashCode());
                    if (!sw.ObjSet.Contains(SpawnBehaviour.GetHashCode()))
                    {
                        SpawnBehaviour.Serialize(sw, "SpawnBehaviour");
                        sw.ObjSet.Add(SpawnBehaviour.GetHashCode());
                    }
                }
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the tag is missing or has no fields. Otherwise it returns a new area,
        /// filled only when the stored ClassID equals this class's constant; any other or missing
        /// ClassID gives an area with default fields. The parsed root is freed in every case.
        /// </summary>
        public static Area Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Area";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rd = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((rd != null) && (rd.Fields != null) && (rd.Fields.Count > 0))
                        {
                            Area obj = new Area();
                            {
                                long isClassID = rd.ReadInt64("ClassID");
                                if (isClassID != 0)
                                {
                                    if (isClassID == 6009944713301132909) obj.Deserialize(rd,isStatic);
						        } }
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
        /// Resets Type, Dangers, Coord and both behaviours to defaults before reading, so keys
        /// missing from sr leave those defaults rather than earlier values. A null sr returns right
        /// after the reset.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            Dangers = new clList<Danger>();
            Coord = new HexCoord();
            MoveBehaviour = null;
            SpawnBehaviour = null;
            if (sr == null) return;
            int hashcode = 0;
            long objID = 0;
            ReadItem rd = null;
            // The stored StaticObjectID becomes Area_ObjectID only when isStatic is true. The area
            // is added to ClassCreator.AllStaticObjects unless another object already holds that
            // ID, so the first registration wins.
            if (sr.Exists("StaticObjectID") & isStatic)
            {
                Area_ObjectID = sr.ReadInt64("StaticObjectID");
                if (Area_ObjectID != 0)
                {
                    if (!ClassCreator.AllStaticObjects.ContainsKey(Area_ObjectID)) { ClassCreator.AllStaticObjects[Area_ObjectID] = this; }
                }
            }
            ID = sr.ReadInt64("ID");
            int len;
            if (sr.Exists("Type.ObjectID"))
            {
                objID = sr.ReadInt64("Type.ObjectID");
                if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    Type = (AreaType)ClassCreator.StaticObjects[objID];
                }
            }
            else
            {
                // For Type, an ObjectID takes a registered object from ClassCreator.StaticObjects.
                // A hash already known to the shared StringReader reuses that object. Otherwise a
                // new AreaType is read from the nested 'Type' object and registered under its hash
                // after it has been read.
                if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    hashcode = sr.ReadInt32("Type.Hash");
                    if ((hashcode != 0) && (sr.StringReader.Exists(hashcode)))
                    {
                        Type = (AreaType)sr.StringReader.Objects[hashcode];
                    } else
                    {
                        Type = new AreaType();
                        ReadItem rstmp = sr.ReadObject("Type");
                        Type.Deserialize(rstmp, isStatic);
                        if (hashcode != 0) sr.StringReader.Objects[hashcode] = Type;
                     }
                }
            }
            // The danger list is pre-sized to Count with nulls, and each index is filled by the
            // same three rules as Type, so indexes with no entry stay null.
            rd = sr.ReadObject("Dangers");
            if (rd != null)
            {
                len = rd.ReadInt32("Count");
                Dangers = new clList<Danger>(new Danger[len]);
                for (int i = 0; i < len; i++)
                {
                    if (rd.Exists("Dangers["+i+"].ObjectID"))
                    {
                        objID = rd.ReadInt64("Dangers["+i+"].ObjectID");
                        if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID))
                        {
                            Dangers[i] = (Danger)ClassCreator.StaticObjects[objID];
                        }
                    }
                    else
                    {
                        if (rd.Exists("Dangers["+i+"]") || rd.Exists("Dangers["+i+"].Hash"))
                        {
                            hashcode = rd.ReadInt32("Dangers["+i+"].Hash");
                            if ((hashcode != 0) && (rd.StringReader.Exists(hashcode)))
                            {
                                Dangers[i] = (Danger)rd.StringReader.Objects[hashcode];
                            } else
                            {
                                Dangers[i] = new Danger();
                                ReadItem rstmp = rd.ReadObject("Dangers["+i+"]");
                                Dangers[i].Deserialize(rstmp, isStatic);
                                if (hashcode != 0) rd.StringReader.Objects[hashcode] = Dangers[i];
                            }
                        }
                    }
                } }
            // Coord is replaced only when present. Otherwise the fresh HexCoord from the reset
            // stays.
            if (sr.Exists("Coord")) Coord = new HexCoord(sr.ReadObject("Coord"), false);
            // MoveBehaviour and SpawnBehaviour follow the same rules as Type, each under its own
            // field name.
            if (sr.Exists("MoveBehaviour.ObjectID"))
            {
                objID = sr.ReadInt64("MoveBehaviour.ObjectID");
                if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    MoveBehaviour = (MoveBehaviour)ClassCreator.StaticObjects[objID];
                }
            }
            else
            {
                if (sr.Exists("MoveBehaviour") || sr.Exists("MoveBehaviour.Hash"))
                {
                    hashcode = sr.ReadInt32("MoveBehaviour.Hash");
                    if ((hashcode != 0) && (sr.StringReader.Exists(hashcode)))
                    {
                        MoveBehaviour = (MoveBehaviour)sr.StringReader.Objects[hashcode];
                    } else
                    {
                        MoveBehaviour = new MoveBehaviour();
                        ReadItem rstmp = sr.ReadObject("MoveBehaviour");
                        MoveBehaviour.Deserialize(rstmp, isStatic);
                        if (hashcode != 0) sr.StringReader.Objects[hashcode] = MoveBehaviour;
                     }
                }
            }
            if (sr.Exists("SpawnBehaviour.ObjectID"))
            {
                objID = sr.ReadInt64("SpawnBehaviour.ObjectID");
                if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    SpawnBehaviour = (SpawnBehaviour)ClassCreator.StaticObjects[objID];
                }
            }
            else
            {
                if (sr.Exists("SpawnBehaviour") || sr.Exists("SpawnBehaviour.Hash"))
                {
                    hashcode = sr.ReadInt32("SpawnBehaviour.Hash");
                    if ((hashcode != 0) && (sr.StringReader.Exists(hashcode)))
                    {
                        SpawnBehaviour = (SpawnBehaviour)sr.StringReader.Objects[hashcode];
                    } else
                    {
                        SpawnBehaviour = new SpawnBehaviour();
                        ReadItem rstmp = sr.ReadObject("SpawnBehaviour");
                        SpawnBehaviour.Deserialize(rstmp, isStatic);
                        if (hashcode != 0) sr.StringReader.Objects[hashcode] = SpawnBehaviour;
                     }
                }
            }
        }

        #endregion
    }
}
