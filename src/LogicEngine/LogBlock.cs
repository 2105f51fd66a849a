/*
 * LogBlock holds one Character reference and a tag ID whose display text is looked up through
 * TagValues. It moves that state through five formats: a dictionary-list pack, a positional binary
 * stream, a field-tagged binary stream that can skip unknown fields, a FileStringSaver item
 * stream, and a tree-based string form with mod loading. In every format the Character is written
 * as one of three things: a reference to a registered static object, a back-reference to an object
 * already written in the same pass, or inline the first time it is seen. This means a shared
 * character is emitted only once. The static constructor fills ReadField, which the field-tagged
 * reader uses to dispatch each field by key. Readers expect the order that writers produce: the
 * Character slot first, then ResultText_TagID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;

using UnityEngine;
using LogicEngine;

namespace LogicEngine {
public class LogBlock :IPackable, IClonable
{
/// <summary>
/// Static hook raised by the parameterless constructor for each new instance. That includes
/// instances made by UnPack, DeserializeObject and Deserialize.
/// </summary>
public static Action<LogBlock> OnObjectCreated = null;

    /// <summary>
    /// Pack_Num is this object's index in the pack list, and Pack_ID is the pass it was packed in.
    /// Pack compares Pack_ID with the current pass ID, so a second visit in the same pass returns a
    /// reference instead of adding a duplicate entry.
    /// </summary>
    public int Pack_Num;
    public System.Int64 Pack_ID;

    public LogBlock PrototypeObject = null;

    /// <summary>
    /// Set only by Deserialize when isStatic is true. When it is nonzero and registered in
    /// StaticObjects, Pack emits a "LogBlock#ID" reference in place of the content.
    /// </summary>
    public long LogBlock_ObjectID = 0;

    public virtual string EditorObjectName { get; set; } = "";
    public virtual long Static_ObjectID { get { return LogBlock_ObjectID; } }

	/// <summary>
	/// ReadField is shared by all instances and filled once in the static constructor. Each field's
	/// reader is stored under two keys, one built from names and one from a number pair, so the
	/// version-safe reader can match either key.
	/// </summary>
	delegate void DReadLogBlockField(GBufferReader br, LogBlock obj);
	static Dictionary<string, DReadLogBlockField> ReadField = new Dictionary<string, DReadLogBlockField>();

public Character Character; 

public DOnGetTagValue<LogBlock> OnGetTag_ResultText;
public long ResultText_TagID = 0;
/// <summary>
/// The tag text is looked up on every read. When OnGetTag_ResultText is set, it receives this
/// object and the raw text, and its return value replaces the text.
/// </summary>
public string ResultText { get {  if (OnGetTag_ResultText == null) return  TagValues.GetValue(ResultText_TagID); return OnGetTag_ResultText(this, TagValues.GetValue(ResultText_TagID)); } }

   /// <summary>
   /// The constructor already assigns a hash, so the getter assigns a fresh one only while hashID
   /// is still 0. Binary writers and readers use this value to key shared objects.
   /// </summary>
   public int HashID { get {  if(hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }
    int hashID = 0;

    /// <summary>
    /// Only the Character reference is shared with the source. ResultText_TagID and the pack state
    /// are left unchanged, and a null source is ignored.
    /// </summary>
    public void CopyFrom(LogBlock obj)
    {
        if(obj == null) return;

            Character = obj.Character;
    }
static LogBlock()
{
	// Character reader for the version-safe stream. Int32 tag -1 means null. Tag -2 is followed by
	// an Int64 static ID. A hash already seen in this stream reuses that object. Any other hash is
	// followed by a class name and then the object's body.
	ReadField[Utils.GetHash("Character", "Character")] = ReadField[Utils.GetHash(8311126239889301049, 1088662511630555345)] = (GBufferReader br, LogBlock obj) =>
	{
			int hash = 0;
			hash	=	br.ReadInt32();
			if (hash == -1)
			{
				obj.Character = null;
			}
			else if (hash == -2)
			{
				// An ID of 0, or one not present in StaticObjects, yields null rather than a new
				// object.
				Int64 ID = br.ReadInt64();
                            	if(ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                                	obj.Character = ClassCreator.StaticObjects[ID] as Character;
                                else
                                	obj.Character = null;
			}
			else if (br.ContainReadObject(hash))
			{
				obj.Character = br.GetReadObject(hash) as Character;
			}
			else
			{
				obj.Character = ClassCreator.Create(br.ReadString()) as Character;
				if(obj.Character != null)
				{
					// The object is registered before its body is read, so a reference back to the
					// same hash inside that body resolves to this instance.
					br.AddToReadObject(hash, obj.Character);
					obj.Character.DeserializeBinVersionSafe(br);
				}
			}
	};
	// Only the Int64 tag ID is stored. The text is resolved later by ResultText.
	ReadField[Utils.GetHash("ResultText", "long")] = ReadField[Utils.GetHash(2829862674236663344, 8)] = (GBufferReader br, LogBlock obj) =>
	{
			obj.ResultText_TagID	=	br.ReadInt64();
	};
}
    /// <summary>
    /// Assigns the object hash eagerly, then notifies any subscriber.
    /// </summary>
    public LogBlock()
    {
    hashID = ClassCreator.NewHash;
            if (OnObjectCreated!=null) OnObjectCreated(this);
    }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
    ~LogBlock()
    {
    }

    /// <summary>
    /// Copy constructor. It does not chain to the parameterless one, so OnObjectCreated is not
    /// raised and hashID stays 0 until HashID first assigns it. A Character registered as static is
    /// shared; any other Character is deep-copied through its own copy constructor.
    /// </summary>
    public LogBlock(LogBlock obj)
    {
        // A null source leaves every field at its default.
        if(obj == null) return;

        if(obj.Character != null) {
                if(ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID))
                    Character = obj.Character;
                else
                    Character = new Character(obj.Character);
        }
        else
            Character = null;
        ResultText_TagID = obj.ResultText_TagID;
    }

    /// <summary>
    /// Clears the Character's contents but keeps the reference to it.
    /// </summary>
    public virtual void Clear()
    {
    if(Character != null) Character.Clear();
    }
    /// <summary>
    /// Clone returns the typed copy, while CloneObject returns the same copy as object for callers
    /// that work through the interface.
    /// </summary>
    public LogBlock Clone()
    {
        return new LogBlock(this);
    }

    public object CloneObject()
    {
        return new LogBlock(this);
    }

    /// <summary>
    /// DateTime.Now.Ticks serves as the pass ID, so stale Pack_ID values from earlier passes are
    /// unlikely to match. UnPackObject later reads the root back from index 0 of the list.
    /// </summary>
    public virtual List<Dictionary<string, object>> PackObject()
    {
        var list = new List<Dictionary<string, object>>();
        var ticks = DateTime.Now.Ticks;
        Pack(list, ticks);
        return list;
    }

    /// <summary>
    /// Returns a reference string of the form "ClassName#N". A registered static object is checked
    /// first, then an entry already packed in this pass; only after both does the object get a new
    /// entry. For example, an object added at index 3 returns "LogBlock#3", and packing it again
    /// with the same packID returns "LogBlock#3" without adding an entry.
    /// </summary>
    public virtual object Pack(List<Dictionary<string, object>> packList, Int64 packID)
    {
        var className = GetType().Name;
        
        if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
           return string.Concat(className, "#", Static_ObjectID);
        
        if(Pack_ID == packID)
           return string.Concat(className, "#", Pack_Num);

        var obj = new Dictionary<string, object>();
        var n = Global.AddItem<Dictionary<string, object>>(packList, obj);
        // Pack_ID and Pack_Num are set before the Character is packed. If the Character leads back
        // to this object, that visit returns "LogBlock#n" instead of recursing.
        Pack_ID = packID;
        Pack_Num = n;

                obj["Pack_Num"] = n;
        if(this.Character !=null)  obj["Character"] = this.Character.Pack(packList, packID);
        // The stored value is the tag ID as a decimal string, not the resolved text.
        if(ResultText != null )  obj["ResultText"] = ResultText_TagID.ToString();
        
        return string.Concat(className, "#", n);
    }
    
    /// <summary>
    /// Needs a non-empty list whose first entry is non-null, otherwise it returns null. objList
    /// caches instances by index for the duration of this unpack.
    /// </summary>
    public static LogBlock UnPackObject(List<Dictionary<string, object>> packList)
    {
        if(packList != null && packList.Count > 0 && packList[0] != null)
        {
            var objList = new Dictionary<int, object>();
            return UnPack(packList, 0, objList) as LogBlock;
        }
        return null;
    }

    /// <summary>
    /// An id with nonzero upper 32 bits is a static object ID looked up in StaticObjects, and null
    /// is returned if it is absent. Otherwise the low 32 bits index packList. For example, id 5
    /// reads packList[5], while id 0x100000000 goes to the static lookup.
    /// </summary>
    public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
    {
        if((id>>32) != 0)
        {
            if(ClassCreator.StaticObjects.ContainsKey(id))
              return ClassCreator.StaticObjects[id];
        }
        else
        {
            int _id = (int)id;
            object res;
            
            // An index that is already built returns the same instance, which keeps shared and
            // cyclic references intact.
            if(objList.TryGetValue(_id, out res))
            return res;
            
            if(_id < packList.Count)
            {
                var d = packList[_id];
                var o = new LogBlock();
                // The new object is cached before its fields are read, so a Character entry that
                // points back to this index gets this instance.
                objList[_id] = o;
                
            if (d.TryGetValue("Pack_Num", out res)) o.Pack_Num = Convert.ToInt32(res);
            if (d.TryGetValue("Character", out res)) o.Character = (Character)ClassCreator.UnPack(res, packList, objList);
            // Pack wrote this value as a string, and Convert.ToInt64 parses it back.
            if (d.TryGetValue("ResultText", out res))  o.ResultText_TagID = Convert.ToInt64(res);
            
                return o;
            }
        }
        return null;
    }

    public virtual void SerializeToBinFile(string fileName)
    {
        // The file and zip variants below all delegate to SerializeBin(GBufferWriter). The zip
        // forms compress the finished byte array with Utils.CompressData.
        File.WriteAllBytes(fileName, SerializeBin());
    }
    
    public virtual void SerializeToBinFileZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    
    public virtual byte[] SerializeBin()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }
    
    public virtual byte[] SerializeBinZip()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
       
    /// <summary>
    /// Layout: the class name string, then an Int32 Character tag, then the Int64 ResultText_TagID.
    /// The tag is -1 for null, or -2 plus an Int64 static ID, or the HashID followed by the
    /// Character's own SerializeBin output the first time it appears. DeserializeBin expects the
    /// stream to be positioned after the class name.
    /// </summary>
    public virtual void SerializeBin(GBufferWriter bw)
    {
		bw.Write("LogBlock");		
		if(this.Character == null)  bw.Write(-1); 
		else if(this.Character.Static_ObjectID != 0)
		{
		   bw.Write(-2);
		   bw.Write(this.Character.Static_ObjectID);
		}
		else 
		{
			var hashID = this.Character.HashID;
			bw.Write(hashID);
			// A Character already written in this stream is emitted as its hash only. The reader
			// resolves it through ContainReadObject.
			if(!bw.ContainSavedObject(hashID))
			{
				bw.AddToSaveObject(hashID);
				this.Character.SerializeBin(bw);
			}
		}
        bw.Write(ResultText_TagID);
    }

    public virtual void SerializeToBinFileVersionSafe(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    
    public virtual void SerializeToBinFileVersionSafeZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    
    public virtual byte[] SerializeBinVersionSafe()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return bw.ToArray();
        }
    }
    
    public virtual byte[] SerializeBinVersionSafeZip()
    {
        using (var bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
       
    /// <summary>
    /// Layout: class name, field count, then for each field a numeric-key string, a name-key
    /// string, an Int32 end-position slot, and the value. The count written here must equal the
    /// number of fields that follow, because the reader loops exactly that many times.
    /// </summary>
    public virtual void SerializeBinVersionSafe(GBufferWriter bw)
    {
        bw.Write("LogBlock");
        bw.Write(2);
        int sign;
        int curPos;
        
        bw.Write(Utils.GetHash(8311126239889301049, 1088662511630555345));
        bw.Write(Utils.GetHash("Character", "Character"));
        // The current position is written as a placeholder. After the value is written, the writer
        // seeks back and overwrites it with the field's end position, then returns to the end. The
        // reader jumps to that position to skip a field it does not recognise.
        sign = bw.Position;
        bw.Write(sign);
        		if(this.Character == null)  bw.Write(-1); 
		else if(this.Character.Static_ObjectID != 0)
		{
		   bw.Write(-2);
		   bw.Write(this.Character.Static_ObjectID);
		}
		else 
		{
			var hashID = this.Character.HashID;
			bw.Write(hashID);
			if(!bw.ContainSavedObject(hashID))
			{
				bw.AddToSaveObject(hashID);
				// The nested Character also uses the version-safe form, matching the ReadField
				// reader that calls DeserializeBinVersionSafe on it.
				this.Character.SerializeBinVersionSafe(bw);
			}
		}
        curPos = bw.Position;
        bw.Position = sign;
        bw.Write(curPos);
        bw.Position = curPos;
        bw.Write(Utils.GetHash(2829862674236663344, 8));
        bw.Write(Utils.GetHash("ResultText", "long"));
        sign = bw.Position;
        bw.Write(sign);
        bw.Write(ResultText_TagID);
        curPos = bw.Position;
        bw.Position = sign;
        bw.Write(curPos);
        bw.Position = curPos;
    }

    public virtual void DeserializeFromBinFile(string fileName)
    {
        // When the file is missing, nothing is read and the current fields stay as they are. The
        // same holds for the other file readers.
        if (File.Exists(fileName))
        {
            DeserializeBin(File.ReadAllBytes(fileName));
        }
    }
    
    public virtual void DeserializeFromBinFileZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }

    public virtual void DeserializeBin(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            DeserializeBin(br);
        }
    }
    
    public virtual void DeserializeBinZip(byte[] data)
    {
        using (var br = new GBufferReader(Utils.DecompressData(data), 0))
        {
            DeserializeBin(br);
        }
    }
    
    /// <summary>
    /// Mirrors SerializeBin after the class name: the Character tag first, then the Int64 tag ID.
    /// </summary>
    public virtual void DeserializeBin(GBufferReader br)
    {
		var hash = 0;
		hash = br.ReadInt32();
		if (hash == -1)
		{
			this.Character = null;
		}
		else if (hash == -2)
		{
			Int64 ID = br.ReadInt64();
            if(ID != 0 && ClassCreator.StaticObjects.ContainsKey(ID))
                this.Character = ClassCreator.StaticObjects[ID] as Character;
            else
                this.Character = null;
		}
		else if (br.ContainReadObject(hash))
		{
				this.Character = br.GetReadObject(hash) as Character;
		}
		else
		{
			// The class name read here is the one the nested SerializeBin writes first. The
			// Character is registered under its hash before its body is read.
			this.Character = ClassCreator.Create(br.ReadString()) as Character;
			if(this.Character != null)
			{
				br.AddToReadObject(hash, this.Character);
				this.Character.DeserializeBin(br);
			}
		}
        ResultText_TagID = br.ReadInt64();
    }

    public static LogBlock DeserializeObject(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            return DeserializeObject(br);
        }
    }

    public static LogBlock DeserializeObject(GBufferReader br)
    {
        // The parameterless constructor is used, so OnObjectCreated fires before any field is
        // read.
        LogBlock obj = new LogBlock();
        obj.DeserializeBin(br);
        return obj;
    }
    
    /// <summary>
    /// Expects the stream to be positioned after the class name. It reads the field count, then
    /// that many fields. Any exception is recorded through Error.AddError and the method returns
    /// false, and fields already read keep their new values.
    /// </summary>
    public virtual bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool result = true;
        try
        {
            int count = br.ReadInt32();
            for(int i = 0; i < count; i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }
        catch(Exception e)
        {
          	result = false;
			Error.AddError(e.Message, "");
        }
        return result;
    }

    /// <summary>
    /// Tries the numeric key first, then the name key; each miss is logged. If both miss, the
    /// reader jumps to the stored end position, so the next field starts at the right offset.
    /// </summary>
    void DeserializeFieldVersionSafe(GBufferReader br)
    {
        string hashID, hashName;
        int sign = 0;
        hashID   = br.ReadString();
        hashName = br.ReadString();
        sign     = br.ReadInt32();
        if(ReadField.ContainsKey(hashID))
            ReadField[hashID](br, this);
        else
        {
            Error.AddError("DeserializeBinVersionSafe: HashID LogBlock."+hashName+" not found. Try load by hashName...", "");
            if(ReadField.ContainsKey(hashName))
                ReadField[hashName](br, this);
            else 
            {
               Error.AddError("DeserializeBinVersionSafe: HashName LogBlock."+hashName+" not found. Goto next field.", "");
               br.Position = sign;
            }
        }
    }

    public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }
    
    public virtual void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (File.Exists(fileName))
        {
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
    }

    public virtual void DeserializeBinVersionSafe(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            DeserializeBinVersionSafe(br);
        }
    }
    
    public virtual void DeserializeBinVersionSafeZip(byte[] data)
    {
        using (var br = new GBufferReader(Utils.DecompressData(data), 0))
        {
            DeserializeBinVersionSafe(br);
        }
    }

    public static LogBlock DeserializeObjectVersionSafe(byte[] data)
    {
        using (var br = new GBufferReader(data, 0))
        {
            return DeserializeObjectVersionSafe(br);
        }
    }

    public static LogBlock DeserializeObjectVersionSafe(GBufferReader br)
    {
		LogBlock obj = new LogBlock();
		obj.DeserializeBinVersionSafe(br);
        return obj;
    }

    /// <summary>
    /// Mirrors the items that Save writes. It adds one for the opening item and one for the closing
    /// item, one for a static or already-seen Character, and one for a nonzero ResultText. A new
    /// Character is recursed into and recorded in ObjSet so that it is counted once.
    /// </summary>
    public virtual void CalcMaxSize(ProgressCalc pc)
    {
        pc.MaxValue += 1;
                if(this.Character != null)
		{
			if (this.Character.Character_ObjectID != 0)
				pc.IncMax(1);
			else
			{
				if(!pc.ObjSet.Contains(this.Character.GetHashCode()))
				{
					pc.ObjSet.Add(this.Character.GetHashCode());
					this.Character.CalcMaxSize(pc);
				}
				else pc.IncMax(1);
			}
		}
    if(ResultText_TagID     != 0) pc.IncMax(1);

        pc.MaxValue += 1;
    }

    /// <summary>
    /// Sizes the progress counter first, but only when a ProgressCalc is given. The items are then
    /// built in memory and written in a single call; SaveStr hands the file name to FileStringSaver
    /// instead.
    /// </summary>
    public virtual void Save(string fileName, ProgressCalc prg = null)
    {
        if(prg != null)
            CalcMaxSize(prg);
        byte[] data = null;
        using (var fss = new FileStringSaver(prg))
        {
            // The root item's hash is this instance's GetHashCode, cast to uint so the text form
            // is never negative.
            Save(fss, "LogBlock", "5B55B96B8E059958", ((uint)GetHashCode()).ToString(), "");                
            data = fss.ToArray();
        }
        System.IO.File.WriteAllBytes(fileName, data);
    }
    public virtual void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if(prg != null)
            CalcMaxSize(prg);
        using (var fss = new FileStringSaver(fileName, prg))
        {
            Save(fss, "LogBlock", "5B55B96B8E059958", ((uint)GetHashCode()).ToString(), "");                
        }
    }

    /// <summary>
    /// Writes an 'O' opening item, one 'P' item per field, and an 'E' closing item. Class metadata
    /// is attached to the opening item only when objID is non-empty. A zero ResultText_TagID is
    /// omitted, so Load then leaves the current value in place.
    /// </summary>
    public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
            if(objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5B55B96B8E059958", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });	

		if(this.Character != null)
		{
			if(this.Character.Character_ObjectID != 0)
				fs.Write(new FSItem('P') { Name = "Character", ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39", StaticID = this.Character.Character_ObjectID.ToString() });
			else
			{
				// The first time a Character is met it is written in full as a nested object.
				// Later occurrences in the same saver write only its hash, which Load resolves
				// through sr.Objects.
				if(!fs.ObjSet.Contains(this.Character.GetHashCode()))
				{
					fs.ObjSet.Add(this.Character.GetHashCode());
					this.Character.Save(fs, "Character", "73570D47EC079E39", ((uint)this.Character.GetHashCode()).ToString());
				}
				else 
			                fs.Write(new FSItem('P') { Name = "Character", Hash = ((uint)this.Character.GetHashCode()).ToString(), ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39"});
			}
		}
		if(ResultText_TagID != 0)
		                fs.Write(new FSItem('P') { Name = "ResultText", FieldType = "Long", FieldID = "2745B11BE5036630", Value = ResultText_TagID.ToString() });

        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
    }

    public virtual void Load(string fileName, ProgressCalc prg = null)
    {
        if (System.IO.File.Exists(fileName))
        {
            using (var fss = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
            {
                Load(fss);    
            }        
        }
    }
    public virtual void LoadStr(string fileName, ProgressCalc prg = null)
    {
        if (System.IO.File.Exists(fileName))
        {
            using (var fss = new FileStringLoader(fileName, prg))
            {
                Load(fss);    
            }        
        }
    }
    /// <summary>
    /// Reads items until the 'E' that closes this object or until the end of the file, dispatching
    /// on FieldID. Items with any other FieldID fall through the switch and are passed over.
    /// </summary>
    public virtual void Load(FileStringLoader sr)
    {
        while (!sr.EndFile)
        {
            FSItem lfs = sr.Read();

            if (lfs.Mode == 'E') return;
            switch (lfs.FieldID)
            {
                case "73570D47EC079E39":

            {
                FSItem fs = lfs;
                if (lfs.FieldType == "Class" && lfs.ClassID == "0F1BB4C94E0618D1") 
                {
                    if (fs.Mode == 'E' && fs.FieldID == "73570D47EC079E39")
                        continue;
                    // Resolution order: first a StaticID found in StaticObjects, then a hash
                    // already loaded in sr.Objects, and otherwise a new Character when the item
                    // opens an inline object. A 'P' item carrying an unknown hash leaves Character
                    // null.
                    Int64 StaticID = 0;
                    uint lhash = 0;
                    Character vCharacter = null;
                    if(!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0")
                        Int64.TryParse(fs.StaticID, out StaticID);
                    if(StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID))
                    {
                        vCharacter = ClassCreator.StaticObjects[StaticID] as Character;
                    }
                    else
                    {
                        if(!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0")
                            uint.TryParse(fs.Hash, out lhash);
                        if(lhash != 0 && sr.Exists(lhash))
                            vCharacter = (Character)sr.Objects[lhash];
                        else if(fs.Mode != 'P')
                        {
                            vCharacter = new Character();
                            if(lhash != 0)
                                sr.Objects[lhash] = vCharacter;
                            vCharacter.Load(sr);
                        }
                    }	
                    this.Character = vCharacter;
                }
                else
                {
                    if(fs.Mode == 'E' && fs.FieldID == "73570D47EC079E39")
                        continue;
                    // The type or class does not match, so items are consumed up to this field's
                    // 'E' marker to keep the stream aligned.
                    do
                    {
                        fs = sr.Read();
                        if (fs.Mode == 'E' && fs.FieldID == "73570D47EC079E39") 
                            break;
                    } while (!sr.EndFile);
                }
            };
                    break;
                case "2745B11BE5036630":

            {
                FSItem fs = lfs;
                                if (lfs.FieldType == "Long") 
                                {
                                                 // The value is taken unless the item is this field's
                                                 // 'E' marker.
                                                 if (fs.Mode != 'E' || fs.FieldID != "2745B11BE5036630")
                                                    ResultText_TagID = fs.AsLong();
                                }
                                else
                                {
                    if(fs.Mode == 'E' && fs.FieldID == "2745B11BE5036630")
                        continue;

                    do
                    {
                        fs = sr.Read();
                        if (fs.Mode == 'E' && fs.FieldID == "2745B11BE5036630") 
                            break;
                    } while (!sr.EndFile);
                }
            };
					break;
			}            

        }    
    }

    /// <summary>
    /// Parses the text, takes the "LogBlock" object, and applies it only when it has at least one
    /// field. The root is freed in the finally block whether or not applying succeeds.
    /// </summary>
    public virtual void LoadMod(string data)
    {
        using (var xmlTree = new GStringReader(data))
        {
            if (xmlTree.RootObject != null)
            {
                var objectRW = xmlTree.RootObject.ReadObject("LogBlock");
                try
                {
                    if (objectRW != null && objectRW.Fields != null && objectRW.Fields.Count > 0)
                    {
                        LoadMod(objectRW);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    xmlTree.RootObject.Free();
                }
            }
        }
    }

    /// <summary>
    /// Partial update: only fields present in sr change. Absent fields keep their values, unlike
    /// Deserialize, which resets Character first.
    /// </summary>
    public virtual void LoadMod(ReadItem sr)
    {
        if (sr == null)
        {
            return;
        }
        Int64 rID=0;
        ReadItem itemRW = null;

	     // If ValueID is present, the Character is replaced only when the ID is found among the
	     // static objects. If ValueID is absent, the Character, when set, is updated in place from
	     // its own entry.
	     if(sr.Exists("Character"))
	        {
		        itemRW = sr.ReadObject("Character");
		        if(itemRW != null )
		        {
			        if(itemRW.Exists("ValueID"))
			        {
				        rID = itemRW.ReadInt64("ValueID");
				        // The lookup uses AllStaticObjects. An ID of 0, or one that is not
				        // registered, leaves the current Character unchanged.
				        if(rID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(rID))
					        this.Character = LogicEngine.ClassCreator.AllStaticObjects[rID] as Character;
			        }
			        else
			        {
				        if(this.Character != null) this.Character.LoadMod(itemRW);
			        }
		        }
	        }
        if(sr.Exists("ResultText"))   ResultText_TagID = sr.ReadInt64("ResultText");
    }

    public virtual void InitMod(string data)
    {
        using (var xmlTree = new GStringReader(data))
        {
            if (xmlTree.RootObject != null)
            {
                var objectRW = xmlTree.RootObject.ReadObject("LogBlock");
                try
                {
                    if (objectRW != null && objectRW.Fields != null && objectRW.Fields.Count > 0)
                    {
                        InitMod(objectRW);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    xmlTree.RootObject.Free();
                }
            }
        }
    }

    /// <summary>
    /// Only a Character given by ValueID is applied. ResultText and in-place Character updates are
    /// not read here.
    /// </summary>
    public virtual void InitMod(ReadItem sr)
    {
        if (sr == null)
        {
            return;
        }
        Int64 rID = 0;
        ReadItem itemRW = null;

	     if(sr.Exists("Character"))
	        {
		        itemRW = sr.ReadObject("Character");
		        if(itemRW != null  && itemRW.Exists("ValueID"))
		        {
                        rID = itemRW.ReadInt64("ValueID");
                        if(rID != 0 && LogicEngine.ClassCreator.AllStaticObjects.ContainsKey(rID))
                                this.Character = LogicEngine.ClassCreator.AllStaticObjects[rID] as Character;
		        }
	        }
    }

    public virtual string Serialize(string tag_name)
    {
        if(tag_name == "") tag_name = "LogBlock";
        using (GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }
    }

    /// <summary>
    /// Writes the ClassID constant that Deserialize checks. A Character is written as its ObjectID,
    /// or as its hash plus the nested object the first time it appears in this writer. The tag ID
    /// is always written, including 0.
    /// </summary>
    public virtual void Serialize(GStringWriter sw, string tag_name)
    {
        if(tag_name == "") tag_name = "LogBlock";
        if(sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        sw.WriteField("ClassID", 6581370302067218776);
        
		if(this.Character != null)
		{
			if(this.Character.Character_ObjectID != 0)
				sw.WriteField("Character.ObjectID", this.Character.Character_ObjectID);
			else
			{
				sw.WriteField("Character.Hash", this.Character.GetHashCode());
				if(!sw.ObjSet.Contains(this.Character.GetHashCode()))
				{
					this.Character.Serialize(sw, "Character");
					sw.ObjSet.Add(this.Character.GetHashCode());
				}
			}
		}
		sw.WriteField("ResultText", ResultText_TagID);

        sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Returns null when there is no root or the named object is missing or empty. A ClassID
    /// mismatch still returns a new LogBlock, but with default fields.
    /// </summary>
    public static LogBlock Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if(tag_name == "") tag_name = "LogBlock";
        using (var XmlTree = new GStringReader(data))
        {
            if (XmlTree.RootObject != null)
            {
                var objectRW = XmlTree.RootObject.ReadObject(tag_name);
                try
                {
                    if (objectRW != null && objectRW.Fields != null && objectRW.Fields.Count > 0)
                    {
                        var obj = new LogBlock();
                        if(objectRW.ReadInt64("ClassID") == 6581370302067218776)
                        {
                            obj.Deserialize(objectRW, isStatic);
                        }
                        return obj;
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    XmlTree.RootObject.Free();
                }
            }
        }
        return null;
    }

    public virtual void Deserialize(ReadItem sr, bool isStatic = false)
    {
        // Character is reset first, so input without a Character entry leaves it null.
        Character = null;
        if(sr != null)
        {
          var hash = 0;
          Int64 staticID = 0;
          // The StaticObjectID is read only when isStatic is true. The object is registered in
          // AllStaticObjects unless that ID is already taken.
          if(sr.Exists("StaticObjectID") && isStatic)
          {
                  this.LogBlock_ObjectID = sr.ReadInt64("StaticObjectID");
                  if(this.LogBlock_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.LogBlock_ObjectID))
                      ClassCreator.AllStaticObjects[this.LogBlock_ObjectID] = this;
          }

		// A static ObjectID takes priority. When it is not found in StaticObjects, Character stays
		// null.
		if(sr.Exists("Character.ObjectID"))
		{
			staticID = sr.ReadInt64("Character.ObjectID");
			if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
				Character = ClassCreator.StaticObjects[staticID] as Character;
		}
		else if(sr.Exists("Character") || sr.Exists("Character.Hash"))
		{
			hash = sr.ReadInt32("Character.Hash");
			// A hash already read by this StringReader reuses that object. Otherwise a new
			// Character is read from the nested entry and registered under the hash when it is
			// nonzero.
			if(hash != 0 && sr.StringReader.Exists(hash))
				Character = sr.StringReader.Objects[hash] as Character;
			else
			{
				Character = new Character();
				var ObjectRW = sr.ReadObject("Character");
					Character.Deserialize(ObjectRW, isStatic);
				if(hash != 0)
					sr.StringReader.Objects[hash] = Character;
			}
		}
		ResultText_TagID = sr.ReadInt64("ResultText");
        }
    }

}
}
