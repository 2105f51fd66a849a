/*
 * Rebuilds a Character from a FileStringLoader stream of field items and ends when it reaches this
 * object's own end marker. Each header's FieldID picks the property to fill: scalars are read in
 * place, and object fields resolve in order through ClassCreator.StaticObjects, then objects this
 * reader has already created by hash, then a new instance whose own Load reads the nested items.
 * Every new object is stored in sr.Objects before its Load runs. A field whose type or class check
 * fails is skipped up to its matching end marker, and OnAfterDeserialize runs once all fields are
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace LogicEngine
{
    public partial class Character : BaseObject, IHasTokenSystem, IHasStats, ICanDie, IPartyMember, IDisciple, IHasModifiers, IDisposable, IPackable, IClonable
    {
        /// <summary>Inicjuje z pliku.</summary>
        /// <param name="sr">Czytnik</param>
        public override void Load(FileStringLoader sr)
        {
            // Each pass reads one field header. Nested Load calls and skip loops advance the same
            // reader, so the next pass starts after whatever the previous field used. If the
            // stream ends before this object's end marker, the loop just stops, and
            // OnAfterDeserialize is not called.
            while (!sr.EndFile)
            {
                // The item carries Mode, FieldID, FieldType, ListType, ClassID, StaticID, Hash and
                // Value. The branches below read whichever of these apply to the field.
                FSItem item = sr.Read();
                // Mode 'E' is this object's end marker. Child objects are loaded by their own Load
                // calls, which return on their own 'E' items, so an 'E' that reaches this point
                // closes the Character.
                if (item.Mode == 'E')
                {
                    // This runs only after every field in the stream has been applied, so anything
                    // it does sees the loaded values, including shared objects resolved from the
                    // registries.
                    OnAfterDeserialize();
                    return;
                }
                // The ID is kept in a local because each skip loop and each list loop below
                // compares later end markers against it to find where this field's data stops.
                string fieldId = item.FieldID;
                // Each case checks FieldType, plus ClassID and ListType where needed, before it
                // assigns. An item whose ID matches but whose shape differs is never cast into the
                // property; it is skipped instead.
                switch (fieldId)
                {
                    // ID is a plain long. A "Long" header carries its value inline, so one item is
                    // enough and nothing else is read for it.
                    case "31826FA7165422C5":
                        // Any other FieldType for this ID means the stored data does not fit a
                        // long. Control goes to the skip loop below, and ID keeps its current
                        // value.
                        if (item.FieldType == "Long")
                        {
                            ID = item.AsLong();
                            break;
                        }
                        // The skip reads items until it finds an 'E' item with this same FieldID,
                        // or the file ends. Example: a header with this ID but FieldType "String"
                        // consumes items until its closing 'E' with this ID, so that data is never
                        // read as Character fields.
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        // After a skip, the closing marker of the skipped field has been used, and
                        // the next outer pass starts at the next field header.
                        break;
                    // Name_TagID is read the same way as ID: one inline long, or a skip when the
                    // type differs.
                    case "0357587034058980":
                        if (item.FieldType == "Long")
                        {
                            // Only the value of this item is used; the header and its value come
                            // in one item.
                            Name_TagID = item.AsLong();
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Nickname is the one string field. It accepts only FieldType "String" and
                    // otherwise skips the field.
                    case "6702B92AE207221C":
                        if (item.FieldType == "String")
                        {
                            // Because the assignment sits inside the type check, a mismatched
                            // field leaves any earlier Nickname as it was.
                            Nickname = item.AsString();
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Party field: first of the object-reference fields, all of which use the
                    // steps shown here. The ClassID must match as well as FieldType "Class", so a
                    // stored object of another class is skipped, not cast.
                    case "571BBF4D13063C87":
                        if (item.FieldType == "Class" && item.ClassID == "2B1BB2B58F061623")
                        {
                            // Zero means "no id" for both keys. Each lookup below runs only when
                            // its key is nonzero.
                            long parentId1 = 0L;
                            uint parentHash1 = 0;
                            Party party1 = null;
                            // An empty StaticID, "0", or text that will not parse all leave
                            // parentId1 at 0, because TryParse sets its out value to 0 when it
                            // fails. The static registry is then not consulted.
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId1);
                            // Objects found in ClassCreator.StaticObjects take priority over the
                            // hash. In that case the reader is not advanced any further for this
                            // field, and no new Party is built.
                            if (parentId1 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId1))
                                party1 = (Party)ClassCreator.StaticObjects[parentId1];
                            else
                            {
                                // The hash is read only when the static lookup missed. An
                                // unparseable or "0" hash leaves parentHash1 at 0, and the
                                // branches below then treat the object as having no hash key.
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash1);
                                // A nonzero hash already known to this reader gives back the same
                                // instance seen earlier in the stream. This lets several fields,
                                // including those in other objects, share one Party.
                                if (parentHash1 != 0U && sr.Exists(parentHash1))
                                    party1 = (Party)sr.Objects[parentHash1];
                                else if (item.Mode != 'P')
                                {
                                    // A new object is built only when Mode is not 'P'. A 'P' item
                                    // that neither lookup resolves leaves party1 null, and the
                                    // property is set to null.
                                    party1 = new Party();
                                    // The object is stored under its hash before Load runs. Any
                                    // item inside its own data that carries this hash then
                                    // resolves to this same instance through sr.Exists, so a cycle
                                    // does not build a second object.
                                    if (parentHash1 != 0U)
                                        sr.Objects[parentHash1] = party1;
                                    // Party.Load reads the nested items up to and including its
                                    // own end marker. That is why this branch breaks straight away
                                    // and does not run the skip loop.
                                    party1.Load(sr);
                                }
                            }
                            // The property is always assigned once the class check passes, even
                            // when it is null, which replaces any earlier value.
                            this.s_Party = party1;
                            break;
                        }
                        // The Party skip runs only when FieldType or ClassID did not match, using
                        // the same end-marker search as every other field.
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // StatSystem field: same resolution order as Party (static id, then hash, then
                    // a new object), with its own ClassID check.
                    case "0B1BFC4029078602":
                        if (item.FieldType == "Class" && item.ClassID == "771BFB5A500775C0")
                        {
                            long parentId2 = 0L;
                            uint parentHash2 = 0;
                            StatSystem statSystem1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId2);
                            if (parentId2 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId2))
                                statSystem1 = (StatSystem)ClassCreator.StaticObjects[parentId2];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash2);
                                // Example: if an earlier field in the stream built a StatSystem
                                // under hash 7, a header here carrying Hash "7" returns that
                                // instance and reads nothing more for it.
                                if (parentHash2 != 0U && sr.Exists(parentHash2))
                                    statSystem1 = (StatSystem)sr.Objects[parentHash2];
                                else if (item.Mode != 'P')
                                {
                                    statSystem1 = new StatSystem();
                                    if (parentHash2 != 0U)
                                        sr.Objects[parentHash2] = statSystem1;
                                    // The new StatSystem reads its own nested items, ending at its
                                    // own end marker, before control comes back here.
                                    statSystem1.Load(sr);
                                }
                            }
                            this.StatSystem = statSystem1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // TraitSystem field. It accepts only its own ClassID; any other ClassID under
                    // this field ID is skipped whole.
                    case "5CA1FB8BB309AA84":
                        if (item.FieldType == "Class" && item.ClassID == "74A1FB4CAD099498")
                        {
                            long parentId3 = 0L;
                            uint parentHash3 = 0;
                            TraitSystem traitSystem1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId3);
                            if (parentId3 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId3))
                                traitSystem1 = (TraitSystem)ClassCreator.StaticObjects[parentId3];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash3);
                                if (parentHash3 != 0U && sr.Exists(parentHash3))
                                    traitSystem1 = (TraitSystem)sr.Objects[parentHash3];
                                else if (item.Mode != 'P')
                                {
                                    // Built only when no registry entry matched and Mode is not
                                    // 'P'. It is stored under its hash first when that hash is
                                    // nonzero.
                                    traitSystem1 = new TraitSystem();
                                    if (parentHash3 != 0U)
                                        sr.Objects[parentHash3] = traitSystem1;
                                    traitSystem1.Load(sr);
                                }
                            }
                            // TraitSystem may end up null, for example when a 'P' item names a
                            // hash this reader has not seen yet.
                            this.TraitSystem = traitSystem1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // SpellSystem field, resolved the same way; a hit in either registry reuses
                    // the existing instance.
                    case "3F1B02C31303D3EA":
                        if (item.FieldType == "Class" && item.ClassID == "7F1B0269E103BC7C")
                        {
                            long parentId4 = 0L;
                            uint parentHash4 = 0;
                            SpellSystem spellSystem1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId4);
                            if (parentId4 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId4))
                                spellSystem1 = (SpellSystem)ClassCreator.StaticObjects[parentId4];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash4);
                                if (parentHash4 != 0U && sr.Exists(parentHash4))
                                    spellSystem1 = (SpellSystem)sr.Objects[parentHash4];
                                else if (item.Mode != 'P')
                                {
                                    spellSystem1 = new SpellSystem();
                                    if (parentHash4 != 0U)
                                        sr.Objects[parentHash4] = spellSystem1;
                                    // The nested Load returns after the SpellSystem's end marker,
                                    // leaving the reader at the next Character field header.
                                    spellSystem1.Load(sr);
                                }
                            }
                            this.SpellSystem = spellSystem1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Dress field, typed clItem. Equipment below checks the same ClassID, so the
                    // field ID, not the class, decides which property gets the object.
                    case "6B1C023FF008E180":
                        if (item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7")
                        {
                            long parentId5 = 0L;
                            uint parentHash5 = 0;
                            clItem clItem1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId5);
                            if (parentId5 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId5))
                                clItem1 = (clItem)ClassCreator.StaticObjects[parentId5];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash5);
                                if (parentHash5 != 0U && sr.Exists(parentHash5))
                                    clItem1 = (clItem)sr.Objects[parentHash5];
                                else if (item.Mode != 'P')
                                {
                                    // A fresh clItem is made only when neither registry holds it;
                                    // with a hash of 0 it is not stored in sr.Objects at all.
                                    clItem1 = new clItem();
                                    if (parentHash5 != 0U)
                                        sr.Objects[parentHash5] = clItem1;
                                    clItem1.Load(sr);
                                }
                            }
                            this.Dress = clItem1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Face field, typed clFace, using the shared resolution steps.
                    case "5F1C02494608E444":
                        if (item.FieldType == "Class" && item.ClassID == "05C329AE7F694A96")
                        {
                            long parentId6 = 0L;
                            uint parentHash6 = 0;
                            clFace clFace1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId6);
                            if (parentId6 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId6))
                                clFace1 = (clFace)ClassCreator.StaticObjects[parentId6];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash6);
                                if (parentHash6 != 0U && sr.Exists(parentHash6))
                                    clFace1 = (clFace)sr.Objects[parentHash6];
                                else if (item.Mode != 'P')
                                {
                                    clFace1 = new clFace();
                                    if (parentHash6 != 0U)
                                        sr.Objects[parentHash6] = clFace1;
                                    clFace1.Load(sr);
                                }
                            }
                            // Face is assigned whether it was reused, newly loaded, or left null.
                            this.Face = clFace1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Gender field, typed clGender, accepted only with its own ClassID.
                    case "1F1C02534908E708":
                        if (item.FieldType == "Class" && item.ClassID == "718233004D871C5D")
                        {
                            long parentId7 = 0L;
                            uint parentHash7 = 0;
                            clGender clGender1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId7);
                            if (parentId7 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId7))
                                clGender1 = (clGender)ClassCreator.StaticObjects[parentId7];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash7);
                                if (parentHash7 != 0U && sr.Exists(parentHash7))
                                    clGender1 = (clGender)sr.Objects[parentHash7];
                                else if (item.Mode != 'P')
                                {
                                    clGender1 = new clGender();
                                    if (parentHash7 != 0U)
                                        sr.Objects[parentHash7] = clGender1;
                                    // clGender.Load reads through the gender's own closing marker,
                                    // so no skip follows a successful load.
                                    clGender1.Load(sr);
                                }
                            }
                            this.Gender = clGender1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // HomeLocation field, typed Location. A Location shared with other objects in
                    // the same stream resolves by hash to the one instance.
                    case "031C0260D008E9CC":
                        if (item.FieldType == "Class" && item.ClassID == "531D3F3F7008D841")
                        {
                            long parentId8 = 0L;
                            uint parentHash8 = 0;
                            Location location1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId8);
                            if (parentId8 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId8))
                                location1 = (Location)ClassCreator.StaticObjects[parentId8];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash8);
                                if (parentHash8 != 0U && sr.Exists(parentHash8))
                                    location1 = (Location)sr.Objects[parentHash8];
                                else if (item.Mode != 'P')
                                {
                                    // A new Location is stored under its hash before loading, so
                                    // references to it from inside its own data come back to this
                                    // instance.
                                    location1 = new Location();
                                    if (parentHash8 != 0U)
                                        sr.Objects[parentHash8] = location1;
                                    location1.Load(sr);
                                }
                            }
                            this.HomeLocation = location1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // TokenSystem field, resolved like the other object fields.
                    case "3781208A8508BB3F":
                        if (item.FieldType == "Class" && item.ClassID == "3D8120708308B0A3")
                        {
                            long parentId9 = 0L;
                            uint parentHash9 = 0;
                            TokenSystem tokenSystem1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId9);
                            if (parentId9 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId9))
                                tokenSystem1 = (TokenSystem)ClassCreator.StaticObjects[parentId9];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash9);
                                if (parentHash9 != 0U && sr.Exists(parentHash9))
                                    tokenSystem1 = (TokenSystem)sr.Objects[parentHash9];
                                else if (item.Mode != 'P')
                                {
                                    tokenSystem1 = new TokenSystem();
                                    if (parentHash9 != 0U)
                                        sr.Objects[parentHash9] = tokenSystem1;
                                    tokenSystem1.Load(sr);
                                }
                            }
                            // TokenSystem is set even when it is null, with no fallback value.
                            this.TokenSystem = tokenSystem1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Equipment field: same ClassID as Dress, stored in a separate property, so
                    // the two can hold different items or, by a shared hash, the same instance.
                    case "4E7CEAD51501CEB2":
                        if (item.FieldType == "Class" && item.ClassID == "5A8232FE469AC6D7")
                        {
                            long parentId10 = 0L;
                            uint parentHash10 = 0;
                            clItem clItem2 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId10);
                            if (parentId10 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId10))
                                clItem2 = (clItem)ClassCreator.StaticObjects[parentId10];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash10);
                                // When Dress and Equipment carry the same nonzero hash, the second
                                // one read gets the object already in sr.Objects.
                                if (parentHash10 != 0U && sr.Exists(parentHash10))
                                    clItem2 = (clItem)sr.Objects[parentHash10];
                                else if (item.Mode != 'P')
                                {
                                    clItem2 = new clItem();
                                    if (parentHash10 != 0U)
                                        sr.Objects[parentHash10] = clItem2;
                                    clItem2.Load(sr);
                                }
                            }
                            this.Equipment = clItem2;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // IsDead is a single inline bool. Any other FieldType for this ID is skipped,
                    // and IsDead keeps its current value.
                    case "3FE94BAD8C018946":
                        if (item.FieldType == "Bool")
                        {
                            IsDead = item.AsBool();
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Inspiration field, typed Inspiration, checked against its ClassID before
                    // resolution.
                    case "4FFEED85B405A8DC":
                        if (item.FieldType == "Class" && item.ClassID == "47FEEB99F7057F9B")
                        {
                            long parentId11 = 0L;
                            uint parentHash11 = 0;
                            Inspiration inspiration1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId11);
                            if (parentId11 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId11))
                                inspiration1 = (Inspiration)ClassCreator.StaticObjects[parentId11];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash11);
                                if (parentHash11 != 0U && sr.Exists(parentHash11))
                                    inspiration1 = (Inspiration)sr.Objects[parentHash11];
                                else if (item.Mode != 'P')
                                {
                                    inspiration1 = new Inspiration();
                                    if (parentHash11 != 0U)
                                        sr.Objects[parentHash11] = inspiration1;
                                    // Inspiration.Load reads its nested items and returns once its
                                    // end marker is read.
                                    inspiration1.Load(sr);
                                }
                            }
                            this.Inspiration = inspiration1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // NegativeMood holds a MoodTrait, accepted only with the MoodTrait ClassID.
                    case "6FFEEB215E057963":
                        if (item.FieldType == "Class" && item.ClassID == "5788BCCF94018B31")
                        {
                            long parentId12 = 0L;
                            uint parentHash12 = 0;
                            MoodTrait moodTrait1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId12);
                            if (parentId12 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId12))
                                moodTrait1 = (MoodTrait)ClassCreator.StaticObjects[parentId12];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash12);
                                if (parentHash12 != 0U && sr.Exists(parentHash12))
                                    moodTrait1 = (MoodTrait)sr.Objects[parentHash12];
                                else if (item.Mode != 'P')
                                {
                                    moodTrait1 = new MoodTrait();
                                    if (parentHash12 != 0U)
                                        sr.Objects[parentHash12] = moodTrait1;
                                    // A new MoodTrait is loaded only when the static id and hash
                                    // lookups both missed and Mode is not 'P'.
                                    moodTrait1.Load(sr);
                                }
                            }
                            this.NegativeMood = moodTrait1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // DrivingForce field, resolved by the shared three-step order.
                    case "162C656E9E0268EE":
                        if (item.FieldType == "Class" && item.ClassID == "672C2C56EF024FF5")
                        {
                            long parentId13 = 0L;
                            uint parentHash13 = 0;
                            DrivingForce drivingForce1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId13);
                            if (parentId13 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId13))
                                drivingForce1 = (DrivingForce)ClassCreator.StaticObjects[parentId13];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash13);
                                if (parentHash13 != 0U && sr.Exists(parentHash13))
                                    drivingForce1 = (DrivingForce)sr.Objects[parentHash13];
                                else if (item.Mode != 'P')
                                {
                                    drivingForce1 = new DrivingForce();
                                    if (parentHash13 != 0U)
                                        sr.Objects[parentHash13] = drivingForce1;
                                    drivingForce1.Load(sr);
                                }
                            }
                            // DrivingForce can be null when a 'P' item refers to an object neither
                            // registry holds.
                            this.DrivingForce = drivingForce1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // Dream field, typed Dream, using the same reference resolution.
                    case "2E7DFB3B480251B3":
                        if (item.FieldType == "Class" && item.ClassID == "077DFB2134024B97")
                        {
                            long parentId14 = 0L;
                            uint parentHash14 = 0;
                            Dream dream1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId14);
                            if (parentId14 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId14))
                                dream1 = (Dream)ClassCreator.StaticObjects[parentId14];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash14);
                                if (parentHash14 != 0U && sr.Exists(parentHash14))
                                    dream1 = (Dream)sr.Objects[parentHash14];
                                else if (item.Mode != 'P')
                                {
                                    dream1 = new Dream();
                                    if (parentHash14 != 0U)
                                        sr.Objects[parentHash14] = dream1;
                                    // Once Dream.Load returns, the reader is past the Dream data
                                    // and the outer loop reads the next header.
                                    dream1.Load(sr);
                                }
                            }
                            this.Dream = dream1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // HappyMoodScheme and SadMoodScheme below share one ClassID. Only the field ID
                    // tells the two properties apart.
                    case "7F864B3A2602D5C5":
                        if (item.FieldType == "Class" && item.ClassID == "058649CDF10266B2")
                        {
                            long parentId15 = 0L;
                            uint parentHash15 = 0;
                            MoodScheme moodScheme1 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId15);
                            if (parentId15 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId15))
                                moodScheme1 = (MoodScheme)ClassCreator.StaticObjects[parentId15];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash15);
                                if (parentHash15 != 0U && sr.Exists(parentHash15))
                                    moodScheme1 = (MoodScheme)sr.Objects[parentHash15];
                                else if (item.Mode != 'P')
                                {
                                    moodScheme1 = new MoodScheme();
                                    if (parentHash15 != 0U)
                                        sr.Objects[parentHash15] = moodScheme1;
                                    // The new MoodScheme is stored in sr.Objects before loading
                                    // when its hash is nonzero, so SadMoodScheme can later reuse
                                    // it by hash.
                                    moodScheme1.Load(sr);
                                }
                            }
                            this.HappyMoodScheme = moodScheme1;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // SadMoodScheme field: same class check as HappyMoodScheme, assigned to its
                    // own property.
                    case "1793639BA6020C46":
                        if (item.FieldType == "Class" && item.ClassID == "058649CDF10266B2")
                        {
                            long parentId16 = 0L;
                            uint parentHash16 = 0;
                            MoodScheme moodScheme2 = null;
                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                long.TryParse(item.StaticID, out parentId16);
                            if (parentId16 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId16))
                                moodScheme2 = (MoodScheme)ClassCreator.StaticObjects[parentId16];
                            else
                            {
                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                    uint.TryParse(item.Hash, out parentHash16);
                                if (parentHash16 != 0U && sr.Exists(parentHash16))
                                    moodScheme2 = (MoodScheme)sr.Objects[parentHash16];
                                else if (item.Mode != 'P')
                                {
                                    moodScheme2 = new MoodScheme();
                                    if (parentHash16 != 0U)
                                        sr.Objects[parentHash16] = moodScheme2;
                                    moodScheme2.Load(sr);
                                }
                            }
                            // If both mood scheme fields name the same hash or static id, both
                            // properties point at one MoodScheme.
                            this.SadMoodScheme = moodScheme2;
                            break;
                        }
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // AbilitiesOnDeath is a list field. The header must say ListType "List",
                    // FieldType "Class" and the Ability ClassID; otherwise it goes to the skip
                    // path below.
                    case "6E5E02E19F06A125":
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
                        {
                            // The item after the list header holds the element count in Value;
                            // element headers follow it.
                            item = sr.Read();
                            int num1;
                            // An unparseable count leaves num1 at 0, because TryParse sets its out
                            // value to 0 when it fails. The list is then empty, and the skip below
                            // consumes the element items up to the list's end marker.
                            int.TryParse(item.Value, out num1);
                            // The list is filled with num1 null entries first, so the loop can
                            // assign by index. Example: a count of 3 makes three null slots, then
                            // fills slots 0, 1 and 2.
                            this.AbilitiesOnDeath = new List<Ability>(new Ability[num1]);
                            for (int index1 = 0; index1 < num1; ++index1)
                            {
                                item = sr.Read();
                                // An end marker for this field before num1 elements have been read
                                // stops the loop early. Slots not yet filled stay null, and the
                                // check after the loop then ends the field without a skip.
                                if (item.Mode == 'E' && item.FieldID == fieldId)
                                    break;
                                // Each element is resolved like the single object fields: static
                                // id, then hash, then a new Ability unless Mode is 'P'.
                                long parentId17 = 0L;
                                uint parentHash17 = 0;
                                Ability ability = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                    long.TryParse(item.StaticID, out parentId17);
                                if (parentId17 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId17))
                                    ability = (Ability)ClassCreator.StaticObjects[parentId17];
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                        uint.TryParse(item.Hash, out parentHash17);
                                    if (parentHash17 != 0U && sr.Exists(parentHash17))
                                        ability = (Ability)sr.Objects[parentHash17];
                                    else if (item.Mode != 'P')
                                    {
                                        ability = new Ability();
                                        if (parentHash17 != 0U)
                                            sr.Objects[parentHash17] = ability;
                                        // Ability.Load reads this element's nested items, so the
                                        // next loop pass reads the next element's header.
                                        ability.Load(sr);
                                    }
                                }
                                // The slot gets whatever was resolved, so a 'P' element that
                                // neither registry knows leaves a null in the list.
                                this.AbilitiesOnDeath[index1] = ability;
                            }
                        }
                        // If the last item read was this field's end marker, the field is
                        // finished. This covers an early stop inside the loop. After a full loop,
                        // item is still the last element's header, so the skip below runs and
                        // reads the list's closing marker.
                        if (item.Mode == 'E' && item.FieldID == fieldId)
                            break;
                        // Example: a count of 2 with two loaded elements ends with item on the
                        // second element's header. This loop then reads forward until the 'E' for
                        // this list field. The same loop skips a list whose header failed the
                        // checks.
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // KnownSpells is a list field of SpellType elements, read with the same
                    // count-then-elements layout as AbilitiesOnDeath.
                    case "4F1B14AD8D04DF54":
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "657FA9B4B7060A5C")
                        {
                            item = sr.Read();
                            int num2;
                            int.TryParse(item.Value, out num2);
                            // The clList is built from an array of num2 nulls, then filled by
                            // index in the loop.
                            this.KnownSpells = new clList<SpellType>(new SpellType[num2]);
                            for (int index2 = 0; index2 < num2; ++index2)
                            {
                                item = sr.Read();
                                // An early end marker for this field stops filling, and the
                                // remaining KnownSpells entries stay null.
                                if (item.Mode == 'E' && item.FieldID == fieldId)
                                    break;
                                long parentId18 = 0L;
                                uint parentHash18 = 0;
                                SpellType spellType = null;
                                if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                    long.TryParse(item.StaticID, out parentId18);
                                if (parentId18 != 0L && ClassCreator.StaticObjects.ContainsKey(parentId18))
                                    spellType = (SpellType)ClassCreator.StaticObjects[parentId18];
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                        uint.TryParse(item.Hash, out parentHash18);
                                    if (parentHash18 != 0U && sr.Exists(parentHash18))
                                        spellType = (SpellType)sr.Objects[parentHash18];
                                    else if (item.Mode != 'P')
                                    {
                                        // A new SpellType is made only for an element that both
                                        // registries miss and whose Mode is not 'P'. It is stored
                                        // under a nonzero hash before loading.
                                        spellType = new SpellType();
                                        if (parentHash18 != 0U)
                                            sr.Objects[parentHash18] = spellType;
                                        spellType.Load(sr);
                                    }
                                }
                                this.KnownSpells[index2] = spellType;
                            }
                        }
                        // The same post-loop check as for AbilitiesOnDeath: it ends the field on
                        // an end marker that was already read, or else falls through to skip to
                        // the list's closing 'E'.
                        if (item.Mode == 'E' && item.FieldID == fieldId)
                            break;
                        do
                        {
                            item = sr.Read();
                        }
                        while ((item.Mode != 'E' || item.FieldID != fieldId) && !sr.EndFile);
                        break;
                    // An unrecognized field ID uses only its header item. Any items that follow it
                    // are read as headers by the next outer passes.
                    default:
                        break;
                }
            }
        }
    }
}
