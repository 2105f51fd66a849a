/*
 * Holds an amount (Value) of one Essence and persists that pair in several separate formats: a
 * packed list of dictionaries (Pack/UnPack), a positional binary stream
 * (SerializeBin/DeserializeBin), a tagged binary stream that tolerates unknown fields (the
 * VersionSafe methods), a line-item file (Save/Load), and a text tree (Serialize/Deserialize,
 * LoadMod, InitMod). The binary, line-item and text writers emit the Essence as a static ID when
 * it has one, as a back-reference when the same instance was already written in that run, or as a
 * full nested object otherwise. Pack applies the same rule to the EssenceValue itself. UnPack, the
 * binary readers and Load register a new instance before reading its fields, so nested references
 * back to it resolve to that one instance. CanPay checks Value against the current game's score
 * for the same Essence.
 */
using System;
using System.Collections.Generic;
using DeInspektor;

namespace LogicEngine
{
    /// <summary>
    /// Clone and CloneObject both go through the copy constructor, so they behave identically.
    /// </summary>
    public class EssenceValue : IPackable, IClonable
    {
        /// <summary>
        /// Invoked by the parameterless constructor for every instance it builds, including those
        /// made by UnPack, DeserializeObject and Deserialize. The copy constructor does not chain
        /// to it, so clones are not reported.
        /// </summary>
        public static Action<EssenceValue> OnObjectCreated;
        /// <summary>
        /// Pack_Num and Pack_ID record the entry index and the run ID from the last Pack call. When
        /// Pack meets this instance again with the same packID, it emits a back-reference instead
        /// of a second entry.
        /// </summary>
        public int Pack_Num = 0;
        public long Pack_ID = 0;
        public EssenceValue PrototypeObject = null;
        /// <summary>
        /// Nonzero only for static instances. Deserialize fills it from StaticObjectID when
        /// isStatic is set, and Pack then writes a name#ID reference instead of the fields.
        /// </summary>
        public long EssenceValue_ObjectID = 0;

        /// <summary>
        /// Identity number; zero means not yet assigned.
        /// </summary>
        private int hashID = 0;
        public override string ToString()
        {
            return string.Format("{0}:{1}", Essence, Value);
        }

        /// <summary>
        /// Compares Value with the score held for this Essence. With no current game, the
        /// null-conditional chain yields null and the lifted comparison gives false. For example, a
        /// score of 5 pays a Value of 5 but not a Value of 6.
        /// </summary>
        public bool CanPay()
        {
            return SM.Game?.ScoreContainer.GetEssenceScore(Essence).Value >= Value;
        }
        

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Pack checks this to decide whether to emit a static reference rather than an entry.
        /// </summary>
        public long Static_ObjectID
        {
            get
            {
                return EssenceValue_ObjectID;
            }
        }

        private delegate void DReadEssenceValueField(GBufferReader br, EssenceValue obj);
        /// <summary>
        /// Readers for the version-safe format, keyed by field hash. Each field is registered under
        /// both its name-based hash and its numeric hash, so either key read from the stream finds
        /// the same reader.
        /// </summary>
        private static Dictionary<string, DReadEssenceValueField> ReadField;

        static EssenceValue()
        {
            ReadField = new Dictionary<string, DReadEssenceValueField>();
            // Essence is encoded as a tag: -1 for null, -2 followed by a 64-bit static ID, or
            // otherwise the writer's HashID. A HashID already seen by this reader yields the same
            // instance. Otherwise a type name string follows, the object is created from it and
            // registered before its fields are read. An unregistered or zero static ID, or a type
            // name ClassCreator cannot create, leaves Essence null.
            ReadField[Utils.GetHash("Essence","Essence")] = ReadField[Utils.GetHash(3365338704691558421, 7977024634484912820)] = (br, obj) =>
            {
                var tt = br.ReadInt32();
                if (tt == -1) obj.Essence = null;
                else if (tt == -2)
                {
                    var id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Essence = (Essence)ClassCreator.StaticObjects[id];
                    else obj.Essence = null;
                }
                else
                {
                    if (br.ContainReadObject(tt)) obj.Essence = (Essence)br.GetReadObject(tt);
                    else
                    {
                        obj.Essence = ClassCreator.Create( br.ReadString())as Essence;
                        if(obj.Essence != null)
                        {
                            br.AddToReadObject(tt, obj.Essence);
                            obj.Essence.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            // Value is stored as a plain 32-bit integer.
            ReadField[Utils.GetHash("Value","int")] = ReadField[Utils.GetHash(3437396363523095257, 1)] = (br, obj) =>
            {
                obj.Value = br.ReadInt32();
            };
        }

        /// <summary>
        /// Assigned lazily when zero. This happens for instances built by the copy constructor,
        /// because it does not run the parameterless constructor.
        /// </summary>
        public int HashID { get { if (this.hashID == 0) System.Threading.Interlocked.Exchange(ref this.hashID, ClassCreator.NewHash); return this.hashID; } }
        public EssenceValue()
        {
            // The identity number is drawn before the instance is announced, so OnObjectCreated
            // handlers already see a nonzero hashID.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        
                        public Essence Essence ;
                        /// <summary>
                        /// The amount of Essence; CanPay compares it with the game's score for that
                        /// Essence.
                        /// </summary>
                        public int Value ;
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        ~EssenceValue()
        {
        }
        /// <summary>
        /// Copies the Essence reference and Value onto this instance; a null source changes
        /// nothing. Identity and pack bookkeeping are left as they were.
        /// </summary>
        public void CopyFrom(EssenceValue obj)
        {
            if (obj == null) return;
            this.Essence = obj.Essence;
            this.Value = obj.Value;
        }

        /// <summary>
        /// Both branches assign the same Essence reference, so a clone shares its Essence with the
        /// source rather than copying it; Value is copied. hashID stays zero until HashID is read,
        /// and OnObjectCreated is not raised.
        /// </summary>
        public EssenceValue(EssenceValue obj)
        {
            if (obj == null) return;
            if (obj.Essence != null)
            {
               if (ClassCreator.StaticObjects.ContainsKey(obj.Essence.Static_ObjectID))
                  this.Essence = obj.Essence;
               else this.Essence = (Essence)obj.Essence;
            }
            else this.Essence = null;
            this.Value = (Int32)obj.Value;
        }

        /// <summary>
        /// Resets the referenced Essence in place, which is also seen through any clone sharing it,
        /// then zeroes Value. Essence must be non-null here.
        /// </summary>
        public void Clear()
        {
            this.Essence.Clear();
            this.Value = default(System.Int32);
        }

        public EssenceValue Clone()
        {
            return new EssenceValue(this);
        }
        public object CloneObject()
        {
            return new EssenceValue(this);
        }

        /// <summary>
        /// Starts a pack run keyed by the current tick count, so tags left by an earlier run do not
        /// match. The root's dictionary is the first one added to the new list, and UnPackObject
        /// reads it back from entry 0.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            var id = DateTime.Now.Ticks;
            this.Pack(packList, id);
            return packList;
        }

        /// <summary>
        /// Returns a reference string rather than the data: name#staticID for a registered static
        /// object, name#index when this instance was already added in the same run, and otherwise
        /// the index of a newly added entry. For example, a second visit in one run to an object
        /// stored at index 3 returns "EssenceValue#3".
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            var name = this.GetType().Name;
            if(this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID)) return name + "#" + this.Static_ObjectID;
            if (Pack_ID == packID) return name + "#" + Pack_Num;
            
            var md = new Dictionary<string, object>();

            var num = Global.AddItem(packList,md);
            // The run tag is set before Essence is packed, so a cycle leading back to this object
            // ends in a back-reference instead of recursing.
            this.Pack_ID = packID;
            this.Pack_Num = num;

            md["Pack_Num"] = num;
               // A null Essence and a zero Value are left out of the entry; UnPack then keeps its
               // defaults for them.
               if (this.Essence != null) md["Essence"] = this.Essence.Pack(packList, packID);
                                   if (this.Value != default(System.Int32)) md["Value"] = this.Value;
            return name + "#" + num;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry. Otherwise it rebuilds the
        /// graph starting at entry 0, with a fresh table of objects already built.
        /// </summary>
        public static EssenceValue UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var list = new Dictionary<int, object>();
                return (EssenceValue)UnPack(packList, 0, list);
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An id with any bit set above the low 32 is treated as a static object ID; any other
            // id is an index into packList. For example, id 7 reads entry 7, while id 4294967296
            // (1 << 32) is looked up in StaticObjects. An unknown static ID or an index past the
            // end yields null.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id] as object;
                return null;

            }
            var val = (int)id;
            // An index already built in this call returns the same instance, which keeps shared
            // and cyclic references intact.
            if (objList.TryGetValue(val, out var obj))
                return obj;

            if (val >= packList.Count) return null;

            var inst = new EssenceValue();
            objList[val] = inst; // это следует сделать до чтения других переменных

            var md = packList[val];

            // Keys missing from the entry leave the constructor defaults.
            if (md.TryGetValue("Pack_Num", out obj))
                inst.Pack_Num = Convert.ToInt32(obj);
            if (md.TryGetValue("Essence", out obj))
                inst.Essence = (Essence)ClassCreator.UnPack(obj, packList, objList);
            if (md.TryGetValue("Value", out obj))
                inst.Value = Convert.ToInt32(obj);
            return inst;
        }

        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            // Compressed with Utils.CompressData; DeserializeFromBinFileZip reads it back.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Each call uses a fresh writer, so its saved-object table starts empty and each reachable
        /// Essence is written in full once.
        /// </summary>
        public byte[] SerializeBin()
        {
           using (var s = new GBufferWriter())
           {
            SerializeBin(s);
            var data = s.ToArray();
            return data;
           }
        }
        public byte[] SerializeBinZip()
        {
           using (var s = new GBufferWriter())
           {
            SerializeBin(s);
            var data = s.ToArray();
            return Utils.CompressData(data);
           }
        }
        /// <summary>
        /// Positional layout: type name, Essence tag, then Value, with no field markers, so
        /// DeserializeBin must read in exactly this order. The tag is -1 for null, -2 plus the
        /// static ID, or the Essence's HashID. The nested body follows only the first time that
        /// HashID is written to this writer.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
           bw.Write("EssenceValue");
           if (this.Essence == null) bw.Write(-1);
           else if (this.Essence.Static_ObjectID != 0)
           {
              bw.Write(-2);
              bw.Write(this.Essence.Static_ObjectID);
           }
           else
           {
              var _hash = this.Essence.HashID;
              bw.Write(_hash);
              if (!bw.ContainSavedObject(_hash))
              {
                 bw.AddToSaveObject(_hash);
                 this.Essence.SerializeBin(bw);
              }
           }// Essence (LogicEngine.Essence)
                                     bw.Write(Value);// Value (System.Int32)
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        public byte[] SerializeBinVersionSafe()
        {
           using (var s = new GBufferWriter())
           {
            SerializeBinVersionSafe(s);
            return s.ToArray();
           }
        }
        public byte[] SerializeBinVersionSafeZip()
        {
           using (var s = new GBufferWriter())
           {
            SerializeBinVersionSafe(s);
            var data = s.ToArray();
            return Utils.CompressData(data);
           }
        }
        /// <summary>
        /// Writes a field count, then one block per field: numeric hash, name hash, a placeholder
        /// int, and the data. After the data, the placeholder is overwritten with the absolute end
        /// position, and the writer moves back to that end. For example, a placeholder at offset 40
        /// followed by data ending at 52 ends up holding 52. A reader that does not know the field
        /// uses that value to jump past it.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
           bw.Write("EssenceValue");
           // Must equal the number of field blocks written below, because the reader loops exactly
           // this many times; adding a field means raising it and registering a ReadField entry.
           bw.Write(2);
           int sz, pos;
           bw.Write(Utils.GetHash(3365338704691558421, 7977024634484912820));// EssenceValue_Essence
           bw.Write(Utils.GetHash("Essence","Essence"));// EssenceValue_Essence
           pos = bw.Position;
           bw.Write(0);
           if (this.Essence == null) bw.Write(-1);
           else if (this.Essence.Static_ObjectID != 0)
           {
              bw.Write(-2);
              bw.Write(this.Essence.Static_ObjectID);
           }
           else
           {
              var _hash = this.Essence.HashID;
              bw.Write(_hash);
              // As in SerializeBin, the nested Essence is written in full only the first time its
              // HashID appears on this writer, here in its own version-safe form.
              if (!bw.ContainSavedObject(_hash))
              {
                 bw.AddToSaveObject(_hash);
                 this.Essence.SerializeBinVersionSafe(bw);
              }
           }// Essence (LogicEngine.Essence)
           sz = bw.Position;
           bw.Position = pos;
           bw.Write(sz);
           bw.Position = sz;
           bw.Write(Utils.GetHash(3437396363523095257, 1));// EssenceValue_Value / Value
           bw.Write(Utils.GetHash("Value","int"));// EssenceValue_Value
           pos = bw.Position;
           bw.Write(0);
           bw.Write(this.Value);// Value (System.Int32)
           sz = bw.Position;
           bw.Position = pos;
           bw.Write(sz);
           bw.Position = sz;
        }

        public void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Skips the leading type name before reading the fields.
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        /// <summary>
        /// Expects the reader positioned just after the type name. It uses the same Essence tag
        /// scheme as the version-safe reader, but nests through DeserializeBin, then reads Value.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
           var _instType = 0;
 _instType = br.ReadInt32();
           if (_instType == -1) this.Essence = null;
           else if (_instType == -2)
           {
              var id = br.ReadInt64();
              if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                 this.Essence = (Essence)ClassCreator.StaticObjects[id];
              else this.Essence = null;
           }
           else
           {
              if (br.ContainReadObject(_instType)) this.Essence = (Essence)br.GetReadObject(_instType);
              else
              {
                 this.Essence = ClassCreator.Create( br.ReadString())as Essence;
                 if(this.Essence != null)
                 {
                    // Registered before its own fields are read, so a reference back to it inside
                    // the nested data resolves to this instance.
                    br.AddToReadObject(_instType, this.Essence);
                    this.Essence.DeserializeBin(br);
                 }
              }
           }// Essence (LogicEngine.Essence)
                                     Value = br.ReadInt32();// Value (System.Int32)
            return;
        }
        /// <summary>
        /// Skips the type name and builds a new instance, which raises OnObjectCreated.
        /// </summary>
        public static EssenceValue DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return EssenceValue.DeserializeObject(br);
            }
        }

        public static EssenceValue DeserializeObject(GBufferReader br)
        {
            var obj = new EssenceValue();
            obj.DeserializeBin(br);
            return obj;
        }
        
      /// <summary>
      /// The reader must be positioned at the field count, past the type name. Any exception stops
      /// the loop, is logged through Error.AddError and makes the method return false. Fields read
      /// before the failure keep their new values.
      /// </summary>
      public bool DeserializeBinVersionSafe(GBufferReader br)
      {
          bool res = true;
         try
         {
            int fieldCount = br.ReadInt32();
            for (int fieldNum = 0; fieldNum < fieldCount; fieldNum++)
            {
               DeserializeFieldVersionSafe(br);
            }
         }
         catch (Exception e)
         {
            res = false;
            Error.AddError(e.Message);
         }
         return res;
      }

      /// <summary>
      /// dataSize holds the absolute end offset written by SerializeBinVersionSafe, not a length.
      /// The numeric hash is tried first, then the name hash. If neither is registered, both misses
      /// are logged and the reader jumps to the end offset, so an unknown field is skipped and the
      /// next block is read from its start.
      /// </summary>
      private void DeserializeFieldVersionSafe(GBufferReader br)
      {
         var hash = br.ReadString();
         var hashName = br.ReadString();
         int dataSize = br.ReadInt32();
         if (ReadField.ContainsKey(hash))
         {
            ReadField[hash](br, this);
            return;
         }
         Error.AddError("DeserializeBinVersionSafe: HashID EssenceValue." + hashName + " not found. Try load by hashName...");
         if (ReadField.ContainsKey(hashName))
         {
            ReadField[hashName](br, this);
            return;
         }
         Error.AddError("DeserializeBinVersionSafe: HashName EssenceValue." + hashName + " not found. Goto next field.");
         br.Position = dataSize;
      }

      /// <summary>
      /// Decompresses the whole file and hands it to the byte[] overload, which skips the type
      /// name.
      /// </summary>
      public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        public static EssenceValue DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return EssenceValue.DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the new instance whether or not reading succeeded; the boolean result is not
        /// checked.
        /// </summary>
        public static EssenceValue DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new EssenceValue();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        // ------------------------------ single file Save/Load ----------------------- 
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

            // The else branches bind to the nearest if. A static Essence counts one unit;
            // otherwise a first-seen Essence recurses, and a repeated one counts one unit, using
            // the same first-seen rule as fs.ObjSet in Save.
            if (this.Essence != null)
               if (this.Essence.Essence_ObjectID != 0)
            pc.IncMax(1);
            else
                if (!pc.ObjSet.Contains(this.Essence.GetHashCode()))
                {
                    pc.ObjSet.Add(this.Essence.GetHashCode());
                    this.Essence.CalcMaxSize(pc);
                }
                else pc.IncMax(1);

             if (this.Value != default(System.Int32))
                 pc.IncMax(1);
                        pc.MaxValue++;
        }

        /// <summary>
        /// Builds the whole output in memory before writing the file. SaveStr instead hands the
        /// file name to FileStringSaver. The progress maximum is computed first when a tracker is
        /// given.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver szr = new FileStringSaver(prg))
            {
                // Hashes are written as unsigned decimal strings of GetHashCode, the form Load
                // parses back with UInt32.TryParse.
                Save(szr, "EssenceValue", "7FB415B11C037556", ((uint)this.GetHashCode()).ToString(), "");// EssenceValue
                data = szr.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver szr = new FileStringSaver(fileName, prg))
            {
                Save(szr, "EssenceValue", "7FB415B11C037556", ((uint)this.GetHashCode()).ToString(), "");// EssenceValue
            }
        }

        /// <summary>
        /// Emits an 'O' item, zero or more field items, and an 'E' item carrying objName and objID.
        /// A static Essence becomes a 'P' item with StaticID. A first-seen Essence is written in
        /// full through its own Save, nested here, and a repeated one becomes a 'P' item carrying
        /// only its hash. A zero Value is omitted, so Load leaves Value as it was.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Объект 
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7FB415B11C037556", FieldID = objID, KeyValue = key, Hash = objHash });// EssenceValue
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (this.Essence != null)
            {
                if (this.Essence.Essence_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Essence", ClassID = "6EB415A4170372B4", FieldType = "Class", FieldID = "2EB415B8BA037815", StaticID = this.Essence.Essence_ObjectID.ToString() });
                else
                    if (!fs.ObjSet.Contains(this.Essence.GetHashCode()))
                {
                    // Marked seen before the nested save, so a reference back to this Essence from
                    // inside it is written as a hash item.
                    fs.ObjSet.Add(this.Essence.GetHashCode());
                    this.Essence.Save(fs, "Essence", "2EB415B8BA037815", ((uint)this.Essence.GetHashCode()).ToString(), "");// Essence
                }
                else fs.Write(new FSItem('P') { Name = "Essence", Hash = ((uint)this.Essence.GetHashCode()).ToString(), ClassID = "6EB415A4170372B4", FieldType = "Class", FieldID = "2EB415B8BA037815" });// Essence (LogicEngine.Essence)
            }

            if (this.Value != default(System.Int32))
                fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "2FB415C7D0037AD9", Value = this.Value.ToString() });// Value (System.Int32)
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
                using (FileStringLoader rd = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                    Load(rd);
        }
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
                using (FileStringLoader rd = new FileStringLoader(fileName, prg))
                    Load(rd);
        }
        /// <summary>
        /// Reads items until the 'E' that closes this object or until end of input, dispatching
        /// field items by FieldID. Items with other FieldIDs are passed over.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fsItem = sr.Read();
                
                switch (fsItem.Mode)
                {
                    case 'E': return;
                    default:
                        switch (fsItem.FieldID)
                        {
                            case "2EB415B8BA037815": { // Essence (LogicEngine.Essence)
                                    {
                                        var item = fsItem;
                                        if (fsItem.FieldType == "Class" && fsItem.ClassID == "6EB415A4170372B4")
                                        {
                                            if (item.Mode == 'E' && item.FieldID == "2EB415B8BA037815") {
                                                continue; // пустой объект
                                            }
                                            // Resolution order: a registered static ID, then an
                                            // instance already loaded under the same hash, then a
                                            // new Essence when the item opens a full object. A 'P'
                                            // item whose hash is not yet known resolves to null,
                                            // and Essence is set to null.
                                            long staticID = 0;
                                            UInt32 objHash = 0;
                                            Essence obj = null;
                                            if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
                                                long.TryParse(item.StaticID, out staticID);
                                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                            {
                                                obj = (Essence)ClassCreator.StaticObjects[staticID];
                                            }
                                            else
                                            {

                                                if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
                                                    UInt32.TryParse(item.Hash, out objHash);
                                                if (objHash != 0 && sr.Exists(objHash))
                                                {
                                                    obj = (Essence)sr.Objects[objHash];
                                                }
                                                else
                                                {
                                                    if (item.Mode != 'P')
                                                    {
                                                        obj = new Essence();
                                                        // Registered before loading, so a nested reference
                                                        // back to it by hash finds this instance. A zero
                                                        // hash is not registered.
                                                        if (objHash != 0)
                                                            sr.Objects[objHash] = obj;
                                                        obj.Load(sr);
                                                    }
                                                }
                                            }
                                            this.Essence = obj;
                                        }
                                        else
                                        {
                                            if (item.Mode == 'E' && item.FieldID == "2EB415B8BA037815") continue;
                                            // A field with the right ID but a different type or
                                            // class is skipped by reading up to its matching 'E'
                                            // item or end of input.
                                            while (true)
                                            {
                                                item = sr.Read();
                                                if ((item.Mode == 'E' && item.FieldID == "2EB415B8BA037815")) break;
                                                if (sr.EndFile) break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            case "2FB415C7D0037AD9": // Value (System.Int32)
                                // Only an Int-typed item is read; any other type is skipped up to
                                // its matching 'E'.
                                if (fsItem.FieldType == "Int")
                                {
                                    var item = fsItem;
                                    if (item.Mode != 'E' || item.FieldID != "2FB415C7D0037AD9")
                                        Value = item.AsInt();
                                }
                                else
                                {
                                    var item = fsItem;
                                    if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2FB415C7D0037AD9")) 
                                        while (true)
                                    {
                                        item = sr.Read();
                                        if ((item.Mode == 'E' && item.FieldID == "2FB415C7D0037AD9")) break;
                                        if (sr.EndFile) break;
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses the text and applies the "EssenceValue" object when it has fields. The parsed
        /// tree is freed whether or not applying throws, and exceptions still reach the caller.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    var ri = reader.RootObject.ReadObject("EssenceValue");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            this.LoadMod(ri);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }

        }
        /// <summary>
        /// Applies a partial update: nothing is reset first, so keys absent from sr keep the
        /// current values, Value included.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
                        long val = 0;
            ReadItem objItem = null;
                {
                    // Only a "ValueID" that is nonzero and registered replaces Essence. An Essence
                    // entry without "ValueID" is handed to the current Essence; a null Essence is
                    // left null.
                    if (sr.Exists("Essence"))
                    {
                        objItem = sr.ReadObject("Essence");
                        if (objItem != null)
                           if (objItem.Exists("ValueID"))
                           {
                              val = objItem.ReadInt64("ValueID");
                              if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey(val))
                              {
                                 Essence = (Essence)ClassCreator.AllStaticObjects[val];
                              }
                           }
                        else if (this.Essence != null)
                            this.Essence.LoadMod(objItem);
                    }
                }
                if (sr.Exists("Value"))
                    this.Value = sr.ReadInt32("Value");
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    var ri = reader.RootObject.ReadObject("EssenceValue");
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            this.InitMod(ri);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }

        }
        /// <summary>
        /// Only rebinds Essence to a registered static object named by a nonzero ValueID. Nested
        /// Essence data and Value are ignored, and an unknown ID leaves Essence as it was.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
                        long val = 0;
            ReadItem objItem = null;
                {
                    if (sr.Exists("Essence"))
                    {
                        objItem = sr.ReadObject("Essence");
                        if (objItem != null)
                            if (objItem.Exists("ValueID"))
                        {
                            val = objItem.ReadInt64("ValueID");
                            if (val != 0 && ClassCreator.AllStaticObjects.ContainsKey(val))
                            {
                                Essence = (Essence)ClassCreator.AllStaticObjects[val];
                            }
                        }
                    }
                }
        }
        /// <summary>
        /// An empty tag name falls back to "EssenceValue". The writer is created here, so its
        /// seen-object set starts empty.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "EssenceValue";
            using (GStringWriter stringWriter = new GStringWriter())
            {
                this.Serialize(stringWriter, tag_name);
                return stringWriter.ToString();
            }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "EssenceValue";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);

            // Deserialize compares this ClassID marker before reading any other field.
            sw.WriteField("ClassID", 9202003789048149334);
               // A static Essence is written as Essence.ObjectID. Otherwise its hash is written
               // every time, and the nested object only the first time, as tracked by sw.ObjSet.
               if (this.Essence != null)
               {
                   if (this.Essence.Essence_ObjectID != 0)
                       sw.WriteField("Essence.ObjectID", this.Essence.Essence_ObjectID);
                   else
                   {
                       sw.WriteField("Essence.Hash", this.Essence.GetHashCode());
                       if (!sw.ObjSet.Contains(this.Essence.GetHashCode()))
                       {
                           this.Essence.Serialize(sw, "Essence");
                           sw.ObjSet.Add(this.Essence.GetHashCode());
                       }
                   }
               }
                            // Written even when zero, unlike in Save and Pack.
                            sw.WriteField("Value", this.Value);
            sw.WriteEndObject(tag_name);
        }
        
        /// <summary>
        /// Returns null when the text has no root or the tag has no fields. When ClassID does not
        /// match, it returns a default instance without reading.
        /// </summary>
        public static EssenceValue Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "EssenceValue";
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    var sr = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                        {
                            var result = new EssenceValue();
                            if (sr.ReadInt64("ClassID") == 9202003789048149334)
                            {
                                result.Deserialize(sr, isStatic);
                            }
                            return result;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// A full load, not a partial update: Essence is cleared first, so it stays null unless an
        /// Essence key resolves.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            this.Essence = null;
            if (sr != null)
            {
               int hash = 0;
               long id = 0;
               ReadItem objItem = null;
                {
                    // With isStatic set, a nonzero StaticObjectID registers this instance in
                    // AllStaticObjects unless another instance already holds that ID, in which
                    // case the first registration is kept.
                    if (sr.Exists("StaticObjectID") & isStatic)
                    {
                        this.EssenceValue_ObjectID = sr.ReadInt64("StaticObjectID");
                        if (this.EssenceValue_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.EssenceValue_ObjectID))
                        {
                            ClassCreator.AllStaticObjects[this.EssenceValue_ObjectID] = this;
                        }
                    }
                    if (sr.Exists("Essence.ObjectID"))
                    {
                        // A static reference resolves only through StaticObjects; an unknown or
                        // zero ID leaves Essence null.
                        id = sr.ReadInt64("Essence.ObjectID");
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        {
                            this.Essence = (Essence)ClassCreator.StaticObjects[id];
                        }
                    }
                    else
                        if (sr.Exists("Essence") || sr.Exists("Essence.Hash"))
                    {
                        // An Essence already built by this reader under the same hash is reused.
                        // Otherwise a new one is read from the nested "Essence" object, then
                        // registered under the hash when the hash is nonzero.
                        hash = sr.ReadInt32("Essence.Hash");
                        if (hash != 0 && sr.StringReader.Exists(hash))
                        {
                            this.Essence = (Essence)sr.StringReader.Objects[hash];
                        }
                        else
                        {
                            this.Essence = new Essence();
                            objItem = sr.ReadObject("Essence");
                            this.Essence.Deserialize(objItem, isStatic);
                            if (hash != 0)
                                sr.StringReader.Objects[hash] = this.Essence;
                        }
                    }
                }
                this.Value = sr.ReadInt32("Value");
            }
        }
    }
}
