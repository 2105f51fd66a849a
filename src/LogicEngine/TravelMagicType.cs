/*
 * Holds a record made of an ID, two tag IDs, an integer cost and a list of ElementCost objects,
 * and copies it or converts it to and from six formats: pack dictionaries, fixed-order binary,
 * version-safe binary with per-field hashes and end offsets, tagged items for FileStringSaver and
 * FileStringLoader, mod overlays, and a field-based string format. In every format, an element
 * whose static ID is non-zero is written only as that ID and is looked up in
 * ClassCreator.StaticObjects on reading, so the registry must be filled before data that refers to
 * it is read. Other elements are deduplicated through a set or table that belongs to the writer or
 * reader, so an instance shared by several entries is written once and later entries point back to
 * it. Each reader must be paired with its own writer, because the layouts differ.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LogicEngine
{
    public class TravelMagicType : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Raised only by the parameterless constructor, so it fires for objects built by UnPack,
        /// DeserializeObject and the static Deserialize, but not for objects built by the copy
        /// constructor or the Clone methods.
        /// </summary>
        public static Action<TravelMagicType> OnObjectCreated;

        /// <summary>
        /// Pack_ID holds the stamp of the last Pack pass that wrote this object, and Pack_Num holds
        /// the entry number it got in that pass; a second visit in the same pass uses them to emit
        /// a back-reference.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Zero means the object is not a registry object; only Deserialize with isStatic set gives
        /// it a value, and Static_ObjectID exposes it to Pack.
        /// </summary>
        public long TravelMagicType_ObjectID = 0;
        private delegate void DReadTravelMagicTypeField(GBufferReader br, TravelMagicType obj);
        /// <summary>
        /// Each field has two keys: one built from its name and type strings, and one built from a
        /// pair of numbers. Both keys point to the same reader, so a stream can be read through
        /// either key. Each reader must consume exactly the bytes its field holds, because
        /// DeserializeFieldVersionSafe does not seek to the field end after a known field.
        /// </summary>
        private static Dictionary<string, DReadTravelMagicTypeField> ReadField = new Dictionary<string, DReadTravelMagicTypeField>()
        {
            [Utils.GetHash("ID", "long")] = (br, obj) => obj.ID = br.ReadInt64(),
            [Utils.GetHash(3854986338613201393L, 8L)] = (br, obj) => obj.ID = br.ReadInt64(),  // ID, long
            [Utils.GetHash("Name", "long")] = (br, obj) => obj.Name_TagID = br.ReadInt64(),
            [Utils.GetHash(8034326776488789977L, 8L)] = (br, obj) => obj.Name_TagID = br.ReadInt64(),  // Name, long
            [Utils.GetHash("Description", "long")] = (br, obj) => obj.Description_TagID = br.ReadInt64(),
            [Utils.GetHash(1699941084605888104L, 8L)] = (br, obj) => obj.Description_TagID = br.ReadInt64(),  // Description, long
            [Utils.GetHash("Cost", "int")] = (br, obj) => obj.Cost = br.ReadInt32(),
            [Utils.GetHash(1671370946096759230L, 1L)] = (br, obj) => obj.Cost = br.ReadInt32(),  // Cost, int
            [Utils.GetHash("ElementCosts", "List<ElementCost>")] = (br, obj) =>
                {
                    int hash = 0;
                    int count = 0;
                    // A count of -1 stands for a null list, as SerializeBinVersionSafe writes it;
                    // a count of 0 gives an empty but non-null list.
                    count = br.ReadInt32();
                    if (count == -1)
                    {
                        obj.ElementCosts = null;
                    }
                    else
                    {
                        obj.ElementCosts = new List<ElementCost>();
                        for (int i = 0; i < count; i++)
                        {
                            // Each element starts with a tag: -1 means null, -2 means a static ID
                            // follows, and any other value is the HashID of a non-static element.
                            hash = br.ReadInt32();
                            if (hash == -1)
                            {
                                (obj.ElementCosts as List<ElementCost>).Add(null);
                            }
                            else if (hash == -2)
                            {
                                long ObjectID = br.ReadInt64();
                                // When the static ID is 0 or missing from the registry, a null is
                                // appended, so later elements keep their index positions.
                                if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                                    (obj.ElementCosts as List<ElementCost>).Add(ClassCreator.StaticObjects[ObjectID] as ElementCost);
                                else
                                    (obj.ElementCosts as List<ElementCost>).Add(null);
                            }
                            else if (br.ContainReadObject(hash))
                            {
                                (obj.ElementCosts as List<ElementCost>).Add(br.GetReadObject(hash) as ElementCost);
                            }
                            else
                            {
                                // An unseen hash is followed by the element's class name and then
                                // its version-safe body. The object is registered under its hash
                                // before its body is read, so any later reference to the same hash
                                // inside that body or in this list resolves to this instance. If
                                // Create returns null, a null is appended.
                                var objItem_ = ClassCreator.Create(br.ReadString()) as ElementCost;
                                if (objItem_ != null)
                                {
                                    br.AddToReadObject(hash, objItem_);
                                    objItem_.DeserializeBinVersionSafe(br);
                                }
                                (obj.ElementCosts as List<ElementCost>).Add(objItem_);
                            }
                        }
                    }
                },
            [Utils.GetHash(6288211065201408159L, 7457872468867730033L)] = (br, obj) =>
                {
                    // This copy of the ElementCosts reader sits under the numeric-pair key. Any
                    // change to the list encoding must be made in both lambdas and in
                    // SerializeBinVersionSafe.
                    int hash = 0;
                    int count = 0;
                    count = br.ReadInt32();
                    if (count == -1)
                    {
                        obj.ElementCosts = null;
                    }
                    else
                    {
                        obj.ElementCosts = new List<ElementCost>();
                        for (int i = 0; i < count; i++)
                        {
                            hash = br.ReadInt32();
                            if (hash == -1)
                            {
                                (obj.ElementCosts as List<ElementCost>).Add(null);
                            }
                            else if (hash == -2)
                            {
                                long ObjectID = br.ReadInt64();
                                if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                                    (obj.ElementCosts as List<ElementCost>).Add(ClassCreator.StaticObjects[ObjectID] as ElementCost);
                                else
                                    (obj.ElementCosts as List<ElementCost>).Add(null);
                            }
                            else if (br.ContainReadObject(hash))
                            {
                                (obj.ElementCosts as List<ElementCost>).Add(br.GetReadObject(hash) as ElementCost);
                            }
                            else
                            {
                                var objItem_ = ClassCreator.Create(br.ReadString()) as ElementCost;
                                if (objItem_ != null)
                                {
                                    br.AddToReadObject(hash, objItem_);
                                    objItem_.DeserializeBinVersionSafe(br);
                                }
                                (obj.ElementCosts as List<ElementCost>).Add(objItem_);
                            }
                        }
                    }
                },  // ElementCosts, List<ElementCost>
        };

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Field initializers run before this body, so listeners already see Cost at 2 and an
        /// empty, non-null ElementCosts list.
        /// </summary>
        public TravelMagicType()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        /// <summary>
        /// This default stays in place whenever a load path writes no Cost value, for example after
        /// a text save that left out a zero cost.
        /// </summary>
        public int Cost = 2;
        public List<ElementCost> ElementCosts = new List<ElementCost>();
        /// <summary>
        /// Pack reads this to decide between a static reference and a full entry.
        /// </summary>
        public override long Static_ObjectID { get { return TravelMagicType_ObjectID; } }

        /// <summary>
        /// Passes false to the base whatever goInDeep holds.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~TravelMagicType() {

        }

        /// <summary>
        /// Copies ID and Cost by value and assigns the same ElementCosts list instance, so later
        /// changes to that list show in both objects. Name_TagID and Description_TagID keep their
        /// current values. A null source changes nothing.
        /// </summary>
        public void CopyFrom(TravelMagicType obj)
        {
            if (obj == null) return;
            // ==================================================
            ID = obj.ID;
            Cost = obj.Cost;
            ElementCosts = obj.ElementCosts;
        }

        /// <summary>
        /// Builds a copy with a fresh ID from Uin.NewUIN instead of the source ID. With a null
        /// source it returns at once, so the copy keeps Cost 2 and an empty list.
        /// </summary>
        public TravelMagicType(TravelMagicType obj)
        {
            if (obj == null) return;
            // ==================================================
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            Cost = obj.Cost;
            if (obj.ElementCosts != null)
            {
                ElementCosts = new List<ElementCost>();
                for (int i = 0; i < obj.ElementCosts.Count; i++)
                {
                    if (obj.ElementCosts[i] != null)
                    {
                        // An element whose Static_ObjectID is a registry key is shared by
                        // reference, and any other element is copied through the ElementCost copy
                        // constructor. For example, with a static element A and a plain element B,
                        // the copy holds A itself and a new copy of B.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.ElementCosts[i].Static_ObjectID))
                            ElementCosts.Add(obj.ElementCosts[i]);
                        else
                            ElementCosts.Add(new ElementCost(obj.ElementCosts[i]));
                    }
                    else
                    {
                        ElementCosts.Add(null);
                    }
                }
            }
            else
            {
                ElementCosts = null;
            }
        }

        /// <summary>
        /// Resets Cost to 0 rather than to the initializer value 2, and empties the list but keeps
        /// the list instance, so other holders of that list see it emptied too.
        /// </summary>
        public override void Clear()
        {
            Cost = 0;
            if (ElementCosts != null)
                ElementCosts.Clear();
            base.Clear();
        }

        /// <summary>
        /// All three clone entry points build their copy through the copy constructor, so each gets
        /// a new ID and OnObjectCreated is not raised.
        /// </summary>
        public TravelMagicType Clone()
        {
            return new TravelMagicType(this);
        }

        public object CloneObject()
        {
            return new TravelMagicType(this);
        }

        public Asset CloneParent()
        {
            return new TravelMagicType(this);
        }

        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each call a new pack stamp. Objects already stamped with
            // this packID during this pass are written as back-references instead of being packed
            // again.
            long packID = ClassCreator.NewPackID();
            // The returned list holds one dictionary per packed object, and Pack fills it in the
            // order it visits objects.
            this.Pack(list, packID);
            return list;
        }

        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string TypeName = this.GetType().Name;
            // A registry object is never written out; it becomes the string "TypeName#staticID",
            // which UnPack resolves through the registry because a static ID uses the upper 32
            // bits.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
            {
                return TypeName + "#" + Static_ObjectID.ToString();
            }
            // A second visit in the same pass returns "TypeName#n" with the entry number from the
            // first visit, so shared or cyclic references produce only one entry.
            if (this.Pack_ID == packID)
                return TypeName + "#" + this.Pack_Num.ToString();

            Dictionary<string, object> packDict = new Dictionary<string, object>();
            // The stamp and entry number are stored before any element is packed, so an element
            // that leads back to this object gets a back-reference instead of recursing forever.
            int curPacItemNum = Global.AddItem(packList, packDict);
            this.Pack_ID = packID;
            this.Pack_Num = curPacItemNum;

            packDict["Pack_Num"] = curPacItemNum;
            // ID is stored as a decimal string; UnPack turns it back with Convert.ToInt64.
            packDict["ID"] = ID.ToString();
            // The tag IDs are written only when the matching Name or Description property is
            // non-null, so UnPack leaves the missing ones at their defaults.
            if (Name != null)
                packDict["Name"] = Name_TagID.ToString();
            if (Description != null)
                packDict["Description"] = Description_TagID.ToString();
            packDict["Cost"] = Cost;
            // The list is stored as a List<object> of the reference strings that each element's
            // Pack returns; when ElementCosts is null, the key is left out and UnPack keeps the
            // new object's empty list.
            if (ElementCosts != null)
            {
                List<object> arr = new List<object>();
                foreach (var item in ElementCosts)
                    arr.Add(item.Pack(packList, packID));
                packDict["ElementCosts"] = arr;
            }

            return TypeName + "#" + curPacItemNum;
        }

        public static TravelMagicType UnPackObject(List<Dictionary<string, object>> packList)
        {
            // Entry 0 is taken as the root, and a fresh index-to-object cache is shared by the
            // whole unpack.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return UnPack(packList, 0, objList) as TravelMagicType;
            }

            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An id with any of its upper 32 bits set is treated as a static registry ID, and any
            // other id is an index into packList. For example, 3 reads packList[3], and 4294967296
            // is looked up in StaticObjects. An unknown static ID or an index past the end of
            // packList returns null.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int n = (int)id;
                object obj;
                // Returning the cached object keeps every back-reference to the same entry
                // pointing at one instance.
                if (objList.TryGetValue(n, out obj))
                {
                    return obj;
                }
                else if (n < packList.Count)
                {
                    Dictionary<string, object> packDict = packList[n];
                    TravelMagicType newObj = new TravelMagicType();
                    // The new object is cached before its fields are read, so an element that
                    // refers back to this entry gets this instance.
                    objList[n] = newObj;

                    // Convert accepts both the numbers and the strings Pack writes; for example,
                    // an ID stored as "42" becomes 42L.
                    if (packDict.TryGetValue("Pack_Num", out obj)) newObj.Pack_Num = Convert.ToInt32(obj);
                    if (packDict.TryGetValue("ID", out obj)) newObj.ID = Convert.ToInt64(obj);
                    if (packDict.TryGetValue("Name", out obj)) newObj.Name_TagID = Convert.ToInt64(obj);
                    if (packDict.TryGetValue("Description", out obj)) newObj.Description_TagID = Convert.ToInt64(obj);
                    if (packDict.TryGetValue("Cost", out obj)) newObj.Cost = Convert.ToInt32(obj);
                    if (packDict.TryGetValue("ElementCosts", out obj))
                    {
                        // Each item is a reference string, which is resolved through
                        // ClassCreator.UnPack with the same objList as this call.
                        List<object> arr = (List<object>)obj;
                        newObj.ElementCosts = new List<ElementCost>(arr.Count);
                        foreach (var item in arr)
                            newObj.ElementCosts.Add(ClassCreator.UnPack(item, packList, objList) as ElementCost);
                    }
                    return newObj;
                }
            }
            return null;
        }

        #region Save Binary Object

        /// <summary>
        /// Writes the fixed-order binary layout; read it back only with DeserializeFromBinFile.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Compresses the same fixed-order bytes; the matching reader is DeserializeFromBinFileZip.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // This method returns raw data and SerializeBinZip returns compressed data,
                // matching DeserializeBin and DeserializeBinZip.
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
        /// The fixed-order layout is the class name, then ID, Name_TagID, Description_TagID, Cost
        /// and the list, with no field markers. DeserializeBin reads the values in exactly this
        /// order, so adding, removing or reordering a field here breaks every file written earlier.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {// Version Unsafe
            bw.Write("TravelMagicType");// Class Name
            // ==================================================
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            bw.Write(Cost);
            // The list is written as its count followed by one tagged entry per element; a null
            // list is written as the single count -1.
            if (ElementCosts != null)
            {
                bw.Write(ElementCosts.Count);
                for (int i = 0; i < ElementCosts.Count; i++)
                {
                    if (ElementCosts[i] != null)
                    {
                        // A static element is written as the tag -2 followed by its 64-bit ID, and
                        // the reader looks that ID up again in the registry.
                        if (ElementCosts[i].Static_ObjectID != 0)
                        { // static obj
                            bw.Write(-2);
                            bw.Write(ElementCosts[i].Static_ObjectID);
                        }
                        else
                        {
                            // A non-static element is identified by its HashID; only its first
                            // occurrence in this writer is followed by a body, and later
                            // occurrences are just the hash, which the reader resolves from its
                            // read-object table.
                            int hash = ElementCosts[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // The nested body is written in the version-unsafe layout, and
                                // DeserializeBin parses nested elements with the matching
                                // version-unsafe reader.
                                ElementCosts[i].SerializeBin(bw);
                            }
                        }
                    }
                    else
                    {
                        // A null element is written as -1; the reader appends null for it.
                        bw.Write(-1);
                    }
                }
            }
            else
            {
                bw.Write(-1);
            }
        }
        #endregion Save Binary Object
        #region Save Binary Object VersionSafe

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
        /// Layout: class name, field count, then for each field a hash string, a name-and-type hash
        /// string, a 32-bit end offset and the value. A reader that does not know a field's hash
        /// can jump to its end offset and go on.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("TravelMagicType"); // Class Name
            // This count must equal the number of field blocks written below, because
            // DeserializeBinVersionSafe reads exactly that many fields.
            bw.Write(5); // Field Count

            bw.Write(Utils.GetHash(3854986338613201393L, 8L)); // HashName
            bw.Write(Utils.GetHash("ID", "long"));
            // A placeholder is written and later overwritten with the field's end position. For
            // example, if the placeholder sits at 100, it takes 4 bytes, ID takes 8 more and
            // fieldEnd is 112; the writer seeks back to 100, writes 112 there and returns to 112.
            int fieldIndex = bw.Position;
            bw.Write(fieldIndex);
            bw.Write(ID);
            int fieldEnd = bw.Position;
            bw.Position = fieldIndex;
            bw.Write(fieldEnd);
            bw.Position = fieldEnd;

            bw.Write(Utils.GetHash(8034326776488789977L, 8L)); // HashName
            bw.Write(Utils.GetHash("Name", "long"));
            fieldIndex = bw.Position;
            bw.Write(fieldIndex);
            bw.Write(Name_TagID);
            fieldEnd = bw.Position;
            bw.Position = fieldIndex;
            bw.Write(fieldEnd);
            bw.Position = fieldEnd;

            bw.Write(Utils.GetHash(1699941084605888104L, 8L)); // HashName
            bw.Write(Utils.GetHash("Description", "long"));
            fieldIndex = bw.Position;
            bw.Write(fieldIndex);
            bw.Write(Description_TagID);
            fieldEnd = bw.Position;
            bw.Position = fieldIndex;
            bw.Write(fieldEnd);
            bw.Position = fieldEnd;

            bw.Write(Utils.GetHash(1671370946096759230L, 1L)); // HashName
            bw.Write(Utils.GetHash("Cost", "int"));
            fieldIndex = bw.Position;
            bw.Write(fieldIndex);
            bw.Write(Cost);
            fieldEnd = bw.Position;
            bw.Position = fieldIndex;
            bw.Write(fieldEnd);
            bw.Position = fieldEnd;

            // The list uses the same tag encoding as the fixed-order layout, but nested bodies are
            // written with SerializeBinVersionSafe, so they carry their own field blocks.
            bw.Write(Utils.GetHash(6288211065201408159L, 7457872468867730033L)); // HashName
            bw.Write(Utils.GetHash("ElementCosts", "List<ElementCost>"));
            fieldIndex = bw.Position;
            bw.Write(fieldIndex);
            if (ElementCosts == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(ElementCosts.Count);
                for (int i = 0; i < ElementCosts.Count; i++)
                {
                    if (ElementCosts[i] != null)
                    {
                        if (ElementCosts[i].Static_ObjectID != 0)
                        { // static obj
                            bw.Write(-2);
                            bw.Write(ElementCosts[i].Static_ObjectID);
                        }
                        else
                        {
                            int hash = ElementCosts[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                ElementCosts[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                    else
                    {
                        bw.Write(-1);
                    }
                }
            }
            // The end offset of the list field is patched only after all nested element bodies are
            // written, so it covers them too.
            fieldEnd = bw.Position;
            bw.Position = fieldIndex;
            bw.Write(fieldEnd);
            bw.Position = fieldEnd;
        }

        #endregion Save Binary Object VersionSafe
        #region Load Binary Object

        /// <summary>
        /// A missing file leaves the object unchanged and reports nothing.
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
            // The class name written first by SerializeBin is read and discarded before the fields
            // are read.
            using (GBufferReader bw = new GBufferReader(data, 0))
            {
                bw.ReadString(); // Class Name
                DeserializeBin(bw);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader bw = new GBufferReader(Utils.DecompressData(data), 0))
            {
                bw.ReadString(); // Class Name
                DeserializeBin(bw);
            }
        }
        /// <summary>
        /// The values must be read in the order SerializeBin writes them, with no field markers to
        /// fall back on.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {// Version Unsafe
            int hash = 0;
            int count = 0;
            // ==================================================
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
            Cost = br.ReadInt32();
            count = br.ReadInt32();
            // A count of -1 restores a null list, and any other count builds a new list, replacing
            // the old one.
            if (count == -1)
            {
                ElementCosts = null;
            }
            else
            {
                ElementCosts = new List<ElementCost>();
                for (int i = 0; i < count; i++)
                {
                    hash = br.ReadInt32();
                    if (hash == -1)
                    {
                        ElementCosts.Add(null);
                    }
                    else if (hash == -2)
                    {
                        long ObjectID = br.ReadInt64();
                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                            ElementCosts.Add(ClassCreator.StaticObjects[ObjectID] as ElementCost);
                        else
                            ElementCosts.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                    {
                        ElementCosts.Add(br.GetReadObject(hash) as ElementCost);
                    }
                    else
                    {
                        // Nested elements are read with the fixed-order reader, and each one is
                        // registered under its hash before its body is read, so repeated or cyclic
                        // references to it resolve to one instance.
                        var objItem_ = ClassCreator.Create(br.ReadString()) as ElementCost;
                        if (objItem_ != null)
                        {
                            br.AddToReadObject(hash, objItem_);
                            objItem_.DeserializeBin(br);
                        }
                        ElementCosts.Add(objItem_);
                    }
                }
            }
        }
        
        /// <summary>
        /// Expects the bytes of SerializeBin (class name first) and returns a new object that has
        /// raised OnObjectCreated.
        /// </summary>
        public static TravelMagicType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString(); // Class Name
                return DeserializeObject(br);
            }
        }
        public static TravelMagicType DeserializeObject(GBufferReader br)
        {
            TravelMagicType value = new TravelMagicType();
            value.DeserializeBin(br);
            return value;
        }
        #endregion Load Binary Object
        #region Load Binary Object VersionSafe

        /// <summary>
        /// Reads the field count and then each field block. Any exception is logged through
        /// Error.AddError and turned into a false result; fields read before the failure keep their
        /// new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message);
            }
            return result;
        }
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Reads the two key strings and the end offset that SerializeBinVersionSafe wrote in
            // front of each value.
            string hashName = br.ReadString();
            string hashNameString = br.ReadString();
            int fieldEnd = br.ReadInt32();
            // The key is tried first; if it is unknown, the name-and-type string is tried, with an
            // error logged either way.
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID TravelMagicType." + hashNameString + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashNameString))
                {
                    ReadField[hashNameString](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName TravelMagicType." + hashNameString + " not found. Goto next field.");
                    // An unknown field is skipped by seeking to its end offset, so data written
                    // with extra fields still loads.
                    br.Position = fieldEnd;
                }
            }
        }


        /// <summary>
        /// A missing file leaves the object unchanged.
        /// </summary>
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

        /// <summary>
        /// The class name is read and discarded before the version-safe field blocks are read.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader bw = new GBufferReader(data, 0))
            {
                bw.ReadString(); // Class Name
                DeserializeBinVersionSafe(bw);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader bw = new GBufferReader(Utils.DecompressData(data), 0))
            {
                bw.ReadString(); // Class Name
                DeserializeBinVersionSafe(bw);
            }
        }

        /// <summary>
        /// Expects the bytes of SerializeBinVersionSafe, class name first; a parse failure is only
        /// logged, and the partly filled object is still returned.
        /// </summary>
        public static TravelMagicType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString(); // Class Name
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static TravelMagicType DeserializeObjectVersionSafe(GBufferReader br)
        {
            TravelMagicType value = new TravelMagicType();
            value.DeserializeBinVersionSafe(br);
            return value;
        }
        #endregion Load Binary Object VersionSafe

        #region Save String
        /// <summary>
        /// Counts one progress step for each item Save will write: object start and end, each
        /// non-zero scalar, and for a list its start, Count, one step per element and its end. A
        /// first-seen element adds its own count instead of 1. For example, with non-zero ID and
        /// Cost, zero tags and two static elements, the total is 1+1+1+1+1+2+1+1 = 9.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue += 1;
            if (ID != 0) pc.IncMax(1);
            if (Name_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            if (Cost != 0) pc.IncMax(1);
            if (ElementCosts != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < ElementCosts.Count; i++)
                {
                    if (ElementCosts[i] != null)
                    {
                        // This branch must follow the same element cases as Save so that the count
                        // matches the items actually written.
                        if (ElementCosts[i].ElementCost_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(ElementCosts[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(ElementCosts[i].GetHashCode());
                            ElementCosts[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            pc.MaxValue += 1;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress maximum is computed before writing so the saver can report against it.
            if (prg != null) CalcMaxSize(prg);
            byte[] rdata = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The object's own hash code is used as the root hash, which lets element entries
                // that point back to it be matched on load.
                Save(fs, "TravelMagicType", "1D31E336C1017D3C", ((uint)GetHashCode()).ToString());
                rdata = fs.ToArray();
            }
            File.WriteAllBytes(fileName, rdata);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Unlike Save, which builds the bytes in memory and then writes the file, this passes
            // the file name to FileStringSaver.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "TravelMagicType", "1D31E336C1017D3C", ((uint)GetHashCode()).ToString());
            }
        }
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID puts the class and field identity on the start item; nested
            // element saves pass an empty objID and get a bare start item.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1D31E336C1017D3C", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Zero scalars write no item, so Load leaves those fields as they were. For example, a
            // saved Cost of 0 loaded into a new object keeps the initializer value 2.
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            if (Cost != 0)
                fs.Write(new FSItem('P') { Name = "Cost", FieldType = "Int", FieldID = "1731E7052A0181BE", Value = Cost.ToString() });
            if (ElementCosts != null)
            {
                // The list start item carries the list type, the element class ID and the list's
                // hash, and Load checks the first three before reading elements.
                fs.Write(new FSItem('O') { Name = "ElementCosts", FieldID = "574436A5BE02B89F", ListType = "List", FieldType = "Class", ClassID = "677FAF7F3706CA71", Hash = ((uint)ElementCosts.GetHashCode()).ToString() });
                // The Count item must come right after the list start, because Load reads it as
                // the next item.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ElementCosts.Count.ToString() });
                for (int i = 0; i < ElementCosts.Count; i++)
                {
                    if (ElementCosts[i] != null)
                    {
                        // A static element becomes a P item with StaticID, a first-seen element is
                        // saved in full, a repeat becomes a P item with only its Hash, and null
                        // becomes Value "null"; Load tells these apart in the same order.
                        if (ElementCosts[i].ElementCost_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "ElementCosts[" + i + "]", StaticID = ElementCosts[i].ElementCost_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(ElementCosts[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(ElementCosts[i].GetHashCode());
                            ElementCosts[i].Save(fs, "ElementCosts[" + i + "]", "", ((uint)ElementCosts[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "ElementCosts[" + i + "]", Hash = ((uint)ElementCosts[i].GetHashCode()).ToString() });
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "ElementCosts[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "ElementCosts", FieldID = "574436A5BE02B89F" });
            }
            // This end item is the one Load stops at for this object.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        public override void Load(FileStringLoader sr)
        {
            // Items are read until the first end item at this level, which is the one Save writes
            // last; nested element loads consume their own start and end items.
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E')
                    return;
                switch (item.FieldID)
                {
                    // Each scalar case assigns the value only when the stored type matches. On a
                    // type mismatch, items are read and dropped until an end item with this
                    // field's ID appears, or the data runs out.
                    case "357FA9A67F0609F1": // ID - Long
                        {
                            var aItem = item;
                            if (item.FieldType == "Long")
                            {
                                if (aItem.Mode == 'E' && aItem.FieldID == "357FA9A67F0609F1")
                                    break;
                                ID = aItem.AsLong();
                            }
                            else
                            {
                                if (aItem.Mode != 'E' || (aItem.Mode == 'E' && aItem.FieldID != "357FA9A67F0609F1"))
                                {
                                    while (!sr.EndFile)
                                    {
                                        aItem = sr.Read();
                                        if (aItem.Mode == 'E' && aItem.FieldID == "357FA9A67F0609F1")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "6F7FA9A2B20607D9": // Name - Long
                        {
                            var aItem = item;
                            if (item.FieldType == "Long")
                            {
                                if (aItem.Mode == 'E' && aItem.FieldID == "6F7FA9A2B20607D9")
                                    break;
                                Name_TagID = aItem.AsLong();
                            }
                            else
                            {
                                if (aItem.Mode != 'E' || (aItem.Mode == 'E' && aItem.FieldID != "6F7FA9A2B20607D9"))
                                {
                                    while (!sr.EndFile)
                                    {
                                        aItem = sr.Read();
                                        if (aItem.Mode == 'E' && aItem.FieldID == "6F7FA9A2B20607D9")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "17976768E706B668": // Description - Long
                        {
                            var aItem = item;
                            if (item.FieldType == "Long")
                            {
                                if (aItem.Mode == 'E' && aItem.FieldID == "17976768E706B668")
                                    break;
                                Description_TagID = aItem.AsLong();
                            }
                            else
                            {
                                if (aItem.Mode != 'E' || (aItem.Mode == 'E' && aItem.FieldID != "17976768E706B668"))
                                {
                                    while (!sr.EndFile)
                                    {
                                        aItem = sr.Read();
                                        if (aItem.Mode == 'E' && aItem.FieldID == "17976768E706B668")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "1731E7052A0181BE": // Cost - Int
                        {
                            var aItem = item;
                            if (item.FieldType == "Int")
                            {
                                if (aItem.Mode == 'E' && aItem.FieldID == "1731E7052A0181BE")
                                    break;
                                Cost = aItem.AsInt();
                            }
                            else
                            {
                                if (aItem.Mode != 'E' || (aItem.Mode == 'E' && aItem.FieldID != "1731E7052A0181BE"))
                                {
                                    while (!sr.EndFile)
                                    {
                                        aItem = sr.Read();
                                        if (aItem.Mode == 'E' && aItem.FieldID == "1731E7052A0181BE")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "574436A5BE02B89F": // ElementCosts - List<ElementCost>
                        {
                            var aItem = item;
                            // The list is read only when its list type, field type and element
                            // class ID all match what Save writes; otherwise the scan at the end
                            // of this case skips it.
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "677FAF7F3706CA71")  // List<Class>
                            {
                                aItem = sr.Read();
                                // The item after the list start holds the count; an unparsable
                                // value gives 0 and an empty list.
                                int.TryParse(aItem.Value, out int num);
                                ElementCosts = new List<ElementCost>();
                                for (int i = 0; i < num; i++)
                                {
                                    aItem = sr.Read();
                                    // An early end item for this list ends the element loop, even
                                    // when fewer elements than the count were read.
                                    if (aItem.Mode == 'E' && aItem.FieldID == "574436A5BE02B89F")
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        long ObjectID = 0;
                                        uint hashOld = 0;
                                        ElementCost obj = null;

                                        // Elements are resolved in order: a registered static ID
                                        // returns the registry object, a hash already loaded
                                        // returns that object, and a start item makes a new
                                        // element that is recorded under its hash before it is
                                        // loaded. A P item that matches none of these, such as a
                                        // null element, adds null.
                                        if (!string.IsNullOrEmpty(aItem.StaticID) && aItem.StaticID != "0")
                                            long.TryParse(aItem.StaticID, out ObjectID);
                                        if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                                        {
                                            obj = ClassCreator.StaticObjects[ObjectID] as ElementCost;
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(aItem.Hash) && aItem.Hash != "0")
                                                uint.TryParse(aItem.Hash, out hashOld);
                                            if (hashOld != 0 && sr.Exists(hashOld))
                                            {
                                                obj = (ElementCost)sr.Objects[hashOld];
                                            }
                                            else if (aItem.Mode != 'P')
                                            {
                                                obj = new ElementCost();
                                                if (hashOld != 0)
                                                    sr.Objects[hashOld] = obj;
                                                obj.Load(sr);
                                            }
                                        }
                                        ElementCosts.Add(obj);
                                    }
                                }
                            }

                            // After a full list the last item read is an element, not the list
                            // end, so this scan consumes the list's own end item so the outer loop
                            // does not return early.
                            if (aItem.Mode != 'E' || (aItem.Mode == 'E' && aItem.FieldID != "574436A5BE02B89F"))
                            {
                                while (!sr.EndFile)
                                {
                                    aItem = sr.Read();
                                    if (aItem.Mode == 'E' && aItem.FieldID == "574436A5BE02B89F")
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
        #endregion Save String

        #region Mod "data/Mods/" Load
        /// <summary>
        /// Applies the "TravelMagicType" object from the mod text only when it has fields; the
        /// parsed tree is freed in every case, and exceptions are passed to the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("TravelMagicType");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.LoadMod(item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }
        public override void LoadMod(ReadItem sr)
        {
            // Only fields present in the mod data are overwritten, so a mod can change just Cost
            // and leave the rest.
            if (sr == null)
                return;
            ReadItem objItem = null;
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
            if (sr.Exists("Cost")) Cost = sr.ReadInt32("Cost");
            objItem = sr.ReadObject("ElementCosts");
            if (objItem != null)
                foreach (var item in objItem.Fields)
                {
                    long ObjectID = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        ObjectID = item.Value.ReadInt64("StaticObjectID");

                    // Mod list entries are matched to existing elements by static ID; entries with
                    // no StaticObjectID or with 0 are ignored.
                    if (ObjectID != 0)
                    {
                        ElementCost obj = null;
                        foreach (var obj_ in ElementCosts)
                            if (obj_.Static_ObjectID == ObjectID)
                            {
                                obj = obj_;
                                break;
                            }

                        if (obj != null)
                            obj.LoadMod(item.Value);
                        else if (sr.Exists("ElementCosts"))
                        {
                            // An unmatched static ID adds a new element, which is then stored in
                            // both StaticObjects and AllStaticObjects under that ID, so later
                            // static references find it.
                            obj = new ElementCost();
                            obj.LoadMod(item.Value);
                            ElementCosts.Add(obj);

                            if (item.Value.Exists("StaticObjectID"))
                            {
                                obj.ElementCost_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.ElementCost_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.ElementCost_ObjectID] = obj;
                            }
                        }
                    }
                }
        }
        /// <summary>
        /// Parses the mod text in the same way as LoadMod, but hands the object to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("TravelMagicType");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            this.InitMod(item);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }
        public override void InitMod(ReadItem sr)
        {
            // Unlike LoadMod, this changes no scalar fields and adds no elements; it only calls
            // InitMod on existing elements whose static ID matches a mod entry.
            if (sr == null)
                return;
            ReadItem objItem = null;
            objItem = sr.ReadObject("ElementCosts");
            if (objItem != null)
                foreach (var item in objItem.Fields)
                {
                    long ObjectID = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        ObjectID = item.Value.ReadInt64("StaticObjectID");

                    if (ObjectID != 0)
                    {
                        ElementCost obj = null;
                        foreach (var obj_ in ElementCosts)
                            if (obj_.Static_ObjectID == ObjectID)
                            {
                                obj = obj_;
                                break;
                            }

                        if (obj != null)
                            obj.InitMod(item.Value);
                    }
                }
        }
        #endregion Mod "data/Mods/" Load

        #region Network
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name, which the static Deserialize also
            // uses by default.
            if (tag_name == "") tag_name = "TravelMagicType";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "TravelMagicType";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The static Deserialize checks this class constant and skips filling the object when
            // it differs.
            sw.WriteField("ClassID", 2103712325264571708);
            // The scalars are always written, including zeros, unlike the FileStringSaver format.
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            sw.WriteField("Cost", Cost);
            if (ElementCosts != null)
            {
                sw.WriteObject("ElementCosts");
                sw.WriteField("Count", ElementCosts.Count);
                for (int i = 0; i < ElementCosts.Count; i++)
                {
                    if (ElementCosts[i] != null)
                    {
                        // A static element is written as an ObjectID field; a non-static one is
                        // written as a Hash field, followed by a nested object only the first time
                        // that hash is seen by this writer. A null element writes nothing, and
                        // Deserialize fills that gap with null.
                        if (ElementCosts[i].ElementCost_ObjectID != 0)
                            sw.WriteField("ElementCosts[" + i + "].ObjectID", ElementCosts[i].ElementCost_ObjectID);
                        else
                        {
                            sw.WriteField("ElementCosts[" + i + "].Hash", ElementCosts[i].GetHashCode());
                            if (!sw.ObjSet.Contains(ElementCosts[i].GetHashCode()))
                            {
                                ElementCosts[i].Serialize(sw, "ElementCosts[" + i + "]");
                                sw.ObjSet.Add(ElementCosts[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("ElementCosts");
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null only when the text has no root or no non-empty object under the tag. With a
        /// wrong ClassID it still returns a new default object that has raised OnObjectCreated.
        /// </summary>
        public new static TravelMagicType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "TravelMagicType";
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            TravelMagicType obj = new TravelMagicType();
                            long classID = item.ReadInt64("ClassID");
                            if (classID == 2103712325264571708)
                                obj.Deserialize(item, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // The list is reset first, so a null sr or a missing ElementCosts object leaves an
            // empty list rather than the previous elements.
            ElementCosts = new List<ElementCost>();
            if (sr != null)
            {
                int hashOld = 0;
                long ObjectID = 0;
                ReadItem objItem = null;
                // The static ID is taken only when isStatic is set, and it is added to
                // AllStaticObjects only when that ID is not yet there, so the first object
                // registered under an ID stays.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    TravelMagicType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (TravelMagicType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TravelMagicType_ObjectID))
                        ClassCreator.AllStaticObjects[TravelMagicType_ObjectID] = this;
                }
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                Cost = sr.ReadInt32("Cost");
                objItem = sr.ReadObject("ElementCosts");
                if (objItem != null)
                {
                    int num = objItem.ReadInt32("Count");
                    ElementCosts = new List<ElementCost>();
                    for (int i = 0; i < num; i++)
                    {
                        ElementCost element = null;
                        // An ObjectID key is resolved only through StaticObjects; an unknown ID
                        // adds null.
                        if (objItem.Exists("ElementCosts[" + i + "].ObjectID"))
                        {
                            ObjectID = objItem.ReadInt64("ElementCosts[" + i + "].ObjectID");
                            if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
                                element = ClassCreator.StaticObjects[ObjectID] as ElementCost;
                        }
                        else if (objItem.Exists("ElementCosts[" + i + "]") ||
                                 objItem.Exists("ElementCosts[" + i + "].Hash"))
                        {
                            // A hash already in the reader's Objects table reuses that element;
                            // otherwise the nested object is read and, when the hash is non-zero,
                            // stored under it after it is read.
                            hashOld = objItem.ReadInt32("ElementCosts[" + i + "].Hash");
                            if (hashOld != 0 && (objItem.StringReader as GStringReader).Exists(hashOld))
                            {
                                element = (ElementCost)((objItem.StringReader as GStringReader).Objects[hashOld]);
                            }
                            else
                            {
                                element = new ElementCost();
                                ReadItem task = objItem.ReadObject("ElementCosts[" + i + "]");
                                element.Deserialize(task, isStatic);
                                if (hashOld != 0)
                                    (objItem.StringReader as GStringReader).Objects[hashOld] = element;
                            }
                        }
                        else
                        {
                            // An index with no entry, which is how Serialize leaves a null
                            // element, is skipped here and padded later.
                            continue;
                        }
                        // Padding keeps every element at its original index. For example, with
                        // entries for indices 0 and 2 only, index 1 is skipped, and when index 2
                        // is read a null is added first, giving [e0, null, e2].
                        while (ElementCosts.Count < i)
                            ElementCosts.Add(null);
                        ElementCosts.Add(element);
                    }
                }
            }
        }
        #endregion Network

    }
}
