/*
 * Stores an EncounterRoll, which is a list of EncounterEntityType references plus one
 * clLocationType, in several persistence formats. The formats are an in-memory pack into
 * dictionaries, a plain binary stream, a versioned binary stream whose fields can be skipped, a
 * line-item text format through FileStringSaver and FileStringLoader, and a tagged text form read
 * through GStringReader. It can also merge mod overlays into an existing object. In each format a
 * referenced object is written as null, as a static ID resolved through
 * ClassCreator.StaticObjects, or as an identity key whose full body is written only the first
 * time, so shared and cyclic references come back as single instances. Each writer and its reader
 * must stay in step field by field. The versioned reader finds its per-field code through the
 * static ReadField table.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// A nonzero EncounterRoll_ObjectID marks a static instance, which other objects refer to by ID
    /// instead of embedding its contents.
    /// </summary>
    public class EncounterRoll: IPackable, IClonable
    {
        /// <summary>
        /// Static hook run for each object built by the parameterless constructor, including the
        /// objects the deserializers create with new EncounterRoll(); objects made by the copy
        /// constructor never raise it.
        /// </summary>
        public static Action<EncounterRoll> OnObjectCreated;
        /// <summary>
        /// Pack_Num and Pack_ID record the slot this object got in a pack list and the pass that
        /// put it there; Pack compares Pack_ID with the current pass so it emits a back-reference
        /// instead of packing the object twice.
        /// </summary>
        public int Pack_Num = 0;
        public long Pack_ID = 0;
        public EncounterRoll PrototypeObject = null;
        /// <summary>
        /// Nonzero makes Pack return an ID reference instead of a body, provided the ID is
        /// registered in ClassCreator.StaticObjects; Deserialize sets it only when isStatic is
        /// true.
        /// </summary>
        public long EncounterRoll_ObjectID = 0L;
        public string EditorObjectName { get; set; }

        /// <summary>
        /// The binary writers test this property on referenced objects to choose between writing an
        /// ID reference and writing an embedded body.
        /// </summary>
        public long Static_ObjectID { get { return EncounterRoll_ObjectID; } }

        /// <summary>
        /// Maps a field key read from a versioned stream to the code that reads that field's body
        /// into an object; each field is stored under two keys, so DeserializeFieldVersionSafe can
        /// try the first key and fall back to the second.
        /// </summary>
        private static Dictionary<string, DReadEncounterRollField> ReadField = new Dictionary<string, DReadEncounterRollField>();
        /// <summary>
        /// Runs once before the class is first used, so the table is complete before any versioned
        /// read happens.
        /// </summary>
        static EncounterRoll()
        {
            // Versioned reader for Encounters, laid out like the Encounters block of
            // SerializeBinVersionSafe; the same delegate is stored under both keys that the writer
            // emits for this field.
            ReadField[Utils.GetHash("Encounters", "List<EncounterEntityType>")] = ReadField[Utils.GetHash(2151224541681092337L, 8034649252531944855L)] = (GBufferReader br, EncounterRoll obj) => 
            {
                int hash = 0;
                int cnt = 0;
                
                // A count of -1 means the list was null when written, while 0 gives an empty list,
                // so null and empty survive a round trip as different values.
                cnt = (int)(br.ReadInt32());
                
              
                if (cnt == -1)
                    obj.Encounters = null;
                else
                {
                    int i;
                
                    obj.Encounters = new List<EncounterEntityType>();
                    
                    for (i = 0; i < cnt; i ++)
                    {
                        // Marker for each element: -1 for null, -2 for a static object whose long
                        // ID follows, and anything else is the identity key the writer took from
                        // HashID.
                        hash = (int)(br.ReadInt32());
                      
                    
                        if (hash == -1)
                            obj.Encounters.Add(null);
                        else if (hash == -2)
                        {
                            // A static ID that is zero or not registered gives a null slot rather
                            // than an error, so the list keeps its written length.
                            long obj_id = br.ReadInt64();
                            // GetStaticObject
                          
                            if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
                                obj.Encounters.Add((EncounterEntityType)ClassCreator.StaticObjects[obj_id]);
                            else
                                obj.Encounters.Add(null);
                        }
                        else if (br.ContainReadObject(hash))
                            obj.Encounters.Add((EncounterEntityType)br.GetReadObject(hash));
                        else
                        {
                            // First time this key appears, the body follows as a type name and
                            // then the versioned fields; the object is registered under the key
                            // before its body is read, so any later reference to it, even one
                            // inside its own body, returns this same instance.
                            EncounterEntityType new_obj = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                            if (new_obj != null )
                            {
                                br.AddToReadObject(hash, new_obj);
                                new_obj.DeserializeBinVersionSafe(br);
                            }
                            
                            // When the type name does not produce an EncounterEntityType, a null
                            // is still added, so the element indexes stay aligned with the written
                            // list.
                            obj.Encounters.Add(new_obj);
                        }
                    }
                }
           
            };
            // Versioned reader for Location, using the same markers as one list element: -1, -2
            // with a static ID, an already-read key, or a new object given as a type name plus
            // versioned body.
            ReadField[Utils.GetHash("Location", "clLocationType")] = ReadField[Utils.GetHash(421848950425854331L, 7602695188719878047L)] = (GBufferReader br, EncounterRoll obj) => 
            {
                int hash = 0;
                
                hash = (int)(br.ReadInt32());
                
                if (hash == -1)
                    obj.Location = null;
                else if (hash == -2)
                {
                    long obj_id = br.ReadInt64();
                    // GetStaticObject
                  
                    if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
                        obj.Location = (clLocationType)ClassCreator.StaticObjects[obj_id];
                    else
                        obj.Location = null;
                }
                else if (br.ContainReadObject(hash))
                    obj.Location = (clLocationType)br.GetReadObject(hash);
                else
                {
                    obj.Location = ClassCreator.Create(br.ReadString()) as clLocationType;
                    if (obj.Location != null )
                    {
                        br.AddToReadObject(hash, obj.Location);
                        obj.Location.DeserializeBinVersionSafe(br);
                    }
                }
                   
            };
        }
        
        /// <summary>
        /// 0 means no identity key has been assigned yet.
        /// </summary>
        int hashID = 0;
        /// <summary>
        /// Identity key the binary writers emit for non-static references; the parameterless
        /// constructor assigns it, while objects from the copy constructor start at 0 and get a key
        /// here the first time HashID is read.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }
        
        // Fields
        public List<EncounterEntityType> Encounters = new List<EncounterEntityType>();
        public clLocationType Location;    
        
        // Constructor
        public EncounterRoll()
        {
            hashID = ClassCreator.NewHash;
            // The hook runs after the hash is set, so a subscriber can already read HashID.
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
 
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {                 
        }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {                 
        }
       
        ~EncounterRoll()
        {            
            // Destructor
        }

        
        
        /// <summary>
        /// Shallow copy: this object ends up holding obj's own Encounters list instance, so adding
        /// to or clearing either list affects both. A null argument leaves this object unchanged.
        /// </summary>
        public void CopyFrom(EncounterRoll obj)
        {
            if (obj == null) return;   
            this.Encounters = obj.Encounters;
            this.Location = obj.Location;
        }       
        
        /// <summary>
        /// Builds a new Encounters list holding the same element references as obj, in order and
        /// with nulls kept; no element is cloned, static or not, and Location is the same instance.
        /// A null obj leaves the default empty list and a null Location. This constructor does not
        /// chain to the parameterless one, so OnObjectCreated is not raised and hashID stays 0
        /// until HashID is read.
        /// </summary>
        public EncounterRoll(EncounterRoll obj)
        {
            if (obj == null) return;
            
            if (obj.Encounters != null)
            {
                this.Encounters = new List<EncounterEntityType>();
                for (int i = 0;  i < obj.Encounters.Count; i++)
                    if (obj.Encounters[i] != null)
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Encounters[i].Static_ObjectID))
                            Encounters.Add(obj.Encounters[i]);
                        else
                            Encounters.Add(obj.Encounters[i]);
                    else
                        Encounters.Add(null);
            }
            else
                Encounters = null;

                if (obj.Location != null)
                    if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
                        this.Location = obj.Location;
                    else
                        this.Location = obj.Location;
                else
                    this.Location = null;        
        }
        
        /// <summary>
        /// Empties the list in place, so a list shared through CopyFrom is emptied for every
        /// holder; it also calls Clear on the referenced Location object itself rather than
        /// dropping the reference.
        /// </summary>
        public void Clear()
        {
            if (Encounters != null)
                Encounters.Clear();
            

            if (Location != null)
                Location.Clear();
        }
        
        /// <summary>
        /// Clone and CloneObject both go through the copy constructor, so the result has its own
        /// list but shares every element and the Location.
        /// </summary>
        public EncounterRoll Clone()
        {   
            return new EncounterRoll(this);
        }
        
        public object CloneObject()
        {   
            return new EncounterRoll(this);
        }

        /// <summary>
        /// Starts a new pack pass named by the current tick count, so objects marked in an earlier
        /// pass are packed again instead of becoming references; the returned list holds one
        /// dictionary for each packed object.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {   
            List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
            long pack_id = DateTime.Now.Ticks;
            this.Pack(data, pack_id);
            return data;
        }

        /// <summary>
        /// Returns a reference string made of the type name, '#', and a number: the static ID for a
        /// registered static object, or the list index for anything else. An object already packed
        /// in this pass returns its earlier index instead of a second copy, which also ends cycles.
        /// For example, if Global.AddItem gives the root index 0, the result is 'EncounterRoll#0',
        /// and any later reference to it in the same pass also returns 'EncounterRoll#0'.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string name = this.GetType().Name;
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
                return name + "#" + Static_ObjectID;
            
            if (Pack_ID == packID)
                return name + "#" + Pack_Num;

            var obj = new Dictionary<string, object>();
            int num = Global.AddItem(packList, obj);
            // Pack_ID and Pack_Num are set before the children are packed, so a child that refers
            // back to this object gets the reference string instead of recursing.
            this.Pack_ID = packID;
            this.Pack_Num = num;
            obj["Pack_Num"] = num;
            // A null list writes no 'Encounters' key; each element entry stores whatever its own
            // Pack returns.
            if (Encounters != null)
            {
                List<object> plist = new List<object>();
                foreach (var item in Encounters)
                    plist.Add(item.Pack(packList, packID));
                obj["Encounters"] = plist;
            }

            if (this.Location != null)
                obj["Location"] = this.Location.Pack(packList, packID);
            return name + "#" + num;  
        }
        
        /// <summary>
        /// Treats entry 0 of the list as the root, and returns null for a null or empty list or a
        /// null first entry; objList is new for each call, so instances are shared only within one
        /// unpack.
        /// </summary>
        public static EncounterRoll UnPackObject(List<Dictionary<string, object>> packList)
        {   
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (EncounterRoll)UnPack(packList, 0, objList);
            }
            return null;  
        }
        
        /// <summary>
        /// An id with any bit set above the low 32 is a static object ID looked up in
        /// ClassCreator.StaticObjects; otherwise its low 32 bits index packList. For example, id 3
        /// reads packList[3], while id 4294967296 (1 shifted left by 32) is looked up as a static
        /// ID. It returns null when the static ID is unknown or the index is past the end of the
        /// list.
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
                int num = (int)id;
                object old_obj = null;
                if (objList.TryGetValue(num, out old_obj))
                    return old_obj;
                
                if (num < packList.Count)
                {
                    Dictionary<string, object> obj = packList[num];
                    EncounterRoll new_obj = new EncounterRoll();
                    // Registered before the fields are read, so references back to index num,
                    // cycles included, return this instance.
                    objList[num] = new_obj;
                    if (obj.TryGetValue("Pack_Num", out old_obj))
                        new_obj.Pack_Num = Convert.ToInt32(old_obj);
                    
                    // When the key is missing, the list stays at the empty default from the field
                    // initializer rather than null.
                    if (obj.TryGetValue("Encounters", out old_obj))
                    {
                        List<object> plist = (List<object>)old_obj;
                        new_obj.Encounters = new List<EncounterEntityType>(plist.Count);
                        foreach (var item in plist)
                            new_obj.Encounters.Add((EncounterEntityType)ClassCreator.UnPack(item, packList, objList));
                    }

                    // When the key is missing, Location stays null.
                    if (obj.TryGetValue("Location", out old_obj))
                        new_obj.Location = (clLocationType)ClassCreator.UnPack(old_obj, packList, objList);
                    return new_obj;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Writes the plain binary form, which begins with the type name that
        /// DeserializeFromBinFile skips.
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        
        /// <summary>
        /// The same bytes as SerializeToBinFile, compressed with Utils.CompressData;
        /// DeserializeFromBinFileZip reads them back.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Plain layout: type name, then the Encounters count or -1 for a null list, one marker per
        /// element, then the Location marker. A marker is -1 for null, -2 followed by the long
        /// static ID, or the object's HashID, followed by that object's full SerializeBin output
        /// only the first time this writer sees that HashID. For example, a list [A, A] with A
        /// non-static writes count 2, A's HashID and A's body, then A's HashID alone.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("EncounterRoll");
                          
            if (Encounters == null)
                bw.Write(-1);
            else
            {
                bw.Write(Encounters.Count);
                for (int i = 0;  i < Encounters.Count; i++)
                {
                    if (Encounters[i] == null)
                        bw.Write(-1);
                    else if (Encounters[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Encounters[i].Static_ObjectID);
                    }
                    else
                    {
                        int obj_num = Encounters[i].HashID;
                        bw.Write(obj_num);
                        // The saved-object set belongs to this writer for the whole write, so an
                        // object referenced from several places, or from inside itself, is written
                        // once.
                        if (!bw.ContainSavedObject(obj_num))
                        {
                            bw.AddToSaveObject(obj_num);
                            // Nested objects are written with their own SerializeBin, and the
                            // reader parses them with DeserializeBin.
                            Encounters[i].SerializeBin(bw);
                        }
                    }
                }
            }

            if (Location == null)
                bw.Write(-1);
            else if (Location.Static_ObjectID != 0) 
            {
                bw.Write(-2);
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                int obj_num = Location.HashID;
                bw.Write(obj_num);
                if (!bw.ContainSavedObject(obj_num))
                {
                    bw.AddToSaveObject(obj_num);
                    Location.SerializeBin(bw); 
                }
            }
        }
        
        /// <summary>
        /// Versioned form written to a file; DeserializeFromBinFileVersionSafe reads it back.
        /// </summary>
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
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Versioned layout: type name, field count, then for each field two hash keys, a slot for
        /// the end offset, and the body. A reader matches a field by either key and jumps to the
        /// end offset when it recognises neither, so writer and reader can differ in the fields
        /// they know.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("EncounterRoll");
            // Must equal the number of field blocks written below; a reader loops exactly this
            // many times.
            bw. Write(2); // Count of fields
            
            // The order of the two keys must match DeserializeFieldVersionSafe, which tries the
            // first key and falls back to the second.
            bw.Write(Utils.GetHash(2151224541681092337L, 8034649252531944855L));
            bw.Write(Utils.GetHash("Encounters", "List<EncounterEntityType>"));
            // Placeholder for the field's end position, overwritten once the body has been
            // written.
            int pos = bw.Position;
            bw.Write(pos);
            
            if (Encounters == null)
                bw.Write(-1);
            else
            {
                bw.Write(Encounters.Count);
                for (int i = 0;  i < Encounters.Count; i++)
                {
                    if (Encounters[i] == null)
                        bw.Write(-1);
                    else if (Encounters[i].Static_ObjectID != 0)
                    {
                        bw.Write(-2);
                        bw.Write(Encounters[i].Static_ObjectID);
                    }
                    else
                    {
                        int obj_num = Encounters[i].HashID;
                        bw.Write(obj_num);
                        if (!bw.ContainSavedObject(obj_num))
                        {
                            bw.AddToSaveObject(obj_num);
                            // Nested objects use their own versioned form here, matching the
                            // DeserializeBinVersionSafe call made inside the ReadField delegate.
                            Encounters[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Back-patch: move to the placeholder, store where the body ended, then return to the
            // end and go on. For example, if the placeholder sits at 40 and the body ends at 73,
            // then 73 is written at 40, and a reader that does not know this field sets its
            // position to 73.
            int spos = bw.Position;
            bw.Position = pos;
            bw.Write(spos);
            bw.Position = spos;

            bw.Write(Utils.GetHash(421848950425854331L, 7602695188719878047L));
            bw.Write(Utils.GetHash("Location", "clLocationType"));
            pos = bw.Position;
            bw.Write(pos);
            
            if (Location == null)
                bw.Write(-1);
            else if (Location.Static_ObjectID != 0) 
            {
                bw.Write(-2);
                bw.Write(Location.Static_ObjectID);
            }
            else
            {
                int obj_num = Location.HashID;
                bw.Write(obj_num);
                if (!bw.ContainSavedObject(obj_num))
                {
                    bw.AddToSaveObject(obj_num);
                    Location.SerializeBinVersionSafe(bw); 
                }
            }
            spos = bw.Position;
            bw.Position = pos;
            bw.Write(spos);
            bw.Position = spos;
        }
        
        /// <summary>
        /// A missing file is ignored, and the object keeps its current values.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }


        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // The type name is read and discarded, with no check that it names this class.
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
        /// This reads only what SerializeBin writes after the "EncounterRoll" type string. The
        /// caller has to have consumed that string already, as ClassCreator.Create(br.ReadString())
        /// does for nested objects and the byte[] readers do.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int hash = 0;
            int cnt = 0;
       
            // A count of -1 restores a null list; any other count replaces the list rather than
            // appending to it.
            cnt = br.ReadInt32();
            if (cnt == -1)
                Encounters = null;
            else
            {
                int i;

                Encounters = new List<EncounterEntityType>();

                for (i = 0; i < cnt; i ++)
                {
                    // Same markers as the versioned reader: -1 null, -2 static ID, a key already
                    // read, or a new body.
                    hash = br.ReadInt32();
                    if (hash == -1)
                        Encounters.Add(null);
                    else if (hash == -2)
                    {
                        long obj_id = br.ReadInt64();
                        // GetStatic_Object
                        if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
                            Encounters.Add((EncounterEntityType)ClassCreator.StaticObjects[obj_id]);
                        else
                            Encounters.Add(null);
                    }
                    else if (br.ContainReadObject(hash))
                        Encounters.Add((EncounterEntityType)br.GetReadObject(hash));
                    else
                    {
                        // A nested object's body is in the plain form its SerializeBin writes.
                        EncounterEntityType new_obj = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
                        if (new_obj != null )
                        {
                            // Registered before its body is read, so references back to it from
                            // inside that body resolve to this instance.
                            br.AddToReadObject(hash, new_obj);
                            new_obj.DeserializeBin(br);
                        }
                        Encounters.Add(new_obj);
                    }
                }
            }

            // Location uses the same markers as a single list element.
            hash = br.ReadInt32();
            if (hash == -1)
                Location = null;
            else if (hash == -2)
            {
                long obj_id = br.ReadInt64();
                // GetStatic_Object
                if (obj_id != 0 && ClassCreator.StaticObjects.ContainsKey(obj_id))
                    Location = (clLocationType)ClassCreator.StaticObjects[obj_id];
                else
                    Location = null;
            }
            else if (br.ContainReadObject(hash))
                Location = (clLocationType)br.GetReadObject(hash);
            else
            {
                Location = ClassCreator.Create(br.ReadString()) as clLocationType;
                if (Location != null )
                {
                    br.AddToReadObject(hash, Location);
                    Location.DeserializeBin(br);
                }
            }
             
        }
        
        /// <summary>
        /// Static entry points for callers without an instance: they skip the type name and build a
        /// new object, which raises OnObjectCreated, before reading into it.
        /// </summary>
        public static EncounterRoll DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        
        public static EncounterRoll DeserializeObject(GBufferReader br)
        {
            EncounterRoll new_obj = new EncounterRoll();
            new_obj.DeserializeBin(br);
            return new_obj;
        }
        
        /// <summary>
        /// Expects the reader to be past the type name; it reads the field count and hands each
        /// field block to DeserializeFieldVersionSafe. Any exception stops the read, is recorded
        /// through Error.AddError, and makes the result false; fields read before the failure keep
        /// their new values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int fieldCount = br.ReadInt32();
                for (int field = 0; field < fieldCount; field++)
                    this.DeserializeFieldVersionSafe(br);
            }
            catch (System.Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }
        
        delegate void DReadEncounterRollField(GBufferReader br, EncounterRoll obj);
        
        /// <summary>
        /// Reads one field header, made of the two keys from SerializeBinVersionSafe and the end
        /// offset of the body. A known key runs its reader, which consumes the body; if neither key
        /// is known, errors are logged and the reader jumps to the end offset, leaving that body
        /// unread.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString(); 
            int pos = br.ReadInt32();

            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
                return;
            }
Error.AddError("DeserializeBinVersionSafe: HashID EncounterRoll."+ hashName+ " not found. Try load by hashName...");

            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
                return;
            }
Error.AddError("DeserializeBinVersionSafe: HashName EncounterRoll."+ hashName+ " not found. Goto next field.");           
            br.Position = pos;
        }
        
        /// <summary>
        /// Decompresses, skips the type name, then reads the versioned fields; a missing file
        /// leaves the object unchanged.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
        
        /// <summary>
        /// The caller supplies bytes that start with the type name; only the versioned overload for
        /// a reader positioned after it returns a success flag.
        /// </summary>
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
        
        /// <summary>
        /// Builds a new object, which raises OnObjectCreated, and fills it from versioned bytes;
        /// read failures are logged, not thrown, so a partly filled object can come back.
        /// </summary>
        public static EncounterRoll DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return  DeserializeObjectVersionSafe(br);
            }
        }
        
        public static EncounterRoll DeserializeObjectVersionSafe(GBufferReader br)
        {
            EncounterRoll new_obj = new EncounterRoll();
            new_obj.DeserializeBinVersionSafe(br);
            return new_obj;
        }
        
        /// <summary>
        /// Adds to pc's maximum one unit for each item Save writes for this object: its start and
        /// end items, the list's header, count and end items, one per null, static or repeated
        /// element, plus the recursive total of each element or Location met for the first time.
        /// For example, a list [null, static E, new F] with a null Location adds 1+2+1+1+1+1 plus
        /// F's total, matching the seven items Save writes here plus F's own. pc.ObjSet marks
        /// objects by GetHashCode, so shared ones count once.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
       	 	pc.MaxValue++;

            if (this.Encounters != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int j = 0; j < Encounters.Count; j ++ )
                {
                    if (Encounters[j] != null)
                    {
                        // Tests the same ID that Save tests, so static elements are counted the
                        // way they are written.
                        if (Encounters[j].EncounterEntityType_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Encounters[j].GetHashCode()))
                        {
                            pc.ObjSet.Add(Encounters[j].GetHashCode());
                            Encounters[j].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax(1);
                    }
                    else
                        pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            

            if (this.Location != null)
            {
                if (this.Location.clLocationType_ObjectID != 0)
                    pc.IncMax(1);
                else if (!pc.ObjSet.Contains(this.Location.GetHashCode()))
                {
                    pc.ObjSet.Add(this.Location.GetHashCode());
                    this.Location.CalcMaxSize(pc);
                }
                else
                    pc.IncMax(1);
            }
	        pc.MaxValue++;
        }
        // Save     
        public  void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            byte[] data = null;
            using(var fs = new FileStringSaver(prg))
            {
                Save(fs, "EncounterRoll", "5DDAA9D394010552", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Same as Save, except the file name is handed to FileStringSaver instead of writing the
        /// bytes afterwards.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "EncounterRoll", "5DDAA9D394010552", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes this object as a start item, then its fields, then an end item carrying objName
        /// and objID. With an empty objID only name, key and hash go into the start item; with one
        /// set it also carries the class and field IDs. The ID strings here must match the case
        /// labels and checks in Load.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5DDAA9D394010552", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (Encounters != null)
            {
                // The start item carries the list's field ID, and the 'E' item after the elements
                // repeats it, so Load can tell where the list stops.
                fs.Write(new FSItem('O') { Name = "Encounters", FieldID = "1DDAAF52AF0106F1", ListType = "List", FieldType = "Class", ClassID = "6F80CEED00063D97", Hash = ((uint)Encounters.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Encounters.Count.ToString() });
                for (int i = 0; i < Encounters.Count; i ++)
                {
                    // Each element is written in one of four ways: a static ID, a full nested Save
                    // the first time fs.ObjSet sees its hash code, a hash-only reference after
                    // that, or Value 'null'. Nested elements get an empty objID, so their start
                    // item carries no field ID.
                    if (Encounters[i] != null)
                    {
                        if (Encounters[i].EncounterEntityType_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Encounters[" + i + "]", StaticID = Encounters[i].EncounterEntityType_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Encounters[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Encounters[i].GetHashCode());
                            Encounters[i].Save(fs, "Encounters[" + i + "]", "", ((uint)Encounters[i].GetHashCode()).ToString());
                            
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "Encounters[" + i + "]", Hash = ((uint)Encounters[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Encounters[" + i + "]", Value = "null" });
                }            
                fs.Write(new FSItem('E') { Name = "Encounters", FieldID = "1DDAAF52AF0106F1" });         
            }
            

            // Location carries its field ID in every form, so Load can route it whether it is a
            // static reference, a full body, or a hash reference.
            if (Location != null)
            {
                if (Location.clLocationType_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Location", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "05DAB562A701217B", StaticID = Location.clLocationType_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Location.GetHashCode()))
                {
                    fs.ObjSet.Add(Location.GetHashCode());
                    Location.Save(fs, "Location", "05DAB562A701217B", ((uint)Location.GetHashCode()).ToString()); 
                }
                else
                    fs.Write(new FSItem('P') { Name = "Location", Hash = ((uint)Location.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "05DAB562A701217B" });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID }); 
        }
    
        /// <summary>
        /// Does nothing if the file is missing; otherwise it reads the bytes and parses them into
        /// this object.
        /// </summary>
        public  void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using(var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }


        public  void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using(var fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
         /// <summary>
         /// Reads items until this object's end item, which is the first 'E' not consumed inside a
         /// field handler. Items are dispatched by FieldID; items with any other field ID are read
         /// and dropped one at a time. Fields absent from the input keep their current values.
         /// </summary>
         public void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
					FSItem fi = sr.Read();
					if (fi.Mode == 'E') return;
					switch (fi.FieldID)
					{
						case "1DDAAF52AF0106F1": // Encounters
							// Kept so the list's own end item can still be recognised after fi has
							// been reused for the items inside the list.
							var listItem = fi;
							if (fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "6F80CEED00063D97")
							{
								// The item after the list header is the count; a value that does
								// not parse leaves count at 0.
								fi = sr.Read();
								int count;
								int.TryParse(fi.Value, out count);
								// Pre-sized with nulls so each slot is assigned by index; slots
								// the input does not fill stay null.
								Encounters = new List<EncounterEntityType>(new EncounterEntityType[count]);
								for (int i6 = 0; i6 < count; i6 ++ )
								{
									fi = sr.Read();
									// An end item for this list that arrives before count elements
									// ends the list early.
									if (fi.Mode == 'E' && fi.FieldID == listItem.FieldID)
										break;
                        			long staticObjID = 0;
                        			UInt32 objectID = 0;
									EncounterEntityType objEncounters = null;
									// A static ID found in ClassCreator.StaticObjects wins.
									// Otherwise the hash names an object already loaded in this
									// read, or, for a start item, a new object whose body follows.
									// A 'P' item with an unknown hash, such as Value 'null',
									// leaves the slot null.
									if (!string.IsNullOrEmpty(fi.StaticID) && fi.StaticID != "0")
									Int64.TryParse(fi.StaticID, out staticObjID);
									if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                                        objEncounters = (EncounterEntityType)ClassCreator.StaticObjects[staticObjID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fi.Hash) && fi.Hash != "0")
                                            UInt32.TryParse(fi.Hash, out objectID);
                                        if (objectID != 0 && sr.Exists(objectID))
                                        objEncounters = (EncounterEntityType)sr.Objects[objectID];
                                        else if (fi.Mode != 'P')
                                        {
                                        	objEncounters = new EncounterEntityType();
                                        	// Registered before its body loads, so references back
                                        	// to it during loading resolve to the same instance.
                                        	if (objectID != 0)
                                        	    sr.Objects[objectID] = objEncounters;
                                            objEncounters.Load(sr);
                                        }
                                    }
                                    Encounters[i6] = objEncounters;
								}
								// The early end item has already been consumed, so go straight to
								// the next field of this object.
								if (fi.Mode == 'E' &&  fi.FieldID == listItem.FieldID) 
									continue;
							}
							// After a full count the list's own end item is still unread, and this
							// loop consumes it; a header with another list type or class ID skips
							// the whole list the same way.
							while(!sr.EndFile)
							{
								fi = sr.Read();
								if (fi.Mode == 'E' && fi.FieldID == listItem.FieldID) break;
							}
						break;
						case "05DAB562A701217B": // Location
							// Only a Location written with the expected class ID is read; any
							// other form is skipped up to Location's end item.
							if (fi.FieldType == "Class" && fi.ClassID == "698232FE4B383F9F")
							{
								// A stray end item for Location is ignored.
								if (! (fi.Mode == 'E' && fi.FieldID == "05DAB562A701217B"))
								{
                        			long staticObjID = 0;
                        			UInt32 objectID = 0;
									clLocationType objLocation = null;
									// Resolved in the same order as list elements: static ID, then
									// a hash already seen in this read, then a new object for a
									// start item; a 'P' item with an unknown hash sets Location to
									// null.
									if (!string.IsNullOrEmpty(fi.StaticID) && fi.StaticID != "0")
									Int64.TryParse(fi.StaticID, out staticObjID);
									if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                                        objLocation = (clLocationType)ClassCreator.StaticObjects[staticObjID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fi.Hash) && fi.Hash != "0")
                                            UInt32.TryParse(fi.Hash, out objectID);
                                        if (objectID != 0 && sr.Exists(objectID))
                                        objLocation = (clLocationType)sr.Objects[objectID];
                                        else if (fi.Mode != 'P')
                                        {
                                        	objLocation = new clLocationType();
                                        	if (objectID != 0)
                                        	    sr.Objects[objectID] = objLocation;
                                            objLocation.Load(sr);
                                        }
                                    }
                                    Location = objLocation;
								}
							}
							else
								if (fi.Mode != 'E' || (fi.Mode == 'E' && fi.FieldID != "05DAB562A701217B"))
								while(!sr.EndFile)
								{
									fi = sr.Read();
									if (fi.Mode == 'E' && fi.FieldID == "05DAB562A701217B") break;
								}
						break;
					}
            }
        }

        /// <summary>
        /// Parses the text with GStringReader, takes the object tagged 'EncounterRoll', and applies
        /// it as a mod only if it has fields; the parsed tree is freed whether or not applying
        /// throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("EncounterRoll");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            LoadMod(item);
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
        /// Merges mod data into this object instead of replacing it. An entry under 'Encounters' is
        /// matched to an existing element by static ID and merged into it; with no match, a new
        /// element is created, filled, appended and registered under that ID. Entries without a
        /// nonzero StaticObjectID are ignored.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem child = null;
            long staticID;
            long uid;
            child = sr.ReadObject("Encounters");
            if (child != null)
            {
                foreach (var item in child.Fields)
                {
                    staticID = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        EncounterEntityType obj = null;
                        foreach (var s in Encounters)
                        {
                            if (s.Static_ObjectID == staticID)
                            {
                                obj = s;
                                break;
                            }
                        }
                        if (obj != null)
                            obj.LoadMod(item.Value);
                        else if (sr.Exists("Encounters"))
                        {
                            obj = new EncounterEntityType();
                            obj.LoadMod(item.Value);
                            Encounters.Add(obj);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                obj.EncounterEntityType_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                // Registered in both StaticObjects and AllStaticObjects, so later
                                // lookups by this ID in either table return the new element.
                                ClassCreator.StaticObjects[obj.EncounterEntityType_ObjectID] = obj;
                                ClassCreator.AllStaticObjects[obj.EncounterEntityType_ObjectID] = obj;
                            }
                        }
                    }
                }
            }

           
            // A ValueID replaces Location with the static object of that ID when one is
            // registered, and otherwise leaves Location as it is. Without a ValueID, the mod data
            // is merged into the current Location, and nothing happens if Location is null.
            if (sr.Exists("Location"))
            {
                child = sr.ReadObject("Location");
                if (child != null)
                {
                    if (child.Exists("ValueID"))
                    {
                        uid = child.ReadInt64("ValueID");
                        if (uid != 0 && ClassCreator.AllStaticObjects.ContainsKey(uid))
                            Location = (clLocationType)ClassCreator.AllStaticObjects[uid];
                    }
                    else if (Location != null)
                        Location.LoadMod(child);
                }
            }
        }
        /// <summary>
        /// Same parsing and freeing as LoadMod(string), but the tagged object is passed to InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject("EncounterRoll");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            InitMod(item);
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
        /// Like LoadMod(ReadItem), but it only touches what already exists: matching Encounters
        /// elements get InitMod, unmatched entries add nothing, and Location changes only through a
        /// ValueID.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem child = null;
            long staticID;
            long uid;
            child = sr.ReadObject("Encounters");
            if (child != null)
            {
                foreach (var item in child.Fields)
                {
                    staticID = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        EncounterEntityType obj = null;
                        foreach (var s in Encounters)
                        {
                            if (s.Static_ObjectID == staticID)
                            {
                                obj = s;
                                break;
                            }
                        }
                        if (obj != null)
                            obj.InitMod(item.Value);
                    }
                }
            }

           
            if (sr.Exists("Location"))
            {
                child = sr.ReadObject("Location");
                if (child != null)
                {
                    if (child.Exists("ValueID"))
                    {
                        uid = child.ReadInt64("ValueID");
                        if (uid != 0 && ClassCreator.AllStaticObjects.ContainsKey(uid))
                            Location = (clLocationType)ClassCreator.AllStaticObjects[uid];
                    }
                }
            }
        }


        /// <summary>
        /// An empty tag name falls back to 'EncounterRoll'; the text built by the writer overload
        /// is returned.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "EncounterRoll";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes a tagged object: first a ClassID constant that Deserialize checks, then the
        /// fields. Each element and Location is written as an ObjectID when static, or as a Hash
        /// key followed by the full nested object the first time sw.ObjSet sees that hash code.
        /// Null elements write nothing, so their slots come back null.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "EncounterRoll";
            if (sw == null) sw = new GStringWriter(); 
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 6762904516636509522);
            if (Encounters != null)
            {
                sw.WriteObject("Encounters");
                sw.WriteField("Count", Encounters.Count);
                for (int i = 0; i < Encounters.Count; i++)
                {
                    if (Encounters[i] != null)
                    {
                        if (Encounters[i].EncounterEntityType_ObjectID != 0)
                            sw.WriteField("Encounters[" + i + "].ObjectID", Encounters[i].EncounterEntityType_ObjectID);
                        else
                        {
                            sw.WriteField("Encounters[" + i + "].Hash", Encounters[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Encounters[i].GetHashCode()))
                            {
                                Encounters[i].Serialize(sw, "Encounters[" + i + "]");
                                sw.ObjSet.Add(Encounters[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Encounters");

            }


            if (Location != null)
            {
                if (Location.clLocationType_ObjectID != 0)
                    sw.WriteField("Location.ObjectID", Location.clLocationType_ObjectID);
                else
                {
                    sw.WriteField("Location.Hash", Location.GetHashCode());
                    if (!sw.ObjSet.Contains(Location.GetHashCode()))
                    {
                        Location.Serialize(sw, "Location");
                        sw.ObjSet.Add(Location.GetHashCode());
                    }
                }               
            }
            sw.WriteEndObject(tag_name);
        }
   
        /// <summary>
        /// Returns null if the text has no root, or if the tagged object is missing or has no
        /// fields. A ClassID different from the one Serialize writes still gives a new object, just
        /// with nothing read into it. The parsed tree is freed in every case.
        /// </summary>
        public static EncounterRoll Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "EncounterRoll";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem item = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            var res = new EncounterRoll();
                            if (item.ReadInt64("ClassID") == 6762904516636509522)
                                res.Deserialize(item, isStatic);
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

        /// <summary>
        /// Resets Encounters to an empty list and Location to null before reading, so anything
        /// absent from sr stays at those defaults; a null sr just performs the reset.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Encounters = new List<EncounterEntityType>();
            Location = null;
            if (sr != null)
            {
                int hash = 0;
                long uid = 0;
                ReadItem child = null;
                // Only when isStatic is set does the stored ID become this object's static ID; it
                // is registered in AllStaticObjects unless another object already holds that ID.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.EncounterRoll_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (EncounterRoll_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(EncounterRoll_ObjectID))
                        ClassCreator.AllStaticObjects[EncounterRoll_ObjectID] = this;
                }

                child = sr.ReadObject("Encounters");
                if (child != null)
                {
                    int cnt = child.ReadInt32("Count");
                    // Pre-sized with nulls; an index that has no ObjectID, no Hash and no nested
                    // key keeps a null slot, matching how null elements were written.
                    Encounters = new List<EncounterEntityType>(new EncounterEntityType[cnt]);
                    for (int i = 0; i < cnt; i++)
                    {
                        if (child.Exists("Encounters[" + i + "].ObjectID"))
                        {
                            uid = child.ReadInt64("Encounters[" + i + "].ObjectID");
                            // ObjectID is resolved through StaticObjects only; an unknown ID
                            // leaves the slot null.
                            if (uid != 0 && ClassCreator.StaticObjects.ContainsKey(uid))
                                Encounters[i] = (EncounterEntityType)ClassCreator.StaticObjects[uid];
                        }
                        else
                        if (child.Exists("Encounters[" + i + "]") || child.Exists("Encounters[" + i + "].Hash"))
                        {
                            // A hash already seen in this read returns the earlier instance;
                            // otherwise the nested object is read and then stored under its hash
                            // for later references. For example, Encounters[0].Hash = 5 with a
                            // nested body and Encounters[1].Hash = 5 put one instance in both
                            // slots.
                            hash = child.ReadInt32("Encounters[" + i + "].Hash");
                            if (hash != 0 && child.StringReader.Exists(hash))
                                Encounters[i] = (EncounterEntityType)child.StringReader.Objects[hash];
                            else
                            {
                                Encounters[i] = new EncounterEntityType();
                                ReadItem fi = child.ReadObject("Encounters[" + i + "]");
                                Encounters[i].Deserialize(fi, isStatic);
                                if (hash != 0)
                                    child.StringReader.Objects[hash] = Encounters[i];
                            }
                        }
                    }
                }


                // Location follows the same rules as one list element, with its keys read directly
                // from sr.
                if (sr.Exists("Location.ObjectID"))
                {
                    uid = sr.ReadInt64("Location.ObjectID");
                    if (uid != 0 && ClassCreator.StaticObjects.ContainsKey(uid))
                        Location = (clLocationType)ClassCreator.StaticObjects[uid];
                }
                else
                if (sr.Exists("Location") || sr.Exists("Location.Hash"))
                {
                    hash = sr.ReadInt32("Location.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                        Location = (clLocationType)sr.StringReader.Objects[hash];
                    else
                    {
                        Location = new clLocationType();
                        ReadItem fi = sr.ReadObject("Location");
                        Location.Deserialize(fi, isStatic);
                        if (hash != 0)
                            sr.StringReader.Objects[hash] = Location;
                    }
                }
            }
        }
    }    
}
