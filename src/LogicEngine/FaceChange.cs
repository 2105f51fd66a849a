namespace LogicEngine
{
	using System.Collections.Generic;
	using System.IO;
	using System;

	/// <summary>
	/// Замена глазок
	/// </summary>
	public class FaceChange : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Invoked with the new instance at the end of the parameterless constructor, so it fires
		/// for every object built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and
		/// the static Deserialize, all of which call new FaceChange(). The copy constructor does
		/// not chain to that constructor and does not raise it.
		/// </summary>
		public static Action<FaceChange> OnObjectCreated; // Evntent when object created

		/// <summary>
		/// Index of this object's entry in the list built by the pack pass whose id is stored in
		/// Pack_ID; it is meaningful only together with that id.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Id of the last pack pass that wrote this object. When Pack meets the same id again, it
		/// emits a back-reference token instead of a second entry, which also stops a cycle of
		/// references from recursing forever.
		/// </summary>
		public long Pack_ID;

		/// <summary>
		/// Backing value of Static_ObjectID. In this code it is set only by Deserialize when
		/// isStatic is true. A non-zero value that is registered in ClassCreator.StaticObjects
		/// makes Pack write a static reference instead of the object's fields.
		/// </summary>
		public long FaceChange_ObjectID;

		/// <summary>
		/// Signature of a per-field reader for the version-safe binary format: it consumes exactly
		/// one field's value from the reader and stores it on the given object.
		/// </summary>
		delegate void DReadFaceChangeField(GBufferReader br,FaceChange obj);
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Keys are the string
		/// hashes returned by Utils.GetHash, and each field appears under two keys, an id hash and
		/// a name hash, that map to the same delegate.
		/// </summary>
		static Dictionary<string,DReadFaceChangeField> ReadField = new Dictionary<string,DReadFaceChangeField>();


		/// <summary>
		/// Sub-object references are shared: Clear, CopyFrom and the copy constructor assign or
		/// drop the reference without changing the referenced object, so edits made through one
		/// owner are seen by every other owner.
		/// </summary>
		public clFaceGroup Group;
		public clColorType ColorType;
		public clColor Color;
		/// <summary>
		/// Every format writes this value, but Pack, Save and CalcMaxSize skip it when it is 0.
		/// UnPack then leaves the new object's default of 0.
		/// </summary>
		public int OffsetColor;
		public clFacePart FacePart;
		/// <summary>
		/// Like OffsetColor, this is omitted by Pack, Save and CalcMaxSize when it is false. The
		/// positional, version-safe and keyed-text writers always include it.
		/// </summary>
		public bool ClearFacePart;

		public override string ToString()
		{
			// Falls back to an empty string when EditorObjectName is null, so ToString never
			// returns null.
			return EditorObjectName??"";
		}

		public override string EditorObjectName{get;set;}
		/// <summary>
		/// Exposes FaceChange_ObjectID through the base-class property. Pack reads it to decide
		/// whether this object is emitted as a static reference.
		/// </summary>
		public override long Static_ObjectID
		{
			get{return FaceChange_ObjectID;}
		}
		

		#region " StandartFunctions "
        /// <summary>
        /// The base constructor runs first, then any OnObjectCreated handler receives the fully
        /// constructed base part. The null check means having no handler is allowed.
        /// </summary>
        public FaceChange() :base()
		{
			if (OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		
		/// <summary>
		/// Registers one reader delegate for each of the nine version-safe fields. Each delegate
		/// goes under both the hash of its name and type strings and the hash of its two numeric
		/// ids. SerializeBinVersionSafe writes these same two hashes before each field, so the
		/// pairs here must match the ones there exactly; otherwise the reader logs the field and
		/// skips it.
		/// </summary>
		static FaceChange()
		{
			// Scalar readers consume the value at the width the writer used: ID, Name and
			// Description as 64-bit values, OffsetColor as a 32-bit int and ClearFacePart as a
			// bool.
			ReadField[Utils.GetHash("ID","long")] =   ReadField[Utils.GetHash(3854986338613201393L,8L)] = delegate(GBufferReader br,FaceChange obj){obj.ID = br.ReadInt64();};
			ReadField[Utils.GetHash("Name","long")] =   ReadField[Utils.GetHash(8034326776488789977L,8L)] = delegate(GBufferReader br,FaceChange obj){obj.Name_TagID = br.ReadInt64();};
			ReadField[Utils.GetHash("Description","long")] =   ReadField[Utils.GetHash(1699941084605888104L,8L)] = delegate(GBufferReader br,FaceChange obj){obj.Description_TagID = br.ReadInt64();};
			// Object readers decode the reference marker. A value of -1 means null, -2 is followed
			// by a 64-bit static id, and any other value is a hash id. That hash id is either
			// already known to this reader or is followed by a class name and the sub-object's own
			// version-safe data.
			ReadField[Utils.GetHash("Group","clFaceGroup")] =   ReadField[Utils.GetHash(1086644989179574424L,3855971504962005847L)] = delegate(GBufferReader br,FaceChange obj){                    
				                        int hash_id = 0;
				                        hash_id = br.ReadInt32();

				                        if (hash_id == -1)
				                        {
				                            obj.Group = null;
				                        }
				                        else
				                        {
				                            if (hash_id == -2)
				                            {
				                                long staticObjectId = br.ReadInt64();
					                            // A zero id, or one not registered in
					                            // ClassCreator.StaticObjects, yields null instead of
					                            // an exception, so a stream that names an unloaded
					                            // static object still reads on.
					                            if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			                                    {
			                                        obj.Group = (clFaceGroup) ClassCreator.StaticObjects[staticObjectId];
			                                    }
                                            	else
				                                {
				                                    obj.Group = null;
				                                }
                                            }
											else 
                                            {
                                                // A repeated hash id means the same sub-object
                                                // appeared earlier in this stream; reusing the
                                                // instance keeps shared references shared after
                                                // loading.
                                                if (br.ContainReadObject(hash_id))
                                                {
                                                    obj.Group = (clFaceGroup) br.GetReadObject(hash_id);
                                                }
                                                else
                                                {
				                                    // The class name written by the sub-object's own
				                                    // serializer selects the concrete type. If
				                                    // ClassCreator.Create returns something that is not
				                                    // a clFaceGroup, the as-cast leaves Group null and
				                                    // no further data is read for it here.
				                                    obj.Group = ClassCreator.Create(br.ReadString()) as clFaceGroup;
				                                    if (obj.Group != null)
				                                    {
				                                        // Registered before its fields are read, so a
				                                        // reference back to this hash id from inside its own
				                                        // data resolves to the instance being filled.
				                                        br.AddToReadObject(hash_id, obj.Group);
                                                        obj.Group.DeserializeBinVersionSafe(br);
												    }
												}
											}
                                        
				                        }
			};
			// Same marker scheme as the Group reader, resolving to a clColorType.
			ReadField[Utils.GetHash("ColorType","clColorType")] =   ReadField[Utils.GetHash(2167572098514519563L,36920856341652507L)] = delegate(GBufferReader br,FaceChange obj){                    
				                        int hash_id = 0;
				                        hash_id = br.ReadInt32();

				                        if (hash_id == -1)
				                        {
				                            obj.ColorType = null;
				                        }
				                        else
				                        {
				                            if (hash_id == -2)
				                            {
				                                long staticObjectId = br.ReadInt64();
					                            if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			                                    {
			                                        obj.ColorType = (clColorType) ClassCreator.StaticObjects[staticObjectId];
			                                    }
                                            	else
				                                {
				                                    obj.ColorType = null;
				                                }
                                            }
											else 
                                            {
                                                if (br.ContainReadObject(hash_id))
                                                {
                                                    obj.ColorType = (clColorType) br.GetReadObject(hash_id);
                                                }
                                                else
                                                {
				                                    obj.ColorType = ClassCreator.Create(br.ReadString()) as clColorType;
				                                    if (obj.ColorType != null)
				                                    {
				                                        br.AddToReadObject(hash_id, obj.ColorType);
                                                        obj.ColorType.DeserializeBinVersionSafe(br);
												    }
												}
											}
                                        
				                        }
			};
			// Same marker scheme as the Group reader, resolving to a clColor.
			ReadField[Utils.GetHash("Color","clColor")] =   ReadField[Utils.GetHash(8580634843833023076L,4810734650869679639L)] = delegate(GBufferReader br,FaceChange obj){                    
				                        int hash_id = 0;
				                        hash_id = br.ReadInt32();

				                        if (hash_id == -1)
				                        {
				                            obj.Color = null;
				                        }
				                        else
				                        {
				                            if (hash_id == -2)
				                            {
				                                long staticObjectId = br.ReadInt64();
					                            if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			                                    {
			                                        obj.Color = (clColor) ClassCreator.StaticObjects[staticObjectId];
			                                    }
                                            	else
				                                {
				                                    obj.Color = null;
				                                }
                                            }
											else 
                                            {
                                                if (br.ContainReadObject(hash_id))
                                                {
                                                    obj.Color = (clColor) br.GetReadObject(hash_id);
                                                }
                                                else
                                                {
				                                    obj.Color = ClassCreator.Create(br.ReadString()) as clColor;
				                                    if (obj.Color != null)
				                                    {
				                                        br.AddToReadObject(hash_id, obj.Color);
                                                        obj.Color.DeserializeBinVersionSafe(br);
												    }
												}
											}
                                        
				                        }
			};
			// OffsetColor is read as a 32-bit int, matching the int that SerializeBinVersionSafe
			// writes for it.
			ReadField[Utils.GetHash("OffsetColor","int")] =   ReadField[Utils.GetHash(439636440713358786L,1L)] = delegate(GBufferReader br,FaceChange obj){obj.OffsetColor = br.ReadInt32();};
			// Same marker scheme as the Group reader, resolving to a clFacePart.
			ReadField[Utils.GetHash("FacePart","clFacePart")] =   ReadField[Utils.GetHash(3320430561390083698L,7638995191707756206L)] = delegate(GBufferReader br,FaceChange obj){                    
				                        int hash_id = 0;
				                        hash_id = br.ReadInt32();

				                        if (hash_id == -1)
				                        {
				                            obj.FacePart = null;
				                        }
				                        else
				                        {
				                            if (hash_id == -2)
				                            {
				                                long staticObjectId = br.ReadInt64();
					                            if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			                                    {
			                                        obj.FacePart = (clFacePart) ClassCreator.StaticObjects[staticObjectId];
			                                    }
                                            	else
				                                {
				                                    obj.FacePart = null;
				                                }
                                            }
											else 
                                            {
                                                if (br.ContainReadObject(hash_id))
                                                {
                                                    obj.FacePart = (clFacePart) br.GetReadObject(hash_id);
                                                }
                                                else
                                                {
				                                    obj.FacePart = ClassCreator.Create(br.ReadString()) as clFacePart;
				                                    if (obj.FacePart != null)
				                                    {
				                                        br.AddToReadObject(hash_id, obj.FacePart);
                                                        obj.FacePart.DeserializeBinVersionSafe(br);
												    }
												}
											}
                                        
				                        }
			};
			ReadField[Utils.GetHash("ClearFacePart","bool")] =   ReadField[Utils.GetHash(3896896297315201898L,3L)] = delegate(GBufferReader br,FaceChange obj){obj.ClearFacePart = br.ReadBool();};
		}

		/// <summary>
		/// Always passes false for goInDeep to the base, whatever the caller asked for.
		/// </summary>
		public override void GetFieldList(List<object> list,bool goInDeep = false)
		{
			base.GetFieldList(list,false);
		}

		/// <summary>
		/// Forwards goInDeep unchanged, unlike GetFieldList.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list,bool goInDeep = false)
		{
			base.GetAbilityFieldList(list,goInDeep);
		}

		~FaceChange()
		{
		}


		/// <summary>
		/// Overwrites ID and all six data fields with obj's values, sharing its sub-object
		/// references. Name_TagID, Description_TagID, FaceChange_ObjectID and the pack markers keep
		/// their current values. A null obj leaves this object untouched.
		/// </summary>
		public void CopyFrom(FaceChange obj)
		{
			if (obj == null) { return;}
			ID = obj.ID;
			Group = obj.Group;
			ColorType = obj.ColorType;
			Color = obj.Color;
			OffsetColor = obj.OffsetColor;
			FacePart = obj.FacePart;
			ClearFacePart = obj.ClearFacePart;
		}
		/// <summary>
		/// Copy constructor used by every clone method. The copy gets a fresh ID from Uin.NewUIN,
		/// the source's name and description tags and its scalar values. Each branch below assigns
		/// obj's own reference, whether or not that sub-object is registered as static, so
		/// sub-objects are shared, not duplicated. FaceChange_ObjectID stays 0. A null source
		/// leaves a default instance.
		/// </summary>
		public FaceChange(FaceChange obj)
		{
			if (obj == null) { return;}
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			if (obj.Group != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Group.Static_ObjectID))
				{
					Group = obj.Group;
				}
				else
				{
					Group = obj.Group;
				}
			}
			else
			{
				Group = null;
			}
			if (obj.ColorType != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.ColorType.Static_ObjectID))
				{
					ColorType = obj.ColorType;
				}
				else
				{
					ColorType = obj.ColorType;
				}
			}
			else
			{
				ColorType = null;
			}
			if (obj.Color != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Color.Static_ObjectID))
				{
					Color = obj.Color;
				}
				else
				{
					Color = obj.Color;
				}
			}
			else
			{
				Color = null;
			}
			OffsetColor = obj.OffsetColor;
			if (obj.FacePart != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.FacePart.Static_ObjectID))
				{
					FacePart = obj.FacePart;
				}
				else
				{
					FacePart = obj.FacePart;
				}
			}
			else
			{
				FacePart = null;
			}
			ClearFacePart = obj.ClearFacePart;
		}

		/// <summary>
		/// Object fields are reset to null. The sub-objects themselves are left untouched, since
		/// they may be shared with other owners.
		/// </summary>
		public override void Clear()
		{
			Group = null;
			ColorType = null;
			Color = null;
			// Scalars return to 0 and false, the same values Pack and Save leave out. base.Clear
			// runs only after this class's fields are reset.
			OffsetColor = 0;
			FacePart = null;
			ClearFacePart = false;
			base.Clear();
		}

		public FaceChange Clone()
		{
			// All three clone methods produce the same copy through the copy constructor; they
			// differ only in return type: FaceChange, object and Asset.
			return new FaceChange(this);
		}
		public object CloneObject()
		{
			return new FaceChange(this);
		}
		public Asset CloneParent()
		{
			return new FaceChange(this);
		}
		#endregion

		#region " Pack\UnPack "
		/// <summary>
		/// ClassCreator.NewPackID gives each call a new pack id, so pack markers left from an
		/// earlier call are not mistaken for this one.
		/// </summary>
		public override List<Dictionary<string,object>> PackObject()
		{
            var res = new List<Dictionary<string,object>>();
            long packID = ClassCreator.NewPackID();
            // This object is the first item packed into the fresh list, and UnPackObject expects
            // the root at entry 0.
            this.Pack(res, packID);
            return res;
		}

        /// <summary>
        /// Returns a reference token made of the class name, '#', and a number. The number is the
        /// static id for a registered static object, the existing index when this pass already
        /// packed the object, or otherwise the index of a newly appended entry. For example, a
        /// second visit in the same pass with Pack_Num 3 returns "FaceChange#3" and adds nothing.
        /// </summary>
        public override object Pack(List<Dictionary<string,object>> packList, long packID)
        {
        	var name = this.GetType().Name;
            // A registered static object is never expanded into an entry; only its id travels in
            // the token.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
            {
                return name + "#" + this.Static_ObjectID;
            }
            else if (this.Pack_ID == packID)
            {
                return name +"#"+ this.Pack_Num;
            }
            else
            {
                // The entry is added and Pack_ID and Pack_Num are set before any sub-object is
                // packed. A cycle that reaches this object again therefore takes the
                // back-reference branch instead of recursing.
                var pack_item = new Dictionary<string, object>();
                var index = Global.AddItem<Dictionary<string, object>>(packList, pack_item);
                Pack_ID = packID;
                Pack_Num = index;
                pack_item["Pack_Num"] = index;
                // IDs and tags are stored as decimal strings; UnPack reads them back with
                // Convert.ToInt64.
                pack_item["ID"] = ID.ToString();
                // Name and Description are written only when the base-class Name and Description
                // values are non-null. What is stored is the tag id, not the text.
                if (Name != null)
                {
                    pack_item["Name"] = Name_TagID.ToString();
                }
                if (Description != null)
                {
                    pack_item["Description"] = Description_TagID.ToString();
                }
                if (Group != null)
                {
                	// Each sub-object is stored as the token returned by its own Pack, which may
                	// append further entries to packList before this entry is complete.
                	pack_item["Group"] = Group.Pack(packList, packID);
                }
                if (ColorType != null)
                {
                	pack_item["ColorType"] = ColorType.Pack(packList, packID);
                }
                if (Color != null)
                {
                	pack_item["Color"] = Color.Pack(packList, packID);
                }
                // Zero and false scalars are omitted; UnPack then keeps the new object's defaults,
                // which are those same values.
                if (OffsetColor != 0)
                {
                    pack_item["OffsetColor"] = OffsetColor;
                }
                if (FacePart != null)
                {
                	pack_item["FacePart"] = FacePart.Pack(packList, packID);
                }
                if (ClearFacePart != false)
                {
                    pack_item["ClearFacePart"] = ClearFacePart;
                }
                return name + "#" + index;
            }
        }

        /// <summary>
        /// Rebuilds an object graph from a list produced by PackObject, treating entry 0 as the
        /// root. A null list, an empty list or a null first entry gives null. A fresh objList means
        /// indices from an earlier unpack never resolve here.
        /// </summary>
        public static FaceChange UnPackObject(List<Dictionary<string,object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null )
            {
                var objList = new Dictionary<int, object>();
                return (FaceChange)UnPack(packList, 0, objList);
            }
            else
            {
                return null;
            }
        }
		
        /// <summary>
        /// Resolves one packed id. An id with any non-zero bit above the low 32 is a static id
        /// looked up in ClassCreator.StaticObjects; any other id is an index into packList. For
        /// example, id 3 reads packList[3], while 4294967301 is only looked up as a static object.
        /// Negative ids also take the static branch, because the arithmetic shift keeps the sign.
        /// Unknown static ids and out-of-range indices return null.
        /// </summary>
        public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0)
            {
                if ( ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                var intId = (int)id;

                // objList memoizes the indices already rebuilt in this unpack, so entries
                // referenced several times map to a single instance.
                if (objList.ContainsKey(intId))
                {
                    return objList[intId];
                }

                if (intId < packList.Count)
                {
                    object temp_obj;
                    var sourceObj = packList[(int)intId];
                               
                    // Registering the object before its fields are read lets references back to
                    // this index, including cycles, resolve to the object being filled.
                    var obj = new FaceChange();
                    objList[(int)intId] = obj;
                    

                    if (sourceObj.TryGetValue("Pack_Num", out temp_obj))
                    {
                        // Pack_Num is restored from the entry, but Pack_ID is not.
                        obj.Pack_Num = Convert.ToInt32(temp_obj);
                    }
                    if (sourceObj.TryGetValue("ID", out temp_obj))
                    {
                        obj.ID = Convert.ToInt64(temp_obj);
                    }
                    if (sourceObj.TryGetValue("Name", out temp_obj))
                    {
                        obj.Name_TagID = Convert.ToInt64(temp_obj);
                    }
                    if (sourceObj.TryGetValue("Description", out temp_obj))
                    {
                        obj.Description_TagID = Convert.ToInt64(temp_obj);
                    }
                    if (sourceObj.TryGetValue("Group", out temp_obj))
                    {
                        // ClassCreator.UnPack receives the stored token together with the same
                        // list and memo table. If the token resolves to an object of another type,
                        // the cast throws InvalidCastException.
                        obj.Group = (clFaceGroup)ClassCreator.UnPack(temp_obj, packList, objList);
                    }
                    if (sourceObj.TryGetValue("ColorType", out temp_obj))
                    {
                        obj.ColorType = (clColorType)ClassCreator.UnPack(temp_obj, packList, objList);
                    }
                    if (sourceObj.TryGetValue("Color", out temp_obj))
                    {
                        obj.Color = (clColor)ClassCreator.UnPack(temp_obj, packList, objList);
                    }
                    if (sourceObj.TryGetValue("OffsetColor", out temp_obj))
                    {
                        // Convert.ToInt32 and Convert.ToBoolean accept the boxed int and bool that
                        // Pack stores, as well as their string forms.
                        obj.OffsetColor = Convert.ToInt32(temp_obj);
                    }
                    if (sourceObj.TryGetValue("FacePart", out temp_obj))
                    {
                        obj.FacePart = (clFacePart)ClassCreator.UnPack(temp_obj, packList, objList);
                    }
                    if (sourceObj.TryGetValue("ClearFacePart", out temp_obj))
                    {
                        obj.ClearFacePart = Convert.ToBoolean(temp_obj);
                    }
                    return obj;


                    
                }
            }
                          
            return null;
        }
		#endregion

		#region Binary save

		#region Old method

		/// <summary>
		/// Сериализация объекта в файл. 
		/// </summary>
		/// <param name="fileName">Имя файла</param>		
		public override void SerializeToBinFile(string fileName)
		{
			// Writes the positional binary form, which begins with the class name, to the file and
			// replaces any existing content.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			// Writes the same bytes compressed with CompressData; DeserializeFromBinFileZip reads
			// them back.
			File.WriteAllBytes(fileName, SerializeBin().CompressData());
		}

		/// <summary>
		/// Сериализация объекта в массив.
		/// </summary>
		/// <returns>массив.</returns>
		public override byte[] SerializeBin()
		{
			// ToArray is called inside the using block, before the writer is disposed.
			using (GBufferWriter buffer = new GBufferWriter())
			{
				SerializeBin(buffer);
				return buffer.ToArray();
			}
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter buffer = new GBufferWriter())
			{
				SerializeBin(buffer);
				return buffer.ToArray().CompressData();
			}
		}

		/// <summary>
		/// Сериализация объекта в GBUfferWriter
		/// </summary>
		/// <param name="bw">Буффер</param>		
		public override void SerializeBin(GBufferWriter bw)
		{
			// Positional format: the class name, then ID, Name tag, Description tag, Group,
			// ColorType, Color, OffsetColor, FacePart and ClearFacePart in this fixed order, with
			// no field tags. DeserializeBin must read exactly the same sequence, so adding or
			// reordering a field here breaks older data.
			bw.Write("FaceChange"); // Class name
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			// Sub-object marker: -1 for null; -2 plus the 64-bit id for any non-zero
			// Static_ObjectID; otherwise the sub-object's HashID, followed by its full
			// serialization the first time this writer sees that hash.
			if (this.Group == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.Group.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.Group.Static_ObjectID);

            }
            else
			{
				int hashid = this.Group.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						// The hash is marked as saved before recursing, so a cycle back to this
						// sub-object writes only its hash id.
						bw.AddToSaveObject(hashid);
						this.Group.SerializeBin(bw);
					}
			}
			// Same marker scheme as Group, for ColorType.
			if (this.ColorType == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.ColorType.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.ColorType.Static_ObjectID);

            }
            else
			{
				int hashid = this.ColorType.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						bw.AddToSaveObject(hashid);
						this.ColorType.SerializeBin(bw);
					}
			}
			if (this.Color == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.Color.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.Color.Static_ObjectID);

            }
            else
			{
				int hashid = this.Color.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						bw.AddToSaveObject(hashid);
						this.Color.SerializeBin(bw);
					}
			}
			// OffsetColor sits between Color and FacePart in both the writer and DeserializeBin.
			bw.Write(OffsetColor);
			if (this.FacePart == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.FacePart.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.FacePart.Static_ObjectID);

            }
            else
			{
				int hashid = this.FacePart.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						bw.AddToSaveObject(hashid);
						this.FacePart.SerializeBin(bw);
					}
			}
			bw.Write(ClearFacePart);
		}
		#endregion

		#region Version safe save

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter buffer = new GBufferWriter())
			{
				SerializeBinVersionSafe(buffer);
				return buffer.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter buffer = new GBufferWriter())
			{
				SerializeBinVersionSafe(buffer);
				return buffer.ToArray().CompressData();
			}
		}

        /// <summary>
        /// Version-safe format: the class name, the field count, then for each field its id hash
        /// string, its name hash string, an int slot and the value. The count of 9 must equal the
        /// number of field blocks below, because the reader loops exactly that many times.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
			bw.Write("FaceChange"); // Class name
			bw.Write(9); // Count of fields
			// ID
			bw.Write(Utils.GetHash(3854986338613201393L, 8L)); // Hash ID
			bw.Write(Utils.GetHash("ID", "long")); // Hash name
			// The slot is first written as a placeholder. Once the value is written, the slot is
			// overwritten with the absolute position just past the value, and the reader jumps
			// there to skip a field it cannot map. For example, a slot at offset 40 whose value
			// ends at offset 52 ends up holding 52.
			int savepos = bw.Position;
			bw.Write(savepos); // Len
			bw.Write(ID);
			int newpos = bw.Position;
			// Seeking back to patch the slot and then forward again leaves the writer at the end
			// of the field, so the next block follows directly.
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// Name
			bw.Write(Utils.GetHash(8034326776488789977L, 8L)); // Hash ID
			bw.Write(Utils.GetHash("Name", "long")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
			bw.Write(Name_TagID);
			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// Description
			bw.Write(Utils.GetHash(1699941084605888104L, 8L)); // Hash ID
			bw.Write(Utils.GetHash("Description", "long")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
			bw.Write(Description_TagID);
			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// Group
			bw.Write(Utils.GetHash(1086644989179574424L, 3855971504962005847L)); // Hash ID
			bw.Write(Utils.GetHash("Group", "clFaceGroup")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
            if (this.Group == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.Group.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.Group.Static_ObjectID);

            }
            else
			{
				int hashid = this.Group.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						bw.AddToSaveObject(hashid);
						// A nested version-safe block starts with the sub-object's class name; the
						// reader delegate reads that name before calling ClassCreator.Create.
						this.Group.SerializeBinVersionSafe(bw);
					}
			}

			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// ColorType
			bw.Write(Utils.GetHash(2167572098514519563L, 36920856341652507L)); // Hash ID
			bw.Write(Utils.GetHash("ColorType", "clColorType")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
            if (this.ColorType == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.ColorType.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.ColorType.Static_ObjectID);

            }
            else
			{
				int hashid = this.ColorType.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						bw.AddToSaveObject(hashid);
						this.ColorType.SerializeBinVersionSafe(bw);
					}
			}

			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// Color
			bw.Write(Utils.GetHash(8580634843833023076L, 4810734650869679639L)); // Hash ID
			bw.Write(Utils.GetHash("Color", "clColor")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
            if (this.Color == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.Color.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.Color.Static_ObjectID);

            }
            else
			{
				int hashid = this.Color.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						bw.AddToSaveObject(hashid);
						this.Color.SerializeBinVersionSafe(bw);
					}
			}

			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// OffsetColor
			bw.Write(Utils.GetHash(439636440713358786L, 1L)); // Hash ID
			bw.Write(Utils.GetHash("OffsetColor", "int")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
			bw.Write(OffsetColor);
			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// FacePart
			bw.Write(Utils.GetHash(3320430561390083698L, 7638995191707756206L)); // Hash ID
			bw.Write(Utils.GetHash("FacePart", "clFacePart")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
            if (this.FacePart == null)
            {
                bw.Write((int) -1);
            }
            else
            if  (this.FacePart.Static_ObjectID != 0)
            {
                bw.Write((int) -2);
                bw.Write(this.FacePart.Static_ObjectID);

            }
            else
			{
				int hashid = this.FacePart.HashID;
				bw.Write(hashid);
				if (!bw.ContainSavedObject(hashid))					
					{
						bw.AddToSaveObject(hashid);
						this.FacePart.SerializeBinVersionSafe(bw);
					}
			}

			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;
			// ClearFacePart
			bw.Write(Utils.GetHash(3896896297315201898L, 3L)); // Hash ID
			bw.Write(Utils.GetHash("ClearFacePart", "bool")); // Hash name
			savepos = bw.Position;
			bw.Write(savepos); // Len
			bw.Write(ClearFacePart);
			newpos = bw.Position;
			bw.Position = savepos;
			bw.Write(newpos); // Len
			bw.Position = newpos;

        }

        /// <summary>
        /// Does nothing when the file is missing; the object keeps its current values.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
            }
        }

        /// <summary>
        /// Skips the leading class name written by SerializeBin, then reads the fields
        /// positionally. The name is not compared with FaceChange.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader buffer = new GBufferReader(data))
            {
                buffer.ReadString();
                DeserializeBin(buffer);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader buffer = new GBufferReader(data.DecompressData()))
            {
                buffer.ReadString();
                DeserializeBin(buffer);
            }
        }



        /// <summary>
        /// Десериализация данных из потока
        /// </summary>
        /// <param name="br">Бинарный буфер</param>
        public override void DeserializeBin(GBufferReader br)
        {


			// Reads in exactly the order SerializeBin writes. The caller has already consumed the
			// class name, as the byte-array overloads and the sub-object branches below do before
			// calling DeserializeBin.
			int typeReadObj = 0;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			typeReadObj = br.ReadInt32();
			// A value of -1 clears the reference. A value of -2 reads a static id that must be
			// registered in ClassCreator.StaticObjects, or the field becomes null. Any other value
			// is a hash id that is either reused from this reader or followed by a class name and
			// positional data.
			if (typeReadObj == -1)
            {
                Group = null;
            }
			else
			if (typeReadObj == -2)
            {
                long staticObjectId = br.ReadInt64();
				if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			    {
			        Group = (clFaceGroup) ClassCreator.StaticObjects[staticObjectId];
			    }
                else
				{
				    Group = null;
				}
            }
			else 
            {
                if (br.ContainReadObject(typeReadObj))
                {
                    Group = (clFaceGroup) br.GetReadObject(typeReadObj);
                }
                else
                {
				    Group = ClassCreator.Create(br.ReadString()) as clFaceGroup;
				    if (Group != null)
				    {
				        // Registered before DeserializeBin, so nested references to the same hash
				        // id, including cycles, get this instance.
				        br.AddToReadObject(typeReadObj, Group);
                        Group.DeserializeBin(br);
				    }
				}
			}
			// Same marker handling as Group, for ColorType.
			typeReadObj = br.ReadInt32();
			if (typeReadObj == -1)
            {
                ColorType = null;
            }
			else
			if (typeReadObj == -2)
            {
                long staticObjectId = br.ReadInt64();
				if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			    {
			        ColorType = (clColorType) ClassCreator.StaticObjects[staticObjectId];
			    }
                else
				{
				    ColorType = null;
				}
            }
			else 
            {
                if (br.ContainReadObject(typeReadObj))
                {
                    ColorType = (clColorType) br.GetReadObject(typeReadObj);
                }
                else
                {
				    ColorType = ClassCreator.Create(br.ReadString()) as clColorType;
				    if (ColorType != null)
				    {
				        br.AddToReadObject(typeReadObj, ColorType);
                        ColorType.DeserializeBin(br);
				    }
				}
			}
			// Same marker handling as Group, for Color.
			typeReadObj = br.ReadInt32();
			if (typeReadObj == -1)
            {
                Color = null;
            }
			else
			if (typeReadObj == -2)
            {
                long staticObjectId = br.ReadInt64();
				if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			    {
			        Color = (clColor) ClassCreator.StaticObjects[staticObjectId];
			    }
                else
				{
				    Color = null;
				}
            }
			else 
            {
                if (br.ContainReadObject(typeReadObj))
                {
                    Color = (clColor) br.GetReadObject(typeReadObj);
                }
                else
                {
				    Color = ClassCreator.Create(br.ReadString()) as clColor;
				    if (Color != null)
				    {
				        br.AddToReadObject(typeReadObj, Color);
                        Color.DeserializeBin(br);
				    }
				}
			}
			OffsetColor = br.ReadInt32();
			// Same marker handling as Group, for FacePart, which follows the OffsetColor int.
			typeReadObj = br.ReadInt32();
			if (typeReadObj == -1)
            {
                FacePart = null;
            }
			else
			if (typeReadObj == -2)
            {
                long staticObjectId = br.ReadInt64();
				if (staticObjectId != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectId))
			    {
			        FacePart = (clFacePart) ClassCreator.StaticObjects[staticObjectId];
			    }
                else
				{
				    FacePart = null;
				}
            }
			else 
            {
                if (br.ContainReadObject(typeReadObj))
                {
                    FacePart = (clFacePart) br.GetReadObject(typeReadObj);
                }
                else
                {
				    FacePart = ClassCreator.Create(br.ReadString()) as clFacePart;
				    if (FacePart != null)
				    {
				        br.AddToReadObject(typeReadObj, FacePart);
                        FacePart.DeserializeBin(br);
				    }
				}
			}
			ClearFacePart = br.ReadBool();

        }

        /// <summary>
        /// Static factory for the positional format: skips the class name and fills a new instance,
        /// which also raises OnObjectCreated.
        /// </summary>
        public static FaceChange DeserializeObject(byte[] data)
        {
            using (GBufferReader buffer = new GBufferReader(data))
            {
                buffer.ReadString();
                return DeserializeObject(buffer);
            }
        }

        /// <summary>
        /// Expects the reader to be positioned just after the class name.
        /// </summary>
        public static FaceChange DeserializeObject(GBufferReader br)
        {
            var res = new FaceChange();
            res.DeserializeBin(br);
            return res;
        }


        /// <summary>
        /// Reads the field count, then that many tagged fields in whatever order they were written.
        /// Any exception stops reading, is logged through Error.AddError and makes the result
        /// false. Fields already read keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {

            bool res = true;
            try
            {
                int fCount = br.ReadInt32();
                for (int fIndex = 0; fIndex < fCount; fIndex++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            
            }
            catch (Exception err)
            {
                    res = false;
                    Error.AddError(err.Message, "");
            }
            return res;
        }
        
		/// <summary>
		/// Maps one field block to its reader. The id hash is tried first, then the name hash, with
		/// a logged notice. If neither is known, it logs again and jumps to the end position stored
		/// in the slot. The slot is read in every case, so a delegate always starts at the field's
		/// value.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashID = br.ReadString();
            var hashName = br.ReadString();
            var len = br.ReadInt32();

            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
                    Error.AddError("DeserializeBinVersionSafe: HashID FaceChange." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName FaceChange." + hashName + " not found. Goto next field.", "");
                    // len is the absolute end position written by SerializeBinVersionSafe, not a
                    // byte count. Assigning it to Position moves past the unknown value, including
                    // any nested objects.
                    br.Position = len;
                }

            }

        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // Decompresses the file and hands it to the byte-array overload, which skips the
                // class name before reading the field count.
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// The class name written by SerializeBinVersionSafe is skipped, then the data is read from
        /// the field count.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var buffer = new GBufferReader(data))
            {
                buffer.ReadString();
                DeserializeBinVersionSafe(buffer);
            }            
        }

        /// <summary>
        /// Same as the uncompressed overload after DecompressData.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var buffer = new GBufferReader(data.DecompressData()))
            {
                buffer.ReadString();
                DeserializeBinVersionSafe(buffer);
            }            
        }

        /// <summary>
        /// Skips the class name, then fills a new instance from the tagged fields. The bool result
        /// of DeserializeBinVersionSafe is not returned, so a partially read object is still handed
        /// back.
        /// </summary>
        public static FaceChange DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader buffer = new GBufferReader(data))
            {
                buffer.ReadString();
                return DeserializeObjectVersionSafe(buffer);
            }
        }

        public static FaceChange DeserializeObjectVersionSafe(GBufferReader br)
        {
            var res = new FaceChange();
            res.DeserializeBinVersionSafe(br);
            return res;
        }
		#endregion

		#endregion

		#region " Save\Load "
		/// <summary>
		/// Публичная функция подсчитывает максимальный размер
		/// Использовать перед временным сохранением
		/// Гарантируется что каждый объект просмотрен один раз
		/// </summary>
		/// <param name="pc">Счетчик</param>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// One unit for the opening item that Save writes, matched by the unit added at the end
			// for the closing item.
			pc.MaxValue = pc.MaxValue + 1;


			// Примитив
			if (this.ID != 0)
			{
				// Each non-default scalar counts one, matching the conditional 'P' item Save
				// writes for it.
				pc.IncMax(1);
			}

			// Примитив
			if (this.Name_TagID != 0)
			{
				pc.IncMax(1);
			}

			// Примитив
			if (this.Description_TagID != 0)
			{
				pc.IncMax(1);
			}

			// Объект
			if (Group != null)
            {
                // A sub-object with a non-zero object id counts as one reference item. An unseen
                // one is recorded by hash code and counted through its own CalcMaxSize. One
                // already recorded counts as a single hash reference. pc.ObjSet is shared by the
                // whole walk, so a shared sub-object is expanded only once.
                if ( Group.clFaceGroup_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке. add 1
                    pc.IncMax(1);
                }
                else
                if (!pc.ObjSet.Contains(Group.GetHashCode()))
                {
				    pc.ObjSet.Add(Group.GetHashCode());
                    Group.CalcMaxSize(pc);
 				}
                else
				{
                    // Если существует сохранения по хешкоду. add 1
                    pc.IncMax(1);
                }
            }

			// Объект
			if (ColorType != null)
            {
                // Same counting rule as Group, for ColorType.
                if ( ColorType.clColorType_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке. add 1
                    pc.IncMax(1);
                }
                else
                if (!pc.ObjSet.Contains(ColorType.GetHashCode()))
                {
				    pc.ObjSet.Add(ColorType.GetHashCode());
                    ColorType.CalcMaxSize(pc);
 				}
                else
				{
                    // Если существует сохранения по хешкоду. add 1
                    pc.IncMax(1);
                }
            }

			// Объект
			if (Color != null)
            {
                // Same counting rule as Group, for Color.
                if ( Color.clColor_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке. add 1
                    pc.IncMax(1);
                }
                else
                if (!pc.ObjSet.Contains(Color.GetHashCode()))
                {
				    pc.ObjSet.Add(Color.GetHashCode());
                    Color.CalcMaxSize(pc);
 				}
                else
				{
                    // Если существует сохранения по хешкоду. add 1
                    pc.IncMax(1);
                }
            }

			// Примитив
			if (this.OffsetColor != 0)
			{
				pc.IncMax(1);
			}

			// Объект
			if (FacePart != null)
            {
                // Same counting rule as Group, for FacePart.
                if ( FacePart.clFacePart_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке. add 1
                    pc.IncMax(1);
                }
                else
                if (!pc.ObjSet.Contains(FacePart.GetHashCode()))
                {
				    pc.ObjSet.Add(FacePart.GetHashCode());
                    FacePart.CalcMaxSize(pc);
 				}
                else
				{
                    // Если существует сохранения по хешкоду. add 1
                    pc.IncMax(1);
                }
            }

			// Примитив
			if (this.ClearFacePart != false)
			{
				pc.IncMax(1);
			}

			// Closing unit. Example: with only ID and Name_TagID non-zero and Group a static
			// object, this call accounts for 1 + 1 + 1 + 1 + 1 = 5 units.
			pc.MaxValue = pc.MaxValue + 1;
		}

		/// <summary>
		/// Сохранение данных в бинарный файл
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		/// <param name="prg">Индикатор прогресса</param>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// The progress maximum is computed only when a progress object is given. CalcMaxSize
			// uses that object's ObjSet, while Save below uses the saver's own ObjSet.
			if (prg != null)
			{
				this.CalcMaxSize(prg);
			}
			byte[] res = null;
			// The whole stream is built in memory, and the file is written only after the saver is
			// disposed. An exception while saving therefore leaves the file unwritten by this
			// call.
			using (var fssd = new FileStringSaver(prg))
			{
				// The root is written under the class name, with the fixed class id as its field
				// id and its unsigned hash code as text, so its end item carries that same id.
				Save(fssd, "FaceChange", "27E9192799018592",	((uint)GetHashCode()).ToString(), "");
				res = fssd.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}

		/// <summary>
		/// Публичный метод для сохранения данных в текстовый файл
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		/// <param name="prg">Индикатор прогресса</param>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				this.CalcMaxSize(prg);
			}
			// This FileStringSaver overload receives the file name and writes to it itself, unlike
			// Save, which writes the collected bytes at the end.
			using (var fssd = new FileStringSaver(fileName, prg))
			{
				Save(fssd, "FaceChange", "27E9192799018592",	((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Сохранение в поток.
		/// </summary>
		/// <param name="fs">поток.</param>
		/// <param name="objName">Имя объекта.</param>
		/// <param name="objID">Идентификатор объекта.</param>
		/// <param name="objHash">Хеш.</param>
		/// <param name="key">Ключ.</param>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID writes a bare opening item without class or field ids; a non-empty
			// one writes a full header with the class id and field id.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "27E9192799018592", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}



			// Примитив
			if (ID != 0)
			{
				// Scalars are written only when non-default, each with a fixed field id that Load
				// switches on.
				fs.Write(new FSItem('P') 	{ Name = "ID"	, FieldType = "Long"	, FieldID = "357FA9A67F0609F1",  Value = ID.ToString() });
			}

			// Примитив
			if (Name_TagID != 0)
			{
				fs.Write(new FSItem('P') 	{ Name = "Name"	, FieldType = "Long"	, FieldID = "6F7FA9A2B20607D9",  Value = Name_TagID.ToString() });
			}

			// Примитив
			if (Description_TagID != 0)
			{
				fs.Write(new FSItem('P') 	{ Name = "Description"	, FieldType = "Long"	, FieldID = "17976768E706B668",  Value = Description_TagID.ToString() });
			}

			// Объект
			if (this.Group != null)
            {
                // A sub-object with a non-zero object id becomes a reference item carrying
                // StaticID. A first-seen one is recorded in fs.ObjSet and written inline under the
                // field id. A repeat becomes a reference item carrying its unsigned hash code.
                // Recording before the recursive Save makes a cycle back to it produce a hash
                // reference.
                if ( Group.clFaceGroup_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	fs.Write(new FSItem('P') 	{ Name = "Group"	, ClassID = "358329A76949EB57",	 FieldType = "Class"	,  FieldID = "0F1489DC4101B898"			,  StaticID = Group.clFaceGroup_ObjectID.ToString() });
                }
                else
                if (!fs.ObjSet.Contains(Group.GetHashCode()))
                {
				    fs.ObjSet.Add(Group.GetHashCode());
                    Group.Save(fs,"Group", "0F1489DC4101B898",	((uint)Group.GetHashCode()).ToString(), ""		);
 				}
                else
				{
                    // Если существует сохранения по хешкоду.
					fs.Write(new FSItem('P') 	{ Name = "Group"	,	Hash = ((uint)Group.GetHashCode()).ToString()	, ClassID = "358329A76949EB57",	 FieldType = "Class"	,  FieldID = "0F1489DC4101B898" });
                }
            }

			// Объект
			if (this.ColorType != null)
            {
                // Same three-way choice as Group, for ColorType.
                if ( ColorType.clColorType_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	fs.Write(new FSItem('P') 	{ Name = "ColorType"	, ClassID = "00832B52BF0C241B",	 FieldType = "Class"	,  FieldID = "1E14C356DD01860B"			,  StaticID = ColorType.clColorType_ObjectID.ToString() });
                }
                else
                if (!fs.ObjSet.Contains(ColorType.GetHashCode()))
                {
				    fs.ObjSet.Add(ColorType.GetHashCode());
                    ColorType.Save(fs,"ColorType", "1E14C356DD01860B",	((uint)ColorType.GetHashCode()).ToString(), ""		);
 				}
                else
				{
                    // Если существует сохранения по хешкоду.
					fs.Write(new FSItem('P') 	{ Name = "ColorType"	,	Hash = ((uint)ColorType.GetHashCode()).ToString()	, ClassID = "00832B52BF0C241B",	 FieldType = "Class"	,  FieldID = "1E14C356DD01860B" });
                }
            }

			// Объект
			if (this.Color != null)
            {
                // Same three-way choice as Group, for Color.
                if ( Color.clColor_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	fs.Write(new FSItem('P') 	{ Name = "Color"	, ClassID = "42C329AD35C00617",	 FieldType = "Class"	,  FieldID = "771489EDA601BA64"			,  StaticID = Color.clColor_ObjectID.ToString() });
                }
                else
                if (!fs.ObjSet.Contains(Color.GetHashCode()))
                {
				    fs.ObjSet.Add(Color.GetHashCode());
                    Color.Save(fs,"Color", "771489EDA601BA64",	((uint)Color.GetHashCode()).ToString(), ""		);
 				}
                else
				{
                    // Если существует сохранения по хешкоду.
					fs.Write(new FSItem('P') 	{ Name = "Color"	,	Hash = ((uint)Color.GetHashCode()).ToString()	, ClassID = "42C329AD35C00617",	 FieldType = "Class"	,  FieldID = "771489EDA601BA64" });
                }
            }

			// Примитив
			if (OffsetColor != 0)
			{
				fs.Write(new FSItem('P') 	{ Name = "OffsetColor"	, FieldType = "Int"	, FieldID = "0619E70377096DC2",  Value = OffsetColor.ToString() });
			}

			// Объект
			if (this.FacePart != null)
            {
                // Same three-way choice as Group, for FacePart.
                if ( FacePart.clFacePart_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	fs.Write(new FSItem('P') 	{ Name = "FacePart"	, ClassID = "6A0329A75AA866AE",	 FieldType = "Class"	,  FieldID = "2E148A00D101BE72"			,  StaticID = FacePart.clFacePart_ObjectID.ToString() });
                }
                else
                if (!fs.ObjSet.Contains(FacePart.GetHashCode()))
                {
				    fs.ObjSet.Add(FacePart.GetHashCode());
                    FacePart.Save(fs,"FacePart", "2E148A00D101BE72",	((uint)FacePart.GetHashCode()).ToString(), ""		);
 				}
                else
				{
                    // Если существует сохранения по хешкоду.
					fs.Write(new FSItem('P') 	{ Name = "FacePart"	,	Hash = ((uint)FacePart.GetHashCode()).ToString()	, ClassID = "6A0329A75AA866AE",	 FieldType = "Class"	,  FieldID = "2E148A00D101BE72" });
                }
            }

			// Примитив
			if (ClearFacePart != false)
			{
				fs.Write(new FSItem('P') 	{ Name = "ClearFacePart"	, FieldType = "Bool"	, FieldID = "36148E892801F36A",  Value = ClearFacePart.ToString() });
			}

			// The end item repeats objID. A skipping reader in Load uses it to find the end of an
			// inline object stored under that field id.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Загрузка из бинарного файла
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		/// <param name="prg">Индикатор прогресса</param>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// Does nothing for a missing file; otherwise the loader reads items from the file's
			// raw bytes.
			if (File.Exists(fileName))
			{
				using (var fssd = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
                    Load(fssd);
				}
			}
		}

		/// <summary>
		/// Публичный метод для загрузки данных из текстового файла
		/// </summary>
		/// <param name="fileName">Имя файла</param>
		/// <param name="prg">Индикатор прогресса</param>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				// Text counterpart of Load(string): the loader opens the file itself, then the
				// same item reader runs.
				using (var fsd = new FileStringLoader(fileName, prg))
				{
                    Load(fsd);				
				}
			}
		}

		/// <summary>
		/// Загрузка из потока.
		/// </summary>
		/// <param name="sr">поток.</param>
		public override void Load(FileStringLoader sr)
		{
			// Reads items until the first end item, which closes this object. Inline sub-objects
			// consume their own end items inside their Load calls. Items with unknown field ids
			// are ignored.
			while (!sr.EndFile)
			{
				var item = sr.Read();
				switch (item.Mode)
				{
					case 'E':
						return;
					default:
						switch (item.FieldID)
						{
                            case "357FA9A67F0609F1": // ID
                   				{
                                    FSItem item_ID = item;
                                    // A scalar whose recorded type matches is assigned. Otherwise
                                    // items are read and dropped until an end item with this field
                                    // id or the end of input.
                                    if (item.FieldType == "Long")
									{
										if (item_ID.Mode == 'E' && item_ID.FieldID == "357FA9A67F0609F1") break;
										ID =  item_ID.AsLong();
                                    }
                                    else
                                    {
                                        if (item_ID.Mode != 'E' || (item_ID.Mode == 'E' && item_ID.FieldID != "357FA9A67F0609F1"))
                                        {
                                            do
                                            {
                                                item_ID = sr.Read();
                                                if (item_ID.Mode == 'E' && item_ID.FieldID == "357FA9A67F0609F1") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "6F7FA9A2B20607D9": // Name
                   				{
                                    FSItem item_Name = item;
                                    if (item.FieldType == "Long")
									{
										if (item_Name.Mode == 'E' && item_Name.FieldID == "6F7FA9A2B20607D9") break;
										Name_TagID =  item_Name.AsLong();
                                    }
                                    else
                                    {
                                        if (item_Name.Mode != 'E' || (item_Name.Mode == 'E' && item_Name.FieldID != "6F7FA9A2B20607D9"))
                                        {
                                            do
                                            {
                                                item_Name = sr.Read();
                                                if (item_Name.Mode == 'E' && item_Name.FieldID == "6F7FA9A2B20607D9") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "17976768E706B668": // Description
                   				{
                                    FSItem item_Description = item;
                                    if (item.FieldType == "Long")
									{
										if (item_Description.Mode == 'E' && item_Description.FieldID == "17976768E706B668") break;
										Description_TagID =  item_Description.AsLong();
                                    }
                                    else
                                    {
                                        if (item_Description.Mode != 'E' || (item_Description.Mode == 'E' && item_Description.FieldID != "17976768E706B668"))
                                        {
                                            do
                                            {
                                                item_Description = sr.Read();
                                                if (item_Description.Mode == 'E' && item_Description.FieldID == "17976768E706B668") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "0F1489DC4101B898": // Group
                   				{
                                    FSItem item_Group = item;
                                    // Object fields resolve in this order: a registered static id
                                    // taken from StaticID, then an object this loader already
                                    // holds under the same hash. Failing both, and only for an
                                    // inline (non-'P') item, a new sub-object is registered under
                                    // its hash and loads its own items.
                                    if (item.FieldType == "Class" && item.ClassID == "358329A76949EB57")
									{
										if (item_Group.Mode == 'E' && item_Group.FieldID == "0F1489DC4101B898") break;
                                        long staticID = 0;
                                        uint objHash = 0;
                                        clFaceGroup value_Group = null;

                                        if (!string.IsNullOrEmpty(item_Group.StaticID) && item_Group.StaticID != "0")
                                        {
                                            long.TryParse(item_Group.StaticID, out staticID);
                                        }
                                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                        {
                                           value_Group = (clFaceGroup)ClassCreator.StaticObjects[staticID];
                                        }
                                        else
                                        {
										    if (!string.IsNullOrEmpty(item_Group.Hash) && item_Group.Hash != "0")
									        {
											    uint.TryParse(item_Group.Hash, out objHash);
									        }
									        if (objHash != 0 && sr.Exists(objHash))
									        {
											    value_Group = (clFaceGroup)sr.Objects[objHash];
									        }
									        else
									        {
                                                if (item_Group.Mode != 'P')
                                                {
											        value_Group = new clFaceGroup();
											        // Registration comes before Load, so references to
											        // this hash inside the sub-object resolve to the
											        // same instance. A hash of 0 is never registered.
											        if (objHash != 0) { sr.Objects[objHash] = value_Group; }
											        value_Group.Load(sr);
                                                }
									        }
                                        }
										// Assigned even when resolution failed, so an unresolved
										// reference replaces any earlier value with null.
										Group = value_Group;
                                    }
                                    else
                                    {
                                        if (item_Group.Mode != 'E' || (item_Group.Mode == 'E' && item_Group.FieldID != "0F1489DC4101B898"))
                                        {
                                            do
                                            {
                                                item_Group = sr.Read();
                                                if (item_Group.Mode == 'E' && item_Group.FieldID == "0F1489DC4101B898") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "1E14C356DD01860B": // ColorType
                   				{
                                    FSItem item_ColorType = item;
                                    // Same resolution order as Group, checked against the
                                    // clColorType class id.
                                    if (item.FieldType == "Class" && item.ClassID == "00832B52BF0C241B")
									{
										if (item_ColorType.Mode == 'E' && item_ColorType.FieldID == "1E14C356DD01860B") break;
                                        long staticID = 0;
                                        uint objHash = 0;
                                        clColorType value_ColorType = null;

                                        if (!string.IsNullOrEmpty(item_ColorType.StaticID) && item_ColorType.StaticID != "0")
                                        {
                                            long.TryParse(item_ColorType.StaticID, out staticID);
                                        }
                                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                        {
                                           value_ColorType = (clColorType)ClassCreator.StaticObjects[staticID];
                                        }
                                        else
                                        {
										    if (!string.IsNullOrEmpty(item_ColorType.Hash) && item_ColorType.Hash != "0")
									        {
											    uint.TryParse(item_ColorType.Hash, out objHash);
									        }
									        if (objHash != 0 && sr.Exists(objHash))
									        {
											    value_ColorType = (clColorType)sr.Objects[objHash];
									        }
									        else
									        {
                                                if (item_ColorType.Mode != 'P')
                                                {
											        value_ColorType = new clColorType();
											        if (objHash != 0) { sr.Objects[objHash] = value_ColorType; }
											        value_ColorType.Load(sr);
                                                }
									        }
                                        }
										ColorType = value_ColorType;
                                    }
                                    else
                                    {
                                        if (item_ColorType.Mode != 'E' || (item_ColorType.Mode == 'E' && item_ColorType.FieldID != "1E14C356DD01860B"))
                                        {
                                            do
                                            {
                                                item_ColorType = sr.Read();
                                                if (item_ColorType.Mode == 'E' && item_ColorType.FieldID == "1E14C356DD01860B") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "771489EDA601BA64": // Color
                   				{
                                    FSItem item_Color = item;
                                    // Same resolution order as Group, checked against the clColor
                                    // class id.
                                    if (item.FieldType == "Class" && item.ClassID == "42C329AD35C00617")
									{
										if (item_Color.Mode == 'E' && item_Color.FieldID == "771489EDA601BA64") break;
                                        long staticID = 0;
                                        uint objHash = 0;
                                        clColor value_Color = null;

                                        if (!string.IsNullOrEmpty(item_Color.StaticID) && item_Color.StaticID != "0")
                                        {
                                            long.TryParse(item_Color.StaticID, out staticID);
                                        }
                                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                        {
                                           value_Color = (clColor)ClassCreator.StaticObjects[staticID];
                                        }
                                        else
                                        {
										    if (!string.IsNullOrEmpty(item_Color.Hash) && item_Color.Hash != "0")
									        {
											    uint.TryParse(item_Color.Hash, out objHash);
									        }
									        if (objHash != 0 && sr.Exists(objHash))
									        {
											    value_Color = (clColor)sr.Objects[objHash];
									        }
									        else
									        {
                                                if (item_Color.Mode != 'P')
                                                {
											        value_Color = new clColor();
											        if (objHash != 0) { sr.Objects[objHash] = value_Color; }
											        value_Color.Load(sr);
                                                }
									        }
                                        }
										Color = value_Color;
                                    }
                                    else
                                    {
                                        if (item_Color.Mode != 'E' || (item_Color.Mode == 'E' && item_Color.FieldID != "771489EDA601BA64"))
                                        {
                                            do
                                            {
                                                item_Color = sr.Read();
                                                if (item_Color.Mode == 'E' && item_Color.FieldID == "771489EDA601BA64") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "0619E70377096DC2": // OffsetColor
                   				{
                                    FSItem item_OffsetColor = item;
                                    // An Int item sets OffsetColor; any other type is skipped like
                                    // the other scalars.
                                    if (item.FieldType == "Int")
									{
										if (item_OffsetColor.Mode == 'E' && item_OffsetColor.FieldID == "0619E70377096DC2") break;
										OffsetColor =  item_OffsetColor.AsInt();
                                    }
                                    else
                                    {
                                        if (item_OffsetColor.Mode != 'E' || (item_OffsetColor.Mode == 'E' && item_OffsetColor.FieldID != "0619E70377096DC2"))
                                        {
                                            do
                                            {
                                                item_OffsetColor = sr.Read();
                                                if (item_OffsetColor.Mode == 'E' && item_OffsetColor.FieldID == "0619E70377096DC2") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "2E148A00D101BE72": // FacePart
                   				{
                                    FSItem item_FacePart = item;
                                    // Same resolution order as Group, checked against the
                                    // clFacePart class id.
                                    if (item.FieldType == "Class" && item.ClassID == "6A0329A75AA866AE")
									{
										if (item_FacePart.Mode == 'E' && item_FacePart.FieldID == "2E148A00D101BE72") break;
                                        long staticID = 0;
                                        uint objHash = 0;
                                        clFacePart value_FacePart = null;

                                        if (!string.IsNullOrEmpty(item_FacePart.StaticID) && item_FacePart.StaticID != "0")
                                        {
                                            long.TryParse(item_FacePart.StaticID, out staticID);
                                        }
                                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                        {
                                           value_FacePart = (clFacePart)ClassCreator.StaticObjects[staticID];
                                        }
                                        else
                                        {
										    if (!string.IsNullOrEmpty(item_FacePart.Hash) && item_FacePart.Hash != "0")
									        {
											    uint.TryParse(item_FacePart.Hash, out objHash);
									        }
									        if (objHash != 0 && sr.Exists(objHash))
									        {
											    value_FacePart = (clFacePart)sr.Objects[objHash];
									        }
									        else
									        {
                                                if (item_FacePart.Mode != 'P')
                                                {
											        value_FacePart = new clFacePart();
											        if (objHash != 0) { sr.Objects[objHash] = value_FacePart; }
											        value_FacePart.Load(sr);
                                                }
									        }
                                        }
										FacePart = value_FacePart;
                                    }
                                    else
                                    {
                                        if (item_FacePart.Mode != 'E' || (item_FacePart.Mode == 'E' && item_FacePart.FieldID != "2E148A00D101BE72"))
                                        {
                                            do
                                            {
                                                item_FacePart = sr.Read();
                                                if (item_FacePart.Mode == 'E' && item_FacePart.FieldID == "2E148A00D101BE72") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
                            case "36148E892801F36A": // ClearFacePart
                   				{
                                    FSItem item_ClearFacePart = item;
                                    // A Bool item sets ClearFacePart through AsBool; any other
                                    // type is skipped.
                                    if (item.FieldType == "Bool")
									{
										if (item_ClearFacePart.Mode != 'E' || (item_ClearFacePart.Mode == 'E' && item_ClearFacePart.FieldID != "36148E892801F36A"))
										ClearFacePart =  item_ClearFacePart.AsBool();
                                    }
                                    else
                                    {
                                        if (item_ClearFacePart.Mode != 'E' || (item_ClearFacePart.Mode == 'E' && item_ClearFacePart.FieldID != "36148E892801F36A"))
                                        {
                                            do
                                            {
                                                item_ClearFacePart = sr.Read();
                                                if (item_ClearFacePart.Mode == 'E' && item_ClearFacePart.FieldID == "36148E892801F36A") break;
                                            }
                                            while (!sr.EndFile);
                                        }
                                    }
                                }
                            break;
							default:
								break;
						}
						break;
				}
			}
		}
		#endregion		

		#region " Mod "
		/// <summary>
		/// Parses data, finds the "FaceChange" object under the root and applies it only when it
		/// has fields. The root is freed in the finally block whether or not applying succeeds, and
		/// any exception is rethrown.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sd = sr.RootObject.ReadObject("FaceChange");
					try
					{
						if (sd != null && sd.Fields != null && sd.Fields.Count > 0)
						{
							LoadMod(sd);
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
		}

		/// <summary>
		/// A "ValueID" that is zero or unknown leaves the field unchanged. Without a ValueID, the
		/// inline item rv is applied to the sub-object, which is created first if it is null.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			// Only keys present in the item change the object, and scalars are overwritten
			// directly. Static references are looked up in ClassCreator.AllStaticObjects, not in
			// StaticObjects as the binary readers do.
			if (sr == null) return;
			long resultID = 0;
			ReadItem rv = null;

			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name");
			}
			if (sr.Exists("Description"))
			{
				Description_TagID = sr.ReadInt64("Description");
			}
			if (sr.Exists("Group"))
			{
				rv = sr.ReadObject("Group");
				if (rv != null)
				{
					if (rv.Exists("ValueID"))
					{
						resultID = rv.ReadInt64("ValueID");
						if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
						{
							Group = (clFaceGroup)ClassCreator.AllStaticObjects[resultID];
						}
					}
					else
					{
						// An inline item edits the existing sub-object in place, which also
						// changes it for every other owner sharing that instance.
						if (Group == null) Group = new clFaceGroup();
						Group.LoadMod(rv);
					}
				}
			}
			if (sr.Exists("ColorType"))
			{
				rv = sr.ReadObject("ColorType");
				if (rv != null)
				{
					if (rv.Exists("ValueID"))
					{
						resultID = rv.ReadInt64("ValueID");
						if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
						{
							ColorType = (clColorType)ClassCreator.AllStaticObjects[resultID];
						}
					}
					else
					{
						if (ColorType == null) ColorType = new clColorType();
						ColorType.LoadMod(rv);
					}
				}
			}
			if (sr.Exists("Color"))
			{
				rv = sr.ReadObject("Color");
				if (rv != null)
				{
					if (rv.Exists("ValueID"))
					{
						resultID = rv.ReadInt64("ValueID");
						if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
						{
							Color = (clColor)ClassCreator.AllStaticObjects[resultID];
						}
					}
					else
					{
						if (Color == null) Color = new clColor();
						Color.LoadMod(rv);
					}
				}
			}
			// OffsetColor is read as a 32-bit value, like the int the other formats store.
			if (sr.Exists("OffsetColor"))
			{
				OffsetColor = sr.ReadInt32("OffsetColor");
			}
			if (sr.Exists("FacePart"))
			{
				rv = sr.ReadObject("FacePart");
				if (rv != null)
				{
					if (rv.Exists("ValueID"))
					{
						resultID = rv.ReadInt64("ValueID");
						if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
						{
							FacePart = (clFacePart)ClassCreator.AllStaticObjects[resultID];
						}
					}
					else
					{
						if (FacePart == null) FacePart = new clFacePart();
						FacePart.LoadMod(rv);
					}
				}
			}
			if (sr.Exists("ClearFacePart"))
			{
				ClearFacePart = sr.ReadBoolean("ClearFacePart");
			}

		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but applies InitMod to the found object.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sd = sr.RootObject.ReadObject("FaceChange");
					try
					{
						if (sd != null && sd.Fields != null && sd.Fields.Count > 0)
						{
							InitMod(sd);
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
		}

		/// <summary>
		/// Only re-links object fields that carry a non-zero ValueID found in
		/// ClassCreator.AllStaticObjects. Scalars and inline sub-object data are ignored, and
		/// unknown ids leave the field as it was.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			long resultID = 0;
			ReadItem rv = null;

			if (sr.Exists("Group"))
			{
				rv = sr.ReadObject("Group");
				if (rv != null && rv.Exists("ValueID"))
				{
					resultID = rv.ReadInt64("ValueID");
					if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
					{
						Group = (clFaceGroup)ClassCreator.AllStaticObjects[resultID];
					}
				}
			}
			if (sr.Exists("ColorType"))
			{
				rv = sr.ReadObject("ColorType");
				if (rv != null && rv.Exists("ValueID"))
				{
					resultID = rv.ReadInt64("ValueID");
					if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
					{
						ColorType = (clColorType)ClassCreator.AllStaticObjects[resultID];
					}
				}
			}
			if (sr.Exists("Color"))
			{
				rv = sr.ReadObject("Color");
				if (rv != null && rv.Exists("ValueID"))
				{
					resultID = rv.ReadInt64("ValueID");
					if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
					{
						Color = (clColor)ClassCreator.AllStaticObjects[resultID];
					}
				}
			}
			if (sr.Exists("FacePart"))
			{
				rv = sr.ReadObject("FacePart");
				if (rv != null && rv.Exists("ValueID"))
				{
					resultID = rv.ReadInt64("ValueID");
					if (resultID != 0 && ClassCreator.AllStaticObjects.ContainsKey(resultID))
					{
						FacePart = (clFacePart)ClassCreator.AllStaticObjects[resultID];
					}
				}
			}

		}
		#endregion

		#region " SerializeJS "
		public override string Serialize(string tag_name)
		{
			// An empty tag defaults to the class name; the writer overload builds the text, which
			// is returned as a string.
			if (tag_name == "") tag_name = "FaceChange";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "FaceChange";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// The static Deserialize compares this numeric ClassID before filling a new object.
			sw.WriteField("ClassID", 2875857494914205074);

			// Scalars are always written here, unlike Pack and Save, which leave defaults out.
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (this.Group != null)
            {
                // A non-zero object id is written as "Group.ObjectID". Otherwise "Group.Hash"
                // carries the hash code, and the sub-object is written inline under the tag
                // "Group" only when this writer's ObjSet does not yet contain that hash; it is
                // added to ObjSet after being written.
                if ( Group.clFaceGroup_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	sw.WriteField("Group"+".ObjectID", Group.clFaceGroup_ObjectID);
                }
                else
				{
                    // Если существует сохранения по хешкоду.
                 	sw.WriteField("Group"+".Hash", Group.GetHashCode());
                    if (!sw.ObjSet.Contains(Group.GetHashCode()))
                    {
                        Group.Serialize(sw, "Group");
                        sw.ObjSet.Add(Group.GetHashCode());
 				    }
                }
            }
			if (this.ColorType != null)
            {
                // Same choice as Group, for ColorType.
                if ( ColorType.clColorType_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	sw.WriteField("ColorType"+".ObjectID", ColorType.clColorType_ObjectID);
                }
                else
				{
                    // Если существует сохранения по хешкоду.
                 	sw.WriteField("ColorType"+".Hash", ColorType.GetHashCode());
                    if (!sw.ObjSet.Contains(ColorType.GetHashCode()))
                    {
                        ColorType.Serialize(sw, "ColorType");
                        sw.ObjSet.Add(ColorType.GetHashCode());
 				    }
                }
            }
			if (this.Color != null)
            {
                // Same choice as Group, for Color.
                if ( Color.clColor_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	sw.WriteField("Color"+".ObjectID", Color.clColor_ObjectID);
                }
                else
				{
                    // Если существует сохранения по хешкоду.
                 	sw.WriteField("Color"+".Hash", Color.GetHashCode());
                    if (!sw.ObjSet.Contains(Color.GetHashCode()))
                    {
                        Color.Serialize(sw, "Color");
                        sw.ObjSet.Add(Color.GetHashCode());
 				    }
                }
            }
			sw.WriteField("OffsetColor", OffsetColor);
			if (this.FacePart != null)
            {
                // Same choice as Group, for FacePart.
                if ( FacePart.clFacePart_ObjectID  != 0)
                {
                    // Если существует сохранения по ссылке.
                	sw.WriteField("FacePart"+".ObjectID", FacePart.clFacePart_ObjectID);
                }
                else
				{
                    // Если существует сохранения по хешкоду.
                 	sw.WriteField("FacePart"+".Hash", FacePart.GetHashCode());
                    if (!sw.ObjSet.Contains(FacePart.GetHashCode()))
                    {
                        FacePart.Serialize(sw, "FacePart");
                        sw.ObjSet.Add(FacePart.GetHashCode());
 				    }
                }
            }
			sw.WriteField("ClearFacePart", ClearFacePart, false);

			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or no tagged object with fields. Otherwise it
		/// always returns a new instance, filled only when its ClassID matches, so a mismatched
		/// ClassID gives a default object rather than null. The root is freed in the finally block.
		/// </summary>
		public static FaceChange Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name= "FaceChange" ;
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sd = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (sd != null && sd.Fields != null && sd.Fields.Count > 0)
				        {
							var res = new FaceChange();
							if (sd.ReadInt64("ClassID") == 2875857494914205074)
							{
								res.Deserialize(sd, isStatic);
							}
				            return res;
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
		/// Resets the four sub-object references first, even when sr is null, so a missing key
		/// leaves its field null rather than holding an earlier value.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			#region " Read objects "	
			Group = null		;
			ColorType = null		;
			Color = null		;
			FacePart = null		;
			#endregion
			if (sr == null) return;
			long resultID = 0;
			int hash_id = 0;
			#region " Attributes "
			// With isStatic, StaticObjectID is stored and this object is registered in
			// ClassCreator.AllStaticObjects unless that id is already taken; the first object
			// registered under an id keeps it.
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				FaceChange_ObjectID = sr.ReadInt64("StaticObjectID");
				if ((FaceChange_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(FaceChange_ObjectID))
				{
					ClassCreator.AllStaticObjects[FaceChange_ObjectID] = this;
				}
			}

			#endregion			

			// Scalars are read without an Exists check; the value for an absent key is whatever
			// ReadItem returns for it.
			ID = 	sr.ReadInt64("ID");
			Name_TagID = 	sr.ReadInt64("Name");
			Description_TagID = 	sr.ReadInt64("Description");

			// An ObjectID key is resolved against ClassCreator.StaticObjects, and an unregistered
			// id leaves the field null. Otherwise, a hash already seen by this string reader is
			// reused. A new or missing hash creates a sub-object from the nested "Group" item,
			// which is registered under the hash after it is read.
			if (sr.Exists("Group.ObjectID"))
			{
				resultID = sr.ReadInt64("Group.ObjectID");
				if (resultID != 0 && ClassCreator.StaticObjects.ContainsKey(resultID))
				{
					Group = (clFaceGroup)ClassCreator.StaticObjects[resultID];
				}
			}
            else
			if (sr.Exists("Group") || sr.Exists("Group.Hash")) 
			{
				// Example: a "Group.Hash" of 12345 already present in sr.StringReader.Objects
				// returns that instance, while a hash of 0 always builds a fresh clFaceGroup and
				// does not record it.
				hash_id = sr.ReadInt32("Group.Hash");
				if (hash_id != 0 && sr.StringReader.Exists((int) hash_id))
				{
					Group = (clFaceGroup)sr.StringReader.Objects[hash_id];
				}
				else
				{
					Group = new clFaceGroup();
					ReadItem subobj = sr.ReadObject("Group");
					Group.Deserialize(subobj, isStatic);
					if (hash_id != 0)
					{
						sr.StringReader.Objects[hash_id] = Group;
					}
				}
			}

			// Same resolution as Group, for ColorType.
			if (sr.Exists("ColorType.ObjectID"))
			{
				resultID = sr.ReadInt64("ColorType.ObjectID");
				if (resultID != 0 && ClassCreator.StaticObjects.ContainsKey(resultID))
				{
					ColorType = (clColorType)ClassCreator.StaticObjects[resultID];
				}
			}
            else
			if (sr.Exists("ColorType") || sr.Exists("ColorType.Hash")) 
			{
				hash_id = sr.ReadInt32("ColorType.Hash");
				if (hash_id != 0 && sr.StringReader.Exists((int) hash_id))
				{
					ColorType = (clColorType)sr.StringReader.Objects[hash_id];
				}
				else
				{
					ColorType = new clColorType();
					ReadItem subobj = sr.ReadObject("ColorType");
					ColorType.Deserialize(subobj, isStatic);
					if (hash_id != 0)
					{
						sr.StringReader.Objects[hash_id] = ColorType;
					}
				}
			}

			// Same resolution as Group, for Color.
			if (sr.Exists("Color.ObjectID"))
			{
				resultID = sr.ReadInt64("Color.ObjectID");
				if (resultID != 0 && ClassCreator.StaticObjects.ContainsKey(resultID))
				{
					Color = (clColor)ClassCreator.StaticObjects[resultID];
				}
			}
            else
			if (sr.Exists("Color") || sr.Exists("Color.Hash")) 
			{
				hash_id = sr.ReadInt32("Color.Hash");
				if (hash_id != 0 && sr.StringReader.Exists((int) hash_id))
				{
					Color = (clColor)sr.StringReader.Objects[hash_id];
				}
				else
				{
					Color = new clColor();
					ReadItem subobj = sr.ReadObject("Color");
					Color.Deserialize(subobj, isStatic);
					if (hash_id != 0)
					{
						sr.StringReader.Objects[hash_id] = Color;
					}
				}
			}

			OffsetColor = 	sr.ReadInt32("OffsetColor");

			// Same resolution as Group, for FacePart.
			if (sr.Exists("FacePart.ObjectID"))
			{
				resultID = sr.ReadInt64("FacePart.ObjectID");
				if (resultID != 0 && ClassCreator.StaticObjects.ContainsKey(resultID))
				{
					FacePart = (clFacePart)ClassCreator.StaticObjects[resultID];
				}
			}
            else
			if (sr.Exists("FacePart") || sr.Exists("FacePart.Hash")) 
			{
				hash_id = sr.ReadInt32("FacePart.Hash");
				if (hash_id != 0 && sr.StringReader.Exists((int) hash_id))
				{
					FacePart = (clFacePart)sr.StringReader.Objects[hash_id];
				}
				else
				{
					FacePart = new clFacePart();
					ReadItem subobj = sr.ReadObject("FacePart");
					FacePart.Deserialize(subobj, isStatic);
					if (hash_id != 0)
					{
						sr.StringReader.Objects[hash_id] = FacePart;
					}
				}
			}

			ClearFacePart = 	sr.ReadBoolean("ClearFacePart");


		}
		#endregion
	}
}
