/*
 * Stores a map name as a tag id, shared references to a biome type and a location type, and an
 * integer Possibility, and converts that state to and from several formats. The formats are a
 * list-of-dictionaries pack, a fixed-order binary stream, a binary stream with per-field hash
 * headers and end offsets, an item stream of open/property/end records, mod overlays, and a
 * named-field string object format. Each format handles references the same way in outline: a
 * static object is written as its id, and any other referenced object is written in full once per
 * writer. Later occurrences are written as a hash or index, which the reader maps back to the
 * instance it already built. The static constructor fills the field-reader table that the
 * version-safe binary reader dispatches through. The byte-array and file readers skip the leading
 * class-name string before calling the stream-level methods, which expect it already consumed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using UnityEngine;

namespace LogicEngine {
	public class clMapName : IPackable, IClonable
	{
		#region StaticObjects

		/// <summary>
		/// Invoked by the parameterless constructor with each new instance. The copy constructor
		/// does not chain to it, so clones are not reported here.
		/// </summary>
		public static System.Action<clMapName> OnObjectCreated;
		/// <summary>
		/// Pack_Num and Pack_ID record the list index and session id from the last Pack call. A
		/// second visit in the same session then returns a back-reference instead of packing again.
		/// </summary>
		public int Pack_Num = 0;
		public Int64 Pack_ID = 0;
		public clMapName PrototypeObject = null;

        /// <summary>
        /// Static object id. Only Deserialize sets it, and only when isStatic is true.
        /// Static_ObjectID exposes it to the reference checks in Pack and the binary writers.
        /// </summary>
        public Int64 clMapName_ObjectID = 0L;
        public string EditorObjectName { get; set; }

        public Int64 Static_ObjectID => clMapName_ObjectID;

        #endregion Static Objects

        /// <summary>
        /// Reads one field's value from the stream and assigns it to the given instance. Each
        /// reader must consume exactly the bytes the writer produced for that field.
        /// </summary>
        private delegate void DReadclMapNameField(GBufferReader br, clMapName obj);

        /// <summary>
        /// Field readers for DeserializeFieldVersionSafe, keyed by hash strings. The static
        /// constructor fills it once, and lookups are read-only after that.
        /// </summary>
        static Dictionary<string, DReadclMapNameField> ReadField = new Dictionary<string, DReadclMapNameField>();
		static clMapName()
		{
			// Each reader is registered under two keys, the hash of the field's name and type and
			// the hash of a numeric pair. These match the two strings SerializeBinVersionSafe
			// writes in front of each field, so either one finds the reader.
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(18777730879102221L,8L)] = 
			(GBufferReader br, clMapName obj) => {
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Biome", "clBiomeType")] = ReadField[Utils.GetHash(3981945402990228267L,7963073074583192681L)] = 
			(GBufferReader br, clMapName obj) => {
				// Reads a reference using the same encoding the writers use: -1 means null, -2
				// means a static id follows, and any other value is the writer's hash for the
				// object.
				int indx = 0;

				indx = br.ReadInt32();
				if(indx == -1) {
					obj.Biome = null;
					return;
				}

				// A static id that is zero or not in ClassCreator.StaticObjects at read time loads
				// as null rather than failing.
				if(indx == -2) {
					Int64 id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						obj.Biome = (clBiomeType)ClassCreator.StaticObjects[id];
					else
						obj.Biome = null;
					return;
				}

				// This hash was already read earlier in this stream, so the existing instance is
				// shared instead of being created twice.
				if (br.ContainReadObject(indx)) {
					obj.Biome = (clBiomeType)br.GetReadObject(indx);
					return;
				}	

				// First occurrence: the class name string comes next, and ClassCreator.Create
				// builds the object from it. If that fails, or the result is not a clBiomeType,
				// Biome stays null and the body is not read.
				obj.Biome = ClassCreator.Create(br.ReadString()) as clBiomeType;
				if (obj.Biome != null) {
					// Registered under its hash before its body is read, so a reference back to it
					// from inside the body resolves to this same instance.
					br.AddToReadObject(indx, obj.Biome);
					obj.Biome.DeserializeBinVersionSafe(br);
				}

			};
			// Same reference encoding and first-occurrence handling as the Biome reader above,
			// applied to Location.
			ReadField[Utils.GetHash("Location", "clLocationType")] = ReadField[Utils.GetHash(3747758222392006193L,7602695188719878047L)] = 
			(GBufferReader br, clMapName obj) => {
				int indx = 0;

				indx = br.ReadInt32();
				if(indx == -1) {
					obj.Location = null;
					return;
				}

				if(indx == -2) {
					Int64 id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						obj.Location = (clLocationType)ClassCreator.StaticObjects[id];
					else
						obj.Location = null;
					return;
				}

				if (br.ContainReadObject(indx)) {
					obj.Location = (clLocationType)br.GetReadObject(indx);
					return;
				}	

				obj.Location = ClassCreator.Create(br.ReadString()) as clLocationType;
				if (obj.Location != null) {
					br.AddToReadObject(indx, obj.Location);
					obj.Location.DeserializeBinVersionSafe(br);
				}

			};
			// Plain int field with no reference handling.
			ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(4234146982407307184L,1L)] = 
			(GBufferReader br, clMapName obj) => {
				obj.Possibility = br.ReadInt32();
			};
		}

		#region Generate Variables

		/// <summary>
		/// Identity key used by the binary writers to spot repeated objects. The parameterless
		/// constructor sets it. It stays 0 after the copy constructor until HashID is first read.
		/// </summary>
		int hashID = 0;
        /// <summary>
        /// Optional hook that receives this instance and the raw tag text, and returns the text
        /// that Name exposes.
        /// </summary>
        public DOnGetTagValue<clMapName> OnGetTag_Name = null;
        public Int64 Name_TagID = 0;
        public clBiomeType Biome = null;
        public clLocationType Location = null;
        public int Possibility = 0;

        /// <summary>
        /// Name has no setter and is resolved from Name_TagID through TagValues on every read. Only
        /// the id is stored or serialized.
        /// </summary>
        public string Name
        {
            get
            {
                if (OnGetTag_Name != null)
                    return OnGetTag_Name(this, TagValues.GetValue(Name_TagID));
                else
                    return TagValues.GetValue(Name_TagID);
            }
        }

		/// <summary>
		/// If hashID is still 0, the first read assigns it a fresh ClassCreator.NewHash. Later
		/// reads return that same value.
		/// </summary>
		public int HashID { get { if (hashID == 0) Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }

		#endregion
		/// <summary>
		/// Takes a fresh hash and then notifies OnObjectCreated. Subscribers therefore see an
		/// instance whose fields are all still at their defaults.
		/// </summary>
		public clMapName()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~clMapName()
		{
		}

		/// <summary>
		/// Shallow copy: Biome and Location end up referring to the same instances as the source. A
		/// null source leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clMapName obj)
		{
			if (obj == null) return;
			this.Biome = obj.Biome;
			this.Location = obj.Location;
			Possibility = obj.Possibility;
		}

		/// <summary>
		/// Shallow copy constructor used by Clone and CloneObject. Static and non-static Biome and
		/// Location references are both shared with the source, not duplicated.
		/// </summary>
		public clMapName(clMapName obj)
		{
			if (obj == null) return;
			Name_TagID = obj.Name_TagID;
			if(obj.Biome != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Biome.Static_ObjectID))
					this.Biome = obj.Biome;
				else
					this.Biome = obj.Biome;
			}
			else
				this.Biome = null;
			if(obj.Location != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Location.Static_ObjectID))
					this.Location = obj.Location;
				else
					this.Location = obj.Location;
			}
			else
				this.Location = null;
			Possibility = obj.Possibility;
		}


		/// <summary>
		/// Clears the referenced Biome and Location in place and keeps the references. Because
		/// copies share those instances, the change is visible through every holder. Name_TagID is
		/// not reset.
		/// </summary>
		public void Clear()
		{
			this.Biome?.Clear();
			this.Location?.Clear();
			Possibility = 0;
		}

		/// <summary>
		/// Returns a shallow copy through the copy constructor. CloneObject below does the same
		/// through the untyped interface.
		/// </summary>
		public clMapName Clone()
		{
			return new clMapName(this);
		}

		public object CloneObject()
		{
			return new clMapName(this);
		}

        /// <summary>
        /// UnPackObject starts reading at entry 0, so the root must be the first item that Pack
        /// adds to the new list.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each call a new pack-session ID, so Pack_ID values left
            // over from an earlier packing do not match this one.
            long packID = ClassCreator.NewPackID();
            this.Pack(packList, packID);
            return packList;
        }

        public object Pack(List<Dictionary<string, object>> packList, Int64 packID)
        {
            // Every reference string has the form "TypeName#number". The number is either a static
            // object id or an index into packList.
            string objRef = base.GetType().Name;
            // Registered static objects are never packed; only their id is written.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return objRef + "#" + Static_ObjectID;
            // Already packed in this session, so this returns a back-reference. This also stops
            // packing from looping forever on cyclic graphs.
            if (Pack_ID == packID)
                return objRef + "#" + Pack_Num;

            Dictionary<string, object> obj = new Dictionary<string, object>();
            // Pack_ID and Pack_Num are set before the nested Pack calls. If Biome leads back to
            // this map, that inner call returns "clMapName#i" instead of recursing.
            int i = Global.AddItem(packList, obj);
            Pack_ID = packID;
            Pack_Num = i;
            obj["Pack_Num"] = i;
            // The entry is written only when Name resolves to non-null text, and it stores the tag
            // id as a string, not the text.
            if (Name != null)
                obj["Name"] = Name_TagID.ToString();
            if (Biome != null)
                obj["Biome"] = Biome.Pack(packList, packID);
            if (Location != null)
                obj["Location"] = Location.Pack(packList, packID);
            // A zero Possibility is left out. UnPack leaves the default 0 in that case, so the
            // value still round-trips.
            if (Possibility != 0)
                obj["Possibility"] = Possibility;

            return objRef + "#" + i;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry. objList is local to this
        /// call and tracks which indices are already built.
        /// </summary>
        public static clMapName UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (clMapName)clMapName.UnPack(packList, 0, objList);
            }
            return null;
        }

        /// <summary>
        /// If the upper 32 bits of id are non-zero, it is treated as a static object id. Otherwise
        /// the low 32 bits are an index into packList. For example, id 3 reads entry 3. A static id
        /// not in StaticObjects, or an index past the end of the list, returns null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<int, object> objList)
        {
            if (((id >> 32) & 0xffffffff) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int indx = (int)(id & 0xffffffff);
                object obj = null;
                if (objList.TryGetValue(indx, out obj))
                    return obj;
                if (indx < packList.Count)
                {
                    Dictionary<string, object> v = packList[indx];
                    clMapName item = new clMapName();
                    // The new item is cached under its index before its fields are read, so nested
                    // references back to this entry return the same instance.
                    objList[indx] = item;

                    if (v.TryGetValue("Pack_Num", out obj))
                        item.Pack_Num = Convert.ToInt32(obj);
                    if (v.TryGetValue("Name", out obj))
                        item.Name_TagID = (Int64)Convert.ToInt64(obj);
                    // Nested values go through ClassCreator.UnPack with the same packList and
                    // objList, so shared objects are built only once.
                    if (v.TryGetValue("Biome", out obj))
                        item.Biome = (clBiomeType)ClassCreator.UnPack(obj, packList, objList);
                    if (v.TryGetValue("Location", out obj))
                        item.Location = (clLocationType)ClassCreator.UnPack(obj, packList, objList);
                    if (v.TryGetValue("Possibility", out obj))
                        item.Possibility = (int)Convert.ToInt32(obj);
                    return item;
                }
            }
            return null;
        }

        #region Serialize

        /// <summary>
        /// The file and zip wrappers below write the whole buffer at once. The zip variants must be
        /// read back by the matching Zip readers, which call Utils.DecompressData.
        /// </summary>
        public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public byte[] SerializeBin()
		{
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Fixed layout: class name, Name_TagID, the Biome reference, the Location reference, then
		/// Possibility. DeserializeBin reads the same order with no field markers, so adding,
		/// removing or reordering fields breaks older data.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clMapName");
			bw.Write(Name_TagID);
			// Reference encoding: -1 for null; -2 followed by the static id; otherwise HashID,
			// followed by the full body only the first time this writer sees that hash.
			if(Biome == null) {
				bw.Write(-1);
			} else if(Biome.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(Biome.Static_ObjectID);
			} else {
				int hash = Biome.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					// The hash is marked as saved before the nested body is written, so a
					// reference back to it inside the body writes only the hash.
					bw.AddToSaveObject(hash);
					Biome.SerializeBin(bw);
				}
			}
			if(Location == null) {
				bw.Write(-1);
			} else if(Location.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(Location.Static_ObjectID);
			} else {
				int hash = Location.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					Location.SerializeBin(bw);
				}
			}
			bw.Write(Possibility);
		}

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
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Layout: class name, then the field count, then for each field its hash id string, hash
		/// name string, an end-offset slot and the value. The count written here must match the
		/// number of field blocks that follow.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clMapName");
			bw.Write(4);
			bw.Write(Utils.GetHash(18777730879102221L,8L));
			bw.Write(Utils.GetHash("Name", "long"));
			// Reserves a slot for the field's end offset. After the value is written, size holds
			// the absolute end position, not a length. Writing seeks back to pos, stores that
			// position and then returns to it. For example, if the slot is at p and the value ends
			// at q, p ends up holding q.
			int pos = bw.Position;
			bw.Write(pos);
			bw.Write(Name_TagID);
			int size = bw.Position;
			bw.Position = pos;
			bw.Write(size);
			bw.Position = size;
			bw.Write(Utils.GetHash(3981945402990228267L,7963073074583192681L));
			bw.Write(Utils.GetHash("Biome", "clBiomeType"));
			pos = bw.Position;
			bw.Write(pos);
			if(Biome == null) {
				bw.Write(-1);
			} else if(Biome.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(Biome.Static_ObjectID);
			} else {
				int hash = Biome.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					// Nested objects use their version-safe writer here, which matches the
					// DeserializeBinVersionSafe call in the ReadField readers.
					Biome.SerializeBinVersionSafe(bw);
				}
			}
			size = bw.Position;
			bw.Position = pos;
			bw.Write(size);
			bw.Position = size;
			bw.Write(Utils.GetHash(3747758222392006193L,7602695188719878047L));
			bw.Write(Utils.GetHash("Location", "clLocationType"));
			pos = bw.Position;
			bw.Write(pos);
			if(Location == null) {
				bw.Write(-1);
			} else if(Location.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(Location.Static_ObjectID);
			} else {
				int hash = Location.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					Location.SerializeBinVersionSafe(bw);
				}
			}
			size = bw.Position;
			bw.Position = pos;
			bw.Write(size);
			bw.Position = size;
			bw.Write(Utils.GetHash(4234146982407307184L,1L));
			bw.Write(Utils.GetHash("Possibility", "int"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Possibility);
			size = bw.Position;
			bw.Position = pos;
			bw.Write(size);
			bw.Position = size;
		}

		#endregion

		#region Deserialize
		// объект уже должен быть создан, читаются данные только в его свойства

		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored and the object is left unchanged. The same applies to the
			// other file loaders in this class.
			if (System.IO.File.Exists(fileName))
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		public void DeserializeBin(byte[] data)
		{
			// Skips the class-name string that SerializeBin writes first, then reads the fields.
			using(GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads in exactly the order SerializeBin writes. The reader must already be past this
		/// object's class-name string.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int indx = 0;
			Name_TagID = br.ReadInt64();
			// Uses the same -1, -2, cached-hash and first-occurrence cases as the ReadField
			// readers. The difference is that nested bodies are read with DeserializeBin instead
			// of the version-safe reader.
			indx = br.ReadInt32();
			if(indx == -1) {
				Biome = null;
			} else if(indx == -2) {
				Int64 id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
					Biome = (clBiomeType)ClassCreator.StaticObjects[id];
				else
					Biome = null;
			} else if (br.ContainReadObject(indx)) {
				Biome = (clBiomeType)br.GetReadObject(indx);
			} else {
				// Nested objects are written by SerializeBin and read back here with DeserializeBin.
				Biome = ClassCreator.Create(br.ReadString()) as clBiomeType;
				if (Biome != null) {
					br.AddToReadObject(indx, Biome);
					Biome.DeserializeBin(br);
				}
			}
			indx = br.ReadInt32();
			if(indx == -1) {
				Location = null;
			} else if(indx == -2) {
				Int64 id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
					Location = (clLocationType)ClassCreator.StaticObjects[id];
				else
					Location = null;
			} else if (br.ContainReadObject(indx)) {
				Location = (clLocationType)br.GetReadObject(indx);
			} else {
				Location = ClassCreator.Create(br.ReadString()) as clLocationType;
				if (Location != null) {
					br.AddToReadObject(indx, Location);
					Location.DeserializeBin(br);
				}
			}
			Possibility = br.ReadInt32();
		}

		// creates new object from data
		public static clMapName DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				return clMapName.DeserializeObject(br);
			}
		}

		// creates new object from data
		public static clMapName DeserializeObject(GBufferReader br)
		{
			// The new instance's constructor raises OnObjectCreated before any field is read.
			clMapName obj = new clMapName();
			obj.DeserializeBin(br);
			return obj;
		}
		#endregion Deserialize

		#region DeserializeBinVersionSafe

		/// <summary>
		/// Reads the field count and then that many fields. On any exception it logs the message
		/// through Error.AddError and returns false, and fields read before the failure keep their
		/// new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool status = true;
            try
            {
                int itemCount = br.ReadInt32();
                for (int i = 0; i < itemCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                status = false;
                Error.AddError(e.Message, "");
            }
			return status;
		}

		/// <summary>
		/// Tries the hash id first and the hash name second. Once a reader matches, the saved end
		/// position is not used, so that reader alone must leave the stream exactly at the end of
		/// the field.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int position = br.ReadInt32();

			{DReadclMapNameField fn;
				if (ReadField.TryGetValue(hashID, out fn)) {
					fn(br, this);
					return;
				}
			}

            // Logged whenever the hash id is unknown, even if the lookup by hash name then
            // succeeds.
            Error.AddError("DeserializeBinVersionSafe: HashID clMapName." + hashName + " not found. Try load by hashName...", "");

			{DReadclMapNameField fn;
				if (ReadField.TryGetValue(hashName, out fn)) {
					fn(br, this);
					return;
				}
			}

            Error.AddError("DeserializeBinVersionSafe: HashName clMapName." + hashName + " not found. Goto next field.", "");
			// Neither key matched, so the stream jumps to the end offset stored by the writer and
			// the unknown field is skipped.
			br.Position = position;
			return;
		}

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
		/// Skips the leading class name before the field count, like the other byte-array readers.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clMapName DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				return clMapName.DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Builds a new instance and ignores the success flag, so a failed read still returns a
		/// partly filled object.
		/// </summary>
		public static clMapName DeserializeObjectVersionSafe(GBufferReader br)
		{
			clMapName obj = new clMapName();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		#endregion DeserializeBinVersionSafe

		#region Save&Load

		/// <summary>
		/// Adds to the progress maximum in step with what Save writes: an opening step, one per
		/// non-zero or non-null field, and a closing step. A nested non-static object is counted by
		/// recursing into it once, tracked by GetHashCode in pc.ObjSet. Later occurrences count as
		/// a single step.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Name_TagID != 0) pc.IncMax(1);
			if(Biome != null)
			{
				if(Biome.clBiomeType_ObjectID != 0)
					pc.IncMax(1);
				else
				if (!pc.ObjSet.Contains(Biome.GetHashCode()))
				{
					pc.ObjSet.Add(Biome.GetHashCode());
					Biome.CalcMaxSize(pc);
				}
				else
					pc.IncMax(1);
			}
			if(Location != null)
			{
				if(Location.clLocationType_ObjectID != 0)
					pc.IncMax(1);
				else
				if (!pc.ObjSet.Contains(Location.GetHashCode()))
				{
					pc.ObjSet.Add(Location.GetHashCode());
					Location.CalcMaxSize(pc);
				}
				else
					pc.IncMax(1);
			}
			if (Possibility != 0) pc.IncMax(1);
			++pc.MaxValue;
		}

		/// <summary>
		/// Sizes the progress counter first, because Save advances it while writing. The items are
		/// built in memory and written to the file in one call.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] buf = null;
			using(FileStringSaver fs = new FileStringSaver(prg)) {
				// The top-level call passes the class id as objID, so the opening item carries the
				// full class information. The hash is GetHashCode cast to uint.
				Save(fs, "clMapName", "4002B63F263FDC9D", ((uint)GetHashCode()).ToString(), "");
				buf = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, buf);
		}

		/// <summary>
		/// Same as Save, except that the saver is built from the file name, so the items are not
		/// gathered into a byte array here.
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "clMapName", "4002B63F263FDC9D", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes an 'O' item to open the object and a 'P' item for each non-zero field, then an
		/// 'E' item with the same FieldID to close it. Load relies on that closing item to know
		/// where the object ends.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "") 
				fs.Write(new FSItem('O') { Name=objName, FieldType="Class", ClassID="4002B63F263FDC9D", FieldID=objID, KeyValue=key, Hash=objHash });
			else
				fs.Write(new FSItem('O') { Name=objName, KeyValue=key, Hash=objHash });

			if (Name_TagID != 0) {
				fs.Write(new FSItem('P') { Name="Name", FieldType="Long", FieldID="0042B63F2ABC9D0D", Value=Name_TagID.ToString() });
			}
		
			// A static Biome is written as a 'P' item carrying StaticID. A non-static Biome is
			// written inline the first time this saver sees its hash, and later occurrences become
			// a 'P' item carrying only the hash.
			if(Biome != null)
			{
				if(Biome.clBiomeType_ObjectID != 0)
					fs.Write(new FSItem('P') { Name="Biome", ClassID="6E8284C56B024469", FieldType="Class", FieldID="3742B63F2C3B732B", StaticID=Biome.clBiomeType_ObjectID.ToString() });
				else
				if (!fs.ObjSet.Contains(Biome.GetHashCode()))
				{
					fs.ObjSet.Add(Biome.GetHashCode());
					Biome.Save(fs, "Biome", "3742B63F2C3B732B", ((uint)Biome.GetHashCode()).ToString(), "");
				}
				else
					fs.Write(new FSItem('P') { Name="Biome", Hash=((uint)Biome.GetHashCode()).ToString(), ClassID="6E8284C56B024469", FieldType="Class", FieldID="3742B63F2C3B732B" });
			}
		
			if(Location != null)
			{
				if(Location.clLocationType_ObjectID != 0)
					fs.Write(new FSItem('P') { Name="Location", ClassID="698232FE4B383F9F", FieldType="Class", FieldID="3402B63F2DB99631", StaticID=Location.clLocationType_ObjectID.ToString() });
				else
				if (!fs.ObjSet.Contains(Location.GetHashCode()))
				{
					fs.ObjSet.Add(Location.GetHashCode());
					Location.Save(fs, "Location", "3402B63F2DB99631", ((uint)Location.GetHashCode()).ToString(), "");
				}
				else
					fs.Write(new FSItem('P') { Name="Location", Hash=((uint)Location.GetHashCode()).ToString(), ClassID="698232FE4B383F9F", FieldType="Class", FieldID="3402B63F2DB99631" });
			}
		
			if (Possibility != 0) {
				fs.Write(new FSItem('P') { Name="Possibility", FieldType="Int", FieldID="3AC2B63F3D2DFFB0", Value=Possibility.ToString() });
			}
		
			fs.Write(new FSItem('E') { Name=objName, FieldID=objID } );
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					Load(fs);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) {
				using(FileStringLoader fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' item at this level ends the object, or until the file ends.
		/// Nested objects consume their own closing item, and items with an unknown FieldID are
		/// ignored.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)	{
				FSItem it = sr.Read();
				if(it.Mode == 'E') return;
				switch(it.FieldID) {
					// If the stored type differs from the expected one, the items up to the 'E'
					// with this FieldID are skipped and the field keeps its current value.
					case "0042B63F2ABC9D0D": {// Name
						FSItem isr = it;
						if(it.FieldType == "Long") {
							if(isr.Mode != 'E' || isr.FieldID != "0042B63F2ABC9D0D")
								Name_TagID = isr.AsLong();
						} else {
							if(!(isr.Mode == 'E' && isr.FieldID == "0042B63F2ABC9D0D")) {
								while(!sr.EndFile) {
									isr = sr.Read(); if(isr.Mode == 'E' && isr.FieldID == "0042B63F2ABC9D0D") break;
								}
							}
						}
						} break;
					// Resolution order: a static id found in StaticObjects, then a hash the loader
					// has already built, then a new inline object when the item is not a 'P'
					// reference. Biome is assigned even if this leaves f null, such as a 'P' item
					// with an unknown hash.
					case "3742B63F2C3B732B": {// Biome
						FSItem isr = it;
						if(it.FieldType == "Class" && it.ClassID == "6E8284C56B024469") {
							if(isr.Mode != 'E' || isr.FieldID != "3742B63F2C3B732B") {
								long id = 0;
								uint hash = 0;
								clBiomeType f = null;
								if (!String.IsNullOrEmpty(isr.StaticID) && isr.StaticID != "0") long.TryParse(isr.StaticID, out id);
								if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									f = (clBiomeType)ClassCreator.StaticObjects[id];
								else {
									if (!String.IsNullOrEmpty(isr.Hash) && isr.Hash != "0") uint.TryParse(isr.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) {
										f = (clBiomeType)sr.Objects[hash];
									} else {
										if (isr.Mode != 'P') {
											f = new clBiomeType();
											// Registered under its hash before Load reads the
											// body, so later references in the stream resolve to
											// this instance.
											if (hash != 0) sr.Objects[hash] = f;
											f.Load(sr);
										}
									}
								}
								Biome = f;
							}
						} else {
							if(!(isr.Mode == 'E' && isr.FieldID == "3742B63F2C3B732B")) {
								while(!sr.EndFile) {
									isr = sr.Read(); if(isr.Mode == 'E' && isr.FieldID == "3742B63F2C3B732B") break;
								}
							}
						}
						} break;
					// Same resolution as Biome, using the Location class and field ids.
					case "3402B63F2DB99631": {// Location
						FSItem isr = it;
						if(it.FieldType == "Class" && it.ClassID == "698232FE4B383F9F") {
							if(isr.Mode != 'E' || isr.FieldID != "3402B63F2DB99631") {
								long id = 0;
								uint hash = 0;
								clLocationType f = null;
								if (!String.IsNullOrEmpty(isr.StaticID) && isr.StaticID != "0") long.TryParse(isr.StaticID, out id);
								if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
									f = (clLocationType)ClassCreator.StaticObjects[id];
								else {
									if (!String.IsNullOrEmpty(isr.Hash) && isr.Hash != "0") uint.TryParse(isr.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) {
										f = (clLocationType)sr.Objects[hash];
									} else {
										if (isr.Mode != 'P') {
											f = new clLocationType();
											if (hash != 0) sr.Objects[hash] = f;
											f.Load(sr);
										}
									}
								}
								Location = f;
							}
						} else {
							if(!(isr.Mode == 'E' && isr.FieldID == "3402B63F2DB99631")) {
								while(!sr.EndFile) {
									isr = sr.Read(); if(isr.Mode == 'E' && isr.FieldID == "3402B63F2DB99631") break;
								}
							}
						}
						} break;
					// Read only when the stored type is Int; otherwise the items are skipped and
					// the current value is kept.
					case "3AC2B63F3D2DFFB0": {// Possibility
						FSItem isr = it;
						if(it.FieldType == "Int") {
							if(isr.Mode != 'E' || isr.FieldID != "3AC2B63F3D2DFFB0")
								Possibility = isr.AsInt();
						} else {
							if(!(isr.Mode == 'E' && isr.FieldID == "3AC2B63F3D2DFFB0")) {
								while(!sr.EndFile) {
									isr = sr.Read(); if(isr.Mode == 'E' && isr.FieldID == "3AC2B63F3D2DFFB0") break;
								}
							}
						}
						} break;
				}
			}
		}
		#region Mod

		/// <summary>
		/// Applies the "clMapName" block only if it has fields. The parsed root is freed in the
		/// finally block whether or not LoadMod throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem si = sr.RootObject.ReadObject("clMapName");
					try {
						if(si != null && si.Fields != null && si.Fields.Count > 0) {
							LoadMod(si);
						}
					} catch (Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
		}

		/// <summary>
		/// Overlay: only the keys that are present change the object. A ValueID switches the
		/// reference to an entry of ClassCreator.AllStaticObjects. An id of zero or an id that is
		/// not registered leaves the current reference in place.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			Int64 id = 0;
			ReadItem si = null;
			if(sr.Exists("Name"))
				Name_TagID = sr.ReadInt64("Name");
			if(sr.Exists("Biome")) {
				si = sr.ReadObject("Biome");
				if (si != null) {
					if(si.Exists("ValueID")) {
						id = si.ReadInt64("ValueID");
						if(id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							Biome = (clBiomeType)ClassCreator.AllStaticObjects[id];
					} else {
						// With no ValueID, the mod block is applied to the existing Biome
						// instance; a null Biome is left null.
						if (Biome != null) Biome.LoadMod(si);
					}
				}
			}
			if(sr.Exists("Location")) {
				si = sr.ReadObject("Location");
				if (si != null) {
					if(si.Exists("ValueID")) {
						id = si.ReadInt64("ValueID");
						if(id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							Location = (clLocationType)ClassCreator.AllStaticObjects[id];
					} else {
						if (Location != null) Location.LoadMod(si);
					}
				}
			}
			if(sr.Exists("Possibility"))
				Possibility = sr.ReadInt32("Possibility");
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but it calls the narrower InitMod.
		/// </summary>
		public void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem si = sr.RootObject.ReadObject("clMapName");
					try {
						if(si != null && si.Fields != null && si.Fields.Count > 0) {
							InitMod(si);
						}
					} catch (Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
		}

		/// <summary>
		/// Only rebinds Biome and Location through ValueID. Name and Possibility are left as they
		/// are, and nested mod blocks are not applied.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			Int64 id = 0;
			ReadItem si = null;
			if(sr.Exists("Biome")) {
				si = sr.ReadObject("Biome");
				if (si != null) {
					if(si.Exists("ValueID")) {
						id = si.ReadInt64("ValueID");
						if(id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							Biome = (clBiomeType)ClassCreator.AllStaticObjects[id];
					}
				}
			}
			if(sr.Exists("Location")) {
				si = sr.ReadObject("Location");
				if (si != null) {
					if(si.Exists("ValueID")) {
						id = si.ReadInt64("ValueID");
						if(id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
							Location = (clLocationType)ClassCreator.AllStaticObjects[id];
					}
				}
			}
		}

	#endregion Mod

		#endregion Save&Load

		#region Json Serialize (old)

		/// <summary>
		/// An empty tag name falls back to "clMapName", which is also the tag the static
		/// Deserialize uses by default.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "clMapName";
			using(GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "clMapName";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize checks this ClassID before reading any fields.
			sw.WriteField("ClassID", 4612449350721723549L);
			sw.WriteField("Name", Name_TagID);
			// A static Biome writes only its id. Otherwise the hash is always written, but the
			// nested object body is written only the first time this writer sees that hash. A null
			// Biome writes neither key.
			if(Biome != null)
			{
				if(Biome.clBiomeType_ObjectID != 0)
					sw.WriteField("Biome.ObjectID", Biome.clBiomeType_ObjectID);
				else
				{
					sw.WriteField("Biome.Hash", Biome.GetHashCode());
					if (!sw.ObjSet.Contains(Biome.GetHashCode()))
					{
						Biome.Serialize(sw, "Biome");
						sw.ObjSet.Add(Biome.GetHashCode());
					}
				}
			}
			if(Location != null)
			{
				if(Location.clLocationType_ObjectID != 0)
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
			sw.WriteField("Possibility", Possibility);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null if the tag is missing or has no fields. If ClassID does not match, it still
		/// returns a new instance, but with every field at its default.
		/// </summary>
		public static clMapName Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "clMapName";
			using(GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem si = sr.RootObject.ReadObject(tag_name);
					try {
						if(si != null && si.Fields != null && si.Fields.Count > 0) {
							clMapName cls = new clMapName();
							if(si.ReadInt64("ClassID") == 4612449350721723549L) cls.Deserialize(si, isStatic);
							return cls;
						}
					} catch (Exception e) { throw e; } finally { sr.RootObject.Free(); }
				}
			}
			return null;
		}
		#endregion Json Serialize

		#region JsonSerialize DeSerialize

		// объект уже должен быть создан, читаются данные только в его свойства
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// References are reset first, so a key that is absent leaves them null. Name and
			// Possibility are read whether or not their keys exist.
			Biome = null;
			Location = null;
			if(sr != null) {
				int hash = 0;
				Int64 id = 0;
				// With isStatic set, the instance registers itself in AllStaticObjects under its
				// id, unless that id is zero or already taken.
				if(sr.Exists("StaticObjectID") && isStatic) {
					clMapName_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clMapName_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clMapName_ObjectID))
						ClassCreator.AllStaticObjects[clMapName_ObjectID] = this;
				}

				Name_TagID = sr.ReadInt64("Name");
				if(sr.Exists("Biome.ObjectID")) {
					id = sr.ReadInt64("Biome.ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
						Biome = (clBiomeType)ClassCreator.StaticObjects[id];
					}
				} else if(sr.Exists("Biome") || sr.Exists("Biome.Hash")) {
					// A hash the string reader has already built is reused. Otherwise a new Biome
					// is read from the nested "Biome" object and cached under its hash once it has
					// been read.
					hash = sr.ReadInt32("Biome.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) {
						Biome = (clBiomeType)sr.StringReader.Objects[hash];
					} else {
						Biome = new clBiomeType();
						ReadItem si = sr.ReadObject("Biome");
						Biome.Deserialize(si, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Biome;
					}
				}
				if(sr.Exists("Location.ObjectID")) {
					id = sr.ReadInt64("Location.ObjectID");
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
						Location = (clLocationType)ClassCreator.StaticObjects[id];
					}
				} else if(sr.Exists("Location") || sr.Exists("Location.Hash")) {
					// Same hash reuse and caching as Biome, applied to Location.
					hash = sr.ReadInt32("Location.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash)) {
						Location = (clLocationType)sr.StringReader.Objects[hash];
					} else {
						Location = new clLocationType();
						ReadItem si = sr.ReadObject("Location");
						Location.Deserialize(si, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = Location;
					}
				}
				Possibility = sr.ReadInt32("Possibility");
			}
		}

		#endregion JsonSerialize DeSerialize
	}

}
