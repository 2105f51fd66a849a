/*
 * Writes a FoodType and the objects it refers to into GStringWriter's tagged text format, and
 * rebuilds one from that format. Serialize writes plain values directly. For each reference or
 * list entry it writes either a static ObjectID, or a hash plus the full nested object the first
 * time that hash is met on the writer. The instance Deserialize mirrors this, resolving ObjectIDs
 * through ClassCreator.StaticObjects and hashes through the reader's object cache, so both methods
 * must keep the same keys and the same property order. The static Deserialize parses a string and
 * hands the matching item to the instance method.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
    #region class: FoodType
    public partial class FoodType: clItemType, IPackable, IClonable
    {
    #region public methods

    #region public virtual methods
    #region Serialize
    /// <summary>
    /// Writes this item as an object block named tag_name, opened here and closed at the end with
    /// WriteEndObject under the same name. Nested objects recurse into their own Serialize on the
    /// same writer, so every nested call shares its ObjSet of already written hashes.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
        // attribute for each variable

        if (tag_name == "") tag_name = "FoodType";
        // A null writer is replaced by a new local GStringWriter so the writes below have a
        // target.
        if (sw == null) sw = new GStringWriter();

        sw.WriteObject(tag_name);

        // The static Deserialize compares this fixed class identifier and fills the new object
        // only when the exact same value is read back.
        sw.WriteField("ClassID", 8061064388649543976L);

        #region save fields

        // pack Rarity
        if (Rarity != null)
        {
            // A nonzero ObjectID marks a shared static object: only the ID is written, and the
            // reader looks it up in ClassCreator.StaticObjects instead of rebuilding it.
            if (Rarity.clRarity_ObjectID != 0)
            {
                sw.WriteField("Rarity.ObjectID", Rarity.clRarity_ObjectID);
            }
            else
            {
                // Otherwise the object is identified by its hash code. The hash key is written
                // every time, but the nested body goes out only the first time this writer sees
                // that hash, which is recorded in sw.ObjSet after the nested Serialize returns.
                sw.WriteField("Rarity.Hash", Rarity.GetHashCode());

                if (sw.ObjSet.Contains(Rarity.GetHashCode()) == false)
                {
                    Rarity.Serialize(sw, "Rarity");
                    sw.ObjSet.Add(Rarity.GetHashCode());
                }
            }
        }

        // pack Groups
        if (Groups != null)
        {
            // Each list is wrapped in its own object block holding a Count field and indexed keys
            // such as Groups[0].ObjectID or Groups[0].Hash, so entry keys are scoped inside the
            // list block.
            sw.WriteObject("Groups");

            // Count is the full list length with null entries included, so the reader can allocate
            // the same number of slots and keep each index in place.
            sw.WriteField("Count", Groups.Count);

            for (int x = 0; x < Groups.Count; x++)
            {
                // Null entries write nothing. For example, a three-entry list whose middle entry
                // is null writes Count 3 and keys for indexes 0 and 2 only; on reading, index 1
                // finds no key and stays null.
                if (Groups[x] != null)
                {
                    if (Groups[x].clItemGroup_ObjectID != 0)
                    {
                        sw.WriteField($"Groups[{x}].ObjectID", Groups[x].clItemGroup_ObjectID);
                    }
                    else
                    {
                        // If two entries hold the same unregistered group with hash h, the writer
                        // emits Groups[0].Hash = h plus the nested Groups[0] block, then only
                        // Groups[1].Hash = h. The reader builds the object once and reuses it for
                        // index 1.
                        sw.WriteField($"Groups[{x}].Hash", Groups[x].GetHashCode());

                        if (sw.ObjSet.Contains(Groups[x].GetHashCode()) == false)
                        {
                            Groups[x].Serialize(sw, $"Groups[{x}]");
                            sw.ObjSet.Add(Groups[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("Groups");
        }

        // pack Biomes
        if (Biomes != null)
        {
            // Biomes uses the same list encoding as Groups, choosing between ID and hash by
            // clBiomeType_ObjectID.
            sw.WriteObject("Biomes");

            sw.WriteField("Count", Biomes.Count);

            for (int x = 0; x < Biomes.Count; x++)
            {
                if (Biomes[x] != null)
                {
                    if (Biomes[x].clBiomeType_ObjectID != 0)
                    {
                        sw.WriteField($"Biomes[{x}].ObjectID", Biomes[x].clBiomeType_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"Biomes[{x}].Hash", Biomes[x].GetHashCode());

                        if (sw.ObjSet.Contains(Biomes[x].GetHashCode()) == false)
                        {
                            Biomes[x].Serialize(sw, $"Biomes[{x}]");
                            sw.ObjSet.Add(Biomes[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("Biomes");
        }

        // pack SpawnSeasons
        if (SpawnSeasons != null)
        {
            // Season entries are chosen by Season_ObjectID; an unregistered season goes out in
            // full under SpawnSeasons[x] only if its hash is not yet in ObjSet.
            sw.WriteObject("SpawnSeasons");

            sw.WriteField("Count", SpawnSeasons.Count);

            for (int x = 0; x < SpawnSeasons.Count; x++)
            {
                if (SpawnSeasons[x] != null)
                {
                    if (SpawnSeasons[x].Season_ObjectID != 0)
                    {
                        sw.WriteField($"SpawnSeasons[{x}].ObjectID", SpawnSeasons[x].Season_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"SpawnSeasons[{x}].Hash", SpawnSeasons[x].GetHashCode());

                        if (sw.ObjSet.Contains(SpawnSeasons[x].GetHashCode()) == false)
                        {
                            SpawnSeasons[x].Serialize(sw, $"SpawnSeasons[{x}]");
                            sw.ObjSet.Add(SpawnSeasons[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("SpawnSeasons");
        }
        // The spawn quantities are plain fields of this object, not nested blocks, so Deserialize
        // reads them straight from its own item.
        sw.WriteField("SpawnQuantity", SpawnQuantity);
        sw.WriteField("MaxSpawnQuantity", MaxSpawnQuantity);

        // pack FaceParts
        if (FaceParts != null)
        {
            // FaceParts uses clFacePart_ObjectID to decide between a bare ID and a hash with a
            // nested block, the same way as the other lists.
            sw.WriteObject("FaceParts");

            sw.WriteField("Count", FaceParts.Count);

            for (int x = 0; x < FaceParts.Count; x++)
            {
                if (FaceParts[x] != null)
                {
                    if (FaceParts[x].clFacePart_ObjectID != 0)
                    {
                        sw.WriteField($"FaceParts[{x}].ObjectID", FaceParts[x].clFacePart_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"FaceParts[{x}].Hash", FaceParts[x].GetHashCode());

                        if (sw.ObjSet.Contains(FaceParts[x].GetHashCode()) == false)
                        {
                            FaceParts[x].Serialize(sw, $"FaceParts[{x}]");
                            sw.ObjSet.Add(FaceParts[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("FaceParts");
        }

        // pack FaceChanges
        if (FaceChanges != null)
        {
            // Face changes are decided by FaceChange_ObjectID; each full entry is written by
            // FaceChange.Serialize under the tag FaceChanges[x].
            sw.WriteObject("FaceChanges");

            sw.WriteField("Count", FaceChanges.Count);

            for (int x = 0; x < FaceChanges.Count; x++)
            {
                if (FaceChanges[x] != null)
                {
                    if (FaceChanges[x].FaceChange_ObjectID != 0)
                    {
                        sw.WriteField($"FaceChanges[{x}].ObjectID", FaceChanges[x].FaceChange_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"FaceChanges[{x}].Hash", FaceChanges[x].GetHashCode());

                        if (sw.ObjSet.Contains(FaceChanges[x].GetHashCode()) == false)
                        {
                            FaceChanges[x].Serialize(sw, $"FaceChanges[{x}]");
                            sw.ObjSet.Add(FaceChanges[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("FaceChanges");
        }

        // pack UseAbilities
        if (UseAbilities != null)
        {
            // UseAbilities and ConsumeAbilities both hold Ability objects and share sw.ObjSet. An
            // unregistered ability found in both lists is therefore written in full only here,
            // because this list comes first, and ConsumeAbilities carries just its hash.
            sw.WriteObject("UseAbilities");

            sw.WriteField("Count", UseAbilities.Count);

            for (int x = 0; x < UseAbilities.Count; x++)
            {
                if (UseAbilities[x] != null)
                {
                    if (UseAbilities[x].Ability_ObjectID != 0)
                    {
                        sw.WriteField($"UseAbilities[{x}].ObjectID", UseAbilities[x].Ability_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"UseAbilities[{x}].Hash", UseAbilities[x].GetHashCode());

                        if (sw.ObjSet.Contains(UseAbilities[x].GetHashCode()) == false)
                        {
                            UseAbilities[x].Serialize(sw, $"UseAbilities[{x}]");
                            sw.ObjSet.Add(UseAbilities[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("UseAbilities");
        }

        // pack ConsumeAbilities
        if (ConsumeAbilities != null)
        {
            // An entry here can be a hash alone when the same ability was already written under
            // UseAbilities or earlier in this list.
            sw.WriteObject("ConsumeAbilities");

            sw.WriteField("Count", ConsumeAbilities.Count);

            for (int x = 0; x < ConsumeAbilities.Count; x++)
            {
                if (ConsumeAbilities[x] != null)
                {
                    if (ConsumeAbilities[x].Ability_ObjectID != 0)
                    {
                        sw.WriteField($"ConsumeAbilities[{x}].ObjectID", ConsumeAbilities[x].Ability_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"ConsumeAbilities[{x}].Hash", ConsumeAbilities[x].GetHashCode());

                        if (sw.ObjSet.Contains(ConsumeAbilities[x].GetHashCode()) == false)
                        {
                            ConsumeAbilities[x].Serialize(sw, $"ConsumeAbilities[{x}]");
                            sw.ObjSet.Add(ConsumeAbilities[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("ConsumeAbilities");
        }

        // pack Recipes
        if (Recipes != null)
        {
            // Full Recipe entries are written as nested Recipes[x] blocks inside this list block,
            // so their own fields are scoped under the list rather than under the FoodType.
            sw.WriteObject("Recipes");

            sw.WriteField("Count", Recipes.Count);

            for (int x = 0; x < Recipes.Count; x++)
            {
                if (Recipes[x] != null)
                {
                    if (Recipes[x].Recipe_ObjectID != 0)
                    {
                        sw.WriteField($"Recipes[{x}].ObjectID", Recipes[x].Recipe_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"Recipes[{x}].Hash", Recipes[x].GetHashCode());

                        if (sw.ObjSet.Contains(Recipes[x].GetHashCode()) == false)
                        {
                            Recipes[x].Serialize(sw, $"Recipes[{x}]");
                            sw.ObjSet.Add(Recipes[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("Recipes");
        }
        // Toxicity and Taste are written as plain values, and Deserialize reads them back with
        // ReadInt32.
        sw.WriteField("Toxicity", Toxicity);
        sw.WriteField("Taste", Taste);
        // Only the two boolean fields pass this third argument; Deserialize reads both back with
        // ReadBoolean.
        sw.WriteField("RemovedAfterConsume", RemovedAfterConsume, false);
        sw.WriteField("UseImmediately", UseImmediately, false);

        // pack Realm
        if (Realm != null)
        {
            // Realm is a single reference encoded like Rarity: its ObjectID when it has one,
            // otherwise a hash, with a nested Realm block the first time that hash is met.
            if (Realm.CreatureRealm_ObjectID != 0)
            {
                sw.WriteField("Realm.ObjectID", Realm.CreatureRealm_ObjectID);
            }
            else
            {
                sw.WriteField("Realm.Hash", Realm.GetHashCode());

                if (sw.ObjSet.Contains(Realm.GetHashCode()) == false)
                {
                    Realm.Serialize(sw, "Realm");
                    sw.ObjSet.Add(Realm.GetHashCode());
                }
            }
        }

        // pack ConsumeLines
        if (ConsumeLines != null)
        {
            // Speech lines follow the list encoding; each full entry is written by
            // SpeechLine.Serialize under the tag ConsumeLines[x].
            sw.WriteObject("ConsumeLines");

            sw.WriteField("Count", ConsumeLines.Count);

            for (int x = 0; x < ConsumeLines.Count; x++)
            {
                if (ConsumeLines[x] != null)
                {
                    if (ConsumeLines[x].SpeechLine_ObjectID != 0)
                    {
                        sw.WriteField($"ConsumeLines[{x}].ObjectID", ConsumeLines[x].SpeechLine_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"ConsumeLines[{x}].Hash", ConsumeLines[x].GetHashCode());

                        if (sw.ObjSet.Contains(ConsumeLines[x].GetHashCode()) == false)
                        {
                            ConsumeLines[x].Serialize(sw, $"ConsumeLines[{x}]");
                            sw.ObjSet.Add(ConsumeLines[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("ConsumeLines");
        }

        // pack Modifiers
        if (Modifiers != null)
        {
            // Modifiers is the last list, and its entries are decided by
            // EncounterModifier_ObjectID.
            sw.WriteObject("Modifiers");

            sw.WriteField("Count", Modifiers.Count);

            for (int x = 0; x < Modifiers.Count; x++)
            {
                if (Modifiers[x] != null)
                {
                    if (Modifiers[x].EncounterModifier_ObjectID != 0)
                    {
                        sw.WriteField($"Modifiers[{x}].ObjectID", Modifiers[x].EncounterModifier_ObjectID);
                    }
                    else
                    {
                        sw.WriteField($"Modifiers[{x}].Hash", Modifiers[x].GetHashCode());

                        if (sw.ObjSet.Contains(Modifiers[x].GetHashCode()) == false)
                        {
                            Modifiers[x].Serialize(sw, $"Modifiers[{x}]");
                            sw.ObjSet.Add(Modifiers[x].GetHashCode());
                        }
                    }
                }
            }

            sw.WriteEndObject("Modifiers");
        }
        // The keys Name and Description hold tag IDs, not text. Deserialize reads these same keys
        // back into Name_TagID and Description_TagID, so a rename on either side breaks the
        // pairing.
        sw.WriteField("ID", ID);
        sw.WriteField("Name", Name_TagID);
        sw.WriteField("Description", Description_TagID);
        sw.WriteField("Sustenance", Sustenance);

        #endregion save fields

        // Closes the block opened at the start; the name must equal tag_name after the empty-tag
        // default was applied.
        sw.WriteEndObject(tag_name);
    }
    #endregion Serialize

    #region Deserialize(string data, string tag_name)
    /// <summary>
    /// Parses data and returns a FoodType read from the object named tag_name. It returns null when
    /// the text has no root object or no item with fields under that tag. When the item exists but
    /// its ClassID differs, it returns a default FoodType with no fields read.
    /// </summary>
    public static FoodType Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "FoodType";

        // The using block disposes the reader, and the finally below frees RootObject before that
        // on every path through the try, the return included.
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                // Only the item named tag_name under the root is read; nothing else in the root is
                // looked at.
                ReadItem read_item = sr.RootObject.ReadObject(tag_name);

                try
                {
                    // An item with no fields counts as absent, so control falls through to the
                    // null return.
                    if (read_item != null && read_item.Fields != null && read_item.Fields.Count > 0)
                    {
                        FoodType obj = new FoodType();

                        // ClassID is compared with the literal Serialize writes; a mismatch skips
                        // population but still returns the new object.
                        if (read_item.ReadInt64("ClassID") == 8061064388649543976L)
                        {
                            obj.Deserialize(read_item, isStatic);
                        }

                        return obj;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the nested reads go to the caller after the finally has
                    // freed the root object.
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
    #endregion Deserialize(string data, string tag_name)

    #region Deserialize(ReadItem sr)
    /// <summary>
    /// Fills this object from sr, reading the keys Serialize writes. References are resolved either
    /// from ClassCreator.StaticObjects by ObjectID or from the reader's object cache by hash, and
    /// isStatic is passed to each nested Deserialize.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
        #region init sturcture
        // Every reference is reset first, single ones to null and lists to empty, so a property
        // missing from the data ends empty instead of keeping a value from before the call. This
        // also holds when sr is null.
        Rarity = null;

        Groups = new List<clItemGroup>();

        Biomes = new List<clBiomeType>();

        SpawnSeasons = new List<Season>();
        FaceParts = new List<clFacePart>();
        FaceChanges = new List<FaceChange>();
        UseAbilities = new List<Ability>();

        ConsumeAbilities = new List<Ability>();
        Recipes = new List<Recipe>();
        Realm = null;

        ConsumeLines = new List<SpeechLine>();

        Modifiers = new List<EncounterModifier>();
        #endregion init sturcture

        // With a null sr only the reset above applies; the scalar fields read further down keep
        // their earlier values.
        if (sr != null)
        {
            // hash, obj_ID and read_item are reused by each property block in turn, and each block
            // sets them before reading them.
            int hash;
            long obj_ID;
            ReadItem read_item;

            // Registration happens only for static loads that carry a StaticObjectID. An ID of
            // zero is stored in FoodType_ObjectID but not registered, and the first object
            // registered under an ID keeps the slot, so later ones with the same ID are not
            // stored.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                FoodType_ObjectID = sr.ReadInt64("StaticObjectID");
                if (FoodType_ObjectID != 0)
                {
                    if (ClassCreator.AllStaticObjects.ContainsKey(FoodType_ObjectID) == false)
                    {
                        ClassCreator.AllStaticObjects[FoodType_ObjectID] = this;
                    }
                }
            }

            // unpack Rarity
            if (sr.Exists("Rarity.ObjectID"))
            {
                obj_ID = sr.ReadInt64("Rarity.ObjectID");
                // An ObjectID of zero, or one absent from ClassCreator.StaticObjects, leaves
                // Rarity null as set by the reset.
                if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                {
                    Rarity = (clRarity)ClassCreator.StaticObjects[obj_ID];
                }
            }
            else if (sr.Exists("Rarity") || sr.Exists("Rarity.Hash"))
            {
                // The branch runs when either the nested block or its hash key exists. A nonzero
                // hash already in the cache reuses the instance built for it; otherwise a new
                // object is read from the nested Rarity block.
                hash = sr.ReadInt32("Rarity.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    Rarity = (clRarity)sr.StringReader.Objects[hash];
                }
                else
                {
                    Rarity = new clRarity();

                    read_item = sr.ReadObject("Rarity");

                    Rarity.Deserialize(read_item, isStatic);

                    // Only nonzero hashes are cached, so a later reference carrying the same hash
                    // resolves to this same instance.
                    if (hash != 0)
                    {
                        sr.StringReader.Objects[hash] = Rarity;
                    }
                }
            }

            // unpack Groups
            read_item = sr.ReadObject("Groups");
            // ReadObject gives null when Serialize skipped the list because it was null; the list
            // then stays the empty one created by the reset.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                // The list is filled with count null slots so entries can be assigned by index.
                // With Count 0 it is empty, and a negative Count makes the array allocation throw
                // OverflowException.
                Groups = new List<clItemGroup>(new clItemGroup[count]);

                for (int x = 0; x < count; x++)
                {
                    // Each index takes one of three paths: a static ObjectID lookup, a hash that
                    // is either cached or read from the nested Groups[x] block, or no key at all,
                    // which leaves the slot null.
                    if (read_item.Exists($"Groups[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"Groups[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            Groups[x] = (clItemGroup)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"Groups[{x}]") || read_item.Exists($"Groups[{x}].Hash"))
                    {
                        // In the case of two entries sharing hash h, index 0 misses the cache,
                        // builds the group from Groups[0] and stores it under h; index 1 then hits
                        // the cache and gets the same instance.
                        hash = read_item.ReadInt32($"Groups[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            Groups[x] = (clItemGroup)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            Groups[x] = new clItemGroup();

                            ReadItem obj_read_item = read_item.ReadObject($"Groups[{x}]");

                            Groups[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = Groups[x];
                            }
                        }
                    }
                }
            }

            // unpack Biomes
            read_item = sr.ReadObject("Biomes");
            // Biomes is rebuilt the same way as Groups, with keys scoped inside the Biomes block.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                Biomes = new List<clBiomeType>(new clBiomeType[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"Biomes[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"Biomes[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            Biomes[x] = (clBiomeType)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"Biomes[{x}]") || read_item.Exists($"Biomes[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"Biomes[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            Biomes[x] = (clBiomeType)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            Biomes[x] = new clBiomeType();

                            ReadItem obj_read_item = read_item.ReadObject($"Biomes[{x}]");

                            Biomes[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = Biomes[x];
                            }
                        }
                    }
                }
            }

            // unpack SpawnSeasons
            read_item = sr.ReadObject("SpawnSeasons");
            if (read_item != null)
            {
                // A season ID that is not registered in StaticObjects leaves that slot null; no
                // error is raised.
                int count = read_item.ReadInt32("Count");

                SpawnSeasons = new List<Season>(new Season[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"SpawnSeasons[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"SpawnSeasons[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            SpawnSeasons[x] = (Season)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"SpawnSeasons[{x}]") || read_item.Exists($"SpawnSeasons[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"SpawnSeasons[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            SpawnSeasons[x] = (Season)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            SpawnSeasons[x] = new Season();

                            ReadItem obj_read_item = read_item.ReadObject($"SpawnSeasons[{x}]");

                            SpawnSeasons[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = SpawnSeasons[x];
                            }
                        }
                    }
                }
            }
            // The spawn quantities sit directly on this item, not inside a list block, so they are
            // read from sr.
            SpawnQuantity = sr.ReadInt32("SpawnQuantity");
            MaxSpawnQuantity = sr.ReadInt32("MaxSpawnQuantity");

            // unpack FaceParts
            read_item = sr.ReadObject("FaceParts");
            // Entries keep their written index positions, so slot x is filled from the keys
            // FaceParts[x] and stays null when none exist.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                FaceParts = new List<clFacePart>(new clFacePart[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"FaceParts[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"FaceParts[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            FaceParts[x] = (clFacePart)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"FaceParts[{x}]") || read_item.Exists($"FaceParts[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"FaceParts[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            FaceParts[x] = (clFacePart)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            FaceParts[x] = new clFacePart();

                            ReadItem obj_read_item = read_item.ReadObject($"FaceParts[{x}]");

                            FaceParts[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = FaceParts[x];
                            }
                        }
                    }
                }
            }

            // unpack FaceChanges
            read_item = sr.ReadObject("FaceChanges");
            // Face changes are cached by hash on read_item's StringReader, so later hash-only
            // entries in this list reuse the same instance.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                FaceChanges = new List<FaceChange>(new FaceChange[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"FaceChanges[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"FaceChanges[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            FaceChanges[x] = (FaceChange)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"FaceChanges[{x}]") || read_item.Exists($"FaceChanges[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"FaceChanges[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            FaceChanges[x] = (FaceChange)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            FaceChanges[x] = new FaceChange();

                            ReadItem obj_read_item = read_item.ReadObject($"FaceChanges[{x}]");

                            FaceChanges[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = FaceChanges[x];
                            }
                        }
                    }
                }
            }

            // unpack UseAbilities
            read_item = sr.ReadObject("UseAbilities");
            // UseAbilities must be read before ConsumeAbilities to match Serialize, which writes
            // an ability shared by both lists in full only here.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                UseAbilities = new List<Ability>(new Ability[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"UseAbilities[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"UseAbilities[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            UseAbilities[x] = (Ability)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"UseAbilities[{x}]") || read_item.Exists($"UseAbilities[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"UseAbilities[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            UseAbilities[x] = (Ability)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            UseAbilities[x] = new Ability();

                            ReadItem obj_read_item = read_item.ReadObject($"UseAbilities[{x}]");

                            UseAbilities[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = UseAbilities[x];
                            }
                        }
                    }
                }
            }

            // unpack ConsumeAbilities
            read_item = sr.ReadObject("ConsumeAbilities");
            // An ability written in full under UseAbilities is already cached when a hash-only
            // entry here refers to it, provided both list items reach the same StringReader cache.
            // Reading this list first would send such an entry to a nested block that was never
            // written.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                ConsumeAbilities = new List<Ability>(new Ability[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"ConsumeAbilities[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"ConsumeAbilities[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            ConsumeAbilities[x] = (Ability)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"ConsumeAbilities[{x}]") || read_item.Exists($"ConsumeAbilities[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"ConsumeAbilities[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            ConsumeAbilities[x] = (Ability)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            ConsumeAbilities[x] = new Ability();

                            ReadItem obj_read_item = read_item.ReadObject($"ConsumeAbilities[{x}]");

                            ConsumeAbilities[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = ConsumeAbilities[x];
                            }
                        }
                    }
                }
            }

            // unpack Recipes
            read_item = sr.ReadObject("Recipes");
            // Full recipes are read from the nested Recipes[x] blocks inside this list item,
            // matching the scoping Serialize used.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                Recipes = new List<Recipe>(new Recipe[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"Recipes[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"Recipes[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            Recipes[x] = (Recipe)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"Recipes[{x}]") || read_item.Exists($"Recipes[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"Recipes[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            Recipes[x] = (Recipe)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            Recipes[x] = new Recipe();

                            ReadItem obj_read_item = read_item.ReadObject($"Recipes[{x}]");

                            Recipes[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = Recipes[x];
                            }
                        }
                    }
                }
            }
            Toxicity = sr.ReadInt32("Toxicity");
            Taste = sr.ReadInt32("Taste");
            // The two booleans written with the extra argument are read back here.
            RemovedAfterConsume = sr.ReadBoolean("RemovedAfterConsume");
            UseImmediately = sr.ReadBoolean("UseImmediately");

            // unpack Realm
            if (sr.Exists("Realm.ObjectID"))
            {
                obj_ID = sr.ReadInt64("Realm.ObjectID");
                if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                {
                    Realm = (CreatureRealm)ClassCreator.StaticObjects[obj_ID];
                }
            }
            else if (sr.Exists("Realm") || sr.Exists("Realm.Hash"))
            {
                // Realm follows the same single-reference rules as Rarity, reading its nested
                // block from sr under the key Realm.
                hash = sr.ReadInt32("Realm.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                {
                    Realm = (CreatureRealm)sr.StringReader.Objects[hash];
                }
                else
                {
                    Realm = new CreatureRealm();

                    read_item = sr.ReadObject("Realm");

                    Realm.Deserialize(read_item, isStatic);

                    if (hash != 0)
                    {
                        sr.StringReader.Objects[hash] = Realm;
                    }
                }
            }

            // unpack ConsumeLines
            read_item = sr.ReadObject("ConsumeLines");
            // Speech lines are resolved by SpeechLine_ObjectID or by hash, the same as the lists
            // above.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                ConsumeLines = new List<SpeechLine>(new SpeechLine[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"ConsumeLines[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"ConsumeLines[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            ConsumeLines[x] = (SpeechLine)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"ConsumeLines[{x}]") || read_item.Exists($"ConsumeLines[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"ConsumeLines[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            ConsumeLines[x] = (SpeechLine)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            ConsumeLines[x] = new SpeechLine();

                            ReadItem obj_read_item = read_item.ReadObject($"ConsumeLines[{x}]");

                            ConsumeLines[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = ConsumeLines[x];
                            }
                        }
                    }
                }
            }

            // unpack Modifiers
            read_item = sr.ReadObject("Modifiers");
            // Modifiers is read last among the lists, in the same position Serialize writes it.
            if (read_item != null)
            {
                int count = read_item.ReadInt32("Count");

                Modifiers = new List<EncounterModifier>(new EncounterModifier[count]);

                for (int x = 0; x < count; x++)
                {
                    if (read_item.Exists($"Modifiers[{x}].ObjectID"))
                    {
                        obj_ID = read_item.ReadInt64($"Modifiers[{x}].ObjectID");
                        if (obj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(obj_ID))
                        {
                            Modifiers[x] = (EncounterModifier)ClassCreator.StaticObjects[obj_ID];
                        }
                    }
                    else if (read_item.Exists($"Modifiers[{x}]") || read_item.Exists($"Modifiers[{x}].Hash"))
                    {
                        hash = read_item.ReadInt32($"Modifiers[{x}].Hash");
                        if (hash != 0 && read_item.StringReader.Exists(hash))
                        {
                            Modifiers[x] = (EncounterModifier)read_item.StringReader.Objects[hash];
                        }
                        else
                        {
                            Modifiers[x] = new EncounterModifier();

                            ReadItem obj_read_item = read_item.ReadObject($"Modifiers[{x}]");

                            Modifiers[x].Deserialize(obj_read_item, isStatic);

                            if (hash != 0)
                            {
                                read_item.StringReader.Objects[hash] = Modifiers[x];
                            }
                        }
                    }
                }
            }
            // These keys match the ones Serialize writes last; Name and Description carry tag IDs,
            // so the key names must stay the same on both sides.
            ID = sr.ReadInt64("ID");
            Name_TagID = sr.ReadInt64("Name");
            Description_TagID = sr.ReadInt64("Description");
            Sustenance = sr.ReadInt32("Sustenance");
        }
    }
    #endregion Deserialize(ReadItem sr)

    #endregion public virtual methods
    #endregion public methods

    #region Deserialize

    /// <summary>
    /// Signature for a routine that reads one FoodType field from a GBufferReader into the given
    /// object.
    /// </summary>
    private delegate void DReadFoodTypeField(GBufferReader br, FoodType obj);
    #endregion Deserialize
    }
    #endregion class: FoodType
}
