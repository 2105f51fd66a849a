/*
 * Holds three long values (an ID, a name tag ID and a description tag ID) and moves them through
 * five persistence formats: dictionary-list packing that shares repeated references, a fixed-order
 * binary layout, a hash-keyed binary layout that tolerates added or removed fields, an item stream
 * through FileStringSaver and FileStringLoader, and a text form through GStringWriter and
 * GStringReader. The static constructor fills the ReadField table, which the hash-keyed reader
 * uses to send each stored field to its setter. Every binary writer puts the type name first, and
 * every byte-array or file reader skips that string before reading fields. Pack keeps Pack_ID and
 * Pack_Num on the instance so that later references in the same pass become back-references.
 */
using System.Collections.Generic;
using System.IO;


namespace LogicEngine
{
    public class StoryMarker : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Raised by the parameterless constructor, which the unpack and deserialize factories use;
        /// the copy constructor does not call it, so clones are not announced.
        /// </summary>
        public static System.Action<StoryMarker> OnObjectCreated;



        /// <summary>
        /// Slot index this object received in the packList during the pass recorded in Pack_ID.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Pass ID of the last Pack call that wrote this object; a match with the current pass
        /// makes Pack return a back-reference instead of a second dictionary.
        /// </summary>
        public long Pack_ID;
        //EXPORTED BLOCKDATA!
            public long StoryMarker_ObjectID;
            public override string EditorObjectName { get; set; }
            /// <summary>
            /// A non-zero value that is also a key in ClassCreator.StaticObjects makes Pack write
            /// only a "StoryMarker#&lt;id&gt;" reference.
            /// </summary>
            public override long Static_ObjectID { get { return StoryMarker_ObjectID; } }      
        //EXPORTED BLOCKDATA!


        private static Dictionary<string, DReadStoryMarkerField> ReadField;
        /// <summary>
        /// Reads one stored field value from the reader and assigns it to the given object.
        /// </summary>
        private delegate void DReadStoryMarkerField(GBufferReader br, StoryMarker obj);
        static StoryMarker()
        {
           // Each field is registered under two keys: a hash of its name and type, and a hash
           // built from a numeric field ID. The version-safe reader can therefore match either
           // key.
           ReadField = new Dictionary<string, DReadStoryMarkerField>();
           // The chained assignment stores one delegate under both keys; every delegate reads
           // exactly one Int64, which is the same width that SerializeBinVersionSafe writes.
           ReadField[Utils.GetHash("ID", "long")] = 
            ReadField[Utils.GetHash(3854986338613201393, 8)] = 
                (GBufferReader br, StoryMarker obj) => { obj.ID = br.ReadInt64(); };
           ReadField[Utils.GetHash("Name", "long")] = 
            ReadField[Utils.GetHash(8034326776488789977, 8)] = 
                (GBufferReader br, StoryMarker obj) => { obj.Name_TagID = br.ReadInt64(); };
           ReadField[Utils.GetHash("Description", "long")] = 
            ReadField[Utils.GetHash(1699941084605888104, 8)] = 
                (GBufferReader br, StoryMarker obj) => { obj.Description_TagID = br.ReadInt64(); };
        }

        //EXPORTED BLOCKDATA!

            #region Construct/destruct

   	        public StoryMarker()
            {
                // A null check lets construction go ahead when nothing is subscribed.
                if(OnObjectCreated != null)
                    OnObjectCreated(this);
            }

            public override void GetFieldList(List<object> list, bool goInDeep = false)
            {
               // Passes false to the base for goInDeep whatever the caller asked, and adds nothing
               // of its own to the list.
               base.GetFieldList(list, false);
            }

            public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
            {
               // Forwards goInDeep unchanged and adds no entries of its own.
               base.GetAbilityFieldList(list, goInDeep);
            }

            ~StoryMarker()
            {
            }

            #endregion

            #region CopyConstructor

            public void CopyFrom(StoryMarker obj)
            {
                // A null source leaves this object unchanged.
                if (obj == null) return;
                // Copies only ID; Name_TagID and Description_TagID keep their current values.
                ID = obj.ID;
            }
            //копировать объект полностью, с очисткой уникальных свойств
            public StoryMarker(StoryMarker obj)
            {
                if (obj == null) return;
                // The copy gets a fresh ID from Uin.NewUIN, so it never shares the source's
                // identity, while the two tag IDs are copied as they are.
                ID = Uin.NewUIN;
                Name_TagID = obj.Name_TagID;
                Description_TagID = obj.Description_TagID;
            }

            public override void Clear()
            {
                base.Clear();
            }
            /// <summary>
            /// Clone, CloneObject and CloneParent all go through the copy constructor, so each
            /// returns a new object with a new ID, typed for a different caller.
            /// </summary>
            public StoryMarker Clone() { return new StoryMarker(this); }
            public object CloneObject() { return new StoryMarker(this); }
            public Asset CloneParent() { return new StoryMarker(this); }


            #endregion

            #region Packer/unpacker

            //обратная совместимость
            public override List<Dictionary<string, object>> PackObject()
            {
                List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();

                // The current tick count serves as the pass ID; any object whose Pack_ID already
                // equals it counts as packed during this pass.
                long packID = System.DateTime.Now.Ticks;
                Pack(packList, packID);
                return packList;
            }
            public override object Pack(List<Dictionary<string, object>> packList, long packID)
            {
                // Every returned reference has the form "<type name>#<number>", where the number
                // is a static ID or a slot index.
                string typeName = GetType().Name;
                // Objects in the static registry are never expanded; only their static ID is
                // written, and UnPack resolves it from the same registry.
                if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                    return typeName + "#" + Static_ObjectID; //статические объекты всегда по ID

                // A second reference to this object within the same pass points back to its
                // existing slot, so shared objects are stored once.
                if (Pack_ID == packID)
                    return typeName + "#" + Pack_Num;

                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The number that Global.AddItem returns becomes this object's slot, which UnPack
                // later uses as the packList index.
                int num = Global.AddItem(packList, dic);
                // Pack_ID and Pack_Num are set before the fields are written, so any reference
                // back to this object during the same pass resolves to this slot.
                Pack_ID = packID;
                Pack_Num = num;
                
                // Values are stored as strings or ints, and UnPack turns them back with
                // Convert.ToInt32 or Convert.ToInt64.
                dic["Pack_Num"] = num;
                dic["ID"] = ID.ToString();
                // The Name and Description keys are left out when those properties are null, and
                // UnPack then does not assign those tag IDs.
                if (Name != null) dic["Name"] = Name_TagID.ToString();
                if (Description != null) dic["Description"] = Description_TagID.ToString();

                return typeName + "#" + num;
            }

            /// <summary>
            /// Null is returned for a null or empty list or a null first entry; otherwise slot 0 is
            /// unpacked as the root.
            /// </summary>
            public static StoryMarker UnPackObject(List<Dictionary<string, object>> packList)
            {
                if (packList != null && packList.Count > 0 && packList[0] != null)
                {
                    // Slot-to-object cache, shared by every UnPack call made for this one list.
                    Dictionary<int, object> objList = new Dictionary<int, object>();
                    return (StoryMarker)UnPack(packList, 0, objList);
                }
                else return null;
            }

            public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
            {
                // An id with any bit set above the low 32 is a static-object ID looked up in
                // ClassCreator.StaticObjects. For example, 7 means slot 7, while 0x100000000 goes
                // to the registry. An unknown static ID falls through and returns null.
                if ((id >> 32) != 0)
                {//статические объекты
                    if (ClassCreator.StaticObjects.ContainsKey(id))
                        return ClassCreator.StaticObjects[id];
                }
                else
                {//пакованные поля объектов
                    int itemID = (int)id;
                    object objFromList;
                    // A slot that was already unpacked returns the same instance, so shared
                    // references stay shared.
                    if (objList.TryGetValue(itemID, out objFromList)) //линки на один и тот же объект используваем одинаково
                        return objFromList;

                    // A slot index past the end of the list returns null.
                    if (itemID < packList.Count)
                    {
                        Dictionary<string, object> dic = packList[itemID];
                        // The new object is cached before its fields are read, so a lookup of the
                        // same slot returns this instance.
                        StoryMarker obj = new StoryMarker(); objList[itemID] = obj;

                        if (dic.TryGetValue("Pack_Num", out objFromList)) obj.Pack_Num = System.Convert.ToInt32(objFromList);
                        if (dic.TryGetValue("ID", out objFromList)) obj.ID = System.Convert.ToInt64(objFromList);
                        if (dic.TryGetValue("Name", out objFromList)) obj.Name_TagID = System.Convert.ToInt64(objFromList);
                        if (dic.TryGetValue("Description", out objFromList)) obj.Description_TagID = System.Convert.ToInt64(objFromList);

                        return obj;
                    }
                }
                return null;
            }

            #endregion

            #region Bin serialization

            /// <summary>
            /// Writes the uncompressed fixed-order layout produced by SerializeBin; an existing
            /// file is overwritten.
            /// </summary>
            public override void SerializeToBinFile(string fileName) //Прямая сериализация (записей мало, а чтение ТТС происходит часто)
            {
                File.WriteAllBytes(fileName, SerializeBin());
            }
            public override void SerializeToBinFileZip(string fileName) //Прямая сериализация (записей мало, а чтение ТТС происходит часто)
            {
                // Compresses the same bytes with Utils.CompressData; only the Zip readers, which
                // decompress first, can read the file.
                File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
            }
            /// <summary>
            /// Returns the type name followed by three Int64 values.
            /// </summary>
            public override byte[] SerializeBin()  //бинарная сериализация
            {
                using (GBufferWriter bw = new GBufferWriter())
                {
                    SerializeBin(bw);
                    return bw.ToArray();
                }
            }
            /// <summary>
            /// Produces the same bytes as SerializeBin(), compressed.
            /// </summary>
            public override byte[] SerializeBinZip()  //бинарная сериализация
            {
                using (GBufferWriter bw = new GBufferWriter())
                {
                    SerializeBin(bw);
                    return Utils.CompressData(bw.ToArray());
                }
            }
            public override void SerializeBin(GBufferWriter bw)
            {
                // The leading type name is read and discarded by DeserializeBin(byte[]) and by
                // DeserializeObject(byte[]).
                bw.Write("StoryMarker");

                // Field order is the format itself; DeserializeBin(GBufferReader) reads the values
                // back in exactly this order, with no tags.
                bw.Write(ID);
                bw.Write(Name_TagID);
                bw.Write(Description_TagID);
            }

            //=====

            public override void SerializeToBinFileVersionSafe(string fileName)  //бинарная сериализация
            {
                // Writes the uncompressed hash-keyed layout produced by SerializeBinVersionSafe.
                File.WriteAllBytes(fileName, SerializeBinVersionSafe());
            }
            public override void SerializeToBinFileVersionSafeZip(string fileName)  //бинарная сериализация
            {
                File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
            }
            /// <summary>
            /// Returns the type name, a field count, then one self-describing block per field.
            /// </summary>
            public override byte[] SerializeBinVersionSafe()  //бинарная сериализация
            {
                using (GBufferWriter bw = new GBufferWriter())
                {
                    SerializeBinVersionSafe(bw);
                    return bw.ToArray();
                }
            }
            public override byte[] SerializeBinVersionSafeZip()  //бинарная сериализация
            {
                using (GBufferWriter bw = new GBufferWriter())
                {
                    SerializeBinVersionSafe(bw);
                    return Utils.CompressData(bw.ToArray());
                }
            }
            /// <summary>
            /// Each block holds an id hash string, a name hash string, a 4-byte end offset and then
            /// the value, so a reader that does not know a field can jump past it.
            /// </summary>
            public override void SerializeBinVersionSafe(GBufferWriter bw)
            {
                bw.Write("StoryMarker");
                // Must equal the number of blocks written below, because DeserializeBinVersionSafe
                // loops exactly this many times.
                bw.Write(3); //количество полей всего

                //ID
                bw.Write(Utils.GetHash(3854986338613201393, 8)); bw.Write(Utils.GetHash("ID", "long")); //HashID, HashName
                // Example: if pos_1 is 40, the placeholder takes bytes 40 to 43 and the long takes
                // 44 to 51. pos_2 is then 52, and 52 is written back at 40.
                int pos_1 = bw.Position; bw.Write(pos_1); //выделяем для последующей записи 4 байта, затем в них запишем newPos
                {
                    bw.Write(ID);
                    int pos_2 = bw.Position;
                    // The backpatch needs the writer to support seeking, and the position must be
                    // restored afterwards or the next block would overwrite data.
                    bw.Position = pos_1; bw.Write(pos_2); //записываем позицию окончания записи параметра. 
                    //При чтении версии программы ниже по версии, нам нужно пропустить ненужный параметр!
                    bw.Position = pos_2; //переходим в конец буффера.
                }

                //Name
                bw.Write(Utils.GetHash(8034326776488789977, 8)); bw.Write(Utils.GetHash("Name", "long")); //HashID, HashName
                pos_1 = bw.Position; bw.Write(pos_1); //выделяем для последующей записи 4 байта, затем в них запишем newPos
                {
                    bw.Write(Name_TagID);
                    int pos_2 = bw.Position;
                    bw.Position = pos_1; bw.Write(pos_2); //записываем позицию окончания записи параметра. 
                    //При чтении версии программы ниже по версии, нам нужно пропустить ненужный параметр!
                    bw.Position = pos_2; //переходим в конец буффера.
                }

                //Description
                bw.Write(Utils.GetHash(1699941084605888104, 8)); bw.Write(Utils.GetHash("Description", "long")); //HashID, HashName
                pos_1 = bw.Position; bw.Write(pos_1); //выделяем для последующей записи 4 байта, затем в них запишем newPos
                {
                    bw.Write(Description_TagID);
                    int pos_2 = bw.Position;
                    bw.Position = pos_1; bw.Write(pos_2); //записываем позицию окончания записи параметра. 
                    //При чтении версии программы ниже по версии, нам нужно пропустить ненужный параметр!
                    bw.Position = pos_2; //переходим в конец буффера.
                }
            } 


            /// <summary>
            /// A missing file is ignored silently and leaves the fields unchanged.
            /// </summary>
            public override void DeserializeFromBinFile(string fileName)  //бинарная десериализация
            {
                if(File.Exists(fileName))
                    DeserializeBin(File.ReadAllBytes(fileName));
            }
            public override void DeserializeFromBinFileZip(string fileName)  //бинарная десериализация
            {
                if(File.Exists(fileName))
                    DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
            /// <summary>
            /// Skips the type name without checking it, then reads the three values in fixed order.
            /// </summary>
            public override void DeserializeBin(byte[] data)  //бинарная десериализация
            {
                using (GBufferReader br = new GBufferReader(data, 0))
                {
                    br.ReadString();
                    DeserializeBin(br);
                }
            }
            public override void DeserializeBinZip(byte[] data)  //бинарная десериализация
            {
                // Decompresses first; the data must have come from a Zip writer.
                using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
                {
                    br.ReadString();
                    DeserializeBin(br);
                }
            }
            /// <summary>
            /// No tags or count, so these reads must stay in step with SerializeBin(GBufferWriter);
            /// any extra or missing field shifts every later value.
            /// </summary>
            public override void DeserializeBin(GBufferReader br)
            {
                ID = br.ReadInt64();
                Name_TagID = br.ReadInt64();
                Description_TagID = br.ReadInt64();
            }
            /// <summary>
            /// The parameterless constructor runs here, so OnObjectCreated fires before any field
            /// is read.
            /// </summary>
            public static StoryMarker DeserializeObject(byte[] data)
            {
                using (GBufferReader br = new GBufferReader(data, 0))
                {
                    br.ReadString();
                    return DeserializeObject(br);
                }
            }
            public static StoryMarker DeserializeObject(GBufferReader br)
            {
                StoryMarker obj = new StoryMarker();
                obj.DeserializeBin(br);
                return obj;
            }

            /// <summary>
            /// Reads the field count, then that many blocks. Any exception stops the loop, its
            /// message goes to Error, and the method returns false; fields read before the failure
            /// keep their new values.
            /// </summary>
            public override bool DeserializeBinVersionSafe(GBufferReader br)
            {
                bool rv = true;
                try
                {
                    // This count comes from the data, not from the three fields this class knows
                    // about.
                    int length = br.ReadInt32();
                    int objs = 0;
                    while (objs < length)
                    {
                        DeserializeFieldVersionSafe(br);
                        objs++;
                    }
                }
                catch(System.Exception e)
                {
                    rv = false;
                    Error.AddError(e.Message);
                }
                return rv;
            }

            /// <summary>
            /// Reads one block and dispatches it by id hash first, then by name hash, and skips it
            /// when neither key is registered.
            /// </summary>
            private void DeserializeFieldVersionSafe(GBufferReader br)
            {
                string hashID = br.ReadString(); string hashName = br.ReadString();
                // Absolute position just past this field's value, as backpatched by
                // SerializeBinVersionSafe.
                int cursor = br.ReadInt32(); //fieldOffset
                if (ReadField.ContainsKey(hashID))
                {
                    // A known field is read by its delegate, which consumes exactly the value
                    // bytes, so cursor is not needed on this path.
                    if (ReadField[hashID] != null) ReadField[hashID](br, this); //Pointer to read helper delegate 
                }
                else
                {
                    // This error is logged even when the name-hash fallback then reads the field
                    // successfully.
                    Error.AddError("DeserializeBinVersionSafe: HashID StoryMarker." + hashName + " not found. Try load by hashName...");
                    if (ReadField.ContainsKey(hashName))
                    {
                        if (ReadField[hashName] != null) ReadField[hashName](br, this); //Pointer to read helper delegate 
                    }
                    else
                    {
                        Error.AddError("DeserializeBinVersionSafe: HashName StoryMarker." + hashName + " not found. Goto next field.");
                        // Jumping to the stored end offset keeps the next block aligned when a
                        // field is unknown to this version.
                        br.Position = cursor; //offset to next data
                    }
                }
            }
            /// <summary>
            /// Decompresses the file and then parses it as a hash-keyed stream; a missing file does
            /// nothing.
            /// </summary>
            public override void DeserializeFromBinFileVersionSafeZip(string fileName)  //бинарная десериализация
            {
                if(File.Exists(fileName))
                    DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
            public override void DeserializeFromBinFileVersionSafe(string fileName)  //бинарная десериализация
            {
                // The bool result of the parse is not checked here, so a failed load only shows up
                // in Error.
                if(File.Exists(fileName))
                    DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
            public override void DeserializeBinVersionSafe(byte[] data)  //бинарная десериализация
            {
                using (GBufferReader br = new GBufferReader(data, 0))
                {
                    // Skips the type name written by SerializeBinVersionSafe(GBufferWriter) before
                    // reading the field count.
                    br.ReadString();
                    DeserializeBinVersionSafe(br);
                }
            }
            public override void DeserializeBinVersionSafeZip(byte[] data)  //бинарная десериализация
            {
                using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
                {
                    br.ReadString();
                    DeserializeBinVersionSafe(br);
                }
            }
            /// <summary>
            /// Returns a new object even when parsing fails part way; check Error to detect a
            /// partial load.
            /// </summary>
            public static StoryMarker DeserializeObjectVersionSafe(byte[] data)
            {
                using (GBufferReader br = new GBufferReader(data, 0))
                {
                    br.ReadString();
                    return DeserializeObjectVersionSafe(br);
                }
            }
            public static StoryMarker DeserializeObjectVersionSafe(GBufferReader br)
            {
                StoryMarker obj = new StoryMarker();
                obj.DeserializeBinVersionSafe(br);
                return obj;
            }
#endregion
#region XML serialization

		   public override void CalcMaxSize(ProgressCalc pc)
		   {
                // Two fixed steps plus one for each non-zero field matches the items Save writes:
                // the 'O' header, up to three 'P' items and the 'E' end. For example, with ID and
                // Name set and Description zero, MaxValue gains two and IncMax is called twice.
                pc.MaxValue++;
                //ID
                if (ID != 0) pc.IncMax(1); //UIN
                //NAME
                if (Name_TagID != 0) pc.IncMax(1);
                //DESCRIPTION
                if (Description_TagID != 0) pc.IncMax(1);
                pc.MaxValue++;
		   }

			/// <summary>
			/// Builds the whole stream in memory and then writes it in one call; SaveStr instead
			/// gives the file name to FileStringSaver.
			/// </summary>
			public override void Save(string fileName, ProgressCalc prg = null)
			{
				if(prg != null)
					CalcMaxSize(prg);
				byte[] rv = null;
				using (FileStringSaver fs = new FileStringSaver(prg))
				{
					// An objID that is not empty makes the root header carry the class and field
					// IDs. The object's hash code is cast to uint so its text has no minus sign.
					Save(fs, typeof(StoryMarker).Name, "091933983F02B607", ((uint)GetHashCode()).ToString(), ""); //save root object
					rv = fs.ToArray();
				}
				File.WriteAllBytes(fileName, rv);
			 }

			/// <summary>
			/// The progress maximum is computed before the saver is created, so the saver sees the
			/// full total from the start.
			/// </summary>
			public override void SaveStr(string fileName, ProgressCalc prg = null)
			{
				if(prg != null)
					CalcMaxSize(prg);
				using (FileStringSaver fs = new FileStringSaver(fileName, prg))
				{
					Save(fs, typeof(StoryMarker).Name, "091933983F02B607", ((uint)GetHashCode()).ToString(), ""); //save root object
				}
			}

			/// <summary>
			/// A non-empty objID writes the full class header, while an empty one writes only the
			/// name, key and hash.
			/// </summary>
			public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
			{
				if(objID != "")
				{
					fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "091933983F02B607", FieldID = objID, KeyValue = key, Hash = objHash });
				}
				else
				{
					fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
				}
				{//save fields
					// Zero values are not written, so when the stream is loaded the matching
					// fields keep whatever value the object had before.
					if(ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
					if(Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
					if(Description_TagID != 0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
				}
				// This end item is what makes Load stop reading this object.
				fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
			}

			/// <summary>
			/// A missing file is ignored; otherwise the whole file is read into memory and parsed.
			/// </summary>
			public override void Load(string fileName, ProgressCalc prg = null)
			{
				if(File.Exists(fileName))
				{
					using (FileStringLoader fl = new FileStringLoader(File.ReadAllBytes(fileName), prg))
					{
						Load(fl);
					}
				}
			}

			public override void LoadStr(string fileName, ProgressCalc prg = null)
			{
				if(File.Exists(fileName))
				{
					using (FileStringLoader fl = new FileStringLoader(fileName, prg))
					{
					    Load(fl);
					}
				}
			}

			/// <summary>
			/// Reads items until this object's 'E' item or the end of the stream and matches each
			/// item by its FieldID; unknown IDs are ignored, so streams with extra fields still
			/// load.
			/// </summary>
			public override void Load(FileStringLoader sr)
			{
				while(!sr.EndFile)
				{
					FSItem item = sr.Read();
					// The first 'E' item seen ends this object, and any items after it are left
					// for the caller.
					if(item.Mode == 'E') //if It's end of Object break;
						break;
					switch(item.FieldID)
					{
						// A Long item is assigned directly. Any other type reads forward until an
						// 'E' item carrying this same field ID, which skips a value written under
						// this ID in another form.
						case "357FA9A67F0609F1": //        FieldName="ID"
						{
							if(item.FieldType == "Long")
							{
                                if(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
                                ID = item.AsLong();
							}
							else
							{
							    if(!(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1"))
                                    while(!sr.EndFile 
                                        && !(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") //if It's end of Object break;
                                        ) item = sr.Read();
                            }
							break;
						}
						case "6F7FA9A2B20607D9": //        FieldName="Name"
						{
							// Same rule as ID: a Long item is assigned, and any other type is
							// skipped up to its matching end item.
							if(item.FieldType == "Long")
							{
                                if(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
                                Name_TagID = item.AsLong();
							}
							else
							{
							    if(!(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9"))
                                    while(!sr.EndFile 
                                        && !(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") //if It's end of Object break;
                                        ) item = sr.Read();
                            }
							break;
						}
						case "17976768E706B668": //        FieldName="Description"
						{
							// Same rule as ID and Name, written as a single negated check.
							if(item.FieldType == "Long")
							{
								if(item.Mode != 'E' || item.FieldID != "17976768E706B668"){
                                    Description_TagID = item.AsLong();}
							}
							else
							{
							    if(!(item.Mode == 'E' && item.FieldID == "17976768E706B668"))
                                    while(!sr.EndFile 
                                        && !(item.Mode == 'E' && item.FieldID == "17976768E706B668") //if It's end of Object break;
                                        ) item = sr.Read();
                            }
							break;
						}
					}
				}
			}
			/// <summary>
			/// Parses the text, applies the "StoryMarker" object only when it has at least one
			/// field, and always frees the parsed root, including when an exception is rethrown.
			/// </summary>
			public override void LoadMod(string data)
			{
				using (GStringReader sr = new GStringReader(data))
				{
					if(sr.RootObject != null)
					{
						ReadItem rootObj = sr.RootObject.ReadObject("StoryMarker");
						try
						{
							if(rootObj != null)
								if(rootObj.Fields != null)
									if(rootObj.Fields.Count > 0)
							{
								LoadMod(rootObj);
							}
						}
						catch (System.Exception ex)
						{
							throw ex;
						}
						finally
						{
							sr.RootObject.Free();
						}
					}
				}
			}

			/// <summary>
			/// Only keys present in the data are overwritten, so a mod can change one field and
			/// leave the rest unchanged.
			/// </summary>
			public override void LoadMod(ReadItem sr)
			{
				if(sr == null) return;
                if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
                if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
                if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
            }

			/// <summary>
			/// Parses the data the same way as LoadMod and passes a non-empty "StoryMarker" object
			/// to InitMod(ReadItem).
			/// </summary>
			public override void InitMod(string data)
			{
				using (GStringReader sr = new GStringReader(data))
				{
					if(sr.RootObject != null)
					{
						ReadItem rootObj = sr.RootObject.ReadObject("StoryMarker");
						try
						{
							if(rootObj != null)
								if(rootObj.Fields != null)
									if(rootObj.Fields.Count > 0)
							{
							    InitMod(rootObj);
							}
						}
						catch (System.Exception ex)
						{
							throw ex;
						}
						finally
						{
							sr.RootObject.Free();
						}
					}
				}
			}

			/// <summary>
			/// Has no body, so InitMod(string) parses its input but changes no field.
			/// </summary>
			public override void InitMod(ReadItem sr)
			{
			}


			/// <summary>
			/// An empty tag name falls back to the class name, matching Deserialize's default.
			/// </summary>
			public override string Serialize(string tag_name)
			{
				if(tag_name == "")
					tag_name = "StoryMarker";

				using (GStringWriter sw = new GStringWriter())
				{
					Serialize(sw, tag_name);
					return sw.ToString();
				}
			}

			public override void Serialize(GStringWriter sw, string tag_name)
			{
				if(tag_name == "")
					tag_name = "StoryMarker";
				if(sw == null)
					sw = new GStringWriter();
				sw.WriteObject(tag_name); //save root object
				// Deserialize compares this constant and skips reading the fields when it does not
				// match.
				sw.WriteField("ClassID", 655611949744305671L);
				sw.WriteField("ID", ID);
				sw.WriteField("Name", Name_TagID);
				sw.WriteField("Description", Description_TagID);
				sw.WriteEndObject(tag_name); //get parent (or null) and end object
			}

             /// <summary>
             /// Returns null when the text has no root or the tagged object has no fields. If
             /// ClassID does not match, a new object is still returned, but its fields are not read
             /// from the data.
             /// </summary>
             public static StoryMarker Deserialize(string data, string tag_name, bool isStatic = false)
			{
				if(tag_name == "")
					tag_name = "StoryMarker";
				using (GStringReader sr = new GStringReader(data))
				{
					if(sr.RootObject != null)
					{
						ReadItem rootObj = sr.RootObject.ReadObject(tag_name);
						try
						{
							if(rootObj != null)
								if(rootObj.Fields != null)
									if(rootObj.Fields.Count > 0)
							{
								StoryMarker rv = new StoryMarker();
								if(rootObj.ReadInt64("ClassID") == 655611949744305671L)
									rv.Deserialize(rootObj, isStatic);
								return rv;
							}
						}
						catch (System.Exception ex)
						{
							throw ex;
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
			/// The static ID is read only when isStatic is true and the key exists. It is
			/// registered only if non-zero and not already in AllStaticObjects, so the first object
			/// loaded with a given ID keeps the slot.
			/// </summary>
			public override void Deserialize(ReadItem sr, bool isStatic = false)
			{
				if(sr != null)
				{
                    if (sr.Exists("StaticObjectID") && isStatic)
				    {
				        StoryMarker_ObjectID = sr.ReadInt64("StaticObjectID");
						if(StoryMarker_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(StoryMarker_ObjectID))
				            ClassCreator.AllStaticObjects[StoryMarker_ObjectID] = this;
                    }
					// Unlike LoadMod, these three reads are made without checking that the keys
					// exist.
					ID = sr.ReadInt64("ID");
					Name_TagID = sr.ReadInt64("Name");
					Description_TagID = sr.ReadInt64("Description");
				}
			}
#endregion
		//EXPORTED BLOCKDATA!
    }
}
