/*
 * Keeps a list of Area objects and converts it to and from several forms: packed dictionaries
 * (Pack/UnPack), a compact binary stream (SerializeBin/DeserializeBin), a version-tagged binary
 * stream whose fields are found by key in the static ReadField table, tagged items through
 * FileStringSaver/FileStringLoader (Save/Load), and a string form through
 * GStringWriter/GStringReader, plus mod merging through LoadMod and InitMod. In each form a
 * non-static Area is written in full only the first time it is met; later occurrences refer back
 * to it by a hash or pack number. Areas with a nonzero static id are written as that id only and
 * are looked up in ClassCreator.StaticObjects when read, so those objects must be registered
 * before reading. The binary forms keep a null Areas list and null entries as they are.
 */
using System;
using System.Collections.Generic;





namespace LogicEngine
{
	public class AreaGenerator: IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, so objects built by the copy constructor
		/// or Clone do not trigger it.
		/// </summary>
		public static Action<AreaGenerator> OnObjectCreated = null;
		/// <summary>
		/// Pack_ID records the pack pass that last packed this object and Pack_Num its index in
		/// that pass's list; a matching Pack_ID tells Pack the object is already in the list.
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;
		public AreaGenerator PrototypeObject = null;
		/// <summary>
		/// A nonzero value marks this generator as static; Pack then writes only a reference, and
		/// Deserialize sets it when isStatic is true.
		/// </summary>
		public long AreaGenerator_ObjectID = 0;
		/// <summary>
		/// Each reader is stored under two keys, the numeric-hash key and the name-hash key, so
		/// DeserializeFieldVersionSafe can still find a field when one of the two keys is not
		/// recognized.
		/// </summary>
		private static Dictionary<string, DReadAreaGeneratorField> ReadField = new Dictionary<string, DReadAreaGeneratorField>();
		/// <summary>
		/// Zero means no hash has been assigned yet; the HashID getter fills it in on first use.
		/// </summary>
		int hashID = 0;
		public virtual void Subscribe() {}
		public virtual void Unsubscribe() {}
		/// <summary>
		/// Calls Unsubscribe first, then DestroyArea on each entry, walking Areas from the last
		/// index to the first.
		/// </summary>
		public virtual void Destroy() { Unsubscribe(); for(int i = Areas.Count - 1; i >= 0; --i) { Areas[i].DestroyArea();} }
		public virtual string EditorObjectName { get; set; }
		public virtual long Static_ObjectID { get { return AreaGenerator_ObjectID; } }
		
		static AreaGenerator()
		{
			// Reads the Areas field in the layout SerializeBinVersionSafe writes: a count of -1
			// gives a null list. For each entry, -1 gives null, and -2 is followed by a 64-bit
			// static id (an unknown or zero id gives null). Otherwise the value is a hash that
			// either names an Area already read or is followed by a class name and that Area's
			// fields.
			ReadField[Utils.GetHash("Areas", "List<Area>")] =
			ReadField[Utils.GetHash(5702723658247032199, 6009944713301132909)] =
			(GBufferReader br, AreaGenerator obj) =>
			{
			    int hash = 0;
			    int count = 0;
			    count = br.ReadInt32();
			    if(count == -1) {
			        obj.Areas = null;
			        return;
			    }
			    obj.Areas = new List<Area>();
			    
			    for(int i = 0; i < count; ++i)
			    {
			        hash = br.ReadInt32();
			        if(hash == -1) { obj.Areas.Add(null); } else
			        if(hash == -2) { 
			            long static_id = br.ReadInt64();
			            if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) { obj.Areas.Add((Area)ClassCreator.StaticObjects[static_id]); } else { obj.Areas.Add(null); }
			            continue;
			        }
			        else
			        if(br.ContainReadObject(hash)) { obj.Areas.Add((Area)br.GetReadObject(hash)); } else
			        {
			            // The new Area is registered under its hash before its fields are read, so
			            // a nested reference back to the same hash resolves to this instance; a
			            // class name that does not produce an Area adds null and reads no body.
			            Area temp = ClassCreator.Create(br.ReadString()) as Area;
			            if(temp != null) { br.AddToReadObject(hash, temp); temp.DeserializeBinVersionSafe(br); }
			            obj.Areas.Add(temp);
			        }
			    }
			};
		}
		/// <summary>
		/// Serves as the identity key in GBufferWriter and GBufferReader. A copy made by the copy
		/// constructor starts at zero and gets a new ClassCreator hash the first time this is read.
		/// </summary>
		public int HashID
		{
			get
			{
				if(hashID == 0) { System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); }
				return hashID;
			}
		}
		
		/// <summary>
		/// May be null after deserializing; most methods check for null before using it.
		/// </summary>
		public List<Area> Areas = new List<Area>();
		
		/// <summary>
		/// Every generator built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and the
		/// static Deserialize goes through here, so each gets a fresh hash and raises
		/// OnObjectCreated.
		/// </summary>
		public AreaGenerator()
		{
			hashID = ClassCreator.NewHash;
			if(OnObjectCreated != null) { OnObjectCreated(this); }
		}
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{ }
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{ }
		~AreaGenerator()
		{
		}

		/// <summary>
		/// Shares the other object's list instance rather than copying it, so later changes through
		/// either object show in both; a null argument leaves this object unchanged.
		/// </summary>
		public void CopyFrom(AreaGenerator obj)
		{
			if(obj == null) { return; }
			Areas = obj.Areas;
		}
		/// <summary>
		/// Copies the list one level deep: null entries and a null list stay null, Areas whose
		/// static id is registered in StaticObjects are shared, and every other Area is copied
		/// through its own copy constructor. This constructor does not run the parameterless one,
		/// so it assigns no hash and does not raise OnObjectCreated.
		/// </summary>
		public AreaGenerator(AreaGenerator obj)
		{
			if(obj == null) { return; }
			if(obj.Areas != null)
			{
				Areas = new List<Area>();
				for(int i1 = 0; i1 < obj.Areas.Count; ++i1)
				{
					if(obj.Areas[i1] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.Areas[i1].Static_ObjectID))
						{
							Areas.Add(obj.Areas[i1]);
						}
						else
						{
							Areas.Add(new Area(obj.Areas[i1]));
						}
					}
					else { Areas.Add(null); }
				}
			}
			else { Areas = null; }
		}
		/// <summary>
		/// Empties the existing list but keeps the same instance; a null list stays null.
		/// </summary>
		public virtual void Clear()
		{
			if(Areas != null) { Areas.Clear(); }
		}
		
		/// <summary>
		/// Clone and CloneObject both use the copy constructor; CloneObject returns object to match
		/// IClonable.
		/// </summary>
		public AreaGenerator Clone()
		{
			return new AreaGenerator(this);
		}
		public object CloneObject()
		{
			return new AreaGenerator(this);
		}
		/// <summary>
		/// Each call takes a new pack id, so Pack_ID values left over from earlier calls never
		/// match, and the first object added lands at index 0, where UnPackObject starts reading.
		/// </summary>
		public virtual List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = ClassCreator.NewPackID();
			
			Pack(packList, packID);
			return packList;
		}
		/// <summary>
		/// Returns a reference string "TypeName#N" and adds this object's dictionary to packList at
		/// most once per pass. When packing a fresh root with an empty packList, pack_num is 0 and
		/// the result is "AreaGenerator#0".
		/// </summary>
		public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string name = GetType().Name;
			// A registered static object gets no dictionary; its reference carries the static id
			// instead of a list index.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) { return name + "#" + Static_ObjectID; }
			if(Pack_ID == packID) { return name + "#" + Pack_Num; }
			var temp = new Dictionary<string, object>();
			// Pack_ID and Pack_Num are set before the Areas are packed, so a nested reference back
			// to this object during the same pass takes the early return above.
			int pack_num = packList.AddItem(temp);
			Pack_ID = packID;
			Pack_Num = pack_num;
			temp["Pack_Num"] = pack_num;
			if(Areas != null)
			{
				var list = new List<object>();
				foreach(var v in Areas)
				{
					// A null entry in Areas is packed as null.
					list.Add(v == null ? null : v.Pack(packList, packID));
				}
				temp["Areas"] = list;
			}
			return name + "#" + pack_num;
		}
		/// <summary>
		/// Returns null when the list is null, empty, or its first dictionary is null; otherwise it
		/// unpacks from index 0 using a fresh table of objects already built.
		/// </summary>
		public static AreaGenerator UnPackObject(List<Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (AreaGenerator)UnPack(packList, 0, objList);
			}
			return null;
		}
		/// <summary>
		/// An id with any bit set above the low 32 is taken as a static id and looked up in
		/// StaticObjects (for example, 5L &lt;&lt; 32 is looked up there); a smaller id is an index
		/// into packList, and an index past the end gives null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if((id >> 32) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id)) { return ClassCreator.StaticObjects[id]; }
				return null;
			}
			int num = (int)id;
			object obj;
			// Objects already built in this pass are reused, and the new generator is stored in
			// objList before its Areas are read, so shared or cyclic references resolve to one
			// instance.
			if(objList.TryGetValue(num, out obj)) { return obj; }
			if(num < packList.Count)
			{
				var sm = packList[num];
				AreaGenerator res = new AreaGenerator();
				objList[num] = res;
			
				if(sm.TryGetValue("Pack_Num", out obj)) { res.Pack_Num = Convert.ToInt32(obj); }
				// A dictionary without an "Areas" key leaves the empty list set by the field
				// initializer, so a list that was null when packed comes back empty.
				if(sm.TryGetValue("Areas", out obj))
				{
					List<object> list = (List<object>)obj;
					res.Areas = new List<Area>(list.Count);
					foreach(var v in list)
					{
						res.Areas.Add((Area)ClassCreator.UnPack(v, packList, objList));
					}
				}
				return res;
			}
			return null;
		}
		public virtual void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public virtual void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// The stream starts with the class name; DeserializeFromBinFile reads past that name
		/// before calling DeserializeBin.
		/// </summary>
		public virtual byte[] SerializeBin()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public virtual byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Layout after the class name: the count (-1 for a null list), then for each entry -1 for
		/// null, -2 followed by the static id, or the Area's hash followed by its version-safe
		/// body.
		/// </summary>
		public virtual void SerializeBin(GBufferWriter bw)
		{
			bw.Write("AreaGenerator");
			if(Areas == null) { bw.Write(-1); return; }
			bw.Write(Areas.Count); foreach(var v in Areas)
			{
			    if(v == null) { bw.Write(-1); continue; } else
			    if(v.Static_ObjectID != 0) { bw.Write(-2); bw.Write(v.Static_ObjectID); continue; }
			    else
			    {
			        var hash = v.HashID; bw.Write(hash);
			        // The hash is marked as saved before the body is written, so each Area is
			        // written in full once per writer, and any later or nested reference to it
			        // writes only the hash, which the reader resolves from its own table.
			        if(!bw.ContainSavedObject(hash)) {bw.AddToSaveObject(hash); v.SerializeBinVersionSafe(bw); }
			    }
			}
		}
		public virtual void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public virtual void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public virtual byte[] SerializeBinVersionSafe()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public virtual byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes the class name, a field count of 1, then the field's two key strings, a slot for
		/// the field's end position, and the field data. The slot lets a reader that does not
		/// recognize either key jump past the field.
		/// </summary>
		public virtual void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("AreaGenerator");
			bw.Write(1);
			bw.Write(Utils.GetHash(5702723658247032199, 6009944713301132909));
			bw.Write(Utils.GetHash("Areas", "List<Area>"));
			// The value written here only reserves the slot; it is overwritten once the end of the
			// field is known.
			int startPos = bw.Position;
			bw.Write(startPos);
			if(Areas == null) { bw.Write(-1); } else
			{
				bw.Write(Areas.Count); foreach(var v in Areas)
				{
				    if(v == null) { bw.Write(-1); continue; } else
				    if(v.Static_ObjectID != 0) { bw.Write(-2); bw.Write(v.Static_ObjectID); continue; }
				    else
				    {
				        var hash = v.HashID; bw.Write(hash);
				        if(!bw.ContainSavedObject(hash)) {bw.AddToSaveObject(hash); v.SerializeBinVersionSafe(bw); }
				    }
				}
			}
			// Seeks back to patch the slot with the real end position, then returns to the end.
			// For example, if the slot starts at 40 and the field ends at 57, the slot becomes 57
			// and writing continues at 57.
			int endPos = bw.Position;
			bw.Position = startPos;
			bw.Write(endPos);
			bw.Position = endPos;
		}
		/// <summary>
		/// A missing file leaves the object unchanged; the leading class name is read and discarded
		/// before the list is read.
		/// </summary>
		public virtual void DeserializeFromBinFile(string fileName)
		{
			if(System.IO.File.Exists(fileName)) { using(GBufferReader br = new GBufferReader(System.IO.File.ReadAllBytes(fileName))) { br.ReadString(); DeserializeBin(br); } }
		}
		public virtual void DeserializeFromBinFileZip(string fileName)
		{
			if(System.IO.File.Exists(fileName)) { using(GBufferReader br = new GBufferReader(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)))) { br.ReadString(); DeserializeBin(br); } }
		}
		public virtual void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}
		public virtual void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Replaces Areas entirely and expects the reader to be positioned past the class name. It
		/// applies the same per-entry rules as the reader registered in the static constructor.
		/// </summary>
		public virtual void DeserializeBin(GBufferReader br)
		{
			int hash = 0;
			int count = 0;
			count = br.ReadInt32();
			if(count == -1) {
				Areas = null;
				return;
			}
			Areas = new List<Area>();
			
			for(int i = 0; i < count; ++i)
			{
			    hash = br.ReadInt32();
			    if(hash == -1) { Areas.Add(null); } else
			    if(hash == -2) { 
			        long static_id = br.ReadInt64();
			        if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id)) { Areas.Add((Area)ClassCreator.StaticObjects[static_id]); } else { Areas.Add(null); }
			        continue;
			    }
			    else
			    if(br.ContainReadObject(hash)) { Areas.Add((Area)br.GetReadObject(hash)); } else
			    {
			        Area temp = ClassCreator.Create(br.ReadString()) as Area;
			        // Nested areas are read in the version-safe format, as SerializeBin writes them.
			        if(temp != null) { br.AddToReadObject(hash, temp); temp.DeserializeBinVersionSafe(br); }
			        Areas.Add(temp);
			    }
			}
		}
		public static AreaGenerator DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Builds the result through the parameterless constructor, so it has a new hash and raised
		/// OnObjectCreated before any data is read.
		/// </summary>
		public static AreaGenerator DeserializeObject(GBufferReader br)
		{
			AreaGenerator res = new AreaGenerator();
			res.DeserializeBin(br);
			return res;
		}
		/// <summary>
		/// Reads the field count and then each field. An exception is caught and logged through
		/// Error.AddError, and the method returns false; fields read before the failure stay
		/// applied.
		/// </summary>
		public virtual bool DeserializeBinVersionSafe(GBufferReader br)
		{
		    bool result = true;
		    try
		    {
		        var len = br.ReadInt32();
		        for(int i0 = 0; i0 < len; ++i0)
		        {
		            DeserializeFieldVersionSafe(br);
		        }
		    }
		    catch(Exception e)
		    {
		        result = false;
		        Error.AddError(e.Message);
		    }
		    return result;
		}
		delegate void DReadAreaGeneratorField(GBufferReader br, AreaGenerator obj);
		/// <summary>
		/// The first key is tried, then the second; each miss is logged.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
		    var name = br.ReadString();
		    var hashName = br.ReadString();
		    var endPos = br.ReadInt32();
		    // A matched reader returns without seeking, so it must consume exactly the bytes of
		    // its field.
		    if(ReadField.ContainsKey(name)) { ReadField[name](br, this); return; } else
		    {
		        Error.AddError("DeserializeBinVersionSafe: HashID AreaGenerator." + hashName + " not found. Try load by hashName...");
		        if(ReadField.ContainsKey(hashName)) { ReadField[hashName](br, this); return; } else
		        {
		            Error.AddError("DeserializeBinVersionSafe: HashName AreaGenerator." + hashName + " not found. Goto next field.");
		        }
		    }
		    
		    // Neither key matched, so the reader jumps to the end position written for the field
		    // and continues with the next one.
		    br.Position = endPos;
		}
		public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(System.IO.File.Exists(fileName)) { using(GBufferReader br = new GBufferReader(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)))) { br.ReadString(); DeserializeBinVersionSafe(br); } }
		}
		public virtual void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(System.IO.File.Exists(fileName)) { using(GBufferReader br = new GBufferReader(System.IO.File.ReadAllBytes(fileName))) { br.ReadString(); DeserializeBinVersionSafe(br); } }
		}
		public virtual void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public virtual void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public static AreaGenerator DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static AreaGenerator DeserializeObjectVersionSafe(GBufferReader br)
		{
			AreaGenerator res = new AreaGenerator();
			res.DeserializeBinVersionSafe(br);
			return res;
		}
		/// <summary>
		/// Adds the number of items Save will write, so a progress bar can be scaled beforehand. It
		/// uses the same GetHashCode set as Save to count a repeated Area once. For two null
		/// entries it adds 1 + 1 + 1 + 1 + 1 + 1 + 1 = 7, matching the object's open item, the list
		/// header, the count, the two null items, the list end and the object's end.
		/// </summary>
		public virtual void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue+=1;
			if(Areas != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i = 0; i < Areas.Count; ++i)
				{
					if(Areas[i] != null) {
						if(Areas[i].Area_ObjectID != 0)
						{
							pc.IncMax(1);
						} else
						if(!pc.ObjSet.Contains(Areas[i].GetHashCode()))
						{
							pc.ObjSet.Add(Areas[i].GetHashCode());
							Areas[i].CalcMaxSize(pc);
						}
						else { pc.IncMax(1);}
					} else { pc.IncMax(1); }
				}
				pc.IncMax(1);
			}
			pc.MaxValue+=1;
		}
		/// <summary>
		/// Builds the whole output in memory and then writes the file; SaveStr instead hands the
		/// file name to FileStringSaver. Both use this object's GetHashCode as the root hash
		/// string.
		/// </summary>
		public virtual void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) { CalcMaxSize(prg); }
			byte[] bytes = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "AreaGenerator", "5724234BFC07953E", ((uint)GetHashCode()).ToString());
				bytes = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, bytes);
		}
		public virtual void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) { CalcMaxSize(prg); }
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "AreaGenerator", "5724234BFC07953E", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an 'O' item that opens the object, the Areas block, and an 'E' item that closes
		/// it. A non-empty objID writes the root form with class and field identifiers; an empty
		/// one writes the shorter nested form used for list entries.
		/// </summary>
		public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5724234BFC07953E", FieldID = objID, KeyValue = key, Hash = objHash});
			} else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
			}
				if(Areas != null)
				{
					// The Areas block is an 'O' header carrying field, list and class identifiers,
					// a 'P' count, one item or nested object per entry, and an 'E' end item; Load
					// checks the header's identifiers before reading the entries.
					fs.Write(new FSItem('O') { Name = "Areas", FieldID = "4F2424F3EE07CD87", ListType = "List", FieldType = "Class", ClassID = "53679CDFEC0D066D", Hash = ((uint)Areas.GetHashCode()).ToString()});
					fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Areas.Count.ToString()});
					for(int i0 = 0; i0 < Areas.Count; ++i0)
					{
						if(Areas[i0] != null)
						{
							if(Areas[i0].Area_ObjectID != 0)
							{
								fs.Write(new FSItem('P') { Name = "Areas[" + i0 + "]", StaticID = Areas[i0].Area_ObjectID.ToString()});
							} else
							{
								// The hash code is added to the set before the nested Save, so a
								// reference back to this Area written during its own save becomes
								// a hash-only 'P' item.
								if(!fs.ObjSet.Contains(Areas[i0].GetHashCode()))
								{
									fs.ObjSet.Add(Areas[i0].GetHashCode());
									Areas[i0].Save(fs, "Areas[" + i0 + "]", "", ((uint)Areas[i0].GetHashCode()).ToString());
								} else
								{
									fs.Write(new FSItem('P') { Name = "Areas[" + i0 + "]", Hash = ((uint)Areas[i0].GetHashCode()).ToString()});
								}
							}
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "Areas[" + i0 + "]", Value = "null"});
						}
					}
					fs.Write(new FSItem('E') { Name = "Areas", FieldID = "4F2424F3EE07CD87"});
				}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}
		public virtual void Load(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) { Load(fs); }
			}
		}
		public virtual void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(fileName, prg)) { Load(fs); }
			}
		}
		/// <summary>
		/// Reads items until it meets an 'E' at this level or the stream ends. Only the Areas field
		/// identifier is acted on; any other item is read and passed over.
		/// </summary>
		public virtual void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				var field = sr.Read();
				if(field.Mode == 'E') { return; }
				string fieldID = field.FieldID;
				if(fieldID == "4F2424F3EE07CD87") {
					var nextField = field;
					// When the header's identifiers do not match, nextField is still the header,
					// so the skip loop below discards the whole block.
					if (field.ListType == "List" && field.FieldType == "Class" && field.ClassID == "53679CDFEC0D066D")
					{
						nextField = sr.Read();
						int val1 = 0; int.TryParse(nextField.Value, out val1);
						// The list is filled with nulls first, so entries that resolve to nothing
						// stay null. A count value that does not parse gives 0 and an empty list;
						// for example, "3" gives three nulls.
						Areas = new List<Area>(new Area[val1]);
						for(int i1 = 0; i1 < val1; ++i1)
						{
							nextField = sr.Read();
							if(nextField.Mode == 'E' && nextField.FieldID == "4F2424F3EE07CD87") { break; }
							long objID1 = 0; uint objHash1 = 0; Area temp1 = null;
							
							// Resolution order: a registered static id, then a hash already in
							// sr.Objects, and only then a nested 'O' object. A 'P' item that
							// matches neither lookup, such as a "null" item, leaves the entry
							// null.
							if(!string.IsNullOrEmpty(nextField.StaticID) && nextField.StaticID != "0") { long.TryParse(nextField.StaticID, out objID1); }
							if(objID1 != 0 && ClassCreator.StaticObjects.ContainsKey(objID1)) { temp1 = (Area)ClassCreator.StaticObjects[objID1]; } else {
								if(!string.IsNullOrEmpty(nextField.Hash) && nextField.Hash != "0") { uint.TryParse(nextField.Hash, out objHash1); }
								if(objHash1 != 0 && sr.Exists(objHash1)) { temp1 = (Area)(sr.Objects[objHash1]); } else {
									// The new Area is registered under its hash before Load runs,
									// so later hash-only items pointing to it resolve to this
									// instance; its Load reads up to its own 'E'.
									if (nextField.Mode != 'P') {
										temp1 = new Area();
										if(objHash1 != 0) { sr.Objects[objHash1] = temp1; } temp1.Load(sr);
									}
								}
							}
							Areas[i1] = temp1;
						}
					}
					// Unless the last item read was already the Areas end item, this reads forward
					// until that item, so the outer loop continues after the block.
					if(nextField.Mode != 'E' || nextField.Mode == 'E' && nextField.FieldID != "4F2424F3EE07CD87")
					{
						do { nextField = sr.Read(); if(nextField.Mode == 'E' && nextField.FieldID == "4F2424F3EE07CD87") { break; } } while(!sr.EndFile) ;
					}
				}
			}
		}
		/// <summary>
		/// Applies the "AreaGenerator" object from the string only when it has fields; the parsed
		/// root is freed in finally and any exception is thrown again.
		/// </summary>
		public virtual void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null) {
					var ri = sr.RootObject.ReadObject("AreaGenerator");
					try {
					if(ri != null && ri.Fields != null && ri.Fields.Count > 0) { LoadMod(ri); }
					}
					catch(Exception ex) { throw ex; } finally { sr.RootObject.Free(); }
				}
			}
		}
		/// <summary>
		/// Merges mod data into Areas by static id. Entries without a nonzero StaticObjectID are
		/// ignored, and non-static Areas already in the list are never touched.
		/// </summary>
		public virtual void LoadMod(ReadItem sr)
		{
			if(sr == null) { return; }
			ReadItem readItem;
			
			readItem = sr.ReadObject("Areas");
			if(readItem != null )
			{
				foreach(var v in readItem.Fields) {
				long objID = 0;
					if(v.Value.Exists("StaticObjectID")) { objID = v.Value.ReadInt64("StaticObjectID"); }
					if(objID != 0)
					{
					Area temp = null;
					// Null entries in Areas are skipped when matching by static id.
					if(Areas != null) { foreach(Area o in Areas){ if(o != null && o.Static_ObjectID == objID) {temp = o; break; }} }
					// An existing match is updated in place. Otherwise a new Area is built from
					// the entry, appended (creating the list if needed), and registered under the
					// entry's id in both StaticObjects and AllStaticObjects.
					if(temp != null) { temp.LoadMod(v.Value); }
					else if(sr.Exists("Areas")) { temp = new Area(); temp.LoadMod(v.Value); if(Areas == null) { Areas = new List<Area>(); } Areas.Add(temp); if(v.Value.Exists("StaticObjectID")) { temp.Area_ObjectID = v.Value.ReadInt64("StaticObjectID"); ClassCreator.StaticObjects[temp.Area_ObjectID] = temp; ClassCreator.AllStaticObjects[temp.Area_ObjectID] = temp; } }
					}
				}
			}
			
		}
		/// <summary>
		/// Same parsing as LoadMod(string), but passes the result to InitMod.
		/// </summary>
		public virtual void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null) {
					var ri = sr.RootObject.ReadObject("AreaGenerator");
					try {
					if(ri != null && ri.Fields != null && ri.Fields.Count > 0) { InitMod(ri); }
					}
					catch(Exception ex) { throw ex; } finally { sr.RootObject.Free(); }
				}
			}
		}
		/// <summary>
		/// Unlike LoadMod, this only updates Areas already present with a matching static id; it
		/// never adds or registers new ones.
		/// </summary>
		public virtual void InitMod(ReadItem sr)
		{
			if(sr == null) { return; }
			ReadItem readItem;
			
			readItem = sr.ReadObject("Areas");
			if(readItem != null )
			{
				foreach(var v in readItem.Fields) {
				long objID = 0;
					if(v.Value.Exists("StaticObjectID")) { objID = v.Value.ReadInt64("StaticObjectID"); }
					if(objID != 0)
					{
					Area temp = null;
					foreach(Area o in Areas){ if(o != null && o.Static_ObjectID == objID) {temp = o; break; }}
					if(temp != null) { temp.InitMod(v.Value); }
					}
				}
			}
			
		}
		public virtual string Serialize(string tag_name)
		{
			if(tag_name == "") { tag_name = "AreaGenerator"; }
			using(GStringWriter gs = new GStringWriter())
			{
				Serialize(gs, tag_name);
				return gs.ToString();
			}
		}
		/// <summary>
		/// Writes the ClassID constant that the static Deserialize checks. For each entry it writes
		/// an ".ObjectID" field for a static Area, or a ".Hash" field followed by the full nested
		/// object the first time that hash code is seen; null entries write nothing.
		/// </summary>
		public virtual void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") { tag_name = "AreaGenerator"; }
			if(sw == null) { sw = new GStringWriter(); }
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 6279182589719188798);
				if(Areas != null)
				{
					sw.WriteObject("Areas");
					sw.WriteField("Count", Areas.Count);
					for(int i1 = 0; i1 < Areas.Count; ++i1)
					{
						if(Areas[i1] != null) {
							if(Areas[i1].Area_ObjectID != 0) {
								sw.WriteField("Areas[" + i1 + "].ObjectID", Areas[i1].Area_ObjectID);
							} else {
								sw.WriteField("Areas[" + i1 + "].Hash", Areas[i1].GetHashCode());
								if(!sw.ObjSet.Contains(Areas[i1].GetHashCode()))
								{
									Areas[i1].Serialize(sw, "Areas[" + i1 + "]");
									sw.ObjSet.Add(Areas[i1].GetHashCode());
								}
							}
						}
					}
					sw.WriteEndObject("Areas");
				}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the tag exists but ClassID
		/// does not match, it returns a new generator with an empty list.
		/// </summary>
		public static AreaGenerator Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") { tag_name = "AreaGenerator"; }
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null) {
					var ri = sr.RootObject.ReadObject(tag_name);
					try {
						if(ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							AreaGenerator res = new AreaGenerator();
							if(ri.ReadInt64("ClassID") == 6279182589719188798) { res.Deserialize(ri, isStatic); }
							return res;
						}
					}
					catch(Exception ex) { throw ex; } finally { sr.RootObject.Free(); }
				}
			}
			return null;
		}
		/// <summary>
		/// Areas is reset to an empty list first, so a null ReadItem leaves an empty list. With
		/// isStatic set, the generator records its StaticObjectID and adds itself to
		/// AllStaticObjects only if that id is not there yet, so the first object registered under
		/// an id keeps the slot.
		/// </summary>
		public virtual void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Areas = new List<Area>();
			if(sr != null){
			
			int val = 0;
			long objID = 0;
			ReadItem readItem;
			if(sr.Exists("StaticObjectID") && isStatic) { AreaGenerator_ObjectID = sr.ReadInt64("StaticObjectID"); if(AreaGenerator_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(AreaGenerator_ObjectID)) { ClassCreator.AllStaticObjects[AreaGenerator_ObjectID] = this;} }
			readItem = sr.ReadObject("Areas");
			if(readItem != null)
			{
				int count = readItem.ReadInt32("Count");
				// The list is filled with nulls, so entries written as null, or with a static id
				// not present in StaticObjects, stay null.
				Areas = new List<Area>(new Area[count]);
				for(int i2 = 0; i2 < count; ++i2)
				{
					if(readItem.Exists("Areas[" + i2 + "].ObjectID"))
					{
						objID = readItem.ReadInt64("Areas[" + i2 + "].ObjectID");
						if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) { Areas[i2] = (Area)ClassCreator.StaticObjects[objID]; } 
					}
					else
					if(readItem.Exists("Areas[" + i2 + "]") || readItem.Exists("Areas[" + i2 + "].Hash") )
					{
						// A hash already known to the string reader reuses that Area. Otherwise a
						// new Area is read from the nested "Areas[i]" object and stored under the
						// hash, so later entries with the same hash share it. For example, Count 2
						// with an unregistered Areas[0].ObjectID and a nested Areas[1] gives
						// [null, new Area].
						val = readItem.ReadInt32("Areas[" + i2 + "].Hash");
						if(val != 0 && readItem.StringReader.Exists(val)) { Areas[i2] = (Area)readItem.StringReader.Objects[val]; }
						else {
							Areas[i2] = new Area();
							var item1 = readItem.ReadObject("Areas[" + i2 + "]");
							Areas[i2].Deserialize(item1, isStatic);
							if(val != 0) {readItem.StringReader.Objects[val] = Areas[i2];}
						}
					}
				}
			}
			}
		}
	}
}
