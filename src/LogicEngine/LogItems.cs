/*
 * LogItems holds two text tag IDs, an optional Character and a list of clItem, and moves them in
 * and out of six storage formats. The formats are an in-memory pack list, a fixed-order binary
 * stream, a version-safe binary stream of tagged fields, an FSItem record stream, a GStringWriter
 * tree, and mod data that patches an existing object. Every format records a nested reference in
 * one of three ways: as a static object ID, as a back-reference to an object already written in
 * the same pass, or as the full nested body. Readers look static IDs up in
 * ClassCreator.StaticObjects. They resolve back-references through a per-pass table, and they
 * register a new object in that table before or after reading its body, depending on the format.
 * Each writer must emit fields in exactly the order and key shape its paired reader expects.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// Inherits the tag fields SourceText_TagID and ResultText_TagID, the Source and Character
    /// members, and the virtual serialization hooks from LogBlockWithSource. The only field it adds
    /// is Items.
    /// </summary>
    public class LogItems : LogBlockWithSource, IPackable, IClonable
    {
        /// <summary>
        /// Invoked by the parameterless constructor, so it also fires for objects built by UnPack,
        /// DeserializeObject and Deserialize. It does not fire for the copy constructor, which does
        /// not chain to the parameterless one.
        /// </summary>
        public static Action<LogItems> OnObjectCreated;
        /// <summary>
        /// The slot this object took in the pack list during the pack pass whose ID is in Pack_ID.
        /// Later references in that same pass reuse this number instead of packing the object
        /// again.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// The pass ID of the last Pack call that stored this object. Pack compares it to the
        /// current pass ID to tell whether the object is already in the list.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Exposed as Static_ObjectID. When it is nonzero and registered in
        /// ClassCreator.StaticObjects, Pack emits only "LogItems#&lt;id&gt;" instead of the field
        /// values.
        /// </summary>
        public long LogItems_ObjectID;

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Each serializer checks this value before writing a nested object. A nonzero ID is
        /// written by reference, and zero means the body is written inline.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return this.LogItems_ObjectID;
            }
        }

        /// <summary>
        /// Signature of one field reader in the version-safe format. It consumes that field's value
        /// bytes from the reader and stores the result on the target object.
        /// </summary>
        private delegate void DReadLogItemsField(GBufferReader br, LogItems obj);

        /// <summary>
        /// Maps a field key, as read from the stream, to the reader for that field.
        /// DeserializeFieldVersionSafe looks a key up here first as the hash ID and then as the
        /// hash name.
        /// </summary>
        private static Dictionary<string, DReadLogItemsField> ReadField;       

        /// <summary>
        /// Builds the field-reader table once per type. Each reader is stored under two keys: the
        /// hash built from the pair of numbers and the hash built from field name and type. A
        /// stream that carries either key finds the same reader.
        /// </summary>
        static LogItems()
        {
            ReadField = new Dictionary<string, DReadLogItemsField>();
            // The SourceText field value is a single long, so its reader just assigns that long to
            // SourceText_TagID.
            ReadField[Utils.GetHash("SourceText", "long")] = ReadField[Utils.GetHash(524049041827546710L, 8)] = (GBufferReader br, LogItems obj) => obj.SourceText_TagID = br.ReadInt64();
            // Character
            ReadField[Utils.GetHash("Character", "Character")] = ReadField[Utils.GetHash(8311126239889301049L, 1088662511630555345L)] = (GBufferReader br, LogItems obj) =>
            {
                // Reads a Character reference. A marker of -1 means null. A marker of -2 is
                // followed by a static ID, which is looked up in StaticObjects and gives null if
                // it is unregistered or zero. Any other value is a per-stream object key: a key
                // seen before yields the object already read, and a new key is followed by a type
                // name and the nested version-safe body.
                int index = 0;
                index = br.ReadInt32();
                if (index == -1)
                    obj.Character = null;
                else if (index == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Character = (Character)ClassCreator.StaticObjects[id];
                    else
                        obj.Character = null;
                }
                else if (br.ContainReadObject(index))
                    obj.Character = (Character)br.GetReadObject(index);
                else
                {
                    // ClassCreator.Create consumes the type name. If the result is not a
                    // Character, the field becomes null and the nested body is left unread at the
                    // current position.
                    obj.Character = ClassCreator.Create(br.ReadString()) as Character;
                    if (obj.Character != null)
                    {
                        // The new object is registered under its key before its body is read. A
                        // reference to the same key inside that body then resolves to this object
                        // instead of creating a second one.
                        br.AddToReadObject(index, obj.Character);
                        obj.Character.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same single-long layout as SourceText, stored into ResultText_TagID.
            ReadField[Utils.GetHash("ResultText", "long")] = ReadField[Utils.GetHash(2829862674236663344L, 8)] = (GBufferReader br, LogItems obj) => obj.ResultText_TagID = br.ReadInt64();
            // Items
            ReadField[Utils.GetHash("Items", "List<clItem>")] = ReadField[Utils.GetHash(393933565856951813L, 6521831278073530071L)] = (GBufferReader br, LogItems obj) =>
            {
                // The list reader starts with a count, where -1 means a null list. It then reads
                // count entries, each using the same -1, -2 or object-key scheme as the Character
                // reader. For example, a count of 2 followed by -1 and then -2 with an
                // unregistered ID gives a list of two null entries.
                int intType = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Items = null;
                    return;
                }
                obj.Items = new List<clItem>();
                for (int i = 0; i < count; i++)
                {
                    intType = br.ReadInt32();
                    if (intType == -1)
                        obj.Items.Add(null);
                    else if (intType == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.Items.Add((clItem)ClassCreator.StaticObjects[id]);
                        else
                            obj.Items.Add(null);
                    }
                    else if (br.ContainReadObject(intType))
                        obj.Items.Add((clItem)br.GetReadObject(intType));
                    else
                    {
                        // If the type name does not create a clItem, null is still appended so the
                        // list keeps the count written in the stream.
                        clItem item = ClassCreator.Create(br.ReadString()) as clItem;
                        if (item != null)
                        {
                            br.AddToReadObject(intType, item);
                            item.DeserializeBinVersionSafe(br);
                        }
                        obj.Items.Add(item);
                    }
                }
            };
        }

        /// <summary>
        /// Starts as an empty list, but every deserializer and the copy constructor may replace it
        /// with null. Code that reads Items checks for null first.
        /// </summary>
        public List<clItem> Items = new List<clItem>();

        /// <summary>
        /// This is the constructor all factory and unpack paths use, so subscribers to
        /// OnObjectCreated see each object before any field is filled.
        /// </summary>
        public LogItems()
        {
			OnObjectCreated?.Invoke(this);
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~LogItems()
        {
        }

        /// <summary>
        /// A shallow copy. Character and the Items list are taken by reference, so adding to or
        /// removing from Items through either object changes both. A null argument leaves this
        /// object unchanged.
        /// </summary>
        public void CopyFrom(LogItems obj)
        {
            if (obj == null) return;
            this.Source = obj.Source;
            this.Character = obj.Character;
            // The list reference itself is assigned here, not its elements.
            this.Items = obj.Items;
    }

    /// <summary>
    /// A deep-copy constructor. Nested objects registered in StaticObjects are shared, and all
    /// others are copied through their own copy constructors. A null argument leaves every field at
    /// its initial value, including the default empty Items list.
    /// </summary>
    public LogItems(LogItems obj)
        {
            if (obj == null) return;

            this.SourceText_TagID = obj.SourceText_TagID;
            this.Source = obj.Source;
            if (obj.Character != null)
            {
                // Registered static objects are shared, not duplicated, so both copies point to
                // the same global instance.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID))
                    this.Character = obj.Character;
                else
                    this.Character = new Character(obj.Character);
            }
            else
                this.Character = null;
            this.ResultText_TagID = obj.ResultText_TagID;
            // A null source list gives a null list here, and null entries stay null in the same
            // positions.
            if (obj.Items != null)
            {
                Items = new List<clItem>();
                for (int i = 0; i < obj.Items.Count; i++)
                {
                    if (obj.Items[i] != null)
                    {
                        // Each element goes through the same static-or-copy decision as Character,
                        // so a list can mix shared and copied items.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Items[i].Static_ObjectID))
                            Items.Add(obj.Items[i]);
                        else
                            Items.Add(new clItem(obj.Items[i]));
                    }
                    else
                        Items.Add(null);
                }
            }
            else
                Items = null;
        }

        /// <summary>
        /// Empties the existing list in place rather than replacing it, so any other holder of the
        /// same list reference sees it emptied too. It then lets the base class reset its own
        /// members.
        /// </summary>
        public override void Clear()
        {
            if (Items != null)
                Items.Clear();
            base.Clear();
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent all return the same deep copy through the copy
        /// constructor. They differ only in return type, to suit the caller's interface.
        /// </summary>
        public LogItems Clone()
        {
            return new LogItems(this);
        }

        public object CloneObject()
        {
            return new LogItems(this);
        }

        public LogBlockWithSource CloneParent()
        {
            return new LogItems(this);
        }

        /// <summary>
        /// Entry point for packing. It packs this object into an empty list, so the root record
        /// lands in the first slot, which is where UnPackObject starts reading.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> lstPack = new List<Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each call a new pass id. Objects stamped by an earlier
            // pass compare unequal and are packed again instead of being taken as already present.
            long packID = ClassCreator.NewPackID();
            this.Pack(lstPack, packID);
            return lstPack;
        }

        /// <summary>
        /// Returns a reference string of the form "TypeName#number" instead of the record itself.
        /// For example, a LogItems packed into slot 3 returns "LogItems#3". A registered static
        /// object returns its static ID after the '#' and adds no record.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string typeName = this.GetType().Name;
            // Static objects are referenced by ID alone, so their fields never enter the pack
            // list.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return typeName + "#" + Static_ObjectID.ToString();
            // A match means this object was already added in the current pass. The stored slot
            // number is reused, which also stops a reference cycle from recursing forever.
            if (Pack_ID == packID) return typeName + "#" + Pack_Num.ToString();

            Dictionary<string, object> objPack = new Dictionary<string, object>();
            // The number returned by Global.AddItem is used as this record's slot. UnPack reads
            // packList[num], so the two have to agree.
            int num = Global.AddItem<Dictionary<string, object>>(packList, objPack);
            // The object is stamped before its children are packed. A child that refers back to
            // this object therefore hits the early return above and gets the slot reference.
            Pack_ID = packID;
            Pack_Num = num;
            objPack["Pack_Num"] = num;
            if (SourceText != null) objPack["SourceText"] = SourceText_TagID.ToString();
            // Nested objects are stored as the reference string their own Pack returns, not as
            // embedded dictionaries.
            if (Character != null) objPack["Character"] = Character.Pack(packList,packID);
            if (ResultText != null) objPack["ResultText"] = ResultText_TagID.ToString();
            if (Items != null)
            {
                List<object> packingItems = new List<object>();
                foreach (var item in Items)
                {
                    // A null item is stored as null, so element positions line up with the
                    // original list on unpack.
                    packingItems.Add(item?.Pack(packList, packID));
                }
                objPack["Items"] = packingItems;
            }
            return typeName + "#" + num;
        }

        /// <summary>
        /// Returns null for a null or empty list, or when the first slot is null. Otherwise it
        /// unpacks slot 0 with a fresh object table that is shared by the whole unpack.
        /// </summary>
        public static LogItems UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                // Slot 0 is the root because PackObject places this object first.
                return (LogItems)LogItems.UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// The id is either a pack-list slot or a static object ID. A slot that was already
        /// unpacked returns the same instance, so shared and cyclic references survive the round
        /// trip.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // Any set bit above the low 32 marks a static ID. For example, id 5 is treated as slot
            // 5, while 1L << 32 is looked up in StaticObjects and gives null if it is not
            // registered.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else
                    return null;
            }
            int num = (int)id;
            object tempObj = null;

            if (objList.TryGetValue(num, out tempObj))
                return tempObj;
            // A slot past the end of the list yields null instead of an exception.
            if (num >= packList.Count)
                return null;
            Dictionary<string, object> objPack = packList[num];
            LogItems resultObj = new LogItems();
            // The object is registered before its fields are read, so nested records that point
            // back to this slot get this instance.
            objList[num] = resultObj;
            if (objPack.TryGetValue("Pack_Num", out tempObj))
                resultObj.Pack_Num = Convert.ToInt32(tempObj);
            if (objPack.TryGetValue("SourceText", out tempObj))
                resultObj.SourceText_TagID = Convert.ToInt64(tempObj);
            if (objPack.TryGetValue("Character", out tempObj))
                resultObj.Character = (Character)ClassCreator.UnPack(tempObj, packList, objList);
            if (objPack.TryGetValue("ResultText", out tempObj))
                resultObj.ResultText_TagID = Convert.ToInt64(tempObj);
            if (objPack.TryGetValue("Items", out tempObj))
            {
                // Expects the List<object> that Pack stores. A pack list built some other way with
                // a different collection type would fail this cast.
                List<object> lstObj = (List<object>)tempObj;
                resultObj.Items = new List<clItem>(lstObj.Count);
                foreach (var item in lstObj)
                {
                    resultObj.Items.Add((clItem)ClassCreator.UnPack(item, packList, objList));
                }
            }
            return resultObj;
        }

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Builds the fixed-order binary form in memory. The writer is disposed once the bytes have
        /// been copied out.
        /// </summary>
        public override byte[] SerializeBin()
        {
            byte[] data;
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                data = bw.ToArray();
            }
            return data;
        }

        /// <summary>
        /// Same bytes as SerializeBin, compressed with Utils.CompressData. Read them back with
        /// DeserializeBinZip.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// byte "LogItems": 
        /// Long SourceText_TagID, 
        /// Character Character, 
        /// Long ResultText_TagID, 
        /// List&lt;clItem&gt; Items, 
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The type name comes first. When this object is nested, a parent's reader passes it
            // to ClassCreator.Create and then calls DeserializeBin for the rest.
            bw.Write("LogItems");
            bw.Write(SourceText_TagID);
            // Reference encoding: -1 for null, -2 plus the static ID for a static object,
            // otherwise the object's HashID. The body follows the hash only the first time that
            // hash appears in this writer, and later occurrences write just the hash.
            if (Character == null)
                bw.Write(-1);
            else if (Character.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Character.Static_ObjectID);
            }
            else
            {
                // The hash is recorded as saved before the body is written, so a cycle back to
                // this Character writes only the hash.
                int hash = Character.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Character.SerializeBin(bw);
                }
            }
            bw.Write(ResultText_TagID);
            if (Items == null)
            {
                bw.Write(-1);
                return;
            }
            // The count is written before the elements. DeserializeBin reads exactly this many
            // entries, and -1 instead of a count marks a null list.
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
                    int hash = Items[i].HashID;
                    bw.Write(hash);
                    if (!bw.ContainSavedObject(hash))
                    {
                        bw.AddToSaveObject(hash);
                        Items[i].SerializeBin(bw);
                    }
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

        /// <summary>
        /// Produces the version-safe form. Each field is framed with two keys and an end offset, so
        /// a reader that does not know a field can skip it.
        /// </summary>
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
        /// byte "LogItems",                // 8+1
        /// 
        /// Int FieldCount = 4,             // 4
        /// 
        /// HashID = "long" + "SourceText",
        /// HashName = "long" + "SourceText", 
        /// int Size, 
        /// Long SourceText_TagID, 
        /// Character Character, 
        /// long ResultText_TagID, 
        /// List&lt;clItem&gt; Items
        /// </summary>
        /// <param name="bw"></param>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The type name is read separately. The byte[] overloads of DeserializeBinVersionSafe
            // skip it, and nested readers pass it to ClassCreator.Create.
            bw.Write("LogItems"); // 8 + 1
            // The field count has to match the number of field blocks written below, because
            // DeserializeBinVersionSafe loops exactly this many times.
            bw.Write(4);
            // Each block starts with the numeric-pair hash, read back as hashID, followed by the
            // name-and-type hash, read back as hashName.
            bw.Write(Utils.GetHash(524049041827546710L, 8));
            bw.Write(Utils.GetHash("SourceText", "long"));
            // A placeholder is written where the end offset belongs and overwritten once the value
            // is written. For example, if the placeholder sits at offset 100 and the field ends at
            // 112, then 112 is written at 100. A reader that cannot match either key jumps
            // straight to 112.
            int pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(SourceText_TagID);
            int pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;
            // Character
            bw.Write(Utils.GetHash(8311126239889301049L, 1088662511630555345L));
            // The Character block uses the same key pair that the static constructor registers for
            // the Character reader.
            bw.Write(Utils.GetHash("Character", "Character"));
            // The end offset covers the whole nested body when the Character is written inline, so
            // a skip passes over all of it.
            pos1 = bw.Position;
            bw.Write(pos1);
            // Same -1, -2 and hash encoding as SerializeBin, except that the nested body is
            // written in version-safe form.
            if (Character == null)
                bw.Write(-1);
            else if (Character.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Character.Static_ObjectID);
            }
            else
            {
                int hash = Character.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Character.SerializeBinVersionSafe(bw);
                }
            }
            // The writer is seeked back to patch the offset and then returned to the end, so later
            // writes append after this field.
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;
            // Result
            bw.Write(Utils.GetHash(2829862674236663344L, 8));
            // The ResultText block mirrors the SourceText block: two keys, a patched end offset
            // and one long.
            bw.Write(Utils.GetHash("ResultText", "long"));
            pos1 = bw.Position;
            bw.Write(pos1);
            bw.Write(ResultText_TagID);
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;
            // Items
            bw.Write(Utils.GetHash(393933565856951813L, 6521831278073530071L));
            // The list block is framed as a single field, so skipping it jumps past the count and
            // every element, including inline bodies.
            bw.Write(Utils.GetHash("Items", "List<clItem>"));
            pos1 = bw.Position;
            bw.Write(pos1);
            // Unlike SerializeBin, this does not return early on a null list, so the closing
            // offset patch below still runs.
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
                        int hash = Items[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Items[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The end of the last block is also the end of the record, so the writer is left
            // positioned for whatever follows.
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2; 
        }

        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBin(File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// The whole buffer goes straight to the field reader, which starts at SourceText_TagID and
        /// does not read a type name first.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// byte "LogItems": 
        /// Long SourceText_TagID, 
        /// Character Character, 
        /// Long ResultText_TagID, 
        /// List&lt;clItem&gt; Items, 
        /// </summary>
        /// <param name="br"></param>
        public override void DeserializeBin(GBufferReader br)
        {
            // Expects the reader to be positioned just after the type name. This is the state a
            // parent leaves it in once ClassCreator.Create has consumed the name of a nested
            // record.
            int intType = 0;
            int count = 0;
            this.SourceText_TagID = br.ReadInt64();
            // Decodes the reference written by SerializeBin: -1 null, -2 static ID, otherwise a
            // per-stream object key.
            intType = br.ReadInt32();
            if (intType == -1)
                this.Character = null;
            else if (intType == -2)
            {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    this.Character = (Character)ClassCreator.StaticObjects[id];
                else
                    this.Character = null;
            }
            else if (br.ContainReadObject(intType))
                this.Character = (Character)br.GetReadObject(intType);
            else
            {
                // The type name that follows a first-seen key picks the class to create. A name
                // that does not produce a Character leaves the field null.
                this.Character = ClassCreator.Create(br.ReadString()) as Character;
                if (this.Character != null)
                {
                    // The object is registered before its body is read, so self-references inside
                    // the body resolve to it.
                    br.AddToReadObject(intType, this.Character);
                    this.Character.DeserializeBin(br);
                }
            }
            this.ResultText_TagID = br.ReadInt64();
            // A count of -1 ends reading with a null list. Because Items is the last field,
            // returning here loses nothing.
            count = br.ReadInt32();
            if (count == -1)
            {
                Items = null;
                return;
            }
            // A fresh list is created even when the count is 0, so an empty saved list reads back
            // as empty rather than null.
            Items = new List<clItem>();
            for (int i = 0; i < count; i++)
            {
                intType = br.ReadInt32();
                if (intType == -1)
                    Items.Add(null);
                else if (intType == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        Items.Add((clItem)ClassCreator.StaticObjects[id]);
                    else
                        Items.Add(null);
                }
                else if (br.ContainReadObject(intType))
                    Items.Add((clItem)br.GetReadObject(intType));
                else
                {
                    clItem item = ClassCreator.Create(br.ReadString()) as clItem;
                    if (item != null)
                    {
                        br.AddToReadObject(intType, item);
                        item.DeserializeBin(br);
                    }
                    Items.Add(item);
                }
            }
        }

        public static LogItems DeserializeObject(byte[] data)
        {
            using(GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// byte "LogItems": 
        /// Long SourceText_TagID, 
        /// Character Character, 
        /// Long ResultText_TagID, 
        /// List&lt;clItem&gt; Items, 
        /// </summary>
        /// <param name="br"></param>
        public static LogItems DeserializeObject(GBufferReader br)
        {
            // Builds a new object and fills it in fixed-order form. Like DeserializeBin, it
            // expects the type name to have already been consumed.
            LogItems item = new LogItems();
            item.DeserializeBin(br);
            return item;
        }

        /// <summary>
        /// byte "LogItems",                // 8+1
        /// 
        /// Int FieldCount,                 // 4
        /// 
        /// HashID = "long" + "SourceText",
        /// HashName = "long" + "SourceText", 
        /// int Size, 
        /// Long SourceText_TagID, 
        /// 
        /// HashID = "Character" + "Character",
        /// HashName = "Character" + "Character", 
        /// int Size, 
        /// Character Character,
        /// 
        /// HashID = "long" + "ResultText",
        /// HashName = "long" + "ResultText", 
        /// int Size, 
        /// long ResultText_TagID, 
        /// 
        /// HashID = "List&lt;clItem&gt;" + "Items",
        /// HashName = "List&lt;clItem&gt;" + "Items", 
        /// int Size, 
        /// List&lt;clItem&gt; Items
        /// </summary>
        /// <param name="br"></param>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns false and logs the exception message if any field read throws. Fields
            // assigned before the failure keep their new values.
            bool result = true;
            try
            {
                // Reads as many field blocks as the writer recorded, whatever order they come in.
                // Each block is resolved independently through ReadField.
                int fCount = br.ReadInt32();
                for (int fNum = 0; fNum < fCount; fNum++)
                {
                    this.DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception er)
            {
                result = false;
                Error.AddError(er.Message);
            }
            return result;
        }

        /// <summary>
        /// Reads one field block's header: two key strings and an end offset. The header is needed
        /// to dispatch the block or, failing that, to skip it.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The first key written is the numeric-pair hash and the second is the name-and-type
            // hash. The static constructor registered each reader under both.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            // The offset just past this field's value is kept for the skip below.
            int pos = br.ReadInt32();
            // On a hit, the registered reader consumes exactly the value bytes, which leaves the
            // reader at the next block without using the offset.
            if (ReadField.ContainsKey(hashID))
                ReadField[hashID](br, this);
            else
            {
                // This message is logged on every first-key miss, even when the second lookup then
                // succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID LogItems." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName LogItems." + hashName + " not found. Goto next field.");
                    // Jumping to the stored end offset drops the unknown field's bytes and lands
                    // on the next field header.
                    br.Position = pos;
                }
            }
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Skips the type name at the start of a top-level version-safe stream, then reads the
        /// fields.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // SerializeBinVersionSafe writes the type name first, while the field reader
                // begins at the field count, so the name has to be consumed here.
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

        public static LogItems DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Expects the type name to have already been read, as the byte[] overloads and nested
        /// readers arrange. The parse result is not returned, so an object built from a failed read
        /// still comes back.
        /// </summary>
        public static LogItems DeserializeObjectVersionSafe(GBufferReader br)
        {
            LogItems item = new LogItems();
            item.DeserializeBinVersionSafe(br);
            return item;
        }

        /// <summary>
        /// Adds to pc the number of FSItem records Save will write for this object, so progress can
        /// be measured against it. For example, with both tags zero, no Character and a list of two
        /// static items, the total is 7: object open, list open, count, two entries, list end and
        /// object end.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the opening 'O' record. The increment at the end counts the closing 'E'
            // record.
            pc.MaxValue++;
            if (SourceText_TagID != 0)
                pc.IncMax(1);

            if (Character != null)
            {
                // A static or repeated Character costs one record. A first-seen one recurses so
                // that its own records are counted.
                if (Character.Character_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Character.GetHashCode()))
                {
                    pc.ObjSet.Add(Character.GetHashCode());
                    Character.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }

            if (ResultText_TagID != 0)
                pc.IncMax(1);

            // Mirrors Save's list section: one list-open record, one count record, one per element
            // and one list end.
            if (Items != null)
            {
                // The first unit is the list's 'O' record and the second is its Count 'P' record.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] != null)
                    {
                        if (Items[i].clItem_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Items[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Items[i].GetHashCode());
                            Items[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                    else
                        pc.IncMax(1);
                }
                // This counts the list's closing 'E' record.
                pc.IncMax(1);
            }

            // Balances the count for the object's own closing 'E' record.
            pc.MaxValue++;
        }

        /// <summary>
        /// When a ProgressCalc is passed, the expected record total is computed before saving so
        /// that progress has a maximum.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] file = null;
            using (FileStringSaver fb = new FileStringSaver(prg))
            {
                // Uses this object's hash code, cast to uint, as the record hash that Load stores
                // in its object table.
                Save(fb, "LogItems", "0D778818DA01ABAA", ((uint)this.GetHashCode()).ToString());
                file = fb.ToArray();
            }
            File.WriteAllBytes(fileName, file);
        }

        /// <summary>
        /// Same record stream as Save, but FileStringSaver is given the file name instead of the
        /// bytes being written here.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fb = new FileStringSaver(fileName, prg))
            {
                Save(fb, "LogItems", "0D778818DA01ABAA", ((uint)this.GetHashCode()).ToString());
            }
        }
        
        /// <summary>
        /// Writes an FSItem record stream. 'O' opens an object, 'P' holds one value and 'E' closes
        /// the object. Fields are keyed by fixed FieldID strings, and Load switches on those same
        /// strings, so the two have to stay identical.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID puts class and field IDs on the opening record, which lets a
            // parent's Load match it by FieldID and ClassID. List elements are saved with an empty
            // objID and carry only name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0D778818DA01ABAA", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            // Zero tag IDs are omitted. On Load an absent field keeps whatever value the object
            // already had.
            if (SourceText_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "SourceText", FieldType = "Long", FieldID = "0745CBD3B703C656", Value = SourceText_TagID.ToString() });
            }

            // Three cases: a static Character is written as a 'P' with StaticID; the first
            // sighting in this save is written as a full nested object; later sightings are
            // written as a 'P' carrying only its hash.
            if (Character != null)
            {
                // This check uses Character_ObjectID, not Static_ObjectID, and Load resolves the
                // same StaticID through ClassCreator.StaticObjects.
                if (Character.Character_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Character", ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39", StaticID = Character.Character_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Character.GetHashCode()))
                {
                    // The hash is marked as written before recursing, so a cycle back to this
                    // Character emits only a hash reference.
                    fs.ObjSet.Add(Character.GetHashCode());
                    Character.Save(fs, "Character", "73570D47EC079E39", ((uint)Character.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Character", Hash = ((uint)Character.GetHashCode()).ToString(), ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39" });
            }

            if (ResultText_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ResultText", FieldType = "Long", FieldID = "2745B11BE5036630", Value = ResultText_TagID.ToString() });
            }

            // The list is framed by an 'O' record and an 'E' record with the same FieldID. Load
            // uses that 'E' to find the end of the list.
            if (Items != null)
            {
                // The ClassID and ListType on this header are what Load checks before it reads the
                // list. A mismatch makes Load skip the whole block.
                fs.Write(new FSItem('O') { Name = "Items", FieldID = "0577887DB201AE05", ListType = "List", FieldType = "Class", ClassID = "5A8232FE469AC6D7", Hash = ((uint)Items.GetHashCode()).ToString() });
                // The Count record must come directly after the list header, because Load reads
                // exactly one record for the count.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Items.Count.ToString() });
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] != null)
                    {
                        // Per element: a static item is a 'P' with StaticID, a first sighting is a
                        // nested object, a repeat is a 'P' with Hash, and null is a 'P' whose
                        // Value is "null".
                        if (Items[i].clItem_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Items[" + i + "]", StaticID = Items[i].clItem_ObjectID.ToString() });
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
                // Closes the list with the FieldID that Load's skip loops search for.
                fs.Write(new FSItem('E') { Name = "Items", FieldID = "0577887DB201AE05" });
            }

            // The closing record ends this object. Load returns when it reads an 'E' at this
            // level.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file leaves the object unchanged and raises no error.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (FileStringLoader fb = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fb);
                }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (FileStringLoader fb = new FileStringLoader(fileName, prg))
                {
                    Load(fb);
                }
        }
        
        /// <summary>
        /// Reads records until an 'E' closes this object or the input ends. Fields may arrive in
        /// any order, and a FieldID that is not in the switch consumes only that one record.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
                FSItem fsi = sr.Read();
                // This 'E' is this object's own close. Nested closes are consumed inside the field
                // cases.
                if (fsi.Mode == 'E')
                    return;

                FSItem fsiSub;
                long longValue;
                uint intKey;
                // The FieldID strings here must match the ones Save writes.
                switch (fsi.FieldID)
                {
                    case "0745CBD3B703C656":
                        // A SourceText record with the expected type is read in place. Any other
                        // type is skipped up to its matching end record.
                        if (fsi.FieldType == "Long")
                        {
                            fsiSub = fsi;
                            if (fsiSub.Mode == 'E' && fsiSub.FieldID == "0745CBD3B703C656")
                                continue;
                            SourceText_TagID = fsiSub.AsLong();
                        }
                        else
                        {
                            if (fsi.Mode == 'E' && fsi.FieldID == "0745CBD3B703C656")
                                continue;
                            // Reads forward until the matching end record so that nested contents
                            // of an unexpected shape are not taken for fields of this object.
                            do
                            {
                                fsiSub = sr.Read();
                                if (fsiSub.Mode == 'E' && fsiSub.FieldID == "0745CBD3B703C656")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "73570D47EC079E39":
                        // This case accepts the Character record only if its FieldType and ClassID
                        // match what Save writes.
                        fsiSub = fsi;
                        if (fsi.FieldType == "Class" && fsi.ClassID == "0F1BB4C94E0618D1")
                        {
                            if (fsiSub.Mode == 'E' && fsiSub.FieldID == "73570D47EC079E39")
                                continue;
                            Character tempObj;
                            longValue = 0;
                            intKey = 0;
                            tempObj = null;
                            // A StaticID of "0", an empty one, or one that does not parse leaves
                            // longValue at 0, which means this is not a static reference.
                            if(!string.IsNullOrEmpty(fsiSub.StaticID) && fsiSub.StaticID != "0")
                                long.TryParse(fsiSub.StaticID, out longValue);
                            // Static references use the existing global instance. An unregistered
                            // ID falls through to the hash path.
                            if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
                                tempObj = (Character)ClassCreator.StaticObjects[longValue];
                            else
                            {                                
                                // The hash lets a repeated 'P' reference find an object that an
                                // earlier 'O' record in the same load already built.
                                if (!string.IsNullOrEmpty(fsiSub.Hash) && fsiSub.Hash != "0")
                                    uint.TryParse(fsiSub.Hash, out intKey);
                                // A 'P' whose hash is not known yet leaves the field null. Only an
                                // 'O' record, which carries a body, creates a new Character.
                                if (intKey != 0 && sr.Exists((uint)intKey))
                                    tempObj = (Character)sr.Objects[intKey];
                                else if (fsiSub.Mode != 'P')
                                {
                                    // The object is registered under its hash before Load runs, so
                                    // references back to it from inside its own body resolve to
                                    // this instance.
                                    tempObj = new Character();
                                    if (intKey != 0)
                                        sr.Objects[intKey] = tempObj;
                                    // The nested Load consumes records up to and including the
                                    // Character's own 'E', so this loop continues at the next
                                    // field.
                                    tempObj.Load(sr);
                                }                                
                            }
                            this.Character = tempObj;
                        }
                        else
                        {
                            if (fsi.Mode == 'E' && fsi.FieldID == "73570D47EC079E39")
                                continue;
                            do
                            {
                                fsiSub = sr.Read();
                                if (fsiSub.Mode == 'E' && fsiSub.FieldID == "73570D47EC079E39")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "2745B11BE5036630":
                        if (fsi.FieldType == "Long")
                        {
                            fsiSub = fsi;
                            if (fsiSub.Mode == 'E' && fsiSub.FieldID == "2745B11BE5036630")
                                continue;
                            ResultText_TagID = fsiSub.AsLong();
                        }
                        else
                        {
                            if (fsi.Mode == 'E' && fsi.FieldID == "2745B11BE5036630")
                                continue;
                            do
                            {
                                fsiSub = sr.Read();
                                if (fsiSub.Mode == 'E' && fsiSub.FieldID == "2745B11BE5036630")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        break;
                    case "0577887DB201AE05":
                        fsiSub = fsi;
                        // The list is read only if the header matches all three attributes Save
                        // writes. Otherwise the whole block is skipped.
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "5A8232FE469AC6D7")
                        {
                            // The record right after the header is the count. An unparsable value
                            // gives 0, and the elements are then skipped by the catch-up loop
                            // below.
                            fsiSub = sr.Read();
                            int intCount;
                            int.TryParse(fsiSub.Value, out intCount);
                            // Pre-sizing with nulls lets each entry be assigned by index, and any
                            // entry that does not resolve stays null.
                            Items = new List<clItem>(new clItem[intCount]);
                            for (int i = 0; i < intCount; i++)
                            {
                                {
                                    // An early list end stops the loop, so a stream with fewer
                                    // entries than its count leaves the remaining slots null.
                                    fsiSub = sr.Read();
                                    if (fsiSub.Mode == 'E' && fsiSub.FieldID == "0577887DB201AE05")
                                        break;
                                    longValue = 0;
                                    intKey = 0;
                                    // Each entry goes through the same static-ID, known-hash or
                                    // new-object steps as Character. A "null" value record carries
                                    // neither ID nor hash and stays null.
                                    var tempObj = (clItem)null;
                                    if (!string.IsNullOrEmpty(fsiSub.StaticID) && fsiSub.StaticID != "0")
                                        long.TryParse(fsiSub.StaticID, out longValue);
                                    if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
                                        tempObj = (clItem)ClassCreator.StaticObjects[longValue];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsiSub.Hash) && fsiSub.Hash != "0")
                                            uint.TryParse(fsiSub.Hash, out intKey);
                                        if (intKey != 0 && sr.Exists((uint)intKey))
                                            tempObj = (clItem)sr.Objects[intKey];
                                        else if (fsiSub.Mode != 'P')
                                        {
                                            tempObj = new clItem();
                                            if (intKey != 0)
                                                sr.Objects[intKey] = tempObj;
                                            tempObj.Load(sr);
                                        }
                                    }
                                    // The entry is assigned by index, so it lands in the same
                                    // position Save gave it.
                                    this.Items[i] = tempObj;
                                }                                
                            }
                            // After a full count of entries, the list's 'E' record has not been
                            // read yet. This loop consumes it, along with any extra entries, so
                            // the outer loop resumes after the list.
                            if (fsiSub.Mode != 'E' || (fsiSub.Mode == 'E' && fsiSub.FieldID != "0577887DB201AE05"))
                            {
                                do
                                {
                                    fsiSub = sr.Read();
                                    if (fsiSub.Mode == 'E' && fsiSub.FieldID == "0577887DB201AE05")
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        else
                        {
                            // A list header with an unexpected shape is skipped through to its
                            // matching end record.
                            if (fsi.Mode == 'E' && fsi.FieldID == "0577887DB201AE05")
                                continue;
                            do
                            {
                                fsiSub = sr.Read();
                                if (fsiSub.Mode == 'E' && fsiSub.FieldID == "0577887DB201AE05")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                        
                        break;
                }
            }
        }

        /// <summary>
        /// Parses mod text, takes the "LogItems" object under the root and patches this instance. A
        /// missing or empty object leaves it untouched, and the root is freed whether or not
        /// patching succeeds.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem buf = sr.RootObject.ReadObject("LogItems");
                    try
                    {
                        // Returning here still runs the finally block, so the root is freed on the
                        // empty path too.
                        if (buf == null || buf.Fields == null || buf.Fields.Count == 0)
                            return;
                        LoadMod(buf);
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
        /// Applies a partial update. Only keys present in sr change anything, and fields not
        /// mentioned keep their current values.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long longValue = 0;
            ReadItem sri = null;
            ReadItem sri1 = null;

            // The tag fields are overwritten only when their key is present.
            if (sr.Exists("SourceText"))
                this.SourceText_TagID = sr.ReadInt64("SourceText");

            if (sr.Exists("Character"))
            {
                sri = sr.ReadObject("Character");
                if (sri != null)
                {
                    // A ValueID replaces the Character with a static instance from
                    // AllStaticObjects. An unknown or zero ID changes nothing. Without a ValueID,
                    // the current Character, if there is one, is patched in place.
                    if (sri.Exists("ValueID"))
                    {
                        longValue = sri.ReadInt64("ValueID");
                        if (longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue))
                            this.Character = (Character)ClassCreator.AllStaticObjects[longValue];
                    }
                    else
                        this.Character?.LoadMod(sri);
                }
            }

            if (sr.Exists("ResultText"))
                this.ResultText_TagID = sr.ReadInt64("ResultText");

            // Each list entry is matched to an existing item by StaticObjectID. Entries without
            // that key, or with the value 0, are ignored.
            sri1 = sr.ReadObject("Items");
            if (sri1 != null)
            {
                foreach (var f in sri1.Fields)
                {
                    longValue = 0;
                    // The ID is read per entry, since it is how the entry finds its target in
                    // Items.
                    if (f.Value.Exists("StaticObjectID"))
                        longValue = f.Value.ReadInt64("StaticObjectID");
                    if (longValue != 0)
                    {
                        clItem obj = null;
                        // A null list is replaced by an empty one so that a new item can be
                        // appended.
                        if (this.Items == null)
                            this.Items = new List<clItem>();
                        foreach (var o in this.Items)
                        {
                            if (o != null && o.Static_ObjectID == longValue)
                            {
                                obj = o;
                                break;
                            }
                        }
                        // A matching item is patched in place, keeping its position and any
                        // references other objects hold to it.
                        if (obj != null)
                        {
                            obj.LoadMod(f.Value);
                        }
                        else if (sr.Exists("Items"))
                        {
                            // An unmatched ID creates a new item, appends it, and registers it in
                            // both static tables under that ID, so later lookups by the same ID
                            // find it.
                            obj = new clItem();
                            obj.LoadMod(f.Value);
                            this.Items.Add(obj);
                            // The ID is assigned after LoadMod, so the registration below uses the
                            // value from the mod entry.
                            if (f.Value.Exists("StaticObjectID"))
                            {
                                obj.clItem_ObjectID = f.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.clItem_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.clItem_ObjectID] = obj;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same wrapper as LoadMod(string), but it calls InitMod, which only rebinds references and
        /// forwards to existing items.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem buf = sr.RootObject.ReadObject("LogItems");
                    try
                    {
                        if (buf == null || buf.Fields == null || buf.Fields.Count == 0)
                            return;
                        InitMod(buf);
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
        /// A reduced form of LoadMod. It rebinds Character from ValueID and calls InitMod on items
        /// matched by StaticObjectID. It leaves the tag fields alone and adds no new items.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long longValue = 0;
            ReadItem sri = null;
            ReadItem sri1 = null;

            // Only a ValueID rebinds Character. Without one, the current Character is not touched.
            if (sr.Exists("Character"))
            {
                sri = sr.ReadObject("Character");
                if (sri != null)
                {
                    if (sri.Exists("ValueID"))
                    {
                        longValue = sri.ReadInt64("ValueID");
                        if (longValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(longValue))
                            this.Character = (Character)ClassCreator.AllStaticObjects[longValue];
                    }
                }
            }

            // Matched items receive InitMod, and entries whose ID matches no existing item are
            // dropped.
            sri1 = sr.ReadObject("Items");
            if (sri1 != null)
            {
                foreach (var f in sri1.Fields)
                {
                    longValue = 0;
                    if (f.Value.Exists("StaticObjectID"))
                        longValue = f.Value.ReadInt64("StaticObjectID");
                    // Entries with an ID of zero or no ID are skipped before any matching.
                    if (longValue != 0)
                    {
                        clItem obj = null;
                        foreach (var o in this.Items)
                        {
                            if (o.Static_ObjectID == longValue)
                            {
                                obj = o;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.InitMod(f.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag name defaults to "LogItems", which is the tag the static Deserialize looks
        /// for by default.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "LogItems";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the GStringWriter tree. A null writer is replaced by a local one whose output the
        /// caller cannot see, so callers pass their own writer.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "LogItems";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            {
                // Deserialize compares this ClassID before reading fields and skips them all on a
                // mismatch.
                sw.WriteField("ClassID", 0x0D778818DA01ABAAL);
                sw.WriteField("SourceText", SourceText_TagID);

                if (Character != null)
                {
                    if (Character.Character_ObjectID != 0)
                        sw.WriteField("Character.ObjectID", Character.Character_ObjectID);
                    else
                    {
                        // A non-static Character writes its hash every time but writes its body
                        // only the first time the writer sees it. Later copies resolve the hash to
                        // the first body on read.
                        sw.WriteField("Character.Hash", Character.GetHashCode());
                        // ObjSet is updated after the nested write, so a reference back to this
                        // Character from inside its own body writes the body again.
                        if (!sw.ObjSet.Contains(Character.GetHashCode()))
                        {
                            Character.Serialize(sw, "Character");
                            sw.ObjSet.Add(Character.GetHashCode());
                        }
                    }
                }
                sw.WriteField("ResultText", ResultText_TagID);

                // Items are written under per-index keys such as "Items[0].Hash", which
                // Deserialize builds the same way.
                if (Items != null)
                {
                    sw.WriteObject("Items");
                    {
                        // Count lets Deserialize size the list before any entry is read.
                        sw.WriteField("Count", Items.Count);
                        for (int i = 0; i < Items.Count; i++)
                        {
                            // A null item writes no key, and Deserialize leaves that slot null.
                            if (Items[i] != null)
                            {
                                if (Items[i].clItem_ObjectID != 0)
                                    sw.WriteField("Items[" + i + "].ObjectID", Items[i].clItem_ObjectID);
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
                    }
                    sw.WriteEndObject("Items");
                }
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the root or the named object is missing or empty. If the ClassID does
        /// not match, it returns a new object with none of the stored fields applied.
        /// </summary>
        public static LogItems Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "LogItems";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem buf = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (buf == null || buf.Fields == null || buf.Fields.Count == 0)
                            return null;
                        LogItems obj = new LogItems();
                        // The fields are read only when the stored ClassID equals the one
                        // Serialize writes.
                        if (buf.ReadInt64("ClassID") == 0x0D778818DA01ABAAL)
                            obj.Deserialize(buf, isStatic);
                        return obj;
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
        /// Resets Character and Items before reading, so keys missing from sr leave them null and
        /// empty rather than keeping old values.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Reset first, because Character is assigned below only when one of its keys is
            // present.
            this.Character = null;
            Items = new List<clItem>();
            if (sr != null)
            {
                int intKey = 0;
                long longValue = 0;
                ReadItem sri = null;
                // With isStatic set, the stored ID becomes this object's static ID. It is
                // registered in AllStaticObjects only if no entry exists yet, so an earlier
                // registration under that ID is kept.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.LogItems_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.LogItems_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.LogItems_ObjectID))
                        ClassCreator.AllStaticObjects[this.LogItems_ObjectID] = this;
                }

                SourceText_TagID = sr.ReadInt64("SourceText");

                // An ObjectID is looked up in StaticObjects. An unregistered ID leaves Character
                // null.
                if (sr.Exists("Character.ObjectID"))
                {
                    longValue = sr.ReadInt64("Character.ObjectID");
                    if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
                        this.Character = (Character)ClassCreator.StaticObjects[longValue];
                }
                else if (sr.Exists("Character") || sr.Exists("Character.Hash"))
                {
                    // A known nonzero hash reuses the object already read in this document.
                    // Otherwise a new Character is built from the nested object.
                    intKey = sr.ReadInt32("Character.Hash");
                    if (intKey != 0 && sr.StringReader.Exists(intKey))
                        this.Character = (Character)sr.StringReader.Objects[intKey];
                    else
                    {
                        // Unlike Load, the object is registered only after its body is read, so a
                        // self-reference inside the body does not find it.
                        this.Character = new Character();
                        var sri1 = sr.ReadObject("Character");
                        this.Character.Deserialize(sri1, isStatic);
                        if (intKey != 0)
                            sr.StringReader.Objects[intKey] = this.Character;
                    }
                }
                // ResultText is read directly from its key, mirroring Serialize, which writes it
                // unconditionally.
                ResultText_TagID = sr.ReadInt64("ResultText");
                sri = sr.ReadObject("Items");
                if (sri != null)
                {
                    // The saved count sizes the list with nulls, and each index is then filled
                    // from its own keys.
                    int count = sri.ReadInt32("Count");
                    // Slots whose keys are absent, such as those for items saved as null, stay
                    // null.
                    Items = new List<clItem>(new clItem[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // Each index is tried as a static ObjectID first, then as a hash reference
                        // or nested object.
                        if (sri.Exists("Items[" + i + "].ObjectID"))
                        {
                            longValue = sri.ReadInt64("Items[" + i + "].ObjectID");
                            if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue))
                                Items[i] = (clItem)ClassCreator.StaticObjects[longValue];
                        }
                        else if (sri.Exists("Items[" + i + "]") || sri.Exists("Items[" + i + "].Hash"))
                        {
                            // A repeated hash resolves to the instance built earlier in this
                            // document. A first sighting builds a new item and stores it under
                            // that hash.
                            intKey = sri.ReadInt32("Items[" + i + "].Hash");
                            if (intKey != 0 && sri.StringReader.Exists(intKey))
                                Items[i] = (clItem)sri.StringReader.Objects[intKey];
                            else
                            {
                                Items[i] = new clItem();
                                var sri1 = sri.ReadObject("Items[" + i + "]");
                                Items[i].Deserialize(sri1, isStatic);
                                if (intKey != 0)
                                    sri.StringReader.Objects[intKey] = Items[i];
                            }
                        }
                    }
                }
            }
        }
    }
}
