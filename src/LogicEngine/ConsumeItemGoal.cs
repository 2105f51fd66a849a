/*
 * Counts consumptions of one item type, or of any item in one item group, and marks the goal ready
 * to complete once the count reaches its goal type's value. A GoalType-based constructor picks the
 * target and subscribes to ItemLogic.ItemConsumed, and each event then bumps CurrentValue and
 * rechecks completion. The rest moves the same five fields (Type, State, CurrentValue, Item,
 * ItemGroup) through parallel formats: a dictionary pack list, plain binary, field-tagged
 * version-safe binary, a FileStringSaver item stream, a GStringWriter tree and mod patches. Each
 * format writes registered static objects as an ID reference. Other referenced objects are written
 * once, with later repeats turned into references by hash or pack number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


namespace LogicEngine
{
  public class ConsumeItemGoal : Goal, IPackable, IClonable
  {
    /// <summary>
    /// Completion holds once the consumed count reaches the goal type's Value. For example, with a
    /// Value of 3 the third consumption gives 3 &gt;= 3, so it returns true. The result is also
    /// cached in CanComplete.
    /// </summary>
    public override bool CheckCanComplete()
    {
      this.CanComplete = this.CurrentValue >= this.Type.Value;
      return this.CanComplete;
    }

    /// <summary>
    /// Raised only by the parameterless constructor, so objects made by the GoalType or copy
    /// constructors never trigger it.
    /// </summary>
    public static Action<ConsumeItemGoal> OnObjectCreated;

    /// <summary>
    /// Maps a field key to the reader for that field in the version-safe binary format. The static
    /// constructor fills it once, registering both hash keys of a field to the same delegate.
    /// </summary>
    private static Dictionary<string, DReadConsumeItemGoalField> ReadField;

    public clItemType Item;


    public clItemGroup ItemGroup;

    /// <summary>
    /// Number returned by Global.AddItem when this object was last packed. Together with Pack_ID it
    /// lets later references in the same pack pass point back here.
    /// </summary>
    public int Pack_Num;

    /// <summary>
    /// Identifier of the pack pass that last packed this object. A match with the current pass
    /// means the object is already in the pack list.
    /// </summary>
    public long Pack_ID;

    /// <summary>
    /// Static ID exposed through Static_ObjectID. Only Deserialize with isStatic sets it, so
    /// elsewhere it stays 0 and the object is packed and serialized by value.
    /// </summary>
    public long ConsumeItemGoal_ObjectID;

    /// <summary>
    /// Only the first goal asset is examined. If it is an item type it fills Item, and if it is an
    /// item group it fills ItemGroup. With no assets nothing is subscribed and the goal never
    /// counts.
    /// </summary>
    public ConsumeItemGoal(GoalType goalType) : base(goalType)
    {
      if(goalType.GoalAssets.Count > 0)
      {
        if(goalType.GoalAssets[0] is clItemType)
        {
          this.Item = (clItemType)goalType.GoalAssets[0];
        }
        if(goalType.GoalAssets[0] is clItemGroup)
        {
          this.ItemGroup = (clItemGroup)goalType.GoalAssets[0];
        }
        // The subscription is made only here. Objects built by the parameterless or copy
        // constructors receive no events until Subscribe is called on them.
        this.Subscribe();
      }
    }

    public override void Subscribe()
    {
      ItemLogic.ItemConsumed += ItemConsumed;
    }

    /// <summary>
    /// Must be called before the goal is dropped, because the static event keeps a reference to
    /// this instance and keeps delivering events to it.
    /// </summary>
    public override void Unsubscribe()
    {
      ItemLogic.ItemConsumed -= ItemConsumed;
    }

    /// <summary>
    /// The hasTokenSystem argument is not used. Because &amp;&amp; binds tighter than ||, a match
    /// is either the exact Item or an item whose Groups contain ItemGroup. The completion check
    /// runs on every event, matching or not.
    /// </summary>
    private void ItemConsumed(clItemType itemType, IHasTokenSystem hasTokenSystem)
    {
      if(this.Item != null && this.Item == itemType || this.ItemGroup != null && itemType.Groups.Contains(this.ItemGroup))
      {
        this.CurrentValue += 1;
      }
      if(this.CheckCanComplete())
      {
        // State is only ever raised here. Nothing in this handler moves it back once the goal
        // becomes ready.
        this.State = eGoalState.ReadyToComplete;
      }
    }

    public override string EditorObjectName { get; set; }

    public override long Static_ObjectID
    {
      get
      {
        return ConsumeItemGoal_ObjectID;
      }
    }

    static ConsumeItemGoal()
    {
      ReadField = new Dictionary<string, DReadConsumeItemGoalField>();
      // The reader for Type follows the same marker scheme as every class field. A marker of -1
      // means null, -2 means an Int64 static ID follows, and any other value is a hash ID. A hash
      // ID already read is reused; otherwise a class name follows and a new object is built and
      // filled.
      ReadField[Utils.GetHash("Type", "GoalType")] = ReadField[Utils.GetHash(6779637976549892282L, 9085480397218846712L)] = (br, obj) =>
      {
        int classFieldType = br.ReadInt32();
        if(classFieldType == -1)
        {
          obj.Type = null;
          return;
        }
        if(classFieldType == -2)
        {
          long tmpID = br.ReadInt64();
          if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
          {
            obj.Type = (GoalType)ClassCreator.StaticObjects[tmpID];
          }
          else
          {
            obj.Type = null;
          }
          return;
        }
        // Handles a second reference to an object that appeared earlier in the same stream. It
        // returns the instance built the first time rather than reading its body again.
        if(br.ContainReadObject(classFieldType))
        {
          obj.Type = (GoalType)br.GetReadObject(classFieldType);
          return;
        }
        // An unknown class name makes the as-cast yield null. In that case nothing is registered
        // and the object body is not read.
        obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
        if(obj.Type != null)
        {
          // The new object is registered before its body is read, so references back to it from
          // inside that body resolve to this instance.
          br.AddToReadObject(classFieldType, obj.Type);
          obj.Type.DeserializeBinVersionSafe(br);
        }
      };
      // The enum value is stored as its Int32 number, so renaming members does not break old data,
      // but renumbering them does.
      ReadField[Utils.GetHash("State", "eGoalState")] = ReadField[Utils.GetHash(3977639655792590315L, 6211424945172789555L)] = (br, obj) =>
      {
        obj.State = (eGoalState)br.ReadInt32();
      };
      ReadField[Utils.GetHash("CurrentValue", "int")] = ReadField[Utils.GetHash(3320871798127540075L, 1L)] = (br, obj) =>
      {
        obj.CurrentValue = br.ReadInt32();
      };
      // Same marker scheme as Type, applied to Item.
      ReadField[Utils.GetHash("Item", "clItemType")] = ReadField[Utils.GetHash(8013889580031968044L, 1405742100731796767L)] = (br, obj) =>
      {
        int classFieldType = br.ReadInt32();
        if(classFieldType == -1)
        {
          obj.Item = null;
          return;
        }
        if(classFieldType == -2)
        {
          long tmpID = br.ReadInt64();
          if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
          {
            obj.Item = (clItemType)ClassCreator.StaticObjects[tmpID];
          }
          else
          {
            obj.Item = null;
          }
          return;
        }
        if(br.ContainReadObject(classFieldType))
        {
          obj.Item = (clItemType)br.GetReadObject(classFieldType);
          return;
        }
        obj.Item = ClassCreator.Create(br.ReadString()) as clItemType;
        if(obj.Item != null)
        {
          br.AddToReadObject(classFieldType, obj.Item);
          obj.Item.DeserializeBinVersionSafe(br);
        }
      };
      // Same marker scheme as Type, applied to ItemGroup.
      ReadField[Utils.GetHash("ItemGroup", "clItemGroup")] = ReadField[Utils.GetHash(3906606748005467266L, 6719989662309351103L)] = (br, obj) =>
      {
        int classFieldType = br.ReadInt32();
        if(classFieldType == -1)
        {
          obj.ItemGroup = null;
          return;
        }
        if(classFieldType == -2)
        {
          long tmpID = br.ReadInt64();
          if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
          {
            obj.ItemGroup = (clItemGroup)ClassCreator.StaticObjects[tmpID];
          }
          else
          {
            obj.ItemGroup = null;
          }
          return;
        }
        if(br.ContainReadObject(classFieldType))
        {
          obj.ItemGroup = (clItemGroup)br.GetReadObject(classFieldType);
          return;
        }
        obj.ItemGroup = ClassCreator.Create(br.ReadString()) as clItemGroup;
        if(obj.ItemGroup != null)
        {
          br.AddToReadObject(classFieldType, obj.ItemGroup);
          obj.ItemGroup.DeserializeBinVersionSafe(br);
        }
      };
    }

    /// <summary>
    /// Used by the deserializers and UnPack. The fields stay at their defaults until those fill
    /// them.
    /// </summary>
    public ConsumeItemGoal()
    {
      if(OnObjectCreated != null)
      {
        OnObjectCreated(this);
      }
    }

    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      // goInDeep is always passed as false, whatever the caller asked for.
      base.GetFieldList(list, false);
    }

    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~ConsumeItemGoal()
    {
    }

    /// <summary>
    /// Shallow copy: all three references are shared with the source, and the pack bookkeeping and
    /// static ID are left untouched. A null source leaves this object as it was.
    /// </summary>
    public void CopyFrom(ConsumeItemGoal obj)
    {
      if(obj == null)
      {

        return;
      }
      this.Type = obj.Type;
      this.State = obj.State;
      this.CurrentValue = obj.CurrentValue;
      this.Item = obj.Item;
      this.ItemGroup = obj.ItemGroup;
    }

    /// <summary>
    /// Copies deeply except for registered static objects. A Type, Item or ItemGroup found in
    /// ClassCreator.StaticObjects is shared by reference, and any other is cloned through its own
    /// copy constructor. The copy is not subscribed to consumption events and does not raise
    /// OnObjectCreated.
    /// </summary>
    public ConsumeItemGoal(ConsumeItemGoal obj)
    {
      if(obj == null)
      {

        return;
      }
      if(obj.Type != null)
      {
        if(ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
        {
          this.Type = obj.Type;
        }
        else
        {
          this.Type = new GoalType(obj.Type);
        }
      }
      else
      {
        this.Type = null;
      }
      this.State = obj.State;
      this.CurrentValue = obj.CurrentValue;
      if(obj.Item != null)
      {
        if(ClassCreator.StaticObjects.ContainsKey(obj.Item.Static_ObjectID))
        {
          this.Item = obj.Item;
        }
        else
        {
          this.Item = new clItemType(obj.Item);
        }
      }
      else
      {
        this.Item = null;
      }
      if(obj.ItemGroup != null)
      {
        if(ClassCreator.StaticObjects.ContainsKey(obj.ItemGroup.Static_ObjectID))
        {
          this.ItemGroup = obj.ItemGroup;
        }
        else
        {
          this.ItemGroup = new clItemGroup(obj.ItemGroup);
        }
      }
      else
      {
        this.ItemGroup = null;
      }
    }

    /// <summary>
    /// Clears the referenced Item and ItemGroup themselves before the base state. Any other goal
    /// that holds the same instances sees the change.
    /// </summary>
    public override void Clear()
    {
      if(this.Item != null) this.Item.Clear();
      if(this.ItemGroup != null) this.ItemGroup.Clear();
      base.Clear();
    }

    public ConsumeItemGoal Clone()
    {
      return new ConsumeItemGoal(this);
    }

    public object CloneObject()
    {
      return new ConsumeItemGoal(this);
    }

    public Goal CloneParent()
    {
      return new ConsumeItemGoal(this);
    }

    /// <summary>
    /// Starts a fresh pack pass, using the current tick count as the pass ID so that Pack_ID values
    /// left from earlier passes do not match. The returned list holds this object's dictionary
    /// first, followed by those of nested objects.
    /// </summary>
    public override List<Dictionary<string, object>> PackObject()
    {
      List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
      long packID = DateTime.Now.Ticks;
      this.Pack(packList, packID);
      return packList;
    }

    /// <summary>
    /// Returns a "ClassName#number" reference string. A registered static object yields its static
    /// ID and is not expanded. An object already packed in this pass yields its Pack_Num. Otherwise
    /// a new dictionary is appended and its number is returned.
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string cmdName = this.GetType().Name;
      if(this.Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
      {
        return cmdName + "#" + this.Static_ObjectID;
      }
      else if(this.Pack_ID == packID)
      {
        return cmdName + "#" + this.Pack_Num.ToString();
      }
      Dictionary<string, object> dic = new Dictionary<string, object>();
      // The dictionary is added and Pack_ID/Pack_Num are recorded before any child is packed. A
      // cycle that leads back here therefore returns a reference instead of recursing forever.
      int num = Global.AddItem<Dictionary<string, object>>(packList, dic);
      this.Pack_ID = packID;
      this.Pack_Num = num;
      dic["Pack_Num"] = num;
      if(this.Type != null)
      {
        dic["Type"] = this.Type.Pack(packList, packID);
      }
      // Zero State and zero CurrentValue are left out. UnPack then keeps the defaults of a newly
      // built object for them.
      if(this.State != 0)
      {
        dic["State"] = this.State;
      }
      if(this.CurrentValue != 0)
      {
        dic["CurrentValue"] = this.CurrentValue;
      }
      if(this.Item != null)
      {
        dic["Item"] = this.Item.Pack(packList, packID);
      }
      if(this.ItemGroup != null)
      {
        dic["ItemGroup"] = this.ItemGroup.Pack(packList, packID);
      }
      return cmdName + "#" + num.ToString();
    }

    /// <summary>
    /// Rebuilds from entry 0 of a list made by PackObject. It returns null for a null or empty
    /// list, or when the first entry is null.
    /// </summary>
    public static ConsumeItemGoal UnPackObject(List<Dictionary<string, object>> packList)
    {
      if(packList != null && packList.Count > 0 && packList[0] != null)
      {
        var objList = new Dictionary<int, object>();
        return (ConsumeItemGoal)UnPack(packList, 0L, objList);
      }
      return null;
    }

    /// <summary>
    /// An id with any bit set above the low 32 is treated as a static object ID and looked up in
    /// ClassCreator.StaticObjects, giving null if it is absent. Otherwise the id is an index into
    /// packList, and an index past the end yields null.
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      if((id >> 32) != 0L)
      {
        if(ClassCreator.StaticObjects.ContainsKey(id))
        {
          return ClassCreator.StaticObjects[id];
        }
        return null;
      }
      int index = (int)id;
      object resObject;
      if(objList.TryGetValue(index, out resObject))
      {
        return resObject;
      }
      if(index < packList.Count)
      {
        var dic = packList[index];
        var obj = new ConsumeItemGoal();
        // The object is recorded in objList before its fields are unpacked. Nested references back
        // to this index then get this instance, which is what allows cycles.
        objList[index] = obj;
        if(dic.TryGetValue("Pack_Num", out resObject))
        {
          obj.Pack_Num = Convert.ToInt32(resObject);
        }
        if(dic.TryGetValue("Type", out resObject))
        {
          obj.Type = (GoalType)ClassCreator.UnPack(resObject, packList, objList);
        }
        if(dic.TryGetValue("State", out resObject))
        {
          eGoalState state = eGoalState.Started;
          if(dic.TryGetValue("State", out resObject))
          {
            // The boxed value is turned into a string and parsed by name or number. If the parse
            // fails, TryParse leaves the enum's default value rather than Started.
            Enum.TryParse(Convert.ToString(resObject), out state);
          }
          obj.State = state;
        }
        if(dic.TryGetValue("CurrentValue", out resObject))
        {
          obj.CurrentValue = Convert.ToInt32(resObject);
        }
        if(dic.TryGetValue("Item", out resObject))
        {
          obj.Item = (clItemType)ClassCreator.UnPack(resObject, packList, objList);
        }
        if(dic.TryGetValue("ItemGroup", out resObject))
        {
          obj.ItemGroup = (clItemGroup)ClassCreator.UnPack(resObject, packList, objList);
        }
        return obj;
      }
      return null;
    }

    public override void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, this.SerializeBin());
    }

    public override void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
    }

    /// <summary>
    /// Writes the class name and then the fields in a fixed order with no field tags. Readers must
    /// therefore use exactly the same order and field set.
    /// </summary>
    public override byte[] SerializeBin()
    {
      using(var bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }

    public override byte[] SerializeBinZip()
    {
      using(var bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Layout after the class name: a Type marker, the Int32 State, the Int32 CurrentValue, an Item
    /// marker and an ItemGroup marker. A marker is -1 for null, -2 followed by the static ID, or a
    /// hash ID, followed by the object's own body only the first time that hash appears in this
    /// writer.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
      bw.Write("ConsumeItemGoal");
      if(this.Type == null)
      {
        bw.Write(-1);
      }
      else
      {
        if(this.Type.Static_ObjectID != 0L)
        {
          bw.Write(-2);
          bw.Write(this.Type.Static_ObjectID);
        }
        else
        {
          var hashID = this.Type.HashID;
          bw.Write(hashID);
          // The writer remembers which hash IDs it has already saved. A second reference to the
          // same object writes only its hash, which the reader resolves through its read-object
          // table.
          if(!bw.ContainSavedObject(hashID))
          {
            bw.AddToSaveObject(hashID);
            this.Type.SerializeBin(bw);
          }
        }
      }
      bw.Write((int)this.State);
      bw.Write(this.CurrentValue);
      if(this.Item == null)
      {
        bw.Write(-1);
      }
      else
      {
        if(this.Item.Static_ObjectID != 0L)
        {
          bw.Write(-2);
          bw.Write(this.Item.Static_ObjectID);
        }
        else
        {
          var hashID = this.Item.HashID;
          bw.Write(hashID);
          if(!bw.ContainSavedObject(hashID))
          {
            bw.AddToSaveObject(hashID);
            this.Item.SerializeBin(bw);
          }
        }
      }
      if(this.ItemGroup == null)
      {
        bw.Write(-1);
      }
      else
      {
        if(this.ItemGroup.Static_ObjectID != 0L)
        {
          bw.Write(-2);
          bw.Write(this.ItemGroup.Static_ObjectID);
        }
        else
        {
          var hashID = this.ItemGroup.HashID;
          bw.Write(hashID);
          if(!bw.ContainSavedObject(hashID))
          {
            bw.AddToSaveObject(hashID);
            this.ItemGroup.SerializeBin(bw);
          }
        }
      }
    }

    public override void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
    }

    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
    }

    public override byte[] SerializeBinVersionSafe()
    {
      using(var bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }

    public override byte[] SerializeBinVersionSafeZip()
    {
      using(var bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Writes the class name, a field count of 5, then per field two key hashes, a position
    /// placeholder and the value. After each value the placeholder is patched with the end position
    /// so a reader can skip that field. For example, a placeholder written at 40 for a value ending
    /// at 48 gets 48 stored at 40, and writing resumes at 48.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("ConsumeItemGoal");
      // This count must equal the number of field blocks written below. The reader loops exactly
      // that many times.
      bw.Write(5);
      // The two keys match the two keys each ReadField entry is registered under. A reader can
      // therefore find a field by either key.
      bw.Write(Utils.GetHash(6779637976549892282L, 9085480397218846712L));
      bw.Write(Utils.GetHash("Type", "GoalType"));
      // The current position is written as a placeholder and overwritten after the value is
      // written.
      var curPos = bw.Position;
      bw.Write(curPos);

      if(this.Type == null)
      {
        bw.Write(-1);
      }
      else
      {
        if(this.Type.Static_ObjectID != 0L)
        {
          bw.Write(-2);
          bw.Write(this.Type.Static_ObjectID);
        }
        else
        {
          int hashID = this.Type.HashID;
          bw.Write(hashID);
          if(!bw.ContainSavedObject(hashID))
          {
            bw.AddToSaveObject(hashID);
            this.Type.SerializeBinVersionSafe(bw);
          }
        }
      }
      // Seeks back to the placeholder, stores the position just past the value, then returns to
      // the end so the next field continues from there.
      var nextPos = bw.Position;
      bw.Position = curPos;
      bw.Write(nextPos);
      bw.Position = nextPos;
      bw.Write(Utils.GetHash(3977639655792590315L, 6211424945172789555L));
      bw.Write(Utils.GetHash("State", "eGoalState"));
      curPos = bw.Position;
      bw.Write(curPos);
      bw.Write((int)this.State);
      nextPos = bw.Position;
      bw.Position = curPos;
      bw.Write(nextPos);
      bw.Position = nextPos;
      bw.Write(Utils.GetHash(3320871798127540075L, 1L));
      bw.Write(Utils.GetHash("CurrentValue", "int"));
      curPos = bw.Position;
      bw.Write(curPos);
      bw.Write(this.CurrentValue);
      nextPos = bw.Position;
      bw.Position = curPos;
      bw.Write(nextPos);
      bw.Position = nextPos;
      bw.Write(Utils.GetHash(8013889580031968044L, 1405742100731796767L));
      bw.Write(Utils.GetHash("Item", "clItemType"));
      curPos = bw.Position;
      bw.Write(curPos);

      if(this.Item == null)
      {
        bw.Write(-1);
      }
      else
      {
        if(this.Item.Static_ObjectID != 0L)
        {
          bw.Write(-2);
          bw.Write(this.Item.Static_ObjectID);
        }
        else
        {
          int hashID = this.Item.HashID;
          bw.Write(hashID);
          if(!bw.ContainSavedObject(hashID))
          {
            bw.AddToSaveObject(hashID);
            this.Item.SerializeBinVersionSafe(bw);
          }
        }
      }
      nextPos = bw.Position;
      bw.Position = curPos;
      bw.Write(nextPos);
      bw.Position = nextPos;
      bw.Write(Utils.GetHash(3906606748005467266L, 6719989662309351103L));
      bw.Write(Utils.GetHash("ItemGroup", "clItemGroup"));
      curPos = bw.Position;
      bw.Write(curPos);

      if(this.ItemGroup == null)
      {
        bw.Write(-1);
      }
      else
      {
        if(this.ItemGroup.Static_ObjectID != 0L)
        {
          bw.Write(-2);
          bw.Write(this.ItemGroup.Static_ObjectID);
        }
        else
        {
          int hashID = this.ItemGroup.HashID;
          bw.Write(hashID);
          if(!bw.ContainSavedObject(hashID))
          {
            bw.AddToSaveObject(hashID);
            this.ItemGroup.SerializeBinVersionSafe(bw);
          }
        }
      }
      nextPos = bw.Position;
      bw.Position = curPos;
      bw.Write(nextPos);
      bw.Position = nextPos;
    }

    public override void DeserializeFromBinFile(string fileName)
    {
      if(File.Exists(fileName))
      {
        this.DeserializeBin(File.ReadAllBytes(fileName));
      }
    }

    public override void DeserializeFromBinFileZip(string fileName)
    {
      if(File.Exists(fileName))
      {
        this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    public override void DeserializeBin(byte[] data)
    {
      using(var br = new GBufferReader(data))
      {
        this.DeserializeBin(br);
      }
    }

    public override void DeserializeBinZip(byte[] data)
    {
      using(var br = new GBufferReader(Utils.DecompressData(data)))
      {
        this.DeserializeBin(br);
      }
    }

    /// <summary>
    /// Reads the plain binary layout from the Type marker onward, in the same order SerializeBin
    /// writes the fields. The leading class name is not read here.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
      int classFieldType = 0;
      classFieldType = br.ReadInt32();
      if(classFieldType == -1)
      {
        this.Type = null;
      }
      else
      {
        if(classFieldType == -2)
        {
          long tmpID = br.ReadInt64();
          if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
          {
            this.Type = (GoalType)ClassCreator.StaticObjects[tmpID];
          }
          else
          {
            this.Type = null;
          }
        }
        else
        {
          if(br.ContainReadObject(classFieldType))
          {
            this.Type = (GoalType)br.GetReadObject(classFieldType);
          }
          else
          {
            this.Type = ClassCreator.Create(br.ReadString()) as GoalType;
            if(this.Type != null)
            {
              br.AddToReadObject(classFieldType, this.Type);
              // Nested objects that are not yet known are filled through their version-safe
              // reader, as the ReadField delegates also do.
              this.Type.DeserializeBinVersionSafe(br);
            }
          }
        }
      }
      this.State = (eGoalState)br.ReadInt32();
      this.CurrentValue = br.ReadInt32();
      classFieldType = br.ReadInt32();
      if(classFieldType == -1)
      {
        this.Item = null;
      }
      else
      {
        if(classFieldType == -2)
        {
          long tmpID = br.ReadInt64();
          if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
          {
            this.Item = (clItemType)ClassCreator.StaticObjects[tmpID];
          }
          else
          {
            this.Item = null;
          }
        }
        else
        {
          if(br.ContainReadObject(classFieldType))
          {
            this.Item = (clItemType)br.GetReadObject(classFieldType);
          }
          else
          {
            this.Item = ClassCreator.Create(br.ReadString()) as clItemType;
            if(this.Item != null)
            {
              br.AddToReadObject(classFieldType, this.Item);
              this.Item.DeserializeBinVersionSafe(br);
            }
          }
        }
      }
      classFieldType = br.ReadInt32();
      if(classFieldType == -1)
      {
        this.ItemGroup = null;
      }
      else
      {
        if(classFieldType == -2)
        {
          long tmpID = br.ReadInt64();
          if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
          {
            this.ItemGroup = (clItemGroup)ClassCreator.StaticObjects[tmpID];
          }
          else
          {
            this.ItemGroup = null;
          }
        }
        else
        {
          if(br.ContainReadObject(classFieldType))
          {
            this.ItemGroup = (clItemGroup)br.GetReadObject(classFieldType);
          }
          else
          {
            this.ItemGroup = ClassCreator.Create(br.ReadString()) as clItemGroup;
            if(this.ItemGroup != null)
            {
              br.AddToReadObject(classFieldType, this.ItemGroup);
              this.ItemGroup.DeserializeBinVersionSafe(br);
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds a new goal and fills it with DeserializeBin. The result is not subscribed to
    /// consumption events.
    /// </summary>
    public static ConsumeItemGoal DeserializeObject(byte[] data)
    {
      using(var br = new GBufferReader(data))
      {
        return DeserializeObject(br);
      }
    }

    public static ConsumeItemGoal DeserializeObject(GBufferReader br)
    {
      var obj = new ConsumeItemGoal();
      obj.DeserializeBin(br);
      return obj;
    }

    /// <summary>
    /// Reads the field count and then that many tagged fields. The class name written before the
    /// count is read by the caller, as the ReadField delegates do with
    /// ClassCreator.Create(br.ReadString()). Any exception is logged and turns the result into
    /// false, and fields read before the failure keep their new values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool res = true;
      try
      {
        int numFields = br.ReadInt32();
        for(int i = 0; i < numFields; i++)
        {
          this.DeserializeFieldVersionSafe(br);
        }
      }
      catch(Exception e)
      {
        res = false;
        Error.AddError(e.Message, "");
      }
      return res;
    }

    /// <summary>
    /// Looks the field up by its first key, then by its second, and skips unknown fields by seeking
    /// to the stored end position. A handler that is found reads the value itself without seeking,
    /// so it must consume exactly what the writer wrote for that field.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      var hashName = br.ReadString();
      var hashID = br.ReadString();
      var nextPos = br.ReadInt32();
      if(ConsumeItemGoal.ReadField.ContainsKey(hashName))
      {
        ConsumeItemGoal.ReadField[hashName](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashID ConsumeItemGoal." + hashID + " not found. Try load by hashName...", "");
      if(ConsumeItemGoal.ReadField.ContainsKey(hashID))
      {
        ConsumeItemGoal.ReadField[hashID](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashName ConsumeItemGoal." + hashID + " not found. Goto next field.", "");
      br.Position = nextPos;
    }

    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if(File.Exists(fileName))
      {
        this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if(File.Exists(fileName))
      {
        this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }

    public override void DeserializeBinVersionSafe(byte[] data)
    {
      using(var br = new GBufferReader(data))
      {
        this.DeserializeBinVersionSafe(br);
      }
    }

    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      using(var br = new GBufferReader(Utils.DecompressData(data)))
      {
        this.DeserializeBinVersionSafe(br);
      }
    }

    public static ConsumeItemGoal DeserializeObjectVersionSafe(byte[] data)
    {
      using(var br = new GBufferReader(data))
      {
        return DeserializeObjectVersionSafe(br);
      }
    }

    /// <summary>
    /// Builds a new goal and fills it from the version-safe stream. The result is not subscribed to
    /// consumption events.
    /// </summary>
    public static ConsumeItemGoal DeserializeObjectVersionSafe(GBufferReader br)
    {
      var obj = new ConsumeItemGoal();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }

    /// <summary>
    /// Counts the items Save will write, for progress reporting. It adds one for the object's open
    /// item, one per non-zero State or CurrentValue, and one per reference that is static or
    /// already counted. Objects met for the first time are counted by recursing into them, and one
    /// more is added for the end item.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue += 1;
      if(this.Type != null)
      {
        if(this.Type.GoalType_ObjectID != 0L)
        {
          pc.IncMax(1);
        }
        else if(!pc.ObjSet.Contains(Type.GetHashCode()))
        {
          pc.ObjSet.Add(Type.GetHashCode());
          this.Type.CalcMaxSize(pc);
        }
        else
        {
          pc.IncMax(1);
        }
      }
      if(this.State != 0)
      {
        pc.IncMax(1);
      }
      if(this.CurrentValue != 0)
      {
        pc.IncMax(1);
      }
      if(this.Item != null)
      {
        if(this.Item.clItemType_ObjectID != 0L)
        {
          pc.IncMax(1);
        }
        else if(!pc.ObjSet.Contains(Item.GetHashCode()))
        {
          pc.ObjSet.Add(Item.GetHashCode());
          this.Item.CalcMaxSize(pc);
        }
        else
        {
          pc.IncMax(1);
        }
      }
      if(this.ItemGroup != null)
      {
        if(this.ItemGroup.clItemGroup_ObjectID != 0L)
        {
          pc.IncMax(1);
        }
        else if(!pc.ObjSet.Contains(ItemGroup.GetHashCode()))
        {
          pc.ObjSet.Add(ItemGroup.GetHashCode());
          this.ItemGroup.CalcMaxSize(pc);
        }
        else
        {
          pc.IncMax(1);
        }
      }
      pc.MaxValue += 1;
    }

    /// <summary>
    /// Saves into a buffer first and writes the file only after the whole item stream is complete.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if(prg != null) this.CalcMaxSize(prg);
      byte[] buffer = null;
      using(var fs = new FileStringSaver(prg))
      {
        this.Save(fs, "ConsumeItemGoal", "2E370E127E0280B2", ((uint)this.GetHashCode()).ToString(), "");
        buffer = fs.ToArray();
      }
      File.WriteAllBytes(fileName, buffer);
    }

    /// <summary>
    /// Streams the items straight to the file through FileStringSaver instead of buffering them.
    /// </summary>
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if(prg != null) this.CalcMaxSize(prg);
      using(var fs = new FileStringSaver(fileName, prg))
      {
        this.Save(fs, "ConsumeItemGoal", "2E370E127E0280B2", ((uint)this.GetHashCode()).ToString(), "");
      }
    }

    /// <summary>
    /// Writes an 'O' open item, one 'P' item per field, and an 'E' end item carrying objName and
    /// objID. The open item carries class and field IDs only when objID is non-empty. A static
    /// reference is a 'P' item with a StaticID, the first occurrence of another object is a nested
    /// Save, and a repeat is a 'P' item with the hash alone.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      if(objID != "")
      {
        fs.Write(new FSItem('O')
        {
          Name = objName,
          FieldType = "Class",
          ClassID = "2E370E127E0280B2",
          FieldID = objID,
          KeyValue = key,
          Hash = objHash
        });
      }
      else
      {
        fs.Write(new FSItem('O')
        {
          Name = objName,
          KeyValue = key,
          Hash = objHash
        });
      }
      if(this.Type != null)
      {
        if(this.Type.GoalType_ObjectID != 0L)
        {
          fs.Write(new FSItem('P')
          {
            Name = "Type",
            ClassID = "7E161C48CA0117F8",
            FieldType = "Class",
            FieldID = "5E161CD1D20120BA",
            StaticID = this.Type.GoalType_ObjectID.ToString()
          });
        }
        else if(!fs.ObjSet.Contains(Type.GetHashCode()))
        {
          // The hash is added to ObjSet before the nested save, so a reference back to the same
          // object from inside it is written as a hash-only 'P' item.
          fs.ObjSet.Add(Type.GetHashCode());
          this.Type.Save(fs, "Type", "5E161CD1D20120BA", ((uint)this.Type.GetHashCode()).ToString(), "");
        }
        else
        {
          fs.Write(new FSItem('P')
          {
            Name = "Type",
            Hash = ((uint)this.Type.GetHashCode()).ToString(),
            ClassID = "7E161C48CA0117F8",
            FieldType = "Class",
            FieldID = "5E161CD1D20120BA"
          });
        }
      }
      // Zero State and zero CurrentValue are not written. Load then leaves those fields as they
      // were.
      if(this.State != 0)
      {
        fs.Write(new FSItem('P')
        {
          Name = "State",
          FieldID = "37336A3148063DEB",
          FieldType = "Enum",
          ClassID = "56336A13FE063933",
          Value = this.State.ToString()
        });
      }
      if(this.CurrentValue != 0)
      {
        fs.Write(new FSItem('P')
        {
          Name = "CurrentValue",
          FieldType = "Int",
          FieldID = "2E161B4E4001376B",
          Value = this.CurrentValue.ToString()
        });
      }
      if(this.Item != null)
      {
        if(this.Item.clItemType_ObjectID != 0L)
        {
          fs.Write(new FSItem('P')
          {
            Name = "Item",
            ClassID = "138232FE1FEE1D1F",
            FieldType = "Class",
            FieldID = "6F370E1D1702832C",
            StaticID = this.Item.clItemType_ObjectID.ToString()
          });
        }
        else if(!fs.ObjSet.Contains(Item.GetHashCode()))
        {
          fs.ObjSet.Add(Item.GetHashCode());
          this.Item.Save(fs, "Item", "6F370E1D1702832C", ((uint)this.Item.GetHashCode()).ToString(), "");
        }
        else
        {
          fs.Write(new FSItem('P')
          {
            Name = "Item",
            Hash = ((uint)this.Item.GetHashCode()).ToString(),
            ClassID = "138232FE1FEE1D1F",
            FieldType = "Class",
            FieldID = "6F370E1D1702832C"
          });
        }
      }
      if(this.ItemGroup != null)
      {
        if(this.ItemGroup.clItemGroup_ObjectID != 0L)
        {
          fs.Write(new FSItem('P')
          {
            Name = "ItemGroup",
            ClassID = "5D4232FE6C3EFEBF",
            FieldType = "Class",
            FieldID = "36370E23A4028482",
            StaticID = this.ItemGroup.clItemGroup_ObjectID.ToString()
          });
        }
        else if(!fs.ObjSet.Contains(ItemGroup.GetHashCode()))
        {
          fs.ObjSet.Add(ItemGroup.GetHashCode());
          this.ItemGroup.Save(fs, "ItemGroup", "36370E23A4028482", ((uint)this.ItemGroup.GetHashCode()).ToString(), "");
        }
        else
        {
          fs.Write(new FSItem('P')
          {
            Name = "ItemGroup",
            Hash = ((uint)this.ItemGroup.GetHashCode()).ToString(),
            ClassID = "5D4232FE6C3EFEBF",
            FieldType = "Class",
            FieldID = "36370E23A4028482"
          });
        }
      }
      fs.Write(new FSItem('E')
      {
        Name = objName,
        FieldID = objID
      });
    }

    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if(File.Exists(fileName))
      {
        using(var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
        {
          this.Load(fs);
        }
      }
    }

    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if(File.Exists(fileName))
      {
        using(var fs = new FileStringLoader(fileName, prg))
        {
          this.Load(fs);
        }
      }
    }

    /// <summary>
    /// Reads items until this object's 'E' item and dispatches each on its FieldID, so fields may
    /// come in any order. An item whose FieldID matches no case is ignored.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {
      while(!sr.EndFile)
      {
        var item = sr.Read();
        if(item.Mode == 'E')
        {
          return;
        }
        switch(item.FieldID)
        {
          case "5E161CD1D20120BA":
            {
              var field = item;
              if(item.FieldType == "Class" && item.ClassID == "7E161C48CA0117F8")
              {
                if(field.Mode != 'E' || field.FieldID != "5E161CD1D20120BA")
                {
                  long tmpID = 0L;
                  uint hashID = 0u;
                  GoalType obj = null;
                  // A non-zero static ID that is registered wins outright. A static ID that is
                  // missing or unknown falls through to the hash lookup.
                  if(!string.IsNullOrEmpty(field.StaticID) && (field.StaticID != "0"))
                  {
                    long.TryParse(field.StaticID, out tmpID);
                  }
                  if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
                  {
                    obj = (GoalType)ClassCreator.StaticObjects[tmpID];
                  }
                  else
                  {
                    if(!string.IsNullOrEmpty(field.Hash) && (field.Hash != "0"))
                    {
                      uint.TryParse(field.Hash, out hashID);
                    }
                    // A hash seen earlier in the loader reuses that instance. A 'P' item with an
                    // unknown hash leaves the field null, because only an 'O' item has a body to
                    // load.
                    if(hashID != 0u && sr.Exists(hashID))
                    {
                      obj = (GoalType)sr.Objects[hashID];
                    }
                    else if(field.Mode != 'P')
                    {
                      obj = new GoalType();
                      if(hashID != 0u)
                      {
                        // The new object is registered under its hash before its body is loaded,
                        // so references inside that body resolve to it.
                        sr.Objects[hashID] = obj;
                      }
                      obj.Load(sr);
                    }
                  }
                  this.Type = obj;
                  continue;
                }
              }
              else
              {
                // A field whose type or class ID does not match is skipped by reading items up to
                // the 'E' item with the same FieldID. The loop also stops at end of file.
                if(field.Mode != 'E' || (field.Mode == 'E' && field.FieldID != "5E161CD1D20120BA"))
                {
                  do
                  {
                    field = sr.Read();
                    if(field.Mode == 'E' && field.FieldID == "5E161CD1D20120BA")
                    {
                      break;
                    }
                  }
                  while(!sr.EndFile);
                  continue;
                }
              }
              continue;
            }
          case "37336A3148063DEB":
            {
              var field = item;
              if(item.FieldType == "Enum" && item.ClassID == "56336A13FE063933")
              {
                if(field.Mode != 'E' || field.FieldID != "37336A3148063DEB")
                {
                  // An empty value keeps Started. A failed parse leaves the enum's default value.
                  eGoalState obj = eGoalState.Started;
                  if(!string.IsNullOrEmpty(field.Value))
                  {
                    Enum.TryParse(field.Value, out obj);
                  }
                  this.State = obj;
                  continue;
                }
              }
              else
              {
                if(field.Mode != 'E' || (field.Mode == 'E' && field.FieldID != "37336A3148063DEB"))
                {
                  do
                  {
                    field = sr.Read();
                    if(field.Mode == 'E' && field.FieldID == "37336A3148063DEB")
                    {
                      break;
                    }
                  }
                  while(!sr.EndFile);
                  continue;
                }
              }
              continue;
            }
          case "2E161B4E4001376B":
            {
              var field = item;
              if(item.FieldType == "Int")
              {
                if(field.Mode != 'E' || field.FieldID != "2E161B4E4001376B")
                {
                  // The value is converted through AsInt, and no range check is made here.
                  this.CurrentValue = field.AsInt();
                  continue;
                }
              }
              else
              {
                if(field.Mode != 'E' || (field.Mode == 'E' && field.FieldID != "2E161B4E4001376B"))
                {
                  do
                  {
                    field = sr.Read();
                    if(field.Mode == 'E' && field.FieldID == "2E161B4E4001376B")
                    {
                      break;
                    }
                  }
                  while(!sr.EndFile);
                  continue;
                }
              }
              continue;
            }
          case "6F370E1D1702832C":
            {
              var field = item;
              if(item.FieldType == "Class" && item.ClassID == "138232FE1FEE1D1F")
              {
                if(field.Mode != 'E' || field.FieldID != "6F370E1D1702832C")
                {
                  long tmpID = 0L;
                  uint hashID = 0u;
                  clItemType obj = null;
                  if(!string.IsNullOrEmpty(field.StaticID) && (field.StaticID != "0"))
                  {
                    long.TryParse(field.StaticID, out tmpID);
                  }
                  if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
                  {
                    obj = (clItemType)ClassCreator.StaticObjects[tmpID];
                  }
                  else
                  {
                    if(!string.IsNullOrEmpty(field.Hash) && (field.Hash != "0"))
                    {
                      uint.TryParse(field.Hash, out hashID);
                    }
                    if(hashID != 0u && sr.Exists(hashID))
                    {
                      obj = (clItemType)sr.Objects[hashID];
                    }
                    else if(field.Mode != 'P')
                    {
                      obj = new clItemType();
                      if(hashID != 0u)
                      {
                        sr.Objects[hashID] = obj;
                      }
                      obj.Load(sr);
                    }
                  }
                  this.Item = obj;
                  continue;
                }
              }
              else
              {
                if(field.Mode != 'E' || (field.Mode == 'E' && field.FieldID != "6F370E1D1702832C"))
                {
                  do
                  {
                    field = sr.Read();
                    if(field.Mode == 'E' && field.FieldID == "6F370E1D1702832C")
                    {
                      break;
                    }
                  }
                  while(!sr.EndFile);
                  continue;
                }
              }
              continue;
            }
          case "36370E23A4028482":
            {
              var field = item;
              if(item.FieldType == "Class" && item.ClassID == "5D4232FE6C3EFEBF")
              {
                if(field.Mode != 'E' || field.FieldID != "36370E23A4028482")
                {
                  long tmpID = 0L;
                  uint hashID = 0u;
                  clItemGroup obj = null;
                  if(!string.IsNullOrEmpty(field.StaticID) && (field.StaticID != "0"))
                  {
                    long.TryParse(field.StaticID, out tmpID);
                  }
                  if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
                  {
                    obj = (clItemGroup)ClassCreator.StaticObjects[tmpID];
                  }
                  else
                  {
                    if(!string.IsNullOrEmpty(field.Hash) && (field.Hash != "0"))
                    {
                      uint.TryParse(field.Hash, out hashID);
                    }
                    if(hashID != 0u && sr.Exists(hashID))
                    {
                      obj = (clItemGroup)sr.Objects[hashID];
                    }
                    else if(field.Mode != 'P')
                    {
                      obj = new clItemGroup();
                      if(hashID != 0u)
                      {
                        sr.Objects[hashID] = obj;
                      }
                      obj.Load(sr);
                    }
                  }
                  this.ItemGroup = obj;
                }
              }
              else
              {
                if(field.Mode != 'E' || (field.Mode == 'E' && field.FieldID != "36370E23A4028482"))
                {
                  do
                  {
                    field = sr.Read();
                    if(field.Mode == 'E' && field.FieldID == "36370E23A4028482")
                    {
                      break;
                    }
                  }
                  while(!sr.EndFile);
                }
              }
              continue;
            }
        }
      }
    }

    /// <summary>
    /// Parses the text, reads the root's "ConsumeItemGoal" object and applies it only if it has
    /// fields. The root is freed in every case, including when applying throws.
    /// </summary>
    public override void LoadMod(string data)
    {
      using(var sr = new GStringReader(data))
      {
        if(sr.RootObject != null)
        {
          var ri = sr.RootObject.ReadObject("ConsumeItemGoal");
          try
          {
            if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              this.LoadMod(ri);
            }
          }
          catch(Exception e)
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
    /// Patches only the fields present in the mod data and leaves the others as they are.
    /// References given by ValueID are looked up in ClassCreator.AllStaticObjects, and an unknown
    /// or zero ID leaves the current value. Without a ValueID, the existing object is patched in
    /// place.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if(sr == null) return;
      long tmpID = 0L;
      ReadItem ri = null;
      string tmpStr = "";
      if(sr.Exists("Type"))
      {
        ri = sr.ReadObject("Type");
        if(ri != null)
        {
          if(ri.Exists("ValueID"))
          {
            tmpID = ri.ReadInt64("ValueID");
            if(tmpID != 0L && ClassCreator.AllStaticObjects.ContainsKey(tmpID))
            {
              this.Type = (GoalType)ClassCreator.AllStaticObjects[tmpID];
            }
          }
          else
          {
            this.Type.LoadMod(sr);
          }
        }
      }
      // A present but empty State string resets the state to Started. A failed parse leaves the
      // enum's default value.
      if(sr.Exists("State"))
      {
        eGoalState tmpField = eGoalState.Started;
        tmpStr = sr.ReadString("State");
        if(!string.IsNullOrEmpty(tmpStr))
        {
          Enum.TryParse(tmpStr, out tmpField);
        }
        this.State = tmpField;
      }
      if(sr.Exists("CurrentValue"))
      {
        this.CurrentValue = sr.ReadInt32("CurrentValue");
      }
      if(sr.Exists("Item"))
      {
        ri = sr.ReadObject("Item");
        if(ri != null)
        {
          if(ri.Exists("ValueID"))
          {
            tmpID = ri.ReadInt64("ValueID");
            if(tmpID != 0L && ClassCreator.AllStaticObjects.ContainsKey(tmpID))
            {
              this.Item = (clItemType)ClassCreator.AllStaticObjects[tmpID];
            }
          }
          else
          {
            // A missing Item is created first, so the mod can build a new item type from its
            // fields.
            if(this.Item == null) this.Item = new clItemType();
            this.Item.LoadMod(ri);
          }
        }
      }
      if(sr.Exists("ItemGroup"))
      {
        ri = sr.ReadObject("ItemGroup");
        if(ri != null)
        {
          if(ri.Exists("ValueID"))
          {
            tmpID = ri.ReadInt64("ValueID");
            if(tmpID != 0L && ClassCreator.AllStaticObjects.ContainsKey(tmpID))
            {
              this.ItemGroup = (clItemGroup)ClassCreator.AllStaticObjects[tmpID];
            }
          }
          else
          {
            this.ItemGroup.LoadMod(sr);
          }
        }
      }
    }

    public override void InitMod(string data)
    {
      using(var sr = new GStringReader(data))
      {
        if(sr.RootObject != null)
        {
          var ri = sr.RootObject.ReadObject("ConsumeItemGoal");
          try
          {
            if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              this.InitMod(ri);
            }
          }
          catch(Exception e)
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
    /// Unlike LoadMod, this only rebinds the three references by ValueID from AllStaticObjects.
    /// State, CurrentValue and inline object data are ignored.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if(sr == null) return;
      long tmpID = 0L;
      ReadItem ri = null;
      if(sr.Exists("Type"))
      {
        ri = sr.ReadObject("Type");
        if(ri != null)
        {
          if(ri.Exists("ValueID"))
          {
            tmpID = ri.ReadInt64("ValueID");
            if(tmpID != 0L && ClassCreator.AllStaticObjects.ContainsKey(tmpID))
            {
              this.Type = (GoalType)ClassCreator.AllStaticObjects[tmpID];
            }
          }
        }
      }
      if(sr.Exists("Item"))
      {
        ri = sr.ReadObject("Item");
        if(ri != null)
        {
          if(ri.Exists("ValueID"))
          {
            tmpID = ri.ReadInt64("ValueID");
            if(tmpID != 0L && ClassCreator.AllStaticObjects.ContainsKey(tmpID))
            {
              this.Item = (clItemType)ClassCreator.AllStaticObjects[tmpID];
            }
          }
        }
      }
      if(sr.Exists("ItemGroup"))
      {
        ri = sr.ReadObject("ItemGroup");
        if(ri != null)
        {
          if(ri.Exists("ValueID"))
          {
            tmpID = ri.ReadInt64("ValueID");
            if(tmpID != 0L && ClassCreator.AllStaticObjects.ContainsKey(tmpID))
            {
              this.ItemGroup = (clItemGroup)ClassCreator.AllStaticObjects[tmpID];
            }
          }
        }
      }
    }

    /// <summary>
    /// An empty tag name falls back to "ConsumeItemGoal", the name Deserialize and the mod loaders
    /// look for by default.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if(tag_name == "")
      {
        tag_name = "ConsumeItemGoal";
      }
      using(var sw = new GStringWriter())
      {
        this.Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    /// <summary>
    /// Writes a ClassID constant first, which Deserialize compares before filling an object.
    /// References are written as ".ObjectID" for static objects or ".Hash" otherwise, and the
    /// nested object follows only the first time its hash appears in the writer. CurrentValue is
    /// always written, while State is written only when it is non-zero.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if(tag_name == "")
      {
        tag_name = "ConsumeItemGoal";
      }
      if(sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 3330145922050064562L);
      if(this.Type != null)
      {
        if(this.Type.GoalType_ObjectID != 0L)
        {
          sw.WriteField("Type.ObjectID", this.Type.GoalType_ObjectID);
        }
        else
        {
          sw.WriteField("Type.Hash", this.Type.GetHashCode());
          if(!sw.ObjSet.Contains(Type.GetHashCode()))
          {
            this.Type.Serialize(sw, "Type");
            sw.ObjSet.Add(Type.GetHashCode());
          }
        }
      }
      if(this.State != 0)
      {
        sw.WriteField("State", this.State.ToString());
      }
      sw.WriteField("CurrentValue", this.CurrentValue);
      if(this.Item != null)
      {
        if(this.Item.clItemType_ObjectID != 0L)
        {
          sw.WriteField("Item.ObjectID", this.Item.clItemType_ObjectID);
        }
        else
        {
          sw.WriteField("Item.Hash", this.Item.GetHashCode());
          if(!sw.ObjSet.Contains(Item.GetHashCode()))
          {
            this.Item.Serialize(sw, "Item");
            sw.ObjSet.Add(Item.GetHashCode());
          }
        }
      }
      if(this.ItemGroup != null)
      {
        if(this.ItemGroup.clItemGroup_ObjectID != 0L)
        {
          sw.WriteField("ItemGroup.ObjectID", this.ItemGroup.clItemGroup_ObjectID);
        }
        else
        {
          sw.WriteField("ItemGroup.Hash", this.ItemGroup.GetHashCode());
          if(!sw.ObjSet.Contains(ItemGroup.GetHashCode()))
          {
            this.ItemGroup.Serialize(sw, "ItemGroup");
            sw.ObjSet.Add(ItemGroup.GetHashCode());
          }
        }
      }
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when the text has no root or the tagged object is missing or empty. When the
    /// ClassID does not match, it still returns a new goal but leaves it unfilled.
    /// </summary>
    public static ConsumeItemGoal Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if(tag_name == "")
      {
        tag_name = "ConsumeItemGoal";
      }
      using(GStringReader sr = new GStringReader(data))
      {
        if(sr.RootObject != null)
        {
          ReadItem ri = sr.RootObject.ReadObject(tag_name);
          try
          {
            if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
            {
              ConsumeItemGoal res = new ConsumeItemGoal();
              if(ri.ReadInt64("ClassID") == 3330145922050064562L)
              {
                res.Deserialize(ri, isStatic);
              }
              return res;
            }
          }
          catch(Exception e)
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
    /// Resets the three references first, so any reference absent from the data ends up null rather
    /// than keeping an older value.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      this.Type = null;
      this.Item = null;
      this.ItemGroup = null;
      if(sr == null) return;
      int tmpValue = 0;
      long tmpID = 0L;
      string tmpField = "";
      // Registration happens only when isStatic is set, and an ID already in AllStaticObjects is
      // never overwritten. Setting ConsumeItemGoal_ObjectID makes later Pack and binary writes
      // treat this goal as a static reference.
      if(sr.Exists("StaticObjectID") && isStatic)
      {
        this.ConsumeItemGoal_ObjectID = sr.ReadInt64("StaticObjectID");
        if(this.ConsumeItemGoal_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(this.ConsumeItemGoal_ObjectID))
        {
          ClassCreator.AllStaticObjects[this.ConsumeItemGoal_ObjectID] = this;
        }
      }
      // An ObjectID reference that is not in StaticObjects leaves Type null.
      if(sr.Exists("Type.ObjectID"))
      {
        tmpID = sr.ReadInt64("Type.ObjectID");
        if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
        {
          this.Type = (GoalType)ClassCreator.StaticObjects[tmpID];
        }
      }
      else if(sr.Exists("Type") || sr.Exists("Type.Hash"))
      {
        tmpValue = sr.ReadInt32("Type.Hash");
        // A hash already seen by this reader reuses that instance. Otherwise a new object is built
        // from the nested "Type" entry and then recorded under its hash, if the hash is non-zero.
        if(tmpValue != 0 && sr.StringReader.Exists(tmpValue))
        {
          this.Type = (GoalType)sr.StringReader.Objects[tmpValue];
        }
        else
        {
          this.Type = new GoalType();
          ReadItem ri = sr.ReadObject("Type");
          this.Type.Deserialize(ri, isStatic);
          if(tmpValue != 0)
          {
            sr.StringReader.Objects[tmpValue] = this.Type;
          }
        }
      }
      // A missing or empty State gives Started, and a failed parse gives the enum's default value.
      eGoalState _tmpField = eGoalState.Started;
      tmpField = sr.ReadString("State");
      if(!string.IsNullOrEmpty(tmpField))
      {
        Enum.TryParse(tmpField, out _tmpField);
      }
      this.State = _tmpField;
      this.CurrentValue = sr.ReadInt32("CurrentValue");
      if(sr.Exists("Item.ObjectID"))
      {
        tmpID = sr.ReadInt64("Item.ObjectID");
        if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
        {
          this.Item = (clItemType)ClassCreator.StaticObjects[tmpID];
        }
      }
      else if(sr.Exists("Item") || sr.Exists("Item.Hash"))
      {
        tmpValue = sr.ReadInt32("Item.Hash");
        if(tmpValue != 0 && sr.StringReader.Exists(tmpValue))
        {
          this.Item = (clItemType)sr.StringReader.Objects[tmpValue];
        }
        else
        {
          this.Item = new clItemType();
          ReadItem ri = sr.ReadObject("Item");
          this.Item.Deserialize(ri, isStatic);
          if(tmpValue != 0)
          {
            sr.StringReader.Objects[tmpValue] = this.Item;
          }
        }
      }
      if(sr.Exists("ItemGroup.ObjectID"))
      {
        tmpID = sr.ReadInt64("ItemGroup.ObjectID");
        if(tmpID != 0L && ClassCreator.StaticObjects.ContainsKey(tmpID))
        {
          this.ItemGroup = (clItemGroup)ClassCreator.StaticObjects[tmpID];
        }
      }
      else if(sr.Exists("ItemGroup") || sr.Exists("ItemGroup.Hash"))
      {
        tmpValue = sr.ReadInt32("ItemGroup.Hash");
        if(tmpValue != 0 && sr.StringReader.Exists(tmpValue))
        {
          this.ItemGroup = (clItemGroup)sr.StringReader.Objects[tmpValue];
        }
        else
        {
          this.ItemGroup = new clItemGroup();
          ReadItem ri = sr.ReadObject("ItemGroup");
          this.ItemGroup.Deserialize(ri, isStatic);
          if(tmpValue != 0)
          {
            sr.StringReader.Objects[tmpValue] = this.ItemGroup;
          }
        }
      }
    }

    /// <summary>
    /// Signature of the per-field readers stored in ReadField. Each reads one field's value from
    /// the stream into the given goal.
    /// </summary>
    private delegate void DReadConsumeItemGoalField(GBufferReader br, ConsumeItemGoal obj);
  }

}
