/*
 * MoodTrait extends Trait with a mood scheme, a level and a power cost. It moves its own fields
 * and its inherited fields through five storage forms: a positional binary stream, a tagged binary
 * stream that tolerates added or removed fields, a list of property dictionaries, a stream of
 * open/property/end items, and a keyed text tree that also drives mod overlays. Every form handles
 * the fields in one fixed order. Each child object is stored in one of three ways: by a static id
 * that readers look up in ClassCreator.StaticObjects, as a reference to an object already handled
 * in the same run, or in full on its first appearance. The per-run memory behind references lives
 * in the writer or reader (saved and read hashes, ObjSet, Objects) or, for packing, in Pack_ID and
 * Pack_Num on each object. The positional reader must consume exactly what the positional writer
 * produced, in the same order.
 */
using System;
using System.Collections.Generic;
/*---------------------------
    MoodTrait Class
---------------------------*/
namespace LogicEngine {
  /// <summary>
  /// Besides PowerCost, the fields handled here come from Trait: FemaleName, Modifiers,
  /// Progression, Abilities, FaceChange, DefaultDuration, ChangeStat, Groups, ScoreCost, MaxStacks,
  /// ID, Name and Description. Every writer and reader below keeps that order, so a new field must
  /// be added at the same point in each of them.
  /// </summary>
  public class MoodTrait : Trait, IPackable, IClonable {
    /// <summary>
    /// Prefers the name tag of the attached MoodScheme and falls back to this trait's own
    /// Name_TagID only when no scheme is set. The gender argument plays no part in the choice, so
    /// FemaleName_TagID is not consulted here.
    /// </summary>
    public override long GetNameTagID(clGender gender = null)
    {
      if (MoodScheme == null)
        return Name_TagID;
      return MoodScheme.Name_TagID;
    }
    public override string EditorObjectName { get; set; }
    /// <summary>
    /// Exposes MoodTrait_ObjectID under the shared name that the writers test. A nonzero value
    /// makes Pack emit a reference instead of contents when the id is also a key of
    /// ClassCreator.StaticObjects. Binary writers of a containing object emit it as a -2 reference.
    /// </summary>
    public override long Static_ObjectID { get { return MoodTrait_ObjectID; } }
    /// <summary>
    /// Read only by GetNameTagID. None of the formats in this class write or read it, and the copy
    /// constructor does not set it, so a clone or a reloaded object starts with it null.
    /// </summary>
    public MoodScheme MoodScheme;
    /// <summary>
    /// No other member of this class reads or writes Level, so it is neither copied nor serialized
    /// here.
    /// </summary>
    public int         Level;
    /// <summary>
    /// Static hook that the parameterless constructor raises. It therefore fires for objects
    /// created by UnPack, DeserializeObject and Deserialize, but not for objects built by the copy
    /// constructor or Clone.
    /// </summary>
    public static Action<MoodTrait> OnObjectCreated;
    /// <summary>
    /// Index of this object's dictionary in the pack list of the run named by Pack_ID. Pack returns
    /// it as the reference when the same run reaches this object again, and UnPack restores it from
    /// the "Pack_Num" entry.
    /// </summary>
    public int  Pack_Num;
    /// <summary>
    /// Tick value of the PackObject run that last packed this object. Pack compares it with the
    /// current run's packID to detect a repeat visit without a separate visited set.
    /// </summary>
    public long Pack_ID;
    // Data
    public long MoodTrait_ObjectID;
    /// <summary>
    /// Handled by every format and reset to 0 by Clear. Pack and Save omit it when zero, so UnPack
    /// leaves a new object's default and Load leaves an existing object's current value in that
    /// case.
    /// </summary>
    public int PowerCost;
    /// <summary>
    /// Signature of one ReadField entry: it reads one field's value from the reader's current
    /// position straight into the target object.
    /// </summary>
    delegate void DReadMoodTraitField(GBufferReader br, MoodTrait obj);
    /// <summary>
    /// Static map shared by all instances, from a field key string to its reader. Each field is
    /// registered under two keys, one built from its name and type text and one built from two
    /// numbers. A tagged record is therefore found by either of the two keys written in front of
    /// it.
    /// </summary>
    static Dictionary<string, DReadMoodTraitField> ReadField = new Dictionary<string, DReadMoodTraitField>();
    /// <summary>
    /// Runs once, before the class is first used, so ReadField is filled before any
    /// DeserializeBinVersionSafe call. Each lambda must consume exactly the bytes
    /// SerializeBinVersionSafe wrote for its field, because DeserializeFieldVersionSafe does not
    /// move to the field's end position after a successful read.
    /// </summary>
    static MoodTrait() {
      // The chained assignment stores one lambda under both keys. FemaleName is an 8-byte tag id,
      // matching the long written between the field's position placeholder and its end.
      ReadField[Utils.GetHash("FemaleName", "long")] = ReadField[Utils.GetHash(6170942530940126665, 8)] = (br, obj) => {
        obj.FemaleName_TagID = br.ReadInt64();
      };
      // List protocol shared by all list fields: an int count, then one tagged entry per item.
      // Example: count 2, then tag -2 with the 8-byte id 500 (registered), then hash 77 (read
      // earlier in this stream). That yields a two-item list holding the static modifier and the
      // earlier instance.
      ReadField[Utils.GetHash("Modifiers", "List<EncounterModifier>")] = ReadField[Utils.GetHash(6098436486784021007, 6162353374760494304)] = (br, obj) => {
        int hash;
        int count;
        count = br.ReadInt32();
        // A count of -1 marks a null list. An empty list is written with count 0 and no entries,
        // and reads back as empty rather than null.
        if (count == -1) {
          obj.Modifiers = null;
        } else {
          obj.Modifiers = new List<EncounterModifier>();
          for (int i = 0; i < count; i++) {
            hash = br.ReadInt32();
            // A -1 tag is a null slot and is kept as a null entry, so indexes line up with the
            // written list.
            if (hash == -1) {
              obj.Modifiers.Add(null);
            }
            else if (hash == -2) {
              // The 8-byte id is consumed even when it turns out to be zero or unregistered. The
              // slot then becomes null, but the stream stays aligned for the next entry.
              long st_id = br.ReadInt64();
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                  obj.Modifiers.Add((EncounterModifier)(ClassCreator.StaticObjects[st_id]));
              } else {
                  obj.Modifiers.Add(null);
              }
            }
            else if (br.ContainReadObject(hash)) {
              obj.Modifiers.Add((EncounterModifier)(br.GetReadObject(hash)));
            }
            else {
              // On first sighting the class name string follows the hash, and ClassCreator.Create
              // turns it into an instance. The as-cast yields null when the created object is not
              // an EncounterModifier, and that null is still added to the list.
              EncounterModifier temp = ClassCreator.Create(br.ReadString()) as EncounterModifier;
              if (temp != null) {
                // The object is registered under its hash before its own fields are read. Any
                // nested entry that refers back to the same hash then gets this instance instead
                // of creating another one.
                br.AddToReadObject(hash, temp);
                temp.DeserializeBinVersionSafe(br);
              }
              obj.Modifiers.Add(temp);
            }
          }
        } //if (count == -1)
      };
      // Single-reference form of the list protocol, with no count: one tag of -1, -2 plus static
      // id, a known hash, or a new hash followed by the class name and the body.
      ReadField[Utils.GetHash("Progression", "ProgressionGroup")] = ReadField[Utils.GetHash(7320464801128649833, 934506499299020923)] = (br, obj) => {
        int hash;
        hash = br.ReadInt32();
        if (hash == -1) {
          obj.Progression = null;
        } else if (hash == -2) {
          long st_id = br.ReadInt64();
          if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
              obj.Progression = (ProgressionGroup)(ClassCreator.StaticObjects[st_id]);
          } else {
              obj.Progression = null;
          }
        }
        else if (br.ContainReadObject(hash)) {
          obj.Progression = (ProgressionGroup)(br.GetReadObject(hash));
        }
        else {
          obj.Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
          if (obj.Progression != null) {
            br.AddToReadObject(hash, obj.Progression);
            obj.Progression.DeserializeBinVersionSafe(br);
          }
        }
      };
      // Same list protocol as Modifiers, applied to Ability items.
      ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(6274837781407683682, 1549457072735065385)] = (br, obj) => {
        int hash;
        int count;
        count = br.ReadInt32();
        if (count == -1) {
          obj.Abilities = null;
        } else {
          obj.Abilities = new List<Ability>();
          for (int i = 0; i < count; i++) {
            hash = br.ReadInt32();
            if (hash == -1) {
              obj.Abilities.Add(null);
            }
            else if (hash == -2) {
              long st_id = br.ReadInt64();
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                  obj.Abilities.Add((Ability)(ClassCreator.StaticObjects[st_id]));
              } else {
                  obj.Abilities.Add(null);
              }
            }
            else if (br.ContainReadObject(hash)) {
              obj.Abilities.Add((Ability)(br.GetReadObject(hash)));
            }
            else {
              Ability temp = ClassCreator.Create(br.ReadString()) as Ability;
              if (temp != null) {
                br.AddToReadObject(hash, temp);
                temp.DeserializeBinVersionSafe(br);
              }
              obj.Abilities.Add(temp);
            }
          }
        } //if (count == -1)
      };
      // Same list protocol, applied to FaceChange items. The field and its element type share a
      // name, so obj.FaceChange here is the list.
      ReadField[Utils.GetHash("FaceChange", "List<FaceChange>")] = ReadField[Utils.GetHash(4549130985240920714, 2875857494914205074)] = (br, obj) => {
        int hash;
        int count;
        count = br.ReadInt32();
        if (count == -1) {
          obj.FaceChange = null;
        } else {
          obj.FaceChange = new List<FaceChange>();
          for (int i = 0; i < count; i++) {
            hash = br.ReadInt32();
            if (hash == -1) {
              obj.FaceChange.Add(null);
            }
            else if (hash == -2) {
              long st_id = br.ReadInt64();
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                  obj.FaceChange.Add((FaceChange)(ClassCreator.StaticObjects[st_id]));
              } else {
                  obj.FaceChange.Add(null);
              }
            }
            else if (br.ContainReadObject(hash)) {
              obj.FaceChange.Add((FaceChange)(br.GetReadObject(hash)));
            }
            else {
              FaceChange temp = ClassCreator.Create(br.ReadString()) as FaceChange;
              if (temp != null) {
                br.AddToReadObject(hash, temp);
                temp.DeserializeBinVersionSafe(br);
              }
              obj.FaceChange.Add(temp);
            }
          }
        } //if (count == -1)
      };
      // Plain 4-byte value. No nested objects or markers are involved, so the read ends exactly
      // where the record's end position points.
      ReadField[Utils.GetHash("DefaultDuration", "int")] = ReadField[Utils.GetHash(5630014048427974224, 1)] = (br, obj) => {
        obj.DefaultDuration = br.ReadInt32();
      };
      // Same list protocol, applied to StatInt items stored in ChangeStat.
      ReadField[Utils.GetHash("ChangeStat", "List<StatInt>")] = ReadField[Utils.GetHash(4027302739049516529, 5123965535469926525)] = (br, obj) => {
        int hash;
        int count;
        count = br.ReadInt32();
        if (count == -1) {
          obj.ChangeStat = null;
        } else {
          obj.ChangeStat = new List<StatInt>();
          for (int i = 0; i < count; i++) {
            hash = br.ReadInt32();
            if (hash == -1) {
              obj.ChangeStat.Add(null);
            }
            else if (hash == -2) {
              long st_id = br.ReadInt64();
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                  obj.ChangeStat.Add((StatInt)(ClassCreator.StaticObjects[st_id]));
              } else {
                  obj.ChangeStat.Add(null);
              }
            }
            else if (br.ContainReadObject(hash)) {
              obj.ChangeStat.Add((StatInt)(br.GetReadObject(hash)));
            }
            else {
              StatInt temp = ClassCreator.Create(br.ReadString()) as StatInt;
              if (temp != null) {
                br.AddToReadObject(hash, temp);
                temp.DeserializeBinVersionSafe(br);
              }
              obj.ChangeStat.Add(temp);
            }
          }
        } //if (count == -1)
      };
      // Same list protocol, applied to TraitGroup items stored in Groups.
      ReadField[Utils.GetHash("Groups", "List<TraitGroup>")] = ReadField[Utils.GetHash(8472232804892128655, 2275279621849198821)] = (br, obj) => {
        int hash;
        int count;
        count = br.ReadInt32();
        if (count == -1) {
          obj.Groups = null;
        } else {
          obj.Groups = new List<TraitGroup>();
          for (int i = 0; i < count; i++) {
            hash = br.ReadInt32();
            if (hash == -1) {
              obj.Groups.Add(null);
            }
            else if (hash == -2) {
              long st_id = br.ReadInt64();
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                  obj.Groups.Add((TraitGroup)(ClassCreator.StaticObjects[st_id]));
              } else {
                  obj.Groups.Add(null);
              }
            }
            else if (br.ContainReadObject(hash)) {
              obj.Groups.Add((TraitGroup)(br.GetReadObject(hash)));
            }
            else {
              TraitGroup temp = ClassCreator.Create(br.ReadString()) as TraitGroup;
              if (temp != null) {
                br.AddToReadObject(hash, temp);
                temp.DeserializeBinVersionSafe(br);
              }
              obj.Groups.Add(temp);
            }
          }
        } //if (count == -1)
      };
      // ScoreCost, MaxStacks and PowerCost are 4-byte ints read directly. ID, Name and Description
      // below are 8-byte longs.
      ReadField[Utils.GetHash("ScoreCost", "int")] = ReadField[Utils.GetHash(2866440950346224721, 1)] = (br, obj) => {
        obj.ScoreCost = br.ReadInt32();
      };
      ReadField[Utils.GetHash("MaxStacks", "int")] = ReadField[Utils.GetHash(6914706853537096443, 1)] = (br, obj) => {
        obj.MaxStacks = br.ReadInt32();
      };
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) => {
        obj.ID = br.ReadInt64();
      };
      // The record keyed as Name carries a tag id, not text, so it lands in Name_TagID. The
      // Description record below works the same way.
      ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) => {
        obj.Name_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) => {
        obj.Description_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("PowerCost", "int")] = ReadField[Utils.GetHash(576152384506773555, 1)] = (br, obj) => {
        obj.PowerCost = br.ReadInt32();
      };
    }
    // --- Constructor ---
    public MoodTrait() : 
      base() {
      // Raises the creation hook after the base constructor has run, so subscribers see an object
      // whose base state is already initialised.
      if (OnObjectCreated != null)
        OnObjectCreated.Invoke(this);
    }
    /// <summary>
    /// Forwards to the base with goInDeep fixed to false, whereas GetAbilityFieldList below passes
    /// the caller's flag through unchanged.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false) 
      {
      base.GetFieldList(list, false);
    }
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) 
      {
      base.GetAbilityFieldList(list, goInDeep);
    }
    ~MoodTrait() {
    }
    // --- Methods ---
    public void CopyFrom(MoodTrait obj) {
      if (obj == null)
        return;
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
      PowerCost = obj.PowerCost;
    }
    /// <summary>
    /// Builds a new object from a template with fresh list containers. A null source leaves every
    /// field at its default. This constructor does not raise OnObjectCreated.
    /// </summary>
    public MoodTrait(MoodTrait obj) {
      if (obj == null)
        return;
      FemaleName_TagID = obj.FemaleName_TagID;
      // Rebuilds the list in the same order with the same nulls. Items whose Static_ObjectID is a
      // key of ClassCreator.StaticObjects are shared; any other item is copied through its own
      // copy constructor.
      if (obj.Modifiers != null) {
        Modifiers = new List<EncounterModifier>();
        for (int i = 0; i < obj.Modifiers.Count; i++) {
          if (obj.Modifiers[i] != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[i].Static_ObjectID)) {
              Modifiers.Add(obj.Modifiers[i]);
            } else {
              Modifiers.Add(new EncounterModifier(obj.Modifiers[i]));
            }
          } else {
            Modifiers.Add(null);
          }
        }
      } else {
        Modifiers = null;
      }
      // Progression ends up referring to the source's object whether or not it is registered as
      // static, so both traits share one ProgressionGroup.
      if (obj.Progression != null) {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Progression.Static_ObjectID)) {
          Progression = obj.Progression;
        } else {
          Progression = obj.Progression;
        }
      } else {
        Progression = null;
      }
      if (obj.Abilities != null) {
        Abilities = new List<Ability>();
        for (int i = 0; i < obj.Abilities.Count; i++) {
          if (obj.Abilities[i] != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID)) {
              Abilities.Add(obj.Abilities[i]);
            } else {
              Abilities.Add(new Ability(obj.Abilities[i]));
            }
          } else {
            Abilities.Add(null);
          }
        }
      } else {
        Abilities = null;
      }
      // FaceChange items are taken by reference in both branches, so the new list is distinct but
      // its elements are shared with the source.
      if (obj.FaceChange != null) {
        FaceChange = new List<FaceChange>();
        for (int i = 0; i < obj.FaceChange.Count; i++) {
          if (obj.FaceChange[i] != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.FaceChange[i].Static_ObjectID)) {
              FaceChange.Add(obj.FaceChange[i]);
            } else {
              FaceChange.Add(obj.FaceChange[i]);
            }
          } else {
            FaceChange.Add(null);
          }
        }
      } else {
        FaceChange = null;
      }
      DefaultDuration = obj.DefaultDuration;
      // Same rule as Modifiers: registered StatInt items are shared, and the others are copied
      // with new StatInt(...).
      if (obj.ChangeStat != null) {
        ChangeStat = new List<StatInt>();
        for (int i = 0; i < obj.ChangeStat.Count; i++) {
          if (obj.ChangeStat[i] != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.ChangeStat[i].Static_ObjectID)) {
              ChangeStat.Add(obj.ChangeStat[i]);
            } else {
              ChangeStat.Add(new StatInt(obj.ChangeStat[i]));
            }
          } else {
            ChangeStat.Add(null);
          }
        }
      } else {
        ChangeStat = null;
      }
      // Groups items are likewise added by reference in both branches, giving a new list that
      // holds the source's TraitGroup objects.
      if (obj.Groups != null) {
        Groups = new List<TraitGroup>();
        for (int i = 0; i < obj.Groups.Count; i++) {
          if (obj.Groups[i] != null) {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID)) {
              Groups.Add(obj.Groups[i]);
            } else {
              Groups.Add(obj.Groups[i]);
            }
          } else {
            Groups.Add(null);
          }
        }
      } else {
        Groups = null;
      }
      ScoreCost = obj.ScoreCost;
      MaxStacks = obj.MaxStacks;
      // The clone takes a new value from Uin.NewUIN instead of the source's ID, so the two objects
      // do not carry the same ID.
      ID = Uin.NewUIN;
      Name_TagID = obj.Name_TagID;
      Description_TagID = obj.Description_TagID;
      PowerCost = obj.PowerCost;
    }
    /// <summary>
    /// Clears this class's own field first, then lets the base reset the inherited fields.
    /// </summary>
    public override void Clear() {
      PowerCost = 0;      base.Clear();
    }
    /// <summary>
    /// Clone, CloneObject and CloneParent all go through the copy constructor and differ only in
    /// the static type they return.
    /// </summary>
    public MoodTrait Clone() {
      return new MoodTrait(this);
    }
    public object CloneObject() {
      return new MoodTrait(this);
    }
    // from Trait
    public Trait CloneParent() {
      return new MoodTrait(this);
    }
    // from IPackable
    public override List<Dictionary<string, object>> PackObject() {
      List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
      long packID = DateTime.Now.Ticks;
      this.Pack(packList, packID);
      return packList;
    }
    /// <summary>
    /// Returns a reference string "TypeName#n" instead of data, and appends this object's
    /// dictionary to packList only on its first visit in a run. Example: a first visit where
    /// Global.AddItem returns 4 stores the dictionary, sets Pack_Num to 4 and returns
    /// "MoodTrait#4".
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID) {
      // Uses the runtime type name, so a subclass instance packs under its own name rather than
      // "MoodTrait".
      string sType = GetType().Name;
      // A registered static object is never expanded. Its reference carries the static id instead
      // of a list index.
      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
        return sType + "#" + Static_ObjectID;
      // Repeat visit in the same run: returns the index recorded at the first visit instead of
      // adding a second dictionary.
      if (Pack_ID == packID)
        return sType + "#" + Pack_Num;
      Dictionary<string, object> oDict = new Dictionary<string, object>();
      int count = Global.AddItem(packList, oDict);
      // Pack_ID and Pack_Num are recorded before any child is packed. A child that points back to
      // this trait then receives the short reference instead of recursing without end.
      Pack_ID = packID;
      Pack_Num = count;
      oDict["Pack_Num"] = count;
      // Tag ids and ID are stored as decimal strings, which UnPack turns back into longs with
      // Convert.ToInt64.
      if (FemaleName != null)
        oDict["FemaleName"] = FemaleName_TagID.ToString();
      if (Modifiers != null) {
        List<object> data5 = new List<object>();
        // Each child packs itself into the same packList and returns its reference string. The
        // list field stores only those references, so every object appears once in packList
        // however often it is referred to.
        foreach (EncounterModifier obj in Modifiers) {
          data5.Add(obj.Pack(packList, packID));
        } //foreach
        oDict["Modifiers"] = data5;
      }
      if (Progression != null)
        oDict["Progression"] = Progression.Pack(packList, packID);
      if (Abilities != null) {
        List<object> data7 = new List<object>();
        foreach (Ability obj in Abilities) {
          data7.Add(obj.Pack(packList, packID));
        } //foreach
        oDict["Abilities"] = data7;
      }
      if (FaceChange != null) {
        List<object> data9 = new List<object>();
        foreach (FaceChange obj in FaceChange) {
          data9.Add(obj.Pack(packList, packID));
        } //foreach
        oDict["FaceChange"] = data9;
      }
      // Zero ints are left out and come back as the default 0 in UnPack. MaxStacks is the
      // exception and is written even when zero.
      if (DefaultDuration != 0)
        oDict["DefaultDuration"] = DefaultDuration;
      if (ChangeStat != null) {
        List<object> data11 = new List<object>();
        foreach (StatInt obj in ChangeStat) {
          data11.Add(obj.Pack(packList, packID));
        } //foreach
        oDict["ChangeStat"] = data11;
      }
      if (Groups != null) {
        List<object> data13 = new List<object>();
        foreach (TraitGroup obj in Groups) {
          data13.Add(obj.Pack(packList, packID));
        } //foreach
        oDict["Groups"] = data13;
      }
      if (ScoreCost != 0)
        oDict["ScoreCost"] = ScoreCost;
      oDict["MaxStacks"] = MaxStacks;
      oDict["ID"] = ID.ToString();
      if (Name != null)
        oDict["Name"] = Name_TagID.ToString();
      if (Description != null)
        oDict["Description"] = Description_TagID.ToString();
      if (PowerCost != 0)
        oDict["PowerCost"] = PowerCost;
      return sType + "#" + count;
    }
    /// <summary>
    /// Returns null for a null list, an empty list or a null first entry. Otherwise it starts at
    /// index 0 with an empty index-to-object map that lives for this one unpack.
    /// </summary>
    public static MoodTrait UnPackObject(List<Dictionary<string, object>> packList) {
      if (packList == null || packList.Count == 0 || packList[0] == null)
        return null;
      Dictionary<int, object> objList = new Dictionary<int, object>();
      return (MoodTrait)UnPack(packList, 0, objList);
    }
    /// <summary>
    /// Resolves one id to an object. Example: id 3 returns the cached object for index 3, or builds
    /// a new MoodTrait from packList[3]. An id such as 0x100000005 is looked up only in
    /// ClassCreator.StaticObjects and yields null when absent.
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
      object obj;
      // Any set bit above the low 32 marks a static id. A value with its upper 32 bits clear is
      // always treated as a pack-list index.
      if (id >> 32 != 0) {
        if (ClassCreator.StaticObjects.ContainsKey(id))
          return ClassCreator.StaticObjects[id];
      }
      else {
        int iId = (int)id;
        // An index built earlier in this unpack returns the same instance, preserving shared
        // references and cycles.
        if (objList.TryGetValue(iId, out obj))
          return obj;
        // An index past the end of packList falls through to the final return null.
        if (iId < packList.Count) {
          Dictionary<string, object> propList = packList[iId];
          MoodTrait newObj = new MoodTrait();
          // The new object is entered in objList before its fields are read, so references back to
          // this index met while unpacking children resolve to it.
          objList[iId] = newObj;
          if (propList.TryGetValue("Pack_Num", out obj))
            newObj.Pack_Num = Convert.ToInt32(obj);
          if (propList.TryGetValue("FemaleName", out obj))
            newObj.FemaleName_TagID = Convert.ToInt64(obj);
          // The stored list holds Pack's reference strings; ClassCreator.UnPack resolves each one
          // using the same packList and objList.
          if (propList.TryGetValue("Modifiers", out obj)) {
            List<object> data1 = (List<object>)obj;
            newObj.Modifiers = new List<EncounterModifier>(data1.Count);
            foreach (object objectID in data1) {
              newObj.Modifiers.Add((EncounterModifier)ClassCreator.UnPack(objectID, packList, objList));
            }
          }
          if (propList.TryGetValue("Progression", out obj))
            newObj.Progression = (ProgressionGroup)ClassCreator.UnPack(obj, packList, objList);
          if (propList.TryGetValue("Abilities", out obj)) {
            List<object> data4 = (List<object>)obj;
            newObj.Abilities = new List<Ability>(data4.Count);
            foreach (object objectID in data4) {
              newObj.Abilities.Add((Ability)ClassCreator.UnPack(objectID, packList, objList));
            }
          }
          if (propList.TryGetValue("FaceChange", out obj)) {
            List<object> data6 = (List<object>)obj;
            newObj.FaceChange = new List<FaceChange>(data6.Count);
            foreach (object objectID in data6) {
              newObj.FaceChange.Add((FaceChange)ClassCreator.UnPack(objectID, packList, objList));
            }
          }
          if (propList.TryGetValue("DefaultDuration", out obj))
            newObj.DefaultDuration = Convert.ToInt32(obj);
          if (propList.TryGetValue("ChangeStat", out obj)) {
            List<object> data8 = (List<object>)obj;
            newObj.ChangeStat = new List<StatInt>(data8.Count);
            foreach (object objectID in data8) {
              newObj.ChangeStat.Add((StatInt)ClassCreator.UnPack(objectID, packList, objList));
            }
          }
          if (propList.TryGetValue("Groups", out obj)) {
            List<object> data10 = (List<object>)obj;
            newObj.Groups = new List<TraitGroup>(data10.Count);
            foreach (object objectID in data10) {
              newObj.Groups.Add((TraitGroup)ClassCreator.UnPack(objectID, packList, objList));
            }
          }
          if (propList.TryGetValue("ScoreCost", out obj))
            newObj.ScoreCost = Convert.ToInt32(obj);
          if (propList.TryGetValue("MaxStacks", out obj))
            newObj.MaxStacks = Convert.ToInt32(obj);
          // ID comes back through Convert.ToInt64, which accepts the decimal string Pack wrote.
          if (propList.TryGetValue("ID", out obj))
            newObj.ID = Convert.ToInt64(obj);
          if (propList.TryGetValue("Name", out obj))
            newObj.Name_TagID = Convert.ToInt64(obj);
          if (propList.TryGetValue("Description", out obj))
            newObj.Description_TagID = Convert.ToInt64(obj);
          if (propList.TryGetValue("PowerCost", out obj))
            newObj.PowerCost = Convert.ToInt32(obj);
          // Fields absent from the dictionary keep the defaults of the freshly constructed object.
          return newObj;
        }
      }
      return null;
    }
    /// <summary>
    /// Writes the positional binary form, which begins with the class name, straight to a file.
    /// </summary>
    public override void SerializeToBinFile(string fileName) {
      System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }
    /// <summary>
    /// Same bytes as SerializeBin, compressed by Utils.CompressData as one block before writing.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName) {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    /// <summary>
    /// The writer is disposed by the using block once its contents have been copied out with
    /// ToArray.
    /// </summary>
    public override byte[] SerializeBin() {
      using (GBufferWriter bw = new GBufferWriter()) {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }
    public override byte[] SerializeBinZip() {
      using (GBufferWriter bw = new GBufferWriter()) {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    /// <summary>
    /// Positional layout: the class name, then every field in the fixed order with no keys or
    /// lengths. DeserializeBin(GBufferReader) must read the same sequence, and any change on one
    /// side needs the same change on the other.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw) {
      // This leading name is what the byte[] readers skip. When a containing object writes this
      // trait, it is the string its reader passes to ClassCreator.Create.
      bw.Write("MoodTrait");
      bw.Write(FemaleName_TagID);
      // A null list is written as count -1, which the reader turns back into null rather than an
      // empty list.
      if (Modifiers == null) {
        bw.Write(-1);
      } else {
        bw.Write(Modifiers.Count);
        for (int ii = 0; ii < Modifiers.Count; ii++) {
          if (Modifiers[ii] == null) {
            bw.Write(-1);
          }
          else if (Modifiers[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Modifiers[ii].Static_ObjectID);
          }
          else {
            // A non-static item is written as its HashID, and its full body follows only the first
            // time this writer sees that hash. Example: the same Ability appearing twice is
            // written as hash and body, then as the hash alone.
            int subHash = Modifiers[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              Modifiers[ii].SerializeBin(bw);
            }
          }
        }
      }
      // Progression uses the same -1, -2 or hash encoding as a list item, but without a count.
      if (Progression == null) {
        bw.Write(-1);
      }
      else if (Progression.Static_ObjectID != 0) {
        bw.Write(-2);
        bw.Write(Progression.Static_ObjectID);
      }
      else {
        int subHash = Progression.HashID;
        bw.Write(subHash);
        if (!bw.ContainSavedObject(subHash)) {
          bw.AddToSaveObject(subHash);
          Progression.SerializeBin(bw);
        }
      }
      if (Abilities == null) {
        bw.Write(-1);
      } else {
        bw.Write(Abilities.Count);
        for (int ii = 0; ii < Abilities.Count; ii++) {
          if (Abilities[ii] == null) {
            bw.Write(-1);
          }
          else if (Abilities[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Abilities[ii].Static_ObjectID);
          }
          else {
            int subHash = Abilities[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              Abilities[ii].SerializeBin(bw);
            }
          }
        }
      }
      if (FaceChange == null) {
        bw.Write(-1);
      } else {
        bw.Write(FaceChange.Count);
        for (int ii = 0; ii < FaceChange.Count; ii++) {
          if (FaceChange[ii] == null) {
            bw.Write(-1);
          }
          else if (FaceChange[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(FaceChange[ii].Static_ObjectID);
          }
          else {
            int subHash = FaceChange[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              FaceChange[ii].SerializeBin(bw);
            }
          }
        }
      }
      // DefaultDuration sits between FaceChange and ChangeStat here and in the reader. Moving it
      // on one side only would shift every later field.
      bw.Write(DefaultDuration);
      if (ChangeStat == null) {
        bw.Write(-1);
      } else {
        bw.Write(ChangeStat.Count);
        for (int ii = 0; ii < ChangeStat.Count; ii++) {
          if (ChangeStat[ii] == null) {
            bw.Write(-1);
          }
          else if (ChangeStat[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(ChangeStat[ii].Static_ObjectID);
          }
          else {
            int subHash = ChangeStat[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              ChangeStat[ii].SerializeBin(bw);
            }
          }
        }
      }
      if (Groups == null) {
        bw.Write(-1);
      } else {
        bw.Write(Groups.Count);
        for (int ii = 0; ii < Groups.Count; ii++) {
          if (Groups[ii] == null) {
            bw.Write(-1);
          }
          else if (Groups[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Groups[ii].Static_ObjectID);
          }
          else {
            int subHash = Groups[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              Groups[ii].SerializeBin(bw);
            }
          }
        }
      }
      // The trailing scalars use fixed widths: 4-byte ints for ScoreCost, MaxStacks and PowerCost,
      // 8-byte longs for ID and the two tag ids.
      bw.Write(ScoreCost);
      bw.Write(MaxStacks);
      bw.Write(ID);
      bw.Write(Name_TagID);
      bw.Write(Description_TagID);
      bw.Write(PowerCost);
    }
    public override void SerializeToBinFileVersionSafe(string fileName) {
      System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public override void SerializeToBinFileVersionSafeZip(string fileName) {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    public override byte[] SerializeBinVersionSafe() {
      using (GBufferWriter bw = new GBufferWriter()) {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    public override byte[] SerializeBinVersionSafeZip() {
      using (GBufferWriter bw = new GBufferWriter()) {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    /// <summary>
    /// Tagged layout: the class name, a record count, then for each field two key strings, an
    /// end-position int and the value. A reader can then match fields by key and skip any it does
    /// not know.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw) {
      bw.Write("MoodTrait");
      // Record count read by DeserializeBinVersionSafe. It must equal the number of records
      // written below, currently 14, and must change when a record is added or removed.
      bw.Write(14);
      // The numeric-pair key comes first and the name/type key second. DeserializeFieldVersionSafe
      // tries them in that order.
      bw.Write(Utils.GetHash(6170942530940126665, 8));
      bw.Write(Utils.GetHash("FemaleName", "long"));
      // Placeholder for the field's end position, filled in once the value is written. Example:
      // with the placeholder at 40, the 8-byte FemaleName occupies 44 to 51, so posEnd is 52. The
      // value 52 is written back at 40, and writing resumes at 52.
      int pos = bw.Position;
      bw.Write(pos);
      bw.Write(FemaleName_TagID);
      int posEnd = bw.Position;
      // Seeking back to patch the placeholder and then forward to posEnd must happen in this
      // order, or the next record would overwrite this one.
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(6098436486784021007, 6162353374760494304));
      bw.Write(Utils.GetHash("Modifiers", "List<EncounterModifier>"));
      pos = bw.Position;
      bw.Write(pos);
      // The list body inside a record uses the same -1, -2 and hash encoding as the positional
      // form.
      if (Modifiers == null) {
        bw.Write(-1);
      } else {
        bw.Write(Modifiers.Count);
        for (int ii = 0; ii < Modifiers.Count; ii++) {
          if (Modifiers[ii] == null) {
            bw.Write(-1);
          }
          else if (Modifiers[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Modifiers[ii].Static_ObjectID);
          }
          else {
            int subHash = Modifiers[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              // Nested bodies use the tagged form too, matching the reader, which calls
              // DeserializeBinVersionSafe on newly created children.
              Modifiers[ii].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(7320464801128649833, 934506499299020923));
      bw.Write(Utils.GetHash("Progression", "ProgressionGroup"));
      pos = bw.Position;
      bw.Write(pos);
      if (Progression == null) {
        bw.Write(-1);
      }
      else if (Progression.Static_ObjectID != 0) {
        bw.Write(-2);
        bw.Write(Progression.Static_ObjectID);
      }
      else {
        int subHash = Progression.HashID;
        bw.Write(subHash);
        if (!bw.ContainSavedObject(subHash)) {
          bw.AddToSaveObject(subHash);
          // Progression's body is tagged as well, so its own fields can be skipped or matched by
          // key when read.
          Progression.SerializeBinVersionSafe(bw);
        }
      }
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(6274837781407683682, 1549457072735065385));
      bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
      pos = bw.Position;
      bw.Write(pos);
      if (Abilities == null) {
        bw.Write(-1);
      } else {
        bw.Write(Abilities.Count);
        for (int ii = 0; ii < Abilities.Count; ii++) {
          if (Abilities[ii] == null) {
            bw.Write(-1);
          }
          else if (Abilities[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Abilities[ii].Static_ObjectID);
          }
          else {
            int subHash = Abilities[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              Abilities[ii].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(4549130985240920714, 2875857494914205074));
      bw.Write(Utils.GetHash("FaceChange", "List<FaceChange>"));
      pos = bw.Position;
      bw.Write(pos);
      if (FaceChange == null) {
        bw.Write(-1);
      } else {
        bw.Write(FaceChange.Count);
        for (int ii = 0; ii < FaceChange.Count; ii++) {
          if (FaceChange[ii] == null) {
            bw.Write(-1);
          }
          else if (FaceChange[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(FaceChange[ii].Static_ObjectID);
          }
          else {
            int subHash = FaceChange[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              FaceChange[ii].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      // Int records follow the same pattern; the end position points just past the 4-byte value.
      bw.Write(Utils.GetHash(5630014048427974224, 1));
      bw.Write(Utils.GetHash("DefaultDuration", "int"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(DefaultDuration);
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(4027302739049516529, 5123965535469926525));
      bw.Write(Utils.GetHash("ChangeStat", "List<StatInt>"));
      pos = bw.Position;
      bw.Write(pos);
      if (ChangeStat == null) {
        bw.Write(-1);
      } else {
        bw.Write(ChangeStat.Count);
        for (int ii = 0; ii < ChangeStat.Count; ii++) {
          if (ChangeStat[ii] == null) {
            bw.Write(-1);
          }
          else if (ChangeStat[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(ChangeStat[ii].Static_ObjectID);
          }
          else {
            int subHash = ChangeStat[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              ChangeStat[ii].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(8472232804892128655, 2275279621849198821));
      bw.Write(Utils.GetHash("Groups", "List<TraitGroup>"));
      pos = bw.Position;
      bw.Write(pos);
      if (Groups == null) {
        bw.Write(-1);
      } else {
        bw.Write(Groups.Count);
        for (int ii = 0; ii < Groups.Count; ii++) {
          if (Groups[ii] == null) {
            bw.Write(-1);
          }
          else if (Groups[ii].Static_ObjectID != 0) {
            bw.Write(-2);
            bw.Write(Groups[ii].Static_ObjectID);
          }
          else {
            int subHash = Groups[ii].HashID;
            bw.Write(subHash);
            if (!bw.ContainSavedObject(subHash)) {
              bw.AddToSaveObject(subHash);
              Groups[ii].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(2866440950346224721, 1));
      bw.Write(Utils.GetHash("ScoreCost", "int"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(ScoreCost);
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(6914706853537096443, 1));
      bw.Write(Utils.GetHash("MaxStacks", "int"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(MaxStacks);
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      // ID is kept in the tagged stream like any other field. Only the copy constructor replaces
      // it with a fresh value.
      bw.Write(Utils.GetHash(3854986338613201393, 8));
      bw.Write(Utils.GetHash("ID", "long"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(ID);
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(8034326776488789977, 8));
      bw.Write(Utils.GetHash("Name", "long"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(Name_TagID);
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(1699941084605888104, 8));
      bw.Write(Utils.GetHash("Description", "long"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(Description_TagID);
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      bw.Position = posEnd;
      bw.Write(Utils.GetHash(576152384506773555, 1));
      bw.Write(Utils.GetHash("PowerCost", "int"));
      pos = bw.Position;
      bw.Write(pos);
      bw.Write(PowerCost);
      posEnd = bw.Position;
      bw.Position = pos;
      bw.Write(posEnd);
      // The final seek leaves the writer just past the last record, so a containing object
      // continues writing after this trait.
      bw.Position = posEnd;
    }
    /// <summary>
    /// A missing file is silently ignored and leaves this object unchanged.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBin(System.IO.File.ReadAllBytes(fileName));
      }
    }
    /// <summary>
    /// The file is decompressed in full before parsing, then handled exactly like the uncompressed
    /// form.
    /// </summary>
    public override void DeserializeFromBinFileZip(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }
    /// <summary>
    /// The leading class name is read and discarded without checking it against "MoodTrait".
    /// </summary>
    public override void DeserializeBin(byte[] data) {
      using (GBufferReader br = new GBufferReader(data)) {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    public override void DeserializeBinZip(byte[] data) {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    /// <summary>
    /// Expects the class name to be consumed already and reads the fields in SerializeBin's order.
    /// Nested children are created from their type names, registered under their hash before being
    /// read, then filled with the positional DeserializeBin.
    /// </summary>
    public override void DeserializeBin(GBufferReader br) {
      int hash;
      int count;
      FemaleName_TagID = br.ReadInt64();
      count = br.ReadInt32();
      if (count == -1) {
        Modifiers = null;
      } else {
        Modifiers = new List<EncounterModifier>();
        for (int i = 0; i < count; i++) {
          hash = br.ReadInt32();
          if (hash == -1) {
            Modifiers.Add(null);
          }
          else if (hash == -2) {
            long st_id = br.ReadInt64();
            if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                Modifiers.Add((EncounterModifier)(ClassCreator.StaticObjects[st_id]));
            } else {
                Modifiers.Add(null);
            }
          }
          else if (br.ContainReadObject(hash)) {
            Modifiers.Add((EncounterModifier)(br.GetReadObject(hash)));
          }
          else {
            // The name string sits right after the hash for a first sighting. An unknown name or a
            // non-EncounterModifier type gives null, which is added to the list.
            EncounterModifier temp = ClassCreator.Create(br.ReadString()) as EncounterModifier;
            if (temp != null) {
              // Registering before DeserializeBin lets references back to this hash inside the
              // child resolve to the same instance.
              br.AddToReadObject(hash, temp);
              temp.DeserializeBin(br);
            }
            Modifiers.Add(temp);
          }
        }
      } //if (count == -1)
      // Single reference decoded with the same tags as a list entry.
      hash = br.ReadInt32();
      if (hash == -1) {
        Progression = null;
      } else if (hash == -2) {
        long st_id = br.ReadInt64();
        if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
            Progression = (ProgressionGroup)(ClassCreator.StaticObjects[st_id]);
        } else {
            Progression = null;
        }
      }
      else if (br.ContainReadObject(hash)) {
        Progression = (ProgressionGroup)(br.GetReadObject(hash));
      }
      else {
        Progression = ClassCreator.Create(br.ReadString()) as ProgressionGroup;
        if (Progression != null) {
          br.AddToReadObject(hash, Progression);
          Progression.DeserializeBin(br);
        }
      }
      count = br.ReadInt32();
      if (count == -1) {
        Abilities = null;
      } else {
        Abilities = new List<Ability>();
        for (int i = 0; i < count; i++) {
          hash = br.ReadInt32();
          if (hash == -1) {
            Abilities.Add(null);
          }
          else if (hash == -2) {
            long st_id = br.ReadInt64();
            if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                Abilities.Add((Ability)(ClassCreator.StaticObjects[st_id]));
            } else {
                Abilities.Add(null);
            }
          }
          else if (br.ContainReadObject(hash)) {
            Abilities.Add((Ability)(br.GetReadObject(hash)));
          }
          else {
            Ability temp = ClassCreator.Create(br.ReadString()) as Ability;
            if (temp != null) {
              br.AddToReadObject(hash, temp);
              temp.DeserializeBin(br);
            }
            Abilities.Add(temp);
          }
        }
      } //if (count == -1)
      count = br.ReadInt32();
      if (count == -1) {
        FaceChange = null;
      } else {
        FaceChange = new List<FaceChange>();
        for (int i = 0; i < count; i++) {
          hash = br.ReadInt32();
          if (hash == -1) {
            FaceChange.Add(null);
          }
          else if (hash == -2) {
            long st_id = br.ReadInt64();
            if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                FaceChange.Add((FaceChange)(ClassCreator.StaticObjects[st_id]));
            } else {
                FaceChange.Add(null);
            }
          }
          else if (br.ContainReadObject(hash)) {
            FaceChange.Add((FaceChange)(br.GetReadObject(hash)));
          }
          else {
            FaceChange temp = ClassCreator.Create(br.ReadString()) as FaceChange;
            if (temp != null) {
              br.AddToReadObject(hash, temp);
              temp.DeserializeBin(br);
            }
            FaceChange.Add(temp);
          }
        }
      } //if (count == -1)
      // Read between FaceChange and ChangeStat, mirroring the writer's position for it.
      DefaultDuration = br.ReadInt32();
      count = br.ReadInt32();
      if (count == -1) {
        ChangeStat = null;
      } else {
        ChangeStat = new List<StatInt>();
        for (int i = 0; i < count; i++) {
          hash = br.ReadInt32();
          if (hash == -1) {
            ChangeStat.Add(null);
          }
          else if (hash == -2) {
            long st_id = br.ReadInt64();
            if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                ChangeStat.Add((StatInt)(ClassCreator.StaticObjects[st_id]));
            } else {
                ChangeStat.Add(null);
            }
          }
          else if (br.ContainReadObject(hash)) {
            ChangeStat.Add((StatInt)(br.GetReadObject(hash)));
          }
          else {
            StatInt temp = ClassCreator.Create(br.ReadString()) as StatInt;
            if (temp != null) {
              br.AddToReadObject(hash, temp);
              temp.DeserializeBin(br);
            }
            ChangeStat.Add(temp);
          }
        }
      } //if (count == -1)
      count = br.ReadInt32();
      if (count == -1) {
        Groups = null;
      } else {
        Groups = new List<TraitGroup>();
        for (int i = 0; i < count; i++) {
          hash = br.ReadInt32();
          if (hash == -1) {
            Groups.Add(null);
          }
          else if (hash == -2) {
            long st_id = br.ReadInt64();
            if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                Groups.Add((TraitGroup)(ClassCreator.StaticObjects[st_id]));
            } else {
                Groups.Add(null);
            }
          }
          else if (br.ContainReadObject(hash)) {
            Groups.Add((TraitGroup)(br.GetReadObject(hash)));
          }
          else {
            TraitGroup temp = ClassCreator.Create(br.ReadString()) as TraitGroup;
            if (temp != null) {
              br.AddToReadObject(hash, temp);
              temp.DeserializeBin(br);
            }
            Groups.Add(temp);
          }
        }
      } //if (count == -1)
      // The remaining scalars are read in the writer's order and widths, ending the object exactly
      // where SerializeBin ended.
      ScoreCost = br.ReadInt32();
      MaxStacks = br.ReadInt32();
      ID = br.ReadInt64();
      Name_TagID = br.ReadInt64();
      Description_TagID = br.ReadInt64();
      PowerCost = br.ReadInt32();
    }
    /// <summary>
    /// Skips the class name and builds a new object; SerializeBin's output can be passed here
    /// directly.
    /// </summary>
    public static MoodTrait DeserializeObject(byte[] data) {
      using (GBufferReader br = new GBufferReader(data)) {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    /// <summary>
    /// Uses the parameterless constructor, so OnObjectCreated fires before any field is read.
    /// </summary>
    public static MoodTrait DeserializeObject(GBufferReader br) {
      MoodTrait obj = new MoodTrait();
      obj.DeserializeBin(br);
      return obj;
    }
    // Version Safe
    public override bool DeserializeBinVersionSafe(GBufferReader br) {
      bool retValue = true;
      try {
        int count = br.ReadInt32();
        for (int i = 0; i < count; i++) {
          DeserializeFieldVersionSafe(br);
        } //for
      } //try
      catch (Exception ex) {
        retValue = false;
        Error.AddError(ex.Message);
      }
      return retValue;
    }
    /// <summary>
    /// Reads one record header and dispatches it to a ReadField entry. Example: a record whose
    /// numeric key is unknown but whose name key matches "ScoreCost"/"int" is still loaded into
    /// ScoreCost.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br) {
      string hashID = br.ReadString();
      string hashName = br.ReadString();
      // Only the skip path uses this end position. After a successful read the reader is left
      // wherever the lambda stopped.
      int fieldEndPos = br.ReadInt32();
      if (ReadField.ContainsKey(hashID)) {
        ReadField[hashID].Invoke(br, this);
        return;
      }
      // The first key did not match, so the miss is logged and the second key is tried.
      Error.AddError("DeserializeBinVersionSafe: HashID MoodTrait." + hashName + " not found. Try load by hashName...");
      if (ReadField.ContainsKey(hashName)) {
        ReadField[hashName].Invoke(br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashName MoodTrait." + hashName + " not found. Goto next field.");
      // Neither key is known, so the record's value is skipped by jumping to its stored end
      // position, leaving the reader at the next record.
      br.Position = fieldEndPos;
    }
    public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }
    public override void DeserializeFromBinFileVersionSafe(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
      }
    }
    /// <summary>
    /// Returns nothing, so the success flag from the reader overload is dropped; failures are
    /// visible only through Error.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data)) {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public override void DeserializeBinVersionSafeZip(byte[] data) {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public static MoodTrait DeserializeObjectVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data)) {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    /// <summary>
    /// New object via the parameterless constructor, then filled by the tagged reader. The object
    /// is returned even if that read failed part way.
    /// </summary>
    public static MoodTrait DeserializeObjectVersionSafe(GBufferReader br) {
      MoodTrait obj = new MoodTrait();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }
    /// <summary>
    /// Adds to pc's maximum one unit per item that Save will write, under Save's own conditions, so
    /// progress can reach the maximum. Example: a trait whose only data is a Modifiers list of one
    /// null and one static item counts open, lo, num, two items, le and close, which is 7.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc) {
      // One unit for the opening item and, at the end, one for the closing item.
      pc.MaxValue++;
      if (FemaleName_TagID != 0) {
        pc.IncMax(1);
      }
      // A list costs its opening item, its count item and its closing item, plus one unit per
      // element or the full cost of a child written in full.
      if (Modifiers != null) {
        pc.IncMax(1); //lo 
        pc.IncMax(1); //num 
        for (int ii = 0; ii < Modifiers.Count; ii++) {
          if (Modifiers[ii] != null) {
            // A static child is written as a single property item by Save, so it costs one unit.
            if (Modifiers[ii].EncounterModifier_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(Modifiers[ii].GetHashCode())) {
              pc.ObjSet.Add(Modifiers[ii].GetHashCode());
              Modifiers[ii].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          }
          else
          {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1); //le
      }
      // Progression uses the same three cases without the list's open, count and close items.
      if (Progression != null) {
          if (Progression.ProgressionGroup_ObjectID != 0) {
            pc.IncMax(1);
          } else if (!pc.ObjSet.Contains(Progression.GetHashCode())) {
            pc.ObjSet.Add(Progression.GetHashCode());
            Progression.CalcMaxSize(pc);
          } else {
            pc.IncMax(1);
          }
      }
      if (Abilities != null) {
        pc.IncMax(1); //lo 
        pc.IncMax(1); //num 
        for (int ii = 0; ii < Abilities.Count; ii++) {
          if (Abilities[ii] != null) {
            if (Abilities[ii].Ability_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(Abilities[ii].GetHashCode())) {
              pc.ObjSet.Add(Abilities[ii].GetHashCode());
              Abilities[ii].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          }
          else
          {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1); //le
      }
      if (FaceChange != null) {
        pc.IncMax(1); //lo 
        pc.IncMax(1); //num 
        for (int ii = 0; ii < FaceChange.Count; ii++) {
          if (FaceChange[ii] != null) {
            if (FaceChange[ii].FaceChange_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(FaceChange[ii].GetHashCode())) {
              pc.ObjSet.Add(FaceChange[ii].GetHashCode());
              FaceChange[ii].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          }
          else
          {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1); //le
      }
      // Scalars count only when nonzero, mirroring Save, which writes nothing for them at zero.
      if (DefaultDuration != 0) {
        pc.IncMax(1);
      }
      if (ChangeStat != null) {
        pc.IncMax(1); //lo 
        pc.IncMax(1); //num 
        for (int ii = 0; ii < ChangeStat.Count; ii++) {
          if (ChangeStat[ii] != null) {
            if (ChangeStat[ii].StatInt_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(ChangeStat[ii].GetHashCode())) {
              pc.ObjSet.Add(ChangeStat[ii].GetHashCode());
              ChangeStat[ii].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          }
          else
          {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1); //le
      }
      if (Groups != null) {
        pc.IncMax(1); //lo 
        pc.IncMax(1); //num 
        for (int ii = 0; ii < Groups.Count; ii++) {
          if (Groups[ii] != null) {
            if (Groups[ii].TraitGroup_ObjectID != 0) {
              pc.IncMax(1);
            } else if (!pc.ObjSet.Contains(Groups[ii].GetHashCode())) {
              pc.ObjSet.Add(Groups[ii].GetHashCode());
              Groups[ii].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          }
          else
          {
            pc.IncMax(1);
          }
        }
        pc.IncMax(1); //le
      }
      if (ScoreCost != 0) {
        pc.IncMax(1);
      }
      if (MaxStacks != 0) {
        pc.IncMax(1);
      }
      if (ID != 0) {
        pc.IncMax(1);
      }
      if (Name_TagID != 0) {
        pc.IncMax(1);
      }
      if (Description_TagID != 0) {
        pc.IncMax(1);
      }
      if (PowerCost != 0) {
        pc.IncMax(1);
      }
      pc.MaxValue++;
    }
    /// <summary>
    /// Progress sizing runs only when a ProgressCalc is supplied. The item stream is built in
    /// memory and written to the file in one call.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null) {
      if (prg != null) {
        CalcMaxSize(prg);
      }
      byte[] fileData = null;
      using (FileStringSaver sw = new FileStringSaver(prg)) {
        // The root is written under the name "MoodTrait" with this class's id string and its own
        // hash code printed as an unsigned number.
        Save(sw, "MoodTrait", "5788BCCF94018B31", ((uint)GetHashCode()).ToString(), "");
        fileData = sw.ToArray();
      }
      System.IO.File.WriteAllBytes(fileName, fileData);
    }
    /// <summary>
    /// Same content as Save, but the saver is opened on the file name, and its disposal at the end
    /// of the using block closes it.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null) {
      if (prg != null) {
        CalcMaxSize(prg);
      }
      using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
        Save(fs, "MoodTrait", "5788BCCF94018B31", ((uint)GetHashCode()).ToString(), "");
      }
    }
    /// <summary>
    /// Writes an 'O' item to open the object, one item per field, then an 'E' item to close it.
    /// Every field item carries a fixed FieldID that Load switches on, so these ids must stay
    /// identical on both sides.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
      // Callers pass a non-empty objID for the root and for Progression, which adds the type and
      // class ids. List elements pass an empty id and get only name, key and hash.
      if (objID != "") {
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5788BCCF94018B31", FieldID = objID, KeyValue = key, Hash = objHash });
      } else {
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      }
      if (FemaleName_TagID != 0) {
        fs.Write(new FSItem('P') { Name = "FemaleName", FieldType = "Long", FieldID = "55A397896E0945C9", Value = FemaleName_TagID.ToString() });
      }
      // A list is an 'O' item, a Count property, one entry per element and an 'E' item with the
      // list's FieldID.
      if (Modifiers != null) {
        fs.Write(new FSItem('O') { Name = "Modifiers", FieldID = "54A1FFAC800AF20F", ListType = "List", FieldType = "Class", ClassID = "558513BEAB0764E0", Hash = ((uint)Modifiers.GetHashCode()).ToString() });
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Modifiers.Count.ToString() });
        for (int ii = 0; ii < Modifiers.Count; ii++) {
          if (Modifiers[ii] != null) {
            // A static element becomes a property holding its StaticID, which Load resolves
            // through ClassCreator.StaticObjects.
            if (Modifiers[ii].EncounterModifier_ObjectID != 0) {
              fs.Write(new FSItem('P') { Name = "Modifiers[" + ii + "]", StaticID = Modifiers[ii].EncounterModifier_ObjectID.ToString() });
            } else if (!fs.ObjSet.Contains(Modifiers[ii].GetHashCode())) {
              fs.ObjSet.Add(Modifiers[ii].GetHashCode());
              Modifiers[ii].Save(fs, "Modifiers[" + ii + "]", "", ((uint)Modifiers[ii].GetHashCode()).ToString());
            } else {
              fs.Write(new FSItem('P') { Name = "Modifiers[" + ii + "]", Hash = ((uint)Modifiers[ii].GetHashCode()).ToString() });
            }
          }
          else
          {
            // A null element is a property with Value "null" and no static id or hash, which Load
            // leaves as a null slot.
            fs.Write(new FSItem('P') { Name = "Modifiers[" + ii + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E') { Name = "Modifiers", FieldID = "54A1FFAC800AF20F" });
      }
      // Progression follows the same three cases and always carries its FieldID, since Load finds
      // it by that id.
      if (Progression != null) {
          if (Progression.ProgressionGroup_ObjectID != 0) {
            fs.Write(new FSItem('P') { Name = "Progression", ClassID = "0CF808B5BB03107B", FieldType = "Class", FieldID = "659783F37E061469", StaticID = Progression.ProgressionGroup_ObjectID.ToString() });
          } else if (!fs.ObjSet.Contains(Progression.GetHashCode())) {
            fs.ObjSet.Add(Progression.GetHashCode());
            Progression.Save(fs, "Progression", "659783F37E061469", ((uint)Progression.GetHashCode()).ToString());
          } else {
            fs.Write(new FSItem('P') { Name = "Progression", Hash = ((uint)Progression.GetHashCode()).ToString(), ClassID = "0CF808B5BB03107B", FieldType = "Class", FieldID = "659783F37E061469" });
          }
      }
      if (Abilities != null) {
        fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "5714B3B778015462", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString() });
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
        for (int ii = 0; ii < Abilities.Count; ii++) {
          if (Abilities[ii] != null) {
            if (Abilities[ii].Ability_ObjectID != 0) {
              fs.Write(new FSItem('P') { Name = "Abilities[" + ii + "]", StaticID = Abilities[ii].Ability_ObjectID.ToString() });
            } else if (!fs.ObjSet.Contains(Abilities[ii].GetHashCode())) {
              fs.ObjSet.Add(Abilities[ii].GetHashCode());
              Abilities[ii].Save(fs, "Abilities[" + ii + "]", "", ((uint)Abilities[ii].GetHashCode()).ToString());
            } else {
              fs.Write(new FSItem('P') { Name = "Abilities[" + ii + "]", Hash = ((uint)Abilities[ii].GetHashCode()).ToString() });
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "Abilities[" + ii + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "5714B3B778015462" });
      }
      if (FaceChange != null) {
        fs.Write(new FSItem('O') { Name = "FaceChange", FieldID = "3F21C2875C02028A", ListType = "List", FieldType = "Class", ClassID = "27E9192799018592", Hash = ((uint)FaceChange.GetHashCode()).ToString() });
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = FaceChange.Count.ToString() });
        for (int ii = 0; ii < FaceChange.Count; ii++) {
          if (FaceChange[ii] != null) {
            if (FaceChange[ii].FaceChange_ObjectID != 0) {
              fs.Write(new FSItem('P') { Name = "FaceChange[" + ii + "]", StaticID = FaceChange[ii].FaceChange_ObjectID.ToString() });
            } else if (!fs.ObjSet.Contains(FaceChange[ii].GetHashCode())) {
              fs.ObjSet.Add(FaceChange[ii].GetHashCode());
              FaceChange[ii].Save(fs, "FaceChange[" + ii + "]", "", ((uint)FaceChange[ii].GetHashCode()).ToString());
            } else {
              fs.Write(new FSItem('P') { Name = "FaceChange[" + ii + "]", Hash = ((uint)FaceChange[ii].GetHashCode()).ToString() });
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "FaceChange[" + ii + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E') { Name = "FaceChange", FieldID = "3F21C2875C02028A" });
      }
      // Zero scalars are not written, so loading this stream onto an existing object keeps that
      // object's current value for them.
      if (DefaultDuration != 0) {
        fs.Write(new FSItem('P') { Name = "DefaultDuration", FieldType = "Int", FieldID = "4E21D3F2AD021E50", Value = DefaultDuration.ToString() });
      }
      if (ChangeStat != null) {
        fs.Write(new FSItem('O') { Name = "ChangeStat", FieldID = "37E3DA80EC010DF1", ListType = "List", FieldType = "Class", ClassID = "471BFB81AF07787D", Hash = ((uint)ChangeStat.GetHashCode()).ToString() });
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ChangeStat.Count.ToString() });
        for (int ii = 0; ii < ChangeStat.Count; ii++) {
          if (ChangeStat[ii] != null) {
            if (ChangeStat[ii].StatInt_ObjectID != 0) {
              fs.Write(new FSItem('P') { Name = "ChangeStat[" + ii + "]", StaticID = ChangeStat[ii].StatInt_ObjectID.ToString() });
            } else if (!fs.ObjSet.Contains(ChangeStat[ii].GetHashCode())) {
              fs.ObjSet.Add(ChangeStat[ii].GetHashCode());
              ChangeStat[ii].Save(fs, "ChangeStat[" + ii + "]", "", ((uint)ChangeStat[ii].GetHashCode()).ToString());
            } else {
              fs.Write(new FSItem('P') { Name = "ChangeStat[" + ii + "]", Hash = ((uint)ChangeStat[ii].GetHashCode()).ToString() });
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "ChangeStat[" + ii + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E') { Name = "ChangeStat", FieldID = "37E3DA80EC010DF1" });
      }
      if (Groups != null) {
        fs.Write(new FSItem('O') { Name = "Groups", FieldID = "75936AD92601B58F", ListType = "List", FieldType = "Class", ClassID = "1F936AC2D901B0E5", Hash = ((uint)Groups.GetHashCode()).ToString() });
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Groups.Count.ToString() });
        for (int ii = 0; ii < Groups.Count; ii++) {
          if (Groups[ii] != null) {
            if (Groups[ii].TraitGroup_ObjectID != 0) {
              fs.Write(new FSItem('P') { Name = "Groups[" + ii + "]", StaticID = Groups[ii].TraitGroup_ObjectID.ToString() });
            } else if (!fs.ObjSet.Contains(Groups[ii].GetHashCode())) {
              fs.ObjSet.Add(Groups[ii].GetHashCode());
              Groups[ii].Save(fs, "Groups[" + ii + "]", "", ((uint)Groups[ii].GetHashCode()).ToString());
            } else {
              fs.Write(new FSItem('P') { Name = "Groups[" + ii + "]", Hash = ((uint)Groups[ii].GetHashCode()).ToString() });
            }
          }
          else
          {
            fs.Write(new FSItem('P') { Name = "Groups[" + ii + "]", Value = "null"});
          }
        }
        fs.Write(new FSItem('E') { Name = "Groups", FieldID = "75936AD92601B58F" });
      }
      if (ScoreCost != 0) {
        fs.Write(new FSItem('P') { Name = "ScoreCost", FieldType = "Int", FieldID = "27C7A4DB77051451", Value = ScoreCost.ToString() });
      }
      if (MaxStacks != 0) {
        fs.Write(new FSItem('P') { Name = "MaxStacks", FieldType = "Int", FieldID = "5FF5F93F6309A2FB", Value = MaxStacks.ToString() });
      }
      if (ID != 0) {
        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
      }
      if (Name_TagID != 0) {
        fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
      }
      if (Description_TagID != 0) {
        fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
      }
      if (PowerCost != 0) {
        fs.Write(new FSItem('P') { Name = "PowerCost", FieldType = "Int", FieldID = "07FEE78A87054033", Value = PowerCost.ToString() });
      }
      // Closes the object with its own name and id; this is the 'E' item that ends Load's loop.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }
    /// <summary>
    /// Reads the whole file into memory and loads from it. A missing file is silently ignored.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
        using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) {
          this.Load(sr);
        }
      }
    }
    public override void LoadStr(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
          Load(fs);
        }
      }
    }
    /// <summary>
    /// Reads items until the first 'E' at this level or the end of the stream, dispatching on
    /// FieldID. Nested objects and lists consume their own closing items, so the 'E' that stops the
    /// loop is this object's.
    /// </summary>
    public override void Load(FileStringLoader sr) {
      while (!sr.EndFile) {
        FSItem fsItem = sr.Read();
        if (fsItem.Mode == 'E') {
          break;
        }
        // Unknown FieldIDs fall to the default branch and are ignored, so renamed or removed
        // fields do not stop the load.
        switch (fsItem.FieldID) {
          case "55A397896E0945C9":
            FSItem data1 = fsItem;
            // The type check guards against a field whose saved type differs from the current one.
            if (fsItem.FieldType == "Long") {
              if (data1.Mode != 'E' || data1.FieldID != "55A397896E0945C9") {
                FemaleName_TagID = data1.AsLong();
              }
            } else if (data1.Mode != 'E' || data1.Mode == 'E' && data1.FieldID != "55A397896E0945C9") {
              do {
                data1 = sr.Read();
                if (data1.Mode == 'E' && data1.FieldID == "55A397896E0945C9") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "54A1FFAC800AF20F":
            FSItem data2 = fsItem;
            // The list is accepted only when list type, element kind and class id all match what
            // Save writes for this field.
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "558513BEAB0764E0") {
              // The item right after the list's opening is its Count. The list is pre-sized with
              // that many nulls so that elements can be assigned by index.
              data2 = sr.Read(); int.TryParse(data2.Value, out int num2);
              Modifiers = new List<EncounterModifier>(new EncounterModifier[num2]);
              for (int i = 0; i < num2; i++) {
                data2 = sr.Read();
                // Hitting the list's closing item early stops filling, leaving the remaining slots
                // null.
                if (data2.Mode == 'E' && data2.FieldID == "54A1FFAC800AF20F") break;
                // Element resolution: a registered StaticID gives the static object. Otherwise a
                // hash already in sr.Objects gives that instance, and a non-'P' item builds a new
                // object that is registered under its hash before its own Load. A 'P' item
                // matching neither stays null.
                long st_id = 0; uint add_id = 0; EncounterModifier temp = null; if (!string.IsNullOrEmpty(data2.StaticID) && data2.StaticID != "0") { long.TryParse(data2.StaticID, out st_id); } if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) { temp = (EncounterModifier)(ClassCreator.StaticObjects[st_id]); } else { if (!string.IsNullOrEmpty(data2.Hash) && data2.Hash != "0") { uint.TryParse(data2.Hash, out add_id); } if (add_id != 0 && sr.Exists(add_id)) { temp = (EncounterModifier)(sr.Objects[add_id]); } else if (data2.Mode != 'P') { temp = new EncounterModifier(); if (add_id != 0) { sr.Objects[add_id] = temp; } temp.Load(sr); } }
                Modifiers[i] = temp;
              }
            }
            // Consumes the rest of the list through its closing item. Example: Count 2 with both
            // elements read leaves data2 on the second element, so the loop reads the 'E'. If the
            // loop broke on that 'E', nothing more is read.
            if (data2.Mode != 'E' || data2.Mode == 'E' && data2.FieldID != "54A1FFAC800AF20F") {
              do {
                data2 = sr.Read();
                if (data2.Mode == 'E' && data2.FieldID == "54A1FFAC800AF20F") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "659783F37E061469":
            FSItem data4 = fsItem;
            // Progression is accepted only with the expected class id and is resolved like a list
            // element.
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "0CF808B5BB03107B") {
              if (data4.Mode != 'E' || data4.FieldID != "659783F37E061469") {
                long st_id = 0; uint add_id = 0; ProgressionGroup temp = null; if (!string.IsNullOrEmpty(data4.StaticID) && data4.StaticID != "0") { long.TryParse(data4.StaticID, out st_id); } if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) { temp = (ProgressionGroup)(ClassCreator.StaticObjects[st_id]); } else { if (!string.IsNullOrEmpty(data4.Hash) && data4.Hash != "0") { uint.TryParse(data4.Hash, out add_id); } if (add_id != 0 && sr.Exists(add_id)) { temp = (ProgressionGroup)(sr.Objects[add_id]); } else if (data4.Mode != 'P') { temp = new ProgressionGroup(); if (add_id != 0) { sr.Objects[add_id] = temp; } temp.Load(sr); } }
                Progression = temp;
              }
            } else if (data4.Mode != 'E' || data4.Mode == 'E' && data4.FieldID != "659783F37E061469") {
              do {
                data4 = sr.Read();
                if (data4.Mode == 'E' && data4.FieldID == "659783F37E061469") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "5714B3B778015462":
            FSItem data6 = fsItem;
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "1580C6FF8F171529") {
              data6 = sr.Read(); int.TryParse(data6.Value, out int num6);
              Abilities = new List<Ability>(new Ability[num6]);
              for (int i = 0; i < num6; i++) {
                data6 = sr.Read();
                if (data6.Mode == 'E' && data6.FieldID == "5714B3B778015462") break;
                long st_id = 0; uint add_id = 0; Ability temp = null; if (!string.IsNullOrEmpty(data6.StaticID) && data6.StaticID != "0") { long.TryParse(data6.StaticID, out st_id); } if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) { temp = (Ability)(ClassCreator.StaticObjects[st_id]); } else { if (!string.IsNullOrEmpty(data6.Hash) && data6.Hash != "0") { uint.TryParse(data6.Hash, out add_id); } if (add_id != 0 && sr.Exists(add_id)) { temp = (Ability)(sr.Objects[add_id]); } else if (data6.Mode != 'P') { temp = new Ability(); if (add_id != 0) { sr.Objects[add_id] = temp; } temp.Load(sr); } }
                Abilities[i] = temp;
              }
            }
            if (data6.Mode != 'E' || data6.Mode == 'E' && data6.FieldID != "5714B3B778015462") {
              do {
                data6 = sr.Read();
                if (data6.Mode == 'E' && data6.FieldID == "5714B3B778015462") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "3F21C2875C02028A":
            FSItem data7 = fsItem;
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "27E9192799018592") {
              data7 = sr.Read(); int.TryParse(data7.Value, out int num7);
              FaceChange = new List<FaceChange>(new FaceChange[num7]);
              for (int i = 0; i < num7; i++) {
                data7 = sr.Read();
                if (data7.Mode == 'E' && data7.FieldID == "3F21C2875C02028A") break;
                long st_id = 0; uint add_id = 0; FaceChange temp = null; if (!string.IsNullOrEmpty(data7.StaticID) && data7.StaticID != "0") { long.TryParse(data7.StaticID, out st_id); } if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) { temp = (FaceChange)(ClassCreator.StaticObjects[st_id]); } else { if (!string.IsNullOrEmpty(data7.Hash) && data7.Hash != "0") { uint.TryParse(data7.Hash, out add_id); } if (add_id != 0 && sr.Exists(add_id)) { temp = (FaceChange)(sr.Objects[add_id]); } else if (data7.Mode != 'P') { temp = new FaceChange(); if (add_id != 0) { sr.Objects[add_id] = temp; } temp.Load(sr); } }
                FaceChange[i] = temp;
              }
            }
            if (data7.Mode != 'E' || data7.Mode == 'E' && data7.FieldID != "3F21C2875C02028A") {
              do {
                data7 = sr.Read();
                if (data7.Mode == 'E' && data7.FieldID == "3F21C2875C02028A") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "4E21D3F2AD021E50":
            FSItem data8 = fsItem;
            if (fsItem.FieldType == "Int") {
              if (data8.Mode != 'E' || data8.FieldID != "4E21D3F2AD021E50") {
                DefaultDuration = data8.AsInt();
              }
            } else if (data8.Mode != 'E' || data8.Mode == 'E' && data8.FieldID != "4E21D3F2AD021E50") {
              do {
                data8 = sr.Read();
                if (data8.Mode == 'E' && data8.FieldID == "4E21D3F2AD021E50") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "37E3DA80EC010DF1":
            FSItem data9 = fsItem;
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "471BFB81AF07787D") {
              data9 = sr.Read(); int.TryParse(data9.Value, out int num9);
              ChangeStat = new List<StatInt>(new StatInt[num9]);
              for (int i = 0; i < num9; i++) {
                data9 = sr.Read();
                if (data9.Mode == 'E' && data9.FieldID == "37E3DA80EC010DF1") break;
                long st_id = 0; uint add_id = 0; StatInt temp = null; if (!string.IsNullOrEmpty(data9.StaticID) && data9.StaticID != "0") { long.TryParse(data9.StaticID, out st_id); } if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) { temp = (StatInt)(ClassCreator.StaticObjects[st_id]); } else { if (!string.IsNullOrEmpty(data9.Hash) && data9.Hash != "0") { uint.TryParse(data9.Hash, out add_id); } if (add_id != 0 && sr.Exists(add_id)) { temp = (StatInt)(sr.Objects[add_id]); } else if (data9.Mode != 'P') { temp = new StatInt(); if (add_id != 0) { sr.Objects[add_id] = temp; } temp.Load(sr); } }
                ChangeStat[i] = temp;
              }
            }
            if (data9.Mode != 'E' || data9.Mode == 'E' && data9.FieldID != "37E3DA80EC010DF1") {
              do {
                data9 = sr.Read();
                if (data9.Mode == 'E' && data9.FieldID == "37E3DA80EC010DF1") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "75936AD92601B58F":
            FSItem data10 = fsItem;
            if (fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "1F936AC2D901B0E5") {
              data10 = sr.Read(); int.TryParse(data10.Value, out int num10);
              Groups = new List<TraitGroup>(new TraitGroup[num10]);
              for (int i = 0; i < num10; i++) {
                data10 = sr.Read();
                if (data10.Mode == 'E' && data10.FieldID == "75936AD92601B58F") break;
                long st_id = 0; uint add_id = 0; TraitGroup temp = null; if (!string.IsNullOrEmpty(data10.StaticID) && data10.StaticID != "0") { long.TryParse(data10.StaticID, out st_id); } if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) { temp = (TraitGroup)(ClassCreator.StaticObjects[st_id]); } else { if (!string.IsNullOrEmpty(data10.Hash) && data10.Hash != "0") { uint.TryParse(data10.Hash, out add_id); } if (add_id != 0 && sr.Exists(add_id)) { temp = (TraitGroup)(sr.Objects[add_id]); } else if (data10.Mode != 'P') { temp = new TraitGroup(); if (add_id != 0) { sr.Objects[add_id] = temp; } temp.Load(sr); } }
                Groups[i] = temp;
              }
            }
            if (data10.Mode != 'E' || data10.Mode == 'E' && data10.FieldID != "75936AD92601B58F") {
              do {
                data10 = sr.Read();
                if (data10.Mode == 'E' && data10.FieldID == "75936AD92601B58F") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "27C7A4DB77051451":
            FSItem data12 = fsItem;
            if (fsItem.FieldType == "Int") {
              if (data12.Mode != 'E' || data12.FieldID != "27C7A4DB77051451") {
                ScoreCost = data12.AsInt();
              }
            } else if (data12.Mode != 'E' || data12.Mode == 'E' && data12.FieldID != "27C7A4DB77051451") {
              do {
                data12 = sr.Read();
                if (data12.Mode == 'E' && data12.FieldID == "27C7A4DB77051451") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "5FF5F93F6309A2FB":
            FSItem data13 = fsItem;
            if (fsItem.FieldType == "Int") {
              if (data13.Mode != 'E' || data13.FieldID != "5FF5F93F6309A2FB") {
                MaxStacks = data13.AsInt();
              }
            } else if (data13.Mode != 'E' || data13.Mode == 'E' && data13.FieldID != "5FF5F93F6309A2FB") {
              do {
                data13 = sr.Read();
                if (data13.Mode == 'E' && data13.FieldID == "5FF5F93F6309A2FB") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "357FA9A67F0609F1":
            FSItem data14 = fsItem;
            if (fsItem.FieldType == "Long") {
              if (data14.Mode != 'E' || data14.FieldID != "357FA9A67F0609F1") {
                ID = data14.AsLong();
              }
            } else if (data14.Mode != 'E' || data14.Mode == 'E' && data14.FieldID != "357FA9A67F0609F1") {
              do {
                data14 = sr.Read();
                if (data14.Mode == 'E' && data14.FieldID == "357FA9A67F0609F1") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "6F7FA9A2B20607D9":
            FSItem data15 = fsItem;
            if (fsItem.FieldType == "Long") {
              if (data15.Mode != 'E' || data15.FieldID != "6F7FA9A2B20607D9") {
                Name_TagID = data15.AsLong();
              }
            } else if (data15.Mode != 'E' || data15.Mode == 'E' && data15.FieldID != "6F7FA9A2B20607D9") {
              do {
                data15 = sr.Read();
                if (data15.Mode == 'E' && data15.FieldID == "6F7FA9A2B20607D9") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "17976768E706B668":
            FSItem data16 = fsItem;
            if (fsItem.FieldType == "Long") {
              if (data16.Mode != 'E' || data16.FieldID != "17976768E706B668") {
                Description_TagID = data16.AsLong();
              }
            } else if (data16.Mode != 'E' || data16.Mode == 'E' && data16.FieldID != "17976768E706B668") {
              do {
                data16 = sr.Read();
                if (data16.Mode == 'E' && data16.FieldID == "17976768E706B668") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;
          case "07FEE78A87054033":
            FSItem data17 = fsItem;
            if (fsItem.FieldType == "Int") {
              if (data17.Mode != 'E' || data17.FieldID != "07FEE78A87054033") {
                PowerCost = data17.AsInt();
              }
            } else if (data17.Mode != 'E' || data17.Mode == 'E' && data17.FieldID != "07FEE78A87054033") {
              do {
                data17 = sr.Read();
                if (data17.Mode == 'E' && data17.FieldID == "07FEE78A87054033") {
                  break;
                }
              } while (!sr.EndFile);
            }
            break;

          // Unrecognised items are dropped one at a time as the loop continues.
          default:
            break;
        } //switch
      } //while
    }
    /// <summary>
    /// Parses the text, looks up the "MoodTrait" object and applies it only if it has at least one
    /// field. The root object is freed in the finally block even when applying throws.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
          ReadItem read_obj = sr.RootObject.ReadObject("MoodTrait");
          try {
            if (read_obj != null) {
              if (read_obj.Fields != null && read_obj.Fields.Count > 0) {
                this.LoadMod(read_obj);
              }
            }
          } //try
          catch (Exception e) {
            // The exception is rethrown to the caller after the finally block runs.
            throw e;
          } //catch
          finally {
            sr.RootObject.Free();
          }
        }
      }
    }
    /// <summary>
    /// Overlay update: only keys present in the mod change the target, and everything else keeps
    /// its value. Lists are merged element by element by static id instead of being replaced.
    /// </summary>
    public override void LoadMod(ReadItem sr) {
      if (sr == null) return;
      long new_id = 0;
      ReadItem read_obj = null;
      ReadItem lo = null;
      if (sr.Exists("FemaleName")) {
        FemaleName_TagID = sr.ReadInt64("FemaleName");
      }
      lo = sr.ReadObject("Modifiers");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          // List entries without a nonzero StaticObjectID are ignored, since there is nothing to
          // match them on.
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          // The first existing element with the same static id is updated in place from the entry,
          // and the search stops.
          foreach (EncounterModifier item in Modifiers) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.LoadMod(pair.Value);
              break;
            }
          }
          // Example: an entry with StaticObjectID 900 that matches no current element produces a
          // new EncounterModifier filled from the entry and appended. A second run of the same mod
          // then finds it and updates it in place.
          if (sr.Exists("Modifiers") && isNew) {
            EncounterModifier item = new EncounterModifier();
            item.LoadMod(pair.Value);
            Modifiers.Add(item);
            if (pair.Value.Exists("StaticObjectID")) {
              item.EncounterModifier_ObjectID = pair.Value.ReadInt64("StaticObjectID");
              // The new element is stored under its id in both StaticObjects and AllStaticObjects,
              // replacing any object already held there.
              ClassCreator.StaticObjects[item.EncounterModifier_ObjectID] = item;
              ClassCreator.AllStaticObjects[item.EncounterModifier_ObjectID] = item;
            }
          }
          }
        }
      }
      if (sr.Exists("Progression")) {
        read_obj = sr.ReadObject("Progression");
        if (read_obj != null) {
          // A ValueID swaps Progression for the registered static object, but only if that id is
          // found in AllStaticObjects. Without a ValueID, the existing Progression is updated from
          // its own "Progression" item, and a null Progression is left null.
          if (read_obj.Exists("ValueID")) {
            new_id = read_obj.ReadInt64("ValueID");
            if (new_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(new_id)) {
              Progression = (ProgressionGroup)(ClassCreator.AllStaticObjects[new_id]);
            }
          } else {
              if (Progression != null) Progression.LoadMod(read_obj);
          }
        }
      }
      lo = sr.ReadObject("Abilities");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (Ability item in Abilities) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.LoadMod(pair.Value);
              break;
            }
          }
          if (sr.Exists("Abilities") && isNew) {
            Ability item = new Ability();
            item.LoadMod(pair.Value);
            Abilities.Add(item);
            if (pair.Value.Exists("StaticObjectID")) {
              item.Ability_ObjectID = pair.Value.ReadInt64("StaticObjectID");
              ClassCreator.StaticObjects[item.Ability_ObjectID] = item;
              ClassCreator.AllStaticObjects[item.Ability_ObjectID] = item;
            }
          }
          }
        }
      }
      lo = sr.ReadObject("FaceChange");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (FaceChange item in FaceChange) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.LoadMod(pair.Value);
              break;
            }
          }
          if (sr.Exists("FaceChange") && isNew) {
            FaceChange item = new FaceChange();
            item.LoadMod(pair.Value);
            FaceChange.Add(item);
            if (pair.Value.Exists("StaticObjectID")) {
              item.FaceChange_ObjectID = pair.Value.ReadInt64("StaticObjectID");
              ClassCreator.StaticObjects[item.FaceChange_ObjectID] = item;
              ClassCreator.AllStaticObjects[item.FaceChange_ObjectID] = item;
            }
          }
          }
        }
      }
      // Scalars change only when their key is present in the mod.
      if (sr.Exists("DefaultDuration")) {
        DefaultDuration = sr.ReadInt32("DefaultDuration");
      }
      lo = sr.ReadObject("ChangeStat");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (StatInt item in ChangeStat) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.LoadMod(pair.Value);
              break;
            }
          }
          if (sr.Exists("ChangeStat") && isNew) {
            StatInt item = new StatInt();
            item.LoadMod(pair.Value);
            ChangeStat.Add(item);
            if (pair.Value.Exists("StaticObjectID")) {
              item.StatInt_ObjectID = pair.Value.ReadInt64("StaticObjectID");
              ClassCreator.StaticObjects[item.StatInt_ObjectID] = item;
              ClassCreator.AllStaticObjects[item.StatInt_ObjectID] = item;
            }
          }
          }
        }
      }
      lo = sr.ReadObject("Groups");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (TraitGroup item in Groups) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.LoadMod(pair.Value);
              break;
            }
          }
          if (sr.Exists("Groups") && isNew) {
            TraitGroup item = new TraitGroup();
            item.LoadMod(pair.Value);
            Groups.Add(item);
            if (pair.Value.Exists("StaticObjectID")) {
              item.TraitGroup_ObjectID = pair.Value.ReadInt64("StaticObjectID");
              ClassCreator.StaticObjects[item.TraitGroup_ObjectID] = item;
              ClassCreator.AllStaticObjects[item.TraitGroup_ObjectID] = item;
            }
          }
          }
        }
      }
      if (sr.Exists("ScoreCost")) {
        ScoreCost = sr.ReadInt32("ScoreCost");
      }
      if (sr.Exists("MaxStacks")) {
        MaxStacks = sr.ReadInt32("MaxStacks");
      }
      if (sr.Exists("ID")) {
        ID = sr.ReadInt64("ID");
      }
      if (sr.Exists("Name")) {
        Name_TagID = sr.ReadInt64("Name");
      }
      if (sr.Exists("Description")) {
        Description_TagID = sr.ReadInt64("Description");
      }
      if (sr.Exists("PowerCost")) {
        PowerCost = sr.ReadInt32("PowerCost");
      }
    }
    /// <summary>
    /// Parses the text the same way as LoadMod(string), but applies it through InitMod. The root
    /// object is freed in the finally block either way.
    /// </summary>
    public override void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
          ReadItem read_obj = sr.RootObject.ReadObject("MoodTrait");
          try {
            if (read_obj != null) {
              if (read_obj.Fields != null && read_obj.Fields.Count > 0) {
                this.InitMod(read_obj);
              }
            }
          } //try
          catch (Exception e) {
            throw e;
          } //catch
          finally {
            sr.RootObject.Free();
          }
        }
      }
    }
    /// <summary>
    /// Narrower than LoadMod: it only calls InitMod on existing list elements matched by static id
    /// and never appends new ones. No scalar field is touched.
    /// </summary>
    public override void InitMod(ReadItem sr) {
      if (sr == null) return;
      long new_id = 0;
      ReadItem read_obj = null;
      ReadItem lo = null;
      lo = sr.ReadObject("Modifiers");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (EncounterModifier item in Modifiers) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.InitMod(pair.Value);
              break;
            }
          }
          }
        }
      }
      // Progression changes only through a ValueID found in AllStaticObjects; unlike LoadMod,
      // there is no in-place update of the current Progression.
      if (sr.Exists("Progression")) {
        read_obj = sr.ReadObject("Progression");
        if (read_obj != null) {
          if (read_obj.Exists("ValueID")) {
            new_id = read_obj.ReadInt64("ValueID");
            if (new_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(new_id)) {
              Progression = (ProgressionGroup)(ClassCreator.AllStaticObjects[new_id]);
            }
          }
        }
      }
      lo = sr.ReadObject("Abilities");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (Ability item in Abilities) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.InitMod(pair.Value);
              break;
            }
          }
          }
        }
      }
      lo = sr.ReadObject("FaceChange");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (FaceChange item in FaceChange) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.InitMod(pair.Value);
              break;
            }
          }
          }
        }
      }
      lo = sr.ReadObject("ChangeStat");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (StatInt item in ChangeStat) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.InitMod(pair.Value);
              break;
            }
          }
          }
        }
      }
      lo = sr.ReadObject("Groups");
      if (lo != null) {
        foreach (KeyValuePair<string, ReadItem> pair in lo.Fields) {
          long st_id = 0; if (pair.Value.Exists("StaticObjectID")) { st_id = pair.Value.ReadInt64("StaticObjectID"); } if (st_id != 0) {
          bool isNew = true;
          foreach (TraitGroup item in Groups) {
            if (item.Static_ObjectID == st_id) {
              isNew = false;
              item.InitMod(pair.Value);
              break;
            }
          }
          }
        }
      }
    }
    /// <summary>
    /// An empty tag name falls back to "MoodTrait", the name the static Deserialize also defaults
    /// to.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if (tag_name == "") tag_name = "MoodTrait";
      using (GStringWriter stringWriter = new GStringWriter()) {
        Serialize(stringWriter, tag_name);
        return stringWriter.ToString();
      }
    }
    /// <summary>
    /// Writes a keyed text object: a ClassID field, then each field in the fixed order. Unlike
    /// Save, scalars are always written, zero included, and null lists are left out entirely.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "MoodTrait";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // Deserialize compares this constant and fills fields only when it matches, so both must
      // stay the same.
      sw.WriteField("ClassID", 6307498877859760945L);
      sw.WriteField("FemaleName", FemaleName_TagID);
      if (Modifiers != null) {
        sw.WriteObject("Modifiers");
        sw.WriteField("Count", Modifiers.Count);
        for (int ii = 0; ii < Modifiers.Count; ii++) {
          // Null elements write nothing. Deserialize leaves those slots null because it pre-sizes
          // the list from Count.
          if (Modifiers[ii] != null) {
            if (Modifiers[ii].EncounterModifier_ObjectID != 0) {
              sw.WriteField("Modifiers[" + ii + "].ObjectID", Modifiers[ii].EncounterModifier_ObjectID);
            } else {
              // A non-static element always gets its Hash field. Its body follows only if the
              // writer's ObjSet lacks the hash, and the hash is recorded after the body is
              // written.
              sw.WriteField("Modifiers[" + ii + "].Hash", Modifiers[ii].GetHashCode());
              if (!sw.ObjSet.Contains(Modifiers[ii].GetHashCode())) {
                Modifiers[ii].Serialize(sw, "Modifiers[" + ii + "]");
                sw.ObjSet.Add(Modifiers[ii].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Modifiers");
      }
      if (Progression != null) {
          if (Progression.ProgressionGroup_ObjectID != 0) {
            sw.WriteField("Progression.ObjectID", Progression.ProgressionGroup_ObjectID);
          } else {
            sw.WriteField("Progression.Hash", Progression.GetHashCode());
            if (!sw.ObjSet.Contains(Progression.GetHashCode())) {
              Progression.Serialize(sw, "Progression");
              sw.ObjSet.Add(Progression.GetHashCode());
            }
          }
      }
      if (Abilities != null) {
        sw.WriteObject("Abilities");
        sw.WriteField("Count", Abilities.Count);
        for (int ii = 0; ii < Abilities.Count; ii++) {
          if (Abilities[ii] != null) {
            if (Abilities[ii].Ability_ObjectID != 0) {
              sw.WriteField("Abilities[" + ii + "].ObjectID", Abilities[ii].Ability_ObjectID);
            } else {
              sw.WriteField("Abilities[" + ii + "].Hash", Abilities[ii].GetHashCode());
              if (!sw.ObjSet.Contains(Abilities[ii].GetHashCode())) {
                Abilities[ii].Serialize(sw, "Abilities[" + ii + "]");
                sw.ObjSet.Add(Abilities[ii].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Abilities");
      }
      if (FaceChange != null) {
        sw.WriteObject("FaceChange");
        sw.WriteField("Count", FaceChange.Count);
        for (int ii = 0; ii < FaceChange.Count; ii++) {
          if (FaceChange[ii] != null) {
            if (FaceChange[ii].FaceChange_ObjectID != 0) {
              sw.WriteField("FaceChange[" + ii + "].ObjectID", FaceChange[ii].FaceChange_ObjectID);
            } else {
              sw.WriteField("FaceChange[" + ii + "].Hash", FaceChange[ii].GetHashCode());
              if (!sw.ObjSet.Contains(FaceChange[ii].GetHashCode())) {
                FaceChange[ii].Serialize(sw, "FaceChange[" + ii + "]");
                sw.ObjSet.Add(FaceChange[ii].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("FaceChange");
      }
      // DefaultDuration keeps its fixed position between FaceChange and ChangeStat.
      sw.WriteField("DefaultDuration", DefaultDuration);
      if (ChangeStat != null) {
        sw.WriteObject("ChangeStat");
        sw.WriteField("Count", ChangeStat.Count);
        for (int ii = 0; ii < ChangeStat.Count; ii++) {
          if (ChangeStat[ii] != null) {
            if (ChangeStat[ii].StatInt_ObjectID != 0) {
              sw.WriteField("ChangeStat[" + ii + "].ObjectID", ChangeStat[ii].StatInt_ObjectID);
            } else {
              sw.WriteField("ChangeStat[" + ii + "].Hash", ChangeStat[ii].GetHashCode());
              if (!sw.ObjSet.Contains(ChangeStat[ii].GetHashCode())) {
                ChangeStat[ii].Serialize(sw, "ChangeStat[" + ii + "]");
                sw.ObjSet.Add(ChangeStat[ii].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("ChangeStat");
      }
      if (Groups != null) {
        sw.WriteObject("Groups");
        sw.WriteField("Count", Groups.Count);
        for (int ii = 0; ii < Groups.Count; ii++) {
          if (Groups[ii] != null) {
            if (Groups[ii].TraitGroup_ObjectID != 0) {
              sw.WriteField("Groups[" + ii + "].ObjectID", Groups[ii].TraitGroup_ObjectID);
            } else {
              sw.WriteField("Groups[" + ii + "].Hash", Groups[ii].GetHashCode());
              if (!sw.ObjSet.Contains(Groups[ii].GetHashCode())) {
                Groups[ii].Serialize(sw, "Groups[" + ii + "]");
                sw.ObjSet.Add(Groups[ii].GetHashCode());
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
      sw.WriteField("PowerCost", PowerCost);
      sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when the text has no root, no object under the tag or an empty object. A
    /// MoodTrait is returned whenever the object has fields; a mismatched ClassID gives one left at
    /// constructor defaults.
    /// </summary>
    public static MoodTrait Deserialize(string data, string tag_name, bool isStatic = false)
    {
      MoodTrait newObj;
      if (tag_name == "") tag_name = "MoodTrait"; using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
          ReadItem read_obj = sr.RootObject.ReadObject(tag_name);
          try {
            if (read_obj != null) {
              if (read_obj.Fields != null && read_obj.Fields.Count > 0) {
                newObj = new MoodTrait();
                // Only data written with this class's ClassID is loaded into the new object.
                if (read_obj.ReadInt64("ClassID") == 6307498877859760945L) {
                  newObj.Deserialize(read_obj, isStatic);
                }
                return newObj;
              }
            }
          } //try
          catch (Exception e) {
            throw e;
          } //catch
          finally {
            sr.RootObject.Free();
          }
        }
      }
      return null;
    }
    /// <summary>
    /// Rebuilds this object from a keyed text object. A null ReadItem still applies the resets
    /// below and then stops.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // Lists start empty and Progression null. A list absent from the text therefore ends up
      // empty rather than null or holding old contents, so a null list written by Serialize reads
      // back as empty.
      Modifiers = new List<EncounterModifier>();
      Progression = null;
      Abilities = new List<Ability>();
      FaceChange = new List<FaceChange>();
      ChangeStat = new List<StatInt>();
      Groups = new List<TraitGroup>();
      if (sr != null) {
        int hash_code = 0;
        long st_id = 0;
        ReadItem lo;
        // Registers this object only with isStatic and a StaticObjectID, and only in
        // AllStaticObjects. An id already present is never overwritten.
        if (sr.Exists("StaticObjectID") & isStatic) {
          MoodTrait_ObjectID = sr.ReadInt64("StaticObjectID");
          if (MoodTrait_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MoodTrait_ObjectID)) {
            ClassCreator.AllStaticObjects[MoodTrait_ObjectID] = this;
          }
        }
        FemaleName_TagID = sr.ReadInt64("FemaleName");
        lo = sr.ReadObject("Modifiers");
        if (lo != null) {
          int numItem = lo.ReadInt32("Count");
          // Pre-sized from Count with nulls. Slots with neither an ObjectID nor a body or hash
          // stay null.
          Modifiers = new List<EncounterModifier>(new EncounterModifier[numItem]);
          for (int i = 0; i < numItem; i++) {
            // A static reference fills the slot only when the id is registered in StaticObjects;
            // otherwise the slot stays null.
            if (lo.Exists("Modifiers[" + i + "].ObjectID")) {
              st_id = lo.ReadInt64("Modifiers[" + i + "].ObjectID");
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                Modifiers[i] = (EncounterModifier)(ClassCreator.StaticObjects[st_id]);
              }
            } else if ((lo.Exists("Modifiers[" + i + "]") | lo.Exists("Modifiers[" + i + "].Hash"))) {
              hash_code = lo.ReadInt32("Modifiers[" + i + "].Hash");
              if (hash_code != 0 && lo.StringReader.Exists(hash_code)) {
                Modifiers[i] = (EncounterModifier)(lo.StringReader.Objects[hash_code]);
              } else {
                Modifiers[i] = new EncounterModifier();
                  var lo_2 = lo.ReadObject("Modifiers[" + i + "]");
                  Modifiers[i].Deserialize(lo_2, isStatic);
                // A nonzero hash is cached after the element is filled, so later slots with that
                // hash share this instance.
                if (hash_code != 0) {
                  lo.StringReader.Objects[hash_code] = Modifiers[i];
                }
              }
            }
          }
        }
        // Progression follows the same order: static id first, then cached hash, then a new object
        // read from the nested "Progression" entry.
        if (sr.Exists("Progression.ObjectID")) {
          st_id = sr.ReadInt64("Progression.ObjectID");
          if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
            Progression = (ProgressionGroup)(ClassCreator.StaticObjects[st_id]);
          }
        } else if (sr.Exists("Progression") | sr.Exists("Progression.Hash")) {
          hash_code = sr.ReadInt32("Progression.Hash");
          if (hash_code != 0 && sr.StringReader.Exists(hash_code)) {
            Progression = (ProgressionGroup)(sr.StringReader.Objects[hash_code]);
          } else {
            Progression = new ProgressionGroup();
              var lo_3 = sr.ReadObject("Progression");
              Progression.Deserialize(lo_3, isStatic);
            if (hash_code != 0) {
              sr.StringReader.Objects[hash_code] = Progression;
            }
          }
        }
        lo = sr.ReadObject("Abilities");
        if (lo != null) {
          int numItem = lo.ReadInt32("Count");
          Abilities = new List<Ability>(new Ability[numItem]);
          for (int i = 0; i < numItem; i++) {
            if (lo.Exists("Abilities[" + i + "].ObjectID")) {
              st_id = lo.ReadInt64("Abilities[" + i + "].ObjectID");
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                Abilities[i] = (Ability)(ClassCreator.StaticObjects[st_id]);
              }
            } else if ((lo.Exists("Abilities[" + i + "]") | lo.Exists("Abilities[" + i + "].Hash"))) {
              hash_code = lo.ReadInt32("Abilities[" + i + "].Hash");
              if (hash_code != 0 && lo.StringReader.Exists(hash_code)) {
                Abilities[i] = (Ability)(lo.StringReader.Objects[hash_code]);
              } else {
                Abilities[i] = new Ability();
                  var lo_4 = lo.ReadObject("Abilities[" + i + "]");
                  Abilities[i].Deserialize(lo_4, isStatic);
                if (hash_code != 0) {
                  lo.StringReader.Objects[hash_code] = Abilities[i];
                }
              }
            }
          }
        }
        lo = sr.ReadObject("FaceChange");
        if (lo != null) {
          int numItem = lo.ReadInt32("Count");
          FaceChange = new List<FaceChange>(new FaceChange[numItem]);
          for (int i = 0; i < numItem; i++) {
            if (lo.Exists("FaceChange[" + i + "].ObjectID")) {
              st_id = lo.ReadInt64("FaceChange[" + i + "].ObjectID");
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                FaceChange[i] = (FaceChange)(ClassCreator.StaticObjects[st_id]);
              }
            } else if ((lo.Exists("FaceChange[" + i + "]") | lo.Exists("FaceChange[" + i + "].Hash"))) {
              hash_code = lo.ReadInt32("FaceChange[" + i + "].Hash");
              if (hash_code != 0 && lo.StringReader.Exists(hash_code)) {
                FaceChange[i] = (FaceChange)(lo.StringReader.Objects[hash_code]);
              } else {
                FaceChange[i] = new FaceChange();
                  var lo_5 = lo.ReadObject("FaceChange[" + i + "]");
                  FaceChange[i].Deserialize(lo_5, isStatic);
                if (hash_code != 0) {
                  lo.StringReader.Objects[hash_code] = FaceChange[i];
                }
              }
            }
          }
        }
        // Scalars are read by key in the fixed order. The text form always contains them because
        // Serialize writes them unconditionally.
        DefaultDuration = sr.ReadInt32("DefaultDuration");
        lo = sr.ReadObject("ChangeStat");
        if (lo != null) {
          int numItem = lo.ReadInt32("Count");
          ChangeStat = new List<StatInt>(new StatInt[numItem]);
          for (int i = 0; i < numItem; i++) {
            if (lo.Exists("ChangeStat[" + i + "].ObjectID")) {
              st_id = lo.ReadInt64("ChangeStat[" + i + "].ObjectID");
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                ChangeStat[i] = (StatInt)(ClassCreator.StaticObjects[st_id]);
              }
            } else if ((lo.Exists("ChangeStat[" + i + "]") | lo.Exists("ChangeStat[" + i + "].Hash"))) {
              hash_code = lo.ReadInt32("ChangeStat[" + i + "].Hash");
              if (hash_code != 0 && lo.StringReader.Exists(hash_code)) {
                ChangeStat[i] = (StatInt)(lo.StringReader.Objects[hash_code]);
              } else {
                ChangeStat[i] = new StatInt();
                  var lo_6 = lo.ReadObject("ChangeStat[" + i + "]");
                  ChangeStat[i].Deserialize(lo_6, isStatic);
                if (hash_code != 0) {
                  lo.StringReader.Objects[hash_code] = ChangeStat[i];
                }
              }
            }
          }
        }
        lo = sr.ReadObject("Groups");
        if (lo != null) {
          int numItem = lo.ReadInt32("Count");
          Groups = new List<TraitGroup>(new TraitGroup[numItem]);
          for (int i = 0; i < numItem; i++) {
            if (lo.Exists("Groups[" + i + "].ObjectID")) {
              st_id = lo.ReadInt64("Groups[" + i + "].ObjectID");
              if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) {
                Groups[i] = (TraitGroup)(ClassCreator.StaticObjects[st_id]);
              }
            } else if ((lo.Exists("Groups[" + i + "]") | lo.Exists("Groups[" + i + "].Hash"))) {
              hash_code = lo.ReadInt32("Groups[" + i + "].Hash");
              if (hash_code != 0 && lo.StringReader.Exists(hash_code)) {
                Groups[i] = (TraitGroup)(lo.StringReader.Objects[hash_code]);
              } else {
                Groups[i] = new TraitGroup();
                  var lo_7 = lo.ReadObject("Groups[" + i + "]");
                  Groups[i].Deserialize(lo_7, isStatic);
                if (hash_code != 0) {
                  lo.StringReader.Objects[hash_code] = Groups[i];
                }
              }
            }
          }
        }
        ScoreCost = sr.ReadInt32("ScoreCost");
        MaxStacks = sr.ReadInt32("MaxStacks");
        ID = sr.ReadInt64("ID");
        Name_TagID = sr.ReadInt64("Name");
        Description_TagID = sr.ReadInt64("Description");
        PowerCost = sr.ReadInt32("PowerCost");
      } //if (sr != null)
    }
  } //class
} // LogicEngine
