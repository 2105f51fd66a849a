/*
 * Holds a room's type, upgrade level and grid coordinate, and moves that state in and out of
 * several formats: a packed list of dictionaries, a plain binary stream, a field-tagged binary
 * stream that tolerates unknown fields, an item-based file with progress counting, and a tagged
 * text form with mod overlays. The binary, item-file and text writers encode Type and Coordinate
 * alike: an object with a static id is written by that id, any other is written inline the first
 * time and only by a hash after that, so shared and cyclic references come back as one instance.
 * The binary, pack and item-file readers register a new nested object before filling it for the
 * same reason. The static constructor builds the reader table the field-tagged reader looks fields
 * up in. Callers of the buffer-based deserialize methods must have consumed the leading class-name
 * string first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
	/// <summary>
	/// Three data fields plus bookkeeping for the pack, hash and static-id reference schemes; Type
	/// and Coordinate are references that may be shared with other objects or with ClassCreator's
	/// static tables.
	/// </summary>
	public class BaseRoom : IPackable, IClonable
	{
		/// <summary>
		/// Called with each instance built by the parameterless constructor, which the unpack and
		/// deserialize factories use; the copy constructor does not raise it.
		/// </summary>
		public static Action<BaseRoom> OnObjectCreated;
		
		/// <summary>
		/// Index this object received in the pack list during the pass identified by Pack_ID;
		/// UnPack also restores it from the "Pack_Num" entry.
		/// </summary>
		public int Pack_Num;

		/// <summary>
		/// Id of the last Pack pass that wrote this object; when it equals the current pass id,
		/// Pack returns a back-reference instead of adding a second entry.
		/// </summary>
		public long Pack_ID;

        public BaseRoom PrototypeObject;

		/// <summary>
		/// Returned by Static_ObjectID; when non-zero and present in ClassCreator.StaticObjects,
		/// Pack writes only a reference to this object. Deserialize sets it on static loads.
		/// </summary>
		public long BaseRoom_ObjectID;
	
		/// <summary>
		/// Field readers for the field-tagged format, each stored under two keys so
		/// DeserializeFieldVersionSafe can match a field by its id hash or, failing that, by its
		/// name-and-type hash.
		/// </summary>
		private static Dictionary<string, DReadBaseRoomField> ReadField;

		static BaseRoom()
		{
			ReadField = new Dictionary<string, DReadBaseRoomField>();
			// Reads a Type reference: -1 is null, -2 is followed by an Int64 static id looked up
			// in ClassCreator.StaticObjects (null when zero or absent), a hash already seen in
			// this read reuses that instance, and any other hash is followed by a class name and a
			// nested field-tagged record.
			ReadField[Utils.GetHash("Type", "RoomType")] = ReadField[Utils.GetHash(536144735723770943L, 3418044502366185546L)] = (GBufferReader br, BaseRoom obj) => {
				int hash_type;
				hash_type = br.ReadInt32();
                if (hash_type == -1)
                {
                    obj.Type = null;
                }
                else if (hash_type == -2)
                {
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    {
                        obj.Type = (RoomType)ClassCreator.StaticObjects[static_id];
                    }
                    else
                        obj.Type = null;
                }
                else if (br.ContainReadObject(hash_type))
					obj.Type = (RoomType)br.GetReadObject(hash_type);
				else
				{
					obj.Type = ClassCreator.Create(br.ReadString()) as RoomType;
					if (obj.Type != null)
					{
						// Registered before its fields are read so a reference back to it from
						// inside the nested record resolves to this same instance.
						br.AddToReadObject(hash_type, obj.Type);
						obj.Type.DeserializeBinVersionSafe(br);
					}
				}
			};
			// The level is a bare Int32 with no reference marker in front of it.
			ReadField[Utils.GetHash("UpgradeLevel", "int")] = ReadField[Utils.GetHash(2265527064893512041L, 1L)] = (GBufferReader br, BaseRoom obj) => {
				obj.UpgradeLevel = br.ReadInt32();
			};
			// Same reference encoding and resolution order as the Type reader, applied to
			// Coordinate.
			ReadField[Utils.GetHash("Coordinate", "DoubleInt")] = ReadField[Utils.GetHash(7470297957699726539L, 6317377258365694582L)] = (GBufferReader br, BaseRoom obj) => {
				int hash_type;
				hash_type = br.ReadInt32();
                if (hash_type == -1)
                {
                    obj.Coordinate = null;
                }
				else if (hash_type == -2)
                {
                    long static_id = br.ReadInt64();
                    if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    {
                        obj.Coordinate = (DoubleInt)ClassCreator.StaticObjects[static_id];
                    }
                    else
                        obj.Coordinate = null;
                }
                else 
					if (br.ContainReadObject(hash_type))
					obj.Coordinate = (DoubleInt)br.GetReadObject(hash_type);
				else
				{
					obj.Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
					if (obj.Coordinate != null)
					{
						br.AddToReadObject(hash_type, obj.Coordinate);
						obj.Coordinate.DeserializeBinVersionSafe(br);
					}
				}
			};
		}

        #region Class Fields

		public RoomType Type;

		public int UpgradeLevel;

		public DoubleInt Coordinate;

		#endregion
		#region Methods

		/// <summary>
		/// Returns the first RoomActions entry whose Asset equals the given asset, or null when
		/// none matches; Type must be set.
		/// </summary>
		public RoomActionCost GetActionCost(Asset asset)
		{
			return Type.RoomActions.Find(cost => (cost.Asset == asset));
		}
		#endregion        

        public virtual string EditorObjectName { get; set; }

        /// <summary>
        /// Key the copy constructor and the binary writers test to decide whether an object is
        /// referenced rather than copied or written inline.
        /// </summary>
        public virtual long Static_ObjectID
        {
            get
            {
                return BaseRoom_ObjectID;
            }
        }

        /// <summary>
        /// Per-object number used as the reference key in both binary formats. The copy constructor
        /// does not assign it, so the getter fills it from ClassCreator.NewHash on first use while
        /// it is still zero.
        /// </summary>
        int hashID;
        public int HashID
        {
            get
            {
                if (hashID == 0)
                {
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }
                return hashID;
            }
        }
        /// <summary>
        /// Signature of ReadField entries: read one field's value from the buffer into the given
        /// object.
        /// </summary>
        private delegate void DReadBaseRoomField(GBufferReader br, BaseRoom obj);
		
        /// <summary>
        /// Assigns a fresh hash, then reports the new object through OnObjectCreated when a handler
        /// is attached.
        /// </summary>
        public BaseRoom()
        {
            hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
        }

		public virtual void GetFieldList(List<object> list, bool goInDeep=false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~BaseRoom()
        {
        }

        

        /// <summary>
        /// Shallow copy: Type and Coordinate end up shared with the source rather than duplicated;
        /// a null source leaves this object unchanged.
        /// </summary>
        public void CopyFrom(BaseRoom obj)
        {
			if (obj == null)
			{
				return;
			}
            Type = obj.Type;
            UpgradeLevel = obj.UpgradeLevel;
            Coordinate = obj.Coordinate;
        }

		/// <summary>
		/// Keeps references to nested objects registered in ClassCreator.StaticObjects and builds
		/// new copies of all others, so editing the copy's own Type or Coordinate does not touch
		/// the source's. It does not chain to the parameterless constructor, so OnObjectCreated is
		/// not raised and the hash is assigned later by HashID.
		/// </summary>
		public BaseRoom(BaseRoom obj)
        {
			if (obj == null)
			{
				return;
			}
			if (obj.Type!=null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
				{
					Type = obj.Type;
				}
				else
				{
					Type = new RoomType(obj.Type);
				}
			}
			else
				Type=null;
            UpgradeLevel = obj.UpgradeLevel;
			if (obj.Coordinate != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Coordinate.Static_ObjectID))
				{
					Coordinate = obj.Coordinate;
				}
				else
				{
					Coordinate = new DoubleInt(obj.Coordinate);
				}
			}
			else
				Coordinate=null;
        }
        /// <summary>
        /// Resets the level to zero and clears both nested objects in place, which also affects any
        /// other object sharing them; both references must be non-null.
        /// </summary>
        public virtual void Clear()
        {
            Type.Clear();
            UpgradeLevel = 0;
            Coordinate.Clear();
        }
        #region "Clone"
        #region IClonable Members
        /// <summary>
        /// Goes through the copy constructor, so static nested objects stay shared and the rest are
        /// copied.
        /// </summary>
        public BaseRoom Clone()
        {
            return new BaseRoom(this);
        }

        public object CloneObject()
        {
            return new BaseRoom(this);
        }
        #endregion
        #endregion // Clone

        #region Pack
        /// <summary>
        /// Starts a new pack pass with a fresh id, so objects packed in earlier passes are written
        /// again instead of being treated as back-references.
        /// </summary>
        public virtual List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Appends this object's dictionary to packList and returns the reference string
        /// "ClassName#number" a parent stores in its own entry. For example, a plain BaseRoom
        /// landing at number 3 with level 0 and no Coordinate gets an entry of Pack_Num 3 plus the
        /// Type reference, no UpgradeLevel key, and returns "BaseRoom#3".
        /// </summary>
        public virtual object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string tn = GetType().Name;
            // Static objects are never added to the list; the id alone lets UnPack find them
            // again.
            if (Static_ObjectID!=0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return tn + "#" + Static_ObjectID;
            }
			// Already written in this pass: the earlier number is returned, which keeps shared
			// references from being duplicated and stops cycles from recursing.
			if (Pack_ID == packID)
			{
				return tn + "#" + Pack_Num;
			}
			Dictionary<string, object> item = new Dictionary<string, object>();
			// cnum is the number Global.AddItem gives the new entry; it becomes both Pack_Num and
			// the suffix of the returned reference.
			int cnum = Global.AddItem(packList, item);

			// Pass id and number are recorded before the children are packed, so a child that
			// leads back here gets the back-reference above.
			Pack_ID = packID;
			Pack_Num = cnum;

			item["Pack_Num"] = cnum;
			if (Type != null)
				item["Type"] = Type.Pack(packList, packID);
			// A zero level and null references are left out of the entry; UnPack then keeps a new
			// object's defaults, which are those same values.
			if (UpgradeLevel != 0)
				item["UpgradeLevel"] = UpgradeLevel;
			if (Coordinate != null)
				item["Coordinate"] = Coordinate.Pack(packList, packID);

			return tn + "#" + cnum;
		}

        /// <summary>
        /// Rebuilds the graph starting from the entry at index 0; a null or empty list, or a null
        /// first entry, gives null.
        /// </summary>
        public static BaseRoom UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (BaseRoom)UnPack(packList, 0, objList);
            }
            else
                return null;
        }
		/// <summary>
		/// An id with any of its upper 32 bits set is a static id looked up in
		/// ClassCreator.StaticObjects; any other is an index into packList. Instances already built
		/// in this call come from objList; an unknown static id or an index past the end of the
		/// list gives null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if ((id >> 32) != 0)
			{
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
			else
			{
				int cid = (int)id;
				object o;
				if (objList.TryGetValue(cid, out o))
				{
					return o;
				}
				else if (cid < packList.Count)
				{
					Dictionary<string, object> item = packList[cid];
					BaseRoom res = new BaseRoom();
					// Stored before the children are read so a child referring back to this index
					// gets this instance.
					objList[cid] = res;

					if (item.TryGetValue("Pack_Num", out o))
						res.Pack_Num = Convert.ToInt32(o);
					if (item.TryGetValue("Type", out o))
						res.Type = (RoomType)ClassCreator.UnPack(o, packList, objList);
					if (item.TryGetValue("UpgradeLevel", out o))
						res.UpgradeLevel = Convert.ToInt32(o);
					if (item.TryGetValue("Coordinate", out o))
						res.Coordinate = (DoubleInt)ClassCreator.UnPack(o, packList, objList);
					return res;
				}
			}

			return null;
		}
		#endregion // Pack

		#region Serialize Methods

        #region Serialize Default
        /// <summary>
        /// Writes the untagged form, which only DeserializeBin with the same field order can read
        /// back.
        /// </summary>
        public virtual void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public virtual void SerializeToBinFileZip(string fileName)
        {
            // Compresses the bytes of SerializeBin with Utils.CompressData;
            // DeserializeFromBinFileZip reverses it.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public virtual byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public virtual byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }


        /// <summary>
        /// Writes the class name, then Type as a reference, the level as Int32, then Coordinate as
        /// a reference. A reference is -1 for null, -2 plus the Int64 static id for an object with
        /// a non-zero static id, or the object's HashID followed by the object itself the first
        /// time that hash reaches this writer.
        /// </summary>
        public virtual void SerializeBin(GBufferWriter bw)
		{
            bw.Write("BaseRoom");
            int objField;

			if (Type == null)
				bw.Write(-1);
            else
                if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
                {
                objField = Type.HashID;
				bw.Write(objField);
				// Later occurrences of the same object write only the hash, which DeserializeBin
				// maps back to the instance it already built.
				if (!bw.ContainSavedObject(objField))
				{
					bw.AddToSaveObject(objField);
					Type.SerializeBin(bw);
				}
			}
            bw.Write(UpgradeLevel);
			if (Coordinate == null)
				bw.Write(-1);
            else
                if (Coordinate.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Coordinate.Static_ObjectID);
            }
            else
                {
                objField = Coordinate.HashID;
				bw.Write(objField);
				if (!bw.ContainSavedObject(objField))
				{
					bw.AddToSaveObject(objField);
					Coordinate.SerializeBin(bw);
				}
			}

		}

        #endregion

        #region Serialize VersionSafe
        public virtual void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public virtual void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public virtual byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public virtual byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the class name, the field count 3, then one block per field: the field id hash,
        /// the name-and-type hash, an Int32 end position, and the value in the same reference
        /// encoding as SerializeBin, with nested objects also written field-tagged.
        /// </summary>
        public virtual void SerializeBinVersionSafe(GBufferWriter bw)
        {
            int objField;
            
            bw.Write("BaseRoom");
            // Fields number
            bw.Write(3);
            //Field begin
            bw.Write(Utils.GetHash(536144735723770943L, 3418044502366185546L));
            //Name: Type
            bw.Write(Utils.GetHash("Type", "RoomType"));
            //Field size write pos:
            int szPos = bw.Position;
            // Placeholder for the block's end position; once the value is written it is
            // overwritten so a reader that does not know the field can jump past it.
            bw.Write(szPos);

            if (Type == null)
                bw.Write(-1);
            else
                if (Type.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Type.Static_ObjectID);
            }
            else
                {
                objField = Type.HashID;
                bw.Write(objField);
                if (!bw.ContainSavedObject(objField))
                {
                    bw.AddToSaveObject(objField);
                    Type.SerializeBinVersionSafe(bw);
                }
            }
            //End field
            int newPos = bw.Position;
            // Patches the placeholder with the absolute end position, which the reader assigns
            // straight to its Position, then returns to the end so the next field follows.
            bw.Position = szPos;
            bw.Write(newPos);
            bw.Position = newPos;

            //Field begin
            bw.Write(Utils.GetHash(2265527064893512041L, 1L));
            //Name: UpgradeLevel
            bw.Write(Utils.GetHash("UpgradeLevel", "int"));
            //Field size write pos:
            szPos = bw.Position;
            bw.Write(szPos);

            bw.Write(UpgradeLevel);
            //End field
            newPos = bw.Position;
            // For example, with the placeholder at 40 and the 4-byte level written at 44, newPos
            // is 48: 48 is written at 40 and writing resumes at 48.
            bw.Position = szPos;
            bw.Write(newPos);
            bw.Position = newPos;

            //Field begin
            bw.Write(Utils.GetHash(7470297957699726539L, 6317377258365694582L));
            //Name: Coordinate
            bw.Write(Utils.GetHash("Coordinate", "DoubleInt"));
            //Field size write pos:
            szPos = bw.Position;
            bw.Write(szPos);

            if (Coordinate == null)
                bw.Write(-1);
            else
                if (Coordinate.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(Coordinate.Static_ObjectID);
            }
            else
                {
                objField = Coordinate.HashID;
                bw.Write(objField);
                if (!bw.ContainSavedObject(objField))
                {
                    bw.AddToSaveObject(objField);
                    Coordinate.SerializeBinVersionSafe(bw);
                }
            }
            //End field
            newPos = bw.Position;
            bw.Position = szPos;
            bw.Write(newPos);
            bw.Position = newPos;
        }
        #endregion

        #region Deserialize Default
        /// <summary>
        /// Load data from file.
        /// </summary>
        /// <param name="fileName">
        /// File name.
        /// </param>
        public virtual void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and the object is left unchanged.
            if (File.Exists(fileName))
            {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Load data from zip file.
        /// </summary>
        /// <param name="fileName">
        /// File name.
        /// </param>
        public virtual void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                this.DeserializeBinZip(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Deserialize object from byte array.
        /// </summary>
        /// <param name="data">Serialized data.</param>
        public virtual void DeserializeBin(byte[] data)
        {
            // The leading class-name string is read and dropped, because
            // DeserializeBin(GBufferReader) starts at the first field.
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// Deserialize object from byte array with decompress.
        /// </summary>
        /// <param name="data">Serialized data.</param>
        public virtual void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }

        /// <summary>
        /// Deserialize object from a memory buffer.
        /// </summary>
        /// <param name="br">Memory buffer.</param>
        public virtual void DeserializeBin(GBufferReader br)
		{
			// Values are taken purely by position, so the stream must follow SerializeBin's order:
			// Type reference, level, Coordinate reference.
			int hash_type = 0;
            hash_type = br.ReadInt32();
            if (hash_type == -1)
            {
                Type = null;
            }
            else if (hash_type == -2)
            {
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    Type = (RoomType)ClassCreator.StaticObjects[static_id];
                }
                else
                    Type = null;
            }
            else if (br.ContainReadObject(hash_type))
				Type = (RoomType)br.GetReadObject(hash_type);
			else
			{
				// Otherwise the nested object's class name follows; it is created through
				// ClassCreator and registered before its own fields are read. A name that does not
				// yield a RoomType leaves Type null.
				Type = ClassCreator.Create(br.ReadString()) as RoomType;
				if (Type != null)
				{
					br.AddToReadObject(hash_type, Type);
					Type.DeserializeBin(br);
				}
			}
            // The level sits between the two references with no marker.
            UpgradeLevel = br.ReadInt32();
			hash_type = br.ReadInt32();
            if (hash_type == -1)
            {
                Coordinate = null;
            }
			else if (hash_type == -2)
            {
                long static_id = br.ReadInt64();
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                {
                    Coordinate = (DoubleInt)ClassCreator.StaticObjects[static_id];
                }
                else
                    Coordinate = null;
            }
            else if (br.ContainReadObject(hash_type))
				Coordinate = (DoubleInt)br.GetReadObject(hash_type);
			else
			{
				Coordinate = ClassCreator.Create(br.ReadString()) as DoubleInt;
				if (Coordinate != null)
				{
					br.AddToReadObject(hash_type, Coordinate);
					Coordinate.DeserializeBin(br);
				}
			}
		}

        #endregion

        #region Deserialize VersionSafe
        /// <summary>
        /// Builds a new object from a plain-binary buffer after skipping its class name.
        /// </summary>
        public static BaseRoom DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return BaseRoom.DeserializeObject(br);
            }
        }
        /// <summary>
        /// Expects the reader to be positioned just past the class name.
        /// </summary>
        public static BaseRoom DeserializeObject(GBufferReader br)
        {
            BaseRoom o = new BaseRoom();
            o.DeserializeBin(br);
            return o;
        }

        /// <summary>
        /// Reads the field count and then that many tagged fields. Any exception stops the loop, is
        /// recorded through Error.AddError and makes the result false; fields read before it keep
        /// their new values.
        /// </summary>
        public virtual bool DeserializeBinVersionSafe(GBufferReader br)
        {
			bool res = true;
            try
            {
                int fcount = br.ReadInt32();
                for (int fnum = 0; fnum < fcount; fnum++)
                {
                    DeserializeFieldVersionSafe(br);
				}
            }
            catch (Exception err)
            {
				res = false;
                Error.AddError(err.Message);
            }
			return res;
        }

        /// <summary>
        /// Reads a field's id hash, name-and-type hash and end position, then runs the reader
        /// stored under the id hash, else the one under the name hash. A field known by neither is
        /// logged and skipped by jumping to its end position, so a stream with extra fields still
        /// loads.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string idHash;
            string fieldType;
            int postn;
            idHash = br.ReadString();
            fieldType = br.ReadString();
            postn = br.ReadInt32();
            if (ReadField.ContainsKey(idHash))
                ReadField[idHash](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID BaseRoom." + fieldType + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(fieldType))
                    ReadField[fieldType](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName BaseRoom." + fieldType + " not found. Goto next field.");
                    br.Position = postn;
                }
            }
        }

        /// <summary>
        /// Load data from file with decompress.
        /// </summary>
        /// <param name="fileName">
        /// File name.
        /// </param>
        public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // The whole file is decompressed in memory before parsing; a missing file is ignored.
            if (File.Exists(fileName))
            {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Load data from file.
        /// </summary>
        /// <param name="fileName">
        /// File name.
        /// </param>
        public virtual void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Deserialize object from byte array.
        /// </summary>
        /// <param name="data">Serialized data.</param>
        public virtual void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                // Drops the class name that SerializeBinVersionSafe writes first.
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Deserialize object from byte array with decompress.
        /// </summary>
        /// <param name="data">Serialized data.</param>
        public virtual void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Creates a new object and fills it from a field-tagged buffer; a read error is only
        /// logged, so the result may be partly filled.
        /// </summary>
        public static BaseRoom DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return BaseRoom.DeserializeObjectVersionSafe(br);
            }
        }
        public static BaseRoom DeserializeObjectVersionSafe(GBufferReader br)
        {
            BaseRoom o = new BaseRoom();
            o.DeserializeBinVersionSafe(br);
            return o;
        }
        #endregion
        #endregion

		#region Binary file methods
		
		/// <summary>
		/// Adds to pc the number of items Save writes, using pc.ObjSet so each non-static nested
		/// object's contents are counted once. For example, a static Type, level 2 and null
		/// Coordinate give two MaxValue increments and two IncMax(1) calls, matching the opening
		/// item, two property items and closing item Save writes.
		/// </summary>
		public virtual void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Type!=null)
			{
				if (Type.RoomType_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
					if (!pc.ObjSet.Contains(Type.GetHashCode()))
				{
					pc.ObjSet.Add(Type.GetHashCode());
					Type.CalcMaxSize(pc);
				}
				else 
				{
					pc.IncMax(1);
				}
			}
			if (UpgradeLevel!=0)
			{
				pc.IncMax(1);
			}
			if (Coordinate!=null)
			{
				if (Coordinate.DoubleInt_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
					if (!pc.ObjSet.Contains(Coordinate.GetHashCode()))
				{
					pc.ObjSet.Add(Coordinate.GetHashCode());
					Coordinate.CalcMaxSize(pc);
				}
				else 
				{
					pc.IncMax(1);
				}
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Counts expected items first when a tracker is given, builds the whole file in memory,
		/// then writes it in one call; the root goes under this class's fixed id with its hash code
		/// as hash.
		/// </summary>
		public virtual void Save(string fileName, ProgressCalc prg = null)
        {
			if (prg!=null)
				CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "BaseRoom", "4F6F556779036B41", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		/// <summary>
		/// Same as Save, but the saver is given the file name and writes the file itself.
		/// </summary>
		public virtual void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "BaseRoom", "4F6F556779036B41", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an opening 'O' item, an item or nested block per set field, and a closing 'E'
		/// item with objID; an empty objID gives an opening item without class or field ids. A
		/// nested object with a static id becomes a 'P' item with StaticID; otherwise it is saved
		/// in full the first time its GetHashCode enters fs.ObjSet, and afterwards only as a 'P'
		/// item with that hash.
		/// </summary>
		public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			if (objID != "")
			{
				fs.Write( new FSItem('O')
				{
					Name = objName,
					FieldType = "Class",
					ClassID = "4F6F556779036B41",
					FieldID = objID,
					KeyValue = key,
					Hash = objHash
				});
			}
			else
			{
				fs.Write( new FSItem('O')
				{
					Name = objName,
					KeyValue = key,
					Hash = objHash
				});
			}
			if (Type!=null)
			{
				if (Type.RoomType_ObjectID != 0)
				{
					fs.Write( new FSItem('P')
					{
						Name = "Type",
						ClassID = "2F6F555D8603684A",
						FieldType = "Class",
						FieldID = "0770C4CBE902D43F",
						StaticID = Type.RoomType_ObjectID.ToString()
					});
				}
				else
				if (!fs.ObjSet.Contains(Type.GetHashCode()))
				{
					fs.ObjSet.Add(Type.GetHashCode());
					Type.Save(fs, "Type", "0770C4CBE902D43F", ((uint)Type.GetHashCode()).ToString());
				}
				else
				{
					fs.Write( new FSItem('P')
					{
						Name = "Type",
						Hash = ((uint)Type.GetHashCode()).ToString(),
						ClassID = "2F6F555D8603684A",
						FieldType = "Class",
						FieldID = "0770C4CBE902D43F"
					});
				}
			}
			// A zero level is not written, so Load only meets this field for non-zero values.
			if (UpgradeLevel!=0)
			{
				fs.Write( new FSItem('P')
				{
					Name = "UpgradeLevel",
					FieldType = "Int",
					FieldID = "1F70C4DCBC02D969",
					Value = UpgradeLevel.ToString()
				});
			}
			if (Coordinate!=null)
			{
				if (Coordinate.DoubleInt_ObjectID != 0)
				{
					fs.Write( new FSItem('P')
					{
						Name = "Coordinate",
						ClassID = "57ABD5254504B276",
						FieldType = "Class",
						FieldID = "67ABD469C704ACCB",
						StaticID = Coordinate.DoubleInt_ObjectID.ToString()
					});
				}
				else
				if (!fs.ObjSet.Contains(Coordinate.GetHashCode()))
				{
					fs.ObjSet.Add(Coordinate.GetHashCode());
					Coordinate.Save(fs, "Coordinate", "67ABD469C704ACCB", ((uint)Coordinate.GetHashCode()).ToString());
				}
				else
				{
					fs.Write( new FSItem('P')
					{
						Name = "Coordinate",
						Hash = ((uint)Coordinate.GetHashCode()).ToString(),
						ClassID = "57ABD5254504B276",
						FieldType = "Class",
						FieldID = "67ABD469C704ACCB"
					});
				}
			}
			// Load returns on the first 'E' item it reads, so this item closes this object's
			// block.
			fs.Write( new FSItem('E')
			{
				Name = objName,
				FieldID = objID
			});
		}
		/// <summary>
		/// Reads the whole file into memory; a missing file leaves the object unchanged.
		/// </summary>
		public virtual void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		public virtual void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Reads items until an 'E' item or end of input and dispatches on FieldID. A nested
		/// object's items are consumed by that object's own Load, so the first 'E' seen here
		/// belongs to this object. Items with an unknown FieldID are passed over one at a time.
		/// </summary>
		public virtual void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsi = sr.Read();
				if (fsi.Mode == 'E')
				{
					return;
				}
				switch (fsi.FieldID)
				{
          case "0770C4CBE902D43F": // Type
          {
            FSItem item = fsi;
            if (fsi.FieldType == "Class" && fsi.ClassID == "2F6F555D8603684A") 
            {
              if (item.Mode == 'E' && item.FieldID == "0770C4CBE902D43F")
                continue;
              long id = 0;
              uint h = 0;
              RoomType obj = null;
              if (!string.IsNullOrEmpty(item.StaticID))
              {
              	if (item.StaticID != "0")
                  	long.TryParse(item.StaticID, out id);
              }
              // Resolution order: a non-zero static id in the static table, then a non-zero hash
              // already loaded from this file, then, for an opening item, a new object read from
              // the items that follow. A 'P' item whose hash is not yet known leaves Type null.
              if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
              {
                obj = (RoomType)ClassCreator.StaticObjects[id];
              }
              else
              {
                if (!string.IsNullOrEmpty(item.Hash))
                {
                  if (item.Hash != "0")
                    uint.TryParse(item.Hash, out h);
                }
                if (h != 0 && sr.Exists(h))
                  obj = (RoomType)sr.Objects[h];
                else if (item.Mode!='P')
                {
                  obj = new RoomType();
                  // Registered under its hash before loading, so later 'P' items with that hash,
                  // including ones inside its own block, resolve to this instance.
                  if (h != 0)
                    sr.Objects[h] = obj;
                  obj.Load(sr);
                }
              }

              Type = obj;
              continue;
            }
            // Given the first test, this holds only when the item is this field's own end marker,
            // which is then passed over.
            if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "0770C4CBE902D43F")))
            {
              continue;
            }
            // The type or class id did not match, so items are skipped up to the end marker
            // carrying this FieldID or the end of input.
            do 
            {
              item = sr.Read();
              if (item.Mode == 'E' && item.FieldID == "0770C4CBE902D43F")
              {
                break;
              }
            }
            while (!sr.EndFile);
            break;
          }

          case "1F70C4DCBC02D969": // UpgradeLevel
          {
            FSItem item = fsi;
            if (fsi.FieldType == "Int") 
            {
              if (item.Mode == 'E' && item.FieldID == "1F70C4DCBC02D969")
                continue;
              // Reads back the value Save wrote with ToString.
              UpgradeLevel = item.AsInt();
              continue;
            }
            if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "1F70C4DCBC02D969")))
            {
              continue;
            }
            do 
            {
              item = sr.Read();
              if (item.Mode == 'E' && item.FieldID == "1F70C4DCBC02D969")
              {
                break;
              }
            }
            while (!sr.EndFile);
            break;
          }

          case "67ABD469C704ACCB": // Coordinate
          {
            FSItem item = fsi;
            // Same resolution as the Type case, checked against DoubleInt's class id.
            if (fsi.FieldType == "Class" && fsi.ClassID == "57ABD5254504B276") 
            {
              if (item.Mode == 'E' && item.FieldID == "67ABD469C704ACCB")
                continue;
              long id = 0;
              uint h = 0;
              DoubleInt obj = null;
              if (!string.IsNullOrEmpty(item.StaticID))
              {
              	if (item.StaticID != "0")
                  	long.TryParse(item.StaticID, out id);
              }
              if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
              {
                obj = (DoubleInt)ClassCreator.StaticObjects[id];
              }
              else
              {
                if (!string.IsNullOrEmpty(item.Hash))
                {
                  if (item.Hash != "0")
                    uint.TryParse(item.Hash, out h);
                }
                if (h != 0 && sr.Exists(h))
                  obj = (DoubleInt)sr.Objects[h];
                else if (item.Mode!='P')
                {
                  obj = new DoubleInt();
                  if (h != 0)
                    sr.Objects[h] = obj;
                  obj.Load(sr);
                }
              }

              Coordinate = obj;
              continue;
            }
            if (item.Mode == 'E' && (item.Mode != 'E' || !(item.FieldID != "67ABD469C704ACCB")))
            {
              continue;
            }
            do 
            {
              item = sr.Read();
              if (item.Mode == 'E' && item.FieldID == "67ABD469C704ACCB")
              {
                break;
              }
            }
            while (!sr.EndFile);
            break;
          }

					default:
						break;
				}
			}
		}

		#endregion
		#region Mod Methods
		
		/// <summary>
		/// Parses the text, applies the "BaseRoom" object as a mod when it has fields, and frees
		/// the parsed root in every case; exceptions reach the caller.
		/// </summary>
		public virtual void LoadMod(string data)
		{
			using (GStringReader gsr = new GStringReader(data))
			{
				if (gsr.RootObject != null)
				{
					ReadItem sr = gsr.RootObject.ReadObject("BaseRoom");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							LoadMod(sr);
						}
					}
					catch (Exception err)
					{
						throw err;
					}
					finally
					{
						gsr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Overlays only the entries present. A reference with "ValueID" is replaced by the
		/// matching object in ClassCreator.AllStaticObjects, or kept when that id is zero or
		/// unknown; a reference without it edits the current nested object in place, which must
		/// exist. Missing entries leave fields as they are.
		/// </summary>
		public virtual void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;

			Int64 id = 0;
			ReadItem rsr = null;

			if (sr.Exists("Type"))
			{
				rsr = sr.ReadObject("Type");
				if (rsr != null)
				{
					if (rsr.Exists("ValueID"))
					{
						id = rsr.ReadInt64("ValueID");
						if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
						{
							Type = (RoomType)ClassCreator.AllStaticObjects[id];
						}
					}
					else
					{
						Type.LoadMod(rsr);
					}
				}
			}
			if (sr.Exists("UpgradeLevel"))
			{
				UpgradeLevel = sr.ReadInt32("UpgradeLevel");
			}
			if (sr.Exists("Coordinate"))
			{
				rsr = sr.ReadObject("Coordinate");
				if (rsr != null)
				{
					if (rsr.Exists("ValueID"))
					{
						id = rsr.ReadInt64("ValueID");
						if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
						{
							Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[id];
						}
					}
					else
					{
						Coordinate.LoadMod(rsr);
					}
				}
			}
		}
		
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but applies InitMod.
		/// </summary>
		public virtual void InitMod(string data)
		{
			using (GStringReader gsr = new GStringReader(data))
			{
				if (gsr.RootObject != null)
				{
					ReadItem sr = gsr.RootObject.ReadObject("BaseRoom");
					try
					{
						if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							InitMod(sr);
						}
					}
					catch (Exception err)
					{
						throw err;
					}
					finally
					{
						gsr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Sets only the static references given by "ValueID"; nested edits and UpgradeLevel are
		/// not applied, unlike LoadMod.
		/// </summary>
		public virtual void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;

			Int64 id = 0;
			ReadItem rsr = null;

			if (sr.Exists("Type"))
			{
				rsr = sr.ReadObject("Type");
				if (rsr != null && rsr.Exists("ValueID"))
				{
					id = rsr.ReadInt64("ValueID");
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
					{
						Type = (RoomType)ClassCreator.AllStaticObjects[id];
					}
				}
			}
			if (sr.Exists("Coordinate"))
			{
				rsr = sr.ReadObject("Coordinate");
				if (rsr != null && rsr.Exists("ValueID"))
				{
					id = rsr.ReadInt64("ValueID");
					if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
					{
						Coordinate = (DoubleInt)ClassCreator.AllStaticObjects[id];
					}
				}
			}
		}
	#endregion


        #region Methods
        /// <summary>
        /// An empty tag name means "BaseRoom"; the text is produced by the overload below.
        /// </summary>
        public virtual string Serialize(string tag_name)
        {
			if (tag_name == "")
				tag_name = "BaseRoom";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
		/// <summary>
		/// Writes the fixed ClassID that Deserialize checks, then each reference as an ObjectID for
		/// static objects, or as a Hash followed by the nested object the first time its
		/// GetHashCode reaches sw.ObjSet. UpgradeLevel is always written, zero included.
		/// </summary>
		public virtual void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "BaseRoom";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);

				sw.WriteField("ClassID", 5723887554311449409L);
			if (Type != null)
			{
				if(Type.RoomType_ObjectID!=0)
				{
					sw.WriteField("Type.ObjectID", Type.RoomType_ObjectID);
				}
				else
				{
					sw.WriteField("Type.Hash", Type.GetHashCode());
					if (!sw.ObjSet.Contains(Type.GetHashCode()))
					{
						Type.Serialize(sw, "Type");
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}
			sw.WriteField("UpgradeLevel", UpgradeLevel);
			if (Coordinate != null)
			{
				if(Coordinate.DoubleInt_ObjectID!=0)
				{
					sw.WriteField("Coordinate.ObjectID", Coordinate.DoubleInt_ObjectID);
				}
				else
				{
					sw.WriteField("Coordinate.Hash", Coordinate.GetHashCode());
					if (!sw.ObjSet.Contains(Coordinate.GetHashCode()))
					{
						Coordinate.Serialize(sw, "Coordinate");
						sw.ObjSet.Add(Coordinate.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}

        /// <summary>
        /// Returns null when the text has no root or the tag has no fields. When the tag exists but
        /// its ClassID differs, a new object with default fields is returned without reading it.
        /// </summary>
        public static BaseRoom Deserialize(string data, string tag_name, bool isStatic=false)
        {
			if (tag_name == "")
				tag_name = "BaseRoom";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem ri = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
                        {
                            BaseRoom newObject = new BaseRoom();
                            if (ri.ReadInt64("ClassID")==5723887554311449409L)
                            {
                                newObject.Deserialize(ri, isStatic);
                            }
                            return newObject;
                        }
                    }
                    catch (Exception err)
                    {
                        throw err;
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
        /// Both references are set to null first, so entries missing from sr, or a null sr, leave
        /// them null. References resolve from ObjectID through ClassCreator.StaticObjects, or from
        /// Hash through the reader's object table; otherwise a nested object is read and then
        /// registered under its hash.
        /// </summary>
        public virtual void Deserialize(ReadItem sr, bool isStatic=false)
        {
                Type = null;
                Coordinate = null;
			if (sr != null)
			{ 
				int hash;
				Int64 id=0;
				if (sr.Exists("StaticObjectID")&& isStatic)
				{
					BaseRoom_ObjectID=sr.ReadInt64("StaticObjectID");
					if (BaseRoom_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(BaseRoom_ObjectID))
					{
						// The first object loaded under an id keeps the slot; a later one with the
						// same id is not registered.
						ClassCreator.AllStaticObjects[BaseRoom_ObjectID]=this;
					}
				}
				if (sr.Exists("Type.ObjectID"))
				{
					id = sr.ReadInt64("Type.ObjectID");
					if (id!= 0 && ClassCreator.StaticObjects.ContainsKey(id))
					{
						Type =(RoomType)ClassCreator.StaticObjects[id];
					}
				}
				else if (sr.Exists("Type")||sr.Exists("Type.Hash"))
				{
					// A hash of zero is neither looked up nor recorded, so the nested object is
					// read fresh.
					hash = sr.ReadInt32("Type.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Type = (RoomType)sr.StringReader.Objects[hash];
					}
					else
					{
						Type = new RoomType();
						ReadItem rsr = sr.ReadObject("Type");
						Type.Deserialize(rsr, isStatic);
						if (hash != 0)
						{
							sr.StringReader.Objects[hash] = Type;
						}
					}
				}
				// Read unconditionally, matching Serialize, which always writes it.
				UpgradeLevel = sr.ReadInt32("UpgradeLevel");
				if (sr.Exists("Coordinate.ObjectID"))
				{
					id = sr.ReadInt64("Coordinate.ObjectID");
					if (id!= 0 && ClassCreator.StaticObjects.ContainsKey(id))
					{
						Coordinate =(DoubleInt)ClassCreator.StaticObjects[id];
					}
				}
				else if (sr.Exists("Coordinate")||sr.Exists("Coordinate.Hash"))
				{
					hash = sr.ReadInt32("Coordinate.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
					{
						Coordinate = (DoubleInt)sr.StringReader.Objects[hash];
					}
					else
					{
						Coordinate = new DoubleInt();
						ReadItem rsr = sr.ReadObject("Coordinate");
						Coordinate.Deserialize(rsr, isStatic);
						if (hash != 0)
						{
							sr.StringReader.Objects[hash] = Coordinate;
						}
					}
				}
			}
        }
        #endregion
    }
}
