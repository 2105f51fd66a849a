	/*
	 * Defines TokenRule, an asset that holds a rule type, two condition token types each paired
	 * with an integer value, and tag IDs for its name and description, along with the code that
	 * writes and reads it in several formats. The formats are a dictionary pack list, a plain
	 * binary stream, a field-tagged binary stream, a line-item save file and a keyed mod string.
	 * In each format a registered static object is written only as its ID and looked up again in
	 * ClassCreator's static tables on read. A shared object is written in full once and is
	 * referred to by a key after that. The pack, binary and save-file readers register each new
	 * object before filling it, so repeated or cyclic references resolve to one instance.
	 */
	namespace LogicEngine
	{
		using System;
		using System.IO;
		using System.Collections.Generic;
		using System.Xml.Serialization;


		
	    /// <summary>
	    /// IPackable is met by PackObject, Pack and UnPack, and IClonable by the three clone
	    /// methods, which all go through the copy constructor.
	    /// </summary>
	    [Serializable]
	    public class TokenRule : Asset, IPackable, IClonable
	    {
	        #region Subclasses...
            /// <summary>
            /// Raised by the parameterless constructor, so it fires for every instance made with
            /// new TokenRule(), including those built by UnPack and the deserializers. The copy
            /// constructor does not chain to that constructor, so clones are not reported.
            /// </summary>
            public static System.Action<TokenRule> OnObjectCreated;

		/// <summary>
		/// Nonzero when this rule is a static object. Deserialize sets it when isStatic is true,
		/// and Static_ObjectID exposes it so that Pack writes only a reference for such a rule.
		/// </summary>
		public long TokenRule_ObjectID;

		/// <summary>
		/// The three references may point to objects that are shared with other rules or registered
		/// as static objects, so every writer below stores them as IDs or keys instead of copying
		/// them.
		/// </summary>
		public TokenRuleType Type;
		public ConditionTokenType TokenTypeA;
		/// <summary>
		/// Zero counts as unset in Pack, CalcMaxSize and Save, which leave it out; the matching
		/// readers then keep the default, so a zero still comes back as zero.
		/// </summary>
		public int ValueA;
		public ConditionTokenType TokenTypeB;
		public int ValueB;

		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID
		{
			get { return TokenRule_ObjectID; }
		}

			#region Base methods...

		/// <summary>
		/// The null check lets construction go ahead when no handler is attached.
		/// </summary>
		public TokenRule()
		{
			if(OnObjectCreated != null)
                OnObjectCreated(this);
		}

		/// <summary>
		/// Adds no fields of its own and leaves the whole list to Asset.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~TokenRule()
		{
		}

		/// <summary>
		/// Fills an existing instance and keeps the source's ID, whereas the copy constructor
		/// assigns a new one. Name_TagID, Description_TagID and TokenRule_ObjectID keep their
		/// current values. References are shared, not duplicated. A null source leaves the object
		/// unchanged.
		/// </summary>
		public void CopyFrom(TokenRule obj)
		{
			if (obj == null)
				return;
			ID = obj.ID;
			Type = obj.Type;
			TokenTypeA = obj.TokenTypeA;
			ValueA = obj.ValueA;
			TokenTypeB = obj.TokenTypeB;
			ValueB = obj.ValueB;
		}
		// Public copy constructor
		public TokenRule (TokenRule obj)
		{
			// A null source returns before any field is set, which leaves an instance with default
			// fields.
			if (obj == null)
				return;

			// Uin.NewUIN gives the copy its own identity. TokenRule_ObjectID is not copied, so the
			// copy starts out as a non-static object.
			ID = Uin.NewUIN; // new id
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			// Each reference is shared with the source, whether or not it is registered in
			// ClassCreator.StaticObjects. Only the integer values and tag IDs are copied by value.
			if(obj.Type != null)
				if(ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
					this.Type = obj.Type;
				else
					this.Type = obj.Type;
			else
				this.Type = null;
			if(obj.TokenTypeA != null)
				if(ClassCreator.StaticObjects.ContainsKey(obj.TokenTypeA.Static_ObjectID))
					this.TokenTypeA = obj.TokenTypeA;
				else
					this.TokenTypeA = obj.TokenTypeA;
			else
				this.TokenTypeA = null;
			ValueA = obj.ValueA;
			if(obj.TokenTypeB != null)
				if(ClassCreator.StaticObjects.ContainsKey(obj.TokenTypeB.Static_ObjectID))
					this.TokenTypeB = obj.TokenTypeB;
				else
					this.TokenTypeB = obj.TokenTypeB;
			else
				this.TokenTypeB = null;
			ValueB = obj.ValueB;
		}

		public override void Clear()
		{
			// The references are only dropped, since the referenced objects may be shared with
			// other rules or be registered static objects.
			Type = null;
			TokenTypeA = null;
			ValueA = 0;
			TokenTypeB = null;
			ValueB = 0;
			base.Clear();
		}
		/// <summary>
		/// Every clone comes from the copy constructor: it gets a new ID, shares the references and
		/// does not raise OnObjectCreated.
		/// </summary>
		public TokenRule Clone()
		{
			return new TokenRule(this);
		}
		public object CloneObject()
		{
			return new TokenRule(this);
		}
		public Asset CloneParent()
		{
			return new TokenRule(this);
		}
		#endregion Base methods...

		#region For Pack/UnPack methods

		/// <summary>
		/// Pack_ID holds the pass id of the last Pack call that wrote this object, and Pack_Num
		/// holds its index in that pass's list. Together they let a second visit in the same pass
		/// return a back-reference instead of adding a duplicate entry. UnPack restores Pack_Num
		/// but not Pack_ID.
		/// </summary>
		public long Pack_ID = 0;
		public int Pack_Num = 0;

		public override List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass id, so marks left on objects by an
			// earlier PackObject call do not match this one.
			var packID = ClassCreator.NewPackID();
			// The root is packed first, and its nested references append their own dictionaries as
			// Pack recurses.
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Writes this rule as one dictionary in packList and returns a reference string made of
		/// the class name, '#' and a number. Example: in pass 7 the first visit stores Pack_ID 7
		/// and the index returned by Global.AddItem, then returns "TokenRule#" plus that index; any
		/// later visit in pass 7 returns the same string and adds nothing.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			var cn = GetType().Name;
			// A registered static object is never expanded. Only its static ID goes into the
			// reference string.
			if(Static_ObjectID != 0 &&  ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return cn + "#" + Static_ObjectID;
			}

			if(Pack_ID == packID)
				return cn + "#" + Pack_Num;
			// The dictionary is added and the marks are set before any reference is packed. If a
			// cycle leads back to this rule, the check above then returns its reference string
			// instead of recursing forever.
			var dict = new Dictionary<string, object>();
			int num = Global.AddItem(packList, dict);
			Pack_ID = packID;
            Pack_Num = num;
			dict["Pack_Num"] = num;
			
			// ID is stored as a string, and UnPack turns it back into a long with Convert.ToInt64.
			dict["ID"] = ID.ToString();
				
				
				// The test is on the Name and Description properties, but the stored values are
				// the tag IDs, which UnPack reads back into Name_TagID and Description_TagID.
				if(Name != null)
					dict["Name"] = Name_TagID.ToString();
				
				
				if(Description != null)
					dict["Description"] = Description_TagID.ToString();
				

				
				// Each reference is stored as the string returned by its own Pack, which may
				// append more dictionaries to packList. Null references and zero values are left
				// out, and UnPack keeps its defaults for keys that are missing.
				if (Type != null)
					dict["Type"] = Type.Pack(packList, packID);


				if (TokenTypeA != null)
					dict["TokenTypeA"] = TokenTypeA.Pack(packList, packID);


				if (ValueA != 0)
					dict["ValueA"] = ValueA;


				if (TokenTypeB != null)
					dict["TokenTypeB"] = TokenTypeB.Pack(packList, packID);


				if (ValueB != 0)
					dict["ValueB"] = ValueB;

			return cn + "#" + num;
		}

		/// <summary>
		/// Treats entry 0 as the root rule. It returns null for a null or empty list, for a null
		/// first entry, or when that entry does not produce a TokenRule. The objList cache is
		/// created once here and shared by the whole recursive read.
		/// </summary>
		public static TokenRule UnPackObject(List<Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new Dictionary<int, object>();
				return UnPack(packList, 0, objList) as TokenRule;
			}
			return null;
		}

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit set above the low 32 bits is a static object ID looked up in
			// ClassCreator.StaticObjects; smaller ids are list indices. Example: 5 >> 32 is 0, so
			// id 5 reads packList[5]. An unknown static ID, or an index past the end of the list,
			// returns null.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int num = (int)id;
				// An index that has already been built returns the same instance, so shared
				// references stay shared after unpacking.
				if (objList.TryGetValue(num, out object ob))
				{
					return ob;
				}

				if (num < packList.Count)
				{
					var dict = packList[num];
					// The new object goes into objList before its fields are read. A reference
					// back to this index during the nested ClassCreator.UnPack calls therefore
					// gets this same instance.
					var newObject = new TokenRule();
					objList[num] = newObject;
				
					
					if (dict.TryGetValue("Pack_Num", out object val))
						newObject.Pack_Num = Convert.ToInt32(val);
					
					if (dict.TryGetValue("ID", out val))
						newObject.ID = Convert.ToInt64(val);
					
					if (dict.TryGetValue("Name", out val))
						newObject.Name_TagID = Convert.ToInt64(val);
					
					if (dict.TryGetValue("Description", out val))
						newObject.Description_TagID = Convert.ToInt64(val);
					
					
					// Nested references are resolved by ClassCreator.UnPack with the same packList
					// and objList. A result of another type becomes null through the as cast.
					if (dict.TryGetValue("Type", out val))
						newObject.Type = ClassCreator.UnPack(val, packList, objList) as TokenRuleType;


					if (dict.TryGetValue("TokenTypeA", out val))
						newObject.TokenTypeA = ClassCreator.UnPack(val, packList, objList) as ConditionTokenType;


					if (dict.TryGetValue("ValueA", out val))
						newObject.ValueA = Convert.ToInt32(val);


					if (dict.TryGetValue("TokenTypeB", out val))
						newObject.TokenTypeB = ClassCreator.UnPack(val, packList, objList) as ConditionTokenType;


					if (dict.TryGetValue("ValueB", out val))
						newObject.ValueB = Convert.ToInt32(val);

					return newObject;
				}
			}
			return null;
        }
        #endregion For Pack/UnPack methods

        #region For Binary serialization
        #region Serialize...
        public override void SerializeToBinFile (string fileName)
		{
			// The zip variants run the same serializer and pass the bytes through
			// Utils.CompressData before writing.
			File.WriteAllBytes (fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip (string fileName)
		{
			File.WriteAllBytes (fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// The output begins with the class name written by SerializeBin(GBufferWriter), which
		/// DeserializeBin(byte[]) reads and discards before reading the fields.
		/// </summary>
		public override byte[] SerializeBin ()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin (bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip ()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin (bw);
				return Utils.CompressData (bw.ToArray());
			}
		}
		/// <summary>
		/// The field order is fixed and must match DeserializeBin(GBufferReader): class name, ID,
		/// Name_TagID, Description_TagID, Type, TokenTypeA, ValueA, TokenTypeB, ValueB. The class
		/// name is written here, after any hash marker the caller wrote, which is the spot where
		/// the reader of a nested reference reads it to pick a class through ClassCreator.Create.
		/// </summary>
		public override void SerializeBin (GBufferWriter bw)
		{
			bw.Write("TokenRule");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			// Writing refs/inst
			if (Type == null)
			{
				// A reference takes one of three shapes: -1 for null; -2 followed by the static
				// ID; or the object's HashID, followed by the object itself only the first time
				// this writer meets that HashID. Example: if TokenTypeA and TokenTypeB are the
				// same non-static object, A writes its HashID and full body, and B writes only the
				// HashID.
				bw.Write(-1);
			}
			else if(Type.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Type.Static_ObjectID);
			}
			else
			{
				var hashID = Type.HashID;
				bw.Write(hashID);
				// Проверяем- не сохранялся ли этот объект раньше...
				if (!bw.ContainSavedObject(hashID))
				{
					// The HashID is recorded before the nested write, so a cycle back to this
					// object writes only the HashID.
					bw.AddToSaveObject(hashID);
					Type.SerializeBin (bw);
				}
			}
			// Writing refs/inst
			if (TokenTypeA == null)
			{
				bw.Write(-1);
			}
			else if(TokenTypeA.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenTypeA.Static_ObjectID);
			}
			else
			{
				var hashID = TokenTypeA.HashID;
				bw.Write(hashID);
				// Проверяем- не сохранялся ли этот объект раньше...
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					TokenTypeA.SerializeBin (bw);
				}
			}
			// The integer values sit between the references at these exact points, and the reader
			// must take them in the same order.
			bw.Write(ValueA);
			// Writing refs/inst
			if (TokenTypeB == null)
			{
				bw.Write(-1);
			}
			else if(TokenTypeB.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenTypeB.Static_ObjectID);
			}
			else
			{
				var hashID = TokenTypeB.HashID;
				bw.Write(hashID);
				// Проверяем- не сохранялся ли этот объект раньше...
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					TokenTypeB.SerializeBin (bw);
				}
			}
			bw.Write(ValueB);
		}

		public override void SerializeToBinFileVersionSafe (string fileName)
		{
			File.WriteAllBytes (fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip (string fileName)
		{
			File.WriteAllBytes (fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe ()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe (bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip ()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe (bw);
				return Utils.CompressData (bw.ToArray());
			}
		}

		// Writes the field header and a placeholder for the field end position
		private static int BeginVersionSafeField (GBufferWriter bw, string hashID, string hashName)
		{
			bw.Write(hashID);
			bw.Write(hashName);
			// The current position is written as a placeholder and returned as the slot. Example:
			// a slot at byte 40 whose field data ends at byte 60 is later overwritten with 60.
			// That is an absolute position, not a length, and DeserializeFieldVersionSafe seeks
			// straight to it when it does not know the field.
			var endPosSlot = bw.Position;
			bw.Write(endPosSlot);
			return endPosSlot;
		}
		// Stores the field end position into the placeholder
		private static void EndVersionSafeField (GBufferWriter bw, int endPosSlot)
		{
			// The writer seeks back, fills in the slot and returns to the end, so the next field
			// continues where this one finished.
			var endPos = bw.Position;
			bw.Position = endPosSlot;
			bw.Write(endPos);
			bw.Position = endPos;
		}

		/// <summary>
		/// Each field is written as hash ID, hash name, end position and then its data. A reader
		/// can therefore match fields by either key, in any order, and skip fields it does not
		/// know.
		/// </summary>
		public override void SerializeBinVersionSafe (GBufferWriter bw)
		{
			bw.Write("TokenRule");
			// This count must equal the number of fields that follow, eight here, because
			// DeserializeBinVersionSafe reads exactly that many fields.
			bw.Write(8);
			int slot;

			// The first key is built from two numbers and the second from the field's name and
			// type. ReadField registers both keys for each field, so either one found in the
			// stream selects the same reader.
			slot = BeginVersionSafeField(bw, Utils.GetHash(3854986338613201393L, 8L), Utils.GetHash("ID", "long"));
			bw.Write(ID);
			EndVersionSafeField(bw, slot);

			slot = BeginVersionSafeField(bw, Utils.GetHash(8034326776488789977L, 8L), Utils.GetHash("Name", "long"));
			bw.Write(Name_TagID);
			EndVersionSafeField(bw, slot);

			slot = BeginVersionSafeField(bw, Utils.GetHash(1699941084605888104L, 8L), Utils.GetHash("Description", "long"));
			bw.Write(Description_TagID);
			EndVersionSafeField(bw, slot);

			// References use the same -1, -2 and HashID shapes as SerializeBin, but nested objects
			// are written with SerializeBinVersionSafe, which the ReadField readers match by
			// calling DeserializeBinVersionSafe.
			slot = BeginVersionSafeField(bw, Utils.GetHash(5727623542871666514L, 4574709024029129066L), Utils.GetHash("Type", "TokenRuleType"));
			// Writing refs/inst
			if (Type == null)
			{
				bw.Write(-1);
			}
			else if(Type.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Type.Static_ObjectID);
			}
			else
			{
				var hashID = Type.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					Type.SerializeBinVersionSafe (bw);
				}
			}
			EndVersionSafeField(bw, slot);

			slot = BeginVersionSafeField(bw, Utils.GetHash(7457012560412783202L, 6304981671079182696L), Utils.GetHash("TokenTypeA", "ConditionTokenType"));
			// Writing refs/inst
			if (TokenTypeA == null)
			{
				bw.Write(-1);
			}
			else if(TokenTypeA.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenTypeA.Static_ObjectID);
			}
			else
			{
				var hashID = TokenTypeA.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					TokenTypeA.SerializeBinVersionSafe (bw);
				}
			}
			EndVersionSafeField(bw, slot);

			slot = BeginVersionSafeField(bw, Utils.GetHash(3421780457741069171L, 1L), Utils.GetHash("ValueA", "int"));
			bw.Write(ValueA);
			EndVersionSafeField(bw, slot);

			slot = BeginVersionSafeField(bw, Utils.GetHash(5727630348465452730L, 6304981671079182696L), Utils.GetHash("TokenTypeB", "ConditionTokenType"));
			// Writing refs/inst
			if (TokenTypeB == null)
			{
				bw.Write(-1);
			}
			else if(TokenTypeB.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenTypeB.Static_ObjectID);
			}
			else
			{
				var hashID = TokenTypeB.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					TokenTypeB.SerializeBinVersionSafe (bw);
				}
			}
			EndVersionSafeField(bw, slot);

			slot = BeginVersionSafeField(bw, Utils.GetHash(5151162733341158711L, 1L), Utils.GetHash("ValueB", "int"));
			bw.Write(ValueB);
			EndVersionSafeField(bw, slot);
		}
		#endregion Serialize...

		#region Deserialize...
		/// <summary>
		/// A missing file is ignored and the object keeps its current values. The same holds for
		/// the other file loaders below.
		/// </summary>
		public override void DeserializeFromBinFile (string fileName)
		{
			if (File.Exists (fileName))
				DeserializeBin (File.ReadAllBytes (fileName));
		}
		public override void DeserializeFromBinFileZip (string fileName)
		{
			if (File.Exists (fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		/// <summary>
		/// The leading class name is read and discarded, and the rest is read into this object in
		/// place.
		/// </summary>
		public override void DeserializeBin (byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip (byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Expects the reader to sit just after the class name, and reads the fields in the order
		/// SerializeBin writes them. For each reference, readFlag -1 means null, -2 means a static
		/// ID follows, and any other value is a HashID.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int readFlag = 0;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			// Reading refs/inst
			readFlag = br.ReadInt32();
			if(readFlag == -1)
			{
				Type = null;
			}
			else if(readFlag == -2)
			{
				// A static ID that is zero or not registered in ClassCreator.StaticObjects leaves
				// the field null. The ID has still been read, so the fields after it stay aligned.
				var id =  br.ReadInt64();
				if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
				{
					Type = (ClassCreator.StaticObjects[id]) as TokenRuleType;
				}
				else
				{
					Type = null;
				}
			}
			else
			{
				// Проверяем- не читался ли этот объект раньше...
				if (br.ContainReadObject(readFlag))
				{
					// A HashID this reader has already seen resolves to the instance built the
					// first time, which keeps shared references shared.
					Type = br.GetReadObject(readFlag) as TokenRuleType;
				}
				else
				{
					// читаем имя класса объекта чтобы создать правильный объект
					Type = ClassCreator.Create(br.ReadString()) as TokenRuleType;
					if(Type != null)
					{
						// The new instance is recorded under its HashID before its body is read,
						// so a nested reference back to it resolves to this instance.
						br.AddToReadObject(readFlag, Type);
						// Nested objects are read with the plain reader, matching the plain
						// SerializeBin that writes them.
						Type.DeserializeBin (br);
					}
				}
			}
			// Reading refs/inst
			readFlag = br.ReadInt32();
			if(readFlag == -1)
			{
				TokenTypeA = null;
			}
			else if(readFlag == -2)
			{
				var id =  br.ReadInt64();
				if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
				{
					TokenTypeA = (ClassCreator.StaticObjects[id]) as ConditionTokenType;
				}
				else
				{
					TokenTypeA = null;
				}
			}
			else
			{
				// Проверяем- не читался ли этот объект раньше...
				if (br.ContainReadObject(readFlag))
				{
					TokenTypeA = br.GetReadObject(readFlag) as ConditionTokenType;
				}
				else
				{
					// читаем имя класса объекта чтобы создать правильный объект
					TokenTypeA = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
					if(TokenTypeA != null)
					{
						br.AddToReadObject(readFlag, TokenTypeA);
						TokenTypeA.DeserializeBin (br);
					}
				}
			}
			// Read between the two token references, matching the position where SerializeBin
			// writes it.
			ValueA = br.ReadInt32();
			// Reading refs/inst
			readFlag = br.ReadInt32();
			if(readFlag == -1)
			{
				TokenTypeB = null;
			}
			else if(readFlag == -2)
			{
				var id =  br.ReadInt64();
				if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
				{
					TokenTypeB = (ClassCreator.StaticObjects[id]) as ConditionTokenType;
				}
				else
				{
					TokenTypeB = null;
				}
			}
			else
			{
				// Проверяем- не читался ли этот объект раньше...
				if (br.ContainReadObject(readFlag))
				{
					TokenTypeB = br.GetReadObject(readFlag) as ConditionTokenType;
				}
				else
				{
					// читаем имя класса объекта чтобы создать правильный объект
					TokenTypeB = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
					if(TokenTypeB != null)
					{
						br.AddToReadObject(readFlag, TokenTypeB);
						TokenTypeB.DeserializeBin (br);
					}
				}
			}
			ValueB = br.ReadInt32();
		}

		/// <summary>
		/// Skips the class name and returns a new rule filled from the remaining bytes. The new
		/// instance raises OnObjectCreated.
		/// </summary>
		public static TokenRule DeserializeObject (byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return TokenRule.DeserializeObject(br);
			}
		}
		/// <summary>
		/// Assumes the caller has already consumed the class name.
		/// </summary>
		public static TokenRule DeserializeObject (GBufferReader br)
		{
			var newObject = new TokenRule ();
			newObject.DeserializeBin (br);
			return newObject;
		}

		/// <summary>
		/// Maps each field key to a reader that pulls that field's data from the stream into a
		/// given rule. The static constructor fills it once, and every instance shares it.
		/// </summary>
		private delegate void DReadTokenRuleField(GBufferReader br, TokenRule obj);
		private static Dictionary<string, DReadTokenRuleField> ReadField;

		/// <summary>
		/// Each reader is stored under two keys, the name-and-type hash and the numeric hash,
		/// through a chained assignment, so a field is found whichever key the stream uses. The
		/// reference readers mirror DeserializeBin, except that nested objects are read with
		/// DeserializeBinVersionSafe.
		/// </summary>
		static TokenRule()
		{
			ReadField = new Dictionary<string, DReadTokenRuleField>();
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] =
				(GBufferReader br, TokenRule obj) => obj.ID = br.ReadInt64();
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] =
				(GBufferReader br, TokenRule obj) => obj.Name_TagID = br.ReadInt64();
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] =
				(GBufferReader br, TokenRule obj) => obj.Description_TagID = br.ReadInt64();
			ReadField[Utils.GetHash("Type", "TokenRuleType")] = ReadField[Utils.GetHash(5727623542871666514L, 4574709024029129066L)] =
				(GBufferReader br, TokenRule obj) => {
					int readFlag = 0;
					// Reading refs/inst
					readFlag = br.ReadInt32();
					if(readFlag == -1)
					{
						obj.Type = null;
					}
					else if(readFlag == -2)
					{
						var id =  br.ReadInt64();
						if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						{
							obj.Type = (ClassCreator.StaticObjects[id]) as TokenRuleType;
						}
						else
						{
							obj.Type = null;
						}
					}
					else
					{
						// Проверяем- не читался ли этот объект раньше...
						if (br.ContainReadObject(readFlag))
						{
							obj.Type = br.GetReadObject(readFlag) as TokenRuleType;
						}
						else
						{
							// читаем имя класса объекта чтобы создать правильный объект
							obj.Type = ClassCreator.Create(br.ReadString()) as TokenRuleType;
							if(obj.Type != null)
							{
								br.AddToReadObject(readFlag, obj.Type);
								obj.Type.DeserializeBinVersionSafe (br);
							}
						}
					}
				};
			ReadField[Utils.GetHash("TokenTypeA", "ConditionTokenType")] = ReadField[Utils.GetHash(7457012560412783202L, 6304981671079182696L)] =
				(GBufferReader br, TokenRule obj) => {
					int readFlag = 0;
					// Reading refs/inst
					readFlag = br.ReadInt32();
					if(readFlag == -1)
					{
						obj.TokenTypeA = null;
					}
					else if(readFlag == -2)
					{
						var id =  br.ReadInt64();
						if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						{
							obj.TokenTypeA = (ClassCreator.StaticObjects[id]) as ConditionTokenType;
						}
						else
						{
							obj.TokenTypeA = null;
						}
					}
					else
					{
						// Проверяем- не читался ли этот объект раньше...
						if (br.ContainReadObject(readFlag))
						{
							obj.TokenTypeA = br.GetReadObject(readFlag) as ConditionTokenType;
						}
						else
						{
							// читаем имя класса объекта чтобы создать правильный объект
							obj.TokenTypeA = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
							if(obj.TokenTypeA != null)
							{
								br.AddToReadObject(readFlag, obj.TokenTypeA);
								obj.TokenTypeA.DeserializeBinVersionSafe (br);
							}
						}
					}
				};
			ReadField[Utils.GetHash("ValueA", "int")] = ReadField[Utils.GetHash(3421780457741069171L, 1L)] =
				(GBufferReader br, TokenRule obj) => obj.ValueA = br.ReadInt32();
			ReadField[Utils.GetHash("TokenTypeB", "ConditionTokenType")] = ReadField[Utils.GetHash(5727630348465452730L, 6304981671079182696L)] =
				(GBufferReader br, TokenRule obj) => {
					int readFlag = 0;
					// Reading refs/inst
					readFlag = br.ReadInt32();
					if(readFlag == -1)
					{
						obj.TokenTypeB = null;
					}
					else if(readFlag == -2)
					{
						var id =  br.ReadInt64();
						if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
						{
							obj.TokenTypeB = (ClassCreator.StaticObjects[id]) as ConditionTokenType;
						}
						else
						{
							obj.TokenTypeB = null;
						}
					}
					else
					{
						// Проверяем- не читался ли этот объект раньше...
						if (br.ContainReadObject(readFlag))
						{
							obj.TokenTypeB = br.GetReadObject(readFlag) as ConditionTokenType;
						}
						else
						{
							// читаем имя класса объекта чтобы создать правильный объект
							obj.TokenTypeB = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
							if(obj.TokenTypeB != null)
							{
								br.AddToReadObject(readFlag, obj.TokenTypeB);
								obj.TokenTypeB.DeserializeBinVersionSafe (br);
							}
						}
					}
				};
			ReadField[Utils.GetHash("ValueB", "int")] = ReadField[Utils.GetHash(5151162733341158711L, 1L)] =
				(GBufferReader br, TokenRule obj) => obj.ValueB = br.ReadInt32();
		}

		/// <summary>
		/// Reads the field count and then that many tagged fields. Any exception stops the read, is
		/// logged through Error.AddError and makes the method return false; fields read before the
		/// failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe (GBufferReader br)
		{
			var retValue = true;
			try
			{
				var fCount = br.ReadInt32();
				for (int fi = 0; fi < fCount; fi++)
					DeserializeFieldVersionSafe (br);
			}
			catch(Exception ex)
			{
				retValue = false;
				Error.AddError (ex.Message);
			}
			return retValue;
		}
		/// <summary>
		/// Looks the field up first by hash ID and then by hash name, logging a message when the
		/// first lookup fails. An unknown field is skipped by moving to the end position stored by
		/// EndVersionSafeField, so one unknown field does not shift the fields after it.
		/// </summary>
		void DeserializeFieldVersionSafe (GBufferReader br)
		{
			var hashID = br.ReadString();
			var hashName = br.ReadString();
			var size = br.ReadInt32();
			if (ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID TokenRule." + hashName + " not found. Try load by hashName...");
				if(ReadField.ContainsKey(hashName))
				{
					ReadField[hashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName TokenRule." + hashName + " not found. Goto next field.");
					// просто пропускаем это поле- переходим на следующее
					br.Position = size;
				}
			}
		}

		/// <summary>
		/// These file variants drop the bool result, so a failed read shows only through the
		/// messages logged to Error.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip (string fileName)
		{
			if (File.Exists (fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public override void DeserializeFromBinFileVersionSafe (string fileName)
		{
			if (File.Exists (fileName))
				DeserializeBinVersionSafe (File.ReadAllBytes (fileName));
		}

		/// <summary>
		/// Skips the class name and discards the success flag.
		/// </summary>
		public override void DeserializeBinVersionSafe (byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip (byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Returns a new rule even when the read fails; any field that was not read keeps its
		/// default.
		/// </summary>
		public static TokenRule DeserializeObjectVersionSafe (byte[] data)
		{
			using (var br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return TokenRule.DeserializeObjectVersionSafe(br);
			}
		}
		public static TokenRule DeserializeObjectVersionSafe (GBufferReader br)
		{
			var newObject = new TokenRule ();
			newObject.DeserializeBinVersionSafe (br);
			return newObject;
		}
		#endregion Deserialize...
		#endregion For Binary serialization

		#region For ProgressBar...
		/// <summary>
		/// Adds this rule's share to the progress total: one at the start and one at the end, one
		/// for each nonzero scalar, and for each reference either one, when it is static or already
		/// visited, or the referenced object's full share. Example: ID 5, zero Name and
		/// Description, a static Type, no token types, ValueA 3 and ValueB 0 give two MaxValue
		/// increments and three IncMax(1) calls.
		/// </summary>
		public override void CalcMaxSize (ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) // Field not Null
			{
				pc.IncMax(1);
			}
			if (Name_TagID != 0) // Field not Null
			{
				pc.IncMax(1);
			}
			if (Description_TagID != 0) // Field not Null
			{
				pc.IncMax(1);
			}
			if (Type != null) // Field not Null
			{
				if(Type.TokenRuleType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					// ObjSet is keyed by GetHashCode, with the same branches Save uses, so a
					// shared object is counted in full only once.
					if (!pc.ObjSet.Contains (Type.GetHashCode ()))
					{
						pc.ObjSet.Add (Type.GetHashCode ());
						Type.CalcMaxSize (pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			if (TokenTypeA != null) // Field not Null
			{
				if(TokenTypeA.ConditionTokenType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains (TokenTypeA.GetHashCode ()))
					{
						pc.ObjSet.Add (TokenTypeA.GetHashCode ());
						TokenTypeA.CalcMaxSize (pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			if (ValueA != 0) // Field not Null
			{
				pc.IncMax(1);
			}
			if (TokenTypeB != null) // Field not Null
			{
				if(TokenTypeB.ConditionTokenType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains (TokenTypeB.GetHashCode ()))
					{
						pc.ObjSet.Add (TokenTypeB.GetHashCode ());
						TokenTypeB.CalcMaxSize (pc);
					}
					else
					{
						pc.IncMax(1);
					}
				}
			}
			if (ValueB != 0) // Field not Null
			{
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		#endregion For ProgressBar...

		#region For Save/Load into *.yaml...

		
		/// <summary>
		/// When a progress object is given, CalcMaxSize runs first so the total is known before
		/// writing. The rule is then written as the root item, with its own hash code as the hash,
		/// and the buffer is copied to the file.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			byte[] data = null;
			using (var fs = new FileStringSaver(prg))
			{
				Save(fs, "TokenRule", "6F7C9B284907A804", ((uint)GetHashCode()).ToString());

				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		
		
		/// <summary>
		/// Works like Save, except that FileStringSaver writes straight to the named file instead
		/// of building a byte array first.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			using (var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "TokenRule", "6F7C9B284907A804", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' item that opens the object, one 'P' item for each nonzero or non-null
		/// field, and an 'E' item with the same name and field ID that closes it; Load stops at
		/// that 'E'. A nonempty objID adds ClassID and FieldType to the opening item. An empty
		/// objID writes only the name, key and hash.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "") {
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6F7C9B284907A804", FieldID = objID, KeyValue = key, Hash = objHash });
			} else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			
			
			
			// Zero scalars are left out, and Load leaves such fields at whatever value the object
			// already holds.
			if (ID != 0) {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			}
				
			
			
			if (Name_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			}

			
			
			if (Description_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			}

				
			
			// A reference becomes a 'P' item with StaticID for a static object; the full nested
			// object the first time its hash code appears in fs.ObjSet; or a 'P' item carrying
			// only its Hash after that. The hash is added before the nested Save, so a cycle back
			// to the object ends in the Hash form.
			if (Type != null) 
			{
				if (Type.TokenRuleType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Type", ClassID = "3F7CA19E9807B96A", FieldType = "Class", FieldID = "4F7C9B441807AF52", StaticID = Type.TokenRuleType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Type.GetHashCode()))
					{
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "4F7C9B441807AF52", ((uint)Type.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "3F7CA19E9807B96A", FieldType = "Class", FieldID = "4F7C9B441807AF52" });
					}
				}
			}
				
			
			
			if (TokenTypeA != null) 
			{
				if (TokenTypeA.ConditionTokenType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "TokenTypeA", ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "677CA16A2D07B262", StaticID = TokenTypeA.ConditionTokenType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(TokenTypeA.GetHashCode()))
					{
						fs.ObjSet.Add(TokenTypeA.GetHashCode());
						TokenTypeA.Save(fs, "TokenTypeA", "677CA16A2D07B262", ((uint)TokenTypeA.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "TokenTypeA", Hash = ((uint)TokenTypeA.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "677CA16A2D07B262" });
					}
				}
			}

				
			
			if (ValueA != 0) {
				fs.Write(new FSItem('P') { Name = "ValueA", FieldType = "Int", FieldID = "2F7C9B326B07AB73", Value = ValueA.ToString() });
			}
				
			
			
			if (TokenTypeB != null) 
			{
				if (TokenTypeB.ConditionTokenType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "TokenTypeB", ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "4F7CA174A507B6BA", StaticID = TokenTypeB.ConditionTokenType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(TokenTypeB.GetHashCode()))
					{
						fs.ObjSet.Add(TokenTypeB.GetHashCode());
						TokenTypeB.Save(fs, "TokenTypeB", "4F7CA174A507B6BA", ((uint)TokenTypeB.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "TokenTypeB", Hash = ((uint)TokenTypeB.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "4F7CA174A507B6BA" });
					}
				}
			}

				
			
			if (ValueB != 0) {
				fs.Write(new FSItem('P') { Name = "ValueB", FieldType = "Int", FieldID = "477C9B36C507AD37", Value = ValueB.ToString() });
			}
							
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		
		/// <summary>
		/// Load hands FileStringLoader the file's bytes, while LoadStr hands it the path.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName)) {
				using (var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
					Load(fs);
			}
		}
		
		
		
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName)) {
				using (var fs = new FileStringLoader(fileName, prg))
					Load(fs);
			}
		}
		
		/// <summary>
		/// Reads items until an 'E' item or the end of input, sending each item to a case by its
		/// FieldID and ignoring unknown FieldIDs. The root's own opening item matches no case and
		/// is passed over. For a nested object, the 'E' that closes it returns control to the
		/// caller's loop.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile) {
				var fsi = sr.Read();
				if (fsi.Mode == 'E')
					return;
				
				switch(fsi.FieldID) {
					
					// When FieldType matches, the value is taken from the item. Otherwise items
					// are skipped until an 'E' item with this field ID or the end of input.
					case "357FA9A67F0609F1":
						{
							var fv = fsi;
							// ID:long
							if (fsi.FieldType == "Long") {
								if (fv.Mode == 'E' && fv.FieldID == "357FA9A67F0609F1")
									{ break; }
								ID = fv.AsLong();
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "357FA9A67F0609F1"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "357FA9A67F0609F1")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
					
					case "6F7FA9A2B20607D9":
						{
							var fv = fsi;
							// Name:TagID
							if (fsi.FieldType == "Long") {
								if (fv.Mode == 'E' && fv.FieldID == "6F7FA9A2B20607D9")
									{ break; }
								Name_TagID = fv.AsLong();
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "6F7FA9A2B20607D9"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "6F7FA9A2B20607D9")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
					
					case "17976768E706B668":
						{
							var fv = fsi;
							// Description:TagID
							if (fsi.FieldType == "Long") {
								if (fv.Mode == 'E' && fv.FieldID == "17976768E706B668")
									{ break; }
								Description_TagID = fv.AsLong();
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "17976768E706B668"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "17976768E706B668")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
					
					// A reference is resolved first by StaticID in ClassCreator.StaticObjects,
					// then by Hash among objects this loader has already built, and finally, for
					// an 'O' item only, by a new object loaded from the items that follow.
					// Example: Save writes the first occurrence as 'O' with hash 123 and later
					// ones as 'P' with Hash 123. The first occurrence builds the object and
					// registers it, and the later ones find it by hash.
					case "4F7C9B441807AF52":
						{
							var fv = fsi;
							// Type:TokenRuleType
							if (fsi.FieldType == "Class" && fsi.ClassID == "3F7CA19E9807B96A") {
								if (fv.Mode == 'E' && fv.FieldID == "4F7C9B441807AF52")
									{ break; }
								long staticId = 0;
								uint hashId = 0;
								TokenRuleType res = null;
								// If StaticID fails to parse, staticId stays 0, and the code falls
								// through to the hash lookup.
								if (!string.IsNullOrEmpty (fv.StaticID) && fv.StaticID != "0")
									long.TryParse (fv.StaticID, out staticId);
								if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey (staticId))
									{ res = ClassCreator.StaticObjects [staticId] as TokenRuleType; }
								else {
									if (!string.IsNullOrEmpty (fv.Hash) && fv.Hash != "0")
										uint.TryParse (fv.Hash, out hashId);
									if (hashId != 0 && sr.Exists (hashId))
										{ res = sr.Objects[hashId] as TokenRuleType; }
									else if (fv.Mode != 'P') {
										// The new object is stored under its hash before its Load
										// runs, so references inside it resolve to it. A 'P' item
										// whose hash is not yet known leaves the field null.
										res = new TokenRuleType();
										if (hashId != 0)
											{ sr.Objects [hashId] = res; }
										res.Load(sr);
									}
								}
								Type = res;
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "4F7C9B441807AF52"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "4F7C9B441807AF52")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
					
					// Same resolution order as the Type case, for a ConditionTokenType.
					case "677CA16A2D07B262":
						{
							var fv = fsi;
							// TokenTypeA:ConditionTokenType
							if (fsi.FieldType == "Class" && fsi.ClassID == "577FCB6CB4060168") {
								if (fv.Mode == 'E' && fv.FieldID == "677CA16A2D07B262")
									{ break; }
								long staticId = 0;
								uint hashId = 0;
								ConditionTokenType res = null;
								if (!string.IsNullOrEmpty (fv.StaticID) && fv.StaticID != "0")
									long.TryParse (fv.StaticID, out staticId);
								if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey (staticId))
									{ res = ClassCreator.StaticObjects [staticId] as ConditionTokenType; }
								else {
									if (!string.IsNullOrEmpty (fv.Hash) && fv.Hash != "0")
										uint.TryParse (fv.Hash, out hashId);
									if (hashId != 0 && sr.Exists (hashId))
										{ res = sr.Objects[hashId] as ConditionTokenType; }
									else if (fv.Mode != 'P') {
										res = new ConditionTokenType();
										if (hashId != 0)
											{ sr.Objects [hashId] = res; }
										res.Load(sr);
									}
								}
								TokenTypeA = res;
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "677CA16A2D07B262"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "677CA16A2D07B262")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
					
					// Same pattern as the long fields, matched on the Int field type.
					case "2F7C9B326B07AB73":
						{
							var fv = fsi;
							// ValueA:int
							if (fsi.FieldType == "Int") {
								if (fv.Mode == 'E' && fv.FieldID == "2F7C9B326B07AB73")
									{ break; }
								ValueA = fv.AsInt();
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "2F7C9B326B07AB73"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "2F7C9B326B07AB73")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
					
					// Same resolution order as the Type case, for a ConditionTokenType.
					case "4F7CA174A507B6BA":
						{
							var fv = fsi;
							// TokenTypeB:ConditionTokenType
							if (fsi.FieldType == "Class" && fsi.ClassID == "577FCB6CB4060168") {
								if (fv.Mode == 'E' && fv.FieldID == "4F7CA174A507B6BA")
									{ break; }
								long staticId = 0;
								uint hashId = 0;
								ConditionTokenType res = null;
								if (!string.IsNullOrEmpty (fv.StaticID) && fv.StaticID != "0")
									long.TryParse (fv.StaticID, out staticId);
								if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey (staticId))
									{ res = ClassCreator.StaticObjects [staticId] as ConditionTokenType; }
								else {
									if (!string.IsNullOrEmpty (fv.Hash) && fv.Hash != "0")
										uint.TryParse (fv.Hash, out hashId);
									if (hashId != 0 && sr.Exists (hashId))
										{ res = sr.Objects[hashId] as ConditionTokenType; }
									else if (fv.Mode != 'P') {
										res = new ConditionTokenType();
										if (hashId != 0)
											{ sr.Objects [hashId] = res; }
										res.Load(sr);
									}
								}
								TokenTypeB = res;
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "4F7CA174A507B6BA"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "4F7CA174A507B6BA")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
					
					case "477C9B36C507AD37":
						{
							var fv = fsi;
							// ValueB:int
							if (fsi.FieldType == "Int") {
								if (fv.Mode != 'E' || fv.FieldID != "477C9B36C507AD37")
									ValueB = fv.AsInt();
							} else {
								if (!(fv.Mode == 'E' && fv.FieldID == "477C9B36C507AD37"))
									do {
										fv = sr.Read();
										if (fv.Mode == 'E' && fv.FieldID == "477C9B36C507AD37")
											{ break; }
										if (sr.EndFile)
											{ break; }
									} while (true);
							}
							break;
						}
				}
			}
		}
		
		#region For ModFiles...
		// Загрузка данных из *.mod
		public override void LoadMod(string data)
		{
			// Parses the text, takes the child named TokenRule and applies it only when that child
			// has fields. The finally block frees the root whether or not LoadMod throws, and any
			// exception reaches the caller.
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
                {
                    var sri = sr.RootObject.ReadObject("TokenRule");
                    try
                    {
                        if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
                            LoadMod(sri);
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
		/// Applies only the keys present in the item, so absent keys leave the current values
		/// unchanged and a mod can change just selected fields of an existing rule.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			
			var staticId = (long)0;
			var rio = (ReadItem)null;
			if (sr.Exists("ID")) {
				ID = sr.ReadInt64("ID");
			}
			
			if (sr.Exists("Name")) {
				Name_TagID = sr.ReadInt64("Name");
			}
			
			if (sr.Exists("Description")) {
				Description_TagID = sr.ReadInt64("Description");
			}
			
			// A ValueID replaces the reference with the matching registered static object. Without
			// one, the object is loaded in place from its own sub-item, and is created first when
			// the field is empty.
			if (sr.Exists("Type")) {
				rio = sr.ReadObject("Type");
				if (rio != null) {
					if (rio.Exists("ValueID")) {
						// A ValueID that is zero or not in ClassCreator.AllStaticObjects leaves
						// the field as it was. The in-place path edits the object already
						// referenced, so any other holder of that object sees the change too.
						staticId = rio.ReadInt64("ValueID");
						if (staticId != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId))
							Type = ClassCreator.AllStaticObjects[staticId] as TokenRuleType;
					} else {
						(Type ?? (Type = new TokenRuleType())).LoadMod(rio);
					}
				}
			}
			
			if (sr.Exists("TokenTypeA")) {
				rio = sr.ReadObject("TokenTypeA");
				if (rio != null) {
					if (rio.Exists("ValueID")) {
						staticId = rio.ReadInt64("ValueID");
						if (staticId != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId))
							TokenTypeA = ClassCreator.AllStaticObjects[staticId] as ConditionTokenType;
					} else {
						(TokenTypeA ?? (TokenTypeA = new ConditionTokenType())).LoadMod(rio);
					}
				}
			}
			
			if (sr.Exists("ValueA")) {
				ValueA = sr.ReadInt32("ValueA");
			}
			
			if (sr.Exists("TokenTypeB")) {
				rio = sr.ReadObject("TokenTypeB");
				if (rio != null) {
					if (rio.Exists("ValueID")) {
						staticId = rio.ReadInt64("ValueID");
						if (staticId != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId))
							TokenTypeB = ClassCreator.AllStaticObjects[staticId] as ConditionTokenType;
					} else {
						(TokenTypeB ?? (TokenTypeB = new ConditionTokenType())).LoadMod(rio);
					}
				}
			}
			
			if (sr.Exists("ValueB")) {
				ValueB = sr.ReadInt32("ValueB");
			}
		}

		/// <summary>
		/// The same wrapper as LoadMod(string), applying InitMod to the TokenRule child instead.
		/// </summary>
		public override void InitMod (string data)
		{
			using (var sr = new GStringReader (data))
			{
				if (sr.RootObject != null)
                {
                    var sri = sr.RootObject.ReadObject("TokenRule");
                    try
                    {
                        if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
                            InitMod (sri);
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
		/// Resolves only the three references, and only through ValueID entries found in
		/// ClassCreator.AllStaticObjects. Scalar fields, and references without a ValueID, are left
		/// untouched.
		/// </summary>
		public override void InitMod (ReadItem sr)
		{
			if (sr == null)
				return;
			
			var staticId = (long)0;
			var rio = (ReadItem)null;
			if (sr.Exists("Type")) {
				rio = sr.ReadObject("Type");
				if (rio != null && rio.Exists("ValueID")) {
					staticId = rio.ReadInt64("ValueID");
					if (staticId != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId))
						Type = ClassCreator.AllStaticObjects[staticId] as TokenRuleType;
				}
			}
			if (sr.Exists("TokenTypeA")) {
				rio = sr.ReadObject("TokenTypeA");
				if (rio != null && rio.Exists("ValueID")) {
					staticId = rio.ReadInt64("ValueID");
					if (staticId != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId))
						TokenTypeA = ClassCreator.AllStaticObjects[staticId] as ConditionTokenType;
				}
			}
			if (sr.Exists("TokenTypeB")) {
				rio = sr.ReadObject("TokenTypeB");
				if (rio != null && rio.Exists("ValueID")) {
					staticId = rio.ReadInt64("ValueID");
					if (staticId != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticId))
						TokenTypeB = ClassCreator.AllStaticObjects[staticId] as ConditionTokenType;
				}
			}
		}
		#endregion For ModFiles...

		#region For ModString (Serialize/Deserialize)...
		/// <summary>
		/// An empty tag name falls back to TokenRule, the same default that Deserialize uses, so
		/// the two agree when no name is given.
		/// </summary>
		public override string Serialize (string tag_name)
		{
			if(tag_name == "")
				tag_name = "TokenRule";
			using (var sw = new GStringWriter ())
			{
				Serialize (sw, tag_name);
				return sw.ToString ();
			}
        }
        
		/// <summary>
		/// Always writes ClassID, the tag IDs and both values. Each non-null reference adds either
		/// its static object ID or its hash code, with the full nested block under the field name
		/// the first time. A null reference writes nothing, and Deserialize then leaves that field
		/// null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "")
				tag_name = "TokenRule";
			if(sw == null)
				sw = new GStringWriter ();

			sw.WriteObject (tag_name);

			// Deserialize compares this ClassID with the same constant and reads the fields only
			// when they match.
			sw.WriteField ("ClassID", 8033466432648357892L);
			sw.WriteField ("ID", ID);
			sw.WriteField ("Name", Name_TagID);
			sw.WriteField ("Description", Description_TagID);
			if (Type != null) {
				if(Type.TokenRuleType_ObjectID != 0)
				{
					sw.WriteField("Type.ObjectID", Type.TokenRuleType_ObjectID);
				}
				else
				{
					// The hash is always written, but the nested block is written only while the
					// hash is not yet in sw.ObjSet. A second reference to the same object becomes
					// just the hash, which Deserialize resolves through sr.StringReader.Objects.
					sw.WriteField("Type.Hash", Type.GetHashCode());
					if(!sw.ObjSet.Contains(Type.GetHashCode()))
					{
						Type.Serialize(sw, "Type");
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}

			if (TokenTypeA != null) {
				if(TokenTypeA.ConditionTokenType_ObjectID != 0)
				{
					sw.WriteField("TokenTypeA.ObjectID", TokenTypeA.ConditionTokenType_ObjectID);
				}
				else
				{
					sw.WriteField("TokenTypeA.Hash", TokenTypeA.GetHashCode());
					if(!sw.ObjSet.Contains(TokenTypeA.GetHashCode()))
					{
						TokenTypeA.Serialize(sw, "TokenTypeA");
						sw.ObjSet.Add(TokenTypeA.GetHashCode());
					}
				}
			}
			sw.WriteField ("ValueA", ValueA);
			if (TokenTypeB != null) {
				if(TokenTypeB.ConditionTokenType_ObjectID != 0)
				{
					sw.WriteField("TokenTypeB.ObjectID", TokenTypeB.ConditionTokenType_ObjectID);
				}
				else
				{
					sw.WriteField("TokenTypeB.Hash", TokenTypeB.GetHashCode());
					if(!sw.ObjSet.Contains(TokenTypeB.GetHashCode()))
					{
						TokenTypeB.Serialize(sw, "TokenTypeB");
						sw.ObjSet.Add(TokenTypeB.GetHashCode());
					}
				}
			}
			sw.WriteField ("ValueB", ValueB);
			sw.WriteEndObject (tag_name);
		}
			

		/// <summary>
		/// Returns null when the text has no root, or no non-empty child with the tag name. When
		/// ClassID does not match, it returns a rule with default fields instead of null. isStatic
		/// is passed down so that static IDs found in the data are registered.
		/// </summary>
		public static TokenRule Deserialize (string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "")
				tag_name = "TokenRule";
			using (var sr = new GStringReader (data))
			{
				if (sr.RootObject != null)
				{
                    var sri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							var tokenrule = new TokenRule();
		                    if (sri.ReadInt64("ClassID") == 8033466432648357892)
		                        tokenrule.Deserialize(sri, isStatic);
		                    return tokenrule;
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

		/// <summary>
		/// Clears the three references first, so any reference absent from the data ends up null,
		/// and then reads each key.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Type = null;
			TokenTypeA = null;
			TokenTypeB = null;

			if (sr != null)
			{
				int hashId = 0;
				long staticId = 0;
                
                // StaticObjectID is used only when isStatic is true. It is registered in
                // ClassCreator.AllStaticObjects only if no object already holds that ID, so the
                // first registration wins.
                if(sr.Exists("StaticObjectID") && isStatic)
				{
					TokenRule_ObjectID = sr.ReadInt64("StaticObjectID");
					if(TokenRule_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TokenRule_ObjectID))
						ClassCreator.AllStaticObjects[TokenRule_ObjectID] = this;
				}
				ID = sr.ReadInt64 ("ID");
				
				Name_TagID = sr.ReadInt64 ("Name");
				
				Description_TagID = sr.ReadInt64 ("Description");
				
				// A static reference is looked up in ClassCreator.StaticObjects; if the ID is zero
				// or unknown, the field stays null.
				if (sr.Exists ("Type.ObjectID")) {
					staticId = sr.ReadInt64 ("Type.ObjectID");
					if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey (staticId)) {
						Type = ClassCreator.StaticObjects [staticId] as TokenRuleType;
					}
				} else if (sr.Exists ("Type") || sr.Exists ("Type.Hash")) {
					// проверяем по Hash объекта
					hashId = sr.ReadInt32 ("Type.Hash");
					// A hash this StringReader has already seen reuses that instance. Otherwise a
					// new object is built from the nested block and registered under its hash once
					// its own Deserialize has returned.
					if (hashId != 0 && sr.StringReader.Exists (hashId)) {
						Type = sr.StringReader.Objects [hashId] as TokenRuleType;
					} else {
						// создаем новый объект
						Type = new TokenRuleType ();
						var s = sr.ReadObject("Type");
						Type.Deserialize (s, isStatic);
						if (hashId != 0)
						{
							// сохраняем по хэш-id, чтобы не создавать еще раз, а брать по ссылке
							sr.StringReader.Objects[hashId] = Type;
						}
					}
				}
				
				// Same resolution as for Type, for a ConditionTokenType.
				if (sr.Exists ("TokenTypeA.ObjectID")) {
					staticId = sr.ReadInt64 ("TokenTypeA.ObjectID");
					if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey (staticId)) {
						TokenTypeA = ClassCreator.StaticObjects [staticId] as ConditionTokenType;
					}
				} else if (sr.Exists ("TokenTypeA") || sr.Exists ("TokenTypeA.Hash")) {
					// проверяем по Hash объекта
					hashId = sr.ReadInt32 ("TokenTypeA.Hash");
					if (hashId != 0 && sr.StringReader.Exists (hashId)) {
						TokenTypeA = sr.StringReader.Objects [hashId] as ConditionTokenType;
					} else {
						// создаем новый объект
						TokenTypeA = new ConditionTokenType ();
						var s = sr.ReadObject("TokenTypeA");
						TokenTypeA.Deserialize (s, isStatic);
						if (hashId != 0)
						{
							// сохраняем по хэш-id, чтобы не создавать еще раз, а брать по ссылке
							sr.StringReader.Objects[hashId] = TokenTypeA;
						}
					}
				}
				
				ValueA = sr.ReadInt32 ("ValueA");
				
				// Same resolution as for Type, for a ConditionTokenType.
				if (sr.Exists ("TokenTypeB.ObjectID")) {
					staticId = sr.ReadInt64 ("TokenTypeB.ObjectID");
					if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey (staticId)) {
						TokenTypeB = ClassCreator.StaticObjects [staticId] as ConditionTokenType;
					}
				} else if (sr.Exists ("TokenTypeB") || sr.Exists ("TokenTypeB.Hash")) {
					// проверяем по Hash объекта
					hashId = sr.ReadInt32 ("TokenTypeB.Hash");
					if (hashId != 0 && sr.StringReader.Exists (hashId)) {
						TokenTypeB = sr.StringReader.Objects [hashId] as ConditionTokenType;
					} else {
						// создаем новый объект
						TokenTypeB = new ConditionTokenType ();
						var s = sr.ReadObject("TokenTypeB");
						TokenTypeB.Deserialize (s, isStatic);
						if (hashId != 0)
						{
							// сохраняем по хэш-id, чтобы не создавать еще раз, а брать по ссылке
							sr.StringReader.Objects[hashId] = TokenTypeB;
						}
					}
				}
				
				ValueB = sr.ReadInt32 ("ValueB");
			}
		}
		#endregion For ModString (Serialize/Deserialize)...

		#endregion For Save/Load into *.yaml...
	    #endregion Subclasses...
	}
}
