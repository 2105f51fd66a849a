using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace LogicEngine
{
  // types
  //+add types
  //*add types

  //+add struct TraitValue
  /// <summary>
  /// Trait with its value
  /// </summary>
  public class TraitValue : IPackable, IClonable
  {
    public static  Action<TraitValue> OnObjectCreated;
    private delegate void DReadTraitValueField(GBufferReader br, TraitValue obj);
    //object pack
    public int  Pack_Num = 0;
    public long Pack_ID = 0;

    public TraitValue PrototypeObject = null;
    // variables
    /// <summary>
    /// ID of objectof type TraitValue
    /// </summary>
    public long TraitValue_ObjectID = 0;
    /// <summary>
    /// Name of editor object
    /// </summary>
    public string EditorObjectName { get; set; }


    /// <summary>
    /// Static ID of object of type TraitValue
    /// </summary>
    public long Static_ObjectID => TraitValue_ObjectID;
    private static Dictionary<string, DReadTraitValueField> ReadField;
    /// <summary>
    /// Trait
    /// </summary>
    public Trait Trait;
    /// <summary>
    /// Value
    /// </summary>
    public int Value;

    static TraitValue()
    {
      ReadField = new Dictionary<string, DReadTraitValueField>();
      // Each field handler is stored under two keys, a hash built from the name strings and one
      // built from the numeric pair. A field can then be found by either key that the version-safe
      // writer emits.
      ReadField[Utils.GetHash("Trait", "Trait")] = ReadField[Utils.GetHash(6164160431297672401, 1126457751758280828)] = (GBufferReader br, TraitValue obj) => { // class TraitValue
        int sHashID;
        sHashID = br.ReadInt32();
        // The marker -1 means a null reference and -2 means a static object ID follows. Any other
        // value is the per-stream HashID of an inline object.
        if (sHashID == -1)
        {
          obj.Trait = null;
        }
        else if (sHashID == -2)
        {
          long sID;
          sID = br.ReadInt64();
          // An unknown or zero static ID leaves Trait null rather than throwing. A save that
          // points at a static object that no longer exists still loads.
          if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
          {
            obj.Trait = (Trait)(ClassCreator.StaticObjects[sID]);
          }
          else
          {
            obj.Trait = null;
          }
        }
        else
        {
          // A HashID already seen in this stream is a back-reference. Reusing the stored instance
          // keeps shared Trait objects shared after loading.
          if (br.ContainReadObject(sHashID))
          {
            obj.Trait = (Trait)br.GetReadObject(sHashID);
          }
          else
          {
            obj.Trait = ClassCreator.Create(br.ReadString()) as Trait;
            if (obj.Trait != null)
            {
              // The object is registered before its body is read. A cycle that points back to it
              // then resolves to this instance instead of recursing.
              br.AddToReadObject(sHashID, obj.Trait);
              obj.Trait.DeserializeBinVersionSafe(br);
            }
          }
        }
      };
      // This value handler reads exactly one Int32. It must match the single Write(Value) inside
      // the version-safe field block.
      ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(7317081990413696321, 1)] = (GBufferReader br, TraitValue obj) => { // field Value of type int
        obj.Value=br.ReadInt32();
      };
  }
    /// <summary>
    /// Class ID for identify class
    /// </summary>
    protected int hashID = 0;
    /// <summary>
    /// Identification hash ID
    /// </summary>
    public int HashID
    {
      get
      {
        // Interlocked.Exchange stops a torn write while a zero hash is filled lazily. Two racing
        // threads can still each assign a different NewHash, and the last one wins.
        if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
        return hashID;
      }
    }
    /// <summary>
    /// Make a new copy of TraitValue
    /// </summary>
    public TraitValue()
    {
      // Every instance gets a fresh HashID at construction. Binary back-references are only unique
      // within one writer or reader session.
      hashID = ClassCreator.NewHash;
      // The creation hook runs before any field is set. Subscribers see Trait null and Value 0,
      // including on the copy constructor path.
      OnObjectCreated?.Invoke(this);
    }
    /// <summary>
    /// Destructor
    /// </summary>
    ~TraitValue()
    {
      // destroy object
    }


    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
      
    }
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      
    }
    /// <summary>
    /// Make a copy of object
    /// </summary>
    /// <param name="obj">Sorce object</param>
    public void CopyFrom(TraitValue obj)
    {
      // A null source leaves this object unchanged. Trait is copied by reference, so both objects
      // share the same Trait instance.
      if (obj == null) return;
      /// <summary>
      /// trait
      /// </summary>
      Trait = obj.Trait;
      /// <summary>
      /// Value
      /// </summary>
      Value = obj.Value;
    }
    /// <summary>
    /// Make a copy of object
    /// </summary>
    /// <param name="obj">Sorce object</param>
    public TraitValue(TraitValue obj)
    {
      // A null source leaves the new object at its defaults: Trait null, Value 0.
      if (obj == null) return;
      /// <summary>
      /// trait
      /// </summary>
      if (obj.Trait!=null)
      {
        // Both branches assign the same reference. Static and non-static Traits alike are shared,
        // not deep-copied.
        if (ClassCreator.StaticObjects.ContainsKey(obj.Trait.Static_ObjectID))
        {
          Trait = obj.Trait; //static object
        } else
        {
           Trait = obj.Trait;
        }
      }
      else
      {
        Trait = null;
      }
      /// <summary>
      /// Value
      /// </summary>
      Value = obj.Value;
    }
    /// <summary>
    /// Clear all fields
    /// </summary>
    public void Clear()
    {
      // очистка полей
      // Clear object fields
      Trait?.Clear();
      /// <summary>
      /// Value
      /// </summary>
      Value = 0;
    }
    /// <summary>
    /// Make copy object
    /// </summary>
    /// <returns>Return copy object</returns>
    public TraitValue Clone()
    {
      // Clone is shallow with respect to Trait, because it goes through the copy constructor.
      return new TraitValue(this);
    }
    /// <summary>
    /// Make copy object
    /// </summary>
    /// <returns>Return copy object</returns>
    public object CloneObject()
    {
      return new TraitValue(this);
    }
    //+add extend TraitValue
    
    //*add extend TraitValue

    //+add other TraitValue

    //*add other TraitValue

    // pack
    public List<Dictionary<string, object>> PackObject()
    {
      List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
      // The current tick count acts as the pack session ID. Objects stamped with it during this
      // pass are written once and referenced by index afterwards.
      long ticks = ClassCreator.NewPackID();
      Pack(list, ticks);
      return list;
    }

    public object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string my_class_name = this.GetType().Name;
      // A registered static object is emitted only as "ClassName#StaticID" and gets no dictionary
      // entry. UnPack tells the two forms apart by the upper 32 bits of the ID.
      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
      {
        return my_class_name + "#" + Static_ObjectID;
      }
      // The object was already packed in this session, so only a reference is returned. This
      // avoids duplicates and infinite recursion on cycles.
      if (Pack_ID == packID)
      {
        return my_class_name + "#" + Pack_Num;
      }

      Dictionary<string, object> dataList = new Dictionary<string, object>();
      int index = Global.AddItem(packList, dataList);

      // The object is stamped before its fields are packed. A cycle reaching it again during
      // Trait.Pack then returns a reference instead of recursing.
      Pack_ID = packID;
      Pack_Num = index;
      dataList["Pack_Num"] = index;

      if (Trait!=null)
      {
        dataList["Trait"] = Trait.Pack(packList, packID);
      }
      // A zero Value is omitted. UnPack leaves a missing key at the default 0, so the round trip
      // is unaffected.
      if (Value != 0)
      {
        dataList["Value"] = Value;
      }
      return my_class_name + "#" + index;
    }

    public static TraitValue UnPackObject(List<Dictionary<string, object>> packList)
    {
      if (packList != null && packList.Count > 0 && packList[0] != null)
      {
        // The index-to-object map is shared through the whole unpack. It lets repeated references
        // resolve to one instance.
        Dictionary<int, object> usedList = new Dictionary<int, object>();
        return (TraitValue)UnPack(packList, 0, usedList);
      }
      return null;
    }

    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      // An ID with any bit set above bit 31 is treated as a static object ID. For example,
      // 0x1_0000_0005 is looked up in StaticObjects, while 5 is taken as list index 5.
      if ((id >> 32) != 0) // static object ID
      {
          if (ClassCreator.StaticObjects.ContainsKey(id))
          {
            return ClassCreator.StaticObjects[id];
          }
      } else
      {
        // Only the low 32 bits are used as the pack list index. An index at or beyond Count gives
        // null.
        int index = (int)id;
        object o = null;
        // =================
        if (objList.TryGetValue(index, out o))
        {
          return o;
        }
        if (index < packList.Count)
        {
          Dictionary<string, object> dataList = packList[index];
          TraitValue obj = new TraitValue();
          // The new object is registered before its fields are read, so a self-reference inside
          // the data resolves to it.
          objList[index] = obj;
          // ============================
          if (dataList.TryGetValue("Pack_Num", out o))
          {
            obj.Pack_Num = Convert.ToInt32(o);
          }
          if (dataList.TryGetValue("Trait", out o))
          {
            obj.Trait = (Trait)ClassCreator.UnPack(o, packList, objList);
          }
          if (dataList.TryGetValue("Value", out o))
          {
            obj.Value = Convert.ToInt32(o);
          }
          return obj;
        }
      }
      return null;
    }
    //--------------------------------------------
    // Binary serialization methods TraitValue
    //--------------------------------------------

    /// <summary>
    /// Серилизовать объект в файл
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    public void SerializeToBinFile(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }

    /// <summary>
    /// Serialize object to compressed file
    /// </summary>
    /// <param name="fileName">file name</param>
    public void SerializeToBinFileZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    /// <summary>
    /// Serialize object to file data
    /// </summary>
    /// <returns>file data</returns>
    public byte[] SerializeBin()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Serialize object to compressed file data
    /// </summary>
    /// <returns>compressed file data</returns>
    public byte[] SerializeBinZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Serialize object to BufferWriter
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      // The type name is written as a string header. The plain DeserializeBin does not read it
      // back, so the caller must consume it first.
      bw.Write("TraitValue"); // NAME
      // write fields
      // check for null object
      if (Trait==null) 
      {
        bw.Write(-1); // value is null
      }
      else if (Trait.Static_ObjectID != 0) 
      {
        bw.Write(-2); // static object value
        bw.Write(Trait.Static_ObjectID);
      }
      else
      {
        int id = Trait.HashID;
        bw.Write(id); // write HashID
        // The object body is written only the first time its HashID appears in this writer. Later
        // occurrences are just the ID.
        if (!bw.ContainSavedObject(id))
        {
          bw.AddToSaveObject(id);
          // The nested Trait is written with the plain format here, and the matching reader path
          // calls Trait.DeserializeBin.
          Trait.SerializeBin(bw);
        }
      }
      /// <summary>
      /// Value
      /// </summary>
      bw.Write(Value);
    }
    // Binary serialization methods version safe

    /// <summary>
    /// Серилизовать объект в файл
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    public void SerializeToBinFileVersionSafe(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    /// <summary>
    /// Serialize object to compressed file
    /// </summary>
    /// <param name="fileName">file name</param>
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }

    /// <summary>
    /// Serialize object to file data
    /// </summary>
    /// <returns>file data</returns>
    public byte[] SerializeBinVersionSafe()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Serialize object to compressed file data
    /// </summary>
    /// <returns>compressed file data</returns>
    public byte[] SerializeBinVersionSafeZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Serialize object to BufferWriter
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("TraitValue"); // NAME
      // The field count must equal the number of field blocks that follow, because the reader
      // loops exactly this many times.
      bw.Write(2); // count fields
      int position;
      int next;
      /// <summary>
      /// trait
      /// </summary>
      bw.Write(Utils.GetHash(6164160431297672401L, 1126457751758280828L)); // NAME HASH
      bw.Write(Utils.GetHash("Trait", "Trait")); // NAME HASH
      // The slot position is remembered so the end offset can be patched in after the payload's
      // length is known.
      position = bw.Position;
      bw.Write(position); // placehoulder for position
      // check for null object
      if (Trait==null) 
      {
        bw.Write(-1); // value is null
      }
      else if (Trait.Static_ObjectID != 0) 
      {
        bw.Write(-2); // static object value
        bw.Write(Trait.Static_ObjectID);
      }
      else
      {
        int id = Trait.HashID;
        bw.Write(id); // write HashID
        if (!bw.ContainSavedObject(id))
        {
          bw.AddToSaveObject(id);
          Trait.SerializeBinVersionSafe(bw);
        }
      }
      // The slot is backfilled with the absolute position after the payload. A reader that does
      // not know the field can jump straight there.
      next = bw.Position;
      bw.Position = position; // the field size
      bw.Write(next);
      bw.Position = next; // go to position next fields
      /// <summary>
      /// Value
      /// </summary>
      bw.Write(Utils.GetHash(7317081990413696321L, 1L)); // NAME HASH
      bw.Write(Utils.GetHash("Value", "int")); // NAME HASH
      position = bw.Position;
      bw.Write(position); // placehoulder for position
      // The payload is one Int32, matching the Value handler in the static constructor.
      bw.Write(Value);
      next = bw.Position;
      bw.Position = position; // the field size
      bw.Write(next);
      bw.Position = next; // go to position next fields
    }

    /// <summary>
    /// Deserialize object from file
    /// </summary>
    /// <param name="fileName">file name</param>
    public void DeserializeFromBinFile(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBin(System.IO.File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// Deserialize object from compressed file
    /// </summary>
    /// <param name="fileName">file name</param>
    public void DeserializeFromBinFileZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }

    /// <summary>
    /// Deserialize object from data array
    /// </summary>
    /// <param name="data">data array</param>
    public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Deserialize object from compressed data array
    /// </summary>
    /// <param name="data">compressed data array</param>
    public void DeserializeBinZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Deserialize object from bufferReader
    /// </summary>
    /// <param name="br">bufferReader</param>
    public void DeserializeBin(GBufferReader br)
    {
      // The layout must mirror SerializeBin without its leading type-name string. The field order
      // is Trait first, then Value.
      int HashID = 0;
      // read fields
      //field Trait
        HashID = br.ReadInt32();
        if (HashID == -1)
        {
          // read value is nul
          Trait = null;
        }
        else if (HashID == -2)
        {
          long id;
          id = br.ReadInt64();
          if (id !=0 && ClassCreator.StaticObjects.ContainsKey(id))
          {
            Trait = (Trait)(ClassCreator.StaticObjects[id]);
          }
          else
          {
            Trait = null;
          }
        }
        else
        {
          if (br.ContainReadObject(HashID))
          {
            Trait = (Trait)br.GetReadObject(HashID);
          }
          else
          {
            Trait = ClassCreator.Create(br.ReadString()) as Trait;
            if (Trait != null)
            {
              br.AddToReadObject(HashID, Trait);
              // The nested object is read in the plain format, matching SerializeBin.
              Trait.DeserializeBin(br);
            }
          }
        }
      /// <summary>
      /// Value
      /// </summary>
        Value=br.ReadInt32();
    }

    /// <summary>
    /// Deserialize new object TraitValue from data array
    /// </summary>
    /// <param name="data">data array</param>
    public static TraitValue DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
         return DeserializeObject(br);
      }
    }   
    /// <summary>
    /// Deserialize new object TraitValue from bufferReader
    /// </summary>
    /// <param name="br">bufferreaser</param>
    public static TraitValue DeserializeObject(GBufferReader br)
    {
      TraitValue rc = new TraitValue();
      rc.DeserializeBin(br);
      return rc;
    }

    //--------------------------------------------
    // Binary deserialization version Safe methods
    //--------------------------------------------

    /// <summary>
    /// Десереализовать объект из файла
    /// </summary>
    /// <param name="br">BufferReader</param>
    ///  <returns>Существует ли указанный объект в данных</returns>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // Any exception while reading is logged and turns into a false result. Fields read before
      // the failure keep their new values.
      bool rc = true;
      try
      {
        // The "TraitValue" name header is not read here. The caller, or the reader's type
        // dispatch, is expected to have consumed it.
        int fieldCount = br.ReadInt32();
        for (int i = 0; i < fieldCount; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception ex) // если ошибка в файле или из-за несоответствия
      {
        rc = false;
        Error.AddError(ex.Message);
      }
     return rc;
    }
     /// <summary>
    /// Десереализовать поле объекта из файла
    /// </summary>
    /// <param name="br">BufferReader</param>
      private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string fileHashName = br.ReadString();
      string fileName = br.ReadString();
      // The absolute end offset of this field is read so an unrecognised field can be skipped.
      int next = br.ReadInt32();
      // The first key is looked up, then the second. Both are registered in ReadField, so either
      // one matches a known field.
      if (ReadField.ContainsKey(fileHashName))
      {
        ReadField[fileHashName].Invoke(br, this);
        return;
      }
      // The skip below lands correctly only because the writer backfilled the end offset.
      Error.AddError("DeserializeBinVersionSafe: HashID TraitValue." + fileName + " not found. Try load by hashName...");
      //try loead by hashName
      if (ReadField.ContainsKey(fileName))
      {
        ReadField[fileName].Invoke(br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashName TraitValue." + fileName + " not found. Goto next field.");
      // shift to next data
      br.Position = next;
    }

    /// <summary>
    /// Deserialize object from compressed file
    /// </summary>
    /// <param name="fileName">file name</param>
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }

    /// <summary>
    /// Deserialize object from file
    /// </summary>
    /// <param name="br">BufferReader</param>
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// Deserialize object from data array
    /// </summary>
    /// <param name="data">data array</param>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBinVersionSafe(br);
      }
    }

    /// <summary>
    /// Deserialize object from compressed data array
    /// </summary>
    /// <param name="data">compressed data array</param>
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        DeserializeBinVersionSafe(br);
      }
    }

    /// <summary>
    /// Deserialize new object TraitValue from data array
    ///  <returns>новый объект</returns>
    /// </summary>
    /// <param name="data">data array</param>
    public static TraitValue DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
         return DeserializeObjectVersionSafe(br);
      }
    }   
    /// <summary>
    /// Deserialize new object TraitValue from bufferReader
    /// </summary>
    /// <param name="br">bufferreaser</param>
    ///  <returns>новый объект</returns>
    public static TraitValue DeserializeObjectVersionSafe(GBufferReader br)
    {
      TraitValue rc = new TraitValue();
      rc.DeserializeBinVersionSafe(br);
      return rc;
    }

    //--------------------------------------------
    // Save / Load from string methods
    //--------------------------------------------
    /// <summary>
    /// Вычислить примерный вес сериализованных данных
    /// </summary>
    /// <param name="pc">class ProgressCalc</param>
    public void CalcMaxSize(ProgressCalc pc)
    {
      // Two units are counted for every object, one for the open record and one for the close
      // record. The field units come in between.
      pc.MaxValue++;
      /// <summary>
      /// trait
      /// </summary>
        if (Trait != null)
        {
          if (Trait.Trait_ObjectID != 0)
          {
            // static object save only ID
             pc.IncMax(1);
          }
          else
          {
            // A Trait object is counted once per calculation. Later repeats cost one unit, like
            // the reference record that Save writes for them.
            if (!pc.ObjSet.Contains(Trait.GetHashCode()))
            {
              pc.ObjSet.Add(Trait.GetHashCode());
              Trait.CalcMaxSize(pc);
            }
            else
            {
              pc.IncMax(1);
            }
          }
        }
      /// <summary>
      /// Value
      /// </summary>
      if (Value != 0) pc.IncMax(1);
      pc.MaxValue++;
    }
    /// <summary>
    /// Сохранить в файл
    /// </summary>
    /// <param name="fileName">file name</param>
    /// <param name="prg">класс прогресс бара(может быть null)</param>
    public void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      byte[] data = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The object hash is the hash code masked to 32 bits and written as text. The masking
        // keeps a negative hash code out of the text.
        Save(fs, "TraitValue", "078B7F07AF043281",(GetHashCode() &0xFFFFFFFF).ToString(), "");
        data = fs.ToArray();
      }
      System.IO.File.WriteAllBytes(fileName, data);
    }

    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "TraitValue", "078B7F07AF043281",(GetHashCode() &0xFFFFFFFF).ToString(), "");
      }
    }

    /// <summary>
    /// Save objects data fields in class
    /// </summary>
    /// <param name="fs">FileStringSaver</param>
    /// <param name ="objName">Object name</param>
    /// <param name="objId">Object ID</param>
    /// <param name="objHash">Object Hash</param>
    /// <param name="key">Object key</param>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key ="")
    {
      // An empty objID writes a root header without a class or field ID. Nested objects get both.
      if (objID != "")
      {
        fs.Write(new FSItem('O') { Name = objName , FieldType = "Class", ClassID = "078B7F07AF043281", FieldID = objID, KeyValue = key, Hash = objHash });
      }
      else
      {
        fs.Write(new FSItem('O') { Name = objName , KeyValue = key, Hash = objHash});
      }
      /// <summary>
      /// Trait
      /// </summary>
        if (Trait!=null)
        {
          // A Trait with a non-zero object ID is saved as a reference record holding only its
          // StaticID.
          if (Trait.Trait_ObjectID != 0)
          {
            // static object save only ID
            fs.Write(new FSItem('P') { Name = "Trait" , ClassID="0FA1FB5B6409987C", FieldType = "Class", FieldID = "558B7F40CE0434D1", StaticID = Trait.Trait_ObjectID.ToString() });
          }
          else
          {
            // The first occurrence of a Trait writes its full body. Later ones write a 'P' record
            // carrying its hash, which Load resolves through sr.Objects.
            if (!fs.ObjSet.Contains(Trait.GetHashCode()))
            {
              fs.ObjSet.Add(Trait.GetHashCode());
              Trait.Save(fs, "Trait", "558B7F40CE0434D1", ((uint)Trait.GetHashCode()).ToString());
            }
            else
            {
              fs.Write(new FSItem('P') { Name = "Trait" , Hash = ((uint)Trait.GetHashCode()).ToString(),ClassID="0FA1FB5B6409987C", FieldType = "Class", FieldID = "558B7F40CE0434D1"});
            }
          }
        }
      /// <summary>
      /// Value
      /// </summary>
      if (Value != 0)
      {
          fs.Write(new FSItem('P') { Name = "Value" , FieldType = "Int", FieldID="658B7F4D7F043D41", Value = Value.ToString()});
      }
      // The 'E' record closes this object. Load stops at the first 'E' it reads at this level.
      fs.Write(new FSItem('E') { Name = objName , FieldID = objID});
    }

    // загрузка объекта
    public void Load(string fileName, ProgressCalc prg = null)
    {
      if (System.IO.File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
        {
          Load(fs);
        }
      }
    }

    public void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (System.IO.File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
        {
          Load(fs);
        }
      }
    }

    /// <summary>
    /// Load objects data fields from class
    /// </summary>
    /// <param name="fs">FileStringLoader</param>
    public void Load(FileStringLoader sr)
    {
      while (!sr.EndFile)
      {
        FSItem fsItem = sr.Read();
        // An 'E' record ends this object. Records whose FieldID matches no case fall out of the
        // switch and are skipped.
        if (fsItem.Mode == 'E') break;
        switch(fsItem.FieldID)
        {
          case "558B7F40CE0434D1": //Trait
            {
              FSItem item = fsItem;
              if (fsItem.FieldType == "Class")
              {
                // class Trait "0FA1FB5B6409987C"
                if (item.ClassID == "0FA1FB5B6409987C")
                {
                  if (item.Mode == 'E' && item.FieldID == "558B7F40CE0434D1")
                  {
                    break; // close attribute
                  }
                  else
                  {
                    // load straight architecture; class TraitValue -> field Trait -> class Trait

                    long id = 0;
                    uint objID = 0;
                    Trait fieldObj = null;
                    // A StaticID takes priority. If it does not parse, or it is not registered,
                    // the hash-based lookup is tried next.
                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out id);
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    {
                      fieldObj = (Trait)ClassCreator.StaticObjects[id];

                    }
                    else
                    {
                      if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out objID);
                      // A known hash reuses the instance that was already loaded. A 'P' record
                      // with an unknown hash leaves Trait null.
                      if (objID != 0 && sr.Exists(objID))
                      {
                        fieldObj = (Trait)sr.Objects[objID];
                      }
                      else if (item.Mode != 'P')
                      {
                        fieldObj = new Trait();
                        // The instance is registered before its body is loaded, so back-references
                        // inside that body resolve to it.
                        if (objID != 0) sr.Objects[objID] = fieldObj;
                        fieldObj.Load(sr);
                      }
                    }
                    Trait = fieldObj;
                  }
                  continue;
                }
              }
              // wrong field 

              if (item.Mode == 'E' && item.FieldID != "558B7F40CE0434D1") continue;
              // For a field of the wrong type, records are consumed up to the matching
              // end-of-field record so the reader stays aligned.
              do
              {
                // wrong data, search for end field or end object
                item = sr.Read();
                if (item.Mode == 'E' && item.FieldID == "558B7F40CE0434D1" ) break;
              } while (!sr.EndFile);
              continue;
            }
          case "658B7F4D7F043D41": //Value
            {
              FSItem item = fsItem;
              if (fsItem.FieldType == "Int")
              {
                  if (item.Mode == 'E' && item.FieldID == "658B7F4D7F043D41") break;
                  // data < - item
                  Value = item.AsInt();
              }
              else
              {
                if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "658B7F4D7F043D41"))
                {
                    do
                    {
                      item = sr.Read();
                      if (item.Mode == 'E' && item.FieldID == "658B7F4D7F043D41") break;
                    } while (!sr.EndFile);
                }
              }
              continue;
            }
        }
      }
    }
    /// <summary>
    /// Load object TraitValue from mod file 
    /// </summary>
    /// <param name="data">standart GacGen file format</param>
    public void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem fsItem = sr.RootObject.ReadObject("TraitValue");
          try
          {
            if (fsItem != null && fsItem.Fields != null && fsItem.Fields.Count > 0)
            {
          LoadMod(fsItem);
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
    /// Load object TraitValue from ReadItem 
    /// </summary>
    /// <param name="data">standart GacGen ReadItem format</param>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null) return; // not exist
      /// <summary>
      /// трейт
      /// </summary>
      long id = 0;
      ReadItem fsItem = null;
      if (sr.Exists("Trait"))
      {
        // класс
        fsItem = sr.ReadObject("Trait");
        if (fsItem != null)
        {
          // может быть это ссылка
          if (fsItem.Exists("ValueID"))
          {
            id = fsItem.ReadInt64("ValueID");
            // A ValueID is honoured only if it is registered. Otherwise the current Trait is kept.
            if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
            {
              Trait = (Trait)ClassCreator.AllStaticObjects[id];
            }
          } else
          {
            // заполнение класса
            if (this.Trait == null) this.Trait = new Trait();
            this.Trait.LoadMod(fsItem);
          }
        }
      }
        /// <summary>
      /// Value
      /// </summary>
      if (sr.Exists("Value"))
      {
        Value = sr.ReadInt32("Value");
      }
    }

/// <summary>
    /// Load member links from mod file
    /// </summary>
    /// <param name="data">standart GacGen file format</param>
    public void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem fsItem = sr.RootObject.ReadObject("TraitValue");
          try
          {
            if (fsItem != null && fsItem.Fields != null && fsItem.Fields.Count > 0)
            {
              InitMod(fsItem);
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
    /// Load member links from mod file
    /// </summary>
    /// <param name="data">standart GacGen ReadItem format</param>
    public void InitMod(ReadItem sr)
    {
      // Only static links are resolved here. Inline Trait bodies and Value are left to LoadMod.
      if (sr == null) return; // not exist
      /// <summary>
      /// трейт
      /// </summary>
      long id = 0;
      ReadItem fsItem = null;
      if (sr.Exists("Trait"))
      {
        // класс
        fsItem = sr.ReadObject("Trait");
        if (fsItem != null)
        {
          // может быть это ссылка
          if (fsItem.Exists("ValueID"))
          {
            id = fsItem.ReadInt64("ValueID");
            if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
            {
              Trait = (Trait)ClassCreator.AllStaticObjects[id];
            }
          }
        }
      }
    }

    /// <summary>
    /// serialize Object
    /// </summary>
    /// <param name="tag_name">to name</param>
    public string Serialize(string tag_name)
    {
      if (tag_name == "") tag_name = "TraitValue";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    /// <summary>
    /// serialize Object
    /// </summary>
    /// <param name="tag_name">to name</param>
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "TraitValue";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      // The ClassID is written so that Deserialize can reject data that belongs to another class.
      sw.WriteField("ClassID", 543667851006063233L);
      //class trait
      if (Trait!=null)
      {
        if (Trait.Trait_ObjectID != 0)
        {
          sw.WriteField("Trait.ObjectID", Trait.Trait_ObjectID);
        }
        else
        {
          // The hash is always written, and the body only the first time that object is seen by
          // this writer.
          sw.WriteField("Trait.Hash", Trait.GetHashCode());
          if (!sw.ObjSet.Contains(Trait.GetHashCode()))
          {
            Trait.Serialize(sw, "Trait");
            sw.ObjSet.Add(Trait.GetHashCode());
          }
        }
      }
      /// <summary>
      /// Value
      /// </summary>
      sw.WriteField("Value", Value );
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Deserialize object
    /// </summary>
    /// <param name="tag_name">from name</param>
    /// <param name="data">to name</param>
    public static TraitValue Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "TraitValue";
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem fsItem = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (fsItem != null && fsItem.Fields != null && fsItem.Fields.Count > 0)
            {
              TraitValue obj = new TraitValue();
              long class_id = fsItem.ReadInt64("ClassID");
              // On a ClassID mismatch, an empty object with default fields is returned instead of
              // null.
              if (class_id == 543667851006063233L)
              {
                obj.Deserialize(fsItem, isStatic);
              }
              return obj;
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
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      ///class trait
      this.Trait = null;
      if (sr != null)
      {
        int sHashID = 0;
        long sID = 0;
        // The object registers itself as static only when isStatic is set. An ID that is already
        // registered is not overwritten.
        if (sr.Exists("StaticObjectID") && isStatic)
        {
          this.TraitValue_ObjectID = sr.ReadInt64("StaticObjectID");
          if (this.TraitValue_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.TraitValue_ObjectID))
          {
            ClassCreator.AllStaticObjects[this.TraitValue_ObjectID] = this;
          }
        }
        if (sr.Exists("Trait.ObjectID"))
        {
          sID = sr.ReadInt64("Trait.ObjectID");
          if (sID != 0 && ClassCreator.StaticObjects.ContainsKey(sID))
          {
            this.Trait = (Trait)(ClassCreator.StaticObjects[sID]);
          }
        }
        else
        if (sr.Exists("Trait") || sr.Exists("Trait.Hash"))
        {
          sHashID = sr.ReadInt32("Trait.Hash");
          // A hash seen earlier in this reader reuses the existing instance. Zero or unknown
          // hashes create a new Trait from the nested object.
          if (sHashID != 0 && sr.StringReader.Exists(sHashID))
          {
            this.Trait = (Trait)sr.StringReader.Objects[sHashID];
          }
          else
          {
            this.Trait = new Trait();
            ReadItem fsItem = sr.ReadObject("Trait");
            this.Trait.Deserialize(fsItem, isStatic);
            if (sHashID != 0)
            {
              sr.StringReader.Objects[sHashID] = this.Trait;
            }
          }
        }
        /// <summary>
        /// Value
        /// </summary>
        Value = sr.ReadInt32("Value");
      }
    }
  //+add Trait_methods

  //*add Trait_methods
  }
  //+add after_struct TraitValue

  //*add after_struct TraitValue
}
