/*
 * Saves and loads the object in two text forms: a tagged record stream through FileStringSaver and
 * FileStringLoader, and a named-field tree through GStringWriter and GStringReader. LoadMod and
 * InitMod apply partial data from the tree onto an existing object. In the record stream, an 'O'
 * record opens an object or list, 'P' records carry values and an 'E' record closes it. Load
 * dispatches on each record's FieldID and hands nested objects to ComplexSpawnRule.Load, which
 * reads up to its own end. CalcMaxSize walks the same shape as Save to size a ProgressCalc
 * beforehand, and both formats write a shared rule in full once, then refer to it by hash or by
 * its static ID.
 */
namespace LogicEngine {
  using System;
  using System.Collections.Generic;
  using System.IO;

  public partial class ComplexSpawnRuleList : Asset, ICreatureGeneration, IPackable, IClonable {
    /// <summary>
    /// Mirrors Save record by record, counting one step per record and recursing into rules Save
    /// writes in full. pc.ObjSet must track them the way fs.ObjSet does, or the totals drift. For
    /// example, with only ID set and SpawnRules holding two nulls, it makes eight one-step calls:
    /// open, ID, list open, count, two entries, list end and object end.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc) {
      pc.MaxValue++;
      if (ID != 0) { pc.IncMax(1); }
      if (Name_TagID != 0) { pc.IncMax(1); }
      if(Description_TagID != 0) { pc.IncMax(1); }
      if (SpawnRules != null) {
        pc.IncMax(1);
        pc.IncMax(1); // SpawnRules Count (save count)
        for (int i = 0; i < SpawnRules.Count; i++) {
          // Force Analiz
          if (SpawnRules[i] != null) {
            if (SpawnRules[i].ComplexSpawnRule_ObjectID != 0) {
              pc.IncMax(1);
            } else if(!pc.ObjSet.Contains(SpawnRules[i].GetHashCode())) {
              pc.ObjSet.Add(SpawnRules[i].GetHashCode());
              SpawnRules[i].CalcMaxSize(pc);
            } else {
              pc.IncMax(1);
            }
          } else {
            pc.IncMax(1);
          }
        }
        // Save Array End
        pc.IncMax(1);
      } 
      pc.MaxValue++;
    } // CalcMaxSize


    /// <summary>
    /// With a ProgressCalc, the maximum is computed first. The bytes are built in memory and
    /// written to the file only after the saver is disposed.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null) {
      if (prg != null) {
        CalcMaxSize(prg);
      }

      byte[] saveData = null;
      using(var fs = new FileStringSaver(prg)) {
        Save(fs, "ComplexSpawnRuleList", "6ECD4B83EB0B61BA", ((uint)this.GetHashCode()).ToString(), "");
        saveData = fs.ToArray();
      }
      File.WriteAllBytes(fileName, saveData);
    }

    public override void SaveStr(string fileName, ProgressCalc prg = null) {
      if (prg != null) {
        CalcMaxSize(prg);
      }

      // Passes the file name to FileStringSaver instead of writing the bytes here.
      using(var fs = new FileStringSaver(fileName, prg)) {
        Save(fs, "ComplexSpawnRuleList", "6ECD4B83EB0B61BA", ((uint)this.GetHashCode()).ToString(), "");
      }
    }
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
      // An empty objID writes a bare header with no class or field IDs. Nested rules are saved
      // this way, so their end record also carries an empty FieldID.
      if (objID != "") {
        fs.Write(new FSItem('O') {
          Name = objName,
          FieldType = "Class",
          ClassID = "6ECD4B83EB0B61BA",
          FieldID = objID,
          KeyValue = key,
          Hash = objHash
        }); //objName objID
      } else {
        fs.Write(new FSItem('O') {
          Name = objName,
          KeyValue = key,
          Hash = objHash
        }); //objName
      }

      // long ID
      if (ID != 0) {
        fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
      }

      // long Name
      if (Name_TagID != 0) {
        fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
      }

      // long Description
      if (Description_TagID != 0) {
        fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
      }

      // List<ComplexSpawnRule> SpawnRules
      if (SpawnRules != null) {
        fs.Write(new FSItem('O') {
          Name = "SpawnRules",
          FieldID = "6ECD4B8CE30B6489",
          ListType = "List",
          FieldType = "Class",
          ClassID = "77CD4B0C6D0B55F0",
          Hash = ((uint)((object)SpawnRules).GetHashCode()).ToString()
        });
        // The Count record directly follows the list header; Load reads it first to size the list.
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SpawnRules.Count.ToString() });

        for (int i = 0; i < SpawnRules.Count; i++) {
          // Force Analiz
          if (SpawnRules[i] != null) {
            // Each entry becomes one of four records: a StaticID reference, a full nested object
            // on its first occurrence, a Hash reference on repeats, or a 'null' value. Load tries
            // the static ID first, then the hash.
            if (SpawnRules[i].ComplexSpawnRule_ObjectID != 0) {
              fs.Write(new FSItem('P') { Name = "SpawnRules[" + i + "]", StaticID = SpawnRules[i].ComplexSpawnRule_ObjectID.ToString() });
            } else if(!fs.ObjSet.Contains(SpawnRules[i].GetHashCode())) {
              fs.ObjSet.Add(SpawnRules[i].GetHashCode());
              SpawnRules[i].Save(fs, "SpawnRules["+i+"]", "", ((uint)SpawnRules[i].GetHashCode()).ToString());
            } else {
              fs.Write(new FSItem('P') { Name = "SpawnRules[" + i + "]", Hash = ((uint)SpawnRules[i].GetHashCode()).ToString() });
            }
          } else {
            fs.Write(new FSItem('P') { Name = "SpawnRules[" + i + "]", Value = "null" });
          }
        } // for
        // Save End Array
        fs.Write(new FSItem('E') { Name = "SpawnRules", FieldID = "6ECD4B8CE30B6489" }); // Массива
      } 


      // Closes the object with its name and objID; Load returns when it reads this record.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID }); // Объекта
    } // Save

    public override void Load(string fileName, ProgressCalc prg = null) {
      if (File.Exists(fileName)) {
        using(var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
          Load(fs);
        }
      }
    }

    public override void LoadStr(string fileName, ProgressCalc prg = null) {
      if (File.Exists(fileName)) {
        using(var fs = new FileStringLoader(fileName, prg)) {
          Load(fs);
        }
      }
    }

    /// <summary>
    /// Reads records until the first 'E' record, which is taken as this object's end; nested ends
    /// are consumed by the nested Load or by the skip loops below. A record with an unknown FieldID
    /// is ignored.
    /// </summary>
    public override void Load(FileStringLoader sr) {
      while(!sr.EndFile) {
        var t = sr.Read();
        if (t.Mode == 'E') {
          //end object
          return;
        }
        switch(t.FieldID) {
          case "357FA9A67F0609F1": { //Read long
            var t1 = t;
            // A field of unexpected type is skipped by reading until the end record carrying this
            // FieldID, or to the end of the file.
            if (t.FieldType == "Long") {
              if (t1.Mode != 'E' || t1.FieldID != "357FA9A67F0609F1") {
                ID = t1.AsLong();
              } else {
                break;
              }
            } else {
              if (t1.Mode != 'E' || (t1.Mode == 'E' && t1.FieldID != "357FA9A67F0609F1")) {
                do{
                  t1 = sr.Read();
                  if (t1.Mode == 'E' && t1.FieldID == "357FA9A67F0609F1") {
                    break;
                  }
                } while(!sr.EndFile); 
              }
            } 
            break;
          }

          case "6F7FA9A2B20607D9": { //Read long
            var t2 = t;
            if (t.FieldType == "Long") {
              if (t2.Mode != 'E' || t2.FieldID != "6F7FA9A2B20607D9") {
                Name_TagID = t2.AsLong();
              } else {
                break;
              }
            } else {
              if (t2.Mode != 'E' || (t2.Mode == 'E' && t2.FieldID != "6F7FA9A2B20607D9")) {
                do{
                  t2 = sr.Read();
                  if (t2.Mode == 'E' && t2.FieldID == "6F7FA9A2B20607D9") {
                    break;
                  }
                } while(!sr.EndFile); 
              }
            } 
            break;
          }

          case "17976768E706B668": { //Read long
            var t3 = t;
            if (t.FieldType == "Long") {
              if (t3.Mode != 'E' || t3.FieldID != "17976768E706B668") {
                Description_TagID = t3.AsLong();
              } else {
                break;
              }
            } else {
              if (t3.Mode != 'E' || (t3.Mode == 'E' && t3.FieldID != "17976768E706B668")) {
                do{
                  t3 = sr.Read();
                  if (t3.Mode == 'E' && t3.FieldID == "17976768E706B668") {
                    break;
                  }
                } while(!sr.EndFile); 
              }
            } 
            break;
          }

          case "6ECD4B8CE30B6489": { //Read ComplexSpawnRule[]
            var t4 = t;
            // A list header whose ListType, FieldType or ClassID differs is not read; control
            // jumps to the skip loop, which reads up to the list's end record.
            if (t.ListType != "List") {
              goto ComplexSpawnRule_v34_SpawnRules_J77CD4B0C6D0B55F0_0;
            }
            if (t.FieldType != "Class") {
              goto ComplexSpawnRule_v34_SpawnRules_J77CD4B0C6D0B55F0_0;
            }
            if (t.ClassID != "77CD4B0C6D0B55F0") {
              goto ComplexSpawnRule_v34_SpawnRules_J77CD4B0C6D0B55F0_0;
            }
            t4 = sr.Read();
            int arraySize;
            {
              // Read Array Size
              int.TryParse(t4.Value, out arraySize);
              SpawnRules = new List<ComplexSpawnRule>(new ComplexSpawnRule[arraySize]);
              for (int index = 0; index < arraySize; index++) {
                t4 = sr.Read();
                // An early end record stops filling, and the slots not reached stay null. The skip
                // loop below then sees that the end was already read and reads nothing more.
                if (t4.Mode == 'E' && t4.FieldID == "6ECD4B8CE30B6489") goto ComplexSpawnRule_v34_SpawnRules_J77CD4B0C6D0B55F0_0; // Массива

                long staticID = 0;
                uint itemHash = 0;
                ComplexSpawnRule item = null;
                if (!string.IsNullOrEmpty(t4.StaticID) && (t4.StaticID != "0")) {
                  long.TryParse(t4.StaticID, out staticID);
                }
                // A static ID resolves only if it is registered; otherwise the hash is tried.
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                  item = (ComplexSpawnRule)ClassCreator.StaticObjects[staticID];
                }
                else {
                  // Analiz Force
                  if (!string.IsNullOrEmpty(t4.Hash) && (t4.Hash != "0")) {
                    uint.TryParse(t4.Hash, out itemHash);
                  } 

                  // A hash already loaded reuses that instance. Otherwise a non-'P' record opens a
                  // nested rule, which is registered under its hash before Load so later hash
                  // references find it. A 'P' record, such as a 'null' value or an unknown hash,
                  // leaves the slot null.
                  if (itemHash != 0 && sr.Exists(itemHash)) {
                    item = (ComplexSpawnRule)sr.Objects[itemHash];
                  } else if(t4.Mode != 'P') { 
                    item = new ComplexSpawnRule();
                    if(itemHash != 0) sr.Objects[itemHash] = item;
                    item.Load(sr);
                  } 
                } 

                SpawnRules[index] = item;
              } 
            }
            ComplexSpawnRule_v34_SpawnRules_J77CD4B0C6D0B55F0_0: ;
            // After a full loop t4 holds the last entry, not the list end, so this reads forward
            // to the list's 'E' record to keep the stream aligned for the next field.
            if (t4.Mode != 'E' || (t4.Mode == 'E' && t4.FieldID != "6ECD4B8CE30B6489")) {
              do{
                t4 = sr.Read();
                if (t4.Mode == 'E' && t4.FieldID == "6ECD4B8CE30B6489") {
                  break;
                }
              } while(!sr.EndFile); 
            } 
            break;
          }

        } // switch FieldID
      } // while
    } // Load
    /// <summary>
    /// Parses the text and applies the ComplexSpawnRuleList object only when it has fields; the
    /// root is freed in finally even when LoadMod throws.
    /// </summary>
    public override void LoadMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem obj = sr.RootObject.ReadObject("ComplexSpawnRuleList");
                try
                {
                    if ((obj != null) && (obj.Fields != null) && (obj.Fields.Count > 0))
                    {
                        LoadMod(obj);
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
    }

    /// <summary>
    /// Partial update: ID, Name and Description change only when present in the data.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
        if (sr == null) return;
        ReadItem obj = null;

        if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
        if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
        if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
        obj = sr.ReadObject("SpawnRules");
        if (obj != null)
        {
            // Only child items with a non-zero StaticObjectID are used. A matching existing rule
            // is updated in place; otherwise a new rule is loaded, appended and registered under
            // that ID in both StaticObjects and AllStaticObjects, replacing any earlier entry with
            // that ID.
            foreach (KeyValuePair<string,ReadItem> item in obj.Fields)
            {
                long individID = 0;
                if (item.Value.Exists("StaticObjectID"))
                    individID = item.Value.ReadInt64("StaticObjectID");
                if(individID != 0)
                {
                    ComplexSpawnRule find = null;
                    // Assumes SpawnRules is not null; null entries are skipped.
                    foreach(var finditem in SpawnRules)
                    {
                        if(finditem != null && finditem.Static_ObjectID == individID)
                        {
                            find = finditem;
                            break;
                        }
                    }

                    if (find != null)
                    {
                        find.LoadMod(item.Value);
                    }
                    else
                    {
                        if (sr.Exists("SpawnRules"))
                        {
                            find = new ComplexSpawnRule();
                            find.LoadMod(item.Value);
                            SpawnRules.Add(find);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                // Set after LoadMod, so the registered ID is the StaticObjectID
                                // read here.
                                find.ComplexSpawnRule_ObjectID = (long)item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[find.ComplexSpawnRule_ObjectID] = find;
                                ClassCreator.AllStaticObjects[find.ComplexSpawnRule_ObjectID] = find;
                            }
                        }
                    }
                }
            }
        }
    }

    public override void InitMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem obj = sr.RootObject.ReadObject("ComplexSpawnRuleList");
                try
                {
                    if ((obj != null) && (obj.Fields != null) && (obj.Fields.Count > 0))
                    {
                        InitMod(obj);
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
    }

    /// <summary>
    /// Unlike LoadMod, this touches only existing rules matched by static ID: it never changes ID,
    /// Name or Description and never adds rules.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
        if (sr == null) return;
        ReadItem obj = null;
        obj = sr.ReadObject("SpawnRules");
        if (obj != null)
        {
            foreach (KeyValuePair<string, ReadItem> item in obj.Fields)
            {
                long individID = 0;
                if (item.Value.Exists("StaticObjectID"))
                    individID = item.Value.ReadInt64("StaticObjectID");
                if (individID != 0)
                {
                    ComplexSpawnRule find = null;
                    foreach (var finditem in SpawnRules)
                    {
                        if (finditem != null && finditem.Static_ObjectID == individID)
                        {
                            find = finditem;
                            break;
                        }
                    }

                    if (find != null)
                    {
                        find.InitMod(item.Value);
                    }
                }
            }
        }
    }

    public override string Serialize(string tag_name)
    {
        // An empty tag name falls back to the type name, matching the default used by Deserialize.
        if (tag_name == "") tag_name = "ComplexSpawnRuleList";
        using(GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);

            return sw.ToString();
        }
    }

    public override void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "") tag_name = "ComplexSpawnRuleList";
        if(sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        // The static Deserialize checks this ClassID before reading any other field.
        sw.WriteField("ClassID", 7984120744353948090);
        // Every scalar is written, zero included, unlike Save; null list entries write no keys at
        // all.
        sw.WriteField("ID", ID);
        sw.WriteField("Name", Name_TagID);
        sw.WriteField("Description", Description_TagID);
        if(SpawnRules != null)
        {
            sw.WriteObject("SpawnRules");
            sw.WriteField("Count", SpawnRules.Count);
            for(int i = 0; i < SpawnRules.Count; i++)
            {
                if(SpawnRules[i] != null)
                {
                    if(SpawnRules[i].ComplexSpawnRule_ObjectID != 0)
                    {
                        sw.WriteField("SpawnRules[" + i + "].ObjectID", SpawnRules[i].ComplexSpawnRule_ObjectID);
                    }
                    else
                    {
                        // Every non-static entry writes its Hash key, but the full object is
                        // written only while that hash is absent from sw.ObjSet, and it is added
                        // to the set after writing.
                        sw.WriteField("SpawnRules[" + i + "].Hash", SpawnRules[i].GetHashCode());
                        if(!sw.ObjSet.Contains(SpawnRules[i].GetHashCode())) 
                        {
                            SpawnRules[i].Serialize(sw, "SpawnRules[" + i + "]");
                            sw.ObjSet.Add((SpawnRules[i].GetHashCode()));
                        }
                    }
                }
            }
            sw.WriteEndObject("SpawnRules");
        }
        sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when the text has no root or the tagged object has no fields. A mismatched
    /// ClassID returns a new object with default values instead of null.
    /// </summary>
    public static ComplexSpawnRuleList Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "ComplexSpawnRuleList";
        using(GStringReader sr = new GStringReader(data))
        {
            if(sr.RootObject != null)
            {
                ReadItem obj = sr.RootObject.ReadObject(tag_name);
                try
                {
                    if((obj != null) && (obj.Fields != null) && (obj.Fields.Count > 0))
                    {
                        var result = new ComplexSpawnRuleList();
                        if(obj.ReadInt64("ClassID") == 7984120744353948090)
                        {
                            result.Deserialize(obj, isStatic);
                        }
                        return result;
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
    /// SpawnRules is reset first, so a null sr, or data with no SpawnRules object, leaves an empty
    /// list.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
        SpawnRules = new List<ComplexSpawnRule>();
        if(sr != null)
        {
            int tmpHash = 0;
            long individID = 0;
            ReadItem obj = null;
            // With isStatic, the StaticObjectID is kept and registered in AllStaticObjects only if
            // no object holds that ID yet, so the first one loaded wins.
            if(sr.Exists("StaticObjectID") && isStatic) 
            {
                ComplexSpawnRuleList_ObjectID = (long)sr.ReadInt64("StaticObjectID");
                if((ComplexSpawnRuleList_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(ComplexSpawnRuleList_ObjectID)))
                {
                    ClassCreator.AllStaticObjects[ComplexSpawnRuleList_ObjectID] = this;
                }
            }

            ID = (long)sr.ReadInt64("ID");
            Name_TagID = (long)sr.ReadInt64("Name");
            Description_TagID = (long)sr.ReadInt64("Description");
            obj = sr.ReadObject("SpawnRules");
            if (obj != null)
            {
                int tmpCount = obj.ReadInt32("Count");
                // Slots are pre-filled with null. An ObjectID that is 0 or not registered, or an
                // index with no keys (a null entry from Serialize), stays null.
                SpawnRules = new List<ComplexSpawnRule>(new ComplexSpawnRule[tmpCount]);
                for (int i = 0; i < tmpCount; i++)
                {
                    if(obj.Exists("SpawnRules[" + i + "].ObjectID"))
                    {
                        individID = obj.ReadInt64("SpawnRules[" + i + "].ObjectID");
                        if(individID != 0 && ClassCreator.StaticObjects.ContainsKey(individID))
                            SpawnRules[i] = (ComplexSpawnRule)ClassCreator.StaticObjects[individID];
                    }
                    else if(obj.Exists("SpawnRules[" + i + "]") || obj.Exists("SpawnRules[" + i + "].Hash"))
                    {
                        tmpHash = obj.ReadInt32("SpawnRules[" + i + "].Hash");
                        // A hash seen earlier by this reader reuses that instance. Otherwise the
                        // rule is built from the SpawnRules[i] object and stored under its
                        // non-zero hash after reading, so later references share it.
                        if((tmpHash != 0) && obj.StringReader.Exists(tmpHash))
                        {
                            SpawnRules[i] = (ComplexSpawnRule)obj.StringReader.Objects[tmpHash];
                        }
                        else
                        {
                            SpawnRules[i] = new ComplexSpawnRule();
                            ReadItem itmObj = obj.ReadObject("SpawnRules[" + i + "]");
                            SpawnRules[i].Deserialize(itmObj, isStatic);
                            if (tmpHash != 0)
                                obj.StringReader.Objects[tmpHash] = SpawnRules[i];
                        }
                    }
                }
            }
        }
    }
    } // ComplexSpawnRuleList
} // LogicEngine
