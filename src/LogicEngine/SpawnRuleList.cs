/*
 * Holds a list of spawn rules, draws a random list of creature types from it, and stores and
 * restores that list in several forms: a plain binary stream, a binary stream tagged by field that
 * can skip unknown fields, a pack list of dictionaries, an item-based text file, a tagged string,
 * and mod overlays. Each form carries ID, Name_TagID, Description_TagID and SpawnRules. A list
 * element is written as null, as a registered static object id, or by an identity hash. A rule
 * shared by several slots is written once and read back as one instance, so readers must meet
 * elements in writer order.
 */
namespace LogicEngine
{
  using System;
  using System.Collections.Generic;
  public class SpawnRuleList : Asset, ICreatureGeneration, IPackable, IClonable
  {
    /// <summary>
    /// Invoked by the parameterless constructor, which UnPack, DeserializeObject and Deserialize
    /// all use; the copy constructor does not invoke it.
    /// </summary>
    public static Action<SpawnRuleList> OnObjectCreated;
    /// <summary>
    /// Index of this object's dictionary in the pack list of the pack pass recorded in Pack_ID;
    /// Pack returns it as a back reference when the object is met again in that pass.
    /// </summary>
    public int Pack_Num;
    /// <summary>
    /// Identifier of the last pack pass that gave this object a Pack_Num; it is compared with the
    /// current pass to tell whether the object is already in the pack list.
    /// </summary>
    public long Pack_ID;
    /// <summary>
    /// Static object id returned by Static_ObjectID; when it is nonzero and present in
    /// ClassCreator.StaticObjects, Pack writes only a reference to it instead of the object's
    /// fields.
    /// </summary>
    public long SpawnRuleList_ObjectID;
    /// <summary>
    /// Field readers for the version-tolerant binary format, keyed by both hash keys a field is
    /// written with, so DeserializeFieldVersionSafe can match a field by either key.
    /// </summary>
    private static Dictionary<string, SpawnRuleList.DReadSpawnRuleListField> ReadField;
    /// <summary>
    /// Each rule first passes through DM.RollChance with its RollChance and adds nothing when that
    /// returns false. Otherwise every creature entry becomes a clRollObj with Chance as
    /// Possibility, and one DM.Roll result per rule is added. The cast uses as, so a result that is
    /// not a CreatureType adds a null entry. The returned list therefore has at most one entry per
    /// rule.
    /// </summary>
    public List<CreatureType> GetCreatures()
    {
        List<CreatureType> list = new List<CreatureType>();
        foreach (var item in SpawnRules)
        {
            if (DM.RollChance(item.RollChance))
            {
                var roll = new List<clRollObj>();
                foreach (var e in item.Creatures)
                    roll.Add(new clRollObj() { Possibility = e.Chance, Object = e.Creature});
                list.Add(DM.Roll(roll, false) as CreatureType);
            }          
        }
        return list;
    }
    override public string EditorObjectName
    {
      get;
      set;
    }
    override public long Static_ObjectID
    {
      get
      {
        return this.SpawnRuleList_ObjectID;
      }
    }
    public List<SpawnRule> SpawnRules = new List<SpawnRule>();
    /// <summary>
    /// Registers one reader per field under two keys: a hash built from the field name and type,
    /// and a hash built from a pair of numbers. SerializeBinVersionSafe writes those same two keys
    /// before each field.
    /// </summary>
    static SpawnRuleList()
    {
      SpawnRuleList.ReadField = new Dictionary<string, SpawnRuleList.DReadSpawnRuleListField>();
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8)] = (GBufferReader br, SpawnRuleList obj) =>
      {
        obj.ID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8)] = (GBufferReader br, SpawnRuleList obj) =>
      {
        obj.Name_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8)] = (GBufferReader br, SpawnRuleList obj) =>
      {
        obj.Description_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("SpawnRules", "List<SpawnRule>")] = ReadField[Utils.GetHash(9209835697412905648L, 3448655197587466272)] = (GBufferReader br, SpawnRuleList obj) =>
      {
        // Same element encoding as DeserializeBin: a count, with -1 meaning a null list, then per
        // element a tag of -1 (null), -2 (a static id follows) or an object hash. The first
        // occurrence of a hash is followed by a class name and the object's tagged fields. Later
        // occurrences resolve to the instance already read.
        int type = 0;
        int objectCount = 0;
        objectCount = br.ReadInt32();
        if (objectCount == -1)
        {
          obj.SpawnRules = null;
          return;
        }
        obj.SpawnRules = new List<SpawnRule>();
        for (int i = 0; i < objectCount; ++i)
        {
          type = br.ReadInt32();
          if (type == -1)
          {
            obj.SpawnRules.Add((SpawnRule)null);
          }
          else if (type == -2)
          {
            long staticID = br.ReadInt64();
            // An id that is zero or not registered yields a null slot instead of failing, so a
            // list stays the same length when a static object is absent.
            if ((staticID != 0L) && ClassCreator.StaticObjects.ContainsKey(staticID))
              obj.SpawnRules.Add((SpawnRule)ClassCreator.StaticObjects[staticID]);
            else
              obj.SpawnRules.Add((SpawnRule)null);
          }
          else if (br.ContainReadObject(type))
          {
            obj.SpawnRules.Add((SpawnRule)br.GetReadObject(type));
          }
          else
          {
            SpawnRule data = ClassCreator.Create(br.ReadString()) as SpawnRule;
            if (data != null)
            {
              // The new rule is registered under its hash before its fields are read, so a
              // reference to the same hash met while reading it resolves to this instance.
              br.AddToReadObject(type, data);
              data.DeserializeBinVersionSafe(br);
            }
            obj.SpawnRules.Add(data);
          }
        }
      }
      ;
    }
    /// <summary>
    /// Runs the OnObjectCreated hook, if one is set, on every instance built through this
    /// constructor.
    /// </summary>
    public SpawnRuleList()
    {
      Action<SpawnRuleList> onObjectCreated = SpawnRuleList.OnObjectCreated;
      if (onObjectCreated != null)
        onObjectCreated(this);
    }
    override public void GetFieldList(List<object> list, bool goInDeep = false)
    {
      // Passes false whatever goInDeep is, while GetAbilityFieldList forwards its argument.
      base.GetFieldList(list, false);
    }
    override public void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }
    ~SpawnRuleList()
    {
    }
    /// <summary>
    /// Copies ID and the SpawnRules reference, not its contents, so both objects afterwards share
    /// one list; Name_TagID and Description_TagID are left as they were. A null argument does
    /// nothing.
    /// </summary>
    public void CopyFrom(SpawnRuleList obj
       )
    {
      if (obj == null)
        return;
      this.ID = obj.ID;
      this.SpawnRules = obj.SpawnRules;
    }
    /// <summary>
    /// Builds a copy with a fresh ID from Uin.NewUIN, the same name and description tags and a new
    /// list. SpawnRuleList_ObjectID is not copied, so the copy's Static_ObjectID stays zero. The
    /// hook is not run, since this constructor does not call the parameterless one.
    /// </summary>
    public SpawnRuleList(SpawnRuleList obj
       )
    {
      if (obj == null)
        return;
      this.ID = Uin.NewUIN;
      this.Name_TagID = obj.Name_TagID;
      this.Description_TagID = obj.Description_TagID;
      if (obj.SpawnRules != null)
      {
        this.SpawnRules = new List<SpawnRule>();
        for (int i = 0; i < obj.SpawnRules.Count; ++i)
        {
          if (obj.SpawnRules[i] != null)
          {
            // Rules registered as static objects are shared with the source, others are
            // deep-copied through the SpawnRule copy constructor, and null slots stay null, so the
            // copy's list has the same length and order.
            if (ClassCreator.StaticObjects.ContainsKey(obj.SpawnRules[i].Static_ObjectID))
            {
              this.SpawnRules.Add(obj.SpawnRules[i]
                 );
              continue;
            }
            this.SpawnRules.Add(new SpawnRule(obj.SpawnRules[i]
               ));
            continue;
          }
          this.SpawnRules.Add((SpawnRule)null);
        }
        return;
      }
      // A null source list gives a null list, not an empty one.
      this.SpawnRules = (List<SpawnRule>)null;
    }
    public override void Clear()
    {
      // Empties the list in place, so any other SpawnRuleList holding the same list through
      // CopyFrom sees it emptied too.
      if (this.SpawnRules != null)
        this.SpawnRules.Clear();
      base.Clear();
    }
    /// <summary>
    /// Clone, CloneObject and CloneParent differ only in return type; each goes through the copy
    /// constructor.
    /// </summary>
    public SpawnRuleList Clone()
    {
      return new SpawnRuleList(this);
    }
    public object CloneObject()
    {
      return new SpawnRuleList(this);
    }
    public Asset CloneParent()
    {
      return new SpawnRuleList(this);
    }
    /// <summary>
    /// Starts a new pack pass whose identifier comes from the current clock ticks. Objects already
    /// stamped with that identifier are written as back references. The root object lands first in
    /// the list, at index 0, which is where UnPackObject starts reading.
    /// </summary>
    public override List<Dictionary<string, object>> PackObject()
    {
      List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
      long packID = DateTime.Now.Ticks;
      Pack(packList, packID);
      return packList;
    }
    /// <summary>
    /// Returns a reference string of the form TypeName#N rather than the data. N is the static id
    /// for a registered static object, or the pack list index for an object added in this pass.
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string type = GetType().Name;
      if ((this.Static_ObjectID != 0L) && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
        return type + "#" + this.Static_ObjectID;
      if (this.Pack_ID == packID)
        return type + "#" + this.Pack_Num;
      Dictionary<string, object> packObj = new Dictionary<string, object>();
      // Pack_ID and Pack_Num are set before the rules are packed, so a rule that leads back to
      // this list gets the TypeName#index reference instead of adding a second copy.
      int id = Global.AddItem<Dictionary<string, object>>(packList, packObj);
      this.Pack_ID = packID;
      this.Pack_Num = id;
      packObj["Pack_Num"] = id;
      packObj["ID"] = this.ID.ToString();
      // The tag ids are written only when the Name and Description properties are non-null; when a
      // key is absent, UnPack leaves the tag id at its default.
      if (this.Name != null)
        packObj["Name"] = this.Name_TagID.ToString();
      if (this.Description != null)
        packObj["Description"] = this.Description_TagID.ToString();
      if (this.SpawnRules != null)
      {
        List<object> list = new List<object>();
        foreach (var item in this.SpawnRules)
          list.Add(item.Pack(packList, packID));
        packObj["SpawnRules"] = list;
      }
      return type + "#" + id;
    }
    public static SpawnRuleList UnPackObject(List<Dictionary<string, object>> packList)
    {
      // Reads from the dictionary at index 0, the root written first by PackObject; a null, empty
      // or null-rooted list gives null.
      if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
      {
        Dictionary<int, object> objList = new Dictionary<int, object>();
        return (SpawnRuleList)SpawnRuleList.UnPack(packList, 0L, objList);
      }
      return null;
    }
    #pragma warning disable 0219 /* tmp var warning off */
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      // Ids with any bit set above the low 32 bits are static object ids, and lower ones are pack
      // list indices. For example, 5 selects packList[5], while 4294967296 (1 shifted left by 32)
      // is looked up in ClassCreator.StaticObjects and gives null when it is not registered.
      if ((id >> 32) != 0)
      {
        if (ClassCreator.StaticObjects.ContainsKey(id))
          return ClassCreator.StaticObjects[id];
        return null;
      }
      int pid = (int)id;
      object unpackObj;
      // objList maps pack indices to objects already rebuilt, so a second reference to the same
      // index returns the same instance.
      if (objList.TryGetValue(pid, out unpackObj))
        return unpackObj;
      if (pid >= packList.Count)
        return null;
      Dictionary<string, object> _obj = packList[pid];
      SpawnRuleList _res = new SpawnRuleList();
      // Registered before its fields are read, so a rule that refers back to this index gets this
      // instance instead of recursing again.
      objList[pid] = _res;

      if (_obj.TryGetValue("Pack_Num", out unpackObj))
        _res.Pack_Num = Convert.ToInt32(unpackObj);
      if (_obj.TryGetValue("ID", out unpackObj))
        _res.ID = Convert.ToInt64(unpackObj);
      if (_obj.TryGetValue("Name", out unpackObj))
        _res.Name_TagID = Convert.ToInt64(unpackObj);
      if (_obj.TryGetValue("Description", out unpackObj))
        _res.Description_TagID = Convert.ToInt64(unpackObj);
      if (_obj.TryGetValue("SpawnRules", out unpackObj))
      {
        // Each stored element is the reference string made by Pack; ClassCreator.UnPack turns it
        // back into an object using the same packList and objList.
        List<object> list = (List<object>)unpackObj;
        _res.SpawnRules = new List<SpawnRule>(list.Count);
        foreach (var item in list)
          _res.SpawnRules.Add((SpawnRule)ClassCreator.UnPack(item, packList, objList));
      }
      return _res;
    }

    #pragma warning restore 0219
    /// <summary>
    /// The file and byte-array variants all go through SerializeBin(GBufferWriter); the Zip
    /// variants pass its bytes through Utils.CompressData.
    /// </summary>
    override public void SerializeToBinFile(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, this.SerializeBin() );
    }

    override public void SerializeToBinFileZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()) );
    }

    override public byte[] SerializeBin()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }
    override public byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    override public void SerializeBin(GBufferWriter bw)
    {
      // The class name comes first. Nested rules are written the same way, and DeserializeBin
      // reads the name to pick the class to create. The byte-array readers skip it for the root
      // object.
      bw.Write("SpawnRuleList");
      bw.Write(ID);
      bw.Write(Name_TagID);
      bw.Write(Description_TagID);
      if (SpawnRules == null)
      {
        // -1 marks a null list so a reader can tell it from an empty list, whose count is 0.
        bw.Write(-1);
      }
      else
      {
        bw.Write( SpawnRules.Count);
        for (int i = 0; i < SpawnRules.Count; ++i)
        {
          if (SpawnRules[i] == null)
            bw.Write((Int32) (-1));
          else if (SpawnRules[i].Static_ObjectID != 0)
          {
            bw.Write((Int32) (-2));
            bw.Write(SpawnRules[i].Static_ObjectID);
          }
          else
          {
            // A rule with no static id is identified by its HashID. Only the first occurrence
            // writes the object's body after the hash, since the writer's saved set records it.
            // For example, the same rule in slots 0 and 2 writes hash+body at slot 0 and the hash
            // alone at slot 2.
            int _hash_value = SpawnRules[i].HashID;
            bw.Write(_hash_value);
            if (!bw.ContainSavedObject(_hash_value))
            {
              bw.AddToSaveObject(_hash_value);
              SpawnRules[i].SerializeBin(bw);
            }
          }
        }
      }
    }
    override public void SerializeToBinFileVersionSafe(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe() );
    }
    override public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()) );
    }
    override public byte[] SerializeBinVersionSafe()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    override public byte[] SerializeBinVersionSafeZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    /// <summary>
    /// Each field is written as two keys, an end-position slot and the value. The count 4 written
    /// before the fields is the number of fields written below.
    /// </summary>
    override public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("SpawnRuleList");
      bw.Write(4);
      bw.Write(Utils.GetHash(3854986338613201393L, 8));
      bw.Write(Utils.GetHash("ID", "long"));
      // The current position is written as a placeholder and then overwritten with the position
      // after the value, so a reader that does not know the field can jump straight past it. For
      // example, a placeholder at 40 followed by an 8-byte long gives an end position of 48
      // written back at 40.
      int posPos = bw.Position;
      bw.Write(posPos);
      bw.Write(ID);
      int endPos = bw.Position;
      bw.Position = posPos;
      bw.Write(endPos);
      bw.Position = endPos;
      bw.Write(Utils.GetHash(8034326776488789977L, 8));
      bw.Write(Utils.GetHash("Name", "long"));
      posPos = bw.Position;
      bw.Write(posPos);
      bw.Write(Name_TagID);
      endPos = bw.Position;
      bw.Position = posPos;
      bw.Write(endPos);
      bw.Position = endPos;
      bw.Write(Utils.GetHash(1699941084605888104L, 8));
      bw.Write(Utils.GetHash("Description", "long"));
      posPos = bw.Position;
      bw.Write(posPos);
      bw.Write(Description_TagID);
      endPos = bw.Position;
      bw.Position = posPos;
      bw.Write(endPos);
      bw.Position = endPos;
      bw.Write(Utils.GetHash(9209835697412905648L, 3448655197587466272));
      bw.Write(Utils.GetHash("SpawnRules", "List<SpawnRule>"));
      posPos = bw.Position;
      bw.Write(posPos);
      // The list value uses the same element encoding as SerializeBin, but nested rules are
      // written in their tagged form so they stay readable across versions.
      if (SpawnRules == null)
      {
        bw.Write(-1);
      }
      else
      {
        bw.Write( SpawnRules.Count);
        for (int i = 0; i < SpawnRules.Count; ++i)
        {
          if (SpawnRules[i] == null)
            bw.Write((Int32) (-1));
          else if (SpawnRules[i].Static_ObjectID != 0)
          {
            bw.Write((Int32) (-2));
            bw.Write(SpawnRules[i].Static_ObjectID);
          }
          else
          {
            int _hash_value = SpawnRules[i].HashID;
            bw.Write(_hash_value);
            if (!bw.ContainSavedObject(_hash_value))
            {
              bw.AddToSaveObject(_hash_value);
              SpawnRules[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      // Patches this field's end-position slot only after the whole list, including nested rules,
      // has been written.
      endPos = bw.Position;
      bw.Position = posPos;
      bw.Write(endPos);
      bw.Position = endPos;
    }
    /// <summary>
    /// A missing file leaves the object unchanged; the byte-array readers skip the leading class
    /// name and then read the fields with DeserializeBin(GBufferReader).
    /// </summary>
    override public void DeserializeFromBinFile(string fileName)
    {
      if (System.IO.File.Exists(fileName))
        DeserializeBin(System.IO.File.ReadAllBytes(fileName));
    }
    override public void DeserializeFromBinFileZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
        DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)) );
    }
    override public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }
    override public void DeserializeBinZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Expects the class name to be already consumed and reads the fields in the exact order
    /// SerializeBin writes them. The format has no field tags, so reader and writer must have the
    /// same field layout.
    /// </summary>
    override public void DeserializeBin(GBufferReader br)
    {
      int type = 0;
      int objectCount = 0;
      ID = br.ReadInt64();
      Name_TagID = br.ReadInt64();
      Description_TagID = br.ReadInt64();
      objectCount = br.ReadInt32();
      if (objectCount == -1)
      {
        SpawnRules = null;
        return;
      }
      // A fresh list replaces any existing one, so a rule present before the read is kept only if
      // the stream refers to it again.
      SpawnRules = new List<SpawnRule>();
      for (int i = 0; i < objectCount; ++i)
      {
        type = br.ReadInt32();
        if (type == -1)
        {
          SpawnRules.Add((SpawnRule) null);
        }
        else if (type == -2)
        {
          long staticID = br.ReadInt64();
          if ((staticID != 0L) && ClassCreator.StaticObjects.ContainsKey(staticID))
            SpawnRules.Add((SpawnRule)ClassCreator.StaticObjects[staticID]);
          else
            SpawnRules.Add((SpawnRule) null);
        }
        else if (br.ContainReadObject(type))
        {
          SpawnRules.Add((SpawnRule)br.GetReadObject(type));
        }
        else
        {
          SpawnRule data = ClassCreator.Create(br.ReadString()) as SpawnRule;
          if (data != null)
          {
            // Registering before DeserializeBin lets references to the same hash inside the rule
            // resolve to this instance; if ClassCreator.Create gives no SpawnRule, null is added
            // and nothing is registered.
            br.AddToReadObject(type, data);
            data.DeserializeBin(br);
          }
          SpawnRules.Add(data);
        }
      }
    }
    /// <summary>
    /// The static readers build a new instance, which runs the OnObjectCreated hook, and fill it;
    /// the byte-array form first skips the class name.
    /// </summary>
    public static SpawnRuleList DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    public static SpawnRuleList DeserializeObject(GBufferReader br)
    {
      SpawnRuleList result = new SpawnRuleList();
      result.DeserializeBin(br);
      return result;
    }
    /// <summary>
    /// Reads the field count and then that many tagged fields. Any exception ends the read, is
    /// recorded through Error.AddError and makes the result false; fields read before the failure
    /// keep their new values.
    /// </summary>
    override public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool isOK = true;
      try
      {
        int countField = br.ReadInt32();
        for (int i = 0; i < countField; ++i)
          DeserializeFieldVersionSafe(br);
      }
      catch (Exception ex)
      {
        isOK = false;
        Error.AddError(ex.Message, "");
      }
      return isOK;
    }
    /// <summary>
    /// Tries the reader registered under the first key, then under the second, logging each miss.
    /// When neither key is known, the reader jumps to the stored end position, so a field added by
    /// a newer writer is skipped without losing the fields after it.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string hashName = br.ReadString();
      string name = br.ReadString();
      int nextPos = br.ReadInt32();
      if (ReadField.ContainsKey(hashName))
      {
        // A matched reader consumes the value itself; the stored end position is not used in that
        // case.
        ReadField[hashName](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashID SpawnRuleList." + name + " not found. Try load by hashName...", "");
      if (ReadField.ContainsKey(name))
      {
        ReadField[name](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashName SpawnRuleList." + name + " not found. Goto next field.", "");
      br.Position = nextPos;
    }
    /// <summary>
    /// A missing file does nothing; the Zip variant decompresses first, and both go through the
    /// byte-array reader, which skips the class name.
    /// </summary>
    override public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
        DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
    }
    override public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (System.IO.File.Exists(fileName))
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName) );
    }
    override public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    override public void DeserializeBinVersionSafeZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
    /// <summary>
    /// The object is returned even when the tagged read fails; the failure shows only through the
    /// entries recorded by Error.AddError.
    /// </summary>
    public static SpawnRuleList DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    public static SpawnRuleList DeserializeObjectVersionSafe(GBufferReader br)
    {
      SpawnRuleList result = new SpawnRuleList();
      result.DeserializeBinVersionSafe(br);
      return result;
    }
    #pragma warning disable 0219 /* tmp var warning off */
  /// <summary>
  /// Adds to pc the number of progress steps a Save will take, following the same choices as
  /// Save(FileStringSaver). That means one step for each nonzero scalar, for the list's opening,
  /// its count and its end, and one for each null, static or repeated element. Each rule met for
  /// the first time adds its own steps through its own CalcMaxSize.
  /// </summary>
  override public void CalcMaxSize(ProgressCalc pc)
      {
          //header
          pc.MaxValue += 1;
          if (ID != 0) pc.IncMax(1);
          if (Name_TagID != 0) pc.IncMax(1);
          if (Description_TagID != 0) pc.IncMax(1);
          if (SpawnRules != null)
          {
              pc.IncMax(1);
              pc.IncMax(1);//count
              for (int ie1 = 0; ie1 < SpawnRules.Count; ++ie1)
              {
                  if (SpawnRules[ie1] != null)
                  {
                      if (SpawnRules[ie1].SpawnRule_ObjectID != 0)
                      {
                          pc.IncMax(1);
                          continue;
                      }
                      // pc.ObjSet holds the hash codes of rules already counted, so a rule shared
                      // by several slots is counted in full only once, as Save writes it only
                      // once.
                      if (!pc.ObjSet.Contains(SpawnRules[ie1].GetHashCode()))
                      {
                          pc.ObjSet.Add(SpawnRules[ie1].GetHashCode());
                          SpawnRules[ie1].CalcMaxSize(pc);
                      }
                      else
                          pc.IncMax(1);
                  }
                  else pc.IncMax(1);
              }
              pc.IncMax(1);
          }
          //footer
          pc.MaxValue += 1;
      }
      
      /// <summary>
      /// Builds the whole text in memory through FileStringSaver and then writes it to the file,
      /// while SaveStr hands the file name to FileStringSaver. Both compute the progress total
      /// first when a ProgressCalc is given.
      /// </summary>
      override public void Save(string fileName, ProgressCalc prg = null)
      {
          if (prg != null) this.CalcMaxSize(prg);
          byte[] data = null;
          using(FileStringSaver fs = new FileStringSaver(prg))
          {
              Save(fs, "SpawnRuleList", "7ECFE8BFAD0217FA", ((uint)this.GetHashCode()).ToString(), "");
              data = fs.ToArray();
          }
          System.IO.File.WriteAllBytes(fileName, data);
      }
      override public void SaveStr(string fileName, ProgressCalc prg = null)
      {
          if (prg != null) this.CalcMaxSize(prg);
          using (FileStringSaver fs = new FileStringSaver(fileName, prg))
          {
              Save(fs, "SpawnRuleList", "7ECFE8BFAD0217FA", ((uint)this.GetHashCode()).ToString(), "");
          }
      }
      /// <summary>
      /// Writes an 'O' item opening the object, 'P' items for properties, nested 'O'...'E' blocks
      /// for rules and a closing 'E' item. Load reads this sequence back. Scalars equal to zero are
      /// omitted, so Load leaves those fields as they were.
      /// </summary>
      override public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
      {
          if (objID != "")
              fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7ECFE8BFAD0217FA", FieldID = objID, KeyValue = key, Hash = objHash });
          else
              fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
          if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
          if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
          if (Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
          if (SpawnRules != null)
          {
              // The list block carries ListType, FieldType and ClassID, which Load checks before
              // it reads the elements; the count item follows directly.
              fs.Write(new FSItem('O') { Name = "SpawnRules", FieldID = "7FCFE8C560021AB0", ListType = "List", FieldType = "Class", ClassID = "2FDC15A165016820", Hash = ((uint)((object)SpawnRules).GetHashCode()).ToString()});
              fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SpawnRules.Count.ToString()});
              for (int ie1 = 0; ie1 < SpawnRules.Count; ++ie1)
              {
                  if (SpawnRules[ie1] != null)
                  {
                      // Elements are written as a static id, as a nested object on the first
                      // occurrence of a hash code, as a hash-only reference on later occurrences,
                      // or as Value "null". The hash set is recorded before the nested save, so a
                      // reference back to the same rule inside it is written as a hash.
                      if (SpawnRules[ie1].SpawnRule_ObjectID != 0)
                          fs.Write(new FSItem('P') { Name = "SpawnRules[" + ie1.ToString() + "]", StaticID = SpawnRules[ie1].SpawnRule_ObjectID.ToString()});
                      else if (!fs.ObjSet.Contains(SpawnRules[ie1].GetHashCode()))
                      {
                          fs.ObjSet.Add(SpawnRules[ie1].GetHashCode());
                          SpawnRules[ie1].Save(fs, "SpawnRules[" + ie1.ToString() + "]", "", ((uint)SpawnRules[ie1].GetHashCode()).ToString(), "");
                      }
                      else
                          fs.Write(new FSItem('P') { Name = "SpawnRules[" + ie1.ToString() + "]", Hash = ((uint)SpawnRules[ie1].GetHashCode()).ToString()});
                  }
                  else fs.Write(new FSItem('P') { Name = "SpawnRules[" + ie1.ToString() + "]", Value = "null"});
              }
              fs.Write(new FSItem('E') { Name = "SpawnRules", FieldID = "7FCFE8C560021AB0"});
          }
          fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
      }
      override public void Load(string fileName, ProgressCalc prg = null)
      {
          if (System.IO.File.Exists(fileName))
          {
              using(FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
              {
                  Load(fs);    
              }
          }
      }
      override public void LoadStr(string fileName, ProgressCalc prg = null)
      {
          if (System.IO.File.Exists(fileName))
          {
              using(FileStringLoader fs = new FileStringLoader(fileName, prg))
              {
                  Load(fs);    
              }
          }
      }
      /// <summary>
      /// Reads items until the 'E' item closing this object and dispatches on FieldID; each case
      /// consumes its field's whole item sequence, so the next 'E' seen at this level is this
      /// object's own end. Items with an unknown FieldID are passed over.
      /// </summary>
      override public void Load(FileStringLoader sr)
      {
          FSItem item = null;
          while (!sr.EndFile)
          {
              item = sr.Read();
              if (item.Mode == 'E') break;
              switch (item.FieldID)
              {
                  case "357FA9A67F0609F1"://ID
                  {
                      FSItem tmp = item;
                      // A field whose type matches is read at once. Otherwise the item is skipped:
                      // an 'E' item for this field ends at once, and anything else is followed by
                      // reads up to this field's end item, so other fields stay aligned.
                      if ((item.FieldType == "Long"))
                      {
                          if ((tmp.Mode != 'E') || (tmp.FieldID != "357FA9A67F0609F1"))
                              ID = tmp.AsLong();
                          continue;
                      }
                          if ((tmp.Mode == 'E') && ((tmp.Mode != 'E') || (tmp.FieldID == "357FA9A67F0609F1")))
                              continue;
                      do
                      {
                          tmp = sr.Read();
                          if ((tmp.Mode == 'E') && (tmp.FieldID == "357FA9A67F0609F1"))
                              break;
                      } while (!sr.EndFile);
                  }
                      break;
                  case "6F7FA9A2B20607D9"://Name
                  {
                      FSItem tmp = item;
                      if ((item.FieldType == "Long"))
                      {
                          if ((tmp.Mode != 'E') || (tmp.FieldID != "6F7FA9A2B20607D9"))
                              Name_TagID = tmp.AsLong();
                          continue;
                      }
                          if ((tmp.Mode == 'E') && ((tmp.Mode != 'E') || (tmp.FieldID == "6F7FA9A2B20607D9")))
                              continue;
                      do
                      {
                          tmp = sr.Read();
                          if ((tmp.Mode == 'E') && (tmp.FieldID == "6F7FA9A2B20607D9"))
                              break;
                      } while (!sr.EndFile);
                  }
                      break;
                  case "17976768E706B668"://Description
                  {
                      FSItem tmp = item;
                      if ((item.FieldType == "Long"))
                      {
                          if ((tmp.Mode != 'E') || (tmp.FieldID != "17976768E706B668"))
                              Description_TagID = tmp.AsLong();
                          continue;
                      }
                          if ((tmp.Mode == 'E') && ((tmp.Mode != 'E') || (tmp.FieldID == "17976768E706B668")))
                              continue;
                      do
                      {
                          tmp = sr.Read();
                          if ((tmp.Mode == 'E') && (tmp.FieldID == "17976768E706B668"))
                              break;
                      } while (!sr.EndFile);
                  }
                      break;
                  case "7FCFE8C560021AB0"://SpawnRules
                  {
                      FSItem tmp = item;
                      if ((item.ListType == "List") && (item.FieldType == "Class") && (item.ClassID == "2FDC15A165016820"))
                      {
                          tmp = sr.Read();
                          int count;
                          // The count item comes right after the list's opening item; unparsable
                          // text leaves the count at 0. The list starts with count null slots, so
                          // elements written as Value "null" stay null.
                          int.TryParse(tmp.Value, out count);
                          SpawnRules = new System.Collections.Generic.List<SpawnRule>(new SpawnRule[count]);
                          for (int i = 0; i < count; ++i)
                          {
                              tmp = sr.Read();
                              if ((tmp.Mode == 'E') && (tmp.FieldID == "7FCFE8C560021AB0"))
                                  break;

                              long staticid = 0;
                              if ((!string.IsNullOrEmpty(tmp.StaticID)) && (tmp.StaticID != "0"))
                                  long.TryParse(tmp.StaticID, out staticid);
                              SpawnRule _item = null;
                              // A registered static id wins. Otherwise a nonzero hash already seen
                              // in sr.Objects gives the shared instance, and only a non-'P' item,
                              // the opening of a nested object, creates a new rule. The new rule
                              // is registered under its hash before it loads, so references inside
                              // it resolve to it.
                              if ((staticid != 0) && ClassCreator.StaticObjects.ContainsKey(staticid))
                                  _item = ((SpawnRule)ClassCreator.StaticObjects[staticid]);
                              else
                              {
                                  uint hash = 0;
                                  if ((!string.IsNullOrEmpty(tmp.Hash)) && (tmp.Hash != "0"))
                                      uint.TryParse(tmp.Hash, out hash);
                                  if (hash != 0 && sr.Exists(hash))
                                      _item = (SpawnRule)sr.Objects[hash];
                                  else if (tmp.Mode != 'P')
                                  {
                                      _item = new SpawnRule();
                                      if (hash != 0)
                                          sr.Objects[hash] = _item;
                                      _item.Load(sr);
                                  }
                              }
                              SpawnRules[i] = _item;
                          }
                          // After the last element the list's own 'E' item is still unread. The
                          // loop below consumes it, unless the element loop already stopped on it.
                          if (tmp.Mode == 'E' && tmp.FieldID == "7FCFE8C560021AB0")
                              continue;
                      }
                          if ((tmp.Mode == 'E') && ((tmp.Mode != 'E') || (tmp.FieldID == "7FCFE8C560021AB0")))
                              continue;
                      do
                      {
                          tmp = sr.Read();
                          if ((tmp.Mode == 'E') && (tmp.FieldID == "7FCFE8C560021AB0"))
                              break;
                      } while (!sr.EndFile);
                  }
                      break;
              }
          }
      }
      /// <summary>
      /// Parses the text, applies the "SpawnRuleList" object only when it has fields, and frees the
      /// parsed root in every case, including when applying throws.
      /// </summary>
      override public void LoadMod(string data)
      {
          using (GStringReader sr = new GStringReader(data))
          {
              if (sr.RootObject != null)
              {
                  ReadItem item = sr.RootObject.ReadObject("SpawnRuleList");
                  try
                  {
                      if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0))
                      {
                          LoadMod(item);
                      }
                  }
                  catch (Exception ex)
                  {
                      throw ex;
                  }
                  finally
                  {
                      sr.RootObject.Free();
                  }
              }
          }
      }
      /// <summary>
      /// Overlays the parsed fields onto this object: ID and the tag ids change only when their
      /// keys exist. Entries in SpawnRules are matched to existing rules by StaticObjectID; entries
      /// without a nonzero StaticObjectID are passed over.
      /// </summary>
      override public void LoadMod(ReadItem sr)
      {
          if (sr == null) return;
          ReadItem obj = null;
          {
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
              obj = sr.ReadObject("SpawnRules");
              if (obj != null)
              {
                  foreach (var oe in obj.Fields)
                  {
                      long staticid = 0;
                      if (oe.Value.Exists("StaticObjectID"))
                      {
                          staticid = oe.Value.ReadInt64("StaticObjectID");
                      }
                      if (staticid != 0)
                      {
                          // A match is updated in place with the entry's fields. An unmatched
                          // entry becomes a new rule appended to the list and registered under its
                          // static id in both StaticObjects and AllStaticObjects, replacing any
                          // object already stored there.
                          SpawnRule fin = null;
                          foreach (var FE in SpawnRules)
                          {
                              if (FE.Static_ObjectID == staticid)
                              {
                                  fin = FE;
                                  break;
                              }
                          }
                          {
                              if (fin != null)
                                  fin.LoadMod(oe.Value);
                              else
                              {
                                  if (sr.Exists("SpawnRules"))
                                  {
                                      fin = new SpawnRule();
                                      fin.LoadMod(oe.Value);
                                      SpawnRules.Add(fin);
                                      if (oe.Value.Exists("StaticObjectID"))
                                      {
                                          fin.SpawnRule_ObjectID = oe.Value.ReadInt64("StaticObjectID");
                                          ClassCreator.StaticObjects[fin.SpawnRule_ObjectID] = fin;
                                          ClassCreator.AllStaticObjects[fin.SpawnRule_ObjectID] = fin;
                                      }
                                  }
                              }
                          }
                      }
                  }
              }
          }
      }
      override public void InitMod(string data)
      {
          using (GStringReader sr = new GStringReader(data))
          {
              if (sr.RootObject != null)
              {
                  ReadItem item = sr.RootObject.ReadObject("SpawnRuleList");
                  try
                  {
                      if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0))
                      {
                          InitMod(item);
                      }
                  }
                  catch (Exception ex)
                  {
                      throw ex;
                  }
                  finally
                  {
                      sr.RootObject.Free();
                  }
              }
          }
      }
      /// <summary>
      /// Applies InitMod only to existing rules whose Static_ObjectID matches an entry's nonzero
      /// StaticObjectID. Unmatched entries add nothing, and the scalar fields are not read.
      /// </summary>
      override public void InitMod(ReadItem sr)
      {
          if (sr == null) return;
          ReadItem obj = null;
          {
              obj = sr.ReadObject("SpawnRules");
              if (obj != null)
              {
                  foreach (var oe in obj.Fields)
                  {
                      long staticid = 0;
                      if (oe.Value.Exists("StaticObjectID"))
                      {
                          staticid = oe.Value.ReadInt64("StaticObjectID");
                      }
                      if (staticid != 0)
                      {
                          SpawnRule fin = null;
                          foreach (var FE in SpawnRules)
                          {
                              if (FE.Static_ObjectID == staticid)
                              {
                                  fin = FE;
                                  break;
                              }
                          }
                          {
                              if (fin != null)
                                  fin.InitMod(oe.Value);
                          }
                      }
                  }
              }
          }
      }
      /// <summary>
      /// An empty tag name falls back to "SpawnRuleList", the name Deserialize also defaults to.
      /// </summary>
      override public string Serialize(string tag_name)
      {
          if (tag_name == "")
              tag_name = "SpawnRuleList";
          using (GStringWriter sw = new GStringWriter())
          {
              Serialize(sw, tag_name);
              return sw.ToString();
          }
      }
      override public void Serialize(GStringWriter sw, string tag_name)
      {
          if (tag_name == "")
              tag_name = "SpawnRuleList";
          if (sw == null)
          {
              sw = new GStringWriter();
          }
          // The ClassID field lets Deserialize check that the tagged object belongs to this class
          // before reading it.
          sw.WriteObject(tag_name);
          sw.WriteField("ClassID", 9137778078897018874);
          sw.WriteField("ID", ID);
          sw.WriteField("Name", Name_TagID);
          sw.WriteField("Description", Description_TagID);
          if (SpawnRules != null)
          {
              sw.WriteObject("SpawnRules");
              sw.WriteField("Count", SpawnRules.Count);
              for (int ie1 = 0; ie1 < SpawnRules.Count; ++ie1)
              {
                  if (SpawnRules[ie1] != null)
                  {
                      // Static rules are written as an ObjectID field. Others always get a Hash
                      // field, and the first occurrence of that hash also gets the nested object,
                      // so later slots resolve to it by hash. Null slots write nothing, and
                      // Deserialize leaves them null.
                      if (SpawnRules[ie1].SpawnRule_ObjectID != 0)
                          sw.WriteField("SpawnRules[" + ie1.ToString() + "].ObjectID", SpawnRules[ie1].SpawnRule_ObjectID);
                      else
                      {
                          sw.WriteField("SpawnRules[" + ie1.ToString() + "].Hash", SpawnRules[ie1].GetHashCode());
                          if (!sw.ObjSet.Contains(SpawnRules[ie1].GetHashCode()))
                          {
                              SpawnRules[ie1].Serialize(sw, "SpawnRules[" + ie1.ToString() + "]");
                              sw.ObjSet.Add(SpawnRules[ie1].GetHashCode());
                          }
                      }
                  }
              }
              sw.WriteEndObject("SpawnRules");
          }
          sw.WriteEndObject(tag_name);
      }
      /// <summary>
      /// Returns null when there is no root or the tag is missing or empty. When ClassID does not
      /// match, it returns a new instance whose fields were never read, still holding an empty rule
      /// list.
      /// </summary>
      public static SpawnRuleList Deserialize(string data, string tag_name, bool isStatic = false)
      {
          if (tag_name == "")
              tag_name = "SpawnRuleList";
          using (GStringReader sr = new GStringReader(data))
          {
              if (sr.RootObject != null)
              {
                  ReadItem item = sr.RootObject.ReadObject(tag_name);
                  try
                  {
                      if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0))
                      {
                          SpawnRuleList _res = new SpawnRuleList();
                          if (item.ReadInt64("ClassID") == 9137778078897018874)
                              _res.Deserialize(item, isStatic);
                          return _res;
                      }
                  }
                  catch (Exception ex)
                  {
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
      public override void Deserialize(ReadItem sr, bool isStatic = false)
      {
          // The list is reset first, so a null item yields an empty list and no old rules survive.
          this.SpawnRules = new System.Collections.Generic.List<SpawnRule>();
          if (sr != null)
          {
              int hashObj = 0;
              long staticID = 0;
              ReadItem tmp = null;
              // The static id is taken only when isStatic is set. It is added to AllStaticObjects
              // only when that id is not yet present, so the first object read with a given id
              // keeps the entry.
              if (sr.Exists("StaticObjectID") & isStatic)
              {
                  this.SpawnRuleList_ObjectID = sr.ReadInt64("StaticObjectID");
                  if ((this.SpawnRuleList_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(this.SpawnRuleList_ObjectID)))
                  {
                      ClassCreator.AllStaticObjects[this.SpawnRuleList_ObjectID] = this;
                  }
              }
              ID = sr.ReadInt64("ID");
              Name_TagID = sr.ReadInt64("Name");
              Description_TagID = sr.ReadInt64("Description");
              tmp = sr.ReadObject("SpawnRules");
              if (tmp != null)
              {
                  int cnt = tmp.ReadInt32("Count");
                  // The list starts with cnt null slots; a slot stays null when its ObjectID is
                  // unknown or zero, or when it has neither a body nor a hash key.
                  this.SpawnRules = new System.Collections.Generic.List<SpawnRule>(new SpawnRule[cnt]);
                  for (int i = 0; i < cnt; ++i)
                  {
                      if (tmp.Exists("SpawnRules[" + i.ToString() + "].ObjectID"))
                      {
                          staticID = tmp.ReadInt64("SpawnRules[" + i.ToString() + "].ObjectID");
                          if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                          {
                              this.SpawnRules[i] = ((SpawnRule)ClassCreator.StaticObjects[staticID]);
                          }
                      }
                      else if (tmp.Exists("SpawnRules[" + i.ToString() + "]") || tmp.Exists("SpawnRules[" + i.ToString() + "].Hash"))
                      {
                          hashObj = tmp.ReadInt32("SpawnRules[" + i.ToString() + "].Hash");
                          // A hash already in the reader's object table gives the shared instance.
                          // Otherwise a new rule is read from the nested object and stored under
                          // its hash, so later slots with the same hash reuse it.
                          if (hashObj != 0 && tmp.StringReader.Exists(hashObj))
                          {
                              this.SpawnRules[i] = ((SpawnRule)tmp.StringReader.Objects[hashObj]);
                          }
                          else
                          {
                              this.SpawnRules[i] = new SpawnRule();
                              ReadItem subItem = tmp.ReadObject("SpawnRules[" + i.ToString() + "]");
                              this.SpawnRules[i].Deserialize(subItem, isStatic);
                              if (hashObj != 0)
                                  tmp.StringReader.Objects[hashObj] = this.SpawnRules[i];
                          }
                      }
                  }
              }
          }
      }
      /// <summary>
      /// Signature of the per-field readers stored in ReadField: each reads one field's value from
      /// the stream into the given object.
      /// </summary>
      private delegate void DReadSpawnRuleListField(GBufferReader br, SpawnRuleList obj);
  }
}
