/*
 * Stores an Element reference together with an integer Cost, and saves and restores that pair in
 * six ways: a packed dictionary list, a compact binary stream, a field-tagged binary stream, a
 * FileStringSaver/FileStringLoader item stream, text overrides (LoadMod/InitMod), and a
 * GStringWriter/GStringReader text form. Every format stores an Element in one of three ways: as a
 * static ID resolved through ClassCreator's static-object tables, as a full body the first time it
 * is met, or as a hash reference the next times, using a per-writer or per-reader cache. The
 * static constructor must fill ReadField before the field-tagged reader runs, and each byte-level
 * reader expects the leading type-name string to be consumed before the body is read.
 */
using System;
using System.Collections.Generic;
namespace LogicEngine
{
/// <summary>
/// Copying (CopyFrom, the copy constructor, Clone, CloneObject) shares the Element instance rather
/// than duplicating it, so a change made through one holder is seen by every copy.
/// </summary>
public class ElementCost : IPackable, IClonable
{
    #region Create,ClassCreator,Delete
    /// <summary>
    /// Raised only by the parameterless constructor, after hashID is set; objects built by the copy
    /// constructor never trigger it.
    /// </summary>
    public static Action<ElementCost> OnObjectCreated = null;
    /// <summary>
    /// Index of this object's entry in the pack list of the pass recorded in Pack_ID.
    /// </summary>
    public int Pack_Num = 0;
    /// <summary>
    /// When it equals the current pass ID, Pack returns a reference to the existing entry instead
    /// of adding a second one.
    /// </summary>
    public long Pack_ID = 0;

    /// <summary>
    /// String.Format prints a null Element as empty text, so a Cost of 3 with no Element gives "
    /// 3".
    /// </summary>
    public override string ToString() {
      return String.Format("{0} {1}",Element , Cost);
    }

        public string EditorObjectName { get; set; }
    /// <summary>
    /// Pack returns a bare reference string when this ID is nonzero and found in
    /// ClassCreator.StaticObjects; Deserialize sets it only when isStatic is true.
    /// </summary>
    public long Static_ObjectID { get { return ElementCost_ObjectID; } }
    public long ElementCost_ObjectID = 0;
    public ElementCost PrototypeObject = null;

    /// <summary>
    /// Maps a field key to its reader; DeserializeFieldVersionSafe first looks up the first key of
    /// a field record, then the second.
    /// </summary>
    static Dictionary<string, DReadElementCostField> ReadField = new Dictionary<string, DReadElementCostField>();
    delegate void DReadElementCostField(GBufferReader br, ElementCost obj);

    /// <summary>
    /// Each field is registered under two keys, the same two that SerializeBinVersionSafe writes in
    /// front of each field, so a record can be matched by either key.
    /// </summary>
    static ElementCost() {
      //------ Read `Element` - Class:Element
      ReadField[Utils.GetHash("Element", "Element")] = ReadField[Utils.GetHash(7457872489973468822L, 6881404964288462805L)] = delegate (GBufferReader br, ElementCost obj) {
        // The leading int is a tag: -1 means null, -2 means a 64-bit static ID follows, and any
        // other value is the Element's HashID, shared by every record of the same instance.
        int type = 0;
        type = br.ReadInt32();
        if (type == -1) {
          obj.Element = null;
        } else if (type == -2) {
          long id = br.ReadInt64();
          // A zero or unregistered static ID quietly gives a null Element instead of an error.
          if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
            obj.Element = (Element)ClassCreator.StaticObjects[id];
          } else {
            obj.Element = null;
          }
        } else if (br.ContainReadObject(type)) {
          obj.Element = (Element)br.GetReadObject(type);
        } else {
          // First time this HashID is seen: a class-name string follows and is passed to
          // ClassCreator.Create, and the body follows that; if Create gives no Element, the body
          // is not read.
          obj.Element = ClassCreator.Create(br.ReadString()) as Element;
          if (obj.Element != null) {
            // Registering before reading the body lets references to this same hash inside the
            // body resolve to this instance instead of building it again.
            br.AddToReadObject(type, obj.Element);
            obj.Element.DeserializeBinVersionSafe(br);
          }
        }
      };

      //------ Read `Cost` - int
      ReadField[Utils.GetHash("Cost", "int")] = ReadField[Utils.GetHash(2846186513405235898L, 1L)] = delegate (GBufferReader br, ElementCost obj) {
        // Read as a 32-bit int, matching the writer's (int)Cost.
        obj.Cost = br.ReadInt32();
      };
    }
    #endregion Create,ClassCreator,Delete

    #region Fields
    //-------- Поле Element - Element
    public Element Element;

    int hashID;
    /// <summary>
    /// Lazily assigns a hash when the field is still 0, which is the case for objects made by the
    /// copy constructor; the binary writers use this value to tell whether an Element body has
    /// already been written.
    /// </summary>
    public int HashID {
      get {
        if (hashID == 0)
          System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
        return hashID;
      }
    }
    //-------- Field Cost - int
    public int Cost = 1;
    #endregion Fields 

    #region c#
    //--------------------------------
    public ElementCost() {

      // Set eagerly here, so a newly made object already has a hash before any handler sees it.
      hashID = ClassCreator.NewHash;

      if (OnObjectCreated != null)
        OnObjectCreated(this);
    }
    /// <summary>
    /// Adds nothing to the list here; derived classes can override it.
    /// </summary>
    public virtual void GetFieldList(List<object> list, bool goInDeep = false) {

    }

    /// <summary>
    /// Adds nothing to the list here; derived classes can override it.
    /// </summary>
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) {

    }
    #endregion c#

    #region CopyConstructor
    //--------------
    ~ElementCost() {
    }

    /// <summary>
    /// A null source is ignored; only Element (by reference) and Cost are copied, while hashID, the
    /// pack state and the static ID stay unchanged.
    /// </summary>
    public void CopyFrom(ElementCost obj) {
      if (obj == null) return;
      Element = obj.Element;
      Cost = obj.Cost;
    }

    /// <summary>
    /// A null source leaves Element null and Cost at its default of 1; hashID stays 0 until HashID
    /// is first read.
    /// </summary>
    public ElementCost(ElementCost obj) {
      if (obj == null) return;
      

      // In every branch the copy refers to obj's Element instance; nothing is deep-copied.
      if (obj.Element != null) {
        if (ClassCreator.StaticObjects.ContainsKey(obj.Element.Static_ObjectID)) {
          Element = obj.Element;
        } else {
          Element = obj.Element;
        }
      } else { 
        Element = null;
      }

      Cost = obj.Cost;
    }

    /// <summary>
    /// Element must be non-null here, and clearing it also affects every copy that shares it; Cost
    /// becomes 0, not the default 1.
    /// </summary>
    public void Clear() {
      Element.Clear();
      Cost = 0;
    }

    /// <summary>
    /// Shallow with respect to Element; see the copy constructor.
    /// </summary>
    public ElementCost Clone() {
      return new ElementCost(this);
    }
    public object CloneObject() {
      return new ElementCost(this);
    }
    #endregion


    #region PackUnpack

    /// <summary>
    /// UnPackObject reads the list back starting at index 0; if this object has a registered static
    /// ID, Pack adds no entry, the list stays empty, and UnPackObject returns null for it.
    /// </summary>
    public List<Dictionary<string, object>> PackObject() {
      List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
      // ClassCreator.NewPackID gives each call a new pass ID. Each call to PackObject therefore
      // starts a fresh pass, and Pack_ID values left over from earlier passes don't match it.
      long packID = ClassCreator.NewPackID();
      Pack(list, packID);
      return list;
    }

    /// <summary>
    /// Returns a reference string "ElementCost#N" that the owner stores in its own entry; for
    /// example, if Global.AddItem gives index 4, the result is "ElementCost#4", and a later call in
    /// the same pass returns "ElementCost#4" again without adding a new entry.
    /// </summary>
    public object Pack(List<Dictionary<string, object>> packList, long packID) {
      string namePref = this.GetType().Name;
      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
        return namePref + "#" + Static_ObjectID;
      } else {
        if (Pack_ID == packID) {
          return namePref + "#" + Pack_Num;
        }
        Dictionary<string, object> pObj = new Dictionary<string, object>();
        int num = Global.AddItem(packList, pObj);
        // Pack_ID and Pack_Num are set before Element is packed, so a reference from inside
        // Element back to this object resolves to this entry instead of repeating.
        Pack_ID = packID;
        Pack_Num = num;
        pObj["Pack_Num"] = num;
        if (Element != null) {
          pObj["Element"] = Element.Pack( packList, packID);
        }
        pObj["Cost"] = Cost;
        return namePref + "#" + num;
      }
    }

    public static ElementCost UnPackObject(List<Dictionary<string, object>> packList) {
      // A null or empty list, or a null first entry, gives null.
      if (packList != null && packList.Count > 0 && packList[0] != null) {
        // Maps list indexes to the instances already built; UnPack shares it across nested calls.
        Dictionary<int, object> objList = new Dictionary<int, object>();
        return (ElementCost)UnPack(packList, 0, objList);
      } else {
        return null;
      }
    }
    /// <summary>
    /// An id whose upper 32 bits are nonzero is treated as a static object ID, and anything else as
    /// a list index; for example, id 2 reads packList[2], while an unknown static ID or an index
    /// past the end gives null.
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
      if (id >> 32 != 0) {
        if (ClassCreator.StaticObjects.ContainsKey(id)) {
          return ClassCreator.StaticObjects[id];
        }
      } else {
        int num = (int)id;
        object obj;
        if (objList.TryGetValue(num, out obj)) return obj;
        if (num < packList.Count) {
          Dictionary<string, object> pObj = packList[num];
          ElementCost o = new ElementCost();
          // Cached before the fields are read, so a cyclic reference back to this index returns
          // this instance instead of recursing.
          objList[num] = o;
          if (pObj.TryGetValue("Pack_Num", out obj)) { o.Pack_Num = Convert.ToInt32(obj); }
          if (pObj.TryGetValue("Element", out obj)) { o.Element = (Element)ClassCreator.UnPack(obj, packList, objList); }
          if (pObj.TryGetValue("Cost", out obj)) { o.Cost = Convert.ToInt32(obj); }
          return o;
        }
      }
      return null;
    }
    #endregion PackUnpack

    #region SerializeBin
    /// <summary>
    /// The file and byte helpers write the same stream; the Zip forms pass it through
    /// Utils.CompressData, and the matching DeserializeFromBinFile/Zip helpers read it back.
    /// </summary>
    public void SerializeToBinFile(string fileName) {
      System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }
    public void SerializeToBinFileZip(string fileName) {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    public byte[] SerializeBin() {
      using (GBufferWriter gb = new GBufferWriter()) {
        SerializeBin(gb);
        return gb.ToArray();
      }
    }

    public byte[] SerializeBinZip() {
      using (GBufferWriter gb = new GBufferWriter()) {
        SerializeBin(gb);
        return Utils.CompressData(gb.ToArray());
      }
    }

    /// <summary>
    /// Compact layout: type name, Element tag, Cost. No field keys are written, so DeserializeBin
    /// must read in exactly this order, and the layout cannot change without breaking older data.
    /// </summary>
    public void SerializeBin(GBufferWriter bw) {
      bw.Write("ElementCost");
      if (Element == null) {
        bw.Write((int)-1);
      } else if (Element.Static_ObjectID != 0) {
        bw.Write((int)-2);
        bw.Write(Element.Static_ObjectID);
      } else {
        int hashId = Element.HashID;
        bw.Write(hashId);
        // The writer remembers hashes it has already written, so an Element shared by several
        // holders is written in full once and by hash after that.
        if (!bw.ContainSavedObject(hashId)) {
          bw.AddToSaveObject(hashId);
          Element.SerializeBinVersionSafe(bw);
        }
      }
      bw.Write((int)Cost);
    }
    #endregion SerializeBin

    #region SerializeBinVersionSafe
    //----------------------------------------------
    public void SerializeToBinFileVersionSafe(string fileName) {
      System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    public void SerializeToBinFileVersionSafeZip(string fileName) {
      System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    public byte[] SerializeBinVersionSafe() {
      using (GBufferWriter gb = new GBufferWriter()) {
        SerializeBinVersionSafe(gb);
        return gb.ToArray();
      }
    }

    public byte[] SerializeBinVersionSafeZip() {
      using (GBufferWriter gb = new GBufferWriter()) {
        SerializeBinVersionSafe(gb);
        return Utils.CompressData(gb.ToArray());
      }
    }

    /// <summary>
    /// Field-tagged layout: type name, field count, then for each field its two lookup keys, an int
    /// end position, and the value. This lets DeserializeFieldVersionSafe skip fields it does not
    /// know.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw) {
      bw.Write("ElementCost");
      // Must equal the number of field records written below; adding a field means changing this
      // count and registering a reader in the static constructor.
      bw.Write((int)2);
      bw.Write(Utils.GetHash(7457872489973468822L, 6881404964288462805L));//Element;
      bw.Write(Utils.GetHash("Element", "Element"));
      // Writes a placeholder at the current position, then after the value is written goes back
      // and replaces it with the end position, so a reader can jump past the value.
      int posLenHead = bw.Position;
      bw.Write((int)posLenHead);
      int nextFieldPos;
      if (Element == null) {
        bw.Write((int)-1);
      } else if (Element.Static_ObjectID != 0) {
        bw.Write((int)-2);
        bw.Write(Element.Static_ObjectID);
      } else {
        int hashId = Element.HashID;
        bw.Write(hashId);
        if (!bw.ContainSavedObject(hashId)) {
          bw.AddToSaveObject(hashId);
          Element.SerializeBinVersionSafe(bw);
        }
      }
      nextFieldPos = bw.Position;
      bw.Position = posLenHead;
      bw.Write((int)nextFieldPos);
      // Moving back to the end is required; otherwise the next field would overwrite the bytes
      // just written.
      bw.Position = nextFieldPos;
      bw.Write(Utils.GetHash(2846186513405235898L, 1L));//Cost;
      bw.Write(Utils.GetHash("Cost", "int"));
      posLenHead = bw.Position;
      bw.Write((int)posLenHead);
      bw.Write((int)Cost);
      nextFieldPos = bw.Position;
      bw.Position = posLenHead;
      bw.Write((int)nextFieldPos);
      bw.Position = nextFieldPos;
    }
    #endregion SerializeBin

    #region DeserializeBin
    //----------------------------------------------
    public void DeserializeFromBinFile(string fileName) {
      // A missing file is ignored and the object keeps its current values.
      if (System.IO.File.Exists(fileName)) {
        DeserializeBin(System.IO.File.ReadAllBytes(fileName));
      }
    }
     
    public void DeserializeFromBinFileZip(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }
     
    public void DeserializeBin(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        // Consumes the "ElementCost" type name that SerializeBin writes first, then reads the body.
        br.ReadString();
        DeserializeBin(br);
      }
    }
     
    /// <summary>
    /// Same as DeserializeBin(byte[]), but the data is decompressed first.
    /// </summary>
    public void DeserializeBinZip(byte[] data) {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
        br.ReadString();
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Expects the reader to be positioned just after the type name, and reads the fields in the
    /// same order SerializeBin writes them.
    /// </summary>
    public void DeserializeBin(GBufferReader br) {
      //------------------ Read Field Element
      int type_Element = 0;
      type_Element = br.ReadInt32();
      if (type_Element == -1) {
        Element = null;
      } else if (type_Element == -2) {
        long id = br.ReadInt64();
        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
          Element = (Element)ClassCreator.StaticObjects[id];
        } else {
          Element = null;
        }
      } else if (br.ContainReadObject(type_Element)) {
        Element = (Element)br.GetReadObject(type_Element);
      } else {
        Element = ClassCreator.Create(br.ReadString()) as Element;
        if (Element != null) {
          br.AddToReadObject(type_Element, Element);
          Element.DeserializeBinVersionSafe(br);
        }
      }

      //------------------ Read Field Cost
      Cost = br.ReadInt32();

    }


    /// <summary>
    /// Consumes the leading type name, then builds a new instance; OnObjectCreated fires before any
    /// data is loaded into it.
    /// </summary>
    public static ElementCost DeserializeObject(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        br.ReadString();
        return DeserializeObject(br);
      }
    }
     
    public static ElementCost DeserializeObject(GBufferReader br) {
      ElementCost o = new ElementCost();
      o.DeserializeBin(br);
      return o;
    }

    //----------------------------------------------
    #endregion DeserializeBin

    #region DeserializeBinVersionSafe
    public bool DeserializeBinVersionSafe(GBufferReader br) {
      // Expects the type name to have been consumed already, as the byte[] overloads and the
      // Element field reader do. On any exception it records the message and returns false, and
      // fields read before the failure keep their new values.
      bool result = true;
      try {
        int zcount = br.ReadInt32();
        for (int i = 0; i < zcount; i++) {
          DeserializeFieldVersionSafe(br);
        }
      } catch (Exception e) {
        result = false;
        Error.AddError(e.Message);
      }
      return result;
    }

    /// <summary>
    /// Reads one field record: the first key, the second key, then the end position. A known key
    /// lets its reader consume the value; when neither key is known, the reader jumps to the end
    /// position and goes on with the next field.
    /// </summary>
    void DeserializeFieldVersionSafe(GBufferReader br) {
      string name = br.ReadString();
      string hName = br.ReadString();
      int nextPos = br.ReadInt32();
      if (ReadField.ContainsKey(name)) {
        ReadField[name](br, this);
      } else {
        Error.AddError("DeserializeBinVersionSafe: HashID ElementCost." + hName + " not found. Try load by hashName...");
        if (ReadField.ContainsKey(hName)) {
          ReadField[hName](br, this);
        } else {
          Error.AddError("DeserializeBinVersionSafe: HashName ElementCost." + hName + " not found. Goto next field.");
          br.Position = nextPos;
        }
      }
    }

    /// <summary>
    /// Same as DeserializeBinVersionSafe(byte[]) after decompression; a missing file leaves the
    /// object unchanged.
    /// </summary>
    public void DeserializeFromBinFileVersionSafeZip(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
      }
    }
     
    public void DeserializeFromBinFileVersionSafe(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
      }
    }
     
    public void DeserializeBinVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
     
    public void DeserializeBinVersionSafeZip(byte[] data) {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
        br.ReadString();
        DeserializeBinVersionSafe(br);
      }
    }
     
    public static ElementCost DeserializeObjectVersionSafe(byte[] data) {
      using (GBufferReader br = new GBufferReader(data, 0)) {
        br.ReadString();
        return DeserializeObjectVersionSafe(br);
      }
    }
     
    /// <summary>
    /// The result is returned even when reading failed partway, because the bool result is ignored
    /// here.
    /// </summary>
    public static ElementCost DeserializeObjectVersionSafe(GBufferReader br) {
      ElementCost o = new ElementCost();
      o.DeserializeBinVersionSafe(br);
      return o;
    }
    #endregion DeserializeBin

    #region ProgressSave
    /// <summary>
    /// The total counts one step at the start and one at the end, one per static or repeated
    /// Element reference, and one for Cost. These match the items Save writes.
    /// </summary>
    public void CalcMaxSize(ProgressCalc pc) {
      pc.MaxValue = pc.MaxValue + 1;
      //-------- Поле Element - Element
      if (Element != null) {
        if (Element.Element_ObjectID != 0) {
          pc.IncMax(1);
        } else { 
          // pc.ObjSet is keyed by GetHashCode, so an Element shared by several holders adds its
          // full size once and one step for each later reference.
          if (!pc.ObjSet.Contains(Element.GetHashCode())) {
            pc.ObjSet.Add(Element.GetHashCode());
            Element.CalcMaxSize(pc);
          } else {
            pc.IncMax(1);
          }
        }
      }
      //-------- Field Cost - int
      pc.IncMax(1);
      pc.MaxValue = pc.MaxValue+1;
    }
    //----------
    /// <summary>
    /// Сохранение объекта в файл в сокращенном не обратно совместимом формате
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    /// <param name="prg">Объект отображения прогресса. Можно использовать для какиh-то настроек контекста перед сохранением</param>
    public void Save(string fileName, ProgressCalc prg = null) {
      // The progress maximum is computed before writing only when a progress object is given, so
      // progress can be shown against a known total.
      if (prg != null)
        CalcMaxSize(prg);
      byte[] buf = null;
      using (FileStringSaver fs = new FileStringSaver(prg)) {
        // The object's own hash is passed as objHash so the item stream can identify this object;
        // in this form the data is built in memory and written to the file in one go.
        Save(fs, "ElementCost", "677FAF7F3706CA71", ((uint)GetHashCode()).ToString(), "");
        buf = fs.ToArray();
      }
      System.IO.File.WriteAllBytes(fileName, buf);
    }
    //----------
    /// <summary>
    /// Сохранение объекта в файл в текстовом виде
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    /// <param name="prg">Объект отображения прогресса. Можно использовать для какиh-то настроек контекста перед сохранением</param>
    public void SaveStr(string fileName, ProgressCalc prg = null) {
      if (prg != null)
        CalcMaxSize(prg);
      // Unlike Save(string), the saver is given the file name directly instead of returning bytes.
      using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
        Save(fs, "ElementCost", "677FAF7F3706CA71", ((uint)GetHashCode()).ToString() );
      }
    }
    //----------
    /// <summary>
    /// Сохранение объекта в поток потока записи. Используется для сохранения карты. Обратносовместимый формат
    /// </summary>
    /// <param name="fs">Поток записи</param>
    /// <param name="objName">Имя поля этого объекта в предке, если объект сериализуется как поле другого объекта</param>
    /// <param name="objID">ID поля этого объекта в предке, если объект сериализуется как поле другого объекта</param>
    /// <param name="objHash">Уникальный номер обекта для избежания зацикливания</param>
    /// <param name="key">Ключ объекта в словаре, если объект сериализуется как элемент словаря</param>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
      // An 'O' item opens the object, with class and field IDs only when objID is non-empty, and
      // the 'E' item at the end closes it with the same name and field ID; Load stops at that 'E'.
      if (objID != "")
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "677FAF7F3706CA71", FieldID = objID, KeyValue = key, Hash = objHash });
      else
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      //-------- Поле Element - Element
      if (Element != null) {
        // A static Element is written as a 'P' item holding its static ID, the first sighting of a
        // non-static one as a nested object, and later sightings as a 'P' item holding only its
        // hash.
        if (Element.Element_ObjectID != 0) {
          fs.Write(new FSItem('P') { Name = "Element", ClassID = "5F7FA95B1405FFD5", FieldType = "Class", FieldID = "677FAF842106CE96", StaticID = Element.Element_ObjectID.ToString() });
        } else if (!fs.ObjSet.Contains(Element.GetHashCode())) {
          fs.ObjSet.Add(Element.GetHashCode());
          Element.Save(fs, "Element", "677FAF842106CE96", ((uint)Element.GetHashCode()).ToString());
        } else {
          fs.Write(new FSItem('P') { Name = "Element", Hash = ((uint)Element.GetHashCode()).ToString(), ClassID = "5F7FA95B1405FFD5", FieldType = "Class", FieldID = "677FAF842106CE96" });
        }
      }
      //-------- Field Cost - int
      fs.Write(new FSItem('P') { Name = "Cost", FieldType = "Int", FieldID = "277FAF8DE006D2BA", Value = Cost.ToString() });
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }
    #endregion ProgressSave

    #region Load
    public void Load(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
        using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) {
          Load(fs);
        }
      }
    }

    public void LoadStr(string fileName, ProgressCalc prg = null) {
      if (System.IO.File.Exists(fileName)) {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
          Load(fs);
        }
      }
    }

    /// <summary>
    /// Reads items until this object's closing 'E' and dispatches on FieldID; items with other
    /// field IDs are skipped, which lets files with extra fields load.
    /// </summary>
    public void Load(FileStringLoader sr) {
      while (!sr.EndFile) {
        FSItem fsItem = sr.Read();
        if (fsItem.Mode == 'E')
          return;
        if (fsItem.FieldID == "677FAF842106CE96") {
          {
            if (fsItem.FieldType == "Class" && fsItem.ClassID == "5F7FA95B1405FFD5") {
              FSItem curItem = fsItem;
              if (curItem.Mode != 'E' || curItem.FieldID != "677FAF842106CE96") {
                Element initObject = null;
                long staticID = 0;
                // An empty or "0" StaticID leaves staticID 0, so the hash path is used.
                if (!string.IsNullOrEmpty(curItem.StaticID) && curItem.StaticID != "0") {
                  long.TryParse(curItem.StaticID, out staticID);
                }
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
                  initObject = (Element)ClassCreator.StaticObjects[staticID];
                } else {
                  uint hash = 0;
                  if (!string.IsNullOrEmpty(curItem.Hash) && curItem.Hash != "0") {
                    uint.TryParse(curItem.Hash, out hash);
                  }
                  // Elements already loaded are cached in sr.Objects by hash; a 'P' item whose
                  // hash is not yet cached leaves Element null.
                  if (hash != 0 && sr.Exists(hash)) {
                    initObject = (Element)sr.Objects[hash];
                  } else if (curItem.Mode != 'P') {
                    initObject = new Element();
                    if (hash != 0) {
                      sr.Objects[hash] = initObject;
                    }
                    initObject.Load(sr);
                  }
                }
                Element = initObject;
              }
            } else {
              // The field ID matches but the type or class does not: items are read and discarded
              // up to the 'E' that closes this field ID.
              FSItem curItem = fsItem;
              if (curItem.Mode != 'E' || curItem.FieldID != "677FAF842106CE96") {
                do {
                  curItem = sr.Read();
                  if (curItem.Mode == 'E' && curItem.FieldID == "677FAF842106CE96") {
                    break;
                  }
                } while (!sr.EndFile);
              }
            }
          }
          
          continue;
        }
        if (fsItem.FieldID == "277FAF8DE006D2BA") {
          {
            // Only an item of type "Int" sets Cost; other items for this field ID are skipped.
            if (fsItem.FieldType == "Int") {
              FSItem curItem = fsItem;
              if (curItem.Mode != 'E' || curItem.FieldID != "277FAF8DE006D2BA") {
                Cost = curItem.AsInt();
              }
            } else {
              FSItem curItem = fsItem;
              if (curItem.Mode != 'E' || curItem.Mode == 'E' && curItem.FieldID != "277FAF8DE006D2BA") {
                do {
                  curItem = sr.Read();
                  if (curItem.Mode == 'E' && curItem.FieldID == "277FAF8DE006D2BA") {
                    break;
                  }
                } while (!sr.EndFile);
              }
            }
          }
          
          continue;
        }
      }
    }

    public void LoadMod(string data) {
      // Changes the object only when the "ElementCost" root object exists and has at least one
      // field; the root is freed in finally even if LoadMod throws.
      using (GStringReader gs = new GStringReader(data)) {
        if (gs.RootObject != null) {
          ReadItem sri = gs.RootObject.ReadObject("ElementCost");
          try {
            if (sri != null && sri.Fields != null && sri.Fields.Count > 0){
              LoadMod(sri);
            }
            return;
          } catch (Exception e) {
            throw e;
          } finally { gs.RootObject.Free(); }
        }
      }
    }
    public void LoadMod(ReadItem sr) {
      // Applies a partial override: fields missing from sr keep their current values.
      if (sr == null) return;
      long valueID = 0;
      ReadItem sri = null;
      //------ Read Field Element - Element
      if (sr.Exists("Element")) {
        sri = sr.ReadObject("Element");
        if (sri != null) {
          if (sri.Exists("ValueID")) {
            valueID = sri.ReadInt64("ValueID");
            // A ValueID of 0 or one that is not registered leaves the current Element as it is;
            // the lookup uses AllStaticObjects, not StaticObjects.
            if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
              Element  = (Element)ClassCreator.AllStaticObjects[valueID];
            }
          } else {
            // Without a ValueID the override is applied to the existing Element, which is created
            // first if it is null.
            if (Element == null) Element = new Element();
            Element.LoadMod(sri);
          }
        }
      }
      //------ Read Field Cost - int
      if (sr.Exists("Cost")) {
        // Cost changes only if the override names it.
        Cost = sr.ReadInt32("Cost");
      }
    }
    public void InitMod(string data) {
      using (GStringReader gs = new GStringReader(data)) {
        if (gs.RootObject != null) {
          ReadItem sri = gs.RootObject.ReadObject("ElementCost");
          try {
            if (sri != null && sri.Fields != null && sri.Fields.Count > 0){
              InitMod(sri);
            }
            return;
          } catch (Exception e) {
            throw e;
          } finally { gs.RootObject.Free(); }
        }
      }
    }
    /// <summary>
    /// Unlike LoadMod(ReadItem), only a ValueID reference can replace Element; nested Element
    /// overrides and Cost are ignored.
    /// </summary>
    public void InitMod(ReadItem sr) {
      if (sr == null) return;
      long valueID = 0;
      ReadItem sri = null;
      if (sr.Exists("Element")) {
        sri = sr.ReadObject("Element");
        if (sri != null) {
          if (sri.Exists("ValueID")) {
            valueID = sri.ReadInt64("ValueID");
            if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID)) {
              Element  = (Element)ClassCreator.AllStaticObjects[valueID];
            }
          }
        }
      }
    }
    #endregion Load

    #region SaveLoad
    //-----------------------------------
    public string Serialize(string tag_name) {
      // An empty tag name falls back to "ElementCost", the same default that Deserialize uses.
      if (tag_name == "") tag_name = "ElementCost";
      using (GStringWriter sw = new GStringWriter()) {
        Serialize(sw, tag_name);
        return sw.ToString();
      }
    }
    //-----------------------------------
    public void Serialize(GStringWriter sw, string tag_name) {
      if (tag_name == "") tag_name = "ElementCost";
      if (sw == null) { //For version without global first initialize
        sw = new GStringWriter();
      }
      // The ClassID written here is what Deserialize compares before it reads any field.
      sw.WriteObject(tag_name);
      sw.WriteField("ClassID", 7457872468867730033);
      //------ WriteField Element - Class:Element
      if (Element != null) {
        // A static Element is written by ObjectID; any other Element is written as a hash, with
        // its full body nested only the first time this writer sees it.
        if (Element.Element_ObjectID != 0) { 
          sw.WriteField("Element.ObjectID", Element.Element_ObjectID);
        } else {
          sw.WriteField("Element.Hash", Element.GetHashCode());
          if (!sw.ObjSet.Contains(Element.GetHashCode())) {
            Element.Serialize(sw, "Element");
            sw.ObjSet.Add(Element.GetHashCode());
          }
        }
      }
      //------ WriteField Cost - int
      sw.WriteField("Cost", Cost);
      sw.WriteEndObject(tag_name);
    }
    //-----------------------------------
    public static ElementCost Deserialize(string data, string tag_name, bool isStatic = false) {
      // Returns null when the text has no root or the tag is missing or empty; if the tag exists
      // but ClassID does not match, a default object (null Element, Cost 1) is returned.
      if (tag_name == "") tag_name = "ElementCost";
      using (GStringReader gs = new GStringReader(data)) {
        if (gs.RootObject != null) {
          ReadItem sri = gs.RootObject.ReadObject(tag_name);
          try {
            if (sri != null && sri.Fields != null && sri.Fields.Count > 0){
              ElementCost obj = new ElementCost();
              if (sri.ReadInt64("ClassID") == 7457872468867730033) {
                obj.Deserialize(sri, isStatic);
              }
              return obj;
            }
          } catch (Exception e) {
            throw e;
          } finally { gs.RootObject.Free(); }
        }
      }
      return null;
    }
    //-----------------------------------
    public void Deserialize(ReadItem sr, bool isStatic = false) {
      // Element is reset first, so input without an Element entry leaves it null instead of
      // keeping an old value.
      Element = null;
      if (sr == null) return;
      int Element_Hash = 0;
      long Element_ObjectID = 0;
      // The static ID is read only when isStatic is true, and this object is registered under it
      // only if the ID is nonzero and not already taken.
      if (sr.Exists("StaticObjectID") && isStatic) {
        ElementCost_ObjectID = sr.ReadInt64("StaticObjectID");
        if (ElementCost_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ElementCost_ObjectID))
          ClassCreator.AllStaticObjects[ElementCost_ObjectID] = this;
      }
      //------ ReadField Element - Class:Element
      if (sr.Exists("Element.ObjectID")) {
        Element_ObjectID = sr.ReadInt64("Element.ObjectID");
        // An unregistered ObjectID leaves Element null.
        if (Element_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Element_ObjectID)) {
          Element = (Element)ClassCreator.StaticObjects[Element_ObjectID];
        }
 
      } else if (sr.Exists("Element") || sr.Exists("Element.Hash")) {
        Element_Hash = sr.ReadInt32("Element.Hash");
        // A hash already cached in this reader's StringReader gives the shared instance; otherwise
        // a new Element is read from the nested "Element" object and cached under a nonzero hash
        // for later references.
        if (Element_Hash != 0 && sr.StringReader.Exists(Element_Hash)) {
          Element = (Element)sr.StringReader.Objects[Element_Hash];
        } else {
          Element = new Element();
          ReadItem tmpSr = sr.ReadObject("Element");
          Element.Deserialize(tmpSr, isStatic);
          if (Element_Hash != 0)
            sr.StringReader.Objects[Element_Hash] = Element;
        }
      }
      //------ ReadField Cost - int
      Cost = sr.ReadInt32("Cost");
    }
 
    //-----------------------------------
    //-----------------------------------
    #endregion  SaveLoad
  }
}
