using DeExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static System.Object;

namespace LogicEngine
{
    /// <summary>
    /// Group, Biomes, ProhibitedRealms, ShowOnMap, AreaType, HexEffects, EncounterEntity,
    /// HasDiscovery, DestroyedLocation, the EngageMessage, Name and Description tags,
    /// NeedProtection, SpawnProtection and ID come from the base location type. This class adds the
    /// five spawn fields. Every serializer here lists all of these members explicitly, in its own
    /// fixed order, so a new member is persisted only by the formats that are changed to name it.
    /// </summary>
    public class DwellingType : clLocationType, IPackable, IClonable
    {
        /// <summary>
        /// Static hook that only the parameterless constructor raises. The copy constructor does
        /// not chain to that constructor, so clones made by Clone, CloneObject or CloneParent are
        /// never announced. Because the field is static, one handler receives every instance
        /// created anywhere until it is removed.
        /// </summary>
        public static Action<DwellingType> OnObjectCreated;
        /// <summary>
        /// Declared with new, so these hide the base class's pack bookkeeping. Pack records here
        /// which pack pass last visited this object (Pack_ID) and the slot number it received
        /// (Pack_Num). Code that reads these names through a base-typed reference sees the base
        /// fields, not these.
        /// </summary>
        public new int Pack_Num = 0;
        /// <summary>
        /// Compared with the pass ID that PackObject takes from DateTime.Now.Ticks. The initial 0
        /// cannot equal a current tick count, so a new object is always packed in full the first
        /// time a pass reaches it.
        /// </summary>
        public new long Pack_ID = 0;

        /// <summary>
        /// Static identity of this type, reported through Static_ObjectID. A nonzero value makes
        /// Pack return a "DwellingType#id" reference instead of a body when the ID is registered.
        /// Deserialize sets it from the StaticObjectID key when called with isStatic.
        /// </summary>
        public long DwellingType_ObjectID = 0;

        /// <summary>
        /// Field readers for the versioned binary format, keyed by the header strings that
        /// SerializeBinVersionSafe writes. Each reader is stored under two keys, one from the long
        /// pair and one from the name and type pair, so a block can be matched by either header.
        /// The static constructor fills it once and all instances share it.
        /// </summary>
        private static Dictionary<string, DReadDwellingTypeField> ReadField
            = new Dictionary<string, DReadDwellingTypeField>();

        /// <summary>
        /// Spawn fields added by this class. Pack, CalcMaxSize and Save omit SpawnRate and
        /// StartSpawn when they are 0. Readers then keep the receiving object's own value, which
        /// for a fresh object is the same 0, so the value survives the round trip.
        /// </summary>
        public int SpawnRate = 0;
        public CreatureFamily CreatureFamily;
        /// <summary>
        /// Starts as an empty list, but the binary readers set it to null when the stored count is
        /// -1, and Deserialize always replaces it with a new list. After those readers it may
        /// therefore be null or a different list instance from the one created here.
        /// </summary>
        public List<Season> SpawningSeasons = new List<Season>();
        public int StartSpawn = 0;
        /// <summary>
        /// Starts null, unlike SpawningSeasons. Every writer has a null branch for it: -1 in the
        /// binary forms, no key in the pack dictionary, Save and text forms.
        /// </summary>
        public ComplexSpawnRuleList SpawnRules = null;


        /// <summary>
        /// Plain auto-property. None of the serializers in this class read or write it, so it is
        /// not carried through the pack, binary, record or text round trips defined here.
        /// </summary>
        public override string EditorObjectName
        {
            get;
            set;
        }

        /// <summary>
        /// Exposes DwellingType_ObjectID as the static identity. Pack checks it against
        /// ClassCreator.StaticObjects, and other objects' binary writers use it to decide between a
        /// -2 reference and an inline body when they hold a DwellingType.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return DwellingType_ObjectID;
            }
        }

        /// <summary>
        /// Registers one reader per field of the versioned format. Each reader must consume exactly
        /// the bytes that the matching block in SerializeBinVersionSafe wrote after its
        /// end-position word. DeserializeFieldVersionSafe jumps to the stored end position only
        /// when no reader matches, so after a matched reader the next header is read wherever that
        /// reader stopped.
        /// </summary>
        static DwellingType()
        {
            // The chained assignment stores one lambda under both keys. Reference layout: an int
            // of -1 means null; -2 is followed by a long static ID; any other int is the writer's
            // HashID for the object. At the first occurrence of a given HashID in the stream, the
            // type name and the object's own versioned body follow it.
            ReadField[Utils.GetHash("Group", "clLocationGroup")] =
            ReadField[Utils.GetHash(4596267904345348329L, 1137503032851338127L)] =
                (br, obj) =>
                {
                    // Worked case: an int -2 followed by the long 42 sets Group to
                    // StaticObjects[42] when that ID is registered, and to null otherwise. A
                    // HashID already seen earlier in this stream returns the same instance that
                    // was built then.
                    int i = br.ReadInt32();
                    if (i == -1)
                        obj.Group = null;
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        // A static ID of 0, or one that is not registered, gives null rather than
                        // an exception. The link is then simply dropped for this load.
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            obj.Group = (clLocationGroup)ClassCreator.StaticObjects[static_id];
                        else
                            obj.Group = null;
                    }
                    else
                    if (br.ContainReadObject(i))
                        obj.Group = (clLocationGroup)br.GetReadObject(i);
                    else
                    {
                        // ClassCreator.Create builds an instance from the type name stored in the
                        // stream. The as cast turns a result of another type into null. In that
                        // case nothing is registered and no body is read for it.
                        obj.Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                        if (obj.Group != null)
                        {
                            // The object is registered under its key before its body is read. A
                            // reference back to it from inside its own body, as in a cycle, then
                            // resolves to this same instance instead of creating a second one.
                            br.AddToReadObject(i, obj.Group);
                            // Nested objects are read with their own versioned reader. That reader
                            // starts at the nested field count, because the nested type name was
                            // consumed just above by the ReadString passed to Create.
                            obj.Group.DeserializeBinVersionSafe(br);
                        }
                    }
                };

            // List layout: an int count, where -1 stands for a null list, then one reference per
            // element in the same four-way encoding as a single reference. A count of 0 yields an
            // empty list, not null.
            ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] =
            ReadField[Utils.GetHash(1189659238514453499L, 7963073074583192681L)] =
                (br, obj) =>
                {
                    // This count is also the number of element references that follow. Reading one
                    // element too few or too many would shift every later byte of this block.
                    int sz = br.ReadInt32();
                    if (sz == -1)
                    {
                        obj.Biomes = null;
                        return;
                    }

                    // A new list replaces the current one, so elements the object held before this
                    // read are dropped, not merged.
                    obj.Biomes = new List<clBiomeType>();
                    for (int c1 = 0; c1 < sz; c1++)
                    {
                        // Null elements are kept as null entries so that positions match the
                        // writer's list. For example, the element markers -1 and then -2 with 7
                        // read back as [null, StaticObjects[7]], or [null, null] when 7 is not
                        // registered.
                        int i = br.ReadInt32();
                        if (i == -1)
                            obj.Biomes.Add(null);
                        else
                            if (i == -2)
                        {
                            //Ссылка
                            long static_id = br.ReadInt64();
                            // Static elements are taken from the shared registry rather than
                            // copied, so every type that lists the same static biome holds the
                            // same instance.
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.Biomes.Add(null);
                        }
                        else
                        if (br.ContainReadObject(i))
                            obj.Biomes.Add((clBiomeType)br.GetReadObject(i));
                        else
                        {
                            // An unknown or mismatched type still adds a null entry. The list
                            // length therefore always equals the written count.
                            clBiomeType clBiomeType_item =
                                ClassCreator.Create(br.ReadString()) as clBiomeType;
                            if (clBiomeType_item != null)
                            {
                                // Registration comes before the body read, for the same cycle
                                // reason as in the Group reader.
                                br.AddToReadObject(i, clBiomeType_item);
                                clBiomeType_item.DeserializeBinVersionSafe(br);
                            }

                            // Added after its body is read, so the element is complete before it
                            // appears in the list. The earlier registration still lets inner
                            // references find it while it is being filled.
                            obj.Biomes.Add(clBiomeType_item);
                        }
                    }
                };

            // Same list layout as Biomes, with CreatureRealm elements. A -1 count gives a null
            // list, and the Pack, CalcMaxSize and Save code below tests for that null.
            ReadField[Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>")] =
            ReadField[Utils.GetHash(6761721383203499826L, 562188601866175443L)] =
                (br, obj) =>
                {
                    // This count decides how many element references the loop below consumes from
                    // this block.
                    int sz = br.ReadInt32();
                    if (sz == -1)
                    {
                        obj.ProhibitedRealms = null;
                        return;
                    }

                    // A fresh list replaces any previous ProhibitedRealms.
                    obj.ProhibitedRealms = new List<CreatureRealm>();
                    for (int c1 = 0; c1 < sz; c1++)
                    {
                        int i = br.ReadInt32();
                        if (i == -1)
                            obj.ProhibitedRealms.Add(null);
                        else
                            if (i == -2)
                        {
                            //Ссылка
                            long static_id = br.ReadInt64();
                            // Unregistered static realm IDs become null entries and keep their
                            // positions.
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.ProhibitedRealms.Add(null);
                        }
                        else
                        if (br.ContainReadObject(i))
                            obj.ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(i));
                        else
                        {
                            // The element type comes from the stream; the as cast rejects anything
                            // that is not a CreatureRealm.
                            CreatureRealm CreatureRealm_item =
                                ClassCreator.Create(br.ReadString()) as CreatureRealm;
                            if (CreatureRealm_item != null)
                            {
                                br.AddToReadObject(i, CreatureRealm_item);
                                CreatureRealm_item.DeserializeBinVersionSafe(br);
                            }

                            // Always added, null or not, so the list length matches the stored
                            // count.
                            obj.ProhibitedRealms.Add(CreatureRealm_item);
                        }
                    }
                };

            // Plain values have no reference marker. The bool written by bw.Write(ShowOnMap) is
            // read back directly with ReadBool.
            ReadField[Utils.GetHash("ShowOnMap", "bool")] =
            ReadField[Utils.GetHash(505257067166939451L, 3L)] =
                (br, obj) => obj.ShowOnMap = br.ReadBool();

            // Single reference with the same -1, -2 and HashID encoding as Group, resolved to an
            // AreaType.
            ReadField[Utils.GetHash("AreaType", "AreaType")] =
            ReadField[Utils.GetHash(261202296896404424L, 4280562144301088211L)] =
                (br, obj) =>
                {
                    // The first int selects the case: -1 null, -2 static, otherwise a HashID.
                    int i = br.ReadInt32();
                    if (i == -1)
                        obj.AreaType = null;
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            obj.AreaType = (AreaType)ClassCreator.StaticObjects[static_id];
                        else
                            obj.AreaType = null;
                    }
                    else
                    if (br.ContainReadObject(i))
                        obj.AreaType = (AreaType)br.GetReadObject(i);
                    else
                    {
                        // Built from the stored type name. Any type that is not an AreaType leaves
                        // the field null.
                        obj.AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
                        if (obj.AreaType != null)
                        {
                            br.AddToReadObject(i, obj.AreaType);
                            obj.AreaType.DeserializeBinVersionSafe(br);
                        }
                    }
                };

            // List of HexEffectType references, same layout as Biomes.
            ReadField[Utils.GetHash("HexEffects", "List<HexEffectType>")] =
            ReadField[Utils.GetHash(5125244333544513449L, 6854622353033336959L)] =
                (br, obj) =>
                {
                    int sz = br.ReadInt32();
                    if (sz == -1)
                    {
                        obj.HexEffects = null;
                        return;
                    }

                    // A fresh list replaces the current HexEffects.
                    obj.HexEffects = new List<HexEffectType>();
                    for (int c1 = 0; c1 < sz; c1++)
                    {
                        int i = br.ReadInt32();
                        if (i == -1)
                            obj.HexEffects.Add(null);
                        else
                            if (i == -2)
                        {
                            //Ссылка
                            long static_id = br.ReadInt64();
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.HexEffects.Add(null);
                        }
                        else
                        if (br.ContainReadObject(i))
                            obj.HexEffects.Add((HexEffectType)br.GetReadObject(i));
                        else
                        {
                            // The element type is taken from the stream and checked with as, so a
                            // subclass of HexEffectType is accepted.
                            HexEffectType HexEffectType_item =
                                ClassCreator.Create(br.ReadString()) as HexEffectType;
                            if (HexEffectType_item != null)
                            {
                                br.AddToReadObject(i, HexEffectType_item);
                                HexEffectType_item.DeserializeBinVersionSafe(br);
                            }

                            obj.HexEffects.Add(HexEffectType_item);
                        }
                    }
                };

            // Single EncounterEntityType reference in the shared encoding.
            ReadField[Utils.GetHash("EncounterEntity", "EncounterEntityType")] =
            ReadField[Utils.GetHash(8057717255217337004L, 8034649252531944855L)] =
                (br, obj) =>
                {
                    // -1, -2 or a HashID, as for Group.
                    int i = br.ReadInt32();
                    if (i == -1)
                        obj.EncounterEntity = null;
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            obj.EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_id];
                        else
                            obj.EncounterEntity = null;
                    }
                    else
                    if (br.ContainReadObject(i))
                        obj.EncounterEntity = (EncounterEntityType)br.GetReadObject(i);
                    else
                    {
                        // A mismatched stored type leaves EncounterEntity null, and its body is
                        // not read.
                        obj.EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                        if (obj.EncounterEntity != null)
                        {
                            br.AddToReadObject(i, obj.EncounterEntity);
                            obj.EncounterEntity.DeserializeBinVersionSafe(br);
                        }
                    }
                };

            // Plain bool, read directly.
            ReadField[Utils.GetHash("HasDiscovery", "bool")] =
            ReadField[Utils.GetHash(4505967087449123841L, 3L)] =
                (br, obj) => obj.HasDiscovery = br.ReadBool();

            // The declared type is the base location type. Both the static cast and the as cast
            // accept a DwellingType or any other subclass that the stream names.
            ReadField[Utils.GetHash("DestroyedLocation", "clLocationType")] =
            ReadField[Utils.GetHash(6211236369298308311L, 7602695188719878047L)] =
                (br, obj) =>
                {
                    int i = br.ReadInt32();
                    if (i == -1)
                        obj.DestroyedLocation = null;
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            obj.DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[static_id];
                        else
                            obj.DestroyedLocation = null;
                    }
                    else
                    if (br.ContainReadObject(i))
                        obj.DestroyedLocation = (clLocationType)br.GetReadObject(i);
                    else
                    {
                        // The stored type name decides the runtime class, so a destroyed location
                        // saved as a DwellingType comes back as one.
                        obj.DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
                        if (obj.DestroyedLocation != null)
                        {
                            br.AddToReadObject(i, obj.DestroyedLocation);
                            obj.DestroyedLocation.DeserializeBinVersionSafe(br);
                        }
                    }
                };

            // The block is named EngageMessage with type long. Only the tag number
            // EngageMessage_TagID is stored and restored.
            ReadField[Utils.GetHash("EngageMessage", "long")] =
            ReadField[Utils.GetHash(5164537915694775163L, 8L)] =
                (br, obj) => obj.EngageMessage_TagID = br.ReadInt64();

            // Plain bool, read directly.
            ReadField[Utils.GetHash("NeedProtection", "bool")] =
            ReadField[Utils.GetHash(1106887140383878512L, 3L)] =
                (br, obj) => obj.NeedProtection = br.ReadBool();

            // Single SpawnRuleList reference in the shared encoding.
            ReadField[Utils.GetHash("SpawnProtection", "SpawnRuleList")] =
            ReadField[Utils.GetHash(5176462103158197986L, 9137778078897018874L)] =
                (br, obj) =>
                {
                    int i = br.ReadInt32();
                    if (i == -1)
                        obj.SpawnProtection = null;
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            obj.SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[static_id];
                        else
                            obj.SpawnProtection = null;
                    }
                    else
                    if (br.ContainReadObject(i))
                        obj.SpawnProtection = (SpawnRuleList)br.GetReadObject(i);
                    else
                    {
                        // Built from the stored type name and checked with as SpawnRuleList.
                        obj.SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
                        if (obj.SpawnProtection != null)
                        {
                            br.AddToReadObject(i, obj.SpawnProtection);
                            obj.SpawnProtection.DeserializeBinVersionSafe(br);
                        }
                    }
                };

            // The stored ID is restored unchanged, whereas the copy constructor draws a new one.
            ReadField[Utils.GetHash("ID", "long")] =
            ReadField[Utils.GetHash(3854986338613201393L, 8L)] =
                (br, obj) => obj.ID = br.ReadInt64();

            // Name is stored as a long tag number, not as text.
            ReadField[Utils.GetHash("Name", "long")] =
            ReadField[Utils.GetHash(8034326776488789977L, 8L)] =
                (br, obj) => obj.Name_TagID = br.ReadInt64();

            // Description is likewise a long tag number.
            ReadField[Utils.GetHash("Description", "long")] =
            ReadField[Utils.GetHash(1699941084605888104L, 8L)] =
                (br, obj) => obj.Description_TagID = br.ReadInt64();

            // SpawnRate is a plain int, read directly.
            ReadField[Utils.GetHash("SpawnRate", "int")] =
            ReadField[Utils.GetHash(9210960433836526884L, 1L)] =
                (br, obj) => obj.SpawnRate = br.ReadInt32();

            // Single CreatureFamily reference in the shared encoding.
            ReadField[Utils.GetHash("CreatureFamily", "CreatureFamily")] =
            ReadField[Utils.GetHash(2869892199284280826L, 5755641304864438464L)] =
                (br, obj) =>
                {
                    int i = br.ReadInt32();
                    if (i == -1)
                        obj.CreatureFamily = null;
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            obj.CreatureFamily = (CreatureFamily)ClassCreator.StaticObjects[static_id];
                        else
                            obj.CreatureFamily = null;
                    }
                    else
                    if (br.ContainReadObject(i))
                        obj.CreatureFamily = (CreatureFamily)br.GetReadObject(i);
                    else
                    {
                        // Built from the stored type name. A mismatched type leaves CreatureFamily
                        // null.
                        obj.CreatureFamily = ClassCreator.Create(br.ReadString()) as CreatureFamily;
                        if (obj.CreatureFamily != null)
                        {
                            br.AddToReadObject(i, obj.CreatureFamily);
                            obj.CreatureFamily.DeserializeBinVersionSafe(br);
                        }
                    }
                };

            // List of Season references, same layout as Biomes. A -1 count sets SpawningSeasons to
            // null even though the field initializer gives an empty list.
            ReadField[Utils.GetHash("SpawningSeasons", "List<Season>")] =
            ReadField[Utils.GetHash(5058025298466006521L, 8588829918543060351L)] =
                (br, obj) =>
                {
                    int sz = br.ReadInt32();
                    if (sz == -1)
                    {
                        obj.SpawningSeasons = null;
                        return;
                    }

                    // A fresh list replaces the current SpawningSeasons.
                    obj.SpawningSeasons = new List<Season>();
                    for (int c1 = 0; c1 < sz; c1++)
                    {
                        int i = br.ReadInt32();
                        if (i == -1)
                            obj.SpawningSeasons.Add(null);
                        else
                            if (i == -2)
                        {
                            //Ссылка
                            long static_id = br.ReadInt64();
                            if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                                obj.SpawningSeasons.Add((Season)ClassCreator.StaticObjects[static_id]);
                            else
                                obj.SpawningSeasons.Add(null);
                        }
                        else
                        if (br.ContainReadObject(i))
                            obj.SpawningSeasons.Add((Season)br.GetReadObject(i));
                        else
                        {
                            // The element type comes from the stream and is checked with as
                            // Season.
                            Season Season_item =
                                ClassCreator.Create(br.ReadString()) as Season;
                            if (Season_item != null)
                            {
                                br.AddToReadObject(i, Season_item);
                                Season_item.DeserializeBinVersionSafe(br);
                            }

                            obj.SpawningSeasons.Add(Season_item);
                        }
                    }
                };

            // StartSpawn is a plain int, read directly.
            ReadField[Utils.GetHash("StartSpawn", "int")] =
            ReadField[Utils.GetHash(7843866640574965755L, 1L)] =
                (br, obj) => obj.StartSpawn = br.ReadInt32();

            // Single ComplexSpawnRuleList reference in the shared encoding, the last of the twenty
            // fields.
            ReadField[Utils.GetHash("SpawnRules", "ComplexSpawnRuleList")] =
            ReadField[Utils.GetHash(494295435230412448L, 7984120744353948090L)] =
                (br, obj) =>
                {
                    int i = br.ReadInt32();
                    if (i == -1)
                        obj.SpawnRules = null;
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            obj.SpawnRules = (ComplexSpawnRuleList)ClassCreator.StaticObjects[static_id];
                        else
                            obj.SpawnRules = null;
                    }
                    else
                    if (br.ContainReadObject(i))
                        obj.SpawnRules = (ComplexSpawnRuleList)br.GetReadObject(i);
                    else
                    {
                        // Built from the stored type name. A mismatched type leaves SpawnRules
                        // null.
                        obj.SpawnRules = ClassCreator.Create(br.ReadString()) as ComplexSpawnRuleList;
                        if (obj.SpawnRules != null)
                        {
                            br.AddToReadObject(i, obj.SpawnRules);
                            obj.SpawnRules.DeserializeBinVersionSafe(br);
                        }
                    }
                };
        }

        /// <summary>
        /// Runs the base constructor, then raises OnObjectCreated. UnPack, DeserializeObject,
        /// DeserializeObjectVersionSafe and the static Deserialize all construct through here, so
        /// handlers see an object whose fields have not been filled yet.
        /// </summary>
        public DwellingType() : base()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        /// <summary>
        /// Always passes false to the base for goInDeep, whatever the caller asked for, and adds
        /// nothing for this class's own fields.
        /// </summary>
        public override void GetFieldList(
            List<object> list,
            bool goInDeep = false
            )
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Passes goInDeep through unchanged. This class contributes no ability fields of its own.
        /// </summary>
        public override void GetAbilityFieldList(
            List<object> list,
            bool goInDeep = false
            )
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~DwellingType()
        {
        }

        /// <summary>
        /// Shallow copy into an existing instance. Every reference, the lists included, is shared
        /// with obj, so adding to Biomes afterwards changes obj's list as well. A null source
        /// leaves this object unchanged.
        /// </summary>
        public void CopyFrom(DwellingType obj)
        {
            if (obj == null)
                return;

            Group = obj.Group;
            Biomes = obj.Biomes;
            ProhibitedRealms = obj.ProhibitedRealms;
            ShowOnMap = obj.ShowOnMap;
            // Image and MapImage are copied here, though none of the serializers in this class
            // writes them.
            Image = obj.Image;
            MapImage = obj.MapImage;
            AreaType = obj.AreaType;
            HexEffects = obj.HexEffects;
            EncounterEntity = obj.EncounterEntity;
            HasDiscovery = obj.HasDiscovery;
            DestroyedLocation = obj.DestroyedLocation;
            NeedProtection = obj.NeedProtection;
            SpawnProtection = obj.SpawnProtection;
            // ID is copied verbatim, so after CopyFrom both objects report the same ID. The copy
            // constructor behaves differently and draws a new one.
            ID = obj.ID;
            SpawnRate = obj.SpawnRate;
            CreatureFamily = obj.CreatureFamily;
            // The same list instance as obj's. Clear on either object empties it for both.
            SpawningSeasons = obj.SpawningSeasons;
            StartSpawn = obj.StartSpawn;
            SpawnRules = obj.SpawnRules;
        }

        /// <summary>
        /// Builds a separate container object. Each list is a new List holding the same element
        /// instances, single references are shared, and ID is replaced by a value from Uin.NewUIN.
        /// This constructor has no initializer, so it runs only the base parameterless constructor
        /// and does not raise OnObjectCreated.
        /// </summary>
        public DwellingType(DwellingType obj)
        {
            // With a null source, only the field initializers apply: zero spawn values, an empty
            // SpawningSeasons, null SpawnRules and CreatureFamily, and whatever the base
            // constructor set.
            if (obj == null)
                return;

            // Whether or not Group is a registered static object, the same Group instance as obj's
            // is assigned.
            if (obj.Group != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(
                    obj.Group.Static_ObjectID))
                    Group = obj.Group;
                else
                    Group = obj.Group;
            }
            else
                Group = null;

            // A fresh list of equal length. For example, source Biomes [A, null, B] becomes a new
            // list [A, null, B] holding the same A and B. Adding to or removing from this list
            // leaves obj's list alone, but changing A changes it for both.
            if (obj.Biomes != null)
            {
                Biomes = new List<clBiomeType>();
                for (int i = 0; i < obj.Biomes.Count; i++)
                    if (obj.Biomes[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(
                            obj.Biomes[i].Static_ObjectID))
                            Biomes.Add(obj.Biomes[i]);
                        else
                            Biomes.Add(obj.Biomes[i]);
                    }
                    else
                        Biomes.Add(null);
            }
            else
                Biomes = null;

            // ProhibitedRealms gets the same treatment: a new list holding the source's elements,
            // with nulls kept in place.
            if (obj.ProhibitedRealms != null)
            {
                ProhibitedRealms = new List<CreatureRealm>();
                for (int i = 0; i < obj.ProhibitedRealms.Count; i++)
                    if (obj.ProhibitedRealms[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(
                            obj.ProhibitedRealms[i].Static_ObjectID))
                            ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
                        else
                            ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
                    }
                    else
                        ProhibitedRealms.Add(null);
            }
            else
                ProhibitedRealms = null;

            // Plain values are copied by value.
            ShowOnMap = obj.ShowOnMap;

            // Static or not, the same AreaType instance is shared.
            if (obj.AreaType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(
                    obj.AreaType.Static_ObjectID))
                    AreaType = obj.AreaType;
                else
                    AreaType = obj.AreaType;
            }
            else
                AreaType = null;

            // New HexEffects list with the same element instances and nulls in place.
            if (obj.HexEffects != null)
            {
                HexEffects = new List<HexEffectType>();
                for (int i = 0; i < obj.HexEffects.Count; i++)
                    if (obj.HexEffects[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(
                            obj.HexEffects[i].Static_ObjectID))
                            HexEffects.Add(obj.HexEffects[i]);
                        else
                            HexEffects.Add(obj.HexEffects[i]);
                    }
                    else
                        HexEffects.Add(null);
            }
            else
                HexEffects = null;

            // The same EncounterEntity instance is shared.
            if (obj.EncounterEntity != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(
                    obj.EncounterEntity.Static_ObjectID))
                    EncounterEntity = obj.EncounterEntity;
                else
                    EncounterEntity = obj.EncounterEntity;
            }
            else
                EncounterEntity = null;

            HasDiscovery = obj.HasDiscovery;

            // The same DestroyedLocation instance is shared.
            if (obj.DestroyedLocation != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(
                    obj.DestroyedLocation.Static_ObjectID))
                    DestroyedLocation = obj.DestroyedLocation;
                else
                    DestroyedLocation = obj.DestroyedLocation;
            }
            else
                DestroyedLocation = null;

            // The EngageMessage tag number is copied as a raw long.
            EngageMessage_TagID = obj.EngageMessage_TagID;
            NeedProtection = obj.NeedProtection;

            // The same SpawnProtection instance is shared.
            if (obj.SpawnProtection != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(
                    obj.SpawnProtection.Static_ObjectID))
                    SpawnProtection = obj.SpawnProtection;
                else
                    SpawnProtection = obj.SpawnProtection;
            }
            else
                SpawnProtection = null;

            // A fresh identifier is drawn instead of copying obj.ID, so clones are distinct by ID.
            // The Name and Description tags are copied as the same numbers.
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            SpawnRate = obj.SpawnRate;

            // The same CreatureFamily instance is shared. Clear on either object therefore clears
            // the family for both.
            if (obj.CreatureFamily != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(
                    obj.CreatureFamily.Static_ObjectID))
                    CreatureFamily = obj.CreatureFamily;
                else
                    CreatureFamily = obj.CreatureFamily;
            }
            else
                CreatureFamily = null;

            // New SpawningSeasons list with the same Season instances. A null source list gives
            // null here rather than the initializer's empty list.
            if (obj.SpawningSeasons != null)
            {
                SpawningSeasons = new List<Season>();
                for (int i = 0; i < obj.SpawningSeasons.Count; i++)
                    if (obj.SpawningSeasons[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(
                            obj.SpawningSeasons[i].Static_ObjectID))
                            SpawningSeasons.Add(obj.SpawningSeasons[i]);
                        else
                            SpawningSeasons.Add(obj.SpawningSeasons[i]);
                    }
                    else
                        SpawningSeasons.Add(null);
            }
            else
                SpawningSeasons = null;

            StartSpawn = obj.StartSpawn;

            // The same SpawnRules instance is shared, so Clear on either object empties it for
            // both.
            if (obj.SpawnRules != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(
                    obj.SpawnRules.Static_ObjectID))
                    SpawnRules = obj.SpawnRules;
                else
                    SpawnRules = obj.SpawnRules;
            }
            else
                SpawnRules = null;
        }

        /// <summary>
        /// Resets the spawn fields, then lets the base reset its own. CreatureFamily and SpawnRules
        /// are cleared in place rather than set to null, so any other holder of the same instances
        /// sees them emptied too. That includes a static shared object, or a clone from the copy
        /// constructor, which shares them. SpawningSeasons is likewise emptied in place, which
        /// reaches the source of a CopyFrom that shares the list.
        /// </summary>
        public override void Clear()
        {

            SpawnRate = 0;
            if (CreatureFamily != null)
                CreatureFamily.Clear();

            if (SpawningSeasons != null)
                SpawningSeasons.Clear();

            StartSpawn = 0;
            if (SpawnRules != null)
                SpawnRules.Clear();

            // The base Clear runs last, after the spawn fields are reset.
            base.Clear();
        }

        /// <summary>
        /// A new object with new list containers but shared elements and a new ID; see the copy
        /// constructor.
        /// </summary>
        public DwellingType Clone()
        {
            return new DwellingType(this);
        }

        /// <summary>
        /// Declared with new rather than override, so a call through a base-typed reference runs
        /// the base CloneObject, not this one.
        /// </summary>
        public new object CloneObject()
        {
            return new DwellingType(this);
        }

        /// <summary>
        /// Also hides the base method with new. Only a call made through a DwellingType reference
        /// reaches this version.
        /// </summary>
        public new clLocationType CloneParent()
        {
            return new DwellingType(this);
        }

        /// <summary>
        /// Starts a pack pass. DateTime.Now.Ticks becomes the pass ID that marks objects already
        /// visited. Shared or cyclic references in this pass then become "Type#slot" strings
        /// instead of repeated dictionaries. The returned list holds one dictionary per packed
        /// object.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();

            long packID = DateTime.Now.Ticks;
            // The string returned by Pack is discarded here. The root's dictionary is the first
            // one Pack adds to the empty list.
            Pack(packList, packID);

            return packList;
        }

        /// <summary>
        /// Adds this object's dictionary to packList and returns a string that points at it. It
        /// returns only a reference, adding nothing, when this is a registered static object
        /// ("DwellingType#staticID") or was already packed in this pass ("DwellingType#slot").
        /// Example: if Global.AddItem gives this object number 3, the first call returns
        /// "DwellingType#3", and a second call in the same pass returns "DwellingType#3" again
        /// without a new entry.
        /// </summary>
        public override object Pack(
            List<Dictionary<string, object>> packList,
            long packID)
        {
            // GetType().Name gives the runtime class name, so a subclass packed through this
            // method is labelled with its own name.
            string objType = this.GetType().Name;

            // Registered static objects are never expanded. Only their ID goes into the reference
            // string.
            if (Static_ObjectID != 0
                && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return objType + "#" + Static_ObjectID;

            if (Pack_ID == packID)
                return objType + "#" + Pack_Num;

            Dictionary<string, object> packObj
                = new Dictionary<string, object>();
            // The number from Global.AddItem becomes this object's slot. The slot and the pass are
            // recorded before any child is packed. A child that refers back to this object then
            // hits the Pack_ID check above and gets a reference instead of recursing without end.
            int num = Global.AddItem<Dictionary<string, object>>(packList, packObj);
            Pack_ID = packID;
            Pack_Num = num;
            // Stored in the dictionary so that UnPack can restore Pack_Num on the rebuilt object.
            packObj["Pack_Num"] = num;

            // A reference field stores whatever the child's Pack returns, a "Type#number" string
            // for the classes in this file. A null reference adds no key, and UnPack then leaves
            // the new object's value in place.
            if (Group != null)
                packObj["Group"] = Group.Pack(packList, packID);

            // A list is stored as a List<object> of the children's pack results, in order. A null
            // list adds no key.
            if (Biomes != null)
            {
                List<object> Biomes_pack_list = new List<object>();
                foreach (clBiomeType i in Biomes)
                {
                    // Each element's Pack result is its reference string. An element already
                    // packed in this pass adds no new dictionary.
                    var obj = i.Pack(packList, packID);
                    Biomes_pack_list.Add(obj);
                }

                packObj["Biomes"] = Biomes_pack_list;
            }

            if (ProhibitedRealms != null)
            {
                List<object> ProhibitedRealms_pack_list = new List<object>();
                foreach (CreatureRealm i in ProhibitedRealms)
                {
                    var obj = i.Pack(packList, packID);
                    ProhibitedRealms_pack_list.Add(obj);
                }

                packObj["ProhibitedRealms"] = ProhibitedRealms_pack_list;
            }

            // ShowOnMap and HasDiscovery are always written, as boxed bools. NeedProtection below
            // is written only when true.
            packObj["ShowOnMap"] = ShowOnMap;

            if (AreaType != null)
                packObj["AreaType"] = AreaType.Pack(packList, packID);

            if (HexEffects != null)
            {
                List<object> HexEffects_pack_list = new List<object>();
                foreach (HexEffectType i in HexEffects)
                {
                    var obj = i.Pack(packList, packID);
                    HexEffects_pack_list.Add(obj);
                }

                packObj["HexEffects"] = HexEffects_pack_list;
            }

            if (EncounterEntity != null)
                packObj["EncounterEntity"] = EncounterEntity.Pack(packList, packID);

            packObj["HasDiscovery"] = HasDiscovery;

            if (DestroyedLocation != null)
                packObj["DestroyedLocation"] = DestroyedLocation.Pack(packList, packID);

            // Written as a decimal string, and only when the EngageMessage member is non-null.
            // UnPack converts the string back with Convert.ToInt64.
            if (EngageMessage != null)
                packObj["EngageMessage"] = EngageMessage_TagID.ToString();

            // A false NeedProtection adds no key. UnPack then keeps the new object's value.
            if (NeedProtection)
                packObj["NeedProtection"] = NeedProtection;

            if (SpawnProtection != null)
                packObj["SpawnProtection"] = SpawnProtection.Pack(packList, packID);

            // ID is always written, as a decimal string. The Name and Description tags follow only
            // when the Name and Description members are non-null.
            packObj["ID"] = ID.ToString();

            if (Name != null)
                packObj["Name"] = Name_TagID.ToString();

            if (Description != null)
                packObj["Description"] = Description_TagID.ToString();

            // A zero SpawnRate is left out. The new object's initializer supplies 0 on UnPack, so
            // the value still round-trips.
            if (SpawnRate != 0)
                packObj["SpawnRate"] = SpawnRate;

            // The family is packed through its own Pack, which either expands it or returns a
            // reference to it.
            if (CreatureFamily != null)
                packObj["CreatureFamily"] = CreatureFamily.Pack(packList, packID);

            // Same list form as Biomes, holding Season references in order.
            if (SpawningSeasons != null)
            {
                List<object> SpawningSeasons_pack_list = new List<object>();
                foreach (Season i in SpawningSeasons)
                {
                    var obj = i.Pack(packList, packID);
                    SpawningSeasons_pack_list.Add(obj);
                }

                packObj["SpawningSeasons"] = SpawningSeasons_pack_list;
            }

            // A zero StartSpawn is left out, like SpawnRate.
            if (StartSpawn != 0)
                packObj["StartSpawn"] = StartSpawn;

            if (SpawnRules != null)
                packObj["SpawnRules"] = SpawnRules.Pack(packList, packID);

            // The reference to this object's slot. For example, slot 0 gives "DwellingType#0".
            return objType + "#" + num;
        }

        /// <summary>
        /// Rebuilds an object graph from a pack list, taking slot 0 as the root. A fresh objList
        /// maps slot numbers to the objects built during this call only. Shared references inside
        /// the list therefore resolve to one instance, while separate calls never share objects.
        /// </summary>
        public static DwellingType UnPackObject(
            List<Dictionary<string, object>> packList)
        {
            // Returns null for a null list, an empty list or a null root entry instead of
            // throwing.
            if (packList == null
                || packList.Count == 0
                || packList[0] == null)
                return null;

            // Local to this call. Slots are cached only while this graph is being rebuilt.
            Dictionary<int, object> objList = new Dictionary<int, object>();

            return (DwellingType)UnPack(packList, 0, objList);
        }

        /// <summary>
        /// Resolves one pack reference. An id with any bit set above the low 32 is a static object
        /// ID; anything else is a slot in packList. Example: id 3 builds or returns slot 3, while
        /// id 4294967296 (1 &lt;&lt; 32) is looked up in ClassCreator.StaticObjects and gives null
        /// when absent. A negative id also counts as static, because shifting a negative long right
        /// by 32 gives -1.
        /// </summary>
        public static new object UnPack(
            List<Dictionary<string, object>> packList,
            long id,
            Dictionary<int, object> objList)
        {
            // Является ли запись ссылкой на объект
            if (id >> 32 != 0)
            {
                // Записью является ссылкой на объект, значит берем этот объект из коллекции статических объектов.
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else
                    return null;
            }

            // Slots already built during this call are returned as they are. Shared references and
            // cycles therefore resolve to one instance, even one that is still being filled.
            int num = (int)id;
            if (objList.TryGetValue(num, out var packObj))
                return packObj;

            // A slot number beyond the end of the list gives null rather than an index error.
            if (num >= packList.Count)
                return null;


            Dictionary<string, object> packDic = packList[num];
            // Built through the parameterless constructor, so OnObjectCreated fires while the
            // object is still empty.
            DwellingType obj = new DwellingType();
            // Registered before its fields are filled. A nested reference back to this slot gets
            // this partly built object instead of building a second one.
            objList[num] = obj;

            // Convert accepts both the boxed numbers and the strings that Pack stored. The long
            // fields that Pack wrote as strings read back through the same calls.
            if (packDic.TryGetValue("Pack_Num", out packObj))
                obj.Pack_Num = Convert.ToInt32(packObj);

            // ClassCreator.UnPack decodes the child's reference string and recurses with the same
            // packList and objList.
            if (packDic.TryGetValue("Group", out packObj))
                obj.Group = (clLocationGroup)ClassCreator.UnPack(packObj, packList, objList);

            if (packDic.TryGetValue("Biomes", out packObj))
            {
                // The cast expects the List<object> form that Pack writes. Any other value type
                // throws here.
                List<object> Biomes_pack_list = (List<object>)packObj;

                // Sized to the stored count. Entries that resolve to null are kept as null
                // entries, preserving positions.
                obj.Biomes = new List<clBiomeType>(Biomes_pack_list.Count);
                foreach (object pack_item in Biomes_pack_list)
                {
                    // Each element reference is resolved in order through the same objList, so an
                    // element shared with another field comes back as the same object.
                    obj.Biomes.Add((clBiomeType)ClassCreator.UnPack(pack_item, packList, objList));
                }
            }

            // Same treatment as Biomes, for the CreatureRealm list.
            if (packDic.TryGetValue("ProhibitedRealms", out packObj))
            {
                List<object> ProhibitedRealms_pack_list = (List<object>)packObj;

                obj.ProhibitedRealms = new List<CreatureRealm>(ProhibitedRealms_pack_list.Count);
                foreach (object pack_item in ProhibitedRealms_pack_list)
                {
                    obj.ProhibitedRealms.Add((CreatureRealm)ClassCreator.UnPack(pack_item, packList, objList));
                }
            }

            // Convert.ToBoolean accepts the boxed bool that Pack stored.
            if (packDic.TryGetValue("ShowOnMap", out packObj))
                obj.ShowOnMap = Convert.ToBoolean(packObj);

            // The AreaType reference goes through ClassCreator.UnPack with the shared objList.
            if (packDic.TryGetValue("AreaType", out packObj))
                obj.AreaType = (AreaType)ClassCreator.UnPack(packObj, packList, objList);

            // Same list handling, for HexEffectType.
            if (packDic.TryGetValue("HexEffects", out packObj))
            {
                List<object> HexEffects_pack_list = (List<object>)packObj;

                obj.HexEffects = new List<HexEffectType>(HexEffects_pack_list.Count);
                foreach (object pack_item in HexEffects_pack_list)
                {
                    obj.HexEffects.Add((HexEffectType)ClassCreator.UnPack(pack_item, packList, objList));
                }
            }

            // Same single-reference handling, for EncounterEntityType.
            if (packDic.TryGetValue("EncounterEntity", out packObj))
                obj.EncounterEntity = (EncounterEntityType)ClassCreator.UnPack(packObj, packList, objList);

            if (packDic.TryGetValue("HasDiscovery", out packObj))
                obj.HasDiscovery = Convert.ToBoolean(packObj);

            // Same single-reference handling, with the base location type as the cast target.
            if (packDic.TryGetValue("DestroyedLocation", out packObj))
                obj.DestroyedLocation = (clLocationType)ClassCreator.UnPack(packObj, packList, objList);

            // Restores the tag number. Pack wrote it only when EngageMessage was non-null, so
            // otherwise the fresh object's tag stays.
            if (packDic.TryGetValue("EngageMessage", out packObj))
                obj.EngageMessage_TagID = Convert.ToInt64(packObj);

            // Present only when Pack saw true.
            if (packDic.TryGetValue("NeedProtection", out packObj))
                obj.NeedProtection = Convert.ToBoolean(packObj);

            // Same single-reference handling, for SpawnRuleList.
            if (packDic.TryGetValue("SpawnProtection", out packObj))
                obj.SpawnProtection = (SpawnRuleList)ClassCreator.UnPack(packObj, packList, objList);

            // ID comes back from the decimal string that Pack wrote.
            if (packDic.TryGetValue("ID", out packObj))
                obj.ID = Convert.ToInt64(packObj);

            // The Name tag comes back from its string, when Pack wrote one.
            if (packDic.TryGetValue("Name", out packObj))
                obj.Name_TagID = Convert.ToInt64(packObj);

            if (packDic.TryGetValue("Description", out packObj))
                obj.Description_TagID = Convert.ToInt64(packObj);

            // Absent when the packed SpawnRate was 0; the initializer's 0 then stands.
            if (packDic.TryGetValue("SpawnRate", out packObj))
                obj.SpawnRate = Convert.ToInt32(packObj);

            if (packDic.TryGetValue("CreatureFamily", out packObj))
                obj.CreatureFamily = (CreatureFamily)ClassCreator.UnPack(packObj, packList, objList);

            // Same list handling, for Season. When the key is absent the initializer's empty list
            // is kept.
            if (packDic.TryGetValue("SpawningSeasons", out packObj))
            {
                List<object> SpawningSeasons_pack_list = (List<object>)packObj;

                obj.SpawningSeasons = new List<Season>(SpawningSeasons_pack_list.Count);
                foreach (object pack_item in SpawningSeasons_pack_list)
                {
                    obj.SpawningSeasons.Add((Season)ClassCreator.UnPack(pack_item, packList, objList));
                }
            }

            if (packDic.TryGetValue("StartSpawn", out packObj))
                obj.StartSpawn = Convert.ToInt32(packObj);

            // Last field. The cast target is ComplexSpawnRuleList.
            if (packDic.TryGetValue("SpawnRules", out packObj))
                obj.SpawnRules = (ComplexSpawnRuleList)ClassCreator.UnPack(packObj, packList, objList);



            // Fields whose keys are absent keep the values of the freshly constructed object.
            return obj;
        }

        /// <summary>
        /// Writes the plain binary layout, type name included, to the file, replacing any existing
        /// content.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// The same bytes compressed with Utils.CompressData. DeserializeFromBinFileZip reverses
        /// both steps.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName,
                Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Each call uses a new GBufferWriter, so its set of saved keys starts empty. Every
        /// non-static child is therefore written in full at its first occurrence in this call.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);

                return bw.ToArray();
            }
        }

        /// <summary>
        /// Compresses the finished buffer. The writer is disposed after the compressed array is
        /// produced.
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
        /// Writes every field in a fixed order with no names or lengths, so DeserializeBin has to
        /// read exactly the same sequence of values. A reference is written as -1 for null, as -2
        /// plus a long static ID, or as the child's HashID followed, at its first occurrence in
        /// this writer, by the child's full body.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The type name is written first. DeserializeBin does not read it, so the byte[]
            // readers and ClassCreator.Create consume it first.
            bw.Write("DwellingType");

            // Single-reference block for Group.
            if (Group == null)
                bw.Write(-1);
            else
                if (Group.Static_ObjectID != 0)
            {
                // A nonzero Static_ObjectID is written as a -2 reference whether or not that ID is
                // in ClassCreator.StaticObjects. The reader then resolves an unregistered ID to
                // null.
                bw.Write(-2);//Ссылка
                bw.Write(Group.Static_ObjectID);
            }
            else
            {
                // HashID is the key that the writer and reader use for this object within one
                // stream.
                int id = Group.HashID;
                bw.Write(id);
                // The writer remembers which keys it has written. A second occurrence of the same
                // object writes only the key, and the reader reuses the instance it already built.
                if (!bw.ContainSavedObject(id))
                {
                    // Marked as saved before its body is written, so a cycle back to Group writes
                    // just the key instead of recursing without end.
                    bw.AddToSaveObject(id);
                    // The child's SerializeBin starts with its type name, which the reader passes
                    // to ClassCreator.Create.
                    Group.SerializeBin(bw);
                }
            }

            // Lists are written as -1 for null, otherwise the count followed by one reference per
            // element. For example, [a static element with ID 7, null] writes 2, then -2 and the
            // long 7, then -1.
            if (Biomes == null)
                bw.Write(-1);
            else
            {
                // The count is written before the elements. The reader allocates nothing from it;
                // it only loops that many times.
                bw.Write(Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                    if (Biomes[i] == null)
                        bw.Write(-1);
                    else
                        if (Biomes[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(Biomes[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = Biomes[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            Biomes[i].SerializeBin(bw);
                        }
                    }
            }

            // ProhibitedRealms in the same list encoding.
            if (ProhibitedRealms == null)
                bw.Write(-1);
            else
            {
                bw.Write(ProhibitedRealms.Count);
                for (int i = 0; i < ProhibitedRealms.Count; i++)
                    if (ProhibitedRealms[i] == null)
                        bw.Write(-1);
                    else
                        if (ProhibitedRealms[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(ProhibitedRealms[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = ProhibitedRealms[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            ProhibitedRealms[i].SerializeBin(bw);
                        }
                    }
            }

            // Plain values are written in place with no marker.
            bw.Write(ShowOnMap);

            // AreaType reference block.
            if (AreaType == null)
                bw.Write(-1);
            else
                if (AreaType.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(AreaType.Static_ObjectID);
            }
            else
            {
                int id = AreaType.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    AreaType.SerializeBin(bw);
                }
            }

            // HexEffects in the same list encoding.
            if (HexEffects == null)
                bw.Write(-1);
            else
            {
                bw.Write(HexEffects.Count);
                for (int i = 0; i < HexEffects.Count; i++)
                    if (HexEffects[i] == null)
                        bw.Write(-1);
                    else
                        if (HexEffects[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(HexEffects[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = HexEffects[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            HexEffects[i].SerializeBin(bw);
                        }
                    }
            }

            // EncounterEntity reference block.
            if (EncounterEntity == null)
                bw.Write(-1);
            else
                if (EncounterEntity.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(EncounterEntity.Static_ObjectID);
            }
            else
            {
                int id = EncounterEntity.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    EncounterEntity.SerializeBin(bw);
                }
            }

            // Plain bool, in the position where DeserializeBin reads it.
            bw.Write(HasDiscovery);

            // DestroyedLocation reference block. A subclass writes its own type name through its
            // own SerializeBin.
            if (DestroyedLocation == null)
                bw.Write(-1);
            else
                if (DestroyedLocation.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(DestroyedLocation.Static_ObjectID);
            }
            else
            {
                int id = DestroyedLocation.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    DestroyedLocation.SerializeBin(bw);
                }
            }

            // EngageMessage_TagID and NeedProtection are written back to back, matching the two
            // consecutive reads in DeserializeBin.
            bw.Write(EngageMessage_TagID);
            bw.Write(NeedProtection);

            // SpawnProtection reference block.
            if (SpawnProtection == null)
                bw.Write(-1);
            else
                if (SpawnProtection.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(SpawnProtection.Static_ObjectID);
            }
            else
            {
                int id = SpawnProtection.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    SpawnProtection.SerializeBin(bw);
                }
            }

            // ID, Name_TagID and Description_TagID sit between SpawnProtection and SpawnRate in
            // this layout. The reader expects them in exactly this position.
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);

            // The first of the spawn fields, a plain int.
            bw.Write(SpawnRate);

            // CreatureFamily reference block.
            if (CreatureFamily == null)
                bw.Write(-1);
            else
                if (CreatureFamily.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(CreatureFamily.Static_ObjectID);
            }
            else
            {
                int id = CreatureFamily.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    CreatureFamily.SerializeBin(bw);
                }
            }

            // SpawningSeasons in the same list encoding. A null list writes only -1.
            if (SpawningSeasons == null)
                bw.Write(-1);
            else
            {
                bw.Write(SpawningSeasons.Count);
                for (int i = 0; i < SpawningSeasons.Count; i++)
                    if (SpawningSeasons[i] == null)
                        bw.Write(-1);
                    else
                        if (SpawningSeasons[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(SpawningSeasons[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = SpawningSeasons[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            SpawningSeasons[i].SerializeBin(bw);
                        }
                    }
            }

            // Plain int, just before the last reference.
            bw.Write(StartSpawn);

            // SpawnRules reference block, the last value of the layout.
            if (SpawnRules == null)
                bw.Write(-1);
            else
                if (SpawnRules.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(SpawnRules.Static_ObjectID);
            }
            else
            {
                int id = SpawnRules.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    SpawnRules.SerializeBin(bw);
                }
            }
        }

        /// <summary>
        /// Writes the versioned layout, type name included, to the file.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// The versioned bytes compressed. DeserializeFromBinFileVersionSafeZip reverses both
        /// steps.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName,
                Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// A new writer per call, so nested objects are expanded again at their first occurrence in
        /// this call.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);

                return bw.ToArray();
            }
        }

        /// <summary>
        /// Compresses the versioned bytes before returning them.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);

                return Utils.CompressData(
                    bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the type name, the field count and then one self-describing block per field. Each
        /// block holds two header strings from Utils.GetHash (one built from a long pair, one from
        /// the field's name and type), then an int end position, then the value. The value uses the
        /// same encoding as SerializeBin, except that nested objects are written in their versioned
        /// form.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Type name first. The byte[] readers and ClassCreator.Create consume it before
            // DeserializeBinVersionSafe runs.
            bw.Write("DwellingType");
            // The number of blocks that follow, one per field from Group to SpawnRules. The reader
            // loops exactly this many times, so it has to equal the count of blocks written below.
            bw.Write(20);

            // First header string. The reader tries it first as a ReadField key.
            bw.Write(Utils.GetHash(4596267904345348329L, 1137503032851338127L));
            // Second header string. It is the fallback ReadField key, and it is printed in the
            // error message when neither key matches.
            bw.Write(Utils.GetHash("Group", "clLocationGroup"));
            // Reserves four bytes for the block's end position: the current position is written as
            // a placeholder, the value follows, and then the writer seeks back and overwrites the
            // placeholder with the position after the value. A reader that does not know the field
            // jumps straight to that stored position.
            int pos0 = bw.Position;
            bw.Write(pos0);
            if (Group == null)
                bw.Write(-1);
            else
                if (Group.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(Group.Static_ObjectID);
            }
            else
            {
                int id = Group.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    // Nested objects are written in the versioned form too, so each one carries
                    // its own field count and block headers.
                    Group.SerializeBinVersionSafe(bw);
                }
            }

            // Back-patch step. For example, if the placeholder sat at 100 and the value ended at
            // 117, the int at 100 becomes 117 and the writer returns to 117 to start the next
            // block.
            int pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // Biomes block. The list encoding inside the bracket is the same as in SerializeBin.
            bw.Write(Utils.GetHash(1189659238514453499L, 7963073074583192681L));
            bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (Biomes == null)
                bw.Write(-1);
            else
            {
                // The element count sits inside the bracket, so skipping the block skips every
                // element with it.
                bw.Write(Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                    if (Biomes[i] == null)
                        bw.Write(-1);
                    else
                        if (Biomes[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(Biomes[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = Biomes[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            Biomes[i].SerializeBinVersionSafe(bw);
                        }
                    }
            }
            // End position for the Biomes block, covering every expanded element body.
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // ProhibitedRealms block.
            bw.Write(Utils.GetHash(6761721383203499826L, 562188601866175443L));
            bw.Write(Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (ProhibitedRealms == null)
                bw.Write(-1);
            else
            {
                bw.Write(ProhibitedRealms.Count);
                for (int i = 0; i < ProhibitedRealms.Count; i++)
                    if (ProhibitedRealms[i] == null)
                        bw.Write(-1);
                    else
                        if (ProhibitedRealms[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(ProhibitedRealms[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = ProhibitedRealms[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            ProhibitedRealms[i].SerializeBinVersionSafe(bw);
                        }
                    }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // ShowOnMap block. A one-byte bool still gets both headers and an end position, which
            // is what lets a reader that does not know the field skip it.
            bw.Write(Utils.GetHash(505257067166939451L, 3L));
            bw.Write(Utils.GetHash("ShowOnMap", "bool"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(ShowOnMap);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // AreaType block.
            bw.Write(Utils.GetHash(261202296896404424L, 4280562144301088211L));
            bw.Write(Utils.GetHash("AreaType", "AreaType"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (AreaType == null)
                bw.Write(-1);
            else
                if (AreaType.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(AreaType.Static_ObjectID);
            }
            else
            {
                int id = AreaType.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    AreaType.SerializeBinVersionSafe(bw);
                }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // HexEffects block.
            bw.Write(Utils.GetHash(5125244333544513449L, 6854622353033336959L));
            bw.Write(Utils.GetHash("HexEffects", "List<HexEffectType>"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (HexEffects == null)
                bw.Write(-1);
            else
            {
                bw.Write(HexEffects.Count);
                for (int i = 0; i < HexEffects.Count; i++)
                    if (HexEffects[i] == null)
                        bw.Write(-1);
                    else
                        if (HexEffects[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(HexEffects[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = HexEffects[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            HexEffects[i].SerializeBinVersionSafe(bw);
                        }
                    }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // EncounterEntity block.
            bw.Write(Utils.GetHash(8057717255217337004L, 8034649252531944855L));
            bw.Write(Utils.GetHash("EncounterEntity", "EncounterEntityType"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (EncounterEntity == null)
                bw.Write(-1);
            else
                if (EncounterEntity.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(EncounterEntity.Static_ObjectID);
            }
            else
            {
                int id = EncounterEntity.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    EncounterEntity.SerializeBinVersionSafe(bw);
                }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // HasDiscovery block.
            bw.Write(Utils.GetHash(4505967087449123841L, 3L));
            bw.Write(Utils.GetHash("HasDiscovery", "bool"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(HasDiscovery);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // DestroyedLocation block.
            bw.Write(Utils.GetHash(6211236369298308311L, 7602695188719878047L));
            bw.Write(Utils.GetHash("DestroyedLocation", "clLocationType"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (DestroyedLocation == null)
                bw.Write(-1);
            else
                if (DestroyedLocation.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(DestroyedLocation.Static_ObjectID);
            }
            else
            {
                int id = DestroyedLocation.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    DestroyedLocation.SerializeBinVersionSafe(bw);
                }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // EngageMessage block, stored under the name EngageMessage with type long. The reader
            // assigns it to EngageMessage_TagID.
            bw.Write(Utils.GetHash(5164537915694775163L, 8L));
            bw.Write(Utils.GetHash("EngageMessage", "long"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(EngageMessage_TagID);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // NeedProtection block.
            bw.Write(Utils.GetHash(1106887140383878512L, 3L));
            bw.Write(Utils.GetHash("NeedProtection", "bool"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(NeedProtection);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // SpawnProtection block.
            bw.Write(Utils.GetHash(5176462103158197986L, 9137778078897018874L));
            bw.Write(Utils.GetHash("SpawnProtection", "SpawnRuleList"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (SpawnProtection == null)
                bw.Write(-1);
            else
                if (SpawnProtection.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(SpawnProtection.Static_ObjectID);
            }
            else
            {
                int id = SpawnProtection.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    SpawnProtection.SerializeBinVersionSafe(bw);
                }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // ID block. The ReadField entry restores it unchanged.
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(ID);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // Name block, holding the tag number.
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(Name_TagID);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // Description block, holding the tag number.
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write(Utils.GetHash("Description", "long"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(Description_TagID);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // SpawnRate block.
            bw.Write(Utils.GetHash(9210960433836526884L, 1L));
            bw.Write(Utils.GetHash("SpawnRate", "int"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(SpawnRate);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // CreatureFamily block.
            bw.Write(Utils.GetHash(2869892199284280826L, 5755641304864438464L));
            bw.Write(Utils.GetHash("CreatureFamily", "CreatureFamily"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (CreatureFamily == null)
                bw.Write(-1);
            else
                if (CreatureFamily.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(CreatureFamily.Static_ObjectID);
            }
            else
            {
                int id = CreatureFamily.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    CreatureFamily.SerializeBinVersionSafe(bw);
                }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // SpawningSeasons block.
            bw.Write(Utils.GetHash(5058025298466006521L, 8588829918543060351L));
            bw.Write(Utils.GetHash("SpawningSeasons", "List<Season>"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (SpawningSeasons == null)
                bw.Write(-1);
            else
            {
                bw.Write(SpawningSeasons.Count);
                for (int i = 0; i < SpawningSeasons.Count; i++)
                    if (SpawningSeasons[i] == null)
                        bw.Write(-1);
                    else
                        if (SpawningSeasons[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//Ссылка
                        bw.Write(SpawningSeasons[i].Static_ObjectID);
                    }
                    else
                    {
                        int id = SpawningSeasons[i].HashID;
                        bw.Write(id);
                        if (!bw.ContainSavedObject(id))
                        {
                            bw.AddToSaveObject(id);
                            SpawningSeasons[i].SerializeBinVersionSafe(bw);
                        }
                    }
            }
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // StartSpawn block.
            bw.Write(Utils.GetHash(7843866640574965755L, 1L));
            bw.Write(Utils.GetHash("StartSpawn", "int"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(StartSpawn);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;

            // SpawnRules block, the twentieth and last.
            bw.Write(Utils.GetHash(494295435230412448L, 7984120744353948090L));
            bw.Write(Utils.GetHash("SpawnRules", "ComplexSpawnRuleList"));
            pos0 = bw.Position;
            bw.Write(pos0);
            if (SpawnRules == null)
                bw.Write(-1);
            else
                if (SpawnRules.Static_ObjectID != 0)
            {
                bw.Write(-2);//Ссылка
                bw.Write(SpawnRules.Static_ObjectID);
            }
            else
            {
                int id = SpawnRules.HashID;
                bw.Write(id);
                if (!bw.ContainSavedObject(id))
                {
                    bw.AddToSaveObject(id);
                    SpawnRules.SerializeBinVersionSafe(bw);
                }
            }
            // After the final back-patch the writer sits after the last block, so a caller can
            // append more data after this object.
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;
        }

        /// <summary>
        /// A file that does not exist leaves the object unchanged and reports nothing.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName) == false) return;

            DeserializeBin(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Decompresses the file contents before reading the plain layout.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName) == false) return;

            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Skips the type name that SerializeBin writes first, then reads the fields. The name is
        /// not compared with DwellingType.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Decompresses first, then skips the type name as the uncompressed overload does.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeBin writes them and expects the stream to be
        /// positioned just after the type name. Each field is assigned as soon as it is read, so an
        /// exception partway through leaves the earlier fields already replaced.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            // Shared scratch variables: i holds the current reference marker or HashID, and sz
            // holds the current list count.
            int i = 0;
            int sz = 0;

            // Same reference decoding as the ReadField readers, but children are read with their
            // plain DeserializeBin.
            i = br.ReadInt32();
            if (i == -1)
                Group = null;
            else
                if (i == -2)
            {
                //Ссылка
                long static_id = br.ReadInt64();
                // A zero or unregistered static ID gives null.
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    Group = (clLocationGroup)ClassCreator.StaticObjects[static_id];
                else
                    Group = null;
            }
            else
            if (br.ContainReadObject(i))
                Group = (clLocationGroup)br.GetReadObject(i);
            else
            {
                // Built from the type name stored in the stream. A type that is not a
                // clLocationGroup leaves Group null.
                Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                if (Group != null)
                {
                    // Registered before its body is read, so references back to it inside that
                    // body resolve to this instance.
                    br.AddToReadObject(i, Group);
                    Group.DeserializeBin(br);
                }
            }

            // A count of -1 means a null list; any other value is the number of element references
            // that follow.
            sz = br.ReadInt32();
            if (sz == -1)
                Biomes = null;
            else
            {
                // A fresh list replaces the current one.
                Biomes = new List<clBiomeType>();
                for (int c1 = 0; c1 < sz; c1++)
                {
                    // Each element carries its own marker: -1, -2 with a static ID, or a HashID.
                    i = br.ReadInt32();
                    if (i == -1)
                        Biomes.Add(null);
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            Biomes.Add((clBiomeType)ClassCreator.StaticObjects[static_id]);
                        else
                            Biomes.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        Biomes.Add((clBiomeType)br.GetReadObject(i));
                    else
                    {
                        // An unknown element type still adds a null entry, keeping the positions.
                        clBiomeType clBiomeType_item =
                            ClassCreator.Create(br.ReadString()) as clBiomeType;
                        if (clBiomeType_item != null)
                        {
                            br.AddToReadObject(i, clBiomeType_item);
                            clBiomeType_item.DeserializeBin(br);
                        }

                        Biomes.Add(clBiomeType_item);
                    }
                }
            }

            // ProhibitedRealms, with the same list decoding.
            sz = br.ReadInt32();
            if (sz == -1)
                ProhibitedRealms = null;
            else
            {
                ProhibitedRealms = new List<CreatureRealm>();
                for (int c1 = 0; c1 < sz; c1++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        ProhibitedRealms.Add(null);
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[static_id]);
                        else
                            ProhibitedRealms.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(i));
                    else
                    {
                        CreatureRealm CreatureRealm_item =
                            ClassCreator.Create(br.ReadString()) as CreatureRealm;
                        if (CreatureRealm_item != null)
                        {
                            br.AddToReadObject(i, CreatureRealm_item);
                            CreatureRealm_item.DeserializeBin(br);
                        }

                        ProhibitedRealms.Add(CreatureRealm_item);
                    }
                }
            }

            // A plain bool read without a marker, matching bw.Write(ShowOnMap).
            ShowOnMap = br.ReadBool();

            // AreaType reference.
            i = br.ReadInt32();
            if (i == -1)
                AreaType = null;
            else
                if (i == -2)
            {
                //Ссылка
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    AreaType = (AreaType)ClassCreator.StaticObjects[static_id];
                else
                    AreaType = null;
            }
            else
            if (br.ContainReadObject(i))
                AreaType = (AreaType)br.GetReadObject(i);
            else
            {
                // Built from the stored type name, then checked with as AreaType.
                AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
                if (AreaType != null)
                {
                    br.AddToReadObject(i, AreaType);
                    AreaType.DeserializeBin(br);
                }
            }

            // HexEffects, with the same list decoding.
            sz = br.ReadInt32();
            if (sz == -1)
                HexEffects = null;
            else
            {
                HexEffects = new List<HexEffectType>();
                for (int c1 = 0; c1 < sz; c1++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        HexEffects.Add(null);
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[static_id]);
                        else
                            HexEffects.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        HexEffects.Add((HexEffectType)br.GetReadObject(i));
                    else
                    {
                        HexEffectType HexEffectType_item =
                            ClassCreator.Create(br.ReadString()) as HexEffectType;
                        if (HexEffectType_item != null)
                        {
                            br.AddToReadObject(i, HexEffectType_item);
                            HexEffectType_item.DeserializeBin(br);
                        }

                        HexEffects.Add(HexEffectType_item);
                    }
                }
            }

            // EncounterEntity reference.
            i = br.ReadInt32();
            if (i == -1)
                EncounterEntity = null;
            else
                if (i == -2)
            {
                //Ссылка
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_id];
                else
                    EncounterEntity = null;
            }
            else
            if (br.ContainReadObject(i))
                EncounterEntity = (EncounterEntityType)br.GetReadObject(i);
            else
            {
                // Built from the stored type name, then checked with as EncounterEntityType.
                EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                if (EncounterEntity != null)
                {
                    br.AddToReadObject(i, EncounterEntity);
                    EncounterEntity.DeserializeBin(br);
                }
            }

            // Plain bool at the position where SerializeBin writes HasDiscovery.
            HasDiscovery = br.ReadBool();

            // DestroyedLocation reference. Any subclass of clLocationType named in the stream is
            // accepted.
            i = br.ReadInt32();
            if (i == -1)
                DestroyedLocation = null;
            else
                if (i == -2)
            {
                //Ссылка
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[static_id];
                else
                    DestroyedLocation = null;
            }
            else
            if (br.ContainReadObject(i))
                DestroyedLocation = (clLocationType)br.GetReadObject(i);
            else
            {
                // The runtime class comes from the stored type name.
                DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
                if (DestroyedLocation != null)
                {
                    br.AddToReadObject(i, DestroyedLocation);
                    DestroyedLocation.DeserializeBin(br);
                }
            }

            // Two plain values back to back, matching the writer's order.
            EngageMessage_TagID = br.ReadInt64();
            NeedProtection = br.ReadBool();

            // SpawnProtection reference.
            i = br.ReadInt32();
            if (i == -1)
                SpawnProtection = null;
            else
                if (i == -2)
            {
                //Ссылка
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[static_id];
                else
                    SpawnProtection = null;
            }
            else
            if (br.ContainReadObject(i))
                SpawnProtection = (SpawnRuleList)br.GetReadObject(i);
            else
            {
                SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
                if (SpawnProtection != null)
                {
                    br.AddToReadObject(i, SpawnProtection);
                    SpawnProtection.DeserializeBin(br);
                }
            }

            // ID, Name_TagID and Description_TagID in that order, each a long.
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();

            // Plain int, the first spawn field.
            SpawnRate = br.ReadInt32();

            // CreatureFamily reference.
            i = br.ReadInt32();
            if (i == -1)
                CreatureFamily = null;
            else
                if (i == -2)
            {
                //Ссылка
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    CreatureFamily = (CreatureFamily)ClassCreator.StaticObjects[static_id];
                else
                    CreatureFamily = null;
            }
            else
            if (br.ContainReadObject(i))
                CreatureFamily = (CreatureFamily)br.GetReadObject(i);
            else
            {
                CreatureFamily = ClassCreator.Create(br.ReadString()) as CreatureFamily;
                if (CreatureFamily != null)
                {
                    br.AddToReadObject(i, CreatureFamily);
                    CreatureFamily.DeserializeBin(br);
                }
            }

            // SpawningSeasons, with the same list decoding. A count of -1 leaves the field null.
            sz = br.ReadInt32();
            if (sz == -1)
                SpawningSeasons = null;
            else
            {
                SpawningSeasons = new List<Season>();
                for (int c1 = 0; c1 < sz; c1++)
                {
                    i = br.ReadInt32();
                    if (i == -1)
                        SpawningSeasons.Add(null);
                    else
                        if (i == -2)
                    {
                        //Ссылка
                        long static_id = br.ReadInt64();
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            SpawningSeasons.Add((Season)ClassCreator.StaticObjects[static_id]);
                        else
                            SpawningSeasons.Add(null);
                    }
                    else
                    if (br.ContainReadObject(i))
                        SpawningSeasons.Add((Season)br.GetReadObject(i));
                    else
                    {
                        Season Season_item =
                            ClassCreator.Create(br.ReadString()) as Season;
                        if (Season_item != null)
                        {
                            br.AddToReadObject(i, Season_item);
                            Season_item.DeserializeBin(br);
                        }

                        SpawningSeasons.Add(Season_item);
                    }
                }
            }

            // Plain int just before the last reference.
            StartSpawn = br.ReadInt32();

            // SpawnRules reference, the last value of the layout.
            i = br.ReadInt32();
            if (i == -1)
                SpawnRules = null;
            else
                if (i == -2)
            {
                //Ссылка
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    SpawnRules = (ComplexSpawnRuleList)ClassCreator.StaticObjects[static_id];
                else
                    SpawnRules = null;
            }
            else
            if (br.ContainReadObject(i))
                SpawnRules = (ComplexSpawnRuleList)br.GetReadObject(i);
            else
            {
                // Built from the stored type name, then checked with as ComplexSpawnRuleList.
                SpawnRules = ClassCreator.Create(br.ReadString()) as ComplexSpawnRuleList;
                if (SpawnRules != null)
                {
                    br.AddToReadObject(i, SpawnRules);
                    SpawnRules.DeserializeBin(br);
                }
            }
        }

        /// <summary>
        /// Builds a new instance and fills it from the non-versioned layout, after skipping the type
        /// name written by SerializeBin.
        /// </summary>
        public static DwellingType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Constructs through the parameterless constructor, so OnObjectCreated fires before any
        /// field is read. The reader must already be past the type name.
        /// </summary>
        public static DwellingType DeserializeObject(GBufferReader br)
        {
            DwellingType obj = new DwellingType();
            obj.DeserializeBin(br);

            return obj;
        }

        /// <summary>
        /// Reads the field count, then that many header-and-value blocks in any order, handing each
        /// one to DeserializeFieldVersionSafe. Any exception stops the loop, is logged through
        /// Error.AddError with its message, and makes the method return false. Fields read before
        /// the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool resultOk = true;

            try
            {
                //Десериализация полей класса
                int fcount = br.ReadInt32();
                for (int f = 0; f < fcount; f++)
                {
                    // One block per pass. The reader positions itself at the next header either by
                    // consuming the value or by jumping to the block's end.
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                // A failure is reported only through the return value and the error log. The
                // exception does not reach the caller.
                resultOk = false;
                Error.AddError(e.Message, "");
            }

            return resultOk;
        }

        /// <summary>
        /// Resolves one block. The first header string is tried as a key, then the second. If
        /// neither is registered, the method seeks to the stored end position so the next block
        /// starts aligned. Example: a block for a field this class does not define logs two errors
        /// and is skipped whole, including any nested bodies inside it.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // First header, the key built from the long pair.
            string hashName = br.ReadString();
            // Second header, the key built from the name and type pair. It also appears in the
            // error texts.
            string fieldName = br.ReadString();
            // End position written by the back-patch in SerializeBinVersionSafe. It is used only
            // when the block is skipped.
            int curPos = br.ReadInt32();

            // A matching reader consumes the value itself. The position is not reset to curPos
            // afterwards.
            if ( ReadField.ContainsKey( hashName ) )
                ReadField[ hashName ]( br, this );
            else
            {
                // The first lookup failed, so the name-and-type key is tried next.
                Error.AddError(
                    "DeserializeBinVersionSafe: HashID DwellingType." + fieldName 
                    + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey( fieldName ))
                    ReadField[ fieldName ]( br, this );
                else
                {
                    Error.AddError(
                        "DeserializeBinVersionSafe: HashName DwellingType." + fieldName 
                        + " not found. Goto next field.", "");
                    // Neither key is known, so the stream jumps past this block's value.
                    br.Position = curPos;
                }
            }
        }

        /// <summary>
        /// Decompresses the file contents. The byte[] overload then skips the type name.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName) == false) return;

            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// A file that does not exist leaves the object unchanged.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName) == false) return;

            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Skips the type name and discards the bool that the reader returns. Callers of this
        /// overload learn about a failure only through the error log.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Decompresses, skips the type name and discards the result, like the uncompressed
        /// overload.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(
                Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Skips the type name, then builds a new object from the versioned blocks.
        /// </summary>
        public static DwellingType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Like DeserializeObject but uses the versioned reader. The returned object may be only
        /// partly filled if the reader logged an error.
        /// </summary>
        public static DwellingType DeserializeObjectVersionSafe(GBufferReader br)
        {
            DwellingType obj = new DwellingType();
            obj.DeserializeBinVersionSafe(br);

            return obj;
        }

        /// <summary>
        /// Adds to pc's maximum before Save hands the same ProgressCalc to FileStringSaver. The
        /// count follows Save's branches: one unit at the start and one at the end, one per plain
        /// field that Save writes, and for each reference either one unit or the child's own count.
        /// pc.ObjSet holds the hash codes of children already counted, so a shared child is
        /// expanded only once.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // One unit for the opening record.
            pc.MaxValue += 1;

            if (Group != null)
            {
                // Uses the type-specific static ID field, as Save does, to choose between a
                // one-unit static reference and an inline child.
                if (Group.clLocationGroup_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // A set of GetHashCode values. The first sight of a child expands its count;
                    // later sights add one unit for the record that carries only the hash.
                    if (!pc.ObjSet.Contains(Group.GetHashCode()))
                    {
                        pc.ObjSet.Add(Group.GetHashCode());
                        Group.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            if (Biomes != null)
            {
                // Worked count: Biomes holding one static element and one null element adds 1
                // (open) + 1 (count) + 1 + 1 + 1 (end) = 5 units.
                pc.IncMax(1);
                pc.IncMax(1); //For Count

                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Biomes[i].GetHashCode());
                                Biomes[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                    {
                        // A null element still adds a unit, for the "null" record that Save
                        // writes.
                        pc.IncMax(1);
                    }
                }
                // One unit for the list's closing record.
                pc.IncMax(1);
            }

            if (ProhibitedRealms != null)
            {
                pc.IncMax(1);
                pc.IncMax(1); //For Count

                for (int i = 0; i < ProhibitedRealms.Count; i++)
                {
                    if (ProhibitedRealms[i] != null)
                    {
                        if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
                                ProhibitedRealms[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            // Bool, int and tag fields add a unit only in the cases where Save writes them, that
            // is when they are true or nonzero.
            if (ShowOnMap == true)
            {
                pc.IncMax(1);
            }

            if (AreaType != null)
            {
                if (AreaType.AreaType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(AreaType.GetHashCode()))
                    {
                        pc.ObjSet.Add(AreaType.GetHashCode());
                        AreaType.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            if (HexEffects != null)
            {
                pc.IncMax(1);
                pc.IncMax(1); //For Count

                for (int i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] != null)
                    {
                        if (HexEffects[i].HexEffectType_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(HexEffects[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(HexEffects[i].GetHashCode());
                                HexEffects[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            if (EncounterEntity != null)
            {
                if (EncounterEntity.EncounterEntityType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(EncounterEntity.GetHashCode()))
                    {
                        pc.ObjSet.Add(EncounterEntity.GetHashCode());
                        EncounterEntity.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            if (HasDiscovery == true)
            {
                pc.IncMax(1);
            }

            if (DestroyedLocation != null)
            {
                if (DestroyedLocation.clLocationType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(DestroyedLocation.GetHashCode()))
                    {
                        pc.ObjSet.Add(DestroyedLocation.GetHashCode());
                        DestroyedLocation.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // Tested on EngageMessage_TagID, the same test Save uses for writing EngageMessage.
            if (EngageMessage_TagID != 0)
            {
                pc.IncMax(1);
            }

            if (NeedProtection == true)
            {
                pc.IncMax(1);
            }

            if (SpawnProtection != null)
            {
                if (SpawnProtection.SpawnRuleList_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(SpawnProtection.GetHashCode()))
                    {
                        pc.ObjSet.Add(SpawnProtection.GetHashCode());
                        SpawnProtection.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // ID, Name and Description each add a unit only when their value is nonzero.
            if (ID != 0)
            {
                pc.IncMax(1);
            }

            if (Name_TagID != 0)
            {
                pc.IncMax(1);
            }

            if (Description_TagID != 0)
            {
                pc.IncMax(1);
            }

            if (SpawnRate != 0)
            {
                pc.IncMax(1);
            }

            if (CreatureFamily != null)
            {
                if (CreatureFamily.CreatureFamily_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(CreatureFamily.GetHashCode()))
                    {
                        pc.ObjSet.Add(CreatureFamily.GetHashCode());
                        CreatureFamily.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            if (SpawningSeasons != null)
            {
                pc.IncMax(1);
                pc.IncMax(1); //For Count

                for (int i = 0; i < SpawningSeasons.Count; i++)
                {
                    if (SpawningSeasons[i] != null)
                    {
                        if (SpawningSeasons[i].Season_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(SpawningSeasons[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(SpawningSeasons[i].GetHashCode());
                                SpawningSeasons[i].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            if (StartSpawn != 0)
            {
                pc.IncMax(1);
            }

            if (SpawnRules != null)
            {
                if (SpawnRules.ComplexSpawnRuleList_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(SpawnRules.GetHashCode()))
                    {
                        pc.ObjSet.Add(SpawnRules.GetHashCode());
                        SpawnRules.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            // One unit for the closing record.
            pc.MaxValue += 1;
        }

        /// <summary>
        /// Builds the record file in memory through FileStringSaver and then writes it to fileName
        /// in one call. A ProgressCalc, when given, is sized first by CalcMaxSize. The root record
        /// uses the fixed class ID string both as its ClassID and as its FieldID, and the object's
        /// unsigned hash code as its Hash.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            byte[] data = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The (uint) cast keeps the printed hash non-negative. For example, a hash code of
                // -1 is written as 4294967295, which Load reads back with uint.TryParse.
                Save(fs, "DwellingType", "5DD3E7A601010BA8", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }

            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Writes the same records, but gives the saver the file name directly instead of taking
        /// back a byte array.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "DwellingType", "5DD3E7A601010BA8", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' record that opens this object, then 'P' property records and nested
        /// 'O'…'E' groups for each field that is set, then a closing 'E' record carrying objName
        /// and objID. Fields that are false, zero or null are not written at all, so Load leaves
        /// them at the receiving object's current values.
        /// </summary>
        public override void Save(
            FileStringSaver fs, 
            string objName, 
            string objID,
            string objHash,
            string key = ""
            )
        {
            // An empty objID is what the list loops pass for their elements. The opening record
            // then carries only the name, key and hash, and Load's list loops do not look at
            // ClassID or FieldID.
            if (objID != "")
                fs.Write(new FSItem('O') 
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "5DD3E7A601010BA8",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            else
                fs.Write(new FSItem('O') 
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash });

            if (Group != null)
            {
                // A static child is written as a single reference record carrying its static ID.
                // Load looks that ID up in ClassCreator.StaticObjects.
                if (Group.clLocationGroup_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') 
                    {
                        Name = "Group",
                        ClassID = "0FC938FB4C08938F",
                        FieldType = "Class",
                        FieldID = "3FC9394E930898E9",
                        StaticID = Group.clLocationGroup_ObjectID.ToString()
                    });
                }
                else
                {
                    // Marked in fs.ObjSet before the child's Save runs. A cycle back to it then
                    // writes a record with only the hash instead of recursing.
                    if (!fs.ObjSet.Contains(Group.GetHashCode()))
                    {
                        fs.ObjSet.Add(Group.GetHashCode());
                        // The child writes its own 'O'…'E' group with this field ID, which Load
                        // matches in its switch and then hands to the child's Load.
                        Group.Save(fs, "Group", "3FC9394E930898E9", ((uint)Group.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') 
                        { 
                            Name = "Group",
                            Hash = ((uint)Group.GetHashCode()).ToString(), 
                            ClassID = "0FC938FB4C08938F", 
                            FieldType = "Class", 
                            FieldID = "3FC9394E930898E9" 
                        });
                }
            }

            // A list opens with an 'O' record carrying ListType, the element class ID and the
            // list's own hash. A Count record follows, then one record or group per element named
            // Biomes[i], then an 'E' record with the list's field ID that Load reads to finish the
            // list.
            if (Biomes != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "Biomes",
                    FieldID = "108284C63B6A6BFB",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "6E8284C56B024469",
                    Hash = ((uint)Biomes.GetHashCode()).ToString()
                });

                // Load parses this Value with int.TryParse to size the list.
                fs.Write(new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = Biomes.Count.ToString()
                });

                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0)
                        {
                            // Static elements carry only their StaticID and a name such as
                            // "Biomes[2]".
                            fs.Write(new FSItem('P')
                            {
                                Name = "Biomes" + "[" + i + "]",
                                StaticID = Biomes[i].clBiomeType_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Biomes[i].GetHashCode());
                                // An inline element is saved with an empty objID, so it opens with
                                // a name and hash only.
                                Biomes[i].Save(fs, "Biomes" + "[" + i + "]", "", ((uint)Biomes[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P')
                                {
                                    Name = "Biomes" + "[" + i + "]",
                                    Hash = ((uint)Biomes[i].GetHashCode()).ToString()
                                });
                        }
                    }
                    else
                    {
                        // A null element is written explicitly with the Value "null". Load finds
                        // neither a static ID nor a hash on it, and because the record is a 'P' it
                        // leaves that slot null.
                        fs.Write(new FSItem('P')
                        {
                            Name = "Biomes" + "[" + i + "]",
                            Value = "null"
                        });
                    }
                }

                // Closes the list. Load's skip loop stops on this record.
                fs.Write(new FSItem('E')
                {
                    Name = "Biomes",
                    FieldID = "108284C63B6A6BFB"
                });
            }


            // ProhibitedRealms list in the same record form.
            if (ProhibitedRealms != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "ProhibitedRealms",
                    FieldID = "5DD675C5DC01EF32",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "07CD4B8E0701C3D3",
                    Hash = ((uint)ProhibitedRealms.GetHashCode()).ToString()
                });

                fs.Write(new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = ProhibitedRealms.Count.ToString()
                });

                for (int i = 0; i < ProhibitedRealms.Count; i++)
                {
                    if (ProhibitedRealms[i] != null)
                    {
                        if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "ProhibitedRealms" + "[" + i + "]",
                                StaticID = ProhibitedRealms[i].CreatureRealm_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
                                ProhibitedRealms[i].Save(fs, "ProhibitedRealms" + "[" + i + "]", "", ((uint)ProhibitedRealms[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P')
                                {
                                    Name = "ProhibitedRealms" + "[" + i + "]",
                                    Hash = ((uint)ProhibitedRealms[i].GetHashCode()).ToString()
                                });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "ProhibitedRealms" + "[" + i + "]",
                            Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E')
                {
                    Name = "ProhibitedRealms",
                    FieldID = "5DD675C5DC01EF32"
                });
            }

            // Written only when true. Saving false and then loading into an object whose ShowOnMap
            // is already true therefore leaves it true.
            if (ShowOnMap == true)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "ShowOnMap",
                    FieldType = "Bool",
                    FieldID = "070308A028BDB93B",
                    Value = ShowOnMap.ToString()
                });
            }

            // AreaType as a static reference, an inline group or a hash-only record.
            if (AreaType != null)
            {
                if (AreaType.AreaType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "AreaType",
                        ClassID = "3B679C97420CFDD3",
                        FieldType = "Class",
                        FieldID = "039FFA1AE906BBC8",
                        StaticID = AreaType.AreaType_ObjectID.ToString()
                    });
                }
                else
                {
                    if (!fs.ObjSet.Contains(AreaType.GetHashCode()))
                    {
                        fs.ObjSet.Add(AreaType.GetHashCode());
                        AreaType.Save(fs, "AreaType", "039FFA1AE906BBC8", ((uint)AreaType.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P')
                        {
                            Name = "AreaType",
                            Hash = ((uint)AreaType.GetHashCode()).ToString(),
                            ClassID = "3B679C97420CFDD3",
                            FieldType = "Class",
                            FieldID = "039FFA1AE906BBC8"
                        });
                }
            }

            // HexEffects list in the same record form.
            if (HexEffects != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "HexEffects",
                    FieldID = "4720869110011FA9",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "5F2082B67601187F",
                    Hash = ((uint)HexEffects.GetHashCode()).ToString()
                });

                fs.Write(new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = HexEffects.Count.ToString()
                });

                for (int i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] != null)
                    {
                        if (HexEffects[i].HexEffectType_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "HexEffects" + "[" + i + "]",
                                StaticID = HexEffects[i].HexEffectType_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(HexEffects[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(HexEffects[i].GetHashCode());
                                HexEffects[i].Save(fs, "HexEffects" + "[" + i + "]", "", ((uint)HexEffects[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P')
                                {
                                    Name = "HexEffects" + "[" + i + "]",
                                    Hash = ((uint)HexEffects[i].GetHashCode()).ToString()
                                });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "HexEffects" + "[" + i + "]",
                            Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E')
                {
                    Name = "HexEffects",
                    FieldID = "4720869110011FA9"
                });
            }

            // EncounterEntity as a static reference, an inline group or a hash-only record.
            if (EncounterEntity != null)
            {
                if (EncounterEntity.EncounterEntityType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "EncounterEntity",
                        ClassID = "6F80CEED00063D97",
                        FieldType = "Class",
                        FieldID = "6FD2C326E9C3D2AC",
                        StaticID = EncounterEntity.EncounterEntityType_ObjectID.ToString()
                    });
                }
                else
                {
                    if (!fs.ObjSet.Contains(EncounterEntity.GetHashCode()))
                    {
                        fs.ObjSet.Add(EncounterEntity.GetHashCode());
                        EncounterEntity.Save(fs, "EncounterEntity", "6FD2C326E9C3D2AC", ((uint)EncounterEntity.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P')
                        {
                            Name = "EncounterEntity",
                            Hash = ((uint)EncounterEntity.GetHashCode()).ToString(),
                            ClassID = "6F80CEED00063D97",
                            FieldType = "Class",
                            FieldID = "6FD2C326E9C3D2AC"
                        });
                }
            }

            // Written only when true, like ShowOnMap.
            if (HasDiscovery == true)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "HasDiscovery",
                    FieldType = "Bool",
                    FieldID = "3E8869314101AC01",
                    Value = HasDiscovery.ToString()
                });
            }

            // DestroyedLocation as a static reference, an inline group or a hash-only record.
            if (DestroyedLocation != null)
            {
                if (DestroyedLocation.clLocationType_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "DestroyedLocation",
                        ClassID = "698232FE4B383F9F",
                        FieldType = "Class",
                        FieldID = "5632BE91C0033CD7",
                        StaticID = DestroyedLocation.clLocationType_ObjectID.ToString()
                    });
                }
                else
                {
                    if (!fs.ObjSet.Contains(DestroyedLocation.GetHashCode()))
                    {
                        fs.ObjSet.Add(DestroyedLocation.GetHashCode());
                        DestroyedLocation.Save(fs, "DestroyedLocation", "5632BE91C0033CD7", ((uint)DestroyedLocation.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P')
                        {
                            Name = "DestroyedLocation",
                            Hash = ((uint)DestroyedLocation.GetHashCode()).ToString(),
                            ClassID = "698232FE4B383F9F",
                            FieldType = "Class",
                            FieldID = "5632BE91C0033CD7"
                        });
                }
            }

            // A long tag goes out as a decimal string with FieldType Long. Load checks that type
            // before calling AsLong.
            if (EngageMessage_TagID != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "EngageMessage",
                    FieldType = "Long",
                    FieldID = "47AC1FDF1605FB7B",
                    Value = EngageMessage_TagID.ToString()
                });
            }

            // Written only when true.
            if (NeedProtection == true)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "NeedProtection",
                    FieldType = "Bool",
                    FieldID = "0F5C73FD59076D70",
                    Value = NeedProtection.ToString()
                });
            }

            // SpawnProtection as a static reference, an inline group or a hash-only record.
            if (SpawnProtection != null)
            {
                if (SpawnProtection.SpawnRuleList_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "SpawnProtection",
                        ClassID = "7ECFE8BFAD0217FA",
                        FieldType = "Class",
                        FieldID = "47D67CDB54040EE2",
                        StaticID = SpawnProtection.SpawnRuleList_ObjectID.ToString()
                    });
                }
                else
                {
                    if (!fs.ObjSet.Contains(SpawnProtection.GetHashCode()))
                    {
                        fs.ObjSet.Add(SpawnProtection.GetHashCode());
                        SpawnProtection.Save(fs, "SpawnProtection", "47D67CDB54040EE2", ((uint)SpawnProtection.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P')
                        {
                            Name = "SpawnProtection",
                            Hash = ((uint)SpawnProtection.GetHashCode()).ToString(),
                            ClassID = "7ECFE8BFAD0217FA",
                            FieldType = "Class",
                            FieldID = "47D67CDB54040EE2"
                        });
                }
            }

            // ID is left out when it is 0, like the other numbers.
            if (ID != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "357FA9A67F0609F1",
                    Value = ID.ToString()
                });
            }

            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Name",
                    FieldType = "Long",
                    FieldID = "6F7FA9A2B20607D9",
                    Value = Name_TagID.ToString()
                });
            }

            if (Description_TagID != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Description",
                    FieldType = "Long",
                    FieldID = "17976768E706B668",
                    Value = Description_TagID.ToString()
                });
            }

            // SpawnRate goes out with FieldType Int, which Load checks before calling AsInt.
            if (SpawnRate != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "SpawnRate",
                    FieldType = "Int",
                    FieldID = "7FD3E7B67B010D24",
                    Value = SpawnRate.ToString()
                });
            }


            // CreatureFamily as a static reference, an inline group or a hash-only record.
            if (CreatureFamily != null)
            {
                if (CreatureFamily.CreatureFamily_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "CreatureFamily",
                        ClassID = "4FE02545A702B8C0",
                        FieldType = "Class",
                        FieldID = "27D3E7BFFA010DFA",
                        StaticID = CreatureFamily.CreatureFamily_ObjectID.ToString()
                    });
                }
                else
                {
                    if (!fs.ObjSet.Contains(CreatureFamily.GetHashCode()))
                    {
                        fs.ObjSet.Add(CreatureFamily.GetHashCode());
                        CreatureFamily.Save(fs, "CreatureFamily", "27D3E7BFFA010DFA", ((uint)CreatureFamily.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P')
                        {
                            Name = "CreatureFamily",
                            Hash = ((uint)CreatureFamily.GetHashCode()).ToString(),
                            ClassID = "4FE02545A702B8C0",
                            FieldType = "Class",
                            FieldID = "27D3E7BFFA010DFA"
                        });
                }
            }


            // SpawningSeasons list in the same record form.
            if (SpawningSeasons != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "SpawningSeasons",
                    FieldID = "4631B735DC0165F9",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "7731A74E2B019D7F",
                    Hash = ((uint)SpawningSeasons.GetHashCode()).ToString()
                });

                fs.Write(new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = SpawningSeasons.Count.ToString()
                });

                for (int i = 0; i < SpawningSeasons.Count; i++)
                {
                    if (SpawningSeasons[i] != null)
                    {
                        if (SpawningSeasons[i].Season_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "SpawningSeasons" + "[" + i + "]",
                                StaticID = SpawningSeasons[i].Season_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(SpawningSeasons[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(SpawningSeasons[i].GetHashCode());
                                SpawningSeasons[i].Save(fs, "SpawningSeasons" + "[" + i + "]", "", ((uint)SpawningSeasons[i].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P')
                                {
                                    Name = "SpawningSeasons" + "[" + i + "]",
                                    Hash = ((uint)SpawningSeasons[i].GetHashCode()).ToString()
                                });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "SpawningSeasons" + "[" + i + "]",
                            Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E')
                {
                    Name = "SpawningSeasons",
                    FieldID = "4631B735DC0165F9"
                });
            }

            // Left out when 0.
            if (StartSpawn != 0)
            {
                fs.Write(new FSItem('P')
                {
                    Name = "StartSpawn",
                    FieldType = "Int",
                    FieldID = "6CDB0326A901E7FB",
                    Value = StartSpawn.ToString()
                });
            }

            // SpawnRules as a static reference, an inline group or a hash-only record.
            if (SpawnRules != null)
            {
                if (SpawnRules.ComplexSpawnRuleList_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "SpawnRules",
                        ClassID = "6ECD4B83EB0B61BA",
                        FieldType = "Class",
                        FieldID = "06DC171457017EA0",
                        StaticID = SpawnRules.ComplexSpawnRuleList_ObjectID.ToString()
                    });
                }
                else
                {
                    if (!fs.ObjSet.Contains(SpawnRules.GetHashCode()))
                    {
                        fs.ObjSet.Add(SpawnRules.GetHashCode());
                        SpawnRules.Save(fs, "SpawnRules", "06DC171457017EA0", ((uint)SpawnRules.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P')
                        {
                            Name = "SpawnRules",
                            Hash = ((uint)SpawnRules.GetHashCode()).ToString(),
                            ClassID = "6ECD4B83EB0B61BA",
                            FieldType = "Class",
                            FieldID = "06DC171457017EA0"
                        });
                }
            }

            // Closes this object's group. For a nested object, this is the record that ends the
            // child's Load loop.
            fs.Write(new FSItem('E')
            {
                Name = objName,
                FieldID = objID
            });
        }

        /// <summary>
        /// A file that does not exist is ignored. The loader receives the whole file's bytes, and
        /// Load(sr) reads from the start, so the root's opening record reaches the switch first.
        /// Its FieldID matches no case, so it is passed over.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName) == false) return;

            using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
            {
                Load(sr);
            }
        }

        /// <summary>
        /// Same as Load, but hands the loader the file name instead of the bytes.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName) == false) return;

            using (FileStringLoader sr = new FileStringLoader(fileName, prg))
            {
                Load(sr);
            }
        }

        /// <summary>
        /// Reads records until an 'E' record or the end of input and dispatches each one on its
        /// FieldID. Records with unknown field IDs are read and ignored. Each case checks the
        /// record's type markers and resolves a reference by static ID first, then by a hash
        /// already loaded, then as a new inline object. A record that fails the type check is
        /// skipped forward to the 'E' record with the same field ID. Fields that never appear keep
        /// their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();
                // The 'E' ends this object. When a parent's Load called this one, the parent
                // carries on with the record after it.
                if (fsi.Mode == 'E')
                {
                    break;
                }

                switch (fsi.FieldID)
                {
                    case "3FC9394E930898E9"://"Group"
                        {
                            FSItem fsi1 = fsi;
                            // FieldType and ClassID must match what Save writes for Group.
                            // Otherwise the record is treated as foreign and skipped.
                            if (fsi.FieldType == "Class" && fsi.ClassID == "0FC938FB4C08938F")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "3FC9394E930898E9")
                                    break;

                                long SObjId = 0;
                                uint ObjID = 0;
                                clLocationGroup group = null;

                                // An empty static ID or "0" counts as absent. TryParse leaves 0 on
                                // malformed text, which also falls through to the hash lookup.
                                if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                    long.TryParse(fsi1.StaticID, out SObjId);
                                if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                    group = (clLocationGroup)ClassCreator.StaticObjects[SObjId];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                        uint.TryParse(fsi1.Hash, out ObjID);
                                    // sr.Objects maps hashes to objects already built during this
                                    // load. A later record naming the same hash reuses that
                                    // instance.
                                    if (ObjID != 0 && sr.Exists(ObjID))
                                    {
                                        group = (clLocationGroup)sr.Objects[ObjID];
                                    }
                                    else
                                        if (fsi1.Mode != 'P')
                                    {
                                        // Only an 'O' record opens an inline body. A 'P' record
                                        // whose static ID and hash both fail to resolve leaves the
                                        // field null. The new object is registered under its hash
                                        // before its Load reads the body, so cycles resolve to it.
                                        group = new clLocationGroup();
                                        if (ObjID != 0)
                                            sr.Objects[ObjID] = group;
                                        group.Load(sr);
                                    }
                                }

                                // Assigned even when null, so an unresolved reference clears the
                                // previous Group.
                                Group = group;
                            }
                            else
                            {
                                // This condition reduces to Mode being 'E' with FieldID equal to
                                // Group's ID, that is, the current record is already the field's
                                // end.
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "3FC9394E930898E9")))
                                    break;

                                // Reads ahead until the 'E' record with Group's field ID or the
                                // end of input, throwing away everything in between.
                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "3FC9394E930898E9")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "108284C63B6A6BFB"://"Biomes"
                        {
                            FSItem fsi1 = fsi;
                            // List branch. The next record is Count; for example, Value "3"
                            // produces a list of three nulls that is then filled by index. A
                            // non-numeric Count leaves m at 0 and the list empty.
                            if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "6E8284C56B024469")
                            {
                                fsi1 = sr.Read();
                                int m;
                                int.TryParse(fsi1.Value, out m);
                                Biomes = new List<clBiomeType>(new clBiomeType[m]);

                                for (int i = 0; i < m; i++)
                                {
                                    // An early 'E' for this list stops the filling; any remaining
                                    // slots stay null.
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && fsi1.FieldID == "108284C63B6A6BFB")
                                        break;

                                    long SObjId = 0;
                                    uint ObjID = 0;
                                    clBiomeType clBiomeType_item = null;

                                    if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                        long.TryParse(fsi1.StaticID, out SObjId);
                                    if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                        clBiomeType_item = (clBiomeType)ClassCreator.StaticObjects[SObjId];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                            uint.TryParse(fsi1.Hash, out ObjID);
                                        if (ObjID != 0 && sr.Exists(ObjID))
                                        {
                                            clBiomeType_item = (clBiomeType)sr.Objects[ObjID];
                                        }
                                        else
                                            if (fsi1.Mode != 'P')
                                        {
                                            // Inline biome bodies are built as clBiomeType and
                                            // registered under their hash before loading.
                                            clBiomeType_item = new clBiomeType();
                                            if (ObjID != 0)
                                                sr.Objects[ObjID] = clBiomeType_item;
                                            clBiomeType_item.Load(sr);
                                        }
                                    }

                                    // Assigned by index into the list sized from Count.
                                    Biomes[i] = clBiomeType_item;
                                }
                            }

                            // After a full loop, fsi1 is the last element record (or the Count
                            // record when m is 0), so this check fails and the loop below consumes
                            // the list's closing 'E'. The case ends here only when that 'E' was
                            // already read inside the loop.
                            if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "108284C63B6A6BFB")))
                                break;

                            // Also serves as the skip path when the list header failed the type
                            // check, reading up to the list's own 'E'.
                            while (true)
                            {
                                fsi1 = sr.Read();
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "108284C63B6A6BFB")))
                                    break;

                                if (sr.EndFile)
                                    break;
                            }
                        }
                        break;

                    case "5DD675C5DC01EF32"://"ProhibitedRealms"
                        {
                            FSItem fsi1 = fsi;
                            // ProhibitedRealms list, handled like Biomes.
                            if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "07CD4B8E0701C3D3")
                            {
                                fsi1 = sr.Read();
                                int m;
                                int.TryParse(fsi1.Value, out m);
                                ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[m]);

                                for (int i = 0; i < m; i++)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && fsi1.FieldID == "5DD675C5DC01EF32")
                                        break;

                                    long SObjId = 0;
                                    uint ObjID = 0;
                                    CreatureRealm CreatureRealm_item = null;

                                    if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                        long.TryParse(fsi1.StaticID, out SObjId);
                                    if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                        CreatureRealm_item = (CreatureRealm)ClassCreator.StaticObjects[SObjId];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                            uint.TryParse(fsi1.Hash, out ObjID);
                                        if (ObjID != 0 && sr.Exists(ObjID))
                                        {
                                            CreatureRealm_item = (CreatureRealm)sr.Objects[ObjID];
                                        }
                                        else
                                            if (fsi1.Mode != 'P')
                                        {
                                            // Inline realm bodies are built as CreatureRealm.
                                            CreatureRealm_item = new CreatureRealm();
                                            if (ObjID != 0)
                                                sr.Objects[ObjID] = CreatureRealm_item;
                                            CreatureRealm_item.Load(sr);
                                        }
                                    }

                                    ProhibitedRealms[i] = CreatureRealm_item;
                                }
                            }

                            // The same check as for Biomes: the closing 'E' is consumed below
                            // unless the loop already read it.
                            if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "5DD675C5DC01EF32")))
                                break;

                            while (true)
                            {
                                fsi1 = sr.Read();
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "5DD675C5DC01EF32")))
                                    break;

                                if (sr.EndFile)
                                    break;
                            }
                        }
                        break;

                    case "070308A028BDB93B"://"ShowOnMap"
                        {
                            FSItem fsi1 = fsi;
                            // Bool fields take their value from this same record through AsBool;
                            // no further record is read.
                            if (fsi.FieldType == "Bool")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "070308A028BDB93B")
                                    break;

                                ShowOnMap = fsi1.AsBool();
                            }
                            else
                            {
                                // A record with the wrong type for ShowOnMap makes the loader skip
                                // to the field's 'E' record.
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "070308A028BDB93B")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "070308A028BDB93B")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "039FFA1AE906BBC8"://"AreaType"
                        {
                            FSItem fsi1 = fsi;
                            // AreaType must arrive as a Class record with the AreaType class ID.
                            if (fsi.FieldType == "Class" && fsi.ClassID == "3B679C97420CFDD3")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "039FFA1AE906BBC8")
                                    break;

                                long SObjId = 0;
                                uint ObjID = 0;
                                AreaType areaType = null;

                                if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                    long.TryParse(fsi1.StaticID, out SObjId);
                                if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                    areaType = (AreaType)ClassCreator.StaticObjects[SObjId];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                        uint.TryParse(fsi1.Hash, out ObjID);
                                    if (ObjID != 0 && sr.Exists(ObjID))
                                    {
                                        areaType = (AreaType)sr.Objects[ObjID];
                                    }
                                    else
                                        if (fsi1.Mode != 'P')
                                    {
                                        // Inline bodies are built as AreaType and registered under
                                        // their hash before loading.
                                        areaType = new AreaType();
                                        if (ObjID != 0)
                                            sr.Objects[ObjID] = areaType;
                                        areaType.Load(sr);
                                    }
                                }

                                AreaType = areaType;
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "039FFA1AE906BBC8")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "039FFA1AE906BBC8")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "4720869110011FA9"://"HexEffects"
                        {
                            FSItem fsi1 = fsi;
                            // HexEffects list, handled like Biomes.
                            if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "5F2082B67601187F")
                            {
                                fsi1 = sr.Read();
                                int m;
                                int.TryParse(fsi1.Value, out m);
                                HexEffects = new List<HexEffectType>(new HexEffectType[m]);

                                for (int i = 0; i < m; i++)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && fsi1.FieldID == "4720869110011FA9")
                                        break;

                                    long SObjId = 0;
                                    uint ObjID = 0;
                                    HexEffectType HexEffectType_item = null;

                                    if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                        long.TryParse(fsi1.StaticID, out SObjId);
                                    if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                        HexEffectType_item = (HexEffectType)ClassCreator.StaticObjects[SObjId];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                            uint.TryParse(fsi1.Hash, out ObjID);
                                        if (ObjID != 0 && sr.Exists(ObjID))
                                        {
                                            HexEffectType_item = (HexEffectType)sr.Objects[ObjID];
                                        }
                                        else
                                            if (fsi1.Mode != 'P')
                                        {
                                            HexEffectType_item = new HexEffectType();
                                            if (ObjID != 0)
                                                sr.Objects[ObjID] = HexEffectType_item;
                                            HexEffectType_item.Load(sr);
                                        }
                                    }

                                    HexEffects[i] = HexEffectType_item;
                                }
                            }

                            if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "4720869110011FA9")))
                                break;

                            while (true)
                            {
                                fsi1 = sr.Read();
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "4720869110011FA9")))
                                    break;

                                if (sr.EndFile)
                                    break;
                            }
                        }
                        break;

                    case "6FD2C326E9C3D2AC"://"EncounterEntity"
                        {
                            FSItem fsi1 = fsi;
                            // EncounterEntity must arrive as a Class record with its class ID.
                            if (fsi.FieldType == "Class" && fsi.ClassID == "6F80CEED00063D97")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "6FD2C326E9C3D2AC")
                                    break;

                                long SObjId = 0;
                                uint ObjID = 0;
                                EncounterEntityType EncounterEntityType_object = null;

                                if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                    long.TryParse(fsi1.StaticID, out SObjId);
                                if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                    EncounterEntityType_object = (EncounterEntityType)ClassCreator.StaticObjects[SObjId];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                        uint.TryParse(fsi1.Hash, out ObjID);
                                    if (ObjID != 0 && sr.Exists(ObjID))
                                    {
                                        EncounterEntityType_object = (EncounterEntityType)sr.Objects[ObjID];
                                    }
                                    else
                                        if (fsi1.Mode != 'P')
                                    {
                                        // Inline bodies are built as EncounterEntityType.
                                        EncounterEntityType_object = new EncounterEntityType();
                                        if (ObjID != 0)
                                            sr.Objects[ObjID] = EncounterEntityType_object;
                                        EncounterEntityType_object.Load(sr);
                                    }
                                }

                                EncounterEntity = EncounterEntityType_object;
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "6FD2C326E9C3D2AC")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "6FD2C326E9C3D2AC")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "3E8869314101AC01"://"HasDiscovery"
                        {
                            FSItem fsi1 = fsi;
                            // Bool field read from this record through AsBool.
                            if (fsi.FieldType == "Bool")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "3E8869314101AC01")
                                    break;

                                HasDiscovery = fsi1.AsBool();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "3E8869314101AC01")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "3E8869314101AC01")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "5632BE91C0033CD7"://"DestroyedLocation"
                        {
                            FSItem fsi1 = fsi;
                            // DestroyedLocation must arrive as a Class record with its class ID.
                            if (fsi.FieldType == "Class" && fsi.ClassID == "698232FE4B383F9F")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "5632BE91C0033CD7")
                                    break;

                                long SObjId = 0;
                                uint ObjID = 0;
                                clLocationType clLocationType_object = null;

                                if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                    long.TryParse(fsi1.StaticID, out SObjId);
                                if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                    clLocationType_object = (clLocationType)ClassCreator.StaticObjects[SObjId];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                        uint.TryParse(fsi1.Hash, out ObjID);
                                    if (ObjID != 0 && sr.Exists(ObjID))
                                    {
                                        clLocationType_object = (clLocationType)sr.Objects[ObjID];
                                    }
                                    else
                                        if (fsi1.Mode != 'P')
                                    {
                                        // Inline DestroyedLocation bodies are built as a plain
                                        // clLocationType, whatever subclass wrote them.
                                        clLocationType_object = new clLocationType();
                                        if (ObjID != 0)
                                            sr.Objects[ObjID] = clLocationType_object;
                                        clLocationType_object.Load(sr);
                                    }
                                }

                                DestroyedLocation = clLocationType_object;
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "5632BE91C0033CD7")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "5632BE91C0033CD7")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "47AC1FDF1605FB7B"://"EngageMessage"
                        {
                            FSItem fsi1 = fsi;
                            // EngageMessage arrives with FieldType Long and is stored as the tag
                            // number through AsLong.
                            if (fsi.FieldType == "Long")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "47AC1FDF1605FB7B")
                                    break;

                                EngageMessage_TagID = fsi1.AsLong();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "47AC1FDF1605FB7B")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "47AC1FDF1605FB7B")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "0F5C73FD59076D70"://"NeedProtection"
                        {
                            FSItem fsi1 = fsi;
                            // Bool field read from this record.
                            if (fsi.FieldType == "Bool")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "0F5C73FD59076D70")
                                    break;

                                NeedProtection = fsi1.AsBool();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "0F5C73FD59076D70")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "0F5C73FD59076D70")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "47D67CDB54040EE2"://"SpawnProtection"
                        {
                            FSItem fsi1 = fsi;
                            // SpawnProtection must arrive as a Class record with its class ID.
                            if (fsi.FieldType == "Class" && fsi.ClassID == "7ECFE8BFAD0217FA")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "47D67CDB54040EE2")
                                    break;

                                long SObjId = 0;
                                uint ObjID = 0;
                                SpawnRuleList SpawnRuleList_object = null;

                                if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                    long.TryParse(fsi1.StaticID, out SObjId);
                                if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                    SpawnRuleList_object = (SpawnRuleList)ClassCreator.StaticObjects[SObjId];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                        uint.TryParse(fsi1.Hash, out ObjID);
                                    if (ObjID != 0 && sr.Exists(ObjID))
                                    {
                                        SpawnRuleList_object = (SpawnRuleList)sr.Objects[ObjID];
                                    }
                                    else
                                        if (fsi1.Mode != 'P')
                                    {
                                        // Inline bodies are built as SpawnRuleList.
                                        SpawnRuleList_object = new SpawnRuleList();
                                        if (ObjID != 0)
                                            sr.Objects[ObjID] = SpawnRuleList_object;
                                        SpawnRuleList_object.Load(sr);
                                    }
                                }

                                SpawnProtection = SpawnRuleList_object;
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "47D67CDB54040EE2")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "47D67CDB54040EE2")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "357FA9A67F0609F1"://"ID"
                        {
                            FSItem fsi1 = fsi;
                            // ID arrives as a Long record. Load restores it unchanged.
                            if (fsi.FieldType == "Long")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "357FA9A67F0609F1")
                                    break;

                                ID = fsi1.AsLong();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "357FA9A67F0609F1")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "357FA9A67F0609F1")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "6F7FA9A2B20607D9"://"Name"
                        {
                            FSItem fsi1 = fsi;
                            // The Name tag arrives as a Long record.
                            if (fsi.FieldType == "Long")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "6F7FA9A2B20607D9")
                                    break;

                                Name_TagID = fsi1.AsLong();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "6F7FA9A2B20607D9")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "6F7FA9A2B20607D9")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "17976768E706B668"://"Description"
                        {
                            FSItem fsi1 = fsi;
                            // The Description tag arrives as a Long record.
                            if (fsi.FieldType == "Long")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "17976768E706B668")
                                    break;

                                Description_TagID = fsi1.AsLong();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "17976768E706B668")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "17976768E706B668")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "7FD3E7B67B010D24"://"SpawnRate"
                        {
                            FSItem fsi1 = fsi;
                            // SpawnRate arrives with FieldType Int and is read through AsInt.
                            if (fsi.FieldType == "Int")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "7FD3E7B67B010D24")
                                    break;

                                SpawnRate = fsi1.AsInt();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "7FD3E7B67B010D24")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "7FD3E7B67B010D24")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "27D3E7BFFA010DFA"://"CreatureFamily"
                        {
                            FSItem fsi1 = fsi;
                            // CreatureFamily must arrive as a Class record with its class ID.
                            if (fsi.FieldType == "Class" && fsi.ClassID == "4FE02545A702B8C0")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "27D3E7BFFA010DFA")
                                    break;

                                long SObjId = 0;
                                uint ObjID = 0;
                                CreatureFamily CreatureFamily_object = null;

                                if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                    long.TryParse(fsi1.StaticID, out SObjId);
                                if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                    CreatureFamily_object = (CreatureFamily)ClassCreator.StaticObjects[SObjId];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                        uint.TryParse(fsi1.Hash, out ObjID);
                                    if (ObjID != 0 && sr.Exists(ObjID))
                                    {
                                        CreatureFamily_object = (CreatureFamily)sr.Objects[ObjID];
                                    }
                                    else
                                        if (fsi1.Mode != 'P')
                                    {
                                        // Inline bodies are built as CreatureFamily.
                                        CreatureFamily_object = new CreatureFamily();
                                        if (ObjID != 0)
                                            sr.Objects[ObjID] = CreatureFamily_object;
                                        CreatureFamily_object.Load(sr);
                                    }
                                }

                                CreatureFamily = CreatureFamily_object;
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "27D3E7BFFA010DFA")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "27D3E7BFFA010DFA")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "4631B735DC0165F9"://"SpawningSeasons"
                        {
                            FSItem fsi1 = fsi;
                            // SpawningSeasons list, handled like Biomes. It replaces the
                            // initializer's empty list with one sized from Count.
                            if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "7731A74E2B019D7F")
                            {
                                fsi1 = sr.Read();
                                int m;
                                int.TryParse(fsi1.Value, out m);
                                SpawningSeasons = new List<Season>(new Season[m]);

                                for (int i = 0; i < m; i++)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && fsi1.FieldID == "4631B735DC0165F9")
                                        break;

                                    long SObjId = 0;
                                    uint ObjID = 0;
                                    Season Season_item = null;

                                    if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                        long.TryParse(fsi1.StaticID, out SObjId);
                                    if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                        Season_item = (Season)ClassCreator.StaticObjects[SObjId];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                            uint.TryParse(fsi1.Hash, out ObjID);
                                        if (ObjID != 0 && sr.Exists(ObjID))
                                        {
                                            Season_item = (Season)sr.Objects[ObjID];
                                        }
                                        else
                                            if (fsi1.Mode != 'P')
                                        {
                                            // Inline season bodies are built as Season.
                                            Season_item = new Season();
                                            if (ObjID != 0)
                                                sr.Objects[ObjID] = Season_item;
                                            Season_item.Load(sr);
                                        }
                                    }

                                    SpawningSeasons[i] = Season_item;
                                }
                            }

                            if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "4631B735DC0165F9")))
                                break;

                            while (true)
                            {
                                fsi1 = sr.Read();
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "4631B735DC0165F9")))
                                    break;

                                if (sr.EndFile)
                                    break;
                            }
                        }
                        break;

                    case "6CDB0326A901E7FB"://"StartSpawn"
                        {
                            FSItem fsi1 = fsi;
                            // StartSpawn arrives with FieldType Int.
                            if (fsi.FieldType == "Int")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "6CDB0326A901E7FB")
                                    break;

                                StartSpawn = fsi1.AsInt();
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "6CDB0326A901E7FB")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "6CDB0326A901E7FB")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;

                    case "06DC171457017EA0"://"SpawnRules"
                        {
                            FSItem fsi1 = fsi;
                            // SpawnRules must arrive as a Class record with its class ID.
                            if (fsi.FieldType == "Class" && fsi.ClassID == "6ECD4B83EB0B61BA")
                            {
                                if (fsi1.Mode == 'E' && fsi1.FieldID == "06DC171457017EA0")
                                    break;

                                long SObjId = 0;
                                uint ObjID = 0;
                                ComplexSpawnRuleList ComplexSpawnRuleList_object = null;

                                if (!string.IsNullOrEmpty(fsi1.StaticID) && fsi1.StaticID != "0")
                                    long.TryParse(fsi1.StaticID, out SObjId);
                                if (SObjId != 0 && ClassCreator.StaticObjects.ContainsKey(SObjId))
                                    ComplexSpawnRuleList_object = (ComplexSpawnRuleList)ClassCreator.StaticObjects[SObjId];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi1.Hash) && fsi1.Hash != "0")
                                        uint.TryParse(fsi1.Hash, out ObjID);
                                    if (ObjID != 0 && sr.Exists(ObjID))
                                    {
                                        ComplexSpawnRuleList_object = (ComplexSpawnRuleList)sr.Objects[ObjID];
                                    }
                                    else
                                        if (fsi1.Mode != 'P')
                                    {
                                        // Inline bodies are built as ComplexSpawnRuleList.
                                        ComplexSpawnRuleList_object = new ComplexSpawnRuleList();
                                        if (ObjID != 0)
                                            sr.Objects[ObjID] = ComplexSpawnRuleList_object;
                                        ComplexSpawnRuleList_object.Load(sr);
                                    }
                                }

                                SpawnRules = ComplexSpawnRuleList_object;
                            }
                            else
                            {
                                if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "06DC171457017EA0")))
                                    break;

                                while (true)
                                {
                                    fsi1 = sr.Read();
                                    if (fsi1.Mode == 'E' && (fsi1.Mode != 'E' || !(fsi1.FieldID != "06DC171457017EA0")))
                                        break;

                                    if (sr.EndFile)
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Parses the text with GStringReader. When a non-empty DwellingType object is found at the
        /// root, it is applied as a patch through LoadMod(ReadItem). The root is freed in finally
        /// whether or not the patch throws, and exceptions are rethrown to the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("DwellingType");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            LoadMod(root);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // Runs after both a normal return and a rethrow.
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a mod patch in which only keys present in sr change anything. A single reference
        /// either switches to the static object named by ValueID in ClassCreator.AllStaticObjects
        /// or, without ValueID, passes the nested patch to the current object in place. List
        /// sections match entries to existing elements by StaticObjectID and patch them, or create,
        /// patch and register new elements. Entries without a nonzero StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            long id = 0;
            ReadItem obj = null;
            ReadItem ht = null;

            if (sr.Exists("Group"))
            {
                obj = sr.ReadObject("Group");
                if (obj != null)
                {
                    // Without ValueID, the patch edits the current Group instance, which may be an
                    // object shared with other types.
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        // A ValueID that is 0 or unknown leaves Group unchanged.
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            Group = (clLocationGroup)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else if (Group != null)
                        Group.LoadMod(obj);
                }
            }

            ht = sr.ReadObject("Biomes");
            if (ht != null)
            {
                // Each entry in the Biomes section is one element patch. Its key is not used for
                // matching; only StaticObjectID is.
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        clBiomeType _item_obj = null;
                        // Linear search of the current list by Static_ObjectID. The first match is
                        // the one patched.
                        foreach (clBiomeType _item_object in Biomes)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.LoadMod(_item.Value);
                        }
                        else
                        {
                            // An element with no match is created, patched and appended after the
                            // existing ones.
                            if (sr.Exists("Biomes"))
                            {
                                _item_obj = new clBiomeType();
                                _item_obj.LoadMod(_item.Value);
                                Biomes.Add(_item_obj);

                                if (_item.Value.Exists("StaticObjectID"))
                                {
                                    // The new element takes the entry's StaticObjectID and is
                                    // registered in both ClassCreator.StaticObjects and
                                    // AllStaticObjects, replacing any object already stored under
                                    // that ID. Later binary, pack and text readers then resolve
                                    // the ID to this element.
                                    _item_obj.clBiomeType_ObjectID = _item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[_item_obj.clBiomeType_ObjectID] = _item_obj;
                                    ClassCreator.AllStaticObjects[_item_obj.clBiomeType_ObjectID] = _item_obj;
                                }
                            }
                        }
                    }
                }
            }

            // ProhibitedRealms, with the same match-or-add rules as Biomes.
            ht = sr.ReadObject("ProhibitedRealms");
            if (ht != null)
            {
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        CreatureRealm _item_obj = null;
                        foreach (CreatureRealm _item_object in ProhibitedRealms)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.LoadMod(_item.Value);
                        }
                        else
                        {
                            if (sr.Exists("ProhibitedRealms"))
                            {
                                _item_obj = new CreatureRealm();
                                _item_obj.LoadMod(_item.Value);
                                ProhibitedRealms.Add(_item_obj);

                                if (_item.Value.Exists("StaticObjectID"))
                                {
                                    // The new realm is registered under its StaticObjectID in both
                                    // registries.
                                    _item_obj.CreatureRealm_ObjectID = _item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[_item_obj.CreatureRealm_ObjectID] = _item_obj;
                                    ClassCreator.AllStaticObjects[_item_obj.CreatureRealm_ObjectID] = _item_obj;
                                }
                            }
                        }
                    }
                }
            }

            // Plain values are overwritten only when their key is present.
            if (sr.Exists("ShowOnMap"))
                ShowOnMap = sr.ReadBoolean("ShowOnMap");

            // AreaType is either rebound by ValueID or patched in place.
            if (sr.Exists("AreaType"))
            {
                obj = sr.ReadObject("AreaType");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            AreaType = (AreaType)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else if (AreaType != null)
                        AreaType.LoadMod(obj);
                }
            }

            // HexEffects, with the same match-or-add rules.
            ht = sr.ReadObject("HexEffects");
            if (ht != null)
            {
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        HexEffectType _item_obj = null;
                        foreach (HexEffectType _item_object in HexEffects)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.LoadMod(_item.Value);
                        }
                        else
                        {
                            if (sr.Exists("HexEffects"))
                            {
                                _item_obj = new HexEffectType();
                                _item_obj.LoadMod(_item.Value);
                                HexEffects.Add(_item_obj);

                                if (_item.Value.Exists("StaticObjectID"))
                                {
                                    // The new effect is registered under its StaticObjectID in
                                    // both registries.
                                    _item_obj.HexEffectType_ObjectID = _item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[_item_obj.HexEffectType_ObjectID] = _item_obj;
                                    ClassCreator.AllStaticObjects[_item_obj.HexEffectType_ObjectID] = _item_obj;
                                }
                            }
                        }
                    }
                }
            }

            // EncounterEntity is either rebound by ValueID or patched in place.
            if (sr.Exists("EncounterEntity"))
            {
                obj = sr.ReadObject("EncounterEntity");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else if (EncounterEntity != null)
                        EncounterEntity.LoadMod(obj);
                }
            }

            if (sr.Exists("HasDiscovery"))
                HasDiscovery = sr.ReadBoolean("HasDiscovery");

            // DestroyedLocation is either rebound by ValueID or patched in place.
            if (sr.Exists("DestroyedLocation"))
            {
                obj = sr.ReadObject("DestroyedLocation");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else if (DestroyedLocation != null)
                        DestroyedLocation.LoadMod(obj);
                }
            }

            // EngageMessage in a mod is the tag number.
            if (sr.Exists("EngageMessage"))
                EngageMessage_TagID = sr.ReadInt64("EngageMessage");

            if (sr.Exists("NeedProtection"))
                NeedProtection = sr.ReadBoolean("NeedProtection");

            // SpawnProtection is either rebound by ValueID or patched in place.
            if (sr.Exists("SpawnProtection"))
            {
                obj = sr.ReadObject("SpawnProtection");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else if (SpawnProtection != null)
                        SpawnProtection.LoadMod(obj);
                }
            }

            // A mod may overwrite ID as well.
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");

            if (sr.Exists("Name"))
                Name_TagID = sr.ReadInt64("Name");

            if (sr.Exists("Description"))
                Description_TagID = sr.ReadInt64("Description");

            // SpawnRate is replaced only when the key is present.
            if (sr.Exists("SpawnRate"))
                SpawnRate = sr.ReadInt32("SpawnRate");

            // CreatureFamily is either rebound by ValueID or patched in place.
            if (sr.Exists("CreatureFamily"))
            {
                obj = sr.ReadObject("CreatureFamily");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            CreatureFamily = (CreatureFamily)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else if (CreatureFamily != null)
                        CreatureFamily.LoadMod(obj);
                }
            }

            // SpawningSeasons, with the same match-or-add rules.
            ht = sr.ReadObject("SpawningSeasons");
            if (ht != null)
            {
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        Season _item_obj = null;
                        foreach (Season _item_object in SpawningSeasons)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.LoadMod(_item.Value);
                        }
                        else
                        {
                            if (sr.Exists("SpawningSeasons"))
                            {
                                _item_obj = new Season();
                                _item_obj.LoadMod(_item.Value);
                                SpawningSeasons.Add(_item_obj);

                                if (_item.Value.Exists("StaticObjectID"))
                                {
                                    // The new season is registered under its StaticObjectID in
                                    // both registries.
                                    _item_obj.Season_ObjectID = _item.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[_item_obj.Season_ObjectID] = _item_obj;
                                    ClassCreator.AllStaticObjects[_item_obj.Season_ObjectID] = _item_obj;
                                }
                            }
                        }
                    }
                }
            }

            if (sr.Exists("StartSpawn"))
                StartSpawn = sr.ReadInt32("StartSpawn");

            // SpawnRules is either rebound by ValueID or patched in place.
            if (sr.Exists("SpawnRules"))
            {
                obj = sr.ReadObject("SpawnRules");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            SpawnRules = (ComplexSpawnRuleList)ClassCreator.AllStaticObjects[id];
                        }
                    }
                    else if (SpawnRules != null)
                        SpawnRules.LoadMod(obj);
                }
            }
        }

        /// <summary>
        /// The same parse, check and free steps as LoadMod(string), but it runs the narrower
        /// InitMod pass.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("DwellingType");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            InitMod(root);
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
        /// A narrower pass than LoadMod. It only rebinds single references named by ValueID and
        /// forwards InitMod to list elements that already exist with a matching StaticObjectID.
        /// Plain values are not read, nested patches without ValueID are ignored, and no list
        /// elements are created or registered.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            long id = 0;
            ReadItem obj = null;
            ReadItem ht = null;

            if (sr.Exists("Group"))
            {
                obj = sr.ReadObject("Group");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        // Rebinding happens only for a nonzero ID that is present in
                        // AllStaticObjects.
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            Group = (clLocationGroup)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }

            ht = sr.ReadObject("Biomes");
            if (ht != null)
            {
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        clBiomeType _item_obj = null;
                        // Only existing elements are visited. An entry that matches none of them
                        // is dropped.
                        foreach (clBiomeType _item_object in Biomes)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.InitMod(_item.Value);
                        }
                    }
                }
            }

            ht = sr.ReadObject("ProhibitedRealms");
            if (ht != null)
            {
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        CreatureRealm _item_obj = null;
                        foreach (CreatureRealm _item_object in ProhibitedRealms)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.InitMod(_item.Value);
                        }
                    }
                }
            }

            // AreaType is rebound only through ValueID.
            if (sr.Exists("AreaType"))
            {
                obj = sr.ReadObject("AreaType");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            AreaType = (AreaType)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }

            ht = sr.ReadObject("HexEffects");
            if (ht != null)
            {
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        HexEffectType _item_obj = null;
                        foreach (HexEffectType _item_object in HexEffects)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.InitMod(_item.Value);
                        }
                    }
                }
            }

            if (sr.Exists("EncounterEntity"))
            {
                obj = sr.ReadObject("EncounterEntity");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }

            if (sr.Exists("DestroyedLocation"))
            {
                obj = sr.ReadObject("DestroyedLocation");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }

            if (sr.Exists("SpawnProtection"))
            {
                obj = sr.ReadObject("SpawnProtection");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }

            // CreatureFamily is rebound only through ValueID.
            if (sr.Exists("CreatureFamily"))
            {
                obj = sr.ReadObject("CreatureFamily");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            CreatureFamily = (CreatureFamily)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }

            ht = sr.ReadObject("SpawningSeasons");
            if (ht != null)
            {
                foreach(KeyValuePair<string, ReadItem> _item in ht.Fields)
                {
                    long _item_id = 0;
                    if (_item.Value.Exists("StaticObjectID"))
                    {
                        _item_id = _item.Value.ReadInt64("StaticObjectID");
                    }

                    if (_item_id != 0)
                    {
                        //Проверка в списке существующих объектов
                        Season _item_obj = null;
                        foreach (Season _item_object in SpawningSeasons)
                        {
                            if (_item_object.Static_ObjectID == _item_id)
                            {
                                _item_obj = _item_object;
                                break;
                            }
                        }

                        if (_item_obj != null)
                        {
                            _item_obj.InitMod(_item.Value);
                        }
                    }
                }
            }

            // SpawnRules is rebound only through ValueID.
            if (sr.Exists("SpawnRules"))
            {
                obj = sr.ReadObject("SpawnRules");
                if (obj != null)
                {
                    if (obj.Exists("ValueID"))
                    {
                        id = obj.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        {
                            SpawnRules = (ComplexSpawnRuleList)ClassCreator.AllStaticObjects[id];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the tagged text form. An empty tag name means "DwellingType", which is also the
        /// default tag that Deserialize looks for.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "DwellingType";

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);

                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object named tag_name with a ClassID marker, followed by the fields in a fixed
        /// order. Static references become "Field.ObjectID" entries. Other references become
        /// "Field.Hash" plus an inline object the first time that hash is seen in sw.ObjSet.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "DwellingType";
            if (sw == null) 
                sw = new GStringWriter();

            sw.WriteObject(tag_name);

            // Deserialize compares this number with the same constant and fills nothing when they
            // differ.
            sw.WriteField("ClassID", 6761002165780679592);

            if (Group != null)
            {
                // Uses the type-specific static ID field of the child to choose a static
                // reference.
                if (Group.clLocationGroup_ObjectID != 0)
                    sw.WriteField("Group.ObjectID", Group.clLocationGroup_ObjectID);
                else
                {
                    // The hash is written before the inline body, and the body only when the hash
                    // is new. Deserialize uses the same hash to reuse the first instance.
                    sw.WriteField("Group.Hash", Group.GetHashCode());
                    if (!sw.ObjSet.Contains(Group.GetHashCode()))
                    {
                        Group.Serialize(sw, "Group");
                        // The hash enters ObjSet only after the child's Serialize has returned.
                        sw.ObjSet.Add(Group.GetHashCode());
                    }
                }
            }
            // A list is written as a nested object holding Count plus one entry per non-null
            // element.
            if (Biomes != null)
            {
                sw.WriteObject("Biomes");
                sw.WriteField("Count", Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                {
                    // Null elements write no key, so on reading that slot stays null in the list
                    // sized from Count. For example, [A, null] writes Count 2 and keys only for
                    // index 0.
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0)
                            sw.WriteField("Biomes" + "[" + i + "]" + ".ObjectID", Biomes[i].clBiomeType_ObjectID);
                        else
                        {
                            sw.WriteField("Biomes" + "[" + i + "]" + ".Hash", Biomes[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                Biomes[i].Serialize(sw, "Biomes" + "[" + i + "]");
                                sw.ObjSet.Add(Biomes[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Biomes");
            }

            if (ProhibitedRealms != null)
            {
                sw.WriteObject("ProhibitedRealms");
                sw.WriteField("Count", ProhibitedRealms.Count);
                for (int i = 0; i < ProhibitedRealms.Count; i++)
                {
                    if (ProhibitedRealms[i] != null)
                    {
                        if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
                            sw.WriteField("ProhibitedRealms" + "[" + i + "]" + ".ObjectID", ProhibitedRealms[i].CreatureRealm_ObjectID);
                        else
                        {
                            sw.WriteField("ProhibitedRealms" + "[" + i + "]" + ".Hash", ProhibitedRealms[i].GetHashCode());
                            if (!sw.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
                            {
                                ProhibitedRealms[i].Serialize(sw, "ProhibitedRealms" + "[" + i + "]");
                                sw.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("ProhibitedRealms");
            }

            // Bools and numbers are always written here, unlike Save, which leaves out false and
            // zero values.
            sw.WriteField("ShowOnMap", ShowOnMap, false);
            if (AreaType != null)
            {
                if (AreaType.AreaType_ObjectID != 0)
                    sw.WriteField("AreaType.ObjectID", AreaType.AreaType_ObjectID);
                else
                {
                    sw.WriteField("AreaType.Hash", AreaType.GetHashCode());
                    if (!sw.ObjSet.Contains(AreaType.GetHashCode()))
                    {
                        AreaType.Serialize(sw, "AreaType");
                        sw.ObjSet.Add(AreaType.GetHashCode());
                    }
                }
            }

            if (HexEffects != null)
            {
                sw.WriteObject("HexEffects");
                sw.WriteField("Count", HexEffects.Count);
                for (int i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] != null)
                    {
                        if (HexEffects[i].HexEffectType_ObjectID != 0)
                            sw.WriteField("HexEffects" + "[" + i + "]" + ".ObjectID", HexEffects[i].HexEffectType_ObjectID);
                        else
                        {
                            sw.WriteField("HexEffects" + "[" + i + "]" + ".Hash", HexEffects[i].GetHashCode());
                            if (!sw.ObjSet.Contains(HexEffects[i].GetHashCode()))
                            {
                                HexEffects[i].Serialize(sw, "HexEffects" + "[" + i + "]");
                                sw.ObjSet.Add(HexEffects[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("HexEffects");
            }

            if (EncounterEntity != null)
            {
                if (EncounterEntity.EncounterEntityType_ObjectID != 0)
                    sw.WriteField("EncounterEntity.ObjectID", EncounterEntity.EncounterEntityType_ObjectID);
                else
                {
                    sw.WriteField("EncounterEntity.Hash", EncounterEntity.GetHashCode());
                    if (!sw.ObjSet.Contains(EncounterEntity.GetHashCode()))
                    {
                        EncounterEntity.Serialize(sw, "EncounterEntity");
                        sw.ObjSet.Add(EncounterEntity.GetHashCode());
                    }
                }
            }

            sw.WriteField("HasDiscovery", HasDiscovery, false);
            if (DestroyedLocation != null)
            {
                if (DestroyedLocation.clLocationType_ObjectID != 0)
                    sw.WriteField("DestroyedLocation.ObjectID", DestroyedLocation.clLocationType_ObjectID);
                else
                {
                    sw.WriteField("DestroyedLocation.Hash", DestroyedLocation.GetHashCode());
                    if (!sw.ObjSet.Contains(DestroyedLocation.GetHashCode()))
                    {
                        DestroyedLocation.Serialize(sw, "DestroyedLocation");
                        sw.ObjSet.Add(DestroyedLocation.GetHashCode());
                    }
                }
            }

            // The tag numbers are written under EngageMessage, Name and Description without the
            // _TagID suffix.
            sw.WriteField("EngageMessage", EngageMessage_TagID);
            sw.WriteField("NeedProtection", NeedProtection, false);
            if (SpawnProtection != null)
            {
                if (SpawnProtection.SpawnRuleList_ObjectID != 0)
                    sw.WriteField("SpawnProtection.ObjectID", SpawnProtection.SpawnRuleList_ObjectID);
                else
                {
                    sw.WriteField("SpawnProtection.Hash", SpawnProtection.GetHashCode());
                    if (!sw.ObjSet.Contains(SpawnProtection.GetHashCode()))
                    {
                        SpawnProtection.Serialize(sw, "SpawnProtection");
                        sw.ObjSet.Add(SpawnProtection.GetHashCode());
                    }
                }
            }
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);

            // Spawn ints are written even when 0.
            sw.WriteField("SpawnRate", SpawnRate);
            if (CreatureFamily != null)
            {
                if (CreatureFamily.CreatureFamily_ObjectID != 0)
                    sw.WriteField("CreatureFamily.ObjectID", CreatureFamily.CreatureFamily_ObjectID);
                else
                {
                    sw.WriteField("CreatureFamily.Hash", CreatureFamily.GetHashCode());
                    if (!sw.ObjSet.Contains(CreatureFamily.GetHashCode()))
                    {
                        CreatureFamily.Serialize(sw, "CreatureFamily");
                        sw.ObjSet.Add(CreatureFamily.GetHashCode());
                    }
                }
            }
            if (SpawningSeasons != null)
            {
                sw.WriteObject("SpawningSeasons");
                sw.WriteField("Count", SpawningSeasons.Count);
                for (int i = 0; i < SpawningSeasons.Count; i++)
                {
                    if (SpawningSeasons[i] != null)
                    {
                        if (SpawningSeasons[i].Season_ObjectID != 0)
                            sw.WriteField("SpawningSeasons" + "[" + i + "]" + ".ObjectID", SpawningSeasons[i].Season_ObjectID);
                        else
                        {
                            sw.WriteField("SpawningSeasons" + "[" + i + "]" + ".Hash", SpawningSeasons[i].GetHashCode());
                            if (!sw.ObjSet.Contains(SpawningSeasons[i].GetHashCode()))
                            {
                                SpawningSeasons[i].Serialize(sw, "SpawningSeasons" + "[" + i + "]");
                                sw.ObjSet.Add(SpawningSeasons[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("SpawningSeasons");
            }

            sw.WriteField("StartSpawn", StartSpawn);
            if (SpawnRules != null)
            {
                if (SpawnRules.ComplexSpawnRuleList_ObjectID != 0)
                    sw.WriteField("SpawnRules.ObjectID", SpawnRules.ComplexSpawnRuleList_ObjectID);
                else
                {
                    sw.WriteField("SpawnRules.Hash", SpawnRules.GetHashCode());
                    if (!sw.ObjSet.Contains(SpawnRules.GetHashCode()))
                    {
                        SpawnRules.Serialize(sw, "SpawnRules");
                        sw.ObjSet.Add(SpawnRules.GetHashCode());
                    }
                }
            }

            // Closes the object named tag_name.
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses the text, finds the object named tag_name (default "DwellingType") and returns a
        /// new instance filled from it when the ClassID matches. With a different ClassID the new
        /// instance is returned unfilled; a missing or empty object gives null. The root is freed
        /// in finally in every case.
        /// </summary>
        public static DwellingType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "DwellingType";

            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            DwellingType obj = new DwellingType();
                            // Guard against text written by another class: only the matching
                            // constant lets the fields be read.
                            if (root.ReadInt64("ClassID") == 6761002165780679592)
                                obj.Deserialize(root, isStatic);

                            return obj;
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

            return null;
        }

        /// <summary>
        /// Replaces all reference fields. Single references are first cleared to null and lists
        /// replaced by empty lists, so a list section absent from the text leaves an empty list
        /// rather than null. References resolve by ObjectID through ClassCreator.StaticObjects, or
        /// by Hash through the reader's shared Objects map, and otherwise an inline object is built
        /// and registered. isStatic is passed down to every child.
        /// </summary>
        public override void Deserialize(
            ReadItem sr,
            bool isStatic = false)
        {
            Group = null;
            Biomes = new List<clBiomeType>();
            ProhibitedRealms = new List<CreatureRealm>();
            AreaType = null;
            HexEffects = new List<HexEffectType>();
            EncounterEntity = null;
            DestroyedLocation = null;
            SpawnProtection = null;
            CreatureFamily = null;
            SpawningSeasons = new List<Season>();
            SpawnRules = null;

            // A null item still leaves the reference fields reset by the lines above; plain fields
            // keep their values.
            if (sr == null)
                return;

            int hash = 0;
            
            long static_id;

            ReadItem ht = null;

            //Проверка наличия StaticObjectID
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                // With isStatic, the StaticObjectID key gives this object its static identity and
                // registers it in ClassCreator.AllStaticObjects unless that ID is already taken,
                // in which case the earlier object stays registered.
                DwellingType_ObjectID = sr.ReadInt64("StaticObjectID");
                if (DwellingType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(DwellingType_ObjectID))
                    ClassCreator.AllStaticObjects[DwellingType_ObjectID] = this;
            }

            // ObjectID takes precedence over Hash. An ID that is 0 or not in StaticObjects leaves
            // Group null.
            if (sr.Exists("Group.ObjectID"))
            {
                static_id = sr.ReadInt64("Group.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    Group = (clLocationGroup)ClassCreator.StaticObjects[static_id];
                }
            }
            else if (sr.Exists("Group") || sr.Exists("Group.Hash"))
            {
                // Hash values are the signed GetHashCode ints that Serialize wrote.
                hash = sr.ReadInt32("Group.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    Group = (clLocationGroup)sr.StringReader.Objects[hash];
                }
                else
                {
                    // A new inline Group is registered only after its body is read, and only when
                    // its hash is nonzero.
                    Group = new clLocationGroup();
                    ReadItem obj = sr.ReadObject("Group");
                    Group.Deserialize(obj, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = Group;
                }
            }

            ht = sr.ReadObject("Biomes");
            if (ht != null)
            {
                // Sized with Count nulls. For example, Count 3 with keys only for [0] and [2]
                // leaves Biomes[1] null.
                int count = ht.ReadInt32("Count");
                Biomes = new List<clBiomeType>(new clBiomeType[count]);

                for (int i = 0; i < count; i++)
                {
                    if (ht.Exists("Biomes" + "[" + i + "]" + ".ObjectID"))
                    {
                        static_id = ht.ReadInt64("Biomes" + "[" + i + "]" + ".ObjectID");
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        {
                            Biomes[i] = (clBiomeType)ClassCreator.StaticObjects[static_id];
                        }
                    }
                    else if (ht.Exists("Biomes" + "[" + i + "]" + "") || ht.Exists("Biomes" + "[" + i + "]" + ".Hash"))
                    {
                        // The hash identifies an element already built elsewhere in the same text,
                        // which is then reused.
                        hash = ht.ReadInt32("Biomes" + "[" + i + "]" + ".Hash");
                        if (hash != 0 && ht.StringReader.Exists(hash))
                        {
                            Biomes[i] = (clBiomeType)ht.StringReader.Objects[hash];
                        }
                        else
                        {
                            // A new inline element is built, read from its nested object, then
                            // registered under its hash.
                            Biomes[i] = new clBiomeType();
                            ReadItem obj = ht.ReadObject("Biomes" + "[" + i + "]" + "");
                            Biomes[i].Deserialize(obj, isStatic);
                            if (hash != 0)
                                ht.StringReader.Objects[hash] = Biomes[i];
                        }
                    }
                }
            }

            ht = sr.ReadObject("ProhibitedRealms");
            if (ht != null)
            {
                // ProhibitedRealms, sized from Count in the same way.
                int count = ht.ReadInt32("Count");
                ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[count]);

                for (int i = 0; i < count; i++)
                {
                    if (ht.Exists("ProhibitedRealms" + "[" + i + "]" + ".ObjectID"))
                    {
                        static_id = ht.ReadInt64("ProhibitedRealms" + "[" + i + "]" + ".ObjectID");
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        {
                            ProhibitedRealms[i] = (CreatureRealm)ClassCreator.StaticObjects[static_id];
                        }
                    }
                    else if (ht.Exists("ProhibitedRealms" + "[" + i + "]" + "") || ht.Exists("ProhibitedRealms" + "[" + i + "]" + ".Hash"))
                    {
                        hash = ht.ReadInt32("ProhibitedRealms" + "[" + i + "]" + ".Hash");
                        if (hash != 0 && ht.StringReader.Exists(hash))
                        {
                            ProhibitedRealms[i] = (CreatureRealm)ht.StringReader.Objects[hash];
                        }
                        else
                        {
                            ProhibitedRealms[i] = new CreatureRealm();
                            ReadItem obj = ht.ReadObject("ProhibitedRealms" + "[" + i + "]" + "");
                            ProhibitedRealms[i].Deserialize(obj, isStatic);
                            if (hash != 0)
                                ht.StringReader.Objects[hash] = ProhibitedRealms[i];
                        }
                    }
                }
            }

            // Plain fields are read unconditionally. The value for an absent key is whatever
            // ReadItem returns for it.
            ShowOnMap = sr.ReadBoolean("ShowOnMap");

            // AreaType uses the same ObjectID-then-Hash order.
            if (sr.Exists("AreaType.ObjectID"))
            {
                static_id = sr.ReadInt64("AreaType.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    AreaType = (AreaType)ClassCreator.StaticObjects[static_id];
                }
            }
            else if (sr.Exists("AreaType") || sr.Exists("AreaType.Hash"))
            {
                hash = sr.ReadInt32("AreaType.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    AreaType = (AreaType)sr.StringReader.Objects[hash];
                }
                else
                {
                    AreaType = new AreaType();
                    ReadItem obj = sr.ReadObject("AreaType");
                    AreaType.Deserialize(obj, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = AreaType;
                }
            }

            ht = sr.ReadObject("HexEffects");
            if (ht != null)
            {
                // HexEffects, sized from Count.
                int count = ht.ReadInt32("Count");
                HexEffects = new List<HexEffectType>(new HexEffectType[count]);

                for (int i = 0; i < count; i++)
                {
                    if (ht.Exists("HexEffects" + "[" + i + "]" + ".ObjectID"))
                    {
                        static_id = ht.ReadInt64("HexEffects" + "[" + i + "]" + ".ObjectID");
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        {
                            HexEffects[i] = (HexEffectType)ClassCreator.StaticObjects[static_id];
                        }
                    }
                    else if (ht.Exists("HexEffects" + "[" + i + "]" + "") || ht.Exists("HexEffects" + "[" + i + "]" + ".Hash"))
                    {
                        hash = ht.ReadInt32("HexEffects" + "[" + i + "]" + ".Hash");
                        if (hash != 0 && ht.StringReader.Exists(hash))
                        {
                            HexEffects[i] = (HexEffectType)ht.StringReader.Objects[hash];
                        }
                        else
                        {
                            HexEffects[i] = new HexEffectType();
                            ReadItem obj = ht.ReadObject("HexEffects" + "[" + i + "]" + "");
                            HexEffects[i].Deserialize(obj, isStatic);
                            if (hash != 0)
                                ht.StringReader.Objects[hash] = HexEffects[i];
                        }
                    }
                }
            }

            // EncounterEntity uses the same ObjectID-then-Hash order.
            if (sr.Exists("EncounterEntity.ObjectID"))
            {
                static_id = sr.ReadInt64("EncounterEntity.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[static_id];
                }
            }
            else if (sr.Exists("EncounterEntity") || sr.Exists("EncounterEntity.Hash"))
            {
                hash = sr.ReadInt32("EncounterEntity.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    EncounterEntity = (EncounterEntityType)sr.StringReader.Objects[hash];
                }
                else
                {
                    EncounterEntity = new EncounterEntityType();
                    ReadItem obj = sr.ReadObject("EncounterEntity");
                    EncounterEntity.Deserialize(obj, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = EncounterEntity;
                }
            }

            HasDiscovery = sr.ReadBoolean("HasDiscovery");

            if (sr.Exists("DestroyedLocation.ObjectID"))
            {
                static_id = sr.ReadInt64("DestroyedLocation.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[static_id];
                }
            }
            else if (sr.Exists("DestroyedLocation") || sr.Exists("DestroyedLocation.Hash"))
            {
                hash = sr.ReadInt32("DestroyedLocation.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    DestroyedLocation = (clLocationType)sr.StringReader.Objects[hash];
                }
                else
                {
                    // Inline DestroyedLocation bodies are built as a plain clLocationType.
                    DestroyedLocation = new clLocationType();
                    ReadItem obj = sr.ReadObject("DestroyedLocation");
                    DestroyedLocation.Deserialize(obj, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = DestroyedLocation;
                }
            }

            // Tag number and bool read directly.
            EngageMessage_TagID = sr.ReadInt64("EngageMessage");
            NeedProtection = sr.ReadBoolean("NeedProtection");

            if (sr.Exists("SpawnProtection.ObjectID"))
            {
                static_id = sr.ReadInt64("SpawnProtection.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[static_id];
                }
            }
            else if (sr.Exists("SpawnProtection") || sr.Exists("SpawnProtection.Hash"))
            {
                hash = sr.ReadInt32("SpawnProtection.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    SpawnProtection = (SpawnRuleList)sr.StringReader.Objects[hash];
                }
                else
                {
                    SpawnProtection = new SpawnRuleList();
                    ReadItem obj = sr.ReadObject("SpawnProtection");
                    SpawnProtection.Deserialize(obj, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = SpawnProtection;
                }
            }

            // ID, Name and Description tags read as longs.
            ID = sr.ReadInt64("ID");
            Name_TagID = sr.ReadInt64("Name");
            Description_TagID = sr.ReadInt64("Description");

            SpawnRate = sr.ReadInt32("SpawnRate");

            // CreatureFamily uses the same ObjectID-then-Hash order.
            if (sr.Exists("CreatureFamily.ObjectID"))
            {
                static_id = sr.ReadInt64("CreatureFamily.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    CreatureFamily = (CreatureFamily)ClassCreator.StaticObjects[static_id];
                }
            }
            else if (sr.Exists("CreatureFamily") || sr.Exists("CreatureFamily.Hash"))
            {
                hash = sr.ReadInt32("CreatureFamily.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    CreatureFamily = (CreatureFamily)sr.StringReader.Objects[hash];
                }
                else
                {
                    CreatureFamily = new CreatureFamily();
                    ReadItem obj = sr.ReadObject("CreatureFamily");
                    CreatureFamily.Deserialize(obj, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = CreatureFamily;
                }
            }

            ht = sr.ReadObject("SpawningSeasons");
            if (ht != null)
            {
                // SpawningSeasons, sized from Count.
                int count = ht.ReadInt32("Count");
                SpawningSeasons = new List<Season>(new Season[count]);

                for (int i = 0; i < count; i++)
                {
                    if (ht.Exists("SpawningSeasons" + "[" + i + "]" + ".ObjectID"))
                    {
                        static_id = ht.ReadInt64("SpawningSeasons" + "[" + i + "]" + ".ObjectID");
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                        {
                            SpawningSeasons[i] = (Season)ClassCreator.StaticObjects[static_id];
                        }
                    }
                    else if (ht.Exists("SpawningSeasons" + "[" + i + "]" + "") || ht.Exists("SpawningSeasons" + "[" + i + "]" + ".Hash"))
                    {
                        hash = ht.ReadInt32("SpawningSeasons" + "[" + i + "]" + ".Hash");
                        if (hash != 0 && ht.StringReader.Exists(hash))
                        {
                            SpawningSeasons[i] = (Season)ht.StringReader.Objects[hash];
                        }
                        else
                        {
                            SpawningSeasons[i] = new Season();
                            ReadItem obj = ht.ReadObject("SpawningSeasons" + "[" + i + "]" + "");
                            SpawningSeasons[i].Deserialize(obj, isStatic);
                            if (hash != 0)
                                ht.StringReader.Objects[hash] = SpawningSeasons[i];
                        }
                    }
                }
            }

            StartSpawn = sr.ReadInt32("StartSpawn");

            // SpawnRules uses the same ObjectID-then-Hash order and is the last field.
            if (sr.Exists("SpawnRules.ObjectID"))
            {
                static_id = sr.ReadInt64("SpawnRules.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    SpawnRules = (ComplexSpawnRuleList)ClassCreator.StaticObjects[static_id];
                }
            }
            else if (sr.Exists("SpawnRules") || sr.Exists("SpawnRules.Hash"))
            {
                hash = sr.ReadInt32("SpawnRules.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    SpawnRules = (ComplexSpawnRuleList)sr.StringReader.Objects[hash];
                }
                else
                {
                    SpawnRules = new ComplexSpawnRuleList();
                    ReadItem obj = sr.ReadObject("SpawnRules");
                    SpawnRules.Deserialize(obj, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = SpawnRules;
                }
            }
        }

        /// <summary>
        /// Signature of the entries in ReadField: the reader positioned at a field's value, and the
        /// object that receives the value.
        /// </summary>
        private delegate void DReadDwellingTypeField(GBufferReader br, DwellingType obj);
    }
}
