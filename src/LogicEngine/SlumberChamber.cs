/*
 * Models a room that holds a slot count and a list of Character objects, alongside the room type,
 * upgrade level and coordinate used by the other room code, and carries the code that copies it
 * and stores it in five forms. Those forms are a packed list of dictionaries, a fixed-order binary
 * stream, a version-safe binary stream with per-field headers, an item stream for Save/Load with
 * progress counting, and a text tree for Serialize/Deserialize plus mod overlays. Each form
 * handles a referenced object alike: if it has a static id it is written as that id and resolved
 * again through ClassCreator's registries, otherwise it is written in full once and later
 * occurrences point back to it through a per-run identity table. Readers register a new object in
 * that table before reading its body, so shared and cyclic references come back as the same
 * instance. The writer and reader of each form must keep the same field order and markers.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class SlumberChamber : BaseRoom, IPackable, IClonable
    {
        /// <summary>
        /// Static hook run by the parameterless constructor with the new instance. UnPack,
        /// DeserializeObject and DeserializeObjectVersionSafe all construct through that
        /// constructor, so the hook also fires for objects rebuilt from data. It does not fire for
        /// copies made by the copy constructor, which does not chain to the parameterless one.
        /// </summary>
        public static Action<SlumberChamber> OnObjectCreated = null;

        #region DECLARE PUBLIC FIELDS

        /// <summary>
        /// Index of this object's entry in the pack list from the Pack run identified by Pack_ID. A
        /// later Pack call with the same packID returns a reference built from it instead of
        /// packing the object again.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Id of the pack run that last assigned Pack_Num. PackObject asks ClassCreator.NewPackID
        /// for a run id, and only a match with that id makes Pack emit a reference.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Backs Static_ObjectID and is set only by Deserialize when isStatic is true. When it is
        /// non-zero and found in ClassCreator.StaticObjects, Pack writes this room as a reference
        /// instead of its fields.
        /// </summary>
        public long SlumberChamber_ObjectID;

        /// <summary>
        /// Starts at 3 for every new instance, including the ones UnPack or Deserialize build
        /// before reading fields, so an absent Slots field leaves 3. Clear sets it to 0, not back
        /// to 3.
        /// </summary>
        public int Slots = 3;
        /// <summary>
        /// Entries may be null. The binary writers and Save keep null positions, and their readers
        /// restore them by index. CopyFrom shares this list instance between objects instead of
        /// copying it.
        /// </summary>
        public List<Character> SleepingMages = new List<Character>();

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Reports SlumberChamber_ObjectID. Pack tests this value against
        /// ClassCreator.StaticObjects before writing this room as a reference.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return SlumberChamber_ObjectID; }
        }

        #endregion

        // ReadField functions for deserializing fields in a version-safe manner
        private delegate void DReadSlumberChamberField(GBufferReader br, SlumberChamber obj);
        /// <summary>
        /// Maps a field key read from a version-safe stream to the code that reads that field's
        /// value into an object. Each field is registered under two keys: one hashed from a numeric
        /// pair and one hashed from its name and type strings. This lets
        /// DeserializeFieldVersionSafe match either the id key or the name key that
        /// SerializeBinVersionSafe writes. The map is shared by all instances and filled once by
        /// the static constructor.
        /// </summary>
        private static Dictionary<string, DReadSlumberChamberField> ReadField;

        // Static constructor to initialize ReadField dictionary
        #region STATIC CONSTRUCTOR
        static SlumberChamber()
        {
            ReadField = new Dictionary<string, DReadSlumberChamberField>();

            // Reads a reference marker: -1 means null, and -2 is followed by a 64-bit static id
            // resolved through ClassCreator.StaticObjects, left null when zero or unknown. Any
            // other value is the writer's HashID, and a HashID already seen in this reader returns
            // the same instance. Otherwise a class name follows; the object is created from it and
            // registered under the HashID before its version-safe body is read, so inner
            // references back to it resolve.
            ReadField[Utils.GetHash("Type", "RoomType")] = ReadField[Utils.GetHash(536144735723770943, 3418044502366185546)] = new DReadSlumberChamberField((br, obj) =>
            {
                int type;
                type = br.ReadInt32();
                if (type == -1)
                {
                    obj.Type = null;
                }
                else
                {
                    if (type == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            obj.Type = (RoomType)ClassCreator.StaticObjects[id];
                        }
                        else
                        {
                            obj.Type = null;
                        }
                    }
                    else
                    {
                        if (br.ContainReadObject(type))
                        {
                            obj.Type = (RoomType)br.GetReadObject(type);
                        }
                        else
                        {
                            obj.Type = ClassCreator.Create(br.ReadString()) as RoomType;
                            if (obj.Type != null)
                            {
                                br.AddToReadObject(type, obj.Type);
                                obj.Type.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                }
            });
            // Plain 32-bit value with no marker, read in the same position the writer put it.
            ReadField[Utils.GetHash("UpgradeLevel", "int")] = ReadField[Utils.GetHash(2265527064893512041, 1)] = new DReadSlumberChamberField((br, obj) =>
            {
                obj.UpgradeLevel = br.ReadInt32();
            });
            ReadField[Utils.GetHash("Coordinate", "DoubleInt")] = ReadField[Utils.GetHash(7470297957699726539, 6317377258365694582)] = new DReadSlumberChamberField((br, obj) =>
            {
                int type;
                type = br.ReadInt32();
                if (type == -1)
                {
                    obj.Coordinate = null;
                }
                else
                {
                    if (type == -2)
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            obj.Coordinate = (DoubleInt)ClassCreator.StaticObjects[id];
                        }
                        else
                        {
                            obj.Coordinate = null;
                        }
                    }
                    else
                    {
                        if (br.ContainReadObject(type))
                        {
                            obj.Coordinate = (DoubleInt)br.GetReadObject(type);
                        }
                        else
                        {
                            obj.Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
                            if (obj.Coordinate != null)
                            {
                                br.AddToReadObject(type, obj.Coordinate);
                                obj.Coordinate.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                }
            });
            ReadField[Utils.GetHash("Slots", "int")] = ReadField[Utils.GetHash(5723913116513986333, 1)] = new DReadSlumberChamberField((br, obj) =>
            {
                obj.Slots = br.ReadInt32();
            });
            // Reads a count, where -1 restores a null list and 0 an empty one, then one marker per
            // element using the same scheme as the single references. Unlike the single fields, an
            // element that cannot be resolved or created is still added as null, so positions
            // after it keep their indexes.
            ReadField[Utils.GetHash("SleepingMages", "List<Character>")] = ReadField[Utils.GetHash(1688687875639732385, 1088662511630555345)] = new DReadSlumberChamberField((br, obj) =>
            {
                int type;
                int count;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.SleepingMages = null;
                }
                else
                {
                    obj.SleepingMages = new List<Character>();
                    for (int i = 0; i < count; i++)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.SleepingMages.Add(null);
                        }
                        else
                        {
                            if (type == -2)
                            {
                                long id = br.ReadInt64();
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                {
                                    obj.SleepingMages.Add((Character)ClassCreator.StaticObjects[id]);
                                }
                                else
                                {
                                    obj.SleepingMages.Add(null);
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(type))
                                {
                                    obj.SleepingMages.Add((Character)br.GetReadObject(type));
                                }
                                else
                                {
                                    Character newitem_SleepingMages = ClassCreator.Create(br.ReadString()) as Character;
                                    if (newitem_SleepingMages != null)
                                    {
                                        br.AddToReadObject(type, newitem_SleepingMages);
                                        newitem_SleepingMages.DeserializeBinVersionSafe(br);
                                    }
                                    obj.SleepingMages.Add(newitem_SleepingMages);
                                }
                            }
                        }
                    }
                }
            });
        }
        #endregion 

        // Default constructor + event trigger
        #region DEFAULT CONSTRUCTOR

        public SlumberChamber() : base() 
        { 
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        #endregion

        #region GETTERS FUNCTIONS
        /// <summary>
        /// Passes false to the base whatever goInDeep holds, while GetAbilityFieldList below
        /// forwards it. Neither method adds this class's own fields.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        #endregion

        #region DESTRUCTOR
        ~SlumberChamber()
        {
        }

        #endregion

        #region CREATORS OBJECT FUNCTIONS

        #region CopyFrom FUNCTION

        /// <summary>
        /// Shallow copy: afterwards Type, Coordinate and the SleepingMages list are the same
        /// instances in both objects, so adding to or clearing the list through either object is
        /// seen by both. A null source leaves this object unchanged. The pack and static id fields
        /// are not copied.
        /// </summary>
        public void CopyFrom(SlumberChamber obj)
        {
            if (obj == null)
                return;

            #region COPY FIELDS
            this.Type = obj.Type;
            this.UpgradeLevel = obj.UpgradeLevel;
            this.Coordinate = obj.Coordinate;
            this.Slots = obj.Slots;
            this.SleepingMages = obj.SleepingMages;
            #endregion
        }

        #endregion

        #region CLONE/CLEAR FUNCTIONS
        #region CONSTRUCTOR 

        /// <summary>
        /// Deep copy used by all three Clone methods. A referenced object whose Static_ObjectID is
        /// a key in ClassCreator.StaticObjects is shared as the registered instance; anything else
        /// is copied through its own copy constructor. With a null source the field initializers
        /// still apply, giving Slots 3 and an empty list. The static id and pack bookkeeping are
        /// not copied, so a clone reports Static_ObjectID 0.
        /// </summary>
        public SlumberChamber(SlumberChamber obj)
        {
            if (obj == null)
                return;

            #region CLONE FIELDS
            if (obj.Type != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    Type = obj.Type;
                }
                else
                {
                    Type = new RoomType(obj.Type);
                }
            }
            else
            {
                Type = null;
            }
            UpgradeLevel = obj.UpgradeLevel;
            if (obj.Coordinate != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Coordinate.Static_ObjectID))
                {
                    Coordinate = obj.Coordinate;
                }
                else
                {
                    Coordinate = new DoubleInt(obj.Coordinate);
                }
            }
            else
            {
                Coordinate = null;
            }
            Slots = obj.Slots;
            // A new list is built even when the source list is empty, and null entries keep their
            // positions. For example, [mage A (registered), null, mage B (unregistered)] becomes
            // [A, null, copy of B].
            if (obj.SleepingMages != null)
            {
                SleepingMages = new List<Character>();
                for (int i = 0; i < obj.SleepingMages.Count; i++)
                {
                    if (obj.SleepingMages[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.SleepingMages[i].Static_ObjectID))
                        {
                            SleepingMages.Add(obj.SleepingMages[i]);
                        }
                        else
                        {
                            SleepingMages.Add(new Character(obj.SleepingMages[i]));
                        }
                    }
                    else
                    {
                        SleepingMages.Add(null);
                    }
                }
            }
            else
            {
                SleepingMages = null;
            }
            #endregion  
        }
        #endregion
        #region CLEAR FUNCTION 

        /// <summary>
        /// Empties the current list in place rather than replacing it, so an object that received
        /// the same list through CopyFrom also sees it emptied. It then runs the base clear for the
        /// inherited fields.
        /// </summary>
        public override void Clear()
        {
            Slots = 0;
            if (SleepingMages != null) SleepingMages.Clear();
            base.Clear();
         }

        #endregion

        #region CLONE FUNCTIONS 

        /// <summary>
        /// The three clone methods differ only in return type, and all build a deep copy through
        /// the copy constructor.
        /// </summary>
        public SlumberChamber Clone()
        {
            return new SlumberChamber(this);
        }

        public object CloneObject()
        {
            return new SlumberChamber(this);
        }

        public BaseRoom CloneParent()
        {
            return new SlumberChamber(this);
        }

        #endregion 
        #endregion 
        #endregion 

        #region PACK and UNPACK FUNCTIONS
        /// <summary>
        /// Entry point for packing. It starts a new run id so Pack numbers from earlier runs are
        /// not taken as references, then packs this object as the first entry added to a fresh
        /// list. UnPackObject reads the list back starting at entry 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();

            Pack(packList, packID);

            return packList;
        }

        /// <summary>
        /// Adds this object's fields as one dictionary to packList and returns a reference string
        /// of the form class name, '#', number. Registered static objects add no entry and return
        /// their static id, and objects already packed in this run return their existing Pack_Num.
        /// Pack_ID and Pack_Num are set before the fields are packed, so a cycle back to this
        /// object yields a reference instead of endless recursion. The runtime type name is used,
        /// so a subclass packs under its own name.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string className = GetType().Name;

            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                // For example, with static id 42 this returns "SlumberChamber#42" and adds nothing
                // to packList.
                return className +"#" + Static_ObjectID;
            }
            else if (Pack_ID == packID)
            {
                return className + "#" + Pack_Num;
            }

            Dictionary<string, object> packItem = new Dictionary<string, object>();
            // Global.AddItem supplies the entry's number, which becomes this object's reference
            // for the rest of the run.
            int pack_num = Global.AddItem(packList, packItem);
            Pack_ID = packID;
            Pack_Num = pack_num;

            packItem["Pack_Num"] = pack_num;

            #region PACK FIELDS
            if (Type != null)
            {
                packItem["Type"] = Type.Pack(packList, packID);
            }
            // UpgradeLevel is left out when 0, while Slots is always stored. UnPack leaves absent
            // fields at the new object's starting values.
            if (UpgradeLevel != 0)
            {
                packItem["UpgradeLevel"] = UpgradeLevel;
            }
            if (Coordinate != null)
            {
                packItem["Coordinate"] = Coordinate.Pack(packList, packID);
            }
            packItem["Slots"] = Slots;
            if (SleepingMages != null)
            {
                // Each element is stored as the reference string its own Pack returns, in list
                // order.
                List<object> query_SleepingMages = new List<object>();
                foreach (Character item in SleepingMages)
                {
                    query_SleepingMages.Add(item.Pack(packList, packID));
                };
                packItem["SleepingMages"] = query_SleepingMages;
            }
            #endregion

            return className + "#" + pack_num;
        }

        /// <summary>
        /// Rebuilds an object graph from a pack list starting at entry 0. It returns null for a
        /// null or empty list or a null first entry. The objList created here maps entry numbers to
        /// the objects already rebuilt in this call.
        /// </summary>
        public static SlumberChamber UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (SlumberChamber)UnPack(packList, 0, objList);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves an id to an object. A value whose upper 32 bits are not all zero is treated as
        /// a static id and looked up in ClassCreator.StaticObjects; otherwise it is an entry
        /// number. For example, id 3 gives entry 3, while 1 &lt;&lt; 32 or any negative id takes
        /// the static path, since the shift keeps the sign. Entry numbers already in objList return
        /// the existing object. An unknown static id or a number past the end of packList returns
        /// null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int num = (int)id;
                object obj_out;
                if (objList.TryGetValue(num, out obj_out))
                {
                    return obj_out;
                }
                else
                {
                    if (num < packList.Count)
                    {
                        Dictionary<string, object> item = packList[num];

                        var currentobj = new SlumberChamber();
                        // Registered before its fields are read so that references back to this
                        // entry, direct or through nested objects, resolve to this instance.
                        objList[num] = currentobj;

                        if (item.TryGetValue("Pack_Num", out obj_out))
                        {
                            // Convert.ToInt32 accepts any boxed numeric type, not only int.
                            currentobj.Pack_Num = Convert.ToInt32(obj_out);
                        }

                        #region UNPACK FIELDS
                        // Reference strings are resolved by ClassCreator.UnPack with the same
                        // packList and objList, so sharing is kept across the whole graph.
                        if (item.TryGetValue("Type", out obj_out))
                        {
                            currentobj.Type = (RoomType)ClassCreator.UnPack(obj_out, packList, objList);
                        }
                        if (item.TryGetValue("UpgradeLevel", out obj_out))
                        {
                            currentobj.UpgradeLevel = Convert.ToInt32(obj_out);
                        }
                        if (item.TryGetValue("Coordinate", out obj_out))
                        {
                            currentobj.Coordinate = (DoubleInt)ClassCreator.UnPack(obj_out, packList, objList);
                        }
                        if (item.TryGetValue("Slots", out obj_out))
                        {
                            currentobj.Slots = Convert.ToInt32(obj_out);
                        }
                        if (item.TryGetValue("SleepingMages", out obj_out))
                        {

                            // Expects the List<object> form that Pack stores, and resolves each
                            // element in order.
                            List<object> list = (List<object>)obj_out;
                            currentobj.SleepingMages = new List<Character>(list.Count);
                            foreach (object item_SleepingMages in list)
                            {
                                currentobj.SleepingMages.Add((Character)ClassCreator.UnPack(item_SleepingMages, packList, objList));
                            };
                        }
                        #endregion

                        return currentobj;
                    }
                }
            }

            return null;
        }
        #endregion PACK and UNPACK FUNCTIONS

        #region SERIALIZE and DESERIALIZE FUNCTIONS 
        /// <summary>
        /// Writes the fixed-order binary form. The Zip variant below compresses the same bytes with
        /// Utils.CompressData and pairs with DeserializeFromBinFileZip.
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
        /// Each call uses its own writer, so the table of objects already written starts empty and
        /// each non-static nested object is written in full once in this buffer.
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
        /// Fixed-order layout with no field names: class name, Type marker, UpgradeLevel,
        /// Coordinate marker, Slots, then the list count (or -1 for null) followed by one marker
        /// per element. DeserializeBin reads the fields in exactly this order, so adding, removing
        /// or reordering a field here must be mirrored there. The class name comes first so that a
        /// containing reader can create the right class from it before reading the body.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("SlumberChamber");

            {
                // Marker scheme for references: -1 for null, and -2 followed by the 64-bit static
                // id when Static_ObjectID is non-zero. Otherwise the object's HashID is written,
                // and the body follows only the first time that HashID appears in this writer, so
                // later occurrences are read back as the same instance.
                if (Type == null)
                {
                    bw.Write(-1);
                }
                else
                {
                    // The static id is written whenever it is non-zero, whether or not it is
                    // registered. A reader that cannot find it in ClassCreator.StaticObjects sets
                    // the field to null.
                    if (Type.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Type.Static_ObjectID);
                    }
                    else
                    {
                        int hashID = Type.HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            Type.SerializeBin(bw);
                        }
                    }
                }
            }

            bw.Write(UpgradeLevel);

            {
                if (Coordinate == null)
                {
                    bw.Write(-1);
                }
                else
                {
                    if (Coordinate.Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Coordinate.Static_ObjectID);
                    }
                    else
                    {
                        int hashID = Coordinate.HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            Coordinate.SerializeBin(bw);
                        }
                    }
                }
            }

            bw.Write(Slots);

            {
                if (SleepingMages == null)
                {
                    bw.Write(-1);
                }
                else
                {
                    // The count comes first so the reader knows how many markers follow. A null
                    // list writes -1 and no elements.
                    bw.Write(SleepingMages.Count);
                    for (int i = 0; i < SleepingMages.Count; i++)
                    {
                        if (SleepingMages[i] == null)
                        {
                            bw.Write(-1);
                        }
                        else
                        {
                            if (SleepingMages[i].Static_ObjectID != 0)
                            {
                                bw.Write(-2);
                                bw.Write(SleepingMages[i].Static_ObjectID);
                            }
                            else
                            {
                                int hashID = SleepingMages[i].HashID;
                                bw.Write(hashID);
                                if (!bw.ContainSavedObject(hashID))
                                {
                                    bw.AddToSaveObject(hashID);
                                    SleepingMages[i].SerializeBin(bw);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same file and zip wrappers as the fixed-order ones above, but around the version-safe
        /// form.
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
        /// Version-safe layout: class name, then the field count, then for each field a numeric-key
        /// hash, a name-key hash, a 32-bit slot and the value. The slot is back-filled with the
        /// absolute stream position where the field ends. Readers match fields by either hash and
        /// use the end position to skip fields they do not know, so fields can differ between
        /// writer and reader. Each field block needs a matching ReadField entry.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("SlumberChamber");
            // Must change together with the number of field blocks below, because the reader loops
            // exactly this many times.
            bw.Write(5); // Fields count

            int sizePos, endPos;

            #region PARENT Type

            bw.Write(Utils.GetHash(536144735723770943, 3418044502366185546));
            bw.Write(Utils.GetHash("Type", "RoomType"));
            // Reserves the slot at sizePos. The value later written there is the end position of
            // this field, not a length.
            sizePos = bw.Position; bw.Write(sizePos);

            if (Type == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (Type.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Type.Static_ObjectID);
                }
                else
                {
                    int hashID = Type.HashID;
                    bw.Write(hashID);
                    if (!bw.ContainSavedObject(hashID))
                    {
                        bw.AddToSaveObject(hashID);
                        // Nested objects also use the version-safe form, which begins with their
                        // class name so the reader's Create call can consume it.
                        Type.SerializeBinVersionSafe(bw);
                    }
                }
            }

            // Back-fills the placeholder with the end position, then returns to the end so the
            // next field is appended after this one.
            endPos = bw.Position; bw.Position = sizePos; bw.Write(endPos); bw.Position = endPos;

            #endregion 

            #region PARENT UpgradeLevel

            bw.Write(Utils.GetHash(2265527064893512041, 1));
            bw.Write(Utils.GetHash("UpgradeLevel", "int"));
            // Worked case: if sizePos is 100 and an int takes four bytes, the slot fills 100 to
            // 103, UpgradeLevel fills 104 to 107, and 108 is written back at position 100.
            sizePos = bw.Position; bw.Write(sizePos);

            bw.Write(UpgradeLevel);

            endPos = bw.Position; bw.Position = sizePos; bw.Write(endPos); bw.Position = endPos;

            #endregion 

            #region PARENT Coordinate

            bw.Write(Utils.GetHash(7470297957699726539, 6317377258365694582));
            bw.Write(Utils.GetHash("Coordinate", "DoubleInt"));
            sizePos = bw.Position; bw.Write(sizePos);

            if (Coordinate == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (Coordinate.Static_ObjectID != 0)
                {
                    bw.Write(-2);
                    bw.Write(Coordinate.Static_ObjectID);
                }
                else
                {
                    int hashID = Coordinate.HashID;
                    bw.Write(hashID);
                    if (!bw.ContainSavedObject(hashID))
                    {
                        bw.AddToSaveObject(hashID);
                        Coordinate.SerializeBinVersionSafe(bw);
                    }
                }
            }

            endPos = bw.Position; bw.Position = sizePos; bw.Write(endPos); bw.Position = endPos;

            #endregion 

            #region Slots

            bw.Write(Utils.GetHash(5723913116513986333, 1));
            bw.Write(Utils.GetHash("Slots", "int"));
            sizePos = bw.Position; bw.Write(sizePos);

            bw.Write(Slots);

            endPos = bw.Position; bw.Position = sizePos; bw.Write(endPos); bw.Position = endPos;

            #endregion 

            #region SleepingMages

            bw.Write(Utils.GetHash(1688687875639732385, 1088662511630555345));
            bw.Write(Utils.GetHash("SleepingMages", "List<Character>"));
            sizePos = bw.Position; bw.Write(sizePos);

            if (SleepingMages == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(SleepingMages.Count);
                for (int i = 0; i < SleepingMages.Count; i++)
                {
                    if (SleepingMages[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    {
                        if (SleepingMages[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(SleepingMages[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashID = SleepingMages[i].HashID;
                            bw.Write(hashID);
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                SleepingMages[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }

            endPos = bw.Position; bw.Position = sizePos; bw.Write(endPos); bw.Position = endPos;

            #endregion 
        }
        #endregion SERIALIZE and DESERIALIZE FUNCTIONS 

        #region DESERIALIZE SLOW FUNCTIONS = OBSOLETE

        /// <summary>
        /// Missing files are ignored and leave the object unchanged. The zip variant decompresses
        /// before reading.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Skips the leading class name written by SerializeBin, since the target class is already
        /// known here.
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
        /// Reads fields in the order SerializeBin wrote them, using the same -1 / -2 / HashID
        /// markers. A HashID already in this reader's table returns the stored instance. A new
        /// HashID is followed by a class name, and the created object is registered before its body
        /// is read.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int type;
            int count;

            #region PARENT Type
            
            type = br.ReadInt32();
            if (type == -1)
            {
                Type = null;
            }
            else
            {
                if (type == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        Type = (RoomType)ClassCreator.StaticObjects[id];
                    }
                    else
                    {
                        // A zero or unregistered static id leaves the field null rather than
                        // failing.
                        Type = null;
                    }
                }
                else
                {
                    if (br.ContainReadObject(type))
                    {
                        Type = (RoomType)br.GetReadObject(type);
                    }
                    else
                    {
                        Type = ClassCreator.Create(br.ReadString()) as RoomType;
                        if (Type != null)
                        {
                            br.AddToReadObject(type, Type);
                            // Nested objects are written and read in the same non-versioned format,
                            // so both sides must stay in step.
                            Type.DeserializeBin(br);
                        }
                    }
                }
            }

            #endregion 

            #region PARENT UpgradeLevel
            
            UpgradeLevel = br.ReadInt32();

            #endregion 

            #region PARENT Coordinate
            
            type = br.ReadInt32();
            if (type == -1)
            {
                Coordinate = null;
            }
            else
            {
                if (type == -2)
                {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        Coordinate = (DoubleInt)ClassCreator.StaticObjects[id];
                    }
                    else
                    {
                        Coordinate = null;
                    }
                }
                else
                {
                    if (br.ContainReadObject(type))
                    {
                        Coordinate = (DoubleInt)br.GetReadObject(type);
                    }
                    else
                    {
                        Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
                        if (Coordinate != null)
                        {
                            br.AddToReadObject(type, Coordinate);
                            Coordinate.DeserializeBin(br);
                        }
                    }
                }
            }

            #endregion 

            #region Slots
            
            Slots = br.ReadInt32();

            #endregion 

            #region SleepingMages
            
            count = br.ReadInt32();
            if (count == -1)
            {
                SleepingMages = null;
            }
            else
            {
                // Always a new list, so elements from a previous list are not kept. A count of 0
                // gives an empty list rather than null.
                SleepingMages = new List<Character>();
                for (int i = 0; i < count; i++)
                {
                    type = br.ReadInt32();
                    if (type == -1)
                    {
                        SleepingMages.Add(null);
                    }
                    else
                    {
                        if (type == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                SleepingMages.Add((Character)ClassCreator.StaticObjects[id]);
                            }
                            else
                            {
                                SleepingMages.Add(null);
                            }
                        }
                        else
                        {
                            if (br.ContainReadObject(type))
                            {
                                SleepingMages.Add((Character)br.GetReadObject(type));
                            }
                            else
                            {
                                Character newitem_SleepingMages = ClassCreator.Create(br.ReadString()) as Character;
                                if (newitem_SleepingMages != null)
                                {
                                    br.AddToReadObject(type, newitem_SleepingMages);
                                    newitem_SleepingMages.DeserializeBin(br);
                                }
                                SleepingMages.Add(newitem_SleepingMages);
                            }
                        }
                    }
                }
            }

            #endregion 
        }

        /// <summary>
        /// Builds a new object, which fires OnObjectCreated, and fills it from the fixed-order form
        /// after skipping the class name.
        /// </summary>
        public static SlumberChamber DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static SlumberChamber DeserializeObject(GBufferReader br)
        {
            var ret = new SlumberChamber();
            ret.DeserializeBin(br);
            return ret;
        }
        #endregion DESERIALIZE SLOW FUNCTIONS = OBSOLETE

        #region DESERIALIZE FAST FUNCTIONS 
        /// <summary>
        /// Expects the class name to have been consumed already, then reads the field count and
        /// that many field blocks. Any exception stops reading, is recorded through Error.AddError,
        /// and makes the method return false. Fields read before the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool log = true;
            int fieldsCount;
            try
            {
                fieldsCount = br.ReadInt32();
                for (int i = 0; i < fieldsCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (System.Exception ex)
            {
                log = false;
                Error.AddError(ex.Message, "");
            }
            return log;
        }

        /// <summary>
        /// Reads a field header and dispatches by the numeric-key hash first, then by the name-key
        /// hash. A known field's reader consumes the value itself and the end position is not
        /// applied afterward, so each reader must read exactly what the writer wrote. An unknown
        /// field is recorded as an error and skipped by moving the reader to the stored end
        /// position.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldHashID = br.ReadString();
            string fieldHashName = br.ReadString();
            int fieldsize = br.ReadInt32();

            if (ReadField.ContainsKey(fieldHashID))
                ReadField[fieldHashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID SlumberChamber." + fieldHashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fieldHashName))
                    ReadField[fieldHashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName SlumberChamber." + fieldHashName + " not found. Goto next field.", "");
                    // fieldsize holds the absolute end position back-filled by the writer, so it
                    // is assigned directly rather than added to the current position.
                    br.Position = fieldsize;
                }
            }
        }

        /// <summary>
        /// Missing files are ignored. The byte-array overloads below skip the leading class name
        /// before reading.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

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

        public static SlumberChamber DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the new object even if reading stops partway; the bool from
        /// DeserializeBinVersionSafe is not passed on.
        /// </summary>
        public static SlumberChamber DeserializeObjectVersionSafe(GBufferReader br)
        {
            var ret = new SlumberChamber();
            ret.DeserializeBinVersionSafe(br);
            return ret;
        }
        #endregion 

        #region SAVE, SAVE STR, LOAD, LOAD STR 

        /// <summary>
        /// Adds to the progress total the number of steps Save will take, following the same
        /// branches: one step each for opening and closing this object, one per written primitive
        /// or link, and a recursive count for nested objects not yet seen. pc.ObjSet holds
        /// GetHashCode values, so a shared object is counted in full once and as a link afterward.
        /// For example, with Type null, UpgradeLevel 2, a static Coordinate, Slots 3 and two static
        /// mages, the total rises by 10: open, UpgradeLevel, Coordinate, Slots, list open, count,
        /// two links, list close, close.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            //ONE   - SlumberChamber create
            pc.MaxValue++;
            #region CALC FIELDS
            if (Type != null)
            {
                // This count and Save test RoomType_ObjectID, while the binary and pack writers
                // test Static_ObjectID.
                if (Type.RoomType_ObjectID != 0)
                {
                    //ONE   - Type link create
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Type.GetHashCode()))
                    {
                        pc.ObjSet.Add(Type.GetHashCode());
                        Type.CalcMaxSize(pc);
                    }
                    else
                    {
                        //ONE   - Type link create
                        pc.IncMax(1);
                    }
                }
            }
            if (UpgradeLevel != 0)
            {
                //ONE   - UpgradeLevel create
                pc.IncMax(1);
            }
            if (Coordinate != null)
            {
                if (Coordinate.DoubleInt_ObjectID != 0)
                {
                    //ONE   - Coordinate link create
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Coordinate.GetHashCode()))
                    {
                        pc.ObjSet.Add(Coordinate.GetHashCode());
                        Coordinate.CalcMaxSize(pc);
                    }
                    else
                    {
                        //ONE   - Coordinate link create
                        pc.IncMax(1);
                    }
                }
            }
            // Mirrors Save, which writes Slots only when it is non-zero.
            if (Slots != 0)
            {
                //ONE   - Slots create
                pc.IncMax(1);
            }
            if (SleepingMages != null)
            {
                //ONE   - list create
                pc.IncMax(1);

                //ONE   - length create
                pc.IncMax(1);

                for (int i = 0; i < SleepingMages.Count; i++)
                {
                    if (SleepingMages[i] != null)
                    {
                        if (SleepingMages[i].Character_ObjectID != 0)
                        {
                            //ONE   - SleepingMages link create
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(SleepingMages[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(SleepingMages[i].GetHashCode());
                                SleepingMages[i].CalcMaxSize(pc);
                            }
                            else
                            {
                                //ONE   - SleepingMages link create
                                pc.IncMax(1);
                            }
                        }
                    }
                    else
                    {
                        //ONE   - SleepingMages create
                        pc.IncMax(1);
                    }
                }

                //ONE   - list close
                pc.IncMax(1);
            }
            #endregion

            //ONE   - SlumberChamber close
            pc.MaxValue++;
        }

        /// <summary>
        /// When a ProgressCalc is given, counts the progress total first so progress can be
        /// reported against it while writing. It builds the item stream in memory and then writes
        /// the whole buffer to fileName. The root is written with this class's id string and its
        /// GetHashCode as an unsigned decimal.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (var saver = new FileStringSaver(prg))
            {
                Save(saver, "SlumberChamber", "6F6F6CA11B03E447", ((uint)GetHashCode()).ToString());
                data = saver.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Same output, but the saver is given the file name and writes to it itself instead of
        /// returning a buffer.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (var saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "SlumberChamber", "6F6F6CA11B03E447", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' item opening the object, one 'P' item per stored field or reference,
        /// nested objects as their own 'O'...'E' runs, and a closing 'E' item. The closing item
        /// carries objID so a reader skipping forward can find it. An empty objID, used for list
        /// elements, writes an open item with only the name, key and hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6F6F6CA11B03E447", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            #region SAVE FIELDS
            // The ClassID and FieldID strings are fixed per field and must match the cases and
            // checks in Load exactly.
            if (Type != null)
            {
                if (Type.RoomType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "2F6F555D8603684A", FieldType = "Class", FieldID = "0770C4CBE902D43F", StaticID = Type.RoomType_ObjectID.ToString() });
                }
                else
                {
                    // fs.ObjSet records the GetHashCode values of objects already written in this
                    // save. The first occurrence is written in full and later ones as a 'P' item
                    // carrying only the hash, which Load resolves through its object table. The
                    // hash is added before recursing, so a cycle back to this object becomes a
                    // hash reference.
                    if (!fs.ObjSet.Contains(Type.GetHashCode()))
                    {
                        fs.ObjSet.Add(Type.GetHashCode());
                        Type.Save(fs, "Type", "0770C4CBE902D43F", ((uint)Type.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "2F6F555D8603684A", FieldType = "Class", FieldID = "0770C4CBE902D43F" });
                    }
                }
            }
            // Zero values of UpgradeLevel and Slots are not written, so loading leaves them at
            // whatever the target already holds; for a new object Slots is then 3.
            if (UpgradeLevel != 0)
            {
                fs.Write(new FSItem('P') { Name = "UpgradeLevel", FieldType = "Int", FieldID = "1F70C4DCBC02D969", Value = UpgradeLevel.ToString() });
            }
            if (Coordinate != null)
            {
                if (Coordinate.DoubleInt_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Coordinate", ClassID = "57ABD5254504B276", FieldType = "Class", FieldID = "67ABD469C704ACCB", StaticID = Coordinate.DoubleInt_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Coordinate.GetHashCode()))
                    {
                        fs.ObjSet.Add(Coordinate.GetHashCode());
                        Coordinate.Save(fs, "Coordinate", "67ABD469C704ACCB", ((uint)Coordinate.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Coordinate", Hash = ((uint)Coordinate.GetHashCode()).ToString(), ClassID = "57ABD5254504B276", FieldType = "Class", FieldID = "67ABD469C704ACCB" });
                    }
                }
            }
            if (Slots != 0)
            {
                fs.Write(new FSItem('P') { Name = "Slots", FieldType = "Int", FieldID = "4F6F6CA72303E71D", Value = Slots.ToString() });
            }
            if (SleepingMages != null)
            {
                // A list is written as an 'O' item with list metadata, a 'P' Count item, one item
                // per element and an 'E' item with the list's FieldID. Elements carry names such
                // as SleepingMages[2] but no FieldID.
                fs.Write(new FSItem('O') { Name = "SleepingMages", FieldID = "176F6CAD0403E8A1", ListType = "List", FieldType = "Class", ClassID = "0F1BB4C94E0618D1", Hash = ((uint)SleepingMages.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SleepingMages.Count.ToString() });
                for (int i = 0; i < SleepingMages.Count; i++)
                {
                    if (SleepingMages[i] != null)
                    {
                        if (SleepingMages[i].Character_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "SleepingMages[" + i + "]", StaticID = SleepingMages[i].Character_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(SleepingMages[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(SleepingMages[i].GetHashCode());
                                SleepingMages[i].Save(fs, "SleepingMages[" + i + "]", "", ((uint)SleepingMages[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "SleepingMages[" + i + "]", Hash = ((uint)SleepingMages[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        // Null elements are kept as a 'P' item with the value null, so the count
                        // and positions match on load.
                        fs.Write(new FSItem('P') { Name = "SleepingMages[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "SleepingMages", FieldID = "176F6CAD0403E8A1" });
            }
            #endregion

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored. LoadStr below does the same but lets the loader read the file
        /// by name.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var loader = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(loader);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var loader = new FileStringLoader(fileName, prg))
                {
                    Load(loader);
                }
            }
        }

        /// <summary>
        /// Reads items until the first 'E' item, which closes this object, or until the stream
        /// ends, and dispatches each item by FieldID. Items whose FieldID matches no case are
        /// passed over. Nested objects are read by their own Load, which consumes items up to their
        /// own closing item, so this loop continues after them.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsr = sr.Read();
                if (fsr.Mode == 'E') return;
                switch (fsr.FieldID)
                {
                    // Resolves a reference in this order: a non-zero static id registered in
                    // ClassCreator.StaticObjects, then a non-zero hash already in the loader's
                    // object table. Only for an 'O' item that opens a nested object is a new
                    // RoomType created, registered under its hash before its body is loaded. A 'P'
                    // item whose hash is not yet known leaves obj null.
                    case "0770C4CBE902D43F":
                        FSItem itemType = fsr;
                        if (fsr.FieldType == "Class" && fsr.ClassID == "2F6F555D8603684A")
                        {
                            long id; uint hash; RoomType obj;

                            #region READ

                            id = 0;
                            hash = 0; obj = null;
                            if (!String.IsNullOrEmpty(itemType.StaticID) && itemType.StaticID != "0") long.TryParse(itemType.StaticID, out id);
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                obj = (RoomType)ClassCreator.StaticObjects[id];
                            }
                            else
                            {
                                if (!String.IsNullOrEmpty(itemType.Hash) && itemType.Hash != "0") UInt32.TryParse(itemType.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (RoomType)sr.Objects[hash];
                                }
                                else if (itemType.Mode != 'P')
                                {
                                    obj = new RoomType();
                                    if (hash != 0)
                                    {
                                        sr.Objects[hash] = obj;
                                    }
                                    obj.Load(sr);
                                }
                            }
                            // Assigned even when nothing resolved, so an unresolved reference
                            // clears any earlier Type.
                            Type = obj;

                            #endregion
                        }
                        else
                        {
                            #region SUPER CYCLE BACK
                            // When the item's field or class type does not match, reads ahead
                            // until the 'E' item carrying this FieldID or the end of the stream,
                            // skipping whatever that field contains.
                            if (itemType.Mode != 'E' || itemType.Mode == 'E' && itemType.FieldID != "0770C4CBE902D43F")
                            {
                                do
                                {
                                    itemType = sr.Read();
                                    if (itemType.Mode == 'E' && itemType.FieldID == "0770C4CBE902D43F")
                                    {
                                        break;
                                    }
                                } while (!sr.EndFile);
                            }

                            #endregion
                        }
                        break;
                    case "1F70C4DCBC02D969":
                        FSItem itemUpgradeLevel = fsr;
                        if (fsr.FieldType == "Int")
                        {
                            #region READ

                            UpgradeLevel = itemUpgradeLevel.AsInt();

                            #endregion
                        }
                        else
                        {
                            #region SUPER CYCLE BACK
                            if (itemUpgradeLevel.Mode != 'E' || itemUpgradeLevel.Mode == 'E' && itemUpgradeLevel.FieldID != "1F70C4DCBC02D969")
                            {
                                do
                                {
                                    itemUpgradeLevel = sr.Read();
                                    if (itemUpgradeLevel.Mode == 'E' && itemUpgradeLevel.FieldID == "1F70C4DCBC02D969")
                                    {
                                        break;
                                    }
                                } while (!sr.EndFile);
                            }

                            #endregion
                        }
                        break;
                    case "67ABD469C704ACCB":
                        FSItem itemCoordinate = fsr;
                        if (fsr.FieldType == "Class" && fsr.ClassID == "57ABD5254504B276")
                        {
                            long id; uint hash; DoubleInt obj;

                            #region READ

                            id = 0;
                            hash = 0; obj = null;
                            if (!String.IsNullOrEmpty(itemCoordinate.StaticID) && itemCoordinate.StaticID != "0") long.TryParse(itemCoordinate.StaticID, out id);
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                obj = (DoubleInt)ClassCreator.StaticObjects[id];
                            }
                            else
                            {
                                if (!String.IsNullOrEmpty(itemCoordinate.Hash) && itemCoordinate.Hash != "0") UInt32.TryParse(itemCoordinate.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                {
                                    obj = (DoubleInt)sr.Objects[hash];
                                }
                                else if (itemCoordinate.Mode != 'P')
                                {
                                    obj = new DoubleInt();
                                    if (hash != 0)
                                    {
                                        sr.Objects[hash] = obj;
                                    }
                                    obj.Load(sr);
                                }
                            }
                            Coordinate = obj;

                            #endregion
                        }
                        else
                        {
                            #region SUPER CYCLE BACK
                            if (itemCoordinate.Mode != 'E' || itemCoordinate.Mode == 'E' && itemCoordinate.FieldID != "67ABD469C704ACCB")
                            {
                                do
                                {
                                    itemCoordinate = sr.Read();
                                    if (itemCoordinate.Mode == 'E' && itemCoordinate.FieldID == "67ABD469C704ACCB")
                                    {
                                        break;
                                    }
                                } while (!sr.EndFile);
                            }

                            #endregion
                        }
                        break;
                    case "4F6F6CA72303E71D":
                        FSItem itemSlots = fsr;
                        if (fsr.FieldType == "Int")
                        {
                            #region READ

                            Slots = itemSlots.AsInt();

                            #endregion
                        }
                        else
                        {
                            #region SUPER CYCLE BACK
                            if (itemSlots.Mode != 'E' || itemSlots.Mode == 'E' && itemSlots.FieldID != "4F6F6CA72303E71D")
                            {
                                do
                                {
                                    itemSlots = sr.Read();
                                    if (itemSlots.Mode == 'E' && itemSlots.FieldID == "4F6F6CA72303E71D")
                                    {
                                        break;
                                    }
                                } while (!sr.EndFile);
                            }

                            #endregion
                        }
                        break;
                    // The item after the list's open item is Count, and a parse failure gives 0.
                    // Each following element item is resolved into its index with the same rules
                    // as Type, stopping early at the list's own 'E' item.
                    case "176F6CAD0403E8A1":
                        FSItem querySleepingMages = fsr;
                        if (fsr.ListType == "List" && fsr.FieldType == "Class" && fsr.ClassID == "0F1BB4C94E0618D1")
                        {
                            #region READ OPEN

                            querySleepingMages = sr.Read();
                            int count_SleepingMages;
                            Int32.TryParse(querySleepingMages.Value, out count_SleepingMages);
                            // Pre-sized with nulls so index assignment works and null elements
                            // written by Save stay null.
                            SleepingMages = new List<Character>(new Character[count_SleepingMages]);

                            #endregion

                            #region BACKWARD CYCLE
                            for (int i = 0; i < count_SleepingMages; i++)
                            {
                                querySleepingMages = sr.Read();
                                if (querySleepingMages.Mode == 'E' && querySleepingMages.FieldID == "176F6CAD0403E8A1")
                                {
                                    break;
                                }
                                long id; uint hash; Character obj;
                                id = 0;
                                hash = 0; obj = null;
                                if (!String.IsNullOrEmpty(querySleepingMages.StaticID) && querySleepingMages.StaticID != "0") long.TryParse(querySleepingMages.StaticID, out id);
                                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                {
                                    obj = (Character)ClassCreator.StaticObjects[id];
                                }
                                else
                                {
                                    if (!String.IsNullOrEmpty(querySleepingMages.Hash) && querySleepingMages.Hash != "0") UInt32.TryParse(querySleepingMages.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        obj = (Character)sr.Objects[hash];
                                    }
                                    else if (querySleepingMages.Mode != 'P')
                                    {
                                        obj = new Character();
                                        if (hash != 0)
                                        {
                                            sr.Objects[hash] = obj;
                                        }
                                        obj.Load(sr);
                                    }
                                }
                                SleepingMages[i] = obj;
                            }
                            #endregion
                        }

                        #region BACKWARD CYCLE
                        // After the element loop, the last item seen is normally the final
                        // element, not the list's 'E', so this reads forward to that closing item.
                        // The same loop skips the whole list when its metadata did not match. If
                        // the early break already landed on the closing item, the condition is
                        // false and nothing more is read.
                        if (querySleepingMages.Mode != 'E' || querySleepingMages.Mode == 'E' && querySleepingMages.FieldID != "176F6CAD0403E8A1")
                        {
                            do
                            {
                                querySleepingMages = sr.Read();
                                if (querySleepingMages.Mode == 'E' && querySleepingMages.FieldID == "176F6CAD0403E8A1")
                                {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        #endregion
                        break;
                }
            }
        }
        #endregion

        #region LoadMod / LoadInitMod Functions 

        /// <summary>
        /// Parses the text and applies the overlay from the child named SlumberChamber under the
        /// root, if that child has any fields. The root object is freed whether or not applying
        /// succeeds.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("SlumberChamber");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays values onto the existing object, so only fields present in the text change. For
        /// Type and Coordinate, a ValueID rebinds the field to the registered object in
        /// ClassCreator.AllStaticObjects, leaving it as it is for a zero or unknown id. Without a
        /// ValueID, the nested text is applied to the current object.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long id = 0;
            #region LoadMod function

            ReadItem query;
            if (sr.Exists("Type"))
            {
                query = sr.ReadObject("Type");
                if (query != null)
                {
                    if (query.Exists("ValueID"))
                    {
                        id = query.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            Type = (RoomType)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else
                    {
                        Type.LoadMod(query);
                    }
                }
            }
            if (sr.Exists("UpgradeLevel"))
            {
                UpgradeLevel = sr.ReadInt32("UpgradeLevel");
            }
            if (sr.Exists("Coordinate"))
            {
                query = sr.ReadObject("Coordinate");
                if (query != null)
                {
                    if (query.Exists("ValueID"))
                    {
                        id = query.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else
                    {
                        Coordinate.LoadMod(query);
                    }
                }
            }
            if (sr.Exists("Slots"))
            {
                Slots = sr.ReadInt32("Slots");
            }
            // List entries are matched to current mages by StaticObjectID against Static_ObjectID,
            // and a match is updated in place. An id that matches no mage appends a new Character
            // loaded from the entry. Entries with no StaticObjectID, or with 0, are ignored.
            ReadItem sr_SleepingMages = sr.ReadObject("SleepingMages");
            if (sr_SleepingMages != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair_SleepingMages in sr_SleepingMages.Fields)
                {
                    long obj_id = 0;
                    if (pair_SleepingMages.Value.Exists("StaticObjectID"))
                    {
                        obj_id = pair_SleepingMages.Value.ReadInt64("StaticObjectID");
                    }

                    if (obj_id != 0)
                    {
                        Character obj = null;
                        foreach (Character item in SleepingMages)
                        {
                            if (item.Static_ObjectID == obj_id)
                            {
                                obj = item;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.LoadMod(pair_SleepingMages.Value);
                        }
                        else if (sr.Exists("SleepingMages"))
                        {
                            obj = new Character();
                            obj.LoadMod(pair_SleepingMages.Value);
                            SleepingMages.Add(obj);
                            if (pair_SleepingMages.Value.Exists("StaticObjectID"))
                            {
                                // Registers the new mage under the entry's id in both registries,
                                // so later ValueID lookups and the binary and pack readers can
                                // resolve it by that id.
                                obj.Character_ObjectID = pair_SleepingMages.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[obj.Character_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.Character_ObjectID] = obj;
                            }
                        }
                    }
                }
            }

            #endregion 
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("SlumberChamber");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// A narrower pass than LoadMod: it only rebinds Type and Coordinate through ValueID
        /// lookups in ClassCreator.AllStaticObjects and forwards InitMod to existing mages matched
        /// by StaticObjectID. UpgradeLevel and Slots are not read, nested text without a ValueID is
        /// ignored, and unmatched list entries are not added.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            
            long id = 0;

            #region InitMod function 

            ReadItem query;
            if (sr.Exists("Type"))
            {
                query = sr.ReadObject("Type");
                if (query != null && query.Exists("ValueID"))
                {
                    id = query.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                    {
                        Type = (RoomType)ClassCreator.AllStaticObjects[id];
                    }
                }
            }
            if (sr.Exists("Coordinate"))
            {
                query = sr.ReadObject("Coordinate");
                if (query != null && query.Exists("ValueID"))
                {
                    id = query.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                    {
                        Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[id];
                    }
                }
            }

            ReadItem sr_SleepingMages = sr.ReadObject("SleepingMages");
            if (sr_SleepingMages != null)
            {
                foreach (KeyValuePair<string, ReadItem> pair_SleepingMages in sr_SleepingMages.Fields)
                {
                    long obj_id = 0;
                    if (pair_SleepingMages.Value.Exists("StaticObjectID"))
                    {
                        obj_id = pair_SleepingMages.Value.ReadInt64("StaticObjectID");
                    }

                    if (obj_id != 0)
                    {
                        Character obj = null;
                        foreach (Character item in SleepingMages)
                        {
                            if (item.Static_ObjectID == obj_id)
                            {
                                obj = item;
                                break;
                            }
                        }
                        if (obj != null)
                        {
                            obj.InitMod(pair_SleepingMages.Value);
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Returns the text form. An empty tag name falls back to SlumberChamber, the same default
        /// Deserialize(string) uses.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "SlumberChamber";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object with a ClassID field, which Deserialize(string) compares before
        /// reading, then the fields; UpgradeLevel and Slots are always written here, unlike in
        /// Save. A reference is written as an ObjectID field when the type-specific id is non-zero.
        /// Otherwise a Hash field is always written, and the nested object follows only the first
        /// time that hash appears in sw.ObjSet, so Deserialize can reuse the instance for later
        /// occurrences.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "SlumberChamber";
            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 8029756099823658055L);

            #region SAVE FIELDS

            if (Type != null)
            {
                if (Type.RoomType_ObjectID != 0)
                {
                    sw.WriteField("Type.ObjectID", Type.RoomType_ObjectID);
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
            sw.WriteField("UpgradeLevel", UpgradeLevel);
            if (Coordinate != null)
            {
                if (Coordinate.DoubleInt_ObjectID != 0)
                {
                    sw.WriteField("Coordinate.ObjectID", Coordinate.DoubleInt_ObjectID);
                }
                else
                {
                    sw.WriteField("Coordinate.Hash", Coordinate.GetHashCode());
                    if (!sw.ObjSet.Contains(Coordinate.GetHashCode()))
                    {
                        Coordinate.Serialize(sw, "Coordinate");
                        sw.ObjSet.Add(Coordinate.GetHashCode());
                    }
                }
            }
            sw.WriteField("Slots", Slots);
            if (SleepingMages != null)
            {
                sw.WriteObject("SleepingMages");
                sw.WriteField("Count", SleepingMages.Count);
                // Null elements write nothing, yet Count still includes them, so Deserialize
                // leaves those indexes null in its pre-sized list.
                for (int i = 0; i < SleepingMages.Count; i++)
                {
                    if (SleepingMages[i] != null)
                    {
                        if (SleepingMages[i].Character_ObjectID != 0)
                        {
                            sw.WriteField("SleepingMages[" + i + "].ObjectID", SleepingMages[i].Character_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("SleepingMages[" + i + "].Hash", SleepingMages[i].GetHashCode());
                            if (!sw.ObjSet.Contains(SleepingMages[i].GetHashCode()))
                            {
                                SleepingMages[i].Serialize(sw, "SleepingMages[" + i + "]");
                                sw.ObjSet.Add(SleepingMages[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("SleepingMages");
            }
            #endregion

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses text and builds a new object from the child named tag_name. It returns null when
        /// the root is missing, or when the child is missing or has no fields. If the ClassID
        /// differs from the one Serialize writes, a new object is still returned, but with no
        /// fields read, so it keeps starting values such as Slots 3.
        /// </summary>
        public static SlumberChamber Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "SlumberChamber";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            SlumberChamber obj = new SlumberChamber();
                            if (ri.ReadInt64("ClassID") == 8029756099823658055L) obj.Deserialize(ri, isStatic);
                            return obj;
                        }
                        return null;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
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
        /// Rebuilds the fields from a text node. Type and Coordinate are first set to null and the
        /// list to a new empty list, so values absent from the text do not survive from before.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            Coordinate = null;
            SleepingMages = new List<Character>();
            if (sr != null)
            {
                int hash = 0;
                long id = 0;
                ReadItem query, query_SleepingMages;

                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    SlumberChamber_ObjectID = sr.ReadInt64("StaticObjectID");
                    // With isStatic, the first object recorded under a non-zero id keeps that
                    // entry. A later object with the same id still reports the id but is not put
                    // into ClassCreator.AllStaticObjects.
                    if (SlumberChamber_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(SlumberChamber_ObjectID))
                        ClassCreator.AllStaticObjects[SlumberChamber_ObjectID] = this;
                }
                // An ObjectID field resolves only through ClassCreator.StaticObjects and leaves
                // Type null when the id is unknown. Otherwise the hash looks up an instance
                // already read by this string reader. Only when none is found is a new RoomType
                // built from the nested object and stored under the hash for later occurrences.
                if (sr.Exists("Type.ObjectID"))
                {
                    id = sr.ReadInt64("Type.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        Type = (RoomType)ClassCreator.StaticObjects[id];
                    }
                }
                else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
                {
                    hash = sr.ReadInt32("Type.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Type = (RoomType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Type = new RoomType();
                        query = sr.ReadObject("Type");
                        Type.Deserialize(query, isStatic);
                        if (hash != 0)
                        {
                            sr.StringReader.Objects[hash] = Type;
                        }
                    }
                }
                UpgradeLevel = sr.ReadInt32("UpgradeLevel");
                if (sr.Exists("Coordinate.ObjectID"))
                {
                    id = sr.ReadInt64("Coordinate.ObjectID");
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                        Coordinate = (DoubleInt)ClassCreator.StaticObjects[id];
                    }
                }
                else if (sr.Exists("Coordinate") || sr.Exists("Coordinate.Hash"))
                {
                    hash = sr.ReadInt32("Coordinate.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Coordinate = (DoubleInt)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Coordinate = new DoubleInt();
                        query = sr.ReadObject("Coordinate");
                        Coordinate.Deserialize(query, isStatic);
                        if (hash != 0)
                        {
                            sr.StringReader.Objects[hash] = Coordinate;
                        }
                    }
                }
                Slots = sr.ReadInt32("Slots");
                query_SleepingMages = sr.ReadObject("SleepingMages");
                if (query_SleepingMages != null)
                {
                    int count_SleepingMages = query_SleepingMages.ReadInt32("Count");
                    // Pre-sized to Count with nulls, so indexes whose entries are missing stay
                    // null.
                    SleepingMages = new List<Character>(new Character[count_SleepingMages]);
                    for (int i = 0; i < count_SleepingMages; i++)
                    {
                        // Each index tries its ObjectID field first, then its hash or nested
                        // object, matching the choice Serialize made when writing it.
                        if (query_SleepingMages.Exists("SleepingMages[" + i + "].ObjectID"))
                        {
                            id = query_SleepingMages.ReadInt64("SleepingMages[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                SleepingMages[i] = (Character)ClassCreator.StaticObjects[id];
                            }
                        }
                        else if (query_SleepingMages.Exists("SleepingMages[" + i + "]") || query_SleepingMages.Exists("SleepingMages[" + i + "].Hash"))
                        {
                            hash = query_SleepingMages.ReadInt32("SleepingMages[" + i + "].Hash");
                            if (hash != 0 && query_SleepingMages.StringReader.Exists(hash))
                            {
                                SleepingMages[i] = (Character)query_SleepingMages.StringReader.Objects[hash];
                            }
                            else
                            {
                                SleepingMages[i] = new Character();
                                query = query_SleepingMages.ReadObject("SleepingMages[" + i + "]");
                                SleepingMages[i].Deserialize(query, isStatic);
                                if (hash != 0)
                                {
                                    query_SleepingMages.StringReader.Objects[hash] = SleepingMages[i];
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion 
    }
}
