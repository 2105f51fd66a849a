/*
 * Holds a logic block's character reference, two text tag IDs (result and source) and an untyped
 * Source object, and moves that state through five formats. These are an in-memory pack list of
 * dictionaries, a compact binary stream, a version-safe binary stream with per-field keys and end
 * offsets, a record stream of FSItem entries, and a tagged string format that also drives mod
 * loading. A character is written as a static ID when it is registered in ClassCreator, and
 * otherwise by hash. A per-writer or per-reader set makes a second reference to the same character
 * resolve to the first copy. Each reader must consume values in exactly the order its matching
 * writer produced them. The static constructor fills the field-reader table that the version-safe
 * reader dispatches through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

namespace LogicEngine
{
    public class LogBlockWithSource : LogBlock, IPackable, IClonable
    {
    	/// <summary>
    	/// Static hook shared by all instances, invoked with the new instance from the
    	/// parameterless constructor. UnPack and DeserializeObject build through that constructor,
    	/// so they fire it. The copy constructor does not chain to it, so clones do not.
    	/// </summary>
    	public static Action<LogBlockWithSource> OnObjectCreated;

    	/// <summary>
    	/// Pack_Num is the slot this block took in the pack list, and Pack_ID is the pass that slot
    	/// belongs to. Pack compares Pack_ID with the current pass to detect a second visit within
    	/// the same pass.
    	/// </summary>
    	public int Pack_Num = 0;
        public long Pack_ID = 0;
        /// <summary>
        /// Reported through Static_ObjectID. It is set by Deserialize only when isStatic is true.
        /// When it is non-zero and registered in ClassCreator.StaticObjects, Pack emits an ID
        /// reference instead of packing the block.
        /// </summary>
        public long LogBlockWithSource_ObjectID = 0;

        /// <summary>
        /// Optional filter: when set, SourceText passes the raw tag text through it and returns the
        /// handler's result instead.
        /// </summary>
        public DOnGetTagValue<LogBlockWithSource> OnGetTag_SourceText;
        public long SourceText_TagID;
        /// <summary>
        /// Copied by reference in CopyFrom and in the copy constructor. None of the pack, binary,
        /// record or string writers in this class store it, so it does not survive a round trip.
        /// </summary>
        public object Source;

        /// <summary>
        /// Looked up through TagValues on every read rather than cached, so a change to the tag
        /// table or to SourceText_TagID shows up immediately.
        /// </summary>
        public string SourceText
        {
            get
            {
                if (OnGetTag_SourceText == null)
                    return TagValues.GetValue(SourceText_TagID);
                return OnGetTag_SourceText(this, TagValues.GetValue(SourceText_TagID));
            }
        }

        public LogBlockWithSource()
            : base()
        {
            // The hook is read from the static field at construction time; leaving it null simply
            // skips the notification.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

        public override string EditorObjectName {get; set;}

        /// <summary>
        /// Lets the base class and ClassCreator lookups treat this block as a shared static object
        /// whenever its own ID is set.
        /// </summary>
        public override long Static_ObjectID { get { return LogBlockWithSource_ObjectID; } }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Forwards with goInDeep fixed to false, whereas GetAbilityFieldList passes the
            // caller's flag through.
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        //Destructor
        ~LogBlockWithSource()
        {
        }

        //OnCopyFrom
        public void CopyFrom(LogBlockWithSource obj)
        {
            // A null source leaves this instance unchanged.
            if (obj == null)
                return;

            // Only the character and Source are taken, both by reference; the two tag IDs keep
            // their current values.
            Character = obj.Character;
            Source = obj.Source;
        }

        //OnClone
        public LogBlockWithSource(LogBlockWithSource obj)
        {
            // With a null source the instance keeps its default field values.
            if (obj == null)
                return;

            // A character registered in ClassCreator.StaticObjects is shared between original and
            // clone. Any other character is deep-copied through Character's copy constructor, so
            // editing the clone's character leaves the original untouched.
            if (obj.Character != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID))
                    Character = obj.Character;
                else
                    Character = new Character(obj.Character);
            }
            else
                Character = null;

            // Tag IDs are copied as numbers, so the clone resolves to the same texts through
            // TagValues.
            ResultText_TagID = obj.ResultText_TagID;
            SourceText_TagID = obj.SourceText_TagID;
            Source = obj.Source;
        }

         //Clear
         public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent all build the same copy through the copy constructor;
        /// only their declared return types differ.
        /// </summary>
        public LogBlockWithSource Clone()
        {
            return new LogBlockWithSource(this);
        }

        public object CloneObject()
        {
            return new LogBlockWithSource(this);
        }

        public LogBlock CloneParent()
        {
            return new LogBlockWithSource(this);
        }

        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // The current tick count serves as the pass ID, so Pack_ID values left over from an
            // earlier pass do not match and every block is packed afresh.
            long packID = DateTime.Now.Ticks;
            // UnPackObject treats entry 0 as the root, which is where this call places the root
            // when it starts from an empty list.
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form "LogBlockWithSource#n". A registered static block
        /// yields its static ID as n and adds no entry. A block already packed in this pass returns
        /// its earlier slot. Otherwise a new dictionary is appended, and Pack_ID and Pack_Num are
        /// set before the character is packed. That order means a cycle that leads back to this
        /// block resolves to the slot instead of recursing. Example: the first visit takes slot 0
        /// and returns "#0"; a later visit in the same pass returns "#0" without adding an entry.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            var type = this.GetType().Name;

                if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                    return type + "#" + Static_ObjectID;

                if (Pack_ID == packID)
                    return type + "#" + Pack_Num;

                var dic = new Dictionary<string, object>();
                var cPack_Num = packList.AddItem(dic);
                Pack_ID = packID;
                Pack_Num = cPack_Num;
                // The slot number is also stored inside the entry so that UnPack can restore
                // Pack_Num.
                dic["Pack_Num"] = cPack_Num;

                if (Character != null)
                    dic["Character"] = Character.Pack(packList, packID);

                // Each tag ID is stored as a decimal string, and only when its resolved text is
                // non-null. This means packing performs the TagValues lookups, and SourceText runs
                // the filter handler if one is set.
                if (ResultText != null)
                    dic["ResultText"] = ResultText_TagID.ToString();

                if (SourceText != null)
                    dic["SourceText"] = SourceText_TagID.ToString();

                return type + "#" + cPack_Num;

        }

        public static LogBlockWithSource UnPackObject(List<Dictionary<string, object>> packList)
        {
            // Requires a non-empty list whose first entry is non-null; otherwise the result is
            // null.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                // A fresh map from slot number to rebuilt object is made for each call, so shared
                // references resolve only within one unpack.
                var objList = new Dictionary<int, object>();
                return (LogBlockWithSource)UnPack(packList, 0, objList);
            }

            return null;
        }

        /// <summary>
        /// Reads the id as either a static ID or a slot index, depending on its upper 32 bits.
        /// Example: an id of 3 has zero upper bits and rebuilds (or reuses) slot 3. An id of
        /// 1L&lt;&lt;32 is looked up only in ClassCreator.StaticObjects. An unknown static ID or an
        /// out-of-range slot yields null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
        	if ((id >> 32) != 0)
        	{
        		if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
        	}
        	else
        	{
        		int _id = (int)id;

        		// A slot that was already rebuilt during this unpack returns the same instance,
        		// which keeps shared references shared.
        		if (objList.TryGetValue(_id, out object readed))
            		return readed;

            	if (_id < packList.Count)
            	{
	                Dictionary<string, object> dic = packList[_id];
	                var res = new LogBlockWithSource();
	                // The new block is registered before its fields are read, so a character whose
	                // data leads back to this slot gets this instance rather than a second copy.
	                objList[_id] = res;

	                if (dic.TryGetValue("Pack_Num", out readed))
	                    res.Pack_Num = Convert.ToInt32(readed);

	                // The stored reference string goes to ClassCreator.UnPack with the same slot
	                // map, keeping identity across types.
	                if (dic.TryGetValue("Character", out readed))
						res.Character = (Character)ClassCreator.UnPack(readed, packList, objList);

					// Tag IDs come back from the decimal strings Pack wrote. A key absent from the
					// entry leaves that ID at zero.
					if (dic.TryGetValue("ResultText", out readed))
                    	res.ResultText_TagID = Convert.ToInt64(readed);

                    if (dic.TryGetValue("SourceText", out readed))
                    	res.SourceText_TagID = Convert.ToInt64(readed);

	                return res;
	            }
	        }

            return null;
        }

        public override void SerializeToBinFile(string fileName)
        {           
            // The stream begins with the class name that SerializeBin(bw) writes; the byte-array
            // readers skip it with ReadString.
            byte[] data = null;
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                data = bw.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeBin, compressed with Utils.CompressData; only the Zip
            // readers, which decompress first, can read this file.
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
        /// Layout: class name, then an int marker for the character, then ResultText_TagID and
        /// SourceText_TagID as longs. The marker is -1 for no character, or -2 followed by the long
        /// static ID. Any other value is the character's HashID, followed (on first occurrence in
        /// this writer only) by the character's own serialization. DeserializeBin reads in this
        /// same order, so any new field must be appended to both methods at the same position.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("LogBlockWithSource");

            if (Character == null)
                bw.Write(-1);
            else if (Character.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Character.Static_ObjectID);
            }
            else
            {
                // The reader treats -1 and -2 as markers, so these two HashID values would be read
                // back as null or static references.
                var _Character_Hash = Character.HashID;
                bw.Write(_Character_Hash);
                // The writer's saved-object set ensures each character's data is written once per
                // stream. Later references carry only the hash, which the reader resolves through
                // ContainReadObject.
                if (!bw.ContainSavedObject(_Character_Hash))
                {
                    bw.AddToSaveObject(_Character_Hash);
                    Character.SerializeBin(bw);
                }
            }


            bw.Write(ResultText_TagID);


            bw.Write(SourceText_TagID);

        }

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
        /// Writes the class name and a field count, then three blocks. Each block holds a
        /// numeric-hash key string, a name-based key string, an int end offset and the value. The
        /// offset is first written as a placeholder and then back-patched with the position just
        /// after the value. This lets a reader without a matching key jump over the field. Example:
        /// a placeholder at 100 takes 4 bytes (the reader uses ReadInt32), the long value fills 104
        /// to 111, and 112 is written back at 100.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int pos0, pos1;

            bw.Write("LogBlockWithSource");
            //fields count
            bw.Write(3);


            //LogicEngine.Character Character
            bw.Write(Utils.GetHash(8311126239889301049, 1088662511630555345));
            // Both keys are also registered in the ReadField table, so a reader can match a field
            // by either key.
            bw.Write(Utils.GetHash("Character", "Character"));
            pos0 = bw.Position;
            bw.Write(pos0);
            // Same marker scheme as SerializeBin, but a first-seen character is written with its
            // version-safe format.
            if (Character == null)
                bw.Write(-1);
            else if (Character.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Character.Static_ObjectID);
            }
            else
            {
                var _Character_Hash = Character.HashID;
                bw.Write(_Character_Hash);
                if (!bw.ContainSavedObject(_Character_Hash))
                {
                    bw.AddToSaveObject(_Character_Hash);
                    Character.SerializeBinVersionSafe(bw);
                }
            }
            pos1 = bw.Position;
            // After the end position is patched in, Position must return to pos1. Without that
            // step the next field would overwrite the value just written.
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;


            bw.Write(Utils.GetHash(2829862674236663344, 8));
            bw.Write(Utils.GetHash("ResultText", "long"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(ResultText_TagID);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;


            // The SourceText block follows the same placeholder-and-patch pattern as the
            // ResultText block above.
            bw.Write(Utils.GetHash(524049041827546710, 8));
            bw.Write(Utils.GetHash("SourceText", "long"));
            pos0 = bw.Position;
            bw.Write(pos0);
            bw.Write(SourceText_TagID);
            pos1 = bw.Position;
            bw.Position = pos0;
            bw.Write(pos1);
            bw.Position = pos1;


        }


        private delegate void DReadLogBlockWithSourceField(GBufferReader br, LogBlockWithSource obj);
        /// <summary>
        /// Maps key strings to field readers. Each reader must consume exactly the bytes its writer
        /// produced, because the stored end offset is used only when no key matches.
        /// </summary>
        private static Dictionary<string, DReadLogBlockWithSourceField> ReadField = new Dictionary<string, DReadLogBlockWithSourceField>();


        /// <summary>
        /// Registers each reader under both the numeric-hash key and the name-based key.
        /// DeserializeFieldVersionSafe tries the first key read from the stream, then falls back to
        /// the second.
        /// </summary>
        static LogBlockWithSource()
        {
            // Mirrors the writer's character markers. A -2 whose static ID is zero or unregistered
            // still consumes the long and leaves the character null.
            ReadField[Utils.GetHash("Character", "Character")] = ReadField[Utils.GetHash(8311126239889301049, 1088662511630555345)] = (GBufferReader br, LogBlockWithSource obj) =>
            {
            
                int type = 0;
                type = br.ReadInt32();
                if (type == -1)
                    obj.Character = null;
                else if (type == -2)
                {
                    long _Static_ObjectID = br.ReadInt64();
                    if (_Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_Static_ObjectID))
                        obj.Character = (Character)ClassCreator.StaticObjects[_Static_ObjectID];
                    else
                        obj.Character = null;
                }
                else if (br.ContainReadObject(type))
                    obj.Character = (Character)br.GetReadObject(type);
                else
                {
                    // A type name is read from the stream and instantiated through ClassCreator.
                    // The new character is registered under its hash before its fields are read,
                    // so nested references to the same hash resolve to it.
                    obj.Character =  ClassCreator.Create(br.ReadString()) as Character;
                    if (obj.Character != null)
                    {
                        br.AddToReadObject(type, obj.Character);
                        obj.Character.DeserializeBinVersionSafe(br);
                    }
                }



            };
            ReadField[Utils.GetHash("ResultText", "long")] = ReadField[Utils.GetHash(2829862674236663344, 8)] = (GBufferReader br, LogBlockWithSource obj) =>
            {
                obj.ResultText_TagID = br.ReadInt64();

            };
            ReadField[Utils.GetHash("SourceText", "long")] = ReadField[Utils.GetHash(524049041827546710, 8)] = (GBufferReader br, LogBlockWithSource obj) =>
            {
                obj.SourceText_TagID = br.ReadInt64();

            };

        }


        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file leaves the object unchanged and raises no error.
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Skips the class-name header; DeserializeBin(GBufferReader) expects the reader to
                // be positioned on the character marker.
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
        /// Reads fields in the order SerializeBin wrote them. A -2 marker with an unregistered
        /// static ID consumes the ID and sets Character to null. A hash already seen in this reader
        /// reuses that character. A new hash creates the named type and registers it before its
        /// fields are read.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int type = 0;
            type = br.ReadInt32();
            if (type == -1)
                Character = null;
            else if (type == -2)
            {
                long _Static_ObjectID = br.ReadInt64();
                if (_Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(_Static_ObjectID))
                    Character = (Character)ClassCreator.StaticObjects[_Static_ObjectID];
                else
                    Character = null;
            }
            else if (br.ContainReadObject(type))
                Character = (Character)br.GetReadObject(type);
            else
            {
                Character = ClassCreator.Create(br.ReadString()) as Character;
                if (Character != null)
                {
                    br.AddToReadObject(type, Character);
                    Character.DeserializeBin(br);
                }
            }

            // Both tag IDs are read unconditionally; the stream always contains them because
            // SerializeBin always writes them.
            ResultText_TagID = br.ReadInt64();

            SourceText_TagID = br.ReadInt64();
        }

        public static LogBlockWithSource DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// The reader must already be past the class-name header, as the byte-array overload
        /// arranges.
        /// </summary>
        public static LogBlockWithSource DeserializeObject(GBufferReader br)
        {
            var res = new LogBlockWithSource();
            res.DeserializeBin(br);
            return res;
        }

        /// <summary>
        /// Reads the field count and then that many field blocks. Any exception stops the loop, is
        /// recorded through Error.AddError, and is reported as false. Fields read before the
        /// failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool bIsCorrect = true;
            try
            {
                int FieldsCount = br.ReadInt32();
                for (int i = 0; i < FieldsCount; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                bIsCorrect = false;
                Error.AddError(e.Message, "");
            }
            return bIsCorrect;
        }

        /// <summary>
        /// Each field starts with two key strings and its end offset. The first key is tried first,
        /// then the second, with an error recorded when the first misses. When neither key matches,
        /// the reader jumps to the end offset so the rest of the stream stays aligned.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string sHash = br.ReadString();
            string sHashName = br.ReadString();
            int pos = br.ReadInt32();
            if (ReadField.ContainsKey(sHash))
            {
                ReadField[sHash](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID LogBlockWithSource." + sHashName + " not found. Try load by hashName...", "");

                if (ReadField.ContainsKey(sHashName))
                {
                    ReadField[sHashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName LogBlockWithSource." + sHashName + " not found. Goto next field.", "");
                    br.Position = pos;
                }

            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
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
        /// Skips the class-name header before delegating. Callers that pass a GBufferReader
        /// directly must have consumed that header themselves. The success flag from the reader
        /// overload is discarded here.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static LogBlockWithSource DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the new object even when reading failed, so the caller may receive a partly
        /// filled block.
        /// </summary>
        public static LogBlockWithSource DeserializeObjectVersionSafe(GBufferReader br)
        {
            var res = new LogBlockWithSource();
            res.DeserializeBinVersionSafe(br);
            return res;
        }

        // Common

        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Adds up the progress units that Save will report: one for the opening record and one
            // for the closing record. The character adds a single unit when it has an object ID or
            // was already counted, and otherwise recurses. Each non-zero tag ID adds one unit.
            // Example: no character and both IDs non-zero gives two direct increments plus two
            // IncMax(1) calls.
            pc.MaxValue++;

            if (Character != null)
            {
                if (Character.Character_ObjectID != 0)
                    pc.IncMax(1);
                else
                {
                    // pc.ObjSet is keyed by the runtime hash code, so a character reached twice is
                    // expanded only once, mirroring Save's use of fs.ObjSet.
                    if (!pc.ObjSet.Contains(Character.GetHashCode()))
                    {
                        pc.ObjSet.Add(Character.GetHashCode());
                        Character.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
                }
            }

            if (ResultText_TagID != 0)
                pc.IncMax(1);

            if (SourceText_TagID != 0)
                pc.IncMax(1);

            pc.MaxValue++;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {  
            // The maximum is computed only when a progress tracker is supplied, before any record
            // is written.
            if (prg != null)
                CalcMaxSize(prg);

            byte[] res = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The unsigned runtime hash code, written as a decimal string, identifies this
                // object in the record stream.
                Save(fs, "LogBlockWithSource", "1D45CBC9E403C420", ((uint)GetHashCode()).ToString(), "");
                res = fs.ToArray();    
            }

            File.WriteAllBytes(fileName, res);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            // Unlike Save, this builds the saver from the file name, so the output is not
            // collected into a byte array here.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "LogBlockWithSource", "1D45CBC9E403C420", ((uint)GetHashCode()).ToString(), "");
            }

        }

        /// <summary>
        /// Writes an 'O' record, the fields as 'P' records or nested objects, and a closing 'E'
        /// record carrying objID. When objID is empty, the opening record omits class and field
        /// IDs. A character with an object ID becomes a 'P' record with StaticID. A first-seen
        /// character is saved as a nested object. A repeat becomes a 'P' record with only its hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1D45CBC9E403C420", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });


            //LogicEngine.Character Character
            if (Character != null)
            {
                   if (Character.Character_ObjectID != 0)
                       fs.Write(new FSItem('P') { Name = "Character", ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39", StaticID = Character.Character_ObjectID.ToString() });
                   else
                   {
                       if (!fs.ObjSet.Contains(Character.GetHashCode()))
                       {
                           fs.ObjSet.Add(Character.GetHashCode());
                           Character.Save(fs, "Character", "73570D47EC079E39", ((uint)Character.GetHashCode()).ToString(), "");
                       }
                       else
                           fs.Write(new FSItem('P') { Name = "Character", Hash = ((uint)Character.GetHashCode()).ToString(), ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39" });
                   }
            }


            // Zero tag IDs are not written, so on Load a zero ID is indistinguishable from an
            // absent one and leaves the field unchanged.
            if (ResultText_TagID != 0)
                fs.Write(new FSItem('P') { Name = "ResultText", FieldType = "Long", FieldID = "2745B11BE5036630", Value = ResultText_TagID.ToString() });


            if (SourceText_TagID != 0)
                fs.Write(new FSItem('P') { Name = "SourceText", FieldType = "Long", FieldID = "0745CBD3B703C656", Value = SourceText_TagID.ToString() });



            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {                
                // The whole file is read into memory before parsing; a missing file leaves the
                // object unchanged.
                using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {                    
                    Load(fs);                    
                }
            }
        }           

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {                 
                    Load(fs);                    
                }
            }
        }

        /// <summary>
        /// Consumes records until the 'E' record that closes this object, or until the end of the
        /// stream, and dispatches each record on its field ID. Records whose field ID has no case
        /// are passed over.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
            	FSItem cItem = sr.Read();
                if (cItem.Mode == 'E')
                	return;

                string fieldName = cItem.FieldID;
                switch(fieldName)
                {
                	case "73570D47EC079E39":
                	{
                		var Item = cItem;
                        //LogicEngine.Character Character
                        if (Item.FieldType == "Class" && Item.ClassID == "0F1BB4C94E0618D1")
                        {
                            // The character is resolved in order: a registered static ID first,
                            // then a hash already known to the loader, then a new object. A new
                            // Character is created only for a non-'P' record, that is an opening
                            // of a nested object, and it is registered under its hash before
                            // loading its records. Character is assigned even when nothing
                            // resolves, which clears any earlier value.
                            if (Item.Mode == 'E' && Item.FieldID == "73570D47EC079E39")
                                continue;

                            long _static_id = 0;
                            uint _id = 0;
                            Character obj = null;  

                            if (!string.IsNullOrEmpty(Item.StaticID) && (Item.StaticID != "0"))  
                                long.TryParse(Item.StaticID, out _static_id);

                            if (_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(_static_id))                                      
                                obj = (Character)ClassCreator.StaticObjects[_static_id];
                            else 
                            {
                                if (!string.IsNullOrEmpty(Item.Hash) && (Item.Hash != "0"))  
                                    uint.TryParse(Item.Hash, out _id);
                                
                                if (_id != 0 && sr.Exists(_id))
                                    obj = (Character)sr.Objects[_id];
                                else
                                {
                                    if (Item.Mode != 'P')
                                    {
                                        obj = new Character();
                                        if (_id != 0)
                                            sr.Objects[_id] = obj;
                                        
    		                            obj.Load(sr);
                                    }
                                }
                            }
                            
                            Character = obj;

                            continue;
                        }

                		
                		// When the field type or class ID does not match, records are skipped
                		// until the 'E' record with this field ID, so a nested object's contents
                		// are not read as this block's fields.
                		if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "73570D47EC079E39"))
                		{
                		


		                    do
		                    {
		                        cItem = sr.Read();
		                        if (cItem.Mode == 'E' && cItem.FieldID == "73570D47EC079E39")
		                            break;
		                    }
		                    while (!sr.EndFile);

		                }
                		continue;
                	}  
                	  

                	case "2745B11BE5036630":
                	{
                		var Item = cItem;
                        //System.Int64 ResultText_TagID
                        if (Item.FieldType == "Long")
                        {
                            if (Item.Mode == 'E' && Item.FieldID == "2745B11BE5036630")
                                continue;

                            // A 'P' record of type Long sets the tag ID directly from its value.
                            ResultText_TagID = Item.AsLong();
                            continue;
                        }


                		
                		// A record with this field ID but a different type is skipped together
                		// with everything up to its closing 'E' record.
                		if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "2745B11BE5036630"))
                		{
                		

	                        do
	                        {  
	                        	cItem = sr.Read();                          
	                            if (cItem.Mode == 'E' && cItem.FieldID == "2745B11BE5036630")
	                                break;
	                        }
	                        while (!sr.EndFile);
	                    }
                		continue;
                	}  
                	  

                	case "0745CBD3B703C656":
                	{
                		var Item = cItem;
                        //System.Int64 SourceText_TagID
                        if (Item.FieldType == "Long")
                        {
                            if (Item.Mode == 'E' && Item.FieldID == "0745CBD3B703C656")
                                continue;

                            // A 'P' record of type Long sets the tag ID directly from its value.
                            SourceText_TagID = Item.AsLong();
                            continue;
                        }


                		
                		// A record with this field ID but a different type is skipped together
                		// with everything up to its closing 'E' record.
                		if (cItem.Mode != 'E' || (cItem.Mode == 'E' && cItem.FieldID != "0745CBD3B703C656"))
                		{
                		

	                        do
	                        {
	                            cItem = sr.Read();
	                            if (cItem.Mode == 'E' && cItem.FieldID == "0745CBD3B703C656")
	                                break;
	                        }
	                        while (!sr.EndFile);
	                    }
                		continue;
                	}  
                	  
                
                }
            }
        }

        public override void LoadMod(string data)
        {            
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    // Only the object tagged "LogBlockWithSource" is applied, and only when it has
                    // at least one field. RootObject.Free runs in the finally block whether or not
                    // the update throws.
                    var obj = sr.RootObject.ReadObject("LogBlockWithSource");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            LoadMod(obj);

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a partial update: only keys present in the item change. A "ValueID" under
        /// Character selects a shared object from ClassCreator.AllStaticObjects. Without it, the
        /// nested fields are applied to the existing character in place, and nothing happens when
        /// Character is null.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if(sr == null) 
                return;


            long _id = 0;
            ReadItem item = null;
            if (sr.Exists("Character"))
            {
                item = sr.ReadObject("Character");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        _id = item.ReadInt64("ValueID");
                        if (_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(_id))                                      
                            Character = (Character)ClassCreator.AllStaticObjects[_id];
                    }
                    else
                        if (Character != null) Character.LoadMod(item);
                }
            }


            // The tag IDs are replaced only when their keys are present.
            if (sr.Exists("ResultText"))
                ResultText_TagID = sr.ReadInt64("ResultText");


            if (sr.Exists("SourceText"))
                SourceText_TagID = sr.ReadInt64("SourceText");
        }

        public override void InitMod(string data)
        {            
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject("LogBlockWithSource");
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                            InitMod(obj);

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Only the character is touched, and only through a "ValueID" found in
        /// ClassCreator.AllStaticObjects. Nested character edits and tag IDs are ignored here,
        /// unlike in LoadMod.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if(sr == null) 
                return;


            long _id = 0;
            ReadItem item = null;
            if (sr.Exists("Character"))
            {
                item = sr.ReadObject("Character");
                if (item != null)
                {
                    if (item.Exists("ValueID"))
                    {
                        _id = item.ReadInt64("ValueID");
                        if (_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(_id))                                      
                            Character = (Character)ClassCreator.AllStaticObjects[_id];
                    }
                }
            }

        }

        public override string Serialize(string tag_name)
        {
            // An empty tag name defaults to the class name, which is also the tag that Deserialize
            // looks up by default.
            if (tag_name == "")
                tag_name = "LogBlockWithSource";

            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "LogBlockWithSource";
                
            if (sw == null)
                sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // Deserialize checks this ClassID before filling fields, so a tag written by another
            // class is not applied.
            sw.WriteField("ClassID", 2109316068467262496);

            if (Character != null)
            {
                   if (Character.Character_ObjectID != 0)
                       sw.WriteField("Character.ObjectID", Character.Character_ObjectID);
                   else
                   {
                       // The hash is written before the nested object, and the object is written
                       // only on first occurrence in this writer. Later references carry only the
                       // hash, which Deserialize resolves through the reader's object table.
                       sw.WriteField("Character.Hash", Character.GetHashCode());
                       if (!sw.ObjSet.Contains(Character.GetHashCode()))
                       {
                           Character.Serialize(sw, "Character");
                           sw.ObjSet.Add(Character.GetHashCode());
                       }
                   }
            }

            // Both tag IDs are always written here, including zero, unlike in Save.
            sw.WriteField("ResultText", ResultText_TagID);

            sw.WriteField("SourceText", SourceText_TagID);

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the tag is missing or has no fields. When the ClassID does not match,
        /// it returns a new block with default fields. RootObject.Free runs in every case once a
        /// root was parsed.
        /// </summary>
        public static LogBlockWithSource Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if(tag_name == "")
                tag_name = "LogBlockWithSource";
                
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
                        {
                    		LogBlockWithSource res = new LogBlockWithSource();
                            
                            long ClassID = obj.ReadInt64("ClassID");
                            if (ClassID == 2109316068467262496)
                                res.Deserialize(obj, isStatic);

                            return res;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }


            return null;
        }

        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
 			// Character is cleared first, so a source without character keys leaves it null
 			// instead of keeping an earlier value.
 			Character = null;
        
            if (sr != null)
            {
            	int _id = 0;
                long _static_id = 0;

                // When isStatic is set, the block's static ID is read and registered in
                // ClassCreator.AllStaticObjects, but only if that ID is not already taken, so the
                // first registration wins.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    LogBlockWithSource_ObjectID = sr.ReadInt64("StaticObjectID");

                    if (LogBlockWithSource_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(LogBlockWithSource_ObjectID))                                      
                        ClassCreator.AllStaticObjects[LogBlockWithSource_ObjectID] = this;
                }

    		
				// A character object ID resolves only through ClassCreator.StaticObjects. An
				// unknown ID leaves Character null.
				if (sr.Exists("Character.ObjectID"))
				{
    				_static_id = sr.ReadInt64("Character.ObjectID");
                    if (_static_id != 0 && ClassCreator.StaticObjects.ContainsKey(_static_id))                                      
                        Character = (Character)ClassCreator.StaticObjects[_static_id];
                }
                else if (sr.Exists("Character") || sr.Exists("Character.Hash"))
    			{      
                    _id = sr.ReadInt32("Character.Hash");
                    // A known hash reuses the character already read by this string reader.
                    // Otherwise a new character is deserialized from the nested "Character" object
                    // and registered under its hash only after its fields are read.
                    if (_id != 0 && sr.StringReader.Exists(_id))                                      
                        Character = (Character)sr.StringReader.Objects[_id];
                    else
                    {
                        Character = new Character();
    	                ReadItem read_obj = sr.ReadObject("Character");
    	                Character.Deserialize(read_obj, isStatic);

                        if (_id != 0)
                            sr.StringReader.Objects[_id] = Character;
    	            }
                }

                {

               	
                   	// Both tag IDs are read without an existence check, matching Serialize, which
                   	// always writes them.
                   	ResultText_TagID = sr.ReadInt64("ResultText");


                   	SourceText_TagID = sr.ReadInt64("SourceText");

            	} 
            }
        }
    }
}
