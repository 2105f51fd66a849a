/*
 * Keeps a map location that spawns AI creature parties on a timer, and converts its state to and
 * from several storage formats. Each turn NewTurn counts SpawnTimer down while the season allows
 * spawning, then calls SpawnParty and draws a new timer from SpawnRate. The rest of the class
 * moves the same ten fields through five paths: a list of dictionaries (Pack/UnPack), an untagged
 * binary stream, a tagged version-safe binary stream read through the static ReadField table, an
 * O/P/E record stream (Save/Load), and a string tree (Serialize/Deserialize, LoadMod, InitMod).
 * Shared sub-objects are written once and referenced after that by static ID, hash or pack index.
 * UnPack, DeserializeBin, the version-safe field reader and Deserialize(ReadItem) call
 * OnAfterDeserialize after assigning fields; Load, LoadMod and InitMod do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// Type, Coord, Level, Visibility, Area, s_Inventory, Name_TagID, Name, IsCompleted and ID are
    /// inherited. Only the spawn timer, the static identity and the per-pass pack bookkeeping are
    /// declared in this class.
    /// </summary>
    public class Dwelling : Location ,IPackable ,IClonable
    {
        #region ObjectCreator
        /// <summary>
        /// Static hook called with each instance built by the parameterless constructor. That
        /// includes every Dwelling made by UnPack, DeserializeObject, DeserializeObjectVersionSafe
        /// and Deserialize(string, ...).
        /// </summary>
        public static System.Action<Dwelling> OnObjectCreated = null;
        /// <summary>
        /// Static identity returned by Static_ObjectID. Deserialize(ReadItem, true) sets it from
        /// the StaticObjectID key. When it is nonzero and registered in StaticObjects, Pack emits a
        /// reference string instead of packing the fields.
        /// </summary>
        public long Dwelling_ObjectID;
        /// <summary>
        /// Index of this object's entry in the list built by the most recent Pack pass. It is only
        /// meaningful while Pack_ID equals that pass's stamp.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Stamp of the Pack pass that last stored this object. When Pack is called again with the
        /// same packID, the stored Pack_Num is returned instead of adding a second entry.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// -1 marks a timer that has never been seeded, and NewTurn replaces it with a random draw.
        /// Writes go through the SpawnTimer property so that OnSpawnTimerChanged is raised.
        /// </summary>
        private int f_SpawnTimer = -1;
        /// <summary>
        /// Maps a key read from a version-safe record to the delegate that reads that field's
        /// payload into a Dwelling. Each of the ten fields is registered under two keys: the hash
        /// of its field and type names, and the hash of a pair of numbers.
        /// DeserializeFieldVersionSafe can therefore match either key stored in a record.
        /// </summary>
        private static Dictionary<string, DReadDwellingField> ReadField;
        #endregion
        /// <summary>
        /// Fills ReadField once, before any Dwelling member is used. Each delegate must consume
        /// exactly the bytes that SerializeBinVersionSafe wrote for its field, because the record
        /// loop does not seek to the stored end position after a successful read.
        /// </summary>
        static Dwelling()
        {
            ReadField = new Dictionary<string, DReadDwellingField>();
            // Decodes the shared reference scheme: -1 is null, and -2 is followed by a 64-bit
            // static ID. Any other value is a reference number. A number already in the reader's
            // table reuses that instance. Otherwise a class name string follows; the instance is
            // created by name and registered under the number, and only then are its own fields
            // read.
            ReadField[Utils.GetHash("Type", "clLocationType")] = ReadField[Utils.GetHash(6277298425549916490L, 7602695188719878047L)] = (br,obj) =>{
                int objRef = 0;
                objRef = br.ReadInt32();
                if (objRef == -1)
                {
                    obj.Type = null;
                }
                else if (objRef == -2)
                {
                    // A static ID of 0, or one not registered in StaticObjects, leaves Type null
                    // instead of failing the read.
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    {
                        obj.Type = (clLocationType)ClassCreator.StaticObjects[objID];
                    }
                    else
                    {obj.Type = null;}
                }
                else if (br.ContainReadObject(objRef))
                {
                    obj.Type = (clLocationType)br.GetReadObject(objRef);
                }
                else
                {
                    // The cast uses as, so a name that creates nothing, or creates an object of
                    // another type, gives null. Then nothing is registered and no nested fields
                    // are read.
                    obj.Type =  ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (obj.Type != null)
                    {
                        // Registering before DeserializeBinVersionSafe runs means a reference back
                        // to this object from inside its own fields resolves to this instance.
                        // Swapping the two lines would build a second copy.
                        br.AddToReadObject(objRef, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Coord is replaced by whatever HexCoord.DeserializeObjectVersionSafe returns. There
            // is no null marker for this field.
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(3120476793308239359L, 3394243165619188936L)] = (br,obj) =>{
                obj.Coord=  HexCoord.DeserializeObjectVersionSafe(br);
            };
            // Scalar readers take the value straight from the stream in the width the writer used:
            // Int32 for Level and SpawnTimer, Int64 for Name and ID, and a bool for IsCompleted.
            ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(1089151617942783956L, 1L)] = (br,obj) =>{
                obj.Level = br.ReadInt32();
            };
            // The enum travels as its Int32 value and is cast without a range check. Renaming
            // members keeps old data readable, but renumbering them changes what loads.
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(7718453645108727883L, 4882531350087627612L)] = (br,obj) =>{
                obj.Visibility = (eVisibility)br.ReadInt32();
            };
            // Same decoding as Type, applied to Area. A change to the reference encoding has to be
            // made in all three reference readers here, in DeserializeBin and in both binary
            // writers.
            ReadField[Utils.GetHash("Area", "Area")] = ReadField[Utils.GetHash(4857024335821216909L, 6009944713301132909L)] = (br,obj) =>{
                int objRef = 0;
                objRef = br.ReadInt32();
                if (objRef == -1)
                {
                    obj.Area = null;
                }
                else if (objRef == -2)
                {
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    {
                        obj.Area = (Area)ClassCreator.StaticObjects[objID];
                    }
                    else
                    {obj.Area = null;}
                }
                else if (br.ContainReadObject(objRef))
                {
                    obj.Area = (Area)br.GetReadObject(objRef);
                }
                else
                {
                    obj.Area =  ClassCreator.Create(br.ReadString()) as Area;
                    if (obj.Area != null)
                    {
                        br.AddToReadObject(objRef, obj.Area);
                        obj.Area.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same decoding again, for s_Inventory. A reference number already seen by this reader
            // shares the Inventory instance with the earlier field that introduced it.
            ReadField[Utils.GetHash("s_Inventory", "Inventory")] = ReadField[Utils.GetHash(3436922002773298620L, 2818045275950947232L)] = (br,obj) =>{
                int objRef = 0;
                objRef = br.ReadInt32();
                if (objRef == -1)
                {
                    obj.s_Inventory = null;
                }
                else if (objRef == -2)
                {
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    {
                        obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[objID];
                    }
                    else
                    {obj.s_Inventory = null;}
                }
                else if (br.ContainReadObject(objRef))
                {
                    obj.s_Inventory = (Inventory)br.GetReadObject(objRef);
                }
                else
                {
                    obj.s_Inventory =  ClassCreator.Create(br.ReadString()) as Inventory;
                    if (obj.s_Inventory != null)
                    {
                        br.AddToReadObject(objRef, obj.s_Inventory);
                        obj.s_Inventory.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // The Name key carries Name_TagID, a 64-bit tag ID, not text.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(280770624639825552L, 8L)] = (br,obj) =>{
                obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("IsCompleted", "bool")] = ReadField[Utils.GetHash(7317764716401925589L, 3L)] = (br,obj) =>{
                obj.IsCompleted = br.ReadBool();
            };
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br,obj) =>{
                obj.ID = br.ReadInt64();
            };
            // Assigning through the property raises OnSpawnTimerChanged during loading, with the
            // old value and the loaded value.
            ReadField[Utils.GetHash("SpawnTimer", "int")] = ReadField[Utils.GetHash(3388000622099125519L, 1L)] = (br,obj) =>{
                obj.SpawnTimer = br.ReadInt32();
            };
        }
        #region EventManagement
        /// <summary>
        /// Raised by the SpawnTimer setter with the Dwelling, the old value and the new value. It
        /// fires on every assignment, including ones that leave the value unchanged and the ones
        /// made by loaders, copies, Clear and each NewTurn decrement.
        /// </summary>
        public DCBAction<Dwelling, int, int> OnSpawnTimerChanged;
        #endregion
        public Dwelling (HexCoord coord, CreatureType creature, int population, int level = 0)
        {
            Coord = coord;
        }
        /// <summary>
        /// Type viewed as a DwellingType. It is null when Type is null or is another kind of
        /// clLocationType. CreatureFamily, SpawnRate, NewTurn and WillSpawnIn dereference it, so
        /// they need Type to be a DwellingType.
        /// </summary>
        public DwellingType DwellingType
        {
            get
            {
                return Type as DwellingType;
            }
        }
        public CreatureFamily CreatureFamily
        {
            get
            {
                return DwellingType.CreatureFamily;
            }
        }
        /// <summary>
        /// Spawn interval in turns after the difficulty setting is applied. Example: a
        /// DwellingType.SpawnRate of 4 and a SPAWNING_TIME modifier of 2 give 8. It reads
        /// SM.Game.GameSettings, so it needs a running game.
        /// </summary>
        public int SpawnRate
        {
            get
            {
                return DwellingType.SpawnRate * SM.Game.GameSettings.GetDifficultyModifier(Dictionary.Tags_Obj.SPAWNING_TIME);
            }
        }
        /// <summary>
        /// Null when there is no game or no current season. In that case NewTurn and WillSpawnIn
        /// test whether SpawningSeasons contains null.
        /// </summary>
        private Season currentSeason
        {
            get
            {
                return SM.Game?.CurrentSeason?.Season;
            }
        }
        /// <summary>
        /// Per-turn countdown. A completed dwelling, a season outside SpawningSeasons, or an
        /// unscaled DwellingType.SpawnRate of 0 returns before the timer is touched. The random
        /// draws below use the scaled SpawnRate.
        /// </summary>
        public override void NewTurn()
        {
            if (IsCompleted) return;
            if (!DwellingType.SpawningSeasons.Contains(currentSeason) || DwellingType.SpawnRate == 0) return;
            // -1 means unseeded, so on the first eligible turn a start value is drawn from
            // SpawnRate. The decrement below then takes one turn off that draw straight away.
            if (SpawnTimer == -1)
            {
                SpawnTimer = DM.RandomOut(SpawnRate);
            }
            // Decrementing before the test means a timer of 1 spawns this turn. A timer of 0, as
            // Clear leaves it, also spawns on the next eligible turn, because 0 becomes -1, which
            // is <= 0.
            SpawnTimer--;
            if (SpawnTimer <= 0)
            {
                // The timer is reset after SpawnParty returns whether or not a party was created,
                // so a spawn blocked by the party cap waits a whole new interval. Example: with
                // SpawnRate 5 the next value comes from DM.Random(4, 6).
                SpawnParty();
                SpawnTimer = DM.Random(SpawnRate - 1, SpawnRate + 1);
            }
        }
        /// <summary>
        /// Compares the timer directly with days, and only the season and the timer are checked.
        /// Because NewTurn decrements before testing, WillSpawnIn(1) is true on the turn before a
        /// spawn: the timer goes from 1 to 0 and spawns.
        /// </summary>
        public bool WillSpawnIn(int days)
        {
            return DwellingType.SpawningSeasons.Contains(currentSeason) && SpawnTimer == days;
        }
        /// <summary>
        /// Creates one creature party at Coord. It does nothing when Type is not a DwellingType
        /// with SpawnRules, when the map already has at least as many AI parties as the
        /// PARTY_FAMILY_MAXIMUM difficulty value, or when the rules return no creatures.
        /// </summary>
        public void SpawnParty()
        {
            DwellingType dwellingType = Type as DwellingType;
            if (dwellingType != null && dwellingType.SpawnRules != null)
            {
                // The cap counts every AI party on the map, not only those from this dwelling, so
                // one full map blocks spawning at all dwellings.
                if (SM.Game.Map.AIParties.Count >= SM.Game.GameSettings.GetDifficultyModifier(Dictionary.Tags_Obj.PARTY_FAMILY_MAXIMUM)) return;
                List<CreatureType> creatures = dwellingType.SpawnRules.GetCreatures();
                if (creatures.Count > 0)
                {
                    MapLogic.CreateCreatureParty(creatures, Coord, false);
                }
            }
        }
        /// <summary>
        /// Shared setup run by the parameterless constructor and at the end of the copy
        /// constructor.
        /// </summary>
        private void InitCreate()
        {
            SetInventoryOwner();
        }
        /// <summary>
        /// Called after a loader has assigned fields, so SetInventoryOwner runs against the
        /// s_Inventory that was just loaded, which may be a different instance from the one set up
        /// at construction.
        /// </summary>
        private void OnAfterDeserialize()
        {
            SetInventoryOwner();
        }
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Value that Pack and both binary writers test to decide between writing a reference and
        /// writing the object's data.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return Dwelling_ObjectID;
            }
        }
        /// <summary>
        /// OnObjectCreated runs before InitCreate, so a handler sees the object before
        /// SetInventoryOwner has run.
        /// </summary>
        public Dwelling ()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
            InitCreate();
        }
        public int SpawnTimer
        {
            get
            {
                return f_SpawnTimer;
            }
            set   
            {
                // The old value is captured before the write so handlers receive both. The field
                // already holds the new value when handlers run, so reading SpawnTimer inside a
                // handler returns the new value.
                int old = f_SpawnTimer;
                f_SpawnTimer = value;
                OnSpawnTimerChanged?.Invoke(this, old, value);
            }
        }
        /// <summary>
        /// goInDeep is not forwarded; the base is called with false whatever the caller passes.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~Dwelling ()
        {
        }
        /// <summary>
        /// Copies into an existing object and shares Type, Area and s_Inventory with the source
        /// instead of cloning them. The ID is kept, so both objects carry the same ID. A null
        /// source is a no-op. The SpawnTimer assignment raises OnSpawnTimerChanged, and InitCreate
        /// is not run.
        /// </summary>
        public void CopyFrom(Dwelling obj)
        {
            if (obj == null) return;
            Type = obj.Type;
            Coord = obj.Coord;
            Level = obj.Level;
            Visibility = obj.Visibility;
            Area = obj.Area;
            s_Inventory = obj.s_Inventory;
            IsCompleted = obj.IsCompleted;
            ID = obj.ID;
            SpawnTimer = obj.SpawnTimer;
            
        }
        /// <summary>
        /// Shares Type, Area and s_Inventory when their Static_ObjectID is a key in StaticObjects,
        /// and copies them through their copy constructors otherwise. This constructor does not
        /// chain to the parameterless one, so OnObjectCreated is not raised for clones.
        /// </summary>
        public Dwelling (Dwelling obj)
        {
            // A null source returns at once, before InitCreate, leaving every field at its default
            // and the timer at -1.
            if (obj==null) return;
            if (obj.Type!=null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                Type = obj.Type;
                }
                else
                {
                    Type = new clLocationType(obj.Type);
                }
            }
            else
            {
                Type = null;
            }
            Coord = obj.Coord;
            Level = obj.Level;
            Visibility = obj.Visibility;
            if (obj.Area!=null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Area.Static_ObjectID))
                {
                    Area = obj.Area;
                }
                else
                {
                    Area = new Area(obj.Area);
                }
            }
            else
            {
                Area = null;
            }
            if (obj.s_Inventory!=null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID))
                {
                s_Inventory = obj.s_Inventory;
                }
                else
                {
                    s_Inventory = new Inventory(obj.s_Inventory);
                }
            }
            else
            {
                s_Inventory = null;
            }
            Name_TagID = obj.Name_TagID;
            IsCompleted = obj.IsCompleted;
            // The clone gets a new ID from Uin.NewUIN instead of the source's, so anything keyed
            // on ID sees two distinct objects.
            ID = Uin.NewUIN;
            SpawnTimer = obj.SpawnTimer;
            
            // Runs last, once s_Inventory has been set to the shared or copied inventory.
            InitCreate();
        }
        /// <summary>
        /// Sets the timer to 0, not to the unseeded -1, before the base clears the rest. With 0,
        /// the next eligible NewTurn spawns at once instead of drawing a random start.
        /// </summary>
        public override void Clear()
        {
            SpawnTimer = 0;
            base.Clear();                        
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent all delegate to the copy constructor and differ only
        /// in their declared return type.
        /// </summary>
        public Dwelling Clone()
        {
            return new Dwelling(this);
        }
        public object CloneObject()
        {
            return new Dwelling(this);
        }
        public Location CloneParent()
        {
            return new Dwelling(this);
        }
        /// <summary>
        /// Starts a new pack pass. The current tick count becomes the pass stamp that every object
        /// compares with its own Pack_ID. The root is added to the still-empty list first, which is
        /// why UnPackObject begins at entry 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(list, packID);
            return list;
        }
        /// <summary>
        /// Returns a reference string of the form "ClassName#n" rather than the data. n is the
        /// static ID for a registered static object, otherwise this object's index in packList. The
        /// name comes from GetType().Name, so a subclass instance is tagged with its own class
        /// name.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string fieldThis = this.GetType().Name;
            if (Static_ObjectID != 0  && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return fieldThis + "#" + Static_ObjectID;
            }
            // Already packed in this pass, so the earlier index is returned. Shared and cyclic
            // references therefore produce one entry.
            if (Pack_ID == packID)
            {
                return fieldThis +"#" +Pack_Num;
            }
            Dictionary<string, object> packObj = new Dictionary<string, object>();
            // Pack_ID and Pack_Num are set before any field is packed. A nested object that refers
            // back to this Dwelling then gets the index from the check above instead of recursing
            // without end.
            int num = Global.AddItem(packList, packObj);
            Pack_ID = packID;
            Pack_Num = num;
            packObj["Pack_Num"] = num;
            #region Packing
            // Fields at their default value are left out: null references, Level 0, Visibility
            // Hidden, IsCompleted false and ID 0. UnPack leaves a missing key at whatever the
            // newly constructed Dwelling already holds.
            if (Type!=null)
            {
                packObj[@"Type"] = Type.Pack(packList, packID);
            }
            packObj[@"Coord"] = Coord.Pack(packList, packID);
            if (Level != 0)
            {
                packObj[@"Level"] = Level;
            }
            if (Visibility != eVisibility.Hidden)
            {
                packObj[@"Visibility"] = Visibility;
            }
            if (Area!=null)
            {
                packObj[@"Area"] = Area.Pack(packList, packID);
            }
            if (s_Inventory!=null)
            {
                packObj[@"s_Inventory"] = s_Inventory.Pack(packList, packID);
            }
            // The key depends on the Name property being non-null, but the value stored is
            // Name_TagID as a decimal string. UnPack turns it back into a number with
            // Convert.ToInt64.
            if (this.Name!=null)
            {
                packObj[@"Name"] = Name_TagID.ToString();
            }
            if (IsCompleted != false)
            {
                packObj[@"IsCompleted"] = IsCompleted;
            }
            // ID is also stored as a string and parsed back with Convert.ToInt64.
            if (ID != 0)
            {
                packObj[@"ID"] = ID.ToString();
            }
            // SpawnTimer is written unconditionally. Its starting value is -1, not 0, so leaving
            // out 0 would change the timer on reload.
            packObj[@"SpawnTimer"] = SpawnTimer;
            #endregion
            return fieldThis + "#" +  num;
        }
        /// <summary>
        /// Entry point for a list made by PackObject. The root is entry 0, and objList starts empty
        /// and records every object rebuilt during this call. A null or empty list, or a null first
        /// entry, gives null.
        /// </summary>
        public static Dwelling UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList!=null && packList.Count > 0 && packList[0]!=null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (Dwelling)UnPack( packList, 0, objList);
            }
            return null;    
        }
        /// <summary>
        /// Resolves one reference id. A value with nonzero high 32 bits is a static ID looked up in
        /// StaticObjects; otherwise the value is an index into packList. Example: 5 reads entry 5,
        /// while 4294967296 (1 &lt;&lt; 32) is treated as a static ID. An unregistered static ID,
        /// or an index at or past the end of the list, gives null.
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
            int index = (int)id;
            object found;
            // If this index was already rebuilt, the same instance is returned, which keeps shared
            // references shared.
            if (objList.TryGetValue(index, out found))
            {
                return found;
            }
            if (index < packList.Count)
            {
                Dictionary<string, object> packObj = packList[index];
                // Built with the parameterless constructor, so OnObjectCreated fires. The instance
                // is stored in objList before its fields are read, so references back to this
                // index resolve to it.
                Dwelling obj = new Dwelling();
                objList[index] = obj;
                #region UnPacking
                if (packObj.TryGetValue(@"Pack_Num", out found))
                {
                    obj.Pack_Num = Convert.ToInt32(found);
                }
                if (packObj.TryGetValue(@"Type", out found))
                {
                    // Reference fields hold the "ClassName#n" strings written by Pack.
                    // ClassCreator.UnPack resolves them with the same packList and objList, so
                    // memoisation spans the whole graph.
                    obj.Type =  (clLocationType)ClassCreator.UnPack(found, packList, objList);
                }
                if (packObj.TryGetValue(@"Coord", out found))
                {
                    obj.Coord =  (HexCoord)ClassCreator.UnPack(found, packList, objList);
                }
                if (packObj.TryGetValue(@"Level", out found))
                {
                    obj.Level = Convert.ToInt32(found); 
                }
                // Pack stores the enum value itself, so Convert.ToString gives its member name,
                // which Enum.TryParse accepts. A string that does not parse leaves the enum's zero
                // value, because TryParse assigns default on failure.
                if (packObj.TryGetValue(@"Visibility", out found))
                {
                    eVisibility typed_item = eVisibility.Hidden;
                    if (packObj.TryGetValue(@"Visibility", out found))
                    Enum.TryParse(Convert.ToString(found), out typed_item);
                    obj.Visibility = typed_item;
                }
                if (packObj.TryGetValue(@"Area", out found))
                {
                    obj.Area =  (Area)ClassCreator.UnPack(found, packList, objList);
                }
                if (packObj.TryGetValue(@"s_Inventory", out found))
                {
                    obj.s_Inventory =  (Inventory)ClassCreator.UnPack(found, packList, objList);
                }
                if (packObj.TryGetValue(@"Name", out found))
                {
                    obj.Name_TagID = Convert.ToInt64(found); 
                }
                if (packObj.TryGetValue(@"IsCompleted", out found))
                {
                    obj.IsCompleted = Convert.ToBoolean(found); 
                }
                if (packObj.TryGetValue(@"ID", out found))
                {
                    obj.ID = Convert.ToInt64(found); 
                }
                // Restored through the property, so OnSpawnTimerChanged fires during unpacking.
                if (packObj.TryGetValue(@"SpawnTimer", out found))
                {
                    obj.SpawnTimer = Convert.ToInt32(found); 
                }
                #endregion
                obj.OnAfterDeserialize();
                return obj;
            }
            }
            return null;
        }
        #region SerializeBin
        /// <summary>
        /// Writes the untagged binary layout to fileName, replacing any existing file. The Zip
        /// variant below compresses the same bytes with Utils.CompressData.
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
        /// Each call uses a new GBufferWriter. The writer's table of saved objects, and with it
        /// reference sharing, therefore covers only this one call.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        #endregion SerializeBin
        public override void SerializeBin(GBufferWriter bw)
        {
            // Top-level readers such as DeserializeBin(byte[]) and DeserializeObject(byte[]) read
            // and discard this string. Nested readers use it to create the object by name.
            bw.Write(@"Dwelling");
            #region clLocationType
            // Reference encoding: -1 for null; -2 and the 64-bit Static_ObjectID for a static
            // object; otherwise the HashID, followed by the object's data only the first time that
            // HashID is written through this writer. The HashID is recorded before the data is
            // written, so a cycle back emits only the number. On reading, a -2 whose ID is not in
            // StaticObjects becomes null.
            if (Type == null) {bw.Write(-1);}
            else if (Type.Static_ObjectID!=0) {bw.Write(-2); bw.Write(Type.Static_ObjectID);}
            else if (true) {int objRef = Type.HashID;bw.Write(objRef); if (!bw.ContainSavedObject(objRef)) {bw.AddToSaveObject(objRef);
            Type.SerializeBin(bw);
            }}
            #endregion clLocationType
            // Coord has no null marker, so it has to be non-null when serializing.
            Coord.SerializeBin(bw);
            #region int
            bw.Write(Level);
            #endregion int
            #region eVisibility
            bw.Write((int)Visibility);
            #endregion eVisibility
            #region Area
            if (Area == null) {bw.Write(-1);}
            else if (Area.Static_ObjectID!=0) {bw.Write(-2); bw.Write(Area.Static_ObjectID);}
            else if (true) {int objRef = Area.HashID;bw.Write(objRef); if (!bw.ContainSavedObject(objRef)) {bw.AddToSaveObject(objRef);
            Area.SerializeBin(bw);
            }}
            #endregion Area
            #region Inventory
            if (s_Inventory == null) {bw.Write(-1);}
            else if (s_Inventory.Static_ObjectID!=0) {bw.Write(-2); bw.Write(s_Inventory.Static_ObjectID);}
            else if (true) {int objRef = s_Inventory.HashID;bw.Write(objRef); if (!bw.ContainSavedObject(objRef)) {bw.AddToSaveObject(objRef);
            s_Inventory.SerializeBin(bw);
            }}
            #endregion Inventory
            #region System.Int64
            bw.Write(Name_TagID);
            #endregion System.Int64
            #region bool
            bw.Write(IsCompleted);
            #endregion bool
            #region System.Int64
            // ID and the fields around it are written with no key, so their width and order are
            // fixed by DeserializeBin reading them back one after another.
            bw.Write(ID);
            #endregion System.Int64
            #region int
            bw.Write(SpawnTimer);
            #endregion int
        }
        /// <summary>
        /// File wrapper for the version-safe layout. The Zip variants compress the same bytes with
        /// Utils.CompressData and are read back by the matching Zip loaders.
        /// </summary>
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
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Version-safe layout: the class name, a field count, then one tagged record per field.
        /// Each record holds two key strings, an end-position slot and the payload. Readers find
        /// the field by key and use the end position to skip records they do not know, so a record
        /// can be added or moved without breaking older readers.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write(@"Dwelling");
            // DeserializeBinVersionSafe uses this as its loop bound, so it has to equal the number
            // of records written below, which is ten.
            bw.Write(10);
            #region clLocationType
            // DeserializeFieldVersionSafe tries this first key before the second one, the hash of
            // the field and type names.
            bw.Write(Utils.GetHash(6277298425549916490L, 7602695188719878047L));
            bw.Write(Utils.GetHash("Type", "clLocationType"));
            // Back-patching: a placeholder is written at begData, then the payload. The writer
            // then seeks back, overwrites the placeholder with the position after the payload, and
            // returns to the end. Example: if the placeholder sits at 100 and the payload ends at
            // 140, 140 is written at 100 and writing resumes at 140.
            int begData = bw.Position;
            bw.Write(begData);
            // Same reference scheme as SerializeBin, except that nested objects are written with
            // SerializeBinVersionSafe, so each carries its own class name, count and tagged
            // records.
            if (Type == null) {bw.Write(-1);}
            else if (Type.Static_ObjectID!=0) {bw.Write(-2); bw.Write(Type.Static_ObjectID);}
            else if (true) {int objRef = Type.HashID;bw.Write(objRef); if (!bw.ContainSavedObject(objRef)) {bw.AddToSaveObject(objRef);
            Type.SerializeBinVersionSafe(bw);
            }}
            int endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            #endregion clLocationType
            #region HexCoord
            {
            bw.Write(Utils.GetHash(3120476793308239359L, 3394243165619188936L));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            // begData and endData are declared in the first record and reused by each later one.
            begData = bw.Position;
            bw.Write(begData);
            Coord.SerializeBinVersionSafe(bw);
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            }
            #endregion HexCoord
            #region int
            {
            bw.Write(Utils.GetHash(1089151617942783956L, 1L));
            bw.Write(Utils.GetHash("Level", "int"));
            begData = bw.Position;
            bw.Write(begData);
            bw.Write(Level);
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            }
            #endregion int
            #region eVisibility
            bw.Write(Utils.GetHash(7718453645108727883L, 4882531350087627612L));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            begData = bw.Position;
            bw.Write(begData);
            bw.Write((int)Visibility);
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            #endregion eVisibility
            #region Area
            bw.Write(Utils.GetHash(4857024335821216909L, 6009944713301132909L));
            bw.Write(Utils.GetHash("Area", "Area"));
            begData = bw.Position;
            bw.Write(begData);
            if (Area == null) {bw.Write(-1);}
            else if (Area.Static_ObjectID!=0) {bw.Write(-2); bw.Write(Area.Static_ObjectID);}
            else if (true) {int objRef = Area.HashID;bw.Write(objRef); if (!bw.ContainSavedObject(objRef)) {bw.AddToSaveObject(objRef);
            Area.SerializeBinVersionSafe(bw);
            }}
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            #endregion Area
            #region Inventory
            bw.Write(Utils.GetHash(3436922002773298620L, 2818045275950947232L));
            bw.Write(Utils.GetHash("s_Inventory", "Inventory"));
            begData = bw.Position;
            bw.Write(begData);
            if (s_Inventory == null) {bw.Write(-1);}
            else if (s_Inventory.Static_ObjectID!=0) {bw.Write(-2); bw.Write(s_Inventory.Static_ObjectID);}
            else if (true) {int objRef = s_Inventory.HashID;bw.Write(objRef); if (!bw.ContainSavedObject(objRef)) {bw.AddToSaveObject(objRef);
            s_Inventory.SerializeBinVersionSafe(bw);
            }}
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            #endregion Inventory
            #region System.Int64
            {
            bw.Write(Utils.GetHash(280770624639825552L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            begData = bw.Position;
            bw.Write(begData);
            bw.Write(Name_TagID);
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            }
            #endregion System.Int64
            #region bool
            {
            bw.Write(Utils.GetHash(7317764716401925589L, 3L));
            bw.Write(Utils.GetHash("IsCompleted", "bool"));
            begData = bw.Position;
            bw.Write(begData);
            bw.Write(IsCompleted);
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            }
            #endregion bool
            #region System.Int64
            {
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            begData = bw.Position;
            bw.Write(begData);
            bw.Write(ID);
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            }
            #endregion System.Int64
            #region int
            {
            // SpawnTimer is written whatever its value, -1 included, so an unseeded timer stays
            // unseeded after a round trip.
            bw.Write(Utils.GetHash(3388000622099125519L, 1L));
            bw.Write(Utils.GetHash("SpawnTimer", "int"));
            begData = bw.Position;
            bw.Write(begData);
            bw.Write(SpawnTimer);
            endData = bw.Position;
            bw.Position = begData;
            bw.Write(endData);
            bw.Position = endData;
            }
            #endregion int
        }
        #region DeserializeBin
        /// <summary>
        /// A missing file leaves this object unchanged without any error. An existing file
        /// overwrites every field from its untagged bytes.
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
        /// <summary>
        /// The leading class-name string is read and discarded, not checked, before the fields are
        /// read.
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
        #endregion DeserializeBin
        /// <summary>
        /// Reads the untagged layout that SerializeBin writes, in the same order. A reordered or
        /// added field breaks older data. The nested objects are read with DeserializeBin, the
        /// HexCoord in the version-safe layout its SerializeBin writes.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            #region clLocationType
            {
                // Same reference decoding as the version-safe readers in the static constructor.
                // It has to stay in step with SerializeBin's encoding.
                int objRef = 0;
                objRef = br.ReadInt32();
                if (objRef == -1)
                {
                    Type = null;
                }
                else if (objRef == -2)
                {
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    {
                        Type = (clLocationType)ClassCreator.StaticObjects[objID];
                    }
                    else
                    {Type = null;}
                }
                else if (br.ContainReadObject(objRef))
                {
                    Type = (clLocationType)br.GetReadObject(objRef);
                }
                else
                {
                    Type =  ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (Type != null)
                    {
                        // Registered before its fields are read, so a reference back to it from
                        // inside resolves to this instance.
                        br.AddToReadObject(objRef, Type);
                        Type.DeserializeBin(br);
                    }
                }
            }
            #endregion clLocationType
            #region HexCoord
            {
                Coord=  HexCoord.DeserializeObjectVersionSafe(br);
            }
            #endregion HexCoord
            #region int
            {
                Level = br.ReadInt32();
            }
            #endregion int
            #region eVisibility
            {
                Visibility = (eVisibility)br.ReadInt32();
            }
            #endregion eVisibility
            #region Area
            {
                int objRef = 0;
                objRef = br.ReadInt32();
                if (objRef == -1)
                {
                    Area = null;
                }
                else if (objRef == -2)
                {
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    {
                        Area = (Area)ClassCreator.StaticObjects[objID];
                    }
                    else
                    {Area = null;}
                }
                else if (br.ContainReadObject(objRef))
                {
                    Area = (Area)br.GetReadObject(objRef);
                }
                else
                {
                    Area =  ClassCreator.Create(br.ReadString()) as Area;
                    if (Area != null)
                    {
                        br.AddToReadObject(objRef, Area);
                        Area.DeserializeBin(br);
                    }
                }
            }
            #endregion Area
            #region Inventory
            {
                int objRef = 0;
                objRef = br.ReadInt32();
                if (objRef == -1)
                {
                    s_Inventory = null;
                }
                else if (objRef == -2)
                {
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    {
                        s_Inventory = (Inventory)ClassCreator.StaticObjects[objID];
                    }
                    else
                    {s_Inventory = null;}
                }
                else if (br.ContainReadObject(objRef))
                {
                    s_Inventory = (Inventory)br.GetReadObject(objRef);
                }
                else
                {
                    s_Inventory =  ClassCreator.Create(br.ReadString()) as Inventory;
                    if (s_Inventory != null)
                    {
                        br.AddToReadObject(objRef, s_Inventory);
                        s_Inventory.DeserializeBin(br);
                    }
                }
            }
            #endregion Inventory
            #region System.Int64
            {
                Name_TagID = br.ReadInt64();
            }
            #endregion System.Int64
            #region bool
            {
                IsCompleted = br.ReadBool();
            }
            #endregion bool
            #region System.Int64
            {
                ID = br.ReadInt64();
            }
            #endregion System.Int64
            #region int
            {
                SpawnTimer = br.ReadInt32();
            }
            #endregion int
            // Runs once after the last field, so SetInventoryOwner sees the loaded inventory.
            OnAfterDeserialize();
        }
        /// <summary>
        /// Reads and discards the class name without checking it, then builds a new Dwelling with
        /// the parameterless constructor, which raises OnObjectCreated, and fills it.
        /// </summary>
        public static Dwelling DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static Dwelling DeserializeObject(GBufferReader br)
        {
            Dwelling obj = new Dwelling();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count, then that many tagged records. The class name has to be consumed
        /// by the caller beforehand. Any exception stops the loop, is logged through Error.AddError
        /// and makes the result false. Fields read before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool rv = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                DeserializeFieldVersionSafe(br);
            }
            catch (Exception er)
            {
                rv = false;
                Error.AddError( er.Message, "");
            }
            return rv;
        }
        /// <summary>
        /// Shape of the ReadField entries: read one payload from br into obj.
        /// </summary>
        delegate void DReadDwellingField(GBufferReader br, Dwelling obj);
        /// <summary>
        /// Reads one record's primary key, fallback key and end position, then dispatches. Example:
        /// if the primary key is unknown but the fallback key matches, an error about the primary
        /// key is logged and the field is still read. If neither key matches, the reader jumps to
        /// the stored end position and the field is skipped.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHashName= br.ReadString();
            string fieldName = br.ReadString();
            int endData = br.ReadInt32();
            if (ReadField.ContainsKey(fieldHashName))
            {
                // A matched reader consumes the payload itself; the end position is used only when
                // no reader matches. A reader that consumes a different number of bytes than were
                // written shifts every later record.
                ReadField[fieldHashName](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Dwelling." + fieldName + " not found. Try load by hashName...",""); 
                if (ReadField.ContainsKey(fieldName))
                {
                    ReadField[fieldName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Dwelling." + fieldName + " not found. Goto next field.","");                    
                    br.Position = endData;
                }
            }
            // Runs after every record, not once per object, so SetInventoryOwner is called once
            // for each field read.
            OnAfterDeserialize();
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
        /// Discards the class-name string. The bool from DeserializeBinVersionSafe(br) is not
        /// passed on, so a failure shows only through Error.AddError.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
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
        public static Dwelling DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the new object even when reading stopped part-way; the failure reaches only
        /// Error.AddError.
        /// </summary>
        public static Dwelling DeserializeObjectVersionSafe(GBufferReader br)
        {
            Dwelling obj = new Dwelling();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Adds this object's share to the progress maximum before Save runs. It counts 1 at the
        /// start and 1 at the end, 1 per non-default scalar, and 1 per reference that is static or
        /// already visited. A reference seen for the first time adds that object's own count
        /// instead. Example: Level 2, a nonzero ID, a static Type and everything else at default
        /// adds five units plus Coord's count.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Type!=null)
            {
                if (Type.clLocationType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Type.GetHashCode()))
                {
                    // The hash goes into pc.ObjSet before recursing, so a shared object is counted
                    // in full once and as a single unit after that, matching how Save writes it.
                    pc.ObjSet.Add(Type.GetHashCode());
                    Type.CalcMaxSize(pc);
                }
                else
                {pc.IncMax(1);}
            }
            Coord.CalcMaxSize(pc);
            if (Level !=0)
            {
                pc.IncMax(1);
            }
            if (Visibility != eVisibility.Hidden)
            {
                pc.IncMax(1);
            }
            if (Area!=null)
            {
                if (Area.Area_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Area.GetHashCode()))
                {
                    pc.ObjSet.Add(Area.GetHashCode());
                    Area.CalcMaxSize(pc);
                }
                else
                {pc.IncMax(1);}
            }
            if (s_Inventory!=null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    pc.ObjSet.Add(s_Inventory.GetHashCode());
                    s_Inventory.CalcMaxSize(pc);
                }
                else
                {pc.IncMax(1);}
            }
            if (Name_TagID !=0)
            {
                pc.IncMax(1);
            }
            if (IsCompleted != false)
            {
                pc.IncMax(1);
            }
            if (ID !=0)
            {
                pc.IncMax(1);
            }
            if (SpawnTimer !=0)
            {
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }
        /// <summary>
        /// Counts the progress maximum first when a ProgressCalc is given, builds the whole record
        /// stream in memory, then writes it to fileName in one call. The root's hash is the
        /// unsigned value of GetHashCode written as a decimal string.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg!=null)
            {
                CalcMaxSize(prg);
            }
            byte[] data = null;
            
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
            Save(fs, "Dwelling", @"271D713BFF057C2D", ((uint)GetHashCode()).ToString(), "");

            data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Same as Save, except that the FileStringSaver is given the file name and writes to it
        /// itself.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
            Save(fs, "Dwelling", @"271D713BFF057C2D", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes this object as records: an 'O' record that opens it, 'P' records for fields, a
        /// nested 'O'…'E' sequence for each sub-object saved in full, and an 'E' record that closes
        /// it with the same objName and objID. ClassID and FieldType go on the 'O' record only when
        /// objID is non-empty.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = @"271D713BFF057C2D",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            else
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            // The nested if has no braces and the else chain binds to the inner if, so a null Type
            // writes nothing. A static Type becomes a 'P' with StaticID. A non-static one is saved
            // in full the first time. Later occurrences write a 'P' with only the hash, which Load
            // resolves to the instance it already read.
            if (Type!=null)
            if (Type.clLocationType_ObjectID != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Type",
                    ClassID = @"698232FE4B383F9F",
                    FieldType = "Class",
                    FieldID = @"571D71A8D405894A",
                    StaticID = Type.clLocationType_ObjectID.ToString(),
                });
            }
            else
            if (!fs.ObjSet.Contains(Type.GetHashCode()))
            {
                // Marked in fs.ObjSet before the nested Save, so a cycle back to this object
                // writes a hash-only 'P' instead of recursing.
                fs.ObjSet.Add(Type.GetHashCode());
                Type.Save(fs, "Type", @"571D71A8D405894A", ((uint)Type.GetHashCode()).ToString());
            }
            else
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Type",
                    Hash = ((uint)Type.GetHashCode()).ToString(),
                    ClassID = @"698232FE4B383F9F",
                    FieldType = "Class",
                    FieldID = @"571D71A8D405894A"
                });
            }
            Coord.Save(fs, "Coord", @"2B4E291C4AFCD5FF", ((uint)Coord.GetHashCode()).ToString());
            // Scalars at their default are not written: Level 0, Visibility Hidden, Name_TagID 0,
            // IsCompleted false, ID 0 and SpawnTimer 0. Load leaves those fields at whatever the
            // target object already holds.
            if (Level != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Level",
                    FieldType = "Int",
                    FieldID = "0F1D71A03E0587D4",
                    Value = Level.ToString()
                });
            }
            if (Visibility != eVisibility.Hidden)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Visibility",
                    FieldID = "6B1D74B23406504B",
                    FieldType = "Enum",
                    ClassID = "43C23C64E6AE735C",
                    Value = Visibility.ToString()
                });
            }
            if (Area!=null)
            if (Area.Area_ObjectID != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Area",
                    ClassID = @"53679CDFEC0D066D",
                    FieldType = "Class",
                    FieldID = @"43679DE65A0D1C8D",
                    StaticID = Area.Area_ObjectID.ToString(),
                });
            }
            else
            if (!fs.ObjSet.Contains(Area.GetHashCode()))
            {
                fs.ObjSet.Add(Area.GetHashCode());
                Area.Save(fs, "Area", @"43679DE65A0D1C8D", ((uint)Area.GetHashCode()).ToString());
            }
            else
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Area",
                    Hash = ((uint)Area.GetHashCode()).ToString(),
                    ClassID = @"53679CDFEC0D066D",
                    FieldType = "Class",
                    FieldID = @"43679DE65A0D1C8D"
                });
            }
            if (s_Inventory!=null)
            if (s_Inventory.Inventory_ObjectID != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "s_Inventory",
                    ClassID = @"271BB53F72061BA0",
                    FieldType = "Class",
                    FieldID = @"2FB2665A1806CDBC",
                    StaticID = s_Inventory.Inventory_ObjectID.ToString(),
                });
            }
            else
            if (!fs.ObjSet.Contains(s_Inventory.GetHashCode()))
            {
                fs.ObjSet.Add(s_Inventory.GetHashCode());
                s_Inventory.Save(fs, "s_Inventory", @"2FB2665A1806CDBC", ((uint)s_Inventory.GetHashCode()).ToString());
            }
            else
            {
                fs.Write(new FSItem('P')
                {
                    Name = "s_Inventory",
                    Hash = ((uint)s_Inventory.GetHashCode()).ToString(),
                    ClassID = @"271BB53F72061BA0",
                    FieldType = "Class",
                    FieldID = @"2FB2665A1806CDBC"
                });
            }
            if (Name_TagID !=0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Name",
                    FieldType = "Long",
                    FieldID = "03E57F6541057690",
                    Value = Name_TagID.ToString()
                });
            }
            if (IsCompleted != false)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "IsCompleted",
                    FieldType = "Bool",
                    FieldID = "658DEC3D07061DD5",
                    Value = IsCompleted.ToString()
                });
            }
            if (ID !=0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "31826FA7165422C5",
                    Value = ID.ToString()
                });
            }
            // A timer of 0 is left out, so loading into a new Dwelling leaves its initial -1. A
            // timer of -1 is written.
            if (SpawnTimer !=0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "SpawnTimer",
                    FieldType = "Int",
                    FieldID = "2F04989D8B05550F",
                    Value = SpawnTimer.ToString()
                });
            }
            // Closing record. Load(FileStringLoader) returns when it reads an 'E', and each
            // per-field skip loop stops at the 'E' that carries its own FieldID.
            fs.Write(new FSItem('E')
            {
                Name = objName,
                FieldID = objID
            });
        }
        /// <summary>
        /// A missing file is a no-op. Otherwise the whole file is read into memory and parsed by
        /// Load(FileStringLoader).
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Same as Load, except that the loader is given the path instead of the bytes.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads records until the 'E' that closes this object, or the end of the file, and
        /// dispatches on FieldID. If a record's FieldType or ClassID differs from what the field
        /// expects, it is skipped together with everything up to the 'E' carrying the same FieldID.
        /// Records with an unknown FieldID match no case and are passed over.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsItem = sr.Read();
                if (fsItem.Mode=='E')
                {
                return;
                }
                switch (fsItem.FieldID)
                {
                case "571D71A8D405894A":
                {
                    FSItem cfsItem = fsItem;

                    // Accepted only when the record names the class ID that Save writes for Type;
                    // anything else goes to the skip loop below.
                    if (fsItem.FieldType == "Class" && fsItem.ClassID == "698232FE4B383F9F")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"571D71A8D405894A")
                            {
                                break;
                            }
                            // Resolution order: first a nonzero StaticID registered in
                            // StaticObjects; then a nonzero hash already in sr.Objects; then, only
                            // for a record that is not a 'P' (a nested object opened here), a new
                            // instance read from the following records. A hash-only 'P' whose hash
                            // has not been read yet leaves result null, so Type becomes null.
                            long static_id = 0;
                            uint hash_id = 0;
                            clLocationType result = null;
                            if (!string.IsNullOrEmpty(cfsItem.StaticID) && cfsItem.StaticID != "0")
                            {
                                long.TryParse(cfsItem.StaticID, out static_id);
                            }
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            {
                                result = (clLocationType)ClassCreator.StaticObjects[static_id];
                            }
                            else
                            {
                            if (!string.IsNullOrEmpty(cfsItem.Hash) && cfsItem.Hash != "0")
                            {
                                uint.TryParse(cfsItem.Hash, out hash_id);
                            }
                            if (hash_id != 0 && sr.Exists(hash_id))
                            {
                                result = (clLocationType)sr.Objects[hash_id];
                            }
                            else
                            if (cfsItem.Mode != 'P')
                            {
                                result = new clLocationType();
                                if (hash_id != 0)
                                {
                                    // Registered under its hash before result.Load reads its
                                    // fields, so references back to it from inside resolve to this
                                    // instance.
                                    sr.Objects[hash_id] = result;
                                }
                                // Consumes the nested object's records up to and including its
                                // closing 'E', so the outer loop resumes at this Dwelling's next
                                // field.
                                result.Load(sr);
                            }
                            }
                            Type  = result;
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != @"571D71A8D405894A")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"571D71A8D405894A")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "2B4E291C4AFCD5FF":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Class" && fsItem.ClassID == "2F1AC62CF80774C8")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"2B4E291C4AFCD5FF")
                            {
                                break;
                            }
                            // HexCoord's constructor reads its own records from the same loader.
                            Coord =  new HexCoord(sr);
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != @"2B4E291C4AFCD5FF")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"2B4E291C4AFCD5FF")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "0F1D71A03E0587D4":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Int")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "0F1D71A03E0587D4")
                            {
                                break;
                            }
                            // Values are parsed from the record text: AsInt for Level and
                            // SpawnTimer, AsLong for Name and ID, and AsBool for IsCompleted.
                            Level = cfsItem.AsInt();
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != "0F1D71A03E0587D4")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "0F1D71A03E0587D4")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "6B1D74B23406504B":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Enum" && fsItem.ClassID == "43C23C64E6AE735C")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "6B1D74B23406504B")
                            {
                                break;
                            }
                            // An empty value gives Hidden. A non-empty value that does not parse
                            // gives the enum's zero value, because Enum.TryParse assigns default
                            // on failure.
                            eVisibility result = eVisibility.Hidden;
                            
                            if (!string.IsNullOrEmpty(cfsItem.Value))
                            {
                            Enum.TryParse(cfsItem.Value, out result);
                            }
                            Visibility = result;
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != "6B1D74B23406504B")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "6B1D74B23406504B")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "43679DE65A0D1C8D":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Class" && fsItem.ClassID == "53679CDFEC0D066D")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"43679DE65A0D1C8D")
                            {
                                break;
                            }
                            long static_id = 0;
                            uint hash_id = 0;
                            Area result = null;
                            if (!string.IsNullOrEmpty(cfsItem.StaticID) && cfsItem.StaticID != "0")
                            {
                                long.TryParse(cfsItem.StaticID, out static_id);
                            }
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            {
                                result = (Area)ClassCreator.StaticObjects[static_id];
                            }
                            else
                            {
                            if (!string.IsNullOrEmpty(cfsItem.Hash) && cfsItem.Hash != "0")
                            {
                                uint.TryParse(cfsItem.Hash, out hash_id);
                            }
                            if (hash_id != 0 && sr.Exists(hash_id))
                            {
                                result = (Area)sr.Objects[hash_id];
                            }
                            else
                            if (cfsItem.Mode != 'P')
                            {
                                result = new Area();
                                if (hash_id != 0)
                                {
                                    sr.Objects[hash_id] = result;
                                }
                                result.Load(sr);
                            }
                            }
                            // Area resolves exactly like Type, through StaticID, then hash, then a
                            // new nested Area; a hash-only 'P' that is not yet known sets Area to
                            // null.
                            Area  = result;
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != @"43679DE65A0D1C8D")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"43679DE65A0D1C8D")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "2FB2665A1806CDBC":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Class" && fsItem.ClassID == "271BB53F72061BA0")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"2FB2665A1806CDBC")
                            {
                                break;
                            }
                            long static_id = 0;
                            uint hash_id = 0;
                            Inventory result = null;
                            if (!string.IsNullOrEmpty(cfsItem.StaticID) && cfsItem.StaticID != "0")
                            {
                                long.TryParse(cfsItem.StaticID, out static_id);
                            }
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            {
                                result = (Inventory)ClassCreator.StaticObjects[static_id];
                            }
                            else
                            {
                            if (!string.IsNullOrEmpty(cfsItem.Hash) && cfsItem.Hash != "0")
                            {
                                uint.TryParse(cfsItem.Hash, out hash_id);
                            }
                            if (hash_id != 0 && sr.Exists(hash_id))
                            {
                                result = (Inventory)sr.Objects[hash_id];
                            }
                            else
                            if (cfsItem.Mode != 'P')
                            {
                                result = new Inventory();
                                if (hash_id != 0)
                                {
                                    sr.Objects[hash_id] = result;
                                }
                                result.Load(sr);
                            }
                            }
                            // s_Inventory resolves the same way. A hash shared with an earlier
                            // field gives both fields the same Inventory instance.
                            s_Inventory  = result;
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != @"2FB2665A1806CDBC")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == @"2FB2665A1806CDBC")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "03E57F6541057690":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Long")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "03E57F6541057690")
                            {
                                break;
                            }
                            Name_TagID = cfsItem.AsLong();
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != "03E57F6541057690")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "03E57F6541057690")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "658DEC3D07061DD5":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Bool")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "658DEC3D07061DD5")
                            {
                                break;
                            }
                            IsCompleted = cfsItem.AsBool();
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != "658DEC3D07061DD5")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "658DEC3D07061DD5")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "31826FA7165422C5":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Long")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "31826FA7165422C5")
                            {
                                break;
                            }
                            ID = cfsItem.AsLong();
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != "31826FA7165422C5")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "31826FA7165422C5")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                case "2F04989D8B05550F":
                {
                    FSItem cfsItem = fsItem;

                    if (fsItem.FieldType == "Int")
                    {
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "2F04989D8B05550F")
                            {
                                break;
                            }
                            SpawnTimer = cfsItem.AsInt();
                    }
                    else if (cfsItem.Mode != 'E' || cfsItem.Mode == 'E' && cfsItem.FieldID != "2F04989D8B05550F")
                    {
                        do
                        {
                            cfsItem = sr.Read();
                            if (cfsItem.Mode == 'E' && cfsItem.FieldID == "2F04989D8B05550F")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Parses the text, finds the Dwelling object under the root and patches this instance with
        /// it when it has at least one field. The root is freed in finally on every path, including
        /// when an exception is rethrown. Text with no root, or no such object, changes nothing.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(@"Dwelling");
                
                    try
                    {
                        if (root != null && root.Fields!=null && root.Fields.Count > 0)
                        {
                            LoadMod(root);
                        }
                    }
                    catch (Exception er)
                    {
                        throw er;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Patches only the keys that are present, and leaves every other field as it is. A Type,
        /// Area or Inventory entry with a ValueID swaps in a registered static object. Without a
        /// ValueID, the existing object is patched in place from its own item.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Nothing is reset first, unlike Deserialize; fields whose keys are absent keep their
            // current values.
            if (sr==null)return;
            long static_id = 0;
            ReadItem item = null;
            string fieldValue = "";
            if (sr.Exists(@"Type"))
            {
                item =  sr.ReadObject(@"Type");
                if (item != null)
                {
                if (item.Exists("ValueID"))
                {
                        // Only a nonzero ValueID found in ClassCreator.AllStaticObjects replaces
                        // Type; any other ValueID leaves Type as it was. This looks in
                        // AllStaticObjects, while the binary and record loaders look in
                        // StaticObjects.
                        static_id = item.ReadInt64("ValueID");
                        if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
                        {
                            Type = (clLocationType)ClassCreator.AllStaticObjects[static_id];
                        }
                }
                else
                {
                    // Without a ValueID, a null Type stays null, because the item is never used to
                    // create one.
                    if (Type != null) Type.LoadMod(item);
                }
                }
            }
            if (sr.Exists(@"Coord"))
            {
                // Coord is patched in place by its own LoadMod instead of being replaced.
                Coord.LoadMod(sr.ReadObject(@"Coord"));
            }
            if (sr.Exists(@"Level"))
            {
                Level = sr.ReadInt32(@"Level");
            }
            if (sr.Exists(@"Visibility"))
            {
                // A Visibility key that is present still overwrites the field even when empty or
                // unparsable. Empty gives Hidden; unparsable gives the enum's zero value.
                eVisibility fieldValueEnum = eVisibility.Hidden;
                fieldValue = sr.ReadString(@"Visibility");
                if (!string.IsNullOrEmpty(fieldValue))
                {
                Enum.TryParse(fieldValue, out fieldValueEnum);
                }
                Visibility = fieldValueEnum;
            }
            if (sr.Exists(@"Area"))
            {
                item =  sr.ReadObject(@"Area");
                if (item != null)
                {
                if (item.Exists("ValueID"))
                {
                        static_id = item.ReadInt64("ValueID");
                        if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
                        {
                            Area = (Area)ClassCreator.AllStaticObjects[static_id];
                        }
                }
                else
                {
                    if (Area != null) Area.LoadMod(item);
                }
                }
            }
            if (sr.Exists(@"s_Inventory"))
            {
                item =  sr.ReadObject(@"s_Inventory");
                if (item != null)
                {
                if (item.Exists("ValueID"))
                {
                        static_id = item.ReadInt64("ValueID");
                        if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
                        {
                            s_Inventory = (Inventory)ClassCreator.AllStaticObjects[static_id];
                        }
                }
                else
                {
                    if (s_Inventory != null) s_Inventory.LoadMod(item);
                }
                }
            }
            if (sr.Exists(@"Name"))
            {
                Name_TagID = sr.ReadInt64(@"Name");
            }
            if (sr.Exists(@"IsCompleted"))
            {
                IsCompleted = sr.ReadBoolean(@"IsCompleted");
            }
            if (sr.Exists(@"ID"))
            {
                ID = sr.ReadInt64(@"ID");
            }
            if (sr.Exists(@"SpawnTimer"))
            {
                SpawnTimer = sr.ReadInt32(@"SpawnTimer");
            }
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but hands the item to InitMod, which only
        /// relinks static references.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(@"Dwelling");
                
                    try
                    {
                        if (root != null && root.Fields!=null && root.Fields.Count > 0)
                        {
                            InitMod(root);
                        }
                    }
                    catch (Exception er)
                    {
                        throw er;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Touches only Type, Area and s_Inventory, and only when their item has a nonzero ValueID
        /// registered in AllStaticObjects. Items without a ValueID, and every scalar key, are
        /// ignored.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr==null)return;
            long static_id = 0;
            ReadItem item = null;
            if (sr.Exists(@"Type"))
            {
                item =  sr.ReadObject(@"Type");
                if (item != null)
                {
                if (item.Exists("ValueID"))
                {
                        static_id = item.ReadInt64("ValueID");
                        if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
                        {
                            Type = (clLocationType)ClassCreator.AllStaticObjects[static_id];
                        }
                }
                }
            }
            if (sr.Exists(@"Area"))
            {
                item =  sr.ReadObject(@"Area");
                if (item != null)
                {
                if (item.Exists("ValueID"))
                {
                        static_id = item.ReadInt64("ValueID");
                        if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
                        {
                            Area = (Area)ClassCreator.AllStaticObjects[static_id];
                        }
                }
                }
            }
            if (sr.Exists(@"s_Inventory"))
            {
                item =  sr.ReadObject(@"s_Inventory");
                if (item != null)
                {
                if (item.Exists("ValueID"))
                {
                        static_id = item.ReadInt64("ValueID");
                        if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
                        {
                            s_Inventory = (Inventory)ClassCreator.AllStaticObjects[static_id];
                        }
                }
                }
            }
        }
        /// <summary>
        /// An empty tag name becomes "Dwelling", the name that LoadMod and InitMod look for and
        /// that Deserialize uses when given an empty tag.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name=="")tag_name = "Dwelling";
            using (GStringWriter sw = new GStringWriter())
            {
            Serialize(sw, tag_name);
            return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a named object with a ClassID field, which Deserialize(string, ...) compares
        /// against the same constant. Static references are written as "X.ObjectID". Other
        /// references are written as "X.Hash", followed by the nested object only when that hash is
        /// not yet in sw.ObjSet. The hash is added after the nested object has been written.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name=="")tag_name = "Dwelling";
            if (sw == null)sw = new GStringWriter();
            sw.WriteObject(tag_name);
                
            sw.WriteField("ClassID",2818533444299357229);
            if (Type!=null)
            {
                if (Type.clLocationType_ObjectID != 0)
                {
                    sw.WriteField("Type.ObjectID", Type.clLocationType_ObjectID);
                }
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
            // Level, Name, ID and SpawnTimer are written whatever their value; Visibility only
            // when it is not Hidden.
            Coord.Serialize(sw, "Coord");
            sw.WriteField("Level",Level);
            if (Visibility != eVisibility.Hidden)
            {
                sw.WriteField("Visibility",Visibility.ToString());
            }
            if (Area!=null)
            {
                if (Area.Area_ObjectID != 0)
                {
                    sw.WriteField("Area.ObjectID", Area.Area_ObjectID);
                }
                else
                {
                    sw.WriteField("Area.Hash", Area.GetHashCode());
                    if (!sw.ObjSet.Contains(Area.GetHashCode()))
                    {
                        Area.Serialize(sw, "Area");
                        sw.ObjSet.Add(Area.GetHashCode());
                    }
                }
            }
            if (s_Inventory!=null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                {
                    sw.WriteField("s_Inventory.ObjectID", s_Inventory.Inventory_ObjectID);
                }
                else
                {
                    sw.WriteField("s_Inventory.Hash", s_Inventory.GetHashCode());
                    if (!sw.ObjSet.Contains(s_Inventory.GetHashCode()))
                    {
                        s_Inventory.Serialize(sw, "s_Inventory");
                        sw.ObjSet.Add(s_Inventory.GetHashCode());
                    }
                }
            }
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("IsCompleted",IsCompleted, false);
            sw.WriteField("ID",ID);
            sw.WriteField("SpawnTimer",SpawnTimer);
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root or the named object is missing or has no fields.
        /// Otherwise it returns a new Dwelling. The Dwelling is filled only when the stored ClassID
        /// equals the constant that Serialize writes; with any other ClassID it comes back
        /// unfilled. isStatic is passed through to Deserialize(ReadItem).
        /// </summary>
        public static Dwelling Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name=="")tag_name = "Dwelling";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(tag_name);
                
                    try
                    {
                        if (root != null && root.Fields!=null && root.Fields.Count > 0)
                        {
                            Dwelling obj = new Dwelling();
                            if (root.ReadInt64("ClassID") == 2818533444299357229)
                            {
                            obj.Deserialize(root, isStatic);
                            }
                            return obj;
                        }
                    }
                    catch (Exception er)
                    {
                        throw er;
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
        /// Unlike LoadMod, this resets first: Type and Area to null, Coord to a new HexCoord and
        /// s_Inventory to a new Inventory, so keys missing from the item leave those values.
        /// OnAfterDeserialize runs even when sr is null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            Coord = new HexCoord();
            Area = null;
            s_Inventory = new Inventory();
            if (sr!=null)
            {
            int objRef = 0;
            long objID = 0;
            string fieldValue = "";
            // Registration happens only when isStatic is true and the key exists, and only for a
            // nonzero ID not registered yet, so the first Dwelling loaded with a given ID keeps
            // the entry.
            if ((sr.Exists("StaticObjectID"))&(isStatic))
            {
                Dwelling_ObjectID = sr.ReadInt64("StaticObjectID");
                if ((Dwelling_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(Dwelling_ObjectID)))
                {
                    ClassCreator.AllStaticObjects[Dwelling_ObjectID] = this;
                }
            }
            // A "Type.ObjectID" that is 0 or not in StaticObjects leaves Type null. Otherwise a
            // known hash reuses the instance already read through sr.StringReader. An unknown or
            // zero hash creates a new clLocationType from the nested "Type" object and records it
            // under its hash once it has been read.
            if (sr.Exists("Type.ObjectID"))
            {
                objID = sr.ReadInt64("Type.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    Type = (clLocationType)ClassCreator.StaticObjects[objID];
                }
            }
            else
            if (sr.Exists("Type") || sr.Exists("Type.Hash"))
            {
                objRef = sr.ReadInt32("Type.Hash");
                if (objRef != 0 && sr.StringReader.Exists(objRef))
                {
                    Type = (clLocationType)sr.StringReader.Objects[objRef];
                }
                else
                {
                    Type = new clLocationType();
                    ReadItem obj = sr.ReadObject("Type");
                    Type.Deserialize(obj, isStatic);
                    if (objRef != 0)
                    {
                    sr.StringReader.Objects[objRef] = Type;
                    }
                }
            }
            if (sr.Exists("Coord"))
                {
                Coord = new HexCoord(sr.ReadObject("Coord"), false);
                }
            Level = sr.ReadInt32("Level");
            // Visibility falls back to Hidden when the read string is empty, and to the enum's
            // zero value when it does not parse.
            eVisibility fieldValueEnum = eVisibility.Hidden;
            fieldValue = sr.ReadString("Visibility");
            if (!string.IsNullOrEmpty(fieldValue))
            {
            Enum.TryParse(fieldValue, out fieldValueEnum);
            }
            Visibility = fieldValueEnum;
            if (sr.Exists("Area.ObjectID"))
            {
                objID = sr.ReadInt64("Area.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    Area = (Area)ClassCreator.StaticObjects[objID];
                }
            }
            else
            if (sr.Exists("Area") || sr.Exists("Area.Hash"))
            {
                objRef = sr.ReadInt32("Area.Hash");
                if (objRef != 0 && sr.StringReader.Exists(objRef))
                {
                    Area = (Area)sr.StringReader.Objects[objRef];
                }
                else
                {
                    Area = new Area();
                    ReadItem obj = sr.ReadObject("Area");
                    Area.Deserialize(obj, isStatic);
                    if (objRef != 0)
                    {
                    sr.StringReader.Objects[objRef] = Area;
                    }
                }
            }
            // s_Inventory resolves like Type, but when nothing resolves it keeps the new Inventory
            // created at the top instead of becoming null.
            if (sr.Exists("s_Inventory.ObjectID"))
            {
                objID = sr.ReadInt64("s_Inventory.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    s_Inventory = (Inventory)ClassCreator.StaticObjects[objID];
                }
            }
            else
            if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
            {
                objRef = sr.ReadInt32("s_Inventory.Hash");
                if (objRef != 0 && sr.StringReader.Exists(objRef))
                {
                    s_Inventory = (Inventory)sr.StringReader.Objects[objRef];
                }
                else
                {
                    s_Inventory = new Inventory();
                    ReadItem obj = sr.ReadObject("s_Inventory");
                    s_Inventory.Deserialize(obj, isStatic);
                    if (objRef != 0)
                    {
                    sr.StringReader.Objects[objRef] = s_Inventory;
                    }
                }
            }
                // The scalars are read without checking that their keys exist, unlike the
                // reference fields above, which are read only when their key is present.
                Name_TagID = sr.ReadInt64("Name");
                IsCompleted = sr.ReadBoolean("IsCompleted");
                ID = sr.ReadInt64("ID");
                SpawnTimer = sr.ReadInt32("SpawnTimer");}
            OnAfterDeserialize();
        }
    }
}
