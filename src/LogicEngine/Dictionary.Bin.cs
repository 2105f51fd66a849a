using System; // Serialize...
using System.Collections; // Serialize...
using System.Collections.Generic; // Serialize...
using System.IO; // Save, Load (Stream)
using System.Text; // Save, Load (StreamReader)
using System.Xml; // Serialize...
using System.Xml.Linq; // Serialize...

namespace LogicEngine
{
  // данные
  public static class Dictionary
  {
    // поля объекта
    #region ReadField

    private static Dictionary<string, DReadDictionaryField> ReadField;

    /// <summary>
    /// Signature of one field reader: it consumes that field's payload from the binary reader and
    /// assigns the matching static list. It must leave the reader just past the payload so that the
    /// next field header lines up.
    /// </summary>
    private delegate void DReadDictionaryField(GBufferReader br); // тип метода

    /// <summary>
    /// Runs once, before any member of Dictionary is first used, so ReadField is filled before
    /// DeserializeFieldVersionSafe looks a key up. Each reader is stored under two keys through
    /// chained assignment: the hash of the field name and type text, and the hash of a pair of
    /// fixed numbers. SerializeBinVersionSafe writes both keys in front of each field, so data can
    /// be matched by either one.
    /// </summary>
    static Dictionary ()
    {
      // Maps a field key to the delegate that reads that field's payload. The version-safe loader
      // looks up keys read from the stream here and skips any field that has no entry.
      ReadField = new Dictionary<string, DReadDictionaryField>();

        // Rarity reader. It decodes the element layout that SerializeBinVersionSafe writes for
        // this list and replaces the whole Rarity list with the result.
        ReadField[Utils.GetHash("Rarity", "List<clRarity>")] =
          ReadField[Utils.GetHash(1441865918671748418, 8611596524963923615)] = 
            delegate (GBufferReader br) // Rarity
            {
                // ctype holds each element's leading int tag, which decides how the element is
                // decoded.
                int ctype = 0;
                int count = 0;
                count = br.ReadInt32();
                // A count of -1 marks a list that was null when written, so the property is set to
                // null. A count of 0 gives a new empty list.
                if (count == -1) { Rarity = null; }
                else
                {
                    Rarity = new List<clRarity>();
                    for (int i = 0; i < count; i++)
                    {
                        // Each element opens with an int tag. -1 means null, -2 means a static
                        // link follows as a long, and any other value is the writer's hash for the
                        // object.
                        ctype = br.ReadInt32();
                        if (ctype == -1) { Rarity.Add(null); }
                        else if (ctype == -2)
                        {
                            // The static link is the long ID under which
                            // ClassCreator.StaticObjects keeps a shared instance. An ID of zero,
                            // or one that is not registered, gives a null slot instead of an
                            // exception.
                            long staticLink = br.ReadInt64();
                            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink))
                                Rarity.Add((clRarity)ClassCreator.StaticObjects[staticLink]);
                            else Rarity.Add(null);
                        }
                        else if (br.ContainReadObject(ctype)) { Rarity.Add((clRarity)br.GetReadObject(ctype)); }
                        else
                        {
                            // The first appearance of a hash carries a class name string and then
                            // the body. ClassCreator.Create builds an instance by that name, and
                            // the as-cast gives null when the name yields some other type.
                            clRarity iRarity = ClassCreator.Create(br.ReadString()) as clRarity;
                            if (iRarity != null)
                            {
                                // The instance is registered under its hash before its body is
                                // read. A reference to the same hash found inside the body
                                // therefore resolves to this object instead of building a second
                                // copy.
                                br.AddToReadObject(ctype, iRarity);
                                iRarity.DeserializeBinVersionSafe(br);
                            }
                            // A failed creation still adds a null slot, so the list keeps the
                            // written count.
                            Rarity.Add(iRarity);
                        }
                    }
                }
            };

        // Gender reader. It uses the same tag rules as the Rarity reader (-1 null, -2 static link,
        // known hash reused, new hash followed by a class name and body) and assigns Gender.
        ReadField[Utils.GetHash("Gender", "List<clGender>")] =
          ReadField[Utils.GetHash(5026691461754556269, 8179155949651958877)] = 
            delegate (GBufferReader br) // Gender
            {
                int ctype = 0;
                int count = 0;
                count = br.ReadInt32();
                // A count of -1 restores a null Gender list, not an empty one.
                if (count == -1) { Gender = null; }
                else
                {
                    Gender = new List<clGender>();
                    for (int i = 0; i < count; i++)
                    {
                        ctype = br.ReadInt32();
                        if (ctype == -1) { Gender.Add(null); }
                        else if (ctype == -2)
                        {
                            // A static link resolves only when ClassCreator.StaticObjects already
                            // holds that ID, so static objects must be registered before loading.
                            long staticLink = br.ReadInt64();
                            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink))
                                Gender.Add((clGender)ClassCreator.StaticObjects[staticLink]);
                            else Gender.Add(null);
                        }
                        else if (br.ContainReadObject(ctype)) { Gender.Add((clGender)br.GetReadObject(ctype)); }
                        else
                        {
                            // A new hash is followed by a class name. The object is built by
                            // ClassCreator and must be a clGender to be kept.
                            clGender iGender = ClassCreator.Create(br.ReadString()) as clGender;
                            if (iGender != null)
                            {
                                // Registering before the body is read lets nested references to
                                // this hash find the same instance.
                                br.AddToReadObject(ctype, iGender);
                                iGender.DeserializeBinVersionSafe(br);
                            }
                            Gender.Add(iGender);
                        }
                    }
                }
            };

        // DataTags reader, using the same element layout. Each non-static element is created from
        // the class name stored in the stream.
        ReadField[Utils.GetHash("DataTags", "List<DataTag>")] =
          ReadField[Utils.GetHash(951523979594669264, 2858916411886369380)] = 
            delegate (GBufferReader br) // DataTags
            {
                int ctype = 0;
                int count = 0;
                count = br.ReadInt32();
                // -1 restores a null DataTags list.
                if (count == -1) { DataTags = null; }
                else
                {
                    DataTags = new List<DataTag>();
                    for (int i = 0; i < count; i++)
                    {
                        ctype = br.ReadInt32();
                        if (ctype == -1) { DataTags.Add(null); }
                        else if (ctype == -2)
                        {
                            // Static links reuse the registered shared DataTag, so every list that
                            // points at that ID shares one instance.
                            long staticLink = br.ReadInt64();
                            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink))
                                DataTags.Add((DataTag)ClassCreator.StaticObjects[staticLink]);
                            else DataTags.Add(null);
                        }
                        else if (br.ContainReadObject(ctype)) { DataTags.Add((DataTag)br.GetReadObject(ctype)); }
                        else
                        {
                            // The class name comes first and the version-safe body follows. A name
                            // that does not produce a DataTag leaves a null slot that is not
                            // registered.
                            DataTag iDataTag = ClassCreator.Create(br.ReadString()) as DataTag;
                            if (iDataTag != null)
                            {
                                // Registering happens before DeserializeBinVersionSafe so that any
                                // later tag carrying this hash reuses the instance.
                                br.AddToReadObject(ctype, iDataTag);
                                iDataTag.DeserializeBinVersionSafe(br);
                            }
                            DataTags.Add(iDataTag);
                        }
                    }
                }
            };

        // MoodRanges reader, using the same element layout as the other list readers.
        ReadField[Utils.GetHash("MoodRanges", "List<MoodRange>")] =
          ReadField[Utils.GetHash(5752561911879395832, 2726142723714409356)] = 
            delegate (GBufferReader br) // MoodRanges
            {
                int ctype = 0;
                int count = 0;
                count = br.ReadInt32();
                // -1 restores a null MoodRanges list.
                if (count == -1) { MoodRanges = null; }
                else
                {
                    MoodRanges = new List<MoodRange>();
                    for (int i = 0; i < count; i++)
                    {
                        ctype = br.ReadInt32();
                        if (ctype == -1) { MoodRanges.Add(null); }
                        else if (ctype == -2)
                        {
                            // Static link: a long ID looked up in ClassCreator.StaticObjects. Zero
                            // or an unknown ID gives null.
                            long staticLink = br.ReadInt64();
                            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink))
                                MoodRanges.Add((MoodRange)ClassCreator.StaticObjects[staticLink]);
                            else MoodRanges.Add(null);
                        }
                        else if (br.ContainReadObject(ctype)) { MoodRanges.Add((MoodRange)br.GetReadObject(ctype)); }
                        else
                        {
                            // A new MoodRange is built from the class name that follows the hash.
                            MoodRange iMoodRange = ClassCreator.Create(br.ReadString()) as MoodRange;
                            if (iMoodRange != null)
                            {
                                // The hash is registered first so that nested back references
                                // resolve to this object.
                                br.AddToReadObject(ctype, iMoodRange);
                                iMoodRange.DeserializeBinVersionSafe(br);
                            }
                            MoodRanges.Add(iMoodRange);
                        }
                    }
                }
            };

        // HungerStates reader, using the same element layout.
        ReadField[Utils.GetHash("HungerStates", "List<HungerState>")] =
          ReadField[Utils.GetHash(9069794126383432863, 9213909075518176655)] = 
            delegate (GBufferReader br) // HungerStates
            {
                int ctype = 0;
                int count = 0;
                count = br.ReadInt32();
                // -1 restores a null HungerStates list.
                if (count == -1) { HungerStates = null; }
                else
                {
                    HungerStates = new List<HungerState>();
                    for (int i = 0; i < count; i++)
                    {
                        ctype = br.ReadInt32();
                        if (ctype == -1) { HungerStates.Add(null); }
                        else if (ctype == -2)
                        {
                            // Static link lookup. An unknown ID leaves the slot null.
                            long staticLink = br.ReadInt64();
                            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink))
                                HungerStates.Add((HungerState)ClassCreator.StaticObjects[staticLink]);
                            else HungerStates.Add(null);
                        }
                        else if (br.ContainReadObject(ctype)) { HungerStates.Add((HungerState)br.GetReadObject(ctype)); }
                        else
                        {
                            // The first appearance of a hash is followed by a class name and the
                            // body of a HungerState.
                            HungerState iHungerState = ClassCreator.Create(br.ReadString()) as HungerState;
                            if (iHungerState != null)
                            {
                                // The hash is registered before the body is read, for back
                                // references.
                                br.AddToReadObject(ctype, iHungerState);
                                iHungerState.DeserializeBinVersionSafe(br);
                            }
                            HungerStates.Add(iHungerState);
                        }
                    }
                }
            };

        // Tags reader, whose elements are StringValue objects. It uses the same element layout as
        // the other readers.
        ReadField[Utils.GetHash("Tags", "List<StringValue>")] =
          ReadField[Utils.GetHash(5702315002443754852, 6806624919212973961)] = 
            delegate (GBufferReader br) // Tags
            {
                int ctype = 0;
                int count = 0;
                count = br.ReadInt32();
                // -1 restores a null Tags list.
                if (count == -1) { Tags = null; }
                else
                {
                    Tags = new List<StringValue>();
                    for (int i = 0; i < count; i++)
                    {
                        ctype = br.ReadInt32();
                        if (ctype == -1) { Tags.Add(null); }
                        else if (ctype == -2)
                        {
                            // Static link lookup in ClassCreator.StaticObjects. Zero or an unknown
                            // ID gives null.
                            long staticLink = br.ReadInt64();
                            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink))
                                Tags.Add((StringValue)ClassCreator.StaticObjects[staticLink]);
                            else Tags.Add(null);
                        }
                        else if (br.ContainReadObject(ctype)) { Tags.Add((StringValue)br.GetReadObject(ctype)); }
                        else
                        {
                            // A new StringValue is built from the class name that follows the
                            // hash.
                            StringValue iStringValue = ClassCreator.Create(br.ReadString()) as StringValue;
                            if (iStringValue != null)
                            {
                                // The hash is registered before the body is read, so repeated
                                // hashes later in the stream reuse this instance.
                                br.AddToReadObject(ctype, iStringValue);
                                iStringValue.DeserializeBinVersionSafe(br);
                            }
                            Tags.Add(iStringValue);
                        }
                    }
                }
            };

    }

    #endregion

    // директория
    public static string SourcePath // директория с исполняемым *.exe файлом
    {
      // Gives the folder of the running process's main module, with a trailing backslash.
      get
      {
        // Path.GetDirectoryName removes the file name from the module path, and the backslash is
        // added so callers can append a file name directly.
        string res = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + "\\";
        // When the text file:\ appears anywhere in the path, the first six characters are dropped.
        // Six is the length of that prefix.
        if (res.IndexOf("file:\\") > -1) res = res.Substring(6);
        return res;
      }
    }

    // static_obj
    #region static_obj


    public static void InitValues()
    {
      // сохраняем HashID у начальных объектов
      Dictionary.Rarity[0].ID = 9109864117035942369;
      // Precondition for this block: Rarity needs at least 5 items, Gender 3, DataTags 8,
      // MoodRanges 7, HungerStates 3 and Tags 12, and these assignments dereference each listed
      // slot directly. A shorter list throws ArgumentOutOfRangeException, and a null slot throws
      // before the later null checks are reached.
      Dictionary.Rarity[1].ID = 7452539450086736361;
      Dictionary.Rarity[2].ID = 3345256590612709873;
      Dictionary.Rarity[3].ID = 2768795840087671289;
      Dictionary.Rarity[4].ID = 8533403364027875841;
      Dictionary.Gender[0].ID = 7440849084546065943;
      Dictionary.Gender[1].ID = 7566949874112453216;
      Dictionary.Gender[2].ID = 7116589911375416880;

      // The editor names line up by index with the properties of the *_Obj classes, for example
      // Rarity[3] is both "Rare" and Rarity_Obj.Rare.
      Dictionary.Rarity[0].EditorObjectName = "Basic";

      Dictionary.Rarity[1].EditorObjectName = "Common";

      Dictionary.Rarity[2].EditorObjectName = "Uncommon";

      Dictionary.Rarity[3].EditorObjectName = "Rare";

      Dictionary.Rarity[4].EditorObjectName = "VeryRare";

      Dictionary.Gender[0].EditorObjectName = "Any";

      Dictionary.Gender[1].EditorObjectName = "Male";

      Dictionary.Gender[2].EditorObjectName = "Female";

      // The DataTags names cover slots 0 to 7: four injury levels and then four disease levels.
      Dictionary.DataTags[0].EditorObjectName = "InjuryMinor";

      Dictionary.DataTags[1].EditorObjectName = "InjuryModerate";

      Dictionary.DataTags[2].EditorObjectName = "InjurySevere";

      Dictionary.DataTags[3].EditorObjectName = "InjuryPermanent";

      Dictionary.DataTags[4].EditorObjectName = "DiseaseMinor";

      Dictionary.DataTags[5].EditorObjectName = "DiseaseModerate";

      Dictionary.DataTags[6].EditorObjectName = "DiseaseSevere";

      Dictionary.DataTags[7].EditorObjectName = "DiseasePermanent";

      // The MoodRanges names cover slots 0 to 6 in the order that MoodRanges_Obj uses.
      Dictionary.MoodRanges[0].EditorObjectName = "Depression";

      Dictionary.MoodRanges[1].EditorObjectName = "Foul";

      Dictionary.MoodRanges[2].EditorObjectName = "Bad";

      Dictionary.MoodRanges[3].EditorObjectName = "Neutral";

      Dictionary.MoodRanges[4].EditorObjectName = "Good";

      Dictionary.MoodRanges[5].EditorObjectName = "Great";

      Dictionary.MoodRanges[6].EditorObjectName = "Euphoria";

      // The HungerStates names cover slots 0 to 2, matching HungerStates_Obj.
      Dictionary.HungerStates[0].EditorObjectName = "Hunger";

      Dictionary.HungerStates[1].EditorObjectName = "Starvation";

      Dictionary.HungerStates[2].EditorObjectName = "Nourishment";

      // The Tags names cover slots 0 to 11. Tags entries get no tag lookup below, only these
      // names.
      Dictionary.Tags[0].EditorObjectName = "RESOURCE_MULTIPLICATOR";

      Dictionary.Tags[1].EditorObjectName = "PARTY_MEMBERS_MAX";

      Dictionary.Tags[2].EditorObjectName = "PARTY_FAMILY_MAXIMUM";

      Dictionary.Tags[3].EditorObjectName = "FATIGUE_RETREAT";

      Dictionary.Tags[4].EditorObjectName = "MAX_AILMENTS";

      Dictionary.Tags[5].EditorObjectName = "SPAWNING_TIME";

      Dictionary.Tags[6].EditorObjectName = "LOCK_SPELLBOOK";

      Dictionary.Tags[7].EditorObjectName = "LOCK_PREPARE_ATTACK";

      Dictionary.Tags[8].EditorObjectName = "LOCK_ATTACK";

      Dictionary.Tags[9].EditorObjectName = "LOCK_ITEMS";

      Dictionary.Tags[10].EditorObjectName = "MAIN_CREATURE";

      Dictionary.Tags[11].EditorObjectName = "SET_THREE_SLOTS";
      // Only the first two hunger states are linked to a trait, from GameData.FakeTraits slots 0
      // and 1. Nourishment keeps whatever Trait it already had.
      Dictionary.HungerStates[0].Trait = GameData.FakeTraits[0];
      Dictionary.HungerStates[1].Trait = GameData.FakeTraits[1];
      // Each Rarity slot gets a name lookup and a description lookup, with tag ID 0. The lambda
      // reads the slot and its tag ID when it is called, not when it is assigned, so replacing
      // Rarity[0] later makes the lookup follow the new object.
      if (Dictionary.Rarity[0] != null)
      {
        Dictionary.Rarity[0].Name_TagID = 0;
        Dictionary.Rarity[0].OnGetTag_Name = (Asset a, string o) =>
        {
          // The lookup returns an empty string when TagValues holds no value for the ID, so
          // callers never get null from a missing tag. Both lambda parameters are ignored.
          return (!TagValues.HasValue(Dictionary.Rarity[0].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[0].Name_TagID);
        };
      }
      // The description lookup follows the same pattern as the name lookup. Its tag ID of 0 is
      // kept only in Description_TagID.
      if (Dictionary.Rarity[0] != null)
      {
        Dictionary.Rarity[0].Description_TagID = 0;
        Dictionary.Rarity[0].OnGetTag_Description = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[0].Description_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[0].Description_TagID);
        };
      }
      // Rarity[1] name lookup. The delegate takes an Asset parameter, unlike the Gender and later
      // delegates, which take their own type.
      if (Dictionary.Rarity[1] != null)
      {
        Dictionary.Rarity[1].Name_TagID = 0;
        Dictionary.Rarity[1].OnGetTag_Name = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[1].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[1].Name_TagID);
        };
      }
      // Rarity[1] description lookup, which reads Description_TagID at call time.
      if (Dictionary.Rarity[1] != null)
      {
        Dictionary.Rarity[1].Description_TagID = 0;
        Dictionary.Rarity[1].OnGetTag_Description = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[1].Description_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[1].Description_TagID);
        };
      }
      // Rarity[2] name lookup.
      if (Dictionary.Rarity[2] != null)
      {
        Dictionary.Rarity[2].Name_TagID = 0;
        Dictionary.Rarity[2].OnGetTag_Name = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[2].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[2].Name_TagID);
        };
      }
      // Rarity[2] description lookup.
      if (Dictionary.Rarity[2] != null)
      {
        Dictionary.Rarity[2].Description_TagID = 0;
        Dictionary.Rarity[2].OnGetTag_Description = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[2].Description_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[2].Description_TagID);
        };
      }
      // Rarity[3] name lookup.
      if (Dictionary.Rarity[3] != null)
      {
        Dictionary.Rarity[3].Name_TagID = 0;
        Dictionary.Rarity[3].OnGetTag_Name = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[3].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[3].Name_TagID);
        };
      }
      // Rarity[3] description lookup.
      if (Dictionary.Rarity[3] != null)
      {
        Dictionary.Rarity[3].Description_TagID = 0;
        Dictionary.Rarity[3].OnGetTag_Description = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[3].Description_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[3].Description_TagID);
        };
      }
      // Rarity[4] name lookup.
      if (Dictionary.Rarity[4] != null)
      {
        Dictionary.Rarity[4].Name_TagID = 0;
        Dictionary.Rarity[4].OnGetTag_Name = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[4].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[4].Name_TagID);
        };
      }
      // Rarity[4] description lookup. It is the last slot that InitValues touches in Rarity.
      if (Dictionary.Rarity[4] != null)
      {
        Dictionary.Rarity[4].Description_TagID = 0;
        Dictionary.Rarity[4].OnGetTag_Description = (Asset a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Rarity[4].Description_TagID)) ? ("") : TagValues.GetValue(Dictionary.Rarity[4].Description_TagID);
        };
      }
      // Gender slots get only a name lookup, each with its own nonzero tag ID. The delegate
      // signature takes a clGender.
      if (Dictionary.Gender[0] != null)
      {
        Dictionary.Gender[0].Name_TagID = 3261280407956189620;
        Dictionary.Gender[0].OnGetTag_Name = (clGender a, string o) =>
        {
          // An empty string is returned when TagValues has no entry for this Gender name ID.
          return (!TagValues.HasValue(Dictionary.Gender[0].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Gender[0].Name_TagID);
        };
      }
      // Gender[1] name lookup with its own tag ID.
      if (Dictionary.Gender[1] != null)
      {
        Dictionary.Gender[1].Name_TagID = 6107555372492771851;
        Dictionary.Gender[1].OnGetTag_Name = (clGender a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Gender[1].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Gender[1].Name_TagID);
        };
      }
      // Gender[2] name lookup with its own tag ID.
      if (Dictionary.Gender[2] != null)
      {
        Dictionary.Gender[2].Name_TagID = 6882174508424471749;
        Dictionary.Gender[2].OnGetTag_Name = (clGender a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.Gender[2].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.Gender[2].Name_TagID);
        };
      }
      // DataTags slots use the Tag_TagID and OnGetTag_Tag pair, with one distinct ID per slot from
      // 0 to 7.
      if (Dictionary.DataTags[0] != null)
      {
        Dictionary.DataTags[0].Tag_TagID = 519156199374664960;
        Dictionary.DataTags[0].OnGetTag_Tag = (DataTag a, string o) =>
        {
          // The value is resolved through TagValues on each call. An empty string means that the
          // tag is missing.
          return (!TagValues.HasValue(Dictionary.DataTags[0].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[0].Tag_TagID);
        };
      }
      // DataTags[1] tag lookup.
      if (Dictionary.DataTags[1] != null)
      {
        Dictionary.DataTags[1].Tag_TagID = 7436685240004392194;
        Dictionary.DataTags[1].OnGetTag_Tag = (DataTag a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.DataTags[1].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[1].Tag_TagID);
        };
      }
      // DataTags[2] tag lookup.
      if (Dictionary.DataTags[2] != null)
      {
        Dictionary.DataTags[2].Tag_TagID = 5563187810253812996;
        Dictionary.DataTags[2].OnGetTag_Tag = (DataTag a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.DataTags[2].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[2].Tag_TagID);
        };
      }
      // DataTags[3] tag lookup.
      if (Dictionary.DataTags[3] != null)
      {
        Dictionary.DataTags[3].Tag_TagID = 5707303011669456134;
        Dictionary.DataTags[3].OnGetTag_Tag = (DataTag a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.DataTags[3].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[3].Tag_TagID);
        };
      }
      // DataTags[4] tag lookup.
      if (Dictionary.DataTags[4] != null)
      {
        Dictionary.DataTags[4].Tag_TagID = 1018646918940012487;
        Dictionary.DataTags[4].OnGetTag_Tag = (DataTag a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.DataTags[4].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[4].Tag_TagID);
        };
      }
      // DataTags[5] tag lookup.
      if (Dictionary.DataTags[5] != null)
      {
        Dictionary.DataTags[5].Tag_TagID = 4549469038182281161;
        Dictionary.DataTags[5].OnGetTag_Tag = (DataTag a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.DataTags[5].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[5].Tag_TagID);
        };
      }
      // DataTags[6] tag lookup.
      if (Dictionary.DataTags[6] != null)
      {
        Dictionary.DataTags[6].Tag_TagID = 3973008296179347403;
        Dictionary.DataTags[6].OnGetTag_Tag = (DataTag a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.DataTags[6].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[6].Tag_TagID);
        };
      }
      // DataTags[7] tag lookup. It is the last DataTags slot that InitValues touches.
      if (Dictionary.DataTags[7] != null)
      {
        Dictionary.DataTags[7].Tag_TagID = 8584695366740488145;
        Dictionary.DataTags[7].OnGetTag_Tag = (DataTag a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.DataTags[7].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.DataTags[7].Tag_TagID);
        };
      }
      // MoodRanges also use the Tag_TagID and OnGetTag_Tag pair, one ID per slot from 0 to 6.
      if (Dictionary.MoodRanges[0] != null)
      {
        Dictionary.MoodRanges[0].Tag_TagID = 6012483451725418961;
        Dictionary.MoodRanges[0].OnGetTag_Tag = (MoodRange a, string o) =>
        {
          // The lookup is resolved on each call and gives an empty string when TagValues has no
          // value.
          return (!TagValues.HasValue(Dictionary.MoodRanges[0].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.MoodRanges[0].Tag_TagID);
        };
      }
      // MoodRanges[1] tag lookup.
      if (Dictionary.MoodRanges[1] != null)
      {
        Dictionary.MoodRanges[1].Tag_TagID = 1112567125966459372;
        Dictionary.MoodRanges[1].OnGetTag_Tag = (MoodRange a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.MoodRanges[1].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.MoodRanges[1].Tag_TagID);
        };
      }
      // MoodRanges[2] tag lookup.
      if (Dictionary.MoodRanges[2] != null)
      {
        Dictionary.MoodRanges[2].Tag_TagID = 4283101293549064711;
        Dictionary.MoodRanges[2].OnGetTag_Tag = (MoodRange a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.MoodRanges[2].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.MoodRanges[2].Tag_TagID);
        };
      }
      // MoodRanges[3] tag lookup.
      if (Dictionary.MoodRanges[3] != null)
      {
        Dictionary.MoodRanges[3].Tag_TagID = 6801042650293345424;
        Dictionary.MoodRanges[3].OnGetTag_Tag = (MoodRange a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.MoodRanges[3].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.MoodRanges[3].Tag_TagID);
        };
      }
      // MoodRanges[4] tag lookup.
      if (Dictionary.MoodRanges[4] != null)
      {
        Dictionary.MoodRanges[4].Tag_TagID = 1833143296931795519;
        Dictionary.MoodRanges[4].OnGetTag_Tag = (MoodRange a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.MoodRanges[4].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.MoodRanges[4].Tag_TagID);
        };
      }
      // MoodRanges[5] tag lookup.
      if (Dictionary.MoodRanges[5] != null)
      {
        Dictionary.MoodRanges[5].Tag_TagID = 5003677481979482714;
        Dictionary.MoodRanges[5].OnGetTag_Tag = (MoodRange a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.MoodRanges[5].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.MoodRanges[5].Tag_TagID);
        };
      }
      // MoodRanges[6] tag lookup.
      if (Dictionary.MoodRanges[6] != null)
      {
        Dictionary.MoodRanges[6].Tag_TagID = 4859562375323456144;
        Dictionary.MoodRanges[6].OnGetTag_Tag = (MoodRange a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.MoodRanges[6].Tag_TagID)) ? ("") : TagValues.GetValue(Dictionary.MoodRanges[6].Tag_TagID);
        };
      }
      // HungerStates use Name_TagID and OnGetTag_Name, one ID per slot from 0 to 2.
      if (Dictionary.HungerStates[0] != null)
      {
        Dictionary.HungerStates[0].Name_TagID = 6879498068686287444;
        Dictionary.HungerStates[0].OnGetTag_Name = (HungerState a, string o) =>
        {
          // The lookup gives an empty string when no tag value exists.
          return (!TagValues.HasValue(Dictionary.HungerStates[0].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.HungerStates[0].Name_TagID);
        };
      }
      // HungerStates[1] name lookup.
      if (Dictionary.HungerStates[1] != null)
      {
        Dictionary.HungerStates[1].Name_TagID = 1691351315108737622;
        Dictionary.HungerStates[1].OnGetTag_Name = (HungerState a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.HungerStates[1].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.HungerStates[1].Name_TagID);
        };
      }
      // HungerStates[2] name lookup.
      if (Dictionary.HungerStates[2] != null)
      {
        Dictionary.HungerStates[2].Name_TagID = 7340427927565710320;
        Dictionary.HungerStates[2].OnGetTag_Name = (HungerState a, string o) =>
        {
          return (!TagValues.HasValue(Dictionary.HungerStates[2].Name_TagID)) ? ("") : TagValues.GetValue(Dictionary.HungerStates[2].Name_TagID);
        };
      }
    }
    #endregion

    // поля для работы с данными в редакторе

    #region Rarity_prop

    public static List<clRarity> Rarity { get; private set; }

    #endregion

    #region Gender_prop

    /// <summary>
    /// Like Rarity above, each list property has a private setter. Only the readers and loaders in
    /// this class replace a whole list, while outside code can still change the list's contents.
    /// </summary>
    public static List<clGender> Gender { get; private set; }

    #endregion

    #region DataTags_prop

    /// <summary>
    /// DataTags slots 0 to 7 are addressed by DataTags_Obj.
    /// </summary>
    public static List<DataTag> DataTags { get; private set; }

    #endregion

    #region MoodRanges_prop

    /// <summary>
    /// MoodRanges slots 0 to 6 are addressed by MoodRanges_Obj.
    /// </summary>
    public static List<MoodRange> MoodRanges { get; private set; }

    #endregion

    #region HungerStates_prop

    /// <summary>
    /// HungerStates slots 0 to 2 are addressed by HungerStates_Obj.
    /// </summary>
    public static List<HungerState> HungerStates { get; private set; }

    #endregion

    #region Tags_prop

    /// <summary>
    /// Tags slots 0 to 11 are addressed by Tags_Obj.
    /// </summary>
    public static List<StringValue> Tags { get; private set; }

    #endregion


    /// <summary>
    /// Optional hooks, each checked for null before it is invoked. Which of them fire depends on
    /// the entry point, as noted at each method.
    /// </summary>
    public static Action OnBeforeSerialize;
    public static Action OnAfterSerialize;
    public static Action OnBeforeDeserialize;
    public static Action OnAfterDeserialize;

    // методы сериализации -----------------------------------------------------
    #region SerializedBin

    public static void SerializeToBinFile(string fileName)
    {
      // Writes the whole plain binary image to the file in one call, replacing any existing file.
      File.WriteAllBytes(fileName, SerializeBin());
    }

    public static byte[] SerializeBin() // сериализация в массив байт
    {
      // A fresh writer is used for each call, so the table of saved hashes starts empty and every
      // object's body is written once in this image.
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        // The array is taken inside the using block, before the writer is disposed.
        return bw.ToArray();
      }
    }
    
    /// <summary>
    /// Writes the six lists in a fixed order with no field headers. DeserializeBin must read them
    /// in exactly this order and count.
    /// </summary>
    public static void SerializeBin(GBufferWriter bw) // полная сериализация в бинарном формате
    {
      // Raises the before-serialize hook first, so handlers can adjust the lists before anything
      // is written.
      if (OnBeforeSerialize != null) OnBeforeSerialize();
      // Layout per list: -1 for a null list, otherwise the count and then one entry per element.
      // For example, the elements [null, a static object, A, A] write 4, then -1, then -2 with the
      // static ID, then A's hash followed by A's body, then A's hash alone. The hash is recorded
      // before the body is written, so a cycle back to A writes only the hash.
      if (Rarity == null) { bw.Write(-1); } else { bw.Write(Rarity.Count); for (int i = 0; i < Rarity.Count; i++) { if (Rarity[i] == null) { bw.Write((int)-1); } else { if (Rarity[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Rarity[i].Static_ObjectID); } else { int hash = Rarity[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); Rarity[i].SerializeBin(bw); } } } } }
      // Gender list, in the same layout.
      if (Gender == null) { bw.Write(-1); } else { bw.Write(Gender.Count); for (int i = 0; i < Gender.Count; i++) { if (Gender[i] == null) { bw.Write((int)-1); } else { if (Gender[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Gender[i].Static_ObjectID); } else { int hash = Gender[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); Gender[i].SerializeBin(bw); } } } } }
      // DataTags list, in the same layout.
      if (DataTags == null) { bw.Write(-1); } else { bw.Write(DataTags.Count); for (int i = 0; i < DataTags.Count; i++) { if (DataTags[i] == null) { bw.Write((int)-1); } else { if (DataTags[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(DataTags[i].Static_ObjectID); } else { int hash = DataTags[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); DataTags[i].SerializeBin(bw); } } } } }
      // MoodRanges list, in the same layout.
      if (MoodRanges == null) { bw.Write(-1); } else { bw.Write(MoodRanges.Count); for (int i = 0; i < MoodRanges.Count; i++) { if (MoodRanges[i] == null) { bw.Write((int)-1); } else { if (MoodRanges[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(MoodRanges[i].Static_ObjectID); } else { int hash = MoodRanges[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); MoodRanges[i].SerializeBin(bw); } } } } }
      // HungerStates list, in the same layout.
      if (HungerStates == null) { bw.Write(-1); } else { bw.Write(HungerStates.Count); for (int i = 0; i < HungerStates.Count; i++) { if (HungerStates[i] == null) { bw.Write((int)-1); } else { if (HungerStates[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(HungerStates[i].Static_ObjectID); } else { int hash = HungerStates[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); HungerStates[i].SerializeBin(bw); } } } } }
      // Tags list, in the same layout. It is the last field, so the stream ends here.
      if (Tags == null) { bw.Write(-1); } else { bw.Write(Tags.Count); for (int i = 0; i < Tags.Count; i++) { if (Tags[i] == null) { bw.Write((int)-1); } else { if (Tags[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Tags[i].Static_ObjectID); } else { int hash = Tags[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); Tags[i].SerializeBin(bw); } } } } }
    }
    #endregion

    #region SerializedBinVersionSafe

    /// <summary>
    /// Writes the version-safe image to the file, replacing any existing file.
    /// </summary>
    public static void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    /// <summary>
    /// A fresh writer per call keeps the table of saved hashes empty at the start.
    /// </summary>
    public static byte[] SerializeBinVersionSafe() // сериализация в массив байт
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        // The array is read out before the writer is disposed.
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Each field is written as two lookup keys, a position slot and then the list payload. This
    /// lets DeserializeFieldVersionSafe recognize a field by either key or jump over it.
    /// </summary>
    public static void SerializeBinVersionSafe(GBufferWriter bw) // полная сериализация в бинарном формате
    {
      // The field count that the reader loops over. It must equal the number of key/slot/payload
      // blocks written below.
      bw.Write((int)6); // total field count
      // First key: the hash of a fixed number pair. DeserializeFieldVersionSafe reads it back as a
      // string and tries it first in ReadField.
      bw.Write(Utils.GetHash(1441865918671748418, 8611596524963923615));
      // Second key: the hash of the name and type text. It is tried if the first key is not found.
      bw.Write(Utils.GetHash("Rarity", "List<clRarity>"));

      // Remembers where the position slot begins, so it can be overwritten once the payload length
      // is known.
      int p = bw.Position;
      // Placeholder int. Its value is overwritten below.
      bw.Write((int)p); // temp size data 
      // The Rarity payload uses the same layout as SerializeBin, but nested objects are written
      // with SerializeBinVersionSafe.
      if (Rarity == null) { bw.Write(-1); } else { bw.Write(Rarity.Count); for (int i = 0; i < Rarity.Count; i++) { if (Rarity[i] == null) { bw.Write((int)-1); } else { if (Rarity[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Rarity[i].Static_ObjectID); } else { int hash = Rarity[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); Rarity[i].SerializeBinVersionSafe(bw); } } } } }
      // The slot gets the absolute offset where the payload ends, not a length. For example, a
      // slot at 100 and a payload ending at 180 store 180, and the reader jumps to 180 to skip the
      // field.
      int to = bw.Position; // store end
      bw.Position = p; // restore temp
      bw.Write(to); // write size
      // The writer goes back to the end so that the next field is appended after this payload.
      bw.Position = to; // restore end

      // Gender field: its two keys, then the same slot-and-backpatch steps.
      bw.Write(Utils.GetHash(5026691461754556269, 8179155949651958877));
      bw.Write(Utils.GetHash("Gender", "List<clGender>"));

      // The slot position for Gender is reused in p. The stored value is the offset just past the
      // Gender payload.
      p = bw.Position;
      bw.Write((int)p); // temp size data 
      if (Gender == null) { bw.Write(-1); } else { bw.Write(Gender.Count); for (int i = 0; i < Gender.Count; i++) { if (Gender[i] == null) { bw.Write((int)-1); } else { if (Gender[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Gender[i].Static_ObjectID); } else { int hash = Gender[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); Gender[i].SerializeBinVersionSafe(bw); } } } } }
      to = bw.Position; // store end
      bw.Position = p; // restore temp
      bw.Write(to); // write size
      bw.Position = to; // restore end

      // DataTags field keys.
      bw.Write(Utils.GetHash(951523979594669264, 2858916411886369380));
      bw.Write(Utils.GetHash("DataTags", "List<DataTag>"));

      // Placeholder slot for the DataTags end offset.
      p = bw.Position;
      bw.Write((int)p); // temp size data 
      if (DataTags == null) { bw.Write(-1); } else { bw.Write(DataTags.Count); for (int i = 0; i < DataTags.Count; i++) { if (DataTags[i] == null) { bw.Write((int)-1); } else { if (DataTags[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(DataTags[i].Static_ObjectID); } else { int hash = DataTags[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); DataTags[i].SerializeBinVersionSafe(bw); } } } } }
      to = bw.Position; // store end
      bw.Position = p; // restore temp
      bw.Write(to); // write size
      bw.Position = to; // restore end

      // MoodRanges field keys.
      bw.Write(Utils.GetHash(5752561911879395832, 2726142723714409356));
      bw.Write(Utils.GetHash("MoodRanges", "List<MoodRange>"));

      // Placeholder slot for the MoodRanges end offset.
      p = bw.Position;
      bw.Write((int)p); // temp size data 
      if (MoodRanges == null) { bw.Write(-1); } else { bw.Write(MoodRanges.Count); for (int i = 0; i < MoodRanges.Count; i++) { if (MoodRanges[i] == null) { bw.Write((int)-1); } else { if (MoodRanges[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(MoodRanges[i].Static_ObjectID); } else { int hash = MoodRanges[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); MoodRanges[i].SerializeBinVersionSafe(bw); } } } } }
      to = bw.Position; // store end
      bw.Position = p; // restore temp
      bw.Write(to); // write size
      bw.Position = to; // restore end

      // HungerStates field keys.
      bw.Write(Utils.GetHash(9069794126383432863, 9213909075518176655));
      bw.Write(Utils.GetHash("HungerStates", "List<HungerState>"));

      // Placeholder slot for the HungerStates end offset.
      p = bw.Position;
      bw.Write((int)p); // temp size data 
      if (HungerStates == null) { bw.Write(-1); } else { bw.Write(HungerStates.Count); for (int i = 0; i < HungerStates.Count; i++) { if (HungerStates[i] == null) { bw.Write((int)-1); } else { if (HungerStates[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(HungerStates[i].Static_ObjectID); } else { int hash = HungerStates[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); HungerStates[i].SerializeBinVersionSafe(bw); } } } } }
      to = bw.Position; // store end
      bw.Position = p; // restore temp
      bw.Write(to); // write size
      bw.Position = to; // restore end

      // Tags field keys. It is the sixth and last block counted by the header.
      bw.Write(Utils.GetHash(5702315002443754852, 6806624919212973961));
      bw.Write(Utils.GetHash("Tags", "List<StringValue>"));

      // Placeholder slot for the Tags end offset.
      p = bw.Position;
      bw.Write((int)p); // temp size data 
      if (Tags == null) { bw.Write(-1); } else { bw.Write(Tags.Count); for (int i = 0; i < Tags.Count; i++) { if (Tags[i] == null) { bw.Write((int)-1); } else { if (Tags[i].Static_ObjectID != 0) { bw.Write(-2); bw.Write(Tags[i].Static_ObjectID); } else { int hash = Tags[i].HashID; bw.Write(hash); if(!bw.ContainSavedObject(hash)) { bw.AddToSaveObject(hash); Tags[i].SerializeBinVersionSafe(bw); } } } } }
      to = bw.Position; // store end
      bw.Position = p; // restore temp
      bw.Write(to); // write size
      bw.Position = to; // restore end

      // The after-serialize hook fires once every field has been written and patched.
      if (OnAfterSerialize != null) OnAfterSerialize();
    }
    #endregion
    
    // методы десериализации -----------------------------------------------------
    #region DeserializeBin

    public static void DeserializeFromBinFile(string fileName)
    {
      // A missing file leaves the current lists untouched and raises no error.
      if (File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
    }

    public static void DeserializeBin(byte[] data)
    {
      // A new reader per call starts with an empty table of read objects, so hashes are resolved
      // only within this image.
      using (GBufferReader br = new  GBufferReader(data))
        DeserializeBin(br);
    }

    /// <summary>
    /// Reads the plain layout from SerializeBin: six lists in fixed order, with no keys or skip
    /// offsets. Any change to the field order must be made on both sides.
    /// </summary>
    public static void DeserializeBin(GBufferReader br) // полная десериализация в бинарном формате
    {
      // The before-deserialize hook fires once before the first list is replaced.
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      int ctype = 0;
      int count = 0;
      // Rarity count. -1 means that a null list was written.
      count = br.ReadInt32();
      if (count == -1)
      {
        Rarity = null;
      }
      else
      {
        Rarity = new List<clRarity>();
        for (int i = 0; i < count; i++)
        {
          // Element tag: -1 null, -2 static link, an already read hash for a back reference,
          // otherwise a new object.
          ctype = br.ReadInt32();
          if (ctype == -1) { Rarity.Add(null); }
          else if (ctype == -2)
          {
            long staticLink = br.ReadInt64();
            // The shared static instance is reused only if it is already registered. Otherwise the
            // slot stays null.
            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink)) Rarity.Add((clRarity)ClassCreator.StaticObjects[staticLink]);
            else { Rarity.Add(null); }
          }
          else if (br.ContainReadObject(ctype)) { Rarity.Add((clRarity)br.GetReadObject(ctype)); }
          else
          {
            // A new object starts with its class name. Its body is then read with
            // DeserializeBinVersionSafe.
            clRarity iRarity = ClassCreator.Create(br.ReadString()) as clRarity;
            if (iRarity != null)
            {
              // The object is registered before its body is read, so self and cyclic references
              // resolve to it.
              br.AddToReadObject(ctype, iRarity);
              iRarity.DeserializeBinVersionSafe(br);
            }
            Rarity.Add(iRarity);
          }
        }
      }
      // Gender count, read right after the last Rarity element.
      count = br.ReadInt32();
      if (count == -1)
      {
        Gender = null;
      }
      else
      {
        Gender = new List<clGender>();
        for (int i = 0; i < count; i++)
        {
          // Gender element tag.
          ctype = br.ReadInt32();
          if (ctype == -1) { Gender.Add(null); }
          else if (ctype == -2)
          {
            long staticLink = br.ReadInt64();
            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink)) Gender.Add((clGender)ClassCreator.StaticObjects[staticLink]);
            else { Gender.Add(null); }
          }
          else if (br.ContainReadObject(ctype)) { Gender.Add((clGender)br.GetReadObject(ctype)); }
          else
          {
            // Builds the Gender object named in the stream. A non-clGender result leaves a null
            // slot.
            clGender iGender = ClassCreator.Create(br.ReadString()) as clGender;
            if (iGender != null)
            {
              br.AddToReadObject(ctype, iGender);
              iGender.DeserializeBinVersionSafe(br);
            }
            Gender.Add(iGender);
          }
        }
      }
      // DataTags count.
      count = br.ReadInt32();
      if (count == -1)
      {
        DataTags = null;
      }
      else
      {
        DataTags = new List<DataTag>();
        for (int i = 0; i < count; i++)
        {
          // DataTags element tag.
          ctype = br.ReadInt32();
          if (ctype == -1) { DataTags.Add(null); }
          else if (ctype == -2)
          {
            long staticLink = br.ReadInt64();
            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink)) DataTags.Add((DataTag)ClassCreator.StaticObjects[staticLink]);
            else { DataTags.Add(null); }
          }
          else if (br.ContainReadObject(ctype)) { DataTags.Add((DataTag)br.GetReadObject(ctype)); }
          else
          {
            // Builds the DataTag from its class name.
            DataTag iDataTag = ClassCreator.Create(br.ReadString()) as DataTag;
            if (iDataTag != null)
            {
              br.AddToReadObject(ctype, iDataTag);
              iDataTag.DeserializeBinVersionSafe(br);
            }
            DataTags.Add(iDataTag);
          }
        }
      }
      // MoodRanges count.
      count = br.ReadInt32();
      if (count == -1)
      {
        MoodRanges = null;
      }
      else
      {
        MoodRanges = new List<MoodRange>();
        for (int i = 0; i < count; i++)
        {
          // MoodRanges element tag.
          ctype = br.ReadInt32();
          if (ctype == -1) { MoodRanges.Add(null); }
          else if (ctype == -2)
          {
            long staticLink = br.ReadInt64();
            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink)) MoodRanges.Add((MoodRange)ClassCreator.StaticObjects[staticLink]);
            else { MoodRanges.Add(null); }
          }
          else if (br.ContainReadObject(ctype)) { MoodRanges.Add((MoodRange)br.GetReadObject(ctype)); }
          else
          {
            // Builds the MoodRange from its class name.
            MoodRange iMoodRange = ClassCreator.Create(br.ReadString()) as MoodRange;
            if (iMoodRange != null)
            {
              br.AddToReadObject(ctype, iMoodRange);
              iMoodRange.DeserializeBinVersionSafe(br);
            }
            MoodRanges.Add(iMoodRange);
          }
        }
      }
      // HungerStates count.
      count = br.ReadInt32();
      if (count == -1)
      {
        HungerStates = null;
      }
      else
      {
        HungerStates = new List<HungerState>();
        for (int i = 0; i < count; i++)
        {
          // HungerStates element tag.
          ctype = br.ReadInt32();
          if (ctype == -1) { HungerStates.Add(null); }
          else if (ctype == -2)
          {
            long staticLink = br.ReadInt64();
            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink)) HungerStates.Add((HungerState)ClassCreator.StaticObjects[staticLink]);
            else { HungerStates.Add(null); }
          }
          else if (br.ContainReadObject(ctype)) { HungerStates.Add((HungerState)br.GetReadObject(ctype)); }
          else
          {
            // Builds the HungerState from its class name.
            HungerState iHungerState = ClassCreator.Create(br.ReadString()) as HungerState;
            if (iHungerState != null)
            {
              br.AddToReadObject(ctype, iHungerState);
              iHungerState.DeserializeBinVersionSafe(br);
            }
            HungerStates.Add(iHungerState);
          }
        }
      }
      // Tags count. It is the last list in the plain layout.
      count = br.ReadInt32();
      if (count == -1)
      {
        Tags = null;
      }
      else
      {
        Tags = new List<StringValue>();
        for (int i = 0; i < count; i++)
        {
          // Tags element tag.
          ctype = br.ReadInt32();
          if (ctype == -1) { Tags.Add(null); }
          else if (ctype == -2)
          {
            long staticLink = br.ReadInt64();
            if (staticLink != 0 && ClassCreator.StaticObjects.ContainsKey(staticLink)) Tags.Add((StringValue)ClassCreator.StaticObjects[staticLink]);
            else { Tags.Add(null); }
          }
          else if (br.ContainReadObject(ctype)) { Tags.Add((StringValue)br.GetReadObject(ctype)); }
          else
          {
            // Builds the StringValue from its class name.
            StringValue iStringValue = ClassCreator.Create(br.ReadString()) as StringValue;
            if (iStringValue != null)
            {
              br.AddToReadObject(ctype, iStringValue);
              iStringValue.DeserializeBinVersionSafe(br);
            }
            Tags.Add(iStringValue);
          }
        }
      }
      // The after-deserialize hook fires after all six lists are replaced.
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    #endregion

    #region DeserializeBinVersionSafe

    public static void DeserializeBinVersionSafe(GBufferReader br)
    {
      // The number of field blocks that the writer declared. Each pass of the loop consumes
      // exactly one block.
      int fieldcount = br.ReadInt32();
      // Fields are handled in stream order, so a list present in the data replaces the current
      // list and a list missing from the data is left as it was.
      for (int j = 0; j < fieldcount; j++)
        DeserializeFieldVersionSafe(br);
    }

    private static void DeserializeFieldVersionSafe(GBufferReader br)
    {
      // The before and after hooks fire once per field here, not once per image, so handlers run
      // six times for a full image.
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      // The first key is read and tried first in ReadField. The second key serves as a fallback.
      string fName = br.ReadString();
      string hName = br.ReadString();
      // The absolute offset where this field's payload ends. It is used only when no reader
      // matches.
      int ppos = br.ReadInt32();

      // Если такого поля нет, то пропускаем
      if (ReadField.ContainsKey(fName))
        ReadField[fName](br);
      else
      {
        // The miss is logged through Error.AddError and loading continues with the fallback key.
        Error.AddError("DeserializeBinVersionSafe: HashID Dictionary." + hName + " not found. Try load by hashName...");
        // The name-based key can still match when the first key is not registered.
        if (ReadField.ContainsKey(hName))
          ReadField[hName](br);
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName Dictionary." + hName + " not found. Goto next field.");
          // With no reader for either key, the payload is skipped by jumping straight to its end
          // offset, so the next header is read in place.
          br.Position = ppos; // перейдем к следующей позиции    
        }
      }

      // The after hook fires once for each field processed.
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    public static void DeserializeFromBinFileVersionSafe(string fileName)
    {
      // A missing file leaves the current lists untouched.
      if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }

    public static void DeserializeBinVersionSafe(byte[] data)
    {
      // A fresh reader per call keeps hash resolution inside this image.
      using (GBufferReader br = new GBufferReader(data))
        DeserializeBinVersionSafe(br);
    }

    #endregion

    // вычисляем размер данных для загрузки/сохранения

    #region CalcMaxSize
    private static void CalcMaxSize(ProgressCalc pc)
    {
      // Counts the item that opens the Dictionary object written by Save.
      pc.MaxValue += 1;
      // For each non-null list, one item for the open and one for Count are counted, then one per
      // element (static, repeated or null), a recursive count for each first-seen object, and one
      // for the end. For example, five static Rarity entries add 2 + 5 + 1 = 8, which matches the
      // items Save writes for that list.
      if (Rarity != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < Rarity.Count; i++) { if (Rarity[i] != null) { if (Rarity[i].clRarity_ObjectID != 0) { pc.IncMax(1); } else if (!pc.ObjSet.Contains(Rarity[i].GetHashCode())) { pc.ObjSet.Add(Rarity[i].GetHashCode()); Rarity[i].CalcMaxSize(pc); } else { pc.IncMax(1); } } else { pc.IncMax(1); } } pc.IncMax(1); }
      // Gender items, counted by the same rule.
      if (Gender != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < Gender.Count; i++) { if (Gender[i] != null) { if (Gender[i].clGender_ObjectID != 0) { pc.IncMax(1); } else if (!pc.ObjSet.Contains(Gender[i].GetHashCode())) { pc.ObjSet.Add(Gender[i].GetHashCode()); Gender[i].CalcMaxSize(pc); } else { pc.IncMax(1); } } else { pc.IncMax(1); } } pc.IncMax(1); }
      // DataTags items.
      if (DataTags != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < DataTags.Count; i++) { if (DataTags[i] != null) { if (DataTags[i].DataTag_ObjectID != 0) { pc.IncMax(1); } else if (!pc.ObjSet.Contains(DataTags[i].GetHashCode())) { pc.ObjSet.Add(DataTags[i].GetHashCode()); DataTags[i].CalcMaxSize(pc); } else { pc.IncMax(1); } } else { pc.IncMax(1); } } pc.IncMax(1); }
      // MoodRanges items.
      if (MoodRanges != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < MoodRanges.Count; i++) { if (MoodRanges[i] != null) { if (MoodRanges[i].MoodRange_ObjectID != 0) { pc.IncMax(1); } else if (!pc.ObjSet.Contains(MoodRanges[i].GetHashCode())) { pc.ObjSet.Add(MoodRanges[i].GetHashCode()); MoodRanges[i].CalcMaxSize(pc); } else { pc.IncMax(1); } } else { pc.IncMax(1); } } pc.IncMax(1); }
      // HungerStates items.
      if (HungerStates != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < HungerStates.Count; i++) { if (HungerStates[i] != null) { if (HungerStates[i].HungerState_ObjectID != 0) { pc.IncMax(1); } else if (!pc.ObjSet.Contains(HungerStates[i].GetHashCode())) { pc.ObjSet.Add(HungerStates[i].GetHashCode()); HungerStates[i].CalcMaxSize(pc); } else { pc.IncMax(1); } } else { pc.IncMax(1); } } pc.IncMax(1); }
      // Tags items. Null lists count nothing, just as Save writes nothing for them.
      if (Tags != null) { pc.IncMax(1); pc.IncMax(1); for (int i = 0; i < Tags.Count; i++) { if (Tags[i] != null) { if (Tags[i].StringValue_ObjectID != 0) { pc.IncMax(1); } else if (!pc.ObjSet.Contains(Tags[i].GetHashCode())) { pc.ObjSet.Add(Tags[i].GetHashCode()); Tags[i].CalcMaxSize(pc); } else { pc.IncMax(1); } } else { pc.IncMax(1); } } pc.IncMax(1); }
      // Counts the end item for the Dictionary object.
      pc.MaxValue += 1;
    }
    #endregion

    // сохранение в файл 
    #region Save_file

    public static void Save(string fileName, ProgressCalc prg = null)
    {
      // The progress maximum is computed only when a progress object is given, so the saver's
      // progress steps have a known total.
      if(prg != null) CalcMaxSize(prg);
      byte[] data = null;
      // With no file name the saver collects its output in memory, which is taken out with ToArray
      // before disposal.
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The top object is always named "Dictionary" with an empty key, and LoadMod and
        // Deserialize look for that name.
        Save(fs, "Dictionary", "33826F970C38023D", "");
        data = fs.ToArray();
      }
      // The file is written only after the whole image is built, so a failure during Save leaves
      // the old file in place.
      File.WriteAllBytes(fileName, data);
    }

    public static void SaveStr(string fileName, ProgressCalc prg = null)
    {
      // Same progress set-up as Save.
      if(prg != null) CalcMaxSize(prg);
      // This saver is given the file name directly, and the output goes through it instead of
      // through a byte array.
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "Dictionary", "33826F970C38023D", "");
      }
    }


    public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
    {
      // Opens the static object. Load stops at the first end item it meets at this level, so the
      // matching end item at the bottom must come last.
      fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Static", ClassID = "33826F970C38023D", KeyValue = key });

      if (Rarity != null)
      {
        // Opens the Rarity list item. Load accepts it only when ListType, FieldType and ClassID
        // match these values.
        fs.Write(new FSItem('O') { Name = "Rarity", FieldID = "14028969E82BFD42", ListType = "List", FieldType = "Class", ClassID = "77828969CB76869F", Hash = ((uint)Rarity.GetHashCode()).ToString() }); // HASH
        // Load reads the Count item immediately after the open item, so it must directly follow.
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Rarity.Count.ToString() });
        for (int i = 0; i < Rarity.Count; i++)
        {
          if (Rarity[i] != null)
          {
            // Static objects are written as a reference item carrying their ID. Load looks the ID
            // up in ClassCreator.StaticObjects.
            if (Rarity[i].clRarity_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Rarity[" + i + "]", StaticID = Rarity[i].clRarity_ObjectID.ToString() }); // if this an static object  
            else
            {
              // fs.ObjSet is shared by the whole save, so an object that appears in several lists,
              // or twice in one list, has its body written once.
              if (!fs.ObjSet.Contains(Rarity[i].GetHashCode()))
              {
                fs.ObjSet.Add(Rarity[i].GetHashCode());
                // The first appearance writes the full object, keyed by its hash code cast to
                // uint. Load registers the new instance under that number.
                Rarity[i].Save(fs, "Rarity[" + i + "]", "", ((uint)Rarity[i].GetHashCode()).ToString());
              }
              else
              {
                // A later appearance writes only the hash. Load resolves it from objects it has
                // already read.
                fs.Write(new FSItem('P') { Name = "Rarity[" + i + "]", Hash = ((uint)Rarity[i].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            // Null is written as an explicit item, so Load still takes one item per slot.
            fs.Write(new FSItem('P') { Name = "Rarity[" + i + "]", Value = "null" });
          }
        }
        // Closes the Rarity list. Load's skip loop searches for this FieldID to finish the field.
        fs.Write(new FSItem('E') { Name = "Rarity", FieldID = "14028969E82BFD42" });
      }
      // Gender list, in the same item sequence.
      if (Gender != null)
      {
        fs.Write(new FSItem('O') { Name = "Gender", FieldID = "45C265407D5E8F6D", ListType = "List", FieldType = "Class", ClassID = "718233004D871C5D", Hash = ((uint)Gender.GetHashCode()).ToString() }); // HASH
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Gender.Count.ToString() });
        for (int i = 0; i < Gender.Count; i++)
        {
          if (Gender[i] != null)
          {
            if (Gender[i].clGender_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Gender[" + i + "]", StaticID = Gender[i].clGender_ObjectID.ToString() }); // if this an static object  
            else
            {
              if (!fs.ObjSet.Contains(Gender[i].GetHashCode()))
              {
                fs.ObjSet.Add(Gender[i].GetHashCode());
                Gender[i].Save(fs, "Gender[" + i + "]", "", ((uint)Gender[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "Gender[" + i + "]", Hash = ((uint)Gender[i].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "Gender[" + i + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "Gender", FieldID = "45C265407D5E8F6D" });
      }
      // DataTags list, in the same item sequence.
      if (DataTags != null)
      {
        fs.Write(new FSItem('O') { Name = "DataTags", FieldID = "0D347E049F019CD0", ListType = "List", FieldType = "Class", ClassID = "27ACE95455057A64", Hash = ((uint)DataTags.GetHashCode()).ToString() }); // HASH
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = DataTags.Count.ToString() });
        for (int i = 0; i < DataTags.Count; i++)
        {
          if (DataTags[i] != null)
          {
            if (DataTags[i].DataTag_ObjectID != 0) fs.Write(new FSItem('P') { Name = "DataTags[" + i + "]", StaticID = DataTags[i].DataTag_ObjectID.ToString() }); // if this an static object  
            else
            {
              if (!fs.ObjSet.Contains(DataTags[i].GetHashCode()))
              {
                fs.ObjSet.Add(DataTags[i].GetHashCode());
                DataTags[i].Save(fs, "DataTags[" + i + "]", "", ((uint)DataTags[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "DataTags[" + i + "]", Hash = ((uint)DataTags[i].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "DataTags[" + i + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "DataTags", FieldID = "0D347E049F019CD0" });
      }
      // MoodRanges list, in the same item sequence.
      if (MoodRanges != null)
      {
        fs.Write(new FSItem('O') { Name = "MoodRanges", FieldID = "4FD534949A0369F8", ListType = "List", FieldType = "Class", ClassID = "25D5345D0E03638C", Hash = ((uint)MoodRanges.GetHashCode()).ToString() }); // HASH
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = MoodRanges.Count.ToString() });
        for (int i = 0; i < MoodRanges.Count; i++)
        {
          if (MoodRanges[i] != null)
          {
            if (MoodRanges[i].MoodRange_ObjectID != 0) fs.Write(new FSItem('P') { Name = "MoodRanges[" + i + "]", StaticID = MoodRanges[i].MoodRange_ObjectID.ToString() }); // if this an static object  
            else
            {
              if (!fs.ObjSet.Contains(MoodRanges[i].GetHashCode()))
              {
                fs.ObjSet.Add(MoodRanges[i].GetHashCode());
                MoodRanges[i].Save(fs, "MoodRanges[" + i + "]", "", ((uint)MoodRanges[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "MoodRanges[" + i + "]", Hash = ((uint)MoodRanges[i].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "MoodRanges[" + i + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "MoodRanges", FieldID = "4FD534949A0369F8" });
      }
      // HungerStates list, in the same item sequence.
      if (HungerStates != null)
      {
        fs.Write(new FSItem('O') { Name = "HungerStates", FieldID = "7DDE61B44102449F", ListType = "List", FieldType = "Class", ClassID = "7FDE617C9F023D8F", Hash = ((uint)HungerStates.GetHashCode()).ToString() }); // HASH
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = HungerStates.Count.ToString() });
        for (int i = 0; i < HungerStates.Count; i++)
        {
          if (HungerStates[i] != null)
          {
            if (HungerStates[i].HungerState_ObjectID != 0) fs.Write(new FSItem('P') { Name = "HungerStates[" + i + "]", StaticID = HungerStates[i].HungerState_ObjectID.ToString() }); // if this an static object  
            else
            {
              if (!fs.ObjSet.Contains(HungerStates[i].GetHashCode()))
              {
                fs.ObjSet.Add(HungerStates[i].GetHashCode());
                HungerStates[i].Save(fs, "HungerStates[" + i + "]", "", ((uint)HungerStates[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "HungerStates[" + i + "]", Hash = ((uint)HungerStates[i].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "HungerStates[" + i + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "HungerStates", FieldID = "7DDE61B44102449F" });
      }
      // Tags list, in the same item sequence.
      if (Tags != null)
      {
        fs.Write(new FSItem('O') { Name = "Tags", FieldID = "4F22B148560A6D64", ListType = "List", FieldType = "Class", ClassID = "5E75FD4D0D02DF89", Hash = ((uint)Tags.GetHashCode()).ToString() }); // HASH
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Tags.Count.ToString() });
        for (int i = 0; i < Tags.Count; i++)
        {
          if (Tags[i] != null)
          {
            if (Tags[i].StringValue_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Tags[" + i + "]", StaticID = Tags[i].StringValue_ObjectID.ToString() }); // if this an static object  
            else
            {
              if (!fs.ObjSet.Contains(Tags[i].GetHashCode()))
              {
                fs.ObjSet.Add(Tags[i].GetHashCode());
                Tags[i].Save(fs, "Tags[" + i + "]", "", ((uint)Tags[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = "Tags[" + i + "]", Hash = ((uint)Tags[i].GetHashCode()).ToString() });
              }
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "Tags[" + i + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "Tags", FieldID = "4F22B148560A6D64" });
      }
      // Closes the Dictionary object, which ends Load's top-level loop.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    } 

    #endregion

    // загрузка из файла
    #region Load_file

    public static void Load(string fileName, ProgressCalc prg = null)
    {
      // A missing file leaves the lists unchanged.
      if (File.Exists(fileName))
      {
        // The bytes are read fully and parsed from memory.
        using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
          Load(fs);
      }
    }

    public static void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        // The loader is given the path directly, not a byte array.
        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
          Load(fs);
      }
    }

    public static void Load(FileStringLoader sr)
    {
      // Reads top-level items until the end of the stream or the Dictionary end item.
      while (!sr.EndFile)
      {
        FSItem fsi = sr.Read();
        // Each list case consumes its own end item, so the first end item seen here belongs to the
        // Dictionary object.
        if (fsi.Mode == 'E') return;
        string fieldID = fsi.FieldID;
        // Items are dispatched by FieldID. An unrecognized ID matches no case, and its item is
        // passed over.
        switch (fieldID)
        {
          #region Rarity
          case "14028969E82BFD42": // Rarity
            {
              // The element type is checked before anything is read. On a mismatch the case falls
              // through to the skip loop and the current list is kept.
              if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "77828969CB76869F")
              {
                fsi = sr.Read(); // Count
                // A Count that fails to parse gives 0, so the list comes back empty.
                int.TryParse(fsi.Value, out int count);
                // Pre-filling with nulls lets slots be assigned by index, and any slot not filled
                // stays null.
                Rarity = new List<clRarity>(new clRarity[count]);
                for (int i = 0; i < count; i++)
                {
                  fsi = sr.Read();  // open
                  // An early end item stops the loop and leaves the remaining slots null.
                  if (fsi.Mode == 'E' && fsi.FieldID == "14028969E82BFD42") break;

                  long staticID = 0;
                  uint fObjID = 0;
                  clRarity rarity = null; // объект
                  // An empty ID or the text "0" is treated as no static ID.
                  if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != 0.ToString()) long.TryParse(fsi.StaticID, out staticID);

                  // A known static ID reuses the registered shared instance.
                  if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    rarity = (clRarity)ClassCreator.StaticObjects[staticID];
                  else
                  {
                    // Otherwise the hash written by Save is parsed, and 0 means that none was
                    // given.
                    if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != 0.ToString()) uint.TryParse(fsi.Hash, out fObjID);
                    // A hash that has already been loaded is a back reference to the same
                    // instance.
                    if (fObjID != 0 && sr.Exists(fObjID))
                    {
                      rarity = (clRarity)sr.Objects[fObjID];
                    }
                    else
                    {
                      // Only an opening item carries a body. A property item that matched nothing,
                      // such as the "null" entry, leaves the slot null.
                      if (fsi.Mode != 'P')
                      {
                        rarity = new clRarity();
                        // The new object is registered under its hash before Load reads its body,
                        // so nested references to it resolve to this instance.
                        if (fObjID != 0) sr.Objects[fObjID] = rarity;
                        rarity.Load(sr);
                      }
                    }
                  }
                  // Records the result under its static ID in ClassCreator.StaticObjects.
                  if (staticID != 0)
                    ClassCreator.StaticObjects[staticID] = rarity;

                  Rarity[i] = rarity;
                }
              }
              // When the end item has already been read, the case is finished.
              if (fsi.Mode == 'E' && fsi.FieldID == "14028969E82BFD42") break;
              // Otherwise items are consumed up to this list's end item. After a full loop that is
              // the next item, and after a type mismatch it is the whole list body.
              do
              {
                fsi = sr.Read();
                if (fsi.Mode == 'E' && fsi.FieldID == "14028969E82BFD42") break;
              } while (!sr.EndFile);
            }
            break;
          #endregion

          #region Gender
          case "45C265407D5E8F6D": // Gender
            {
              // Gender list, following the same steps as the Rarity case.
              if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "718233004D871C5D")
              {
                fsi = sr.Read(); // Count
                int.TryParse(fsi.Value, out int count);
                // count null slots for Gender.
                Gender = new List<clGender>(new clGender[count]);
                for (int i = 0; i < count; i++)
                {
                  fsi = sr.Read();  // open
                  if (fsi.Mode == 'E' && fsi.FieldID == "45C265407D5E8F6D") break;

                  long staticID = 0;
                  uint fObjID = 0;
                  clGender gender = null; // объект
                  if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != 0.ToString()) long.TryParse(fsi.StaticID, out staticID);

                  if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    gender = (clGender)ClassCreator.StaticObjects[staticID];
                  else
                  {
                    if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != 0.ToString()) uint.TryParse(fsi.Hash, out fObjID);
                    if (fObjID != 0 && sr.Exists(fObjID))
                    {
                      gender = (clGender)sr.Objects[fObjID];
                    }
                    else
                    {
                      // A Gender body is loaded only from an opening item.
                      if (fsi.Mode != 'P')
                      {
                        gender = new clGender();
                        if (fObjID != 0) sr.Objects[fObjID] = gender;
                        gender.Load(sr);
                      }
                    }
                  }
                  if (staticID != 0)
                    ClassCreator.StaticObjects[staticID] = gender;

                  Gender[i] = gender;
                }
              }
              // Gender end handling, the same as for Rarity.
              if (fsi.Mode == 'E' && fsi.FieldID == "45C265407D5E8F6D") break;
              do
              {
                fsi = sr.Read();
                if (fsi.Mode == 'E' && fsi.FieldID == "45C265407D5E8F6D") break;
              } while (!sr.EndFile);
            }
            break;
          #endregion

          #region DataTags
          case "0D347E049F019CD0": // DataTags
            {
              // DataTags list, following the same steps.
              if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "27ACE95455057A64")
              {
                fsi = sr.Read(); // Count
                int.TryParse(fsi.Value, out int count);
                DataTags = new List<DataTag>(new DataTag[count]);
                for (int i = 0; i < count; i++)
                {
                  fsi = sr.Read();  // open
                  if (fsi.Mode == 'E' && fsi.FieldID == "0D347E049F019CD0") break;

                  long staticID = 0;
                  uint fObjID = 0;
                  DataTag dataTag = null; // объект
                  if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != 0.ToString()) long.TryParse(fsi.StaticID, out staticID);

                  if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    dataTag = (DataTag)ClassCreator.StaticObjects[staticID];
                  else
                  {
                    if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != 0.ToString()) uint.TryParse(fsi.Hash, out fObjID);
                    if (fObjID != 0 && sr.Exists(fObjID))
                    {
                      dataTag = (DataTag)sr.Objects[fObjID];
                    }
                    else
                    {
                      // A DataTag body is loaded only from an opening item.
                      if (fsi.Mode != 'P')
                      {
                        dataTag = new DataTag();
                        if (fObjID != 0) sr.Objects[fObjID] = dataTag;
                        dataTag.Load(sr);
                      }
                    }
                  }
                  if (staticID != 0)
                    ClassCreator.StaticObjects[staticID] = dataTag;

                  DataTags[i] = dataTag;
                }
              }
              // DataTags end handling.
              if (fsi.Mode == 'E' && fsi.FieldID == "0D347E049F019CD0") break;
              do
              {
                fsi = sr.Read();
                if (fsi.Mode == 'E' && fsi.FieldID == "0D347E049F019CD0") break;
              } while (!sr.EndFile);
            }
            break;
          #endregion

          #region MoodRanges
          case "4FD534949A0369F8": // MoodRanges
            {
              // MoodRanges list, following the same steps.
              if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "25D5345D0E03638C")
              {
                fsi = sr.Read(); // Count
                int.TryParse(fsi.Value, out int count);
                MoodRanges = new List<MoodRange>(new MoodRange[count]);
                for (int i = 0; i < count; i++)
                {
                  fsi = sr.Read();  // open
                  if (fsi.Mode == 'E' && fsi.FieldID == "4FD534949A0369F8") break;

                  long staticID = 0;
                  uint fObjID = 0;
                  MoodRange moodRange = null; // объект
                  if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != 0.ToString()) long.TryParse(fsi.StaticID, out staticID);

                  if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    moodRange = (MoodRange)ClassCreator.StaticObjects[staticID];
                  else
                  {
                    if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != 0.ToString()) uint.TryParse(fsi.Hash, out fObjID);
                    if (fObjID != 0 && sr.Exists(fObjID))
                    {
                      moodRange = (MoodRange)sr.Objects[fObjID];
                    }
                    else
                    {
                      // A MoodRange body is loaded only from an opening item.
                      if (fsi.Mode != 'P')
                      {
                        moodRange = new MoodRange();
                        if (fObjID != 0) sr.Objects[fObjID] = moodRange;
                        moodRange.Load(sr);
                      }
                    }
                  }
                  if (staticID != 0)
                    ClassCreator.StaticObjects[staticID] = moodRange;

                  MoodRanges[i] = moodRange;
                }
              }
              // MoodRanges end handling.
              if (fsi.Mode == 'E' && fsi.FieldID == "4FD534949A0369F8") break;
              do
              {
                fsi = sr.Read();
                if (fsi.Mode == 'E' && fsi.FieldID == "4FD534949A0369F8") break;
              } while (!sr.EndFile);
            }
            break;
          #endregion

          #region HungerStates
          case "7DDE61B44102449F": // HungerStates
            {
              // HungerStates list, following the same steps.
              if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "7FDE617C9F023D8F")
              {
                fsi = sr.Read(); // Count
                int.TryParse(fsi.Value, out int count);
                HungerStates = new List<HungerState>(new HungerState[count]);
                for (int i = 0; i < count; i++)
                {
                  fsi = sr.Read();  // open
                  if (fsi.Mode == 'E' && fsi.FieldID == "7DDE61B44102449F") break;

                  long staticID = 0;
                  uint fObjID = 0;
                  HungerState hungerState = null; // объект
                  if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != 0.ToString()) long.TryParse(fsi.StaticID, out staticID);

                  if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    hungerState = (HungerState)ClassCreator.StaticObjects[staticID];
                  else
                  {
                    if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != 0.ToString()) uint.TryParse(fsi.Hash, out fObjID);
                    if (fObjID != 0 && sr.Exists(fObjID))
                    {
                      hungerState = (HungerState)sr.Objects[fObjID];
                    }
                    else
                    {
                      // A HungerState body is loaded only from an opening item.
                      if (fsi.Mode != 'P')
                      {
                        hungerState = new HungerState();
                        if (fObjID != 0) sr.Objects[fObjID] = hungerState;
                        hungerState.Load(sr);
                      }
                    }
                  }
                  if (staticID != 0)
                    ClassCreator.StaticObjects[staticID] = hungerState;

                  HungerStates[i] = hungerState;
                }
              }
              // HungerStates end handling.
              if (fsi.Mode == 'E' && fsi.FieldID == "7DDE61B44102449F") break;
              do
              {
                fsi = sr.Read();
                if (fsi.Mode == 'E' && fsi.FieldID == "7DDE61B44102449F") break;
              } while (!sr.EndFile);
            }
            break;
          #endregion

          #region Tags
          case "4F22B148560A6D64": // Tags
            {
              // Tags list, following the same steps.
              if (fsi.ListType == "List" && fsi.FieldType == "Class" && fsi.ClassID == "5E75FD4D0D02DF89")
              {
                fsi = sr.Read(); // Count
                int.TryParse(fsi.Value, out int count);
                Tags = new List<StringValue>(new StringValue[count]);
                for (int i = 0; i < count; i++)
                {
                  fsi = sr.Read();  // open
                  if (fsi.Mode == 'E' && fsi.FieldID == "4F22B148560A6D64") break;

                  long staticID = 0;
                  uint fObjID = 0;
                  StringValue stringValue = null; // объект
                  if (!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != 0.ToString()) long.TryParse(fsi.StaticID, out staticID);

                  if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    stringValue = (StringValue)ClassCreator.StaticObjects[staticID];
                  else
                  {
                    if (!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != 0.ToString()) uint.TryParse(fsi.Hash, out fObjID);
                    if (fObjID != 0 && sr.Exists(fObjID))
                    {
                      stringValue = (StringValue)sr.Objects[fObjID];
                    }
                    else
                    {
                      // A StringValue body is loaded only from an opening item.
                      if (fsi.Mode != 'P')
                      {
                        stringValue = new StringValue();
                        if (fObjID != 0) sr.Objects[fObjID] = stringValue;
                        stringValue.Load(sr);
                      }
                    }
                  }
                  if (staticID != 0)
                    ClassCreator.StaticObjects[staticID] = stringValue;

                  Tags[i] = stringValue;
                }
              }
              // Tags end handling. It is the last case in the switch.
              if (fsi.Mode == 'E' && fsi.FieldID == "4F22B148560A6D64") break;
              do
              {
                fsi = sr.Read();
                if (fsi.Mode == 'E' && fsi.FieldID == "4F22B148560A6D64") break;
              } while (!sr.EndFile);
            }
            break;
            #endregion
        }
      }
    } 
    #endregion

    // сериализация в строку
    #region SerializedXMLSTR

    public static string Serialize()
    {
      // This entry point raises the before hook itself. The overload it calls raises only the
      // after hook.
      if (OnBeforeSerialize != null) OnBeforeSerialize();
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, "Dictionary");
        // The text is taken before the writer is disposed.
        return sw.ToString();
      }
    }

    // полная сериализация в строку
    public static void Serialize(GStringWriter sw, string tag_name)
    {
      // An empty tag name falls back to "Dictionary", the name that Deserialize(string) reads.
      if (tag_name == "") tag_name = "Dictionary";
      if (sw == null) sw = new GStringWriter();
      // All list objects are nested inside this tag object.
      sw.WriteObject(tag_name);

      // Each element is written as a Name[i].ObjectID field when it is static, and otherwise as a
      // Name[i].Hash field, with the body written only the first time that hash appears in
      // sw.ObjSet. For example, a static Rarity[2] becomes "Rarity[2].ObjectID". Null elements
      // write nothing, and Deserialize leaves those slots null. The hash is added to ObjSet after
      // the body has been written.
      if (Dictionary.Rarity != null) { sw.WriteObject("Rarity"); sw.WriteField("Count", Dictionary.Rarity.Count); for (int z_i = 0; z_i < Dictionary.Rarity.Count; z_i++) { if (Dictionary.Rarity[z_i] != null) { if (Dictionary.Rarity[z_i].clRarity_ObjectID != 0) { sw.WriteField("Rarity[" + z_i + "].ObjectID", Dictionary.Rarity[z_i].clRarity_ObjectID); } else { sw.WriteField("Rarity[" + z_i + "].Hash", Dictionary.Rarity[z_i].GetHashCode()); if (!sw.ObjSet.Contains(Dictionary.Rarity[z_i].GetHashCode()))  { Dictionary.Rarity[z_i].Serialize(sw, "Rarity[" + z_i + "]"); sw.ObjSet.Add(Dictionary.Rarity[z_i].GetHashCode()); } } } } sw.WriteEndObject("Rarity"); }
      // Gender, in the same field scheme.
      if (Dictionary.Gender != null) { sw.WriteObject("Gender"); sw.WriteField("Count", Dictionary.Gender.Count); for (int z_i = 0; z_i < Dictionary.Gender.Count; z_i++) { if (Dictionary.Gender[z_i] != null) { if (Dictionary.Gender[z_i].clGender_ObjectID != 0) { sw.WriteField("Gender[" + z_i + "].ObjectID", Dictionary.Gender[z_i].clGender_ObjectID); } else { sw.WriteField("Gender[" + z_i + "].Hash", Dictionary.Gender[z_i].GetHashCode()); if (!sw.ObjSet.Contains(Dictionary.Gender[z_i].GetHashCode()))  { Dictionary.Gender[z_i].Serialize(sw, "Gender[" + z_i + "]"); sw.ObjSet.Add(Dictionary.Gender[z_i].GetHashCode()); } } } } sw.WriteEndObject("Gender"); }
      // DataTags, in the same field scheme.
      if (Dictionary.DataTags != null) { sw.WriteObject("DataTags"); sw.WriteField("Count", Dictionary.DataTags.Count); for (int z_i = 0; z_i < Dictionary.DataTags.Count; z_i++) { if (Dictionary.DataTags[z_i] != null) { if (Dictionary.DataTags[z_i].DataTag_ObjectID != 0) { sw.WriteField("DataTags[" + z_i + "].ObjectID", Dictionary.DataTags[z_i].DataTag_ObjectID); } else { sw.WriteField("DataTags[" + z_i + "].Hash", Dictionary.DataTags[z_i].GetHashCode()); if (!sw.ObjSet.Contains(Dictionary.DataTags[z_i].GetHashCode()))  { Dictionary.DataTags[z_i].Serialize(sw, "DataTags[" + z_i + "]"); sw.ObjSet.Add(Dictionary.DataTags[z_i].GetHashCode()); } } } } sw.WriteEndObject("DataTags"); }
      // MoodRanges, in the same field scheme.
      if (Dictionary.MoodRanges != null) { sw.WriteObject("MoodRanges"); sw.WriteField("Count", Dictionary.MoodRanges.Count); for (int z_i = 0; z_i < Dictionary.MoodRanges.Count; z_i++) { if (Dictionary.MoodRanges[z_i] != null) { if (Dictionary.MoodRanges[z_i].MoodRange_ObjectID != 0) { sw.WriteField("MoodRanges[" + z_i + "].ObjectID", Dictionary.MoodRanges[z_i].MoodRange_ObjectID); } else { sw.WriteField("MoodRanges[" + z_i + "].Hash", Dictionary.MoodRanges[z_i].GetHashCode()); if (!sw.ObjSet.Contains(Dictionary.MoodRanges[z_i].GetHashCode()))  { Dictionary.MoodRanges[z_i].Serialize(sw, "MoodRanges[" + z_i + "]"); sw.ObjSet.Add(Dictionary.MoodRanges[z_i].GetHashCode()); } } } } sw.WriteEndObject("MoodRanges"); }
      // HungerStates, in the same field scheme.
      if (Dictionary.HungerStates != null) { sw.WriteObject("HungerStates"); sw.WriteField("Count", Dictionary.HungerStates.Count); for (int z_i = 0; z_i < Dictionary.HungerStates.Count; z_i++) { if (Dictionary.HungerStates[z_i] != null) { if (Dictionary.HungerStates[z_i].HungerState_ObjectID != 0) { sw.WriteField("HungerStates[" + z_i + "].ObjectID", Dictionary.HungerStates[z_i].HungerState_ObjectID); } else { sw.WriteField("HungerStates[" + z_i + "].Hash", Dictionary.HungerStates[z_i].GetHashCode()); if (!sw.ObjSet.Contains(Dictionary.HungerStates[z_i].GetHashCode()))  { Dictionary.HungerStates[z_i].Serialize(sw, "HungerStates[" + z_i + "]"); sw.ObjSet.Add(Dictionary.HungerStates[z_i].GetHashCode()); } } } } sw.WriteEndObject("HungerStates"); }
      // Tags, in the same field scheme.
      if (Dictionary.Tags != null) { sw.WriteObject("Tags"); sw.WriteField("Count", Dictionary.Tags.Count); for (int z_i = 0; z_i < Dictionary.Tags.Count; z_i++) { if (Dictionary.Tags[z_i] != null) { if (Dictionary.Tags[z_i].StringValue_ObjectID != 0) { sw.WriteField("Tags[" + z_i + "].ObjectID", Dictionary.Tags[z_i].StringValue_ObjectID); } else { sw.WriteField("Tags[" + z_i + "].Hash", Dictionary.Tags[z_i].GetHashCode()); if (!sw.ObjSet.Contains(Dictionary.Tags[z_i].GetHashCode()))  { Dictionary.Tags[z_i].Serialize(sw, "Tags[" + z_i + "]"); sw.ObjSet.Add(Dictionary.Tags[z_i].GetHashCode()); } } } } sw.WriteEndObject("Tags"); }
      sw.WriteEndObject(tag_name);
      // The after hook fires once the tag object has been closed.
      if (OnAfterSerialize != null) OnAfterSerialize();
    }
    #endregion

    // десериализация из строки
    #region DeserializeXMLSTR

    public static void Deserialize(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        // Input with no root object changes nothing.
        if (sr.RootObject != null)
        {
          // Only the "Dictionary" object under the root is read.
          ReadItem o = sr.RootObject.ReadObject("Dictionary");
          try
          {
            // An object with no fields leaves the lists unchanged.
            if (o != null && o.Fields != null && o.Fields.Count > 0) Deserialize(o);
          }
          catch (Exception err)
          {
            throw err;
          }
          finally
          {
            // The parsed tree is freed whether or not deserialization throws.
            sr.RootObject.Free();
          }
        }
      }
    }

    public static void Deserialize(ReadItem sr, bool isStatic = true)
    {
      // The before hook fires even when sr is null, and the method returns right after.
      if (OnBeforeDeserialize != null) OnBeforeDeserialize();
      if (sr == null) return;
      int hash = 0;
      long objid = 0;
      ReadItem r;
      // A list missing from the data keeps its current value, because only lists that are present
      // get replaced.
      r = sr.ReadObject("Rarity");
      if (r != null)
      {
        // The count gives the size of a null-filled list, and slots are then assigned by index.
        int count = r.ReadInt32("Count");
        Dictionary.Rarity = new List<clRarity>(new clRarity[count]);
        for (int z_i = 0; z_i < count; z_i++)
        {
          // An ObjectID field resolves through ClassCreator.StaticObjects and leaves null when the
          // ID is unknown. Otherwise a known hash reuses the instance already read. A new hash
          // builds an object, reads its body, and only then registers the hash. A StaticObjectID
          // inside the body makes the object static: it is stored in both StaticObjects and
          // AllStaticObjects so that later ObjectID fields resolve to it.
          if (r.Exists("Rarity[" + z_i + "].ObjectID")) { objid = r.ReadInt64("Rarity[" + z_i + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) { Dictionary.Rarity[z_i] = (clRarity)ClassCreator.StaticObjects[objid]; } }
          else if (r.Exists("Rarity[" + z_i + "]") || r.Exists("Rarity[" + z_i + "].Hash")) { hash = r.ReadInt32("Rarity[" + z_i + "].Hash"); { if (hash != 0 && r.StringReader.Exists(hash)) { Dictionary.Rarity[z_i] = (clRarity)r.StringReader.Objects[hash]; } else { Dictionary.Rarity[z_i] = new clRarity(); ReadItem ord_0 = r.ReadObject("Rarity[" + z_i + "]"); Dictionary.Rarity[z_i].Deserialize(ord_0, isStatic); if (hash != 0) r.StringReader.Objects[hash] = Dictionary.Rarity[z_i]; if (ord_0.Exists("StaticObjectID")) { Dictionary.Rarity[z_i].clRarity_ObjectID = ord_0.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[Dictionary.Rarity[z_i].clRarity_ObjectID] = Dictionary.Rarity[z_i]; ClassCreator.AllStaticObjects[Dictionary.Rarity[z_i].clRarity_ObjectID] = Dictionary.Rarity[z_i]; } } } } }
      }

      // Gender, read by the same slot rules.
      r = sr.ReadObject("Gender");
      if (r != null)
      {
        int count = r.ReadInt32("Count");
        Dictionary.Gender = new List<clGender>(new clGender[count]);
        for (int z_i = 0; z_i < count; z_i++)
        {
          if (r.Exists("Gender[" + z_i + "].ObjectID")) { objid = r.ReadInt64("Gender[" + z_i + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) { Dictionary.Gender[z_i] = (clGender)ClassCreator.StaticObjects[objid]; } }
          else if (r.Exists("Gender[" + z_i + "]") || r.Exists("Gender[" + z_i + "].Hash")) { hash = r.ReadInt32("Gender[" + z_i + "].Hash"); { if (hash != 0 && r.StringReader.Exists(hash)) { Dictionary.Gender[z_i] = (clGender)r.StringReader.Objects[hash]; } else { Dictionary.Gender[z_i] = new clGender(); ReadItem ord_1 = r.ReadObject("Gender[" + z_i + "]"); Dictionary.Gender[z_i].Deserialize(ord_1, isStatic); if (hash != 0) r.StringReader.Objects[hash] = Dictionary.Gender[z_i]; if (ord_1.Exists("StaticObjectID")) { Dictionary.Gender[z_i].clGender_ObjectID = ord_1.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[Dictionary.Gender[z_i].clGender_ObjectID] = Dictionary.Gender[z_i]; ClassCreator.AllStaticObjects[Dictionary.Gender[z_i].clGender_ObjectID] = Dictionary.Gender[z_i]; } } } } }
      }

      // DataTags, read by the same slot rules.
      r = sr.ReadObject("DataTags");
      if (r != null)
      {
        int count = r.ReadInt32("Count");
        Dictionary.DataTags = new List<DataTag>(new DataTag[count]);
        for (int z_i = 0; z_i < count; z_i++)
        {
          if (r.Exists("DataTags[" + z_i + "].ObjectID")) { objid = r.ReadInt64("DataTags[" + z_i + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) { Dictionary.DataTags[z_i] = (DataTag)ClassCreator.StaticObjects[objid]; } }
          else if (r.Exists("DataTags[" + z_i + "]") || r.Exists("DataTags[" + z_i + "].Hash")) { hash = r.ReadInt32("DataTags[" + z_i + "].Hash"); { if (hash != 0 && r.StringReader.Exists(hash)) { Dictionary.DataTags[z_i] = (DataTag)r.StringReader.Objects[hash]; } else { Dictionary.DataTags[z_i] = new DataTag(); ReadItem ord_2 = r.ReadObject("DataTags[" + z_i + "]"); Dictionary.DataTags[z_i].Deserialize(ord_2, isStatic); if (hash != 0) r.StringReader.Objects[hash] = Dictionary.DataTags[z_i]; if (ord_2.Exists("StaticObjectID")) { Dictionary.DataTags[z_i].DataTag_ObjectID = ord_2.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[Dictionary.DataTags[z_i].DataTag_ObjectID] = Dictionary.DataTags[z_i]; ClassCreator.AllStaticObjects[Dictionary.DataTags[z_i].DataTag_ObjectID] = Dictionary.DataTags[z_i]; } } } } }
      }

      // MoodRanges, read by the same slot rules.
      r = sr.ReadObject("MoodRanges");
      if (r != null)
      {
        int count = r.ReadInt32("Count");
        Dictionary.MoodRanges = new List<MoodRange>(new MoodRange[count]);
        for (int z_i = 0; z_i < count; z_i++)
        {
          if (r.Exists("MoodRanges[" + z_i + "].ObjectID")) { objid = r.ReadInt64("MoodRanges[" + z_i + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) { Dictionary.MoodRanges[z_i] = (MoodRange)ClassCreator.StaticObjects[objid]; } }
          else if (r.Exists("MoodRanges[" + z_i + "]") || r.Exists("MoodRanges[" + z_i + "].Hash")) { hash = r.ReadInt32("MoodRanges[" + z_i + "].Hash"); { if (hash != 0 && r.StringReader.Exists(hash)) { Dictionary.MoodRanges[z_i] = (MoodRange)r.StringReader.Objects[hash]; } else { Dictionary.MoodRanges[z_i] = new MoodRange(); ReadItem ord_3 = r.ReadObject("MoodRanges[" + z_i + "]"); Dictionary.MoodRanges[z_i].Deserialize(ord_3, isStatic); if (hash != 0) r.StringReader.Objects[hash] = Dictionary.MoodRanges[z_i]; if (ord_3.Exists("StaticObjectID")) { Dictionary.MoodRanges[z_i].MoodRange_ObjectID = ord_3.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[Dictionary.MoodRanges[z_i].MoodRange_ObjectID] = Dictionary.MoodRanges[z_i]; ClassCreator.AllStaticObjects[Dictionary.MoodRanges[z_i].MoodRange_ObjectID] = Dictionary.MoodRanges[z_i]; } } } } }
      }

      // HungerStates, read by the same slot rules.
      r = sr.ReadObject("HungerStates");
      if (r != null)
      {
        int count = r.ReadInt32("Count");
        Dictionary.HungerStates = new List<HungerState>(new HungerState[count]);
        for (int z_i = 0; z_i < count; z_i++)
        {
          if (r.Exists("HungerStates[" + z_i + "].ObjectID")) { objid = r.ReadInt64("HungerStates[" + z_i + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) { Dictionary.HungerStates[z_i] = (HungerState)ClassCreator.StaticObjects[objid]; } }
          else if (r.Exists("HungerStates[" + z_i + "]") || r.Exists("HungerStates[" + z_i + "].Hash")) { hash = r.ReadInt32("HungerStates[" + z_i + "].Hash"); { if (hash != 0 && r.StringReader.Exists(hash)) { Dictionary.HungerStates[z_i] = (HungerState)r.StringReader.Objects[hash]; } else { Dictionary.HungerStates[z_i] = new HungerState(); ReadItem ord_4 = r.ReadObject("HungerStates[" + z_i + "]"); Dictionary.HungerStates[z_i].Deserialize(ord_4, isStatic); if (hash != 0) r.StringReader.Objects[hash] = Dictionary.HungerStates[z_i]; if (ord_4.Exists("StaticObjectID")) { Dictionary.HungerStates[z_i].HungerState_ObjectID = ord_4.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[Dictionary.HungerStates[z_i].HungerState_ObjectID] = Dictionary.HungerStates[z_i]; ClassCreator.AllStaticObjects[Dictionary.HungerStates[z_i].HungerState_ObjectID] = Dictionary.HungerStates[z_i]; } } } } }
      }

      // Tags, read by the same slot rules.
      r = sr.ReadObject("Tags");
      if (r != null)
      {
        int count = r.ReadInt32("Count");
        Dictionary.Tags = new List<StringValue>(new StringValue[count]);
        for (int z_i = 0; z_i < count; z_i++)
        {
          if (r.Exists("Tags[" + z_i + "].ObjectID")) { objid = r.ReadInt64("Tags[" + z_i + "].ObjectID"); if (objid != 0 && ClassCreator.StaticObjects.ContainsKey(objid)) { Dictionary.Tags[z_i] = (StringValue)ClassCreator.StaticObjects[objid]; } }
          else if (r.Exists("Tags[" + z_i + "]") || r.Exists("Tags[" + z_i + "].Hash")) { hash = r.ReadInt32("Tags[" + z_i + "].Hash"); { if (hash != 0 && r.StringReader.Exists(hash)) { Dictionary.Tags[z_i] = (StringValue)r.StringReader.Objects[hash]; } else { Dictionary.Tags[z_i] = new StringValue(); ReadItem ord_5 = r.ReadObject("Tags[" + z_i + "]"); Dictionary.Tags[z_i].Deserialize(ord_5, isStatic); if (hash != 0) r.StringReader.Objects[hash] = Dictionary.Tags[z_i]; if (ord_5.Exists("StaticObjectID")) { Dictionary.Tags[z_i].StringValue_ObjectID = ord_5.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[Dictionary.Tags[z_i].StringValue_ObjectID] = Dictionary.Tags[z_i]; ClassCreator.AllStaticObjects[Dictionary.Tags[z_i].StringValue_ObjectID] = Dictionary.Tags[z_i]; } } } } }
      }
      // The after hook fires once all lists present in the data are read.
      if (OnAfterDeserialize != null) OnAfterDeserialize();
    }

    #endregion
    
    // ======================
    // LoadMod - загружает данные из файла мода
    #region LoadMod
    public static void LoadMod(string fileName)
    {
      // A missing mod file returns at once, so TagValues and InitMod are not called either.
      if (!File.Exists(fileName)) return;
      // The file is parsed as the nested string format, the same one that Deserialize reads.
      using (GStringReader sr = new GStringReader(File.ReadAllText(fileName)))
      {
        if (sr.RootObject != null)
        {
          ReadItem o = sr.RootObject.ReadObject("Dictionary");
          try
          {
            // The Dictionary section is passed on only when it exists and has fields.
            if (o != null && o.Fields != null && o.Fields.Count > 0) LoadMod(o);
          }
          catch (Exception err)
          {
            throw err;
          }
          finally
          {
            // The parsed tree is freed before TagValues is loaded.
            sr.RootObject.Free();
          }
        }
      }
      // Runs whenever the file exists, even if it has no Dictionary section, so tag values from
      // the mod are loaded either way.
      TagValues.LoadMod(fileName);
      // Linking runs last, after data and tag values are in place. InitMod parses the file again
      // on its own.
      InitMod(fileName);
    }

    public static void LoadMod(ReadItem sr)
    {
    }

    #endregion

    // InitMod - связывание объектов после загрузки мода
    #region InitMod
    public static void InitMod(string fileName)
    {
      // A missing file ends the linking step without an error.
      if (!File.Exists(fileName)) return;
      using (GStringReader sr = new GStringReader(File.ReadAllText(fileName)))
      {
        if (sr.RootObject != null)
        {
          ReadItem o = sr.RootObject.ReadObject("Dictionary");
          try
          {
            // The ReadItem overload is called only for a Dictionary section that has fields.
            if (o != null && o.Fields != null && o.Fields.Count > 0) InitMod(o);
          }
          catch (Exception err)
          {
            throw err;
          }
          finally
          {
            // The parsed tree is freed even when linking throws.
            sr.RootObject.Free();
          }
        }
      }
    }

    public static void InitMod(ReadItem sr)
    {
    }
    #endregion

    // Статические классы для удобства обращения к статическим объектам

    public static class Rarity_Obj
    {
      /// <summary>
      /// Named access to the Rarity slots that InitValues labels. Get and set both index the list
      /// directly, so the slot must exist, and a setter replaces the slot without changing ids or
      /// tag lookups.
      /// </summary>
      public static clRarity Basic { get { return Dictionary.Rarity[0]; } set { Dictionary.Rarity[0] = value; } }
      public static clRarity Common { get { return Dictionary.Rarity[1]; } set { Dictionary.Rarity[1] = value; } }
      public static clRarity Uncommon { get { return Dictionary.Rarity[2]; } set { Dictionary.Rarity[2] = value; } }
      public static clRarity Rare { get { return Dictionary.Rarity[3]; } set { Dictionary.Rarity[3] = value; } }
      public static clRarity VeryRare { get { return Dictionary.Rarity[4]; } set { Dictionary.Rarity[4] = value; } }
    } // Rarity_Obj
    /// <summary>
    /// Gender slots 0 to 2, in the order of the editor names.
    /// </summary>
    public static class Gender_Obj
    {
      /// <summary>
      /// Any is slot 0 of the Gender list.
      /// </summary>
      public static clGender Any { get { return Dictionary.Gender[0]; } set { Dictionary.Gender[0] = value; } }
      public static clGender Male { get { return Dictionary.Gender[1]; } set { Dictionary.Gender[1] = value; } }
      public static clGender Female { get { return Dictionary.Gender[2]; } set { Dictionary.Gender[2] = value; } }
    } // Gender_Obj
    /// <summary>
    /// DataTags slots 0 to 7: injury levels first, then disease levels.
    /// </summary>
    public static class DataTags_Obj
    {
      public static DataTag InjuryMinor { get { return Dictionary.DataTags[0]; } set { Dictionary.DataTags[0] = value; } }
      public static DataTag InjuryModerate { get { return Dictionary.DataTags[1]; } set { Dictionary.DataTags[1] = value; } }
      public static DataTag InjurySevere { get { return Dictionary.DataTags[2]; } set { Dictionary.DataTags[2] = value; } }
      public static DataTag InjuryPermanent { get { return Dictionary.DataTags[3]; } set { Dictionary.DataTags[3] = value; } }
      /// <summary>
      /// The disease entries start at slot 4.
      /// </summary>
      public static DataTag DiseaseMinor { get { return Dictionary.DataTags[4]; } set { Dictionary.DataTags[4] = value; } }
      public static DataTag DiseaseModerate { get { return Dictionary.DataTags[5]; } set { Dictionary.DataTags[5] = value; } }
      public static DataTag DiseaseSevere { get { return Dictionary.DataTags[6]; } set { Dictionary.DataTags[6] = value; } }
      public static DataTag DiseasePermanent { get { return Dictionary.DataTags[7]; } set { Dictionary.DataTags[7] = value; } }
    } // DataTags_Obj
    /// <summary>
    /// MoodRanges slots 0 to 6, in the same order as the editor names.
    /// </summary>
    public static class MoodRanges_Obj
    {
      public static MoodRange Depression { get { return Dictionary.MoodRanges[0]; } set { Dictionary.MoodRanges[0] = value; } }
      public static MoodRange Foul { get { return Dictionary.MoodRanges[1]; } set { Dictionary.MoodRanges[1] = value; } }
      public static MoodRange Bad { get { return Dictionary.MoodRanges[2]; } set { Dictionary.MoodRanges[2] = value; } }
      /// <summary>
      /// Neutral is the middle slot, index 3.
      /// </summary>
      public static MoodRange Neutral { get { return Dictionary.MoodRanges[3]; } set { Dictionary.MoodRanges[3] = value; } }
      public static MoodRange Good { get { return Dictionary.MoodRanges[4]; } set { Dictionary.MoodRanges[4] = value; } }
      public static MoodRange Great { get { return Dictionary.MoodRanges[5]; } set { Dictionary.MoodRanges[5] = value; } }
      public static MoodRange Euphoria { get { return Dictionary.MoodRanges[6]; } set { Dictionary.MoodRanges[6] = value; } }
    } // MoodRanges_Obj
    /// <summary>
    /// HungerStates slots 0 to 2. Only Hunger and Starvation have a trait assigned in InitValues.
    /// </summary>
    public static class HungerStates_Obj
    {
      public static HungerState Hunger { get { return Dictionary.HungerStates[0]; } set { Dictionary.HungerStates[0] = value; } }
      public static HungerState Starvation { get { return Dictionary.HungerStates[1]; } set { Dictionary.HungerStates[1] = value; } }
      public static HungerState Nourishment { get { return Dictionary.HungerStates[2]; } set { Dictionary.HungerStates[2] = value; } }
    } // HungerStates_Obj
    /// <summary>
    /// Tags slots 0 to 11, named exactly as their editor names.
    /// </summary>
    public static class Tags_Obj
    {
      public static StringValue RESOURCE_MULTIPLICATOR { get { return Dictionary.Tags[0]; } set { Dictionary.Tags[0] = value; } }
      public static StringValue PARTY_MEMBERS_MAX { get { return Dictionary.Tags[1]; } set { Dictionary.Tags[1] = value; } }
      public static StringValue PARTY_FAMILY_MAXIMUM { get { return Dictionary.Tags[2]; } set { Dictionary.Tags[2] = value; } }
      public static StringValue FATIGUE_RETREAT { get { return Dictionary.Tags[3]; } set { Dictionary.Tags[3] = value; } }
      /// <summary>
      /// MAX_AILMENTS is slot 4 of the Tags list.
      /// </summary>
      public static StringValue MAX_AILMENTS { get { return Dictionary.Tags[4]; } set { Dictionary.Tags[4] = value; } }
      public static StringValue SPAWNING_TIME { get { return Dictionary.Tags[5]; } set { Dictionary.Tags[5] = value; } }
      public static StringValue LOCK_SPELLBOOK { get { return Dictionary.Tags[6]; } set { Dictionary.Tags[6] = value; } }
      public static StringValue LOCK_PREPARE_ATTACK { get { return Dictionary.Tags[7]; } set { Dictionary.Tags[7] = value; } }
      public static StringValue LOCK_ATTACK { get { return Dictionary.Tags[8]; } set { Dictionary.Tags[8] = value; } }
      public static StringValue LOCK_ITEMS { get { return Dictionary.Tags[9]; } set { Dictionary.Tags[9] = value; } }
      public static StringValue MAIN_CREATURE { get { return Dictionary.Tags[10]; } set { Dictionary.Tags[10] = value; } }
      /// <summary>
      /// SET_THREE_SLOTS is slot 11, the highest Tags index that InitValues and this class use.
      /// </summary>
      public static StringValue SET_THREE_SLOTS { get { return Dictionary.Tags[11]; } set { Dictionary.Tags[11] = value; } }
    } // Tags_Obj
  }
}
