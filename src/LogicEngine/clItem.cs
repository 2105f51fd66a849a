/*
 * Models a stackable item that holds a type reference, a quantity and a durability, and offers
 * several parallel persistence formats for it: pack lists of dictionaries, a compact binary
 * stream, a field-tagged binary stream that can skip unknown fields, a line-item save format, mod
 * data and a tagged string format. Each format writes ItemType in one of three ways: as the ID of
 * a registered static object, as a reference to an object already written in the same pass, or in
 * full on its first appearance. Per-pass memos (Pack_ID/Pack_Num, the writer's saved-object set,
 * ObjSet) let a shared type be written once and let readers map later references back to the same
 * instance. The setters for Inventory, Quantity and Durability raise callbacks that subscribers
 * can use to track changes, including changes made during loading.
 */
using DeInspektor.Attributes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;
using UnityEngine.UI;

namespace LogicEngine
{
    public class clItem : BaseObject, IPackable, IClonable
    {
        #region Item content data
        #endregion

        #region InventoryHolder
        /// <summary>
        /// Back-reference to the holding inventory; ChangeDurability uses it so the item can remove
        /// itself when it breaks.
        /// </summary>
        Inventory inventory;
        public Inventory Inventory
        {
            get { return inventory; }

            // OnInventoryChange is raised on every assignment, even when the same inventory or
            // null is assigned again, so subscribers must tolerate repeats.
            set
            {
                inventory = value;
                if (OnInventoryChange != null)
                    OnInventoryChange(inventory);
            }
        }

        public System.Action<Inventory> OnInventoryChange;

        #endregion

        /// <summary>
        /// Falls back to a placeholder when no type is set; otherwise joins ItemType's own string
        /// form with the quantity.
        /// </summary>
        public override string ToString()
        {
            if (ItemType == null)
                return "*No item name*";
            else
                return ItemType + " — Quantity: " + Quantity;
        }

        /// <summary>
        /// Adds value to Durability (a negative value wears the item) and reports whether it broke.
        /// Only a result below zero counts: Durability 3 with value -3 gives 0 and returns false,
        /// while value -5 gives -2, removes one unit from Inventory and returns true. With no
        /// inventory the result is still true, but nothing is removed.
        /// </summary>
        public bool ChangeDurability(int value)
        {
            Durability += value;
            if (Durability < 0)
            {
                if (Inventory != null)
                    Inventory.RemoveItem(this, 1);
                return true;
            }

            return false;
        }

        // EditorObjectName
        public override string EditorObjectName { get; set; }

        // ObjectID
        public override long Static_ObjectID => clItem_ObjectID;
        /// <summary>
        /// Raised only by the parameterless constructor; the copy constructor does not chain to it,
        /// so clones do not raise it.
        /// </summary>
        public static System.Action<clItem> OnObjectCreated;
    /// <summary>
    /// Position of this item in the current pack list and the id of the pass that wrote it; Pack
    /// compares Pack_ID with the pass id to reuse the position instead of writing the item again.
    /// </summary>
    public int Pack_Num = 0;
    public long Pack_ID = 0;
    /// <summary>
    /// ID under which this item is registered as a static object; only Deserialize with isStatic
    /// sets it, and Static_ObjectID returns it.
    /// </summary>
    public long clItem_ObjectID = 0;
    /// <summary>
    /// Maps field keys from the field-tagged binary stream to reader actions; the static
    /// constructor fills it once, and all instances share it.
    /// </summary>
    static Dictionary<string, DReadclItemField> ReadField;

    static clItem()
    {
        ReadField = new Dictionary<string, DReadclItemField>();
        // Each field is registered under two keys, one hashed from name and type text and one from
        // a numeric pair, so DeserializeFieldVersionSafe can match either key that
        // SerializeBinVersionSafe writes.
        ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (br, obj) => { obj.ID = br.ReadInt64(); };
        ReadField[Utils.GetHash("ItemType", "clItemType")] = ReadField[Utils.GetHash(8557458311376947577L, 1405742100731796767L)] = (br, obj) => {
            int hashID = 0;
            hashID = br.ReadInt32();
            // Tag -1 means null and -2 means a static object ID follows; any other value is the
            // hash of an object in this stream, reused if already read, otherwise followed by a
            // type name and the object's body. A static ID that is zero or not registered gives
            // null.
            if (hashID == -1)
                obj.ItemType = null;
            else
            if (hashID == -2)
            {
                long clID = br.ReadInt64();
                if(clID != 0 && ClassCreator.StaticObjects.ContainsKey(clID))
                    obj.ItemType = (clItemType)(ClassCreator.StaticObjects[clID]);
                else
                    obj.ItemType = null;
            }
            else
            if (br.ContainReadObject(hashID))
                obj.ItemType = (clItemType)br.GetReadObject(hashID);
            else
            {
                obj.ItemType = ClassCreator.Create(br.ReadString()) as clItemType;
                if (obj.ItemType != null)
                {
                    // Registering the hash before reading the body lets references to the same
                    // hash inside that body resolve to this instance.
                    br.AddToReadObject(hashID, obj.ItemType);
                    obj.ItemType.DeserializeBinVersionSafe(br);
                }
            }
        };
        ReadField[Utils.GetHash("Quantity", "int")] = ReadField[Utils.GetHash(2702861826946267343L, 1L)] = (br, obj) => { obj.Quantity = br.ReadInt32(); };
        ReadField[Utils.GetHash("Durability", "int")] = ReadField[Utils.GetHash(1964280882048617992L, 1L)] = (br, obj) => { obj.Durability = br.ReadInt32(); };
    }

        /// <summary>
        /// Shared rather than owned: copies keep the same instance when it is a registered static
        /// object, and serializers track it by hash so one instance used by several items is
        /// written once per pass.
        /// </summary>
        public clItemType ItemType = null;

        #region  GET SET Quantity  #####

        public int Quantity
        {
            get => f_Quantity;
            // OnQuantityChanged gets the old and new values on every assignment, even if the value
            // is unchanged; loaders and copies also go through this setter.
            set
            {
                    var prev = f_Quantity;
                    f_Quantity = value;
                        if (OnQuantityChanged != null)
                            OnQuantityChanged(this, prev, value);
            }
        }
        public DCBAction<clItem, int, int> OnQuantityChanged;
        /// <summary>
        /// Quantity and Durability both start at 1, so a fresh item keeps 1 for any field that a
        /// loader does not set.
        /// </summary>
        private int f_Quantity = 1;
        #endregion


        #region  GET SET Durability  #####

        public int Durability
        {
            get => f_Durability;
            set
            {
                    var prev = f_Durability;
                    f_Durability = value;
                        if (OnDurabilityChanged != null)
                            OnDurabilityChanged(this, prev, value);
            }
        }
        public DCBAction<clItem, int, int> OnDurabilityChanged;
        private int f_Durability = 1;
        #endregion

        public clItem()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // The base list is always collected shallow; only ItemType is followed deeper when
            // goInDeep is set.
            base.GetFieldList(list, false);
        if (ItemType != null)
        {
            list.Add(ItemType);
            if (goInDeep)
                ItemType.GetFieldList(list, goInDeep);
        }
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, goInDeep is also passed to the base call.
            base.GetAbilityFieldList(list, goInDeep);
        if (ItemType != null)
        {
            list.Add(ItemType);
            if (goInDeep)
                ItemType.GetAbilityFieldList(list, goInDeep);
        }
        }

        // FINALIZE CODE
        ~clItem()
        {
        }
        // Функция копирования объекта
        public void CopyFrom(clItem obj)
        {
            if (obj == null)
                return;

									
					// Copies everything, including ID and the same ItemType reference, so the
					// target becomes an exact twin; the copy constructor instead assigns a new ID.
					ID = obj.ID;
					ItemType = obj.ItemType;
					Quantity = obj.Quantity;
					Durability = obj.Durability;

        }

        // Конструкт копирования
        public clItem(clItem obj)
        {
            if (obj == null)
                return;

            // The clone gets a fresh ID from Uin. ItemType is shared when its Static_ObjectID is
            // registered and is otherwise deep-copied through the clItemType copy constructor, so
            // clones do not share a non-static type. A null source returns early, which leaves the
            // defaults and assigns no ID.
            ID = Uin.NewUIN;
            if (obj.ItemType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.ItemType.Static_ObjectID))
                    ItemType = obj.ItemType;
                else
                    ItemType = new clItemType(obj.ItemType);
            }
            else
                ItemType = null;
            Quantity = obj.Quantity;
            Durability = obj.Durability;
        }

        // Стандартизованный метод обнуления содержимого объекта
        public override void Clear()
        {
    					ItemType.Clear();
					Quantity = default;
					Durability = default;

            // Own fields are reset first, then the base state; Quantity and Durability become 0,
            // not their starting value of 1.
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all delegate to the copy constructor and differ only
        /// in the return type their interfaces require.
        /// </summary>
        public clItem Clone()
        {
            return new clItem(this);
        }

        #region Interface implements
        public object CloneObject()
        {
            return new clItem(this);
        }

        public BaseObject CloneParent()
        {
            return new clItem(this);
        }

        #region Interface IPackable
        public override List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            // The current tick count serves as the pass id, so Pack_ID marks left by an earlier
            // pass no longer match and every item is packed anew.
            long packID = DateTime.Now.Ticks;

            Pack(packList, packID);

            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form "clItem#N". For a registered static object, N is
        /// its static ID and no dictionary is written. For an item already packed in this pass, N
        /// is its earlier position. Otherwise a new dictionary is appended, and its position is
        /// recorded before ItemType is packed, so a cycle back to this item ends at the reference
        /// instead of recursing.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            var classType = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return classType + "#" + Static_ObjectID;

            if (Pack_ID == packID)
                return classType + "#" + Pack_Num;

            var newDict = new Dictionary<string, object>();
            int itemPos = Global.AddItem(packList, newDict);

            Pack_ID = packID;
            Pack_Num = itemPos;

            newDict["Pack_Num"] = itemPos;

            // A zero ID is omitted; the ID is stored as text, which UnPack turns back into a
            // number with Convert.ToInt64.
            if (ID != 0)
                newDict["ID"] = ID.ToString();
            if (ItemType != null)
                newDict["ItemType"] = ItemType.Pack(packList, packID);
            newDict["Quantity"] = Quantity;
            newDict["Durability"] = Durability;

        return classType + "#" + itemPos;
        }

        /// <summary>
        /// Entry 0 is the root object; objList maps positions to objects already built during this
        /// unpack.
        /// </summary>
        public static clItem UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0)
            {
                if (packList[0] != null)
                {
                    Dictionary<int, object> objList = new Dictionary<int, object>();
                    return (clItem)UnPack(packList, 0, objList);
                }
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // Any bit set above the lowest 32 marks a static object ID; smaller values are
            // positions in packList. For example, id 3 reads entry 3, while id 4294967296 is
            // looked up among the static objects and gives null if it is not registered.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else
                    return null;
            }

            int pos = (int)(id);

            object obj;
            if (objList.TryGetValue(pos, out obj))
                return obj;

            // A position past the end of the list gives null instead of an exception.
            if (pos >= packList.Count)
                return null;

    var itemDict = packList[pos];
    var res = new clItem();
    // The new item is registered before its fields are read, so a nested reference back to this
    // position returns this same instance.
    objList[pos] = res;
    // A missing key leaves the constructor default; for example, an absent Quantity stays 1.
    if (itemDict.TryGetValue("Pack_Num", out obj))
        res.Pack_Num = Convert.ToInt32(obj);
    if (itemDict.TryGetValue("ID", out obj))
        res.ID = Convert.ToInt64(obj);
    if (itemDict.TryGetValue("ItemType", out obj))
        res.ItemType = (clItemType)ClassCreator.UnPack(obj, packList, objList);
    if (itemDict.TryGetValue("Quantity", out obj))
        res.Quantity = Convert.ToInt32(obj);
    if (itemDict.TryGetValue("Durability", out obj))
        res.Durability = Convert.ToInt32(obj);

            return res;
        }
        #endregion

        #region Interface IBinSerialize

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Returns the compact stream after passing it through Utils.CompressData.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);

                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Returns the compact stream bytes as they were written, without compression.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);

                return bw.ToArray();
            }
        }

        /// <summary>
        /// Fields are written without tags in a fixed order (ID, ItemType, Quantity, Durability),
        /// and DeserializeBin reads them back in that same order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("clItem");

            bw.Write(ID);
        // Same ItemType tags as the reader table: -1 for null, -2 followed by the static ID,
        // otherwise HashID, with the body written only the first time that hash is saved by this
        // writer.
        if (ItemType == null)
        bw.Write((int)-1);
        else
        if(ItemType.Static_ObjectID != 0)
        {
        bw.Write((int)-2);
        bw.Write(ItemType.Static_ObjectID);
        }
        else
        {
        int hashID = ItemType.HashID;
        bw.Write(hashID);
        if (!bw.ContainSavedObject(hashID))
        {
            bw.AddToSaveObject(hashID);
            ItemType.SerializeBin(bw);
        }
        }
        bw.Write(Quantity);
        bw.Write(Durability);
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

        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("clItem");
            // A version number follows the class name; after it, the fields are written as tagged
            // records.
            bw.Write((int)4); // version

        // ID
        bw.Write(Utils.GetHash(3567536618255688389L, 8L));
        bw.Write(Utils.GetHash("ID", "long"));
        // Each record holds two key strings, an int slot, the value, and then the slot is
        // overwritten with the writer position after the value. The slot therefore holds an end
        // offset, not a size: if the slot sits at 40 and the value ends at 52, 52 is written at
        // 40, and a reader skipping this record sets Position to 52.
        int posSize = bw.Position;
        bw.Write(posSize);
        bw.Write(ID);
        int curPos = bw.Position;
        bw.Position = posSize;
        bw.Write(curPos);
        // Moving back to curPos is needed so the next record does not overwrite the slot that was
        // just filled in.
        bw.Position = curPos;

        // ItemType
        bw.Write(Utils.GetHash(8557458311376947577L, 1405742100731796767L));
        bw.Write(Utils.GetHash("ItemType", "clItemType"));
        posSize = bw.Position;
        bw.Write(posSize);
        // Same ItemType encoding as the compact stream, but the nested body is written with the
        // version-safe serializer.
        if (ItemType == null)
        bw.Write((int)-1);
        else
        if(ItemType.Static_ObjectID != 0)
        {
        bw.Write((int)-2);
        bw.Write(ItemType.Static_ObjectID);
        }
        else
        {
        int hashID = ItemType.HashID;
        bw.Write(hashID);
        if (!bw.ContainSavedObject(hashID))
        {
            bw.AddToSaveObject(hashID);
            ItemType.SerializeBinVersionSafe(bw);
        }
        }
        curPos = bw.Position;
        bw.Position = posSize;
        bw.Write(curPos);
        bw.Position = curPos;

        // Quantity
        bw.Write(Utils.GetHash(2702861826946267343L, 1L));
        bw.Write(Utils.GetHash("Quantity", "int"));
        posSize = bw.Position;
        bw.Write(posSize);
        bw.Write(Quantity);
        curPos = bw.Position;
        bw.Position = posSize;
        bw.Write(curPos);
        bw.Position = curPos;

        // Durability
        bw.Write(Utils.GetHash(1964280882048617992L, 1L));
        bw.Write(Utils.GetHash("Durability", "int"));
        posSize = bw.Position;
        bw.Write(posSize);
        bw.Write(Durability);
        curPos = bw.Position;
        bw.Position = posSize;
        bw.Write(curPos);
        bw.Position = curPos;

        }

        /// <summary>
        /// A missing file is ignored without error, and the object stays unchanged; the other file
        /// loaders behave the same way.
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

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                this.DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads the fixed-order layout. For ItemType, an unregistered static ID gives null, a
        /// known hash reuses the object already read, and a new hash reads a type name, creates the
        /// object through ClassCreator and registers it before reading its body.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
    int hashID = 0;
        ID = br.ReadInt64();
        hashID = br.ReadInt32();
        if (hashID == -1)
            ItemType = null;
        else
        if (hashID == -2)
        {
                long clID = br.ReadInt64();
                if(clID != 0 && ClassCreator.StaticObjects.ContainsKey(clID))
                    ItemType = (clItemType)(ClassCreator.StaticObjects[clID]);
                else
                    ItemType = null;
        }
        else
        if (br.ContainReadObject(hashID))
            ItemType = (clItemType)br.GetReadObject(hashID);
        else
        {
            ItemType = ClassCreator.Create(br.ReadString()) as clItemType;
            if (ItemType != null)
            {
                br.AddToReadObject(hashID, ItemType);
                ItemType.DeserializeBinVersionSafe(br);
            }
        }
        Quantity = br.ReadInt32();
        Durability = br.ReadInt32();
        }

        public static clItem DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }

        public static clItem DeserializeObject(GBufferReader br)
        {
            // The new item raises OnObjectCreated before any field is filled.
            clItem res = new clItem();
            res.DeserializeBin(br);
            return res;
        }


        /// <summary>
        /// Reads a field count and then that many tagged records. Any exception is logged through
        /// Error.AddError and returns false, while the fields read up to that point stay assigned.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try
            {
                int fieldsCount = br.ReadInt32();
                for (int i = 0; i < fieldsCount; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                res = false;
                Error.AddError(e.Message, "");
            }
            return res;
        }

        private delegate void DReadclItemField(GBufferReader br, clItem obj);


        /// <summary>
        /// Each record starts with a hash key, a name key and an end offset. The hash key is tried
        /// first, then the name key (the miss is logged); if both are unknown, the miss is logged
        /// and Position jumps to the end offset so the following records stay aligned. When a
        /// reader matches, it consumes the value itself and the offset is not used.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashFieldID = br.ReadString();
            var fieldID = br.ReadString();
            var curFieldSize = br.ReadInt32();

            if (ReadField.ContainsKey(hashFieldID))
                ReadField[hashFieldID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clItem." + fieldID + " not found. Try load by hashName...","");

                if (ReadField.ContainsKey(fieldID))
                    ReadField[fieldID](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clItem." + fieldID + " not found. Goto next field.","");
                    br.Position = curFieldSize;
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
                this.DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }

        public static clItem DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static clItem DeserializeObjectVersionSafe(GBufferReader br)
        {
            clItem res = new clItem();
            res.DeserializeBinVersionSafe(br);
            return res;
        }

        #endregion
        /// <summary>
        /// Sizes the progress range to match what Save writes: direct increments of MaxValue for
        /// the opening and closing items, plus IncMax calls for a nonzero ID, Quantity and
        /// Durability, and one for ItemType. For example, nonzero ID, static ItemType, Quantity 5
        /// and Durability 0 give two increments and three IncMax calls, matching the five items
        /// Save writes.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;

            if (ID != 0)
            pc.IncMax();

        if (ItemType != null)
        {
                        if (ItemType.Static_ObjectID != 0)
            pc.IncMax();
                    else
            if(!pc.ObjSet.Contains(ItemType.GetHashCode()))
            {
            pc.ObjSet.Add(ItemType.GetHashCode());
            ItemType.CalcMaxSize(pc);
            }
            else
            pc.IncMax();
        }

        if (Quantity != 0)
            pc.IncMax();

        if (Durability != 0)
            pc.IncMax();

                        pc.MaxValue += 1;
        }

        #region Interface IStringSerialize (Save game tnSave format)

        /// <summary>
        /// Save builds the whole output in memory and then writes the file, while SaveStr gives the
        /// file name to FileStringSaver. Both size the progress first when prg is given, and both
        /// write the root object with its own hash code as the object hash.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);

            byte[] data = null;
            using (FileStringSaver sw = new FileStringSaver(prg))
            {
                this.Save(sw, "clItem", "5A8232FE469AC6D7", ((uint)GetHashCode()).ToString(), "");
                data = sw.ToArray();
            }

            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);

            using (FileStringSaver sw = new FileStringSaver(fileName, prg))
            {
                this.Save(sw, "clItem", "5A8232FE469AC6D7", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes an opening 'O' item (with class and field IDs when nested as a field), 'P' items
        /// for the fields, and a closing 'E' item. A zero ID, Quantity or Durability is not
        /// written, so loading leaves that field unchanged; on a fresh item, Quantity and
        /// Durability then stay 1.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5A8232FE469AC6D7", FieldID = objID, KeyValue = key, Hash = objHash });
            else
            fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

        if (this.ID != 0)
        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = this.ID.ToString() });
        if (this.ItemType != null)
        {
        // ItemType is written as a static ID reference, or as a full nested object on its first
        // appearance (its hash is added to ObjSet before recursing), or later as a bare 'P' item
        // that carries only the hash.
        if (this.ItemType.Static_ObjectID != 0)
        fs.Write(new FSItem('P') { Name = "ItemType", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "76C232FEADD64979", StaticID = this.ItemType.Static_ObjectID.ToString() });
        else
        if(!fs.ObjSet.Contains(ItemType.GetHashCode()))
        {
        fs.ObjSet.Add(ItemType.GetHashCode());
        ItemType.Save(fs, "ItemType", "76C232FEADD64979", ((uint)ItemType.GetHashCode()).ToString());
        }
        else
        fs.Write(new FSItem('P') { Name = "ItemType", Hash = ((uint)ItemType.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "76C232FEADD64979" });
        }
        if (this.Quantity != 0)
        fs.Write(new FSItem('P') { Name = "Quantity", FieldType = "Int", FieldID = "25827E82E01878CF", Value = this.Quantity.ToString() });
        if (this.Durability != 0)
        fs.Write(new FSItem('P') { Name = "Durability", FieldType = "Int", FieldID = "1B42870E15994E08", Value = this.Durability.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    this.Load(sr);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    this.Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until the 'E' item that closes this object or the end of the file, and
        /// ignores unknown field IDs. When a field's type does not match the expected one, it skips
        /// forward to the 'E' item with that field ID, which passes over a nested object of
        /// unexpected shape.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem si = sr.Read();
                if (si.Mode == 'E')
                    break;

                switch (si.FieldID)
                {
                    case "31826FA7165422C5": // ID
                    if (si.FieldType == "Long")
                    {
                        if (si.Mode != 'E' || si.FieldID != "31826FA7165422C5")
                        ID = si.AsLong();
                    }
                    else
                    if (si.Mode != 'E' || si.Mode == 'E' && si.FieldID != "31826FA7165422C5") do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "31826FA7165422C5") break; } while (!sr.EndFile);
                    break;
                    case "76C232FEADD64979": // ItemType
                    if (si.FieldType == "Class" && si.ClassID == "138232FE1FEE1D1F")
                    {
                        if (si.Mode != 'E' || si.FieldID != "76C232FEADD64979")
                        {
                        long id = 0;
                        uint hash = 0;
                    clItemType val = null;
                        // ItemType is resolved in this order: a registered static ID; then a hash
                        // already loaded by this reader; then, when the item opens a nested object
                        // rather than a bare 'P' reference, a new clItemType registered under its
                        // hash before its body loads. A bare reference to an unknown hash sets
                        // ItemType to null.
                        if (!string.IsNullOrEmpty(si.StaticID) && si.StaticID != "0") long.TryParse(si.StaticID, out id);
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            val = (clItemType)(ClassCreator.StaticObjects[id]);
                        else
                        {
                        if (!string.IsNullOrEmpty(si.Hash) && si.Hash != "0") uint.TryParse(si.Hash, out hash);
                            if (hash != 0 && sr.Exists(hash))
                                val = (clItemType)sr.Objects[hash];
                            else
                            if (si.Mode != 'P')
                            {
                            val = new clItemType();
                            if (hash != 0)
                                sr.Objects[hash] = val;
                                val.Load(sr);
                            }
                        }
                        ItemType = val;
                        }
                    }
                    else
                    if (si.Mode != 'E' || si.Mode == 'E' && si.FieldID != "76C232FEADD64979") do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "76C232FEADD64979") break; } while (!sr.EndFile);
                    break;
                    case "25827E82E01878CF": // Quantity
                    if (si.FieldType == "Int")
                    {
                        if (si.Mode != 'E' || si.FieldID != "25827E82E01878CF")
                        Quantity = si.AsInt();
                    }
                    else
                    if (si.Mode != 'E' || si.Mode == 'E' && si.FieldID != "25827E82E01878CF") do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "25827E82E01878CF") break; } while (!sr.EndFile);
                    break;
                    case "1B42870E15994E08": // Durability
                    if (si.FieldType == "Int")
                    {
                        if(si.Mode != 'E' || si.FieldID != "1B42870E15994E08")
                        Durability = si.AsInt();
                    }
                    else
                    if (si.Mode != 'E' || si.Mode == 'E' && si.FieldID != "1B42870E15994E08") do { si = sr.Read(); if (si.Mode == 'E' && si.FieldID == "1B42870E15994E08") break; } while (!sr.EndFile);
                    break;
                }
            }
        }
        #endregion

        #region Interface IModable

        /// <summary>
        /// Parses the text, takes the "clItem" object and applies it only if it has fields; the
        /// finally block frees RootObject whether or not applying succeeds.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                {
                    if (sr.RootObject != null)
                    {
                        var obj = sr.RootObject.ReadObject("clItem");
                        try
                        {
                            if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                                LoadMod(obj);
                        }
                        catch (Exception ex) { throw ex; }
                        finally { sr.RootObject.Free(); }
                    }
                }
        }

        /// <summary>
        /// Overlays only the fields that are present and leaves absent ones unchanged. ItemType is
        /// replaced only when ValueID names a known object in AllStaticObjects, so an unknown ID
        /// keeps the current type; without ValueID, the current ItemType receives the mod data.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

    long id = 0;
    ReadItem ri = null;
        if (sr.Exists("ID"))
            ID = sr.ReadInt64("ID");
        if (sr.Exists("ItemType"))
        {
        ri = sr.ReadObject("ItemType");
        if (ri != null)
        {
            if (ri.Exists("ValueID"))
            {
        id = ri.ReadInt64("ValueID");
            if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                ItemType = (clItemType)ClassCreator.AllStaticObjects[id];
            }
            else
                ItemType.LoadMod(sr);
        }
        }
        if (sr.Exists("Quantity"))
            Quantity = sr.ReadInt32("Quantity");
        if (sr.Exists("Durability"))
            Durability = sr.ReadInt32("Durability");
        }

        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject("clItem");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            InitMod(obj);
                    }
                    catch (Exception ex) { throw ex; }
                    finally { sr.RootObject.Free(); }
                }
            }
        }

        /// <summary>
        /// Unlike LoadMod, only resolves ItemType by ValueID and leaves ID, Quantity and Durability
        /// untouched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

    long id = 0;
    ReadItem ri = null;
        if (sr.Exists("ItemType"))
        {
        ri = sr.ReadObject("ItemType");
        if (ri != null)
        {
            if (ri.Exists("ValueID"))
            {
        id = ri.ReadInt64("ValueID");
            if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                ItemType = (clItemType)ClassCreator.AllStaticObjects[id];
            }
        }
        }
        }
        #endregion

        #region Interface ITagSerialize
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "clItem";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the ClassID field that Deserialize checks, then the fields. ItemType is written
        /// as ObjectID when static, otherwise as a hash plus its body the first time this writer's
        /// ObjSet sees it. A null ItemType writes neither key, and Deserialize then leaves it null.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "clItem";
            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);  // OBJECT clItem
            sw.WriteField("ClassID", 0x5A8232FE469AC6D7);

            sw.WriteField("ID", ID);

            if (ItemType != null)
            {
                if(this.ItemType.Static_ObjectID != 0)
                sw.WriteField("ItemType.ObjectID", this.ItemType.Static_ObjectID);
                else
                {
                sw.WriteField("ItemType.Hash", ItemType.GetHashCode());
                if (!sw.ObjSet.Contains(ItemType.GetHashCode()))
                {
                ItemType.Serialize(sw, "ItemType");
                sw.ObjSet.Add(ItemType.GetHashCode());
                }
                }
            }

            sw.WriteField("Quantity", Quantity);

            sw.WriteField("Durability", Durability);

            sw.WriteEndObject(tag_name);  // END OBJECT clItem
        }

        /// <summary>
        /// Returns null when no object with the tag exists. An object with a different ClassID
        /// still yields a new clItem with default values rather than null.
        /// </summary>
        public static new clItem Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "clItem";
            using (GStringReader sr = new GStringReader(data))
                {
                    if (sr.RootObject != null)
                    {
                        var obj = sr.RootObject.ReadObject(tag_name);
                        try
                        {
                            if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            {
                                var res = new clItem();
                                if(obj.ReadInt64("ClassID") == 0x5A8232FE469AC6D7)
                                    res.Deserialize(obj, isStatic);
                                return res;
                            }
                        }
                        catch (Exception ex) { throw ex; }
                        finally { sr.RootObject.Free(); }
                    }
                }

            return null;
        }

        /// <summary>
        /// ItemType is reset first so that an absent field ends up null instead of keeping the old
        /// value. With isStatic, this object is registered under StaticObjectID in AllStaticObjects
        /// unless the ID is zero or already taken.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
        ItemType = null; // Zero

            if (sr != null)
            {
                int hashID = 0;
                long idValue = 0;
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                clItem_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clItem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clItem_ObjectID))
                    ClassCreator.AllStaticObjects[clItem_ObjectID] = this;
                }

                ID = sr.ReadInt64("ID");
            // ItemType comes from the static ID when one is given (null if it is not registered);
            // otherwise from a hash that refers to an object already read; otherwise a new
            // clItemType is read from the nested "ItemType" object and cached under its hash when
            // the hash is nonzero.
            if (sr.Exists("ItemType.ObjectID"))
            {
                idValue = sr.ReadInt64("ItemType.ObjectID");
                if (idValue != 0 && ClassCreator.StaticObjects.ContainsKey(idValue))
                    ItemType = (clItemType)ClassCreator.StaticObjects[idValue];
            }
            else
            if (sr.Exists("ItemType") || sr.Exists("ItemType.Hash"))
            {
            hashID = sr.ReadInt32("ItemType.Hash");
            if (hashID != 0 && sr.StringReader.Exists(hashID))
                ItemType = (clItemType)sr.StringReader.Objects[hashID];
            else
            {
                ItemType = new clItemType();
                ReadItem obj = sr.ReadObject("ItemType");
                ItemType.Deserialize(obj, isStatic);
            if (hashID != 0)
                sr.StringReader.Objects[hashID] = ItemType;
            }
            }
                Quantity = sr.ReadInt32("Quantity");

                Durability = sr.ReadInt32("Durability");
            }
        }
        #endregion
        #endregion
        }
}
