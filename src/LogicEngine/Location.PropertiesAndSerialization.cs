/*
 * Gives Location six persistence paths: positional binary (SerializeBin/DeserializeBin), tagged
 * binary whose field blocks are matched through the static ReadField table, dictionary packing
 * (Pack/UnPack), an FSItem stream (Save/Load), mod text (LoadMod/InitMod), and GStringWriter text
 * (Serialize/Deserialize). The writers give Type, Area and s_Inventory either a static id or an id
 * or hash, and write the body only the first time that object is seen. A repeated object therefore
 * loads back as one shared instance. Every reader assigns Area and IsCompleted through their
 * properties, so OnAreaChanged and OnIsCompletedChanged fire while data is being loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
    public partial class Location : BaseObject, IPackable, IClonable
    {
        /// <summary>
        /// Reads one field's value for the tagged binary format. It gets the reader already
        /// positioned just past the field's header and the Location to fill, and it must consume
        /// exactly the bytes that SerializeBinVersionSafe wrote for that value.
        /// </summary>
        private delegate void DReadLocationField(GBufferReader br, Location obj);

        /// <summary>
        /// Each field is registered under two keys, one hashed from its name and type text and one
        /// from two numbers. A field written under either key can still be matched, even after a
        /// field is renamed.
        /// </summary>
        private static Dictionary<string, DReadLocationField> ReadField;

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Pack tests this value against ClassCreator.StaticObjects. When the id is nonzero and
        /// registered, Pack writes a "#id" reference instead of the fields. Deserialize sets
        /// Location_ObjectID from "StaticObjectID" when isStatic is true.
        /// </summary>
        public override long Static_ObjectID { get { return Location_ObjectID; } }

        /// <summary>
        /// A static constructor runs once per type, before the first Location is created or
        /// ReadField is used. DeserializeFieldVersionSafe therefore always finds all nine fields
        /// under both of their keys.
        /// </summary>
        static Location()
        {
            ReadField = new Dictionary<string, DReadLocationField>();
            // Chained assignment stores one delegate instance under both keys. The value is read
            // as a 64-bit integer, which matches bw.Write(ID) in SerializeBinVersionSafe.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, Location obj) => {obj.ID = br.ReadInt64();};
            // This reads the reference layout that SerializeBinVersionSafe writes for Type. A
            // nested body is read with the tagged reader DeserializeBinVersionSafe, not the
            // positional DeserializeBin.
            ReadField[Utils.GetHash("Type", "clLocationType")] = ReadField[Utils.GetHash(6277298425549916490, 7602695188719878047)] = (GBufferReader br, Location obj) => {
						// Reference encoding: -1 means null and -2 is followed by a static id. Any
						// other value is an object id within this stream. The first time an id
						// appears, a class name and the object body follow it. Later occurrences
						// reuse the object that was already read.
						int id = 0;
						id = br.ReadInt32();
						if (id == -1)
						{
							obj.Type = null;
						}
						else if (id == -2)
						{
							Int64 staticId = br.ReadInt64();
							// A static id of zero, or one that is not registered, gives null
							// rather than an error.
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
								{
									obj.Type = (clLocationType)ClassCreator.StaticObjects[staticId];
								}
							else
							{
								obj.Type = null;
							}
						}
						else if (br.ContainReadObject(id))
						{
							obj.Type = (clLocationType)br.GetReadObject(id);
						}
						else
						{
							// The class name read here was written first by the nested
							// SerializeBinVersionSafe. The nested reader therefore starts at its
							// own field count. If ClassCreator gives back no clLocationType, Type
							// is left null.
							obj.Type = ClassCreator.Create(br.ReadString()) as clLocationType;
							if (obj.Type != null)
							{
								// The object is registered before its body is read, so a cycle
								// that refers back to it resolves to the same instance.
								br.AddToReadObject(id, obj.Type);
								obj.Type.DeserializeBinVersionSafe(br);
							}
						}
						};
            // Coord has no reference marker. Coord.SerializeBinVersionSafe writes it inline on
            // every save, so it is read straight back with HexCoord's tagged reader.
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(3120476793308239359, 3394243165619188936)] = (GBufferReader br, Location obj) => {obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);};
            ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(1089151617942783956, 1)] = (GBufferReader br, Location obj) => {obj.Level = br.ReadInt32();};
            // Visibility is stored as a 32-bit integer and cast back. A number with no named
            // member still loads as that number, and nothing rejects it.
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(7718453645108727883, 4882531350087627612)] = (GBufferReader br, Location obj) => {obj.Visibility = (eVisibility)br.ReadInt32();};
            // This uses the same reference layout as Type: -1 for null, -2 followed by a static
            // id, or an object id within the stream with the class name and body on first sight.
            ReadField[Utils.GetHash("Area", "Area")] = ReadField[Utils.GetHash(4857024335821216909, 6009944713301132909)] = (GBufferReader br, Location obj) => {
						int id = 0;
						id = br.ReadInt32();
						if (id == -1)
						{
							obj.Area = null;
						}
						else if (id == -2)
						{
							Int64 staticId = br.ReadInt64();
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
								{
									obj.Area = (Area)ClassCreator.StaticObjects[staticId];
								}
							else
							{
								obj.Area = null;
							}
						}
						else if (br.ContainReadObject(id))
						{
							obj.Area = (Area)br.GetReadObject(id);
						}
						else
						{
							obj.Area = ClassCreator.Create(br.ReadString()) as Area;
							if (obj.Area != null)
							{
								br.AddToReadObject(id, obj.Area);
								obj.Area.DeserializeBinVersionSafe(br);
							}
						}
						};
            // A -1 marker sets s_Inventory to null. It replaces the empty inventory that the field
            // initializer gives every new Location.
            ReadField[Utils.GetHash("s_Inventory", "Inventory")] = ReadField[Utils.GetHash(3436922002773298620, 2818045275950947232)] = (GBufferReader br, Location obj) => {
						int id = 0;
						id = br.ReadInt32();
						if (id == -1)
						{
							obj.s_Inventory = null;
						}
						else if (id == -2)
						{
							Int64 staticId = br.ReadInt64();
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
								{
									obj.s_Inventory = (Inventory)ClassCreator.StaticObjects[staticId];
								}
							else
							{
								obj.s_Inventory = null;
							}
						}
						else if (br.ContainReadObject(id))
						{
							obj.s_Inventory = (Inventory)br.GetReadObject(id);
						}
						else
						{
							obj.s_Inventory = ClassCreator.Create(br.ReadString()) as Inventory;
							if (obj.s_Inventory != null)
							{
								br.AddToReadObject(id, obj.s_Inventory);
								obj.s_Inventory.DeserializeBinVersionSafe(br);
							}
						}
						};
            // The key is "Name", but the value is the raw 64-bit tag id stored in Name_TagID, not
            // the text that the Name property returns.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(280770624639825552, 8)] = (GBufferReader br, Location obj) => {obj.Name_TagID = br.ReadInt64();};
            // This goes through the IsCompleted setter, so OnIsCompletedChanged fires during
            // loading.
            ReadField[Utils.GetHash("IsCompleted", "bool")] = ReadField[Utils.GetHash(7317764716401925589, 3)] = (GBufferReader br, Location obj) => {obj.IsCompleted = br.ReadBool();};
        }
        /// <summary>
        /// The handler receives the old value and then the new one. It fires on every set, even
        /// when the value does not change.
        /// </summary>
        public Area Area
        {
            get { return f_Area; }
            set
            {
                // The old Area is captured before the write, so the handler receives the previous
                // and the new value. Reading f_Area after the assignment would give the new value
                // twice.
                var o = f_Area;
                f_Area = value;
                if (OnAreaChanged != null) OnAreaChanged(this, o, value);
            }
        }

        /// <summary>
        /// Without a hook, the name is the tag text for Name_TagID. A hook can rewrite that text
        /// for this location.
        /// </summary>
        public string Name
        {
            get
            {
                // The tag lookup runs on every read and nothing is cached. A change to Name_TagID
                // shows up at the next read. The hook gets the looked-up text and its result is
                // returned as is.
                return OnGetTag_Name == null ? TagValues.GetValue(Name_TagID) : OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }

        public bool IsCompleted
        {
            get
            {
                return f_IsCompleted;
            }
            set
            {
                // b keeps the old flag, so OnIsCompletedChanged gets the old value and then the
                // new one. Clear sets false through this setter, so the handler runs even when the
                // flag was already false.
                var b = f_IsCompleted;
                f_IsCompleted = value;
                if (OnIsCompletedChanged != null) OnIsCompletedChanged(this, b, value);
            }
        }

        /// <summary>
        /// A new location starts with an empty inventory rather than null, so GetItems and
        /// SetInventoryOwner work right after construction.
        /// </summary>
        public Inventory s_Inventory = new Inventory();

        #region Constructor

        /// <summary>
        /// base() runs before this body and the field initializers run before base(), so
        /// s_Inventory already holds an empty Inventory when OnObjectCreated fires.
        /// </summary>
        public Location() : base()
        {
            // OnObjectCreated runs before InitCreate, so listeners see the location before its
            // inventory owner has been set.
            if (OnObjectCreated != null) OnObjectCreated(this);
            InitCreate();
        }

        /// <summary>
        /// goInDeep is not forwarded; the base list is always requested with false.
        /// GetAbilityFieldList, by contrast, passes the caller's goInDeep through.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~Location()
        {
        }

        /// <summary>
        /// This is a shallow copy. Type, Area and the inventory become shared with the source, and
        /// the ID is duplicated. Name_TagID and the event handlers are not copied. Inventory.Owner
        /// is left unchanged, so it still refers to the source's owner.
        /// </summary>
        public void CopyFrom(Location obj)
        {
            // A null source leaves this object untouched and raises no change events.
            if (obj == null) return;

            ID = obj.ID;
            Type = obj.Type;
            Coord = obj.Coord;
            Level = obj.Level;
            Visibility = obj.Visibility;
            // Area and IsCompleted are assigned through their setters, so OnAreaChanged and
            // OnIsCompletedChanged fire on the target even when the values are equal.
            Area = obj.Area;
            s_Inventory = obj.s_Inventory;
            IsCompleted = obj.IsCompleted;

        }

        // Clone
        public Location(Location obj)
        {
            // With a null source the constructor returns at once. The field initializer has
            // already given an empty inventory, but InitCreate does not run. This constructor
            // never raises OnObjectCreated, not even for a non-null source.
            if (obj == null) return;

            // The clone gets a fresh id from Uin.NewUIN. CopyFrom, by contrast, copies the
            // source's ID.
            ID = Uin.NewUIN;
            if (obj.Type != null)
            {
                // A Type registered in ClassCreator.StaticObjects under its Static_ObjectID is
                // shared by source and clone. Any other Type is copied through the clLocationType
                // copy constructor, so changes to the clone's Type do not reach the source.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                    Type = obj.Type;
                else Type = new clLocationType(obj.Type);
            }
            else
                Type = null;
            // Coord, Level and Visibility are assigned directly from the source.
            Coord = obj.Coord;
            Level = obj.Level;
            Visibility = obj.Visibility;
            if (obj.Area != null)
            {
                // The same rule as Type applies: a registered static Area is shared, and any other
                // Area is copied with new Area(obj.Area).
                if (ClassCreator.StaticObjects.ContainsKey(obj.Area.Static_ObjectID))
                    Area = obj.Area;
                else Area = new Area(obj.Area);
            }
            else
                Area = null;
            // A null inventory in the source gives a null inventory in the clone, which overrides
            // the empty one from the field initializer.
            if (obj.s_Inventory != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID))
                    s_Inventory = obj.s_Inventory;
                else s_Inventory = new Inventory(obj.s_Inventory);
            }
            else
                s_Inventory = null;
            // Name_TagID is copied here, although CopyFrom leaves it out. A clone therefore keeps
            // the source's name, while a CopyFrom target keeps its own.
            Name_TagID = obj.Name_TagID;
            IsCompleted = obj.IsCompleted;

            // Needed because the clone may hold a new inventory whose owner must be this copy.
            InitCreate();
        }
        #endregion Constructor

        /// <summary>
        /// Throws when Type or Area is null, because both are dereferenced without a check.
        /// </summary>
        public override void Clear()
        {
            // Clear mutates the referenced objects themselves. Any other location that shares this
            // Type, Area or inventory, through CopyFrom or a static instance, sees them cleared
            // too.
            Type.Clear();
            Coord.Clear();
            Level = 0;
            // Hidden is also the starting value that the Load, LoadMod and Deserialize parsers
            // give Visibility before they parse.
            Visibility = eVisibility.Hidden;
            Area.Clear();
            s_Inventory.Clear();
            IsCompleted = false;
            // base.Clear runs last, after every field of this class has been reset.
            base.Clear();
        }

        #region IClonable
        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor, so they share
        /// its rules on static references, fresh IDs and null sources.
        /// </summary>
        public Location Clone()
        {
            return new Location(this);
        }
        #region Implicit IClonable

        public object CloneObject()
        {
            return new Location(this);
        }
        public BaseObject CloneParent()
        {
            return new Location(this);
        }

        #endregion IClonable implicit
        #endregion IClonable
        #region Pack unpack

        public override List<Dictionary<string, object>> PackObject()
        {
            // Entries are added in the order Pack first visits objects. When this location is not
            // static, it is added first and sits at index 0, which is where UnPackObject looks for
            // the root.
            var packList = new List<Dictionary<string, object>>();
            // The current tick count serves as the pack pass id. An object whose Pack_ID equals it
            // has already been packed in this pass.
            var packID = DateTime.Now.Ticks;
            // The reference string that Pack returns is dropped here. Only the filled list is
            // handed back. If this location is a registered static object, Pack adds nothing, the
            // list stays empty and UnPackObject on it returns null.
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form "TypeName#n". Static objects are written as
        /// "#staticId", and anything already packed in this pass is written as its earlier slot
        /// number. Pack_ID and Pack_Num are set before the fields are packed, so a cycle that
        /// returns to this object gets a reference instead of recursing forever.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {

            // GetType() gives the runtime class name, so a derived class writes its own name in
            // the reference.
            string baseName = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return baseName + "#" + Static_ObjectID;
            // A matching Pack_ID means this object was already added during this pass. Its earlier
            // slot number is returned instead of adding a duplicate.
            if (Pack_ID == packID)
                return baseName + "#" + Pack_Num;

            var obj = new Dictionary<string, object>();
            // AddItem returns the new entry's index. On an empty list it returns 0, so a root
            // location's reference reads "Location#0".
            int id = packList.AddItem(obj);
            Pack_ID = packID;
            Pack_Num = id;

            // The slot number is also stored inside the entry, and UnPack restores it into
            // Pack_Num.
            obj["Pack_Num"] = id;
            // Fields that hold default values are omitted: ID 0, Level 0, Visibility 0 and
            // IsCompleted false. UnPack then leaves them as a new Location has them. ID is stored
            // as a string and parsed back with Convert.ToInt64.
            if (ID != 0) { obj["ID"] = ID.ToString(); }
            if (Type != null) { obj["Type"] = Type.Pack(packList, packID); }
            // Coord has no null check and is always packed. Its result is stored as whatever its
            // Pack returns.
            obj["Coord"] = Coord.Pack(packList, packID);
            if (Level != 0) { obj["Level"] = Level; }
            // The enum is stored boxed. UnPack turns it into a string and parses it with
            // Enum.TryParse, which accepts a member name or a numeric string.
            if (Visibility != 0) { obj["Visibility"] = Visibility; }
            if (Area != null) { obj["Area"] = Area.Pack(packList, packID); }
            if (s_Inventory != null) { obj["s_Inventory"] = s_Inventory.Pack(packList, packID); }
            // This checks the resolved Name, but it stores the raw tag id.
            if (Name != null) { obj["Name"] = Name_TagID.ToString(); }
            if (IsCompleted != false) { obj["IsCompleted"] = IsCompleted; }
            return baseName + "#" + id;
        }

        /// <summary>
        /// A fresh objList is created for each call, so objects that were resolved in one unpack
        /// are never reused by another.
        /// </summary>
        static public Location UnPackObject(List<Dictionary<string, object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                var objList = new Dictionary<int, object>();
                return (Location)Location.UnPack(packList, 0, objList);
            }
            return null;
        }

        static public object UnPack(List<Dictionary<string, object>> packList, long id,
            Dictionary<int, object> objList)
        {
            // An id with any of its high 32 bits set is treated as a static object id rather than
            // a list index. An unknown static id gives null.
            if ((id >> 32) != 0)
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else
                    return null;
            // Once the high bits are known to be clear, the id is a list index. For example,
            // "Location#3" resolves to entry 3.
            int num = (int)id;
            object obj;
            // An index that was already unpacked, including this very location if a field refers
            // back to it, returns the existing object rather than a second copy.
            if (objList.TryGetValue(num, out obj))
                return obj;

            // An index past the end of the list gives null rather than an exception.
            if (num >= packList.Count) return null;
            var fields = packList[num];
            // new Location() runs the normal constructor, so OnObjectCreated fires and InitCreate
            // runs before any packed field is applied.
            var res = new Location();
            // The new object is recorded before its fields are unpacked, so references back to it
            // resolve to this instance.
            objList[num] = res;
            // Convert.ToInt32 and Convert.ToInt64 accept boxed numbers or numeric strings. They
            // cover both ID, which Pack stores as a string, and Pack_Num, which it stores as a
            // number.
            if (fields.TryGetValue("Pack_Num", out obj)) res.Pack_Num = Convert.ToInt32(obj);
            if (fields.TryGetValue("ID", out obj)) res.ID = Convert.ToInt64(obj);
            // ClassCreator.UnPack receives the stored reference value together with the same
            // packList and objList, so nested references share this pass's cache.
            if (fields.TryGetValue("Type", out obj)) res.Type = (clLocationType)ClassCreator.UnPack(obj, packList, objList);
            if (fields.TryGetValue("Coord", out obj)) res.Coord = (HexCoord)ClassCreator.UnPack(obj, packList, objList);
            if (fields.TryGetValue("Level", out obj)) res.Level = Convert.ToInt32(obj);
            if (fields.TryGetValue("Visibility", out obj))
            {
                // A missing or unparsable value falls back to Hidden.
                eVisibility x = eVisibility.Hidden;
                // Enum.TryParse overwrites x even when it fails and sets it to the enum's zero
                // value, so the Hidden default survives only when parsing is not attempted.
                if (fields.TryGetValue("Visibility", out obj))
                    Enum.TryParse<eVisibility>(Convert.ToString(obj), out x);
                res.Visibility = x;
            }
            if (fields.TryGetValue("Area", out obj)) res.Area = (Area)ClassCreator.UnPack(obj, packList, objList);
            if (fields.TryGetValue("s_Inventory", out obj)) res.s_Inventory = (Inventory)ClassCreator.UnPack(obj, packList, objList);
            if (fields.TryGetValue("Name", out obj)) res.Name_TagID = Convert.ToInt64(obj);
            if (fields.TryGetValue("IsCompleted", out obj)) res.IsCompleted = Convert.ToBoolean(obj);
            // OnAfterDeserialize runs once, after every packed field has been applied.
            res.OnAfterDeserialize();
            return res;
        }

        #endregion Pack unpack

        #region SerializeToBin

        public override void SerializeToBinFile(string fileName)
        {
            // The whole object is serialized in memory first and then written in one call. An
            // existing file is replaced.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            // The bytes go through Utils.CompressData, so only the Zip readers such as
            // DeserializeFromBinFileZip can read the file back.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public override byte[] SerializeBin()
        {
            // ToArray is taken inside the using block, before the writer is disposed.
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
        /// The field order here must match DeserializeBin exactly, because no field tags are
        /// written. The class name comes first, but DeserializeBin does not read it back, so
        /// callers must skip it beforehand.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The class name written here is skipped with ReadString by DeserializeBin(byte[]) and
            // DeserializeObject(byte[]) before the fields are read.
            bw.Write("Location");
            bw.Write(ID);
            // Type's reference takes one of three forms: -1 for null, -2 followed by its static
            // id, or its HashID. This writer checks only that Static_ObjectID is nonzero, but
            // DeserializeBin also requires the id to be registered and loads null otherwise. For
            // example, a Type with static id 5 that is absent from StaticObjects comes back null.
            if (Type == null)
                bw.Write((int)-1);
            else if (Type.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                // A non-static reference writes Type.HashID, and the body follows only the first
                // time that id is seen in this writer.
                var id = Type.HashID;
                bw.Write(id);
                // The writer remembers every HashID it has saved. A second reference to the same
                // object writes only the id, and the reader resolves it through GetReadObject.
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    // The nested SerializeBin writes its own class name first. DeserializeBin
                    // reads that name back to pick the class through ClassCreator.Create.
                    Type.SerializeBin(bw);
                }
            }
            // Coord has no reference marker and is written inline every time.
            Coord.SerializeBin(bw);
            bw.Write(Level);
            // Visibility is written as a 32-bit integer, and DeserializeBin casts it back.
            bw.Write((int)Visibility);
            if (Area == null)
                bw.Write((int)-1);
            else if (Area.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(Area.Static_ObjectID);
            }
            else
            {
                var id = Area.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    Area.SerializeBin(bw);
                }
            }
            // The inventory uses the same three-way reference encoding as Type and Area, so a null
            // inventory is written as -1 and loads back as null.
            if (s_Inventory == null)
                bw.Write((int)-1);
            else if (s_Inventory.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(s_Inventory.Static_ObjectID);
            }
            else
            {
                var id = s_Inventory.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    s_Inventory.SerializeBin(bw);
                }
            }
            // Name_TagID and IsCompleted come last, in the same order in which DeserializeBin
            // reads them.
            bw.Write(Name_TagID);
            bw.Write(IsCompleted);
        }

        #endregion SerializeBin

        #region SerializeToBinLocationVersionSafe

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // The file holds the tagged layout. It must be read with
            // DeserializeFromBinFileVersionSafe, not with the positional readers.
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
        /// Version-safe layout: the class name, then a field count of 9, then each field as a
        /// numeric hash key, a name hash key, a placeholder for the next-field position, and the
        /// value. The count must match the number of blocks that follow.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Location");
            bw.Write((int)9);
            // Each block starts with the numeric key and then the name key.
            // DeserializeFieldVersionSafe reads them in that order as hashId and hashName.
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // The placeholder is written first, then overwritten with the position just after the
            // value. A reader can then jump over a field it does not recognise.
            var pos = bw.Position;
            bw.Write(pos);
            bw.Write(ID);
            // pos9 is the offset just past the value. Suppose the placeholder is written at offset
            // 100 as 4 bytes and ID then takes 8 bytes. The value ends at 112, so the writer seeks
            // back to 100, writes 112 there, and returns to 112.
            var pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            // These offsets are absolute within the writer. A reader's jump to a stored end
            // position lands correctly only when the buffer is read from the same starting point.
            bw.Position = pos9;
            bw.Write(Utils.GetHash(6277298425549916490, 7602695188719878047));
            bw.Write(Utils.GetHash("Type", "clLocationType"));
            pos = bw.Position;
            bw.Write(pos);
            // This writes the same reference encoding as SerializeBin, but a nested body uses
            // SerializeBinVersionSafe, so each nested object carries its own class name and field
            // count.
            if (Type == null)
                bw.Write((int)-1);
            else if (Type.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                var id = Type.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    Type.SerializeBinVersionSafe(bw);
                }
            }
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            bw.Position = pos9;
            bw.Write(Utils.GetHash(3120476793308239359, 3394243165619188936));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            pos = bw.Position;
            bw.Write(pos);
            // Coord writes its own tagged layout inline, with no reference marker, inside this
            // block.
            Coord.SerializeBinVersionSafe(bw);
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            bw.Position = pos9;
            bw.Write(Utils.GetHash(1089151617942783956, 1));
            bw.Write(Utils.GetHash("Level", "int"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(Level);
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            bw.Position = pos9;
            bw.Write(Utils.GetHash(7718453645108727883, 4882531350087627612));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            pos = bw.Position;
            bw.Write(pos);
            // Visibility is written as its integer value, which the matching ReadField delegate
            // casts back.
            bw.Write((int)Visibility);
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            bw.Position = pos9;
            bw.Write(Utils.GetHash(4857024335821216909, 6009944713301132909));
            bw.Write(Utils.GetHash("Area", "Area"));
            pos = bw.Position;
            bw.Write(pos);
            if (Area == null)
                bw.Write((int)-1);
            else if (Area.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(Area.Static_ObjectID);
            }
            else
            {
                var id = Area.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    Area.SerializeBinVersionSafe(bw);
                }
            }
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            bw.Position = pos9;
            bw.Write(Utils.GetHash(3436922002773298620, 2818045275950947232));
            bw.Write(Utils.GetHash("s_Inventory", "Inventory"));
            pos = bw.Position;
            bw.Write(pos);
            // A null inventory writes only -1 inside its block, so the end position comes directly
            // after those 4 bytes.
            if (s_Inventory == null)
                bw.Write((int)-1);
            else if (s_Inventory.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(s_Inventory.Static_ObjectID);
            }
            else
            {
                var id = s_Inventory.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    s_Inventory.SerializeBinVersionSafe(bw);
                }
            }
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            bw.Position = pos9;
            bw.Write(Utils.GetHash(280770624639825552, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            pos = bw.Position;
            bw.Write(pos);
            // The raw tag id is written, not the resolved Name text.
            bw.Write(Name_TagID);
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            bw.Position = pos9;
            bw.Write(Utils.GetHash(7317764716401925589, 3));
            bw.Write(Utils.GetHash("IsCompleted", "bool"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(IsCompleted);
            pos9 = bw.Position;
            bw.Position = pos;
            bw.Write(pos9);
            // The writer is left positioned at the end of the last block, so a caller can keep
            // writing after this object.
            bw.Position = pos9;
        }

        #endregion SerializeToBinLocationVersionSafe

        #region DeserializeFromBin

        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored: nothing is read and no error is raised.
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
            using (GBufferReader br = new GBufferReader(data,0))
            {
                // This skips the leading class name that SerializeBin wrote, because
                // DeserializeBin(GBufferReader) starts at ID.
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
        /// Reads the plain layout written by SerializeBin, starting just after the class name.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
			// One id variable is reused for the three reference fields. Each field reads its own
			// marker into it.
			int id = 0;
			ID = br.ReadInt64();
			// The Type marker follows the encoding SerializeBin wrote: -1, -2 with a static id, an
			// id already read, or a new id followed by the class name and body.
			id = br.ReadInt32();
			if (id == -1)
			{
				Type = null;
			}
			else if (id == -2)
			{
				Int64 staticId = br.ReadInt64();
				if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
					{
						Type = (clLocationType)ClassCreator.StaticObjects[staticId];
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
				Type = ClassCreator.Create(br.ReadString()) as clLocationType;
				if (Type != null)
				{
					br.AddToReadObject(id, Type);
					// A nested body is read with the positional DeserializeBin, after its class
					// name was consumed by ClassCreator.Create's argument. The object is
					// registered first, so references back to it resolve to the same instance.
					Type.DeserializeBin(br);
				}
			}
			Coord = HexCoord.DeserializeObjectVersionSafe(br);
			Level = br.ReadInt32();
			// The integer is cast to eVisibility with no range check, the same as in the tagged
			// reader.
			Visibility = (eVisibility)br.ReadInt32();
			id = br.ReadInt32();
			if (id == -1)
			{
				Area = null;
			}
			else if (id == -2)
			{
				Int64 staticId = br.ReadInt64();
				if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
					{
						Area = (Area)ClassCreator.StaticObjects[staticId];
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
			// The inventory marker is read last among the references. A -1 marker leaves
			// s_Inventory null rather than empty.
			id = br.ReadInt32();
			if (id == -1)
			{
				s_Inventory = null;
			}
			else if (id == -2)
			{
				Int64 staticId = br.ReadInt64();
				if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
					{
						s_Inventory = (Inventory)ClassCreator.StaticObjects[staticId];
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
			Name_TagID = br.ReadInt64();
			IsCompleted = br.ReadBool();
			// OnAfterDeserialize runs once, after the last field.
			OnAfterDeserialize();

		}

        public static Location DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data,0))
            {
                // The class name is skipped here. The GBufferReader overload below expects to
                // start at ID.
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static Location DeserializeObject(GBufferReader br)
        {
            // The normal constructor runs first, so OnObjectCreated and InitCreate happen before
            // any stored field is applied.
            var obj = new Location();
            obj.DeserializeBin(br);
            return obj;
        }

        #endregion DeserializeFromBin

        #region DeserializeFromBinVersionSafe

        /// <summary>
        /// Returns false and logs the message on the first exception. Fields read before the
        /// failure stay applied.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool toReturn = true;
            try
            {
                // The first value read is the field count, not the class name, so callers must
                // already have skipped the name. The writer's count of 9 reads nine blocks. A
                // count of 0 reads nothing and leaves every field as it was.
                var cnt = br.ReadInt32();
                for (int i = 0; i < cnt; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                toReturn = false;
                Error.AddError(e.Message);
            }
            return toReturn;
        }

        /// <summary>
        /// The lookup tries the numeric hash first and falls back to the name hash. An unknown
        /// field is skipped by jumping to its stored end position.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The three header parts are read in the order the writer wrote them: numeric key,
            // name key, then the end position of the value.
            string hashId = br.ReadString();
            string hashName = br.ReadString();
            int nextFieldPosition = br.ReadInt32();
            // A numeric key match reads the value right away. The name key is consulted only when
            // the numeric key is unknown.
            if (ReadField.ContainsKey(hashId))
                ReadField[hashId](br, this);
            else
            {
                // This error is logged whenever the numeric key is missing, even if the name-key
                // lookup that follows succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID Location." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Location." + hashName + " not found. Goto next field.");
                    // The jump uses the absolute end position stored in the block's header, which
                    // skips the unknown value unread.
                    br.Position = nextFieldPosition;
                }
            }
            // Runs after every field, not only once at the end.
            OnAfterDeserialize();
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
            using (GBufferReader br = new GBufferReader(data,0))
            {
                // The class name is skipped, so the GBufferReader overload starts at the field
                // count.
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

        public static Location DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data,0))
            {
                // The class name is skipped before the object is built and read.
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static Location DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new Location();
            // The success flag is dropped. When a field fails, the caller still gets the Location
            // with the fields that were read before the failure.
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion DeserializeFromBinVersionSafe

        #region CalcMaxSize
        /// <summary>
        /// Adds one for each value that Save will write, plus one for each reference. Objects are
        /// tracked by hash code so a shared nested object is only counted in full once.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // The class header and its end marker each count one, matching the 'O' and 'E' items
            // that Save writes.
            pc.MaxValue++; // for ClassID
            if (ID != 0) pc.IncMax(1);
            if (Type != null)
            {
                // This tests clLocationType_ObjectID, the same test Save uses, so the counts
                // follow Save's branches. A static Type counts as one reference item.
                if (Type.clLocationType_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Type.GetHashCode()))
                {       
                    // The hash is added before recursing, so a cycle back to Type counts as a
                    // single reference. Take a location with a nonzero ID, Level 3, Visibility 0,
                    // null Type and Area, a static inventory, Name_TagID 0 and IsCompleted false.
                    // It counts 1 + 1 + Coord's count + 1 + 1 + 1, which is 5 plus Coord's count.
                    pc.ObjSet.Add(Type.GetHashCode()); Type.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }
            // Coord is always counted because Save always writes it.
            Coord.CalcMaxSize(pc);
            if (Level != 0) pc.IncMax(1);
            if (Visibility != 0) pc.IncMax(1);
            if (Area != null)
            {
                if (Area.Area_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Area.GetHashCode()))
                {       
                    pc.ObjSet.Add(Area.GetHashCode()); Area.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }
            if (s_Inventory != null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(s_Inventory.GetHashCode()))
                {       
                    pc.ObjSet.Add(s_Inventory.GetHashCode()); s_Inventory.CalcMaxSize(pc); }
                else pc.IncMax(1);
            }
            if (Name_TagID != 0) pc.IncMax(1);
            if (IsCompleted != false) pc.IncMax(1);
            pc.MaxValue++; // for ClassEnd
        }
        #endregion CalcMaxSize

        #region Save Load

        #region SaveToFile LoadFromFile
        /// <summary>
        /// The size is computed only when a progress tracker is supplied, so the tracker gets its
        /// maximum before writing starts.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Without a tracker, no size is computed. The saver is then built with a null tracker.
            if (prg != null)
                CalcMaxSize(prg);
            byte[] bb = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root is written with the class id as its objID, so it takes the fully
                // described 'O' form. Its hash is GetHashCode taken as an unsigned value and
                // written as a decimal string.
                Save(fs, "Location", "531D3F3F7008D841", ((uint)GetHashCode()).ToString(), "");
                bb = fs.ToArray();
            }
            // The bytes are gathered in memory and then written to the file in one call, replacing
            // any existing file.
            File.WriteAllBytes(fileName, bb);

        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            // SaveStr hands the file name to the saver itself, so it writes the file rather than
            // returning bytes.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Location", "531D3F3F7008D841", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// A non-empty objID marks a nested field object, while an empty one marks the root. Fields
        /// that hold default values are omitted, and an 'E' item closes the object.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") // when object
        {
            // The header 'O' item carries the name, hash and key. The matching 'E' item at the end
            // repeats objName and objID.
            if (objID != "") //object in list
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "531D3F3F7008D841", FieldID = objID,   KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });// root object

            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (Type != null)
            {
                // A static Type is saved as a 'P' item with StaticID. A Type whose hash was
                // already saved is saved as a bare 'P' item with Hash. Any other Type gets a full
                // nested block. Load resolves these in the same order.
                if (Type.clLocationType_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Type", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A", StaticID = Type.clLocationType_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Type.GetHashCode()))
                {
                    // The hash is recorded before the nested Save, so a reference back to this
                    // Type inside it is written as a bare 'P' item with Hash.
                    fs.ObjSet.Add(Type.GetHashCode()); Type.Save(fs, "Type", "571D71A8D405894A", ((uint)Type.GetHashCode()).ToString()  );
                }
                else   fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "571D71A8D405894A"});
            }
            // Coord has no null check and no default check. It is always saved under its field id,
            // and Load checks its ClassID.
            Coord.Save(fs, "Coord", "2B4E291C4AFCD5FF", ((uint)Coord.GetHashCode()).ToString());
            if (Level != 0)
                fs.Write(new FSItem('P') { Name = "Level", FieldType = "Int", FieldID = "0F1D71A03E0587D4", Value = Level.ToString() });
            if (Visibility != 0)
                fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "6B1D74B23406504B", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
            if (Area != null)
            {
                if (Area.Area_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Area", ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "43679DE65A0D1C8D", StaticID = Area.Area_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Area.GetHashCode()))
                {
                    fs.ObjSet.Add(Area.GetHashCode()); Area.Save(fs, "Area", "43679DE65A0D1C8D", ((uint)Area.GetHashCode()).ToString()  );
                }
                else   fs.Write(new FSItem('P') { Name = "Area", Hash = ((uint)Area.GetHashCode()).ToString(), ClassID = "53679CDFEC0D066D", FieldType = "Class", FieldID = "43679DE65A0D1C8D"});
            }
            if (s_Inventory != null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "s_Inventory", ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2FB2665A1806CDBC", StaticID = s_Inventory.Inventory_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(s_Inventory.GetHashCode()))
                {
                    fs.ObjSet.Add(s_Inventory.GetHashCode()); s_Inventory.Save(fs, "s_Inventory", "2FB2665A1806CDBC", ((uint)s_Inventory.GetHashCode()).ToString()  );
                }
                else   fs.Write(new FSItem('P') { Name = "s_Inventory", Hash = ((uint)s_Inventory.GetHashCode()).ToString(), ClassID = "271BB53F72061BA0", FieldType = "Class", FieldID = "2FB2665A1806CDBC"});
            }
            // The raw tag id is saved, and Load reads it back into Name_TagID with AsLong.
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "03E57F6541057690", Value = Name_TagID.ToString() });
            if (IsCompleted != false)
                fs.Write(new FSItem('P') { Name = "IsCompleted", FieldType = "Bool", FieldID = "658DEC3D07061DD5", Value = IsCompleted.ToString() });

            // This end item closes the object. The Load loop of the object that was just written
            // returns when it reaches this item.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file is ignored and nothing is loaded.
            if (File.Exists(fileName))
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                    Load(fs);
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                    Load(fs);
        }

        /// <summary>
        /// Reads items until the matching 'E'. A known field id of an unexpected type is skipped up
        /// to its own end marker. Unknown field ids are ignored one item at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            // Items are read one at a time until the stream ends or an end item closes this
            // object.
            while (!sr.EndFile)
            {
                var fsi = sr.Read();
                // Any 'E' item ends this object's load, including the one that closes this object
                // itself.
                if (fsi.Mode == 'E')
                    return;
                // A field id not listed below falls through the switch, and the loop reads the
                // next item, so unknown fields cost one item each.
                switch (fsi.FieldID)
                {
                    case "31826FA7165422C5":
                        {
                            var fld = fsi;
                            // ID is applied only when the item says "Long". Any other type falls
                            // to the skip loop below.
                            if (fld.FieldType == "Long")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "31826FA7165422C5") continue;
                                ID = fld.AsLong();
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "31826FA7165422C5") continue;
                            // The skip reads items up to an 'E' carrying this same field id, which
                            // is how a nested block written under this id ends.
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "31826FA7165422C5") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "571D71A8D405894A":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Class" && fld.ClassID == "698232FE4B383F9F")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "571D71A8D405894A") continue;
                                Int64 si1 = 0;
                                uint h1 = 0;
                                clLocationType value = null;
                                // The lookup order is static id first, then a hash that has
                                // already been read. A new object is read inline only if the item
                                // is not a bare 'P' reference. An unresolved reference sets Type
                                // to null.
                                if (!string.IsNullOrEmpty(fld.StaticID) && fld.StaticID != "0")
                                    Int64.TryParse(fld.StaticID, out si1);
                                if (si1 != 0 && ClassCreator.StaticObjects.ContainsKey(si1))
                                    value = (clLocationType)ClassCreator.StaticObjects[si1];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fld.Hash) && fld.Hash != "0")
                                        uint.TryParse(fld.Hash, out h1);
                                    if (h1 != 0 && sr.Exists(h1))
                                        value = (clLocationType)sr.Objects[h1];
                                    else if (fld.Mode != 'P')
                                    {
                                        // The new object is stored under its hash before its items
                                        // are read, so a later reference to that hash resolves to
                                        // this instance.
                                        value = new clLocationType();
                                        if (h1 != 0)
                                            sr.Objects[h1] = value;
                                        // The nested Load reads items until its own end item,
                                        // which leaves sr just past the Type block.
                                        value.Load(sr);
                                    }
                                }
                                // If the item is a bare 'P' reference whose hash is unknown, Type
                                // becomes null.
                                Type = value;
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "571D71A8D405894A") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "571D71A8D405894A") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "2B4E291C4AFCD5FF":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Class" && fld.ClassID == "2F1AC62CF80774C8")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "2B4E291C4AFCD5FF") continue;
                                // The HexCoord constructor reads its own items from sr. The
                                // ClassID check guards against a different type saved under this
                                // id.
                                Coord = new HexCoord(sr);
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "2B4E291C4AFCD5FF") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "2B4E291C4AFCD5FF") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "0F1D71A03E0587D4":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Int")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "0F1D71A03E0587D4") continue;
                                // AsInt converts the item's text to Level.
                                Level = fld.AsInt();
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "0F1D71A03E0587D4") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "0F1D71A03E0587D4") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "6B1D74B23406504B":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Enum" && fld.ClassID == "43C23C64E6AE735C")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "6B1D74B23406504B") continue;
                                // A value that is empty or cannot be parsed becomes Hidden.
                                eVisibility vVisibility = eVisibility.Hidden;
                                // Enum.TryParse sets the out value to the enum's zero value when
                                // it fails, so the Hidden start value survives only when Value is
                                // empty.
                                if (!string.IsNullOrEmpty(fld.Value))
                                    Enum.TryParse<eVisibility>(fld.Value, out vVisibility);
                                Visibility = vVisibility;
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "6B1D74B23406504B") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "6B1D74B23406504B") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "43679DE65A0D1C8D":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Class" && fld.ClassID == "53679CDFEC0D066D")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "43679DE65A0D1C8D") continue;
                                Int64 si1 = 0;
                                uint h1 = 0;
                                Area value = null;
                                if (!string.IsNullOrEmpty(fld.StaticID) && fld.StaticID != "0")
                                    Int64.TryParse(fld.StaticID, out si1);
                                if (si1 != 0 && ClassCreator.StaticObjects.ContainsKey(si1))
                                    value = (Area)ClassCreator.StaticObjects[si1];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fld.Hash) && fld.Hash != "0")
                                        uint.TryParse(fld.Hash, out h1);
                                    if (h1 != 0 && sr.Exists(h1))
                                        value = (Area)sr.Objects[h1];
                                    else if (fld.Mode != 'P')
                                    {
                                        value = new Area();
                                        if (h1 != 0)
                                            sr.Objects[h1] = value;
                                        value.Load(sr);
                                    }
                                }
                                // Area is assigned through its setter, so OnAreaChanged fires with
                                // the old Area and the loaded one.
                                this.Area = value;
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "43679DE65A0D1C8D") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "43679DE65A0D1C8D") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "2FB2665A1806CDBC":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Class" && fld.ClassID == "271BB53F72061BA0")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "2FB2665A1806CDBC") continue;
                                Int64 si1 = 0;
                                uint h1 = 0;
                                Inventory value = null;
                                if (!string.IsNullOrEmpty(fld.StaticID) && fld.StaticID != "0")
                                    Int64.TryParse(fld.StaticID, out si1);
                                if (si1 != 0 && ClassCreator.StaticObjects.ContainsKey(si1))
                                    value = (Inventory)ClassCreator.StaticObjects[si1];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fld.Hash) && fld.Hash != "0")
                                        uint.TryParse(fld.Hash, out h1);
                                    if (h1 != 0 && sr.Exists(h1))
                                        value = (Inventory)sr.Objects[h1];
                                    else if (fld.Mode != 'P')
                                    {
                                        // The inventory follows the same rules as Type: static id,
                                        // then a known hash, then an inline body cached under its
                                        // hash.
                                        value = new Inventory();
                                        if (h1 != 0)
                                            sr.Objects[h1] = value;
                                        value.Load(sr);
                                    }
                                }
                                s_Inventory = value;
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "2FB2665A1806CDBC") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "2FB2665A1806CDBC") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "03E57F6541057690":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Long")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "03E57F6541057690") continue;
                                // AsLong restores the raw tag id. The Name property resolves it to
                                // text on each read.
                                Name_TagID = fld.AsLong();
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "03E57F6541057690") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "03E57F6541057690") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                    case "658DEC3D07061DD5":
                        {
                            var fld = fsi;
                            if (fld.FieldType == "Bool")
                            {
                                if (fld.Mode == 'E' && fld.FieldID == "658DEC3D07061DD5") continue;
                                // IsCompleted is assigned through its setter, so
                                // OnIsCompletedChanged fires during loading.
                                IsCompleted = fld.AsBool();
                                continue;
                            }
                            if (fld.Mode == 'E' && fld.FieldID == "658DEC3D07061DD5") continue;
                            do
                            {
                                fld = sr.Read();
                                if (fld.Mode == 'E' && fld.FieldID == "658DEC3D07061DD5") break;
                            } while (!sr.EndFile);
                            continue;
                        }
                }// Field
            }// while
        }
        #endregion Save Load

        #region LoadMod
        public override void LoadMod(string data)
        {
            // The GStringReader is disposed when the using block ends, after the root has been
            // freed in finally.
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    // Only a non-empty "Location" root is applied, and the reader's root is freed
                    // even when loading throws.
                    var o = sr.RootObject.ReadObject("Location");
                    try
                    {
                        // An item that is missing or has no fields leaves the location unchanged.
                        if ((o != null) && (o.Fields != null) && (o.Fields.Count > 0))
                            LoadMod(o);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The root is freed whether LoadMod succeeds or throws.
                        sr.RootObject.Free();
                    }
                }
        }

        /// <summary>
        /// Applies only the keys that are present, so fields that are absent keep their current
        /// values. A nested object without a ValueID is loaded in place from its own item, and a null
        /// one stays null.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // A null item changes nothing.
            if (sr == null) return;
            long id = 0;
            ReadItem o = null;

            string data = "";
            if (sr.Exists("ID")) ID = (long)sr.ReadInt64("ID");
            if (sr.Exists("Type"))
            {
                o = sr.ReadObject("Type");
                // With ValueID, the reference switches to an object in
                // ClassCreator.AllStaticObjects, a different registry from the StaticObjects that
                // the binary readers use. Without ValueID, the current Type is patched in place,
                // which changes it for every holder. A null Type is left null.
                if (o != null)
                    if (o.Exists("ValueID"))
                    {
                        id = o.ReadInt64("ValueID");
                        // An unknown or zero ValueID leaves the current reference unchanged.
                        if ((id != 0) && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Type = (clLocationType)ClassCreator.AllStaticObjects[id];
                    }
                    else
                        if (Type != null) Type.LoadMod(o);
            }
            // Coord is patched in place from its own item rather than replaced.
            if (sr.Exists("Coord"))  { Coord.LoadMod(sr.ReadObject("Coord")); }
            if (sr.Exists("Level")) Level = sr.ReadInt32("Level");
            if (sr.Exists("Visibility"))
            {
                // Because TryParse fails to the enum's zero value, an unparsable name sets
                // Visibility to that value. An empty string gives Hidden.
                data = sr.ReadString("Visibility");
                eVisibility x = eVisibility.Hidden;
                if (!String.IsNullOrEmpty(data))
                    Enum.TryParse<eVisibility>(data, out x);
                Visibility = x;
            }
            if (sr.Exists("Area"))
            {
                o = sr.ReadObject("Area");
                if (o != null)
                    if (o.Exists("ValueID"))
                    {
                        id = o.ReadInt64("ValueID");
                        // A ValueID that is zero or not registered leaves Area as it was.
                        if ((id != 0) && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Area = (Area)ClassCreator.AllStaticObjects[id];
                    }
                    else
                        if (Area != null) Area.LoadMod(o);
            }
            if (sr.Exists("s_Inventory"))
            {
                o = sr.ReadObject("s_Inventory");
                if (o != null)
                    if (o.Exists("ValueID"))
                    {
                        id = o.ReadInt64("ValueID");
                        // Only a registered ValueID replaces the inventory. Without ValueID, a
                        // non-null inventory is patched in place.
                        if ((id != 0) && ClassCreator.AllStaticObjects.ContainsKey(id))
                            s_Inventory = (Inventory)ClassCreator.AllStaticObjects[id];
                    }
                    else
                        if (s_Inventory != null) s_Inventory.LoadMod(o);
            }
            // Name is read as the raw tag id, as in every other format.
            if (sr.Exists("Name")) Name_TagID = (long)sr.ReadInt64("Name");
            if (sr.Exists("IsCompleted")) IsCompleted = sr.ReadBoolean("IsCompleted");
        }

        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    var o = sr.RootObject.ReadObject("Location");
                    try
                    {
                        // An empty "Location" item is ignored, so InitMod changes nothing.
                        if ((o != null) && (o.Fields != null) && (o.Fields.Count > 0))
                            InitMod(o);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The root is freed after InitMod, even when an exception is rethrown.
                        sr.RootObject.Free();
                    }
                }
        }

        /// <summary>
        /// Resolves only ValueID references to static objects and leaves every other field alone.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long id = 0;
            ReadItem o = null;

            // Only items that carry a ValueID change Type. Nested content without one is ignored
            // here, unlike in LoadMod.
            if (sr.Exists("Type"))
            {
                o = sr.ReadObject("Type");
                if (o != null)
                    if (o.Exists("ValueID"))
                    {
                        id = o.ReadInt64("ValueID");
                        if ((id != 0) && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Type = (clLocationType)ClassCreator.AllStaticObjects[id];
                    }
            }
            if (sr.Exists("Area"))
            {
                o = sr.ReadObject("Area");
                if (o != null)
                    if (o.Exists("ValueID"))
                    {
                        id = o.ReadInt64("ValueID");
                        if ((id != 0) && ClassCreator.AllStaticObjects.ContainsKey(id))
                            Area = (Area)ClassCreator.AllStaticObjects[id];
                    }
            }
            if (sr.Exists("s_Inventory"))
            {
                o = sr.ReadObject("s_Inventory");
                if (o != null)
                    if (o.Exists("ValueID"))
                    {
                        id = o.ReadInt64("ValueID");
                        if ((id != 0) && ClassCreator.AllStaticObjects.ContainsKey(id))
                            s_Inventory = (Inventory)ClassCreator.AllStaticObjects[id];
                    }
            }
        }

        #endregion LoadMod

        #region Serialize-Deserialize
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to "Location", which is also the default tag that
            // Deserialize reads.
            if (tag_name == "") tag_name = "Location";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "Location";
            if (sw == null) sw = new GStringWriter();

            // Every field below is written between this opening tag and WriteEndObject.
            sw.WriteObject(tag_name);

            // The fixed ClassID is checked by Deserialize(string) before it reads any fields.
            sw.WriteField("ClassID", 5989012621167745089);

            // Unlike Pack and Save, this writes ID, Level, Name and IsCompleted even when they
            // hold default values.
            sw.WriteField("ID", (long)ID);
            if (Type != null)
            {
                // A static Type is written only as "Type.ObjectID", so Deserialize resolves it
                // through ClassCreator.StaticObjects and never reads a body.
                if (Type.clLocationType_ObjectID != 0)
                    sw.WriteField("Type.ObjectID", Type.clLocationType_ObjectID);
                else
                {
                    // The hash is always written, but the body only the first time that hash
                    // appears in this writer.
                    sw.WriteField("Type.Hash", Type.GetHashCode());
                    if (!sw.ObjSet.Contains(Type.GetHashCode()))
                    {
                        Type.Serialize(sw, "Type");
                        // The hash is recorded only after the nested body is written, and
                        // Deserialize caches the body under the hash in the same way.
                        sw.ObjSet.Add(Type.GetHashCode());
                    }
                }
            }
            // Coord is written as a nested object under the "Coord" tag, which Deserialize reads
            // with new HexCoord(..., false).
            Coord.Serialize(sw, "Coord");
            sw.WriteField("Level", Level);
            // Visibility is written by name and only when nonzero. When it is absent, Deserialize
            // reads an empty string and keeps Hidden.
            if (Visibility != 0) sw.WriteField("Visibility", Visibility.ToString());
            if (Area != null)
            {
                if (Area.Area_ObjectID != 0)
                    sw.WriteField("Area.ObjectID", Area.Area_ObjectID);
                else
                {
                    // The hash is written on every occurrence. A later occurrence of the same Area
                    // writes only "Area.Hash", which the reader resolves from its cache.
                    sw.WriteField("Area.Hash", Area.GetHashCode());
                    if (!sw.ObjSet.Contains(Area.GetHashCode()))
                    {
                        Area.Serialize(sw, "Area");
                        sw.ObjSet.Add(Area.GetHashCode());
                    }
                }
            }
            if (s_Inventory != null)
            {
                if (s_Inventory.Inventory_ObjectID != 0)
                    sw.WriteField("s_Inventory.ObjectID", s_Inventory.Inventory_ObjectID);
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
            // Name is written as the raw tag id.
            sw.WriteField("Name", (long)Name_TagID);
            sw.WriteField("IsCompleted", IsCompleted);

            sw.WriteEndObject(tag_name);

        }

        public static Location Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Location";
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    // The object is looked up by tag_name, so data written under a custom tag must
                    // be read with that same tag.
                    var o = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // A missing or empty item falls through to the null return below.
                        if ((o != null) && (o.Fields != null) && (o.Fields.Count > 0))
                        {
                            Location obj = new Location();
                            // When the ClassID does not match, an empty Location is still returned
                            // rather than null.
                            if (o.ReadInt64("ClassID")==5989012621167745089)
                                obj.Deserialize(o, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The root is freed on every path, including the early return with obj.
                        sr.RootObject.Free();
                    }
                }
            // Null comes back when there is no root or the tagged item is missing or empty.
            return null;
        }

        /// <summary>
        /// Resets the references first, so fields that are absent come back as null Type and Area,
        /// a new Coord, and an empty inventory. A null item still runs OnAfterDeserialize.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            Coord = new HexCoord();
            Area = null;
			s_Inventory = new Inventory();
			if (sr == null)
			{
				OnAfterDeserialize();
				return;
			}
			Int32 id = 0;
            Int64 staticId = 0;
            string data = "";

            // The non-short-circuit & means Exists is always called. The location is registered as
            // static only when isStatic is set, and only if its id is not already taken.
            if (sr.Exists("StaticObjectID") & isStatic)
            {
                // Location_ObjectID takes the stored id even when another object already holds it
                // in AllStaticObjects. Only the registration is skipped.
                Location_ObjectID = (Int64)sr.ReadInt64("StaticObjectID");
                if ((Location_ObjectID != 0) )
                    if( !ClassCreator.AllStaticObjects.ContainsKey(Location_ObjectID))
                ClassCreator.AllStaticObjects[Location_ObjectID] = this;
            }
            ID = (long)sr.ReadInt64("ID");
            if (sr.Exists("Type.ObjectID"))
            {
                // A static id is resolved through ClassCreator.StaticObjects, while InitMod and
                // LoadMod look in AllStaticObjects.
                staticId = sr.ReadInt64("Type.ObjectID");
                // A zero or unregistered static id leaves Type null.
                if (staticId!=0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Type = (clLocationType)ClassCreator.StaticObjects[staticId];
            }
			else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
			{
				// A hash that has already been read reuses that object. Otherwise the body is read
				// and cached under the hash, but only when the hash is non-zero.
				id = sr.ReadInt32("Type.Hash");
				// The hash cache lives on sr.StringReader, so it is shared by every item of one
				// read, matching the writer's ObjSet.
				if (id !=0 && sr.StringReader.Exists(id))
					Type = (clLocationType)sr.StringReader.Objects[id];
				else
				{
					Type = new clLocationType();
					ReadItem o = sr.ReadObject("Type");
					Type.Deserialize(o, isStatic);
			        // The new Type is cached only after its body has been read. A zero hash is
			        // never cached.
			        if (id !=0) sr.StringReader.Objects[id] = Type;
				}
			}
			// Without a "Coord" item, Coord keeps the fresh HexCoord assigned at the start.
			if (sr.Exists("Coord")) Coord = new HexCoord(sr.ReadObject("Coord"),false);
			// Level, ID, Name and IsCompleted are read unconditionally, whether or not the key
			// exists.
			Level = sr.ReadInt32("Level");
            eVisibility x = eVisibility.Hidden;
            // An absent key is expected to read as an empty string, which keeps Hidden. As
            // elsewhere, a failed parse gives the enum's zero value.
            data = sr.ReadString("Visibility");
            if (!String.IsNullOrEmpty(data))
                Enum.TryParse<eVisibility>(data, out x);
            Visibility = x;
            if (sr.Exists("Area.ObjectID"))
            {
                staticId = sr.ReadInt64("Area.ObjectID");
                if (staticId!=0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    Area = (Area)ClassCreator.StaticObjects[staticId];
            }
			else if (sr.Exists("Area") || sr.Exists("Area.Hash"))
			{
				id = sr.ReadInt32("Area.Hash");
				// A known Area hash reuses the cached instance, so locations that share an Area on
				// save share it on load.
				if (id !=0 && sr.StringReader.Exists(id))
					Area = (Area)sr.StringReader.Objects[id];
				else
				{
					Area = new Area();
					ReadItem o = sr.ReadObject("Area");
					Area.Deserialize(o, isStatic);
			        if (id !=0) sr.StringReader.Objects[id] = Area;
				}
			}
            if (sr.Exists("s_Inventory.ObjectID"))
            {
                staticId = sr.ReadInt64("s_Inventory.ObjectID");
                if (staticId!=0 && ClassCreator.StaticObjects.ContainsKey(staticId))
                    s_Inventory = (Inventory)ClassCreator.StaticObjects[staticId];
            }
			else if (sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))
			{
				id = sr.ReadInt32("s_Inventory.Hash");
				if (id !=0 && sr.StringReader.Exists(id))
					s_Inventory = (Inventory)sr.StringReader.Objects[id];
				else
				{
					// A new inventory replaces the reset one, and Inventory.Deserialize fills it
					// from the nested item.
					s_Inventory = new Inventory();
					ReadItem o = sr.ReadObject("s_Inventory");
					s_Inventory.Deserialize(o, isStatic);
			        if (id !=0) sr.StringReader.Objects[id] = s_Inventory;
				}
			}
			// Name_TagID takes the raw tag id. The Name property turns it into text later.
			Name_TagID = (long)sr.ReadInt64("Name");
            IsCompleted = sr.ReadBoolean("IsCompleted");
            // OnAfterDeserialize runs once, after every field, including the static-id and
            // hash-resolved references.
            OnAfterDeserialize();
        }
        #endregion Serialize-Deserialize
        #endregion Save Load
    }
}
