/*
 * Holds a cutscene asset made of an ID and two tag IDs (Name and Description), and moves it
 * through several interchangeable storage formats. These are a flat pack list with cross-reference
 * links, a plain binary stream, a version-tolerant binary stream with per-field hash keys and skip
 * offsets, a line-item file written through FileStringSaver/FileStringLoader, and a tagged text
 * form read by GStringReader. Each writer has a matching reader that must consume fields in the
 * same order. The byte[] and file entry points strip the leading type-name string before handing
 * the reader to the field-level method. Static object registries in ClassCreator let packed and
 * deserialized instances resolve to shared static objects.
 */
using System.Linq;
using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
    public class Cutscene : Asset, IPackable, IClonable
    {
    	/// <summary>
    	/// Fires from the parameterless constructor for every instance, including those built by
    	/// UnPack and DeserializeObject, so handlers see the object before any of its fields are
    	/// filled.
    	/// </summary>
    	public static Action<Cutscene> OnObjectCreated;
    	/// <summary>
    	/// Pack_Num and Pack_ID together remember this object's slot in the most recent pack run,
    	/// so a second reference within the same run becomes a link instead of a duplicate entry.
    	/// </summary>
    	public int     Pack_Num = 0;
        public long    Pack_ID = 0;
        public long Cutscene_ObjectID = 0;
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Non-zero only after Deserialize has read a StaticObjectID with isStatic set; Pack uses
        /// it to emit a static link instead of packing fields.
        /// </summary>
        public override long Static_ObjectID
		{
			get { return Cutscene_ObjectID; }
		}

        public Cutscene()
    	{
    		if (OnObjectCreated != null)
    			OnObjectCreated(this);
    	}

 		/// <summary>
 		/// Ignores goInDeep and always passes false to the base, whereas GetAbilityFieldList
 		/// forwards the caller's flag unchanged.
 		/// </summary>
 		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
        
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		
        ~Cutscene()
        {

		}
        
		/// <summary>
		/// Copies only ID from the source and leaves Name_TagID and Description_TagID as they were;
		/// a null source is ignored.
		/// </summary>
		public void CopyFrom(Cutscene obj)
		{
			if (obj == null) return;
			ID = obj.ID;
		}

		/// <summary>
		/// Copy constructor behind all three clone methods: the tag IDs are copied, but ID is taken
		/// from Uin.NewUIN rather than from the source.
		/// </summary>
		public Cutscene(Cutscene obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
		}
		
        public override void Clear()
        {
            base.Clear();
        }
		
		public Cutscene Clone()
		{
			return new Cutscene(this);
		}

		public object CloneObject()
		{
			return new Cutscene(this);
		}

		public Asset CloneParent()
		{
			return new Cutscene(this);
		}

    	/// <summary>
    	/// Uses the current tick count as the run marker, so any earlier Pack_ID stored on this
    	/// object will not match and the object is packed afresh.
    	/// </summary>
    	public override List<Dictionary<string, object>> PackObject()
    	{
			var packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
    	    return packList;
    	}
        
        /// <summary>
        /// Returns a link string "Cutscene#&lt;n&gt;" and appends at most one dictionary per run. A
        /// registered static object yields "Cutscene#&lt;Static_ObjectID&gt;" with nothing
        /// appended. A second call with the same packID returns the cached slot number. Otherwise a
        /// new entry is added and its index is recorded in both Pack_ID/Pack_Num and the entry.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>>packList, long packID)
		{
			string objLink = this.GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return objLink + "#" + Static_ObjectID;
			if (Pack_ID == packID)
				return objLink + "#" + Pack_Num;

			var pack_item = new Dictionary<string, object>();
			int n = Global.AddItem<Dictionary<string, object>>(packList, pack_item);
			Pack_ID = packID;
			Pack_Num = n;
			pack_item["Pack_Num"] = n;
			pack_item["ID"] = ID.ToString();
			// Each key is written only when the matching string is non-null, but the stored value
			// is the tag ID as text, which UnPack parses back with Convert.ToInt64.
			if (Name != null) pack_item["Name"] = Name_TagID.ToString();
			if (Description != null) pack_item["Description"] = Description_TagID.ToString();
			return objLink + "#" + n;
		}

        /// <summary>
        /// Entry 0 is treated as the root object; an empty list or a null first entry yields null.
        /// </summary>
        public static Cutscene UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return (Cutscene)UnPack(packList, 0, objList);
			}
			return null;
		}

        /// <summary>
        /// Ids whose high 32 bits are set are static object IDs: for example 0x100000000 is looked
        /// up in ClassCreator.StaticObjects. An id of 3 is an index into packList. objList caches
        /// already-built objects by index, so repeated references return the same instance. An
        /// index beyond the list, or an unregistered static ID, gives null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
				return null;
			}
			else
			{
				int n = (int)id;
				object obj_;
				if (objList.TryGetValue(n, out obj_))
					return obj_;
				if (n >= packList.Count)
					return null;
				var pack_item = packList[n];
				var obj = new Cutscene();
				// Registers the new object before its fields are read so that any lookup of the
				// same index during the rest of this call finds it.
				objList[n] = obj;
				if (pack_item.TryGetValue("Pack_Num", out obj_)) obj.Pack_Num = Convert.ToInt32(obj_);
				if (pack_item.TryGetValue("ID", out obj_)) obj.ID = Convert.ToInt64(obj_);
				if (pack_item.TryGetValue("Name", out obj_)) obj.Name_TagID = Convert.ToInt64(obj_);
				if (pack_item.TryGetValue("Description", out obj_)) obj.Description_TagID = Convert.ToInt64(obj_);
				return obj;
			}
		}
    	
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
        /// <summary>
        /// Plain binary layout: the type name, then ID, Name_TagID and Description_TagID as three
        /// Int64 values, with no field names or counts. Readers must therefore match this exact
        /// order.
        /// </summary>
        public override byte[] SerializeBin()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		public override void SerializeBin(GBufferWriter bw)
		{
			// DeserializeBin does not read this type-name string back, so it starts at ID; the
			// byte[] readers and ClassCreator.Create consume the name first.
			bw.Write("Cutscene");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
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
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		
		public override byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Each field is written as two hash keys, an Int32 offset placeholder and the value. The
		/// placeholder is then back-patched with the stream position just after the value, so a
		/// reader that does not recognise the keys can jump straight to the next field. The count
		/// of 3 must equal the number of field blocks that follow.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Cutscene");
			bw.Write(3); // количество считываемых полей
			bw.Write(Utils.GetHash(3854986338613201393L, 8)); bw.Write(Utils.GetHash("ID", "long")); int pos_1 = bw.Position; bw.Write((Int32)0); bw.Write(ID); int pos_2 = bw.Position; bw.Position = pos_1; bw.Write((Int32)pos_2); bw.Position = pos_2;
			bw.Write(Utils.GetHash(8034326776488789977L, 8)); bw.Write(Utils.GetHash("Name", "long")); pos_1 = bw.Position; bw.Write((Int32)0); bw.Write(Name_TagID); pos_2 = bw.Position; bw.Position = pos_1; bw.Write((Int32)pos_2); bw.Position = pos_2;
			bw.Write(Utils.GetHash(1699941084605888104L, 8)); bw.Write(Utils.GetHash("Description", "long")); pos_1 = bw.Position; bw.Write((Int32)0); bw.Write(Description_TagID); pos_2 = bw.Position; bw.Position = pos_1; bw.Write((Int32)pos_2); bw.Position = pos_2;
		}
		
		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}
		
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		
        /// <summary>
        /// Reads and discards the type-name string written by SerializeBin(GBufferWriter), then
        /// reads the three Int64 fields in writing order.
        /// </summary>
        public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBin(GBufferReader br)
		{
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
		}
        
        public static Cutscene DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		public static Cutscene DeserializeObject(GBufferReader br)
		{
			Cutscene obj = new Cutscene();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Returns false and logs the message through Error.AddError on any exception. Fields read
		/// before the failure keep their new values, so the object can be left partly updated.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch(Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}
		
		delegate void DReadCutsceneField(GBufferReader br, Cutscene obj);
		/// <summary>
		/// Each field is registered under two keys, the name/type hash and the numeric hash,
		/// matching the two strings SerializeBinVersionSafe writes ahead of every value. A stream
		/// can then be matched by either key.
		/// </summary>
		static Dictionary<string, DReadCutsceneField> ReadField = new Dictionary<string, DReadCutsceneField>();
		
		static Cutscene()
		{
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8)] = (br, obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8)] = (br, obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8)] = (br, obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			};
		}
		
		/// <summary>
		/// The first key tried is the numeric hash (written first), then the name/type hash. If
		/// neither is registered, both misses are logged and the reader seeks to the back-patched
		/// end offset, so unknown fields are skipped without reading their value.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string nameHash = br.ReadString();
			string nameHex = br.ReadString();
			int pos = br.ReadInt32();
			
			if (ReadField.ContainsKey(nameHash))
			    ReadField[nameHash](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID Cutscene." + nameHex + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(nameHex))
			       ReadField[nameHex](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Cutscene." + nameHex + " not found. Goto next field.");
					br.Position = pos;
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
			using(GBufferReader br = new GBufferReader(data))
			{
			    br.ReadString();
			    DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
			    br.ReadString();
			    DeserializeBinVersionSafe(br);
			}
		}
		
		public static Cutscene DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static Cutscene DeserializeObjectVersionSafe(GBufferReader br)
		{
			Cutscene obj = new Cutscene();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Counts one step for the object start, one for the end marker, and one per non-zero
		/// field. This mirrors the items Save writes: with ID=5, Name_TagID=0 and
		/// Description_TagID=7 it adds 2 to MaxValue plus 2 IncMax steps.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// stream id
        	pc.MaxValue++;
        	
            if(ID != 0) pc.IncMax(1); // ID
            if (Name_TagID != 0)
			pc.IncMax(1); // Name_TagID
            if (Description_TagID != 0)
			pc.IncMax(1); // Description_TagID
			
			// stream }
			pc.MaxValue++;
		}
		
		/// <summary>
		/// Builds the whole item stream in memory and writes the file in one call. SaveStr instead
		/// gives the file name to FileStringSaver. Both compute the progress maximum first when a
		/// ProgressCalc is supplied.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
        {
        	if (prg != null) CalcMaxSize(prg);
        	byte[] data = null;
        	using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "Cutscene", "795758940802A642", ((uint)GetHashCode()).ToString(), "");
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		
        public override void SaveStr(string fileName, ProgressCalc prg = null) 
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			 	Save(fs, "Cutscene", "795758940802A642", ((uint)GetHashCode()).ToString(), "");
		}
		
        /// <summary>
        /// Writes a header item ('O'), one property item ('P') per non-zero field, and a closing
        /// 'E' item carrying objID. Zero-valued fields are omitted, so Load leaves those fields
        /// untouched. An empty objID produces a header without class or field IDs.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
    		    fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "795758940802A642", FieldID = objID, KeyValue = key, Hash = objHash });
    		else
    			fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			if (ID != 0)
			    fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID != 0)
			    fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID != 0)
			    fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		
        public override void Load(string fileName, ProgressCalc prg = null) 
		{
			if (File.Exists(fileName)) 
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
			    	Load(fs);
		}
		
        public override void LoadStr(string fileName, ProgressCalc prg = null) 
		{
			if (File.Exists(fileName)) 
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					Load(fs);
		}

		/// <summary>
		/// Reads items until the first 'E' item or end of input and dispatches on FieldID. The
		/// header item's FieldID matches no case and unknown IDs are ignored. A known ID with a
		/// FieldType other than "Long" is skipped by reading forward to the 'E' item carrying that
		/// same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsItem = sr.Read();
				if (fsItem.Mode == 'E') return;
				switch (fsItem.FieldID)
				{
					case "357FA9A67F0609F1":
						if (fsItem.FieldType == "Long")
						{
							FSItem propItem = fsItem;
							if (propItem.Mode == 'E' && propItem.FieldID == "357FA9A67F0609F1") break;
							ID = propItem.AsLong();
						}
						else
						{
							FSItem propItem = fsItem;
							if (propItem.Mode == 'E' && (propItem.Mode != 'E' || propItem.FieldID == "357FA9A67F0609F1")) break;
							do
							{
								propItem = sr.Read();
								if (propItem.Mode == 'E' && propItem.FieldID == "357FA9A67F0609F1") break;
							}
							while (!sr.EndFile);
						}
						break;
					case "6F7FA9A2B20607D9":
						if (fsItem.FieldType == "Long")
						{
							FSItem propItem = fsItem;
							if (propItem.Mode == 'E' && propItem.FieldID == "6F7FA9A2B20607D9") break;
							Name_TagID = propItem.AsLong();
						}
						else
						{
							FSItem propItem = fsItem;
							if (propItem.Mode == 'E' && (propItem.Mode != 'E' || propItem.FieldID == "6F7FA9A2B20607D9")) break;
							do
							{
								propItem = sr.Read();
								if (propItem.Mode == 'E' && propItem.FieldID == "6F7FA9A2B20607D9") break;
							}
							while (!sr.EndFile);
						}
						break;
					case "17976768E706B668":
						if (fsItem.FieldType == "Long")
						{
							FSItem propItem = fsItem;
							if (!(propItem.Mode == 'E' && propItem.FieldID == "17976768E706B668")) 
								Description_TagID = propItem.AsLong();
						}
						else
						{
							FSItem propItem = fsItem;
							if (!(propItem.Mode == 'E' && (propItem.Mode != 'E' || propItem.FieldID == "17976768E706B668")))
							{
								do
								{
									propItem = sr.Read();
									if (propItem.Mode == 'E' && propItem.FieldID == "17976768E706B668") break;
								}
								while (!sr.EndFile);
							}
						}
						break;
				}
			}
		}
		
		/// <summary>
		/// Parses the text, applies the "Cutscene" element through LoadMod(ReadItem) only when it
		/// has fields, and always frees the root object afterwards, even when an exception is
		/// rethrown.
		/// </summary>
		public override void LoadMod(string data)
        {
        	using (GStringReader sr = new GStringReader(data))
        	{
        		if (sr.RootObject != null)
		        {
					ReadItem sr_Cutscene = sr.RootObject.ReadObject("Cutscene");
					try
				    {
						if (sr_Cutscene != null && sr_Cutscene.Fields != null && sr_Cutscene.Fields.Count > 0)
				        	LoadMod(sr_Cutscene);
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
		/// Unlike Deserialize, only fields present in the element are overwritten; absent ones keep
		/// their current values.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
		}
		
		public override void InitMod(string data)
        {
        	using (GStringReader sr = new GStringReader(data))
        	{
        		if (sr.RootObject != null)
		        {
					ReadItem sr_Cutscene = sr.RootObject.ReadObject("Cutscene");
					try
				    {
						if (sr_Cutscene != null && sr_Cutscene.Fields != null && sr_Cutscene.Fields.Count > 0)
				        	InitMod(sr_Cutscene);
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
		/// Reads nothing, so InitMod(string) only parses the text and frees the reader's root.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
		}
		
        public override string Serialize(string tag_name)
        {
			if (tag_name == "") tag_name = "Cutscene";
        	using (GStringWriter sw = new GStringWriter())
		    {
				Serialize(sw, tag_name);
				return sw.ToString();
	        }
		}
		
		/// <summary>
		/// ClassID is written first because Deserialize(string, ...) compares it against the same
		/// constant before reading any field. An empty tag name falls back to "Cutscene".
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
        {
			if (tag_name == "") tag_name = "Cutscene";
            if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 8743554594375902786);
			sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            sw.WriteEndObject(tag_name);
		}
		
        /// <summary>
        /// Returns null when the text has no root or the named element is missing or empty. If
        /// ClassID differs from the expected constant, a fresh Cutscene with default fields is
        /// returned rather than null.
        /// </summary>
        public static Cutscene Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "Cutscene";
        	using (GStringReader sr = new GStringReader(data))
    		{
			   	if (sr.RootObject != null)
			    {
			        ReadItem sr_Cutscene = sr.RootObject.ReadObject(tag_name);
			    	try
				    {
						if (sr_Cutscene != null && sr_Cutscene.Fields != null && sr_Cutscene.Fields.Count > 0)
				        {
				            Cutscene obj = new Cutscene();
				            if (sr_Cutscene.ReadInt64("ClassID") == 8743554594375902786) obj.Deserialize(sr_Cutscene, isStatic);
				            return obj;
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
		/// StaticObjectID is taken only when isStatic is true. A non-zero ID is added to
		/// ClassCreator.AllStaticObjects only if not already present, so the first object
		/// registered under an ID keeps that slot. ID, Name and Description are then read
		/// unconditionally.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null)
		    {
		        if (sr.Exists("StaticObjectID") & isStatic)
				{
		            Cutscene_ObjectID = sr.ReadInt64("StaticObjectID");
		        	if (Cutscene_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Cutscene_ObjectID))
					{
						ClassCreator.AllStaticObjects[Cutscene_ObjectID] = this;
					}
				}
		        ID = sr.ReadInt64("ID"); // Uin
		        Name_TagID = sr.ReadInt64("Name");
		        Description_TagID = sr.ReadInt64("Description");
		    }
		}
    }
 }
