/*
 * Holds a marker with an integer Value, an ID, name and description tag IDs and a list of Ability
 * objects, and converts it to and from several representations: a dictionary pack list, a
 * positional binary stream, a tagged binary stream that tolerates unknown fields, an item-based
 * file format, a text object format and mod descriptions that patch existing data. The binary,
 * item-file and text writers write a static ability as a reference by ID and any other ability in
 * full only once, referring back to it later, and their readers rebuild one shared instance. Each
 * writer has a paired reader that must keep the same field order and markers.
 * ClassCreator.StaticObjects is the shared registry these paths consult. The copy constructor
 * behind the Clone methods shares static abilities and copies the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;



namespace LogicEngine
{
    /// <summary>
    /// Serializable class TimerMarker
    /// </summary>
    public class TimerMarker : ValueMarker, IPackable, IClonable
    {
        /// <summary>
        /// Index of this marker's dictionary in the pack list from the last Pack call; it only has
        /// meaning while Pack_ID equals the current pass ID.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Pack pass ID that Pack_Num belongs to. Pack compares it with the packID it is given, so
        /// a marker reached twice in one pass is written once and referenced by number the second
        /// time. A new pass ID from ClassCreator.NewPackID makes the old number stale without any
        /// reset.
        /// </summary>
        public long Pack_ID;
		/// <summary>
		/// Hook called by the parameterless constructor with each new instance, including those
		/// built by UnPack, DeserializeObject and the static Deserialize; the copy constructor does
		/// not chain to it, so clones do not raise it.
		/// </summary>
		public static Action<TimerMarker> OnObjectCreated;

        /// <summary>
        /// Concatenates the commands each ability yields, in list order, passing this marker to
        /// every call; an empty Abilities list gives an empty result.
        /// </summary>
        public System.Collections.Generic.List<LogicEngine.ICommand> GetCommands()
        {
            System.Collections.Generic.List<LogicEngine.ICommand> commands = new System.Collections.Generic.List<LogicEngine.ICommand>();

            foreach (LogicEngine.Ability curAbility in Abilities)
            {
                commands.AddRange(curAbility.GetCommands(this));

            }
            return commands;
        }

        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Pack treats a non-zero value that is present in ClassCreator.StaticObjects as a
        /// reference and writes no fields for it.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return TimerMarker_ObjectID; }

        }

        /// <summary>
        /// Within this class it is set only by Deserialize, when isStatic is true and the source
        /// has a StaticObjectID field; otherwise it stays 0.
        /// </summary>
        public long TimerMarker_ObjectID = 0;

        /// <summary>
        /// Abilities of marker
        /// </summary>
        public System.Collections.Generic.List<LogicEngine.Ability> Abilities = new System.Collections.Generic.List<LogicEngine.Ability>();



        /// <summary>
        /// Constructor
        /// </summary>
        public TimerMarker()
        {


			// The handler runs before any field is filled, so when UnPack or a deserializer
			// creates the marker the subscriber sees default values.
			if (OnObjectCreated != null)
                OnObjectCreated(this);

        }

        /// <summary>
        /// Get all fields as list for edit in dialogWin
        /// </summary>
        /// <param name="list">available fields list</param>
        /// <param name="goInDeep">get fields in nested fields</param>
        public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            // Passes false instead of goInDeep, so nested fields are never expanded for this type,
            // whatever the caller asks.
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }


        /// <summary>
        /// Destructor
        /// </summary>
        ~TimerMarker()
        {

        }

        /// <summary>
        /// CopyFrom method of serializable class
        /// </summary>
        /// <param name="obj">serializable object</param>
        public void CopyFrom(TimerMarker obj)
        {
            // A null source is ignored. Value and ID are copied, and the same Abilities list
            // object is taken over rather than copied, so adding to or clearing either marker's
            // list changes both. Name, description and static IDs are left as they were.
            if (obj == null) return;
            this.Value = obj.Value;
            this.ID = obj.ID;
            this.Abilities = obj.Abilities;
        }

        /// <summary>
        /// Constructor of copy serializable class
        /// We use clone of object only for legacy  serialization and version uncompatible struct serialization
        /// </summary>
        /// <param name="obj">serializable object</param>
        public TimerMarker(TimerMarker obj)
        {
            // With a null source the marker keeps the empty Abilities list from the field
            // initializer and default values everywhere else.
            if (obj == null) return;
            this.Value = obj.Value;
            // The copy gets a fresh ID from Uin.NewUIN instead of the source's ID, while Value and
            // the tag IDs are copied.
            this.ID = LogicEngine.Uin.NewUIN;
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            // A null source list stays null; otherwise every entry is rebuilt in order, so indices
            // match the source.
            if (obj.Abilities != null)
            {
                this.Abilities = new System.Collections.Generic.List<LogicEngine.Ability>();
                for (int i = 0; i < obj.Abilities.Count; i++)
                {
                    if (obj.Abilities[i] != null)
                    {

                        // Abilities registered in ClassCreator.StaticObjects are shared by
                        // reference, and any other ability is copied with the Ability copy
                        // constructor; null entries stay null.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
                        {
                            this.Abilities.Add(obj.Abilities[i]);
                        }
                        else
                        {
                            this.Abilities.Add(new Ability(obj.Abilities[i]));
                        }
                    }
                    else this.Abilities.Add(null);
                }
            }
            else this.Abilities = null;
        }
        /// <summary>
        /// Clear all arrays etc...
        /// </summary>
        public override void Clear()
        {
            // Empties the list in place rather than replacing it, so a list shared through
            // CopyFrom is emptied for both markers; the ValueMarker clearing then runs.
            if (Abilities != null) Abilities.Clear();
            base.Clear();
        }

        /// <summary>
        /// CloneObject method of serializable class
        /// </summary>
        /// <returns>clone of serializable object</returns>
        public TimerMarker Clone()
        {
            // Clone, CloneObject and CloneParent all use the copy constructor, so each returns a
            // marker with a new ID that shares only static abilities with this one.
            return new TimerMarker(this);
        }
        public object CloneObject()
        {
            return new TimerMarker(this);
        }
        public ValueMarker CloneParent()
        {
            return new TimerMarker(this) as ValueMarker;
        }

        /// <summary>
        /// Create dictionary object for pack in json
        /// </summary>
        /// <returns>pack list</returns>
        public override System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject()
        {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> result = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            // Each call starts a new pack pass, so Pack_ID values left by earlier passes no longer
            // match and every object reached is packed again.
            long packID = ClassCreator.NewPackID();
            Pack(result, packID);
            return result;
        }

        public override object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
        {
            // Returns a reference string "ClassName#number" instead of a new dictionary in two
            // cases: a registered static object is referenced by its static ID, and an object
            // already packed in this pass is referenced by its Pack_Num.
            string cn = this.GetType().Name;
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
                return cn + "#" + this.Static_ObjectID;
            if (Pack_ID == packID)
            {
                return cn + "#" + Pack_Num;
            }
            System.Collections.Generic.Dictionary<string, object> pack = new System.Collections.Generic.Dictionary<string, object>();
            // The pass ID and index are recorded before the abilities are packed, so any path that
            // reaches this marker again in the same pass gets the reference string rather than a
            // second dictionary.
            int num = Global.AddItem(packList, pack);
            Pack_ID = packID;
            Pack_Num = num;
            pack["Pack_Num"] = num;

            // A zero Value is omitted and UnPack then leaves the default. ID and the tag IDs are
            // stored as strings. Name and Description are tested for null, but the values stored
            // are their tag IDs.
            if (Value != 0)
                pack["Value"] = Value;
            pack["ID"] = ID.ToString();
            if (Name != null)
                pack["Name"] = Name_TagID.ToString();
            if (Description != null)
                pack["Description"] = Description_TagID.ToString();
            if (Abilities != null)
            {
                System.Collections.Generic.List<object> Abilities_List = new System.Collections.Generic.List<object>();
                // Stores each ability's Pack result in list order; UnPack passes each stored item
                // to ClassCreator.UnPack together with the same pack list.
                foreach (LogicEngine.Ability curentObj in Abilities)
                {
                    Abilities_List.Add(curentObj.Pack(packList, packID));
                }
                pack["Abilities"] = Abilities_List;
            }


            // The reference points at this marker's own slot; for example, "TimerMarker#0" when
            // Global.AddItem returned 0.
            return cn + "#" + num;
        }

        /// <summary>
        /// Gives null for a null or empty list or a null first entry; otherwise it decodes from
        /// index 0 with a fresh table of objects already built.
        /// </summary>
        public static TimerMarker UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
        {
            if (packList != null)
                if (packList.Count > 0)
                    if (packList[0] != null)
                    {
                        System.Collections.Generic.Dictionary<int, object> objList = new System.Collections.Generic.Dictionary<int, object>();
                        return UnPack(packList, 0, objList) as TimerMarker;
                    }
            return null;
        }


        public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList)
        {
            // IDs with any bit set in the upper 32 bits are static object IDs looked up in
            // ClassCreator.StaticObjects, giving null if absent; other IDs are pack-list indices,
            // so an id of 3 reads packList[3].
            if (id >> 32 != 0) //Static object
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int num = (int)id;

                // Returns the instance already built for this index, which keeps shared references
                // shared and ends cycles.
                if (objList.ContainsKey(num))
                    return objList[num];

                // An index past the end of the list gives null.
                if (num < packList.Count)
                {
                    System.Collections.Generic.Dictionary<string, object> pack = packList[num];
                    LogicEngine.TimerMarker cs = new LogicEngine.TimerMarker();
                    // The marker is put in objList before its fields and abilities are read, so an
                    // ability that refers back to index num gets this same instance.
                    objList[num] = cs;
                    // Each key is optional; a missing key leaves the constructor default, matching
                    // Pack's omission of a zero Value.
                    if (pack.ContainsKey("Pack_Num"))
                        cs.Pack_Num = System.Convert.ToInt32(pack["Pack_Num"]);
                    // Convert.ToInt32 and ToInt64 take the strings Pack wrote for ID and the tag
                    // IDs as well as boxed numbers.
                    if (pack.ContainsKey("Value"))
                        cs.Value = System.Convert.ToInt32(pack["Value"]);
                    if (pack.ContainsKey("ID"))
                        cs.ID = System.Convert.ToInt64(pack["ID"]);
                    if (pack.ContainsKey("Name"))
                        cs.Name_TagID = System.Convert.ToInt64(pack["Name"]);
                    if (pack.ContainsKey("Description"))
                        cs.Description_TagID = System.Convert.ToInt64(pack["Description"]);
                    if (pack.ContainsKey("Abilities"))
                    {
                        // Expects the List<object> that Pack stores under this key; any other type
                        // makes this cast throw.
                        System.Collections.Generic.List<object> lst = (System.Collections.Generic.List<object>)pack["Abilities"];
                        cs.Abilities = new System.Collections.Generic.List<Ability>(lst.Count);
                        foreach (object o in lst)
                        {
                            cs.Abilities.Add(ClassCreator.UnPack(o, packList, objList) as LogicEngine.Ability);
                        }
                    }
                    return cs;
                }

            }
            return null;
        }

        public override void SerializeToBinFile(string fileName)
        {
            // Writes the uncompressed SerializeBin bytes, replacing any existing file.
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Serialize compress object to binary fileName
        /// </summary>
        /// <param name="fileName">binary file name</param>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Writes the same bytes after Utils.CompressData; DeserializeFromBinFileZip reverses
            // this.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // This overload returns the raw buffer, while SerializeBinZip below returns
                // CompressData's output.
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Readers of this output must decompress first, as DeserializeBinZip does.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }




        /// <summary>
        /// Serialize object to binary
        /// </summary>
        /// <param name="bw">gbuffer file</param>
        public override void SerializeBin(GBufferWriter bw)
        {
            // Layout in order: class-name string, Value, ID, Name_TagID, Description_TagID, then
            // the ability count or -1. DeserializeBin reads everything after the name in exactly
            // this order, so a change here needs the same change there.
            bw.Write("TimerMarker");//ClassID
            //Serialize object versions
            bw.Write(Value);//Value of seconds to tick for timer
            bw.Write(ID);//ID of logic component
            bw.Write(Name_TagID);//Name of object
            bw.Write(Description_TagID);//Description of object
            if (Abilities == null)//Abilities of marker
            {
                // -1 marks a null list, so DeserializeBin can tell it apart from an empty list
                // written as count 0.
                bw.Write(-1);
            }
            else
            {
                bw.Write(Abilities.Count);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] == null)
                    {
                        // Per entry: -1 for null; -2 followed by the long static ID; otherwise the
                        // ability's HashID, followed by its full body only the first time the
                        // writer sees that HashID. A repeat writes only the int, and the reader
                        // maps it to the instance it already built.
                        bw.Write(-1);
                    }
                    else if (Abilities[i].Static_ObjectID != 0) //static object
                    {
                        bw.Write(-2);
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        int num = Abilities[i].HashID;
                        bw.Write(num);//HashID
                        // The saved-object set belongs to the writer, and the writer is passed
                        // into nested SerializeBin calls, so deduplication covers the whole
                        // stream.
                        if (!bw.ContainSavedObject(num))
                        {
                            // The HashID is recorded before the body is written, so if the ability
                            // is reached again while its own body is being written, only its
                            // HashID is emitted.
                            bw.AddToSaveObject(num);
                            Abilities[i].SerializeBin(bw);

                        }
                    }
                }
            }
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the uncompressed SerializeBinVersionSafe bytes.
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Same as above, passed through Utils.CompressData first.
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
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
        /// Serialize version safe object to binary
        /// </summary>
        /// <param name="bw">gbuffer file</param>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Writes the class name and a format number, then one block per field: a HashName
            // string, a HashID string built from the field name and type, an int slot, and the
            // value. The slot first gets a placeholder and is then overwritten with the absolute
            // end position of the block; DeserializeFieldVersionSafe seeks to that position when
            // it cannot match a field.
            bw.Write("TimerMarker");//ClassID
            bw.Write(5);//version of serizalizator
            bw.Write(Utils.GetHash(6492277578773216709, 1));//HashName
            bw.Write(Utils.GetHash("Value", "int"));//HashID
            // pos_size remembers where the slot is, so after the value is written the writer can
            // jump back, patch the slot and return.
            int pos_size = bw.Position;
            bw.Write(pos_size);//size of serialize object
            bw.Write(Value);//Value of seconds to tick for timer
            // If the slot sits at position 40 and writing Value leaves the writer at 48, position
            // 40 ends up holding 48 and writing resumes at 48.
            int pos = bw.Position;
            bw.Position = pos_size;
            bw.Write(pos);//size of serialized object
            bw.Position = pos;
            // Every following field repeats the same HashName, HashID, slot, value and patch
            // sequence; ReadField in the static constructor needs entries under these same two
            // keys for each field.
            bw.Write(Utils.GetHash(3854986338613201393, 8));//HashName
            bw.Write(Utils.GetHash("ID", "long"));//HashID
            pos_size = bw.Position;
            bw.Write(pos_size);//size of serialize object
            bw.Write(ID);//ID of logic component
            pos = bw.Position;
            bw.Position = pos_size;
            bw.Write(pos);//size of serialized object
            bw.Position = pos;
            bw.Write(Utils.GetHash(8034326776488789977, 8));//HashName
            bw.Write(Utils.GetHash("Name", "long"));//HashID
            pos_size = bw.Position;
            bw.Write(pos_size);//size of serialize object
            bw.Write(Name_TagID);//Name of object
            pos = bw.Position;
            bw.Position = pos_size;
            bw.Write(pos);//size of serialized object
            bw.Position = pos;
            bw.Write(Utils.GetHash(1699941084605888104, 8));//HashName
            bw.Write(Utils.GetHash("Description", "long"));//HashID
            pos_size = bw.Position;
            bw.Write(pos_size);//size of serialize object
            bw.Write(Description_TagID);//Description of object
            pos = bw.Position;
            bw.Position = pos_size;
            bw.Write(pos);//size of serialized object
            bw.Position = pos;
            bw.Write(Utils.GetHash(2043291595561986996, 1549457072735065385));//HashName
            bw.Write(Utils.GetHash("Abilities", "List<Ability>"));//HashID
            // The Abilities block's slot is patched only after every nested ability has been
            // written, so it spans their bodies too.
            pos_size = bw.Position;
            bw.Write(pos_size);//size of serialize object
            if (Abilities == null)//Abilities of marker
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Abilities.Count);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Abilities[i].Static_ObjectID != 0) //static object
                    {
                        bw.Write(-2);
                        bw.Write(Abilities[i].Static_ObjectID);
                    }
                    else
                    {
                        // Deduplicates by HashID as SerializeBin does, but writes nested abilities
                        // with their version-safe serializer, keeping the whole stream in one
                        // format.
                        int num = Abilities[i].HashID;
                        bw.Write(num);//HashID
                        if (!bw.ContainSavedObject(num))
                        {
                            bw.AddToSaveObject(num);
                            Abilities[i].SerializeBinVersionSafe(bw);

                        }
                    }
                }
            }
            // Patches the Abilities slot with the end of the list, which is also the end of this
            // object.
            pos = bw.Position;
            bw.Position = pos_size;
            bw.Write(pos);//size of serialized object
            bw.Position = pos;

        }





        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is silently skipped and the marker is unchanged; the other file
            // readers below behave the same way.
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Deserialize object for compress binary file fileName
        /// </summary>
        /// <param name="fileName">binary file name</param>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the file contents before the positional read.
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                this.DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                this.DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in the order SerializeBin writes them after its class-name string; the
        /// string itself is not read here. There is no field tagging, so the stream must match this
        /// exact layout.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int len = 0;
            int count = 0;
            Value = br.ReadInt32();
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
            count = br.ReadInt32();
            // -1 restores a null list; any other count starts a fresh list and drops the abilities
            // held before.
            if (count == -1)
            {
                this.Abilities = null;
            }
            else
            {
                this.Abilities = new List<Ability>();
                for (int i = 0; i < count; i++)
                {
                    // len holds the per-entry marker written by SerializeBin: -1 null, -2 static
                    // reference, anything else a HashID.
                    len = br.ReadInt32();
                    if (len == -1)
                    {
                        this.Abilities.Add(null);
                    }
                    else if (len == -2)//-2 == static object
                    {
                        long id = br.ReadInt64();
                        // An unknown or zero static ID still adds a null entry, so the list keeps
                        // its written length.
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            this.Abilities.Add(ClassCreator.StaticObjects[id] as Ability);
                        else
                            this.Abilities.Add(null);
                    }
                    else
                    {
                        // A HashID already seen by this reader reuses the earlier instance;
                        // otherwise the class name that the ability's SerializeBin wrote is read
                        // and ClassCreator.Create builds the object.
                        if (br.ContainReadObject(len))
                        {
                            this.Abilities.Add(br.GetReadObject(len) as Ability);
                        }
                        else
                        {
                            string className = br.ReadString();
                            // If ClassCreator.Create gives no Ability for the name, a null is
                            // added and the body is not read.
                            LogicEngine.Ability bufObj = ClassCreator.Create(className) as Ability;
                            if (bufObj != null)
                            {
                                // Registered under its HashID before its body is read, so back
                                // references inside that body resolve to this object.
                                br.AddToReadObject(len, bufObj);
                                bufObj.DeserializeBin(br);
                            }
                            this.Abilities.Add(bufObj);
                        }
                    }
                }
            }
        }

        public static LogicEngine.TimerMarker DeserializeObject(byte[] data)
        {
            // Builds the marker with the parameterless constructor, so OnObjectCreated fires
            // before any field is read.
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }

        public static LogicEngine.TimerMarker DeserializeObject(GBufferReader br)
        {
            LogicEngine.TimerMarker bufObj = new LogicEngine.TimerMarker();
            bufObj.DeserializeBin(br);
            return bufObj;
        }

        /// <summary>
        /// Reader for one field: consumes that field's value from the stream and stores it on the
        /// given marker.
        /// </summary>
        private delegate void DReadTimerMarkerField(GBufferReader br, TimerMarker obj);
        /// <summary>
        /// Maps field keys to readers; shared by all instances and filled once by the static
        /// constructor.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, DReadTimerMarkerField> ReadField = new System.Collections.Generic.Dictionary<string, DReadTimerMarkerField>();

        static TimerMarker()
        {
            // Each field is registered under two keys, the name-and-type hash and the numeric-pair
            // hash, which are the HashID and HashName that SerializeBinVersionSafe writes, so a
            // block matches by either.
            ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(6492277578773216709, 1)] = delegate (GBufferReader br, TimerMarker obj) { obj.Value = br.ReadInt32(); };//Value of seconds to tick for timer
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate (GBufferReader br, TimerMarker obj) { obj.ID = br.ReadInt64(); };//ID of logic component
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate (GBufferReader br, TimerMarker obj) { obj.Name_TagID = br.ReadInt64(); };//Name of object
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate (GBufferReader br, TimerMarker obj) { obj.Description_TagID = br.ReadInt64(); };//Description of object
            // Mirrors DeserializeBin's list loop, with the same -1 and -2 markers and HashID
            // reuse, but reads nested abilities with DeserializeBinVersionSafe.
            ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(2043291595561986996, 1549457072735065385)] = delegate (GBufferReader br, TimerMarker obj)//Abilities of marker
            {
                int len = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    // A null list returns at once; the count was the only value in the block.
                    obj.Abilities = null;
                    return;
                }
                obj.Abilities = new List<Ability>();
                for (int i = 0; i < count; i++)
                {
                    len = br.ReadInt32();
                    if (len == -1)
                    {
                        obj.Abilities.Add(null);
                    }
                    else if (len == -2)//-2 == static object
                    {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            obj.Abilities.Add(ClassCreator.StaticObjects[id] as Ability);
                        else
                            obj.Abilities.Add(null);
                    }
                    else
                    {
                        if (br.ContainReadObject(len))
                        {
                            obj.Abilities.Add(br.GetReadObject(len) as Ability);

                        }
                        else
                        {
                            string className = br.ReadString();
                            LogicEngine.Ability bufObj = ClassCreator.Create(className) as Ability;
                            // An ability that ClassCreator cannot build is added as null and its
                            // body is left unread.
                            if (bufObj != null)
                            {
                                br.AddToReadObject(len, bufObj);
                                bufObj.DeserializeBinVersionSafe(br);
                            }
                            obj.Abilities.Add(bufObj);
                        }
                    }
                }
            };
        }
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Reads a field count, then that many tagged field blocks. Any exception ends the
            // read: its message goes to Error.AddError and the method returns false, while fields
            // read before the failure keep their new values.
            bool result = true;
            try
            {
                int numbOfFields = br.ReadInt32();//count of fields
                for (int i = 0; i < numbOfFields; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                LogicEngine.Error.AddError(e.Message);
            }
            return result;
        }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Each block starts with the HashName, HashID and end position that
            // SerializeBinVersionSafe writes. HashName is tried first, then HashID. A field that
            // neither key knows is skipped by seeking to the end position, so a block with an
            // unrecognised field does not stop the read.
            string HashName = br.ReadString();
            string HashID = br.ReadString();
            int sizePosition = br.ReadInt32();
            if (ReadField.ContainsKey(HashName))
                ReadField[HashName](br, this);
            else
            {
                // Logged on every HashName miss, even when the HashID fallback then finds a
                // reader.
                Error.AddError("DeserializeBinVersionSafe: HashID TimerMarker." + HashID + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(HashID))
                    ReadField[HashID](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName TimerMarker." + HashID + " not found. Goto next field.");
                    br.Position = sizePosition;
                }
            }
        }
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the file before the tagged read.
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            // Wraps the bytes in a reader; the bool result of the tagged read is not returned by
            // this overload.
            using (GBufferReader br = new GBufferReader(data))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // Same as above, after Utils.DecompressData.
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                this.DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Works like DeserializeObject but uses the tagged reader; the bool result is dropped, so
        /// a failed read still returns a partly filled marker.
        /// </summary>
        public static LogicEngine.TimerMarker DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }

        }

        public static LogicEngine.TimerMarker DeserializeObjectVersionSafe(GBufferReader br)
        {
            LogicEngine.TimerMarker bufObj = new LogicEngine.TimerMarker();
            bufObj.DeserializeBinVersionSafe(br);
            return bufObj;
        }

        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Adds one unit to pc's maximum for each item Save writes for this marker: the header,
            // each non-zero scalar, the list header and count, each static, repeated or null
            // ability, the list end and the closing item. It recurses into an ability seen for the
            // first time. pc.ObjSet plays the part that fs.ObjSet plays in Save, so the branches
            // mirror Save's.
            pc.MaxValue++;//ClassID
            if (Value != 0)
            {
                pc.IncMax(1);
            }
            if (ID != 0)
            {
                pc.IncMax(1);
            }
            if (Name_TagID != 0)
            {
                pc.IncMax(1);
            }
            if (Description_TagID != 0)
            {
                pc.IncMax(1);
            }
            if (Abilities != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))//static object allready saved				
                        {
                            pc.ObjSet.Add(Abilities[i].GetHashCode());
                            Abilities[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }
        /// <summary>
        /// Save to new format file fileName
        /// </summary>
        /// <param name="fileName">file name</param>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // When a ProgressCalc is given, its maximum is computed first. The whole item stream
            // is built in memory and written to the file only after the saver block ends.
            if (prg != null) CalcMaxSize(prg);
            byte[] buf = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "TimerMarker", "4A19342E1F02BDE3", ((uint)this.GetHashCode()).ToString());
                buf = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, buf);
        }
        /// <summary>
        /// Save to new format file fileName
        /// </summary>
        /// <param name="fileName">file name</param>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Unlike Save, the saver is given the file name and writes the file itself.
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "TimerMarker", "4A19342E1F02BDE3", ((uint)this.GetHashCode()).ToString());
            }
        }


        /// <summary>
        /// Save to StringBuilder
        /// </summary>
        /// <param name="fs">file string builder</param>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With an objID, the opening item carries field type, class ID and field ID; nested
            // saves pass an empty objID and write only name, key and hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4A19342E1F02BDE3", FieldID = objID, KeyValue = key, Hash = objHash });//TimerMarker
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });//TimerMarker
            // Zero scalars are left out, and Load does not reset fields, so loading onto a used
            // marker keeps its old values for any field that was saved as zero.
            if (Value != 0)
            {
                fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "5A19340F7202BDC5", Value = Value.ToString() });//Value of seconds to tick for timer
            }
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() }); //ID of logic component
            }
            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() }); //Name of object
            }
            if (Description_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() }); //Description of object
            }
            if (Abilities != null)
            {
                // The list opens with an 'O' item whose list type, field type and class ID Load
                // checks, followed by a Count item that Load uses to size the list.
                fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "1C5B3AE15E036BB4", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString() });//Abilities of marker
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString() });
                for (int i = 0; i < Abilities.Count; i++)
                {
                    if (Abilities[i] != null)
                    {
                        // Element items: a StaticID for a non-zero Ability_ObjectID; the full
                        // nested object the first time a hash code is seen; a Hash-only item on
                        // repeats; and Value "null" for null entries.
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))//static object allready saved				
                        {
                            fs.ObjSet.Add(Abilities[i].GetHashCode());
                            Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Abilities[" + i + "]", Value = "null" });
                    }
                }
                // These 'E' items close the list and then this object; Load relies on them to know
                // where reading stops.
                fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "1C5B3AE15E036BB4" });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });//TimerMarker
        }




        /// <summary>
        /// Load from new format file fileName
        /// </summary>
        /// <param name="fileName">file name</param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }
        /// <summary>
        /// Load from new format file fileName
        /// </summary>
        /// <param name="fileName">file name</param>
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
        /// Load
        /// </summary>
        /// <param name="sr">file string loaded</param>
        public override void Load(FileStringLoader sr)
        {
            // Reads items until this object's 'E' item or the end of input. The switch matches on
            // FieldID, so items whose IDs it does not list are passed over one at a time.
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                if (item.Mode == 'E') return;
                //Serialize object versions
                switch (item.FieldID)
                {
                    case "5A19340F7202BDC5": //Value of seconds to tick for timer
                        {
                            var itemReturn = item;
                            // If the stored field type matches, the value comes from this item;
                            // otherwise items are consumed up to the 'E' item with the same
                            // FieldID.
                            if (item.FieldType == "Int")
                            {
                                if (itemReturn.Mode == 'E' && itemReturn.FieldID == "5A19340F7202BDC5") continue;
                                this.Value = itemReturn.AsInt();
                            }
                            else
                            {
                                if (itemReturn.Mode == 'E' && (itemReturn.Mode != 'E' || (itemReturn.FieldID == "5A19340F7202BDC5"))) continue;
                                do
                                {
                                    itemReturn = sr.Read();
                                    if (itemReturn.Mode == 'E' && (itemReturn.FieldID == "5A19340F7202BDC5")) break;
                                } while (!sr.EndFile);
                            }
                            continue;
                        }
                    case "357FA9A67F0609F1": //ID of logic component
                        {
                            var itemReturn = item;
                            if (item.FieldType == "Long")
                            {
                                if (itemReturn.Mode == 'E' && itemReturn.FieldID == "357FA9A67F0609F1") continue;
                                this.ID = itemReturn.AsLong();
                            }
                            else
                            {
                                if (itemReturn.Mode == 'E' && (itemReturn.Mode != 'E' || (itemReturn.FieldID == "357FA9A67F0609F1"))) continue;
                                do
                                {
                                    itemReturn = sr.Read();
                                    if (itemReturn.Mode == 'E' && (itemReturn.FieldID == "357FA9A67F0609F1")) break;
                                } while (!sr.EndFile);
                            }
                            continue;
                        }
                    case "6F7FA9A2B20607D9": //Name of object
                        {
                            var itemReturn = item;
                            if (item.FieldType == "Long")
                            {
                                if (itemReturn.Mode == 'E' && itemReturn.FieldID == "6F7FA9A2B20607D9") continue;
                                this.Name_TagID = itemReturn.AsLong();
                            }
                            else
                            {
                                if (itemReturn.Mode == 'E' && (itemReturn.Mode != 'E' || (itemReturn.FieldID == "6F7FA9A2B20607D9"))) continue;
                                do
                                {
                                    itemReturn = sr.Read();
                                    if (itemReturn.Mode == 'E' && (itemReturn.FieldID == "6F7FA9A2B20607D9")) break;
                                } while (!sr.EndFile);
                            }
                            continue;
                        }
                    case "17976768E706B668": //Description of object
                        {
                            var itemReturn = item;
                            if (item.FieldType == "Long")
                            {
                                if (itemReturn.Mode == 'E' && itemReturn.FieldID == "17976768E706B668") continue;
                                this.Description_TagID = itemReturn.AsLong();
                            }
                            else
                            {
                                if (itemReturn.Mode == 'E' && (itemReturn.Mode != 'E' || (itemReturn.FieldID == "17976768E706B668"))) continue;
                                do
                                {
                                    itemReturn = sr.Read();
                                    if (itemReturn.Mode == 'E' && (itemReturn.FieldID == "17976768E706B668")) break;
                                } while (!sr.EndFile);
                            }
                            continue;
                        }
                    case "1C5B3AE15E036BB4": // Abilities list of marker
                        {
                            FSItem itemAbilities = item;
                            // The list is read only if the opening item has the expected list
                            // type, field type and class ID; otherwise the code after the loop
                            // skips to the list's closing item.
                            if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
                            {
                                itemAbilities = sr.Read();//start object
                                int count;
                                // A Count that fails to parse leaves count at 0, which gives an
                                // empty list.
                                int.TryParse(itemAbilities.Value, out count);
                                // Presized with nulls so each index can be assigned directly; an
                                // element that matches no rule stays null.
                                Abilities = new List<Ability>(new Ability[count]);
                                for (int i = 0; i < count; i++)
                                {
                                    itemAbilities = sr.Read();//size
                                    // An early list end stops the loop and leaves the remaining
                                    // slots null.
                                    if (itemAbilities.Mode == 'E' && itemAbilities.FieldID == "1C5B3AE15E036BB4") break;
                                    {
                                        long id = 0;
                                        UInt32 hash = 0;
                                        LogicEngine.Ability bufObj = null;
                                        // Resolution order: a non-zero StaticID found in
                                        // ClassCreator.StaticObjects; then a non-zero Hash already
                                        // in sr.Objects; then, for an item that is not a plain 'P'
                                        // property, a new Ability loaded from the items that
                                        // follow. A "null" value item matches none of these and
                                        // stays null.
                                        if (!string.IsNullOrEmpty(itemAbilities.StaticID) && itemAbilities.StaticID != "0") long.TryParse(itemAbilities.StaticID, out id);
                                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                        {
                                            bufObj = ClassCreator.StaticObjects[id] as LogicEngine.Ability;
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(itemAbilities.Hash) && itemAbilities.Hash != "0") UInt32.TryParse(itemAbilities.Hash, out hash);
                                            if (hash != 0 && sr.Exists(hash))
                                            {
                                                bufObj = sr.Objects[hash] as LogicEngine.Ability;
                                            }
                                            else
                                            {
                                                if (itemAbilities.Mode != 'P')
                                                {
                                                    bufObj = new LogicEngine.Ability();
                                                    // Registered under its hash before loading, so later
                                                    // Hash-only items and self references resolve to
                                                    // this object.
                                                    if (hash != 0) sr.Objects[hash] = bufObj;
                                                    bufObj.Load(sr);
                                                }
                                            }
                                        }
                                        Abilities[i] = bufObj;
                                    }
                                }

                            }
                            // After the loop the last item read is normally an element, not the
                            // list's 'E', so items are consumed until that closing item; the check
                            // avoids reading past it when the loop already stopped on it.
                            if (itemAbilities.Mode != 'E' || (itemAbilities.Mode == 'E' && itemAbilities.FieldID != "1C5B3AE15E036BB4"))//not close List<Ability>
                            {
                                do
                                {
                                    itemAbilities = sr.Read();
                                    if (itemAbilities.Mode == 'E' && itemAbilities.FieldID == "1C5B3AE15E036BB4") break;
                                } while (!sr.EndFile);
                            }
                            continue;
                        }

                }
            }
        }

        /// <summary>
        /// Load from mod description
        /// </summary>
        /// <param name="data">mod description</param>
        public override void LoadMod(string data)
        {
            // Parses the mod text and applies the TimerMarker object under the root if that object
            // has fields; the root is freed in the finally block whether or not applying succeeds.
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    var obj = gsr.RootObject.ReadObject("TimerMarker");
                    try
                    {
                        if (obj != null)
                            if (obj.Fields != null)
                                if (obj.Fields.Count > 0)
                                    LoadMod(obj);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsr.RootObject.Free();
                    }
                }
            }
        }
        public override void LoadMod(ReadItem sr)
        {
            // Only fields present in the mod change; absent ones keep their current values.
            if (sr == null) return;
            ReadItem ro = null;
            //Serialize object versions
            if (sr.Exists("Value")) Value = sr.ReadInt32("Value");//Value of seconds to tick for timer
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");//ID of logic component
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");//Name of object
            if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");//Description of object
            ro = sr.ReadObject("Abilities");// Abilities of marker
            if (ro != null)
            {
                // Entries without a non-zero StaticObjectID are ignored. An existing ability with
                // a matching Static_ObjectID is patched in place. Otherwise a new Ability is
                // loaded from the entry, appended, and registered under that ID in both
                // ClassCreator.StaticObjects and AllStaticObjects.
                foreach (var child in ro.Fields)
                {
                    long staticID = 0;
                    if (child.Value.Exists("StaticObjectID")) staticID = child.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        Ability so = null;
                        foreach (var p in Abilities)
                        {
                            if (p.Static_ObjectID == staticID)
                            {
                                so = p;
                                break;
                            }
                        }
                        if (so != null)
                        {
                            so.LoadMod(child.Value);
                        }
                        else if (sr.Exists("Abilities"))
                        {
                            so = new Ability();
                            so.LoadMod(child.Value);
                            Abilities.Add(so);
                            if (child.Value.Exists("StaticObjectID"))
                            {
                                so.Ability_ObjectID = child.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[so.Ability_ObjectID] = so;
                                ClassCreator.AllStaticObjects[so.Ability_ObjectID] = so;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Load init data from mod description
        /// </summary>
        /// <param name="data">mod description</param>
        public override void InitMod(string data)
        {
            // Same parsing, selection and freeing as LoadMod(string), but it applies InitMod.
            using (GStringReader gsr = new GStringReader(data))
            {
                if (gsr.RootObject != null)
                {
                    var obj = gsr.RootObject.ReadObject("TimerMarker");
                    try
                    {
                        if (obj != null)
                            if (obj.Fields != null)
                                if (obj.Fields.Count > 0)
                                    InitMod(obj);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsr.RootObject.Free();
                    }
                }
            }
        }
        public override void InitMod(ReadItem sr)
        {
            // Unlike LoadMod, scalar fields are left alone and unmatched entries are ignored; only
            // abilities already in the list whose Static_ObjectID matches an entry's
            // StaticObjectID receive InitMod.
            if (sr == null) return;
            ReadItem ro = null;
            ro = sr.ReadObject("Abilities");// Abilities of marker
            if (ro != null)
            {
                foreach (var child in ro.Fields)
                {
                    long staticID = 0;
                    if (child.Value.Exists("StaticObjectID")) staticID = child.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        Ability so = null;
                        foreach (var p in Abilities)
                        {
                            if (p.Static_ObjectID == staticID)
                            {
                                so = p;
                                break;
                            }
                        }
                        if (so != null)
                        {
                            so.InitMod(child.Value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// get object description in text format
        /// </summary>
        /// <param name="tag_name">object name</param>
        /// serialization method of Serializable class
        /// <returns>object description string</returns>
        public override string Serialize(string tag_name)
        {
            // An empty tag name falls back to "TimerMarker"; the result is the writer's full text.
            if (tag_name == "") tag_name = "TimerMarker";
            using (LogicEngine.GStringWriter code = new LogicEngine.GStringWriter())
            {
                Serialize(code, tag_name);
                return code.ToString();
            }
        }

        public override void Serialize(LogicEngine.GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "TimerMarker";
            if (sw == null) sw = new LogicEngine.GStringWriter();
            // Every scalar field is written even when zero, together with a fixed ClassID that the
            // static Deserialize checks before reading any fields.
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 5339356205917847011);
            sw.WriteField("Value", Value); //Value of seconds to tick for timer
            sw.WriteField("ID", ID); //ID of logic component
            sw.WriteField("Name", Name_TagID); //Name of object
            sw.WriteField("Description", Description_TagID); //Description of object
            if (Abilities != null) // Abilities of marker
            {
                sw.WriteObject("Abilities");
                sw.WriteField("Count", Abilities.Count);
                for (int i = 0; i < Abilities.Count; i++)
                {
                    // A static ability is written as an ObjectID field. Any other ability gets a
                    // Hash field, plus the full object under "Abilities[i]" the first time
                    // sw.ObjSet sees that hash code. Null entries write nothing, and Deserialize
                    // leaves their slots null.
                    if (Abilities[i] != null)
                    {
                        if (Abilities[i].Ability_ObjectID != 0)
                        {
                            sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))//static object allready saved
                            {
                                Abilities[i].Serialize(sw, "Abilities[" + i + "]");
                                sw.ObjSet.Add(Abilities[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Abilities");
            }
            sw.WriteEndObject(tag_name);
        }

        public static LogicEngine.TimerMarker Deserialize(string data, string tag_name, bool isStatic = false)
        {
            // Returns null when the data has no root, no object under tag_name, or an object with
            // no fields. A non-empty object with a different ClassID still gives a new marker,
            // with every field left at its default.
            if (tag_name == "") tag_name = "TimerMarker";
            using (LogicEngine.GStringReader rs = new LogicEngine.GStringReader(data))
            {
                if (rs.RootObject != null)
                {
                    var obj = rs.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (obj != null)
                        {
                            if (obj.Fields != null)
                            {
                                if (obj.Fields.Count > 0)
                                {
                                    var rez = new LogicEngine.TimerMarker();
                                    if (obj.ReadInt64("ClassID") == 5339356205917847011)
                                        rez.Deserialize(obj, isStatic);
                                    return rez;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        rs.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Read fields from source object readField
        /// </summary>
        /// <param name="sr">source object</param>
        public override void Deserialize(LogicEngine.ReadItem sr, bool isStatic = false)
        {
            // The list is reset first, so a null reader or a missing Abilities object leaves an
            // empty list rather than null or the previous contents.
            this.Abilities = new System.Collections.Generic.List<LogicEngine.Ability>();
            if (sr != null)
            {
                {
                    int num = 0;
                    long staticID = 0;
                    LogicEngine.ReadItem roItem = null;
                    // With isStatic and a StaticObjectID present, the marker takes that ID and
                    // registers itself in AllStaticObjects, keeping any object already registered
                    // under it.
                    if (sr.Exists("StaticObjectID") & isStatic)
                    {
                        TimerMarker_ObjectID = sr.ReadInt64("StaticObjectID");
                        if (TimerMarker_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TimerMarker_ObjectID))
                            ClassCreator.AllStaticObjects[TimerMarker_ObjectID] = this;
                    }
                    // Scalars are read without an existence check; what a missing key yields is up
                    // to ReadItem.
                    this.Value = sr.ReadInt32("Value"); //Value of seconds to tick for timer
                    this.ID = sr.ReadInt64("ID"); //ID of logic component
                    this.Name_TagID = sr.ReadInt64("Name"); //Name of object
                    this.Description_TagID = sr.ReadInt64("Description"); //Description of object
                    roItem = sr.ReadObject("Abilities"); // Abilities of marker
                    if (roItem != null)
                    {
                        int count = roItem.ReadInt32("Count");
                        // Presized with nulls; a static ID not found in StaticObjects, or an index
                        // with neither key, leaves its slot null.
                        this.Abilities = new System.Collections.Generic.List<LogicEngine.Ability>(new LogicEngine.Ability[count]);
                        for (int i = 0; i < count; i++)
                        {
                            if (roItem.Exists("Abilities[" + i + "].ObjectID"))
                            {
                                staticID = roItem.ReadInt64("Abilities[" + i + "].ObjectID");
                                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    this.Abilities[i] = ClassCreator.StaticObjects[staticID] as LogicEngine.Ability;
                                }
                            }
                            else if (roItem.Exists("Abilities[" + i + "]") || roItem.Exists("Abilities[" + i + "].Hash"))
                            {
                                // A non-zero hash already known to the shared StringReader reuses
                                // that ability. Otherwise a new one is built from the
                                // "Abilities[i]" object and, if the hash is non-zero, registered,
                                // so later indices with the same hash share it.
                                num = roItem.ReadInt32("Abilities[" + i + "].Hash");
                                if (num != 0 && roItem.StringReader.Exists(num))
                                {
                                    this.Abilities[i] = roItem.StringReader.Objects[num] as LogicEngine.Ability;
                                }
                                else
                                {
                                    this.Abilities[i] = new LogicEngine.Ability();
                                    LogicEngine.ReadItem ri = roItem.ReadObject("Abilities[" + i + "]");
                                    this.Abilities[i].Deserialize(ri, isStatic);
                                    if (num != 0) roItem.StringReader.Objects[num] = this.Abilities[i];
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
