/*
 * Holds an encounter entity's ID, tag IDs, six lists of related objects, a retreat time and a
 * passive flag, and converts it to and from five forms: packed dictionaries (Pack/UnPack), a
 * fixed-order binary stream (SerializeBin), a keyed binary stream read through the ReadField table
 * (SerializeBinVersionSafe), an item stream with progress counting (Save/Load/CalcMaxSize), and
 * named-field text with mod overlays (Serialize/Deserialize/LoadMod/InitMod). Most writers store a
 * list entry that has a static ID as that ID. Other entries are written in full once and then by
 * an identity number, and readers map those numbers back to built objects so sharing survives.
 * Each writer and reader pair must keep one field order.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Base Class for EncounterEntityType.
    /// </summary>
    public class EncounterEntityType : Asset, IPackable, IClonable
    {
			/// <summary>
			/// Invoked by the parameterless constructor with each new instance. The copy
			/// constructor does not chain to it, so copies from Clone, CloneObject and CloneParent
			/// are not reported. Objects built by UnPack, DeserializeObject,
			/// DeserializeObjectVersionSafe and Deserialize(string) are reported, before their
			/// fields are read.
			/// </summary>
			public static System.Action<EncounterEntityType> OnObjectCreated;

			/// <summary>
			/// Index of this object's entry in packList from the most recent Pack pass. While
			/// Pack_ID still equals that pass, further references to this object are written as the
			/// class name, "#" and this number instead of as a second entry.
			/// </summary>
			public int Pack_Num = 0; // Pack: 32 bits - Num, 1..2147483648
			/// <summary>
			/// Identifier of the pass that last packed this object, taken from the tick count
			/// PackObject passes down. Comparing it with the current pass tells Pack whether this
			/// object already has an entry, which keeps shared and cyclic references from being
			/// packed twice.
			/// </summary>
			public long Pack_ID = 0; // Pack: 64 bits - ID
            /// <summary>
            /// Backs Static_ObjectID, which Pack tests before expanding this object. Deserialize
            /// sets it from StaticObjectID only when isStatic is true, and the copy constructor
            /// leaves it at zero, so a copy is packed as an ordinary object.
            /// </summary>
            public long EncounterEntityType_ObjectID; // EncounterEntityType: 64 bits - UIN, Нечитаемый Object ID экземпляра класса, который может быть равен нулю.

        /// <summary>
        /// Filled once by the static constructor and shared by all instances. It maps each field
        /// key found in a keyed stream to the delegate that reads that field into an object.
        /// DeserializeFieldVersionSafe uses it to recognise fields, and a block whose keys are not
        /// in it is skipped, so a stream written with extra fields can still be read.
        /// </summary>
        private static Dictionary<string, DReadEncounterEntityTypeField> ReadField;
        /// <summary>
        /// Starts as an empty list. The binary readers set it to null when the stream holds the -1
        /// list marker, and the writers write -1 for null, so the binary forms keep null apart from
        /// empty. The first three entries are left out of SpecialEffects.
        /// </summary>
        public List<EncounterEffect> Effects = new List<EncounterEffect>();
        public List<EncounterAttack> Attacks = new List<EncounterAttack>();
        /// <summary>
        /// The copy constructor shares these entries with its source instead of copying them,
        /// whether or not they are static.
        /// </summary>
        public List<ConditionTokenType> Immune = new List<ConditionTokenType>();
        /// <summary>
        /// Pack and Save write it only when nonzero, so a reader that finds no value leaves it as
        /// it was, which is zero on a new object.
        /// </summary>
        public int TimeToRetreat; // 32 bits
        public List<Ability> StartAbilities = new List<Ability>();
        /// <summary>
        /// HasTag searches this list. The copy constructor shares its entries with the source
        /// rather than copying them.
        /// </summary>
        public List<StringValue> Tags = new List<StringValue>();
        /// <summary>
        /// Pack and Save write it only when true, so an absent value leaves the current one, which
        /// is false on a new object.
        /// </summary>
        public bool IsPassive; // 1 bit
        /// <summary>
        /// Like Effects, Attacks and StartAbilities, its non-static entries are duplicated by the
        /// copy constructor rather than shared.
        /// </summary>
        public List<ConditionToken> RetreatPenalty = new List<ConditionToken>();
        /// <summary>
        /// Falls back to an empty string when EditorObjectName is null, so callers do not get null
        /// back.
        /// </summary>
        public override string ToString()
        {
            return this.EditorObjectName ?? "";
        }

        /// <summary>
        /// Relies on List.Contains, so whether a given tag matches is decided by StringValue's
        /// Equals and not by position.
        /// </summary>
        public bool HasTag(StringValue tag)
        {
            return Tags.Contains(tag);
        }

        /// <summary>
        /// Специальные эффекты
        /// </summary>
        public List<EncounterEffect> SpecialEffects
        {
          get
          {
             // The result holds the entries from index 3 onward: with five effects, GetRange(3, 5
             // - 3) yields entries 3 and 4. With three or fewer effects an empty list is returned,
             // which also keeps GetRange from being called with a negative count, as it would be
             // for fewer than three.
             if( Effects.Count <= 3 )
                 return new List<EncounterEffect>();
              // GetRange builds a new list each time the property is read, so adding to or
              // removing from the result leaves Effects unchanged. The entries are the same
              // objects as in Effects.
              return Effects.GetRange(3, Effects.Count - 3);
          }
        }

        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID
        {
          get
          {
            // Exposes the type's own object ID through the inherited property that Pack tests on
            // this object and that the copy constructor and list writers test on list entries.
            return EncounterEntityType_ObjectID;
          }
        }

        /// <summary>
        /// Static Constructor add methods of read object fields to ReadField.
        /// </summary>
        static EncounterEntityType()
        {
            // Runs once, before the type is first used, so the table is complete before any keyed
            // stream is read.
            ReadField = new Dictionary<string, DReadEncounterEntityTypeField>();
            // The chained assignment stores one delegate under two keys: the hash of the field's
            // name and type text, and the hash of a numeric pair. SerializeBinVersionSafe writes
            // both hashes for each field, so a stream can be matched by either one.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (br, obj) =>
            {
                // The delegate reads only the 64-bit ID, which leaves the reader at the start of
                // the next field block.
                obj.ID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (br, obj) =>
            {
                // Name and Description are stored in this stream only as tag IDs.
                obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (br, obj) =>
            {
                obj.Description_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Effects", "List<EncounterEffect>")] = ReadField[Utils.GetHash(1117123677860024468L, 2125927960036131259L)] = (br, obj) =>
            {
                int n;
                int count;
                // A count of -1 marks a list that was null when written and sets the field to
                // null. A count of 0 builds a new empty list, so the two cases stay apart.
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Effects = null;
                    return;
                }
                obj.Effects = new List<EncounterEffect>();
                for (int j = 0; j < count; j++)
                {
                    // Each entry starts with an int: -1 for a null entry, or -2 for a static
                    // reference followed by a 64-bit ID. Any other value is the entry's identity
                    // number within this stream.
                    n = br.ReadInt32();
                    if (n == -1)
                    {
                        obj.Effects.Add((EncounterEffect)null);
                    }
                    else if (n == -2)
                    {
                        long obj2 = br.ReadInt64();
                        // A zero ID, or one missing from ClassCreator.StaticObjects, becomes a
                        // null entry rather than an error. The ID has already been read, so the
                        // next entry still starts in the right place.
                        if (obj2 != 0L && ClassCreator.StaticObjects.ContainsKey(obj2))
                        {
                            obj.Effects.Add((EncounterEffect)ClassCreator.StaticObjects[obj2]);
                        }
                        else
                        {
                            obj.Effects.Add((EncounterEffect)null);
                        }
                    }
                    else if (br.ContainReadObject(n))
                    {
                        // An identity already registered in this reader means the object was read
                        // earlier in the stream, so the same instance is added again and the
                        // writer's sharing is kept.
                        obj.Effects.Add((EncounterEffect)br.GetReadObject(n));
                    }
                    else
                    {
                        // On a first occurrence the stream holds the class name and then the data
                        // written by the object's SerializeBinVersionSafe. ClassCreator.Create
                        // builds an instance from the name, and a result that is not an
                        // EncounterEffect is added as a null entry.
                        EncounterEffect ftemp = ClassCreator.Create(br.ReadString()) as EncounterEffect;
                        if (ftemp != null)
                        {
                            // Registering the new object under its identity before its fields are
                            // read lets entries inside it that point back to the same identity
                            // resolve to this instance.
                            br.AddToReadObject(n, ftemp);
                            // Nested objects are read with the keyed reader because
                            // SerializeBinVersionSafe writes them with the keyed layout, and the
                            // plain and keyed layouts differ.
                            ftemp.DeserializeBinVersionSafe(br);
                        }
                        obj.Effects.Add(ftemp);
                    }
                }
            };
            // Uses the same entry markers and steps as the Effects delegate, with EncounterAttack
            // as the element type and Attacks as the field it sets.
            ReadField[Utils.GetHash("Attacks", "List<EncounterAttack>")] = ReadField[Utils.GetHash(2125964783508686201L, 4575922696172763059L)] = (br, obj) =>
            {
                int n;
                int count;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Attacks = null;
                    return;
                }
                obj.Attacks = new List<EncounterAttack>();
                for (int j = 0; j < count; j++)
                {
                    n = br.ReadInt32();
                    if (n == -1)
                    {
                        obj.Attacks.Add((EncounterAttack)null);
                    }
                    else if (n == -2)
                    {
                        long obj2 = br.ReadInt64();
                        if (obj2 != 0L && ClassCreator.StaticObjects.ContainsKey(obj2))
                        {
                            obj.Attacks.Add((EncounterAttack)ClassCreator.StaticObjects[obj2]);
                        }
                        else
                        {
                            obj.Attacks.Add((EncounterAttack)null);
                        }
                    }
                    else if (br.ContainReadObject(n))
                    {
                        obj.Attacks.Add((EncounterAttack)br.GetReadObject(n));
                    }
                    else
                    {
                        EncounterAttack ftemp = ClassCreator.Create(br.ReadString()) as EncounterAttack;
                        if (ftemp != null)
                        {
                            br.AddToReadObject(n, ftemp);
                            ftemp.DeserializeBinVersionSafe(br);
                        }
                        obj.Attacks.Add(ftemp);
                    }
                }
            };
            // Uses the same entry handling for immunities. An entry whose class name does not
            // create a ConditionTokenType is kept as a null slot, so later entries keep their
            // positions.
            ReadField[Utils.GetHash("Immune", "List<ConditionTokenType>")] = ReadField[Utils.GetHash(3443821690214239165L, 6304981671079182696L)] = (br, obj) =>
            {
                int n;
                int count;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Immune = null;
                    return;
                }
                obj.Immune = new List<ConditionTokenType>();
                for (int j = 0; j < count; j++)
                {
                    n = br.ReadInt32();
                    if (n == -1)
                    {
                        obj.Immune.Add((ConditionTokenType)null);
                    }
                    else if (n == -2)
                    {
                        long obj2 = br.ReadInt64();
                        if (obj2 != 0L && ClassCreator.StaticObjects.ContainsKey(obj2))
                        {
                            obj.Immune.Add((ConditionTokenType)ClassCreator.StaticObjects[obj2]);
                        }
                        else
                        {
                            obj.Immune.Add((ConditionTokenType)null);
                        }
                    }
                    else if (br.ContainReadObject(n))
                    {
                        obj.Immune.Add((ConditionTokenType)br.GetReadObject(n));
                    }
                    else
                    {
                        ConditionTokenType ftemp = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                        if (ftemp != null)
                        {
                            br.AddToReadObject(n, ftemp);
                            ftemp.DeserializeBinVersionSafe(br);
                        }
                        obj.Immune.Add(ftemp);
                    }
                }
            };
            // For a scalar field the delegate reads one 32-bit value, and the reader then stands
            // at the start of the next field block.
            ReadField[Utils.GetHash("TimeToRetreat", "int")] = ReadField[Utils.GetHash(2704612134079785637L, 1L)] = (br, obj) =>
            {
                obj.TimeToRetreat = br.ReadInt32();
            };
            // Start abilities use the same markers; a -2 entry resolves to the registered static
            // Ability, or to null if that ID is not registered.
            ReadField[Utils.GetHash("StartAbilities", "List<Ability>")] = ReadField[Utils.GetHash(6876158973238684970L, 1549457072735065385L)] = (br, obj) =>
            {
                int n;
                int count;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.StartAbilities = null;
                    return;
                }
                obj.StartAbilities = new List<Ability>();
                for (int j = 0; j < count; j++)
                {
                    n = br.ReadInt32();
                    if (n == -1)
                    {
                        obj.StartAbilities.Add((Ability)null);
                    }
                    else if (n == -2)
                    {
                        long obj2 = br.ReadInt64();
                        if (obj2 != 0L && ClassCreator.StaticObjects.ContainsKey(obj2))
                        {
                            obj.StartAbilities.Add((Ability)ClassCreator.StaticObjects[obj2]);
                        }
                        else
                        {
                            obj.StartAbilities.Add((Ability)null);
                        }
                    }
                    else if (br.ContainReadObject(n))
                    {
                        obj.StartAbilities.Add((Ability)br.GetReadObject(n));
                    }
                    else
                    {
                        Ability ftemp = ClassCreator.Create(br.ReadString()) as Ability;
                        if (ftemp != null)
                        {
                            br.AddToReadObject(n, ftemp);
                            ftemp.DeserializeBinVersionSafe(br);
                        }
                        obj.StartAbilities.Add(ftemp);
                    }
                }
            };
            // Tags are read with the same markers, so tags shared across objects in one stream
            // come back as one StringValue instance.
            ReadField[Utils.GetHash("Tags", "List<StringValue>")] = ReadField[Utils.GetHash(1090628166630401187L, 6806624919212973961L)] = (br, obj) =>
            {
                int n;
                int count;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Tags = null;
                    return;
                }
                obj.Tags = new List<StringValue>();
                for (int j = 0; j < count; j++)
                {
                    n = br.ReadInt32();
                    if (n == -1)
                    {
                        obj.Tags.Add((StringValue)null);
                    }
                    else if (n == -2)
                    {
                        long obj2 = br.ReadInt64();
                        if (obj2 != 0L && ClassCreator.StaticObjects.ContainsKey(obj2))
                        {
                            obj.Tags.Add((StringValue)ClassCreator.StaticObjects[obj2]);
                        }
                        else
                        {
                            obj.Tags.Add((StringValue)null);
                        }
                    }
                    else if (br.ContainReadObject(n))
                    {
                        obj.Tags.Add((StringValue)br.GetReadObject(n));
                    }
                    else
                    {
                        StringValue ftemp = ClassCreator.Create(br.ReadString()) as StringValue;
                        if (ftemp != null)
                        {
                            br.AddToReadObject(n, ftemp);
                            ftemp.DeserializeBinVersionSafe(br);
                        }
                        obj.Tags.Add(ftemp);
                    }
                }
            };
            // Reads the value that SerializeBinVersionSafe writes with bw.Write(IsPassive).
            ReadField[Utils.GetHash("IsPassive", "bool")] = ReadField[Utils.GetHash(5164549782706296100L, 3L)] = (br, obj) =>
            {
                obj.IsPassive = br.ReadBool();
            };
            // RetreatPenalty is the last of the eleven fields; its delegate uses the same markers,
            // with ConditionToken entries.
            ReadField[Utils.GetHash("RetreatPenalty", "List<ConditionToken>")] = ReadField[Utils.GetHash(2880177761446872698L, 8466713696906120586L)] = (br, obj) =>
            {
                int n;
                int count;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.RetreatPenalty = null;
                    return;
                }
                obj.RetreatPenalty = new List<ConditionToken>();
                for (int j = 0; j < count; j++)
                {
                    n = br.ReadInt32();
                    if (n == -1)
                    {
                        obj.RetreatPenalty.Add((ConditionToken)null);
                    }
                    else if (n == -2)
                    {
                        long obj2 = br.ReadInt64();
                        if (obj2 != 0L && ClassCreator.StaticObjects.ContainsKey(obj2))
                        {
                            obj.RetreatPenalty.Add((ConditionToken)ClassCreator.StaticObjects[obj2]);
                        }
                        else
                        {
                            obj.RetreatPenalty.Add((ConditionToken)null);
                        }
                    }
                    else if (br.ContainReadObject(n))
                    {
                        obj.RetreatPenalty.Add((ConditionToken)br.GetReadObject(n));
                    }
                    else
                    {
                        ConditionToken ftemp = ClassCreator.Create(br.ReadString()) as ConditionToken;
                        if (ftemp != null)
                        {
                            br.AddToReadObject(n, ftemp);
                            ftemp.DeserializeBinVersionSafe(br);
                        }
                        obj.RetreatPenalty.Add(ftemp);
                    }
                }
            };
        }

    /// <summary>
    /// Constructor
    /// </summary>
		public EncounterEntityType()
		{
			// Subscribers run after the field initializers have set the empty lists but before any
			// reader fills the object, so they see a blank instance.
			if (EncounterEntityType.OnObjectCreated != null)
				EncounterEntityType.OnObjectCreated(this);
		}
        /// <summary>
        /// Get list of Class fields.
        /// </summary>
        /// <param name="list">A list of all fields of a class EncounterEntityType</param>
        /// <param name="goInDeep">Ignored; the base list is always requested without going deep</param>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
			base.GetFieldList( list, false );
		}

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, this passes the caller's goInDeep value on to the base
            // unchanged.
            base.GetAbilityFieldList(list, goInDeep);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~EncounterEntityType()
        {

        }

        

        /// <summary>
        /// Copies the field values in already existing object.
        /// </summary>
        /// <param name="obj">Copied object</param>
        public void CopyFrom(EncounterEntityType obj)
        {
        // A null source leaves this object as it was.
        if(obj == null)
            return;
        // Copies ID and the two scalars by value but assigns the same List instances, so
        // afterwards both objects share each list and an Add or Clear on one shows in the other.
        // Name_TagID and Description_TagID are not copied.
        ID = obj.ID;
        Effects = obj.Effects;
        Attacks = obj.Attacks;
        Immune = obj.Immune;
        TimeToRetreat = obj.TimeToRetreat;
        StartAbilities = obj.StartAbilities;
        Tags = obj.Tags;
        IsPassive = obj.IsPassive;
        RetreatPenalty = obj.RetreatPenalty;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="obj">Copied Object.</param>
        public EncounterEntityType(EncounterEntityType obj)
        {
        // With a null source the constructor returns with only the field initializers applied and
        // no ID assigned here. OnObjectCreated is not raised on any path of this constructor,
        // because it does not chain to the parameterless one.
        if(obj == null)
            return;
                // The copy gets a new UIN instead of the source ID, and
                // EncounterEntityType_ObjectID stays zero, so Pack treats a copy of a static
                // object as an ordinary object.
                ID = Uin.NewUIN;
        Name_TagID = obj.Name_TagID;
        Description_TagID = obj.Description_TagID;
        // Each list is rebuilt as a new List with the same length and order: a null source list
        // stays null, and a null entry stays null at its position.
        if(obj.Effects != null)
        {
            Effects = new List<EncounterEffect>();
            for(int i = 0; i < obj.Effects.Count; i++)
            {
                if(obj.Effects[i] != null)
                {
                    // An entry registered in ClassCreator.StaticObjects under its Static_ObjectID
                    // is shared as the same instance. Any other effect is passed to
                    // EncounterEffect's copy constructor.
                    if(ClassCreator.StaticObjects.ContainsKey(obj.Effects[i].Static_ObjectID))
                        Effects.Add(obj.Effects[i]);
                    else
                        Effects.Add(new EncounterEffect(obj.Effects[i]));
                }
                else
                {
                Effects.Add(null);
                }
            }
        }
        else
        {
            Effects = null;
        }
        // Attacks follow the same split: registered static attacks are shared, and the others are
        // passed through the EncounterAttack copy constructor.
        if(obj.Attacks != null)
        {
            Attacks = new List<EncounterAttack>();
            for(int i = 0; i < obj.Attacks.Count; i++)
            {
                if(obj.Attacks[i] != null)
                {
                    if(ClassCreator.StaticObjects.ContainsKey(obj.Attacks[i].Static_ObjectID))
                        Attacks.Add(obj.Attacks[i]);
                    else
                        Attacks.Add(new EncounterAttack(obj.Attacks[i]));
                }
                else
                {
                Attacks.Add(null);
                }
            }
        }
        else
        {
            Attacks = null;
        }
        if(obj.Immune != null)
        {
            Immune = new List<ConditionTokenType>();
            for(int i = 0; i < obj.Immune.Count; i++)
            {
                if(obj.Immune[i] != null)
                {
                    // Both branches add the source entry itself, so every non-null Immune entry is
                    // shared with the source, static or not.
                    if(ClassCreator.StaticObjects.ContainsKey(obj.Immune[i].Static_ObjectID))
                        Immune.Add(obj.Immune[i]);
                    else
                        Immune.Add(obj.Immune[i]);
                }
                else
                {
                Immune.Add(null);
                }
            }
        }
        else
        {
            Immune = null;
        }
        TimeToRetreat = obj.TimeToRetreat;
        if(obj.StartAbilities != null)
        {
            StartAbilities = new List<Ability>();
            for(int i = 0; i < obj.StartAbilities.Count; i++)
            {
                if(obj.StartAbilities[i] != null)
                {
                    // Registered static abilities are shared; other abilities go through the
                    // Ability copy constructor.
                    if(ClassCreator.StaticObjects.ContainsKey(obj.StartAbilities[i].Static_ObjectID))
                        StartAbilities.Add(obj.StartAbilities[i]);
                    else
                        StartAbilities.Add(new Ability(obj.StartAbilities[i]));
                }
                else
                {
                StartAbilities.Add(null);
                }
            }
        }
        else
        {
            StartAbilities = null;
        }
        if(obj.Tags != null)
        {
            Tags = new List<StringValue>();
            for(int i = 0; i < obj.Tags.Count; i++)
            {
                if(obj.Tags[i] != null)
                {
                    // As with Immune, both branches add the same StringValue, so every non-null
                    // tag is shared with the source.
                    if(ClassCreator.StaticObjects.ContainsKey(obj.Tags[i].Static_ObjectID))
                        Tags.Add(obj.Tags[i]);
                    else
                        Tags.Add(obj.Tags[i]);
                }
                else
                {
                Tags.Add(null);
                }
            }
        }
        else
        {
            Tags = null;
        }
        IsPassive = obj.IsPassive;
        if(obj.RetreatPenalty != null)
        {
            RetreatPenalty = new List<ConditionToken>();
            for(int i = 0; i < obj.RetreatPenalty.Count; i++)
            {
                if(obj.RetreatPenalty[i] != null)
                {
                    // Registered static penalties are shared; the others go through the
                    // ConditionToken copy constructor.
                    if(ClassCreator.StaticObjects.ContainsKey(obj.RetreatPenalty[i].Static_ObjectID))
                        RetreatPenalty.Add(obj.RetreatPenalty[i]);
                    else
                        RetreatPenalty.Add(new ConditionToken(obj.RetreatPenalty[i]));
                }
                else
                {
                RetreatPenalty.Add(null);
                }
            }
        }
        else
        {
            RetreatPenalty = null;
        }
        }
        /// <summary>
        /// Clears this object to its blank default state.
        /// </summary>
        public override void Clear()
        {
            // Lists are emptied in place rather than replaced, so a list shared with another
            // object through CopyFrom is emptied for that object too. A null list stays null.
            if (Effects != null) Effects.Clear();
            if (Attacks != null) Attacks.Clear();
            if (Immune != null) Immune.Clear();
            TimeToRetreat = 0;
            if (StartAbilities != null) StartAbilities.Clear();
            if (Tags != null) Tags.Clear();
            IsPassive = false;
            if (RetreatPenalty != null) RetreatPenalty.Clear();

            base.Clear();
        }

        /// <summary>
        /// Clone this object.
        /// </summary>
        public EncounterEntityType Clone()
        {
            // Uses the copy constructor, so the clone gets a new ID, new lists and that
            // constructor's sharing rules for entries.
            return new EncounterEntityType(this);
        }

        public object CloneObject()
        {
            // Makes the same copy as Clone, returned as object.
            return new EncounterEntityType(this);
        }

        public Asset CloneParent()
        {
            // Makes the same copy as Clone, typed as Asset.
            return new EncounterEntityType(this);
        }

        public override List<Dictionary<string, object>> PackObject()
        {
            // Each call starts a new pack list and a new pass identifier from the current tick
            // count. Pack_ID values left by earlier passes then no longer match, and objects are
            // packed again into this list.
            List<Dictionary<string, object>> newPackList = new List<Dictionary<string, object>>();
            long packID = System.DateTime.Now.Ticks;
            // The root is packed first, so its entry is added to the empty list before any
            // child's. UnPackObject starts reading at entry 0.
            Pack( newPackList, packID );
            return newPackList;
        }

        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
			// The return value is a reference string made of the runtime class name, "#" and a
			// number, which the parent stores in its own list. The number is either a static ID or
			// an index into packList.
			string className = this.GetType().Name;
			// A static object registered in ClassCreator.StaticObjects gets no entry of its own:
			// the reference carries its static ID, and its fields are not packed.
			if( this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey( this.Static_ObjectID ))
			{
					return className + "#" + this.Static_ObjectID;
			};
           
			// An object already packed in this pass returns its existing index. This covers both
			// entries shared by several lists and references that lead back to an ancestor.
			if( this.Pack_ID == packID )
			{
                return className + "#" + this.Pack_Num;

			}
			// Создаем новый объект для запаковки
            var item = new Dictionary<string, object>();
			// поставить в очередь упаковки
			int newPackNum = Global.AddItem<Dictionary<string,object>>( packList, item );
			// установить локальные параметры
			this.Pack_ID = packID;
			// Pack_ID and Pack_Num are set before any child is packed. A child that leads back to
			// this object then meets the check above and gets a reference, instead of packing this
			// object again without end.
			this.Pack_Num = newPackNum;
            // занести параметры объекта в карту
			item[ "Pack_Num" ] = newPackNum;

			// Записать поля
			item[ "ID" ] = (this.ID).ToString();

			// Name and Description are packed as tag ID strings, and only when the Name and
			// Description properties are non-null. UnPack turns them back into numbers with
			// Convert.ToInt64.
			if( this.Name != null )
				item[ "Name" ] = Name_TagID.ToString();
			if( this.Description != null )
				item[ "Description" ] = Description_TagID.ToString();
			// A null list adds no key, and UnPack then leaves the constructor's empty list in
			// place, so a null list comes back empty.
			if( this.Effects != null )
			{ // Create JSON list
				// Создаем список
				List<object> Effects1 = new List<object>();
				// Для каждого объекта списка
				foreach( var value in this.Effects )
				{ // запаковать объект и занести его в запакованный список
					// Each entry's own Pack adds its fields to packList if needed and returns a
					// reference string, so this list holds only strings.
					Effects1.Add( value.Pack( packList, packID ) );
				}
				// занести запакованный список в секцию Effects
				item[ "Effects" ] = Effects1;
			}
			if( this.Attacks != null )
			{ // Create JSON list
				// Создаем список
				List<object> Attacks1 = new List<object>();
				// Для каждого объекта списка
				foreach( var value in this.Attacks )
				{ // запаковать объект и занести его в запакованный список
					Attacks1.Add( value.Pack( packList, packID ) );
				}
				// занести запакованный список в секцию Attacks
				item[ "Attacks" ] = Attacks1;
			}
			if( this.Immune != null )
			{ // Create JSON list
				// Создаем список
				List<object> Immune1 = new List<object>();
				// Для каждого объекта списка
				foreach( var value in this.Immune )
				{ // запаковать объект и занести его в запакованный список
					Immune1.Add( value.Pack( packList, packID ) );
				}
				// занести запакованный список в секцию Immune
				item[ "Immune" ] = Immune1;
			}
			// Zero is not written, because UnPack's new object already holds zero.
			if( TimeToRetreat != 0 )
				item[ "TimeToRetreat" ] = TimeToRetreat;

			if( this.StartAbilities != null )
			{ // Create JSON list
				// Создаем список
				List<object> StartAbilities1 = new List<object>();
				// Для каждого объекта списка
				foreach( var value in this.StartAbilities )
				{ // запаковать объект и занести его в запакованный список
					StartAbilities1.Add( value.Pack( packList, packID ) );
				}
				// занести запакованный список в секцию StartAbilities
				item[ "StartAbilities" ] = StartAbilities1;
			}
			if( this.Tags != null )
			{ // Create JSON list
				// Создаем список
				List<object> Tags1 = new List<object>();
				// Для каждого объекта списка
				foreach( var value in this.Tags )
				{ // запаковать объект и занести его в запакованный список
					Tags1.Add( value.Pack( packList, packID ) );
				}
				// занести запакованный список в секцию Tags
				item[ "Tags" ] = Tags1;
			}
			// Only true is written; UnPack keeps the default false when the key is missing.
			if( IsPassive == true )
				item[ "IsPassive" ] = IsPassive;

			if( this.RetreatPenalty != null )
			{ // Create JSON list
				// Создаем список
				List<object> RetreatPenalty1 = new List<object>();
				// Для каждого объекта списка
				foreach( var value in this.RetreatPenalty )
				{ // запаковать объект и занести его в запакованный список
					RetreatPenalty1.Add( value.Pack( packList, packID ) );
				}
				// занести запакованный список в секцию RetreatPenalty
				item[ "RetreatPenalty" ] = RetreatPenalty1;
			}
			// вернуть объект в виде строки
			return className + "#" + newPackNum;


        }

        public static EncounterEntityType UnPackObject( List<Dictionary<string, object>> packList )
        {
            // An empty or null list, or a null first entry, yields null. Otherwise a fresh index
            // table is created for this call, so objects shared within this packed data are
            // rebuilt once.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                // Id 0 selects the first entry, where PackObject put the root.
                return (EncounterEntityType)UnPack( packList, 0, objList );
            };
            return null;
        }

        public static object UnPack( List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList )
        {
		// An id with any of its high 32 bits set is a static object ID, not a list index, and it
		// resolves only through ClassCreator.StaticObjects, giving null when unknown. For example,
		// 5 is index 5, while 4294967301 (1 shifted left 32, plus 5) is looked up as a static ID.
		if( (id >> 32) != 0 )
		{
			if( ClassCreator.StaticObjects.ContainsKey( id ) )
				return ClassCreator.StaticObjects[id];
			return null;
		}

		// The low 32 bits are the pack index. objList maps indexes already rebuilt in this call to
		// their objects, so a second reference to the same index returns the same instance.
		int num = (int)id;
		object obj;
		if( objList.TryGetValue( num, out obj ) )
			return obj;
    
		// Проверка на пределы списка
		if( num < packList.Count ) 
		{
			// наполуч.запакованный объект
			var rObj = packList[ num ];
			// создать его локальный объект
			var item = new EncounterEntityType();
			// The new object is cached before its fields are read, so a list entry that leads back
			// to this index returns this object rather than building another.
			objList[ num ] = item;
			// извлечь параметры объекта из карты
			if( rObj.TryGetValue( "Pack_Num", out obj ) )
				item.Pack_Num = Convert.ToInt32( obj );

			// Читать поля
			if( rObj.TryGetValue( "ID", out obj ) )
				item.ID = Convert.ToInt64( obj );

			// Name and Description arrive as the tag ID strings Pack wrote, and Convert.ToInt64
			// parses them back to numbers.
			if( rObj.TryGetValue( "Name", out obj ) )
                item.Name_TagID = Convert.ToInt64(obj);
			if( rObj.TryGetValue( "Description", out obj ) )
                item.Description_TagID = Convert.ToInt64(obj);

			// A present key replaces the constructor's empty list with a list built from the
			// packed references; an absent key leaves it empty.
			if( rObj.TryGetValue( "Effects", out obj ) )
			{ // Create var object as copy packed list
				// The value must be the List<object> that Pack wrote. Each reference is rebuilt by
				// ClassCreator.UnPack, and the same packList and objList are passed on.
				List<object> aEffects = (List<object>)obj;
				// Create classList
                item.Effects = new List<EncounterEffect>( aEffects.Count );
				// for each packed object
				foreach( var value in aEffects )
				{ // Create local object from packed item "value"
					item.Effects.Add( (EncounterEffect) ClassCreator.UnPack( value, packList, objList ) );
				}
			}
			if( rObj.TryGetValue( "Attacks", out obj ) )
			{ // Create var object as copy packed list
				List<object> aAttacks = (List<object>)obj;
				// Create classList
                item.Attacks = new List<EncounterAttack>( aAttacks.Count );
				// for each packed object
				foreach( var value in aAttacks )
				{ // Create local object from packed item "value"
					item.Attacks.Add( (EncounterAttack) ClassCreator.UnPack( value, packList, objList ) );
				}
			}
			if( rObj.TryGetValue( "Immune", out obj ) )
			{ // Create var object as copy packed list
				List<object> aImmune = (List<object>)obj;
				// Create classList
                item.Immune = new List<ConditionTokenType>( aImmune.Count );
				// for each packed object
				foreach( var value in aImmune )
				{ // Create local object from packed item "value"
					item.Immune.Add( (ConditionTokenType) ClassCreator.UnPack( value, packList, objList ) );
				}
			}
			if( rObj.TryGetValue( "TimeToRetreat", out obj ) )
			    item.TimeToRetreat = Convert.ToInt32( obj );

			if( rObj.TryGetValue( "StartAbilities", out obj ) )
			{ // Create var object as copy packed list
				List<object> aStartAbilities = (List<object>)obj;
				// Create classList
                item.StartAbilities = new List<Ability>( aStartAbilities.Count );
				// for each packed object
				foreach( var value in aStartAbilities )
				{ // Create local object from packed item "value"
					item.StartAbilities.Add( (Ability) ClassCreator.UnPack( value, packList, objList ) );
				}
			}
			if( rObj.TryGetValue( "Tags", out obj ) )
			{ // Create var object as copy packed list
				List<object> aTags = (List<object>)obj;
				// Create classList
                item.Tags = new List<StringValue>( aTags.Count );
				// for each packed object
				foreach( var value in aTags )
				{ // Create local object from packed item "value"
					item.Tags.Add( (StringValue) ClassCreator.UnPack( value, packList, objList ) );
				}
			}
			if( rObj.TryGetValue( "IsPassive", out obj ) )
			    item.IsPassive = Convert.ToBoolean( obj );

			if( rObj.TryGetValue( "RetreatPenalty", out obj ) )
			{ // Create var object as copy packed list
				List<object> aRetreatPenalty = (List<object>)obj;
				// Create classList
                item.RetreatPenalty = new List<ConditionToken>( aRetreatPenalty.Count );
				// for each packed object
				foreach( var value in aRetreatPenalty )
				{ // Create local object from packed item "value"
					item.RetreatPenalty.Add( (ConditionToken) ClassCreator.UnPack( value, packList, objList ) );
				}
			}
			// return local object
			return item;
		}
		// An index at or past the end of packList yields null.
		return null;
        }

        /// <summary>
        /// Serialize object to binary file.
        /// </summary>
        /// <param name="fileName">Name of File</param>
        public override void SerializeToBinFile(string fileName)
        {
            // Writes whatever SerializeBin returns. That output is raw.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Serialize object to binary file with zip.
        /// </summary>
        /// <param name="fileName">Name of File</param>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compresses the raw output of SerializeBin once.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Serialize object in binary array.
        /// </summary>
        /// <returns>byte[]</returns>
        public override byte[] SerializeBin()
        {
            // A new writer is made for each call, so its record of saved objects starts empty and
            // each shared entry is written in full once in this array.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Serialize object in binary array with zip.
        /// </summary>
        /// <returns>byte[]</returns>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // Compresses the finished stream; DeserializeBinZip and DeserializeFromBinFileZip
                // reverse it with Utils.DecompressData.
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Serialize object to binary Writer
        /// </summary>
        /// <param name="bw">Writer</param>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The class name comes first. The byte[] readers skip it, and a reader of a list
            // holding this object passes it to ClassCreator.Create to pick the type.
            bw.Write("EncounterEntityType");
			// Fields follow in a fixed order with no names or lengths, so any change here must be
			// matched in DeserializeBin with the same order and value types.
			bw.Write(ID);              // Write 64 bits UIN
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			// -1 marks a null list; otherwise the count is followed by one entry per element.
			if( Effects == null )
			{ // Mark of absence of a list of 
				bw.Write(-1);
			}
			else
			{
				bw.Write(Effects.Count);
				for( int i = 0; i < Effects.Count; i++ )
				{ // Write Class
					// Entries are tested in this order: null, then a nonzero Static_ObjectID, then
					// inline. A nonzero static ID is written as a reference even if it is not
					// registered, and DeserializeBin turns such an ID into a null entry.
					if( Effects[i] == null )
					{ // Mark of absence of a link to an object
						bw.Write(-1);
					}
					else
					if( Effects[i].Static_ObjectID != 0 )
					{
						bw.Write(-2);  // Mark of object references that are outside the current stream
						bw.Write(Effects[i].Static_ObjectID);
					}
					else
					{
						// HashID is the entry's identity in this writer. The first time it is seen
						// the object follows inline; later entries with the same number write the
						// number alone, which the reader maps back to the same instance.
						int num = Effects[i].HashID;
						bw.Write(num); // Сalculated ObjectID
						// Check serialize only new object
						if( !bw.ContainSavedObject(num) )
						{
							// The number is recorded before the object is written, so a reference
							// back to it from inside the object is written as the number rather
							// than expanding again.
							bw.AddToSaveObject(num);
							// Nested objects are written with the plain layout, and DeserializeBin
							// reads them back with DeserializeBin.
							Effects[i].SerializeBin(bw);
						}
					}
				}
			};
			// Attacks use the same entry layout, and the reader expects this list immediately
			// after Effects.
			if( Attacks == null )
			{ // Mark of absence of a list of 
				bw.Write(-1);
			}
			else
			{
				bw.Write(Attacks.Count);
				for( int i = 0; i < Attacks.Count; i++ )
				{ // Write Class
					if( Attacks[i] == null )
					{ // Mark of absence of a link to an object
						bw.Write(-1);
					}
					else
					if( Attacks[i].Static_ObjectID != 0 )
					{
						bw.Write(-2);  // Mark of object references that are outside the current stream
						bw.Write(Attacks[i].Static_ObjectID);
					}
					else
					{
						int num = Attacks[i].HashID;
						bw.Write(num); // Сalculated ObjectID
						// Check serialize only new object
						if( !bw.ContainSavedObject(num) )
						{
							bw.AddToSaveObject(num);
							Attacks[i].SerializeBin(bw);
						}
					}
				}
			};
			// Immune follows Attacks with the same layout.
			if( Immune == null )
			{ // Mark of absence of a list of 
				bw.Write(-1);
			}
			else
			{
				bw.Write(Immune.Count);
				for( int i = 0; i < Immune.Count; i++ )
				{ // Write Class
					if( Immune[i] == null )
					{ // Mark of absence of a link to an object
						bw.Write(-1);
					}
					else
					if( Immune[i].Static_ObjectID != 0 )
					{
						bw.Write(-2);  // Mark of object references that are outside the current stream
						bw.Write(Immune[i].Static_ObjectID);
					}
					else
					{
						int num = Immune[i].HashID;
						bw.Write(num); // Сalculated ObjectID
						// Check serialize only new object
						if( !bw.ContainSavedObject(num) )
						{
							bw.AddToSaveObject(num);
							Immune[i].SerializeBin(bw);
						}
					}
				}
			};
			// TimeToRetreat sits between Immune and StartAbilities, which is where DeserializeBin
			// reads it.
			bw.Write(TimeToRetreat);
			// StartAbilities use the same null, static and inline markers.
			if( StartAbilities == null )
			{ // Mark of absence of a list of 
				bw.Write(-1);
			}
			else
			{
				bw.Write(StartAbilities.Count);
				for( int i = 0; i < StartAbilities.Count; i++ )
				{ // Write Class
					if( StartAbilities[i] == null )
					{ // Mark of absence of a link to an object
						bw.Write(-1);
					}
					else
					if( StartAbilities[i].Static_ObjectID != 0 )
					{
						bw.Write(-2);  // Mark of object references that are outside the current stream
						bw.Write(StartAbilities[i].Static_ObjectID);
					}
					else
					{
						int num = StartAbilities[i].HashID;
						bw.Write(num); // Сalculated ObjectID
						// Check serialize only new object
						if( !bw.ContainSavedObject(num) )
						{
							bw.AddToSaveObject(num);
							StartAbilities[i].SerializeBin(bw);
						}
					}
				}
			};
			// Tags use the same layout; tags with equal HashID values are written in full once.
			if( Tags == null )
			{ // Mark of absence of a list of 
				bw.Write(-1);
			}
			else
			{
				bw.Write(Tags.Count);
				for( int i = 0; i < Tags.Count; i++ )
				{ // Write Class
					if( Tags[i] == null )
					{ // Mark of absence of a link to an object
						bw.Write(-1);
					}
					else
					if( Tags[i].Static_ObjectID != 0 )
					{
						bw.Write(-2);  // Mark of object references that are outside the current stream
						bw.Write(Tags[i].Static_ObjectID);
					}
					else
					{
						int num = Tags[i].HashID;
						bw.Write(num); // Сalculated ObjectID
						// Check serialize only new object
						if( !bw.ContainSavedObject(num) )
						{
							bw.AddToSaveObject(num);
							Tags[i].SerializeBin(bw);
						}
					}
				}
			};
			// IsPassive sits between Tags and RetreatPenalty; moving it would shift every later
			// read.
			bw.Write(IsPassive);
			// RetreatPenalty is the last field in this layout, so nothing follows it for this
			// object.
			if( RetreatPenalty == null )
			{ // Mark of absence of a list of 
				bw.Write(-1);
			}
			else
			{
				bw.Write(RetreatPenalty.Count);
				for( int i = 0; i < RetreatPenalty.Count; i++ )
				{ // Write Class
					if( RetreatPenalty[i] == null )
					{ // Mark of absence of a link to an object
						bw.Write(-1);
					}
					else
					if( RetreatPenalty[i].Static_ObjectID != 0 )
					{
						bw.Write(-2);  // Mark of object references that are outside the current stream
						bw.Write(RetreatPenalty[i].Static_ObjectID);
					}
					else
					{
						int num = RetreatPenalty[i].HashID;
						bw.Write(num); // Сalculated ObjectID
						// Check serialize only new object
						if( !bw.ContainSavedObject(num) )
						{
							bw.AddToSaveObject(num);
							RetreatPenalty[i].SerializeBin(bw);
						}
					}
				}
			};
        }

        /// <summary>
        /// Serialize object to binary file.
        /// </summary>
        /// <param name="fileName">Name of File</param>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the keyed stream uncompressed; DeserializeFromBinFileVersionSafe reads it
            // back.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Serialize object to binary file with zip.
        /// </summary>
        /// <param name="fileName">Name of File</param>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Writes the compressed keyed stream; DeserializeFromBinFileVersionSafeZip
            // decompresses it before reading.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Serialize object in binary array.
        /// </summary>
        /// <returns>byte[]</returns>
        public override byte[] SerializeBinVersionSafe()
        {
            // A new writer is made for each call, so shared entries are written in full once
            // within this array.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Serialize object in binary array with zip.
        /// </summary>
        /// <returns>byte[]</returns>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Serialize object to binary Writer.
        /// </summary>
        /// <param name="bw">Writer</param>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The class name comes first, as in SerializeBin. DeserializeBinVersionSafe(byte[])
            // skips it, and a parent's ReadField delegate uses it to create the object.
            bw.Write("EncounterEntityType");
            // The count must equal the number of field blocks written below, currently 11 (ID,
            // Name, Description, Effects, Attacks, Immune, TimeToRetreat, StartAbilities, Tags,
            // IsPassive, RetreatPenalty), because DeserializeBinVersionSafe reads exactly that
            // many blocks.
            bw.Write(11);	// count variables
            // Each block starts with two keys: this numeric-pair hash, which the reader tries
            // first, and the name-and-type hash below, which it tries next. Both are registered in
            // ReadField by the static constructor.
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write(Utils.GetHash("ID","long"));
            // The current position is written as a placeholder and later overwritten with the
            // position just after the value. If the placeholder sits at 100 and the value ends at
            // 112, 112 is stored at 100, and a reader that does not know the field jumps to 112,
            // the start of the next block.
            int posbc1 = bw.Position;
            bw.Write(posbc1); 
            bw.Write(ID);              // Write 64 bits UIN
            int posec1 = bw.Position;
            // Seeking back to patch the placeholder and then returning to posec1 leaves the writer
            // at the block's end, where the next block starts.
            bw.Position = posbc1;
            bw.Write(posec1);
            bw.Position = posec1;
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write(Utils.GetHash("Name","long"));
            int posbc2 = bw.Position;
            bw.Write(posbc2); 
            bw.Write(Name_TagID);
            int posec2 = bw.Position;
            bw.Position = posbc2;
            bw.Write(posec2);
            bw.Position = posec2;
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write(Utils.GetHash("Description","long"));
            int posbc3 = bw.Position;
            bw.Write(posbc3); 
            bw.Write(Description_TagID);
            int posec3 = bw.Position;
            bw.Position = posbc3;
            bw.Write(posec3);
            bw.Position = posec3;
            // A list block holds the same entry markers as SerializeBin, but nested objects are
            // written by their SerializeBinVersionSafe, which is what the ReadField delegates read
            // back.
            bw.Write(Utils.GetHash(1117123677860024468L, 2125927960036131259L));
            bw.Write(Utils.GetHash("Effects","List<EncounterEffect>"));
            int posbc4 = bw.Position;
            bw.Write(posbc4); 
            if(Effects == null)
            {
            
                bw.Write(-1);
            }
            else
            {
                bw.Write(Effects.Count);
                for(int i=0; i < Effects.Count; i++ )
                {
                
                    if(Effects[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if(Effects[i].Static_ObjectID != 0 )
                    {
                        bw.Write(-2);
                        bw.Write(Effects[i].Static_ObjectID);  
                    }
                    else
                    {
                        int tmp = Effects[i].HashID;
                        bw.Write(tmp); //Object ID
                        if(!bw.ContainSavedObject(tmp))
                        {
                            bw.AddToSaveObject(tmp);
                            Effects[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The end position covers the whole list, including inline objects, so a reader that
            // does not know this field skips the list in one jump.
            int posec4 = bw.Position;
            bw.Position = posbc4;
            bw.Write(posec4);
            bw.Position = posec4;
            bw.Write(Utils.GetHash(2125964783508686201L, 4575922696172763059L));
            bw.Write(Utils.GetHash("Attacks","List<EncounterAttack>"));
            int posbc5 = bw.Position;
            bw.Write(posbc5); 
            if(Attacks == null)
            {
            
                bw.Write(-1);
            }
            else
            {
                bw.Write(Attacks.Count);
                for(int i=0; i < Attacks.Count; i++ )
                {
                
                    if(Attacks[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if(Attacks[i].Static_ObjectID != 0 )
                    {
                        bw.Write(-2);
                        bw.Write(Attacks[i].Static_ObjectID);  
                    }
                    else
                    {
                        int tmp = Attacks[i].HashID;
                        bw.Write(tmp); //Object ID
                        if(!bw.ContainSavedObject(tmp))
                        {
                            bw.AddToSaveObject(tmp);
                            Attacks[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posec5 = bw.Position;
            bw.Position = posbc5;
            bw.Write(posec5);
            bw.Position = posec5;
            // The Immune block is patched the same way after its entries.
            bw.Write(Utils.GetHash(3443821690214239165L, 6304981671079182696L));
            bw.Write(Utils.GetHash("Immune","List<ConditionTokenType>"));
            int posbc6 = bw.Position;
            bw.Write(posbc6); 
            if(Immune == null)
            {
            
                bw.Write(-1);
            }
            else
            {
                bw.Write(Immune.Count);
                for(int i=0; i < Immune.Count; i++ )
                {
                
                    if(Immune[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if(Immune[i].Static_ObjectID != 0 )
                    {
                        bw.Write(-2);
                        bw.Write(Immune[i].Static_ObjectID);  
                    }
                    else
                    {
                        int tmp = Immune[i].HashID;
                        bw.Write(tmp); //Object ID
                        if(!bw.ContainSavedObject(tmp))
                        {
                            bw.AddToSaveObject(tmp);
                            Immune[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posec6 = bw.Position;
            bw.Position = posbc6;
            bw.Write(posec6);
            bw.Position = posec6;
            // A scalar block holds the keys, the placeholder, the 32-bit value, and then the
            // patched end position.
            bw.Write(Utils.GetHash(2704612134079785637L, 1L));
            bw.Write(Utils.GetHash("TimeToRetreat","int"));
            int posbc7 = bw.Position;
            bw.Write(posbc7); 
            bw.Write(TimeToRetreat);
            int posec7 = bw.Position;
            bw.Position = posbc7;
            bw.Write(posec7);
            bw.Position = posec7;
            bw.Write(Utils.GetHash(6876158973238684970L, 1549457072735065385L));
            bw.Write(Utils.GetHash("StartAbilities","List<Ability>"));
            int posbc8 = bw.Position;
            bw.Write(posbc8); 
            if(StartAbilities == null)
            {
            
                bw.Write(-1);
            }
            else
            {
                bw.Write(StartAbilities.Count);
                for(int i=0; i < StartAbilities.Count; i++ )
                {
                
                    if(StartAbilities[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if(StartAbilities[i].Static_ObjectID != 0 )
                    {
                        bw.Write(-2);
                        bw.Write(StartAbilities[i].Static_ObjectID);  
                    }
                    else
                    {
                        int tmp = StartAbilities[i].HashID;
                        bw.Write(tmp); //Object ID
                        if(!bw.ContainSavedObject(tmp))
                        {
                            bw.AddToSaveObject(tmp);
                            StartAbilities[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posec8 = bw.Position;
            bw.Position = posbc8;
            bw.Write(posec8);
            bw.Position = posec8;
            bw.Write(Utils.GetHash(1090628166630401187L, 6806624919212973961L));
            bw.Write(Utils.GetHash("Tags","List<StringValue>"));
            int posbc9 = bw.Position;
            bw.Write(posbc9); 
            if(Tags == null)
            {
            
                bw.Write(-1);
            }
            else
            {
                bw.Write(Tags.Count);
                for(int i=0; i < Tags.Count; i++ )
                {
                
                    if(Tags[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if(Tags[i].Static_ObjectID != 0 )
                    {
                        bw.Write(-2);
                        bw.Write(Tags[i].Static_ObjectID);  
                    }
                    else
                    {
                        int tmp = Tags[i].HashID;
                        bw.Write(tmp); //Object ID
                        if(!bw.ContainSavedObject(tmp))
                        {
                            bw.AddToSaveObject(tmp);
                            Tags[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int posec9 = bw.Position;
            bw.Position = posbc9;
            bw.Write(posec9);
            bw.Position = posec9;
            // The bool block follows the same key and end-position pattern.
            bw.Write(Utils.GetHash(5164549782706296100L, 3L));
            bw.Write(Utils.GetHash("IsPassive","bool"));
            int posbc10 = bw.Position;
            bw.Write(posbc10); 
            bw.Write(IsPassive);
            int posec10 = bw.Position;
            bw.Position = posbc10;
            bw.Write(posec10);
            bw.Position = posec10;
            bw.Write(Utils.GetHash(2880177761446872698L, 8466713696906120586L));
            bw.Write(Utils.GetHash("RetreatPenalty","List<ConditionToken>"));
            int posbc11 = bw.Position;
            bw.Write(posbc11); 
            if(RetreatPenalty == null)
            {
            
                bw.Write(-1);
            }
            else
            {
                bw.Write(RetreatPenalty.Count);
                for(int i=0; i < RetreatPenalty.Count; i++ )
                {
                
                    if(RetreatPenalty[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    if(RetreatPenalty[i].Static_ObjectID != 0 )
                    {
                        bw.Write(-2);
                        bw.Write(RetreatPenalty[i].Static_ObjectID);  
                    }
                    else
                    {
                        int tmp = RetreatPenalty[i].HashID;
                        bw.Write(tmp); //Object ID
                        if(!bw.ContainSavedObject(tmp))
                        {
                            bw.AddToSaveObject(tmp);
                            RetreatPenalty[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // After the last block the writer stands at the end of this object's data, where a
            // parent continues.
            int posec11 = bw.Position;
            bw.Position = posbc11;
            bw.Write(posec11);
            bw.Position = posec11;
        }


        /// <summary>
        /// Deserialize from binary file.
        /// </summary>
        /// <param name="fileName">Name of File</param>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and this object keeps its current values.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
                
            }
        }

        /// <summary>
        /// Deserialize from binary file with zip.
        /// </summary>
        /// <param name="fileName">Name of File</param>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            // The file is decompressed with Utils.DecompressData before the plain reader runs; a
            // missing file changes nothing.
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));                
            }
        }

        /// <summary>
        /// Deserialize from binary array.
        /// </summary>
        /// <param name="data">byte[]</param>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader sr = new GBufferReader(data, 0))
            {
                // Skips the class name that SerializeBin writes first, because
                // DeserializeBin(GBufferReader) expects to start at the ID. The name is not
                // compared with this type.
                sr.ReadString();
                DeserializeBin(sr);
            }
        }

        /// <summary>
        /// Deserialize from binary array with zip.
        /// </summary>
        /// <param name="data">byte[]</param>
        public override void DeserializeBinZip(byte[] data)
        {
            // Works like DeserializeBin(byte[]) after decompressing the data.
            using (GBufferReader sr = new GBufferReader(Utils.DecompressData(data), 0))
            {
                sr.ReadString();
                DeserializeBin(sr);
            }
        }

        /// <summary>
        /// Deserialize object from binary Reader.
        /// </summary>
        /// <param name="br">Reader</param>
        public override void DeserializeBin(GBufferReader br)
        {
            int HashID;
            int cnt;

		// Values are read in the order SerializeBin writes them, since this stream has no field
		// keys; a change on one side must be made on the other.
		ID = br.ReadInt64();              // Read 64 bits UIN
		Name_TagID = br.ReadInt64();
		Description_TagID = br.ReadInt64();
			cnt = br.ReadInt32();
			// -1 restores a null list; any other count builds a new list and drops the previous
			// one.
			if( cnt == -1 )
			{
				this.Effects = null;		// Mark of absence of a list of 
			}
			else
			{
				this.Effects = new List<EncounterEffect>();
				for( int i = 0; i < cnt; i++ )
				{ // Read HashID of Class

					// The markers match the writer: -1 for null, -2 for a static ID, and anything
					// else for an identity number within this stream.
					HashID = br.ReadInt32();
					if( HashID == -1 )
					{ // Mark of absence of a link to an object
						this.Effects.Add( null );
					}
					else
					if( HashID == -2 )
					{ // Mark of an object reference that is outside the current stream
						long id = br.ReadInt64();
						// A zero or unregistered ID yields a null entry. Its 64 bits have already
						// been read, so the next entry stays aligned.
						if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
							this.Effects.Add( ClassCreator.StaticObjects[ id ] as EncounterEffect );
						else
							this.Effects.Add( null );
					}
					else
					if( br.ContainReadObject( HashID ) )
					{
						// A previously read identity reuses the instance already built from this
						// stream.
						this.Effects.Add( br.GetReadObject( HashID ) as EncounterEffect );
					}
					else
					{
						// Nested objects are read with the plain reader, as SerializeBin writes
						// them.
						EncounterEffect obj = ClassCreator.Create( br.ReadString() ) as EncounterEffect;
						if( obj != null )
						{
							// The object is registered before its fields are read, so references
							// back to it from inside resolve to this instance.
							br.AddToReadObject( HashID, obj );
							obj.DeserializeBin( br );
						}
						this.Effects.Add( obj );
					}
				}
			}
			// Attacks follow Effects with the same markers.
			cnt = br.ReadInt32();
			if( cnt == -1 )
			{
				this.Attacks = null;		// Mark of absence of a list of 
			}
			else
			{
				this.Attacks = new List<EncounterAttack>();
				for( int i = 0; i < cnt; i++ )
				{ // Read HashID of Class

					HashID = br.ReadInt32();
					if( HashID == -1 )
					{ // Mark of absence of a link to an object
						this.Attacks.Add( null );
					}
					else
					if( HashID == -2 )
					{ // Mark of an object reference that is outside the current stream
						long id = br.ReadInt64();
						if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
							this.Attacks.Add( ClassCreator.StaticObjects[ id ] as EncounterAttack );
						else
							this.Attacks.Add( null );
					}
					else
					if( br.ContainReadObject( HashID ) )
					{
						this.Attacks.Add( br.GetReadObject( HashID ) as EncounterAttack );
					}
					else
					{
						EncounterAttack obj = ClassCreator.Create( br.ReadString() ) as EncounterAttack;
						if( obj != null )
						{
							br.AddToReadObject( HashID, obj );
							obj.DeserializeBin( br );
						}
						this.Attacks.Add( obj );
					}
				}
			}
			// Immune entries use the same markers.
			cnt = br.ReadInt32();
			if( cnt == -1 )
			{
				this.Immune = null;		// Mark of absence of a list of 
			}
			else
			{
				this.Immune = new List<ConditionTokenType>();
				for( int i = 0; i < cnt; i++ )
				{ // Read HashID of Class

					HashID = br.ReadInt32();
					if( HashID == -1 )
					{ // Mark of absence of a link to an object
						this.Immune.Add( null );
					}
					else
					if( HashID == -2 )
					{ // Mark of an object reference that is outside the current stream
						long id = br.ReadInt64();
						if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
							this.Immune.Add( ClassCreator.StaticObjects[ id ] as ConditionTokenType );
						else
							this.Immune.Add( null );
					}
					else
					if( br.ContainReadObject( HashID ) )
					{
						this.Immune.Add( br.GetReadObject( HashID ) as ConditionTokenType );
					}
					else
					{
						ConditionTokenType obj = ClassCreator.Create( br.ReadString() ) as ConditionTokenType;
						if( obj != null )
						{
							br.AddToReadObject( HashID, obj );
							obj.DeserializeBin( br );
						}
						this.Immune.Add( obj );
					}
				}
			}
			// TimeToRetreat is read between Immune and StartAbilities, matching SerializeBin.
			TimeToRetreat = br.ReadInt32();
			// StartAbilities follow with the same markers.
			cnt = br.ReadInt32();
			if( cnt == -1 )
			{
				this.StartAbilities = null;		// Mark of absence of a list of 
			}
			else
			{
				this.StartAbilities = new List<Ability>();
				for( int i = 0; i < cnt; i++ )
				{ // Read HashID of Class

					HashID = br.ReadInt32();
					if( HashID == -1 )
					{ // Mark of absence of a link to an object
						this.StartAbilities.Add( null );
					}
					else
					if( HashID == -2 )
					{ // Mark of an object reference that is outside the current stream
						long id = br.ReadInt64();
						if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
							this.StartAbilities.Add( ClassCreator.StaticObjects[ id ] as Ability );
						else
							this.StartAbilities.Add( null );
					}
					else
					if( br.ContainReadObject( HashID ) )
					{
						this.StartAbilities.Add( br.GetReadObject( HashID ) as Ability );
					}
					else
					{
						Ability obj = ClassCreator.Create( br.ReadString() ) as Ability;
						if( obj != null )
						{
							br.AddToReadObject( HashID, obj );
							obj.DeserializeBin( br );
						}
						this.StartAbilities.Add( obj );
					}
				}
			}
			// Tags follow with the same markers, and tag identities are shared with the earlier
			// lists of this stream.
			cnt = br.ReadInt32();
			if( cnt == -1 )
			{
				this.Tags = null;		// Mark of absence of a list of 
			}
			else
			{
				this.Tags = new List<StringValue>();
				for( int i = 0; i < cnt; i++ )
				{ // Read HashID of Class

					HashID = br.ReadInt32();
					if( HashID == -1 )
					{ // Mark of absence of a link to an object
						this.Tags.Add( null );
					}
					else
					if( HashID == -2 )
					{ // Mark of an object reference that is outside the current stream
						long id = br.ReadInt64();
						if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
							this.Tags.Add( ClassCreator.StaticObjects[ id ] as StringValue );
						else
							this.Tags.Add( null );
					}
					else
					if( br.ContainReadObject( HashID ) )
					{
						this.Tags.Add( br.GetReadObject( HashID ) as StringValue );
					}
					else
					{
						StringValue obj = ClassCreator.Create( br.ReadString() ) as StringValue;
						if( obj != null )
						{
							br.AddToReadObject( HashID, obj );
							obj.DeserializeBin( br );
						}
						this.Tags.Add( obj );
					}
				}
			}
			// IsPassive is read between Tags and RetreatPenalty, matching SerializeBin.
			IsPassive = br.ReadBool();
			// RetreatPenalty is the last list; after it the reader stands at the end of this
			// object's data.
			cnt = br.ReadInt32();
			if( cnt == -1 )
			{
				this.RetreatPenalty = null;		// Mark of absence of a list of 
			}
			else
			{
				this.RetreatPenalty = new List<ConditionToken>();
				for( int i = 0; i < cnt; i++ )
				{ // Read HashID of Class

					HashID = br.ReadInt32();
					if( HashID == -1 )
					{ // Mark of absence of a link to an object
						this.RetreatPenalty.Add( null );
					}
					else
					if( HashID == -2 )
					{ // Mark of an object reference that is outside the current stream
						long id = br.ReadInt64();
						if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
							this.RetreatPenalty.Add( ClassCreator.StaticObjects[ id ] as ConditionToken );
						else
							this.RetreatPenalty.Add( null );
					}
					else
					if( br.ContainReadObject( HashID ) )
					{
						this.RetreatPenalty.Add( br.GetReadObject( HashID ) as ConditionToken );
					}
					else
					{
						ConditionToken obj = ClassCreator.Create( br.ReadString() ) as ConditionToken;
						if( obj != null )
						{
							br.AddToReadObject( HashID, obj );
							obj.DeserializeBin( br );
						}
						this.RetreatPenalty.Add( obj );
					}
				}
			}
        }

        public static EncounterEntityType DeserializeObject( byte[] data )
        {
            // The leading class name is skipped without being compared, so the data is read as
            // this type whatever name it carries.
            using( GBufferReader br = new GBufferReader( data, 0 ) )
            {
                br.ReadString();
                return DeserializeObject( br );
            }
        }

        public static EncounterEntityType DeserializeObject( GBufferReader br )
        {
            // The object is built with the parameterless constructor, so OnObjectCreated fires
            // before the fields are read.
            EncounterEntityType item = new EncounterEntityType();
            item.DeserializeBin( br );
            return item;
        }

        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns false when any field read throws. The message goes to Error.AddError, fields
            // read before the failure keep their new values, and later ones keep their old values.
            bool isOk = true;
            try
            {
                // The count comes first here because the class name was already read by the byte[]
                // overload or by a parent's ClassCreator.Create call.
                int countFields = br.ReadInt32();
                // Fields not present in the stream are left untouched. An object read from a
                // stream written with fewer fields therefore keeps its current values for the
                // rest, such as the constructor's empty lists.
                for(int i=0; (i < countFields); i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch(Exception e)
            {
                isOk = false;
                Error.AddError(e.Message, "");
            }
            return isOk;
        }

        private void DeserializeFieldVersionSafe( GBufferReader br )
        {
            // Reads the two keys and the end position that SerializeBinVersionSafe wrote at the
            // start of each block.
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int nextFieldPos = br.ReadInt32();
            // The numeric-pair hash is tried first, then the name-and-type hash; both map to the
            // same delegate.
            if( ReadField.ContainsKey( hashID ) )
            {
                // A known field's delegate reads just its value, leaving the reader at the next
                // block without using nextFieldPos.
                ReadField[ hashID ]( br, this );
            }
            else
            {
                // show info about error in deserializing variable
                Error.AddError("DeserializeBinVersionSafe: HashID EncounterEntityType." + hashName + " not found. Try load by hashName...", "");
                // check to found variable by name else goto next var.
                if( ReadField.ContainsKey( hashName ) )
                {
                    // Each miss is logged. When neither key is known, the reader jumps to the
                    // recorded end position and the next field is read, so one unknown field does
                    // not stop the rest.
                    ReadField[ hashName ]( br, this );
                }
                else
                {
                    // show info about error in deserializing variable
                    Error.AddError("DeserializeBinVersionSafe: HashName EncounterEntityType." + hashName + " not found. Goto next field.", "");
                    // Skip field
                    br.Position = nextFieldPos;
                }
            }
        }

        /// <summary>
        /// Deserialize from binary structure.
        /// </summary>
        /// <param name="fileName">Name of File with zip</param>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // A missing file leaves the object unchanged; the data is decompressed before the
            // keyed reader runs.
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Deserialize from binary file.
        /// </summary>
        /// <param name="fileName">Name of File</param>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            // A missing file leaves the object unchanged.
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Deserialize from binary array.
        /// </summary>
        /// <param name="data">byte[]</param>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader sr = new GBufferReader(data, 0))
            {
                // Skips the class name before the field count.
                sr.ReadString();
                // The success flag is dropped, so a caller of this overload learns of failed
                // fields only through Error.
                DeserializeBinVersionSafe(sr);
            }
        }

        /// <summary>
        /// Deserialize from binary structure with zip.
        /// </summary>
        /// <param name="data">binary array</param>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader sr = new GBufferReader(Utils.DecompressData(data), 0))
            {
                // Skips the class name of the decompressed data, as the uncompressed overload
                // does.
                sr.ReadString();
                DeserializeBinVersionSafe(sr);
            }
        }


        public static EncounterEntityType DeserializeObjectVersionSafe( byte[] data )
        {
            using( GBufferReader br = new GBufferReader( data, 0 ) )
            {
                br.ReadString();
                return DeserializeObjectVersionSafe( br );
            }
        }

        public static EncounterEntityType DeserializeObjectVersionSafe( GBufferReader br )
        {
            // The success flag is dropped, so a partly read object is still returned when a field
            // fails.
            EncounterEntityType item = new EncounterEntityType();
            item.DeserializeBinVersionSafe( br );
            return item;
        }

        // version safe functions
        public override void CalcMaxSize(ProgressCalc pc)
        {
			// Adds one step for this object's opening item. The step for its end item is added
			// last, mirroring the two items Save writes around the fields.
			pc.MaxValue++;
			// Scalars count one step only when nonzero, which is the same condition under which
			// Save writes them.
			if( this.ID != 0 )
				pc.IncMax();
			if( this.Name_TagID != 0 )
				pc.IncMax();
			if( this.Description_TagID != 0 )
				pc.IncMax();
			if( this.Effects != null )
			{ // добавить в прогрессбар объем строк
				// A list adds two steps for its opening and Count items, one per entry, and one
				// for its end item. With three effects, one null, one static and one already
				// counted, that is 2 + 1 + 1 + 1 + 1 = 6. An uncounted entry adds the steps of its
				// own CalcMaxSize instead of one.
				pc.IncMax(); pc.IncMax();
				for( int i = 0; i < this.Effects.Count; i++ )
					if( this.Effects[i] != null )
					{
						// Tests the type-specific object ID, the same one Save uses, so a static
						// entry counts as the one reference item Save writes.
						if( this.Effects[i].EncounterEffect_ObjectID != 0)
					 		pc.IncMax();
						else
						if( !pc.ObjSet.Contains(this.Effects[i].GetHashCode()) ) // если такого объекта еще небыло при вычислениях
						{
                            // pc.ObjSet holds hash codes already counted in this calculation, so a
                            // shared object's items are counted once, just as Save writes them
                            // once.
                            pc.ObjSet.Add(this.Effects[i].GetHashCode()); // добавить в таблицу проинициализированных объектов
					 		Effects[i].CalcMaxSize( pc );
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				pc.IncMax();
			}
			// Attacks are counted with the same rule, using EncounterAttack_ObjectID to spot
			// static entries.
			if( this.Attacks != null )
			{ // добавить в прогрессбар объем строк
				pc.IncMax(); pc.IncMax();
				for( int i = 0; i < this.Attacks.Count; i++ )
					if( this.Attacks[i] != null )
					{
						if( this.Attacks[i].EncounterAttack_ObjectID != 0)
					 		pc.IncMax();
						else
						if( !pc.ObjSet.Contains(this.Attacks[i].GetHashCode()) ) // если такого объекта еще небыло при вычислениях
						{
                            pc.ObjSet.Add(this.Attacks[i].GetHashCode()); // добавить в таблицу проинициализированных объектов
					 		Attacks[i].CalcMaxSize( pc );
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				pc.IncMax();
			}
			// Immune entries are counted the same way, using ConditionTokenType_ObjectID.
			if( this.Immune != null )
			{ // добавить в прогрессбар объем строк
				pc.IncMax(); pc.IncMax();
				for( int i = 0; i < this.Immune.Count; i++ )
					if( this.Immune[i] != null )
					{
						if( this.Immune[i].ConditionTokenType_ObjectID != 0)
					 		pc.IncMax();
						else
						if( !pc.ObjSet.Contains(this.Immune[i].GetHashCode()) ) // если такого объекта еще небыло при вычислениях
						{
                            pc.ObjSet.Add(this.Immune[i].GetHashCode()); // добавить в таблицу проинициализированных объектов
					 		Immune[i].CalcMaxSize( pc );
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				pc.IncMax();
			}
			// TimeToRetreat counts only when nonzero.
			if( this.TimeToRetreat != 0 )
				pc.IncMax();
			// StartAbilities are counted the same way, using Ability_ObjectID.
			if( this.StartAbilities != null )
			{ // добавить в прогрессбар объем строк
				pc.IncMax(); pc.IncMax();
				for( int i = 0; i < this.StartAbilities.Count; i++ )
					if( this.StartAbilities[i] != null )
					{
						if( this.StartAbilities[i].Ability_ObjectID != 0)
					 		pc.IncMax();
						else
						if( !pc.ObjSet.Contains(this.StartAbilities[i].GetHashCode()) ) // если такого объекта еще небыло при вычислениях
						{
                            pc.ObjSet.Add(this.StartAbilities[i].GetHashCode()); // добавить в таблицу проинициализированных объектов
					 		StartAbilities[i].CalcMaxSize( pc );
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				pc.IncMax();
			}
			// Tags are counted the same way, using StringValue_ObjectID.
			if( this.Tags != null )
			{ // добавить в прогрессбар объем строк
				pc.IncMax(); pc.IncMax();
				for( int i = 0; i < this.Tags.Count; i++ )
					if( this.Tags[i] != null )
					{
						if( this.Tags[i].StringValue_ObjectID != 0)
					 		pc.IncMax();
						else
						if( !pc.ObjSet.Contains(this.Tags[i].GetHashCode()) ) // если такого объекта еще небыло при вычислениях
						{
                            pc.ObjSet.Add(this.Tags[i].GetHashCode()); // добавить в таблицу проинициализированных объектов
					 		Tags[i].CalcMaxSize( pc );
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				pc.IncMax();
			}
			// IsPassive counts only when true, since Save writes it only then.
			if( this.IsPassive != false )
				pc.IncMax();
			// RetreatPenalty entries are counted the same way, using ConditionToken_ObjectID.
			if( this.RetreatPenalty != null )
			{ // добавить в прогрессбар объем строк
				pc.IncMax(); pc.IncMax();
				for( int i = 0; i < this.RetreatPenalty.Count; i++ )
					if( this.RetreatPenalty[i] != null )
					{
						if( this.RetreatPenalty[i].ConditionToken_ObjectID != 0)
					 		pc.IncMax();
						else
						if( !pc.ObjSet.Contains(this.RetreatPenalty[i].GetHashCode()) ) // если такого объекта еще небыло при вычислениях
						{
                            pc.ObjSet.Add(this.RetreatPenalty[i].GetHashCode()); // добавить в таблицу проинициализированных объектов
					 		RetreatPenalty[i].CalcMaxSize( pc );
						}
						else
							pc.IncMax();
					}
					else
						pc.IncMax();
				pc.IncMax();
			}
			// Counts the end item for this object.
			pc.MaxValue++;
        }

        public override void Save( string fileName, ProgressCalc prg = null )
        {
            // The progress maximum is computed before any item is written, and only when a
            // ProgressCalc is given.
            if( prg != null )
                CalcMaxSize( prg );

            byte[] buffer = null;
            // Items are built in memory and written to the file in one call at the end, so a
            // failure while building leaves any existing file untouched.
            using( FileStringSaver fs = new FileStringSaver( prg ) )
            {
                // The root is saved under the class name and a fixed class ID string, with its own
                // hash code as an unsigned decimal string.
                Save( fs, "EncounterEntityType", "6F80CEED00063D97", ((uint)GetHashCode()).ToString() );
                buffer = fs.ToArray();
            }
            File.WriteAllBytes( fileName, buffer );
        }

        public override void SaveStr( string fileName, ProgressCalc prg = null )
        {
            if( prg != null )
                CalcMaxSize( prg );

            // Unlike Save, the saver is given the file name and writes to it itself.
            using( FileStringSaver fs = new FileStringSaver( fileName, prg ) )
            {
                Save( fs, "EncounterEntityType", "6F80CEED00063D97", ((uint)GetHashCode()).ToString() );
            }
        }

        public override void Save( FileStringSaver fs, string objName, string objID, string objHash, string key = "" )
        {
            // With a non-empty object ID the opening item also carries the class ID. Nested
            // entries saved by this method pass an empty ID and get only name, key and hash.
            if(objID != "")
                fs.Write(new FSItem( 'O' ) { Name = objName, FieldType = "Class", ClassID = "6F80CEED00063D97", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem( 'O' ) { Name = objName, KeyValue = key, Hash = objHash });

            // Scalars are written only when nonzero, so Load leaves the current value when the
            // item is missing.
            if( this.ID != 0 )
              fs.Write(new FSItem( 'P' ) { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = this.ID.ToString() });
              
            if( this.Name_TagID != 0 )
              fs.Write(new FSItem( 'P' ) { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = this.Name_TagID.ToString() });
              
            if( this.Description_TagID != 0 )
              fs.Write(new FSItem( 'P' ) { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = this.Description_TagID.ToString() });
              
            if( this.Effects != null )
            { 
              // A list is written as an opening item with the list's field ID, element class ID
              // and the list's hash, then a Count item, then one item or nested object per entry.
              // It ends with an end item carrying the same field ID, which Load uses to find the
              // list's end.
              fs.Write(new FSItem( 'O' ) { Name = "Effects", FieldID = "0F80D210F5065094", ListType = "List", FieldType = "Class", ClassID = "1D80D0374C0641BB", Hash = ((uint)this.Effects.GetHashCode()).ToString() }); 
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int", Value = this.Effects.Count.ToString() });
				// A null entry is written as a property item with Value "null". Load leaves that
				// slot null because it creates objects only for non-property items.
				for( int i = 0; i < this.Effects.Count; i++ )
					if( this.Effects[i] != null )
					{
						// A static entry is written as its type-specific ID only, and Load
						// resolves it through ClassCreator.StaticObjects.
						if( this.Effects[i].EncounterEffect_ObjectID != 0)
                			fs.Write(new FSItem( 'P' ) { Name = "Effects[" + i + "]", StaticID = this.Effects[i].EncounterEffect_ObjectID.ToString() });
						else
						if( !fs.ObjSet.Contains(this.Effects[i].GetHashCode()) )
						{
							// The hash is recorded before the nested Save, so a reference back to
							// this entry from inside it is written as a hash.
							fs.ObjSet.Add(this.Effects[i].GetHashCode());
							this.Effects[i].Save( fs, "Effects[" + i + "]", "", ((uint)this.Effects[i].GetHashCode()).ToString() );
						}
						else
                			fs.Write(new FSItem( 'P' ) { Name = "Effects[" + i + "]", Hash = ((uint)this.Effects[i].GetHashCode()).ToString() });
					}
					else
               			fs.Write(new FSItem( 'P' ) { Name = "Effects[" + i + "]", Value = "null" });
              fs.Write(new FSItem( 'E' ) { Name = "Effects", FieldID = "0F80D210F5065094" }); 
            }
              
            if( this.Attacks != null )
            { 
              // Attacks are written with the same list layout and entry rules.
              fs.Write(new FSItem( 'O' ) { Name = "Attacks", FieldID = "1D80F1B4EE068579", ListType = "List", FieldType = "Class", ClassID = "3F80F172A90677B3", Hash = ((uint)this.Attacks.GetHashCode()).ToString() }); 
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int", Value = this.Attacks.Count.ToString() });
				for( int i = 0; i < this.Attacks.Count; i++ )
					if( this.Attacks[i] != null )
					{
						if( this.Attacks[i].EncounterAttack_ObjectID != 0)
                			fs.Write(new FSItem( 'P' ) { Name = "Attacks[" + i + "]", StaticID = this.Attacks[i].EncounterAttack_ObjectID.ToString() });
						else
						if( !fs.ObjSet.Contains(this.Attacks[i].GetHashCode()) )
						{
							fs.ObjSet.Add(this.Attacks[i].GetHashCode());
							this.Attacks[i].Save( fs, "Attacks[" + i + "]", "", ((uint)this.Attacks[i].GetHashCode()).ToString() );
						}
						else
                			fs.Write(new FSItem( 'P' ) { Name = "Attacks[" + i + "]", Hash = ((uint)this.Attacks[i].GetHashCode()).ToString() });
					}
					else
               			fs.Write(new FSItem( 'P' ) { Name = "Attacks[" + i + "]", Value = "null" });
              fs.Write(new FSItem( 'E' ) { Name = "Attacks", FieldID = "1D80F1B4EE068579" }); 
            }
              
            if( this.Immune != null )
            { 
              // The Immune list uses the same layout.
              fs.Write(new FSItem( 'O' ) { Name = "Immune", FieldID = "2FCAE994C3014BBD", ListType = "List", FieldType = "Class", ClassID = "577FCB6CB4060168", Hash = ((uint)this.Immune.GetHashCode()).ToString() }); 
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int", Value = this.Immune.Count.ToString() });
				for( int i = 0; i < this.Immune.Count; i++ )
					if( this.Immune[i] != null )
					{
						if( this.Immune[i].ConditionTokenType_ObjectID != 0)
                			fs.Write(new FSItem( 'P' ) { Name = "Immune[" + i + "]", StaticID = this.Immune[i].ConditionTokenType_ObjectID.ToString() });
						else
						if( !fs.ObjSet.Contains(this.Immune[i].GetHashCode()) )
						{
							fs.ObjSet.Add(this.Immune[i].GetHashCode());
							this.Immune[i].Save( fs, "Immune[" + i + "]", "", ((uint)this.Immune[i].GetHashCode()).ToString() );
						}
						else
                			fs.Write(new FSItem( 'P' ) { Name = "Immune[" + i + "]", Hash = ((uint)this.Immune[i].GetHashCode()).ToString() });
					}
					else
               			fs.Write(new FSItem( 'P' ) { Name = "Immune[" + i + "]", Value = "null" });
              fs.Write(new FSItem( 'E' ) { Name = "Immune", FieldID = "2FCAE994C3014BBD" }); 
            }
              
            // Only a nonzero TimeToRetreat is written.
            if( this.TimeToRetreat != 0 )
              fs.Write(new FSItem( 'P' ) { Name = "TimeToRetreat", FieldType = "Int", FieldID = "2588B66803096AA5", Value = this.TimeToRetreat.ToString() });
              
            if( this.StartAbilities != null )
            { 
              // The StartAbilities list uses the same layout.
              fs.Write(new FSItem( 'O' ) { Name = "StartAbilities", FieldID = "5F6D06279B01AD2A", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)this.StartAbilities.GetHashCode()).ToString() }); 
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int", Value = this.StartAbilities.Count.ToString() });
				for( int i = 0; i < this.StartAbilities.Count; i++ )
					if( this.StartAbilities[i] != null )
					{
						if( this.StartAbilities[i].Ability_ObjectID != 0)
                			fs.Write(new FSItem( 'P' ) { Name = "StartAbilities[" + i + "]", StaticID = this.StartAbilities[i].Ability_ObjectID.ToString() });
						else
						if( !fs.ObjSet.Contains(this.StartAbilities[i].GetHashCode()) )
						{
							fs.ObjSet.Add(this.StartAbilities[i].GetHashCode());
							this.StartAbilities[i].Save( fs, "StartAbilities[" + i + "]", "", ((uint)this.StartAbilities[i].GetHashCode()).ToString() );
						}
						else
                			fs.Write(new FSItem( 'P' ) { Name = "StartAbilities[" + i + "]", Hash = ((uint)this.StartAbilities[i].GetHashCode()).ToString() });
					}
					else
               			fs.Write(new FSItem( 'P' ) { Name = "StartAbilities[" + i + "]", Value = "null" });
              fs.Write(new FSItem( 'E' ) { Name = "StartAbilities", FieldID = "5F6D06279B01AD2A" }); 
            }
              
            if( this.Tags != null )
            { 
              // The Tags list uses the same layout.
              fs.Write(new FSItem( 'O' ) { Name = "Tags", FieldID = "0F22B08A060A64A3", ListType = "List", FieldType = "Class", ClassID = "5E75FD4D0D02DF89", Hash = ((uint)this.Tags.GetHashCode()).ToString() }); 
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int", Value = this.Tags.Count.ToString() });
				for( int i = 0; i < this.Tags.Count; i++ )
					if( this.Tags[i] != null )
					{
						if( this.Tags[i].StringValue_ObjectID != 0)
                			fs.Write(new FSItem( 'P' ) { Name = "Tags[" + i + "]", StaticID = this.Tags[i].StringValue_ObjectID.ToString() });
						else
						if( !fs.ObjSet.Contains(this.Tags[i].GetHashCode()) )
						{
							fs.ObjSet.Add(this.Tags[i].GetHashCode());
							this.Tags[i].Save( fs, "Tags[" + i + "]", "", ((uint)this.Tags[i].GetHashCode()).ToString() );
						}
						else
                			fs.Write(new FSItem( 'P' ) { Name = "Tags[" + i + "]", Hash = ((uint)this.Tags[i].GetHashCode()).ToString() });
					}
					else
               			fs.Write(new FSItem( 'P' ) { Name = "Tags[" + i + "]", Value = "null" });
              fs.Write(new FSItem( 'E' ) { Name = "Tags", FieldID = "0F22B08A060A64A3" }); 
            }
              
            // IsPassive is written only when true, as a Bool item.
            if( this.IsPassive != false )
              fs.Write(new FSItem( 'P' ) { Name = "IsPassive", FieldType = "Bool", FieldID = "47AC2AAA17079524", Value = this.IsPassive.ToString() });
              
            if( this.RetreatPenalty != null )
            { 
              // RetreatPenalty is the last list before this object's end item.
              fs.Write(new FSItem( 'O' ) { Name = "RetreatPenalty", FieldID = "27F8726A0905467A", ListType = "List", FieldType = "Class", ClassID = "757FCF3FAF060D8A", Hash = ((uint)this.RetreatPenalty.GetHashCode()).ToString() }); 
				fs.Write(new FSItem( 'P' ) { Name = "Count", FieldType = "Int", Value = this.RetreatPenalty.Count.ToString() });
				for( int i = 0; i < this.RetreatPenalty.Count; i++ )
					if( this.RetreatPenalty[i] != null )
					{
						if( this.RetreatPenalty[i].ConditionToken_ObjectID != 0)
                			fs.Write(new FSItem( 'P' ) { Name = "RetreatPenalty[" + i + "]", StaticID = this.RetreatPenalty[i].ConditionToken_ObjectID.ToString() });
						else
						if( !fs.ObjSet.Contains(this.RetreatPenalty[i].GetHashCode()) )
						{
							fs.ObjSet.Add(this.RetreatPenalty[i].GetHashCode());
							this.RetreatPenalty[i].Save( fs, "RetreatPenalty[" + i + "]", "", ((uint)this.RetreatPenalty[i].GetHashCode()).ToString() );
						}
						else
                			fs.Write(new FSItem( 'P' ) { Name = "RetreatPenalty[" + i + "]", Hash = ((uint)this.RetreatPenalty[i].GetHashCode()).ToString() });
					}
					else
               			fs.Write(new FSItem( 'P' ) { Name = "RetreatPenalty[" + i + "]", Value = "null" });
              fs.Write(new FSItem( 'E' ) { Name = "RetreatPenalty", FieldID = "27F8726A0905467A" }); 
            }
              

            // Write end tag
            fs.Write(new FSItem( 'E' ) { Name = objName, FieldID = objID });
        }

        public override void Load( string fileName, ProgressCalc prg = null )
        {
            // Reads the whole file into memory first; a missing file leaves the object unchanged.
            if( File.Exists( fileName ) )
                using( var fs = new FileStringLoader( File.ReadAllBytes( fileName ), prg ) )
                {
                    this.Load( fs );
                }
        }

        public override void LoadStr( string fileName, ProgressCalc prg = null )
        {
            // Lets the loader open the named file; a missing file changes nothing.
            if( File.Exists( fileName ) )
                using( var fs = new FileStringLoader( fileName, prg ) )
                {
                    this.Load( fs );
                }
        }

        public override void Load( FileStringLoader sr )
        {
            // Reads items until this object's end item or the end of the data. When a parent list
            // starts this Load for a nested entry, it stops at that entry's own end item, because
            // end items of lists inside it are consumed by the cases below.
            while( !sr.EndFile )
            {
                var item = sr.Read();
                // This is the only exit on the object's end item, because a break inside the
                // switch cases below leaves just the switch and not this loop.
                if( item.Mode == 'E' )
                    break;

                // Fields are matched by the fixed field IDs that Save writes; items with other IDs
                // fall through the switch and are ignored.
                switch( item.FieldID )
                {
                    case "357FA9A67F0609F1":
                      // The value is taken only when the item's type matches. Otherwise the loop
                      // below reads and drops items until an end item with this field's ID.
                      if( item.FieldType == "Long" )
                      {
                        if( item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1" )
                          break;
                        this.ID = item.AsLong();
                        break;
                      }
                      if( item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1" )
                      {
                        break;
                      }
                      do
                      {
                        item = sr.Read();
                        if( item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1" )
                          break;
                      } while( !sr.EndFile );
                      break;

                    case "6F7FA9A2B20607D9":
                      if( item.FieldType == "Long" )
                      {
                        if( item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9" )
                          break;
                        this.Name_TagID = item.AsLong();
                        break;
                      }
                      if( item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9" )
                      {
                        break;
                      }
                      do
                      {
                        item = sr.Read();
                        if( item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9" )
                          break;
                      } while( !sr.EndFile );
                      break;

                    case "17976768E706B668":
                      if( item.FieldType == "Long" )
                      {
                        if( item.Mode == 'E' && item.FieldID == "17976768E706B668" )
                          break;
                        this.Description_TagID = item.AsLong();
                        break;
                      }
                      if( item.Mode == 'E' && item.FieldID == "17976768E706B668" )
                      {
                        break;
                      }
                      do
                      {
                        item = sr.Read();
                        if( item.Mode == 'E' && item.FieldID == "17976768E706B668" )
                          break;
                      } while( !sr.EndFile );
                      break;

                    case "0F80D210F5065094":
						// The list is read only when list kind, element kind and element class ID
						// all match; otherwise its items are dropped up to the list's end item.
						if( item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1D80D0374C0641BB" ) 
						{
							item = sr.Read();
							int cnt;
							// The item after the opening one is the Count. If its value does not
							// parse, cnt is 0 and the list is empty.
							int.TryParse( item.Value, out cnt);
							// Pre-filling with cnt nulls lets entries be set by index and leaves
							// any unresolved slot null.
							this.Effects = new List<EncounterEffect>( new EncounterEffect[cnt] );
							int i = 0;
							while( i < cnt )
							{
								item = sr.Read();
								// An early end item stops filling and leaves the remaining slots
								// null.
								if( item.Mode == 'E' && item.FieldID == "0F80D210F5065094" ) break; // end of list
								long id = 0;
								uint hash = 0;
								EncounterEffect fList = null;
								// A StaticID other than "0" is looked up in
								// ClassCreator.StaticObjects; a known static object takes
								// precedence over any hash on the same item.
								if( !string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0" )
									long.TryParse( item.StaticID, out id );
								if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
									fList = ClassCreator.StaticObjects[ id ] as EncounterEffect;
								else
								{
									if( !string.IsNullOrEmpty(item.Hash) && item.Hash != "0" )
										uint.TryParse( item.Hash, out hash );
									// A hash already in the loader's table means the object was
									// loaded earlier in this data, so the same instance is reused.
									if( hash != 0 && sr.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
										fList = sr.Objects[ hash ] as EncounterEffect; // Используем существующий объект
									else
									if( item.Mode != 'P' ) // Если тег требует десериализации, то присваиваем полю класс прошедший инициализацию
									{
										// A non-property item opens a nested object, which is
										// registered under its hash before loading so that
										// references to it from inside resolve to it. A property
										// item that matched nothing, such as a "null" entry,
										// leaves the slot null.
										fList = new EncounterEffect();
										if( hash != 0 ) sr.Objects[ hash ] = fList; // запоминаем для присваивания ссылок на одинаковые объекты.
										fList.Load( sr );
									}
								}
								this.Effects[i] = fList; i++;
							}
						}
						// After a full list the current item is the last entry, or the Count item
						// when cnt is 0, so the loop below reads on to the list's end item. For
						// cnt 0 in data written by Save, the next item read is that end item.
						// After an early end item nothing more is read.
						if( item.Mode == 'E' && item.FieldID == "0F80D210F5065094" )
						{ 
							break; 
						}
						do
						{
							item = sr.Read();
							if( item.Mode == 'E' && item.FieldID == "0F80D210F5065094" )
							{ 
								break; 
							}
						} while( !sr.EndFile );
						break;

                    case "1D80F1B4EE068579":
						// Attacks use the same list handling, with EncounterAttack entries.
						if( item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "3F80F172A90677B3" ) 
						{
							item = sr.Read();
							int cnt;
							int.TryParse( item.Value, out cnt);
							this.Attacks = new List<EncounterAttack>( new EncounterAttack[cnt] );
							int i = 0;
							while( i < cnt )
							{
								item = sr.Read();
								if( item.Mode == 'E' && item.FieldID == "1D80F1B4EE068579" ) break; // end of list
								long id = 0;
								uint hash = 0;
								EncounterAttack fList = null;
								if( !string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0" )
									long.TryParse( item.StaticID, out id );
								if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
									fList = ClassCreator.StaticObjects[ id ] as EncounterAttack;
								else
								{
									if( !string.IsNullOrEmpty(item.Hash) && item.Hash != "0" )
										uint.TryParse( item.Hash, out hash );
									if( hash != 0 && sr.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
										fList = sr.Objects[ hash ] as EncounterAttack; // Используем существующий объект
									else
									if( item.Mode != 'P' ) // Если тег требует десериализации, то присваиваем полю класс прошедший инициализацию
									{
										fList = new EncounterAttack();
										if( hash != 0 ) sr.Objects[ hash ] = fList; // запоминаем для присваивания ссылок на одинаковые объекты.
										fList.Load( sr );
									}
								}
								this.Attacks[i] = fList; i++;
							}
						}
						if( item.Mode == 'E' && item.FieldID == "1D80F1B4EE068579" )
						{ 
							break; 
						}
						do
						{
							item = sr.Read();
							if( item.Mode == 'E' && item.FieldID == "1D80F1B4EE068579" )
							{ 
								break; 
							}
						} while( !sr.EndFile );
						break;

                    case "2FCAE994C3014BBD":
						// Immune uses the same list handling, with ConditionTokenType entries.
						if( item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168" ) 
						{
							item = sr.Read();
							int cnt;
							int.TryParse( item.Value, out cnt);
							this.Immune = new List<ConditionTokenType>( new ConditionTokenType[cnt] );
							int i = 0;
							while( i < cnt )
							{
								item = sr.Read();
								if( item.Mode == 'E' && item.FieldID == "2FCAE994C3014BBD" ) break; // end of list
								long id = 0;
								uint hash = 0;
								ConditionTokenType fList = null;
								if( !string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0" )
									long.TryParse( item.StaticID, out id );
								if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
									fList = ClassCreator.StaticObjects[ id ] as ConditionTokenType;
								else
								{
									if( !string.IsNullOrEmpty(item.Hash) && item.Hash != "0" )
										uint.TryParse( item.Hash, out hash );
									if( hash != 0 && sr.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
										fList = sr.Objects[ hash ] as ConditionTokenType; // Используем существующий объект
									else
									if( item.Mode != 'P' ) // Если тег требует десериализации, то присваиваем полю класс прошедший инициализацию
									{
										fList = new ConditionTokenType();
										if( hash != 0 ) sr.Objects[ hash ] = fList; // запоминаем для присваивания ссылок на одинаковые объекты.
										fList.Load( sr );
									}
								}
								this.Immune[i] = fList; i++;
							}
						}
						if( item.Mode == 'E' && item.FieldID == "2FCAE994C3014BBD" )
						{ 
							break; 
						}
						do
						{
							item = sr.Read();
							if( item.Mode == 'E' && item.FieldID == "2FCAE994C3014BBD" )
							{ 
								break; 
							}
						} while( !sr.EndFile );
						break;

                    case "2588B66803096AA5":
                      // TimeToRetreat is taken only from an Int item.
                      if( item.FieldType == "Int" )
                      {
                        if( item.Mode == 'E' && item.FieldID == "2588B66803096AA5" )
                          break;
                        this.TimeToRetreat = item.AsInt();
                        break;
                      }
                      if( item.Mode == 'E' && item.FieldID == "2588B66803096AA5" )
                      {
                        break;
                      }
                      do
                      {
                        item = sr.Read();
                        if( item.Mode == 'E' && item.FieldID == "2588B66803096AA5" )
                          break;
                      } while( !sr.EndFile );
                      break;

                    case "5F6D06279B01AD2A":
						// StartAbilities use the same list handling, with Ability entries.
						if( item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529" ) 
						{
							item = sr.Read();
							int cnt;
							int.TryParse( item.Value, out cnt);
							this.StartAbilities = new List<Ability>( new Ability[cnt] );
							int i = 0;
							while( i < cnt )
							{
								item = sr.Read();
								if( item.Mode == 'E' && item.FieldID == "5F6D06279B01AD2A" ) break; // end of list
								long id = 0;
								uint hash = 0;
								Ability fList = null;
								if( !string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0" )
									long.TryParse( item.StaticID, out id );
								if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
									fList = ClassCreator.StaticObjects[ id ] as Ability;
								else
								{
									if( !string.IsNullOrEmpty(item.Hash) && item.Hash != "0" )
										uint.TryParse( item.Hash, out hash );
									if( hash != 0 && sr.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
										fList = sr.Objects[ hash ] as Ability; // Используем существующий объект
									else
									if( item.Mode != 'P' ) // Если тег требует десериализации, то присваиваем полю класс прошедший инициализацию
									{
										fList = new Ability();
										if( hash != 0 ) sr.Objects[ hash ] = fList; // запоминаем для присваивания ссылок на одинаковые объекты.
										fList.Load( sr );
									}
								}
								this.StartAbilities[i] = fList; i++;
							}
						}
						if( item.Mode == 'E' && item.FieldID == "5F6D06279B01AD2A" )
						{ 
							break; 
						}
						do
						{
							item = sr.Read();
							if( item.Mode == 'E' && item.FieldID == "5F6D06279B01AD2A" )
							{ 
								break; 
							}
						} while( !sr.EndFile );
						break;

                    case "0F22B08A060A64A3":
						// Tags use the same list handling, with StringValue entries.
						if( item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5E75FD4D0D02DF89" ) 
						{
							item = sr.Read();
							int cnt;
							int.TryParse( item.Value, out cnt);
							this.Tags = new List<StringValue>( new StringValue[cnt] );
							int i = 0;
							while( i < cnt )
							{
								item = sr.Read();
								if( item.Mode == 'E' && item.FieldID == "0F22B08A060A64A3" ) break; // end of list
								long id = 0;
								uint hash = 0;
								StringValue fList = null;
								if( !string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0" )
									long.TryParse( item.StaticID, out id );
								if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
									fList = ClassCreator.StaticObjects[ id ] as StringValue;
								else
								{
									if( !string.IsNullOrEmpty(item.Hash) && item.Hash != "0" )
										uint.TryParse( item.Hash, out hash );
									if( hash != 0 && sr.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
										fList = sr.Objects[ hash ] as StringValue; // Используем существующий объект
									else
									if( item.Mode != 'P' ) // Если тег требует десериализации, то присваиваем полю класс прошедший инициализацию
									{
										fList = new StringValue();
										if( hash != 0 ) sr.Objects[ hash ] = fList; // запоминаем для присваивания ссылок на одинаковые объекты.
										fList.Load( sr );
									}
								}
								this.Tags[i] = fList; i++;
							}
						}
						if( item.Mode == 'E' && item.FieldID == "0F22B08A060A64A3" )
						{ 
							break; 
						}
						do
						{
							item = sr.Read();
							if( item.Mode == 'E' && item.FieldID == "0F22B08A060A64A3" )
							{ 
								break; 
							}
						} while( !sr.EndFile );
						break;

                    case "47AC2AAA17079524":
                      // IsPassive is taken only from a Bool item.
                      if( item.FieldType == "Bool" )
                      {
                        if( item.Mode == 'E' && item.FieldID == "47AC2AAA17079524" )
                          break;
                        this.IsPassive = item.AsBool();
                        break;
                      }
                      if( item.Mode == 'E' && item.FieldID == "47AC2AAA17079524" )
                      {
                        break;
                      }
                      do
                      {
                        item = sr.Read();
                        if( item.Mode == 'E' && item.FieldID == "47AC2AAA17079524" )
                          break;
                      } while( !sr.EndFile );
                      break;

                    case "27F8726A0905467A":
						// RetreatPenalty uses the same list handling, with ConditionToken entries.
						if( item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "757FCF3FAF060D8A" ) 
						{
							item = sr.Read();
							int cnt;
							int.TryParse( item.Value, out cnt);
							this.RetreatPenalty = new List<ConditionToken>( new ConditionToken[cnt] );
							int i = 0;
							while( i < cnt )
							{
								item = sr.Read();
								if( item.Mode == 'E' && item.FieldID == "27F8726A0905467A" ) break; // end of list
								long id = 0;
								uint hash = 0;
								ConditionToken fList = null;
								if( !string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0" )
									long.TryParse( item.StaticID, out id );
								if( id != 0 && ClassCreator.StaticObjects.ContainsKey( id ) )
									fList = ClassCreator.StaticObjects[ id ] as ConditionToken;
								else
								{
									if( !string.IsNullOrEmpty(item.Hash) && item.Hash != "0" )
										uint.TryParse( item.Hash, out hash );
									if( hash != 0 && sr.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
										fList = sr.Objects[ hash ] as ConditionToken; // Используем существующий объект
									else
									if( item.Mode != 'P' ) // Если тег требует десериализации, то присваиваем полю класс прошедший инициализацию
									{
										fList = new ConditionToken();
										if( hash != 0 ) sr.Objects[ hash ] = fList; // запоминаем для присваивания ссылок на одинаковые объекты.
										fList.Load( sr );
									}
								}
								this.RetreatPenalty[i] = fList; i++;
							}
						}
						if( item.Mode == 'E' && item.FieldID == "27F8726A0905467A" )
						{ 
							break; 
						}
						do
						{
							item = sr.Read();
							if( item.Mode == 'E' && item.FieldID == "27F8726A0905467A" )
							{ 
								break; 
							}
						} while( !sr.EndFile );
						break;

                }
            }
        }

		public override void LoadMod( string data )
		{
			// Parses the text, finds the object named after the class, and applies it only when it
			// has at least one field.
			using( var reader = new GStringReader( data ) )
			{
				if( reader.RootObject != null )
				{
					var buffer = reader.RootObject.ReadObject( "EncounterEntityType" );
					try
					{
						if( buffer != null && buffer.Fields != null && buffer.Fields.Count > 0 )
							LoadMod( buffer );
					}
					catch( Exception ex )
					{
						throw ex;
					}
					finally
					{
						// The root object is freed whether applying the mod succeeds or throws.
						reader.RootObject.Free();
					}
				}
			}
		}

        public override void LoadMod( ReadItem sr )
        {
            // A null item changes nothing.
            if( sr == null )
                return;
            ReadItem buffer = null;
            // Only fields present in the mod are changed, so a mod can set, for example, just
            // TimeToRetreat and leave everything else as it was.
            if( sr.Exists("ID") )
                this.ID = sr.ReadInt64("ID");
            if( sr.Exists("Name") )
                this.Name_TagID = sr.ReadInt64("Name");
            if( sr.Exists("Description") )
                this.Description_TagID = sr.ReadInt64("Description");
            // List entries are matched by StaticObjectID. Entries with none, or with zero, are
            // ignored, and existing elements are never removed or reordered.
            buffer = sr.ReadObject("Effects");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        EncounterEffect obj = null;
                        // An element whose Static_ObjectID equals the mod's ID is updated in place
                        // with the entry's fields.
                        foreach( var val in this.Effects )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.LoadMod( item.Value );
                        }
                        else
                            if( sr.Exists("Effects") )
                            {
                                // Otherwise a new element is built from the entry, appended, and
                                // registered in ClassCreator.StaticObjects and AllStaticObjects
                                // under the mod's ID, replacing anything stored there. For
                                // example, an entry with StaticObjectID 42 and no matching element
                                // adds a new effect reachable by 42.
                                obj = new EncounterEffect();
                                obj.LoadMod( item.Value );
                                this.Effects.Add( obj );
                                if( item.Value.Exists( "StaticObjectID" ) )
                                {
                                    obj.EncounterEffect_ObjectID = item.Value.ReadInt64( "StaticObjectID" );
                                    ClassCreator.StaticObjects[ obj.EncounterEffect_ObjectID ] = obj;
                                    ClassCreator.AllStaticObjects[ obj.EncounterEffect_ObjectID ] = obj;
                                }
                            }
                    }
                }
            }
            // Attacks are merged by StaticObjectID the same way, and new attacks are registered
            // under their IDs.
            buffer = sr.ReadObject("Attacks");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        EncounterAttack obj = null;
                        foreach( var val in this.Attacks )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.LoadMod( item.Value );
                        }
                        else
                            if( sr.Exists("Attacks") )
                            {
                                obj = new EncounterAttack();
                                obj.LoadMod( item.Value );
                                this.Attacks.Add( obj );
                                if( item.Value.Exists( "StaticObjectID" ) )
                                {
                                    obj.EncounterAttack_ObjectID = item.Value.ReadInt64( "StaticObjectID" );
                                    ClassCreator.StaticObjects[ obj.EncounterAttack_ObjectID ] = obj;
                                    ClassCreator.AllStaticObjects[ obj.EncounterAttack_ObjectID ] = obj;
                                }
                            }
                    }
                }
            }
            // Immune entries are merged the same way.
            buffer = sr.ReadObject("Immune");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        ConditionTokenType obj = null;
                        foreach( var val in this.Immune )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.LoadMod( item.Value );
                        }
                        else
                            if( sr.Exists("Immune") )
                            {
                                obj = new ConditionTokenType();
                                obj.LoadMod( item.Value );
                                this.Immune.Add( obj );
                                if( item.Value.Exists( "StaticObjectID" ) )
                                {
                                    obj.ConditionTokenType_ObjectID = item.Value.ReadInt64( "StaticObjectID" );
                                    ClassCreator.StaticObjects[ obj.ConditionTokenType_ObjectID ] = obj;
                                    ClassCreator.AllStaticObjects[ obj.ConditionTokenType_ObjectID ] = obj;
                                }
                            }
                    }
                }
            }
            // TimeToRetreat changes only when the mod names it.
            if( sr.Exists("TimeToRetreat") )
                this.TimeToRetreat = sr.ReadInt32("TimeToRetreat");
            // StartAbilities are merged the same way, and new abilities become registered static
            // objects.
            buffer = sr.ReadObject("StartAbilities");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        Ability obj = null;
                        foreach( var val in this.StartAbilities )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.LoadMod( item.Value );
                        }
                        else
                            if( sr.Exists("StartAbilities") )
                            {
                                obj = new Ability();
                                obj.LoadMod( item.Value );
                                this.StartAbilities.Add( obj );
                                if( item.Value.Exists( "StaticObjectID" ) )
                                {
                                    obj.Ability_ObjectID = item.Value.ReadInt64( "StaticObjectID" );
                                    ClassCreator.StaticObjects[ obj.Ability_ObjectID ] = obj;
                                    ClassCreator.AllStaticObjects[ obj.Ability_ObjectID ] = obj;
                                }
                            }
                    }
                }
            }
            // Tags are merged the same way.
            buffer = sr.ReadObject("Tags");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        StringValue obj = null;
                        foreach( var val in this.Tags )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.LoadMod( item.Value );
                        }
                        else
                            if( sr.Exists("Tags") )
                            {
                                obj = new StringValue();
                                obj.LoadMod( item.Value );
                                this.Tags.Add( obj );
                                if( item.Value.Exists( "StaticObjectID" ) )
                                {
                                    obj.StringValue_ObjectID = item.Value.ReadInt64( "StaticObjectID" );
                                    ClassCreator.StaticObjects[ obj.StringValue_ObjectID ] = obj;
                                    ClassCreator.AllStaticObjects[ obj.StringValue_ObjectID ] = obj;
                                }
                            }
                    }
                }
            }
            // IsPassive changes only when the mod names it.
            if( sr.Exists("IsPassive") )
                this.IsPassive = sr.ReadBoolean("IsPassive");
            // RetreatPenalty entries are merged the same way.
            buffer = sr.ReadObject("RetreatPenalty");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        ConditionToken obj = null;
                        foreach( var val in this.RetreatPenalty )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.LoadMod( item.Value );
                        }
                        else
                            if( sr.Exists("RetreatPenalty") )
                            {
                                obj = new ConditionToken();
                                obj.LoadMod( item.Value );
                                this.RetreatPenalty.Add( obj );
                                if( item.Value.Exists( "StaticObjectID" ) )
                                {
                                    obj.ConditionToken_ObjectID = item.Value.ReadInt64( "StaticObjectID" );
                                    ClassCreator.StaticObjects[ obj.ConditionToken_ObjectID ] = obj;
                                    ClassCreator.AllStaticObjects[ obj.ConditionToken_ObjectID ] = obj;
                                }
                            }
                    }
                }
            }
        }

		/// <summary>
		/// Упрощенная инициализация объекта. Без изменения состава библиотеки.
		/// </summary>
		/// <param name="data"></param>
        public override void InitMod( string data )
        {
            // Uses the same parsing and freeing as LoadMod(string), but applies InitMod instead.
            using( var reader = new GStringReader( data ) )
            {
                if( reader.RootObject != null )
                {
                    var buffer = reader.RootObject.ReadObject( "EncounterEntityType" );
                    try
                    {
                        if( buffer != null && buffer.Fields != null && buffer.Fields.Count > 0 )
                            this.InitMod( buffer );
                    }
                    catch( Exception ex )
                    {
                        throw ex;
                    }
                    finally
                    {
                        // The root object is freed whether or not InitMod throws.
                        reader.RootObject.Free();
                    }
                }
            }
        }

        public override void InitMod( ReadItem sr )
        {
            if( sr == null )
                return;
            ReadItem buffer = null;

            // Only existing list elements matched by StaticObjectID are updated, through their own
            // InitMod. Unlike LoadMod, no scalar field is read and no element is added or
            // registered.
            buffer = sr.ReadObject("Effects");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        EncounterEffect obj = null;
                        // Elements are searched by Static_ObjectID; a mod entry with no matching
                        // element is ignored.
                        foreach( var val in this.Effects )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.InitMod( item.Value );
                        }
                    }
                }
            }
            // Attacks are updated only where a matching element already exists.
            buffer = sr.ReadObject("Attacks");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        EncounterAttack obj = null;
                        foreach( var val in this.Attacks )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.InitMod( item.Value );
                        }
                    }
                }
            }
            // Immune entries are updated only where a matching element already exists.
            buffer = sr.ReadObject("Immune");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        ConditionTokenType obj = null;
                        foreach( var val in this.Immune )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.InitMod( item.Value );
                        }
                    }
                }
            }
            // StartAbilities are updated only where a matching element already exists.
            buffer = sr.ReadObject("StartAbilities");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        Ability obj = null;
                        foreach( var val in this.StartAbilities )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.InitMod( item.Value );
                        }
                    }
                }
            }
            // Tags are updated only where a matching element already exists.
            buffer = sr.ReadObject("Tags");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        StringValue obj = null;
                        foreach( var val in this.Tags )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.InitMod( item.Value );
                        }
                    }
                }
            }
            // RetreatPenalty entries are updated only where a matching element already exists.
            buffer = sr.ReadObject("RetreatPenalty");
            if( buffer != null )
            {
                foreach( var item in buffer.Fields )
                {
                    long staticID = 0;
                    if( item.Value.Exists("StaticObjectID") )
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if( staticID != 0 )
                    {
                        ConditionToken obj = null;
                        foreach( var val in this.RetreatPenalty )
                            if( val.Static_ObjectID == staticID )
                            {
                                obj = val;
                                break;
                            }
                        if( obj != null )
                        {
                            obj.InitMod( item.Value );
                        }
                    }
                }
            }
        }

        public override string Serialize( string tag_name )
        {
            // An empty tag name falls back to the class name, the same default Deserialize uses.
            if( tag_name == "" )

                tag_name = "EncounterEntityType";
            // A new writer is made for each call, so its ObjSet starts empty and each shared entry
            // is written in full once in this text.
            using( var sw = new GStringWriter() )
            {
                Serialize( sw, tag_name );
                return sw.ToString();
            }
        }

        public override void Serialize( GStringWriter sw, string tag_name )
        {
            if( tag_name == "" )
                tag_name = "EncounterEntityType";
            if( sw == null )
                sw = new GStringWriter();
            sw.WriteObject( tag_name );
            // Deserialize reads fields only when this ClassID matches the constant it compares
            // against.
            sw.WriteField( "ClassID", 8034649252531944855L );

            // Unlike Save, scalars are always written here, and Deserialize reads them without
            // checking whether they are present.
            sw.WriteField( "ID", this.ID );
            sw.WriteField( "Name", this.Name_TagID );
            sw.WriteField( "Description", this.Description_TagID );
            if( this.Effects != null )
            {
                sw.WriteObject( "Effects" );
                // Count lets the reader size the list. Null entries write nothing and come back
                // null because the reader pre-fills the list with nulls.
                sw.WriteField( "Count", this.Effects.Count );
                for( int i = 0; i < this.Effects.Count; i++ )
                    if( this.Effects[i] != null )
                    {
                        // A static entry is written by its type-specific ID only.
                        if( this.Effects[i].EncounterEffect_ObjectID != 0 )
                            sw.WriteField( "Effects[" + i + "].ObjectID", this.Effects[i].EncounterEffect_ObjectID );
                        else
                        {
                            // A non-static entry always writes its hash. The full object follows
                            // under "Effects[i]" only the first time that hash appears in this
                            // writer, and later entries with the same hash are resolved by the
                            // reader's object table.
                            sw.WriteField( "Effects[" + i + "].Hash", this.Effects[i].GetHashCode() );
                            if( !sw.ObjSet.Contains(this.Effects[i].GetHashCode()) )
                            {
                                this.Effects[i].Serialize( sw, "Effects[" + i + "]" );
                                sw.ObjSet.Add(this.Effects[i].GetHashCode());
                            }
                        }
                    }
                sw.WriteEndObject( "Effects" );
            }
            if( this.Attacks != null )
            {
                // Attacks are written with the same entry rules.
                sw.WriteObject( "Attacks" );
                sw.WriteField( "Count", this.Attacks.Count );
                for( int i = 0; i < this.Attacks.Count; i++ )
                    if( this.Attacks[i] != null )
                    {
                        if( this.Attacks[i].EncounterAttack_ObjectID != 0 )
                            sw.WriteField( "Attacks[" + i + "].ObjectID", this.Attacks[i].EncounterAttack_ObjectID );
                        else
                        {
                            sw.WriteField( "Attacks[" + i + "].Hash", this.Attacks[i].GetHashCode() );
                            if( !sw.ObjSet.Contains(this.Attacks[i].GetHashCode()) )
                            {
                                this.Attacks[i].Serialize( sw, "Attacks[" + i + "]" );
                                sw.ObjSet.Add(this.Attacks[i].GetHashCode());
                            }
                        }
                    }
                sw.WriteEndObject( "Attacks" );
            }
            if( this.Immune != null )
            {
                // Immune entries are written with the same entry rules.
                sw.WriteObject( "Immune" );
                sw.WriteField( "Count", this.Immune.Count );
                for( int i = 0; i < this.Immune.Count; i++ )
                    if( this.Immune[i] != null )
                    {
                        if( this.Immune[i].ConditionTokenType_ObjectID != 0 )
                            sw.WriteField( "Immune[" + i + "].ObjectID", this.Immune[i].ConditionTokenType_ObjectID );
                        else
                        {
                            sw.WriteField( "Immune[" + i + "].Hash", this.Immune[i].GetHashCode() );
                            if( !sw.ObjSet.Contains(this.Immune[i].GetHashCode()) )
                            {
                                this.Immune[i].Serialize( sw, "Immune[" + i + "]" );
                                sw.ObjSet.Add(this.Immune[i].GetHashCode());
                            }
                        }
                    }
                sw.WriteEndObject( "Immune" );
            }
            // TimeToRetreat is written even when zero.
            sw.WriteField( "TimeToRetreat", this.TimeToRetreat );
            if( this.StartAbilities != null )
            {
                // StartAbilities are written with the same entry rules.
                sw.WriteObject( "StartAbilities" );
                sw.WriteField( "Count", this.StartAbilities.Count );
                for( int i = 0; i < this.StartAbilities.Count; i++ )
                    if( this.StartAbilities[i] != null )
                    {
                        if( this.StartAbilities[i].Ability_ObjectID != 0 )
                            sw.WriteField( "StartAbilities[" + i + "].ObjectID", this.StartAbilities[i].Ability_ObjectID );
                        else
                        {
                            sw.WriteField( "StartAbilities[" + i + "].Hash", this.StartAbilities[i].GetHashCode() );
                            if( !sw.ObjSet.Contains(this.StartAbilities[i].GetHashCode()) )
                            {
                                this.StartAbilities[i].Serialize( sw, "StartAbilities[" + i + "]" );
                                sw.ObjSet.Add(this.StartAbilities[i].GetHashCode());
                            }
                        }
                    }
                sw.WriteEndObject( "StartAbilities" );
            }
            if( this.Tags != null )
            {
                // Tags are written with the same entry rules.
                sw.WriteObject( "Tags" );
                sw.WriteField( "Count", this.Tags.Count );
                for( int i = 0; i < this.Tags.Count; i++ )
                    if( this.Tags[i] != null )
                    {
                        if( this.Tags[i].StringValue_ObjectID != 0 )
                            sw.WriteField( "Tags[" + i + "].ObjectID", this.Tags[i].StringValue_ObjectID );
                        else
                        {
                            sw.WriteField( "Tags[" + i + "].Hash", this.Tags[i].GetHashCode() );
                            if( !sw.ObjSet.Contains(this.Tags[i].GetHashCode()) )
                            {
                                this.Tags[i].Serialize( sw, "Tags[" + i + "]" );
                                sw.ObjSet.Add(this.Tags[i].GetHashCode());
                            }
                        }
                    }
                sw.WriteEndObject( "Tags" );
            }
            sw.WriteField( "IsPassive", this.IsPassive, false );
            if( this.RetreatPenalty != null )
            {
                // RetreatPenalty entries are written with the same entry rules, last before the
                // closing tag.
                sw.WriteObject( "RetreatPenalty" );
                sw.WriteField( "Count", this.RetreatPenalty.Count );
                for( int i = 0; i < this.RetreatPenalty.Count; i++ )
                    if( this.RetreatPenalty[i] != null )
                    {
                        if( this.RetreatPenalty[i].ConditionToken_ObjectID != 0 )
                            sw.WriteField( "RetreatPenalty[" + i + "].ObjectID", this.RetreatPenalty[i].ConditionToken_ObjectID );
                        else
                        {
                            sw.WriteField( "RetreatPenalty[" + i + "].Hash", this.RetreatPenalty[i].GetHashCode() );
                            if( !sw.ObjSet.Contains(this.RetreatPenalty[i].GetHashCode()) )
                            {
                                this.RetreatPenalty[i].Serialize( sw, "RetreatPenalty[" + i + "]" );
                                sw.ObjSet.Add(this.RetreatPenalty[i].GetHashCode());
                            }
                        }
                    }
                sw.WriteEndObject( "RetreatPenalty" );
            }
            sw.WriteEndObject( tag_name );
        }

        public static EncounterEntityType Deserialize( string data, string tag_name, bool isStatic = false )
        {
            // An empty tag name falls back to the class name, matching Serialize.
            if( tag_name == "" )
                tag_name = "EncounterEntityType";
            using( var reader = new GStringReader( data ) )
            {
                if( reader.RootObject != null )
                {
                    var buffer = reader.RootObject.ReadObject( tag_name );
                    try
                    {
                        // Null is returned when the text has no root, no object under the tag, or
                        // an object with no fields.
                        if( buffer != null && buffer.Fields != null && buffer.Fields.Count > 0 )
                        {
                            var obj = new EncounterEntityType();
                            // A ClassID different from the constant Serialize writes leaves the
                            // object blank, and that blank object is still returned, not null.
                            if( buffer.ReadInt64("ClassID") == 8034649252531944855L )
                                obj.Deserialize( buffer, isStatic );
                            return obj;
                        }
                    }
                    catch( Exception ex )
                    {
                        throw ex;
                    }
                    finally
                    {
                        // The root object is freed whether or not reading throws.
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Deserialize from a read item of the text format.
        /// </summary>
        /// <param name="sr">Read item</param>
        public override void Deserialize( ReadItem sr, bool isStatic = false )
        {
                // Every list is replaced with a new empty one first, even when sr is null, so a
                // list missing from the text ends up empty rather than keeping old entries or
                // staying null.
                Effects = new List<EncounterEffect>();
                Attacks = new List<EncounterAttack>();
                Immune = new List<ConditionTokenType>();
                StartAbilities = new List<Ability>();
                Tags = new List<StringValue>();
                RetreatPenalty = new List<ConditionToken>();
            if( sr != null )
            {
                int hash = 0;
                long id = 0;
                ReadItem bitem = null;
                
                // The static ID is taken only when the caller asks for a static load. A nonzero ID
                // is then listed in ClassCreator.AllStaticObjects unless it is already there, so
                // the first object loaded keeps it. The object is not added to
                // ClassCreator.StaticObjects here.
                if( sr.Exists("StaticObjectID") && isStatic )
                {
                    this.EncounterEntityType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if( this.EncounterEntityType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey( this.EncounterEntityType_ObjectID ) )
                        ClassCreator.AllStaticObjects[this.EncounterEntityType_ObjectID] = this;
                }
                // Scalars are read without a presence check, matching Serialize, which always
                // writes them.
                this.ID = sr.ReadInt64("ID");
                this.Name_TagID = sr.ReadInt64("Name");
                this.Description_TagID = sr.ReadInt64("Description");
                bitem = sr.ReadObject( "Effects" );
                if( bitem != null )
                {
                    // The list is pre-filled with Count nulls, and entries are set by index.
                    int cnt = bitem.ReadInt32( "Count" );
                    Effects = new List<EncounterEffect>( new EncounterEffect[cnt] );
                    for( int i = 0; i < cnt; i++ )
                    if( bitem.Exists( "Effects[" + i + "].ObjectID") )
                    {
                        // An ObjectID entry resolves only through ClassCreator.StaticObjects; an
                        // unknown or zero ID leaves the slot null.
                        id = bitem.ReadInt64( "Effects[" + i + "].ObjectID" );
                        if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
                            Effects[i] = ClassCreator.StaticObjects[ id ] as EncounterEffect;
                    }
                    else
                    if( bitem.Exists( "Effects[" + i + "]" ) || bitem.Exists( "Effects[" + i + "].Hash" ) )
                    {
                        // A hash already in the reader's object table reuses the earlier instance.
                        // Otherwise the nested object is read from "Effects[i]" and stored under
                        // its hash after reading, so later entries with that hash share it.
                        hash = bitem.ReadInt32( "Effects[" + i + "].Hash" );
                        if( hash != 0 && bitem.StringReader.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
                        {
                            Effects[i] = bitem.StringReader.Objects[ hash ] as EncounterEffect; // Используем существующий объект
                        }
                        else
                        {
                            Effects[i] = new EncounterEffect();
                            ReadItem item = bitem.ReadObject( "Effects[" + i + "]" );
                            // isStatic is passed on to the nested read.
                            Effects[i].Deserialize( item, isStatic );
                            if( hash != 0 )
                                bitem.StringReader.Objects[ hash ] = Effects[i]; // запоминаем для присваивания ссылок на одинаковые объекты.
                        }
                    }
                }
                bitem = sr.ReadObject( "Attacks" );
                if( bitem != null )
                {
                    // Attacks are rebuilt by index with the same static, hash and nested steps.
                    int cnt = bitem.ReadInt32( "Count" );
                    Attacks = new List<EncounterAttack>( new EncounterAttack[cnt] );
                    for( int i = 0; i < cnt; i++ )
                    if( bitem.Exists( "Attacks[" + i + "].ObjectID") )
                    {
                        id = bitem.ReadInt64( "Attacks[" + i + "].ObjectID" );
                        if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
                            Attacks[i] = ClassCreator.StaticObjects[ id ] as EncounterAttack;
                    }
                    else
                    if( bitem.Exists( "Attacks[" + i + "]" ) || bitem.Exists( "Attacks[" + i + "].Hash" ) )
                    {
                        hash = bitem.ReadInt32( "Attacks[" + i + "].Hash" );
                        if( hash != 0 && bitem.StringReader.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
                        {
                            Attacks[i] = bitem.StringReader.Objects[ hash ] as EncounterAttack; // Используем существующий объект
                        }
                        else
                        {
                            Attacks[i] = new EncounterAttack();
                            ReadItem item = bitem.ReadObject( "Attacks[" + i + "]" );
                            Attacks[i].Deserialize( item, isStatic );
                            if( hash != 0 )
                                bitem.StringReader.Objects[ hash ] = Attacks[i]; // запоминаем для присваивания ссылок на одинаковые объекты.
                        }
                    }
                }
                bitem = sr.ReadObject( "Immune" );
                if( bitem != null )
                {
                    // Immune entries are rebuilt by index the same way.
                    int cnt = bitem.ReadInt32( "Count" );
                    Immune = new List<ConditionTokenType>( new ConditionTokenType[cnt] );
                    for( int i = 0; i < cnt; i++ )
                    if( bitem.Exists( "Immune[" + i + "].ObjectID") )
                    {
                        id = bitem.ReadInt64( "Immune[" + i + "].ObjectID" );
                        if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
                            Immune[i] = ClassCreator.StaticObjects[ id ] as ConditionTokenType;
                    }
                    else
                    if( bitem.Exists( "Immune[" + i + "]" ) || bitem.Exists( "Immune[" + i + "].Hash" ) )
                    {
                        hash = bitem.ReadInt32( "Immune[" + i + "].Hash" );
                        if( hash != 0 && bitem.StringReader.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
                        {
                            Immune[i] = bitem.StringReader.Objects[ hash ] as ConditionTokenType; // Используем существующий объект
                        }
                        else
                        {
                            Immune[i] = new ConditionTokenType();
                            ReadItem item = bitem.ReadObject( "Immune[" + i + "]" );
                            Immune[i].Deserialize( item, isStatic );
                            if( hash != 0 )
                                bitem.StringReader.Objects[ hash ] = Immune[i]; // запоминаем для присваивания ссылок на одинаковые объекты.
                        }
                    }
                }
                // TimeToRetreat is read between the Immune and StartAbilities lists, although the
                // text form finds fields by name.
                this.TimeToRetreat = sr.ReadInt32("TimeToRetreat");
                bitem = sr.ReadObject( "StartAbilities" );
                if( bitem != null )
                {
                    // StartAbilities are rebuilt by index the same way.
                    int cnt = bitem.ReadInt32( "Count" );
                    StartAbilities = new List<Ability>( new Ability[cnt] );
                    for( int i = 0; i < cnt; i++ )
                    if( bitem.Exists( "StartAbilities[" + i + "].ObjectID") )
                    {
                        id = bitem.ReadInt64( "StartAbilities[" + i + "].ObjectID" );
                        if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
                            StartAbilities[i] = ClassCreator.StaticObjects[ id ] as Ability;
                    }
                    else
                    if( bitem.Exists( "StartAbilities[" + i + "]" ) || bitem.Exists( "StartAbilities[" + i + "].Hash" ) )
                    {
                        hash = bitem.ReadInt32( "StartAbilities[" + i + "].Hash" );
                        if( hash != 0 && bitem.StringReader.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
                        {
                            StartAbilities[i] = bitem.StringReader.Objects[ hash ] as Ability; // Используем существующий объект
                        }
                        else
                        {
                            StartAbilities[i] = new Ability();
                            ReadItem item = bitem.ReadObject( "StartAbilities[" + i + "]" );
                            StartAbilities[i].Deserialize( item, isStatic );
                            if( hash != 0 )
                                bitem.StringReader.Objects[ hash ] = StartAbilities[i]; // запоминаем для присваивания ссылок на одинаковые объекты.
                        }
                    }
                }
                bitem = sr.ReadObject( "Tags" );
                if( bitem != null )
                {
                    // Tags are rebuilt by index the same way, so tags repeated by hash become one
                    // StringValue.
                    int cnt = bitem.ReadInt32( "Count" );
                    Tags = new List<StringValue>( new StringValue[cnt] );
                    for( int i = 0; i < cnt; i++ )
                    if( bitem.Exists( "Tags[" + i + "].ObjectID") )
                    {
                        id = bitem.ReadInt64( "Tags[" + i + "].ObjectID" );
                        if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
                            Tags[i] = ClassCreator.StaticObjects[ id ] as StringValue;
                    }
                    else
                    if( bitem.Exists( "Tags[" + i + "]" ) || bitem.Exists( "Tags[" + i + "].Hash" ) )
                    {
                        hash = bitem.ReadInt32( "Tags[" + i + "].Hash" );
                        if( hash != 0 && bitem.StringReader.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
                        {
                            Tags[i] = bitem.StringReader.Objects[ hash ] as StringValue; // Используем существующий объект
                        }
                        else
                        {
                            Tags[i] = new StringValue();
                            ReadItem item = bitem.ReadObject( "Tags[" + i + "]" );
                            Tags[i].Deserialize( item, isStatic );
                            if( hash != 0 )
                                bitem.StringReader.Objects[ hash ] = Tags[i]; // запоминаем для присваивания ссылок на одинаковые объекты.
                        }
                    }
                }
                // IsPassive is read without a presence check, like the other scalars.
                this.IsPassive = sr.ReadBoolean("IsPassive");
                bitem = sr.ReadObject( "RetreatPenalty" );
                if( bitem != null )
                {
                    // RetreatPenalty entries are rebuilt by index the same way.
                    int cnt = bitem.ReadInt32( "Count" );
                    RetreatPenalty = new List<ConditionToken>( new ConditionToken[cnt] );
                    for( int i = 0; i < cnt; i++ )
                    if( bitem.Exists( "RetreatPenalty[" + i + "].ObjectID") )
                    {
                        id = bitem.ReadInt64( "RetreatPenalty[" + i + "].ObjectID" );
                        if( id != 0 && ClassCreator.StaticObjects.ContainsKey(id) )
                            RetreatPenalty[i] = ClassCreator.StaticObjects[ id ] as ConditionToken;
                    }
                    else
                    if( bitem.Exists( "RetreatPenalty[" + i + "]" ) || bitem.Exists( "RetreatPenalty[" + i + "].Hash" ) )
                    {
                        hash = bitem.ReadInt32( "RetreatPenalty[" + i + "].Hash" );
                        if( hash != 0 && bitem.StringReader.Exists( hash ) ) // Проверяем не создавался ли уже раньше этот объект и пытаемся получить его
                        {
                            RetreatPenalty[i] = bitem.StringReader.Objects[ hash ] as ConditionToken; // Используем существующий объект
                        }
                        else
                        {
                            RetreatPenalty[i] = new ConditionToken();
                            ReadItem item = bitem.ReadObject( "RetreatPenalty[" + i + "]" );
                            RetreatPenalty[i].Deserialize( item, isStatic );
                            if( hash != 0 )
                                bitem.StringReader.Objects[ hash ] = RetreatPenalty[i]; // запоминаем для присваивания ссылок на одинаковые объекты.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Signature of the ReadField entries: reads one field's value from the reader into the
        /// given object.
        /// </summary>
        private delegate void DReadEncounterEntityTypeField(GBufferReader br, EncounterEntityType obj);
    }
}
