using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO;


namespace LogicEngine
{
/// <summary>
/// Complex spawn rule.
/// </summary>
public class ComplexSpawnRule : IPackable, IClonable
{

    /// <summary>
    /// The object created call back.
    /// </summary>
    public static Action<ComplexSpawnRule> OnObjectCreated;

    /// <summary>
    /// The pack number.
    /// </summary>
    public int Pack_Num;
    /// <summary>
    /// The pack ID.
    /// </summary>
    public long Pack_ID;
    /// <summary>
    /// The prototype object.
    /// </summary>
    public ComplexSpawnRule PrototypeObject;
    /// <summary>
    /// The static_ object I.
    /// </summary>
    public long ComplexSpawnRule_ObjectID;
    /// <summary>
    /// Gets or sets the name of the editor object.
    /// </summary>
    /// <value>The name of the editor object.</value>
    public string EditorObjectName { get; set; }

    /// <summary>
    /// Gets the static_ object I.
    /// </summary>
    /// <value>The static_ object I.</value>
    public long Static_ObjectID{ get { return ComplexSpawnRule_ObjectID; } }

    private static Dictionary<string,DReadComplexSpawnRuleField> ReadField;
    private delegate void DReadComplexSpawnRuleField(GBufferReader br,ComplexSpawnRule obj);
    /// <summary>
    /// The static constructor maps both the id hash and the name hash of each field to the same
    /// reader. Version-safe loading can then find a field by either one. The hash arguments must
    /// stay the same as those used in SerializeBinVersionSafe.
    /// </summary>
    static ComplexSpawnRule(){
        ReadField = new Dictionary<string, DReadComplexSpawnRuleField>();
        ReadField[Utils.GetHash("RollChance","int")] 
        = ReadField[Utils.GetHash(8635224532879298689L,1L)] 
        = delegate(GBufferReader br,ComplexSpawnRule obj) //RollChance
        {
            obj.RollChance = br.ReadInt32(); 
        };

        ReadField[Utils.GetHash("SpawnRules","SpawnRuleList")] 
        = ReadField[Utils.GetHash(8632638694098688187L,9137778078897018874L)] 
        = delegate(GBufferReader br,ComplexSpawnRule obj) //SpawnRules
        {
            // Link marker values: -1 means null, -2 means a static object id follows, and any
            // other value is a per-stream object hash. That hash is either already read (a shared
            // reference) or followed by a class name and the object body.
            int hash_link = 0;
            hash_link = br.ReadInt32();        
            if(hash_link == -1)
            {
                obj.SpawnRules = null;
                return;
            }else if(hash_link == -2)
            {
                long objectID = br.ReadInt64();
                // An id that is zero or not registered leaves SpawnRules null rather than failing
                // the load.
                if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                {
                    obj.SpawnRules = (SpawnRuleList)ClassCreator.StaticObjects[objectID];
                    return;
                }
                obj.SpawnRules = null;
                return;
            }
            if(br.ContainReadObject(hash_link))
            {
                obj.SpawnRules = (SpawnRuleList)br.GetReadObject(hash_link);
            }else
            {
                obj.SpawnRules = (ClassCreator.Create(br.ReadString()) as SpawnRuleList);
                if(obj.SpawnRules != null)
                {
                    // The object is registered before its body is read, so a cycle that points
                    // back to it resolves to this same instance and does not recurse forever.
                    br.AddToReadObject(hash_link, obj.SpawnRules);
                    obj.SpawnRules.DeserializeBinVersionSafe(br);      
                }
            }
        };


    }
    private int hashID = 0;
    /// <summary>
    /// Gets the hash I.
    /// </summary>
    /// <value>The hash I.</value>
    public int HashID
    {
        get
        {
            // A zero hash is lazily replaced with a fresh one. Interlocked.Exchange makes the
            // write atomic, but two racing readers can still each assign a different hash.
            if(hashID == 0)
                System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
            return hashID;
        }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="LogicEngine.ComplexSpawnRule"/> class.
    /// </summary>
    public ComplexSpawnRule()
    {
        // Each instance gets its own hash up front. Binary writers use it as the link key that
        // shares one referenced object across a stream.
        hashID = ClassCreator.NewHash;
        if(OnObjectCreated != null)
            OnObjectCreated(this);

    }

    /// <summary>
    /// Gets the field list.
    /// </summary>
    /// <returns>The field list.</returns>
    /// <param name="goInDeep">If set to <c>true</c> go in deep.</param>
    public virtual void GetFieldList(List<object> list, bool goInDeep = false)
    {
    }

    /// <summary>
    /// Gets the ability field list.
    /// </summary>
    /// <returns>The ability field list.</returns>
    /// <param name="goInDeep">If set to <c>true</c> go in deep.</param>
    public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
    {
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="LogicEngine.ComplexSpawnRule"/> class.
    /// </summary>
    ~ComplexSpawnRule()
    {
    }

    /// <summary>
    /// Copies from.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void CopyFrom(ComplexSpawnRule obj)
    {
        if(obj == null)
            return;
        RollChance = obj.RollChance;
        // This is a shallow copy: both instances end up pointing at the same SpawnRuleList.
        SpawnRules = obj.SpawnRules;


    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LogicEngine.ComplexSpawnRule"/> class.
    /// </summary>
    /// <param name="obj">Object.</param>
    public ComplexSpawnRule(ComplexSpawnRule obj)
    {
        if(obj == null)
            return;
        RollChance = obj.RollChance;
        if(obj.SpawnRules != null)
        {
            // Both branches share the reference, so a clone and its source always point to the
            // same SpawnRuleList, static or not.
            if(ClassCreator.StaticObjects.ContainsKey(obj.SpawnRules.Static_ObjectID))
            {
                SpawnRules = obj.SpawnRules;
            }else
            {
                SpawnRules = obj.SpawnRules;
            }
        }else
        {
            SpawnRules = null;
        }


    }

    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void Clear()
    {
        RollChance = 0;
        // This clears the list in place, which also affects every other rule that shares this
        // list.
        if(SpawnRules != null)
            SpawnRules.Clear();

    }

    /// <summary>
    /// Clone this instance.
    /// </summary>
    public ComplexSpawnRule Clone()
    {
        return new ComplexSpawnRule(this);
    }

    /// <summary>
    /// Clones the object.
    /// </summary>
    /// <returns>The object.</returns>
    public object CloneObject()
    {
        return new ComplexSpawnRule(this);

    }

    /// <summary>
    /// The roll chance.
    /// </summary>
    public int RollChance;
    /// <summary>
    /// The spawn rules.
    /// </summary>
    public SpawnRuleList SpawnRules;


    #region PackObject
    /// <summary>
    /// Packs the object.
    /// </summary>
    /// <returns>The object.</returns>
    public List<Dictionary<string,object>> PackObject()
    {
        List<Dictionary<string,object>> packList = new List<Dictionary<string,object>>();
        // Any value that differs between pack calls works as the pack id; ClassCreator.NewPackID
        // gives each call a new one. Objects whose Pack_ID equals it are treated as already in
        // this pack.
        long packID = ClassCreator.NewPackID();
        Pack(packList, packID);
        return packList;
    }
    /// <summary>
    /// Pack the specified packList and packID.
    /// </summary>
    /// <param name="packList">Pack list.</param>
    /// <param name="packID">Pack I.</param>
    public object Pack(List<Dictionary<string,object>> packList, long packID)
    {

        string className = this.GetType().Name;
        // A registered static object is packed as a reference "ClassName#id" rather than as data,
        // so unpacking resolves it back to the shared instance.
        if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
        {
            //	*** STATIC OBJECT ***
            return className + "#" + Static_ObjectID;
        }
        // The object is already in this pack, so it returns a back-reference to its index. This
        // prevents duplicates and endless recursion on cycles.
        if(this.Pack_ID == packID)    //object allready packed
        {
            return className + "#" + this.Pack_Num;
        }

        Dictionary<string,object> objDict = new Dictionary<string,object>();
        // The dictionary is added before its children are packed, so its index is known if a child
        // refers back to it.
        int num = Global.AddItem(packList, objDict);
        Pack_ID = packID;
        Pack_Num = num;
        objDict["Pack_Num"] = num;
        // A zero RollChance is left out. On unpack a missing key keeps the default 0, so nothing
        // is lost.
        if(RollChance != (int)0)
            objDict["RollChance"] = this.RollChance;
        if (this.SpawnRules != null)
        {
            objDict["SpawnRules"] = this.SpawnRules.Pack(packList, packID);
        }
        return className + "#" + num;
    }
    /// <summary>
    /// Uns the pack object.
    /// </summary>
    /// <returns>The pack object.</returns>
    /// <param name="packList">Pack list.</param>
    public static ComplexSpawnRule UnPackObject(List<Dictionary<string,object>> packList)
    {
        if (packList != null && packList.Count > 0 && packList[0] != null)
        {

            Dictionary<int,object> objList = new Dictionary<int,object>();
            return (ComplexSpawnRule)(UnPack(packList, 0, objList));
        }
        return null;
    }

    /// <summary>
    /// Uns the pack object.
    /// </summary>
    /// <returns>The pack object.</returns>
    /// <param name="packList">Pack list.</param>
    /// <param name="id">Identifier.</param>
    public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int,object> objList)
    {

        // Ids with high bits set are static object ids, and small ids are pack-list indexes. For
        // example, id 3 means packList[3]. An unknown static id returns null.
        if((id >> 32) != 0)
        {
            if(ClassCreator.StaticObjects.ContainsKey(id))
                return ClassCreator.StaticObjects[id];
        }else
        {
            int num = (int)id;
            object obj;
            if(objList.TryGetValue(num, out obj))
            {
                return obj;
            }
            if (num < packList.Count)
            {
                Dictionary<string,object> objDict = packList[num];



                ComplexSpawnRule newObj = new ComplexSpawnRule();
                // The new object is registered before its fields are read, so cyclic references
                // back to index num return this instance.
                objList[num] = newObj;
                if(objDict.TryGetValue("Pack_Num", out obj))
                    newObj.Pack_Num = System.Convert.ToInt32(obj);
                if(objDict.TryGetValue("RollChance", out obj))
                    newObj.RollChance = System.Convert.ToInt32(obj);
                if(objDict.TryGetValue("SpawnRules", out obj))
                    newObj.SpawnRules = (SpawnRuleList)ClassCreator.UnPack(obj, packList , objList);
                return newObj;
            }
        }
        return null;

    }

    #endregion PackObject



    #region Binary Serialization

    /// <summary>
    /// Serializes to bin file.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void SerializeToBinFile(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBin());
    }
    /// <summary>
    /// Serializes to bin file zip.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void SerializeToBinFileZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    /// <summary>
    /// Serializes the bin.
    /// </summary>
    /// <returns>The bin.</returns>
    public byte[] SerializeBin()
    {
        using(GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            // SerializeBin returns raw bytes, while SerializeBinZip compresses its output.
            return (bw.ToArray());
        }
    }
    /// <summary>
    /// Serializes the bin zip.
    /// </summary>
    /// <returns>The bin zip.</returns>
    public byte[] SerializeBinZip()
    {
        using(GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
    /// <summary>
    /// Serializes the bin.
    /// </summary>
    public void SerializeBin(GBufferWriter bw)
    {

        bw.Write("ComplexSpawnRule");
        bw.Write(this.RollChance);
        // The link encoding must match the reader in DeserializeBin and in the SpawnRules field
        // delegate: -1 for null, -2 plus a 64-bit id for statics, otherwise HashID.
        if(this.SpawnRules == null)
        {
            bw.Write((int)-1);
        }else if(this.SpawnRules.Static_ObjectID != 0)
        {
            bw.Write((Int32)(-2));
            bw.Write((Int64)this.SpawnRules.Static_ObjectID);
        }else
        {
            int hash_link = this.SpawnRules.HashID;
            bw.Write(hash_link);
            // Only the first occurrence of a shared list within one writer writes its body. Later
            // occurrences write just the hash link.
            if(!bw.ContainSavedObject(hash_link))
            {
                bw.AddToSaveObject(hash_link);
                // The nested list is written with SerializeBinVersionSafe, because both binary
                // readers read the nested body with DeserializeBinVersionSafe.
                this.SpawnRules.SerializeBinVersionSafe(bw);
            }
        }
    }

    /// <summary>
    /// Serializes to bin file version safe.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void SerializeToBinFileVersionSafe(string fileName)
    {
        File.WriteAllBytes(fileName, SerializeBinVersionSafe());
    }
    /// <summary>
    /// Serializes to bin file version safe zip.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void SerializeToBinFileVersionSafeZip(string fileName)
    {
        File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
    }
    /// <summary>
    /// Serializes the bin version safe.
    /// </summary>
    /// <returns>The bin version safe.</returns>
    public byte[] SerializeBinVersionSafe()
    {
        using(GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return (bw.ToArray());
        }
    }
    /// <summary>
    /// Serializes the bin version safe zip.
    /// </summary>
    /// <returns>The bin version safe zip.</returns>
    public byte[] SerializeBinVersionSafeZip()
    {
        using(GBufferWriter bw = new GBufferWriter())
        {
            SerializeBinVersionSafe(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
    /// <summary>
    /// Serializes the bin version safe.
    /// </summary>
    public void SerializeBinVersionSafe(GBufferWriter bw)
    {
        bw.Write("ComplexSpawnRule");
        // This is the field count the reader loops over. It must equal the number of field records
        // written below, or reads will get out of step.
        bw.Write(2);
        
        
        
        bw.Write(Utils.GetHash(8635224532879298689L, 1L));//RollChance
        bw.Write(Utils.GetHash("RollChance","int"));//Name
        // Write a placeholder where the end position goes, write the value, then go back and
        // overwrite the placeholder with the real end position. Readers use it to skip the field.
        // This back-patch only works because the slot stays four bytes wide.
        int distPoint = bw.Position;
        bw.Write(distPoint);
        bw.Write(this.RollChance);
        int endFieldPos = bw.Position;
        bw.Position = distPoint;
        bw.Write(endFieldPos);
        bw.Position = endFieldPos;
        
        
        
        bw.Write(Utils.GetHash(8632638694098688187L, 9137778078897018874L));//SpawnRules
        bw.Write(Utils.GetHash("SpawnRules","SpawnRuleList"));//Name
        distPoint = bw.Position;
        bw.Write(distPoint);
        if(this.SpawnRules == null)
        {
            bw.Write((int)-1);
        }else if(this.SpawnRules.Static_ObjectID != 0)
        {
            bw.Write((Int32)(-2));
            bw.Write((Int64)this.SpawnRules.Static_ObjectID);
        }else
        {
            int hash_link = this.SpawnRules.HashID;
            bw.Write(hash_link);
            if(!bw.ContainSavedObject(hash_link))
            {
                bw.AddToSaveObject(hash_link);
                this.SpawnRules.SerializeBinVersionSafe(bw);
            }
        }
        // Back-patch the end position of the SpawnRules field. When a nested list is written
        // inline, this spans the whole nested record.
        endFieldPos = bw.Position;
        bw.Position = distPoint;
        bw.Write(endFieldPos);
        bw.Position = endFieldPos;


    }


    /// <summary>
    /// Deserializes from bin file.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void DeserializeFromBinFile(string fileName)
    {
        if(File.Exists(fileName))
        {
            DeserializeBin(File.ReadAllBytes(fileName));
        }
    }
    /// <summary>
    /// Deserializes from bin file zip.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void DeserializeFromBinFileZip(string fileName)
    {
        if(File.Exists(fileName))
        {
            DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }
    /// <summary>
    /// Deserializes the bin.
    /// </summary>
    /// <param name="data">Data.</param>
    public void DeserializeBin(byte[] data)
    {
        using(GBufferReader br = new GBufferReader(data,0))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Deserializes the bin zip.
    /// </summary>
    /// <param name="data">Data.</param>
    public void DeserializeBinZip(byte[] data)
    {
        using(GBufferReader br = new GBufferReader(Utils.DecompressData(data),0))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Deserializes the bin.
    /// </summary>
    /// <param name="br">The red component.</param>
    public void DeserializeBin(GBufferReader br)
    {
        int hash_link = 0;
        // The plain reader expects the class name to be consumed already. Unlike the version-safe
        // path, fields must come in exactly the written order: RollChance, then the link.
        RollChance = br.ReadInt32();        
        hash_link = br.ReadInt32();        
        if(hash_link == -1)
        {
            SpawnRules = null;
            return;
        }else if(hash_link == -2)
        {
            long objectID = br.ReadInt64();
            if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
            {
                SpawnRules = (SpawnRuleList)ClassCreator.StaticObjects[objectID];
                return;
            }
            SpawnRules = null;
            return;
        }
        if(br.ContainReadObject(hash_link))
        {
            SpawnRules = (SpawnRuleList)br.GetReadObject(hash_link);
        }else
        {
            SpawnRules = (ClassCreator.Create(br.ReadString()) as SpawnRuleList);
            if(SpawnRules != null)
            {
                br.AddToReadObject(hash_link, SpawnRules);
                SpawnRules.DeserializeBinVersionSafe(br);
            }
        }
    }


    /// <summary>
    /// Deserializes the object.
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="data">Data.</param>
    public static ComplexSpawnRule DeserializeObject(byte[] data)
    {
        using(GBufferReader br = new GBufferReader(data,0))
        {
            br.ReadString();
            return DeserializeObject(br);
        }
    }
    /// <summary>
    /// Deserializes the object.
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="br">The red component.</param>
    public static ComplexSpawnRule DeserializeObject(GBufferReader br)
    {
        ComplexSpawnRule retObj = new ComplexSpawnRule();
        retObj.DeserializeBin(br);
        return retObj;
    }


    /// <summary>
    /// Deserializes the bin version safe.
    /// </summary>
    /// <param name="br">The red component.</param>
    public bool DeserializeBinVersionSafe(GBufferReader br)
    {
        bool retVal = true;
        try
        {
            // Any exception stops the read and returns false. Fields read before the failure keep
            // their new values, so the object may be only partly updated.
            int countField = br.ReadInt32();
            for(int i=0;i < countField;i++)
            {
                DeserializeFieldVersionSafe(br);
            }
        }catch(Exception exc)
        {
            retVal = false;
            Error.AddError(exc.Message, "");
        }
        return retVal;
    }

    /// <summary>
    /// Reads one field record written by SerializeBinVersionSafe: id hash, name hash, then the
    /// stream position where the field ends. An unknown id falls back to the name hash, so a
    /// renamed or retyped field still loads if either hash matches. If neither matches, the reader
    /// jumps to the stored end position, so unknown fields from other layouts are skipped without
    /// breaking the fields after them.
    /// </summary>
    private void DeserializeFieldVersionSafe(GBufferReader br)
    {
        string hashID = br.ReadString();        
        string hashName = br.ReadString();        
        int fieldSize = br.ReadInt32();
        DReadComplexSpawnRuleField func;
        if(ReadField.TryGetValue(hashID,out func))
        {
            func(br, this);
            return;
        }
        Error.AddError("DeserializeBinVersionSafe: HashID ComplexSpawnRule."+hashName+" not found. Try load by hashName...", "");
        
        if(ReadField.TryGetValue(hashName,out func))
        {
            func(br,this);
            return;
        }
        Error.AddError("DeserializeBinVersionSafe: HashName ComplexSpawnRule."+hashName+" not found. Goto next field.", "");
        // fieldSize holds an absolute end position, not a length, so it is assigned to Position
        // directly.
        br.Position = fieldSize;
    }

    /// <summary>
    /// Deserializes from bin file version safe zip.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if(File.Exists(fileName))
        {
            DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
    }
    /// <summary>
    /// Deserializes from bin file version safe.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if(File.Exists(fileName))
        {
            DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
    }
    /// <summary>
    /// Deserializes the bin version safe.
    /// </summary>
    /// <param name="data">Data.</param>
    public void DeserializeBinVersionSafe(byte[] data)
    {
        using(GBufferReader br = new GBufferReader(data,0))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    /// <summary>
    /// Deserializes the bin version safe zip.
    /// </summary>
    /// <param name="data">Data.</param>
    public void DeserializeBinVersionSafeZip(byte[] data)
    {
        using(GBufferReader br = new GBufferReader(Utils.DecompressData(data),0))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    /// <summary>
    /// Deserializes the object version safe.
    /// </summary>
    /// <returns>The object version safe.</returns>
    /// <param name="data">Data.</param>
    public static ComplexSpawnRule DeserializeObjectVersionSafe(byte[] data)
    {
        using(GBufferReader br = new GBufferReader(data,0))
        {
            br.ReadString();
            return DeserializeObjectVersionSafe(br);
        }
    }
    /// <summary>
    /// Deserializes the object version safe.
    /// </summary>
    /// <returns>The object version safe.</returns>
    /// <param name="br">The red component.</param>
    public static ComplexSpawnRule DeserializeObjectVersionSafe(GBufferReader br)
    {
        ComplexSpawnRule retObj = new ComplexSpawnRule();
        retObj.DeserializeBinVersionSafe(br);
        return retObj;
    }

    #endregion Binary Serialization

    #region Fast Text Serialization

    /// <summary>
    /// Calcs the max size.
    /// </summary>
    /// <param name="pc">Pc.</param>
    public void CalcMaxSize(ProgressCalc pc)
    {
        
        // The object's open and end records each count one step. Scalar fields count one only when
        // non-zero, matching what Save writes.
        pc.MaxValue++;
        
        if (RollChance != 0)
            pc.IncMax(1);
        
        if(SpawnRules != null)
        {
            if(SpawnRules.SpawnRuleList_ObjectID != 0)
            {
                pc.IncMax(1);
            }else if(!pc.ObjSet.Contains(this.SpawnRules.GetHashCode()))
            {
                pc.ObjSet.Add(this.SpawnRules.GetHashCode());
                this.SpawnRules.CalcMaxSize(pc);
            }else
            {
                pc.IncMax(1);
            }
        }

    
        pc.MaxValue++;
    }
    /// <summary>
    /// Save the specified fileName and pc.
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <param name="pc">Pc.</param>
    public void Save(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        byte[] miniDump = null;
        using(FileStringSaver fs = new FileStringSaver(prg))
        {
            // The object hash uses GetHashCode cast to uint. Load matches references to shared
            // objects by this text.
            Save(fs, "ComplexSpawnRule","77CD4B0C6D0B55F0", ((uint)this.GetHashCode()).ToString(), "");
            miniDump = fs.ToArray();
        }
        System.IO.File.WriteAllBytes(fileName, miniDump);
    }
    /// <summary>
    /// Saves the string.
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <param name="pc">Pc.</param>
    public void SaveStr(string fileName, ProgressCalc prg = null)
    {
        if (prg != null) CalcMaxSize(prg);
        using(FileStringSaver fs = new FileStringSaver(fileName, prg))
        {
            Save(fs, "ComplexSpawnRule","77CD4B0C6D0B55F0", ((uint)this.GetHashCode()).ToString(), "");
        }
    }
    /// <summary>
    /// Save the specified fileName.
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
    {
        
        {
            if(objID != "")
                fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID="77CD4B0C6D0B55F0", FieldID = objID, KeyValue = key, Hash = objHash});
            else
                fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
        }
        // Zero RollChance is not written, so Load leaves the current value unchanged in that case.
        if (RollChance != 0)
        {
            fs.Write(new FSItem('P') {Name = "RollChance", FieldType = "Int", FieldID = "77D67AF616025081", Value = this.RollChance.ToString()});
        }

        if(SpawnRules != null)
        {
            if(SpawnRules.SpawnRuleList_ObjectID != 0)
            {
                fs.Write(new FSItem('P') {Name = "SpawnRules", ClassID="7ECFE8BFAD0217FA", FieldType = "Class", FieldID = "77CD4B27940B58BB", StaticID = this.SpawnRules.SpawnRuleList_ObjectID.ToString()});
            }else if(!fs.ObjSet.Contains(this.SpawnRules.GetHashCode()))
            {
                fs.ObjSet.Add(this.SpawnRules.GetHashCode());
                this.SpawnRules.Save(fs, "SpawnRules", "77CD4B27940B58BB", ((uint)this.SpawnRules.GetHashCode()).ToString(), "");
            }else
            {
                fs.Write(new FSItem('P') {Name = "SpawnRules", Hash = ((uint)this.SpawnRules.GetHashCode()).ToString(), ClassID="7ECFE8BFAD0217FA", FieldType = "Class", FieldID = "77CD4B27940B58BB"});
            }
        }

        fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
    }
    /// <summary>
    /// Load the specified fileName and pc.
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <param name="pc">Pc.</param>
    public void Load(string fileName, ProgressCalc prg = null)
    {
        if (System.IO.File.Exists(fileName))
        {
            using(FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
            {
                Load(fs);
            }
        }
    }
    /// <summary>
    /// Loads the string.
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <param name="pc">Pc.</param>
    public void LoadStr(string fileName, ProgressCalc prg = null)
    {
        if (System.IO.File.Exists(fileName))
        {
            using(FileStringLoader fs = new FileStringLoader(fileName, prg))
            {
                Load(fs);
            }
        }
    }

    /// <summary>
    /// Fast Read the specified fs.
    /// </summary>
    /// <param name="fs">Fs.</param>
    public void Load(FileStringLoader sr)
    {
        while(!sr.EndFile)
        {
            FSItem item = sr.Read();
            // An 'E' record closes the current object and hands control back to the caller, which
            // stops nested Loads at their own end.
            if(item.Mode == 'E')
                return;
            switch(item.FieldID){
                case "77D67AF616025081":
                    FSItem tmpRollChance = item;
                    if(item.FieldType == "Int")
                    {
                        if(tmpRollChance.Mode != 'E' || tmpRollChance.FieldID != "77D67AF616025081")
                        {
                            this.RollChance = (Int32)(tmpRollChance.AsInt());
                        }
                        continue;
                    }
                    // A field with an unexpected type is skipped by reading ahead to its matching
                    // end record, or to the end of the file.
                    if(tmpRollChance.Mode == 'E' && (tmpRollChance.Mode != 'E' || tmpRollChance.FieldID == "77D67AF616025081")) continue;
                        for(;;)
                        {
                            tmpRollChance = sr.Read();
                            if(tmpRollChance.Mode == 'E' && tmpRollChance.FieldID == "77D67AF616025081")
                                break;
                            if(sr.EndFile) break;
                        }
                    break;
                case "77CD4B27940B58BB":
                    FSItem tmpSpawnRules = item;
                    if(item.FieldType == "Class" && item.ClassID == "7ECFE8BFAD0217FA")
                    {
                        if(tmpSpawnRules.Mode != 'E' || tmpSpawnRules.FieldID != "77CD4B27940B58BB")
                        {
                            long objectID = 0;
                            uint hash_link = 0;
                            SpawnRuleList tmpSpawnRulesObj = null;
                            if(!string.IsNullOrEmpty(tmpSpawnRules.StaticID) && tmpSpawnRules.StaticID != "0")
                                long.TryParse(tmpSpawnRules.StaticID,out objectID);
                            if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                            {
                                tmpSpawnRulesObj = (SpawnRuleList)ClassCreator.StaticObjects[objectID];
                            }else
                            {
                                if(!string.IsNullOrEmpty(tmpSpawnRules.Hash) && tmpSpawnRules.Hash != "0")
                                    uint.TryParse(tmpSpawnRules.Hash,out hash_link);
                                if(hash_link != 0 && sr.Exists(hash_link))
                                {
                                    tmpSpawnRulesObj = (SpawnRuleList)sr.Objects[hash_link];
                                }else if(tmpSpawnRules.Mode != 'P')
                                {
                                    tmpSpawnRulesObj = new SpawnRuleList();
                                    if(hash_link != 0)
                                        sr.Objects[hash_link] = tmpSpawnRulesObj;
                                    tmpSpawnRulesObj.Load(sr);
                                }
                            }
                            this.SpawnRules = tmpSpawnRulesObj;
                        }
                        continue;
                    }
                    // A SpawnRules record with an unexpected type or class is skipped up to its
                    // matching end record.
                    if((tmpSpawnRules.Mode != 'E') || (tmpSpawnRules.Mode == 'E' && tmpSpawnRules.FieldID != "77CD4B27940B58BB")) 
                        for(;;)
                        {
                            tmpSpawnRules = sr.Read();
                            if(tmpSpawnRules.Mode == 'E' && tmpSpawnRules.FieldID == "77CD4B27940B58BB")
                                break;
                            if(sr.EndFile) break;
                        }
                    break;
            }
        }
    }

    /// <summary>
    /// Loads the mod.
    /// </summary>
    /// <param name="data">Data.</param>
    public void LoadMod(string data)
    {
        using(GStringReader sr = new GStringReader(data))
        {
            if(sr.RootObject != null)
            {
                ReadItem fsObj = sr.RootObject.ReadObject("ComplexSpawnRule");
                try
                {
                    if (fsObj != null && fsObj.Fields != null && fsObj.Fields.Count > 0)
                    {
                        LoadMod(fsObj);
                    }
                }catch(Exception exc)
                {
                    // Rethrowing with "throw exc" resets the stack trace. The finally block still
                    // frees the root object.
                    throw exc;
                }finally
                {
                    sr.RootObject.Free();
                }
            }
        }
    }

    /// <summary>
    /// Loads the mod.
    /// </summary>
    /// <param name="fs">Fs.</param>
    public void LoadMod(ReadItem sr)
    {
        // Only fields present in the mod data are changed; the rest keep their current values. A
        // ValueID swaps in a shared static list from AllStaticObjects.
        if (sr == null) return;
        long static_ID = 0;
        ReadItem obj_sr = null;

        if (sr.Exists("RollChance"))
            this.RollChance = sr.ReadInt32("RollChance");
        if (sr.Exists("SpawnRules"))
        {
            obj_sr = sr.ReadObject("SpawnRules");
            if (obj_sr != null)
            {
                if (obj_sr.Exists("ValueID"))
                {
                    static_ID = obj_sr.ReadInt64("ValueID");
                    if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID))
                    {
                        this.SpawnRules = (SpawnRuleList)ClassCreator.AllStaticObjects[static_ID];
                    }
                }
                else
                {
                        // A missing list is created before the nested item is applied to it.
                        if (this.SpawnRules == null)
                            this.SpawnRules = new SpawnRuleList();
                        this.SpawnRules.LoadMod(obj_sr);
                }
            }
        }
    }

    /// <summary>
    /// Inits the mod.
    /// </summary>
    /// <param name="data">Data.</param>
    public void InitMod(string data)
    {
        using(GStringReader sr = new GStringReader(data))
        {
            if(sr.RootObject != null)
            {
                ReadItem fsObj = sr.RootObject.ReadObject("ComplexSpawnRule");
                try
                {
                    if (fsObj != null && fsObj.Fields != null && fsObj.Fields.Count > 0)
                    {
                        InitMod(fsObj);
                    }
                }catch(Exception exc)
                {
                    throw exc;
                }finally
                {
                    sr.RootObject.Free();
                }
            }
        }
    }

    /// <summary>
    /// Inits the mod.
    /// </summary>
    /// <param name="fs">Fs.</param>
    public void InitMod(ReadItem sr)
    {
        // InitMod only rebinds SpawnRules to a static object by ValueID. RollChance and inline
        // list data are ignored here.
        if (sr == null) return;
        long static_ID = 0;
        ReadItem obj_sr = null;

if (sr.Exists("SpawnRules"))
{
obj_sr = sr.ReadObject("SpawnRules");if (obj_sr != null)
{
if (obj_sr.Exists("ValueID"))
{
    static_ID = obj_sr.ReadInt64("ValueID");
    if (static_ID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ID))
    {
        this.SpawnRules = (SpawnRuleList)ClassCreator.AllStaticObjects[static_ID];
    }
}
}
}

    }



    /// <summary>
    /// Serialize the specified tag_name.
    /// </summary>
    /// <param name="tag_name">Tag name.</param>
    public string Serialize(string tag_name)
    {
        if (tag_name == "") tag_name = "ComplexSpawnRule";
        using(GStringWriter sw = new GStringWriter())
        {
            Serialize(sw, tag_name);
            return sw.ToString();
        }        
    }
    /// <summary>
    /// Fast Write the specified sw and flag.
    /// </summary>
    /// <param name="sw">Sw.</param>
    public void Serialize(GStringWriter sw, string tag_name)
    {
        if (tag_name == "") tag_name = "ComplexSpawnRule";
        if (sw == null) sw = new GStringWriter();
        sw.WriteObject(tag_name);
        // Deserialize applies fields only when ClassID equals this constant. Otherwise it returns
        // a default-valued object, not null.
        sw.WriteField("ClassID", 0x77CD4B0C6D0B55F0);

        sw.WriteField("RollChance", this.RollChance);
                
        if(this.SpawnRules != null)
        {
            if(this.SpawnRules.SpawnRuleList_ObjectID != 0)
            {
                sw.WriteField("SpawnRules.ObjectID", this.SpawnRules.SpawnRuleList_ObjectID);
            }else
            {
                // The hash is written before the body. The hash is added to ObjSet only after the
                // nested write, so a cycle back to this list would serialize it again.
                sw.WriteField("SpawnRules.Hash", this.SpawnRules.GetHashCode());
                if(!sw.ObjSet.Contains(this.SpawnRules.GetHashCode()))
                {
                    this.SpawnRules.Serialize(sw, "SpawnRules");
                    sw.ObjSet.Add(this.SpawnRules.GetHashCode());
                }
            }
        }

        sw.WriteEndObject(tag_name);
    }

    /// <summary>
    /// Deserialize the specified data.
    /// </summary>
    /// <param name="data">Data.</param>
    public static ComplexSpawnRule Deserialize(string data, string tag_name, bool isStatic = false)
    {
        if (tag_name == "") tag_name = "ComplexSpawnRule";
        using(GStringReader sr = new GStringReader(data))
        {
            if(sr.RootObject != null)
            {
                ReadItem fsObj = sr.RootObject.ReadObject(tag_name);
                try
                {
                    if (fsObj != null && fsObj.Fields != null && fsObj.Fields.Count > 0)
                    {
                        ComplexSpawnRule retObj = new ComplexSpawnRule();
                        if(fsObj.ReadInt64("ClassID") == 0x77CD4B0C6D0B55F0) retObj.Deserialize(fsObj, isStatic);
                        return retObj;
                    }
                }catch(Exception exc)
                {
                    throw exc;
                }finally
                {
                    sr.RootObject.Free();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Fast Read the specified fs.
    /// </summary>
    /// <param name="fs">Fs.</param>
    public void Deserialize(ReadItem sr, bool isStatic = false)
    {


        //***   Fast Read   ***
        SpawnRules = null;

        if (sr != null)
        {
            int hash_link = 0;
            long wasObj_ID = 0;
            // The non-short-circuit & still calls Exists, but the id is taken only when isStatic
            // is true. The first object registered under an id keeps that slot.
            if(sr.Exists("StaticObjectID") & isStatic)
            {
                ComplexSpawnRule_ObjectID = sr.ReadInt64("StaticObjectID");
                if(ComplexSpawnRule_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(ComplexSpawnRule_ObjectID))
                    ClassCreator.AllStaticObjects[ComplexSpawnRule_ObjectID] = this;
            }


            RollChance = sr.ReadInt32("RollChance");

            if (sr.Exists("SpawnRules.ObjectID"))
            {
                wasObj_ID = sr.ReadInt64("SpawnRules.ObjectID");
                // A static id that is not registered leaves SpawnRules null and does not fall back
                // to the hash or inline data.
                if (wasObj_ID != 0 && ClassCreator.StaticObjects.ContainsKey(wasObj_ID))
                {
                    SpawnRules = (SpawnRuleList)ClassCreator.StaticObjects[wasObj_ID];
                    // These returns end Deserialize, which is safe only because SpawnRules is the
                    // last field read.
                    return;
                }
            }
            else if(sr.Exists("SpawnRules") || sr.Exists("SpawnRules.Hash"))
            {
                hash_link = sr.ReadInt32("SpawnRules.Hash");
                if (hash_link != 0 && sr.StringReader.Exists(hash_link))
                {
                    SpawnRules = (SpawnRuleList)sr.StringReader.Objects[hash_link];
                    return;
                }
                // With a hash of zero the nested object is never registered, so each occurrence
                // creates a separate list.
                SpawnRules = new SpawnRuleList();
                ReadItem fsSubObj = sr.ReadObject("SpawnRules");
                SpawnRules.Deserialize(fsSubObj, isStatic);
                if (hash_link != 0)
                    sr.StringReader.Objects[hash_link] = SpawnRules;
            }

        }
    }
        #endregion Fast Text Serialization

}
}
