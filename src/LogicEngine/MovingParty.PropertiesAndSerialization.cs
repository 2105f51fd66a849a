/*
 * Gives a moving party turn-state properties that report every change, and implements cloning and
 * six ways of persisting it: a pack list of dictionaries, a compact binary stream, a tagged binary
 * stream whose fields a reader can skip, a record-based text format, XML, and mod overlays. In
 * most formats the nested inventory, behaviour, base location and hunger system go through the
 * same three cases: null, a registered static object written only as its id, or an owned object
 * written in full once and referred to by hash or index after that. The readers of most formats
 * end with OnAfterDeserialize, which binds the loaded sub-objects back to this party. The record
 * format has a matching pair: CalcMaxSize counts progress steps for Save, and Load reads back what
 * Save writes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public partial class MovingParty
    {
        #region Property

        /// <summary>
        /// The setter always invokes OnMovePointsLeftChanged with the old and new value, even when
        /// they are equal. Loading and cloning fire it too.
        /// </summary>
        public int MovePointsLeft
        {
            get 
            {
                return f_MovePointsLeft;
            }
            set
            {
                // The old value is read before the field is overwritten, so the listener gets
                // both. Because the listener runs after the store, reading MovePointsLeft inside
                // it already returns the new value.
                int oldvalue = f_MovePointsLeft;
                f_MovePointsLeft = value;
                // Without a listener the delegate field is null, so invoking it would throw. If a
                // listener throws, the exception leaves the setter after the field has already
                // changed, and the caller sees the new value stored.
                if (OnMovePointsLeftChanged != null)
                {
                    OnMovePointsLeftChanged(this, oldvalue, value);
                }
            }
        }          //цел        +
        /// <summary>
        /// Backing store, 0 for a new party. Pack, Save and CalcMaxSize all treat 0 as the default
        /// and skip it.
        /// </summary>
        private int f_MovePointsLeft; 
        /// <summary>
        /// Public delegate field: assigning replaces any earlier listener, and += adds one.
        /// </summary>
        public DCBAction<MovingParty, int, int> OnMovePointsLeftChanged;

        /// <summary>
        /// Follows the same store-then-notify pattern as MovePointsLeft, with no equality check.
        /// Setting 3 over 3 still raises OnActionsPerformedChanged(this, 3, 3).
        /// </summary>
        public int ActionsPerformed
        {
            get 
            {
                return f_ActionsPerformed;
            }
            set
            {
                // Captured first so the callback can report the value the party had before this
                // assignment.
                int oldvalue = f_ActionsPerformed;
                f_ActionsPerformed = value;
                if (OnActionsPerformedChanged != null)
                {
                    OnActionsPerformedChanged(this, oldvalue, value);
                }
            }
        }      //цел        +
        /// <summary>
        /// Starts at 0. Pack and Save leave a 0 out, so a reader that finds no entry keeps whatever
        /// value the target party already has.
        /// </summary>
        private int f_ActionsPerformed; 
        /// <summary>
        /// Listener for ActionsPerformed. As a public field, any caller can also replace it, clear
        /// it or invoke it directly.
        /// </summary>
        public DCBAction<MovingParty, int, int> OnActionsPerformedChanged;

        /// <summary>
        /// Same store-then-notify setter. CopyFrom, the copy constructor, Clear and most readers
        /// below assign through this property, so each of them raises OnHasActionChanged.
        /// </summary>
        public bool HasAction
        {
            get 
            {
                return f_HasAction;
            }
            set
            {
                // Read before the store so the callback gets the previous flag. For example, Clear
                // on a party that can act reports (true, false).
                bool oldvalue = f_HasAction;
                f_HasAction = value;
                if (OnHasActionChanged != null)
                {
                    OnHasActionChanged(this, oldvalue, value);
                }
            }
        }                //лог        +
        /// <summary>
        /// Defaults to true, so a party that is constructed but never loaded can act.
        /// </summary>
        private bool f_HasAction = true; 
        /// <summary>
        /// Listener for HasAction changes. It is called with the party, the old flag and the new
        /// flag.
        /// </summary>
        public DCBAction<MovingParty, bool, bool> OnHasActionChanged;

        /// <summary>
        /// The field initializer runs for every constructor, including the copy constructor, before
        /// copied values overwrite it.
        /// </summary>
        public HungerSystem HungerSystem = new HungerSystem();

        /// <summary>
        /// Plain field: changing it raises no callback.
        /// </summary>
        public eMoveBehaviour AlertState;


        #endregion Property
        
        #region Method

        /// <summary>
        /// Returns the fixed text "Party" whatever the party holds, so log output cannot tell two
        /// parties apart by this string.
        /// </summary>
        public override string ToString()
        {
            return "Party";
        }

        /// <summary>
        /// Adds no fields of its own. Only the list is passed to the base, so the base call uses
        /// its own default for goInDeep, whatever the caller passed.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }

        /// <summary>
        /// Forwards both the list and goInDeep unchanged to the base implementation.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~MovingParty()
        {
        }

        #endregion Method

        #region Clone

        /// <summary>
        /// CopyFrom
        /// </summary>
        public void CopyFrom(MovingParty obj)
        {
            // A null source leaves this party untouched. Otherwise every field is overwritten by
            // plain assignment, with no deep copy.
            if (obj == null)
                return;
            // Shallow copy: both parties now point at the same Members list object, so adding or
            // removing a member through either one changes both. Dead is shared the same way.
            Members = obj.Members;
            Dead = obj.Dead;
            Coord = obj.Coord;
            // The inventory, behaviour, base and hunger system are shared references too, not
            // copies. CopyFrom calls no InitCreate, so the shared inventory and hunger system stay
            // bound to whichever party bound them last.
            s_Inventory = obj.s_Inventory;
            Behaviour = obj.Behaviour;
            BaseCoordinate = obj.BaseCoordinate;
            Base = obj.Base;
            IsPlayer = obj.IsPlayer;
            IsDestroyed = obj.IsDestroyed;
            IsOverburdened = obj.IsOverburdened;
            // The ID is copied as well, so after CopyFrom two live parties carry the same ID.
            ID = obj.ID;
            // Assigned through the properties, so this party's own listeners fire with its old
            // values and the source's values.
            MovePointsLeft = obj.MovePointsLeft;
            ActionsPerformed = obj.ActionsPerformed;
            HasAction = obj.HasAction;
            HungerSystem = obj.HungerSystem;
            AlertState = obj.AlertState;
        }

        /// <summary>
        /// CreateFrom
        /// </summary>
        public MovingParty(MovingParty obj)
        {
            // With a null source the constructor returns before any copying. The new party keeps
            // only its field initializers, such as a fresh HungerSystem and HasAction true, and
            // InitCreate is not called for it.
            if (obj == null)
                return;
            // The list is new but holds the same member instances. Removing a member from the
            // clone's list leaves the source's list alone, while changing a member object shows in
            // both parties.
            if (obj.Members != null)
            {
                this.Members = new clList<IPartyMember>();
                for (int i = 0; i < obj.Members.Count; i++)
                    Members.Add(obj.Members[i]);
            }
            else
            {
                this.Members = null;
            }
            // The dead list is handled like Members: a new list with the same entries, or null
            // when the source has none.
            if (obj.Dead != null)
            {
                this.Dead = new clList<IPartyMember>();
                for (int i = 0; i < obj.Dead.Count; i++)
                    Dead.Add(obj.Dead[i]);
            }
            else
            {
                this.Dead = null;
            }
            this.Coord = obj.Coord;
            if (obj.s_Inventory != null)
            {
                // A sub-object registered in ClassCreator.StaticObjects is shared rather than
                // copied, so every clone keeps pointing at the one registered instance.
                if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID))
                {
                    this.s_Inventory = obj.s_Inventory;
                }
                else
                {
                    // An unregistered inventory is rebuilt from the source's through Inventory's
                    // constructor, so the clone does not share it with the source.
                    this.s_Inventory = new Inventory(obj.s_Inventory);
                }
            }
            else
            {
                this.s_Inventory = null;
            }
            if (obj.Behaviour != null)
            {
                // Same static-or-copy rule as the inventory: a registered behaviour is shared, any
                // other is built anew from the source.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Behaviour.Static_ObjectID))
                {
                    this.Behaviour = obj.Behaviour;
                }
                else
                {
                    this.Behaviour = new MoveBehaviour(obj.Behaviour);
                }
            }
            else
            {
                this.Behaviour = null;
            }
            this.BaseCoordinate = obj.BaseCoordinate;
            if (obj.Base != null)
            {
                // A registered base location is shared. Any other base is built anew from the
                // source's, so the clone gets its own Location object.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Base.Static_ObjectID))
                {
                    this.Base = obj.Base;
                }
                else
                {
                    this.Base = new Location(obj.Base);
                }
            }
            else
            {
                this.Base = null;
            }
            this.IsPlayer = obj.IsPlayer;
            this.IsDestroyed = obj.IsDestroyed;
            this.IsOverburdened = obj.IsOverburdened;
            // A clone always gets a fresh ID, unlike CopyFrom.
            this.ID = Uin.NewUIN;
            // The turn fields go through their setters, so listeners attached during construction
            // would see (0, value) for the counters and (true, value) for HasAction.
            this.MovePointsLeft = obj.MovePointsLeft;
            this.ActionsPerformed = obj.ActionsPerformed;
            this.HasAction = obj.HasAction;
            // The field initializer has already created a HungerSystem. This block replaces it
            // with the shared static one, a copy, or null.
            if (obj.HungerSystem != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.HungerSystem.Static_ObjectID))
                {
                    this.HungerSystem = obj.HungerSystem;
                }
                else
                {
                    this.HungerSystem = new HungerSystem(obj.HungerSystem);
                }
            }
            else
            {
                this.HungerSystem = null;
            }
            // Plain enum copy. No callback exists for AlertState.
            this.AlertState = obj.AlertState;
            // Binds the copied inventory and hunger system to this party and subscribes it to
            // commands. A null HungerSystem is replaced here.
            this.InitCreate();
        }

        /// <summary>
        /// Resets the turn and alert state. HungerSystem must be non-null here.
        /// </summary>
        public override void Clear()
        {
            // Each setter below fires its listener, so a subscriber sees MovePointsLeft go from
            // its old value to 0, then ActionsPerformed, then HasAction to false.
            MovePointsLeft = 0;
            ActionsPerformed = 0;
            HasAction = false;
            // The hunger system is cleared in place, not replaced, so any other party sharing this
            // instance, for example through CopyFrom, is cleared too.
            HungerSystem.Clear();
            AlertState = eMoveBehaviour.None;
            // The base state is cleared last, after this class's own fields are reset.
            base.Clear();
        }

        /// <summary>
        /// All three clone entry points run the copy constructor, so each returns a party with a
        /// new ID and its own command subscription.
        /// </summary>
        public MovingParty Clone()
        {
            // Typed entry point, returning the copy as a MovingParty.
            return new MovingParty(this);
        }

        /// <summary>
        /// Untyped entry point for callers that work with plain objects. It builds the same copy as
        /// Clone.
        /// </summary>
        public object CloneObject()
        {
            return new MovingParty(this);
        }

        /// <summary>
        /// Entry point typed as the Party base class. The object returned is still a MovingParty.
        /// </summary>
        public Party CloneParent()
        {
            return new MovingParty(this);
        }
        #endregion Clone

        #region Other
        #endregion //Other

        #region Pack/UnPack

        /// <summary>
        /// The current tick count is used as the id of this pack pass. Objects stamped with the
        /// same id during the pass are written once and referenced after that. The list entry at
        /// index 0 is this party, which UnPackObject treats as the root.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            // Every packed object appends one dictionary here. Object fields in those dictionaries
            // hold "ClassName#n" reference strings instead of nested dictionaries.
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // Each pass takes a fresh tick value, so Pack_ID stamps left from an earlier pass no
            // longer match, and every object is written again in this pass.
            long packID = DateTime.Now.Ticks;

            // Packing this party first places it at index 0, which UnPackObject reads as the root.
            Pack(packList, packID);

            return packList;
        }

        /// <summary>
        /// Returns a reference string "ClassName#n". A registered static object gets its static id
        /// as n. An object already written in this pass gets its list index as n. Otherwise a new
        /// entry is appended. Pack_ID and Pack_Num are set before members and sub-objects are
        /// packed, so a cycle back to this party yields a back reference instead of endless
        /// recursion.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string className = GetType().Name;
            // Static objects are never copied into the list. A reader resolves "ClassName#id"
            // through ClassCreator.StaticObjects, which UnPack does for ids with upper bits set.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return className + "#" + Static_ObjectID;
            }
            // This object already has an entry in the current pass, so only a back reference to
            // its index is returned.
            if (Pack_ID == packID)
            {
                return className + "#" + Pack_Num;
            }
            Dictionary<string, object> item = new Dictionary<string, object>();
            // The dictionary is appended before any field is packed, so this party's index is
            // fixed before nested objects take the following indexes.
            int packNum = Global.AddItem(packList, item);
            Pack_ID = packID;
            Pack_Num = packNum;

            // The index is also stored in the entry itself, and UnPack reads it back into
            // Pack_Num.
            item["Pack_Num"] = packNum;
            if (this.Members != null)
            {
                // The local list shadows the Members property. That is why the loop reads the
                // property through "this.".
                List<object> Members = new List<object>();
                // Every member must implement IPackable, otherwise the cast throws.
                foreach (IPartyMember _val_ in this.Members)
                    Members.Add(((IPackable) _val_).Pack(packList, packID));

                // The key is written only when the list exists. UnPack then leaves Members at the
                // constructor's value when the key is missing, so an empty list and a null list
                // pack differently.
                item["Members"] = Members;
            }

            if (this.Dead != null)
            {
                List<object> Dead = new List<object>();
                foreach (IPartyMember _val_ in this.Dead)
                    Dead.Add(((IPackable) _val_).Pack(packList, packID));

                item["Dead"] = Dead;
            }

            // Coord is packed with no null check, and so is BaseCoordinate below.
            item["Coord"] = this.Coord.Pack(packList, packID);
            // Object-typed fields are written only when non-null, and each stored value is the
            // reference string that the sub-object's Pack returns.
            if (this.s_Inventory != null)
                item["s_Inventory"] = this.s_Inventory.Pack(packList, packID);
            if (this.Behaviour != null)
                item["Behaviour"] = this.Behaviour.Pack(packList, packID);
            item["BaseCoordinate"] = this.BaseCoordinate.Pack(packList, packID);
            if (this.Base != null)
                item["Base"] = this.Base.Pack(packList, packID);
            // IsPlayer and HasAction are always written; other fields are left out at their
            // default. HasAction defaults to true on a new party, so leaving out false would load
            // back as true.
            item["IsPlayer"] = IsPlayer;
            // Left out when false. UnPack then keeps the freshly constructed party's value.
            if (IsDestroyed != false)
                item["IsDestroyed"] = IsDestroyed;
            if (IsOverburdened != false)
                item["IsOverburdened"] = IsOverburdened;
            // The ID is written as a string, and UnPack converts it back with Convert.ToInt64.
            if (ID != 0)
                item["ID"] = ID.ToString();
            // A 0 is left out. UnPack then skips the setter, so OnMovePointsLeftChanged does not
            // fire for that field.
            if (MovePointsLeft != 0)
                item["MovePointsLeft"] = MovePointsLeft;
            if (ActionsPerformed != 0)
                item["ActionsPerformed"] = ActionsPerformed;
            item["HasAction"] = HasAction;
            if (this.HungerSystem != null)
                item["HungerSystem"] = this.HungerSystem.Pack(packList, packID);
            // Enum values other than None are stored as the enum itself. UnPack reads them back by
            // name through Convert.ToString and Enum.TryParse.
            if (AlertState != eMoveBehaviour.None)
                item["AlertState"] = AlertState;

            // For example, the root party packed into an empty list returns "MovingParty#0".
            return className + "#" + packNum;
        }

        /// <summary>
        /// UnPack
        /// </summary>
        public static MovingParty UnPackObject(List<Dictionary<string, object>> packList)
        {
            // A null or empty list, or one whose first entry is null, yields null without creating
            // anything.
            if (packList == null || packList.Count <= 0 || packList[0] == null)
                return null;
            // One cache shared by the whole unpack, keyed by list index. Every nested UnPack call
            // gets the same dictionary, so each entry becomes one object.
            Dictionary<int, object> objList = new Dictionary<int, object>();
            // Index 0 holds the root party that PackObject placed there.
            return ((MovingParty)UnPack(packList, 0, objList));
        }

        /// <summary>
        /// An id with any of its upper 32 bits set is a static object id, looked up in
        /// ClassCreator.StaticObjects; an unregistered one gives null. Smaller ids are pack-list
        /// indexes. Example: 5 reads entry 5, while 1L &lt;&lt; 32 is a static lookup.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                // Static ids are not cached in objList. Each lookup goes straight to the registry.
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
                else
                {
                    return null;
                }
            }
            // Cache first, so an object reached twice or through a cycle is built only once.
            int packNum = (int)id;
            object value = null;
            // A hit returns the instance built earlier in this unpack, including one that is still
            // being filled higher up the call chain.
            if (objList.TryGetValue(packNum, out value))
            {
                return value;
            }
            // An index at or past the end of the list gives null, and nothing is cached for it.
            if (packNum < packList.Count)
            {
                var item = packList[packNum];
                // Fields with no entry keep the values this parameterless constructor gives them.
                var _obj = new MovingParty();
                // Registered before its fields are unpacked, so members that refer back to this
                // party get this instance.
                objList[packNum] = _obj;
                object val;
                // Restores the index this party had in the pack list.
                if (item.TryGetValue("Pack_Num", out val))
                    _obj.Pack_Num = Convert.ToInt32(val);
                if (item.TryGetValue("Members", out val))
                {
                    List<object> Members = (List<object>)val;
                    // The new list is sized to the stored count. Each element is resolved in
                    // stored order, so member order survives the round trip.
                    _obj.Members = new clList<IPartyMember>(Members.Count);
                    foreach (object listitem in Members)
                        _obj.Members.Add((IPartyMember)ClassCreator.UnPack(listitem, packList, objList));
                }

                if (item.TryGetValue("Dead", out val))
                {
                    List<object> Dead = (List<object>)val;
                    _obj.Dead = new clList<IPartyMember>(Dead.Count);
                    foreach (object listitem in Dead)
                        _obj.Dead.Add((IPartyMember)ClassCreator.UnPack(listitem, packList, objList));
                }

                // Coord is replaced only when the entry has it. Pack always writes it.
                if (item.TryGetValue("Coord", out val))
                    _obj.Coord = (HexCoord)ClassCreator.UnPack(val, packList, objList);
                if (item.TryGetValue("s_Inventory", out val))
                    _obj.s_Inventory = (Inventory)ClassCreator.UnPack(val, packList, objList);
                if (item.TryGetValue("Behaviour", out val))
                    _obj.Behaviour = (MoveBehaviour)ClassCreator.UnPack(val, packList, objList);
                if (item.TryGetValue("BaseCoordinate", out val))
                    _obj.BaseCoordinate = (HexCoord)ClassCreator.UnPack(val, packList, objList);
                if (item.TryGetValue("Base", out val))
                    _obj.Base = (Location)ClassCreator.UnPack(val, packList, objList);
                // Convert.ToBoolean accepts the bool that Pack stored. Because Pack always writes
                // IsPlayer, an unpacked party always gets this field from the data.
                if (item.TryGetValue("IsPlayer", out val))
                    _obj.IsPlayer = Convert.ToBoolean(val);
                if (item.TryGetValue("IsDestroyed", out val))
                    _obj.IsDestroyed = Convert.ToBoolean(val);
                if (item.TryGetValue("IsOverburdened", out val))
                    _obj.IsOverburdened = Convert.ToBoolean(val);
                // Pack stored the ID as text. For example "42" becomes 42L here.
                if (item.TryGetValue("ID", out val))
                    _obj.ID = Convert.ToInt64(val);
                // The setter fires OnMovePointsLeftChanged on the new object, reporting the old
                // value and the stored one.
                if (item.TryGetValue("MovePointsLeft", out val))
                    _obj.MovePointsLeft = Convert.ToInt32(val);
                if (item.TryGetValue("ActionsPerformed", out val))
                    _obj.ActionsPerformed = Convert.ToInt32(val);
                // Pack always writes HasAction, so a packed false comes back as false instead of
                // the default true.
                if (item.TryGetValue("HasAction", out val))
                    _obj.HasAction = Convert.ToBoolean(val);
                // When the key is missing, the HungerSystem the constructor created stays in
                // place.
                if (item.TryGetValue("HungerSystem", out val))
                    _obj.HungerSystem = (HungerSystem)ClassCreator.UnPack(val, packList, objList);
                // AlertState is stored by name. If parsing fails, TryParse leaves the enum's zero
                // value.
                if (item.TryGetValue("AlertState", out val))
                {
                    eMoveBehaviour _AlertState = eMoveBehaviour.None;

                    if (item.TryGetValue("AlertState", out val))
                        Enum.TryParse<eMoveBehaviour>(Convert.ToString(val), out _AlertState);
                    _obj.AlertState = _AlertState;
                }

                // The constructor already ran InitCreate; this repeats the binding for the
                // unpacked inventory and hunger system.
                _obj.OnAfterDeserialize();
                // The instance returned is the one already placed in objList, so other references
                // to this index resolve to the same object.
                return _obj;
            }
            // Reached only for an out-of-range index.
            return null;
        }


        /// <summary>
        /// Save to *.bin file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void SerializeToBinFile(string fileName)
        {
            // File.WriteAllBytes creates the file or overwrites an existing one with the
            // uncompressed bytes.
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
        }

        /// <summary>
        /// Save to *.binz file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeBin, compressed with Utils.CompressData before writing.
            // Reading them back needs the matching Zip reader.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// Serialize to bin format
        /// </summary>
        public override byte[] SerializeBin()
        {
            // The writer is disposed when the using block ends, so ToArray must run inside it.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Serialize to bin format
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            // Compresses the finished buffer inside the using block, before the writer is
            // disposed.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Serialize to bin format
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The leading type name is what DeserializeBin(byte[]) reads and discards before
            // reading the fields.
            bw.Write("MovingParty");
            Coord.SerializeBin(bw);
            // Each object field uses one of three layouts: int -1 for null; int -2 and then a long
            // static id; or the object's HashID, then its body the first time that HashID appears
            // in this writer. For example, an inventory shared by two parties in one stream is
            // written in full once, and the second time only as its HashID.
            if (this.s_Inventory == null)
            {
                bw.Write((int)-1);
            }
            else if (this.s_Inventory.Static_ObjectID != 0)
            {
                // A static inventory is written only by id. The reader looks it up in
                // ClassCreator.StaticObjects.
                bw.Write((int)-2);
                bw.Write(this.s_Inventory.Static_ObjectID);
            }
            else
            {
                // The HashID is the back-reference key. The reader uses the same int to find an
                // object it has already read.
                int s_Inventory_hashID = (this.s_Inventory.HashID);
                bw.Write((int)s_Inventory_hashID);
                if (!bw.ContainSavedObject(s_Inventory_hashID))
                {
                    // The id is marked before the body is written, so a reference back to the same
                    // object during its own serialization writes only the id.
                    bw.AddToSaveObject(s_Inventory_hashID);
                    this.s_Inventory.SerializeBin(bw);
                }
            }
            if (this.Behaviour == null)
            {
                bw.Write((int)-1);
            }
            else if (this.Behaviour.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.Behaviour.Static_ObjectID);
            }
            else
            {
                int Behaviour_hashID = (this.Behaviour.HashID);
                bw.Write((int)Behaviour_hashID);
                if (!bw.ContainSavedObject(Behaviour_hashID))
                {
                    bw.AddToSaveObject(Behaviour_hashID);
                    this.Behaviour.SerializeBin(bw);
                }
            }
            // BaseCoordinate is written inline, with no marker, at the same place DeserializeBin
            // reads it.
            BaseCoordinate.SerializeBin(bw);
            if (this.Base == null)
            {
                bw.Write((int)-1);
            }
            else if (this.Base.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.Base.Static_ObjectID);
            }
            else
            {
                int Base_hashID = (this.Base.HashID);
                bw.Write((int)Base_hashID);
                if (!bw.ContainSavedObject(Base_hashID))
                {
                    bw.AddToSaveObject(Base_hashID);
                    this.Base.SerializeBin(bw);
                }
            }
            // These primitives must stay in the same order as the reads in DeserializeBin.
            bw.Write(this.IsPlayer);
            bw.Write(this.IsDestroyed);
            bw.Write(this.IsOverburdened);
            // The ID is written raw with no default skipping. Unlike the pack and record formats,
            // every primitive is present in this layout.
            bw.Write(this.ID);
            bw.Write(this.MovePointsLeft);
            bw.Write(this.ActionsPerformed);
            bw.Write(this.HasAction);
            // The hunger system uses the same three-way reference layout as the inventory.
            if (this.HungerSystem == null)
            {
                bw.Write((int)-1);
            }
            else if (this.HungerSystem.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.HungerSystem.Static_ObjectID);
            }
            else
            {
                int HungerSystem_hashID = (this.HungerSystem.HashID);
                bw.Write((int)HungerSystem_hashID);
                if (!bw.ContainSavedObject(HungerSystem_hashID))
                {
                    bw.AddToSaveObject(HungerSystem_hashID);
                    this.HungerSystem.SerializeBin(bw);
                }
            }
            // Written as the enum's int value, so renumbering eMoveBehaviour changes the meaning
            // of saved data.
            bw.Write((int)AlertState);

        }

        /// <summary>
        /// Save to *.bin file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        /// <summary>
        /// Save to *.binz file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Serialize to bin format
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Serialize to bin format
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Serialize to bin format
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Tagged layout. Each field is written as two identifying values, an int end position
            // and the body, so a reader that does not know a field can jump past it.
            bw.Write("MovingParty");
            // Must equal the number of fields written below, currently 14. The reader loops
            // exactly this many times.
            bw.Write(14);    //Count members
            // The first value is what DeserializeFieldVersionSafe tries first as its ReadField
            // key; the second, built from the field name and type name, is its fallback.
            bw.Write(Utils.GetHash(8294433799060996995L, 3394243165619188936L));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            // Example: the placeholder is at position 100 and the body ends at 117. Then 117 is
            // written at 100, and the writer returns to 117.
            int pos_Coord = bw.Position;
            // This placeholder int is overwritten once the body's length is known, as the example
            // above shows.
            bw.Write(pos_Coord);
            Coord.SerializeBinVersionSafe(bw);
            // The position after the body is saved first, then written into the placeholder, and
            // finally the writer returns to the end so the next field follows it.
            int pos_av_Coord = bw.Position;
            bw.Position = pos_Coord;
            bw.Write((int)pos_av_Coord);
            bw.Position = pos_av_Coord;
            bw.Write(Utils.GetHash(8582664323640739836L, 2818045275950947232L));
            bw.Write(Utils.GetHash("s_Inventory", "Inventory"));
            int pos_s_Inventory = bw.Position;
            bw.Write(pos_s_Inventory);
            // Inside the tagged wrapper the body uses the same -1, -2 or HashID layout as
            // SerializeBin, but nested objects are written with their tagged serializers.
            if (this.s_Inventory == null)
            {
                bw.Write((int)-1);
            }
            else if (this.s_Inventory.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.s_Inventory.Static_ObjectID);
            }
            else
            {
                int s_Inventory_hashID = (this.s_Inventory.HashID);
                bw.Write((int)s_Inventory_hashID);
                if (!bw.ContainSavedObject(s_Inventory_hashID))
                {
                    bw.AddToSaveObject(s_Inventory_hashID);
                    // The nested object writes its own tagged layout. The end position written
                    // after it covers the whole nested body.
                    this.s_Inventory.SerializeBinVersionSafe(bw);
                }
            }
            int pos_av_s_Inventory = bw.Position;
            bw.Position = pos_s_Inventory;
            bw.Write((int)pos_av_s_Inventory);
            bw.Position = pos_av_s_Inventory;
            bw.Write(Utils.GetHash(8307449778234018634L, 4560783796203286785L));
            bw.Write(Utils.GetHash("Behaviour", "MoveBehaviour"));
            int pos_Behaviour = bw.Position;
            bw.Write(pos_Behaviour);
            if (this.Behaviour == null)
            {
                bw.Write((int)-1);
            }
            else if (this.Behaviour.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.Behaviour.Static_ObjectID);
            }
            else
            {
                int Behaviour_hashID = (this.Behaviour.HashID);
                bw.Write((int)Behaviour_hashID);
                if (!bw.ContainSavedObject(Behaviour_hashID))
                {
                    bw.AddToSaveObject(Behaviour_hashID);
                    this.Behaviour.SerializeBinVersionSafe(bw);
                }
            }
            int pos_av_Behaviour = bw.Position;
            bw.Position = pos_Behaviour;
            bw.Write((int)pos_av_Behaviour);
            bw.Position = pos_av_Behaviour;
            bw.Write(Utils.GetHash(5139116748288964791L, 3394243165619188936L));
            bw.Write(Utils.GetHash("BaseCoordinate", "HexCoord"));
            int pos_BaseCoordinate = bw.Position;
            bw.Write(pos_BaseCoordinate);
            // BaseCoordinate uses its tagged serializer, wrapped the same way as Coord.
            BaseCoordinate.SerializeBinVersionSafe(bw);
            int pos_av_BaseCoordinate = bw.Position;
            bw.Position = pos_BaseCoordinate;
            bw.Write((int)pos_av_BaseCoordinate);
            bw.Position = pos_av_BaseCoordinate;
            bw.Write(Utils.GetHash(3683165102926252518L, 5989012621167745089L));
            bw.Write(Utils.GetHash("Base", "Location"));
            int pos_Base = bw.Position;
            bw.Write(pos_Base);
            if (this.Base == null)
            {
                bw.Write((int)-1);
            }
            else if (this.Base.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.Base.Static_ObjectID);
            }
            else
            {
                int Base_hashID = (this.Base.HashID);
                bw.Write((int)Base_hashID);
                if (!bw.ContainSavedObject(Base_hashID))
                {
                    bw.AddToSaveObject(Base_hashID);
                    this.Base.SerializeBinVersionSafe(bw);
                }
            }
            int pos_av_Base = bw.Position;
            bw.Position = pos_Base;
            bw.Write((int)pos_av_Base);
            bw.Position = pos_av_Base;
            // Even a one-byte bool gets the full wrapper of two values and an end position, so a
            // reader can skip it like any other field.
            bw.Write(Utils.GetHash(813463133951226984L, 3L));
            bw.Write(Utils.GetHash("IsPlayer", "bool"));
            int pos_IsPlayer = bw.Position;
            bw.Write(pos_IsPlayer);
            bw.Write(this.IsPlayer);
            int pos_av_IsPlayer = bw.Position;
            bw.Position = pos_IsPlayer;
            bw.Write((int)pos_av_IsPlayer);
            bw.Position = pos_av_IsPlayer;
            bw.Write(Utils.GetHash(3841291312544992505L, 3L));
            bw.Write(Utils.GetHash("IsDestroyed", "bool"));
            int pos_IsDestroyed = bw.Position;
            bw.Write(pos_IsDestroyed);
            bw.Write(this.IsDestroyed);
            int pos_av_IsDestroyed = bw.Position;
            bw.Position = pos_IsDestroyed;
            bw.Write((int)pos_av_IsDestroyed);
            bw.Position = pos_av_IsDestroyed;
            bw.Write(Utils.GetHash(3986957387256146371L, 3L));
            bw.Write(Utils.GetHash("IsOverburdened", "bool"));
            int pos_IsOverburdened = bw.Position;
            bw.Write(pos_IsOverburdened);
            bw.Write(this.IsOverburdened);
            int pos_av_IsOverburdened = bw.Position;
            bw.Position = pos_IsOverburdened;
            bw.Write((int)pos_av_IsOverburdened);
            bw.Position = pos_av_IsOverburdened;
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            int pos_ID = bw.Position;
            bw.Write(pos_ID);
            // The ID is written as a long, with no default skipping in this format.
            bw.Write(this.ID);
            int pos_av_ID = bw.Position;
            bw.Position = pos_ID;
            bw.Write((int)pos_av_ID);
            bw.Position = pos_av_ID;
            bw.Write(Utils.GetHash(1680402682147698970L, 1L));
            bw.Write(Utils.GetHash("MovePointsLeft", "int"));
            int pos_MovePointsLeft = bw.Position;
            bw.Write(pos_MovePointsLeft);
            bw.Write(this.MovePointsLeft);
            int pos_av_MovePointsLeft = bw.Position;
            bw.Position = pos_MovePointsLeft;
            bw.Write((int)pos_av_MovePointsLeft);
            bw.Position = pos_av_MovePointsLeft;
            bw.Write(Utils.GetHash(379811140093529829L, 1L));
            bw.Write(Utils.GetHash("ActionsPerformed", "int"));
            int pos_ActionsPerformed = bw.Position;
            bw.Write(pos_ActionsPerformed);
            bw.Write(this.ActionsPerformed);
            int pos_av_ActionsPerformed = bw.Position;
            bw.Position = pos_ActionsPerformed;
            bw.Write((int)pos_av_ActionsPerformed);
            bw.Position = pos_av_ActionsPerformed;
            bw.Write(Utils.GetHash(4415037352871912088L, 3L));
            bw.Write(Utils.GetHash("HasAction", "bool"));
            int pos_HasAction = bw.Position;
            bw.Write(pos_HasAction);
            bw.Write(this.HasAction);
            int pos_av_HasAction = bw.Position;
            bw.Position = pos_HasAction;
            bw.Write((int)pos_av_HasAction);
            bw.Position = pos_av_HasAction;
            bw.Write(Utils.GetHash(999357991771871608L, 8060980223077920237L));
            bw.Write(Utils.GetHash("HungerSystem", "HungerSystem"));
            int pos_HungerSystem = bw.Position;
            bw.Write(pos_HungerSystem);
            if (this.HungerSystem == null)
            {
                bw.Write((int)-1);
            }
            else if (this.HungerSystem.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.HungerSystem.Static_ObjectID);
            }
            else
            {
                int HungerSystem_hashID = (this.HungerSystem.HashID);
                bw.Write((int)HungerSystem_hashID);
                if (!bw.ContainSavedObject(HungerSystem_hashID))
                {
                    bw.AddToSaveObject(HungerSystem_hashID);
                    this.HungerSystem.SerializeBinVersionSafe(bw);
                }
            }
            int pos_av_HungerSystem = bw.Position;
            bw.Position = pos_HungerSystem;
            bw.Write((int)pos_av_HungerSystem);
            bw.Position = pos_av_HungerSystem;
            bw.Write(Utils.GetHash(8625884833094252262L, 5449369627417568659L));
            bw.Write(Utils.GetHash("AlertState", "eMoveBehaviour"));
            int pos_AlertState = bw.Position;
            bw.Write(pos_AlertState);
            // AlertState is written as its int value inside the wrapper, like the compact format.
            bw.Write((int)AlertState);
            int pos_av_AlertState = bw.Position;
            bw.Position = pos_AlertState;
            bw.Write((int)pos_av_AlertState);
            bw.Position = pos_av_AlertState;

        }


        /// <summary>
        /// Load from *.bin file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is silently ignored and the party stays as it was. Only an existing
            // file is read and decoded.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Load from *.binz file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            // The file is decompressed in full before decoding. A missing file does nothing.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Serialize from bin format
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            // The reader is disposed after DeserializeBin(br) returns.
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the leading type name that SerializeBin wrote. The name is not checked
                // against this class.
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Serialize from bin format
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Serialize from bin format
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // Reads the fields in the order SerializeBin writes them, with the same reference
            // scheme. Fields not in the stream are not touched.
            int count = 0;
            Coord = HexCoord.DeserializeObjectVersionSafe(br);
            // The int read here is either a marker (-1 or -2) or the HashID of an owned object.
            count = br.ReadInt32();
            if (count == -1)
            {
                s_Inventory = null;
            }
            else if (count == -2)
            {
                long id = br.ReadInt64();
                // A static id of 0, or one not registered, leaves the field null.
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                {
                    s_Inventory = (Inventory)ClassCreator.StaticObjects[id];
                }
                else
                {
                    s_Inventory = null;
                }
            }
            else if (br.ContainReadObject(count))
            {
                s_Inventory = (Inventory)br.GetReadObject(count);
            }
            else
            {
                // The next string names the type to create. If ClassCreator.Create returns nothing
                // of the expected type, the field stays null and no body is read.
                s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                if (s_Inventory != null)
                {
                    // The object is registered before its body is read, so references back to this
                    // HashID from inside the body resolve to this instance.
                    br.AddToReadObject(count, s_Inventory);
                    s_Inventory.DeserializeBin(br);
                }
            }
            // The behaviour is read with the same marker rules as the inventory.
            count = br.ReadInt32();
            if (count == -1)
            {
                Behaviour = null;
            }
            else if (count == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                {
                    Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[id];
                }
                else
                {
                    Behaviour = null;
                }
            }
            else if (br.ContainReadObject(count))
            {
                Behaviour = (MoveBehaviour)br.GetReadObject(count);
            }
            else
            {
                Behaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                if (Behaviour != null)
                {
                    br.AddToReadObject(count, Behaviour);
                    Behaviour.DeserializeBin(br);
                }
            }
            BaseCoordinate = HexCoord.DeserializeObjectVersionSafe(br);
            // The base location is read with the same marker rules, and a new Location is
            // registered before its body.
            count = br.ReadInt32();
            if (count == -1)
            {
                Base = null;
            }
            else if (count == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                {
                    Base = (Location)ClassCreator.StaticObjects[id];
                }
                else
                {
                    Base = null;
                }
            }
            else if (br.ContainReadObject(count))
            {
                Base = (Location)br.GetReadObject(count);
            }
            else
            {
                Base = ClassCreator.Create(br.ReadString()) as Location;
                if (Base != null)
                {
                    br.AddToReadObject(count, Base);
                    Base.DeserializeBin(br);
                }
            }
            // These reads must match the write order in SerializeBin exactly. Swapping two of them
            // misreads every byte that follows.
            IsPlayer = br.ReadBool();
            IsDestroyed = br.ReadBool();
            IsOverburdened = br.ReadBool();
            ID = br.ReadInt64();
            // The setters fire their listeners with the party's values from before the load.
            MovePointsLeft = br.ReadInt32();
            ActionsPerformed = br.ReadInt32();
            HasAction = br.ReadBool();
            // The hunger system marker follows the primitives, as in SerializeBin.
            count = br.ReadInt32();
            if (count == -1)
            {
                HungerSystem = null;
            }
            else if (count == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                {
                    HungerSystem = (HungerSystem)ClassCreator.StaticObjects[id];
                }
                else
                {
                    HungerSystem = null;
                }
            }
            else if (br.ContainReadObject(count))
            {
                HungerSystem = (HungerSystem)br.GetReadObject(count);
            }
            else
            {
                HungerSystem = ClassCreator.Create(br.ReadString()) as HungerSystem;
                if (HungerSystem != null)
                {
                    br.AddToReadObject(count, HungerSystem);
                    HungerSystem.DeserializeBin(br);
                }
            }
            // Rebinds owner and subscription after all fields are set.
            AlertState = (eMoveBehaviour)br.ReadInt32();

            // Runs once, after the last field, so the binding sees the final inventory and hunger
            // system.
            OnAfterDeserialize();
        }

        /// <summary>
        /// Serialize from bin format
        /// </summary>

        public static MovingParty DeserializeObject(byte[] data)
        {
            // The reader is disposed after the object is returned. This entry point expects the
            // stream to begin with the fields, not the type name.
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Serialize from bin format
        /// </summary>
        public static MovingParty DeserializeObject(GBufferReader br)
        {
            // Construction runs InitCreate; DeserializeBin then binds again for the loaded
            // objects.
            var obj = new MovingParty();
            // Fields are read into the fresh party. An exception from the reader propagates to the
            // caller, and no object is returned.
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Signature of a per-field reader: it consumes one field body from the stream and stores
        /// it on the party.
        /// </summary>
        private delegate void DReadMovingPartyField(GBufferReader br, MovingParty obj);
        /// <summary>
        /// Maps a field key to its reader. DeserializeFieldVersionSafe reads from this map and
        /// never adds to it.
        /// </summary>
        private static readonly Dictionary<string, DReadMovingPartyField> ReadField = new Dictionary<string, DReadMovingPartyField>();
        /// <summary>
        /// Reads the field count and then each tagged field. Any exception stops the loop, is
        /// recorded with Error.AddError and makes the method return false. Fields read before the
        /// failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Stays true unless an exception is caught.
            bool goodSerialize = true;
            try
            {
                // The stored field count. The loop below reads exactly this many field records,
                // and a count of 0 or less reads none.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                goodSerialize = false;
                // Only the exception message is recorded. The stream position is left wherever the
                // failure happened.
                Error.AddError(e.Message);
            }
            return goodSerialize;
        }

        /// <summary>
        /// Looks the field up by the first hash, then by the second. If neither is known, it jumps
        /// to the stored end position. A known field's reader must consume exactly its body,
        /// because the end position is not used on that path.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The two identifying values are read in the order the writer put them: primary key
            // first, fallback key second.
            var hashName = br.ReadString();
            var hashID = br.ReadString();
            // The end position of this field's body, used only when no reader is found.
            var av_pos = br.ReadInt32();
            if (ReadField.ContainsKey(hashName))
            {
                // The chosen reader gets the stream and this party, and stores the value itself.
                ReadField[hashName](br, this);
            }
            else
            {
                // This message is logged whenever the primary key is unknown, even if the fallback
                // lookup then succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID MovingParty." + hashID + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashID))
                {
                    ReadField[hashID](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName MovingParty." + hashID + " not found. Goto next field.");
                    // Jumping to the stored end skips the body of a field this class has no reader
                    // for.
                    br.Position = av_pos;
                }
            }
            // Runs after every field, not once per object, so the binding and the command
            // subscription are repeated for each field read.
            OnAfterDeserialize();
        }

        /// <summary>
        /// Load from *.binz file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // The whole file is decompressed in memory before the tagged reader runs. A
                // missing file does nothing.
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Load from *.bin file
        /// </summary>
        /// <param name="fileName">String</param>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                // A missing file is ignored. Otherwise the raw bytes go to the tagged reader.
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Serialize from bin format
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            // The bool result of the stream overload is dropped here, so a failure is visible only
            // through Error.
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Serialize from bin format
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses first, then reads. As with the uncompressed overload, the success flag
            // is dropped.
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// "new" hides the base class's static method of the same name, so which one runs depends
        /// on the type named in the call.
        /// </summary>
        public static new MovingParty DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }


        /// <summary>
        /// Serialize from bin format
        /// </summary>
        public static new MovingParty DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Returns the party even when DeserializeBinVersionSafe reported a failure, with
            // whatever fields were read before it.
            var obj = new MovingParty();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Estimates the number of progress steps for Save. There is one step each at the start and
        /// end, one per non-default primitive and one per reference. Nested objects seen for the
        /// first time, keyed by GetHashCode, add their own steps. The conditions must mirror Save
        /// so the progress count matches what is written.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // One step for the object start record.
            pc.MaxValue++;
            // Coord is always counted, as Save always writes it.
            Coord.CalcMaxSize(pc);
            if (this.s_Inventory != null)
            {
                // A static inventory adds a single step, matching the one reference record Save
                // writes.
                if (this.s_Inventory.Inventory_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(this.s_Inventory.GetHashCode()))
                {
                    pc.ObjSet.Add(this.s_Inventory.GetHashCode());
                    this.s_Inventory.CalcMaxSize(pc);
                }
                else
                {
                    // Repeat reference: one step for the hash reference record.
                    pc.IncMax(1);
                }
            }
            if (this.Behaviour != null)
            {
                if (this.Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(this.Behaviour.GetHashCode()))
                {
                    pc.ObjSet.Add(this.Behaviour.GetHashCode());
                    this.Behaviour.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            // BaseCoordinate is counted unconditionally, matching Save.
            BaseCoordinate.CalcMaxSize(pc);
            if (this.Base != null)
            {
                if (this.Base.Location_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(this.Base.GetHashCode()))
                {
                    pc.ObjSet.Add(this.Base.GetHashCode());
                    this.Base.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            // Each primitive counts one step only when it differs from its default, the same
            // condition Save uses before writing it.
            if (IsPlayer != false)
            {
                pc.IncMax(1);
            }
            if (IsDestroyed != false)
            {
                pc.IncMax(1);
            }
            if (IsOverburdened != false)
            {
                pc.IncMax(1);
            }
            if (ID != 0)
            {
                pc.IncMax(1);
            }
            if (MovePointsLeft != 0)
            {
                pc.IncMax(1);
            }
            if (ActionsPerformed != 0)
            {
                pc.IncMax(1);
            }
            if (HasAction != false)
            {
                pc.IncMax(1);
            }
            if (this.HungerSystem != null)
            {
                if (this.HungerSystem.HungerSystem_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(this.HungerSystem.GetHashCode()))
                {
                    pc.ObjSet.Add(this.HungerSystem.GetHashCode());
                    this.HungerSystem.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            // AlertState counts only when non-zero, as Save skips zero.
            if (AlertState != 0)
            {
                pc.IncMax(1);
            }
            // One step for the closing record. For example, with no object fields set, and with
            // only ID and HasAction set, the total is 2 for the two steps above, plus 2, plus
            // whatever the two coordinates add.
            pc.MaxValue++;
        }

        #endregion //Pack/UnPack

        #region file member methods

        // type: Class
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress maximum is computed before writing, so the saver can report progress
            // against it.
            if (prg != null)
                CalcMaxSize(prg);
            byte[] data = null;
            // This saver buffers in memory. The file is written only after the whole object tree
            // has been saved.
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root is saved under its class name and a fixed class id, with its own hash
                // as text, the same way nested objects are saved.
                this.Save(fs, "MovingParty", "2B51FD4BF906F604", ((uint)GetHashCode()).ToString());
                // The bytes are taken before the saver is disposed at the end of the using block.
                data = fs.ToArray();
            }
            // The file is replaced in one write, so a failure during Save leaves any existing file
            // untouched.
            System.IO.File.WriteAllBytes(fileName, data);
        }

        // type: Class
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            // This saver is given the file name and writes to the file itself, instead of
            // returning bytes.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "MovingParty", "2B51FD4BF906F604", ((uint)GetHashCode()).ToString());
            }
        }

        // type: Class
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID writes a bare open record without field type or class id.
            if (objID != "")
            {
                fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "2B51FD4BF906F604", FieldID = objID, KeyValue = key, Hash = objHash});
            }
            else
            {
                fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
            }
            // Coord is written as a full nested object every time, never as a reference, so
            // repeated coordinates are not shared.
            Coord.Save(fs, "Coord", "731BBF982E064383", ((uint)Coord.GetHashCode()).ToString());
            // Nothing is written for a null inventory, so Load keeps whatever inventory the target
            // party already has.
            if (this.s_Inventory != null)
                if (this.s_Inventory.Inventory_ObjectID != 0)
                {
                    // A static object is written as a reference record carrying only its static
                    // id, and Load looks it up in ClassCreator.StaticObjects.
                    fs.Write(new FSItem('P') {Name = "s_Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "771BBFBABD0647FC", StaticID = this.s_Inventory.Inventory_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(this.s_Inventory.GetHashCode()))
                {
                    // Marked before the nested save, so a cycle back to the inventory writes a
                    // hash reference.
                    fs.ObjSet.Add(this.s_Inventory.GetHashCode());
                    this.s_Inventory.Save(fs, "s_Inventory", "771BBFBABD0647FC", ((uint)this.s_Inventory.GetHashCode()).ToString());
                }
                else
                {
                    // A repeat record carries the same uint hash that the full nested save used,
                    // so Load can find the instance it already built.
                    fs.Write(new FSItem('P') {Name = "s_Inventory", Hash = ((uint) this.s_Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "771BBFBABD0647FC"});
                }
            // The behaviour follows the same three cases: static reference, first full save, or
            // hash reference.
            if (this.Behaviour != null)
                if (this.Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') {Name = "Behaviour", ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "7349FD8EFD094B4A", StaticID = this.Behaviour.MoveBehaviour_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(this.Behaviour.GetHashCode()))
                {
                    // Marked before the nested save, like the inventory, so a cycle writes a hash
                    // reference instead of recursing.
                    fs.ObjSet.Add(this.Behaviour.GetHashCode());
                    this.Behaviour.Save(fs, "Behaviour", "7349FD8EFD094B4A", ((uint)this.Behaviour.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') {Name = "Behaviour", Hash = ((uint) this.Behaviour.GetHashCode()).ToString(), ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "7349FD8EFD094B4A"});
                }
            BaseCoordinate.Save(fs, "BaseCoordinate", "4751CF74510638B7", ((uint)BaseCoordinate.GetHashCode()).ToString());
            // The base location uses the same three cases. A null base writes nothing.
            if (this.Base != null)
                if (this.Base.Location_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') {Name = "Base", ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "331D3B259908C9E6", StaticID = this.Base.Location_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(this.Base.GetHashCode()))
                {
                    fs.ObjSet.Add(this.Base.GetHashCode());
                    this.Base.Save(fs, "Base", "331D3B259908C9E6", ((uint)this.Base.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') {Name = "Base", Hash = ((uint) this.Base.GetHashCode()).ToString(), ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "331D3B259908C9E6"});
                }
            // Each primitive is written only when it differs from false or 0. For an omitted
            // field, Load leaves the target's current value.
            if (IsPlayer != false)
            {
                fs.Write(new FSItem('P') {Name = "IsPlayer", FieldType = "Bool", FieldID = "0B4A00691109F468", Value = IsPlayer.ToString()});
            }
            if (IsDestroyed != false)
            {
                fs.Write(new FSItem('P') {Name = "IsDestroyed", FieldType = "Bool", FieldID = "354F0218C309CCF9", Value = IsDestroyed.ToString()});
            }
            if (IsOverburdened != false)
            {
                fs.Write(new FSItem('P') {Name = "IsOverburdened", FieldType = "Bool", FieldID = "3754849EB205A9C3", Value = IsOverburdened.ToString()});
            }
            // The ID is written as decimal text, and Load reads it back with AsLong.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') {Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
            }
            if (MovePointsLeft != 0)
            {
                fs.Write(new FSItem('P') {Name = "MovePointsLeft", FieldType = "Int", FieldID = "1751FD561506F91A", Value = MovePointsLeft.ToString()});
            }
            if (ActionsPerformed != 0)
            {
                fs.Write(new FSItem('P') {Name = "ActionsPerformed", FieldType = "Int", FieldID = "05455C383702CEE5", Value = ActionsPerformed.ToString()});
            }
            if (HasAction != false)
            {
                fs.Write(new FSItem('P') {Name = "HasAction", FieldType = "Bool", FieldID = "3D455D14A002E298", Value = HasAction.ToString()});
            }
            if (this.HungerSystem != null)
                if (this.HungerSystem.HungerSystem_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') {Name = "HungerSystem", ClassID = "6FDE5ACDD2022DED", FieldType = "Class", FieldID = "0DDE6ECC77029978", StaticID = this.HungerSystem.HungerSystem_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(this.HungerSystem.GetHashCode()))
                {
                    fs.ObjSet.Add(this.HungerSystem.GetHashCode());
                    this.HungerSystem.Save(fs, "HungerSystem", "0DDE6ECC77029978", ((uint)this.HungerSystem.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') {Name = "HungerSystem", Hash = ((uint) this.HungerSystem.GetHashCode()).ToString(), ClassID = "6FDE5ACDD2022DED", FieldType = "Class", FieldID = "0DDE6ECC77029978"});
                }
            // AlertState is written by name with its enum class id, and only when non-zero.
            if (AlertState != 0)
            {
                fs.Write(new FSItem('P') {Name = "AlertState", FieldID="77B54C8DC60336E6", FieldType="Enum", ClassID="4BA00CCDDC06E593", Value = AlertState.ToString()});
            }
            // The closing record carries the object's name and field id. Load stops reading this
            // object when it meets an 'E' record.
            fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
        }
        // type: Class
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file is ignored. Otherwise the whole file is read into memory and parsed.
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }

        // type: Class
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                // This loader reads from the named file instead of from a byte array.
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        // type: Class
        public override void Load(FileStringLoader sr)
        {
            // Records are consumed one by one. If the file ends before an 'E' record, the loop
            // exits without calling OnAfterDeserialize.
            while (!sr.EndFile)
            {
                FSItem fsNode = sr.Read();
                // Nested objects consume their own records up to their own 'E', so the first 'E'
                // seen at this level closes this party.
                if (fsNode.Mode == 'E')
                {
                    // The binding runs only on this normal exit path, after every field record has
                    // been read.
                    OnAfterDeserialize();
                    return;
                }
                // Fields are matched by field id, not by name, so a field can be renamed without
                // breaking old files. A record whose id matches no case is read and ignored.
                switch (fsNode.FieldID)
                {
                    case "731BBF982E064383":   // Coord              
                        {
                            // newFSItem starts as the record just read. The skip loop below
                            // advances it through the records that follow.
                            FSItem newFSItem = fsNode;
                            // A record whose type or class id does not match is skipped, together
                            // with its nested records, up to the 'E' record with the same field
                            // id.
                            if ((fsNode.FieldType == "Class" && fsNode.ClassID == "2F1AC62CF80774C8"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "731BBF982E064383") break;
                                // The HexCoord constructor reads the nested coordinate records
                                // from the same loader.
                                Coord = new HexCoord(sr);
                            }
                            else
                            {
                                // The condition reduces to: the record is 'E' and carries this
                                // field id.
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "731BBF982E064383"))
                                {
                                    break;
                                }
                                else
                                {
                                    // Reads and drops records until the 'E' record with this field
                                    // id, or until the file ends.
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "731BBF982E064383")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "771BBFBABD0647FC":   // s_Inventory
                        {
                            FSItem newFSItem = fsNode;
                            // Both the field type and the class id must match before the record is
                            // read as an inventory.
                            if ((fsNode.FieldType == "Class" && fsNode.ClassID == "271BB53F72061BA0"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "771BBFBABD0647FC") break;
                                long staticID = 0;
                                uint hashID = 0;
                                Inventory cls = null;
                                // Resolution order: a registered static id, then an object already
                                // loaded under the same hash, then a new object read from the
                                // following records. A 'P' record that resolves to neither sets
                                // the field to null.
                                if (!string.IsNullOrEmpty(newFSItem.StaticID) && newFSItem.StaticID != "0")
                                {
                                    // A StaticID that does not parse leaves staticID at 0, so the
                                    // lookup falls through to the hash path.
                                    Int64.TryParse(newFSItem.StaticID, out staticID);
                                }
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    cls = (Inventory)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(newFSItem.Hash) && newFSItem.Hash != "0")
                                    {
                                        UInt32.TryParse(newFSItem.Hash, out hashID);
                                    }
                                    // The loader's object table holds instances already built
                                    // under this hash earlier in the same file.
                                    if (hashID != 0 && sr.Exists(hashID))
                                    {
                                        cls = (Inventory)sr.Objects[hashID];
                                    }
                                    else if (newFSItem.Mode != 'P')
                                    {
                                        // An 'O' record with no known hash starts a full nested
                                        // object. The inventory is created here and reads its own
                                        // records.
                                        cls = new Inventory();
                                        // Registered before Load, so nested references to the same
                                        // hash get this instance.
                                        if (hashID != 0) sr.Objects[hashID] = cls;
                                        // The nested Load reads up to and including the
                                        // inventory's 'E' record, so this loop continues with the
                                        // next field of the party.
                                        cls.Load(sr);
                                    }
                                }
                                this.s_Inventory = cls;
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "771BBFBABD0647FC"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "771BBFBABD0647FC")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "7349FD8EFD094B4A":   // Behaviour
                        {
                            FSItem newFSItem = fsNode;
                            // Same resolution as the inventory: static id first, then a known
                            // hash, then a new object read from the following records.
                            if ((fsNode.FieldType == "Class" && fsNode.ClassID == "3F4B28B2D60DF101"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "7349FD8EFD094B4A") break;
                                long staticID = 0;
                                uint hashID = 0;
                                MoveBehaviour cls = null;
                                if (!string.IsNullOrEmpty(newFSItem.StaticID) && newFSItem.StaticID != "0")
                                {
                                    Int64.TryParse(newFSItem.StaticID, out staticID);
                                }
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    cls = (MoveBehaviour)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(newFSItem.Hash) && newFSItem.Hash != "0")
                                    {
                                        UInt32.TryParse(newFSItem.Hash, out hashID);
                                    }
                                    if (hashID != 0 && sr.Exists(hashID))
                                    {
                                        cls = (MoveBehaviour)sr.Objects[hashID];
                                    }
                                    else if (newFSItem.Mode != 'P')
                                    {
                                        // A new behaviour reads its own nested records and is
                                        // registered under its hash first when a hash is present.
                                        cls = new MoveBehaviour();
                                        if (hashID != 0) sr.Objects[hashID] = cls;
                                        cls.Load(sr);
                                    }
                                }
                                this.Behaviour = cls;
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "7349FD8EFD094B4A"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "7349FD8EFD094B4A")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "4751CF74510638B7":   // BaseCoordinate              
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Class" && fsNode.ClassID == "2F1AC62CF80774C8"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "4751CF74510638B7") break;
                                // BaseCoordinate is read the same way as Coord, through the
                                // HexCoord constructor on the loader.
                                BaseCoordinate = new HexCoord(sr);
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "4751CF74510638B7"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "4751CF74510638B7")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "331D3B259908C9E6":   // Base
                        {
                            FSItem newFSItem = fsNode;
                            // The base location is matched by field type and class id, then
                            // resolved like the other object fields.
                            if ((fsNode.FieldType == "Class" && fsNode.ClassID == "531D3F3F7008D841"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "331D3B259908C9E6") break;
                                long staticID = 0;
                                uint hashID = 0;
                                Location cls = null;
                                if (!string.IsNullOrEmpty(newFSItem.StaticID) && newFSItem.StaticID != "0")
                                {
                                    Int64.TryParse(newFSItem.StaticID, out staticID);
                                }
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    cls = (Location)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(newFSItem.Hash) && newFSItem.Hash != "0")
                                    {
                                        UInt32.TryParse(newFSItem.Hash, out hashID);
                                    }
                                    if (hashID != 0 && sr.Exists(hashID))
                                    {
                                        cls = (Location)sr.Objects[hashID];
                                    }
                                    else if (newFSItem.Mode != 'P')
                                    {
                                        // A new Location is registered under its hash before
                                        // loading, so nested references to it get this instance.
                                        cls = new Location();
                                        if (hashID != 0) sr.Objects[hashID] = cls;
                                        cls.Load(sr);
                                    }
                                }
                                this.Base = cls;
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "331D3B259908C9E6"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "331D3B259908C9E6")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "0B4A00691109F468":   // IsPlayer
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Bool"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "0B4A00691109F468") break;
                                // AsBool converts the record's Value text, which Save produced
                                // with bool.ToString.
                                IsPlayer = newFSItem.AsBool();
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "0B4A00691109F468"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "0B4A00691109F468")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "354F0218C309CCF9":   // IsDestroyed
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Bool"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "354F0218C309CCF9") break;
                                // Only the "Bool" field type is accepted. A record with any other
                                // type is skipped.
                                IsDestroyed = newFSItem.AsBool();
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "354F0218C309CCF9"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "354F0218C309CCF9")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "3754849EB205A9C3":   // IsOverburdened
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Bool"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "3754849EB205A9C3") break;
                                IsOverburdened = newFSItem.AsBool();
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "3754849EB205A9C3"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "3754849EB205A9C3")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "31826FA7165422C5":   // ID
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Long"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "31826FA7165422C5") break;
                                // AsLong converts the decimal text written by Save, for example
                                // "42" to 42L.
                                ID = newFSItem.AsLong();
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "31826FA7165422C5"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "31826FA7165422C5")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "1751FD561506F91A":   // MovePointsLeft
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Int"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "1751FD561506F91A") break;
                                // The setter fires OnMovePointsLeftChanged with the party's value
                                // from before the load.
                                MovePointsLeft = newFSItem.AsInt();
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "1751FD561506F91A"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "1751FD561506F91A")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "05455C383702CEE5":   // ActionsPerformed
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Int"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "05455C383702CEE5") break;
                                // Assigned through the property, so OnActionsPerformedChanged
                                // fires.
                                ActionsPerformed = newFSItem.AsInt();
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "05455C383702CEE5"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "05455C383702CEE5")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "3D455D14A002E298":   // HasAction
                        {
                            FSItem newFSItem = fsNode;
                            if ((fsNode.FieldType == "Bool"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "3D455D14A002E298") break;
                                // Saved only when true, so this record is present only for a party
                                // that could act.
                                HasAction = newFSItem.AsBool();
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "3D455D14A002E298"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "3D455D14A002E298")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "0DDE6ECC77029978":   // HungerSystem
                        {
                            FSItem newFSItem = fsNode;
                            // The hunger system resolves like the other object fields. An
                            // unresolvable 'P' record sets it to null.
                            if ((fsNode.FieldType == "Class" && fsNode.ClassID == "6FDE5ACDD2022DED"))
                            {
                                if (newFSItem.Mode == 'E' && newFSItem.FieldID == "0DDE6ECC77029978") break;
                                long staticID = 0;
                                uint hashID = 0;
                                HungerSystem cls = null;
                                if (!string.IsNullOrEmpty(newFSItem.StaticID) && newFSItem.StaticID != "0")
                                {
                                    Int64.TryParse(newFSItem.StaticID, out staticID);
                                }
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    cls = (HungerSystem)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(newFSItem.Hash) && newFSItem.Hash != "0")
                                    {
                                        UInt32.TryParse(newFSItem.Hash, out hashID);
                                    }
                                    if (hashID != 0 && sr.Exists(hashID))
                                    {
                                        cls = (HungerSystem)sr.Objects[hashID];
                                    }
                                    else if (newFSItem.Mode != 'P')
                                    {
                                        // The new hunger system replaces the one the constructor
                                        // created, and it reads its own nested records.
                                        cls = new HungerSystem();
                                        if (hashID != 0) sr.Objects[hashID] = cls;
                                        cls.Load(sr);
                                    }
                                }
                                this.HungerSystem = cls;
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "0DDE6ECC77029978"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "0DDE6ECC77029978")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                    case "77B54C8DC60336E6":   // AlertState              
                        {
                            FSItem newFSItem = fsNode;
                            // The enum is accepted only with the expected field type and class id.
                            // A mismatch skips the record.
                            if ((fsNode.FieldType == "Enum" && fsNode.ClassID == "4BA00CCDDC06E593"))
                            {
                                // An empty or unparseable value sets AlertState to the enum's zero
                                // value.
                                if (newFSItem.Mode != 'E' || newFSItem.FieldID != "77B54C8DC60336E6")
                                {
                                    eMoveBehaviour alertValue = eMoveBehaviour.None;
                                    if (!string.IsNullOrEmpty(newFSItem.Value)) Enum.TryParse(newFSItem.Value, out alertValue);
                                    AlertState = alertValue;
                                }
                            }
                            else
                            {
                                if (newFSItem.Mode == 'E' && (newFSItem.Mode != 'E' || newFSItem.FieldID == "77B54C8DC60336E6"))
                                {
                                    break;
                                }
                                else
                                {
                                    do
                                    {
                                        newFSItem = sr.Read();
                                        if (newFSItem.Mode == 'E' && newFSItem.FieldID == "77B54C8DC60336E6")
                                        {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } 
                        break;

                }
            }
        }

        #endregion file member methods

        #region Mod member methods

        /// <summary>
        /// Load *.xml (Mod) object from string for tag name
        /// </summary>
        /// <param name="data">String</param>
        /// <param name="tag_name">String</param>
        public override void LoadMod(string data)
        {
            // The reader is disposed when the method returns, after RootObject has been freed in
            // the finally block below.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    // The tag name is fixed to "MovingParty". Unlike Deserialize, there is no
                    // parameter for it.
                    ReadItem tagItem = sr.RootObject.ReadObject("MovingParty");
                    try
                    {
                        // A missing tag, or one with no fields, changes nothing.
                        if (tagItem != null && tagItem.Fields != null && tagItem.Fields.Count > 0)
                        {
                            LoadMod(tagItem);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from the nested LoadMod reaches the caller, but only after
                        // the finally block has freed the root.
                        throw e;
                    }
                    finally
                    {
                        // Freeing runs on success and on failure alike.
                        sr.RootObject.Free();
                    }
                    // Returns after one attempt, whether or not a tag was found.
                    return;
                }
            }
        } //LoadMod

        /// <summary>
        /// Load *.xml (Mod) object from ReadItem
        /// </summary>
        /// <param name="sr">ReadItem</param>
        public override void LoadMod(ReadItem sr)
        {
            // An overlay: only tags present in the mod data change the party, and everything else
            // keeps its current value.
            if (sr == null) return;
            // Reused for each object field. It is read fresh from each tag before use.
            long ObjectID = 0;
            ReadItem tagItem = null;
            string value = "";
            // Coord
            if (sr.Exists("Coord"))
            {
                // Coord is patched in place from the nested tag, not replaced.
                Coord.LoadMod(sr.ReadObject("Coord"));
            }
            // s_Inventory
            if (sr.Exists("s_Inventory"))
            {
                tagItem = sr.ReadObject("s_Inventory");
                if (tagItem != null)
                {
                    // A ValueID swaps in a registered object from ClassCreator.AllStaticObjects.
                    // An id of 0, or one not registered, leaves the current inventory in place.
                    if (tagItem.Exists("ValueID"))
                    {
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.s_Inventory = (Inventory)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                    else if (s_Inventory != null)
                    {
                        // Without a ValueID, the existing inventory is patched in place. A null
                        // inventory stays null, and the tag is ignored.
                        s_Inventory.LoadMod(tagItem);
                    }
                }
            }
            // Behaviour
            if (sr.Exists("Behaviour"))
            {
                tagItem = sr.ReadObject("Behaviour");
                if (tagItem != null)
                {
                    // Same rule as the inventory: swap by ValueID, or patch the existing
                    // behaviour.
                    if (tagItem.Exists("ValueID"))
                    {
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.Behaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                    else if (Behaviour != null)
                    {
                        Behaviour.LoadMod(tagItem);
                    }
                }
            }
            // BaseCoordinate
            if (sr.Exists("BaseCoordinate"))
            {
                BaseCoordinate.LoadMod(sr.ReadObject("BaseCoordinate"));
            }
            // Base
            if (sr.Exists("Base"))
            {
                tagItem = sr.ReadObject("Base");
                if (tagItem != null)
                {
                    // The base location is swapped by ValueID, or patched in place when it already
                    // exists.
                    if (tagItem.Exists("ValueID"))
                    {
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.Base = (Location)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                    else if (Base != null)
                    {
                        Base.LoadMod(tagItem);
                    }
                }
            }
            // IsPlayer
            if (sr.Exists("IsPlayer"))
            {
                // Primitive fields are read only when their tag exists, so a mod can change one
                // flag and leave the rest alone.
                IsPlayer = sr.ReadBoolean("IsPlayer");
            }
            // IsDestroyed
            if (sr.Exists("IsDestroyed"))
            {
                IsDestroyed = sr.ReadBoolean("IsDestroyed");
            }
            // IsOverburdened
            if (sr.Exists("IsOverburdened"))
            {
                IsOverburdened = sr.ReadBoolean("IsOverburdened");
            }
            // ID
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            // MovePointsLeft
            if (sr.Exists("MovePointsLeft"))
            {
                // Assigned through the property, so the change listener fires for mod values too.
                MovePointsLeft = sr.ReadInt32("MovePointsLeft");
            }
            // ActionsPerformed
            if (sr.Exists("ActionsPerformed"))
            {
                ActionsPerformed = sr.ReadInt32("ActionsPerformed");
            }
            // HasAction
            if (sr.Exists("HasAction"))
            {
                HasAction = sr.ReadBoolean("HasAction");
            }
            // HungerSystem
            if (sr.Exists("HungerSystem"))
            {
                tagItem = sr.ReadObject("HungerSystem");
                if (tagItem != null)
                {
                    // The hunger system is swapped for a registered one by ValueID, or patched in
                    // place.
                    if (tagItem.Exists("ValueID"))
                    {
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.HungerSystem = (HungerSystem)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                    else if (HungerSystem != null)
                    {
                        HungerSystem.LoadMod(tagItem);
                    }
                }
            }
            // AlertState
            if (sr.Exists("AlertState"))
            {
                eMoveBehaviour parseEnum = eMoveBehaviour.None;
                // The enum is read by name, so the mod text holds names such as the member name of
                // eMoveBehaviour, not numbers.
                value = sr.ReadString("AlertState");
                // An empty value gives None. An unparseable one gives the enum's zero value.
                if (!string.IsNullOrEmpty(value)) Enum.TryParse<eMoveBehaviour>(value, out parseEnum);
                AlertState = parseEnum;
            }
        } //LoadMod

        /// <summary>
        /// InitMod
        /// </summary>
        /// <param name="data">String</param>
        /// <param name="tag_name">String</param>
        public override void InitMod(string data)
        {
            // Same outer handling as LoadMod(string): the fixed tag name, nothing done for an
            // empty tag, and the root freed in finally.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tagItem = sr.RootObject.ReadObject("MovingParty");
                    try
                    {
                        // Runs InitMod only when the tag exists and has fields.
                        if (tagItem != null && tagItem.Fields != null && tagItem.Fields.Count > 0)
                        {
                            InitMod(tagItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                    return;
                }
            }
        } //InitMod

        /// <summary>
        /// InitMod
        /// </summary>
        /// <param name="sr">ReadItem</param>
        public override void InitMod(ReadItem sr)
        {
            // Unlike LoadMod, only the four object fields are touched, and only through ValueID.
            // Coordinates, flags and counters are left alone.
            if (sr == null) return;
            long ObjectID = 0;
            ReadItem tagItem = null;
            // s_Inventory
            if (sr.Exists("s_Inventory"))
            {
                tagItem = sr.ReadObject("s_Inventory");
                if (tagItem != null)
                {
                    if (tagItem.Exists("ValueID"))
                    {
                        // An id of 0, or one not in AllStaticObjects, leaves the current inventory
                        // unchanged.
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.s_Inventory = (Inventory)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                }
            }
            // Behaviour
            if (sr.Exists("Behaviour"))
            {
                tagItem = sr.ReadObject("Behaviour");
                if (tagItem != null)
                {
                    if (tagItem.Exists("ValueID"))
                    {
                        // The behaviour is set only when the ValueID names a registered object.
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.Behaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                }
            }
            // Base
            if (sr.Exists("Base"))
            {
                tagItem = sr.ReadObject("Base");
                if (tagItem != null)
                {
                    if (tagItem.Exists("ValueID"))
                    {
                        // The base location is replaced only by a registered object. There is no
                        // in-place patching here.
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.Base = (Location)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                }
            }
            // HungerSystem
            if (sr.Exists("HungerSystem"))
            {
                tagItem = sr.ReadObject("HungerSystem");
                if (tagItem != null)
                {
                    if (tagItem.Exists("ValueID"))
                    {
                        // The hunger system is replaced only by a registered object with the given
                        // ValueID.
                        ObjectID = tagItem.ReadInt64("ValueID");
                        if (ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ObjectID))
                        {
                            this.HungerSystem = (HungerSystem)ClassCreator.AllStaticObjects[ObjectID];
                        }
                    }
                }
            }
        } //InitMod

        #endregion //Mod member methods

        #region xml member methods

        /// <summary>
        /// Serialize to xml
        /// </summary>
        /// <param name="tag_name">String</param>
        /// <returns>String</returns>
        public override string Serialize(string tag_name)
        {
            // Only an empty string is replaced with the class name. A null tag name is passed on
            // as it is.
            if (tag_name == "")
                tag_name = "MovingParty";
            using (GStringWriter sw = new GStringWriter())
            {
                // The writer builds the XML text, and ToString returns it before the writer is
                // disposed.
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        } //Serialize

        /// <summary>
        /// Serialize to xml
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "MovingParty";
            // A null writer is replaced by a local one, whose output this method does not return.
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // A fixed class id that the static Deserialize compares before it reads any field.
            sw.WriteField("ClassID", 3121554519486821892);
            // Coord is always written as a nested element.
            Coord.Serialize(sw, "Coord");
            if (this.s_Inventory != null)
            {
                if (this.s_Inventory.Inventory_ObjectID != 0)
                {
                    // A static inventory is written only as its id. Deserialize looks it up in
                    // ClassCreator.StaticObjects.
                    sw.WriteField("s_Inventory.ObjectID", (s_Inventory.Inventory_ObjectID));
                }
                else
                {
                    // The hash is written for every non-static inventory, and the body only the
                    // first time that hash appears in this writer.
                    sw.WriteField("s_Inventory.Hash", (this.s_Inventory.GetHashCode()));
                    if (!sw.ObjSet.Contains(this.s_Inventory.GetHashCode()))
                    {
                        this.s_Inventory.Serialize(sw, "s_Inventory");
                        // Added after the nested write, so the ObjSet entry marks the object as
                        // already written for any later reference.
                        sw.ObjSet.Add(this.s_Inventory.GetHashCode());
                    }
                }
            }
            if (this.Behaviour != null)
            {
                if (this.Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    sw.WriteField("Behaviour.ObjectID", (Behaviour.MoveBehaviour_ObjectID));
                }
                else
                {
                    // The behaviour uses the same scheme: its id when static, otherwise its hash
                    // and a one-time body.
                    sw.WriteField("Behaviour.Hash", (this.Behaviour.GetHashCode()));
                    if (!sw.ObjSet.Contains(this.Behaviour.GetHashCode()))
                    {
                        this.Behaviour.Serialize(sw, "Behaviour");
                        sw.ObjSet.Add(this.Behaviour.GetHashCode());
                    }
                }
            }
            BaseCoordinate.Serialize(sw, "BaseCoordinate");
            if (this.Base != null)
            {
                if (this.Base.Location_ObjectID != 0)
                {
                    sw.WriteField("Base.ObjectID", (Base.Location_ObjectID));
                }
                else
                {
                    // The base location writes its hash each time and its nested element once.
                    sw.WriteField("Base.Hash", (this.Base.GetHashCode()));
                    if (!sw.ObjSet.Contains(this.Base.GetHashCode()))
                    {
                        this.Base.Serialize(sw, "Base");
                        sw.ObjSet.Add(this.Base.GetHashCode());
                    }
                }
            }
            // Unlike Pack and Save, XML writes every primitive, including false and 0.
            sw.WriteField("IsPlayer", IsPlayer);
            sw.WriteField("IsDestroyed", IsDestroyed);
            sw.WriteField("IsOverburdened", IsOverburdened);
            sw.WriteField("ID", ID);
            sw.WriteField("MovePointsLeft", MovePointsLeft);
            sw.WriteField("ActionsPerformed", ActionsPerformed);
            sw.WriteField("HasAction", HasAction);
            if (this.HungerSystem != null)
            {
                if (this.HungerSystem.HungerSystem_ObjectID != 0)
                {
                    sw.WriteField("HungerSystem.ObjectID", (HungerSystem.HungerSystem_ObjectID));
                }
                else
                {
                    // The hunger system hash is written as the int from GetHashCode, which
                    // Deserialize reads back with ReadInt32.
                    sw.WriteField("HungerSystem.Hash", (this.HungerSystem.GetHashCode()));
                    if (!sw.ObjSet.Contains(this.HungerSystem.GetHashCode()))
                    {
                        this.HungerSystem.Serialize(sw, "HungerSystem");
                        sw.ObjSet.Add(this.HungerSystem.GetHashCode());
                    }
                }
            }
            // AlertState is written by name, and only when non-zero. Deserialize treats a missing
            // value as None.
            if (AlertState != 0)
            {
                sw.WriteField("AlertState", AlertState.ToString());
            }
            // Closes the element opened with the same tag name.
            sw.WriteEndObject(tag_name);
        } //Serialize

        /// <summary>
        /// Deserialize from xml
        /// </summary>
        /// <param name="data">String</param>
        /// <param name="tag_name">String</param>
        /// <param name="isStatic">Boolean</param>
        /// <returns>MovingParty</returns>
        public static MovingParty Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // An empty tag name defaults to the class name, the same default Serialize uses.
            if (tag_name == "")
                tag_name = "MovingParty";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem tagItem = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // A missing tag, or one with no fields, falls through to the null return
                        // below.
                        if (tagItem != null && tagItem.Fields != null && tagItem.Fields.Count > 0)
                        {
                            MovingParty obj = new MovingParty();
                            // When the stored class id does not match, a default-constructed party
                            // is returned instead of null, with none of its fields read.
                            if (tagItem.ReadInt64("ClassID") == 3121554519486821892)
                            {
                                // isStatic is passed down, so the party and its nested objects may
                                // record their static ids.
                                obj.Deserialize(tagItem, isStatic);
                            }
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception reaches the caller after the finally block has freed the
                        // root.
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                    // Reached when the tag is missing or empty.
                    return null;
                }
            }
            // Reached when the data has no root object.
            return null;
        } //Deserialize

        /// <summary>
        /// Deserialize from xml
        /// </summary>
        /// <param name="sr">ReadItem</param>
        /// <param name="isStatic">Boolean</param>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Every field is reset first, so tags absent from the XML leave defaults. Members and
            // Dead become empty lists, and behaviour and base become null.
            Members = new clList<IPartyMember>();
            Dead = new clList<IPartyMember>();
            Coord = new HexCoord();
            s_Inventory = new Inventory();
            Behaviour = null;
            BaseCoordinate = new HexCoord();
            Base = null;
            HungerSystem = new HungerSystem();
            if (sr != null)
            {
                int hashID = 0;
                long staticID = 0;
                string value = "";
                // The static id is recorded only when isStatic is true. An id already in
                // AllStaticObjects keeps its first owner.
                if (sr.Exists("StaticObjectID") & isStatic)       // Save Object ID
                {
                    MovingParty_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (MovingParty_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MovingParty_ObjectID))
                        ClassCreator.AllStaticObjects[MovingParty_ObjectID] = this;
                }
                // Coord
                if (sr.Exists("Coord"))
                {
                    // The coordinate is rebuilt from its nested element, replacing the default set
                    // above.
                    Coord = new HexCoord(sr.ReadObject("Coord"), false);
                }
                // s_Inventory
                if (sr.Exists("s_Inventory.ObjectID"))
                {
                    staticID = sr.ReadInt64("s_Inventory.ObjectID");
                    // An unknown static id keeps the fresh Inventory created by the reset.
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    {
                        s_Inventory = (Inventory)ClassCreator.StaticObjects[staticID];
                    }
                }
                else if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
                {
                    // The inventory is taken from the objects this reader already registered under
                    // the hash; if none, a new one is read from the nested element.
                    hashID = sr.ReadInt32("s_Inventory.Hash");
                    if (hashID != 0 && sr.StringReader.Exists(hashID))
                    {
                        s_Inventory = (Inventory)sr.StringReader.Objects[hashID];
                    }
                    else
                    {
                        s_Inventory = new Inventory();
                        ReadItem tagItem = sr.ReadObject("s_Inventory");
                        s_Inventory.Deserialize(tagItem, isStatic);
                        // Registered after the nested Deserialize, so a reference back to this
                        // hash from inside the nested object does not find it yet.
                        if (hashID != 0) sr.StringReader.Objects[hashID] = s_Inventory;
                    }
                }
                // Behaviour
                if (sr.Exists("Behaviour.ObjectID"))
                {
                    staticID = sr.ReadInt64("Behaviour.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    {
                        Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[staticID];
                    }
                }
                else if (sr.Exists("Behaviour") || sr.Exists("Behaviour.Hash"))
                {
                    // The behaviour resolves like the inventory: a known hash reuses the instance,
                    // otherwise a new one is read.
                    hashID = sr.ReadInt32("Behaviour.Hash");
                    if (hashID != 0 && sr.StringReader.Exists(hashID))
                    {
                        Behaviour = (MoveBehaviour)sr.StringReader.Objects[hashID];
                    }
                    else
                    {
                        Behaviour = new MoveBehaviour();
                        ReadItem tagItem = sr.ReadObject("Behaviour");
                        Behaviour.Deserialize(tagItem, isStatic);
                        if (hashID != 0) sr.StringReader.Objects[hashID] = Behaviour;
                    }
                }
                // BaseCoordinate
                if (sr.Exists("BaseCoordinate"))
                {
                    BaseCoordinate = new HexCoord(sr.ReadObject("BaseCoordinate"), false);
                }
                // Base
                if (sr.Exists("Base.ObjectID"))
                {
                    // A registered base location is taken by static id. An unknown id leaves Base
                    // null from the reset.
                    staticID = sr.ReadInt64("Base.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    {
                        Base = (Location)ClassCreator.StaticObjects[staticID];
                    }
                }
                else if (sr.Exists("Base") || sr.Exists("Base.Hash"))
                {
                    hashID = sr.ReadInt32("Base.Hash");
                    if (hashID != 0 && sr.StringReader.Exists(hashID))
                    {
                        Base = (Location)sr.StringReader.Objects[hashID];
                    }
                    else
                    {
                        Base = new Location();
                        ReadItem tagItem = sr.ReadObject("Base");
                        Base.Deserialize(tagItem, isStatic);
                        if (hashID != 0) sr.StringReader.Objects[hashID] = Base;
                    }
                }
                // These primitives are read whether or not their tags exist, matching Serialize,
                // which always writes them.
                IsPlayer = sr.ReadBoolean("IsPlayer");
                IsDestroyed = sr.ReadBoolean("IsDestroyed");
                IsOverburdened = sr.ReadBoolean("IsOverburdened");
                ID = sr.ReadInt64("ID");
                MovePointsLeft = sr.ReadInt32("MovePointsLeft");
                ActionsPerformed = sr.ReadInt32("ActionsPerformed");
                // The setters raise the change callbacks with the values held before the reset.
                HasAction = sr.ReadBoolean("HasAction");
                // HungerSystem
                if (sr.Exists("HungerSystem.ObjectID"))
                {
                    // The hunger system follows the same static-id, known-hash or new-object
                    // order.
                    staticID = sr.ReadInt64("HungerSystem.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    {
                        HungerSystem = (HungerSystem)ClassCreator.StaticObjects[staticID];
                    }
                }
                else if (sr.Exists("HungerSystem") || sr.Exists("HungerSystem.Hash"))
                {
                    hashID = sr.ReadInt32("HungerSystem.Hash");
                    if (hashID != 0 && sr.StringReader.Exists(hashID))
                    {
                        HungerSystem = (HungerSystem)sr.StringReader.Objects[hashID];
                    }
                    else
                    {
                        HungerSystem = new HungerSystem();
                        ReadItem tagItem = sr.ReadObject("HungerSystem");
                        HungerSystem.Deserialize(tagItem, isStatic);
                        if (hashID != 0) sr.StringReader.Objects[hashID] = HungerSystem;
                    }
                }
                // AlertState
                eMoveBehaviour parseEnum = eMoveBehaviour.None;
                // A missing or empty value leaves parseEnum at None.
                value = sr.ReadString("AlertState");
                if (!string.IsNullOrEmpty(value)) Enum.TryParse<eMoveBehaviour>(value, out parseEnum);
                AlertState = parseEnum;
            }
            // Runs even when sr is null, binding the freshly reset sub-objects to this party.
            OnAfterDeserialize();
        } //Deserialize

        #endregion //xml member methods
    }
}
