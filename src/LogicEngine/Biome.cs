/*
 * Holds a biome's level, visibility, hex coordinate and a shared clBiomeType reference, and
 * converts them through five formats: a dictionary pack list, a positional binary stream, a tagged
 * binary stream with per-field hashes and skip offsets, an FSItem record stream, and a tagged
 * string tree used both for full reads and for mod overlays. Each format treats Type the same way.
 * A Type registered in ClassCreator's static tables is written as its ID. Any other Type is
 * written in full the first time a writer meets it, and later as a hash or position, so readers
 * rebuild one shared instance. Each reader consumes items in exactly the order its writer produced
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace LogicEngine
{
    public class Biome: BaseObject, IPackable, IClonable
    {
        /// <summary>
        /// Static hook run by the parameterless constructor only, so it fires for new Biome(),
        /// UnPack, DeserializeObject and Deserialize but not for the copy constructor or the Clone
        /// methods, which do not chain to it.
        /// </summary>
        public static Action<Biome> OnObjectCreated;
        
        public Biome()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        /// <summary>
        /// Passes false to the base whatever goInDeep is, unlike GetAbilityFieldList below, which
        /// forwards the caller's value.
        /// </summary>
        override public void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        override public void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~Biome()
        {
        }
        /// <summary>
        /// Shows the biome type's editor name, falling back to "No name" when that name is null.
        /// </summary>
        public override string ToString()
        {
            return Type.EditorObjectName ?? "No name";
        }
        override public string EditorObjectName { get; set; } = null;

        /// <summary>
        /// Pack bookkeeping: Pack_ID stores the session stamp of the last Pack call that wrote this
        /// object, and Pack_Num stores its index in that session's list; a matching stamp turns a
        /// repeat visit into a reference.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Set only by Deserialize with isStatic; exposed as Static_ObjectID, and when nonzero and
        /// registered, Pack writes just a reference to it.
        /// </summary>
        public long Biome_ObjectID;
        public clBiomeType Type;
        public int Level;
        public eVisibility Visibility;
        public HexCoord Coord;
        override public long Static_ObjectID { get { return Biome_ObjectID; } }
        /// <summary>
        /// Unlike the copy constructor, keeps the source's ID and shares its Type instance as is;
        /// pack bookkeeping and Biome_ObjectID are not copied, and a null source leaves this object
        /// untouched.
        /// </summary>
        public void CopyFrom(Biome obj)
        {
            if (obj == null)
                return;
            // Fields;
            ID = obj.ID;
            Type = obj.Type;
            Level = obj.Level;
            Visibility = obj.Visibility;
            Coord = obj.Coord;
        }
        /// <summary>
        /// Builds a copy with a fresh ID from Uin.NewUIN. A Type registered in
        /// ClassCreator.StaticObjects is shared, because static objects are singletons referenced
        /// by ID; any other Type is duplicated through clBiomeType's copy constructor. A null
        /// source leaves all fields at their defaults.
        /// </summary>
        public Biome(Biome obj)
        {
            if (obj == null)
            {
                return;
            }
            // Fields;
            ID = Uin.NewUIN;
            if (obj.Type != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                    Type = obj.Type;
                else
                    Type = new clBiomeType(obj.Type);
            }
            else
            {
                Type = null;
            }
            Level = obj.Level;
            Visibility = obj.Visibility;
            Coord = obj.Coord;
        }

        /// <summary>
        /// Resets the nested Type and Coord in place, sets Level to 0 and Visibility to Hidden,
        /// then lets the base reset its own state.
        /// </summary>
        public override void Clear()
        {
            Type.Clear();
            Level = 0;
            Visibility = eVisibility.Hidden;
            Coord.Clear();
            base.Clear();
        }

        /// <summary>
        /// All three clone entry points (typed, object and BaseObject) route through the copy
        /// constructor, so each clone gets a new ID.
        /// </summary>
        public Biome Clone()
        {
            return new Biome(this);
        }
        public object CloneObject()
        {
            return new Biome(this);
        }
        public BaseObject CloneParent()
        {
            return new Biome(this);
        }
        /// <summary>
        /// Uses the current tick count as the pack session stamp, so Pack_ID values left by earlier
        /// sessions do not match and every object reached is written afresh; UnPackObject reads the
        /// result starting from index 0, where this root entry is the first one added.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Returns a "ClassName#n" reference string. A registered static object returns its static
        /// ID; an object already written in this session returns its earlier index; otherwise it
        /// appends a new dictionary. Example: with two entries already in the list, the first call
        /// with stamp P stores this Biome at index 2 and returns "Biome#2", and a second call with
        /// P returns "Biome#2" again without adding anything.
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
            Dictionary<string, object> ht = new Dictionary<string, object>();
            // The entry is appended and Pack_ID/Pack_Num are set before any nested Pack call, so a
            // reference back to this Biome from inside Type resolves to this index instead of
            // recursing.
            int pos = Global.AddItem<Dictionary<string, object>>(packList, ht);
            Pack_ID = packID;
            Pack_Num = pos;
            ht["Pack_Num"] = pos;
            // Zero ID, Level and Visibility are left out of the dictionary and a null Type is
            // skipped; UnPack then leaves those fields at their constructor defaults. Coord is
            // always packed.
            if (ID != 0) ht["ID"] = ID.ToString();
            if (Type != null) ht["Type"] = Type.Pack(packList, packID);
            if (Level != 0) ht["Level"] = Level;
            if (Visibility != 0) ht["Visibility"] = Visibility;
            ht["Coord"] = Coord.Pack(packList, packID);
            return className + "#" + pos;
        }
        public static Biome UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (Biome)UnPack(packList, 0, objList);
            }
            return null;
        }
        /// <summary>
        /// A value with nonzero upper 32 bits is treated as a static object ID and looked up in
        /// ClassCreator.StaticObjects; otherwise its low 32 bits are a list index. Example: id 3
        /// reads packList[3], while 0x100000005 is a static lookup that returns null when
        /// unregistered. objList caches built objects by index, so repeated references return the
        /// same instance.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id,
                Dictionary<int, object> objList)
        {
            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else return null;
            }
            int pos = (int)id;
            object ret;
            if (objList.TryGetValue(pos, out ret))
                return ret;
            // An index past the end of the list yields null rather than an exception.
            if (pos < packList.Count)
            {
                var ht = packList[pos];
                Biome obj = new Biome();
                // Registered before its fields are read so that a nested reference back to this
                // index returns this instance and does not recurse.
                objList[pos] = obj;
                if (ht.TryGetValue("Pack_Num", out ret))
                    obj.Pack_Num = Convert.ToInt32(ret);
                if (ht.TryGetValue("ID", out ret))
                    obj.ID = Convert.ToInt64(ret);
                if (ht.TryGetValue("Type", out ret))
                    obj.Type = (clBiomeType)ClassCreator.UnPack(ret, packList, objList);
                if (ht.TryGetValue("Level", out ret))
                    obj.Level = Convert.ToInt32(ret);
                // Visibility is parsed back from its text form; a value that fails to parse leaves
                // Hidden.
                if (ht.TryGetValue("Visibility", out ret))
                {
                    eVisibility val = eVisibility.Hidden;
                    if (ht.TryGetValue("Visibility", out ret))
                    {
                        Enum.TryParse(Convert.ToString(ret), out val);
                    }
                    obj.Visibility = val;
                }
                if (ht.TryGetValue("Coord", out ret))
                    obj.Coord = (HexCoord)ClassCreator.UnPack(ret, packList, objList);
                return obj;
            }
            return null;
        }
        /// <summary>
        /// The file and byte-array variants all produce the SerializeBin(GBufferWriter) layout,
        /// plain or passed through Utils.CompressData.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Layout in order: class name, ID, a Type marker, Level as an int, Visibility as an int,
        /// then Coord. The Type marker is -1 for null, -2 followed by the static object ID for a
        /// static Type, and otherwise the Type's HashID. That HashID is followed by the Type's full
        /// data only the first time this writer sees it.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The leading class name is written here, but DeserializeBin(GBufferReader) starts
            // reading at ID, so the byte[] readers and ClassCreator.Create consume this name first.
            bw.Write("Biome");
            bw.Write(ID);
            if (Type == null)
            {
                bw.Write(-1);
            }
            else if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                // The writer remembers saved hash IDs, so a Type shared by several biomes is
                // written once; the reader maps the hash back to the instance it already built.
                // The nested SerializeBin writes its own class name first, which the reader passes
                // to ClassCreator.Create.
                var hid = Type.HashID;
                bw.Write(hid);
                if (!bw.ContainSavedObject(hid))
                {
                    bw.AddToSaveObject(hid);
                    Type.SerializeBin(bw);
                }
            }
            bw.Write(Level);
            bw.Write((int)Visibility);
            Coord.SerializeBin(bw);
        }

        /// <summary>
        /// The file and byte-array variants all produce the SerializeBinVersionSafe(GBufferWriter)
        /// layout, plain or compressed.
        /// </summary>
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
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Tagged layout: class name, a field count, then one block per field made of two hash
        /// strings, a position slot and the value. The count must equal the number of blocks
        /// written, five here. Readers match a block by either hash, and skip an unknown block by
        /// seeking to the position stored in its slot.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Biome");
            bw.Write(5); // Num of fields
            
            bw.Write(Utils.GetHash(3567536618255688389L, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Back-patching: the current position is written as a placeholder, the value is
            // written, then the writer seeks back, overwrites the placeholder with the end
            // position and returns there. Example: a slot at 40 whose value ends at 52 ends up
            // holding 52, which is where DeserializeFieldVersionSafe seeks when it cannot read the
            // field.
            var currPos = bw.Position;
            bw.Write(currPos);
            bw.Write(ID);
            var currPos1 = bw.Position;
            bw.Position = currPos;
            bw.Write(currPos1);
            bw.Position = currPos1;
            
            // The two hashes are the two keys under which the static constructor registers this
            // field's reader; the values here must stay equal to those.
            bw.Write(Utils.GetHash(9159602363009700141L, 7963073074583192681));
            bw.Write(Utils.GetHash("Type", "clBiomeType"));
            currPos = bw.Position;
            bw.Write(currPos);
            // Same Type marker scheme as SerializeBin, but the nested Type is written in its
            // tagged form.
            if (Type == null)
            {
                bw.Write(-1);
            }
            else if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
            {
                var hid = Type.HashID;
                bw.Write(hid);
                if (!bw.ContainSavedObject(hid))
                {
                    bw.AddToSaveObject(hid);
                    Type.SerializeBinVersionSafe(bw);
                }
            }
            currPos1 = bw.Position;
            bw.Position = currPos;
            bw.Write(currPos1);
            bw.Position = currPos1;
            
            bw.Write(Utils.GetHash(5124379042455636909L, 1));
            bw.Write(Utils.GetHash("Level", "int"));
            currPos = bw.Position;
            bw.Write(currPos);
            bw.Write(Level);
            currPos1 = bw.Position;
            bw.Position = currPos;
            bw.Write(currPos1);
            bw.Position = currPos1;
            
            bw.Write(Utils.GetHash(9159605458892639525L, 4882531350087627612));
            bw.Write(Utils.GetHash("Visibility", "eVisibility"));
            currPos = bw.Position;
            bw.Write(currPos);
            bw.Write((int)Visibility);
            currPos1 = bw.Position;
            bw.Position = currPos;
            bw.Write(currPos1);
            bw.Position = currPos1;
            
            bw.Write(Utils.GetHash(6002780553809745376L, 3394243165619188936));
            bw.Write(Utils.GetHash("Coord", "HexCoord"));
            currPos = bw.Position;
            bw.Write(currPos);
            // Coord is written in its own tagged form inside this field's block, and the end slot
            // is patched after it like the other fields.
            Coord.SerializeBinVersionSafe(bw);
            currPos1 = bw.Position;
            bw.Position = currPos;
            bw.Write(currPos1);
            bw.Position = currPos1;
        }
        /// <summary>
        /// A missing file leaves this object unchanged.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// The leading class name is read and discarded so that DeserializeBin(GBufferReader)
        /// starts at the ID.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in the order SerializeBin writes them. Type marker: -1 sets null; -2 reads
        /// a static ID and keeps Type only when that ID is nonzero and registered; a hash already
        /// read returns the shared instance. Otherwise the class name is read, the object is
        /// created and registered under its hash before its fields are read, so nested references
        /// back to it resolve.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int objType = 0;
            ID = br.ReadInt64();
            objType = br.ReadInt32();
            if (objType == -1)
                Type = null;
            else if (objType == -2)
            {
                var eoid = br.ReadInt64();
                if (eoid != 0 && ClassCreator.StaticObjects.ContainsKey(eoid))
                    Type = (clBiomeType)ClassCreator.StaticObjects[eoid];
                else
                    Type = null;
            }
            else if (br.ContainReadObject(objType))
                Type = (clBiomeType)br.GetReadObject(objType);
            else
            {
                Type = ClassCreator.Create(br.ReadString()) as clBiomeType;
                if (Type != null)
                {
                    br.AddToReadObject(objType, Type);
                    Type.DeserializeBin(br);
                }
            }
            Level = br.ReadInt32();
            Visibility = (eVisibility)br.ReadInt32();
            Coord = HexCoord.DeserializeObjectVersionSafe(br);
        }
        /// <summary>
        /// The byte-array form skips the class name; the reader-based form below expects it to be
        /// consumed already.
        /// </summary>
        public static Biome DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static Biome DeserializeObject(GBufferReader br)
        {
            Biome obj = new Biome();
            obj.DeserializeBin(br);
            return obj;
        }
       
        /// <summary>
        /// Expects the reader at the field count and reads that many tagged fields in any order.
        /// Any exception is logged through Error.AddError and reported as false; fields read before
        /// the failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            var ret = true;
            try
            {
                var count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                ret = false;
                Error.AddError(e.Message);
            }
            return ret;
        }
        /// <summary>
        /// Dispatches on the ID hash first, then on the name hash with a logged warning, and
        /// otherwise logs and seeks to the block's stored end. A matched handler does not seek, so
        /// it must consume exactly the bytes that block holds.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashID = br.ReadString();
            var hashName = br.ReadString();
            var nextPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID Biome." + hashName + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName Biome." + hashName + " not found. Goto next field.");
            br.Position = nextPosition;
        }
        /// <summary>
        /// A missing file leaves this object unchanged; the byte-array variants read straight from
        /// the start of the buffer.
        /// </summary>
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
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Builds a new Biome, which fires OnObjectCreated, and fills it from the tagged stream; a
        /// read failure still returns the partly filled object.
        /// </summary>
        public static Biome DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static Biome DeserializeObjectVersionSafe(GBufferReader br)
        {
            Biome obj = new Biome();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// Field readers for the tagged format, keyed by hash string; the static constructor fills
        /// the table before first use and registers each reader under both of its field's keys.
        /// </summary>
        private delegate void DReadBiomeField(GBufferReader br, Biome obj);
        private static Dictionary<string, DReadBiomeField> ReadField = new Dictionary<string, DReadBiomeField>();
        static Biome()
        {
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, Biome obj) => { 
                obj.ID = br.ReadInt64(); 
            };
            // Mirrors the Type handling in DeserializeBin, but reads a Type that was not read
            // before with DeserializeBinVersionSafe; the new Type is registered before its fields
            // are read.
            ReadField[Utils.GetHash("Type", "clBiomeType")] = ReadField[Utils.GetHash(9159602363009700141, 7963073074583192681)] = (GBufferReader br, Biome obj) => { 
                var objType = 0; 
                objType = br.ReadInt32(); 
                if (objType == -1) 
                    obj.Type = null; 
                else if (objType == -2) 
                { 
                    var eoid = br.ReadInt64(); 
                    if (eoid != 0 && ClassCreator.StaticObjects.ContainsKey(eoid)) 
                        obj.Type = (clBiomeType)ClassCreator.StaticObjects[eoid]; 
                    else obj.Type = null; 
                } 
                else if (br.ContainReadObject(objType)) 
                    obj.Type = (clBiomeType)br.GetReadObject(objType); 
                else 
                { 
                    obj.Type = ClassCreator.Create(br.ReadString()) as clBiomeType; 
                    if (obj.Type != null) 
                    { 
                        br.AddToReadObject(objType, obj.Type); 
                        obj.Type.DeserializeBinVersionSafe(br); 
                    } 
                } 
            };
            ReadField[Utils.GetHash("Level", "int")] = ReadField[Utils.GetHash(5124379042455636909, 1)] = (GBufferReader br, Biome obj) => { 
                obj.Level = br.ReadInt32(); 
            };
            ReadField[Utils.GetHash("Visibility", "eVisibility")] = ReadField[Utils.GetHash(9159605458892639525, 4882531350087627612)] = (GBufferReader br, Biome obj) => { 
                obj.Visibility = (eVisibility)br.ReadInt32(); 
            };
            ReadField[Utils.GetHash("Coord", "HexCoord")] = ReadField[Utils.GetHash(6002780553809745376, 3394243165619188936)] = (GBufferReader br, Biome obj) => { 
                obj.Coord = HexCoord.DeserializeObjectVersionSafe(br); 
            };
        }
        
        /// <summary>
        /// Adds up the progress steps that Save will report, following Save's branches. One step is
        /// for the header and one for each nonzero field written. A Type counts one step when
        /// static or already seen, and its full size on first sight. Coord counts its own size,
        /// plus one step for the end record. Example: nonzero ID, static Type, Level 0 and nonzero
        /// Visibility give 1+1+1+0+1+Coord+1.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++; // for object;
            if (ID != 0) pc.IncMax(1); // ID;
            if (Type != null)
            {
                if (Type.clBiomeType_ObjectID != 0) // Type;
                {
                    pc.IncMax(1);
                }
                else if (!pc.ObjSet.Contains(Type.GetHashCode()))
                {
                    pc.ObjSet.Add(Type.GetHashCode());
                    Type.CalcMaxSize(pc);
                }
                else
                {
                    pc.IncMax(1);
                }
            }
            if (Level != 0) pc.IncMax(1); // Level;
            if (Visibility != 0) pc.IncMax(1); // Visibility;
            Coord.CalcMaxSize(pc); // Coord;
            pc.MaxValue++; // termination;
        }
        /// <summary>
        /// When a progress tracker is given, its maximum is set first. The records are then built
        /// in memory and written to the file in one step; SaveStr instead writes through a
        /// FileStringSaver opened on the file.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] bytes = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The object's hash code, as an unsigned decimal string, identifies this instance
                // in the record stream.
                Save(fs, "Biome", "2B1D71CCE3058E53", ((uint)GetHashCode()).ToString(), "");
                bytes = fs.ToArray();
            }
            File.WriteAllBytes(fileName, bytes);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Biome", "2B1D71CCE3058E53", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Emits an 'O' header, a 'P' record for each nonzero scalar field, nested records for Type
        /// and Coord, and an 'E' terminator. Zero ID, Level and Visibility are omitted, and Load
        /// does not reset them, so loading into a reused object keeps its earlier values for those
        /// fields. With an empty objID the header carries no class or field IDs.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "2B1D71CCE3058E53",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            else
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            if (ID != 0) // ID;
            {
                fs.Write(new FSItem('P')
                {
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "31826FA7165422C5",
                    Value = ID + ""
                });
            }
            // Type is written in one of three forms: a static object by its StaticID, a first
            // occurrence as a full nested object, or a later occurrence as a 'P' record carrying
            // only its hash. The hash is added to fs.ObjSet before the nested save, so a reference
            // reached while saving it is written in the short form.
            if (Type != null)
            {
                if (Type.clBiomeType_ObjectID != 0) // Type;
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "Type",
                        ClassID = "6E8284C56B024469",
                        FieldType = "Class",
                        FieldID = "7F1D71D1CB05912D",
                        StaticID = Type.clBiomeType_ObjectID + ""
                    });
                }
                else if (!fs.ObjSet.Contains(Type.GetHashCode()))
                {
                    fs.ObjSet.Add(Type.GetHashCode());
                    Type.Save(fs, "Type", "7F1D71D1CB05912D", ((uint)Type.GetHashCode()).ToString(), "");
                }
                else
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "Type",
                        Hash = ((uint)Type.GetHashCode()).ToString(),
                        ClassID = "6E8284C56B024469",
                        FieldType = "Class",
                        FieldID = "7F1D71D1CB05912D"
                    });
                }
            }
            if (Level != 0) // Level;
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Level",
                    FieldType = "Int",
                    FieldID = "471D7396C8064BAD",
                    Value = Level + ""
                });
            }
            if (Visibility != 0) // Visibility;
            {
                fs.Write(new FSItem('P')
                {
                    Name = "Visibility",
                    FieldID = "7F1D74A29C064D25",
                    FieldType = "Enum",
                    ClassID = "43C23C64E6AE735C",
                    Value = Visibility.ToString()
                });
            }
            // Coord is always saved as a nested object, even when it holds default values.
            Coord.Save(fs, "Coord", "534E291C0E73D5E0", ((uint)Coord.GetHashCode()).ToString(), "");
            fs.Write(new FSItem('E')
            {
                Name = objName,
                FieldID = objID
            });
        }
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads records until this object's 'E' or the end of input, choosing a handler by
        /// FieldID. When the record's type or class IDs do not match what the field expects,
        /// records are skipped up to the 'E' carrying that field ID. Records with unknown FieldIDs
        /// are ignored one at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fitem = sr.Read();
                // Nested loaders consume their own 'E', so the 'E' seen here belongs to this
                // object.
                if (fitem.Mode == 'E') break; // Out of this object;
                switch (fitem.FieldID)
                {
                    case "31826FA7165422C5": // Biome.ID;
                        if (fitem.FieldType == "Long")
                        {
                            if (fitem.Mode == 'E' && fitem.FieldID == "31826FA7165422C5")
                                break;
                            ID = fitem.AsLong();
                            break;
                        }
                        if (fitem.Mode == 'E' && !(fitem.Mode == 'E' && fitem.FieldID != "31826FA7165422C5"))
                            break;
                        do
                        {
                            fitem = sr.Read();
                            if (fitem.Mode == 'E' && fitem.FieldID == "31826FA7165422C5")
                                break;
                        } while (!sr.EndFile);
                        break;
                    // Resolution order: a nonzero registered StaticID gives the static object; a
                    // known hash gives the instance already loaded; an 'O' record creates a new
                    // clBiomeType, registers it under its hash before loading, and reads its
                    // nested records. A 'P' with an unknown hash finds nothing, and Type becomes
                    // null.
                    case "7F1D71D1CB05912D": // Biome.Type;
                        if (fitem.FieldType == "Class" && fitem.ClassID == "6E8284C56B024469")
                        {
                            if (fitem.Mode == 'E' && fitem.FieldID == "7F1D71D1CB05912D")
                                break;
                            long clBiomeType_ObjectID = 0;
                            uint hash = 0;
                            clBiomeType obj = null;
                            if (!string.IsNullOrEmpty(fitem.StaticID) && fitem.StaticID != "0")
                                long.TryParse(fitem.StaticID, out clBiomeType_ObjectID);
                            if (clBiomeType_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(clBiomeType_ObjectID))
                                obj = (clBiomeType)ClassCreator.StaticObjects[clBiomeType_ObjectID];
                            else
                            {
                                if (!string.IsNullOrEmpty(fitem.Hash) && fitem.Hash != "0")
                                    uint.TryParse(fitem.Hash, out hash);
                                if (hash != 0 && sr.Exists(hash))
                                    obj = (clBiomeType)sr.Objects[hash];
                                else
                                {
                                    if (fitem.Mode != 'P')
                                    {
                                        obj = new clBiomeType();
                                        if (hash != 0)
                                            sr.Objects[hash] = obj;
                                        obj.Load(sr);
                                    }
                                }
                            }
                            Type = obj;
                            break;
                        }
                        if (fitem.Mode == 'E' && !(fitem.Mode == 'E' && fitem.FieldID != "7F1D71D1CB05912D"))
                            break;
                        do
                        {
                            fitem = sr.Read();
                            if (fitem.Mode == 'E' && fitem.FieldID == "7F1D71D1CB05912D")
                                break;
                        } while (!sr.EndFile);
                        break;
                    case "471D7396C8064BAD": // Biome.Level;
                        if (fitem.FieldType == "Int")
                        {
                            if (fitem.Mode == 'E' && fitem.FieldID == "471D7396C8064BAD")
                                break;
                            Level = fitem.AsInt();
                            break;
                        }
                        if (fitem.Mode == 'E' && !(fitem.Mode == 'E' && fitem.FieldID != "471D7396C8064BAD"))
                            break;
                        do
                        {
                            fitem = sr.Read();
                            if (fitem.Mode == 'E' && fitem.FieldID == "471D7396C8064BAD")
                                break;
                        } while (!sr.EndFile);
                        break;
                    case "7F1D74A29C064D25": // Biome.Visibility;
                        // Visibility is stored by name; an empty or unknown name gives Hidden.
                        if (fitem.FieldType == "Enum" && fitem.ClassID == "43C23C64E6AE735C")
                        {
                            if (fitem.Mode == 'E' && fitem.FieldID == "7F1D74A29C064D25")
                                break;
                            eVisibility val = eVisibility.Hidden;
                            if (!string.IsNullOrEmpty(fitem.Value))
                            {
                                Enum.TryParse(fitem.Value, out val);
                            }
                            Visibility = val;
                            break;
                        }
                        if (fitem.Mode == 'E' && !(fitem.Mode == 'E' && fitem.FieldID != "7F1D74A29C064D25"))
                            break;
                        do
                        {
                            fitem = sr.Read();
                            if (fitem.Mode == 'E' && fitem.FieldID == "7F1D74A29C064D25")
                                break;
                        } while (!sr.EndFile);
                        break;
                    // HexCoord's constructor reads the nested Coord records from the same loader.
                    case "534E291C0E73D5E0": // Biome.Coord;
                        if (fitem.FieldType == "Class" && fitem.ClassID == "2F1AC62CF80774C8")
                        {
                            if (fitem.Mode != 'E' || fitem.FieldID != "534E291C0E73D5E0")
                                Coord = new HexCoord(sr);
                            break;
                        }
                        if (fitem.Mode != 'E' || (fitem.Mode == 'E' && fitem.FieldID != "534E291C0E73D5E0"))
                        {
                            do
                            {
                                fitem = sr.Read();
                                if (fitem.Mode == 'E' && fitem.FieldID == "534E291C0E73D5E0")
                                    break;
                            } while (!sr.EndFile);
                        }
                        break;
                } // switch of field types;
            } // end of while;
        }
        /// <summary>
        /// Applies the "Biome" object of a mod text as an overlay. An object with no fields changes
        /// nothing, and the reader's root is freed in all cases.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader br = new GStringReader(data))
            {
                if (br.RootObject == null)
                    return;
                ReadItem item = br.RootObject.ReadObject("Biome");
                try
                {
                    if (item != null && item.Fields != null && item.Fields.Count > 0)
                    {
                        LoadMod(item);
                    }
                    return;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    br.RootObject.Free();
                }
            }
        }
        /// <summary>
        /// Only keys present in the mod change fields. Type with a ValueID is swapped for the
        /// object in ClassCreator.AllStaticObjects, and an unknown or zero ValueID leaves the
        /// current Type. A Visibility key that is empty or unparseable sets Hidden. Coord is
        /// modified in place.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long Type_ValueID = 0;
            ReadItem Type__item = null;
            string Visibility_str = "";
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");
            if (sr.Exists("Type"))
            {
                Type__item = sr.ReadObject("Type");
                if (Type__item != null)
                {
                    if (Type__item.Exists("ValueID"))
                    {
                        Type_ValueID = Type__item.ReadInt64("ValueID");
                        if (Type_ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(Type_ValueID))
                        {
                            Type = (clBiomeType)ClassCreator.AllStaticObjects[Type_ValueID];
                        }
                    }
                    else
                    {
                        // Without a ValueID, the mod is applied to the existing Type in place from
                        // Type__item; a null Type is left null.
                        if (Type != null)
                            Type.LoadMod(Type__item);
                    }
                }
            }
            if (sr.Exists("Level"))
                Level = sr.ReadInt32("Level");
            if (sr.Exists("Visibility"))
            {
                eVisibility Visibility_val = eVisibility.Hidden;
                Visibility_str = sr.ReadString("Visibility");
                if (!string.IsNullOrEmpty(Visibility_str))
                {
                    System.Enum.TryParse(Visibility_str, out Visibility_val);
                }
                Visibility = Visibility_val;
            }
            if (sr.Exists("Coord"))
                Coord.LoadMod(sr.ReadObject("Coord"));
        }

        /// <summary>
        /// Same wrapper as LoadMod, but the overlay applied at init only rebinds Type.
        /// </summary>
        override public void InitMod(string data)
        {
            using (GStringReader br = new GStringReader(data))
            {
                if (br.RootObject == null)
                    return;
                ReadItem item = br.RootObject.ReadObject("Biome");
                try
                {
                    if (item != null && item.Fields != null && item.Fields.Count > 0)
                    {
                        InitMod(item);
                    }
                    return;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    br.RootObject.Free();
                }
            }
        }
        /// <summary>
        /// Only the Type reference is set, from a ValueID found in ClassCreator.AllStaticObjects;
        /// all other fields and keys are ignored.
        /// </summary>
        override public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long Type_ValueID = 0;
            ReadItem Type__item = null;
            if (sr.Exists("Type"))
            {
                Type__item = sr.ReadObject("Type");
                if (Type__item != null)
                {
                    if (Type__item.Exists("ValueID"))
                    {
                        Type_ValueID = Type__item.ReadInt64("ValueID");
                        if (Type_ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(Type_ValueID))
                        {
                            Type = (clBiomeType)ClassCreator.AllStaticObjects[Type_ValueID];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An empty tag name defaults to "Biome", matching the default in Deserialize.
        /// </summary>
        override public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "Biome";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// ClassID is written first so that Deserialize can check it. ID and Level are always
        /// written, and Visibility only when nonzero. Type is written as Type.ObjectID when static;
        /// otherwise Type.Hash is written, followed by the nested object only the first time this
        /// writer sees that hash.
        /// </summary>
        override public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "Biome";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3106764442751569491);
            sw.WriteField("ID", ID);
            if (Type != null)
            {
                if (Type.clBiomeType_ObjectID != 0) // Type;
                {
                    sw.WriteField("Type.ObjectID", Type.clBiomeType_ObjectID);
                }
                else
                {
                    sw.WriteField("Type.Hash", Type.GetHashCode());
                    if (!sw.ObjSet.Contains(Type.GetHashCode()))
                    {
                        Type.Serialize(sw, "Type");
                        sw.ObjSet.Add(Type.GetHashCode());
                    }
                }
            }
            sw.WriteField("Level", Level);
            if (Visibility != 0) // Visibility;
            {
                sw.WriteField("Visibility", Visibility.ToString());
            }
            Coord.Serialize(sw, "Coord");
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the tagged object is missing or has no fields. A ClassID mismatch
        /// still returns a new Biome whose fields are left as constructed.
        /// </summary>
        static public Biome Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "Biome";
            using (GStringReader br = new GStringReader(data))
            {
                if (br.RootObject == null)
                    return null;
                ReadItem item = br.RootObject.ReadObject(tag_name);
                try
                {
                    if (item != null && item.Fields != null && item.Fields.Count > 0)
                    {
                        Biome obj = new Biome();
                        if(item.ReadInt64("ClassID") == 3106764442751569491) obj.Deserialize(item, isStatic);
                        return obj;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    br.RootObject.Free();
                }
            }
        }
        /// <summary>
        /// Type and Coord are reset first, so a reused instance does not keep them when the keys
        /// are missing. Type resolves as follows: Type.ObjectID uses ClassCreator.StaticObjects and
        /// stays null when unregistered. A known Type.Hash reuses the instance already read.
        /// Otherwise a new clBiomeType is deserialized and then cached under its nonzero hash.
        /// </summary>
        override public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null; // clBiomeType;
            Coord = new HexCoord(); // default;
            if (sr == null)
                return;
            int Type_Hash = 0;
            long Type_ObjectID = 0;
            ReadItem Type_item = null;
            string Visibility_str = "";
            // With isStatic, this Biome is registered under its StaticObjectID only when that ID
            // is nonzero and not yet taken, so the first instance read keeps the slot.
            if (sr.Exists("StaticObjectID") & isStatic)
            {
                Biome_ObjectID = sr.ReadInt64("StaticObjectID");
                if (Biome_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Biome_ObjectID))
                    ClassCreator.AllStaticObjects[Biome_ObjectID] = this;
            }
            ID = sr.ReadInt64("ID");
            if (sr.Exists("Type.ObjectID"))
            {
                Type_ObjectID = sr.ReadInt64("Type.ObjectID");
                if (Type_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Type_ObjectID))
                {
                    Type = (clBiomeType)ClassCreator.StaticObjects[Type_ObjectID];
                }
            }
            else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
            {
                Type_Hash = sr.ReadInt32("Type.Hash");
                if (Type_Hash != 0 && sr.StringReader.Exists(Type_Hash))
                {
                    Type = (clBiomeType)sr.StringReader.Objects[Type_Hash];
                }
                else
                {
                    Type = new clBiomeType();
                    Type_item = sr.ReadObject("Type");
                    Type.Deserialize(Type_item, isStatic);
                    if (Type_Hash != 0)
                        sr.StringReader.Objects[Type_Hash] = Type;
                }
            }
            Level = sr.ReadInt32("Level");
            // A missing, empty or unparseable Visibility gives Hidden.
            eVisibility Visibility_val = eVisibility.Hidden;
            Visibility_str = sr.ReadString("Visibility");
            if (!string.IsNullOrEmpty(Visibility_str))
            {
                System.Enum.TryParse(Visibility_str, out Visibility_val);
            }
            Visibility = Visibility_val;
            if (sr.Exists("Coord"))
                Coord = new HexCoord(sr.ReadObject("Coord"), false);
        }
    }    
}
