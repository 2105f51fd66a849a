using System;
using System.IO;
using System.Collections.Generic;
using Vectrosity;
using Spine;
using Spine.Unity;
using Sirenix.OdinInspector;

namespace LogicEngine
{
    /// <summary>
    /// Implements IPackable through Pack, PackObject and UnPack, and IClonable through the Clone
    /// methods. All other persistence members override Trait members, so callers that hold only a
    /// Trait reach them virtually.
    /// </summary>
    public class DiseaseTrait : Trait, IPackable, IClonable
    {
        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Maps the stage returned by Progression.GetStage to a name tag for GetNameTagID. Stage -1
        /// yields tag 0, and stages 0 to 3 yield the minor, moderate, severe and permanent tags.
        /// Each value is a lambda, so Dictionary.DataTags_Obj is read when a name is requested, not
        /// when the trait is constructed. A stage outside -1..3 has no entry, and the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, Func<long>> tagDictionary = new Dictionary<int, Func<long>>()
        {
            { -1, () => 0 },
            { 0, () => Dictionary.DataTags_Obj.DiseaseMinor.Tag_TagID },
            { 1, () => Dictionary.DataTags_Obj.DiseaseModerate.Tag_TagID },
            { 2, () => Dictionary.DataTags_Obj.DiseaseSevere.Tag_TagID },
            { 3, () => Dictionary.DataTags_Obj.DiseasePermanent.Tag_TagID },
        };

        /// <summary>
        /// Index of this object's dictionary in the pack list from the most recent Pack call. It is
        /// valid only while Pack_ID equals that call's packID.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Identifies the pack pass that last wrote this object. Pack compares it with the incoming
        /// packID, so a second reference in the same pass is written as "DiseaseTrait#Pack_Num"
        /// instead of being packed again.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Nonzero when this trait is a registered static object. Deserialize sets it from
        /// "StaticObjectID" when isStatic is true. Every writer then emits only this ID in place of
        /// the body.
        /// </summary>
        public long DiseaseTrait_ObjectID;

        /// <summary>
        /// Exposes DiseaseTrait_ObjectID to the persistence code, which checks Static_ObjectID
        /// (through Trait) to decide whether to write a reference or the full object.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return DiseaseTrait_ObjectID; }
        }

        /// <summary>
        /// Used by every reader that needs a fresh instance (UnPack, DeserializeObject, Deserialize
        /// and callers of ClassCreator.Create), so each of them fires OnObjectCreated. The copy
        /// constructor does not chain to this one, so clones do not fire it.
        /// </summary>
        public DiseaseTrait()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~DiseaseTrait()
        {
        }

        /// <summary>
        /// Optional static hook invoked by the parameterless constructor with each new instance. It
        /// is shared by all DiseaseTrait objects, and it is called before any fields are loaded.
        /// </summary>
        public static Action<DiseaseTrait> OnObjectCreated = null;

        //Generic object for copy and clone

        public void CopyFrom(DiseaseTrait obj)
        {
            // CopyFrom assigns references, so the lists and Progression end up shared with obj. A
            // later Add on either object's Modifiers is seen by both. Ten members are copied,
            // including ID. FemaleName_TagID, Name_TagID and Description_TagID are left as they
            // were. A null obj leaves this object unchanged.
            if (obj == null) return;
            Modifiers = obj.Modifiers;
            Progression = obj.Progression;
            Abilities = obj.Abilities;
            FaceChange = obj.FaceChange;
            DefaultDuration = obj.DefaultDuration;
            ChangeStat = obj.ChangeStat;
            Groups = obj.Groups;
            ScoreCost = obj.ScoreCost;
            MaxStacks = obj.MaxStacks;
            ID = obj.ID;
        }

        /// <summary>
        /// Builds a copy of obj for the Clone methods. A null list stays null, and a null entry is
        /// kept as null so that indices match the source. A child registered in
        /// ClassCreator.StaticObjects is always shared, because static objects are singletons that
        /// the persistence code refers to by ID.
        /// </summary>
        public DiseaseTrait(DiseaseTrait obj)
        {
            if (obj == null) return;
            // FemaleName_TagID is copied first, ahead of the lists. Name_TagID and
            // Description_TagID are copied at the end, after the new ID has been assigned.
            FemaleName_TagID = obj.FemaleName_TagID;
            if (obj.Modifiers != null)
            {
                Modifiers = new List<EncounterModifier>();
                for (int i = 0; i < obj.Modifiers.Count; ++i)
                {
                    if (obj.Modifiers[i] != null)
                    {
                        // An unregistered EncounterModifier is copied through its own copy
                        // constructor, so the clone gets its own modifier object.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[i].Static_ObjectID))
                            Modifiers.Add(obj.Modifiers[i]);
                        else Modifiers.Add(new EncounterModifier(obj.Modifiers[i]));
                    }
                    else Modifiers.Add(null);
                }
            }
            else Modifiers = null;
            // Progression is assigned by reference on both branches, so the clone and the source
            // point to the same ProgressionGroup, and GetNameTagID on both reads stages from it.
            if (obj.Progression != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Progression.Static_ObjectID))
                    Progression = obj.Progression;
                else Progression = obj.Progression;
            }
            else Progression = null;
            if (obj.Abilities != null)
            {
                Abilities = new List<Ability>();
                for (int i = 0; i < obj.Abilities.Count; ++i)
                {
                    if (obj.Abilities[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
                            Abilities.Add(obj.Abilities[i]);
                        else Abilities.Add(new Ability(obj.Abilities[i]));
                    }
                    else Abilities.Add(null);
                }
            }
            else Abilities = null;
            // On both branches each FaceChange entry is added by reference, so only the list
            // itself is new. Removing an entry from the clone's list does not affect the source,
            // but changing an entry's fields does.
            if (obj.FaceChange != null)
            {
                FaceChange = new List<FaceChange>();
                for (int i = 0; i < obj.FaceChange.Count; ++i)
                {
                    if (obj.FaceChange[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.FaceChange[i].Static_ObjectID))
                            FaceChange.Add(obj.FaceChange[i]);
                        else FaceChange.Add(obj.FaceChange[i]);
                    }
                    else FaceChange.Add(null);
                }
            }
            else FaceChange = null;
            DefaultDuration = obj.DefaultDuration;
            if (obj.ChangeStat != null)
            {
                ChangeStat = new List<StatInt>();
                for (int i = 0; i < obj.ChangeStat.Count; ++i)
                {
                    if (obj.ChangeStat[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.ChangeStat[i].Static_ObjectID))
                            ChangeStat.Add(obj.ChangeStat[i]);
                        else ChangeStat.Add(new StatInt(obj.ChangeStat[i]));
                    }
                    else ChangeStat.Add(null);
                }
            }
            else ChangeStat = null;
            // As with FaceChange, the Groups list is new but its TraitGroup entries are the same
            // objects as in the source.
            if (obj.Groups != null)
            {
                Groups = new List<TraitGroup>();
                for (int i = 0; i < obj.Groups.Count; ++i)
                {
                    if (obj.Groups[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID))
                            Groups.Add(obj.Groups[i]);
                        else Groups.Add(obj.Groups[i]);
                    }
                    else Groups.Add(null);
                }
            }
            else Groups = null;
            ScoreCost = obj.ScoreCost;
            MaxStacks = obj.MaxStacks;
            // The clone receives a fresh ID from Uin.NewUIN instead of the source's ID, so the two
            // are told apart as separate instances. CopyFrom, by contrast, copies ID.
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
        }

        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent return the same kind of copy through the copy
        /// constructor. They differ only in the static type returned, for callers that hold a
        /// DiseaseTrait, an object, or a Trait.
        /// </summary>
        public DiseaseTrait Clone()
        {
            return new DiseaseTrait(this);
        }

        public object CloneObject()
        {
            return new DiseaseTrait(this);
        }

        public Trait CloneParent()
        {
            return new DiseaseTrait(this);
        }




        /// <summary>
        /// Starts a new pack pass and returns the list of dictionaries. UnPackObject expects the
        /// root entry at index 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            // The current tick count serves as the pass ID. Objects packed in an earlier pass hold
            // a different Pack_ID, so their stale Pack_Num is not reused.
            long pID = DateTime.Now.Ticks;
            Pack(list, pID);
            return list;
        }



        /// <summary>
        /// Writes this object as one dictionary appended to packList and returns a reference string
        /// of the form "DiseaseTrait#n". A parent stores that string in place of the object. For a
        /// registered static trait, n is the static ID and nothing is appended.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string cpID = GetType().Name;
            // A static trait is written only as a reference when it is also present in
            // ClassCreator.StaticObjects. A nonzero ID with no registry entry falls through and is
            // packed in full.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return cpID+"#"+Static_ObjectID;
            else if (Pack_ID == packID)
                return cpID+"#"+Pack_Num;
            // The dictionary is appended, and Pack_ID and Pack_Num are set, before any child is
            // packed. If a child refers back to this trait, it then receives "DiseaseTrait#index"
            // instead of recursing without end.
            Dictionary<string, object> o = new Dictionary<string, object>();
            int index = Global.AddItem<Dictionary<string, object>>(packList, o);
            Pack_ID = packID;
            Pack_Num = index;
            o["Pack_Num"] = index;
            // The presence check is on FemaleName, but the stored value is FemaleName_TagID,
            // converted to a string. UnPack turns it back into a long with Convert.ToInt64.
            if (FemaleName != null) o["FemaleName"] = FemaleName_TagID.ToString();
            if (Modifiers != null)
            {
                List<object> oModifiers = new List<object>();
                foreach (EncounterModifier e in Modifiers)
                    oModifiers.Add(e.Pack(packList, packID));
                o["Modifiers"] = oModifiers;
            }
            if (Progression != null) o["Progression"] = Progression.Pack(packList, packID);
            if (Abilities != null)
            {
                List<object> oAbilities = new List<object>();
                foreach (Ability e in Abilities)
                    oAbilities.Add(e.Pack(packList, packID));
                o["Abilities"] = oAbilities;
            }
            if (FaceChange != null)
            {
                List<object> oFaceChange = new List<object>();
                foreach (FaceChange e in FaceChange)
                    oFaceChange.Add(e.Pack(packList, packID));
                o["FaceChange"] = oFaceChange;
            }
            // DefaultDuration and ScoreCost are left out when they are zero, and UnPack then
            // leaves them at their default. MaxStacks and ID are always written.
            if (DefaultDuration != 0) o["DefaultDuration"] = DefaultDuration;
            if (ChangeStat != null)
            {
                List<object> oChangeStat = new List<object>();
                foreach (StatInt e in ChangeStat)
                    oChangeStat.Add(e.Pack(packList, packID));
                o["ChangeStat"] = oChangeStat;
            }
            if (Groups != null)
            {
                List<object> oGroups = new List<object>();
                foreach (TraitGroup e in Groups)
                    oGroups.Add(e.Pack(packList, packID));
                o["Groups"] = oGroups;
            }
            if (ScoreCost != 0) o["ScoreCost"] = ScoreCost;
            o["MaxStacks"] = MaxStacks;
            o["ID"] = ID.ToString();
            if (Name != null) o["Name"] = Name_TagID.ToString();
            if (Description != null) o["Description"] = Description_TagID.ToString();
            // The returned index is the slot that Global.AddItem reported for this object's
            // dictionary, so a parent that stores this string points UnPack at that entry.
            return cpID + "#" + index;
        }

        /// <summary>
        /// Returns null for a null or empty list, or when entry 0 is null. Otherwise it unpacks
        /// entry 0 with a fresh objList, so object identity is shared only within one call.
        /// </summary>
        public static DiseaseTrait UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (DiseaseTrait)UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// Resolves an ID either to a registered static object or to an entry in packList. Entries
        /// already built in this call are returned from objList, so shared children and cycles
        /// yield the same instance. An unknown static ID, or an index past the end of the list,
        /// yields null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An ID with any of its upper 32 bits set is treated as a static object ID. For
            // example, 5 >> 32 is 0, so 5 is used as a list index. For 0x100000003 the shift gives
            // 1, so the ID is looked up in StaticObjects. Negative IDs also shift to a nonzero
            // value and take this path.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
            }
            else
            {
                // The cast is safe here, because the upper bits are zero, so num is the low 32
                // bits of id.
                int num = (int)id;
                object o;
                if (objList.TryGetValue(num, out o)) return o;
                else if (num < packList.Count)
                {
                    Dictionary<string, object> oData = packList[num];
                    // The new instance is stored in objList before any field is read. A child that
                    // refers back to index num then gets this object instead of starting a second
                    // copy.
                    DiseaseTrait a = new DiseaseTrait();
                    objList[num] = a;
                    if (oData.TryGetValue("Pack_Num", out o)) a.Pack_Num = Convert.ToInt32(o);
                    // Fields absent from the dictionary are skipped and keep the values left by
                    // the constructor. That matches Pack, which omits FemaleName, DefaultDuration
                    // and ScoreCost when they are unset.
                    if (oData.TryGetValue("FemaleName", out o)) a.FemaleName_TagID = Convert.ToInt64(o); 
                    if (oData.TryGetValue("Modifiers", out o))
                    {
                        // Each list element is the reference string that the child's Pack
                        // returned. ClassCreator.UnPack resolves it with the same packList and
                        // objList.
                        List<object> oList = (List<object>)o;
                        a.Modifiers = new List<EncounterModifier>(oList.Count);
                        for (int i = 0; i < oList.Count; ++i)
                            a.Modifiers.Add((EncounterModifier)ClassCreator.UnPack(oList[i], packList, objList));
                    }
                    if (oData.TryGetValue("Progression", out o)) a.Progression = (ProgressionGroup)ClassCreator.UnPack(o, packList, objList); 
                    if (oData.TryGetValue("Abilities", out o))
                    {
                        List<object> oList = (List<object>)o;
                        a.Abilities = new List<Ability>(oList.Count);
                        for (int i = 0; i < oList.Count; ++i)
                            a.Abilities.Add((Ability)ClassCreator.UnPack(oList[i], packList, objList));
                    }
                    if (oData.TryGetValue("FaceChange", out o))
                    {
                        List<object> oList = (List<object>)o;
                        a.FaceChange = new List<FaceChange>(oList.Count);
                        for (int i = 0; i < oList.Count; ++i)
                            a.FaceChange.Add((FaceChange)ClassCreator.UnPack(oList[i], packList, objList));
                    }
                    if (oData.TryGetValue("DefaultDuration", out o)) a.DefaultDuration = Convert.ToInt32(o); 
                    if (oData.TryGetValue("ChangeStat", out o))
                    {
                        List<object> oList = (List<object>)o;
                        a.ChangeStat = new List<StatInt>(oList.Count);
                        for (int i = 0; i < oList.Count; ++i)
                            a.ChangeStat.Add((StatInt)ClassCreator.UnPack(oList[i], packList, objList));
                    }
                    if (oData.TryGetValue("Groups", out o))
                    {
                        List<object> oList = (List<object>)o;
                        a.Groups = new List<TraitGroup>(oList.Count);
                        for (int i = 0; i < oList.Count; ++i)
                            a.Groups.Add((TraitGroup)ClassCreator.UnPack(oList[i], packList, objList));
                    }
                    if (oData.TryGetValue("ScoreCost", out o)) a.ScoreCost = Convert.ToInt32(o); 
                    if (oData.TryGetValue("MaxStacks", out o)) a.MaxStacks = Convert.ToInt32(o); 
                    if (oData.TryGetValue("ID", out o)) a.ID = Convert.ToInt64(o); 
                    if (oData.TryGetValue("Name", out o)) a.Name_TagID = Convert.ToInt64(o); 
                    if (oData.TryGetValue("Description", out o)) a.Description_TagID = Convert.ToInt64(o); 
                    return a;
                }
            }
            return null;
        }


        /// <summary>
        /// Writes the fixed-order binary form, type name first, straight to a file. The file is
        /// overwritten if it exists.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Same bytes as SerializeToBinFile, compressed with Utils.CompressData.
        /// DeserializeFromBinFileZip reads this form back.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// The writer is disposed after its bytes are copied out with ToArray, so the returned
        /// array outlives the buffer.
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
        /// Serializes into a buffer first and compresses the whole result. DeserializeBinZip
        /// decompresses before parsing.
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
        /// Writes the type name and then each field with no field markers, so DeserializeBin must
        /// read them in exactly this order. Lists are written as a count, or -1 for null, followed
        /// by one entry per element. A child is encoded as -1 for null, as -2 plus a static ID, or
        /// as its HashID. The body follows HashID only the first time that HashID occurs in this
        /// writer.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Nested objects write their own type name here. The reader passes that name to
            // ClassCreator.Create to choose which class to instantiate.
            bw.Write("DiseaseTrait");
            bw.Write(FemaleName_TagID);
            // -1 marks a null list, as opposed to a count of 0 for an empty one. DeserializeBin
            // restores the two cases differently, as null and as an empty list.
            if (Modifiers == null) bw.Write(-1);
            else
            {
                bw.Write(Modifiers.Count);
                for (int i = 0; i < Modifiers.Count; ++i)
                {
                    // An element marker precedes every element. The reader relies on -1 and -2
                    // being the only negative markers before it treats a value as a HashID.
                    if (Modifiers[i] == null) bw.Write(-1);
                    else if (Modifiers[i].Static_ObjectID != 0)
                    {
                        // Static children are written by ID without checking the registry. A
                        // reader that lacks that ID stores null for the element.
                        bw.Write(-2);
                        bw.Write(Modifiers[i].Static_ObjectID);
                    }
                    else
                    {
                        // The HashID is always written. ContainSavedObject then decides whether
                        // the body follows. The reader mirrors this with ContainReadObject, so a
                        // child held in two lists is written once and read back as one object.
                        int hCode = Modifiers[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            // The HashID is marked as saved before the child is written. If the
                            // child's own fields lead back to this object, only its HashID is
                            // written again, which ends the recursion.
                            bw.AddToSaveObject(hCode);
                            Modifiers[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (Progression == null) bw.Write(-1);
            else if (Progression.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Progression.Static_ObjectID);
            }
            else
            {
                int hCode = Progression.HashID;
                bw.Write(hCode);
                if (!bw.ContainSavedObject(hCode))
                {
                    bw.AddToSaveObject(hCode);
                    Progression.SerializeBin(bw);
                }
            }
            if (Abilities == null) bw.Write(-1);
            else
            {
                bw.Write(Abilities.Count);
                for (int i = 0; i < Abilities.Count; ++i)
                {
                    if (Abilities[i] == null) bw.Write(-1);
                    else if (Abilities[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = Abilities[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            Abilities[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (FaceChange == null) bw.Write(-1);
            else
            {
                bw.Write(FaceChange.Count);
                for (int i = 0; i < FaceChange.Count; ++i)
                {
                    if (FaceChange[i] == null) bw.Write(-1);
                    else if (FaceChange[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(FaceChange[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = FaceChange[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            FaceChange[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // Scalar fields are written unconditionally in the binary form, including zero values,
            // because the reader has no field markers to tell it a field was skipped.
            bw.Write(DefaultDuration);
            if (ChangeStat == null) bw.Write(-1);
            else
            {
                bw.Write(ChangeStat.Count);
                for (int i = 0; i < ChangeStat.Count; ++i)
                {
                    if (ChangeStat[i] == null) bw.Write(-1);
                    else if (ChangeStat[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(ChangeStat[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = ChangeStat[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            ChangeStat[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (Groups == null) bw.Write(-1);
            else
            {
                bw.Write(Groups.Count);
                for (int i = 0; i < Groups.Count; ++i)
                {
                    if (Groups[i] == null) bw.Write(-1);
                    else if (Groups[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Groups[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = Groups[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            Groups[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // The last five values are read back by DeserializeBin with ReadInt32 three times and
            // ReadInt64 three times (ID through Description), so their types must stay matched to
            // those reads.
            bw.Write(ScoreCost);
            bw.Write(MaxStacks);
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
        }

        /// <summary>
        /// File wrapper for the self-describing binary form. Unlike SerializeToBinFile, a reader of
        /// this format can skip fields it does not know.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Serializes into a pooled buffer and copies the bytes out before the buffer is disposed.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the type name, a field count, and then one record per field. Each record holds
        /// two lookup keys, an int slot, and the value. After the value is written, the slot is
        /// patched with the position where the value ends. A reader that does not recognise either
        /// key jumps to that position, so fields can be added, removed or reordered without
        /// breaking older readers.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("DiseaseTrait");
            // 13 is the number of field records written below. The reader loops exactly this many
            // times, so adding or removing a record requires changing this count.
            bw.Write(13);
            // The first key, built with Utils.GetHash from two numbers, is what the reader's
            // ReadField table tries first. The name-and-type key written next is its fallback.
            bw.Write(Utils.GetHash(6170942530940126665L, 8L));
            bw.Write(Utils.GetHash("FemaleName", "long"));
            // Reserves the slot by writing its own position as a placeholder. The position is kept
            // so the slot can be overwritten after the value's length is known.
            int nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            bw.Write(FemaleName_TagID);
            // Seeks back, fills the slot with the end position, and returns to the end. For
            // example, if the slot sits at 40 and the value ends at 52, 52 is written at 40 and
            // writing resumes at 52. The reader's skip uses that 52.
            int nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(6098436486784021007L, 6162353374760494304L));
            bw.Write(Utils.GetHash("Modifiers", "List<EncounterModifier>"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            // List encoding inside a record is the same as in SerializeBin (count or -1, then -1,
            // -2 plus ID, or HashID), so only the record framing differs.
            if (Modifiers == null) bw.Write(-1);
            else
            {
                bw.Write(Modifiers.Count);
                for (int i = 0; i < Modifiers.Count; ++i)
                {
                    if (Modifiers[i] == null) bw.Write(-1);
                    else if (Modifiers[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Modifiers[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = Modifiers[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            // Nested children also use the version-safe form, so their own fields
                            // can be skipped independently when the format changes.
                            Modifiers[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(7320464801128649833L, 934506499299020923L));
            bw.Write(Utils.GetHash("Progression", "ProgressionGroup"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            if (Progression == null) bw.Write(-1);
            else if (Progression.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Progression.Static_ObjectID);
            }
            else
            {
                int hCode = Progression.HashID;
                bw.Write(hCode);
                if (!bw.ContainSavedObject(hCode))
                {
                    bw.AddToSaveObject(hCode);
                    Progression.SerializeBinVersionSafe(bw);
                }
            }
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(6274837781407683682L, 1549457072735065385L));
            bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            if (Abilities == null) bw.Write(-1);
            else
            {
                bw.Write(Abilities.Count);
                for (int i = 0; i < Abilities.Count; ++i)
                {
                    if (Abilities[i] == null) bw.Write(-1);
                    else if (Abilities[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = Abilities[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            Abilities[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(4549130985240920714L, 2875857494914205074L));
            bw.Write(Utils.GetHash("FaceChange", "List<FaceChange>"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            if (FaceChange == null) bw.Write(-1);
            else
            {
                bw.Write(FaceChange.Count);
                for (int i = 0; i < FaceChange.Count; ++i)
                {
                    if (FaceChange[i] == null) bw.Write(-1);
                    else if (FaceChange[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(FaceChange[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = FaceChange[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            FaceChange[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(5630014048427974224L, 1L));
            bw.Write(Utils.GetHash("DefaultDuration", "int"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            bw.Write(DefaultDuration);
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(4027302739049516529L, 5123965535469926525L));
            bw.Write(Utils.GetHash("ChangeStat", "List<StatInt>"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            if (ChangeStat == null) bw.Write(-1);
            else
            {
                bw.Write(ChangeStat.Count);
                for (int i = 0; i < ChangeStat.Count; ++i)
                {
                    if (ChangeStat[i] == null) bw.Write(-1);
                    else if (ChangeStat[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(ChangeStat[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = ChangeStat[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            ChangeStat[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(8472232804892128655L, 2275279621849198821L));
            bw.Write(Utils.GetHash("Groups", "List<TraitGroup>"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            if (Groups == null) bw.Write(-1);
            else
            {
                bw.Write(Groups.Count);
                for (int i = 0; i < Groups.Count; ++i)
                {
                    if (Groups[i] == null) bw.Write(-1);
                    else if (Groups[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Groups[i].Static_ObjectID);
                    }
                    else
                    {
                        int hCode = Groups[i].HashID;
                        bw.Write(hCode);
                        if (!bw.ContainSavedObject(hCode))
                        {
                            bw.AddToSaveObject(hCode);
                            Groups[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(2866440950346224721L, 1L));
            bw.Write(Utils.GetHash("ScoreCost", "int"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            bw.Write(ScoreCost);
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(6914706853537096443L, 1L));
            bw.Write(Utils.GetHash("MaxStacks", "int"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            bw.Write(MaxStacks);
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            bw.Write(ID);
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            bw.Write(Name_TagID);
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            bw.Position = nextPosition;
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write(Utils.GetHash("Description", "long"));
            nextFieldPos = bw.Position;
            bw.Write(nextFieldPos);
            bw.Write(Description_TagID);
            nextPosition = bw.Position;
            bw.Position = nextFieldPos;
            bw.Write(nextPosition);
            // After the last patch the writer is positioned at the end of the Description value,
            // which is the end of this object's data. A parent that wrote this trait as a field
            // record records that position in its own slot.
            bw.Position = nextPosition;
        }

        /// <summary>
        /// A missing file is ignored and the object keeps its current values. No exception or error
        /// entry is produced.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Decompresses the whole file and then parses it as the fixed-order form, with the same
        /// type-name skip as DeserializeBin.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Reads and discards the leading type name that SerializeBin writes, then fills this
        /// instance in place.
        /// </summary>
        public override void DeserializeBin(byte[]  data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // The name is not compared with "DiseaseTrait". The bytes are assumed to hold this
                // type.
                br.ReadString();
                DeserializeBin(br);        
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads fields in the exact order SerializeBin writes them, after the type name. Nested
        /// objects are created by name through ClassCreator.Create and read with DeserializeBin.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int type = 0;
            int count = 0;
            // The order of reads here is the contract with SerializeBin. A mismatch shifts every
            // later read and corrupts the rest of the object.
            FemaleName_TagID = br.ReadInt64();
            count = br.ReadInt32();
            if (count == -1) Modifiers = null;
            else
            {
                Modifiers = new List<EncounterModifier>();
                for (int i = 0; i < count; ++i)
                {
                    // -1 gives a null element. -2 is followed by a static ID. Any other value is a
                    // HashID, which is resolved from objects already read or followed by a new
                    // body.
                    type = br.ReadInt32();
                    if (type == -1) Modifiers.Add(null);
                    else if (type == -2)
                    {
                        // A static ID that is zero, or missing from StaticObjects, leaves a null
                        // element. Reading continues at the next element, because only the ID was
                        // written.
                        long objID = br.ReadInt64();
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[objID]);
                        else Modifiers.Add(null);
                    }
                    else if (br.ContainReadObject(type)) Modifiers.Add((EncounterModifier)br.GetReadObject(type));
                    else
                    {
                        // The body starts with the child's type name, which selects the class. The
                        // result is cast to EncounterModifier, so an unrelated class name yields
                        // null.
                        EncounterModifier obj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
                        if (obj != null)
                        {
                            // The child is registered under its HashID before its fields are read.
                            // A later element, or a field inside the child that carries the same
                            // HashID, then resolves to this instance.
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        Modifiers.Add(obj);
                    }
                }
            }
            type = br.ReadInt32();
            if (type == -1) Progression = null;
            else if (type == -2)
            {
                long objID = br.ReadInt64();
                if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                    Progression = (ProgressionGroup)ClassCreator.StaticObjects[objID];
                else Progression = null;
            }
            else if (br.ContainReadObject(type)) Progression = (ProgressionGroup)br.GetReadObject(type);
            else
            {
                Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
                if (Progression != null)
                {
                    br.AddToReadObject(type, Progression);
                    Progression.DeserializeBin(br);
                }
            }
            count = br.ReadInt32();
            if (count == -1) Abilities = null;
            else
            {
                Abilities = new List<Ability>();
                for (int i = 0; i < count; ++i)
                {
                    type = br.ReadInt32();
                    if (type == -1) Abilities.Add(null);
                    else if (type == -2)
                    {
                        long objID = br.ReadInt64();
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                        else Abilities.Add(null);
                    }
                    else if (br.ContainReadObject(type)) Abilities.Add((Ability)br.GetReadObject(type));
                    else
                    {
                        Ability obj = ClassCreator.Create(br.ReadString()) as Ability;
                        if (obj != null)
                        {
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        Abilities.Add(obj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) FaceChange = null;
            else
            {
                FaceChange = new List<FaceChange>();
                for (int i = 0; i < count; ++i)
                {
                    type = br.ReadInt32();
                    if (type == -1) FaceChange.Add(null);
                    else if (type == -2)
                    {
                        long objID = br.ReadInt64();
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            FaceChange.Add((FaceChange)ClassCreator.StaticObjects[objID]);
                        else FaceChange.Add(null);
                    }
                    else if (br.ContainReadObject(type)) FaceChange.Add((FaceChange)br.GetReadObject(type));
                    else
                    {
                        FaceChange obj = ClassCreator.Create(br.ReadString()) as FaceChange;
                        if (obj != null)
                        {
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        FaceChange.Add(obj);
                    }
                }
            }
            DefaultDuration = br.ReadInt32();
            count = br.ReadInt32();
            if (count == -1) ChangeStat = null;
            else
            {
                ChangeStat = new List<StatInt>();
                for (int i = 0; i < count; ++i)
                {
                    type = br.ReadInt32();
                    if (type == -1) ChangeStat.Add(null);
                    else if (type == -2)
                    {
                        long objID = br.ReadInt64();
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            ChangeStat.Add((StatInt)ClassCreator.StaticObjects[objID]);
                        else ChangeStat.Add(null);
                    }
                    else if (br.ContainReadObject(type)) ChangeStat.Add((StatInt)br.GetReadObject(type));
                    else
                    {
                        StatInt obj = ClassCreator.Create(br.ReadString()) as StatInt;
                        if (obj != null)
                        {
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        ChangeStat.Add(obj);
                    }
                }
            }
            count = br.ReadInt32();
            if (count == -1) Groups = null;
            else
            {
                Groups = new List<TraitGroup>();
                for (int i = 0; i < count; ++i)
                {
                    type = br.ReadInt32();
                    if (type == -1) Groups.Add(null);
                    else if (type == -2)
                    {
                        long objID = br.ReadInt64();
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            Groups.Add((TraitGroup)ClassCreator.StaticObjects[objID]);
                        else Groups.Add(null);
                    }
                    else if (br.ContainReadObject(type)) Groups.Add((TraitGroup)br.GetReadObject(type));
                    else
                    {
                        TraitGroup obj = ClassCreator.Create(br.ReadString()) as TraitGroup;
                        if (obj != null)
                        {
                            br.AddToReadObject(type, obj);
                            obj.DeserializeBin(br);
                        }
                        Groups.Add(obj);
                    }
                }
            }
            ScoreCost = br.ReadInt32();
            MaxStacks = br.ReadInt32();
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
        }

        /// <summary>
        /// Static counterpart of DeserializeBin(byte[]) that returns a new trait instead of filling
        /// an existing one.
        /// </summary>
        public static DiseaseTrait DeserializeObject(byte[]  data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);        
            }
        }

        public static DiseaseTrait DeserializeObject(GBufferReader br)
        {
            // Goes through the parameterless constructor, so OnObjectCreated fires before the
            // fields are loaded.
            DiseaseTrait obj = new DiseaseTrait();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Signature of one field reader in the version-safe format. It reads a field's value from
        /// the current position into obj.
        /// </summary>
        private delegate void DReadDiseaseTraitField(GBufferReader br, DiseaseTrait obj);
        /// <summary>
        /// Holds two keys for each of the thirteen fields, the number-pair hash and the
        /// name-and-type hash, each mapped to an identical reader. DeserializeFieldVersionSafe
        /// tries the first key and then the second. To rename a field or change its type while old
        /// files stay readable, the entry for the old key must be kept.
        /// </summary>
        static Dictionary<string, DReadDiseaseTraitField> ReadField = new Dictionary<string, DReadDiseaseTraitField>()
        {
            [Utils.GetHash("FemaleName","long")] = new DReadDiseaseTraitField((br,obj)=>{
                obj.FemaleName_TagID = br.ReadInt64();
            }),
            [Utils.GetHash(6170942530940126665L,8L)] = new DReadDiseaseTraitField((br,obj)=>{
                obj.FemaleName_TagID = br.ReadInt64();
            }),
            [Utils.GetHash("Modifiers","List<EncounterModifier>")] = new DReadDiseaseTraitField((br,obj)=>{
                // The list readers match the list encoding that SerializeBinVersionSafe writes. A
                // new child is read with DeserializeBinVersionSafe, because the version-safe
                // writer nested it in that form.
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.Modifiers = null;
                else
                {
                    obj.Modifiers = new List<EncounterModifier>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.Modifiers.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.Modifiers.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.Modifiers.Add((EncounterModifier)br.GetReadObject(type));
                            continue;
                        }
                        EncounterModifier nObj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            // The child is registered under its HashID before its own fields are
                            // read, so a cycle back through this element resolves to the same
                            // object.
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Modifiers.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash(6098436486784021007L,6162353374760494304L)] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.Modifiers = null;
                else
                {
                    obj.Modifiers = new List<EncounterModifier>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.Modifiers.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.Modifiers.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.Modifiers.Add((EncounterModifier)br.GetReadObject(type));
                            continue;
                        }
                        EncounterModifier nObj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Modifiers.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash("Progression","ProgressionGroup")] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                type = br.ReadInt32();
                if (type == -1) obj.Progression = null;
                else if (type == -2)
                {
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Progression = (ProgressionGroup)ClassCreator.StaticObjects[objID];
                    else obj.Progression = null;
                }
                else if (br.ContainReadObject(type)) obj.Progression = (ProgressionGroup)br.GetReadObject(type);
                else
                {
                    obj.Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
                    if (obj.Progression != null)
                    {
                        br.AddToReadObject(type, obj.Progression);
                        obj.Progression.DeserializeBinVersionSafe(br);
                    }
                }
            }),
            [Utils.GetHash(7320464801128649833L,934506499299020923L)] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                type = br.ReadInt32();
                if (type == -1) obj.Progression = null;
                else if (type == -2)
                {
                    long objID = br.ReadInt64();
                    if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        obj.Progression = (ProgressionGroup)ClassCreator.StaticObjects[objID];
                    else obj.Progression = null;
                }
                else if (br.ContainReadObject(type)) obj.Progression = (ProgressionGroup)br.GetReadObject(type);
                else
                {
                    obj.Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
                    if (obj.Progression != null)
                    {
                        br.AddToReadObject(type, obj.Progression);
                        obj.Progression.DeserializeBinVersionSafe(br);
                    }
                }
            }),
            [Utils.GetHash("Abilities","List<Ability>")] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.Abilities = null;
                else
                {
                    obj.Abilities = new List<Ability>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.Abilities.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.Abilities.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.Abilities.Add((Ability)br.GetReadObject(type));
                            continue;
                        }
                        Ability nObj = ClassCreator.Create(br.ReadString()) as Ability;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Abilities.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash(6274837781407683682L,1549457072735065385L)] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.Abilities = null;
                else
                {
                    obj.Abilities = new List<Ability>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.Abilities.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.Abilities.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.Abilities.Add((Ability)br.GetReadObject(type));
                            continue;
                        }
                        Ability nObj = ClassCreator.Create(br.ReadString()) as Ability;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Abilities.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash("FaceChange","List<FaceChange>")] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.FaceChange = null;
                else
                {
                    obj.FaceChange = new List<FaceChange>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.FaceChange.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.FaceChange.Add((FaceChange)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.FaceChange.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.FaceChange.Add((FaceChange)br.GetReadObject(type));
                            continue;
                        }
                        FaceChange nObj = ClassCreator.Create(br.ReadString()) as FaceChange;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.FaceChange.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash(4549130985240920714L,2875857494914205074L)] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.FaceChange = null;
                else
                {
                    obj.FaceChange = new List<FaceChange>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.FaceChange.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.FaceChange.Add((FaceChange)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.FaceChange.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.FaceChange.Add((FaceChange)br.GetReadObject(type));
                            continue;
                        }
                        FaceChange nObj = ClassCreator.Create(br.ReadString()) as FaceChange;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.FaceChange.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash("DefaultDuration","int")] = new DReadDiseaseTraitField((br,obj)=>{
                obj.DefaultDuration = br.ReadInt32();
            }),
            [Utils.GetHash(5630014048427974224L,1L)] = new DReadDiseaseTraitField((br,obj)=>{
                obj.DefaultDuration = br.ReadInt32();
            }),
            [Utils.GetHash("ChangeStat","List<StatInt>")] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.ChangeStat = null;
                else
                {
                    obj.ChangeStat = new List<StatInt>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.ChangeStat.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.ChangeStat.Add((StatInt)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.ChangeStat.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.ChangeStat.Add((StatInt)br.GetReadObject(type));
                            continue;
                        }
                        StatInt nObj = ClassCreator.Create(br.ReadString()) as StatInt;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.ChangeStat.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash(4027302739049516529L,5123965535469926525L)] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.ChangeStat = null;
                else
                {
                    obj.ChangeStat = new List<StatInt>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.ChangeStat.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.ChangeStat.Add((StatInt)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.ChangeStat.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.ChangeStat.Add((StatInt)br.GetReadObject(type));
                            continue;
                        }
                        StatInt nObj = ClassCreator.Create(br.ReadString()) as StatInt;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.ChangeStat.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash("Groups","List<TraitGroup>")] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.Groups = null;
                else
                {
                    obj.Groups = new List<TraitGroup>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.Groups.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.Groups.Add((TraitGroup)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.Groups.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.Groups.Add((TraitGroup)br.GetReadObject(type));
                            continue;
                        }
                        TraitGroup nObj = ClassCreator.Create(br.ReadString()) as TraitGroup;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Groups.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash(8472232804892128655L,2275279621849198821L)] = new DReadDiseaseTraitField((br,obj)=>{
                int type = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1) obj.Groups = null;
                else
                {
                    obj.Groups = new List<TraitGroup>();
                    for (int i = 0; i < count; ++i)
                    {
                        type = br.ReadInt32();
                        if (type == -1)
                        {
                            obj.Groups.Add(null);
                            continue;
                        }
                        if (type == -2)
                        {
                            long objID = br.ReadInt64();
                            if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                            {
                                obj.Groups.Add((TraitGroup)ClassCreator.StaticObjects[objID]);
                                continue;
                            }
                            obj.Groups.Add(null);
                            continue;
                        }
                        if (br.ContainReadObject(type))
                        {
                            obj.Groups.Add((TraitGroup)br.GetReadObject(type));
                            continue;
                        }
                        TraitGroup nObj = ClassCreator.Create(br.ReadString()) as TraitGroup;
                        if (nObj != null)
                        {
                            br.AddToReadObject(type, nObj);
                            nObj.DeserializeBinVersionSafe(br);
                        }
                        obj.Groups.Add(nObj);
                    }
                }
            }),
            [Utils.GetHash("ScoreCost","int")] = new DReadDiseaseTraitField((br,obj)=>{
                obj.ScoreCost = br.ReadInt32();
            }),
            [Utils.GetHash(2866440950346224721L,1L)] = new DReadDiseaseTraitField((br,obj)=>{
                obj.ScoreCost = br.ReadInt32();
            }),
            [Utils.GetHash("MaxStacks","int")] = new DReadDiseaseTraitField((br,obj)=>{
                obj.MaxStacks = br.ReadInt32();
            }),
            [Utils.GetHash(6914706853537096443L,1L)] = new DReadDiseaseTraitField((br,obj)=>{
                obj.MaxStacks = br.ReadInt32();
            }),
            [Utils.GetHash("ID","long")] = new DReadDiseaseTraitField((br,obj)=>{
                obj.ID = br.ReadInt64();
            }),
            [Utils.GetHash(3854986338613201393L,8L)] = new DReadDiseaseTraitField((br,obj)=>{
                obj.ID = br.ReadInt64();
            }),
            [Utils.GetHash("Name","long")] = new DReadDiseaseTraitField((br,obj)=>{
                obj.Name_TagID = br.ReadInt64();
            }),
            [Utils.GetHash(8034326776488789977L,8L)] = new DReadDiseaseTraitField((br,obj)=>{
                obj.Name_TagID = br.ReadInt64();
            }),
            [Utils.GetHash("Description","long")] = new DReadDiseaseTraitField((br,obj)=>{
                obj.Description_TagID = br.ReadInt64();
            }),
            [Utils.GetHash(1699941084605888104L,8L)] = new DReadDiseaseTraitField((br,obj)=>{
                obj.Description_TagID = br.ReadInt64();
            }),
        };

        /// <summary>
        /// A missing file is ignored. The data is decompressed whole before the version-safe parse.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Skips the leading type name, then reads field records into this instance. Errors are
        /// caught inside the reader and reported through Error.AddError.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[]  data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);        
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Static counterpart of DeserializeBinVersionSafe(byte[]) that returns a new trait. Fields
        /// not present in the data keep their constructor defaults.
        /// </summary>
        public static DiseaseTrait DeserializeObjectVersionSafe(byte[]  data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);        
            }
        }

        public static DiseaseTrait DeserializeObjectVersionSafe(GBufferReader br)
        {
            DiseaseTrait obj = new DiseaseTrait();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count written by SerializeBinVersionSafe and then that many records. A
        /// field absent from the data keeps its current value. On an exception, reading stops, the
        /// message is passed to Error.AddError and false is returned. Fields already read keep
        /// their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Reads one record header: the first key, the fallback key, and the end position of the
        /// value. It then dispatches to the matching ReadField reader.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashField = br.ReadString();
            string nameField = br.ReadString();
            // Although named beginField, this is the end position that the writer patched into the
            // slot. Setting Position to it skips exactly this field's value.
            int beginField = br.ReadInt32();
            if (ReadField.ContainsKey(hashField)) ReadField[hashField](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID DiseaseTrait." + nameField + " not found. Try load by hashName...");
                // The fallback key lets a file still be read when the first key no longer matches
                // but the field's name and type have stayed the same.
                if (ReadField.ContainsKey(nameField)) ReadField[nameField](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName DiseaseTrait." + nameField + " not found. Goto next field.");
                    // Neither key matched, so the value is skipped unread. Both misses are logged,
                    // and reading resumes with the next record.
                    br.Position = beginField;
                }
            }
        }

        /// <summary>
        /// Adds to pc the number of items that Save writes for this trait, so a progress display
        /// can be sized before saving. The checks follow Save branch for branch and use the same
        /// ObjSet test, so each shared child is counted once, at its first occurrence.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // One step for the object's opening item. The matching step for its end item is added
            // at the bottom.
            pc.MaxValue++;
            if (FemaleName_TagID != 0) pc.IncMax(1);
            if (Modifiers != null)
            {
                // A non-null list costs two steps, for its opening item and its Count item, plus
                // one per element and one for its end item. For example, three null entries count
                // 2 + 3 + 1 = 6, which matches Save's opening, Count, three "null" items and end.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Modifiers.Count; ++i)
                {
                    if (Modifiers[i] != null)
                    {
                        // A static child or a repeated child is one item in Save. A first-seen
                        // child instead adds its own full count through its CalcMaxSize.
                        if (Modifiers[i].EncounterModifier_ObjectID != 0) pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Modifiers[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Modifiers[i].GetHashCode());
                            Modifiers[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Progression != null)
            {
                // Progression has no list framing. It adds one step as a static or repeated
                // reference, or its own full count when it is written inline.
                if (Progression.ProgressionGroup_ObjectID != 0) pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Progression.GetHashCode()))
                {
                    pc.ObjSet.Add(Progression.GetHashCode());
                    Progression.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }
            if (Abilities != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Abilities.Count; ++i)
                {
                    if (Abilities[i] != null)
                    {
                        if (Abilities[i].Ability_ObjectID != 0) pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Abilities[i].GetHashCode());
                            Abilities[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (FaceChange != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < FaceChange.Count; ++i)
                {
                    if (FaceChange[i] != null)
                    {
                        if (FaceChange[i].FaceChange_ObjectID != 0) pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(FaceChange[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(FaceChange[i].GetHashCode());
                            FaceChange[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (DefaultDuration != 0) pc.IncMax(1);
            if (ChangeStat != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < ChangeStat.Count; ++i)
                {
                    if (ChangeStat[i] != null)
                    {
                        if (ChangeStat[i].StatInt_ObjectID != 0) pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(ChangeStat[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(ChangeStat[i].GetHashCode());
                            ChangeStat[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Groups != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Groups.Count; ++i)
                {
                    if (Groups[i] != null)
                    {
                        if (Groups[i].TraitGroup_ObjectID != 0) pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Groups[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Groups[i].GetHashCode());
                            Groups[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (ScoreCost != 0) pc.IncMax(1);
            if (MaxStacks != 0) pc.IncMax(1);
            if (ID != 0) pc.IncMax(1);
            if (Name_TagID != 0) pc.IncMax(1);
            if (Description_TagID != 0) pc.IncMax(1);
            // The end item that closes this object in Save.
            pc.MaxValue++;
        }

        /// <summary>
        /// When prg is given it is sized first. Save then reports progress against the total that
        /// CalcMaxSize computed.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] arr = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root is written with the class ID in its FieldID. Load ignores that FieldID,
                // so only the fields inside are applied. The hash is the unsigned form of
                // GetHashCode, matching how children are keyed.
                Save(fs,"DiseaseTrait",@"4621D75310021FF6",((uint)GetHashCode()).ToString());
                arr = fs.ToArray();
            }
            File.WriteAllBytes(fileName, arr);
        }

        /// <summary>
        /// Same output as Save(fileName), but the saver is built around the file name and is given
        /// no byte array to write out.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
                Save(fs,"DiseaseTrait",@"4621D75310021FF6",((uint)GetHashCode()).ToString());
        }

        /// <summary>
        /// Writes an opening 'O' item, one 'P' item per scalar that is set, nested blocks for lists
        /// and children, and a closing 'E' item whose FieldID is objID. Load consumes items in this
        /// order and stops at the first 'E' it reaches itself, because nested blocks consume their
        /// own end items.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID marks a named field and carries the class ID. List elements are
            // passed an empty objID, so their opening item has no FieldID and Load's switch never
            // misreads it as a field of the parent.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4621D75310021FF6", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Scalars equal to zero are not written at all. Load leaves the field unchanged when
            // its item is absent.
            if (FemaleName_TagID != 0) fs.Write(new FSItem('P') { Name = "FemaleName", FieldType = "Long", FieldID = "55A397896E0945C9", Value = FemaleName_TagID.ToString() });
            if (Modifiers != null)
            {
                // The list's opening item carries its FieldID and the element class ID. Load
                // checks both before it reads elements, and otherwise skips to the end item that
                // carries the same FieldID.
                fs.Write(new FSItem('O') { Name = "Modifiers", FieldID = "54A1FFAC800AF20F", ListType = "List", FieldType = "Class", ClassID = "558513BEAB0764E0", Hash = ((uint)Modifiers.GetHashCode()).ToString() });
                // The Count item comes right after the opening item. Load uses it to size the list
                // up front and fill it by index.
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Modifiers.Count.ToString() });
                for (int i = 0; i < Modifiers.Count; ++i)
                {
                    if (Modifiers[i] != null)
                    {
                        // An element is written as a static ID, as its full body on first sight
                        // (recorded in ObjSet before recursion, so cycles stop), as a hash-only
                        // reference when repeated, or with Value "null".
                        if (Modifiers[i].EncounterModifier_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", StaticID = Modifiers[i].EncounterModifier_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Modifiers[i].GetHashCode());
                            Modifiers[i].Save(fs, "Modifiers[" + i + "]", "", ((uint)Modifiers[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", Hash = ((uint)Modifiers[i].GetHashCode()).ToString() });
                    }
                    else fs.Write(new FSItem('P') { Name = "Modifiers[" + i + "]", Value = "null" });
                }
                // The list's end item repeats its FieldID so that the skip loops in Load can find
                // where this list stops.
                fs.Write(new FSItem('E') { Name = "Modifiers", FieldID = "54A1FFAC800AF20F" });
            }
            if (Progression != null)
            {
                // Progression is written as a single 'P' item when it is static or already
                // written. Otherwise its full block uses FieldID 659783F37E061469 as its objID, so
                // its opening and closing items both carry the field ID that Load switches on.
                if (Progression.ProgressionGroup_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Progression", ClassID = "0CF808B5BB03107B", FieldType = "Class", FieldID = "659783F37E061469", StaticID = Progression.ProgressionGroup_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Progression.GetHashCode()))
                {
                    fs.ObjSet.Add(Progression.GetHashCode());
                    Progression.Save(fs, "Progression", @"659783F37E061469", ((uint)Progression.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Progression", Hash = ((uint)Progression.GetHashCode()).ToString(), ClassID = "0CF808B5BB03107B", FieldType = "Class", FieldID = "659783F37E061469" });
            }
            if (Abilities != null)
            {
                fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "5714B3B778015462", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
                for (int i = 0; i < Abilities.Count; ++i)
                {
                    if (Abilities[i] != null)
                    {
                        if (Abilities[i].Ability_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Abilities[i].GetHashCode());
                            Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString() });
                    }
                    else fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "5714B3B778015462" });
            }
            if (FaceChange != null)
            {
                fs.Write(new FSItem('O') { Name = "FaceChange", FieldID = "3F21C2875C02028A", ListType = "List", FieldType = "Class", ClassID = "27E9192799018592", Hash = ((uint)FaceChange.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceChange.Count.ToString() });
                for (int i = 0; i < FaceChange.Count; ++i)
                {
                    if (FaceChange[i] != null)
                    {
                        if (FaceChange[i].FaceChange_ObjectID != 0) fs.Write(new FSItem('P') { Name = "FaceChange[" + i + "]", StaticID = FaceChange[i].FaceChange_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(FaceChange[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(FaceChange[i].GetHashCode());
                            FaceChange[i].Save(fs, "FaceChange[" + i + "]", "", ((uint)FaceChange[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "FaceChange[" + i + "]", Hash = ((uint)FaceChange[i].GetHashCode()).ToString() });
                    }
                    else fs.Write(new FSItem('P') { Name = "FaceChange[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "FaceChange", FieldID = "3F21C2875C02028A" });
            }
            // DefaultDuration is written as an Int item. Load assigns it only when FieldType is
            // "Int".
            if (DefaultDuration != 0) fs.Write(new FSItem('P') { Name = "DefaultDuration", FieldType = "Int", FieldID = "4E21D3F2AD021E50", Value = DefaultDuration.ToString() });
            if (ChangeStat != null)
            {
                fs.Write(new FSItem('O') { Name = "ChangeStat", FieldID = "37E3DA80EC010DF1", ListType = "List", FieldType = "Class", ClassID = "471BFB81AF07787D", Hash = ((uint)ChangeStat.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ChangeStat.Count.ToString() });
                for (int i = 0; i < ChangeStat.Count; ++i)
                {
                    if (ChangeStat[i] != null)
                    {
                        if (ChangeStat[i].StatInt_ObjectID != 0) fs.Write(new FSItem('P') { Name = "ChangeStat[" + i + "]", StaticID = ChangeStat[i].StatInt_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(ChangeStat[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(ChangeStat[i].GetHashCode());
                            ChangeStat[i].Save(fs, "ChangeStat[" + i + "]", "", ((uint)ChangeStat[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "ChangeStat[" + i + "]", Hash = ((uint)ChangeStat[i].GetHashCode()).ToString() });
                    }
                    else fs.Write(new FSItem('P') { Name = "ChangeStat[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "ChangeStat", FieldID = "37E3DA80EC010DF1" });
            }
            if (Groups != null)
            {
                fs.Write(new FSItem('O') { Name = "Groups", FieldID = "75936AD92601B58F", ListType = "List", FieldType = "Class", ClassID = "1F936AC2D901B0E5", Hash = ((uint)Groups.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Groups.Count.ToString() });
                for (int i = 0; i < Groups.Count; ++i)
                {
                    if (Groups[i] != null)
                    {
                        if (Groups[i].TraitGroup_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", StaticID = Groups[i].TraitGroup_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Groups[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Groups[i].GetHashCode());
                            Groups[i].Save(fs, "Groups[" + i + "]", "", ((uint)Groups[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Hash = ((uint)Groups[i].GetHashCode()).ToString() });
                    }
                    else fs.Write(new FSItem('P') { Name = "Groups[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Groups", FieldID = "75936AD92601B58F" });
            }
            if (ScoreCost != 0) fs.Write(new FSItem('P') { Name = "ScoreCost", FieldType = "Int", FieldID = "27C7A4DB77051451", Value = ScoreCost.ToString() });
            if (MaxStacks != 0) fs.Write(new FSItem('P') { Name = "MaxStacks", FieldType = "Int", FieldID = "5FF5F93F6309A2FB", Value = MaxStacks.ToString() });
            if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            if (Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            // Closes this object. Load stops reading at this item.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Reads the whole file into memory and loads it. A missing file is ignored and the object
        /// is left unchanged.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (FileStringLoader fr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                    Load(fr);
        }

        /// <summary>
        /// The loader reads from the file by name. The parse is the same as Load(fileName).
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (FileStringLoader fr = new FileStringLoader(fileName, prg))
                    Load(fr);
        }

        /// <summary>
        /// Reads items until the first end item, applying each one whose FieldID names a field of
        /// this class. Items with an unknown FieldID or none, such as the root's opening item, fall
        /// through the switch unchanged. Fields missing from the file keep their current values.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsi = sr.Read();
                // Nested objects and lists consume their own end items, so the first 'E' seen at
                // this level closes this object.
                if (fsi.Mode == 'E') break;
                // Cases are chosen by the FieldID constants that Save writes. Each case first
                // checks FieldType, ListType and ClassID, and skips the block if they differ.
                switch (fsi.FieldID)
                {
                    case @"55A397896E0945C9":
                        if (fsi.FieldType == "Long")
                        {
                            // An end item with this FieldID is never read as a value. When the
                            // stored type does not match "Long", the loop below reads forward to
                            // the end item with this field's ID.
                            if (fsi.Mode != 'E' || fsi.FieldID != @"55A397896E0945C9") FemaleName_TagID = fsi.AsLong();
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"55A397896E0945C9"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"55A397896E0945C9") break;
                            } while (!sr.EndFile);
                        break;
                    case @"54A1FFAC800AF20F":
                        // Only a list of the expected element class is read. Otherwise fsi is
                        // still the opening item, and the skip loop after this block consumes the
                        // whole list.
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "558513BEAB0764E0")
                        {
                            fsi = sr.Read();
                            int init_size = 0;
                            // A Count value that does not parse gives 0, so the result is an empty
                            // list. For "3" the list starts as three nulls that are filled by
                            // index.
                            int.TryParse(fsi.Value, out init_size);
                            Modifiers = new List<EncounterModifier>(new EncounterModifier[init_size]);
                            for (int i = 0; i < init_size; ++i)
                            {
                                fsi = sr.Read();
                                // An early end item means fewer elements were written than Count
                                // promised. The remaining slots stay null, and the skip loop below
                                // does not run because fsi is already that end item.
                                if (fsi.Mode == 'E' && fsi.FieldID == @"54A1FFAC800AF20F") break;
                                long staticID = 0;
                                uint hashID = 0;
                                EncounterModifier obj = null;
                                // The StaticID is used first. A nonzero ID that is not registered
                                // falls through to the hash path, and a 'P' item then leaves the
                                // element null.
                                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") long.TryParse(fsi.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (EncounterModifier)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") uint.TryParse(fsi.Hash, out hashID);
                                    // A hash already loaded from this file returns the shared
                                    // instance, so an element written as a hash-only reference is
                                    // restored as the same object.
                                    if (hashID != 0 && sr.Exists(hashID)) obj = (EncounterModifier)sr.Objects[hashID];
                                    else if (fsi.Mode != 'P')
                                    {
                                        // Only an 'O' item starts a new body. It is registered
                                        // under its hash before Load, so references back to it
                                        // from inside resolve. A 'P' item whose hash is unknown,
                                        // or whose Value is "null", leaves the slot null.
                                        obj = new EncounterModifier();
                                        if (hashID != 0) sr.Objects[hashID] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                Modifiers[i] = obj;
                            }
                        }
                        // After the last element, fsi is the last element's item, not the list's
                        // end item. This loop reads up to and including the end item that carries
                        // this list's FieldID.
                        if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"54A1FFAC800AF20F"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"54A1FFAC800AF20F") break;
                            } while (!sr.EndFile);
                        break;
                    case @"659783F37E061469":
                        if (fsi.FieldType == "Class" && fsi.ClassID == "0CF808B5BB03107B")
                        {
                            // Progression may arrive as a single 'P' reference or as an 'O' block.
                            // Its block's end item is consumed by obj.Load, so no skip follows a
                            // successful read.
                            if (fsi.Mode != 'E' || fsi.FieldID != @"659783F37E061469")
                            {
                                long staticID = 0;
                                uint hashID = 0;
                                ProgressionGroup obj = null;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") long.TryParse(fsi.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (ProgressionGroup)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") uint.TryParse(fsi.Hash, out hashID);
                                    // A hash-only item that refers to an object loaded earlier in
                                    // this file restores the shared instance. An unknown hash on a
                                    // 'P' item leaves Progression null.
                                    if (hashID != 0 && sr.Exists(hashID)) obj = (ProgressionGroup)sr.Objects[hashID];
                                    else if (fsi.Mode != 'P')
                                    {
                                        obj = new ProgressionGroup();
                                        if (hashID != 0) sr.Objects[hashID] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                Progression = obj;
                            }
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"659783F37E061469"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"659783F37E061469") break;
                            } while (!sr.EndFile);
                        break;
                    case @"5714B3B778015462":
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "1580C6FF8F171529")
                        {
                            fsi = sr.Read();
                            int init_size = 0;
                            int.TryParse(fsi.Value, out init_size);
                            Abilities = new List<Ability>(new Ability[init_size]);
                            for (int i = 0; i < init_size; ++i)
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"5714B3B778015462") break;
                                long staticID = 0;
                                uint hashID = 0;
                                Ability obj = null;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") long.TryParse(fsi.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (Ability)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") uint.TryParse(fsi.Hash, out hashID);
                                    if (hashID != 0 && sr.Exists(hashID)) obj = (Ability)sr.Objects[hashID];
                                    else if (fsi.Mode != 'P')
                                    {
                                        obj = new Ability();
                                        if (hashID != 0) sr.Objects[hashID] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                Abilities[i] = obj;
                            }
                        }
                        if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"5714B3B778015462"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"5714B3B778015462") break;
                            } while (!sr.EndFile);
                        break;
                    case @"3F21C2875C02028A":
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "27E9192799018592")
                        {
                            fsi = sr.Read();
                            int init_size = 0;
                            int.TryParse(fsi.Value, out init_size);
                            FaceChange = new List<FaceChange>(new FaceChange[init_size]);
                            for (int i = 0; i < init_size; ++i)
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"3F21C2875C02028A") break;
                                long staticID = 0;
                                uint hashID = 0;
                                FaceChange obj = null;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") long.TryParse(fsi.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (FaceChange)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") uint.TryParse(fsi.Hash, out hashID);
                                    if (hashID != 0 && sr.Exists(hashID)) obj = (FaceChange)sr.Objects[hashID];
                                    else if (fsi.Mode != 'P')
                                    {
                                        obj = new FaceChange();
                                        if (hashID != 0) sr.Objects[hashID] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                FaceChange[i] = obj;
                            }
                        }
                        if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"3F21C2875C02028A"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"3F21C2875C02028A") break;
                            } while (!sr.EndFile);
                        break;
                    case @"4E21D3F2AD021E50":
                        if (fsi.FieldType == "Int")
                        {
                            if (fsi.Mode != 'E' || fsi.FieldID != @"4E21D3F2AD021E50") DefaultDuration = fsi.AsInt();
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"4E21D3F2AD021E50"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"4E21D3F2AD021E50") break;
                            } while (!sr.EndFile);
                        break;
                    case @"37E3DA80EC010DF1":
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "471BFB81AF07787D")
                        {
                            fsi = sr.Read();
                            int init_size = 0;
                            int.TryParse(fsi.Value, out init_size);
                            ChangeStat = new List<StatInt>(new StatInt[init_size]);
                            for (int i = 0; i < init_size; ++i)
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"37E3DA80EC010DF1") break;
                                long staticID = 0;
                                uint hashID = 0;
                                StatInt obj = null;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") long.TryParse(fsi.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (StatInt)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") uint.TryParse(fsi.Hash, out hashID);
                                    if (hashID != 0 && sr.Exists(hashID)) obj = (StatInt)sr.Objects[hashID];
                                    else if (fsi.Mode != 'P')
                                    {
                                        obj = new StatInt();
                                        if (hashID != 0) sr.Objects[hashID] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                ChangeStat[i] = obj;
                            }
                        }
                        if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"37E3DA80EC010DF1"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"37E3DA80EC010DF1") break;
                            } while (!sr.EndFile);
                        break;
                    case @"75936AD92601B58F":
                        if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "1F936AC2D901B0E5")
                        {
                            fsi = sr.Read();
                            int init_size = 0;
                            int.TryParse(fsi.Value, out init_size);
                            Groups = new List<TraitGroup>(new TraitGroup[init_size]);
                            for (int i = 0; i < init_size; ++i)
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"75936AD92601B58F") break;
                                long staticID = 0;
                                uint hashID = 0;
                                TraitGroup obj = null;
                                if (!string.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") long.TryParse(fsi.StaticID, out staticID);
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj = (TraitGroup)ClassCreator.StaticObjects[staticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") uint.TryParse(fsi.Hash, out hashID);
                                    if (hashID != 0 && sr.Exists(hashID)) obj = (TraitGroup)sr.Objects[hashID];
                                    else if (fsi.Mode != 'P')
                                    {
                                        obj = new TraitGroup();
                                        if (hashID != 0) sr.Objects[hashID] = obj;
                                        obj.Load(sr);
                                    }
                                }
                                Groups[i] = obj;
                            }
                        }
                        if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"75936AD92601B58F"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"75936AD92601B58F") break;
                            } while (!sr.EndFile);
                        break;
                    case @"27C7A4DB77051451":
                        if (fsi.FieldType == "Int")
                        {
                            if (fsi.Mode != 'E' || fsi.FieldID != @"27C7A4DB77051451") ScoreCost = fsi.AsInt();
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"27C7A4DB77051451"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"27C7A4DB77051451") break;
                            } while (!sr.EndFile);
                        break;
                    case @"5FF5F93F6309A2FB":
                        if (fsi.FieldType == "Int")
                        {
                            if (fsi.Mode != 'E' || fsi.FieldID != @"5FF5F93F6309A2FB") MaxStacks = fsi.AsInt();
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"5FF5F93F6309A2FB"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"5FF5F93F6309A2FB") break;
                            } while (!sr.EndFile);
                        break;
                    case @"357FA9A67F0609F1":
                        if (fsi.FieldType == "Long")
                        {
                            if (fsi.Mode != 'E' || fsi.FieldID != @"357FA9A67F0609F1") ID = fsi.AsLong();
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"357FA9A67F0609F1"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"357FA9A67F0609F1") break;
                            } while (!sr.EndFile);
                        break;
                    case @"6F7FA9A2B20607D9":
                        if (fsi.FieldType == "Long")
                        {
                            if (fsi.Mode != 'E' || fsi.FieldID != @"6F7FA9A2B20607D9") Name_TagID = fsi.AsLong();
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"6F7FA9A2B20607D9"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"6F7FA9A2B20607D9") break;
                            } while (!sr.EndFile);
                        break;
                    case @"17976768E706B668":
                        if (fsi.FieldType == "Long")
                        {
                            if (fsi.Mode != 'E' || fsi.FieldID != @"17976768E706B668") Description_TagID = fsi.AsLong();
                        }
                        else if (fsi.Mode != 'E' || (fsi.Mode == 'E' && fsi.FieldID != @"17976768E706B668"))
                            do
                            {
                                fsi = sr.Read();
                                if (fsi.Mode == 'E' && fsi.FieldID == @"17976768E706B668") break;
                            } while (!sr.EndFile);
                        break;
                }
            }
        }

        /// <summary>
        /// Parses mod text, finds the object named "DiseaseTrait", and patches this instance from
        /// it. Nothing is applied when that object is missing or has no fields. The parsed tree is
        /// freed in all cases.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    // Only the item named "DiseaseTrait" is applied. Any other objects in the mod
                    // text are ignored here.
                    ReadItem ri = sr.RootObject.ReadObject("DiseaseTrait");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                            LoadMod(ri);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        // Free runs even when LoadMod throws, so the parse tree is released before
                        // the exception propagates.
                        sr.RootObject.Free();
                    }
                }
        }

        /// <summary>
        /// Patches this trait in place from a mod item. A scalar changes only when its key exists.
        /// In each list, an entry with a nonzero StaticObjectID either updates the existing element
        /// that has the same Static_ObjectID or is appended as a new, registered element. List
        /// entries without a StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long valueID = 0;
            ReadItem listObj = null;
            ReadItem curObj = null;
            // The value is read as a tag ID. Absent keys leave the current value, so a mod lists
            // only what it changes.
            if (sr.Exists("FemaleName")) FemaleName_TagID = sr.ReadInt64("FemaleName");
            curObj = sr.ReadObject("Modifiers");
            if ((curObj) != null)
            {
                // Each field of the mod's Modifiers object is one entry. The entry's key is not
                // used for matching, only its StaticObjectID.
                foreach (KeyValuePair<string, ReadItem> Modifiers_item in curObj.Fields)
                {
                    long idx = 0;
                    if (Modifiers_item.Value.Exists("StaticObjectID")) idx = Modifiers_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        EncounterModifier inidx = null;
                        // Elements are matched by Static_ObjectID, and the first match is patched.
                        // A mod can therefore change one modifier of a shared static set without
                        // replacing the list.
                        foreach (EncounterModifier ctrl in Modifiers)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.LoadMod(Modifiers_item.Value);
                        else if (sr.Exists("Modifiers"))
                        {
                            // The new element takes its values from the mod entry before its ID is
                            // assigned. It is then registered in both StaticObjects and
                            // AllStaticObjects, so later lookups by that ID, in this trait or
                            // elsewhere, find it.
                            inidx = new EncounterModifier();
                            inidx.LoadMod(Modifiers_item.Value);
                            Modifiers.Add(inidx);
                            if (Modifiers_item.Value.Exists("StaticObjectID"))
                            {
                                // The ID comes from the same StaticObjectID read above, which the
                                // match test already found to be nonzero.
                                inidx.EncounterModifier_ObjectID = Modifiers_item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[inidx.EncounterModifier_ObjectID] = inidx;
                                ClassCreator.AllStaticObjects[inidx.EncounterModifier_ObjectID] = inidx;
                            }
                        }
                    }
                }
            }
            // Progression is matched through AllStaticObjects, while the list branches above
            // register new elements in both StaticObjects and AllStaticObjects.
            if (sr.Exists("Progression"))
            {
                listObj = sr.ReadObject("Progression");
                if (listObj != null)
                {
                    // A ValueID switches Progression to the registered static object and is
                    // ignored when not found. Without one, the current Progression is patched from
                    // its own "Progression" item, and a null Progression is left null.
                    if (listObj.Exists("ValueID"))
                    {
                        valueID = listObj.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                            Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[valueID];
                    }
                    else if (Progression != null) Progression.LoadMod(listObj);
                }
            }
            curObj = sr.ReadObject("Abilities");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> Abilities_item in curObj.Fields)
                {
                    long idx = 0;
                    if (Abilities_item.Value.Exists("StaticObjectID")) idx = Abilities_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        Ability inidx = null;
                        foreach (Ability ctrl in Abilities)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.LoadMod(Abilities_item.Value);
                        else if (sr.Exists("Abilities"))
                        {
                            inidx = new Ability();
                            inidx.LoadMod(Abilities_item.Value);
                            Abilities.Add(inidx);
                            if (Abilities_item.Value.Exists("StaticObjectID"))
                            {
                                inidx.Ability_ObjectID = Abilities_item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[inidx.Ability_ObjectID] = inidx;
                                ClassCreator.AllStaticObjects[inidx.Ability_ObjectID] = inidx;
                            }
                        }
                    }
                }
            }
            curObj = sr.ReadObject("FaceChange");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> FaceChange_item in curObj.Fields)
                {
                    long idx = 0;
                    if (FaceChange_item.Value.Exists("StaticObjectID")) idx = FaceChange_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        FaceChange inidx = null;
                        foreach (FaceChange ctrl in FaceChange)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.LoadMod(FaceChange_item.Value);
                        else if (sr.Exists("FaceChange"))
                        {
                            inidx = new FaceChange();
                            inidx.LoadMod(FaceChange_item.Value);
                            FaceChange.Add(inidx);
                            if (FaceChange_item.Value.Exists("StaticObjectID"))
                            {
                                inidx.FaceChange_ObjectID = FaceChange_item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[inidx.FaceChange_ObjectID] = inidx;
                                ClassCreator.AllStaticObjects[inidx.FaceChange_ObjectID] = inidx;
                            }
                        }
                    }
                }
            }
            if (sr.Exists("DefaultDuration")) DefaultDuration = sr.ReadInt32("DefaultDuration");
            curObj = sr.ReadObject("ChangeStat");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> ChangeStat_item in curObj.Fields)
                {
                    long idx = 0;
                    if (ChangeStat_item.Value.Exists("StaticObjectID")) idx = ChangeStat_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        StatInt inidx = null;
                        foreach (StatInt ctrl in ChangeStat)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.LoadMod(ChangeStat_item.Value);
                        else if (sr.Exists("ChangeStat"))
                        {
                            inidx = new StatInt();
                            inidx.LoadMod(ChangeStat_item.Value);
                            ChangeStat.Add(inidx);
                            if (ChangeStat_item.Value.Exists("StaticObjectID"))
                            {
                                inidx.StatInt_ObjectID = ChangeStat_item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[inidx.StatInt_ObjectID] = inidx;
                                ClassCreator.AllStaticObjects[inidx.StatInt_ObjectID] = inidx;
                            }
                        }
                    }
                }
            }
            curObj = sr.ReadObject("Groups");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> Groups_item in curObj.Fields)
                {
                    long idx = 0;
                    if (Groups_item.Value.Exists("StaticObjectID")) idx = Groups_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        TraitGroup inidx = null;
                        foreach (TraitGroup ctrl in Groups)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.LoadMod(Groups_item.Value);
                        else if (sr.Exists("Groups"))
                        {
                            inidx = new TraitGroup();
                            inidx.LoadMod(Groups_item.Value);
                            Groups.Add(inidx);
                            if (Groups_item.Value.Exists("StaticObjectID"))
                            {
                                inidx.TraitGroup_ObjectID = Groups_item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[inidx.TraitGroup_ObjectID] = inidx;
                                ClassCreator.AllStaticObjects[inidx.TraitGroup_ObjectID] = inidx;
                            }
                        }
                    }
                }
            }
            if (sr.Exists("ScoreCost")) ScoreCost = sr.ReadInt32("ScoreCost");
            if (sr.Exists("MaxStacks")) MaxStacks = sr.ReadInt32("MaxStacks");
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
        }

        /// <summary>
        /// Same parse and cleanup as LoadMod(string), but it applies InitMod, which only
        /// initialises children already present.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject("DiseaseTrait");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                            InitMod(ri);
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

        /// <summary>
        /// Unlike LoadMod, no scalar of this trait is read, and no element is added. Each list
        /// entry with a nonzero StaticObjectID is passed to the InitMod of the existing element
        /// with the same Static_ObjectID. Entries with no match are ignored.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long valueID = 0;
            ReadItem listObj = null;
            ReadItem curObj = null;
            // Element matching works as in LoadMod. Only the call made on the matched element
            // differs.
            curObj = sr.ReadObject("Modifiers");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> Modifiers_item in curObj.Fields)
                {
                    long idx = 0;
                    if (Modifiers_item.Value.Exists("StaticObjectID")) idx = Modifiers_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        EncounterModifier inidx = null;
                        foreach (EncounterModifier ctrl in Modifiers)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.InitMod(Modifiers_item.Value);
                    }
                }
            }
            if (sr.Exists("Progression"))
            {
                listObj = sr.ReadObject("Progression");
                // Progression changes only through a ValueID found in AllStaticObjects. There is
                // no patching branch, so an item without ValueID does nothing here.
                if ((listObj != null) && listObj.Exists("ValueID"))
                {
                    valueID = listObj.ReadInt64("ValueID");
                    if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        Progression = (ProgressionGroup)ClassCreator.AllStaticObjects[valueID];
                }
            }
            curObj = sr.ReadObject("Abilities");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> Abilities_item in curObj.Fields)
                {
                    long idx = 0;
                    if (Abilities_item.Value.Exists("StaticObjectID")) idx = Abilities_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        Ability inidx = null;
                        foreach (Ability ctrl in Abilities)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.InitMod(Abilities_item.Value);
                    }
                }
            }
            curObj = sr.ReadObject("FaceChange");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> FaceChange_item in curObj.Fields)
                {
                    long idx = 0;
                    if (FaceChange_item.Value.Exists("StaticObjectID")) idx = FaceChange_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        FaceChange inidx = null;
                        foreach (FaceChange ctrl in FaceChange)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.InitMod(FaceChange_item.Value);
                    }
                }
            }
            curObj = sr.ReadObject("ChangeStat");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> ChangeStat_item in curObj.Fields)
                {
                    long idx = 0;
                    if (ChangeStat_item.Value.Exists("StaticObjectID")) idx = ChangeStat_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        StatInt inidx = null;
                        foreach (StatInt ctrl in ChangeStat)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.InitMod(ChangeStat_item.Value);
                    }
                }
            }
            curObj = sr.ReadObject("Groups");
            if ((curObj) != null)
            {
                foreach (KeyValuePair<string, ReadItem> Groups_item in curObj.Fields)
                {
                    long idx = 0;
                    if (Groups_item.Value.Exists("StaticObjectID")) idx = Groups_item.Value.ReadInt64("StaticObjectID");
                    if (idx != 0)
                    {
                        TraitGroup inidx = null;
                        foreach (TraitGroup ctrl in Groups)
                            if (ctrl.Static_ObjectID==idx)
                            {
                                inidx = ctrl;
                                break;
                            }
                        if (inidx != null) inidx.InitMod(Groups_item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to "DiseaseTrait". The text is built in a writer that is
        /// disposed once it has been turned into a string.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "DiseaseTrait";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a tagged text object. Every scalar is written, including zeros. Children are
        /// written as ".ObjectID" for static ones, or as ".Hash" with the body on first sight.
        /// Deserialize reads the same keys.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "DiseaseTrait";
            // A null writer is replaced locally. The text then goes to that new writer, which the
            // caller never receives.
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize(string, ...) reads fields only when ClassID equals this constant, so it
            // must match the value checked there.
            sw.WriteField("ClassID", 5053557008637239286);
            sw.WriteField("FemaleName", FemaleName_TagID);
            if (Modifiers != null)
            {
                sw.WriteObject("Modifiers");
                sw.WriteField("Count", Modifiers.Count);
                for (int i = 0; i < Modifiers.Count; ++i)
                {
                    // A null element writes no key at all. Deserialize leaves that index null
                    // because it preallocates Count slots.
                    if (Modifiers[i] != null)
                    {
                        if (Modifiers[i].EncounterModifier_ObjectID != 0)
                        {
                            sw.WriteField("Modifiers[" + i + "].ObjectID", Modifiers[i].EncounterModifier_ObjectID);
                        }
                        else
                        {
                            // The hash key is always written. The body follows only when this hash
                            // has not been written yet, so a shared child is written once and the
                            // other slots resolve to it.
                            sw.WriteField("Modifiers[" + i + "].Hash", Modifiers[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Modifiers[i].GetHashCode()))
                            {
                                Modifiers[i].Serialize(sw, "Modifiers[" + i + "]");
                                sw.ObjSet.Add(Modifiers[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Modifiers");
            }
            if (Progression != null)
            {
                if (Progression.ProgressionGroup_ObjectID != 0)
                {
                    sw.WriteField("Progression.ObjectID", Progression.ProgressionGroup_ObjectID);
                }
                else
                {
                    sw.WriteField("Progression.Hash", Progression.GetHashCode());
                    if (!sw.ObjSet.Contains(Progression.GetHashCode()))
                    {
                        Progression.Serialize(sw, "Progression");
                        sw.ObjSet.Add(Progression.GetHashCode());
                    }
                }
            }
            if (Abilities != null)
            {
                sw.WriteObject("Abilities");
                sw.WriteField("Count", Abilities.Count);
                for (int i = 0; i < Abilities.Count; ++i)
                {
                    if (Abilities[i] != null)
                    {
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
                            {
                                Abilities[i].Serialize(sw, "Abilities[" + i + "]");
                                sw.ObjSet.Add(Abilities[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Abilities");
            }
            if (FaceChange != null)
            {
                sw.WriteObject("FaceChange");
                sw.WriteField("Count", FaceChange.Count);
                for (int i = 0; i < FaceChange.Count; ++i)
                {
                    if (FaceChange[i] != null)
                    {
                        if (FaceChange[i].FaceChange_ObjectID != 0)
                        {
                            sw.WriteField("FaceChange[" + i + "].ObjectID", FaceChange[i].FaceChange_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("FaceChange[" + i + "].Hash", FaceChange[i].GetHashCode());
                            if (!sw.ObjSet.Contains(FaceChange[i].GetHashCode()))
                            {
                                FaceChange[i].Serialize(sw, "FaceChange[" + i + "]");
                                sw.ObjSet.Add(FaceChange[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("FaceChange");
            }
            // DefaultDuration is written between FaceChange and ChangeStat. The reader looks
            // fields up by key, so the position in the text is not significant.
            sw.WriteField("DefaultDuration", DefaultDuration);
            if (ChangeStat != null)
            {
                sw.WriteObject("ChangeStat");
                sw.WriteField("Count", ChangeStat.Count);
                for (int i = 0; i < ChangeStat.Count; ++i)
                {
                    if (ChangeStat[i] != null)
                    {
                        if (ChangeStat[i].StatInt_ObjectID != 0)
                        {
                            sw.WriteField("ChangeStat[" + i + "].ObjectID", ChangeStat[i].StatInt_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("ChangeStat[" + i + "].Hash", ChangeStat[i].GetHashCode());
                            if (!sw.ObjSet.Contains(ChangeStat[i].GetHashCode()))
                            {
                                ChangeStat[i].Serialize(sw, "ChangeStat[" + i + "]");
                                sw.ObjSet.Add(ChangeStat[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("ChangeStat");
            }
            if (Groups != null)
            {
                sw.WriteObject("Groups");
                sw.WriteField("Count", Groups.Count);
                for (int i = 0; i < Groups.Count; ++i)
                {
                    if (Groups[i] != null)
                    {
                        if (Groups[i].TraitGroup_ObjectID != 0)
                        {
                            sw.WriteField("Groups[" + i + "].ObjectID", Groups[i].TraitGroup_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Groups[" + i + "].Hash", Groups[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Groups[i].GetHashCode()))
                            {
                                Groups[i].Serialize(sw, "Groups[" + i + "]");
                                sw.ObjSet.Add(Groups[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Groups");
            }
            sw.WriteField("ScoreCost", ScoreCost);
            sw.WriteField("MaxStacks", MaxStacks);
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses text and returns a new trait read from the object named tag_name. When ClassID
        /// does not match, the trait is returned with no fields read. Null is returned when the
        /// root or the named object is missing or empty.
        /// </summary>
        public static DiseaseTrait Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "DiseaseTrait";
            using (GStringReader sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            DiseaseTrait resultObject = new DiseaseTrait();
                            // A ClassID mismatch is not an error. The caller gets an unfilled
                            // instance instead of null.
                            if (ri.ReadInt64("ClassID") == 5053557008637239286) resultObject.Deserialize(ri, isStatic);
                            return resultObject;
                        }
                    }
                    catch (Exception e)
                    {
                        throw (e);
                    }
                    finally
                    {
                        // The parse tree is freed whether reading succeeds, returns early, or
                        // throws.
                        sr.RootObject.Free();
                    }
                }
            return null;
        }

        /// <summary>
        /// Resets every list to empty and Progression to null, then fills from sr. A section
        /// missing from the text therefore yields an empty list, not a null one. That differs from
        /// the binary readers, which keep null lists null.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Modifiers = new List<EncounterModifier>();
            Progression = null;
            Abilities = new List<Ability>();
            FaceChange = new List<FaceChange>();
            ChangeStat = new List<StatInt>();
            Groups = new List<TraitGroup>();
            if (sr != null)
            {
                int idx = 0;
                long staticID = 0;
                ReadItem curObj = null;
                // The non-short-circuit & evaluates Exists either way. The ID is taken only when
                // isStatic is true.
                if (sr.Exists("StaticObjectID")&isStatic)
                {
                    DiseaseTrait_ObjectID = sr.ReadInt64("StaticObjectID");
                    // The first object registered under an ID keeps the slot. A later trait with
                    // the same ID sets its own ID but does not replace the registered object.
                    if (DiseaseTrait_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(DiseaseTrait_ObjectID))
                        ClassCreator.AllStaticObjects[DiseaseTrait_ObjectID] = this;
                }
                FemaleName_TagID = sr.ReadInt64("FemaleName");
                curObj = sr.ReadObject("Modifiers");
                if (curObj != null)
                {
                    int count = curObj.ReadInt32("Count");
                    // Count slots start as null, so elements that have no key, and static IDs that
                    // are not registered, leave their index null.
                    Modifiers = new List<EncounterModifier>(new EncounterModifier[count]);
                    for (int i = 0; i < count; ++i)
                    {
                        // A ".ObjectID" key takes precedence over a hash. An unregistered ID
                        // leaves the element null.
                        if (curObj.Exists("Modifiers[" + i + "].ObjectID"))
                        {
                            staticID = curObj.ReadInt64("Modifiers[" + i + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Modifiers[i] = (EncounterModifier)ClassCreator.StaticObjects[staticID];
                        }
                        else if ((curObj.Exists("Modifiers[" + i + "]") || curObj.Exists("Modifiers[" + i + "].Hash")))
                        {
                            // The hash read here is matched against objects already read through
                            // the shared StringReader. A hash seen earlier resolves to the same
                            // instance instead of a copy.
                            idx = curObj.ReadInt32("Modifiers[" + i + "].Hash");
                            if (idx!=0 && curObj.StringReader.Exists(idx)) Modifiers[i] = (EncounterModifier)curObj.StringReader.Objects[idx];
                            else
                            {
                                // A first-seen element is read from its own nested item and
                                // registered under its hash after its fields are read. Later slots
                                // with the same hash then reuse it.
                                Modifiers[i] = new EncounterModifier();
                                ReadItem enObj = curObj.ReadObject("Modifiers[" + i + "]");
                                Modifiers[i].Deserialize(enObj, isStatic);
                                if (idx!=0) curObj.StringReader.Objects[idx] = Modifiers[i];
                            }
                        }
                    }
                }
                if (sr.Exists("Progression.ObjectID"))
                {
                    staticID = sr.ReadInt64("Progression.ObjectID");
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Progression = (ProgressionGroup)ClassCreator.StaticObjects[staticID];
                }
                else
                    if (sr.Exists("Progression") || sr.Exists("Progression.Hash"))
                {
                    // Progression follows the same order as the list elements: static ID, then a
                    // known hash, then a new object read from the "Progression" item.
                    idx = sr.ReadInt32("Progression.Hash");
                    if (idx!=0 && sr.StringReader.Exists(idx)) Progression = (ProgressionGroup)sr.StringReader.Objects[idx];
                    else
                    {
                        Progression = new ProgressionGroup();
                        ReadItem prObj = sr.ReadObject("Progression");
                        Progression.Deserialize(prObj, isStatic);
                        if (idx!=0) sr.StringReader.Objects[idx] = Progression;
                    }
                }
                curObj = sr.ReadObject("Abilities");
                if (curObj != null)
                {
                    int count = curObj.ReadInt32("Count");
                    Abilities = new List<Ability>(new Ability[count]);
                    for (int i = 0; i < count; ++i)
                    {
                        if (curObj.Exists("Abilities[" + i + "].ObjectID"))
                        {
                            staticID = curObj.ReadInt64("Abilities[" + i + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Abilities[i] = (Ability)ClassCreator.StaticObjects[staticID];
                        }
                        else if ((curObj.Exists("Abilities[" + i + "]") || curObj.Exists("Abilities[" + i + "].Hash")))
                        {
                            idx = curObj.ReadInt32("Abilities[" + i + "].Hash");
                            if (idx!=0 && curObj.StringReader.Exists(idx)) Abilities[i] = (Ability)curObj.StringReader.Objects[idx];
                            else
                            {
                                Abilities[i] = new Ability();
                                ReadItem enObj = curObj.ReadObject("Abilities[" + i + "]");
                                Abilities[i].Deserialize(enObj, isStatic);
                                if (idx!=0) curObj.StringReader.Objects[idx] = Abilities[i];
                            }
                        }
                    }
                }
                curObj = sr.ReadObject("FaceChange");
                if (curObj != null)
                {
                    int count = curObj.ReadInt32("Count");
                    FaceChange = new List<FaceChange>(new FaceChange[count]);
                    for (int i = 0; i < count; ++i)
                    {
                        if (curObj.Exists("FaceChange[" + i + "].ObjectID"))
                        {
                            staticID = curObj.ReadInt64("FaceChange[" + i + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) FaceChange[i] = (FaceChange)ClassCreator.StaticObjects[staticID];
                        }
                        else if ((curObj.Exists("FaceChange[" + i + "]") || curObj.Exists("FaceChange[" + i + "].Hash")))
                        {
                            idx = curObj.ReadInt32("FaceChange[" + i + "].Hash");
                            if (idx!=0 && curObj.StringReader.Exists(idx)) FaceChange[i] = (FaceChange)curObj.StringReader.Objects[idx];
                            else
                            {
                                FaceChange[i] = new FaceChange();
                                ReadItem enObj = curObj.ReadObject("FaceChange[" + i + "]");
                                FaceChange[i].Deserialize(enObj, isStatic);
                                if (idx!=0) curObj.StringReader.Objects[idx] = FaceChange[i];
                            }
                        }
                    }
                }
                // Scalars are read without Exists checks. A missing key gives whatever the reader
                // returns for an absent field.
                DefaultDuration = sr.ReadInt32("DefaultDuration");
                curObj = sr.ReadObject("ChangeStat");
                if (curObj != null)
                {
                    int count = curObj.ReadInt32("Count");
                    ChangeStat = new List<StatInt>(new StatInt[count]);
                    for (int i = 0; i < count; ++i)
                    {
                        if (curObj.Exists("ChangeStat[" + i + "].ObjectID"))
                        {
                            staticID = curObj.ReadInt64("ChangeStat[" + i + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) ChangeStat[i] = (StatInt)ClassCreator.StaticObjects[staticID];
                        }
                        else if ((curObj.Exists("ChangeStat[" + i + "]") || curObj.Exists("ChangeStat[" + i + "].Hash")))
                        {
                            idx = curObj.ReadInt32("ChangeStat[" + i + "].Hash");
                            if (idx!=0 && curObj.StringReader.Exists(idx)) ChangeStat[i] = (StatInt)curObj.StringReader.Objects[idx];
                            else
                            {
                                ChangeStat[i] = new StatInt();
                                ReadItem enObj = curObj.ReadObject("ChangeStat[" + i + "]");
                                ChangeStat[i].Deserialize(enObj, isStatic);
                                if (idx!=0) curObj.StringReader.Objects[idx] = ChangeStat[i];
                            }
                        }
                    }
                }
                curObj = sr.ReadObject("Groups");
                if (curObj != null)
                {
                    int count = curObj.ReadInt32("Count");
                    Groups = new List<TraitGroup>(new TraitGroup[count]);
                    for (int i = 0; i < count; ++i)
                    {
                        if (curObj.Exists("Groups[" + i + "].ObjectID"))
                        {
                            staticID = curObj.ReadInt64("Groups[" + i + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Groups[i] = (TraitGroup)ClassCreator.StaticObjects[staticID];
                        }
                        else if ((curObj.Exists("Groups[" + i + "]") || curObj.Exists("Groups[" + i + "].Hash")))
                        {
                            idx = curObj.ReadInt32("Groups[" + i + "].Hash");
                            if (idx!=0 && curObj.StringReader.Exists(idx)) Groups[i] = (TraitGroup)curObj.StringReader.Objects[idx];
                            else
                            {
                                Groups[i] = new TraitGroup();
                                ReadItem enObj = curObj.ReadObject("Groups[" + i + "]");
                                Groups[i].Deserialize(enObj, isStatic);
                                if (idx!=0) curObj.StringReader.Objects[idx] = Groups[i];
                            }
                        }
                    }
                }
                ScoreCost = sr.ReadInt32("ScoreCost");
                MaxStacks = sr.ReadInt32("MaxStacks");
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
            }
        }
        /// <summary>
        /// With a Progression, the name tag comes from its current stage through tagDictionary and
        /// gender is not used. For example, stage 2 yields the DiseaseSevere tag, and stage -1
        /// yields 0. Without a Progression the base trait's gendered lookup is used.
        /// </summary>
        public override long GetNameTagID(clGender gender = null)
        {
            // GetStage receives this trait, so the stage may depend on the trait's own state as
            // well as the group's.
            return Progression != null ? tagDictionary[Progression.GetStage(this)]() : base.GetNameTagID(gender);
        }
    }
}
