/*
 * Models one conversation entry: an ID, tag IDs for name, description, question and answer text,
 * and a link to a CampaignMap. It moves that entry through a pack list of dictionaries, two binary
 * layouts, an item-based save and load, mod text and a tagged string format. Question and Answer
 * look their tag IDs up in TagValues, and a replaceable callback can rewrite the result. The
 * binary and string writers record UnlockingChapter as absent, as a static object ID, or as an
 * inline object keyed by a hash, so a map shared by several owners is written once and later
 * references reuse it. DeserializeFieldVersionSafe depends on the static ReadField table, so the
 * field hashes that SerializeBinVersionSafe writes must match its keys.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
  public class SpireConversation : Asset, IPackable, IClonable
  {
    /// <summary>
    /// Invoked with each instance built by the parameterless constructor, so subscribers also see
    /// objects created by UnPack and the DeserializeObject helpers.
    /// </summary>
    public static Action<SpireConversation> OnObjectCreated;
    /// <summary>
    /// Index of this object's dictionary in the pack list from the last Pack call; it means
    /// something only while Pack_ID equals that call's packID.
    /// </summary>
    public int Pack_Num;
    /// <summary>
    /// Identifier of the pack run that last added this object; Pack compares it with the current
    /// run to detect an object already in the list, which also ends reference cycles.
    /// </summary>
    public long Pack_ID;
    /// <summary>
    /// Returned by Static_ObjectID; Deserialize sets it only when isStatic is true, and a nonzero
    /// value registered in StaticObjects makes Pack emit a reference instead of the fields.
    /// </summary>
    public long SpireConversation_ObjectID;
    private delegate void DReadSpireConversationField(GBufferReader br, SpireConversation obj);
    /// <summary>
    /// Maps field hashes read by DeserializeFieldVersionSafe to reader delegates. Each field is
    /// stored under two keys, one hashed from its name and type and one from two numeric constants,
    /// so either of the two hashes written per field can find it.
    /// </summary>
    private static Dictionary<string, DReadSpireConversationField> ReadField;
    /// <summary>
    /// Текст вопроса
    /// </summary>
    /// <value>The question.</value>
    public DOnGetTagValue<SpireConversation> OnGetTag_Question;
    /// <summary>
    /// The tag ID, not the resolved text, is what the storage methods write and read.
    /// </summary>
    public long Question_TagID;

    public string Question
    {
      get
      {
        // With no callback the raw tag text is returned; with one, the callback receives this
        // object and the raw text, and its return value replaces the text.
        return OnGetTag_Question == null ? TagValues.GetValue(Question_TagID) : OnGetTag_Question(this, TagValues.GetValue(Question_TagID));
      }
    }

    /// <summary>
    /// Текст ответа т.е. капли речи
    /// </summary>
    /// <value>The answer.</value>
    public DOnGetTagValue<SpireConversation> OnGetTag_Answer;
    public long Answer_TagID;

    public string Answer
    {
      get
      {
        return OnGetTag_Answer == null ? TagValues.GetValue(Answer_TagID) : OnGetTag_Answer(this, TagValues.GetValue(Answer_TagID));
      }
    }

    /// <summary>
    /// В какой главе разблокируется
    /// </summary>
    /// <value>The unlocking chapter.</value>
    public CampaignMap UnlockingChapter;

    public override string EditorObjectName { get; set; }

    /// <summary>
    /// static ObjectID
    /// </summary>
    /// <returns>The object ID.</returns>
    public override long Static_ObjectID
    {
      get
      {
        return SpireConversation_ObjectID;
      }
    }

    #region Constructors

    /// <summary>
    /// Runs once per type. Each chained assignment stores the same delegate under both keys.
    /// </summary>
    static SpireConversation()
    {
      ReadField = new Dictionary<string, DReadSpireConversationField>();
      ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(0x357FA9A67F0609F1L, 8L)] = delegate(GBufferReader br, SpireConversation obj)
        {
        obj.ID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(0x6F7FA9A2B20607D9L, 8L)] = delegate(GBufferReader br, SpireConversation obj)
        {
        obj.Name_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(0x17976768E706B668L, 8L)] = delegate(GBufferReader br, SpireConversation obj)
        {
        obj.Description_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("Question", "long")] = ReadField[Utils.GetHash(0x37BD0F85EF13BC25L, 8L)] = delegate(GBufferReader br, SpireConversation obj)
        {
        obj.Question_TagID = br.ReadInt64();
      };
      ReadField[Utils.GetHash("Answer", "long")] = ReadField[Utils.GetHash(0x2FBD0F8A6D13BDCBL, 8L)] = delegate(GBufferReader br, SpireConversation obj)
        {
        obj.Answer_TagID = br.ReadInt64();
      };
      // Follows the marker scheme of SerializeBinVersionSafe: -1 means null, -2 means an Int64
      // static ID follows, and any other value is the map's object hash.
      ReadField[Utils.GetHash("UnlockingChapter", "CampaignMap")] = ReadField[Utils.GetHash(0x07D66742C507F98CL, 0x2E29DF12740250A6L)] = delegate(GBufferReader br, SpireConversation obj)
        {
        int hash = 0;
        hash = br.ReadInt32();
        if (hash == -1)
        {
          obj.UnlockingChapter = null;
        } else if (hash == -2)
        {
          long num;
          num = br.ReadInt64();
          // A zero ID or one missing from StaticObjects gives null instead of an exception.
          if (num != 0L && ClassCreator.StaticObjects.ContainsKey(num))
          {
            obj.UnlockingChapter = (CampaignMap)ClassCreator.StaticObjects[num];
          } else
          {
            obj.UnlockingChapter = null;
          }
        } else
        {
          // A hash already met in this stream means the map's body appeared earlier, so the same
          // instance is reused and nothing more is read for it.
          if (br.ContainReadObject(hash))
          {
            obj.UnlockingChapter = (CampaignMap)br.GetReadObject(hash);
          } else
          {
            // A class name precedes the inline body and picks the type. The new map is registered
            // under the hash before its body is read, so references back to it from inside that
            // body resolve to this instance. The body is read with DeserializeBinVersionSafe to
            // match how the writer wrote it.
            obj.UnlockingChapter = ClassCreator.Create(br.ReadString()) as CampaignMap;
            if (obj.UnlockingChapter != null)
            {
              br.AddToReadObject(hash, obj.UnlockingChapter);
              obj.UnlockingChapter.DeserializeBinVersionSafe(br);
            }
          }
        }
      };
    }

    /// <summary>
    /// UnPack, DeserializeObject and DeserializeObjectVersionSafe create instances through here, so
    /// OnObjectCreated fires before their fields are filled.
    /// </summary>
    public SpireConversation()
    {
      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }

    public override void GetFieldList(List<object> list, bool goInDeep = false)
    {
      // Always passes false for goInDeep, while GetAbilityFieldList forwards the caller's value.
      base.GetFieldList(list, false);
    }

    public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
      base.GetAbilityFieldList(list, goInDeep);
    }

    ~SpireConversation()
    {
    }

    /// <summary>
    /// CopyFrom
    /// </summary>
    /// <param name="obj">SpireConversation object</param>
    public void CopyFrom(SpireConversation obj)
    {
      // Copies only ID and the UnlockingChapter reference; the tag IDs keep their current values,
      // and a null source leaves this object unchanged.
      if (obj == null)
        return;
      ID = obj.ID;
      UnlockingChapter = obj.UnlockingChapter;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LogicEngine.SpireConversation"/> class for clone operation
    /// </summary>
    /// <param name="obj">A SpireConversation object to clone</param>
    public SpireConversation(SpireConversation obj)
    {
      // A null source leaves a blank instance. The copy gets a fresh ID from Uin.NewUIN and shares
      // the source's UnlockingChapter instance instead of cloning it. The parameterless
      // constructor is not chained, so its OnObjectCreated call does not run here.
      if (obj == null)
        return;
      ID = Uin.NewUIN;
      Name_TagID = obj.Name_TagID;
      Description_TagID = obj.Description_TagID;
      Question_TagID = obj.Question_TagID;
      Answer_TagID = obj.Answer_TagID;
      if (obj.UnlockingChapter != null)
      {
        if (ClassCreator.StaticObjects.ContainsKey(obj.UnlockingChapter.Static_ObjectID))
        
        UnlockingChapter = obj.UnlockingChapter;
        else
        UnlockingChapter = obj.UnlockingChapter;
        
      } else
      {
        UnlockingChapter = null;
      }
    }

    #endregion

    #region Functions

    public override void Clear()
    {
      UnlockingChapter.Clear();
      base.Clear ();
    }

    /// <summary>
    /// Clone, CloneObject and CloneParent all go through the copy constructor, so each result has a
    /// new ID and the same UnlockingChapter instance.
    /// </summary>
    public SpireConversation Clone()
    {
      return new SpireConversation(this);
    }

    public object CloneObject()
    {
      return new SpireConversation(this);
    }

    public Asset CloneParent()
    {
      return new SpireConversation(this);
    }

    /// <summary>
    /// Starts a pack run whose ID is the current tick count, so objects packed in an earlier run
    /// carry a different Pack_ID and are added again. UnPackObject starts rebuilding at entry 0, so
    /// the root must be the first entry added.
    /// </summary>
    public override List<Dictionary<string, object>> PackObject()
    {
      var  packList = new List<Dictionary<string, object>>();
      long packID = DateTime.Now.Ticks;
      Pack(packList, packID);
      return packList;
    }

    /// <summary>
    /// Returns a reference string: the class name, '#', then either the static ID or the entry
    /// index. Only the first visit in a run adds a dictionary, so shared or cyclic references yield
    /// one entry. For example, if this object took index 3, a second call with the same packID
    /// returns "SpireConversation#3".
    /// </summary>
    public override object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string className = GetType().Name;
      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
      {
        return className + "#" + Static_ObjectID;
      }
      if (Pack_ID == packID)
      {
        return className + "#" + Pack_Num;
      }
      var  cd = new Dictionary<string, object>();
      int pack_num = Global.AddItem(packList, cd);
      // Pack_ID and Pack_Num are stored before the map is packed, so a cycle that leads back here
      // returns the reference instead of recursing.
      Pack_ID = packID;
      Pack_Num = pack_num;
      cd["Pack_Num"] = pack_num;
      // Numbers are stored as decimal strings; UnPack converts them back with Convert.ToInt64.
      cd["ID"] = ID.ToString();
      // Each tag ID is written only when its resolved text is non-null, so the check goes through
      // TagValues and any callback, not through the ID itself.
      if (Name != null)
        cd["Name"] = Name_TagID.ToString();
      if (Description != null)
        cd["Description"] = Description_TagID.ToString();
      if (Question != null)
        cd["Question"] = Question_TagID.ToString();
      if (Answer != null)
        cd["Answer"] = Answer_TagID.ToString();
      // The map stores its own reference string here, produced in the same run so shared maps are
      // not duplicated.
      if (UnlockingChapter != null)
        cd["UnlockingChapter"] = UnlockingChapter.Pack(packList, packID);
      return className + "#" + pack_num;
    }

    public static SpireConversation UnPackObject(List<Dictionary<string, object>> packList)
    {
      // A null or empty list, or a null first entry, gives null; otherwise rebuilding starts at
      // entry 0 with an empty cache of rebuilt objects.
      if (packList == null || packList.Count <= 0 || packList[0] == null)
        return null;
      var  objList = new Dictionary<int, object>();
      return (SpireConversation)UnPack(packList, 0, objList);
    }

    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      // An id with any bit set in its upper 32 bits is a static object ID, which is only looked up
      // and never built. For example 5 selects entry 5, while 1L << 32 is looked up in
      // ClassCreator.StaticObjects and gives null if it is absent.
      if ((id >> 32) != 0L)
      {
        if (ClassCreator.StaticObjects.ContainsKey(id))
        {
          return ClassCreator.StaticObjects[id];
        }
        return null;
      }
      int pack_num = (int)id;

      {
        // Entries already rebuilt in this call tree come from objList, so shared references map to
        // one instance.
        if (objList.TryGetValue(pack_num, out object obj))
          return obj;
      }

      // An index past the end of the list gives null.
      if (pack_num >= packList.Count)
        return null;
      var cd = packList[pack_num];
      SpireConversation spireConversation = new SpireConversation();
      // Cached before its fields are read, so a cycle through UnlockingChapter back to this entry
      // gets this same instance.
      objList[pack_num] = spireConversation;

      {
        if (cd.TryGetValue("Pack_Num", out object obj))
          spireConversation.Pack_Num = (int)Convert.ToInt32(obj);
        if (cd.TryGetValue("ID", out obj))
          spireConversation.ID = (long)Convert.ToInt64(obj);
        if (cd.TryGetValue("Name", out obj))
          spireConversation.Name_TagID = (long)Convert.ToInt64(obj);
        if (cd.TryGetValue("Description", out obj))
          spireConversation.Description_TagID = (long)Convert.ToInt64(obj);
        if (cd.TryGetValue("Question", out obj))
          spireConversation.Question_TagID = (long)Convert.ToInt64(obj);
        if (cd.TryGetValue("Answer", out obj))
          spireConversation.Answer_TagID = (long)Convert.ToInt64(obj);
        // The value is the reference string that Pack stored; it is passed to ClassCreator.UnPack
        // with the same list and cache.
        if (cd.TryGetValue("UnlockingChapter", out obj))
          spireConversation.UnlockingChapter = (CampaignMap)ClassCreator.UnPack(obj, packList, objList);
      }
      return spireConversation;
    }

    // ---------------------------------- Serialization with Binary format without full version control -----------------
    public override void SerializeToBinFile(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBin());
    }

    public override void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }

    /// <summary>
    /// Writes into a new GBufferWriter and returns its bytes; the Zip variants compress those same
    /// bytes with Utils.CompressData.
    /// </summary>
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
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Layout: the class name, five Int64 values in fixed order (ID and the Name, Description,
    /// Question and Answer tag IDs), then an Int32 marker for the map.
    /// DeserializeBin(GBufferReader) reads the same order with no field markers, so the two must
    /// change together.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
    {
      var  className = "SpireConversation";
      bw.Write(className); // Для гарантии соответствия загружаемого класса
      bw.Write(ID);
      bw.Write(Name_TagID);
      bw.Write(Description_TagID);
      bw.Write(Question_TagID);
      bw.Write(Answer_TagID);
      // -1 marks null, -2 is followed by the Int64 static ID, and any other value is the map's
      // HashID. The map's body follows only the first time that hash is written to this writer;
      // later references are just the hash.
      if (UnlockingChapter == null)
      {
        bw.Write(-1);
      } else if (UnlockingChapter.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(UnlockingChapter.Static_ObjectID);
      } else
      {
        var hashCode = UnlockingChapter.HashID;
        bw.Write(hashCode);
        if (!bw.ContainSavedObject(hashCode))
        {
          bw.AddToSaveObject(hashCode);
          UnlockingChapter.SerializeBin(bw);
        }
      }
    }

    // ---------------------- And with version control --------------------------------
    public override void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }

    public override void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Writes the class name, a field count, then for each field two hash strings, an Int32 slot
    /// and the value. The slot first holds its own position and is then overwritten with the
    /// position after the value, so a reader that does not know the field can jump to its end.
    /// </summary>
    public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
      var  className = "SpireConversation";
      // Must equal the number of field blocks written below, because DeserializeBinVersionSafe
      // loops exactly this many times.
      int fieldCount = 6; // Количество полей, которые всегда будут записаны
      bw.Write(className); // Для гарантии соответствия загружаемого класса
      bw.Write(fieldCount);
      string fieldHash;
      int seekPos, pos;
      fieldHash = Utils.GetHash(0x357FA9A67F0609F1L, 8L);
      bw.Write(fieldHash);
      fieldHash = Utils.GetHash("ID", "long");
      bw.Write(fieldHash); // Start of field into stream
      // Assuming four-byte Int32 and eight-byte Int64 writes: if the slot starts at 40, ID is
      // written from 44 to 52, so 52 is written back at 40 and writing resumes at 52.
      seekPos = bw.Position;
      bw.Write(seekPos); // For directly seek
      bw.Write(ID);
      pos = bw.Position;
      bw.Position = seekPos;
      bw.Write(pos);
      bw.Position = pos; // End of field into stream
      fieldHash = Utils.GetHash(0x6F7FA9A2B20607D9L, 8L);
      bw.Write(fieldHash);
      fieldHash = Utils.GetHash("Name", "long");
      bw.Write(fieldHash); // Start of field into stream
      seekPos = bw.Position;
      bw.Write(seekPos); // For directly seek
      bw.Write(Name_TagID);
      pos = bw.Position;
      bw.Position = seekPos;
      bw.Write(pos);
      bw.Position = pos; // End of field into stream
      fieldHash = Utils.GetHash(0x17976768E706B668L, 8L);
      bw.Write(fieldHash);
      fieldHash = Utils.GetHash("Description", "long");
      bw.Write(fieldHash); // Start of field into stream
      seekPos = bw.Position;
      bw.Write(seekPos); // For directly seek
      bw.Write(Description_TagID);
      pos = bw.Position;
      bw.Position = seekPos;
      bw.Write(pos);
      bw.Position = pos; // End of field into stream
      fieldHash = Utils.GetHash(0x37BD0F85EF13BC25L, 8L);
      bw.Write(fieldHash);
      fieldHash = Utils.GetHash("Question", "long");
      bw.Write(fieldHash); // Start of field into stream
      seekPos = bw.Position;
      bw.Write(seekPos); // For directly seek
      bw.Write(Question_TagID);
      pos = bw.Position;
      bw.Position = seekPos;
      bw.Write(pos);
      bw.Position = pos; // End of field into stream
      fieldHash = Utils.GetHash(0x2FBD0F8A6D13BDCBL, 8L);
      bw.Write(fieldHash);
      fieldHash = Utils.GetHash("Answer", "long");
      bw.Write(fieldHash); // Start of field into stream
      seekPos = bw.Position;
      bw.Write(seekPos); // For directly seek
      bw.Write(Answer_TagID);
      pos = bw.Position;
      bw.Position = seekPos;
      bw.Write(pos);
      bw.Position = pos; // End of field into stream
      fieldHash = Utils.GetHash(0x07D66742C507F98CL, 0x2E29DF12740250A6L);
      bw.Write(fieldHash);
      fieldHash = Utils.GetHash("UnlockingChapter", "CampaignMap");
      bw.Write(fieldHash); // Start of field into stream
      seekPos = bw.Position;
      bw.Write(seekPos); // For directly seek
      // Same marker scheme as SerializeBin, but an inline map is written with its own
      // SerializeBinVersionSafe, so the whole subtree can be read field by field.
      if (UnlockingChapter == null)
      {
        bw.Write(-1);
      } else if (UnlockingChapter.Static_ObjectID != 0)
      {
        bw.Write(-2);
        bw.Write(UnlockingChapter.Static_ObjectID);
      } else
      {
        var hashCode = UnlockingChapter.HashID;
        bw.Write(hashCode);
        if (!bw.ContainSavedObject(hashCode))
        {
          bw.AddToSaveObject(hashCode);
          UnlockingChapter.SerializeBinVersionSafe(bw);
        }
      }
      pos = bw.Position;
      bw.Position = seekPos;
      bw.Write(pos);
      bw.Position = pos; // End of field into stream
    }

    // ---------------------- Deserialization without version control ----------------------
    public override void DeserializeFromBinFile(string fileName)
    {
      // A missing file leaves the object unchanged; the same holds for the other file readers
      // below.
      if (File.Exists(fileName))
        DeserializeBin(File.ReadAllBytes(fileName));
    }

    public override void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }

    public override void DeserializeBin(byte[] data)
    {
      using (var br = new GBufferReader(data, 0))
      {
        // Skips the leading class name without checking it, because DeserializeBin(GBufferReader)
        // starts at ID.
        br.ReadString();
        DeserializeBin(br);
      }
    }

    public override void DeserializeBinZip(byte[] data)
    {
      using (var br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    public override void DeserializeBin(GBufferReader br)
    {
      int hash = 0;
      ID = br.ReadInt64();
      Name_TagID = br.ReadInt64();
      Description_TagID = br.ReadInt64();
      Question_TagID = br.ReadInt64();
      Answer_TagID = br.ReadInt64();
      // Marker as written by SerializeBin: -1 null, -2 static ID, otherwise the map's hash.
      hash = br.ReadInt32();
      if (hash == -1)
      {
        UnlockingChapter = null;
      } else if (hash == -2)
      {
        long id;
        id = br.ReadInt64();
        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
        {
          UnlockingChapter = (CampaignMap)ClassCreator.StaticObjects[id];
        } else
        {
          UnlockingChapter = null;
        }
      } else
      {
        if (br.ContainReadObject(hash))
        {
          UnlockingChapter = (CampaignMap)br.GetReadObject(hash);
        } else
        {
          // The class name written before the inline body selects the type through
          // ClassCreator.Create. The map is registered under the hash before its body is read, so
          // back-references inside it resolve to this instance.
          UnlockingChapter = ClassCreator.Create(br.ReadString()) as CampaignMap;
          if (UnlockingChapter != null)
          {
            br.AddToReadObject(hash, UnlockingChapter);
            UnlockingChapter.DeserializeBin(br);
          }
        }
      }
    }

    /// <summary>
    /// Десериализует строку в объект (статическая функция)
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="data">Строка с сериализованными данными</param>
    public static SpireConversation DeserializeObject(byte[] data)
    {
      using (var br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObject(br);
      }
    }

    public static SpireConversation DeserializeObject(GBufferReader br)
    {
      // The instance is created before reading, so OnObjectCreated fires on an object whose fields
      // are still defaults.
      var  obj = new SpireConversation();
      obj.DeserializeBin(br);
      return obj;
    }

    // ------------ And with version control -----------------
    public override bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // Reads the field count, then that many field blocks. An exception ends the reading, is
      // recorded through Error.AddError and makes the result false, and fields already read keep
      // their new values.
      bool result = true;
      try
      {
        int fieldCount = br.ReadInt32();
        for (int i = 0; i < fieldCount; ++i)
        {
          DeserializeFieldVersionSafe(br);
        }
      } catch (Exception ex)
      {
        result = false;
        Error.AddError(ex.Message, "");
      }
      return result;
    }

    /// <summary>
    /// Tries the first hash, then the second. A field known under neither is skipped by jumping to
    /// the end position stored in its slot. For a known field the slot is not used, so each
    /// delegate must consume exactly what the writer wrote.
    /// </summary>
    void DeserializeFieldVersionSafe(GBufferReader br)
    {
      string fieldIDName = br.ReadString();
      string hashFieldName = br.ReadString();
      int seekPos = br.ReadInt32();
      if (ReadField.ContainsKey(fieldIDName))
      {
        ReadField[fieldIDName](br, this);
      } else
      {
        // This message is recorded whenever the first hash misses, even if the second hash then
        // succeeds.
        Error.AddError("DeserializeBinVersionSafe: HashID SpireConversation." + hashFieldName + " not found. Try load by hashName...", "");
        if (ReadField.ContainsKey(hashFieldName))
        {
          ReadField[hashFieldName](br, this);
        } else
        {
          Error.AddError("DeserializeBinVersionSafe: HashName SpireConversation." + hashFieldName + " not found. Goto next field.", "");
          br.Position = seekPos;
        }
      }
    }

    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }

    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }

    public override void DeserializeBinVersionSafe(byte[] data)
    {
      using (var br = new GBufferReader(data, 0))
      {
        // Skips the class name, since DeserializeBinVersionSafe(GBufferReader) begins at the field
        // count.
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }

    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
      using (var br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }

    /// <summary>
    /// Десериализует строку в объект (статическая функция)
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="data">Строка с сериализованными данными</param>
    public static SpireConversation DeserializeObjectVersionSafe(byte[] data)
    {
      using (var br = new GBufferReader(data, 0))
      {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }

    public static SpireConversation DeserializeObjectVersionSafe(GBufferReader br)
    {
      var  obj = new SpireConversation();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }

    /// <summary>
    /// Mirrors the items Save writes: one direct MaxValue step for the start item and one for the
    /// end item, and an IncMax(1) call for each nonzero field. For example, with only ID and
    /// Question nonzero and no map, the two direct increments come with two IncMax(1) calls.
    /// </summary>
    public override void CalcMaxSize(ProgressCalc pc)
    {
      pc.MaxValue++;
      if (ID != 0)
        pc.IncMax(1);
      if (Name_TagID != 0)
        pc.IncMax(1);
      if (Description_TagID != 0)
        pc.IncMax(1);
      if (Question_TagID != 0)
        pc.IncMax(1);
      if (Answer_TagID != 0)
        pc.IncMax(1);
      if (UnlockingChapter != null)
      {
        // Matches the three branches of Save: a static map counts as one reference item, an unseen
        // map is recursed into and remembered by hash code, and a map seen before counts as one
        // reference item.
        if (UnlockingChapter.CampaignMap_ObjectID != 0)
        {
          pc.IncMax(1);
        } else if (!pc.ObjSet.Contains(UnlockingChapter.GetHashCode()))
        {
          pc.ObjSet.Add(UnlockingChapter.GetHashCode());
          UnlockingChapter.CalcMaxSize(pc);
        } else// Уже сериализован, пишем ссылку
        {
          pc.IncMax(1);
        }
      }
      pc.MaxValue++;
    }

    public override void Save(string fileName, ProgressCalc prg = null)
    {
      // The maximum is computed only when a progress object is given.
      if (prg != null)
        CalcMaxSize(prg);
      byte[] fileResult = null;
      // Builds the whole output in memory and writes the file in one call; SaveStr instead hands
      // the file name to FileStringSaver.
      using (var fs = new FileStringSaver(prg))
      {
        // The root uses the class ID string as its objID and its own hash code, taken as unsigned,
        // as objHash.
        Save(fs, "SpireConversation", "27BD0F79F613B93F", ((uint)GetHashCode()).ToString());
        fileResult = fs.ToArray();
      }
      File.WriteAllBytes(fileName, fileResult);
    }

    public override void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);
      using (var fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "SpireConversation", "27BD0F79F613B93F", ((uint)GetHashCode()).ToString());
      }
    }

    /// <summary>
    /// Emits an 'O' start item, a 'P' item for each nonzero field, and an 'E' end item. The start
    /// item carries the class and field IDs only when objID is not empty. Zero values are not
    /// written, so Load leaves those fields as they were.
    /// </summary>
    public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      if (objID != "")
        fs.Write(new FSItem('O')
        {
          Name = objName,
          FieldType = "Class",
          ClassID = "27BD0F79F613B93F",
          FieldID = objID,
          KeyValue = key,
          Hash = objHash
        });
      else
        fs.Write(new FSItem('O')
        {
          Name = objName,
          KeyValue = key,
          Hash = objHash
        });
      if (ID != 0)
        fs.Write(new FSItem('P')
        {
          Name = "ID",
          FieldType = "Long",
          FieldID = "357FA9A67F0609F1",
          Value = ID.ToString()
        });
      if (Name_TagID != 0)
        fs.Write(new FSItem('P')
        {
          Name = "Name",
          FieldType = "Long",
          FieldID = "6F7FA9A2B20607D9",
          Value = Name_TagID.ToString()
        });
      if (Description_TagID != 0)
        fs.Write(new FSItem('P')
        {
          Name = "Description",
          FieldType = "Long",
          FieldID = "17976768E706B668",
          Value = Description_TagID.ToString()
        });
      if (Question_TagID != 0)
        fs.Write(new FSItem('P')
        {
          Name = "Question",
          FieldType = "Long",
          FieldID = "37BD0F85EF13BC25",
          Value = Question_TagID.ToString()
        });
      if (Answer_TagID != 0)
        fs.Write(new FSItem('P')
        {
          Name = "Answer",
          FieldType = "Long",
          FieldID = "2FBD0F8A6D13BDCB",
          Value = Answer_TagID.ToString()
        });
      // The map is written as a static ID when CampaignMap_ObjectID is nonzero, inline on its
      // first appearance in this saver (tracked by hash code in ObjSet), and as a hash-only
      // reference after that.
      if (UnlockingChapter != null)
      {
        if (UnlockingChapter.CampaignMap_ObjectID != 0)
        {
          fs.Write(new FSItem('P')
          {
            Name = "UnlockingChapter",
            ClassID = "2E29DF12740250A6",
            FieldType = "Class",
            FieldID = "07D66742C507F98C",
            StaticID = UnlockingChapter.CampaignMap_ObjectID.ToString()
          });
        } else if (!fs.ObjSet.Contains(UnlockingChapter.GetHashCode()))
        {
          // The hash is recorded before recursing, so a cycle back to this map writes a reference
          // instead of recursing again.
          fs.ObjSet.Add(UnlockingChapter.GetHashCode());
          UnlockingChapter.Save(fs, "UnlockingChapter", "07D66742C507F98C", ((uint)UnlockingChapter.GetHashCode()).ToString());
        } else
        {
          fs.Write(new FSItem('P')
          {
            Name = "UnlockingChapter",
            Hash = ((uint)UnlockingChapter.GetHashCode()).ToString(),
            ClassID = "2E29DF12740250A6",
            FieldType = "Class",
            FieldID = "07D66742C507F98C"
          });
        }
      }
      fs.Write(new FSItem('E')
      {
        Name = objName,
        FieldID = objID
      });
    }

    public override void Load(string fileName, ProgressCalc prg = null)
    {
      // Returns without changes if the file does not exist.
      if (!File.Exists(fileName))
        return;
      using (var  fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
      {
        Load(fs);
      }
    }

    public override void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (!File.Exists(fileName))
        return;
      using (var  fs = new FileStringLoader(fileName, prg))
      {
        Load(fs);
      }
    }

    public override void Load(FileStringLoader sr)
    {
      // Reads items until an 'E' item or the end of input and dispatches on FieldID; items with
      // any other FieldID are ignored.
      while (!sr.EndFile)
      { 
        FSItem item = sr.Read();
        if (item.Mode == 'E')// end mark
        {
          return;
        }
        switch (item.FieldID)
        {
          case "357FA9A67F0609F1":
            {
              // A matching field type is read from this item; otherwise items are read until an
              // 'E' item with this field ID, which discards a block of unexpected type.
              if (item.FieldType == "Long")
              {
                FSItem item2 = item;
                if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID != "357FA9A67F0609F1"))
                {
                  ID = (long)item2.AsLong();
                }
              } else if (item.Mode != 'E' || !(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1"))
              {
                do
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "357FA9A67F0609F1"))
                    break;
                } while (!sr.EndFile);
              }
              break;
            }
          case "6F7FA9A2B20607D9":
            {
              if (item.FieldType == "Long")
              {
                FSItem item2 = item;
                if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID != "6F7FA9A2B20607D9"))
                {
                  Name_TagID = (long)item2.AsLong();
                }
              } else if (item.Mode != 'E' || !(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9"))
              {
                do
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "6F7FA9A2B20607D9"))
                    break;
                } while (!sr.EndFile);
              }
              break;
            }
          case "17976768E706B668":
            {
              if (item.FieldType == "Long")
              {
                FSItem item2 = item;
                if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID != "17976768E706B668"))
                {
                  Description_TagID = (long)item2.AsLong();
                }
              } else if (item.Mode != 'E' || !(item.Mode == 'E' && item.FieldID == "17976768E706B668"))
              {
                do
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "17976768E706B668"))
                    break;
                } while (!sr.EndFile);
              }
              break;
            }
          case "37BD0F85EF13BC25":
            {
              if (item.FieldType == "Long")
              {
                FSItem item2 = item;
                if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID != "37BD0F85EF13BC25"))
                {
                  Question_TagID = (long)item2.AsLong();
                }
              } else if (item.Mode != 'E' || !(item.Mode == 'E' && item.FieldID == "37BD0F85EF13BC25"))
              {
                do
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "37BD0F85EF13BC25"))
                    break;
                } while (!sr.EndFile);
              }
              break;
            }
          case "2FBD0F8A6D13BDCB":
            {
              if (item.FieldType == "Long")
              {
                FSItem item2 = item;
                if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID != "2FBD0F8A6D13BDCB"))
                {
                  Answer_TagID = (long)item2.AsLong();
                }
              } else if (item.Mode != 'E' || !(item.Mode == 'E' && item.FieldID == "2FBD0F8A6D13BDCB"))
              {
                do
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "2FBD0F8A6D13BDCB"))
                    break;
                } while (!sr.EndFile);
              }
              break;
            }
          case "07D66742C507F98C":
            {
              // Resolution order: a nonzero static ID found in StaticObjects, then a nonzero hash
              // already known to the loader, and only for an item other than 'P' (an inline start)
              // a new map that loads its own items.
              if (item.FieldType == "Class" && item.ClassID == "2E29DF12740250A6")
              {
                FSItem item2 = item;
                if (item2.Mode != 'E' || !(item2.Mode == 'E' && item2.FieldID == "07D66742C507F98C"))
                {
                  long id = 0L;
                  uint hash = 0;
                  CampaignMap obj_wt_1 = null;
                  if (!string.IsNullOrEmpty(item2.StaticID) && item2.StaticID != "0")
                    long.TryParse(item2.StaticID, out id);
                  if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    obj_wt_1 = (CampaignMap)ClassCreator.StaticObjects[id];
                  else {
                    if (!string.IsNullOrEmpty(item2.Hash) && item2.Hash != "0")
                      uint.TryParse(item2.Hash, out hash);
                    if (hash != 0 && sr.Exists(hash))
                      obj_wt_1 = (CampaignMap)sr.Objects[hash];
                    else if (item2.Mode != 'P')
                    {
                      obj_wt_1 = new CampaignMap();
                      // The new map is registered under its hash before it loads, so later
                      // hash-only references and cycles resolve to it.
                      if (hash != 0)
                        sr.Objects[hash] = obj_wt_1;
                      obj_wt_1.Load(sr);
                    }
                  }// if (static)... else
                  // If none of the three cases applies, for example a 'P' reference whose hash is
                  // not yet known, the field becomes null.
                  UnlockingChapter = obj_wt_1;
                }
              } else if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "07D66742C507F98C"))
              {
                do
                {
                  item = sr.Read();
                  if (item.Mode == 'E' && (item.Mode != 'E' || item.FieldID == "07D66742C507F98C"))
                    break;
                } while (!sr.EndFile);
              }
              break;
            }
        }
      }// while
    }

    /// <summary>
    /// Parses the text and applies the "SpireConversation" object only when it has at least one
    /// field; the root object is freed whether or not applying throws.
    /// </summary>
    public override void LoadMod(string data)
    {
      using (var  sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          var  objList = sr.RootObject.ReadObject("SpireConversation");
          try
          {
            if (objList != null && objList.Fields != null && objList.Fields.Count > 0)
              LoadMod(objList);
          } catch (Exception ex)
          {
            throw ex;
          } finally
          {
            sr.RootObject.Free();
          }
        }
      }
    }

    /// <summary>
    /// Only keys present in the item change the object, so mod data can override a subset of
    /// fields.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
      if (sr == null)
        return;
      long static_id = 0L;
      ReadItem v_item = null;
      if (sr.Exists("ID"))
      {
        ID = sr.ReadInt64("ID");
      }
      if (sr.Exists("Name"))
      {
        Name_TagID = sr.ReadInt64("Name");
      }
      if (sr.Exists("Description"))
      {
        Description_TagID = sr.ReadInt64("Description");
      }
      if (sr.Exists("Question"))
      {
        Question_TagID = sr.ReadInt64("Question");
      }
      if (sr.Exists("Answer"))
      {
        Answer_TagID = sr.ReadInt64("Answer");
      }
      if (sr.Exists("UnlockingChapter"))
      {
        v_item = sr.ReadObject("UnlockingChapter");
        if (v_item != null)
        {
          // A ValueID selects a static map from AllStaticObjects, and a zero or unknown ID leaves
          // the current map. Without ValueID the nested item is applied to the current map in
          // place.
          if (v_item.Exists("ValueID"))
          {
            static_id = v_item.ReadInt64("ValueID");
            if (static_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(static_id))
            {
              UnlockingChapter = (CampaignMap)ClassCreator.AllStaticObjects[static_id];
            }
          } else
          {
            UnlockingChapter.LoadMod(v_item);
          }
        }
      }
    }

    /// <summary>
    /// Parses like LoadMod, but InitMod(ReadItem) applies only the UnlockingChapter static link and
    /// ignores the scalar fields.
    /// </summary>
    public override void InitMod(string data)
    {
      using (var  sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          var  objList = sr.RootObject.ReadObject("SpireConversation");
          try
          {
            if (objList != null && objList.Fields != null && objList.Fields.Count > 0)
              InitMod(objList);
          } catch (Exception ex)
          {
            throw ex;
          } finally
          {
            sr.RootObject.Free();
          }
        }
      }
    }

    public override void InitMod(ReadItem sr)
    {
      if (sr == null)
        return;
      long static_id = 0L;
      ReadItem v_item = null;
      if (sr.Exists("UnlockingChapter"))
      {
        v_item = sr.ReadObject("UnlockingChapter");
        if (v_item != null && v_item.Exists("ValueID"))
        {
          static_id = v_item.ReadInt64("ValueID");
          if (static_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(static_id))
          {
            UnlockingChapter = (CampaignMap)ClassCreator.AllStaticObjects[static_id];
          }
        }
      }
    }

    public override string Serialize(string tag_name)
    {
      // An empty tag name defaults to the class name, both here and in the overload below.
      if (tag_name == "")
        tag_name = "SpireConversation";
      using (var  sw = new GStringWriter())
      {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }

    public override void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "")
        tag_name = "SpireConversation";
      if (sw == null)
      {
        sw = new GStringWriter();
      }
      sw.WriteObject(tag_name);
      // Deserialize(string, ...) fills the object only when this ClassID matches. All five Int64
      // fields are written even when zero.
      sw.WriteField("ClassID", 0x27BD0F79F613B93FL);
      sw.WriteField("ID", ID);
      sw.WriteField("Name", Name_TagID);
      sw.WriteField("Description", Description_TagID);
      sw.WriteField("Question", Question_TagID);
      sw.WriteField("Answer", Answer_TagID);
      // A static map is written as its object ID. Otherwise its hash is always written and its
      // body only on its first appearance in this writer, so Deserialize can find an earlier
      // instance by that hash.
      if (UnlockingChapter != null)
      {
        if (UnlockingChapter.CampaignMap_ObjectID != 0)
        {
          sw.WriteField("UnlockingChapter.ObjectID", UnlockingChapter.CampaignMap_ObjectID);
        } else
        {
          sw.WriteField("UnlockingChapter.Hash", UnlockingChapter.GetHashCode());
          {
            if (!sw.ObjSet.Contains(UnlockingChapter.GetHashCode()))
            {
              UnlockingChapter.Serialize(sw, "UnlockingChapter");
              sw.ObjSet.Add(UnlockingChapter.GetHashCode());
            }
          }
        }
      }
      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Десериализует строку в объект (статическая функция)
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="data">Строка с сериализованными данными</param>
    /// <param name="isStatic">если static, то загрузка из потока, но в фабрику не добавлять!</param>
    public static SpireConversation Deserialize(string data, string tag_name, bool isStatic = false)
    {
      // Returns null when the text has no root or the tag is missing or has no fields; with a
      // different ClassID it still returns a new instance whose fields are not filled.
      if (tag_name == "")
        tag_name = "SpireConversation";
      using (var  sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          var  sr_obj = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (sr_obj != null && sr_obj.Fields != null && sr_obj.Fields.Count > 0)
            {
              var  obj = new SpireConversation();
              if (sr_obj.ReadInt64("ClassID") == 0x27BD0F79F613B93FL)
              {
                obj.Deserialize(sr_obj, isStatic);
              }
              return obj;
            }
          } catch (Exception ex)
          {
            throw ex;
          } finally
          {
            sr.RootObject.Free();
          }
        }
      }
      return null;
    }

    public override void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // Reset first, so the field stays null unless the data names a map that resolves.
      UnlockingChapter = null;
      if (sr != null)
      {
        int hash = 0;
        long static_id = 0L;
        // Only with isStatic is the object registered, and an ID that is already taken keeps its
        // first registrant.
        if (sr.Exists("StaticObjectID") && isStatic)
        {
          SpireConversation_ObjectID = sr.ReadInt64("StaticObjectID");
          if (SpireConversation_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(SpireConversation_ObjectID))
          {
            ClassCreator.AllStaticObjects[SpireConversation_ObjectID] = this;
          }
        }
        ID = sr.ReadInt64("ID");
        Name_TagID = sr.ReadInt64("Name");
        Description_TagID = sr.ReadInt64("Description");
        Question_TagID = sr.ReadInt64("Question");
        Answer_TagID = sr.ReadInt64("Answer");
        if (sr.Exists("UnlockingChapter.ObjectID"))
        {
          static_id = sr.ReadInt64("UnlockingChapter.ObjectID");
          if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id))
          {
            UnlockingChapter = (CampaignMap)ClassCreator.StaticObjects[static_id];
          }
        } else if (sr.Exists("UnlockingChapter") || sr.Exists("UnlockingChapter.Hash"))
        {
          // A hash already read by the same string reader reuses that object; otherwise a new map
          // is read from the nested item and stored under its nonzero hash for later references.
          hash = sr.ReadInt32("UnlockingChapter.Hash");
          if (hash != 0 && sr.StringReader.Exists(hash))
          {
            UnlockingChapter = (CampaignMap)sr.StringReader.Objects[hash];
          } else
          {
            UnlockingChapter = new CampaignMap();
            ReadItem sr_sub = sr.ReadObject("UnlockingChapter");
            UnlockingChapter.Deserialize(sr_sub, isStatic);
            if (hash != 0)
              sr.StringReader.Objects[hash] = UnlockingChapter;
          }
        }
      }
    }

    #endregion
  }
}
