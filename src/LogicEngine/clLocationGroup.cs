/*
 * Holds two tag identifiers, Name_TagID and Description_TagID, that resolve to display strings
 * through TagValues, each optionally passed through a per-instance callback. It offers several
 * parallel persistence paths that all carry these two IDs: a packed list of dictionaries that
 * links repeated objects by index, a fixed-order binary form, a version-safe binary form with
 * per-field keys and end offsets, a FileStringSaver/FileStringLoader item stream, and GString text
 * checked by a class ID. Static instances are identified by clLocationGroup_ObjectID and resolved
 * through the ClassCreator static-object dictionaries. Byte-array binary readers first skip the
 * type-name string that every binary writer puts in front.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
public class clLocationGroup : IPackable, IClonable
{
  /// <summary>
  /// Reads one field's value from the reader into the given object; instances are stored in
  /// ReadField and used by DeserializeFieldVersionSafe.
  /// </summary>
  private delegate void DReadclLocationGroupField(GBufferReader br, clLocationGroup obj);
  /// <summary>
  /// Invoked only by the parameterless constructor, so objects built by the copy constructor, and
  /// therefore by Clone, do not raise it.
  /// </summary>
  public static Action<clLocationGroup> OnObjectCreated = null;

  // Fields
  public Int32 Pack_Num = 0;
  /// <summary>
  /// Together with Pack_Num, records the pack pass that last wrote this object and its index in
  /// that pass's list, so a second visit in the same pass emits a reference instead of a copy.
  /// </summary>
  public Int64 Pack_ID = 0;
  public clLocationGroup PrototypeObject = null;
  /// <summary>
  /// A nonzero value marks a static object; Pack emits it as a reference when
  /// ClassCreator.StaticObjects holds this ID.
  /// </summary>
  public Int64 clLocationGroup_ObjectID = 0;
  public string EditorObjectName { get; set; }
  public Int64 Static_ObjectID { get { return clLocationGroup_ObjectID; } }
  /// <summary>
  /// Maps field keys from the version-safe stream to readers; each field is registered under two
  /// keys so either key found in a record selects the same reader.
  /// </summary>
  private static Dictionary<string, DReadclLocationGroupField> ReadField = new Dictionary<string, DReadclLocationGroupField>();
  static clLocationGroup()
  {
    // Both keys assign the same lambda, which reads one Int64 into Name_TagID.
    ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash((Int64)5605074044463912320, (Int32)8)] = (br, obj) => { obj.Name_TagID = br.ReadInt64(); };
    ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash((Int64)4740382968857007792, (Int32)8)] = (br, obj) => { obj.Description_TagID = br.ReadInt64(); };
  }
  //################################## public string Name { get; }
  public DOnGetTagValue<clLocationGroup> OnGetTag_Name = null;
  public Int64 Name_TagID = 0;
  public string Name
  {
    get
    {
      // Without a callback the raw tag text is returned; with one, the callback receives this
      // object and the looked-up text and its result is returned instead.
      if (OnGetTag_Name == null)  return TagValues.GetValue(Name_TagID);
      return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
    }
  }
  //#################################### public string Description
  public DOnGetTagValue<clLocationGroup> OnGetTag_Description = null;
  public Int64 Description_TagID = 0;
  public string Description
  {
    get
    {
      if (OnGetTag_Description == null)  return TagValues.GetValue(Description_TagID);
      return OnGetTag_Description(this, TagValues.GetValue(Description_TagID));
    }
  }

  // HashID support
  private int hashID = 0;
  public int HashID
  {
    get
    {
      // Instances from the copy constructor start with hashID 0 and get their hash here on first
      // read; the exchange stores it atomically.
      if (hashID == 0)
        System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
      return hashID;
    }
  }

  // Constructor
  public clLocationGroup()
  {
    // Only this constructor assigns the hash eagerly and raises OnObjectCreated.
    hashID = ClassCreator.NewHash;
    OnObjectCreated?.Invoke(this);
  }
  /// <summary>
  /// Return vars for abilities reaction
  /// </summary>
  public virtual void GetFieldList(List<object> list, bool goInDeep = false)
  {
  }
  /// <summary>
  /// Return vars for change calculation (base and abilities vars)
  /// </summary>
  public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
  {
  }

  // Destructor
  ~clLocationGroup()
  {
  }

  public void CopyFrom(clLocationGroup obj)
  {
  }
  /// <summary>
  /// Copies just the two tag IDs; callbacks, pack state and the static ID keep their defaults, and
  /// a null source yields an object with both IDs zero.
  /// </summary>
  public clLocationGroup(clLocationGroup obj)
  {
    if(obj == null) return;
    this.Name_TagID = obj.Name_TagID;
    this.Description_TagID = obj.Description_TagID;
  }
  /// <summary>
  /// Clear all fields to getting vars
  /// </summary>
  public void Clear()
  {
  }
  /// <summary>
  /// Shallow copy through the copy constructor; CloneObject below returns the same thing typed as
  /// Object.
  /// </summary>
  public clLocationGroup Clone()
  {
    return new clLocationGroup(this);
  }
  public Object CloneObject()
  {
    return new clLocationGroup(this);
  }
  //###########################################
  // Pack obj to List<Dictionary<string, object>>
  //###########################################
  public List<Dictionary<string, object>> PackObject()
  {
    List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
    // A fresh pack ID makes any Pack_ID left from an earlier pass stale, so every object reached
    // in this pass is written again.
    long packID = ClassCreator.NewPackID();
    Pack(packList, packID);
    return packList;
  }
  //###########################################
  // Pack obj to DataDictionary
  //###########################################
  public object Pack(List<Dictionary<string, object>> packList, Int64 packID)
  {
    // The returned reference has the form "TypeName#number", where number is a static ID or a list
    // index.
    string objName = GetType().Name;

    // Static object
    if (Static_ObjectID != 0)
    {
      // A registered static object is written only as a reference to its static ID, never as a
      // dictionary.
      if (ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
        return objName + "#" + Static_ObjectID;
    }

    // Object allready packed
    if (Pack_ID == packID)
      return objName + "#" + Pack_Num;


    Dictionary<string, object> dict1 = new Dictionary<string, object>();
    // The new dictionary's number from AddItem becomes both Pack_Num and the index used in the
    // returned reference; for an empty list the result is "clLocationGroup#0" when that number is
    // 0.
    int objNum = packList.AddItem(dict1);
    // Marking the object before writing fields means any later visit in this pass returns the
    // reference at the check above.
    Pack_ID = packID;
    Pack_Num = objNum;
    dict1["Pack_Num"] = objNum;

    // Fields
    if (Name != null)
      dict1["Name"] = Name_TagID.ToString();
    // The check uses the resolved string, but the stored value is the tag ID as decimal text,
    // which UnPack converts back with Convert.ToInt64.
    if (Description != null)
      dict1["Description"] = Description_TagID.ToString();

    // Return value
    return objName + "#" + objNum;
  }
  //###########################################
  // UnPack DataDictionary to obj
  //###########################################
  public static clLocationGroup UnPackObject(List<Dictionary<string, object>> packList)
  {
    // Creat check list
    if (packList != null && packList.Count > 0 && packList[0] != null)
    {
      // Records every index already turned into an object so shared entries produce one instance.
      Dictionary<int, object> objList = new Dictionary<int, object>();
      return (clLocationGroup)UnPack(packList, 0, objList);
    }
    return null;
  }
  /// <summary>
  /// An id whose upper 32 bits are nonzero is a static-object ID; otherwise it is an index into
  /// packList. For example, id 3 reads packList[3], while id 1L &lt;&lt; 32 is looked up in
  /// ClassCreator.StaticObjects and yields null if absent.
  /// </summary>
  public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
  {
    // Static object
    if ((id >> 32) != 0)
    {
      if (ClassCreator.StaticObjects.ContainsKey(id))
        return ClassCreator.StaticObjects[id];
      else
        return null;
    }

    // Only the low 32 bits remain for an index, which is safe because the branch above took every
    // id with upper bits set.
    int objIndex = (int)id;

    // Object allready unpacked
    object retObj = null;
    if (objList.TryGetValue(objIndex, out retObj))
      return retObj;

    // An index past the end of the list yields null rather than throwing.
    if (objIndex >= packList.Count)
      return null;
    Dictionary<string, object> dict1 = packList[objIndex];

    clLocationGroup obj = new clLocationGroup();
    // The object is registered before its fields are read, so a reference back to this index
    // resolves to it.
    objList[objIndex] = obj;

    // Each key is optional; a missing key leaves the constructor default of 0.
    if (dict1.TryGetValue("Pack_Num", out retObj)) obj.Pack_Num = Convert.ToInt32(retObj);
    if (dict1.TryGetValue("Name", out retObj)) obj.Name_TagID = Convert.ToInt64(retObj);
    if (dict1.TryGetValue("Description", out retObj)) obj.Description_TagID = Convert.ToInt64(retObj);
    return obj;
  }
  //###########################################
  public void SerializeToBinFile(string fileName)
  {
    File.WriteAllBytes(fileName, SerializeBin());
  }
  public void SerializeToBinFileZip(string fileName)
  {
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
  }
  /// <summary>
  /// Layout is the type name string followed by Name_TagID and Description_TagID as Int64 values,
  /// with no field keys; DeserializeBin must read in exactly this order.
  /// </summary>
  public byte[] SerializeBin()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBin(bw);
      return bw.ToArray();
    }
  }
  public byte[] SerializeBinZip()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBin(bw);
      return Utils.CompressData(bw.ToArray());
    }
  }
  public void SerializeBin(GBufferWriter bw)
  {
    bw.Write("clLocationGroup");
    bw.Write(Name_TagID);
    bw.Write(Description_TagID);
  }
  //###########################################
  public void SerializeToBinFileVersionSafe(string fileName)
  {
    File.WriteAllBytes(fileName, SerializeBinVersionSafe());
  }
  public void SerializeToBinFileVersionSafeZip(string fileName)
  {
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
  }
  public byte[] SerializeBinVersionSafe()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      return bw.ToArray();
    }
  }
  public byte[] SerializeBinVersionSafeZip()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      return Utils.CompressData(bw.ToArray());
    }
  }
  public void SerializeBinVersionSafe(GBufferWriter bw)
  {
    // After the type name, the Int32 written next is read back by DeserializeBinVersionSafe as the
    // number of field records, and exactly two records follow.
    bw.Write("clLocationGroup");

    // Version
    bw.Write(2);

    // Field Name
    bw.Write(Utils.GetHash((Int64)5605074044463912320, (Int32)8));
    // Each record is two key strings, the first read back as fieldName and the second as
    // fieldHashName, then an Int32 end offset, then the value.
    bw.Write(Utils.GetHash("Name", "long"));
    // A placeholder is written where the end offset goes; after the value is written, the writer
    // seeks back and overwrites it with the position just past the value, then returns to the end.
    int pos1 = bw.Position;
    bw.Write(pos1);
    bw.Write(Name_TagID);
    int pos2 = bw.Position;
    bw.Position = pos1;
    bw.Write(pos2);
    bw.Position = pos2;

    // Field Description
    bw.Write(Utils.GetHash((Int64)4740382968857007792, (Int32)8));
    bw.Write(Utils.GetHash("Description", "long"));
    pos1 = bw.Position;
    bw.Write(pos1);
    bw.Write(Description_TagID);
    pos2 = bw.Position;
    bw.Position = pos1;
    bw.Write(pos2);
    bw.Position = pos2;
  }
  //###########################################
  public void DeserializeFromBinFile(string fileName)
  {
    // A missing file is silently ignored and the object keeps its current values.
    if (File.Exists(fileName))
      DeserializeBin(File.ReadAllBytes(fileName));
  }
  public void DeserializeFromBinFileZip(string fileName)
  {
    if (File.Exists(fileName))
      DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
  }
  public void DeserializeBin(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(data, 0))
    {
      // Discards the leading type-name string so the reader is positioned at the first tag ID.
      br.ReadString();
      DeserializeBin(br);
    }
  }
  public void DeserializeBinZip(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
    {
      br.ReadString();
      DeserializeBin(br);
    }
  }
  /// <summary>
  /// Reads the two Int64 values written by SerializeBin(GBufferWriter); a stream with fewer bytes
  /// fails in the reader.
  /// </summary>
  public void DeserializeBin(GBufferReader br)
  {
    Name_TagID = br.ReadInt64();
    Description_TagID = br.ReadInt64();
  }
  public static clLocationGroup DeserializeObject(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(data, 0))
    {
      br.ReadString();
      return DeserializeObject(br);
    }
  }
  public static clLocationGroup DeserializeObject(GBufferReader br)
  {
    clLocationGroup retObj = new clLocationGroup();
    retObj.DeserializeBin(br);
    return retObj;
  }
  /// <summary>
  /// Version Safe deserialization (void deserialization field after CurrentObject pos)
  /// </summary>
  public bool DeserializeBinVersionSafe(GBufferReader br)
  {
    // Any exception stops the loop, is logged through Error.AddError and turns the result to
    // false; fields read before the failure keep their new values.
    bool Result = true;
    try
    {
      int fieldCountInObject = br.ReadInt32();
      for (int i = 0; i < fieldCountInObject; i++)
        DeserializeFieldVersionSafe(br);
    }
    catch (Exception E)
    {
      Result = false;
      Error.AddError(E.Message);
    }
    return Result;
  }
  private void DeserializeFieldVersionSafe(GBufferReader br)
  {
    string fieldName = br.ReadString();
    string fieldHashName = br.ReadString();
    // Position just past this field's value, used to skip a record whose keys match no reader.
    int fieldEndPos = br.ReadInt32();
    if (ReadField.ContainsKey(fieldName))
    {
      // A matched reader consumes only its own value and the position is not moved to fieldEndPos.
      ReadField[fieldName](br, this);
      return;
    }
    Error.AddError("DeserializeBinVersionSafe: HashID clLocationGroup." + fieldHashName + " not found. Try load by hashName...");
    if (ReadField.ContainsKey(fieldHashName))
    {
      ReadField[fieldHashName](br, this);
      return;
    }
    Error.AddError("DeserializeBinVersionSafe: HashName clLocationGroup." + fieldHashName + " not found. Goto next field.");
    // Jumping to the stored end offset lets records from another layout be skipped without knowing
    // their size.
    br.Position = fieldEndPos;
  }
  /// <summary>
  /// Goes through the byte-array overload, which skips the type-name header before reading records.
  /// </summary>
  public void DeserializeFromBinFileVersionSafeZip(string fileName)
  {
    if (File.Exists(fileName))
      DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
  }
  public void DeserializeFromBinFileVersionSafe(string fileName)
  {
    if (File.Exists(fileName))
      DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
  }
  public void DeserializeBinVersionSafe(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(data, 0))
    {
      br.ReadString();
      DeserializeBinVersionSafe(br);
    }
  }
  public void DeserializeBinVersionSafeZip(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
    {
      br.ReadString();
      DeserializeBinVersionSafe(br);
    }
  }
  public static clLocationGroup DeserializeObjectVersionSafe(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(data, 0))
    {
      br.ReadString();
      return DeserializeObjectVersionSafe(br);
    }
  }
  public static clLocationGroup DeserializeObjectVersionSafe(GBufferReader br)
  {
    clLocationGroup retObj = new clLocationGroup();
    retObj.DeserializeBinVersionSafe(br);
    return retObj;
  }

  /// <summary>
  /// Adds one unit for the opening item and one for the end item, plus one per nonzero tag ID,
  /// matching the items Save writes.
  /// </summary>
  public void CalcMaxSize(ProgressCalc pc)
  {
    pc.MaxValue++;
    if (Name_TagID != 0) pc.IncMax(1);
    if (Description_TagID != 0) pc.IncMax(1);
    pc.MaxValue++;
  }
  public void Save(string fileName, ProgressCalc prg = null)
  {
    if (prg != null)
      CalcMaxSize(prg);

    byte[] Result = null;
    using (FileStringSaver fs = new FileStringSaver(prg))
    {
      // The object's hash is written as its unsigned hash code in decimal.
      Save(fs, "clLocationGroup", "0FC938FB4C08938F", ((uint)GetHashCode()).ToString());
      Result = fs.ToArray();
    }
    File.WriteAllBytes(fileName, Result);
  }
  public void SaveStr(string fileName, ProgressCalc prg = null)
  {
    if (prg != null)
      CalcMaxSize(prg);

    using (FileStringSaver fs = new FileStringSaver(fileName, prg))
    {
      Save(fs, "clLocationGroup", "0FC938FB4C08938F", ((uint)GetHashCode()).ToString());
    }
  }
  /// <summary>
  /// Writes an opening 'O' item, one 'P' item for each nonzero tag ID and a closing 'E' item; zero
  /// IDs are omitted, so Load leaves those fields unchanged.
  /// </summary>
  public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
  {
    // Parametrs
    if (objID != "")    fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0FC938FB4C08938F", FieldID = objID, KeyValue = key, Hash = objHash});
    else                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
    if (Name_TagID != 0)                                     fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "4DC9392580089580", Value = Name_TagID.ToString() });
    if (Description_TagID != 0)                     fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "41C93931CE0896B0", Value = Description_TagID.ToString() });

    fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
  }
  public void Load(string fileName, ProgressCalc prg = null)
  {
    if (File.Exists(fileName))
    {
      using (FileStringLoader fsr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
        Load(fsr);
    }
  }
  public void LoadStr(string fileName, ProgressCalc prg = null)
  {
    if (File.Exists(fileName))
    {
      using (FileStringLoader fsr = new FileStringLoader(fileName, prg))
        Load(fsr);
    }
  }
  /// <summary>
  /// Consumes items until an 'E' item or end of file, dispatching on FieldID; unknown IDs fall
  /// through the switch and are ignored.
  /// </summary>
  public void Load(FileStringLoader sr)
  {
    while(!sr.EndFile)
    {
      FSItem item = sr.Read();
      if (item.Mode == 'E')
        return;

      switch (item.FieldID)
      {
        case "4DC9392580089580":
          {
            FSItem item1 = item;
            // A "Long" item assigns the tag ID directly; an item of any other type is skipped by
            // reading forward to the 'E' item with the same FieldID.
            if (item1.FieldType == "Long")
            {
              if (item1.Mode == 'E' && item1.FieldID == "4DC9392580089580") continue;
              Name_TagID = item1.AsLong();
              continue;
            }
            if (item1.Mode == 'E' && (item1.Mode != 'E' || item1.FieldID == "4DC9392580089580")) continue;
            do
            {
              item1 = sr.Read();
              if (item1.Mode == 'E' && item1.FieldID == "4DC9392580089580") break;
            } while(!sr.EndFile);
          }
          break;
        case "41C93931CE0896B0":
          {
            FSItem item1 = item;
            if (item1.FieldType == "Long")
            {
              if (item1.Mode == 'E' && item1.FieldID == "41C93931CE0896B0") break;
              Description_TagID = item1.AsLong();
              break;
            }
            if (item1.Mode == 'E' && (item1.Mode != 'E' || item1.FieldID == "41C93931CE0896B0")) break;
            do
            {
              item1 = sr.Read();
              if (item1.Mode == 'E' && item1.FieldID == "41C93931CE0896B0") break;
            } while(!sr.EndFile);
          }
          break;
      }
    }
  }
  /// <summary>
  /// Looks for a "clLocationGroup" object in the text and applies it only if it has fields; the
  /// parsed root is freed in the finally block whether or not loading throws.
  /// </summary>
  public void LoadMod(string data)
  {
    using (GStringReader sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        ReadItem objItems = sr.RootObject.ReadObject("clLocationGroup");
        try
        {
          if (objItems != null && objItems.Fields != null && objItems.Fields.Count > 0)
            LoadMod(objItems);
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
  public void LoadMod(ReadItem sr)
  {
    if (sr == null) return;
    // Only keys present in the data overwrite values, so absent fields keep their current tag IDs.
    if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
    if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
  }
  public void InitMod(string data)
  {
    using (GStringReader sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        ReadItem objItems = sr.RootObject.ReadObject("clLocationGroup");
        try
        {
          if (objItems != null && objItems.Fields != null && objItems.Fields.Count > 0)
            InitMod(objItems);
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
  public void InitMod(ReadItem sr)
  {
  }
  /// <summary>
  /// An empty tag name defaults to the class name, in both this overload and the writer overload.
  /// </summary>
  public string Serialize(string tag_name)
  {
    if (tag_name == "") tag_name = "clLocationGroup";
    using (GStringWriter sw = new GStringWriter())
    {
      Serialize(sw, tag_name);
      return sw.ToString();
    }
  }
  public void Serialize(GStringWriter sw, string tag_name)
  {
    if (tag_name == "") tag_name = "clLocationGroup";
    if (sw == null) sw = new GStringWriter();
    sw.WriteObject(tag_name);
    // The class ID is written so Deserialize can confirm the text belongs to this type before
    // reading fields.
    sw.WriteField("ClassID", 1137503032851338127L);
    sw.WriteField("Name", Name_TagID);
    sw.WriteField("Description", Description_TagID);
    sw.WriteEndObject(tag_name);
  }
  public static clLocationGroup Deserialize(string data, string tag_name, bool isStatic = false)
  {
    if (tag_name == "") tag_name = "clLocationGroup";
    using (GStringReader sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        ReadItem objItems = sr.RootObject.ReadObject(tag_name);
        try
        {
          if (objItems != null && objItems.Fields != null && objItems.Fields.Count > 0)
          {
            clLocationGroup newobj = new clLocationGroup();
            // With a mismatched class ID the fields are not read and a default object is still
            // returned; null is returned only when the tag is missing or has no fields.
            if (objItems.ReadInt64("ClassID") == 1137503032851338127L)
              newobj.Deserialize(objItems, isStatic);
            return newobj;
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
  public void Deserialize(ReadItem sr, bool isStatic = false)
  {
    if (sr != null)
    {
      // The static ID is taken only when the caller asks for static loading and the key exists.
      if (sr.Exists("StaticObjectID") && isStatic)
      {
        this.clLocationGroup_ObjectID = sr.ReadInt64("StaticObjectID");
        // A zero ID is never registered, and an ID that is already registered keeps its first
        // object.
        if(this.clLocationGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLocationGroup_ObjectID))
          ClassCreator.AllStaticObjects[this.clLocationGroup_ObjectID] = this;
      }
      Name_TagID = sr.ReadInt64("Name");
      Description_TagID = sr.ReadInt64("Description");
    }
  }
}
}
