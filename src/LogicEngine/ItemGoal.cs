/*
 * Tracks how many units of one item type an inventory holds and turns that count into goal
 * progress. Inventory and item events feed InventoryChanged and ItemChanged, which keep
 * CurrentValue and State in step and set ReadyToComplete once CurrentValue reaches Type.Value. The
 * rest saves and restores the same five fields (Type, State, CurrentValue, Item, Inventory) in
 * several forms: a list of key-value entries, a plain binary stream, a binary stream whose fields
 * carry hashes and end positions, a record-based text stream, a tagged string container, and mod
 * data that patches an existing goal. Children registered in ClassCreator's static tables are
 * written as ids only, and other shared children are written once and then referred to by a key.
 * The plain binary reader depends on the exact field order of its writer, while the version-safe
 * reader looks each field up by hash. Objects built by any reading path have no event handlers
 * until Subscribe runs.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.IO;
using Object = System.Object;

namespace LogicEngine
{
    /// <summary>
    /// A goal whose progress is the quantity of one item type held in an inventory. It also
    /// serializes itself: every format below writes or reads the same five fields, so a field added
    /// to the class has to be added to each writer, each reader and the ReadField table.
    /// </summary>
    public class ItemGoal : Goal, IPackable, IClonable
    {
    
        /// <summary>
        /// Signature of each per-field reader in ReadField. It reads one field's payload from the
        /// buffer at its current position and assigns the result directly to the given goal.
        /// </summary>
        private delegate void DReadItemGoalField(GBufferReader br, ItemGoal obj);
        
        //Статический метод для установки обработчиков созданных объектов при распаковке (напр. для связывания с гуи элементами)
        public static Action<ItemGoal> OnObjectCreated;
    
        /// <summary>
        /// Pack_ID holds the ID of the last Pack run that wrote this object, and Pack_Num holds its
        /// index in that run's list. Pack compares Pack_ID with the current run ID and, on a match,
        /// returns a back-reference instead of writing the object a second time.
        /// </summary>
        [DC(-1)]public int Pack_Num;
        [DC(-1)]public long Pack_ID;  
        ///deserializable property
        public clItemType Item;
        ///deserializable property
        public Inventory Inventory;

        /// <summary>
        /// Binds the goal to the player party's inventory and to the first asset of the goal type,
        /// cast to clItemType; Item becomes null if that asset is some other type. With an empty
        /// asset list, Item and Inventory stay unset and no handler is attached.
        /// </summary>
        public ItemGoal(GoalType goalType) : base (goalType)
        {
            if (goalType.GoalAssets.Count > 0)
            {
                Inventory = SM.Game.PlayerParty.Inventory;
                Item = goalType.GoalAssets[0] as clItemType;
                if (Inventory != null)
                {
                    // The handler is attached before the current stock is counted, and an item
                    // already present is passed straight to the same handler. A goal created after
                    // the item was picked up therefore starts from the held quantity rather than
                    // zero, and also listens to that stack's quantity changes.
                    Inventory.Items.OnAddItem += InventoryChanged;
                    var item = Inventory.FindItem(Item);
                    if (item != null)
                        InventoryChanged(item);
                }
            }
        }

        /// <summary>
        /// Re-attaches the event handlers. Goals built by the parameterless or copy constructor, or
        /// by any deserializer, have none until this runs. Unlike InventoryChanged, it sets
        /// CurrentValue to the item's quantity instead of adding to it, and it leaves State and
        /// CanComplete as they are.
        /// </summary>
        public override void Subscribe()
        {
            if (Inventory != null)
            {
                Inventory.Items.OnAddItem += InventoryChanged;
                var item = Inventory.FindItem(Item);
                if (item != null)
                {
                    item.OnQuantityChanged += ItemChanged;
                    // Assigning rather than adding replaces a saved or stale CurrentValue with the
                    // quantity actually held. For example, a restored value of 7 becomes 4 if the
                    // inventory holds 4.
                    CurrentValue = item.Quantity;
                }
            }
        }

        /// <summary>
        /// Detaches the handlers that Subscribe attaches. The item-level handler is removed only
        /// from the stack that FindItem returns at this moment.
        /// </summary>
        public override void Unsubscribe()
        {
            // Subscribe and the constructor attach nothing when there is no inventory, so there is
            // nothing to detach here.
            if (Inventory == null) return;
            Inventory.Items.OnAddItem -= InventoryChanged;
            var item = Inventory.FindItem(Item);
            if (item != null)
                item.OnQuantityChanged -= ItemChanged;
        }

        /// <summary>
        /// Handler for items added to the inventory; items of any other type are ignored. The added
        /// stack's whole quantity is added to CurrentValue: with CurrentValue 2 and a stack of 3
        /// arriving, it becomes 5. State moves to InProgress, or to ReadyToComplete if 5 meets
        /// Type.Value.
        /// </summary>
        void InventoryChanged(clItem item)
        {
            if (item.ItemType == Item)
            {
                CurrentValue += item.Quantity;
                State = eGoalState.InProgress;
                // From here on, quantity changes of this stack reach ItemChanged, which applies
                // them as differences rather than recounting.
                item.OnQuantityChanged += ItemChanged;
                if (CheckCanComplete())
                    State = eGoalState.ReadyToComplete;
            }
        }

        /// <summary>
        /// Applies the change in a tracked stack's quantity as a difference. With CurrentValue 5, a
        /// change from 3 to 1 gives 3. A total at or below zero is clamped to 0, State drops back
        /// to Started, and the handler detaches from that stack, so a later re-add is counted again
        /// through InventoryChanged. A positive total below Type.Value recomputes CanComplete but
        /// leaves State as it was.
        /// </summary>
        void ItemChanged(clItem sender, int oldvalue, int newvalue)
        {
            CurrentValue += newvalue - oldvalue;
            if (CurrentValue <= 0)
            {
                CurrentValue = 0;
                State = eGoalState.Started;
                sender.OnQuantityChanged -= ItemChanged;
            }
            else if (CheckCanComplete())
                State = eGoalState.ReadyToComplete;
        }

        /// <summary>
        /// Runs the base completion first. Then, when the goal type is marked Spend, it removes
        /// Type.Value units of Item from the inventory, which needs Inventory to be set at that
        /// point.
        /// </summary>
        public override void CompleteGoal()
        {
            base.CompleteGoal();
            if (Type.Spend)
                Inventory.RemoveItem(Item, Type.Value, null);
        }

        /// <summary>
        /// Stores and returns whether CurrentValue has reached the target. Equality counts: 5 of 5
        /// can complete, 4 of 5 cannot.
        /// </summary>
        public override bool CheckCanComplete()
        {
            CanComplete = CurrentValue >= Type.Value;
            return CanComplete;
        }

        [UnityEngine.HideInInspector, SerializeIgnore] public override string EditorObjectName { get; set; }    
        
        /// <summary>
        /// Exposes ItemGoal_ObjectID as the static object id. A nonzero value that is present in
        /// ClassCreator.StaticObjects makes Pack return only a "ItemGoal#id" reference without
        /// writing an entry.
        /// </summary>
        [SerializeIgnore, MTEditable(true)]
        public override long Static_ObjectID
        {
            get => ItemGoal_ObjectID;
        }    
    /// <summary>
    /// Nonzero only for a goal registered as a static object. Deserialize fills it from
    /// StaticObjectID when called with isStatic set.
    /// </summary>
    [MTEditable(true)]public long ItemGoal_ObjectID;
        
        /// <summary>
        /// Per-field readers for the version-safe binary format, filled once by the static
        /// constructor. DeserializeFieldVersionSafe looks up each field block first by the first
        /// hash string written before it, then by the second.
        /// </summary>
        static Dictionary<string, DReadItemGoalField>
            ReadField = new Dictionary<string, DReadItemGoalField>();

        /// <summary>
        /// Registers each of the five field readers under two keys: the GetHash of two fixed
        /// numbers and the GetHash of the field's name and type strings. These are the two strings
        /// SerializeBinVersionSafe writes ahead of the field, so the reader resolves a field
        /// through either one.
        /// </summary>
        static ItemGoal()
        {
            ReadField[Utils.GetHash("Type", "GoalType")] = ReadField[Utils.GetHash(6779637976549892282L, 9085480397218846712L)] = (br, obj) =>
            {
                // Reference encoding shared by Type, Item and Inventory. The first int is -1 for
                // null, or -2 followed by a static object id, or otherwise a key. A key already
                // seen in this read reuses that object; a new key is followed by a class name and
                // the object's own version-safe data.
                var p = br.ReadInt32();
                if (p == -1)
                    obj.Type = null;
                else if (p == -2)
                {
                    long id = br.ReadInt64();
                    // An id of zero, or one missing from the registry, yields null instead of
                    // failing.
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Type = (GoalType) ClassCreator.StaticObjects[id];
                    else
                        obj.Type = null;
                }
                else if (br.ContainReadObject(p))
                    obj.Type = (GoalType) br.GetReadObject(p);
                else
                {
                    obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                    if (obj.Type != null)
                    {
                        // Registering the new object under its key before reading its body means a
                        // nested field that points back at it resolves to this instance rather
                        // than creating a second copy.
                        br.AddToReadObject(p, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // The enum is read back from the int written by SerializeBinVersionSafe, with no range
            // check on the number.
            ReadField[Utils.GetHash("State", "eGoalState")] = ReadField[Utils.GetHash(3977639655792590315L, 6211424945172789555L)] = (br, obj) =>
            {
                obj.State = (eGoalState)br.ReadInt32();
            };
            ReadField[Utils.GetHash("CurrentValue", "int")] = ReadField[Utils.GetHash(3320871798127540075L, 1L)] = (br, obj) =>
            {
                obj.CurrentValue = br.ReadInt32();
            };
            // Item and Inventory use the same reference decoding as Type, differing only in the
            // cast and the class created by name.
            ReadField[Utils.GetHash("Item", "clItemType")] = ReadField[Utils.GetHash(7220225250158809338L, 1405742100731796767L)] = (br, obj) =>
            {
                var p = br.ReadInt32();
                if (p == -1)
                    obj.Item = null;
                else if (p == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Item = (clItemType) ClassCreator.StaticObjects[id];
                    else
                        obj.Item = null;
                }
                else if (br.ContainReadObject(p))
                    obj.Item = (clItemType) br.GetReadObject(p);
                else
                {
                    obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;
                    if (obj.Item != null)
                    {
                        br.AddToReadObject(p, obj.Item);
                        obj.Item.DeserializeBinVersionSafe(br);
                    }
                }
            };
            ReadField[Utils.GetHash("Inventory", "Inventory")] = ReadField[Utils.GetHash(2240026656750255836L, 2818045275950947232L)] = (br, obj) =>
            {
                var p = br.ReadInt32();
                if (p == -1)
                    obj.Inventory = null;
                else if (p == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Inventory = (Inventory) ClassCreator.StaticObjects[id];
                    else
                        obj.Inventory = null;
                }
                else if (br.ContainReadObject(p))
                    obj.Inventory = (Inventory) br.GetReadObject(p);
                else
                {
                    obj.Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                    if (obj.Inventory != null)
                    {
                        br.AddToReadObject(p, obj.Inventory);
                        obj.Inventory.DeserializeBinVersionSafe(br);
                    }
                }
            };
        }

    /// <summary>
    /// Used by every unpacking and deserializing path. It attaches no inventory handlers and
    /// assigns none of this class's fields, then passes the new object to OnObjectCreated if a
    /// handler is set.
    /// </summary>
    public ItemGoal()
    {
        if (OnObjectCreated != null) OnObjectCreated(this);
    }
        
        /// <summary>
        /// Always passes false for goInDeep, whatever the caller asked, so only the base class
        /// builds the list.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {base.GetAbilityFieldList(list, goInDeep);

        }

        ~ItemGoal()
    {
    }

    /// Copy self variables from source class object
    public void CopyFrom(ItemGoal obj)
    {
        // A null source leaves this object unchanged. Otherwise all five values are taken from the
        // source, with the three references shared rather than duplicated, and no event handler is
        // attached or removed.
        if (obj == null) return;
        Type = obj.Type;
        State = obj.State;
        CurrentValue = obj.CurrentValue;
        Item = obj.Item;
        Inventory = obj.Inventory;
    }

    /// Constructor что-то делает если не null
    public ItemGoal(ItemGoal obj)
    {
        // A null source gives a goal with no fields copied. Otherwise, registered static Type and
        // Inventory objects are shared, while unregistered ones are copied through their own copy
        // constructors; Item is shared in both cases. Unlike the parameterless constructor, this
        // one does not invoke OnObjectCreated and attaches no handlers.
        if (obj == null) return;
        
        if( obj.Type != null)
        {
            if(ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                Type = obj.Type;
            else
                Type = new GoalType(obj.Type);
        }
        else
        {
            Type = null;
        }
        
        State = obj.State;
        CurrentValue = obj.CurrentValue;
        if( obj.Item != null)
        {
            if(ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID))
                Item = obj.Item;
            else
                Item = obj.Item;
        }
        else
        {
            Item = null;
        }
        
        if( obj.Inventory != null)
        {
            if(ClassCreator.StaticObjects.ContainsKey(obj.Inventory.Static_ObjectID))
                Inventory = obj.Inventory;
            else
                Inventory = new Inventory(obj.Inventory);
        }
        else
        {
            Inventory = null;
        }
    }
    /// <summary>
    /// Clears the linked item and inventory
    /// </summary>
    public override void Clear()
    {
            // Clears the linked item type and inventory objects themselves, not just this goal's
            // references, so any other holder of the same Inventory sees it emptied. Neither
            // reference is checked, so both must be non-null when this is called.
            Item.Clear();
        
            Inventory.Clear();
        
        base.Clear();
    }
    /// <summary>
    /// создает копию текущего объекта
    /// </summary>
    public ItemGoal Clone()
    {
        // Goes through the copy constructor, so registered static children and Item are shared
        // between the clone and this goal.
        ItemGoal cln = new ItemGoal(this);
        return cln;
    }

        /// <summary>
        /// Both methods build the same copy as Clone and differ only in the declared return type.
        /// </summary>
        public object CloneObject() => new ItemGoal(this);
        public Goal CloneParent() => new ItemGoal(this);

    //pack model
    /// <summary>
    /// packing object to list of dictionary of values (key-value)
    /// </summary>
    public override List<Dictionary<string, object>> PackObject()
    {
        // Starts a pack run, using the current clock ticks as the run ID that Pack compares with
        // each object's Pack_ID. The returned list holds one dictionary per object written;
        // UnPackObject starts reading it at index 0.
        var result = new List<Dictionary<string, object>>();
        var pack_id = System.DateTime.Now.Ticks;
        Pack(result, pack_id);
        return result;
    }
    /// <summary>
    /// packing object to list of dictionary of values (key-value)
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
        // Returns a reference string made of the class name, "#", and either the static id or the
        // entry number; for example, entry number 3 gives "ItemGoal#3". A registered static object
        // writes no entry at all, and an object already written in this run returns its earlier
        // number, which also ends cycles.
        var class_name = this.GetType().Name;
        // The static check comes before the run check, so a registered static goal is never added
        // to the list in any run.
        if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
        {
            return class_name + "#" + Static_ObjectID;
        }

        if (Pack_ID == packID)
        {
            return class_name + "#" + Pack_Num;
        }
        // The entry is added, and Pack_ID and Pack_Num are set, before any child is packed. A
        // child that refers back to this goal therefore gets the back-reference instead of
        // recursing into it again.
        var item = new Dictionary<string, object>();
        var pack_num = Global.AddItem(packList, item);
        Pack_ID = packID;
        Pack_Num = pack_num;
        
        
        item["Pack_Num"] = pack_num;

        if( Type != null)
        {

            item["Type"] = Type.Pack(packList, packID);
        }
        
        // Zero State, zero CurrentValue and null references are left out of the entry. UnPack
        // skips missing keys, so those fields keep whatever the parameterless constructor left.
        if( State != 0)
        {
            item["State"] = State;
        }
        
        if( CurrentValue != 0)
        {
            item["CurrentValue"] = CurrentValue;
        }
        
        if( Item != null)
        {

            item["Item"] = Item.Pack(packList, packID);
        }
        
        if( Inventory != null)
        {

            item["Inventory"] = Inventory.Pack(packList, packID);
        }
        
        return class_name + "#"+pack_num;
    }

        /// <summary>
        /// Unpacks the entry at index 0 as the root, with a fresh index-to-object map shared by the
        /// whole unpack. A null or empty list, or a null first entry, gives null.
        /// </summary>
        public static ItemGoal UnPackObject(List<Dictionary<string, object>> packList)
        {
                if (packList != null && packList.Count > 0 && packList[0] != null)
                {
                        var objList = new Dictionary<int, object>();
                        return (ItemGoal) UnPack(packList, 0, objList);
                }

                return null;
        }
        
    /// <summary>
    /// UnPack объекта по данным из Packlist
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
	    // Ids with any bit set above the low 32 are treated as static object ids and looked up in
	    // ClassCreator.StaticObjects, giving null when absent. Smaller ids are list indexes; for
	    // example, id 2 reads packList[2].
	    if ((id>>32) != 0)
	    {
		    if(ClassCreator.StaticObjects.ContainsKey(id))
		    {
			    return ClassCreator.StaticObjects[id];
		    }
		    return null;
	    }
        
	    int pack_num = (int)id;
        // An index unpacked earlier returns the same object, so shared and cyclic references keep
        // a single identity.
        if (objList.TryGetValue(pack_num, out var val))
            return val;
        // An index beyond the end of the list gives null rather than throwing.
        if (pack_num < packList.Count)
        {

            var item = packList[pack_num];
            var obj = new ItemGoal(); //создаем новый объект
            // The new object is recorded under its index before its fields are read, so entries
            // that refer back to this index resolve to it instead of recursing.
            objList[pack_num] = obj;
            if (item.TryGetValue("Pack_Num", out val)) obj.Pack_Num = Convert.ToInt32(val);
            
            // Child references are resolved by ClassCreator.UnPack with the same list and map, so
            // children shared across entries also stay single objects.
            if (item.TryGetValue("Type", out val))
                obj.Type = (GoalType)(ClassCreator.UnPack(val, packList, objList));
                
            // Pack stores the enum value itself, so it is turned into text and parsed back by
            // name.
            if (item.TryGetValue("State", out val))
            {
                    var eState = eGoalState.Started;
                    if (item.TryGetValue("State", out val)) Enum.TryParse(Convert.ToString(val), out eState);
                    obj.State = eState;
            }
            
            if (item.TryGetValue("CurrentValue", out val)) obj.CurrentValue = Convert.ToInt32(val);
            
            if (item.TryGetValue("Item", out val))
                obj.Item = (clItemType)(ClassCreator.UnPack(val, packList, objList));
                
            if (item.TryGetValue("Inventory", out val))
                obj.Inventory = (Inventory)(ClassCreator.UnPack(val, packList, objList));
            
            return obj;
        }
        return null;
    }
    
    /// <summary>
    /// Сериализуем объект в бинарный файл
    /// </summary>
    public override void SerializeToBinFile(string fileName)
    {
        // Writes the uncompressed plain binary form, replacing any existing file with that name.
        var data = SerializeBin();
        File.WriteAllBytes(fileName, data);
    }
    
    /// <summary>
    /// Сериализуем объект в конденсированный бинарный файл
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
        var data = SerializeBin();
        // The bytes from SerializeBin are passed through CompressData before writing.
        var data_zip = Utils.CompressData(data);
        File.WriteAllBytes(fileName, data_zip);
    }
    
    /// <summary>
    /// Сериализуем объект в бинарный поток без сжатия
    /// </summary>
    public override byte[] SerializeBin()
    {
       using (var bw = new GBufferWriter()) {

            // The stream begins with the type name that SerializeBin(GBufferWriter) writes first.
            // Every byte-array reader in this class skips that string before reading fields.
            SerializeBin(bw);
            return bw.ToArray();
        }
    }
    
    /// <summary>
    /// Сериализуем объект в бинарный поток с сжатием
    /// </summary>
    public override byte[] SerializeBinZip()
    {
       using (var bw = new GBufferWriter()) {

            SerializeBin(bw);
            // Compression is applied to the finished stream as a whole, so DeserializeBinZip must
            // decompress before it skips the type name.
            return Utils.CompressData(bw.ToArray());
        }
    }

    /// <summary>
    /// Сериализуем объект в бинарный поток
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
       
            // This format has no field names or sizes: the order Type, State, CurrentValue, Item,
            // Inventory is its only schema, and DeserializeBin reads exactly that order. Adding,
            // removing or reordering a field makes data written earlier unreadable.
            bw.Write("ItemGoal"); //write type  name - используется при десериализации для создания объекта
            
            if( Type == null)
            {
                bw.Write(-1); //null?
            }
            else if(Type.Static_ObjectID != 0)
            {
                bw.Write(-2); //id static
                // A static child is written as its id only; readers resolve the id through
                // ClassCreator.StaticObjects.
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                // Any other child is written as its HashID, and its body follows only the first
                // time that HashID goes through this writer. The child is marked as saved before
                // it is serialized, so a reference back to it from inside its own data writes just
                // the key.
                var ssid = Type.HashID; 
                bw.Write(ssid);
                if (!bw.ContainSavedObject(ssid))
                {
                    bw.AddToSaveObject(ssid);
                    Type.SerializeBin(bw);
                }
            }
            
            // The enum is written as its int value, the form DeserializeBin casts back.
            bw.Write((int)State);
            bw.Write(CurrentValue);
            
            if( Item == null)
            {
                bw.Write(-1); //null?
            }
            else if(Item.Static_ObjectID != 0)
            {
                bw.Write(-2); //id static
                bw.Write(Item.Static_ObjectID);
            }
            else
            {
                var ssid = Item.HashID;
                bw.Write(ssid);
                if (!bw.ContainSavedObject(ssid))
                {
                    bw.AddToSaveObject(ssid);
                    Item.SerializeBin(bw);
                }
            }
            
            if( Inventory == null)
            {
                bw.Write(-1); //null?
            }
            else if(Inventory.Static_ObjectID != 0)
            {
                bw.Write(-2); //id static
                bw.Write(Inventory.Static_ObjectID);
            }
            else
            {
                var ssid = Inventory.HashID;
                bw.Write(ssid);
                if (!bw.ContainSavedObject(ssid))
                {
                    bw.AddToSaveObject(ssid);
                    Inventory.SerializeBin(bw);
                }
            }
    }
    
    /// <summary>
    /// Сериализуем объект в бинарный файл устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
        var data = SerializeBinVersionSafe();
        File.WriteAllBytes(fileName, data);
    }
    
    /// <summary>
    /// Сериализуем объект в конденсированный бинарный файл устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
        var data = SerializeBinVersionSafe();
        var data_zip = Utils.CompressData(data);
        File.WriteAllBytes(fileName, data_zip);
    }
    
    /// <summary>
    /// Сериализуем объект в бинарный поток без сжатия устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public override byte[] SerializeBinVersionSafe()
    {
       using (var bw = new GBufferWriter()) {

            SerializeBinVersionSafe(bw);
            return bw.ToArray();
        }
    }
    
    /// <summary>
    /// Сериализуем объект в бинарный поток с сжатием устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public override byte[] SerializeBinVersionSafeZip()
    {
       using (var bw = new GBufferWriter()) {

            SerializeBinVersionSafe(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
    
    
    /// <summary>
    /// Сериализуем объект в бинарный поток устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
        // Writes the type name and the field count, then one block per field: a numeric hash, a
        // name-and-type hash, a placeholder, and the payload. The placeholder is afterwards
        // overwritten with the position just past the payload, which lets a reader jump over a
        // field it does not know.
        bw.Write("ItemGoal"); //write type name - используется при десериализации для создания объекта
        // The reader loops exactly this many times, so the number must equal the count of field
        // blocks below. Adding a field means raising it and also adding a ReadField entry.
        bw.Write(5);//5 properties save here

        // These two strings are the two keys under which the static constructor registered the
        // Type reader.
        bw.Write(Utils.GetHash(6779637976549892282L, 9085480397218846712L));
        bw.Write(Utils.GetHash(@"Type", @"GoalType"));
        // first records where the placeholder sits. After the payload, the writer seeks back
        // there, writes the end position, then returns to the end. For example, if the placeholder
        // is at 100 and the payload ends at 120, 120 is stored at 100.
        var first = bw.Position;
        bw.Write(first);
        if( Type == null)
        {
            bw.Write(-1); //null?
        }
        else if(Type.Static_ObjectID != 0)
        {
            bw.Write(-2); //id static
            bw.Write(Type.Static_ObjectID);
        }
        else
        {
            var ssid = Type.HashID;
            bw.Write(ssid);
            if (!bw.ContainSavedObject(ssid))
            {
                bw.AddToSaveObject(ssid);
                // Nested objects are written in their version-safe form inside this block, so the
                // stored end position covers their bytes too.
                Type.SerializeBinVersionSafe(bw);
            }
        }
        // The stored value is an absolute end position, not a length; DeserializeFieldVersionSafe
        // assigns it straight to the reader's Position to skip a field.
        int last = bw.Position;
        bw.Position = first;
        bw.Write(last);
        bw.Position = last;

        
        bw.Write(Utils.GetHash(3977639655792590315L, 6211424945172789555L));
        bw.Write(Utils.GetHash(@"State", @"eGoalState"));
        first = bw.Position;
        bw.Write(first);
        bw.Write((int)State);
        last = bw.Position;
        bw.Position = first;
        bw.Write(last);
        bw.Position = last;

        
        bw.Write(Utils.GetHash(3320871798127540075L, 1L));
        bw.Write(Utils.GetHash(@"CurrentValue", @"int"));
        first = bw.Position;
        bw.Write(first);
        bw.Write(CurrentValue);
        last = bw.Position;
        bw.Position = first;
        bw.Write(last);
        bw.Position = last;


        
        bw.Write(Utils.GetHash(7220225250158809338L, 1405742100731796767L));
        bw.Write(Utils.GetHash(@"Item", @"clItemType"));
        first = bw.Position;
        bw.Write(first);
        if( Item == null)
        {
            bw.Write(-1); //null?
        }
        else if(Item.Static_ObjectID != 0)
        {
            bw.Write(-2); //id static
            bw.Write(Item.Static_ObjectID);
        }
        else
        {
            var ssid = Item.HashID;
            bw.Write(ssid);
            if (!bw.ContainSavedObject(ssid))
            {
                bw.AddToSaveObject(ssid);
                Item.SerializeBinVersionSafe(bw);
            }
        }
        last = bw.Position;
        bw.Position = first;
        bw.Write(last);
        bw.Position = last;


        
        bw.Write(Utils.GetHash(2240026656750255836L, 2818045275950947232L));
        bw.Write(Utils.GetHash(@"Inventory", @"Inventory"));
        first = bw.Position;
        bw.Write(first);
        if( Inventory == null)
        {
            bw.Write(-1); //null?
        }
        else if(Inventory.Static_ObjectID != 0)
        {
            bw.Write(-2); //id static
            bw.Write(Inventory.Static_ObjectID);
        }
        else
        {
            var ssid = Inventory.HashID;
            bw.Write(ssid);
            if (!bw.ContainSavedObject(ssid))
            {
                bw.AddToSaveObject(ssid);
                Inventory.SerializeBinVersionSafe(bw);
            }
        }
        last = bw.Position;
        bw.Position = first;
        bw.Write(last);
        bw.Position = last;

    }
        /// <summary>
        /// Читаем данные объекта из бинарного файла
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
    {
        // A missing file is ignored and leaves the object unchanged; the same holds for every file
        // loader below.
        if (File.Exists(fileName))
        { 
            var data = File.ReadAllBytes(fileName);
            DeserializeBin(data);
        }
    }
        
    /// <summary>
    /// Читаем данные объекта из бинарного файла со сжатием
    /// </summary>
    public override void DeserializeFromBinFileZip(string fileName)
    {
        if (File.Exists(fileName))
        { 
            var data_zip = File.ReadAllBytes(fileName);
            // The file holds compressed bytes, which are decompressed before the plain binary
            // reader sees them.
            var data = Utils.DecompressData(data_zip);
            DeserializeBin(data);
        }
    }
        
    /// <summary>
    /// Читаем данные объекта из бинарного потока
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data)){
            // Skips the type name written first by SerializeBin, because
            // DeserializeBin(GBufferReader) expects to start at the Type field.
            br.ReadString();
            DeserializeBin(br);
        }
    }
        
    /// <summary>
    /// Читаем данные объекта из бинарного потока со сжатием
    /// </summary>
    public override void DeserializeBinZip(byte[] data)
    {
        var data_zip = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(data_zip))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }

    /// <summary>
    /// Читаем данные объекта из буфера
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
        // Mirror of SerializeBin(GBufferWriter): reads the Type reference, State as an int,
        // CurrentValue, then the Item and Inventory references, in exactly the writer's order.
        // Each reference is -1 for null, -2 followed by a static id, or a key whose object is
        // either reused from this read or created from the class name that follows.
        var p = br.ReadInt32();
        if (p == -1)
            Type = null;
           
        else if (p == -2)
        {
            long id = br.ReadInt64();
            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                Type = (GoalType) ClassCreator.StaticObjects[id];
            else
                Type = null;
        }
        else
        {
            if (br.ContainReadObject(p))
            {
                    Type = (GoalType) br.GetReadObject(p);
            }
            else
            {
                Type = ClassCreator.Create(br.ReadString()) as GoalType;
                if (Type != null)
                {
                    // Registered under its key before its body is read, matching the writer
                    // marking the object saved before writing it.
                    br.AddToReadObject(p, Type);
                    Type.DeserializeBin(br);
                }
            }
        }
        // Any stored number is accepted as State, because the int is cast to the enum without a
        // range check.
        State = (eGoalState)br.ReadInt32();
        CurrentValue = br.ReadInt32();
        p = br.ReadInt32();
        if (p == -1)
            Item = null;
           
        else if (p == -2)
        {
            long id = br.ReadInt64();
            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                Item = (clItemType) ClassCreator.StaticObjects[id];
            else
                Item = null;
        }
        else
        {
            if (br.ContainReadObject(p))
            {
                    Item = (clItemType) br.GetReadObject(p);
            }
            else
            {
                Item = ClassCreator.Create(br.ReadString()) as clItemType;
                if (Item != null)
                {
                    br.AddToReadObject(p, Item);
                    Item.DeserializeBin(br);
                }
            }
        }
        p = br.ReadInt32();
        if (p == -1)
            Inventory = null;
           
        else if (p == -2)
        {
            long id = br.ReadInt64();
            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                Inventory = (Inventory) ClassCreator.StaticObjects[id];
            else
                Inventory = null;
        }
        else
        {
            if (br.ContainReadObject(p))
            {
                    Inventory = (Inventory) br.GetReadObject(p);
            }
            else
            {
                Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
                if (Inventory != null)
                {
                    br.AddToReadObject(p, Inventory);
                    Inventory.DeserializeBin(br);
                }
            }
        }
        
    }
    
    /// <summary>
    /// Создаем объект по его данным в бинарном потоке
    /// </summary>
    public static ItemGoal DeserializeObject(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            return DeserializeObject(br);
        }
    }
    
    /// <summary>
    /// Создаем объект по его данным в буфере
    /// </summary>
    public static ItemGoal DeserializeObject(GBufferReader br)
    {
        // OnObjectCreated fires inside the constructor, before any field is read; the returned
        // goal has no inventory handlers attached.
        var obj = new ItemGoal();
        obj.DeserializeBin(br);
        return obj;
    }

        /// <summary>
        /// Reads one field block: the numeric hash, the name-and-type hash, and the end position.
        /// The reader is chosen by the first hash, falling back to the second. A block matching
        /// neither is logged and skipped by jumping to its end position, so fields unknown to this
        /// class do not stop the load.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashName = br.ReadString();
            var fieldName = br.ReadString();
            // This value is the absolute position after the field's payload, as written by
            // SerializeBinVersionSafe.
            var sizeField = br.ReadInt32();
            // After a known field is read the position is not moved to the stored end, so each
            // ReadField entry must consume exactly the bytes its writer produced.
            if (ReadField.ContainsKey(hashName))
                ReadField[hashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID ItemGoal." + fieldName + " not found. Try load by hashName...","");
                if (ReadField.ContainsKey(fieldName))
                    ReadField[fieldName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName ItemGoal." + fieldName + " not found. Goto next field.","");
                    br.Position = sizeField;
                }
            }
        }
    /// <summary>
    /// Читаем данные объекта из бинарного файла устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (File.Exists(fileName))
        { 
            var data_zip = File.ReadAllBytes(fileName);
            var data = Utils.DecompressData(data_zip);
            DeserializeBinVersionSafe(data);
        }
    }
            
        /// <summary>
        /// Читаем данные объекта из an unencoded binary file устойчивый к изменениям структуры (добавление удаление свойств)
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (File.Exists(fileName))
        { 
            var data = File.ReadAllBytes(fileName);
            DeserializeBinVersionSafe(data);
        }
    }
        /// <summary>
        /// Читаем данные объекта из encoded потока устойчивый к изменениям структуры (добавление удаление свойств)
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data)){
            // Skips the type name, because DeserializeBinVersionSafe(GBufferReader) starts at the
            // field count.
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
        
    /// <summary>
    /// Читаем данные объекта из бинарного потока со сжатием
    /// </summary>
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
        var data_zip = Utils.DecompressData(data);
        using (GBufferReader br = new GBufferReader(data_zip))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

    /// <summary>
    /// Читаем данные объекта из буфера
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
        // Reads the field count and then that many field blocks. Any exception stops reading, is
        // logged, and makes the method return false; fields assigned before the failure keep their
        // new values.
        bool result = true;
        try
        {
            var size_props = br.ReadInt32(); //set count fields
            for (int i = 0; i < size_props; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch(Exception e)
        {
            result = false;
            Error.AddError(e.Message, "");
        }

        return result;
    }



    /// <summary>
    /// Создаем объект по его данным в бинарном потоке устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public static ItemGoal DeserializeObjectVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }
    
    /// <summary>
    /// Создаем объект по его данным в буфере устойчивый к изменениям структуры (добавление удаление свойств)
    /// </summary>
    public static ItemGoal DeserializeObjectVersionSafe(GBufferReader br)
    {
        var obj = new ItemGoal();
        // OnObjectCreated sees the goal before its fields are read, and the version-safe read's
        // true-or-false result is discarded here.
        obj.DeserializeBinVersionSafe(br);
        return obj;
    }
    
    /// <summary>
    /// Вычисляем количество данных для сохранения объекта
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
        // Counts the progress steps that Save(FileStringSaver, ...) will report, following the
        // same branches: one for the opening record, one per field record written, the child's own
        // count for a child met for the first time, and one for the closing record. For example, a
        // goal with nonzero State and CurrentValue, a static Item and no Type or Inventory adds
        // 1+1+1+1+1 = 5.
        pc.MaxValue++;
        
        
        
        if( Type != null)
        {
            if(Type.GoalType_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else if(!pc.ObjSet.Contains(Type.GetHashCode()))
            {
                // The child is recorded before recursing, so a child reached a second time,
                // including through a cycle, counts as one step.
                pc.ObjSet.Add(Type.GetHashCode());
                Type.CalcMaxSize(pc);
            }
            else       
            {
                pc.IncMax(1);
            }
        }
        
        
        if( State != 0)
        {
            pc.IncMax(1);
        }
        
        
        if( CurrentValue != 0)
        {
            pc.IncMax(1);
        }
        
        
        if( Item != null)
        {
            if(Item.clItemType_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else if(!pc.ObjSet.Contains(Item.GetHashCode()))
            {
                pc.ObjSet.Add(Item.GetHashCode());
                Item.CalcMaxSize(pc);
            }
            else       
            {
                pc.IncMax(1);
            }
        }
        
        
        if( Inventory != null)
        {
            if(Inventory.Inventory_ObjectID != 0)
            {
                pc.IncMax(1);
            }
            else if(!pc.ObjSet.Contains(Inventory.GetHashCode()))
            {
                pc.ObjSet.Add(Inventory.GetHashCode());
                Inventory.CalcMaxSize(pc);
            }
            else       
            {
                pc.IncMax(1);
            }
        }
        
        pc.MaxValue++; //done
        
    }
    
    /// <summary>
    /// Сохраняем объект в файл
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
        // The progress maximum is computed before writing starts, so the saver can report progress
        // against it. The bytes are written to the file only after the saver has been disposed.
        if (prg != null) CalcMaxSize(prg);
        byte[] data = null;
        using (var fs = new FileStringSaver(prg))
        {
           
            // The root record carries its hash code, cast to uint, as Hash; child references below
            // use the same form.
            Save(fs, "ItemGoal", "3F33649041058F24", ((uint)GetHashCode()).ToString());
            data = fs.ToArray();
        }
        File.WriteAllBytes(fileName, data);
    }
    /// <summary>
    /// Сохраняем объект в файл конденсированных текстовых данных
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        // Writes the same records as Save, but the saver is given the file name itself instead of
        // returning bytes.
        using (var fs = new FileStringSaver(fileName, prg))
        {
            
            Save(fs, "ItemGoal", "3F33649041058F24", ((uint)GetHashCode()).ToString());
            
        }
    }
    
    /// <summary>
    /// Сохраняем свойства объекта в буфер
    /// </summary>
    public override
    void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
       // Writes an 'O' record opening the object, one 'P' record per nonzero scalar or referenced
       // child, nested records for a child met for the first time, and an 'E' record closing it.
       // Load(FileStringLoader) reads until that 'E'. With an empty objID, the opening record
       // carries only the name, key and hash.
       if (objID != "") fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "3F33649041058F24", FieldID = objID, KeyValue = key, Hash = objHash});
       else  fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});

        
        
        
        if( Type != null)
        {
            // A child reference takes one of three forms: a static id for a registered object; the
            // full nested object the first time its hash code is met in this save; or, after that,
            // a 'P' record carrying just the hash. The hash is added to the set before recursing,
            // so a cycle ends in a hash-only record.
            if(Type.GoalType_ObjectID != 0)
            {
                fs.Write(new FSItem('P') {Name = "Type", ClassID = "7E161C48CA0117F8",FieldType = "Class", FieldID = "5E161CD1D20120BA", StaticID = Type.GoalType_ObjectID.ToString()});
            }
            else if(!fs.ObjSet.Contains(Type.GetHashCode()))
            {
                fs.ObjSet.Add(Type.GetHashCode());
                Type.Save(fs, "Type", "5E161CD1D20120BA", ((uint)Type.GetHashCode()).ToString());
            }
            else
            {
                fs.Write(new FSItem('P') {Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA"});
            }
        }
        
        
        // Zero State and zero CurrentValue are not written, so Load leaves those fields at their
        // current values.
        if( State != 0)
        {
            fs.Write(new FSItem('P') {Name = "State", FieldID = "37336A3148063DEB",FieldType = "Enum", ClassID = "56336A13FE063933", Value = State.ToString()});
        }
        
        
        if( CurrentValue != 0)
        {
            fs.Write(new FSItem('P') {Name = "CurrentValue", FieldID = "2E161B4E4001376B",FieldType = "Int", Value = CurrentValue.ToString()});
        }
        
        
        if( Item != null)
        {
            if(Item.clItemType_ObjectID != 0)
            {
                fs.Write(new FSItem('P') {Name = "Item", ClassID = "138232FE1FEE1D1F",FieldType = "Class", FieldID = "6433649C520590FA", StaticID = Item.clItemType_ObjectID.ToString()});
            }
            else if(!fs.ObjSet.Contains(Item.GetHashCode()))
            {
                fs.ObjSet.Add(Item.GetHashCode());
                Item.Save(fs, "Item", "6433649C520590FA", ((uint)Item.GetHashCode()).ToString());
            }
            else
            {
                fs.Write(new FSItem('P') {Name = "Item", Hash = ((uint)Item.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "6433649C520590FA"});
            }
        }
        
        
        if( Inventory != null)
        {
            if(Inventory.Inventory_ObjectID != 0)
            {
                fs.Write(new FSItem('P') {Name = "Inventory", ClassID = "271BB53F72061BA0",FieldType = "Class", FieldID = "1F162C604B013EDC", StaticID = Inventory.Inventory_ObjectID.ToString()});
            }
            else if(!fs.ObjSet.Contains(Inventory.GetHashCode()))
            {
                fs.ObjSet.Add(Inventory.GetHashCode());
                Inventory.Save(fs, "Inventory", "1F162C604B013EDC", ((uint)Inventory.GetHashCode()).ToString());
            }
            else
            {
                fs.Write(new FSItem('P') {Name = "Inventory", Hash = ((uint)Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "1F162C604B013EDC"});
            }
        }

        // The closing record repeats the object's name and field ID; the loader of the enclosing
        // object relies on it to stop reading this object.
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

    }

    /// <summary>
    /// Загружаем данные свойств объекта из файла в буфер
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
    {
        // The whole file is read into memory and handed to the loader along with the optional
        // progress object.
        if (File.Exists(fileName))
        {
           
            {
                using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }
    }
    /// <summary>
    /// Загружаем данные свойств объекта из файла в буфер
    /// </summary>
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
        if (File.Exists(fileName))
        {
           
            using (var sr = new FileStringLoader(fileName, prg))
            {
                Load(sr);
            }
        }
    }

        /// <summary>
        /// Загружаем данные свойств объекта из строкового стрима
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            
                // Reads records until an 'E' record or the end of input, dispatching on FieldID;
                // unknown IDs are passed over. A class field accepts a static id, the hash of an
                // object already read, or, when the record is not a 'P', a nested object that is
                // created, registered under its hash and then loaded from the records that follow.
                while (!sr.EndFile)
                {
                    var item = sr.Read();
                    if (item.Mode == 'E')
                    {
                        // The first 'E' at this level ends this object; a nested object consumes
                        // its own 'E' inside its own Load call.
                        break; //end of this object
                    }
                    switch(item.FieldID)
                        {
                            case "5E161CD1D20120BA": //Type
                            {
                                var it = item;
                                if (item.FieldType == "Class" && item.ClassID == "7E161C48CA0117F8")
                                    {
                                        if(it.Mode == 'E' && it.FieldID == "5E161CD1D20120BA") continue;
                                        var id = 0l;
                                        var hash = 0u;
                                        GoalType obj = null;
                                        if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") 
                                            long.TryParse(it.StaticID, out id);
                                        // A registered static id wins over the hash. An
                                        // unregistered id falls through to the hash lookup.
                                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                            obj = (GoalType) ClassCreator.StaticObjects[id];
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                                uint.TryParse(it.Hash, out hash);
                                            if (hash != 0 && sr.Exists(hash))
                                                obj = (GoalType) sr.Objects[hash];
                                            else
                                            {
                                                // A hash-only 'P' record whose object has not been
                                                // read yet leaves obj null, so Type is set to null.
                                                if (it.Mode != 'P')
                                                {
                                                    obj = new GoalType();
                                                    // Registering before obj.Load lets records inside
                                                    // the nested object that refer back to the same hash
                                                    // resolve to this instance.
                                                    if(hash!=0)
                                                        sr.Objects[hash] = obj;
                                                    obj.Load(sr);
                                                   
                                                }
                                            }
                                        }
                                        Type= obj;
                                    }
                                    else
                                    {
                                        // A record with the expected FieldID but an unexpected
                                        // field type or class ID is skipped by reading forward to
                                        // the 'E' record with the same FieldID, or to the end of
                                        // input.
                                        if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "5E161CD1D20120BA"))
                                            while (true)
                                            {
                                                it = sr.Read();
                                                if(it.Mode == 'E' && it.FieldID == "5E161CD1D20120BA") break;
                                                if (sr.EndFile) break;
                                            }
                                    }
                                    break;
                            }
                            case "37336A3148063DEB": //State
                            {
                                var it = item;
                                if (item.FieldType == "Enum" && item.ClassID == "56336A13FE063933")
                                    {
                                        if(it.Mode == 'E' && it.FieldID == "37336A3148063DEB") continue;
                                        // The Value text is parsed by enum name, the form Save
                                        // writes with ToString.
                                        eGoalState state = eGoalState.Started;
                                        if (!string.IsNullOrEmpty(it.Value))
                                            Enum.TryParse(it.Value, out state);
                                        State = state;
                                    }
                                    else
                                    {
                                        if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "37336A3148063DEB"))
                                            while (true)
                                            {
                                                it = sr.Read();
                                                if(it.Mode == 'E' && it.FieldID == "37336A3148063DEB") break;
                                                if (sr.EndFile) break;
                                            }
                                    }
                                    break;
                            }
                            case "2E161B4E4001376B": //CurrentValue
                            {
                                var it = item;
                                if (item.FieldType == "Int")
                                    {
                                        if(it.Mode == 'E' && it.FieldID == "2E161B4E4001376B") continue;
                                        CurrentValue= it.AsInt();
                                    }
                                    else
                                    {
                                        if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "2E161B4E4001376B"))
                                            while (true)
                                            {
                                                it = sr.Read();
                                                if(it.Mode == 'E' && it.FieldID == "2E161B4E4001376B") break;
                                                if (sr.EndFile) break;
                                            }
                                    }
                                    break;
                            }
                            case "6433649C520590FA": //Item
                            {
                                var it = item;
                                if (item.FieldType == "Class" && item.ClassID == "138232FE1FEE1D1F")
                                    {
                                        if(it.Mode == 'E' && it.FieldID == "6433649C520590FA") continue;
                                        var id = 0l;
                                        var hash = 0u;
                                        clItemType obj = null;
                                        if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") 
                                            long.TryParse(it.StaticID, out id);
                                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                            obj = (clItemType) ClassCreator.StaticObjects[id];
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                                uint.TryParse(it.Hash, out hash);
                                            if (hash != 0 && sr.Exists(hash))
                                                obj = (clItemType) sr.Objects[hash];
                                            else
                                            {
                                                if (it.Mode != 'P')
                                                {
                                                    obj = new clItemType();
                                                    if(hash!=0)
                                                        sr.Objects[hash] = obj;
                                                    obj.Load(sr);
                                                   
                                                }
                                            }
                                        }
                                        Item= obj;
                                    }
                                    else
                                    {
                                        if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "6433649C520590FA"))
                                            while (true)
                                            {
                                                it = sr.Read();
                                                if(it.Mode == 'E' && it.FieldID == "6433649C520590FA") break;
                                                if (sr.EndFile) break;
                                            }
                                    }
                                    break;
                            }
                            case "1F162C604B013EDC": //Inventory
                                {
                                    var it = item;
                                    if (item.FieldType == "Class" && item.ClassID == "271BB53F72061BA0")
                                    {
                                        if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "1F162C604B013EDC"))
                                        {
                                            var id = 0l;
                                            var hash = 0u;
                                            Inventory obj = null;
                                            if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
                                                long.TryParse(it.StaticID, out id);
                                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                                obj = (Inventory) ClassCreator.StaticObjects[id];
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
                                                    uint.TryParse(it.Hash, out hash);
                                                if (hash != 0 && sr.Exists(hash))
                                                    obj = (Inventory) sr.Objects[hash];
                                                else
                                                {
                                                    if (it.Mode != 'P')
                                                    {
                                                        obj = new Inventory();
                                                        if (hash != 0)
                                                            sr.Objects[hash] = obj;
                                                        obj.Load(sr);
                                                    }
                                                }
                                            }

                                            Inventory = obj;
                                        }
                                    }
                                    else
                                    {
                                        if (it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "1F162C604B013EDC"))
                                            while (true)
                                            {
                                                it = sr.Read();
                                                if (it.Mode == 'E' && it.FieldID == "1F162C604B013EDC") break;
                                                if (sr.EndFile) break;
                                            }
                                    }

                                    break;
                                }
                            default:
                                break;
                    }
                }
    }

    /// <summary>
    /// Читаем данные объекта из xml контейнера
    /// </summary>
   public override void LoadMod(string data)
    {
        
        // Parses the text container, finds the object tagged "ItemGoal" and applies it through
        // LoadMod(ReadItem) only if it has fields. The root is freed in the finally block even
        // when applying fails, and the exception still propagates.
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
               
                // The tag is fixed, so text that Serialize wrote under a different tag name is not
                // picked up here.
                var read_item = sr.RootObject.ReadObject("ItemGoal");
                try
                {
                    if (read_item != null && read_item.Fields != null && read_item.Fields.Count > 0)
                    {
                        LoadMod(read_item);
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
            }
        }

    }
        
        
    /// <summary>
    /// Applies a partial update: only fields present in the item are touched. A child with a
    /// ValueID is replaced by the object with that id from ClassCreator.AllStaticObjects, if one is
    /// registered. A present State or CurrentValue is overwritten.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
        if (sr == null) return;
        
        var id = 0l; //ID объекта - ссылки на статик объекты
                
        ReadItem tmpItem = null;
        string tmpS = "";
        

        if (sr.Exists("Type"))
        {
            tmpItem = sr.ReadObject("Type");
            if (tmpItem != null)
            {
                if (tmpItem.Exists("ValueID"))
                {
                    id = tmpItem.ReadInt64("ValueID");
                    // A zero or unregistered ValueID leaves the current Type as it is.
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        Type = (GoalType) ClassCreator.AllStaticObjects[id];
                }
                else
                {
                    // Without ValueID the existing object is updated in place from its own item;
                    // a null one is left null.
                    if (Type != null) Type.LoadMod(tmpItem);
                }
            }
        }
        if (sr.Exists("State"))
        {
            eGoalState state = eGoalState.Started;
            tmpS = sr.ReadString("State");
            // An empty State string keeps Started; any other text is parsed by enum name.
            if (!string.IsNullOrEmpty(tmpS))
                Enum.TryParse(tmpS, out state);
            State = state;
        }
        if (sr.Exists("CurrentValue"))
        {
            CurrentValue = sr.ReadInt32("CurrentValue");
        }
        if (sr.Exists("Item"))
        {
            tmpItem = sr.ReadObject("Item");
            if (tmpItem != null)
            {
                if (tmpItem.Exists("ValueID"))
                {
                    id = tmpItem.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        Item = (clItemType) ClassCreator.AllStaticObjects[id];
                }
                else
                {
                    if (Item != null) Item.LoadMod(tmpItem);
                }
            }
        }
        if (sr.Exists("Inventory"))
        {
            tmpItem = sr.ReadObject("Inventory");
            if (tmpItem != null)
            {
                if (tmpItem.Exists("ValueID"))
                {
                    id = tmpItem.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        Inventory = (Inventory) ClassCreator.AllStaticObjects[id];
                }
                else
                {
                    if (Inventory != null) Inventory.LoadMod(tmpItem);
                }
            }
        }
    }
        
        
    /// <summary>
    /// Awake Desk объекта
    /// </summary>
   public override void InitMod(string data)
    {
        
        // Same container handling as LoadMod(string): only the "ItemGoal" object is applied, and
        // the root is freed in every case.
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
               
                var read_item = sr.RootObject.ReadObject("ItemGoal");
                try
                {
                    if (read_item != null && read_item.Fields != null && read_item.Fields.Count > 0)
                    {
                        InitMod(read_item);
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
            }
        }
    }            
    /// <summary>
    /// Awake Desk объекта
    /// </summary>        
    public override void InitMod(ReadItem sr)
    {
        // Only rebinds Type, Item and Inventory to static objects named by a ValueID and
        // registered in AllStaticObjects. Unlike LoadMod, it ignores State, CurrentValue and
        // children without a ValueID.
        if (sr == null) return;
        
        var id = 0l; //ID объекта - ссылки на статик объекты
                
        ReadItem tmpItem = null;
        

        if (sr.Exists("Type"))
        {
            tmpItem = sr.ReadObject("Type");
            if (tmpItem != null)
            {
                if (tmpItem.Exists("ValueID"))
                {
                    id = tmpItem.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        Type = (GoalType) ClassCreator.AllStaticObjects[id];
                }
            }
        }
        if (sr.Exists("Item"))
        {
            tmpItem = sr.ReadObject("Item");
            if (tmpItem != null)
            {
                if (tmpItem.Exists("ValueID"))
                {
                    id = tmpItem.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        Item = (clItemType) ClassCreator.AllStaticObjects[id];
                }
            }
        }
        if (sr.Exists("Inventory"))
        {
            tmpItem = sr.ReadObject("Inventory");
            if (tmpItem != null)
            {
                if (tmpItem.Exists("ValueID"))
                {
                    id = tmpItem.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        Inventory = (Inventory) ClassCreator.AllStaticObjects[id];
                }
            }  
        }
    }
        
    /// <summary>
    /// Сериализуем данные объекта в строковый контейнер
    /// </summary>
    public override string Serialize(string tag_name)
    {
        // An empty tag name falls back to "ItemGoal", which is also the default tag that
        // Deserialize looks for.
        if (tag_name == "") tag_name = "ItemGoal";
       
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }
    
        
    /// <summary>
    /// Сериализуем данные объекта в строковый контейнер
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
        // Writes ClassID 0 first; Deserialize(string, ...) reads the fields only when ClassID is
        // 0.
        if (tag_name == "") tag_name = "ItemGoal";
        if (sw == null) sw = new GStringWriter();

        sw.WriteObject(tag_name);
                
        sw.WriteField("ClassID", 0);
                
                // A registered static child is written as an ObjectID field. Any other child is
                // written as a Hash field, plus its full object under the field name the first
                // time that hash code is met through this writer.
                if( Type != null)
                {
                    if(Type.GoalType_ObjectID != 0)
                    {
                        sw.WriteField("Type.ObjectID", Type.GoalType_ObjectID);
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
                
                if( State != 0)
                {				
                    sw.WriteField( "State", State.ToString());
                }
                
                // CurrentValue is written even when zero, while State is written only when
                // nonzero.
                sw.WriteField( "CurrentValue", CurrentValue);
                
                if( Item != null)
                {
                    if(Item.clItemType_ObjectID != 0)
                    {
                        sw.WriteField("Item.ObjectID", Item.clItemType_ObjectID);
                    }
                    else
                    {
                        sw.WriteField("Item.Hash", Item.GetHashCode());					
                        if (!sw.ObjSet.Contains(Item.GetHashCode()))
                        {
                            Item.Serialize(sw, "Item");
                            sw.ObjSet.Add(Item.GetHashCode());
                        }
                    }
                }
                
                if( Inventory != null)
                {
                    if(Inventory.Inventory_ObjectID != 0)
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

                sw.WriteEndObject(tag_name);
    }
        
    /// <summary>
    /// Создаем объект из строкового контейнера 
    /// </summary>
    [SerializeIgnore]
    public static ItemGoal Deserialize(string data, string tag_name, bool isStatic = false)
    {
     
            // Returns null when the container has no root, or the tagged object is missing or has
            // no fields. An object whose ClassID is not 0 is returned with none of its fields
            // read.
            if (tag_name == "") tag_name = "ItemGoal";
            
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var read_item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (read_item != null && read_item.Fields != null && read_item.Fields.Count > 0)
                        {
                            var obj = new ItemGoal();
                            if (read_item.ReadInt64("ClassID") == 0)
                            {
                                obj.Deserialize(read_item, isStatic);
                            }
                            return obj;
                        }
                        else
                            return null;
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
            
            return null;
    }
    
    /// <summary>
    ///  Читаем данные объекта из контейнера
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
        
        // The three references are cleared first, so a child missing from the data ends up null,
        // and a null item leaves all three cleared.
        Type = null;
        
        Item = null;
        
        Inventory = null;
        
        if (sr == null) return;

                var obj_index = 0;
                var id = 0l; //ID объекта - ссылки на статик объекты
                
                // The goal registers itself under StaticObjectID only when isStatic is set, and
                // never replaces an object already registered under that id.
                if(sr.Exists("StaticObjectID") && isStatic)
                {
                    ItemGoal_ObjectID = sr.ReadInt64("StaticObjectID");
                    if(ItemGoal_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ItemGoal_ObjectID))
                        ClassCreator.AllStaticObjects[ItemGoal_ObjectID] = this;
                }


                if (sr.Exists("Type.ObjectID"))
                {
                    id = sr.ReadInt64("Type.ObjectID");
                    // Static references resolve through ClassCreator.StaticObjects; an
                    // unregistered id leaves Type null.
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Type = (GoalType) ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    // A child already read under its hash code is shared. Otherwise a new one is
                    // deserialized from the nested object with the same isStatic flag and recorded
                    // under a nonzero hash. For example, two goals read through one reader with
                    // Type.Hash 42 end up pointing to one GoalType.
                    obj_index = sr.ReadInt32("Type.Hash");
                    if (obj_index != 0 && sr.StringReader.Exists(obj_index))
                    {
                        Type = (GoalType) sr.StringReader.Objects[obj_index];
                    }
                    else
                    {
                        Type = new GoalType();
                        var read_item = sr.ReadObject("Type"); 
                        Type.Deserialize(read_item, isStatic);
                        if(obj_index!=0 )
                            sr.StringReader.Objects[obj_index] = Type;
                    }
                }
                
                // An empty or missing State string keeps the default Started; other text is parsed
                // by enum name.
                var tmp_s3 = sr.ReadString("State");
                var tmpE3 = eGoalState.Started;
                if (!string.IsNullOrEmpty(tmp_s3)) Enum.TryParse(tmp_s3, out tmpE3);
                State = tmpE3;
                
                // CurrentValue is always read from the data, matching the writer, which always
                // writes it.
                CurrentValue = sr.ReadInt32("CurrentValue");
                
                if (sr.Exists("Item.ObjectID"))
                {
                    id = sr.ReadInt64("Item.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Item =  (clItemType) ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Item") || sr.Exists("Item.Hash"))
                {
                    // Item follows the same hash-based sharing as Type; it is recorded under its
                    // hash only after its own fields are read.
                    obj_index = sr.ReadInt32("Item.Hash");
                    if (obj_index != 0 && sr.StringReader.Exists(obj_index))
                    {
                        Item = (clItemType) sr.StringReader.Objects[obj_index];
                    }
                    else
                    {
                        Item = new clItemType();
                        var read_item = sr.ReadObject("Item");
                        Item.Deserialize(read_item, isStatic);
                        if(obj_index!=0)
                            sr.StringReader.Objects[obj_index] = Item;
                    }
                }
                
                if (sr.Exists("Inventory.ObjectID"))
                {
                    id = sr.ReadInt64("Inventory.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Inventory = (Inventory) ClassCreator.StaticObjects[id];
                }
                else if (sr.Exists("Inventory") || sr.Exists("Inventory.Hash"))
                {
                    // Inventory is resolved the same way, so one inventory referenced by several
                    // goals in the same text becomes a single object.
                    obj_index = sr.ReadInt32("Inventory.Hash");
                    if (obj_index != 0 && sr.StringReader.Exists(obj_index))
                    {
                        Inventory = (Inventory) sr.StringReader.Objects[obj_index];

                    }
                    else
                    {
                        Inventory = new Inventory();
                        var read_item = sr.ReadObject("Inventory");
                        Inventory.Deserialize(read_item, isStatic);
                        if(obj_index!=0)
                            sr.StringReader.Objects[obj_index] = Inventory;
                    }
                }

    }
    }
}
