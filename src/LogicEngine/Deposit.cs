using System.Collections.Generic;
using UnityEngine;
using DeExtensions;
using System;
using System.IO;
using System.Linq;

#pragma warning disable CS0472

namespace LogicEngine
{
    /// <summary>
    /// Type, Coord, Level, Visibility, Area, s_Inventory, Name_TagID, IsCompleted and ID are used
    /// here without being declared in this class, so they are inherited from Location or above. The
    /// persistence methods handle the fields in one shared order ending with ResourceItem and
    /// Count; in SerializeBin and DeserializeBin that order is the format itself, so the two must
    /// always change together.
    /// </summary>
    public class Deposit : Location, IPackable, IClonable
    {
        /// <summary>
        /// Raises the static OnObjectCreated before InitCreate, so a subscriber receives an
        /// instance whose count handler is not yet attached. UnPack, DeserializeObject,
        /// DeserializeObjectVersionSafe and Deserialize(string) all build their fresh object
        /// through this constructor; the copy constructor does not.
        /// </summary>
        public Deposit()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
            InitCreate();
        }
        
        
        /// <summary>
        /// Static hook shared by every Deposit; it is raised only by the parameterless constructor,
        /// so objects made by Deposit(Deposit) and the Clone methods are never reported to it.
        /// </summary>
        [DNotCopy]
        public static System.Action<Deposit> OnObjectCreated;
        /// <summary>
        /// Number this object received in the current pack pass; Pack returns it as
        /// "Deposit#&lt;Pack_Num&gt;" when the object is reached again, and UnPack restores it from
        /// the "Pack_Num" entry.
        /// </summary>
        [DOmit]
        public int Pack_Num;
        /// <summary>
        /// Pass marker for Pack: when it equals the packID passed in, this object already has an
        /// entry in the list for that pass and only its reference string is returned, which keeps
        /// shared or cyclic references from being packed twice.
        /// </summary>
        [DOmit]
        public Int64 Pack_ID;
        /// <summary>
        /// Static registration id exposed through Static_ObjectID; zero means the deposit is not a
        /// registered static object. Deserialize fills it from the "StaticObjectID" key only when
        /// called with isStatic set.
        /// </summary>
        [DEditor]
        public Int64 Deposit_ObjectID;
        
        /// <summary>
        /// Handlers used by DeserializeFieldVersionSafe, one per persisted field, each stored under
        /// two keys: the GetHash of a numeric pair and the GetHash of the field and type names,
        /// matching the two strings SerializeBinVersionSafe writes before each field block.
        /// </summary>
        private static Dictionary<string, DReadDepositField> ReadField;
        
        /// <summary>
        /// Chained assignment makes both keys of a field point to the same lambda. The keys must be
        /// produced by exactly the same Utils.GetHash calls as in SerializeBinVersionSafe;
        /// otherwise the field is reported as not found and skipped using its stored end position.
        /// </summary>
        static Deposit()
        {
            ReadField = new Dictionary<string, DReadDepositField>();
            // Reads a reference-field header: an int of -1 for null, -2 followed by a 64-bit id
            // for a registered static object, an id this reader has already seen for a shared
            // object, or a new id followed by the object's class name and its own version-safe
            // data. The Area, s_Inventory and ResourceItem handlers below follow the same
            // protocol.
            ReadField[Utils.GetHash("Type", "clLocationType")] =
            ReadField[Utils.GetHash(6277298425549916490, 7602695188719878047)] =
            (GBufferReader br, Deposit obj) =>
            {
                int id;
                id = br.ReadInt32();
                if (id == -1)
                {
                    obj.Type = null;
                    return;
                }
                
                // A static id of 0, or one ClassCreator.StaticObjects does not hold, yields null
                // rather than an exception, so data that names a static object absent at load time
                // reads with the field empty.
                if (id == -2)
                {
                    Int64 itemID;
                    itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        obj.Type = (clLocationType)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        obj.Type = null;
                    }
                    return;
                }
                
                // The id was registered earlier in this same read, so the existing instance is
                // reused; two fields that shared one object when written share it again after
                // loading.
                if (br.ContainReadObject(id))
                {
                    obj.Type = (clLocationType)br.GetReadObject(id);
                    return;
                }
                
                // The string consumed here is the class name that the nested object's own writer
                // emits first, as SerializeBinVersionSafe does with "Deposit"; ClassCreator.Create
                // builds an instance from it, and the as-cast leaves the field null when Create
                // yields nothing or an object of another type.
                obj.Type = ClassCreator.Create(br.ReadString()) as clLocationType;
                if (obj.Type != null)
                {
                    // Registration happens before the nested fields are read so that a reference
                    // back to this object from inside its own data resolves to this instance
                    // instead of building a second one.
                    br.AddToReadObject(id, obj.Type);
                    obj.Type.DeserializeBinVersionSafe(br);
                }
                return;
            } ;
            
            ReadField[Utils.GetHash("Coord", "HexCoord")] =
            ReadField[Utils.GetHash(3120476793308239359, 3394243165619188936)] =
            (GBufferReader br, Deposit obj) =>
            {
                // Coord carries no null header; HexCoord reads its own version-safe block straight
                // from the stream.
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
                return;
            } ;
            
            ReadField[Utils.GetHash("Level", "int")] =
            ReadField[Utils.GetHash(1089151617942783956, 1)] =
            (GBufferReader br, Deposit obj) =>
            {
                obj.Level = br.ReadInt32();
                return;
            } ;
            
            ReadField[Utils.GetHash("Visibility", "eVisibility")] =
            ReadField[Utils.GetHash(7718453645108727883, 4882531350087627612)] =
            (GBufferReader br, Deposit obj) =>
            {
                // The stored int is cast without a range check, so a number outside the enum's
                // defined values is kept as it is.
                obj.Visibility = (eVisibility)br.ReadInt32();
                return;
            } ;
            
            ReadField[Utils.GetHash("Area", "Area")] =
            ReadField[Utils.GetHash(4857024335821216909, 6009944713301132909)] =
            (GBufferReader br, Deposit obj) =>
            {
                // Same reference protocol as the Type handler, producing an Area.
                int id;
                id = br.ReadInt32();
                if (id == -1)
                {
                    obj.Area = null;
                    return;
                }
                
                if (id == -2)
                {
                    Int64 itemID;
                    itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        obj.Area = (Area)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        obj.Area = null;
                    }
                    return;
                }
                
                if (br.ContainReadObject(id))
                {
                    obj.Area = (Area)br.GetReadObject(id);
                    return;
                }
                
                obj.Area = ClassCreator.Create(br.ReadString()) as Area;
                if (obj.Area != null)
                {
                    br.AddToReadObject(id, obj.Area);
                    obj.Area.DeserializeBinVersionSafe(br);
                }
                return;
            } ;
            
            ReadField[Utils.GetHash("s_Inventory", "Inventory")] =
            ReadField[Utils.GetHash(3436922002773298620, 2818045275950947232)] =
            (GBufferReader br, Deposit obj) =>
            {
                // Same reference protocol as the Type handler, producing an Inventory.
                int id;
                id = br.ReadInt32();
                if (id == -1)
                {
                    obj.s_Inventory = null;
                    return;
                }
                
                if (id == -2)
                {
                    Int64 itemID;
                    itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        obj.s_Inventory = null;
                    }
                    return;
                }
                
                if (br.ContainReadObject(id))
                {
                    obj.s_Inventory = (Inventory)br.GetReadObject(id);
                    return;
                }
                
                obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                if (obj.s_Inventory != null)
                {
                    br.AddToReadObject(id, obj.s_Inventory);
                    obj.s_Inventory.DeserializeBinVersionSafe(br);
                }
                return;
            } ;
            
            ReadField[Utils.GetHash("Name", "long")] =
            ReadField[Utils.GetHash(280770624639825552, 8)] =
            (GBufferReader br, Deposit obj) =>
            {
                // The "Name" field carries only the tag id as a long, not any text.
                obj.Name_TagID = br.ReadInt64();
                return;
            } ;
            
            ReadField[Utils.GetHash("IsCompleted", "bool")] =
            ReadField[Utils.GetHash(7317764716401925589, 3)] =
            (GBufferReader br, Deposit obj) =>
            {
                // The flag restored here can be overwritten later in the same read, because Count
                // is the last block SerializeBinVersionSafe writes and its setter recomputes
                // IsCompleted.
                obj.IsCompleted = br.ReadBool();
                return;
            } ;
            
            ReadField[Utils.GetHash("ID", "long")] =
            ReadField[Utils.GetHash(3567536618255688389, 8)] =
            (GBufferReader br, Deposit obj) =>
            {
                obj.ID = br.ReadInt64();
                return;
            } ;
            
            ReadField[Utils.GetHash("ResourceItem", "clItemType")] =
            ReadField[Utils.GetHash(5157283223570971400, 1405742100731796767)] =
            (GBufferReader br, Deposit obj) =>
            {
                // Same reference protocol as the Type handler, producing a clItemType.
                int id;
                id = br.ReadInt32();
                if (id == -1)
                {
                    obj.ResourceItem = null;
                    return;
                }
                
                if (id == -2)
                {
                    Int64 itemID;
                    itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        obj.ResourceItem = (clItemType)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        obj.ResourceItem = null;
                    }
                    return;
                }
                
                if (br.ContainReadObject(id))
                {
                    obj.ResourceItem = (clItemType)br.GetReadObject(id);
                    return;
                }
                
                obj.ResourceItem = ClassCreator.Create(br.ReadString()) as clItemType;
                if (obj.ResourceItem != null)
                {
                    br.AddToReadObject(id, obj.ResourceItem);
                    obj.ResourceItem.DeserializeBinVersionSafe(br);
                }
                return;
            } ;
            
            ReadField[Utils.GetHash("Count", "int")] =
            ReadField[Utils.GetHash(545597256767078250, 1)] =
            (GBufferReader br, Deposit obj) =>
            {
                // Assigning through the Count setter raises OnCountChanged; on a Deposit built by
                // the parameterless constructor that runs DepositChanged, so reading Count 0 sets
                // IsCompleted to true even if the stream stored false, and reading Count 7 sets it
                // to false.
                obj.Count = br.ReadInt32();
                return;
            } ;
        }
        
        /// <summary>
        /// Resource type of this deposit: UpdateDeposit and CollectDeposit read its SpawnQuantity
        /// and MaxSpawnQuantity, and CollectDeposit passes it to ItemLogic.CreateItem, so it must
        /// be set before either call. The copy constructor shares it when it is a registered static
        /// object and copies it otherwise.
        /// </summary>
        public clItemType ResourceItem;
        /// <summary>
        /// Backing value for Count; only the setter writes it, so every change goes through
        /// OnCountChanged.
        /// </summary>
        private int f_Count;
        /// <summary>
        /// The setter raises OnCountChanged on every assignment, even when the value does not
        /// change, passing the previous and the new value; assigning 5 over 5 still runs
        /// DepositChanged.
        /// </summary>
        public int Count
        {
            get => f_Count;
            set
            {
                int old = f_Count;
                f_Count = value;
                OnCountChanged?.Invoke(this, old, value);
            }
        }

        /// <summary>
        /// Instance callback receiving sender, old count and new count; InitCreate and
        /// OnAfterDeserialize each add DepositChanged to it.
        /// </summary>
        public DCBAction<Deposit, int, int> OnCountChanged;
        /// <summary>
        /// Keeps IsCompleted equal to "new count is at most zero" and ignores the old value: going
        /// from 3 to 0 marks the deposit completed, 0 to 4 reopens it, and a negative result such
        /// as -2 also counts as completed.
        /// </summary>
        private void DepositChanged(Deposit sender, int oldvalue, int newvalue)
        {
            if (newvalue <= 0)
            {
                this.IsCompleted = true;
                return;
            }
            IsCompleted = false;
        }
        
        /// <summary>
        /// Adds to Count through the setter, so IsCompleted follows. A value of 0 means the amount
        /// comes from DM.Random called with the item's SpawnQuantity and MaxSpawnQuantity; any
        /// other value, negative included, is added as given, so Count 2 with value -5 ends at -3
        /// and marks the deposit completed.
        /// </summary>
        public void UpdateDeposit(int value = 0)
        {
            if (value == 0)
            {
                value = DM.Random(this.ResourceItem.SpawnQuantity, this.ResourceItem.MaxSpawnQuantity);
            }

            this.Count += value;
        }

        /// <summary>
        /// Получение прироста месторождения
        /// </summary>
        public clItem CollectDeposit()
        {
            // The collected amount comes from the same DM.Random call over the spawn range, not
            // from the stored Count, so the item's size does not depend on how much UpdateDeposit
            // has accumulated.
            int count = DM.Random(this.ResourceItem.SpawnQuantity, this.ResourceItem.MaxSpawnQuantity);

            int difficultyModifier = SM.Game.GameSettings.GetDifficultyModifier(Dictionary.Tags_Obj.RESOURCE_MULTIPLICATOR);
            // A modifier of 0 means no scaling here rather than collecting nothing: with a drawn
            // amount of 4, a modifier of 3 gives 12, while 0 leaves 4.
            if (difficultyModifier != 0)
            {
                count *= difficultyModifier;
            }
            
            // 1) удаляем месторождение (оно разрабатывается)
            DestroyLocation();

            // 2) создаем предмет-ресурс
            var item = ItemLogic.CreateItem(this.ResourceItem, count, -1);
                
            // 3) обнуляем количество ресурсов на месторождении
            this.Count = 0;

            // By the time the item is returned, the location has been destroyed, Count is 0 and
            // DepositChanged has set IsCompleted to true.
            return item;
        }
        
        /// <summary>
        /// Shared setup for new objects: runs SetInventoryOwner, then subscribes DepositChanged.
        /// The parameterless constructor calls it after raising OnObjectCreated, and the copy
        /// constructor calls it only after every field, Count included, has been assigned.
        /// </summary>
        private void InitCreate()
        {
            SetInventoryOwner();

            OnCountChanged += DepositChanged;
        }

        /// <summary>
        /// Readers call this after filling the fields, repeating the two setup steps of InitCreate
        /// so that SetInventoryOwner runs against the values just read and later Count changes
        /// update IsCompleted.
        /// </summary>
        void OnAfterDeserialize()
        {
            SetInventoryOwner();

            OnCountChanged += DepositChanged;
        }

        //----------------------------------------------
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Pack compares this id with ClassCreator.StaticObjects to decide whether to emit only a
        /// reference; Deposit_ObjectID supplies it.
        /// </summary>
        public override long Static_ObjectID => Deposit_ObjectID;

        /// <summary>
        /// Forwards to the base list builder but always passes false for goInDeep, whatever the
        /// caller asked for.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Unlike GetFieldList, forwards goInDeep unchanged.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~Deposit()
        {
        }
        
        /// <summary>
        /// Shallow copy into an existing object: every reference field is shared with the source
        /// and ID is copied unchanged, unlike the copy constructor; a null source does nothing.
        /// Count is assigned last through the setter, so when this object's handler is attached
        /// IsCompleted is recomputed afterwards: a source with IsCompleted true and Count 3 leaves
        /// this object not completed.
        /// </summary>
        public void CopyFrom(Deposit obj)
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
            ResourceItem = obj.ResourceItem;
            Count = obj.Count;
        }

        /// <summary>
        /// Copy constructor behind Clone, CloneObject and CloneParent. A reference field whose
        /// object is registered in ClassCreator.StaticObjects under its Static_ObjectID is shared;
        /// any other is duplicated through its type's copy constructor, and value fields are copied
        /// directly. It does not chain to the parameterless constructor, so OnObjectCreated is not
        /// raised.
        /// </summary>
        public Deposit(Deposit obj)
        {
            // With a null source the object keeps its default fields and InitCreate is not
            // reached, so no count handler is attached.
            if (obj == null) return;
            if (obj.Type != null)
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
            else Type = null;
            Coord = obj.Coord;
            Level = obj.Level;
            Visibility = obj.Visibility;
            if (obj.Area != null)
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
            else Area = null;
            if (obj.s_Inventory != null)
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
            else s_Inventory = null;
            Name_TagID = obj.Name_TagID;
            IsCompleted = obj.IsCompleted;
            // ID is not copied: the new object takes a value from Uin.NewUIN, whereas CopyFrom
            // keeps the source's ID.
            ID = Uin.NewUIN;
            if (obj.ResourceItem != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.ResourceItem.Static_ObjectID))
                {
                    ResourceItem = obj.ResourceItem;
                }
                else
                {
                    ResourceItem = new clItemType(obj.ResourceItem);
                }
            }
            else ResourceItem = null;
            // Count is copied before InitCreate subscribes DepositChanged, so this assignment does
            // not touch IsCompleted and the copy keeps the source's flag even when it disagrees
            // with Count.
            Count = obj.Count;

            InitCreate();
        }
        
        /// <summary>
        /// ResourceItem.Clear acts on the referenced object itself, which the copy constructor
        /// shares among deposits when it is a registered static object. Count = 0 goes through the
        /// setter and marks this deposit completed before base.Clear runs.
        /// </summary>
        public override void Clear()
        {
            if (ResourceItem != null)
            {
                ResourceItem.Clear();
            }
            Count = 0;
            
            base.Clear();
        }

        /// <summary>
        /// The three clone methods differ only in declared return type; each returns a new object
        /// from the copy constructor.
        /// </summary>
        public Deposit Clone()
        {
            return (Deposit) new Deposit(this);
        }
        
        public object CloneObject()
        {
            return (Deposit) new Deposit(this);
        }

        public Location CloneParent()
        {
            return (Deposit) new Deposit(this);
        }
        
        //------------------------------------------
        public override List<Dictionary<string, object>> PackObject()
        {
            // Starts an empty list and takes DateTime.Now.Ticks as the pass id, so Pack_ID values
            // stamped by earlier passes normally do not match and every reachable object is packed
            // afresh. UnPackObject reads entry 0 of the resulting list as the root.
            var packList = new List<Dictionary<string, object>>();
            var packID = System.DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string "&lt;type name&gt;#&lt;number&gt;" and puts the data itself
        /// into packList. A registered static object gives its static id, an object already packed
        /// in this pass gives its earlier Pack_Num, and otherwise a new entry is added and filled.
        /// </summary>
        public override System.Object Pack(List<Dictionary<string, object>> packList, Int64 packID)
        {
            // GetType().Name is the runtime type name, so an instance of a derived type is
            // referenced under its own name.
            string name = this.GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return name + "#" + Static_ObjectID;
            }

            if (Pack_ID == packID)
            {
                return name + "#" + Pack_Num;
            }

            var item = new Dictionary<string, object>();
            // The entry is added and Pack_ID and Pack_Num stamped before any field is packed, so a
            // nested object that refers back to this deposit receives the "#<pack_num>" reference
            // instead of recursing without end.
            int pack_num = Global.AddItem(packList, item);
            Pack_ID = packID;
            Pack_Num = pack_num;
            item["Pack_Num"] = pack_num;

            if (Type != null)
            {
                item["Type"] = Type.Pack(packList, packID);
            }


            // Coord is always packed; the fields below are written only when they differ from
            // their default.
            item["Coord"] = Coord.Pack(packList, packID);
            
            // Level 0, Visibility Hidden, IsCompleted false, ID 0 and Count 0 are omitted; UnPack
            // skips missing keys, so those fields keep whatever the freshly constructed Deposit
            // holds.
            if (Level != 0)
            {
                item["Level"] = Level;
            }


            if (Visibility != eVisibility.Hidden)
            {
                item["Visibility"] = Visibility;
            }

            if (Area != null)
            {
                item["Area"] = Area.Pack(packList, packID);
            }

            if (s_Inventory != null)
            {
                item["s_Inventory"] = s_Inventory.Pack(packList, packID);
            }

            // Presence is decided by Name, but the value written is Name_TagID as a decimal
            // string, which UnPack parses back with Convert.ToInt64.
            if (Name != null)
            {
                item["Name"] = Name_TagID.ToString();
            }

            if (IsCompleted != false)
            {
                item["IsCompleted"] = IsCompleted;
            }

            // ID is stored as a string as well; UnPack converts it back with Convert.ToInt64.
            if (ID != 0)
            {
                item["ID"] = ID.ToString();
            }

            if (ResourceItem != null)
            {
                item["ResourceItem"] = ResourceItem.Pack(packList, packID);
            }

            if (Count != 0)
            {
                item["Count"] = Count;
            }



            // Reference to the entry just filled, for example "Deposit#3" when Global.AddItem
            // returned 3; UnPack uses that number as an index into packList.
            return name + "#" + pack_num;
        }

        /// <summary>
        /// Rebuilds a deposit from a packed list, taking entry 0 as the root; a null or empty list,
        /// or a null first entry, gives null. objList is created once here and shared by all nested
        /// UnPack calls so repeated references resolve to one instance.
        /// </summary>
        public static Deposit UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (Deposit) Deposit.UnPack(packList, 0, objList);
            }
            else return null;
        }
        
        /// <summary>
        /// An id with any bit set above the low 32 bits is treated as a static object id and looked
        /// up in ClassCreator.StaticObjects, giving null when absent; other ids are indexes into
        /// packList, so 5 means packList[5] while 4294967296 is a static id.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, Int64 id,
            Dictionary<int, object> objList)
        {
            object item = null;
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }

                return null;
            }

            int ind_id = (int) id;

            // An index already built during this unpack is returned as is, which keeps shared and
            // cyclic references pointing to one object.
            if (objList.TryGetValue(ind_id, out item))
            {
                return item;
            }

            // An index past the end of packList yields null.
            if (ind_id < packList.Count)
            {
                var itemInfo = packList[ind_id];

                // The new object is stored in objList before its fields are read, so nested
                // entries that refer back to this index receive this instance.
                var res = new Deposit();
                objList[ind_id] = res;
                if (itemInfo.TryGetValue("Pack_Num", out item))
                {
                    res.Pack_Num = Convert.ToInt32(item);
                }

                if (itemInfo.TryGetValue("Type", out item))
                {
                    res.Type = (clLocationType)ClassCreator.UnPack(item, packList, objList);
                }


                if (itemInfo.TryGetValue("Coord", out item))
                {
                    res.Coord = (HexCoord)ClassCreator.UnPack(item, packList, objList);
                }


                if (itemInfo.TryGetValue("Level", out item))
                {
                    res.Level = Convert.ToInt32(item);
                }


                if (itemInfo.TryGetValue("Visibility", out item))
                {
                    // Pack stored the enum value itself, and it is parsed here from its string
                    // form; when parsing fails Enum.TryParse resets eValue to the enum's zero
                    // value, not to Hidden.
                    eVisibility eValue = eVisibility.Hidden;
                    if (itemInfo.TryGetValue("Visibility", out item))
                    {
                        Enum.TryParse<eVisibility>(Convert.ToString(item), out eValue);
                    }

                    res.Visibility = eValue;
                }


                if (itemInfo.TryGetValue("Area", out item))
                {
                    res.Area = (Area)ClassCreator.UnPack(item, packList, objList);
                }


                if (itemInfo.TryGetValue("s_Inventory", out item))
                {
                    res.s_Inventory = (Inventory)ClassCreator.UnPack(item, packList, objList);
                }


                if (itemInfo.TryGetValue("Name", out item))
                {
                    // Pack wrote the tag id as a string, so Convert.ToInt64 parses it here.
                    res.Name_TagID = Convert.ToInt64(item);
                }


                if (itemInfo.TryGetValue("IsCompleted", out item))
                {
                    res.IsCompleted = Convert.ToBoolean(item);
                }


                if (itemInfo.TryGetValue("ID", out item))
                {
                    res.ID = Convert.ToInt64(item);
                }


                if (itemInfo.TryGetValue("ResourceItem", out item))
                {
                    res.ResourceItem = (clItemType)ClassCreator.UnPack(item, packList, objList);
                }


                if (itemInfo.TryGetValue("Count", out item))
                {
                    // Count is the last stored field and goes through the setter, so on this
                    // freshly built object IsCompleted is recomputed from it; when Count was 0 and
                    // therefore omitted, the setter is not called and IsCompleted keeps its
                    // unpacked value.
                    res.Count = Convert.ToInt32(item);
                }


                
                // Runs after every field has been set, so SetInventoryOwner sees the unpacked
                // values.
                res.OnAfterDeserialize();

                return res;
            }
            else return null;
        }
        //----------------------------- SerializeBin ------------------------------

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        
        /// <summary>
        /// Writes the positional format into an in-memory GBufferWriter and returns its bytes; the
        /// Zip variant passes the same bytes through Utils.CompressData, and the file variants
        /// write either form with File.WriteAllBytes.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        
        public override byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Fields follow in a fixed order with no names or lengths, so DeserializeBin must read
        /// exactly this sequence; adding, removing or reordering a field here needs the same change
        /// there and leaves data written in the old order unreadable.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The class name goes first: a nested reader passes it to ClassCreator.Create, and the
            // byte[] readers skip it with ReadString.
            bw.Write("Deposit");
            
            {
                // Reference header: -1 for null, -2 followed by the 64-bit Static_ObjectID for a
                // static object, otherwise the object's HashID. The full object follows only the
                // first time that HashID is written through this writer; later occurrences are the
                // bare number, which DeserializeBin resolves through ContainReadObject.
                if (Type == null) bw.Write(-1);
                else if (Type.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Type.Static_ObjectID);
                }
                else
                {
                    int hash_id = Type.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        // The HashID is recorded before the nested object is written, so a
                        // reference back to it from inside that object is written as the bare id.
                        bw.AddToSaveObject(hash_id);
                        Type.SerializeBin(bw);
                    }
                }
            }
            
            
            //Coord
            Coord.SerializeBin(bw);
            
            // Level and Visibility are written as 32-bit ints, Visibility as its underlying enum
            // number.
            bw.Write((int) Level);
            
            bw.Write((int) Visibility);
            
            //Area
            {
                if (Area == null) bw.Write(-1);
                else if (Area.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Area.Static_ObjectID);
                }
                else
                {
                    int hash_id = Area.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        bw.AddToSaveObject(hash_id);
                        Area.SerializeBin(bw);
                    }
                }
            }
            
            //s_Inventory
            {
                if (s_Inventory == null) bw.Write(-1);
                else if (s_Inventory.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(s_Inventory.Static_ObjectID);
                }
                else
                {
                    int hash_id = s_Inventory.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        bw.AddToSaveObject(hash_id);
                        s_Inventory.SerializeBin(bw);
                    }
                }
            }
            
            
            //Name
            bw.Write(Name_TagID);
            
            bw.Write(IsCompleted);
            
            bw.Write(ID);
            
            //ResourceItem
            {
                if (ResourceItem == null) bw.Write(-1);
                else if (ResourceItem.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(ResourceItem.Static_ObjectID);
                }
                else
                {
                    int hash_id = ResourceItem.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        bw.AddToSaveObject(hash_id);
                        ResourceItem.SerializeBin(bw);
                    }
                }
            }
            
            
            //Count
            bw.Write(Count);
            
        }
        
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        
        public override byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// After the class name and the field count, each field is written as two key strings, a
        /// placeholder int, the payload, and then the placeholder is overwritten with the stream
        /// position where the payload ends. A reader that knows neither key can jump to that
        /// position and go on.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Deposit");
            // The count must equal the number of field blocks written below, 11 here;
            // DeserializeBinVersionSafe reads exactly as many blocks as this number says.
            bw.Write(11); //Количество полей
            
            int lengthPos, currPos;
            //Type
            bw.Write(Utils.GetHash(6277298425549916490, 7602695188719878047));
            bw.Write(Utils.GetHash("Type", "clLocationType"));
            // lengthPos holds where the placeholder sits; the value later patched in is an
            // absolute end position, not a length.
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            {
                if (Type == null) bw.Write(-1);
                else if (Type.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Type.Static_ObjectID);
                }
                else
                {
                    int hash_id = Type.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        bw.AddToSaveObject(hash_id);
                        // Nested objects use their own version-safe writer, so their fields can be
                        // skipped the same way.
                        Type.SerializeBinVersionSafe(bw);
                    }
                }
            }
            
            // Back-patching: with the placeholder at position 40 and the payload ending at 57, the
            // writer seeks to 40, writes 57, and returns to 57 so the next field block starts
            // there.
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //Coord
            bw.Write(Utils.GetHash(3120476793308239359, 3394243165619188936));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            // Coord has no reference header, matching the Coord handler in ReadField.
            Coord.SerializeBinVersionSafe(bw);
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //Level
            bw.Write(Utils.GetHash(1089151617942783956, 1));
            bw.Write(Utils.GetHash("Level", "int"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            bw.Write((int) Level);
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //Visibility
            bw.Write(Utils.GetHash(7718453645108727883, 4882531350087627612));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            bw.Write((int) Visibility);
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //Area
            bw.Write(Utils.GetHash(4857024335821216909, 6009944713301132909));
            bw.Write(Utils.GetHash("Area", "Area"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            {
                if (Area == null) bw.Write(-1);
                else if (Area.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Area.Static_ObjectID);
                }
                else
                {
                    int hash_id = Area.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        bw.AddToSaveObject(hash_id);
                        Area.SerializeBinVersionSafe(bw);
                    }
                }
            }
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //s_Inventory
            bw.Write(Utils.GetHash(3436922002773298620, 2818045275950947232));
            bw.Write(Utils.GetHash("s_Inventory", "Inventory"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            {
                if (s_Inventory == null) bw.Write(-1);
                else if (s_Inventory.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(s_Inventory.Static_ObjectID);
                }
                else
                {
                    int hash_id = s_Inventory.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        bw.AddToSaveObject(hash_id);
                        s_Inventory.SerializeBinVersionSafe(bw);
                    }
                }
            }
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //Name
            bw.Write(Utils.GetHash(280770624639825552, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            bw.Write(Name_TagID);
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //IsCompleted
            bw.Write(Utils.GetHash(7317764716401925589, 3));
            bw.Write(Utils.GetHash("IsCompleted", "bool"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            bw.Write(IsCompleted);
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //ID
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            bw.Write(ID);
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //ResourceItem
            bw.Write(Utils.GetHash(5157283223570971400, 1405742100731796767));
            bw.Write(Utils.GetHash("ResourceItem", "clItemType"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            {
                if (ResourceItem == null) bw.Write(-1);
                else if (ResourceItem.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(ResourceItem.Static_ObjectID);
                }
                else
                {
                    int hash_id = ResourceItem.HashID;
                    bw.Write(hash_id);
                    if (!bw.ContainSavedObject(hash_id))
                    {
                        bw.AddToSaveObject(hash_id);
                        ResourceItem.SerializeBinVersionSafe(bw);
                    }
                }
            }
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
            
            //Count
            bw.Write(Utils.GetHash(545597256767078250, 1));
            bw.Write(Utils.GetHash("Count", "int"));
            lengthPos = bw.Position;
            bw.Write(lengthPos);
            
            bw.Write(Count);
            
            currPos = bw.Position;
            bw.Position = lengthPos;
            bw.Write(currPos);
            bw.Position = currPos;
        }
        
        //----------------------------- DeserializeBin ------------------------------
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        /// <summary>
        /// Consumes the leading class name with ReadString and then reads the fields; nothing
        /// checks that the name is "Deposit". The Zip variant decompresses with
        /// Utils.DecompressData first.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads in exactly SerializeBin's order. Reference headers follow the same -1, -2, seen id
        /// and new object rules as the ReadField handlers, but nested objects are read with their
        /// positional DeserializeBin.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int id = 0;
            
            //Type
            {
                id = br.ReadInt32();
                if (id == -1)
                {
                    Type = null;
                }
                else if (id == -2)
                {
                    Int64 itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        Type = (clLocationType)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        Type = null;
                    }
                }
                else if (br.ContainReadObject(id))
                {
                    Type = (clLocationType)br.GetReadObject(id);
                }
                else
                {
                    // Consumes the class name that the nested SerializeBin wrote first and builds
                    // the instance from it.
                    Type = ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (Type != null)
                    {
                        br.AddToReadObject(id, Type);
                        Type.DeserializeBin(br);
                    }
                }
            }
            
            
            //Coord
            Coord = HexCoord.DeserializeObjectVersionSafe(br);
            
            Level = br.ReadInt32();
            
            Visibility = (eVisibility)br.ReadInt32();
            
            //Area
            {
                id = br.ReadInt32();
                if (id == -1)
                {
                    Area = null;
                }
                else if (id == -2)
                {
                    Int64 itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        Area = (Area)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        Area = null;
                    }
                }
                else if (br.ContainReadObject(id))
                {
                    Area = (Area)br.GetReadObject(id);
                }
                else
                {
                    Area = ClassCreator.Create(br.ReadString()) as Area;
                    if (Area != null)
                    {
                        br.AddToReadObject(id, Area);
                        Area.DeserializeBin(br);
                    }
                }
            }
            
            //s_Inventory
            {
                id = br.ReadInt32();
                if (id == -1)
                {
                    s_Inventory = null;
                }
                else if (id == -2)
                {
                    Int64 itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        s_Inventory = (Inventory)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        s_Inventory = null;
                    }
                }
                else if (br.ContainReadObject(id))
                {
                    s_Inventory = (Inventory)br.GetReadObject(id);
                }
                else
                {
                    s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                    if (s_Inventory != null)
                    {
                        br.AddToReadObject(id, s_Inventory);
                        s_Inventory.DeserializeBin(br);
                    }
                }
            }
            
            
            Name_TagID = br.ReadInt64();
            
            IsCompleted = br.ReadBool();
            
            ID = br.ReadInt64();
            
            //ResourceItem
            {
                id = br.ReadInt32();
                if (id == -1)
                {
                    ResourceItem = null;
                }
                else if (id == -2)
                {
                    Int64 itemID = br.ReadInt64();
                    if (itemID != 0 && ClassCreator.StaticObjects.ContainsKey(itemID))
                    {
                        ResourceItem = (clItemType)ClassCreator.StaticObjects[itemID];
                    }
                    else
                    {
                        ResourceItem = null;
                    }
                }
                else if (br.ContainReadObject(id))
                {
                    ResourceItem = (clItemType)br.GetReadObject(id);
                }
                else
                {
                    ResourceItem = ClassCreator.Create(br.ReadString()) as clItemType;
                    if (ResourceItem != null)
                    {
                        br.AddToReadObject(id, ResourceItem);
                        ResourceItem.DeserializeBin(br);
                    }
                }
            }
            
            // Count is read last through the setter, so on an object with the handler attached
            // IsCompleted is recomputed from it, overriding the flag read a few fields earlier.
            Count = br.ReadInt32();
            
            OnAfterDeserialize();
        }
        
        /// <summary>
        /// Skips the leading class name and fills a new Deposit; the GBufferReader overload expects
        /// the name already consumed.
        /// </summary>
        public static Deposit DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return Deposit.DeserializeObject(br);
            }
        }
        
        public static Deposit DeserializeObject(GBufferReader br)
        {
            Deposit obj = new Deposit();
            obj.DeserializeBin(br);
            return obj;
        }

        //----------------------------- DeserializeBinVersionSafe ------------------------------
        
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                // The reader must stand just after the class name: the byte[] overloads skip it
                // themselves, and a nested read has consumed it in ClassCreator.Create. The count
                // from the stream, not the 11 this class writes, bounds the loop, so data with
                // more or fewer fields still loads.
                int fieldCount = br.ReadInt32();
                for (int fieldNum = 0; fieldNum < fieldCount; ++fieldNum)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop: fields read before it keep their new values, the
                // rest keep their previous ones, the message goes to Error.AddError, and the
                // caller only sees false.
                res = false;
                Error.AddError(ex.Message, "");
                
            }
            // Runs after a failure as well, so the count handler and SetInventoryOwner are applied
            // whatever was read.
            OnAfterDeserialize();
            return res;
        }


        //----------------------------- DeserializeFieldVersionSafe ------------------------------
        private delegate void DReadDepositField(GBufferReader br, Deposit obj);

        /// <summary>
        /// Reads the block header written by SerializeBinVersionSafe: numeric-pair key, name key,
        /// end position. Lookup tries the numeric key, then the name key, then skips the block.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldID = br.ReadString();
            string fieldName = br.ReadString();
            int next_position = br.ReadInt32();
            if (ReadField.ContainsKey(fieldID))
            {
                // A known handler reads its payload itself; next_position is used only when the
                // block is skipped.
                ReadField[fieldID](br, this);
            }
            else
            {
                // The first miss is reported through Error.AddError even when the name key then
                // succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID " + "Deposit." + fieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fieldName))
                {
                    ReadField[fieldName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName " + "Deposit." + fieldName + " not found. Goto next field.", "");
                    // Unknown under both keys: the reader jumps to the stored end position, past
                    // the payload, so the next block header is read from the right place.
                    br.Position = next_position;
                }
            }
        }
        
        //----------------------------- DeserializeBinVersionSafe ------------------------------
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
        /// <summary>
        /// Skips the class name and reads the tagged fields; the bool result of the reader overload
        /// is discarded here.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        
        public static Deposit DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return Deposit.DeserializeObjectVersionSafe(br);
            }
        }
        
        public static Deposit DeserializeObjectVersionSafe(GBufferReader br)
        {
            Deposit obj = new Deposit();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Adds this object's share to the progress maximum, following Save's decisions one for
        /// one: one unit each for the opening and closing items, one per scalar that is not at its
        /// default, one per reference written as a static id or a back-reference, and a recursive
        /// count for each nested object written in full the first time.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            
            if (Type != null)
            {
                if (Type.clLocationType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Type.GetHashCode()))
                {
                    // Nested objects are identified by GetHashCode in pc.ObjSet, the same key Save
                    // uses in fs.ObjSet, and the hash is recorded before recursing so a cycle is
                    // counted once.
                    pc.ObjSet.Add(Type.GetHashCode());
                    Type.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }
            
            Coord.CalcMaxSize(pc);
            
            if (Level != 0)
            {
                pc.IncMax(1);
            }
            
            if (Visibility != eVisibility.Hidden)
            {
                pc.IncMax(1);
            }
            
            if (Area != null)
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
                else pc.IncMax(1);
            }
            
            if (s_Inventory != null)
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
                else pc.IncMax(1);
            }
            
            if (Name_TagID != 0)
            {
                pc.IncMax(1);
            }
            
            if (IsCompleted != false)
            {
                pc.IncMax(1);
            }
            
            if (ID != 0)
            {
                pc.IncMax(1);
            }
            
            if (ResourceItem != null)
            {
                if (ResourceItem.clItemType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(ResourceItem.GetHashCode()))
                {
                    pc.ObjSet.Add(ResourceItem.GetHashCode());
                    ResourceItem.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }
            
            if (Count != 0)
            {
                pc.IncMax(1);
            }
            
            pc.MaxValue += 1;
        }
        
        /// <summary>
        /// The progress maximum is computed only when prg is given; the whole item stream is built
        /// in memory and written with one File.WriteAllBytes call, whereas SaveStr hands the file
        /// name to FileStringSaver.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            byte[] buff = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The root is written with the same class id string used in its opening item and
                // its hash code, cast to uint, as Hash.
                this.Save(fs, "Deposit", "171D7151B4057EFF", ((uint)this.GetHashCode()).ToString(), "");
                buff = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buff);
        }
        
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (var fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "Deposit", "171D7151B4057EFF", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        
        /// <summary>
        /// Writes one object as an item stream: an 'O' item opening it, one 'P' item per stored
        /// field, nested objects as their own sequences, and a closing 'E' item carrying objID.
        /// Each FieldID string here must match a case label in Load, or Load ignores that field.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID writes a bare opening item without class or field ids.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "171D7151B4057EFF", FieldID = objID, KeyValue = key, Hash = objHash});
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
            }
            //Type
            if (Type != null)
            {
                // Reference fields take one of three forms: a nonzero static id gives a 'P' item
                // with StaticID, the first occurrence in this save gives a full nested Save under
                // the field name, and later occurrences give a 'P' item carrying only Hash. Load
                // resolves these forms in the same order.
                if (Type.clLocationType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A", StaticID = Type.clLocationType_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(Type.GetHashCode()))
                {
                    // Added to fs.ObjSet before the nested Save so that a cycle back to this
                    // object writes a Hash item instead of recursing.
                    fs.ObjSet.Add(Type.GetHashCode());
                    Type.Save(fs, "Type", "571D71A8D405894A", ((uint)Type.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A"});
                }
            }
            
            //Coord
            Coord.Save(fs, "Coord", "2B4E291C4AFCD5FF", ((uint)Coord.GetHashCode()).ToString(), "");

            //Level
            if (Level != 0)
            {
                // Scalars at their default are not written at all; Load then leaves such a field
                // as it was.
                fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "0F1D71A03E0587D4", Value = Level.ToString()});
            }
            
            //Visibility
            if (Visibility != eVisibility.Hidden)
            {
                fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "6B1D74B23406504B", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString()});
            }

            //Area
            if (Area != null)
            {
                if (Area.Area_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Area", ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "43679DE65A0D1C8D", StaticID = Area.Area_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(Area.GetHashCode()))
                {
                    fs.ObjSet.Add(Area.GetHashCode());
                    Area.Save(fs, "Area", "43679DE65A0D1C8D", ((uint)Area.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "Area", Hash = ((uint)Area.GetHashCode()).ToString(), ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "43679DE65A0D1C8D"});
                }
            }
            
            //s_Inventory
            if (s_Inventory != null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "s_Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2FB2665A1806CDBC", StaticID = s_Inventory.Inventory_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    fs.ObjSet.Add(s_Inventory.GetHashCode());
                    s_Inventory.Save(fs, "s_Inventory", "2FB2665A1806CDBC", ((uint)s_Inventory.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "s_Inventory", Hash = ((uint)s_Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2FB2665A1806CDBC"});
                }
            }

            //Name
            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "03E57F6541057690", Value = Name_TagID.ToString()});
            }
            
            //IsCompleted
            if (IsCompleted != false)
            {
                fs.Write(new FSItem('P') { Name = "IsCompleted", FieldType = "Bool", FieldID = "658DEC3D07061DD5", Value = IsCompleted.ToString()});
            }
            
            //ID
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
            }

            //ResourceItem
            if (ResourceItem != null)
            {
                if (ResourceItem.clItemType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "ResourceItem", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "479259C473077B08", StaticID = ResourceItem.clItemType_ObjectID.ToString()});
                }
                else if (!fs.ObjSet.Contains(ResourceItem.GetHashCode()))
                {
                    fs.ObjSet.Add(ResourceItem.GetHashCode());
                    ResourceItem.Save(fs, "ResourceItem", "479259C473077B08", ((uint)ResourceItem.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "ResourceItem", Hash = ((uint)ResourceItem.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "479259C473077B08"});
                }
            }
            
            //Count
            if (Count != 0)
            {
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", FieldID = "079259D078077F6A", Value = Count.ToString()});
            }
            
            // Closing item; the Load loop of this object stops when it reads an 'E'.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }
        
        /// <summary>
        /// Reads the file into memory and loads it; a missing file leaves the object unchanged and
        /// reports nothing. LoadStr does the same through the loader's file-name constructor.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }   
        
        /// <summary>
        /// Reads items until an 'E' or end of input and dispatches on FieldID; an item whose
        /// FieldID matches no case is passed over. For the root, the opening 'O' item written by
        /// Save(fileName) matches no case and is skipped this way; Load does not call
        /// OnAfterDeserialize.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {

            while (!sr.EndFile)
            {
                var fsItem = sr.Read();
                // The first 'E' seen by this loop ends the object.
                if (fsItem.Mode == 'E') break;
                switch (fsItem.FieldID)
                {
                    case "571D71A8D405894A":
                    {
                        FSItem item0 = fsItem;

                        //Type
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "698232FE4B383F9F")
                        {
                            if (item0.Mode == 'E' && item0.FieldID == "571D71A8D405894A") continue;
                            long id;
                            uint hash;
                            clLocationType obj;
                            id = 0;
                            hash = 0;
                            obj = null;
                            // Resolution order for a reference field: StaticID in
                            // ClassCreator.StaticObjects, then an object already loaded under Hash
                            // in sr.Objects, then, only when the item opens a nested object rather
                            // than being a 'P' reference, a new instance loaded from the following
                            // items.
                            if (!string.IsNullOrEmpty(item0.StaticID) && item0.StaticID != "0")
                                Int64.TryParse(item0.StaticID, out id);
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj = (clLocationType)ClassCreator.StaticObjects[id];
                            else
                            {
                                if (!string.IsNullOrEmpty(item0.Hash) && item0.Hash != "0")
                                    UInt32.TryParse(item0.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (clLocationType) sr.Objects[hash];
                                }
                                else
                                {
                                    
                                    // A 'P' item whose static id and hash both fail to resolve
                                    // leaves obj null, so the field is set to null.
                                    if (item0.Mode != 'P')
                                    {
                                        obj = new clLocationType();
                                        // Registered under its hash before its own items are read,
                                        // so references back to it from inside resolve to this
                                        // instance.
                                        if (hash != 0) sr.Objects[hash] = obj; 
                                        obj.Load(sr);
                                    } 
                                }
                            }
                            Type = obj;
                        }
                        else
                        {    
                            if (item0.Mode == 'E' && !(item0.Mode == 'E' && item0.FieldID != "571D71A8D405894A")) continue;
                            // Mismatched type or class id: the field is not assigned and items are
                            // read past until an 'E' whose FieldID equals this field's id; the
                            // negated test reduces to Mode 'E' with that FieldID.
                            do {
                                item0 = sr.Read();
                                if (item0.Mode == 'E' && !(item0.FieldID != "571D71A8D405894A")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "2B4E291C4AFCD5FF":
                    {
                        FSItem item1 = fsItem;

                        //Coord
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "2F1AC62CF80774C8")
                        {
                            if (item1.Mode == 'E' && item1.FieldID == "2B4E291C4AFCD5FF") continue;
                            // Coord reads its own items from the loader through HexCoord's
                            // constructor.
                            Coord = new HexCoord(sr);
                        }
                        else
                        {    
                            if (item1.Mode == 'E' && !(item1.Mode == 'E' && item1.FieldID != "2B4E291C4AFCD5FF")) continue;
                            do {
                                item1 = sr.Read();
                                if (item1.Mode == 'E' && !(item1.FieldID != "2B4E291C4AFCD5FF")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "0F1D71A03E0587D4":
                    {
                        FSItem item2 = fsItem;

                        //Level
                        if (fsItem.FieldType == "Int")
                        {
                            if (item2.Mode == 'E' && item2.FieldID == "0F1D71A03E0587D4") continue;
                            // AsInt converts the item's text value; Name and ID use AsLong and
                            // IsCompleted uses AsBool in the cases below.
                            Level = item2.AsInt();
                        }
                        else
                        {    
                            if (item2.Mode == 'E' && !(item2.Mode == 'E' && item2.FieldID != "0F1D71A03E0587D4")) continue;
                            do {
                                item2 = sr.Read();
                                if (item2.Mode == 'E' && !(item2.FieldID != "0F1D71A03E0587D4")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "6B1D74B23406504B":
                    {
                        FSItem item3 = fsItem;

                        //Visibility
                        if (fsItem.FieldType == "Enum" && fsItem.ClassID == "43C23C64E6AE735C")
                        {
                            if (item3.Mode == 'E' && item3.FieldID == "6B1D74B23406504B") continue;
                            var eVal = eVisibility.Hidden;
                            // An empty value leaves Hidden; a failed parse resets eVal to the
                            // enum's zero value.
                            if (!string.IsNullOrEmpty(item3.Value)) Enum.TryParse<eVisibility>(item3.Value, out eVal);
                            Visibility = eVal;
                        }
                        else
                        {    
                            if (item3.Mode == 'E' && !(item3.Mode == 'E' && item3.FieldID != "6B1D74B23406504B")) continue;
                            do {
                                item3 = sr.Read();
                                if (item3.Mode == 'E' && !(item3.FieldID != "6B1D74B23406504B")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "43679DE65A0D1C8D":
                    {
                        FSItem item4 = fsItem;

                        //Area
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "53679CDFEC0D066D")
                        {
                            if (item4.Mode == 'E' && item4.FieldID == "43679DE65A0D1C8D") continue;
                            long id;
                            uint hash;
                            Area obj;
                            id = 0;
                            hash = 0;
                            obj = null;
                            if (!string.IsNullOrEmpty(item4.StaticID) && item4.StaticID != "0")
                                Int64.TryParse(item4.StaticID, out id);
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj = (Area)ClassCreator.StaticObjects[id];
                            else
                            {
                                if (!string.IsNullOrEmpty(item4.Hash) && item4.Hash != "0")
                                    UInt32.TryParse(item4.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (Area) sr.Objects[hash];
                                }
                                else
                                {
                                    
                                    if (item4.Mode != 'P')
                                    {
                                        obj = new Area();
                                        if (hash != 0) sr.Objects[hash] = obj; 
                                        obj.Load(sr);
                                    } 
                                }
                            }
                            Area = obj;
                        }
                        else
                        {    
                            if (item4.Mode == 'E' && !(item4.Mode == 'E' && item4.FieldID != "43679DE65A0D1C8D")) continue;
                            do {
                                item4 = sr.Read();
                                if (item4.Mode == 'E' && !(item4.FieldID != "43679DE65A0D1C8D")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "2FB2665A1806CDBC":
                    {
                        FSItem item5 = fsItem;

                        //s_Inventory
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "271BB53F72061BA0")
                        {
                            if (item5.Mode == 'E' && item5.FieldID == "2FB2665A1806CDBC") continue;
                            long id;
                            uint hash;
                            Inventory obj;
                            id = 0;
                            hash = 0;
                            obj = null;
                            if (!string.IsNullOrEmpty(item5.StaticID) && item5.StaticID != "0")
                                Int64.TryParse(item5.StaticID, out id);
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj = (Inventory)ClassCreator.StaticObjects[id];
                            else
                            {
                                if (!string.IsNullOrEmpty(item5.Hash) && item5.Hash != "0")
                                    UInt32.TryParse(item5.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (Inventory) sr.Objects[hash];
                                }
                                else
                                {
                                    
                                    if (item5.Mode != 'P')
                                    {
                                        obj = new Inventory();
                                        if (hash != 0) sr.Objects[hash] = obj; 
                                        obj.Load(sr);
                                    } 
                                }
                            }
                            s_Inventory = obj;
                        }
                        else
                        {    
                            if (item5.Mode == 'E' && !(item5.Mode == 'E' && item5.FieldID != "2FB2665A1806CDBC")) continue;
                            do {
                                item5 = sr.Read();
                                if (item5.Mode == 'E' && !(item5.FieldID != "2FB2665A1806CDBC")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "03E57F6541057690":
                    {
                        FSItem item6 = fsItem;

                        //Name
                        if (fsItem.FieldType == "Long")
                        {
                            if (item6.Mode == 'E' && item6.FieldID == "03E57F6541057690") continue;
                            Name_TagID = item6.AsLong();
                        }
                        else
                        {    
                            if (item6.Mode == 'E' && !(item6.Mode == 'E' && item6.FieldID != "03E57F6541057690")) continue;
                            do {
                                item6 = sr.Read();
                                if (item6.Mode == 'E' && !(item6.FieldID != "03E57F6541057690")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "658DEC3D07061DD5":
                    {
                        FSItem item7 = fsItem;

                        //IsCompleted
                        if (fsItem.FieldType == "Bool")
                        {
                            if (item7.Mode == 'E' && item7.FieldID == "658DEC3D07061DD5") continue;
                            IsCompleted = item7.AsBool();
                        }
                        else
                        {    
                            if (item7.Mode == 'E' && !(item7.Mode == 'E' && item7.FieldID != "658DEC3D07061DD5")) continue;
                            do {
                                item7 = sr.Read();
                                if (item7.Mode == 'E' && !(item7.FieldID != "658DEC3D07061DD5")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "31826FA7165422C5":
                    {
                        FSItem item8 = fsItem;

                        //ID
                        if (fsItem.FieldType == "Long")
                        {
                            if (item8.Mode == 'E' && item8.FieldID == "31826FA7165422C5") continue;
                            ID = item8.AsLong();
                        }
                        else
                        {    
                            if (item8.Mode == 'E' && !(item8.Mode == 'E' && item8.FieldID != "31826FA7165422C5")) continue;
                            do {
                                item8 = sr.Read();
                                if (item8.Mode == 'E' && !(item8.FieldID != "31826FA7165422C5")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "479259C473077B08":
                    {
                        FSItem item9 = fsItem;

                        //ResourceItem
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "138232FE1FEE1D1F")
                        {
                            if (item9.Mode == 'E' && item9.FieldID == "479259C473077B08") continue;
                            long id;
                            uint hash;
                            clItemType obj;
                            id = 0;
                            hash = 0;
                            obj = null;
                            if (!string.IsNullOrEmpty(item9.StaticID) && item9.StaticID != "0")
                                Int64.TryParse(item9.StaticID, out id);
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj = (clItemType)ClassCreator.StaticObjects[id];
                            else
                            {
                                if (!string.IsNullOrEmpty(item9.Hash) && item9.Hash != "0")
                                    UInt32.TryParse(item9.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (clItemType) sr.Objects[hash];
                                }
                                else
                                {
                                    
                                    if (item9.Mode != 'P')
                                    {
                                        obj = new clItemType();
                                        if (hash != 0) sr.Objects[hash] = obj; 
                                        obj.Load(sr);
                                    } 
                                }
                            }
                            ResourceItem = obj;
                        }
                        else
                        {    
                            if (item9.Mode == 'E' && !(item9.Mode == 'E' && item9.FieldID != "479259C473077B08")) continue;
                            do {
                                item9 = sr.Read();
                                if (item9.Mode == 'E' && !(item9.FieldID != "479259C473077B08")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                    
                    case "079259D078077F6A":
                    {
                        FSItem itema = fsItem;

                        //Count
                        if (fsItem.FieldType == "Int")
                        {
                            if (itema.Mode == 'E' && itema.FieldID == "079259D078077F6A") continue;
                            // Set through the setter, so a handler already attached, such as the
                            // one from the parameterless constructor, recomputes IsCompleted from
                            // the loaded Count.
                            Count = itema.AsInt();
                        }
                        else
                        {    
                            if (itema.Mode == 'E' && !(itema.Mode == 'E' && itema.FieldID != "079259D078077F6A")) continue;
                            do {
                                itema = sr.Read();
                                if (itema.Mode == 'E' && !(itema.FieldID != "079259D078077F6A")) break;
                            } while (!sr.EndFile);
                        }

                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Parses the text, takes the "Deposit" object from the root and overlays it only when it
        /// has at least one field; the root is freed in the finally block whether the overlay
        /// succeeds or throws, and a missing root does nothing.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (var fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    var sr = fs.RootObject.ReadObject("Deposit");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            LoadMod(sr);
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        fs.RootObject.Free();
                    }
                }
            }
        }
        
        /// <summary>
        /// Partial overlay. ValueID resolves through AllStaticObjects, and an unknown or 0 id
        /// leaves the field unchanged. Without a ValueID, the nested object is updated in place
        /// from its own item, and a null field is left null.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // Only keys present in the item are applied; absent keys leave fields untouched,
            // unlike Deserialize, which resets them first. ValueID lookups use
            // ClassCreator.AllStaticObjects rather than the StaticObjects used by the other
            // readers, and a present Count goes through the setter, so IsCompleted follows it.
            if (sr == null) return;
            long id = 0;
            ReadItem objItem = null;
            string txt = "";
            //Type
            if (sr.Exists("Type"))
            {
                objItem = sr.ReadObject("Type");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Type = (clLocationType)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        if (Type != null) Type.LoadMod(objItem);
                    }
                }
            }
            //Coord
            if (sr.Exists("Coord"))
            {
                // Coord is updated in place from its sub-item rather than replaced.
                Coord.LoadMod(sr.ReadObject("Coord"));
            }
            //Level
            if (sr.Exists("Level")) Level = sr.ReadInt32("Level");


            //Visibility
            if (sr.Exists("Visibility"))
            {
                // A present but empty Visibility value sets Hidden; text that fails to parse sets
                // the enum's zero value.
                eVisibility eVal = eVisibility.Hidden;
                txt = sr.ReadString("Visibility");
                if (!string.IsNullOrEmpty(txt)) Enum.TryParse<eVisibility>(txt, out eVal);
                Visibility = eVal;
            }
            //Area
            if (sr.Exists("Area"))
            {
                objItem = sr.ReadObject("Area");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Area = (Area)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        if (Area != null) Area.LoadMod(objItem);
                    }
                }
            }
            //s_Inventory
            if (sr.Exists("s_Inventory"))
            {
                objItem = sr.ReadObject("s_Inventory");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            s_Inventory = (Inventory)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        if (s_Inventory != null) s_Inventory.LoadMod(objItem);
                    }
                }
            }
            //Name
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");

            //IsCompleted
            if (sr.Exists("IsCompleted")) IsCompleted = sr.ReadBoolean("IsCompleted");

            //ID
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
            //ResourceItem
            if (sr.Exists("ResourceItem"))
            {
                objItem = sr.ReadObject("ResourceItem");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            ResourceItem = (clItemType)ClassCreator.AllStaticObjects[id];
                    }
                    else
                    {
                        if (ResourceItem != null) ResourceItem.LoadMod(objItem);
                    }
                }
            }
            //Count
            if (sr.Exists("Count")) Count = sr.ReadInt32("Count");
        }

        /// <summary>
        /// Same parsing wrapper as LoadMod(string), calling InitMod on the "Deposit" object when it
        /// has fields.
        /// </summary>
        public override void InitMod(string data)
        {
            using (var fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    var sr = fs.RootObject.ReadObject("Deposit");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            InitMod(sr);
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        fs.RootObject.Free();
                    }
                }
            }
        }
        
        /// <summary>
        /// Narrower than LoadMod: only the four reference fields are touched and only through a
        /// nonzero ValueID found in ClassCreator.AllStaticObjects; scalar keys and nested items
        /// without ValueID are ignored, so no existing nested object is modified.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long id = 0;
            ReadItem objItem = null;
            //Type
            if (sr.Exists("Type"))
            {
                objItem = sr.ReadObject("Type");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Type = (clLocationType)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            
            //Area
            if (sr.Exists("Area"))
            {
                objItem = sr.ReadObject("Area");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Area = (Area)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            
            //s_Inventory
            if (sr.Exists("s_Inventory"))
            {
                objItem = sr.ReadObject("s_Inventory");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            s_Inventory = (Inventory)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            
            //ResourceItem
            if (sr.Exists("ResourceItem"))
            {
                objItem = sr.ReadObject("ResourceItem");
                if (objItem != null)
                {
                    if (objItem.Exists("ValueID"))
                    {
                        id = objItem.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            ResourceItem = (clItemType)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
        }
        
        /// <summary>
        /// An empty tag_name becomes "Deposit"; the text comes from a local GStringWriter.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "Deposit";
            using (var writer = new GStringWriter())
            {
                this.Serialize(writer, tag_name);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Writes one object block with ClassID first, which Deserialize(string) compares before
        /// reading anything else. Unlike Save, Level, Name, ID and Count are written whatever their
        /// value, while Visibility is written only when it is not Hidden.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "Deposit";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 1665612032923500287);
            //Type
            if (Type != null)
            {
                // Reference fields: a ".ObjectID" key for a nonzero static id; otherwise a ".Hash"
                // key with GetHashCode and, on the first occurrence in sw.ObjSet, the nested
                // object block under the plain field name.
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
            
            //Coord
            Coord.Serialize(sw, "Coord");

            //Level
            sw.WriteField("Level", Level);
            
            //Visibility
            if (Visibility != eVisibility.Hidden)
            {
                sw.WriteField("Visibility", Visibility.ToString());
            }

            //Area
            if (Area != null)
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
            
            //s_Inventory
            if (s_Inventory != null)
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

            //Name
            sw.WriteField("Name", Name_TagID);
            
            //IsCompleted
            sw.WriteField("IsCompleted", IsCompleted, false);
            
            //ID
            sw.WriteField("ID", ID);

            //ResourceItem
            if (ResourceItem != null)
            {
                if (ResourceItem.clItemType_ObjectID != 0)
                {
                    sw.WriteField("ResourceItem.ObjectID", ResourceItem.clItemType_ObjectID);
                }
                else
                {
                    sw.WriteField("ResourceItem.Hash", ResourceItem.GetHashCode());
                    if (!sw.ObjSet.Contains(ResourceItem.GetHashCode()))
                    {
                        ResourceItem.Serialize(sw, "ResourceItem");
                        sw.ObjSet.Add(ResourceItem.GetHashCode());
                    }
                }
            }
            
            //Count
            sw.WriteField("Count", Count);
            
            // Closes the block opened by WriteObject with the same tag name.
            sw.WriteEndObject(tag_name);
        }
        
        /// <summary>
        /// Returns null when the root is missing or the tagged object has no fields. When ClassID
        /// does not match, a fresh Deposit is returned without any field being read, not null;
        /// isStatic is passed through to Deserialize.
        /// </summary>
        public static Deposit Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Deposit";
            using (var fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    var sr = fs.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            Deposit res = new Deposit();
                            // The comparison uses the same constant that Serialize writes as
                            // ClassID.
                            if (sr.ReadInt64("ClassID") == 1665612032923500287) res.Deserialize(sr, isStatic);
                            return res;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        fs.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets the reference fields first, so keys absent from the item leave Type, Area and
        /// ResourceItem null and Coord at its default, while s_Inventory receives a new empty
        /// Inventory rather than null. A null item still gets the reset and OnAfterDeserialize.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            Coord = default(HexCoord);
            Area = null;
            s_Inventory = new Inventory();
            ResourceItem = null;
            if (sr != null)
            {
                int hash;
                long id;
                string txt;
                
                // With isStatic and a StaticObjectID key, this object is registered in
                // ClassCreator.AllStaticObjects under that id unless the id is 0 or already taken,
                // so the first registration wins.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    Deposit_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (Deposit_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Deposit_ObjectID))
                    {
                        ClassCreator.AllStaticObjects[Deposit_ObjectID] = this;
                    }
                }
                //Type
                if (sr.Exists("Type.ObjectID"))
                {
                    // A ".ObjectID" key takes priority over ".Hash"; an id not found in
                    // ClassCreator.StaticObjects leaves the field null.
                    id = sr.ReadInt64("Type.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Type = (clLocationType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    // A nonzero hash already in sr.StringReader.Objects reuses that object;
                    // otherwise a new one is read from the "Type" sub-item and then stored under
                    // the hash for later fields that carry the same hash.
                    hash = sr.ReadInt32("Type.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Type = (clLocationType) sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Type = new clLocationType();
                        var objItem = sr.ReadObject("Type");
                        Type.Deserialize(objItem, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = Type;
                    }
                }
                
                //Coord
                if (sr.Exists("Coord"))
                {
                    // Coord is replaced only when the key exists; otherwise it stays at the
                    // default assigned above.
                    Coord = new HexCoord(sr.ReadObject("Coord"));
                }

                //Level
                Level = sr.ReadInt32("Level");

                //Visibility
                {
                    eVisibility eVal = eVisibility.Hidden;
                    // An empty value yields Hidden, matching Serialize, which omits Visibility
                    // when it is Hidden.
                    txt = sr.ReadString("Visibility");
                    if (!string.IsNullOrEmpty(txt)) Enum.TryParse<eVisibility>(txt, out eVal);
                    Visibility = eVal;
                }
                
                //Area
                if (sr.Exists("Area.ObjectID"))
                {
                    id = sr.ReadInt64("Area.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Area = (Area)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Area") || sr.Exists("Area.Hash"))
                {
                    hash = sr.ReadInt32("Area.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Area = (Area) sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Area = new Area();
                        var objItem = sr.ReadObject("Area");
                        Area.Deserialize(objItem, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = Area;
                    }
                }
                
                //s_Inventory
                if (sr.Exists("s_Inventory.ObjectID"))
                {
                    id = sr.ReadInt64("s_Inventory.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        s_Inventory = (Inventory)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
                {
                    hash = sr.ReadInt32("s_Inventory.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        s_Inventory = (Inventory) sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        s_Inventory = new Inventory();
                        var objItem = sr.ReadObject("s_Inventory");
                        s_Inventory.Deserialize(objItem, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = s_Inventory;
                    }
                }
                
                //Name
                Name_TagID = sr.ReadInt64("Name");
                
                //IsCompleted
                IsCompleted = sr.ReadBoolean("IsCompleted");
                
                //ID
                ID = sr.ReadInt64("ID");
                
                //ResourceItem
                if (sr.Exists("ResourceItem.ObjectID"))
                {
                    id = sr.ReadInt64("ResourceItem.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        ResourceItem = (clItemType)ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("ResourceItem") || sr.Exists("ResourceItem.Hash"))
                {
                    hash = sr.ReadInt32("ResourceItem.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        ResourceItem = (clItemType) sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        ResourceItem = new clItemType();
                        var objItem = sr.ReadObject("ResourceItem");
                        ResourceItem.Deserialize(objItem, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = ResourceItem;
                    }
                }
                
                //Count
                Count = sr.ReadInt32("Count");
            }
            
            // Runs whether or not sr was null, attaching the count handler and applying
            // SetInventoryOwner to the values just read.
            this.OnAfterDeserialize();
        }
    }
}
