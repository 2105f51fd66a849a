/*
 * Counts completed map locations of one location type until a target is reached, and stores that
 * goal in several formats. Construction takes the location type from the first asset of the
 * GoalType and hooks OnIsCompletedChanged on each matching location in SM.Game.Map.Locations. Each
 * completion raises CurrentValue, and reaching Type.Value sets State to ReadyToComplete. Type,
 * State, CurrentValue, LocationType and MarkerLocation pass through dictionary packing, two binary
 * formats, a tagged item stream and a text format. In each format a static nested object is
 * written as its ID, and any other nested object is written once and later referred to by hash or
 * index.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Implements IHasCoord through Coordinate, IPackable through Pack and UnPack, and IClonable
    /// through the three clone methods, all of which build the result with the copy constructor.
    /// </summary>
    public class AnyLocationGoal : Goal, IHasCoord, IPackable, IClonable
    {
        /// <summary>
        /// Raised with the new instance by the parameterless constructor only; the constructors
        /// taking a GoalType or another goal do not raise it. Readers and UnPack build through the
        /// parameterless constructor, so listeners receive the object before its fields are filled.
        /// </summary>
        public static Action<AnyLocationGoal> OnObjectCreated;
        /// <summary>
        /// Maps a field key from the keyed binary format to the lambda that reads that field into
        /// an instance. The static constructor registers each lambda under two keys, so a field is
        /// found either by the key built from a number pair or by the one built from its field and
        /// type names.
        /// </summary>
        private static Dictionary<string, DReadAnyLocationGoalField> ReadField;
        /// <summary>
        /// Index of this object's dictionary in the pack list of the last Pack run; it is only
        /// meaningful while Pack_ID equals that run's packID.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Identifier of the last Pack run that wrote this object; a second Pack call with the same
        /// packID returns a reference built from Pack_Num instead of packing the fields again.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Static ID of this goal, set from StaticObjectID by Deserialize when isStatic is true;
        /// zero means the goal is not a registered static object. Exposed through Static_ObjectID.
        /// </summary>
        public long AnyLocationGoal_ObjectID;
        /// <summary>
        /// Location type whose locations count toward the goal; Subscribe compares map locations
        /// against it, so it has to be set before Subscribe runs.
        /// </summary>
        public clLocationType LocationType;
        /// <summary>
        /// Location used for Coordinate; when null, Coordinate falls back to the first location
        /// Subscribe recorded. Set by UpdateMarkerLocation or by any of the loaders.
        /// </summary>
        public Location MarkerLocation;

        /// <summary>
        /// Builds a GoalType on the spot with locationType as its only asset and value as its
        /// target, then hands it to the GoalType constructor. For example, a location type T with
        /// value 3 gives a goal that needs three completed locations of type T.
        /// </summary>
        public AnyLocationGoal(clLocationType locationType, int value) : this(new GoalType
        {
            GoalAssets = new List<Asset>
            {
                locationType
            },
            Value = value
        })
        {
        }

        /// <summary>
        /// Locations this instance is hooked to. The field initializer runs before the GoalType
        /// constructor body, so the list exists when that body calls Subscribe; Unsubscribe walks
        /// this same list to detach the handlers.
        /// </summary>
        private readonly List<Location> locations = new List<Location>();

        /// <summary>
        /// LocationType comes from the first goal asset; an empty asset list leaves it null, and a
        /// first asset that is not a clLocationType also gives null through the as cast. Subscribe
        /// runs at once, so the goal starts counting as soon as it is built.
        /// </summary>
        public AnyLocationGoal(GoalType goalType) : base(goalType)
        {
            if (goalType.GoalAssets.Count > 0)
            {
                LocationType = goalType.GoalAssets[0] as clLocationType;
            }

            Subscribe();
        }

        /// <summary>
        /// Only replaces the marker; the counted locations and CurrentValue are not touched.
        /// </summary>
        public void UpdateMarkerLocation(Location location)
        {
            MarkerLocation = location;
        }

        /// <summary>
        /// Scans the map's locations once and hooks those whose Type equals LocationType under ==.
        /// Locations added to the map after this call are not picked up. Each hooked location is
        /// stored in locations so Unsubscribe can remove the same handler.
        /// </summary>
        public override void Subscribe()
        {
            foreach (var location in SM.Game.Map.Locations)
            {
                if (location.Type == LocationType)
                {
                    locations.Add(location);
                    location.OnIsCompletedChanged += LocationCompleted;
                }
            }
        }

        /// <summary>
        /// Detaches LocationCompleted from every location Subscribe recorded. The list itself is
        /// kept, so counting stops but Coordinate can still fall back to its first entry.
        /// </summary>
        public override void Unsubscribe()
        {
            foreach (var location in locations)
            {
                location.OnIsCompletedChanged -= LocationCompleted;
            }
        }

        /// <summary>
        /// Handler for a location's completion flag changing from oldvalue to newvalue. Only a
        /// change to true adds one to CurrentValue; a change to false leaves the count as it is.
        /// The completion check runs on every call. Example: Type.Value 3 and CurrentValue 2, a
        /// location turns completed, CurrentValue becomes 3, 3 &gt;= 3 holds, so State becomes
        /// ReadyToComplete.
        /// </summary>
        private void LocationCompleted(Location sender, bool oldvalue, bool newvalue)
        {
            if (newvalue)
            {
                CurrentValue++;
            }

            if (CheckCanComplete())
            {
                State = eGoalState.ReadyToComplete;
            }
        }

        /// <summary>
        /// Stores and returns whether the count has reached the target. It reads Type.Value, so
        /// Type must be set. With a target of 0 the goal can complete before any location does.
        /// </summary>
        public override bool CheckCanComplete()
        {
            CanComplete = CurrentValue >= Type.Value;
            return CanComplete;
        }

        /// <summary>
        /// The marker's Coord when a marker is set, otherwise the Coord of the first location
        /// Subscribe recorded. The setter discards its value, so the position only moves through
        /// MarkerLocation.
        /// </summary>
        public HexCoord Coordinate
        {
            get => MarkerLocation?.Coord ?? locations[0].Coord;
            set { }
        }

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Pack compares this with zero and looks it up in ClassCreator.StaticObjects to decide
        /// whether to write a reference in place of the fields.
        /// </summary>
        public override long Static_ObjectID => AnyLocationGoal_ObjectID;

        /// <summary>
        /// Fills ReadField once for the type. Each entry reads the layout that
        /// SerializeBinVersionSafe writes for that field's data.
        /// </summary>
        static AnyLocationGoal()
        {
            ReadField = new Dictionary<string, DReadAnyLocationGoalField>();
            // Reads an object reference. -1 means null. -2 is followed by a static ID resolved
            // from ClassCreator.StaticObjects, and a zero or unknown ID gives null. Any other
            // value is a per-stream object key: a key seen before returns the object read earlier;
            // otherwise a class name follows, ClassCreator.Create builds the instance, and it is
            // registered under the key before its body is read, so a reference to it inside that
            // body resolves to the same instance. An unknown class name leaves the field null.
            ReadField[Utils.GetHash("Type", "GoalType")] = ReadField[Utils.GetHash(6779637976549892282L, 9085480397218846712L)] = 
                (br, obj) =>
                {
                    var readDataFlag = 0;
                    readDataFlag = br.ReadInt32();
                    if (readDataFlag == -1)
                        obj.Type = null;
                    else if (readDataFlag == -2)
                    { // load from static
                        var staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            obj.Type = (GoalType)ClassCreator.StaticObjects[staticID];
                        else
                            obj.Type = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(readDataFlag))
                        {
                            obj.Type = (GoalType)br.GetReadObject(readDataFlag);
                        }
                        else
                        {
                            obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                            if (obj.Type != null)
                            {
                                br.AddToReadObject(readDataFlag, obj.Type);
                                obj.Type.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                };
            // State is stored as the enum's int value, so renumbering eGoalState members changes
            // what stored data means.
            ReadField[Utils.GetHash("State", "eGoalState")] = ReadField[Utils.GetHash(3977639655792590315L, 6211424945172789555L)] = 
                (br, obj) =>
                {
                    obj.State = (eGoalState)br.ReadInt32();
                };
            // CurrentValue is a plain 32-bit int with no range check.
            ReadField[Utils.GetHash("CurrentValue", "int")] = ReadField[Utils.GetHash(3320871798127540075L, 1L)] = 
                (br, obj) =>
                {
                    obj.CurrentValue = br.ReadInt32();
                };
            // Same reference layout as the Type entry, producing a clLocationType.
            ReadField[Utils.GetHash("LocationType", "clLocationType")] = ReadField[Utils.GetHash(6275544035310522552L, 7602695188719878047L)] = 
                (br, obj) =>
                {
                    var readDataFlag = 0;
                    readDataFlag = br.ReadInt32();
                    if (readDataFlag == -1)
                        obj.LocationType = null;
                    else if (readDataFlag == -2)
                    { // load from static
                        var staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            obj.LocationType = (clLocationType)ClassCreator.StaticObjects[staticID];
                        else
                            obj.LocationType = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(readDataFlag))
                        {
                            obj.LocationType = (clLocationType)br.GetReadObject(readDataFlag);
                        }
                        else
                        {
                            obj.LocationType = ClassCreator.Create(br.ReadString()) as clLocationType;
                            if (obj.LocationType != null)
                            {
                                br.AddToReadObject(readDataFlag, obj.LocationType);
                                obj.LocationType.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                };
            // Same reference layout as the Type entry, producing the marker Location.
            ReadField[Utils.GetHash("MarkerLocation", "Location")] = ReadField[Utils.GetHash(529835718240202039L, 5989012621167745089L)] = 
                (br, obj) =>
                {
                    var readDataFlag = 0;
                    readDataFlag = br.ReadInt32();
                    if (readDataFlag == -1)
                        obj.MarkerLocation = null;
                    else if (readDataFlag == -2)
                    { // load from static
                        var staticID = br.ReadInt64();
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            obj.MarkerLocation = (Location)ClassCreator.StaticObjects[staticID];
                        else
                            obj.MarkerLocation = null;
                    }
                    else
                    {
                        if (br.ContainReadObject(readDataFlag))
                        {
                            obj.MarkerLocation = (Location)br.GetReadObject(readDataFlag);
                        }
                        else
                        {
                            obj.MarkerLocation = ClassCreator.Create(br.ReadString()) as Location;
                            if (obj.MarkerLocation != null)
                            {
                                br.AddToReadObject(readDataFlag, obj.MarkerLocation);
                                obj.MarkerLocation.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                };
        }

        /// <summary>
        /// Used by every reader and by UnPack. This constructor sets no fields of its own and makes
        /// no Subscribe call; Subscribe matches on LocationType, so it only finds locations once
        /// LocationType has been filled.
        /// </summary>
        public AnyLocationGoal()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Passes the list on to the base class and adds none of this class's own fields.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~AnyLocationGoal()
        {
        }

        /// <summary>
        /// Shallow copy: every reference, static or not, is shared with obj, so a change made to a
        /// nested object through either goal shows in both. A null obj leaves this goal unchanged.
        /// The locations list and the event hooks are not copied.
        /// </summary>
        public void CopyFrom(AnyLocationGoal obj)
        {
            if (obj == null)
                return;
            Type = obj.Type;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
            LocationType = obj.LocationType;
            MarkerLocation = obj.MarkerLocation;
        }

        /// <summary>
        /// Copy constructor behind all three clone methods. A nested object whose Static_ObjectID
        /// is a key of ClassCreator.StaticObjects is shared, so every copy points at the registered
        /// static instance; any other nested object is copied through its own copy constructor.
        /// State and CurrentValue are copied as values. This constructor makes no Subscribe call
        /// and copies no locations list.
        /// </summary>
        public AnyLocationGoal(AnyLocationGoal obj)
        {
            if (obj == null)
                return;
            if (obj.Type != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)) // Static объект
                    Type = obj.Type;
                else
                    Type = new GoalType(obj.Type);
            }
            else
                Type = null;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
            if (obj.LocationType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.LocationType.Static_ObjectID)) // Static объект
                    LocationType = obj.LocationType;
                else
                    LocationType = new clLocationType(obj.LocationType);
            }
            else
                LocationType = null;
            if (obj.MarkerLocation != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.MarkerLocation.Static_ObjectID)) // Static объект
                    MarkerLocation = obj.MarkerLocation;
                else
                    MarkerLocation = new Location(obj.MarkerLocation);
            }
            else
                MarkerLocation = null;
        }

        /// <summary>
        /// Both LocationType and MarkerLocation are dereferenced here, so this expects both to be
        /// set. The nested objects are cleared before the base fields.
        /// </summary>
        public override void Clear()
        {
            LocationType.Clear();
            MarkerLocation.Clear();
            base.Clear();
        }

        /// <summary>
        /// Three clone entry points for the different interfaces; each returns a new goal from the
        /// copy constructor, typed as AnyLocationGoal, object or Goal.
        /// </summary>
        public AnyLocationGoal Clone()
        {
            return new AnyLocationGoal(this);
        }

        public object CloneObject()
        {
            return new AnyLocationGoal(this);
        }

        public Goal CloneParent()
        {
            return new AnyLocationGoal(this);
        }

        /// <summary>
        /// Starts a packing run with a new packID from DateTime.Now.Ticks, so Pack_ID values left
        /// on objects by earlier runs don't match and every object is written again in this run.
        /// UnPackObject reads the root back from index 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            var packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string made of the class name, '#', and a number. A registered
        /// static goal returns its static ID and adds nothing to the list. An object already packed
        /// in this run returns its earlier Pack_Num, which keeps shared and cyclic references to
        /// one entry. Otherwise the dictionary is added and Pack_ID and Pack_Num are set before
        /// nested fields are packed, so a cycle back to this goal stops at the second check.
        /// Example: Pack_Num 4 gives "AnyLocationGoal#4".
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            var name = GetType().Name;
            if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return name + "#" + Static_ObjectID;
            if (Pack_ID == packID)
                return name + "#" + Pack_Num;
            var EditorPackData = new Dictionary<string, object>();
            var packNum = Global.AddItem(packList, EditorPackData);
            Pack_ID = packID;
            Pack_Num = packNum;
            EditorPackData["Pack_Num"] = packNum;
            // A nested value is stored as whatever its own Pack returns; UnPack passes that value
            // to ClassCreator.UnPack with the same list and objList.
            if (Type != null)
                EditorPackData["Type"] = Type.Pack(packList, packID);
            // Default values are left out: State Started, CurrentValue 0 and null references
            // produce no key, and UnPack then keeps what the parameterless constructor left.
            if (State != eGoalState.Started)
                EditorPackData["State"] = State;
            if (CurrentValue != 0)
                EditorPackData["CurrentValue"] = CurrentValue;
            if (LocationType != null)
                EditorPackData["LocationType"] = LocationType.Pack(packList, packID);
            if (MarkerLocation != null)
                EditorPackData["MarkerLocation"] = MarkerLocation.Pack(packList, packID);
            return name + "#" + packNum;
        }

        /// <summary>
        /// Rebuilds the root from index 0 of the list; a null or empty list, or a null first entry,
        /// gives null. One objList serves the whole rebuild, so each index becomes one object.
        /// </summary>
        public static AnyLocationGoal UnPackObject(List<Dictionary<string, object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                var objList = new Dictionary<int, object>();
                return (AnyLocationGoal)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// An id with any bits set above the low 32 is treated as a static ID and looked up in
        /// ClassCreator.StaticObjects; otherwise its low 32 bits are an index into packList.
        /// Example: id 5 returns objList[5] if it was built already, else builds from packList[5].
        /// An unknown static ID or an index past the end gives null.
        /// </summary>
        public static new object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                var idL = (int)id;
                object val;
                // An index already in objList returns the object built earlier in this rebuild.
                if (objList.TryGetValue(idL, out val))
                    return val;
                if (idL < packList.Count)
                {
                    var source = packList[idL];
                    // The new goal goes into objList before its fields are read, so a nested value
                    // that refers back to this index receives this same instance.
                    var Editor = new AnyLocationGoal();
                    objList[idL] = Editor;
                    if (source.TryGetValue("Pack_Num", out val))
                        Editor.Pack_Num = Convert.ToInt32(val);
                    // Nested references are resolved through ClassCreator.UnPack with the same
                    // packList and objList, so already built indexes are reused.
                    if (source.TryGetValue("Type", out val))
                        Editor.Type = (GoalType)ClassCreator.UnPack(val, packList, objList);
                    // Pack stores the enum itself; Convert.ToString turns it, or a stored string,
                    // into text that Enum.TryParse reads back.
                    if (source.TryGetValue("State", out val))
                    {
                        var state = eGoalState.Started;
                        if (source.TryGetValue("State", out val))
                            Enum.TryParse(Convert.ToString(val), out state);
                        Editor.State = state;
                    }

                    if (source.TryGetValue("CurrentValue", out val))
                        Editor.CurrentValue = Convert.ToInt32(val);
                    if (source.TryGetValue("LocationType", out val))
                        Editor.LocationType = (clLocationType)ClassCreator.UnPack(val, packList, objList);
                    if (source.TryGetValue("MarkerLocation", out val))
                        Editor.MarkerLocation = (Location)ClassCreator.UnPack(val, packList, objList);
                    return Editor;
                }
            }
            return null;
        }

        /// <summary>
        /// The file and zip variants all go through SerializeBin(bw); the zip forms only pass the
        /// bytes through Utils.CompressData, and the zip readers undo it with Utils.DecompressData.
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
        /// Uses a fresh writer, so its saved-object set starts empty and each nested object is
        /// written in full the first time it appears in this call.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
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
        /// Writes the class name, then Type, State as an int, CurrentValue, LocationType and
        /// MarkerLocation in that order with no keys or lengths. DeserializeBin reads them back in
        /// exactly this order, so adding, removing or reordering a field here has to be matched
        /// there and changes the meaning of stored data.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("AnyLocationGoal");
            // Reference encoding shared by all three object fields: -1 for null, -2 followed by
            // the static ID, or the object's HashID followed by its body only the first time that
            // HashID is written through this writer. The readers mirror this, so both sides must
            // change together.
            if (Type == null)
                bw.Write(-1);
            else if (Type.Static_ObjectID != 0)
            { // save static
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                var saveDataFlag = Type.HashID;
                bw.Write(saveDataFlag);
                if (!bw.ContainSavedObject(saveDataFlag))
                {
                    bw.AddToSaveObject(saveDataFlag);
                    Type.SerializeBin(bw);
                }
            }

            bw.Write((int)State);
            bw.Write(CurrentValue);
            if (LocationType == null)
                bw.Write(-1);
            else if (LocationType.Static_ObjectID != 0)
            { // save static
                bw.Write(-2);
                bw.Write(LocationType.Static_ObjectID);
            }
            else
            {
                var saveDataFlag = LocationType.HashID;
                bw.Write(saveDataFlag);
                if (!bw.ContainSavedObject(saveDataFlag))
                {
                    bw.AddToSaveObject(saveDataFlag);
                    LocationType.SerializeBin(bw);
                }
            }

            if (MarkerLocation == null)
                bw.Write(-1);
            else if (MarkerLocation.Static_ObjectID != 0)
            { // save static
                bw.Write(-2);
                bw.Write(MarkerLocation.Static_ObjectID);
            }
            else
            {
                var saveDataFlag = MarkerLocation.HashID;
                bw.Write(saveDataFlag);
                if (!bw.ContainSavedObject(saveDataFlag))
                {
                    bw.AddToSaveObject(saveDataFlag);
                    MarkerLocation.SerializeBin(bw);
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

        /// <summary>
        /// Writes the class name and a field count, then for each field two keys, a position
        /// placeholder and the data. DeserializeBinVersionSafe reads exactly as many entries as the
        /// count says, so the count must equal the number of fields written below.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("AnyLocationGoal");
            bw.Write(5); // Count serialize field
                         // Сериализация поля Type
            bw.Write(Utils.GetHash(6779637976549892282L, 9085480397218846712L));
            bw.Write(Utils.GetHash("Type", "GoalType"));
            // The position of the placeholder is remembered, the placeholder written, then the
            // data. Afterwards the writer seeks back, overwrites the placeholder with the end
            // position, and returns to the end, so a reader that doesn't know this field's keys
            // can jump straight past its data.
            var pos = bw.Position;
            bw.Write(pos);
            if (Type == null)
                bw.Write(-1);
            else if (Type.Static_ObjectID != 0)
            { // save static
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                var saveDataFlag = Type.HashID;
                bw.Write(saveDataFlag);
                if (!bw.ContainSavedObject(saveDataFlag))
                {
                    bw.AddToSaveObject(saveDataFlag);
                    Type.SerializeBinVersionSafe(bw);
                }
            }

            // Backpatch for Type: the end of its data replaces the placeholder written at pos.
            var newpos = bw.Position;
            bw.Position = pos;
            bw.Write(newpos);
            bw.Position = newpos;
            // Сериализация поля State
            bw.Write(Utils.GetHash(3977639655792590315L, 6211424945172789555L));
            bw.Write(Utils.GetHash("State", "eGoalState"));
            // State and CurrentValue follow the same key, placeholder, data and backpatch
            // sequence, with a single int as data.
            pos = bw.Position;
            bw.Write(pos);
            bw.Write((int)State);
            newpos = bw.Position;
            bw.Position = pos;
            bw.Write(newpos);
            bw.Position = newpos;
            // Сериализация поля CurrentValue
            bw.Write(Utils.GetHash(3320871798127540075L, 1L));
            bw.Write(Utils.GetHash("CurrentValue", "int"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(CurrentValue);
            newpos = bw.Position;
            bw.Position = pos;
            bw.Write(newpos);
            bw.Position = newpos;
            // Сериализация поля LocationType
            bw.Write(Utils.GetHash(6275544035310522552L, 7602695188719878047L));
            bw.Write(Utils.GetHash("LocationType", "clLocationType"));
            pos = bw.Position;
            bw.Write(pos);
            if (LocationType == null)
                bw.Write(-1);
            else if (LocationType.Static_ObjectID != 0)
            { // save static
                bw.Write(-2);
                bw.Write(LocationType.Static_ObjectID);
            }
            else
            {
                var saveDataFlag = LocationType.HashID;
                bw.Write(saveDataFlag);
                if (!bw.ContainSavedObject(saveDataFlag))
                {
                    bw.AddToSaveObject(saveDataFlag);
                    // Nested bodies use the keyed format too, and the end position written after
                    // them covers a nested object written in full, so a skipped field skips its
                    // whole nested tree.
                    LocationType.SerializeBinVersionSafe(bw);
                }
            }

            newpos = bw.Position;
            bw.Position = pos;
            bw.Write(newpos);
            bw.Position = newpos;
            // Сериализация поля MarkerLocation
            bw.Write(Utils.GetHash(529835718240202039L, 5989012621167745089L));
            bw.Write(Utils.GetHash("MarkerLocation", "Location"));
            pos = bw.Position;
            bw.Write(pos);
            if (MarkerLocation == null)
                bw.Write(-1);
            else if (MarkerLocation.Static_ObjectID != 0)
            { // save static
                bw.Write(-2);
                bw.Write(MarkerLocation.Static_ObjectID);
            }
            else
            {
                var saveDataFlag = MarkerLocation.HashID;
                bw.Write(saveDataFlag);
                if (!bw.ContainSavedObject(saveDataFlag))
                {
                    bw.AddToSaveObject(saveDataFlag);
                    MarkerLocation.SerializeBinVersionSafe(bw);
                }
            }

            newpos = bw.Position;
            bw.Position = pos;
            bw.Write(newpos);
            bw.Position = newpos;
        }

        /// <summary>
        /// The file readers return without changes when the file does not exist.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// SerializeBin writes the class name first, so the byte-array and zip readers consume it
        /// with ReadString before reading fields; DeserializeBin(br) expects the reader to be just
        /// past the name.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads fields in SerializeBin's order. The three references follow the same rules as the
        /// ReadField entries, but nested objects are read with DeserializeBin instead of the keyed
        /// reader.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            var readDataFlag = 0;
            readDataFlag = br.ReadInt32();
            if (readDataFlag == -1)
                Type = null;
            else if (readDataFlag == -2)
            { // load from static
                var staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    Type = (GoalType)ClassCreator.StaticObjects[staticID];
                else
                    Type = null;
            }
            else
            {
                if (br.ContainReadObject(readDataFlag))
                {
                    Type = (GoalType)br.GetReadObject(readDataFlag);
                }
                else
                {
                    // A new object is created from the class name in the stream and registered
                    // under its key before its body is read, so references to it inside that body
                    // return this instance. If ClassCreator.Create gives nothing of the expected
                    // type, Type stays null and no body is read.
                    Type = ClassCreator.Create(br.ReadString()) as GoalType;
                    if (Type != null)
                    {
                        br.AddToReadObject(readDataFlag, Type);
                        Type.DeserializeBin(br);
                    }
                }
            }

            // State and CurrentValue are read as plain ints at the same place SerializeBin wrote
            // them.
            State = (eGoalState)br.ReadInt32();
            CurrentValue = br.ReadInt32();
            readDataFlag = br.ReadInt32();
            if (readDataFlag == -1)
                LocationType = null;
            else if (readDataFlag == -2)
            { // load from static
                var staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    LocationType = (clLocationType)ClassCreator.StaticObjects[staticID];
                else
                    LocationType = null;
            }
            else
            {
                if (br.ContainReadObject(readDataFlag))
                {
                    LocationType = (clLocationType)br.GetReadObject(readDataFlag);
                }
                else
                {
                    LocationType = ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (LocationType != null)
                    {
                        br.AddToReadObject(readDataFlag, LocationType);
                        LocationType.DeserializeBin(br);
                    }
                }
            }

            readDataFlag = br.ReadInt32();
            if (readDataFlag == -1)
                MarkerLocation = null;
            else if (readDataFlag == -2)
            { // load from static
                var staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    MarkerLocation = (Location)ClassCreator.StaticObjects[staticID];
                else
                    MarkerLocation = null;
            }
            else
            {
                if (br.ContainReadObject(readDataFlag))
                {
                    MarkerLocation = (Location)br.GetReadObject(readDataFlag);
                }
                else
                {
                    MarkerLocation = ClassCreator.Create(br.ReadString()) as Location;
                    if (MarkerLocation != null)
                    {
                        br.AddToReadObject(readDataFlag, MarkerLocation);
                        MarkerLocation.DeserializeBin(br);
                    }
                }
            }
        }

        public static new AnyLocationGoal DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor and fills the goal with DeserializeBin(br),
        /// which starts at the first field, so the reader must already be past the class name.
        /// </summary>
        public static new AnyLocationGoal DeserializeObject(GBufferReader br)
        {
            var obj = new AnyLocationGoal();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count, then that many keyed entries. Any exception is logged through
        /// LogicEngine.Error.AddError with its message and makes the result false; fields read
        /// before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            var result = true;
            try
            {
                int len = br.ReadInt32();
                for (var i = 0; i < len; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                LogicEngine.Error.AddError(e.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Reads one field's two keys and its end position. The first key is tried, then the name
        /// key; when neither is in ReadField the reader jumps to the end position, skipping data
        /// this class has no reader for. When either key is found, the lambda reads exactly the
        /// field's data and the end position is not used. Falling back to the name key logs an
        /// error even when that lookup then succeeds.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashID = br.ReadString();
            var hashName = br.ReadString();
            var nextDataPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
                return;
            }
            else
            {
                LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashID AnyLocationGoal." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                    return;
                }
                else
                {
                    LogicEngine.Error.AddError("DeserializeBinVersionSafe: HashName AnyLocationGoal." + hashName + " not found. Goto next field.", "");
                    br.Position = nextDataPosition;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public static new AnyLocationGoal DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor and returns the goal whether or not
        /// DeserializeBinVersionSafe succeeded; a failure is visible only through the logged error.
        /// </summary>
        public static new AnyLocationGoal DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new AnyLocationGoal();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds to pc.MaxValue the count of items Save writes: one for the opening and one for the
        /// closing item, one for each non-default scalar, one for a reference to a static or
        /// already counted nested object, and the nested object's own count otherwise. pc.ObjSet
        /// holds hash codes so a shared object is counted once. Example: default State,
        /// CurrentValue 0 and no nested objects add 2.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Type != null)
            {
                if (Type.GoalType_ObjectID != 0)
                    pc.IncMax(1);
                else
                {
                    if (!pc.ObjSet.Contains(Type.GetHashCode()))
                    {
                        pc.ObjSet.Add(Type.GetHashCode());
                        Type.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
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

            if (LocationType != null)
            {
                if (LocationType.clLocationType_ObjectID != 0)
                    pc.IncMax(1);
                else
                {
                    if (!pc.ObjSet.Contains(LocationType.GetHashCode()))
                    {
                        pc.ObjSet.Add(LocationType.GetHashCode());
                        LocationType.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            if (MarkerLocation != null)
            {
                if (MarkerLocation.Location_ObjectID != 0)
                    pc.IncMax(1);
                else
                {
                    if (!pc.ObjSet.Contains(MarkerLocation.GetHashCode()))
                    {
                        pc.ObjSet.Add(MarkerLocation.GetHashCode());
                        MarkerLocation.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            pc.MaxValue++;
        }

        /// <summary>
        /// With a progress tracker, counts the expected items first; then builds the whole tagged
        /// stream in memory and writes it to the file in one call. The root goes out under the
        /// class name with this goal's hash code as its hash.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] resData = null;
            using (var fs = new FileStringSaver(prg))
            {
                Save(fs, "AnyLocationGoal", "661735F328014EFA", ((UInt32)this.GetHashCode()).ToString());
                resData = fs.ToArray();
            }

            File.WriteAllBytes(fileName, resData);
        }

        /// <summary>
        /// Writes the same stream as Save, but the file name goes to FileStringSaver and no byte
        /// array is returned here.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "AnyLocationGoal", "661735F328014EFA", ((UInt32)this.GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' item opening the object, a 'P' item or a nested object for each
        /// non-default field, and an 'E' item closing it with objID as its FieldID. With an empty
        /// objID the opening item carries no class or field IDs. Load matches items by FieldID, so
        /// the field IDs written here must equal its case labels.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "661735F328014EFA", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // A static nested Type becomes a 'P' item carrying its static ID. A non-static one is
            // written in full the first time its hash code enters fs.ObjSet, and later as a 'P'
            // item carrying only the hash, which Load resolves from objects it has already read.
            // The hash is added before the nested Save, so a reference back from inside it is
            // written as a 'P' item.
            if (Type != null)
            {
                if (Type.GoalType_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA", StaticID = Type.GoalType_ObjectID.ToString() });
                else
                {
                    if (!fs.ObjSet.Contains(Type.GetHashCode()))
                    {
                        fs.ObjSet.Add(Type.GetHashCode());
                        Type.Save(fs, "Type", "5E161CD1D20120BA", ((UInt32)Type.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Type", Hash = ((UInt32)Type.GetHashCode()).ToString(), ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA" });
                }
            }

            // No item is written for State Started or CurrentValue 0; Load then leaves those
            // fields as they were.
            if (State != eGoalState.Started)
                fs.Write(new FSItem('P') { Name = "State", FieldID = "37336A3148063DEB", FieldType = "Enum", ClassID = "56336A13FE063933", Value = State.ToString() });
            if (CurrentValue != 0)
                fs.Write(new FSItem('P') { Name = "CurrentValue", FieldType = "Int", FieldID = "2E161B4E4001376B", Value = CurrentValue.ToString() });
            if (LocationType != null)
            {
                if (LocationType.clLocationType_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "LocationType", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5717360D050150B8", StaticID = LocationType.clLocationType_ObjectID.ToString() });
                else
                {
                    if (!fs.ObjSet.Contains(LocationType.GetHashCode()))
                    {
                        fs.ObjSet.Add(LocationType.GetHashCode());
                        LocationType.Save(fs, "LocationType", "5717360D050150B8", ((UInt32)LocationType.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "LocationType", Hash = ((UInt32)LocationType.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5717360D050150B8" });
                }
            }

            if (MarkerLocation != null)
            {
                if (MarkerLocation.Location_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "MarkerLocation", ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "075A5AC74F056D37", StaticID = MarkerLocation.Location_ObjectID.ToString() });
                else
                {
                    if (!fs.ObjSet.Contains(MarkerLocation.GetHashCode()))
                    {
                        fs.ObjSet.Add(MarkerLocation.GetHashCode());
                        MarkerLocation.Save(fs, "MarkerLocation", "075A5AC74F056D37", ((UInt32)MarkerLocation.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "MarkerLocation", Hash = ((UInt32)MarkerLocation.GetHashCode()).ToString(), ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "075A5AC74F056D37" });
                }
            }

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Load and LoadStr do nothing when the file does not exist; otherwise the loader holds the
        /// stream and Load(sr) fills this goal.
        /// </summary>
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
        /// Reads items until the first 'E' item or the end of the stream, dispatching on FieldID.
        /// The root's opening item and any unknown FieldID match no case and are passed over. A
        /// nested object's Load consumes items through that object's own 'E', so the 'E' that stops
        /// this loop is this object's closing item.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fsItem = sr.Read();
                if (fsItem.Mode == 'E')
                {
                    return; // Выход из процедуры
                }
                switch (fsItem.FieldID)
                {
                    case "5E161CD1D20120BA":
                        {
                            var readItem = fsItem;
                            // Accepted only for a class item with Type's class ID. The value comes
                            // from ClassCreator.StaticObjects when a nonzero static ID is known,
                            // else from sr.Objects by hash, else it is built new when the item is
                            // not a 'P' reference. A 'P' reference to an unknown hash leaves Type
                            // null.
                            if ((readItem.FieldType == "Class") && (readItem.ClassID == "7E161C48CA0117F8"))
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "5E161CD1D20120BA"))
                                    continue;
                                long static_id = 0;
                                uint ObjID = 0;
                                GoalType value = null;
                                // A missing, empty, "0" or unparsable StaticID leaves static_id at
                                // 0, which moves on to the hash lookup.
                                if (!string.IsNullOrEmpty(readItem.StaticID) && (readItem.StaticID != "0"))
                                    long.TryParse(readItem.StaticID, out static_id);
                                if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    value = (GoalType)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(readItem.Hash) && (readItem.Hash != "0"))
                                        uint.TryParse(readItem.Hash, out ObjID);
                                    if ((ObjID != 0) && sr.Exists(ObjID))
                                        value = (GoalType)sr.Objects[ObjID];
                                    else
                                    {
                                        // A 'P' item has no body of its own, so only other modes
                                        // start a nested Load, which reads up to that object's 'E'
                                        // item.
                                        if (readItem.Mode != 'P')
                                        {
                                            // The new object is stored under its hash before it
                                            // loads its own items, so items inside it that refer
                                            // back to that hash get this instance.
                                            value = new GoalType();
                                            if (ObjID != 0)
                                                sr.Objects[ObjID] = value;
                                            value.Load(sr);
                                        }
                                    }
                                }

                                Type = value;
                                continue;
                            }
                            // An item with this FieldID but the wrong field type or class ID is
                            // skipped by reading forward to the matching 'E' item or to the end of
                            // the stream.
                            while (true)
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "5E161CD1D20120BA"))
                                    break; // Нашли EndElement выходим из цикла
                                if (sr.EndFile) break;
                                readItem = sr.Read();
                            }
                        }
                        break;
                    case "37336A3148063DEB":
                        {
                            var readItem = fsItem;
                            // The enum is parsed from its text; an empty value sets Started.
                            if ((readItem.FieldType == "Enum") && (readItem.ClassID == "56336A13FE063933"))
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "37336A3148063DEB"))
                                    continue;
                                var value = eGoalState.Started;
                                if (!string.IsNullOrEmpty(readItem.Value))
                                    Enum.TryParse(readItem.Value, out value);
                                State = value;
                                continue;
                            }
                            while (true)
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "37336A3148063DEB"))
                                    break; // Нашли EndElement выходим из цикла
                                if (sr.EndFile) break;
                                readItem = sr.Read();
                            }
                        }
                        break;
                    case "2E161B4E4001376B":
                        {
                            var readItem = fsItem;
                            // CurrentValue is read through AsInt; only the field type is checked,
                            // with no class ID.
                            if (readItem.FieldType == "Int")
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "2E161B4E4001376B"))
                                    continue;
                                CurrentValue = readItem.AsInt();
                                continue;
                            }
                            while (true)
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "2E161B4E4001376B"))
                                    break; // Нашли EndElement выходим из цикла
                                if (sr.EndFile) break;
                                readItem = sr.Read();
                            }
                        }
                        break;
                    case "5717360D050150B8":
                        {
                            var readItem = fsItem;
                            // Same resolution as Type, producing the location type.
                            if ((readItem.FieldType == "Class") && (readItem.ClassID == "698232FE4B383F9F"))
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "5717360D050150B8"))
                                    continue;
                                long static_id = 0;
                                uint ObjID = 0;
                                clLocationType value = null;
                                if (!string.IsNullOrEmpty(readItem.StaticID) && (readItem.StaticID != "0"))
                                    long.TryParse(readItem.StaticID, out static_id);
                                if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    value = (clLocationType)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(readItem.Hash) && (readItem.Hash != "0"))
                                        uint.TryParse(readItem.Hash, out ObjID);
                                    if ((ObjID != 0) && sr.Exists(ObjID))
                                        value = (clLocationType)sr.Objects[ObjID];
                                    else
                                    {
                                        if (readItem.Mode != 'P')
                                        {
                                            value = new clLocationType();
                                            if (ObjID != 0)
                                                sr.Objects[ObjID] = value;
                                            value.Load(sr);
                                        }
                                    }
                                }

                                LocationType = value;
                                continue;
                            }
                            while (true)
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "5717360D050150B8"))
                                    break; // Нашли EndElement выходим из цикла
                                if (sr.EndFile) break;
                                readItem = sr.Read();
                            }
                        }
                        break;
                    case "075A5AC74F056D37":
                        {
                            var readItem = fsItem;
                            // Same resolution as Type. This case leaves through break instead of
                            // continue; with nothing after the switch, both return to the read
                            // loop.
                            if ((readItem.FieldType == "Class") && (readItem.ClassID == "531D3F3F7008D841"))
                            {
                                if ((readItem.Mode == 'E') && (readItem.FieldID == "075A5AC74F056D37"))
                                    break;
                                long static_id = 0;
                                uint ObjID = 0;
                                Location value = null;
                                if (!string.IsNullOrEmpty(readItem.StaticID) && (readItem.StaticID != "0"))
                                    long.TryParse(readItem.StaticID, out static_id);
                                if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
                                    value = (Location)ClassCreator.StaticObjects[static_id];
                                else
                                {
                                    if (!string.IsNullOrEmpty(readItem.Hash) && (readItem.Hash != "0"))
                                        uint.TryParse(readItem.Hash, out ObjID);
                                    if ((ObjID != 0) && sr.Exists(ObjID))
                                        value = (Location)sr.Objects[ObjID];
                                    else
                                    {
                                        if (readItem.Mode != 'P')
                                        {
                                            value = new Location();
                                            if (ObjID != 0)
                                                sr.Objects[ObjID] = value;
                                            value.Load(sr);
                                        }
                                    }
                                }

                                MarkerLocation = value;
                            }
                            else
                            {
                                while (true)
                                {
                                    if ((readItem.Mode == 'E') && (readItem.FieldID == "075A5AC74F056D37"))
                                        break; // Нашли EndElement выходим из цикла
                                    if (sr.EndFile) break;
                                    readItem = sr.Read();
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the mod text, takes the object named AnyLocationGoal from the root, and applies
        /// it only when it has fields. The root object is freed in every case through finally, and
        /// an exception from applying reaches the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("AnyLocationGoal") as ReadItem;
                    try
                    {
                        if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0))
                            LoadMod(item);
                    }
                    catch (Exception e)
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
        /// Changes only fields the mod names; anything absent keeps its current value. An object
        /// field with a ValueID is replaced by the static object of that ID from
        /// ClassCreator.AllStaticObjects when it exists; without a ValueID the mod is applied
        /// inside the existing nested object, and ignored when that object is null.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            {
                long objectID = 0;
                ReadItem itemObj = null;
                string strval = "";
                if (sr.Exists("Type"))
                {
                    itemObj = sr.ReadObject("Type");
                    if (itemObj != null)
                    {
                        if (itemObj.Exists("ValueID"))
                        {
                            objectID = itemObj.ReadInt64("ValueID");
                            if ((objectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                                Type = (GoalType)ClassCreator.AllStaticObjects[objectID];
                        }
                        else if (Type != null)
                            Type.LoadMod(itemObj);
                    }
                }

                // An empty State string sets Started.
                if (sr.Exists("State"))
                {
                    var enum_eGoalState_value = eGoalState.Started;
                    strval = sr.ReadString("State");
                    if (!string.IsNullOrEmpty(strval))
                        Enum.TryParse(strval, out enum_eGoalState_value);
                    State = enum_eGoalState_value;
                }

                if (sr.Exists("CurrentValue"))
                    CurrentValue = sr.ReadInt32("CurrentValue");
                if (sr.Exists("LocationType"))
                {
                    itemObj = sr.ReadObject("LocationType");
                    if (itemObj != null)
                    {
                        if (itemObj.Exists("ValueID"))
                        {
                            objectID = itemObj.ReadInt64("ValueID");
                            if ((objectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                                LocationType = (clLocationType)ClassCreator.AllStaticObjects[objectID];
                        }
                        else if (LocationType != null)
                            LocationType.LoadMod(itemObj);
                    }
                }

                if (sr.Exists("MarkerLocation"))
                {
                    itemObj = sr.ReadObject("MarkerLocation");
                    if (itemObj != null)
                    {
                        if (itemObj.Exists("ValueID"))
                        {
                            objectID = itemObj.ReadInt64("ValueID");
                            if ((objectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                                MarkerLocation = (Location)ClassCreator.AllStaticObjects[objectID];
                        }
                        else if (MarkerLocation != null)
                            MarkerLocation.LoadMod(itemObj);
                    }
                }
            }
        }

        /// <summary>
        /// Same parsing and freeing as LoadMod(string), passing the object to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tmpObj = sr.RootObject.ReadObject("AnyLocationGoal");
                    try
                    {
                        if ((tmpObj != null) && (tmpObj.Fields != null) && (tmpObj.Fields.Count > 0))
                            InitMod(tmpObj);
                    }
                    catch (Exception e)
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
        /// Resolves only ValueID references for Type, LocationType and MarkerLocation from
        /// ClassCreator.AllStaticObjects; scalar fields and edits inside nested objects are left to
        /// LoadMod. A zero or unknown ID keeps the current reference.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            {
                long objectID = 0;
                ReadItem itemObj = null;
                if (sr.Exists("Type"))
                {
                    itemObj = sr.ReadObject("Type");
                    if (itemObj != null)
                    {
                        if (itemObj.Exists("ValueID"))
                        {
                            objectID = itemObj.ReadInt64("ValueID");
                            if ((objectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                                Type = (GoalType)ClassCreator.AllStaticObjects[objectID];
                        }
                    }
                }

                if (sr.Exists("LocationType"))
                {
                    itemObj = sr.ReadObject("LocationType");
                    if (itemObj != null)
                    {
                        if (itemObj.Exists("ValueID"))
                        {
                            objectID = itemObj.ReadInt64("ValueID");
                            if ((objectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                                LocationType = (clLocationType)ClassCreator.AllStaticObjects[objectID];
                        }
                    }
                }

                if (sr.Exists("MarkerLocation"))
                {
                    itemObj = sr.ReadObject("MarkerLocation");
                    if (itemObj != null)
                    {
                        if (itemObj.Exists("ValueID"))
                        {
                            objectID = itemObj.ReadInt64("ValueID");
                            if ((objectID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objectID))
                                MarkerLocation = (Location)ClassCreator.AllStaticObjects[objectID];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to the class name, and the result is the text of a fresh
        /// writer whose ObjSet starts empty.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "AnyLocationGoal";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes ClassID, which Deserialize(string) checks before reading, then each field. A
        /// static nested object becomes a Name.ObjectID field; any other becomes a Name.Hash field
        /// plus its full body the first time its hash code enters sw.ObjSet, with the hash added
        /// after the body is written. State is written only when not Started, while CurrentValue is
        /// always written.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "AnyLocationGoal";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 7356407834797494010L);
            if (Type != null)
            {
                if (Type.GoalType_ObjectID != 0)
                    sw.WriteField("Type" + ".ObjectID", Type.GoalType_ObjectID);
                else
                {
                    sw.WriteField("Type" + ".Hash", Type.GetHashCode());
                    if (!sw.ObjSet.Contains(Type.GetHashCode()))
                    {
                        Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(Type.GetHashCode());
                    }
                }
            }

            if (State != eGoalState.Started)
                sw.WriteField("State", State.ToString());
            sw.WriteField("CurrentValue", CurrentValue);
            if (LocationType != null)
            {
                if (LocationType.clLocationType_ObjectID != 0)
                    sw.WriteField("LocationType" + ".ObjectID", LocationType.clLocationType_ObjectID);
                else
                {
                    sw.WriteField("LocationType" + ".Hash", LocationType.GetHashCode());
                    if (!sw.ObjSet.Contains(LocationType.GetHashCode()))
                    {
                        LocationType.Serialize(sw, "LocationType");
                        sw.ObjSet.Add(LocationType.GetHashCode());
                    }
                }
            }

            if (MarkerLocation != null)
            {
                if (MarkerLocation.Location_ObjectID != 0)
                    sw.WriteField("MarkerLocation" + ".ObjectID", MarkerLocation.Location_ObjectID);
                else
                {
                    sw.WriteField("MarkerLocation" + ".Hash", MarkerLocation.GetHashCode());
                    if (!sw.ObjSet.Contains(MarkerLocation.GetHashCode()))
                    {
                        MarkerLocation.Serialize(sw, "MarkerLocation");
                        sw.ObjSet.Add(MarkerLocation.GetHashCode());
                    }
                }
            }

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or the tagged object has no fields. When ClassID
        /// differs from the value Serialize writes, the goal from the parameterless constructor
        /// comes back unfilled.
        /// </summary>
        public static AnyLocationGoal Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "AnyLocationGoal";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem val = sr.RootObject.ReadObject(tag_name) as ReadItem;
                    try
                    {
                        if ((val != null) && (val.Fields != null) && (val.Fields.Count > 0))
                        {
                            AnyLocationGoal load = new AnyLocationGoal();
                            if (val.ReadInt64("ClassID") == 7356407834797494010)
                                load.Deserialize(val, isStatic);
                            return load;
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
        /// Resets the three references to null, then fills each from the text: Name.ObjectID picks
        /// a static object; otherwise Name.Hash is looked up among objects this reader already
        /// built, and a new object is built only when none is found. Unlike LoadMod, a reference
        /// missing from the text ends up null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            LocationType = null;
            MarkerLocation = null;
            if (sr != null)
            {
                int ClassHash = 0;
                long static_id = 0;
                string strval = "";
                // With isStatic true and a StaticObjectID present, the ID is stored and this goal
                // registered in ClassCreator.AllStaticObjects unless another object already holds
                // that ID.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    AnyLocationGoal_ObjectID = sr.ReadInt64("StaticObjectID");
                    if ((AnyLocationGoal_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(AnyLocationGoal_ObjectID))
                        ClassCreator.AllStaticObjects[AnyLocationGoal_ObjectID] = this;
                }

                if (sr.Exists("Type.ObjectID"))
                {
                    static_id = sr.ReadInt64("Type" + ".ObjectID");
                    if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
                        Type = (GoalType)ClassCreator.StaticObjects[static_id];
                }
                else if (sr.Exists("Type") || sr.Exists("Type" + ".Hash"))
                {
                    // A zero hash is neither looked up nor stored, so such an object is always
                    // built fresh.
                    ClassHash = sr.ReadInt32("Type" + ".Hash");
                    if ((ClassHash != 0) && sr.StringReader.Exists(ClassHash))
                        Type = (GoalType)sr.StringReader.Objects[ClassHash];
                    else
                    {
                        // The new object is stored under its hash after it is deserialized, so
                        // later fields that carry the same hash reuse it.
                        Type = new GoalType();
                        var Load_Type = sr.ReadObject("Type") as ReadItem;
                        Type.Deserialize(Load_Type, isStatic);
                        if (ClassHash != 0)
                            sr.StringReader.Objects[ClassHash] = Type;
                    }
                }

                // An empty State string keeps Started.
                var enum_eGoalState_value = eGoalState.Started;
                strval = sr.ReadString("State");
                if (!string.IsNullOrEmpty(strval))
                    Enum.TryParse(strval, out enum_eGoalState_value);
                State = enum_eGoalState_value;
                CurrentValue = sr.ReadInt32("CurrentValue");
                if (sr.Exists("LocationType.ObjectID"))
                {
                    static_id = sr.ReadInt64("LocationType" + ".ObjectID");
                    if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
                        LocationType = (clLocationType)ClassCreator.StaticObjects[static_id];
                }
                else if (sr.Exists("LocationType") || sr.Exists("LocationType" + ".Hash"))
                {
                    ClassHash = sr.ReadInt32("LocationType" + ".Hash");
                    if ((ClassHash != 0) && sr.StringReader.Exists(ClassHash))
                        LocationType = (clLocationType)sr.StringReader.Objects[ClassHash];
                    else
                    {
                        LocationType = new clLocationType();
                        var Load_LocationType = sr.ReadObject("LocationType") as ReadItem;
                        LocationType.Deserialize(Load_LocationType, isStatic);
                        if (ClassHash != 0)
                            sr.StringReader.Objects[ClassHash] = LocationType;
                    }
                }

                if (sr.Exists("MarkerLocation.ObjectID"))
                {
                    static_id = sr.ReadInt64("MarkerLocation" + ".ObjectID");
                    if ((static_id != 0) && ClassCreator.StaticObjects.ContainsKey(static_id))
                        MarkerLocation = (Location)ClassCreator.StaticObjects[static_id];
                }
                else if (sr.Exists("MarkerLocation") || sr.Exists("MarkerLocation" + ".Hash"))
                {
                    ClassHash = sr.ReadInt32("MarkerLocation" + ".Hash");
                    if ((ClassHash != 0) && sr.StringReader.Exists(ClassHash))
                        MarkerLocation = (Location)sr.StringReader.Objects[ClassHash];
                    else
                    {
                        MarkerLocation = new Location();
                        var Load_MarkerLocation = sr.ReadObject("MarkerLocation") as ReadItem;
                        MarkerLocation.Deserialize(Load_MarkerLocation, isStatic);
                        if (ClassHash != 0)
                            sr.StringReader.Objects[ClassHash] = MarkerLocation;
                    }
                }
            }
        }

        /// <summary>
        /// Signature of the ReadField entries: each reads one field's data from br into obj.
        /// </summary>
        private delegate void DReadAnyLocationGoalField(GBufferReader br, AnyLocationGoal obj);
    }
}
