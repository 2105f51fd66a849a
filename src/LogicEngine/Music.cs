/*
 * Stores a music asset as three 64-bit values: its ID and the tag IDs for its name and
 * description. It converts them to and from several formats, each with its own writer and reader
 * pair: a packed list of dictionaries, a fixed-order binary stream, a binary stream that tags each
 * field, a file of typed items, and tagged text objects. The version-safe binary reader finds each
 * field's reader in the static ReadField table, so the keys written by SerializeBinVersionSafe
 * must match the keys registered in the static constructor. Pack and UnPack share state through
 * Pack_ID and Pack_Num and through a per-call object map, so that each object is written and
 * rebuilt only once.
 */
using System;
using System.IO;
using System.Collections.Generic;


#pragma warning disable 219, 162


namespace LogicEngine
{
public class Music : Asset, IPackable, IClonable
{
  /// <summary>
  /// Raised only by the parameterless constructor, so objects from UnPack, DeserializeObject and
  /// Deserialize fire it, but copies made through the copy constructor do not.
  /// </summary>
  public static Action<Music> OnObjectCreated;

  /// <summary>
  /// Reads one field's value from the reader's current position into the given object.
  /// </summary>
  private delegate void DReadMusicField(GBufferReader br, Music obj);
  /// <summary>
  /// Maps a field key to the reader for that field; it is filled once by the static constructor and
  /// read by DeserializeFieldVersionSafe.
  /// </summary>
  private static Dictionary<string, DReadMusicField> ReadField;
  public override string EditorObjectName { get; set; }
  public override long Static_ObjectID { get { return Music_ObjectID; }}

  /// <summary>
  /// Index of this object's dictionary in the list from its most recent Pack call.
  /// </summary>
  public int Pack_Num;
  /// <summary>
  /// Stamp of the Pack pass that last wrote this object; if it equals the current pass, Pack
  /// returns a reference instead of writing the object again.
  /// </summary>
  public long Pack_ID;
  /// <summary>
  /// Static object identifier; zero means the object is not registered as static. It is set only by
  /// Deserialize with isStatic.
  /// </summary>
  public long Music_ObjectID = 0;

  static Music()
  {
    ReadField = new Dictionary<string, DReadMusicField>();
    // Each field is registered under two keys, one hashed from its name and type and one hashed
    // from its numeric ID, so the version-safe reader can match a field by either of the two
    // hashes written before it.
    ReadField[Utils.GetHash("ID", "long")] = 
    ReadField[Utils.GetHash(3854986338613201393, 8)] = (br, obj) => { obj.ID = br.ReadInt64();};
    ReadField[Utils.GetHash("Name", "long")] = 
    ReadField[Utils.GetHash(8034326776488789977, 8)] = (br, obj) => { obj.Name_TagID = br.ReadInt64();};
    ReadField[Utils.GetHash("Description", "long")] = 
    ReadField[Utils.GetHash(1699941084605888104, 8)] = (br, obj) => { obj.Description_TagID = br.ReadInt64();};
  }

  /// <summary>
  /// Конструктор объекта класса Music.
  /// </summary>
  public Music() : base()
  {
    // Lets outside code hook every object built through the default constructor.
    if (OnObjectCreated != null) { OnObjectCreated(this); }
  }
  #region IFieldAccess

  public override void GetFieldList(List<object> list, bool goInDeep = false)
  {
    // Always passes false to the base, so the goInDeep argument has no effect here.
    base.GetFieldList(list, false);
  }
  #region IAbilityAccess

  public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
  {
    // Unlike GetFieldList, this forwards goInDeep unchanged.
    base.GetAbilityFieldList(list, goInDeep);
  }
  #endregion

  #endregion

  /// <summary>
  /// Деструктор класса Music.
  /// </summary>
  ~Music()
  {
  }
  public void CopyFrom(Music obj)
  {
    // A null source leaves this object unchanged; only the ID is taken, and the tag IDs keep their
    // current values.
    if (obj == null) { return; }
    ID = obj.ID;
  }

  public Music(Music obj) : base()
  {
    if (obj == null) { return; }
    // A copy gets a fresh ID from Uin.NewUIN and shares only the name and description tags, so a
    // clone is never equal to its source by ID.
    this.ID = Uin.NewUIN;
    Name_TagID = obj.Name_TagID;
    Description_TagID = obj.Description_TagID;
  }

  #region CloneFunctions

  /// <summary>
  /// Operation Clear for 'Music'
  /// </summary>
  public override void Clear()
  {
    base.Clear();
  }

  public Music Clone()
  {
    // The clone entry points below all go through the copy constructor, so each one yields a new
    // ID.
    return new Music(this);
  }

  /// <summary>
  /// Операция Clone для 'Music'
  /// </summary>
  public object CloneObject()
  {
    return new Music(this);
  }

  /// <summary>
  /// Операция Clone для 'Music'
  /// </summary>
  public Asset CloneParent()
  {
    return new Music(this);
  }

  #endregion

  #region PackUnpackByID
  public override List<Dictionary<string, object>> PackObject()
  {
    var packList = new List<Dictionary<string, object>>();
    // The current tick count serves as this pass's stamp; objects stamped by an earlier pass are
    // written again.
    var packID = DateTime.Now.Ticks;
    Pack(packList, packID);
    return packList;
  }

  public override object Pack(List<Dictionary<string, object>> packList, long packID)
  {
    var t_name = this.GetType().Name;
    // A registered static object is referenced by its static ID instead of being written, which
    // UnPack recognises by the nonzero upper 32 bits.
    if ((this.Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID)) { return (t_name + "#" + this.Static_ObjectID.ToString()); }
    // If this object was already written in this pass, only its existing index is returned, which
    // avoids duplicates and endless loops on cyclic references.
    if (Pack_ID == packID)
    {
      return t_name + "#" + Pack_Num.ToString();
    }
    var dic = new Dictionary<string, object>();
    int num = packList.AddItem(dic);
    // Stamp before returning, so later references in the same pass resolve to this index.
    Pack_ID = packID;
    Pack_Num = num;
    dic["Pack_Num"] = num;
    dic["ID"] = ID.ToString();
    // Name and Description are tested on the inherited properties, but the value written is the
    // tag ID; when a property is null, its key is absent and UnPack keeps the default.
    if ((Name != null))
    {
      dic["Name"] = Name_TagID.ToString();
    }
    if ((Description != null))
    {
      dic["Description"] = Description_TagID.ToString();
    }
    // The reference has the form "Music#N", where N is the index in packList; for example, the
    // first object packed into an empty list gives "Music#0".
    return t_name + "#" + num;
  }

  public static Music UnPackObject(List<Dictionary<string, object>> packList)
  {
    // Returns null for a null list, an empty list or a null first entry; the root is always entry
    // 0.
    if ((packList == null) || (packList.Count <= 0) || (packList[0] == null)) { return null; }
    Dictionary<int, object> objList = new Dictionary<int, object>();
    return (Music) UnPack(packList, 0, objList);
  }

  public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
  {
    object res = null;
    // An ID with any of its upper 32 bits set is a static object ID and is looked up in
    // ClassCreator.StaticObjects, giving null if it is not there; otherwise the ID is a list
    // index.
    if ((id >> 32) != 0)
    {
      if (ClassCreator.StaticObjects.ContainsKey(id)) { return ClassCreator.StaticObjects[id]; }
      return null;
    }
    int num = (int) id;
    // An index seen before returns the same instance, so shared references resolve to one object.
    if (objList.TryGetValue(num, out res)) { return res; }
    // An index past the end of the list gives null.
    if (num >= packList.Count) { return null; }
    var dic = packList[num];
    var obj = new Music();
    // The object is registered before its fields are read, so a reference back to it during the
    // read would find it.
    objList[num] = obj;
    if (dic.TryGetValue("Pack_Num", out res)) { obj.Pack_Num = Convert.ToInt32(res); }
    if (dic.TryGetValue("ID", out res)) { obj.ID = Convert.ToInt64(res); }
    if (dic.TryGetValue("Name", out res)) { obj.Name_TagID = Convert.ToInt64(res); }
    if (dic.TryGetValue("Description", out res)) { obj.Description_TagID = Convert.ToInt64(res); }
    return obj;
  }

  #endregion

  #region Serialize


  public override void SerializeToBinFile(string fileName)
  {
    // Writes the plain binary form unchanged; SerializeToBinFileZip differs only in compressing
    // the bytes with CompressData.
    File.WriteAllBytes(fileName, SerializeBin());
  }

  public override void SerializeToBinFileZip(string fileName)
  {
    File.WriteAllBytes(fileName, SerializeBin().CompressData());
  }

  public override byte[] SerializeBin()
  {
    using (var bw = new GBufferWriter())
    {
      SerializeBin(bw);
      // The bytes are taken before the writer is disposed at the end of the using block.
      return bw.ToArray();
    }
  }
  public override byte[] SerializeBinZip()
  {
    using (var bw = new GBufferWriter())
    {
      SerializeBin(bw);
      return bw.ToArray().CompressData();
    }
  }  

  /// <summary>
  /// Сериализовать объект 'Music'.
  /// </summary>
  public override void SerializeBin(GBufferWriter bw)
  {
    // The type name comes first; every byte-array and file reader skips it with ReadString before
    // it reads the fields.
    bw.Write("Music");
    // The three values follow in a fixed order with no tags, so DeserializeBin(GBufferReader) must
    // read them in exactly this order.
    bw.Write(ID);
    bw.Write(Name_TagID);
    bw.Write(Description_TagID);
  }

  public override void SerializeToBinFileVersionSafe(string fileName)
  {
    File.WriteAllBytes(fileName, SerializeBinVersionSafe());
  }

  public override void SerializeToBinFileVersionSafeZip(string fileName)
  {
    File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
  }

  public override byte[] SerializeBinVersionSafe()
  {
    using (var bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      return bw.ToArray();
    }
  }

  public override byte[] SerializeBinVersionSafeZip()
  {
    using (var bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      return bw.ToArray().CompressData();
    }
  }

  /// <summary>
  /// Сериализовать объект 'Music' (version safe).
  /// </summary>
  public override void SerializeBinVersionSafe(GBufferWriter bw)
  {
    int ptr;
    int ptr_end;


    bw.Write("Music");

    // Field count; DeserializeBinVersionSafe reads this number of tagged fields.
    bw.Write(3);

    bw.Write(Utils.GetHash(3854986338613201393, 8));      // Hash for ID of field 'ID'

    bw.Write(Utils.GetHash("ID", "long"));                // Hash for name of field 'ID'

    // A placeholder goes into the length slot first and is overwritten once the end of the value
    // is known.
    ptr = bw.Position;

    bw.Write(ptr);

    bw.Write(ID);

    // Back-patch: the writer seeks to the slot, writes the position just after the value, and then
    // returns to the end; if the long ends at offset 52, the slot holds 52, and the reader can
    // jump to 52 to skip the field.
    ptr_end = bw.Position;

    bw.Position = ptr;

    bw.Write(ptr_end);

    bw.Position = ptr_end;

    // The Name and Description fields repeat the same layout: ID hash, name hash, end-position
    // slot, value.
    bw.Write(Utils.GetHash(8034326776488789977, 8));      // Hash for ID of field 'Name'

    bw.Write(Utils.GetHash("Name", "long"));                // Hash for name of field 'Name'

    ptr = bw.Position;

    bw.Write(ptr);

    bw.Write(Name_TagID);

    ptr_end = bw.Position;

    bw.Position = ptr;

    bw.Write(ptr_end);

    bw.Position = ptr_end;

    bw.Write(Utils.GetHash(1699941084605888104, 8));      // Hash for ID of field 'Description'

    bw.Write(Utils.GetHash("Description", "long"));                // Hash for name of field 'Description'

    ptr = bw.Position;

    bw.Write(ptr);

    bw.Write(Description_TagID);

    ptr_end = bw.Position;

    bw.Position = ptr;

    bw.Write(ptr_end);

    bw.Position = ptr_end;

  }

  #endregion

  #region Deserialize

  public override void DeserializeFromBinFile(string fileName)
  {
    // A missing file returns silently and leaves the fields untouched; the other file loaders
    // below act the same way.
    if (!File.Exists(fileName)) { return; }
    DeserializeBin(File.ReadAllBytes(fileName));
  }

  public override void DeserializeFromBinFileZip(string fileName)
  {
    if (!File.Exists(fileName)) { return; }
    DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
  }

  public override void DeserializeBin(byte[] data)
  {
    using (var br = new GBufferReader(data))
    {
      // Skips the type name written by SerializeBin.
      br.ReadString();
      DeserializeBin(br);
    }
  }

  public override void DeserializeBinZip(byte[] data)
  {
    using (var br = new GBufferReader(data.DecompressData()))
    {
      br.ReadString();
      DeserializeBin(br);
    }
  }

  public override void DeserializeBin(GBufferReader br)
  {
    // The order must match SerializeBin(GBufferWriter): ID, then name tag, then description tag.
    ID = br.ReadInt64();
    Name_TagID = br.ReadInt64();
    Description_TagID = br.ReadInt64();
  }

  /// <summary>
  /// Десериализовать объект 'Music'.
  /// </summary>
  public static Music DeserializeObject(byte[] data)
  {
    using (var br = new GBufferReader(data))
    {
      br.ReadString();
      return DeserializeObject(br);
    }
  }
  /// <summary>
  /// Expects the reader to be positioned after the type name.
  /// </summary>
  public static Music DeserializeObject(GBufferReader br)
  {
    var res = new Music();
    res.DeserializeBin(br);
    return res;
  }


  /// <summary>
  /// Десериализовать объект 'Music' (version safe).
  /// </summary>
  public override bool DeserializeBinVersionSafe(GBufferReader br)
  {
    // Errors are not thrown to the caller: the message is logged, false is returned, and any
    // fields read before the failure keep their new values.
    var res = true;
    try
    {
      // Expects the type name to be consumed already, so the field count comes first.
      int count = br.ReadInt32(); // get fields count
      for (int i = 0; i < count; i++) // walk thought fields
      {
        DeserializeFieldVersionSafe(br);
      }   
    }
    catch (Exception ex)
    {
      res = false;
      Error.AddError(ex.Message);
    }
    return res;
  }

  private void DeserializeFieldVersionSafe(GBufferReader br)
  {
    string fieldHashID = br.ReadString();           // ID of field
    string fieldID = br.ReadString();               // Name of field    
    var len = br.ReadInt32();                       // Length of field

    // The lookup tries the field's ID hash first and then its name hash, so a field read by either
    // key still loads.
    if (ReadField.ContainsKey(fieldHashID))
    {
      ReadField[fieldHashID](br, this);
    }
    else
    {
      Error.AddError("DeserializeBinVersionSafe: HashID Music." + fieldID + " not found. Try load by hashName...");
      if (ReadField.ContainsKey(fieldID))
      {
        ReadField[fieldID](br, this);
      }
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashName Music." + fieldID + " not found. Goto next field.");
        // An unknown field is skipped by seeking to the end position stored in its slot; this
        // works only while reader positions match the writer positions used when the field was
        // written.
        br.Position = len;
      }
    }
  }

  public override void DeserializeFromBinFileVersionSafeZip(string fileName)
  {
    if (!File.Exists(fileName)) { return; }
    // The result flag from DeserializeBinVersionSafe is discarded here and in the other loaders
    // that return nothing.
    DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
  }

  public override void DeserializeFromBinFileVersionSafe(string fileName)
  {
    if (!File.Exists(fileName)) { return; }
    DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
  }

  public override void DeserializeBinVersionSafe(byte[] data)
  {
    using (var br = new GBufferReader(data))
    {
      br.ReadString();
      DeserializeBinVersionSafe(br);
    }
  }

  public override void DeserializeBinVersionSafeZip(byte[] data)
  {
    using (var br = new GBufferReader(data.DecompressData()))
    {
      br.ReadString();
      DeserializeBinVersionSafe(br);
    }
  }

  public static Music DeserializeObjectVersionSafe(byte[] data)
  {
    using (var br = new GBufferReader(data))
    {
      br.ReadString();
      return DeserializeObjectVersionSafe(br);
    }
  }

  public static Music DeserializeObjectVersionSafe(GBufferReader br)
  {
    // A fresh object is returned even if reading fails partway, so the caller gets defaults for
    // any fields that were not read.
    var res = new Music();
    res.DeserializeBinVersionSafe(br);
    return res;
  }

  #endregion

  #region Serialize_Deserialize_Mod

  public override void CalcMaxSize(ProgressCalc pc)
  {
    // One step is counted for the object's opening item and one for its closing item, with one
    // step in between for each nonzero field; this matches the items Save writes.
    pc.MaxValue++;
    if (ID != 0) { pc.IncMax(1); }
    if (Name_TagID != 0) { pc.IncMax(1); }
    if (Description_TagID != 0) { pc.IncMax(1); }
    pc.MaxValue++;
  }

  /// <summary>
  /// Сохранить класс 'Music' в файл (только ненулевые поля).
  /// </summary>
  public override void Save(string fileName, ProgressCalc prg = null)
  {
    if (prg != null) { CalcMaxSize(prg); }
    byte[] data = null;
    using (var fs = new FileStringSaver(prg))
    {
      // The object hash is GetHashCode read as unsigned; for example, a hash of -1 is written as
      // 4294967295.
      Save(fs, "Music", "0F5E18F07D07F113", ((uint)GetHashCode()).ToString(),"");
      data = fs.ToArray();
    }
    System.IO.File.WriteAllBytes(fileName, data);
  }

  public override void SaveStr(string fileName, ProgressCalc prg = null)
  {
    if (prg != null) { CalcMaxSize(prg); }
    using (var fs = new FileStringSaver(fileName, prg))
    {
      Save(fs, "Music", "0F5E18F07D07F113", ((uint)GetHashCode()).ToString(),"");
    }
  }

  /// <summary>
  /// Сохранить класс 'Music' в строковый файл (только ненулевые поля).
  /// </summary>
  public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
  {
    // With a nonempty objID, the opening item also carries the class and field IDs; otherwise only
    // the name, key and hash are written.
    if (objID != "") { fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0F5E18F07D07F113", FieldID = objID, KeyValue = key, Hash = objHash }); }
    else { fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }); }

    // Zero fields are not written, so loading such a file leaves those fields at whatever value
    // the object already had.
    if (ID != 0)  { fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()}); }
    if (Name_TagID != 0)  { fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()}); }
    if (Description_TagID != 0)  { fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()}); }
    // The closing item carries objID, which a loader reading this as a nested field would use to
    // find the end of the object.
    fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
  }

  /// <summary>
  /// Загрузить класс 'Music' из бинарного файла.
  /// </summary>
  public override void Load(string fileName, ProgressCalc prg = null)
  {
    if (!File.Exists(fileName)) { return; }

    using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
    {
      Load(fs);
    }
  }

  /// <summary>
  /// Загрузить класс 'Music' из строкового файла.
  /// </summary>
  public override void LoadStr(string fileName, ProgressCalc prg = null)
  {
    if (!File.Exists(fileName)) { return; }
    using (var fs = new FileStringLoader(fileName, prg))
    {
      Load(fs);
    }
  }

  /// <summary>
  /// Загрузить класс 'Music' из строкового лоадера.
  /// </summary>
  public override void Load(FileStringLoader sr)
  {
    // Items are read until the end of the file or the first closing item; items whose FieldID
    // matches no case, such as the object's opening item, fall through the switch and are ignored.
    while (!sr.EndFile)
    {
      var t = sr.Read();
      if (t.Mode == 'E') { return; }
      switch (t.FieldID)
      {
         case "357FA9A67F0609F1":
            {
              var t1 = t;
              // A Long item is assigned directly; any other type for this field is skipped below.
              if (t1.FieldType == "Long") 
              {
                if ((t1.Mode == 'E' && t1.FieldID == "357FA9A67F0609F1")) { continue; }
                this.ID = t1.AsLong(); 
                continue;
              }

              // Items are skipped up to the closing item with this same FieldID, or up to the end
              // of the file, so a nested value of an unexpected type does not leak into later
              // fields.
              if (!(t1.Mode == 'E' && t1.FieldID == "357FA9A67F0609F1"))
              {
                do
                {
                  t1 = sr.Read();
                  if (t1.Mode == 'E' && t1.FieldID == "357FA9A67F0609F1") { break; }
                  if (sr.EndFile) { break; }
                }
                while (true);
              }

              break;
            }

         // The same pattern as the ID case, applied to the name tag.
         case "6F7FA9A2B20607D9":
            {
              var t1 = t;
              if (t1.FieldType == "Long") 
              {
                if ((t1.Mode == 'E' && t1.FieldID == "6F7FA9A2B20607D9")) { continue; }
                this.Name_TagID = t1.AsLong(); 
                continue;
              }

              if (!(t1.Mode == 'E' && t1.FieldID == "6F7FA9A2B20607D9"))
              {
                do
                {
                  t1 = sr.Read();
                  if (t1.Mode == 'E' && t1.FieldID == "6F7FA9A2B20607D9") { break; }
                  if (sr.EndFile) { break; }
                }
                while (true);
              }

              break;
            }

         // The same pattern as the ID case, applied to the description tag.
         case "17976768E706B668":
            {
              var t1 = t;
              if (t1.FieldType == "Long") 
              {
                if ((t1.Mode == 'E' && t1.FieldID == "17976768E706B668")) { continue; }
                this.Description_TagID = t1.AsLong(); 
                continue;
              }

              if (!(t1.Mode == 'E' && t1.FieldID == "17976768E706B668"))
              {
                do
                {
                  t1 = sr.Read();
                  if (t1.Mode == 'E' && t1.FieldID == "17976768E706B668") { break; }
                  if (sr.EndFile) { break; }
                }
                while (true);
              }

              break;
            }

      }
    }
  }

  /// <summary>
  /// Заполнить класс 'Music' из строки.
  /// </summary>
  public override void LoadMod(string data)
  {
    using (var sr = new GStringReader(data))
    {
      // Unparseable text or text with no "Music" object leaves the object unchanged, and an object
      // with no fields is also ignored.
      if (sr.RootObject != null)
      {
        var rio = sr.RootObject.ReadObject("Music");
        try
        {
          if (rio != null && rio.Fields != null && rio.Fields.Count > 0)
          {
            LoadMod(rio);
          }
        }
        catch (Exception ext)
        {
          throw ext;
        }
        finally
        {
          // The parsed tree is released even when loading throws.
          sr.RootObject.Free();
        }
      }
    }
  }

  /// <summary>
  /// Заполнить класс 'Music' из класса ReadItem.
  /// </summary>
  public override void LoadMod(ReadItem sr)
  {
    if (sr == null) { return; }
    // Only keys present in the input are overwritten, so a partial object updates just those
    // fields.
    if (sr.Exists("ID")) { ID = sr.ReadInt64("ID"); }
    if (sr.Exists("Name")) { Name_TagID = sr.ReadInt64("Name"); }
    if (sr.Exists("Description")) { Description_TagID = sr.ReadInt64("Description"); }
  }

  /// <summary>
  /// Инициализировать все ссылки в объекте класса 'Music' из строки.
  /// </summary>
  public override void InitMod(string data)
  {
    // Parses and frees the tree the same way LoadMod does, then passes the "Music" object to
    // InitMod(ReadItem).
    using (var sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        var rio = sr.RootObject.ReadObject("Music");
        try
        {
          if (rio != null && rio.Fields != null && rio.Fields.Count > 0)
          {
            InitMod(rio);
          }
        }
        catch (Exception ext)
        {
          throw ext;
        }
        finally
        {
          sr.RootObject.Free();
        }
      }
    }
  }

  /// <summary>
  /// Инициализировать все ссылки в объекте класса 'Music' из класса ReadItem.
  /// </summary>
  public override void InitMod(ReadItem sr)
  {
  }
  #endregion

  #region GStringWR
  /// <summary>
  /// Сериализовать объект 'Music' в строку.
  /// </summary>
  public override string Serialize(string tag_name)
  {
    // An empty tag name falls back to "Music"; the Serialize overload below applies the same
    // default.
    if (tag_name == "") { tag_name = "Music"; }
    using (GStringWriter sw = new GStringWriter())
    {
      Serialize(sw, tag_name);
      return sw.ToString();
    }
  }

  /// <summary>
  /// Сериализовать объект 'Music' в строку.
  /// </summary>
  public override void Serialize(GStringWriter sw, string tag_name)
  {
    if (tag_name == "") { tag_name = "Music"; }
    if (sw == null) { sw = new GStringWriter(); }
    sw.WriteObject(tag_name);
    // The class ID is written first; Deserialize only fills the fields when this value matches.
    sw.WriteField("ClassID", 1107349979548610835L);

    // Unlike Save, all three fields are written even when they are zero.
    sw.WriteField("ID", this.ID);
    sw.WriteField("Name", this.Name_TagID);
    sw.WriteField("Description", this.Description_TagID);
    sw.WriteEndObject(tag_name);
  }

  /// <summary>
  /// Десериализовать объект 'Music' из строки.
  /// </summary>
  public static Music Deserialize(string data,string tag_name,bool isStatic = false)
  {
    if (tag_name == "") { tag_name = "Music"; }
    using (var sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        var rio = sr.RootObject.ReadObject(tag_name);
        try
        {
          if (rio != null && rio.Fields != null && rio.Fields.Count > 0)
          {
            Music obj = new Music();
            // On a class ID mismatch, a default Music is still returned rather than null; null
            // comes back only when the text has no matching object or the object has no fields.
            if (rio.ReadInt64("ClassID") == 1107349979548610835L)
            {
              obj.Deserialize(rio,isStatic);
            }
            return obj;
          }
        }
        catch (Exception ext)
        {
          throw ext;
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
  /// Загрузить класс 'Music' из класса.
  /// </summary>
  public override void Deserialize(ReadItem sr, bool isStatic = false)
  {
    if (sr != null)
    {
      // The non-short-circuit & evaluates both operands; the static ID is taken only when the
      // caller passes isStatic.
      if ((sr.Exists("StaticObjectID") & isStatic)) { 
        this.Music_ObjectID = sr.ReadInt64("StaticObjectID");
        // Registration happens only for a nonzero ID not yet in AllStaticObjects, so the first
        // object loaded with a given static ID stays registered.
        if ((this.Music_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(this.Music_ObjectID)) { ClassCreator.AllStaticObjects[this.Music_ObjectID] = this; }
      }
      // All three fields are read whether or not they exist in the input, unlike LoadMod, which
      // checks each key with Exists first.
      ID = sr.ReadInt64("ID");
      Name_TagID = sr.ReadInt64("Name");
      Description_TagID = sr.ReadInt64("Description");
    }
  }
  #endregion

}

}
