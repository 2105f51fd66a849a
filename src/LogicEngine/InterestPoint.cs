/*
 * Holds one point of interest, a Location placed at a HexCoord with a type, area, inventory,
 * level, visibility, name tag, id and completion flag, and moves it through several persistence
 * paths: dictionary packing, fixed-order binary, tagged binary that tolerates added or removed
 * fields, FSItem record files, GStringWriter text and ReadItem mod overlays. The writers treat
 * Type, Area and s_Inventory alike: a static object becomes its id, an object already written in
 * the same pass becomes a back-reference, and anything else is written in full once. Readers
 * record new objects in per-pass tables so repeated references come back as one instance. Each
 * writer and its reader must agree on field order and skip rules.
 */
namespace LogicEngine {
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    public class InterestPoint : Location, IPackable, IClonable {
        
        /// <summary>
        /// Invoked with each instance built by the parameterless constructor, before any field is
        /// filled. The copy constructor does not chain to that constructor, so objects made by
        /// Clone, CloneObject or CloneParent are not reported, while UnPack, DeserializeObject and
        /// DeserializeObjectVersionSafe are, and subscribers see an empty object in those cases.
        /// </summary>
        public static Action<InterestPoint> OnObjectCreated;
        
        /// <summary>
        /// Index of this object's dictionary in the pack list of the pass named by Pack_ID; Pack
        /// returns it as the back-reference suffix when the same object is reached again during
        /// that pass, and UnPack restores it from the "Pack_Num" key.
        /// </summary>
        public int Pack_Num;
        
        /// <summary>
        /// Pass id of the last Pack call that stored this object. When a later call passes the same
        /// id, Pack emits a back-reference instead of another dictionary, which keeps a shared or
        /// cyclic graph from being packed twice or recursing without end.
        /// </summary>
        public long Pack_ID;
        
        /// <summary>
        /// Static id reported through Static_ObjectID. Zero marks an ordinary instance; Deserialize
        /// sets it only when isStatic is true and the input has a StaticObjectID field.
        /// </summary>
        public long InterestPoint_ObjectID;
        
        /// <summary>
        /// Reader for one tagged field of the version-tolerant format: it consumes that field's
        /// payload from br and stores the result on obj, leaving br at the next field's first key.
        /// </summary>
        private delegate void DReadInterestPointField(GBufferReader br, InterestPoint obj);
        
        /// <summary>
        /// Maps field keys to readers. Each field is registered under two keys, one built from a
        /// pair of numbers and one from its name and type strings, matching the two keys
        /// SerializeBinVersionSafe writes before each payload. Filled once by the static
        /// constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, DReadInterestPointField> ReadField;
        
        /// <summary>
        /// True only when the point is not completed and Type is an InterestPointType whose
        /// Abilities list has at least one entry. A null Type, a Type of another class, an empty
        /// Abilities list or a completed point all give false.
        /// </summary>
        public bool IsInteractive() {
            if (( IsCompleted == false )) {
                InterestPointType interestPointType;
                if ((Type is InterestPointType )) {
                    interestPointType = ((InterestPointType)(Type));
                    return (interestPointType.Abilities.Count > 0);
                }
            }
            // Reached for a completed point, a Type that is not an InterestPointType, or a null
            // Type, since the is test fails on null.
            return false;
        }
        
        public override string EditorObjectName {
            get;
            set;
        }
        
        /// <summary>
        /// A non-zero value that is also a key in ClassCreator.StaticObjects makes Pack write only
        /// a reference string for this object; SerializeBin and SerializeBinVersionSafe test the
        /// same property on Type, Area and s_Inventory.
        /// </summary>
        public override long Static_ObjectID {
            get {
                return InterestPoint_ObjectID;
            }
        }
        
        /// <summary>
        /// Every reader registered here must consume exactly the bytes the matching block of
        /// SerializeBinVersionSafe writes, because DeserializeFieldVersionSafe reads the next
        /// field's keys immediately after a found reader returns and does not realign to the stored
        /// end offset.
        /// </summary>
        static InterestPoint() {
            ReadField = new Dictionary<string, DReadInterestPointField>();
            // Reference protocol shared by the Type, Area and s_Inventory readers: -1 means null;
            // -2 is followed by a static id that resolves only when non-zero and present in
            // ClassCreator.StaticObjects, otherwise null; any other value is an id local to this
            // reader. A local id seen before returns the earlier instance; a new one is followed
            // by a class name string from which ClassCreator.Create builds the object.
            ReadField[Utils.GetHash("Type", "clLocationType")] = ReadField[Utils.GetHash(6277298425549916490, 7602695188719878047)] = delegate (GBufferReader br, InterestPoint obj) {
                int num = 0;
                num = br.ReadInt32();
                if ((num == -1)) {
                    obj.Type = null;
                }
                else {
                    if ((num == -2)) {
                        long static_ObjID = br.ReadInt64();
                        if (((static_ObjID != 0) 
                                    && ClassCreator.StaticObjects.ContainsKey(static_ObjID))) {
                            obj.Type = ((clLocationType)(ClassCreator.StaticObjects[static_ObjID]));
                        }
                        else {
                            obj.Type = null;
                        }
                    }
                    else {
                        if (br.ContainReadObject(num)) {
                            obj.Type = ((clLocationType)(br.GetReadObject(num)));
                        }
                        else {
                            // If the created object is not a clLocationType, the as cast yields
                            // null, so Type stays null and the nested body is neither registered
                            // nor read.
                            obj.Type = (ClassCreator.Create(br.ReadString()) as clLocationType);
                            if ((obj.Type != null)) {
                                // Registering before DeserializeBinVersionSafe lets any reference
                                // back to this local id inside the object's own fields resolve to
                                // this same instance instead of starting a second copy.
                                br.AddToReadObject(num, obj.Type);
                                obj.Type.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                }
            };
            // Coord has no null marker in the stream; HexCoord reads its own version-safe block
            // and the result replaces the current Coord.
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(3120476793308239359, 3394243165619188936)] = delegate (GBufferReader br, InterestPoint obj) {
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            };
            ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(1089151617942783956, 1)] = delegate (GBufferReader br, InterestPoint obj) {
                obj.Level = br.ReadInt32();
            };
            // Visibility is stored as its integer value and cast back, so any int is accepted,
            // including one that names no member of eVisibility.
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(7718453645108727883, 4882531350087627612)] = delegate (GBufferReader br, InterestPoint obj) {
                obj.Visibility = ((eVisibility)(br.ReadInt32()));
            };
            // Same reference protocol as the Type reader, producing an Area; a non-Area object
            // from ClassCreator.Create leaves Area null.
            ReadField[Utils.GetHash("Area", "Area")] = ReadField[Utils.GetHash(4857024335821216909, 6009944713301132909)] = delegate (GBufferReader br, InterestPoint obj) {
                int num = 0;
                num = br.ReadInt32();
                if ((num == -1)) {
                    obj.Area = null;
                }
                else {
                    if ((num == -2)) {
                        long static_ObjID = br.ReadInt64();
                        if (((static_ObjID != 0) 
                                    && ClassCreator.StaticObjects.ContainsKey(static_ObjID))) {
                            obj.Area = ((Area)(ClassCreator.StaticObjects[static_ObjID]));
                        }
                        else {
                            obj.Area = null;
                        }
                    }
                    else {
                        if (br.ContainReadObject(num)) {
                            obj.Area = ((Area)(br.GetReadObject(num)));
                        }
                        else {
                            obj.Area = (ClassCreator.Create(br.ReadString()) as Area);
                            if ((obj.Area != null)) {
                                br.AddToReadObject(num, obj.Area);
                                obj.Area.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                }
            };
            // Same reference protocol as the Type reader, producing an Inventory for s_Inventory.
            ReadField[Utils.GetHash("s_Inventory", "Inventory")] = ReadField[Utils.GetHash(3436922002773298620, 2818045275950947232)] = delegate (GBufferReader br, InterestPoint obj) {
                int num = 0;
                num = br.ReadInt32();
                if ((num == -1)) {
                    obj.s_Inventory = null;
                }
                else {
                    if ((num == -2)) {
                        long static_ObjID = br.ReadInt64();
                        if (((static_ObjID != 0) 
                                    && ClassCreator.StaticObjects.ContainsKey(static_ObjID))) {
                            obj.s_Inventory = ((Inventory)(ClassCreator.StaticObjects[static_ObjID]));
                        }
                        else {
                            obj.s_Inventory = null;
                        }
                    }
                    else {
                        if (br.ContainReadObject(num)) {
                            obj.s_Inventory = ((Inventory)(br.GetReadObject(num)));
                        }
                        else {
                            obj.s_Inventory = (ClassCreator.Create(br.ReadString()) as Inventory);
                            if ((obj.s_Inventory != null)) {
                                br.AddToReadObject(num, obj.s_Inventory);
                                obj.s_Inventory.DeserializeBinVersionSafe(br);
                            }
                        }
                    }
                }
            };
            // The field keyed as Name carries the long Name_TagID, not text.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(280770624639825552, 8)] = delegate (GBufferReader br, InterestPoint obj) {
                obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("IsCompleted", "bool")] = ReadField[Utils.GetHash(7317764716401925589, 3)] = delegate (GBufferReader br, InterestPoint obj) {
                obj.IsCompleted = br.ReadBool();
            };
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = delegate (GBufferReader br, InterestPoint obj) {
                obj.ID = br.ReadInt64();
            };
        }
        
        /// <summary>
        /// Raises OnObjectCreated only when a subscriber exists; every field is still at its
        /// default value at that moment.
        /// </summary>
        public InterestPoint() {
            if ((OnObjectCreated != null)) {
                OnObjectCreated(this);
            }
        }

        /// <summary>
        /// Forwards false to the base whatever goInDeep is, so this override always asks for the
        /// shallow list; GetAbilityFieldList below does pass goInDeep through.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false) {
            base.GetFieldList(list, false);
        }
        
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }
        
        ~InterestPoint() {
        }
        
        /// <summary>
        /// Assigns the listed fields from obj, so Type, Area and s_Inventory become the same
        /// objects obj holds and ID is copied unchanged; a null obj leaves this object untouched.
        /// The copy constructor differs: it copies non-static references and issues a new ID.
        /// </summary>
        public void CopyFrom(InterestPoint obj) {
            if ((obj == null)) {
                return;
            }

            Type = obj.Type;
            Coord = obj.Coord;
            Level = obj.Level;
            Visibility = obj.Visibility;
            Area = obj.Area;
            s_Inventory = obj.s_Inventory;
            IsCompleted = obj.IsCompleted;
            ID = obj.ID;
        }
        
        /// <summary>
        /// Builds a copy without raising OnObjectCreated. A Type, Area or s_Inventory whose
        /// Static_ObjectID is a key in ClassCreator.StaticObjects is shared with obj; any other
        /// non-null one is copied through its own copy constructor. With a null obj every field
        /// stays at its default.
        /// </summary>
        public InterestPoint(InterestPoint obj) {
            if ((obj == null)) {
                return;
            }

            if ((obj.Type != null)) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)) {
                    Type = obj.Type;
                }
                else {
                    Type = new clLocationType(obj.Type);
                }
            }
            else {
                Type = null;
            }

            // Coord is assigned directly, with no copy constructor call.
            Coord = obj.Coord;
            Level = obj.Level;
            Visibility = obj.Visibility;
            if ((obj.Area != null)) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Area.Static_ObjectID)) {
                    Area = obj.Area;
                }
                else {
                    Area = new Area(obj.Area);
                }
            }
            else {
                Area = null;
            }

            if ((obj.s_Inventory != null)) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.s_Inventory.Static_ObjectID)) {
                    s_Inventory = obj.s_Inventory;
                }
                else {
                    s_Inventory = new Inventory(obj.s_Inventory);
                }
            }
            else {
                s_Inventory = null;
            }

            Name_TagID = obj.Name_TagID;
            IsCompleted = obj.IsCompleted;
            // The copy takes its ID from Uin.NewUIN rather than obj.ID, so a clone does not carry
            // the source's ID value.
            ID = Uin.NewUIN;
        }
        
        public override void Clear() {
            base.Clear();
        }
        
        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor, so each follows
        /// its sharing and new-ID rules.
        /// </summary>
        public InterestPoint Clone() {
            return new InterestPoint(this);
        }
        
        public object CloneObject() {
            return new InterestPoint(this);
        }
        
        public Location CloneParent() {
            return new InterestPoint(this);
        }
        
        /// <summary>
        /// Starts a pack pass and returns the filled list. Because this object is added first, its
        /// dictionary sits at index 0, where UnPackObject starts; if this object is itself a
        /// registered static object, Pack adds nothing and the list stays empty.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject() {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // Using the current tick count gives this pass an id that differs from ids left in
            // Pack_ID by earlier passes, as long as two passes do not start in the same tick; a
            // repeated id would make every object touched before look already packed.
            long nowID = DateTime.Now.Ticks;
            this.Pack(packList, nowID);
            return packList;
        }
        
        /// <summary>
        /// Returns a reference string, the runtime type name plus '#' plus a number, instead of the
        /// data. A registered static object gives its static id; an object already packed in this
        /// pass gives its earlier index; otherwise a new dictionary is appended. Example: a first
        /// visit appended at index 4 returns "InterestPoint#4", and a second visit in the same pass
        /// returns the same string without appending.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID) {
            System.Type type = this.GetType();
            string objectName = type.Name;
            if (((this.Static_ObjectID != 0) 
                        && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))) {
                return (objectName + ("#" + this.Static_ObjectID));
            }
            
            if ((this.Pack_ID == packID)) {
                return (objectName + ("#" + this.Pack_Num));
            }
            
            // The dictionary is appended and Pack_ID and Pack_Num set before any child is packed,
            // so a child that refers back to this object during the recursion gets the
            // back-reference instead of recursing forever.
            Dictionary<string, object> packDict = new Dictionary<string, object>();
            int fieldOfObjectNum = Global.AddItem(packList, packDict);
            this.Pack_ID = packID;
            this.Pack_Num = fieldOfObjectNum;
            packDict["Pack_Num"] = fieldOfObjectNum;
            if ((this.Type != null)) {
                packDict["Type"] = this.Type.Pack(packList, packID);
            }
            
            // Coord is packed unconditionally; Level, Visibility, IsCompleted and ID are stored
            // only when they differ from zero or false, and UnPack leaves a missing key at the new
            // object's default.
            packDict["Coord"] = this.Coord.Pack(packList, packID);
            if ((this.Level != 0)) {
                packDict["Level"] = this.Level;
            }
            
            if ((this.Visibility != 0)) {
                packDict["Visibility"] = this.Visibility;
            }
            
            if ((this.Area != null)) {
                packDict["Area"] = this.Area.Pack(packList, packID);
            }
            
            if ((this.s_Inventory != null)) {
                packDict["s_Inventory"] = this.s_Inventory.Pack(packList, packID);
            }
            
            // The test is on Name while the stored value is Name_TagID as a string, so when Name
            // is null the key is left out even if Name_TagID is non-zero.
            if ((this.Name != null)) {
                packDict["Name"] = this.Name_TagID.ToString();
            }
            
            if ((this.IsCompleted != false)) {
                packDict["IsCompleted"] = this.IsCompleted;
            }
            
            // ID is stored as a string; UnPack turns it back into a long with Convert.ToInt64.
            if ((this.ID != 0)) {
                packDict["ID"] = this.ID.ToString();
            }
            
            return (objectName + ("#" + fieldOfObjectNum));
        }
        
        /// <summary>
        /// Rebuilds the graph starting at index 0 with a fresh object table shared by all nested
        /// UnPack calls. A null list, an empty list or a null first entry returns null.
        /// </summary>
        public static InterestPoint UnPackObject(List<Dictionary<string, object>> packList) {
            if (((packList != null) 
                        && ((packList.Count > 0) 
                        && (packList[0] != null)))) {
                Dictionary<int, object> readObjectList = new Dictionary<int, object>();
                return ((InterestPoint)(UnPack(packList, 0, readObjectList)));
            }
            
            return null;
        }
        
        /// <summary>
        /// Resolves id in one of two ways. If any of the upper 32 bits are set, id is a static id
        /// looked up in ClassCreator.StaticObjects, and an unknown one returns null. Otherwise the
        /// low bits index packList: an index already in objList returns that instance, an index
        /// past the end returns null, and any other index is built from its dictionary. Example: id
        /// 3 reads packList[3]; id 4294967299 has an upper bit set and is treated as static.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
            int int_id;
            if (((id >> 32) != 0)) {
                if (ClassCreator.StaticObjects.ContainsKey(id)) {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else {
                    // The cast drops only the upper 32 bits, which are zero on this branch, so the
                    // index equals id.
                    int_id = (int)(id);
                    object tempObj;
                    if (objList.TryGetValue(int_id, out tempObj))
                    {
                        return tempObj;
                    }
                    else if (int_id < packList.Count)
                    {
                            Dictionary<string, object> packDict = packList[int_id];
                            // Created through the parameterless constructor, so OnObjectCreated
                            // fires here with an empty object.
                            InterestPoint obj = new InterestPoint();
                            // Stored before any field is read so that a reference back to this
                            // index from a nested object returns this instance instead of building
                            // another one.
                            objList[int_id] = obj;
                            
                            if (packDict.TryGetValue("Pack_Num", out tempObj)) {
                                obj.Pack_Num = Convert.ToInt32(tempObj);
                            }

                            if (packDict.TryGetValue("Type", out tempObj)) {
                                // ClassCreator.UnPack receives the stored reference value together
                                // with the same packList and objList, so nested objects join this
                                // pass's object table.
                                obj.Type = ((clLocationType)(ClassCreator.UnPack(tempObj, packList, objList)));
                            }

                            if (packDict.TryGetValue("Coord", out tempObj)) {
                                obj.Coord = ((HexCoord)(ClassCreator.UnPack(tempObj, packList, objList)));
                            }

                            if (packDict.TryGetValue("Level", out tempObj)) {
                                obj.Level = Convert.ToInt32(tempObj);
                            }

                            // Pack stores the enum value itself, so Convert.ToString yields its
                            // member name for TryParse. TryParse always writes its out argument,
                            // so text that does not parse gives the enum's zero value rather than
                            // the Hidden assigned just before.
                            if (packDict.TryGetValue("Visibility", out tempObj)) {
                                eVisibility tempParsedObj = eVisibility.Hidden;
                                if (packDict.TryGetValue("Visibility", out tempObj))
                                {
                                    Enum.TryParse<eVisibility>(Convert.ToString(tempObj), out tempParsedObj);
                                }

                                obj.Visibility = tempParsedObj;
                            }

                            if (packDict.TryGetValue("Area", out tempObj)) {
                                obj.Area = ((Area)(ClassCreator.UnPack(tempObj, packList, objList)));
                            }

                            if (packDict.TryGetValue("s_Inventory", out tempObj)) {
                                obj.s_Inventory = ((Inventory)(ClassCreator.UnPack(tempObj, packList, objList)));
                            }

                            if (packDict.TryGetValue("Name", out tempObj)) {
                                // Pack stored Name_TagID and ID as strings; Convert.ToInt64 parses
                                // them back and throws on text that is not a number, which escapes
                                // from UnPack.
                                obj.Name_TagID = Convert.ToInt64(tempObj);
                            }

                            if (packDict.TryGetValue("IsCompleted", out tempObj)) {
                                obj.IsCompleted = Convert.ToBoolean(tempObj);
                            }

                            if (packDict.TryGetValue("ID", out tempObj)) {
                                obj.ID = Convert.ToInt64(tempObj);
                            }

                            return obj;
                    }

            }
            
            // Reached for a static id that is not registered or an index at or beyond the end of
            // packList.
            return null;
        }
        
        /// <summary>
        /// Writes the fixed-order binary form, which has no field tags; reading it back needs
        /// exactly the same field sequence, whereas the VersionSafe variants can skip fields a
        /// reader does not know.
        /// </summary>
        public override void SerializeToBinFile(string fileName) {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        
        /// <summary>
        /// Same bytes passed through Utils.CompressData; DeserializeFromBinFileZip and
        /// DeserializeBinZip undo the compression before reading.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        
        /// <summary>
        /// ToArray runs inside the using block, before the writer is disposed, and its result is
        /// what the caller receives.
        /// </summary>
        public override byte[] SerializeBin() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Fixed-order layout: the class name, then Type, Coord, Level, Visibility as an int, Area,
        /// s_Inventory, Name_TagID, IsCompleted and ID. DeserializeBin reads the same sequence, so
        /// adding, removing or reordering a field must change both. References use -1 for null, -2
        /// plus a static id, or the object's HashID followed by its body only the first time that
        /// HashID is written through bw.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw) {
            int fieldHashID = 0;
            bw.Write("InterestPoint");
            if ((this.Type == null)) {
                bw.Write(-1);
            }
            else {
                // A non-zero static id is written as -2 even if the id is not registered; the
                // reader then sets the field to null.
                if ((this.Type.Static_ObjectID != 0)) {
                    bw.Write(-2);
                    bw.Write(this.Type.Static_ObjectID);
                }
                else {
                    fieldHashID = this.Type.HashID;
                    bw.Write(fieldHashID);
                    // AddToSaveObject runs before the nested body is written, so a reference back
                    // to the same HashID inside that body is written as the id alone; a later
                    // reference in this stream also gets only the id.
                    if ((bw.ContainSavedObject(fieldHashID) == false)) {
                        bw.AddToSaveObject(fieldHashID);
                        this.Type.SerializeBin(bw);
                    }
                }
            }
            
            this.Coord.SerializeBin(bw);
            bw.Write(this.Level);
            bw.Write(((int)(this.Visibility)));
            if ((this.Area == null)) {
                bw.Write(-1);
            }
            else {
                if ((this.Area.Static_ObjectID != 0)) {
                    bw.Write(-2);
                    bw.Write(this.Area.Static_ObjectID);
                }
                else {
                    fieldHashID = this.Area.HashID;
                    bw.Write(fieldHashID);
                    if ((bw.ContainSavedObject(fieldHashID) == false)) {
                        bw.AddToSaveObject(fieldHashID);
                        this.Area.SerializeBin(bw);
                    }
                }
            }
            
            if ((this.s_Inventory == null)) {
                bw.Write(-1);
            }
            else {
                if ((this.s_Inventory.Static_ObjectID != 0)) {
                    bw.Write(-2);
                    bw.Write(this.s_Inventory.Static_ObjectID);
                }
                else {
                    fieldHashID = this.s_Inventory.HashID;
                    bw.Write(fieldHashID);
                    if ((bw.ContainSavedObject(fieldHashID) == false)) {
                        bw.AddToSaveObject(fieldHashID);
                        this.s_Inventory.SerializeBin(bw);
                    }
                }
            }
            
            bw.Write(this.Name_TagID);
            bw.Write(this.IsCompleted);
            bw.Write(this.ID);
        }
        
        public override void SerializeToBinFileVersionSafe(string fileName) {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        
        public override void SerializeToBinFileVersionSafeZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        
        public override byte[] SerializeBinVersionSafe() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Tagged layout: the class name, the field count, then for each field two key strings, an
        /// end offset and the payload. The offset is first written as a placeholder; after the
        /// payload the writer seeks back, overwrites it with the end position and returns to the
        /// end. A reader that knows neither key jumps to that offset, which lets a layout with more
        /// or fewer fields still be read.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw) {
            int position;
            int endPosition;
            int fieldHashID = 0;
            bw.Write("InterestPoint");
            // Must equal the number of field blocks written below, nine, because
            // DeserializeBinVersionSafe loops exactly this many times.
            bw.Write(9);
            // The first key of each field comes from a number pair, the second from the field's
            // name and type strings; DeserializeFieldVersionSafe tries them in that order against
            // ReadField.
            bw.Write(Utils.GetHash(6277298425549916490, 7602695188719878047));
            bw.Write(Utils.GetHash("Type", "clLocationType"));
            // Example: if the placeholder is written at position 40 and the Type payload ends at
            // 57, position 40 is rewritten to hold 57 and writing resumes at 57.
            position = bw.Position;
            bw.Write(position);
            if ((this.Type == null)) {
                bw.Write(-1);
            }
            else {
                if ((this.Type.Static_ObjectID != 0)) {
                    bw.Write(-2);
                    bw.Write(this.Type.Static_ObjectID);
                }
                else {
                    fieldHashID = this.Type.HashID;
                    bw.Write(fieldHashID);
                    if ((bw.ContainSavedObject(fieldHashID) == false)) {
                        bw.AddToSaveObject(fieldHashID);
                        // Nested objects use their own version-safe form, which begins with their
                        // class name; the Type reader in the static constructor reads that name to
                        // create the instance.
                        this.Type.SerializeBinVersionSafe(bw);
                    }
                }
            }
            
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(3120476793308239359, 3394243165619188936));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            position = bw.Position;
            bw.Write(position);
            this.Coord.SerializeBinVersionSafe(bw);
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(1089151617942783956, 1));
            bw.Write(Utils.GetHash("Level", "int"));
            position = bw.Position;
            bw.Write(position);
            bw.Write(this.Level);
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(7718453645108727883, 4882531350087627612));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            position = bw.Position;
            bw.Write(position);
            bw.Write(((int)(this.Visibility)));
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(4857024335821216909, 6009944713301132909));
            bw.Write(Utils.GetHash("Area", "Area"));
            position = bw.Position;
            bw.Write(position);
            if ((this.Area == null)) {
                bw.Write(-1);
            }
            else {
                if ((this.Area.Static_ObjectID != 0)) {
                    bw.Write(-2);
                    bw.Write(this.Area.Static_ObjectID);
                }
                else {
                    fieldHashID = this.Area.HashID;
                    bw.Write(fieldHashID);
                    if ((bw.ContainSavedObject(fieldHashID) == false)) {
                        bw.AddToSaveObject(fieldHashID);
                        this.Area.SerializeBinVersionSafe(bw);
                    }
                }
            }
            
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(3436922002773298620, 2818045275950947232));
            bw.Write(Utils.GetHash("s_Inventory", "Inventory"));
            position = bw.Position;
            bw.Write(position);
            if ((this.s_Inventory == null)) {
                bw.Write(-1);
            }
            else {
                if ((this.s_Inventory.Static_ObjectID != 0)) {
                    bw.Write(-2);
                    bw.Write(this.s_Inventory.Static_ObjectID);
                }
                else {
                    fieldHashID = this.s_Inventory.HashID;
                    bw.Write(fieldHashID);
                    if ((bw.ContainSavedObject(fieldHashID) == false)) {
                        bw.AddToSaveObject(fieldHashID);
                        this.s_Inventory.SerializeBinVersionSafe(bw);
                    }
                }
            }
            
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(280770624639825552, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            position = bw.Position;
            bw.Write(position);
            bw.Write(this.Name_TagID);
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(7317764716401925589, 3));
            bw.Write(Utils.GetHash("IsCompleted", "bool"));
            position = bw.Position;
            bw.Write(position);
            bw.Write(this.IsCompleted);
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            position = bw.Position;
            bw.Write(position);
            bw.Write(this.ID);
            endPosition = bw.Position;
            bw.Position = position;
            bw.Write(endPosition);
            bw.Position = endPosition;
        }
        
        /// <summary>
        /// A missing file is ignored and this object keeps its current values; the same holds for
        /// every file reader below.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        
        public override void DeserializeFromBinFileZip(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        /// <summary>
        /// Skips the leading class name that SerializeBin writes, without checking it, then reads
        /// the fields in fixed order.
        /// </summary>
        public override void DeserializeBin(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        
        public override void DeserializeBinZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        
        /// <summary>
        /// Reads the fields in SerializeBin's order with the same -1, -2 and local-id reference
        /// protocol as the static constructor's readers, except that new nested objects are filled
        /// with DeserializeBin rather than the version-safe reader.
        /// </summary>
        public override void DeserializeBin(GBufferReader br) {
            int fieldHashID = 0;
            fieldHashID = br.ReadInt32();
            if ((fieldHashID == -1)) {
                this.Type = null;
            }
            else {
                if ((fieldHashID == -2)) {
                    long static_ObjID = br.ReadInt64();
                    if (((static_ObjID != 0) 
                                && ClassCreator.StaticObjects.ContainsKey(static_ObjID))) {
                        this.Type = ((clLocationType)(ClassCreator.StaticObjects[static_ObjID]));
                    }
                    else {
                        this.Type = null;
                    }
                }
                else {
                    if (br.ContainReadObject(fieldHashID)) {
                        this.Type = ((clLocationType)(br.GetReadObject(fieldHashID)));
                    }
                    else {
                        this.Type = (ClassCreator.Create(br.ReadString()) as clLocationType);
                        if ((this.Type != null)) {
                            br.AddToReadObject(fieldHashID, this.Type);
                            this.Type.DeserializeBin(br);
                        }
                    }
                }
            }
            
            this.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            this.Level = br.ReadInt32();
            this.Visibility = ((eVisibility)(br.ReadInt32()));
            fieldHashID = br.ReadInt32();
            if ((fieldHashID == -1)) {
                this.Area = null;
            }
            else {
                if ((fieldHashID == -2)) {
                    long static_ObjID = br.ReadInt64();
                    if (((static_ObjID != 0) 
                                && ClassCreator.StaticObjects.ContainsKey(static_ObjID))) {
                        this.Area = ((Area)(ClassCreator.StaticObjects[static_ObjID]));
                    }
                    else {
                        this.Area = null;
                    }
                }
                else {
                    if (br.ContainReadObject(fieldHashID)) {
                        this.Area = ((Area)(br.GetReadObject(fieldHashID)));
                    }
                    else {
                        this.Area = (ClassCreator.Create(br.ReadString()) as Area);
                        if ((this.Area != null)) {
                            br.AddToReadObject(fieldHashID, this.Area);
                            this.Area.DeserializeBin(br);
                        }
                    }
                }
            }
            
            fieldHashID = br.ReadInt32();
            if ((fieldHashID == -1)) {
                this.s_Inventory = null;
            }
            else {
                if ((fieldHashID == -2)) {
                    long static_ObjID = br.ReadInt64();
                    if (((static_ObjID != 0) 
                                && ClassCreator.StaticObjects.ContainsKey(static_ObjID))) {
                        this.s_Inventory = ((Inventory)(ClassCreator.StaticObjects[static_ObjID]));
                    }
                    else {
                        this.s_Inventory = null;
                    }
                }
                else {
                    if (br.ContainReadObject(fieldHashID)) {
                        this.s_Inventory = ((Inventory)(br.GetReadObject(fieldHashID)));
                    }
                    else {
                        this.s_Inventory = (ClassCreator.Create(br.ReadString()) as Inventory);
                        if ((this.s_Inventory != null)) {
                            br.AddToReadObject(fieldHashID, this.s_Inventory);
                            this.s_Inventory.DeserializeBin(br);
                        }
                    }
                }
            }
            
            this.Name_TagID = br.ReadInt64();
            this.IsCompleted = br.ReadBool();
            this.ID = br.ReadInt64();
        }
        
        /// <summary>
        /// The leading class name is read and discarded without a check, then a new instance made
        /// by the parameterless constructor is filled in fixed order.
        /// </summary>
        public static InterestPoint DeserializeObject(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        
        public static InterestPoint DeserializeObject(GBufferReader br) {
            InterestPoint obj = new InterestPoint();
            obj.DeserializeBin(br);
            return obj;
        }
        
        /// <summary>
        /// Reads the field count and then that many tagged fields. Any exception is caught, its
        /// message goes to Error.AddError and false is returned; fields read before the failure
        /// keep their new values and the rest keep their old ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br) {
            bool result;
            result = true;
            try
            {
                int i;
                i = br.ReadInt32();
                for (int f = 0;f < i; f++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }
        
        /// <summary>
        /// Reads the two keys and the end offset of one field, then tries the first key and the
        /// second against ReadField. When neither is registered, an error is logged for each failed
        /// try and the stream jumps to the end offset, skipping the payload. Example: a field
        /// written by a layout with an extra member has keys absent here, so two errors are logged
        /// and reading continues with the next field.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br) {
            string fieldName;
            string hashName;
            int lastPosition;
            fieldName = br.ReadString();
            hashName = br.ReadString();
            lastPosition = br.ReadInt32();
            if (ReadField.ContainsKey(fieldName)) {
                ReadField[fieldName](br, this);
                return;
            }

            Error.AddError(("DeserializeBinVersionSafe: HashID InterestPoint."+(hashName + " not found. Try load by hashName...")), "");
            if (ReadField.ContainsKey(hashName)) {
                ReadField[hashName](br, this);
                return;
            }

            Error.AddError(("DeserializeBinVersionSafe: HashName InterestPoint."+(hashName + " not found. Goto next field.")), "");
            // Only this branch uses the end offset; when a reader is found, the position after the
            // field is wherever that reader stops.
            br.Position = lastPosition;
        }
        
        public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        public override void DeserializeFromBinFileVersionSafe(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
        public override void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        
        public override void DeserializeBinVersionSafeZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        
        /// <summary>
        /// The class name is skipped first, then the tagged fields are read into a new instance;
        /// the bool result is dropped, so a failed read still returns the partly filled object.
        /// </summary>
        public static InterestPoint DeserializeObjectVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        
        public static InterestPoint DeserializeObjectVersionSafe(GBufferReader br) {
            InterestPoint obj = new InterestPoint();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        
        /// <summary>
        /// Adds to pc.MaxValue a count of the records Save writes for this object so progress can
        /// be sized beforehand: one for the opening record, one per non-default scalar, one per
        /// static or repeated reference, a recursive count for each nested object seen first, and
        /// one for the closing record. Its skip rules must stay in step with Save.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue = (pc.MaxValue + 1);
            if ((this.Type != null)) {
                if ((this.Type.clLocationType_ObjectID != 0)) {
                    pc.IncMax(1);
                }
                else {
                    // Objects are recognized by GetHashCode in pc.ObjSet, so one reached a second
                    // time adds one for its hash-only record instead of its whole contents.
                    if ((pc.ObjSet.Contains(this.Type.GetHashCode()) == false)) {
                        pc.ObjSet.Add(this.Type.GetHashCode());
                        this.Type.CalcMaxSize(pc);
                    }
                    else {
                        pc.IncMax(1);
                    }
                }
            }
            
            this.Coord.CalcMaxSize(pc);
            if ((this.Level != 0)) {
                pc.IncMax(1);
            }
            
            if ((((int)(this.Visibility)) != 0)) {
                pc.IncMax(1);
            }
            
            if ((this.Area != null)) {
                if ((this.Area.Area_ObjectID != 0)) {
                    pc.IncMax(1);
                }
                else {
                    if ((pc.ObjSet.Contains(this.Area.GetHashCode()) == false)) {
                        pc.ObjSet.Add(this.Area.GetHashCode());
                        this.Area.CalcMaxSize(pc);
                    }
                    else {
                        pc.IncMax(1);
                    }
                }
            }
            
            if ((this.s_Inventory != null)) {
                if ((this.s_Inventory.Inventory_ObjectID != 0)) {
                    pc.IncMax(1);
                }
                else {
                    if ((pc.ObjSet.Contains(this.s_Inventory.GetHashCode()) == false)) {
                        pc.ObjSet.Add(this.s_Inventory.GetHashCode());
                        this.s_Inventory.CalcMaxSize(pc);
                    }
                    else {
                        pc.IncMax(1);
                    }
                }
            }
            
            if ((this.Name_TagID != 0)) {
                pc.IncMax(1);
            }
            
            if ((this.IsCompleted != false)) {
                pc.IncMax(1);
            }
            
            if ((this.ID != 0)) {
                pc.IncMax(1);
            }
            
            // Counts the closing record that ends this object.
            pc.MaxValue = (pc.MaxValue + 1);
        }
        
        /// <summary>
        /// With a progress calculator, the maximum is computed first so FileStringSaver can report
        /// against it. Records are collected in memory, the bytes are taken before the saver is
        /// disposed, and the file is written in one call afterwards.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null) {
            byte[] fileBytes;
            fileBytes = null;
            if ((prg != null)) {
                this.CalcMaxSize(prg);
            }
            
            using (FileStringSaver fs = new FileStringSaver(prg)) {
                // The root's hash is this object's GetHashCode cast to uint, the same form nested
                // references use for their Hash, so a reference back to the root can be resolved
                // by Load.
                this.Save(fs, "InterestPoint", "262DC5B07403EAFB", ((uint)(this.GetHashCode())).ToString(), "");
                fileBytes = fs.ToArray();
            }
            File.WriteAllBytes(fileName, fileBytes);
        }
        
        /// <summary>
        /// Unlike Save, the saver is given the file name and writes to it itself.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null) {
            if ((prg != null)) {
                this.CalcMaxSize(prg);
            }
            
            using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                this.Save(fs, "InterestPoint", "262DC5B07403EAFB", ((uint)(this.GetHashCode())).ToString(), "");
            }
        }
        
        /// <summary>
        /// Writes one 'O' record opening the object, 'P' records for its fields and an 'E' record
        /// closing it with objID as FieldID. With an empty objID the opening record carries only
        /// name, key and hash. Scalars at zero or false produce no record, and Load leaves such
        /// fields unchanged.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
            if ((objID != "")) {
                fs.Write(new FSItem('O') {
                                Name = objName, 
                                FieldType = "Class", 
                                ClassID = "262DC5B07403EAFB", 
                                FieldID = objID, 
                                KeyValue = key, 
                                Hash = objHash});
            }
            else {
                fs.Write(new FSItem('O') {
                                Name = objName, 
                                KeyValue = key, 
                                Hash = objHash});
            }
            
            // A Type whose clLocationType_ObjectID is non-zero becomes a single 'P' record with
            // StaticID. Any other is saved in full the first time its hash appears in fs.ObjSet,
            // and afterwards as a 'P' record carrying only the hash, which Load resolves through
            // its object table.
            if ((this.Type != null)) {
                if ((this.Type.clLocationType_ObjectID != 0)) {
                    fs.Write(new FSItem('P') {
                                    Name = "Type", 
                                    ClassID = "698232FE4B383F9F", 
                                    FieldType = "Class", 
                                    FieldID = "571D71A8D405894A", 
                                    StaticID = this.Type.clLocationType_ObjectID.ToString()});
                }
                else {
                    // The hash is added before the nested Save, so a reference back to this Type
                    // from inside it is written hash-only.
                    if ((fs.ObjSet.Contains(this.Type.GetHashCode()) == false)) {
                        fs.ObjSet.Add(this.Type.GetHashCode());
                        this.Type.Save(fs, "Type", "571D71A8D405894A", ((uint)(this.Type.GetHashCode())).ToString(), "");
                    }
                    else {
                        fs.Write(new FSItem('P') {
                                        Name = "Type", 
                                        Hash = ((uint)(this.Type.GetHashCode())).ToString(), 
                                        ClassID = "698232FE4B383F9F", 
                                        FieldType = "Class", 
                                        FieldID = "571D71A8D405894A"});
                    }
                }
            }
            
            // Coord is always written, through its own Save under its own FieldID.
            this.Coord.Save(fs, "Coord", "2B4E291C4AFCD5FF", ((uint)(this.Coord.GetHashCode())).ToString(), "");
            if ((this.Level != 0)) {
                fs.Write(new FSItem('P') {
                                Name = "Level", 
                                FieldType = "Int", 
                                FieldID = "0F1D71A03E0587D4", 
                                Value = this.Level.ToString()});
            }
            
            // Visibility is stored by member name; Load parses it back with Enum.TryParse.
            if ((((int)(this.Visibility)) != 0)) {
                fs.Write(new FSItem('P') {
                                Name = "Visibility", 
                                FieldID = "6B1D74B23406504B", 
                                FieldType = "Enum", 
                                ClassID = "43C23C64E6AE735C", 
                                Value = this.Visibility.ToString()});
            }
            
            if ((this.Area != null)) {
                if ((this.Area.Area_ObjectID != 0)) {
                    fs.Write(new FSItem('P') {
                                    Name = "Area", 
                                    ClassID = "53679CDFEC0D066D", 
                                    FieldType = "Class", 
                                    FieldID = "43679DE65A0D1C8D", 
                                    StaticID = this.Area.Area_ObjectID.ToString()});
                }
                else {
                    if ((fs.ObjSet.Contains(this.Area.GetHashCode()) == false)) {
                        fs.ObjSet.Add(this.Area.GetHashCode());
                        this.Area.Save(fs, "Area", "43679DE65A0D1C8D", ((uint)(this.Area.GetHashCode())).ToString(), "");
                    }
                    else {
                        fs.Write(new FSItem('P') {
                                        Name = "Area", 
                                        Hash = ((uint)(this.Area.GetHashCode())).ToString(), 
                                        ClassID = "53679CDFEC0D066D", 
                                        FieldType = "Class", 
                                        FieldID = "43679DE65A0D1C8D"});
                    }
                }
            }
            
            if ((this.s_Inventory != null)) {
                if ((this.s_Inventory.Inventory_ObjectID != 0)) {
                    fs.Write(new FSItem('P') {
                                    Name = "s_Inventory", 
                                    ClassID = "271BB53F72061BA0", 
                                    FieldType = "Class", 
                                    FieldID = "2FB2665A1806CDBC", 
                                    StaticID = this.s_Inventory.Inventory_ObjectID.ToString()});
                }
                else {
                    if ((fs.ObjSet.Contains(this.s_Inventory.GetHashCode()) == false)) {
                        fs.ObjSet.Add(this.s_Inventory.GetHashCode());
                        this.s_Inventory.Save(fs, "s_Inventory", "2FB2665A1806CDBC", ((uint)(this.s_Inventory.GetHashCode())).ToString(), "");
                    }
                    else {
                        fs.Write(new FSItem('P') {
                                        Name = "s_Inventory", 
                                        Hash = ((uint)(this.s_Inventory.GetHashCode())).ToString(), 
                                        ClassID = "271BB53F72061BA0", 
                                        FieldType = "Class", 
                                        FieldID = "2FB2665A1806CDBC"});
                    }
                }
            }
            
            if ((this.Name_TagID != 0)) {
                fs.Write(new FSItem('P') {
                                Name = "Name", 
                                FieldType = "Long", 
                                FieldID = "03E57F6541057690", 
                                Value = this.Name_TagID.ToString()});
            }
            
            if ((this.IsCompleted != false)) {
                fs.Write(new FSItem('P') {
                                Name = "IsCompleted", 
                                FieldType = "Bool", 
                                FieldID = "658DEC3D07061DD5", 
                                Value = this.IsCompleted.ToString()});
            }
            
            if ((this.ID != 0)) {
                fs.Write(new FSItem('P') {
                                Name = "ID", 
                                FieldType = "Long", 
                                FieldID = "31826FA7165422C5", 
                                Value = this.ID.ToString()});
            }
            
            // The closing record carries objID, which is what a loader skipping a mismatched field
            // searches for.
            fs.Write(new FSItem('E') {
                            Name = objName, 
                            FieldID = objID});
        }
        
        /// <summary>
        /// Loads from the whole file held in memory; LoadStr gives the file name to
        /// FileStringLoader instead. Both return without change when the file does not exist.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fl = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
                    this.Load(fl);
                }
            }
        }
        
        public override void LoadStr(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fl = new FileStringLoader(fileName, prg)) {
                    this.Load(fl);
                }
            }
        }
        
        /// <summary>
        /// Reads records until an 'E' record or the end of input and dispatches on FieldID. A
        /// record whose FieldType or ClassID is not what this class expects is skipped with
        /// everything up to the 'E' record carrying the same FieldID. Records with unknown FieldIDs
        /// are passed over one at a time.
        /// </summary>
        public override void Load(FileStringLoader sr) {
            while ((sr.EndFile == false)) {
                FSItem item = sr.Read();
                // Any 'E' record ends this object, whatever its FieldID, so nested loads must
                // consume their own closing records before control returns here.
                if ((item.Mode == 'E')) {
                    return;
                }
                
                switch (item.FieldID) {
                    case "571D71A8D405894A":
                        FSItem item_0 = item;
                        if (((item_0.FieldType == "Class") 
                                    && (item_0.ClassID == "698232FE4B383F9F"))) {
                            // An 'E' record for this field carries no value and changes nothing.
                            if (((item_0.Mode == 'E') 
                                        && (item_0.FieldID == "571D71A8D405894A"))) {
                            }
                            else {
                                long TypeStaticID;
                                TypeStaticID = 0;
                                uint TypeHashID;
                                TypeHashID = 0;
                                clLocationType t;
                                t = null;
                                // Resolution order for a class field: a non-zero StaticID found in
                                // ClassCreator.StaticObjects; else a non-zero Hash already in
                                // sr.Objects; else, for a record that is not 'P', a new object
                                // loaded from the following records. A 'P' record matching neither
                                // gives null. A failed TryParse leaves the id at zero and falls
                                // through to the next step.
                                if ((string.IsNullOrEmpty(item_0.StaticID) == false)) {
                                    if ((item_0.StaticID != "0")) {
                                        long.TryParse(item_0.StaticID, out TypeStaticID);
                                    }
                                }
                                
                                if (((TypeStaticID != 0) 
                                            && ClassCreator.StaticObjects.ContainsKey(TypeStaticID))) {
                                    t = ((clLocationType)(ClassCreator.StaticObjects[TypeStaticID]));
                                }
                                else {
                                    if ((string.IsNullOrEmpty(item_0.Hash) == false)) {
                                        if ((item_0.Hash != "0")) {
                                            uint.TryParse(item_0.Hash, out TypeHashID);
                                        }
                                    }
                                    
                                    if (((TypeHashID != 0) 
                                                && sr.Exists(TypeHashID))) {
                                        t = ((clLocationType)(sr.Objects[TypeHashID]));
                                    }
                                    else {
                                        if ((item_0.Mode != 'P')) {
                                            t = new clLocationType();
                                            // Registered under its hash before loading, so later
                                            // hash-only records, including ones inside its own
                                            // body, resolve to this instance.
                                            if ((TypeHashID != 0)) {
                                                sr.Objects[TypeHashID] = t;
                                            }
                                            
                                            t.Load(sr);
                                        }
                                    }
                                }
                                
                                // Assigned even when t is null, so an unresolved reference clears
                                // Type.
                                this.Type = t;
                            }
                        }
                        else {
                            if (((item_0.Mode == 'E') 
                                        && ((item_0.Mode == 'E') 
                                        && (item_0.FieldID == "571D71A8D405894A")))) {
                            }
                            else {
                                // Consumes the mismatched field's records up to the 'E' record
                                // with this field's id, so they are not taken as fields of this
                                // object.
                                while ((sr.EndFile == false)) {
                                    item_0 = sr.Read();
                                    if (((item_0.Mode == 'E') 
                                                && (item_0.FieldID == "571D71A8D405894A"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "2B4E291C4AFCD5FF":
                        FSItem item_1 = item;
                        if (((item_1.FieldType == "Class") 
                                    && (item_1.ClassID == "2F1AC62CF80774C8"))) {
                            if (((item_1.Mode == 'E') 
                                        && (item_1.FieldID == "2B4E291C4AFCD5FF"))) {
                            }
                            else {
                                // HexCoord reads its own records from sr, including its closing
                                // one.
                                this.Coord = new HexCoord(sr);
                            }
                        }
                        else {
                            if (((item_1.Mode == 'E') 
                                        && ((item_1.Mode == 'E') 
                                        && (item_1.FieldID == "2B4E291C4AFCD5FF")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_1 = sr.Read();
                                    if (((item_1.Mode == 'E') 
                                                && (item_1.FieldID == "2B4E291C4AFCD5FF"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "0F1D71A03E0587D4":
                        FSItem item_2 = item;
                        if ((item_2.FieldType == "Int")) {
                            if (((item_2.Mode == 'E') 
                                        && (item_2.FieldID == "0F1D71A03E0587D4"))) {
                            }
                            else {
                                this.Level = item_2.AsInt();
                            }
                        }
                        else {
                            if (((item_2.Mode == 'E') 
                                        && ((item_2.Mode == 'E') 
                                        && (item_2.FieldID == "0F1D71A03E0587D4")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_2 = sr.Read();
                                    if (((item_2.Mode == 'E') 
                                                && (item_2.FieldID == "0F1D71A03E0587D4"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "6B1D74B23406504B":
                        FSItem item_3 = item;
                        eVisibility tempEnumValue;
                        if (((item_3.FieldType == "Enum") 
                                    && (item_3.ClassID == "43C23C64E6AE735C"))) {
                            if (((item_3.Mode == 'E') 
                                        && (item_3.FieldID == "6B1D74B23406504B"))) {
                            }
                            else {
                                // TryParse always writes its out argument, so an unparseable value
                                // gives the enum's zero value; Hidden is kept only when Value is
                                // null or empty.
                                tempEnumValue = eVisibility.Hidden;
                                if ((string.IsNullOrEmpty(item_3.Value) == false)) {
                                    Enum.TryParse<eVisibility>(item_3.Value, out tempEnumValue);
                                }
                                
                                this.Visibility = tempEnumValue;
                            }
                        }
                        else {
                            if (((item_3.Mode == 'E') 
                                        && ((item_3.Mode == 'E') 
                                        && (item_3.FieldID == "6B1D74B23406504B")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_3 = sr.Read();
                                    if (((item_3.Mode == 'E') 
                                                && (item_3.FieldID == "6B1D74B23406504B"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "43679DE65A0D1C8D":
                        FSItem item_4 = item;
                        if (((item_4.FieldType == "Class") 
                                    && (item_4.ClassID == "53679CDFEC0D066D"))) {
                            if (((item_4.Mode == 'E') 
                                        && (item_4.FieldID == "43679DE65A0D1C8D"))) {
                            }
                            else {
                                long AreaStaticID;
                                AreaStaticID = 0;
                                uint AreaHashID;
                                AreaHashID = 0;
                                Area areaValue;
                                areaValue = null;
                                if ((string.IsNullOrEmpty(item_4.StaticID) == false)) {
                                    if ((item_4.StaticID != "0")) {
                                        long.TryParse(item_4.StaticID, out AreaStaticID);
                                    }
                                }
                                
                                // Same static-then-hash-then-new resolution as Type, producing an
                                // Area.
                                if (((AreaStaticID != 0) 
                                            && ClassCreator.StaticObjects.ContainsKey(AreaStaticID))) {
                                    areaValue = ((Area)(ClassCreator.StaticObjects[AreaStaticID]));
                                }
                                else {
                                    if ((string.IsNullOrEmpty(item_4.Hash) == false)) {
                                        if ((item_4.Hash != "0")) {
                                            uint.TryParse(item_4.Hash, out AreaHashID);
                                        }
                                    }
                                    
                                    if (((AreaHashID != 0) 
                                                && sr.Exists(AreaHashID))) {
                                        areaValue = ((Area)(sr.Objects[AreaHashID]));
                                    }
                                    else {
                                        if ((item_4.Mode != 'P')) {
                                            areaValue = new Area();
                                            if ((AreaHashID != 0)) {
                                                sr.Objects[AreaHashID] = areaValue;
                                            }
                                            
                                            areaValue.Load(sr);
                                        }
                                    }
                                }
                                
                                // Assigned even when null, clearing Area when the reference cannot
                                // be resolved.
                                this.Area = areaValue;
                            }
                        }
                        else {
                            if (((item_4.Mode == 'E') 
                                        && ((item_4.Mode == 'E') 
                                        && (item_4.FieldID == "43679DE65A0D1C8D")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_4 = sr.Read();
                                    if (((item_4.Mode == 'E') 
                                                && (item_4.FieldID == "43679DE65A0D1C8D"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "2FB2665A1806CDBC":
                        FSItem item_5 = item;
                        if (((item_5.FieldType == "Class") 
                                    && (item_5.ClassID == "271BB53F72061BA0"))) {
                            if (((item_5.Mode == 'E') 
                                        && (item_5.FieldID == "2FB2665A1806CDBC"))) {
                            }
                            else {
                                long s_InventoryStaticID;
                                s_InventoryStaticID = 0;
                                uint s_InventoryHashID;
                                s_InventoryHashID = 0;
                                Inventory inventoryValue;
                                inventoryValue = null;
                                if ((string.IsNullOrEmpty(item_5.StaticID) == false)) {
                                    if ((item_5.StaticID != "0")) {
                                        long.TryParse(item_5.StaticID, out s_InventoryStaticID);
                                    }
                                }
                                
                                // Same resolution as Type, producing an Inventory for s_Inventory.
                                if (((s_InventoryStaticID != 0) 
                                            && ClassCreator.StaticObjects.ContainsKey(s_InventoryStaticID))) {
                                    inventoryValue = ((Inventory)(ClassCreator.StaticObjects[s_InventoryStaticID]));
                                }
                                else {
                                    if ((string.IsNullOrEmpty(item_5.Hash) == false)) {
                                        if ((item_5.Hash != "0")) {
                                            uint.TryParse(item_5.Hash, out s_InventoryHashID);
                                        }
                                    }
                                    
                                    if (((s_InventoryHashID != 0) 
                                                && sr.Exists(s_InventoryHashID))) {
                                        inventoryValue = ((Inventory)(sr.Objects[s_InventoryHashID]));
                                    }
                                    else {
                                        if ((item_5.Mode != 'P')) {
                                            inventoryValue = new Inventory();
                                            if ((s_InventoryHashID != 0)) {
                                                sr.Objects[s_InventoryHashID] = inventoryValue;
                                            }
                                            
                                            inventoryValue.Load(sr);
                                        }
                                    }
                                }
                                
                                this.s_Inventory = inventoryValue;
                            }
                        }
                        else {
                            if (((item_5.Mode == 'E') 
                                        && ((item_5.Mode == 'E') 
                                        && (item_5.FieldID == "2FB2665A1806CDBC")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_5 = sr.Read();
                                    if (((item_5.Mode == 'E') 
                                                && (item_5.FieldID == "2FB2665A1806CDBC"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "03E57F6541057690":
                        FSItem item_6 = item;
                        if ((item_6.FieldType == "Long")) {
                            if (((item_6.Mode == 'E') 
                                        && (item_6.FieldID == "03E57F6541057690"))) {
                            }
                            else {
                                // The Name record carries Name_TagID as a long.
                                this.Name_TagID = item_6.AsLong();
                            }
                        }
                        else {
                            if (((item_6.Mode == 'E') 
                                        && ((item_6.Mode == 'E') 
                                        && (item_6.FieldID == "03E57F6541057690")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_6 = sr.Read();
                                    if (((item_6.Mode == 'E') 
                                                && (item_6.FieldID == "03E57F6541057690"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "658DEC3D07061DD5":
                        FSItem item_7 = item;
                        if ((item_7.FieldType == "Bool")) {
                            if (((item_7.Mode == 'E') 
                                        && (item_7.FieldID == "658DEC3D07061DD5"))) {
                            }
                            else {
                                this.IsCompleted = item_7.AsBool();
                            }
                        }
                        else {
                            if (((item_7.Mode == 'E') 
                                        && ((item_7.Mode == 'E') 
                                        && (item_7.FieldID == "658DEC3D07061DD5")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_7 = sr.Read();
                                    if (((item_7.Mode == 'E') 
                                                && (item_7.FieldID == "658DEC3D07061DD5"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    case "31826FA7165422C5":
                        FSItem item_8 = item;
                        if ((item_8.FieldType == "Long")) {
                            if (((item_8.Mode == 'E') 
                                        && (item_8.FieldID == "31826FA7165422C5"))) {
                            }
                            else {
                                // ID is restored as saved, not reissued as the copy constructor
                                // does.
                                this.ID = item_8.AsLong();
                            }
                        }
                        else {
                            if (((item_8.Mode == 'E') 
                                        && ((item_8.Mode == 'E') 
                                        && (item_8.FieldID == "31826FA7165422C5")))) {
                            }
                            else {
                                while ((sr.EndFile == false)) {
                                    item_8 = sr.Read();
                                    if (((item_8.Mode == 'E') 
                                                && (item_8.FieldID == "31826FA7165422C5"))) {
                                        break;
                                    }
                                    
                                }
                            }
                        }
                        
                        break;
                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Looks for an InterestPoint object under the root and applies it as a partial update only
        /// when it has at least one field. The root is freed in finally whether or not applying
        /// throws.
        /// </summary>
        public override void LoadMod(string data) {
            using (GStringReader gsr = new GStringReader(data)) {
                if ((gsr.RootObject != null)) {
                    ReadItem rootObject;
                    rootObject = gsr.RootObject.ReadObject("InterestPoint");
                    try {
                        if (((rootObject != null) 
                                    && ((rootObject.Fields != null) 
                                    && (rootObject.Fields.Count > 0)))) {
                            this.LoadMod(rootObject);
                        }
                    }
                    catch (Exception e) {
                        throw e;
                    }
                    finally {
                        gsr.RootObject.Free();
                    }
                }
            }
        }
        
        /// <summary>
        /// A ValueID switches the reference to a static object from AllStaticObjects. An unknown or
        /// zero id leaves the field as it was. Without a ValueID, the object's own mod item is
        /// applied to the existing object in place, and a null object is left null.
        /// </summary>
        public override void LoadMod(ReadItem sr) {
            if ((sr == null)) {
                return;
            }
            
            long ValueID;
            ValueID = 0;
            ReadItem obj;
            obj = null;
            string strReadValue;
            strReadValue = "";
            if (sr.Exists("Type")) {
                obj = sr.ReadObject("Type");
                if ((obj != null)) {
                        if (obj.Exists("ValueID"))
                        {
                            ValueID = obj.ReadInt64("ValueID");
                            if (((ValueID != 0) 
                                        && ClassCreator.AllStaticObjects.ContainsKey(ValueID)))
                            {
                                this.Type = ((clLocationType)(ClassCreator.AllStaticObjects[ValueID]));
                            }
                        }
                        else
                        {
                            if ((this.Type != null)) this.Type.LoadMod(obj);
                        }
                }
            }
            
            if (sr.Exists("Coord")) {
                // The nested item is applied to the existing Coord through its own LoadMod.
                this.Coord.LoadMod(sr.ReadObject("Coord"));
            }
            
            if (sr.Exists("Level")) {
                // Only fields present in the mod item are changed; absent ones keep their current
                // values.
                this.Level = sr.ReadInt32("Level");
            }
            
            // A present but empty Visibility sets Hidden; text that does not parse sets the enum's
            // zero value, because TryParse always writes its out argument.
            if (sr.Exists("Visibility")) {
                eVisibility tempEnumValue;
                tempEnumValue = eVisibility.Hidden;
                strReadValue = sr.ReadString("Visibility");
                if ((string.IsNullOrEmpty(strReadValue) == false)) {
                    Enum.TryParse<eVisibility>(strReadValue, out tempEnumValue);
                }
                
                this.Visibility = tempEnumValue;
            }
            
            if (sr.Exists("Area")) {
                obj = sr.ReadObject("Area");
                if ((obj != null)) {
                        if (obj.Exists("ValueID"))
                        {
                            ValueID = obj.ReadInt64("ValueID");
                            if (((ValueID != 0) 
                                        && ClassCreator.AllStaticObjects.ContainsKey(ValueID)))
                            {
                                this.Area = ((Area)(ClassCreator.AllStaticObjects[ValueID]));
                            }
                        }
                        else
                        {
                            if ((this.Area != null)) this.Area.LoadMod(obj);
                        }
                }
            }
            
            if (sr.Exists("s_Inventory")) {
                obj = sr.ReadObject("s_Inventory");
                if ((obj != null)) {
                        if (obj.Exists("ValueID"))
                        {
                            ValueID = obj.ReadInt64("ValueID");
                            if (((ValueID != 0) 
                                        && ClassCreator.AllStaticObjects.ContainsKey(ValueID)))
                            {
                                this.s_Inventory = ((Inventory)(ClassCreator.AllStaticObjects[ValueID]));
                            }
                        }
                        else
                        {
                            if ((this.s_Inventory != null)) this.s_Inventory.LoadMod(obj);
                        }
                }
            }
            
            if (sr.Exists("Name")) {
                this.Name_TagID = sr.ReadInt64("Name");
            }
            
            if (sr.Exists("IsCompleted")) {
                this.IsCompleted = sr.ReadBoolean("IsCompleted");
            }
            
            if (sr.Exists("ID")) {
                this.ID = sr.ReadInt64("ID");
            }
        }
        
        /// <summary>
        /// Same root lookup, field check and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public override void InitMod(string data) {
            using (GStringReader gsr = new GStringReader(data)) {
                if ((gsr.RootObject != null)) {
                    ReadItem rootObject;
                    rootObject = gsr.RootObject.ReadObject("InterestPoint");
                    try {
                        if (((rootObject != null) 
                                    && ((rootObject.Fields != null) 
                                    && (rootObject.Fields.Count > 0)))) {
                            this.InitMod(rootObject);
                        }
                    }
                    catch (Exception e) {
                        throw e;
                    }
                    finally {
                        gsr.RootObject.Free();
                    }
                }
            }
        }
        
        /// <summary>
        /// Applies only reference switches: Type, Area or s_Inventory change when their nested item
        /// has a non-zero ValueID registered in ClassCreator.AllStaticObjects. Scalars and nested
        /// items without ValueID are ignored, unlike LoadMod.
        /// </summary>
        public override void InitMod(ReadItem sr) {
            if ((sr == null)) {
                return;
            }
            
            long ValueID;
            ValueID = 0;
            ReadItem obj;
            obj = null;
            if (sr.Exists("Type")) {
                obj = sr.ReadObject("Type");
                if (((obj != null) 
                            && obj.Exists("ValueID"))) {
                        ValueID = obj.ReadInt64("ValueID");
                        if (((ValueID != 0) 
                                    && ClassCreator.AllStaticObjects.ContainsKey(ValueID))) {
                            this.Type = ((clLocationType)(ClassCreator.AllStaticObjects[ValueID]));
                        }
                }
            }
            
            if (sr.Exists("Area")) {
                obj = sr.ReadObject("Area");
                if (((obj != null) 
                            && obj.Exists("ValueID"))) {
                        ValueID = obj.ReadInt64("ValueID");
                        if (((ValueID != 0) 
                                    && ClassCreator.AllStaticObjects.ContainsKey(ValueID))) {
                            this.Area = ((Area)(ClassCreator.AllStaticObjects[ValueID]));
                        }
                }
            }
            
            if (sr.Exists("s_Inventory")) {
                obj = sr.ReadObject("s_Inventory");
                if (((obj != null) 
                            && obj.Exists("ValueID"))) {
                        ValueID = obj.ReadInt64("ValueID");
                        if (((ValueID != 0) 
                                    && ClassCreator.AllStaticObjects.ContainsKey(ValueID))) {
                            this.s_Inventory = ((Inventory)(ClassCreator.AllStaticObjects[ValueID]));
                        }
                }
            }
        }
        
        /// <summary>
        /// An empty tag name falls back to InterestPoint; the text comes from a fresh
        /// GStringWriter, so repeated objects are detected only within this call.
        /// </summary>
        public override string Serialize(string tag_name) {
            if ((tag_name == "")) {
                tag_name = "InterestPoint";
            }
            
            using (GStringWriter sw = new GStringWriter()) {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        
        /// <summary>
        /// Writes ClassID, which Deserialize compares before reading, then the fields. A static
        /// reference becomes &lt;field&gt;.ObjectID; any other becomes &lt;field&gt;.Hash plus, the
        /// first time that hash is met in sw.ObjSet, a nested object under the field name. Coord,
        /// Level, Name, IsCompleted and ID are written unconditionally, Visibility only when
        /// non-zero.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name) {
            if ((tag_name == "")) {
                tag_name = "InterestPoint";
            }
            
            // A null writer is replaced by a local one; the caller cannot see its output.
            if ((sw == null)) {
                sw = new GStringWriter();
            }
            
            sw.WriteObject(tag_name);
            // Must equal the constant Deserialize compares against, or every read returns an
            // object with default fields.
            sw.WriteField("ClassID", ((long)(2751072309044570875)));
            if ((this.Type != null)) {
                if ((this.Type.clLocationType_ObjectID != 0)) {
                    sw.WriteField("Type.ObjectID", this.Type.clLocationType_ObjectID);
                }
                else {
                    sw.WriteField("Type.Hash", this.Type.GetHashCode());
                    if ((sw.ObjSet.Contains(this.Type.GetHashCode()) == false)) {
                        this.Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(this.Type.GetHashCode());
                    }
                }
            }
            
            this.Coord.Serialize(sw, "Coord");
            sw.WriteField("Level", this.Level);
            if ((((int)(this.Visibility)) != 0)) {
                sw.WriteField("Visibility", this.Visibility.ToString());
            }
            
            if ((this.Area != null)) {
                if ((this.Area.Area_ObjectID != 0)) {
                    sw.WriteField("Area.ObjectID", this.Area.Area_ObjectID);
                }
                else {
                    sw.WriteField("Area.Hash", this.Area.GetHashCode());
                    if ((sw.ObjSet.Contains(this.Area.GetHashCode()) == false)) {
                        this.Area.Serialize(sw, "Area");
                        sw.ObjSet.Add(this.Area.GetHashCode());
                    }
                }
            }
            
            if ((this.s_Inventory != null)) {
                if ((this.s_Inventory.Inventory_ObjectID != 0)) {
                    sw.WriteField("s_Inventory.ObjectID", this.s_Inventory.Inventory_ObjectID);
                }
                else {
                    sw.WriteField("s_Inventory.Hash", this.s_Inventory.GetHashCode());
                    if ((sw.ObjSet.Contains(this.s_Inventory.GetHashCode()) == false)) {
                        this.s_Inventory.Serialize(sw, "s_Inventory");
                        sw.ObjSet.Add(this.s_Inventory.GetHashCode());
                    }
                }
            }
            
            sw.WriteField("Name", this.Name_TagID);
            sw.WriteField("IsCompleted", this.IsCompleted, false);
            sw.WriteField("ID", this.ID);
            sw.WriteEndObject(tag_name);
        }
        
        /// <summary>
        /// Returns null when the data has no root or no non-empty object under tag_name. When the
        /// object exists but its ClassID differs, a new InterestPoint with default fields is
        /// returned instead of null. isStatic is passed down so static ids get registered.
        /// </summary>
        public static InterestPoint Deserialize(string data, string tag_name, bool isStatic = false) {
            if ((tag_name == "")) {
                tag_name = "InterestPoint";
            }
            
            using (GStringReader gsr = new GStringReader(data)) {
                if ((gsr.RootObject != null)) {
                    ReadItem rootObject;
                    rootObject = gsr.RootObject.ReadObject(tag_name);
                    try {
                        if (((rootObject != null) 
                                    && ((rootObject.Fields != null) 
                                    && (rootObject.Fields.Count > 0)))) {
                            InterestPoint obj;
                            obj = new InterestPoint();
                            if ((rootObject.ReadInt64("ClassID") == ((long)(2751072309044570875)))) {
                                obj.Deserialize(rootObject, isStatic);
                            }
                            
                            return obj;
                        }
                    }
                    catch (Exception e) {
                        throw e;
                    }
                    finally {
                        gsr.RootObject.Free();
                    }
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Resets Type and Area to null, Coord to a new HexCoord and s_Inventory to a new Inventory
        /// before reading, so a reference missing from sr leaves Type and Area null but s_Inventory
        /// an empty Inventory, and a null sr leaves exactly that state.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false) {
            this.Type = null;
            this.Coord = new HexCoord();
            this.Area = null;
            this.s_Inventory = new Inventory();
            if ((sr != null)) {
                int HashID;
                HashID = 0;
                long ValueID;
                ValueID = 0;
                string strReadValue;
                strReadValue = "";
                // With isStatic and a non-zero StaticObjectID, this instance is registered in
                // ClassCreator.AllStaticObjects unless the id is already taken, in which case the
                // earlier object stays registered.
                if ((sr.Exists("StaticObjectID") && isStatic)) {
                    this.InterestPoint_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (((this.InterestPoint_ObjectID != 0) 
                                && (ClassCreator.AllStaticObjects.ContainsKey(this.InterestPoint_ObjectID) == false))) {
                        ClassCreator.AllStaticObjects[this.InterestPoint_ObjectID] = this;
                    }
                }
                
                // ObjectID references are resolved against ClassCreator.StaticObjects only; an
                // unknown id leaves Type null from the reset above.
                if (sr.Exists("Type.ObjectID")) {
                    ValueID = sr.ReadInt64("Type.ObjectID");
                    if (((ValueID != 0) 
                                && ClassCreator.StaticObjects.ContainsKey(ValueID))) {
                        this.Type = ((clLocationType)(ClassCreator.StaticObjects[ValueID]));
                    }
                }
                else {
                    // A hash already in the reader's object table returns that instance. Otherwise
                    // a new object is read from the nested item and then registered under its
                    // hash, so later references with the same hash reuse it; a zero or absent hash
                    // still reads the nested object but registers nothing.
                    if ((sr.Exists("Type") || sr.Exists("Type.Hash"))) {
                        HashID = sr.ReadInt32("Type.Hash");
                        if (((HashID != 0) 
                                    && sr.StringReader.Exists(HashID))) {
                            this.Type = ((clLocationType)(sr.StringReader.Objects[HashID]));
                        }
                        else {
                            this.Type = new clLocationType();
                            ReadItem obj;
                            obj = sr.ReadObject("Type");
                            this.Type.Deserialize(obj, isStatic);
                            if ((HashID != 0)) {
                                sr.StringReader.Objects[HashID] = this.Type;
                            }
                        }
                    }
                }
                
                if (sr.Exists("Coord")) {
                    this.Coord = new HexCoord(sr.ReadObject("Coord"), false);
                }
                
                // Level, Name, IsCompleted and ID are read without an Exists check, so their
                // values for absent keys depend on what ReadItem's readers return.
                this.Level = sr.ReadInt32("Level");
                eVisibility tempEnumValue;
                // Hidden is kept when Visibility is absent or empty; text that does not parse
                // gives the enum's zero value, since TryParse always writes its out argument.
                tempEnumValue = eVisibility.Hidden;
                strReadValue = sr.ReadString("Visibility");
                if ((string.IsNullOrEmpty(strReadValue) == false)) {
                    Enum.TryParse<eVisibility>(strReadValue, out tempEnumValue);
                }
                
                this.Visibility = tempEnumValue;
                // Same ObjectID-then-hash resolution as Type, producing an Area that stays null
                // when unresolved.
                if (sr.Exists("Area.ObjectID")) {
                    ValueID = sr.ReadInt64("Area.ObjectID");
                    if (((ValueID != 0) 
                                && ClassCreator.StaticObjects.ContainsKey(ValueID))) {
                        this.Area = ((Area)(ClassCreator.StaticObjects[ValueID]));
                    }
                }
                else {
                    if ((sr.Exists("Area") || sr.Exists("Area.Hash"))) {
                        HashID = sr.ReadInt32("Area.Hash");
                        if (((HashID != 0) 
                                    && sr.StringReader.Exists(HashID))) {
                            this.Area = ((Area)(sr.StringReader.Objects[HashID]));
                        }
                        else {
                            this.Area = new Area();
                            ReadItem obj_1;
                            obj_1 = sr.ReadObject("Area");
                            this.Area.Deserialize(obj_1, isStatic);
                            if ((HashID != 0)) {
                                sr.StringReader.Objects[HashID] = this.Area;
                            }
                        }
                    }
                }
                
                // Same resolution as Type; when no s_Inventory key is present the empty Inventory
                // from the reset is kept.
                if (sr.Exists("s_Inventory.ObjectID")) {
                    ValueID = sr.ReadInt64("s_Inventory.ObjectID");
                    if (((ValueID != 0) 
                                && ClassCreator.StaticObjects.ContainsKey(ValueID))) {
                        this.s_Inventory = ((Inventory)(ClassCreator.StaticObjects[ValueID]));
                    }
                }
                else {
                    if ((sr.Exists("s_Inventory") || sr.Exists("s_Inventory.Hash"))) {
                        HashID = sr.ReadInt32("s_Inventory.Hash");
                        if (((HashID != 0) 
                                    && sr.StringReader.Exists(HashID))) {
                            this.s_Inventory = ((Inventory)(sr.StringReader.Objects[HashID]));
                        }
                        else {
                            this.s_Inventory = new Inventory();
                            ReadItem obj_2;
                            obj_2 = sr.ReadObject("s_Inventory");
                            this.s_Inventory.Deserialize(obj_2, isStatic);
                            if ((HashID != 0)) {
                                sr.StringReader.Objects[HashID] = this.s_Inventory;
                            }
                        }
                    }
                }
                
                this.Name_TagID = sr.ReadInt64("Name");
                this.IsCompleted = sr.ReadBoolean("IsCompleted");
                this.ID = sr.ReadInt64("ID");
            }
        }
    }
}
