/*
 * Converts a Character to and from the text form handled by GStringReader and GStringWriter, and
 * applies mod data to an existing Character. Mod text goes through LoadMod(string) or
 * InitMod(string), which take the "Character" object and pass it to the ReadItem overloads.
 * LoadMod sets plain values, swaps a shared part for a registered object named by ValueID, or
 * hands inline data to that part's own LoadMod. InitMod resolves links only. Serialize writes each
 * part as an ObjectID link or as a hash plus one inline copy per writer. The static Deserialize
 * reads that output back after checking ClassID, so any object a link names must be in
 * ClassCreator.AllStaticObjects before it is resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using Random = System.Random;
using UnityEngine;

namespace LogicEngine
{
    public partial class Character : BaseObject, IHasTokenSystem, IHasStats, ICanDie, IPartyMember, IDisciple, IHasModifiers, IDisposable, IPackable, IClonable
    {
        #region Networking

        /// <summary>
        /// Applies a mod given as text; only the "Character" object under the root is read, and
        /// nothing happens when it is absent or has no fields.
        /// </summary>
        public override void LoadMod(string data)
        {

            // The reader is built over the whole string, and everything below depends on its
            // RootObject; when that is null the method returns without changing the character.
            using (GStringReader sr = new GStringReader(data))
            {
                // Without a root object there is nothing to free, so the try/finally below is
                // entered only when a root exists.
                if (sr.RootObject != null)
                {
                    // The tag is fixed to "Character" here, unlike the static Deserialize, which
                    // takes a tag name; other top-level objects in the same text are ignored.
                    ReadItem ri = sr.RootObject.ReadObject("Character");
                    try
                    {
                        // A missing "Character" object and one with no fields have the same
                        // effect: LoadMod(ReadItem) is never called and no field of the character
                        // changes.
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                            LoadMod(ri);
                        // The return sits inside try so that the finally block frees the root
                        // object on both the normal and the exception path.
                        return;
                    }
                    catch (Exception e)
                    {
                        // Rethrowing with "throw e" resets the exception's stack trace to this
                        // line.
                        throw e;
                    }
                    finally
                    {
                        // The root object is freed here, in addition to the reader being disposed
                        // by the using block.
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Overwrites only the fields present in the mod; any field missing from sr keeps its
        /// current value.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            // A null item is a no-op, so callers can pass the result of ReadObject straight in
            // without checking it first.
            if (sr == null)
                return;

            // obj_id and val are shared by every block below, but each block assigns them before
            // reading them, so no value leaks from one field into the next.
            long obj_id = 0;
            ReadItem val = null, item = null;

            // Plain values are read directly when present; ID and Name are 64-bit, Nickname is a
            // string.
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");

            // The key read is "Name" but the value goes into Name_TagID, so a mod must use the
            // short key.
            if (sr.Exists("Name"))
                Name_TagID = sr.ReadInt64("Name");

            // Nickname is read as text and replaces the old value whenever the key is present,
            // even when the text is empty.
            if (sr.Exists("Nickname"))
                Nickname = sr.ReadString("Nickname");

            // Every shared part uses the same three-way rule. A missing key leaves the part alone.
            // A nested object with ValueID links a registered object. A nested object without
            // ValueID edits the current part in place. Inline data therefore needs s_Party to be
            // non-null already, since it is passed to that instance's LoadMod.
            if (sr.Exists("s_Party"))
            {
                // val is checked for null so that only the nested-object form is acted on; when
                // ReadObject gives nothing, s_Party is left as it is.
                val = sr.ReadObject("s_Party");
                if (val != null)
                {
                    // Example: {"s_Party": {"ValueID": 42}} with 42 registered swaps s_Party for
                    // that object. {"ValueID": 0} changes nothing. {"Size": 3} with no ValueID is
                    // passed to the current party's LoadMod.
                    if (val.Exists("ValueID"))
                    {
                        // With a ValueID the field is replaced by the shared object of that id; an
                        // id of zero or an id not yet registered leaves the current value as it
                        // is.
                        obj_id = val.ReadInt64("ValueID");
                        // The cast assumes the registered object has the expected type; an object
                        // of another type under that id throws InvalidCastException.
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            s_Party = (Party)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        s_Party.LoadMod(val);
                }
            }

            // Swapping StatSystem for a linked one replaces the whole reference, so values held
            // only in the old StatSystem are no longer reachable through this character.
            if (sr.Exists("StatSystem"))
            {
                // Inline StatSystem data edits the existing object, and any other holder of the
                // same StatSystem instance sees the change too.
                val = sr.ReadObject("StatSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            StatSystem = (StatSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        StatSystem.LoadMod(val);
                }
            }

            // TraitSystem uses the same link-or-edit rule; a link replaces the reference and
            // inline data edits the current TraitSystem.
            if (sr.Exists("TraitSystem"))
            {
                val = sr.ReadObject("TraitSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            TraitSystem = (TraitSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        TraitSystem.LoadMod(val);
                }
            }

            // SpellSystem uses the same link-or-edit rule. The KnownSpells list further down is
            // handled separately and is not touched by this block.
            if (sr.Exists("SpellSystem"))
            {
                val = sr.ReadObject("SpellSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            SpellSystem = (SpellSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        SpellSystem.LoadMod(val);
                }
            }

            // Dress and Equipment are both typed clItem, so a ValueID for either must name a
            // clItem, and one registered item can be linked into both fields as the same instance.
            if (sr.Exists("Dress"))
            {
                val = sr.ReadObject("Dress");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Dress = (clItem)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        Dress.LoadMod(val);
                }
            }

            // Face uses the link-or-edit rule; a ValueID must name a clFace.
            if (sr.Exists("Face"))
            {
                val = sr.ReadObject("Face");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Face = (clFace)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        Face.LoadMod(val);
                }
            }

            // Gender uses the same rule with clGender; linking makes this character share the
            // registered object rather than hold a copy.
            if (sr.Exists("Gender"))
            {
                val = sr.ReadObject("Gender");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Gender = (clGender)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        Gender.LoadMod(val);
                }
            }

            // Linking a Location shares it with every other holder of that id, so a later inline
            // edit through any of them changes it for all.
            if (sr.Exists("HomeLocation"))
            {
                val = sr.ReadObject("HomeLocation");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            HomeLocation = (Location)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        HomeLocation.LoadMod(val);
                }
            }

            // TokenSystem uses the same rule; inline data is handed to the existing TokenSystem's
            // LoadMod.
            if (sr.Exists("TokenSystem"))
            {
                val = sr.ReadObject("TokenSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            TokenSystem = (TokenSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        TokenSystem.LoadMod(val);
                }
            }

            // Equipment uses the same rule as Dress. A ValueID equal to Dress's puts the same
            // clItem in both fields.
            if (sr.Exists("Equipment"))
            {
                val = sr.ReadObject("Equipment");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Equipment = (clItem)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        Equipment.LoadMod(val);
                }
            }

            // IsDead is a plain boolean read directly, so a mod can set it either way, including
            // back to false.
            if (sr.Exists("IsDead"))
                IsDead = sr.ReadBoolean("IsDead");

            // Inspiration follows the link-or-edit rule; a linked ValueID must name an
            // Inspiration.
            if (sr.Exists("Inspiration"))
            {
                val = sr.ReadObject("Inspiration");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Inspiration = (Inspiration)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        Inspiration.LoadMod(val);
                }
            }

            // NegativeMood is typed MoodTrait, so its ValueID must name a MoodTrait.
            if (sr.Exists("NegativeMood"))
            {
                val = sr.ReadObject("NegativeMood");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            NegativeMood = (MoodTrait)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        NegativeMood.LoadMod(val);
                }
            }

            // DrivingForce uses the same rule; inline data edits the current DrivingForce in
            // place.
            if (sr.Exists("DrivingForce"))
            {
                val = sr.ReadObject("DrivingForce");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            DrivingForce = (DrivingForce)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        DrivingForce.LoadMod(val);
                }
            }

            // Dream uses the same rule; a link replaces the reference and inline data edits the
            // existing Dream.
            if (sr.Exists("Dream"))
            {
                val = sr.ReadObject("Dream");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Dream = (Dream)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        Dream.LoadMod(val);
                }
            }

            // HappyMoodScheme and SadMoodScheme are both MoodScheme, so one registered scheme can
            // be linked into both fields.
            if (sr.Exists("HappyMoodScheme"))
            {
                val = sr.ReadObject("HappyMoodScheme");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            HappyMoodScheme = (MoodScheme)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        HappyMoodScheme.LoadMod(val);
                }
            }

            // SadMoodScheme is the last shared part read here; the two lists are handled after all
            // single-valued fields.
            if (sr.Exists("SadMoodScheme"))
            {
                val = sr.ReadObject("SadMoodScheme");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            SadMoodScheme = (MoodScheme)ClassCreator.AllStaticObjects[obj_id];
                    }
                    else
                        SadMoodScheme.LoadMod(val);
                }
            }

            // Each list entry is matched to an existing ability by StaticObjectID; entries without
            // one, or with zero, are ignored.
            item = sr.ReadObject("AbilitiesOnDeath");
            // When the mod has no "AbilitiesOnDeath" object, item is null and the list is left
            // exactly as it was; no ability is removed by a mod.
            if (item != null)
            {
                // Every field of the list object is visited; a field without StaticObjectID, or
                // with zero, fails the attID check below and is skipped.
                foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
                {
                    long attID = 0;
                    // attID becomes nonzero only when StaticObjectID exists, which the later
                    // registration step relies on.
                    if (kvp.Value.Exists("StaticObjectID"))
                        attID = kvp.Value.ReadInt64("StaticObjectID");
                    if (attID != 0)
                    {
                        // att stays null until a match is found; null sends the entry to the add
                        // branch.
                        Ability att = null;
                        // A linear search by id, so the cost grows with list length times the
                        // number of entries in the mod.
                        foreach (Ability att1 in AbilitiesOnDeath)
                        {
                            // Matching compares against each ability's Static_ObjectID; the first
                            // equal value wins.
                            if (att1.Static_ObjectID == attID)
                            {
                                att = att1;
                                // break stops at the first match, so with duplicate ids in the
                                // list only the earliest ability is updated.
                                break;
                            }
                        }
                        if (att != null)
                        {
                            // An ability already in the list is updated in place and keeps its
                            // identity.
                            att.LoadMod(kvp.Value);
                        }
                        else if (sr.Exists("AbilitiesOnDeath"))
                        {
                            // An unknown id adds a new ability and registers it in both static
                            // object tables under that id, replacing any object already stored
                            // there.
                            att = new Ability();
                            // The new ability is filled from the entry before it joins the list
                            // and before its id is set from StaticObjectID.
                            att.LoadMod(kvp.Value);
                            // New abilities are appended, so existing order is kept and additions
                            // come last, in the order of the mod's entries.
                            AbilitiesOnDeath.Add(att);
                            // This check always succeeds here, because attID is nonzero only when
                            // StaticObjectID exists, so every added ability is registered.
                            if (kvp.Value.Exists("StaticObjectID"))
                            {
                                // The id stored on the new ability comes from StaticObjectID, so
                                // later links by that id resolve to this instance.
                                att.Ability_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                // Registering in AllStaticObjects lets a later LoadMod or InitMod
                                // link to this ability by its id through ValueID.
                                ClassCreator.StaticObjects[att.Ability_ObjectID] = att;
                                ClassCreator.AllStaticObjects[att.Ability_ObjectID] = att;
                            }
                        }
                    }
                }
            }

            // KnownSpells follows the same match-or-add rule as AbilitiesOnDeath, using SpellType
            // and SpellType_ObjectID.
            item = sr.ReadObject("KnownSpells");
            // A missing "KnownSpells" object leaves the spell list unchanged; as with abilities, a
            // mod only updates or adds spells and never removes them.
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
                {
                    long attID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        attID = kvp.Value.ReadInt64("StaticObjectID");
                    if (attID != 0)
                    {
                        SpellType att = null;
                        // The spell list is searched linearly by Static_ObjectID, and break keeps
                        // only the first matching spell.
                        foreach (SpellType att1 in KnownSpells)
                        {
                            if (att1.Static_ObjectID == attID)
                            {
                                att = att1;
                                break;
                            }
                        }
                        if (att != null)
                        {
                            // A matched spell is updated in place, so every other reference to
                            // that SpellType sees the change.
                            att.LoadMod(kvp.Value);
                        }
                        else if (sr.Exists("KnownSpells"))
                        {
                            // An unknown spell id creates a new SpellType, fills it from the
                            // entry, and appends it at the end of KnownSpells.
                            att = new SpellType();
                            att.LoadMod(kvp.Value);
                            KnownSpells.Add(att);
                            if (kvp.Value.Exists("StaticObjectID"))
                            {
                                // The new spell's SpellType_ObjectID is taken from StaticObjectID,
                                // and it is stored under that id in both tables, so links by that
                                // id now resolve to it.
                                att.SpellType_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[att.SpellType_ObjectID] = att;
                                ClassCreator.AllStaticObjects[att.SpellType_ObjectID] = att;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same wrapper as LoadMod(string), but calls InitMod on the "Character" object.
        /// </summary>
        public override void InitMod(string data)
        {

            // As in LoadMod(string), a missing root object means the method returns with no
            // effect.
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    // Only the child named "Character" is read; the tag is fixed and cannot be
                    // changed by the caller.
                    ReadItem ri = sr.RootObject.ReadObject("Character");
                    try
                    {
                        // An absent or empty "Character" object skips InitMod(ReadItem) entirely.
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                            InitMod(ri);
                        return;
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // The root object is freed on every path out of the try, including the
                        // early return above.
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Unlike LoadMod, only links by ValueID are resolved; plain values such as ID, Name,
        /// Nickname and IsDead are not read, and inline data is ignored.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // A null item does nothing, so the result of ReadObject can be passed in unchecked.
            if (sr == null)
                return;

            // obj_id and val are reused by each block and set before every use.
            long obj_id = 0;
            ReadItem val = null, item = null;

            // InitMod resolves links only, so a field whose object lacks ValueID is read but
            // nothing is done with it. Any linked object must already be registered in
            // AllStaticObjects, or the link is skipped without notice.
            if (sr.Exists("s_Party"))
            {
                val = sr.ReadObject("s_Party");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        // Example: {"s_Party": {"ValueID": 42}} swaps s_Party only when 42 is
                        // registered; a nested object with other fields and no ValueID changes
                        // nothing.
                        obj_id = val.ReadInt64("ValueID");
                        // A zero or unregistered id leaves the current part unchanged.
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            s_Party = (Party)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // StatSystem is replaced only by a linked object; inline stat data in the mod has no
            // effect here.
            if (sr.Exists("StatSystem"))
            {
                val = sr.ReadObject("StatSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            StatSystem = (StatSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // TraitSystem follows the link-only rule; a cast to TraitSystem is applied to the
            // registered object.
            if (sr.Exists("TraitSystem"))
            {
                val = sr.ReadObject("TraitSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            TraitSystem = (TraitSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // SpellSystem is relinked only through ValueID; the KnownSpells list is handled
            // separately further down.
            if (sr.Exists("SpellSystem"))
            {
                val = sr.ReadObject("SpellSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            SpellSystem = (SpellSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // Dress and Equipment are both cast to clItem, so the same registered item may end up
            // in both.
            if (sr.Exists("Dress"))
            {
                val = sr.ReadObject("Dress");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Dress = (clItem)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // Face is relinked only through a nonzero, registered ValueID.
            if (sr.Exists("Face"))
            {
                val = sr.ReadObject("Face");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Face = (clFace)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // Gender follows the same link-only rule, with the object cast to clGender.
            if (sr.Exists("Gender"))
            {
                val = sr.ReadObject("Gender");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Gender = (clGender)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // A linked Location is shared with every other holder of the same id.
            if (sr.Exists("HomeLocation"))
            {
                val = sr.ReadObject("HomeLocation");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            HomeLocation = (Location)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // TokenSystem is replaced only by a registered object named by ValueID.
            if (sr.Exists("TokenSystem"))
            {
                val = sr.ReadObject("TokenSystem");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            TokenSystem = (TokenSystem)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // Equipment follows the same link-only rule as Dress.
            if (sr.Exists("Equipment"))
            {
                val = sr.ReadObject("Equipment");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Equipment = (clItem)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // Inspiration is relinked only by ValueID; IsDead, which LoadMod reads just before
            // this field, is not read here.
            if (sr.Exists("Inspiration"))
            {
                val = sr.ReadObject("Inspiration");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Inspiration = (Inspiration)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // NegativeMood requires the registered object to be a MoodTrait.
            if (sr.Exists("NegativeMood"))
            {
                val = sr.ReadObject("NegativeMood");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            NegativeMood = (MoodTrait)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // DrivingForce follows the same link-only rule.
            if (sr.Exists("DrivingForce"))
            {
                val = sr.ReadObject("DrivingForce");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            DrivingForce = (DrivingForce)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // Dream follows the same link-only rule.
            if (sr.Exists("Dream"))
            {
                val = sr.ReadObject("Dream");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            Dream = (Dream)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // HappyMoodScheme and SadMoodScheme may both link to the same registered MoodScheme.
            if (sr.Exists("HappyMoodScheme"))
            {
                val = sr.ReadObject("HappyMoodScheme");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            HappyMoodScheme = (MoodScheme)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // SadMoodScheme is the last single-valued part; the lists follow.
            if (sr.Exists("SadMoodScheme"))
            {
                val = sr.ReadObject("SadMoodScheme");
                if (val != null)
                {
                    if (val.Exists("ValueID"))
                    {
                        obj_id = val.ReadInt64("ValueID");
                        if (obj_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(obj_id))
                            SadMoodScheme = (MoodScheme)ClassCreator.AllStaticObjects[obj_id];
                    }
                }
            }

            // Only entries matching an ability already in the list are initialised; unknown ids
            // are skipped and nothing is added or registered.
            item = sr.ReadObject("AbilitiesOnDeath");
            // A missing "AbilitiesOnDeath" object leaves the list untouched.
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
                {
                    long attID = 0;
                    // Entries without StaticObjectID keep attID at zero and are skipped.
                    if (kvp.Value.Exists("StaticObjectID"))
                        attID = kvp.Value.ReadInt64("StaticObjectID");
                    if (attID != 0)
                    {
                        Ability att = null;
                        // The search is linear over the current list and stops at the first
                        // ability whose Static_ObjectID matches.
                        foreach (Ability att1 in AbilitiesOnDeath)
                        {
                            if (att1.Static_ObjectID == attID)
                            {
                                att = att1;
                                break;
                            }
                        }
                        if (att != null)
                        {
                            // The matched ability receives the entry through its own InitMod, so
                            // how deep the initialisation goes is decided by Ability.
                            att.InitMod(kvp.Value);
                        }
                    }
                }
            }

            // KnownSpells follows the same rule: existing spells are initialised, unknown ones are
            // skipped.
            item = sr.ReadObject("KnownSpells");
            // The spell list works the same way: no spell is added, removed or registered here.
            if (item != null)
            {
                foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
                {
                    long attID = 0;
                    if (kvp.Value.Exists("StaticObjectID"))
                        attID = kvp.Value.ReadInt64("StaticObjectID");
                    if (attID != 0)
                    {
                        SpellType att = null;
                        // The first spell with a matching Static_ObjectID is chosen; later
                        // duplicates are not visited.
                        foreach (SpellType att1 in KnownSpells)
                        {
                            if (att1.Static_ObjectID == attID)
                            {
                                att = att1;
                                break;
                            }
                        }
                        if (att != null)
                        {
                            // The matched spell's own InitMod decides what the entry changes.
                            att.InitMod(kvp.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the character as text inside a new writer, so ObjSet starts empty and every
        /// unlinked part is inlined at least once.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            // An empty tag falls back to "Character", the same tag that LoadMod, InitMod and
            // Deserialize read by default.
            if (tag_name == "")
                tag_name = "Character";
            // Each call uses a fresh writer, so its ObjSet starts empty and no hash seen in an
            // earlier call stops a part from being inlined.
            using (GStringWriter sw = new GStringWriter())
            {
                // The writer overload does all the writing, including the closing tag for
                // tag_name.
                Serialize(sw, tag_name);
                // The text is taken inside the using block, before the writer is disposed.
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes fields in a fixed order: ClassID, ID, Name, Nickname, each shared part, IsDead,
        /// the mood and dream parts, then the two lists.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            // Only the empty string is replaced; a null tag_name is passed on unchanged.
            if (tag_name == "")
                tag_name = "Character";
            // A writer is created when none is given, but since it is local its output is lost to
            // the caller; pass a writer to receive the text.
            if (sw == null)
                sw = new GStringWriter();

            // WriteObject opens the object that WriteEndObject(tag_name) closes at the end; every
            // field written between the two belongs to it.
            sw.WriteObject(tag_name);

            // This constant is the type tag checked by the static Deserialize; changing it makes
            // previously written data load as an empty Character.
            sw.WriteField("ClassID", 1088662511630555345);
            // ID, Name and Nickname are written without any check of their values, so zero or
            // empty values are written too.
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Nickname", Nickname);
            // A null part writes no field at all, so the output then has neither a link nor a hash
            // for it.
            if (s_Party != null)
            {
                if (s_Party.Party_ObjectID != 0)
                {
                    // Parts with a nonzero ObjectID are written only as a link; the reader
                    // resolves them through ClassCreator.AllStaticObjects, so the linked object
                    // must already be registered there when loading.
                    sw.WriteField("s_Party.ObjectID", s_Party.Party_ObjectID);
                }
                else
                {
                    // A part with no ObjectID is written by hash and then inlined only the first
                    // time that hash is seen by this writer, so a part shared by several fields is
                    // written once and later fields carry only the hash.
                    sw.WriteField("s_Party.Hash", s_Party.GetHashCode());
                    // ObjSet belongs to the writer, so the once-only rule holds across every
                    // object serialized through the same GStringWriter, not just within this
                    // character.
                    if (!sw.ObjSet.Contains(s_Party.GetHashCode()))
                    {
                        // The party is nested under the fixed name "s_Party", matching the prefix
                        // of the hash field written just above.
                        s_Party.Serialize(sw, "s_Party");
                        // The hash is added after the nested Serialize returns, so a part that
                        // refers back to itself is not yet in ObjSet and would be written again.
                        sw.ObjSet.Add(s_Party.GetHashCode());
                    }
                }
            }

            // StatSystem uses the same link-or-hash rule; a StatSystem_ObjectID of zero sends it
            // to the hash branch.
            if (StatSystem != null)
            {
                if (StatSystem.StatSystem_ObjectID != 0)
                {
                    sw.WriteField("StatSystem.ObjectID", StatSystem.StatSystem_ObjectID);
                }
                else
                {
                    sw.WriteField("StatSystem.Hash", StatSystem.GetHashCode());
                    if (!sw.ObjSet.Contains(StatSystem.GetHashCode()))
                    {
                        StatSystem.Serialize(sw, "StatSystem");
                        sw.ObjSet.Add(StatSystem.GetHashCode());
                    }
                }
            }

            // TraitSystem is written as a link when TraitSystem_ObjectID is nonzero, and otherwise
            // by hash with at most one inline copy per writer.
            if (TraitSystem != null)
            {
                if (TraitSystem.TraitSystem_ObjectID != 0)
                {
                    sw.WriteField("TraitSystem.ObjectID", TraitSystem.TraitSystem_ObjectID);
                }
                else
                {
                    sw.WriteField("TraitSystem.Hash", TraitSystem.GetHashCode());
                    if (!sw.ObjSet.Contains(TraitSystem.GetHashCode()))
                    {
                        TraitSystem.Serialize(sw, "TraitSystem");
                        sw.ObjSet.Add(TraitSystem.GetHashCode());
                    }
                }
            }

            // SpellSystem follows the same rule, keyed on SpellSystem_ObjectID.
            if (SpellSystem != null)
            {
                if (SpellSystem.SpellSystem_ObjectID != 0)
                {
                    sw.WriteField("SpellSystem.ObjectID", SpellSystem.SpellSystem_ObjectID);
                }
                else
                {
                    sw.WriteField("SpellSystem.Hash", SpellSystem.GetHashCode());
                    if (!sw.ObjSet.Contains(SpellSystem.GetHashCode()))
                    {
                        SpellSystem.Serialize(sw, "SpellSystem");
                        sw.ObjSet.Add(SpellSystem.GetHashCode());
                    }
                }
            }

            // Dress is linked by clItem_ObjectID when that is nonzero.
            if (Dress != null)
            {
                if (Dress.clItem_ObjectID != 0)
                {
                    sw.WriteField("Dress.ObjectID", Dress.clItem_ObjectID);
                }
                else
                {
                    sw.WriteField("Dress.Hash", Dress.GetHashCode());
                    if (!sw.ObjSet.Contains(Dress.GetHashCode()))
                    {
                        Dress.Serialize(sw, "Dress");
                        sw.ObjSet.Add(Dress.GetHashCode());
                    }
                }
            }

            // Face is linked by clFace_ObjectID, or else hashed and inlined once.
            if (Face != null)
            {
                if (Face.clFace_ObjectID != 0)
                {
                    sw.WriteField("Face.ObjectID", Face.clFace_ObjectID);
                }
                else
                {
                    sw.WriteField("Face.Hash", Face.GetHashCode());
                    if (!sw.ObjSet.Contains(Face.GetHashCode()))
                    {
                        Face.Serialize(sw, "Face");
                        sw.ObjSet.Add(Face.GetHashCode());
                    }
                }
            }

            // Gender is linked by clGender_ObjectID, or else hashed and inlined once.
            if (Gender != null)
            {
                if (Gender.clGender_ObjectID != 0)
                {
                    sw.WriteField("Gender.ObjectID", Gender.clGender_ObjectID);
                }
                else
                {
                    sw.WriteField("Gender.Hash", Gender.GetHashCode());
                    if (!sw.ObjSet.Contains(Gender.GetHashCode()))
                    {
                        Gender.Serialize(sw, "Gender");
                        sw.ObjSet.Add(Gender.GetHashCode());
                    }
                }
            }

            // HomeLocation is linked by Location_ObjectID, so a registered location is never
            // copied into the output.
            if (HomeLocation != null)
            {
                if (HomeLocation.Location_ObjectID != 0)
                {
                    sw.WriteField("HomeLocation.ObjectID", HomeLocation.Location_ObjectID);
                }
                else
                {
                    sw.WriteField("HomeLocation.Hash", HomeLocation.GetHashCode());
                    if (!sw.ObjSet.Contains(HomeLocation.GetHashCode()))
                    {
                        HomeLocation.Serialize(sw, "HomeLocation");
                        sw.ObjSet.Add(HomeLocation.GetHashCode());
                    }
                }
            }

            // TokenSystem follows the same link-or-hash rule.
            if (TokenSystem != null)
            {
                if (TokenSystem.TokenSystem_ObjectID != 0)
                {
                    sw.WriteField("TokenSystem.ObjectID", TokenSystem.TokenSystem_ObjectID);
                }
                else
                {
                    sw.WriteField("TokenSystem.Hash", TokenSystem.GetHashCode());
                    if (!sw.ObjSet.Contains(TokenSystem.GetHashCode()))
                    {
                        TokenSystem.Serialize(sw, "TokenSystem");
                        sw.ObjSet.Add(TokenSystem.GetHashCode());
                    }
                }
            }

            // Example: Dress and Equipment hold the same unlinked clItem whose hash is 7. Dress
            // writes Dress.Hash=7, inlines the item under "Dress" and adds 7 to ObjSet. Equipment
            // then writes only Equipment.Hash=7.
            if (Equipment != null)
            {
                if (Equipment.clItem_ObjectID != 0)
                {
                    sw.WriteField("Equipment.ObjectID", Equipment.clItem_ObjectID);
                }
                else
                {
                    sw.WriteField("Equipment.Hash", Equipment.GetHashCode());
                    if (!sw.ObjSet.Contains(Equipment.GetHashCode()))
                    {
                        Equipment.Serialize(sw, "Equipment");
                        sw.ObjSet.Add(Equipment.GetHashCode());
                    }
                }
            }
            // IsDead is written with false as the third argument, which appears to be the default
            // value for this field.
            sw.WriteField("IsDead", IsDead, false);

            // Inspiration follows the same link-or-hash rule, keyed on Inspiration_ObjectID.
            if (Inspiration != null)
            {
                if (Inspiration.Inspiration_ObjectID != 0)
                {
                    sw.WriteField("Inspiration.ObjectID", Inspiration.Inspiration_ObjectID);
                }
                else
                {
                    sw.WriteField("Inspiration.Hash", Inspiration.GetHashCode());
                    if (!sw.ObjSet.Contains(Inspiration.GetHashCode()))
                    {
                        Inspiration.Serialize(sw, "Inspiration");
                        sw.ObjSet.Add(Inspiration.GetHashCode());
                    }
                }
            }

            // NegativeMood is linked by MoodTrait_ObjectID when nonzero.
            if (NegativeMood != null)
            {
                if (NegativeMood.MoodTrait_ObjectID != 0)
                {
                    sw.WriteField("NegativeMood.ObjectID", NegativeMood.MoodTrait_ObjectID);
                }
                else
                {
                    sw.WriteField("NegativeMood.Hash", NegativeMood.GetHashCode());
                    if (!sw.ObjSet.Contains(NegativeMood.GetHashCode()))
                    {
                        NegativeMood.Serialize(sw, "NegativeMood");
                        sw.ObjSet.Add(NegativeMood.GetHashCode());
                    }
                }
            }

            // DrivingForce follows the same link-or-hash rule.
            if (DrivingForce != null)
            {
                if (DrivingForce.DrivingForce_ObjectID != 0)
                {
                    sw.WriteField("DrivingForce.ObjectID", DrivingForce.DrivingForce_ObjectID);
                }
                else
                {
                    sw.WriteField("DrivingForce.Hash", DrivingForce.GetHashCode());
                    if (!sw.ObjSet.Contains(DrivingForce.GetHashCode()))
                    {
                        DrivingForce.Serialize(sw, "DrivingForce");
                        sw.ObjSet.Add(DrivingForce.GetHashCode());
                    }
                }
            }

            // Dream follows the same link-or-hash rule.
            if (Dream != null)
            {
                if (Dream.Dream_ObjectID != 0)
                {
                    sw.WriteField("Dream.ObjectID", Dream.Dream_ObjectID);
                }
                else
                {
                    sw.WriteField("Dream.Hash", Dream.GetHashCode());
                    if (!sw.ObjSet.Contains(Dream.GetHashCode()))
                    {
                        Dream.Serialize(sw, "Dream");
                        sw.ObjSet.Add(Dream.GetHashCode());
                    }
                }
            }

            // When both mood schemes are one unlinked MoodScheme, only HappyMoodScheme carries the
            // inline copy, because it is written first.
            if (HappyMoodScheme != null)
            {
                if (HappyMoodScheme.MoodScheme_ObjectID != 0)
                {
                    sw.WriteField("HappyMoodScheme.ObjectID", HappyMoodScheme.MoodScheme_ObjectID);
                }
                else
                {
                    sw.WriteField("HappyMoodScheme.Hash", HappyMoodScheme.GetHashCode());
                    if (!sw.ObjSet.Contains(HappyMoodScheme.GetHashCode()))
                    {
                        HappyMoodScheme.Serialize(sw, "HappyMoodScheme");
                        sw.ObjSet.Add(HappyMoodScheme.GetHashCode());
                    }
                }
            }

            // SadMoodScheme is inlined only when its hash was not already added by an earlier
            // field or object on this writer.
            if (SadMoodScheme != null)
            {
                if (SadMoodScheme.MoodScheme_ObjectID != 0)
                {
                    sw.WriteField("SadMoodScheme.ObjectID", SadMoodScheme.MoodScheme_ObjectID);
                }
                else
                {
                    sw.WriteField("SadMoodScheme.Hash", SadMoodScheme.GetHashCode());
                    if (!sw.ObjSet.Contains(SadMoodScheme.GetHashCode()))
                    {
                        SadMoodScheme.Serialize(sw, "SadMoodScheme");
                        sw.ObjSet.Add(SadMoodScheme.GetHashCode());
                    }
                }
            }

            // A null list writes no list object; an empty list writes the object with only Count
            // set to 0.
            if (AbilitiesOnDeath != null)
            {
                sw.WriteObject("AbilitiesOnDeath");
                // Count is written before the entries; entries that are null are skipped, so the
                // number of indexed fields can be smaller than Count and indices can have gaps.
                sw.WriteField("Count", AbilitiesOnDeath.Count);
                // Example: the list [A, null, B], where A has Ability_ObjectID 5 and B is unlinked
                // with hash 9, writes Count=3, "AbilitiesOnDeath[0].ObjectID"=5,
                // "AbilitiesOnDeath[2].Hash"=9 and an inline "AbilitiesOnDeath[2]".
                for (int i = 0; i < AbilitiesOnDeath.Count; ++i)
                {
                    if (AbilitiesOnDeath[i] != null)
                    {
                        if (AbilitiesOnDeath[i].Ability_ObjectID != 0)
                        {
                            // Indexed names such as "AbilitiesOnDeath[2].ObjectID" keep each entry
                            // unique inside the list object.
                            sw.WriteField("AbilitiesOnDeath[" + i + "].ObjectID", AbilitiesOnDeath[i].Ability_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AbilitiesOnDeath[" + i + "].Hash", AbilitiesOnDeath[i].GetHashCode());
                            if (!sw.ObjSet.Contains(AbilitiesOnDeath[i].GetHashCode()))
                            {
                                // An inlined entry is nested under its indexed name, for example
                                // "AbilitiesOnDeath[0]", matching the field that holds its hash.
                                AbilitiesOnDeath[i].Serialize(sw, "AbilitiesOnDeath[" + i + "]");
                                // The hash goes into the writer-wide ObjSet, so the same ability
                                // also found in another list or object on this writer is not
                                // inlined again.
                                sw.ObjSet.Add(AbilitiesOnDeath[i].GetHashCode());
                            }
                        }
                    }
                }
                // The list object is closed with the same name it was opened with.
                sw.WriteEndObject("AbilitiesOnDeath");
            }

            if (KnownSpells != null)
            {
                // KnownSpells is written the same way: Count first, then one indexed field per
                // non-null spell.
                sw.WriteObject("KnownSpells");
                sw.WriteField("Count", KnownSpells.Count);
                for (int i = 0; i < KnownSpells.Count; ++i)
                {
                    if (KnownSpells[i] != null)
                    {
                        // A spell with a nonzero SpellType_ObjectID is written only as a link, so
                        // loading needs that spell registered first.
                        if (KnownSpells[i].SpellType_ObjectID != 0)
                        {
                            sw.WriteField("KnownSpells[" + i + "].ObjectID", KnownSpells[i].SpellType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("KnownSpells[" + i + "].Hash", KnownSpells[i].GetHashCode());
                            if (!sw.ObjSet.Contains(KnownSpells[i].GetHashCode()))
                            {
                                // An unlinked spell is nested under its indexed name only the
                                // first time its hash appears on this writer.
                                KnownSpells[i].Serialize(sw, "KnownSpells[" + i + "]");
                                sw.ObjSet.Add(KnownSpells[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("KnownSpells");
            }

            // Closing the outer object ends the character; callers may keep writing further
            // objects to the same writer.
            sw.WriteEndObject(tag_name);
        }


        /// <summary>
        /// Builds a new Character from text written by Serialize; isStatic is handed on to the
        /// instance Deserialize and tag_name defaults to "Character" when empty.
        /// </summary>
        public static Character Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Only the empty string falls back to "Character"; any other tag_name is looked up as
            // given.
            if (tag_name == "")
                tag_name = "Character";
            // The reader is disposed by the using block after the finally has freed the root
            // object.
            using (GStringReader sr = new GStringReader(data))
            {
                // A missing root object skips the try block entirely and falls through to the null
                // return at the end.
                if (sr.RootObject != null)
                {
                    // Unlike LoadMod and InitMod, the object is looked up by the caller's
                    // tag_name, so text written with a custom tag can be read back with that tag.
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        // An absent tag or an object with no fields skips construction and ends in
                        // the null return below.
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            // The new Character is built before ClassID is checked, so a caller
                            // always gets an instance once the tag has fields.
                            Character newVal = new Character();
                            // The ClassID must match the constant written by Serialize; on a
                            // mismatch an empty Character is still returned, with no fields loaded
                            // from the data.
                            if (ri.ReadInt64("ClassID") == 1088662511630555345)
                                newVal.Deserialize(ri, isStatic);
                            // The return is inside try, so the finally still frees the root object
                            // before the value reaches the caller.
                            return newVal;
                        }
                    }
                    catch (Exception e)
                    {
                        // Rethrowing with "throw e" replaces the original stack trace.
                        throw e;
                    }
                    finally
                    {
                        // The root object is freed on every exit from the try, and the using block
                        // then disposes the reader.
                        sr.RootObject.Free();
                    }
                }
            }
            // Null is returned when the root object is missing or the named tag has no fields, so
            // callers must tell "nothing to read" apart from an empty character.
            return null;
        }

        #endregion
    }
}
