/*
 * Defines a goal that becomes ready to complete once an inventory holds an item of every listed
 * item type, and gives that goal several persistence formats. The constructor taking an inventory
 * subscribes to the inventory's OnAddItem event, so each addition re-runs CheckCanComplete and
 * moves State between ReadyToComplete and InProgress. CompleteGoal removes that subscription, and
 * the pack, binary and keyed-text readers re-attach it through OnAfterDeserialize. Five fields
 * (Type, State, CurrentValue, Items, Inventory) are written and read by a dictionary-list pack
 * format, a sequential binary format, a tagged binary format that can skip unknown fields, an
 * item-stream format with progress counting, and a keyed text format with mod overlays. Each
 * format encodes an object reference in one of three ways: as absent or null, as the ID of a
 * registered static object, or as an identity that is written in full once and referenced
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;

using LogicEngine;

namespace LogicEngine
{
    /// <summary>
    /// Alongside Goal it implements IPackable and IClonable. The three clone members all go through
    /// the copy constructor. Every writer and reader here handles the fields in the order Type,
    /// State, CurrentValue, Items, Inventory, and each reader must stay in step with its writer.
    /// </summary>
    public class CheckItemsGoal : Goal, IPackable, IClonable
    {
        #region Static Methods And Variables
        /// <summary>
        /// Static hook called with each instance built by the parameterless constructor, which
        /// UnPack, DeserializeObject and Deserialize use to create instances; the other two
        /// constructors do not raise it.
        /// </summary>
        public static Action<CheckItemsGoal> OnObjectCreated;

        //{-[ClassCreator_ClassFields_Begin]-}

        //{+[ClassCreator_ClassFields_Begin]+}
        public int Pack_Num;
        /// <summary>
        /// Pack_ID holds the packID of the last packing run that visited this instance, and
        /// Pack_Num holds the number its dictionary got in that run. When Pack sees the same packID
        /// again it returns a back reference instead of a second copy, which also stops cycles from
        /// recursing forever.
        /// </summary>
        public long Pack_ID;
        //{+[ClassCreator_ClassFields_End]+}

        //{+[ClassCreator_StaticFields_Begin]+}
        public long CheckItemsGoal_ObjectID;
        //{+[ClassCreator_StaticFields_End]+}

        delegate void DReadCheckItemsGoalField(GBufferReader br, CheckItemsGoal obj);
        /// <summary>
        /// Maps a field key read from the tagged binary format to the code that reads that field's
        /// value into an instance. The static constructor fills the table once and registers each
        /// field under two GetHash keys, an ID-based one and a name-and-type one, so
        /// DeserializeFieldVersionSafe can fall back to the second when the first is unknown.
        /// </summary>
        static Dictionary<string, DReadCheckItemsGoalField> ReadField;
        #endregion

        /// <summary>
        /// Inventory whose additions drive State; it is held by reference, so anything else holding
        /// the same inventory sees the effects of Clear on this goal.
        /// </summary>
        public Inventory Inventory;

        #region External Methods
        /// <summary>
        /// Item types that must all be present in Inventory. A type listed twice needs only one
        /// matching item, because CheckCanComplete looks each entry up on its own. The inventory
        /// constructor replaces this initial empty list with its argument.
        /// </summary>
        public List<clItemType> Items = new List<clItemType>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Stores both arguments by reference and subscribes to additions on the inventory, so
        /// inventory must not be null. State is not evaluated until the first item is added or
        /// CheckCanComplete is called.
        /// </summary>
        public CheckItemsGoal(Inventory inventory, List<clItemType> items)
        {
            Items = items;
            Inventory = inventory;
            Inventory.Items.OnAddItem += InventoryChanged;
        }

        /// <summary>
        /// Handler for item additions that re-evaluates completion and sets State from the result.
        /// The added item itself is not inspected. Because the else branch runs on every failed
        /// check, a goal can move from ReadyToComplete back to InProgress.
        /// </summary>
        private void InventoryChanged(clItem item)
        {
            if (CheckCanComplete() == true)
            {
                State = eGoalState.ReadyToComplete;
            }
            else
            {
                State = eGoalState.InProgress;
            }
        }

        public override void CompleteGoal()
        {
            base.CompleteGoal();
            // Unsubscribing once the base has completed the goal stops later additions from
            // overwriting the State the base set.
            Inventory.Items.OnAddItem -= InventoryChanged;
        }

        /// <summary>
        /// Counts the Items entries for which Inventory.FindItem returns a match, and stores in
        /// CanComplete whether that count equals Items.Count. For example, with Items {A, B} and
        /// only A present the count is 1 of 2, so the result is false. An empty Items list gives 0
        /// == 0 and is always completable.
        /// </summary>
        public override bool CheckCanComplete()
        {
            int count = 0;
            foreach (var itemType in Items)
            {
                if (Inventory.FindItem(itemType) != null)
                {
                    count++;
                    continue;
                }
            }

            CanComplete = Items.Count == count;
            return CanComplete;
        }

        /// <summary>
        /// Re-attaches the addition handler after a reader has replaced Inventory, since a loaded
        /// instance starts without the subscription the inventory constructor makes; with no
        /// Inventory nothing is hooked.
        /// </summary>
        private void OnAfterDeserialize()
        {
            if (Inventory != null)
                Inventory.Items.OnAddItem += InventoryChanged;
        }


        #endregion

        #region External Properties
        public override string EditorObjectName { get; set; }
        //{%EditorObjectName get;set;%}

        public override long Static_ObjectID
        {
            // Returns CheckItemsGoal_ObjectID, which Deserialize sets from StaticObjectID when
            // isStatic is given; Pack checks it to emit an ID reference to a registered instance
            // instead of its content.
            get
            {
                return CheckItemsGoal_ObjectID;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds ReadField for the tagged binary reader. Each lambda must consume exactly the
        /// bytes that the matching block in SerializeBinVersionSafe produced, so the two have to
        /// change together; a lambda that reads too few or too many bytes shifts every later field
        /// in the stream.
        /// </summary>
        static CheckItemsGoal()
        {
            ReadField = new Dictionary<string, DReadCheckItemsGoalField>();
            // Reads a reference. -1 means null. -2 is followed by an Int64 static ID resolved
            // through ClassCreator.StaticObjects, and a zero or unregistered ID yields null. Any
            // other value is an identity that was either seen earlier in this stream or is now
            // followed by a class name and the object's own tagged data.
            ReadField[Utils.GetHash("Type", "GoalType")] =
            ReadField[Utils.GetHash(6779637976549892282, 9085480397218846712)] = (br, obj) =>
            {
                int id = 0;

                id = br.ReadInt32();
                if (id == -1)
                {
                    obj.Type = null;
                    return;
                }
                if (id == -2)
                {
                    long lid = br.ReadInt64();
                    if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                    {
                        obj.Type = (GoalType)ClassCreator.StaticObjects[lid];
                        return;
                    }
                    obj.Type = null;
                    return;
                }
                // A repeated identity carries no payload, so the instance created at its first
                // occurrence is reused.
                if(br.ContainReadObject(id))
                    obj.Type = (GoalType)br.GetReadObject(id);
                else
                {
                    // If Create returns something that is not a GoalType, the as cast leaves Type
                    // null and no further data is read for this field.
                    obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                    if (obj.Type != null)
                    {
                        // The object is registered under its identity before its own fields are
                        // read, so a nested or later reference to the same identity resolves to
                        // this instance instead of being read again.
                        br.AddToReadObject(id, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                }
                
                return;
            };
            ReadField[Utils.GetHash("State", "eGoalState")] =
            ReadField[Utils.GetHash(3977639655792590315, 6211424945172789555)] = (br, obj) =>
            {
                // The enum travels as its Int32 value, so reordering or renumbering eGoalState
                // members changes what stored data means.
                obj.State = (eGoalState)br.ReadInt32();
                return;
            };
            ReadField[Utils.GetHash("CurrentValue", "int")] =
            ReadField[Utils.GetHash(3320871798127540075, 1)] = (br, obj) =>
            {
                obj.CurrentValue = br.ReadInt32();
                return;
            };
            // A count of -1 stands for a null list. Otherwise exactly count entries follow, each
            // in the same reference encoding as a single field, and null entries are kept as null
            // slots so positions match the writer's list.
            ReadField[Utils.GetHash("Items", "List<clItemType>")] =
            ReadField[Utils.GetHash(1671790604264511150, 1405742100731796767)] = (br, obj) =>
            {
                int id = 0;
                int count = 0;

                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Items = null;
                    return;
                }
                obj.Items = new List<clItemType>();
                for (int i = 0; i < count; i++)
                {
                    id = br.ReadInt32();
                    if (id == -1)
                    {
                        obj.Items.Add((clItemType)null);
                        continue;
                    }

                    if (id == -2)
                    {
                        long lid = br.ReadInt64();
                        if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                        {
                            obj.Items.Add((clItemType)ClassCreator.StaticObjects[lid]);
                            continue;
                        }
                        obj.Items.Add((clItemType)null);
                        continue;
                    }
                    clItemType v;
                    if (br.ContainReadObject(id))
                    {
                        v = (clItemType)br.GetReadObject(id);
                        obj.Items.Add(v);
                        continue;
                    }
                    // A first occurrence is created from its class name, registered, then read. If
                    // Create gives no clItemType, a null slot is still added so the list length
                    // equals count.
                    v = ClassCreator.Create(br.ReadString()) as clItemType;
                    if (v != null)
                    {
                        br.AddToReadObject(id, v);
                        v.DeserializeBinVersionSafe(br);
                    }
                    obj.Items.Add(v);
                }
                return;
            };
            // Decodes the reference the same way as Type. The addition handler is not attached
            // here; DeserializeBinVersionSafe attaches it through OnAfterDeserialize once all
            // blocks are read.
            ReadField[Utils.GetHash("Inventory", "Inventory")] =
            ReadField[Utils.GetHash(3320891058287627663, 2818045275950947232)] = (br, obj) =>
            {
                int id = 0;

                id = br.ReadInt32();
                if (id == -1)
                {
                    obj.Inventory = null;
                    return;
                }
                if (id == -2)
                {
                    long lid = br.ReadInt64();
                    if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                    {
                        obj.Inventory = (Inventory)ClassCreator.StaticObjects[lid];
                        return;
                    }
                    obj.Inventory = null;
                    return;
                }
                if(br.ContainReadObject(id))
                    obj.Inventory = (Inventory)br.GetReadObject(id);
                else
                {
                    obj.Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                    if (obj.Inventory != null)
                    {
                        br.AddToReadObject(id, obj.Inventory);
                        obj.Inventory.DeserializeBinVersionSafe(br);
                    }
                }
                
                return;
            };

            //{+[ClassCreator_ReadFields_Begin]+}
            //{+[ClassCreator_ReadFields_End]+}
        }

        /// <summary>
        /// Used by the unpack and deserialize factories to make an empty instance before filling
        /// it. Items starts as an empty list and Inventory as null, so no event subscription exists
        /// until OnAfterDeserialize runs.
        /// </summary>
        public CheckItemsGoal()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        /// <summary>
        /// Adds no fields of its own and calls the base without forwarding goInDeep.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
            //{+[ClassCreator_GetFieldList_FieldList]+}
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            //{+[ClassCreator_GetAbilityFieldList_FieldList]+}
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~CheckItemsGoal()
        {
        }
        #endregion

        #region CopyFrom
        /// <summary>
        /// Shallow copy: Items and Inventory become the same list and inventory objects as the
        /// source's, so later edits through either goal affect both. A null source leaves this
        /// instance unchanged, and no event subscription is added or removed.
        /// </summary>
        public void CopyFrom(CheckItemsGoal obj)
        {
            if (obj == null) return;
            Type = obj.Type;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
            Items = obj.Items;
            Inventory = obj.Inventory;
            //{+[ClassCreator_CopyFrom_FieldList]+}
        }
        #endregion

        #region Copy constructor
        /// <summary>
        /// Shares whatever is registered and rebuilds the rest. Type and Inventory are shared when
        /// their Static_ObjectID is a key in ClassCreator.StaticObjects, and are otherwise copied
        /// through their own copy constructors. The new goal gets no OnAddItem subscription.
        /// </summary>
        public CheckItemsGoal(CheckItemsGoal obj) 
        {
            if (obj == null) return;
            if (obj.Type != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    Type = obj.Type;
                }
                else
                {
                    Type = new GoalType(obj.Type);
                }
            }
            else
                Type = null;
            State = obj.State;
            CurrentValue = obj.CurrentValue;
            // Items gets a new list whose entries are the source's own clItemType instances,
            // registered or not; null entries and a null list are kept as null.
            if (obj.Items != null)
            {
                Items = new List<clItemType>();
                for (int i = 0; i < obj.Items.Count; i++)
                {
                    if (obj.Items[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Items[i].Static_ObjectID))
                        {
                            Items.Add(obj.Items[i]);
                        }
                        else
                        {
                            Items.Add(obj.Items[i]);
                        }
                    }
                    else
                        Items.Add(null);
                }
            }
            else
                Items = null;
            if (obj.Inventory != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Inventory.Static_ObjectID))
                {
                    Inventory = obj.Inventory;
                }
                else
                {
                    Inventory = new Inventory(obj.Inventory);
                }
            }
            else
                Inventory = null;
            //{+[ClassCreator_CopyConstructor_FieldList]+}
        }
        #endregion	

        #region Clear
        /// <summary>
        /// Empties the Items list and the Inventory in place before the base clears its part. Goals
        /// that share these objects through CopyFrom or the copy constructor see the same emptied
        /// contents.
        /// </summary>
        public override void Clear()
        {
            if (Items != null)
            {
                Items.Clear();
            }
            if (Inventory != null)
            {
                Inventory.Clear();
            }
            //{+[ClassCreator_Clear_FieldList]+}
            base.Clear();
        }
        #endregion

        #region Clone()
        /// <summary>
        /// All three clone entry points return a copy made by the copy constructor, so they follow
        /// its rules on which references are shared.
        /// </summary>
        public CheckItemsGoal Clone()
        {
            return new CheckItemsGoal(this);
        }

        public object CloneObject()
        {
            return new CheckItemsGoal(this);
        }

        public Goal CloneParent()
        {
            return new CheckItemsGoal(this);
        }
        #endregion

        #region Pack
        public override List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            // The current tick count identifies this packing run: each object compares it with its
            // stored Pack_ID to tell whether it has already been written in this run.
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Appends this goal as a dictionary to packList and returns a string reference made of the
        /// class name, '#', and a number. A registered static object returns its static ID without
        /// adding a dictionary, and an object already packed in this run returns its earlier
        /// number. Nested objects are packed through their own Pack, and the strings they return
        /// are stored under the field names.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string pre = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return pre + "#" + Static_ObjectID;
            }
            if (Pack_ID == packID)
            {
                return pre + "#" + Pack_Num;
            }
		    // Pack_ID and Pack_Num are set before any child is packed, so a child that points back
		    // to this goal gets a reference instead of recursing.
		    var pack = new Dictionary<string, object>();
		    int num = Global.AddItem(packList, pack);
		    Pack_ID = packID;
		    Pack_Num = num;
		    // Fields at their defaults are left out: Type and Inventory when null, State when
		    // Started, CurrentValue when 0, and Items when null. UnPack sets only the keys that
		    // are present.
		    pack["Pack_Num"] = num;
		    //{+[ClassCreator_Save_Pack_Begin]+}
		    if (Type != null)
                pack["Type"] = Type.Pack(packList, packID);
            //{+[ClassCreator_Save_Pack_enum_State]+}
            if (State != eGoalState.Started)
                pack["State"] = State;
            //{+[ClassCreator_Save_Pack_default]+}
            if (CurrentValue != 0)
                pack["CurrentValue"] = CurrentValue;
            //{+[ClassCreator_Save_Pack_default]+}
            if (Items != null)
            {
                // Each entry's Pack result is stored in the same order as Items, so UnPack can
                // rebuild the list by position.
                var list = new List<object>();
                foreach (var obj in Items)
                {
                    list.Add(obj.Pack(packList, packID));
                }
                pack["Items"] = list;
            }
            //{+[ClassCreator_Save_Pack_default]+}
            if (Inventory != null)
                pack["Inventory"] = Inventory.Pack(packList, packID);
            //{+[ClassCreator_Save_Pack_Struct]+}
            return pre + "#" + num;
        }

        /// <summary>
        /// Treats the first dictionary as the root goal, and returns null for a null or empty list
        /// or a null first entry. Each call uses a fresh objList, so numbers from separate unpack
        /// runs stay apart.
        /// </summary>
        public static CheckItemsGoal UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (CheckItemsGoal)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Resolves id to an object. An id with any bits above the low 32 is looked up as a static
        /// ID in ClassCreator.StaticObjects; any other id is an index into packList. For example,
        /// id 3 reads packList[3], while 4294967301 shifts right by 32 to 1 and is looked up as a
        /// static ID, returning null if it is not registered.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
			Dictionary<string, object> pack;
            int num;
            if ((id >> 32) != 0)
            {
                object so;
                if (ClassCreator.StaticObjects.TryGetValue(id, out so))
                {
                    return so;
                }
            }
            else
			{
				num = (int)id;
				object org;
				// A cached index returns the same instance, which keeps shared and cyclic
				// references intact; an index at or past packList.Count falls through to null.
				if (objList.TryGetValue(num, out org))
				{
				    return org;
				}
				else if (num < packList.Count)
                {
				    pack = packList[num];
                    var obj = new CheckItemsGoal();
                    // The new goal is cached before its fields are unpacked, so a child that
                    // refers back to this index gets this instance instead of a second copy.
                    objList[num] = obj;
                    object p;
                    //{+[ClassCreator_UnPack_Struct]+}
                    if (pack.TryGetValue("Pack_Num", out p))
                    {
                        obj.Pack_Num = Convert.ToInt32(p);
                    }
                    //{+[ClassCreator_Load_UnPack_Default]+}
					if (pack.TryGetValue("Type", out p)) 
						obj.Type = (GoalType)ClassCreator.UnPack(p, packList, objList);
                    //{+[ClassCreator_Load_UnPack_Enum]+}
					if (pack.TryGetValue("State", out p))
					{
						// State is read back through its string form. If TryParse rejects the
						// text, it sets _State to the enum's default value rather than leaving
						// Started.
						eGoalState _State = eGoalState.Started;
					    if (pack.TryGetValue("State", out p))
					    {
					        Enum.TryParse(Convert.ToString(p), out _State);
					    }
						obj.State = _State;
					}
                    //{+[ClassCreator_Load_UnPack_Default]+}
					if (pack.TryGetValue("CurrentValue", out p))
                    {
                        obj.CurrentValue = Convert.ToInt32(p);
                    }
                    //{+[ClassCreator_Load_UnPack_Default]+}
					if (pack.TryGetValue("Items", out p))
					{
					    // The stored value is cast straight to List<object>, the type Pack writes,
					    // and entries are resolved in order through ClassCreator.UnPack.
					    List<object> JPs = (List<object>)p;
						obj.Items = new List<clItemType>(JPs.Count);
						foreach (var JP in JPs)
						{
							obj.Items.Add((clItemType)ClassCreator.UnPack(JP, packList, objList));
						}
					}
                    //{+[ClassCreator_Load_UnPack_Default]+}
					if (pack.TryGetValue("Inventory", out p)) 
						obj.Inventory = (Inventory)ClassCreator.UnPack(p, packList, objList);
				    // Hooks the unpacked Inventory so the goal reacts to later additions.
				    obj.OnAfterDeserialize();
					return obj;
				}
			}
			return null;
        }
        #endregion

        #region Serialize / Deserialize
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Produces the sequential binary form, starting with the class name tag;
        /// DeserializeBin(byte[]) skips that tag and reads the fields back.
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
        /// Writes the fields strictly in order with no names or sizes, so
        /// DeserializeBin(GBufferReader) must read the same fields in the same order. A reference
        /// is written as -1 for null, as -2 plus an Int64 for a static object, or as its HashID,
        /// and the object's full data follows only the first time that HashID is written to this
        /// writer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
             //{+[ClassCreator_CustomFields_SerializeBin_Begin]+}
            int hash;
            // Class name tag written ahead of the fields. The byte[] readers skip it, and the Create
            // path consumes it via ReadString before calling DeserializeBin.
            bw.Write("CheckItemsGoal");
            if (Type == null)
                bw.Write(-1);
            else if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                hash = Type.HashID;
                bw.Write(hash);
                // ContainSavedObject tracks the HashIDs this writer has already written; marking
                // the hash before recursing keeps a cycle from being written twice.
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Type.SerializeBin(bw);
                }
            }
            //{+[ClassCreator_CustomFields_SerializeBin_enum_State]+}
            bw.Write((int)State);
            //{+[ClassCreator_CustomFields_SerializeBin_default]+}
            bw.Write(CurrentValue);
            //{+[ClassCreator_CustomFields_SerializeBin_default]+}
            if (Items == null)
                bw.Write(-1);
            else
            {
                // The count precedes the entries, with -1 for a null list; an empty list writes 0
                // and no entries.
                bw.Write(Items.Count);
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] == null)
                        bw.Write(-1);
                    else if (Items[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Items[i].Static_ObjectID);
                    }
                    else
                    {
                        hash = Items[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Items[i].SerializeBin(bw);
                        }
                    }
                }
            }
            //{+[ClassCreator_CustomFields_SerializeBin_Default]+}
            if (Inventory == null)
                bw.Write(-1);
            else if (Inventory.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Inventory.Static_ObjectID);
            }
            else
            {
                hash = Inventory.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Inventory.SerializeBin(bw);
                }
            }
            //{+[ClassCreator_CustomFields_SerializeBin_struct]+}
             //{+[ClassCreator_CustomFields_SerializeBin_End]+}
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
        /// Writes the class name and a field count, then one block per field. Each block holds an
        /// ID-based hash key, a name-and-type hash key, a slot, and the value. The slot is first
        /// filled with its own position and later overwritten with the stream position just after
        /// the value, so a reader can jump past a field it does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int pos;
            bw.Write("CheckItemsGoal");
            // Must equal the number of field blocks written below, because
            // DeserializeBinVersionSafe reads exactly that many blocks.
            bw.Write(5); //Count
            //{+[ClassCreator_CustomFields_SerializeBinVersionSafe_Begin]+}
            int hash;
            // The ID-based key goes first and the name-and-type key second, the order in which
            // DeserializeFieldVersionSafe reads them.
            bw.Write(Utils.GetHash(6779637976549892282, 9085480397218846712)); //Type
            bw.Write(Utils.GetHash("Type", "GoalType")); //Type
            pos = (int)bw.Position;
            bw.Write(pos);
            if (Type == null)
                bw.Write(-1);
            else if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                hash = Type.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Type.SerializeBinVersionSafe(bw);
                }
            }
            // Backpatching: the end position of the value is written into the slot, and the writer
            // then returns to the end so the next block follows this one.
            int nsize = (int)bw.Position;
            bw.Position = pos;
            bw.Write(nsize); bw.Position = nsize;
            //{+[ClassCreator_CustomFields_SerializeBinVersionSafe_enum_State]+}
            bw.Write(Utils.GetHash(3977639655792590315, 6211424945172789555)); //State
            bw.Write(Utils.GetHash("State", "eGoalState")); //State
            pos = (int)bw.Position;
            bw.Write(pos);
            bw.Write((int)State);
            // For example, if the slot starts at position 100 and each int takes 4 bytes, the
            // State value ends at 108, so 108 replaces the placeholder and writing resumes at 108.
            nsize = (int)bw.Position;
            bw.Position = pos;
            bw.Write(nsize); bw.Position = nsize;
            //{+[ClassCreator_CustomFields_SerializeBinVersionSafe_default]+}
            bw.Write(Utils.GetHash(3320871798127540075, 1)); //CurrentValue
            bw.Write(Utils.GetHash("CurrentValue", "int")); //CurrentValue
            pos = (int)bw.Position;
            bw.Write(pos);
            bw.Write(CurrentValue);
            nsize = (int)bw.Position;
            bw.Position = pos;
            bw.Write(nsize); bw.Position = nsize;
            //{+[ClassCreator_CustomFields_SerializeBinVersionSafe_default]+}
            bw.Write(Utils.GetHash(1671790604264511150, 1405742100731796767)); //Items
            bw.Write(Utils.GetHash("Items", "List<clItemType>")); //Items
            pos = (int)bw.Position;
            bw.Write(pos);
            if (Items == null)
                bw.Write(-1);
            else
            {
                bw.Write(Items.Count);
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] == null)
                        bw.Write(-1);
                    else if (Items[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Items[i].Static_ObjectID);
                    }
                    else
                    {
                        hash = Items[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Items[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nsize = (int)bw.Position;
            bw.Position = pos;
            bw.Write(nsize); bw.Position = nsize;
            //{+[ClassCreator_CustomFields_SerializeBinVersionSafe_Default]+}
            bw.Write(Utils.GetHash(3320891058287627663, 2818045275950947232)); //Inventory
            bw.Write(Utils.GetHash("Inventory", "Inventory")); //Inventory
            pos = (int)bw.Position;
            bw.Write(pos);
            if (Inventory == null)
                bw.Write(-1);
            else if (Inventory.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Inventory.Static_ObjectID);
            }
            else
            {
                hash = Inventory.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Inventory.SerializeBinVersionSafe(bw);
                }
            }
            nsize = (int)bw.Position;
            bw.Position = pos;
            bw.Write(nsize); bw.Position = nsize;
            //{+[ClassCreator_CustomFields_SerializeBinVersionSafe_struct]+}
            //{+[ClassCreator_CustomFields_SerializeBinVersionSafe_End]+}
        }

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
        /// The leading ReadString discards the class name tag that SerializeBin writes before the
        /// fields.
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
        /// Reads the fields in the writer's order and then re-attaches the inventory handler.
        /// Reference handling mirrors SerializeBin: -1 is null; -2 plus a static ID resolves
        /// through StaticObjects, or to null if the ID is not registered; a repeated identity is
        /// reused from the reader's table; a new object is built from its class name, registered,
        /// then read.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
             //{+[ClassCreator_CustomFields_DeserializeBin_Begin]+}
            int id = 0;
            int count = 0;
            id = br.ReadInt32();
            if (id == -1)
            {
                Type = null;
            }
            else if (id == -2)
            {
                long lid = br.ReadInt64();
                if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                {
                    Type = (GoalType)ClassCreator.StaticObjects[lid];
                }
                else
                {
                    Type = null;
                }
            }
            else if(br.ContainReadObject(id))
                Type = (GoalType)br.GetReadObject(id);
            else
            {
                // Type is registered under its identity before its own fields are read, so nested
                // references to it resolve to this instance.
                Type = ClassCreator.Create(br.ReadString()) as GoalType;
                if (Type != null)
                {
                    br.AddToReadObject(id, Type);
                    Type.DeserializeBin(br);
                }
            }
            //{+[ClassCreator_CustomFields_DeserializeBin_enum_State]+}
            this.State = (eGoalState)br.ReadInt32();
            //{+[ClassCreator_CustomFields_DeserializeBin_default]+}
            CurrentValue = br.ReadInt32();
            //{+[ClassCreator_CustomFields_DeserializeBin_default]+}
            count = br.ReadInt32();
            // -1 restores a null list, matching the writer; otherwise the list is rebuilt with
            // exactly count entries, null slots included.
            if (count == -1)
            {
                Items = null;
            }
            else
            {
                Items = new List<clItemType>();
                for (int i = 0; i < count; i++)
                {
                    id = br.ReadInt32();
                    if (id == -1)
                    {
                        Items.Add((clItemType)null);
                        continue;
                    }

                    if (id == -2)
                    {
                        long lid = br.ReadInt64();
                        if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                        {
                            Items.Add((clItemType)ClassCreator.StaticObjects[lid]);
                            continue;
                        }
                        Items.Add((clItemType)null);
                        continue;
                    }
                    clItemType v;
                    if (br.ContainReadObject(id))
                    {
                        v = (clItemType)br.GetReadObject(id);
                        Items.Add(v);
                        continue;
                    }
                    v = ClassCreator.Create(br.ReadString()) as clItemType;
                    if (v != null)
                    {
                        br.AddToReadObject(id, v);
                        v.DeserializeBin(br);
                    }
                    Items.Add(v);
                }
            }

            id = br.ReadInt32();
            if (id == -1)
            {
                Inventory = null;
            }
            else if (id == -2)
            {
                long lid = br.ReadInt64();
                if (lid != 0 && ClassCreator.StaticObjects.ContainsKey(lid))
                {
                    Inventory = (Inventory)ClassCreator.StaticObjects[lid];
                }
                else
                {
                    Inventory = null;
                }
            }
            else if(br.ContainReadObject(id))
                Inventory = (Inventory)br.GetReadObject(id);
            else
            {
                Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                if (Inventory != null)
                {
                    br.AddToReadObject(id, Inventory);
                    Inventory.DeserializeBin(br);
                }
            }
            
            //{+[ClassCreator_CustomFields_DeserializeBin_struct]+}
             //{+[ClassCreator_CustomFields_DeserializeBin_End]+}
            OnAfterDeserialize();
        }

        public static CheckItemsGoal DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return (CheckItemsGoal)DeserializeObject(br);
            }
        }

        /// <summary>
        /// Reads fields from the reader's current position, so any class name tag in front of them
        /// must already have been consumed.
        /// </summary>
        public static CheckItemsGoal DeserializeObject(GBufferReader br)
        {
            var _CheckItemsGoal = new CheckItemsGoal();
            _CheckItemsGoal.DeserializeBin(br);
            return _CheckItemsGoal;
        }

        /// <summary>
        /// Reads a field count and then that many field blocks, starting at the count, so the class
        /// name tag must already have been consumed, as the Create path in ReadField does. Any
        /// exception stops reading, is logged through Error.AddError, and gives false. Fields read
        /// before the failure keep their new values, and OnAfterDeserialize is not called.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
                OnAfterDeserialize();
                result = true;
            }
            catch (Exception E)
            {
                result = false;
                Error.AddError(E.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Reads one block header: the ID-based key, the name-and-type key, and the end position
        /// the writer backpatched. A known ID-based key runs its reader; otherwise the
        /// name-and-type key is tried, and if that is unknown too the reader jumps straight to the
        /// stored end position.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string stype = br.ReadString();
            string sname = br.ReadString();
            int size = br.ReadInt32();
            
            if (ReadField.ContainsKey(stype))
            {
                ReadField[stype](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID CheckItemsGoal." + sname + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(sname))
                {
                    ReadField[sname](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName CheckItemsGoal." + sname + " not found. Goto next field.", "");
                    // size is an absolute stream position, not a length, because the writer stores
                    // the position just after the value.
                    br.Position = size;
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

        public static CheckItemsGoal DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return (CheckItemsGoal)DeserializeObjectVersionSafe(br);
            }
        }

        public static CheckItemsGoal DeserializeObjectVersionSafe(GBufferReader br)
        {
            var _CheckItemsGoal = new CheckItemsGoal();
            _CheckItemsGoal.DeserializeBinVersionSafe(br);
            return _CheckItemsGoal;
        }
        #endregion

        #region SaveLoad FString
        /// <summary>
        /// Adds to pc the number of items Save will write, so progress can be scaled to it. It
        /// mirrors Save's branches: one step each for the opening and closing items, one per
        /// written value or reference, and a recursive count for nested objects written in full.
        /// pc.ObjSet ensures a shared object is counted in full only once.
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
                else if (!pc.ObjSet.Contains(Type.GetHashCode()))
                {
                    pc.ObjSet.Add(Type.GetHashCode());
                    Type.CalcMaxSize(pc);
                }
                else
                {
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
            // Items adds one step for the list's opening item, one for Count, one per entry or
            // nested count, and one for the closing item. For example, a goal with no Type or
            // Inventory, State Started, CurrentValue 5 and two static items counts 1 + 1 + 2 + 2 +
            // 1 + 1 = 8 steps, taking each IncMax(1) as one.
            if (Items != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] != null)
                    {
                        if (Items[i].clItemType_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(Items[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Items[i].GetHashCode());
                            Items[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            if (Inventory != null)
            {
                if (Inventory.Inventory_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Inventory.GetHashCode()))
                {
                    pc.ObjSet.Add(Inventory.GetHashCode());
                    Inventory.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            //{+[ClassCreator_Save_Calc_Max_Add]+}
            pc.MaxValue++;
        }

        /// <summary>
        /// Computes the progress maximum only when a ProgressCalc is supplied, writes everything
        /// into an in-memory FileStringSaver, then writes the bytes to fileName in one call. The
        /// root object's hash is its GetHashCode taken as an unsigned number.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
	        using (FileStringSaver fs = new FileStringSaver(prg))
	        {
                Save(fs, "CheckItemsGoal", "2F3364AC600594D6", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
	        }
            System.IO.File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Writes the same content as Save, but the FileStringSaver is built with fileName, so the
        /// saver itself handles the file.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
	        using (FileStringSaver fs = new FileStringSaver(fileName, prg))
	        {
                Save(fs, "CheckItemsGoal", "2F3364AC600594D6", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an opening 'O' item, one item per non-default field, and a closing 'E' item
        /// carrying objID as its FieldID; Load relies on that 'E' item to stop. A nested object is
        /// written in full the first time its hash code is missing from fs.ObjSet, and as a 'P'
        /// item with only the hash after that; a static object is written as its static ID.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With an empty objID, only name, key and hash are written, as for list entries that
            // are identified by their indexed names.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2F3364AC600594D6", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (Type != null)
            {
                if (Type.GoalType_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA", StaticID = Type.GoalType_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Type.GetHashCode()))
                {
                    fs.ObjSet.Add(Type.GetHashCode());
                    Type.Save(fs, "Type", "5E161CD1D20120BA", ((uint)Type.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA" });
            }
            // State and CurrentValue are left out at their defaults (Started and 0), and Load
            // leaves such fields untouched because it reads no item for them.
            if (State != eGoalState.Started)
            {
                fs.Write(new FSItem('P') { Name = "State", FieldID = "37336A3148063DEB", FieldType = "Enum", ClassID = "56336A13FE063933", Value = State.ToString() });
            }
            if (CurrentValue != 0)
            {
                fs.Write(new FSItem('P') { Name = "CurrentValue", FieldType = "Int", FieldID = "2E161B4E4001376B", Value = CurrentValue.ToString() });
            }
            if (Items != null)
            {
                // The list is framed by an 'O' item and an 'E' item with the same FieldID, with a
                // Count item first so Load can size the list before reading entries; each entry is
                // named by its index.
                fs.Write(new FSItem('O') { Name = "Items", FieldID = "173364B2720596AE", ListType = "List", FieldType = "Class", ClassID = "138232FE1FEE1D1F", Hash = ((uint)Items.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Items.Count.ToString() });
                for (int i = 0; i < Items.Count; i++)
                {
                    // Null entries are written with Value "null" and no static ID or hash, so Load
                    // reads them back as null.
                    if (Items[i] != null)
                    {
                        if (Items[i].clItemType_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Items[" + i + "]", StaticID = Items[i].clItemType_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Items[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Items[i].GetHashCode());
                            Items[i].Save(fs, "Items[" + i + "]", "", ((uint)Items[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Hash = ((uint)Items[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Items[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Items", FieldID = "173364B2720596AE" });
            }
            if (Inventory != null)
            {
                if (Inventory.Inventory_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2E162CD29B014D8F", StaticID = Inventory.Inventory_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Inventory.GetHashCode()))
                {
                    fs.ObjSet.Add(Inventory.GetHashCode());
                    Inventory.Save(fs, "Inventory", "2E162CD29B014D8F", ((uint)Inventory.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Inventory", Hash = ((uint)Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2E162CD29B014D8F" });
            }
            //{+[ClassCreator_Save_SaveFString_Add]+}
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Does nothing when the file is missing; otherwise loads from the file's bytes.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fsl = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(fsl);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fsl = new FileStringLoader(fileName, prg))
                {
                    Load(fsl);
                }
            }
        }

        /// <summary>
        /// Reads items until the stream ends or an 'E' item arrives at this level, which is this
        /// object's closing item. Each case handles one field by FieldID. If the item's field type
        /// or class ID is not what the case expects, the case skips everything up to that field's
        /// 'E' item, so the rest of the object still loads.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fs = sr.Read();
                // The first 'E' item read at this level ends this object, which is why nested
                // loads and the list case must consume their own closing items.
                if (fs.Mode == 'E') return;
                switch (fs.FieldID)
                {
                    //[ClassCreator.Load.Start]
                    case "5E161CD1D20120BA":
                        {
                            FSItem item = fs;
                            if (fs.FieldType == "Class" && fs.ClassID == "7E161C48CA0117F8")
                            {
                                if (item.Mode == 'E' && item.FieldID == "5E161CD1D20120BA") continue;
                                long ID = 0;
                                uint Hash = 0;
                                GoalType PROP = null;
                                // A reference resolves in this order. First, a nonzero StaticID
                                // found in ClassCreator.StaticObjects. Next, a nonzero Hash
                                // already in the loader's table. Last, only when the item opens an
                                // object rather than being a 'P' reference, a new object loaded in
                                // place. A 'P' item whose hash is unknown leaves the field null.
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                    long.TryParse(item.StaticID, out ID);
                                if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                                    PROP = (GoalType)ClassCreator.StaticObjects[ID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                        uint.TryParse(item.Hash, out Hash);
                                    if (Hash != 0 && sr.Exists(Hash))
                                        PROP = (GoalType)sr.Objects[Hash];
                                    else if (item.Mode != 'P')
                                    {
                                        PROP = new GoalType();
                                        // The new object is added under its hash before it loads
                                        // its own fields, so references to that hash inside or
                                        // after it resolve to this instance.
                                        if (Hash != 0) sr.Objects[Hash] = PROP;
                                        PROP.Load(sr);
                                    }
                                }
                                Type = PROP;
                            }
                            else
                            {
                                // Skips a mismatched field: unless the item is already this
                                // field's closing item, items are read until that field's 'E' item
                                // or the end of the stream.
                                if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "5E161CD1D20120BA")) // Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                        if (item.Mode == 'E' && item.FieldID == "5E161CD1D20120BA") break;
                                    }
                                    while (!sr.EndFile);
                                }
                            }
                        }
                        break;
                    //[ClassCreator.Load.enumPropertyStart]
                    case "37336A3148063DEB":
                        {
                            FSItem item = fs;
                            if (fs.FieldType == "Enum" && fs.ClassID == "56336A13FE063933")
                            {
                                if (item.Mode == 'E' && item.FieldID == "37336A3148063DEB") continue;
                                // An empty Value keeps Started; text that TryParse rejects leaves
                                // the enum's default value.
                                eGoalState PROP = eGoalState.Started;
                                {
                                    if (!string.IsNullOrEmpty(item.Value))
                                        Enum.TryParse(item.Value, out PROP);
                                }
                                State = PROP;
                            }
                            else
                            {
                                if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "37336A3148063DEB")) // enum
                                {
                                    do
                                    {
                                        item = sr.Read();
                                        if (item.Mode == 'E' && item.FieldID == "37336A3148063DEB") break;
                                    }
                                    while (!sr.EndFile);
                                }
                            }
                        }
                        break;
                    //[ClassCreator.Load.enumPropertyEnd]
                    //[ClassCreator.Load.DefaultStart]
                    case "2E161B4E4001376B":
                        {
                            FSItem item = fs;
                            if (fs.FieldType == "Int")
                            {
                                if (item.Mode == 'E' && item.FieldID == "2E161B4E4001376B") continue;
                                int PROP;
                                PROP = item.AsInt();
                                CurrentValue = PROP;
                            }
                            else
                            {
                                if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "2E161B4E4001376B")) // default
                                {
                                    do
                                    {
                                        item = sr.Read();
                                        if (item.Mode == 'E' && item.FieldID == "2E161B4E4001376B") break;
                                    }
                                    while (!sr.EndFile);
                                }
                            }
                        }
                        break;
                    //[ClassCreator.Load.DefaultEnd]
                    //[ClassCreator.Load.StructStart]
                    //[ClassCreator.Load.StructEnd]
                    //[ClassCreator.Load.ListStart]
                    case "173364B2720596AE":
                        {
                            FSItem item = fs;
                            if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "138232FE1FEE1D1F")
                            {
                                // The first item inside the list is the Count item written by
                                // Save; an unparsable count gives 0 entries.
                                item = sr.Read();
                                int count = 0;
                                int.TryParse(item.Value, out count);
                                // The list is pre-filled with count nulls so entries can be set by
                                // index; if the closing item arrives early, the remaining slots
                                // stay null.
                                Items = new List<clItemType>(new clItemType[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "173364B2720596AE") break;
                                    long ID = 0;
                                    uint Hash = 0;
                                    clItemType PROP = null;
                                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                        long.TryParse(item.StaticID, out ID);
                                    if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                                        PROP = (clItemType)ClassCreator.StaticObjects[ID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                            uint.TryParse(item.Hash, out Hash);
                                        if (Hash != 0 && sr.Exists(Hash))
                                            PROP = (clItemType)sr.Objects[Hash];
                                        else if (item.Mode != 'P')
                                        {
                                            PROP = new clItemType();
                                            if (Hash != 0) sr.Objects[Hash] = PROP;
                                            PROP.Load(sr);
                                        }
                                    }
                                    Items[i] = PROP;
                                }
                            }
                            // After the entries, everything up to the list's 'E' item is skipped.
                            // This consumes the closing item after a full loop, and also covers a
                            // type mismatch, where item is still the list's opening item.
                            if (item.Mode != 'E' || item.FieldID != "173364B2720596AE")
                            {
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "173364B2720596AE") break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                    //[ClassCreator.Load.ListEnd]
                    //[ClassCreator.Load.DictionaryStart]
                    //[ClassCreator.Load.DictionaryEnd]
                    //[ClassCreator.Load.Custom]
                    case "2E162CD29B014D8F":
                        {
                            FSItem item = fs;
                            if (fs.FieldType == "Class" && fs.ClassID == "271BB53F72061BA0")
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2E162CD29B014D8F"))
                                {
                                    long ID = 0;
                                    uint Hash = 0;
                                    Inventory PROP = null;
                                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                        long.TryParse(item.StaticID, out ID);
                                    if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                                        PROP = (Inventory)ClassCreator.StaticObjects[ID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                            uint.TryParse(item.Hash, out Hash);
                                        if (Hash != 0 && sr.Exists(Hash))
                                            PROP = (Inventory)sr.Objects[Hash];
                                        else if (item.Mode != 'P')
                                        {
                                            PROP = new Inventory();
                                            if (Hash != 0) sr.Objects[Hash] = PROP;
                                            PROP.Load(sr);
                                        }
                                    }
                                    Inventory = PROP;
                                }
                            }
                            else
                            {
                                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2E162CD29B014D8F")) // Class
                                {
                                    do
                                    {
                                        item = sr.Read();
                                        if (item.Mode == 'E' && item.FieldID == "2E162CD29B014D8F") break;
                                    }
                                    while (!sr.EndFile);
                                }
                            }
                        }
                        break;
                        //[ClassCreator.Load.DefaultFieldNames]
                }
            }
        }
        #endregion
        #region Serialize / Deserialize Mod
        /// <summary>
        /// Parses a keyed text mod and applies the root "CheckItemsGoal" object only if it has
        /// fields. The root object is freed whether or not applying it throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("CheckItemsGoal");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            LoadMod(item);
                    }
                    catch (Exception err)
                    {
                        throw err;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays a mod on the current values, and only keys that are present change anything.
        /// Type and Inventory either switch to a static object named by ValueID in
        /// ClassCreator.AllStaticObjects or pass the block to their current object's LoadMod. State
        /// falls back to Started when its text is empty.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long ID = 0;
            ReadItem item = null;
            ReadItem item1 = null;
            string temp = "";
            if (sr.Exists("Type"))
            {
                item = sr.ReadObject("Type");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID))
                            Type = (GoalType)ClassCreator.AllStaticObjects[ID];
                    }
                    else if (Type != null)
                        Type.LoadMod(item);
                }
            }
            if (sr.Exists("State"))
            {
                eGoalState v = eGoalState.Started;
                temp = sr.ReadString("State");
                if (!string.IsNullOrEmpty(temp)) Enum.TryParse(temp, out v);
                State = v;
            }
            if (sr.Exists("CurrentValue"))
                CurrentValue = sr.ReadInt32("CurrentValue");
            // Items entries are matched to existing items by StaticObjectID. A match receives the
            // entry through LoadMod, and an unmatched ID creates a new clItemType, appends it, and
            // registers it under that ID. Entries without a nonzero StaticObjectID are ignored.
            item1 = sr.ReadObject("Items");
            if (item1 != null)
            {
                foreach (var item2 in item1.Fields)
                {
                    long ID2 = 0;
                    if (item2.Value.Exists("StaticObjectID")) ID2 = item2.Value.ReadInt64("StaticObjectID");
                    if (ID2 != 0)
                    {
                        clItemType obj = null;
                        // Takes the first item whose Static_ObjectID equals the mod entry's ID;
                        // later items with the same ID are not updated.
                        foreach (clItemType CLI11 in Items)
                            if (CLI11.Static_ObjectID == ID2)
                            {
                                obj = CLI11;
                                break;
                            }
                        if (obj != null)
                            obj.LoadMod(item2.Value);
                        else
                        {
                            if (sr.Exists("Items"))
                            {
                                //insert item
                                obj = new clItemType();
                                obj.LoadMod(item2.Value);
                                Items.Add(obj);
                                if (item2.Value.Exists("StaticObjectID"))
                                {
                                    // Registering in both StaticObjects and AllStaticObjects lets
                                    // later binary data and mods that refer to this ID resolve to
                                    // the new item.
                                    obj.clItemType_ObjectID = item2.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[obj.clItemType_ObjectID] = obj;
                                    ClassCreator.AllStaticObjects[obj.clItemType_ObjectID] = obj;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Inventory"))
            {
                item = sr.ReadObject("Inventory");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        ID = item.ReadInt64("ValueID");
                        if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID))
                            Inventory = (Inventory)ClassCreator.AllStaticObjects[ID];
                    }
                    else if (Inventory != null)
                        Inventory.LoadMod(item);
                }
            }
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), routed to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("CheckItemsGoal");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            InitMod(item);
                    }
                    catch (Exception err)
                    {
                        throw err;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// A narrower pass than LoadMod: it only re-points Type and Inventory by ValueID and
        /// forwards InitMod to existing items with a matching StaticObjectID. State, CurrentValue
        /// and unmatched item entries are left alone, and no items are added.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long ID = 0;
            ReadItem item = null;
            ReadItem item1 = null;
            if (sr.Exists("Type"))
            {
                item = sr.ReadObject("Type");
                if (item != null && item.Exists("ValueID"))
                {
                    ID = item.ReadInt64("ValueID");
                    if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID))
                        Type = (GoalType)ClassCreator.AllStaticObjects[ID];
                }
            }
            item1 = sr.ReadObject("Items");
            if (item1 != null)
            {
                foreach (var item2 in item1.Fields)
                {
                    long ID2 = 0;
                    if (item2.Value.Exists("StaticObjectID"))
                        ID2 = item2.Value.ReadInt64("StaticObjectID");
                    if (ID2 != 0)
                    {
                        clItemType obj = null;
                        foreach (clItemType CLI11 in Items)
                            if (CLI11.Static_ObjectID == ID2)
                            {
                                obj = CLI11;
                                break;
                            }
                        if (obj != null)
                            obj.InitMod(item2.Value);
                    }
                }
            }
            if (sr.Exists("Inventory"))
            {
                item = sr.ReadObject("Inventory");
                if (item != null && item.Exists("ValueID"))
                {
                    ID = item.ReadInt64("ValueID");
                    if (ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ID))
                        Inventory = (Inventory)ClassCreator.AllStaticObjects[ID];
                }
            }
        }

        /// <summary>
        /// An empty tag_name falls back to the class name, which Deserialize(string) also uses as
        /// its default tag.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "CheckItemsGoal";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a keyed object with a ClassID of 0, which Deserialize(string) requires before it
        /// reads any field. Unlike the binary and pack forms, CurrentValue is always written; State
        /// is skipped when Started. A nested object is written in full once per hash code in
        /// sw.ObjSet and by hash afterwards, and a static object is written as its ObjectID.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "CheckItemsGoal";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0);
            //{+[ClassCreator_CustomFields_Serialize_default]+}
            if (Type != null)
            {
                if (Type.GoalType_ObjectID != 0)
                {
                    sw.WriteField("Type.ObjectID", Type.GoalType_ObjectID);
                }
                else
                {
                    // The hash field is written even when the object was already serialized, so
                    // the reader can look it up among the objects it has already loaded.
                    sw.WriteField("Type.Hash", Type.GetHashCode());
                    if (!sw.ObjSet.Contains(Type.GetHashCode()))
                    {
                        Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(Type.GetHashCode());
                    }
                }
            }
            //{+[ClassCreator_CustomFields_Serialize_enum_State]+}
            if (State != eGoalState.Started)
            {
                sw.WriteField("State", State.ToString());
            }
            //{+[ClassCreator_CustomFields_Serialize_default]+}
            sw.WriteField("CurrentValue", CurrentValue);
            //{+[ClassCreator_CustomFields_Serialize_default]+}
            if (Items != null)
            {
                sw.WriteObject("Items");
                sw.WriteField("Count", Items.Count);
                for (int i = 0; i < Items.Count; i++)
                {
                    // Null entries write nothing, and Deserialize leaves those indexes null
                    // because it pre-sizes the list from Count.
                    if (Items[i] != null)
                    {
                        if (Items[i].clItemType_ObjectID != 0)
                        {
                            sw.WriteField("Items[" + i + "].ObjectID", Items[i].clItemType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Items[" + i + "].Hash", Items[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Items[i].GetHashCode()))
                            {
                                Items[i].Serialize(sw, "Items[" + i + "]");
                                sw.ObjSet.Add(Items[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Items");
            }
            //{+[ClassCreator_CustomFields_Serialize_Default]+}
            if (Inventory != null)
            {
                if (Inventory.Inventory_ObjectID != 0)
                {
                    sw.WriteField("Inventory.ObjectID", Inventory.Inventory_ObjectID);
                }
                else
                {
                    sw.WriteField("Inventory.Hash", Inventory.GetHashCode());
                    if (!sw.ObjSet.Contains(Inventory.GetHashCode()))
                    {
                        Inventory.Serialize(sw, "Inventory");
                        sw.ObjSet.Add(Inventory.GetHashCode());
                    }
                }
            }
            //{+[ClassCreator_CustomFields_Serialize_struct]+}
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the tag is missing or has no fields. When ClassID is not 0, an empty
        /// goal is returned without any fields read. isStatic is passed through so static IDs get
        /// registered.
        /// </summary>
        public static CheckItemsGoal Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "CheckItemsGoal";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            var obj = new CheckItemsGoal();
                            if (item.ReadInt64("ClassID") == 0) obj.Deserialize(item, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception err)
                    {
                        throw err;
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
        /// Resets Type, Items and Inventory first, so keys absent from sr leave them null or empty
        /// instead of keeping old values. It then reads each field and finally re-attaches the
        /// inventory handler. With a null sr, only the reset and the re-attach happen.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_Begin]+}
            Type = null;
            Items = new List<clItemType>();
            Inventory = null;
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_enum_State]+}
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_default]+}
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_default]+}
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_default]+}
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_Default]+}
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_struct]+}
             //{+[ClassCreator_CustomFields_Deserialize_Prepare_End]+}
            if (sr != null)
            {
                int hash = 0;
                long ID = 0;
                ReadItem item = null;
                int count;
                string temp = "";
                //{+[ClassCreator_CustomFields_Deserialize_Begin]+}

                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    // With isStatic set, the instance registers itself in AllStaticObjects under
                    // StaticObjectID, unless that ID is 0 or already taken, in which case the
                    // earlier entry stays.
                    CheckItemsGoal_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (CheckItemsGoal_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CheckItemsGoal_ObjectID))
                        ClassCreator.AllStaticObjects[CheckItemsGoal_ObjectID] = this;
                }
                //{+[ClassCreator_CustomFields_Deserialize_enum_State]+}
                if (sr.Exists("Type.ObjectID"))
                {
                    // A Type.ObjectID key takes precedence over a hash, and an ID that is not in
                    // StaticObjects leaves Type null.
                    ID = sr.ReadInt64("Type.ObjectID");
                    if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                        Type = (GoalType)ClassCreator.StaticObjects[ID];
                }
                else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    // A known hash reuses the object this reader has already loaded. Otherwise a
                    // new GoalType reads the nested "Type" object and is cached under the hash
                    // once it has been read.
                    hash = sr.ReadInt32("Type.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        Type = (GoalType)sr.StringReader.Objects[hash];
                    else
                    {
                        Type = new GoalType();
                        item = sr.ReadObject("Type");
                        Type.Deserialize(item, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = Type;
                    }
                }
                //{+[ClassCreator_CustomFields_Deserialize_enum_State]+}
                {
                    // A missing or empty State reads as Started; text that TryParse rejects gives
                    // the enum's default value.
                    eGoalState v = eGoalState.Started;
                    temp = sr.ReadString("State");
                    if (!string.IsNullOrEmpty(temp)) Enum.TryParse(temp, out v);
                    State = v;
                }
                //{+[ClassCreator_CustomFields_Deserialize_default]+}
                CurrentValue = sr.ReadInt32("CurrentValue");
                //{+[ClassCreator_CustomFields_Deserialize_default]+}
                item = sr.ReadObject("Items");
                if (item != null)
                {
                    count = item.ReadInt32("Count");
                    // Pre-sizing with count nulls lets each index be filled on its own. An index
                    // with neither an ObjectID key nor a hash or nested key stays null, matching
                    // the null entries that Serialize left out.
                    Items = new List<clItemType>(new clItemType[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (item.Exists("Items[" + i + "].ObjectID"))
                        {
                            ID = item.ReadInt64("Items[" + i + "].ObjectID");
                            if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                                Items[i] = (clItemType)ClassCreator.StaticObjects[ID];
                        }
                        else if (item.Exists("Items[" + i + "]") || item.Exists("Items[" + i + "].Hash"))
                        {
                            hash = item.ReadInt32("Items[" + i + "].Hash");
                            if (hash != 0 && item.StringReader.Exists(hash))
                                Items[i] = (clItemType)item.StringReader.Objects[hash];
                            else
                            {
                                Items[i] = new clItemType();
                                ReadItem item2 = item.ReadObject("Items[" + i + "]");
                                Items[i].Deserialize(item2, isStatic);
                                if (hash != 0) item.StringReader.Objects[hash] = Items[i];
                            }
                        }
                    }
                }
                //{+[ClassCreator_CustomFields_Deserialize_Default]+}
                if (sr.Exists("Inventory.ObjectID"))
                {
                    ID = sr.ReadInt64("Inventory.ObjectID");
                    if (ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                        Inventory = (Inventory)ClassCreator.StaticObjects[ID];
                }
                else if (sr.Exists("Inventory") || sr.Exists("Inventory.Hash"))
                {
                    // Inventory resolves like Type: ObjectID first, then a cached hash, then a
                    // nested object read in full.
                    hash = sr.ReadInt32("Inventory.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        Inventory = (Inventory)sr.StringReader.Objects[hash];
                    else
                    {
                        Inventory = new Inventory();
                        item = sr.ReadObject("Inventory");
                        Inventory.Deserialize(item, isStatic);
                        if (hash != 0) sr.StringReader.Objects[hash] = Inventory;
                    }
                }
                //{+[ClassCreator_CustomFields_Deserialize_struct]+}
                //{+[ClassCreator_CustomFields_Deserialize_End]+}
            }
            // Runs even when sr is null; with no Inventory it hooks nothing.
            OnAfterDeserialize();
        }
        #endregion
    }
}
