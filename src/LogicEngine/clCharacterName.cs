/*
 * Defines a character-name record: a tag ID that resolves to display text, a shared gender
 * reference and an integer weight. The record can be stored in five formats: a pack list of
 * dictionaries, a plain binary stream, a version-tolerant binary stream, a line-item file written
 * by FileStringSaver, and a tagged text form written by GStringWriter. A reader rebuilds the
 * record by going through the same format in reverse. In every format, a gender registered as a
 * static object is stored only as its ID. A non-static gender is written in full the first time a
 * given writer meets it, and later only as an index or hash, so readers share one instance. Tables
 * on the writer and reader objects track what was already seen, and static lookups go through
 * ClassCreator.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LogicEngine
{
    public class clCharacterName: BaseObject, IPackable, IClonable
    {
        /// <summary>
        /// Raised from the parameterless constructor for every new instance, including those made
        /// by DeserializeObject and UnPack; the copy constructor does not raise it.
        /// </summary>
        public static System.Action<clCharacterName> OnObjectCreated;
    
                /// <summary>
                /// Pack_Num is this object's entry index in the current pack list. Pack_ID records
                /// which pack run set it, so a later visit in the same run returns a reference
                /// instead of adding a second entry.
                /// </summary>
                public int Pack_Num;
        public long Pack_ID;
        
        /// <summary>
        /// Set only by Deserialize when isStatic is true, and returned by Static_ObjectID. Pack and
        /// the other writers use a nonzero registered value to emit a reference in place of the
        /// full data.
        /// </summary>
        public long clCharacterName_ObjectID = 0;
        
        // read functions
        private delegate void DReadclCharacterNameField(GBufferReader br, clCharacterName obj);
        /// <summary>
        /// Maps a field hash string to the reader for that field. Every field is registered under
        /// two keys, because DeserializeFieldVersionSafe tries the numeric-pair hash first and the
        /// name/type hash second.
        /// </summary>
        static private Dictionary<string, DReadclCharacterNameField> ReadField;
        
        /// <summary>
        /// Optional hook that receives this object and the text looked up for Name_TagID, and
        /// returns the text Name should expose.
        /// </summary>
        public DOnGetTagValue<clCharacterName> OnGetTag_Name;
        public long Name_TagID;
        /// <summary>
        /// Not stored: each get looks up Name_TagID in TagValues again. The writers store only the
        /// tag ID, so the text can differ after loading if TagValues changes.
        /// </summary>
        public string Name 
        {
            get
            {
                if (OnGetTag_Name == null)
                    return TagValues.GetValue(Name_TagID);
                return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
            }
        }
        public clGender Gender;
        /// <summary>
        /// Starts at 100 on a new instance. Save and CalcMaxSize skip it when it is 0, while the
        /// binary, pack and string writers always write it.
        /// </summary>
        public int Possibility = 100;
        
        /// <summary>
        /// Runs once before first use of the type, so ReadField is filled before any version-safe
        /// read. Each pair of keys matches the two hash strings that SerializeBinVersionSafe writes
        /// in front of the same field.
        /// </summary>
        static clCharacterName()
        {
            ReadField = new Dictionary<string, DReadclCharacterNameField>();
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, clCharacterName obj) => {obj.ID = br.ReadInt64();};
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(3765628315699924894, 8)] = (GBufferReader br, clCharacterName obj) => {obj.Name_TagID = br.ReadInt64();};
            // Decodes the gender tag that the writers emit: -1 means null, -2 means a static ID
            // follows, and any other value is an index into the reader's table of objects already
            // read from this stream.
            ReadField[Utils.GetHash("Gender", "clGender")] = ReadField[Utils.GetHash(2576678014126024509, 8179155949651958877)] = (GBufferReader br, clCharacterName obj) => 
            {
                int index = 0;
                index = br.ReadInt32();
                if (index == -1)
                    obj.Gender = null;
                else if (index == -2)
                {
                    var staticID = br.ReadInt64();
                    // A static ID of zero, or one missing from ClassCreator.StaticObjects, gives a
                    // null gender rather than an error.
                    if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                        obj.Gender = (clGender)ClassCreator.StaticObjects[staticID];
                    else
                        obj.Gender = null;
                        
                }
                else
                {
                    // An index seen before means this stream already carried the same gender
                    // instance, so the existing object is reused rather than read twice.
                    if (br.ContainReadObject(index))
            			obj.Gender = (clGender)br.GetReadObject(index);
            		else
            		{
            		    // The type name written ahead of the nested object picks the concrete
            		    // class through ClassCreator.Create.
            		    obj.Gender = ClassCreator.Create(br.ReadString()) as clGender;
            		    if (obj.Gender != null)
            		    {
            		        // Registered under its index before its fields are read, so a
            		        // reference back to the same index from inside its own data resolves
            		        // to this instance.
            		        br.AddToReadObject(index, obj.Gender);
            		        obj.Gender.DeserializeBinVersionSafe(br);
            		    }
            		}
                }
                
            };
            ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(541269586663968000, 1)] = (GBufferReader br, clCharacterName obj) => {obj.Possibility = br.ReadInt32();};
        }
        
    
    	public clCharacterName() 
    	{
    		if(OnObjectCreated != null)
    		    OnObjectCreated(this);
    	}
    
        public override string ToString()
        {
                 // Falls back to a placeholder when the tag lookup, or the OnGetTag_Name hook,
                 // yields null.
                 if (Name == null) return "*No Character name*";
                    return Name;
        }
    
    	
        public override string EditorObjectName { get; set; }
    
        /// <summary>
        /// Static_ObjectID is what Pack uses to decide whether this object is written only as a
        /// static reference.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return clCharacterName_ObjectID; }
        }
    
        
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list);
            
        }
        
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
            
        }
        
        ~clCharacterName()
        {
        }
        
        /// <summary>
        /// Copies ID, Possibility and the Gender reference; the gender instance is shared, not
        /// cloned. A null source leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clCharacterName obj)
        {
            if (obj == null) return;
    
            ID = obj.ID;
            Gender = obj.Gender;
            Possibility = obj.Possibility;
        }
    
        /// <summary>
        /// A null source leaves an empty instance. Otherwise the clone gets a fresh ID from
        /// Uin.NewUIN instead of the source ID, takes the same name tag and shares the source's
        /// Gender instance. Unlike the parameterless constructor, this one does not raise
        /// OnObjectCreated.
        /// </summary>
        public clCharacterName(clCharacterName obj)
    	{
    		if (obj == null) return;
    
            ID = Uin.NewUIN;
    		Name_TagID = obj.Name_TagID;
            if (obj.Gender != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Gender.Static_ObjectID))
                    Gender = obj.Gender;
                else
                    Gender = obj.Gender;
            }
            else
                Gender = null;
            Possibility = obj.Possibility;
            
        }
    
        
    	public override void Clear()
    	{
    		Gender.Clear();
    		Possibility = 0;
    		
    		base.Clear();
    	}
    	
    	/// <summary>
    	/// Clone, CloneObject and CloneParent all go through the copy constructor, so every clone
    	/// carries a new ID.
    	/// </summary>
    	public clCharacterName Clone()
    	{
    		return new clCharacterName(this);
    	}
    
    	public object CloneObject()
    	{
    		return new clCharacterName(this);
    	} 
    
    	public BaseObject CloneParent()
    	{
    		return new clCharacterName(this);
    	}
    
        // PackObject/UnPackObject functions
    
    	public override List<Dictionary<string, object>> PackObject()
    	{                      
    		var packList = new List<Dictionary<string,object>>();
    		
    		// The current tick count marks this pack run. Pack_ID values left on objects from
    		// earlier runs do not match it, so those objects are packed again as new entries
    		// instead of being taken for references.
    		var packId = DateTime.Now.Ticks;
    		
    		Pack(packList, packId);
    
            return packList;
    	}
    	
    	/// <summary>
    	/// Returns a reference string of the form type name, '#', number. For example, if
    	/// Global.AddItem places this entry at index 0, the result is "clCharacterName#0". A second
    	/// call with the same packID returns the same string without adding an entry.
    	/// </summary>
    	public override object Pack(List<Dictionary<string, object>> packList, long packID) 
    	{
    		var objName = GetType().Name;
    		
    	    // A registered static object gets no entry of its own; its reference carries the
    	    // static ID instead of a list index.
    	    if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
    	        return objName + "#" + Static_ObjectID;
    	        
    	    if (this.Pack_ID == packID)
    	        return objName + "#" + Pack_Num;
    
            var packObject = new Dictionary<string, object>();
            var index = Global.AddItem(packList, packObject);
            // Pack_ID and Pack_Num are set before Gender is packed, so a path that leads back to
            // this object during the same run returns the reference instead of recursing.
            Pack_ID = packID;
            Pack_Num = index;
            
            packObject[nameof(Pack_Num)] = index;
            
    		// ID and the name tag are stored as strings, and UnPack turns them back into numbers
    		// with Convert.ToInt64. The Name key is written only when the resolved text is
    		// non-null, yet its value is the tag ID.
    		if (ID != 0)
                packObject[nameof(ID)] = ID.ToString();
    		if (Name != null)
                packObject[nameof(Name)] = Name_TagID.ToString();
    		if (Gender != null)
                packObject[nameof(Gender)] = Gender.Pack(packList, packID);
    		packObject[nameof(Possibility)] = Possibility;
    		
    		return objName + "#" + index;
    	}
    
        
    	public static clCharacterName UnPackObject(List<Dictionary<string, object>> packList)
    	{
    		// Entry 0 is taken as the root object. A new dictionary, mapping entry index to built
    		// object, is shared by the whole unpack so repeated references resolve to one
    		// instance.
    		if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var dict = new Dictionary<int, object>();
    		    return (clCharacterName)UnPack(packList, 0, dict);
    		}
    		return null;
    	}
    	
    	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
    	{
    		// An id whose upper 32 bits are nonzero is looked up as a static object ID, otherwise
    		// it is used as a list index. For example, id 5 has upper bits 0 and reads entry 5. An
    		// unknown static ID, or an index at or past the list's end, yields null.
    		if ((int)(id >> 32) != 0)
    		{
    		    if (ClassCreator.StaticObjects.ContainsKey(id))
    		        return ClassCreator.StaticObjects[id];
            }
    		else
    		{
                var index = (int)id;
                if (objList.TryGetValue(index, out object existItem))
                    return existItem;
                
                if (index < packList.Count)
        		{
                    var packObject = packList[index];
                    
                    var res = new clCharacterName();
                    // Recorded before its fields are read, so a Gender whose data refers back to
                    // this index gets this same instance.
                    objList[index] = res;
        
        		    if (packObject.TryGetValue(nameof(Pack_Num), out object item))
                        res.Pack_Num = Convert.ToInt32(item);
                    if (packObject.TryGetValue(nameof(ID), out item))
                        res.ID = Convert.ToInt64(item);
                    if (packObject.TryGetValue(nameof(Name), out item))
                        res.Name_TagID = Convert.ToInt64(item);
                    if (packObject.TryGetValue(nameof(Gender), out item))
                        res.Gender = (clGender)ClassCreator.UnPack(item, packList, objList);
                    if (packObject.TryGetValue(nameof(Possibility), out item))
                        res.Possibility = Convert.ToInt32(item);
                        
                    return res;
                }
    		}
    		
    		return null;
    	}
    
        // Serialization functions
    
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
                return Utils.CompressData(bw.ToArray());
            }
        }
    
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
    
        /// <summary>
        /// Plain binary layout: type name, ID, name tag, gender tag with optional data,
        /// Possibility. There are no field markers, so DeserializeBin must read in exactly this
        /// order. The leading type name is consumed by whoever picks the class, as the gender
        /// reader does with ClassCreator.Create, not by DeserializeBin itself.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
    		bw.Write("clCharacterName");
    
            bw.Write(ID);
            bw.Write(Name_TagID);
            
            if (Gender == null)
                bw.Write(-1);
            else if (Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                // A non-static gender is keyed by its HashID. Only its first appearance in this
                // writer is followed by its full data; later ones write just the key, which the
                // reader matches through ContainReadObject.
                var index = Gender.HashID;
                bw.Write(index);
            	if (!bw.ContainSavedObject(index))
            	{
            		bw.AddToSaveObject(index);
                    Gender.SerializeBin(bw);
                }
            }
            bw.Write(Possibility);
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
        /// Version-safe layout: type name, a field count, then for each field its numeric-pair
        /// hash, its name/type hash, an end-offset slot and the value. The count written must equal
        /// the number of field blocks that follow, because DeserializeBinVersionSafe loops exactly
        /// that many times.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
    		bw.Write("clCharacterName");
    
    		bw.Write(4); // field count
        
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // The slot first holds its own position as a placeholder. After the value is written,
            // the writer seeks back, stores the position just past the value, then returns to the
            // end. A reader that does not recognise the field jumps straight to that stored
            // position.
            var pos1 = bw.Position;
            bw.Write(pos1); // offset value (for jump)
            bw.Write(ID);
            
            var pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2); // end offset
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(3765628315699924894, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            pos1 = bw.Position;
            bw.Write(pos1); // offset value (for jump)
            bw.Write(Name_TagID);
            
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2); // end offset
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(2576678014126024509, 8179155949651958877));
            bw.Write(Utils.GetHash("Gender", "clGender"));
            pos1 = bw.Position;
            bw.Write(pos1); // offset value (for jump)
            // Uses the same null, static and index tags as SerializeBin. The nested gender is
            // written in version-safe form, and the end offset covers its whole data.
            if (Gender == null)
                bw.Write(-1);
            else if (Gender.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Gender.Static_ObjectID);
            }
            else
            {
                var index = Gender.HashID;
                bw.Write(index);
            	if (!bw.ContainSavedObject(index))
            	{
            		bw.AddToSaveObject(index);
                    Gender.SerializeBinVersionSafe(bw);
                }
            }
            
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2); // end offset
            bw.Position = pos2;
            
            bw.Write(Utils.GetHash(541269586663968000, 1));
            bw.Write(Utils.GetHash("Possibility", "int"));
            pos1 = bw.Position;
            bw.Write(pos1); // offset value (for jump)
            bw.Write(Possibility);
            
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2); // end offset
            bw.Position = pos2;
            
        }
    
        // Deserialization functions
    
        public override void DeserializeFromBinFile(string fileName)
        {
    	    // A missing file is ignored and the object keeps its current values.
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
            using (GBufferReader br = new GBufferReader(data))
                DeserializeBin(br);
        }
        
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBin(br);
        }
    
        /// <summary>
        /// Reads the fields in the same order that SerializeBin(GBufferWriter) writes them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int index = 0;
    
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            index = br.ReadInt32();
            if (index == -1)
                Gender = null;
            else if (index == -2)
            {
                var staticID = br.ReadInt64();
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                    Gender = (clGender)ClassCreator.StaticObjects[staticID];
                else
                    Gender = null;
                    
            }
            else
            {
                // An index already in the reader's table reuses that gender instead of reading a
                // second copy.
                if (br.ContainReadObject(index))
        			Gender = (clGender)br.GetReadObject(index);
        		else
        		{
        		    Gender = ClassCreator.Create(br.ReadString()) as clGender;
        		    if (Gender != null)
        		    {
        		        br.AddToReadObject(index, Gender);
        		        Gender.DeserializeBinVersionSafe(br);
        		    }
        		}
            }
            Possibility = br.ReadInt32();
    
        }
    
        /// <summary>
        /// Builds a new instance, which raises OnObjectCreated, and fills it from the plain binary
        /// reader.
        /// </summary>
        public static clCharacterName DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
                return DeserializeObject(br);
        }
    
        public static clCharacterName DeserializeObject(GBufferReader br)
        {
            clCharacterName res = new clCharacterName();
            res.DeserializeBin(br);
    
            return res;
        }
        
        // Deserialization version safe functions
        
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Any exception while reading fields is logged through Error.AddError and reported as
            // false. Fields read before the failure keep their new values.
            bool isLoaded = true;
            try
            {
                int fieldCount = br.ReadInt32();
                
                for (var i = 0; i < fieldCount; ++i)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                isLoaded = false;
                Error.AddError(e.Message);
            }
            return isLoaded;
        }
        
        /// <summary>
        /// Reads a field header of hash ID, hash name and end position, then dispatches. For
        /// example, a block for a field this class does not define fails both lookups: two errors
        /// are logged and the reader seeks to the end position, so the next field can still be
        /// read. A match by name only logs one error, then reads normally.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashID = br.ReadString();
            var hashName = br.ReadString();
            var nextPosition = br.ReadInt32();
            
            if (ReadField.ContainsKey(hashID))
                ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID clCharacterName." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                    ReadField[hashName](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName clCharacterName." + hashName + " not found. Goto next field.");
                    br.Position = nextPosition;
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
            using (GBufferReader br = new GBufferReader(data))
                DeserializeBinVersionSafe(br);
        }
        
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBinVersionSafe(br);
        }
        
        public static clCharacterName DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
                return DeserializeObjectVersionSafe(br);
        }
    
        /// <summary>
        /// Builds a new instance and fills it with the version-safe reader. A failed read still
        /// returns the object, with whatever fields were read before the failure.
        /// </summary>
        public static clCharacterName DeserializeObjectVersionSafe(GBufferReader br)
        {
            clCharacterName res = new clCharacterName();
            res.DeserializeBinVersionSafe(br);
    
            return res;
        }
        
        // Calc reference count BIG FILE method
    	public override void CalcMaxSize(ProgressCalc pc)
    	{
    	    pc.MaxValue++;
    
    		if (ID != 0) pc.IncMax(1);
    		if (Name_TagID != 0) pc.IncMax(1);
    		if (Gender != null)
    		{
    		    if (Gender.clGender_ObjectID != 0)
    		        pc.IncMax(1);
    		    else
    		    if (!pc.ObjSet.Contains(Gender.GetHashCode()))
    		    {
    	            pc.ObjSet.Add(Gender.GetHashCode());
        			Gender.CalcMaxSize(pc);
    	        }
    	        else
    	            pc.IncMax(1);
    	    }
    		if (Possibility != 0) pc.IncMax(1);
    
    
    	    pc.MaxValue++;
    	}
    
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is computed before writing, so the progress object knows the total while
            // the saver reports steps.
            if (prg != null)
                CalcMaxSize(prg);
    
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The root's hash code is cast to uint so the text form is never negative; Load
                // parses gender hashes with UInt32.TryParse.
                Save(fs, "clCharacterName", "71C2330079E4C626", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
    
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
    
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clCharacterName", "71C2330079E4C626", ((uint)GetHashCode()).ToString());
            }
        }
    
        /// <summary>
        /// Writes an 'O' item, then one 'P' item per field that is not zero or null, then an 'E'
        /// item with the same name and field ID. Zero values are left out, so loading into a new
        /// object keeps its defaults. For example, a saved Possibility of 0 loads back as 100.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "71C2330079E4C626",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash,
                });
            else
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash,
                });
            if (ID != 0)
                fs.Write(new FSItem('P')
                {
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "31826FA7165422C5",
                    Value = ID.ToString(),
                });
            
            if (Name_TagID != 0)
                fs.Write(new FSItem('P')
                {
                    Name = "Name",
                    FieldType = "Long",
                    FieldID = "3442330081724F9E",
                    Value = Name_TagID.ToString(),
                });
                
            // A static gender becomes a single item carrying its StaticID. The first time this
            // saver meets a non-static gender, it writes the gender in full under the Gender field
            // ID and records it in fs.ObjSet. Any repeat becomes a 'P' item carrying only the
            // hash, which Load resolves through sr.Objects.
            if (Gender != null) 
                if (Gender.clGender_ObjectID != 0)
                    fs.Write(new FSItem('P')
                    {
        		        Name = "Gender",
        		        ClassID = "718233004D871C5D",
        		        FieldType = "Class",
        		        FieldID = "23C23300848A673D",
                        StaticID = Gender.clGender_ObjectID.ToString(),
                    });
                else
                if (!fs.ObjSet.Contains(Gender.GetHashCode()))
                {
                    fs.ObjSet.Add(Gender.GetHashCode());
                    Gender.Save(fs, "Gender", "23C23300848A673D", ((uint)Gender.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P')
                    {
                        Name = "Gender", 
                        Hash = ((uint)Gender.GetHashCode()).ToString(),
                        ClassID = "718233004D871C5D",
        		        FieldType = "Class",
        		        FieldID = "23C23300848A673D",
                    });
            if (Possibility != 0)
                fs.Write(new FSItem('P')
                {
                    Name = "Possibility",
                    FieldType = "Int",
                    FieldID = "0782F9D240D40D00",
                    Value = Possibility.ToString(),
                });
    
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                    Load(fs);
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
        /// Reads items until the stream ends or an 'E' item arrives, which closes this object.
        /// Items are dispatched by FieldID, and unknown IDs are passed over. A known ID with an
        /// unexpected field type makes the loader skip items up to the 'E' carrying that ID, so a
        /// nested block stored under it is consumed whole.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var item = sr.Read();
    
                if (item.Mode == 'E') return;
    
                if (item.FieldID == "31826FA7165422C5")
                {
                    FSItem t = item;
                    if (item.FieldType == "Long")
                    {
                        // An end item carrying this field's ID closes a block that was skipped,
                        // and holds no value.
                        if( (t.Mode == 'E') && (t.FieldID == "31826FA7165422C5") )
                            continue;
                        
                        ID = t.AsLong();
                    }
                    else
                    if ( (t.Mode != 'E') || ((t.Mode == 'E') && (t.FieldID != "31826FA7165422C5")) )
                    {
                        do
                     	{
                     	    t = sr.Read();
                            if( (t.Mode == 'E') && (t.FieldID == "31826FA7165422C5") )
                                break;
                        } while (!sr.EndFile);
                    }
                }
                else if (item.FieldID == "3442330081724F9E")
                {
                    FSItem t = item;
                    if (item.FieldType == "Long")
                    {
                        if( (t.Mode == 'E') && (t.FieldID == "3442330081724F9E") )
                            continue;
                        
                        Name_TagID = t.AsLong();
                    }
                    else
                    if ( (t.Mode != 'E') || ((t.Mode == 'E') && (t.FieldID != "3442330081724F9E")) )
                    {
                        do
                     	{
                     	    t = sr.Read();
                            if( (t.Mode == 'E') && (t.FieldID == "3442330081724F9E") )
                                break;
                        } while (!sr.EndFile);
                    }
                }
                else if (item.FieldID == "23C23300848A673D")
                {
                    FSItem t = item;
                    if ((item.FieldType == "Class") && (item.ClassID == "718233004D871C5D"))
                    {
                        if( (t.Mode == 'E') && (t.FieldID == "23C23300848A673D") )
                              continue;
                        
                        long objectLoadStaticID = 0;
                        uint readHash = 0;
                        clGender r = null;
        			    // The gender is resolved in this order: a static ID registered in
        			    // StaticObjects, then a hash already loaded by this loader, then, unless
        			    // the item is a bare 'P' reference, a new clGender that reads its own
        			    // nested items. A 'P' reference with an unknown hash leaves Gender null.
        			    if (!String.IsNullOrEmpty(t.StaticID) && t.StaticID != "0")
                            Int64.TryParse(t.StaticID, out objectLoadStaticID);
                        
                        if (objectLoadStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objectLoadStaticID))
                            r = (clGender)ClassCreator.StaticObjects[objectLoadStaticID];
                        else
                        {
                            if (!String.IsNullOrEmpty(t.Hash) && t.Hash != "0")
                            	UInt32.TryParse(t.Hash, out readHash);
                            
                            if (readHash != 0 && sr.Exists(readHash))
                                r = (clGender)sr.Objects[readHash];
                            else
                            if (t.Mode != 'P')
                            {
                                r = new clGender();
                                // Registered under its hash before r.Load runs, so references to
                                // the same hash met during or after its load share this instance.
                                if (readHash != 0)
                                    sr.Objects[readHash] = r;
                                r.Load(sr);
                            }
                        }
                        
                        Gender = r;
                    }
                    else
                    if ( (t.Mode != 'E') || ((t.Mode == 'E') && (t.FieldID != "23C23300848A673D")) )
                    {
                        do
                     	{
                     	    t = sr.Read();
                            if( (t.Mode == 'E') && (t.FieldID == "23C23300848A673D") )
                                break;
                        } while (!sr.EndFile);
                    }
                }
                else if (item.FieldID == "0782F9D240D40D00")
                {
                    FSItem t = item;
                    if (item.FieldType == "Int")
                    {
                        // An end item for this ID carries no value and leaves Possibility
                        // unchanged.
                        if( (t.Mode != 'E') || ((t.Mode == 'E') && (t.FieldID != "0782F9D240D40D00")) )
                            Possibility = t.AsInt();
                    }
                    else
                    if ( (t.Mode != 'E') || ((t.Mode == 'E') && (t.FieldID != "0782F9D240D40D00")) )
                    {
                        do
                     	{
                     	    t = sr.Read();
                            if( (t.Mode == 'E') && (t.FieldID == "0782F9D240D40D00") )
                                break;
                        } while (!sr.EndFile);
                    }
                }
            }
        }
    
        public override void LoadMod(string data)
        {
            // Parses the text and finds the "clCharacterName" object. Fields are applied only when
            // that object has at least one field, and the parsed tree is freed in the finally
            // block even when applying throws.
            using (GStringReader sr = new GStringReader(data))
            	if (sr.RootObject != null)
    			{
    				var item = sr.RootObject.ReadObject("clCharacterName");
    				try
    				{
    					if (item != null && item.Fields != null && item.Fields.Count > 0)
    						LoadMod(item);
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
    
        /// <summary>
        /// Overlays only the keys that are present; any absent key keeps its current value.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
                if (sr == null) return;
    
                long staticID = 0;
                ReadItem rdItem = null;
                
                if (sr.Exists("ID"))
                    ID = sr.ReadInt64("ID");
                if (sr.Exists("Name"))
                    Name_TagID = sr.ReadInt64("Name");
                if (sr.Exists("Gender"))
    			{
    				rdItem = sr.ReadObject("Gender");
    				if (rdItem != null)
    				{
    				    if (rdItem.Exists("ValueID"))
    				    {
    				        staticID = rdItem.ReadInt64("ValueID");
    				        // A gender given by ValueID is looked up in AllStaticObjects. An ID of
    				        // zero or an unknown ID leaves Gender unchanged.
    				        if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
    				            Gender = (clGender)ClassCreator.AllStaticObjects[staticID];
    				    }
    				    else
        					Gender.LoadMod(sr);
    				}
    			}
                if (sr.Exists("Possibility"))
                    Possibility = sr.ReadInt32("Possibility");
    
        }
        
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            	if (sr.RootObject != null)
    			{
    				var item = sr.RootObject.ReadObject("clCharacterName");
    				try
    				{
    					if (item != null && item.Fields != null && item.Fields.Count > 0)
    						InitMod(item);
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
    
        /// <summary>
        /// Only the gender can change here, and only through a registered static ValueID; ID, name
        /// tag and Possibility are not touched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
                if (sr == null) return;
    
                long staticID = 0;
                ReadItem rdItem = null;
                
    
                if (sr.Exists("Gender"))
    			{
    				rdItem = sr.ReadObject("Gender");
    				if (rdItem != null)
    				{
    				    if (rdItem.Exists("ValueID"))
    				    {
    				        staticID = rdItem.ReadInt64("ValueID");
    				        if (staticID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticID))
    				            Gender = (clGender)ClassCreator.AllStaticObjects[staticID];
    				    }
    				}
    			}
    
        }
    
        public override string Serialize(string tag_name)
        {
    		// An empty tag name falls back to the class name, and the same default applies in the
    		// writer overload and in Deserialize.
    		if (tag_name == "") tag_name = "clCharacterName";
    		
            using (GStringWriter sw = new GStringWriter())
            {
    			Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
    
        public override void Serialize(GStringWriter sw, string tag_name)
        {
    		if (tag_name == "") tag_name = "clCharacterName";
    
    		if (sw == null)
                sw = new GStringWriter();
    
            sw.WriteObject(tag_name);
    
    		// Deserialize checks this ClassID before reading any fields. Data carrying another
    		// ClassID yields a new, unfilled instance rather than null.
    		sw.WriteField("ClassID", 8197170348905776678);
            sw.WriteField(nameof(ID), ID);
            sw.WriteField(nameof(Name), Name_TagID);
            if (Gender != null)
            {
                // A static gender is written as a single ".ObjectID" field. Otherwise ".Hash" is
                // always written, and the full nested object is added only the first time this
                // writer's ObjSet meets that hash.
                if (Gender.clGender_ObjectID != 0)
                    sw.WriteField(nameof(Gender) + ".ObjectID", Gender.clGender_ObjectID);
                else
                {
        			sw.WriteField(nameof(Gender) + ".Hash", Gender.GetHashCode());
                    if (!sw.ObjSet.Contains(Gender.GetHashCode()))
        			{
                        Gender.Serialize(sw, nameof(Gender));
        				sw.ObjSet.Add(Gender.GetHashCode());
            		}
                }
            }
            sw.WriteField(nameof(Possibility), Possibility);
    
            sw.WriteEndObject(tag_name);
        }
    
        /// <summary>
        /// Returns null when the text has no root object, or when the tagged object is missing or
        /// has no fields.
        /// </summary>
        public static clCharacterName Deserialize(string data, string tag_name, bool isStatic = false)
        {
    		if (tag_name == "") tag_name = "clCharacterName";
    
            using (GStringReader sr = new GStringReader(data))
            	if (sr.RootObject != null)
    			{
    				var item = sr.RootObject.ReadObject(tag_name);
    				try
    				{
    					if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                    	    var res = new clCharacterName();
    						if (item.ReadInt64("ClassID") == 8197170348905776678)
                                res.Deserialize(item, isStatic);
                            return res;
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
            return null;
        }
    
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Reset first, so text without any gender keys leaves Gender null rather than keeping
            // an earlier value.
            Gender = null;
            if (sr != null)
            {
                int readHash = 0;
                long staticID = 0;
                    
                // With isStatic set, the object registers itself in AllStaticObjects under its
                // StaticObjectID. An ID already present keeps its first owner, and zero is never
                // registered.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    clCharacterName_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (clCharacterName_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCharacterName_ObjectID))
                        ClassCreator.AllStaticObjects[clCharacterName_ObjectID] = this;
                }

                ID = sr.ReadInt64(nameof(ID));
                Name_TagID = sr.ReadInt64(nameof(Name));
                    // A ".ObjectID" key wins over ".Hash" and the nested object. It is looked up
                    // in StaticObjects, and an unknown ID leaves Gender null.
                    if (sr.Exists($"{nameof(Gender)}.ObjectID"))
                    {
                        staticID = sr.ReadInt64($"{nameof(Gender)}.ObjectID");
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            Gender = (clGender)ClassCreator.StaticObjects[staticID];
                    }
                    else
                    if (sr.Exists(nameof(Gender)) || sr.Exists($"{nameof(Gender)}.Hash"))
                    {
                        readHash = sr.ReadInt32($"{nameof(Gender)}.Hash");
                        // The hash table lives on the shared StringReader, so a gender already
                        // built elsewhere in the same text is reused.
                        if (readHash != 0 && sr.StringReader.Exists(readHash))
                            Gender = (clGender)sr.StringReader.Objects[readHash];
                        else
                        {
                            Gender = new clGender();
                            ReadItem i = sr.ReadObject(nameof(Gender));
                            Gender.Deserialize(i, isStatic);
                            // Cached after its fields are read, so later ".Hash" references in the
                            // same text resolve to this instance; a zero hash is never cached.
                            if (readHash != 0)
                                sr.StringReader.Objects[readHash] = Gender;
                        }
                    }
        	    Possibility = sr.ReadInt32(nameof(Possibility));
            }
        } 
    }
}
