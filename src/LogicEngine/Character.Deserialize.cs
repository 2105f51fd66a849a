/*
 * Rebuilds a Character from a keyed ReadItem tree. Deserialize first resets every reference field
 * and collection, then, when a reader is given, reads the plain values and resolves each
 * object-valued field by one of three routes: a lookup by ObjectID in ClassCreator.StaticObjects,
 * reuse of an instance already cached in the reader's StringReader.Objects under an int hash, or a
 * fresh instance filled from a nested ReadItem and then cached under that hash. The two lists
 * apply the same routes to each element. Because the cache is shared across fields, the field that
 * first meets a given hash decides which nested block builds the shared object, and
 * OnAfterDeserialize runs last in every case.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    public partial class Character : BaseObject, IHasTokenSystem, IHasStats, ICanDie, IPartyMember, IDisciple, IHasModifiers, IDisposable, IPackable, IClonable
    {
        /// <summary>
        /// Callback shape for reading a single Character field from a GBufferReader into the given
        /// Character; Deserialize below works from a ReadItem and does not take this delegate.
        /// </summary>
        private delegate void DReadCharacterField(GBufferReader br, Character obj);

        /// <summary>
        /// Overwrites this instance's state from sr. isStatic is passed unchanged to every nested
        /// Deserialize call and also decides whether this Character is registered in
        /// ClassCreator.AllStaticObjects. Every reference field and list is reset first, so a
        /// second call on the same instance does not keep objects from the first.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Reset happens before any read, so a key absent from the stream leaves its field at
            // these defaults. The four systems get fresh empty instances while the other
            // references become null. For example, a stream with no TraitSystem key still yields a
            // non-null empty TraitSystem, but a stream with no Face key leaves Face null.
            s_Party = null;
            StatSystem = new StatSystem();
            TraitSystem = new TraitSystem();
            SpellSystem = new SpellSystem();
            Dress = null;
            Face = null;
            Gender = null;
            HomeLocation = null;
            TokenSystem = new TokenSystem();
            Equipment = null;
            Inspiration = null;
            NegativeMood = null;
            DrivingForce = null;
            Dream = null;
            HappyMoodScheme = null;
            SadMoodScheme = null;
            AbilitiesOnDeath = new List<Ability>();
            KnownSpells = new clList<SpellType>();
            // With a null reader only the defaults above apply; ID, Name_TagID, Nickname and
            // IsDead are not touched and keep whatever they held before the call.
            if (sr != null)
            {
                // Scratch values shared by every field below. Each branch writes them before
                // reading them, so a value left from an earlier field never carries into a later
                // one.
                int refId = 0;
                long objectId = 0L;
                ReadItem sr2 = null;
                // Registration needs both the key and isStatic. The first Character stored under a
                // given nonzero id keeps the slot: if the id is already in AllStaticObjects the
                // existing entry stays, and an id of 0 is never stored. This happens before any
                // other field is read.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    Character_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (Character_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Character_ObjectID))
                    {
                        ClassCreator.AllStaticObjects[Character_ObjectID] = this;
                    }
                }
                // Plain values are read directly with no existence check; Name is stored as an
                // Int64 tag id rather than as text.
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Nickname = sr.ReadString("Nickname");
                // The ObjectID form takes priority over the inline form. If the ObjectID key is
                // present but its value is 0 or missing from ClassCreator.StaticObjects, s_Party
                // stays null and the Hash and inline keys are never consulted. For example,
                // ObjectID 17 with no registry entry 17 gives a null party.
                if (sr.Exists("s_Party.ObjectID"))
                {
                    objectId = sr.ReadInt64("s_Party.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        s_Party = (Party)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("s_Party") || sr.Exists("s_Party.Hash"))
                {
                    // Inline or shared form, entered when either the plain key or the Hash key
                    // exists. A nonzero hash already in the reader's cache reuses that instance,
                    // so characters written with the same party hash end up pointing at one Party
                    // object. A hash of 0 means the party is always built from its nested block
                    // and never cached.
                    refId = sr.ReadInt32("s_Party.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        // The cached object is cast to the expected type; an entry of another type
                        // stored under the same hash throws InvalidCastException here.
                        s_Party = (Party)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        // The cache entry is added only after the nested Deserialize returns. A
                        // reference to this same hash met inside that nested read therefore finds
                        // no entry and builds a separate instance.
                        s_Party = new Party();
                        sr2 = sr.ReadObject("s_Party");
                        s_Party.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = s_Party;
                        }
                    }
                }
                // Same three-way resolution as the party. Unlike the party, an ObjectID that
                // misses the registry leaves StatSystem at the fresh empty instance set during the
                // reset rather than null.
                if (sr.Exists("StatSystem.ObjectID"))
                {
                    objectId = sr.ReadInt64("StatSystem.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        StatSystem = (StatSystem)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("StatSystem") || sr.Exists("StatSystem.Hash"))
                {
                    refId = sr.ReadInt32("StatSystem.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        StatSystem = (StatSystem)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        StatSystem = new StatSystem();
                        sr2 = sr.ReadObject("StatSystem");
                        StatSystem.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = StatSystem;
                        }
                    }
                }
                // TraitSystem follows the StatSystem rule: an ObjectID that misses the registry
                // keeps the empty TraitSystem created during the reset.
                if (sr.Exists("TraitSystem.ObjectID"))
                {
                    objectId = sr.ReadInt64("TraitSystem.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        TraitSystem = (TraitSystem)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("TraitSystem") || sr.Exists("TraitSystem.Hash"))
                {
                    refId = sr.ReadInt32("TraitSystem.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        TraitSystem = (TraitSystem)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        TraitSystem = new TraitSystem();
                        sr2 = sr.ReadObject("TraitSystem");
                        TraitSystem.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = TraitSystem;
                        }
                    }
                }
                // SpellSystem also falls back to the empty instance from the reset. KnownSpells
                // further down is read from its own item and is not taken from this system here.
                if (sr.Exists("SpellSystem.ObjectID"))
                {
                    objectId = sr.ReadInt64("SpellSystem.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        SpellSystem = (SpellSystem)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("SpellSystem") || sr.Exists("SpellSystem.Hash"))
                {
                    refId = sr.ReadInt32("SpellSystem.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        SpellSystem = (SpellSystem)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        SpellSystem = new SpellSystem();
                        sr2 = sr.ReadObject("SpellSystem");
                        SpellSystem.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = SpellSystem;
                        }
                    }
                }
                // Dress and Equipment are both clItem and resolve through the same cache. If both
                // were written with hash 42, Dress builds the item from its own nested block and
                // Equipment reuses that very instance without reading its Equipment block.
                if (sr.Exists("Dress.ObjectID"))
                {
                    objectId = sr.ReadInt64("Dress.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        Dress = (clItem)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("Dress") || sr.Exists("Dress.Hash"))
                {
                    refId = sr.ReadInt32("Dress.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        Dress = (clItem)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        Dress = new clItem();
                        sr2 = sr.ReadObject("Dress");
                        Dress.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = Dress;
                        }
                    }
                }
                // Face stays null when none of its keys exist or when its ObjectID misses the
                // registry; every later reference except TokenSystem behaves the same way.
                if (sr.Exists("Face.ObjectID"))
                {
                    objectId = sr.ReadInt64("Face.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        Face = (clFace)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("Face") || sr.Exists("Face.Hash"))
                {
                    refId = sr.ReadInt32("Face.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        Face = (clFace)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        Face = new clFace();
                        sr2 = sr.ReadObject("Face");
                        Face.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = Face;
                        }
                    }
                }
                // A gender found in the static registry is shared rather than rebuilt: every
                // Character whose stream names the same ObjectID receives that one clGender
                // instance.
                if (sr.Exists("Gender.ObjectID"))
                {
                    objectId = sr.ReadInt64("Gender.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        Gender = (clGender)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("Gender") || sr.Exists("Gender.Hash"))
                {
                    refId = sr.ReadInt32("Gender.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        Gender = (clGender)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        Gender = new clGender();
                        sr2 = sr.ReadObject("Gender");
                        Gender.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = Gender;
                        }
                    }
                }
                // A HomeLocation built inline is a new Location. With a nonzero hash it is also
                // stored in the reader's cache, and later lookups of that hash there return this
                // same instance.
                if (sr.Exists("HomeLocation.ObjectID"))
                {
                    objectId = sr.ReadInt64("HomeLocation.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        HomeLocation = (Location)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("HomeLocation") || sr.Exists("HomeLocation.Hash"))
                {
                    refId = sr.ReadInt32("HomeLocation.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        HomeLocation = (Location)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        HomeLocation = new Location();
                        sr2 = sr.ReadObject("HomeLocation");
                        HomeLocation.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = HomeLocation;
                        }
                    }
                }
                // TokenSystem is the fourth system reset to a fresh instance at the top, so an
                // unresolved ObjectID here leaves an empty TokenSystem, not null.
                if (sr.Exists("TokenSystem.ObjectID"))
                {
                    objectId = sr.ReadInt64("TokenSystem.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        TokenSystem = (TokenSystem)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("TokenSystem") || sr.Exists("TokenSystem.Hash"))
                {
                    refId = sr.ReadInt32("TokenSystem.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        TokenSystem = (TokenSystem)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        TokenSystem = new TokenSystem();
                        sr2 = sr.ReadObject("TokenSystem");
                        TokenSystem.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = TokenSystem;
                        }
                    }
                }
                // Equipment may resolve to the same clItem as Dress when both carry the same
                // nonzero hash, since Dress is resolved first and caches its instance.
                if (sr.Exists("Equipment.ObjectID"))
                {
                    objectId = sr.ReadInt64("Equipment.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        Equipment = (clItem)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("Equipment") || sr.Exists("Equipment.Hash"))
                {
                    refId = sr.ReadInt32("Equipment.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        Equipment = (clItem)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        Equipment = new clItem();
                        sr2 = sr.ReadObject("Equipment");
                        Equipment.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = Equipment;
                        }
                    }
                }
                // IsDead is read without an Exists check, unlike the reference fields around it.
                IsDead = sr.ReadBoolean("IsDead");
                // Inspiration uses the same three routes, and its nested Deserialize receives the
                // same isStatic flag as this Character.
                if (sr.Exists("Inspiration.ObjectID"))
                {
                    objectId = sr.ReadInt64("Inspiration.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        Inspiration = (Inspiration)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("Inspiration") || sr.Exists("Inspiration.Hash"))
                {
                    refId = sr.ReadInt32("Inspiration.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        Inspiration = (Inspiration)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        Inspiration = new Inspiration();
                        sr2 = sr.ReadObject("Inspiration");
                        Inspiration.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = Inspiration;
                        }
                    }
                }
                // NegativeMood is typed MoodTrait, so any registered or cached object found under
                // its id or hash must be a MoodTrait or the cast throws.
                if (sr.Exists("NegativeMood.ObjectID"))
                {
                    objectId = sr.ReadInt64("NegativeMood.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        NegativeMood = (MoodTrait)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("NegativeMood") || sr.Exists("NegativeMood.Hash"))
                {
                    refId = sr.ReadInt32("NegativeMood.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        NegativeMood = (MoodTrait)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        NegativeMood = new MoodTrait();
                        sr2 = sr.ReadObject("NegativeMood");
                        NegativeMood.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = NegativeMood;
                        }
                    }
                }
                // DrivingForce, like Dream below, builds an instance of its own type only when no
                // registry id or cached hash supplies one.
                if (sr.Exists("DrivingForce.ObjectID"))
                {
                    objectId = sr.ReadInt64("DrivingForce.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        DrivingForce = (DrivingForce)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("DrivingForce") || sr.Exists("DrivingForce.Hash"))
                {
                    refId = sr.ReadInt32("DrivingForce.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        DrivingForce = (DrivingForce)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        DrivingForce = new DrivingForce();
                        sr2 = sr.ReadObject("DrivingForce");
                        DrivingForce.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = DrivingForce;
                        }
                    }
                }
                // Dream resolution mirrors DrivingForce; an ObjectID of 0 leaves it null without
                // trying the inline form.
                if (sr.Exists("Dream.ObjectID"))
                {
                    objectId = sr.ReadInt64("Dream.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        Dream = (Dream)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("Dream") || sr.Exists("Dream.Hash"))
                {
                    refId = sr.ReadInt32("Dream.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        Dream = (Dream)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        Dream = new Dream();
                        sr2 = sr.ReadObject("Dream");
                        Dream.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = Dream;
                        }
                    }
                }
                // HappyMoodScheme and SadMoodScheme share the MoodScheme type and one cache. If
                // both carry hash 42, the happy block, read first, builds the scheme and the sad
                // field reuses it without reading its own nested block. With hash 0 each gets a
                // separate instance.
                if (sr.Exists("HappyMoodScheme.ObjectID"))
                {
                    objectId = sr.ReadInt64("HappyMoodScheme.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        HappyMoodScheme = (MoodScheme)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("HappyMoodScheme") || sr.Exists("HappyMoodScheme.Hash"))
                {
                    refId = sr.ReadInt32("HappyMoodScheme.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        HappyMoodScheme = (MoodScheme)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        HappyMoodScheme = new MoodScheme();
                        sr2 = sr.ReadObject("HappyMoodScheme");
                        HappyMoodScheme.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = HappyMoodScheme;
                        }
                    }
                }
                if (sr.Exists("SadMoodScheme.ObjectID"))
                {
                    objectId = sr.ReadInt64("SadMoodScheme.ObjectID");
                    if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                    {
                        SadMoodScheme = (MoodScheme)ClassCreator.StaticObjects[objectId];
                    }
                }
                else if (sr.Exists("SadMoodScheme") || sr.Exists("SadMoodScheme.Hash"))
                {
                    refId = sr.ReadInt32("SadMoodScheme.Hash");
                    if (refId != 0 && sr.StringReader.Exists(refId))
                    {
                        SadMoodScheme = (MoodScheme)sr.StringReader.Objects[refId];
                    }
                    else
                    {
                        SadMoodScheme = new MoodScheme();
                        sr2 = sr.ReadObject("SadMoodScheme");
                        SadMoodScheme.Deserialize(sr2, isStatic);
                        if (refId != 0)
                        {
                            sr.StringReader.Objects[refId] = SadMoodScheme;
                        }
                    }
                }
                // List elements are keyed inside srl as "AbilitiesOnDeath[i].ObjectID",
                // "AbilitiesOnDeath[i].Hash" and "AbilitiesOnDeath[i]". When srl is null the empty
                // list from the reset is kept.
                ReadItem srl = sr.ReadObject("AbilitiesOnDeath");
                if (srl != null)
                {
                    int cnt = srl.ReadInt32("Count");
                    // The list starts as Count null slots and each element is filled in place, so
                    // an element whose id misses the registry, or that has none of its keys, stays
                    // null. Example: Count 3 where index 1 names unregistered ObjectID 99 yields
                    // ability, null, ability. A negative Count makes the array allocation throw
                    // OverflowException.
                    AbilitiesOnDeath = new List<Ability>(new Ability[cnt]);
                    for (int i = 0; i < cnt; i++)
                    {
                        if (srl.Exists("AbilitiesOnDeath[" + i + "].ObjectID"))
                        {
                            objectId = srl.ReadInt64("AbilitiesOnDeath[" + i + "].ObjectID");
                            if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                            {
                                AbilitiesOnDeath[i] = (Ability)ClassCreator.StaticObjects[objectId];
                            }
                        }
                        else if (srl.Exists("AbilitiesOnDeath[" + i + "]") || srl.Exists("AbilitiesOnDeath[" + i + "].Hash"))
                        {
                            // Per-element sharing uses srl.StringReader. A nonzero hash already
                            // cached there returns the earlier Ability instead of reading this
                            // element's nested block.
                            refId = srl.ReadInt32("AbilitiesOnDeath[" + i + "].Hash");
                            if (refId != 0 && srl.StringReader.Exists(refId))
                            {
                                AbilitiesOnDeath[i] = (Ability)srl.StringReader.Objects[refId];
                            }
                            else
                            {
                                AbilitiesOnDeath[i] = new Ability();
                                // Each new element is filled from its own nested item and cached
                                // only afterwards, the same ordering rule as the single fields
                                // above.
                                ReadItem sr3 = srl.ReadObject("AbilitiesOnDeath[" + i + "]");
                                AbilitiesOnDeath[i].Deserialize(sr3, isStatic);
                                if (refId != 0)
                                {
                                    srl.StringReader.Objects[refId] = AbilitiesOnDeath[i];
                                }
                            }
                        }
                    }
                }
                // srl is reused for the spell list; when this item is null KnownSpells keeps the
                // empty clList from the reset.
                srl = sr.ReadObject("KnownSpells");
                if (srl != null)
                {
                    int cnt2 = srl.ReadInt32("Count");
                    // Built from an array of Count null entries and filled by index; unresolved
                    // entries stay null, as with AbilitiesOnDeath.
                    KnownSpells = new clList<SpellType>(new SpellType[cnt2]);
                    for (int i2 = 0; i2 < cnt2; i2++)
                    {
                        if (srl.Exists("KnownSpells[" + i2 + "].ObjectID"))
                        {
                            objectId = srl.ReadInt64("KnownSpells[" + i2 + "].ObjectID");
                            if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                            {
                                KnownSpells[i2] = (SpellType)ClassCreator.StaticObjects[objectId];
                            }
                        }
                        else if (srl.Exists("KnownSpells[" + i2 + "]") || srl.Exists("KnownSpells[" + i2 + "].Hash"))
                        {
                            refId = srl.ReadInt32("KnownSpells[" + i2 + "].Hash");
                            if (refId != 0 && srl.StringReader.Exists(refId))
                            {
                                KnownSpells[i2] = (SpellType)srl.StringReader.Objects[refId];
                            }
                            else
                            {
                                // A known spell read inline becomes a new SpellType. With a
                                // nonzero hash it is cached, so a later element with the same hash
                                // gets this instance.
                                KnownSpells[i2] = new SpellType();
                                ReadItem sr4 = srl.ReadObject("KnownSpells[" + i2 + "]");
                                KnownSpells[i2].Deserialize(sr4, isStatic);
                                if (refId != 0)
                                {
                                    srl.StringReader.Objects[refId] = KnownSpells[i2];
                                }
                            }
                        }
                    }
                }
            }
            // Runs on every path, including a null reader, and only after all references and lists
            // are in place, so its work sees the final field values.
            OnAfterDeserialize();
        }
    }

}
