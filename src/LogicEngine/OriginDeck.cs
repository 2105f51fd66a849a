/*
 * Holds a deck asset: an ID, name and description tag IDs inherited from Asset, plus a list of
 * CardCost entries, and moves it through several persistence formats. These are packing into a
 * list of dictionaries, a fixed-order binary form, a version-safe binary form with per-field keys
 * and end offsets, an FSItem item stream, and a tagged string form with mod overlays. Each format
 * writes a card registered in ClassCreator.StaticObjects as an ID instead of a body. A per-writer
 * or per-reader object set lets a card shared by several slots be written once and rebuilt as one
 * instance. Byte-array readers skip a leading type-name string that the matching writer emits
 * first. The static constructor must fill ReadField before any version-safe read.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
  public class OriginDeck : Asset, IPackable, IClonable
  {
    /// <summary>
    /// Raised only by the parameterless constructor; the copy constructor does not chain to it, so
    /// clones are not reported.
    /// </summary>
    public static Action<OriginDeck> OnObjectCreated;

    // Member Variables
    public List<CardCost> Cards = new List<CardCost>();

    /// <summary>
    /// Index of this deck's entry in the pack list from the last Pack run whose ID is stored in
    /// Pack_ID.
    /// </summary>
    public int Pack_Num = 0;
    /// <summary>
    /// Pack run ID from the last Pack call; a match means this deck already has an entry in the
    /// current pack list.
    /// </summary>
    public long Pack_ID = 0;
    
    /// <summary>
    /// Static object ID; when it is nonzero and registered, Pack emits a reference instead of a
    /// body. Deserialize sets it when isStatic is true.
    /// </summary>
    public long OriginDeck_ObjectID = 0;


    // Member Methods
    public override string EditorObjectName { get; set; }
    public override long Static_ObjectID { get { return OriginDeck_ObjectID; } }
    /// <summary>
    /// Always passes false to the base, whatever the caller asked for in goInDeep.
    /// </summary>
    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetFieldList(list, false);
    }

    // Member Methods
    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }



    // Constructor
    static OriginDeck()
    {
      // Each field reader is stored under two keys: the hash of two numbers and the hash of the
      // field name with its type string. The version-safe stream carries both keys, so a field can
      // still be matched by one key when the other has changed.
      ReadField = new Dictionary<string, DReadOriginDeckField>();
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (br,obj) =>
      {
        obj.ID = br.ReadInt64();
      };

      ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (br,obj) =>
      {
        obj.Name_TagID = br.ReadInt64();
      };

      ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (br,obj) =>
      {
        obj.Description_TagID = br.ReadInt64();
      };

      // Reads a count, where -1 means a null list, then one tag per element. A tag of -1 means
      // null. A tag of -2 is followed by a static ID. A tag already seen in this reader reuses
      // that card. Any other tag is followed by a type name and a version-safe card body.
      ReadField[Utils.GetHash("Cards", "List<CardCost>")] = ReadField[Utils.GetHash(5007919654413673731L, 6884320285546867952L)] = (br,obj) =>
      {
        int tempid = 0;

        int count = 0;

        count = br.ReadInt32();
        if (count == -1)
        {
          obj.Cards = null;
          return;
        }

        obj.Cards = new List<CardCost>();
        for (int i = 0; i < count; i++)
        {
          tempid = br.ReadInt32();

          if (tempid == -1)
          {
            obj.Cards.Add(null);
          }
          else if (tempid == -2)
          {
            long staticID = br.ReadInt64();
            // A zero or unregistered static ID yields a null slot rather than an exception.
            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
              obj.Cards.Add((CardCost)ClassCreator.StaticObjects[staticID]);
            else
              obj.Cards.Add(null);
          }
          else if (br.ContainReadObject(tempid))
          {
            obj.Cards.Add((CardCost)br.GetReadObject(tempid));
          }
          else
          {
            var nobj = ClassCreator.Create(br.ReadString()) as CardCost;
            if (nobj != null)
            {
              // The card is registered under its tag before its body is read, so a later tag with
              // the same value, even inside the body, resolves to this instance.
              br.AddToReadObject(tempid, nobj);

              nobj.DeserializeBinVersionSafe(br);
            }

            obj.Cards.Add(nobj);
          }
        }
      };

    }

    /// <summary>
    /// Cards starts as an empty list, so readers that find no card data leave an empty list, not
    /// null.
    /// </summary>
    public OriginDeck()
    {
      OnObjectCreated?.Invoke(this);
    }
    ~OriginDeck()
    {

    }

    /// <summary>
    /// Copies only ID and shares the source's Cards list object, so adding to or clearing one
    /// deck's list affects the other; a null source is ignored.
    /// </summary>
    public void CopyFrom(OriginDeck obj)
    {
      if (obj == null)
        return;

      ID = obj.ID;
      Cards = obj.Cards;
    }
    /// <summary>
    /// Builds a copy with a fresh ID from Uin.NewUIN. OriginDeck_ObjectID stays 0, so the copy is
    /// packed and serialized by value, never as a static reference. A null source leaves the
    /// default field values.
    /// </summary>
    public OriginDeck(OriginDeck obj)
    {
      if (obj == null)
        return;

      ID = Uin.NewUIN;
      Name_TagID = obj.Name_TagID;
      Description_TagID = obj.Description_TagID;
      if (obj.Cards != null)
      {
        Cards = new List<CardCost>();
        for (int i = 0; i < obj.Cards.Count; i++)
        {
          if (obj.Cards[i] != null)
          {
            // Cards registered as static objects are shared by reference; any other card is copied
            // with the CardCost copy constructor, so editing it does not touch the source deck.
            if (ClassCreator.StaticObjects.ContainsKey(obj.Cards[i].Static_ObjectID))
            {
              Cards.Add(obj.Cards[i]);
            }
            else
            {
              Cards.Add(new CardCost(obj.Cards[i]));
            }
          }
          else
          {
            Cards.Add(null);
          }
        }
      }
      else
      {
        Cards = null;
      }
    }

    /// <summary>
    /// Empties the existing list in place rather than replacing it, so any holder of the same list
    /// object sees it empty too.
    /// </summary>
    public override void Clear()
    {
      if (Cards != null)
      {
        Cards.Clear();
      }
      base.Clear();
    }

    /// <summary>
    /// All three clone methods return a new copy built by the copy constructor, differing only in
    /// their declared return type.
    /// </summary>
    public OriginDeck Clone()
    {
      return new OriginDeck(this);
    }
    public object CloneObject()
    {
      return new OriginDeck(this);
    }
    public Asset CloneParent()
    {
      return new OriginDeck(this);
    }

    /// <summary>
    /// Uses the current tick count as the pack run ID, so Pack_ID values left from earlier runs do
    /// not match and each object gets a fresh entry. UnPackObject expects the root at index 0.
    /// </summary>
    public override List<Dictionary<string, object>> PackObject()
    {
      List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();
      long pack_id = DateTime.Now.Ticks;
      Pack(ret, pack_id);
      return ret;
    }

    /// <summary>
    /// Returns a reference string such as "OriginDeck#0". A registered static deck returns its
    /// static ID after the '#'. A deck already packed in this run returns its earlier entry number.
    /// Otherwise a new dictionary is added and its number returned.
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string obj_type = this.GetType().Name;

      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
      {
        return obj_type + "#" + Static_ObjectID;
      }

      if (Pack_ID == packID)
        return obj_type + "#" + Pack_Num;

      Dictionary<string, object> Elem = new Dictionary<string, object>();
      int num = Global.AddItem(packList, Elem);

      // Set before recursing into the cards, so a card that leads back to this deck gets a
      // reference instead of a second entry.
      Pack_ID = packID;
      Pack_Num = num;

      Elem["Pack_Num"] = num;
      Elem["ID"] = ID.ToString();
      // Whether the key is written depends on the Name and Description properties being non-null,
      // but the value stored is the tag ID.
      if(Name!= null) Elem["Name"] = Name_TagID.ToString();
      if(Description!= null) Elem["Description"] = Description_TagID.ToString();

      // With a null list no "Cards" key is written; UnPack then leaves the new deck's empty list,
      // so null comes back as empty.
      if (Cards != null)
      {
        List<object> __Cards = new List<object>();

        for (int i = 0; i < Cards.Count; i++)
        {
          // Each card packs itself under the same run ID and returns its own reference string,
          // which ClassCreator.UnPack resolves later.
          __Cards.Add(((IPackable)Cards[i]).Pack(packList, Pack_ID));
        }

        Elem["Cards"] = __Cards;
      }



      return obj_type + "#" + num;
    }
    /// <summary>
    /// Returns null for a null or empty list or a null first entry; objList maps entry indexes to
    /// objects already rebuilt in this call.
    /// </summary>
    static public OriginDeck UnPackObject(List<Dictionary<string, object>> packList)
    {
      if (packList != null && packList.Count > 0 && packList[0] != null)
      {
        Dictionary<int, object> objList = new Dictionary<int, object>();
        return (OriginDeck)UnPack(packList, 0, objList);
      }
      return null;
    }
    /// <summary>
    /// An id with any bit set above the low 32 is treated as a static object ID and resolved from
    /// ClassCreator.StaticObjects, giving null if unregistered. A smaller id is an index into
    /// packList. For example, id 3 reads packList[3], or returns the object already built for 3.
    /// </summary>
    static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      if (id >> 32 != 0)
      {
        if (ClassCreator.StaticObjects.ContainsKey(id))
        {
          return ClassCreator.StaticObjects[id];
        }
      }
      else
      {
        int objID = (int)id;

        object ret = null;
        if (objList.TryGetValue(objID, out ret))
          return ret;

        if (objID < packList.Count)
        {
          OriginDeck obj = new OriginDeck();

          // Registered before reading fields so that cards referring back to this entry reuse this
          // deck instead of recursing forever.
          objList[objID] = obj;

          Dictionary<string, object> Elem = packList[objID];

          if (Elem.TryGetValue("Pack_Num", out ret))
            obj.Pack_Num = Convert.ToInt32(ret);

          if (Elem.TryGetValue("ID", out ret))
            obj.ID = Convert.ToInt64(ret);


          if (Elem.TryGetValue("Name", out ret))
            obj.Name_TagID = Convert.ToInt64(ret);

          if (Elem.TryGetValue("Description", out ret))
            obj.Description_TagID = Convert.ToInt64(ret);

          // Replaces the list with one sized to the packed references; each element is resolved
          // through ClassCreator.UnPack against the same objList.
          if (Elem.TryGetValue("Cards", out ret))
          {
            var _Cards = (List<object>)ret;

            obj.Cards = new List<CardCost>(_Cards.Count);
            for (int i = 0; i < _Cards.Count; i++)
            {
              obj.Cards.Add((CardCost)ClassCreator.UnPack(_Cards[i], packList, objList));
            }
          }


          return obj;
        }

      }
      return null;
    }

    public override void SerializeToBinFile(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }
    /// <summary>
    /// Same bytes as SerializeToBinFile, passed through CompressData before writing.
    /// </summary>
    public override void SerializeToBinFileZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBin().CompressData());
    }

    public override byte[] SerializeBin()
    {
      using (var bw = new GBufferWriter())
      {
        SerializeBin(bw);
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
    /// Writes the type name, then ID, Name_TagID and Description_TagID as int64, then the card
    /// list, with no field keys. DeserializeBin must read in exactly this order. The list is
    /// written as a count (-1 for null) and one tag per card: -1 for null, -2 plus a static ID, or
    /// the card's HashID. That HashID is followed by the card body only the first time it appears
    /// in this writer.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
      // DeserializeBin(byte[]) skips this string; DeserializeBin(GBufferReader) expects to start
      // just after it.
      bw.Write("OriginDeck");

      bw.Write(ID);
      bw.Write(Name_TagID);
      bw.Write(Description_TagID);
      if (Cards == null)
      {
        bw.Write(-1);
      }
      else
      {
        bw.Write(Cards.Count);
        for (int i = 0; i < Cards.Count; i++)
        {
          if (Cards[i] == null)
          {
            bw.Write(-1);
          }
          else if (Cards[i].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(Cards[i].Static_ObjectID);
          }
          else
          {
            int hashID = Cards[i].HashID;

            bw.Write(hashID);
            if (!bw.ContainSavedObject(hashID))
            {
              bw.AddToSaveObject(hashID);

              Cards[i].SerializeBin(bw);
            }
          }
        }
      }

    }

    public override void SerializeToBinFileVersionSafe(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
      System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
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
    /// Writes a field count, then for each field two key strings, an int placeholder and the value.
    /// After the value, the placeholder is overwritten with the end position, so a reader can jump
    /// past a field it does not know. For example, a placeholder written at position 100 is
    /// followed by an int64 value ending at 112, and the slot is patched to 112.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      int i, j;
      bw.Write("OriginDeck");

      // Must equal the number of field blocks written below; adding a field means raising this
      // count and adding a ReadField entry in the static constructor.
      bw.Write(4); // Field: count
      bw.Write(Utils.GetHash(3854986338613201393L, 8L));
      bw.Write(Utils.GetHash("ID", "long"));
      // The placeholder first holds its own position; the three lines after the value seek back,
      // store the end position and return to the end.
      i = bw.Position;
      bw.Write(i);
      bw.Write(ID);
      j = bw.Position;
      bw.Position = i;
      bw.Write(j);
      bw.Position = j;
      bw.Write(Utils.GetHash(8034326776488789977L, 8L));
      bw.Write(Utils.GetHash("Name", "long"));
      i = bw.Position;
      bw.Write(i);
      bw.Write(Name_TagID);
      j = bw.Position;
      bw.Position = i;
      bw.Write(j);
      bw.Position = j;
      bw.Write(Utils.GetHash(1699941084605888104L, 8L));
      bw.Write(Utils.GetHash("Description", "long"));
      i = bw.Position;
      bw.Write(i);
      bw.Write(Description_TagID);
      j = bw.Position;
      bw.Position = i;
      bw.Write(j);
      bw.Position = j;
      // The Cards block covers the whole list including nested card bodies, so skipping it jumps
      // past every card.
      bw.Write(Utils.GetHash(5007919654413673731L, 6884320285546867952L));
      bw.Write(Utils.GetHash("Cards", "List<CardCost>"));
      i = bw.Position;
      bw.Write(i);
      if (Cards == null)
      {
        bw.Write(-1);
      }
      else
      {
        bw.Write(Cards.Count);
        for (int i0 = 0; i0 < Cards.Count; i0++)
        {
          if (Cards[i0] == null)
          {
            bw.Write(-1);
          }
          else if (Cards[i0].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(Cards[i0].Static_ObjectID);
          }
          else
          {
            int hashID = Cards[i0].HashID;

            bw.Write(hashID);
            if (!bw.ContainSavedObject(hashID))
            {
              bw.AddToSaveObject(hashID);

              // Nested cards use their version-safe form, matching the version-safe body read by
              // the Cards entry in ReadField.
              Cards[i0].SerializeBinVersionSafe(bw);
            }
          }
        }
      }

      // Patches the Cards placeholder with the position after the last card body.
      j = bw.Position;
      bw.Position = i;
      bw.Write(j);
      bw.Position = j;


    }

    /// <summary>
    /// A missing file is ignored and the deck is left unchanged.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBin(System.IO.File.ReadAllBytes(fileName));
      }
    }
    public override void DeserializeFromBinFileZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBin(System.IO.File.ReadAllBytes(fileName).DecompressData());
      }
    }

    /// <summary>
    /// The leading type name is read and discarded without being checked.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
      using (var br = new GBufferReader(data))
      {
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

    /// <summary>
    /// Reads fields in the exact order SerializeBin writes them. A count of -1 sets Cards to null
    /// and returns. A card tag is handled as in the version-safe Cards reader, except that new
    /// cards are read with DeserializeBin. Registering a card before reading its body lets repeated
    /// tags resolve to the same instance.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
    {
      int tempid = 0;

      int count = 0;



      ID = br.ReadInt64();
      Name_TagID = br.ReadInt64();
      Description_TagID = br.ReadInt64();
      count = br.ReadInt32();
      if (count == -1)
      {
        Cards = null;
        return;
      }

      Cards = new List<CardCost>();
      for (int i = 0; i < count; i++)
      {
        tempid = br.ReadInt32();

        if (tempid == -1)
        {
          Cards.Add(null);
        }
        else if (tempid == -2)
        {
          long staticID = br.ReadInt64();
          if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
            Cards.Add((CardCost)ClassCreator.StaticObjects[staticID]);
          else
            Cards.Add(null);
        }
        else if (br.ContainReadObject(tempid))
        {
          Cards.Add((CardCost)br.GetReadObject(tempid));
        }
        else
        {
          var nobj = ClassCreator.Create(br.ReadString()) as CardCost;
          if (nobj != null)
          {
            br.AddToReadObject(tempid, nobj);

            nobj.DeserializeBin(br);
          }

          Cards.Add(nobj);
        }
      }

    }
    /// <summary>
    /// Creates a new deck, which raises OnObjectCreated, after skipping the type name, then fills
    /// it from the fixed-order layout.
    /// </summary>
    static public OriginDeck DeserializeObject(byte[] data)
    {
      using (var br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
    static public OriginDeck DeserializeObject(GBufferReader br)
    {
      OriginDeck obj = new OriginDeck();
      obj.DeserializeBin(br);
      return obj;
    }

    private delegate void DReadOriginDeckField(GBufferReader br, OriginDeck obj);
    static private Dictionary<string, DReadOriginDeckField> ReadField;
    /// <summary>
    /// Reads the field count and then each field block. Any exception is caught, its message added
    /// through Error.AddError, and false returned. Fields read before the failure keep their new
    /// values.
    /// </summary>
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      bool Res = true;
      try
      {
        int count = br.ReadInt32();

        for (int i = 0; i < count; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch(Exception ex)
      {
        Res = false;
        Error.AddError(ex.Message);
      }
        

      return Res;
    }

    /// <summary>
    /// Reads the first key, the second key and the field's end position. It tries the first key,
    /// then the second. If neither matches, it seeks to the end position, so unknown fields are
    /// skipped without breaking the rest of the read. A match on the second key still logs an error
    /// first.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string strHasn = br.ReadString();
      string name = br.ReadString();
      int position = br.ReadInt32();
      if (ReadField.ContainsKey(strHasn))
      {
        ReadField[strHasn](br, this);
      }
      else
      {
        Error.AddError($"DeserializeBinVersionSafe: HashID OriginDeck.{name} not found. Try load by hashName...");
        if (ReadField.ContainsKey(name))
        {
          ReadField[name](br, this);
        }
        else
        {
          Error.AddError($"DeserializeBinVersionSafe: HashName OriginDeck.{name} not found. Goto next field.");
          br.Position = position;
        }
      }
    }

    /// <summary>
    /// Missing files are ignored; the data is decompressed before the version-safe read.
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName).DecompressData());
      }
    }
    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (System.IO.File.Exists(fileName))
      {
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
      }
    }

    /// <summary>
    /// Skips the leading type name, then reads the version-safe body; the bool result is discarded.
    /// </summary>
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

    /// <summary>
    /// Returns the new deck even if the version-safe read failed, since the result of
    /// DeserializeBinVersionSafe is not checked.
    /// </summary>
    static public OriginDeck DeserializeObjectVersionSafe(byte[] data)
    {
      using (var br = new GBufferReader(data))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
    static public OriginDeck DeserializeObjectVersionSafe(GBufferReader br)
    {
      OriginDeck obj = new OriginDeck();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }


    /// <summary>
    /// Adds one progress unit for each item Save writes. For example, a deck with only a nonzero ID
    /// and two null cards counts 1 for the opening item, 1 for ID, and 2 for the Cards header and
    /// count. It then adds 2 for the null entries, 1 for the Cards end and 1 for the closing item,
    /// 8 in all.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue += 1;
      if (ID != 0) pc.IncMax(1);
      if (Name_TagID != 0) pc.IncMax(1);
      if (Description_TagID != 0) pc.IncMax(1);
      if (Cards != null) // CardCost(class)
      {
        pc.IncMax(1);
        pc.IncMax(1);
        for (int i0 = 0; i0 < Cards.Count; i0++)
        {
          if (Cards[i0] != null)
          {
            // A card with a nonzero CardCost_ObjectID is written as a single reference item; a
            // card seen before in pc.ObjSet also counts one, and a first-seen card counts its own
            // items recursively.
            if (Cards[i0].CardCost_ObjectID != 0)
            {
              pc.IncMax(1);
            }
            else
            {
              if (!pc.ObjSet.Contains(Cards[i0].GetHashCode()))
              {
                pc.ObjSet.Add(Cards[i0].GetHashCode());
                Cards[i0].CalcMaxSize(pc);
              }
              else
              {
                pc.IncMax(1);
              }
            }
          }
          else
            pc.IncMax(1);
        }
        pc.IncMax(1);
      }
      pc.MaxValue += 1;
    }

    /// <summary>
    /// Computes the progress maximum first when a ProgressCalc is given, builds the whole output in
    /// memory, then writes it to the file; SaveStr instead lets the saver write to the file
    /// directly.
    /// </summary>
    public override void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);

      byte[] tmp = null;
      using (FileStringSaver fsr = new FileStringSaver(prg))
      {
        // The root item carries the class ID string and this instance's hash code, cast to uint,
        // as its hash.
        Save(fsr, "OriginDeck", "277FB459800620F3", ((uint)GetHashCode()).ToString());
        tmp = fsr.ToArray();
      }
      System.IO.File.WriteAllBytes(fileName, tmp);
    }
    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null) CalcMaxSize(prg);

      using (FileStringSaver fsr = new FileStringSaver(fileName, prg))
      {
        Save(fsr, "OriginDeck", "277FB459800620F3", ((uint)GetHashCode()).ToString());
      }
    }
    /// <summary>
    /// Writes an opening 'O' item, 'P' property items and a closing 'E' item. An empty objID gives
    /// an opening item without class data, as used for nested cards. Zero scalars are omitted, so
    /// Load leaves those fields at their current values.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "277FB459800620F3", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

      if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
      if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
      if (Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
      if (Cards != null) // CardCost(class)
      {
        // The list header carries list and class markers that Load checks before reading entries;
        // a count item follows it.
        fs.Write(new FSItem('O') { Name = "Cards", FieldID = "457FB46481062503", ListType = "List", FieldType = "Class", ClassID = "5F8A04D334096CF0", Hash = ((uint)Cards.GetHashCode()).ToString() });

        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Cards.Count.ToString() });
        for (int i0 = 0; i0 < Cards.Count; i0++)
        {
          if (Cards[i0] != null)
          {
            if (Cards[i0].CardCost_ObjectID != 0)
            {
              fs.Write(new FSItem('P') { Name = $"Cards[{i0}]", StaticID = Cards[i0].CardCost_ObjectID.ToString() });
            }
            else
            {
              // The first time a card's hash code is seen it is written in full; later slots
              // holding the same card write only its hash, which Load resolves to the same
              // instance.
              if (!fs.ObjSet.Contains(Cards[i0].GetHashCode()))
              {
                fs.ObjSet.Add(Cards[i0].GetHashCode());
                Cards[i0].Save(fs, $"Cards[{i0}]", "", ((uint)Cards[i0].GetHashCode()).ToString());
              }
              else
              {
                fs.Write(new FSItem('P') { Name = $"Cards[{i0}]", Hash = ((uint)Cards[i0].GetHashCode()).ToString() });
              }
            }
          }
          else
            fs.Write(new FSItem('P') { Name = $"Cards[{i0}]", Value = "null" });
        }

        fs.Write(new FSItem('E') { Name = "Cards", FieldID = "457FB46481062503" });

      }

      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    /// <summary>
    /// A missing file leaves the deck unchanged; Load consumes items until this object's end item.
    /// </summary>
    public override void Load(string fileName, ProgressCalc prg = null)
    {
      if (System.IO.File.Exists(fileName))
      {
        using (FileStringLoader fsr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
        {
          Load(fsr);
        }
      }
    }
    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (System.IO.File.Exists(fileName))
      {
        using (FileStringLoader fsr = new FileStringLoader(fileName, prg))
        {
          Load(fsr);
        }
      }
    }
    /// <summary>
    /// Reads items until an 'E' item or the end of the file, dispatching on FieldID. Unknown
    /// FieldIDs fall through the switch and are ignored. A known scalar whose FieldType is not
    /// "Long" makes the reader skip items until the end item with that FieldID.
    /// </summary>
    public override void Load(FileStringLoader sr)
    {

      while (!sr.EndFile)
      {
        FSItem fsItem = sr.Read();
        if (fsItem.Mode == 'E')
        {
          break;
        }
        switch (fsItem.FieldID)
        {
          case "357FA9A67F0609F1": // long 
            {
              FSItem fsItemID = fsItem;
              if (fsItem.FieldType == "Long")
              {
                if ((fsItemID.Mode == 'E') && (fsItemID.FieldID == "357FA9A67F0609F1")) continue;
                ID = fsItemID.AsLong();
              }
              else
              {
                if ((fsItemID.Mode != 'E') || ((fsItemID.Mode == 'E') && (fsItemID.FieldID != "357FA9A67F0609F1")))
                  for (; ; )
                  {
                    fsItemID = sr.Read();
                    if ((fsItemID.Mode == 'E') && (fsItemID.FieldID == "357FA9A67F0609F1"))
                      break;
                    if (sr.EndFile) break;
                  }
              }

            }
            break;
          case "6F7FA9A2B20607D9": // long 
            {
              FSItem fsItemName_TagID = fsItem;
              if (fsItem.FieldType == "Long")
              {
                if ((fsItemName_TagID.Mode == 'E') && (fsItemName_TagID.FieldID == "6F7FA9A2B20607D9")) continue;
                Name_TagID = fsItemName_TagID.AsLong();
              }
              else
              {
                if ((fsItemName_TagID.Mode != 'E') || ((fsItemName_TagID.Mode == 'E') && (fsItemName_TagID.FieldID != "6F7FA9A2B20607D9")))
                  for (; ; )
                  {
                    fsItemName_TagID = sr.Read();
                    if ((fsItemName_TagID.Mode == 'E') && (fsItemName_TagID.FieldID == "6F7FA9A2B20607D9"))
                      break;
                    if (sr.EndFile) break;
                  }
              }

            }
            break;
          case "17976768E706B668": // long 
            {
              FSItem fsItemDescription_TagID = fsItem;
              if (fsItem.FieldType == "Long")
              {
                if ((fsItemDescription_TagID.Mode == 'E') && (fsItemDescription_TagID.FieldID == "17976768E706B668")) continue;
                Description_TagID = fsItemDescription_TagID.AsLong();
              }
              else
              {
                if ((fsItemDescription_TagID.Mode != 'E') || ((fsItemDescription_TagID.Mode == 'E') && (fsItemDescription_TagID.FieldID != "17976768E706B668")))
                  for (; ; )
                  {
                    fsItemDescription_TagID = sr.Read();
                    if ((fsItemDescription_TagID.Mode == 'E') && (fsItemDescription_TagID.FieldID == "17976768E706B668"))
                      break;
                    if (sr.EndFile) break;
                  }
              }

            }
            break;
          case "457FB46481062503": // List<CardCost>
            FSItem fsItemCards = fsItem;
            // Only a header with the expected list type, field type and class ID is read as a card
            // list; any other header is skipped by the loop after this block.
            if ((fsItemCards.ListType == "List") && (fsItemCards.FieldType == "Class") && (fsItemCards.ClassID == "5F8A04D334096CF0"))
            {
              fsItemCards = sr.Read(); // count
              int count;
              // A count that fails to parse gives 0; the list is filled with count null slots,
              // which entries then overwrite by index.
              int.TryParse(fsItemCards.Value, out count);
              Cards = new List<CardCost>(new CardCost[count]);

              for (int i = 0; i < count; i++)
              {
                fsItemCards = sr.Read();
                // An early end item stops the loop, leaving the remaining slots null.
                if ((fsItemCards.Mode == 'E') && (fsItemCards.FieldID == "457FB46481062503"))
                  break;
                long staticID = 0;
                if (!string.IsNullOrEmpty(fsItemCards.StaticID) && fsItemCards.StaticID != "0")
                  long.TryParse(fsItemCards.StaticID, out staticID);

                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                  Cards[i] = (CardCost)ClassCreator.StaticObjects[staticID];
                else
                {
                  uint hash = 0;
                  if (!string.IsNullOrEmpty(fsItemCards.Hash) && fsItemCards.Hash != "0")
                    uint.TryParse(fsItemCards.Hash, out hash);

                  // A hash already seen in this loader reuses that card; otherwise an item that is
                  // not a 'P' item opens a card body. That card is registered under its hash
                  // before Load, so later references resolve to it. A 'P' item that resolves to
                  // nothing, such as "null", leaves the slot null.
                  if (hash != 0 && sr.Exists(hash))
                    Cards[i] = (CardCost)sr.Objects[hash];
                  else if (fsItemCards.Mode != 'P')
                  {
                    CardCost Cost = new CardCost();
                    if (hash != 0)
                      sr.Objects[hash] = Cost;
                    Cost.Load(sr);

                    Cards[i] = Cost;
                  }
                }
              }
            }
            // Consumes items up to the Cards end item unless the last item read was that end item.
            // After a nested card's Load the last item is the card's opening item, and after a
            // zero count it is the count item, so the loop still runs.
            if (fsItemCards.Mode != 'E' || ((fsItemCards.Mode == 'E') && (fsItemCards.FieldID != "457FB46481062503")))
              for (; ; )
              {
                fsItemCards = sr.Read();
                if ((fsItemCards.Mode == 'E') && (fsItemCards.FieldID == "457FB46481062503"))
                  break;
                if (sr.EndFile) break;
              }
            break;


        } // switch - field name hash
      } // while - not end

    }


    /// <summary>
    /// Applies the object tagged "OriginDeck" only when it has fields; the parsed root is freed in
    /// finally whether or not applying throws, and any exception is rethrown.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (GStringReader gsr = new GStringReader(data))
      {
        if (gsr.RootObject != null)
        {
          var tag = gsr.RootObject.ReadObject("OriginDeck");
          try
          {
            if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
            {
              LoadMod(tag);
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            gsr.RootObject.Free();
          }
        }
      }
    }

    /// <summary>
    /// Overwrites only the scalars present in the mod. Each entry under "Cards" is handled only
    /// when it has a nonzero StaticObjectID. A card whose Static_ObjectID matches that ID gets the
    /// mod applied. Otherwise a new card is built from the entry, appended, and registered under
    /// that ID in both StaticObjects and AllStaticObjects.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if (sr == null) return;

      ReadItem tmpSr = null;
      
      if (sr.Exists("ID")) ID = sr.ReadInt64("ID"); 
      
      if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name"); 
      
      if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description"); 

      // Cards
      tmpSr = sr.ReadObject("Cards");
      if (tmpSr != null)
      {
        foreach (var item in tmpSr.Fields)
        {
          long staticID = 0;
          if (item.Value.Exists("StaticObjectID"))
            staticID = item.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            CardCost tmp = null;
            foreach (var item2 in Cards)
            {
              if(item2.Static_ObjectID == staticID)
              {
                tmp = item2;
                break;
              }
            }
            if(tmp != null)
            {
              tmp.LoadMod(item.Value);
            }
            else
            {
              if (sr.Exists("Cards"))
              {
                tmp = new CardCost();
                tmp.LoadMod(item.Value);
                Cards.Add(tmp);

                if (item.Value.Exists("StaticObjectID"))
                {
                  tmp.CardCost_ObjectID = item.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[tmp.CardCost_ObjectID] = tmp;
                  ClassCreator.AllStaticObjects[tmp.CardCost_ObjectID] = tmp;
                }
              }
            }
          }
        }
      }


    }

    public override void InitMod(string data)
    {
      using (GStringReader gsr = new GStringReader(data))
      {
        if (gsr.RootObject != null)
        {
          var tag = gsr.RootObject.ReadObject("OriginDeck");

          try
          {
            if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
              InitMod(tag);
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            gsr.RootObject.Free();
          }
        }
      }
    }

    /// <summary>
    /// Unlike LoadMod, changes no scalars and never adds cards; only existing cards whose
    /// Static_ObjectID matches an entry's StaticObjectID receive InitMod.
    /// </summary>
    public override void InitMod(ReadItem sr)
    {
      if (sr == null) return;

      ReadItem tmpSr = null;
      
      // Cards
      tmpSr = sr.ReadObject("Cards");
      if (tmpSr != null)
      {
        foreach (var item in tmpSr.Fields)
        {
          long staticID = 0;
          if (item.Value.Exists("StaticObjectID"))
            staticID = item.Value.ReadInt64("StaticObjectID");
          if (staticID != 0)
          {
            CardCost tmp = null;
            foreach (var item2 in Cards)
            {
              if (item2.Static_ObjectID == staticID)
              {
                tmp = item2;
                break;
              }
            }
            if (tmp != null)
            {
              tmp.InitMod(item.Value);
            }
          }
        }
      }

    }


    /// <summary>
    /// An empty tag name falls back to "OriginDeck", the name Deserialize also defaults to.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if (tag_name == "") tag_name = $"OriginDeck";
      using (var sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    /// <summary>
    /// Writes a ClassID field that Deserialize checks before reading. Unlike Save, it writes the
    /// scalars even when zero. A card with a nonzero CardCost_ObjectID is written as an ObjectID
    /// field. Any other card gets a Hash field and, the first time its hash code is seen in this
    /// writer, a nested body. A null slot writes nothing, and Deserialize leaves it null.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = $"OriginDeck";

      if (sw == null)
        sw = new GStringWriter();


      sw.WriteObject(tag_name);

      sw.WriteField("ClassID", 2846191786014417139);
      sw.WriteField("ID", ID);

      sw.WriteField("Name", Name_TagID);

      sw.WriteField("Description", Description_TagID);

      if (Cards != null) // CardCost(class)
      {
        sw.WriteObject("Cards");
        sw.WriteField("Count", Cards.Count);
        for (int i0 = 0; i0 < Cards.Count; i0++)
        {
          if (Cards[i0] != null)
          {
            if (Cards[i0].CardCost_ObjectID != 0)
            {
              sw.WriteField($"Cards[{i0}].ObjectID", Cards[i0].CardCost_ObjectID);
            }
            else
            {
              sw.WriteField($"Cards[{i0}].Hash", Cards[i0].GetHashCode());
              if (!sw.ObjSet.Contains(Cards[i0].GetHashCode()))
              {
                Cards[i0].Serialize(sw, $"Cards[{i0}]");
                sw.ObjSet.Add(Cards[i0].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Cards");
      }


      sw.WriteEndObject(tag_name);
    }
    /// <summary>
    /// Returns null when the tag is missing or has no fields. With a non-matching ClassID it still
    /// returns a new deck, just left unfilled. The root is freed in finally and exceptions are
    /// rethrown.
    /// </summary>
    static public OriginDeck Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = $"OriginDeck";

      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          var tag = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (tag != null && tag.Fields != null && tag.Fields.Count > 0)
            {
              OriginDeck obj = new OriginDeck();
              if (tag.ReadInt64("ClassID") == 2846191786014417139)
                obj.Deserialize(tag, isStatic);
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

    /// <summary>
    /// Resets Cards to an empty list first, so a null item or a missing "Cards" object leaves an
    /// empty list. With isStatic, the StaticObjectID is stored and added to AllStaticObjects only
    /// if that ID is not already present, so the first registration stays.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      Cards = new List<CardCost>();
      if (sr != null)
      {
        int hash = 0;
        long staticID = 0;
        int count = 0;
        ReadItem _sr = null;

        if (sr.Exists("StaticObjectID") && isStatic)
        {
          OriginDeck_ObjectID = sr.ReadInt64("StaticObjectID");
          if (OriginDeck_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(OriginDeck_ObjectID))
          {
            ClassCreator.AllStaticObjects[OriginDeck_ObjectID] = this;
          }
        }


        ID = sr.ReadInt64("ID");

        Name_TagID = sr.ReadInt64("Name");

        Description_TagID = sr.ReadInt64("Description");

        _sr = sr.ReadObject("Cards");
        if (_sr != null)
        {
          // The list gets count null slots. An ObjectID entry resolves from StaticObjects, leaving
          // null if unregistered. A Hash entry reuses the object already registered with the
          // shared StringReader. Otherwise a new card is read from the nested "Cards[i]" object
          // and then registered under its hash.
          count = _sr.ReadInt32("Count");
          Cards = new List<CardCost>(new CardCost[count]);
          for (int i = 0; i < count; i++)
          {
            if (_sr.Exists($"Cards[{i}].ObjectID"))
            {
              staticID = _sr.ReadInt64($"Cards[{i}].ObjectID");
              if (staticID !=0 && ClassCreator.StaticObjects.ContainsKey(staticID))
              {
                Cards[i] = (CardCost)ClassCreator.StaticObjects[staticID];
              }
            }
            else if(_sr.Exists($"Cards[{i}]") || _sr.Exists($"Cards[{i}].Hash"))
            {
              hash = _sr.ReadInt32($"Cards[{i}].Hash");
              if (hash != 0 && _sr.StringReader.Exists(hash))
              {
                Cards[i] = (CardCost)_sr.StringReader.Objects[hash];
              }
              else
              {
                Cards[i] = new CardCost();
                var data = _sr.ReadObject($"Cards[{i}]");

                Cards[i].Deserialize(data, isStatic);
                // Registered after its body is read, so for example if Cards[0] and Cards[1] both
                // carry hash 77 and only Cards[0] has a body, slot 1 gets the same instance.
                if (hash != 0)
                  _sr.StringReader.Objects[hash] = Cards[i];
              }
            }
          }
        }


      }
    }

  }
}
