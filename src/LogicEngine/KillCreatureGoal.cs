// Generated from object DataManager.KillCreatureGoal
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    // Generated from object DataManager.KillCreatureGoal
    public class KillCreatureGoal : Goal, IHasCoord, IPackable, IClonable
    {
        /// <summary>
        /// Hook raised only by the parameterless constructor. Objects built by the GoalType
        /// constructor or the copy constructor do not trigger it, while the binary, pack and string
        /// loaders all create through the parameterless one.
        /// </summary>
        public static Action<KillCreatureGoal> OnObjectCreated;
        /// <summary>
        /// Creature kind this goal counts, compared with == against each dead entity's Type. It
        /// stays null when the goal type has no assets, or when its first asset is neither a
        /// CreatureType nor an EncounterEntityType.
        /// </summary>
        public EncounterEntityType Entity;
        #region Partial class: KillCreatureGoal

        /// <summary>
        /// Builds a live goal from its definition. Only the first entry of GoalAssets is examined,
        /// and the goal starts listening for deaths only when that list is non-empty.
        /// </summary>
        public KillCreatureGoal(GoalType goalType) :base(goalType)
        {
            if (goalType.GoalAssets.Count > 0)
            {
                // A CreatureType asset contributes its EncounterEntity, so creature assets and
                // encounter-entity assets end up as the same kind of target.
                if (goalType.GoalAssets[0] is CreatureType creature)
                {
                    Entity = creature.EncounterEntity;
                }
                else if (goalType.GoalAssets[0] is EncounterEntityType encounter)
                {
                    Entity = encounter;
                }
                // Subscribing happens even when the first asset matched neither branch; the
                // handler then compares against a null Entity.
                Subscribe();
            }
        }

        /// <summary>
        /// Subscribe to game events to detect requested conditions
        /// </summary>
        public override void Subscribe()
        {
            // Attaches to a static event, so the goal keeps receiving deaths until Unsubscribe
            // removes the same handler. Each extra Subscribe call adds another handler, and every
            // kill is then counted once more.
            Cards.EncounterDeathCommand.OnEntityDeath += EntityKilled;
        }
        /// <summary>
        /// Unsubscribe from game events
        /// </summary>
        public override void Unsubscribe()
        {
            // Removing a handler that was never attached is a no-op for C# events, so calling
            // Unsubscribe on a goal that never subscribed does nothing.
            Cards.EncounterDeathCommand.OnEntityDeath -= EntityKilled;
        }
        /// <summary>
        /// Entity killed handler,
        /// </summary>
        /// <param name="deathType"></param>
        private void EntityKilled(BaseEntity entity, DeathType deathType)
        {
            // Every death of the matching type counts, whatever deathType is, and the count keeps
            // rising past the target.
            if (entity.Type == Entity) CurrentValue += 1;
            // The completion check runs on every death, including non-matching ones. Once the
            // target is reached, State is set to ReadyToComplete again on each later death.
            if (CheckCanComplete())
            {
                State = eGoalState.ReadyToComplete;
            }
        }

        /// <summary>
        /// if current kill > required then can complete
        /// </summary>
        /// <returns></returns>
        public override bool CheckCanComplete()
        {
            // Example: with Type.Value 3, the third matching death brings CurrentValue to 3, and 3
            // >= 3 makes CanComplete true. A Type.Value of 0 or less makes a fresh goal
            // completable at once.
            CanComplete = CurrentValue >= Type.Value;
            return CanComplete;
        }
        #endregion




        // Generated from object DataManager.KillCreatureGoal
        // IHasCoord ==> DataManager.KillCreatureGoal
        public HexCoord Coordinate { get; set; }
        // <- IHasCoord ==> DataManager.KillCreatureGoal

        // --- Fields ---
        // Object name for editor
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Non-zero only after string Deserialize ran with isStatic and read a StaticObjectID. Pack
        /// then emits a name#id link through Static_ObjectID instead of the object's fields.
        /// </summary>
        public long KillCreatureGoal_ObjectID;
        public override long Static_ObjectID
        {
            get {
                return KillCreatureGoal_ObjectID;
            }
        }

        // ----- Static block -----
        // ----- Static delegate -----
        private delegate void DReadKillCreatureGoalField(GBufferReader br, KillCreatureGoal obj);
        // ----- Static code -----
        static KillCreatureGoal()
        {
            // Each field reader is registered under two keys: the hash of its name and type
            // strings, and the hash of a numeric pair. This lets DeserializeFieldVersionSafe find
            // it by either the field id or the field name written in the stream.
            ReadField[Utils.GetHash("Type", "GoalType")] =
            ReadField[Utils.GetHash(6779637976549892282L, 9085480397218846712L)] =
            (br, obj) => {
                // Reference encoding shared by the binary serializers here: -1 means null, and -2
                // is followed by a static object id. Any other value is a cache number, and the
                // object body follows it only the first time it appears.
                int cacheID = 0;
                cacheID = br.ReadInt32();
                if (cacheID == -1)
                {
                    obj.Type = null;
                    return;
                }
                else if (cacheID == -2)
                {
                    long staticObjID = br.ReadInt64();
                    // An id of 0, or one missing from ClassCreator.StaticObjects, resolves to null
                    // rather than failing.
                    if ((staticObjID != 0) && (LogicEngine.ClassCreator.StaticObjects.ContainsKey(staticObjID)))
                    {
                        obj.Type = LogicEngine.ClassCreator.StaticObjects[staticObjID] as GoalType;
                    }
                    else
                    {
                        obj.Type = null;
                    }
                    return;
                }
                // A cache number seen earlier reuses the already built object, so a GoalType
                // shared by several goals is read once and stays shared.
                if (br.ContainReadObject(cacheID))
                {
                    obj.Type = (GoalType)br.GetReadObject(cacheID);
                }
                else
                {
                    // The class name written before the body picks the concrete type. A name that
                    // does not yield a GoalType leaves Type null, and no body is read for it.
                    obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                    if (obj.Type != null)
                    {
                        // Registering in the cache before reading the body lets references back to
                        // this object inside the body resolve to it.
                        br.AddToReadObject(cacheID, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("State", "eGoalState")] =
            ReadField[Utils.GetHash(3977639655792590315L, 6211424945172789555L)] =
            (br, obj) => {
                // The enum is stored as its int value, so reordering eGoalState members changes
                // what saved numbers mean.
                obj.State = (eGoalState)br.ReadInt32();
            };
            ReadField[Utils.GetHash("CurrentValue", "int")] =
            ReadField[Utils.GetHash(3320871798127540075L, 1L)] =
            (br, obj) => {
                obj.CurrentValue = br.ReadInt32();
            };
            // Same reference scheme as the Type reader, applied to Entity.
            ReadField[Utils.GetHash("Entity", "EncounterEntityType")] =
            ReadField[Utils.GetHash(1672359628459082305L, 8034649252531944855L)] =
            (br, obj) => {
                int cacheID = 0;
                cacheID = br.ReadInt32();
                if (cacheID == -1)
                {
                    obj.Entity = null;
                    return;
                }
                else if (cacheID == -2)
                {
                    long staticObjID = br.ReadInt64();
                    if ((staticObjID != 0) && (LogicEngine.ClassCreator.StaticObjects.ContainsKey(staticObjID)))
                    {
                        obj.Entity = LogicEngine.ClassCreator.StaticObjects[staticObjID] as EncounterEntityType;
                    }
                    else
                    {
                        obj.Entity = null;
                    }
                    return;
                }
                if (br.ContainReadObject(cacheID))
                {
                    obj.Entity = (EncounterEntityType)br.GetReadObject(cacheID);
                }
                else
                {
                    obj.Entity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                    if (obj.Entity != null)
                    {
                        br.AddToReadObject(cacheID, obj.Entity);
                        obj.Entity.DeserializeBinVersionSafe(br);
                    }
                }
            };
        }
        // ----- Static fields -----
        // Dictionary for version-safe binary deserialization
        private static Dictionary<string, DReadKillCreatureGoalField> ReadField = new Dictionary<string, DReadKillCreatureGoalField>();


        // Constructor
        public KillCreatureGoal() 
        {
            // Notifies any listener on OnObjectCreated. Loaders create through this constructor
            // and fill fields afterwards, so listeners see default values.
            OnObjectCreated?.Invoke(this);
        }

        // GetFieldList
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes false for goInDeep whatever the argument, while GetAbilityFieldList forwards
            // it unchanged.
            base.GetFieldList(list, false);
        }

        // GetAbilityFieldList
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        // Destructor
        ~KillCreatureGoal() { }


        // Copy object data from another object
        public void CopyFrom(KillCreatureGoal obj)
        {
            // Shallow copy: Type and Entity end up shared with obj, unlike the copy constructor,
            // which duplicates non-static ones. Coordinate and EditorObjectName are left as they
            // are.
            if (obj == null) return;
            // Copy sub-objects
            Type = obj.Type;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
            Entity = obj.Entity;
        }

        /// <summary>
        /// Copy constructor behind every Clone method. It neither subscribes to death events nor
        /// raises OnObjectCreated, so a clone stays passive until Subscribe is called on it.
        /// </summary>
        public KillCreatureGoal(KillCreatureGoal obj)
        {
            if (obj == null) return;
            // Clone sub-objects
            if (obj.Type !=null)
            {
                // Objects registered in ClassCreator.StaticObjects are shared definitions and are
                // kept by reference. Any other GoalType is duplicated, so the clone can be changed
                // without affecting the source.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)) Type = obj.Type; // static object
                else Type = new GoalType(obj.Type); // copy object
            }
            else Type = null;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
            if (obj.Entity !=null)
            {
                // Same rule for Entity: static entity types are shared, and others are copied
                // through the EncounterEntityType copy constructor.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Entity.Static_ObjectID)) Entity = obj.Entity; // static object
                else Entity = new EncounterEntityType(obj.Entity); // copy object
            }
            else Entity = null;
        }

        public override void Clear()
        {
            // Entity is null when the goal asset list was empty, so it is cleared only when set.
            Entity?.Clear();
            base.Clear();
        }
        // IClonable
        // Clone object without add it to static list
        public KillCreatureGoal Clone()
        {
            // Clone, CloneObject and CloneParent all return the same kind of copy, only typed
            // differently for their callers.
            return new KillCreatureGoal(this);
        }
        public object CloneObject()
        {
            return new KillCreatureGoal(this);
        }
        public Goal CloneParent()
        {
            return new KillCreatureGoal(this);
        }

        // --- Packer --



        // Create lists from object and object tree
		public int Pack_Num;	
		/// <summary>
		/// Stamp of the pack pass that last packed this object. Together with Pack_Num, it makes a
		/// second visit in the same pass return a link instead of packing again.
		/// </summary>
		public long Pack_ID;
        // Pack object to tree structure
        public override List<Dictionary<string, object>> PackObject()
        {
			var packList = new List<Dictionary<string, object>>(); // <- list for pack classes
			// The tick count serves as the pass id. Objects stamped by another pass are packed
			// afresh, so each PackObject call restarts link detection.
			long packID = DateTime.Now.Ticks; // <- unique ID for all current pack classes
		
			// The link string returned for the root is discarded; the caller gets the flat list,
			// whose entries refer to each other through name#number links.
			Pack(packList, packID); // pack object
			return packList;
		}
		
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
		    string name = GetType().Name;
			// Static objects are never expanded. The result is a link carrying the static id,
			// which UnPack resolves through ClassCreator.StaticObjects.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) // if object is static
				return $"{name}#{Static_ObjectID}";  // <- link name only
			
			// A repeated visit in the same pass, for example through a cycle, returns the number
			// recorded on the first visit.
			if (Pack_ID == packID) return $"{name}#{Pack_Num}";  // <- if we already pack - return link
			
			var packObj = new Dictionary<string, object>();
			// The stamps are set right after the entry is added and before the fields are packed,
			// so a nested reference back to this object already gets a link.
			int packNum = Global.AddItem(packList, packObj);
			Pack_ID = packID;
			Pack_Num = packNum;
			packObj[nameof(Pack_Num)] = packNum; // <- add num for setting correct link object to pack
            // User's pack data
			if (Type != null) packObj["Type"] = Type.Pack(packList, packID);
			// Fields holding their default value are left out of the entry; UnPack then keeps the
			// new object's own values for those keys.
			if (State != eGoalState.Started) packObj["State"] = State;
			if (CurrentValue != 0) packObj["CurrentValue"] = CurrentValue;
			if (Entity != null) packObj["Entity"] = Entity.Pack(packList, packID);
			return $"{name}#{packNum}"; // return link to object
		}

		// Unpack object from tree structure
        public static KillCreatureGoal UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Unpacking starts at entry 0, which holds the root when the list came from
			// PackObject. A null or empty list, or a null first entry, gives null.
			if (packList != null  && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (KillCreatureGoal)UnPack(packList, 0L, objList);
			}
			return null;
		}
				
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any of its upper 32 bits set is treated as a static object id, and an
			// unknown static id falls through to null. Smaller ids are indexes into packList; for
			// example, id 3 reads packList[3], and an index past the end gives null.
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id]; // if link this is static object
			}
			else
			{
				int num = (int)id;
				// objList maps entry numbers to objects already built during this unpack, so
				// shared or cyclic links resolve to one instance.
				if (objList.TryGetValue(num, out object obj)) return obj;
				if (num < packList.Count) // if real object - then get it
				{ 
					var packObj = packList[num];
					var newObj = new KillCreatureGoal();
					// Recorded before the fields are read, so links back to this entry inside its
					// own fields return this object.
					objList[num] = newObj; // <- save link for saving Tree graph
					// Version safe read
					// Get Pack_Num
                    if (packObj.TryGetValue(nameof(Pack_Num), out obj)) newObj.Pack_Num = Convert.ToInt32(obj);
                    // Read User-data 
					if (packObj.TryGetValue("Type", out obj)) newObj.Type = (GoalType)ClassCreator.UnPack(obj, packList, objList);
					// The stored value is converted to text and parsed. Text that does not parse
					// leaves State at eGoalState's zero value, because Enum.TryParse resets its
					// output on failure.
					if (packObj.TryGetValue("State", out obj)) { eGoalState res = eGoalState.Started; if (packObj.TryGetValue("State", out obj)) Enum.TryParse(Convert.ToString(obj), out res); newObj.State = res; }
					// Convert.ToInt32 accepts boxed numbers of other widths and numeric strings,
					// so values that passed through a generic serializer still read back.
					if (packObj.TryGetValue("CurrentValue", out obj)) newObj.CurrentValue = Convert.ToInt32(obj);
					// ClassCreator.UnPack turns the stored link back into an object, sharing
					// objList with this call so shared references stay shared.
					if (packObj.TryGetValue("Entity", out obj)) newObj.Entity = (EncounterEntityType)ClassCreator.UnPack(obj, packList, objList);
					return newObj;
				}
			}
			return null;
		}
		
		// Serialize (store) object into binary stream to file
        public override void SerializeToBinFile(string fileName)
        {
            // Save to file
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Same bytes as SerializeBin, passed through Utils.CompressData before writing;
        /// DeserializeFromBinFileZip reverses the compression.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Save to file
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            using(var bw = new GBufferWriter())
			{
                SerializeBin(bw);
				return bw.ToArray();
			}
        }
        public override byte[] SerializeBinZip()
        {
            using(var bw = new GBufferWriter())
			{
                SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
        }
        /// <summary>
        /// Plain layout: name string, Type reference, State as int, CurrentValue, then Entity
        /// reference. DeserializeBin reads it back purely by position, so any change in field order
        /// must be mirrored there.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Store object parameters
            bw.Write("KillCreatureGoal"); // <- save name for reading debug
            // -1 and -2 are reserved marks that DeserializeBin checks before treating the value as
            // a cache number.
            if (Type == null) bw.Write(-1); // reference not defined - store -1 as null mark
            else if (Type.Static_ObjectID != 0) // reference on static object
            {
                bw.Write(-2); // store static reference
                bw.Write(Type.Static_ObjectID); // store static ObjectID
            }
            else
            {
                // HashID is the cache number. ContainSavedObject makes each non-static body appear
                // once per writer, and later references write only the number.
                int i = Type.HashID;
                bw.Write(i); // cache number
                if (!bw.ContainSavedObject(i))
                {
                    bw.AddToSaveObject(i);
                    // The nested body is written in the plain format, which DeserializeBin reads
                    // back with DeserializeBin.
                    Type.SerializeBin(bw);
                }
            }
			bw.Write((int)State);
            bw.Write(CurrentValue);
            if (Entity == null) bw.Write(-1); // reference not defined - store -1 as null mark
            else if (Entity.Static_ObjectID != 0) // reference on static object
            {
                bw.Write(-2); // store static reference
                bw.Write(Entity.Static_ObjectID); // store static ObjectID
            }
            else
            {
                int i = Entity.HashID;
                bw.Write(i); // cache number
                if (!bw.ContainSavedObject(i))
                {
                    bw.AddToSaveObject(i);
                    Entity.SerializeBin(bw);
                }
            }
        }

		
		// Serialize (store) object into binary stream to file (version safe)
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Save to file
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Save to file
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using(var bw = new GBufferWriter())
			{
                SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using(var bw = new GBufferWriter())
			{
                SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
        }
        /// <summary>
        /// Version-safe layout: name string, a field count of 4, then for each field its id hash,
        /// its name hash, an end-position slot and the value. The reader dispatches on the hashes,
        /// so fields can be added, dropped or reordered between versions.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Store object parameters
            bw.Write("KillCreatureGoal");
            // Must equal the number of field blocks written below, since DeserializeBinVersionSafe
            // reads exactly as many fields as this count says.
            bw.Write(4); // Fields count

            // Store fields
            bw.Write(Utils.GetHash(6779637976549892282L, 9085480397218846712L)); // Type class="7E161C48CA0117F8"
            bw.Write(Utils.GetHash("Type", "GoalType"));
            // A placeholder int is written now and overwritten once the field is finished. For
            // example, if the slot sits at position 40 and the value ends at 57, the slot is
            // rewritten to 57, and the reader jumps there to skip a field it cannot decode.
            int i_pos = bw.Position; // size position
			bw.Write(i_pos);
            if (Type == null) bw.Write(-1); // reference not defined - store -1 as null mark
            else if (Type.Static_ObjectID != 0) // reference on static object
            {
                bw.Write(-2); // store static reference
                bw.Write(Type.Static_ObjectID); // store static ObjectID
            }
            else
            {
                int i = Type.HashID;
                bw.Write(i); // cache number
                if (!bw.ContainSavedObject(i))
                {
                    bw.AddToSaveObject(i);
                    // Nested objects use the version-safe format too, matching the ReadField
                    // handlers, which call DeserializeBinVersionSafe on them.
                    Type.SerializeBinVersionSafe(bw);
                }
            }
            int i_size = bw.Position;
            bw.Position = i_pos; // goto size position
			bw.Write(i_size);
            // Restoring the position matters because the next field header must follow the value,
            // not the rewritten slot.
            bw.Position = i_size; // restore position
            bw.Write(Utils.GetHash(3977639655792590315L, 6211424945172789555L)); // State class="56336A13FE063933"
            bw.Write(Utils.GetHash("State", "eGoalState"));
            i_pos = bw.Position; // size position
			bw.Write(i_pos);
			bw.Write((int)State);
            i_size = bw.Position;
            bw.Position = i_pos; // goto size position
			bw.Write(i_size);
            bw.Position = i_size; // restore position
            bw.Write(Utils.GetHash(3320871798127540075L, 1L)); // CurrentValue class="1"
            bw.Write(Utils.GetHash("CurrentValue", "int"));
            i_pos = bw.Position; // size position
			bw.Write(i_pos);
            bw.Write(CurrentValue);
            i_size = bw.Position;
            bw.Position = i_pos; // goto size position
			bw.Write(i_size);
            bw.Position = i_size; // restore position
            bw.Write(Utils.GetHash(1672359628459082305L, 8034649252531944855L)); // Entity class="6F80CEED00063D97"
            bw.Write(Utils.GetHash("Entity", "EncounterEntityType"));
            i_pos = bw.Position; // size position
			bw.Write(i_pos);
            if (Entity == null) bw.Write(-1); // reference not defined - store -1 as null mark
            else if (Entity.Static_ObjectID != 0) // reference on static object
            {
                bw.Write(-2); // store static reference
                bw.Write(Entity.Static_ObjectID); // store static ObjectID
            }
            else
            {
                int i = Entity.HashID;
                bw.Write(i); // cache number
                if (!bw.ContainSavedObject(i))
                {
                    bw.AddToSaveObject(i);
                    Entity.SerializeBinVersionSafe(bw);
                }
            }
            i_size = bw.Position;
            bw.Position = i_pos; // goto size position
			bw.Write(i_size);
            bw.Position = i_size; // restore position
        }
		
		// Deserialize (restore) object from binary stream form file
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file leaves the object unchanged and raises nothing.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using(var br = new GBufferReader(data, 0))
			{
                DeserializeBin(br);
			}
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using(var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
                DeserializeBin(br);
			}
        }

        /// <summary>
        /// Reads the plain layout of SerializeBin in the same order. The leading class name is not
        /// read here; for nested objects the caller reads it to pick the type through
        /// ClassCreator.Create, as the Type and Entity branches below do.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // Restore object from buffer
            int i = 0;
            i = br.ReadInt32(); 
            if (i == -1) Type = null; // null reference mark
            else if (i == -2) // static object
            {
                long staticObjID = br.ReadInt64();
                if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) Type = (GoalType)LogicEngine.ClassCreator.StaticObjects[staticObjID];
                else Type = null;
            }
            else if (br.ContainReadObject(i)) Type = (GoalType)br.GetReadObject(i);
            else
            {
                // The class name precedes the nested body, so it is read here first and chooses
                // the concrete type.
                Type =  ClassCreator.Create(br.ReadString()) as GoalType;
                if (Type != null)
                {
                    br.AddToReadObject(i,Type);
                    Type.DeserializeBin(br);
                }
            }
			State = (eGoalState)br.ReadInt32();
            CurrentValue = br.ReadInt32();
            i = br.ReadInt32(); 
            if (i == -1) Entity = null; // null reference mark
            else if (i == -2) // static object
            {
                long staticObjID = br.ReadInt64();
                if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) Entity = (EncounterEntityType)LogicEngine.ClassCreator.StaticObjects[staticObjID];
                else Entity = null;
            }
            else if (br.ContainReadObject(i)) Entity = (EncounterEntityType)br.GetReadObject(i);
            else
            {
                Entity =  ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                if (Entity != null)
                {
                    br.AddToReadObject(i,Entity);
                    Entity.DeserializeBin(br);
                }
            }
        }
        public static KillCreatureGoal DeserializeObject(byte[] data)
        {            
            using(GBufferReader br = new GBufferReader(data, 0))
            {
                return KillCreatureGoal.DeserializeObject(br);
            }
        }
        /// <summary>
        /// Creates through the parameterless constructor, so OnObjectCreated fires before any field
        /// is read.
        /// </summary>
        public static KillCreatureGoal DeserializeObject(GBufferReader br)
        {            
            var newObj = new KillCreatureGoal();
            newObj.DeserializeBin(br);
            return newObj;
        }

		// Deserialize (restore) object from binary stream - object may by changed
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Restore object from buffer (version safe)
            bool ret = true;
			try	
			{
                // The count comes from the stream, not from this class, so a stream with more or
                // fewer than four fields still reads. Unknown fields are skipped one by one.
                int len = br.ReadInt32(); // Count fields
                for (int i = 0; i < len; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch(Exception e)
            {
                // Any exception stops reading the remaining fields; fields read before it keep
                // their new values. The message is logged through Error.AddError and false is
                // returned.
                ret = false;
				Error.AddError(e.Message, ""/*mod*/);
            }
            return ret;
        }
        /// <summary>
        /// Reads one field header and dispatches it, trying the id hash first and the name hash
        /// second.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string id = br.ReadString(); // HashID
            string name = br.ReadString(); // HashName
            // Whatever the label says, this is the absolute end position that
            // SerializeBinVersionSafe patched in, which is why it can be assigned to br.Position
            // directly.
            int pos = br.ReadInt32(); // Data Size
            if (ReadField.ContainsKey(id)) // Try to read field by HashID
            {
                ReadField[id](br, this);
            }
            else
			{
				// This message is logged even when the name lookup then succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID KillCreatureGoal." + name + " not found. Try load by hashName...",""/*mod*/);
				if (ReadField.ContainsKey(name)) // Try to read field by HashName
				{
					ReadField[name](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName KillCreatureGoal." + name + " not found. Goto next field.",""/*mod*/);
					// Skipping keeps the stream aligned on the next field header, so an unknown
					// field costs only its own data.
					br.Position = pos; // Goto next field by pos (version safe)
				}
            }
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using(var br = new GBufferReader(data, 0))
			{
                DeserializeBinVersionSafe(br);
			}
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using(var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
                DeserializeBinVersionSafe(br);
			}
        }
        public static KillCreatureGoal DeserializeObjectVersionSafe(byte[] data)
        {            
            using(GBufferReader br = new GBufferReader(data, 0))
            {
                return KillCreatureGoal.DeserializeObjectVersionSafe(br);
            }
        }
        public static KillCreatureGoal DeserializeObjectVersionSafe(GBufferReader br)
        {            
            var newObj = new KillCreatureGoal();
            // The boolean result is not checked, so after a read error the partly filled object is
            // still returned.
            newObj.DeserializeBinVersionSafe(br);
            return newObj;
        }

		
		// Get max data size 
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Counts progress steps rather than bytes: one for the start marker, one per written
			// non-default value, and one for the end marker.
			pc.MaxValue++; // add size of next started marker
            if (Type !=null)
			{
				// A static GoalType is saved as a single link item, so it adds one step.
				if (Type.GoalType_ObjectID != 0) pc.IncMax(1);  // Type start mark 
                else 
                {
                					// prepare sub-calculator
					if (!pc.ObjSet.Contains(Type.GetHashCode()))
					{
						pc.ObjSet.Add(Type.GetHashCode());
						Type.CalcMaxSize(pc);
					}
					else pc.IncMax(1); // Type start mark 
                }// Type end mark (inside Type.CalcMaxSize!) 
			}
			// Mirrors Save, which writes State and CurrentValue only when they differ from Started
			// and 0.
			if (State != eGoalState.Started) pc.IncMax(1); // filed name + value
			if (CurrentValue != 0) pc.IncMax(1); // filed name + value
            if (Entity !=null)
			{
				if (Entity.EncounterEntityType_ObjectID != 0) pc.IncMax(1);  // Entity start mark 
                else 
                {
                					// prepare sub-calculator
					if (!pc.ObjSet.Contains(Entity.GetHashCode()))
					{
						pc.ObjSet.Add(Entity.GetHashCode());
						Entity.CalcMaxSize(pc);
					}
					else pc.IncMax(1); // Entity start mark 
                }// Entity end mark (inside Entity.CalcMaxSize!) 
			}
			pc.MaxValue++; // add size of end marker	
		}
		
		// Save object tree to txt file 
		public override void Save(string fileName, ProgressCalc prg=null)
		{
        	// Without a progress calculator, the size pass is skipped entirely.
        	if (prg != null) CalcMaxSize(prg); // prepare progress data
		    byte[] data = null; // string buffer	
            using(var fs = new FileStringSaver(prg))
			{
			    // The object's own hash code becomes its Hash attribute, which is what nested
			    // items referring back to it by hash use.
			    Save(fs, "KillCreatureGoal", "7F356A294801FFB2", ((uint)this.GetHashCode()).ToString());
				data = fs.ToArray();
			}
            System.IO.File.WriteAllBytes(fileName, data);
		}

		// Save object tree to str file 
        public override void SaveStr(string fileName, ProgressCalc prg=null)
        {
        	if (prg != null) CalcMaxSize(prg); // prepare progress data
            // Unlike Save, this FileStringSaver is given the file name, so no byte array is
            // collected here.
            using(var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "KillCreatureGoal", "7F356A294801FFB2", ((uint)this.GetHashCode()).ToString());
            }
        }
		
		// Save object tree to txt stream	
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
            // An empty objID writes a bare start mark without class and field ids; nested objects
            // always pass their field id.
            if (objID != "") fs.Write(new FSItem('O') { Name= objName, FieldType="Class", ClassID="7F356A294801FFB2", FieldID=objID, KeyValue=key, Hash=objHash });
			else fs.Write(new FSItem('O') { Name= objName, KeyValue=key, Hash=objHash }); // Start object mark
			if (Type != null) 
			{
                // A GoalType with a non-zero GoalType_ObjectID is written as a 'P' link item
                // carrying only its static id.
                if (Type.GoalType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name="Type", ClassID="7E161C48CA0117F8", FieldType="Class", FieldID="5E161CD1D20120BA", StaticID=Type.GoalType_ObjectID.ToString()}); // link to static object
                }
                else
                {
					// prepare sub-calculator
					if (!fs.ObjSet.Contains(Type.GetHashCode()))
					{
						fs.ObjSet.Add(Type.GetHashCode());
				        Type.Save(fs, "Type", "5E161CD1D20120BA", ((uint)Type.GetHashCode()).ToString());
					}
                    else fs.Write(new FSItem('P') { Name="Type", Hash=((uint)Type.GetHashCode()).ToString(), ClassID="7E161C48CA0117F8", FieldType="Class", FieldID="5E161CD1D20120BA"}); 
				}
			}
			if (State != eGoalState.Started) fs.Write(new FSItem('P') { Name="State", FieldID="37336A3148063DEB", FieldType="Enum", ClassID="56336A13FE063933", Value=this.State.ToString() });
			if (CurrentValue != 0) fs.Write(new FSItem('P') { Name="CurrentValue", FieldType="Int", FieldID="2E161B4E4001376B", Value=this.CurrentValue.ToString() });
			if (Entity != null) 
			{
                if (Entity.EncounterEntityType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name="Entity", ClassID="6F80CEED00063D97", FieldType="Class", FieldID="17356A38B7020241", StaticID=Entity.EncounterEntityType_ObjectID.ToString()}); // link to static object
                }
                else
                {
					// prepare sub-calculator
					if (!fs.ObjSet.Contains(Entity.GetHashCode()))
					{
						fs.ObjSet.Add(Entity.GetHashCode());
				        Entity.Save(fs, "Entity", "17356A38B7020241", ((uint)Entity.GetHashCode()).ToString());
					}
                    else fs.Write(new FSItem('P') { Name="Entity", Hash=((uint)Entity.GetHashCode()).ToString(), ClassID="6F80CEED00063D97", FieldType="Class", FieldID="17356A38B7020241"}); 
				}
			}
		
            // The end mark carries objID, so the loader's error recovery can match it to this
            // object's field.
            fs.Write(new FSItem('E') { Name=objName, FieldID=objID }); // End object mark
		}

		// Load object from txt file
		public override void Load(string fileName, ProgressCalc prg=null)
		{
            if (System.IO.File.Exists(fileName))
            {
                using(FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
		}
		// Load object from str file
		public override void LoadStr(string fileName, ProgressCalc prg=null)
		{
            if (System.IO.File.Exists(fileName))
            {
                using(FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
		}

		// Load object from txt stream
		public override void Load(FileStringLoader sr)
		{
			// Reads items until this object's 'E' item; items whose FieldID matches no case are
			// skipped silently.
			while(!sr.EndFile)
			{
                var si = sr.Read(); 
                if (si.Mode == 'E') return; //  end object detected
			    string  s = si.FieldID;
			    switch(s)
			    {
			        // Items are matched by FieldID, not by Name, so the text's field names do not
			        // affect loading.
			        case "5E161CD1D20120BA":  // Type DataManager.KillCreatureGoal
			        {
			            var data = si;
			            if (si.FieldType == "Class" && si.ClassID == "7E161C48CA0117F8") // Class GoalType
			            {
			                // This break leaves only the switch; the loop continues with the next
			                // item.
			                if (data.Mode == 'E' && data.FieldID == "5E161CD1D20120BA") break; // for links
			                long staticID = 0;
			                uint hash = 0;
			                GoalType tmp_1 = null;
			                // Resolution order: static id first, then the hash of an object
			                // already loaded, and only for a full object item (not 'P') a new
			                // GoalType loaded recursively. A 'P' link whose hash is unknown leaves
			                // Type null.
			                if (!string.IsNullOrEmpty(data.StaticID) && data.StaticID != "0") long.TryParse(data.StaticID, out staticID);
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) tmp_1 = LogicEngine.ClassCreator.StaticObjects[staticID] as GoalType;
							else
							{ 
				                if (!string.IsNullOrEmpty(data.Hash) && data.Hash != "0") uint.TryParse(data.Hash, out hash);
				                if (hash != 0 && sr.Exists(hash)) tmp_1 = sr.Objects[hash] as GoalType;
				                else if (data.Mode != 'P') // object
			                    {
				                    tmp_1 = new GoalType();
				                    // Registered before its own Load, so references back to it
				                    // inside its items resolve.
				                    if (hash != 0) sr.Objects[hash] = tmp_1;
				                    tmp_1.Load(sr);
			                    }
			                }
			                Type = tmp_1;
			            }
						else // error restore
						{
							// A field whose type or class id does not match is skipped by reading
							// up to its end mark with the same FieldID.
							while(!sr.EndFile) // searching end of this field
							{
								var sri = sr.Read(); 
								if (sri.Mode == 'E' && sri.FieldID == "5E161CD1D20120BA") break;
							}
						}
						break;
			        }
			        case "37336A3148063DEB":  // State DataManager.KillCreatureGoal
			        {
			            var data = si;
			            if (si.FieldType == "Enum" && si.ClassID == "56336A13FE063933") // Enum Type DataManager.eGoalState
			            {
			                if (data.Mode == 'E' && data.FieldID == "37336A3148063DEB") break; // for links
			                eGoalState tmp_2 = eGoalState.Started;
			                // Unparsable text leaves tmp_2 at eGoalState's zero value, because
			                // Enum.TryParse resets its output on failure; empty text keeps
			                // Started.
			                if (!string.IsNullOrEmpty(data.Value)) Enum.TryParse(data.Value, out tmp_2);
			                State = tmp_2;
			            }
						else // error restore
						{
							while(!sr.EndFile) // searching end of this field
							{
								var sri = sr.Read(); 
								if (sri.Mode == 'E' && sri.FieldID == "37336A3148063DEB") break;
							}
						}
						break;
			        }
			        case "2E161B4E4001376B":  // CurrentValue DataManager.KillCreatureGoal
			        {
			            var data = si;
			            if (si.FieldType == "Int") // Int 
			            {
			                if (data.Mode == 'E' && data.FieldID == "2E161B4E4001376B") break; // for links
			                CurrentValue = data.AsInt();
			            }
						else // error restore
						{
							while(!sr.EndFile) // searching end of this field
							{
								var sri = sr.Read(); 
								if (sri.Mode == 'E' && sri.FieldID == "2E161B4E4001376B") break;
							}
						}
						break;
			        }
			        case "17356A38B7020241":  // Entity DataManager.KillCreatureGoal
			        {
			            var data = si;
			            if (si.FieldType == "Class" && si.ClassID == "6F80CEED00063D97") // Class EncounterEntityType
			            {
			                // Same three-way resolution as Type, written with the link check
			                // inverted instead of an early break.
			                if (data.Mode != 'E' || data.FieldID != "17356A38B7020241") // for links
			                {
			                    long staticID = 0;
			                    uint hash = 0;
			                    EncounterEntityType tmp_3 = null;
			                    if (!string.IsNullOrEmpty(data.StaticID) && data.StaticID != "0") long.TryParse(data.StaticID, out staticID);
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) tmp_3 = LogicEngine.ClassCreator.StaticObjects[staticID] as EncounterEntityType;
								else
								{ 
					                if (!string.IsNullOrEmpty(data.Hash) && data.Hash != "0") uint.TryParse(data.Hash, out hash);
					                if (hash != 0 && sr.Exists(hash)) tmp_3 = sr.Objects[hash] as EncounterEntityType;
					                else if (data.Mode != 'P') // object
			                        {
				                        tmp_3 = new EncounterEntityType();
				                        if (hash != 0) sr.Objects[hash] = tmp_3;
				                        tmp_3.Load(sr);
			                        }
			                    }
			                    Entity = tmp_3;
			                }
			            }
						else // error restore
						{
							while(!sr.EndFile) // searching end of this field
							{
								var sri = sr.Read(); 
								if (sri.Mode == 'E' && sri.FieldID == "17356A38B7020241") break;
							}
						}
						break;
			        }
				}
			}
		}

		// Load mod data
		public override void LoadMod(string data)
		{
		    // Mod text is expected as an object tagged KillCreatureGoal. A missing or field-less
		    // object leaves this goal untouched.
		    using (GStringReader sr = new GStringReader(data))
		    {
		        if (sr.RootObject != null)
		        {
		            ReadItem newSR = sr.RootObject.ReadObject("KillCreatureGoal"); 
			        try
			        {
					    if (newSR != null && newSR.Fields != null && newSR.Fields.Count > 0) LoadMod(newSR);
			        }
			        catch(Exception e)
			        {
				        throw e;
			        }
			        finally
			        {
				        // The parsed tree is freed in finally, whether LoadMod returns or throws.
				        sr.RootObject.Free();  
			        }
		        }
		    }	
		}

		// Load mod
		public override void LoadMod(ReadItem sr)
		{
			// Partial update: only fields present in the mod change, and absent ones keep their
			// current values.
			if (sr == null) return;
            long staticID = 0;
            ReadItem tmpSR = null;
			string tmpstring = "";
        
			// Type is replaced only when ValueID names a known static object. Without a ValueID,
			// the existing Type, when set, is updated in place from tmpSR.
			if (sr.Exists("Type"))
			{
				tmpSR = sr.ReadObject("Type");
				if (tmpSR != null)
				{
				    if (tmpSR.Exists("ValueID"))
                    {
                        staticID = tmpSR.ReadInt64("ValueID");
                        // Lookup uses AllStaticObjects, which string Deserialize with isStatic
                        // also fills, rather than StaticObjects.
                        if (staticID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(staticID)) Type = (GoalType)LogicEngine.ClassCreator.AllStaticObjects[staticID];
				    }
				    else Type?.LoadMod(tmpSR);
				}
			}
			if (sr.Exists("State"))
			{
				eGoalState tmpvar = eGoalState.Started;
			    tmpstring = sr.ReadString("State");
				// An empty State entry sets Started, and unparsable text sets eGoalState's zero
				// value, so a present State key always overwrites.
				if (!string.IsNullOrEmpty(tmpstring)) Enum.TryParse(tmpstring, out tmpvar);
				State = tmpvar;
			}
			if (sr.Exists("CurrentValue")) CurrentValue = sr.ReadInt32("CurrentValue");
			if (sr.Exists("Entity"))
			{
				tmpSR = sr.ReadObject("Entity");
				if (tmpSR != null)
				{
				    if (tmpSR.Exists("ValueID"))
                    {
                        staticID = tmpSR.ReadInt64("ValueID");
                        // Same rules as for Type apply to Entity.
                        if (staticID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(staticID)) Entity = (EncounterEntityType)LogicEngine.ClassCreator.AllStaticObjects[staticID];
				    }
				    else Entity?.LoadMod(tmpSR);
				}
			}
		}

		// Init mod data
		public override void InitMod(string data)
		{
		    using (GStringReader sr = new GStringReader(data))
		    {
		        if (sr.RootObject != null)
		        {
		            // Same wrapping and cleanup as LoadMod(string), but the parsed object goes to
		            // InitMod.
		            ReadItem newSR = sr.RootObject.ReadObject("KillCreatureGoal"); 
			        try
			        {
					    if (newSR != null && newSR.Fields != null && newSR.Fields.Count > 0) InitMod(newSR);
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

		// Init mod
		public override void InitMod(ReadItem sr)
		{
			// Applies only static references: State and CurrentValue in the mod text are ignored,
			// and sub-objects without a ValueID are not touched.
			if (sr == null) return;
			long staticID = 0;
            ReadItem tmpSR = null;
			if (sr.Exists("Type"))
			{
				tmpSR = sr.ReadObject("Type");
			    if (tmpSR != null)
			    {
				    if (tmpSR.Exists("ValueID")) 
                    {
                        staticID = tmpSR.ReadInt64("ValueID");
                        if (staticID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(staticID)) Type = (GoalType)LogicEngine.ClassCreator.AllStaticObjects[staticID];
                    }
				}
			}
			if (sr.Exists("Entity"))
			{
				tmpSR = sr.ReadObject("Entity");
			    if (tmpSR != null)
			    {
				    if (tmpSR.Exists("ValueID")) 
                    {
                        staticID = tmpSR.ReadInt64("ValueID");
                        if (staticID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(staticID)) Entity = (EncounterEntityType)LogicEngine.ClassCreator.AllStaticObjects[staticID];
                    }
				}
			}
		}
		
		// --- Serialize (store) object into data string ---	
		public override string Serialize(string tag_name)
		{
		    // An empty tag falls back to the class name, which is also the default the static
		    // Deserialize looks for.
		    if (tag_name == "") tag_name = "KillCreatureGoal";	
			using (GStringWriter sw = new GStringWriter())
			{
			    Serialize(sw, tag_name);
			    return sw.ToString();
			}
		}
        public override void Serialize(GStringWriter sw, string tag_name)
		{
		    if (tag_name == "") tag_name = "KillCreatureGoal";	
            if (sw == null) sw = new GStringWriter(); // create string stream writer
			sw.WriteObject(tag_name); // start object
		    // This class id is checked by the static Deserialize; data under another id is not
		    // read into the new object.
		    sw.WriteField("ClassID", 9166349342116806578L); // start object			
			if (Type != null) // sub-object Type
			{
				if (Type.GoalType_ObjectID != 0) sw.WriteField("Type.ObjectID",Type.GoalType_ObjectID); // link to static object
				else 
				{
                    // GetHashCode serves as the link key. The full object follows only the first
                    // time this writer meets it, and Deserialize resolves later occurrences
                    // through sr.StringReader.Objects.
                    sw.WriteField("Type.Hash",Type.GetHashCode()); // link to unique object
				    if (!sw.ObjSet.Contains(Type.GetHashCode())) 
				    { 
				        Type.Serialize(sw, "Type"); // store object
						sw.ObjSet.Add(Type.GetHashCode());
				    }
				}
		    }
			// Omitted when Started, which Deserialize reproduces by defaulting to Started.
			if (State != eGoalState.Started) sw.WriteField("State", this.State.ToString());
			// Written even when 0, unlike State.
			sw.WriteField("CurrentValue",CurrentValue);
			if (Entity != null) // sub-object Entity
			{
				if (Entity.EncounterEntityType_ObjectID != 0) sw.WriteField("Entity.ObjectID",Entity.EncounterEntityType_ObjectID); // link to static object
				else 
				{
                    sw.WriteField("Entity.Hash",Entity.GetHashCode()); // link to unique object
				    if (!sw.ObjSet.Contains(Entity.GetHashCode())) 
				    { 
				        Entity.Serialize(sw, "Entity"); // store object
						sw.ObjSet.Add(Entity.GetHashCode());
				    }
				}
		    }
			sw.WriteEndObject(tag_name); // end object
		}

		// --- Deserialize (restore) object from data string ---
		public static KillCreatureGoal Deserialize(string data, string tag_name, bool isStatic = false)
		{
		    if (tag_name == "") tag_name = "KillCreatureGoal";	
		    using (GStringReader sr = new GStringReader(data))
		    {
		        if (sr.RootObject != null)
		        {
		            ReadItem newSR = sr.RootObject.ReadObject(tag_name); 
			        try
			        {
					    if (newSR != null && newSR.Fields != null && newSR.Fields.Count > 0) 
					    {
							var newObj = new KillCreatureGoal();
							// If the stored ClassID differs, the new object is returned with no
							// fields read.
							if (newSR.ReadInt64("ClassID") == 9166349342116806578) newObj.Deserialize(newSR, isStatic);
							return newObj;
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
		    // Returned when the text has no root, the tag is missing, or the tagged object has no
		    // fields.
		    return null;
		}

		// Deserialize (restore) object from stream
		public override void Deserialize(ReadItem sr, bool isStatic = false)	
		{
            // Both references are reset first, so a text lacking a sub-object yields null rather
            // than keeping an old value.
            Type = null;
            Entity = null;
			if (sr != null)
			{
				int hash = 0;
                long staticID = 0;
				string tmpstring = "";
            
			    // Registration happens only when isStatic is set and the id is non-zero and not
			    // yet taken, so the first object loaded with an id keeps it.
			    if (sr.Exists("StaticObjectID") && isStatic)
			    {
               	 	KillCreatureGoal_ObjectID = sr.ReadInt64("StaticObjectID");
			        if (KillCreatureGoal_ObjectID != 0 && !LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(KillCreatureGoal_ObjectID)) LogicEngine.ClassCreator.AllStaticObjects[KillCreatureGoal_ObjectID] = this;
			    }
				if (sr.Exists("Type.ObjectID"))
				{
                    staticID = sr.ReadInt64("Type.ObjectID");
                    // An unknown static id leaves Type null.
                    if (staticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(staticID)) Type = (GoalType)LogicEngine.ClassCreator.StaticObjects[staticID];
				}					
				else if (sr.Exists("Type") || sr.Exists("Type.Hash")) // link to unique object
				{
                    // With a hash of 0, or one not seen yet, a new GoalType is read from the
                    // nested Type object. If the hash is non-zero, it is registered so later links
                    // reuse it.
                    hash = sr.ReadInt32("Type.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash)) Type = (GoalType)sr.StringReader.Objects[hash];
                    else
                    {
                    	Type = new GoalType();
						ReadItem tmpSR = sr.ReadObject("Type");
				        Type.Deserialize(tmpSR, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = Type;
                    }
				} 
				
				// A missing or empty State gives Started, and unparsable text gives eGoalState's
				// zero value.
				eGoalState tmpvar = eGoalState.Started; 
				tmpstring = sr.ReadString("State");
			    if (!string.IsNullOrEmpty(tmpstring)) Enum.TryParse(tmpstring, out tmpvar);
				State = tmpvar;
				CurrentValue = sr.ReadInt32("CurrentValue");
				if (sr.Exists("Entity.ObjectID"))
				{
                    staticID = sr.ReadInt64("Entity.ObjectID");
                    if (staticID != 0 && LogicEngine.ClassCreator.StaticObjects.ContainsKey(staticID)) Entity = (EncounterEntityType)LogicEngine.ClassCreator.StaticObjects[staticID];
				}					
				else if (sr.Exists("Entity") || sr.Exists("Entity.Hash")) // link to unique object
				{
                    hash = sr.ReadInt32("Entity.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash)) Entity = (EncounterEntityType)sr.StringReader.Objects[hash];
                    else
                    {
                    	// Same handling as Type: a new EncounterEntityType is read from the nested
                    	// Entity object and registered under its non-zero hash.
                    	Entity = new EncounterEntityType();
						ReadItem tmpSR = sr.ReadObject("Entity");
				        Entity.Deserialize(tmpSR, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = Entity;
                    }
				} 
			}
		}
    }
}
