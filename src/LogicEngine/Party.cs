using System;
using System.Collections.Generic;


namespace LogicEngine
{

    public class Party : BaseObject, IHaveInventory, ICanMove, IHasCoord, IPackable, IClonable
    {
        /// <summary>
        /// Raised by DestroyParty with this party each time it runs, including repeat calls on a
        /// party that is already destroyed.
        /// </summary>
        public System.Action<Party> Destroyed;
        /// <summary>
        /// Static hook shared by all parties. The parameterless constructor invokes it before
        /// InitCreate, so a handler sees the party before its inventory owner is set. The copy
        /// constructor calls base() directly and does not invoke it.
        /// </summary>
        public static System.Action<Party> OnObjectCreated;

        /// <summary>
        /// Pack_ID holds the id of the last pack pass that wrote this party, and Pack_Num holds its
        /// index in that pass's list. Pack compares Pack_ID with the current pass id and emits a
        /// back-reference instead of writing the party a second time.
        /// </summary>
        public int Pack_Num = 0;
        public long Pack_ID = 0;
        /// <summary>
        /// Nonzero only after Deserialize ran with isStatic and the node carried a StaticObjectID.
        /// It is exposed as Static_ObjectID, and Pack turns a nonzero id found in the registry into
        /// a reference instead of writing fields.
        /// </summary>
        public long Party_ObjectID = 0;

        /// <summary>
        /// Field readers for the version-tolerant binary format, filled once by the static
        /// constructor. Each field is registered under two keys: the hash of its name and type
        /// strings, and the hash of a pair of constants. DeserializeFieldVersionSafe tries the
        /// second form first, because the writer emits it first, and uses the name-based form as
        /// the fallback.
        /// </summary>
        static Dictionary<String, DReadPartyField> ReadField = new Dictionary<string, Party.DReadPartyField>();
        /// <summary>
        /// Reader signature: consumes exactly one field's value from the stream and stores it on
        /// the given party.
        /// </summary>
        private delegate void DReadPartyField(GBufferReader br, Party obj);

        /// <summary>
        /// Interface-facing view of s_Inventory. Setting it does not update the inventory's Owner;
        /// only SetInventoryOwner does that.
        /// </summary>
        public Inventory Inventory { get => s_Inventory; set => s_Inventory = value; }

        /// <summary>
        /// External hook that performs the actual movement. MoveTo hands it the arrival callback,
        /// and the hook is expected to call that callback when movement ends.
        /// </summary>
        public System.Action<System.Action> OnMove { get; set; }

        /// <summary>
        /// Same storage as the public Coord field and GetCoord.
        /// </summary>
        public HexCoord Coordinate { get => Coord; set => Coord = value; }

        /// <summary>
        /// Returns the Behaviour field, which is null when none was set or when a load resolved it
        /// to null.
        /// </summary>
        public virtual MoveBehaviour GetMoveBehaviour() => Behaviour;




        /// <summary>
        /// Base value 15; subclasses override it to return their own value.
        /// </summary>
        public virtual int MoveChance => 15;

        /// <summary>
        /// Builds a new empty list on every call, so a caller that adds to the result changes
        /// nothing shared.
        /// </summary>
        public virtual List<clBiomeType> Biomes => new List<clBiomeType>();

        /// <summary>
        /// Requires a non-null inventory: with s_Inventory null the assignment throws
        /// NullReferenceException. InitCreate and OnAfterDeserialize both call it, after
        /// construction and after the load paths that call OnAfterDeserialize.
        /// </summary>
        public void SetInventoryOwner()
        {
            Inventory.Owner = this;
        }

        // Party is supposed to implement "ICanMove", but we don't need much to implement that for now
        public virtual bool CanMoveTo(HexCoord coord)
        {
            // Movement is allowed only onto a coordinate for which MapUtils.CoordData returns
            // data, and only while the party is not overburdened. The map lookup runs first, so an
            // off-map coordinate returns false whatever the flag holds.
            return (MapUtils.CoordData(coord) != null && !this.IsOverburdened);
        }

        /// <summary>
        /// The hook receives only the arrival callback, not the target. With no hook installed,
        /// OnArrive runs synchronously before MoveTo returns, so callers must not expect it to run
        /// later.
        /// </summary>
        public virtual void MoveTo(HexCoord target, System.Action OnArrive)
        {
            if (OnMove != null)
                OnMove(OnArrive);
            else
                OnArrive();
        }

        /// <summary>
        /// A base party can always move; subclasses override this to add conditions.
        /// </summary>
        public virtual bool CanMove()
        {
            return true;
        }

        /// USE: AddMember(SM.Player.Crew[3]);
        public void AddMember(IPartyMember member)
        {
            // The member is appended before it is detached from its old party. When that old party
            // is this same party, RemoveMember removes the first of the two entries, so re-adding
            // a member already here just moves it to the end of the list. When the old party is
            // another one and this removal empties it, RemoveMember destroys it. The
            // back-reference is set last because RemoveMember clears it.
            this.Members.Add(member);
            if (member.Party != null)
                member.Party.RemoveMember(member);
            member.Party = this;

            // A destroyed party comes back here only when the arriving member is a Character that
            // is not dead. Members of any other kind join without reviving it.
            if (this.IsDestroyed)
            {
                // if member is alive and party is destroyed...
                Character character = member as Character;
                if (character != null && !character.IsDead)
                    ReviveParty();
            }
        }

        /// USE: RemoveAnyMember(SM.Player.Crew[3]);
        public void RemoveAnyMember()
        {
            // Takes the first member in list order. With no members it does nothing, so it never
            // calls DestroyParty on an empty party.
            if (this.Members.Count > 0)
                RemoveMember(this.Members[0]);
        }

        /// USE: RemoveMember(SM.Player.Crew[3]);
        public void RemoveMember(IPartyMember member)
        {
            // Contains followed by Remove removes only the first matching entry, so a duplicate
            // entry would stay in the list.
            if (this.Members.Contains(member))
                this.Members.Remove(member);
            // Cleared even when the member was not listed here; AddMember relies on this before it
            // sets the new party. Destruction is tested on every call, so removing from an already
            // empty party calls DestroyParty and raises Destroyed again.
            member.Party = null;

            // if no units in party, destroy it...
            if (this.Members.Count == 0)
                DestroyParty();
        }

        /// USE: KillMember(SM.Player.Crew[3]);
        public virtual void KillMember(IPartyMember member)
        {
            // The member is added to Dead even if it was not in Members, and its Party
            // back-reference keeps pointing at this party, unlike RemoveMember. When the last
            // living member dies the party is destroyed; an override that skips the base call also
            // skips that step.
            if (this.Members.Contains(member))
                this.Members.Remove(member);
            this.Dead.Add(member);

            // if no units in party, destroy it..
            if (this.Members.Count == 0)
                DestroyParty();
        }

        /// <summary>
        /// Appends to Members even if the member was never in Dead, and does not set the member's
        /// Party back-reference. A destroyed party is revived without any check on the member,
        /// unlike AddMember, which requires a living Character.
        /// </summary>
        public void ReviveMember(IPartyMember member)
        {
            if (this.Dead.Contains(member))
                this.Dead.Remove(member);
            this.Members.Add(member);

            if (this.IsDestroyed)
                ReviveParty();
        }

        /// <summary>
        /// The flag is set first, so OnIsDestroyedChanged handlers run and then Destroyed handlers
        /// run, both seeing IsDestroyed as true. Nothing here removes the party from any map list.
        /// </summary>
        public virtual void DestroyParty()
        {
            this.IsDestroyed = true;

            if (Destroyed != null)
                Destroyed(this);
        }

        /// <summary>
        /// Clearing the flag raises OnIsDestroyedChanged. Only non-player parties are added to
        /// SM.Game.Map.AIParties, and that add happens on every revive with no check for an
        /// existing entry.
        /// </summary>
        public virtual void ReviveParty()
        {
            this.IsDestroyed = false;
            if (!this.IsPlayer)
                SM.Game.Map.AIParties.Add(this);
        }

        /// <summary>
        /// Records the starting point twice: Coord is the current position, while BaseCoordinate
        /// keeps the formation point, and no movement code in this class changes BaseCoordinate.
        /// </summary>
        public virtual void FormParty(HexCoord coord)
        {

            this.Coord = coord;
            this.BaseCoordinate = this.Coord;
        }

        /// <summary>
        /// Empty per-turn hook for subclasses.
        /// </summary>
        public virtual void NewTurn()
        {
        }

        public HexCoord GetCoord()
        {
            return Coord;
        }

        public void MergeParty(Party party)
        {
            // Walks the source list from the end because each AddMember removes the member from
            // the source and shrinks it. With source members A, B and C, the loop takes C, then B,
            // then A, so they are appended here in reverse order. Once A leaves, the source is
            // empty and its RemoveMember destroys it.
            for (int i = party.Members.Count - 1; i >= 0; i--)
            {
                IPartyMember member = party.Members[i];
                this.AddMember(member);
            }

        }

        /// Check season at each turn and kill party members if can't life at this season
        public void CheckSeason(Season season)
        {
            // Iterates backwards because KillMember removes entries during the loop. Only members
            // that are Creature instances are checked. A creature dies when its type's DeathSeason
            // collection contains the given season, and the last death destroys the party.
            for (int i = this.Members.Count - 1; i >= 0; i--)
            {
                IPartyMember member = this.Members[i];
                Creature creature = member as Creature;
                if (creature != null)
                {
                    if (creature.Type.DeathSeason.Contains(season))
                        KillMember(member);
                }

            }
        }



        /// <summary>
        /// Shared tail of both constructors: links the inventory back to this party.
        /// </summary>
        void InitCreate()
        {
            SetInventoryOwner();
        }

        /// <summary>
        /// Called at the end of UnPack, DeserializeBin and Deserialize, and after every field in
        /// the version-safe reader, to restore the inventory's owner link after s_Inventory may
        /// have been replaced.
        /// </summary>
        void OnAfterDeserialize()
        {
            SetInventoryOwner();
        }


        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID { get => Party_ObjectID; }

        /// Generator methods >>>


        static Party()
        {
            // The chained assignment stores one delegate under both keys. Each reader must consume
            // exactly the bytes that SerializeBinVersionSafe wrote for that field, or every
            // following field block is misread.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) =>{
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(8294433799060996995L, 3394243165619188936L)] = (br, obj) =>{
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            };
            // Reference decoding shared by the object fields. -1 means null and -2 means a static
            // object id follows. Any other value is the object's hash: a hash already seen during
            // this read returns the same instance, so shared objects stay shared; otherwise a
            // class name and the full body follow.
            ReadField[Utils.GetHash("s_Inventory", "Inventory")] = ReadField[Utils.GetHash(8582664323640739836L, 2818045275950947232L)] = (br, obj) =>{
                int hashInventory = 0;
                hashInventory = br.ReadInt32();
                if (hashInventory == -1)
                {
                    obj.s_Inventory = null;
                }else
                if (hashInventory == -2)
                {
                    long inventoryID = br.ReadInt64();
                    // An id of 0, or one missing from ClassCreator.StaticObjects, clears the field
                    // instead of failing, so data that points at a static object no longer
                    // registered loads with the field null.
                    if (inventoryID != 0 && ClassCreator.StaticObjects.ContainsKey(inventoryID))
                    {
                        obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[inventoryID];
                    }else
                    {
                        obj.s_Inventory = null; // Static object not found, lets clear field...
                    }

                }else
                if (br.ContainReadObject(hashInventory))
                {
                    obj.s_Inventory = (Inventory)br.GetReadObject(hashInventory);
                }else
                {
                    // A class name that does not produce an Inventory leaves the field null, and
                    // no body is read for it here.
                    obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                    if (obj.s_Inventory != null)
                    {
                        // Registering before the body is read lets a nested field that points back
                        // at this inventory resolve to the same instance instead of creating a
                        // second one.
                        br.AddToReadObject(hashInventory, obj.s_Inventory);
                        obj.s_Inventory.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same encoding as the inventory reader, typed to MoveBehaviour.
            ReadField[Utils.GetHash("Behaviour", "MoveBehaviour")] = ReadField[Utils.GetHash(8307449778234018634L, 4560783796203286785L)] = (br, obj) =>{
                int hashBehaviour = 0;
                hashBehaviour = br.ReadInt32();
                if (hashBehaviour == -1)
                {
                    obj.Behaviour = null;
                }else
                if (hashBehaviour == -2)
                {
                    long behaviourID = br.ReadInt64();
                    if (behaviourID != 0 && ClassCreator.StaticObjects.ContainsKey(behaviourID))
                    {
                        obj.Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[behaviourID];
                    }else
                    {
                        obj.Behaviour = null; // Static object not found, lets clear field...
                    }

                }else
                if (br.ContainReadObject(hashBehaviour))
                {
                    obj.Behaviour = (MoveBehaviour)br.GetReadObject(hashBehaviour);
                }else
                {
                    obj.Behaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                    if (obj.Behaviour != null)
                    {
                        br.AddToReadObject(hashBehaviour, obj.Behaviour);
                        obj.Behaviour.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // BaseCoordinate is stored inline like Coord and has no reference encoding.
            ReadField[Utils.GetHash("BaseCoordinate", "HexCoord")] = ReadField[Utils.GetHash(5139116748288964791L, 3394243165619188936L)] = (br, obj) =>{
                obj.BaseCoordinate = HexCoord.DeserializeObjectVersionSafe(br);
            };
            // Same encoding as the inventory reader, typed to Location.
            ReadField[Utils.GetHash("Base", "Location")] = ReadField[Utils.GetHash(3683165102926252518L, 5989012621167745089L)] = (br, obj) =>{
                int hashBase = 0;
                hashBase = br.ReadInt32();
                if (hashBase == -1)
                {
                    obj.Base = null;
                }else
                if (hashBase == -2)
                {
                    long baseID = br.ReadInt64();
                    if (baseID != 0 && ClassCreator.StaticObjects.ContainsKey(baseID))
                    {
                        obj.Base = (Location)ClassCreator.StaticObjects[baseID];
                    }else
                    {
                        obj.Base = null; // Static object not found, lets clear field...
                    }

                }else
                if (br.ContainReadObject(hashBase))
                {
                    obj.Base = (Location)br.GetReadObject(hashBase);
                }else
                {
                    obj.Base = ClassCreator.Create(br.ReadString()) as Location;
                    if (obj.Base != null)
                    {
                        br.AddToReadObject(hashBase, obj.Base);
                        obj.Base.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Each flag reader consumes one bool. IsDestroyed and IsOverburdened are set through
            // their properties, so their change callbacks fire while loading.
            ReadField[Utils.GetHash("IsPlayer", "bool")] = ReadField[Utils.GetHash(813463133951226984L, 3L)] = (br, obj) =>{
                obj.IsPlayer = br.ReadBool();
            };
            ReadField[Utils.GetHash("IsDestroyed", "bool")] = ReadField[Utils.GetHash(3841291312544992505L, 3L)] = (br, obj) =>{
                obj.IsDestroyed = br.ReadBool();
            };
            ReadField[Utils.GetHash("IsOverburdened", "bool")] = ReadField[Utils.GetHash(3986957387256146371L, 3L)] = (br, obj) =>{
                obj.IsOverburdened = br.ReadBool();
            };
        }

        #region "External field access"
        /// <summary>
        /// The change callback runs on every assignment, even when the value stays the same, and
        /// receives the old and new values; a handler that cares only about real transitions must
        /// compare them. Loads, Clear, CopyFrom and the copy constructor all assign this property
        /// and so raise the callback.
        /// </summary>
        public bool IsDestroyed
        {
            get => f_IsDestroyed;
            set {
                bool oldValue = f_IsDestroyed;
                f_IsDestroyed = value;
                if (OnIsDestroyedChanged != null)
                {
                    OnIsDestroyedChanged(this, oldValue, value);
                }
            }
        }

        /// <summary>
        /// Same pattern as IsDestroyed, with OnIsOverburdenedChanged. CanMoveTo reads this flag.
        /// </summary>
        public bool IsOverburdened
        {
            get => f_IsOverburdened;
            set {
                bool oldValue = f_IsOverburdened;
                f_IsOverburdened = value;
                if (OnIsOverburdenedChanged != null)
                {
                    OnIsOverburdenedChanged(this, oldValue, value);
                }
            }
        }

        #endregion

        #region "External field declaration"
        public DCBAction<Party, bool, bool> OnIsDestroyedChanged;
        #endregion

        private bool f_IsDestroyed = false;
        /// <summary>
        /// Current position, also reached through Coordinate and GetCoord.
        /// </summary>
        public HexCoord Coord;
        private bool f_IsOverburdened = false;
        public MoveBehaviour Behaviour;
        /// <summary>
        /// Living members in join order. The membership methods keep this list in step with
        /// IsDestroyed.
        /// </summary>
        public clList<IPartyMember> Members = new clList<IPartyMember>();
        /// <summary>
        /// Members recorded by KillMember; ReviveMember moves them back to Members.
        /// </summary>
        public clList<IPartyMember> Dead = new clList<IPartyMember>();
        public HexCoord BaseCoordinate;
        public Location Base;
        /// <summary>
        /// Created together with the party so that InitCreate has an inventory to link. Loaders may
        /// replace it with a shared instance, a static instance or null.
        /// </summary>
        public Inventory s_Inventory = new Inventory();
        /// <summary>
        /// Defaults to true, while Clear sets it to false. ReviveParty adds the party to the AI
        /// list only when this is false.
        /// </summary>
        public bool IsPlayer = true;
        public DCBAction<Party, bool, bool> OnIsOverburdenedChanged;

        #region "Creator & Destructor"
        /// <summary>
        /// Field initializers have already built the lists and the inventory when OnObjectCreated
        /// fires, but the inventory owner is not yet set at that point.
        /// </summary>
        public Party() : base()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }

            InitCreate();
        }

        /// <summary>
        /// Always passes false for goInDeep to the base, whatever the caller asked for, and adds no
        /// Party fields of its own.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // calling parent method
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Forwards goInDeep unchanged and adds nothing of its own.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // calling parent method
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~Party()
        {

        }

        #endregion "Creator & Destructor"

        #region "Copy methods"
        /// <summary>
        /// Assigns every field from the source, including its ID, so both parties then carry the
        /// same ID. The lists and child objects are assigned directly, without the per-element
        /// copying the copy constructor does. A null source leaves this party unchanged. The flag
        /// assignments go through their setters and raise the change callbacks.
        /// </summary>
        public void CopyFrom(Party obj)
        {
            if (obj is null)
                return;
            this.ID = obj.ID;
            this.Members = obj.Members;
            this.Dead = obj.Dead;
            this.Coord = obj.Coord;
            this.s_Inventory = obj.s_Inventory;
            this.Behaviour = obj.Behaviour;
            this.BaseCoordinate = obj.BaseCoordinate;
            this.Base = obj.Base;
            this.IsPlayer = obj.IsPlayer;
            this.IsDestroyed = obj.IsDestroyed;
            this.IsOverburdened = obj.IsOverburdened;
        }

        /// <summary>
        /// Builds a clone with a fresh ID from Uin.NewUIN. The member and dead lists are new lists
        /// holding the same member instances, and the members' Party back-references still point at
        /// the source party. Children registered in ClassCreator.StaticObjects are shared, others
        /// are copied through their own copy constructors, and null stays null.
        /// </summary>
        public Party(Party obj) : base()
        {
            // With a null source the constructor returns here with only the field-initialized
            // defaults, skipping InitCreate, so the inventory has no owner set.
            if (obj is null)
                return;
            this.ID = Uin.NewUIN;
            if (obj.Members != null)
            {
                this.Members = new clList<IPartyMember>();
                for (int i = 0; i < obj.Members.Count; i++)
                {
                    this.Members.Add(obj.Members[i]);
                }
            }else
            {
                this.Members = null;
            }
            if (obj.Dead != null)
            {
                this.Dead = new clList<IPartyMember>();
                for (int i = 0; i < obj.Dead.Count; i++)
                {
                    this.Dead.Add(obj.Dead[i]);
                }
            }else
            {
                this.Dead = null;
            }
            this.Coord = obj.Coord;
            if (obj.s_Inventory != null)
            {
                // Sharing versus copying depends only on whether the child's Static_ObjectID is a
                // key in the static registry.
                if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID))
                {
                    this.s_Inventory = obj.s_Inventory;
                }else
                {
                    this.s_Inventory = new Inventory(obj.s_Inventory);
                }
            }else
            {
                this.s_Inventory = null;
            }
            if (obj.Behaviour != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Behaviour.Static_ObjectID))
                {
                    this.Behaviour = obj.Behaviour;
                }else
                {
                    this.Behaviour = new MoveBehaviour(obj.Behaviour);
                }
            }else
            {
                this.Behaviour = null;
            }
            this.BaseCoordinate = obj.BaseCoordinate;
            if (obj.Base != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Base.Static_ObjectID))
                {
                    this.Base = obj.Base;
                }else
                {
                    this.Base = new Location(obj.Base);
                }
            }else
            {
                this.Base = null;
            }
            this.IsPlayer = obj.IsPlayer;
            this.IsDestroyed = obj.IsDestroyed;
            this.IsOverburdened = obj.IsOverburdened;

            InitCreate();
        }

        /// <summary>
        /// Empties the lists and clears the children in place, so any other party holding the same
        /// child instances sees them cleared too. IsPlayer becomes false, not the field default of
        /// true, and the flag setters raise their change callbacks before the base class clears its
        /// own state.
        /// </summary>
        public override void Clear()
        {
            if (Members != null)
            {
                this.Members.Clear();
            }
            if (Dead != null)
            {
                this.Dead.Clear();
            }
            this.Coord.Clear(); 
            this.s_Inventory?.Clear();
            this.Behaviour?.Clear(); 
            this.BaseCoordinate.Clear(); 
            this.Base?.Clear(); 
            this.IsPlayer = false;
            this.IsDestroyed = false;
            this.IsOverburdened = false;

            base.Clear();
        }

        /// <summary>
        /// All three clone entry points return a new party made by the copy constructor; they
        /// differ only in return type, to satisfy the interfaces.
        /// </summary>
        public Party Clone()
        {
            return new Party(this);
        }

        public object CloneObject()
        {
            return new Party(this);
        }

        public BaseObject CloneParent()
        {
            return new Party(this);
        }

        #endregion

        #region "Pack objects"
        /// <summary>
        /// Starts a pack pass whose id is the current DateTime tick count. Every object reached in
        /// this pass records that id, so an object met twice is written once and referenced
        /// afterwards. UnPackObject later reads entry 0 of the list as the root party.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string made of the class name, '#', and a number, not the dictionary
        /// itself; the name comes from GetType, so a subclass gives its own name. A party found in
        /// the static registry becomes a reference to its static id and writes no fields, and a
        /// party already written in this pass returns its earlier index. Pack_ID and Pack_Num are
        /// set before any child is packed, so a child that refers back here gets the reference
        /// instead of recursing. Example: a new party added at index 4 returns "Party#4".
        /// </summary>
        public override System.Object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string ClassName = this.GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return ClassName + "#" + Static_ObjectID.ToString();
            if (Pack_ID == packID)
                return ClassName + "#" + Pack_Num.ToString();
            Dictionary<string, object> packObj = new Dictionary<string, object>();
            int packNum = Global.AddItem(packList, packObj);
            Pack_ID = packID;
            Pack_Num = packNum;
            packObj["Pack_Num"] = packNum;
            // An ID of 0 is omitted, and IsDestroyed and IsOverburdened are written only when
            // true; UnPack leaves a missing flag at the new party's default, which matches the
            // omitted value. IsPlayer is always written because its default is true.
            if(ID != 0)
                packObj["ID"] = ID.ToString();
            if (Members != null)
            {
                List<System.Object> Members_list = new List<System.Object>();
                foreach (var item in Members)
                {
                    // Each member must also implement IPackable; otherwise the cast throws
                    // InvalidCastException.
                    Members_list.Add(((IPackable)item).Pack(packList, packID));
                }
                packObj["Members"] = Members_list;
            };
            if (Dead != null)
            {
                List<System.Object> Dead_list = new List<System.Object>();
                foreach (var item in Dead)
                {
                    Dead_list.Add(((IPackable)item).Pack(packList, packID));
                }
                packObj["Dead"] = Dead_list;
            };
            // Both coordinates are packed unconditionally, while the three object fields are
            // skipped when null.
            packObj["Coord"] = Coord.Pack(packList, packID);
            if (s_Inventory != null)
                packObj["s_Inventory"] = s_Inventory.Pack(packList, packID);
            if(Behaviour != null)
                packObj["Behaviour"] = Behaviour.Pack(packList, packID);
            packObj["BaseCoordinate"] = BaseCoordinate.Pack(packList, packID);
            if (Base != null)
                packObj["Base"] = Base.Pack(packList, packID);
            packObj["IsPlayer"] = IsPlayer;
            if(IsDestroyed)
                packObj["IsDestroyed"] = IsDestroyed;
            if(IsOverburdened)
                packObj["IsOverburdened"] = IsOverburdened;
            return ClassName + "#" + packNum.ToString();
        }

        /// <summary>
        /// Needs a non-null list with a non-null first entry and treats that entry as the root
        /// party. Each call uses a fresh map of objects already built.
        /// </summary>
        public static Party UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null)
                if (packList.Count > 0)
                    if (packList[0] != null)
                    {
                        Dictionary<int, System.Object> objList = new Dictionary<int, object>();
                        return (Party)Party.UnPack(packList, 0, objList);
                    }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, System.Object> objList)
        {
            // A reference whose upper 32 bits are nonzero is looked up in
            // ClassCreator.StaticObjects and gives null when absent; otherwise the low 32 bits are
            // an index into packList. For example, id 7 reads packList[7], while 4294967296 (1
            // shifted left by 32) goes to the static registry.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                return null;
            }
            int packNum = (int)id;
            object result;
            // An index already built during this unpack returns the same instance, and an index
            // past the end of the list returns null.
            if (objList.TryGetValue(packNum, out result))
                return result;
            if(packNum >= packList.Count)
                return null;
            // Uses the parameterless constructor, so OnObjectCreated fires for each unpacked party
            // before its fields are filled.
            Party packObj = new Party();
            Dictionary<string, System.Object> packDic = packList[packNum];
            // The party is stored in objList before its fields are read, so a member or child that
            // refers back to this index receives this same instance.
            objList[packNum] = packObj;
            if (packDic.TryGetValue("Pack_Num", out result))
                packObj.Pack_Num = Convert.ToInt32(result);
            if (packDic.TryGetValue("ID", out result))
                packObj.ID = Convert.ToInt64(result);
            if (packDic.TryGetValue("Members", out result))
            {
                List<System.Object> Members_list = (List<System.Object>)result;
                // Members and Dead are replaced with new lists sized to the stored count, and
                // ClassCreator.UnPack resolves each stored entry.
                packObj.Members = new clList<IPartyMember>(Members_list.Count);
                foreach (var packItem in Members_list)
                {
                   packObj.Members.Add((IPartyMember)ClassCreator.UnPack(packItem, packList, objList));
                }
            }
            if (packDic.TryGetValue("Dead", out result))
            {
                List<System.Object> Dead_list = (List<System.Object>)result;
                packObj.Dead = new clList<IPartyMember>(Dead_list.Count);
                foreach (var packItem in Dead_list)
                {
                   packObj.Dead.Add((IPartyMember)ClassCreator.UnPack(packItem, packList, objList));
                }
            }
            if (packDic.TryGetValue("Coord", out result))
                packObj.Coord = (HexCoord)ClassCreator.UnPack(result, packList, objList); 
            if (packDic.TryGetValue("s_Inventory", out result))
                packObj.s_Inventory = (Inventory)ClassCreator.UnPack(result, packList, objList); 
            if (packDic.TryGetValue("Behaviour", out result))
                packObj.Behaviour = (MoveBehaviour)ClassCreator.UnPack(result, packList, objList); 
            if (packDic.TryGetValue("BaseCoordinate", out result))
                packObj.BaseCoordinate = (HexCoord)ClassCreator.UnPack(result, packList, objList); 
            if (packDic.TryGetValue("Base", out result))
                packObj.Base = (Location)ClassCreator.UnPack(result, packList, objList); 
            if (packDic.TryGetValue("IsPlayer", out result))
                packObj.IsPlayer = Convert.ToBoolean(result);
            // Setting the flags through their properties raises the change callbacks on the new
            // party.
            if (packDic.TryGetValue("IsDestroyed", out result))
                packObj.IsDestroyed = Convert.ToBoolean(result);
            if (packDic.TryGetValue("IsOverburdened", out result))
                packObj.IsOverburdened = Convert.ToBoolean(result);
            // Restores the inventory owner link after s_Inventory may have been replaced or set to
            // null.
            packObj.OnAfterDeserialize();
            return packObj;
        }

        #endregion

        #region "Serialize Bin Refact"
        /// <summary>
        /// Writes the fixed-order stream uncompressed and overwrites any existing file.
        /// </summary>
        public override void SerializeToBinFile(String fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Same stream passed through Utils.CompressData; it must be read back with
        /// DeserializeFromBinFileZip.
        /// </summary>
        public override void SerializeToBinFileZip(String fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// The bytes are copied out with ToArray before the writer is disposed.
        /// </summary>
        public override byte[] SerializeBin()
        {
            GBufferWriter bw = new GBufferWriter();
            SerializeBin(bw);
            byte [] res = bw.ToArray();
            bw.Dispose();
            return res;
        }

        public override byte[] SerializeBinZip()
        {
            GBufferWriter bw = new GBufferWriter();
            SerializeBin(bw);
            byte [] res = Utils.CompressData(bw.ToArray());
            bw.Dispose();
            return res;
        }

        /// <summary>
        /// Fixed-order format with no field tags: class name, ID, Coord, inventory, behaviour,
        /// BaseCoordinate, base, then the three flags. DeserializeBin reads the same order after
        /// its caller strips the class name, so adding, removing or reordering a field here needs
        /// the same change there and makes data written earlier unreadable.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("Party");
            bw.Write(this.ID);
            this.Coord.SerializeBin(bw);
            // Object fields use the reference encoding: -1 for null, -2 followed by the static id,
            // or else the object's HashID, followed by its full body only the first time this
            // writer sees that hash.
            if (this.s_Inventory == null)
            {
                bw.Write((int)(-1));
            }else
            if (this.s_Inventory.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.s_Inventory.Static_ObjectID);
            }else
            {
                int hashSerialize = this.s_Inventory.HashID;
                bw.Write(hashSerialize);
                if (!bw.ContainSavedObject(hashSerialize))
                {
                    // Recording the hash before the body is written means a cycle back to this
                    // inventory writes just the hash.
                    bw.AddToSaveObject(hashSerialize);
                    this.s_Inventory.SerializeBin(bw);
                }
            }
            if (this.Behaviour == null)
            {
                bw.Write((int)(-1));
            }else
            if (this.Behaviour.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.Behaviour.Static_ObjectID);
            }else
            {
                int hashSerialize = this.Behaviour.HashID;
                bw.Write(hashSerialize);
                if (!bw.ContainSavedObject(hashSerialize))
                {
                    bw.AddToSaveObject(hashSerialize);
                    this.Behaviour.SerializeBin(bw);
                }
            }
            this.BaseCoordinate.SerializeBin(bw);
            if (this.Base == null)
            {
                bw.Write((int)(-1));
            }else
            if (this.Base.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.Base.Static_ObjectID);
            }else
            {
                int hashSerialize = this.Base.HashID;
                bw.Write(hashSerialize);
                if (!bw.ContainSavedObject(hashSerialize))
                {
                    bw.AddToSaveObject(hashSerialize);
                    this.Base.SerializeBin(bw);
                }
            }
            bw.Write(this.IsPlayer);
            bw.Write(this.IsDestroyed);
            bw.Write(this.IsOverburdened);
        }
        #endregion

        #region "Serialize Bin"
        public override void SerializeToBinFileVersionSafe(String fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(String fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public override byte[] SerializeBinVersionSafe()
        {
            GBufferWriter bw = new GBufferWriter();
            SerializeBinVersionSafe(bw);
            byte [] res = bw.ToArray();
            bw.Dispose();
            return res;
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            GBufferWriter bw = new GBufferWriter();
            SerializeBinVersionSafe(bw);
            byte [] res = Utils.CompressData(bw.ToArray());
            bw.Dispose();
            return res;
        }

        /// <summary>
        /// Each field is written as a block: the constant-pair key, the name-based key, a 32-bit
        /// end offset, then the value. The count written first must equal the number of blocks,
        /// nine here, or the reader stops early or reads past the last block.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int positionBookmark = 0, bookmark = 0;
            bw.Write("Party");
            bw.Write(9); // count fields
            bw.Write(Utils.GetHash(3567536618255688389L, 8L));
            bw.Write(Utils.GetHash("ID", "long")); // hashname ID
            // A placeholder int is written where the end offset belongs; after the value, the
            // writer seeks back, overwrites the placeholder with the current position, and returns
            // to the end. Example: with the placeholder at 40, the ID's 8 bytes fill 44 to 51, the
            // int at 40 becomes 52, and a reader that does not know the field jumps to 52.
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            {
                bw.Write(this.ID);
            }
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(8294433799060996995L, 3394243165619188936L));
            bw.Write(Utils.GetHash("Coord", "HexCoord")); // hashname Coord
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            this.Coord.SerializeBinVersionSafe(bw);
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(8582664323640739836L, 2818045275950947232L));
            bw.Write(Utils.GetHash("s_Inventory", "Inventory")); // hashname s_Inventory
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            // Same reference encoding as the fixed-order format, but nested bodies are written
            // with their version-safe writers, so a nested object also carries its own field
            // blocks.
            if (this.s_Inventory == null)
            {
                bw.Write((int)(-1));
            }else
            if (this.s_Inventory.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.s_Inventory.Static_ObjectID);
            }else
            {
                int hashSerialize = this.s_Inventory.HashID;
                bw.Write(hashSerialize);
                if (!bw.ContainSavedObject(hashSerialize))
                {
                    bw.AddToSaveObject(hashSerialize);
                    this.s_Inventory.SerializeBinVersionSafe(bw);
                }
            }
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(8307449778234018634L, 4560783796203286785L));
            bw.Write(Utils.GetHash("Behaviour", "MoveBehaviour")); // hashname Behaviour
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            if (this.Behaviour == null)
            {
                bw.Write((int)(-1));
            }else
            if (this.Behaviour.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.Behaviour.Static_ObjectID);
            }else
            {
                int hashSerialize = this.Behaviour.HashID;
                bw.Write(hashSerialize);
                if (!bw.ContainSavedObject(hashSerialize))
                {
                    bw.AddToSaveObject(hashSerialize);
                    this.Behaviour.SerializeBinVersionSafe(bw);
                }
            }
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(5139116748288964791L, 3394243165619188936L));
            bw.Write(Utils.GetHash("BaseCoordinate", "HexCoord")); // hashname BaseCoordinate
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            this.BaseCoordinate.SerializeBinVersionSafe(bw);
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(3683165102926252518L, 5989012621167745089L));
            bw.Write(Utils.GetHash("Base", "Location")); // hashname Base
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            if (this.Base == null)
            {
                bw.Write((int)(-1));
            }else
            if (this.Base.Static_ObjectID != 0)
            {
                bw.Write((int)(-2));
                bw.Write(this.Base.Static_ObjectID);
            }else
            {
                int hashSerialize = this.Base.HashID;
                bw.Write(hashSerialize);
                if (!bw.ContainSavedObject(hashSerialize))
                {
                    bw.AddToSaveObject(hashSerialize);
                    this.Base.SerializeBinVersionSafe(bw);
                }
            }
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(813463133951226984L, 3L));
            bw.Write(Utils.GetHash("IsPlayer", "bool")); // hashname IsPlayer
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            bw.Write(this.IsPlayer);
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(3841291312544992505L, 3L));
            bw.Write(Utils.GetHash("IsDestroyed", "bool")); // hashname IsDestroyed
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            bw.Write(this.IsDestroyed);
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
            bw.Write(Utils.GetHash(3986957387256146371L, 3L));
            bw.Write(Utils.GetHash("IsOverburdened", "bool")); // hashname IsOverburdened
            positionBookmark = bw.Position;
            bw.Write((int)positionBookmark);
            bw.Write(this.IsOverburdened);
            bookmark = bw.Position;
            bw.Position = positionBookmark;
            bw.Write((int)bookmark);
            bw.Position = bookmark;
        }
        #endregion

        #region "Deserialize methods"
        /// <summary>
        /// A missing file is ignored and this party is left as it was.
        /// </summary>
        public override void DeserializeFromBinFile(String fileName)
        {
            if (System.IO.File.Exists(fileName))
                 DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(String fileName)
        {
            if (System.IO.File.Exists(fileName))
                 DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Skips the class name string that SerializeBin writes first, without checking it, then
        /// reads the fields in order.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Must read exactly the sequence that SerializeBin writes; the three locals hold the
        /// reference markers of the object fields.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hashIDs_Inventory = 0;
            int hashIDBehaviour = 0;
            int hashIDBase = 0;
            this.ID = br.ReadInt64();
            this.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            hashIDs_Inventory = br.ReadInt32();
            // Same decoding as the version-safe readers: null, static id, a hash already read, or
            // a class name followed by a new body that is registered before it is read.
            if (hashIDs_Inventory == -1)
            {
                this.s_Inventory = null;
            }else
            if (hashIDs_Inventory == -2)
            {
                long s_InventoryID = br.ReadInt64(); 
                if (s_InventoryID != 0 && ClassCreator.StaticObjects.ContainsKey(s_InventoryID))
                {
                    this.s_Inventory = (Inventory)ClassCreator.StaticObjects[s_InventoryID];
                }else
                {
                    this.s_Inventory = null; // Static object not found, lets clear field...
                }
            }else
            if (br.ContainReadObject(hashIDs_Inventory))
            {
                this.s_Inventory = (Inventory)br.GetReadObject(hashIDs_Inventory);
            }else
            {
                this.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                if (this.s_Inventory != null)
                {
                    br.AddToReadObject(hashIDs_Inventory, this.s_Inventory);
                    this.s_Inventory.DeserializeBin(br);
                }
            }
            hashIDBehaviour = br.ReadInt32();
            if (hashIDBehaviour == -1)
            {
                this.Behaviour = null;
            }else
            if (hashIDBehaviour == -2)
            {
                long BehaviourID = br.ReadInt64(); 
                if (BehaviourID != 0 && ClassCreator.StaticObjects.ContainsKey(BehaviourID))
                {
                    this.Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[BehaviourID];
                }else
                {
                    this.Behaviour = null; // Static object not found, lets clear field...
                }
            }else
            if (br.ContainReadObject(hashIDBehaviour))
            {
                this.Behaviour = (MoveBehaviour)br.GetReadObject(hashIDBehaviour);
            }else
            {
                this.Behaviour = ClassCreator.Create(br.ReadString()) as MoveBehaviour;
                if (this.Behaviour != null)
                {
                    br.AddToReadObject(hashIDBehaviour, this.Behaviour);
                    this.Behaviour.DeserializeBin(br);
                }
            }
            this.BaseCoordinate = HexCoord.DeserializeObjectVersionSafe(br);
            hashIDBase = br.ReadInt32();
            if (hashIDBase == -1)
            {
                this.Base = null;
            }else
            if (hashIDBase == -2)
            {
                long BaseID = br.ReadInt64(); 
                if (BaseID != 0 && ClassCreator.StaticObjects.ContainsKey(BaseID))
                {
                    this.Base = (Location)ClassCreator.StaticObjects[BaseID];
                }else
                {
                    this.Base = null; // Static object not found, lets clear field...
                }
            }else
            if (br.ContainReadObject(hashIDBase))
            {
                this.Base = (Location)br.GetReadObject(hashIDBase);
            }else
            {
                this.Base = ClassCreator.Create(br.ReadString()) as Location;
                if (this.Base != null)
                {
                    br.AddToReadObject(hashIDBase, this.Base);
                    this.Base.DeserializeBin(br);
                }
            }
            // The flag setters raise their change callbacks during the load.
            this.IsPlayer = br.ReadBool();
            this.IsDestroyed = br.ReadBool();
            this.IsOverburdened = br.ReadBool();
            // Relinks the inventory chosen above; this expects s_Inventory to be non-null here, as
            // SetInventoryOwner does.
            OnAfterDeserialize();
        }

        /// <summary>
        /// Reads and discards the leading class name, then builds a new party from the rest of the
        /// stream.
        /// </summary>
        public static Party DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return Party.DeserializeObject(br);
            }
        }

        /// <summary>
        /// The reader must be positioned just after the class name. The new party raises
        /// OnObjectCreated before its fields are read.
        /// </summary>
        public static Party DeserializeObject(GBufferReader br)
        {
            Party obj = new Party();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count, then that many field blocks in whatever order they were written.
        /// Any exception stops the loop, is recorded through Error.AddError and makes the method
        /// return false; fields read before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                int count = br.ReadInt32();
                for (int r = 0; r < count; ++r)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }catch(Exception ex)
            {
                res = false;
                Error.AddError(ex.Message);
            }
            return res;
        }

        /// <summary>
        /// Looks the field up by its constant-pair key first, then by its name-based key. A field
        /// known under neither is skipped by jumping to its stored end offset, so data with fields
        /// this class does not know still loads. Each miss of the first key is logged even when the
        /// second one succeeds, and OnAfterDeserialize runs after every field, not once at the end.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            String fieldType = br.ReadString();
            String hashName = br.ReadString();
            // This is the end offset that SerializeBinVersionSafe back-patched into the block; it
            // is used only when the field is skipped.
            int fieldPos = br.ReadInt32();
            if (ReadField.ContainsKey(fieldType))
            {
                ReadField[fieldType](br, this);
            }else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Party." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Party." + hashName + " not found. Goto next field.");
                    br.Position = fieldPos;
                }
            }
            OnAfterDeserialize();
        }


        /// <summary>
        /// Decompresses first, so the file must come from SerializeToBinFileVersionSafeZip; a
        /// missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(String fileName)
        {
            if (System.IO.File.Exists(fileName))
                 DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// A missing file is ignored and this party is left as it was.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(String fileName)
        {
            if (System.IO.File.Exists(fileName))
                 DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Discards the leading class name before the count and field blocks are read.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns a new party even if reading failed part way; such failures show only through
        /// Error.
        /// </summary>
        public static Party DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return Party.DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// The reader must be positioned just after the class name, at the field count.
        /// </summary>
        public static Party DeserializeObjectVersionSafe(GBufferReader br)
        {
            Party obj = new Party();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion DeserializeBin


        #region "Calc Max Size"

        /// <summary>
        /// Sizes a progress bar for Save: one step for the object start, one per scalar item Save
        /// writes, the nested count for each child written in full, one step per child written as a
        /// reference, and one for the end item. Example: a party with a nonzero ID, null inventory,
        /// behaviour and base, IsPlayer true and both other flags false adds 1 + 1 + Coord's count
        /// + BaseCoordinate's count + 1 + 1. The conditions here must mirror Save's, or the total
        /// will not match the steps taken.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++; // For Object type
            if (this.ID != 0)
                pc.IncMax(1);
            this.Coord.CalcMaxSize(pc);
            if (this.s_Inventory != null)
            {
                if (this.s_Inventory.Inventory_ObjectID != 0)
                {
                    pc.IncMax(1);
                }else if (!pc.ObjSet.Contains(this.s_Inventory.GetHashCode()))
                {
                    // pc.ObjSet is shared across the whole calculation, so a child reached twice
                    // is counted in full once and as a single step afterwards.
                    pc.ObjSet.Add(this.s_Inventory.GetHashCode());
                    this.s_Inventory.CalcMaxSize(pc);
                }else
                {
                    pc.IncMax(1);
                }
            }
            if (this.Behaviour != null)
            {
                if (this.Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    pc.IncMax(1);
                }else if (!pc.ObjSet.Contains(this.Behaviour.GetHashCode()))
                {
                    pc.ObjSet.Add(this.Behaviour.GetHashCode());
                    this.Behaviour.CalcMaxSize(pc);
                }else
                {
                    pc.IncMax(1);
                }
            }
            this.BaseCoordinate.CalcMaxSize(pc);
            if (this.Base != null)
            {
                if (this.Base.Location_ObjectID != 0)
                {
                    pc.IncMax(1);
                }else if (!pc.ObjSet.Contains(this.Base.GetHashCode()))
                {
                    pc.ObjSet.Add(this.Base.GetHashCode());
                    this.Base.CalcMaxSize(pc);
                }else
                {
                    pc.IncMax(1);
                }
            }
            if (this.IsPlayer)
                pc.IncMax(1);
            if (this.IsDestroyed)
                pc.IncMax(1);
            if (this.IsOverburdened)
                pc.IncMax(1);
            pc.MaxValue++; // For End object
        }
        #endregion

        #region "Serialize Save"
        /// <summary>
        /// Counts progress first when a ProgressCalc is given, builds the whole itemised stream in
        /// memory, then writes the file in one call.
        /// </summary>
        public override void Save(String fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            
            byte[] buffer = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
               // The root object is opened with this class id string and the party's hash code,
               // cast to unsigned.
               Save(fs, "Party", "2B1BB2B58F061623", ((uint)this.GetHashCode()).ToString(), "");
               buffer = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, buffer);
        }

        /// <summary>
        /// Streams straight to the named file through FileStringSaver instead of building a buffer
        /// first.
        /// </summary>
        public override void SaveStr(String fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
               Save(fs, "Party", "2B1BB2B58F061623", ((uint)this.GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an 'O' item that opens the object, one 'P' item per stored value, nested items
        /// for children written in full, and a closing 'E' item with the same name and field id.
        /// With an empty objID the opening item omits the class and field ids. A zero ID and false
        /// flags produce no item, so Load leaves those fields at whatever value the target party
        /// already has.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2B1BB2B58F061623", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (this.ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5" , Value = this.ID.ToString()});
            }
            this.Coord.Save(fs, "Coord", "731BBF982E064383", ((uint)this.Coord.GetHashCode()).ToString(), "");
            // A child is written as a 'P' item carrying its type-specific static id when it has
            // one, as a full nested object the first time its hash code appears in fs.ObjSet, and
            // as a 'P' item carrying only that hash afterwards. Load resolves the three forms in
            // the same order.
            if (this.s_Inventory != null)
            {
                if (this.s_Inventory.Inventory_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "s_Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "771BBFBABD0647FC", StaticID = this.s_Inventory.Inventory_ObjectID.ToString() });
                } else if (!fs.ObjSet.Contains(this.s_Inventory.GetHashCode()))
                {
                    fs.ObjSet.Add(this.s_Inventory.GetHashCode());
                    this.s_Inventory.Save(fs, "s_Inventory", "771BBFBABD0647FC", ((uint)this.s_Inventory.GetHashCode()).ToString(), "");
                }else
                {
                    fs.Write(new FSItem('P') { Name = "s_Inventory", Hash = ((uint)this.s_Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "771BBFBABD0647FC" });
                }
            }
            if (this.Behaviour != null)
            {
                if (this.Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Behaviour", ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "7349FD8EFD094B4A", StaticID = this.Behaviour.MoveBehaviour_ObjectID.ToString() });
                } else if (!fs.ObjSet.Contains(this.Behaviour.GetHashCode()))
                {
                    fs.ObjSet.Add(this.Behaviour.GetHashCode());
                    this.Behaviour.Save(fs, "Behaviour", "7349FD8EFD094B4A", ((uint)this.Behaviour.GetHashCode()).ToString(), "");
                }else
                {
                    fs.Write(new FSItem('P') { Name = "Behaviour", Hash = ((uint)this.Behaviour.GetHashCode()).ToString(), ClassID = "3F4B28B2D60DF101", FieldType = "Class", FieldID = "7349FD8EFD094B4A" });
                }
            }
            this.BaseCoordinate.Save(fs, "BaseCoordinate", "4751CF74510638B7", ((uint)this.BaseCoordinate.GetHashCode()).ToString(), "");
            if (this.Base != null)
            {
                if (this.Base.Location_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Base", ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "331D3B259908C9E6", StaticID = this.Base.Location_ObjectID.ToString() });
                } else if (!fs.ObjSet.Contains(this.Base.GetHashCode()))
                {
                    fs.ObjSet.Add(this.Base.GetHashCode());
                    this.Base.Save(fs, "Base", "331D3B259908C9E6", ((uint)this.Base.GetHashCode()).ToString(), "");
                }else
                {
                    fs.Write(new FSItem('P') { Name = "Base", Hash = ((uint)this.Base.GetHashCode()).ToString(), ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "331D3B259908C9E6" });
                }
            }
            if (this.IsPlayer)
            {
                fs.Write(new FSItem('P') { Name = "IsPlayer", FieldType = "Bool", FieldID = "0B4A00691109F468" , Value = this.IsPlayer.ToString()});
            }
            if (this.IsDestroyed)
            {
                fs.Write(new FSItem('P') { Name = "IsDestroyed", FieldType = "Bool", FieldID = "354F0218C309CCF9" , Value = this.IsDestroyed.ToString()});
            }
            if (this.IsOverburdened)
            {
                fs.Write(new FSItem('P') { Name = "IsOverburdened", FieldType = "Bool", FieldID = "3754849EB205A9C3" , Value = this.IsOverburdened.ToString()});
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        #endregion

        #region "Deserialize Load"

        /// <summary>
        /// A missing file is ignored; otherwise the whole file is read into memory before parsing.
        /// </summary>
        public override void Load(String fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                   Load(sr);
                }
                
            }
        }

        /// <summary>
        /// Like Load, but FileStringLoader is given the file name instead of the bytes.
        /// </summary>
        public override void LoadStr(String fileName, ProgressCalc prg = null)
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
        /// Consumes items until the first 'E' item, which closes this object, or until end of file.
        /// Fields are matched by FieldID, so their order in the file does not matter. A known id
        /// whose field type or class id does not match is passed to SkipField.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
                FSItem itemSR = sr.Read();
                if (itemSR.Mode == 'E')
                    return;
                switch(itemSR.FieldID) // itemSR.FieldID 
                {
                    case "31826FA7165422C5": // ID
                        if (itemSR.FieldType == "Long")
                        {
                            if (!(itemSR.Mode == 'E' && itemSR.FieldID == "31826FA7165422C5"))
                                this.ID = itemSR.AsLong();
                        }else
                            SkipField(sr, itemSR, "31826FA7165422C5");
                        break;
                    case "731BBF982E064383": // Coord
                        if (itemSR.FieldType == "Class" && itemSR.ClassID == "2F1AC62CF80774C8")
                        {
                            if (!(itemSR.Mode == 'E' && itemSR.FieldID == "731BBF982E064383"))
                                this.Coord = new HexCoord(sr);
                        }else
                            SkipField(sr, itemSR, "731BBF982E064383");
                        break;
                    // Resolution order: a nonzero static id found in ClassCreator.StaticObjects;
                    // otherwise a nonzero hash already loaded by this reader; otherwise, if the
                    // item opens a nested object instead of being a plain 'P' reference, a new
                    // Inventory loaded from the items that follow. A 'P' reference whose hash has
                    // not been loaded yet sets the field to null.
                    case "771BBFBABD0647FC": // s_Inventory
                        if (itemSR.FieldType == "Class" && itemSR.ClassID == "271BB53F72061BA0")
                        {
                            if (itemSR.Mode == 'E' && itemSR.FieldID == "771BBFBABD0647FC")
                                break;
                            long staticID = 0;
                            uint hash = 0;
                            Inventory obj = null;
                            if (!string.IsNullOrEmpty(itemSR.StaticID) && itemSR.StaticID != "0")
                                long.TryParse(itemSR.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            {
                                obj = (Inventory)ClassCreator.StaticObjects[staticID];
                            }else
                            {
                                if (!string.IsNullOrEmpty(itemSR.Hash) && itemSR.Hash != "0")
                                    uint.TryParse(itemSR.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (Inventory)sr.Objects[hash];
                                }else if(itemSR.Mode != 'P')
                                {
                                    obj = new Inventory();
                                    // The new object is registered under its hash before Load
                                    // runs, so nested references back to it resolve to this
                                    // instance.
                                    if (hash != 0)
                                        sr.Objects[hash] = obj;
                                    obj.Load(sr);
                                }
                            }
                            this.s_Inventory = obj;
                        }else
                            SkipField(sr, itemSR, "771BBFBABD0647FC");
                        break;
                    // Same resolution as the inventory case, for MoveBehaviour.
                    case "7349FD8EFD094B4A": // Behaviour
                        if (itemSR.FieldType == "Class" && itemSR.ClassID == "3F4B28B2D60DF101")
                        {
                            if (itemSR.Mode == 'E' && itemSR.FieldID == "7349FD8EFD094B4A")
                                break;
                            long staticID = 0;
                            uint hash = 0;
                            MoveBehaviour obj = null;
                            if (!string.IsNullOrEmpty(itemSR.StaticID) && itemSR.StaticID != "0")
                                long.TryParse(itemSR.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            {
                                obj = (MoveBehaviour)ClassCreator.StaticObjects[staticID];
                            }else
                            {
                                if (!string.IsNullOrEmpty(itemSR.Hash) && itemSR.Hash != "0")
                                    uint.TryParse(itemSR.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (MoveBehaviour)sr.Objects[hash];
                                }else if(itemSR.Mode != 'P')
                                {
                                    obj = new MoveBehaviour();
                                    if (hash != 0)
                                        sr.Objects[hash] = obj;
                                    obj.Load(sr);
                                }
                            }
                            this.Behaviour = obj;
                        }else
                            SkipField(sr, itemSR, "7349FD8EFD094B4A");
                        break;
                    // Built in place from the reader, like Coord, with no reference lookup.
                    case "4751CF74510638B7": // BaseCoordinate
                        if (itemSR.FieldType == "Class" && itemSR.ClassID == "2F1AC62CF80774C8")
                        {
                            if (!(itemSR.Mode == 'E' && itemSR.FieldID == "4751CF74510638B7"))
                                this.BaseCoordinate = new HexCoord(sr);
                        }else
                            SkipField(sr, itemSR, "4751CF74510638B7");
                        break;
                    // Same resolution as the inventory case, for Location.
                    case "331D3B259908C9E6": // Base
                        if (itemSR.FieldType == "Class" && itemSR.ClassID == "531D3F3F7008D841")
                        {
                            if (itemSR.Mode == 'E' && itemSR.FieldID == "331D3B259908C9E6")
                                break;
                            long staticID = 0;
                            uint hash = 0;
                            Location obj = null;
                            if (!string.IsNullOrEmpty(itemSR.StaticID) && itemSR.StaticID != "0")
                                long.TryParse(itemSR.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            {
                                obj = (Location)ClassCreator.StaticObjects[staticID];
                            }else
                            {
                                if (!string.IsNullOrEmpty(itemSR.Hash) && itemSR.Hash != "0")
                                    uint.TryParse(itemSR.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (Location)sr.Objects[hash];
                                }else if(itemSR.Mode != 'P')
                                {
                                    obj = new Location();
                                    if (hash != 0)
                                        sr.Objects[hash] = obj;
                                    obj.Load(sr);
                                }
                            }
                            this.Base = obj;
                        }else
                            SkipField(sr, itemSR, "331D3B259908C9E6");
                        break;
                    case "0B4A00691109F468": // IsPlayer
                        if (itemSR.FieldType == "Bool")
                        {
                            if (!(itemSR.Mode == 'E' && itemSR.FieldID == "0B4A00691109F468"))
                                this.IsPlayer = itemSR.AsBool();
                        }else
                            SkipField(sr, itemSR, "0B4A00691109F468");
                        break;
                    case "354F0218C309CCF9": // IsDestroyed
                        if (itemSR.FieldType == "Bool")
                        {
                            if (!(itemSR.Mode == 'E' && itemSR.FieldID == "354F0218C309CCF9"))
                                this.IsDestroyed = itemSR.AsBool();
                        }else
                            SkipField(sr, itemSR, "354F0218C309CCF9");
                        break;
                    case "3754849EB205A9C3": // IsOverburdened
                        if (itemSR.FieldType == "Bool")
                        {
                            if (!(itemSR.Mode == 'E' && itemSR.FieldID == "3754849EB205A9C3"))
                                this.IsOverburdened = itemSR.AsBool();
                        }else
                            SkipField(sr, itemSR, "3754849EB205A9C3");
                        break;
                    // An unknown field id is skipped one item at a time: continue goes straight to
                    // the next read.
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Reads and discards items until the 'E' item that closes the given field id, or until end
        /// of file. When the mismatched item is itself that closing item, nothing more is read.
        /// </summary>
        static void SkipField(FileStringLoader sr, FSItem itemSR, string fieldID)
        {
            if (itemSR.Mode == 'E' && itemSR.FieldID == fieldID)
                return;
            do
            {
                itemSR = sr.Read();
                if (itemSR.Mode == 'E' && itemSR.FieldID == fieldID)
                    return;
            } while (!sr.EndFile);
        }


        /// <summary>
        /// Parses the text and, if the 'Party' node has any fields, applies them as an overlay. The
        /// root tree is freed afterwards in every case, and exceptions pass on to the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("Party");
                    try{
                        if((root != null)&&(root.Fields != null)&&(root.Fields.Count > 0))
                        {
                             LoadMod(root);
                        }
                    }catch(Exception ex)
                    {
                        throw ex;
                    }finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// An overlay that changes only the keys present in the node and leaves everything else
        /// untouched; coordinates are updated in place through their own LoadMod. For an object
        /// field, a ValueID key swaps in the object registered in ClassCreator.AllStaticObjects and
        /// is ignored when zero or unknown. A node without ValueID is applied to the existing child
        /// and does nothing when that child is null.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;

            long valueID = 0;
            ReadItem objSR = null;
            if (sr.Exists("ID"))
                this.ID = sr.ReadInt64("ID");
            if (sr.Exists("Coord"))
                this.Coord.LoadMod(sr.ReadObject("Coord"));
            if (sr.Exists("s_Inventory"))
            {
                objSR = sr.ReadObject("s_Inventory");
                if (objSR != null)
                {
                    if (objSR.Exists("ValueID"))
                    {
                        valueID = objSR.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            this.s_Inventory = (Inventory)ClassCreator.AllStaticObjects[valueID];
                        }
                    }else
                    {
                        if (this.s_Inventory != null) this.s_Inventory.LoadMod(objSR);
                    }
                }
            }
            if (sr.Exists("Behaviour"))
            {
                objSR = sr.ReadObject("Behaviour");
                if (objSR != null)
                {
                    if (objSR.Exists("ValueID"))
                    {
                        valueID = objSR.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            this.Behaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[valueID];
                        }
                    }else
                    {
                        if (this.Behaviour != null) this.Behaviour.LoadMod(objSR);
                    }
                }
            }
            if (sr.Exists("BaseCoordinate"))
                this.BaseCoordinate.LoadMod(sr.ReadObject("BaseCoordinate"));
            if (sr.Exists("Base"))
            {
                objSR = sr.ReadObject("Base");
                if (objSR != null)
                {
                    if (objSR.Exists("ValueID"))
                    {
                        valueID = objSR.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            this.Base = (Location)ClassCreator.AllStaticObjects[valueID];
                        }
                    }else
                    {
                        if (this.Base != null) this.Base.LoadMod(objSR);
                    }
                }
            }
            if (sr.Exists("IsPlayer"))
                this.IsPlayer = sr.ReadBoolean("IsPlayer");
            if (sr.Exists("IsDestroyed"))
                this.IsDestroyed = sr.ReadBoolean("IsDestroyed");
            if (sr.Exists("IsOverburdened"))
                this.IsOverburdened = sr.ReadBoolean("IsOverburdened");
        }


        /// <summary>
        /// Same wrapper as LoadMod(string), ending in the InitMod pass.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("Party");
                    try{
                        if((root != null)&&(root.Fields != null)&&(root.Fields.Count > 0))
                        {
                             InitMod(root);
                        }
                    }catch(Exception ex)
                    {
                        throw ex;
                    }finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Only resolves ValueID references for the three object fields; scalars, coordinates and
        /// nested nodes without ValueID are ignored. The lookups use AllStaticObjects, so they
        /// succeed only for objects registered there before this call.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;

            long valueID = 0;
            ReadItem objSR = null;
            if (sr.Exists("s_Inventory"))
            {
                objSR = sr.ReadObject("s_Inventory");
                if (objSR != null)
                {
                    if (objSR.Exists("ValueID"))
                    {
                        valueID = objSR.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            this.s_Inventory = (Inventory)ClassCreator.AllStaticObjects[valueID];
                        }
                    }
                }
            }
            if (sr.Exists("Behaviour"))
            {
                objSR = sr.ReadObject("Behaviour");
                if (objSR != null)
                {
                    if (objSR.Exists("ValueID"))
                    {
                        valueID = objSR.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            this.Behaviour = (MoveBehaviour)ClassCreator.AllStaticObjects[valueID];
                        }
                    }
                }
            }
            if (sr.Exists("Base"))
            {
                objSR = sr.ReadObject("Base");
                if (objSR != null)
                {
                    if (objSR.Exists("ValueID"))
                    {
                        valueID = objSR.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            this.Base = (Location)ClassCreator.AllStaticObjects[valueID];
                        }
                    }
                }
            }
        }

    
        #region "Serialize & Load Method"

        /// <summary>
        /// Uses "Party" as the tag when none is given and returns the text built by the writer
        /// overload.
        /// </summary>
        public override string Serialize(String tag_name = "")
        {
            if (tag_name == "")
                tag_name = "Party";
            using (GStringWriter sw = new GStringWriter()) {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
            }

        /// <summary>
        /// Writes a tagged object: the class id constant that Deserialize checks, then ID, Coord,
        /// the three object fields, BaseCoordinate and the flags; Members and Dead are not written.
        /// An object field with a type-specific static id becomes a ".ObjectID" field; otherwise a
        /// ".Hash" field is written, followed by the nested object only the first time that hash
        /// appears in sw.ObjSet. A null writer is replaced by a new one that the caller never sees.
        /// </summary>
        public override void Serialize(GStringWriter sw, String tag_name = "")
        {
            if (tag_name == "")
                tag_name = "Party";
            if (sw == null)
                  sw = new GStringWriter();
            
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3106272860860454435L);
            sw.WriteField("ID", ID);
            Coord.Serialize(sw, "Coord");
            if (s_Inventory != null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                {
                    sw.WriteField("s_Inventory.ObjectID", s_Inventory.Inventory_ObjectID);
                } else {
                    sw.WriteField("s_Inventory.Hash", s_Inventory.GetHashCode());
                    if (!sw.ObjSet.Contains(s_Inventory.GetHashCode())) {
                        s_Inventory.Serialize(sw, "s_Inventory");
                        sw.ObjSet.Add(s_Inventory.GetHashCode());
                    }
                }
            }
            if (Behaviour != null)
            {
                if (Behaviour.MoveBehaviour_ObjectID != 0)
                {
                    sw.WriteField("Behaviour.ObjectID", Behaviour.MoveBehaviour_ObjectID);
                } else {
                    sw.WriteField("Behaviour.Hash", Behaviour.GetHashCode());
                    if (!sw.ObjSet.Contains(Behaviour.GetHashCode())) {
                        Behaviour.Serialize(sw, "Behaviour");
                        sw.ObjSet.Add(Behaviour.GetHashCode());
                    }
                }
            }
            BaseCoordinate.Serialize(sw, "BaseCoordinate");
            if (Base != null)
            {
                if (Base.Location_ObjectID != 0)
                {
                    sw.WriteField("Base.ObjectID", Base.Location_ObjectID);
                } else {
                    sw.WriteField("Base.Hash", Base.GetHashCode());
                    if (!sw.ObjSet.Contains(Base.GetHashCode())) {
                        Base.Serialize(sw, "Base");
                        sw.ObjSet.Add(Base.GetHashCode());
                    }
                }
            }
            sw.WriteField("IsPlayer", IsPlayer);
            sw.WriteField("IsDestroyed", IsDestroyed);
            sw.WriteField("IsOverburdened", IsOverburdened);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no non-empty node with the tag. A node whose ClassID
        /// differs from the constant written by Serialize still yields a new default Party, with
        /// none of the stored fields applied.
        /// </summary>
        public static Party Deserialize(String data, String tag_name = "", bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "Party";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(tag_name);
                    try{
                        if((root != null)&&(root.Fields != null)&&(root.Fields.Count > 0))
                        {
                             Party res = new Party();
                             if (root.ReadInt64("ClassID") == 3106272860860454435)
                                 res.Deserialize(root, isStatic);
                             return res;
                        }
                    }catch(Exception ex)
                    {
                        throw ex;
                    }finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the lists, coordinates and inventory to new objects, and Behaviour and Base to
        /// null, before reading, so fields absent from the node end at those defaults instead of
        /// keeping earlier values. A null node leaves the party in that reset state. ID and the
        /// flags are read without an Exists check, so what a missing key gives depends on ReadItem.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Members = new clList<IPartyMember>();
            Dead = new clList<IPartyMember>();
            Coord = new HexCoord();
            s_Inventory = new Inventory();
            Behaviour = null;
            BaseCoordinate = new HexCoord();
            Base = null;
            if (sr == null)
            {
                OnAfterDeserialize();
                return;
            }
            int objHash = 0;

            long objID = 0;

            // With isStatic and a StaticObjectID present, the party registers itself in
            // AllStaticObjects under that id, unless the id is 0 or already taken, in which case
            // the existing entry is kept.
            if ((sr.Exists("StaticObjectID")) && isStatic)
            {
                Party_ObjectID = sr.ReadInt64("StaticObjectID");
                if (Party_ObjectID != 0 && (!ClassCreator.AllStaticObjects.ContainsKey(Party_ObjectID)))
                {
                    ClassCreator.AllStaticObjects[Party_ObjectID] = this;
                }
            }
            this.ID = sr.ReadInt64("ID");
            if (sr.Exists("Coord"))
            {
                this.Coord = new HexCoord(sr.ReadObject("Coord"));
            }
            // A ".ObjectID" field resolves through ClassCreator.StaticObjects and keeps the new
            // default inventory when the id is not found. Otherwise a known hash reuses the
            // instance already read, and any other case builds a new inventory from the nested
            // node and registers it under its hash so that later references share it.
            if (sr.Exists("s_Inventory.ObjectID"))
            {
                objID = sr.ReadInt64("s_Inventory.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    this.s_Inventory = (Inventory)ClassCreator.StaticObjects[objID];
                }
            }else if(sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
            {
                objHash = sr.ReadInt32("s_Inventory.Hash");
                if (objHash != 0 && sr.StringReader.Exists(objHash))
                {
                    this.s_Inventory = (Inventory)sr.StringReader.Objects[objHash];
                }else
                {
                    this.s_Inventory = new Inventory();
                    ReadItem itemObjs_Inventory = sr.ReadObject("s_Inventory");
                    this.s_Inventory.Deserialize(itemObjs_Inventory, isStatic);
                    if (objHash != 0)
                        sr.StringReader.Objects[objHash] = this.s_Inventory;
                }
            }
            // Same three-way resolution for Behaviour; when nothing matches, the field stays null
            // from the reset above.
            if (sr.Exists("Behaviour.ObjectID"))
            {
                objID = sr.ReadInt64("Behaviour.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    this.Behaviour = (MoveBehaviour)ClassCreator.StaticObjects[objID];
                }
            }else if(sr.Exists("Behaviour") || sr.Exists("Behaviour.Hash"))
            {
                objHash = sr.ReadInt32("Behaviour.Hash");
                if (objHash != 0 && sr.StringReader.Exists(objHash))
                {
                    this.Behaviour = (MoveBehaviour)sr.StringReader.Objects[objHash];
                }else
                {
                    this.Behaviour = new MoveBehaviour();
                    ReadItem itemObjBehaviour = sr.ReadObject("Behaviour");
                    this.Behaviour.Deserialize(itemObjBehaviour, isStatic);
                    if (objHash != 0)
                        sr.StringReader.Objects[objHash] = this.Behaviour;
                }
            }
            if (sr.Exists("BaseCoordinate"))
            {
                this.BaseCoordinate = new HexCoord(sr.ReadObject("BaseCoordinate"));
            }
            // Same three-way resolution for Base; when nothing matches, the field stays null.
            if (sr.Exists("Base.ObjectID"))
            {
                objID = sr.ReadInt64("Base.ObjectID");
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                {
                    this.Base = (Location)ClassCreator.StaticObjects[objID];
                }
            }else if(sr.Exists("Base") || sr.Exists("Base.Hash"))
            {
                objHash = sr.ReadInt32("Base.Hash");
                if (objHash != 0 && sr.StringReader.Exists(objHash))
                {
                    this.Base = (Location)sr.StringReader.Objects[objHash];
                }else
                {
                    this.Base = new Location();
                    ReadItem itemObjBase = sr.ReadObject("Base");
                    this.Base.Deserialize(itemObjBase, isStatic);
                    if (objHash != 0)
                        sr.StringReader.Objects[objHash] = this.Base;
                }
            }
            // The flags are set through their properties, which raises the change callbacks.
            this.IsPlayer = sr.ReadBoolean("IsPlayer");
            this.IsDestroyed = sr.ReadBoolean("IsDestroyed");
            this.IsOverburdened = sr.ReadBoolean("IsOverburdened");
            // Relinks whichever inventory was chosen above to this party.
            OnAfterDeserialize();
        }

        #endregion Serialize
        #endregion Generator methods

    }
}
