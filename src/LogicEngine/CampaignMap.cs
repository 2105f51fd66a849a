/*
 * Stores the data of one CampaignMap and converts it to and from five storage forms. The data is
 * two integers X and Y, a campaign ID, a Direction value, tag IDs that resolve to text through
 * TagValues, a playable flag, links to other maps and five lists of GenerationSettings. The forms
 * are a positional binary stream, a keyed binary stream that tolerates added or removed fields, a
 * list of packed dictionaries, a typed item stream with progress counting, and a named-field text
 * tree that can also apply mods. Every form walks the same fields. Objects registered in
 * ClassCreator.StaticObjects are written only as their static ID. Other nested objects are written
 * once and afterwards referenced by hash or pack number. Readers reuse one instance for repeated
 * references, so each writer and its matching reader must agree on field order, markers and keys.
 */
using System;
using System.IO;
using System.Collections.Generic;


namespace LogicEngine
{

  /// <summary>
  /// Data object whose public fields are read and written directly by every storage method below.
  /// The six list fields may be null, and most writers tell a null list apart from an empty one.
  /// List entries may be null, shared between maps, or form cycles.
  /// </summary>
  public class CampaignMap : Asset, IPackable, IClonable
  {
    /// <summary>
    /// Static hook run by the parameterless constructor for each instance it builds. That includes
    /// the objects created by UnPack, DeserializeObject, Load, LoadMod and Deserialize. The clone
    /// constructor does not chain to that constructor, so clones never raise it.
    /// </summary>
    public static Action<CampaignMap> OnObjectCreated = null;
    /// <summary>
    /// Index this object received in packList during the most recent Pack pass. Pack returns it as
    /// the back-reference number when the object is reached again in the same pass.
    /// </summary>
    public int Pack_Num = 0;
    /// <summary>
    /// Pack compares this with its packID argument; equal values mean the object already has an
    /// entry in the current pack list.
    /// </summary>
    public Int64 Pack_ID = 0; // Pack ID is the Time in Ticks the Pack procedure was started
    /// <summary>
    /// Static object ID, zero for ordinary instances. Deserialize sets it when isStatic is true,
    /// and LoadMod sets it for maps it appends. Static_ObjectID returns it, and a nonzero value
    /// makes the binary writers emit only a reference instead of the object.
    /// </summary>
    public Int64 CampaignMap_ObjectID = 0;
    /// <summary>
    /// Maps linked from this one. Entries may be null or point back to this map, and every writer
    /// below emits references rather than copying such a cycle endlessly.
    /// </summary>
    public List<CampaignMap> UnlockedMaps = new List<CampaignMap>();
    public string CampaignID = "";
    /// <summary>
    /// X and Y are plain integers. Save and Pack leave them out when zero, so a reader fed from
    /// those forms keeps the receiving object's value.
    /// </summary>
    public int X = 0;
    public int Y = 0;
    /// <summary>
    /// The five GenerationSettings lists below are handled identically by every method in this
    /// class; only their field names and keys differ.
    /// </summary>
    public List<GenerationSettings> Biomes = new List<GenerationSettings>();
    public List<GenerationSettings> Locations = new List<GenerationSettings>();
    public List<GenerationSettings> Resources = new List<GenerationSettings>();
    public List<GenerationSettings> Areas = new List<GenerationSettings>();
    public List<GenerationSettings> Creatures = new List<GenerationSettings>();
    /// <summary>
    /// Horizontal is also the value that Clear restores and the fallback used when a stored
    /// Direction text is empty.
    /// </summary>
    public eDifficultyDirection Direction = eDifficultyDirection.Horizontal;
    /// <summary>
    /// Optional per-instance filter for Intro. When it is set, it receives this object and the raw
    /// tag text, and its return value replaces that text. No writer stores it, and neither the
    /// clone constructor nor CopyFrom copies it.
    /// </summary>
    public DOnGetTagValue<CampaignMap> OnGetTag_Intro = null;
    /// <summary>
    /// Key passed to TagValues.GetValue. Every writer stores this number, never the resolved text.
    /// </summary>
    public Int64 Intro_TagID = 0;
    public DOnGetTagValue<CampaignMap> OnGetTag_Outro = null;
    public Int64 Outro_TagID = 0;
    public DOnGetTagValue<CampaignMap> OnGetTag_Complete = null;
    public Int64 Complete_TagID = 0;
    /// <summary>
    /// Save and Pack write this flag only when it is true.
    /// </summary>
    public bool IsPlayable = false;
    //---------------------------------------
    public override string EditorObjectName { get; set; }
    /// <summary>
    /// Exposes CampaignMap_ObjectID under the base-class name. SerializeBin and
    /// SerializeBinVersionSafe write a map with a nonzero value as the marker -2 plus this ID. Pack
    /// emits only a reference when the ID is also found in ClassCreator.StaticObjects.
    /// </summary>
    public override Int64 Static_ObjectID
    {
      get { return CampaignMap_ObjectID; }
    }
    //---------------------------------------
    public string Intro
    {
      // Looks the text up on every access instead of caching it, so a changed tag table shows
      // immediately. Pack reads this property only to test it for null, so the lookup and any
      // filter also run during packing.
      get
      {
        if (OnGetTag_Intro == null)
          return TagValues.GetValue(Intro_TagID);
        else
          return OnGetTag_Intro(this, TagValues.GetValue(Intro_TagID));
      }
    }
    public string Outro
    {
      // Same lookup as Intro, keyed by Outro_TagID and passed through OnGetTag_Outro when that is
      // set.
      get
      {
        if (OnGetTag_Outro == null)
          return TagValues.GetValue(Outro_TagID);
        else
          return OnGetTag_Outro(this, TagValues.GetValue(Outro_TagID));
      }
    }
    public string Complete
    {
      // Same lookup as Intro, keyed by Complete_TagID and passed through OnGetTag_Complete when
      // that is set.
      get
      {
        if (OnGetTag_Complete == null)
          return TagValues.GetValue(Complete_TagID);
        else
          return OnGetTag_Complete(this, TagValues.GetValue(Complete_TagID));
      }
    }
    //---------------------------------------
    private delegate void DReadCampaignMapField(GBufferReader br, CampaignMap obj);
    /// <summary>
    /// Per-class table used only by DeserializeFieldVersionSafe. It maps a field key string to a
    /// reader that consumes that field's value from the stream and stores it on the target object.
    /// The static constructor fills it once.
    /// </summary>
    private static Dictionary<string, DReadCampaignMapField> ReadField;
    //---------------------------------------
    static CampaignMap()
    {
      // Each field's reader is registered under two keys: one built from the field's name and type
      // text, the other from a numeric pair. SerializeBinVersionSafe writes the same numeric-pair
      // key as FieldID and the name key as HashName, so a keyed stream can still be matched when
      // only one of the two differs.
      ReadField = new Dictionary<string, DReadCampaignMapField>();

      // Reads the ID as a 64-bit value, the same width SerializeBinVersionSafe writes for it.
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] =
        (GBufferReader br, CampaignMap obj) => { obj.ID = br.ReadInt64(); };

      // Name and Description readers fill Name_TagID and Description_TagID, so only the tag key is
      // loaded, never the text.
      ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] =
        (GBufferReader br, CampaignMap obj) => { obj.Name_TagID = br.ReadInt64(); };

      ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] =
        (GBufferReader br, CampaignMap obj) => { obj.Description_TagID = br.ReadInt64(); };

      // Reader for the UnlockedMaps block. It decodes the same element markers that
      // SerializeBinVersionSafe writes for every list field.
      ReadField[Utils.GetHash("UnlockedMaps", "List<CampaignMap>")] = ReadField[Utils.GetHash(6280796604555482893, 3326435070138536102)] =
        (GBufferReader br, CampaignMap obj) => {
        // A count of -1 turns the list into null. Any other count builds a new list, so entries
        // held before loading are dropped rather than merged.
        int typeID = 0; int count = br.ReadInt32(); if (count == -1) { obj.UnlockedMaps = null; return; }
        obj.UnlockedMaps = new List<CampaignMap>();
        for (int i=0;i<count;i++) {
          // The element marker is -1 for a null entry, -2 for a static reference, or otherwise the
          // writer's hash of the object.
          typeID = br.ReadInt32();
          //-1 means null
          if (typeID == -1)
          { obj.UnlockedMaps.Add((CampaignMap)null); }
          else if (typeID == -2)
          {
            // The static ID follows the -2 marker. A zero or unregistered ID yields a null entry
            // instead of an error, so the list keeps its length.
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              obj.UnlockedMaps.Add((CampaignMap)ClassCreator.StaticObjects[static_hashID]);
            else
              obj.UnlockedMaps.Add((CampaignMap)null);
          }
          else if (br.ContainReadObject(typeID))
            obj.UnlockedMaps.Add((CampaignMap)br.GetReadObject(typeID));
          else
          { 
            // This is the first appearance of this hash, so the object's type name and its own
            // keyed field block follow. The object is registered under the hash before its fields
            // are read, so references back to it from inside its own data resolve to this
            // instance. A type name that does not yield a CampaignMap adds a null entry.
            var newObj = ClassCreator.Create(br.ReadString()) as CampaignMap;
            if (newObj != null)
            { br.AddToReadObject(typeID, newObj); newObj.DeserializeBinVersionSafe(br); }
            obj.UnlockedMaps.Add(newObj);
          }
      } };

      ReadField[Utils.GetHash("CampaignID", "string")] = ReadField[Utils.GetHash(2245575941747274659, 4)] =
        (GBufferReader br, CampaignMap obj) => { obj.CampaignID = br.ReadString(); };

      ReadField[Utils.GetHash("X", "int")] = ReadField[Utils.GetHash(8010183623342978339, 1)] =
        (GBufferReader br, CampaignMap obj) => { obj.X = br.ReadInt32(); };

      ReadField[Utils.GetHash("Y", "int")] = ReadField[Utils.GetHash(3398497666236315445, 1)] =
        (GBufferReader br, CampaignMap obj) => { obj.Y = br.ReadInt32(); };

      // Biomes uses the same element protocol as UnlockedMaps, with GenerationSettings as the
      // element type and its own DeserializeBinVersionSafe for nested data.
      ReadField[Utils.GetHash("Biomes", "List<GenerationSettings>")] = ReadField[Utils.GetHash(9163105207104731273, 8012366127147649588)] =
        (GBufferReader br, CampaignMap obj) => {
        // As for every list field, a count of -1 means a null list and any other count replaces
        // the list with a new one.
        int typeID = 0; int count = br.ReadInt32(); if (count == -1) { obj.Biomes = null; return; }
        obj.Biomes = new List<GenerationSettings>();
        for (int i=0;i<count;i++) {
          typeID = br.ReadInt32();
          //-1 means null
          if (typeID == -1)
          { obj.Biomes.Add((GenerationSettings)null); }
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            // An unregistered static GenerationSettings becomes a null entry, which keeps later
            // entries at their original positions.
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              obj.Biomes.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              obj.Biomes.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID))
            obj.Biomes.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          { 
            // The new settings object is registered under its hash before it reads its own fields,
            // which keeps shared entries as one instance.
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null)
            { br.AddToReadObject(typeID, newObj); newObj.DeserializeBinVersionSafe(br); }
            obj.Biomes.Add(newObj);
          }
      } };

      // Locations is read exactly like Biomes.
      ReadField[Utils.GetHash("Locations", "List<GenerationSettings>")] = ReadField[Utils.GetHash(3905073499441593343, 8012366127147649588)] =
        (GBufferReader br, CampaignMap obj) => {
        int typeID = 0; int count = br.ReadInt32(); if (count == -1) { obj.Locations = null; return; }
        obj.Locations = new List<GenerationSettings>();
        for (int i=0;i<count;i++) {
          typeID = br.ReadInt32();
          //-1 means null
          if (typeID == -1)
          { obj.Locations.Add((GenerationSettings)null); }
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              obj.Locations.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              obj.Locations.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID))
            obj.Locations.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          { 
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null)
            { br.AddToReadObject(typeID, newObj); newObj.DeserializeBinVersionSafe(br); }
            obj.Locations.Add(newObj);
          }
      } };

      // Resources is read exactly like Biomes.
      ReadField[Utils.GetHash("Resources", "List<GenerationSettings>")] = ReadField[Utils.GetHash(5706514866882347627, 8012366127147649588)] =
        (GBufferReader br, CampaignMap obj) => {
        int typeID = 0; int count = br.ReadInt32(); if (count == -1) { obj.Resources = null; return; }
        obj.Resources = new List<GenerationSettings>();
        for (int i=0;i<count;i++) {
          typeID = br.ReadInt32();
          //-1 means null
          if (typeID == -1)
          { obj.Resources.Add((GenerationSettings)null); }
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              obj.Resources.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              obj.Resources.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID))
            obj.Resources.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          { 
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null)
            { br.AddToReadObject(typeID, newObj); newObj.DeserializeBinVersionSafe(br); }
            obj.Resources.Add(newObj);
          }
      } };

      // Areas is read exactly like Biomes.
      ReadField[Utils.GetHash("Areas", "List<GenerationSettings>")] = ReadField[Utils.GetHash(8516770487232242401, 8012366127147649588)] =
        (GBufferReader br, CampaignMap obj) => {
        int typeID = 0; int count = br.ReadInt32(); if (count == -1) { obj.Areas = null; return; }
        obj.Areas = new List<GenerationSettings>();
        for (int i=0;i<count;i++) {
          typeID = br.ReadInt32();
          //-1 means null
          if (typeID == -1)
          { obj.Areas.Add((GenerationSettings)null); }
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              obj.Areas.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              obj.Areas.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID))
            obj.Areas.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          { 
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null)
            { br.AddToReadObject(typeID, newObj); newObj.DeserializeBinVersionSafe(br); }
            obj.Areas.Add(newObj);
          }
      } };

      // Creatures is read exactly like Biomes, and it is the last list field in the stream.
      ReadField[Utils.GetHash("Creatures", "List<GenerationSettings>")] = ReadField[Utils.GetHash(3444493498496811954, 8012366127147649588)] =
        (GBufferReader br, CampaignMap obj) => {
        int typeID = 0; int count = br.ReadInt32(); if (count == -1) { obj.Creatures = null; return; }
        obj.Creatures = new List<GenerationSettings>();
        for (int i=0;i<count;i++) {
          typeID = br.ReadInt32();
          //-1 means null
          if (typeID == -1)
          { obj.Creatures.Add((GenerationSettings)null); }
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              obj.Creatures.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              obj.Creatures.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID))
            obj.Creatures.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          { 
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null)
            { br.AddToReadObject(typeID, newObj); newObj.DeserializeBinVersionSafe(br); }
            obj.Creatures.Add(newObj);
          }
      } };

      // Direction is stored as its integer value. The cast accepts any integer, including one with
      // no named member.
      ReadField[Utils.GetHash("Direction", "eDifficultyDirection")] = ReadField[Utils.GetHash(7448062206224792652, 5718679676684760580)] =
        (GBufferReader br, CampaignMap obj) => { obj.Direction = (eDifficultyDirection)br.ReadInt32(); };

      // Intro, Outro and Complete readers fill only the tag IDs; the text properties resolve them
      // later.
      ReadField[Utils.GetHash("Intro", "long")] = ReadField[Utils.GetHash(4011188924755187062, 8)] =
        (GBufferReader br, CampaignMap obj) => { obj.Intro_TagID = br.ReadInt64(); };

      ReadField[Utils.GetHash("Outro", "long")] = ReadField[Utils.GetHash(9199335724762240780, 8)] =
        (GBufferReader br, CampaignMap obj) => { obj.Outro_TagID = br.ReadInt64(); };

      ReadField[Utils.GetHash("Complete", "long")] = ReadField[Utils.GetHash(6893492738164234402, 8)] =
        (GBufferReader br, CampaignMap obj) => { obj.Complete_TagID = br.ReadInt64(); };

      // IsPlayable is the last field SerializeBinVersionSafe writes.
      ReadField[Utils.GetHash("IsPlayable", "bool")] = ReadField[Utils.GetHash(8626966697053960533, 3)] =
        (GBufferReader br, CampaignMap obj) => { obj.IsPlayable = br.ReadBool(); };
    }
    //---------------------------------------
    public CampaignMap() : base() //for Class Creator
    {
      // Raised from this constructor, so handlers see an object whose fields still hold their
      // initial defaults.
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }
    //---------------------------------------
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      // Contributes nothing beyond what the base class adds for this object.
      base.GetFieldList(list, false);
    }
    //---------------------------------------
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }
    //---------------------------------------
    ~CampaignMap()
    {
    }
    //---------------------------------------
    public void CopyFrom(CampaignMap obj)
    {
      // Shallow copy into this object. The list fields end up referencing the same list objects as
      // obj, so later edits or a Clear on either map show in both. ID is copied as well, and only
      // the fields assigned here change; the tag IDs and CampaignMap_ObjectID keep their current
      // values. A null source leaves the object unchanged.
      if (obj == null) return;
      ID = obj.ID;
      // The assignment shares the list object itself, not a copy of its entries.
      UnlockedMaps = obj.UnlockedMaps;
      CampaignID = obj.CampaignID;
      X = obj.X;
      Y = obj.Y;
      Biomes = obj.Biomes;
      Locations = obj.Locations;
      Resources = obj.Resources;
      Areas = obj.Areas;
      Creatures = obj.Creatures;
      Direction = obj.Direction;
      IsPlayable = obj.IsPlayable;
    }
    //---------------------------------------
    public CampaignMap(CampaignMap obj) //Clone
    {
      // Copy constructor used by Clone, CloneObject and CloneParent. A null source returns before
      // any field is set. Because it does not chain to the parameterless constructor,
      // OnObjectCreated is not raised for the copy.
      if (obj == null) return;
      //---
      ID = Uin.NewUIN;
      //---
      Name_TagID = obj.Name_TagID;
      // The copy gets a new ID from Uin.NewUIN while keeping the tag IDs, so it shows the same
      // texts under a different identity. CampaignMap_ObjectID is not copied, so the copy is never
      // a static object.
      Description_TagID = obj.Description_TagID;
      // Linked maps are not cloned. Both branches of the check add the source's reference, so the
      // new list is a separate object whose entries are shared with the source.
      if (obj.UnlockedMaps != null)
      {
        UnlockedMaps = new List<CampaignMap>();
        for (int i = 0; i < obj.UnlockedMaps.Count; i++)
          if (obj.UnlockedMaps[i] != null)
            if (ClassCreator.StaticObjects.ContainsKey(obj.UnlockedMaps[i].Static_ObjectID))
              UnlockedMaps.Add(obj.UnlockedMaps[i]);
            else
              UnlockedMaps.Add(obj.UnlockedMaps[i]);
          else UnlockedMaps.Add(null);
      }
      else UnlockedMaps = null;
      //---
      CampaignID = obj.CampaignID;
      X = obj.X;
      Y = obj.Y;
      // Entries whose static ID is in ClassCreator.StaticObjects are shared by reference. Other
      // entries are copied through the GenerationSettings copy constructor, nulls stay null, and a
      // null source list stays null. Example: [static S, local L, null] becomes [S, a copy of L,
      // null].
      if (obj.Biomes != null)
      {
        Biomes = new List<GenerationSettings>();
        for (int i = 0; i < obj.Biomes.Count; i++)
          if (obj.Biomes[i] != null)
            if (ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID))
              Biomes.Add(obj.Biomes[i]);
            else
              Biomes.Add(new GenerationSettings(obj.Biomes[i]));
          else Biomes.Add(null);
      }
      else Biomes = null;
      // Locations follows the same sharing rule as Biomes.
      if (obj.Locations != null)
      {
        Locations = new List<GenerationSettings>();
        for (int i = 0; i < obj.Locations.Count; i++)
          if (obj.Locations[i] != null)
            if (ClassCreator.StaticObjects.ContainsKey(obj.Locations[i].Static_ObjectID))
              Locations.Add(obj.Locations[i]);
            else
              Locations.Add(new GenerationSettings(obj.Locations[i]));
          else Locations.Add(null);
      }
      else Locations = null;
      // Resources follows the same sharing rule as Biomes.
      if (obj.Resources != null)
      {
        Resources = new List<GenerationSettings>();
        for (int i = 0; i < obj.Resources.Count; i++)
          if (obj.Resources[i] != null)
            if (ClassCreator.StaticObjects.ContainsKey(obj.Resources[i].Static_ObjectID))
              Resources.Add(obj.Resources[i]);
            else
              Resources.Add(new GenerationSettings(obj.Resources[i]));
          else Resources.Add(null);
      }
      else Resources = null;
      // Areas follows the same sharing rule as Biomes.
      if (obj.Areas != null)
      {
        Areas = new List<GenerationSettings>();
        for (int i = 0; i < obj.Areas.Count; i++)
          if (obj.Areas[i] != null)
            if (ClassCreator.StaticObjects.ContainsKey(obj.Areas[i].Static_ObjectID))
              Areas.Add(obj.Areas[i]);
            else
              Areas.Add(new GenerationSettings(obj.Areas[i]));
          else Areas.Add(null);
      }
      else Areas = null;
      // Creatures follows the same sharing rule as Biomes.
      if (obj.Creatures != null)
      {
        Creatures = new List<GenerationSettings>();
        for (int i = 0; i < obj.Creatures.Count; i++)
          if (obj.Creatures[i] != null)
            if (ClassCreator.StaticObjects.ContainsKey(obj.Creatures[i].Static_ObjectID))
              Creatures.Add(obj.Creatures[i]);
            else
              Creatures.Add(new GenerationSettings(obj.Creatures[i]));
          else Creatures.Add(null);
      }
      else Creatures = null;
      // Value fields and tag IDs copy directly. The OnGetTag filters stay null on the copy.
      Direction = obj.Direction;
      Intro_TagID = obj.Intro_TagID;
      Outro_TagID = obj.Outro_TagID;
      Complete_TagID = obj.Complete_TagID;
      IsPlayable = obj.IsPlayable;
    }
    //---------------------------------------
    public override void Clear()
    {
      // Lists are emptied in place rather than replaced, so a list shared with another map through
      // CopyFrom is emptied for that map too. Null lists stay null. The Intro, Outro and Complete
      // tag IDs are not touched here, and base.Clear runs last.
      if (UnlockedMaps != null) UnlockedMaps.Clear();
      CampaignID = "";
      X = 0;
      Y = 0;
      if (Biomes != null) Biomes.Clear();
      if (Locations != null) Locations.Clear();
      if (Resources != null) Resources.Clear();
      if (Areas != null) Areas.Clear();
      if (Creatures != null) Creatures.Clear();
      Direction = eDifficultyDirection.Horizontal;
      IsPlayable = false;
      //---
      base.Clear();
    }
    //---------------------------------------
    public CampaignMap Clone()
    {
      // All three clone methods build through the copy constructor and differ only in the return
      // type they expose.
      return new CampaignMap(this);
    }
    //---------------------------------------
    public object CloneObject()
    {
      // Returns the same copy typed as object.
      return new CampaignMap(this);
    }
    //---------------------------------------
    public Asset CloneParent()
    {
      // Returns the same copy typed as Asset.
      return new CampaignMap(this);
    }
    //---------------------------------------
    public override List<Dictionary<string, object>> PackObject()
    {
      // Starts a new pack pass. The current tick count becomes the pass ID, so Pack_ID values left
      // by earlier passes no longer match and every object gets a new entry. This object's
      // dictionary is added before any nested one.
      List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
      Int64 packID = DateTime.Now.Ticks;
      this.Pack(list, packID);
      // The returned list holds one dictionary per packed non-static object. References between
      // them are 'TypeName#number' strings.
      return list;
    }
    //---------------------------------------
    public override object Pack(List<Dictionary<string, object>> packList, Int64 packID)
    {
      // Returns a reference string made of the type name, '#', and a number. Only an object not
      // yet packed in this pass also appends a dictionary of its fields to packList.
      string s = this.GetType().Name;
      if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
      {
        // A registered static object gets its static ID as the number and no dictionary. UnPack
        // resolves IDs whose upper 32 bits are nonzero from ClassCreator.StaticObjects.
        return s + "#" + Static_ObjectID;
      }
      else if (Pack_ID == packID) //Это - циклическая ссылка
      {
        // The object was already visited in this pass, possibly as an ancestor still being packed.
        // Returning its earlier number ends a cycle instead of recursing forever.
        return s + "#" + Pack_Num;
      }
      else
      {
        Dictionary<string, object> myField = new Dictionary<string, object>();
        // Pack_ID and Pack_Num are set before any nested Pack call, so a cycle back to this object
        // takes the branch above. Example: if A unlocks B and B unlocks A, A gets an entry, B is
        // packed next, and B's list refers back to A by A's number.
        int Num = Global.AddItem(packList, myField);
        Pack_ID = packID;
        Pack_Num = Num;
        // The entry records its own number so that UnPack can restore Pack_Num.
        myField["Pack_Num"] = Num;
        // IDs are stored as strings. UnPack converts them back with Convert.ToInt64, so "12345"
        // becomes 12345.
        myField["ID"] = ID.ToString();
        // Name and Description keys are written only when the base properties resolve to non-null
        // text. The stored value is the tag ID.
        if (Name != null) myField["Name"] = Name_TagID.ToString();
        if (Description != null) myField["Description"] = Description_TagID.ToString();
        // A null list produces no key, and UnPack then keeps the new object's initial empty list.
        if (UnlockedMaps != null)
        {
          List<object> listUnlockedMaps = new List<object>();
          // Elements are packed in list order. Each contributes its reference string, and any
          // dictionaries it needs are appended to packList during the call.
          foreach (CampaignMap obj in UnlockedMaps)
            listUnlockedMaps.Add(obj.Pack(packList, packID));
          myField["UnlockedMaps"] = listUnlockedMaps;
        }
        // Default values are left out: an empty CampaignID, zero X or Y, zero Direction and false
        // IsPlayable produce no key.
        if (CampaignID != null && CampaignID != "") myField["CampaignID"] = CampaignID;
        if (X != 0) myField["X"] = X;
        if (Y != 0) myField["Y"] = Y;
        // Each settings list is packed the same way as UnlockedMaps, through
        // GenerationSettings.Pack.
        if (Biomes != null)
        {
          List<object> listBiomes = new List<object>();
          foreach (GenerationSettings obj in Biomes)
            listBiomes.Add(obj.Pack(packList, packID));
          myField["Biomes"] = listBiomes;
        }
        if (Locations != null)
        {
          List<object> listLocations = new List<object>();
          foreach (GenerationSettings obj in Locations)
            listLocations.Add(obj.Pack(packList, packID));
          myField["Locations"] = listLocations;
        }
        if (Resources != null)
        {
          List<object> listResources = new List<object>();
          foreach (GenerationSettings obj in Resources)
            listResources.Add(obj.Pack(packList, packID));
          myField["Resources"] = listResources;
        }
        if (Areas != null)
        {
          List<object> listAreas = new List<object>();
          foreach (GenerationSettings obj in Areas)
            listAreas.Add(obj.Pack(packList, packID));
          myField["Areas"] = listAreas;
        }
        if (Creatures != null)
        {
          List<object> listCreatures = new List<object>();
          foreach (GenerationSettings obj in Creatures)
            listCreatures.Add(obj.Pack(packList, packID));
          myField["Creatures"] = listCreatures;
        }
        // The enum value itself is stored. UnPack turns it into text and parses it back by name.
        if (Direction != 0) myField["Direction"] = Direction;
        // These tests read the Intro, Outro and Complete properties, so the tag lookup and any
        // filter run here. The stored value is still the tag ID.
        if (Intro != null) myField["Intro"] = Intro_TagID.ToString();
        if (Outro != null) myField["Outro"] = Outro_TagID.ToString();
        if (Complete != null) myField["Complete"] = Complete_TagID.ToString();
        if (IsPlayable) myField["IsPlayable"] = IsPlayable;
        return s + "#" + Num;
      }

    }
    //---------------------------------------
    public static CampaignMap UnPackObject(List<Dictionary<string, object>> packList)
    {
      // Entry 0 is taken as the root. A null or empty list, or a null first entry, yields null.
      if (packList != null && packList.Count > 0 && packList[0] != null)
      {
        Dictionary<int, object> objList = new Dictionary<int, object>();
        // objList maps pack indexes to objects already built in this call and is shared by every
        // nested UnPack.
        return (CampaignMap)UnPack(packList, 0, objList);
      }
      else return null;
    }
    //---------------------------------------
    public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
    {
      // The id is read in two ways. If any bit above the low 32 is set, it is a static object ID
      // looked up in ClassCreator.StaticObjects. Otherwise the low 32 bits index packList.
      // Example: id 3 reads packList[3], while an id of 1L<<40 is treated as static.
      if ((id >> 32) != 0)
      {
        if (ClassCreator.StaticObjects.ContainsKey(id))
        return ClassCreator.StaticObjects[id];
        // An unregistered static ID yields null.
        return null;
      }
      int num = (int)id; object val = null;
      // An index that is already built returns the same instance, which is how shared and cyclic
      // references come back as one object. An index at or past the list end yields null.
      if (objList.TryGetValue(num, out val)) { return val; }
      else if (num < packList.Count)
      {
        Dictionary<string, object> pack = packList[num];
        CampaignMap newObj = new CampaignMap();
        // The new object is recorded before its fields are read, so nested calls that point back
        // here get this instance instead of creating another.
        objList[num] = newObj;
        // Every key is optional. A missing key leaves the value the parameterless constructor set.
        if (pack.TryGetValue("Pack_Num", out val)) newObj.Pack_Num = Convert.ToInt32(val);
        if (pack.TryGetValue("ID", out val)) newObj.ID = Convert.ToInt64(val);
        if (pack.TryGetValue("Name", out val)) newObj.Name_TagID = Convert.ToInt64(val);
        if (pack.TryGetValue("Description", out val)) newObj.Description_TagID = Convert.ToInt64(val);
        // A present list key replaces the list with a new one sized to the packed count.
        if (pack.TryGetValue("UnlockedMaps", out val))
        {
          List<object> list = (List<object>)val;
          // Each element, including back-references and static references, is resolved through
          // ClassCreator.UnPack with the shared objList.
          newObj.UnlockedMaps = new List<CampaignMap>(list.Count);
          foreach (object elem in list)
            newObj.UnlockedMaps.Add((CampaignMap)ClassCreator.UnPack(elem, packList, objList));
        }
        // Convert.ToString and Convert.ToInt32 turn the stored objects back into field values.
        if (pack.TryGetValue("CampaignID", out val)) newObj.CampaignID = Convert.ToString(val);
        if (pack.TryGetValue("X", out val)) newObj.X = Convert.ToInt32(val);
        if (pack.TryGetValue("Y", out val)) newObj.Y = Convert.ToInt32(val);
        if (pack.TryGetValue("Biomes", out val))
        {
          List<object> list = (List<object>)val;
          newObj.Biomes = new List<GenerationSettings>(list.Count);
          foreach (object elem in list)
            newObj.Biomes.Add((GenerationSettings)ClassCreator.UnPack(elem, packList, objList));
        }
        if (pack.TryGetValue("Locations", out val))
        {
          List<object> list = (List<object>)val;
          newObj.Locations = new List<GenerationSettings>(list.Count);
          foreach (object elem in list)
            newObj.Locations.Add((GenerationSettings)ClassCreator.UnPack(elem, packList, objList));
        }
        if (pack.TryGetValue("Resources", out val))
        {
          List<object> list = (List<object>)val;
          newObj.Resources = new List<GenerationSettings>(list.Count);
          foreach (object elem in list)
            newObj.Resources.Add((GenerationSettings)ClassCreator.UnPack(elem, packList, objList));
        }
        if (pack.TryGetValue("Areas", out val))
        {
          List<object> list = (List<object>)val;
          newObj.Areas = new List<GenerationSettings>(list.Count);
          foreach (object elem in list)
            newObj.Areas.Add((GenerationSettings)ClassCreator.UnPack(elem, packList, objList));
        }
        if (pack.TryGetValue("Creatures", out val))
        {
          List<object> list = (List<object>)val;
          newObj.Creatures = new List<GenerationSettings>(list.Count);
          foreach (object elem in list)
            newObj.Creatures.Add((GenerationSettings)ClassCreator.UnPack(elem, packList, objList));
        }
        // The packed Direction is converted to text and parsed by enum name. If parsing fails,
        // Enum.TryParse leaves the enum type's default value.
        if (pack.TryGetValue("Direction", out val))
        {
          eDifficultyDirection _Direction = eDifficultyDirection.Horizontal;
          if (pack.TryGetValue("Direction", out val)) 
            Enum.TryParse(Convert.ToString(val), out _Direction);
          newObj.Direction = _Direction;
        }
        // Tag IDs come back as numbers and need no lookup here.
        if (pack.TryGetValue("Intro", out val)) newObj.Intro_TagID = Convert.ToInt64(val);
        if (pack.TryGetValue("Outro", out val)) newObj.Outro_TagID = Convert.ToInt64(val);
        if (pack.TryGetValue("Complete", out val)) newObj.Complete_TagID = Convert.ToInt64(val);
        // IsPlayable is present only when it was true at packing time.
        if (pack.TryGetValue("IsPlayable", out val)) newObj.IsPlayable = Convert.ToBoolean(val);
        return newObj;
      }
      else
        return null;
    }
    //---------------------------------------
    public override void SerializeToBinFile(string fileName)
    {
      // Writes the positional binary form and replaces any existing file.
      File.WriteAllBytes(fileName, SerializeBin());
    }
    //---------------------------------------
    public override void SerializeToBinFileZip(string fileName)
    {
      // Compresses the same bytes with Utils.CompressData. DeserializeFromBinFileZip reads them
      // back.
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    //---------------------------------------
    public override byte[] SerializeBin()
    {
      byte[] result = null;
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        // ToArray runs inside the using block because the writer is disposed when the block ends.
        result = bw.ToArray();
      }
      return result;
    }
    //---------------------------------------
    public override byte[] SerializeBinZip()
    {
      byte[] result = null;
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBin(bw);
        // Compression is applied to the finished buffer, so the compressed form wraps exactly the
        // bytes SerializeBin() would return.
        result = Utils.CompressData(bw.ToArray());
      }
      return result;
    }
    //---------------------------------------
    public override void SerializeBin(GBufferWriter bw)
    {
      // Positional layout: a type-name string, then the fields in a fixed order with no keys.
      // DeserializeBin must read in exactly this order, and an added field has to be placed
      // identically in both. DeserializeBin(byte[]) skips the type name at the top level; for
      // nested objects the reader passes it to ClassCreator.Create.
      bw.Write("CampaignMap");
      bw.Write(ID);
      bw.Write(Name_TagID);
      bw.Write(Description_TagID);
      // A null list is written as count -1 and an empty list as 0. Each element then gets a
      // marker: -1 for null, -2 followed by its static ID, or its HashID. The first time a hash
      // appears in this writer, the whole object follows it. Example: [null, static S, C, C]
      // writes 4, -1, -2 and S's ID, C's hash plus C's fields, then C's hash alone.
      if (UnlockedMaps == null) bw.Write((int)-1);
      else
      {
        bw.Write(UnlockedMaps.Count);
        for (int i = 0; i < UnlockedMaps.Count; i++)
        {
          if (UnlockedMaps[i] == null) bw.Write((int)-1);
          else if (UnlockedMaps[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(UnlockedMaps[i].Static_ObjectID); }
          else
          {
            // HashID is what the reader uses as the key for reusing an object, so equal hashes are
            // treated as one object.
            int hash = UnlockedMaps[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              // The hash is recorded before the nested object is written, so a cycle leading back
              // to it writes only the hash.
              bw.AddToSaveObject(hash);
              UnlockedMaps[i].SerializeBin(bw);
            }
          }
        }
      }
      // CampaignID, X and Y come between UnlockedMaps and Biomes. Moving any of them shifts every
      // later field for the reader.
      bw.Write(CampaignID);
      bw.Write(X);
      bw.Write(Y);
      // The five settings lists use the UnlockedMaps encoding, in the order Biomes, Locations,
      // Resources, Areas, Creatures.
      if (Biomes == null) bw.Write((int)-1);
      else
      {
        bw.Write(Biomes.Count);
        for (int i = 0; i < Biomes.Count; i++)
        {
          if (Biomes[i] == null) bw.Write((int)-1);
          else if (Biomes[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Biomes[i].Static_ObjectID); }
          else
          {
            int hash = Biomes[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Biomes[i].SerializeBin(bw);
            }
          }
        }
      }
      // Locations is encoded exactly like Biomes.
      if (Locations == null) bw.Write((int)-1);
      else
      {
        bw.Write(Locations.Count);
        for (int i = 0; i < Locations.Count; i++)
        {
          if (Locations[i] == null) bw.Write((int)-1);
          else if (Locations[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Locations[i].Static_ObjectID); }
          else
          {
            int hash = Locations[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Locations[i].SerializeBin(bw);
            }
          }
        }
      }
      // Resources is encoded exactly like Biomes.
      if (Resources == null) bw.Write((int)-1);
      else
      {
        bw.Write(Resources.Count);
        for (int i = 0; i < Resources.Count; i++)
        {
          if (Resources[i] == null) bw.Write((int)-1);
          else if (Resources[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Resources[i].Static_ObjectID); }
          else
          {
            int hash = Resources[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Resources[i].SerializeBin(bw);
            }
          }
        }
      }
      // Areas is encoded exactly like Biomes.
      if (Areas == null) bw.Write((int)-1);
      else
      {
        bw.Write(Areas.Count);
        for (int i = 0; i < Areas.Count; i++)
        {
          if (Areas[i] == null) bw.Write((int)-1);
          else if (Areas[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Areas[i].Static_ObjectID); }
          else
          {
            int hash = Areas[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Areas[i].SerializeBin(bw);
            }
          }
        }
      }
      // Creatures is encoded exactly like Biomes.
      if (Creatures == null) bw.Write((int)-1);
      else
      {
        bw.Write(Creatures.Count);
        for (int i = 0; i < Creatures.Count; i++)
        {
          if (Creatures[i] == null) bw.Write((int)-1);
          else if (Creatures[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Creatures[i].Static_ObjectID); }
          else
          {
            int hash = Creatures[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Creatures[i].SerializeBin(bw);
            }
          }
        }
      }
      // Direction is written as its integer value. The three tag IDs and the flag follow and end
      // the stream.
      bw.Write((int)Direction);
      bw.Write(Intro_TagID);
      bw.Write(Outro_TagID);
      bw.Write(Complete_TagID);
      bw.Write(IsPlayable);
    }
    //---------------------------------------
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
      // Writes the keyed binary form. DeserializeFromBinFileVersionSafe is its file reader.
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    //---------------------------------------
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
      // Compressed keyed form. DeserializeFromBinFileVersionSafeZip is its file reader.
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    //---------------------------------------
    public override byte[] SerializeBinVersionSafe()
    {
      byte[] result = null;
      // Same buffer handling as SerializeBin(), producing the keyed form.
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        result = bw.ToArray();
      }
      return result;
    }
    //---------------------------------------
    public override byte[] SerializeBinVersionSafeZip()
    {
      byte[] result = null;
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        // Compression wraps the finished keyed buffer.
        result = Utils.CompressData(bw.ToArray());
      }
      return result;
    }
    //---------------------------------------
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      // Keyed layout: the type name, a field count, then one block per field. Each block holds a
      // FieldID string, a HashName string, an end-position int and the value.
      bw.Write("CampaignMap");
      // The count is the number of field blocks written below, 17. DeserializeBinVersionSafe reads
      // exactly this many blocks, so the number has to change whenever a block is added or
      // removed.
      bw.Write((int)17);
      //--- ID
      bw.Write(Utils.GetHash(3854986338613201393, 8));                       // FieldID
      bw.Write(Utils.GetHash("ID", "long"));                                 // Field HashName
      // The int written here is a placeholder. Once the value has been written, the current
      // position is written back over it, so it holds the absolute position where the next block
      // starts, not a length. Example: if the placeholder sits at 100 and the value ends at 112,
      // then 112 is stored at 100, and a reader that cannot match the field jumps to 112.
      int posField = bw.Position; bw.Write((Int32)posField);                 // Stored FieldSize value
      bw.Write(ID);                                                          // Field value
      int posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      // Moves the write position back to the end of the block so the next field is appended after
      // it.
      bw.Position = posNextField;
      //--- Name
      bw.Write(Utils.GetHash(8034326776488789977, 8));                       // FieldID
      bw.Write(Utils.GetHash("Name", "long"));                               // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      bw.Write(Name_TagID);                                                  // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Description
      bw.Write(Utils.GetHash(1699941084605888104, 8));                       // FieldID
      bw.Write(Utils.GetHash("Description", "long"));                        // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      bw.Write(Description_TagID);                                           // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- UnlockedMaps
      bw.Write(Utils.GetHash(6280796604555482893, 3326435070138536102));     // FieldID
      bw.Write(Utils.GetHash("UnlockedMaps", "List<CampaignMap>"));          // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      if (UnlockedMaps == null) bw.Write((int)-1);
      else
      {
        bw.Write(UnlockedMaps.Count);
        for (int i = 0; i < UnlockedMaps.Count; i++)
        {
          if (UnlockedMaps[i] == null) bw.Write((int)-1);
          else if (UnlockedMaps[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(UnlockedMaps[i].Static_ObjectID); }
          else
          {
            int hash = UnlockedMaps[i].HashID;
            bw.Write(hash);
            // A repeated hash writes no second copy, which also ends cycles because the hash is
            // recorded before the nested write.
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              UnlockedMaps[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      // The end position is patched only after the whole list, nested objects included, so a
      // reader that skips this field also skips everything nested inside it.
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- CampaignID
      bw.Write(Utils.GetHash(2245575941747274659, 4));                       // FieldID
      bw.Write(Utils.GetHash("CampaignID", "string"));                       // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      // The string value's length is whatever the writer produces. The end position still marks
      // where the block stops.
      bw.Write(CampaignID);                                                  // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- X
      bw.Write(Utils.GetHash(8010183623342978339, 1));                       // FieldID
      bw.Write(Utils.GetHash("X", "int"));                                   // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      bw.Write(X);                                                           // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Y
      bw.Write(Utils.GetHash(3398497666236315445, 1));                       // FieldID
      bw.Write(Utils.GetHash("Y", "int"));                                   // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      bw.Write(Y);                                                           // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Biomes
      bw.Write(Utils.GetHash(9163105207104731273, 8012366127147649588));     // FieldID
      bw.Write(Utils.GetHash("Biomes", "List<GenerationSettings>"));         // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      // Each settings list block has the UnlockedMaps layout, with GenerationSettings written in
      // keyed form.
      if (Biomes == null) bw.Write((int)-1);
      else
      {
        bw.Write(Biomes.Count);
        for (int i = 0; i < Biomes.Count; i++)
        {
          if (Biomes[i] == null) bw.Write((int)-1);
          else if (Biomes[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Biomes[i].Static_ObjectID); }
          else
          {
            int hash = Biomes[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Biomes[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Locations
      bw.Write(Utils.GetHash(3905073499441593343, 8012366127147649588));     // FieldID
      bw.Write(Utils.GetHash("Locations", "List<GenerationSettings>"));      // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      if (Locations == null) bw.Write((int)-1);
      else
      {
        bw.Write(Locations.Count);
        for (int i = 0; i < Locations.Count; i++)
        {
          if (Locations[i] == null) bw.Write((int)-1);
          else if (Locations[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Locations[i].Static_ObjectID); }
          else
          {
            int hash = Locations[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Locations[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Resources
      bw.Write(Utils.GetHash(5706514866882347627, 8012366127147649588));     // FieldID
      bw.Write(Utils.GetHash("Resources", "List<GenerationSettings>"));      // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      if (Resources == null) bw.Write((int)-1);
      else
      {
        bw.Write(Resources.Count);
        for (int i = 0; i < Resources.Count; i++)
        {
          if (Resources[i] == null) bw.Write((int)-1);
          else if (Resources[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Resources[i].Static_ObjectID); }
          else
          {
            int hash = Resources[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Resources[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Areas
      bw.Write(Utils.GetHash(8516770487232242401, 8012366127147649588));     // FieldID
      bw.Write(Utils.GetHash("Areas", "List<GenerationSettings>"));          // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      if (Areas == null) bw.Write((int)-1);
      else
      {
        bw.Write(Areas.Count);
        for (int i = 0; i < Areas.Count; i++)
        {
          if (Areas[i] == null) bw.Write((int)-1);
          else if (Areas[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Areas[i].Static_ObjectID); }
          else
          {
            int hash = Areas[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Areas[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Creatures
      bw.Write(Utils.GetHash(3444493498496811954, 8012366127147649588));     // FieldID
      bw.Write(Utils.GetHash("Creatures", "List<GenerationSettings>"));      // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      if (Creatures == null) bw.Write((int)-1);
      else
      {
        bw.Write(Creatures.Count);
        for (int i = 0; i < Creatures.Count; i++)
        {
          if (Creatures[i] == null) bw.Write((int)-1);
          else if (Creatures[i].Static_ObjectID != 0)
          { bw.Write((int)-2); bw.Write(Creatures[i].Static_ObjectID); }
          else
          {
            int hash = Creatures[i].HashID;
            bw.Write(hash);
            if (!bw.ContainSavedObject(hash))
            {
              bw.AddToSaveObject(hash);
              Creatures[i].SerializeBinVersionSafe(bw);
            }
          }
        }
      }
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Direction
      bw.Write(Utils.GetHash(7448062206224792652, 5718679676684760580));     // FieldID
      bw.Write(Utils.GetHash("Direction", "eDifficultyDirection"));          // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      // Written as its integer value. The reader casts it back without going through its name.
      bw.Write((int)Direction);
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Intro
      bw.Write(Utils.GetHash(4011188924755187062, 8));                       // FieldID
      bw.Write(Utils.GetHash("Intro", "long"));                              // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      // Tag ID blocks store the numeric key only.
      bw.Write(Intro_TagID);                                                 // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Outro
      bw.Write(Utils.GetHash(9199335724762240780, 8));                       // FieldID
      bw.Write(Utils.GetHash("Outro", "long"));                              // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      bw.Write(Outro_TagID);                                                 // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- Complete
      bw.Write(Utils.GetHash(6893492738164234402, 8));                       // FieldID
      bw.Write(Utils.GetHash("Complete", "long"));                           // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      bw.Write(Complete_TagID);                                              // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      bw.Position = posNextField;
      //--- IsPlayable
      bw.Write(Utils.GetHash(8626966697053960533, 3));                       // FieldID
      bw.Write(Utils.GetHash("IsPlayable", "bool"));                         // Field HashName
      posField = bw.Position; bw.Write((Int32)posField);                     // Stored FieldSize value
      bw.Write(IsPlayable);                                                  // Field value
      posNextField = bw.Position;
      bw.Position = posField; bw.Write((Int32)posNextField);                 // FieldSize = posNextField
      // After the last block the write position sits at the end of the data, so a caller can
      // append further content.
      bw.Position = posNextField;
    }
    //---------------------------------------
    public override void DeserializeFromBinFile(string fileName)
    {
      // A missing file is ignored and the object keeps its current values.
      if (File.Exists(fileName))
      {
        DeserializeBin(File.ReadAllBytes(fileName));
      }
    }
    //---------------------------------------
    public override void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
      {
        // The file is decompressed first, then read as the positional form.
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    //---------------------------------------
    public override void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        // The leading type-name string written by SerializeBin is read and dropped before the
        // fields.
        DeserializeBin(br);
      }
    }
    //---------------------------------------
    public override void DeserializeBinZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
      {
        // The decompressed buffer starts with the same type name, which is skipped as well.
        br.ReadString();
        DeserializeBin(br);
      }
    }
    //---------------------------------------
    public override void DeserializeBin(GBufferReader br)
    {
      // Mirror of SerializeBin: it reads the same fields in the same order with no keys, so a
      // stream from a differently ordered writer misreads every later field.
      int typeID = 0;
      int countRecords = 0;
      ID = br.ReadInt64();
      Name_TagID = br.ReadInt64();
      Description_TagID = br.ReadInt64();
      countRecords = br.ReadInt32();
      // Lists are always replaced, with null for a count of -1 or with a new list, so old entries
      // never survive a load.
      if (countRecords == -1) UnlockedMaps = null;
      else
      {
        UnlockedMaps = new List<CampaignMap>();
        for (int i = 0; i < countRecords; i++)
        {
          typeID = br.ReadInt32();
          // The markers match SerializeBin. Nested maps are read with DeserializeBin, so the
          // nested data must be in the positional form too.
          if (typeID == -1) UnlockedMaps.Add(null);
          else if (typeID == -2)
          {
            // A zero or unregistered static ID becomes a null entry.
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              UnlockedMaps.Add((CampaignMap)ClassCreator.StaticObjects[static_hashID]);
            else
              UnlockedMaps.Add((CampaignMap)null);
          }
          else if (br.ContainReadObject(typeID)) UnlockedMaps.Add((CampaignMap)br.GetReadObject(typeID));
          else
          {
            // The type name comes before the object's fields. The object is registered under its
            // hash before reading them, so references back to it resolve to this instance.
            var newObj = ClassCreator.Create(br.ReadString()) as CampaignMap;
            if (newObj != null) { br.AddToReadObject(typeID, newObj); newObj.DeserializeBin(br); }
            UnlockedMaps.Add(newObj);
          }
        }
      }
      // CampaignID, X and Y are read at the same point where SerializeBin wrote them.
      CampaignID = br.ReadString();
      X = br.ReadInt32();
      Y = br.ReadInt32();
      // The five settings lists follow in the writer's order, each decoded with the same marker
      // rules.
      countRecords = br.ReadInt32();
      if (countRecords == -1) Biomes = null;
      else
      {
        Biomes = new List<GenerationSettings>();
        for (int i = 0; i < countRecords; i++)
        {
          typeID = br.ReadInt32();
          if (typeID == -1) Biomes.Add(null);
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              Biomes.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              Biomes.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID)) Biomes.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          {
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null) { br.AddToReadObject(typeID, newObj); newObj.DeserializeBin(br); }
            Biomes.Add(newObj);
          }
        }
      }
      countRecords = br.ReadInt32();
      if (countRecords == -1) Locations = null;
      else
      {
        Locations = new List<GenerationSettings>();
        for (int i = 0; i < countRecords; i++)
        {
          typeID = br.ReadInt32();
          if (typeID == -1) Locations.Add(null);
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              Locations.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              Locations.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID)) Locations.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          {
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null) { br.AddToReadObject(typeID, newObj); newObj.DeserializeBin(br); }
            Locations.Add(newObj);
          }
        }
      }
      countRecords = br.ReadInt32();
      if (countRecords == -1) Resources = null;
      else
      {
        Resources = new List<GenerationSettings>();
        for (int i = 0; i < countRecords; i++)
        {
          typeID = br.ReadInt32();
          if (typeID == -1) Resources.Add(null);
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              Resources.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              Resources.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID)) Resources.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          {
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null) { br.AddToReadObject(typeID, newObj); newObj.DeserializeBin(br); }
            Resources.Add(newObj);
          }
        }
      }
      countRecords = br.ReadInt32();
      if (countRecords == -1) Areas = null;
      else
      {
        Areas = new List<GenerationSettings>();
        for (int i = 0; i < countRecords; i++)
        {
          typeID = br.ReadInt32();
          if (typeID == -1) Areas.Add(null);
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              Areas.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              Areas.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID)) Areas.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          {
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null) { br.AddToReadObject(typeID, newObj); newObj.DeserializeBin(br); }
            Areas.Add(newObj);
          }
        }
      }
      countRecords = br.ReadInt32();
      if (countRecords == -1) Creatures = null;
      else
      {
        Creatures = new List<GenerationSettings>();
        for (int i = 0; i < countRecords; i++)
        {
          typeID = br.ReadInt32();
          if (typeID == -1) Creatures.Add(null);
          else if (typeID == -2)
          {
            Int64 static_hashID = br.ReadInt64();
            if (static_hashID != 0 && ClassCreator.StaticObjects.ContainsKey(static_hashID))
              Creatures.Add((GenerationSettings)ClassCreator.StaticObjects[static_hashID]);
            else
              Creatures.Add((GenerationSettings)null);
          }
          else if (br.ContainReadObject(typeID)) Creatures.Add((GenerationSettings)br.GetReadObject(typeID));
          else
          {
            var newObj = ClassCreator.Create(br.ReadString()) as GenerationSettings;
            if (newObj != null) { br.AddToReadObject(typeID, newObj); newObj.DeserializeBin(br); }
            Creatures.Add(newObj);
          }
        }
      }
      // The integer is cast to the enum without a range check.
      Direction = (eDifficultyDirection)br.ReadInt32();
      Intro_TagID = br.ReadInt64();
      Outro_TagID = br.ReadInt64();
      Complete_TagID = br.ReadInt64();
      // IsPlayable is the final value in the stream.
      IsPlayable = br.ReadBool();
    }
    //---------------------------------------
    public static CampaignMap DeserializeObject(byte[] data)
    {
      // Skips the type name, then builds a new instance, which raises OnObjectCreated before any
      // field is read.
      CampaignMap result = null;
      using (GBufferReader br = new GBufferReader(data))
      {
        br.ReadString();
        result = DeserializeObject(br);
      }
      return result;
    }
    //---------------------------------------
    public static CampaignMap DeserializeObject(GBufferReader br)
    {
      // The reader must already be past the type name and positioned at the first field.
      CampaignMap result = new CampaignMap();
      result.DeserializeBin(br);
      return result;
    }
    //---------------------------------------
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // The reader must be positioned at the field count. Any exception stops the loop, is logged
      // through Error.AddError and turns the result to false. Fields read before the failure stay
      // applied.
      bool result = true;
      try
      {
        // This count comes from the writer, so a stream with fewer or more fields than this class
        // knows is still read block by block.
        int countRecords = br.ReadInt32();
        for (int i = 0; i < countRecords; i++)
          DeserializeFieldVersionSafe(br);
      }
      catch (Exception ex)
      { result = false; Error.AddError(ex.Message); }
      return result;
    }
    //---------------------------------------
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      // A block is resolved by FieldID first and by HashName second, so the field still loads when
      // only one of the two keys has changed. When neither key is known, both misses are logged
      // and the reader jumps to the stored end position.
      string fieldHashId = br.ReadString();
      string fieldHashName = br.ReadString();
      int fieldSize = br.ReadInt32();
      // A matched reader is expected to consume exactly its value; the stored end position is not
      // used in that case.
      if (ReadField.ContainsKey(fieldHashId))
      { ReadField[fieldHashId](br, this); }
      else
      {
        // The first message is logged even when the HashName lookup then succeeds.
        Error.AddError("DeserializeBinVersionSafe: HashID CampaignMap." + fieldHashName + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(fieldHashName))
        { ReadField[fieldHashName](br, this); }
        else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName CampaignMap." + fieldHashName + " not found. Goto next field.");
          // fieldSize is an absolute position written by SerializeBinVersionSafe, so it is
          // assigned directly rather than added to the current position.
          br.Position = fieldSize;
        }
      }
    }
    //---------------------------------------
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      // Decompresses the file bytes and reads the keyed form. A missing file is ignored.
      if (File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }
    //---------------------------------------
    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
      // Reads the keyed form straight from the file bytes. A missing file is ignored.
      if (File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }
    //---------------------------------------
    public override void DeserializeBinVersionSafe(byte[] data)
    {
      // Wraps the bytes in a reader starting at their beginning. The success flag returned by the
      // reader overload is discarded.
      using (GBufferReader br = new GBufferReader(data))
        DeserializeBinVersionSafe(br);
    }
    //---------------------------------------
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      // Decompresses first, then reads keyed fields from the start of the result.
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        DeserializeBinVersionSafe(br);
    }
    //---------------------------------------
    public static CampaignMap DeserializeObjectVersionSafe(byte[] data)
    {
      // Returns a new instance even when reading fails part way. The failure shows only in the
      // Error log.
      CampaignMap result = null;
      using (GBufferReader br = new GBufferReader(data))
        result = DeserializeObjectVersionSafe(br);
      return result;
    }
    //---------------------------------------
    public static CampaignMap DeserializeObjectVersionSafe(GBufferReader br)
    {
      // The object is created before reading, so OnObjectCreated handlers see it empty.
      CampaignMap result = new CampaignMap();
      result.DeserializeBinVersionSafe(br);
      return result;
    }

    //---------------------------------------
    public override void CalcMaxSize(ProgressCalc pc)
    {
      // Adds to pc's total the number of items Save will write, so a progress display knows its
      // range before saving starts. The counts mirror Save: one for the object header, one per
      // nonzero field, and one for each item of every non-null list.
      pc.MaxValue++;
      // Each scalar increments only under the same nonzero test Save applies before writing it.
      if (ID != 0) pc.IncMax();
      if (Name_TagID != 0) pc.IncMax();
      if (Description_TagID != 0) pc.IncMax();
      if (UnlockedMaps != null)
      {
        // The two increments cover the list header item and its Count item.
        pc.IncMax();
        pc.IncMax();
        for (int i = 0; i < UnlockedMaps.Count; i++)
          if (UnlockedMaps[i] != null)
            if (UnlockedMaps[i].CampaignMap_ObjectID != 0) pc.IncMax();
            else if (!pc.ObjSet.Contains(UnlockedMaps[i].GetHashCode()))
            { pc.ObjSet.Add(UnlockedMaps[i].GetHashCode()); UnlockedMaps[i].CalcMaxSize(pc); }
            else pc.IncMax();
          else pc.IncMax();
        // This increment covers the list's closing end item.
        pc.IncMax();
      }
      if (CampaignID != "") pc.IncMax();
      if (X != 0) pc.IncMax();
      if (Y != 0) pc.IncMax();
      if (Biomes != null)
      {
        pc.IncMax();
        pc.IncMax();
        // Per element: one for a static reference, one for a repeat, one for a null, or a
        // recursive count the first time an object's hash code enters pc.ObjSet, the same key Save
        // uses in fs.ObjSet. Example: Biomes [static S, L, L] adds 2 + 1 + L's own count + 1 + 1.
        for (int i = 0; i < Biomes.Count; i++)
          if (Biomes[i] != null)
            if (Biomes[i].GenerationSettings_ObjectID != 0) pc.IncMax();
            else if (!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
            { pc.ObjSet.Add(Biomes[i].GetHashCode()); Biomes[i].CalcMaxSize(pc); }
            else pc.IncMax();
          else pc.IncMax();
        pc.IncMax();
      }
      if (Locations != null)
      {
        pc.IncMax();
        pc.IncMax();
        for (int i = 0; i < Locations.Count; i++)
          if (Locations[i] != null)
            if (Locations[i].GenerationSettings_ObjectID != 0) pc.IncMax();
            else if (!pc.ObjSet.Contains(Locations[i].GetHashCode()))
            { pc.ObjSet.Add(Locations[i].GetHashCode()); Locations[i].CalcMaxSize(pc); }
            else pc.IncMax();
          else pc.IncMax();
        pc.IncMax();
      }
      if (Resources != null)
      {
        pc.IncMax();
        pc.IncMax();
        for (int i = 0; i < Resources.Count; i++)
          if (Resources[i] != null)
            if (Resources[i].GenerationSettings_ObjectID != 0) pc.IncMax();
            else if (!pc.ObjSet.Contains(Resources[i].GetHashCode()))
            { pc.ObjSet.Add(Resources[i].GetHashCode()); Resources[i].CalcMaxSize(pc); }
            else pc.IncMax();
          else pc.IncMax();
        pc.IncMax();
      }
      if (Areas != null)
      {
        pc.IncMax();
        pc.IncMax();
        for (int i = 0; i < Areas.Count; i++)
          if (Areas[i] != null)
            if (Areas[i].GenerationSettings_ObjectID != 0) pc.IncMax();
            else if (!pc.ObjSet.Contains(Areas[i].GetHashCode()))
            { pc.ObjSet.Add(Areas[i].GetHashCode()); Areas[i].CalcMaxSize(pc); }
            else pc.IncMax();
          else pc.IncMax();
        pc.IncMax();
      }
      if (Creatures != null)
      {
        pc.IncMax();
        pc.IncMax();
        for (int i = 0; i < Creatures.Count; i++)
          if (Creatures[i] != null)
            if (Creatures[i].GenerationSettings_ObjectID != 0) pc.IncMax();
            else if (!pc.ObjSet.Contains(Creatures[i].GetHashCode()))
            { pc.ObjSet.Add(Creatures[i].GetHashCode()); Creatures[i].CalcMaxSize(pc); }
            else pc.IncMax();
          else pc.IncMax();
        pc.IncMax();
      }
      // Direction counts when its integer value is nonzero, the same test Save uses.
      if (Direction != 0) pc.IncMax();
      if (Intro_TagID != 0) pc.IncMax();
      if (Outro_TagID != 0) pc.IncMax();
      if (Complete_TagID != 0) pc.IncMax();
      if (IsPlayable) pc.IncMax();
      // This increment covers the object's closing end item.
      pc.MaxValue++;
    }
    //---------------------------------------
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      // The progress total is computed before any item is written, and only when a progress object
      // is supplied.
      if (prg != null) CalcMaxSize(prg);
      byte[] byteArray = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // Root header: the fixed class ID string and this object's hash code printed as an
        // unsigned number, so the text never has a minus sign.
        Save(fs, "CampaignMap", "2E29DF12740250A6", "" + (uint)this.GetHashCode(), "");
        byteArray = fs.ToArray();
      }
      // The stream is built in memory and written in one call, so an exception while building
      // leaves an existing file as it was.
      File.WriteAllBytes(fileName, byteArray);
    }
    //---------------------------------------
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);
      // Hands the file name to FileStringSaver instead of collecting bytes here.
      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      { Save(fs, "CampaignMap", "2E29DF12740250A6", "" + (uint)this.GetHashCode(), ""); }
    }
    //---------------------------------------
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      // Writes an 'O' header item, one 'P' item per non-default field, list blocks and a closing
      // 'E' item. A nonempty objID marks a root header and adds the class IDs. Nested objects are
      // saved with an empty objID and carry only their name and hash.
      if (objID != "") { fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2E29DF12740250A6", FieldID = objID, KeyValue = key, Hash = objHash }); }
      else { fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }); }
      // Fields that are zero, empty or false are not written, and Load then leaves them unchanged
      // on the receiving object.
      if (ID != 0) { fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = "" + ID }); }
      if (Name_TagID != 0) { fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = "" + Name_TagID }); }
      if (Description_TagID != 0) { fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = "" + Description_TagID }); }
      // A null list writes nothing at all, so Load keeps whatever list the receiver already has.
      if (UnlockedMaps != null)
      {
        // A list block is an 'O' item with list type, class ID and the list's hash, then a Count
        // item, one item per element, and an 'E' item carrying the same FieldID that Load scans
        // for.
        fs.Write(new FSItem('O') { Name = "UnlockedMaps", FieldID = "5729DF3C1902570D", ListType = "List", FieldType = "Class", ClassID = "2E29DF12740250A6", Hash = "" + (uint)UnlockedMaps.GetHashCode() }); fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + UnlockedMaps.Count });
        // Each element becomes one of four items. A nonzero static ID gives a StaticID item. An
        // object whose hash code is not yet in fs.ObjSet is saved in full. A repeat gives a
        // Hash-only item, and a null gives a 'P' item with Value null. The hash is added before
        // the nested save, so cycles end in a Hash item.
        for (int i = 0; i < UnlockedMaps.Count; i++)
          if (UnlockedMaps[i] != null)
            if (UnlockedMaps[i].CampaignMap_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "UnlockedMaps[" + i + "]", StaticID = "" + UnlockedMaps[i].CampaignMap_ObjectID }); }
            else if (!fs.ObjSet.Contains(UnlockedMaps[i].GetHashCode()))
            { fs.ObjSet.Add(UnlockedMaps[i].GetHashCode()); UnlockedMaps[i].Save(fs, "UnlockedMaps[" + i + "]", "", "" + (uint)UnlockedMaps[i].GetHashCode(), ""); } 
            else { fs.Write(new FSItem('P') { Name = "UnlockedMaps[" + i + "]", Hash = "" + (uint)UnlockedMaps[i].GetHashCode() }); }
          else { fs.Write(new FSItem('P') { Name = "UnlockedMaps[" + i + "]", Value = "null" }); }
        fs.Write(new FSItem('E') { Name = "UnlockedMaps", FieldID = "5729DF3C1902570D" });
      }
      // CampaignID is skipped when null or empty.
      if (CampaignID != null && CampaignID != "") { fs.Write(new FSItem('P') { Name = "CampaignID", FieldType = "String", FieldID = "1F29E36BE40273A3", Value = "" + CampaignID }); }
      if (X != 0) { fs.Write(new FSItem('P') { Name = "X", FieldType = "Int", FieldID = "6F29E390CF027523", Value = "" + X }); }
      if (Y != 0) { fs.Write(new FSItem('P') { Name = "Y", FieldType = "Int", FieldID = "2F29E39F16027735", Value = "" + Y }); }
      if (Biomes != null)
      {
        fs.Write(new FSItem('O') { Name = "Biomes", FieldID = "7F29E3A33D027889", ListType = "List", FieldType = "Class", ClassID = "6F31A48A93020A34", Hash = "" + (uint)Biomes.GetHashCode() }); fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + Biomes.Count });
        // The settings lists use the same element rules, testing GenerationSettings_ObjectID for
        // the static case.
        for (int i = 0; i < Biomes.Count; i++)
          if (Biomes[i] != null)
            if (Biomes[i].GenerationSettings_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", StaticID = "" + Biomes[i].GenerationSettings_ObjectID }); }
            else if (!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
            { fs.ObjSet.Add(Biomes[i].GetHashCode()); Biomes[i].Save(fs, "Biomes[" + i + "]", "", "" + (uint)Biomes[i].GetHashCode(), ""); } 
            else { fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Hash = "" + (uint)Biomes[i].GetHashCode() }); }
          else { fs.Write(new FSItem('P') { Name = "Biomes[" + i + "]", Value = "null" }); }
        fs.Write(new FSItem('E') { Name = "Biomes", FieldID = "7F29E3A33D027889" });
      }
      if (Locations != null)
      {
        fs.Write(new FSItem('O') { Name = "Locations", FieldID = "36319BA86401FBFF", ListType = "List", FieldType = "Class", ClassID = "6F31A48A93020A34", Hash = "" + (uint)Locations.GetHashCode() }); fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + Locations.Count });
        for (int i = 0; i < Locations.Count; i++)
          if (Locations[i] != null)
            if (Locations[i].GenerationSettings_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Locations[" + i + "]", StaticID = "" + Locations[i].GenerationSettings_ObjectID }); }
            else if (!fs.ObjSet.Contains(Locations[i].GetHashCode()))
            { fs.ObjSet.Add(Locations[i].GetHashCode()); Locations[i].Save(fs, "Locations[" + i + "]", "", "" + (uint)Locations[i].GetHashCode(), ""); } 
            else { fs.Write(new FSItem('P') { Name = "Locations[" + i + "]", Hash = "" + (uint)Locations[i].GetHashCode() }); }
          else { fs.Write(new FSItem('P') { Name = "Locations[" + i + "]", Value = "null" }); }
        fs.Write(new FSItem('E') { Name = "Locations", FieldID = "36319BA86401FBFF" });
      }
      if (Resources != null)
      {
        fs.Write(new FSItem('O') { Name = "Resources", FieldID = "4F319D097A02026B", ListType = "List", FieldType = "Class", ClassID = "6F31A48A93020A34", Hash = "" + (uint)Resources.GetHashCode() }); fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + Resources.Count });
        for (int i = 0; i < Resources.Count; i++)
          if (Resources[i] != null)
            if (Resources[i].GenerationSettings_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Resources[" + i + "]", StaticID = "" + Resources[i].GenerationSettings_ObjectID }); }
            else if (!fs.ObjSet.Contains(Resources[i].GetHashCode()))
            { fs.ObjSet.Add(Resources[i].GetHashCode()); Resources[i].Save(fs, "Resources[" + i + "]", "", "" + (uint)Resources[i].GetHashCode(), ""); } 
            else { fs.Write(new FSItem('P') { Name = "Resources[" + i + "]", Hash = "" + (uint)Resources[i].GetHashCode() }); }
          else { fs.Write(new FSItem('P') { Name = "Resources[" + i + "]", Value = "null" }); }
        fs.Write(new FSItem('E') { Name = "Resources", FieldID = "4F319D097A02026B" });
      }
      if (Areas != null)
      {
        fs.Write(new FSItem('O') { Name = "Areas", FieldID = "7631A5A2650222E1", ListType = "List", FieldType = "Class", ClassID = "6F31A48A93020A34", Hash = "" + (uint)Areas.GetHashCode() }); fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + Areas.Count });
        for (int i = 0; i < Areas.Count; i++)
          if (Areas[i] != null)
            if (Areas[i].GenerationSettings_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Areas[" + i + "]", StaticID = "" + Areas[i].GenerationSettings_ObjectID }); }
            else if (!fs.ObjSet.Contains(Areas[i].GetHashCode()))
            { fs.ObjSet.Add(Areas[i].GetHashCode()); Areas[i].Save(fs, "Areas[" + i + "]", "", "" + (uint)Areas[i].GetHashCode(), ""); } 
            else { fs.Write(new FSItem('P') { Name = "Areas[" + i + "]", Hash = "" + (uint)Areas[i].GetHashCode() }); }
          else { fs.Write(new FSItem('P') { Name = "Areas[" + i + "]", Value = "null" }); }
        fs.Write(new FSItem('E') { Name = "Areas", FieldID = "7631A5A2650222E1" });
      }
      if (Creatures != null)
      {
        fs.Write(new FSItem('O') { Name = "Creatures", FieldID = "2FCD4C96510B83B2", ListType = "List", FieldType = "Class", ClassID = "6F31A48A93020A34", Hash = "" + (uint)Creatures.GetHashCode() }); fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + Creatures.Count });
        for (int i = 0; i < Creatures.Count; i++)
          if (Creatures[i] != null)
            if (Creatures[i].GenerationSettings_ObjectID != 0) { fs.Write(new FSItem('P') { Name = "Creatures[" + i + "]", StaticID = "" + Creatures[i].GenerationSettings_ObjectID }); }
            else if (!fs.ObjSet.Contains(Creatures[i].GetHashCode()))
            { fs.ObjSet.Add(Creatures[i].GetHashCode()); Creatures[i].Save(fs, "Creatures[" + i + "]", "", "" + (uint)Creatures[i].GetHashCode(), ""); } 
            else { fs.Write(new FSItem('P') { Name = "Creatures[" + i + "]", Hash = "" + (uint)Creatures[i].GetHashCode() }); }
          else { fs.Write(new FSItem('P') { Name = "Creatures[" + i + "]", Value = "null" }); }
        fs.Write(new FSItem('E') { Name = "Creatures", FieldID = "2FCD4C96510B83B2" });
      }
      // Direction is written by name through string concatenation, and Load parses it back by
      // name.
      if (Direction != 0) { fs.Write(new FSItem('P') { Name = "Direction", FieldID = "675CD51D730A7C4C", FieldType = "Enum", ClassID = "4F5CD4DDF90A7604", Value = "" + Direction }); }
      if (Intro_TagID != 0) { fs.Write(new FSItem('P') { Name = "Intro", FieldType = "Long", FieldID = "37AA9B132B039576", Value = "" + Intro_TagID }); }
      if (Outro_TagID != 0) { fs.Write(new FSItem('P') { Name = "Outro", FieldType = "Long", FieldID = "7FAA9B19FC03970C", Value = "" + Outro_TagID }); }
      if (Complete_TagID != 0) { fs.Write(new FSItem('P') { Name = "Complete", FieldType = "Long", FieldID = "5FAA9B1F400398A2", Value = "" + Complete_TagID }); }
      if (IsPlayable) { fs.Write(new FSItem('P') { Name = "IsPlayable", FieldType = "Bool", FieldID = "77B92480DB06B955", Value = "" + IsPlayable }); }
      // The closing item repeats objName and objID. Load stops at the first 'E' item it meets at
      // this level.
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }
    //---------------------------------------
    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        // The file is read into memory and parsed by FileStringLoader. A missing file is ignored.
        using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
        { Load(fs); }
      }
    }
    //---------------------------------------
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        // Passes the file name to FileStringLoader. A missing file is ignored.
        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
        { Load(fs); }
      }
    }
    //---------------------------------------
    public override void Load(FileStringLoader sr)
    {
      // Reads items until an 'E' item or the end of the stream and dispatches on FieldID, so field
      // order in the stream does not matter. Items whose FieldID matches no case are passed over
      // one at a time.
      while (!sr.EndFile)
      {
        FSItem item = sr.Read();
        // The first 'E' item reached here ends this object. Nested loads consume their own end
        // items, so this loop does not see them.
        if (item.Mode == 'E') break;
        switch (item.FieldID)
        {
          case "357FA9A67F0609F1":                  //ID                357FA9A67F0609F1
            {
              // A matching FieldType assigns the value. Any other type reads and discards items
              // until an 'E' item with this field's ID appears or the stream ends.
              if (item.FieldType == "Long")
              {
                // An end item that carries this ID and type ends the case without assigning
                // anything.
                if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
                ID = item.AsLong();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "357FA9A67F0609F1"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break; } while (!sr.EndFile);
            }
            break;
          case "6F7FA9A2B20607D9":                  //Name              6F7FA9A2B20607D9
            {
              // Name, Description and the tag fields below follow the same pattern as ID, each
              // under its own FieldID.
              if (item.FieldType == "Long")
              {
                if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
                Name_TagID = item.AsLong();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6F7FA9A2B20607D9"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break; } while (!sr.EndFile);
            }
            break;
          case "17976768E706B668":                  //Description       17976768E706B668
            {
              if (item.FieldType == "Long")
              {
                if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
                Description_TagID = item.AsLong();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "17976768E706B668"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break; } while (!sr.EndFile);
            }
            break;
          case "5729DF3C1902570D":                  //UnlockedMaps      5729DF3C1902570D
            {
              // Only a header with the expected list type, class type and class ID is read as a
              // list. The next item holds the element count, and an unparsable count becomes 0.
              if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2E29DF12740250A6")
              {
                // The list is pre-filled with count nulls so elements can be placed by index.
                item = sr.Read(); int.TryParse(item.Value, out int count); UnlockedMaps = new List<CampaignMap>(new CampaignMap[count]);
                for (int i = 0; i < count; i++)
                {
                  item = sr.Read();
                  // An early end item for the list stops filling, and the remaining slots stay
                  // null.
                  if (item.Mode == 'E' && item.FieldID == "5729DF3C1902570D") break;
                  Int64 static_id = 0; UInt32 hash = 0; CampaignMap value = null;
                  // Each element is resolved in this order: a registered static ID, then a hash
                  // this loader has already seen, then, for an item that is not 'P', a new nested
                  // object. A 'P' item matching neither, such as the Value null item, leaves the
                  // slot null.
                  if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out static_id);
                  if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    value = (CampaignMap)ClassCreator.StaticObjects[static_id];
                  else
                  {
                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out hash);
                    // A new nested object is registered under its hash before its Load runs, so
                    // references to it inside its own data resolve to it.
                    if (hash != 0 && sr.Exists(hash)) value = (CampaignMap)sr.Objects[hash];
                    else if (item.Mode != 'P') { value = new CampaignMap(); if (hash != 0) sr.Objects[hash] = value; value.Load(sr); }
                  }
                  // Assigning by index keeps the saved positions, null slots included.
                  UnlockedMaps[i] = value;
                }
              }
              // After the elements, reading continues to this list's end item unless the last item
              // read already was it. A nested object's end item does not match because its FieldID
              // is different.
              if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5729DF3C1902570D"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "5729DF3C1902570D") break; } while (!sr.EndFile);
            }
            break;
          case "1F29E36BE40273A3":                  //CampaignID        1F29E36BE40273A3
            {
              if (item.FieldType == "String")
              {
                if (item.Mode == 'E' && item.FieldID == "1F29E36BE40273A3") break;
                // CampaignID is taken from the item's text unchanged.
                CampaignID = item.AsString();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1F29E36BE40273A3"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "1F29E36BE40273A3") break; } while (!sr.EndFile);
            }
            break;
          case "6F29E390CF027523":                  //X                 6F29E390CF027523
            {
              if (item.FieldType == "Int")
              {
                if (item.Mode == 'E' && item.FieldID == "6F29E390CF027523") break;
                // X and Y accept only items typed Int.
                X = item.AsInt();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6F29E390CF027523"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "6F29E390CF027523") break; } while (!sr.EndFile);
            }
            break;
          case "2F29E39F16027735":                  //Y                 2F29E39F16027735
            {
              if (item.FieldType == "Int")
              {
                if (item.Mode == 'E' && item.FieldID == "2F29E39F16027735") break;
                Y = item.AsInt();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2F29E39F16027735"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "2F29E39F16027735") break; } while (!sr.EndFile);
            }
            break;
          case "7F29E3A33D027889":                  //Biomes            7F29E3A33D027889
            {
              if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F31A48A93020A34")
              {
                // Biomes is read like UnlockedMaps, creating a GenerationSettings for each new
                // nested entry.
                item = sr.Read(); int.TryParse(item.Value, out int count); Biomes = new List<GenerationSettings>(new GenerationSettings[count]);
                for (int i = 0; i < count; i++)
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && item.FieldID == "7F29E3A33D027889") break;
                  Int64 static_id = 0; UInt32 hash = 0; GenerationSettings value = null;
                  if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out static_id);
                  if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    value = (GenerationSettings)ClassCreator.StaticObjects[static_id];
                  else
                  {
                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out hash);
                    if (hash != 0 && sr.Exists(hash)) value = (GenerationSettings)sr.Objects[hash];
                    else if (item.Mode != 'P') { value = new GenerationSettings(); if (hash != 0) sr.Objects[hash] = value; value.Load(sr); }
                  }
                  Biomes[i] = value;
                }
              }
              if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7F29E3A33D027889"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "7F29E3A33D027889") break; } while (!sr.EndFile);
            }
            break;
          case "36319BA86401FBFF":                  //Locations         36319BA86401FBFF
            {
              if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F31A48A93020A34")
              {
                // Locations is read like Biomes.
                item = sr.Read(); int.TryParse(item.Value, out int count); Locations = new List<GenerationSettings>(new GenerationSettings[count]);
                for (int i = 0; i < count; i++)
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && item.FieldID == "36319BA86401FBFF") break;
                  Int64 static_id = 0; UInt32 hash = 0; GenerationSettings value = null;
                  if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out static_id);
                  if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    value = (GenerationSettings)ClassCreator.StaticObjects[static_id];
                  else
                  {
                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out hash);
                    if (hash != 0 && sr.Exists(hash)) value = (GenerationSettings)sr.Objects[hash];
                    else if (item.Mode != 'P') { value = new GenerationSettings(); if (hash != 0) sr.Objects[hash] = value; value.Load(sr); }
                  }
                  Locations[i] = value;
                }
              }
              if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "36319BA86401FBFF"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "36319BA86401FBFF") break; } while (!sr.EndFile);
            }
            break;
          case "4F319D097A02026B":                  //Resources         4F319D097A02026B
            {
              if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F31A48A93020A34")
              {
                // Resources is read like Biomes.
                item = sr.Read(); int.TryParse(item.Value, out int count); Resources = new List<GenerationSettings>(new GenerationSettings[count]);
                for (int i = 0; i < count; i++)
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && item.FieldID == "4F319D097A02026B") break;
                  Int64 static_id = 0; UInt32 hash = 0; GenerationSettings value = null;
                  if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out static_id);
                  if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    value = (GenerationSettings)ClassCreator.StaticObjects[static_id];
                  else
                  {
                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out hash);
                    if (hash != 0 && sr.Exists(hash)) value = (GenerationSettings)sr.Objects[hash];
                    else if (item.Mode != 'P') { value = new GenerationSettings(); if (hash != 0) sr.Objects[hash] = value; value.Load(sr); }
                  }
                  Resources[i] = value;
                }
              }
              if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "4F319D097A02026B"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "4F319D097A02026B") break; } while (!sr.EndFile);
            }
            break;
          case "7631A5A2650222E1":                  //Areas             7631A5A2650222E1
            {
              if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F31A48A93020A34")
              {
                // Areas is read like Biomes.
                item = sr.Read(); int.TryParse(item.Value, out int count); Areas = new List<GenerationSettings>(new GenerationSettings[count]);
                for (int i = 0; i < count; i++)
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && item.FieldID == "7631A5A2650222E1") break;
                  Int64 static_id = 0; UInt32 hash = 0; GenerationSettings value = null;
                  if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out static_id);
                  if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    value = (GenerationSettings)ClassCreator.StaticObjects[static_id];
                  else
                  {
                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out hash);
                    if (hash != 0 && sr.Exists(hash)) value = (GenerationSettings)sr.Objects[hash];
                    else if (item.Mode != 'P') { value = new GenerationSettings(); if (hash != 0) sr.Objects[hash] = value; value.Load(sr); }
                  }
                  Areas[i] = value;
                }
              }
              if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7631A5A2650222E1"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "7631A5A2650222E1") break; } while (!sr.EndFile);
            }
            break;
          case "2FCD4C96510B83B2":                  //Creatures         2FCD4C96510B83B2
            {
              if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6F31A48A93020A34")
              {
                // Creatures is read like Biomes.
                item = sr.Read(); int.TryParse(item.Value, out int count); Creatures = new List<GenerationSettings>(new GenerationSettings[count]);
                for (int i = 0; i < count; i++)
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && item.FieldID == "2FCD4C96510B83B2") break;
                  Int64 static_id = 0; UInt32 hash = 0; GenerationSettings value = null;
                  if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") Int64.TryParse(item.StaticID, out static_id);
                  if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    value = (GenerationSettings)ClassCreator.StaticObjects[static_id];
                  else
                  {
                    if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") UInt32.TryParse(item.Hash, out hash);
                    if (hash != 0 && sr.Exists(hash)) value = (GenerationSettings)sr.Objects[hash];
                    else if (item.Mode != 'P') { value = new GenerationSettings(); if (hash != 0) sr.Objects[hash] = value; value.Load(sr); }
                  }
                  Creatures[i] = value;
                }
              }
              if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2FCD4C96510B83B2"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "2FCD4C96510B83B2") break; } while (!sr.EndFile);
            }
            break;
          case "675CD51D730A7C4C":                  //Direction         675CD51D730A7C4C
            {
              var enumItem = item;
              // The item must be an Enum with the expected class ID before its value is used.
              if (item.FieldType == "Enum" && item.ClassID == "4F5CD4DDF90A7604")
              {
                if (enumItem.Mode == 'E' && enumItem.FieldID == "675CD51D730A7C4C") break;
                eDifficultyDirection enumVar = eDifficultyDirection.Horizontal;
                // The value is parsed by enum name. An empty value keeps Horizontal, and a failed
                // parse leaves the enum type's default value.
                if (!string.IsNullOrEmpty(enumItem.Value)) Enum.TryParse(enumItem.Value, out enumVar);
                Direction = enumVar;
              }
              else if (enumItem.Mode != 'E' || (enumItem.Mode == 'E' && enumItem.FieldID != "675CD51D730A7C4C"))
                do { enumItem = sr.Read(); if (enumItem.Mode == 'E' && enumItem.FieldID == "675CD51D730A7C4C") break; } while (!sr.EndFile);
            }
            break;
          case "37AA9B132B039576":                  //Intro             37AA9B132B039576
            {
              if (item.FieldType == "Long")
              {
                if (item.Mode == 'E' && item.FieldID == "37AA9B132B039576") break;
                Intro_TagID = item.AsLong();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "37AA9B132B039576"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "37AA9B132B039576") break; } while (!sr.EndFile);
            }
            break;
          case "7FAA9B19FC03970C":                  //Outro             7FAA9B19FC03970C
            {
              if (item.FieldType == "Long")
              {
                if (item.Mode == 'E' && item.FieldID == "7FAA9B19FC03970C") break;
                Outro_TagID = item.AsLong();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7FAA9B19FC03970C"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "7FAA9B19FC03970C") break; } while (!sr.EndFile);
            }
            break;
          case "5FAA9B1F400398A2":                  //Complete          5FAA9B1F400398A2
            {
              if (item.FieldType == "Long")
              {
                if (item.Mode == 'E' && item.FieldID == "5FAA9B1F400398A2") break;
                Complete_TagID = item.AsLong();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5FAA9B1F400398A2"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "5FAA9B1F400398A2") break; } while (!sr.EndFile);
            }
            break;
          case "77B92480DB06B955":                  //IsPlayable        77B92480DB06B955
            {
              if (item.FieldType == "Bool")
              {
                if (item.Mode == 'E' && item.FieldID == "77B92480DB06B955") break;
                // IsPlayable accepts only an item typed Bool.
                IsPlayable = item.AsBool();
              }
              else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "77B92480DB06B955"))
                do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "77B92480DB06B955") break; } while (!sr.EndFile);
            }
            break;
        }
      }
    }
    //---------------------------------------
    public override void LoadMod(string data)
    {
      // Parses mod text and takes the object named CampaignMap from its root. It applies the mod
      // only when that object has at least one field. The root is freed in the finally block
      // whether or not applying throws, and exceptions reach the caller.
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem myItem = sr.RootObject.ReadObject("CampaignMap");
          //---
          try
          {
            if (myItem != null && myItem.Fields != null && myItem.Fields.Count > 0)
              LoadMod(myItem);
          }
          catch (Exception ex)
          { throw ex; }
          finally
          { sr.RootObject.Free(); }
          //---
        }
      }
    }
    //---------------------------------------
    public override void LoadMod(ReadItem sr)
    {
      // Applies a mod on top of the current values, and scalar fields change only when their key
      // exists. In the lists, only mod entries with a nonzero StaticObjectID count. A matching
      // existing entry receives the nested mod; otherwise a new object is built, appended and
      // registered under that ID. Entries are never removed.
      if (sr == null) return;
      ReadItem objItem = null;
      string enumValue = "";
      //---
      if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
      //---
      if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
      //---
      if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
      //---
      objItem = sr.ReadObject("UnlockedMaps");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          // Entries are matched by static ID, not by position, so the order of entries in the mod
          // does not matter.
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            CampaignMap value = null;
            foreach (var listItem in UnlockedMaps)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.LoadMod(item.Value);
            else if (sr.Exists("UnlockedMaps"))
            {
              // The new map loads its mod data before its static ID is set, so during that LoadMod
              // its CampaignMap_ObjectID is still zero. It is then registered in both
              // ClassCreator.StaticObjects and ClassCreator.AllStaticObjects.
              value = new CampaignMap(); value.LoadMod(item.Value); UnlockedMaps.Add(value);
              if (item.Value.Exists("StaticObjectID"))
              { value.CampaignMap_ObjectID = item.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[value.CampaignMap_ObjectID] = value; ClassCreator.AllStaticObjects[value.CampaignMap_ObjectID] = value; }
            }
          }
        }
      }
      //---
      if (sr.Exists("CampaignID")) CampaignID = sr.ReadString("CampaignID");
      //---
      if (sr.Exists("X")) X = sr.ReadInt32("X");
      //---
      if (sr.Exists("Y")) Y = sr.ReadInt32("Y");
      //---
      objItem = sr.ReadObject("Biomes");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          // The settings lists apply the same static-ID matching and appending rules as
          // UnlockedMaps.
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Biomes)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.LoadMod(item.Value);
            else if (sr.Exists("Biomes"))
            {
              value = new GenerationSettings(); value.LoadMod(item.Value); Biomes.Add(value);
              if (item.Value.Exists("StaticObjectID"))
              { value.GenerationSettings_ObjectID = item.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[value.GenerationSettings_ObjectID] = value; ClassCreator.AllStaticObjects[value.GenerationSettings_ObjectID] = value; }
            }
          }
        }
      }
      //---
      objItem = sr.ReadObject("Locations");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Locations)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.LoadMod(item.Value);
            else if (sr.Exists("Locations"))
            {
              value = new GenerationSettings(); value.LoadMod(item.Value); Locations.Add(value);
              if (item.Value.Exists("StaticObjectID"))
              { value.GenerationSettings_ObjectID = item.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[value.GenerationSettings_ObjectID] = value; ClassCreator.AllStaticObjects[value.GenerationSettings_ObjectID] = value; }
            }
          }
        }
      }
      //---
      objItem = sr.ReadObject("Resources");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Resources)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.LoadMod(item.Value);
            else if (sr.Exists("Resources"))
            {
              value = new GenerationSettings(); value.LoadMod(item.Value); Resources.Add(value);
              if (item.Value.Exists("StaticObjectID"))
              { value.GenerationSettings_ObjectID = item.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[value.GenerationSettings_ObjectID] = value; ClassCreator.AllStaticObjects[value.GenerationSettings_ObjectID] = value; }
            }
          }
        }
      }
      //---
      objItem = sr.ReadObject("Areas");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Areas)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.LoadMod(item.Value);
            else if (sr.Exists("Areas"))
            {
              value = new GenerationSettings(); value.LoadMod(item.Value); Areas.Add(value);
              if (item.Value.Exists("StaticObjectID"))
              { value.GenerationSettings_ObjectID = item.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[value.GenerationSettings_ObjectID] = value; ClassCreator.AllStaticObjects[value.GenerationSettings_ObjectID] = value; }
            }
          }
        }
      }
      //---
      objItem = sr.ReadObject("Creatures");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Creatures)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.LoadMod(item.Value);
            else if (sr.Exists("Creatures"))
            {
              value = new GenerationSettings(); value.LoadMod(item.Value); Creatures.Add(value);
              if (item.Value.Exists("StaticObjectID"))
              { value.GenerationSettings_ObjectID = item.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[value.GenerationSettings_ObjectID] = value; ClassCreator.AllStaticObjects[value.GenerationSettings_ObjectID] = value; }
            }
          }
        }
      }
      //---
      if (sr.Exists("Direction"))
      {
        // A present Direction key is parsed by name, falling back the same way as in Load.
        eDifficultyDirection enumVar = eDifficultyDirection.Horizontal;
        enumValue = sr.ReadString("Direction");
        if (!string.IsNullOrEmpty(enumValue)) Enum.TryParse(enumValue, out enumVar);
        Direction = enumVar;
      }
      //---
      if (sr.Exists("Intro")) Intro_TagID = sr.ReadInt64("Intro");
      //---
      if (sr.Exists("Outro")) Outro_TagID = sr.ReadInt64("Outro");
      //---
      if (sr.Exists("Complete")) Complete_TagID = sr.ReadInt64("Complete");
      //---
      if (sr.Exists("IsPlayable")) IsPlayable = sr.ReadBoolean("IsPlayable");
    }
    //---------------------------------------
    public override void InitMod(string data)
    {
      // Same parse-and-free wrapper as LoadMod(string), dispatching to InitMod.
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem myItem = sr.RootObject.ReadObject("CampaignMap");
          //---
          try
          {
            if (myItem != null && myItem.Fields != null && myItem.Fields.Count > 0)
              InitMod(myItem);
          }
          catch (Exception ex)
          { throw ex; }
          finally
          { sr.RootObject.Free(); }
          //---
        }
      }
    }
    //---------------------------------------
    public override void InitMod(ReadItem sr)
    {
      // Forwards nested mod data to list entries already present whose static ID matches. Unlike
      // LoadMod, it adds no entries and changes no field of this map itself.
      if (sr == null) return;
      ReadItem objItem = null;
      //---
      objItem = sr.ReadObject("UnlockedMaps");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          // A mod entry without a nonzero StaticObjectID cannot be matched and is ignored.
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            CampaignMap value = null;
            foreach (var listItem in UnlockedMaps)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.InitMod(item.Value);
          }
        }
      }
      //---
      objItem = sr.ReadObject("Biomes");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Biomes)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.InitMod(item.Value);
          }
        }
      }
      //---
      objItem = sr.ReadObject("Locations");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Locations)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.InitMod(item.Value);
          }
        }
      }
      //---
      objItem = sr.ReadObject("Resources");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Resources)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.InitMod(item.Value);
          }
        }
      }
      //---
      objItem = sr.ReadObject("Areas");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Areas)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.InitMod(item.Value);
          }
        }
      }
      //---
      objItem = sr.ReadObject("Creatures");
      if (objItem != null)
      {
        foreach (var item in objItem.Fields)
        {
          Int64 static_id = 0;
          if (item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
          if (static_id != 0)
          {
            GenerationSettings value = null;
            foreach (var listItem in Creatures)
            { if (listItem.Static_ObjectID == static_id) { value = listItem; break; } }
            if (value != null) value.InitMod(item.Value);
          }
        }
      }
    }
    //---------------------------------------
    public override string Serialize(string tag_name)
    {
      // An empty tag name falls back to the class name. The text built by the writer is returned.
      if (tag_name == "") tag_name = "CampaignMap";
      using (GStringWriter sw = new GStringWriter())
      { Serialize(sw, tag_name); return sw.ToString(); }
    }
    //---------------------------------------
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      // Writes a named object with a ClassID field that Deserialize checks, then the scalar fields
      // as text. Unlike Save, these are written even when zero or empty; only Direction is left
      // out when zero.
      if (tag_name == "") tag_name = "CampaignMap";
      if (sw == null) sw = new GStringWriter();
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", "3326435070138536102");
      sw.WriteField("ID", "" + ID);
      sw.WriteField("Name", "" + Name_TagID);
      sw.WriteField("Description", "" + Description_TagID);
      if (UnlockedMaps != null)
      {
        sw.WriteObject("UnlockedMaps");
        // Each element writes '<name>[i].ObjectID' for a static entry or '<name>[i].Hash'. The
        // nested object follows under '<name>[i]' only while its hash code is absent from
        // sw.ObjSet. Null elements write nothing but are included in Count, so Deserialize leaves
        // those slots null.
        sw.WriteField("Count", "" + UnlockedMaps.Count);
        for (int i = 0; i < UnlockedMaps.Count; i++)
          if (UnlockedMaps[i] != null)
            if (UnlockedMaps[i].CampaignMap_ObjectID != 0) { sw.WriteField("UnlockedMaps[" + i + "].ObjectID", "" + UnlockedMaps[i].CampaignMap_ObjectID); }
            else
            {
              sw.WriteField("UnlockedMaps[" + i + "].Hash", "" + UnlockedMaps[i].GetHashCode());
              if (!sw.ObjSet.Contains(UnlockedMaps[i].GetHashCode()))
              { UnlockedMaps[i].Serialize(sw, "UnlockedMaps[" + i + "]"); sw.ObjSet.Add(UnlockedMaps[i].GetHashCode()); }
            }
        sw.WriteEndObject("UnlockedMaps");
      }
      sw.WriteField("CampaignID", "" + CampaignID);
      sw.WriteField("X", "" + X);
      sw.WriteField("Y", "" + Y);
      // The settings lists follow the same rules, using GenerationSettings_ObjectID for the static
      // case.
      if (Biomes != null)
      {
        sw.WriteObject("Biomes");
        sw.WriteField("Count", "" + Biomes.Count);
        for (int i = 0; i < Biomes.Count; i++)
          if (Biomes[i] != null)
            if (Biomes[i].GenerationSettings_ObjectID != 0) { sw.WriteField("Biomes[" + i + "].ObjectID", "" + Biomes[i].GenerationSettings_ObjectID); }
            else
            {
              sw.WriteField("Biomes[" + i + "].Hash", "" + Biomes[i].GetHashCode());
              if (!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
              { Biomes[i].Serialize(sw, "Biomes[" + i + "]"); sw.ObjSet.Add(Biomes[i].GetHashCode()); }
            }
        sw.WriteEndObject("Biomes");
      }
      if (Locations != null)
      {
        sw.WriteObject("Locations");
        sw.WriteField("Count", "" + Locations.Count);
        for (int i = 0; i < Locations.Count; i++)
          if (Locations[i] != null)
            if (Locations[i].GenerationSettings_ObjectID != 0) { sw.WriteField("Locations[" + i + "].ObjectID", "" + Locations[i].GenerationSettings_ObjectID); }
            else
            {
              sw.WriteField("Locations[" + i + "].Hash", "" + Locations[i].GetHashCode());
              if (!sw.ObjSet.Contains(Locations[i].GetHashCode()))
              { Locations[i].Serialize(sw, "Locations[" + i + "]"); sw.ObjSet.Add(Locations[i].GetHashCode()); }
            }
        sw.WriteEndObject("Locations");
      }
      if (Resources != null)
      {
        sw.WriteObject("Resources");
        sw.WriteField("Count", "" + Resources.Count);
        for (int i = 0; i < Resources.Count; i++)
          if (Resources[i] != null)
            if (Resources[i].GenerationSettings_ObjectID != 0) { sw.WriteField("Resources[" + i + "].ObjectID", "" + Resources[i].GenerationSettings_ObjectID); }
            else
            {
              sw.WriteField("Resources[" + i + "].Hash", "" + Resources[i].GetHashCode());
              if (!sw.ObjSet.Contains(Resources[i].GetHashCode()))
              { Resources[i].Serialize(sw, "Resources[" + i + "]"); sw.ObjSet.Add(Resources[i].GetHashCode()); }
            }
        sw.WriteEndObject("Resources");
      }
      if (Areas != null)
      {
        sw.WriteObject("Areas");
        sw.WriteField("Count", "" + Areas.Count);
        for (int i = 0; i < Areas.Count; i++)
          if (Areas[i] != null)
            if (Areas[i].GenerationSettings_ObjectID != 0) { sw.WriteField("Areas[" + i + "].ObjectID", "" + Areas[i].GenerationSettings_ObjectID); }
            else
            {
              sw.WriteField("Areas[" + i + "].Hash", "" + Areas[i].GetHashCode());
              if (!sw.ObjSet.Contains(Areas[i].GetHashCode()))
              { Areas[i].Serialize(sw, "Areas[" + i + "]"); sw.ObjSet.Add(Areas[i].GetHashCode()); }
            }
        sw.WriteEndObject("Areas");
      }
      if (Creatures != null)
      {
        sw.WriteObject("Creatures");
        sw.WriteField("Count", "" + Creatures.Count);
        for (int i = 0; i < Creatures.Count; i++)
          if (Creatures[i] != null)
            if (Creatures[i].GenerationSettings_ObjectID != 0) { sw.WriteField("Creatures[" + i + "].ObjectID", "" + Creatures[i].GenerationSettings_ObjectID); }
            else
            {
              sw.WriteField("Creatures[" + i + "].Hash", "" + Creatures[i].GetHashCode());
              if (!sw.ObjSet.Contains(Creatures[i].GetHashCode()))
              { Creatures[i].Serialize(sw, "Creatures[" + i + "]"); sw.ObjSet.Add(Creatures[i].GetHashCode()); }
            }
        sw.WriteEndObject("Creatures");
      }
      // The enum is written by name, which Deserialize parses back.
      if (Direction != 0) sw.WriteField("Direction", "" + Direction);
      sw.WriteField("Intro", "" + Intro_TagID);
      sw.WriteField("Outro", "" + Outro_TagID);
      sw.WriteField("Complete", "" + Complete_TagID);
      sw.WriteField("IsPlayable", IsPlayable, false);
      sw.WriteEndObject(tag_name);
    }

    //---------------------------------------
    public static CampaignMap Deserialize(string data, string tag_name, bool isStatic = false)
    {
      // Returns null when the text has no root or no non-empty object under the tag. If the
      // ClassID field differs from the expected constant, it returns a new default object instead
      // of a filled one.
      if (tag_name == "") tag_name = "CampaignMap";
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          // The root is freed in the finally block below whether deserializing succeeds or throws.
          ReadItem myItem = sr.RootObject.ReadObject(tag_name);
          //---
          try
          {
            if (myItem != null && myItem.Fields != null && myItem.Fields.Count > 0)
            {
              CampaignMap obj = new CampaignMap();
              if (myItem.ReadInt64("ClassID") == 3326435070138536102)
                obj.Deserialize(myItem, isStatic);
              return obj;
            }
          }
          catch (Exception ex)
          { throw ex; }
          finally
          { sr.RootObject.Free(); }
        }
      }
      return null;
    }

    //---------------------------------------
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // All six lists are replaced first, so an absent list key gives an empty list rather than
      // keeping old entries or null. With a null item the method stops after this.
      UnlockedMaps = new List<CampaignMap>();
      Biomes = new List<GenerationSettings>();
      Locations = new List<GenerationSettings>();
      Resources = new List<GenerationSettings>();
      Areas = new List<GenerationSettings>();
      Creatures = new List<GenerationSettings>();
      if (sr != null)
      {
        int refcount = 0; Int64 refstatic = 0; ReadItem refsr = null;
        string enumstr = "";
        // With isStatic set and a StaticObjectID key present, the ID is kept and the object is
        // entered in ClassCreator.AllStaticObjects, unless that ID is already registered; an
        // existing entry wins.
        if (sr.Exists("StaticObjectID") & isStatic)
        {
          CampaignMap_ObjectID = sr.ReadInt64("StaticObjectID");
          if (CampaignMap_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CampaignMap_ObjectID))
            ClassCreator.AllStaticObjects[CampaignMap_ObjectID] = this;
        }
        //---
        ID = sr.ReadInt64("ID");
        // Scalars are read without an Exists check, unlike LoadMod.
        Name_TagID = sr.ReadInt64("Name");
        Description_TagID = sr.ReadInt64("Description");
        refsr = sr.ReadObject("UnlockedMaps");
        if (refsr != null)
        {
          // The list is sized from Count and pre-filled with nulls. Each slot is then filled by
          // static ID, by a hash already registered in the string reader, or by a nested object
          // read under '<name>[i]'.
          int count = refsr.ReadInt32("Count");
          UnlockedMaps = new List<CampaignMap>(new CampaignMap[count]);
          for (int i = 0; i < count; i++)
          {
            if (refsr.Exists("UnlockedMaps[" + i + "].ObjectID"))
            {
              refstatic = refsr.ReadInt64("UnlockedMaps[" + i + "].ObjectID");
              // A static ID that is zero or unregistered leaves the slot null.
              if (refstatic != 0 && ClassCreator.StaticObjects.ContainsKey(refstatic))
                UnlockedMaps[i] = (CampaignMap)ClassCreator.StaticObjects[refstatic];
            }
            else if (refsr.Exists("UnlockedMaps[" + i + "]") || refsr.Exists("UnlockedMaps[" + i + "].Hash"))
            {
              // A newly read nested object is registered under its hash only after it has been
              // filled, and only for a nonzero hash. isStatic is passed down so nested objects
              // record their static IDs too.
              refcount = refsr.ReadInt32("UnlockedMaps[" + i + "].Hash");
              if (refcount != 0 && refsr.StringReader.Exists(refcount))
                UnlockedMaps[i] = (CampaignMap)refsr.StringReader.Objects[refcount];
              else
              { UnlockedMaps[i] = new CampaignMap(); ReadItem newsr = refsr.ReadObject("UnlockedMaps[" + i + "]"); UnlockedMaps[i].Deserialize(newsr, isStatic); if (refcount != 0) refsr.StringReader.Objects[refcount] = UnlockedMaps[i]; }
            }
          }
        }
        // CampaignID, X and Y come after UnlockedMaps here, but since fields are found by name the
        // order has no effect on the result.
        CampaignID = sr.ReadString("CampaignID");
        X = sr.ReadInt32("X");
        Y = sr.ReadInt32("Y");
        // The five settings lists are rebuilt with the same three-way slot resolution as
        // UnlockedMaps.
        refsr = sr.ReadObject("Biomes");
        if (refsr != null)
        {
          int count = refsr.ReadInt32("Count");
          Biomes = new List<GenerationSettings>(new GenerationSettings[count]);
          for (int i = 0; i < count; i++)
          {
            if (refsr.Exists("Biomes[" + i + "].ObjectID"))
            {
              refstatic = refsr.ReadInt64("Biomes[" + i + "].ObjectID");
              if (refstatic != 0 && ClassCreator.StaticObjects.ContainsKey(refstatic))
                Biomes[i] = (GenerationSettings)ClassCreator.StaticObjects[refstatic];
            }
            else if (refsr.Exists("Biomes[" + i + "]") || refsr.Exists("Biomes[" + i + "].Hash"))
            {
              refcount = refsr.ReadInt32("Biomes[" + i + "].Hash");
              if (refcount != 0 && refsr.StringReader.Exists(refcount))
                Biomes[i] = (GenerationSettings)refsr.StringReader.Objects[refcount];
              else
              { Biomes[i] = new GenerationSettings(); ReadItem newsr = refsr.ReadObject("Biomes[" + i + "]"); Biomes[i].Deserialize(newsr, isStatic); if (refcount != 0) refsr.StringReader.Objects[refcount] = Biomes[i]; }
            }
          }
        }
        refsr = sr.ReadObject("Locations");
        if (refsr != null)
        {
          int count = refsr.ReadInt32("Count");
          Locations = new List<GenerationSettings>(new GenerationSettings[count]);
          for (int i = 0; i < count; i++)
          {
            if (refsr.Exists("Locations[" + i + "].ObjectID"))
            {
              refstatic = refsr.ReadInt64("Locations[" + i + "].ObjectID");
              if (refstatic != 0 && ClassCreator.StaticObjects.ContainsKey(refstatic))
                Locations[i] = (GenerationSettings)ClassCreator.StaticObjects[refstatic];
            }
            else if (refsr.Exists("Locations[" + i + "]") || refsr.Exists("Locations[" + i + "].Hash"))
            {
              refcount = refsr.ReadInt32("Locations[" + i + "].Hash");
              if (refcount != 0 && refsr.StringReader.Exists(refcount))
                Locations[i] = (GenerationSettings)refsr.StringReader.Objects[refcount];
              else
              { Locations[i] = new GenerationSettings(); ReadItem newsr = refsr.ReadObject("Locations[" + i + "]"); Locations[i].Deserialize(newsr, isStatic); if (refcount != 0) refsr.StringReader.Objects[refcount] = Locations[i]; }
            }
          }
        }
        refsr = sr.ReadObject("Resources");
        if (refsr != null)
        {
          int count = refsr.ReadInt32("Count");
          Resources = new List<GenerationSettings>(new GenerationSettings[count]);
          for (int i = 0; i < count; i++)
          {
            if (refsr.Exists("Resources[" + i + "].ObjectID"))
            {
              refstatic = refsr.ReadInt64("Resources[" + i + "].ObjectID");
              if (refstatic != 0 && ClassCreator.StaticObjects.ContainsKey(refstatic))
                Resources[i] = (GenerationSettings)ClassCreator.StaticObjects[refstatic];
            }
            else if (refsr.Exists("Resources[" + i + "]") || refsr.Exists("Resources[" + i + "].Hash"))
            {
              refcount = refsr.ReadInt32("Resources[" + i + "].Hash");
              if (refcount != 0 && refsr.StringReader.Exists(refcount))
                Resources[i] = (GenerationSettings)refsr.StringReader.Objects[refcount];
              else
              { Resources[i] = new GenerationSettings(); ReadItem newsr = refsr.ReadObject("Resources[" + i + "]"); Resources[i].Deserialize(newsr, isStatic); if (refcount != 0) refsr.StringReader.Objects[refcount] = Resources[i]; }
            }
          }
        }
        refsr = sr.ReadObject("Areas");
        if (refsr != null)
        {
          int count = refsr.ReadInt32("Count");
          Areas = new List<GenerationSettings>(new GenerationSettings[count]);
          for (int i = 0; i < count; i++)
          {
            if (refsr.Exists("Areas[" + i + "].ObjectID"))
            {
              refstatic = refsr.ReadInt64("Areas[" + i + "].ObjectID");
              if (refstatic != 0 && ClassCreator.StaticObjects.ContainsKey(refstatic))
                Areas[i] = (GenerationSettings)ClassCreator.StaticObjects[refstatic];
            }
            else if (refsr.Exists("Areas[" + i + "]") || refsr.Exists("Areas[" + i + "].Hash"))
            {
              refcount = refsr.ReadInt32("Areas[" + i + "].Hash");
              if (refcount != 0 && refsr.StringReader.Exists(refcount))
                Areas[i] = (GenerationSettings)refsr.StringReader.Objects[refcount];
              else
              { Areas[i] = new GenerationSettings(); ReadItem newsr = refsr.ReadObject("Areas[" + i + "]"); Areas[i].Deserialize(newsr, isStatic); if (refcount != 0) refsr.StringReader.Objects[refcount] = Areas[i]; }
            }
          }
        }
        refsr = sr.ReadObject("Creatures");
        if (refsr != null)
        {
          int count = refsr.ReadInt32("Count");
          Creatures = new List<GenerationSettings>(new GenerationSettings[count]);
          for (int i = 0; i < count; i++)
          {
            if (refsr.Exists("Creatures[" + i + "].ObjectID"))
            {
              refstatic = refsr.ReadInt64("Creatures[" + i + "].ObjectID");
              if (refstatic != 0 && ClassCreator.StaticObjects.ContainsKey(refstatic))
                Creatures[i] = (GenerationSettings)ClassCreator.StaticObjects[refstatic];
            }
            else if (refsr.Exists("Creatures[" + i + "]") || refsr.Exists("Creatures[" + i + "].Hash"))
            {
              refcount = refsr.ReadInt32("Creatures[" + i + "].Hash");
              if (refcount != 0 && refsr.StringReader.Exists(refcount))
                Creatures[i] = (GenerationSettings)refsr.StringReader.Objects[refcount];
              else
              { Creatures[i] = new GenerationSettings(); ReadItem newsr = refsr.ReadObject("Creatures[" + i + "]"); Creatures[i].Deserialize(newsr, isStatic); if (refcount != 0) refsr.StringReader.Objects[refcount] = Creatures[i]; }
            }
          }
        }
        // Direction falls back to Horizontal when the text is missing or empty. A failed parse
        // leaves the enum type's default value.
        eDifficultyDirection enumvar = eDifficultyDirection.Horizontal;
        enumstr = sr.ReadString("Direction");
        if (!string.IsNullOrEmpty(enumstr)) Enum.TryParse(enumstr, out enumvar);
        Direction = enumvar;
        // Tag IDs are read as numbers; the Intro, Outro and Complete properties resolve them on
        // access.
        Intro_TagID = sr.ReadInt64("Intro");
        Outro_TagID = sr.ReadInt64("Outro");
        Complete_TagID = sr.ReadInt64("Complete");
        IsPlayable = sr.ReadBoolean("IsPlayable");
      }
    }
    //---------------------------------------
  }
}
