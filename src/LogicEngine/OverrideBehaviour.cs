/*
 * Holds three values (an eMoveBehaviour Behaviour, an int Duration and a bool NewlyAdded) and
 * converts them to and from several formats. These are a dictionary-list pack format that reuses
 * references, a fixed-order binary layout, a tagged binary layout whose fields can be skipped or
 * matched by either of two keys, an FSItem stream keyed by fixed field IDs, and a named-field
 * string format. Each writer has a reader that must agree with it on field order or on keys.
 * Static state shared across instances includes the ReadField lookup table, the ClassCreator
 * registries and the OnObjectCreated hook.
 */
namespace LogicEngine {
  using System;
  using System.Collections.Generic;
  using System.IO;
  
  
  public class OverrideBehaviour : IPackable, IClonable {
    
    // Static Fields
    public static Action<OverrideBehaviour> OnObjectCreated;
    
    // Fields
    public int Pack_Num;
    
    /// <summary>
    /// Id of the last pack pass that wrote this object; Pack compares it with the caller's packID
    /// to detect a repeat visit.
    /// </summary>
    public long Pack_ID;
    
    public OverrideBehaviour PrototypeObject;
    
    /// <summary>
    /// A nonzero value marks a static object; Pack then emits a reference instead of data, and
    /// Deserialize may register the object under this id.
    /// </summary>
    public long OverrideBehaviour_ObjectID;
    
    /// <summary>
    /// Maps both hash keys of each field to a reader, so a tagged record can be matched by either
    /// key.
    /// </summary>
    private static Dictionary<string, DReadOverrideBehaviourField> ReadField;
    
    public eMoveBehaviour Behaviour;
    
    public int Duration;
    
    /// <summary>
    /// Zero means not yet assigned; the HashID getter fills it on demand.
    /// </summary>
    private int hashID;

    public string EditorObjectName {
        get;
        set;
    }

    public long Static_ObjectID {
        get {
            return OverrideBehaviour_ObjectID;
        }
    }

    static OverrideBehaviour()
    {
      ReadField = new Dictionary<string, DReadOverrideBehaviourField>() ;
      // Each field is registered under two keys in one chained assignment, so either key written
      // by SerializeBinVersionSafe finds the same reader. Each reader must consume exactly the
      // bytes its field was written with, or the next field's header is read from the wrong place.
      ReadField[Utils.GetHash("Behaviour", "eMoveBehaviour")] = ReadField[Utils.GetHash(5117234667271358976L, 5449369627417568659L)] = (br, obj) =>          {
           obj.Behaviour = (eMoveBehaviour)br.ReadInt32() ;
         };
      ReadField[Utils.GetHash("Duration", "int")] = ReadField[Utils.GetHash(1586412598789016638L, 1L)] = (br, obj) =>          {
           obj.Duration = br.ReadInt32() ;
         };
      ReadField[Utils.GetHash("NewlyAdded", "bool")] = ReadField[Utils.GetHash(6912601995308271578L, 3L)] = (br, obj) =>          {
           obj.NewlyAdded = br.ReadBool() ;
         };
    }
    
    public int HashID {
      get {
        // Objects built by the copy constructor never set hashID, so they get their value here on
        // first read.
        if ((this.hashID == 0)) {
          System.Threading.Interlocked.Exchange(ref this.hashID, ClassCreator.NewHash);
        }
        return this.hashID;
      }
    }

    /// <summary>
    /// Defaults to true, which is why Pack, Save and Serialize always write it: leaving it out
    /// would make a false value load back as true.
    /// </summary>
    public bool NewlyAdded = true;
    
    public OverrideBehaviour() {
      this.hashID = ClassCreator.NewHash;
      if ((OnObjectCreated != null)) {
        OnObjectCreated(this);
      }
    }
    
    public virtual void GetFieldList(List<System.Object> list, bool goInDeep = false) {
    }
    
    public virtual void GetAbilityFieldList(List<System.Object> list, bool goInDeep = false) {
    }
    
    ~OverrideBehaviour() {
    }
    
    /// <summary>
    /// Copies only the three data fields; identity fields (hashID, Pack_ID, Pack_Num,
    /// OverrideBehaviour_ObjectID, EditorObjectName) keep their current values, and a null source
    /// changes nothing.
    /// </summary>
    public void CopyFrom(OverrideBehaviour obj) {
      if ((obj == null)) {
        return;
      }

      this.Behaviour = obj.Behaviour;
      this.Duration = obj.Duration;
      this.NewlyAdded = obj.NewlyAdded;
    }
    
    /// <summary>
    /// Unlike the parameterless constructor, this neither assigns hashID nor raises
    /// OnObjectCreated; a null source leaves a zero-valued object with NewlyAdded true.
    /// </summary>
    public OverrideBehaviour(OverrideBehaviour obj) {
      if ((obj == null)) {
        return;
      }

      this.Behaviour = obj.Behaviour;
      this.Duration = obj.Duration;
      this.NewlyAdded = obj.NewlyAdded;
    }
    
    /// <summary>
    /// Sets NewlyAdded to false rather than back to its field default of true.
    /// </summary>
    public void Clear() {
      this.Behaviour = eMoveBehaviour.None;
      this.Duration = 0;
      this.NewlyAdded = false;
    }
    
    public OverrideBehaviour Clone() {
      return new OverrideBehaviour(this);
    }
    
    public System.Object CloneObject() {
      return new OverrideBehaviour(this);
    }
    
    public List<Dictionary<string, object>> PackObject() {
      List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
      // ClassCreator.NewPackID gives each call a new pass id, so Pack_ID values left from earlier passes
      // do not match and the object is packed again.
      long packID = ClassCreator.NewPackID();
      this.Pack(packList, packID);
      return packList;
    }
    
    /// <summary>
    /// Returns a reference string "TypeName#number" and, on the first visit in a pass, appends this
    /// object's dictionary to packList. A registered static object yields its static id, and an
    /// object already packed in this pass yields its earlier Pack_Num, so shared references are
    /// stored once. For example, packing the same instance twice with packID 7 adds one entry; the
    /// second call only returns "OverrideBehaviour#" plus the stored Pack_Num.
    /// </summary>
    public System.Object Pack(List<Dictionary<string, object>> packList, long packID) {
      // This object
      string thisName = this.GetType().Name;
      
      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
        return ((thisName + ("#" + Static_ObjectID))) ;
      }
      
      if ((Pack_ID == packID)) {
        return ((thisName + ("#" + Pack_Num))) ;
      }
      
      // Pack_ID and Pack_Num are set before any field is written, so a later visit to this object
      // in the same pass takes the reference branch above.
      Dictionary<string, object> packObj = new Dictionary<string, object>();
      int refNum = LogicEngine.Global.AddItem<Dictionary<string, object>>(packList, packObj);
      Pack_ID = packID;
      Pack_Num = refNum;
      packObj["Pack_Num"] = refNum;
      // Behaviour at None and Duration at 0 are left out to keep entries small; UnPack then leaves
      // those fields at the values a new object starts with.
      if ((this.Behaviour != eMoveBehaviour.None)) {
        packObj["Behaviour"] = this.Behaviour;
      }
      
      if ((this.Duration != 0)) {
        packObj["Duration"] = this.Duration;
      }
      
      packObj["NewlyAdded"] = this.NewlyAdded;
      return ((thisName + ("#" + refNum))) ;
    }
    
    /// <summary>
    /// Always starts at index 0, so the root object must be the first entry in the list; an empty
    /// list, a null list or a null first entry gives null.
    /// </summary>
    public static OverrideBehaviour UnPackObject(List<Dictionary<string, object>> packList) {
      if (((packList != null) 
                  && ((packList.Count > 0) && (packList[0] != null)))) {
        Dictionary<int, object> Container = new Dictionary<int, object>();
        return ((OverrideBehaviour)(OverrideBehaviour.UnPack(packList, 0, Container))) ;
      }
      
      return null;
    }
    
    public static System.Object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
      // Ids with any bit set above the low 32 bits are static object ids and are looked up in
      // ClassCreator.StaticObjects rather than in packList. For example, 5 is a list index, while
      // 1L << 32 is a static id.
      if ((id >> 32) != 0) {
        if (ClassCreator.StaticObjects.ContainsKey(id)) {
          return ClassCreator.StaticObjects[id];
        }
        return null;
      }
      
      int packNum = (int)id;
      System.Object existsObj;
      // objList caches every object already built in this unpack, so two references to one index
      // resolve to the same instance.
      if (objList.TryGetValue(packNum, out existsObj)) {
        return existsObj;
      }
      
      // An index at or past the end of packList yields null instead of throwing.
      if ((packNum < packList.Count)) {
        Dictionary<string, object> packObj = packList[packNum];
        OverrideBehaviour obj = new OverrideBehaviour();
        // The object is cached before its fields are read, so a reference back to this index
        // during reading returns this instance instead of building a new one.
        objList[packNum] = obj;
        if (packObj.TryGetValue("Pack_Num", out existsObj)) {
          obj.Pack_Num = System.Convert.ToInt32(existsObj);
        }
        
        if (packObj.TryGetValue("Behaviour", out existsObj)) {
          eMoveBehaviour item;
          if (packObj.TryGetValue("Behaviour", out existsObj)) {
            // Pack stores the enum value itself, and Convert.ToString turns it into its name for
            // TryParse; a numeric string from another source is also accepted by TryParse.
            Enum.TryParse<eMoveBehaviour>(System.Convert.ToString(existsObj), out item);
            obj.Behaviour = item;
          }
          else {
            obj.Behaviour = eMoveBehaviour.None;
          }
        }
        
        if (packObj.TryGetValue("Duration", out existsObj)) {
          obj.Duration = System.Convert.ToInt32(existsObj);
        }
        
        if (packObj.TryGetValue("NewlyAdded", out existsObj)) {
          obj.NewlyAdded = System.Convert.ToBoolean(existsObj);
        }
        return obj;
      }
      return null;
    }
    
    public void SerializeToBinFile(string fileName) {
      File.WriteAllBytes(fileName, this.SerializeBin());
    }
    
    /// <summary>
    /// Compresses the whole output of SerializeBin, type-name string included, so
    /// DeserializeFromBinFileZip can decompress and read it the same way.
    /// </summary>
    public void SerializeToBinFileZip(string fileName) {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
    }
    
    /// <summary>
    /// This variant returns the raw bytes; SerializeBinZip returns them compressed, and
    /// SerializeToBinFileZip compresses this result once.
    /// </summary>
    public byte[] SerializeBin() {
      using (GBufferWriter bw = new GBufferWriter()) {
        this.SerializeBin(bw);
        return bw.ToArray();
      }
    }
    
    public byte[] SerializeBinZip() {
      using (GBufferWriter bw = new GBufferWriter()) {
        this.SerializeBin(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    
    /// <summary>
    /// The layout is a type-name string, then Behaviour as Int32, Duration as Int32 and NewlyAdded
    /// as a bool; DeserializeBin(byte[]) reads the name string, and DeserializeBin(GBufferReader)
    /// the three values in the same order.
    /// </summary>
    public void SerializeBin(GBufferWriter bw) {
      bw.Write("OverrideBehaviour");
      bw.Write(((int)(this.Behaviour)));
      bw.Write(this.Duration);
      bw.Write(this.NewlyAdded);
    }
    
    public void SerializeToBinFileVersionSafe(string fileName) {
      File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
    }
    
    public void SerializeToBinFileVersionSafeZip(string fileName) {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
    }
    
    public byte[] SerializeBinVersionSafe() {
      using (GBufferWriter bw = new GBufferWriter()) {
        this.SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }
    
    public byte[] SerializeBinVersionSafeZip() {
      using (GBufferWriter bw = new GBufferWriter()) {
        this.SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }
    
    /// <summary>
    /// Writes the type name, a field count of 3, then one record per field: a hash key, a
    /// name-and-type key, an Int32 holding the position just past the value, and the value itself.
    /// The reader uses that stored position to skip a field it cannot match, so the count must
    /// equal the number of records written here.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw) {
      bw.Write("OverrideBehaviour");
      bw.Write(((int)(3)));
      
      bw.Write(Utils.GetHash(5117234667271358976L, 5449369627417568659L));
      bw.Write(Utils.GetHash("Behaviour", "eMoveBehaviour"));
      // The position is written first as a placeholder, then overwritten with the end position
      // once the value is written. For example, if the placeholder sits at 40 and the value ends
      // at 48, the writer seeks back to 40, writes 48, and returns to 48 for the next record.
      int dataStart = bw.Position;
      bw.Write(dataStart);
      bw.Write(((int)(this.Behaviour)));
      int dataNext = bw.Position;
      bw.Position = dataStart;
      bw.Write(dataNext);
      bw.Position = dataNext;
      
      bw.Write(Utils.GetHash(1586412598789016638L, 1L));
      bw.Write(Utils.GetHash("Duration", "int"));
      dataStart = bw.Position;
      bw.Write(dataStart);
      bw.Write(this.Duration);
      dataNext = bw.Position;
      bw.Position = dataStart;
      bw.Write(dataNext);
      bw.Position = dataNext;
      
      bw.Write(Utils.GetHash(6912601995308271578L, 3L));
      bw.Write(Utils.GetHash("NewlyAdded", "bool"));
      dataStart = bw.Position;
      bw.Write(dataStart);
      bw.Write(this.NewlyAdded);
      dataNext = bw.Position;
      bw.Position = dataStart;
      bw.Write(dataNext);
      bw.Position = dataNext;
    }
    
    public void DeserializeFromBinFile(string fileName) {
      if (File.Exists(fileName)) {
        this.DeserializeBin(File.ReadAllBytes(fileName));
      }
    }
    
    public void DeserializeFromBinFileZip(string fileName) {
      if (File.Exists(fileName)) {
        this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    
    /// <summary>
    /// Reads and discards the leading type-name string without checking it, then reads the
    /// fixed-order fields.
    /// </summary>
    public void DeserializeBin(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        br.ReadString();
        this.DeserializeBin(br);
      }
    }
    
    public void DeserializeBinZip(byte[] data) {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
        br.ReadString();
        this.DeserializeBin(br);
      }
    }
    
    /// <summary>
    /// Reads values in SerializeBin's order with no tags, so data written by
    /// SerializeBinVersionSafe, or from a layout with changed fields, is misread here.
    /// </summary>
    public void DeserializeBin(GBufferReader br) {
      this.Behaviour = ((eMoveBehaviour)(br.ReadInt32()));
      this.Duration = br.ReadInt32();
      this.NewlyAdded = br.ReadBool();
    }
    
    public static OverrideBehaviour DeserializeObject(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        br.ReadString();
        return OverrideBehaviour.DeserializeObject(br);
      }
    }
    
    public static OverrideBehaviour DeserializeObject(GBufferReader br) {
      OverrideBehaviour obj = new OverrideBehaviour();
      obj.DeserializeBin(br);
      return obj;
    }
    
    /// <summary>
    /// Returns false and records the exception message through Error.AddError if reading fails;
    /// fields read before the failure keep their new values.
    /// </summary>
    public bool DeserializeBinVersionSafe(GBufferReader br) {
      bool ret = true;
      try {
        // The count read here is the field count; the type-name string written ahead of it is
        // read by the caller.
        int countValue = br.ReadInt32();
        for (int i = 0; (i < countValue); i = (i + 1)) {
          this.DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception ex) {
        ret = false;
        Error.AddError(ex.Message, "");
      }
      return ret;
    }
    
    /// <summary>
    /// Matches a record by its first key, then by its second key, and otherwise jumps to the stored
    /// end position, so unknown fields are skipped without losing alignment. A matched reader is
    /// trusted to stop exactly at that end, since dataNextPosition is not applied after a match.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br) {
      string valueHashName = br.ReadString();
      string valueHashTypeName = br.ReadString();
      int dataNextPosition = br.ReadInt32();
      if (ReadField.ContainsKey(valueHashName)) {
        ReadField[valueHashName](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashID OverrideBehaviour." 
        + valueHashTypeName + " not found. Try load by hashName...", "");

      if (ReadField.ContainsKey(valueHashTypeName)) {
        ReadField[valueHashTypeName](br, this);
        return;
      }
      Error.AddError("DeserializeBinVersionSafe: HashName OverrideBehaviour." 
        + valueHashTypeName + " not found. Goto next field.", "");

      // Possible only because SerializeBinVersionSafe patched this offset to the first byte after
      // the field's value.
      br.Position = dataNextPosition;
    }
    
    public void DeserializeFromBinFileVersionSafeZip(string fileName) {
      if (File.Exists(fileName)) {
        this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
      }
    }
    
    public void DeserializeFromBinFileVersionSafe(string fileName) {
      if (File.Exists(fileName)) {
        this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
      }
    }
    
    public void DeserializeBinVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        br.ReadString();
        this.DeserializeBinVersionSafe(br);
      }
    }
    
    public void DeserializeBinVersionSafeZip(byte[] data) {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
        br.ReadString();
        this.DeserializeBinVersionSafe(br);
      }
    }
    
    public static OverrideBehaviour DeserializeObjectVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        br.ReadString();
        return OverrideBehaviour.DeserializeObjectVersionSafe(br);
      }
    }
    
    public static OverrideBehaviour DeserializeObjectVersionSafe(GBufferReader br) {
      OverrideBehaviour obj = new OverrideBehaviour();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }
    
    /// <summary>
    /// Adds one step for the open item, one for each field Save will write, and one for the end
    /// item, so the progress maximum matches Save's item count. For example, with Behaviour None
    /// and Duration 5 it adds 4: open, Duration, NewlyAdded and end.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc) {
      pc.MaxValue = (pc.MaxValue + 1);
      if ((this.Behaviour != eMoveBehaviour.None)) {
        pc.IncMax(1);
      }
      
      if ((this.Duration != 0)) {
        pc.IncMax(1);
      }
      
      {
        pc.IncMax(1);
      }
      pc.MaxValue = (pc.MaxValue + 1);
    }
    
    /// <summary>
    /// Calls CalcMaxSize before writing, so the progress object already knows its maximum when
    /// FileStringSaver reports steps; the data is built in memory first and written to the file in
    /// a single call.
    /// </summary>
    public void Save(string fileName, ProgressCalc prg = null) {
      if ((prg != null)) {
        this.CalcMaxSize(prg);
      }
      
      byte[] savedData = null;
      using (FileStringSaver fs = new FileStringSaver(prg)) {
        // The unsigned form of GetHashCode is passed as the hash text of the open item.
        this.Save(fs, "OverrideBehaviour", "3604119BB0060659", ((uint)GetHashCode()).ToString(), "");

        savedData = fs.ToArray();
      }

      File.WriteAllBytes(fileName, savedData);
    }
    
    public void SaveStr(string fileName, ProgressCalc prg = null) {
      if ((prg != null)) {
        this.CalcMaxSize(prg);
      }
      
      using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
        this.Save(fs, "OverrideBehaviour", "3604119BB0060659", ((uint)GetHashCode()).ToString(), "");
      }
    }
    
    /// <summary>
    /// A nonempty objID produces an open item that carries class and field identity; an empty one
    /// carries only name, key and hash.
    /// </summary>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
      if ((objID != "")) {
        FSItem open_tag = new FSItem('O');
        open_tag.Name = objName;
        open_tag.FieldType = "Class";
        open_tag.ClassID = "3604119BB0060659";
        open_tag.FieldID = objID;
        open_tag.KeyValue = key;
        open_tag.Hash = objHash;
        fs.Write(open_tag);
      }
      else {
        FSItem open_tag = new FSItem('O');
        open_tag.Name = objName;
        open_tag.KeyValue = key;
        open_tag.Hash = objHash;
        fs.Write(open_tag);
      }

      // Fields at None or 0 are not written, so Load leaves those fields at their current
      // values; NewlyAdded is always written.
      if ((this.Behaviour != eMoveBehaviour.None)) {
        FSItem field = new FSItem('P');
        field.Name = "Behaviour";
        field.FieldID = "470411D14F060A00";
        field.FieldType = "Enum";
        field.ClassID = "4BA00CCDDC06E593";
        field.Value = this.Behaviour.ToString();
        fs.Write(field);
      }

      if ((this.Duration != 0)) {
        FSItem field = new FSItem('P');
        field.Name = "Duration";
        field.FieldType = "Int";
        field.FieldID = "160411DA7A060C3E";
        field.Value = this.Duration.ToString();
        fs.Write(field);
      }

      {
        FSItem field = new FSItem('P');
        field.Name = "NewlyAdded";
        field.FieldType = "Bool";
        field.FieldID = "5FEE7EE3E40187DA";
        field.Value = this.NewlyAdded.ToString();
        fs.Write(field);
      }
      // The end item carries objName and objID; Load stops at the first item whose mode is 'E'.
      fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
    }
    
    public void Load(string fileName, ProgressCalc prg = null) {
      if (File.Exists(fileName)) {
        using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
          this.Load(fs);
        }
      }
    }
    
    public void LoadStr(string fileName, ProgressCalc prg = null) {
      if (File.Exists(fileName)) {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
          this.Load(fs);
        }
      }
    }
    
    /// <summary>
    /// Reads items until an end item or the end of the data and dispatches on FieldID. The open
    /// item written by Save has the object's id as FieldID, which matches no case and is passed
    /// over. Fields missing from the stream keep their current values.
    /// </summary>
    public void Load(FileStringLoader sr) {
      while (!sr.EndFile) {
        FSItem item = sr.Read();
        if ((item.Mode == 'E')) {
          return;
        }
        switch (item.FieldID) {
          case "470411D14F060A00": {
            FSItem value = item;
            // The value is applied only when both type name and enum class ID match what Save
            // writes. Otherwise the loop reads forward to the end item carrying this field's ID,
            // so a field stored in another shape is skipped whole.
            if ((item.FieldType == "Enum")
                        && (item.ClassID == "4BA00CCDDC06E593")) {
              if (((value.Mode == 'E') 
                          && (value.FieldID == "470411D14F060A00"))) {
                break;
              }
              
              eMoveBehaviour enumValue = eMoveBehaviour.None;
              if (!string.IsNullOrEmpty(value.Value)) {
                // An empty value leaves enumValue at None; a value TryParse cannot parse leaves it
                // at the enum's default.
                Enum.TryParse<eMoveBehaviour>(value.Value, out enumValue);
              }
              this.Behaviour = enumValue;
              break;
            }
            // The condition reduces to an end item with this field's ID, in which case there is
            // nothing to skip.
            if (((value.Mode == 'E') 
                        && ((value.Mode != 'E') 
                        || (value.FieldID == "470411D14F060A00")))) {
              break;
            }
            do {
              value = sr.Read();
              if (((value.Mode == 'E') 
                          && (value.FieldID == "470411D14F060A00"))) {
                break;
              }
            }
            while (!sr.EndFile);
            break;
          }
          case "160411DA7A060C3E": {
            FSItem value = item;
            if ((item.FieldType == "Int")) {
              if (((value.Mode == 'E') 
                          && (value.FieldID == "160411DA7A060C3E"))) {
                break;
              }
              
              // Taken only when the stored type is Int; any other stored type goes to the skip
              // loop below.
              this.Duration = value.AsInt();
              break;
            }
            if (((value.Mode == 'E') 
                        && ((value.Mode != 'E') 
                        || (value.FieldID == "160411DA7A060C3E")))) {
              break;
            }
            do {
              value = sr.Read();
              if (((value.Mode == 'E') 
                          && (value.FieldID == "160411DA7A060C3E"))) {
                break;
              }
            }
            while (!sr.EndFile);
            break;
          }
          case "5FEE7EE3E40187DA": {
            FSItem value = item;
            // Applied only when the stored type is Bool; any other stored type is skipped up to
            // this field's end item.
            if ((item.FieldType == "Bool")) {
              if (((value.Mode != 'E') 
                          || (value.FieldID != "5FEE7EE3E40187DA"))) {
                this.NewlyAdded = value.AsBool();
              }
            }
            else {
              if (((value.Mode != 'E') 
                          || ((value.Mode == 'E') 
                          && (value.FieldID != "5FEE7EE3E40187DA")))) {
                do {
                  value = sr.Read();
                  if (((value.Mode == 'E') 
                              && (value.FieldID == "5FEE7EE3E40187DA"))) {
                    break;
                  }
                }
                while (!sr.EndFile);
              }
            }
            break;
          }
        }
      }
    }
    
    /// <summary>
    /// Reads the object named "OverrideBehaviour" from the root and applies it only if it has at
    /// least one field; the parsed root is freed whether or not applying succeeds.
    /// </summary>
    public void LoadMod(string data) {
      using (GStringReader sr = new GStringReader(data)) {
        if ((sr.RootObject != null)) {
          ReadItem root = sr.RootObject.ReadObject("OverrideBehaviour");
          try {
            if (((root != null) 
                        && ((root.Fields != null) && (root.Fields.Count > 0)))) {
              this.LoadMod(root);
            }
          }
          catch (Exception ex) {
            throw ex;
          }
          finally {
            sr.RootObject.Free();
          }
          return;
        }
      }
    }
    
    /// <summary>
    /// Changes only the fields present in the data, unlike Deserialize(ReadItem), which assigns all
    /// three. A Behaviour value that is empty becomes None, and one that does not parse becomes the
    /// enum's default.
    /// </summary>
    public void LoadMod(ReadItem sr) {
      if ((sr == null)) {
        return;
      }
      
      string enumString = "";
      if (sr.Exists("Behaviour")) {
        eMoveBehaviour enumValue = eMoveBehaviour.None;
        enumString = sr.ReadString("Behaviour");
        if (!string.IsNullOrEmpty(enumString)) {
          Enum.TryParse<eMoveBehaviour>(enumString, out enumValue);
        }
        this.Behaviour = enumValue;
      }
      
      if (sr.Exists("Duration")) {
        this.Duration = sr.ReadInt32("Duration");
      }
      
      if (sr.Exists("NewlyAdded")) {
        this.NewlyAdded = sr.ReadBoolean("NewlyAdded");
      }
    }
    
    public void InitMod(string data) {
      using (GStringReader sr = new GStringReader(data)) {
        if ((sr.RootObject != null)) {
          ReadItem root = sr.RootObject.ReadObject("OverrideBehaviour");
          try {
            if (((root != null) 
                        && ((root.Fields != null) && (root.Fields.Count > 0)))) {
              this.InitMod(root);
            }
          }
          catch (Exception ex) {
            throw ex;
          }
          finally {
            sr.RootObject.Free();
          }
          return;
        }
      }
    }
    
    public void InitMod(ReadItem sr) {
    }
    
    /// <summary>
    /// An empty tag name falls back to "OverrideBehaviour", matching the default used by
    /// Deserialize(string).
    /// </summary>
    public string Serialize(string tag_name) {
      if ((tag_name == "")) {
        tag_name = "OverrideBehaviour";
      }

      using (GStringWriter sw = new GStringWriter()) {
        this.Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    
    public void Serialize(GStringWriter sw, string tag_name) {
      if ((tag_name == "")) {
        tag_name = "OverrideBehaviour";
      }
      
      if ((sw == null)) {
        sw = new GStringWriter();
      }
      sw.WriteObject(tag_name);
      // Deserialize(string) checks this constant and reads the fields only when it matches.
      sw.WriteField("ClassID", ((long)(3892255338325739097L)));
      // Behaviour is left out at None, and Deserialize(ReadItem) turns a missing or empty value
      // back into None.
      if ((this.Behaviour != eMoveBehaviour.None)) {
        sw.WriteField("Behaviour", this.Behaviour.ToString());
      }
      
      sw.WriteField("Duration", this.Duration);
      sw.WriteField("NewlyAdded", this.NewlyAdded, false);
      sw.WriteEndObject(tag_name);
    }
    
    /// <summary>
    /// Returns null when there is no root or the tagged object has no fields. When the ClassID does
    /// not match, it still returns a new object holding only its default values, not null.
    /// </summary>
    public static OverrideBehaviour Deserialize(string data, string tag_name, bool isStatic = false) {
      if ((tag_name == "")) {
        tag_name = "OverrideBehaviour";
      }
      
      using (GStringReader sr = new GStringReader(data)) {
        if ((sr.RootObject != null)) {
          ReadItem root = sr.RootObject.ReadObject(tag_name);
          try {
            if (((root != null) 
                        && ((root.Fields != null) && (root.Fields.Count > 0)))) {
              OverrideBehaviour obj = new OverrideBehaviour();
              if ((((long)(root.ReadInt64("ClassID"))) == 3892255338325739097L)) {
                obj.Deserialize(root, isStatic);
              }
              return obj;
            }
          }
          catch (Exception ex) {
            throw ex;
          }
          finally {
            sr.RootObject.Free();
          }
        }
      }
      return null;
    }
    
    public void Deserialize(ReadItem sr, bool isStatic = false) {
      if ((sr != null)) {
        string enumString = "";
        // A static id is taken only when isStatic is set. It is registered only if it is nonzero
        // and not yet in AllStaticObjects, so the first object loaded under an id keeps that slot.
        if ((sr.Exists("StaticObjectID") && isStatic)) {
          this.OverrideBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
          if (((this.OverrideBehaviour_ObjectID != 0) 
                      && !ClassCreator.AllStaticObjects.ContainsKey(this.OverrideBehaviour_ObjectID))) {
            ClassCreator.AllStaticObjects[this.OverrideBehaviour_ObjectID] = this;
          }
        }

        eMoveBehaviour enumValue = eMoveBehaviour.None;
        enumString = sr.ReadString("Behaviour");
        if (!string.IsNullOrEmpty(enumString)) {
          Enum.TryParse<eMoveBehaviour>(enumString, out enumValue);
          this.Behaviour = enumValue;
        }
        else {
          this.Behaviour = eMoveBehaviour.None;
        }

        // Duration and NewlyAdded are read even when absent, so every field is reassigned from
        // whatever the reader returns for them.
        this.Duration = sr.ReadInt32("Duration");
        this.NewlyAdded = sr.ReadBoolean("NewlyAdded");
      }
    }
    
    /// <summary>
    /// Signature of the per-field readers stored in ReadField; each reads one value from the buffer
    /// into the given object.
    /// </summary>
    private delegate void DReadOverrideBehaviourField(GBufferReader br, OverrideBehaviour obj);
  }
}
