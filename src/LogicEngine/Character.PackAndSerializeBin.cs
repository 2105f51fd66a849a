/*
 * Converts a Character to and from two storage forms: a flat list of string-keyed dictionaries,
 * and a binary stream written through GBufferWriter. Pack adds this object's dictionary to a
 * shared list and packs each referenced sub-object into the same list, storing a "TypeName#number"
 * string in place of the nested object. UnPack reads such a list back by index, using objList to
 * reuse instances that are already built, and then calls OnAfterDeserialize. SerializeBin writes
 * the fields in a fixed order and writes each shared sub-object only once per writer, so any
 * reader must consume the fields in exactly this order. The byte-array and file helpers only
 * differ in whether the result is compressed and written to disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace LogicEngine
{
    public partial class Character : BaseObject, IHasTokenSystem, IHasModifiers, IHasStats, ICanDie, IPartyMember, IDisciple, IDisposable, IPackable, IClonable
    {
        /// <summary>
        /// Entry point for packing a whole object graph; returns the filled list, whose entries are
        /// numbered by the order in which Pack added them.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            var data_list = new List<Dictionary<string, object>>();
            // The current tick count serves as a stamp for this packing run: any object whose
            // Pack_ID equals it has already been added to the list, so later visits in the same
            // run emit a reference instead of a copy.
            long packID = DateTime.Now.Ticks; Pack(data_list, packID);
            return data_list;
        }
        /// <summary>
        /// Returns a "TypeName#n" reference string rather than the dictionary itself, so a parent
        /// only ever holds references to entries in packList.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            var type_name = this.GetType().Name;
            // A registered static object is not copied at all; its static ID is emitted instead,
            // e.g. "Character#" followed by that ID, and UnPack later resolves it from
            // ClassCreator.StaticObjects.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
            {
                return type_name + "#" + Static_ObjectID;
            }
            // Second visit in the same run: return the number recorded the first time, so shared
            // or cyclic references point to a single entry instead of recursing forever.
            if (Pack_ID == packID)
            {
                return type_name + "#" + Pack_Num;
            }
            // The dictionary is added to the list and the stamp is set before any child is packed;
            // a child that refers back to this Character therefore sees Pack_ID == packID and gets
            // a reference.
            var my_d = new Dictionary<string, object>();
            // my_num is the entry's position as returned by Global.AddItem, and it is the number
            // used in the returned reference string.
            var my_num = Global.AddItem(packList, my_d);
            this.Pack_ID = packID;
            this.Pack_Num = my_num;

            my_d["Pack_Num"] = my_num;

            // ID is stored as text and read back with Convert.ToInt64; zero is left out and is not
            // restored on unpack.
            if (ID != 0) { my_d["ID"] = ID.ToString(); };

            // The key is written only when Name is non-null, but the value stored is Name_TagID;
            // UnPack restores only Name_TagID from it.
            if (this.Name != null) { my_d["Name"] = Name_TagID.ToString(); };
            if (!string.IsNullOrEmpty(this.Nickname))
                my_d["Nickname"] = this.Nickname;

            // Each non-null sub-object is packed recursively into the same list, and only its
            // reference string is stored under the field's key; null fields are left out entirely.
            if (this.s_Party != null) { my_d["s_Party"] = this.s_Party.Pack(packList, packID); };
            if (this.StatSystem != null)
                my_d["StatSystem"] = this.StatSystem.Pack(packList, packID);
            if (this.TraitSystem != null)
                my_d["TraitSystem"] = this.TraitSystem.Pack(packList, packID);
            if (this.SpellSystem != null)
                my_d["SpellSystem"] = this.SpellSystem.Pack(packList, packID);
            if (this.Dress != null) { my_d["Dress"] = this.Dress.Pack(packList, packID); };
            if (this.Face != null) { my_d["Face"] = this.Face.Pack(packList, packID); };
            if (this.Gender != null) { my_d["Gender"] = this.Gender.Pack(packList, packID); };
            if (this.HomeLocation != null) { my_d["HomeLocation"] = this.HomeLocation.Pack(packList, packID); };
            if (this.TokenSystem != null) { my_d["TokenSystem"] = this.TokenSystem.Pack(packList, packID); };
            if (this.Equipment != null) { my_d["Equipment"] = this.Equipment.Pack(packList, packID); };
            // Only a true IsDead is recorded, so an absent key means the flag stays at whatever a
            // new Character starts with.
            if (this.IsDead) { my_d["IsDead"] = this.IsDead; };
            if (this.Inspiration != null) { my_d["Inspiration"] = this.Inspiration.Pack(packList, packID); };
            if (this.NegativeMood != null) { my_d["NegativeMood"] = this.NegativeMood.Pack(packList, packID); };
            if (this.DrivingForce != null) { my_d["DrivingForce"] = this.DrivingForce.Pack(packList, packID); };
            if (this.Dream != null) { my_d["Dream"] = this.Dream.Pack(packList, packID); };
            if (this.HappyMoodScheme != null) { my_d["HappyMoodScheme"] = this.HappyMoodScheme.Pack(packList, packID); };
            if (this.SadMoodScheme != null) { my_d["SadMoodScheme"] = this.SadMoodScheme.Pack(packList, packID); };
            // List fields become lists of reference strings, one for each element, in the original
            // order.
            if (this.AbilitiesOnDeath != null)
            {
                var p_list = new List<object>();
                foreach (var it in this.AbilitiesOnDeath)
                {
                    p_list.Add(it.Pack(packList, packID));
                }
                my_d["AbilitiesOnDeath"] = p_list;
            }
            if (this.KnownSpells != null)
            {
                var p_list = new List<object>();
                foreach (var it in this.KnownSpells)
                {
                    p_list.Add(it.Pack(packList, packID));
                }
                my_d["KnownSpells"] = p_list;
            }

            return type_name + "#" + my_num;
        }

        /// <summary>
        /// Rebuilds the Character stored at index 0 of a packed list; returns null for a null list,
        /// an empty list or a null first entry.
        /// </summary>
        public static Character UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {

                // objList maps entry indices to already-built objects and is shared by every
                // nested UnPack call during this rebuild.
                var objList = new Dictionary<int, object>();
                return (Character)UnPack(packList, 0, objList);
            }

            return null;
        }
        /// <summary>
        /// id is either an index into packList or a static object ID; the result is null when
        /// neither lookup succeeds.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // Any bit set above the low 32 marks a static ID: for example, id 5 is treated as list
            // index 5, while 1L << 32 is looked up in ClassCreator.StaticObjects and yields null
            // if it is not registered.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                var num = (int)id;
                object obj;
                // An index that was already rebuilt returns the same instance, which preserves
                // shared references from the packed data.
                if (objList.TryGetValue(num, out obj))
                {
                    return obj;
                }
                else
                {
                    // An index past the end of the list falls through to return null.
                    if (num < packList.Count)
                    {
                        var my_d = packList[num];
                        var my_obj = new Character();
                        // The new instance is registered before its fields are read, so a nested
                        // entry that refers back to this index gets this object instead of
                        // starting another rebuild.
                        objList[num] = my_obj;
                        // Each key is optional; missing keys leave the field at the value a new
                        // Character() gives it, and Convert turns the boxed values back into the
                        // field's types.
                        if (my_d.TryGetValue("Pack_Num", out obj)) { my_obj.Pack_Num = Convert.ToInt32(obj); }
                        if (my_d.TryGetValue("ID", out obj)) { my_obj.ID = Convert.ToInt64(obj); }
                        if (my_d.TryGetValue("Name", out obj)) { my_obj.Name_TagID = Convert.ToInt64(obj); }
                        if (my_d.TryGetValue("Nickname", out obj))
                            my_obj.Nickname = Convert.ToString(obj);
                        // Nested values are reference strings handed to ClassCreator.UnPack, which
                        // resolves them against the same packList and objList; the cast throws if
                        // the resolved object has a different type.
                        if (my_d.TryGetValue("s_Party", out obj)) { my_obj.s_Party = (Party)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("StatSystem", out obj)) { my_obj.StatSystem = (StatSystem)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("TraitSystem", out obj)) { my_obj.TraitSystem = (TraitSystem)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("SpellSystem", out obj)) { my_obj.SpellSystem = (SpellSystem)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("Dress", out obj)) { my_obj.Dress = (clItem)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("Face", out obj)) { my_obj.Face = (clFace)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("Gender", out obj)) { my_obj.Gender = (clGender)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("HomeLocation", out obj)) { my_obj.HomeLocation = (Location)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("TokenSystem", out obj)) { my_obj.TokenSystem = (TokenSystem)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("Equipment", out obj)) { my_obj.Equipment = (clItem)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("IsDead", out obj)) { my_obj.IsDead = Convert.ToBoolean(obj); }
                        if (my_d.TryGetValue("Inspiration", out obj)) { my_obj.Inspiration = (Inspiration)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("NegativeMood", out obj)) { my_obj.NegativeMood = (MoodTrait)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("DrivingForce", out obj)) { my_obj.DrivingForce = (DrivingForce)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("Dream", out obj)) { my_obj.Dream = (Dream)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("HappyMoodScheme", out obj)) { my_obj.HappyMoodScheme = (MoodScheme)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("SadMoodScheme", out obj)) { my_obj.SadMoodScheme = (MoodScheme)ClassCreator.UnPack(obj, packList, objList); }
                        if (my_d.TryGetValue("AbilitiesOnDeath", out obj))
                        {
                            // The direct cast requires the stored value to really be a
                            // List<object>; any other collection type throws InvalidCastException
                            // here.
                            var p_list = (List<object>)obj;
                            // The list is created with capacity for the packed count and filled in
                            // the stored order, with each element resolved through the shared
                            // objList.
                            my_obj.AbilitiesOnDeath = new List<Ability>(p_list.Count);
                            foreach (var item in p_list)
                            {
                                my_obj.AbilitiesOnDeath.Add((Ability)ClassCreator.UnPack(item, packList, objList)); 
                            }
                        }
                        if (my_d.TryGetValue("KnownSpells", out obj))
                        {
                            var p_list = (List<object>)obj;
                            my_obj.KnownSpells = new clList<SpellType>(p_list.Count);
                            foreach (var item in p_list)
                            {
                                my_obj.KnownSpells.Add((SpellType)ClassCreator.UnPack(item, packList, objList));
                            }
                        }
                        // Runs only after every field has been assigned, and only for newly built
                        // instances; a cache hit at the objList lookup returns without calling it
                        // again.
                        my_obj.OnAfterDeserialize();
                        return my_obj;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Overwrites fileName with the uncompressed binary form.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
        }
        /// <summary>
        /// Same bytes as SerializeToBinFile, but compressed with Utils.CompressData before the file
        /// is written.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        /// <summary>
        /// Uses a fresh writer, so its record of already-saved objects starts empty and every
        /// reachable sub-object is written in full once.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the fields in a fixed order; the reader has no keys to match on, so adding,
        /// removing or reordering a field here changes the format.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The type name comes first, which lets a reader recognise what kind of object
            // follows.
            bw.Write("Character");

            bw.Write(this.ID);

            bw.Write(this.Name_TagID);

            // Nickname is written even when null or empty; its encoding for those cases depends on
            // GBufferWriter.
            bw.Write(this.Nickname);

            // Each object field uses the same tagged layout: -1 for null; -2 followed by
            // Static_ObjectID for a static object; otherwise the HashID, followed by the object's
            // own serialization only the first time that HashID is seen by this writer.
            if (s_Party == null)
            {
                bw.Write(-1);
            }
            else if (s_Party.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(s_Party.Static_ObjectID);
            }
            else
            {
                // Marking the hash as saved before serializing the body means any reference back
                // to this object inside its own data writes only the hash, which stops infinite
                // recursion on cycles.
                var ohc = s_Party.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    s_Party.SerializeBin(bw);
                }
            }

            // Same null / static / hash layout as s_Party; StatSystem always takes this slot, even
            // when it is null.
            if (this.StatSystem == null)
            {
                bw.Write(-1);
            }
            else if (this.StatSystem.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.StatSystem.Static_ObjectID);
            }
            else
            {
                var ohc = this.StatSystem.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    this.StatSystem.SerializeBin(bw);
                }
            }

            // TraitSystem slot, written with the same tagged scheme.
            if (this.TraitSystem == null)
            {
                bw.Write(-1);
            }
            else if (this.TraitSystem.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.TraitSystem.Static_ObjectID);
            }
            else
            {
                var ohc = this.TraitSystem.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    this.TraitSystem.SerializeBin(bw);
                }
            }

            // SpellSystem slot, written with the same tagged scheme.
            if (this.SpellSystem == null)
            {
                bw.Write(-1);
            }
            else if (this.SpellSystem.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.SpellSystem.Static_ObjectID);
            }
            else
            {
                var ohc = this.SpellSystem.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    this.SpellSystem.SerializeBin(bw);
                }
            }

            // Dress slot, written with the same tagged scheme.
            if (Dress == null)
            {
                bw.Write(-1);
            }
            else if (Dress.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Dress.Static_ObjectID);
            }
            else
            {
                var ohc = Dress.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    Dress.SerializeBin(bw);
                }
            }

            // Face slot, written with the same tagged scheme.
            if (Face == null)
            {
                bw.Write(-1);
            }
            else if (Face.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Face.Static_ObjectID);
            }
            else
            {
                var ohc = Face.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    Face.SerializeBin(bw);
                }
            }

            // Gender slot, written with the same tagged scheme.
            if (Gender == null)
            {
                bw.Write(-1);
            }
            else if (Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                var ohc = Gender.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    Gender.SerializeBin(bw);
                }
            }

            // HomeLocation slot, written with the same tagged scheme.
            if (HomeLocation == null)
            {
                bw.Write(-1);
            }
            else if (HomeLocation.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(HomeLocation.Static_ObjectID);
            }
            else
            {
                var ohc = HomeLocation.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    HomeLocation.SerializeBin(bw);
                }
            }

            // TokenSystem slot, written with the same tagged scheme.
            if (this.TokenSystem == null)
            {
                bw.Write(-1);
            }
            else if (this.TokenSystem.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.TokenSystem.Static_ObjectID);
            }
            else
            {
                var ohc = this.TokenSystem.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    this.TokenSystem.SerializeBin(bw);
                }
            }

            // Equipment slot, written with the same tagged scheme.
            if (Equipment == null)
            {
                bw.Write(-1);
            }
            else if (Equipment.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Equipment.Static_ObjectID);
            }
            else
            {
                var ohc = Equipment.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    Equipment.SerializeBin(bw);
                }
            }
            // Unlike Pack, IsDead is always written, true or false, because every slot must be
            // present in the stream.
            bw.Write(this.IsDead);

            // Inspiration slot, written with the same tagged scheme.
            if (this.Inspiration == null)
            {
                bw.Write(-1);
            }
            else if (this.Inspiration.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.Inspiration.Static_ObjectID);
            }
            else
            {
                var ohc = this.Inspiration.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    this.Inspiration.SerializeBin(bw);
                }
            }

            // NegativeMood slot, written with the same tagged scheme.
            if (NegativeMood == null)
            {
                bw.Write(-1);
            }
            else if (NegativeMood.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(NegativeMood.Static_ObjectID);
            }
            else
            {
                var ohc = NegativeMood.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    NegativeMood.SerializeBin(bw);
                }
            }

            // DrivingForce slot, written with the same tagged scheme.
            if (this.DrivingForce == null)
            {
                bw.Write(-1);
            }
            else if (this.DrivingForce.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.DrivingForce.Static_ObjectID);
            }
            else
            {
                var ohc = this.DrivingForce.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    this.DrivingForce.SerializeBin(bw);
                }
            }

            // Dream slot, written with the same tagged scheme.
            if (this.Dream == null)
            {
                bw.Write(-1);
            }
            else if (this.Dream.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(this.Dream.Static_ObjectID);
            }
            else
            {
                var ohc = this.Dream.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    this.Dream.SerializeBin(bw);
                }
            }

            // HappyMoodScheme slot, written with the same tagged scheme.
            if (HappyMoodScheme == null)
            {
                bw.Write(-1);
            }
            else if (HappyMoodScheme.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(HappyMoodScheme.Static_ObjectID);
            }
            else
            {
                var ohc = HappyMoodScheme.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    HappyMoodScheme.SerializeBin(bw);
                }
            }

            // SadMoodScheme slot, written with the same tagged scheme.
            if (SadMoodScheme == null)
            {
                bw.Write(-1);
            }
            else if (SadMoodScheme.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(SadMoodScheme.Static_ObjectID);
            }
            else
            {
                var ohc = SadMoodScheme.HashID;
                bw.Write(ohc);
                if (!bw.ContainSavedObject(ohc))
                {
                    bw.AddToSaveObject(ohc);
                    SadMoodScheme.SerializeBin(bw);
                }
            }

            // A null list is written as -1 in place of a count; an empty list writes 0 and no
            // elements.
            if (this.AbilitiesOnDeath == null)
            {
                bw.Write(-1);
            }
            else
            {
                // The count comes first, then one tagged entry per element: for example, a list
                // holding [null, shared ability] writes 2, then -1, then either -2 with the static
                // ID or the hash, plus the ability's body only if this writer has not saved it
                // yet.
                bw.Write(this.AbilitiesOnDeath.Count);
                for (int c = 0; c < this.AbilitiesOnDeath.Count; c++)
                {
                    if (this.AbilitiesOnDeath[c] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (this.AbilitiesOnDeath[c].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.AbilitiesOnDeath[c].Static_ObjectID);
                    }
                    else
                    {
                        var ohc = this.AbilitiesOnDeath[c].HashID;
                        bw.Write(ohc);
                        if (!bw.ContainSavedObject(ohc))
                        {
                            bw.AddToSaveObject(ohc);
                            this.AbilitiesOnDeath[c].SerializeBin(bw);
                        }
                    }
                }
            }

            // KnownSpells uses the same count-then-tagged-elements layout as AbilitiesOnDeath.
            if (this.KnownSpells == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(this.KnownSpells.Count);
                for (int c = 0; c < this.KnownSpells.Count; c++)
                {
                    if (this.KnownSpells[c] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (this.KnownSpells[c].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(this.KnownSpells[c].Static_ObjectID);
                    }
                    else
                    {
                        var ohc = this.KnownSpells[c].HashID;
                        bw.Write(ohc);
                        if (!bw.ContainSavedObject(ohc))
                        {
                            bw.AddToSaveObject(ohc);
                            this.KnownSpells[c].SerializeBin(bw);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// The version-safe counterparts mirror the plain byte-array and file helpers, but route
        /// through the SerializeBinVersionSafe(GBufferWriter) overload.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        /// <summary>
        /// A fresh writer is created for each call, as in SerializeBin, so the record of saved
        /// objects starts empty.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Compresses the version-safe bytes with Utils.CompressData after the writer has finished.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
    }
}
