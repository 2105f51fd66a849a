/*
 * Defines a subclass of clLocationType that adds a MoralChoices list, and moves instances between
 * memory and several outside forms. The forms come in pairs that must stay in step: a fixed-order
 * binary writer and reader; a version-tolerant binary form where each field carries two keys and
 * an end offset; a pack and unpack into dictionaries; a Save and Load stream of typed items; a
 * string Serialize and Deserialize; and LoadMod and InitMod, which patch an object that already
 * exists. Every pair handles referenced objects the same way. Objects registered in ClassCreator's
 * static tables travel as ids. Any other object is written in full once and then referred to by a
 * hash or a number, so shared and cyclic references come back as one instance. CalcMaxSize walks
 * the same fields as Save to size a progress counter before Save runs.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// Every factory path in this class builds its instance with the parameterless constructor and
    /// then fills the fields, so per-instance setup belongs there. The copy constructor is the
    /// exception and skips that setup. Static-object identity comes from MoralStoryType_ObjectID
    /// through Static_ObjectID.
    /// </summary>
    public class MoralStoryType: clLocationType, IPackable, IClonable
    {

        public override string EditorObjectName { get; set; }



        /// <summary>
        /// Maps a field key to the routine that reads that field's payload in the version-tolerant
        /// format. Each field is registered twice. One key is built from the field's name and type
        /// text, the other from a pair of numbers, so DeserializeFieldVersionSafe can match either
        /// one. The static constructor fills the table once, and all instances share it read-only
        /// afterwards.
        /// </summary>
        private static Dictionary<string, DReadMoralStoryTypeField> ReadField;
        /// <summary>
        /// Each reader is called with the stream just past the field header (two keys and the end
        /// offset). It must consume exactly that field's payload, because the caller uses the
        /// stored offset only to skip fields it cannot match.
        /// </summary>
        delegate void DReadMoralStoryTypeField(GBufferReader br, MoralStoryType obj);

        /// <summary>
        /// Optional hook raised by the parameterless constructor for each new instance, including
        /// those built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and the static
        /// Deserialize. It runs before any field has been read, so handlers see default values. The
        /// copy constructor does not raise it.
        /// </summary>
        public static Action<MoralStoryType> OnObjectCreated;
        #region MetaData
        #region Variables

        /// <summary>
        /// Index of this object's dictionary in the pack list from the last Pack run that visited
        /// it. Together with Pack_ID, it lets a second visit in the same run return a
        /// back-reference instead of packing the object again.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Stamp of the last Pack run that packed this object. Pack compares it with its packID
        /// argument to detect repeat visits; a new run uses a new stamp, so old values do not
        /// match.
        /// </summary>
        public long Pack_ID;

        /// <summary>
        /// Nonzero only when this instance is treated as a static object. Deserialize sets it from
        /// StaticObjectID when isStatic is true. Every writer tests it through Static_ObjectID to
        /// decide between writing an id and writing the body.
        /// </summary>
        public long MoralStoryType_ObjectID;

        #endregion
        #endregion
        #region Properties
        /// <summary>
        /// The base-class identity that the binary writers and Pack check. Here it simply returns
        /// MoralStoryType_ObjectID, so 0 means the object is written in full.
        /// </summary>
        public override long Static_ObjectID
        {
            get
            {
                return MoralStoryType_ObjectID;
            }
        }

        #endregion
        #region StaticConstructor
        /// <summary>
        /// Runs once before first use and builds ReadField. Each lambda reads one field in the
        /// exact encoding SerializeBinVersionSafe writes for it. Adding or changing a field
        /// therefore means a writer block there and an entry here under the same two keys, or old
        /// data will fall through to the skip path.
        /// </summary>
        static MoralStoryType()
        {
            ReadField = new Dictionary<string, DReadMoralStoryTypeField>();
            // The single-reference encoding, shared by every object field. An int marker comes
            // first. A marker of -1 means null. A marker of -2 means a static object, and an Int64
            // id follows. Any other value is a hash id. A hash already seen in this stream
            // resolves to the object read earlier. Otherwise a class name string follows,
            // ClassCreator builds that type, and the object's own fields follow in
            // version-tolerant form.
            ReadField[Utils.GetHash("Group", "clLocationGroup")] = ReadField[Utils.GetHash(4596267904345348329, 1137503032851338127)] = (br, obj) =>
            {
                int hashName;




                hashName = br.ReadInt32();
                if (hashName == -1)
                {
                    obj.Group = null;
                    return;
                }
                if (hashName == -2)    //staticObject
                {
                    Int64 id = br.ReadInt64();
                    // An id of 0, or an id missing from ClassCreator.StaticObjects, gives null
                    // rather than an error. A static reference whose target is not loaded yet
                    // therefore drops to null.
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Group = (clLocationGroup)ClassCreator.StaticObjects[id];
                    else
                        obj.Group = null;
                    return;
                }
                if (br.ContainReadObject(hashName))
                    obj.Group = (clLocationGroup)br.GetReadObject(hashName);
                else
                {
                    // The as-cast gives null when the named class does not produce a
                    // clLocationGroup. In that case nothing more is read for this field.
                    obj.Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                    if (obj.Group != null)
                    {
                        // The new object is stored under its hash before its own fields are read.
                        // A reference back to it from inside its body, as in a cycle, then
                        // resolves to this same instance instead of building a second one.
                        br.AddToReadObject(hashName, obj.Group);
                        obj.Group.DeserializeBinVersionSafe(br);
                    }
                }

            };
            // The list encoding: an int count, where -1 means a null list, followed by count
            // entries. Each entry uses the single-reference marker scheme. Null markers and
            // unresolved static ids become null slots, so the list length always equals count.
            // Example: count 2 with markers -1 and then -2 with id 7 gives [null,
            // StaticObjects[7]] when 7 is registered, and [null, null] when it is not.
            ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")] = ReadField[Utils.GetHash(1189659238514453499, 7963073074583192681)] = (br, obj) =>
            {
                int hashName;
                int count;

                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Biomes = null;
                    return;
                }
                obj.Biomes = new List<clBiomeType>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                    {
                        obj.Biomes.Add(null);
                        continue;
                    }
                    if (hashName == -2)    //staticObject
                    {
                        // A static element is looked up the same way as a single reference; a
                        // missing id adds a null slot instead of shortening the list.
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[id]);
                        else
                            obj.Biomes.Add(null);
                        continue;
                    }
                    if (br.ContainReadObject(hashName))
                        obj.Biomes.Add((clBiomeType)br.GetReadObject(hashName));
                    else
                    {
                        // Unlike the single-reference readers, the element is added even when
                        // creation gives null. This keeps list positions aligned with the writer's
                        // indices.
                        clBiomeType tmpObj = ClassCreator.Create(br.ReadString()) as clBiomeType;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Biomes.Add(tmpObj);
                    }
                }

            };
            // Same list scheme as Biomes, with CreatureRealm elements and casts.
            ReadField[Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>")] = ReadField[Utils.GetHash(6761721383203499826, 562188601866175443)] = (br, obj) =>
            {
                int hashName;
                int count;

                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.ProhibitedRealms = null;
                    return;
                }
                obj.ProhibitedRealms = new List<CreatureRealm>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                    {
                        obj.ProhibitedRealms.Add(null);
                        continue;
                    }
                    if (hashName == -2)    //staticObject
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[id]);
                        else
                            obj.ProhibitedRealms.Add(null);
                        continue;
                    }
                    if (br.ContainReadObject(hashName))
                        obj.ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(hashName));
                    else
                    {
                        CreatureRealm tmpObj = ClassCreator.Create(br.ReadString()) as CreatureRealm;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        obj.ProhibitedRealms.Add(tmpObj);
                    }
                }

            };
            // Scalar fields have no marker. The payload is just the value the matching bw.Write
            // call wrote, read back with the same width.
            ReadField[Utils.GetHash("ShowOnMap", "bool")] = ReadField[Utils.GetHash(505257067166939451, 3)] = (br, obj) =>
            {


                obj.ShowOnMap = br.ReadBool();

            };
            // Same single-reference scheme as Group, cast to AreaType.
            ReadField[Utils.GetHash("AreaType", "AreaType")] = ReadField[Utils.GetHash(261202296896404424, 4280562144301088211)] = (br, obj) =>
            {
                int hashName;




                hashName = br.ReadInt32();
                if (hashName == -1)
                {
                    obj.AreaType = null;
                    return;
                }
                if (hashName == -2)    //staticObject
                {
                    Int64 id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.AreaType = (AreaType)ClassCreator.StaticObjects[id];
                    else
                        obj.AreaType = null;
                    return;
                }
                if (br.ContainReadObject(hashName))
                    obj.AreaType = (AreaType)br.GetReadObject(hashName);
                else
                {
                    obj.AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
                    if (obj.AreaType != null)
                    {
                        br.AddToReadObject(hashName, obj.AreaType);
                        obj.AreaType.DeserializeBinVersionSafe(br);
                    }
                }

            };
            // Same list scheme as Biomes, with HexEffectType elements.
            ReadField[Utils.GetHash("HexEffects", "List<HexEffectType>")] = ReadField[Utils.GetHash(5125244333544513449, 6854622353033336959)] = (br, obj) =>
            {
                int hashName;
                int count;

                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.HexEffects = null;
                    return;
                }
                obj.HexEffects = new List<HexEffectType>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                    {
                        obj.HexEffects.Add(null);
                        continue;
                    }
                    if (hashName == -2)    //staticObject
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[id]);
                        else
                            obj.HexEffects.Add(null);
                        continue;
                    }
                    if (br.ContainReadObject(hashName))
                        obj.HexEffects.Add((HexEffectType)br.GetReadObject(hashName));
                    else
                    {
                        HexEffectType tmpObj = ClassCreator.Create(br.ReadString()) as HexEffectType;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        obj.HexEffects.Add(tmpObj);
                    }
                }

            };
            // Same single-reference scheme as Group, cast to EncounterEntityType.
            ReadField[Utils.GetHash("EncounterEntity", "EncounterEntityType")] = ReadField[Utils.GetHash(8057717255217337004, 8034649252531944855)] = (br, obj) =>
            {
                int hashName;




                hashName = br.ReadInt32();
                if (hashName == -1)
                {
                    obj.EncounterEntity = null;
                    return;
                }
                if (hashName == -2)    //staticObject
                {
                    Int64 id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[id];
                    else
                        obj.EncounterEntity = null;
                    return;
                }
                if (br.ContainReadObject(hashName))
                    obj.EncounterEntity = (EncounterEntityType)br.GetReadObject(hashName);
                else
                {
                    obj.EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                    if (obj.EncounterEntity != null)
                    {
                        br.AddToReadObject(hashName, obj.EncounterEntity);
                        obj.EncounterEntity.DeserializeBinVersionSafe(br);
                    }
                }

            };
            // Plain bool payload, like ShowOnMap.
            ReadField[Utils.GetHash("HasDiscovery", "bool")] = ReadField[Utils.GetHash(4505967087449123841, 3)] = (br, obj) =>
            {


                obj.HasDiscovery = br.ReadBool();

            };
            // Same scheme as Group. The target is typed clLocationType, the base of this class, so
            // it can be any location type that ClassCreator builds from the stored name, including
            // another MoralStoryType.
            ReadField[Utils.GetHash("DestroyedLocation", "clLocationType")] = ReadField[Utils.GetHash(6211236369298308311, 7602695188719878047)] = (br, obj) =>
            {
                int hashName;




                hashName = br.ReadInt32();
                if (hashName == -1)
                {
                    obj.DestroyedLocation = null;
                    return;
                }
                if (hashName == -2)    //staticObject
                {
                    Int64 id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[id];
                    else
                        obj.DestroyedLocation = null;
                    return;
                }
                if (br.ContainReadObject(hashName))
                    obj.DestroyedLocation = (clLocationType)br.GetReadObject(hashName);
                else
                {
                    obj.DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (obj.DestroyedLocation != null)
                    {
                        br.AddToReadObject(hashName, obj.DestroyedLocation);
                        obj.DestroyedLocation.DeserializeBinVersionSafe(br);
                    }
                }

            };
            // The field is keyed as EngageMessage of type long, but its payload is the Int64
            // EngageMessage_TagID. Name and Description below follow the same pattern with their
            // tag ids.
            ReadField[Utils.GetHash("EngageMessage", "long")] = ReadField[Utils.GetHash(5164537915694775163, 8)] = (br, obj) =>
            {


                obj.EngageMessage_TagID = br.ReadInt64();

            };
            // Plain bool payload.
            ReadField[Utils.GetHash("NeedProtection", "bool")] = ReadField[Utils.GetHash(1106887140383878512, 3)] = (br, obj) =>
            {


                obj.NeedProtection = br.ReadBool();

            };
            // Same single-reference scheme as Group, cast to SpawnRuleList.
            ReadField[Utils.GetHash("SpawnProtection", "SpawnRuleList")] = ReadField[Utils.GetHash(5176462103158197986, 9137778078897018874)] = (br, obj) =>
            {
                int hashName;




                hashName = br.ReadInt32();
                if (hashName == -1)
                {
                    obj.SpawnProtection = null;
                    return;
                }
                if (hashName == -2)    //staticObject
                {
                    Int64 id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[id];
                    else
                        obj.SpawnProtection = null;
                    return;
                }
                if (br.ContainReadObject(hashName))
                    obj.SpawnProtection = (SpawnRuleList)br.GetReadObject(hashName);
                else
                {
                    obj.SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
                    if (obj.SpawnProtection != null)
                    {
                        br.AddToReadObject(hashName, obj.SpawnProtection);
                        obj.SpawnProtection.DeserializeBinVersionSafe(br);
                    }
                }

            };
            // The stored ID is taken as it is. Only the copy constructor issues a new one.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) =>
            {


                obj.ID = br.ReadInt64();

            };
            // The Name key carries Name_TagID as a raw Int64.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) =>
            {


                obj.Name_TagID = br.ReadInt64();

            };
            // The Description key carries Description_TagID as a raw Int64.
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) =>
            {


                obj.Description_TagID = br.ReadInt64();

            };
            // The last field the writer emits, using the same list scheme. It replaces the list
            // created by the field initializer, or sets it to null when the count is -1.
            ReadField[Utils.GetHash("MoralChoices", "List<MoralChoice>")] = ReadField[Utils.GetHash(2754764865586474694, 3907685006490868126)] = (br, obj) =>
            {
                int hashName;
                int count;

                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.MoralChoices = null;
                    return;
                }
                obj.MoralChoices = new List<MoralChoice>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                    {
                        obj.MoralChoices.Add(null);
                        continue;
                    }
                    if (hashName == -2)    //staticObject
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.MoralChoices.Add((MoralChoice)ClassCreator.StaticObjects[id]);
                        else
                            obj.MoralChoices.Add(null);
                        continue;
                    }
                    if (br.ContainReadObject(hashName))
                        obj.MoralChoices.Add((MoralChoice)br.GetReadObject(hashName));
                    else
                    {
                        MoralChoice tmpObj = ClassCreator.Create(br.ReadString()) as MoralChoice;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        obj.MoralChoices.Add(tmpObj);
                    }
                }

            };
        }
        #endregion
        /// <summary>
        /// Starts as an empty list, so a new instance never has a null MoralChoices. Readers can
        /// later replace it with null (count -1 in the binary forms) or with a new list. Clear
        /// empties it in place.
        /// </summary>
        public List<MoralChoice> MoralChoices = new List<MoralChoice>();

        /// <summary>
        /// Field initializers have already run when OnObjectCreated fires, so a handler sees
        /// MoralChoices as an empty list and everything else at its default.
        /// </summary>
        public MoralStoryType()
        {

            if (OnObjectCreated != null)
                OnObjectCreated(this);

        }


        /// <summary>
        /// Passes false to the base whatever goInDeep says, so deep listing is never requested from
        /// here and this class adds no entries of its own.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        /// <summary>
        /// Forwards goInDeep unchanged and adds nothing beyond what the base lists.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }


        ~MoralStoryType()
        {
        }


        /// <summary>
        /// Shallow copy from another instance. Every reference, lists included, is assigned
        /// directly, so both objects then share the same list objects: adding to one or calling
        /// Clear on either shows in the other. ID is copied as it is, while the copy constructor
        /// issues a fresh one. A null argument leaves this object unchanged.
        /// </summary>
        public void CopyFrom(MoralStoryType obj)
        {
            if (obj == null)
                return;

            // Assigned directly whether or not the source's Group is a static object.
            Group = obj.Group;

            Biomes = obj.Biomes;
            ProhibitedRealms = obj.ProhibitedRealms;
            ShowOnMap = obj.ShowOnMap;

            Image = obj.Image;

            MapImage = obj.MapImage;


            AreaType = obj.AreaType;
            HexEffects = obj.HexEffects;
            EncounterEntity = obj.EncounterEntity;
            HasDiscovery = obj.HasDiscovery;
            DestroyedLocation = obj.DestroyedLocation;
            NeedProtection = obj.NeedProtection;
            SpawnProtection = obj.SpawnProtection;
            ID = obj.ID;
            MoralChoices = obj.MoralChoices;
        }

        /// <summary>
        /// Copy constructor behind Clone, CloneObject and CloneParent. References are shared. Each
        /// list, however, is rebuilt as a new list, so later adds and removes on the copy do not
        /// touch the source; a null source list stays null. MoralChoices is the only field whose
        /// elements are deep-copied. A null source leaves the defaults, with MoralChoices an empty
        /// list. This constructor does not chain to the parameterless one, so OnObjectCreated is
        /// not raised.
        /// </summary>
        public MoralStoryType(MoralStoryType obj)
        {
            if (obj == null)
                return;

            if (obj.Group != null)
            {
                // Both branches assign the same reference, so Group ends up shared with the source
                // whether or not it is registered as static. The same is true for each single
                // reference and each list element below, except in MoralChoices.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Group.Static_ObjectID))
                    Group = obj.Group;
                else
                    Group = obj.Group;
            }
            else
                Group = null;
            if (obj.Biomes != null)
            {
                // A fresh list holding the same element references, with nulls kept in their
                // original positions.
                Biomes = new List<clBiomeType>();
                for (int i = 0; i < obj.Biomes.Count; i++)
                {
                    if (obj.Biomes[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID))
                            Biomes.Add(obj.Biomes[i]);
                        else
                            Biomes.Add(obj.Biomes[i]);
                    }
                    else
                        Biomes.Add(null);

                }
            }
            else
                Biomes = null;
            if (obj.ProhibitedRealms != null)
            {
                ProhibitedRealms = new List<CreatureRealm>();
                for (int i = 0; i < obj.ProhibitedRealms.Count; i++)
                {
                    if (obj.ProhibitedRealms[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.ProhibitedRealms[i].Static_ObjectID))
                            ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
                        else
                            ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
                    }
                    else
                        ProhibitedRealms.Add(null);

                }
            }
            else
                ProhibitedRealms = null;
            // Value members such as ShowOnMap, HasDiscovery, NeedProtection and the tag ids are
            // copied directly.
            ShowOnMap = obj.ShowOnMap;
            if (obj.AreaType != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.AreaType.Static_ObjectID))
                    AreaType = obj.AreaType;
                else
                    AreaType = obj.AreaType;
            }
            else
                AreaType = null;
            if (obj.HexEffects != null)
            {
                HexEffects = new List<HexEffectType>();
                for (int i = 0; i < obj.HexEffects.Count; i++)
                {
                    if (obj.HexEffects[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.HexEffects[i].Static_ObjectID))
                            HexEffects.Add(obj.HexEffects[i]);
                        else
                            HexEffects.Add(obj.HexEffects[i]);
                    }
                    else
                        HexEffects.Add(null);

                }
            }
            else
                HexEffects = null;
            if (obj.EncounterEntity != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.EncounterEntity.Static_ObjectID))
                    EncounterEntity = obj.EncounterEntity;
                else
                    EncounterEntity = obj.EncounterEntity;
            }
            else
                EncounterEntity = null;
            HasDiscovery = obj.HasDiscovery;
            if (obj.DestroyedLocation != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.DestroyedLocation.Static_ObjectID))
                    DestroyedLocation = obj.DestroyedLocation;
                else
                    DestroyedLocation = obj.DestroyedLocation;
            }
            else
                DestroyedLocation = null;
            EngageMessage_TagID = obj.EngageMessage_TagID;
            NeedProtection = obj.NeedProtection;
            if (obj.SpawnProtection != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.SpawnProtection.Static_ObjectID))
                    SpawnProtection = obj.SpawnProtection;
                else
                    SpawnProtection = obj.SpawnProtection;
            }
            else
                SpawnProtection = null;
            // The copy gets a new identifier from Uin.NewUIN instead of the source's ID, so a
            // clone never carries its source's ID.
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            // Here the static check changes the result. Registered static choices are shared,
            // while any other choice is duplicated through MoralChoice's copy constructor, so
            // editing a clone's own choices does not change the source's. Example: a source list
            // [static A, local B, null] becomes [A, a copy of B, null].
            if (obj.MoralChoices != null)
            {
                MoralChoices = new List<MoralChoice>();
                for (int i = 0; i < obj.MoralChoices.Count; i++)
                {
                    if (obj.MoralChoices[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.MoralChoices[i].Static_ObjectID))
                            MoralChoices.Add(obj.MoralChoices[i]);
                        else
                            MoralChoices.Add(new MoralChoice(obj.MoralChoices[i]));
                    }
                    else
                        MoralChoices.Add(null);

                }
            }
            else
                MoralChoices = null;
        }



        /// <summary>
        /// Empties the MoralChoices list in place, then lets the base clear its own state. If
        /// another instance shares this list through CopyFrom, that instance's MoralChoices empties
        /// too. A null MoralChoices is skipped.
        /// </summary>
        public override void Clear()
        {

            if (MoralChoices != null)
                MoralChoices.Clear();

            base.Clear();
        }


        #region ICloneable
        /// <summary>
        /// All three cloning entry points build a new instance with the copy constructor. They
        /// differ only in their declared return type.
        /// </summary>
        public MoralStoryType Clone()
        {
            return new MoralStoryType(this);
        }
        #endregion


        #region IClonable
        /// <summary>
        /// Untyped clone for callers that work through the IClonable interface.
        /// </summary>
        public object CloneObject()
        {
            return new MoralStoryType(this);
        }

        /// <summary>
        /// Clone typed as the base location type, for callers that work with clLocationType.
        /// </summary>
        public clLocationType CloneParent()
        {
            return new MoralStoryType(this);
        }
        #endregion



        #region ISerializeBin
        /// <summary>
        /// Starts a pack run on a fresh list. The current tick count is the run stamp, so Pack_ID
        /// values left over from earlier runs do not match. When the root is not a registered
        /// static object, it is the first dictionary added, and UnPackObject starts reading from
        /// index 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(list, packID);
            return list;
        }
        /// <summary>
        /// Returns a reference string made of the class name, '#', and a number. On the first visit
        /// in a run it also adds a dictionary for this object to packList. A registered static
        /// object gives its static id and adds nothing. An object already packed in this run gives
        /// its Pack_Num. Otherwise the number is the new dictionary's index. Example: if AddItem
        /// returns 3, the result is "MoralStoryType#3".
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            // GetType().Name is used, so a subclass instance is tagged with its own class name.
            string className = GetType().Name;
            // Registered static objects are never expanded. Only the id travels, and UnPack looks
            // it up again in ClassCreator.StaticObjects.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return className + "#" + Static_ObjectID;
            // Checked before anything is added, so shared references produce one dictionary.
            // Pack_ID and Pack_Num are set just below, before any child is packed, so a cycle back
            // to this object also stops here.
            if (Pack_ID == packID)
                return className + "#" + Pack_Num;

            Dictionary<string, object> obj = new Dictionary<string, object>();
            // The dictionary is added before its contents are filled. Children packed later get
            // higher indices, and this object's index is known before recursion starts.
            int objNum = Global.AddItem(packList, obj);
            Pack_ID = packID;
            Pack_Num = objNum;
            obj["Pack_Num"] = objNum;

            // References are packed recursively, and their reference string is stored. A null
            // reference leaves the key out, and UnPack then keeps the value the new instance
            // already has.
            if (Group != null)
            {
                obj["Group"] = Group.Pack(packList, packID);
            }
            if (Biomes != null)
            {
                List<object> objField = new List<object>();
                // Each element's own Pack is called directly, so elements are expected to be
                // non-null here, while the binary writers encode nulls as -1. Element order is
                // kept.
                foreach (var item in Biomes)
                {
                    objField.Add(item.Pack(packList, packID));
                }
                obj["Biomes"] = objField;
            }
            if (ProhibitedRealms != null)
            {
                List<object> objField = new List<object>();
                foreach (var item in ProhibitedRealms)
                {
                    objField.Add(item.Pack(packList, packID));
                }
                obj["ProhibitedRealms"] = objField;
            }
            {
                // ShowOnMap and HasDiscovery are always stored. NeedProtection below is stored
                // only when true. UnPack reads a missing key as the new instance's default.
                obj["ShowOnMap"] = ShowOnMap;
            }
            if (AreaType != null)
            {
                obj["AreaType"] = AreaType.Pack(packList, packID);
            }
            if (HexEffects != null)
            {
                List<object> objField = new List<object>();
                foreach (var item in HexEffects)
                {
                    objField.Add(item.Pack(packList, packID));
                }
                obj["HexEffects"] = objField;
            }
            if (EncounterEntity != null)
            {
                obj["EncounterEntity"] = EncounterEntity.Pack(packList, packID);
            }
            {
                obj["HasDiscovery"] = HasDiscovery;
            }
            if (DestroyedLocation != null)
            {
                obj["DestroyedLocation"] = DestroyedLocation.Pack(packList, packID);
            }
            // The test is on the EngageMessage member, but the value stored is EngageMessage_TagID
            // as a decimal string, which UnPack turns back with Convert.ToInt64. Name and
            // Description below follow the same rule.
            if (EngageMessage != null)
            {
                obj["EngageMessage"] = EngageMessage_TagID.ToString();
            }
            if (NeedProtection)
            {
                obj["NeedProtection"] = NeedProtection;
            }
            if (SpawnProtection != null)
            {
                obj["SpawnProtection"] = SpawnProtection.Pack(packList, packID);
            }
            {
                // ID is always stored, as a decimal string.
                obj["ID"] = ID.ToString();
            }
            if (Name != null)
            {
                obj["Name"] = Name_TagID.ToString();
            }
            if (Description != null)
            {
                obj["Description"] = Description_TagID.ToString();
            }
            // MoralChoices is packed like the other lists. The field initializer makes it non-null
            // unless a reader has set it to null.
            if (MoralChoices != null)
            {
                List<object> objField = new List<object>();
                foreach (var item in MoralChoices)
                {
                    objField.Add(item.Pack(packList, packID));
                }
                obj["MoralChoices"] = objField;
            }

            return className + "#" + objNum;
        }

        /// <summary>
        /// Returns null for a null list, an empty list or a null first entry. Otherwise it rebuilds
        /// the graph from index 0, with one fresh table of rebuilt entries that every nested UnPack
        /// call shares. References to the same index therefore give one object.
        /// </summary>
        public static MoralStoryType UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null)
                if (packList.Count > 0)
                    if (packList[0] != null)
                    {
                        Dictionary<int, object> readList = new Dictionary<int, object>();
                        return (MoralStoryType)UnPack(packList, 0, readList);
                    }
            return null;
        }

        /// <summary>
        /// id is either a pack-list index or a static object id. Any value with bits set above the
        /// low 32 is treated as a static id and looked up in ClassCreator.StaticObjects, giving
        /// null if it is absent. Otherwise its low 32 bits are the index. Example: id 4 gives 4
        /// &gt;&gt; 32 == 0, so entry 4 is read; an id of 2^32 + 4 is a static id.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else
                    return null;
            }
            // Safe to narrow here because the check above has shown the upper 32 bits are zero.
            int objnum = (int)id;
            object obj;
            // An entry already rebuilt is returned as it is. This keeps shared and cyclic
            // references pointing at one instance.
            if (objList.TryGetValue(objnum, out obj))
                return obj;

            // An index past the end of the list gives null rather than throwing.
            if (objnum >= packList.Count)
                return null;
            Dictionary<string, object> packObject = packList[objnum];

            MoralStoryType item = new MoralStoryType();
            // Registered before any field is read, so a child that refers back to this index gets
            // this instance.
            objList[objnum] = item;

            // Pack_Num is restored but Pack_ID is not, so a later Pack run still treats this
            // object as not yet visited.
            if (packObject.TryGetValue("Pack_Num", out obj))
                item.Pack_Num = Convert.ToInt32(obj);
            // Child references go to ClassCreator.UnPack with the same packList and objList, so
            // the whole graph shares one table of rebuilt entries.
            if (packObject.TryGetValue("Group", out obj))
                item.Group = (clLocationGroup)ClassCreator.UnPack(obj, packList, objList);
            if (packObject.TryGetValue("Biomes", out obj))
            {
                // A list that is present is rebuilt in its stored order, sized to the stored
                // count. An absent key leaves the list as the new instance has it.
                List<object> objField = (List<object>)obj;
                item.Biomes = new List<clBiomeType>(objField.Count);
                foreach (var fieldObject in objField)
                {
                    item.Biomes.Add((clBiomeType)ClassCreator.UnPack(fieldObject, packList, objList));
                }
            }
            if (packObject.TryGetValue("ProhibitedRealms", out obj))
            {
                List<object> objField = (List<object>)obj;
                item.ProhibitedRealms = new List<CreatureRealm>(objField.Count);
                foreach (var fieldObject in objField)
                {
                    item.ProhibitedRealms.Add((CreatureRealm)ClassCreator.UnPack(fieldObject, packList, objList));
                }
            }
            // Convert.ToBoolean accepts the stored bool directly. An absent key leaves false.
            if (packObject.TryGetValue("ShowOnMap", out obj))
                item.ShowOnMap = Convert.ToBoolean(obj);
            if (packObject.TryGetValue("AreaType", out obj))
                item.AreaType = (AreaType)ClassCreator.UnPack(obj, packList, objList);
            if (packObject.TryGetValue("HexEffects", out obj))
            {
                List<object> objField = (List<object>)obj;
                item.HexEffects = new List<HexEffectType>(objField.Count);
                foreach (var fieldObject in objField)
                {
                    item.HexEffects.Add((HexEffectType)ClassCreator.UnPack(fieldObject, packList, objList));
                }
            }
            if (packObject.TryGetValue("EncounterEntity", out obj))
                item.EncounterEntity = (EncounterEntityType)ClassCreator.UnPack(obj, packList, objList);
            if (packObject.TryGetValue("HasDiscovery", out obj))
                item.HasDiscovery = Convert.ToBoolean(obj);
            if (packObject.TryGetValue("DestroyedLocation", out obj))
                item.DestroyedLocation = (clLocationType)ClassCreator.UnPack(obj, packList, objList);
            // The tag id comes back from its decimal string form.
            if (packObject.TryGetValue("EngageMessage", out obj))
            {
                item.EngageMessage_TagID = Convert.ToInt64(obj);
            }
            if (packObject.TryGetValue("NeedProtection", out obj))
                item.NeedProtection = Convert.ToBoolean(obj);
            if (packObject.TryGetValue("SpawnProtection", out obj))
                item.SpawnProtection = (SpawnRuleList)ClassCreator.UnPack(obj, packList, objList);
            // ID is restored from the packed string, so an unpacked object keeps the packed
            // object's ID.
            if (packObject.TryGetValue("ID", out obj))
                item.ID = Convert.ToInt64(obj);
            if (packObject.TryGetValue("Name", out obj))
            {
                item.Name_TagID = Convert.ToInt64(obj);
            }
            if (packObject.TryGetValue("Description", out obj))
            {
                item.Description_TagID = Convert.ToInt64(obj);
            }
            if (packObject.TryGetValue("MoralChoices", out obj))
            {
                List<object> objField = (List<object>)obj;
                item.MoralChoices = new List<MoralChoice>(objField.Count);
                foreach (var fieldObject in objField)
                {
                    item.MoralChoices.Add((MoralChoice)ClassCreator.UnPack(fieldObject, packList, objList));
                }
            }

            // Fields with no key in the dictionary keep the values the constructor gave them.
            return item;
        }
        #endregion

        #region ISerializeBin
        /// <summary>
        /// Writes the uncompressed fixed-order bytes from SerializeBinZip. DeserializeFromBinFile
        /// reads them back without decompressing.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinZip());
        }
        /// <summary>
        /// Writes the compressed bytes from SerializeBin. DeserializeFromBinFileZip decompresses
        /// them before reading.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Returns the fixed-order encoding after passing it through Utils.CompressData.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Returns the fixed-order encoding without compression.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Fixed-order binary form. The class name string comes first, then every field in one set
        /// order with no keys or offsets. DeserializeBin must read them in exactly this order, so
        /// adding, removing or reordering a field changes both. References and lists use the -1, -2
        /// plus id, or hash marker scheme described at the ReadField table.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Readers skip this name for the root object. For nested objects, the parent's reader
            // passes it to ClassCreator.Create.
            bw.Write("MoralStoryType");
            // Any nonzero Static_ObjectID is written as a static id. The reader resolves it only
            // if that id is in ClassCreator.StaticObjects, and gives null otherwise.
            if (Group == null)
                bw.Write(-1);
            else if (Group.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(Group.Static_ObjectID);
            }
            else
            {
                // HashID identifies the object within this writer. The body is written only on its
                // first appearance; later appearances write just the hash, which the reader
                // resolves through its table of objects already read.
                int hashName = Group.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    Group.SerializeBin(bw);
                }
            }
            if (Biomes == null)
                bw.Write(-1);
            else
            {
                // The list count comes before its elements, and -1 stands for a null list, so an
                // empty list (count 0) and a null list stay distinct.
                bw.Write(Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                {
                    // Null elements are written as -1 so element positions survive.
                    if (Biomes[i] == null)
                        bw.Write(-1);
                    else if (Biomes[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(Biomes[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = Biomes[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            Biomes[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (ProhibitedRealms == null)
                bw.Write(-1);
            else
            {
                bw.Write(ProhibitedRealms.Count);
                for (int i = 0; i < ProhibitedRealms.Count; i++)
                {
                    if (ProhibitedRealms[i] == null)
                        bw.Write(-1);
                    else if (ProhibitedRealms[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(ProhibitedRealms[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = ProhibitedRealms[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            ProhibitedRealms[i].SerializeBin(bw);
                        }
                    }
                }
            }

            // Scalars are written in place, between the reference fields, in the same fixed order
            // the reader expects.
            bw.Write(ShowOnMap);


            if (AreaType == null)
                bw.Write(-1);
            else if (AreaType.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(AreaType.Static_ObjectID);
            }
            else
            {
                int hashName = AreaType.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    AreaType.SerializeBin(bw);
                }
            }
            if (HexEffects == null)
                bw.Write(-1);
            else
            {
                bw.Write(HexEffects.Count);
                for (int i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] == null)
                        bw.Write(-1);
                    else if (HexEffects[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(HexEffects[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = HexEffects[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            HexEffects[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (EncounterEntity == null)
                bw.Write(-1);
            else if (EncounterEntity.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(EncounterEntity.Static_ObjectID);
            }
            else
            {
                int hashName = EncounterEntity.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    EncounterEntity.SerializeBin(bw);
                }
            }

            bw.Write(HasDiscovery);


            if (DestroyedLocation == null)
                bw.Write(-1);
            else if (DestroyedLocation.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(DestroyedLocation.Static_ObjectID);
            }
            else
            {
                int hashName = DestroyedLocation.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    DestroyedLocation.SerializeBin(bw);
                }
            }
            // The tag id, not the EngageMessage member itself, is what the binary form stores.
            bw.Write(EngageMessage_TagID);

            bw.Write(NeedProtection);


            if (SpawnProtection == null)
                bw.Write(-1);
            else if (SpawnProtection.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(SpawnProtection.Static_ObjectID);
            }
            else
            {
                int hashName = SpawnProtection.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    SpawnProtection.SerializeBin(bw);
                }
            }

            // ID, Name_TagID and Description_TagID follow as three raw Int64 values in this order.
            bw.Write(ID);


            bw.Write(Name_TagID);


            bw.Write(Description_TagID);


            // MoralChoices is the last field, so the next bytes belong to whatever the caller
            // writes after this object.
            if (MoralChoices == null)
                bw.Write(-1);
            else
            {
                bw.Write(MoralChoices.Count);
                for (int i = 0; i < MoralChoices.Count; i++)
                {
                    if (MoralChoices[i] == null)
                        bw.Write(-1);
                    else if (MoralChoices[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(MoralChoices[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = MoralChoices[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            MoralChoices[i].SerializeBin(bw);
                        }
                    }
                }
            }
        }
        #endregion
        #region ISerializeBinVersionSave
        /// <summary>
        /// Writes the uncompressed version-tolerant bytes, which DeserializeFromBinFileVersionSafe
        /// reads.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        /// <summary>
        /// Compresses before writing, matching DeserializeFromBinFileVersionSafeZip, which
        /// decompresses before reading.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Returns the uncompressed version-tolerant bytes.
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
        /// Returns the version-tolerant bytes after Utils.CompressData.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Version-tolerant form. The class name comes first, then a field count, then one block
        /// per field: the numeric-form key, the name-and-type key, a placeholder int, and the
        /// payload. After each payload the placeholder is overwritten with the stream position
        /// where the payload ended, so a reader that does not know the field can jump past it. The
        /// reader dispatches by key, so it does not depend on field order.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int position;
            int nextFieldPosition;

            // For a nested object, the parent's reader hands this name to ClassCreator.Create
            // before calling DeserializeBinVersionSafe on the result.
            bw.Write("MoralStoryType");
            // Must equal the number of field blocks written below, currently 16.
            // DeserializeBinVersionSafe reads exactly this many blocks, so a mismatch shifts
            // everything after it.
            bw.Write(16); //Fields count

            // DeserializeFieldVersionSafe tries this first key first.
            bw.Write(Utils.GetHash(4596267904345348329, 1137503032851338127));
            // The second key, built from the field's name and type text, is the reader's fallback
            // when the first key is unknown.
            bw.Write(Utils.GetHash("Group", "clLocationGroup"));
            // Remembers where the placeholder is. The value written next only reserves the space
            // and is replaced once the payload length is known.
            position = bw.Position;
            // Reserves space for the end offset that is backpatched after the payload.
            bw.Write(position); //next field position
            if (Group == null)
                bw.Write(-1);
            else if (Group.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(Group.Static_ObjectID);
            }
            else
            {
                int hashName = Group.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    // Nested objects are written in the same version-tolerant form. This matches
                    // the reader, which calls DeserializeBinVersionSafe on them, and means nested
                    // objects carry their own field count and per-field offsets.
                    Group.SerializeBinVersionSafe(bw);
                }
            }

            // Backpatch: jump to the placeholder, store the end offset, then return to the end.
            // Example: a placeholder at 100 and a payload ending at 137 leave 137 stored at 100,
            // with the writer back at 137 for the next field block.
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            // Same block layout. The whole list, count and elements together, is one payload
            // covered by one end offset.
            bw.Write(Utils.GetHash(1189659238514453499, 7963073074583192681));
            bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
            position = bw.Position;
            bw.Write(position); //next field position
            // Inside the payload, the list uses the same count and marker encoding as the
            // fixed-order form.
            if (Biomes == null)
                bw.Write(-1);
            else
            {
                bw.Write(Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] == null)
                        bw.Write(-1);
                    else if (Biomes[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(Biomes[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = Biomes[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            Biomes[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(6761721383203499826, 562188601866175443));
            bw.Write(Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>"));
            position = bw.Position;
            bw.Write(position); //next field position
            if (ProhibitedRealms == null)
                bw.Write(-1);
            else
            {
                bw.Write(ProhibitedRealms.Count);
                for (int i = 0; i < ProhibitedRealms.Count; i++)
                {
                    if (ProhibitedRealms[i] == null)
                        bw.Write(-1);
                    else if (ProhibitedRealms[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(ProhibitedRealms[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = ProhibitedRealms[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            ProhibitedRealms[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            // A scalar block still gets both keys and an end offset, so it can be skipped like any
            // other field.
            bw.Write(Utils.GetHash(505257067166939451, 3));
            bw.Write(Utils.GetHash("ShowOnMap", "bool"));
            position = bw.Position;
            bw.Write(position); //next field position
            // The payload is just the bool; the offset patched after it marks its end.
            bw.Write(ShowOnMap);
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(261202296896404424, 4280562144301088211));
            bw.Write(Utils.GetHash("AreaType", "AreaType"));
            position = bw.Position;
            bw.Write(position); //next field position
            if (AreaType == null)
                bw.Write(-1);
            else if (AreaType.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(AreaType.Static_ObjectID);
            }
            else
            {
                int hashName = AreaType.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    AreaType.SerializeBinVersionSafe(bw);
                }
            }

            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(5125244333544513449, 6854622353033336959));
            bw.Write(Utils.GetHash("HexEffects", "List<HexEffectType>"));
            position = bw.Position;
            bw.Write(position); //next field position
            if (HexEffects == null)
                bw.Write(-1);
            else
            {
                bw.Write(HexEffects.Count);
                for (int i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] == null)
                        bw.Write(-1);
                    else if (HexEffects[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(HexEffects[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = HexEffects[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            HexEffects[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(8057717255217337004, 8034649252531944855));
            bw.Write(Utils.GetHash("EncounterEntity", "EncounterEntityType"));
            position = bw.Position;
            bw.Write(position); //next field position
            if (EncounterEntity == null)
                bw.Write(-1);
            else if (EncounterEntity.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(EncounterEntity.Static_ObjectID);
            }
            else
            {
                int hashName = EncounterEntity.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    EncounterEntity.SerializeBinVersionSafe(bw);
                }
            }

            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(4505967087449123841, 3));
            bw.Write(Utils.GetHash("HasDiscovery", "bool"));
            position = bw.Position;
            bw.Write(position); //next field position
            bw.Write(HasDiscovery);
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(6211236369298308311, 7602695188719878047));
            bw.Write(Utils.GetHash("DestroyedLocation", "clLocationType"));
            position = bw.Position;
            bw.Write(position); //next field position
            if (DestroyedLocation == null)
                bw.Write(-1);
            else if (DestroyedLocation.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(DestroyedLocation.Static_ObjectID);
            }
            else
            {
                int hashName = DestroyedLocation.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    DestroyedLocation.SerializeBinVersionSafe(bw);
                }
            }

            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            // Keyed as EngageMessage of type long; the payload is the tag id.
            bw.Write(Utils.GetHash(5164537915694775163, 8));
            bw.Write(Utils.GetHash("EngageMessage", "long"));
            position = bw.Position;
            bw.Write(position); //next field position
            bw.Write(EngageMessage_TagID);
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(1106887140383878512, 3));
            bw.Write(Utils.GetHash("NeedProtection", "bool"));
            position = bw.Position;
            bw.Write(position); //next field position
            bw.Write(NeedProtection);
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(5176462103158197986, 9137778078897018874));
            bw.Write(Utils.GetHash("SpawnProtection", "SpawnRuleList"));
            position = bw.Position;
            bw.Write(position); //next field position
            if (SpawnProtection == null)
                bw.Write(-1);
            else if (SpawnProtection.Static_ObjectID != 0)
            {
                bw.Write(-2);//static id
                bw.Write(SpawnProtection.Static_ObjectID);
            }
            else
            {
                int hashName = SpawnProtection.HashID;
                bw.Write(hashName);
                if (!bw.ContainSavedObject(hashName))
                {
                    bw.AddToSaveObject(hashName);
                    SpawnProtection.SerializeBinVersionSafe(bw);
                }
            }

            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            // ID is written as its raw value, so loading it back keeps the saved ID.
            bw.Write(Utils.GetHash(3854986338613201393, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            position = bw.Position;
            bw.Write(position); //next field position
            bw.Write(ID);
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(8034326776488789977, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            position = bw.Position;
            bw.Write(position); //next field position
            bw.Write(Name_TagID);
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            bw.Write(Utils.GetHash(1699941084605888104, 8));
            bw.Write(Utils.GetHash("Description", "long"));
            position = bw.Position;
            bw.Write(position); //next field position
            bw.Write(Description_TagID);
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;

            // The final block. After its backpatch the writer is at the end of this object, where
            // a parent or caller continues writing.
            bw.Write(Utils.GetHash(2754764865586474694, 3907685006490868126));
            bw.Write(Utils.GetHash("MoralChoices", "List<MoralChoice>"));
            position = bw.Position;
            bw.Write(position); //next field position
            if (MoralChoices == null)
                bw.Write(-1);
            else
            {
                bw.Write(MoralChoices.Count);
                for (int i = 0; i < MoralChoices.Count; i++)
                {
                    if (MoralChoices[i] == null)
                        bw.Write(-1);
                    else if (MoralChoices[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);//static id
                        bw.Write(MoralChoices[i].Static_ObjectID);
                    }
                    else
                    {
                        int hashName = MoralChoices[i].HashID;
                        bw.Write(hashName);
                        if (!bw.ContainSavedObject(hashName))
                        {
                            bw.AddToSaveObject(hashName);
                            MoralChoices[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // This last backpatch leaves the writer positioned after the object, ready for
            // whatever comes next.
            nextFieldPosition = bw.Position;
            bw.Position = position;
            bw.Write(nextFieldPosition);
            bw.Position = nextFieldPosition;
        }
        #endregion
        #region IDeserializeBin
        /// <summary>
        /// A missing file is ignored, and the object stays as it was.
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
        /// <summary>
        /// Skips the leading class name that SerializeBin writes, then reads the fields in order.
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
        /// Decompresses first, then skips the class name and reads the fields.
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
        /// Reads the fields in the exact order SerializeBin writes them, with no keys. The reader
        /// must already be past the class name. Every field is overwritten, and a list becomes null
        /// when its count is -1. A referenced object that is not known yet is created from the
        /// class name that follows its hash and is read with DeserializeBinVersionSafe.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int hashName = 0;
            int count = 0;

            // A marker of -1 gives null, and -2 is followed by an Int64 static id. A known hash
            // reuses the object already read; any other value is followed by a class name and a
            // body.
            hashName = br.ReadInt32();
            if (hashName == -1)
                Group = null;
            else if (hashName == -2) //static object
            {
                Int64 id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    Group = (clLocationGroup)ClassCreator.StaticObjects[id];
                else
                    Group = null;
            }
            else if (br.ContainReadObject(hashName))
                Group = (clLocationGroup)br.GetReadObject(hashName);
            else
            {
                // As in the ReadField readers, the object is registered under its hash before its
                // body is read, so cycles resolve to it.
                Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
                if (Group != null)
                {
                    br.AddToReadObject(hashName, Group);
                    Group.DeserializeBinVersionSafe(br);
                }
            }



            // The count is read fresh for each list. An int of -1 gives a null list, and any other
            // value is the number of element entries that follow.
            count = br.ReadInt32();
            if (count == -1)
                Biomes = null;
            else
            {
                Biomes = new List<clBiomeType>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                        Biomes.Add(null);
                    else if (hashName == -2) //static object
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            Biomes.Add((clBiomeType)ClassCreator.StaticObjects[id]);
                        else
                            Biomes.Add(null);
                    }
                    else if (br.ContainReadObject(hashName))
                        Biomes.Add((clBiomeType)br.GetReadObject(hashName));
                    else
                    {
                        clBiomeType tmpObj = ClassCreator.Create(br.ReadString()) as clBiomeType;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        Biomes.Add(tmpObj);
                    }
                }
            }

            count = br.ReadInt32();
            if (count == -1)
                ProhibitedRealms = null;
            else
            {
                ProhibitedRealms = new List<CreatureRealm>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                        ProhibitedRealms.Add(null);
                    else if (hashName == -2) //static object
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[id]);
                        else
                            ProhibitedRealms.Add(null);
                    }
                    else if (br.ContainReadObject(hashName))
                        ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(hashName));
                    else
                    {
                        CreatureRealm tmpObj = ClassCreator.Create(br.ReadString()) as CreatureRealm;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        ProhibitedRealms.Add(tmpObj);
                    }
                }
            }

            // The bool sits directly after ProhibitedRealms in the writer's order.
            ShowOnMap = br.ReadBool();


            hashName = br.ReadInt32();
            if (hashName == -1)
                AreaType = null;
            else if (hashName == -2) //static object
            {
                Int64 id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    AreaType = (AreaType)ClassCreator.StaticObjects[id];
                else
                    AreaType = null;
            }
            else if (br.ContainReadObject(hashName))
                AreaType = (AreaType)br.GetReadObject(hashName);
            else
            {
                AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
                if (AreaType != null)
                {
                    br.AddToReadObject(hashName, AreaType);
                    AreaType.DeserializeBinVersionSafe(br);
                }
            }

            count = br.ReadInt32();
            if (count == -1)
                HexEffects = null;
            else
            {
                HexEffects = new List<HexEffectType>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                        HexEffects.Add(null);
                    else if (hashName == -2) //static object
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[id]);
                        else
                            HexEffects.Add(null);
                    }
                    else if (br.ContainReadObject(hashName))
                        HexEffects.Add((HexEffectType)br.GetReadObject(hashName));
                    else
                    {
                        HexEffectType tmpObj = ClassCreator.Create(br.ReadString()) as HexEffectType;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        HexEffects.Add(tmpObj);
                    }
                }
            }

            hashName = br.ReadInt32();
            if (hashName == -1)
                EncounterEntity = null;
            else if (hashName == -2) //static object
            {
                Int64 id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[id];
                else
                    EncounterEntity = null;
            }
            else if (br.ContainReadObject(hashName))
                EncounterEntity = (EncounterEntityType)br.GetReadObject(hashName);
            else
            {
                EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                if (EncounterEntity != null)
                {
                    br.AddToReadObject(hashName, EncounterEntity);
                    EncounterEntity.DeserializeBinVersionSafe(br);
                }
            }


            HasDiscovery = br.ReadBool();


            hashName = br.ReadInt32();
            if (hashName == -1)
                DestroyedLocation = null;
            else if (hashName == -2) //static object
            {
                Int64 id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[id];
                else
                    DestroyedLocation = null;
            }
            else if (br.ContainReadObject(hashName))
                DestroyedLocation = (clLocationType)br.GetReadObject(hashName);
            else
            {
                DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
                if (DestroyedLocation != null)
                {
                    br.AddToReadObject(hashName, DestroyedLocation);
                    DestroyedLocation.DeserializeBinVersionSafe(br);
                }
            }



            // EngageMessage_TagID and NeedProtection come directly after DestroyedLocation, in
            // writer order.
            EngageMessage_TagID = br.ReadInt64();

            NeedProtection = br.ReadBool();


            hashName = br.ReadInt32();
            if (hashName == -1)
                SpawnProtection = null;
            else if (hashName == -2) //static object
            {
                Int64 id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[id];
                else
                    SpawnProtection = null;
            }
            else if (br.ContainReadObject(hashName))
                SpawnProtection = (SpawnRuleList)br.GetReadObject(hashName);
            else
            {
                SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
                if (SpawnProtection != null)
                {
                    br.AddToReadObject(hashName, SpawnProtection);
                    SpawnProtection.DeserializeBinVersionSafe(br);
                }
            }

            // ID, Name_TagID and Description_TagID are read as raw Int64 values, in this order.
            ID = br.ReadInt64();


            Name_TagID = br.ReadInt64();



            Description_TagID = br.ReadInt64();


            // MoralChoices is read last and replaces the list from the field initializer.
            count = br.ReadInt32();
            if (count == -1)
                MoralChoices = null;
            else
            {
                MoralChoices = new List<MoralChoice>();
                for (int i = 0; i < count; i++)
                {
                    hashName = br.ReadInt32();
                    if (hashName == -1)
                        MoralChoices.Add(null);
                    else if (hashName == -2) //static object
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            MoralChoices.Add((MoralChoice)ClassCreator.StaticObjects[id]);
                        else
                            MoralChoices.Add(null);
                    }
                    else if (br.ContainReadObject(hashName))
                        MoralChoices.Add((MoralChoice)br.GetReadObject(hashName));
                    else
                    {
                        MoralChoice tmpObj = ClassCreator.Create(br.ReadString()) as MoralChoice;
                        if (tmpObj != null)
                        {
                            br.AddToReadObject(hashName, tmpObj);
                            tmpObj.DeserializeBinVersionSafe(br);
                        }
                        MoralChoices.Add(tmpObj);
                    }
                }
            }
        }
        /// <summary>
        /// Static factory: skips the class name and reads into a new instance. OnObjectCreated
        /// fires before any field is set.
        /// </summary>
        public static MoralStoryType DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// The caller must have positioned the reader past the class name.
        /// </summary>
        public static MoralStoryType DeserializeObject(GBufferReader br)
        {
            MoralStoryType obj = new MoralStoryType();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion

        #region ISerializeBinVersionSafe

        /// <summary>
        /// Reads the field count, then that many field blocks, each dispatched by key. Any
        /// exception stops reading, is reported through Error.AddError, and makes the result false.
        /// Fields read before the failure keep their new values, and the rest keep their old ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool rez = true;
            try
            {
                // This count comes from the writer's fields count, not from this class's own field
                // total, so data with more or fewer fields still loads block by block.
                int count = br.ReadInt32();
                for (int j = 0; j < count; j++)
                {
                    DeserializeFieldVersionSafe(br);
                }

            }
            catch (Exception e)
            {
                // The exception message is recorded and the exception is not rethrown; callers
                // learn of the failure only through the return value.
                rez = false;
                Error.AddError(e.Message);
            }
            return rez;
        }

        /// <summary>
        /// Handles one field block: the keys, then the end offset. A known numeric-form key runs
        /// its reader. Otherwise an error is reported and the name-and-type key is tried. If
        /// neither matches, a second error is reported and the reader jumps to the stored offset,
        /// skipping the payload.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID;
            string hashName;
            int nextFieldPosition;

            // Read in the order the writer puts them: the numeric-form key, then the name-and-type
            // key.
            hashID = br.ReadString();
            hashName = br.ReadString();
            // Read even when a reader matches, because it always sits between the keys and the
            // payload; only the skip path uses its value.
            nextFieldPosition = br.ReadInt32();

            // A matched reader is trusted to consume exactly its payload, since the offset is not
            // applied afterwards.
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID MoralStoryType." + hashName + " not found. Try load by hashName...");
            // The fallback lets a field be found by its name and type text when the numeric key
            // does not match.
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName MoralStoryType." + hashName + " not found. Goto next field.");
            // Uses the end offset that SerializeBinVersionSafe backpatched. This is what lets data
            // with extra or unknown fields load.
            br.Position = nextFieldPosition; //to next field
        }

        /// <summary>
        /// A missing file is ignored. The bytes are decompressed and passed to the byte overload,
        /// which skips the class name.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// A missing file is ignored. The bytes are read as they are, without decompression.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Skips the class name, then reads the field blocks. The success flag from the stream
        /// overload is not passed on.
        /// </summary>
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
        /// <summary>
        /// Static factory over bytes: skips the class name, then reads into a new instance.
        /// </summary>
        public static MoralStoryType DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the instance even when reading failed partway. Only Error.AddError records the
        /// failure.
        /// </summary>
        public static MoralStoryType DeserializeObjectVersionSafe(GBufferReader br)
        {
            MoralStoryType obj = new MoralStoryType();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        #endregion
        #region IProgress
        /// <summary>
        /// Adds to the progress maximum in step with the items Save writes, walking the fields in
        /// Save's order and making the same choices. A static or repeated reference adds one step,
        /// and a first-seen nested object is counted by recursion. Each list adds two steps before
        /// its elements, one per static, repeated or null element, and one after. Bools count only
        /// when true, and Int64 values only when nonzero, because Save leaves those out otherwise.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // This increment and the one at the end stand for the object's opening and closing
            // items.
            pc.MaxValue += 1;
            if (Group != null)
            {
                // The static test uses each type's own ObjectID member, the same test Save uses.
                // It does not use Static_ObjectID as the binary writers do.
                if (Group.clLocationGroup_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Group.GetHashCode()))
                {
                    // Added before recursing, so a shared or cyclic object is counted in full once
                    // and as a single step afterwards. This mirrors fs.ObjSet in Save.
                    pc.ObjSet.Add(Group.GetHashCode());
                    Group.CalcMaxSize(pc);
                }
                else pc.IncMax();
            }
            if (Biomes != null)
            {
                // These two stand for the list's opening item and its Count item; the increment
                // after the loop stands for the closing item.
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        if (Biomes[i].clBiomeType_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Biomes[i].GetHashCode());
                            Biomes[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                // Closing item of the Biomes list.
                pc.IncMax();
            }
            if (ProhibitedRealms != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < ProhibitedRealms.Count; i++)
                {
                    if (ProhibitedRealms[i] != null)
                    {
                        if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
                            ProhibitedRealms[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            // Matches Save, which writes ShowOnMap only when it is true.
            if (ShowOnMap) pc.IncMax(1);
            if (AreaType != null)
            {
                if (AreaType.AreaType_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(AreaType.GetHashCode()))
                {
                    pc.ObjSet.Add(AreaType.GetHashCode());
                    AreaType.CalcMaxSize(pc);
                }
                else pc.IncMax();
            }
            if (HexEffects != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] != null)
                    {
                        if (HexEffects[i].HexEffectType_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(HexEffects[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(HexEffects[i].GetHashCode());
                            HexEffects[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            if (EncounterEntity != null)
            {
                if (EncounterEntity.EncounterEntityType_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(EncounterEntity.GetHashCode()))
                {
                    pc.ObjSet.Add(EncounterEntity.GetHashCode());
                    EncounterEntity.CalcMaxSize(pc);
                }
                else pc.IncMax();
            }
            if (HasDiscovery) pc.IncMax(1);
            if (DestroyedLocation != null)
            {
                if (DestroyedLocation.clLocationType_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(DestroyedLocation.GetHashCode()))
                {
                    pc.ObjSet.Add(DestroyedLocation.GetHashCode());
                    DestroyedLocation.CalcMaxSize(pc);
                }
                else pc.IncMax();
            }
            // The tag ids and ID count only when nonzero, matching Save's omissions.
            if (EngageMessage_TagID != 0) pc.IncMax(1);
            if (NeedProtection) pc.IncMax(1);
            if (SpawnProtection != null)
            {
                if (SpawnProtection.SpawnRuleList_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(SpawnProtection.GetHashCode()))
                {
                    pc.ObjSet.Add(SpawnProtection.GetHashCode());
                    SpawnProtection.CalcMaxSize(pc);
                }
                else pc.IncMax();
            }
            if (ID != 0) pc.IncMax(1);
            if (Name_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            if (MoralChoices != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < MoralChoices.Count; i++)
                {
                    if (MoralChoices[i] != null)
                    {
                        if (MoralChoices[i].MoralChoice_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(MoralChoices[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(MoralChoices[i].GetHashCode());
                            MoralChoices[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax();
                    }
                    else pc.IncMax();
                }
                pc.IncMax();
            }
            // Closing item of this object.
            pc.MaxValue++;
        }
        /// <summary>
        /// Builds the whole item stream in memory and writes it to the file in one call. If a
        /// progress object is given, it is sized first with CalcMaxSize. The root's Hash is its
        /// hash code as an unsigned decimal.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // Sizing must happen before the saver starts writing, so the maximum is known as
            // progress advances.
            if (prg != null)
                CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {

                // The class-level id string is passed as objID, so the root gets the full header
                // with ClassID and FieldType.
                Save(fs, "MoralStoryType", "763ADF187501E50F", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            // Any existing file is replaced.
            File.WriteAllBytes(fileName, data);

        }
        /// <summary>
        /// Writes the same items, but the saver is given the file name and writes there itself;
        /// nothing is collected in memory here.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            // The file is completed when the saver is disposed at the end of the using block.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "MoralStoryType", "763ADF187501E50F", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes this object as a sequence of items. An opening 'O' item comes first, then one
        /// item or nested group for each field that is not at its default, then a closing 'E' item
        /// carrying objID. Static references become a 'P' item with StaticID. The first appearance
        /// of any other object is saved in full and its hash code added to fs.ObjSet; later
        /// appearances become a 'P' item with only the hash. The hex FieldID and ClassID strings
        /// are the keys Load switches on and must match it exactly.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem fsi;
            // A non-empty objID gives the full header, used for the root and for single-reference
            // fields. List elements are saved with an empty objID and get the short header.
            if (objID != "")
            {
                fs.Write(fsi = new FSItem
                {
                    Mode = 'O',
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "763ADF187501E50F",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            else
            {
                // Short header: only name, key and hash.
                fs.Write(fsi = new FSItem
                {
                    Mode = 'O',
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            // A null Group writes nothing, and Load leaves Group as it was.
            if (Group != null)
            {
                // A static Group is written as one 'P' item holding its id. Load resolves it
                // through ClassCreator.StaticObjects.
                if (Group.clLocationGroup_ObjectID != 0)
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "Group",
                        ClassID = "0FC938FB4C08938F",
                        FieldType = "Class",
                        FieldID = "3FC9394E930898E9",
                        StaticID = Group.clLocationGroup_ObjectID.ToString()
                    });
                else if (!fs.ObjSet.Contains(Group.GetHashCode()))
                {
                    // Marked before the nested save, so a cycle back to this object writes a hash
                    // reference instead of recursing.
                    fs.ObjSet.Add(Group.GetHashCode());
                    Group.Save(fs, "Group", "3FC9394E930898E9", ((uint)Group.GetHashCode()).ToString());
                }
                else
                {
                    // A repeated reference writes only the hash. Load resolves it from its table
                    // of objects already loaded.
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "Group",
                        Hash = ((uint)Group.GetHashCode()).ToString(),
                        ClassID = "0FC938FB4C08938F",
                        FieldType = "Class",
                        FieldID = "3FC9394E930898E9"
                    });
                }
            }
            // A null list writes nothing at all, so Load keeps its current list.
            if (Biomes != null)
            {
                // A list group is an 'O' item with the list's own hash, a 'P' Count item, one item
                // per element named by its index, and an 'E' item with the list's FieldID that
                // Load uses to find the end.
                fs.Write(fsi = new FSItem
                {
                    Mode = 'O',
                    Name = "Biomes",
                    FieldID = "108284C63B6A6BFB",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "6E8284C56B024469",
                    Hash = ((uint)Biomes.GetHashCode()).ToString()
                });
                // Load reads the item right after the list header as this count.
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "Count",
                    FieldType = "Int",
                    Value = Biomes.Count.ToString()
                });
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        // Elements use the short form: a static id, a nested object saved with an
                        // empty objID, or a hash reference.
                        if (Biomes[i].clBiomeType_ObjectID != 0)
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "Biomes[" + i + "]",
                                StaticID = Biomes[i].clBiomeType_ObjectID.ToString()
                            });
                        else if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Biomes[i].GetHashCode());
                            // The element's own Save writes its 'O' and 'E' items, and Load reads
                            // the whole nested object from the 'O' item.
                            Biomes[i].Save(fs, "Biomes[" + i + "]", "", ((uint)Biomes[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "Biomes[" + i + "]",
                                Hash = ((uint)Biomes[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else
                    {
                        // Null elements are written explicitly, so positions survive. Load turns
                        // this item into a null slot because it carries neither a StaticID nor a
                        // Hash.
                        fs.Write(fsi = new FSItem
                        {
                            Mode = 'P',
                            Name = "Biomes[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                // Closing item; its FieldID is what the skip loop in Load searches for.
                fs.Write(fsi = new FSItem
                {
                    Mode = 'E',
                    Name = "Biomes",
                    FieldID = "108284C63B6A6BFB"
                });
            }
            if (ProhibitedRealms != null)
            {
                fs.Write(fsi = new FSItem
                {
                    Mode = 'O',
                    Name = "ProhibitedRealms",
                    FieldID = "5DD675C5DC01EF32",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "07CD4B8E0701C3D3",
                    Hash = ((uint)ProhibitedRealms.GetHashCode()).ToString()
                });
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "Count",
                    FieldType = "Int",
                    Value = ProhibitedRealms.Count.ToString()
                });
                for (int i = 0; i < ProhibitedRealms.Count; i++)
                {
                    if (ProhibitedRealms[i] != null)
                    {
                        if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "ProhibitedRealms[" + i + "]",
                                StaticID = ProhibitedRealms[i].CreatureRealm_ObjectID.ToString()
                            });
                        else if (!fs.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
                            ProhibitedRealms[i].Save(fs, "ProhibitedRealms[" + i + "]", "", ((uint)ProhibitedRealms[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "ProhibitedRealms[" + i + "]",
                                Hash = ((uint)ProhibitedRealms[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else
                    {
                        fs.Write(fsi = new FSItem
                        {
                            Mode = 'P',
                            Name = "ProhibitedRealms[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                fs.Write(fsi = new FSItem
                {
                    Mode = 'E',
                    Name = "ProhibitedRealms",
                    FieldID = "5DD675C5DC01EF32"
                });
            }
            // False bools and zero Int64 values are not written, so Load leaves those members as
            // they were.
            if (ShowOnMap)
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "ShowOnMap",
                    FieldType = "Bool",
                    FieldID = "070308A028BDB93B",
                    Value = ShowOnMap.ToString()
                });
            // Same three-way choice as Group: static id, full nested save, or hash reference.
            if (AreaType != null)
            {
                if (AreaType.AreaType_ObjectID != 0)
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "AreaType",
                        ClassID = "3B679C97420CFDD3",
                        FieldType = "Class",
                        FieldID = "039FFA1AE906BBC8",
                        StaticID = AreaType.AreaType_ObjectID.ToString()
                    });
                else if (!fs.ObjSet.Contains(AreaType.GetHashCode()))
                {
                    fs.ObjSet.Add(AreaType.GetHashCode());
                    AreaType.Save(fs, "AreaType", "039FFA1AE906BBC8", ((uint)AreaType.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "AreaType",
                        Hash = ((uint)AreaType.GetHashCode()).ToString(),
                        ClassID = "3B679C97420CFDD3",
                        FieldType = "Class",
                        FieldID = "039FFA1AE906BBC8"
                    });
                }
            }
            if (HexEffects != null)
            {
                fs.Write(fsi = new FSItem
                {
                    Mode = 'O',
                    Name = "HexEffects",
                    FieldID = "4720869110011FA9",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "5F2082B67601187F",
                    Hash = ((uint)HexEffects.GetHashCode()).ToString()
                });
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "Count",
                    FieldType = "Int",
                    Value = HexEffects.Count.ToString()
                });
                for (int i = 0; i < HexEffects.Count; i++)
                {
                    if (HexEffects[i] != null)
                    {
                        if (HexEffects[i].HexEffectType_ObjectID != 0)
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "HexEffects[" + i + "]",
                                StaticID = HexEffects[i].HexEffectType_ObjectID.ToString()
                            });
                        else if (!fs.ObjSet.Contains(HexEffects[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(HexEffects[i].GetHashCode());
                            HexEffects[i].Save(fs, "HexEffects[" + i + "]", "", ((uint)HexEffects[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "HexEffects[" + i + "]",
                                Hash = ((uint)HexEffects[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else
                    {
                        fs.Write(fsi = new FSItem
                        {
                            Mode = 'P',
                            Name = "HexEffects[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                fs.Write(fsi = new FSItem
                {
                    Mode = 'E',
                    Name = "HexEffects",
                    FieldID = "4720869110011FA9"
                });
            }
            if (EncounterEntity != null)
            {
                if (EncounterEntity.EncounterEntityType_ObjectID != 0)
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "EncounterEntity",
                        ClassID = "6F80CEED00063D97",
                        FieldType = "Class",
                        FieldID = "6FD2C326E9C3D2AC",
                        StaticID = EncounterEntity.EncounterEntityType_ObjectID.ToString()
                    });
                else if (!fs.ObjSet.Contains(EncounterEntity.GetHashCode()))
                {
                    fs.ObjSet.Add(EncounterEntity.GetHashCode());
                    EncounterEntity.Save(fs, "EncounterEntity", "6FD2C326E9C3D2AC", ((uint)EncounterEntity.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "EncounterEntity",
                        Hash = ((uint)EncounterEntity.GetHashCode()).ToString(),
                        ClassID = "6F80CEED00063D97",
                        FieldType = "Class",
                        FieldID = "6FD2C326E9C3D2AC"
                    });
                }
            }
            if (HasDiscovery)
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "HasDiscovery",
                    FieldType = "Bool",
                    FieldID = "3E8869314101AC01",
                    Value = HasDiscovery.ToString()
                });
            if (DestroyedLocation != null)
            {
                if (DestroyedLocation.clLocationType_ObjectID != 0)
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "DestroyedLocation",
                        ClassID = "698232FE4B383F9F",
                        FieldType = "Class",
                        FieldID = "5632BE91C0033CD7",
                        StaticID = DestroyedLocation.clLocationType_ObjectID.ToString()
                    });
                else if (!fs.ObjSet.Contains(DestroyedLocation.GetHashCode()))
                {
                    fs.ObjSet.Add(DestroyedLocation.GetHashCode());
                    DestroyedLocation.Save(fs, "DestroyedLocation", "5632BE91C0033CD7", ((uint)DestroyedLocation.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "DestroyedLocation",
                        Hash = ((uint)DestroyedLocation.GetHashCode()).ToString(),
                        ClassID = "698232FE4B383F9F",
                        FieldType = "Class",
                        FieldID = "5632BE91C0033CD7"
                    });
                }
            }
            // The tag id is written only when nonzero.
            if (EngageMessage_TagID != 0)
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "EngageMessage",
                    FieldType = "Long",
                    FieldID = "47AC1FDF1605FB7B",
                    Value = EngageMessage_TagID.ToString()
                });
            if (NeedProtection)
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "NeedProtection",
                    FieldType = "Bool",
                    FieldID = "0F5C73FD59076D70",
                    Value = NeedProtection.ToString()
                });
            if (SpawnProtection != null)
            {
                if (SpawnProtection.SpawnRuleList_ObjectID != 0)
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "SpawnProtection",
                        ClassID = "7ECFE8BFAD0217FA",
                        FieldType = "Class",
                        FieldID = "47D67CDB54040EE2",
                        StaticID = SpawnProtection.SpawnRuleList_ObjectID.ToString()
                    });
                else if (!fs.ObjSet.Contains(SpawnProtection.GetHashCode()))
                {
                    fs.ObjSet.Add(SpawnProtection.GetHashCode());
                    SpawnProtection.Save(fs, "SpawnProtection", "47D67CDB54040EE2", ((uint)SpawnProtection.GetHashCode()).ToString());
                }
                else
                {
                    fs.Write(fsi = new FSItem
                    {
                        Mode = 'P',
                        Name = "SpawnProtection",
                        Hash = ((uint)SpawnProtection.GetHashCode()).ToString(),
                        ClassID = "7ECFE8BFAD0217FA",
                        FieldType = "Class",
                        FieldID = "47D67CDB54040EE2"
                    });
                }
            }
            // ID is written only when nonzero, so an object with ID 0 reloads with whatever ID it
            // already has.
            if (ID != 0)
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "357FA9A67F0609F1",
                    Value = ID.ToString()
                });
            if (Name_TagID != 0)
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "Name",
                    FieldType = "Long",
                    FieldID = "6F7FA9A2B20607D9",
                    Value = Name_TagID.ToString()
                });
            if (Description_TagID != 0)
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "Description",
                    FieldType = "Long",
                    FieldID = "17976768E706B668",
                    Value = Description_TagID.ToString()
                });
            // MoralChoices is written in the same list layout as Biomes.
            if (MoralChoices != null)
            {
                fs.Write(fsi = new FSItem
                {
                    Mode = 'O',
                    Name = "MoralChoices",
                    FieldID = "263AE40CC5022EC6",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "363AE2CF4202199E",
                    Hash = ((uint)MoralChoices.GetHashCode()).ToString()
                });
                fs.Write(fsi = new FSItem
                {
                    Mode = 'P',
                    Name = "Count",
                    FieldType = "Int",
                    Value = MoralChoices.Count.ToString()
                });
                for (int i = 0; i < MoralChoices.Count; i++)
                {
                    if (MoralChoices[i] != null)
                    {
                        if (MoralChoices[i].MoralChoice_ObjectID != 0)
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "MoralChoices[" + i + "]",
                                StaticID = MoralChoices[i].MoralChoice_ObjectID.ToString()
                            });
                        else if (!fs.ObjSet.Contains(MoralChoices[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(MoralChoices[i].GetHashCode());
                            MoralChoices[i].Save(fs, "MoralChoices[" + i + "]", "", ((uint)MoralChoices[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(fsi = new FSItem
                            {
                                Mode = 'P',
                                Name = "MoralChoices[" + i + "]",
                                Hash = ((uint)MoralChoices[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else
                    {
                        fs.Write(fsi = new FSItem
                        {
                            Mode = 'P',
                            Name = "MoralChoices[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                fs.Write(fsi = new FSItem
                {
                    Mode = 'E',
                    Name = "MoralChoices",
                    FieldID = "263AE40CC5022EC6"
                });
            }

            // Closing item. Load of this object returns on the first 'E' item it reads at its own
            // level.
            fs.Write(fsi = new FSItem
            {
                Mode = 'E',
                Name = objName,
                FieldID = objID
            });
        }
        /// <summary>
        /// A missing file is ignored. Otherwise the whole file is read into memory and passed to
        /// the stream overload.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    Load(sr);
                }
            }
        }
        /// <summary>
        /// Same as Load, except the loader reads from the file itself.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }
        /// <summary>
        /// Reads items until the first 'E' at this level or the end of input, and matches each one
        /// by FieldID. Unknown FieldIDs fall to the default case and are ignored, and that includes
        /// the object's own opening item. Each case checks the item's declared type. When it
        /// matches, the value is applied; otherwise the loader discards items up to the 'E' item
        /// with that FieldID.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            FSItem fsi;
            // Input ending before a closing item ends the loop quietly, keeping whatever was
            // loaded.
            while (!sr.EndFile)
            {
                // Nested objects and lists consume their own items, so each read here starts a new
                // field or is this object's closing item.
                fsi = sr.Read(); //Object
                // The first closing item seen at this level ends this object. A nested object's
                // closing item is consumed by the nested Load.
                if (fsi.Mode == 'E') return;
                // The hex strings are the FieldIDs Save writes and must match them exactly.
                switch (fsi.FieldID)
                {
                    case "3FC9394E930898E9": //Group
                        // For a reference item, a known StaticID wins. Next comes a Hash already
                        // registered in sr.Objects. Only an 'O' item creates a new object. A 'P'
                        // item whose target cannot be resolved leaves Group null.
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "0FC938FB4C08938F"))
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "3FC9394E930898E9")) continue;
                            clLocationGroup obj = null;
                            long objID = 0;
                            uint hashnum = 0;
                            // An empty or "0" StaticID is not parsed, and objID stays 0, so no
                            // static lookup is tried.
                            if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj = (clLocationGroup)ClassCreator.StaticObjects[objID];
                            else
                            {
                                // An empty or "0" Hash leaves hashnum 0, which means no
                                // shared-object lookup and no registration.
                                if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                    uint.TryParse(fsi.Hash, out hashnum);
                                if ((hashnum != 0) && sr.Exists(hashnum))
                                    obj = (clLocationGroup)sr.Objects[hashnum];
                                else
                                if (fsi.Mode != 'P')
                                {
                                    // A concrete clLocationGroup is created whatever type was
                                    // saved.
                                    obj = new clLocationGroup();
                                    // Registered under its hash before its own items are loaded,
                                    // so references back to it from inside its body resolve to it.
                                    if (hashnum != 0) sr.Objects[hashnum] = obj;
                                    obj.Load(sr);
                                }
                            }
                            // Set even when obj is null, so an unresolvable reference clears
                            // Group.
                            Group = obj;
                            continue;
                        }
                        // Reached only on a type mismatch. It skips forward to the item that
                        // closes this field.
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "3FC9394E930898E9")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "3FC9394E930898E9")) break;
                        }
                        break;
                    case "108284C63B6A6BFB": //Biomes
                        // A list is taken only when the header declares a List of the expected
                        // element class.
                        if ((fsi.ListType == "List") && (fsi.FieldType == "Class") && (fsi.ClassID == "6E8284C56B024469"))
                        {
                            // The item after the list header is taken as the Count. A value that
                            // does not parse gives 0.
                            fsi = sr.Read(); //Count
                            int.TryParse(fsi.Value, out int count);
                            // Pre-sized with nulls, so each element is stored by index and
                            // unresolved elements stay null. Example: Count 3 gives [null, null,
                            // null] before the loop fills the slots.
                            Biomes = new List<clBiomeType>(new clBiomeType[count]);
                            for (int j = 0; j < count; j++)
                            {
                                fsi = sr.Read(); //Value
                                // An early closing item ends the list and leaves the remaining
                                // slots null.
                                if ((fsi.Mode == 'E') && (fsi.FieldID == "108284C63B6A6BFB")) break;
                                clBiomeType obj = null;
                                long objID = 0;
                                uint hashnum = 0;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    obj = (clBiomeType)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                        uint.TryParse(fsi.Hash, out hashnum);
                                    if ((hashnum != 0) && sr.Exists(hashnum))
                                        obj = (clBiomeType)sr.Objects[hashnum];
                                    else
                                    if (fsi.Mode != 'P')
                                    {
                                        obj = new clBiomeType();
                                        if (hashnum != 0) sr.Objects[hashnum] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                // A 'P' element with Value "null" has no StaticID or Hash, so it
                                // stays null here.
                                Biomes[j] = obj;
                            }
                        }
                        // After a full loop, fsi is the last element, or the Count item for an
                        // empty list, and not the closing item. The loop below then consumes the
                        // list's 'E' item. Example: Count 2 reads two element items, then one more
                        // read finds the 'E' and stops.
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "108284C63B6A6BFB")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "108284C63B6A6BFB")) break;
                        }
                        break;
                    case "5DD675C5DC01EF32": //ProhibitedRealms
                        if ((fsi.ListType == "List") && (fsi.FieldType == "Class") && (fsi.ClassID == "07CD4B8E0701C3D3"))
                        {
                            fsi = sr.Read(); //Count
                            int.TryParse(fsi.Value, out int count);
                            ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[count]);
                            for (int j = 0; j < count; j++)
                            {
                                fsi = sr.Read(); //Value
                                if ((fsi.Mode == 'E') && (fsi.FieldID == "5DD675C5DC01EF32")) break;
                                CreatureRealm obj = null;
                                long objID = 0;
                                uint hashnum = 0;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    obj = (CreatureRealm)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                        uint.TryParse(fsi.Hash, out hashnum);
                                    if ((hashnum != 0) && sr.Exists(hashnum))
                                        obj = (CreatureRealm)sr.Objects[hashnum];
                                    else
                                    if (fsi.Mode != 'P')
                                    {
                                        obj = new CreatureRealm();
                                        if (hashnum != 0) sr.Objects[hashnum] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                ProhibitedRealms[j] = obj;
                            }
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "5DD675C5DC01EF32")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "5DD675C5DC01EF32")) break;
                        }
                        break;
                    // Bools are taken only when the item declares FieldType Bool.
                    case "070308A028BDB93B": //ShowOnMap
                        if (fsi.FieldType == "Bool")
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "070308A028BDB93B")) continue;
                            // AsBool converts the stored value text. The case ends with continue,
                            // so the outer loop reads the next field.
                            ShowOnMap = fsi.AsBool();
                            continue;
                        }
                        // On a type mismatch for a scalar, items are skipped up to an 'E' item
                        // with this FieldID.
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "070308A028BDB93B")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "070308A028BDB93B")) break;
                        }
                        break;
                    case "039FFA1AE906BBC8": //AreaType
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "3B679C97420CFDD3"))
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "039FFA1AE906BBC8")) continue;
                            AreaType obj = null;
                            long objID = 0;
                            uint hashnum = 0;
                            if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj = (AreaType)ClassCreator.StaticObjects[objID];
                            else
                            {
                                if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                    uint.TryParse(fsi.Hash, out hashnum);
                                if ((hashnum != 0) && sr.Exists(hashnum))
                                    obj = (AreaType)sr.Objects[hashnum];
                                else
                                if (fsi.Mode != 'P')
                                {
                                    obj = new AreaType();
                                    if (hashnum != 0) sr.Objects[hashnum] = obj;
                                    obj.Load(sr);
                                }
                            }
                            AreaType = obj;
                            continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "039FFA1AE906BBC8")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "039FFA1AE906BBC8")) break;
                        }
                        break;
                    case "4720869110011FA9": //HexEffects
                        if ((fsi.ListType == "List") && (fsi.FieldType == "Class") && (fsi.ClassID == "5F2082B67601187F"))
                        {
                            fsi = sr.Read(); //Count
                            int.TryParse(fsi.Value, out int count);
                            HexEffects = new List<HexEffectType>(new HexEffectType[count]);
                            for (int j = 0; j < count; j++)
                            {
                                fsi = sr.Read(); //Value
                                if ((fsi.Mode == 'E') && (fsi.FieldID == "4720869110011FA9")) break;
                                HexEffectType obj = null;
                                long objID = 0;
                                uint hashnum = 0;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    obj = (HexEffectType)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                        uint.TryParse(fsi.Hash, out hashnum);
                                    if ((hashnum != 0) && sr.Exists(hashnum))
                                        obj = (HexEffectType)sr.Objects[hashnum];
                                    else
                                    if (fsi.Mode != 'P')
                                    {
                                        obj = new HexEffectType();
                                        if (hashnum != 0) sr.Objects[hashnum] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                HexEffects[j] = obj;
                            }
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "4720869110011FA9")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "4720869110011FA9")) break;
                        }
                        break;
                    case "6FD2C326E9C3D2AC": //EncounterEntity
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "6F80CEED00063D97"))
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "6FD2C326E9C3D2AC")) continue;
                            EncounterEntityType obj = null;
                            long objID = 0;
                            uint hashnum = 0;
                            if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj = (EncounterEntityType)ClassCreator.StaticObjects[objID];
                            else
                            {
                                if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                    uint.TryParse(fsi.Hash, out hashnum);
                                if ((hashnum != 0) && sr.Exists(hashnum))
                                    obj = (EncounterEntityType)sr.Objects[hashnum];
                                else
                                if (fsi.Mode != 'P')
                                {
                                    obj = new EncounterEntityType();
                                    if (hashnum != 0) sr.Objects[hashnum] = obj;
                                    obj.Load(sr);
                                }
                            }
                            EncounterEntity = obj;
                            continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "6FD2C326E9C3D2AC")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "6FD2C326E9C3D2AC")) break;
                        }
                        break;
                    case "3E8869314101AC01": //HasDiscovery
                        if (fsi.FieldType == "Bool")
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "3E8869314101AC01")) continue;
                            HasDiscovery = fsi.AsBool();
                            continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "3E8869314101AC01")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "3E8869314101AC01")) break;
                        }
                        break;
                    case "5632BE91C0033CD7": //DestroyedLocation
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "698232FE4B383F9F"))
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "5632BE91C0033CD7")) continue;
                            clLocationType obj = null;
                            long objID = 0;
                            uint hashnum = 0;
                            if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj = (clLocationType)ClassCreator.StaticObjects[objID];
                            else
                            {
                                if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                    uint.TryParse(fsi.Hash, out hashnum);
                                if ((hashnum != 0) && sr.Exists(hashnum))
                                    obj = (clLocationType)sr.Objects[hashnum];
                                else
                                if (fsi.Mode != 'P')
                                {
                                    // A plain clLocationType is created for an inline
                                    // DestroyedLocation, whatever concrete type was saved.
                                    obj = new clLocationType();
                                    if (hashnum != 0) sr.Objects[hashnum] = obj;
                                    obj.Load(sr);
                                }
                            }
                            DestroyedLocation = obj;
                            continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "5632BE91C0033CD7")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "5632BE91C0033CD7")) break;
                        }
                        break;
                    // Long fields are taken only when the item declares FieldType Long.
                    case "47AC1FDF1605FB7B": //EngageMessage
                        if (fsi.FieldType == "Long")
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "47AC1FDF1605FB7B")) continue;
                            // AsLong converts the stored decimal text back to the tag id.
                            EngageMessage_TagID = fsi.AsLong(); continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "47AC1FDF1605FB7B")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "47AC1FDF1605FB7B")) break;
                        }
                        break;
                    case "0F5C73FD59076D70": //NeedProtection
                        if (fsi.FieldType == "Bool")
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "0F5C73FD59076D70")) continue;
                            NeedProtection = fsi.AsBool();
                            continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "0F5C73FD59076D70")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "0F5C73FD59076D70")) break;
                        }
                        break;
                    case "47D67CDB54040EE2": //SpawnProtection
                        if ((fsi.FieldType == "Class") && (fsi.ClassID == "7ECFE8BFAD0217FA"))
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "47D67CDB54040EE2")) continue;
                            SpawnRuleList obj = null;
                            long objID = 0;
                            uint hashnum = 0;
                            if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                obj = (SpawnRuleList)ClassCreator.StaticObjects[objID];
                            else
                            {
                                if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                    uint.TryParse(fsi.Hash, out hashnum);
                                if ((hashnum != 0) && sr.Exists(hashnum))
                                    obj = (SpawnRuleList)sr.Objects[hashnum];
                                else
                                if (fsi.Mode != 'P')
                                {
                                    obj = new SpawnRuleList();
                                    if (hashnum != 0) sr.Objects[hashnum] = obj;
                                    obj.Load(sr);
                                }
                            }
                            SpawnProtection = obj;
                            continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "47D67CDB54040EE2")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "47D67CDB54040EE2")) break;
                        }
                        break;
                    // ID is restored from the file, so a loaded object keeps the saved ID.
                    case "357FA9A67F0609F1": //ID
                        if (fsi.FieldType == "Long")
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "357FA9A67F0609F1")) continue;
                            ID = fsi.AsLong(); continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "357FA9A67F0609F1")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "357FA9A67F0609F1")) break;
                        }
                        break;
                    case "6F7FA9A2B20607D9": //Name
                        if (fsi.FieldType == "Long")
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "6F7FA9A2B20607D9")) continue;
                            Name_TagID = fsi.AsLong(); continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "6F7FA9A2B20607D9")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "6F7FA9A2B20607D9")) break;
                        }
                        break;
                    case "17976768E706B668": //Description
                        if (fsi.FieldType == "Long")
                        {
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "17976768E706B668")) continue;
                            Description_TagID = fsi.AsLong(); continue;
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "17976768E706B668")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "17976768E706B668")) break;
                        }
                        break;
                    // MoralChoices uses the same list handling as Biomes.
                    case "263AE40CC5022EC6": //MoralChoices
                        if ((fsi.ListType == "List") && (fsi.FieldType == "Class") && (fsi.ClassID == "363AE2CF4202199E"))
                        {
                            fsi = sr.Read(); //Count
                            int.TryParse(fsi.Value, out int count);
                            MoralChoices = new List<MoralChoice>(new MoralChoice[count]);
                            for (int j = 0; j < count; j++)
                            {
                                fsi = sr.Read(); //Value
                                if ((fsi.Mode == 'E') && (fsi.FieldID == "263AE40CC5022EC6")) break;
                                MoralChoice obj = null;
                                long objID = 0;
                                uint hashnum = 0;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) long.TryParse(fsi.StaticID, out objID);
                                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                    obj = (MoralChoice)ClassCreator.StaticObjects[objID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0"))
                                        uint.TryParse(fsi.Hash, out hashnum);
                                    if ((hashnum != 0) && sr.Exists(hashnum))
                                        obj = (MoralChoice)sr.Objects[hashnum];
                                    else
                                    if (fsi.Mode != 'P')
                                    {
                                        obj = new MoralChoice();
                                        if (hashnum != 0) sr.Objects[hashnum] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                MoralChoices[j] = obj;
                            }
                        }
                        if ((fsi.Mode == 'E') && (fsi.FieldID == "263AE40CC5022EC6")) continue;
                        while (!sr.EndFile)
                        {
                            fsi = sr.Read();
                            if ((fsi.Mode == 'E') && (fsi.FieldID == "263AE40CC5022EC6")) break;
                        }
                        break;
                    // Unknown FieldIDs are ignored one item at a time. A nested group under an
                    // unknown id is therefore walked item by item rather than skipped as a whole.
                    default:
                        continue;
                }
            }
        }
        /// <summary>
        /// Parses the text, takes the object named MoralStoryType under the root, and applies it as
        /// a patch only when it has fields. Once a root exists, it is freed whether or not the
        /// patch succeeds, and exceptions are rethrown to the caller.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                // Text with no root object leaves this object unchanged.
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("MoralStoryType");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            LoadMod(ri);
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
        /// Applies a patch where only keys present in the item change this object. Single
        /// references with ValueID are relinked to the object with that id in
        /// ClassCreator.AllStaticObjects. List elements are matched one by one on StaticObjectID.
        /// Scalar keys overwrite the matching member.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            Int64 objId = 0;
            ReadItem objRef = null;
            ReadItem objSubItems = null;


            // Without a Group key, Group is left alone.
            if (sr.Exists("Group"))
            {
                objRef = sr.ReadObject("Group");
                if (objRef != null)
                {
                    // ValueID names the replacement object by static id.
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        // An id of 0, or one missing from AllStaticObjects, leaves Group
                        // unchanged.
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            Group = (clLocationGroup)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        // Without a ValueID, the current Group is asked to patch itself. It is
                        // passed this object's item sr rather than the Group sub-item.
                        Group.LoadMod(sr);
                    }
                }
            }
            // Each sub-field names an element by StaticObjectID, and entries without one, or with
            // 0, are ignored. A matching existing element is patched in place. Otherwise a new
            // clBiomeType is built from the entry, appended, and registered under that id in both
            // StaticObjects and AllStaticObjects. Elements are never removed or reordered.
            objSubItems = sr.ReadObject("Biomes");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    // A missing StaticObjectID leaves childId at 0, and that entry is skipped.
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        clBiomeType child = null;
                        // Linear search by Static_ObjectID; if ids repeat, the first match is
                        // used.
                        foreach (var itemChild in Biomes)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        // Existing elements are patched in place and keep their list position.
                        if (child != null)
                            child.LoadMod(item.Value);
                        else if (sr.Exists("Biomes"))
                        {
                            // The new child is patched from the entry before it is added and
                            // registered.
                            child = new clBiomeType();
                            child.LoadMod(item.Value);
                            Biomes.Add(child);

                            if (item.Value.Exists("StaticObjectID"))
                            {
                                // The id is assigned after the child's own LoadMod has run, then
                                // used to register it in both static tables. A later lookup or
                                // patch can then find it by that id.
                                child.clBiomeType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[child.clBiomeType_ObjectID] = child;
                                ClassCreator.AllStaticObjects[child.clBiomeType_ObjectID] = child;
                            }
                        }
                    }
                }
            }
            // ProhibitedRealms is patched the same way, with CreatureRealm elements.
            objSubItems = sr.ReadObject("ProhibitedRealms");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        CreatureRealm child = null;
                        foreach (var itemChild in ProhibitedRealms)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        if (child != null)
                            child.LoadMod(item.Value);
                        else if (sr.Exists("ProhibitedRealms"))
                        {
                            child = new CreatureRealm();
                            child.LoadMod(item.Value);
                            ProhibitedRealms.Add(child);

                            if (item.Value.Exists("StaticObjectID"))
                            {
                                child.CreatureRealm_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[child.CreatureRealm_ObjectID] = child;
                                ClassCreator.AllStaticObjects[child.CreatureRealm_ObjectID] = child;
                            }
                        }
                    }
                }
            }
            // Scalar keys overwrite their member only when present.
            if (sr.Exists("ShowOnMap"))
                ShowOnMap = sr.ReadBoolean("ShowOnMap");

            // AreaType is relinked or patched like Group.
            if (sr.Exists("AreaType"))
            {
                objRef = sr.ReadObject("AreaType");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            AreaType = (AreaType)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        AreaType.LoadMod(sr);
                    }
                }
            }
            // HexEffects is patched with the same element rules as Biomes.
            objSubItems = sr.ReadObject("HexEffects");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        HexEffectType child = null;
                        foreach (var itemChild in HexEffects)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        if (child != null)
                            child.LoadMod(item.Value);
                        else if (sr.Exists("HexEffects"))
                        {
                            child = new HexEffectType();
                            child.LoadMod(item.Value);
                            HexEffects.Add(child);

                            if (item.Value.Exists("StaticObjectID"))
                            {
                                child.HexEffectType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[child.HexEffectType_ObjectID] = child;
                                ClassCreator.AllStaticObjects[child.HexEffectType_ObjectID] = child;
                            }
                        }
                    }
                }
            }
            // EncounterEntity is relinked or patched like Group.
            if (sr.Exists("EncounterEntity"))
            {
                objRef = sr.ReadObject("EncounterEntity");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        EncounterEntity.LoadMod(sr);
                    }
                }
            }
            if (sr.Exists("HasDiscovery"))
                HasDiscovery = sr.ReadBoolean("HasDiscovery");

            if (sr.Exists("DestroyedLocation"))
            {
                objRef = sr.ReadObject("DestroyedLocation");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        DestroyedLocation.LoadMod(sr);
                    }
                }
            }
            // Long keys hold the raw tag or id value.
            if (sr.Exists("EngageMessage"))
                EngageMessage_TagID = sr.ReadInt64("EngageMessage");
            if (sr.Exists("NeedProtection"))
                NeedProtection = sr.ReadBoolean("NeedProtection");

            if (sr.Exists("SpawnProtection"))
            {
                objRef = sr.ReadObject("SpawnProtection");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[objId];
                    }
                    else
                    {
                        SpawnProtection.LoadMod(sr);
                    }
                }
            }
            // A patch can change ID directly.
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");

            if (sr.Exists("Name"))
                Name_TagID = sr.ReadInt64("Name");

            if (sr.Exists("Description"))
                Description_TagID = sr.ReadInt64("Description");

            // MoralChoices is patched with the same element rules as Biomes; new choices are
            // registered as static objects.
            objSubItems = sr.ReadObject("MoralChoices");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        MoralChoice child = null;
                        foreach (var itemChild in MoralChoices)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        if (child != null)
                            child.LoadMod(item.Value);
                        else if (sr.Exists("MoralChoices"))
                        {
                            child = new MoralChoice();
                            child.LoadMod(item.Value);
                            MoralChoices.Add(child);

                            if (item.Value.Exists("StaticObjectID"))
                            {
                                child.MoralChoice_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[child.MoralChoice_ObjectID] = child;
                                ClassCreator.AllStaticObjects[child.MoralChoice_ObjectID] = child;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod to the MoralStoryType
        /// object.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("MoralStoryType");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            InitMod(ri);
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
        /// A narrower pass than LoadMod. It relinks single references given by ValueID, and
        /// forwards InitMod to list elements already present whose Static_ObjectID matches. It sets
        /// no scalar members, never adds elements, and never patches a single reference in place.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            Int64 objId = 0;
            ReadItem objRef = null;
            ReadItem objSubItems = null;


            // Only a ValueID that resolves in AllStaticObjects changes Group. Any other content
            // under the key is ignored.
            if (sr.Exists("Group"))
            {
                objRef = sr.ReadObject("Group");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            Group = (clLocationGroup)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            // Entries without a matching existing element are ignored here, unlike LoadMod.
            objSubItems = sr.ReadObject("Biomes");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        clBiomeType child = null;
                        foreach (var itemChild in Biomes)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        // Forwards InitMod, not LoadMod, to the matched element.
                        if (child != null)
                            child.InitMod(item.Value);
                    }
                }
            }
            objSubItems = sr.ReadObject("ProhibitedRealms");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        CreatureRealm child = null;
                        foreach (var itemChild in ProhibitedRealms)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        if (child != null)
                            child.InitMod(item.Value);
                    }
                }
            }
            // Same relinking rule as Group.
            if (sr.Exists("AreaType"))
            {
                objRef = sr.ReadObject("AreaType");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            AreaType = (AreaType)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            objSubItems = sr.ReadObject("HexEffects");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        HexEffectType child = null;
                        foreach (var itemChild in HexEffects)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        if (child != null)
                            child.InitMod(item.Value);
                    }
                }
            }
            if (sr.Exists("EncounterEntity"))
            {
                objRef = sr.ReadObject("EncounterEntity");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            if (sr.Exists("DestroyedLocation"))
            {
                objRef = sr.ReadObject("DestroyedLocation");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            if (sr.Exists("SpawnProtection"))
            {
                objRef = sr.ReadObject("SpawnProtection");
                if (objRef != null)
                {
                    if (objRef.Exists("ValueID"))
                    {
                        objId = objRef.ReadInt64("ValueID");
                        if (objId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objId))
                            SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[objId];
                    }
                }
            }
            // MoralChoices elements get InitMod only when they already exist with a matching id.
            objSubItems = sr.ReadObject("MoralChoices");
            if (objSubItems != null)
            {
                foreach (var item in objSubItems.Fields)
                {
                    Int64 childId = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        childId = item.Value.ReadInt64("StaticObjectID");
                    if (childId != 0)
                    {
                        MoralChoice child = null;
                        foreach (var itemChild in MoralChoices)
                        {
                            if (itemChild.Static_ObjectID == childId)
                            {
                                child = itemChild;
                                break;
                            }
                        }
                        if (child != null)
                            child.InitMod(item.Value);
                    }
                }
            }
        }
        /// <summary>
        /// An empty tag falls back to the class name. Returns the writer's text once the object is
        /// written.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            // Replaced here as well as in the writer overload, so the returned text always names
            // the object.
            if (tag_name == "") tag_name = "MoralStoryType";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes a named object: a ClassID number that Deserialize checks, then the fields. A
        /// single reference to a registered object writes '&lt;field&gt;.ObjectID'. Any other
        /// reference writes '&lt;field&gt;.Hash' and, on its first appearance in this writer, a
        /// nested object with the field's name. Lists become a sub-object with Count and per-index
        /// keys such as 'Biomes[0].ObjectID'. Null references and null elements write nothing.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "MoralStoryType";
            if (sw == null)
            {
                sw = new GStringWriter();
            }
            // Opens the object under tag_name, which the static Deserialize looks up by the same
            // name.
            sw.WriteObject(tag_name);
            // Deserialize(string, ...) fills the object only when this exact value is read back.
            sw.WriteField("ClassID", 8519366941259982095);
            // The static test uses clLocationGroup_ObjectID, as Save does.
            if (Group != null)
            {
                if (Group.clLocationGroup_ObjectID != 0)
                    sw.WriteField("Group.ObjectID", Group.clLocationGroup_ObjectID);
                else
                {
                    // The hash is written even when the body follows, so Deserialize can register
                    // the object under it and later hash-only references can find it.
                    sw.WriteField("Group.Hash", Group.GetHashCode());
                    if (!sw.ObjSet.Contains(Group.GetHashCode()))
                    {
                        Group.Serialize(sw, "Group");
                        // Recorded after the nested object is written. Later references then write
                        // only the hash.
                        sw.ObjSet.Add(Group.GetHashCode());
                    }
                }
            }
            // A null list writes nothing, and Deserialize then leaves it as the empty list from
            // its reset.
            if (Biomes != null)
            {
                sw.WriteObject("Biomes");
                sw.WriteField("Count", Biomes.Count);
                for (int i = 0; i < Biomes.Count; i++)
                {
                    if (Biomes[i] != null)
                    {
                        // A null element writes no key for its index, and Deserialize leaves that
                        // slot null.
                        if (Biomes[i].clBiomeType_ObjectID != 0)
                            sw.WriteField("Biomes[" + i + "].ObjectID", Biomes[i].clBiomeType_ObjectID);
                        else
                        {
                            sw.WriteField("Biomes[" + i + "].Hash", Biomes[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
                            {
                                Biomes[i].Serialize(sw, "Biomes[" + i + "]");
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
                            sw.WriteField("ProhibitedRealms[" + i + "].ObjectID", ProhibitedRealms[i].CreatureRealm_ObjectID);
                        else
                        {
                            sw.WriteField("ProhibitedRealms[" + i + "].Hash", ProhibitedRealms[i].GetHashCode());
                            if (!sw.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
                            {
                                ProhibitedRealms[i].Serialize(sw, "ProhibitedRealms[" + i + "]");
                                sw.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("ProhibitedRealms");
            }
            // Bools and Int64 values are written whatever their value here, unlike Save.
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
                            sw.WriteField("HexEffects[" + i + "].ObjectID", HexEffects[i].HexEffectType_ObjectID);
                        else
                        {
                            sw.WriteField("HexEffects[" + i + "].Hash", HexEffects[i].GetHashCode());
                            if (!sw.ObjSet.Contains(HexEffects[i].GetHashCode()))
                            {
                                HexEffects[i].Serialize(sw, "HexEffects[" + i + "]");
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
            // The tag id is written under the EngageMessage key.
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
            // ID is written as is, so Deserialize restores the same ID.
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            // MoralChoices follows the same list layout as Biomes.
            if (MoralChoices != null)
            {
                sw.WriteObject("MoralChoices");
                sw.WriteField("Count", MoralChoices.Count);
                for (int i = 0; i < MoralChoices.Count; i++)
                {
                    if (MoralChoices[i] != null)
                    {
                        if (MoralChoices[i].MoralChoice_ObjectID != 0)
                            sw.WriteField("MoralChoices[" + i + "].ObjectID", MoralChoices[i].MoralChoice_ObjectID);
                        else
                        {
                            sw.WriteField("MoralChoices[" + i + "].Hash", MoralChoices[i].GetHashCode());
                            if (!sw.ObjSet.Contains(MoralChoices[i].GetHashCode()))
                            {
                                MoralChoices[i].Serialize(sw, "MoralChoices[" + i + "]");
                                sw.ObjSet.Add(MoralChoices[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("MoralChoices");
            }


            // Closes the object; the closing name must match the one opened above.
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when there is no root, or no object named tag_name that has fields. When
        /// the ClassID read back differs from the constant Serialize writes, the result is a new
        /// object with nothing loaded, not null. isStatic is passed down to control static
        /// registration.
        /// </summary>
        public static MoralStoryType Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "MoralStoryType";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // An object with no fields counts as absent and gives null below.
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            MoralStoryType obj = new MoralStoryType();
                            // A mismatched ClassID skips Deserialize, but the empty object is
                            // still returned.
                            if (ri.ReadInt64("ClassID") == 8519366941259982095)
                                obj.Deserialize(ri, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {

                        throw e;
                    }
                    finally
                    {
                        // The root is freed whether or not reading succeeded.
                        sr.RootObject.Free();
                    }
                }
            }
            // Reached when the text has no root or no usable object under tag_name.
            return null;
        }
        /// <summary>
        /// Resets every reference to null and every list to empty first, so fields missing from the
        /// item end up in that state; a null item leaves just the reset. Nested objects are found
        /// by '.ObjectID' in ClassCreator.StaticObjects, by '.Hash' through the reader's shared
        /// Objects table, or built fresh from the named sub-object.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // This reset runs before the null check, so even a null item clears the references and
            // empties the lists.
            Group = null;
            Biomes = new List<clBiomeType>();
            ProhibitedRealms = new List<CreatureRealm>();
            AreaType = null;
            HexEffects = new List<HexEffectType>();
            EncounterEntity = null;
            DestroyedLocation = null;
            SpawnProtection = null;
            MoralChoices = new List<MoralChoice>();
            // The scalars are not reset and keep their old values when sr is null.
            if (sr != null)
            {
                int hashNum = 0;
                Int64 objID = 0;
                ReadItem readItem = null;
                // With isStatic, a StaticObjectID entry makes this a static object and registers
                // it in AllStaticObjects, unless that id is already taken. In that case the
                // earlier object stays registered and this one only takes the id.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    MoralStoryType_ObjectID = sr.ReadInt64("StaticObjectID");
                    // An id of 0 is never registered.
                    if (MoralStoryType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MoralStoryType_ObjectID))
                    {
                        ClassCreator.AllStaticObjects[MoralStoryType_ObjectID] = this;
                    }
                }

                // An ObjectID key takes priority over a hash or sub-object for the same field.
                if (sr.Exists("Group.ObjectID"))
                {
                    objID = sr.ReadInt64("Group.ObjectID");
                    // An ObjectID with no registered target leaves Group null from the reset
                    // above.
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        Group = (clLocationGroup)ClassCreator.StaticObjects[objID];
                }
                else if (sr.Exists("Group") || sr.Exists("Group.Hash"))
                {
                    // A hash already registered by this reader is reused. Otherwise the object is
                    // read from the 'Group' sub-item and then registered under the hash when that
                    // hash is nonzero.
                    hashNum = sr.ReadInt32("Group.Hash");
                    if (hashNum != 0 && sr.StringReader.Exists(hashNum))
                        Group = (clLocationGroup)sr.StringReader.Objects[hashNum];
                    else
                    {
                        Group = new clLocationGroup();
                        readItem = sr.ReadObject("Group");
                        Group.Deserialize(readItem, isStatic);
                        // Registered only after its own Deserialize returns, so the shared table
                        // learns of it only once it is fully read.
                        if (hashNum != 0) sr.StringReader.Objects[hashNum] = Group;
                    }
                }
                // A missing Biomes sub-object leaves the empty list from the reset.
                readItem = sr.ReadObject("Biomes");
                if (readItem != null)
                {
                    // Count sets the list length even when fewer element keys are present.
                    int count = readItem.ReadInt32("Count");
                    // Pre-sized with nulls. An index with none of the ObjectID, Hash or sub-object
                    // keys stays null, matching Serialize, which writes nothing for null elements.
                    // Example: Count 3 with keys only for indices 0 and 2 gives [x, null, y].
                    Biomes = new List<clBiomeType>(new clBiomeType[count]);
                    for (int i = 0; i < count; i++)
                    {
                        // An element's keys carry its index inside the list's sub-object.
                        if (readItem.Exists("Biomes[" + i + "].ObjectID"))
                        {
                            objID = readItem.ReadInt64("Biomes[" + i + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                Biomes[i] = (clBiomeType)ClassCreator.StaticObjects[objID];
                        }
                        else if (readItem.Exists("Biomes[" + i + "]") || readItem.Exists("Biomes[" + i + "].Hash"))
                        {
                            // The same reuse-or-build rule as single references, scoped to the
                            // reader's shared Objects table.
                            hashNum = readItem.ReadInt32("Biomes[" + i + "].Hash");
                            if (hashNum != 0 && readItem.StringReader.Exists(hashNum))
                                Biomes[i] = (clBiomeType)readItem.StringReader.Objects[hashNum];
                            else
                            {
                                // The element is built and filled before being registered under
                                // its hash.
                                Biomes[i] = new clBiomeType();
                                ReadItem childItem = readItem.ReadObject("Biomes[" + i + "]");
                                Biomes[i].Deserialize(childItem, isStatic);
                                if (hashNum != 0) readItem.StringReader.Objects[hashNum] = Biomes[i];
                            }
                        }
                    }
                }
                readItem = sr.ReadObject("ProhibitedRealms");
                if (readItem != null)
                {
                    int count = readItem.ReadInt32("Count");
                    ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (readItem.Exists("ProhibitedRealms[" + i + "].ObjectID"))
                        {
                            objID = readItem.ReadInt64("ProhibitedRealms[" + i + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                ProhibitedRealms[i] = (CreatureRealm)ClassCreator.StaticObjects[objID];
                        }
                        else if (readItem.Exists("ProhibitedRealms[" + i + "]") || readItem.Exists("ProhibitedRealms[" + i + "].Hash"))
                        {
                            hashNum = readItem.ReadInt32("ProhibitedRealms[" + i + "].Hash");
                            if (hashNum != 0 && readItem.StringReader.Exists(hashNum))
                                ProhibitedRealms[i] = (CreatureRealm)readItem.StringReader.Objects[hashNum];
                            else
                            {
                                ProhibitedRealms[i] = new CreatureRealm();
                                ReadItem childItem = readItem.ReadObject("ProhibitedRealms[" + i + "]");
                                ProhibitedRealms[i].Deserialize(childItem, isStatic);
                                if (hashNum != 0) readItem.StringReader.Objects[hashNum] = ProhibitedRealms[i];
                            }
                        }
                    }
                }
                // Scalar members are read without an Exists check, unlike the references.
                ShowOnMap = sr.ReadBoolean("ShowOnMap");
                if (sr.Exists("AreaType.ObjectID"))
                {
                    objID = sr.ReadInt64("AreaType.ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        AreaType = (AreaType)ClassCreator.StaticObjects[objID];
                }
                else if (sr.Exists("AreaType") || sr.Exists("AreaType.Hash"))
                {
                    hashNum = sr.ReadInt32("AreaType.Hash");
                    if (hashNum != 0 && sr.StringReader.Exists(hashNum))
                        AreaType = (AreaType)sr.StringReader.Objects[hashNum];
                    else
                    {
                        AreaType = new AreaType();
                        ReadItem childItem = sr.ReadObject("AreaType");
                        AreaType.Deserialize(childItem, isStatic);
                        if (hashNum != 0) sr.StringReader.Objects[hashNum] = AreaType;
                    }
                }
                readItem = sr.ReadObject("HexEffects");
                if (readItem != null)
                {
                    int count = readItem.ReadInt32("Count");
                    HexEffects = new List<HexEffectType>(new HexEffectType[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (readItem.Exists("HexEffects[" + i + "].ObjectID"))
                        {
                            objID = readItem.ReadInt64("HexEffects[" + i + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                HexEffects[i] = (HexEffectType)ClassCreator.StaticObjects[objID];
                        }
                        else if (readItem.Exists("HexEffects[" + i + "]") || readItem.Exists("HexEffects[" + i + "].Hash"))
                        {
                            hashNum = readItem.ReadInt32("HexEffects[" + i + "].Hash");
                            if (hashNum != 0 && readItem.StringReader.Exists(hashNum))
                                HexEffects[i] = (HexEffectType)readItem.StringReader.Objects[hashNum];
                            else
                            {
                                HexEffects[i] = new HexEffectType();
                                ReadItem childItem = readItem.ReadObject("HexEffects[" + i + "]");
                                HexEffects[i].Deserialize(childItem, isStatic);
                                if (hashNum != 0) readItem.StringReader.Objects[hashNum] = HexEffects[i];
                            }
                        }
                    }
                }
                if (sr.Exists("EncounterEntity.ObjectID"))
                {
                    objID = sr.ReadInt64("EncounterEntity.ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[objID];
                }
                else if (sr.Exists("EncounterEntity") || sr.Exists("EncounterEntity.Hash"))
                {
                    hashNum = sr.ReadInt32("EncounterEntity.Hash");
                    if (hashNum != 0 && sr.StringReader.Exists(hashNum))
                        EncounterEntity = (EncounterEntityType)sr.StringReader.Objects[hashNum];
                    else
                    {
                        EncounterEntity = new EncounterEntityType();
                        ReadItem childItem = sr.ReadObject("EncounterEntity");
                        EncounterEntity.Deserialize(childItem, isStatic);
                        if (hashNum != 0) sr.StringReader.Objects[hashNum] = EncounterEntity;
                    }
                }
                // HasDiscovery is read the same way as ShowOnMap.
                HasDiscovery = sr.ReadBoolean("HasDiscovery");
                if (sr.Exists("DestroyedLocation.ObjectID"))
                {
                    objID = sr.ReadInt64("DestroyedLocation.ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[objID];
                }
                else if (sr.Exists("DestroyedLocation") || sr.Exists("DestroyedLocation.Hash"))
                {
                    hashNum = sr.ReadInt32("DestroyedLocation.Hash");
                    if (hashNum != 0 && sr.StringReader.Exists(hashNum))
                        DestroyedLocation = (clLocationType)sr.StringReader.Objects[hashNum];
                    else
                    {
                        DestroyedLocation = new clLocationType();
                        ReadItem childItem = sr.ReadObject("DestroyedLocation");
                        DestroyedLocation.Deserialize(childItem, isStatic);
                        if (hashNum != 0) sr.StringReader.Objects[hashNum] = DestroyedLocation;
                    }
                }
                // The EngageMessage key holds the tag id.
                EngageMessage_TagID = sr.ReadInt64("EngageMessage");
                NeedProtection = sr.ReadBoolean("NeedProtection");
                if (sr.Exists("SpawnProtection.ObjectID"))
                {
                    objID = sr.ReadInt64("SpawnProtection.ObjectID");
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[objID];
                }
                else if (sr.Exists("SpawnProtection") || sr.Exists("SpawnProtection.Hash"))
                {
                    hashNum = sr.ReadInt32("SpawnProtection.Hash");
                    if (hashNum != 0 && sr.StringReader.Exists(hashNum))
                        SpawnProtection = (SpawnRuleList)sr.StringReader.Objects[hashNum];
                    else
                    {
                        SpawnProtection = new SpawnRuleList();
                        ReadItem childItem = sr.ReadObject("SpawnProtection");
                        SpawnProtection.Deserialize(childItem, isStatic);
                        if (hashNum != 0) sr.StringReader.Objects[hashNum] = SpawnProtection;
                    }
                }
                // ID comes straight from the text, so the loaded object keeps the serialized ID.
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                // MoralChoices is read last, with the same element rules as Biomes.
                readItem = sr.ReadObject("MoralChoices");
                if (readItem != null)
                {
                    int count = readItem.ReadInt32("Count");
                    MoralChoices = new List<MoralChoice>(new MoralChoice[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (readItem.Exists("MoralChoices[" + i + "].ObjectID"))
                        {
                            objID = readItem.ReadInt64("MoralChoices[" + i + "].ObjectID");
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                                MoralChoices[i] = (MoralChoice)ClassCreator.StaticObjects[objID];
                        }
                        else if (readItem.Exists("MoralChoices[" + i + "]") || readItem.Exists("MoralChoices[" + i + "].Hash"))
                        {
                            hashNum = readItem.ReadInt32("MoralChoices[" + i + "].Hash");
                            if (hashNum != 0 && readItem.StringReader.Exists(hashNum))
                                MoralChoices[i] = (MoralChoice)readItem.StringReader.Objects[hashNum];
                            else
                            {
                                MoralChoices[i] = new MoralChoice();
                                ReadItem childItem = readItem.ReadObject("MoralChoices[" + i + "]");
                                MoralChoices[i].Deserialize(childItem, isStatic);
                                if (hashNum != 0) readItem.StringReader.Objects[hashNum] = MoralChoices[i];
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
