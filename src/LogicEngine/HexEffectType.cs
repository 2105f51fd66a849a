/*
 * Holds one kind of hex effect: a list of abilities, trigger settings (daily, chance, on enter, on
 * stay), an effect text tag, a vision difficulty and a list of prohibited realms. It converts that
 * data to and from several forms: a dictionary pack list (Pack/UnPack), a flat binary stream
 * (SerializeBin/DeserializeBin), a binary stream with a header per field (the VersionSafe pair), a
 * tagged FSItem stream (Save/Load), and a GStringWriter/GStringReader tree (Serialize/Deserialize,
 * plus the LoadMod and InitMod overlays). Each writer treats list elements the same way: an
 * element with a nonzero static object id is written as a reference that readers resolve through
 * ClassCreator.StaticObjects. Other elements are written once per session under a hash, and later
 * repeats become links to that first copy. Each reader must consume fields in the same order its
 * own writer produced them. The exception is the version-safe reader, which picks a reader for
 * each field from the static ReadField table.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace LogicEngine
{
  /// <summary>
  /// The field initialisers set the state a new instance starts from: TriggerOnEnter is true,
  /// VisionDifficulty is 1, the other scalars are false or zero, and both lists are empty but not
  /// null. UnPack depends on these defaults for the keys that Pack leaves out.
  /// </summary>
  public class HexEffectType : Asset, IPackable, IClonable
  { 
    //=========================
    // STATIC FUNCTIONS
    // ========================
    public static System.Action<HexEffectType> OnObjectCreated;

    /// <summary>
    /// Index of this object's dictionary in the pack list, set by the last Pack call. It is only
    /// meaningful while Pack_ID still equals the id of the pack run in progress.
    /// </summary>
    public int Pack_Num;
    /// <summary>
    /// Id of the pack run that last wrote this object. Pack compares it with the current run id to
    /// tell a repeat visit from a first one, so an object reached twice is packed once and then
    /// referred to by Pack_Num.
    /// </summary>
    public long Pack_ID;

    /// <summary>
    /// Статический уникальный идентификатор объекта
    /// </summary>
    public long HexEffectType_ObjectID;

    /// <summary>
    /// Each reader consumes exactly one field value from the stream and stores it on the given
    /// object. The byte count it reads must match what SerializeBinVersionSafe wrote, because the
    /// skip position is not used once a reader runs.
    /// </summary>
    private delegate void DReadHexEffectTypeField(GBufferReader br, HexEffectType obj);

    /// <summary>
    /// Maps the field key strings found in a version-safe stream to their readers.
    /// DeserializeFieldVersionSafe looks a field up first by the first string of its header and
    /// then by the second, so every field is registered under both forms.
    /// </summary>
    private static Dictionary<string, DReadHexEffectTypeField> ReadField = new Dictionary<string, DReadHexEffectTypeField>();
    /// <summary>
    /// Runs once, before the first use of the type, and fills ReadField. Each chained assignment
    /// stores one delegate under two keys: the numeric GetHash form and the name-and-type form. The
    /// arguments must match the pair written for the same field in SerializeBinVersionSafe. If they
    /// differ, the reader finds neither key and skips the field.
    /// </summary>
    static HexEffectType() 
    {
      ReadField[Utils.GetHash(3854986338613201393,8)] =
      ReadField[Utils.GetHash("ID", "long")] = delegate(GBufferReader br, HexEffectType obj)
      {
        // Reads ID as a long, matching the single long written for this field.
        obj.ID = br.ReadInt64();
      };
      ReadField[Utils.GetHash(8034326776488789977,8)] =
      ReadField[Utils.GetHash("Name", "long")] = delegate(GBufferReader br, HexEffectType obj)
      {
        // The Name field carries only the tag id. The text is looked up elsewhere from Name_TagID.
        obj.Name_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash(1699941084605888104,8)] =
      ReadField[Utils.GetHash("Description", "long")] = delegate(GBufferReader br, HexEffectType obj)
      {
        obj.Description_TagID = br.ReadInt64();
      };
      // List format: an int count, where -1 stands for a null list. Each element then starts with
      // an int marker. A marker of -1 is a null element, and -2 is followed by a long static id.
      // Any other marker is an object hash. A hash already met by this reader reuses that
      // instance. Otherwise a class name string and the element body follow.
      ReadField[Utils.GetHash(9088407803206376005,1549457072735065385)] =
      ReadField[Utils.GetHash("Abilities", "List<Ability>")] = delegate(GBufferReader br, HexEffectType obj)
      {
        int count;
        int tmp_hash;
        count = br.ReadInt32();
        // A count of -1 is the null-list marker. The field is set to null, not to an empty list,
        // which keeps null and empty apart across a round trip.
        if ( count == -1 )
        {
          obj.Abilities = null;
          return;
        }
        obj.Abilities = new List<Ability>();
        for ( int i = 0; i < count; i++ )
        {
          tmp_hash = br.ReadInt32();
          if ( tmp_hash == -1 )
          {
            obj.Abilities.Add(null);
            continue;
          }
          else if ( tmp_hash == -2 )
          {
            long tmp_id;
            tmp_id = br.ReadInt64();
            // A static id that is zero or not registered yields a null element, but the long has
            // already been consumed, so the stream stays aligned.
            if ( tmp_id != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_id) )
            {
              obj.Abilities.Add(ClassCreator.StaticObjects[tmp_id] as Ability);
            }
            else
            {
              obj.Abilities.Add(null);
            }
            continue;
          }
          else if ( br.ContainReadObject(tmp_hash) )
          {
            // A repeated hash gets the instance that was built when the hash first appeared.
            // Shared abilities therefore stay a single object after loading.
            obj.Abilities.Add(br.GetReadObject(tmp_hash) as Ability);
          }
          else 
          {
            Ability tmp_obj;
            // The element's class name is read from the stream, and ClassCreator builds the
            // concrete type. The result is cast to Ability, so an unknown name or a non-Ability
            // type gives null.
            tmp_obj = ClassCreator.Create(br.ReadString()) as Ability;
            if ( tmp_obj != null )
            {
              // The new object is registered under its hash before its body is read. A reference
              // back to the same hash inside the body then resolves to this instance instead of
              // starting another copy.
              br.AddToReadObject(tmp_hash, tmp_obj);    
              // Nested elements are read through the version-safe path as well, matching
              // SerializeBinVersionSafe, which writes children with their own field headers.
              tmp_obj.DeserializeBinVersionSafe(br);
            }
            obj.Abilities.Add(tmp_obj);
          }
        }
      };
      // A bool field with the same header scheme. The value is read with ReadBool to match the
      // writer's bw.Write(bool).
      ReadField[Utils.GetHash(4481203242809786202,3)] =
      ReadField[Utils.GetHash("DailyTrigger", "bool")] = delegate(GBufferReader br, HexEffectType obj)
      {
        obj.DailyTrigger = br.ReadBool();
      };
      ReadField[Utils.GetHash(6787046334500274354,1)] =
      ReadField[Utils.GetHash("TriggerChance", "int")] = delegate(GBufferReader br, HexEffectType obj)
      {
        obj.TriggerChance = br.ReadInt32();
      };
      ReadField[Utils.GetHash(2771414693259117516,3)] =
      ReadField[Utils.GetHash("TriggerOnEnter", "bool")] = delegate(GBufferReader br, HexEffectType obj)
      {
        obj.TriggerOnEnter = br.ReadBool();
      };
      ReadField[Utils.GetHash(6853476843363427603,3)] =
      ReadField[Utils.GetHash("TriggerOnStay", "bool")] = delegate(GBufferReader br, HexEffectType obj)
      {
        obj.TriggerOnStay = br.ReadBool();
      };
      ReadField[Utils.GetHash(2266688178029179435,8)] =
      ReadField[Utils.GetHash("Effect", "long")] = delegate(GBufferReader br, HexEffectType obj)
      {
        obj.Effect_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash(537982935740282982,1)] =
      ReadField[Utils.GetHash("VisionDifficulty", "int")] = delegate(GBufferReader br, HexEffectType obj)
      {
        obj.VisionDifficulty = br.ReadInt32();
      };
      // The prohibited realms list uses the same element markers (-1 null, -2 static id, otherwise
      // a hash) and the same register-before-read order as the Abilities reader above, with
      // CreatureRealm as the element type.
      ReadField[Utils.GetHash(3420286745357679098,562188601866175443)] =
      ReadField[Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>")] = delegate(GBufferReader br, HexEffectType obj)
      {
        int count;
        int tmp_hash;
        count = br.ReadInt32();
        if ( count == -1 )
        {
          obj.ProhibitedRealms = null;
          return;
        }
        obj.ProhibitedRealms = new List<CreatureRealm>();
        for ( int i = 0; i < count; i++ )
        {
          tmp_hash = br.ReadInt32();
          if ( tmp_hash == -1 )
          {
            obj.ProhibitedRealms.Add(null);
            continue;
          }
          else if ( tmp_hash == -2 )
          {
            long tmp_id;
            tmp_id = br.ReadInt64();
            if ( tmp_id != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_id) )
            {
              obj.ProhibitedRealms.Add(ClassCreator.StaticObjects[tmp_id] as CreatureRealm);
            }
            else
            {
              obj.ProhibitedRealms.Add(null);
            }
            continue;
          }
          else if ( br.ContainReadObject(tmp_hash) )
          {
            obj.ProhibitedRealms.Add(br.GetReadObject(tmp_hash) as CreatureRealm);
          }
          else 
          {
            CreatureRealm tmp_obj;
            tmp_obj = ClassCreator.Create(br.ReadString()) as CreatureRealm;
            if ( tmp_obj != null )
            {
              br.AddToReadObject(tmp_hash, tmp_obj);    
              // Like abilities, each realm body is read field by field through its own
              // version-safe reader.
              tmp_obj.DeserializeBinVersionSafe(br);
            }
            obj.ProhibitedRealms.Add(tmp_obj);
          }
        }
      };
    }
        
    /// <summary>
    /// Resolves Effect_TagID to text through TagValues. When OnGetTag_Effect is set, the handler
    /// receives this object and the looked-up text, and its return value replaces that text. Pack
    /// calls this getter, so an installed hook also affects whether Pack writes the Effect key.
    /// </summary>
    public string Effect
    {
      get
      {
        if(OnGetTag_Effect == null)
          return TagValues.GetValue(Effect_TagID);
        else
          return OnGetTag_Effect(this, TagValues.GetValue(Effect_TagID)) ;
      }
    }

    /// <summary>
    /// Gives the resolved Name, or an empty string when Name is null, so display code never gets
    /// null.
    /// </summary>
    public override string ToString()
    {
      return Name??"";
    }

    /// <summary>
    /// Starts empty, not null. The serializers write the -1 count marker only when the field has
    /// been set to null.
    /// </summary>
    public List<Ability> Abilities = new List<Ability>();
    /// <summary>
    /// Builds one flat list by appending each ability's commands in list order. Each call passes
    /// this effect type and the given danger, with null for the two middle arguments.
    /// </summary>
    public List<ICommand> GetCommands(Danger danger)
    {
      List<ICommand> result =new List<ICommand>();
      foreach(var ability in Abilities)
      {
        result.AddRange(ability.GetCommands(this, null, null, danger));
      }
      return result;
    }

    public override string EditorObjectName { get; set; }

    /// <summary>
    /// Reports HexEffectType_ObjectID as this object's static id. The writers and Pack check it
    /// against ClassCreator.StaticObjects to decide whether to write a reference instead of the
    /// full data.
    /// </summary>
    public override long Static_ObjectID
    {
      get
      {
        return HexEffectType_ObjectID;
      }
    }

    /// <summary>
    /// Событие при наступлении нового дня в секторе
    /// </summary>
    public bool DailyTrigger = false;
    /// <summary>
    /// Вероятность срабатывания триггера на входе и выходе из гекса (при наступлении дня всегда 100%)
    /// </summary>
    public int TriggerChance = 0;
    /// <summary>
    /// Активировать естественный триггер при входе того, на кого действует эффект
    /// </summary>
    public bool TriggerOnEnter = true;
    /// <summary>
    /// Активировать естественный триггер при пребывании того, на кого действует эффект
    /// </summary>
    public bool TriggerOnStay = false;

    /// <summary>
    /// Optional per-instance hook used by the Effect getter to post-process the looked-up text.
    /// </summary>
    public DOnGetTagValue<HexEffectType> OnGetTag_Effect;
    /// <summary>
    /// Numeric tag id for the effect text. All the serializers write this number, never the text.
    /// </summary>
    public long Effect_TagID;

    /// <summary>
    /// Сложность обнаружения при получении \"текущего непосредственного обзора\"
    /// </summary>
    public int VisionDifficulty = 1;
    /// <summary>
    /// Список враждебных мирозданий для удаления эффекта
    /// </summary>
    public List<CreatureRealm> ProhibitedRealms = new List<CreatureRealm>();

    /// <summary>
    /// Raises OnObjectCreated for each instance built with this constructor. That includes the ones
    /// created by UnPack, DeserializeObject, DeserializeObjectVersionSafe and Deserialize. The copy
    /// constructor does not chain here, so clones do not raise it.
    /// </summary>
    public HexEffectType()
    {
      if ( OnObjectCreated != null )
        OnObjectCreated(this);
    }

    /// <summary>
    /// Passes false to the base no matter what goInDeep the caller gave, while GetAbilityFieldList
    /// below passes it through.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetFieldList(list, false);
    }
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~HexEffectType()
    {
    }

    /// <summary>
    /// Copies field values from obj, and does nothing when obj is null. The two list fields are
    /// assigned by reference, so afterwards both objects share the same Abilities and
    /// ProhibitedRealms lists, and editing one list changes the other.
    /// </summary>
    public void CopyFrom(HexEffectType obj)
    {
      if ( obj == null )
        return;
      ID = obj.ID;
      Abilities = obj.Abilities;
      DailyTrigger = obj.DailyTrigger;
      TriggerChance = obj.TriggerChance;
      TriggerOnEnter = obj.TriggerOnEnter;
      TriggerOnStay = obj.TriggerOnStay;
      VisionDifficulty = obj.VisionDifficulty;
      ProhibitedRealms = obj.ProhibitedRealms;
    }

    /// <summary>
    /// Builds a copy with a fresh ID from Uin.NewUIN instead of the source's ID. When obj is null
    /// the new instance keeps the field initialiser defaults and its own ID stays unset. A null
    /// list in the source stays null in the copy, and null elements keep their index.
    /// </summary>
    public HexEffectType(HexEffectType obj)
    {
      if (obj == null)
        return;
      ID = Uin.NewUIN;
      Name_TagID = obj.Name_TagID;
      Description_TagID = obj.Description_TagID;
      if (obj.Abilities != null)
      {
        Abilities  = new List<Ability>();
        for(int i = 0; i < obj.Abilities.Count; i++)
        {
          if (obj.Abilities[i] != null)
          {
            // Abilities registered as static objects are shared by reference. Any other ability is
            // copied with the Ability copy constructor, so the clone does not alias those ability
            // instances.
            if ( ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID) )
              Abilities.Add(obj.Abilities[i]);
            else
              Abilities.Add(new Ability(obj.Abilities[i]));
          }
          else
            Abilities.Add(null);
        }
      }
      else
        Abilities = null;
      DailyTrigger = obj.DailyTrigger;
      TriggerChance = obj.TriggerChance;
      TriggerOnEnter = obj.TriggerOnEnter;
      TriggerOnStay = obj.TriggerOnStay;
      Effect_TagID = obj.Effect_TagID;
      VisionDifficulty = obj.VisionDifficulty;
      // The new list is a separate List, but it holds the same CreatureRealm instances as the
      // source, in the same order, with nulls kept.
      if (obj.ProhibitedRealms != null)
      {
        ProhibitedRealms  = new List<CreatureRealm>();
        for(int i = 0; i < obj.ProhibitedRealms.Count; i++)
        {
          if (obj.ProhibitedRealms[i] != null)
          {
            if ( ClassCreator.StaticObjects.ContainsKey(obj.ProhibitedRealms[i].Static_ObjectID) )
              ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
            else
              ProhibitedRealms.Add(obj.ProhibitedRealms[i]);
          }
          else
            ProhibitedRealms.Add(null);
        }
      }
      else
        ProhibitedRealms = null;
    }
    /// <summary>
    /// Empties both lists in place when present, so any other holder of the same list objects sees
    /// them emptied too. After Clear, TriggerOnEnter is false and VisionDifficulty is 0, which
    /// differ from the field initialisers (true and 1).
    /// </summary>
    public override void Clear()
    {
      if (Abilities  != null)
        Abilities.Clear();
      DailyTrigger = false;
      TriggerChance = 0;
      TriggerOnEnter = false;
      TriggerOnStay = false;
      VisionDifficulty = 0;
      if (ProhibitedRealms  != null)
        ProhibitedRealms.Clear();

      base.Clear();
    }
    /// <summary>
    /// All three clone methods build the copy with the copy constructor and differ only in their
    /// declared return type.
    /// </summary>
    public HexEffectType Clone()
    {
      return new HexEffectType(this);
    }
    public object CloneObject()
    {
      return new HexEffectType(this);
    }
    public Asset CloneParent()
    {
      return new HexEffectType(this);
    }
    /// <summary>
    /// Starts a new pack run using the current DateTime ticks as the run id. Every object visited
    /// is stamped with that id, so one call packs each reachable object once. The returned list is
    /// the input UnPackObject expects; it starts reading at entry 0.
    /// </summary>
    public override List<Dictionary<string, object>> PackObject()
    {
      List<Dictionary<string, object>> resultPackList = new List<Dictionary<string, object>>();
      long packID = System.DateTime.Now.Ticks;
      Pack(resultPackList, packID);
      return resultPackList;
    }
    /// <summary>
    /// Returns a reference string of the form "TypeName#n" instead of the data. For a registered
    /// static object, n is its static id. For an object already packed in this run, n is its
    /// Pack_Num, for example "HexEffectType#3", and no new entry is added. Otherwise a new
    /// dictionary is appended, and n is its index.
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string typeName = GetType().Name;
      if ( Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID) )
        return typeName + "#" + Static_ObjectID.ToString();
      if (Pack_ID == packID)
        return typeName + "#" + Pack_Num.ToString();
      Dictionary<string, object> currentDict = new Dictionary<string, object>();
      // The dictionary is added and Pack_ID is stamped before any child is packed. A child that
      // leads back to this object then returns the short reference at the Pack_ID check, so cycles
      // end.
      int packNumber = Global.AddItem(packList, currentDict);
      Pack_ID = packID;
      Pack_Num = packNumber;
      currentDict["Pack_Num"] = packNumber;

      // ID is stored as text. Name and Description tag ids are written only when the resolved text
      // is non-null, so an id whose text does not resolve is left out.
      currentDict["ID"] = ID.ToString();
      if ( Name != null )
        currentDict["Name"] = Name_TagID.ToString();
      if ( Description != null )
        currentDict["Description"] = Description_TagID.ToString();
      if (Abilities != null)
      {
        List<object> tmpList = new List<object>();
        foreach(var itemAbilities in Abilities)
        {
          tmpList.Add(itemAbilities.Pack(packList, packID));
        }
        currentDict["Abilities"]= tmpList;
      }
      // DailyTrigger, TriggerChance and TriggerOnStay are left out at false or zero, which are
      // also their initialiser defaults, so UnPack restores them unchanged. TriggerOnEnter and
      // VisionDifficulty are written every time.
      if (DailyTrigger != false)
      {
        currentDict["DailyTrigger"]= DailyTrigger;
      }
      if (TriggerChance != 0)
      {
        currentDict["TriggerChance"]= TriggerChance;
      }
      currentDict["TriggerOnEnter"]= TriggerOnEnter;
      if (TriggerOnStay != false)
      {
        currentDict["TriggerOnStay"]= TriggerOnStay;
      }
      // Uses the Effect getter, so both the TagValues lookup and any OnGetTag_Effect hook decide
      // whether Effect_TagID is packed.
      if ( Effect != null )
        currentDict["Effect"] = Effect_TagID.ToString();
      currentDict["VisionDifficulty"]= VisionDifficulty;
      if (ProhibitedRealms != null)
      {
        List<object> tmpList = new List<object>();
        foreach(var itemProhibitedRealms in ProhibitedRealms)
        {
          tmpList.Add(itemProhibitedRealms.Pack(packList, packID));
        }
        currentDict["ProhibitedRealms"]= tmpList;
      }
      return typeName + "#" + packNumber;
    }
    /// <summary>
    /// Returns null for a null or empty list, or when entry 0 is null. Otherwise it rebuilds the
    /// graph starting at entry 0, with a fresh map from index to built object for this one call.
    /// </summary>
    public static HexEffectType UnPackObject(List<Dictionary<string, object>> packList)
    {
      if (packList != null && packList.Count > 0 && packList[0] != null)
      {
       Dictionary<int, object> objList = new Dictionary<int, object>();
        return (HexEffectType)UnPack(packList, 0, objList);
      }
      return null;
    }    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      // An id with any bit set above the low 32 is treated as a static object id and looked up in
      // StaticObjects, giving null if it is not registered. Any other value is a pack-list index.
      // For example, 5 reads packList[5], while 0x100000000 goes to the static lookup.
      if ((id >> 32) != 0)
      {
        if (ClassCreator.StaticObjects.ContainsKey(id))
          return ClassCreator.StaticObjects[id];
        return null;
      }
      int linkNum = (int)id;
      object obj;
      // An index that was already built returns the same instance, so shared references and cycles
      // in the packed data map to a single object.
      if (objList.TryGetValue(linkNum, out obj))
        return obj;
      // An index past the end of the list returns null instead of throwing.
      if (linkNum < packList.Count)
      {
        Dictionary<string, object> currentDict = packList[linkNum];
        HexEffectType currentObject = new HexEffectType();
        // The new object is recorded before its fields and children are read, so a child that
        // links back to this index gets this instance.
        objList[linkNum] = currentObject;
        if (currentDict.TryGetValue("Pack_Num", out obj))
          currentObject.Pack_Num = System.Convert.ToInt32(obj);
        if (currentDict.TryGetValue("ID", out obj))
          currentObject.ID = System.Convert.ToInt64(obj);
        if (currentDict.TryGetValue("Name", out obj))
          currentObject.Name_TagID = System.Convert.ToInt64(obj);
        if (currentDict.TryGetValue("Description", out obj))
          currentObject.Description_TagID = System.Convert.ToInt64(obj);
        // Each list entry is a packed reference handed to ClassCreator.UnPack, which resolves it
        // against the same packList and objList.
        if (currentDict.TryGetValue("Abilities", out object objAbilities))
        {
          List<object> tmpList = (List<object>)objAbilities;
          currentObject.Abilities = new List<Ability>(tmpList.Count);
          foreach(var item in tmpList)
          {
            currentObject.Abilities.Add((Ability)ClassCreator.UnPack(item, packList, objList));
          }
        }
        // Keys missing from the dictionary leave the constructor defaults in place, which is how
        // values Pack left out come back.
        if (currentDict.TryGetValue("DailyTrigger", out obj))
          currentObject.DailyTrigger = System.Convert.ToBoolean(obj);
        if (currentDict.TryGetValue("TriggerChance", out obj))
          currentObject.TriggerChance = System.Convert.ToInt32(obj);
        if (currentDict.TryGetValue("TriggerOnEnter", out obj))
          currentObject.TriggerOnEnter = System.Convert.ToBoolean(obj);
        if (currentDict.TryGetValue("TriggerOnStay", out obj))
          currentObject.TriggerOnStay = System.Convert.ToBoolean(obj);
        if (currentDict.TryGetValue("Effect", out obj))
          currentObject.Effect_TagID = System.Convert.ToInt64(obj);
        if (currentDict.TryGetValue("VisionDifficulty", out obj))
          currentObject.VisionDifficulty = System.Convert.ToInt32(obj);
        if (currentDict.TryGetValue("ProhibitedRealms", out object objProhibitedRealms))
        {
          List<object> tmpList = (List<object>)objProhibitedRealms;
          currentObject.ProhibitedRealms = new List<CreatureRealm>(tmpList.Count);
          foreach(var item in tmpList)
          {
            currentObject.ProhibitedRealms.Add((CreatureRealm)ClassCreator.UnPack(item, packList, objList));
          }
        }
        return currentObject;
      }
      return null;
    }
    public override void SerializeToBinFile(string fileName)
    {
      // Writes the flat binary form to a file, replacing any existing file.
      File.WriteAllBytes(fileName, SerializeBin());
    }
    public override void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    /// <summary>
    /// The output starts with the type name string. DeserializeBin(byte[]) and
    /// DeserializeObject(byte[]) read and discard that string before reading fields.
    /// </summary>
    public override byte[] SerializeBin()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }
    public override byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    /// <summary>
    /// Fixed layout: type name, ID, Name tag, Description tag, Abilities list, DailyTrigger,
    /// TriggerChance, TriggerOnEnter, TriggerOnStay, Effect tag, VisionDifficulty, ProhibitedRealms
    /// list. There are no field headers, so DeserializeBin must read in exactly this order. Adding,
    /// removing or reordering a field requires the same change on both sides.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
      bw.Write("HexEffectType");
      bw.Write(ID);
      bw.Write(Name_TagID);
      bw.Write(Description_TagID);
      if (Abilities == null)
      {
        bw.Write((int)-1);
      }
      else
      {
        bw.Write(Abilities.Count);
        for(int i = 0; i < Abilities.Count; i++)
        {
          if (Abilities[i] == null)
          {
            bw.Write((int)-1);
          }
          else
          if (Abilities[i].Static_ObjectID != 0L)
          {
            // A nonzero static id is written as the -2 marker plus the id, and the element's data
            // is not written. The reader resolves the id from ClassCreator.StaticObjects at load
            // time.
            bw.Write((int)-2);
            bw.Write(Abilities[i].Static_ObjectID);
          }
          else
          {
            // A non-static element is written as its HashID. Its body follows only the first time
            // that hash is seen by this writer; later occurrences write only the hash. The reader
            // mirrors this with ContainReadObject and expects a class name string before each
            // body.
            int tmpHash = Abilities[i].HashID;
            bw.Write(tmpHash);
            if (!bw.ContainSavedObject(tmpHash))
            {
              bw.AddToSaveObject(tmpHash);
              Abilities[i].SerializeBin(bw);
            }
          }
        }
      }
      // The scalar fields go in the exact order DeserializeBin reads them. The bool, int and long
      // write overloads must match the ReadBool, ReadInt32 and ReadInt64 calls there.
      bw.Write(DailyTrigger);
      bw.Write(TriggerChance);
      bw.Write(TriggerOnEnter);
      bw.Write(TriggerOnStay);
      bw.Write(Effect_TagID);
      bw.Write(VisionDifficulty);
      if (ProhibitedRealms == null)
      {
        bw.Write((int)-1);
      }
      else
      {
        bw.Write(ProhibitedRealms.Count);
        for(int i = 0; i < ProhibitedRealms.Count; i++)
        {
          if (ProhibitedRealms[i] == null)
          {
            bw.Write((int)-1);
          }
          else
          if (ProhibitedRealms[i].Static_ObjectID != 0L)
          {
            bw.Write((int)-2);
            bw.Write(ProhibitedRealms[i].Static_ObjectID);
          }
          else
          {
            int tmpHash = ProhibitedRealms[i].HashID;
            bw.Write(tmpHash);
            if (!bw.ContainSavedObject(tmpHash))
            {
              bw.AddToSaveObject(tmpHash);
              ProhibitedRealms[i].SerializeBin(bw);
            }
          }
        }
      }
    }
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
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
    /// Version-safe layout: type name, then a field count, then one block per field. A block holds
    /// two key strings, an int end position, and the value. The count written must equal the number
    /// of blocks that follow, 11 here, because the reader loops exactly that many times. Adding a
    /// field means updating this count and registering a matching reader in the static constructor.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("HexEffectType");
      bw.Write(11);
      bw.Write(Utils.GetHash(3854986338613201393,8));
      bw.Write(Utils.GetHash("ID", "long"));
      int pos_3073185016;
      // The current position is recorded and written as a placeholder int before the value. After
      // the value is written, the writer seeks back, overwrites the placeholder with the position
      // just past the value, and seeks forward again. For example, a placeholder at 40 whose value
      // ends at 52 is overwritten with 52, letting a reader that lacks this field jump straight to
      // 52.
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(ID);
      int pos_2916227615;
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(8034326776488789977,8));
      bw.Write(Utils.GetHash("Name", "long"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(Name_TagID);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(1699941084605888104,8));
      bw.Write(Utils.GetHash("Description", "long"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(Description_TagID);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      // The list block uses the same placeholder. Its end position is patched only after every
      // nested element has been written, so the skip target covers the whole list, including
      // children's bodies.
      bw.Write(Utils.GetHash(9088407803206376005,1549457072735065385));
      bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      if (Abilities == null)
      {
        bw.Write((int)-1);
      }
      else
      {
        bw.Write(Abilities.Count);
        for(int i = 0; i < Abilities.Count; i++)
        {
          if (Abilities[i] == null)
          {
            bw.Write((int)-1);
          }
          else
          if (Abilities[i].Static_ObjectID != 0L)
          {
            bw.Write((int)-2);
            bw.Write(Abilities[i].Static_ObjectID);
          }
          else
          {
            int tmpHash = Abilities[i].HashID;
            bw.Write(tmpHash);
            if (!bw.ContainSavedObject(tmpHash))
            {
              bw.AddToSaveObject(tmpHash);
              // Children are written in their version-safe form here, matching ReadField's list
              // readers, which call DeserializeBinVersionSafe on new elements.
              Abilities[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(4481203242809786202,3));
      bw.Write(Utils.GetHash("DailyTrigger", "bool"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(DailyTrigger);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(6787046334500274354,1));
      bw.Write(Utils.GetHash("TriggerChance", "int"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(TriggerChance);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(2771414693259117516,3));
      bw.Write(Utils.GetHash("TriggerOnEnter", "bool"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(TriggerOnEnter);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(6853476843363427603,3));
      bw.Write(Utils.GetHash("TriggerOnStay", "bool"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(TriggerOnStay);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(2266688178029179435,8));
      bw.Write(Utils.GetHash("Effect", "long"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(Effect_TagID);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(537982935740282982,1));
      bw.Write(Utils.GetHash("VisionDifficulty", "int"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      bw.Write(VisionDifficulty);
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      bw.Position = pos_2916227615;
      bw.Write(Utils.GetHash(3420286745357679098,562188601866175443));
      bw.Write(Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>"));
      pos_3073185016 = bw.Position;
      bw.Write(pos_3073185016);
      if (ProhibitedRealms == null)
      {
        bw.Write((int)-1);
      }
      else
      {
        bw.Write(ProhibitedRealms.Count);
        for(int i = 0; i < ProhibitedRealms.Count; i++)
        {
          if (ProhibitedRealms[i] == null)
          {
            bw.Write((int)-1);
          }
          else
          if (ProhibitedRealms[i].Static_ObjectID != 0L)
          {
            bw.Write((int)-2);
            bw.Write(ProhibitedRealms[i].Static_ObjectID);
          }
          else
          {
            int tmpHash = ProhibitedRealms[i].HashID;
            bw.Write(tmpHash);
            if (!bw.ContainSavedObject(tmpHash))
            {
              bw.AddToSaveObject(tmpHash);
              ProhibitedRealms[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      pos_2916227615 = bw.Position;
      bw.Position = pos_3073185016;
      bw.Write(pos_2916227615);
      // The final seek leaves the writer at the end of this object's data, so a parent writing
      // this object as a child continues after it instead of over it.
      bw.Position = pos_2916227615;    }
    public override void DeserializeFromBinFile(string fileName)
    {
      // A missing file is ignored silently, and the object keeps its current values.
      if (File.Exists(fileName))
      {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }
    public override void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    /// <summary>
    /// The leading type name is read and thrown away without being checked against this type.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    public override void DeserializeBinZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data),0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    /// <summary>
    /// Reads fields in exactly the order SerializeBin writes them, with nothing to mark field
    /// boundaries. A mismatch in one field shifts every later read.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
      ID = br.ReadInt64();
      Name_TagID = br.ReadInt64();
      Description_TagID = br.ReadInt64();
      int count;
      int tmp_hash;
      count = br.ReadInt32();
      if ( count == -1 )
      {
        Abilities = null;
      }
      else
      {
        Abilities = new List<Ability>();
        for ( int i = 0; i < count; i++ )
        {
          tmp_hash = br.ReadInt32();
          if ( tmp_hash == -1 )
          {
            Abilities.Add(null);
            continue;
          }
          else if ( tmp_hash == -2 )
          {
            long tmp_id;
            tmp_id = br.ReadInt64();
            if ( tmp_id != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_id) )
            {
              Abilities.Add(ClassCreator.StaticObjects[tmp_id] as Ability);
            }
            else
            {
              Abilities.Add(null);
            }
            continue;
          }
          else if ( br.ContainReadObject(tmp_hash) )
          {
            Abilities.Add(br.GetReadObject(tmp_hash) as Ability);
          }
          else 
          {
            Ability tmp_obj;
            tmp_obj = ClassCreator.Create(br.ReadString()) as Ability;
            if ( tmp_obj != null )
            {
              br.AddToReadObject(tmp_hash, tmp_obj);    
              // Nested elements are read with the flat format here, matching SerializeBin, which
              // writes children with their own SerializeBin.
              tmp_obj.DeserializeBin(br);
            }
            Abilities.Add(tmp_obj);
          }
        }
      }
      DailyTrigger = br.ReadBool();
      TriggerChance = br.ReadInt32();
      TriggerOnEnter = br.ReadBool();
      TriggerOnStay = br.ReadBool();
      Effect_TagID = br.ReadInt64();
      VisionDifficulty = br.ReadInt32();
      count = br.ReadInt32();
      if ( count == -1 )
      {
        ProhibitedRealms = null;
      }
      else
      {
        ProhibitedRealms = new List<CreatureRealm>();
        for ( int i = 0; i < count; i++ )
        {
          tmp_hash = br.ReadInt32();
          if ( tmp_hash == -1 )
          {
            ProhibitedRealms.Add(null);
            continue;
          }
          else if ( tmp_hash == -2 )
          {
            long tmp_id;
            tmp_id = br.ReadInt64();
            if ( tmp_id != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_id) )
            {
              ProhibitedRealms.Add(ClassCreator.StaticObjects[tmp_id] as CreatureRealm);
            }
            else
            {
              ProhibitedRealms.Add(null);
            }
            continue;
          }
          else if ( br.ContainReadObject(tmp_hash) )
          {
            ProhibitedRealms.Add(br.GetReadObject(tmp_hash) as CreatureRealm);
          }
          else 
          {
            CreatureRealm tmp_obj;
            tmp_obj = ClassCreator.Create(br.ReadString()) as CreatureRealm;
            if ( tmp_obj != null )
            {
              br.AddToReadObject(tmp_hash, tmp_obj);    
              tmp_obj.DeserializeBin(br);
            }
            ProhibitedRealms.Add(tmp_obj);
          }
        }
      }
    }

    public static HexEffectType DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    /// <summary>
    /// Builds a fresh instance, which raises OnObjectCreated, and fills it from the reader's
    /// current position. The type name must already have been read.
    /// </summary>
    public static HexEffectType DeserializeObject(GBufferReader br)
    {
      HexEffectType obj = new HexEffectType();
      obj.DeserializeBin(br);
      return obj;
    }

    /// <summary>
    /// Reads the field count and then that many field blocks. Any exception stops the loop, is
    /// logged through Error.AddError, and makes the method return false. Fields read before the
    /// failure keep their new values, so the object may be partly updated.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool result = true;
      try
      {
        int fieldCount = br.ReadInt32();
        for (int i = 0; i < fieldCount; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      {
        result = false;
        Error.AddError(e.Message, "");
      }
      return result;
    }
    /// <summary>
    /// Reads a block header of two key strings and an end position. A known first key, or failing
    /// that a known second key, runs its reader. If neither is known, the method logs and jumps to
    /// the end position. The first log entry is written whenever the first key misses, even if the
    /// second then matches.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hashName = br.ReadString();
      string tagName = br.ReadString();
      int goToPos = br.ReadInt32();
      if ( ReadField.ContainsKey(hashName) )
      {
        ReadField[hashName](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashID HexEffectType." + tagName + " not found. Try load by hashName...", "");
      if ( ReadField.ContainsKey(tagName) )
      {
        ReadField[tagName](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashName HexEffectType." + tagName + " not found. Goto next field.", "");
      // Jumping to the recorded end position skips an unknown field's value entirely, which lets
      // data written with extra fields still load.
      br.Position = goToPos;
    }
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }
    /// <summary>
    /// Discards the leading type name and ignores the success flag that the reader-based overload
    /// returns.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data),0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }


    public static HexEffectType DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    public static HexEffectType DeserializeObjectVersionSafe(GBufferReader br)
    {
      HexEffectType obj = new HexEffectType();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }
    /// <summary>
    /// Adds one expected step to the progress total for each FSItem that Save will write. Scalars
    /// count only when Save writes them (nonzero or true). Each list adds start, count and end
    /// steps. For example, with ID, Name, TriggerOnEnter and VisionDifficulty set, Description zero
    /// and both lists empty, the total is 1 + 2 + 3 + 2 + 3 + 1 = 12.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++; // Start class tag
      if (ID  != 0)
        pc.IncMax(); 
      if (Name_TagID != 0)
        pc.IncMax();
      if (Description_TagID != 0)
        pc.IncMax();
      if (Abilities != null)
      {
        pc.IncMax(); // Start array tag
        pc.IncMax(); // Count variable
        for(int i = 0 ; i < Abilities.Count; i++)
        {
          if (Abilities[i] != null)
          {
          if (Abilities[i].Ability_ObjectID != 0)
          {
            pc.IncMax(); // Static ID variable
          }
          else
          {
            // Uses the same GetHashCode-keyed ObjSet idea as Save, so a shared child's own steps
            // are counted once and each repeat counts as one link step.
            if( ! pc.ObjSet.Contains(Abilities[i].GetHashCode()))
            {
              pc.ObjSet.Add(Abilities[i].GetHashCode());
              Abilities[i].CalcMaxSize(pc);
            }
            else
            {
              pc.IncMax(); // Child link tag
            }
          }
          }
          else
            pc.IncMax(); // Child link tag
        }
        pc.IncMax(); // End array tag
      }
      if (DailyTrigger != false)
        pc.IncMax();
      if (TriggerChance != 0)
        pc.IncMax();
      if (TriggerOnEnter != false)
        pc.IncMax();
      if (TriggerOnStay != false)
        pc.IncMax();
      if (Effect_TagID != 0)
        pc.IncMax();
      if (VisionDifficulty != 0)
        pc.IncMax();
      if (ProhibitedRealms != null)
      {
        pc.IncMax(); // Start array tag
        pc.IncMax(); // Count variable
        for(int i = 0 ; i < ProhibitedRealms.Count; i++)
        {
          if (ProhibitedRealms[i] != null)
          {
          if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
          {
            pc.IncMax(); // Static ID variable
          }
          else
          {
            if( ! pc.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
            {
              pc.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
              ProhibitedRealms[i].CalcMaxSize(pc);
            }
            else
            {
              pc.IncMax(); // Child link tag
            }
          }
          }
          else
            pc.IncMax(); // Child link tag
        }
        pc.IncMax(); // End array tag
      }
      pc.MaxValue++; // End class tag
    }
    /// <summary>
    /// Sizes the progress total first when a tracker is given. It then writes the whole tagged
    /// stream into memory through FileStringSaver and writes those bytes to the file in one call.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if ( prg != null )
      {
        CalcMaxSize(prg);
      }
      byte[] resData = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The top-level object is written with the class id string as its field id and this
        // object's hash code, cast to UInt32, as text. Nested list elements instead pass an empty
        // object id.
        Save(fs, "HexEffectType", "5F2082B67601187F", ((UInt32)GetHashCode()).ToString(), "");
        resData = fs.ToArray();
      }
      File.WriteAllBytes(fileName, resData);
    }
    /// <summary>
    /// Same stream as Save, but the file name is handed to FileStringSaver, and no byte array is
    /// written here.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if ( prg != null )
      {
        CalcMaxSize(prg);
      }
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "HexEffectType", "5F2082B67601187F", ((UInt32)GetHashCode()).ToString(), "");
      }
    }
    /// <summary>
    /// Emits an 'O' item opening the object, 'P' items for scalars only when nonzero or true, an
    /// 'O' / Count / elements / 'E' group for each non-null list, and a closing 'E'. Load matches
    /// fields by the FieldID strings, so those ids, not the Name texts, are what must stay stable.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // An empty objID selects the short header without class information, which is the form list
      // elements are written in.
      if (objID != "")
        fs.Write(new FSItem('O'){Name = objName, FieldType="Class", ClassID="5F2082B67601187F", FieldID=objID, KeyValue=key, Hash = objHash});
      else
        fs.Write(new FSItem('O'){Name = objName, KeyValue=key, Hash = objHash});
      if (ID != 0)
        fs.Write(new FSItem('P'){Name = "ID",FieldType = "Long",FieldID="357FA9A67F0609F1", Value = ID.ToString()});
      if (Name_TagID != 0)
        fs.Write(new FSItem('P'){Name = "Name",FieldType = "Long",FieldID="6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
      if (Description_TagID != 0)
        fs.Write(new FSItem('P'){Name = "Description",FieldType = "Long",FieldID="17976768E706B668", Value = Description_TagID.ToString()});
      if (Abilities != null)
      {
        // The list header carries ListType, FieldType and ClassID, which Load checks before it
        // reads the elements. The Count item comes right after it.
        fs.Write(new FSItem('O'){Name = "Abilities",FieldID="7E2082BE9C011A45",ListType = "List",FieldType="Class",ClassID="1580C6FF8F171529",Hash=((UInt32)this.Abilities.GetHashCode()).ToString()});
        fs.Write(new FSItem('P'){Name = "Count",FieldType="Int", Value = Abilities.Count.ToString()});
        for(int i = 0 ; i < Abilities.Count; i++)
        {
          if (Abilities[i] != null)
          {
            // An element is written in one of four forms: a StaticID reference, a full nested
            // object on the first occurrence of its hash code, a 'P' item holding only the hash
            // for a repeat, or a 'P' item with Value "null".
            if (Abilities[i].Ability_ObjectID != 0)
              fs.Write(new FSItem('P'){Name = "Abilities[" + i + "]" , StaticID = Abilities[i].Ability_ObjectID.ToString()});
            else
            {
              if ( !fs.ObjSet.Contains(Abilities[i].GetHashCode()) )
              {
                fs.ObjSet.Add(Abilities[i].GetHashCode()); 
                Abilities[i].Save(fs, "Abilities[" + i + "]", "",((UInt32)Abilities[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P'){Name = "Abilities[" +i + "]", Hash = ((UInt32)Abilities[i].GetHashCode()).ToString()});
              }
            }
          }
          else
            fs.Write(new FSItem('P'){Name = "Abilities[" + i + "]", Value = "null"});
        }
        fs.Write(new FSItem('E'){Name = "Abilities",FieldID="7E2082BE9C011A45"});
      }
      if (DailyTrigger != false)
        fs.Write(new FSItem('P'){Name = "DailyTrigger",FieldType = "Bool",FieldID="3E306E9B5E017F5A", Value = DailyTrigger.ToString()});
      if (TriggerChance != 0)
        fs.Write(new FSItem('P'){Name = "TriggerChance",FieldType = "Int",FieldID="5E306EAE920180B2", Value = TriggerChance.ToString()});
      if (TriggerOnEnter != false)
        fs.Write(new FSItem('P'){Name = "TriggerOnEnter",FieldType = "Bool",FieldID="26760AFADD0203CC", Value = TriggerOnEnter.ToString()});
      if (TriggerOnStay != false)
        fs.Write(new FSItem('P'){Name = "TriggerOnStay",FieldType = "Bool",FieldID="5F1C70E0B50AE513", Value = TriggerOnStay.ToString()});
      if (Effect_TagID != 0)
        fs.Write(new FSItem('P'){Name = "Effect",FieldType = "Long",FieldID="1F74E4E37401B22B", Value = Effect_TagID.ToString()});
      if (VisionDifficulty != 0)
        fs.Write(new FSItem('P'){Name = "VisionDifficulty",FieldType = "Int",FieldID="07774CA134057866", Value = VisionDifficulty.ToString()});
      if (ProhibitedRealms != null)
      {
        fs.Write(new FSItem('O'){Name = "ProhibitedRealms",FieldID="2F774CAC670579FA",ListType = "List",FieldType="Class",ClassID="07CD4B8E0701C3D3",Hash=((UInt32)this.ProhibitedRealms.GetHashCode()).ToString()});
        fs.Write(new FSItem('P'){Name = "Count",FieldType="Int", Value = ProhibitedRealms.Count.ToString()});
        for(int i = 0 ; i < ProhibitedRealms.Count; i++)
        {
          if (ProhibitedRealms[i] != null)
          {
            if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
              fs.Write(new FSItem('P'){Name = "ProhibitedRealms[" + i + "]" , StaticID = ProhibitedRealms[i].CreatureRealm_ObjectID.ToString()});
            else
            {
              if ( !fs.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()) )
              {
                fs.ObjSet.Add(ProhibitedRealms[i].GetHashCode()); 
                ProhibitedRealms[i].Save(fs, "ProhibitedRealms[" + i + "]", "",((UInt32)ProhibitedRealms[i].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P'){Name = "ProhibitedRealms[" +i + "]", Hash = ((UInt32)ProhibitedRealms[i].GetHashCode()).ToString()});
              }
            }
          }
          else
            fs.Write(new FSItem('P'){Name = "ProhibitedRealms[" + i + "]", Value = "null"});
        }
        fs.Write(new FSItem('E'){Name = "ProhibitedRealms",FieldID="2F774CAC670579FA"});
      }
      fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
    }
    /// <summary>
    /// Loads from the bytes of an existing file. A missing file is ignored, and the object is left
    /// unchanged.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
      {
        Load(fs);
      }
    }
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      using (FileStringLoader fs = new FileStringLoader(fileName, prg))
      {
        Load(fs);
      }
    }
    /// <summary>
    /// Reads items until an 'E' item, which closes this object, or the end of the stream, and
    /// dispatches on FieldID. Unknown FieldIDs fall to the default case and are ignored. Fields
    /// with no item keep their current values.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      FSItem fsItem;
      FSItem tmp_item;
      while(!sr.EndFile)
      {
        fsItem = sr.Read();
        if (fsItem.Mode == 'E')
          return;
        switch(fsItem.FieldID)
        {
          // When the declared FieldType matches, the value is read straight from this item.
          // Otherwise the single tested condition reduces to "this item is the field's own 'E'".
          // If it is not, items are read and dropped until the 'E' with this FieldID, or the end
          // of the stream, so data of an unexpected shape is passed over.
          case "357FA9A67F0609F1":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Long")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "357FA9A67F0609F1" )
                break;
              else
                ID = tmp_item.AsLong();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "357FA9A67F0609F1") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "357FA9A67F0609F1" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "6F7FA9A2B20607D9":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Long")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "6F7FA9A2B20607D9" )
                break;
              else
                Name_TagID = tmp_item.AsLong();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "6F7FA9A2B20607D9") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "6F7FA9A2B20607D9" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "17976768E706B668":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Long")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "17976768E706B668" )
                break;
              else
                Description_TagID = tmp_item.AsLong();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "17976768E706B668") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "17976768E706B668" )
                break;
            }
            while (!sr.EndFile);
            break;
          // Reads the list only when the header matches the expected list, type and class ids. The
          // next item is the count. A count that fails to parse becomes 0 and gives an empty list.
          // The list is pre-filled with nulls, so elements that are never filled stay null at
          // their index.
          case "7E2082BE9C011A45":
            tmp_item = fsItem;
            if ( fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "1580C6FF8F171529" )
            {
              tmp_item = sr.Read();
              int.TryParse(tmp_item.Value, out int count_45832);
              Abilities = new List<Ability>(new Ability[count_45832]);
              for ( int i = 0; i < count_45832; i++)
              {
                tmp_item = sr.Read();
                if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "7E2082BE9C011A45" )
                  break;
                long tmp_staticID = 0;
                uint tmp_hash_id = 0;
                Ability tmp_obj = null;
                // Resolution order per element: a registered StaticID gives the shared static
                // object; a hash already loaded in sr.Objects gives that instance; a non-'P' item
                // is a nested object built here. Otherwise the slot stays null, which covers the
                // 'P' items with Value "null".
                if ( !string.IsNullOrEmpty(tmp_item.StaticID) && tmp_item.StaticID != "0" )
                  long.TryParse(tmp_item.StaticID, out tmp_staticID);
                if ( tmp_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_staticID))
                  tmp_obj = (Ability)ClassCreator.StaticObjects[tmp_staticID];
                else if ( !string.IsNullOrEmpty(tmp_item.Hash) && tmp_item.Hash != "0" && uint.TryParse(tmp_item.Hash, out tmp_hash_id) && sr.Exists(tmp_hash_id) )
                    tmp_obj = (Ability)sr.Objects[tmp_hash_id];
                else if ( tmp_item.Mode != 'P' )
                {
                  tmp_obj = new Ability();
                  // For a nested object the hash usually parsed successfully but was not yet
                  // known, so tmp_hash_id is nonzero. The object is stored under it before Load
                  // reads its body, and later hash-only items then resolve to this instance.
                  if ( tmp_hash_id != 0 ) 
                    sr.Objects[tmp_hash_id] = tmp_obj;
                  tmp_obj.Load(sr);
                }
                Abilities[i] = tmp_obj;
              }
            }
            // After the elements, items are drained up to the list's closing 'E' with this
            // FieldID, so the outer loop resumes at the next field.
            if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "7E2082BE9C011A45") )
                break;
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "7E2082BE9C011A45" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "3E306E9B5E017F5A":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Bool")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "3E306E9B5E017F5A" )
                break;
              else
                DailyTrigger = tmp_item.AsBool();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "3E306E9B5E017F5A") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "3E306E9B5E017F5A" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "5E306EAE920180B2":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "5E306EAE920180B2" )
                break;
              else
                TriggerChance = tmp_item.AsInt();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "5E306EAE920180B2") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "5E306EAE920180B2" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "26760AFADD0203CC":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Bool")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "26760AFADD0203CC" )
                break;
              else
                TriggerOnEnter = tmp_item.AsBool();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "26760AFADD0203CC") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "26760AFADD0203CC" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "5F1C70E0B50AE513":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Bool")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "5F1C70E0B50AE513" )
                break;
              else
                TriggerOnStay = tmp_item.AsBool();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "5F1C70E0B50AE513") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "5F1C70E0B50AE513" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "1F74E4E37401B22B":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Long")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "1F74E4E37401B22B" )
                break;
              else
                Effect_TagID = tmp_item.AsLong();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "1F74E4E37401B22B") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "1F74E4E37401B22B" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "07774CA134057866":
            tmp_item = fsItem;
            if (fsItem.FieldType == "Int")
            {
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "07774CA134057866" )
                break;
              else
                VisionDifficulty = tmp_item.AsInt();
              break;
            }
            else
            {
              if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "07774CA134057866") )
                break;
            }
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "07774CA134057866" )
                break;
            }
            while (!sr.EndFile);
            break;
          case "2F774CAC670579FA":
            tmp_item = fsItem;
            if ( fsItem.ListType == "List" && fsItem.FieldType == "Class" && fsItem.ClassID == "07CD4B8E0701C3D3" )
            {
              tmp_item = sr.Read();
              int.TryParse(tmp_item.Value, out int count_611137364);
              ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[count_611137364]);
              for ( int i = 0; i < count_611137364; i++)
              {
                tmp_item = sr.Read();
                if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "2F774CAC670579FA" )
                  break;
                long tmp_staticID = 0;
                uint tmp_hash_id = 0;
                CreatureRealm tmp_obj = null;
                if ( !string.IsNullOrEmpty(tmp_item.StaticID) && tmp_item.StaticID != "0" )
                  long.TryParse(tmp_item.StaticID, out tmp_staticID);
                if ( tmp_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_staticID))
                  tmp_obj = (CreatureRealm)ClassCreator.StaticObjects[tmp_staticID];
                else if ( !string.IsNullOrEmpty(tmp_item.Hash) && tmp_item.Hash != "0" && uint.TryParse(tmp_item.Hash, out tmp_hash_id) && sr.Exists(tmp_hash_id) )
                    tmp_obj = (CreatureRealm)sr.Objects[tmp_hash_id];
                else if ( tmp_item.Mode != 'P' )
                {
                  tmp_obj = new CreatureRealm();
                  if ( tmp_hash_id != 0 ) 
                    sr.Objects[tmp_hash_id] = tmp_obj;
                  tmp_obj.Load(sr);
                }
                ProhibitedRealms[i] = tmp_obj;
              }
            }
            if ( tmp_item.Mode == 'E' && (tmp_item.Mode != 'E' || tmp_item.FieldID == "2F774CAC670579FA") )
                break;
            do
            {
              tmp_item = sr.Read();
              if ( tmp_item.Mode == 'E' && tmp_item.FieldID == "2F774CAC670579FA" )
                break;
            }
            while (!sr.EndFile);
            break;
          default:
            break;
        } // switch
      } // While
    }
    /// <summary>
    /// Parses the text, finds the "HexEffectType" object under the root, and applies it as an
    /// overlay only when it has fields. The root is freed in the finally block whether or not
    /// applying throws.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem root = sr.RootObject.ReadObject("HexEffectType");
          try
          {
            if (root != null && root.Fields != null && root.Fields.Count > 0 )
              LoadMod(root);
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
    }
    /// <summary>
    /// Overlays only what the mod data contains: each scalar changes only when its key exists. The
    /// lists are merged, not replaced. Only mod entries with a nonzero StaticObjectID are used, and
    /// each one either updates the existing element with the same static id or is added as a new
    /// element.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;
      ReadItem tmp;
      // Set common props
      if (sr.Exists("ID"))
      {
        ID = sr.ReadInt64("ID");
      }
      if (sr.Exists("Name"))
      {
        Name_TagID = sr.ReadInt64("Name");
      }
      if (sr.Exists("Description"))
      {
        Description_TagID = sr.ReadInt64("Description");
      }
      tmp = sr.ReadObject("Abilities");
      if (tmp != null)
      {
        foreach(var item in tmp.Fields)
        {
          long objectID = 0;
          if (item.Value.Exists("StaticObjectID"))
          objectID = item.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            Ability item_298226955 = null;
              // Finds the existing element whose static id equals the mod entry's id. The first
              // match wins, and it is updated in place through its own LoadMod.
              foreach(var i in Abilities)
              {
                if (i.Static_ObjectID == objectID)
                {
                  item_298226955 = i;
                  break;
                }
              }
              if (item_298226955 != null)
              {
                item_298226955.LoadMod(item.Value);
              }
              else if (sr.Exists("Abilities"))
              {
                // With no match, a new Ability is built from the mod entry and appended. It is
                // then registered under its StaticObjectID in both StaticObjects and
                // AllStaticObjects, so later static references resolve to it, and it replaces any
                // earlier object stored under that id.
                item_298226955 = new Ability();
                item_298226955.LoadMod(item.Value);
                Abilities.Add(item_298226955);
                if (item.Value.Exists("StaticObjectID"))
                {
                  item_298226955.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[item_298226955.Ability_ObjectID] = item_298226955;
                  ClassCreator.AllStaticObjects[item_298226955.Ability_ObjectID] = item_298226955;
                }
              }
          }
        }
      }
      if (sr.Exists("DailyTrigger"))
      {
        DailyTrigger = sr.ReadBoolean("DailyTrigger");
      }
      if (sr.Exists("TriggerChance"))
      {
        TriggerChance = sr.ReadInt32("TriggerChance");
      }
      if (sr.Exists("TriggerOnEnter"))
      {
        TriggerOnEnter = sr.ReadBoolean("TriggerOnEnter");
      }
      if (sr.Exists("TriggerOnStay"))
      {
        TriggerOnStay = sr.ReadBoolean("TriggerOnStay");
      }
      if (sr.Exists("Effect"))
      {
        Effect_TagID = sr.ReadInt64("Effect");
      }
      if (sr.Exists("VisionDifficulty"))
      {
        VisionDifficulty = sr.ReadInt32("VisionDifficulty");
      }
      tmp = sr.ReadObject("ProhibitedRealms");
      if (tmp != null)
      {
        foreach(var item in tmp.Fields)
        {
          long objectID = 0;
          if (item.Value.Exists("StaticObjectID"))
          objectID = item.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            CreatureRealm item_637867854 = null;
              foreach(var i in ProhibitedRealms)
              {
                if (i.Static_ObjectID == objectID)
                {
                  item_637867854 = i;
                  break;
                }
              }
              if (item_637867854 != null)
              {
                item_637867854.LoadMod(item.Value);
              }
              else if (sr.Exists("ProhibitedRealms"))
              {
                // Realm entries follow the same rule as abilities: an existing element with the
                // same static id is updated, otherwise a new one is built, appended and registered
                // under that id.
                item_637867854 = new CreatureRealm();
                item_637867854.LoadMod(item.Value);
                ProhibitedRealms.Add(item_637867854);
                if (item.Value.Exists("StaticObjectID"))
                {
                  item_637867854.CreatureRealm_ObjectID = item.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[item_637867854.CreatureRealm_ObjectID] = item_637867854;
                  ClassCreator.AllStaticObjects[item_637867854.CreatureRealm_ObjectID] = item_637867854;
                }
              }
          }
        }
      }
    }
    /// <summary>
    /// Same parsing and cleanup as LoadMod(string), but routes the matched object to InitMod.
    /// </summary>
    public override void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem root = sr.RootObject.ReadObject("HexEffectType");
          try
          {
            if (root != null && root.Fields != null && root.Fields.Count > 0 )
              InitMod(root);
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
    }
    /// <summary>
    /// Touches only the two lists and changes no scalars. Mod entries whose static id matches an
    /// existing element are passed to that element's InitMod. No elements are added, and entries
    /// without a match are ignored.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;
      ReadItem tmp;
      tmp = sr.ReadObject("Abilities");
      if (tmp != null)
      {
        foreach(var item in tmp.Fields)
        {
          long objectID = 0;
          if (item.Value.Exists("StaticObjectID"))
          objectID = item.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            Ability item_298226955 = null;
              foreach(var i in Abilities)
              {
                if (i.Static_ObjectID == objectID)
                {
                  item_298226955 = i;
                  break;
                }
              }
              if (item_298226955 != null)
              {
                item_298226955.InitMod(item.Value);
              }
          }
        }
      }
      tmp = sr.ReadObject("ProhibitedRealms");
      if (tmp != null)
      {
        foreach(var item in tmp.Fields)
        {
          long objectID = 0;
          if (item.Value.Exists("StaticObjectID"))
          objectID = item.Value.ReadInt64("StaticObjectID");
          if (objectID != 0)
          {
            CreatureRealm item_637867854 = null;
              foreach(var i in ProhibitedRealms)
              {
                if (i.Static_ObjectID == objectID)
                {
                  item_637867854 = i;
                  break;
                }
              }
              if (item_637867854 != null)
              {
                item_637867854.InitMod(item.Value);
              }
          }
        }
      }
    }
    /// <summary>
    /// An empty tag name falls back to "HexEffectType", which is also the default tag Deserialize
    /// looks for.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if ( tag_name == "" ) tag_name = "HexEffectType";
      using(GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    /// <summary>
    /// Writes a ClassID field that Deserialize compares before filling fields. Unlike Save, the
    /// scalars are written whatever their value. Each list writes its count, then for each element
    /// either an ObjectID, or a Hash plus the body the first time that hash code is seen. A null
    /// element writes nothing, so on reading that index stays null.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if ( tag_name == "" ) tag_name = "HexEffectType";
      if (sw == null)
        sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 6854622353033336959);
      sw.WriteField("ID", ID);
      sw.WriteField("Name", Name_TagID);
      sw.WriteField("Description", Description_TagID);
      if (Abilities != null)
      {
        sw.WriteObject("Abilities");
        sw.WriteField("Count", this.Abilities.Count);
        for(var i =0; i < Abilities.Count; i++)
        {
          if (Abilities[i] != null)
          {
            if (Abilities[i].Ability_ObjectID != 0)
              sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
            else
            {
              // The Hash key is written for every occurrence, but the body only for the first.
              // Deserialize reuses the instance it built for a hash it has already seen.
              sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
              if ( !sw.ObjSet.Contains(Abilities[i].GetHashCode()) )
              {
                Abilities[i].Serialize(sw, "Abilities[" + i + "]");
                sw.ObjSet.Add(Abilities[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Abilities");
      }
      sw.WriteField("DailyTrigger", DailyTrigger, false);
      sw.WriteField("TriggerChance", TriggerChance);
      sw.WriteField("TriggerOnEnter", TriggerOnEnter, false);
      sw.WriteField("TriggerOnStay", TriggerOnStay, false);
      sw.WriteField("Effect", Effect_TagID);
      sw.WriteField("VisionDifficulty", VisionDifficulty);
      if (ProhibitedRealms != null)
      {
        sw.WriteObject("ProhibitedRealms");
        sw.WriteField("Count", this.ProhibitedRealms.Count);
        for(var i =0; i < ProhibitedRealms.Count; i++)
        {
          if (ProhibitedRealms[i] != null)
          {
            if (ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
              sw.WriteField("ProhibitedRealms[" + i + "].ObjectID", ProhibitedRealms[i].CreatureRealm_ObjectID);
            else
            {
              sw.WriteField("ProhibitedRealms[" + i + "].Hash", ProhibitedRealms[i].GetHashCode());
              if ( !sw.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()) )
              {
                ProhibitedRealms[i].Serialize(sw, "ProhibitedRealms[" + i + "]");
                sw.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("ProhibitedRealms");
      }
      sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when the text has no root, or when the tag is missing or has no fields. If the
    /// ClassID field does not match, a new default instance is still returned, with no fields
    /// filled. The reader root is freed in the finally block either way.
    /// </summary>
    public static HexEffectType Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if ( tag_name == "" ) tag_name = "HexEffectType";
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem root = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (root != null && root.Fields != null && root.Fields.Count > 0 )
            {
              HexEffectType result = new HexEffectType();
              if (root.ReadInt64("ClassID") == 6854622353033336959)
                result.Deserialize(root, isStatic);
              return result;
            }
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
      return null;
    }
    /// <summary>
    /// Both lists are first reset to new empty lists, so a section missing from the text gives an
    /// empty list, not null and not the old contents. With isStatic, the StaticObjectID is read and
    /// this object is registered in AllStaticObjects unless that id is already taken; the first
    /// registration wins.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      int tmp_hash = 0;
      long tmp_obj = 0;
      ReadItem tmp;
      Abilities = new List<Ability>();
      ProhibitedRealms = new List<CreatureRealm>();
      if (sr != null)
      {
        if (sr.Exists("StaticObjectID") && isStatic)
        {
          HexEffectType_ObjectID = sr.ReadInt64("StaticObjectID");
          if (HexEffectType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(HexEffectType_ObjectID) )
          {
            ClassCreator.AllStaticObjects[HexEffectType_ObjectID] = this;
          }
        }
        ID = sr.ReadInt64("ID");
        Name_TagID = sr.ReadInt64("Name");
        Description_TagID = sr.ReadInt64("Description");
        tmp = sr.ReadObject("Abilities");
        if (tmp != null)
        {
          // The list is pre-filled with count nulls, and elements are assigned by index. An index
          // with neither an ObjectID nor a body or hash key stays null, matching Serialize, which
          // writes nothing for null elements.
          long count = tmp.ReadInt32("Count");
          Abilities = new List<Ability>(new Ability[count]);
          for ( var i = 0; i < count; i++ )
          {
            // An ObjectID entry resolves through StaticObjects, and an id that is not registered
            // leaves the slot null.
            if (tmp.Exists("Abilities[" + i + "].ObjectID"))
            {
              tmp_obj = tmp.ReadInt64("Abilities[" + i + "].ObjectID");
              if (tmp_obj != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_obj))
                Abilities[i] = (Ability)ClassCreator.StaticObjects[tmp_obj];
            }
            else if (tmp.Exists("Abilities[" + i + "]") || tmp.Exists("Abilities[" + i + "].Hash"))
            {
              // A hash seen earlier in this reader reuses that instance. For example, if
              // Abilities[0] has Hash 77 with a body and Abilities[2] has only Hash 77, index 2
              // gets the same object as index 0. A new object is stored under its hash only after
              // its body has been read.
              tmp_hash = tmp.ReadInt32("Abilities[" + i + "].Hash");
              if ( tmp_hash != 0 && tmp.StringReader.Exists(tmp_hash) )
                Abilities[i] = (Ability)tmp.StringReader.Objects[tmp_hash];
              else
              {
                Abilities[i] = new Ability();
                ReadItem tmp_sr_ = tmp.ReadObject("Abilities[" + i + "]");
                Abilities[i].Deserialize(tmp_sr_, isStatic);
                if ( tmp_hash != 0 )
                  tmp.StringReader.Objects[tmp_hash] = Abilities[i];
              }
            }
          }
        }
        DailyTrigger = sr.ReadBoolean("DailyTrigger");
        TriggerChance = sr.ReadInt32("TriggerChance");
        TriggerOnEnter = sr.ReadBoolean("TriggerOnEnter");
        TriggerOnStay = sr.ReadBoolean("TriggerOnStay");
        Effect_TagID = sr.ReadInt64("Effect");
        VisionDifficulty = sr.ReadInt32("VisionDifficulty");
        tmp = sr.ReadObject("ProhibitedRealms");
        if (tmp != null)
        {
          long count = tmp.ReadInt32("Count");
          ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[count]);
          for ( var i = 0; i < count; i++ )
          {
            if (tmp.Exists("ProhibitedRealms[" + i + "].ObjectID"))
            {
              tmp_obj = tmp.ReadInt64("ProhibitedRealms[" + i + "].ObjectID");
              if (tmp_obj != 0 && ClassCreator.StaticObjects.ContainsKey(tmp_obj))
                ProhibitedRealms[i] = (CreatureRealm)ClassCreator.StaticObjects[tmp_obj];
            }
            else if (tmp.Exists("ProhibitedRealms[" + i + "]") || tmp.Exists("ProhibitedRealms[" + i + "].Hash"))
            {
              // Realm elements are resolved the same way: by ObjectID through StaticObjects,
              // otherwise by hash, reusing an earlier instance or building a new one from the
              // nested object.
              tmp_hash = tmp.ReadInt32("ProhibitedRealms[" + i + "].Hash");
              if ( tmp_hash != 0 && tmp.StringReader.Exists(tmp_hash) )
                ProhibitedRealms[i] = (CreatureRealm)tmp.StringReader.Objects[tmp_hash];
              else
              {
                ProhibitedRealms[i] = new CreatureRealm();
                ReadItem tmp_sr_ = tmp.ReadObject("ProhibitedRealms[" + i + "]");
                ProhibitedRealms[i].Deserialize(tmp_sr_, isStatic);
                if ( tmp_hash != 0 )
                  tmp.StringReader.Objects[tmp_hash] = ProhibitedRealms[i];
              }
            }
          }
        }
      }
    }
  }
}
