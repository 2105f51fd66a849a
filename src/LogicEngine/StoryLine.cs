/*
 * Persists a story-line object (a StoryMarker list plus an ID and two tag IDs) in five forms:
 * fixed-order binary, versioned binary with keyed skippable fields, an in-memory pack list of
 * dictionaries, a tagged item file, and a text tree that LoadMod and InitMod also use to patch
 * existing data. Most forms write a marker entry as null, as a static-object ID, or in full the
 * first time and by key afterwards. Readers map keys to instances, so a shared marker comes back
 * as one object. Per-pass tables and Pack_ID/Pack_Num stop repeats and cycles.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public class StoryLine : BaseStoryLine, IPackable, IClonable
    {
        /// <summary>
        /// The parameterless constructor invokes this hook, so instances built by new StoryLine(),
        /// DeserializeObject, UnPack or the text Deserialize are reported to it; the copy
        /// constructor does not invoke it, so clones are not reported.
        /// </summary>
        public static Action<StoryLine> OnObjectCreated;

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Returns StoryLine_ObjectID. Pack emits a "StoryLine#&lt;id&gt;" reference instead of the
        /// data when this is nonzero and also present in ClassCreator.StaticObjects.
        /// </summary>
        public override long Static_ObjectID
            { get { return StoryLine_ObjectID; } }

        /// <summary>
        /// Pack_ID holds the packID of the pack pass that last packed this object, and Pack_Num
        /// holds its index in that pass's list. A second Pack call with the same packID returns a
        /// reference to that index instead of adding a new entry.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Set by the text Deserialize when isStatic is true and a StaticObjectID field is present;
        /// zero means the instance is not treated as a static object.
        /// </summary>
        public long StoryLine_ObjectID;

        #region ReadField

        /// <summary>
        /// ReadField holds the per-field readers for the versioned binary format. It is shared by
        /// all instances and filled once by the static constructor, and its keys are the strings
        /// Utils.GetHash returns.
        /// </summary>
        delegate void DReadStoryLineField(GBufferReader br, StoryLine obj);
        static Dictionary<string, DReadStoryLineField> ReadField;

        static StoryLine()
        {
            // Each field reader is stored under two keys: one hashed from the field's name and
            // type, and one hashed from a numeric pair. SerializeBinVersionSafe writes both keys,
            // and DeserializeFieldVersionSafe tries the numeric one first and then the name one,
            // so either lookup reaches the same delegate.
            ReadField = new Dictionary<string, DReadStoryLineField>();
            #region Markers
            // Reads the layout SerializeBinVersionSafe writes for Markers. A count comes first,
            // with -1 meaning a null list. Each entry is then -1 for null, -2 followed by a static
            // ID, or a key followed by the marker body on that key's first occurrence only.
            ReadField[Utils.GetHash("Markers", "List<StoryMarker>")] =
            ReadField[Utils.GetHash(2245054295118694655L, 655611949744305671L)] =
            delegate (GBufferReader br, StoryLine obj)
            {
                int typeHash = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Markers = null;
                }
                else
                {
                    obj.Markers = new List<StoryMarker>();
                    for (int i = 0; i < count; i++)
                    {
                        // A key already seen in this stream maps to the instance read earlier, so
                        // a marker written once in full and later by key alone becomes one shared
                        // object.
                        typeHash = br.ReadInt32();
                        if (typeHash == -1)
                        {
                            obj.Markers.Add(null);
                        }
                        else
                        {
                            if (typeHash == -2)
                            {
                                long id = br.ReadInt64();
                                // A zero ID, or one absent from ClassCreator.StaticObjects, adds
                                // null instead of failing, which keeps the list length equal to
                                // count.
                                if (id != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(id))
                                {
                                    obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[id]);
                                }
                                else
                                {
                                    obj.Markers.Add(null);
                                }
                            }
                            else
                            {
                                if (br.ContainReadObject(typeHash))
                                {
                                    obj.Markers.Add((StoryMarker)br.GetReadObject(typeHash));
                                }
                                else
                                {
                                    // The first occurrence of a key carries a class-name string,
                                    // which ClassCreator.Create turns into an instance; if the
                                    // result is not a StoryMarker, null is added. A new marker is
                                    // registered under its key before its body is read, so the
                                    // same key met again inside the body or later in the list
                                    // resolves to it.
                                    StoryMarker newObj = ClassCreator.Create(br.ReadString()) as StoryMarker;
                                    if (newObj != null)
                                    {
                                        br.AddToReadObject(typeHash, newObj);
                                        // Nested markers are read with the versioned reader here,
                                        // whereas DeserializeBin reads them with the plain one.
                                        newObj.DeserializeBinVersionSafe(br);
                                    }
                                    obj.Markers.Add(newObj);
                                }
                            }
                        }
                    }
                }
            };
            #endregion
            #region ID
            // Each scalar field is a single Int64. The Name and Description entries carry the long
            // tag IDs Name_TagID and Description_TagID.
            ReadField[Utils.GetHash("ID", "long")] =
            ReadField[Utils.GetHash(3854986338613201393L, 8L)] =
            delegate (GBufferReader br, StoryLine obj)
            {
                obj.ID = br.ReadInt64();
            };
            #endregion
            #region Name_TagID
            ReadField[Utils.GetHash("Name", "long")] =
            ReadField[Utils.GetHash(8034326776488789977L, 8L)] =
            delegate (GBufferReader br, StoryLine obj)
            {
                obj.Name_TagID = br.ReadInt64();
            };
            #endregion
            #region Description_TagID
            ReadField[Utils.GetHash("Description", "long")] =
            ReadField[Utils.GetHash(1699941084605888104L, 8L)] =
            delegate (GBufferReader br, StoryLine obj)
            {
                obj.Description_TagID = br.ReadInt64();
            };
            #endregion
        }
        #endregion

        public StoryLine() : base()
        {
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~StoryLine()
        {
        }

		#region Clone Regtion

		/// <summary>
		/// CopyFrom copies by reference: afterwards both objects share one Markers list instance,
		/// so adding or removing markers on one shows in the other, and ID is duplicated rather
		/// than newly issued. A null argument leaves this object unchanged.
		/// </summary>
		public void CopyFrom(StoryLine obj)
		{
			if (obj == null)
				return;

			Markers = obj.Markers;
			ID = obj.ID;
		}

		/// <summary>
		/// This copy constructor backs Clone, CloneObject and CloneParent. It builds a new Markers
		/// list holding the same marker instances, so a null list stays null and null entries stay
		/// null. It copies both tag IDs and takes a fresh ID from Uin.NewUIN. A null source returns
		/// early and leaves the defaults.
		/// </summary>
		public StoryLine(StoryLine obj)
		{
			if (obj == null)
				return;

            if (obj.Markers != null)
            {
                Markers = new List<StoryMarker>();
                for (int i = 0; i < obj.Markers.Count; i++)
                {
                    if (obj.Markers[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID))
                        {
                            Markers.Add(obj.Markers[i]);
                        }
                        else
                        {
                            Markers.Add(obj.Markers[i]);
                        }
                    }
                    else
                    {
                        Markers.Add(null);
                    }
                }
            }
            else
            {
                Markers = null;
            }

			ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
		}

        public override void Clear()
        {
            base.Clear();
        }

		public StoryLine Clone()
		{
			return new StoryLine(this);
		}

		public object CloneObject()
		{
			return new StoryLine(this);
		}

		public BaseStoryLine CloneParent()
		{
			return new StoryLine(this);
		}
		#endregion

		#region MoveData Region

        /// <summary>
        /// Starts a pack pass, using the current tick count as the pass ID, so any object whose
        /// Pack_ID equals it has already been packed in this pass. UnPackObject starts from index
        /// 0, which is the first entry this call adds to the new list.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
			List<Dictionary<string, object>> list =
				new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(list, packID);
			return list;
        }

        /// <summary>
        /// Returns a "TypeName#n" reference string, and the data itself goes into packList. For a
        /// registered static object n is its static ID, otherwise n is the list index. Example: a
        /// StoryLine first packed at index 3 in pass P returns "StoryLine#3", and any later Pack
        /// call with P returns "StoryLine#3" again without adding an entry.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string key = GetType().Name;
            if (Static_ObjectID != 0 &&
                ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
				return key + "#" + Static_ObjectID;
			}
            if (Pack_ID == packID)
            {
                return key + "#" + Pack_Num;
            }
			Dictionary<string, object> dictionary =
				new Dictionary<string, object>();
			// The entry is added and Pack_ID/Pack_Num are set before the markers are packed. Any
			// Pack call that reaches this StoryLine again in the same pass, including one made
			// from inside its markers, therefore gets a reference to this entry instead of
			// recursing.
			int num = Global.AddItem(packList, dictionary);
            Pack_ID = packID; Pack_Num = num;
			dictionary["Pack_Num"] = num;
			if (Markers != null)
			{
				List<object> list2 = new List<object>();
				foreach (StoryMarker item in Markers)
				{
					// A null marker is kept as a null entry in the packed list.
					list2.Add(item != null ? item.Pack(packList, packID) : null);
				}
				dictionary["Markers"] = list2;
			}
			// Numeric fields are stored as strings; UnPack parses them back with Convert.ToInt64.
			dictionary["ID"] = ID.ToString();
			if (Name != null)
			{
				dictionary["Name"] = Name_TagID.ToString();
			}
			if (Description != null)
			{
				dictionary["Description"] = Description_TagID.ToString();
			}
			return key + "#" + num;
		}

		/// <summary>
		/// Returns null for a null or empty list or a null first entry. Otherwise it unpacks entry
		/// 0 with a fresh objList, so shared references resolve to shared instances only within
		/// this one call.
		/// </summary>
		public static StoryLine UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList == null || packList.Count <= 0 || packList[0] == null)
			{
				return null;
			}
			Dictionary<int, object> objList = new Dictionary<int, object>();
			return (StoryLine)UnPack(packList, 0L, objList);
		}

		/// <summary>
		/// UnPack reads id in one of two ways. If any of the upper 32 bits is set, id is a static
		/// object ID looked up in ClassCreator.StaticObjects; otherwise it is an index into
		/// packList. Example: id 2 reads packList[2], while id 4294967296 is looked up as a static
		/// ID. An unknown static ID or an out-of-range index returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0L)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				int num = (int)id;
				object value;
				// objList caches each entry already unpacked, keyed by index, so repeated or
				// cyclic references return one instance.
				if (objList.TryGetValue(num, out value))
				{
					return value;
				}
				if (num < packList.Count)
				{
					Dictionary<string, object> dictionary = packList[num];
					StoryLine storyLine = new StoryLine();
					// The new StoryLine is registered before its fields are filled, so a marker
					// that unpacks back to this index gets this same instance.
					objList[num] = storyLine;
					if (dictionary.TryGetValue("Pack_Num", out value))
					{
						storyLine.Pack_Num = Convert.ToInt32(value);
					}
					// Each packed marker entry (a reference string or null) is resolved through
					// ClassCreator.UnPack with the same objList. Without a Markers key, Markers
					// keeps whatever value the constructor left.
					if (dictionary.TryGetValue("Markers", out value))
					{
						List<object> list = (List<object>)value;
						storyLine.Markers = new List<StoryMarker>(list.Count);
						foreach (object item in list)
						{
							storyLine.Markers.Add((StoryMarker)ClassCreator.UnPack(item, packList, objList));
						}
					}
					if (dictionary.TryGetValue("ID", out value))
					{
						storyLine.ID = Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Name", out value))
					{
						storyLine.Name_TagID = Convert.ToInt64(value);
					}
					if (dictionary.TryGetValue("Description", out value))
					{
						storyLine.Description_TagID = Convert.ToInt64(value);
					}
					return storyLine;
				}
			}
			return null;
		}
		#endregion

		//================================================
		#region Serialize Regtion

        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// The plain binary form writes fields in a fixed order with no keys or lengths, so a
        /// reader needs exactly the same layout. The Zip variants only pass the bytes through
        /// Utils.CompressData.
        /// </summary>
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
        /// The layout is the class name, the Markers list, then ID, Name_TagID and
        /// Description_TagID as Int64. A marker entry is -1 for null, -2 plus the static ID, or the
        /// marker's HashID followed by its body only when this writer has not saved that HashID
        /// yet.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            #region StoryLine

            bw.Write("StoryLine");
            #region Markers

            if (Markers == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    {
                        if (Markers[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Markers[i].Static_ObjectID);
                        }
                        else
                        {
                            // Example: markers [A, null, A], where A is not static and has HashID
                            // h, are written as 3, h, A's body, -1, h. The reader creates A at the
                            // first h and reuses it at the second.
                            int typeHash = Markers[i].HashID;
                            bw.Write(typeHash);
                            if (!bw.ContainSavedObject(typeHash))
                            {
                                bw.AddToSaveObject(typeHash);
                                Markers[i].SerializeBin(bw);
                            }
                        }
                    }
                }
            }

            #endregion
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);

            #endregion
        }

        #region Version Safe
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
        /// The versioned form writes the class name, the field count 4, and then for each field its
        /// numeric key, its name key, an Int32 end offset and the value. The count must equal the
        /// number of fields written, because the reader loops exactly that many times.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            #region StoryLine
            bw.Write("StoryLine");
            bw.Write(4);
            // StoryLine.Markers
            bw.Write(Utils.GetHash(2245054295118694655L, 655611949744305671L));
            bw.Write(Utils.GetHash("Markers", "List<StoryMarker>"));
            // posPosition remembers where the end-offset slot sits. After the value is written,
            // the writer seeks back, overwrites the slot with the current position and returns to
            // the end. Example: a slot at offset 40 and a value ending at 120 leave 120 in the
            // slot, so a reader with no handler for that field seeks straight to 120.
            int posPosition = bw.Position;
            bw.Write(posPosition);
            if (Markers == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else
                    {
                        if (Markers[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Markers[i].Static_ObjectID);
                        }
                        else
                        {
                            int typeHash = Markers[i].HashID;
                            bw.Write(typeHash);
                            if (!bw.ContainSavedObject(typeHash))
                            {
                                bw.AddToSaveObject(typeHash);
                                // Nested markers are written in their versioned form, matching the
                                // ReadField Markers reader.
                                Markers[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            int pos = bw.Position;
            bw.Position = posPosition;
            bw.Write(pos);
            bw.Position = pos;
            // StoryLine.ID
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            posPosition = bw.Position;
            bw.Write(posPosition);
            bw.Write(ID);
            pos = bw.Position;
            bw.Position = posPosition;
            bw.Write(pos);
            bw.Position = pos;
            // StoryLine.Name
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            posPosition = bw.Position;
            bw.Write(posPosition);
            bw.Write(Name_TagID);
            pos = bw.Position;
            bw.Position = posPosition;
            bw.Write(pos);
            bw.Position = pos;
            // StoryLine.Description
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write(Utils.GetHash("Description", "long"));
            posPosition = bw.Position;
            bw.Write(posPosition);
            bw.Write(Description_TagID);
            pos = bw.Position;
            bw.Position = posPosition;
            bw.Write(pos);
            bw.Position = pos;


            #endregion
        }
        #endregion
        //==================================================
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and leaves the object unchanged; the other file loaders
            // below behave the same way.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads no class-name header, so the caller must already have consumed it. Nested markers
        /// are read with the plain format, as SerializeBin writes them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int typeHash = 0;
            int count = 0;
            // StoryLine.Markers
            count = br.ReadInt32();
            if (count == -1)
            {
                Markers = null;
            }
            else
            {
                Markers = new List<StoryMarker>();
                for (int i = 0; i < count; i++)
                {
                    // Entries follow the SerializeBin rules: -1 is null, -2 is a static ID, and
                    // anything else is a key that was either read before or is followed by a class
                    // name and a body.
                    typeHash = br.ReadInt32();
                    if (typeHash == -1)
                    {
                        Markers.Add(null);
                    }
                    else
                    {
                        if (typeHash == -2)
                        {
                            long id = br.ReadInt64();
                            if (id != 0 &&
                                ClassCreator.StaticObjects.ContainsKey(id))
                            {
                                Markers.Add((StoryMarker)ClassCreator.StaticObjects[id]);
                            }
                            else
                            {
                                Markers.Add(null);
                            }
                        }
                        else
                        {
                            if (br.ContainReadObject(typeHash))
                            {
                                Markers.Add((StoryMarker)br.GetReadObject(typeHash));
                            }
                            else
                            {
                                // The marker is registered before its body is read, so the same
                                // key met again, inside the body or later in the list, resolves to
                                // this instance.
                                StoryMarker newObj = ClassCreator.Create(br.ReadString()) as StoryMarker;
                                if (newObj != null)
                                {
                                    br.AddToReadObject(typeHash, newObj);
                                    newObj.DeserializeBin(br);
                                }
                                Markers.Add(newObj);
                            }
                        }
                    }
                }
            }
            // StoryLine.ID
            ID = br.ReadInt64();
            // StoryLine.Name
            Name_TagID = br.ReadInt64();
            // StoryLine.Description
            Description_TagID = br.ReadInt64();
        }

        public new static StoryLine DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds a new instance and fills it through DeserializeBin, so the reader must already be
        /// positioned past the class-name string.
        /// </summary>
        public new static StoryLine DeserializeObject(GBufferReader br)
        {
            StoryLine inst = new StoryLine();
            inst.DeserializeBin(br);
            return inst;
        }
        #region Version Safe
        /// <summary>
        /// Reads the field count and then that many keyed fields. Any exception stops the reading,
        /// is logged through Error.AddError and makes the result false; fields read before the
        /// failure keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message);
            }
            return result;
        }
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Reads the two keys and the end offset that SerializeBinVersionSafe writes. A field
            // found by either key is read by its delegate, which must consume exactly the bytes
            // written for it, because pos is used only when neither key has a reader and the
            // position jumps past the value.
            string idHash = br.ReadString();
            string nameHash = br.ReadString();
            int pos = br.ReadInt32();
            if (ReadField.ContainsKey(idHash))
            {
                ReadField[idHash](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID StoryLine." + nameHash + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(nameHash))
            {
                ReadField[nameHash](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName StoryLine." + nameHash + " not found. Goto next field.");
            br.Position = pos;
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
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

        public static new StoryLine DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static new StoryLine DeserializeObjectVersionSafe(GBufferReader br)
        {
            StoryLine inst = new StoryLine();
            inst.DeserializeBinVersionSafe(br);
            return inst;
        }
        #endregion
        //=========================================================
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts progress units that mirror the items Save writes: one here for the opening
            // item and one at the end for the closing item. The Markers block adds one for its
            // header, one for the Count item, one per entry and one for its end item, and each
            // nonzero scalar field adds one.
            pc.MaxValue += 1;

            #region StoryLine
            #region Markers
            if (Markers != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i] != null)
                    {
                        if (Markers[i].StoryMarker_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            // A non-static marker seen for the first time adds its own CalcMaxSize
                            // instead of one unit, tracked by GetHashCode in pc.ObjSet just as
                            // Save tracks it in fs.ObjSet. Example: two static markers with only
                            // ID nonzero give 1 + 2 + 2 + 1 + 1 + 1 = 8 units.
                            if (!pc.ObjSet.Contains(Markers[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Markers[i].GetHashCode());
                                Markers[i].CalcMaxSize(pc);
                            }
                            else
                            {
                                pc.IncMax(1);
                            }
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            #endregion
            #region ID
            if (ID != 0)
            {
                pc.IncMax(1);
            }
            #endregion
            #region Name_TagID
            if (Name_TagID != 0)
            {
                pc.IncMax(1);
            }
            #endregion
            #region Description_TagID
            if (Description_TagID != 0)
            {
                pc.IncMax(1);
            }
            #endregion

            #endregion


            pc.MaxValue += 1;
        }

        /// <summary>
        /// Builds the whole output in memory and then writes the buffer to the file, whereas
        /// SaveStr hands the file name to FileStringSaver. CalcMaxSize runs first only when a
        /// progress tracker is passed.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            byte[] buff = null;
            using (var fs = new FileStringSaver(prg))
            {
                Save(fs, "StoryLine",
                    "4E1933733602B13E",
                    ((uint)GetHashCode()).ToString(), "");
                buff = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buff);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "StoryLine",
                    "4E1933733602B13E",
                    ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes one 'O' start item, the field items, and an 'E' end item carrying objID. The
        /// ClassID and FieldID go on the start item only when objID is non-empty; markers are saved
        /// with an empty objID, so their start items carry only name, key and hash.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // start StoryLine
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4E1933733602B13E", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            #region Markers

            if (Markers != null)
            {
                fs.Write(new FSItem('O') { Name = "Markers", FieldID = "1F2808FC9203C8FF", ListType = "List", FieldType = "Class", ClassID = "091933983F02B607", Hash = ((uint)Markers.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Markers.Count.ToString() });
                for (int i = 0; i < Markers.Count; i++)
                {
                    // Each entry becomes one item: a 'P' with StaticID for a static marker, the
                    // marker's full nested object the first time this saver sees its hash code, a
                    // 'P' with only Hash for a repeat, or a 'P' with Value "null".
                    if (Markers[i] != null)
                    {
                        if (Markers[i].StoryMarker_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", StaticID = Markers[i].StoryMarker_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Markers[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(Markers[i].GetHashCode());
                                Markers[i].Save(fs, "Markers[" + i + "]", "", ((uint)Markers[i].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Hash = ((uint)Markers[i].GetHashCode()).ToString() });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Markers", FieldID = "1F2808FC9203C8FF" });
            }

            #endregion
            #region ID

            // Scalar fields equal to zero are left out, and Load then keeps that field's current
            // value.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            }

            #endregion
            #region Name

            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            }

            #endregion
            #region Description

            if (Description_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            }

            #endregion


            // end StoryLine
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Load reads the file as bytes, while LoadStr passes the file name to FileStringLoader.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fl = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    this.Load(fl);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fl = new FileStringLoader(fileName, prg))
                {
                    this.Load(fl);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's 'E' item or the end of the file and dispatches on
        /// FieldID, using the same IDs Save writes. Items whose FieldID matches no case are passed
        /// over.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            int count = 0;
            uint hash = 0;
            FSItem fSItem = null;
            long staticObjID = 0;
            while (!sr.EndFile)
			{
				FSItem fSItem2 = sr.Read();
                if (fSItem2.Mode == 'E') return;
                switch (fSItem2.FieldID)
				{
					case "1F2808FC9203C8FF":
                        fSItem = fSItem2;
						// Only a list header with the expected list type and class is read entry
						// by entry. Any other header falls through to the skip loop, which
						// discards items up to the Markers end item.
						if (fSItem2.ListType == "List" && fSItem2.FieldType == "Class" && fSItem2.ClassID == "091933983F02B607")
						{
                            fSItem = sr.Read();
							int.TryParse(fSItem.Value, out count);
							// The list is pre-filled with count nulls, so entries left unresolved
							// stay null, and a Count that does not parse gives an empty list.
							// Example: Count "3", then a 'P' with a StaticID, an 'O' nested marker
							// with a new hash, and a 'P' with Value "null", gives [static marker,
							// newly loaded marker, null].
							Markers = new List<StoryMarker>(new StoryMarker[count]);
							int num = 0;
							while (num < count)
							{
								fSItem = sr.Read();
                                if (fSItem.Mode == 'E' && fSItem.FieldID == "1F2808FC9203C8FF") { break; }
                                staticObjID = 0L;
                                hash = 0u;
                                StoryMarker obj = null; 
                                if ((!string.IsNullOrEmpty(fSItem.StaticID)) && (fSItem.StaticID != "0"))
                                {
                                    long.TryParse(fSItem.StaticID, out staticObjID);
                                }
                                if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
                                {
                                    obj = (StoryMarker)ClassCreator.StaticObjects[staticObjID];
                                }
                                else
                                {
                                    if ((!string.IsNullOrEmpty(fSItem.Hash)) && (fSItem.Hash != "0"))
                                    {
                                        uint.TryParse(fSItem.Hash, out hash);
                                    }
                                    // A hash already in sr.Objects reuses that instance. Otherwise
                                    // only a non-'P' item, a nested object start, creates a
                                    // marker, and it is registered under its hash before its Load
                                    // so later hash-only items resolve to it.
                                    if (hash != 0 && sr.Exists(hash))
                                    {
                                        obj = (StoryMarker)sr.Objects[hash];
                                    }
                                    else if (fSItem.Mode != 'P')
                                    {
                                        obj = new StoryMarker();
                                        if (hash != 0)
                                        {
                                            sr.Objects[hash] = obj;
                                        }
                                        obj.Load(sr);
                                    }
                                }
                                Markers[num] = obj;
                                num++;
                            }
						}
						// If the loop stopped on the Markers end item, that item is already
						// consumed. Otherwise the remaining items, normally just the end item, are
						// read until it appears.
						if (fSItem.Mode == 'E' && fSItem.FieldID == "1F2808FC9203C8FF")
						{
							break;
						}
						do
						{
							fSItem2 = sr.Read();
							if (fSItem2.Mode == 'E' && fSItem2.FieldID == "1F2808FC9203C8FF")
							{
								break;
							}
						}
						while (!sr.EndFile);
						break;

					case "357FA9A67F0609F1":
						// A 'P' item of type Long sets ID; an item of any other type is skipped
						// through to the matching end item. The Name and Description cases follow
						// the same rule.
						if (fSItem2.FieldType == "Long")
						{
							FSItem fSItem3 = fSItem2;
							if (fSItem3.Mode == 'E' && fSItem3.FieldID == "357FA9A67F0609F1")
							{
								break;
							}
							ID = fSItem3.AsLong();
							break;
						}
						if (fSItem2.Mode == 'E' && fSItem2.FieldID == "357FA9A67F0609F1")
						{
							break;
						}
						do
						{
							fSItem2 = sr.Read();
							if (fSItem2.Mode == 'E' && fSItem2.FieldID == "357FA9A67F0609F1")
							{
								break;
							}
						}
						while (!sr.EndFile);
						break;

					case "6F7FA9A2B20607D9":
						if (fSItem2.FieldType == "Long")
						{
							FSItem fSItem5 = fSItem2;
							if (fSItem5.Mode == 'E' && fSItem5.FieldID == "6F7FA9A2B20607D9")
							{
								break;
							}
							Name_TagID = fSItem5.AsLong();
							break;
						}
						if (fSItem2.Mode == 'E' && fSItem2.FieldID == "6F7FA9A2B20607D9")
						{
							break;
						}
						do
						{
							fSItem2 = sr.Read();
							if (fSItem2.Mode == 'E' && fSItem2.FieldID == "6F7FA9A2B20607D9")
							{
								break;
							}
						}
						while (!sr.EndFile);
						break;

					case "17976768E706B668":
						if (fSItem2.FieldType == "Long")
						{
							FSItem fSItem4 = fSItem2;
							// Same rule as the ID and Name cases, written with the conditions
							// inverted.
							if (fSItem4.Mode != 'E' || fSItem4.FieldID != "17976768E706B668")
							{
								Description_TagID = fSItem4.AsLong();
							}
						}
						else if (fSItem2.Mode != 'E' || (fSItem2.Mode == 'E' && fSItem2.FieldID != "17976768E706B668"))
						{
							do
							{
								fSItem2 = sr.Read();
								if (fSItem2.Mode == 'E' && fSItem2.FieldID == "17976768E706B668")
								{
									break;
								}
							}
							while (!sr.EndFile);
						}
						break;
				}
			}
        }

        /// <summary>
        /// Parses the text and applies LoadMod to its StoryLine object if that object has fields.
        /// The finally block frees the parsed tree in every case, including when LoadMod throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject("StoryLine");
                    try
                    {
                        if (obj != null && obj.Fields != null &&
                            obj.Fields.Count > 0)
                        {
                            LoadMod(obj);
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
            }
        }

        /// <summary>
        /// Patches this object rather than replacing it, and scalar fields change only when
        /// present. Markers entries are matched to existing markers by StaticObjectID. A match gets
        /// the entry through its own LoadMod; with no match, a new marker is built from the entry,
        /// appended, and registered under that ID in ClassCreator.StaticObjects and
        /// AllStaticObjects. Entries without a nonzero StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

            ReadItem li = null;

            #region Markers
            li = sr.ReadObject("Markers");
            if (li != null)
            {
                foreach (var kvar in li.Fields)
                {
                    long sobjID = 0;
                    if (kvar.Value.Exists("StaticObjectID"))
                    {
                        sobjID = kvar.Value.ReadInt64("StaticObjectID");
                    }
                    if (sobjID != 0)
                    {
                        StoryMarker dest = null;
                        foreach (StoryMarker obj in this.Markers)
                        {
                            if (obj.Static_ObjectID == sobjID)
                            {
                                dest = obj;
                                break;
                            }
                        }
                        if (dest != null)
                        {
                            dest.LoadMod(kvar.Value);
                        }
                        else if (sr.Exists("Markers"))  // Create new
                        {
                            dest = new StoryMarker();
                            dest.LoadMod(kvar.Value);
                            this.Markers.Add(dest);
                            if (kvar.Value.Exists("StaticObjectID"))
                            {
                                dest.StoryMarker_ObjectID = kvar.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[dest.StoryMarker_ObjectID] = dest;
                                ClassCreator.AllStaticObjects[dest.StoryMarker_ObjectID] = dest;
                            }
                        }
                    }
                }
            }
            #endregion
            #region ID
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }
            #endregion
            #region Name
            if (sr.Exists("Name"))
            {
                Name_TagID = sr.ReadInt64("Name");
            }
            #endregion
            #region Description
            if (sr.Exists("Description"))
            {
                Description_TagID = sr.ReadInt64("Description");
            }
            #endregion
        }

        /// <summary>
        /// Follows the same parse, apply and free sequence as LoadMod(string), but applies InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject("StoryLine");
                    try
                    {
                        if (obj != null && obj.Fields != null &&
                            obj.Fields.Count > 0)
                        {
                            InitMod(obj);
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
            }
        }

        /// <summary>
        /// Like LoadMod, but limited to markers already in the list: an entry whose StaticObjectID
        /// matches an existing marker is passed to that marker's InitMod. Nothing is created or
        /// appended, and ID and the tag fields are not touched.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            ReadItem li = null;

            #region Markers
            li = sr.ReadObject("Markers");
            if (li != null)
            {
                foreach (var kvar in li.Fields)
                {
                    long sobjID = 0;
                    if (kvar.Value.Exists("StaticObjectID"))
                    {
                        sobjID = kvar.Value.ReadInt64("StaticObjectID");
                    }
                    if (sobjID != 0)
                    {
                        StoryMarker dest = null;
                        foreach (StoryMarker obj in this.Markers)
                        {
                            if (obj.Static_ObjectID == sobjID)
                            {
                                dest = obj;
                                break;
                            }
                        }
                        if (dest != null)
                        {
                            dest.InitMod(kvar.Value);
                        }
                    }
                }
            }
            #endregion
        }
        //=====================================================
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "StoryLine";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// The text form writes a named object with ClassID, the Markers object, then ID, Name and
        /// Description; the scalar fields are written even when they are zero. A null Markers list
        /// writes no Markers object.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "StoryLine";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 0x4E1933733602B13EL);
            #region Markers
            if (Markers != null)
            {
                sw.WriteObject("Markers");
                sw.WriteField("Count", Markers.Count);
                for (int i = 0; i < Markers.Count; i++)
                {
                    // Static markers write only an ObjectID field. Other markers write a Hash
                    // field every time and their full object only the first time this writer sees
                    // that hash code. Null entries write nothing, so the reader leaves that slot
                    // null.
                    if (Markers[i] != null)
                    {
                        if (Markers[i].StoryMarker_ObjectID != 0)
                        {
                            sw.WriteField("Markers[" + i + "].ObjectID", Markers[i].StoryMarker_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Markers[" + i + "].Hash", Markers[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Markers[i].GetHashCode()))
                            {
                                Markers[i].Serialize(sw, "Markers[" + i + "]");
                                sw.ObjSet.Add(Markers[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Markers");
            }
            #endregion
            #region ID
            sw.WriteField("ID", ID);
            #endregion
            #region Name
            sw.WriteField("Name", Name_TagID);
            #endregion
            #region Description
            sw.WriteField("Description", Description_TagID);
            #endregion
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or the named object is absent or has no fields.
        /// The object is filled only when its ClassID equals StoryLine's; otherwise an empty new
        /// StoryLine is returned.
        /// </summary>
        public static StoryLine Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "StoryLine";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var obj = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (obj != null && obj.Fields != null &&
                            obj.Fields.Count > 0)
                        {
                            StoryLine objInst = new StoryLine();
                            if (obj.ReadInt64("ClassID") == 0x4E1933733602B13EL)
                            {
                                objInst.Deserialize(obj, isStatic);
                            }
                            return objInst;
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
            }
            return null;
        }

        public override void Deserialize(ReadItem sr, bool isStatic=false)
        {
            // Markers is reset to an empty list first, so text without a Markers object yields an
            // empty list rather than the previous one.
            this.Markers = new List<StoryMarker>();

            if (sr != null)
            {
                int hash = 0; long sobjID = 0; ReadItem li = null;
                // When isStatic is true and StaticObjectID is present, this instance takes that ID
                // and is added to ClassCreator.AllStaticObjects unless the ID is already there, so
                // the first registered instance keeps that slot. The single & evaluates both
                // operands.
                if (sr.Exists("StaticObjectID")&isStatic)
                {
                    StoryLine_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (StoryLine_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(StoryLine_ObjectID))
                    {
                        ClassCreator.AllStaticObjects[StoryLine_ObjectID] = this;
                    }
                }

                #region Markers
                li = sr.ReadObject("Markers");
                if (li != null)
                {
                    int count = li.ReadInt32("Count");
                    // The list is pre-sized with count nulls, so an ObjectID absent from
                    // StaticObjects leaves null in that slot.
                    Markers = new List<StoryMarker>(new StoryMarker[count]);
                    for (int i = 0; i < count; i++)
                    {
                        if (li.Exists("Markers[" + i + "].ObjectID"))
                        {
                            sobjID = li.ReadInt64("Markers[" + i + "].ObjectID"); 
                            if (sobjID != 0 &&
                                ClassCreator.StaticObjects.ContainsKey(sobjID))
                            {
                                Markers[i] = (StoryMarker)ClassCreator.StaticObjects[sobjID];
                            }
                        }
                        else if (li.Exists("Markers[" + i + "]") || li.Exists("Markers[" + i + "].Hash"))
                        {
                            // A hash already in the shared StringReader table reuses that
                            // instance, so a marker written once in full and later by hash alone
                            // comes back shared. Otherwise the nested object is read and then
                            // registered under its nonzero hash.
                            hash = li.ReadInt32("Markers[" + i + "].Hash"); 
                            if (hash != 0 &&
                                li.StringReader.Exists(hash))
                            {
                                Markers[i] = (StoryMarker)li.StringReader.Objects[hash];
                            }
                            else
                            {
                                Markers[i] = new StoryMarker();
                                var objInfo = li.ReadObject("Markers[" + i + "]");
                                Markers[i].Deserialize(objInfo, isStatic);
                                if (hash != 0)
                                {
                                    li.StringReader.Objects[hash] = Markers[i];
                                }
                            }
                        }
                    }
                }
                #endregion
                #region ID
                this.ID = sr.ReadInt64("ID");
                #endregion
                #region Name
                this.Name_TagID = sr.ReadInt64("Name");
                #endregion
                #region Description
                this.Description_TagID = sr.ReadInt64("Description");
                #endregion
            }
        }
        #endregion
    }
}
