/*
 * Implements a story line that resolves its text from TagValues.Values by its description tag id
 * and holds an ordered list of StoryMarker references, and round-trips it through five
 * write-and-read formats (a packed dictionary list, a plain binary stream, a version-tolerant
 * binary stream, an item-based file and a tagged string) plus read-only mod overlays. Each format
 * handles ID, Name_TagID, Description_TagID and then Markers. A marker is stored as one of three
 * things: a static id looked up again in ClassCreator.StaticObjects, a reference to a marker
 * already written in the same run, or a full nested body. Writers remember written markers by pack
 * run, hash id or hash code, so a marker shared by several entries is stored once. Readers map
 * those references back to one instance.
 */
#pragma warning disable 0169, 0414, 0219
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine {

public class BaseStoryLine : Asset, IPackable, IClonable { 

/// <summary>
/// Static hook invoked with each instance built by the parameterless constructor, including those
/// made by UnPack, DeserializeObject and the XML reader; the copy constructor does not chain to it,
/// so clones do not trigger it.
/// </summary>
public static Action<BaseStoryLine> OnObjectCreated = null;

public List<StoryMarker> Markers=new List<StoryMarker>();

/// <summary>
/// Pack_ID records the pack run that last packed this object and Pack_Num its entry number in that
/// run, so a second visit in the same run returns a reference instead of a new entry.
/// </summary>
public int Pack_Num;
public long Pack_ID;
/// <summary>
/// Non-zero when this object is a registered static object; Static_ObjectID exposes it, and Pack
/// then emits a reference instead of the fields if ClassCreator.StaticObjects holds that id.
/// </summary>
public long BaseStoryLine_ObjectID;
public virtual BaseStoryLine GetBaseStoryLine {
   get { 
      return this; 
   }
}
public virtual long GetLineID() { 
   return Description_TagID; 
}
/// <summary>
/// Looks up the text for GetLineID(), which by default is the description tag id, and falls back to
/// an empty string when the table has no entry for it.
/// </summary>
public virtual string Play() { 
   if(TagValues.Values.ContainsKey(GetLineID()))
      return TagValues.Values[GetLineID()]; 
   return "";  
}
/// <summary>
/// A story line counts as empty only by its description tag id; ID, name and markers are not
/// checked.
/// </summary>
public virtual bool IsEmpty() {
   return Description_TagID==0; 
}
/// <summary>
/// True when every marker is contained in SM.Game.MarkerSystem.Markers, stopping at the first miss;
/// an empty marker list gives true.
/// </summary>
public bool IsValid() {
   bool result=true;
   foreach(StoryMarker sm in Markers) {
      if(SM.Game.MarkerSystem.Markers.Contains(sm)==false) { 
         result=false;
         break;
      }   
   }
   return result; 
}

public BaseStoryLine() { if (OnObjectCreated != null) OnObjectCreated(this); }
/// <summary>
/// Passes false for goInDeep to the base whatever the caller asked, while GetAbilityFieldList
/// forwards the caller's value.
/// </summary>
public override void GetFieldList(List<object> list, bool goInDeep=false) { base.GetFieldList(list, false); } 
public override void GetAbilityFieldList(List<object> list, bool goInDeep=false) { base.GetAbilityFieldList(list, goInDeep); }
public override string EditorObjectName {
    get;set;
}
public override long Static_ObjectID {
    get { return BaseStoryLine_ObjectID; }
}
~BaseStoryLine() { } 
/// <summary>
/// Copies ID and the Markers reference itself, so both objects then share one list: adding,
/// removing or clearing through either is seen by the other.
/// </summary>
public void CopyFrom(BaseStoryLine obj) {
	if(obj==null) return;
    ID = obj.ID;
   Markers = obj.Markers;
}
 
 
/// <summary>
/// Builds a clone with a fresh ID from Uin.NewUIN and the same tag ids. The marker list is new but
/// holds the same StoryMarker instances as the source, null entries included, so markers themselves
/// are shared; a null source list stays null.
/// </summary>
public BaseStoryLine(BaseStoryLine obj) {
	if(obj==null) return;
    ID = Uin.NewUIN;
    Name_TagID = obj.Name_TagID;
    Description_TagID = obj.Description_TagID;
   if(obj.Markers!=null) {
      Markers=new List<StoryMarker>();
      for(int i=0;i<obj.Markers.Count;i++) {
        if(obj.Markers[i]!=null) { 
            if(ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID))
               Markers.Add(obj.Markers[i]);
            else
              Markers.Add(obj.Markers[i]);
        } else
               Markers.Add(null);
      }  
   }
   else Markers=null;
}

/// <summary>
/// Empties the current list in place rather than replacing it, so a list shared through CopyFrom is
/// emptied for both owners.
/// </summary>
public override void Clear() {
	if(Markers!=null) Markers.Clear();
	base.Clear();
}

/// <summary>
/// All three clone entry points go through the copy constructor and differ only in the declared
/// return type.
/// </summary>
public BaseStoryLine Clone() { return new BaseStoryLine(this); }
public  object CloneObject() { return new BaseStoryLine(this); }
public  Asset CloneParent() { return new BaseStoryLine(this); }

public override List<Dictionary<string, object>> PackObject() {
   var packList = new List<Dictionary<string, object>>();
   // ClassCreator.NewPackID gives each run a new id, so a second run never treats objects from
   // the first as already packed.
   long packID=ClassCreator.NewPackID();
   Pack(packList,packID);
   return packList;
}

/// <summary>
/// Adds this object as a dictionary to packList and returns a reference string such as
/// "BaseStoryLine#0" for the first entry; a registered static object returns "BaseStoryLine#" plus
/// its static id instead and adds no entry.
/// </summary>
public override object Pack(List<Dictionary<string, object>> packList, long packID) {
   string className=GetType().Name;
   if(Static_ObjectID!=0)  {
      if(ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
        return  className+"#"+Static_ObjectID; 
   }
   // A second visit in the same pack run, for example through a marker that leads back here,
   // returns the existing entry's reference, which keeps cycles from recursing forever.
   if(Pack_ID==packID) 
       return className+"#"+Pack_Num; 
   var item = new Dictionary<string, object>();
   int num=Global.AddItem(packList,item);
   // Pack_ID and Pack_Num are set before the markers are packed so the guard above already sees
   // this object as packed during that recursion.
   Pack_ID=packID;
   Pack_Num=num;
   item["Pack_Num"]=num;
   item["ID"]=ID.ToString();
   if(Name!=null) item["Name"]=Name_TagID.ToString();
   if(Description!=null) item["Description"]=Description_TagID.ToString();
  // When Markers is null no "Markers" key is written, and UnPack then keeps the empty list the
  // field initializer created, so a null list comes back as an empty one.
  if(Markers!=null) {
     var list=new List<object>();
     foreach(StoryMarker v in Markers)  list.Add(v!=null ? v.Pack(packList, packID) : null);
     item["Markers"]=list;
   }
   return className+"#"+num;
}
    
/// <summary>
/// The root is read from entry 0, which matches PackObject adding the root's entry before any of
/// its markers are packed.
/// </summary>
public static BaseStoryLine UnPackObject(List<Dictionary<string, object>> packList) {
    if(packList==null) return null;
    if(packList.Count==0) return null;
    if(packList[0]==null) return null;
    var objList = new Dictionary<int, object>();
    return(BaseStoryLine)UnPack(packList, 0, objList);
}

/// <summary>
/// Resolves a reference number to an object: numbers with any bit above the low 32 are static ids,
/// the rest are entry indices into packList, and objList caches entries already built.
/// </summary>
public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)  {
   // For example 7 is read as entry 7, while 4294967296 (1 shifted left by 32) is looked up in
   // ClassCreator.StaticObjects and yields null when not registered.
   if((id>>32)!=0) {
      if(ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
          return null;
   }
   int index=(int)id;
   object res=null;
   if(objList.TryGetValue(index, out res)) return res;   
   if(index>=packList.Count) return null;   
   var item = packList[index];
    var obj = new BaseStoryLine();
   // Registering the new object before its markers are unpacked lets a marker that refers back to
   // entry index get this same instance instead of a second copy.
   objList[index]=obj;
     if(item.TryGetValue("Pack_Num", out res)) obj.Pack_Num=Convert.ToInt32(res);
     if(item.TryGetValue("ID", out res)) obj.ID=Convert.ToInt64(res);
     if(item.TryGetValue("Name", out res)) obj.Name_TagID=Convert.ToInt64(res);
     if(item.TryGetValue("Description", out res)) obj.Description_TagID=Convert.ToInt64(res);
    if(item.TryGetValue("Markers", out res)) {
          var list=(List<object>)res; 
         obj.Markers = new List<StoryMarker>(list.Count);
        foreach(var o in list)  obj.Markers.Add((StoryMarker)ClassCreator.UnPack(o, packList, objList));
    }
  return obj;
}

#region Serialize BIN

public override void SerializeToBinFile(string fileName) {
   File.WriteAllBytes(fileName,SerializeBin());
}


public override void SerializeToBinFileZip(string fileName) {
   File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
}

/// <summary>
/// The byte array comes from the writer before Close; the Zip variant below returns the same bytes
/// passed through Utils.CompressData, and the Zip readers decompress before parsing.
/// </summary>
public override byte[] SerializeBin() {
   GBufferWriter bw=new GBufferWriter();
   SerializeBin(bw);
   var data=bw.ToArray();
   bw.Close();
   return data;
}

public override byte[] SerializeBinZip() {
   GBufferWriter bw=new GBufferWriter();
   SerializeBin(bw);
   var data=bw.ToArray();
   bw.Close();
  return Utils.CompressData(data);
}

/// <summary>
/// Writes the class name, the three longs, then the marker list as a count (or -1 for a null list)
/// followed by one tagged entry per marker.
/// </summary>
public override void SerializeBin(GBufferWriter bw) {
    
    // The leading class name lets a reader of an enclosing list pick the concrete type through
    // ClassCreator.Create before calling that type's body reader.
    bw.Write("BaseStoryLine");     
    bw.Write(ID); //3854986338613201393, "ID", "long"
    bw.Write(Name_TagID); //8034326776488789977, "Name", "long"
    bw.Write(Description_TagID); //1699941084605888104, "Description", "long"
    if(Markers==null) //2245054295118694655, "Markers", "List<StoryMarker>"
        bw.Write(-1); 
    else {
        bw.Write(Markers.Count);
        for(int i=0;i<Markers.Count;i++) {
            // Entry tags: -1 means a null marker, -2 is followed by a static id as a long, and any
            // other value is the marker's HashID.
            if(Markers[i]==null) bw.Write(-1);
            else if(Markers[i].Static_ObjectID!=0) {
                bw.Write(-2);
                bw.Write(Markers[i].Static_ObjectID); }
            else { int oid=Markers[i].HashID;
                bw.Write(oid);
               // The full body follows a HashID only the first time that id is written through
               // this writer; later entries carry the id alone and the reader resolves them from
               // its read-object table.
               if(!bw.ContainSavedObject(oid)) { 
                   bw.AddToSaveObject(oid);
                   Markers[i].SerializeBin(bw);
                }
            }
        }
    }
}
 
#endregion Serialize BIN 

#region Serialize BIN VerSafe

public override void SerializeToBinFileVersionSafe(string fileName) {
   File.WriteAllBytes(fileName,SerializeBinVersionSafe());
}


public override void SerializeToBinFileVersionSafeZip(string fileName) {
   File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
}


public override byte[] SerializeBinVersionSafe() {
   GBufferWriter bw=new GBufferWriter();
   SerializeBinVersionSafe(bw);
   var data=bw.ToArray();
   bw.Close();
   return data;

}

public override byte[] SerializeBinVersionSafeZip() {
   GBufferWriter bw=new GBufferWriter();
   SerializeBinVersionSafe(bw);
   var data=bw.ToArray();
   bw.Close();
    return Utils.CompressData(data);
 }

/// <summary>
/// The reader loops exactly this many times over field blocks, so it must equal the number of
/// blocks written below (ID, Name, Description, Markers).
/// </summary>
private const int FIELD_COUNT_PlayerStruct = 4;
public override void SerializeBinVersionSafe(GBufferWriter bw) {
    
    bw.Write("BaseStoryLine");     
     bw.Write(FIELD_COUNT_PlayerStruct); 
    // Each field block is two key strings, an end-position slot, then the value; the reader looks
    // up either key in ReadField, which the static constructor fills with both.
    bw.Write(Utils.GetHash(long.Parse("3854986338613201393"),8)); //ID, HashID
    bw.Write(Utils.GetHash("ID", "long")); //ID HashName
    // The slot is written first with a placeholder so its size is fixed before the value's length
    // is known.
    var p1=bw.Position; 
    bw.Write(p1);  //ID Position
    bw.Write(ID); //3854986338613201393, "ID", "long"
    var p2=bw.Position; 
    // Back-patching: if the slot sits at offset 100 and the value ends at 120, the writer seeks to
    // 100, overwrites the slot with 120 and returns to 120, so a reader that does not know the
    // field can skip straight to 120.
    bw.Position=p1; 
    bw.Write(p2);  //ID Position
    bw.Position=p2; 
    bw.Write(Utils.GetHash(long.Parse("8034326776488789977"),8)); //Name, HashID
    bw.Write(Utils.GetHash("Name", "long")); //Name HashName
    p1=bw.Position; 
    bw.Write(p1);  //Name Position
    bw.Write(Name_TagID); //8034326776488789977, "Name", "long"
    p2=bw.Position; 
    bw.Position=p1; 
    bw.Write(p2);  //Name Position
    bw.Position=p2; 
    bw.Write(Utils.GetHash(long.Parse("1699941084605888104"),8)); //Description, HashID
    bw.Write(Utils.GetHash("Description", "long")); //Description HashName
    p1=bw.Position; 
    bw.Write(p1);  //Description Position
    bw.Write(Description_TagID); //1699941084605888104, "Description", "long"
    p2=bw.Position; 
    bw.Position=p1; 
    bw.Write(p2);  //Description Position
    bw.Position=p2; 
    // The markers block uses a different pair of numbers for its hash id than the scalar fields,
    // and the static constructor registers the same pair, so both sides must change together.
    bw.Write(Utils.GetHash(long.Parse("2245054295118694655"),long.Parse("655611949744305671"))); //Markers, HashID
    bw.Write(Utils.GetHash("Markers", "List<StoryMarker>")); //Markers HashName
    p1=bw.Position; 
    bw.Write(p1);  //Markers Position
    if(Markers==null) //2245054295118694655, "Markers", "List<StoryMarker>"
        bw.Write(-1); 
    else {
        bw.Write(Markers.Count);
        for(int i=0;i<Markers.Count;i++) {
            if(Markers[i]==null) bw.Write(-1);
            else if(Markers[i].Static_ObjectID!=0) {
                bw.Write(-2);
                bw.Write(Markers[i].Static_ObjectID); }
            else { int oid=Markers[i].HashID;
                bw.Write(oid);
               if(!bw.ContainSavedObject(oid)) { 
                   bw.AddToSaveObject(oid);
             Markers[i].SerializeBinVersionSafe(bw);
              }
            }
        }
    }
    // The markers slot is patched only after every nested marker body is written, so it points
    // past all of them.
    p2=bw.Position; 
    bw.Position=p1; 
    bw.Write(p2);  //Markers Position
    bw.Position=p2; 
}
#endregion Serialize BIN VerSafe 

#region Deserialize BIN

/// <summary>
/// A missing file leaves the current object unchanged and reports nothing.
/// </summary>
public override void DeserializeFromBinFile(string fileName) {
  if(File.Exists(fileName))  DeserializeBin(File.ReadAllBytes(fileName));
}

public override void DeserializeFromBinFileZip(string fileName) {
  if(File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
}


public override void DeserializeBin(byte[] data)  {
	using(GBufferReader br=new GBufferReader(data,0)) DeserializeBin(br);
}

public override void DeserializeBinZip(byte[] data)  {
	using(GBufferReader br=new GBufferReader(Utils.DecompressData(data),0)) DeserializeBin(br);
}

/// <summary>
/// Reads fields in exactly the order SerializeBin writes them after the class name, which this
/// method does not read itself.
/// </summary>
public override void DeserializeBin(GBufferReader br) {
 int len;
 int oid;
    ID = br.ReadInt64(); //3854986338613201393, "ID", "long"
    Name_TagID = br.ReadInt64(); //8034326776488789977, "Name", "long"
    Description_TagID = br.ReadInt64(); //1699941084605888104, "Description", "long"
    // -1 restores a null list; any other value is the number of tagged entries that follow.
    len = br.ReadInt32(); //2245054295118694655, "Markers", "List<StoryMarker>"
   if(len==-1) Markers=null;
   else {
      Markers=new List<StoryMarker>();
      for(int i=0;i<len;i++)  {
          oid=br.ReadInt32();
          if(oid==-1)  Markers.Add(null);
          else if(oid==-2) {
            long uid=br.ReadInt64();
            if(uid!=0 && ClassCreator.StaticObjects.ContainsKey(uid))
                Markers.Add((StoryMarker)ClassCreator.StaticObjects[uid]);
                else Markers.Add(null); }
          else if(br.ContainReadObject(oid)) Markers.Add((StoryMarker)br.GetReadObject(oid));
          else {
             // The class name written by the nested marker picks its type; the marker is added to
             // the read-object table before its body is read, so later entries with the same id
             // reuse it. If creation fails, null is added.
             var val=ClassCreator.Create(br.ReadString()) as StoryMarker;
             if(val!=null) {
                br.AddToReadObject(oid, val);
                // Nested marker bodies are read with the plain binary reader, matching how
                // SerializeBin writes them.
                val.DeserializeBin(br);
              }  
             Markers.Add(val);
          }  
      }
    }
  }


/// <summary>
/// Returns a new instance filled from the stream; DeserializeBin returns no status, so a short
/// stream is not reported here.
/// </summary>
public static BaseStoryLine DeserializeObject(byte[] data) {
	using(GBufferReader br=new GBufferReader(data,0)) return DeserializeObject(br);
}

public static BaseStoryLine DeserializeObject(GBufferReader br) {
   var res=new BaseStoryLine();
   res.DeserializeBin(br);
  return res;
}

#endregion Deserialize BIN

#region Deserialize BIN VerSafe

private delegate void DReadBaseStoryLineField(GBufferReader br, BaseStoryLine obj);
/// <summary>
/// Maps a field key string to the reader for that field's value; filled once by the static
/// constructor and shared by all instances.
/// </summary>
private static Dictionary<string, DReadBaseStoryLineField> ReadField = new Dictionary<string, DReadBaseStoryLineField>();

/// <summary>
/// Each reader is stored under two keys, the name-and-type hash and the numeric hash, matching the
/// two key strings written per field by SerializeBinVersionSafe.
/// </summary>
static BaseStoryLine() { 
   ReadField[Utils.GetHash("ID","long")]=ReadField[Utils.GetHash(long.Parse("3854986338613201393"),8)]=DReadID;
   ReadField[Utils.GetHash("Name","long")]=ReadField[Utils.GetHash(long.Parse("8034326776488789977"),8)]=DReadName;
   ReadField[Utils.GetHash("Description","long")]=ReadField[Utils.GetHash(long.Parse("1699941084605888104"),8)]=DReadDescription;
   ReadField[Utils.GetHash("Markers","List<StoryMarker>")]=ReadField[Utils.GetHash(long.Parse("2245054295118694655"),long.Parse("655611949744305671"))]=DReadMarkers;
}

private static void DReadID(GBufferReader br, BaseStoryLine obj) {     
   obj.ID = br.ReadInt64();
}
private static void DReadName(GBufferReader br, BaseStoryLine obj) {     
   obj.Name_TagID = br.ReadInt64();
}
private static void DReadDescription(GBufferReader br, BaseStoryLine obj) {     
   obj.Description_TagID = br.ReadInt64();
}
/// <summary>
/// Same tagged-entry layout as DeserializeBin, except nested marker bodies are read with the
/// version-safe reader, matching SerializeBinVersionSafe.
/// </summary>
private static void DReadMarkers(GBufferReader br, BaseStoryLine obj) {   
   int len;
   int oid;
   len=br.ReadInt32(); 
   if(len==-1) obj.Markers=null;
   else {
      obj.Markers=new List<StoryMarker>();
      for(int i=0;i<len;i++)  {
          oid=br.ReadInt32();
          if(oid==-1)  obj.Markers.Add(null);
          else if(oid==-2) {
            long uid=br.ReadInt64();
            if(uid!=0 && ClassCreator.StaticObjects.ContainsKey(uid))
                obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[uid]);
                else obj.Markers.Add(null); }
          else if(br.ContainReadObject(oid)) obj.Markers.Add((StoryMarker)br.GetReadObject(oid));
          else {
             var val=ClassCreator.Create(br.ReadString()) as StoryMarker;
             if(val!=null) {
                br.AddToReadObject(oid, val);
                val.DeserializeBinVersionSafe(br);
              }  
             obj.Markers.Add(val);
          }  
      }
    }
}

public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
  if(File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
}

public override void DeserializeFromBinFileVersionSafe(string fileName) {
  if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
}

public override void DeserializeBinVersionSafe(byte[] data)  {
	using(GBufferReader br=new GBufferReader(data,0)) DeserializeBinVersionSafe(br);
}

public override void DeserializeBinVersionSafeZip(byte[] data)  {
	using(GBufferReader br=new GBufferReader(Utils.DecompressData(data),0)) DeserializeBinVersionSafe(br);
}

/// <summary>
/// Reads the field count, then that many field blocks. Any exception is logged through
/// Error.AddError and turns the result false; fields read before the failure stay applied.
/// </summary>
public override bool DeserializeBinVersionSafe(GBufferReader br) {
  bool result=true;
  try {
   int fieldCount=br.ReadInt32();
   for(int i=0; i<fieldCount; i++) DeserializeFieldVersionSafe(br);
  }
  catch(Exception err) { result=false; Error.AddError(err.Message, ""); }
  return result;
}
 
/// <summary>
/// Tries the first key string, then the second. Known fields consume exactly their value and ignore
/// pos; pos is used only to skip an unknown field.
/// </summary>
private void DeserializeFieldVersionSafe(GBufferReader br) {
  string hashName=br.ReadString();
  string fieldName=br.ReadString(); //var name
  int pos=br.ReadInt32(); //position
  if(ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);//HashName found
  else {
     Error.AddError("DeserializeBinVersionSafe: HashID BaseStoryLine."+fieldName+" not found. Try load by hashName...", ""); 
     if(ReadField.ContainsKey(fieldName)) ReadField[fieldName](br, this);//HashID=FieldName found
     else {
       Error.AddError("DeserializeBinVersionSafe: HashName BaseStoryLine."+fieldName+" not found. Goto next field.", "");
       // pos is the end offset back-patched by the writer, so the next block starts there.
       br.Position=pos;//jump to the position     
     }
  }
}

public static BaseStoryLine DeserializeObjectVersionSafe(byte[] data) {
	using(GBufferReader br=new GBufferReader(data,0)) return DeserializeObjectVersionSafe(br);
}

public static BaseStoryLine DeserializeObjectVersionSafe(GBufferReader br) {
   var res=new BaseStoryLine();
   res.DeserializeBinVersionSafe(br);
  return res;
}

#endregion Deserialize BIN

/// <summary>
/// Adds one unit per item Save will write. Example: ID and Name set, Description 0, two markers,
/// the first static and the second null gives 1+1+1+2+1+1+1+1 = 9, matching Save's header, ID,
/// Name, list header, Count, two element items, list end and object end.
/// </summary>
public override void CalcMaxSize(ProgressCalc pc) {
    pc.MaxValue++;
    if(ID!=0) pc.IncMax(1);
    if(Name_TagID!=0) pc.IncMax(1);
    if(Description_TagID!=0) pc.IncMax(1);
    if(Markers!=null) { pc.IncMax(1); pc.IncMax(1);
        for(int i=0;i<Markers.Count; i++) {
           if(Markers[i]!=null) {
              if(Markers[i].StoryMarker_ObjectID!=0) pc.IncMax(1);
                else if(pc.ObjSet.Contains(Markers[i].GetHashCode())==false) {
                   pc.ObjSet.Add(Markers[i].GetHashCode());
                  Markers[i].CalcMaxSize(pc);
                } else pc.IncMax(1);
            } else pc.IncMax(1);
         }
      pc.IncMax(1);
      }
    pc.MaxValue++;
}
#region Save/Load AscII 

/// <summary>
/// The progress maximum is computed before saving so the saver can report progress against it.
/// </summary>
public override void Save(string fileName, ProgressCalc prg=null) {
 if(prg!=null) { CalcMaxSize(prg); }
 using(FileStringSaver saver=new FileStringSaver(prg)) { 
     Save(saver, "BaseStoryLine", "2C193FD10A029AA5", ((uint)GetHashCode()).ToString(), "");
     var data=saver.ToArray();
      File.WriteAllBytes(fileName, data);
   }
}

public override void SaveStr(string fileName, ProgressCalc prg=null) {
 if(prg!=null) { CalcMaxSize(prg); }
 using(FileStringSaver saver=new FileStringSaver(fileName, prg)) 
     Save(saver, "BaseStoryLine", "2C193FD10A029AA5", ((uint)GetHashCode()).ToString(), "");
}

/// <summary>
/// Writes an 'O' header, a 'P' item per non-zero long, the marker list framed by its own 'O' and
/// 'E', and a closing 'E' carrying objID. Zero-valued fields are not written, so loading such a
/// file leaves those fields as they were.
/// </summary>
public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="") {
        if(objID!="") fs.Write(new FSItem('O') {Name=objName, FieldType="Class", ClassID="2C193FD10A029AA5", FieldID=objID,  KeyValue=key, Hash=objHash});
        else fs.Write(new FSItem('O') {Name=objName, KeyValue=key, Hash=objHash});
     if(ID!=0)  fs.Write(new FSItem('P') {Name="ID", FieldType="Long", FieldID="357FA9A67F0609F1", Value=ID.ToString()});
     if(Name_TagID!=0)  fs.Write(new FSItem('P') {Name="Name", FieldType="Long", FieldID="6F7FA9A2B20607D9", Value=Name_TagID.ToString()});
     if(Description_TagID!=0)  fs.Write(new FSItem('P') {Name="Description", FieldType="Long", FieldID="17976768E706B668", Value=Description_TagID.ToString()});
     if(Markers!=null) { 
          fs.Write(new FSItem('O') {Name="Markers", FieldID="1F2808FC9203C8FF", ListType="List", FieldType="Class", ClassID="091933983F02B607",  Hash=((uint)Markers.GetHashCode()).ToString()});
           fs.Write(new FSItem('P') {Name="Count", FieldType="Int", Value=Markers.Count.ToString()});
         for(int i=0; i<Markers.Count; i++) {
           if(Markers[i]!=null) {  
              // A marker is written as a static id, as a nested object the first time its hash
              // code appears in fs.ObjSet, or as a 'P' item carrying only that hash when it was
              // already written; a null marker is a 'P' item with value "null".
              if(Markers[i].StoryMarker_ObjectID!=0) fs.Write(new FSItem('P') {Name="Markers["+i+"]", StaticID=Markers[i].StoryMarker_ObjectID.ToString()});
                else if(fs.ObjSet.Contains(Markers[i].GetHashCode())==false) {
                   fs.ObjSet.Add(Markers[i].GetHashCode());
                  Markers[i].Save(fs,"Markers["+i+"]","",((uint)Markers[i].GetHashCode()).ToString());
                } else fs.Write(new FSItem('P') {Name="Markers["+i+"]", Hash=((uint)Markers[i].GetHashCode()).ToString()});
            } else fs.Write(new FSItem('P') {Name="Markers["+i+"]", Value="null"});
          }
     fs.Write(new FSItem('E') {Name="Markers", FieldID="1F2808FC9203C8FF"});  
     } 
     fs.Write(new FSItem('E') {Name=objName, FieldID=objID});
}
   
public override void Load(string fileName, ProgressCalc prg=null) {
  if(File.Exists(fileName)){
     using(FileStringLoader sr=new FileStringLoader(File.ReadAllBytes(fileName), prg))  Load(sr);
  }
}
   
 public override void LoadStr(string fileName, ProgressCalc prg=null) {
  if(File.Exists(fileName)) {
  using(FileStringLoader sr=new FileStringLoader(fileName, prg))  Load(sr);
  }
}

/// <summary>
/// Reads items until the first 'E' item not consumed by a field case. Items whose FieldID matches
/// no case, such as the object's own header, are passed over.
/// </summary>
public override void Load(FileStringLoader sr) {
  FSItem item;
  while(!sr.EndFile) {
    item=sr.Read();
    if(item.Mode=='E') return;
     switch(item.FieldID) { 

            case "357FA9A67F0609F1":  //ID  
                 var t357FA9A67F0609F4=item;
                 // A field of the expected type is parsed from the item itself; otherwise the loop
                 // skips items until it reaches an 'E' item with this field's id.
                 if(item.FieldType=="Long") {
                    if(t357FA9A67F0609F4.Mode=='E' && t357FA9A67F0609F4.FieldID=="357FA9A67F0609F1")  break;
                   ID= t357FA9A67F0609F4.AsLong();
                 }
                  else if(t357FA9A67F0609F4.Mode!='E' || t357FA9A67F0609F4.Mode=='E' && t357FA9A67F0609F4.FieldID!="357FA9A67F0609F1") 
                    do { t357FA9A67F0609F4=sr.Read(); if(t357FA9A67F0609F4.Mode=='E' && t357FA9A67F0609F4.FieldID=="357FA9A67F0609F1") break; } 
                     while(!sr.EndFile);
                 break;

            case "6F7FA9A2B20607D9":  //Name  
                 var t6F7FA9A2B20607D92=item;
                 if(item.FieldType=="Long") {
                    if(t6F7FA9A2B20607D92.Mode=='E' && t6F7FA9A2B20607D92.FieldID=="6F7FA9A2B20607D9")  break;
                   Name_TagID= t6F7FA9A2B20607D92.AsLong();
                 }
                  else if(t6F7FA9A2B20607D92.Mode!='E' || t6F7FA9A2B20607D92.Mode=='E' && t6F7FA9A2B20607D92.FieldID!="6F7FA9A2B20607D9") 
                    do { t6F7FA9A2B20607D92=sr.Read(); if(t6F7FA9A2B20607D92.Mode=='E' && t6F7FA9A2B20607D92.FieldID=="6F7FA9A2B20607D9") break; } 
                     while(!sr.EndFile);
                 break;

            case "17976768E706B668":  //Description  
                 var t17976768E706B6684=item;
                 if(item.FieldType=="Long") {
                    if(t17976768E706B6684.Mode=='E' && t17976768E706B6684.FieldID=="17976768E706B668")  break;
                   Description_TagID= t17976768E706B6684.AsLong();
                 }
                  else if(t17976768E706B6684.Mode!='E' || t17976768E706B6684.Mode=='E' && t17976768E706B6684.FieldID!="17976768E706B668") 
                    do { t17976768E706B6684=sr.Read(); if(t17976768E706B6684.Mode=='E' && t17976768E706B6684.FieldID=="17976768E706B668") break; } 
                     while(!sr.EndFile);
                 break;

            case "1F2808FC9203C8FF":  //Markers  
                   var item1F2808FC9203C8FF=item;
              // The list is read only when its header matches the expected list type and class id;
              // the next item is Count, and a Count that fails to parse gives 0 entries.
              if(item.ListType=="List" && item.FieldType=="Class" && item.ClassID=="091933983F02B607") { 
                     item1F2808FC9203C8FF=sr.Read(); int.TryParse(item1F2808FC9203C8FF.Value, out var Markers_length);
                      // The list is preallocated with nulls, so entries that are cut short or
                      // resolve to nothing stay null at their index.
                      Markers=new List<StoryMarker>(new StoryMarker[Markers_length]);
                  long Markers_StaticID;
                  uint Markers_Hash;
                  StoryMarker element1F2808FC9203C8FF;
                  for( var i=0;i<Markers_length;i++) {
                        item1F2808FC9203C8FF=sr.Read();
                        if(item1F2808FC9203C8FF.Mode=='E' && item1F2808FC9203C8FF.FieldID=="1F2808FC9203C8FF") break;
                        element1F2808FC9203C8FF=null;
                      if(!string.IsNullOrEmpty(item1F2808FC9203C8FF.StaticID)&&item1F2808FC9203C8FF.StaticID!="0") long.TryParse(item1F2808FC9203C8FF.StaticID, out Markers_StaticID);
                        else Markers_StaticID=0;
                      if(Markers_StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(Markers_StaticID)) 
                              element1F2808FC9203C8FF=(StoryMarker)ClassCreator.StaticObjects[Markers_StaticID];
                        else {
                      if(!string.IsNullOrEmpty(item1F2808FC9203C8FF.Hash)&&item1F2808FC9203C8FF.Hash!="0") uint.TryParse(item1F2808FC9203C8FF.Hash, out Markers_Hash);
                        else Markers_Hash=0;
                             // A hash seen earlier in this file reuses the marker already loaded;
                             // a 'P' item with no usable static id or known hash, such as a "null"
                             // entry, leaves the slot null.
                             if(Markers_Hash!=0 && sr.Exists(Markers_Hash)) element1F2808FC9203C8FF=(StoryMarker)sr.Objects[Markers_Hash];
                             else if(item1F2808FC9203C8FF.Mode!='P') {
                              element1F2808FC9203C8FF=new StoryMarker();
                              // The marker is registered under its hash before its body is loaded,
                              // so a later reference to the same hash resolves to this instance;
                              // its Load consumes items up to its own 'E'.
                              if(Markers_Hash!=0) sr.Objects[Markers_Hash]=element1F2808FC9203C8FF;
                              element1F2808FC9203C8FF.Load(sr);
                             }
                         }
                      Markers[i]=element1F2808FC9203C8FF;
                    }
                 }
                 // Ensures the reader ends just past the list's 'E' item, also when the header did
                 // not match or the loop stopped early.
                 if(item1F2808FC9203C8FF.Mode!='E' || item1F2808FC9203C8FF.Mode=='E' && item1F2808FC9203C8FF.FieldID!="1F2808FC9203C8FF") 
                    do { item1F2808FC9203C8FF=sr.Read(); if(item1F2808FC9203C8FF.Mode=='E' && item1F2808FC9203C8FF.FieldID=="1F2808FC9203C8FF") break; } 
                     while(!sr.EndFile);
                 break;
       } 
  }
}
 
 
#endregion Save/Load AscII 

#region LoadMod
/// <summary>
/// Reads the "BaseStoryLine" object from a mod string and applies it only when it has at least one
/// field; the root object is freed even when applying throws.
/// </summary>
public override void LoadMod(string data) {
    using(GStringReader sr=new GStringReader(data)) {
		if(sr.RootObject!=null) { 
			var root=sr.RootObject.ReadObject("BaseStoryLine");
	        try { if(root!=null && root.Fields!=null && root.Fields.Count>0) LoadMod(root); }
		    catch(Exception err) { throw err; }
		    finally { sr.RootObject.Free(); }
        }
    }
}

/// <summary>
/// Applies a mod as an overlay: only fields present in it overwrite the current values. Marker
/// children without a non-zero StaticObjectID are passed over.
/// </summary>
public override void LoadMod(ReadItem sr) {
  if(sr==null) return;
  ReadItem item=null;
    if(sr.Exists("ID")) ID=sr.ReadInt64("ID");
    if(sr.Exists("Name")) Name_TagID=sr.ReadInt64("Name");
    if(sr.Exists("Description")) Description_TagID=sr.ReadInt64("Description");
      item=sr.ReadObject("Markers");
       if(item!=null) {
         foreach(var kv in item.Fields) {
           long Markers_StaticID=0;
           if(kv.Value.Exists("StaticObjectID")) Markers_StaticID=kv.Value.ReadInt64("StaticObjectID");
             // A child whose static id matches an existing marker updates that marker in place.
             if(Markers_StaticID!=0) {   
                StoryMarker elmMarkers=null;
              foreach(var elm in Markers)  if(elm.Static_ObjectID==Markers_StaticID) { elmMarkers=elm; break; }
                 if(elmMarkers!=null) elmMarkers.LoadMod(kv.Value);
                else if(sr.Exists("Markers")) {
                         // An unmatched static id adds a new marker and registers it under that id
                         // in both ClassCreator.StaticObjects and ClassCreator.AllStaticObjects.
                         elmMarkers=new StoryMarker();
                                    elmMarkers.LoadMod(kv.Value);
                                  Markers.Add(elmMarkers);
                       if(kv.Value.Exists("StaticObjectID")) {
                                    elmMarkers.StoryMarker_ObjectID=kv.Value.ReadInt64("StaticObjectID");
              ClassCreator.StaticObjects[elmMarkers.StoryMarker_ObjectID]=elmMarkers;
            ClassCreator.AllStaticObjects[elmMarkers.StoryMarker_ObjectID]=elmMarkers;
                       }
                }
            }
          }
        }
   }

public override void InitMod(string data) {
    using(GStringReader sr=new GStringReader(data)) {
		if(sr.RootObject!=null) { 
			var root=sr.RootObject.ReadObject("BaseStoryLine");
	        try { if(root!=null && root.Fields!=null && root.Fields.Count>0) InitMod(root); }
		    catch(Exception err) { throw err; }
		    finally { sr.RootObject.Free(); }
        }
    }
}

/// <summary>
/// Unlike LoadMod, reads no scalar fields and adds no markers; it only forwards mod data to
/// existing markers matched by static id.
/// </summary>
public override void InitMod(ReadItem sr) {
  if(sr==null) return;
  ReadItem item=null;
      item=sr.ReadObject("Markers");
       if(item!=null) {
         foreach(var kv in item.Fields) {
           long Markers_StaticID=0;
           if(kv.Value.Exists("StaticObjectID")) Markers_StaticID=kv.Value.ReadInt64("StaticObjectID");
             if(Markers_StaticID!=0) {   
                StoryMarker elmMarkers=null;
              foreach(var elm in Markers)  if(elm.Static_ObjectID==Markers_StaticID) { elmMarkers=elm; break; }
                 if(elmMarkers!=null) elmMarkers.InitMod(kv.Value);
             }
           }
        }
   }
#endregion LoadMod
 

#region Serialize XML

public override string Serialize(string tag_name) {
 if(tag_name=="") tag_name="BaseStoryLine";
 using(GStringWriter sw=new GStringWriter()) {
     Serialize(sw, tag_name);
     return sw.ToString();
 }  
}

/// <summary>
/// Writes the class id constant, the three longs and the marker list as named fields.
/// </summary>
public override void Serialize(GStringWriter sw, string tag_name) {
 if(tag_name=="") tag_name="BaseStoryLine";
 if(sw==null) sw=new GStringWriter();
 sw.WriteObject(tag_name);
  sw.WriteField("ClassID", long.Parse("3177641179135253157"));
  sw.WriteField("ID",ID);
  sw.WriteField("Name",Name_TagID);
  sw.WriteField("Description",Description_TagID);
   if(Markers!=null) { 
  sw.WriteObject("Markers");
   sw.WriteField("Count",Markers.Count);
     for(int i=0; i<Markers.Count; i++) {
       if(Markers[i]!=null) {    
              // A static marker is written by object id alone; any other marker writes its hash
              // code and, the first time that hash appears in sw.ObjSet, a nested object named
              // after its index.
              if(Markers[i].StoryMarker_ObjectID!=0) sw.WriteField("Markers["+i+"].ObjectID", Markers[i].StoryMarker_ObjectID);
             else { sw.WriteField("Markers["+i+"].Hash", Markers[i].GetHashCode());
                  if(sw.ObjSet.Contains(Markers[i].GetHashCode())==false) {
                                Markers[i].Serialize(sw, "Markers["+i+"]");
                                     sw.ObjSet.Add(Markers[i].GetHashCode());
                      }
                   }
                 }
               }
      sw.WriteEndObject("Markers");
    } 
  sw.WriteEndObject(tag_name);
}
#endregion Serialize XML

#region Deserialize XML

/// <summary>
/// Returns null when the data has no root or the tag has no fields.
/// </summary>
public static  BaseStoryLine Deserialize(string data, string tag_name, bool isStatic=false) {
 if(tag_name=="") tag_name="BaseStoryLine";
 using(GStringReader sr=new GStringReader(data)) { 
 if(sr.RootObject!=null) {
     var item=sr.RootObject.ReadObject(tag_name);
     try {
     if(item!=null && item.Fields!=null && item.Fields.Count>0) {
       var obj=new BaseStoryLine();
        // When the stored class id does not match, the fresh instance is returned with default
        // values and no fields read.
        if(item.ReadInt64("ClassID")== 3177641179135253157) obj.Deserialize(item, isStatic); 
     return obj;  }
    }
  catch(Exception e) { throw e; }      
  finally {sr.RootObject.Free(); }
} }  return null;
}

/// <summary>
/// Markers is reset first, so a null item leaves an empty list rather than the previous markers.
/// </summary>
public override void Deserialize(ReadItem sr, bool isStatic=false) {
  Markers=new List<StoryMarker>();
  if(sr==null) return;
    int obj_uHash=0;
    long obj_StaticID=0;
    ReadItem obj_item=null;
     // With isStatic, the static id is recorded and this object is added to
     // ClassCreator.AllStaticObjects only if no object holds that id yet, so the first one
     // registered keeps it.
     if(sr.Exists("StaticObjectID") & isStatic) {BaseStoryLine_ObjectID=sr.ReadInt64("StaticObjectID");
      if(BaseStoryLine_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(BaseStoryLine_ObjectID)) ClassCreator.AllStaticObjects[BaseStoryLine_ObjectID]=this;}
     ID=sr.ReadInt64("ID");
     Name_TagID=sr.ReadInt64("Name");
     Description_TagID=sr.ReadInt64("Description");
      obj_item=sr.ReadObject("Markers");
       if(obj_item!=null) {
          int Markers_length=obj_item.ReadInt32("Count");
           Markers=new List<StoryMarker>(new StoryMarker[Markers_length]);
           for(var i=0;i<Markers_length;i++) {
             // An object id resolves only through ClassCreator.StaticObjects and leaves the slot
             // null when not registered; otherwise a hash already seen by the reader reuses that
             // marker.
             if(obj_item.Exists("Markers["+i+"].ObjectID")) {
                  obj_StaticID=obj_item.ReadInt64("Markers["+i+"].ObjectID");
              if(obj_StaticID!=0 && ClassCreator.StaticObjects.ContainsKey(obj_StaticID)) Markers[i]=(StoryMarker) ClassCreator.StaticObjects[obj_StaticID];
             }
             else if(obj_item.Exists("Markers["+i+"]") || obj_item.Exists("Markers["+i+"].Hash")) {
              obj_uHash=obj_item.ReadInt32("Markers["+i+"].Hash");
              if(obj_uHash!=0 && obj_item.StringReader.Exists(obj_uHash)) Markers[i]=(StoryMarker) obj_item.StringReader.Objects[obj_uHash];
                else {
                // A new marker is read from the nested object and registered under its hash
                // afterwards, so later entries with the same hash reuse it.
                Markers[i]=new StoryMarker();
                  var obj_item1=obj_item.ReadObject("Markers["+i+"]");
                  Markers[i].Deserialize(obj_item1, isStatic);
                  if(obj_uHash!=0) obj_item.StringReader.Objects[obj_uHash]=Markers[i];
                }
              }
            }
         }
      }
#endregion Deserialize XML
 }
}
