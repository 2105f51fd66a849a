using System;
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    /*--------------------------------------------------------------
	 *				       		 HungerState
	 --------------------------------------------------------------*/
    public class HungerState : IPackable, IClonable
    {
        #region Base
        /*-----------------------------------------------------------
		 *				    	Base
		 ------------------------------------------------------------*/
        public static Action<HungerState> OnObjectCreated;		// Событие конструктора
        #endregion // Base

        #region Fields
        /*-----------------------------------------------------------
         *					 Fields									
         -----------------------------------------------------------*/
        public int Pack_Num;
        /// <summary>
        /// Pack session marker. Pack compares it with the session id it is given, and a match means
        /// this instance already has an entry in the current pack list, found at Pack_Num.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Not read or written by any method in this class, including the copy constructor,
        /// CopyFrom and every serializer.
        /// </summary>
        public HungerState PrototypeObject;
        /// <summary>
        /// Non-zero only after Deserialize runs with isStatic set and the input carries
        /// StaticObjectID. Static_ObjectID exposes it, and Pack uses it to emit a "HungerState#id"
        /// reference instead of a full entry.
        /// </summary>
        public long HungerState_ObjectID;			// Object ID for 'HungerState'

        /// <summary>
        /// Shared by all instances, filled once by the static constructor and only read afterwards.
        /// DeserializeFieldVersionSafe looks up each stored field here, first by its id hash and
        /// then by its name hash, and calls the reader delegate it finds to set that field on the
        /// target object.
        /// </summary>
        private static Dictionary<string, DReadHungerStateField> ReadField = new Dictionary<string, DReadHungerStateField>();

        /// <summary>
        /// Resolves Name_TagID to text through TagValues on every read, and stores nothing itself.
        /// When the per-instance OnGetTag_Name hook is set, the hook receives this object and the
        /// looked-up text, and its return value replaces the text.
        /// </summary>
        public string Name															// Наименование состояния голода.
        {
            get
            {
                if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID);
                return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        /// <summary>
        /// Per-instance and not copied by the copy constructor or CopyFrom, so a clone returns the
        /// plain tag text until a hook is attached to it.
        /// </summary>
        public DOnGetTagValue<HungerState> OnGetTag_Name;
        /// <summary>
        /// The value every format actually persists for Name. The Name property is only derived
        /// from it, so copying and serializing work on this id rather than on the text.
        /// </summary>
        public long Name_TagID;
        public int Min;																// Минимальный процент голода.
        public int Max;																// Максимальный процент голода.
        public int MoodChange;														// Изменение настроения
        public int Index;															// Индекс ранга
        public Trait Trait;															// Черта при продолжительном изменении состояния невозможности голода
        public string EditorObjectName { get; set; }								// Имя состояния
        /// <summary>
        /// Zero means not yet assigned. The parameterless constructor fills it at once, but the
        /// copy constructor leaves it at zero, and the HashID getter fills it on first read.
        /// </summary>
        private int hashID;
        #endregion // Fields

        #region Common
        /*-----------------------------------------------------------
         *				  		   Common	  
         ------------------------------------------------------------*/
        public long Static_ObjectID { get { return HungerState_ObjectID; } }
        /*-------------------------------------------------
         *                    HashID                                
        -------------------------------------------------*/
        public int HashID
        {
            get
            {
                // Lazy fill for instances built by the copy constructor. Interlocked.Exchange
                // makes the store atomic, though two threads racing past the zero test can each
                // draw a hash and the later store wins.
                if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }
        /*-------------------------------------------------
         *                 HungerState                       
        -------------------------------------------------*/
        public HungerState()
        {
            // Only this constructor draws a hash and raises OnObjectCreated. Objects made by the
            // copy constructor or Clone do neither until HashID is read, and they never raise the
            // event.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        #endregion // Common

        #region Readers
        /*-----------------------------------------------------------
         *				   Readers 	   
         ------------------------------------------------------------*/
        static HungerState()
        {
            // Each reader is registered under two keys, one computed from the field's name and
            // type strings and one from a pair of numbers. SerializeBinVersionSafe writes both
            // keys in front of each field, so either key can still find the reader.
            ReadField[Utils.GetHash(("Name"), "long")] = ReadField[Utils.GetHash(9213922373290584292, 8)] = delegate (GBufferReader br, HungerState obj) { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash(("Min"), "int")] = ReadField[Utils.GetHash(9213909094929416181, 1)] = delegate (GBufferReader br, HungerState obj) { obj.Min = br.ReadInt32(); };
            ReadField[Utils.GetHash(("Max"), "int")] = ReadField[Utils.GetHash(2152264909596016961, 1)] = delegate (GBufferReader br, HungerState obj) { obj.Max = br.ReadInt32(); };
            ReadField[Utils.GetHash(("MoodChange"), "int")] = ReadField[Utils.GetHash(6763951072055805059, 1)] = delegate (GBufferReader br, HungerState obj) { obj.MoodChange = br.ReadInt32(); };
            ReadField[Utils.GetHash(("Index"), "int")] = ReadField[Utils.GetHash(7484983358213191661, 1)] = delegate (GBufferReader br, HungerState obj) { obj.Index = br.ReadInt32(); };
            // The Trait reader repeats the marker protocol of DeserializeBin. The difference is
            // that a new nested Trait here is filled through DeserializeBinVersionSafe, which
            // matches what SerializeBinVersionSafe writes for it.
            ReadField[Utils.GetHash(("Trait"), "Trait")] = ReadField[Utils.GetHash(5179405634315096572, 1126457751758280828)] = delegate (GBufferReader br, HungerState obj)
            {
                long objectId;
                int hash;
                // The marker is -1 for null, -2 when a static id follows, and otherwise the
                // writer's HashID of the Trait, which keys the reader's table of objects already
                // read.
                hash = br.ReadInt32();
                if (hash == -1) obj.Trait = null;					// null = -1;
                else if (hash == -2)										// static object
                {
                    // A static id that is zero or unknown to ClassCreator.StaticObjects yields a
                    // null Trait rather than an error.
                    objectId = br.ReadInt64();
                    if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId)) obj.Trait = (Trait)ClassCreator.StaticObjects[objectId];
                    else obj.Trait = null;
                }
                else                                                    // non static 
                {
                    // A hash seen earlier in this stream means the body was written only once, at
                    // the first occurrence, so the instance already built is reused.
                    if (br.ContainReadObject(hash)) obj.Trait = (Trait)br.GetReadObject(hash);
                    else
                    {
                        // The first occurrence carries a class-name string followed by the body.
                        // ClassCreator.Create builds an instance from that name, and the "as" cast
                        // leaves Trait null when the result is not a Trait, in which case no body
                        // is consumed.
                        obj.Trait = ClassCreator.Create(br.ReadString()) as Trait;
                        if (obj.Trait != null)
                        {
                            // Registering before the body is read lets any later reference to the
                            // same hash inside that body resolve to this instance instead of
                            // building a second one.
                            br.AddToReadObject(hash, obj.Trait);
                            obj.Trait.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Reader signature stored in ReadField. Each delegate consumes exactly its field's bytes
        /// from the reader and assigns the value to the given object.
        /// </summary>
        private delegate void DReadHungerStateField(GBufferReader br, HungerState obj);

        /// <summary>
        /// Gets the field list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="goInDeep">if set to <c>true</c> [go in deep].</param>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        /// <summary>
        /// Gets the ability field list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="goInDeep">if set to <c>true</c> [go in deep].</param>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="HungerState"/> class.
        /// </summary>
        ~HungerState()
        {
        }

        #endregion // Readers

        #region Clone & Pack
        /*-----------------------------------------------------------
         *				 	 	Clone & Pack	  
         ------------------------------------------------------------*/
        /*-------------------------------------------------
         *                  CopyFrom                       
        -------------------------------------------------*/
        public void CopyFrom(HungerState obj)
        {
            // A null source leaves this instance unchanged.
            if (obj == null) return;
            // Copies the four integers and shares the same Trait reference, so both objects point
            // to one Trait afterwards. Name_TagID, the hooks, the ids and the pack state of this
            // instance are not touched.
            Min = obj.Min; Max = obj.Max; MoodChange = obj.MoodChange; Index = obj.Index; Trait = obj.Trait;
        }
        /*-------------------------------------------------
         *                HungerState new copy                          
        -------------------------------------------------*/
        public HungerState(HungerState obj)
        {
            // A null source leaves a blank object whose hashID is zero and for which
            // OnObjectCreated has not fired.
            if (obj == null) return;
            // Copies the name tag id and the four integers. As the next lines show, the Trait
            // reference is shared in both branches rather than cloned.
            Name_TagID = obj.Name_TagID; Min = obj.Min; Max = obj.Max; MoodChange = obj.MoodChange; Index = obj.Index
; if (obj.Trait != null)
            {
                // Both branches assign the same reference, whether or not the Trait is a
                // registered static object.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Trait.Static_ObjectID)) Trait = obj.Trait;
                else Trait = obj.Trait;
            }
            else Trait = null;
        }
        /// <summary>
        /// Clear this instance.
        /// </summary>
        public void Clear()
        {
            // Zeroes the four integers and calls Clear on the referenced Trait, which affects
            // every holder of that Trait. Name_TagID and the Trait reference itself are kept.
            Min = 0; Max = 0; MoodChange = 0; Index = 0; if (Trait != null) Trait.Clear();
        }
        /// <summary>
        /// Goes through the copy constructor, so the clone shares this object's Trait instance and
        /// does not raise OnObjectCreated.
        /// </summary>
        public HungerState Clone()
        {
            return new HungerState(this);
        }
        /// <summary>
        /// The same copy as Clone, typed as object for callers that use the non-generic interface.
        /// </summary>
        public object CloneObject()
        {
            return new HungerState(this);
        }
        /// <summary>
        /// Packs this object as the first entry of a fresh list, followed by the entries that
        /// Trait.Pack adds. If this object is registered as a static object, Pack adds nothing and
        /// the list comes back empty.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each call a new pack session id. Objects with the same
            // Pack_ID were already packed in this session and return their existing entry number.
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string "ClassName#n" and appends this object's fields as a new
        /// dictionary when it has not been packed yet. The caller stores the returned string
        /// wherever this object is referenced.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string className = GetType().Name;
            // A registered static object is referenced by its static id and never expanded, so its
            // fields are not copied into the list.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return className + "#" + Static_ObjectID;
            // Already packed in this session, so the earlier entry number is returned and no
            // duplicate entry is made. For example, if this object sits at entry 0 and its Trait
            // points back to it, the second visit returns "HungerState#0".
            if (Pack_ID == packID) return className + "#" + Pack_Num;
            Dictionary<string, object> fieldList = new Dictionary<string, object>();
            // The number used is the index that AddItem returns for the new dictionary.
            int num = packList.AddItem(fieldList);
            // Stamping the session id and entry number before packing Trait is what lets a cycle
            // back to this object stop at the check above instead of recursing.
            Pack_ID = packID; Pack_Num = num;
            fieldList["Pack_Num"] = num;
            // The tag id is stored as text; UnPack turns it back into a long with Convert.ToInt64,
            // so a value of 42 travels as "42" and returns as 42L.
            if (Name != null) fieldList["Name"] = Name_TagID.ToString();
            if (Min != 0) fieldList["Min"] = Min;
            if (Max != 0) fieldList["Max"] = Max;
            if (MoodChange != 0) fieldList["MoodChange"] = MoodChange;
            if (Index != 0) fieldList["Index"] = Index;
            // Zero values are left out of the dictionary. UnPack then leaves those fields at their
            // constructor defaults, which are zero as well, so nothing is lost.
            if (Trait != null) fieldList["Trait"] = Trait.Pack(packList, packID);
            return className + "#" + num;
        }
        /// <summary>
        /// Rebuilds the root from entry 0, the slot Pack fills first for a non-static root. It
        /// returns null for a null or empty list or a null first entry.
        /// </summary>
        public static HungerState UnPackObject(List<Dictionary<string, object>> packList)
        {
            // The id-to-object map is created once here and passed down, so every entry is built
            // at most once during this unpack.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (HungerState)UnPack(packList, 0, objList);
            }
            return null;
        }
        /// <summary>
        /// Resolves one reference. Ids whose upper 32 bits are non-zero are treated as static
        /// object ids, and the rest as an index into packList.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An id with non-zero upper 32 bits is looked up in ClassCreator.StaticObjects only,
            // and an unknown id gives null.
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
                return null;
            }
            // Only the low 32 bits are used as the entry index. For example, id 3 selects
            // packList[3].
            int packNum = (int)id;
            object obj;
            // An entry already built during this unpack is returned as it is, so shared references
            // unpack to one instance.
            if (objList.TryGetValue(packNum, out obj)) return obj;
            // An index past the end of the list yields null rather than an exception.
            if (packNum < packList.Count)
            {
                Dictionary<string, object> fieldList = packList[packNum];
                HungerState item = new HungerState();
                // Registering the new item before its fields are read lets a Trait that refers
                // back to this entry resolve to this same instance.
                objList[packNum] = item;
                if (fieldList.TryGetValue("Pack_Num", out obj)) item.Pack_Num = Convert.ToInt32(obj);
                if (fieldList.TryGetValue("Name", out obj)) item.Name_TagID = Convert.ToInt64(obj);
                if (fieldList.TryGetValue("Min", out obj)) item.Min = Convert.ToInt32(obj);
                if (fieldList.TryGetValue("Max", out obj)) item.Max = Convert.ToInt32(obj);
                if (fieldList.TryGetValue("MoodChange", out obj)) item.MoodChange = Convert.ToInt32(obj);
                if (fieldList.TryGetValue("Index", out obj)) item.Index = Convert.ToInt32(obj);
                // The stored value is whatever Trait.Pack returned, and ClassCreator.UnPack
                // resolves it against the same list and the same map.
                if (fieldList.TryGetValue("Trait", out obj)) item.Trait = (Trait)ClassCreator.UnPack(obj, packList, objList);
                return item;
            }
            return null;
        }
        #endregion // Clone & Pack

        #region Serialize
        /*-----------------------------------------------------------
         *				 	 	Serialize	  
         ------------------------------------------------------------*/
        /*-------------------------------------------------
         *             SerializeToBinFile                          
        -------------------------------------------------*/
        public void SerializeToBinFile(string fileName)			// Сериализует объекты в файл
        {
            // The file holds the raw stream that DeserializeFromBinFile reads back, starting with
            // the class-name string.
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public void SerializeToBinFileZip(string fileName)			// Сериализует объекты в файл
        {
            // This compresses the output of SerializeBin, which is raw, so the file holds data
            // compressed once.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// The output starts with the "HungerState" class-name string, which DeserializeBin(byte[])
        /// skips before reading the fields.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // SerializeBin returns raw bytes and SerializeBinZip returns compressed bytes.
                // DeserializeBin does not decompress, so it expects the raw form.
                return bw.ToArray();
            }
        }
        /// <summary>
        /// The same stream as SerializeBin(), compressed in memory; DeserializeBinZip decompresses
        /// it before reading.
        /// </summary>
        public byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Serializes the bin.
        /// </summary>
        /// <param name="bw">The bw.</param>
        public void SerializeBin(GBufferWriter bw)
        {
            // Positional layout, with no field tags: the class name, an int64 tag id, four int32
            // values, then the Trait marker. DeserializeBin(GBufferReader) must read the same
            // types in the same order, and the class name is not read there but skipped by its
            // byte[] callers.
            bw.Write("HungerState");
            bw.Write(Name_TagID);
            bw.Write(Min);
            bw.Write(Max);
            bw.Write(MoodChange);
            bw.Write(Index);
            // The marker value -1 stands for a null Trait. It is written as an int32 literal,
            // which the reader reads with ReadInt32.
            if (Trait == null) bw.Write(-1);			// null
            else if (Trait.Static_ObjectID != 0)
            {
                bw.Write(-2);						    // static
                bw.Write(Trait.Static_ObjectID);
            }
            else
            {
                // A Trait without a static id is identified by its HashID, and the writer's
                // saved-object set keeps its body from being written twice in one stream.
                int hash = Trait.HashID;				// non static
                bw.Write(hash);
                // The body is written only on the first occurrence, and the hash is added before
                // writing, so a cycle that comes back to this Trait writes just the hash.
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Trait.SerializeBin(bw);
                }
            }
        }


        /*-------------------------------------------------
         *             SerializeToBinFileVersionSafe                          
        -------------------------------------------------*/
        public void SerializeToBinFileVersionSafe(string fileName)			// Сериализует объекты в файл
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)			// Сериализует объекты в файл
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Serializes the bin.
        /// </summary>
        /// <returns></returns>
        public byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Each field is written as a numeric-key hash, a name hash, an int32 end offset, then the
        /// value. The end offset lets DeserializeFieldVersionSafe jump over fields it cannot read.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // DeserializeBinVersionSafe(byte[]) and its Zip variant skip this class name. The
            // GBufferReader overload expects the reader to sit on the field count that follows.
            bw.Write("HungerState");
            // The field count must equal the number of field blocks written below, which is six,
            // because the reader loops exactly this many times.
            bw.Write(6);
            // The numeric key comes first and the name key second, matching the order
            // DeserializeFieldVersionSafe reads them, id first and fallback name second.
            bw.Write(Utils.GetHash((9213922373290584292), 8));
            bw.Write(Utils.GetHash(("Name"), "long"));
            // Records where the end-offset placeholder begins. The current position is written as
            // a dummy value only to reserve the four bytes.
            int pos = bw.Position;
            bw.Write(pos);
            bw.Write(Name_TagID);
            // The offset is absolute within this writer's buffer. For example, a placeholder at 40
            // followed by an int32 value ends at 48, so 48 is written back at 40.
            int endFieldPos = bw.Position;
            // The writer seeks back, overwrites the placeholder with the end offset, then returns
            // to the end so the next field is appended after this one.
            bw.Position = pos;
            bw.Write(endFieldPos);
            bw.Position = endFieldPos;
            bw.Write(Utils.GetHash((9213909094929416181), 1));
            bw.Write(Utils.GetHash(("Min"), "int"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(Min);
            endFieldPos = bw.Position;
            bw.Position = pos;
            bw.Write(endFieldPos);
            bw.Position = endFieldPos;
            bw.Write(Utils.GetHash((2152264909596016961), 1));
            bw.Write(Utils.GetHash(("Max"), "int"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(Max);
            endFieldPos = bw.Position;
            bw.Position = pos;
            bw.Write(endFieldPos);
            bw.Position = endFieldPos;
            bw.Write(Utils.GetHash((6763951072055805059), 1));
            bw.Write(Utils.GetHash(("MoodChange"), "int"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(MoodChange);
            endFieldPos = bw.Position;
            bw.Position = pos;
            bw.Write(endFieldPos);
            bw.Position = endFieldPos;
            bw.Write(Utils.GetHash((7484983358213191661), 1));
            bw.Write(Utils.GetHash(("Index"), "int"));
            pos = bw.Position;
            bw.Write(pos);
            bw.Write(Index);
            endFieldPos = bw.Position;
            bw.Position = pos;
            bw.Write(endFieldPos);
            bw.Position = endFieldPos;
            // Trait is the last of the six fields, and its block covers the whole nested body. A
            // reader that skips it therefore also skips every nested Trait byte.
            bw.Write(Utils.GetHash((5179405634315096572), 1126457751758280828));
            bw.Write(Utils.GetHash(("Trait"), "Trait"));
            pos = bw.Position;
            bw.Write(pos);
            // Same marker protocol as SerializeBin, except that the nested body is written in the
            // version-tolerant format, which the ReadField Trait reader expects.
            if (Trait == null) bw.Write(-1);			// null
            else if (Trait.Static_ObjectID != 0)
            {
                bw.Write(-2);						    // static
                bw.Write(Trait.Static_ObjectID);
            }
            else
            {
                int hash = Trait.HashID;				// non static
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Trait.SerializeBinVersionSafe(bw);
                }
            }
            // Back-patching happens after the nested body is written, so the offset points past
            // all of the Trait's bytes.
            endFieldPos = bw.Position;
            bw.Position = pos;
            bw.Write(endFieldPos);
            bw.Position = endFieldPos;
        }


        /*-------------------------------------------------
         *               DeserializeFromBinFile                         
        -------------------------------------------------*/
        /// <summary>
        /// Deserializes from bin file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void DeserializeFromBinFile(string fileName)		// DeSerializes the object from Binary file.
        {
            // A missing file is ignored silently and leaves the object unchanged.
            if (System.IO.File.Exists(fileName)) DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Deserializes from bin file zip.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void DeserializeFromBinFileZip(string fileName)		// DeSerializes the object from Binary file.
        {
            // The file must hold the compressed raw stream written by SerializeToBinFileZip. A
            // missing file leaves the object unchanged.
            if (System.IO.File.Exists(fileName)) DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Deserializes the bin.
        /// </summary>
        /// <param name="data">The data.</param>
        public void DeserializeBin(byte[] data)
        {
            // Parses the raw stream produced by SerializeBin().
            using (var br = new GBufferReader(data))
            {
                // Skips the leading class-name string, which is not checked against "HungerState".
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Decompresses first, then reads in the same way as DeserializeBin(byte[]).
        /// </summary>
        public void DeserializeBinZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Deserializes the bin.
        /// </summary>
        /// <param name="br">The br.</param>
        public void DeserializeBin(GBufferReader br)
        {
            // Reads positionally in exactly the order SerializeBin writes, so adding, removing or
            // reordering a field in one method without the other shifts every later read.
            int hash = 0;
            // The int64 tag id comes first, so the reader must already be past the class-name
            // string.
            Name_TagID = br.ReadInt64();
            Min = br.ReadInt32();
            Max = br.ReadInt32();
            MoodChange = br.ReadInt32();
            Index = br.ReadInt32();
            // The Trait marker that follows the four integers is -1, -2 or the writer's hash of a
            // non-static Trait.
            hash = br.ReadInt32();
            if (hash == -1) Trait = null;					// null = -1;
            else if (hash == -2)											// static object
            {
                long objectId = br.ReadInt64();
                if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId)) Trait = (Trait)ClassCreator.StaticObjects[objectId];
                else Trait = null;
            }
            else                                                    // non static 
            {
                // A hash already read in this stream refers to a Trait whose body appeared
                // earlier, so that instance is reused and nothing more is consumed.
                if (br.ContainReadObject(hash)) Trait = (Trait)br.GetReadObject(hash);
                else
                {
                    // The class-name string in front of the nested body picks the concrete type. A
                    // name that does not produce a Trait leaves Trait null and consumes no body.
                    Trait = ClassCreator.Create(br.ReadString()) as Trait;
                    if (Trait != null)
                    {
                        // Registering before reading the body lets a reference back to this hash
                        // from inside the body resolve to this instance.
                        br.AddToReadObject(hash, Trait);
                        // The Trait body is read with Trait.DeserializeBin, as SerializeBin writes
                        // it with Trait.SerializeBin. The two formats must stay matched for this to
                        // load.
                        Trait.DeserializeBin(br);
                    }
                }
            }
        }
        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static HungerState DeserializeObject(byte[] data)
        {
            // The reader starts at offset zero and the field reads begin with Name_TagID, so data
            // must start at the field values rather than at a class-name string.
            using (var br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="br">The br.</param>
        /// <returns></returns>
        public static HungerState DeserializeObject(GBufferReader br)
        {
            // Built with the parameterless constructor, so OnObjectCreated fires before the fields
            // are read.
            var obj = new HungerState();
            obj.DeserializeBin(br);
            return obj;
        }

        /*-------------------------------------------------
         *         DeserializeBinVersionSafe                               
        -------------------------------------------------*/
        /// <summary>
        /// Deserializes the bin version safe.
        /// </summary>
        /// <param name="br">The br.</param>
        /// <returns></returns>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns true when all stored fields were processed. On any exception it logs the
            // message and returns false, and the fields read before the failure keep their new
            // values.
            int fieldCount;
            bool result = true;
            try
            {
                // The count comes from the stream rather than from the current class, so a stream
                // with more or fewer fields still loads field by field.
                fieldCount = br.ReadInt32();
                // Each pass consumes exactly one field block, either through its reader or by
                // jumping to the block's end offset.
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through Error.AddError and the return value rather than
                // thrown to the caller.
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Deserializes the field version safe.
        /// </summary>
        /// <param name="br">The br.</param>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Handles one field block: a numeric-key hash, a name hash, the end offset, then the
            // value.
            string hashID;
            string fieldName;
            int endFieldPos;
            // Both keys are read as strings; ReadField is keyed by the same string hashes that the
            // static constructor computes.
            hashID = br.ReadString();
            fieldName = br.ReadString();
            // The end offset is read even when a reader is found, because a found reader consumes
            // the value itself and leaves the reader at that end.
            endFieldPos = br.ReadInt32();
            // The numeric key is tried first, and the name key only when the numeric key is
            // missing from ReadField.
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
                // The message calls the name-hash string the field name, since that is what
                // fieldName holds here.
                Error.AddError("DeserializeBinVersionSafe: HashID HungerState." + fieldName + " not found. Try load by hashName...");
                // This fallback lets a field whose numeric key changed still load while its name
                // and type hash stay the same.
                if (ReadField.ContainsKey(fieldName))
                {
                    ReadField[fieldName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName HungerState." + fieldName + " not found. Goto next field.");
                    // Unknown fields are skipped by seeking to their stored end offset, so the
                    // following fields still line up.
                    br.Position = endFieldPos;
                }
            }
        }

        /*-------------------------------------------------
         *              DeserializeFromBinFileVersionSafeZip                          
        -------------------------------------------------*/
        /// <summary>
        /// Deserializes from bin file version safe zip.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)		// DeSerializes the object from Binary file.
        {
            // DeserializeBinVersionSafe(byte[]) reads the leading "HungerState" class string that
            // the writer emits before the field count.
            if (System.IO.File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Deserializes from bin file version safe.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void DeserializeFromBinFileVersionSafe(string fileName)		// DeSerializes the object from Binary file.
        {
            // The file must hold an uncompressed version-tolerant stream; a missing file is
            // ignored. The bool result of the inner call is dropped by the void overload.
            if (System.IO.File.Exists(fileName)) DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Deserializes the bin version safe.
        /// </summary>
        /// <param name="data">The data.</param>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            // Parses the stream produced by SerializeBinVersionSafe().
            using (var br = new GBufferReader(data))
            {
                // Skips the class-name string that SerializeBinVersionSafe writes before the field
                // count.
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Deserializes the bin version safe zip.
        /// </summary>
        /// <param name="data">The data.</param>
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Decompresses first, then reads in the same way as DeserializeBinVersionSafe(byte[]).
            using (var br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Deserializes the object version safe.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static HungerState DeserializeObjectVersionSafe(byte[] data)
        {
            // The reader starts at offset zero and the GBufferReader overload reads the field
            // count first, so data must start at that count rather than at a class-name string.
            using (var br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Deserializes the object version safe.
        /// </summary>
        /// <param name="br">The br.</param>
        /// <returns></returns>
        public static HungerState DeserializeObjectVersionSafe(GBufferReader br)
        {
            // The success flag from DeserializeBinVersionSafe is not passed on; a partly failed
            // load still returns the object with whatever fields were read.
            var obj = new HungerState();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /*-------------------------------------------------
         *            CalcMaxSize                            
        -------------------------------------------------*/
        /// <summary>
        /// Calcs the max size.
        /// </summary>
        /// <param name="pc">The pc.</param>
        public void CalcMaxSize(ProgressCalc pc)
        {
            // Adds one for the opening item and, at the end, one for the closing item. In between
            // it adds one per non-zero field, the same choices Save makes when it writes items.
            // For example, Min=10, Max=40 with no Trait gives the two direct increments plus two
            // IncMax(1) calls.
            pc.MaxValue++;
            if (Name_TagID != 0) pc.IncMax(1);
            if (Min != 0) pc.IncMax(1);
            if (Max != 0) pc.IncMax(1);
            if (MoodChange != 0) pc.IncMax(1);
            if (Index != 0) pc.IncMax(1);
            // The Trait branches match Save: a static reference or a repeated Trait counts one,
            // and a first-seen Trait adds its own full count.
            if (Trait != null)
            {
                // Uses Trait_ObjectID, the same test Save uses, so both methods pick the same
                // branch.
                if (Trait.Trait_ObjectID != 0) pc.IncMax(1);
                else if (!pc.ObjSet.Contains(Trait.GetHashCode()))
                {
                    // Marks the Trait in the progress set before recursing, so a Trait reached
                    // again, including through a cycle, counts once.
                    pc.ObjSet.Add(Trait.GetHashCode());
                    Trait.CalcMaxSize(pc);
                }
                else pc.IncMax(1);
            }
            // The closing increment matching the 'E' item that Save writes at the end.
            pc.MaxValue++;
        }
        /*-------------------------------------------------
         *                    Save                                 *----------------------------------------------------
         --------------------------------------------------*/
        /// <summary>
        /// Saves the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="prg">The PRG.</param>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress total is computed before saving so the saver can report progress
            // against it.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            // The saver builds in memory here, and the bytes are written to the file only after it
            // is disposed.
            using (var sw = new FileStringSaver(prg))
            {
                // The root object is saved with this class's id string and its GetHashCode taken
                // as unsigned and turned into text.
                Save(sw, "HungerState", "7FDE617C9F023D8F", ((uint)GetHashCode()).ToString());
                data = sw.ToArray();
            }
            // The file is written in one step after the saver has finished.
            System.IO.File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Saves the string.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="prg">The PRG.</param>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Same item stream as Save, but the saver is constructed with the file name and writes
            // to the file itself.
            if (prg != null) CalcMaxSize(prg);
            using (var sw = new FileStringSaver(fileName, prg))
            {
                Save(sw, "HungerState", "7FDE617C9F023D8F", ((uint)GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Saves the specified sw.
        /// </summary>
        /// <param name="fs">The sw.</param>
        /// <param name="objName">Name of the object.</param>
        /// <param name="objID">The object identifier.</param>
        /// <param name="objHash">The object hash.</param>
        /// <param name="key">The key.</param>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // The opening 'O' item names the object. With an objID it also carries the class and
            // field ids that Load's switch and the parent's Load match on; without one it has only
            // a name, key and hash.
            if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7FDE617C9F023D8F", FieldID = objID, KeyValue = key, Hash = objHash });
            else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Each 'P' item carries its FieldID string, which is what Load switches on. Zero
            // values are omitted, and Load then leaves the field untouched.
            if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "7FDE6D94C00268E4", Value = Name_TagID.ToString() });
            if (Min != 0) fs.Write(new FSItem('P') { Name = "Min", FieldType = "Int", FieldID = "7FDE618124023FF5", Value = Min.ToString() });
            if (Max != 0) fs.Write(new FSItem('P') { Name = "Max", FieldType = "Int", FieldID = "1DDE618837024141", Value = Max.ToString() });
            if (MoodChange != 0) fs.Write(new FSItem('P') { Name = "MoodChange", FieldType = "Int", FieldID = "5DDE61A9C0024483", Value = MoodChange.ToString() });
            if (Index != 0) fs.Write(new FSItem('P') { Name = "Index", FieldType = "Int", FieldID = "67E000B50801F7ED", Value = Index.ToString() });
            // The Trait is written in one of three forms, a static reference, a full nested object
            // the first time it is seen, or a hash-only reference after that, which Load's Trait
            // case decodes in the same order.
            if (Trait != null)
            {
                // A static Trait is written as a 'P' item whose StaticID is resolved through
                // ClassCreator.StaticObjects on load.
                if (Trait.Trait_ObjectID != 0) fs.Write(new FSItem('P') { Name = "Trait", ClassID = "0FA1FB5B6409987C", FieldType = "Class", FieldID = "47E0F1FB950211FC", StaticID = Trait.Trait_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Trait.GetHashCode()))
                {
                    // The Trait is added to the saver's set before its nested save, so a reference
                    // back to it from inside writes only the hash.
                    fs.ObjSet.Add(Trait.GetHashCode());
                    Trait.Save(fs, "Trait", "47E0F1FB950211FC", ((uint)Trait.GetHashCode()).ToString());
                }
                else fs.Write(new FSItem('P') { Name = "Trait", Hash = ((uint)Trait.GetHashCode()).ToString(), ClassID = "0FA1FB5B6409987C", FieldType = "Class", FieldID = "47E0F1FB950211FC" });
            }
            // The closing 'E' item ends this object. It carries objID as FieldID, so a parent's
            // Load can match the end of a nested object.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /*-------------------------------------------------
         *                    Load                                    *----------------------------------------------------
         --------------------------------------------------*/
        /// <summary>
        /// Loads the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="prg">The PRG.</param>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file is ignored; the whole file is read into memory before parsing.
            if (System.IO.File.Exists(fileName))
            {
                using (var sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }
        /// <summary>
        /// Loads the string.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="prg">The PRG.</param>
        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (var sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }
        /// <summary>
        /// Loads the specified sr.
        /// </summary>
        /// <param name="sr">The sr.</param>
        public void Load(FileStringLoader sr)
        {
            // Reads items until the end of this object's own 'E' item or the end of the input.
            // Unknown FieldIDs fall through the switch and are ignored.
            while (!sr.EndFile)
            {
                var item = sr.Read();
                // This 'E' ends the current object. Nested objects are consumed by their own Load
                // call, so their 'E' items never reach this loop.
                if (item.Mode == 'E') break; // End Class
                // Fields are matched by their FieldID string rather than by name, so renaming a
                // field does not break loading as long as its id stays the same.
                switch (item.FieldID)
                {
                    case "7FDE6D94C00268E4": // Name
                        {
                            // The value is used only when the stored type still matches. Otherwise
                            // the branch below skips items up to the matching 'E' of that field
                            // id.
                            if (item.FieldType == "Long")
                            {
                                if (!(item.Mode == 'E' && item.FieldID == "7FDE6D94C00268E4"))
                                {
                                    Name_TagID = item.AsLong();
                                }
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "7FDE6D94C00268E4"))
                            {
                                // Skips a field whose stored type differs, consuming items until
                                // the 'E' item with this field's id or the end of the input.
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7FDE6D94C00268E4") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "7FDE618124023FF5": // Min
                        {
                            if (item.FieldType == "Int")
                            {
                                if (!(item.Mode == 'E' && item.FieldID == "7FDE618124023FF5"))
                                {
                                    Min = item.AsInt();
                                }
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "7FDE618124023FF5"))
                            {
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "7FDE618124023FF5") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "1DDE618837024141": // Max
                        {
                            if (item.FieldType == "Int")
                            {
                                if (!(item.Mode == 'E' && item.FieldID == "1DDE618837024141"))
                                {
                                    Max = item.AsInt();
                                }
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "1DDE618837024141"))
                            {
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "1DDE618837024141") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "5DDE61A9C0024483": // MoodChange
                        {
                            if (item.FieldType == "Int")
                            {
                                if (!(item.Mode == 'E' && item.FieldID == "5DDE61A9C0024483"))
                                {
                                    MoodChange = item.AsInt();
                                }
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "5DDE61A9C0024483"))
                            {
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "5DDE61A9C0024483") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "67E000B50801F7ED": // Index
                        {
                            if (item.FieldType == "Int")
                            {
                                if (!(item.Mode == 'E' && item.FieldID == "67E000B50801F7ED"))
                                {
                                    Index = item.AsInt();
                                }
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "67E000B50801F7ED"))
                            {
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "67E000B50801F7ED") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                    case "47E0F1FB950211FC": // Trait
                        {
                            // The Trait is accepted only when both its field type and class id
                            // match. A mismatch is skipped through the loop below, in the same way
                            // as the scalar fields.
                            if (item.FieldType == "Class" && item.ClassID == "0FA1FB5B6409987C")
                            {
                                if (!(item.Mode == 'E' && item.FieldID == "47E0F1FB950211FC"))
                                {
                                    long oid = 0;
                                    uint hash = 0;
                                    Trait value = null;
                                    // Parse failures leave oid at zero, which moves on to the hash
                                    // path.
                                    if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0") long.TryParse(item.StaticID, out oid);
                                    // A static reference is resolved from
                                    // ClassCreator.StaticObjects, matching the StaticID form that
                                    // Save writes for a Trait with a non-zero object id.
                                    if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) value = (Trait)ClassCreator.StaticObjects[oid];
                                    else
                                    {
                                        // The hash is the unsigned text that Save writes, and a
                                        // parse failure leaves it at zero.
                                        if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0") uint.TryParse(item.Hash, out hash);
                                        // A hash already present in the loader refers to a Trait
                                        // loaded earlier in this file, so that instance is shared.
                                        if (hash != 0 && sr.Exists(hash)) value = (Trait)sr.Objects[hash];
                                        else if (item.Mode != 'P')
                                        {
                                            // An item other than a 'P' opens a nested Trait body.
                                            // A 'P' item whose reference cannot be resolved leaves
                                            // value null, so Trait becomes null.
                                            value = new Trait();
                                            // Registering before loading lets references back to
                                            // this Trait from inside its body resolve to this
                                            // instance.
                                            if (hash != 0) sr.Objects[hash] = value;
                                            // The nested Load consumes items up to and including
                                            // the Trait's own 'E' item.
                                            value.Load(sr);
                                        }
                                    }
                                    // Trait is always overwritten here, including with null when
                                    // neither the static id nor the hash resolved and no body
                                    // followed.
                                    Trait = value;
                                }
                            }
                            else if (!(item.Mode == 'E' && item.FieldID == "47E0F1FB950211FC"))
                            {
                                do
                                {
                                    item = sr.Read();
                                    if (item.Mode == 'E' && item.FieldID == "47E0F1FB950211FC") break;
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                }
            }
        }
        /*-------------------------------------------------
         *                  LoadMod                               *----------------------------------------------------
         --------------------------------------------------*/
        /// <summary>
        /// Loads the mod.
        /// </summary>
        /// <param name="data">The data.</param>
        public void LoadMod(string data)
        {
            // Applies a mod overlay found under a "HungerState" object in the text. Missing or
            // empty roots change nothing, and the parsed root is freed in every case.
            using (var br = new GStringReader(data))
            {
                if (br.RootObject != null)
                {
                    // The overlay object must be named exactly "HungerState"; other tag names are
                    // not looked for here.
                    var root = br.RootObject.ReadObject("HungerState");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            LoadMod(root);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Freeing the root in finally releases the parsed tree whether LoadMod
                        // succeeds or throws.
                        br.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Loads the mod.
        /// </summary>
        /// <param name="sr">The sr.</param>
        public void LoadMod(ReadItem sr)
        {
            // Unlike Deserialize, only keys present in the overlay are applied, so absent fields
            // keep their current values.
            if (sr == null) return;
            long oid = 0;
            ReadItem item = null;
            // Each value is overwritten only when its key is present. For example, an overlay
            // containing just Max=80 changes Max and nothing else.
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Min")) Min = sr.ReadInt32("Min");
            if (sr.Exists("Max")) Max = sr.ReadInt32("Max");
            if (sr.Exists("MoodChange")) MoodChange = sr.ReadInt32("MoodChange");
            if (sr.Exists("Index")) Index = sr.ReadInt32("Index");
            // A Trait entry either swaps the reference by id or edits the current Trait in place.
            if (sr.Exists("Trait"))
            {
                item = sr.ReadObject("Trait");
                if (item != null)
                {
                    // A ValueID replaces the reference with a static object looked up in
                    // ClassCreator.AllStaticObjects. Note that this is AllStaticObjects, not
                    // StaticObjects as in the binary readers.
                    if (item.Exists("ValueID"))
                    {
                        oid = item.ReadInt64("ValueID");
                        // A zero or unknown ValueID leaves the current Trait unchanged.
                        if (oid != 0 && ClassCreator.AllStaticObjects.ContainsKey(oid))
                        {
                            Trait = (Trait)ClassCreator.AllStaticObjects[oid];
                        }
                    }
                    else
                    {
                        // The nested Trait item is loaded into the current Trait, when set.
                        Trait?.LoadMod(item);
                    }
                }
            }
        }

        /// <summary>
        /// Inits the mod.
        /// </summary>
        /// <param name="data">The data.</param>
        public void InitMod(string data)
        {
            using (var br = new GStringReader(data))
            {
                if (br.RootObject != null)
                {
                    var root = br.RootObject.ReadObject("HungerState");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            InitMod(root);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        br.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Inits the mod.
        /// </summary>
        /// <param name="sr">The sr.</param>
        public void InitMod(ReadItem sr)
        {
            // Only the Trait reference is taken from the overlay. The numeric fields and the name
            // tag id are left unchanged here.
            if (sr == null) return;
            long oid = 0;
            ReadItem item = null;
            // Only the ValueID form is handled. A nested Trait body without ValueID is ignored by
            // this method.
            if (sr.Exists("Trait"))
            {
                item = sr.ReadObject("Trait");
                // The null check and the ValueID check are combined, so either a missing object or
                // a missing id leaves Trait as it is.
                if (item != null && item.Exists("ValueID"))
                {
                    oid = item.ReadInt64("ValueID");
                    if (oid != 0 && ClassCreator.AllStaticObjects.ContainsKey(oid))
                    {
                        Trait = (Trait)ClassCreator.AllStaticObjects[oid];
                    }
                }
            }
        }
        /*-------------------------------------------------
         *                  Serialize                                               
        -------------------------------------------------*/
        public string Serialize(string tag_name)
        {
            // An empty tag name falls back to "HungerState", the default that Deserialize(string)
            // also uses.
            if (tag_name == "") tag_name = "HungerState";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /*-------------------------------------------------
         *               Serialize                                  
        -------------------------------------------------*/
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "HungerState";
            // A null writer is replaced by a local one whose output is not returned to the caller.
            if (sw == null) sw = new GStringWriter();
            // Opens a tagged object named tag_name; the WriteEndObject call below closes it with
            // the same name.
            sw.WriteObject(tag_name);
            // Deserialize(string) accepts the object only when this ClassID value reads back
            // unchanged.
            sw.WriteField("ClassID", (9213909075518176655));
            // Every field is written even when it is zero, unlike Pack and Save, which leave zeros
            // out.
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Min", Min);
            sw.WriteField("Max", Max);
            sw.WriteField("MoodChange", MoodChange);
            sw.WriteField("Index", Index);
            // A null Trait writes no Trait keys at all, which Deserialize reads back as a null
            // Trait.
            if (Trait != null)
            {
                // A static Trait is written only as its object id, which Deserialize resolves
                // through ClassCreator.StaticObjects.
                if (Trait.Trait_ObjectID != 0)
                {
                    sw.WriteField("Trait.ObjectID", Trait.Trait_ObjectID);
                }
                else
                {
                    // The hash key is written each time, while the nested body is written only the
                    // first time the writer's set sees this hash.
                    sw.WriteField("Trait.Hash", Trait.GetHashCode());
                    // The set is shared across the writer, so the same Trait met under another
                    // parent is also written once.
                    if (!sw.ObjSet.Contains(Trait.GetHashCode()))
                    {
                        Trait.Serialize(sw, "Trait");
                        // The hash is added after the nested write, so a reference back to this
                        // Trait from inside its body writes it again before the set knows it.
                        sw.ObjSet.Add(Trait.GetHashCode());
                    }
                }
            }
            // Closes the object opened above with the same tag name.
            sw.WriteEndObject(tag_name);
        }
        /*-------------------------------------------------
         *                    DeSerialize                                  
        -------------------------------------------------*/
        /// <summary>
        /// Deserializes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="tag_name">Name of the tag.</param>
        /// <param name="isStatic">if set to <c>true</c> [is static].</param>
        /// <returns></returns>
        public static HungerState Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // An empty tag name falls back to "HungerState", matching Serialize.
            if (tag_name == "") tag_name = "HungerState";
            using (var br = new GStringReader(data))
            {
                if (br.RootObject != null)
                {
                    var root = br.RootObject.ReadObject(tag_name);
                    try
                    {
                        // A missing root or one without fields returns null. A root whose ClassID
                        // does not match returns an empty new object rather than null.
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            var obj = new HungerState();
                            // The ClassID check guards against reading another class's data into
                            // this object.
                            if (root.ReadInt64("ClassID") == (9213909075518176655)) obj.Deserialize(root, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        br.RootObject.Free();
                    }
                }
            }
            // Reached when the text has no root object or when the tagged object is missing or
            // empty.
            return null;
        }
        /// <summary>
        /// Deserializes the specified sr.
        /// </summary>
        /// <param name="sr">The sr.</param>
        /// <param name="isStatic">if set to <c>true</c> [is static].</param>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Clearing first means a Trait key that is missing or cannot be resolved leaves Trait
            // null rather than keeping an old reference.
            Trait = null;
            if (sr != null)
            {
                int hash = 0;
                long oid = 0;
                // The single "&" evaluates both sides, and the static id is used only when
                // isStatic is true.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    HungerState_ObjectID = sr.ReadInt64("StaticObjectID");
                    // The first registration wins: an id already in AllStaticObjects keeps its
                    // earlier object and this instance is not stored.
                    if (HungerState_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(HungerState_ObjectID)) ClassCreator.AllStaticObjects[HungerState_ObjectID] = this;
                }
                // These fields are read without Exists checks, unlike LoadMod, so every call
                // overwrites them with whatever ReadInt64 or ReadInt32 gives for the key.
                Name_TagID = sr.ReadInt64("Name");
                Min = sr.ReadInt32("Min");
                Max = sr.ReadInt32("Max");
                MoodChange = sr.ReadInt32("MoodChange");
                Index = sr.ReadInt32("Index");
                // The object-id form takes priority. An id that is zero or unknown to
                // ClassCreator.StaticObjects leaves Trait null.
                if (sr.Exists("Trait.ObjectID"))
                {
                    oid = sr.ReadInt64("Trait.ObjectID");
                    // Looks up StaticObjects, while the registration above and the mod loaders use
                    // AllStaticObjects.
                    if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid)) Trait = (Trait)ClassCreator.StaticObjects[oid];
                }
                else if (sr.Exists("Trait") || sr.Exists("Trait.Hash"))
                {
                    // Read even when only the nested "Trait" key exists, in which case the hash
                    // comes from whatever ReadInt32 returns for a missing key.
                    hash = sr.ReadInt32("Trait.Hash");
                    // A hash already registered in the shared string reader refers to a Trait
                    // deserialized earlier, so that instance is reused.
                    if (hash != 0 && sr.StringReader.Exists(hash)) Trait = (Trait)sr.StringReader.Objects[hash];
                    else
                    {
                        // Otherwise a new Trait is built from the nested "Trait" object, passing
                        // isStatic on so nested static ids are registered too.
                        Trait = new Trait();
                        ReadItem item = sr.ReadObject("Trait");
                        Trait.Deserialize(item, isStatic);
                        // Registration happens after the nested Trait is deserialized, so only
                        // later references to this hash resolve to the new instance.
                        if (hash != 0) sr.StringReader.Objects[hash] = Trait;
                    }
                }
            }
        }
        #endregion // Serialize
    }
}
