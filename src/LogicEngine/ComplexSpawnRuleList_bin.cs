/*
 * Writes and reads the object in two binary layouts through GBufferWriter and GBufferReader. The
 * plain layout stores a type name, ID, Name_TagID, Description_TagID and the SpawnRules list in a
 * fixed order, so reader and writer must agree exactly. The version-safe layout stores a field
 * count and then, per field, two keys, an end-position slot and the value. Its reader looks each
 * field up in the static ReadField table and can skip an unknown field by jumping to the stored
 * end position. In both layouts a list entry is -1 for null, -2 plus a static object ID, or an
 * object hash followed by the full object the first time that hash appears in one writer.
 */
namespace LogicEngine {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using LE = LogicEngine;


  public partial class ComplexSpawnRuleList : Asset, ICreatureGeneration, IPackable, IClonable {
    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override void SerializeToBinFile(string fileName) {
      File.WriteAllBytes(fileName, SerializeBin());
    }

    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override void SerializeToBinFileZip(string fileName) {
      // Compresses the same bytes SerializeBin returns; DeserializeFromBinFileZip reads them back.
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override byte[] SerializeBin() {
      using(var bw = new GBufferWriter()) {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override byte[] SerializeBinZip() {
      using(var bw = new GBufferWriter()) {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override void SerializeBin(LE.GBufferWriter bw) {
      // This leading type name is what DeserializeBin(byte[]) skips, and what ClassCreator.Create
      // reads when this object is nested inside another list.
      bw.Write("ComplexSpawnRuleList");
      bw.Write(ID);
      bw.Write(Name_TagID);
      bw.Write(Description_TagID);

      // Count -1 marks a null list, so the reader can tell it apart from an empty one (count 0).
      if (SpawnRules == null) {
        bw.Write((int) -1);
      } else {
        bw.Write((int) SpawnRules.Count);
        for (int si = 0; si < SpawnRules.Count; si++) {
          if (SpawnRules[si] == null) {
            bw.Write((int) -1);
          } else if (SpawnRules[si].Static_ObjectID != 0) {
            bw.Write((int) -2);
            bw.Write((long)SpawnRules[si].Static_ObjectID);
          } else {
            // HashID keys the writer's saved-object set. The first occurrence writes the hash and
            // then the full object; later occurrences write only the hash, so a shared rule is
            // stored once and the reader reuses the first instance.
            int objHash = SpawnRules[si].HashID;
            bw.Write((int) objHash);
            if (!bw.ContainSavedObject(objHash)) {
              bw.AddToSaveObject(objHash);
              SpawnRules[si].SerializeBin(bw);
            }
          }
        }
      }
    }

    /// <summary>
    /// Сериализует данные в файл
    /// </summary>
    public override void SerializeToBinFileVersionSafe(string fileName) {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    /// <summary>
    /// Сериализует данные в файл
    /// </summary>
    public override void SerializeToBinFileVersionSafeZip(string fileName) {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }

    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override byte[] SerializeBinVersionSafe() {
      using(var bw = new GBufferWriter()) {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override byte[] SerializeBinVersionSafeZip() {
      using(var bw = new GBufferWriter()) {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Сохраняет текущие настройки в байтовом массиве
    /// </summary>
    public override void SerializeBinVersionSafe(LE.GBufferWriter bw) {
      bw.Write("ComplexSpawnRuleList");
      // Field count read by DeserializeBinVersionSafe; it must equal the number of field blocks
      // written below, four here.
      bw.Write((int) 4);

      // Each field block is a primary key, a fallback key built from the name and type strings, an
      // end-position slot, and then the value.
      bw.Write(Utils.GetHash(3854986338613201393, 8)); //ID_long
      bw.Write(Utils.GetHash("ID", "long")); //ID_long
      // Writes a placeholder, writes the value, then seeks back to store the value's end offset
      // and returns to it. For example, a placeholder at offset 100 and a value ending at 112
      // leave 112 at offset 100; the reader jumps there when it cannot decode the field.
      int pos1 = bw.Position;
      bw.Write((int) pos1);
      bw.Write(ID);
      int pos2 = bw.Position;
      bw.Position = pos1;
      bw.Write((int) pos2);
      bw.Position = pos2;

      bw.Write(Utils.GetHash(8034326776488789977, 8)); //Name_long
      bw.Write(Utils.GetHash("Name", "long")); //Name_long
      pos1 = bw.Position;
      bw.Write((int) pos1);
      bw.Write(Name_TagID);
      pos2 = bw.Position;
      bw.Position = pos1;
      bw.Write((int) pos2);
      bw.Position = pos2;

      bw.Write(Utils.GetHash(1699941084605888104, 8)); //Description_long
      bw.Write(Utils.GetHash("Description", "long")); //Description_long
      pos1 = bw.Position;
      bw.Write((int) pos1);
      bw.Write(Description_TagID);
      pos2 = bw.Position;
      bw.Position = pos1;
      bw.Write((int) pos2);
      bw.Position = pos2;

      // The list block uses the same entry encoding as SerializeBin, but nested rules are written
      // with SerializeBinVersionSafe.
      bw.Write(Utils.GetHash(7984120782874436745, 8632638577480259056)); //SpawnRules_List<ComplexSpawnRule>
      bw.Write(Utils.GetHash("SpawnRules", "List<ComplexSpawnRule>")); //SpawnRules_List<ComplexSpawnRule>
      pos1 = bw.Position;
      bw.Write((int) pos1);
      if (SpawnRules == null) {
        bw.Write((int) -1);
      } else {
        bw.Write((int) SpawnRules.Count);
        for (int si = 0; si < SpawnRules.Count; si++) {
          if (SpawnRules[si] == null) {
            bw.Write((int) -1);
          } else if (SpawnRules[si].Static_ObjectID != 0) {
            bw.Write((int) -2);
            bw.Write((long)SpawnRules[si].Static_ObjectID);
          } else {
            int objHash = SpawnRules[si].HashID;
            bw.Write((int) objHash);
            if (!bw.ContainSavedObject(objHash)) {
              bw.AddToSaveObject(objHash);
              SpawnRules[si].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      // The end offset is patched only after all nested objects are written, so skipping this
      // field also skips every rule written inside it.
      pos2 = bw.Position;
      bw.Position = pos1;
      bw.Write(pos2);
      bw.Position = pos2;
    }

    /// <summary>
    /// Десериализует данные из файла
    /// </summary>
    public override void DeserializeFromBinFile(string fileName) {
      // A file that does not exist leaves the object unchanged and raises no error.
      if (File.Exists(fileName)) {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// Десериализует данные из файла
    /// </summary>
    public override void DeserializeFromBinFileZip(string fileName) {
      if (File.Exists(fileName)) {
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public override void DeserializeBin(byte[] data) {
      using(var br = new GBufferReader(data, 0)) {
        // Discards the leading type name written by SerializeBin, because
        // DeserializeBin(GBufferReader) starts reading at ID.
        br.ReadString();
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public override void DeserializeBinZip(byte[] data) {
      using(var br = new GBufferReader(Utils.DecompressData(data), 0)) {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public override void DeserializeBin(LE.GBufferReader br) {
      // Reads in exactly the order SerializeBin writes. The data carries no keys, so any change to
      // that order or to the field set breaks older data.
      int objType = 0;
      int objCount = 0;
      ID = br.ReadInt64();
      Name_TagID = br.ReadInt64();
      Description_TagID = br.ReadInt64();
      objCount = br.ReadInt32();
      // -1 restores a null list; any other count rebuilds a new list with that many entries.
      if (objCount == -1) {
        SpawnRules = null;
      } else {
        SpawnRules = new List<ComplexSpawnRule>();
        for (int si = 0; si < objCount; si++) {
          objType = br.ReadInt32();
          if (objType == -1) {
            SpawnRules.Add(null); 
          } else if (objType == -2) {
            // A static ID that is 0 or not registered in ClassCreator.StaticObjects becomes a null
            // entry, which keeps later indexes in place.
            long staticObjectID = br.ReadInt64();
            if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey((long)staticObjectID)) {
              SpawnRules.Add((ComplexSpawnRule)ClassCreator.StaticObjects[(long)staticObjectID]); 
            }
            else {
              SpawnRules.Add(null); 
            }
          } else if (br.ContainReadObject(objType)) {
            SpawnRules.Add((ComplexSpawnRule)br.GetReadObject(objType)); 
          } else {
            // A first occurrence starts with the nested object's type name. The object is
            // registered under its hash before its fields are read, so references to it from
            // inside itself resolve. If Create does not give a ComplexSpawnRule, null is added and
            // no fields are read for it.
            var obj = ClassCreator.Create(br.ReadString()) as ComplexSpawnRule;
            if (obj != null) {
              br.AddToReadObject(objType, obj);
              obj.DeserializeBin(br);
            }
            SpawnRules.Add(obj); 
          }
        }
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public static ComplexSpawnRuleList DeserializeObject(byte[] data) {
      using(var br = new GBufferReader(data, 0)) {
        return DeserializeObject(br);
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public static ComplexSpawnRuleList DeserializeObject(LE.GBufferReader br) {
      // Builds the object with the parameterless constructor, so OnObjectCreated fires before any
      // field is filled.
      var obj = new ComplexSpawnRuleList();
      obj.DeserializeBin(br);
      return obj;
    }

    /// <summary>
    /// Dispatch table from field key to reader. The static constructor fills it once and maps both
    /// keys of each field to the same delegate, so either key found in the data reaches it.
    /// </summary>
    private delegate void DReadComplexSpawnRuleListField(GBufferReader br, ComplexSpawnRuleList obj);
    private static Dictionary<string, DReadComplexSpawnRuleListField> ReadField = new Dictionary<string, DReadComplexSpawnRuleListField>(); 
    static ComplexSpawnRuleList() {
      // long ID
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate (GBufferReader br, ComplexSpawnRuleList obj) {
        obj.ID = br.ReadInt64();
      };

      // long Name
      ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate (GBufferReader br, ComplexSpawnRuleList obj) {
        obj.Name_TagID = br.ReadInt64();
      };

      // long Description
      ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate (GBufferReader br, ComplexSpawnRuleList obj) {
        obj.Description_TagID = br.ReadInt64();
      };

      // List<ComplexSpawnRule> SpawnRules
      ReadField[Utils.GetHash("SpawnRules", "List<ComplexSpawnRule>")] = ReadField[Utils.GetHash(7984120782874436745, 8632638577480259056)] = delegate (GBufferReader br, ComplexSpawnRuleList obj) {
        int objType = 0;
        int objCount = 0;
        objCount = br.ReadInt32();
        if (objCount == -1) {
          obj.SpawnRules = null;
        } else {
          obj.SpawnRules = new List<ComplexSpawnRule>();
          for (int si = 0; si < objCount; si++) {
            objType = br.ReadInt32();
            if (objType == -1) {
              obj.SpawnRules.Add(null); 
            } else if (objType == -2) {
              long staticObjectID = br.ReadInt64();
              if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey((long)staticObjectID)) {
                obj.SpawnRules.Add((ComplexSpawnRule)ClassCreator.StaticObjects[(long)staticObjectID]); 
              }
              else {
                obj.SpawnRules.Add(null); 
              }
            } else if (br.ContainReadObject(objType)) {
              obj.SpawnRules.Add((ComplexSpawnRule)br.GetReadObject(objType)); 
            } else {
              var subObj = ClassCreator.Create(br.ReadString()) as ComplexSpawnRule;
              if (subObj != null) {
                br.AddToReadObject(objType, subObj);
                subObj.DeserializeBinVersionSafe(br);
              }
              obj.SpawnRules.Add(subObj); 
            }
          }
        }
      };
    } 

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br) {
      // Any exception stops reading, is logged through Error.AddError and gives false; fields read
      // before it keep their new values.
      bool res = true;
      try {
        int fc = br.ReadInt32();
        for (int fi = 0; fi < fc; fi++) {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e) {
        res = false;
        Error.AddError(e.Message);
      }
      return res;
    }

    /// <summary>
    /// Looks a field up by its primary key, then by its name-and-type key. If neither is known, it
    /// sets Position to the stored end offset, skipping the value; in that case both misses are
    /// logged.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br) {
      string typeName = br.ReadString();
      string typeField = br.ReadString();
      int pos = br.ReadInt32();
      if (ReadField.ContainsKey(typeName)) {
        ReadField[typeName](br, this);
      } else {
        Error.AddError("DeserializeBinVersionSafe: HashID ComplexSpawnRuleList." + typeField + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(typeField)) {
          ReadField[typeField](br, this);
        } else {
          Error.AddError("DeserializeBinVersionSafe: HashName ComplexSpawnRuleList." + typeField + " not found. Goto next field.");
          br.Position = pos;
        }
      }
    }

    /// <summary>
    /// Десериализует данные из файла
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
      if (File.Exists(fileName)) {
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }

    /// <summary>
    /// Десериализует данные из файла
    /// </summary>
    public override void DeserializeFromBinFileVersionSafe(string fileName) {
      if (File.Exists(fileName)) {
        // The whole file is read into memory first; a file that does not exist is ignored.
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data) {
      using(var br = new GBufferReader(data, 0)) {
        DeserializeBinVersionSafe(br);
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public override void DeserializeBinVersionSafeZip(byte[] data) {
      using(var br = new GBufferReader(Utils.DecompressData(data), 0)) {
        DeserializeBinVersionSafe(br);
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public static ComplexSpawnRuleList DeserializeObjectVersionSafe(byte[] data) {
      using(var br = new GBufferReader(data, 0)) {
        return DeserializeObjectVersionSafe(br);
      }
    }

    /// <summary>
    /// Десериализует данные из байтового массива
    /// </summary>
    public static ComplexSpawnRuleList DeserializeObjectVersionSafe(LE.GBufferReader br) {
      // Uses the parameterless constructor, so OnObjectCreated fires before the data is read.
      var obj = new ComplexSpawnRuleList();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }
  } // ComplexSpawnRuleList
} // LogicEngine
