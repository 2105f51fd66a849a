/*
 * Holds a room's RoomType, upgrade level, DoubleInt coordinate and list of clItemType entries, and
 * persists it in several formats: plain binary, tagged binary with skippable fields, a packed list
 * of dictionaries, FileStringSaver line items, GStringWriter text, and mod patches. In each
 * writer, a nested object with a nonzero static id is stored as that id, one already written in
 * the same pass as a back reference, and any other object in full once. Readers resolve these
 * through ClassCreator's static tables and a per-read object map. Every writer and its reader must
 * handle the same fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;
using Global = LogicEngine.Global;

namespace LogicEngine
{
    public class OrangerieRoom : BaseRoom, IPackable, IClonable
    {
        /// <summary>
        /// Hook run by every constructor call, including those made inside Clone, UnPack and the
        /// deserializers, so it sees the object before any of its fields are filled in.
        /// </summary>
        public static Action<OrangerieRoom> OnObjectCreated;
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Index of this object's dictionary in the pack list during the pass identified by
        /// Pack_ID. Pack uses the two values together to tell whether this object has already been
        /// packed in the current pass.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Static id of this instance. Zero means it is not a shared static object. Pack also
        /// requires the id to be present in ClassCreator.StaticObjects before it writes only a
        /// reference.
        /// </summary>
        public long OrangerieRoom_ObjectID;
        private delegate void DReadOrangerieRoomField(GBufferReader br, OrangerieRoom obj);
        /// <summary>
        /// Field readers for the tagged binary format. Each field is stored under two string keys,
        /// and DeserializeFieldVersionSafe tries both before skipping the field.
        /// </summary>
        private static Dictionary<string, DReadOrangerieRoomField> ReadField = new Dictionary<string, DReadOrangerieRoomField>();

        public override long Static_ObjectID
        {
            get { return OrangerieRoom_ObjectID; }
        }

        static OrangerieRoom()
        {
            
#region Add ReadField
            // The delegate is stored under both hash strings that SerializeBinVersionSafe writes
            // ahead of the field, so either key alone finds it. Nested objects are read with
            // DeserializeBinVersionSafe so that they also use the tagged layout.
            ReadField[Utils.GetHash("Type", "RoomType")] = ReadField[Utils.GetHash(536144735723770943L, 3418044502366185546L)] = delegate(GBufferReader br, OrangerieRoom obj)
            {
                // The leading int is a tag. -1 means null, -2 means a long static id follows, and
                // any other value is the key that the writer took from the object's HashID.
                int dictVal = 0;
                dictVal = br.ReadInt32();
                if (dictVal == -1) {
                    obj.Type = null;
                }
                else if (dictVal == -2) {
                    long staticID = br.ReadInt64();
                    // A static id of zero or one missing from the table gives null. The id has
                    // already been consumed, so the stream stays aligned for the next field.
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        obj.Type = (RoomType)ClassCreator.StaticObjects[staticID];
                    else obj.Type = null;
                }
                else if (br.ContainReadObject(dictVal)) {
                    obj.Type = (RoomType)br.GetReadObject(dictVal);
                }
                else {
                    // First occurrence: the class name comes next in the stream, and ClassCreator
                    // builds the instance from it. The instance is registered under the key before
                    // its body is read, so references back to it from inside that body resolve to
                    // the same object.
                    obj.Type = ClassCreator.Create(br.ReadString()) as RoomType;
                    if (obj.Type != null) {
                        br.AddToReadObject(dictVal, obj.Type);
                        obj.Type.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // A plain int with no tag, written directly after the field header.
            ReadField[Utils.GetHash("UpgradeLevel", "int")] = ReadField[Utils.GetHash(2265527064893512041L, 1L)] = delegate(GBufferReader br, OrangerieRoom obj)
            {
                obj.UpgradeLevel = br.ReadInt32();
            };
            // Same tag scheme as Type: null, static id, reused key, or a new object registered
            // before its body is read.
            ReadField[Utils.GetHash("Coordinate", "DoubleInt")] = ReadField[Utils.GetHash(7470297957699726539L, 6317377258365694582L)] = delegate(GBufferReader br, OrangerieRoom obj)
            {
                int dictVal = 0;
                dictVal = br.ReadInt32();
                if (dictVal == -1) {
                    obj.Coordinate = null;
                }
                else if (dictVal == -2) {
                    long staticID = br.ReadInt64();
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        obj.Coordinate = (DoubleInt)ClassCreator.StaticObjects[staticID];
                    else obj.Coordinate = null;
                }
                else if (br.ContainReadObject(dictVal)) {
                    obj.Coordinate = (DoubleInt)br.GetReadObject(dictVal);
                }
                else {
                    obj.Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
                    if (obj.Coordinate != null) {
                        br.AddToReadObject(dictVal, obj.Coordinate);
                        obj.Coordinate.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // A count of -1 restores a null list, and zero gives an empty list. Each element then
            // carries its own tag as for a single reference, and null entries keep their
            // positions.
            ReadField[Utils.GetHash("UnlockedItems", "List<clItemType>")] = ReadField[Utils.GetHash(8606216775941743090L, 1405742100731796767L)] = delegate(GBufferReader br, OrangerieRoom obj)
            {
                int dictVal = 0;
                int cnt = 0;
                cnt = br.ReadInt32();
                if (cnt == -1) {
                    obj.UnlockedItems = null;
                }
                else {
                    obj.UnlockedItems = new List<clItemType>();
                    for (int i = 0; i < cnt; i++) {
                        dictVal = br.ReadInt32();
                        if (dictVal == -1) {
                            obj.UnlockedItems.Add(null);
                        }
                        else if (dictVal == -2) {
                            long staticID = br.ReadInt64();
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                obj.UnlockedItems.Add((clItemType)ClassCreator.StaticObjects[staticID]);
                            else obj.UnlockedItems.Add(null);
                        }
                        else if (br.ContainReadObject(dictVal)) {
                            obj.UnlockedItems.Add((clItemType)br.GetReadObject(dictVal));
                        }
                        else {
                            // If the class name cannot be built, null is stored at this slot and
                            // no body is read for it.
                            clItemType _arrayItem = ClassCreator.Create(br.ReadString()) as clItemType;
                            if (_arrayItem != null) {
                                br.AddToReadObject(dictVal, _arrayItem);
                                _arrayItem.DeserializeBinVersionSafe(br);
                            }
                            obj.UnlockedItems.Add(_arrayItem);
                        }
                    }
                }
            };
            
#endregion
        }

        /// <summary>
        /// New instances start with an empty list rather than null. The serializers write null and
        /// empty lists differently.
        /// </summary>
        public List<clItemType> UnlockedItems = new List<clItemType>();

        public OrangerieRoom()
        {
            // Runs before any copy or deserialization fills the fields, so handlers see only the
            // initial field values.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Passes false to the base class, whatever value goInDeep has. GetAbilityFieldList below
        /// forwards the caller's flag instead.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }


        ~OrangerieRoom()
        {
        }

        /// <summary>
        /// Copies references only. Afterwards both rooms share the same Type, Coordinate and
        /// UnlockedItems list instance, so adding to one room's list changes the other's. A null
        /// argument leaves this object unchanged.
        /// </summary>
        public void CopyFrom(OrangerieRoom obj) {
             if (obj == null) return;
             Type = obj.Type;
             UpgradeLevel = obj.UpgradeLevel;
             Coordinate = obj.Coordinate;
             UnlockedItems = obj.UnlockedItems;
        }

        /// <summary>
        /// Copy constructor used by all three Clone methods. Nested objects registered in
        /// ClassCreator.StaticObjects are shared by reference, and all other nested objects are
        /// copied through their own copy constructors. A null list stays null, and null list
        /// entries are kept at their positions.
        /// </summary>
        public OrangerieRoom(OrangerieRoom obj)
        {
                if (obj == null) return;
                if (obj.Type != null) {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                         Type = obj.Type;
                    else Type = new RoomType(obj.Type);
                } else Type = null;
                UpgradeLevel = obj.UpgradeLevel;
                if (obj.Coordinate != null) {
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Coordinate.Static_ObjectID))
                         Coordinate = obj.Coordinate;
                    else Coordinate = new DoubleInt(obj.Coordinate);
                } else Coordinate = null;
                if (obj.UnlockedItems != null) {
                    UnlockedItems = new List<LogicEngine.clItemType>();
                    // Builds a new list so that the clone and the source never share a list
                    // instance, unlike CopyFrom.
                    for (int i = 0; i <  obj.UnlockedItems.Count; i++) {
                        if (obj.UnlockedItems[i] != null) {
                            if (ClassCreator.StaticObjects.ContainsKey(obj.UnlockedItems[i].Static_ObjectID))
                                 UnlockedItems.Add((clItemType)obj.UnlockedItems[i]);
                            else UnlockedItems.Add(new clItemType(obj.UnlockedItems[i]));
                        }
                        else UnlockedItems.Add(null);
                    }
                } else UnlockedItems = null;
        }


        /// <summary>
        /// Empties the existing list in place rather than replacing it, so any code still holding
        /// this list also sees it empty.
        /// </summary>
        public override void Clear()
        {
            if (UnlockedItems != null)
                UnlockedItems.Clear();
            base.Clear();
        }

        public OrangerieRoom Clone()
        {
            return new OrangerieRoom(this);
        }
        public object CloneObject()
        {
            return new OrangerieRoom(this);
        }
        public BaseRoom CloneParent()
        {
            return new OrangerieRoom(this);
        }
        /// <summary>
        /// Starts a new pack pass with a fresh id from ClassCreator.NewPackID and returns the flat
        /// list. Because the root adds its own dictionary before any child adds one, UnPackObject
        /// can rebuild the graph starting from index 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Returns a reference string of the form "ClassName#number". The number is the static id
        /// for registered static objects, or the index in packList for objects packed in this pass.
        /// For example, an object already packed as entry 3 in this pass returns "OrangerieRoom#3"
        /// again without adding a second dictionary.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
                string objName = this.GetType().Name;
                if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                    return objName + "#" + Static_ObjectID;

                // Pack_ID equal to the current pass id means this object was already added during
                // this pass, so only its reference is returned. This also stops cycles from
                // recursing forever.
                if (this.Pack_ID == packID) {
                    return objName + "#" + this.Pack_Num;
                }
 
                Dictionary<string, object> objPack = new Dictionary<string, object>();
                int objNum = Global.AddItem(packList, objPack);

                // The pass id and index are recorded before any children are packed, so a child
                // that points back to this room receives a reference instead of recursing.
                this.Pack_ID = packID;
                this.Pack_Num = objNum;
                objPack["Pack_Num"] = objNum;
                if (this.Type != null) {
                    objPack["Type"] = this.Type.Pack(packList, packID);
                }
                // A zero level is omitted from the dictionary. UnPack then leaves the default
                // value, which is also zero.
                if (this.UpgradeLevel != 0) {
                    objPack["UpgradeLevel"] = this.UpgradeLevel;
                }
                if (this.Coordinate != null) {
                    objPack["Coordinate"] = this.Coordinate.Pack(packList, packID);
                }
                if (this.UnlockedItems != null) {
                    List<object> packArr = new List<object>();
                    foreach(clItemType arrVal in this.UnlockedItems) {
                        // Each element returns either a reference string or the result of its own
                        // Pack call. The element list keeps the same order as UnlockedItems.
                        packArr.Add(arrVal.Pack(packList, packID));
                    }
                    objPack["UnlockedItems"] = packArr;
                }
                return objName + "#" + objNum;
        }

        /// <summary>
        /// Needs a non-empty list whose first entry is not null. It returns null otherwise, and an
        /// empty objList is created for each call.
        /// </summary>
        public static OrangerieRoom UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (OrangerieRoom)UnPack(packList, 0L, objList);
            }
            return null;
        }

        /// <summary>
        /// Ids with nonzero upper 32 bits are treated as static ids and looked up directly. Smaller
        /// ids are indexes into packList. An unknown static id or an out-of-range index returns
        /// null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            } else {
                    int num = (int)id;
                    object obj;
                    // objList caches objects by index, so each packed entry becomes exactly one
                    // instance no matter how many references point to it.
                    if (objList.TryGetValue(num, out obj))
                        return obj;
                    if (num < packList.Count) {
                        Dictionary<string, object> objPack = packList[num];
                        OrangerieRoom res = new OrangerieRoom();

                        // The new room is cached before its fields are resolved, so a cycle
                        // through a child back to this index finds this instance.
                        objList[num] = res;
                        if (objPack.TryGetValue("Pack_Num", out obj))
                            res.Pack_Num = System.Convert.ToInt32(obj);
                        if (objPack.TryGetValue("Type", out obj))
                            res.Type = (RoomType)ClassCreator.UnPack(obj, packList, objList);
                        if (objPack.TryGetValue("UpgradeLevel", out obj))
                            res.UpgradeLevel = System.Convert.ToInt32(obj);
                        if (objPack.TryGetValue("Coordinate", out obj))
                            res.Coordinate = (DoubleInt)ClassCreator.UnPack(obj, packList, objList);
                        // The array is resized to the stored count, and each stored element is
                        // resolved through ClassCreator.UnPack in order.
                        if (objPack.TryGetValue("UnlockedItems", out obj)) {
                            List<object> objPackArr = (List<object>)obj;
                            res.UnlockedItems = new List<clItemType>(objPackArr.Count);
                            foreach(object objPackArrItem in objPackArr) {
                                  res.UnlockedItems.Add((clItemType)ClassCreator.UnPack(objPackArrItem, packList, objList));
                            }
                        }
                        return res;
                    }
            }
            return null;
        }

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compresses the same bytes that SerializeBin produces. DeserializeFromBinFileZip
            // reverses this by decompressing before parsing.
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// The writer is disposed once the bytes are copied out. Each call uses a fresh writer, so
        /// the record of saved objects starts empty each time.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter sw = new GBufferWriter())
            {
                this.SerializeBin(sw);
                return sw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter sw = new GBufferWriter())
            {
                this.SerializeBin(sw);
                return Utils.CompressData(sw.ToArray());
            }
        }

          /// <summary>
          /// Writes the class name, then Type, UpgradeLevel, Coordinate and UnlockedItems in that
          /// fixed order with no field headers. DeserializeBin reads the same order, so reordering
          /// fields here breaks every stored file. The byte[] readers skip the leading name before
          /// calling DeserializeBin. A nested object's name, which its own SerializeBin writes
          /// first, is what ClassCreator.Create reads back.
          /// </summary>
          public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("OrangerieRoom");
                if (Type == null) {
                    bw.Write(-1);
                } else if (Type.Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(Type.Static_ObjectID);
                } else {
                    // An object whose HashID is already recorded in this writer is written only as
                    // its key. The reader maps that key back to the instance it built the first
                    // time.
                    int dictVal = Type.HashID;
                    bw.Write(dictVal);
                    if (! bw.ContainSavedObject(dictVal)) {
                        bw.AddToSaveObject(dictVal);
                        Type.SerializeBin(bw);
                    }
                }
                bw.Write(UpgradeLevel);
                if (Coordinate == null) {
                    bw.Write(-1);
                } else if (Coordinate.Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(Coordinate.Static_ObjectID);
                } else {
                    int dictVal = Coordinate.HashID;
                    bw.Write(dictVal);
                    if (! bw.ContainSavedObject(dictVal)) {
                        bw.AddToSaveObject(dictVal);
                        Coordinate.SerializeBin(bw);
                    }
                }
                // A count of -1 marks a null list, so an empty list (count 0) and a null list
                // round-trip as different values.
                if (UnlockedItems == null) {
                    bw.Write(-1);
                } else {
                    bw.Write(UnlockedItems.Count);
                    for (int i = 0; i < UnlockedItems.Count; i ++) {
                         if (UnlockedItems[i] == null) {
                            bw.Write(-1);
                         } else if (UnlockedItems[i].Static_ObjectID != 0) {
                            bw.Write(-2);
                            bw.Write(UnlockedItems[i].Static_ObjectID);
                         } else {
                            int dictVal = UnlockedItems[i].HashID;
                            bw.Write(dictVal);
                            if (! bw.ContainSavedObject(dictVal)) {
                                bw.AddToSaveObject(dictVal);
                                UnlockedItems[i].SerializeBin(bw);
                            }
                         }
                    }
                }
        }
        public override void SerializeToBinFileVersionSafe(string fileName)
        {  File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter sw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(sw);
                return sw.ToArray();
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
         /// <summary>
         /// Writes the class name, the field count 4, and then one block per field. Each block
         /// holds two hash strings, a position placeholder and the value, in the same tag scheme as
         /// SerializeBin. The count must equal the number of blocks written, because the reader
         /// loops exactly that many times.
         /// </summary>
         public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("OrangerieRoom");
                bw.Write(4);
                bw.Write(Utils.GetHash(536144735723770943L, 3418044502366185546L));
                bw.Write(Utils.GetHash("Type", "RoomType"));
                // Writes the current offset as a placeholder. Once the value is written, the
                // placeholder is overwritten with the offset where the field ends, and the writer
                // moves back to that end.
                int _pos_0_ = bw.Position;
                bw.Write(_pos_0_);
                if (Type == null) {
                    bw.Write(-1);
                } else if (Type.Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(Type.Static_ObjectID);
                } else {
                    int dictVal = Type.HashID;
                    bw.Write(dictVal);
                    if (! bw.ContainSavedObject(dictVal)) {
                        bw.AddToSaveObject(dictVal);
                         Type.SerializeBinVersionSafe(bw);
                    }
                }
                // Backpatch step. Suppose the placeholder sits at offset 100 and the value takes 4
                // bytes ending at 108. Then 108 is written at offset 100 and the position returns
                // to 108. A reader that does not recognize the field jumps to 108.
                int _pos_;
                _pos_ = bw.Position;
                bw.Position = _pos_0_;
                bw.Write(_pos_);
                bw.Position = _pos_;
                // The first string is the one the reader tries first (fName), and the second is
                // its fallback (fHash). Both must match keys registered in the static constructor.
                bw.Write(Utils.GetHash(2265527064893512041L, 1L));
                bw.Write(Utils.GetHash("UpgradeLevel", "int"));
                _pos_0_ = bw.Position;
                bw.Write(_pos_0_);
                bw.Write(UpgradeLevel);
                _pos_ = bw.Position;
                bw.Position = _pos_0_;
                bw.Write(_pos_);
                bw.Position = _pos_;
                bw.Write(Utils.GetHash(7470297957699726539L, 6317377258365694582L));
                bw.Write(Utils.GetHash("Coordinate", "DoubleInt"));
                _pos_0_ = bw.Position;
                bw.Write(_pos_0_);
                if (Coordinate == null) {
                    bw.Write(-1);
                } else if (Coordinate.Static_ObjectID != 0) {
                    bw.Write(-2);
                    bw.Write(Coordinate.Static_ObjectID);
                } else {
                    int dictVal = Coordinate.HashID;
                    bw.Write(dictVal);
                    if (! bw.ContainSavedObject(dictVal)) {
                        bw.AddToSaveObject(dictVal);
                         Coordinate.SerializeBinVersionSafe(bw);
                    }
                }
                _pos_ = bw.Position;
                bw.Position = _pos_0_;
                bw.Write(_pos_);
                bw.Position = _pos_;
                // The list block is backpatched as a whole. A reader that cannot use it skips
                // every element, including nested objects, in a single jump.
                bw.Write(Utils.GetHash(8606216775941743090L, 1405742100731796767L));
                bw.Write(Utils.GetHash("UnlockedItems", "List<clItemType>"));
                _pos_0_ = bw.Position;
                bw.Write(_pos_0_);
                if (UnlockedItems == null) {
                    bw.Write(-1);
                } else {
                    bw.Write(UnlockedItems.Count);
                    for (int i = 0; i < UnlockedItems.Count; i ++) {
                         if (UnlockedItems[i] == null) {
                            bw.Write(-1);
                         } else if (UnlockedItems[i].Static_ObjectID != 0) {
                            bw.Write(-2);
                            bw.Write(UnlockedItems[i].Static_ObjectID);
                         } else {
                            int dictVal = UnlockedItems[i].HashID;
                            bw.Write(dictVal);
                            if (! bw.ContainSavedObject(dictVal)) {
                                bw.AddToSaveObject(dictVal);
                                UnlockedItems[i].SerializeBinVersionSafe(bw);
                            }
                         }
                    }
                }
                _pos_ = bw.Position;
                bw.Position = _pos_0_;
                bw.Write(_pos_);
                bw.Position = _pos_;
        }


        /// <summary>
        /// A missing file is ignored silently, and this object keeps its current state.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBin(File.ReadAllBytes(fileName));
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBinZip(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Skips the leading class name, which DeserializeBin(GBufferReader) does not read itself.
        /// Calling that overload directly on a full stream would misread the name as a field.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in the exact order SerializeBin writes them. Each call sets all four
        /// fields, replacing whatever values they held before.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
                int dictVal = 0;
                int cnt = 0;
                dictVal = br.ReadInt32();
                if (dictVal == -1) {
                    Type = null;
                } else if (dictVal == -2) {
                    long staticID = br.ReadInt64();
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        Type = (RoomType)ClassCreator.StaticObjects[staticID];
                    else Type = null;
                }
                else if (br.ContainReadObject(dictVal)) {
                    Type = (RoomType)br.GetReadObject(dictVal);
                }
                else {
                    // The class name comes next only for first occurrences. It is written by the
                    // nested object's SerializeBin, just as this class's own SerializeBin begins
                    // with its name.
                    Type = ClassCreator.Create(br.ReadString()) as RoomType;
                    if (Type != null) {
                        br.AddToReadObject(dictVal, Type);
                        Type.DeserializeBin(br);
                    }
                }
                UpgradeLevel = br.ReadInt32();
                dictVal = br.ReadInt32();
                if (dictVal == -1) {
                    Coordinate = null;
                } else if (dictVal == -2) {
                    long staticID = br.ReadInt64();
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        Coordinate = (DoubleInt)ClassCreator.StaticObjects[staticID];
                    else Coordinate = null;
                }
                else if (br.ContainReadObject(dictVal)) {
                    Coordinate = (DoubleInt)br.GetReadObject(dictVal);
                }
                else {
                    Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
                    if (Coordinate != null) {
                        br.AddToReadObject(dictVal, Coordinate);
                        Coordinate.DeserializeBin(br);
                    }
                }
                cnt = br.ReadInt32();
                if (cnt == -1) {
                    UnlockedItems = null;
                }
                else {
                    UnlockedItems = new List<clItemType>();
                    for (int i = 0; i < cnt; i++) {
                        dictVal = br.ReadInt32();
                        if (dictVal == -1) {
                            UnlockedItems.Add(null);
                        }
                        else if (dictVal == -2) {
                            long staticID = br.ReadInt64();
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                UnlockedItems.Add((clItemType)ClassCreator.StaticObjects[staticID]);
                            else UnlockedItems.Add(null);
                        }
                        else if (br.ContainReadObject(dictVal)) {
                            UnlockedItems.Add((clItemType)br.GetReadObject(dictVal));
                        }
                        else {
                            clItemType _arrayItem = ClassCreator.Create(br.ReadString()) as clItemType;
                            if (_arrayItem != null) {
                                br.AddToReadObject(dictVal, _arrayItem);
                                _arrayItem.DeserializeBin(br);
                            }
                            UnlockedItems.Add(_arrayItem);
                        }
                    }
                }
        }
        /// <summary>
        /// Unlike DeserializeBin(byte[]), this builds a new room, so OnObjectCreated fires before
        /// the data is applied.
        /// </summary>
        public static OrangerieRoom DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return OrangerieRoom.DeserializeObject(br);
            }
        }
        public static OrangerieRoom DeserializeObject(GBufferReader br)
        {
            OrangerieRoom newObj = new OrangerieRoom();
            newObj.DeserializeBin(br);
            return newObj;
        }
        /// <summary>
        /// Reads the field count, then that many field blocks. Any exception stops reading, is
        /// recorded through Error.AddError, and makes the method return false. Fields read before
        /// the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int cnt = br.ReadInt32();
                for (int i = 0; i < cnt; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Looks up the field reader under the first string, then under the second. If neither key
        /// is known, the reader jumps to the stored end offset, so fields added by other layouts
        /// are skipped rather than misread.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br) {
            string fName = br.ReadString();
            string fHash = br.ReadString();
            int fPos = br.ReadInt32();
            if (ReadField.ContainsKey(fName)) {
                ReadField[fName](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID OrangerieRoom." + fHash + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(fHash)) {
                ReadField[fHash](br, this);
                    return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName OrangerieRoom." + fHash + " not found. Goto next field.");
                // fPos is the end offset that the writer backpatched, so this jump lands on the
                // start of the next field block.
                br.Position = fPos;
        }


        
        /// <summary>
        /// The file is decompressed before the name prefix is skipped, matching
        /// SerializeToBinFileVersionSafeZip.
        /// </summary>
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
        /// Skips the class name written by SerializeBinVersionSafe and then reads the field count
        /// and blocks. The bool result of that call is not passed on here.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        public static OrangerieRoom DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return OrangerieRoom.DeserializeObjectVersionSafe(br);
            }
        }
        public static OrangerieRoom DeserializeObjectVersionSafe(GBufferReader br)
        {
            OrangerieRoom newObj = new OrangerieRoom();
            newObj.DeserializeBinVersionSafe(br);
            return newObj;
        }

        /// <summary>
        /// Counts the progress units that Save will emit, so a ProgressCalc can be sized before
        /// saving. The two MaxValue increments cover the object's opening and closing items. Each
        /// rule below follows the matching branch in Save.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) {
                pc.MaxValue++;
                if (Type != null) {
                    // A static reference costs one item. A nested object not yet in pc.ObjSet is
                    // counted in full by recursion. A repeat costs one back-reference item, just
                    // as Save writes the object once and references it afterwards.
                    if (Type.RoomType_ObjectID != 0) {
                        pc.IncMax(1);
                    } else {
                        if (! pc.ObjSet.Contains(Type.GetHashCode())) {
                           pc.ObjSet.Add(Type.GetHashCode());
                           Type.CalcMaxSize(pc);
                        } else pc.IncMax(1);
                    }
                }
                // A zero level adds nothing, because Save omits it.
                if (UpgradeLevel != 0) {
                    pc.IncMax(1);
                }
                if (Coordinate != null) {
                    if (Coordinate.DoubleInt_ObjectID != 0) {
                        pc.IncMax(1);
                    } else {
                        if (! pc.ObjSet.Contains(Coordinate.GetHashCode())) {
                           pc.ObjSet.Add(Coordinate.GetHashCode());
                           Coordinate.CalcMaxSize(pc);
                        } else pc.IncMax(1);
                    }
                }
                // The two units are the list's opening item and its Count item, and the one after
                // the loop is its closing item. For example, a list of three static items adds 2 +
                // 3 + 1 = 6.
                if (UnlockedItems != null) {
                    pc.IncMax(1);
                    pc.IncMax(1);
                    for (int i = 0; i < UnlockedItems.Count; i++) {
                        if (UnlockedItems[i] != null) {
                            if (UnlockedItems[i].clItemType_ObjectID != 0) {
                                pc.IncMax(1);
                            } else {
                                if (! pc.ObjSet.Contains(UnlockedItems[i].GetHashCode())) {
                                   pc.ObjSet.Add(UnlockedItems[i].GetHashCode());
                                   UnlockedItems[i].CalcMaxSize(pc);
                                } else pc.IncMax(1);
                            }
                        } else  pc.IncMax(1);
                    }
                    pc.IncMax(1);
                }
                pc.MaxValue++;
        }
        /// <summary>
        /// Counts the work first when a progress tracker is given, then builds the whole file in
        /// memory and writes it in a single call.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
                if (prg != null) this.CalcMaxSize(prg);
                byte[] dataArr = null;
                using (FileStringSaver fs = new FileStringSaver(prg))
                {
                    Save(fs, "OrangerieRoom", "3F6F6C7DB003DF20", ((uint)this.GetHashCode()).ToString(),  "");
                    dataArr = fs.ToArray();
                }
                File.WriteAllBytes(fileName, dataArr);
        }
        /// <summary>
        /// Writes through a FileStringSaver opened on the file name, rather than collecting the
        /// bytes in memory as Save does.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
                if (prg != null) this.CalcMaxSize(prg);
                using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                    Save(fs, "OrangerieRoom", "3F6F6C7DB003DF20", ((uint)this.GetHashCode()).ToString(), "");
                }
        }
        /// <summary>
        /// Emits an 'O' opening item, one item or nested block per non-default field, and an 'E'
        /// closing item whose FieldID is objID. Load stops at the first 'E' it meets, so each
        /// nested object must close with its own 'E'.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
                    // A nested field passes its field id here, so the header carries the class and
                    // field ids that Load checks. The root call and list elements use the shorter
                    // header.
                    if (objID != "")
                        fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "3F6F6C7DB003DF20", FieldID = objID, KeyValue = key, Hash = objHash});
                    else fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
                    if (this.Type != null) {
                        // A static Type is written as a single 'P' item carrying the id. Load
                        // resolves that id through ClassCreator.StaticObjects.
                        if (Type.RoomType_ObjectID != 0) {
                            fs.Write(new FSItem('P') {Name = "Type", ClassID = "2F6F555D8603684A", FieldType = "Class", FieldID = "0770C4CBE902D43F", StaticID = Type.RoomType_ObjectID.ToString()});
                        } else {
                             // On first sight the nested object is written in full and its hash
                             // code is recorded. Later sightings write a 'P' item with only the
                             // hash, which Load resolves through objects it has already loaded.
                             // This works because the full copy always comes earlier in the
                             // output.
                             if (! fs.ObjSet.Contains(Type.GetHashCode())) {
                                fs.ObjSet.Add(Type.GetHashCode());
                                Type.Save(fs, "Type", "0770C4CBE902D43F", ((uint)Type.GetHashCode()).ToString());
                             }
                             else fs.Write(new FSItem('P') {Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "2F6F555D8603684A", FieldType = "Class", FieldID = "0770C4CBE902D43F"});
                        }
                    }
                    // A zero level writes nothing, so after loading the field keeps whatever value
                    // the object already had.
                    if (this.UpgradeLevel != 0) {
                        fs.Write(new FSItem('P') { Name = "UpgradeLevel", FieldType = "Int", FieldID = "1F70C4DCBC02D969", Value = this.UpgradeLevel.ToString()});
                    }
                    if (this.Coordinate != null) {
                        if (Coordinate.DoubleInt_ObjectID != 0) {
                            fs.Write(new FSItem('P') {Name = "Coordinate", ClassID = "57ABD5254504B276", FieldType = "Class", FieldID = "67ABD469C704ACCB", StaticID = Coordinate.DoubleInt_ObjectID.ToString()});
                        } else {
                             if (! fs.ObjSet.Contains(Coordinate.GetHashCode())) {
                                fs.ObjSet.Add(Coordinate.GetHashCode());
                                Coordinate.Save(fs, "Coordinate", "67ABD469C704ACCB", ((uint)Coordinate.GetHashCode()).ToString());
                             }
                             else fs.Write(new FSItem('P') {Name = "Coordinate", Hash = ((uint)Coordinate.GetHashCode()).ToString(), ClassID = "57ABD5254504B276", FieldType = "Class", FieldID = "67ABD469C704ACCB"});
                        }
                    }
                    if (this.UnlockedItems != null) {
                        // The list is wrapped in its own 'O' and 'E' items carrying the list's
                        // field id. Load uses that matching 'E' to know where the list ends.
                        fs.Write(new FSItem('O') {Name = "UnlockedItems", FieldID = "776F6C8F5E03E1F2", ListType = "List", FieldType = "Class", ClassID = "138232FE1FEE1D1F", Hash = ((uint)this.UnlockedItems.GetHashCode()).ToString()});
                        fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = this.UnlockedItems.Count.ToString()});
                        for (int ariIdx = 0; ariIdx < UnlockedItems.Count; ariIdx ++) {
                            if (UnlockedItems[ariIdx] != null) {
                                if (UnlockedItems[ariIdx].clItemType_ObjectID != 0) {
                                    fs.Write(new FSItem('P') {Name = "UnlockedItems[" + ariIdx + "]", StaticID = UnlockedItems[ariIdx].clItemType_ObjectID.ToString()});
                                } else {
                                     if (! fs.ObjSet.Contains(UnlockedItems[ariIdx].GetHashCode())) {
                                        fs.ObjSet.Add(UnlockedItems[ariIdx].GetHashCode());
                                        // Elements are saved with an empty objID, so their closing
                                        // 'E' has an empty FieldID and cannot be mistaken for the
                                        // list's closing item.
                                        UnlockedItems[ariIdx].Save(fs, "UnlockedItems[" + ariIdx + "]", "", ((uint)UnlockedItems[ariIdx].GetHashCode()).ToString());
                                     }
                                     else fs.Write(new FSItem('P') {Name = "UnlockedItems[" + ariIdx + "]", Hash = ((uint)UnlockedItems[ariIdx].GetHashCode()).ToString()});
                                }
                            } else {
                                // A null element is written explicitly so element positions are
                                // kept. It has no static id or hash, so Load stores null at that
                                // index.
                                fs.Write(new FSItem('P') {Name = "UnlockedItems[" + ariIdx + "]", Value = "null"});
                            }
                        }
                        fs.Write(new FSItem('E') {Name = "UnlockedItems", FieldID = "776F6C8F5E03E1F2"});
                    }
                    fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
        }
        /// <summary>
        /// Does nothing when the file is missing. Otherwise it reads the whole file into memory
        /// before parsing.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
         {
                if (File.Exists(fileName)) {
                    using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                               this.Load(fs);
                }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
         {
                if (File.Exists(fileName)) {
                    using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                               this.Load(fs);
                }
        }
        /// <summary>
        /// Reads items until this object's own closing 'E' or the end of input, and dispatches on
        /// FieldID. Unknown field ids are ignored one item at a time. A nested object consumes its
        /// items through its own Load call, so control returns here after that object's 'E'.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsItem = sr.Read();
                if (fsItem.Mode == 'E') break;
                switch (fsItem.FieldID) {
                    case "0770C4CBE902D43F":
                        FSItem tType = fsItem;
                        // The field id alone is not trusted. The item must also carry the expected
                        // field type and class id before it is used as a RoomType.
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "2F6F555D8603684A") {
                                if (tType.Mode == 'E' && tType.FieldID == "0770C4CBE902D43F") {
                                    // read empty string
                                } else {
                                    long staticID = 0;
                                    uint uniqueID = 0;
                                    RoomType val = null;
                                    if (!string.IsNullOrEmpty(tType.StaticID) && tType.StaticID != "0")
                                        long.TryParse(tType.StaticID, out staticID);
                                    // Resolution order is static id first, then an object already
                                    // loaded under the same hash. Failing both, a new object is
                                    // built, but only when the item opens a full block ('O'), not
                                    // when it is a bare 'P' reference.
                                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                        val = (RoomType)ClassCreator.StaticObjects[staticID];
                                    else {
                                        if (!string.IsNullOrEmpty(tType.Hash) && tType.Hash != "0")
                                                uint.TryParse(tType.Hash, out uniqueID);
                                        if (uniqueID != 0 && sr.Exists(uniqueID)) val = (RoomType)sr.Objects[uniqueID];
                                        else if (tType.Mode != 'P') {
                                            val = new RoomType();
                                            // Registered under its hash before its body is loaded,
                                            // so references back to it from inside the body
                                            // resolve to this instance.
                                            if (uniqueID != 0) sr.Objects[uniqueID] = val;
                                            val.Load(sr);
                                        }
                                    }
                                    // An unresolved 'P' reference leaves val as null, so the field
                                    // is set to null rather than kept.
                                    Type = val;
                                }
                        } else {
                                if (tType.Mode == 'E' && (tType.Mode != 'E' || tType.FieldID == "0770C4CBE902D43F")) {
                                } else {
                                    // On a type or class mismatch, items are consumed until the
                                    // closing item with this field id, so the nested block does
                                    // not leak into the outer loop.
                                    do {
                                        tType = sr.Read();
                                        if (tType.Mode == 'E' && tType.FieldID == "0770C4CBE902D43F")
                                            break;
                                    } while (!sr.EndFile);
                                }
                        }
                        break;
                    case "1F70C4DCBC02D969":
                        FSItem tUpgradeLevel = fsItem;
                        if (fsItem.FieldType == "Int") {
                                if (tUpgradeLevel.Mode == 'E' && tUpgradeLevel.FieldID == "1F70C4DCBC02D969") {
                                    // read empty string
                                } else {
                                    // AsInt converts the item's text value. The saver emits this
                                    // item only for nonzero levels.
                                    this.UpgradeLevel = tUpgradeLevel.AsInt();
                                }
                        } else {
                                if (tUpgradeLevel.Mode == 'E' && (tUpgradeLevel.Mode != 'E' || tUpgradeLevel.FieldID == "1F70C4DCBC02D969")) {
                                } else {
                                    do {
                                        tUpgradeLevel = sr.Read();
                                        if (tUpgradeLevel.Mode == 'E' && tUpgradeLevel.FieldID == "1F70C4DCBC02D969")
                                            break;
                                    } while (!sr.EndFile);
                                }
                        }
                        break;
                    case "67ABD469C704ACCB":
                        FSItem tCoordinate = fsItem;
                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "57ABD5254504B276") {
                                if (tCoordinate.Mode == 'E' && tCoordinate.FieldID == "67ABD469C704ACCB") {
                                    // read empty string
                                } else {
                                    long staticID = 0;
                                    uint uniqueID = 0;
                                    DoubleInt val = null;
                                    if (!string.IsNullOrEmpty(tCoordinate.StaticID) && tCoordinate.StaticID != "0")
                                        long.TryParse(tCoordinate.StaticID, out staticID);
                                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                        val = (DoubleInt)ClassCreator.StaticObjects[staticID];
                                    else {
                                        if (!string.IsNullOrEmpty(tCoordinate.Hash) && tCoordinate.Hash != "0")
                                                uint.TryParse(tCoordinate.Hash, out uniqueID);
                                        if (uniqueID != 0 && sr.Exists(uniqueID)) val = (DoubleInt)sr.Objects[uniqueID];
                                        else if (tCoordinate.Mode != 'P') {
                                            val = new DoubleInt();
                                            if (uniqueID != 0) sr.Objects[uniqueID] = val;
                                            val.Load(sr);
                                        }
                                    }
                                    Coordinate = val;
                                }
                        } else {
                                if (tCoordinate.Mode == 'E' && (tCoordinate.Mode != 'E' || tCoordinate.FieldID == "67ABD469C704ACCB")) {
                                } else {
                                    do {
                                        tCoordinate = sr.Read();
                                        if (tCoordinate.Mode == 'E' && tCoordinate.FieldID == "67ABD469C704ACCB")
                                            break;
                                    } while (!sr.EndFile);
                                }
                        }
                        break;
                    case "776F6C8F5E03E1F2":
                        FSItem tUnlockedItems = fsItem;
                        // The list is read only when the list type, field type and class id all
                        // match. Otherwise the code falls through to the skip loop below.
                        if (tUnlockedItems.ListType == "List" && tUnlockedItems.FieldType == "Class" && tUnlockedItems.ClassID == "138232FE1FEE1D1F") {
                                int i0 = 0;
                                tUnlockedItems = sr.Read();
                                // The item after the list header is the Count item. If its value
                                // does not parse, the count is 0 and no elements are read.
                                int.TryParse(tUnlockedItems.Value, out i0);
                                // The list is pre-filled with nulls, so each slot can be assigned
                                // by index and slots never filled stay null.
                                this.UnlockedItems = new List<clItemType>(new clItemType[i0]);
                                for (int ariIdx = 0; ariIdx < i0; ariIdx ++) {
                                    FSItem tUnlockedItems_ariIdx = sr.Read();
                                    tUnlockedItems = tUnlockedItems_ariIdx;
                                    // Stops early if the list's closing item arrives before the
                                    // stated count is reached.
                                    if (tUnlockedItems_ariIdx.Mode == 'E' && tUnlockedItems_ariIdx.FieldID == "776F6C8F5E03E1F2")
                                        break;
                                    long staticID = 0;
                                    uint uniqueID = 0;
                                    clItemType val = null;
                                    if (!string.IsNullOrEmpty(tUnlockedItems_ariIdx.StaticID) && tUnlockedItems_ariIdx.StaticID != "0")
                                        long.TryParse(tUnlockedItems_ariIdx.StaticID, out staticID);
                                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                        val = (clItemType)ClassCreator.StaticObjects[staticID];
                                    else {
                                        if (!string.IsNullOrEmpty(tUnlockedItems_ariIdx.Hash) && tUnlockedItems_ariIdx.Hash != "0")
                                                uint.TryParse(tUnlockedItems_ariIdx.Hash, out uniqueID);
                                        if (uniqueID != 0 && sr.Exists(uniqueID)) val = (clItemType)sr.Objects[uniqueID];
                                        else if (tUnlockedItems_ariIdx.Mode != 'P') {
                                            val = new clItemType();
                                            if (uniqueID != 0) sr.Objects[uniqueID] = val;
                                            val.Load(sr);
                                        }
                                    }
                                    this.UnlockedItems[ariIdx] = val;
                                }
                        }
                        // Consumes the rest of the list through its closing item. For an empty
                        // list the last item read is Count, so this loop reads the closing item.
                        // After a full read, the last item read is an element, and the next item
                        // read is the closing item.
                        if (tUnlockedItems.Mode != 'E' || (tUnlockedItems.Mode == 'E' && tUnlockedItems.FieldID != "776F6C8F5E03E1F2")) {
                                do {
                                    tUnlockedItems = sr.Read();
                                    if (tUnlockedItems.Mode == 'E' && tUnlockedItems.FieldID == "776F6C8F5E03E1F2")
                                        break;
                                } while (!sr.EndFile);
                        }
                        break;
                }

            }
        }


        public override void LoadMod(string data)
        {
           // Parses the string and applies the object named OrangerieRoom only if it has fields.
           // The root object is freed in finally, whether applying succeeds or throws.
           using (GStringReader fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    ReadItem sr = fs.RootObject.ReadObject("OrangerieRoom");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
                            this.LoadMod(sr);
                        }
                    } catch (Exception ex) {
                        throw ex;
                    } finally {
                        fs.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Applies a patch. Only fields present in sr change, and everything else keeps its current
        /// value.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
                if (sr == null) return;
                long refValue = 0;
                ReadItem oLoad = null;
                ReadItem sarrLoad = null;
                    if (sr.Exists("Type")) {
                        oLoad = sr.ReadObject("Type");
                        if (oLoad != null) {
                            // With ValueID, the field is rebound to the shared object from
                            // AllStaticObjects, and an unknown id leaves the field unchanged.
                            // Without ValueID, the patch is applied to the existing object in
                            // place.
                            if (oLoad.Exists("ValueID")) {
                                refValue = oLoad.ReadInt64("ValueID");
                                if (refValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refValue))
                                    Type = (RoomType)ClassCreator.AllStaticObjects[refValue];
                            } else Type.LoadMod(oLoad);
                        }
                    }
                    if (sr.Exists("UpgradeLevel")) {
                       UpgradeLevel = sr.ReadInt32("UpgradeLevel");
                    }
                    if (sr.Exists("Coordinate")) {
                        oLoad = sr.ReadObject("Coordinate");
                        if (oLoad != null) {
                            if (oLoad.Exists("ValueID")) {
                                refValue = oLoad.ReadInt64("ValueID");
                                if (refValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refValue))
                                    Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[refValue];
                            } else Coordinate.LoadMod(oLoad);
                        }
                    }
                    // List entries are matched by StaticObjectID. Entries with no id or id 0 are
                    // ignored.
                    sarrLoad = sr.ReadObject("UnlockedItems");
                    if (sarrLoad != null) {
                        foreach (var oLoadPair in sarrLoad.Fields) {
                            long valID = 0;
                            if (oLoadPair.Value.Exists("StaticObjectID")) {
                                valID = oLoadPair.Value.ReadInt64("StaticObjectID");
                            }
                            if (valID != 0) {
                                clItemType val = null;
                                // A linear search by static id, taking the first match.
                                foreach (var valItem in UnlockedItems) {
                                    if (valItem.Static_ObjectID == valID) {
                                        val = valItem; break;
                                    }
                                }
                                if (val != null) {
                                    val.LoadMod(oLoadPair.Value);
                                } else if (sr.Exists("UnlockedItems")) {
                                    val = new clItemType();
                                   val.LoadMod(oLoadPair.Value);
                                   this.UnlockedItems.Add(val);
                                   if (oLoadPair.Value.Exists("StaticObjectID")) {
                                        val.clItemType_ObjectID = oLoadPair.Value.ReadInt64("StaticObjectID");
                                        ClassCreator.StaticObjects[val.clItemType_ObjectID] = val;
                                        ClassCreator.AllStaticObjects[val.clItemType_ObjectID] = val;
                                   }
                                }
                            }
                        }
                    }

        }
        /// <summary>
        /// Same parse, apply and free sequence as LoadMod(string), but it calls InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
           using (GStringReader fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    ReadItem sr = fs.RootObject.ReadObject("OrangerieRoom");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
                            this.InitMod(sr);
                        }
                    } catch (Exception ex) {
                        throw ex;
                    } finally {
                        fs.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// A narrower pass than LoadMod. It only rebinds Type and Coordinate through ValueID and
        /// runs InitMod on list items that already exist with a matching static id. It never
        /// patches Type or Coordinate in place, never changes UpgradeLevel, and never adds items.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
                if (sr == null) return;
                long refValue = 0;
                ReadItem oLoad = null;
                ReadItem sarrLoad = null;
                    if (sr.Exists("Type")) {
                        oLoad = sr.ReadObject("Type");
                        if (oLoad != null) {
                            if (oLoad.Exists("ValueID")) {
                                refValue = oLoad.ReadInt64("ValueID");
                                if (refValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refValue))
                                    Type = (RoomType)ClassCreator.AllStaticObjects[refValue];
                            }
                        }
                    }
                    if (sr.Exists("Coordinate")) {
                        oLoad = sr.ReadObject("Coordinate");
                        if (oLoad != null) {
                            if (oLoad.Exists("ValueID")) {
                                refValue = oLoad.ReadInt64("ValueID");
                                if (refValue != 0 && ClassCreator.AllStaticObjects.ContainsKey(refValue))
                                    Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[refValue];
                            }
                        }
                    }
                    sarrLoad = sr.ReadObject("UnlockedItems");
                    if (sarrLoad != null) {
                        foreach (var oLoadPair in sarrLoad.Fields) {
                            long valID = 0;
                            if (oLoadPair.Value.Exists("StaticObjectID")) {
                                valID = oLoadPair.Value.ReadInt64("StaticObjectID");
                            }
                            if (valID != 0) {
                                clItemType val = null;
                                foreach (var valItem in UnlockedItems) {
                                    if (valItem.Static_ObjectID == valID) {
                                        val = valItem; break;
                                    }
                                }
                                if (val != null) {
                                   val.InitMod(oLoadPair.Value);
                                }
                            }
                        }
                    }

        }

        /// <summary>
        /// An empty tag name falls back to the class name, both here and in the overload below.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "OrangerieRoom";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a tagged object starting with a fixed ClassID. Deserialize(string) checks that
        /// ClassID before filling the object. References are written as ObjectID fields for static
        /// objects or as Hash fields followed by the full object the first time. UpgradeLevel is
        /// always written here, even when it is zero.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "OrangerieRoom";
            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 4570991433884098336L);
                if (this.Type != null) {
                    if (Type.RoomType_ObjectID != 0) {
                        sw.WriteField("Type.ObjectID", Type.RoomType_ObjectID);
                    } else {
                        // The hash is written before the body, and the body is written only the
                        // first time this writer sees that hash. Deserialize uses the hash to map
                        // later copies to the instance it built first.
                        sw.WriteField("Type.Hash", Type.GetHashCode());
                        if (! sw.ObjSet.Contains(Type.GetHashCode())) {
                            Type.Serialize(sw, "Type");
                            sw.ObjSet.Add(Type.GetHashCode());
                        }
                    }
                }
                sw.WriteField("UpgradeLevel", this.UpgradeLevel);
                if (this.Coordinate != null) {
                    if (Coordinate.DoubleInt_ObjectID != 0) {
                        sw.WriteField("Coordinate.ObjectID", Coordinate.DoubleInt_ObjectID);
                    } else {
                        sw.WriteField("Coordinate.Hash", Coordinate.GetHashCode());
                        if (! sw.ObjSet.Contains(Coordinate.GetHashCode())) {
                            Coordinate.Serialize(sw, "Coordinate");
                            sw.ObjSet.Add(Coordinate.GetHashCode());
                        }
                    }
                }
                if (this.UnlockedItems != null) {
                    sw.WriteObject("UnlockedItems");
                    sw.WriteField("Count", UnlockedItems.Count);
                    for (int ariIdx = 0; ariIdx < UnlockedItems.Count; ariIdx ++) {
                        // Null elements write nothing. On reading, the slot stays null because the
                        // list is pre-filled to Count.
                        if (UnlockedItems[ariIdx] != null) {
                            if (UnlockedItems[ariIdx].clItemType_ObjectID != 0) {
                                sw.WriteField("UnlockedItems[" + ariIdx + "].ObjectID", UnlockedItems[ariIdx].clItemType_ObjectID);
                            } else {
                                 sw.WriteField("UnlockedItems[" + ariIdx + "].Hash", UnlockedItems[ariIdx].GetHashCode());
                                 if (! sw.ObjSet.Contains(UnlockedItems[ariIdx].GetHashCode())) {
                                    UnlockedItems[ariIdx].Serialize(sw, "UnlockedItems[" + ariIdx + "]");
                                    sw.ObjSet.Add(UnlockedItems[ariIdx].GetHashCode());
                                 }
                            }
                        }
                    }
                    sw.WriteEndObject("UnlockedItems");
                }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or no object under the tag. If the object exists
        /// but its ClassID differs, an empty new room is returned instead of null.
        /// </summary>
        public static OrangerieRoom Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "OrangerieRoom";
            using (GStringReader fs = new GStringReader(data))
            {
                if (fs.RootObject != null)
                {
                    ReadItem sr = fs.RootObject.ReadObject( tag_name);
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
                            OrangerieRoom obj = new OrangerieRoom();
                            if (sr.ReadInt64("ClassID") == 4570991433884098336L) {
                                  obj.Deserialize(sr, isStatic);
                            }
                            return obj;
                        }
                    } catch (Exception ex) {
                        throw ex;
                    } finally {
                        fs.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Resets Type and Coordinate to null and the list to empty before reading, so absent
        /// fields end up cleared rather than kept. A null sr leaves the object in that reset state.
        /// Static references are looked up in StaticObjects, while the mod loaders use
        /// AllStaticObjects.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            Coordinate = null;
            UnlockedItems = new List<LogicEngine.clItemType>();
            if (sr != null)
            {
                int hashVal = 0;
                long refValue = 0;
                ReadItem subItem = null;
                // Only a static load takes the id. The instance is registered in AllStaticObjects
                // only if no object holds that id yet, so the first registration is kept.
                if (sr.Exists("StaticObjectID") && isStatic) {
                    OrangerieRoom_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (OrangerieRoom_ObjectID != 0 && ! ClassCreator.AllStaticObjects.ContainsKey(OrangerieRoom_ObjectID))
                        ClassCreator.AllStaticObjects[OrangerieRoom_ObjectID] = this;
                }
                int cnt;
                    if (sr.Exists("Type.ObjectID")) {
                        refValue = sr.ReadInt64("Type.ObjectID");
                        if (refValue != 0 && ClassCreator.StaticObjects.ContainsKey(refValue))
                            Type = (RoomType)ClassCreator.StaticObjects[refValue];
                    }
                    else if (sr.Exists("Type") || sr.Exists("Type.Hash")) {
                        // A hash seen earlier in this reader reuses that instance. Otherwise a new
                        // object is built from the sub-item and registered under the hash after
                        // its body has been read.
                        hashVal = sr.ReadInt32("Type.Hash");
                        if (hashVal != 0 && sr.StringReader.Exists(hashVal))
                            Type = (RoomType)sr.StringReader.Objects[hashVal];
                        else {
                            Type = new RoomType();
                            subItem = sr.ReadObject("Type");
                            Type.Deserialize(subItem, isStatic);
                            if (hashVal != 0) sr.StringReader.Objects[hashVal] = Type;
                        }
                    }
                    UpgradeLevel = sr.ReadInt32("UpgradeLevel");
                    if (sr.Exists("Coordinate.ObjectID")) {
                        refValue = sr.ReadInt64("Coordinate.ObjectID");
                        if (refValue != 0 && ClassCreator.StaticObjects.ContainsKey(refValue))
                            Coordinate = (DoubleInt)ClassCreator.StaticObjects[refValue];
                    }
                    else if (sr.Exists("Coordinate") || sr.Exists("Coordinate.Hash")) {
                        hashVal = sr.ReadInt32("Coordinate.Hash");
                        if (hashVal != 0 && sr.StringReader.Exists(hashVal))
                            Coordinate = (DoubleInt)sr.StringReader.Objects[hashVal];
                        else {
                            Coordinate = new DoubleInt();
                            subItem = sr.ReadObject("Coordinate");
                            Coordinate.Deserialize(subItem, isStatic);
                            if (hashVal != 0) sr.StringReader.Objects[hashVal] = Coordinate;
                        }
                    }
                // The list is rebuilt to Count entries filled with nulls. Each index is then
                // filled from an ObjectID field, a hash already read, or a nested sub-object, and
                // indexes with none of these stay null.
                subItem = sr.ReadObject("UnlockedItems");
                if (subItem != null) {
                    cnt = subItem.ReadInt32("Count");
                    UnlockedItems =  new List<clItemType>(new clItemType[cnt]);
                    for (int ariIdx = 0; ariIdx < cnt; ariIdx++) {
                        if (subItem.Exists("UnlockedItems[" + ariIdx + "].ObjectID")) {
                            refValue = subItem.ReadInt64("UnlockedItems[" + ariIdx + "].ObjectID");
                            if (refValue != 0 && ClassCreator.StaticObjects.ContainsKey(refValue))
                                UnlockedItems[ariIdx] = (clItemType)ClassCreator.StaticObjects[refValue];
                        }
                        else if (subItem.Exists("UnlockedItems[" + ariIdx + "]") || subItem.Exists("UnlockedItems[" + ariIdx + "].Hash")) {
                            hashVal =  subItem.ReadInt32("UnlockedItems[" + ariIdx + "].Hash");
                            if (hashVal != 0 && subItem.StringReader.Exists(hashVal))
                                UnlockedItems[ariIdx] = (clItemType)subItem.StringReader.Objects[hashVal];
                            else {
                                UnlockedItems[ariIdx] = new LogicEngine.clItemType();
                                var ariItem = subItem.ReadObject("UnlockedItems[" + ariIdx + "]");
                                UnlockedItems[ariIdx].Deserialize(ariItem, isStatic);
                                if (hashVal != 0) subItem.StringReader.Objects[hashVal] = UnlockedItems[ariIdx];
                            }
                        }
                    }
                }
            }
        }
    }
}
