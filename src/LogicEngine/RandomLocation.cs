/*
 * Keeps a list of ChanceAsset options and rolls one of them as a clLocationType through DM.Roll.
 * Most of the code carries the ID, the Name and Description tag IDs and the option list through
 * several storage forms: a pack list of dictionaries, a compact binary stream, a binary stream
 * with per-field headers, a tagged item stream for Save/Load, and a text tree for
 * Serialize/Deserialize and mod overlays. In each form, an option with a static object ID is
 * stored as a reference to that ID rather than inline. Other options are written once per writer
 * and referenced by a hash or index after that, so shared instances and cycles come back as the
 * same object. The reader for the header-based binary form uses a static table of per-field
 * readers that the static constructor fills.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace LogicEngine
{
    /// <summary>
    /// The three clone methods all go through the copy constructor, so they produce the same kind
    /// of copy.
    /// </summary>
    public class RandomLocation:Asset,IPackable,IClonable
    { 
        /// <summary>
        /// Raised only by the parameterless constructor; the copy constructor does not chain to it,
        /// so clones never raise this hook.
        /// </summary>
        public static Action<RandomLocation> OnObjectCreated;
        /// <summary>
        /// Maps a field key string to the code that reads that field's value.
        /// DeserializeFieldVersionSafe is the only reader of this table.
        /// </summary>
        private static Dictionary<string,DReadRandomLocationField> ReadField=new Dictionary<string,DReadRandomLocationField>();
        /// <summary>
        /// Pack_Num and Pack_ID record this object's index in the pack list and the session ID of
        /// the last Pack call that visited it. A second visit in the same session then returns a
        /// reference instead of adding a duplicate entry.
        /// </summary>
        public int Pack_Num = 0 ;
        public long Pack_ID = 0 ;
        /// <summary>
        /// Exposed as Static_ObjectID. Deserialize sets it only when isStatic is true. When it is
        /// nonzero and registered in ClassCreator.StaticObjects, Pack emits a reference to it
        /// instead of the fields.
        /// </summary>
        public long RandomLocation_ObjectID;
        /// <summary>
        /// The as cast returns null when DM.Roll yields anything other than a clLocationType.
        /// </summary>
        public clLocationType RollLocation()
        {
            return DM.Roll(Options) as clLocationType;
        }
        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID => RandomLocation_ObjectID;
        /// <summary>
        /// Registers each field reader under two keys: one hashed from the field name and type
        /// strings, and one hashed from a pair of numeric constants. SerializeBinVersionSafe writes
        /// the numeric-constant key first and the name key second, and the reader tries them in
        /// that order.
        /// </summary>
        static RandomLocation()
        {
            ReadField[Utils.GetHash("ID","long")]=ReadField[Utils.GetHash(3854986338613201393L, 8L)]=(br,obj)=>{obj.ID=br.ReadInt64();};
            ReadField[Utils.GetHash("Name","long")]=ReadField[Utils.GetHash(8034326776488789977L, 8L)]=(br,obj)=>{obj.Name_TagID=br.ReadInt64();};
            ReadField[Utils.GetHash("Description","long")]=ReadField[Utils.GetHash(1699941084605888104L, 8L)]=(br,obj)=>{obj.Description_TagID=br.ReadInt64();};
            // List format: an int count, where -1 means a null list. Each entry then starts with
            // an int: -1 is a null entry; -2 is followed by a long static ID, which resolves to
            // null when it is 0 or unregistered; any other value is an object key. A key already
            // seen by this reader reuses that instance. Otherwise a class name and a body follow,
            // and the new object is registered under the key before its body is read, so
            // back-references inside the body resolve to it.
            ReadField[Utils.GetHash("Options","List<ChanceAsset>")]=ReadField[Utils.GetHash(2284405490261895805L, 430393513872586483L)]=(br,obj)=>{int _i=0,l2=0;l2=br.ReadInt32();if(l2==-1)
               { obj.Options=null;return;}
              { obj.Options=new List<ChanceAsset>(); for(int i2=0;i2<l2;i2++){ _i=br.ReadInt32();if(_i==-1)
               { obj.Options.Add(null );}
              else if(_i==-2)
               { long _id=br.ReadInt64();if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id))
               { obj.Options.Add((ChanceAsset)ClassCreator.StaticObjects[_id]);}
              else
               { obj.Options.Add(null );}
               }
              else if(br.ContainReadObject(_i))
               { obj.Options.Add((ChanceAsset)br.GetReadObject(_i));}
              else { ChanceAsset newObject = ClassCreator.Create(br.ReadString()) as ChanceAsset;if(newObject!=null) { br.AddToReadObject(_i, newObject); newObject.DeserializeBinVersionSafe(br); } obj.Options.Add(newObject); } } };};
        }
        /// <summary>
        /// Starts as an empty list, but every deserializer can replace it with null, so callers
        /// must handle a null Options.
        /// </summary>
        public List<ChanceAsset> Options = new List<ChanceAsset>();
        public RandomLocation()
        {
            if(OnObjectCreated!=null)
            {
                OnObjectCreated(this);
            };
        }
        /// <summary>
        /// The base call always receives false, whatever goInDeep the caller passes.
        /// </summary>
        public override void GetFieldList(List<object> list,bool goInDeep=false)
        {
            base.GetFieldList(list,false);
        }
        public override void GetAbilityFieldList(List<object> list,bool goInDeep=false)
        {
            base.GetAbilityFieldList(list,goInDeep);
        }
        ~RandomLocation()
        {
        }
        /// <summary>
        /// A shallow copy: the list instance itself is shared, so adding to or clearing Options on
        /// either object affects both. Name and Description are not copied. A null argument leaves
        /// this object unchanged.
        /// </summary>
        public void CopyFrom(RandomLocation obj)
        {
            if(obj==null){return;};
            ID = obj.ID;
            Options = obj.Options;
        }
        /// <summary>
        /// A deep copy with a fresh ID from Uin.NewUIN. Options registered in
        /// ClassCreator.StaticObjects are shared by reference, and all other options are copied
        /// with the ChanceAsset copy constructor. Null entries stay null, and a null list stays
        /// null. A null argument leaves the fields at their initializer values.
        /// </summary>
        public RandomLocation(RandomLocation obj)
        {
            if(obj==null){return;};
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            if(obj.Options!=null)
            { Options = new List<ChanceAsset>(); for(int i0=0;i0<obj.Options.Count;i0++){ if(obj.Options[i0]!=null)
               { if(ClassCreator.StaticObjects.ContainsKey(obj.Options[i0].Static_ObjectID))
               { Options.Add(obj.Options[i0]);}
              else
               { Options.Add(new ChanceAsset(obj.Options[i0]));}
               }
              else
               { Options.Add(null );}
               };}
              else
               { Options = null;}
        }
        /// <summary>
        /// Empties the list in place, so any object sharing this list through CopyFrom sees it
        /// emptied too.
        /// </summary>
        public override void Clear()
        {
            if(Options!=null)
             { Options.Clear();}
            base.Clear();
        }
        public RandomLocation Clone()
        {
            return new RandomLocation(this);
        }
        public object CloneObject()
        {
            return new RandomLocation(this);
        }
        public Asset CloneParent()
        {
            return new RandomLocation(this);
        }
        /// <summary>
        /// The current tick count serves as the session ID. Objects already stamped with a
        /// different ID are therefore packed again rather than treated as already visited.
        /// </summary>
        public override List<Dictionary<string,object>> PackObject()
        {
            List<Dictionary<string,object>> packList=new List<Dictionary<string,object>>();
            long packID=DateTime.Now.Ticks;
            Pack(packList,packID);
            return packList;
        }
        public override object Pack(List<Dictionary<string,object>> packList,long packID)
        {
            string objName = GetType().Name;
            // A registered static object is packed as the reference "TypeName#staticID", and no
            // dictionary is added for it.
            if(Static_ObjectID!=0&&ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)){return objName+"#"+Static_ObjectID;};
            // The session ID and index are stored before any child is packed. A cycle that leads
            // back to this object then receives "TypeName#index" instead of recursing forever.
            if(Pack_ID==packID) {return objName+"#"+Pack_Num;}; Dictionary<string,object> pobj = new Dictionary<string,object>(); int itm=Global.AddItem(packList,pobj); Pack_ID = packID ; Pack_Num=itm;
            pobj["Pack_Num"]=itm;
            pobj["ID"]=ID.ToString();
            // The Name key is written only when the Name property is non-null, but the value
            // stored is the tag ID as a string; Description follows the same rule.
            if(Name!=null)
            {pobj["Name"]=Name_TagID.ToString();}
            if(Description!=null)
            {pobj["Description"]=Description_TagID.ToString();}
            // Each option is stored as whatever its own Pack returns, which is a reference string
            // here. Null entries are kept as null, so list positions are preserved.
            if(Options!=null)
            { List<object> OptionsItemList = new List<object>(); foreach(var _item in Options){ OptionsItemList.Add(_item==null?null: _item .Pack(packList,packID)); } pobj["Options"]=OptionsItemList;}
            return objName+"#"+itm;
        }
        /// <summary>
        /// Treats entry 0 as the root object and starts a fresh index-to-object cache for this
        /// call.
        /// </summary>
        public static RandomLocation UnPackObject(List<Dictionary<string,object>> packList)
        {
            if(packList!=null && packList.Count>0 && packList[0]!=null)
             {
            Dictionary<int,object> objList=new Dictionary<int,object>();
            return UnPack(packList,0,objList) as RandomLocation;
             }
            return null;
        }
        /// <summary>
        /// An id whose upper 32 bits are nonzero is a static object ID and is looked up only in
        /// ClassCreator.StaticObjects. Otherwise its low 32 bits index packList; for example, id 3
        /// reads packList[3]. An out-of-range index or an unregistered static ID returns null.
        /// </summary>
        public static object UnPack(List<Dictionary<string,object>> packList, long id,Dictionary<int,object> objList)
        {
            if((id>>32)!=0) { if(ClassCreator.StaticObjects.ContainsKey(id)){return ClassCreator.StaticObjects[id];}}
             else
              {   
            int x = (int)id;
            object xItem;
            if(objList.TryGetValue(x,out xItem)){return xItem;}
            // The new object is cached under its index before its fields are read, so a cycle that
            // leads back here returns this same instance.
            if(x<packList.Count){ Dictionary<string,object> v = packList[x]; RandomLocation pobj = new RandomLocation(); objList[x] = pobj;
            if(v.TryGetValue("Pack_Num",out xItem)){ pobj.Pack_Num = Convert.ToInt32(xItem); }
            if(v.TryGetValue("ID",out xItem)){ pobj.ID = Convert.ToInt64(xItem); }
            if(v.TryGetValue("Name",out xItem)){ pobj.Name_TagID = Convert.ToInt64(xItem); }
            if(v.TryGetValue("Description",out xItem)){ pobj.Description_TagID = Convert.ToInt64(xItem); }
            // Each stored element is handed to ClassCreator.UnPack, which resolves it with the
            // same packList and cache, so shared options stay shared.
            if(v.TryGetValue("Options",out xItem)){ List<object> ItemList0=(List<object>)xItem; pobj.Options = new List<ChanceAsset>(ItemList0.Count); foreach(var _item in ItemList0){ pobj.Options.Add((ChanceAsset)ClassCreator.UnPack(_item,packList,objList)); }}
            return pobj;
             }
          }
            return null;
        }
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName,SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// The output begins with the type name, which DeserializeBin(byte[]) reads and discards
        /// before reading the fields.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using(GBufferWriter bw=new GBufferWriter()){SerializeBin(bw);return bw.ToArray();}
        }
        public override byte[] SerializeBinZip()
        {
            using(GBufferWriter bw=new GBufferWriter()) {SerializeBin(bw);return Utils.CompressData(bw.ToArray());}
        }
        /// <summary>
        /// Writes the fields in the same order DeserializeBin reads them, with no per-field header,
        /// so the two methods must change together. A non-static option is written as its HashID,
        /// and its body follows only the first time this writer sees that HashID.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write("RandomLocation");
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            if(Options==null){ bw.Write((int)-1);}
             else
              { bw.Write(Options.Count); for(int i0=0;i0<Options.Count;i0++){ if(Options[i0]==null){ bw.Write((int)-1);}
             else{if(Options[i0].Static_ObjectID!=0) { bw.Write((int)-2);bw.Write((long)Options[i0].Static_ObjectID);}
               else {int _hashCode_=Options[i0].HashID;bw.Write((int)_hashCode_);if(!bw.ContainSavedObject(_hashCode_)){ bw.AddToSaveObject(_hashCode_);Options[i0].SerializeBin(bw);} } } };}
        }
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName,SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe()
        {
            using(GBufferWriter bw=new GBufferWriter()){SerializeBinVersionSafe(bw);return bw.ToArray();}
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using(GBufferWriter bw=new GBufferWriter()){SerializeBinVersionSafe(bw);return Utils.CompressData(bw.ToArray());}
        }
        /// <summary>
        /// Layout: the type name, a field count, then for each field a key string, a name/type key
        /// string, an int end position and the value. The reader uses the end position to skip a
        /// field it does not recognise.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        { 
            int p;
            bw.Write("RandomLocation");
            // Must equal the number of fields written below, because DeserializeBinVersionSafe
            // loops exactly this many times.
            bw.Write(4);
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write( Utils.GetHash("ID","long"));
            // The current position is written as a placeholder. After the value is written, the
            // writer seeks back, overwrites the placeholder with the position just past the value,
            // then returns there to continue.
            p=bw.Position;
            bw.Write(p);
            bw.Write(ID);
            int p3=bw.Position;
            bw.Position=p;
            bw.Write(p3);
            bw.Position=p3;
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write( Utils.GetHash("Name","long"));
            p=bw.Position;
            bw.Write(p);
            bw.Write(Name_TagID);
            int p5=bw.Position;
            bw.Position=p;
            bw.Write(p5);
            bw.Position=p5;
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write( Utils.GetHash("Description","long"));
            p=bw.Position;
            bw.Write(p);
            bw.Write(Description_TagID);
            int p7=bw.Position;
            bw.Position=p;
            bw.Write(p7);
            bw.Position=p7;
            bw.Write(Utils.GetHash(2284405490261895805L, 430393513872586483L));
            bw.Write( Utils.GetHash("Options","List<ChanceAsset>"));
            p=bw.Position;
            bw.Write(p);
            if(Options==null){ bw.Write((int)-1);}
             else
              { bw.Write(Options.Count); for(int i0=0;i0<Options.Count;i0++){ if(Options[i0]==null){ bw.Write((int)-1);}
             else{if(Options[i0].Static_ObjectID!=0) { bw.Write((int)-2);bw.Write((long)Options[i0].Static_ObjectID);}
               else {int _hashCode_=Options[i0].HashID;bw.Write((int)_hashCode_);if(!bw.ContainSavedObject(_hashCode_)){ bw.AddToSaveObject(_hashCode_);Options[i0].SerializeBinVersionSafe(bw);} } } };}
            int p9=bw.Position;
            bw.Position=p;
            bw.Write(p9);
            bw.Position=p9;
        }
        public override void DeserializeFromBinFile(string fileName)
        {
            if(File.Exists(fileName)) {DeserializeBin(File.ReadAllBytes(fileName));};
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if(File.Exists(fileName)) {DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));};
        }
        /// <summary>
        /// Skips the leading type name, because DeserializeBin(GBufferReader) expects to start at
        /// the ID.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using(GBufferReader br=new GBufferReader(data,0)) {br.ReadString();DeserializeBin(br);};
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using(GBufferReader br=new GBufferReader(Utils.DecompressData(data),0)) {br.ReadString();DeserializeBin(br);};
        }
        /// <summary>
        /// The reader must be positioned just after the type name. The fields are read in the fixed
        /// order SerializeBin writes them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int _i=0,l1=0;
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
             // Nested options are read with DeserializeBin, so this path works only with data from
             // SerializeBin, not from the header-based format.
             l1=br.ReadInt32();if(l1==-1)
               { Options=null;}
              else
              { Options=new List<ChanceAsset>(); for(int i0=0;i0<l1;i0++){ _i=br.ReadInt32();if(_i==-1)
               { Options.Add(null );}
              else if(_i==-2)
               { long _id=br.ReadInt64();if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id))
               { Options.Add((ChanceAsset)ClassCreator.StaticObjects[_id]);}
              else
               { Options.Add(null );}
               }
              else if(br.ContainReadObject(_i))
               { Options.Add((ChanceAsset)br.GetReadObject(_i));}
              else { ChanceAsset newObject = ClassCreator.Create(br.ReadString()) as ChanceAsset;if(newObject!=null) { br.AddToReadObject(_i, newObject); newObject.DeserializeBin(br); } Options.Add(newObject); } } }
        }
        public static RandomLocation DeserializeObject(byte[] data)
        {
            using(GBufferReader br=new GBufferReader(data,0)) {br.ReadString();return DeserializeObject(br);};
        }
        /// <summary>
        /// Returns a new instance even when the data is short or malformed; errors come only from
        /// the reader itself.
        /// </summary>
        public static RandomLocation DeserializeObject(GBufferReader br)
        {
            RandomLocation _item=new RandomLocation();
            _item.DeserializeBin(br);
            return _item;
        }
        /// <summary>
        /// Expects the reader to be positioned after the type name, at the field count. Any
        /// exception stops the loop, is logged, and makes the method return false, but fields
        /// already read keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res=true;
            try {
            int cnt=br.ReadInt32();;
            for(int i=0;i<cnt;i++){ DeserializeFieldVersionSafe(br); };
            } catch(Exception e){res=false;Error.AddError(e.Message,"");}
            return res;
        }
        /// <summary>
        /// Tries the first key, then the name/type key, logging an error on each miss. If neither
        /// key matches, it seeks to the stored end position, so an unknown field is skipped without
        /// upsetting the fields after it.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string fieldName=br.ReadString();
            string fieldHashName=br.ReadString();
            int fieldEnd=br.ReadInt32();
            if(ReadField.ContainsKey(fieldName)){  ReadField[fieldName](br,this);return;} 
            Error.AddError("DeserializeBinVersionSafe: HashID RandomLocation."+fieldHashName+" not found. Try load by hashName...","");
            if(ReadField.ContainsKey(fieldHashName)){ ReadField[fieldHashName](br,this);return;} 
            Error.AddError("DeserializeBinVersionSafe: HashName RandomLocation."+fieldHashName+" not found. Goto next field.","");
            br.Position=fieldEnd;
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if(File.Exists(fileName)) {DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));};
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if(File.Exists(fileName)) {DeserializeBinVersionSafe(File.ReadAllBytes(fileName));};
        }
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using(GBufferReader br=new GBufferReader(data,0)) {br.ReadString();DeserializeBinVersionSafe(br);};
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using(GBufferReader br=new GBufferReader(Utils.DecompressData(data),0)) {br.ReadString();DeserializeBinVersionSafe(br);};
        }
        public static RandomLocation DeserializeObjectVersionSafe(byte[] data)
        {
            using(GBufferReader br=new GBufferReader(data,0)) {br.ReadString();return DeserializeObjectVersionSafe(br);};
        }
        public static RandomLocation DeserializeObjectVersionSafe(GBufferReader br)
        {
            RandomLocation _item=new RandomLocation();
            _item.DeserializeBinVersionSafe(br);
            return _item;
        }
        private delegate void DReadRandomLocationField(GBufferReader br,RandomLocation obj);
        /// <summary>
        /// Adds the progress steps Save will report, in the same shape: one step each for the
        /// object start and end, one per nonzero scalar, two for the options header and count, one
        /// per entry, and one for the list end. An option saved inline adds its own steps instead,
        /// and ObjSet ensures a repeated instance adds only one step.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue+=1;
            if(ID!=0) { pc.IncMax(1); }
            if(Name_TagID!=0) { pc.IncMax(1); }
            if(Description_TagID!=0) { pc.IncMax(1); }
            if(Options!=null) { pc.IncMax(1);pc.IncMax(1); for(int i0=0;i0<Options.Count;i0++){ if(Options[i0]!=null) { if(Options[i0].ChanceAsset_ObjectID!=0) { pc.IncMax(1); } else if(!pc.ObjSet.Contains(Options[i0].GetHashCode())) { pc.ObjSet.Add(Options[i0].GetHashCode()); Options[i0].CalcMaxSize(pc); }else { pc.IncMax(1); } } else { pc.IncMax(1); } } pc.IncMax(1); }
            pc.MaxValue+=1;
        }
        /// <summary>
        /// CalcMaxSize runs first so the progress maximum is known before writing starts. The items
        /// are built in memory and written to the file in one call.
        /// </summary>
        public override void Save(string fileName,ProgressCalc prg=null)
        {
            if(prg!=null) { CalcMaxSize(prg); }
            byte[] bytes=null;
            using(FileStringSaver fs=new FileStringSaver(prg))
            {
                Save(fs,"RandomLocation","5FB3D6A04203279B",((uint)GetHashCode()).ToString(),"");
                
                bytes=fs.ToArray();
            }
            File.WriteAllBytes(fileName,bytes);
        }
        public override void SaveStr(string fileName,ProgressCalc prg=null)
        {
            if(prg!=null) { CalcMaxSize(prg); }
            using(FileStringSaver fs=new FileStringSaver(fileName,prg))
            {
                Save(fs,"RandomLocation","5FB3D6A04203279B",((uint)GetHashCode()).ToString(),"");
            }
        }
        /// <summary>
        /// Writes an object start item, then one property item per nonzero scalar; zero values are
        /// omitted, so Load leaves those fields unchanged. The options block follows, then the end
        /// item. When objID is empty, the start item carries no class or field ID, which is how
        /// nested options are written.
        /// </summary>
        public override void Save(FileStringSaver fs,string objName,string objID,string objHash,string key="")
        {
            if(objID!=""){fs.Write(new FSItem('O'){Name=objName,FieldType="Class",ClassID="5FB3D6A04203279B",FieldID=objID,KeyValue=key,Hash=objHash});}
            else {fs.Write(new FSItem('O'){Name=objName,KeyValue=key,Hash=objHash});}
            { if(ID!=0){fs.Write(new FSItem('P'){Name="ID",FieldType="Long",FieldID="357FA9A67F0609F1",Value=ID.ToString()});}}
            { if(Name_TagID!=0){fs.Write(new FSItem('P'){Name="Name",FieldType="Long",FieldID="6F7FA9A2B20607D9",Value=Name_TagID.ToString()});}}
            { if(Description_TagID!=0){fs.Write(new FSItem('P'){Name="Description",FieldType="Long",FieldID="17976768E706B668",Value=Description_TagID.ToString()});}}
            { if(Options!=null){fs.Write(new FSItem('O'){Name="Options",FieldID="1FB3D6B0AA032A7D",ListType="List",FieldType="Class",ClassID="05F9109EDC01F6F3",Hash=((uint)Options.GetHashCode()).ToString()});fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=Options.Count.ToString()});
                                    // Each entry is written one of four ways: as a static-ID
                                    // reference; inline with its hash the first time this saver
                                    // sees it; as a hash-only property on later sightings; or with
                                    // Value "null".
                                    for(int i1=0;i1<Options.Count;i1++){ if (Options[i1]!=null){ if(Options[i1].ChanceAsset_ObjectID!=0){fs.Write(new FSItem('P'){Name=$"Options[{i1}]",StaticID=Options[i1].ChanceAsset_ObjectID.ToString()});}
                                             else if(!fs.ObjSet.Contains(Options[i1].GetHashCode())){fs.ObjSet.Add(Options[i1].GetHashCode());Options[i1].Save(fs,$"Options[{i1}]","",((uint)Options[i1].GetHashCode()).ToString(),"");}
                                             else{fs.Write(new FSItem('P'){Name=$"Options[{i1}]",Hash=((uint)Options[i1].GetHashCode()).ToString()});}}
                                             else {fs.Write(new FSItem('P'){Name=$"Options[{i1}]",Value="null"});}};
                                             fs.Write(new FSItem('E'){Name="Options",FieldID="1FB3D6B0AA032A7D"});} }
            fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
        }
        public override void Load(string fileName,ProgressCalc prg=null)
        {
            if(File.Exists(fileName))
            {
                using(FileStringLoader fs=new FileStringLoader(File.ReadAllBytes(fileName),prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName,ProgressCalc prg=null)
        {
            if(File.Exists(fileName))
            {
                using(FileStringLoader fs=new FileStringLoader(fileName,prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until an end item, which closes this object, or until the end of the file,
        /// and dispatches on FieldID. An item whose FieldID matches no case is ignored and the next
        /// one is read.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while(sr.EndFile==false)
            {
                FSItem item=sr.Read();
                if(item.Mode=='E'){return;}
                switch(item.FieldID)
                {
                    case "357FA9A67F0609F1": // ID
                        {
                            { var item1=item;
                            // A field of the expected type is read directly. Any other type is
                            // skipped by reading forward to that field's own end item.
                            if(item.FieldType=="Long"){if(item1.Mode=='E'&&item1.FieldID=="357FA9A67F0609F1"){continue;}ID=item1.AsLong();}
                            else{if(item1.Mode=='E'&&(item1.Mode!='E'||item1.FieldID=="357FA9A67F0609F1")){continue;}for(;;){item1=sr.Read();if((item1.Mode=='E' && item1.FieldID=="357FA9A67F0609F1")||sr.EndFile){break;}}} };
                            continue;
                        }
                    case "6F7FA9A2B20607D9": // Name
                        {
                            { var item1=item;
                            if(item.FieldType=="Long"){if(item1.Mode=='E'&&item1.FieldID=="6F7FA9A2B20607D9"){continue;}Name_TagID=item1.AsLong();}
                            else{if(item1.Mode=='E'&&(item1.Mode!='E'||item1.FieldID=="6F7FA9A2B20607D9")){continue;}for(;;){item1=sr.Read();if((item1.Mode=='E' && item1.FieldID=="6F7FA9A2B20607D9")||sr.EndFile){break;}}} };
                            continue;
                        }
                    case "17976768E706B668": // Description
                        {
                            { var item1=item;
                            if(item.FieldType=="Long"){if(item1.Mode=='E'&&item1.FieldID=="17976768E706B668"){continue;}Description_TagID=item1.AsLong();}
                            else{if(item1.Mode=='E'&&(item1.Mode!='E'||item1.FieldID=="17976768E706B668")){continue;}for(;;){item1=sr.Read();if((item1.Mode=='E' && item1.FieldID=="17976768E706B668")||sr.EndFile){break;}}} };
                            continue;
                        }
                    case "1FB3D6B0AA032A7D": // Options
                        {
                            var item1=item;
                            // Entries are read only when the list kind, element type and class ID
                            // all match. Otherwise the loop further down skips the whole block.
                            if(item.ListType=="List"&&item.FieldType=="Class"&&item.ClassID=="05F9109EDC01F6F3")
                            {
                                // The list is filled with _cnt nulls first so entries can be
                                // assigned by index. A count that fails to parse becomes 0, and no
                                // entries are read.
                                item1=sr.Read();int _cnt=0;int.TryParse(item1.Value,out _cnt);Options =new List<ChanceAsset>(new ChanceAsset[_cnt]);for(int il1=0;il1<_cnt;il1++)
                                {
                                item1=sr.Read();
                                if(item1.Mode=='E'&&item1.FieldID=="1FB3D6B0AA032A7D"){break;}
                                long classStaticID=0;
                                uint _hashCode_=0;
                                ChanceAsset new_0=null;
                                // Resolution order: the static registry by StaticID, then this
                                // loader's objects by hash. After that, any non-property item
                                // starts an inline object, which is registered under its hash
                                // before Load, so later references to it resolve. A "null"
                                // property or an unresolved reference leaves the slot null.
                                if(!string.IsNullOrEmpty(item1.StaticID) && item1.StaticID!="0"){long.TryParse(item1.StaticID,out classStaticID);}
                                if(classStaticID!=0 && ClassCreator.StaticObjects.ContainsKey(classStaticID))
                                {
                                  new_0=(ChanceAsset)ClassCreator.StaticObjects[classStaticID];
                                }
                                else
                                {
                                 if(!string.IsNullOrEmpty(item1.Hash) && item1.Hash!="0"){uint.TryParse(item1.Hash,out _hashCode_);}
                                    if(_hashCode_!=0 && sr.Exists(_hashCode_))
                                         {
                                        new_0=(ChanceAsset)sr.Objects[_hashCode_];
                                         }
                                    else if(item1.Mode!='P')
                                         {
                                        new_0=new ChanceAsset();
                                        if(_hashCode_!=0) { sr.Objects[_hashCode_]=new_0;}
                                        new_0.Load(sr);
                                         }
                                   }
                                Options[il1] = new_0;
                                }
                            }
                            // Consumes items up to the options end item unless the last item read
                            // already was that end item, so the next field starts at the right
                            // place.
                            if(item1.Mode!='E'||(item1.Mode=='E' && item1.FieldID!="1FB3D6B0AA032A7D"))
                            {
                                while(sr.EndFile==false)
                                {
                                    item1=sr.Read();
                                    if(item1.Mode=='E' && item1.FieldID=="1FB3D6B0AA032A7D")
                                    {break;}
                                }
                            }
                            continue;
                        }
                }
            }
        }
        /// <summary>
        /// Applies a text overlay to this existing object. It acts only when a RandomLocation node
        /// with at least one field exists, and the parsed tree is freed in the finally block.
        /// </summary>
        public override void LoadMod(string data)
        {
            using(GStringReader sr=new GStringReader(data))
            {
                if(sr.RootObject!=null)
                {
                    ReadItem root=sr.RootObject.ReadObject("RandomLocation");
                    try{
                    if((root!=null) && (root.Fields!=null) && (root.Fields.Count>0))
                    {
                        LoadMod(root);
                    }
                    }catch(Exception e) {throw e;} finally {sr.RootObject.Free();}}
                }
        }
        /// <summary>
        /// Only keys present in the overlay change the scalars. Option entries are matched to
        /// existing options by StaticObjectID and updated in place. An unmatched entry is appended
        /// as a new ChanceAsset and registered in both static registries. Entries without a nonzero
        /// StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if(sr==null){return;}
            ReadItem item=null;
            if(sr.Exists("ID")){ID=sr.ReadInt64("ID");}
            if(sr.Exists("Name")){Name_TagID=sr.ReadInt64("Name");}
            if(sr.Exists("Description")){Description_TagID=sr.ReadInt64("Description");}
            item=sr.ReadObject("Options");
            if(item!=null)
            {
                foreach(var v in item.Fields){
                long _id=0;
                if(v.Value.Exists("StaticObjectID")){_id=v.Value.ReadInt64("StaticObjectID");}
                if(_id!=0)
                {
                    ChanceAsset val=null;
                    // A null list or null entries are skipped while searching.
                    if(Options!=null)
                    foreach(ChanceAsset v1  in Options)
                    {
                        if(v1!=null && v1.Static_ObjectID==_id){ val=v1;break;}
                    }
                    if(val!=null)
                        {
                            val.LoadMod(v.Value);
                        }
                    else if(sr.Exists("Options"))
                        {
                        val = new ChanceAsset();
                        val.LoadMod(v.Value);
                        if(Options==null){Options=new List<ChanceAsset>();}
                        Options.Add(val);
                        if(v.Value.Exists("StaticObjectID"))
                        {
                        val.ChanceAsset_ObjectID=v.Value.ReadInt64("StaticObjectID");
                        ClassCreator.StaticObjects[val.ChanceAsset_ObjectID]=val;
                        ClassCreator.AllStaticObjects[val.ChanceAsset_ObjectID]=val;
                        }
                        }
                }
                }}
        }
        /// <summary>
        /// Like LoadMod(string), this parses the text and frees the tree afterwards, but it applies
        /// InitMod instead.
        /// </summary>
        public override void InitMod(string data)
        {
            using(GStringReader sr=new GStringReader(data))
            {
                if(sr.RootObject!=null)
                {
                    ReadItem root=sr.RootObject.ReadObject("RandomLocation");
                    try{
                    if((root!=null) && (root.Fields!=null) && (root.Fields.Count>0))
                    {
                        InitMod(root);
                    }
                    }catch(Exception e) {throw e;} finally {sr.RootObject.Free();}}
                }
        }
        /// <summary>
        /// Unlike LoadMod, this never touches ID, Name or Description and never adds options. It
        /// only calls InitMod on existing options whose static ID matches an entry.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if(sr==null){return;}
            ReadItem item=null;
            item=sr.ReadObject("Options");
            if(item!=null)
            {
                foreach(var v in item.Fields){
                long _id=0;
                if(v.Value.Exists("StaticObjectID")){_id=v.Value.ReadInt64("StaticObjectID");}
                if(_id!=0)
                {
                    ChanceAsset val=null;
                    if(Options!=null)
                    foreach(ChanceAsset v1  in Options)
                    {
                        if(v1!=null && v1.Static_ObjectID==_id){ val=v1;break;}
                    }
                    if(val!=null)
                        {
                            val.InitMod(v.Value);
                        }
                }
                }}
        }
        public override string Serialize(string tag_name)
        {
            if(tag_name==""){tag_name="RandomLocation";}
            using(GStringWriter sw=new GStringWriter())
            {
                Serialize(sw,tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// An empty tag name falls back to the class name, and a null writer is replaced by a new
        /// one, though the caller then never sees that output.
        /// </summary>
        public override void Serialize(GStringWriter sw,string tag_name)
        {
            if(tag_name==""){tag_name="RandomLocation";}
            if(sw==null){sw=new GStringWriter();}
            sw.WriteObject(tag_name);
            // The same constant that Deserialize(string, ...) compares before filling the object.
            sw.WriteField("ClassID",6896091438224975771L);
            sw.WriteField("ID",ID);
            sw.WriteField("Name",Name_TagID);
            sw.WriteField("Description",Description_TagID);
            if(Options!=null)
            {
                sw.WriteObject("Options");
                sw.WriteField("Count",Options.Count);
                for(int i0=0;i0<Options.Count;i0++)
                {
                    if(Options[i0]!=null)
                    {
                        // Static options are written as an ObjectID key. Null entries write
                        // nothing, so Deserialize leaves those slots null.
                        if(Options[i0].ChanceAsset_ObjectID!=0)
                        {
                            sw.WriteField($"Options[{i0}].ObjectID",Options[i0].ChanceAsset_ObjectID);
                        }
                        else 
                        {
                            // The hash is written for every occurrence, but the body is written
                            // only the first time this writer's ObjSet sees the instance.
                            sw.WriteField($"Options[{i0}].Hash",Options[i0].GetHashCode());
                            if(!sw.ObjSet.Contains(Options[i0].GetHashCode()))
                            {
                                Options[i0].Serialize(sw,$"Options[{i0}]");
                                sw.ObjSet.Add(Options[i0].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Options");
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the tag is missing or has no fields. When the ClassID does not match,
        /// it returns a new object with default field values instead of null.
        /// </summary>
        public static RandomLocation Deserialize(string data,string tag_name,bool isStatic=false)
        {
            if(tag_name==""){tag_name="RandomLocation";}
            using(GStringReader sr=new GStringReader(data))
            {
                if(sr.RootObject!=null)
                {
                    ReadItem item=sr.RootObject.ReadObject(tag_name);
                    try{
                    if((item!=null) && (item.Fields!=null) && (item.Fields.Count>0))
                    {
                        RandomLocation obj=new RandomLocation();
                        if(item.ReadInt64("ClassID")==6896091438224975771L)
                        {
                            obj.Deserialize(item,isStatic);
                        }
                        return obj;
                    }
                    }catch(Exception e) {throw e;} finally {sr.RootObject.Free();}}
                }
                return null;
        }
        /// <summary>
        /// Options is reset to an empty list first, so a null node yields an empty list rather than
        /// the old contents. Static registration happens only when isStatic is true, and only if
        /// the ID is not already in AllStaticObjects, so the first object registered under an ID
        /// keeps it.
        /// </summary>
        public override void Deserialize(ReadItem sr,bool isStatic=false)
        {
            Options=new List<ChanceAsset>();
            if(sr==null){return;}
            int _hashCode_=0;
            long _id=0;
            ReadItem item=null;
            if(sr.Exists("StaticObjectID")   && isStatic)
            {
                RandomLocation_ObjectID = sr.ReadInt64("StaticObjectID");
                if(RandomLocation_ObjectID !=0 && !ClassCreator.AllStaticObjects.ContainsKey(RandomLocation_ObjectID))
                {
                    ClassCreator.AllStaticObjects[RandomLocation_ObjectID] =this;
                }
            }
            ID=sr.ReadInt64("ID");
            Name_TagID=sr.ReadInt64("Name");
            Description_TagID=sr.ReadInt64("Description");
            item=sr.ReadObject("Options");
            if(item!=null)
            {
                int count=item.ReadInt32("Count");
                // The list is filled with count nulls, so an ObjectID entry that is not
                // registered, or an index with no key at all, stays null.
                Options = new List<ChanceAsset>(new ChanceAsset[count]);
                for(int i=0;i<count;i++)
                {
                    if(item.Exists($"Options[{i}].ObjectID"))
                    {
                        _id=item.ReadInt64($"Options[{i}].ObjectID");
                        if(_id!=0 && ClassCreator.StaticObjects.ContainsKey(_id))
                        {Options[i]=(ChanceAsset)ClassCreator.StaticObjects[_id];}
                    }
                    else if (item.Exists($"Options[{i}]")|| item.Exists($"Options[{i}].Hash"))
                    {
                        // A hash this reader has already seen reuses that instance. Otherwise the
                        // inline body is deserialized into a new ChanceAsset, which is then cached
                        // under a nonzero hash so later references share it.
                        _hashCode_=item.ReadInt32($"Options[{i}].Hash");
                        if(_hashCode_!=0 && item.StringReader.Exists(_hashCode_) )
                        {Options[i]=(ChanceAsset)item.StringReader.Objects[_hashCode_];}
                        else
                        {
                            Options[i]=new ChanceAsset();
                            var v=item.ReadObject($"Options[{i}]");
                            Options[i].Deserialize(v,isStatic);
                            if(_hashCode_!=0){item.StringReader.Objects[_hashCode_]=Options[i];}
                        }
                    }
                }
            }
        }
    }
}
