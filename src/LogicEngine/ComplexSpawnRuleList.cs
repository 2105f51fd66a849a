/*
 * Holds a list of weighted spawn rule entries and turns it into creatures, clones and a flat
 * packed form. GetCreatures pairs each entry's SpawnRules with its RollChance, hands the pairs to
 * DM.Roll and delegates to the SpawnRuleList it gets back. PackObject flattens the object graph
 * into a list of property dictionaries, and UnPackObject rebuilds it starting from slot 0. Both
 * directions use per-run marks (Pack_ID, Pack_Num and the objList map), so a shared or cyclic
 * object becomes a single entry. Entries whose static object ID is registered in
 * ClassCreator.StaticObjects are shared by reference rather than copied or packed.
 */
namespace LogicEngine {
  using System;
  using System.Collections.Generic;

  public partial class ComplexSpawnRuleList : Asset, ICreatureGeneration, IPackable, IClonable {
    /// <summary>
    /// Static hook raised by the parameterless constructor, which UnPack also calls; the copy
    /// constructor does not raise it.
    /// </summary>
    public static Action<ComplexSpawnRuleList> OnObjectCreated;
  
    /// <summary>
    /// A DM.Roll result that is not a SpawnRuleList, null included, gives an empty list; an empty
    /// SpawnRules list still goes through DM.Roll.
    /// </summary>
    public List<CreatureType> GetCreatures() {
      var rolls = new List<clRollObj>();
      foreach (var r in SpawnRules) {
        rolls.Add(new clRollObj {Object = r.SpawnRules, Possibility = r.RollChance});
      }

      var rule = DM.Roll(rolls, false) as SpawnRuleList;
      if (rule != null) {
        return rule.GetCreatures();
      }
      return new List<CreatureType>();
    }

    public override string EditorObjectName { get; set; }

    public List<ComplexSpawnRule> SpawnRules = new List<ComplexSpawnRule>();

    public ComplexSpawnRuleList() {
      // Конструктор
      if (OnObjectCreated != null) {
        OnObjectCreated(this);
      }
    }

    public override void GetFieldList(List<object> list, bool goInDeep = false) {
      base.GetFieldList(list, false);
    }

    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~ComplexSpawnRuleList() {
      // Деструктор
    }

    /// <summary>
    /// Shallow copy: ID is taken and the SpawnRules list object itself is shared, so later changes
    /// or a Clear on either object affect both. Name and description tag IDs are not copied, and a
    /// null source leaves this object unchanged.
    /// </summary>
    public void CopyFrom(ComplexSpawnRuleList obj) {
      if (obj == null) return;

      ID = obj.ID;
      SpawnRules = obj.SpawnRules;
    }

    /// <summary>
    /// Builds a clone with a fresh ID from Uin.NewUIN and the same name and description tag IDs.
    /// ComplexSpawnRuleList_ObjectID stays 0, so Pack and the serializers never treat the clone as
    /// a registered static object.
    /// </summary>
    public ComplexSpawnRuleList(ComplexSpawnRuleList obj) {
      // Конструктор
      // Создание полного клона объекта
      if (obj == null) {
        return;
      }

      ID = Uin.NewUIN;

      Name_TagID = obj.Name_TagID;
      Description_TagID = obj.Description_TagID;

      if (obj.SpawnRules != null) {
        SpawnRules = new List<ComplexSpawnRule>();
        for (int si = 0; si < obj.SpawnRules.Count; si++) {
          if (obj.SpawnRules[si] != null) {
            // Registered static rules are shared by reference, and all other non-null rules are
            // deep-copied. Null slots stay null, so indexes line up with the source list.
            if (ClassCreator.StaticObjects.ContainsKey(obj.SpawnRules[si].Static_ObjectID)) {
              SpawnRules.Add(obj.SpawnRules[si]);
            }
            else {
              SpawnRules.Add(new ComplexSpawnRule(obj.SpawnRules[si]));
            }
          }
          else {
            SpawnRules.Add(null);
          }
        }
      }
      else {
        SpawnRules = null; 
      }
    } // Clone

    /// <summary>
    /// Empties the list in place, so any other object sharing this list instance (see CopyFrom)
    /// sees it emptied too.
    /// </summary>
    public override void Clear() {
      if (SpawnRules != null) {
        SpawnRules.Clear();
      }
      base.Clear();
    }

    public ComplexSpawnRuleList Clone() {
      return new ComplexSpawnRuleList(this);
    }
    public object CloneObject() {
      return new ComplexSpawnRuleList(this);
    }

    public Asset CloneParent() {
      return new ComplexSpawnRuleList(this);
    }

    /// <summary>
    /// Slot index and run mark from the latest Pack call; when Pack_ID equals the current packID,
    /// the object is already in the pack list at Pack_Num.
    /// </summary>
    public int Pack_Num = 0;
    public long Pack_ID = 0;

    // ComplexSpawnRuleList_ObjectID
    public long ComplexSpawnRuleList_ObjectID = 0;
    public override long Static_ObjectID { get { return ComplexSpawnRuleList_ObjectID; } }

    /// <summary>
    /// Uses ClassCreator.NewPackID for packID, so marks left on objects by an earlier PackObject
    /// call never match this run.
    /// </summary>
    public override List<Dictionary<string,object>> PackObject() {
      var list = new List<Dictionary<string, object>>();
      long packID = ClassCreator.NewPackID();
      Pack(list, packID);
      
      return list;
    }

    /// <summary>
    /// Returns a reference string of the form TypeName#n. For example, a registered static object
    /// with ID 42 yields ComplexSpawnRuleList#42, and an object already packed this run at slot 3
    /// yields ComplexSpawnRuleList#3.
    /// </summary>
    public override object Pack(List<Dictionary<string,object>> packList, long packID) {
      string strType = GetType().Name;

      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
        return strType + "#" + Static_ObjectID;
      }

      if (Pack_ID == packID) {
        return strType + "#" + Pack_Num;
      }

      var objProp = new Dictionary<string,object>();
      // The slot is reserved and the marks are set before the children are packed, so a child that
      // leads back to this object gets this index instead of recursing again.
      int index = Global.AddItem(packList, objProp);

      Pack_ID = packID;
      Pack_Num = index;

      objProp["Pack_Num"] = index;

      objProp["ID"]= this.ID.ToString();
      // The key is chosen by whether the Name property is non-null, but the value stored is
      // Name_TagID.
      if (Name != null) {
        objProp["Name"]= this.Name_TagID.ToString();
      }

      if (Description != null) {
        objProp["Description"]= this.Description_TagID.ToString();
      }

      if (SpawnRules != null) {
        var sr_list = new List<object>();
        foreach(var item in SpawnRules) {
          sr_list.Add(item.Pack(packList, packID));
        }

        objProp["SpawnRules"] = sr_list;
      }
      return strType + "#" + index;
    }

    public static ComplexSpawnRuleList UnPackObject(List<Dictionary<string,object>> packList) {
      if ((packList != null) && (packList.Count > 0) && (packList[0] != null)) {
        var objList = new Dictionary<int, object>();
        return (ComplexSpawnRuleList)UnPack(packList, 0, objList);
      }
      else {
        return null;
      }
    }

    /// <summary>
    /// The id is split by its high 32 bits. Non-zero means a static object ID, returned only if
    /// registered and null otherwise; zero means a pack-list index. For example, 1L&lt;&lt;32 goes
    /// to the static lookup, while 3 reads slot 3.
    /// </summary>
    public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int, object> objList) {
      if (id >> 32 != 0) {
        if (ClassCreator.StaticObjects.ContainsKey(id)) {
          return ClassCreator.StaticObjects[id];
        }
      }
      else {
        var index = (int)id;
        object objLink;
        // objList caches built objects for one unpack run, so repeated references give the same
        // instance.
        if (objList.TryGetValue(index, out objLink)) { 
          return objLink;
        }
        else if (index < packList.Count) {
          var objProp = packList[index];
          var obj = new ComplexSpawnRuleList();
          // Registered before its fields are read, so nested references back to this slot resolve
          // to this instance.
          objList[index] = obj;

          if (objProp.TryGetValue("Pack_Num", out objLink)) {
            obj.Pack_Num = Convert.ToInt32(objLink);
          }

          if (objProp.TryGetValue("ID", out objLink)) obj.ID = (long)Convert.ToInt64(objLink);
          if (objProp.TryGetValue("Name", out objLink)) obj.Name_TagID = (long)Convert.ToInt64(objLink);
          if (objProp.TryGetValue("Description", out objLink)) obj.Description_TagID = (long)Convert.ToInt64(objLink);

          if (objProp.TryGetValue("SpawnRules", out objLink)) {
            var tmpArray = (List<object>)objLink;
            obj.SpawnRules = new List<ComplexSpawnRule>(tmpArray.Count);
            
            foreach (var i in tmpArray) {
              obj.SpawnRules.Add(((ComplexSpawnRule)ClassCreator.UnPack(i, packList, objList)));
            }
          }

          return obj;
        }
      }

      return null;
    }
  } // ComplexSpawnRuleList
} // LogicEngine
