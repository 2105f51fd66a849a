/*
 * Rebuilds a FoodType's inherited and own fields from a stream of FSItem records, and through
 * LoadMod from a text block. Load pulls records from a FileStringLoader one at a time and
 * dispatches each on its FieldID. Scalars are assigned with AsInt, AsBool or AsLong. Object
 * references are looked up first in ClassCreator.StaticObjects by static ID, then in the loader's
 * Objects table by hash, and otherwise built and loaded recursively from the same stream, so every
 * nested object shares one loader and one hash table. Records of an unexpected type are skipped up
 * to the end record that carries their field ID. LoadMod parses a string with GStringReader and
 * hands the "FoodType" member to another LoadMod overload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

namespace LogicEngine {
    public partial class FoodType : clItemType, IPackable, IClonable {
        /// <summary>
        /// Consumes records until the input runs out or a record in mode 'E' arrives. That end
        /// record closes this object's block, which is how a nested obj.Load call below hands
        /// control back to its caller with the stream just past the nested object. Fields that
        /// never appear in the stream keep the value they held before the call, because nothing is
        /// reset here. Record order within the block does not matter, since each record is
        /// dispatched by its FieldID alone.
        /// </summary>
        public override void Load(FileStringLoader sr) {
            while (!sr.EndFile) {
                // Read advances the shared loader. Every case below that calls Read itself moves
                // the position this loop resumes from, so each case must leave the stream on the
                // record just past the field it handled.
                var fs = sr.Read();
                // The end record has already been consumed by Read, so the caller's next Read
                // starts on the record after it.
                if (fs.Mode == 'E') {
                    return;
                }

                // Keys are compared as exact strings. A key with no matching case falls to default
                // and only that one record is dropped.
                switch (fs.FieldID) {

                    // Single class reference. The header record itself carries StaticID and Hash,
                    // and no count record follows it, unlike the list fields below.
                    case "3682E14A2796CA37":
                        var fsRarityContainer = fs;
                        // Both the field type and the class ID must match before the record is
                        // treated as a clRarity. Otherwise the else branch skips the field's
                        // records and Rarity keeps its old value.
                        if (fs.FieldType == "Class" && fs.ClassID == "77828969CB76869F") {
                            if (fsRarityContainer.Mode == 'E' && fsRarityContainer.FieldID == "3682E14A2796CA37") break;
                            long staticID = 0;
                            uint hash = 0;
                            clRarity obj = null;
                            // Zero stands for "not given" for both keys. A missing, empty, "0" or
                            // unparsable StaticID leaves staticID at 0, and the same holds for
                            // Hash, so lookup falls through to the next source. For example,
                            // StaticID "x1" fails TryParse and the hash path is tried instead.
                            if (!string.IsNullOrEmpty(fsRarityContainer.StaticID) && fsRarityContainer.StaticID != "0")
                                long.TryParse(fsRarityContainer.StaticID, out staticID);
                            // Static objects take precedence over the per-load table. If StaticID
                            // "42" is present in StaticObjects, that shared instance is used and
                            // Load is not called, so no body records are read for it here. The
                            // cast throws InvalidCastException if the stored object is not a
                            // clRarity.
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                obj = (clRarity) ClassCreator.StaticObjects[staticID];
                            }
                            else {
                                if (!string.IsNullOrEmpty(fsRarityContainer.Hash) && fsRarityContainer.Hash != "0")
                                    uint.TryParse(fsRarityContainer.Hash, out hash);
                                // A hash already registered earlier in this load reuses that
                                // instance. Two fields pointing at the same hash therefore refer
                                // to one object, and no body is read for the second.
                                if (hash != 0 && sr.Exists(hash)) {
                                    obj = (clRarity) sr.Objects[hash];
                                }
                                else if (fsRarityContainer.Mode != 'P') {
                                    obj = new clRarity();
                                    // The new instance is registered under its hash before Load
                                    // runs. Any record read during that Load that carries the same
                                    // hash then resolves to this instance instead of creating
                                    // another one, which lets references point back to an object
                                    // that is still being loaded.
                                    if (hash != 0) {
                                        sr.Objects[hash] = obj;
                                    }

                                    // Load reads this object's body from the same loader and
                                    // returns once it has consumed the object's end record.
                                    obj.Load(sr);
                                }
                            }

                            // Rarity is assigned even when resolution yields null, so a 'P' record
                            // that resolves nowhere clears any earlier value.
                            Rarity = obj;
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "3682E14A2796CA37") break;
                            // Reads and drops records up to and including the end record whose
                            // FieldID equals this key, or until input ends. End records of nested
                            // fields with other keys do not stop this loop.
                            do {
                                fsRarityContainer = sr.Read();
                                if (fsRarityContainer.Mode == 'E' && fsRarityContainer.FieldID == "3682E14A2796CA37")
                                    break;
                            } while (!sr.EndFile);
                        }

                        break;

                    // List of clItemGroup. The header is followed by a record whose Value holds
                    // the item count, then one header per item. Each item header is followed by
                    // that item's body only when the item is constructed here.
                    case "5F6E3820D614ADC3":
                        var fsGroupsContainer = fs;
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "5D4232FE6C3EFEBF") {
                            fsGroupsContainer = sr.Read();
                            int Count_Groups = 0;
                            // An empty or non-numeric count leaves Count_Groups at 0 and produces
                            // an empty list. A negative count makes the array allocation throw
                            // OverflowException.
                            int.TryParse(fsGroupsContainer.Value, out Count_Groups);
                            // The list is pre-sized with null slots so items can be stored by
                            // index j. Groups is replaced as a whole, not appended to.
                            Groups = new List<clItemGroup>(new clItemGroup[Count_Groups]);
                            for (int j = 0; j < Count_Groups; j++) {
                                fsGroupsContainer = sr.Read();
                                // An end record for this list before Count_Groups items have been
                                // read stops the loop early and leaves the remaining slots null.
                                // For example, with a count of 3 and only 2 items, Groups[2] stays
                                // null.
                                if (fsGroupsContainer.Mode == 'E' && fsGroupsContainer.FieldID == "5F6E3820D614ADC3")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clItemGroup obj = null;
                                if (!string.IsNullOrEmpty(fsGroupsContainer.StaticID) && fsGroupsContainer.StaticID != "0")
                                    long.TryParse(fsGroupsContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (clItemGroup) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsGroupsContainer.Hash) && fsGroupsContainer.Hash != "0")
                                        uint.TryParse(fsGroupsContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (clItemGroup) sr.Objects[hash];
                                    }
                                    else if (fsGroupsContainer.Mode != 'P') {
                                        obj = new clItemGroup();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                // A null obj from an unresolved 'P' record is stored as a null
                                // entry, so the list can hold nulls alongside loaded items.
                                Groups[j] = obj;
                            }
                        }

                        // At this point fsGroupsContainer holds the last record read. That is the
                        // count record when the count is 0, the last item header otherwise, the
                        // list's end record if the loop stopped on it, or the original header if
                        // it did not match. Only the end-record case reads nothing more. In the
                        // other cases the loop below consumes through the end record, which also
                        // skips the whole list when the header did not match.
                        if (fsGroupsContainer.Mode == 'E' && fsGroupsContainer.FieldID == "5F6E3820D614ADC3") break;
                        do {
                            fsGroupsContainer = sr.Read();
                            if (fsGroupsContainer.Mode == 'E' && fsGroupsContainer.FieldID == "5F6E3820D614ADC3")
                                break;
                        } while (!sr.EndFile);

                        break;

                    case "5702E14632CE699A":
                        var fsBiomesContainer = fs;
                        // Same list layout as Groups, with clBiomeType items. A header whose
                        // ClassID differs is skipped as a whole, and Biomes keeps whatever it held
                        // before.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "6E8284C56B024469") {
                            fsBiomesContainer = sr.Read();
                            int Count_Biomes = 0;
                            // A count record whose Value is "2" gives a two-slot list. Each pass
                            // then reads one item header and resolves it into Biomes[j].
                            int.TryParse(fsBiomesContainer.Value, out Count_Biomes);
                            Biomes = new List<clBiomeType>(new clBiomeType[Count_Biomes]);
                            for (int j = 0; j < Count_Biomes; j++) {
                                fsBiomesContainer = sr.Read();
                                if (fsBiomesContainer.Mode == 'E' && fsBiomesContainer.FieldID == "5702E14632CE699A")
                                    break;
                                long staticID = 0;
                                uint hash = 0;
                                clBiomeType obj = null;
                                if (!string.IsNullOrEmpty(fsBiomesContainer.StaticID) && fsBiomesContainer.StaticID != "0")
                                    long.TryParse(fsBiomesContainer.StaticID, out staticID);
                                // Each item resolves on its own. A single list may therefore mix
                                // shared static objects, instances reused by hash and freshly
                                // loaded ones.
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (clBiomeType) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsBiomesContainer.Hash) && fsBiomesContainer.Hash != "0")
                                        uint.TryParse(fsBiomesContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (clBiomeType) sr.Objects[hash];
                                    }
                                    else if (fsBiomesContainer.Mode != 'P') {
                                        obj = new clBiomeType();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                Biomes[j] = obj;
                            }
                        }

                        // Normally this reads exactly one more record, the list's end record,
                        // because the last item's Load stopped on that item's own end record.
                        if (fsBiomesContainer.Mode == 'E' && fsBiomesContainer.FieldID == "5702E14632CE699A") break;
                        do {
                            fsBiomesContainer = sr.Read();
                            if (fsBiomesContainer.Mode == 'E' && fsBiomesContainer.FieldID == "5702E14632CE699A")
                                break;
                        } while (!sr.EndFile);

                        break;

                    case "4731ABC5B801342E":
                        var fsSpawnSeasonsContainer = fs;
                        // Season items use the same list layout. The cast at each lookup assumes
                        // the registries hold a Season under the given key.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "7731A74E2B019D7F") {
                            fsSpawnSeasonsContainer = sr.Read();
                            int Count_SpawnSeasons = 0;
                            int.TryParse(fsSpawnSeasonsContainer.Value, out Count_SpawnSeasons);
                            SpawnSeasons = new List<Season>(new Season[Count_SpawnSeasons]);
                            for (int j = 0; j < Count_SpawnSeasons; j++) {
                                fsSpawnSeasonsContainer = sr.Read();
                                if (fsSpawnSeasonsContainer.Mode == 'E' && fsSpawnSeasonsContainer.FieldID == "4731ABC5B801342E")
                                    break;
                                // staticID, hash and obj are reset at the top of each pass. A
                                // value parsed for one item therefore never carries over to the
                                // next.
                                long staticID = 0;
                                uint hash = 0;
                                Season obj = null;
                                if (!string.IsNullOrEmpty(fsSpawnSeasonsContainer.StaticID) &&
                                    fsSpawnSeasonsContainer.StaticID != "0") long.TryParse(fsSpawnSeasonsContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (Season) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsSpawnSeasonsContainer.Hash) && fsSpawnSeasonsContainer.Hash != "0")
                                        uint.TryParse(fsSpawnSeasonsContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (Season) sr.Objects[hash];
                                    }
                                    else if (fsSpawnSeasonsContainer.Mode != 'P') {
                                        obj = new Season();
                                        // Without a nonzero hash the new Season is not registered,
                                        // so no later record in this load can reach it by
                                        // reference.
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                SpawnSeasons[j] = obj;
                            }
                        }

                        if (fsSpawnSeasonsContainer.Mode == 'E' && fsSpawnSeasonsContainer.FieldID == "4731ABC5B801342E") break;
                        do {
                            fsSpawnSeasonsContainer = sr.Read();
                            if (fsSpawnSeasonsContainer.Mode == 'E' && fsSpawnSeasonsContainer.FieldID == "4731ABC5B801342E")
                                break;
                        } while (!sr.EndFile);

                        break;

                    case "277E1BD11C02969F":
                        var fsSpawnQuantity = fs;
                        // Scalar field. When the record's FieldType is "Int", the value is taken
                        // straight from this record with AsInt and no further records are
                        // consumed.
                        if (fs.FieldType == "Int") {
                            if (fsSpawnQuantity.Mode == 'E' && fsSpawnQuantity.FieldID == "277E1BD11C02969F") break;
                            SpawnQuantity = fsSpawnQuantity.AsInt();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "277E1BD11C02969F") break;
                            // Any other FieldType makes the loader read on until an end record
                            // with this field ID. A scalar of unexpected type must therefore be
                            // followed by such a record, or everything up to the end of input is
                            // consumed.
                            do {
                                fsSpawnQuantity = sr.Read();
                                if (fsSpawnQuantity.Mode == 'E' && fsSpawnQuantity.FieldID == "277E1BD11C02969F") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "0E5B28F4E706495F":
                        var fsMaxSpawnQuantity = fs;
                        // Loaded independently of SpawnQuantity. No relation between the two
                        // values is enforced here, and either may appear first in the stream.
                        if (fs.FieldType == "Int") {
                            if (fsMaxSpawnQuantity.Mode == 'E' && fsMaxSpawnQuantity.FieldID == "0E5B28F4E706495F") break;
                            MaxSpawnQuantity = fsMaxSpawnQuantity.AsInt();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "0E5B28F4E706495F") break;
                            do {
                                fsMaxSpawnQuantity = sr.Read();
                                if (fsMaxSpawnQuantity.Mode == 'E' && fsMaxSpawnQuantity.FieldID == "0E5B28F4E706495F") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "01C341343BBA6C9B":
                        var fsFacePartsContainer = fs;
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "6A0329A75AA866AE") {
                            fsFacePartsContainer = sr.Read();
                            int Count_FaceParts = 0;
                            int.TryParse(fsFacePartsContainer.Value, out Count_FaceParts);
                            // FaceParts is reassigned rather than merged. If the stream holds this
                            // key twice, the second occurrence replaces the list built from the
                            // first.
                            FaceParts = new List<clFacePart>(new clFacePart[Count_FaceParts]);
                            for (int j = 0; j < Count_FaceParts; j++) {
                                fsFacePartsContainer = sr.Read();
                                if (fsFacePartsContainer.Mode == 'E' && fsFacePartsContainer.FieldID == "01C341343BBA6C9B") break;
                                long staticID = 0;
                                uint hash = 0;
                                clFacePart obj = null;
                                if (!string.IsNullOrEmpty(fsFacePartsContainer.StaticID) && fsFacePartsContainer.StaticID != "0")
                                    long.TryParse(fsFacePartsContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (clFacePart) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsFacePartsContainer.Hash) && fsFacePartsContainer.Hash != "0")
                                        uint.TryParse(fsFacePartsContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (clFacePart) sr.Objects[hash];
                                    }
                                    else if (fsFacePartsContainer.Mode != 'P') {
                                        obj = new clFacePart();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        // obj.Load may reach further lists and references, all
                                        // sharing sr.Objects. A face part registered here by hash
                                        // is therefore visible to every later field of this
                                        // FoodType and of the objects it loads.
                                        obj.Load(sr);
                                    }
                                }

                                FaceParts[j] = obj;
                            }
                        }

                        if (fsFacePartsContainer.Mode == 'E' && fsFacePartsContainer.FieldID == "01C341343BBA6C9B") break;
                        do {
                            fsFacePartsContainer = sr.Read();
                            if (fsFacePartsContainer.Mode == 'E' && fsFacePartsContainer.FieldID == "01C341343BBA6C9B") break;
                        } while (!sr.EndFile);

                        break;

                    case "1E0FFCF08C02AA4F":
                        var fsFaceChangesContainer = fs;
                        // Same list layout, with FaceChange items identified by their own ClassID.
                        // A mismatch leaves FaceChanges unchanged.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "27E9192799018592") {
                            fsFaceChangesContainer = sr.Read();
                            int Count_FaceChanges = 0;
                            int.TryParse(fsFaceChangesContainer.Value, out Count_FaceChanges);
                            FaceChanges = new List<FaceChange>(new FaceChange[Count_FaceChanges]);
                            for (int j = 0; j < Count_FaceChanges; j++) {
                                fsFaceChangesContainer = sr.Read();
                                if (fsFaceChangesContainer.Mode == 'E' && fsFaceChangesContainer.FieldID == "1E0FFCF08C02AA4F") break;
                                long staticID = 0;
                                uint hash = 0;
                                FaceChange obj = null;
                                if (!string.IsNullOrEmpty(fsFaceChangesContainer.StaticID) && fsFaceChangesContainer.StaticID != "0")
                                    long.TryParse(fsFaceChangesContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (FaceChange) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsFaceChangesContainer.Hash) && fsFaceChangesContainer.Hash != "0")
                                        uint.TryParse(fsFaceChangesContainer.Hash, out hash);
                                    // sr.Exists is checked before sr.Objects is indexed. A nonzero
                                    // hash that was never registered therefore falls through to
                                    // construction instead of a failed lookup.
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (FaceChange) sr.Objects[hash];
                                    }
                                    else if (fsFaceChangesContainer.Mode != 'P') {
                                        obj = new FaceChange();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                // Slot j is filled whatever the source. Static, reused and new
                                // items keep the order of their headers in the stream.
                                FaceChanges[j] = obj;
                            }
                        }

                        if (fsFaceChangesContainer.Mode == 'E' && fsFaceChangesContainer.FieldID == "1E0FFCF08C02AA4F") break;
                        do {
                            fsFaceChangesContainer = sr.Read();
                            if (fsFaceChangesContainer.Mode == 'E' && fsFaceChangesContainer.FieldID == "1E0FFCF08C02AA4F") break;
                        } while (!sr.EndFile);

                        break;

                    case "77CBE9157C01193D":
                        var fsUseAbilitiesContainer = fs;
                        // UseAbilities and ConsumeAbilities share the same ClassID and element
                        // type, Ability. Only their field keys tell them apart.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "1580C6FF8F171529") {
                            fsUseAbilitiesContainer = sr.Read();
                            int Count_UseAbilities = 0;
                            int.TryParse(fsUseAbilitiesContainer.Value, out Count_UseAbilities);
                            UseAbilities = new List<Ability>(new Ability[Count_UseAbilities]);
                            for (int j = 0; j < Count_UseAbilities; j++) {
                                fsUseAbilitiesContainer = sr.Read();
                                if (fsUseAbilitiesContainer.Mode == 'E' && fsUseAbilitiesContainer.FieldID == "77CBE9157C01193D") break;
                                long staticID = 0;
                                uint hash = 0;
                                Ability obj = null;
                                if (!string.IsNullOrEmpty(fsUseAbilitiesContainer.StaticID) && fsUseAbilitiesContainer.StaticID != "0")
                                    long.TryParse(fsUseAbilitiesContainer.StaticID, out staticID);
                                // An Ability referenced from both ability lists through the same
                                // static ID or hash becomes one shared instance in both lists.
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (Ability) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsUseAbilitiesContainer.Hash) && fsUseAbilitiesContainer.Hash != "0")
                                        uint.TryParse(fsUseAbilitiesContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (Ability) sr.Objects[hash];
                                    }
                                    else if (fsUseAbilitiesContainer.Mode != 'P') {
                                        obj = new Ability();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                UseAbilities[j] = obj;
                            }
                        }

                        if (fsUseAbilitiesContainer.Mode == 'E' && fsUseAbilitiesContainer.FieldID == "77CBE9157C01193D") break;
                        do {
                            fsUseAbilitiesContainer = sr.Read();
                            if (fsUseAbilitiesContainer.Mode == 'E' && fsUseAbilitiesContainer.FieldID == "77CBE9157C01193D") break;
                        } while (!sr.EndFile);

                        break;

                    case "35CBE9258E011D13":
                        var fsConsumeAbilitiesContainer = fs;
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "1580C6FF8F171529") {
                            fsConsumeAbilitiesContainer = sr.Read();
                            int Count_ConsumeAbilities = 0;
                            int.TryParse(fsConsumeAbilitiesContainer.Value, out Count_ConsumeAbilities);
                            // The list length comes only from the count record, not from how many
                            // item headers actually follow.
                            ConsumeAbilities = new List<Ability>(new Ability[Count_ConsumeAbilities]);
                            for (int j = 0; j < Count_ConsumeAbilities; j++) {
                                fsConsumeAbilitiesContainer = sr.Read();
                                if (fsConsumeAbilitiesContainer.Mode == 'E' && fsConsumeAbilitiesContainer.FieldID == "35CBE9258E011D13") break;
                                long staticID = 0;
                                uint hash = 0;
                                Ability obj = null;
                                if (!string.IsNullOrEmpty(fsConsumeAbilitiesContainer.StaticID) &&
                                    fsConsumeAbilitiesContainer.StaticID != "0") long.TryParse(fsConsumeAbilitiesContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (Ability) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsConsumeAbilitiesContainer.Hash) && fsConsumeAbilitiesContainer.Hash != "0")
                                        uint.TryParse(fsConsumeAbilitiesContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (Ability) sr.Objects[hash];
                                    }
                                    else if (fsConsumeAbilitiesContainer.Mode != 'P') {
                                        // A fresh Ability is loaded from the records directly
                                        // after its header. Those records belong to the ability
                                        // until its end record, not to ConsumeAbilities.
                                        obj = new Ability();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                ConsumeAbilities[j] = obj;
                            }
                        }

                        // This trailing skip is what consumes ConsumeAbilities' own end record.
                        // Without it, the outer loop would see that 'E' record and return from
                        // Load early.
                        if (fsConsumeAbilitiesContainer.Mode == 'E' && fsConsumeAbilitiesContainer.FieldID == "35CBE9258E011D13") break;
                        do {
                            fsConsumeAbilitiesContainer = sr.Read();
                            if (fsConsumeAbilitiesContainer.Mode == 'E' && fsConsumeAbilitiesContainer.FieldID == "35CBE9258E011D13") break;
                        } while (!sr.EndFile);

                        break;

                    case "17773FDA80018054":
                        var fsRecipesContainer = fs;
                        // Recipe items use the same list layout, with their own ClassID check.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "0F773FA01E0179BA") {
                            fsRecipesContainer = sr.Read();
                            int Count_Recipes = 0;
                            int.TryParse(fsRecipesContainer.Value, out Count_Recipes);
                            Recipes = new List<Recipe>(new Recipe[Count_Recipes]);
                            for (int j = 0; j < Count_Recipes; j++) {
                                fsRecipesContainer = sr.Read();
                                if (fsRecipesContainer.Mode == 'E' && fsRecipesContainer.FieldID == "17773FDA80018054") break;
                                long staticID = 0;
                                uint hash = 0;
                                Recipe obj = null;
                                if (!string.IsNullOrEmpty(fsRecipesContainer.StaticID) && fsRecipesContainer.StaticID != "0")
                                    long.TryParse(fsRecipesContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (Recipe) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsRecipesContainer.Hash) && fsRecipesContainer.Hash != "0")
                                        uint.TryParse(fsRecipesContainer.Hash, out hash);
                                    // A recipe loaded earlier under this hash, possibly through
                                    // another field or a nested object, is reused rather than read
                                    // again.
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (Recipe) sr.Objects[hash];
                                    }
                                    else if (fsRecipesContainer.Mode != 'P') {
                                        obj = new Recipe();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                Recipes[j] = obj;
                            }
                        }

                        // As with every list, a header whose ClassID is not the Recipe class
                        // leaves Recipes untouched, and the records up to its end record are
                        // dropped.
                        if (fsRecipesContainer.Mode == 'E' && fsRecipesContainer.FieldID == "17773FDA80018054") break;
                        do {
                            fsRecipesContainer = sr.Read();
                            if (fsRecipesContainer.Mode == 'E' && fsRecipesContainer.FieldID == "17773FDA80018054") break;
                        } while (!sr.EndFile);

                        break;

                    case "171EFD58AA015FC3":
                        var fsToxicity = fs;
                        // A record typed "Int" is converted in place. A record of any other type,
                        // for example "Long", is not converted but skipped together with the
                        // records up to this key's end record, and Toxicity keeps its value.
                        if (fs.FieldType == "Int") {
                            if (fsToxicity.Mode == 'E' && fsToxicity.FieldID == "171EFD58AA015FC3") break;
                            Toxicity = fsToxicity.AsInt();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "171EFD58AA015FC3") break;
                            do {
                                fsToxicity = sr.Read();
                                if (fsToxicity.Mode == 'E' && fsToxicity.FieldID == "171EFD58AA015FC3") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "35D6819D6801BCFC":
                        var fsTaste = fs;
                        // Taste keeps its prior value when the key is absent or the record is not
                        // typed "Int".
                        if (fs.FieldType == "Int") {
                            if (fsTaste.Mode == 'E' && fsTaste.FieldID == "35D6819D6801BCFC") break;
                            Taste = fsTaste.AsInt();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "35D6819D6801BCFC") break;
                            do {
                                fsTaste = sr.Read();
                                if (fsTaste.Mode == 'E' && fsTaste.FieldID == "35D6819D6801BCFC") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "361EFD73F60163D2":
                        var fsRemovedAfterConsume = fs;
                        // Bool field. Only FieldType "Bool" is read, through AsBool. An
                        // "Int"-typed record for this key is not coerced and is skipped instead.
                        if (fs.FieldType == "Bool") {
                            if (fsRemovedAfterConsume.Mode == 'E' && fsRemovedAfterConsume.FieldID == "361EFD73F60163D2") break;
                            RemovedAfterConsume = fsRemovedAfterConsume.AsBool();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "361EFD73F60163D2") break;
                            do {
                                fsRemovedAfterConsume = sr.Read();
                                if (fsRemovedAfterConsume.Mode == 'E' && fsRemovedAfterConsume.FieldID == "361EFD73F60163D2") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "4DD695FE2E02A4F6":
                        var fsUseImmediately = fs;
                        // Same rule as RemovedAfterConsume. Only a "Bool" record sets
                        // UseImmediately, and anything else leaves it as it was.
                        if (fs.FieldType == "Bool") {
                            if (fsUseImmediately.Mode == 'E' && fsUseImmediately.FieldID == "4DD695FE2E02A4F6") break;
                            UseImmediately = fsUseImmediately.AsBool();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "4DD695FE2E02A4F6") break;
                            do {
                                fsUseImmediately = sr.Read();
                                if (fsUseImmediately.Mode == 'E' && fsUseImmediately.FieldID == "4DD695FE2E02A4F6") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "7E31C5B58F01D049":
                        var fsRealmContainer = fs;
                        // Single reference like Rarity, resolved into a CreatureRealm. No count
                        // record is read, and a mismatched class ID skips the field.
                        if (fs.FieldType == "Class" && fs.ClassID == "07CD4B8E0701C3D3") {
                            if (fsRealmContainer.Mode == 'E' && fsRealmContainer.FieldID == "7E31C5B58F01D049") break;
                            long staticID = 0;
                            uint hash = 0;
                            CreatureRealm obj = null;
                            if (!string.IsNullOrEmpty(fsRealmContainer.StaticID) && fsRealmContainer.StaticID != "0")
                                long.TryParse(fsRealmContainer.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                obj = (CreatureRealm) ClassCreator.StaticObjects[staticID];
                            }
                            else {
                                if (!string.IsNullOrEmpty(fsRealmContainer.Hash) && fsRealmContainer.Hash != "0")
                                    uint.TryParse(fsRealmContainer.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash)) {
                                    obj = (CreatureRealm) sr.Objects[hash];
                                }
                                else if (fsRealmContainer.Mode != 'P') {
                                    obj = new CreatureRealm();
                                    // Registering before Load lets records nested inside the realm
                                    // refer back to it by this hash.
                                    if (hash != 0) {
                                        sr.Objects[hash] = obj;
                                    }

                                    obj.Load(sr);
                                }
                            }

                            // Realm is assigned right after resolution. Unlike the lists, no
                            // trailing end record is consumed for this field.
                            Realm = obj;
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "7E31C5B58F01D049") break;
                            do {
                                fsRealmContainer = sr.Read();
                                if (fsRealmContainer.Mode == 'E' && fsRealmContainer.FieldID == "7E31C5B58F01D049") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "5F734AB8F6013988":
                        var fsConsumeLinesContainer = fs;
                        // SpeechLine list in the same layout. Each line resolves through static
                        // ID, then hash, then construction.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "1E734B5E97014929") {
                            fsConsumeLinesContainer = sr.Read();
                            int Count_ConsumeLines = 0;
                            int.TryParse(fsConsumeLinesContainer.Value, out Count_ConsumeLines);
                            // A count of 0 gives an empty list rather than null, so ConsumeLines
                            // is non-null whenever a matching header was read.
                            ConsumeLines = new List<SpeechLine>(new SpeechLine[Count_ConsumeLines]);
                            for (int j = 0; j < Count_ConsumeLines; j++) {
                                fsConsumeLinesContainer = sr.Read();
                                if (fsConsumeLinesContainer.Mode == 'E' && fsConsumeLinesContainer.FieldID == "5F734AB8F6013988") break;
                                long staticID = 0;
                                uint hash = 0;
                                SpeechLine obj = null;
                                if (!string.IsNullOrEmpty(fsConsumeLinesContainer.StaticID) && fsConsumeLinesContainer.StaticID != "0")
                                    long.TryParse(fsConsumeLinesContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (SpeechLine) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsConsumeLinesContainer.Hash) && fsConsumeLinesContainer.Hash != "0")
                                        uint.TryParse(fsConsumeLinesContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (SpeechLine) sr.Objects[hash];
                                    }
                                    else if (fsConsumeLinesContainer.Mode != 'P') {
                                        // A new SpeechLine reads its body immediately, before the
                                        // next item header is read.
                                        obj = new SpeechLine();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                ConsumeLines[j] = obj;
                            }
                        }

                        if (fsConsumeLinesContainer.Mode == 'E' && fsConsumeLinesContainer.FieldID == "5F734AB8F6013988") break;
                        do {
                            fsConsumeLinesContainer = sr.Read();
                            if (fsConsumeLinesContainer.Mode == 'E' && fsConsumeLinesContainer.FieldID == "5F734AB8F6013988") break;
                        } while (!sr.EndFile);

                        break;

                    case "2E7CE157AC01C642":
                        var fsModifiersContainer = fs;
                        // EncounterModifier list in the same layout. Its end-record check compares
                        // against this field's key only, so end records of modifier bodies with
                        // other keys do not end the list.
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "558513BEAB0764E0") {
                            fsModifiersContainer = sr.Read();
                            int Count_Modifiers = 0;
                            int.TryParse(fsModifiersContainer.Value, out Count_Modifiers);
                            // As with the other lists, this replaces any Modifiers list set
                            // earlier in the same stream or before Load was called.
                            Modifiers = new List<EncounterModifier>(new EncounterModifier[Count_Modifiers]);
                            for (int j = 0; j < Count_Modifiers; j++) {
                                fsModifiersContainer = sr.Read();
                                if (fsModifiersContainer.Mode == 'E' && fsModifiersContainer.FieldID == "2E7CE157AC01C642") break;
                                long staticID = 0;
                                uint hash = 0;
                                EncounterModifier obj = null;
                                if (!string.IsNullOrEmpty(fsModifiersContainer.StaticID) && fsModifiersContainer.StaticID != "0")
                                    long.TryParse(fsModifiersContainer.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                                    obj = (EncounterModifier) ClassCreator.StaticObjects[staticID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsModifiersContainer.Hash) && fsModifiersContainer.Hash != "0")
                                        uint.TryParse(fsModifiersContainer.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) {
                                        obj = (EncounterModifier) sr.Objects[hash];
                                    }
                                    else if (fsModifiersContainer.Mode != 'P') {
                                        obj = new EncounterModifier();
                                        if (hash != 0) {
                                            sr.Objects[hash] = obj;
                                        }

                                        obj.Load(sr);
                                    }
                                }

                                // Items that resolve nowhere are stored as null, so indices stay
                                // aligned with the count record.
                                Modifiers[j] = obj;
                            }
                        }

                        if (fsModifiersContainer.Mode == 'E' && fsModifiersContainer.FieldID == "2E7CE157AC01C642") break;
                        do {
                            fsModifiersContainer = sr.Read();
                            if (fsModifiersContainer.Mode == 'E' && fsModifiersContainer.FieldID == "2E7CE157AC01C642") break;
                        } while (!sr.EndFile);

                        break;

                    case "357FA9A67F0609F1":
                        FSItem fsItemID = fs;
                        // ID, Name_TagID and Description_TagID require FieldType "Long". An
                        // "Int"-typed record for them is skipped rather than widened.
                        if (fs.FieldType == "Long") {
                            if (fsItemID.Mode == 'E' && fsItemID.FieldID == "357FA9A67F0609F1") break;
                            ID = fsItemID.AsLong();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "357FA9A67F0609F1") break;
                            do {
                                fsItemID = sr.Read();
                                if (fsItemID.Mode == 'E' && fsItemID.FieldID == "357FA9A67F0609F1") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "6F7FA9A2B20607D9":
                        FSItem fsName_TagID = fs;
                        // Name_TagID is read as a whole long from this one record, and no
                        // following records are consumed.
                        if (fs.FieldType == "Long") {
                            if (fsName_TagID.Mode == 'E' && fsName_TagID.FieldID == "6F7FA9A2B20607D9") break;
                            Name_TagID = fsName_TagID.AsLong();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "6F7FA9A2B20607D9") break;
                            do {
                                fsName_TagID = sr.Read();
                                if (fsName_TagID.Mode == 'E' && fsName_TagID.FieldID == "6F7FA9A2B20607D9") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    case "17976768E706B668":
                        FSItem fsDescription_TagID = fs;
                        // Description_TagID follows the same Long-only rule as ID and Name_TagID.
                        if (fs.FieldType == "Long") {
                            if (fsDescription_TagID.Mode == 'E' && fsDescription_TagID.FieldID == "17976768E706B668") break;
                            Description_TagID = fsDescription_TagID.AsLong();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "17976768E706B668") break;
                            do {
                                fsDescription_TagID = sr.Read();
                                if (fsDescription_TagID.Mode == 'E' && fsDescription_TagID.FieldID == "17976768E706B668") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    // Sustenance is the only FoodType field in this format; all the others are
                    // inherited.
                    case "67DEA7628601ECC8":
                        FSItem fsSustenance = fs;
                        // Int-typed like the other counters. A record of any other type is skipped
                        // through its end record and leaves Sustenance unchanged.
                        if (fs.FieldType == "Int") {
                            if (fsSustenance.Mode == 'E' && fsSustenance.FieldID == "67DEA7628601ECC8") break;
                            Sustenance = fsSustenance.AsInt();
                        }
                        else {
                            if (fs.Mode == 'E' && fs.FieldID == "67DEA7628601ECC8") break;
                            do {
                                fsSustenance = sr.Read();
                                if (fsSustenance.Mode == 'E' && fsSustenance.FieldID == "67DEA7628601ECC8") break;
                            } while (!sr.EndFile);
                        }

                        break;

                    // Only this one record is dropped. Records that follow it are read by the
                    // outer loop, and an end record among them returns from Load.
                    default:
                        break;

                }
            }
        }
        /// <summary>
        /// Parses data with GStringReader and looks for a member named "FoodType" on the root. Only
        /// a member with at least one field is passed to the LoadMod overload that takes a
        /// ReadItem. A null root or a missing or empty member leaves the object unchanged.
        /// </summary>
        public override void LoadMod(string data) {
            using (var sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem member0 = sr.RootObject.ReadObject("FoodType");
                    
                    try {
                        // Checking both Fields and its Count keeps the overload from running on a
                        // member that exists but carries no values.
                        if (member0 != null && member0.Fields != null && member0.Fields.Count > 0)
                            this.LoadMod(member0);
                    } catch (Exception ex) {
                        throw ex;
                    } finally {
                        // Free runs whether or not the overload throws, and before the using block
                        // disposes the reader.
                        sr.RootObject.Free();
                    }
                    
                    
                }
            }
        }
    }
}
