/*
 * Converts a TraitDuration, which pairs a Trait reference with an integer Duration, to and from
 * several storage forms: cloning, a list-of-maps pack form, a compact binary stream, a tagged
 * binary stream that can skip unknown fields, a FileStringSaver item stream, and GStringWriter
 * text with mod overlays. Each form handles the Trait the same way: registered static Traits are
 * written as an ID and looked up on read. Other Traits are written inline the first time and as a
 * back-reference after that, so a shared Trait stays shared and cycles end. Each writer and reader
 * pair keeps its own set of seen objects for this.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Threading;
using System.Security.Cryptography;
using UnityEngine;

namespace LogicEngine
{
//--------------------------------------------------------------------------
public class TraitDuration : IPackable, IClonable
{
  /// <summary>
  /// Raised only by the parameterless constructor, with the new instance; the copy constructor does
  /// not raise it.
  /// </summary>
  public static System.Action<TraitDuration> OnObjectCreated;

  /// <summary>
  /// Index of this object's map in the pack list during the pass whose ID is in Pack_ID; references
  /// to it are written as "TraitDuration#" plus this number.
  /// </summary>
  public int Pack_Num;
  /// <summary>
  /// Pack ID of the last Pack pass that added this object; Pack compares it with the current pass
  /// ID to detect a repeat visit.
  /// </summary>
  public long Pack_ID;
  public TraitDuration PrototypeObject;
  /// <summary>
  /// Nonzero only after Deserialize registers the object as static; Static_ObjectID exposes it, and
  /// Pack then writes a reference instead of the fields if the ID is in ClassCreator.StaticObjects.
  /// </summary>
  public long TraitDuration_ObjectID;

  public string EditorObjectName
  {
    get;
    set;
  }

  public long Static_ObjectID
  { get { return TraitDuration_ObjectID; } }

  public Trait Trait;
  public int Duration;

//--------------------------------------------------------------------------
  public TraitDuration()
  {
    // Gets a hash at once; instances from the copy constructor skip this and get one lazily from
    // HashID.
    hashID = ClassCreator.NewHash;
    if (OnObjectCreated != null) OnObjectCreated(this);
  }

  public virtual void GetFieldList( List<object> list, bool goInDeep = false ) { }
  public virtual void GetAbilityFieldList( List<object> list, bool goInDeep = false ) {}
//--------------------------------------------------------------------------
  ~TraitDuration()
  {
  }

//--------------------------------------------------------------------------
  public void CopyFrom(TraitDuration obj)
  {
    // Shallow copy: Trait is shared by reference, not duplicated, unlike the copy constructor.
    if (obj == null) return;

    this.Trait = obj.Trait;
    Duration = obj.Duration;
  }
//--------------------------------------------------------------------------
  public TraitDuration(TraitDuration obj)
  {
    // Does not chain to the parameterless constructor, so hashID stays 0 and OnObjectCreated is
    // not raised for copies.
    if (obj == null) return;

    // A Trait whose Static_ObjectID is registered in StaticObjects is shared; any other Trait is
    // deep-copied through its own copy constructor, so the clone owns its Trait.
    Trait = obj.Trait == null ? null :
      ClassCreator.StaticObjects.ContainsKey(obj.Trait.Static_ObjectID) ? obj.Trait :
      new Trait( obj.Trait );

    Duration = obj.Duration;
  }
//--------------------------------------------------------------------------
  public void Clear()
  {
    Trait.Clear();
    Duration = 0;
  }
//--------------------------------------------------------------------------
  public TraitDuration Clone()
  {
    // Clone and CloneObject give the same deep copy; CloneObject returns it as object.
    return new TraitDuration(this);
  }
//--------------------------------------------------------------------------
  public object CloneObject()
  {
    return new TraitDuration(this);
  }
//--------------------------------------------------------------------------
  public List<Dictionary<string, object>> PackObject()
  {
    List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
    // The tick count serves as a pass ID distinct from earlier passes, so Pack_ID values left on
    // objects by a previous call do not look like repeats.
    long packID = DateTime.Now.Ticks;

    Pack( packList, packID );
    return packList;
  }
//--------------------------------------------------------------------------
  public object Pack(List<Dictionary<string, object>> packList, long packID)
  {
    string typeName = GetType().Name;
    // A registered static object adds no map; the caller gets a "TraitDuration#<static id>"
    // reference that UnPack resolves through ClassCreator.StaticObjects.
    if ( (Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID) )
     return typeName + "#" + Static_ObjectID;

    // Already added in this pass: return a reference to its existing entry instead of adding a
    // second map.
    if( Pack_ID == packID )
     return typeName + "#" + Pack_Num;

    Dictionary<string, object> map = new Dictionary<string, object>();
    // The map is added to the list before its fields are filled, so num is fixed before any nested
    // Trait is packed.
    int num = Global.AddItem( packList, map );

    // Marked before Trait is packed, so a cycle that leads back here takes the back-reference
    // branch above instead of recursing forever.
    Pack_ID = packID;
    Pack_Num = num;

    map["Pack_Num"] = num;
    if( Trait != null ) map["Trait"] = Trait.Pack( packList, packID );
    // A zero Duration is left out of the map; UnPack then leaves the new object's default of 0.
    if( Duration != 0 ) map["Duration"] = Duration;

    return typeName + "#" + num;
  }
//--------------------------------------------------------------------------
  public static TraitDuration UnPackObject(List<Dictionary<string, object>> packList)
  {
    // The root object is always the map at index 0; a null, empty or null-headed list yields null.
    if( (packList != null) && (packList.Count > 0) && (packList[0] != null) )
    {
      Dictionary<int, object> objList = new Dictionary<int, object>();
      return (TraitDuration)UnPack(packList, 0, objList);
    }

    return null;
  }
//--------------------------------------------------------------------------
  public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
  {
    // IDs with any bit set above the low 32 are static object IDs; smaller values are pack-list
    // indexes. For example, id 3 gives 3 >> 32 == 0 and reads packList[3], while an ID of 1 << 32
    // or more is looked up in StaticObjects and yields null if it is not registered.
    if( (id >> 32) != 0 )
    {
      if( ClassCreator.StaticObjects.ContainsKey(id) )
        return ClassCreator.StaticObjects[id];
    }
    else
    {
      // objList caches objects already rebuilt in this unpack, so each index becomes one instance
      // even when it is referenced many times.
      int n = (int)id;
      object obj;

      if( objList.TryGetValue(n, out obj) )
        return obj;

      if (n < packList.Count)
      {
        Dictionary<string, object> map = packList[n];
        TraitDuration tr = new TraitDuration();
        // Registered before its fields are read, so a Trait that refers back to this index gets
        // this same instance.
        objList[n] = tr;

        if( map.TryGetValue("Pack_Num", out obj) ) tr.Pack_Num = Convert.ToInt32(obj);
        // The stored value is the reference Pack returned for the Trait, and ClassCreator.UnPack
        // resolves it against the same list and cache.
        if( map.TryGetValue("Trait", out obj) ) tr.Trait = (Trait)ClassCreator.UnPack(obj, packList, objList);
        if( map.TryGetValue("Duration", out obj) ) tr.Duration = Convert.ToInt32(obj);

        return tr;
      }
    }

    return null;
  }
//--------------------------------------------------------------------------
  public void SerializeToBinFile(string fileName)
  {
     File.WriteAllBytes(fileName, SerializeBin());
  }
//--------------------------------------------------------------------------
  public void SerializeToBinFileZip(string fileName)
  {
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
  }
//--------------------------------------------------------------------------
  public byte[] SerializeBin()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBin(bw);
      byte[] data = bw.ToArray();
      return Utils.CompressData(data);
    }
  }
//--------------------------------------------------------------------------
  public byte[] SerializeBinZip()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBin(bw);
      return bw.ToArray();
    }
  }
//--------------------------------------------------------------------------
  public void SerializeBin(GBufferWriter bw)
  {
    
    // Layout: type-name string, then the Trait as -1 for null, or -2 followed by a long static ID,
    // or an int hash optionally followed by the Trait's data; then Duration as an int.
    bw.Write( "TraitDuration" );//binversion
    //----------
    if (this.Trait == null) bw.Write(-1);
    else
    if (this.Trait.Static_ObjectID != 0) { bw.Write(-2); bw.Write(this.Trait.Static_ObjectID); }
    else
    {
      // The Trait body is written only the first time its hash appears in this writer. For
      // example, two TraitDurations sharing a Trait with hash 57 write "57 + data" and then just
      // "57", and the reader maps 57 back to one instance.
      int hash = this.Trait.HashID;
      bw.Write(hash);
      if (!bw.ContainSavedObject(hash))
      {
        bw.AddToSaveObject(hash);
        this.Trait.SerializeBin(bw);
      }
    }
    //----------
    bw.Write(Duration);
  }
//--------------------------------------------------------------------------
  public void SerializeToBinFileVersionSafe(string fileName)
  {
    File.WriteAllBytes(fileName, SerializeBinVersionSafe());
  }
//--------------------------------------------------------------------------
  public void SerializeToBinFileVersionSafeZip(string fileName)
  {
    File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
  }
//--------------------------------------------------------------------------
  public byte[] SerializeBinVersionSafe()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      return bw.ToArray();
    }
  }
//--------------------------------------------------------------------------
  public byte[] SerializeBinVersionSafeZip()
  {
    using (GBufferWriter bw = new GBufferWriter())
    {
      SerializeBinVersionSafe(bw);
      byte[] data = bw.ToArray();
      return Utils.CompressData(data);
    }
  }
//--------------------------------------------------------------------------
  public void SerializeBinVersionSafe(GBufferWriter bw)
  {
    // The type-name string is read by whoever creates the object (as in the
    // ClassCreator.Create(br.ReadString()) step in DeserializeBin); DeserializeBinVersionSafe then
    // starts at the int that follows.
    bw.Write( "TraitDuration" ); //binversion
    // The reader takes this int as the number of field entries to loop over, so it must match the
    // number of entries written below.
    bw.Write(2); //binversion
    //----------
    bw.Write(Utils.GetHash(7355702719983737908, 1126457751758280828));
    // Each field entry is two key strings, an int placeholder, then the value; the reader looks
    // the field up by the first key and then by the second.
    bw.Write(Utils.GetHash("Trait", "Trait"));
    // The placeholder holds its own offset for now and is overwritten below with the offset where
    // this field ends.
    int pos = bw.Position;
    bw.Write(pos);
    //-----------
    if (this.Trait == null) bw.Write(-1);
    else
    if (this.Trait.Static_ObjectID != 0) { bw.Write(-2); bw.Write(this.Trait.Static_ObjectID); }
    else
    {
      int hash = this.Trait.HashID;
      bw.Write(hash);
      if (!bw.ContainSavedObject(hash))
      {
        bw.AddToSaveObject(hash);
        this.Trait.SerializeBinVersionSafe(bw);
      }
    }
    //-----------
    int endPos = bw.Position;
    // Back-patch: jump to the placeholder, store the end offset, and return to the end. For
    // example, a placeholder at 100 with field data ending at 140 gets 140, which lets a reader
    // skip the field by seeking to 140.
    bw.Position = pos;
    bw.Write(endPos);
    bw.Position = endPos;
    //----------
    bw.Write(Utils.GetHash(6779241992292490756, 1));
    bw.Write(Utils.GetHash("Duration", "int"));
    pos = bw.Position;
    bw.Write(pos);
    bw.Write(Duration);
    endPos = bw.Position;
    bw.Position = pos;
    bw.Write(endPos);
    bw.Position = endPos;
    //----------
  }
//--------------------------------------------------------------------------
  public void DeserializeFromBinFile(string fileName)
  {
    if (File.Exists(fileName))
      DeserializeBin(File.ReadAllBytes(fileName));
  }
//--------------------------------------------------------------------------
  public void DeserializeFromBinFileZip(string fileName)
  {
    if (File.Exists(fileName))
      DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
  }
//--------------------------------------------------------------------------
  public void DeserializeBin(byte[] data)
  {
    // Expects the SerializeBin layout without the leading type name, which
    // ClassCreator.Create-based callers have already consumed.
    using (GBufferReader br = new GBufferReader(data, 0))
      DeserializeBin(br);
  }
//--------------------------------------------------------------------------
  public void DeserializeBinZip(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      DeserializeBin(br);
  }
//--------------------------------------------------------------------------
  public void DeserializeBin(GBufferReader br)
  {
    
    int cnt = 0;
    // First int is the Trait marker: -1 null, -2 static ID follows, otherwise the Trait's hash.
    cnt = br.ReadInt32();
    //----------
    if (cnt == -1) this.Trait = null;
    else
    if (cnt == -2) { long hash_2 = br.ReadInt64(); if ((hash_2 != 0) && ClassCreator.StaticObjects.ContainsKey(hash_2)) this.Trait = (Trait)ClassCreator.StaticObjects[hash_2]; else this.Trait = null;  }
    else
    if (br.ContainReadObject(cnt)) this.Trait = (Trait)br.GetReadObject(cnt);
    else
    {
      // A hash not yet seen in this reader is followed by the Trait's type name and data; the new
      // Trait is registered under that hash before it is read, so later repeats of the hash
      // resolve to it.
      this.Trait = ClassCreator.Create(br.ReadString()) as Trait;
      if (this.Trait != null)
      {
        br.AddToReadObject(cnt, this.Trait);
        this.Trait.DeserializeBinVersionSafe(br);
      }
    }
    //----------
    Duration = br.ReadInt32();
    //----------
  }

//--------------------------------------------------------------------------
  public static TraitDuration DeserializeObject(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(data, 0))
      return DeserializeObject(br);
  }
//--------------------------------------------------------------------------
  public static TraitDuration DeserializeObject(GBufferReader br)
  {
    // Builds a fresh instance through the parameterless constructor, so it gets a hash and raises
    // OnObjectCreated before its fields are read.
    TraitDuration cl = new TraitDuration();
    cl.DeserializeBin(br);
    return cl;
  }

  //--------------------------------------------------------------------------
  private static Dictionary<string, DReadTraitDurationField> ReadField;
  //--------------------------------------------------------------------------
  static TraitDuration()
  {
    // Field readers for the tagged format, keyed by the strings Utils.GetHash produces; filled
    // once by the static constructor.
    ReadField = new Dictionary<string, DReadTraitDurationField>();
    // Both key forms point to one reader, so an entry matches whichever of its two key strings was
    // written; the Trait reader follows the same -1 / -2 / hash rules as DeserializeBin.
    ReadField[Utils.GetHash("Trait", "Trait")] = ReadField[Utils.GetHash(7355702719983737908, 1126457751758280828)] = (br, obj) => { int id = 0; id = br.ReadInt32(); if (id == -1) { obj.Trait = null; return; } else if (id == -2) { long hashName__3 = br.ReadInt64(); if ((hashName__3 != 0) && ClassCreator.StaticObjects.ContainsKey(hashName__3)) obj.Trait = (Trait)ClassCreator.StaticObjects[hashName__3]; else obj.Trait = null; return; } else if(br.ContainReadObject(id)) { obj.Trait = (Trait)br.GetReadObject(id); return; } else { obj.Trait = ClassCreator.Create(br.ReadString()) as Trait; if (obj.Trait != null) { br.AddToReadObject(id, obj.Trait); obj.Trait.DeserializeBinVersionSafe(br); } return; } };
    ReadField[Utils.GetHash("Duration", "int")] = ReadField[Utils.GetHash(6779241992292490756, 1)] = (br, obj) => { obj.Duration = br.ReadInt32(); return; };
  }
  //--------------------------------------------------------------------------
  private delegate void DReadTraitDurationField(GBufferReader br, TraitDuration obj);

  //--------------------------------------------------------------------------
  private int hashID;
  //--------------------------------------------------------------------------
  public int HashID
  {
    get
    {
      // Assigned on first read when the constructor did not set it, as for copies.
      if( hashID == 0 )
       System.Threading.Interlocked.Exchange( ref hashID, ClassCreator.NewHash );

      return hashID;
    }
  }
//--------------------------------------------------------------------------
  public bool DeserializeBinVersionSafe(GBufferReader br)
  {
    bool ret = true;
    try
    {
      // The field count written after the type name; each iteration reads one tagged entry. Any
      // exception ends the read, is logged through Error.AddError, and makes the method return
      // false, leaving the fields read so far in place.
      int cnt = br.ReadInt32();
      for (int i = 0; i < cnt; i++)
      {
        DeserializeFieldVersionSafe(br);
      }
    }
    catch(Exception e)
    {
      ret = false;
      Error.AddError(e.Message);
    }
    return ret;
  }
//--------------------------------------------------------------------------
  private void DeserializeFieldVersionSafe(GBufferReader br)
  {
    // Entry header: first key string, second key string, then the offset where the entry ends.
    string hashName = br.ReadString();
    string strName = br.ReadString();
    int pos = br.ReadInt32();
    // Lookup by the first key, then by the second key string; an entry neither matches is logged
    // and skipped.
    if (ReadField.ContainsKey(hashName))
    {
      ReadField[hashName](br, this);
    }
    else
    {
      Error.AddError("DeserializeBinVersionSafe: HashID TraitDuration."+strName+" not found. Try load by hashName...");
      if (ReadField.ContainsKey(strName))
      {
        ReadField[strName](br, this);
      }
      else
      {
        Error.AddError("DeserializeBinVersionSafe: HashName TraitDuration."+strName+" not found. Goto next field.");
        // Skips the unknown value by seeking to the entry's stored end offset, so the next entry
        // is read from the right place.
        br.Position = pos;
      }
    }
  }

  //--------------------------------------------------------------------------
  public void DeserializeFromBinFileVersionSafeZip(string fileName)
  {
    if (File.Exists(fileName))
      DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
  }
//--------------------------------------------------------------------------
  public void DeserializeFromBinFileVersionSafe(string fileName)
  {
    if (File.Exists(fileName))
      DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
  }
//--------------------------------------------------------------------------
  public void DeserializeBinVersionSafe(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(data, 0))
      DeserializeBinVersionSafe(br);
  }
//--------------------------------------------------------------------------
  public void DeserializeBinVersionSafeZip(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      DeserializeBinVersionSafe(br);
  }

  //--------------------------------------------------------------------------
  public static TraitDuration DeserializeObjectVersionSafe(byte[] data)
  {
    using (GBufferReader br = new GBufferReader(data, 0))
      return DeserializeObjectVersionSafe(br);
  }
  //--------------------------------------------------------------------------
  public static TraitDuration DeserializeObjectVersionSafe(GBufferReader br)
  {
    TraitDuration cl = new TraitDuration();
    cl.DeserializeBinVersionSafe(br);
    return cl;
  }
  //--------------------------------------------------------------------------
  public void CalcMaxSize(ProgressCalc pc)
  {
    // Adds one unit for the object's start and one for its end, plus one per written field. A
    // nested Trait seen for the first time adds its own count instead, tracked by GetHashCode in
    // pc.ObjSet.
    pc.MaxValue += 1;

    if (this.Trait != null)
    if ( this.Trait.Trait_ObjectID != 0 ) pc.IncMax(1);
    else
    if( !pc.ObjSet.Contains(this.Trait.GetHashCode()) )
    { pc.ObjSet.Add(this.Trait.GetHashCode()); this.Trait.CalcMaxSize(pc);}
    else pc.IncMax(1);
    if (Duration != 0) pc.IncMax(1);

    pc.MaxValue += 1;
  }
  //--------------------------------------------------------------------------
  public void Save(string fileName, ProgressCalc prg = null)
  {
    // The progress maximum is computed before saving, so the saver can report against a known
    // total.
    if (prg != null) CalcMaxSize(prg);
    byte[] data = null;
    using (FileStringSaver fs = new FileStringSaver(prg))
    {
      // The object's GetHashCode, as an unsigned decimal string, is its hash entry in the stream.
      this.Save(fs,"TraitDuration","5E14B4A1A7015A82", ((uint)this.GetHashCode()).ToString());
      data = fs.ToArray();
    }
    File.WriteAllBytes(fileName, data);  
  }
  //--------------------------------------------------------------------------
  public void SaveStr(string fileName, ProgressCalc prg = null)
  {
    if (prg != null) CalcMaxSize(prg);
    using (FileStringSaver fs = new FileStringSaver(fileName, prg))
    {
      this.Save(fs,"TraitDuration","5E14B4A1A7015A82", ((uint)this.GetHashCode()).ToString());
    }
  }
  //--------------------------------------------------------------------------
  public void Save(FileStringSaver fs,string objName,string objID,string objHash,string key = "")
  {
    // An empty objID writes an open item without class and field IDs; the matching 'E' item below
    // closes the object either way.
    if (objID != "")
      fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "5E14B4A1A7015A82", FieldID = objID, KeyValue = key, Hash = objHash});
    else
      fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
    //--------------
    if (this.Trait != null)
    {
      // A Trait with a nonzero Trait_ObjectID is saved as a 'P' item carrying only that static ID.
      if (this.Trait.Trait_ObjectID != 0)
      {
        fs.Write(new FSItem('P'){Name = "Trait", ClassID = "0FA1FB5B6409987C", FieldType = "Class", FieldID = "6614B4A6D2015C34", StaticID = this.Trait.Trait_ObjectID.ToString()});
      }
      else
      if (!fs.ObjSet.Contains(this.Trait.GetHashCode()))
      {
        // Marked as saved before its body is written, so a cycle back to this Trait writes a hash
        // reference rather than recursing.
        fs.ObjSet.Add(this.Trait.GetHashCode());
        this.Trait.Save(fs,"Trait","6614B4A6D2015C34", ((uint)this.Trait.GetHashCode()).ToString()); }
      else fs.Write(new FSItem('P'){Name = "Trait", Hash = ((uint)this.Trait.GetHashCode()).ToString(), ClassID = "0FA1FB5B6409987C", FieldType = "Class", FieldID = "6614B4A6D2015C34"});
    }
    // A zero Duration is not written, so Load leaves the field unchanged for such files.
    if (Duration != 0) fs.Write(new FSItem('P'){Name = "Duration", FieldType = "Int", FieldID = "5E14B4AC8D015E04", Value = Duration.ToString()});
    fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
  }
  //--------------------------------------------------------------------------
  public void Load(string fileName, ProgressCalc prg = null)
  {
    if (File.Exists(fileName))
    {
      using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
      {
        Load(fs);
      }
    }
  }
  //--------------------------------------------------------------------------
  public void LoadStr(string fileName, ProgressCalc prg = null)
  {
    if (File.Exists(fileName))
    {
      using (FileStringLoader fs = new FileStringLoader(fileName, prg))
      {
        Load(fs);
      }
    }
  }
  //--------------------------------------------------------------------------
  public void Load(FileStringLoader sr)
  {
    // Reads items up to this object's 'E' item or the end of the data; the FieldID of each item
    // selects the field.
    while (!sr.EndFile)
    {
      FSItem li = sr.Read();
      // Any 'E' item reached here ends this object; nested objects read their own 'E' inside their
      // Load.
      if (li.Mode == 'E') return;
      switch(li.FieldID)
      {
        case "6614B4A6D2015C34"/*Trait*/:
        {
          FSItem li_Trait = li;
          if (li.FieldType == "Class" && li.ClassID == "0FA1FB5B6409987C")
          {
            if (li_Trait.Mode == 'E' && li_Trait.FieldID == "6614B4A6D2015C34") continue;
            long trait_ObjectID_6614B4A6D2015C34 = 0;
            uint trait_ValueID_6614B4A6D2015C34 = 0;
            Trait trait_6614B4A6D2015C34 = null;
            // A StaticID that is non-empty and not "0" is parsed; if it names a registered static
            // object, that object is used.
            if (!string.IsNullOrEmpty(li_Trait.StaticID) && li_Trait.StaticID != "0") long.TryParse( li_Trait.StaticID,out trait_ObjectID_6614B4A6D2015C34);
            if (trait_ObjectID_6614B4A6D2015C34 != 0 && ClassCreator.StaticObjects.ContainsKey(trait_ObjectID_6614B4A6D2015C34)) trait_6614B4A6D2015C34 = (Trait)ClassCreator.StaticObjects[trait_ObjectID_6614B4A6D2015C34];
            else
            {
              // Otherwise the hash is tried against objects already loaded from this stream;
              // failing that, an 'O' item starts a new Trait that is registered under its hash
              // before loading, and a 'P' reference to an unknown hash leaves Trait null.
              if (!string.IsNullOrEmpty(li_Trait.Hash) && li_Trait.Hash != "0") uint.TryParse( li_Trait.Hash,out trait_ValueID_6614B4A6D2015C34);
              if (trait_ValueID_6614B4A6D2015C34 != 0 && sr.Exists(trait_ValueID_6614B4A6D2015C34)) trait_6614B4A6D2015C34 = (Trait)sr.Objects[trait_ValueID_6614B4A6D2015C34];
              else
              if (li_Trait.Mode != 'P') {trait_6614B4A6D2015C34 = new Trait(); if (trait_ValueID_6614B4A6D2015C34 != 0) sr.Objects[trait_ValueID_6614B4A6D2015C34] = trait_6614B4A6D2015C34; trait_6614B4A6D2015C34.Load(sr);}
            }
            this.Trait = trait_6614B4A6D2015C34;
          }
          else
          {
            // An item with this field ID but the wrong type or class is skipped, together with
            // everything up to the matching 'E' item.
            if (li_Trait.Mode != 'E' || (li_Trait.Mode == 'E' && li_Trait.FieldID != "6614B4A6D2015C34")) do { li_Trait = sr.Read(); if (li_Trait.Mode == 'E' && li_Trait.FieldID == "6614B4A6D2015C34") break;} while (!sr.EndFile);
          }
        } break;
        case "5E14B4AC8D015E04"/*Duration*/:
        {
          FSItem li_Duration = li;
          if (li.FieldType == "Int")
          {
            // Applied only for an "Int" item; other item types are skipped up to their 'E'.
            if (li_Duration.Mode != 'E' || (li_Duration.Mode == 'E' && li_Duration.FieldID != "5E14B4AC8D015E04")) Duration = li_Duration.AsInt();
          }
          else
          {
            if (li_Duration.Mode != 'E' || (li_Duration.Mode == 'E' && li_Duration.FieldID != "5E14B4AC8D015E04")) do { li_Duration = sr.Read(); if (li_Duration.Mode == 'E' && li_Duration.FieldID == "5E14B4AC8D015E04") break;} while (!sr.EndFile);
          }
        } break;
        // Items with unknown field IDs are passed over one at a time.
        default: continue;
      }
    }
  }
  //--------------------------------------------------------------------------
  public void LoadMod(string data)
  {
    // Reads a "TraitDuration" object from the text and applies it only if it has fields; the root
    // object is freed whether or not that succeeds.
    using (GStringReader sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        ReadItem cl_reader = sr.RootObject.ReadObject("TraitDuration");
        try
        {
          if ((cl_reader != null) && (cl_reader.Fields != null) && (cl_reader.Fields.Count > 0))
          {
            LoadMod(cl_reader);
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
  //--------------------------------------------------------------------------
  public void LoadMod(ReadItem sr)
  {
    // Overlays only the fields present in the mod data; absent fields keep their current values.
    if (sr == null) return;
    long classStaticObjectID = 0;
    ReadItem classReader = null;
    //---------- Поле - Trait ----------
    if (sr.Exists("Trait"))
    {
      classReader = sr.ReadObject("Trait");
      if (classReader != null)
      {
        // A "ValueID" entry selects a Trait from ClassCreator.AllStaticObjects; an ID of 0 or one
        // not found leaves Trait unchanged.
        if (classReader.Exists("ValueID"))
        {
          classStaticObjectID = classReader.ReadInt64("ValueID");
          if (classStaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(classStaticObjectID))
            this.Trait = (Trait)ClassCreator.AllStaticObjects[classStaticObjectID];
        }
        else
        {
          this.Trait.LoadMod(sr);
        }
      }
    }
    //---------- Поле - Duration ----------
    if (sr.Exists("Duration")) Duration = sr.ReadInt32("Duration");
    //---------- Конец объекта ----------
  }
  //--------------------------------------------------------------------------
  public void InitMod(string data)
  {
    using (GStringReader sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        ReadItem cl_reader = sr.RootObject.ReadObject("TraitDuration");
        try
        {
          if ((cl_reader != null) && (cl_reader.Fields != null) && (cl_reader.Fields.Count > 0))
          {
            InitMod(cl_reader);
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
  //--------------------------------------------------------------------------
  public void InitMod(ReadItem sr)
  {
    // Only a Trait chosen by "ValueID" is applied; Duration in the data is not read here.
    if (sr == null) return;
    long classStaticObjectID = 0;
    ReadItem classReader = null;
    //---------- Поле - Trait ----------
    if (sr.Exists("Trait"))
    {
      classReader = sr.ReadObject("Trait");
      if (classReader != null && classReader.Exists("ValueID"))
      {
        classStaticObjectID = classReader.ReadInt64("ValueID");
        if ( (classStaticObjectID != 0) && (ClassCreator.AllStaticObjects.ContainsKey(classStaticObjectID)) )
           this.Trait = (Trait)ClassCreator.AllStaticObjects[classStaticObjectID];
      }
    }
    //---------- Конец объекта ----------
  }
  //--------------------------------------------------------------------------
  public string Serialize(string tag_name)
  {
    // An empty tag name falls back to the class name, matching Deserialize's default.
    if(tag_name == "") tag_name = "TraitDuration";
    using (GStringWriter sw = new GStringWriter())
    {
      Serialize(sw, tag_name);
      return sw.ToString();
    }
  }
//--------------------------------------------------------------------------
  public void Serialize(GStringWriter sw, string tag_name)
  {
    if(tag_name == "") tag_name = "TraitDuration";
    if (sw == null) sw = new GStringWriter();
    //----------
    sw.WriteObject(tag_name);
    // Deserialize reads the fields back only when this ClassID matches.
    sw.WriteField("ClassID", 6779241945484057218);
    //--Field--
    if (this.Trait != null)
    {
      // A static Trait is written as "Trait.ObjectID"; any other Trait as "Trait.Hash", with its
      // body written inline only the first time this writer sees that hash.
      if (this.Trait.Trait_ObjectID != 0)
      {
        sw.WriteField("Trait.ObjectID", this.Trait.Trait_ObjectID);
      }
      else
      {
        sw.WriteField("Trait.Hash", this.Trait.GetHashCode());
        // sw.ObjSet is shared across the whole write, so a Trait referenced many times is
        // serialized once.
        if (!sw.ObjSet.Contains(this.Trait.GetHashCode()))
        {
          this.Trait.Serialize(sw, "Trait");
          sw.ObjSet.Add(this.Trait.GetHashCode());
        }
      }
    }
    //--Field--
    sw.WriteField("Duration", Duration);
    //----------
    sw.WriteEndObject(tag_name);
  }
//--------------------------------------------------------------------------
  public static TraitDuration Deserialize(string data, string tag_name, bool isStatic = false)
  {
    // Returns null when the root or the tag is missing or has no fields. A wrong ClassID still
    // returns a new instance, with default fields.
    if(tag_name == "") tag_name = "TraitDuration";
    using (GStringReader sr = new GStringReader(data))
    {
      if (sr.RootObject != null)
      {
        ReadItem sReader = sr.RootObject.ReadObject(tag_name);
        
        try
        {
          if ((sReader != null) && (sReader.Fields != null) && (sReader.Fields.Count > 0))
          {
            TraitDuration cl = new TraitDuration();
            // Fields are read only when the stored ClassID equals the one Serialize writes.
            if(sReader.ReadInt64("ClassID") == 6779241945484057218) cl.Deserialize(sReader, isStatic);
            return cl;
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
//--------------------------------------------------------------------------
  public void Deserialize(ReadItem sr, bool isStatic = false)
  {
    //----------
    this.Trait = null;
    //----------
    if (sr != null)
    {
      // Trait was set to null beforehand, so a missing or unresolved Trait entry leaves it null
      // instead of keeping an old value.
      int classHashID = 0;
      long classStaticObjectID = 0;
      //---------- Поле - StaticObjectID ----------
      if (sr.Exists("StaticObjectID") & isStatic )
      {
        // Only with isStatic does the stored ID get kept and the object registered in
        // AllStaticObjects; an ID already registered is not replaced.
        TraitDuration_ObjectID = sr.ReadInt64("StaticObjectID");
        if ((TraitDuration_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(TraitDuration_ObjectID)))
          ClassCreator.AllStaticObjects[TraitDuration_ObjectID] = this;
      }
      if (sr.Exists("Trait.ObjectID"))
      {
        classStaticObjectID = sr.ReadInt64("Trait.ObjectID");
        if ( (classStaticObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(classStaticObjectID)) )
           this.Trait = (Trait)ClassCreator.StaticObjects[classStaticObjectID];
      }
      else
      if (sr.Exists("Trait") || sr.Exists("Trait.Hash"))
      {
        // A hash already in this reader's object table reuses that Trait; otherwise a new Trait is
        // read from the "Trait" sub-object.
        classHashID = sr.ReadInt32("Trait.Hash");
        if ((classHashID != 0) && (sr.StringReader.Exists(classHashID)) )
          this.Trait = (Trait)sr.StringReader.Objects[classHashID];
        else
        {
          // The new Trait is added to the object table under its hash only after it is read, so
          // later references to that hash in the same text resolve to it.
          this.Trait = new Trait();
          ReadItem trReader = sr.ReadObject("Trait");
          this.Trait.Deserialize(trReader, isStatic);
          if (classHashID != 0)
              sr.StringReader.Objects[classHashID] = this.Trait;
        }
      }
      // Duration is read whether or not the entry is present, unlike Save, which leaves out a zero
      // value.
      Duration = sr.ReadInt32("Duration");
    }
  }
//--------------------------------------------------------------------------
}
//--------------------------------------------------------------------------
}
