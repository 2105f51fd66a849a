/*
 * Defines a room-type asset and all the ways it is persisted: a fixed-order binary format, a
 * VersionSafe binary format with per-field keys and skip offsets, a packed list-of-dictionaries
 * form, a tagged record format built from FSItem records, and a key-value string format with mod
 * overlays. Each format carries the same fields: ID, the name and description tag ids, the
 * RoomActions list, RoomCost, the tooltip tag id and the UnlockingChapter reference. A reference
 * to another object is written either as a static object id, resolved later through
 * ClassCreator.StaticObjects, or as an identity key whose body is written only the first time it
 * appears, so a shared object is rebuilt once. Readers must take fields in the exact order their
 * writer produced them. The exception is the VersionSafe reader, which looks each field up by key
 * in the ReadField table that the static constructor fills.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;




namespace LogicEngine
{
/// <summary>
/// Besides its data, the class answers two game-state queries (IsBuilt and GetActionCost). It also
/// has three clone entry points, and all three go through the copy constructor.
/// </summary>
public class RoomType : Asset, IPackable, IClonable
{
    /// <summary>
    /// Signature of one ReadField entry: it reads a single field's payload, starting at the
    /// reader's current position, into the given instance.
    /// </summary>
    private delegate void DReadRoomTypeField(GBufferReader br, RoomType obj);
    /// <summary>
    /// Hook that the parameterless constructor runs for each new instance. UnPack,
    /// DeserializeObject, DeserializeObjectVersionSafe and the copy constructor all construct
    /// through new RoomType() or this(), so it fires for those objects too.
    /// </summary>
    public static Action<RoomType> OnObjectCreated;
    /// <summary>
    /// Index of this object in the pack list of the most recent Pack run. It means something only
    /// while Pack_ID still equals that run's id.
    /// </summary>
    public int Pack_Num;
    /// <summary>
    /// Id of the last Pack run that visited this object. Pack compares it with the current run id,
    /// and on a match it returns a back-reference instead of packing the object a second time.
    /// </summary>
    public long Pack_ID;
    /// <summary>
    /// Static id returned by Static_ObjectID. Deserialize sets it only when isStatic is true and
    /// the data contains StaticObjectID; otherwise it stays zero.
    /// </summary>
    public long RoomType_ObjectID;
    /// <summary>
    /// Maps a field key to its reader for the VersionSafe format. Each field is registered under
    /// two keys, one built from its name and type strings and one built from two numbers, so
    /// whichever key the stream carries finds the same reader.
    /// </summary>
    private static Dictionary<string, DReadRoomTypeField> ReadField;
    public int RoomCost;
    /// <summary>
    /// Optional filter applied to the looked-up tooltip text. When it is null, TooltipDescription
    /// returns the raw tag value.
    /// </summary>
    public DOnGetTagValue<RoomType> OnGetTag_TooltipDescription;
    /// <summary>
    /// Tag id that TooltipDescription resolves through TagValues. Save and CalcMaxSize leave it out
    /// when it is zero.
    /// </summary>
    public long TooltipDescription_TagID;
    /// <summary>
    /// Every writer emits this reference as a static id when it has one, and by identity otherwise,
    /// so a chapter shared by several rooms is written only once per stream.
    /// </summary>
    public CampaignMap UnlockingChapter;

    /// <summary>
    /// Returns true when at least one room in SM.Game.Spire.Rooms has a Type equal to this
    /// instance. The search is linear in the number of rooms.
    /// </summary>
    public bool IsBuilt()
    {
        return SM.Game.Spire.Rooms.Find(room => room.Type == this) != null;
    }

    /// <summary>
    /// Returns the first RoomActions entry whose Asset equals the given asset, or null when no
    /// entry matches.
    /// </summary>
    public RoomActionCost GetActionCost(Asset asset)
    {
        return RoomActions.Find(cost => cost.Asset == asset);
    }

    public override string EditorObjectName { get; set; }

    /// <summary>
    /// Exposes RoomType_ObjectID to the serializers. When the value is nonzero and present in
    /// ClassCreator.StaticObjects, Pack emits a reference instead of a body.
    /// </summary>
    public override long Static_ObjectID
    {
        get
        {
            return RoomType_ObjectID;
        }
    }

    /// <summary>
    /// Fills ReadField before first use of the class. Each entry reads exactly the payload that
    /// SerializeBinVersionSafe writes for the same field.
    /// </summary>
    static RoomType()
    {
        ReadField = new Dictionary<string, DReadRoomTypeField>();

                        // Both keys of a pair share one anonymous reader. Adding a field therefore
                        // means registering both keys here and writing both in
                        // SerializeBinVersionSafe.
                        ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = delegate (GBufferReader br, RoomType obj)
                        {
                            obj.ID = br.ReadInt64();
                        };

                        ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = delegate (GBufferReader br, RoomType obj)
                        {
                            obj.Name_TagID = br.ReadInt64();
                        };

                        ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = delegate (GBufferReader br, RoomType obj)
                        {
                            obj.Description_TagID = br.ReadInt64();
                        };
                    
                    // A count of -1 means the list itself was null. Each element then starts with
                    // a marker: -1 for a null entry, -2 followed by a static id, or an identity
                    // key. That key either names an object already read from this stream, or is
                    // followed by a type name and the object's own fields.
                    ReadField[Utils.GetHash("RoomActions", "List<RoomActionCost>")] = ReadField[Utils.GetHash(5723896476099380625L, 8029734030251618766L)] = delegate (GBufferReader br, RoomType obj)
                    {
                        int ClassID = 0;
                        int Count = 0;
                        Count = br.ReadInt32();
                        if(Count == -1)
                        {
                            obj.RoomActions = null;
                            return;
                        }

                        obj.RoomActions = new List<RoomActionCost>();
                        for(int i = 0; i < Count; i++)
                        {
                            ClassID = br.ReadInt32();
                            if(ClassID == -1)
                            {
                                        obj.RoomActions.Add(null);
                                    }
                                
                            else if(ClassID == -2)
                            {
                                    long StaticID = br.ReadInt64();
                                    // A static id of zero, or one not registered in StaticObjects,
                                    // adds a null entry instead of failing, so the list keeps its
                                    // written length.
                                    if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                                    {
                                        ((List<RoomActionCost>)obj.RoomActions).Add((RoomActionCost)ClassCreator.StaticObjects[StaticID]);
                                    }
                                    else
                                    {
                                        obj.RoomActions.Add(null);
                                    }
                                }
                            else if (br.ContainReadObject(ClassID))
                            {
                                            obj.RoomActions.Add((RoomActionCost)br.GetReadObject(ClassID));
                                        }
                                    
                            else
                            {
                                // ClassCreator.Create builds an instance from the type name. If
                                // the result is not a RoomActionCost, the entry added is null.
                                RoomActionCost temp = ClassCreator.Create(br.ReadString()) as RoomActionCost;
                                if(temp != null)
                                {
                                    // The new object is registered under its key before its fields
                                    // are read. A later or nested reference to the same key then
                                    // gets this instance instead of a second copy.
                                    br.AddToReadObject(ClassID, temp);
                                    temp.DeserializeBinVersionSafe(br);
                                }

                                            obj.RoomActions.Add(temp);
                                        }
                                    }
                                };

                        ReadField[Utils.GetHash("RoomCost", "int")] = ReadField[Utils.GetHash(8606200280096409922L, 1L)] = delegate (GBufferReader br, RoomType obj)
                        {
                            obj.RoomCost = br.ReadInt32();
                        };

                        ReadField[Utils.GetHash("TooltipDescription", "long")] = ReadField[Utils.GetHash(2856024685232527861L, 8L)] = delegate (GBufferReader br, RoomType obj)
                        {
                            obj.TooltipDescription_TagID = br.ReadInt64();
                        };
                    
                    // Uses the same marker scheme as a single RoomActions element, but assigns to
                    // the field and returns right after each case.
                    ReadField[Utils.GetHash("UnlockingChapter", "CampaignMap")] = ReadField[Utils.GetHash(3374999246016679808L, 3326435070138536102L)] = delegate (GBufferReader br, RoomType obj)
                    {
                        int ClassID = 0;
                        ClassID = br.ReadInt32();
                        if(ClassID == -1)
                        {
                            obj.UnlockingChapter = null;
                            return;
                        }
                        else if(ClassID == -2)
                        {
                            long StaticID = br.ReadInt64();
                            if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                            {
                                obj.UnlockingChapter = (CampaignMap)ClassCreator.StaticObjects[StaticID];
                                return;
                            }
                            else
                            {
                                obj.UnlockingChapter = null;
                                return;
                            }
                        }

                        if (br.ContainReadObject(ClassID))
                        {
                            obj.UnlockingChapter = (CampaignMap)br.GetReadObject(ClassID);
                            return;
                        }
                        else
                        {
                            obj.UnlockingChapter = ClassCreator.Create(br.ReadString()) as CampaignMap;
                            if(obj.UnlockingChapter != null)
                            {
                                br.AddToReadObject(ClassID, obj.UnlockingChapter);
                                obj.UnlockingChapter.DeserializeBinVersionSafe(br);
                            }

                            return;
                        }
                    };
                }
                /// <summary>
                /// Looks the text up on every call. Pack tests this value against null to decide
                /// whether to write the tag id.
                /// </summary>
                public string TooltipDescription 
        {
            get
            {
                if (OnGetTag_TooltipDescription == null)
                    return TagValues.GetValue(TooltipDescription_TagID);
                return OnGetTag_TooltipDescription(this, TagValues.GetValue(TooltipDescription_TagID));
            }
        }
        /// <summary>
        /// Starts as an empty list, and readers may replace it with null. The binary writers tell
        /// the two apart: null writes -1 and an empty list writes a count of zero. Save writes
        /// nothing for null and an empty header with Count 0 for an empty list.
        /// </summary>
        public List<RoomActionCost> RoomActions = new List<RoomActionCost>();
        /// <summary>
        /// Calls OnObjectCreated after base construction. The copy constructor chains here, so the
        /// hook sees a clone before any field has been copied into it.
        /// </summary>
        public RoomType() : base() 
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
                
        }

        /// <summary>
        /// Forwards to the base with goInDeep forced to false, so this class adds none of its own
        /// fields to the list.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
            }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

            
        ~RoomType()
        {
        }
        /// <summary>
        /// Copies ID, RoomCost and the two references. RoomActions and UnlockingChapter end up
        /// shared with the source, not duplicated. The name, description and tooltip tag ids are
        /// not copied. A null source leaves this object unchanged.
        /// </summary>
        public void CopyFrom(RoomType obj)
        {
            if (obj == null)
                return;
            ID = obj.ID;
            RoomActions = obj.RoomActions;
            RoomCost = obj.RoomCost;
            UnlockingChapter = obj.UnlockingChapter;
        }

        /// <summary>
        /// Builds a clone with a fresh ID from Uin.NewUIN instead of the source's ID. RoomActions
        /// entries registered as static objects are shared, other entries are copied through the
        /// RoomActionCost copy constructor, and null entries stay null. For example, a source list
        /// [static A, null, B] becomes [A, null, copy of B]. UnlockingChapter is always shared by
        /// reference.
        /// </summary>
        public RoomType(RoomType obj) : this()
        {
            if (obj == null)
                return;
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            if (obj.RoomActions != null)
            {
                RoomActions = new List<RoomActionCost>();
                for (int i = 0; i < obj.RoomActions.Count; i++)
                {
                    if (obj.RoomActions[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.RoomActions[i].Static_ObjectID))
                            RoomActions.Add(obj.RoomActions[i]);
                        else
                            RoomActions.Add(new RoomActionCost(obj.RoomActions[i]));
                    }
                    else
                        RoomActions.Add(null);
                }

            }
            else
                RoomActions = null;
            RoomCost = obj.RoomCost;
            TooltipDescription_TagID = obj.TooltipDescription_TagID;
            if (obj.UnlockingChapter != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.UnlockingChapter.Static_ObjectID))
                    UnlockingChapter = obj.UnlockingChapter;
                else
                    UnlockingChapter = obj.UnlockingChapter;
            }
            else
                UnlockingChapter = null;

        }
        /// <summary>
        /// Empties the list in place and calls Clear on the referenced chapter object itself. Any
        /// other holder of that same list or chapter therefore sees it cleared too. base.Clear runs
        /// last.
        /// </summary>
        public override void Clear()
        {
            if(RoomActions != null)
                RoomActions.Clear();
            RoomCost = 0;
            if(UnlockingChapter != null)
                UnlockingChapter.Clear();

            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all return a new copy made by the copy constructor;
        /// they differ only in their return type.
        /// </summary>
        public RoomType Clone()
        {
            return new RoomType(this);
        }

        public object CloneObject()
        {
            return new RoomType(this);
        }

        public Asset CloneParent()
        {
            return new RoomType(this);
        }

        /// <summary>
        /// Starts a pack run whose id is the current tick count, so objects stamped with an earlier
        /// run's Pack_ID are packed again. This object's map is added to the list before any nested
        /// object's map, and UnPackObject reads element 0 as the root.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            var packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form type name, '#', number instead of the map. The
        /// number is the static id when the object is registered as static, the earlier pack index
        /// when this run has already packed it, and otherwise the index of a newly added map. For
        /// example, a second reference in the same run to a room packed at index 3 returns
        /// "RoomType#3" and adds nothing.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string type = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return type + "#" + Static_ObjectID;
            }
            else if (Pack_ID == packID)
            {
                return type + "#" + Pack_Num;
            }
            else
            {
                // Pack_ID and Pack_Num are set right after the map is added and before nested
                // objects are packed. A cycle that leads back to this object therefore resolves to
                // the same index.
                var map = new Dictionary<string, object>();
                int packNum = Global.AddItem(packList, map);
                Pack_ID = packID;
                Pack_Num = packNum;
                
                map["Pack_Num"] = packNum;
                
                // IDs are stored as strings, and UnPack converts them back with Convert.ToInt64.
                map["ID"] = ID.ToString();
                
                // Each tag id is written only when the text looked up for it is non-null.
                if(Name != null)
                    map["Name"] = Name_TagID.ToString();
                if(Description != null)
                    map["Description"] = Description_TagID.ToString();

                if(RoomActions != null)
                {
                    var listRoomActions = new List<object>();
                    foreach(var item in RoomActions)
                    {
                        // Each element packs itself into the same list and contributes only its
                        // reference string here.
                        listRoomActions.Add(item.Pack(packList, packID));
                    }
                    map["RoomActions"] = listRoomActions;
                }
                // A zero RoomCost is left out, and UnPack then keeps the default value of zero.
                if(RoomCost != 0)
                    map["RoomCost"] = RoomCost;
                if(TooltipDescription != null)
                    map["TooltipDescription"] = TooltipDescription_TagID.ToString();
                if(UnlockingChapter != null)
                map["UnlockingChapter"] = UnlockingChapter.Pack(packList, packID);
                

                return type + "#" + packNum;
            }
        }
        /// <summary>
        /// Treats element 0 as the root and starts with an empty map of objects built so far.
        /// Returns null for a null list, an empty list or a null first element.
        /// </summary>
        public static RoomType UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0)
                if (packList[0] != null)
                {
                    return (RoomType)UnPack( packList, 0, new Dictionary<int, object>());
                }
            return null;
        }

        /// <summary>
        /// An id with any bit set above the low 32 bits is a static object id and is looked up in
        /// StaticObjects; any other id is an index into packList. For example, 5 reads packList[5],
        /// while 1L &lt;&lt; 32 is never used as an index. The method returns null for an unknown
        /// static id or an index past the end of the list.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int objNum = (int)id;
                object val;
                if (objList.TryGetValue(objNum, out val))
                {
                    return val;
                }
                else if (objNum < packList.Count)
                {


                    var map = packList[objNum];
                    var obj = new RoomType();
                    // The new object is recorded before its fields are read, so nested references
                    // back to this index get it instead of recursing without end.
                    objList[ objNum] = obj;
                    
                    if (map.TryGetValue("Pack_Num", out val))
                        obj.Pack_Num = Convert.ToInt32(val);
                    
                    if (map.TryGetValue("ID", out val))
                        obj.ID = Convert.ToInt64(val);

                    if (map.TryGetValue("Name", out val))
                        obj.Name_TagID = Convert.ToInt64(val);
                    if (map.TryGetValue("Description", out val))
                        obj.Description_TagID = Convert.ToInt64(val);

                    if (map.TryGetValue("RoomActions", out val))
                    {
                        // The stored list holds reference strings, which ClassCreator.UnPack
                        // resolves against the same packList and objList.
                        List<object> list = (List<object>)val;
                        obj.RoomActions = new List<RoomActionCost>(list.Count);
                        foreach(var item in list)
                        {
                            obj.RoomActions.Add((RoomActionCost)ClassCreator.UnPack(item, packList, objList));
                        }
                    }
                    if (map.TryGetValue("RoomCost", out val))
                        obj.RoomCost = Convert.ToInt32(val);
                    if (map.TryGetValue("TooltipDescription", out val))
                        obj.TooltipDescription_TagID = Convert.ToInt64(val);
                    if(map.TryGetValue("UnlockingChapter", out val))
                        obj.UnlockingChapter = (CampaignMap)ClassCreator.UnPack(val, packList, objList);


                    return obj;
                }
            }

            return null;

        }

        /// <summary>
        /// Writes the fixed-order binary form. The Zip variants compress the same bytes with
        /// Utils.CompressData and must be read back with the matching Zip reader.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
                File.WriteAllBytes(fileName, Utils.CompressData( SerializeBin()));        
        }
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
        /// Writes the type name, then each field in a fixed order with no keys or lengths, so
        /// DeserializeBin must read exactly the same sequence. References use an int marker: -1 for
        /// null, or -2 followed by the static id. Otherwise the marker is the HashID, and the
        /// object body follows only the first time that HashID appears in this writer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {   
            bw.Write("RoomType");
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);

            if(RoomActions == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(RoomActions.Count);
                int hashID = 0;
                for(int i = 0; i < RoomActions.Count; i++)
                {
                    if(RoomActions[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if(RoomActions[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(RoomActions[i].Static_ObjectID);
                    }
                    else
                    {
                        hashID = RoomActions[i].HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            // The nested body is written in the plain fixed-order format. The
                            // reader in this class reads nested bodies with
                            // DeserializeBin.
                            RoomActions[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // RoomCost and the tooltip id come after the list, which is the order in which
            // DeserializeBin reads them.
            bw.Write(RoomCost);
            bw.Write(TooltipDescription_TagID);

            if (UnlockingChapter == null)
            {
                bw.Write(-1);
            }
            else if (UnlockingChapter.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(UnlockingChapter.Static_ObjectID);
            }
            else
            {
                var hashID = UnlockingChapter.HashID;
                bw.Write(hashID);
                if (!bw.ContainSavedObject(hashID))
                {
                    bw.AddToSaveObject(hashID);
                    UnlockingChapter.SerializeBin(bw);
                }
            }
        }
        /// <summary>
        /// These are the VersionSafe counterparts of the binary writers above. Each produces the
        /// bytes of SerializeBinVersionSafe(bw), compressed in the Zip variants.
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
        /// Writes the type name and a field count, then one block per field. Each block holds two
        /// keys, an int slot and the payload. The slot first gets a placeholder and is then
        /// overwritten with the position just past the payload, which lets the reader jump over a
        /// field it does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("RoomType");
            // Must equal the number of field blocks written below, because
            // DeserializeBinVersionSafe reads exactly this many.
            bw.Write(7);
            
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            
            // Remembers where the end-offset slot is, then fills the slot with a placeholder int.
            int pos = bw.Position;
            bw.Write(pos);
        
            bw.Write(ID);
            // After the payload, seeks back to patch the slot with the end position, then returns
            // to the end so writing continues after the field. For example, with four-byte ints
            // and eight-byte longs, a slot at 40 followed by the ID at 44 to 51 receives 52.
            int pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            
            pos = bw.Position;
            bw.Write(pos);
        
            bw.Write(Name_TagID);
            pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write(Utils.GetHash("Description", "long"));
            
            pos = bw.Position;
            bw.Write(pos);
        
            bw.Write(Description_TagID);
            pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(5723896476099380625L, 8029734030251618766L));
            bw.Write(Utils.GetHash("RoomActions", "List<RoomActionCost>"));
            
        
            pos = bw.Position;
            bw.Write(pos);
            if(RoomActions == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(RoomActions.Count);
                int hashID = 0;
                for(int i = 0; i < RoomActions.Count; i++)
                {
                    if(RoomActions[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if(RoomActions[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(RoomActions[i].Static_ObjectID);
                    }
                    else
                    {
                        hashID = RoomActions[i].HashID;
                        bw.Write(hashID);
                        if (!bw.ContainSavedObject(hashID))
                        {
                            bw.AddToSaveObject(hashID);
                            // Nested objects are written in the VersionSafe form here. The
                            // RoomActions reader in ReadField reads them with
                            // DeserializeBinVersionSafe to match.
                            RoomActions[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(8606200280096409922L, 1L));
            bw.Write(Utils.GetHash("RoomCost", "int"));
            
            pos = bw.Position;
            bw.Write(pos);
        
            bw.Write(RoomCost);
            pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(2856024685232527861L, 8L));
            bw.Write(Utils.GetHash("TooltipDescription", "long"));
            
            pos = bw.Position;
            bw.Write(pos);
        
            bw.Write(TooltipDescription_TagID);
            pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(3374999246016679808L, 3326435070138536102L));
            bw.Write(Utils.GetHash("UnlockingChapter", "CampaignMap"));
            
        
            pos = bw.Position;
            bw.Write(pos);
            if (UnlockingChapter == null)
            {
                bw.Write(-1);
            }
            else if (UnlockingChapter.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(UnlockingChapter.Static_ObjectID);
            }
            else
            {

                var hashID = UnlockingChapter.HashID;
                bw.Write(hashID);
                if (!bw.ContainSavedObject(hashID))
                {
                    bw.AddToSaveObject(hashID);
                    UnlockingChapter.SerializeBinVersionSafe(bw);
                }
            }
            pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
        }

        /// <summary>
        /// Does nothing when the file is missing; the same holds for the other file readers below.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }
        
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData( File.ReadAllBytes(fileName))); 
        }
        /// <summary>
        /// Skips the leading type-name string before reading fields. A caller that passes a reader
        /// directly must already be past that string.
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
        /// Reads fields in the exact order SerializeBin wrote them, with no keys to check against.
        /// References follow the same -1, -2 and key markers, and objects already read from this
        /// reader are reused by key.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
{
    int ClassID = 0;
    int Count = 0;
    
    ID = br.ReadInt64();
    Name_TagID = br.ReadInt64();
    Description_TagID = br.ReadInt64();

                        Count = br.ReadInt32();
                        if(Count == -1)
                        {
                            RoomActions = null;
                        }
                        else
                        {
                            RoomActions = new List<RoomActionCost>();
                            for(int i = 0; i < Count; i++)
                            {
                                ClassID = br.ReadInt32();
                                if(ClassID == -1)
                                {
                                        RoomActions.Add(null);
                                    }
                                
                                else if(ClassID == -2)
                                {
                                        long StaticID = br.ReadInt64();
                                        if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                                        {
                                            RoomActions.Add((RoomActionCost)ClassCreator.StaticObjects[StaticID]);
                                        }
                                        else
                                        {
                                            RoomActions.Add(null);
                                        }
                                    }
                                else if (br.ContainReadObject(ClassID))
                                {
                                            RoomActions.Add((RoomActionCost)br.GetReadObject(ClassID));
                                        }
                                    
                                else
                                {
                                    RoomActionCost temp = ClassCreator.Create(br.ReadString()) as RoomActionCost;
                                    if(temp != null)
                                    {
                                        br.AddToReadObject(ClassID, temp);
                                        // Nested new objects are read in the plain format.
                                        temp.DeserializeBin(br);
                                    }

                                        RoomActions.Add(temp);
                                    }
                                }
                            }
                        RoomCost = br.ReadInt32();
                        TooltipDescription_TagID = br.ReadInt64();

                        ClassID = br.ReadInt32();
                        if(ClassID == -1)
                        {
                            UnlockingChapter = null;
                        }
                        else if(ClassID == -2)
                        {
                            long StaticID = br.ReadInt64();
                            if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                            {
                                UnlockingChapter = (CampaignMap)ClassCreator.StaticObjects[StaticID];
                            }
                            else
                            {
                                UnlockingChapter = null;
                            }
                        }
                        else if (br.ContainReadObject(ClassID))
                        {
                            UnlockingChapter = (CampaignMap)br.GetReadObject(ClassID);
                        }
                        else
                        {
                            UnlockingChapter = ClassCreator.Create(br.ReadString()) as CampaignMap;
                            if(UnlockingChapter != null)
                            {
                                br.AddToReadObject(ClassID, UnlockingChapter);
                                UnlockingChapter.DeserializeBin(br);
                            }

                        }
    
}


        /// <summary>
        /// Creates a new instance, which runs OnObjectCreated, and fills it from the stream after
        /// skipping the type name.
        /// </summary>
        public static RoomType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        public static RoomType DeserializeObject(GBufferReader br)
        {
            RoomType obj = new RoomType();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count, then that many field blocks in whatever order they were written.
        /// Any exception stops reading, is recorded through Error.AddError and makes the method
        /// return false. Fields already read stay in place.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int Count = br.ReadInt32();
                for (int i = 0; i < Count; i++)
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
        /// Reads the two keys and the end offset, then tries the first key and then the second. If
        /// neither has a reader, both misses are logged and the reader jumps to the end offset. The
        /// unknown field is thus skipped and the next block is read normally.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string name = br.ReadString();
            string hashName = br.ReadString();
            int readPos = br.ReadInt32();
            if (ReadField.ContainsKey(name))
            {
                ReadField[name](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID RoomType." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName RoomType." + hashName + " not found. Goto next field.");
                    br.Position = readPos;
                }

            }

        }

        /// <summary>
        /// Decompresses the file bytes and parses them with the VersionSafe reader.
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
        /// Skips the type-name string, then hands over to the reader overload. That overload's
        /// success flag is not passed back to the caller.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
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

        /// <summary>
        /// Builds a new instance and reads it with the VersionSafe reader. The success flag is
        /// discarded, so a partly read object is still returned after an error.
        /// </summary>
        public static RoomType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static RoomType DeserializeObjectVersionSafe(GBufferReader br)
        {
            RoomType obj = new RoomType();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }


            

        /// <summary>
        /// Sizes the progress range at roughly one unit per record Save writes. That is two for the
        /// object's start and end, one per nonzero simple field, and three for a non-null list
        /// (header, count and end). Each reference adds one unit, or the full count of a nested
        /// object the first time that object is seen. For example, a room with ID and RoomCost set
        /// and an empty RoomActions list adds 2 + 2 + 3 = 7.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
                    if (ID != 0)
                        pc.IncMax(1);
                    if (Name_TagID != 0)
                        pc.IncMax(1);
                    if (Description_TagID != 0)
                        pc.IncMax(1);
                    
                    if (RoomActions != null)
                    {
                        pc.IncMax(1);
                        pc.IncMax(1);
                        for (int i = 0; i < RoomActions.Count; i++)
                        {
                            if (RoomActions[i] != null)
                            {
                                if (RoomActions[i].RoomActionCost_ObjectID != 0)
                                {
                                    pc.IncMax(1);
                                }
                                else if (!pc.ObjSet.Contains(RoomActions[i].GetHashCode()))
                                {
                                    pc.ObjSet.Add(RoomActions[i].GetHashCode());
                                    RoomActions[i].CalcMaxSize( pc);
                                }
                                else
                                {
                                    pc.IncMax(1);
                                }
                            }
                            else
                                pc.IncMax(1);
                        }
                        pc.IncMax(1);
                    }
                    
                    if (RoomCost != 0)
                        pc.IncMax(1);
                    if (TooltipDescription_TagID != 0)
                        pc.IncMax(1);
                    
                    if (UnlockingChapter != null)
                    {
                        if (UnlockingChapter.CampaignMap_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(UnlockingChapter.GetHashCode()))
                        {
                            pc.ObjSet.Add(UnlockingChapter.GetHashCode());
                            UnlockingChapter.CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }

                    pc.MaxValue++;
        }
        /// <summary>
        /// Sizes the progress first when one is given. It then writes the whole object to memory
        /// through FileStringSaver, and only afterwards to disk. The object hash passed along is
        /// the unsigned form of GetHashCode.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if(prg != null)
                CalcMaxSize(prg);
            
            byte[] b = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "RoomType", "2F6F555D8603684A", ((uint)GetHashCode()).ToString());
                b = fs.ToArray();
            }
            File.WriteAllBytes(fileName, b);
        }

        /// <summary>
        /// Writes the same records as Save, but FileStringSaver is given the file name directly
        /// instead of returning bytes.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if(prg != null)
                CalcMaxSize(prg);
            using(FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "RoomType", "2F6F555D8603684A", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' start record, one 'P' record per nonzero field, nested 'O' to 'E' groups
        /// for objects, and an 'E' end record. A nonempty objID marks this object as a class-typed
        /// field; otherwise only the name, key and hash are written. Load switches on the FieldID
        /// strings used here, so they must stay identical in both methods.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {

            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2F6F555D8603684A", FieldID = objID, KeyValue = key, Hash = objHash});
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
            }
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            
            if (RoomActions != null)
            {
                fs.Write(new FSItem('O') { Name = "RoomActions", FieldID = "4F6F5D84BD038591", ListType="List", FieldType = "Class", ClassID = "6F6F588EA20371CE", Hash = ((uint)RoomActions.GetHashCode()).ToString() });
                
                // The element count follows the list header as its own 'P' record, and Load reads
                // it as the first record after the header.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = RoomActions.Count.ToString() });
                
                for (int i = 0; i < RoomActions.Count; i++)
                {
                    if (RoomActions[i] != null)
                    {
                        if (RoomActions[i].RoomActionCost_ObjectID != 0)
                        {
                            // Static elements are saved by id only, and Load resolves them through
                            // StaticObjects.
                            fs.Write(new FSItem('P') { Name = "RoomActions[" + i + "]", StaticID = RoomActions[i].RoomActionCost_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(RoomActions[i].GetHashCode()))
                        {
                            // fs.ObjSet holds the hash codes already written. A repeated element
                            // is saved in full once, and afterwards as a 'P' record that carries
                            // only its hash.
                            fs.ObjSet.Add(RoomActions[i].GetHashCode());
                            RoomActions[i].Save(fs, "RoomActions[" + i + "]", "", ((uint)RoomActions[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "RoomActions[" + i + "]", Hash = ((uint)RoomActions[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        // A null element becomes a 'P' record with Value "null", so Load keeps the
                        // slot and leaves it null.
                        fs.Write(new FSItem('P') { Name = "RoomActions[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "RoomActions" , FieldID = "4F6F5D84BD038591"});
            }
        
            if (RoomCost != 0)
                fs.Write(new FSItem('P') { Name = "RoomCost", FieldType = "Int", FieldID = "776F5D8EA1038942", Value = RoomCost.ToString() });
            if (TooltipDescription_TagID != 0)
                fs.Write(new FSItem('P') { Name = "TooltipDescription", FieldType = "Long", FieldID = "27A2A351C10819F5", Value = TooltipDescription_TagID.ToString() });
            
            if (UnlockingChapter != null)
            {
                if (UnlockingChapter.CampaignMap_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "UnlockingChapter", ClassID = "2E29DF12740250A6",FieldType = "Class", FieldID = "2ED667EEC8090F80", StaticID = UnlockingChapter.CampaignMap_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(UnlockingChapter.GetHashCode()))
                {
                    fs.ObjSet.Add(UnlockingChapter.GetHashCode());
                    UnlockingChapter.Save(fs, "UnlockingChapter", "2ED667EEC8090F80", ((uint)UnlockingChapter.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "UnlockingChapter", Hash = ((uint)UnlockingChapter.GetHashCode()).ToString(),ClassID = "2E29DF12740250A6",FieldType = "Class", FieldID = "2ED667EEC8090F80" });
                }
            }
        
            // Closes the group opened at the top, using the same name and objID.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Reads the whole file into memory before parsing.
        /// </summary>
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

        /// <summary>
        /// Reads records until end of input or the first 'E' record met at this level, dispatching
        /// on FieldID. Because any 'E' ends the loop, each case must consume its nested group up to
        /// and including that group's end record. Records whose FieldID matches no case are passed
        /// over one at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if(item.Mode == 'E')
                    return;
                

                switch(item.FieldID)
                {
                        case "357FA9A67F0609F1":
                        {
                                
                                    if (item.FieldType == "Long")
                                    {
                                        if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                            break;
                                        ID = item.AsLong();
                                        break;
                                    }
                                if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                    break;
                                
                                    // On a type mismatch, records are discarded up to and
                                    // including this field's end record. Otherwise that end record
                                    // would be mistaken for the end of the object.
                                    while (!sr.EndFile)
                                    {
                                        item = sr.Read();

                                        if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")
                                            break;
                                    }
                            }
                        break;
                        case "6F7FA9A2B20607D9":
                        {
                                
                                    if (item.FieldType == "Long")
                                    {
                                        if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                            break;
                                        Name_TagID = item.AsLong();
                                        break;
                                    }
                                if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                    break;
                                
                                    while (!sr.EndFile)
                                    {
                                        item = sr.Read();

                                        if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")
                                            break;
                                    }
                            }
                        break;
                        case "17976768E706B668":
                        {
                                
                                    if (item.FieldType == "Long")
                                    {
                                        if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                            break;
                                        Description_TagID = item.AsLong();
                                        break;
                                    }
                                if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                    break;
                                
                                    while (!sr.EndFile)
                                    {
                                        item = sr.Read();

                                        if (item.Mode == 'E' && item.FieldID == "17976768E706B668")
                                            break;
                                    }
                            }
                        break;
                        case "4F6F5D84BD038591":
                        {
                                // Only a list header with the expected ClassID is read. The record
                                // after it is the count, parsed with TryParse, so an unparsable
                                // value gives zero elements.
                                if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F6F588EA20371CE")
        {

        item = sr.Read();

        int count = 0;
        int.TryParse(item.Value, out count);
        
            // The list is pre-filled with count nulls and filled by index, so a slot whose record
            // matches no case stays null.
            RoomActions = new List<RoomActionCost>(new RoomActionCost[count]);
            for (int i = 0; i < count; i++)
            {
                item = sr.Read();
                if (item.Mode == 'E' && item.FieldID == "4F6F5D84BD038591")
                    break;
                long staticID = 0;
                uint hash = 0;

                RoomActionCost temp = null;

                // Each element is resolved in order: a registered static id, then an object
                // already loaded under the same hash, then, for a non-'P' record, a new
                // RoomActionCost that loads its own nested group. A 'P' record with Value "null",
                // or with an unseen hash, matches none of these and leaves the slot null.
                if (!String.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                    long.TryParse(item.StaticID, out staticID);

                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                {
                    temp = (RoomActionCost)ClassCreator.StaticObjects[staticID];
                }
                else
                {
                    if (!String.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                        uint.TryParse(item.Hash, out hash);
                    if (hash != 0 && sr.Exists(hash))
                    {
                        temp = (RoomActionCost)sr.Objects[hash];
                    }
                    else if (item.Mode != 'P')
                    {
                        temp = new RoomActionCost();
                        // Registering the hash before temp.Load lets a nested reference to the
                        // same object resolve to this instance.
                        if (hash != 0)
                            sr.Objects[hash] = temp;
                        temp.Load(sr);
                    }

                    
                }
                RoomActions[i]= temp;
            }
        }
        
        
                                // If the loop stopped on the list's end record, the case is
                                // finished. Otherwise the remaining records up to and including
                                // the end record are skipped, which also consumes the normal end
                                // record that follows the last element.
                                if (item.Mode == 'E' && item.FieldID == "4F6F5D84BD038591")
                                    break;
                                
                                    while (!sr.EndFile)
                                    {
                                        item = sr.Read();

                                        if (item.Mode == 'E' && item.FieldID == "4F6F5D84BD038591")
                                            break;
                                    }
                            }
                        break;
                        case "776F5D8EA1038942":
                        {
                                
                                    if (item.FieldType == "Int")
                                    {
                                        if (item.Mode == 'E' && item.FieldID == "776F5D8EA1038942")
                                            break;
                                        RoomCost = item.AsInt();
                                        break;
                                    }
                                if (item.Mode == 'E' && item.FieldID == "776F5D8EA1038942")
                                    break;
                                
                                    while (!sr.EndFile)
                                    {
                                        item = sr.Read();

                                        if (item.Mode == 'E' && item.FieldID == "776F5D8EA1038942")
                                            break;
                                    }
                            }
                        break;
                        case "27A2A351C10819F5":
                        {
                                
                                    if (item.FieldType == "Long")
                                    {
                                        if (item.Mode == 'E' && item.FieldID == "27A2A351C10819F5")
                                            break;
                                        TooltipDescription_TagID = item.AsLong();
                                        break;
                                    }
                                if (item.Mode == 'E' && item.FieldID == "27A2A351C10819F5")
                                    break;
                                
                                    while (!sr.EndFile)
                                    {
                                        item = sr.Read();

                                        if (item.Mode == 'E' && item.FieldID == "27A2A351C10819F5")
                                            break;
                                    }
                            }
                        break;
                        case "2ED667EEC8090F80":
                        {
                                
                                    // Accepts only a class record with the expected ClassID, and
                                    // ignores an end record carrying this FieldID. The chapter is
                                    // then resolved like a list element: a static id, a known
                                    // hash, or a new CampaignMap loaded from its nested group.
                                    if (item.FieldType == "Class" && item.ClassID == "2E29DF12740250A6")
                                    {
                                        if(item.Mode != 'E' || item.FieldID != "2ED667EEC8090F80")
                                        {
                                            
                                            long staticID = 0;
                                            uint hash = 0;

                                            CampaignMap temp = null;

                                            if (!String.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                                long.TryParse(item.StaticID, out staticID);

                                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                            {
                                                temp = ((CampaignMap)ClassCreator.StaticObjects[staticID]);
                                            }
                                            else
                                            {
                                                if (!String.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                                    uint.TryParse(item.Hash, out hash);

                                                if (hash != 0 && sr.Exists(hash))
                                                {
                                                    temp = (CampaignMap)sr.Objects[hash];
                                                }

                                                else if (item.Mode != 'P')
                                                {
                                                    temp = new CampaignMap();
                                                    if(hash != 0)
                                                        sr.Objects[hash] = temp;
                                                    temp.Load(sr);
                                                }
                                                
                                            }
                                            UnlockingChapter = temp;

                                        }

                                    }
                                else if (item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "2ED667EEC8090F80")
                                {
                                    while (!sr.EndFile)
                                    {
                                        item = sr.Read();
                                        if (item.Mode == 'E' && item.FieldID == "2ED667EEC8090F80")
                                            break;
                                    }
                                }
                            }
                        break;
                    }
            }
        }


        /// <summary>
        /// Parses the text, finds the RoomType object and merges it into this instance. The parsed
        /// root is freed in the finally block whether or not the merge throws, and any exception is
        /// rethrown.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if(sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject( "RoomType");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            LoadMod(ri);
                        return;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays only the fields present in the mod data and leaves the rest unchanged.
        /// RoomActions entries are matched by StaticObjectID, and a match is updated in place.
        /// Otherwise a new RoomActionCost is created, appended, and registered in both
        /// StaticObjects and AllStaticObjects under that id. Mod entries without a StaticObjectID
        /// are not applied.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long id = 0;
            ReadItem subsr = null;
                    ReadItem subsr2 = null;

            if (sr.Exists( "ID"))
                ID = sr.ReadInt64( "ID");
            
            if (sr.Exists( "Name"))
                Name_TagID = sr.ReadInt64( "Name");
            
            if (sr.Exists( "Description"))
                Description_TagID = sr.ReadInt64( "Description");
            
                        subsr2 = sr.ReadObject("RoomActions");
                        if (subsr2 != null)
                        {
                            foreach (var field in subsr2.Fields)
                            {
                                long StaticObjectID = 0;
                                if(field.Value.Exists("StaticObjectID"))
                                    StaticObjectID = field.Value.ReadInt64("StaticObjectID");
                                if (StaticObjectID != 0)
                                {
                                    RoomActionCost obj = null;
                                    foreach (RoomActionCost item in RoomActions)
                                    {
                                        if(item.Static_ObjectID == StaticObjectID)
                                        {
                                            obj = item;
                                            break;
                                        }
                                    }

                                    if (obj != null)
                                    {
                                        obj.LoadMod(field.Value);
                                    }
                                    else if (sr.Exists("RoomActions"))
                                    {
                                        obj = new RoomActionCost();
                                        obj.LoadMod(field.Value);
                                        RoomActions.Add(obj);
                                        if (field.Value.Exists("StaticObjectID"))
                                        {
                                            obj.RoomActionCost_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                            ClassCreator.StaticObjects[obj.RoomActionCost_ObjectID] = obj;
                                            ClassCreator.AllStaticObjects[obj.RoomActionCost_ObjectID] = obj;
                                        }
                                    }
                                }
                            }
                        }
                        
            if (sr.Exists( "RoomCost"))
                RoomCost = sr.ReadInt32( "RoomCost");
            
            if (sr.Exists( "TooltipDescription"))
                TooltipDescription_TagID = sr.ReadInt64( "TooltipDescription");
            

            if (sr.Exists( "UnlockingChapter"))
            {
                subsr = sr.ReadObject("UnlockingChapter");
                if (subsr != null)
                {
                    
                    
                    // A ValueID replaces the chapter with a registered static object from
                    // AllStaticObjects, and an unknown ValueID leaves the chapter unchanged.
                    // Without a ValueID, the existing chapter, if there is one, is updated in
                    // place.
                    if (subsr.Exists("ValueID"))
                    {
                        id = subsr.ReadInt64( "ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            UnlockingChapter = (CampaignMap)ClassCreator.AllStaticObjects[id];
                            return;
                        }
                    }
                    else
                    {
                        if (UnlockingChapter != null) UnlockingChapter.LoadMod(subsr);
                    }
                }
            }
            
        }

        /// <summary>
        /// Uses the same parsing and cleanup as LoadMod(string), but dispatches to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if(sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject( "RoomType");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
            InitMod(ri);
                        return;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike LoadMod, this touches only references. Existing RoomActions entries matched by
        /// StaticObjectID get InitMod, but no new entries are created. UnlockingChapter is replaced
        /// only by a static object named by ValueID, and simple fields are not read at all.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long id = 0;
            ReadItem subsr = null;
                    ReadItem subsr2 = null;

            

            
                        subsr2 = sr.ReadObject("RoomActions");
                        if (subsr2 != null)
                        {
                            foreach (var field in subsr2.Fields)
                            {
                                long StaticObjectID = 0;
                                if(field.Value.Exists("StaticObjectID"))
                                    StaticObjectID = field.Value.ReadInt64("StaticObjectID");
                                if (StaticObjectID != 0)
                                {
                                    RoomActionCost obj = null;
                                    foreach (RoomActionCost item in RoomActions)
                                    {
                                        if(item.Static_ObjectID == StaticObjectID)
                                        {
                                            obj = item;
                                            break;
                                        }
                                    }

                                    if (obj != null)
                                    {
                                        obj.InitMod(field.Value);
                                    } 
                                }
                            }
                        }
                        
            
            

            if (sr.Exists( "UnlockingChapter"))
            {
                subsr = sr.ReadObject("UnlockingChapter");
                if (subsr != null)
                {
                    
                    
                    if (subsr.Exists("ValueID"))
                    {
                        id = subsr.ReadInt64( "ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            UnlockingChapter = (CampaignMap)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// Writes the key-value text form under tag_name, which defaults to "RoomType" when empty.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "RoomType";
            using(GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        
        /// <summary>
        /// Writes a ClassID field that Deserialize checks before reading, then the fields in order.
        /// An object with a static id is written as an .ObjectID field. Any other object is written
        /// as a .Hash field, followed by a nested object named like the field the first time this
        /// writer sees that hash.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if(tag_name == "")
                tag_name = "RoomType";
            if(sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name); //begin Member

            // Deserialize(string, ...) compares against this same constant, so the two values must
            // stay equal.
            sw.WriteField("ClassID", 3418044502366185546);

            
            sw.WriteField( "ID", ID);
            
            sw.WriteField( "Name", Name_TagID);
            
            sw.WriteField( "Description", Description_TagID);
            
                        if (RoomActions != null)
                        {
                            sw.WriteObject("RoomActions");
                            sw.WriteField("Count", RoomActions.Count);
                            for (int i = 0; i < RoomActions.Count; i++)
                            {
                                if(RoomActions[i] != null)
                                {
                                    if(RoomActions[i].RoomActionCost_ObjectID != 0)
                                    {
                                        // Null elements write nothing. The reader then finds
                                        // neither key for that index and leaves the slot null.
                                        sw.WriteField("RoomActions[" + i + "].ObjectID", RoomActions[i].RoomActionCost_ObjectID);
                                    }
                                else
                                {
                                    sw.WriteField("RoomActions[" + i + "].Hash", RoomActions[i].GetHashCode());
                                    if (!sw.ObjSet.Contains(RoomActions[i].GetHashCode()))
                                    {
                                        RoomActions[i].Serialize(sw, "RoomActions[" + i + "]");
                                        sw.ObjSet.Add(RoomActions[i].GetHashCode());
                                    }
                                }
                                }
                            }
                            sw.WriteEndObject("RoomActions");
                        }
                        
            
            sw.WriteField( "RoomCost", RoomCost);
            
            sw.WriteField( "TooltipDescription", TooltipDescription_TagID);
            
                
            if (UnlockingChapter != null)
            {
                if (UnlockingChapter.CampaignMap_ObjectID != 0)
                {
                    sw.WriteField( "UnlockingChapter.ObjectID", UnlockingChapter.CampaignMap_ObjectID);
                }
                else
                {
                    sw.WriteField( "UnlockingChapter.Hash", UnlockingChapter.GetHashCode());
                    if (!sw.ObjSet.Contains(UnlockingChapter.GetHashCode()))
                    {
                        UnlockingChapter.Serialize(sw, "UnlockingChapter");
                        sw.ObjSet.Add(UnlockingChapter.GetHashCode());
                    }
                }
            }
            

            sw.WriteEndObject(tag_name);//end member
        }
        /// <summary>
        /// Returns null when the tag is missing or has no fields. When the tag exists but its
        /// ClassID differs, a default RoomType is returned without any of its fields read.
        /// </summary>
        public static RoomType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "RoomType";
            using (GStringReader sr = new GStringReader(data))
            {
                if(sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject( tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            RoomType obj = new RoomType();
                            if (ri.ReadInt64("ClassID") == 3418044502366185546)
                            {
                                obj.Deserialize(ri, isStatic);
                            }

                            return obj;
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Resets RoomActions to an empty list and UnlockingChapter to null first, so references
        /// missing from the data do not keep old values. A null sr leaves just that reset. Simple
        /// fields are read without an Exists check.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            RoomActions = new List<RoomActionCost>();
                    UnlockingChapter = null;
            if (sr != null)
            {
                int hashID = 0;
                long id = 0;

                ReadItem ri = null;

                
                
                
                // Static registration happens only when isStatic is true. An id already present in
                // AllStaticObjects keeps its earlier owner.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    RoomType_ObjectID = sr.ReadInt64("StaticObjectID");

                    if (RoomType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(RoomType_ObjectID))
                        ClassCreator.AllStaticObjects[RoomType_ObjectID] = this;
                }

                
                ID = sr.ReadInt64("ID");

                
                Name_TagID = sr.ReadInt64("Name");

                
                Description_TagID = sr.ReadInt64("Description");
                
                    ri = sr.ReadObject("RoomActions");
                    if (ri != null)
                    {
                        int count = ri.ReadInt32("Count");
                        // Pre-sized with nulls, so a slot stays null if its ObjectID is unknown or
                        // neither key exists for that index.
                        RoomActions = new List<RoomActionCost>(new RoomActionCost[count]);
                        for (int i = 0; i < count; i++)
                        {
                            if (ri.Exists("RoomActions[" + i + "].ObjectID"))
                            {
                                id = ri.ReadInt64("RoomActions[" + i + "].ObjectID");
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                RoomActions[i] = (RoomActionCost)ClassCreator.StaticObjects[id];
                            }
                        }
                        else if (ri.Exists("RoomActions[" + i + "]") || ri.Exists("RoomActions[" + i + "].Hash"))
                        {
                            hashID = ri.ReadInt32("RoomActions[" + i + "].Hash");
                            // ri.StringReader.Objects caches objects by hash for the whole read,
                            // so a hash seen earlier reuses that instance. A zero or unseen hash
                            // builds a new object from the nested group of the same name.
                            if (hashID != 0 && ri.StringReader.Exists(hashID))
                            {
                                RoomActions[i] = (RoomActionCost)ri.StringReader.Objects[hashID];
                            }
                            else
                            {
                                RoomActions[i] = new RoomActionCost();
                                ReadItem temp = ri.ReadObject("RoomActions[" + i + "]");
                                RoomActions[i].Deserialize(temp, isStatic);
                                if (hashID != 0)
                                {
                                    ri.StringReader.Objects[hashID] = RoomActions[i];
                                }

                            }
                        }
                    }
                    }

                
                RoomCost = sr.ReadInt32("RoomCost");

                
                TooltipDescription_TagID = sr.ReadInt64("TooltipDescription");
            
                
            // The chapter follows the same rules as a list element: an ObjectID resolved through
            // StaticObjects, a cached hash, or a new CampaignMap read from the nested group.
            if (sr.Exists("UnlockingChapter.ObjectID"))
            {
                id = sr.ReadInt64("UnlockingChapter.ObjectID");
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                {
                    UnlockingChapter = ((CampaignMap)ClassCreator.StaticObjects[id]);
                }
            }
            else if (sr.Exists("UnlockingChapter") || sr.Exists("UnlockingChapter.Hash"))
            {
                hashID = sr.ReadInt32("UnlockingChapter.Hash");
                if (hashID != 0 && sr.StringReader.Exists(hashID))
                {
                    UnlockingChapter = (CampaignMap)sr.StringReader.Objects[hashID];
                }
                else
                {
                UnlockingChapter = new CampaignMap();

                ReadItem temp = sr.ReadObject("UnlockingChapter");
                UnlockingChapter.Deserialize(temp, isStatic);
                    if (hashID != 0)
                        sr.StringReader.Objects[hashID] = UnlockingChapter;
                    }
                    
                }
                }
                
        }
    }
}
