/*
 * Holds an ID and a tag reference whose text comes from TagValues, and converts the object to and
 * from several storage formats. Pack/UnPack flatten it into a list of dictionaries keyed by slot
 * index, and a stamp reuses slots already written in the same pass. Binary output has a
 * fixed-order form and a version-safe form. In the version-safe form each field carries hashes and
 * an end offset, and the static ReadField table reads it back. FileStringSaver/Loader write and
 * read O, P and E items. GStringWriter/Reader handle tagged text, where Deserialize checks a
 * ClassID and LoadMod overlays only the fields present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LogicEngine
{
    public class clGender : BaseObject, IPackable, IClonable
    {
        /// <summary>
        /// Static hook raised by the parameterless constructor only; the copy constructor does not
        /// chain to it, so clones do not raise it.
        /// </summary>
        public static Action<clGender> OnObjectCreated;
        	/// <summary>
        	/// Slot index this object received in the most recent Pack pass; meaningful only while
        	/// Pack_ID matches that pass's stamp.
        	/// </summary>
        	public int Pack_Num;
		/// <summary>
		/// Stamp of the last Pack pass that emitted this object; Pack compares it with the incoming
		/// packID to detect a repeat visit.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Returned by Static_ObjectID and set only by Deserialize when isStatic is true; zero
		/// means not a static object.
		/// </summary>
		public long clGender_ObjectID;
		/// <summary>
		/// Version-safe field readers keyed by hash string, filled once in the static constructor
		/// and shared by all instances.
		/// </summary>
		private static Dictionary<string, DReadclGenderField> ReadField = new Dictionary<string, DReadclGenderField>();
		private delegate void DReadclGenderField(GBufferReader br, clGender obj);
		static clGender()
		{
			// Each field is registered under two keys, the name/type hash and the numeric hash, so
			// DeserializeFieldVersionSafe can match either of the two hashes the writer emits.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = 
				(br, obj) => { obj.ID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(5495010571768284462, 8)] = 
				(br, obj) => { obj.Name_TagID = br.ReadInt64(); };
		}
		public DOnGetTagValue<clGender> OnGetTag_Name;
		public long Name_TagID;
        /// <summary>
        /// Read-only; resolves Name_TagID through TagValues, and when OnGetTag_Name is set it
        /// receives the object and the looked-up text and its result is returned instead.
        /// </summary>
        public string Name
        {
            get 
            { 
                return (OnGetTag_Name != null) ?
                    OnGetTag_Name(this, TagValues.GetValue(Name_TagID)) :
                    TagValues.GetValue(Name_TagID);
            }
        }


        public override string EditorObjectName { get; set; }
        public override Int64 Static_ObjectID
        {
            get { return clGender_ObjectID; }
        }
        public clGender()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~clGender()
        {
        }
        public void CopyFrom(clGender obj)
        {
            if (obj == null)
                return;
            this.ID = obj.ID;
        }
        /// <summary>
        /// Gives the copy a fresh ID from Uin.NewUIN rather than the source's, and shares the same
        /// Name_TagID; a null source leaves all defaults.
        /// </summary>
        public clGender(clGender obj)
        {
            if (obj == null)
                return;
            this.ID = Uin.NewUIN;
            this.Name_TagID = obj.Name_TagID;
        }
        public override void Clear()
        {
            base.Clear();
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent all go through the copy constructor, so every clone
        /// gets a new ID.
        /// </summary>
        public clGender Clone()
        {
            clGender obj = new clGender(this);
            return obj;
        }
        public object CloneObject()
        {
            clGender obj = new clGender(this);
            return obj;
        }
        public BaseObject CloneParent()
        {
            clGender obj = new clGender(this);
            
            return obj;
        }
		public override List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// Current ticks act as the pass stamp, so each PackObject call starts a pass that no
			// earlier Pack_ID can match.
			var t = System.DateTime.Now.Ticks;
			Pack(packList, t);
			return packList;
		}
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string s = GetType().Name;
			// A registered static object is emitted only as a reference such as "clGender#<id>",
			// with no row of its own.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return s + "#" + Static_ObjectID;
			// Already emitted in this pass: return a reference to the existing slot, which keeps
			// shared or cyclic references from being written twice.
			if (Pack_ID == packID)
				return s + "#" + Pack_Num;
                var d = new Dictionary<string, object>();
			// The row is appended before its fields are filled, and its index becomes both
			// Pack_Num and the reference suffix.
			int i = Global.AddItem(packList, d);
			Pack_ID = packID;
			Pack_Num = i;
			
			
				d["Pack_Num"] = i;
			// Zero values are omitted and UnPack then leaves the default; numbers are stored as
			// strings and parsed back with Convert.ToInt64.
			if (ID != 0)
				d["ID"] = ID.ToString();
			// The check goes through the Name property's lookup, but the stored value is the tag
			// ID, not the text.
			if (Name != null)
				d["Name"] = Name_TagID.ToString();
			// For example, an object placed at slot 3 returns "clGender#3".
			return s + "#" + i;
		}
		public static clGender UnPackObject(List<Dictionary<string, object>> packList)
		{
			// The root object is always the row at slot 0.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (clGender)UnPack(packList, 0, objList);
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// IDs with any of the upper 32 bits set are treated as static object IDs; smaller
			// values are slot indices. For example, id 5 reads row 5, and an unknown static id
			// yields null.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int uid = (int)id;
				object obj;
				if (objList.TryGetValue(uid, out obj))
					return obj;
				if (uid < packList.Count)
				{
					var r = packList[uid];
					var c = new clGender();
					// The instance is cached before its fields are read, so a later request for
					// the same slot returns this instance.
					objList[uid] = c;
					if (r.TryGetValue("Pack_Num", out obj))
						c.Pack_Num = Convert.ToInt32(obj);
					if (r.TryGetValue("ID", out obj))
						c.ID = Convert.ToInt64(obj);
					if (r.TryGetValue("Name", out obj))
						c.Name_TagID = Convert.ToInt64(obj);
					return c;
				}
			}
			return null;
		}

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
			using(var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBin(GBufferWriter bw)
		{
			// The two longs are written in the same order that DeserializeBin(GBufferReader) reads
			// them: ID, then Name_TagID.
			bw.Write("clGender");
			bw.Write(ID);
			bw.Write(Name_TagID);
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
			using(var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clGender");;
			// Field count, read back as countField by DeserializeBinVersionSafe.
			bw.Write(2);
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID","long"));
			// Writes a placeholder int, then the value, then seeks back to overwrite the
			// placeholder with the end position n and returns to n; a reader that doesn't know the
			// field can jump straight to n.
			int p = bw.Position, pi = p;
			bw.Write(pi);
			bw.Write(ID);
			int n = bw.Position;
			bw.Position = p;
			bw.Write(n);
			bw.Position = n;
			bw.Write(Utils.GetHash(5495010571768284462, 8));
			bw.Write(Utils.GetHash("Name","long"));
			p = bw.Position; pi = p;
			bw.Write(pi);
			bw.Write(Name_TagID);
			n = bw.Position;
			bw.Position = p;
			bw.Write(n);
			bw.Position = n;
		}
		public override void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public override void DeserializeBin(byte[] data)
		{
			using(var br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using(var br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}
		public override void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
		}
		public static clGender DeserializeObject(byte[] data)
		{
			using(var br = new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}
		public static clGender DeserializeObject(GBufferReader br)
		{
			var obj = new clGender();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads the field count, then each field. Any exception stops the loop, is logged through
		/// Error.AddError, and makes the result false, while fields already read stay assigned.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool r = true;
			try {
			int countField = br.ReadInt32();
			for(int i = 0; i < countField; i++)
			{
				DeserializeFieldVersionSafe(br);
			}
			} catch(Exception e) 
			{
				r = false;
				Error.AddError(e.Message, "");
			}
			return r;
		}
		/// <summary>
		/// Reads the key hash, the name hash and the end offset, then dispatches by key, falling
		/// back to the name hash. An unknown field moves the reader to the stored end offset so the
		/// next field can be read.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var fieldID = br.ReadString();
			var fieldName = br.ReadString();
			
			int size = br.ReadInt32();
			if(ReadField.ContainsKey(fieldID))
				ReadField[fieldID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clGender." + fieldName + " not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(fieldName))
					ReadField[fieldName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clGender." + fieldName + " not found. Goto next field.", "");
					br.Position = size;	
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(var br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(var br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public static clGender DeserializeObjectVersionSafe(byte[] data)
		{
			using(var br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clGender DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new clGender();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Counts the items Save writes: one header, one per nonzero field, and one end item, so
		/// progress reaches its maximum exactly.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if(ID != 0)
			pc.IncMax(1);
			if(Name_TagID != 0)
			pc.IncMax(1);
			pc.MaxValue++;
		}
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			byte[] data = null;
			using(var fs = new FileStringSaver(prg))
			{
				// The object hash is the runtime hash code written as an unsigned decimal string.
				Save(fs, "clGender", "718233004D871C5D", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			using(var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clGender", "718233004D871C5D", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// An empty objID writes a header without class and field IDs. Zero-valued fields are
		/// skipped, so Load leaves them at their current values.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
				if(objID != "")
					fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "718233004D871C5D", FieldID = objID, KeyValue = key, Hash = objHash});
				else
					fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
					if(ID != 0) // Long
					fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
					if(Name_TagID != 0) // Long
					fs.Write(new FSItem('P'){Name = "Name", FieldType = "Long", FieldID = "4C4233004F43C52E", Value = Name_TagID.ToString()});
				fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads items until an E item or the end of input and dispatches on FieldID, ignoring
		/// unknown IDs. A known ID whose type is not "Long" is skipped by reading ahead to the E
		/// item carrying the same field ID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();
				if(item.Mode == 'E')
					return;
				switch(item.FieldID)
				{
					case "31826FA7165422C5": // long
					{
						var temp = item;
						if(item.FieldType == "Long")
						{
							if(temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "31826FA7165422C5"))
								ID = temp.AsLong();
						}
						else
						{
							if(temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "31826FA7165422C5"))
							{
			 				do{
								temp = sr.Read();
								if(temp.Mode == 'E' && temp.FieldID == "31826FA7165422C5")
									break;
							}while(!sr.EndFile);
							}
						}
						break;
					}
					case "4C4233004F43C52E": // long
					{
						var temp = item;
						if(item.FieldType == "Long")
						{
							if(temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "4C4233004F43C52E"))
								Name_TagID = temp.AsLong();
						}
						else
						{
							if(temp.Mode != 'E' || (temp.Mode == 'E' && temp.FieldID != "4C4233004F43C52E"))
							{
			 				do{
								temp = sr.Read();
								if(temp.Mode == 'E' && temp.FieldID == "4C4233004F43C52E")
									break;
							}while(!sr.EndFile);
							}
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Parses the text and applies the clGender object only if it has fields; the root is freed
		/// in finally, even when the exception is rethrown.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(var sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var objSr = sr.RootObject.ReadObject("clGender");
					try 
					{


						if(objSr != null && objSr.Fields != null && objSr.Fields.Count > 0)
							LoadMod(objSr);
					}
					catch(Exception ex)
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
		/// Overlay semantics: only keys present in the input are assigned, and the rest keep their
		/// values.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null)
				return;
					if(sr.Exists("ID"))
				ID = sr.ReadInt64("ID");
					if(sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
		}
		/// <summary>
		/// Follows the same parse-and-free path as LoadMod, handing the object to
		/// InitMod(ReadItem).
		/// </summary>
		public override void InitMod(string data)
		{
			using(var sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var objSr = sr.RootObject.ReadObject("clGender");
					try
					{


						if (objSr != null && objSr.Fields != null && objSr.Fields.Count > 0)
							InitMod(objSr);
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
		public override void InitMod(ReadItem sr)
		{
		}

		public override string Serialize(string tag_name)
		{		
			if(tag_name == "")
				tag_name = "clGender";
			
			using(var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "")
				tag_name = "clGender";
			if(sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// ClassID is written first; Deserialize(string) compares it before reading any field.
			sw.WriteField("ClassID", 8179155949651958877);
		
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);

			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is missing or empty. If ClassID does not match, a new default
		/// object is still returned with no fields read.
		/// </summary>
		public new static clGender Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "")
				tag_name = "clGender";
			
			using(var sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var obj_sr = sr.RootObject.ReadObject(tag_name);
					try 
					{

						if(obj_sr != null && obj_sr.Fields != null && obj_sr.Fields.Count > 0)
						{
							var _obj = new clGender();
							if(obj_sr.ReadInt64("ClassID") == 8179155949651958877)
								_obj.Deserialize(obj_sr, isStatic);
							return _obj;
						}
					}
					catch(Exception ex)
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
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if(sr == null)
				return;
			// StaticObjectID is used only when isStatic is true. A nonzero ID is registered in
			// AllStaticObjects only if absent, so the first instance deserialized with that ID
			// stays registered.
			if(sr.Exists("StaticObjectID") && isStatic)
			{
				clGender_ObjectID = sr.ReadInt64("StaticObjectID");
				if(clGender_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clGender_ObjectID))
						ClassCreator.AllStaticObjects[clGender_ObjectID] = this;
			
			}
					// Unlike LoadMod, both fields are read unconditionally here.
					ID = sr.ReadInt64("ID");
					Name_TagID = sr.ReadInt64("Name");
		}
    }
}
