/*  This file has been generated. DO NOT CHANGE */

using System;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using LogicEngine;

namespace LogicEngine
{
  /// <summary>
  /// Holds a list of Ability references plus a DontDestroy flag, and carries its own converters for
  /// five formats: a packed dictionary list (Pack/UnPack), a positional binary stream
  /// (SerializeBin/DeserializeBin), a field-tagged binary stream (the VersionSafe methods), an item
  /// stream (Save/Load), and a text tree (Serialize/Deserialize and the Mod loaders). In each
  /// format, an Ability with a nonzero static ID is stored as a reference to an entry in
  /// ClassCreator's static tables rather than copied. Repeated instances are written once and then
  /// referenced by a hash.
  /// </summary>
  public class MapTriggerType : IPackable, IClonable // Pack_Num, Pack_ID
  {
    public string EditorObjectName    { get; set; }

    public long Static_ObjectID
    {
      // The only value that Pack and Static_ObjectID read, so setting MapTriggerType_ObjectID to a
      // key of ClassCreator.StaticObjects makes Pack emit a reference instead of the object's
      // fields.
      get { return MapTriggerType_ObjectID; }
    }

    /// <summary>
    /// Static hook that only the parameterless constructor raises, so objects made by the copy
    /// constructor or Clone do not trigger it.
    /// </summary>
    public static System.Action<MapTriggerType> OnObjectCreated;
    /// <summary>
    /// Pack_Num and Pack_ID are bookkeeping for Pack: Pack_ID marks the pass that last packed this
    /// object, and Pack_Num is its index in that pass's list, which later visits in the same pass
    /// return as a back-reference.
    /// </summary>
    public int Pack_Num = 0;
    public long Pack_ID = 0;

    public MapTriggerType PrototypeObject = null;
    public long MapTriggerType_ObjectID = 0;
    public bool DontDestroy = false;

    public MapTriggerType()
    {
      // The hash is assigned before OnObjectCreated runs, so handlers already see a nonzero
      // HashID.
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }

    public virtual void GetFieldList(List<System.Object> list, bool goInDeep = false)
    {
    }

    public virtual void GetAbilityFieldList(List<System.Object> list, bool goInDeep = false)
    {
    }

    ~MapTriggerType()
    {
    }

    // Copy
    public void CopyFrom(MapTriggerType obj)
    {
      if (obj == null)
        return;
      // Copies the list reference rather than the list, so both objects share the same Abilities
      // list from then on; the static ID and pack bookkeeping are left unchanged.
      this.Abilities              = obj.Abilities;
      this.DontDestroy            = obj.DontDestroy;
    }
    /// <summary>
    /// Copy constructor: it does not assign hashID or raise OnObjectCreated, so the copy gets its
    /// hash lazily on first HashID access.
    /// </summary>
    public MapTriggerType(MapTriggerType obj)
    {
      if (obj == null)
        return;

      if (obj.Abilities != null) 
      {
        Abilities = new List<Ability>();
        for (int i1 = 0; i1 < obj.Abilities.Count; i1++)
        {
          if (obj.Abilities[i1] != null) 
          {
            // Abilities registered as static objects are shared by reference, while others are
            // deep-copied through Ability's copy constructor; null slots stay null, so indices
            // line up with the source.
            if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i1].Static_ObjectID)) 
            {
              Abilities.Add(obj.Abilities[i1]);
            }
            else 
            {
              Abilities.Add(new Ability(obj.Abilities[i1]));
            }
          }
              else
          {
            Abilities.Add(null);
          }
        }
      }
      else
        Abilities          = null;
      this.DontDestroy            = obj.DontDestroy;
    }

    private int hashID = 0;
    public int HashID
    {
      get
      {
        // Assigned lazily for instances that skipped the parameterless constructor, for example
        // copies; the binary serializers use this value as the identity of each non-static
        // Ability.
        if (hashID == 0)
        {
          System.Threading.Interlocked.Exchange(ref hashID , ClassCreator.NewHash);
        }
        return hashID;
      }
    }

    public List<Ability> Abilities = new List<Ability>();
    public void Clear()
    {
      // Empties the existing list in place, so anyone holding the same list (for example after
      // CopyFrom) sees it emptied too; a null list stays null.
      if (Abilities != null)
      {
        Abilities.Clear();
      }
      this.DontDestroy = false;
    }

    // Clone
    public MapTriggerType Clone()
    {
      return new MapTriggerType(this);
    }
    public object CloneObject()
    {
      return new MapTriggerType(this);
    }

    /// <summary>
    /// Starts a new pack pass whose ID is the current tick count, so Pack_ID values left by earlier
    /// passes normally do not match and every object is packed again.
    /// </summary>
    public List<Dictionary<string, object>> PackObject()
    {
      List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
      long packID = DateTime.Now.Ticks;
      Pack(packList, packID);
      return packList;
    }

    // pack object in list dictionary
    public object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      // The returned reference string is "<runtime type name>#<number>", where the number is a
      // static ID for static objects and a packList index otherwise.
      string className = GetType().Name;
      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) // is static object
        return className + "#" + Static_ObjectID;
      // This object was already packed during this pass, so a back-reference to its earlier entry
      // is returned instead of a second copy; this is how shared and cyclic references survive
      // packing.
      if (Pack_ID == packID)
        return className + "#" + Pack_Num;
      Dictionary<string, object> dict = new Dictionary<string, object>();
      // The dictionary is added to packList before the Abilities are packed, so the root object
      // gets its slot first; UnPackObject relies on this by starting at index 0.
      int num = Global.AddItem<Dictionary<string, object>>(packList, dict);
      Pack_ID = packID;
      // Pack_ID and Pack_Num are set before recursing, so a cycle that leads back here hits the
      // back-reference branch above instead of recursing forever.
      Pack_Num = num;
      dict["Pack_Num"] = num;
      if (Abilities != null)
      {
        List<object> list1 = new List<object>();
        foreach (Ability obj1 in Abilities)
        {
          list1.Add(obj1.Pack(packList, packID));
        }
        dict["Abilities"] = list1;
      }
      // A false flag is not written; UnPack then leaves the default of false.
      if (DontDestroy != false)
      {
        dict["DontDestroy"] = DontDestroy;
      }
      return className + "#" + num;
    }

    // upack object in list dictionary
    static public MapTriggerType UnPackObject(List<Dictionary<string, object>> packList)
    {
      if (packList != null && packList.Count > 0 && packList[0] != null) // не пустой
      {
        Dictionary<int, object> unpackedList = new Dictionary<int, object>();
        return (MapTriggerType)UnPack(packList, 0, unpackedList);
      }
      return null;
    }

    // upack object in list dictionary
    static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      // IDs whose upper 32 bits are set are treated as static object IDs and resolved only through
      // ClassCreator.StaticObjects; smaller IDs are indices into packList, so id 3 reads
      // packList[3].
      if ((id >> 32) != 0) // static object
      {
        if (ClassCreator.StaticObjects.ContainsKey(id)) // is static
          return ClassCreator.StaticObjects[id];
        return null;
      }

      int num = (int)id;
      object o;
      // Each index is built at most once per unpack, and later references get the same instance.
      if (objList.TryGetValue(num, out o))
        return o;

      if (num < packList.Count)
      {
        Dictionary<string, object> dict = packList[num];
        MapTriggerType obj = new MapTriggerType();
        // The new object is recorded before its Abilities are read, so an Ability entry that
        // refers back to this index resolves to this same object.
        objList[num] = obj;
        if (dict.TryGetValue("Pack_Num", out o)) obj.Pack_Num = Convert.ToInt32(o);
        if (dict.TryGetValue("Abilities", out o))
        {
          List<object> list = (List<object>)o;
          obj.Abilities = new List<Ability>(list.Count);
          foreach (object obj1 in list)
          {
            // Each element is one of the reference values that Pack returned; ClassCreator.UnPack
            // turns it back into an object through the same packList and objList.
            obj.Abilities.Add((Ability)(ClassCreator.UnPack(obj1, packList, objList)));
          }
        }

        if (dict.TryGetValue("DontDestroy", out o)) obj.DontDestroy = Convert.ToBoolean(o);

        return obj;
      }
      return null;
    }


    // binary serialization
    public void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }
    public void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    public byte[] SerializeBin()
    {
      // Writes the class tag string first; DeserializeBin(byte[]) and DeserializeObject(byte[])
      // skip exactly one leading string before reading fields.
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBin(bw);
        return bw.ToArray();
      }
    }
    public byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    /// <summary>
    /// Positional layout with no field markers: the tag, then the Abilities block, then one bool.
    /// DeserializeBin(GBufferReader) reads the same sequence without the tag, so fields must be
    /// added or reordered in both methods together.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      // object tag
      bw.Write("MapTriggerType");
      // start fields
      if (Abilities != null)
      {
        // List encoding: a count, or -1 for a null list, followed by one entry per element; an
        // entry is -1 for null, -2 followed by a 64-bit static ID, or a 32-bit HashID optionally
        // followed by the full object.
        bw.Write(Abilities.Count);
        for (int n1 = 0; n1 < Abilities.Count; n1++)
        {
          if (Abilities[n1] == null) // null
          {
            bw.Write((Int32)(-1));
          }
          else
          {
            if (Abilities[n1].Static_ObjectID != 0) // static            
            {
              bw.Write((Int32)(-2));
              bw.Write(Abilities[n1].Static_ObjectID);              
            }
            else
            {
              Int32 objHashID_Abilities = (Int32)Abilities[n1].HashID; // hashID
              bw.Write(objHashID_Abilities);
              // The full object body follows the hash only the first time that hash is written to
              // this writer; later occurrences write only the hash, and the reader maps it back to
              // the instance it already created.
              if (!bw.ContainSavedObject(objHashID_Abilities))
              {
                bw.AddToSaveObject(objHashID_Abilities);
                Abilities[n1].SerializeBin(bw);
              }
            }
          }
        }
      }
      else
        bw.Write((Int32)(-1)); // null
      bw.Write(DontDestroy);
    }

    // serializeVersionSafe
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
        this.SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    public byte[] SerializeBinVersionSafeZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        this.SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray()); // !!! ToArray();
      }
    }
    /// <summary>
    /// Tagged layout: after the class tag and a field count, each field is a HashID string, a
    /// HashName string, an int slot later patched with the field's end position, and then the field
    /// data. A reader that does not recognise a field can jump to that end position.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      // object tag
      bw.Write("MapTriggerType");
      // Must equal the number of field blocks written below, because DeserializeBinVersionSafe
      // reads exactly this many blocks.
      bw.Write(2); // count fields = 2
      // start fields
      bw.Write(Utils.GetHash(7657509387094924637L, 1549457072735065385L)); // HashID = Abilities
      bw.Write(Utils.GetHash("Abilities", "List<Ability>")); // HashName = Abilities
      // Remembers where the placeholder int goes, so it can be overwritten once the field's size
      // is known.
      int tag_pos_Abilities = bw.Position;
      bw.Write(tag_pos_Abilities); // tag pos
      if (Abilities != null)
      {
        bw.Write(Abilities.Count);
        for (int n1 = 0; n1 < Abilities.Count; n1++)
        {
          if (Abilities[n1] == null) // null
          {
            bw.Write((Int32)(-1));
          }
          else
          {
            if (Abilities[n1].Static_ObjectID != 0) // static            
            {
              bw.Write((Int32)(-2));
              bw.Write(Abilities[n1].Static_ObjectID);              
            }
            else
            {
              Int32 objHashID_Abilities = (Int32)Abilities[n1].HashID; // hashID
              bw.Write(objHashID_Abilities);
              if (!bw.ContainSavedObject(objHashID_Abilities))
              {
                bw.AddToSaveObject(objHashID_Abilities);
                Abilities[n1].SerializeBinVersionSafe(bw);
              }
            }
          }
        }
      }
      else
        bw.Write((Int32)(-1)); // null
      // Back-patching: for example, if the slot is at position 40 and the field data ends at 95,
      // the writer seeks to 40, writes 95, and returns to 95 so the next field continues from
      // there.
      int tag_pos_Abilities_end = bw.Position;
      bw.Position = tag_pos_Abilities;
      bw.Write(tag_pos_Abilities_end); // tag len
      bw.Position = tag_pos_Abilities_end;
      bw.Write(Utils.GetHash(1899986773325573040L, 3L)); // HashID = DontDestroy
      bw.Write(Utils.GetHash("DontDestroy", "bool")); // HashName = DontDestroy
      int tag_pos_DontDestroy = bw.Position;
      bw.Write(tag_pos_DontDestroy); // tag pos
      bw.Write(DontDestroy);
      int tag_pos_DontDestroy_end = bw.Position;
      bw.Position = tag_pos_DontDestroy;
      bw.Write(tag_pos_DontDestroy_end); // tag len
      bw.Position = tag_pos_DontDestroy_end;
    }

    // deserialize from bin
    public void DeserializeFromBinFile(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBin(File.ReadAllBytes(fileName));
    }
    public void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }
    /// <summary>
    /// Skips the leading tag without checking it; the positional reader then assumes the bytes
    /// follow SerializeBin's exact field order.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        this.DeserializeBin(br);
      }
    }
    public void DeserializeBinZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) // unpack
      {
        br.ReadString();
        this.DeserializeBin(br);
      }
    }
    public void DeserializeBin(GBufferReader br)
    {
      Int32 objHashID_Abilities = 0;
      { // array, IList
        Int32 cnt_Abilities = br.ReadInt32();
        if (cnt_Abilities == -1) // null
          Abilities = null;
        else
        {
          Abilities = new List<Ability>();
          for (int i_Abilities = 0; i_Abilities < cnt_Abilities; i_Abilities++)
          {
            objHashID_Abilities = br.ReadInt32(); // hashID
            // Decodes the three entry kinds that SerializeBin writes; an unknown static ID becomes
            // null instead of raising an error.
            if (objHashID_Abilities == -1) // null
              Abilities.Add(null);
            else if (objHashID_Abilities == -2) // static
            {
              long staticObjectID_Abilities = br.ReadInt64(); // staticObjectID
              if (staticObjectID_Abilities != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID_Abilities))
                Abilities.Add((Ability)ClassCreator.StaticObjects[staticObjectID_Abilities]);
              else
                Abilities.Add(null);
            }
            else if (br.ContainReadObject(objHashID_Abilities)) // пропущенный объект
              Abilities.Add((Ability)(br.GetReadObject(objHashID_Abilities)));
            else
            {
              // For a first occurrence, the nested object's own leading tag string names the class
              // to create; the instance is registered under its hash before its fields are read,
              // so self-references inside it resolve.
              Ability obj = ClassCreator.Create(br.ReadString()) as Ability;
              if (obj != null)
              {
                br.AddToReadObject(objHashID_Abilities, obj);
                obj.DeserializeBin(br);
              }
              Abilities.Add(obj);
            }
          }
        }
      }
      // Read last because SerializeBin writes DontDestroy after the Abilities block.
      DontDestroy = br.ReadBool();
    }

    // bin
    public static MapTriggerType DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }

    // bin
    public static MapTriggerType DeserializeObject(GBufferReader br)
    {
      MapTriggerType obj = new MapTriggerType();
      obj.DeserializeBin(br);
      return obj;
    }

    private delegate void DReadMapTriggerTypeField(GBufferReader br, MapTriggerType obj);
    private static Dictionary<string, DReadMapTriggerTypeField> ReadField = new Dictionary<string, DReadMapTriggerTypeField>();
    /// <summary>
    /// Fills ReadField, which maps field keys to reader delegates; each delegate is stored under
    /// both the name/type hash and the numeric hash, matching the two keys that
    /// SerializeBinVersionSafe writes per field.
    /// </summary>
    static MapTriggerType()
    {
      ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(7657509387094924637L, 1549457072735065385L)] = new DReadMapTriggerTypeField(
      (br, obj) =>
      { // array, IList
        Int32 objHashID_Abilities = 0;
        Int32 cnt_Abilities = br.ReadInt32();
        if (cnt_Abilities == -1) // null
          obj.Abilities = null;
        else
        {
          obj.Abilities = new List<Ability>();
          for (int i_Abilities = 0; i_Abilities < cnt_Abilities; i_Abilities++)
          {
            objHashID_Abilities = br.ReadInt32(); // hashID
            if (objHashID_Abilities == -1) // null
              obj.Abilities.Add(null);
            else if (objHashID_Abilities == -2) // static
            {
              long staticObjectID_Abilities = br.ReadInt64(); // staticObjectID
              if (staticObjectID_Abilities != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID_Abilities))
                obj.Abilities.Add((Ability)ClassCreator.StaticObjects[staticObjectID_Abilities]);
              else
                obj.Abilities.Add(null);
            }
            else if (br.ContainReadObject(objHashID_Abilities)) // пропущенный объект
              obj.Abilities.Add((Ability)(br.GetReadObject(objHashID_Abilities)));
            else
            {
              Ability objItem = ClassCreator.Create(br.ReadString()) as Ability;
              if (objItem != null)
              {
                br.AddToReadObject(objHashID_Abilities, objItem);
                // Nested Abilities in this format are read with DeserializeBinVersionSafe, to
                // match SerializeBinVersionSafe writing them that way.
                objItem.DeserializeBinVersionSafe(br);
              }
              obj.Abilities.Add(objItem);
            }
          }
        }
      }
      );
      ReadField[Utils.GetHash("DontDestroy", "bool")] = ReadField[Utils.GetHash(1899986773325573040L, 3L)] = new DReadMapTriggerTypeField(
      (br, obj) =>
      {
        obj.DontDestroy = br.ReadBool();
      }
      );
    }

    // bin
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // Returns false and logs the exception message through Error.AddError if any field fails;
      // fields read before the failure keep their new values.
      bool result = true;
      try
      {
        int fieldCnt = br.ReadInt32();
        for (int i = 0; i < fieldCnt; i ++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception e)
      {
        result = false;
        Error.AddError(e.Message);
      }
      return result;
    }
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      // field data
      string fieldHashID = br.ReadString(); // HashID
      string fieldHashName = br.ReadString(); // HashName
      int fieldLen = br.ReadInt32(); // Len
      // Tries HashID first and then falls back to HashName; each miss is logged through
      // Error.AddError.
      if (ReadField.ContainsKey(fieldHashID))
      {
        ReadField[fieldHashID](br, this);
      }
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID MapTriggerType." + fieldHashName + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(fieldHashName))
        {
          ReadField[fieldHashName](br, this);
        }
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName MapTriggerType." + fieldHashName + " not found. Goto next field.");
          // The length slot holds an absolute end position, not a byte count, so assigning it to
          // Position skips an unknown field's data entirely.
          br.Position = fieldLen;
        }
      }
    }

    // bin
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
      {
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        this.DeserializeBinVersionSafe(br);
      }
    }
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) // unpack
      {
        br.ReadString();
        this.DeserializeBinVersionSafe(br);
      }
    }
    // bin
    public static MapTriggerType DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }

    // bin
    public static MapTriggerType DeserializeObjectVersionSafe(GBufferReader br)
    {
      MapTriggerType obj = new MapTriggerType();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }

    /// <summary>
    /// Adds to the progress total the same number of steps as the items Save writes: one for the
    /// object header, two for the list header and Count, one per static, repeated or null element,
    /// the nested object's own total for a first occurrence, one for the list end, one if
    /// DontDestroy is true, and one for the object end. Keep it in step with Save.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue += 1;

      if (Abilities != null)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i_Abilities = 0; i_Abilities < Abilities.Count; i_Abilities ++)
        {
          if (Abilities[i_Abilities] != null)
          {
            if (Abilities[i_Abilities].Ability_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else 
            if (!pc.ObjSet.Contains(Abilities[i_Abilities].GetHashCode())) 
            {
              // Uses the same GetHashCode-keyed set logic as Save, so an instance is counted in
              // full only once, matching the single time Save writes it in full.
              pc.ObjSet.Add(Abilities[i_Abilities].GetHashCode());
              Abilities[i_Abilities].CalcMaxSize(pc);
            }
            else
              pc.IncMax(1);
          }
          else
            pc.IncMax(1);
        }
        pc.IncMax(1);
      }

      if (DontDestroy != false)
      {
        pc.IncMax(1);
      }

      pc.MaxValue += 1;
    }

    // save to binary file
    public void Save(string fileName, ProgressCalc prg = null)
    {
    // The progress total is computed before saving, so prg can report progress against it while
    // items are written.
    if (prg != null) CalcMaxSize(prg);
    byte[] data = null;
    using (FileStringSaver fs = new FileStringSaver(prg))
    {
    // Passes the unsigned form of GetHashCode as this object's hash; Load uses such hashes to
    // reconnect shared instances.
    Save(fs, "MapTriggerType", "7E44F032DA031A2B", ((UInt32)GetHashCode()).ToString(), "");
    data = fs.ToArray();
    }
    File.WriteAllBytes(fileName, data);
    }

    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
    if (prg != null) CalcMaxSize(prg);
    using (FileStringSaver fs = new FileStringSaver(fileName, prg))
    {
    Save(fs, "MapTriggerType", "7E44F032DA031A2B", ((UInt32)GetHashCode()).ToString(), "");
    }
    }

    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // A top-level call passes a class ID and gets a full header; nested Abilities are saved with
      // an empty objID and get the short header.
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7E44F032DA031A2B", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

    // field Abilities, ClassType - Ability
      if (Abilities != null)
      {
    fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "6A44F03762031D5D", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((UInt32)(Abilities.GetHashCode())).ToString() });
    fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
        for (int i1 = 0; i1 < Abilities.Count; i1++)
        {
          if (Abilities[i1] != null)
          {
    // Static Abilities are written as a reference by ID; other instances are written in full the
    // first time their GetHashCode is seen and as a hash-only item after that.
    if (Abilities[i1].Ability_ObjectID != 0)
    {
      fs.Write(new FSItem('P') { Name = "Abilities[" + i1 + "]", StaticID = Abilities[i1].Ability_ObjectID.ToString() });
    }
    else if (!fs.ObjSet.Contains(Abilities[i1].GetHashCode()))
    {
     fs.ObjSet.Add(Abilities[i1].GetHashCode());
            Abilities[i1].Save(fs, "Abilities[" + i1 + "]", "", ((UInt32)(Abilities[i1].GetHashCode())).ToString(), "");
    }
            else
    {
    fs.Write(new FSItem('P') { Name = "Abilities[" + i1 + "]", Hash = ((UInt32)(Abilities[i1].GetHashCode())).ToString() });  
    }
          }
          else
    {
      fs.Write(new FSItem('P') { Name = "Abilities[" + i1 + "]", Value = "null"});
    }        
        }
    fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "6A44F03762031D5D" });
      }

    // field DontDestroy, ClassType - Bool
      if (DontDestroy != false)
      {
    // Written only when true; Load does not assign DontDestroy when the item is absent, so loading
    // into an object whose flag is already true leaves it true.
    fs.Write(new FSItem('P') { Name = "DontDestroy", FieldType = "Bool", FieldID = "1A5E1BE75E02EBB0", Value = DontDestroy.ToString() });
      }

    fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

    }

    // load list from binary file
    public void Load(string fileName, ProgressCalc prg = null)
    {
    if (File.Exists(fileName))
    using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
    {
    Load(sr);
    }
    }

    public void LoadStr(string fileName, ProgressCalc prg = null)
    {
    if (File.Exists(fileName))
    using (FileStringLoader sr = new FileStringLoader(fileName, prg))
    {
    Load(sr);
    }
    }

    /// <summary>
    /// Reads items until the end item of the current object, which is consumed before returning.
    /// Items are dispatched by FieldID, and FieldIDs not handled below are ignored.
    /// </summary>
    public void Load(FileStringLoader sr)
    {

    while (!sr.EndFile)
    {
    FSItem item = sr.Read();
    if (item.Mode == 'E') // End of class
    {
    return;
    }
    switch (item.FieldID)
    {
    // field Abilities, ClassType - Ability
      case "6A44F03762031D5D":
      {
      FSItem item1 = item;
      // A list header is accepted only if it names a List of this Ability class ID; otherwise
      // item1 stays the header and the code below skips ahead to the list's end item.
      if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529" )
      {
      item1 = sr.Read();
      int.TryParse(item1.Value, out int cnt_Abilities1);
      // Pre-sizes the list with nulls, so a "null" element item or an unresolved reference leaves
      // its slot null; for example, Count 3 gives [null, null, null] before any element is read.
      Abilities = new List<Ability>(new Ability[cnt_Abilities1]);
            for (int n_Abilities1 = 0; n_Abilities1 < cnt_Abilities1; )
            {
              item1 = sr.Read(); // Abilities[0 < x < Count]
              // An end item before Count elements stops the loop early; the remaining slots keep
              // null.
              if (item1.Mode == 'E' && item1.FieldID == "6A44F03762031D5D") // end of list
                break;
              long staticObjectID_Field = 0;
              UInt32 objHashID_Abilities = 0;
              Ability objItem = null;
              if (!string.IsNullOrEmpty(item1.StaticID) && item1.StaticID != "0")
              {
                long.TryParse(item1.StaticID, out staticObjectID_Field);
              }
              // Resolution order: static table first, then an instance already loaded under the
              // same hash, and only an 'O' header creates a new Ability.
              if (staticObjectID_Field != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID_Field))
              {
                objItem = (Ability)ClassCreator.StaticObjects[staticObjectID_Field];
              }
              else
              {
              if (!string.IsNullOrEmpty(item1.Hash) && item1.Hash != "0")
              {
                UInt32.TryParse(item1.Hash, out objHashID_Abilities);
              }
              if (objHashID_Abilities != 0 && sr.Exists(objHashID_Abilities))
              {
                objItem = (Ability)(sr.Objects[objHashID_Abilities]);
              }
              else if (item1.Mode != 'P')
              {
              objItem = new Ability(); 
              // The new Ability is registered under its hash before Load, so references back to it
              // from inside its own data resolve to this instance.
              if (objHashID_Abilities > 0) 
                sr.Objects[objHashID_Abilities] = objItem;
              objItem.Load(sr);
              }
              }
              Abilities[n_Abilities1] = objItem;
              n_Abilities1 ++;
            }
        }

      // When the loop stopped on the end item it is already consumed; otherwise items are read
      // until the end item of this list, which is also consumed.
      if (item1.Mode == 'E' && item1.FieldID == "6A44F03762031D5D") // end of list
        break;
    // to end of tag
    do
    {
      item1 = sr.Read();
      if (item1.Mode == 'E' && item1.FieldID == "6A44F03762031D5D") // end of list
        break;
    }
    while (!sr.EndFile);
      }
      break;
    // field DontDestroy, ClassType - Bool
      case "1A5E1BE75E02EBB0":
      {
      FSItem item1 = item;
     // A Bool-typed item sets the flag from its value; any other type is skipped up to its end
     // item.
     if (item.FieldType == "Bool")
              {
                if (item1.Mode != 'E' || item1.Mode != 'E' || item1.FieldID != "1A5E1BE75E02EBB0") // end of list
                  DontDestroy = item1.AsBool();
              }
              else
              if (item1.Mode != 'E' || item1.Mode == 'E' && item1.FieldID != "1A5E1BE75E02EBB0") // end of list
                // to end of tag
                do
                {
                  item1 = sr.Read();
                  if (item1.Mode == 'E' && item1.FieldID == "1A5E1BE75E02EBB0") // end of list
                    break;
                }
                while (!sr.EndFile);
      }
      break;

    }

    }
    }

    /// <summary>
    /// Parses the text, applies the "MapTriggerType" object as a modification if it has fields, and
    /// frees the parsed tree in every case, including when an exception is rethrown.
    /// </summary>
    public void LoadMod(string data)
    {
      using (GStringReader sw = new GStringReader(data))
      {
        if (sw.RootObject != null)
        {
          ReadItem sr = sw.RootObject.ReadObject("MapTriggerType");
          try
          {
            if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
            {
              LoadMod(sr);
            }
          }
          catch (Exception e)
          {
            throw e;
          }
          finally
          {
            sw.RootObject.Free();
          }
        }
      }
    }

    /// <summary>
    /// Applies a modification that only touches what the data names: Ability entries without a
    /// nonzero StaticObjectID are ignored, and DontDestroy changes only if present.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;

    ReadItem sr1 = null;
      sr1 = sr.ReadObject("Abilities"); // start load list 
      if (sr1 != null)
      {
        foreach (var item in sr1.Fields)
        {
              long staticObjectID_Field = 0;
              if (item.Value.Exists("StaticObjectID"))
              {
               staticObjectID_Field = item.Value.ReadInt64("StaticObjectID"); // objStaticID 
              }

              if (staticObjectID_Field != 0)
              {
                Ability objItem = null;
                // Matches by Static_ObjectID; the first Ability with the same ID is updated in
                // place.
                foreach (var item1 in Abilities) // Список объектов 
                {
                  if (item1.Static_ObjectID == staticObjectID_Field)
                  {
                    objItem = item1;
                    break;
                  }
                }
                if (objItem != null)
                {
                  objItem.LoadMod(item.Value);
                }
                else
                {
                  if (sr.Exists("Abilities"))
                  {
                    // With no match, a new Ability is built from the entry, appended, and
                    // registered under that ID in both StaticObjects and AllStaticObjects, so
                    // later lookups by ID resolve to it.
                    objItem = new Ability();
                    objItem.LoadMod(item.Value);
                    Abilities.Add(objItem);
                    if (item.Value.Exists("StaticObjectID"))
                    {
                      objItem.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
                      ClassCreator.StaticObjects[objItem.Ability_ObjectID] = objItem;
                      ClassCreator.AllStaticObjects[objItem.Ability_ObjectID] = objItem;
                    }            
                  }
                }
              }
         }
      }
    if (sr.Exists("DontDestroy"))
    {
    DontDestroy = sr.ReadBoolean("DontDestroy");
    }
    }

    public void InitMod(string data)
    {
      using (GStringReader sw = new GStringReader(data))
      {
        if (sw.RootObject != null)
        {
          ReadItem sr = sw.RootObject.ReadObject("MapTriggerType");
          try
          {
            if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
            {
              InitMod(sr);
            }
          }
          catch (Exception e)
          {
            throw e;
          }
          finally
          {
            sw.RootObject.Free();
          }
        }
      }
    }

    /// <summary>
    /// Walks the same Ability entries as LoadMod(ReadItem) but only updates Abilities that already
    /// match by Static_ObjectID; it never adds entries and never changes DontDestroy.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;

      ReadItem sr1 = null;
      sr1 = sr.ReadObject("Abilities"); // start load list 
      if (sr1 != null)
      {
        foreach (var item in sr1.Fields)
        {
              long staticObjectID_Field = 0;
              if (item.Value.Exists("StaticObjectID"))
              {
               staticObjectID_Field = item.Value.ReadInt64("StaticObjectID"); // objStaticID 
              }

              if (staticObjectID_Field != 0)
              {
                Ability objItem = null;
                foreach (var item1 in Abilities) // Список объектов 
                {
                  if (item1.Static_ObjectID == staticObjectID_Field)
                  {
                    objItem = item1;
                    break;
                  }
                }
                if (objItem != null)
                {
                  objItem.InitMod(item.Value);
                }
              }
         }
      }
    }

    // text serialization
    public string Serialize(string tag_name)
    {
      // An empty tag name falls back to the class name; Deserialize applies the same default, so
      // both sides look for the same object.
      if (tag_name == "")
        tag_name = "MapTriggerType";
      using (GStringWriter sw = new GStringWriter())
      {
        this.Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    // ObjSet - используется для сериализации, чтобы не было повторов
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") 
        tag_name = "MapTriggerType";
      if (sw == null) 
        sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // The class ID written here is checked by Deserialize(string, ...), which skips reading
      // fields if it differs.
      sw.WriteField("ClassID", (long)9098661248391911979);
      if (Abilities != null)
      {
        sw.WriteObject("Abilities");
        sw.WriteField("Count", Abilities.Count);
        for (int n1 = 0; n1 < Abilities.Count; n1++)
        {
          if (Abilities[n1] != null)
          {
            // Static Abilities are written as an ObjectID field only; null elements write nothing,
            // and Deserialize leaves those slots null.
            if (Abilities[n1].Ability_ObjectID != 0)
            {
              sw.WriteField("Abilities[" + n1 + "].ObjectID", Abilities[n1].Ability_ObjectID);
            }
            else
            {
              sw.WriteField("Abilities[" + n1 + "].Hash", Abilities[n1].GetHashCode()); // Any object
              // Deduplication is keyed on GetHashCode through sw.ObjSet: the nested object is
              // written only on the first occurrence, and later occurrences carry just the Hash
              // field.
              if (!sw.ObjSet.Contains(Abilities[n1].GetHashCode()))
              {
                Abilities[n1].Serialize(sw, "Abilities[" + n1 + "]");
                sw.ObjSet.Add(Abilities[n1].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Abilities");
      }
      // The last argument is usefalse: a false value is not written, and reading defaults to false.
      sw.WriteField("DontDestroy", DontDestroy, false);
      sw.WriteEndObject(tag_name);
    }

    // Deserialize
    public static MapTriggerType Deserialize(string data, string tag_name, bool isStatic = false)
    {
      // Returns null when the text has no root or the tagged object is missing or empty. If the
      // ClassID does not match, it returns a new instance with default fields instead of null.
      if (tag_name == "")
        tag_name = "MapTriggerType";
      using (GStringReader sw = new GStringReader(data))
      {
        if (sw.RootObject != null)
        {
          ReadItem sr = sw.RootObject.ReadObject(tag_name);
          try
          {
            if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
            {
              MapTriggerType obj = new MapTriggerType();
              if (sr.ReadInt64("ClassID") == (long)9098661248391911979)
              {
                obj.Deserialize(sr, isStatic);
              }
              return obj;
            }
          }
          catch (Exception e)
          {
            throw e;
          }
          finally
          {
            sw.RootObject.Free();
          }
        }
      }
      return null;
    }

    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // Abilities is reset to an empty list first, so a null sr yields an empty list rather than
      // the previous contents.
      Abilities = new List<Ability>();
      if (sr != null)
      {
      Int32 objHashID_Abilities = 0;
      long staticObjectID_Abilities = 0;
      ReadItem sMyList4 = null;
      // Only when isStatic is set is this object registered in AllStaticObjects under its
      // StaticObjectID; an existing entry for that ID is kept.
      if (sr.Exists("StaticObjectID") && isStatic)
      {
      MapTriggerType_ObjectID = sr.ReadInt64("StaticObjectID");
      if (MapTriggerType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MapTriggerType_ObjectID))
        {
          ClassCreator.AllStaticObjects[MapTriggerType_ObjectID] = this;
        }
      }
      sMyList4 = sr.ReadObject("Abilities");
      if (sMyList4 != null)
      {
      int cnt_Abilities = sMyList4.ReadInt32("Count");
        // Pre-fills Count null slots; elements that resolve to nothing keep null.
        Abilities = new List<Ability>(new Ability[cnt_Abilities]);
        for (int i_Abilities = 0; i_Abilities < cnt_Abilities; i_Abilities ++ )
        {
      // An ObjectID field resolves only through StaticObjects; an unknown ID leaves the slot null.
      if (sMyList4.Exists("Abilities[" + i_Abilities + "].ObjectID"))
          {
            staticObjectID_Abilities = sMyList4.ReadInt64("Abilities[" + i_Abilities + "].ObjectID");
            if (staticObjectID_Abilities != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID_Abilities))
              Abilities[i_Abilities] = (Ability)ClassCreator.StaticObjects[staticObjectID_Abilities];
          }
          else
          if (sMyList4.Exists("Abilities[" + i_Abilities + "]") || sMyList4.Exists("Abilities[" + i_Abilities + "].Hash"))
          {
          objHashID_Abilities = sMyList4.ReadInt32("Abilities[" + i_Abilities + "].Hash"); // hashID
          // Reuses an instance already read under the same hash from this StringReader; otherwise
          // it deserializes the nested object and registers it under that hash for later elements.
          if (objHashID_Abilities != 0 && sMyList4.StringReader.Exists(objHashID_Abilities))
          {
              Abilities[i_Abilities] = (Ability)(sMyList4.StringReader.Objects[objHashID_Abilities]);
          }
          else
          {
            Abilities[i_Abilities] = new Ability();
            ReadItem sMyList41 = sMyList4.ReadObject("Abilities[" + i_Abilities + "]");
            Abilities[i_Abilities].Deserialize(sMyList41, isStatic);
            if (objHashID_Abilities != 0)
            {
              sMyList4.StringReader.Objects[objHashID_Abilities] = Abilities[i_Abilities];
            }
          }
          }
        }
      }
     DontDestroy = sr.ReadBoolean("DontDestroy");
      }
    }
  }
}
