/*
 * Holds a clBiomeType reference and an integer Value, and moves them through five persistence
 * formats: a dictionary-list pack, a plain binary stream, a field-tagged version-safe binary
 * stream, a line-item text format through FileStringSaver and FileStringLoader, and a tagged
 * string format through GStringWriter and GStringReader. Each format writes Biome either as a
 * static object ID looked up in ClassCreator's tables, or as a per-stream reference whose full
 * body is written only the first time, so a repeated Biome reads back as one instance. Each reader
 * must be paired with its own writer, because each format has its own field order and markers.
 * HashID, Pack_ID and Pack_Num are state kept on the object itself for these runs.
 */
using System;

namespace LogicEngine
{
#region Data
    public class BiomeInt : IPackable, IClonable
    {
        /// <summary>
        /// Raised from the parameterless constructor for each new instance, including those created
        /// by UnPack, DeserializeObject and Deserialize. The copy constructor does not raise it.
        /// </summary>
        public static System.Action<BiomeInt> OnObjectCreated = null;
        
        //---Pakable fields
        public int Pack_Num = 0;
        /// <summary>
        /// Pack_ID records the pack run that last packed this object, and Pack_Num records its
        /// index in that run's list. Together they let Pack emit a back-reference instead of
        /// packing the same object twice.
        /// </summary>
        public long Pack_ID = 0;
        public BiomeInt PrototypeObject = null;
        
        /// <summary>
        /// Nonzero only after Deserialize runs with isStatic and finds a StaticObjectID field. Pack
        /// reads it through Static_ObjectID to emit a reference in place of the fields.
        /// </summary>
        public long BiomeInt_ObjectID;

        public string EditorObjectName { get; set; }
        
        public long Static_ObjectID
        {
            get
            {
                    return BiomeInt_ObjectID;
            }
        }

        /// <summary>
        /// May be null. Every writer below either writes a null marker or leaves the field out in
        /// that case.
        /// </summary>
        public clBiomeType Biome;
        
        public int Value;
        
        /// <summary>
        /// Serialize writes this class ID, and the static Deserialize checks it before filling the
        /// new object.
        /// </summary>
        public long Get_ClassID()
        {
                return 4023556771921663399;
        }

        
		//-----
        private delegate void DReadBiomeIntField(GBufferReader br,BiomeInt obj);
		/// <summary>
		/// Maps a field key from a version-safe stream to the lambda that reads that field into an
		/// object. DeserializeFieldVersionSafe looks keys up here.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DReadBiomeIntField> ReadField = new System.Collections.Generic.Dictionary<string, DReadBiomeIntField>();
		static BiomeInt()
		{
			// Each field is registered under two keys: one built from the field and type names,
			// and one built from numeric hashes. A record therefore matches on either key that
			// SerializeBinVersionSafe writes. The Biome reader handles the same four cases as
			// DeserializeBin: -1 for null, -2 for a static ID, an objType already read in this
			// stream, or a new object whose class name follows.
			ReadField[Utils.GetHash("Biome","clBiomeType")] =  ReadField[Utils.GetHash(4023556791601338153,7963073074583192681)] = (GBufferReader br, BiomeInt obj) => {
				int objType = 0;
				objType = br.ReadInt32();
				if (objType == -1) {
					obj.Biome = null;
				} else if (objType == -2) {
					long objId = br.ReadInt64();
					// A static ID that is zero or not registered yields null rather than an
					// exception.
					if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                    {
						obj.Biome = (clBiomeType)ClassCreator.StaticObjects[objId];
                    }
					else
                    {
						obj.Biome = null;
                    }
				} else if(br.ContainReadObject(objType)) {
					obj.Biome = (clBiomeType)(br.GetReadObject(objType));
				} else { 
					// The new object is registered under objType before its body is read, so a
					// later reference to the same objType resolves to this instance.
					obj.Biome = ClassCreator.Create(br.ReadString()) as clBiomeType;
					if(obj.Biome != null) {
						br.AddToReadObject(objType,(object)obj.Biome);
						obj.Biome.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Value","int")] =  ReadField[Utils.GetHash(6185284691172661879,1)] = (GBufferReader br, BiomeInt obj) => {
				obj.Value = br.ReadInt32();
			};
		}
        

		
		private int hashID = 0;
        public int HashID
        {
            get
            {
                // Zero means no hash has been assigned yet. The copy constructor leaves hashID at
                // zero, so copies get their hash here on first read.
                if (hashID == 0)
                {
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }
                return hashID;
            }
        }
        //-----


        public BiomeInt()
        {
            this.hashID = ClassCreator.NewHash;
            if (BiomeInt.OnObjectCreated != null)
                BiomeInt.OnObjectCreated(this);
        }
        
		
        #region DataObject
        
        
        public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
		}
        // Ability
        public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }
        
        
        
        
        ~BiomeInt()
        {
        }

        /// <summary>
        /// This is a shallow copy: Biome is shared with obj, not cloned. A null obj leaves this
        /// object unchanged.
        /// </summary>
        public void CopyFrom(BiomeInt obj)
        {
            if (obj == null) return;
            
            this.Biome = obj.Biome;
            this.Value = obj.Value;
            
        }
        
        /// <summary>
        /// Does not chain to the parameterless constructor, so OnObjectCreated is not raised and
        /// hashID stays zero until HashID is read. The copy shares the Biome instance with obj.
        /// </summary>
        public BiomeInt(BiomeInt obj)
        {
            if (obj == null) return;
            
            if(obj.Biome != null)
            {
                if(ClassCreator.StaticObjects.ContainsKey(obj.Biome.Static_ObjectID))
                    this.Biome = obj.Biome;
                else
                    this.Biome = (clBiomeType)obj.Biome;
            }
            else
                this.Biome = null;
            this.Value = obj.Value;
            
        }
        
        /// <summary>
        /// Resets to the values that Pack and Save leave out: a null Biome and a zero Value.
        /// </summary>
        public void Clear()
        {
            this.Biome = null;
            this.Value = 0;
        }
        /// <summary>
        /// Clone and CloneObject both go through the copy constructor, so they are shallow copies
        /// as well.
        /// </summary>
        public BiomeInt Clone() { return new BiomeInt(this); }
        
        public object CloneObject() { return new BiomeInt(this); }
        
		public System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject()
		{
			System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each pack run a new ID. Any Pack_ID left from an earlier
			// run differs, so every object is packed afresh.
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string of the form className#number, which the caller stores in
		/// place of the object. Three cases are checked in order. A registered static object
		/// returns its static ID. An object already packed in this run returns its earlier
		/// Pack_Num. Otherwise a new dictionary is appended and its index is returned. Example: if
		/// this object is reached twice in one run, the first call adds item N and the second
		/// returns BiomeInt#N without adding anything.
		/// </summary>
		public object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
		{
			System.Collections.Generic.Dictionary<string, object> item;
				string className =  this.GetType().Name;
				
				if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
					return className + "#"+Static_ObjectID;
				
				if(Pack_ID == packID)
					return className + "#"+this.Pack_Num;
				 
				item = new System.Collections.Generic.Dictionary<string, object>();
				int packItemNum = Global.AddItem(packList, item);
				// Pack_ID and Pack_Num are set before Biome is packed. If packing Biome reaches
				// this object again, it gets a back-reference instead of recursing.
				Pack_ID = packID;
				Pack_Num = packItemNum;  
				item["Pack_Num"] = packItemNum;
			
				if((this.Biome) != null) {	//**Biome
					item["Biome"] = (this.Biome).Pack(packList, packID);
				}
				// A zero Value is left out. UnPack leaves Value at its default zero when the key
				// is missing, so the round trip still gives zero.
				if(this.Value != 0) {
					item["Value"] = this.Value;
				}
			return className + "#"+packItemNum;
		}

		/// <summary>
		/// Reads the root from index 0 of the list. One objList is shared by the whole unpack, so
		/// each index becomes exactly one object.
		/// </summary>
		static public BiomeInt UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				System.Collections.Generic.Dictionary<int, object> allPackObjects = new System.Collections.Generic.Dictionary<int, object>();
				return (BiomeInt)BiomeInt.UnPack(packList, 0, allPackObjects);
			}
			return null;
		}

		static public object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList)
		{
			// An id with any bit set above the low 32 is looked up as a static object ID; smaller
			// ids are indexes into packList. Example: id 3 reads packList[3], while id 2^32 goes
			// to ClassCreator.StaticObjects. An unknown static ID or an index past the end of the
			// list returns null.
			if((id >> 32) != 0) {
				if(ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else {
				int iid = (int)id;
				object res;
				// An index already unpacked in this run returns the same instance, which keeps
				// shared references shared.
				if(objList.TryGetValue(iid, out res)) {
					return res;
				}

				BiomeInt obj;
				if (iid < (packList.Count))
				{
					System.Collections.Generic.Dictionary<string, object> item = packList[iid];
					obj = new BiomeInt();
					// The new object is stored in objList before its fields are read, so a Biome
					// that refers back to index iid gets this instance instead of a second copy.
					objList[iid] = obj;
					if(item.TryGetValue("Pack_Num", out res)) {
						obj.Pack_Num = Convert.ToInt32(res);
					}
					
					if(item.TryGetValue("Biome", out res)) {	//**Biome
						obj.Biome = (LogicEngine.clBiomeType)ClassCreator.UnPack(res, packList, objList);
					}
					if(item.TryGetValue("Value", out res)) {
						obj.Value = Convert.ToInt32(res);
					}
					return obj;
				}
			}
			return null;
		}
		
        public void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName,SerializeBin());
        }
        /// <summary>
        /// The zip variants compress the same bytes with Utils.CompressData and must be read back
        /// with the matching Zip reader.
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Writes the type name first. DeserializeBin(byte[]) skips that name and then reads the
        /// rest with DeserializeBin(GBufferReader).
        /// </summary>
        public byte[] SerializeBin()
        {
            using(GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinZip()
        {
            using(GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Biome is written in one of three forms: -1 for null; -2 followed by its static ID; or
        /// its HashID followed by its full body, but only the first time this writer sees that
        /// HashID. Later occurrences write just the HashID. Value always follows as a 32-bit
        /// integer.
        /// </summary>
        public void SerializeBin(GBufferWriter bw) {
			bw.Write("BiomeInt"); 
			if(this.Biome == null) {
				bw.Write(-1); //**null object
			}
			else {
				if(this.Biome.Static_ObjectID != 0) {
					bw.Write(-2); //**static object
					bw.Write(this.Biome.Static_ObjectID);
				}
				else {
					int objType = this.Biome.HashID;
					bw.Write(objType);
					if(bw.ContainSavedObject(objType) == false)
					{
						bw.AddToSaveObject(objType);
						this.Biome.SerializeBin(bw);
					}
				}
			}
			//--  Value
			bw.Write((System.Int32)this.Value); 

        }

        // Version Safe

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }


        /// <summary>
        /// Each field is written as a record: two key hashes, an Int32 placeholder, then the value.
        /// The placeholder is then overwritten with the absolute position where the record ends, so
        /// a reader that does not know the field can jump there to skip it.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
			bw.Write("BiomeInt"); 
			bw.Write(2); // version

			int endPos;

			//--  Biome
			bw.Write(Utils.GetHash(4023556791601338153, 7963073074583192681)); //**typeHashcode
			bw.Write(Utils.GetHash("Biome","clBiomeType")); //**fieldHashcode
			// writePos is kept so the placeholder written next can be patched once the field's end
			// is known.
			int writePos = bw.Position;
			bw.Write(writePos); //**write size 
			Int32 objType;
			//type
			if (this.Biome == null)
			{
				bw.Write(-1); //**null object
			}
			else
			{
				if (this.Biome.Static_ObjectID != 0)
				{
					bw.Write(-2); //**static object
					bw.Write(this.Biome.Static_ObjectID);
				}
				else
				{
					objType = this.Biome.HashID;
					bw.Write(objType);
					if (bw.ContainSavedObject(objType) == false)
					{
						bw.AddToSaveObject(objType);
						this.Biome.SerializeBinVersionSafe(bw);
					}
				}
			}
			// Seek back, patch the placeholder with endPos, then return to endPos so the next
			// field is appended after this one.
			endPos = bw.Position; // запись размера
			bw.Position = writePos;
			bw.Write((Int32)endPos);
			bw.Position = endPos;

			//--  Value
			bw.Write(Utils.GetHash(6185284691172661879, 1)); //**typeHashcode
			bw.Write(Utils.GetHash("Value","int")); //**fieldHashcode
			writePos = bw.Position;
			bw.Write(writePos); //**write size 
			//type
			bw.Write(this.Value); 
			endPos = bw.Position; // запись размера
			bw.Position = writePos;
			bw.Write((Int32)endPos);
			bw.Position = endPos;
        }
        // DeSerialize
        
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored and leaves this object unchanged.
			if(System.IO.File.Exists(fileName))
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Skips the leading type name written by SerializeBin; the name is not checked.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data,0)) {
				br.ReadString(); // type name
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data),0)) {
				br.ReadString(); // type name
				DeserializeBin(br);
			}
		}
		
		public void DeserializeBin(GBufferReader br)
		{
						// Must mirror SerializeBin exactly after its type name, which the caller
						// reads. The nested Biome body is read with the plain reader, as
						// SerializeBin writes it.
						int objType = br.ReadInt32();
						if (objType == -1) {
							this.Biome = null;
						} else if (objType == -2) {
							long objId = br.ReadInt64();
							if (objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId))
                            {
								this.Biome =
									(clBiomeType)ClassCreator.StaticObjects[objId];
                            }
							else
                            {
								this.Biome = null;
                            }
						} else if(br.ContainReadObject(objType)) {
							this.Biome = (clBiomeType)(br.GetReadObject(objType));
						} else { 
							// The class name read here decides the concrete type. A name that
							// ClassCreator cannot turn into a clBiomeType leaves Biome null.
							this.Biome = ClassCreator.Create(br.ReadString()) as clBiomeType;
							if(this.Biome != null) {
								br.AddToReadObject(objType, (object)this.Biome);
								this.Biome.DeserializeBin(br);
							}
						}
						// Value is read last, matching the order in which SerializeBin writes it.
						this.Value = br.ReadInt32();

		}
		public static BiomeInt DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString(); // type name
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Creates a new instance and fills it from the stream. The caller must already have
		/// consumed the type name.
		/// </summary>
		public static BiomeInt DeserializeObject(GBufferReader br)
		{
			var res = new BiomeInt();
			res.DeserializeBin(br);
			return res;
		}
		
		/// <summary>
		/// Reads a count, then that many field records. Any exception stops the loop, is reported
		/// through Error.AddError, and makes the result false; fields read before the failure stay
		/// in place.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
            bool res = true;
            try
            {
                int fieldCount = br.ReadInt32(); // чтение количества полей
                for (int fieldIdx = 0; fieldIdx < fieldCount; fieldIdx++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
			catch (Exception e)
			{               
                res = false;
                Error.AddError(e.Message, "");
            }
            return res;
		}

		/// <summary>
		/// Tries the first key, then the second, against ReadField. When neither matches, the
		/// record's stored end position is used to skip its value, so an unknown field does not
		/// block the fields after it.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string typeName = br.ReadString();
            string fieldName = br.ReadString();
            int EndPos = br.ReadInt32();//**write size 
            if (ReadField.ContainsKey(typeName))
            {
                ReadField[typeName](br, this);
                return;
            }
            else
            {
                Error.AddError($"DeserializeBinVersionSafe: HashID BiomeInt.{fieldName} not found. Try load by hashName...", "");
            }

            if (ReadField.ContainsKey(fieldName))
            {
                ReadField[fieldName](br, this);
                return;
            }
            else
            {
                Error.AddError($"DeserializeBinVersionSafe: HashName BiomeInt.{fieldName} not found. Goto next field.", "");
            }
            br.Position = EndPos;
        }


		// Version Safe Desserialize

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Skips the type name; the integer that follows is taken as the field count by the stream
		/// overload.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString(); // type name
				DeserializeBinVersionSafe(br);
			}
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString(); // type name
				DeserializeBinVersionSafe(br);
			}
		}

		public static BiomeInt DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString(); // type name
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static BiomeInt DeserializeObjectVersionSafe(GBufferReader br)
		{
			var res = new BiomeInt();
			res.DeserializeBinVersionSafe(br);
			return res;
		}


		/// <summary>
		/// Raises pc's maximum by the number of steps Save will report. That is one each for the
		/// start and end of the object, one for a static or repeated Biome, the nested count for a
		/// Biome seen for the first time, and one for a nonzero Value. Example: a Biome with a
		/// static ID and Value 5 gives two MaxValue increments plus two IncMax(1) calls.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;//Начало объекта
			if(this.Biome != null) {
				if(this.Biome.clBiomeType_ObjectID != 0) pc.IncMax(1);
				else if(pc.ObjSet.Contains(this.Biome.GetHashCode()) == false) { 
							pc.ObjSet.Add(this.Biome.GetHashCode());
					this.Biome.CalcMaxSize(pc);
				} else pc.IncMax(1);
			}
			if(this.Value != 0) pc.IncMax(1);
			pc.MaxValue++;
		} // CalcMaxSize
		
		/// <summary>
		/// CalcMaxSize runs first, so prg has its maximum set before it is handed to
		/// FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			byte[] bMas = null;
			using(FileStringSaver file = new FileStringSaver(prg)) {
				Save(file, "BiomeInt", "37D68B90FC0215A7", ((uint)GetHashCode()).ToString());
				bMas = file.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, bMas);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "BiomeInt", "37D68B90FC0215A7", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' item that opens the object, 'P' items for its fields, and an 'E' item that
		/// closes it; Load reads until that 'E'. Biome is written as a 'P' item with its static ID,
		/// or in full as a nested object the first time fs sees its hash, or afterwards as a 'P'
		/// item carrying only the hash. A zero Value is not written, so Load leaves Value as it
		/// was.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "37D68B90FC0215A7", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			if(this.Biome != null) {
				if(this.Biome.clBiomeType_ObjectID != 0) {
					fs.Write(new FSItem('P') { 
								Name = "Biome",
								ClassID = "6E8284C56B024469", 
								FieldType = "Class", 
								FieldID = "37D68B9591021729", 
								StaticID = this.Biome.clBiomeType_ObjectID.ToString() });
				} else if(fs.ObjSet.Contains(this.Biome.GetHashCode()) == false)
							{
								fs.ObjSet.Add(this.Biome.GetHashCode());
								this.Biome.Save(fs, "Biome", "37D68B9591021729", ((uint)this.Biome.GetHashCode()).ToString());
							}
							//---
							else fs.Write(new FSItem('P') { 
											Name = "Biome", 
											Hash = ((uint)this.Biome.GetHashCode()).ToString(),
											ClassID = "6E8284C56B024469", 
											FieldType = "Class", 
											FieldID = "37D68B9591021729" });
			}

			if(this.Value != 0)
				fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "55D68BA7D4021A77", Value = this.Value.ToString() }); 
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID  });   
		} // Save

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
				using(FileStringLoader fileMas = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
					this.Load(fileMas);
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
				using(FileStringLoader fs = new FileStringLoader(fileName, prg))
					this.Load(fs);
		}		
		
		/// <summary>
		/// Reads items until the closing 'E' or the end of input, and dispatches on FieldID;
		/// unknown FieldIDs are ignored. A nested object consumes its own items through its Load,
		/// so an 'E' seen here belongs to this object.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while(sr.EndFile == false) {
				FSItem item = sr.Read();
				if(item.Mode == 'E') {
					break; 
				}

				switch(item.FieldID) {
					//-------------
					case "37D68B9591021729" : //**Biome **Class 
						{
							FSItem item_run = item;
							// A matching item is resolved in this order: static ID; then an object
							// already loaded under the same hash; then, for a nested object item
							// rather than a 'P' reference, a new clBiomeType loaded from the items
							// that follow. A 'P' reference with an unknown hash leaves Biome null.
							if(item.FieldType == "Class" && item.ClassID == "6E8284C56B024469") { 
								//----
								if(item_run.Mode == 'E' && item_run.FieldID == "37D68B9591021729") break;
								long staticID = 0;
								uint hashID = 0;
								clBiomeType res = null;
								//---
								if(!String.IsNullOrEmpty(item_run.StaticID) && 
										item_run.StaticID != "0") {
									Int64.TryParse(item_run.StaticID, out staticID); // try
								}
								if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
									res = (clBiomeType)(ClassCreator.StaticObjects[staticID]);
								} else {

									if(!String.IsNullOrEmpty(item_run.Hash) && 
											item_run.Hash != "0") {
										UInt32.TryParse(item_run.Hash, out hashID); // try
									}
									if(hashID != 0 && sr.Exists(hashID)) {
										res = (clBiomeType)(sr.Objects[hashID]);
									}	else if (item_run.Mode != 'P') {
											res = new clBiomeType();
											// Registered by hash before its body loads, so later
											// references to that hash resolve to this instance.
											if(hashID != 0) sr.Objects[hashID] = res;
											res.Load(sr);
									}
								} //---
								this.Biome = res;
							}
							else {
								// An item whose type or class does not match is skipped, together
								// with everything up to the 'E' item that carries this FieldID.
								if(item_run.Mode != 'E' || item_run.Mode == 'E' && item_run.FieldID != "37D68B9591021729") {
									do {
										item_run = sr.Read();
										if(item_run.Mode == 'E' && item_run.FieldID == "37D68B9591021729")
								break;
									} while(sr.EndFile == false);
								}
							}
							break;
						} 
					//-------------
					case "55D68BA7D4021A77" : //**Value **int 
						{
							FSItem item_run = item;
							// The int is parsed with AsInt from the 'P' item. A mismatched type
							// skips ahead to the matching 'E', as for Biome.
							if(item.FieldType == "Int") {

								if(item_run.Mode != 'E' || item_run.FieldID != "55D68BA7D4021A77") 
									this.Value = item_run.AsInt();
							}
							else {
								if(item_run.Mode != 'E' || item_run.Mode == 'E' && item_run.FieldID != "55D68BA7D4021A77") {
									do {
										item_run = sr.Read();
										if(item_run.Mode == 'E' && item_run.FieldID == "55D68BA7D4021A77")
								break;
									} while(sr.EndFile == false);
								}
							}
							break;
						} 
					//-------------
				} //--FieldID

			} // while
		} // Load

		public void LoadMod(string data)
		{
			// Reads the BiomeInt object from the root of data and always frees the root, even when
			// LoadMod throws.
			using (GStringReader sr = new GStringReader(data)) {
				ReadItem ri;
				if (sr.RootObject != null) {
					ri = sr.RootObject.ReadObject("BiomeInt");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
							LoadMod(ri);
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
		/// Applies a partial update: only keys that are present change this object. With a nonzero
		/// ValueID, Biome is replaced by the matching entry in ClassCreator.AllStaticObjects, or
		/// left as it is if there is none. Without ValueID, the existing Biome is updated in place,
		/// and nothing happens when Biome is null.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long ID;
			ReadItem ri;
			//---
			if (sr.Exists("Biome")) {
				ri = sr.ReadObject("Biome");
				if (ri != null) {
					if (ri.Exists("ValueID")) {
						if ((ID = ri.ReadInt64("ValueID")) != 0)
							if (ClassCreator.AllStaticObjects.ContainsKey(ID))
								Biome = (LogicEngine.clBiomeType)ClassCreator.AllStaticObjects[ID];
					} else if (Biome != null) Biome.LoadMod(ri);
				}
			}
			//---
			if (sr.Exists("Value"))
				this.Value = sr.ReadInt32("Value");
		}

		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data)) 
			{
				ReadItem ri;
				if (sr.RootObject != null) {
					ri = sr.RootObject.ReadObject("BiomeInt");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
							InitMod(ri);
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
		/// Unlike LoadMod, this only replaces Biome through ValueID; Value and the fields inside an
		/// existing Biome are not touched.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long ID;
			ReadItem ri;
			//---
			if (sr.Exists("Biome")) {
				ri = sr.ReadObject("Biome");
				if (ri != null) {
					if (ri.Exists("ValueID")) {
						if ((ID = ri.ReadInt64("ValueID")) != 0)
							if (ClassCreator.AllStaticObjects.ContainsKey(ID))
								Biome = (LogicEngine.clBiomeType)ClassCreator.AllStaticObjects[ID];
					} 
				}
			}
		}


		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "BiomeInt";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
		}

		/// <summary>
		/// Biome is written as Biome.ObjectID when it has a static ID. Otherwise it is written as
		/// Biome.Hash, followed by a nested Biome object the first time sw sees that hash. Value is
		/// always written, including zero.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "BiomeInt";

			if (sw == null)
                sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 4023556771921663399); 
				if (this.Biome != null) {
					if (this.Biome.clBiomeType_ObjectID != 0)
						sw.WriteField("Biome.ObjectID", this.Biome.clBiomeType_ObjectID); 
					else {
						sw.WriteField("Biome.Hash", this.Biome.GetHashCode());
						if (sw.ObjSet.Contains(this.Biome.GetHashCode()) == false) {
							this.Biome.Serialize(sw, "Biome");
							sw.ObjSet.Add(this.Biome.GetHashCode());
						}
					}
				}
				sw.WriteField("Value", this.Value); 
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the tag is missing or empty. A tag with a different ClassID still
		/// returns a new BiomeInt, left with default fields.
		/// </summary>
		static public BiomeInt Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "BiomeInt";
			using (GStringReader sr = new GStringReader(data)) {
				ReadItem ri;
				if (sr.RootObject != null) {
					ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0) {
							BiomeInt obj = new BiomeInt();
							long cID = ri.ReadInt64("ClassID");
							if (cID == 4023556771921663399)
								obj.Deserialize(ri, isStatic);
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
		/// Biome is cleared first, so a record without Biome keys leaves it null. With isStatic, a
		/// nonzero StaticObjectID registers this instance in ClassCreator.AllStaticObjects, unless
		/// that ID is already taken.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Biome = null;
			if (sr != null) {
				int objHash;
				long objID;
				if (sr.Exists("StaticObjectID") && isStatic) {
					this.BiomeInt_ObjectID = sr.ReadInt64("StaticObjectID");
					if (this.BiomeInt_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.BiomeInt_ObjectID))
						ClassCreator.AllStaticObjects[this.BiomeInt_ObjectID] = this;
				}

				if (sr.Exists("Biome.ObjectID")) {
					objID = sr.ReadInt64("Biome.ObjectID");
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) {
						this.Biome = (LogicEngine.clBiomeType)ClassCreator.StaticObjects[objID];
					}
				} else if (sr.Exists("Biome") || sr.Exists("Biome.Hash")) {
					// A nonzero hash already read by this string reader returns the shared
					// instance. Otherwise a new clBiomeType is read from the nested Biome object
					// and, when the hash is nonzero, stored under it for later references.
					objHash = sr.ReadInt32("Biome.Hash");
					if (objHash != 0 && sr.StringReader.Exists(objHash)) {
						Biome = (LogicEngine.clBiomeType)(sr.StringReader.Objects[objHash]);
					} else {
						Biome = new LogicEngine.clBiomeType();
						ReadItem tmp0 = sr.ReadObject("Biome");
						Biome.Deserialize(tmp0, isStatic);
						if (objHash != 0) {
		 					sr.StringReader.Objects[objHash] = Biome;
						}
					}
				}
				// Value is read unconditionally, matching Serialize, which always writes it.
				this.Value = sr.ReadInt32("Value");
			}
		}

        #endregion
    }
#endregion
}// namespace LogicEngine
