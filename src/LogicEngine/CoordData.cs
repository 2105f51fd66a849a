/*
 * Holds the state kept for one hex coordinate: its visibility, coordinate, Location, clBiomeType
 * and Music value, plus runtime-only data (Party, Dangers, MapTriggers) used by the entry and
 * capacity queries at the top. Most of the class converts the five persistent fields to and from
 * five formats: a pack list of dictionaries, a fixed-order binary stream, a tagged version-safe
 * binary stream, a FileStringSaver/FileStringLoader item stream, and a GStringWriter/GStringReader
 * text form with mod overlays. In each format Location and BiomeType are written as a static
 * object ID, as a back-reference to an object already written in the same pass, or in full on
 * first sight. The static constructor fills the ReadField table that the version-safe reader uses
 * to dispatch each tagged field by hash. Party, Dangers, MapTriggers and PrototypeObject are
 * written by none of these paths.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// Each instance built through the parameterless constructor gets a fresh hash ID and is
    /// announced through OnObjectCreated; instances built by the copy constructor get neither until
    /// HashID is first read.
    /// </summary>
    [Serializable]
    public class CoordData : IHasCoord, IPackable, IClonable
    {
        /// <summary>
        /// Occupying party, read by IsEmpty and CreatureSpace; not written by any serializer, so
        /// loaded instances start with null.
        /// </summary>
        public Party Party;
        /// <summary>
        /// Identity number from ClassCreator.NewHash; zero means not yet assigned, which the HashID
        /// getter treats as a cue to assign one.
        /// </summary>
        private int hashID;

        /// <summary>
        /// Found by scanning SM.Game.Map.PlayerParties in order and returning the first whose Coord
        /// equals this Coord, or null when none does; it does not consult the Party field.
        /// </summary>
        public Party PlayerParty
        {
            get
            {
                foreach (Party party in SM.Game.Map.PlayerParties)
                {
                    if (party.Coord == Coord)
                    {
                        return party;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Static hook fired at the end of the parameterless constructor, so every object made by
        /// UnPack, DeserializeObject, DeserializeObjectVersionSafe or Deserialize passes through
        /// it; the copy constructor does not fire it.
        /// </summary>
        public static Action<CoordData> OnObjectCreated;
        /// <summary>
        /// Runtime dangers on this coordinate, searched by IsProhibited and GetDanger; never packed
        /// or saved.
        /// </summary>
        public List<Danger> Dangers = new List<Danger>();
        /// <summary>
        /// Pack_Num and Pack_ID together remember where this object was stored in the most recent
        /// Pack pass, so a second visit in the same pass returns a reference instead of packing a
        /// duplicate.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        public CoordData PrototypeObject = null;
        public List<MapTrigger> MapTriggers = new List<MapTrigger>();
        /// <summary>
        /// Static object ID; Deserialize sets it only when isStatic is true, and Pack emits a
        /// reference instead of a full record when it is nonzero and registered in
        /// ClassCreator.StaticObjects.
        /// </summary>
        public long CoordData_ObjectID;
        /// <summary>
        /// Version-safe field readers keyed by hash strings; every field is stored twice, under its
        /// numeric-ID hash and under its name/type hash, so either key found in a stream reaches
        /// the same reader.
        /// </summary>
        private static Dictionary<string, DReadCoordDataField> ReadField = new Dictionary<string, DReadCoordDataField>();
        public eVisibility Visibility;
        public HexCoord Coord;
        public Location Location;
        public clBiomeType BiomeType;
        /// <summary>
        /// Zero counts as unset: Pack and Save leave it out when it is zero, so a missing entry
        /// reads back as zero.
        /// </summary>
        public long Music;

        /// <summary>
        /// True as soon as any danger's CanEnter returns true for the type; otherwise true only
        /// when a Location exists and its type's ProhibitedRealms contains the creature's realm.
        /// With no Location and no matching danger the result is false.
        /// </summary>
        public bool IsProhibited(CreatureType creatureType)
        {
            if (Dangers.Any(x => x.CanEnter(creatureType)))
            {
                return true;
            }

            return Location?.Type.ProhibitedRealms.Contains(creatureType.Realm) ?? false;
        }
        /// <summary>
        /// Applies the same two tests to each type in order and returns true at the first type that
        /// matches; an empty list returns false.
        /// </summary>
        public bool IsProhibited(List<CreatureType> creatureTypes)
        {
            bool result = false;
            foreach (CreatureType creatureType in creatureTypes)
            {
                // Each pass overwrites result, so the value returned after the loop is that of the
                // last type checked, which is false whenever the loop completes.
                result = Dangers.Any(x => x.CanEnter(creatureType)) || (Location?.Type.ProhibitedRealms.Contains(creatureType.Realm) ?? false);
                if (result)
                    return result;
            }
            return result;
        }

        /// <summary>
        /// Only Party and Location are checked; dangers, triggers, biome and music do not make a
        /// coordinate non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            return Party == null && Location == null;
        }

        /// <summary>
        /// Free member slots: the difficulty-scaled maximum minus the current party size. For
        /// example, a maximum of 6 with a 4-member party gives 2, and with no party gives 6; a
        /// party larger than the maximum gives a negative number.
        /// </summary>
        public int CreatureSpace
        {
            get
            {
                return SM.Game.GameSettings.GetDifficultyModifier(Dictionary.Tags_Obj.PARTY_MEMBERS_MAX) - (Party != null ? Party.Members.Count : 0);
            }
        }

        /// <summary>
        /// Signature of a ReadField entry: reads one field's payload from the current reader
        /// position into obj.
        /// </summary>
        private delegate void DReadCoordDataField(GBufferReader br, CoordData obj);

        /// <summary>
        /// IHasCoord access to the same Coord field; reading and writing it is identical to using
        /// Coord directly.
        /// </summary>
        public HexCoord Coordinate
        {
            get
            {
                return Coord;
            }
            set
            {
                Coord = value;
            }
        }

        public bool HasDanger(DangerType dangerType)
        {
            return GetDanger(dangerType) != null;
        }

        /// <summary>
        /// Returns the first danger whose Type equals dangerType, or null; HasDanger is just the
        /// null test on this result.
        /// </summary>
        public Danger GetDanger(DangerType dangerType)
        {
            return Dangers.Find(danger => danger.Type == dangerType);
        }

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Pack and the version-safe writers look at this value to decide whether the object can be
        /// written as a bare static ID.
        /// </summary>
        public long Static_ObjectID => CoordData_ObjectID;
        /// <summary>
        /// Each field reader is stored under two keys by chained assignment, so both entries refer
        /// to the same delegate. The payloads these delegates read are the ones
        /// SerializeBinVersionSafe writes for the matching field.
        /// </summary>
        static CoordData()
        {
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(6276551201400604944L, 4882531350087627612L)] = (GBufferReader br, CoordData obj) =>
            {
                obj.Visibility = (eVisibility)br.ReadInt32();
            };
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(3971455722235206079L, 3394243165619188936L)] = (GBufferReader br, CoordData obj) =>
            {
                // Coord is read with HexCoord's version-safe reader, matching
                // Coord.SerializeBinVersionSafe on the writing side.
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br);
            };
            ReadField[Utils.GetHash("Location", "Location")] = ReadField[Utils.GetHash(6565529211753569878L, 5989012621167745089L)] = (GBufferReader br, CoordData obj) =>
            {
                // The leading int is a marker: -1 means null, -2 means a static ID follows, any
                // other value is the object's hash, either already seen in this read or followed
                // by a type name and the full body.
                int object_hash = 0;
                object_hash = br.ReadInt32();
                if (object_hash == -1)
                {
                    obj.Location = null;
                }
                else if (object_hash == -2)
                {
                    long static_id = br.ReadInt64();
                    // A static ID of zero or one not registered in ClassCreator.StaticObjects
                    // leaves the field null rather than failing.
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    {
                        obj.Location = (Location)ClassCreator.StaticObjects[static_id];
                    }
                    else
                    {
                        obj.Location = null;
                    }
                }
                else if (br.ContainReadObject(object_hash))
                {
                    obj.Location = (Location)br.GetReadObject(object_hash);
                }
                else
                {
                    // The type name that precedes the nested body decides the class ClassCreator
                    // builds; if the result is not a Location, the field stays null and nothing
                    // further is read for it here.
                    obj.Location = (ClassCreator.Create(br.ReadString()) as Location);
                    if (obj.Location != null)
                    {
                        // Registering under the hash before reading the body lets any reference
                        // back to the same hash inside that body resolve to this instance instead
                        // of creating another.
                        br.AddToReadObject(object_hash, obj.Location);
                        obj.Location.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same marker scheme as Location, applied to the clBiomeType field.
            ReadField[Utils.GetHash("BiomeType", "clBiomeType")] = ReadField[Utils.GetHash(7716980403143346813L, 7963073074583192681L)] = (GBufferReader br, CoordData obj) =>
            {
                int object_hash = 0;
                object_hash = br.ReadInt32();
                if (object_hash == -1)
                {
                    obj.BiomeType = null;
                }
                else if (object_hash == -2)
                {
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    {
                        obj.BiomeType = (clBiomeType)ClassCreator.StaticObjects[static_id];
                    }
                    else
                    {
                        obj.BiomeType = null;
                    }
                }
                else if (br.ContainReadObject(object_hash))
                {
                    obj.BiomeType = (clBiomeType)br.GetReadObject(object_hash);
                }
                else
                {
                    obj.BiomeType = (ClassCreator.Create(br.ReadString()) as clBiomeType);
                    if (obj.BiomeType != null)
                    {
                        br.AddToReadObject(object_hash, obj.BiomeType);
                        obj.BiomeType.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Music is a plain 64-bit value with no marker.
            ReadField[Utils.GetHash("Music", "long")] = ReadField[Utils.GetHash(4528992982749917089L, 8L)] = (GBufferReader br, CoordData obj) =>
            {
                obj.Music = br.ReadInt64();
            };
        }
        /// <summary>
        /// Assigned lazily with Interlocked.Exchange when still zero, which covers objects made by
        /// the copy constructor, whose hashID field starts at zero.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                {
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }

                return hashID;
            }
        }
        /// <summary>
        /// The hash is assigned before OnObjectCreated runs, so handlers already see a nonzero
        /// HashID.
        /// </summary>
        public CoordData()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }
        /// <summary>
        /// Virtual hooks that add nothing to the list at this level; overrides in derived classes
        /// decide what they collect.
        /// </summary>
        public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }

        ~CoordData()
        {
        }
        /// <summary>
        /// Shallow copy of the five persistent fields: Location and BiomeType end up shared by
        /// reference with obj. A null obj leaves this object unchanged, and Party, Dangers and
        /// MapTriggers are not touched.
        /// </summary>
        public void CopyFrom(CoordData obj)
        {
            if (obj == null) return;
            Visibility = obj.Visibility;
            Coord = obj.Coord;
            Location = obj.Location;
            BiomeType = obj.BiomeType;
            Music = obj.Music;
        }
        /// <summary>
        /// Does not chain to the parameterless constructor, so hashID stays zero and
        /// OnObjectCreated is not fired; field initializers still give empty Dangers and
        /// MapTriggers lists and a null Party.
        /// </summary>
        public CoordData(CoordData obj)
        {
            if (obj == null)
                return;
            Visibility = obj.Visibility;
            Coord = obj.Coord;
            if (obj.Location != null)
            {
                // Objects registered as static are shared definitions and are kept by reference;
                // any other Location is copied through its own copy constructor.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
                {
                    Location = obj.Location;
                }
                else
                {
                    Location = new Location(obj.Location);
                }
            }
            else
            {
                Location = null;
            }
            if (obj.BiomeType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.BiomeType.Static_ObjectID))
                {
                    BiomeType = obj.BiomeType;
                }
                else
                {
                    BiomeType = new clBiomeType(obj.BiomeType);
                }
            }
            else
            {
                BiomeType = null;
            }
            Music = obj.Music;
        }
        /// <summary>
        /// Resets each persistent field to the value the writers treat as default. Location and
        /// BiomeType are cleared in place, not set to null, so any other holder of the same
        /// instance sees them cleared too.
        /// </summary>
        public void Clear()
        {
            Visibility = eVisibility.Hidden;
            Coord.Clear();
            Location?.Clear();
            BiomeType?.Clear();
            Music = 0L;
        }
        /// <summary>
        /// Clone and CloneObject both go through the copy constructor, so static Location and
        /// BiomeType stay shared and the clone gets its hash lazily.
        /// </summary>
        public CoordData Clone()
        {
            return new CoordData(this);
        }
        public object CloneObject()
        {
            return new CoordData(this);
        }

        /// <summary>
        /// Starts a new pack pass with the current tick count as pass ID; UnPackObject later
        /// rebuilds the root from slot 0 of the list produced here.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // A fresh pass ID per call keeps Pack_ID values left from earlier passes from matching
            // and turning a first visit into a dangling reference.
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form type name, '#', number. A registered static
        /// object yields its static ID; an object already packed in this pass yields its slot;
        /// otherwise a new dictionary is added. For example, the first visit storing at slot 3
        /// returns "CoordData#3", and a second visit in the same pass returns the same string
        /// without adding anything.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string typeName = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return typeName + "#" + Static_ObjectID;
            }
            if (Pack_ID == packID)
            {
                return typeName + "#" + Pack_Num;
            }
            Dictionary<string, object> pack_obj = new Dictionary<string, object>();
            // The slot is reserved and Pack_ID/Pack_Num are recorded before nested fields are
            // packed, so a cycle that reaches this object again gets the reference instead of
            // recursing.
            int pack_num = Global.AddItem<Dictionary<string, object>>(packList, pack_obj);
            Pack_ID = packID;
            Pack_Num = pack_num;
            pack_obj["Pack_Num"] = pack_num;
            // Default values (Hidden, null references, zero Music) are left out of the dictionary;
            // UnPack keeps its defaults when a key is absent, so the round trip is unchanged.
            if (Visibility != eVisibility.Hidden)
            {
                pack_obj["Visibility"] = Visibility;
            }
            pack_obj["Coord"] = Coord.Pack(packList, packID);
            if (Location != null)
            {
                pack_obj["Location"] = Location.Pack(packList, packID);
            }
            if (BiomeType != null)
            {
                pack_obj["BiomeType"] = BiomeType.Pack(packList, packID);
            }
            if (Music != 0L)
            {
                // Stored as a string; UnPack turns it back with Convert.ToInt64, which parses the
                // string.
                pack_obj["Music"] = Music.ToString();
            }
            return typeName + "#" + pack_num;
        }

        /// <summary>
        /// Requires a non-empty list with a non-null first entry, otherwise returns null. A single
        /// objList is shared by every nested unpack in this call so that repeated references
        /// resolve to one instance.
        /// </summary>
        static public CoordData UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (CoordData)UnPack(packList, 0L, objList);
            }
            return null;
        }

        /// <summary>
        /// Any id with bits set above the low 32 is treated as a static object ID and looked up in
        /// ClassCreator.StaticObjects (null if unregistered); otherwise it is a slot index. For
        /// example, id 5 reads slot 5, while 4294967301 (2^32 + 5) is a static lookup.
        /// </summary>
        static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                if(ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int pack_num = (int)id;
                object obj;
                // A slot already rebuilt in this call is returned as the same instance.
                if (objList.TryGetValue(pack_num, out obj))
                {
                    return obj;
                }
                // A slot index past the end of the list falls through to the null result.
                if (pack_num < packList.Count)
                {
                    Dictionary<string, object> pack_obj = packList[pack_num];
                    CoordData restore_obj = new CoordData();
                    // The new object is cached before its fields are read so nested references
                    // back to this slot get this instance.
                    objList[pack_num] = restore_obj;
                    if (pack_obj.TryGetValue("Pack_Num", out obj))
                    {
                        restore_obj.Pack_Num = Convert.ToInt32(obj);
                    }
                    if (pack_obj.TryGetValue("Visibility", out obj))
                    {
                        eVisibility restore_Visibility = eVisibility.Hidden;
                        if (pack_obj.TryGetValue("Visibility", out obj))
                        {
                            // Pack stored the enum value itself and Convert.ToString gives its
                            // name; if parsing fails, Enum.TryParse sets the out value to the
                            // enum's zero value.
                            Enum.TryParse(Convert.ToString(obj), out restore_Visibility);
                        }
                        restore_obj.Visibility = restore_Visibility;
                    }
                    if (pack_obj.TryGetValue("Coord", out obj))
                    {
                        // Each nested value is the reference string Pack produced;
                        // ClassCreator.UnPack resolves it against the same packList and objList.
                        restore_obj.Coord = (HexCoord)ClassCreator.UnPack(obj, packList, objList);
                    }
                    if (pack_obj.TryGetValue("Location", out obj))
                    {
                        restore_obj.Location = (Location)ClassCreator.UnPack(obj, packList, objList);
                    }
                    if (pack_obj.TryGetValue("BiomeType", out obj))
                    {
                        restore_obj.BiomeType = (clBiomeType)ClassCreator.UnPack(obj, packList, objList);
                    }
                    if (pack_obj.TryGetValue("Music", out obj))
                    {
                        restore_obj.Music = Convert.ToInt64(obj);
                    }
                    return restore_obj;
                }
            }
            return null;
        }

        /// <summary>
        /// File and Zip wrappers around SerializeBin(GBufferWriter); the Zip forms pass the bytes
        /// through Utils.CompressData, which the matching readers undo with Utils.DecompressData.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Fixed-order layout with no field tags: type name, Visibility as int, Coord, Location
        /// block, BiomeType block, Music as long. DeserializeBin must read exactly this order, so
        /// any change here has to be made there as well.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("CoordData");
            bw.Write((int)Visibility);
            Coord.SerializeBin(bw);
            // Marker scheme shared with the readers: -1 for null, -2 followed by the static ID,
            // otherwise the HashID, followed by the full body only the first time this writer sees
            // that hash.
            if (Location == null)
            {
                bw.Write(-1);
            }
            else if (Location.Static_ObjectID != 0L)
            {
                bw.Write(-2);
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                int object_hash = Location.HashID;
                bw.Write(object_hash);
                if (!bw.ContainSavedObject(object_hash))
                {
                    // The hash is marked as saved before the body is written, so a reference back
                    // to the same object from inside its body writes only the hash.
                    bw.AddToSaveObject(object_hash);
                    Location.SerializeBin(bw);
                }
            }
            if (BiomeType == null)
            {
                bw.Write(-1);
            }
            else if (BiomeType.Static_ObjectID != 0L)
            {
                bw.Write(-2);
                bw.Write(BiomeType.Static_ObjectID);
            }
            else
            {
                int object_hash = BiomeType.HashID;
                bw.Write(object_hash);
                if (!bw.ContainSavedObject(object_hash))
                {
                    bw.AddToSaveObject(object_hash);
                    BiomeType.SerializeBin(bw);
                }
            }
            bw.Write(Music);
        }
        /// <summary>
        /// File and Zip wrappers around SerializeBinVersionSafe(GBufferWriter), following the same
        /// pattern as the plain binary wrappers.
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Tagged layout: type name, field count, then for each field its ID hash, its name/type
        /// hash, an int slot for the end position of the field, and the payload. The end slot lets
        /// a reader that does not know a field jump past it.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("CoordData");
            // Must equal the number of field blocks written below, because
            // DeserializeBinVersionSafe reads exactly this many; adding a field means raising it.
            bw.Write(5);
            bw.Write(Utils.GetHash(6276551201400604944L, 4882531350087627612L));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            // A placeholder is written at the current position and later overwritten. For example,
            // with the placeholder at 40, the int payload runs from 44 to 48, so 48 is written
            // back at 40 and writing continues at 48, assuming Write(int) emits the four bytes
            // ReadInt32 consumes.
            int object_size_pos = bw.Position;
            bw.Write(object_size_pos);
            bw.Write((int)Visibility);
            int object_end_pos = bw.Position;
            bw.Position = object_size_pos;
            bw.Write(object_end_pos);
            bw.Position = object_end_pos;
            // Coord block: its payload is Coord's own version-safe record, which the ReadField
            // entry reads back with HexCoord.DeserializeObjectVersionSafe.
            bw.Write(Utils.GetHash(3971455722235206079L, 3394243165619188936L));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            object_size_pos = bw.Position;
            bw.Write(object_size_pos);
            Coord.SerializeBinVersionSafe(bw);
            object_end_pos = bw.Position;
            bw.Position = object_size_pos;
            bw.Write(object_end_pos);
            bw.Position = object_end_pos;
            // Location block using the same markers as SerializeBin, but nested bodies are written
            // in version-safe form to match the ReadField reader's DeserializeBinVersionSafe call.
            bw.Write(Utils.GetHash(6565529211753569878L, 5989012621167745089L));
            bw.Write(Utils.GetHash("Location", "Location"));
            object_size_pos = bw.Position;
            bw.Write(object_size_pos);
            if (Location == null)
            {
                bw.Write(-1);
            }
            else if (Location.Static_ObjectID != 0L)
            {
                bw.Write(-2);
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                int object_hash = Location.HashID;
                bw.Write(object_hash);
                if (!bw.ContainSavedObject(object_hash))
                {
                    bw.AddToSaveObject(object_hash);
                    Location.SerializeBinVersionSafe(bw);
                }
            }
            object_end_pos = bw.Position;
            bw.Position = object_size_pos;
            bw.Write(object_end_pos);
            bw.Position = object_end_pos;
            // BiomeType block, built the same way as the Location block above.
            bw.Write(Utils.GetHash(7716980403143346813L, 7963073074583192681L));
            bw.Write(Utils.GetHash("BiomeType", "clBiomeType"));
            object_size_pos = bw.Position;
            bw.Write(object_size_pos);
            if (BiomeType == null)
            {
                bw.Write(-1);
            }
            else if (BiomeType.Static_ObjectID != 0L)
            {
                bw.Write(-2);
                bw.Write(BiomeType.Static_ObjectID);
            }
            else
            {
                int object_hash = BiomeType.HashID;
                bw.Write(object_hash);
                if (!bw.ContainSavedObject(object_hash))
                {
                    bw.AddToSaveObject(object_hash);
                    BiomeType.SerializeBinVersionSafe(bw);
                }
            }
            object_end_pos = bw.Position;
            bw.Position = object_size_pos;
            bw.Write(object_end_pos);
            bw.Position = object_end_pos;
            // Music block; its payload is the raw 64-bit value.
            bw.Write(Utils.GetHash(4528992982749917089L, 8L));
            bw.Write(Utils.GetHash("Music", "long"));
            object_size_pos = bw.Position;
            bw.Write(object_size_pos);
            bw.Write(Music);
            object_end_pos = bw.Position;
            bw.Position = object_size_pos;
            bw.Write(object_end_pos);
            bw.Position = object_end_pos;
        }
        /// <summary>
        /// A missing file is silently ignored and the object keeps its current values.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the leading type name that SerializeBin writes, then reads the fields; the Zip
        /// variant does the same after decompressing.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads in the same fixed order that SerializeBin writes. Nested objects that appear for
        /// the first time are read with their plain reader.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int object_hash = 0;
            Visibility = (eVisibility)br.ReadInt32();
            Coord = HexCoord.DeserializeObjectVersionSafe(br);
            // Same -1 / -2 / seen-hash / new-object handling as the ReadField readers, except that
            // nested bodies are read with DeserializeBin.
            object_hash = br.ReadInt32();
            if (object_hash == -1)
            {
                Location = null;
            }
            else if (object_hash == -2)
            {
                long static_id = br.ReadInt64();
                if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    Location = (Location)ClassCreator.StaticObjects[static_id];
                }
                else
                {
                    Location = null;
                }
            }
            else if (br.ContainReadObject(object_hash))
            {
                Location = (Location)br.GetReadObject(object_hash);
            }
            else
            {
                Location = (ClassCreator.Create(br.ReadString()) as Location);
                if (Location != null)
                {
                    // Registered under the hash before the body is read so self-references inside
                    // the body resolve to this instance.
                    br.AddToReadObject(object_hash, Location);
                    Location.DeserializeBin(br);
                }
            }
            object_hash = br.ReadInt32();
            if (object_hash == -1)
            {
                BiomeType = null;
            }
            else if (object_hash == -2)
            {
                long static_id = br.ReadInt64();
                if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    BiomeType = (clBiomeType)ClassCreator.StaticObjects[static_id];
                }
                else
                {
                    BiomeType = null;
                }
            }
            else if (br.ContainReadObject(object_hash))
            {
                BiomeType = (clBiomeType)br.GetReadObject(object_hash);
            }
            else
            {
                BiomeType = (ClassCreator.Create(br.ReadString()) as clBiomeType);
                if (BiomeType != null)
                {
                    br.AddToReadObject(object_hash, BiomeType);
                    BiomeType.DeserializeBin(br);
                }
            }
            Music = br.ReadInt64();
        }
        /// <summary>
        /// Unlike DeserializeBin(byte[]), no leading type name is read here, so data must start
        /// directly with the field values.
        /// </summary>
        static public CoordData DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds through the parameterless constructor, so the result has a fresh hash and has
        /// passed through OnObjectCreated before any field is read.
        /// </summary>
        static public CoordData DeserializeObject(GBufferReader br)
        {
            CoordData this_obj = new CoordData();
            this_obj.DeserializeBin(br);
            return this_obj;
        }
        /// <summary>
        /// Reads the field count and then that many tagged fields. Any exception is logged through
        /// Error.AddError and turns the result false; fields read before the failure keep their new
        /// values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool status = true;
            try
            {
                int field_cnt = br.ReadInt32();
                for (int f = 0; f < field_cnt; ++f)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (System.Exception ex)
            {
                status = false;
                Error.AddError(ex.Message, "");
            }
            return status;
        }
        /// <summary>
        /// Each field starts with its ID hash, its name/type hash and its end position. The ID key
        /// is tried first, then the name key with a logged notice; if neither is known, a second
        /// notice is logged and the reader jumps to the recorded end.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string field_idHash = br.ReadString();
            string field_nameHash = br.ReadString();
            int pos_field_data_end = br.ReadInt32();
            if (ReadField.ContainsKey(field_idHash))
            {
                // A known field's reader must consume exactly its payload, because no seek to
                // pos_field_data_end follows on this path.
                ReadField[field_idHash](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID CoordData." + field_nameHash + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(field_nameHash))
            {
                ReadField[field_nameHash](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName CoordData." + field_nameHash + " not found. Goto next field.", "");
            // Jumping to the recorded end lets streams containing fields this class has no reader
            // for still load the remaining fields.
            br.Position = pos_field_data_end;
        }
        /// <summary>
        /// File and Zip wrappers around DeserializeBinVersionSafe; a missing file is ignored, and
        /// these overloads drop the success flag.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        static public CoordData DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// The success flag is discarded, so a partly read object is still returned after a failed
        /// read.
        /// </summary>
        static public CoordData DeserializeObjectVersionSafe(GBufferReader br)
        {
            CoordData this_obj = new CoordData();
            this_obj.DeserializeBinVersionSafe(br);
            return this_obj;
        }

        /// <summary>
        /// Adds to the progress maximum the number of items Save will write: one for the opening
        /// item, one per non-default scalar, Coord's own count, and for Location and BiomeType
        /// either 1 (static ID or already seen in pc.ObjSet) or their full recursive count, then
        /// one for the end item. The branches mirror Save's, so a change to Save has to be matched
        /// here.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            ++pc.MaxValue;
            // For example, a visible coordinate with no Location, no BiomeType and zero Music adds
            // 1 + 1 + Coord's count + 1.
            if (Visibility != eVisibility.Hidden)
            {
                pc.IncMax(1);
            }
            Coord.CalcMaxSize(pc);
            if (Location != null)
            {
                if (Location.Location_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Location.GetHashCode()))
                {
                    pc.ObjSet.Add(Location.GetHashCode());
                    Location.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            if (BiomeType != null)
            {
                if (BiomeType.clBiomeType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(BiomeType.GetHashCode()))
                {
                    pc.ObjSet.Add(BiomeType.GetHashCode());
                    BiomeType.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            if (Music != 0L)
            {
                pc.IncMax(1);
            }
            ++pc.MaxValue;
        }
        /// <summary>
        /// With a progress object, the maximum is computed first; the items are built in memory and
        /// written to the file in one call at the end.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root's hash string is GetHashCode reinterpreted as unsigned, the same form
                // used for nested objects, so Load can parse it back with uint.TryParse.
                Save(fs, "CoordData", "5F1AC468F106C215", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Same as Save, except the saver is constructed with the file name and writes to it
        /// itself.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "CoordData", "5F1AC468F106C215", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Emits an 'O' opening item, one 'P' item per non-default scalar, nested records for Coord
        /// and first-seen objects, and an 'E' end item carrying objID. An empty objID gives an
        /// opening item without class and field IDs.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5F1AC468F106C215", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            if (Visibility != eVisibility.Hidden)
            {
                fs.Write(new FSItem('P') { Name = "Visibility", FieldID = "571ACA102608C910", FieldType = "Enum", ClassID = "43C23C64E6AE735C", Value = Visibility.ToString() });
            }
            Coord.Save(fs, "Coord", "371D71F00D0599BF", ((uint)Coord.GetHashCode()).ToString());
            if (Location != null)
            {
                // Three cases: a nonzero Location_ObjectID is written as a StaticID reference; a
                // hash not yet in fs.ObjSet writes the full nested record; a repeated hash writes
                // a 'P' item carrying only the hash, which Load resolves through sr.Objects.
                if (Location.Location_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Location", ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "5B1D72084D059E56", StaticID = Location.Location_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(Location.GetHashCode()))
                {
                    fs.ObjSet.Add(Location.GetHashCode());
                    Location.Save(fs, "Location", "5B1D72084D059E56", ((uint)Location.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "Location", Hash = ((uint)Location.GetHashCode()).ToString(), ClassID = "531D3F3F7008D841", FieldType = "Class", FieldID = "5B1D72084D059E56" });
                }
            }
            if (BiomeType != null)
            {
                if (BiomeType.clBiomeType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "BiomeType", ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "6B1838CA54028A7D", StaticID = BiomeType.clBiomeType_ObjectID.ToString() });
                }
                else if (!fs.ObjSet.Contains(BiomeType.GetHashCode()))
                {
                    fs.ObjSet.Add(BiomeType.GetHashCode());
                    BiomeType.Save(fs, "BiomeType", "6B1838CA54028A7D", ((uint)BiomeType.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(new FSItem('P') { Name = "BiomeType", Hash = ((uint)BiomeType.GetHashCode()).ToString(), ClassID = "6E8284C56B024469", FieldType = "Class", FieldID = "6B1838CA54028A7D" });
                }
            }
            if (Music != 0L)
            {
                fs.Write(new FSItem('P') { Name = "Music", FieldType = "Long", FieldID = "3EDA371F470BAFA1", Value = Music.ToString() });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored; otherwise the whole file is read into memory and handed to
        /// Load(FileStringLoader).
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Same as Load(string), except the loader is constructed with the file name and reads from
        /// it itself.
        /// </summary>
        public void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until this object's 'E' item or end of file, dispatching on FieldID. An item
        /// with an unrecognised FieldID is dropped and reading continues with the next item.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem p = sr.Read();
                if (p.Mode == 'E')
                    return;
                switch (p.FieldID)
                {
                    case "571ACA102608C910":
                        {
                            FSItem p1 = p;
                            // Only an item with the expected type and class ID is taken as the
                            // value; any other item with this FieldID falls through to the skip
                            // below.
                            if (p.FieldType == "Enum" && p.ClassID == "43C23C64E6AE735C")
                            {
                                if (p1.Mode == 'E' && p1.FieldID == "571ACA102608C910")
                                    break;
                                eVisibility questVisibility = eVisibility.Hidden;
                                if (!string.IsNullOrEmpty(p1.Value))
                                {
                                    Enum.TryParse(p1.Value, out questVisibility);
                                }
                                Visibility = questVisibility;
                                break;
                            }
                            // The condition is true unless p1 is already the end item for this
                            // FieldID; the loop then consumes items up to and including that end
                            // item, or up to end of file, discarding a mistyped nested block.
                            if (!(p1.Mode == 'E') || (p1.Mode == 'E' && p1.FieldID != "571ACA102608C910"))
                            {
                                do
                                {
                                    p1 = sr.Read();
                                    if (p1.Mode == 'E' && p1.FieldID == "571ACA102608C910") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "371D71F00D0599BF":
                        {
                            FSItem p2 = p;
                            if (p.FieldType == "Class" && p.ClassID == "2F1AC62CF80774C8")
                            {
                                if (p2.Mode == 'E' && p2.FieldID == "371D71F00D0599BF")
                                    break;
                                // HexCoord reads its own items from the shared reader.
                                Coord = new HexCoord(sr);
                                break;
                            }
                            if (!(p2.Mode == 'E') || (p2.Mode == 'E' && p2.FieldID != "371D71F00D0599BF"))
                            {
                                do
                                {
                                    p2 = sr.Read();
                                    if (p2.Mode == 'E' && p2.FieldID == "371D71F00D0599BF") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "5B1D72084D059E56":
                        {
                            FSItem p3 = p;
                            if (p.FieldType == "Class" && p.ClassID == "531D3F3F7008D841")
                            {
                                if (p3.Mode == 'E' && p3.FieldID == "5B1D72084D059E56")
                                    break;
                                long d_StaticID = 0;
                                uint d_HASH = 0;
                                Location outVal_Location = null;
                                // Resolution order: a nonzero StaticID registered in
                                // ClassCreator.StaticObjects; otherwise a nonzero hash already
                                // known to the loader; otherwise, only for a full nested record
                                // rather than a 'P' reference, a new Location. A 'P' reference
                                // whose hash is unknown leaves Location null.
                                if (!string.IsNullOrEmpty(p3.StaticID) && p3.StaticID != "0")
                                {
                                    long.TryParse(p3.StaticID, out d_StaticID);
                                }
                                if (d_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(d_StaticID))
                                {
                                    outVal_Location = (Location)ClassCreator.StaticObjects[d_StaticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(p3.Hash) && p3.Hash != "0")
                                    {
                                        uint.TryParse(p3.Hash, out d_HASH);
                                    }
                                    if (d_HASH != 0 && sr.Exists(d_HASH))
                                    {
                                        outVal_Location = (Location)sr.Objects[d_HASH];
                                    }
                                    else if (p3.Mode != 'P')
                                    {
                                        outVal_Location = new Location();
                                        if (d_HASH != 0)
                                        {
                                            // Registered under its hash before Load so references
                                            // back to it from inside its own record resolve to
                                            // this instance.
                                            sr.Objects[d_HASH] = outVal_Location;
                                        }
                                        outVal_Location.Load(sr);
                                    }
                                }
                                Location = outVal_Location;
                                break;
                            }
                            if (!(p3.Mode == 'E') || (p3.Mode == 'E' && p3.FieldID != "5B1D72084D059E56"))
                            {
                                do
                                {
                                    p3 = sr.Read();
                                    if (p3.Mode == 'E' && p3.FieldID == "5B1D72084D059E56") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "6B1838CA54028A7D":
                        {
                            FSItem p4 = p;
                            // Same resolution order as Location, applied to clBiomeType.
                            if (p.FieldType == "Class" && p.ClassID == "6E8284C56B024469")
                            {
                                if (p4.Mode == 'E' && p4.FieldID == "6B1838CA54028A7D")
                                    break;
                                long d_StaticID = 0;
                                uint d_HASH = 0;
                                clBiomeType outVal_BiomeType = null;
                                if (!string.IsNullOrEmpty(p4.StaticID) && p4.StaticID != "0")
                                {
                                    long.TryParse(p4.StaticID, out d_StaticID);
                                }
                                if (d_StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(d_StaticID))
                                {
                                    outVal_BiomeType = (clBiomeType)ClassCreator.StaticObjects[d_StaticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(p4.Hash) && p4.Hash != "0")
                                    {
                                        uint.TryParse(p4.Hash, out d_HASH);
                                    }
                                    if (d_HASH != 0 && sr.Exists(d_HASH))
                                    {
                                        outVal_BiomeType = (clBiomeType)sr.Objects[d_HASH];
                                    }
                                    else if (p4.Mode != 'P')
                                    {
                                        outVal_BiomeType = new clBiomeType();
                                        if (d_HASH != 0)
                                        {
                                            sr.Objects[d_HASH] = outVal_BiomeType;
                                        }
                                        outVal_BiomeType.Load(sr);
                                    }
                                }
                                BiomeType = outVal_BiomeType;
                                break;
                            }
                            if (!(p4.Mode == 'E') || (p4.Mode == 'E' && p4.FieldID != "6B1838CA54028A7D"))
                            {
                                do
                                {
                                    p4 = sr.Read();
                                    if (p4.Mode == 'E' && p4.FieldID == "6B1838CA54028A7D") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "3EDA371F470BAFA1":
                        {
                            FSItem p5 = p;
                            // The value comes from this same item through AsLong; an item of
                            // another type triggers the skip loop instead.
                            if (p.FieldType == "Long")
                            {
                                if (!(p5.Mode == 'E') || !(p5.FieldID == "3EDA371F470BAFA1"))
                                {
                                    Music = p5.AsLong();
                                }
                            }
                            else if (!(p5.Mode == 'E') || (p5.Mode == 'E' && p5.FieldID != "3EDA371F470BAFA1"))
                            {
                                do
                                {
                                    p5 = sr.Read();
                                    if (p5.Mode == 'E' && p5.FieldID == "3EDA371F470BAFA1") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Parses the text, takes the "CoordData" object and applies it as an overlay only when it
        /// has fields. The root object is freed in the finally block whether or not applying
        /// throws, and exceptions are rethrown.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem read_obj = sr.RootObject.ReadObject("CoordData");
                    try
                    {
                        if (read_obj != null && read_obj.Fields != null && read_obj.Fields.Count > 0)
                        {
                            LoadMod(read_obj);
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
        /// Overlay semantics: only keys present in sr change anything. A present but empty
        /// Visibility resets it to Hidden, and Coord is updated in place through its own LoadMod.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }
            long addByID = 0;
            ReadItem addByObj = null;
            string enumStr = "";
            if (sr.Exists("Visibility"))
            {
                eVisibility outVal_Visibility = eVisibility.Hidden;
                enumStr = sr.ReadString("Visibility");
                if (!string.IsNullOrEmpty(enumStr))
                {
                    Enum.TryParse(enumStr, out outVal_Visibility);
                }
                Visibility = outVal_Visibility;
            }
            if (sr.Exists("Coord"))
            {
                Coord.LoadMod(sr.ReadObject("Coord"));
            }
            if (sr.Exists("Location"))
            {
                addByObj = sr.ReadObject("Location");
                if (addByObj != null)
                {
                    if (addByObj.Exists("ValueID"))
                    {
                        // A ValueID replaces the reference with the object registered in
                        // ClassCreator.AllStaticObjects; a zero or unregistered ID leaves the
                        // current Location unchanged.
                        addByID = addByObj.ReadInt64("ValueID");
                        if (addByID != 0L && ClassCreator.AllStaticObjects.ContainsKey(addByID))
                        {
                            Location = (Location)ClassCreator.AllStaticObjects[addByID];
                        }
                    }
                    else
                    {
                        // Without a ValueID, the existing instance, if any, is updated in place
                        // from the nested item.
                        if (Location != null) Location.LoadMod(addByObj);
                    }
                }
            }
            if (sr.Exists("BiomeType"))
            {
                addByObj = sr.ReadObject("BiomeType");
                if (addByObj != null)
                {
                    if (addByObj.Exists("ValueID"))
                    {
                        // Same rule as Location: rebind by a registered ValueID, otherwise update
                        // the existing clBiomeType in place.
                        addByID = addByObj.ReadInt64("ValueID");
                        if (addByID != 0L && ClassCreator.AllStaticObjects.ContainsKey(addByID))
                        {
                            BiomeType = (clBiomeType)ClassCreator.AllStaticObjects[addByID];
                        }
                    }
                    else
                    {
                        if (BiomeType != null) BiomeType.LoadMod(addByObj);
                    }
                }
            }
            if (sr.Exists("Music"))
            {
                Music = sr.ReadInt64("Music");
            }
        }
        /// <summary>
        /// Same parsing, freeing and rethrow pattern as LoadMod(string), but it applies InitMod to
        /// the "CoordData" object.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem read_obj = sr.RootObject.ReadObject("CoordData");
                    try
                    {
                        if (read_obj != null && read_obj.Fields != null && read_obj.Fields.Count > 0)
                        {
                            InitMod(read_obj);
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
        /// Only rebinds Location and BiomeType to static objects by ValueID; every other field and
        /// any nested overlay content is ignored, and an unknown ID leaves the reference unchanged.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }
            long addByID = 0;
            ReadItem addByObj = null;
            if (sr.Exists("Location"))
            {
                addByObj = sr.ReadObject("Location");
                if (addByObj != null)
                {
                    if (addByObj.Exists("ValueID"))
                    {
                        addByID = addByObj.ReadInt64("ValueID");
                        if (addByID != 0L && ClassCreator.AllStaticObjects.ContainsKey(addByID))
                        {
                            Location = (Location)ClassCreator.AllStaticObjects[addByID];
                        }
                    }
                }
            }
            if (sr.Exists("BiomeType"))
            {
                addByObj = sr.ReadObject("BiomeType");
                if (addByObj != null)
                {
                    if (addByObj.Exists("ValueID"))
                    {
                        addByID = addByObj.ReadInt64("ValueID");
                        if (addByID != 0L && ClassCreator.AllStaticObjects.ContainsKey(addByID))
                        {
                            BiomeType = (clBiomeType)ClassCreator.AllStaticObjects[addByID];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An empty tag name is replaced by "CoordData", the same default that Deserialize uses.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "CoordData";
            }
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes ClassID 0, which the static Deserialize requires before it fills anything.
        /// Visibility is left out when Hidden, but Music is always written, and it is read back
        /// unconditionally.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "CoordData";
            }
            if (sw == null)
            {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0);
            if (Visibility != eVisibility.Hidden)
            {
                sw.WriteField("Visibility", Visibility.ToString());
            }
            Coord.Serialize(sw, "Coord");
            if (Location != null)
            {
                // A nonzero Location_ObjectID is written as a static reference; otherwise the hash
                // is always written, and the nested body follows only the first time this writer
                // meets that hash.
                if (Location.Location_ObjectID != 0)
                {
                    sw.WriteField("Location.ObjectID", Location.Location_ObjectID);
                }
                else
                {
                    sw.WriteField("Location.Hash", Location.GetHashCode());
                    if (!sw.ObjSet.Contains(Location.GetHashCode()))
                    {
                        Location.Serialize(sw, "Location");
                        sw.ObjSet.Add(Location.GetHashCode());
                    }
                }
            }
            if (BiomeType != null)
            {
                if (BiomeType.clBiomeType_ObjectID != 0)
                {
                    sw.WriteField("BiomeType.ObjectID", BiomeType.clBiomeType_ObjectID);
                }
                else
                {
                    sw.WriteField("BiomeType.Hash", BiomeType.GetHashCode());
                    if (!sw.ObjSet.Contains(BiomeType.GetHashCode()))
                    {
                        BiomeType.Serialize(sw, "BiomeType");
                        sw.ObjSet.Add(BiomeType.GetHashCode());
                    }
                }
            }
            sw.WriteField("Music", Music);
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root or the tagged object has no fields. A ClassID
        /// other than 0 returns a new object with its fields left at their constructor defaults.
        /// </summary>
        public static CoordData Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
            {
                tag_name = "CoordData";
            }
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem read_obj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (read_obj != null && read_obj.Fields != null && read_obj.Fields.Count > 0)
                        {
                            CoordData this_obj = new CoordData();
                            long typeClassID = read_obj.ReadInt64("ClassID");
                            if (typeClassID == 0)
                            {
                                this_obj.Deserialize(read_obj, isStatic);
                            }
                            return this_obj;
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
            return null;
        }
        /// <summary>
        /// Coord, Location and BiomeType are reset first, so keys missing from sr leave them at
        /// their defaults rather than keeping old values. Visibility and Music are always assigned
        /// from sr.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Coord = default(HexCoord);
            Location = null;
            BiomeType = null;
            if (sr != null)
            {
                int d_HASH = 0;
                long d_StaticID = 0;
                string enumStr = "";
                // Only when isStatic is true does the stored ID register this object.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    CoordData_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (CoordData_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(CoordData_ObjectID))
                    {
                        // An ID that is already taken is not overwritten, so the first object
                        // registered under an ID keeps it.
                        ClassCreator.AllStaticObjects[CoordData_ObjectID] = this;
                    }
                }
                eVisibility outVal_Visibility = eVisibility.Hidden;
                enumStr = sr.ReadString("Visibility");
                // An empty Visibility string leaves the value at Hidden; a string that fails to
                // parse sets it to the enum's zero value.
                if (!string.IsNullOrEmpty(enumStr))
                {
                    Enum.TryParse(enumStr, out outVal_Visibility);
                }
                Visibility = outVal_Visibility;
                if (sr.Exists("Coord"))
                {
                    Coord = new HexCoord(sr.ReadObject("Coord"));
                }
                // A static reference is resolved through ClassCreator.StaticObjects; an unknown ID
                // leaves Location null.
                if (sr.Exists("Location.ObjectID"))
                {
                    d_StaticID = sr.ReadInt64("Location.ObjectID");
                    if (d_StaticID != 0L && ClassCreator.StaticObjects.ContainsKey(d_StaticID))
                    {
                        Location = (Location)ClassCreator.StaticObjects[d_StaticID];
                    }
                }
                else if (sr.Exists("Location") || sr.Exists("Location.Hash"))
                {
                    // A hash already known to the string reader reuses that instance; otherwise a
                    // new Location is read from the nested "Location" item and registered under a
                    // nonzero hash only after it has been read.
                    d_HASH = sr.ReadInt32("Location.Hash");
                    if (d_HASH != 0 && sr.StringReader.Exists(d_HASH))
                    {
                        Location = (Location)sr.StringReader.Objects[d_HASH];
                    }
                    else
                    {
                        Location = new Location();
                        ReadItem newSR = sr.ReadObject("Location");
                        Location.Deserialize(newSR, isStatic);
                        if (d_HASH != 0)
                        {
                            sr.StringReader.Objects[d_HASH] = Location;
                        }
                    }
                }
                // Same static-then-hash resolution as Location, applied to clBiomeType.
                if (sr.Exists("BiomeType.ObjectID"))
                {
                    d_StaticID = sr.ReadInt64("BiomeType.ObjectID");
                    if (d_StaticID != 0L && ClassCreator.StaticObjects.ContainsKey(d_StaticID))
                    {
                        BiomeType = (clBiomeType)ClassCreator.StaticObjects[d_StaticID];
                    }
                }
                else if (sr.Exists("BiomeType") || sr.Exists("BiomeType.Hash"))
                {
                    d_HASH = sr.ReadInt32("BiomeType.Hash");
                    if (d_HASH != 0 && sr.StringReader.Exists(d_HASH))
                    {
                        BiomeType = (clBiomeType)sr.StringReader.Objects[d_HASH];
                    }
                    else
                    {
                        BiomeType = new clBiomeType();
                        ReadItem newSR = sr.ReadObject("BiomeType");
                        BiomeType.Deserialize(newSR, isStatic);
                        if (d_HASH != 0)
                        {
                            sr.StringReader.Objects[d_HASH] = BiomeType;
                        }
                    }
                }
                Music = sr.ReadInt64("Music");
            }
        }
    }
}
