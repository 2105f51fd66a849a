/*
 * Dream is an Asset that carries four long values: ID plus the tag IDs behind Name, Description
 * and FemaleTag. It converts them to and from several formats, each with a matching writer and
 * reader: pack lists of dictionaries, a fixed-order binary stream, a field-tagged binary stream,
 * an item-based save file, and a tagged string form with a mod overlay. Pack and UnPack use
 * Pack_ID, Pack_Num and a per-call cache so that an object reached twice is written or built only
 * once. The static ReadField table, filled in the static constructor, drives the field-tagged
 * binary reader.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public class Dream : Asset, IPackable, IClonable
	{
        /// <summary>
        /// Maps a record key to the delegate that reads that field's value into a Dream. The static
        /// constructor registers every field under two keys, so a version-safe record matched by
        /// either of its keys reaches the same reader.
        /// </summary>
        private static Dictionary<string, DReadDreamField> ReadField = new Dictionary<string, DReadDreamField>();

        #region Fields

        /// <summary>
        /// Set only by Deserialize when isStatic is true and StaticObjectID is present. It is
        /// exposed as Static_ObjectID, and Pack uses it to emit a reference instead of a
        /// dictionary.
        /// </summary>
        public long Dream_ObjectID = 0;

		/// <summary>
		/// Raised only by the parameterless constructor; the copy constructor does not chain to it,
		/// so clones do not raise it.
		/// </summary>
		public static Action<Dream> OnObjectCreated;
		/// <summary>
		/// Pack_Num is the list index this object got in the last pack pass, and Pack_ID is that
		/// pass's ID. Pack treats a matching Pack_ID as "already written in this pass".
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;
		public override string EditorObjectName { get; set; }
		public override long Static_ObjectID => Dream_ObjectID;

		/// <summary>
		/// When set, receives the object and the looked-up tag text, and its return value replaces
		/// that text in FemaleTag.
		/// </summary>
		public DOnGetTagValue<Dream> OnGetTag_FemaleTag = null;
		public long FemaleTag_TagID = 0L;
		#endregion
		#region Constructors
		public Dream() : base()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		static Dream()
		{
			// Each chained assignment stores one delegate under both the numeric-hash key and the
			// name/type key. These are the same two keys SerializeBinVersionSafe writes in front
			// of each value.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] =
				(GBufferReader br, Dream obj) => { obj.ID = br.ReadInt64(); };

			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] =
				(GBufferReader br, Dream obj) => { obj.Name_TagID = br.ReadInt64(); };

			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] =
				(GBufferReader br, Dream obj) => { obj.Description_TagID = br.ReadInt64(); };

			ReadField[Utils.GetHash("FemaleTag", "long")] = ReadField[Utils.GetHash(5151918457129917361L, 8L)] =
				(GBufferReader br, Dream obj) => { obj.FemaleTag_TagID = br.ReadInt64(); };

		}

		/// <summary>
		/// Resolves FemaleTag_TagID to text through TagValues, then passes that text through
		/// OnGetTag_FemaleTag if a hook is set.
		/// </summary>
		public string FemaleTag => OnGetTag_FemaleTag == null ? TagValues.GetValue(FemaleTag_TagID) : OnGetTag_FemaleTag(this, TagValues.GetValue(FemaleTag_TagID));
		#endregion
		#region Methods
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~Dream() { }
		#endregion
		#region Copying and Clone
		/// <summary>
		/// Copies only ID. The tag IDs and the pack state of this object keep their current values.
		/// </summary>
		public void CopyFrom(Dream obj)
		{
			if (obj == null) return;
			ID = obj.ID;
		}
		/// <summary>
		/// Takes a fresh ID from Uin.NewUIN instead of the source's ID, and copies the three tag
		/// IDs. Dream_ObjectID and the pack fields stay at their defaults.
		/// </summary>
		public Dream(Dream obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			FemaleTag_TagID = obj.FemaleTag_TagID;
		}

		public override void Clear()
		{
			base.Clear();
		}

		/// <summary>
		/// All three clone methods build the object through the copy constructor, so each clone
		/// gets a new ID.
		/// </summary>
		public Dream Clone() => new Dream(this);
		public object CloneObject() => new Dream(this);
		public Asset CloneParent() => new Dream(this);
		#endregion
		#region Pack and UnPack
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> res = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass ID, so Pack_ID values left over
			// from earlier passes do not match.
			long packID = ClassCreator.NewPackID();
			Pack(res, packID);
			return res;
		}

		/// <summary>
		/// Returns a reference string "ClassName#n" in every case. n is Static_ObjectID for a
		/// registered static object, or the pack number. A dictionary is added to packList only the
		/// first time the object is met in a pass. If the object is met again with the same packID,
		/// only the reference is returned.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string mClassName = GetType().Name;
			if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return mClassName + "#" + Static_ObjectID;
			if (Pack_ID == packID)
				return mClassName + "#" + this.Pack_Num;
			Dictionary<string, object> obj = new Dictionary<string, object>();
			// The number from Global.AddItem becomes the object's pack number. It is stored both
			// on the object and inside its dictionary so that references resolve to this entry.
			int Pack_Num = Global.AddItem(packList, obj);
			Pack_ID = packID;
			this.Pack_Num = Pack_Num;
			obj["Pack_Num"] = Pack_Num;
			obj["ID"] = ID.ToString();
			// Each entry is written only when the text property is non-null, but the value stored
			// is the tag ID as a string, not the text.
			if (Name != null)
				obj["Name"] = Name_TagID.ToString();
			if (Description != null)
				obj["Description"] = Description_TagID.ToString();
			if (FemaleTag != null)
				obj["FemaleTag"] = FemaleTag_TagID.ToString();
			return mClassName + "#" + Pack_Num;
		}

		static public Dream UnPackObject(List<Dictionary<string, object>>packList)
		{
			// Entry 0 is taken as the root object; an empty list or a null first entry gives null.
			if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
				Dictionary <int, object> objList = new Dictionary<int, object>();
				return (Dream)UnPack(packList, 0, objList);
			}
			return null;
		}
		static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			object res;
			// An id with any bits above the low 32 is looked up as a static object ID; a smaller
			// id is a pack number. A static ID not in StaticObjects falls through to null.
			if ((id >> 32) != 0L)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
			}
            else
            {
				int Pack_Num = (int)id;
				// objList caches objects by pack number, so a number asked for twice returns the
				// same instance.
				if (objList.TryGetValue(Pack_Num, out res))
					return res;
				// A pack number past the end of the list gives null.
				if (Pack_Num < packList.Count)
				{
					Dictionary<string, object> packProp = packList[Pack_Num];
					Dream prp = new Dream();
					// The instance is cached before its fields are read, so any lookup of this
					// pack number made while it is being filled returns it instead of building a
					// second one.
					objList[Pack_Num] = prp;
					if (packProp.TryGetValue("Pack_Num", out res)) prp.Pack_Num = Convert.ToInt32(res);
					// Convert handles both the string values Pack writes and plain numeric values.
					if (packProp.TryGetValue("ID", out res)) prp.ID = Convert.ToInt64(res);
					if (packProp.TryGetValue("Name", out res)) prp.Name_TagID = Convert.ToInt64(res);
					if (packProp.TryGetValue("Description", out res)) prp.Description_TagID = Convert.ToInt64(res);
					if (packProp.TryGetValue("FemaleTag", out res)) prp.FemaleTag_TagID = Convert.ToInt64(res);
					return prp;
				}
			}
			return null;
		}
		#endregion
		#region Serialize and DeSerialize
		public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // In this pair the plain method returns raw bytes and the Zip-named one returns
                // compressed bytes. SerializeToBinFileZip compresses SerializeBin's output once.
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
        /// Fixed layout: the class name string, then ID, Name, Description and FemaleTag as longs,
        /// in that order. DeserializeBin(GBufferReader) reads the longs in this same order, so the
        /// two must change together.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
			bw.Write("Dream");
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            bw.Write(FemaleTag_TagID);
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
        /// Version-safe layout: a field count, then for each field its numeric-hash key, its
        /// name/type key, an int end-offset slot and the value. Readers can match a record by key
        /// and skip unknown ones.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
			bw.Write("Dream");
			// The count must equal the number of records written below, because the reader loops
			// exactly that many times.
			bw.Write(4);
			bw.Write(Utils.GetHash(3854986338613201393L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// The slot is written as a placeholder and then back-patched with the position just
			// after the value. For example, if the slot starts at 40 and the long ends at 52, then
			// 52 is written at 40 and writing resumes at 52.
			int posOff = bw.Position;
			bw.Write(posOff);
			bw.Write(ID);
			int posEnd = bw.Position;
			bw.Position = posOff;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(8034326776488789977L, 8L));
			bw.Write(Utils.GetHash("Name", "long"));
			posOff = bw.Position;
			bw.Write(posOff);
			bw.Write(Name_TagID);
			posEnd = bw.Position;
			bw.Position = posOff;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(1699941084605888104L, 8L));
			bw.Write(Utils.GetHash("Description", "long"));
			posOff = bw.Position;
			bw.Write(posOff);
			bw.Write(Description_TagID);
			posEnd = bw.Position;
			bw.Position = posOff;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(5151918457129917361L, 8L));
			bw.Write(Utils.GetHash("FemaleTag", "long"));
			posOff = bw.Position;
			bw.Write(posOff);
			bw.Write(FemaleTag_TagID);
			posEnd = bw.Position;
			bw.Position = posOff;
			bw.Write(posEnd);
			bw.Position = posEnd;
        }

        public override void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Reads and discards the class name SerializeBin wrote before the values.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        /// <summary>
        /// Must read the values in the order SerializeBin(GBufferWriter) writes them.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
    		ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			FemaleTag_TagID = br.ReadInt64();
        }
        public static Dream DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Expects a reader already past the class name string; the byte[] overload skips it before
        /// calling this.
        /// </summary>
        public static Dream DeserializeObject(GBufferReader br)
        {
            Dream obj = new Dream();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads a field count, then that many records. Any exception stops the loop, is logged
        /// through Error, and makes the method return false. Fields read before the failure keep
        /// their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                var fieldCount = br.ReadInt32();
                for (var i = 0; i < fieldCount; i++)
                { 
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

		delegate void DReadDreamField(GBufferReader br, Dream obj);

		/// <summary>
		/// Lookup order is the numeric-hash key, then the name/type key. If neither matches, the
		/// reader jumps to the stored end offset so the next record starts at the right place.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var hashID = br.ReadString();
			var hashName = br.ReadString();
			// nPos is the back-patched end of this record's value; it is used only when no reader
			// matches.
			int nPos = br.ReadInt32();
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Dream." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Dream." + hashName + " not found. Goto next field.", "");
					br.Position = nPos;
				}
            }
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public static Dream DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static Dream DeserializeObjectVersionSafe(GBufferReader br)
        {
            Dream obj = new Dream();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
		#endregion
		#region FileSave
		/// <summary>
		/// Counts one step for the opening item, one per nonzero field and one for the end item,
		/// matching what Save writes. For example, with ID and Name_TagID set and the others zero,
		/// MaxValue grows by 1 + 2 + 1 = 4.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue+=1;
			if (ID != 0L)
				pc.IncMax(1);
			if (Name_TagID != 0L)
				pc.IncMax(1);
			if (Description_TagID != 0L)
				pc.IncMax(1);
			if (FemaleTag_TagID != 0L)
				pc.IncMax(1);
			pc.MaxValue+=1;
		}

		/// <summary>
		/// Builds the whole item stream in memory through FileStringSaver, then writes it to the
		/// file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] res=null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "Dream", "077DFB2134024B97", ((uint)GetHashCode()).ToString());
				res = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, res);
		}


		/// <summary>
		/// Unlike Save, this hands the file name to FileStringSaver, which does the writing itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
				Save(fs, "Dream", "077DFB2134024B97", ((uint)GetHashCode()).ToString());
		}

		/// <summary>
		/// Writes an 'O' item, one 'P' item per nonzero field and an 'E' item with the same
		/// FieldID. Zero fields are left out, so Load leaves their current values unchanged. A
		/// non-empty objID adds class metadata to the opening item.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{

			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "077DFB2134024B97", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0L)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID != 0L)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID != 0L)
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			if (FemaleTag_TagID != 0L)
				fs.Write(new FSItem('P') { Name = "FemaleTag", FieldType = "Long", FieldID = "477F4A8A6D01DBB1", Value = FemaleTag_TagID.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
					Load(fs);
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					Load(fs);
		}

		/// <summary>
		/// Reads items until an 'E' item or end of file and dispatches on FieldID. Unknown field
		/// IDs are ignored. A known field with a type other than "Long" is skipped by reading
		/// forward to the 'E' item with that same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var str = sr.Read();
				if (str.Mode == 'E')
					return;
				var fieldID = str.FieldID;
				switch (fieldID)
				{
					// The case labels must equal the FieldID strings Save writes for each field.
					case "357FA9A67F0609F1":
						{
							FSItem fi_ID = str;
							if (str.FieldType == "Long")
							{
								if (fi_ID.Mode != 'E' || fi_ID.FieldID != "357FA9A67F0609F1")
								{
									ID=fi_ID.AsLong();
									continue;
								}
							}
							else
							{
								if (fi_ID.Mode == 'E') if (fi_ID.Mode != 'E' || fi_ID.FieldID == "357FA9A67F0609F1") continue;
								do
								{
									fi_ID = sr.Read();
									if (fi_ID.Mode == 'E' && fi_ID.FieldID == "357FA9A67F0609F1") break;
								} while (!sr.EndFile);
							}
							break;
						}
					case "6F7FA9A2B20607D9":
						{
							FSItem fi_Name = str;
							if (str.FieldType == "Long")
							{
								if (fi_Name.Mode != 'E' || fi_Name.FieldID != "6F7FA9A2B20607D9")
								{
									Name_TagID=fi_Name.AsLong();
									continue;
								}
							}
							else
							{
								if (fi_Name.Mode == 'E') if (fi_Name.Mode != 'E' || fi_Name.FieldID == "6F7FA9A2B20607D9") continue;
								do
								{
									fi_Name = sr.Read();
									if (fi_Name.Mode == 'E' && fi_Name.FieldID == "6F7FA9A2B20607D9") break;
								} while (!sr.EndFile);
							}
							break;
						}
					case "17976768E706B668":
						{
							FSItem fi_Description = str;
							if (str.FieldType == "Long")
							{
								if (fi_Description.Mode != 'E' || fi_Description.FieldID != "17976768E706B668")
								{
									Description_TagID=fi_Description.AsLong();
									continue;
								}
							}
							else
							{
								if (fi_Description.Mode == 'E') if (fi_Description.Mode != 'E' || fi_Description.FieldID == "17976768E706B668") continue;
								do
								{
									fi_Description = sr.Read();
									if (fi_Description.Mode == 'E' && fi_Description.FieldID == "17976768E706B668") break;
								} while (!sr.EndFile);
							}
							break;
						}
					case "477F4A8A6D01DBB1":
						{
							FSItem fi_FemaleTag = str;
							// This case has no continue, but its break only leaves the switch, so
							// the loop still goes on to the next item.
							if (str.FieldType == "Long")
							{
								if (fi_FemaleTag.Mode != 'E' || fi_FemaleTag.FieldID != "477F4A8A6D01DBB1")
								{
									FemaleTag_TagID=fi_FemaleTag.AsLong();
								}
							}
							else
							{
								if (fi_FemaleTag.Mode == 'E') if (fi_FemaleTag.Mode != 'E' || fi_FemaleTag.FieldID == "477F4A8A6D01DBB1") continue;
								do
								{
									fi_FemaleTag = sr.Read();
									if (fi_FemaleTag.Mode == 'E' && fi_FemaleTag.FieldID == "477F4A8A6D01DBB1") break;
								} while (!sr.EndFile);
							}
							break;
						}
				}
			}
		}
		#endregion
		#region Mod
		/// <summary>
		/// Parses the text, takes the object tagged "Dream" and applies it only if it has at least
		/// one field. The root object is freed in the finally block whether or not applying throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem pr = sr.RootObject.ReadObject("Dream");
					try
					{
						if ((pr != null) && (pr.Fields != null) && (pr.Fields.Count > 0))
							LoadMod(pr);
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
		/// Overlay semantics: only keys present in the item overwrite fields, so a partial mod
		/// keeps the other values. Deserialize instead reads all four keys.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
			if (sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description"))
				Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("FemaleTag"))
				FemaleTag_TagID = sr.ReadInt64("FemaleTag");
		}
		/// <summary>
		/// Parses the text the same way as LoadMod(string), but hands the item to
		/// InitMod(ReadItem).
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem pr = sr.RootObject.ReadObject("Dream");
					try
					{
						if ((pr != null) && (pr.Fields != null) && (pr.Fields.Count > 0))
							InitMod(pr);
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
		/// Has no body, so InitMod changes nothing on this object.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
		}
		#endregion
		#region Serialize and Deserialize

		public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "Dream";
            using (GStringWriter str = new GStringWriter())
            {
                Serialize(str, tag_name);
                return str.ToString();
            }
        }
        /// <summary>
        /// Writes a ClassID field, then all four values including zeros. Deserialize compares
        /// ClassID against the same constant.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "Dream";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 539863650379385751L);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("FemaleTag", FemaleTag_TagID);
			sw.WriteEndObject(tag_name);
		}
       
        /// <summary>
        /// Returns null when the text has no root object or the tagged object is missing or empty.
        /// A ClassID mismatch still returns a new Dream, but with default values.
        /// </summary>
        public static Dream Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "Dream";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem pr = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((pr != null) && (pr.Fields != null) && (pr.Fields.Count > 0))
                        {
                            Dream pp = new Dream();
                            if (pr.ReadInt64("ClassID") == 539863650379385751L)
                                pp.Deserialize(pr, isStatic);
                            return pp;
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
        /// Registers the object in ClassCreator.AllStaticObjects only when isStatic is true and a
        /// StaticObjectID is present.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr == null)
                return;
			if (sr.Exists("StaticObjectID") & isStatic)
			{
				Dream_ObjectID = sr.ReadInt64("StaticObjectID");
				// A zero ID is not registered, and an ID already in the table keeps its first
				// object.
				if ((Dream_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(Dream_ObjectID))
					ClassCreator.AllStaticObjects[Dream_ObjectID] = this;
			}
			// Reads all four keys whether or not they exist, unlike LoadMod, which checks Exists
			// first.
			ID = sr.ReadInt64("ID");
			Name_TagID = sr.ReadInt64("Name");
			Description_TagID = sr.ReadInt64("Description");
			FemaleTag_TagID = sr.ReadInt64("FemaleTag");
		}
		#endregion
	}
}
