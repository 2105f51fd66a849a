/*
 * Holds one CampaignMap reference and moves it through several persistence formats: a packed list
 * of dictionaries, plain binary, version-safe binary with per-field keys and skip offsets, a
 * legacy item stream, mod text patches and a tagged string format. Every format encodes the
 * reference as null, as a static-object id resolved through ClassCreator's registries, or as an
 * inline object keyed by a hash, so that an object referenced twice is written once and shared
 * again when read back. Byte-array readers skip the leading class-name string that the writers
 * emit, while the GBufferReader overloads expect that string already consumed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Threading;
using Random = UnityEngine.Random;

namespace LogicEngine
{
  public class MapSettings : IPackable, IClonable
  {
    #region Constructor
    /// <summary>
    /// Index of this object's dictionary in the pack list during the pass identified by Pack_ID;
    /// Pack reuses it to emit a back-reference instead of packing the object twice.
    /// </summary>
    public int Pack_Num = 0;
    public long Pack_ID;
    /// <summary>
    /// Raised only by the parameterless constructor; the CampaignMap and copy constructors do not
    /// fire it.
    /// </summary>
    public static Action<MapSettings> OnObjectCreated;		
    public MapSettings PrototypeObject = null;
    /// <summary>
    /// Nonzero marks a static object; Deserialize sets it when isStatic is true, and Pack emits an
    /// id reference for it when it is registered.
    /// </summary>
    public long MapSettings_ObjectID = 0;

    #region Fields
    public CampaignMap CampaignMap;
    #endregion

    /// <summary>
    /// Leaves hashID at zero and does not raise OnObjectCreated; HashID assigns the hash lazily on
    /// first read.
    /// </summary>
    public MapSettings(CampaignMap campaignMap)
    {
      CampaignMap = campaignMap;
    }

    public string EditorObjectName { get; set; }

    public long Static_ObjectID
    {
      get
      {
        return MapSettings_ObjectID;
      }
    }
    #endregion

    #region Bin Serialize
    #region DReadField
    /// <summary>
    /// Signature for one field reader in the version-safe stream; it must consume exactly that
    /// field's bytes.
    /// </summary>
    private delegate void DReadMapSettingsField(GBufferReader br, MapSettings obj);
    /// <summary>
    /// Lookup table used by DeserializeFieldVersionSafe, keyed by both the field-id hash and the
    /// field-name hash.
    /// </summary>
    private static Dictionary<string, DReadMapSettingsField> ReadField;

    static MapSettings()
    {
      // The CampaignMap reader is stored under both keys that SerializeBinVersionSafe writes, so a
      // lookup by either the id key or the name key finds it.
      ReadField = new Dictionary<string, DReadMapSettingsField>();
      //CampaignMap
      ReadField[Utils.GetHash("CampaignMap", "CampaignMap")] = ReadField[Utils.GetHash(6785840016917672704L, 3326435070138536102L)] =
        (br, obj) => { int num = 0;
          // Marker int: -1 means null, -2 means a static id follows as a long, and any other value
          // is the HashID of an inline object.
          num = br.ReadInt32();
          if (num == -1) //null
          {
            obj.CampaignMap = null;
          }
          else if (num == -2) //static
          {
            long id = br.ReadInt64();
            if (id != 0)
            {
              // An id missing from the static registry yields null rather than an error.
              if (ClassCreator.StaticObjects.ContainsKey(id))
                obj.CampaignMap = (ClassCreator.StaticObjects[id] as CampaignMap);
              else
                obj.CampaignMap = null;
            }
            else
              obj.CampaignMap = null;
          }
          else
          {
            // This hash was already read earlier in the stream, so the same instance is shared and
            // aliasing is preserved.
            if (br.ContainReadObject(num))
            {
              obj.CampaignMap = br.GetReadObject(num) as CampaignMap;
            }
            else
            {
              // Inline objects start with their class name; the instance is registered under its
              // hash before its fields are read, so nested back-references to it resolve to this
              // instance. The nested read uses the version-safe path to match this stream.
              obj.CampaignMap = ClassCreator.Create(br.ReadString()) as CampaignMap;
              if (obj.CampaignMap != null)
              {
                br.AddToReadObject(num, obj.CampaignMap);
                obj.CampaignMap.DeserializeBinVersionSafe(br);
              }
            }
          }
        };
    }
    #endregion

    private int hashID = 0;
    /// <summary>
    /// Zero means unassigned; the first read stores ClassCreator.NewHash. Binary serialization uses
    /// this value as the inline-object key.
    /// </summary>
    public int HashID
    {
      get
      {
        if (hashID == 0)
          Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
        return hashID;
      }
    }
    /// <summary>
    /// Assigns the hash eagerly and raises OnObjectCreated; UnPack and the static deserialize
    /// helpers create instances through this constructor.
    /// </summary>
    public MapSettings()
    {
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }

    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }
    
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }
    
    ~MapSettings()
    {
    }
    #endregion

    #region Clone
    /// <summary>
    /// Shallow copy: both objects end up sharing the same CampaignMap instance. A null source
    /// leaves this object unchanged.
    /// </summary>
    public void CopyFrom(MapSettings obj)
    {
      if (obj == null)
        return;

      CampaignMap = obj.CampaignMap;
    }
    /// <summary>
    /// A CampaignMap registered as static is shared, any other is deep-copied through its own copy
    /// constructor. MapSettings_ObjectID and the pack fields are not copied, and a null source
    /// leaves CampaignMap at its default null.
    /// </summary>
    public MapSettings(MapSettings obj)
    {
      if (obj == null)
        return;

      if (obj.CampaignMap != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.CampaignMap.Static_ObjectID))
          this.CampaignMap = obj.CampaignMap;
        else
          this.CampaignMap = new CampaignMap(obj.CampaignMap);
      }
      else
        this.CampaignMap = null;
    }
    #region I_Clonable
    /// <summary>
    /// Delegates to CampaignMap.Clear and keeps the reference itself.
    /// </summary>
    public void Clear()
    {
      this.CampaignMap.Clear();
    }

    /// <summary>
    /// Deep copy under the rules of the copy constructor.
    /// </summary>
    public MapSettings Clone()
    {
      return new MapSettings(this);
    }

    /// <summary>
    /// Untyped form of Clone for callers that only know the interface.
    /// </summary>
    public object CloneObject()
    {
      return new MapSettings(this);
    }
    #endregion
    #endregion

    #region PackObject

    /// <summary>
    /// The current tick count serves as the pass id, so each call starts a fresh pass and earlier
    /// Pack_ID values do not match. UnPackObject reads the root back from index 0.
    /// </summary>
    public List<Dictionary<string, object>> PackObject()
    {
      List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
      long packID = DateTime.Now.Ticks;
      Pack(packList, packID);
      return packList;
    }

    /// <summary>
    /// Returns a "Type#n" reference string. A registered static object returns its static id; an
    /// object already packed in this pass returns its earlier index; otherwise a new dictionary is
    /// added. Pack_ID and Pack_Num are set before the field is packed, which stops cycles. Example:
    /// A references B and B references A; A gets dict 0 and B gets dict 1, and when B packs A again
    /// it gets "MapSettings#0".
    /// </summary>
    public object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string type = this.GetType().Name;

      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
      {
        return type + "#" + Static_ObjectID;
      }
      if (Pack_ID == packID)
        return type + "#" + Pack_Num;

      Dictionary<string, object> dic = new Dictionary<string, object>();
      int num = Global.AddItem(packList, dic);
      Pack_ID = packID;
      Pack_Num = num;
      dic["Pack_Num"] = (object)num;

      if (this.CampaignMap != null)
        dic["CampaignMap"] = this.CampaignMap.Pack(packList, packID);

      return type + "#" + num;
    }

    /// <summary>
    /// Returns null for a null or empty list or a null first entry.
    /// </summary>
    public static MapSettings UnPackObject(List<Dictionary<string, object>> packList)
    {
      if (packList != null && packList.Count > 0 && packList[0] != null)
      {
        Dictionary<int, object> objList = new Dictionary<int, object>();
        return UnPack(packList, 0, objList) as MapSettings;
      }
      else
        return null;
    }

    /// <summary>
    /// An id with nonzero upper 32 bits is a static id, looked up in StaticObjects; otherwise it is
    /// a list index. For example, id 3 gives 3 &gt;&gt; 32 == 0, so index 3 is used. An index at or
    /// beyond Count, or an unknown static id, returns null.
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      if ((id >> 32) != 0)
      {
        if (ClassCreator.StaticObjects.ContainsKey(id))
          return ClassCreator.StaticObjects[id];
      }
      else
      {
        object obj;
        int intNum = (int)id;
      
        // Objects already built in this unpack are returned as they are, which keeps shared
        // references shared.
        if (objList.TryGetValue(intNum, out obj))
          return obj;
      
        if (intNum < packList.Count)
        {
          Dictionary<string, object> Dic = packList[intNum];
          MapSettings newObj = new MapSettings();
          // Registered before its fields are read, so a cycle back to this index returns this
          // instance.
          objList[intNum] = (object)newObj;
          if (Dic.TryGetValue("Pack_Num", out obj))
            newObj.Pack_Num = Convert.ToInt32(obj);
          if (Dic.TryGetValue("CampaignMap", out obj))
            newObj.CampaignMap = ClassCreator.UnPack(obj, packList, objList) as CampaignMap;
          return (object)newObj;
        }
      }
      return null;
    }
    #endregion

    #region Binary/Byte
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
    /// <summary>
    /// Layout: class name, then a marker int for CampaignMap (-1, or -2 plus a long id, or HashID).
    /// The nested object follows only the first time its hash is written to this writer, so a
    /// CampaignMap referenced twice is stored once.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {
      bw.Write("MapSettings"); //classID
      //CampaignMap
      if (this.CampaignMap == null)// null
      {
        bw.Write(-1);
      }
      else if (CampaignMap.Static_ObjectID != 0) //static
      {
        bw.Write(-2);
        bw.Write(CampaignMap.Static_ObjectID);
      }
      else
      {
        int hashCode = CampaignMap.HashID;
        bw.Write(hashCode);
        if (!bw.ContainSavedObject(hashCode))
        {
          bw.AddToSaveObject(hashCode);
          CampaignMap.SerializeBin(bw);
        }
      }
    }

    //Version Safe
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
    /// <summary>
    /// Layout: class name, field count 1, then for each field an id key, a name key, an int
    /// placeholder and the value. The placeholder is patched afterwards with the position where the
    /// value ends, so readers that do not know the field can jump past it.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      bw.Write("MapSettings"); //classID
      bw.Write(1); //Count
            
      bw.Write(Utils.GetHash(6785840016917672704L, 3326435070138536102L)); //fieldHashID
      bw.Write(Utils.GetHash("CampaignMap", "CampaignMap")); //hashName (CampaignMap)
      int posIndex = bw.Position;
      // Placeholder only; it is overwritten below once the value's length is known.
      bw.Write(posIndex); //Field Position Index (2.4)
      //CampaignMap
      if (CampaignMap == null)//null
      {
        bw.Write(-1);
      }
      else if (CampaignMap.Static_ObjectID != 0)//static
      {
        bw.Write(-2);
        bw.Write(CampaignMap.Static_ObjectID);
      }
      else
      {
        int hashCode = CampaignMap.HashID;
        bw.Write(hashCode);
        if (!bw.ContainSavedObject(hashCode))
        {
          bw.AddToSaveObject(hashCode);
          CampaignMap.SerializeBinVersionSafe(bw);
        }
      }
      // Seeks back to patch the placeholder with the end offset, then restores the position so
      // later writes append after this field.
      int newPos = bw.Position;
      bw.Position = posIndex;
      bw.Write(newPos); //Field Position Index (2.4)
      bw.Position = newPos;
    }

    /// <summary>
    /// A missing file leaves the object unchanged and reports nothing.
    /// </summary>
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
    /// Skips the class-name string before the fields.
    /// </summary>
    public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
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
    /// Mirrors SerializeBin's marker scheme; the class name must already be consumed.
    /// </summary>
    public void DeserializeBin(GBufferReader br)
    {
      int num = 0;

      //CampaignMap
      num = br.ReadInt32();
      if (num == -1) //null
      {
        this.CampaignMap = null;
      }
      else if (num == -2) //static
      {
        long id = br.ReadInt64();
        if (id != 0)
        {
          if (ClassCreator.StaticObjects.ContainsKey(id))
            this.CampaignMap = (ClassCreator.StaticObjects[id] as CampaignMap);
          else
            this.CampaignMap = null;
        }
        else
          this.CampaignMap = null;
      }
      else
      {
        if (br.ContainReadObject(num))
        {
          this.CampaignMap = br.GetReadObject(num) as CampaignMap;
        }
        else
        {
          // The nested class name picks the type; the instance is registered under its hash before
          // its fields are loaded.
          this.CampaignMap = ClassCreator.Create(br.ReadString()) as CampaignMap;
          if (this.CampaignMap != null)
          {
            br.AddToReadObject(num, this.CampaignMap);
            this.CampaignMap.DeserializeBin(br);
          }
        }
      }
    }
    public static MapSettings DeserializeObject(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    /// <summary>
    /// Builds a fresh instance; the reader must already be past the class name.
    /// </summary>
    public static MapSettings DeserializeObject(GBufferReader br)
    {
      MapSettings obj = new MapSettings();
      obj.DeserializeBin(br);
      return obj;
    }
    /// <summary>
    /// Reads the field count and then each field. Any exception is logged through Error.AddError
    /// and the method returns false; fields read before the failure stay assigned.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool IsOK = true;
      try
      {
        int count = br.ReadInt32(); //count
        for (int i = 0; i < count; i++)
          DeserializeFieldVersionSafe(br);
      }
      catch (Exception ex)
      {
        IsOK = false;
        Error.AddError(ex.Message, "");
      }
      return IsOK;
    }
    /// <summary>
    /// Tries the field-id key first, then the name key. If neither is known, it seeks to posIndex,
    /// the field's recorded end offset, and skips the value. When a reader is found, posIndex is
    /// not used and the reader itself must consume the value.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string fieldHashID = br.ReadString();
      string hashName = br.ReadString();
      int posIndex = br.ReadInt32(); //Field Position Index (2.4)

      if (ReadField.ContainsKey(fieldHashID))
      {
        ReadField[fieldHashID](br, this);
      }
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashID MapSettings." + hashName + " not found. Try load by hashName...", "");
        //Load by hash name
        if (ReadField.ContainsKey(hashName))
        {
          ReadField[hashName](br, this);
        }
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName MapSettings." + hashName + " not found. Goto next field.", "");
          //Goto Next Field
          br.Position = posIndex;
        }
      }
    }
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
    public static MapSettings DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    public static MapSettings DeserializeObjectVersionSafe(GBufferReader br)
    {
      MapSettings obj = new MapSettings();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }
    #endregion

    #region FileString(Old)
    /// <summary>
    /// Start and end each add one unit. A static or already-seen CampaignMap adds one more; a
    /// first-seen one recurses. pc.ObjSet, keyed by GetHashCode, keeps shared objects from being
    /// counted twice.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;

      if (this.CampaignMap != null) //ObjectString
      {
        if (CampaignMap.CampaignMap_ObjectID != 0)
        {
          pc.IncMax(1); //just one obj
        }
        //ObjProtect dublicate objects
        else if (pc.ObjSet.Contains(this.CampaignMap.GetHashCode()) == false)
        {
          pc.ObjSet.Add(this.CampaignMap.GetHashCode());
          this.CampaignMap.CalcMaxSize(pc);
        }
        else
          pc.IncMax(1); //just one obj
      }

      //Class Ending +1
      pc.MaxValue++;
    }
    /// <summary>
    /// Computes the progress maximum first, builds the stream in memory and then writes the file in
    /// one call.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);

      byte[] arr = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        Save(fs, "MapSettings", "0F298CF7DF023A07", ((uint)GetHashCode()).ToString());
        arr = fs.ToArray();
      }
      File.WriteAllBytes(fileName, arr);
    }
    /// <summary>
    /// Streams directly to the file instead of buffering in memory.
    /// </summary>
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);

      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
        Save(fs, "MapSettings", "0F298CF7DF023A07", ((uint)GetHashCode()).ToString());
    }
    /// <summary>
    /// Emits an 'O' begin item, then for CampaignMap one of three things: a 'P' item carrying a
    /// StaticID, the full nested object the first time it appears in fs.ObjSet, or a 'P' item
    /// carrying only its Hash for repeats. An 'E' end item follows. A null CampaignMap writes
    /// nothing.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0F298CF7DF023A07", FieldID = objID, KeyValue = key, Hash = objHash }); //Save Object Begin
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }); //Save Object Begin // New With Key
      //CampaignMap
      if (this.CampaignMap != null) //ObjectString
      {
        if (CampaignMap.CampaignMap_ObjectID != 0)
        {
          fs.Write(new FSItem('P') {
            Name = "CampaignMap",
            ClassID = "2E29DF12740250A6",
            FieldType = "Class",
            FieldID = "5E2C258ADF023300",
            StaticID = CampaignMap.CampaignMap_ObjectID.ToString()
          }); //Save Object Property
        }
        //ObjProtect dublicate objects
        else if (fs.ObjSet.Contains(this.CampaignMap.GetHashCode()) == false)
        {
          fs.ObjSet.Add(this.CampaignMap.GetHashCode());
          this.CampaignMap.Save(fs, "CampaignMap", "5E2C258ADF023300", ((uint)this.CampaignMap.GetHashCode()).ToString());
        }
        else
        {
          fs.Write(new FSItem('P') { Name = "CampaignMap", Hash = ((uint)this.CampaignMap.GetHashCode()).ToString(), ClassID = "2E29DF12740250A6", FieldType = "Class", FieldID = "5E2C258ADF023300" }); //Save Object Property
        }
      }
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID }); //Save Object End
    }


    public void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
          Load(fs);
      }
    }
    public void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
          Load(fs);
      }
    }
    /// <summary>
    /// Reads items until its own 'E' item or the end of the stream. Only items whose FieldID
    /// matches the CampaignMap field are decoded; other items are passed over.
    /// </summary>
    public void Load(FileStringLoader sr)
    {
      // LoadObject
      while (!sr.EndFile)
      {
        FSItem item1 = sr.Read();
        if (item1.Mode == 'E') { return; } //SaveObjectEnd

        // MapSettings
        //CampaignMap
        string propertyID = item1.FieldID;
        if (propertyID == "5E2C258ADF023300")
        {
          FSItem item = item1;
          // Resolution order: static id in StaticObjects, then a hash already loaded into
          // sr.Objects, then, for a nested 'O' item, a new object. A 'P' item with an unknown hash
          // leaves obj null.
          if (item1.FieldType == "Class" && item1.ClassID == "2E29DF12740250A6") //Class
          {
            if (item.Mode == 'E' && item.FieldID == "5E2C258ADF023300")
            {
            }          //CampaignMap is null
            else
            {            //CampaignMap is static or HashName or notNull
              long staticID = 0;
              uint hashCode = 0;
              CampaignMap obj = null;
              if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                long.TryParse(item.StaticID, out staticID);

              //StaticObject
              if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                obj = ClassCreator.StaticObjects[staticID] as CampaignMap;
              else
              {
                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                  uint.TryParse(item.Hash, out hashCode);

                //HashObject
                if (hashCode != 0 && sr.Exists(hashCode))
                  obj = sr.Objects[hashCode] as CampaignMap;
                else if (item.Mode != 'P')
                {
                  // Registered under its hash before loading, so later 'P' items with this hash
                  // resolve to it; Load consumes items through the nested 'E'.
                  obj = new CampaignMap();
                  if (hashCode != 0)
                    sr.Objects[hashCode] = obj;
                  (obj as CampaignMap).Load(sr);
                }
              }
              this.CampaignMap = obj;
            }
          }
          else if (item.Mode != 'E' ||
            (item.Mode == 'E' && item.FieldID != "5E2C258ADF023300")
          )
          {
            // For a matching FieldID with an unexpected type or class, items are discarded up to
            // the end item carrying the same FieldID.
            do
            {
              item = sr.Read();
              if (item.Mode == 'E' && item.FieldID == "5E2C258ADF023300") //SaveObjectEnd //my object end
                break;
            }
            while (sr.EndFile == false);
          }
        }
      }
    }
    /// <summary>
    /// Applies the patch only when a "MapSettings" object with at least one field exists; the
    /// parsed tree is freed in finally.
    /// </summary>
    public void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
        if (sr.RootObject != null)
        {
          ReadItem rd = sr.RootObject.ReadObject("MapSettings");
          try
          {
            if (rd != null && rd.Fields != null && rd.Fields.Count > 0)
            {
              LoadMod(rd);
            }
          }
          catch (Exception ex) { throw ex; }
          finally
          {
            sr.RootObject.Free();
          }
        }
    }

    /// <summary>
    /// Patches the existing object: a ValueID switches the reference to a static object from
    /// AllStaticObjects, and a zero or unknown id returns with the current value kept. Otherwise
    /// the patch recurses into the existing CampaignMap; a null CampaignMap is not created.
    /// </summary>
    public void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;
      //CampaignMap
      long staticID = 0;
      ReadItem rd = null;
      if (sr.Exists("CampaignMap")) //CampaignMap
      {
        rd = sr.ReadObject("CampaignMap");
        {
          if (rd != null)
          {
            if (rd.Exists("ValueID")) //static
            {
              staticID = rd.ReadInt64("ValueID");
              if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
                this.CampaignMap = ClassCreator.AllStaticObjects[staticID] as CampaignMap;
              else
                return;
            }
            else if (this.CampaignMap != null)
              this.CampaignMap.LoadMod(rd);
          }
        }
      }
    }
    public void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
        if (sr.RootObject != null)
        {
          ReadItem rd = sr.RootObject.ReadObject("MapSettings");
          try
          {
            if (rd != null && rd.Fields != null && rd.Fields.Count > 0)
            {
              InitMod(rd);
            }
          }
          catch (Exception ex) { throw ex; }
          finally
          {
            sr.RootObject.Free();
          }
        }
    }

    /// <summary>
    /// Only static references are assigned; a non-static entry is ignored and not recursed into.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;
      //CampaignMap
      long staticID = 0;
      ReadItem rd = null;
      if (sr.Exists("CampaignMap")) //CampaignMap
      {
        rd = sr.ReadObject("CampaignMap");
        if (rd != null && rd.Exists("ValueID")) //static
        {
          staticID = rd.ReadInt64("ValueID");
          if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
            this.CampaignMap = ClassCreator.AllStaticObjects[staticID] as CampaignMap;
        }
      }
    }
    #endregion

    #region String
    /// <summary>
    /// An empty tag falls back to "MapSettings".
    /// </summary>
    public string Serialize(string tag_name)
    {
      if (tag_name == "")
        tag_name = "MapSettings";
      using (GStringWriter sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    /// <summary>
    /// Writes the tag and ClassID. A static CampaignMap is written as an ObjectID field; otherwise
    /// a Hash field is written, followed by the nested object the first time this writer sees it. A
    /// null CampaignMap writes no field, so Deserialize leaves it null.
    /// </summary>
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "")
        tag_name = "MapSettings";
      if (sw == null) sw = new GStringWriter();

      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 0x0F298CF7DF023A07);
      //CampaignMap
      if (this.CampaignMap != null) //ObjectString
      {
        if (CampaignMap.CampaignMap_ObjectID != 0)
        {
          sw.WriteField("CampaignMap.ObjectID", CampaignMap.CampaignMap_ObjectID);
        }
        //ObjProtect dublicate objects
        else
        {
          sw.WriteField("CampaignMap.Hash", CampaignMap.GetHashCode());
          if (sw.ObjSet.Contains(this.CampaignMap.GetHashCode()) == false)
          {
            this.CampaignMap.Serialize(sw, "CampaignMap");
            sw.ObjSet.Add(this.CampaignMap.GetHashCode());
          }
        }
      }
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when the tag is missing or has no fields. A ClassID mismatch still returns a
    /// new instance, but with no fields read.
    /// </summary>
    public static MapSettings Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "")
        tag_name = "MapSettings";
      using (GStringReader sr = new GStringReader(data))
        if (sr.RootObject != null)
        {
          ReadItem rd = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (rd != null && rd.Fields != null && rd.Fields.Count > 0)
            {
              MapSettings obj = new MapSettings();
              if (rd.ReadInt64("ClassID") == 0x0F298CF7DF023A07)
                obj.Deserialize(rd, isStatic);
              return obj;
            }
          }
          catch (Exception ex) { throw ex; }
          finally { sr.RootObject.Free(); }
        }
      return null;
    }
    /// <summary>
    /// CampaignMap is reset to null first, so an absent field reads as null. With isStatic, the
    /// first object to claim a StaticObjectID is registered in AllStaticObjects and later claims do
    /// not replace it.
    /// </summary>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      this.CampaignMap = null ;
      if (sr != null)
      {
        int strHash = 0;
        long id = 0;
        if (sr.Exists("StaticObjectID") && isStatic)
        {
          this.MapSettings_ObjectID = sr.ReadInt64("StaticObjectID");
          if (MapSettings_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(MapSettings_ObjectID))
            ClassCreator.AllStaticObjects[MapSettings_ObjectID] = this;
        }
        //CampaignMap
        if (sr.Exists("CampaignMap.ObjectID"))
        {
          // An unknown or zero ObjectID leaves CampaignMap null.
          id = sr.ReadInt64("CampaignMap.ObjectID");
          if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
          {
            this.CampaignMap = ClassCreator.StaticObjects[id] as CampaignMap;
          }
        }
        else if (sr.Exists("CampaignMap") || sr.Exists("CampaignMap.Hash"))
        {
          strHash = sr.ReadInt32("CampaignMap.Hash");
          // A hash already seen by this reader shares the earlier instance; otherwise a new object
          // is read and registered under its hash afterwards, and a zero hash is not registered.
          if (strHash != 0 && sr.StringReader.Exists(strHash))
          {
            this.CampaignMap = sr.StringReader.Objects[strHash] as CampaignMap;
          }
          else
          {
            this.CampaignMap = new CampaignMap();
            ReadItem crd = sr.ReadObject("CampaignMap");
            this.CampaignMap.Deserialize(crd, isStatic);
            if (strHash != 0)
              sr.StringReader.Objects[strHash] = CampaignMap;
          }
        }
      }
    }
    #endregion
  }
}
