using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
namespace LogicEngine
{
  /// <summary>
  /// Holds an ordered list of Asset items that may contain nulls and the same item more than once,
  /// and saves or restores it in several formats. Each format writes an item with a nonzero static
  /// ID only as that ID, and writes any other shared item only once, with later occurrences stored
  /// as references to it.
  /// </summary>
  public class AssetList : IPackable, IClonable
  {
    /// <summary>
    /// Called from the parameterless constructor only, so instances built by the copy constructor
    /// or Clone do not raise it.
    /// </summary>
    public static Action<AssetList> OnObjectCreated;

    #region Export...

    /// <summary>
    /// Pack_Num and Pack_ID are set by Pack. Pack_ID marks the pack pass that last wrote this
    /// object, and Pack_Num is its index in that pass's list.
    /// </summary>
    public int Pack_Num = 0;
    public long Pack_ID = 0;
    public AssetList PrototypeObject = null;

    public string EditorObjectName
    {
      get;
      set;
    }

    public long AssetList_ObjectID = 0;
    public long Static_ObjectID => AssetList_ObjectID;

    #region Поля

    public List<Asset> Assets = new List<Asset>();

    #endregion

    #region Свойства

    #endregion

    #endregion

    #region Служебное

    /// <summary>
    /// Zero means no hash has been assigned yet, and HashID then assigns one on first read.
    /// </summary>
    int hashID = 0;

    /// <summary>
    /// Интегральное свойство, которое позволяет НЕ создавать хэш-код объекта, если он не нужен,
    /// а создать его, когда необходимо и использовать уже созданный хэш-код
    /// </summary>
    public int HashID
    {
      get
      {
        // The copy constructor does not set hashID, so copies get their hash here on first use.
        if (hashID == 0)
        {
          // Interlocked.Exchange makes the store atomic. Two racing callers can still each store a
          // fresh hash, and the last one wins.
          System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
        }
        return hashID;
      }
    }

    /// <summary>
    /// The parameterless constructor assigns the hash straight away and then notifies subscribers,
    /// so a handler sees an object whose Assets is an empty list.
    /// </summary>
    public AssetList()
    {
      hashID = ClassCreator.NewHash;
      if (OnObjectCreated != null)
        OnObjectCreated.Invoke(this);
    }

    public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }

    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) { }

    ~AssetList()
    {
    }

    #endregion

    #region Конструкторы и функции

    /// <summary>
    /// This shares the source's list instance rather than copying it, so later changes to either
    /// object's list show in both.
    /// </summary>
    public void CopyFrom(AssetList obj)
    {
      if (obj == null) return;
      Assets = obj.Assets;
    }

    /// <summary>
    /// Copy constructor. It builds a new list but keeps the same Asset references, static or not,
    /// so items are shared with the source. A null source list stays null, and null entries are
    /// kept in their positions.
    /// </summary>
    public AssetList(AssetList obj)
    {
      if (obj == null) return;
      if (obj.Assets != null)
      {
        Assets = new List<Asset>();
        for (int n1 = 0; n1 < obj.Assets.Count; n1++)
        {
          if (obj.Assets[n1] != null)
          {
            if (ClassCreator.StaticObjects.ContainsKey(obj.Assets[n1].Static_ObjectID))
            {
              Assets.Add(obj.Assets[n1]);
            }
            else
            {
              Assets.Add(obj.Assets[n1]);
            }
          }
          else
          {
            Assets.Add(null);
          }
        }
      }
      else
        Assets = null;
    }

    public void Clear()
    {
      if (Assets != null)
      {
        Assets.Clear();
      }
    }

    public AssetList Clone()
    {
      return new AssetList(this);
    }

    public object CloneObject()
    {
      return new AssetList(this);
    }

    //============================================================

    /// <summary>
    /// Интерфейс для упаковки объекта с учётом связей
    /// </summary>
    public List<Dictionary<string, object>> PackObject()
    {
      // Entry point for link-aware packing. The first object packed takes index 0, and
      // UnPackObject relies on that to find the root.
      List<Dictionary<string, object>> packList = new List<Dictionary<string , object>>();

      // ClassCreator.NewPackID gives each call a new pass ID. Any object whose Pack_ID differs is
      // treated as not yet written in this pass.
      long packID = ClassCreator.NewPackID();
      Pack(packList, packID);
      return packList;
    }

    /// <summary>
    /// Функция создания упакованного объекта. Служебная функция
    /// </summary>
    /// <param name="packList"></param>
    /// <returns></returns>
    public object Pack(List<Dictionary<string, object>> packList, long packID)
    {
      string className = this.GetType().Name;
      // Objects registered as static are never copied into the pack list. Only a "ClassName#ID"
      // reference is returned.
      if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
      {
        return className + "#" + Static_ObjectID;
      }

      // This object was already packed in this pass, so only a reference to its slot is returned.
      // This keeps shared items from being written twice and makes cycles terminate.
      if (Pack_ID == packID) return className + "#" + Pack_Num;

      Dictionary<string, object> dictObj = new Dictionary<string, object>();
      // The dictionary is added and the pass ID is recorded before the children are packed. If a
      // child points back to this list, it then gets a reference instead of recursing forever.
      int pack_Num = Global.AddItem(packList, dictObj);

      Pack_ID = packID;
      Pack_Num = pack_Num;
      dictObj["Pack_Num"] = pack_Num;

      if (this.Assets != null)
      {
        List<object> objAssets = new List<object>();
        foreach (var item in this.Assets)
        {
          // A null entry is kept as null in its position.
          objAssets.Add(item == null ? null : item.Pack(packList, packID));
        }
        dictObj["Assets"] = objAssets;
      }
      return className + "#" + pack_Num;
    }

    /// <summary>
    /// Функция распаковки связанных объектов. Возвращает основной объект
    /// </summary>
    /// <param name="packList"></param>
    /// <returns></returns>
    public static AssetList UnPackObject(List<Dictionary<string, object>> packList)
    {
      // An empty or null list, or a null root entry, returns null rather than throwing.
      if (packList != null && packList.Count > 0 && packList[0] != null)
      {
        Dictionary<int, object> objList = new Dictionary<int, object>();
        return UnPack(packList, 0, objList) as AssetList;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Служебная функция распаковки связей
    /// </summary>
    /// <param name="packList"></param>
    /// <param name="id"></param>
    /// <param name="objList"></param>
    /// <returns></returns>
    public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    {
      // IDs with any of the upper 32 bits set are treated as static-object IDs. Smaller values are
      // indexes into packList. A static ID missing from the table returns null.
      if (id >> 32 != 0)
      {
        if (ClassCreator.StaticObjects.ContainsKey(id))
          return ClassCreator.StaticObjects[id];
        else
          return null;
      }

      // This cast keeps only the low 32 bits, which is safe because the check above ensures the
      // upper bits are zero.
      int num = (int)id;

      object obj;
      //проверяем, существует ли уже такой объект. Если существует, то вставляем ссылку на него
      if (objList.TryGetValue(num, out obj))
        return obj;

      //если не существует, то создаём его и заполняем всеми найденными данными
      if (num >= packList.Count) return null;

      Dictionary<string, object> dictObj = packList[num];

      // The new object is registered in objList before its fields are read, so that child entries
      // pointing back to this index get this instance.
      AssetList newObj = new AssetList();

      //в первую очередь вносим его в список распакованных объектов, т.к. это объект верхнего уровня
      objList[num] = newObj;

      if (dictObj.TryGetValue("Pack_Num", out obj))
      {
        newObj.Pack_Num = Convert.ToInt32(obj);
      }

      if (dictObj.TryGetValue("Assets", out obj))
      {
        // The "Assets" entry must be a List<object>, and any other type throws
        // InvalidCastException.
        List<object> objs = (List<object>)obj;
        newObj.Assets = new List<Asset>(objs.Count);
        foreach (object item in objs)
        {
          newObj.Assets.Add((Asset)ClassCreator.UnPack(item, packList, objList));
        }
      }
      return newObj;
    }

    //====

    /// <summary>
    /// Сериализация объекта в бинарный файл
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void SerializeToBinFile(string fileName)
    {
      // Writes the compact format, which must be read back with DeserializeBin and not with the
      // version-tolerant reader.
      File.WriteAllBytes(fileName, this.SerializeBin());
    }

    /// <summary>
    /// Сериализация объекта в бинарный файл с компрессией
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void SerializeToBinFileZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
    }

    /// <summary>
    /// Each call uses a fresh writer, so the table of already-written objects starts empty and
    /// shared items are written once per call.
    /// </summary>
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
    /// Сериализация объекта нестабильная по отношению к версии АПИ. 
    /// </summary>
    /// <param name="bw">Буффер для сериализации</param>
    public void SerializeBin(GBufferWriter bw)
    {
      //название класса
      bw.Write("AssetList");

      //Поля объекта

      //Начало массива объектов: var Assets
      if (this.Assets == null)
      {
        bw.Write(-1);
      }
      else
      {
        bw.Write(this.Assets.Count);
        for (int i1rp = 0; i1rp < this.Assets.Count; i1rp++)
        {
          if (this.Assets[i1rp] == null)
          {
            bw.Write(-1);
            continue;
          }

          // A nonzero static ID takes precedence, so static items are always written as ID
          // references and their contents are never written.
          if (Assets[i1rp].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(Assets[i1rp].Static_ObjectID);
            continue;
          }

          int propertyHashID = this.Assets[i1rp].HashID;
          bw.Write(propertyHashID);
          // The hash is marked as saved before the body is written, so a nested reference back to
          // the same item writes only the hash.
          if (!bw.ContainSavedObject(propertyHashID))
          {
            //данного объекта НЕТ в буффере сохранения. Записываем объект
            bw.AddToSaveObject(propertyHashID);
            this.Assets[i1rp].SerializeBinVersionSafe(bw);
          }
        }
      }
    }

    /// <summary>
    /// Сериализация объекта устойчивая к изменению версии АПИ.
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void SerializeToBinFileVersionSafe(string fileName)
    {
      File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
    }

    /// <summary>
    /// Сериализация объекта устойчивая к изменению версии АПИ в сжатом виде.
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
      File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
    }

    /// <summary>
    /// Сериализация объекта устойчивая к изменению версии АПИ
    /// </summary>
    public byte[] SerializeBinVersionSafe()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return bw.ToArray();
      }
    }

    /// <summary>
    /// Сериализация объекта устойчивая к изменению версии АПИ в сжатом формате
    /// </summary>
    public byte[] SerializeBinVersionSafeZip()
    {
      using (GBufferWriter bw = new GBufferWriter())
      {
        SerializeBinVersionSafe(bw);
        return Utils.CompressData(bw.ToArray());
      }
    }

    /// <summary>
    /// Сериализация объекта устойчивая к изменению версии АПИ. 
    /// </summary>
    /// <param name="bw">Буффер для сериализации</param>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
      //название класса
      bw.Write("AssetList");
      bw.Write(1);//версия устойчивого формата
      bw.Write(Utils.GetHash(2265167231124108554L, 7313750817654571989L));

      bw.Write(Utils.GetHash("Assets", "List<Asset>"));

      //Позиция данных
      int curPosition = bw.Position;
      // This placeholder is overwritten after the list is written. For example, if it sits at
      // offset 40 and the list data ends at offset 95, 95 is stored here.
      bw.Write(curPosition);

      //Поля объекта

      //Начало массива объектов: var Assets
      if (this.Assets == null)
      {
        bw.Write(-1);
      }
      else
      {
        bw.Write(this.Assets.Count);
        for (int i1rp = 0; i1rp < this.Assets.Count; i1rp++)
        {
          if (this.Assets[i1rp] == null)
          {
            bw.Write(-1);
            continue;
          }

          if (Assets[i1rp].Static_ObjectID != 0)
          {
            bw.Write(-2);
            bw.Write(Assets[i1rp].Static_ObjectID);
            continue;
          }

          int propertyHashID = this.Assets[i1rp].HashID;
          bw.Write(propertyHashID);
          if (!bw.ContainSavedObject(propertyHashID))
          {
            //данного объекта НЕТ в буффере сохранения. Записываем объект
            bw.AddToSaveObject(propertyHashID);
            // Nested items use their own version-tolerant writer, so each one carries its own
            // field headers.
            this.Assets[i1rp].SerializeBinVersionSafe(bw);
          }
        }
      }
      //конец массива объектов: var Assets

      //длина записанных данных
      int curLength = bw.Position;

      //записываем длину поля данных
      bw.Position = curPosition;
      bw.Write(curLength);

      //восстанавливаем позицию
      bw.Position = curLength;
    }

    /// <summary>
    /// Десериализация объекта из бинарного файла. Нестабильная к версии бинарного формата АПИ
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void DeserializeFromBinFile(string fileName)
    {
      // A missing file is silently ignored and leaves the object unchanged.
      if (File.Exists(fileName))
        DeserializeBin(File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// Десериализация объекта из бинарного файла в сжатом формате. Нестабильная к версии бинарного формата АПИ.
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void DeserializeFromBinFileZip(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }

    /// <summary>
    /// Десериализация объекта. Нестабильная к версии бинарного формата АПИ
    /// </summary>
    /// <param name="data">Массив байтов содержащих сериализованные данные объекта</param>
    public void DeserializeBin(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Десериализация объекта в сжатом формате. Нестабильная к версии бинарного формата АПИ
    /// </summary>
    /// <param name="data">Массив байтов содержащих сериализованные данные объекта</param>
    public void DeserializeBinZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        DeserializeBin(br);
      }
    }

    /// <summary>
    /// Десериализация объекта из потока в буффере. Нестабильная к версии бинарного формата АПИ
    /// </summary>
    /// <param name="br">Поток в буффере с сериализованными данными объекта</param>
    public void DeserializeBin(GBufferReader br)
    {
      //var Assets
      int nLen_0 = 0;
      int nCount_0 = 0;

      // -1 restores a null list. Any other count creates a fresh list, replacing any existing
      // contents.
      nCount_0 = br.ReadInt32();
      if (nCount_0 == -1)
      {
        this.Assets = null;
      }
      else
      {
        this.Assets = new List<Asset>();
        for (int i1rp = 0; i1rp < nCount_0; i1rp++)
        {
          nLen_0 = br.ReadInt32();
          if (nLen_0 == -1)
          {
            this.Assets.Add(null);

          }
          else if (nLen_0 == -2)
          {
            //объект из таблицы статических объектов
            long id = br.ReadInt64();
            // A static ID that is zero or unknown yields a null entry rather than an error, and
            // the list keeps its length.
            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
            {
              this.Assets.Add((Asset)ClassCreator.StaticObjects[id]);
            }
            else
            {
              this.Assets.Add(null);
            }
          }
          else if (br.ContainReadObject(nLen_0))
          {
            //объект присутствует в таблице десериализации. просто вносим объект в список
            this.Assets.Add((Asset)br.GetReadObject(nLen_0));
          }
          else
          {
            // The class name is read from the stream to create the item. If it cannot be created
            // or is not an Asset, a null is added and its body is not consumed, so the stream
            // position is left at the body.
            Asset dataItem_0 = LogicEngine.ClassCreator.Create(br.ReadString()) as Asset;

            //вносим объект в таблицу десериализации
            if (dataItem_0 != null)
            {
              // The item is registered before its body is read, so that references back to it
              // inside the body resolve to this instance.
              br.AddToReadObject(nLen_0, dataItem_0);
              // Item bodies are read with the version-tolerant reader, as the compact writer writes
              // them.
              dataItem_0.DeserializeBinVersionSafe(br);
            }
            this.Assets.Add(dataItem_0);
          }
        }
      }
    }
    public static AssetList DeserializeObject(byte[] data)
    {
      using(GBufferReader br = new GBufferReader(data, 0))
      {
        return DeserializeObject(br);
      }
    }
    public static AssetList DeserializeObject(GBufferReader br)
    {
      AssetList obj = new AssetList();
      obj.DeserializeBin(br);
      return obj;
    }

    /// <summary>
    /// Десериализация массива байт в объект. Стабильная к версии бинарного формата API
    /// </summary>
    /// <param name="br"></param>
    /// <returns></returns>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
      // The version-tolerant reader reads a field count, then that many fields. Any exception is
      // logged and reported as false instead of being thrown. Fields read before the failure stay
      // applied.
      bool bSuccess = true;
      try
      {
        int len = br.ReadInt32();
        for (int i = 0; i < len; i++)
        {
          DeserializeFieldVersionSafe(br);
        }
      }
      catch (Exception ex)
      {
        bSuccess = false;
        LogicEngine.Error.AddError(ex.Message);
      }
      return bSuccess;
    }

    /// <summary>
    /// Властные делегаты для чтения устойчивых форматов сериализации бинарных объектов
    /// </summary>
    /// <param name="br">Буффер с объектом</param>
    /// <param name="obj">Объект, куда следует внести данные из буффера</param>
    private delegate void DReadAssetListField(GBufferReader br, AssetList obj);

    /// <summary>
    /// Maps a field key to its reader. The same reader is stored under both the name-and-type hash
    /// and the numeric-pair hash, so either key found in a stream selects it.
    /// </summary>
    private static Dictionary<string, DReadAssetListField> ReadField;

    static AssetList()
    {
      ReadField = new Dictionary<string, DReadAssetListField>();

      //var Assets
      ReadField[Utils.GetHash("Assets", "List<Asset>")] = ReadField[Utils.GetHash(2265167231124108554L, 7313750817654571989L)] = (GBufferReader br, AssetList obj) =>
      {
        int nLen = 0;

        // This is the same item encoding as DeserializeBin: -1 for a null list or item, -2 for a
        // static ID, a known hash for reuse, and otherwise a class name followed by the body.
        int nCount = br.ReadInt32();
        if (nCount == -1)
          obj.Assets = null;
        else
        {
          obj.Assets = new List<Asset>();
          for (int i = 0; i < nCount; i++)
          {
            nLen = br.ReadInt32();
            if (nLen == -1)
            {
              obj.Assets.Add(null);
            }
            else if (nLen == -2)
            {
              //объект из таблицы статических объектов
              long id = br.ReadInt64();
              if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
              {
                obj.Assets.Add((Asset)ClassCreator.StaticObjects[id]);
              }
              else
              {
                obj.Assets.Add(null);
              }
            }
            else if (br.ContainReadObject(nLen))
            {
              //объект присутствует в таблице десериализации. просто вносим объект в список
              obj.Assets.Add((Asset)br.GetReadObject(nLen));
            }
            else
            {
              Asset dataItem = ClassCreator.Create(br.ReadString()) as Asset;

              //вносим объект в таблицу десериализации
              if (dataItem != null)
              {
                br.AddToReadObject(nLen, dataItem);
                dataItem.DeserializeBinVersionSafe(br);
              }
              obj.Assets.Add(dataItem);
            }
          }
        }
      };
    }

    /// <summary>
    /// Десериализация поля из потока в буффере. Стабильная к версии бинарного формата API
    /// </summary>
    /// <param name="br"></param>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
      // A field header holds a key, a fallback key, and the absolute position where the field
      // ends.
      string propertyName = br.ReadString();
      string propertyTypeName = br.ReadString();
      int positionEndField = br.ReadInt32();

      //вызываем десериализацию, если необходимо
      if (ReadField.ContainsKey(propertyName))
      {
        ReadField[propertyName].Invoke(br, this);
        return;
      }

      Error.AddError("DeserializeBinVersionSafe: HashID AssetList." + propertyTypeName + " not found. Try load by hashName...");
      if (ReadField.ContainsKey(propertyTypeName))
      {
        ReadField[propertyTypeName].Invoke(br, this);
        return;
      }

      Error.AddError("DeserializeBinVersionSafe: HashName AssetList." + propertyTypeName + " not found. Goto next field.");
      // Skipping depends on the writer having stored an absolute end position. A wrong value here
      // would misalign every field that follows.
      br.Position = positionEndField;
    }

    /// <summary>
    /// Десериализация объекта из бинарного файла в сжатом формате. Стабильная к версии бинарного формата АПИ.
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
    }

    /// <summary>
    /// Десериализация объекта из бинарного файла. Стабильная к версии бинарного формата АПИ
    /// </summary>
    /// <param name="fileName">Имя бинарного файла</param>
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
      if (File.Exists(fileName))
        DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
    }

    /// <summary>
    /// Десериализация объекта. Стабильная к версии бинарного формата АПИ
    /// </summary>
    /// <param name="data">Массив байтов содержащих сериализованные данные объекта</param>
    public void DeserializeBinVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        DeserializeBinVersionSafe(br);
      }
    }

    /// <summary>
    /// Десериализация объекта в сжатом формате. Стабильная к версии бинарного формата АПИ
    /// </summary>
    /// <param name="data">Массив байтов содержащих сериализованные данные объекта</param>
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
      {
        DeserializeBinVersionSafe(br);
      }
    }

    public static AssetList DeserializeObjectVersionSafe(byte[] data)
    {
      using (GBufferReader br = new GBufferReader(data, 0))
      {
        return DeserializeObjectVersionSafe(br);
      }
    }

    public static AssetList DeserializeObjectVersionSafe(GBufferReader br)
    {
      AssetList obj = new AssetList();
      obj.DeserializeBinVersionSafe(br);
      return obj;
    }

    //============================================================
    //============================================================

    /// <summary>
    /// Подсчёт максимального количества элементов для объекта
    /// </summary>
    /// <param name="pc">Переменная подсчёта максимального количества элементов для сериализации</param>
    public void CalcMaxSize(ProgressCalc pc)
    {
      // Counts the progress steps that Save will report. The increments must match the tags
      // written by Save so that the progress bar reaches its maximum.
      pc.MaxValue++; //класс (номер таблицы класса + имя класса + длина данных)

      if (this.Assets != null)
      {
        pc.IncMax(1); //объект (имя объекта + номер таблицы класса)
        pc.IncMax(1); //поле (имя поля + длина данных)
        for (int i = 0; i < this.Assets.Count; i++)
        {
          if (this.Assets[i] != null)
          {
            // Static items are counted as a single reference step, in the same way that Save
            // writes them.
            if (this.Assets[i].Asset_ObjectID != 0)
            {
              //объект есть в системе статических объектов, поэтому считаем, что мы его уже записали
              pc.IncMax(1); //поток. тег, имя, тип данных и ссылка на статический объект
            }
            else
            {
              //элемент массива не равен null
              if (!pc.ObjSet.Contains(Assets[i].GetHashCode()))
              {
                //такого объекта нет в массиве, поэтому записываем объект
                pc.ObjSet.Add(Assets[i].GetHashCode());
                Assets[i].CalcMaxSize(pc); //элемент массива свойства
              }
              else
              {
                //уже существует в таблице, поэтому просто записываем ссылку на него
                pc.IncMax(1); //поток. тег, имя, тип данных и ссылка на не статический объект
              }
            }
          }
          else
          {
            pc.IncMax(1); //элемент массива объектов
          }
        }
        pc.IncMax(1); //конец объекта
      }
      pc.MaxValue++; //конец класса
    }

    /// <summary>
    /// Сохранить объект AssetList в файл
    /// </summary>
    /// <param name="fileName">Имя файла для сохранения</param>
    public void Save(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);

      byte[] data = null;
      using (FileStringSaver fs = new FileStringSaver(prg))
      {
        // The object ID is passed as non-empty, so the root tag carries the class and field IDs
        // that Load uses for matching.
        Save(fs, "AssetList", "576F7D93B701F25F", ((uint)this.GetHashCode()).ToString()); //записываем текущий объект

        data = fs.ToArray();
      }

      File.WriteAllBytes(fileName, data);
    }

    /// <summary>
    /// Сохранить объект AssetList в текстовый файл
    /// </summary>
    /// <param name="fileName">Имя текстового файла для сохранения</param>
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
      if (prg != null)
        CalcMaxSize(prg);

      using (FileStringSaver fs = new FileStringSaver(fileName, prg))
      {
        Save(fs, "AssetList", "576F7D93B701F25F", ((uint)this.GetHashCode()).ToString()); //записываем текущий объект
      }
    }

    /// <summary>
    /// Сохранить текущий объект в текстовом потоке
    /// </summary>
    /// <param name="fs">Текстовый поток для записи объекта</param>
    /// <param name="objName">Имя объекта для записи</param>
    /// <param name="objID">ID объекта для записи</param>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
      if (objID != "")
      {
        // A non-empty objID writes a full class header. Nested items are saved with an empty ID
        // and get only a name, key and hash.
        fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "576F7D93B701F25F", FieldID = objID, KeyValue = key, Hash = objHash });
      }
      else
      {
        fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
      }

      // { 1 : var Assets
      if (this.Assets != null)
      {
        fs.Write(new FSItem('O') { Name = "Assets", FieldID = "1F6F7D986801F50A", ListType = "List", FieldType = "Class", ClassID = "657FA99E660603D5", Hash = ((uint)this.Assets.GetHashCode()).ToString() });

        // Tags are 'O' to open, 'P' for a single property and 'E' to close. The count comes first
        // so that Load can size the list before reading items.
        fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.Assets.Count.ToString() });
        for (int i = 0; i < this.Assets.Count; i++)
        {
          if (this.Assets[i] != null)
          {
            if (this.Assets[i].Asset_ObjectID != 0)
            {
              // Static items are written only as their ID, never with their contents.
              fs.Write(new FSItem('P') { Name = "Assets" + "[" + i + "]", StaticID = this.Assets[i].Asset_ObjectID.ToString() });
            }
            else
            {
              // An item's full body is written only on its first occurrence. Later occurrences are
              // a 'P' tag holding only its hash, which Load resolves through its object table.
              if (!fs.ObjSet.Contains(Assets[i].GetHashCode()))
              {
                fs.ObjSet.Add(Assets[i].GetHashCode());
                this.Assets[i].Save(fs, "Assets" + "[" + i + "]", "", ((uint)this.Assets[i].GetHashCode()).ToString());
              }
              else
                fs.Write(new FSItem('P') { Name = "Assets" + "[" + i + "]", Hash = ((uint)this.Assets[i].GetHashCode()).ToString() });
            }
          }
          else
          {
            // A null entry is written with the literal value "null". Load reads it as a 'P' tag
            // with no static ID and no known hash, and so leaves the slot null.
            fs.Write(new FSItem('P') { Name = "Assets" + "[" + i + "]", Value = "null" });
          }
        }
        fs.Write(new FSItem('E') { Name = "Assets", FieldID = "1F6F7D986801F50A" });
      }
      // } 1
      fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    /// <summary>
    /// Загрузка объекта в память из бинарного файла
    /// </summary>
    /// <param name="fileName">Имя загружаемого бинарного файла</param>
    public void Load(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
        {
          //загружаем файл
          Load(fs);
        }
      }
    }

    /// <summary>
    /// Загрузка объекта в память из текстового файла
    /// </summary>
    /// <param name="fileName">Имя загружаемого текстового файла</param>
    public void LoadStr(string fileName, ProgressCalc prg = null)
    {
      if (File.Exists(fileName))
      {
        using (FileStringLoader fs = new FileStringLoader(fileName, prg))
        {
          //загружаем файл
          Load(fs);
        }
      }
    }

    /// <summary>
    /// Загрузка текущего объекта из потока
    /// </summary>
    /// <param name="sr">Текстовый поток для чтения объекта</param>
    public void Load(FileStringLoader sr)
    {
      // Reads tags until the closing 'E' tag of this object. Tags whose FieldID is not recognized
      // are read and ignored.
      while (!sr.EndFile)
      {
        FSItem tag = sr.Read();
        if (tag.Mode == 'E')
        {
          //значит это конец объекта
          return;
        }

        switch (tag.FieldID)
        {
          #region var Assets

          case "1F6F7D986801F50A":
            {
              // { 2 var Assets
              if (tag.ListType == "List" && tag.FieldType == "Class" && tag.ClassID == "657FA99E660603D5")
              {
                tag = sr.Read();
                int tmpInt;
                int.TryParse(tag.Value, out tmpInt);
                // The list is pre-filled with nulls so that items can be assigned by index. An
                // unparsable count becomes 0 and gives an empty list.
                this.Assets = new List<Asset>(new Asset[tmpInt]);
                for (int i = 0; i < tmpInt; i++)
                {
                  tag = sr.Read();
                  //var Assets[i]
                  if (tag.Mode == 'E' && tag.FieldID == "1F6F7D986801F50A")
                  {
                    //значит это конец массива
                    break;
                  }
                  Asset val = null;
                  long staticID = 0;
                  // A static ID that is present, nonzero and registered takes priority over the
                  // hash.
                  if (!string.IsNullOrEmpty(tag.StaticID) && tag.StaticID != "0")
                    long.TryParse(tag.StaticID, out staticID);
                  if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                  {
                    val = (Asset)ClassCreator.StaticObjects[staticID];
                  }
                  else
                  {
                    uint hash = 0;
                    if (!string.IsNullOrEmpty(tag.Hash) && tag.Hash != "0")
                      uint.TryParse(tag.Hash, out hash);
                    //если есть ссылка на объект, то берём ссылку
                    if (hash != 0 && sr.Exists(hash))
                    {
                      val = (Asset)sr.Objects[hash];
                    }
                    else
                    {
                      //если нет пометки, что это Static объект или объект записан внутри хэша, то загружаем сами
                      if (tag.Mode != 'P')
                      {
                        val = new Asset();
                        // The hash is registered before the item loads, so references back to it
                        // from inside its body resolve to it.
                        if (hash != 0) sr.Objects[hash] = val;
                        val.Load(sr);
                      }
                    }
                  }
                  this.Assets[i] = val;
                }
              }
              //} 2
              if (tag.Mode != 'E' || (tag.Mode == 'E' && tag.FieldID != "1F6F7D986801F50A"))
              {
                //значит это конец всего файла или объекта
                do
                {
                  tag = sr.Read();
                  if (tag.Mode == 'E' && tag.FieldID == "1F6F7D986801F50A")
                  {
                    //значит это конец объекта
                    break;
                  }
                } while (!sr.EndFile);
              }
            }
            break;
          #endregion
        }
      }
    }

    public void LoadMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          // Only an "AssetList" root object with at least one field is applied. The reader's tree
          // is always freed, even if applying the data throws.
          ReadItem item = sr.RootObject.ReadObject("AssetList");
          try
          {
            if (item != null && item.Fields != null && item.Fields.Count > 0)
            {
              LoadMod(item);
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

    public void LoadMod(ReadItem sr)
    {
      if (sr == null) return;
      ReadItem ri = null;
      // {var Assets
      ri = sr.ReadObject("Assets");
      if (ri != null)
      {
        // Mod entries are matched to items by static object ID. Entries without a nonzero ID are
        // ignored.
        foreach (var f in ri.Fields)
        {
          long staticID = 0;
          if (f.Value.Exists("StaticObjectID"))
            staticID = f.Value.ReadInt64("StaticObjectID");

          if (staticID != 0)
          {
            Asset foundObj = null;

            // Every item in Assets must be non-null, because a null entry would throw on the ID
            // comparison.
            foreach (var prod in this.Assets)
              if (prod.Static_ObjectID == staticID)
              {
                foundObj = prod;
                break;
              }

            if (foundObj != null)
            {
              foundObj.LoadMod(f.Value);
            }
            else
            {
              //такого объекта нет, поэтому создаём его и его свойcтва
              if (sr.Exists("Assets"))
              {
                foundObj = new Asset();
                foundObj.LoadMod(f.Value);
                this.Assets.Add(foundObj);

                //переносим новый объект в Static если необходимо
                if (f.Value.Exists("StaticObjectID"))
                {
                  foundObj.Asset_ObjectID = f.Value.ReadInt64("StaticObjectID");
                  ClassCreator.StaticObjects[foundObj.Asset_ObjectID] = foundObj;
                  ClassCreator.AllStaticObjects[foundObj.Asset_ObjectID] = foundObj;
                }
              }
            }
          }
        }
      }
    }
    public void InitMod(string data)
    {
      using (GStringReader sr = new GStringReader(data))
      {
        if (sr.RootObject != null)
        {
          ReadItem item = sr.RootObject.ReadObject("AssetList");
          try
          {
            if (item != null && item.Fields != null && item.Fields.Count > 0)
            {
              InitMod(item);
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
    /// Unlike LoadMod, this only updates items that already exist and never adds new ones.
    /// </summary>
    public void InitMod(ReadItem sr)
    {
      if (sr == null) return;
      ReadItem ri = null;
      // {var Assets
      ri = sr.ReadObject("Assets");
      if (ri != null)
      {
        foreach (var f in ri.Fields)
        {
          long staticID = 0;
          if (f.Value.Exists("StaticObjectID"))
            staticID = f.Value.ReadInt64("StaticObjectID");

          if (staticID != 0)
          {
            Asset foundObj = null;

            foreach (var prod in this.Assets)
              if (prod.Static_ObjectID == staticID)
              {
                foundObj = prod;
                break;
              }

            if (foundObj != null)
            {
              foundObj.InitMod(f.Value);
            }
          }
        }
      }
    }

    /// <summary>
    /// Серилизация объекта в строку на языке C#. Аналог стандратному Serialize в C#.
    /// </summary>
    /// <param name="tag_name">Имя тэга объекта. Если == "", то выставляется имя класса</param>
    /// <returns></returns>
    public string Serialize(string tag_name)
    {
      // An empty tag name falls back to the class name, so written and read tags match by default.
      if (tag_name == "") tag_name = "AssetList";

      using (GStringWriter sw = new GStringWriter())
      {
        this.Serialize(sw, tag_name);

        return sw.ToString();
      }
    }

    /// <summary>
    /// Серилизация объекта в строку на языке C#. Аналог стандратному Serialize в C#.
    /// </summary>
    /// <param name="sw">Stream в буфере для сохранения объекта</param>
    /// <param name="tag_name">Имя тэга объекта. Если == "", то выставляется имя класса</param>
    public void Serialize(GStringWriter sw, string tag_name)
    {
      if (tag_name == "") tag_name = "AssetList";
      if (sw == null) sw = new GStringWriter();
      //описание класса
      sw.WriteObject(tag_name);
      // The ClassID field lets Deserialize check the tag type before reading fields.
      sw.WriteField("ClassID", 6300392477098635871L);

      //описание свойств
      if (this.Assets != null)
      {
        sw.WriteObject("Assets");
        sw.WriteField("Count", this.Assets.Count);
        for (int i = 0; i < this.Assets.Count; i++)
        {
          if (this.Assets[i] != null)
          {
            // Static items are written as an ObjectID field. Other items always get a Hash field,
            // and their body is written only the first time that hash appears. Null items write
            // nothing, so their slots read back as null.
            if (this.Assets[i].Asset_ObjectID != 0)
            {
              sw.WriteField("Assets[" + i + "].ObjectID", this.Assets[i].Asset_ObjectID);
            }
            else
            {
              sw.WriteField("Assets[" + i + "].Hash", this.Assets[i].GetHashCode());

              if (!sw.ObjSet.Contains(Assets[i].GetHashCode()))
              {
                this.Assets[i].Serialize(sw, "Assets" + "[" + i + "]");
                sw.ObjSet.Add(Assets[i].GetHashCode());
              }
            }
          }
        }
        sw.WriteEndObject("Assets");
      }

      sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Чтение объекта из строки. Аналог стандартному Deserialize в C#.
    /// </summary>
    /// <param name="data">Строка с данными для чтения объекта</param>
    /// <param name="tag_name">Имя тэга объекта. Если == "", то выставляется имя класса</param>
    /// <param name="isStatic">Является ли данный объект статическим</param>
    /// <returns></returns>
    public static AssetList Deserialize(string data, string tag_name, bool isStatic = false)
    {
      if (tag_name == "") tag_name = "AssetList";

      using (GStringReader sr = new GStringReader(data))
      {
        //считываем описание потока
        if (sr.RootObject != null)
        {
          ReadItem item = sr.RootObject.ReadObject(tag_name);
          try
          {
            if (item != null && item.Fields != null && item.Fields.Count > 0)
            {
              AssetList obj = new AssetList();

              // A mismatched ClassID still returns a new object, with an empty Assets list and no
              // fields read.
              if (item.ReadInt64("ClassID") == 6300392477098635871L)
                obj.Deserialize(item, isStatic);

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
    /// Чтение объекта из строки. Аналог стандартному Deserialize в C#.
    /// </summary>
    /// <param name="sr">Stream для чтения объекта</param>
    /// <param name="isStatic">Является ли данный объект статическим? Если да, то после чтения добавляет объект в специальную таблицу.</param>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {
      // Assets is reset to an empty list first, so a missing "Assets" object leaves an empty list
      // rather than keeping old data.
      Assets = new List<Asset>();

      if (sr != null)
      {
        int nCurHashID = 0;

        long nItemID = 0;

        ReadItem ri = null;

        //если это объект в Static секции, то получаем его ID и вносим в таблицу
        if (sr.Exists("StaticObjectID") && isStatic)
        {
          AssetList_ObjectID = sr.ReadInt64("StaticObjectID");
          // The object is registered as static only when isStatic is true and the ID is nonzero
          // and not already present. An existing entry is never overwritten.
          if (AssetList_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(AssetList_ObjectID))
          {
            ClassCreator.AllStaticObjects[AssetList_ObjectID] = this;
          }
        }

        // {var Assets
        ri = sr.ReadObject("Assets");
        if (ri != null)
        {
          int count = ri.ReadInt32("Count");
          Assets = new List<Asset>(new Asset[count]);
          for (int i1rp = 0; i1rp < count; i1rp++)
          {
            if (ri.Exists("Assets" + "[" + i1rp + "].ObjectID"))
            {
              nItemID = ri.ReadInt64("Assets" + "[" + i1rp + "].ObjectID");
              //найден Static объект
              if (nItemID != 0 && ClassCreator.StaticObjects.ContainsKey(nItemID))
              {
                Assets[i1rp] = ClassCreator.StaticObjects[nItemID] as Asset;
              }
            }
            else if (ri.Exists("Assets" + "[" + i1rp + "]") || ri.Exists("Assets" + "[" + i1rp + "].Hash"))
            {
              nCurHashID = ri.ReadInt32("Assets" + "[" + i1rp + "].Hash");

              // A hash already read earlier reuses that instance, which keeps items shared as they
              // were when written.
              if (nCurHashID != 0 && ri.StringReader.Exists(nCurHashID))
              {
                //если объект уже создан, то вносим ссылку на него в поле объекта
                Assets[i1rp] = ri.StringReader.Objects[nCurHashID] as Asset;
              }
              else
              {
                //если объекта нет, то создаём новый объект и загружаем его внутренние поля из строки

                Assets[i1rp] = new Asset();

                ReadItem fieldObj = ri.ReadObject("Assets" + "[" + i1rp + "]");

                Assets[i1rp].Deserialize(fieldObj, isStatic);

                //регистрируем объект в таблице прочитанных объектов, чтобы в дальнейшем вносить ссылки на него
                if (nCurHashID != 0)
                  ri.StringReader.Objects[nCurHashID] = Assets[i1rp];
              }
            }
          }
        }
      }
    }
    #endregion
  }
}
