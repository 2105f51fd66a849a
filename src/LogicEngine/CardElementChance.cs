/*
 * Holds a pair of integers, Count and Chance, and converts them to and from several parallel
 * formats. These are object-graph packing into a list of dictionaries, a positional binary stream,
 * a version-safe binary stream with per-field keys and end offsets, a tagged item stream written
 * by FileStringSaver and read by FileStringLoader, and a text form written by GStringWriter and
 * read by GStringReader. Each format's writer and reader must keep the same field order and keys,
 * so adding a field means updating every pair. The static ReadField table serves only the
 * version-safe reader, and Pack_ID/Pack_Num carry state between calls within one packing pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
   public class CardElementChance : IPackable, IClonable
   {
      /// <summary>
      /// Raised only by the parameterless constructor; objects made by the copy constructor or
      /// Clone do not raise it.
      /// </summary>
      public static Action<CardElementChance> OnObjectCreated;

      public string EditorObjectName { get; set; }

      /// <summary>
      /// Pack_Num is this object's index in the list of the pack pass identified by Pack_ID; Pack
      /// compares Pack_ID with the current pass ID to emit a back-reference instead of packing the
      /// object twice.
      /// </summary>
      public int     Pack_Num;
      public long    Pack_ID;
      public CardElementChance  PrototypeObject;
      /// <summary>
      /// Set only by Deserialize when isStatic is true; when nonzero and present in
      /// ClassCreator.StaticObjects, Pack writes a reference by this ID instead of the field
      /// values.
      /// </summary>
      public long CardElementChance_ObjectID;
      public long Static_ObjectID { get { return CardElementChance_ObjectID; } }
      public int Count;
      public int Chance;

      private int hashID = 0;
      /// <summary>
      /// Zero means unassigned: the parameterless constructor sets a hash at once, while
      /// copy-constructed objects start at zero and receive one on the first read of this property.
      /// </summary>
      public int HashID { get { if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }

      public CardElementChance()
      {
         hashID = ClassCreator.NewHash;
         if (OnObjectCreated != null) OnObjectCreated(this);
      }
      public virtual void GetFieldList(List<object> list, bool goInDeep = false)
      {
      }
      public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
      {
      }

      /// <summary>
      /// Maps a field key from the version-safe stream to a delegate that reads that field's value
      /// from the reader into the object.
      /// </summary>
      private static Dictionary<string, DReadCardElementChanceField> ReadField;

      private delegate void DReadCardElementChanceField(GBufferReader br, CardElementChance obj);

      static CardElementChance()
      {
         ReadField = new Dictionary<string, DReadCardElementChanceField>();
         // Each reader is registered under two keys, a hash of the numeric field ID and a hash of
         // the name and type; SerializeBinVersionSafe writes both, so DeserializeFieldVersionSafe
         // can find the reader by either one.
         ReadField[Utils.GetHash("Count", "int")] = ReadField[Utils.GetHash(1621062747813134586, 1)] = (br, obj) =>
         {
            obj.Count = br.ReadInt32();
         };

         ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(7385670305307771410, 1)] = (br, obj) =>
         {
            obj.Chance = br.ReadInt32();
         };
      }

      // Destructor
      ~CardElementChance()
      {
      }

      /// <summary>
      /// Copies only Count and Chance; hash, pack state, static ID and prototype stay as they were,
      /// and a null source leaves the object unchanged.
      /// </summary>
      public void CopyFrom(CardElementChance obj)
      {
         if (obj == null) return;

         Count = obj.Count;
         Chance = obj.Chance;
      }

      /// <summary>
      /// Does not chain to the parameterless constructor, so hashID stays 0 and OnObjectCreated is
      /// not raised.
      /// </summary>
      public CardElementChance(CardElementChance obj)
      {
         if (obj == null) return;

         Count = obj.Count;
         Chance = obj.Chance;
      }

      public void Clear()
      {
         Count = 0;
         Chance = 0;
      }

      /// <summary>
      /// The clone gets the same Count and Chance but no pack state, static ID or prototype.
      /// </summary>
      public CardElementChance Clone()
      {
         return new CardElementChance(this);
      }

      public object CloneObject()
      {
         return new CardElementChance(this);
      }


      /// <summary>
      /// Starts a new pack pass, using the current tick count as the pass ID so that Pack_ID values
      /// from earlier passes do not match. The root is added first, which is the entry UnPackObject
      /// reads at index 0.
      /// </summary>
      public List<Dictionary<string, object>> PackObject()
      {
         List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
         Int64 packID = DateTime.Now.Ticks; this.Pack(packList, packID);
         return packList;
      }

      /// <summary>
      /// Returns a reference string "ClassName#n" in one of three cases: a registered static object
      /// by its ID, an object already packed in this pass by its Pack_Num, or otherwise a new
      /// dictionary. For example, Count 3 and Chance 0 packed first gives {Pack_Num:0, Count:3} and
      /// returns "CardElementChance#0".
      /// </summary>
      public object Pack(List<Dictionary<string, object>> packList, Int64 packID)
      {
         string className = this.GetType().Name;
         if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            return className + "#" + Static_ObjectID;
         if (Pack_ID == packID)
            return className + "#" + Pack_Num;
         Dictionary<string, object> objList = new Dictionary<string, object>();
         Int32 numList = Global.AddItem<Dictionary<string, object>>(packList, objList);
         // Marking the object before writing its fields means any later reference to it in the
         // same pass takes the Pack_ID branch above.
         Pack_ID = packID; Pack_Num = numList;
         objList["Pack_Num"] = numList;
         // Zero values are omitted; UnPack leaves a missing key at the default 0, so the round
         // trip still holds.
         if (Count != 0) objList["Count"] = Count;
         if (Chance != 0) objList["Chance"] = Chance;
         return className + "#" + numList;
      }

      /// <summary>
      /// Requires a non-empty list whose first entry is non-null; objList caches built objects by
      /// index so shared references come back as one instance.
      /// </summary>
      public static CardElementChance UnPackObject(List<Dictionary<string, object>> packList)
      {
         if (packList != null && packList.Count > 0 && packList[0] != null)
         {
            Dictionary<int, object> objList = new Dictionary<int, object>();
            return (CardElementChance)UnPack(packList, 0, objList);
         }
         return null;
      }

      public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<Int32, object> objList)
      {
         // An ID with any of its upper 32 bits set is treated as a static object ID, and anything
         // else as a list index. For example, 5 reads packList[5], while (1L << 32) is looked up
         // among static objects.
         if (id >> 32 != 0)
         {
            if (ClassCreator.StaticObjects.ContainsKey(id))
               return ClassCreator.StaticObjects[id];
         }
         else
         {
            Int32 num = (int)id;
            object findObj;
            if (objList.TryGetValue(num, out findObj))
               return findObj;
            // An index past the end of the list, or a static ID that is not registered, falls
            // through to return null.
            if (num < packList.Count)
            {
               Dictionary<string, object> objPack = packList[num];
               CardElementChance obj = new CardElementChance();
               // The object is cached before its fields are read, so a nested reference back to
               // this index resolves to the same instance.
               objList[num] = obj;
               if (objPack.TryGetValue("Pack_Num", out findObj)) obj.Pack_Num = Convert.ToInt32(findObj);
               if (objPack.TryGetValue("Count", out findObj)) obj.Count = Convert.ToInt32(findObj);
               if (objPack.TryGetValue("Chance", out findObj)) obj.Chance = Convert.ToInt32(findObj);
               return obj;
            }
         }
         return null;
      }

      public void SerializeToBinFile(string fileName)
      {
         File.WriteAllBytes(fileName, this.SerializeBin());
      }

      public void SerializeToBinFileZip(string fileName)
      {
         File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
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
      /// Positional layout: the class name, then Count and Chance as Int32. DeserializeBin skips
      /// the name and reads the two values in this order, so the order here must not change on its
      /// own.
      /// </summary>
      public void SerializeBin(GBufferWriter bw)
      {
         bw.Write("CardElementChance");
         bw.Write(Count);
         bw.Write(Chance);
      }


      public void SerializeToBinFileVersionSafe(string fileName)
      {
         File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
      }

      public void SerializeToBinFileVersionSafeZip(string fileName)
      {
         File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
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
      /// Version-safe layout: the class name, then the field count, then for each field its ID key,
      /// name key, end offset and value. The literal 2 must equal the number of field blocks
      /// written below.
      /// </summary>
      public void SerializeBinVersionSafe(GBufferWriter bw)
      {
         bw.Write("CardElementChance");
         bw.Write(2);

         int startPos, endPos;
         bw.Write(Utils.GetHash(1621062747813134586, 1));
         bw.Write(Utils.GetHash("Count", "int"));
         // Reserves a slot for the end offset, writes the value, then seeks back to fill the slot
         // and returns to the end. A reader that does not know the field can jump straight past
         // it.
         startPos = bw.Position;
         bw.Write(startPos);
         bw.Write(Count);
         endPos = bw.Position; bw.Position = startPos; bw.Write(endPos); bw.Position = endPos;

         bw.Write(Utils.GetHash(7385670305307771410, 1));
         bw.Write(Utils.GetHash("Chance", "int"));
         startPos = bw.Position;
         bw.Write(startPos);
         bw.Write(Chance);
         endPos = bw.Position; bw.Position = startPos; bw.Write(endPos); bw.Position = endPos;
      }


      public void DeserializeFromBinFile(string fileName)
      {
         if (File.Exists(fileName))
         {
            DeserializeBin(File.ReadAllBytes(fileName));
         }
      }
      public void DeserializeFromBinFileZip(string fileName)
      {
         if (File.Exists(fileName))
         {
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
         }
      }

      /// <summary>
      /// The leading class name is read and discarded without being checked.
      /// </summary>
      public void DeserializeBin(byte[] data)
      {
         using (GBufferReader br = new GBufferReader(data))
         {
            br.ReadString();
            DeserializeBin(br);
         }
      }
      public void DeserializeBinZip(byte[] data)
      {
         using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
         {
            br.ReadString();
            DeserializeBin(br);
         }
      }
      /// <summary>
      /// Reads by position only, so the data must come from SerializeBin; version-safe data would
      /// be misread.
      /// </summary>
      public void DeserializeBin(GBufferReader br)
      {
         Count = br.ReadInt32();
         Chance = br.ReadInt32();
      }


      public static CardElementChance DeserializeObject(byte[] data)
      {
         using (GBufferReader br = new GBufferReader(data))
         {
            br.ReadString();
            return DeserializeObject(br);
         }
      }
      public static CardElementChance DeserializeObject(GBufferReader br)
      {
         CardElementChance obj = new CardElementChance();
         obj.DeserializeBin(br);
         return obj;
      }


      /// <summary>
      /// Expects the class name to be consumed already. On any exception the error is logged and
      /// false is returned, and fields read before the failure keep their new values.
      /// </summary>
      public Boolean DeserializeBinVersionSafe(GBufferReader br)
      {
         Boolean rez = true;
         try
         {
            int count = br.ReadInt32();
            for (Int32 f = 0; f < count; f++)
            {
               DeserializeFieldVersionSafe(br);
            }
         }
         catch (Exception ex)
         {
            rez = false;
            Error.AddError(ex.Message, "");
         }
         return rez;
      }
      /// <summary>
      /// Tries the ID key first, then the name key; if neither is known, it logs and seeks to the
      /// field's stored end offset. A known reader is not checked against that offset.
      /// </summary>
      private void DeserializeFieldVersionSafe(GBufferReader br)
      {
         string strFieldID = br.ReadString();
         string strFieldName = br.ReadString();
         Int32 endPosField = br.ReadInt32();
         if (ReadField.ContainsKey(strFieldID))
         {
            ReadField[strFieldID](br, this);
         }
         else
         {
            Error.AddError("DeserializeBinVersionSafe: HashID CardElementChance." + strFieldName + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(strFieldName))
            {
               ReadField[strFieldName](br, this);
            }
            else
            {
               Error.AddError("DeserializeBinVersionSafe: HashName CardElementChance." + strFieldName + " not found. Goto next field.", "");
               br.Position = endPosField;
            }
         }
      }

      public void DeserializeFromBinFileVersionSafeZip(string fileName)
      {
         if (File.Exists(fileName))
         {
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
         }
      }

      public void DeserializeFromBinFileVersionSafe(string fileName)
      {
         if (File.Exists(fileName))
         {
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
         }
      }
      public void DeserializeBinVersionSafe(byte[] data)
      {
         using (GBufferReader br = new GBufferReader(data))
         {
            br.ReadString();
            DeserializeBinVersionSafe(br);
         }
      }
      public void DeserializeBinVersionSafeZip(byte[] data)
      {
         using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
         {
            br.ReadString();
            DeserializeBinVersionSafe(br);
         }
      }


      public static CardElementChance DeserializeObjectVersionSafe(byte[] data)
      {
         using (GBufferReader br = new GBufferReader(data))
         {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
         }
      }
      public static CardElementChance DeserializeObjectVersionSafe(GBufferReader br)
      {
         CardElementChance obj = new CardElementChance();
         obj.DeserializeBinVersionSafe(br);
         return obj;
      }


      /// <summary>
      /// Counts the items Save will write: one start item, one per nonzero field and one end item.
      /// For example, Count 2 and Chance 0 gives 3.
      /// </summary>
      public void CalcMaxSize(ProgressCalc pc)
      {
         pc.MaxValue++;
         if (Count != 0) pc.IncMax(1);
         if (Chance != 0) pc.IncMax(1);
         pc.MaxValue++;
      }

      public void Save(string fileName, ProgressCalc prg = null)
      {
         if (prg != null) this.CalcMaxSize(prg);
         byte[] arr = null;
         using (FileStringSaver fs = new FileStringSaver(prg))
         {
            // A non-empty objID makes Save write the class form of the start item; the hash is the
            // runtime hash code printed as an unsigned number.
            this.Save(fs, "CardElementChance", "477F2BF476053EFC", "" + (uint)(this.GetHashCode()), "");
            arr = fs.ToArray();
         }
         File.WriteAllBytes(fileName, arr);
      }

      public void SaveStr(string fileName, ProgressCalc prg = null)
      {
         if (prg != null) this.CalcMaxSize(prg);
         using (FileStringSaver fs = new FileStringSaver(fileName, prg))
         {
            this.Save(fs, "CardElementChance", "477F2BF476053EFC", "" + (uint)(this.GetHashCode()), "");
         }
      }

      /// <summary>
      /// Writes a start item 'O', one 'P' item for each nonzero field, and an end item 'E' that
      /// Load uses to stop reading; zero fields are omitted and so stay at their current value on
      /// Load.
      /// </summary>
      public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
      {
         if (objID != "")
         {
            fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "477F2BF476053EFC", FieldID = objID, KeyValue = key, Hash = objHash });
         }
         else
         {
            fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
         }
         if (Count != 0)
         {
            fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", FieldID = "167F2BFAFA0540FA", Value = Count.ToString() });
         }
         if (Chance != 0)
         {
            fs.Write(new FSItem('P') { Name = "Chance", FieldType = "Int", FieldID = "667F2C0300054212", Value = Chance.ToString() });
         }
         fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
      }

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

      /// <summary>
      /// Reads items until an 'E' item or the end of the file and dispatches on FieldID, ignoring
      /// unknown IDs such as the start item's class ID. An Int item sets the field; any other type
      /// is treated as a nested block and skipped up to the end item with the same field ID.
      /// </summary>
      public void Load(FileStringLoader sr)
      {
         while (!sr.EndFile)
         {
            FSItem fsItem = sr.Read();
            if (fsItem.Mode == 'E') return;
            switch (fsItem.FieldID)
            {
               case "167F2BFAFA0540FA"://Count
                  FSItem fs_Count = fsItem;
                  if (fsItem.FieldType == "Int")
                  {
                     if (fs_Count.Mode == 'E' && fs_Count.FieldID == "167F2BFAFA0540FA") continue;
                     Count = fs_Count.AsInt();
                  }
                  else
                  {
                     if (fs_Count.Mode == 'E' && (fs_Count.Mode != 'E' || fs_Count.FieldID == "167F2BFAFA0540FA")) continue;
                     do
                     {
                        fs_Count = sr.Read();
                        if (fs_Count.Mode == 'E' && fs_Count.FieldID == "167F2BFAFA0540FA") break;
                     } while (!sr.EndFile);
                  }
                  break;
               case "667F2C0300054212"://Chance
                  FSItem fs_Chance = fsItem;
                  if (fsItem.FieldType == "Int")
                  {
                     if (fs_Chance.Mode != 'E' || fs_Chance.FieldID != "667F2C0300054212") Chance = fs_Chance.AsInt();
                  }
                  else
                  {
                     if (fs_Chance.Mode == 'E' && (fs_Chance.Mode != 'E' || fs_Chance.FieldID == "667F2C0300054212")) break;
                     do
                     {
                        fs_Chance = sr.Read();
                        if (fs_Chance.Mode == 'E' && fs_Chance.FieldID == "667F2C0300054212") break;
                     } while (!sr.EndFile);
                  }
                  break;
            }
         }
      }


      /// <summary>
      /// Applies a partial update from text: it finds the object tagged CardElementChance and
      /// applies it only if it has fields. The root is freed in the finally block even when LoadMod
      /// throws.
      /// </summary>
      public void LoadMod(string data)
      {
         using (GStringReader sr = new GStringReader(data))
         {
            if (sr.RootObject != null)
            {
               ReadItem obj = sr.RootObject.ReadObject("CardElementChance");
               try
               {
                  if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                  {
                     this.LoadMod(obj);
                  }
               }
               catch (Exception exc)
               {
                  throw exc;
               }
               finally
               {
                  sr.RootObject.Free();
               }
            }
         }
      }
      /// <summary>
      /// Only fields present in the item are overwritten; absent ones keep their current values,
      /// unlike Deserialize, which reads both.
      /// </summary>
      public void LoadMod(ReadItem sr)
      {
         if (sr == null) return;

         if (sr.Exists("Count"))
         {
            Count = sr.ReadInt32("Count");
         }

         if (sr.Exists("Chance"))
         {
            Chance = sr.ReadInt32("Chance");
         }
      }

      public void InitMod(string data)
      {
         using (GStringReader sr = new GStringReader(data))
         {
            if (sr.RootObject != null)
            {
               ReadItem obj = sr.RootObject.ReadObject("CardElementChance");
               try
               {
                  if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                  {
                     this.InitMod(obj);
                  }
               }
               catch (Exception exc)
               {
                  throw exc;
               }
               finally
               {
                  sr.RootObject.Free();
               }
            }
         }
      }
      public void InitMod(ReadItem sr)
      {
      }

      public string Serialize(string tag_name)
      {
         if (tag_name == "") tag_name = "CardElementChance";
         using (GStringWriter sw = new GStringWriter())
         {
            Serialize(sw, tag_name);
            return sw.ToString();
         }
      }
      /// <summary>
      /// Writes both fields even when zero, plus a ClassID marker that the static Deserialize
      /// compares before reading the fields.
      /// </summary>
      public void Serialize(GStringWriter sw, string tag_name)
      {
         if (tag_name == "") tag_name = "CardElementChance";
         if (sw == null) sw = new GStringWriter();

         sw.WriteObject(tag_name);
         sw.WriteField("ClassID", 5151884827687206652);
         sw.WriteField("Count", Count);
         sw.WriteField("Chance", Chance);
         sw.WriteEndObject(tag_name);
      }

      /// <summary>
      /// Returns null when the tag is missing or has no fields. If the ClassID does not match, it
      /// returns a new object with Count and Chance still 0 rather than null.
      /// </summary>
      public static CardElementChance Deserialize(string data, string tag_name, Boolean isStatic = false)
      {
         if (tag_name == "") tag_name = "CardElementChance";
         using (GStringReader sr = new GStringReader(data))
         {
            if (sr.RootObject != null)
            {
               ReadItem obj = sr.RootObject.ReadObject(tag_name);
               try
               {
                  if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                  {
                     CardElementChance tmpObj = new CardElementChance();
                     if (obj.ReadInt64("ClassID") == 5151884827687206652)
                     {
                        tmpObj.Deserialize(obj, isStatic);
                     }
                     return tmpObj;
                  }
               }
               catch (Exception exc)
               {
                  throw exc;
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
      /// The static ID is taken only when isStatic is true and the key exists. It is registered in
      /// AllStaticObjects only if nonzero and not already present, so the first object loaded with
      /// a given ID keeps the entry.
      /// </summary>
      public void Deserialize(ReadItem sr, Boolean isStatic = false)
      {
         if (sr != null)
         {
            // Read class 'CardElementChance' properties (Count,Chance).

            if (sr.Exists("StaticObjectID") && isStatic)
            {
               CardElementChance_ObjectID = sr.ReadInt64("StaticObjectID");
               if (CardElementChance_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CardElementChance_ObjectID))
               {
                  ClassCreator.AllStaticObjects[CardElementChance_ObjectID] = this;
               }
            }

            Count = sr.ReadInt32("Count");
            Chance = sr.ReadInt32("Chance");
         }
      }


   } //end Class
}
