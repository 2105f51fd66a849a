/*
 * Holds a randomized environmental effect: the inherited ability, period, trigger, default value
 * and token settings, plus a list of ChanceAsset entries. It converts that state to and from
 * packed dictionaries, a fixed-order binary stream, a tagged binary stream that tolerates unknown
 * fields, a line-item text file, and a keyed string tree that also carries mod overlays. Null
 * references are kept as explicit markers. In the binary, text and string forms, an object with a
 * nonzero static ID is written as that ID and looked up again in the ClassCreator tables on load.
 * Any other object is written once per pass and referred to afterwards by a hash or index. Each
 * writer and its reader must keep the same field order, and readers register a new nested object
 * before reading its body so references back to it resolve to that same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	//------------------------------------------------------------------
	public class RandomEnviromentalEffect : EnviromentalEffectType, IPackable, IClonable
	{
		/// <summary>
		/// Static hook that the parameterless constructor calls with each new instance; the copy
		/// constructor does not call it. Null means no hook is installed.
		/// </summary>
		public static Action<RandomEnviromentalEffect> OnObjectCreated = null;
		//-------------------------------------
		public List<ChanceAsset> Effects = new List<ChanceAsset>();
		/// <summary>
		/// Index of this object's dictionary in the pack list from the last Pack pass; Pack returns
		/// it as the back-reference when the same pass reaches this object again.
		/// </summary>
		public int Pack_Num = 0;
		/// <summary>
		/// Stamp of the last Pack pass that visited this object; compared with the current packID
		/// to detect repeats and cycles within one PackObject call.
		/// </summary>
		public long Pack_ID = 0;
		/// <summary>
		/// Static registry ID; Deserialize sets it only when isStatic is true and a StaticObjectID
		/// field exists. Zero means the object is not registered as static.
		/// </summary>
		public long RandomEnviromentalEffect_ObjectID;
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Maps a key from the version-safe stream to the lambda that reads that field into an
		/// instance. Each field is stored under two keys, the hash of a numeric pair and the hash
		/// of name and type, matching the two strings SerializeBinVersionSafe writes before each
		/// field, so a record can be matched by either.
		/// </summary>
		private static Dictionary<string, DReadRandomEnviromentalEffectField> ReadField = new Dictionary<string, DReadRandomEnviromentalEffectField>();
		private delegate void DReadRandomEnviromentalEffectField(GBufferReader br, RandomEnviromentalEffect obj);
		/// <summary>
		/// Pack checks this value: when it is nonzero and registered in StaticObjects, only a
		/// reference string is emitted instead of the object's fields.
		/// </summary>
		public override long Static_ObjectID { get { return RandomEnviromentalEffect_ObjectID; } }
		/// <summary>
		/// Builds the ReadField table once for the type. Each lambda must read exactly the bytes
		/// its field wrote in SerializeBinVersionSafe, no more and no less, so the stream stays
		/// aligned on the next record.
		/// </summary>
		static RandomEnviromentalEffect()
		{
			// Reads a count, where -1 means a null list. Each entry then starts with an int tag:
			// -1 for null, -2 followed by a long static ID, a hash already met by this reader for
			// a shared reference, or a new hash followed by a type name and the object's own
			// version-safe body.
			ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(1695843845339761323L, 1549457072735065385L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				int objHashID;
				int count;
				count = br.ReadInt32();
				if (count == -1)
				{
					obj.Abilities = null;
				}
				else
				{
					obj.Abilities = new List<Ability>();
					for (int i = 0; i < count; ++i)
					{
						objHashID = br.ReadInt32();
						if (objHashID == -1)
						{
							obj.Abilities.Add(null);
						}
						else if (objHashID == -2)
						{
							// A static ID of zero, or one not registered in StaticObjects, yields
							// a null entry rather than a new object.
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							{
								obj.Abilities.Add(ClassCreator.StaticObjects[objID] as Ability);
							}
							else
							{
								obj.Abilities.Add(null);
							}
						}
						else if (br.ContainReadObject(objHashID))
						{
							obj.Abilities.Add(br.GetReadObject(objHashID) as Ability);
						}
						else
						{
							Ability tmp;
							// ClassCreator.Create builds the object from the type name written
							// before its body; if that does not give an Ability, null is added and
							// no body is read.
							tmp = ClassCreator.Create(br.ReadString()) as Ability;
							if (tmp != null)
							{
								// Registering the hash before reading the body lets references
								// back to this object inside its own body resolve to the same
								// instance.
								br.AddToReadObject(objHashID, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.Abilities.Add(tmp);
						}
					}
				}

			};
			// Only the tag ID is stored; the Effect object itself is not part of the stream.
			ReadField[Utils.GetHash("Effect", "long")] = ReadField[Utils.GetHash(2843148910250275287L, 8L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				obj.Effect_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Period", "int")] = ReadField[Utils.GetHash(7386490585525416027L, 1L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				obj.Period = br.ReadInt32();
			};
			ReadField[Utils.GetHash("TriggerImmediately", "bool")] = ReadField[Utils.GetHash(4576278335151442465L, 3L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				obj.TriggerImmediately = br.ReadBool();
			};
			ReadField[Utils.GetHash("DefaultValue", "int")] = ReadField[Utils.GetHash(8622515273209181698L, 1L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				obj.DefaultValue = br.ReadInt32();
			};
			// TokenType uses the same tag scheme as a list entry, applied to a single reference.
			ReadField[Utils.GetHash("TokenType", "ConditionTokenType")] = ReadField[Utils.GetHash(8046054543991207918L, 6304981671079182696L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				int objHashID;
				objHashID = br.ReadInt32();
				if (objHashID == -1)
				{
					obj.TokenType = null;
				}
				else if (objHashID == -2)
				{
					long objID = br.ReadInt64();
					if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
					{
						obj.TokenType = ClassCreator.StaticObjects[objID] as ConditionTokenType;
					}
					else
					{
						obj.TokenType = null;
					}
				}
				else if (br.ContainReadObject(objHashID))
				{
					obj.TokenType = br.GetReadObject(objHashID) as ConditionTokenType;
				}
				else
				{
					// The type name chooses the class; the result is registered under its hash
					// before its body is read, as with list entries.
					obj.TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
					if (obj.TokenType != null)
					{
						br.AddToReadObject(objHashID, obj.TokenType);
						obj.TokenType.DeserializeBinVersionSafe(br);
					}
				}

			};
			// The stored ID is restored as written, unlike the copy constructor, which assigns a
			// new one.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				obj.Description_TagID = br.ReadInt64();
			};
			// Effects uses the same layout as Abilities, with ChanceAsset elements.
			ReadField[Utils.GetHash("Effects", "List<ChanceAsset>")] = ReadField[Utils.GetHash(7492034496301229769L, 430393513872586483L)] = (GBufferReader br, RandomEnviromentalEffect obj) =>
			{
				int objHashID;
				int count;
				count = br.ReadInt32();
				if (count == -1)
				{
					obj.Effects = null;
				}
				else
				{
					obj.Effects = new List<ChanceAsset>();
					for (int i = 0; i < count; ++i)
					{
						objHashID = br.ReadInt32();
						if (objHashID == -1)
						{
							obj.Effects.Add(null);
						}
						else if (objHashID == -2)
						{
							long objID = br.ReadInt64();
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							{
								obj.Effects.Add(ClassCreator.StaticObjects[objID] as ChanceAsset);
							}
							else
							{
								obj.Effects.Add(null);
							}
						}
						else if (br.ContainReadObject(objHashID))
						{
							obj.Effects.Add(br.GetReadObject(objHashID) as ChanceAsset);
						}
						else
						{
							ChanceAsset tmp;
							tmp = ClassCreator.Create(br.ReadString()) as ChanceAsset;
							if (tmp != null)
							{
								br.AddToReadObject(objHashID, tmp);
								tmp.DeserializeBinVersionSafe(br);
							}
							obj.Effects.Add(tmp);
						}
					}
				}

			};
		}
		//-------------------------------------
		//---------------------------------
		public RandomEnviromentalEffect() : base()
		{
			// Runs after base construction and the field initializers, so the hook already sees an
			// empty Effects list and default scalars.
			if (OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}
		//---------------------------------
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			// Forwards false whatever goInDeep is passed, while GetAbilityFieldList below forwards
			// goInDeep unchanged.
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		//---------------------------------
		~RandomEnviromentalEffect()
		{
		}
		//---------------------------------
		public void CopyFrom(RandomEnviromentalEffect obj)
		{
			// A null source leaves this object unchanged.
			if (obj == null) return;
			// Lists and TokenType are copied by reference, so later edits to a list through either
			// object are seen by both, and Clear on one also empties the other's Effects.
			Abilities = obj.Abilities;
			Period = obj.Period;
			TriggerImmediately = obj.TriggerImmediately;
			DefaultValue = obj.DefaultValue;
			TokenType = obj.TokenType;
			ID = obj.ID;
			Effects = obj.Effects;
		}
		//------------------------------------------------------------------
		public RandomEnviromentalEffect(RandomEnviromentalEffect obj) : base()
		{
			// A null source leaves the new object with its initial values, including the empty
			// Effects list.
			if (obj == null) return;

			// Entries registered as static are shared, other non-null entries are deep-copied
			// through Ability's copy constructor, and nulls stay in place so indexes line up with
			// the source.
			if (obj.Abilities != null)
			{
				Abilities = new List<Ability>();
				for (int i = 0; i < obj.Abilities.Count; ++i)
				{
					if (obj.Abilities[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID))
						{
							Abilities.Add(obj.Abilities[i]);
						}
						else
						{
							Abilities.Add(new Ability(obj.Abilities[i]));
						}
					}
					else
					{
						Abilities.Add(null);
					}
				}
			}
			else
			{
				Abilities = null;
			}
			Effect_TagID = obj.Effect_TagID;
			Period = obj.Period;
			TriggerImmediately = obj.TriggerImmediately;
			DefaultValue = obj.DefaultValue;
			// Both branches assign the source's TokenType instance, so the copy shares it.
			if (obj.TokenType != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.TokenType.Static_ObjectID))
				{
					TokenType = obj.TokenType;
				}
				else
				{
					TokenType = obj.TokenType;
				}
			}
			else
			{
				TokenType = null;
			}
			// The copy gets a fresh ID from Uin.NewUIN, so it is distinguishable from its source
			// when IDs are compared; the tag IDs and scalars are copied as they are.
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			// Effects follows the same share-static, copy-other, keep-null rule as Abilities.
			if (obj.Effects != null)
			{
				Effects = new List<ChanceAsset>();
				for (int i = 0; i < obj.Effects.Count; ++i)
				{
					if (obj.Effects[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Effects[i].Static_ObjectID))
						{
							Effects.Add(obj.Effects[i]);
						}
						else
						{
							Effects.Add(new ChanceAsset(obj.Effects[i]));
						}
					}
					else
					{
						Effects.Add(null);
					}
				}
			}
			else
			{
				Effects = null;
			}
		}
		//---------------------------------
		public override void Clear()
		{
			// Empties the existing list in place rather than replacing it, so any other holder of
			// the same list reference sees it empty too; a null list stays null.
			if (Effects != null) Effects.Clear();
			base.Clear();
		}
		//----------------IClonable-------------------------
		public RandomEnviromentalEffect Clone()
		{
			// All three clone methods go through the copy constructor, so clones get a new ID and
			// share static entries and the TokenType.
			return new RandomEnviromentalEffect(this);
		}
		//---------------------------------
		public object CloneObject()
		{
			return new RandomEnviromentalEffect(this);
		}
		//---------------------------------
		public EnviromentalEffectType CloneParent()
		{
			return new RandomEnviromentalEffect(this);
		}
		//----------------IPackable-------------------------
		public override List<Dictionary<string, object>> PackObject()
		{
			// Each call starts a new pass stamped with the current tick count, so objects visited
			// by an earlier call are packed again rather than treated as repeats.
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// UnPackObject later reads the root from index 0 of the list built here.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		//---------------------------------
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			String cn;
			cn = GetType().Name;
			// A registered static object is not copied into the pack; the returned string pairs
			// the class name with its static ID.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return cn + "#" + Static_ObjectID;
			}
			// Already packed in this pass: returning a reference to the earlier dictionary avoids
			// packing it twice and stops cycles.
			if (Pack_ID == packID)
			{
				return cn + "#" + Pack_Num;
			}
			Dictionary<string, object> sd = new Dictionary<string, object>();
			// The dictionary is added and Pack_ID and Pack_Num are set before any child is packed,
			// so a child that points back here receives the reference string instead of recursing
			// forever.
			int numClass = Global.AddItem(packList, sd);
			Pack_ID = packID;
			Pack_Num = numClass;
			//----
			sd["Pack_Num"] = numClass;
			//------
			if (Abilities != null)
			{
				// Each child is packed in the same pass; the list holds the reference string its
				// Pack returns, or null for a null entry.
				List<object> listAbilities = new List<object>();
				foreach (Ability item in Abilities)
				{
					listAbilities.Add(item != null ? item.Pack(packList, packID) : null);
				}
				sd["Abilities"] = listAbilities;
			}
			//------
			if (Effect != null)
			{
				// Long values are stored as strings and turned back with Convert.ToInt64 in
				// UnPack; this key is written only when the Effect property is non-null.
				sd["Effect"] = (Effect_TagID).ToString();
			}
			//------
			sd["Period"] = Period;
			sd["TriggerImmediately"] = TriggerImmediately;
			sd["DefaultValue"] = DefaultValue;
			//------
			if (TokenType != null)
			{
				sd["TokenType"] = TokenType.Pack(packList, packID);
			}
			//------
			sd["ID"] = (ID).ToString();
			//------
			if (Name != null)
			{
				sd["Name"] = (Name_TagID).ToString();
			}
			//------
			if (Description != null)
			{
				sd["Description"] = (Description_TagID).ToString();
			}
			//------
			if (Effects != null)
			{
				List<object> listEffects = new List<object>();
				foreach (ChanceAsset item in Effects)
				{
					listEffects.Add(item != null ? item.Pack(packList, packID) : null);
				}
				sd["Effects"] = listEffects;
			}
			//------
			return cn + "#" + numClass;
		}
		//---------------------------------
		static public RandomEnviromentalEffect UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Returns null for a null or empty list or a null first dictionary; otherwise unpacks
			// the root at index 0 with a fresh map of already-built objects.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> unPackList = new Dictionary<int, object>();
				return UnPack(packList, 0, unPackList) as RandomEnviromentalEffect;
			}
			return null;
		}
		//---------------------------------
		static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit set above the low 32 is treated as a static object ID; otherwise
			// it is a pack-list index. A static ID not found in StaticObjects falls through to
			// return null.
			if ((id >> 32) != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id] as object;
				}
			}
			else
			{
				int numClass = (int)id;
				object val;
				// An index already built during this unpack returns the same instance, which keeps
				// shared references shared.
				if (objList.TryGetValue(numClass, out val))
				{
					return val;
				}
				// An index past the end of the list gives null.
				if (numClass < packList.Count)
				{
					Dictionary<string, object> sd = packList[numClass];
					RandomEnviromentalEffect ra = new RandomEnviromentalEffect();
					// Registered before its fields are read, so a child referring back to this
					// index gets this instance instead of building a second one.
					objList[numClass] = ra;
					//-----
					if (sd.TryGetValue("Pack_Num", out val))
					{
						ra.Pack_Num = Convert.ToInt32(val);
					}

					if (sd.TryGetValue("Abilities", out val))
					{
						// Each element is resolved through ClassCreator.UnPack with the same pack
						// list and map; a value that is not an Ability becomes a null entry.
						List<object> list = val as List<object>;
						ra.Abilities = new List<Ability>(list.Count);
						foreach (object item in list)
						{
							ra.Abilities.Add((ClassCreator.UnPack(item, packList, objList)) as Ability);
						}
					}

					// Only keys present in the dictionary are applied; missing keys keep the
					// defaults set by the parameterless constructor.
					if (sd.TryGetValue("Effect", out val))
					{
						ra.Effect_TagID = Convert.ToInt64(val);
					}

					if (sd.TryGetValue("Period", out val))
					{
						ra.Period = Convert.ToInt32(val);
					}

					if (sd.TryGetValue("TriggerImmediately", out val))
					{
						ra.TriggerImmediately = Convert.ToBoolean(val);
					}

					if (sd.TryGetValue("DefaultValue", out val))
					{
						ra.DefaultValue = Convert.ToInt32(val);
					}

					if (sd.TryGetValue("TokenType", out val))
					{
						// TokenType is resolved the same way as a list element, so a repeated
						// reference yields the already-built instance.
						ra.TokenType = (ClassCreator.UnPack(val, packList, objList)) as ConditionTokenType;
					}

					if (sd.TryGetValue("ID", out val))
					{
						ra.ID = Convert.ToInt64(val);
					}

					if (sd.TryGetValue("Name", out val))
					{
						ra.Name_TagID = Convert.ToInt64(val);
					}

					if (sd.TryGetValue("Description", out val))
					{
						ra.Description_TagID = Convert.ToInt64(val);
					}

					if (sd.TryGetValue("Effects", out val))
					{
						List<object> list = val as List<object>;
						ra.Effects = new List<ChanceAsset>(list.Count);
						foreach (object item in list)
						{
							ra.Effects.Add((ClassCreator.UnPack(item, packList, objList)) as ChanceAsset);
						}
					}

					return ra;
				}
			}
			return null;
		}
		//----------------IBinSerialize---------------------
		public override void SerializeToBinFile(string fileName)
		{
			// Writes the uncompressed fixed-order binary, replacing any existing file.
			byte[] ar;
			ar = SerializeBin();
			File.WriteAllBytes(fileName, ar);
		}
		//--------------------------------
		public override void SerializeToBinFileZip(string fileName)
		{
			byte[] ar;
			ar = SerializeBin();
			// Compressed with Utils.CompressData; DeserializeFromBinFileZip is the matching
			// reader.
			ar = Utils.CompressData(ar);
			File.WriteAllBytes(fileName, ar);
		}
		//--------------------------------
		public override byte[] SerializeBin()
		{
			byte[] ar;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				// This overload returns the buffer uncompressed, while SerializeBinZip
				// below returns it compressed.
				ar = bw.ToArray();
			}
			return ar;
		}
		//--------------------------------
		public override byte[] SerializeBinZip()
		{
			byte[] ar;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				ar = Utils.CompressData(bw.ToArray());
			}
			return ar;
		}
		//--------------------------------
		public override void SerializeBin(GBufferWriter bw)
		{
			// The type name comes first; DeserializeBin(byte[]) skips it, and readers of a
			// containing object pass it to ClassCreator.Create. After it, fields follow in a fixed
			// order with no tags, so this order must match DeserializeBin exactly.
			bw.Write("RandomEnviromentalEffect");
			//------<RandomEnviromentalEffect>------
			if (Abilities == null)
			{
				// A count of -1 marks a null list, while an empty list writes 0, so the two stay
				// distinct after loading.
				bw.Write(-1);
			}
			else
			{
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count; ++i)
				{
					if (Abilities[i] == null)
					{
						bw.Write(-1);
					}
					else if (Abilities[i].Static_ObjectID != 0)
					{
						// A nonzero static ID is written as -2 followed by the ID, and the
						// object's body is left out.
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					}
					else
					{
						// Other objects are identified by HashID; the body follows only the first
						// time that hash appears in this writer, and later occurrences write just
						// the hash, which the reader resolves through its read-object table.
						int objHashID = Abilities[i].HashID;
						bw.Write(objHashID);
						if (!bw.ContainSavedObject(objHashID))
						{
							bw.AddToSaveObject(objHashID);
							Abilities[i].SerializeBin(bw);
						}
					}
				}
			}
			//------</Abilities>------
			bw.Write(Effect_TagID);
			bw.Write(Period);
			bw.Write(TriggerImmediately);
			bw.Write(DefaultValue);
			//------<TokenType>------
			if (TokenType == null)
			{
				// TokenType uses the same -1, -2 plus ID, or hash plus body encoding as a list
				// entry.
				bw.Write(-1);
			}
			else if (TokenType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			}
			else
			{
				int objHashID = TokenType.HashID;
				bw.Write(objHashID);
				if (!bw.ContainSavedObject(objHashID))
				{
					bw.AddToSaveObject(objHashID);
					TokenType.SerializeBin(bw);
				}
			}
			//------</TokenType>------
			bw.Write(ID);
			// ID, name tag and description tag follow as longs in this order.
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			//------<Effects>------
			if (Effects == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(Effects.Count);
				for (int i = 0; i < Effects.Count; ++i)
				{
					if (Effects[i] == null)
					{
						bw.Write(-1);
					}
					else if (Effects[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Effects[i].Static_ObjectID);
					}
					else
					{
						int objHashID = Effects[i].HashID;
						bw.Write(objHashID);
						if (!bw.ContainSavedObject(objHashID))
						{
							bw.AddToSaveObject(objHashID);
							Effects[i].SerializeBin(bw);
						}
					}
				}
			}
			//------</Effects>------
			//------</RandomEnviromentalEffect>------
		}
		//----------------IBinSerializeVersionSafe--------
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			byte[] ar;
			ar = SerializeBinVersionSafe();
			File.WriteAllBytes(fileName, ar);
		}
		//--------------------------------
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			byte[] ar;
			ar = SerializeBinVersionSafe();
			ar = Utils.CompressData(ar);
			File.WriteAllBytes(fileName, ar);
		}
		//--------------------------------
		public override byte[] SerializeBinVersionSafe()
		{
			byte[] ar;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				ar = bw.ToArray();
			}
			return ar;
		}
		//--------------------------------
		public override byte[] SerializeBinVersionSafeZip()
		{
			byte[] ar;
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				ar = Utils.CompressData(bw.ToArray());
			}
			return ar;
		}
		//--------------------------------
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("RandomEnviromentalEffect");
			// The reader takes this int as the number of field records that follow; ten blocks are
			// written below, so adding or removing a block means changing this number.
			bw.Write(10);
			int pos;
			int endPos;
			//------<RandomEnviromentalEffect>------
			//------<Abilities>------
			bw.Write(Utils.GetHash(1695843845339761323, 1549457072735065385));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			// A placeholder int is written here and later overwritten with the record's end
			// position, so a reader can jump past a record it does not recognise.
			pos = bw.Position;
			bw.Write(pos);
			if (Abilities == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count; ++i)
				{
					if (Abilities[i] == null)
					{
						bw.Write(-1);
					}
					else if (Abilities[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					}
					else
					{
						int objHashID = Abilities[i].HashID;
						bw.Write(objHashID);
						if (!bw.ContainSavedObject(objHashID))
						{
							bw.AddToSaveObject(objHashID);
							// Nested objects are written in their version-safe form, matching the
							// ReadField lambdas, which call DeserializeBinVersionSafe.
							Abilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Back-patch step: jump to the placeholder, write the end offset, then return to the
			// end. For example, with the placeholder at 100 and the record's data ending at 140,
			// 140 is written at 100 and writing resumes at 140.
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</Abilities>------
			//------<Effect>------
			bw.Write(Utils.GetHash(2843148910250275287, 8));
			bw.Write(Utils.GetHash("Effect", "long"));
			pos = bw.Position;
			bw.Write(pos);
			// Scalar records carry just the raw value between the placeholder and the end offset.
			bw.Write(Effect_TagID);
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</Effect>------
			//------<Period>------
			bw.Write(Utils.GetHash(7386490585525416027, 1));
			bw.Write(Utils.GetHash("Period", "int"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Period);
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</Period>------
			//------<TriggerImmediately>------
			bw.Write(Utils.GetHash(4576278335151442465, 3));
			bw.Write(Utils.GetHash("TriggerImmediately", "bool"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(TriggerImmediately);
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</TriggerImmediately>------
			//------<DefaultValue>------
			bw.Write(Utils.GetHash(8622515273209181698, 1));
			bw.Write(Utils.GetHash("DefaultValue", "int"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(DefaultValue);
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</DefaultValue>------
			//------<TokenType>------
			bw.Write(Utils.GetHash(8046054543991207918, 6304981671079182696));
			bw.Write(Utils.GetHash("TokenType", "ConditionTokenType"));
			pos = bw.Position;
			bw.Write(pos);
			if (TokenType == null)
			{
				bw.Write(-1);
			}
			else if (TokenType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			}
			else
			{
				int objHashID = TokenType.HashID;
				bw.Write(objHashID);
				if (!bw.ContainSavedObject(objHashID))
				{
					bw.AddToSaveObject(objHashID);
					// The version-safe form is used for the nested TokenType as well, so the
					// nested body can also skip unknown fields.
					TokenType.SerializeBinVersionSafe(bw);
				}
			}
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</TokenType>------
			//------<ID>------
			bw.Write(Utils.GetHash(3854986338613201393, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID);
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</ID>------
			//------<Name>------
			bw.Write(Utils.GetHash(8034326776488789977, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Name_TagID);
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</Name>------
			//------<Description>------
			bw.Write(Utils.GetHash(1699941084605888104, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Description_TagID);
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</Description>------
			//------<Effects>------
			bw.Write(Utils.GetHash(7492034496301229769, 430393513872586483));
			bw.Write(Utils.GetHash("Effects", "List<ChanceAsset>"));
			pos = bw.Position;
			bw.Write(pos);
			if (Effects == null)
			{
				bw.Write(-1);
			}
			else
			{
				bw.Write(Effects.Count);
				for (int i = 0; i < Effects.Count; ++i)
				{
					if (Effects[i] == null)
					{
						bw.Write(-1);
					}
					else if (Effects[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Effects[i].Static_ObjectID);
					}
					else
					{
						int objHashID = Effects[i].HashID;
						bw.Write(objHashID);
						if (!bw.ContainSavedObject(objHashID))
						{
							bw.AddToSaveObject(objHashID);
							Effects[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			endPos = bw.Position;
			bw.Position = pos;
			bw.Write(endPos);
			bw.Position = endPos;
			//------</Effects>------
			//------</RandomEnviromentalEffect>------
		}
		//----------------IBinDeserialize-------------------
		public override void DeserializeFromBinFile(string fileName)
		{
			byte[] ar;
			// A missing file is ignored without error, leaving this object unchanged.
			if (!File.Exists(fileName)) return;
			ar = File.ReadAllBytes(fileName);
			DeserializeBin(ar);
		}
		//---------------------------------
		public override void DeserializeFromBinFileZip(string fileName)
		{
			byte[] ar;
			if (!File.Exists(fileName)) return;
			ar = File.ReadAllBytes(fileName);
			// Decompresses before parsing, mirroring SerializeToBinFileZip.
			ar = Utils.DecompressData(ar);
			DeserializeBin(ar);
		}
		//--------------------------------
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				// Skips the leading type name written by SerializeBin before reading fields.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		//--------------------------------
		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		//--------------------------------
		public override void DeserializeBin(GBufferReader br)
		{
			// Reads fields in exactly the order SerializeBin writes them; since there are no tags
			// to realign on, a change to one method must be made to the other.
			int objHashID;
			int count;
			//------<RandomEnviromentalEffect>------
			//------<Abilities>------
			count = br.ReadInt32();
			if (count == -1)
			{
				Abilities = null;
			}
			else
			{
				// A fresh list replaces the current one, so earlier entries are dropped.
				Abilities = new List<Ability>();
				for (int i = 0; i < count; ++i)
				{
					objHashID = br.ReadInt32();
					if (objHashID == -1)
					{
						Abilities.Add(null);
					}
					else if (objHashID == -2)
					{
						long objID = br.ReadInt64();
						// Static IDs that are zero or not present in StaticObjects load as null.
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						{
							Abilities.Add(ClassCreator.StaticObjects[objID] as Ability);
						}
						else
						{
							Abilities.Add(null);
						}
					}
					else if (br.ContainReadObject(objHashID))
					{
						// A hash already read by this reader returns the shared instance.
						Abilities.Add(br.GetReadObject(objHashID) as Ability);
					}
					else
					{
						Ability tmp;
						// The type name read from the stream chooses the class to create.
						tmp = ClassCreator.Create(br.ReadString()) as Ability;
						if (tmp != null)
						{
							// Registered before the body is read so self-references resolve;
							// nested objects use the fixed-order reader here.
							br.AddToReadObject(objHashID, tmp);
							tmp.DeserializeBin(br);
						}
						Abilities.Add(tmp);
					}
				}
			}
			//------</Abilities>------
			Effect_TagID = br.ReadInt64();
			// Scalar order matches SerializeBin: Effect tag, Period, TriggerImmediately,
			// DefaultValue.
			Period = br.ReadInt32();
			TriggerImmediately = br.ReadBool();
			DefaultValue = br.ReadInt32();
			//------<TokenType>------
			objHashID = br.ReadInt32();
			if (objHashID == -1)
			{
				TokenType = null;
			}
			else if (objHashID == -2)
			{
				long objID = br.ReadInt64();
				if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
				{
					TokenType = ClassCreator.StaticObjects[objID] as ConditionTokenType;
				}
				else
				{
					TokenType = null;
				}
			}
			else if (br.ContainReadObject(objHashID))
			{
				TokenType = br.GetReadObject(objHashID) as ConditionTokenType;
			}
			else
			{
				TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
				if (TokenType != null)
				{
					br.AddToReadObject(objHashID, TokenType);
					// The nested TokenType body is also read with the fixed-order reader.
					TokenType.DeserializeBin(br);
				}
			}
			//------</TokenType>------
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			//------<Effects>------
			count = br.ReadInt32();
			if (count == -1)
			{
				Effects = null;
			}
			else
			{
				Effects = new List<ChanceAsset>();
				for (int i = 0; i < count; ++i)
				{
					objHashID = br.ReadInt32();
					if (objHashID == -1)
					{
						Effects.Add(null);
					}
					else if (objHashID == -2)
					{
						long objID = br.ReadInt64();
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
						{
							Effects.Add(ClassCreator.StaticObjects[objID] as ChanceAsset);
						}
						else
						{
							Effects.Add(null);
						}
					}
					else if (br.ContainReadObject(objHashID))
					{
						Effects.Add(br.GetReadObject(objHashID) as ChanceAsset);
					}
					else
					{
						ChanceAsset tmp;
						tmp = ClassCreator.Create(br.ReadString()) as ChanceAsset;
						if (tmp != null)
						{
							br.AddToReadObject(objHashID, tmp);
							tmp.DeserializeBin(br);
						}
						Effects.Add(tmp);
					}
				}
			}
			//------</Effects>------
			//------</RandomEnviromentalEffect>------
		}
		//---------------------------------
		static public RandomEnviromentalEffect DeserializeObject(byte[] data)
		{
			// Skips the type name and builds a new instance from the fixed-order stream.
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		//---------------------------------
		static public RandomEnviromentalEffect DeserializeObject(GBufferReader br)
		{
			// The parameterless constructor runs first, so OnObjectCreated fires before any field
			// is read.
			RandomEnviromentalEffect tmp = new RandomEnviromentalEffect();
			tmp.DeserializeBin(br);
			return tmp;
		}
		//----------------IBinDeserializeVersionSafe--------
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Returns false and logs the exception message if reading fails; fields read before
			// the failure keep their new values, so the object may be partly loaded.
			bool ret = true;
			try
			{
				// Number of field records, written at the start by SerializeBinVersionSafe;
				// records are handled one by one so unknown ones can be skipped.
				int count = br.ReadInt32();
				for (int i = 0; i < count; ++i)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				ret = false;
				Error.AddError(ex.Message);
			}
			return ret;
		}
		//------------------------------------
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// The two key strings written before each record: first the numeric-pair hash, then
			// the name and type hash.
			string name = br.ReadString();
			string strFieldType = br.ReadString();
			// Holds the record's end offset, back-patched by the writer, and is used only to skip
			// an unknown record.
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(name))
			{
				ReadField[name](br, this);
			}
			else
			{
				// The numeric-pair key is tried first; on a miss an error is logged and the name
				// and type key is tried, so a record can still be matched by its name and type.
				Error.AddError("DeserializeBinVersionSafe: HashID RandomEnviromentalEffect." + strFieldType + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(strFieldType))
				{
					ReadField[strFieldType](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName RandomEnviromentalEffect." + strFieldType + " not found. Goto next field.");
					// Neither key is known: jumping to the end offset puts the reader at the start
					// of the next record.
					br.Position = pos;
				}
			}
		}
		//---------------------------------
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			byte[] ar;
			if (!File.Exists(fileName)) return;
			ar = File.ReadAllBytes(fileName);
			ar = Utils.DecompressData(ar);
			DeserializeBinVersionSafe(ar);
		}

		//---------------------------------
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			byte[] ar;
			if (!File.Exists(fileName)) return;
			ar = File.ReadAllBytes(fileName);
			DeserializeBinVersionSafe(ar);
		}
		//--------------------------------
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				// Skips the type name that precedes the field count.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		//--------------------------------
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		//---------------------------------
		static public RandomEnviromentalEffect DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		//---------------------------------
		static public RandomEnviromentalEffect DeserializeObjectVersionSafe(GBufferReader br)
		{
			// Builds a new instance and fills it from the tagged stream; read errors are logged
			// rather than thrown, so the result may be only partly filled.
			RandomEnviromentalEffect tmp = new RandomEnviromentalEffect();
			tmp.DeserializeBinVersionSafe(br);
			return tmp;
		}
		//---------------------------------
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Adds to pc.MaxValue the number of items Save writes, so progress can be measured
			// against a total; this and the last line count the object's opening and closing
			// items.
			pc.MaxValue++;
			//------<RandomEnviromentalEffect>------
			//------<Abilities>------
			if (Abilities != null)
			{
				// A non-null list costs its opening item, a Count item, one item per entry (or a
				// first-seen object's own total) and a closing item; for example, two static
				// entries give 1 + 1 + 2 + 1 = 5.
				pc.IncMax(1);//Begin
				pc.IncMax(1);//Count
				for (int iii = 0; iii < Abilities.Count; ++iii)
				{
					if (Abilities[iii] != null)
					{
						if (Abilities[iii].Ability_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Abilities[iii].GetHashCode()))
						{
							// Records the hash so a later occurrence counts as one reference item,
							// as Save does with fs.ObjSet.
							pc.ObjSet.Add(Abilities[iii].GetHashCode());
							Abilities[iii].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);//End
			}
			//------</Abilities>------
			if (Effect_TagID != 0) pc.IncMax(1);
			// Scalars are counted only when nonzero or true, matching Save, which omits them
			// otherwise.
			if (Period != 0) pc.IncMax(1);
			if (TriggerImmediately) pc.IncMax(1);
			if (DefaultValue != 0) pc.IncMax(1);
			//------<TokenType>------
			if (TokenType != null)
			{
				// A static TokenType counts as one item, a first-seen one adds its own total, and
				// a repeat counts as one reference.
				if (TokenType.ConditionTokenType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else if (!pc.ObjSet.Contains(TokenType.GetHashCode()))
				{
					pc.ObjSet.Add(TokenType.GetHashCode());
					TokenType.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			//------</TokenType>------
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			//------<Effects>------
			if (Effects != null)
			{
				pc.IncMax(1);//Begin
				pc.IncMax(1);//Count
				for (int iii = 0; iii < Effects.Count; ++iii)
				{
					if (Effects[iii] != null)
					{
						if (Effects[iii].ChanceAsset_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Effects[iii].GetHashCode()))
						{
							pc.ObjSet.Add(Effects[iii].GetHashCode());
							Effects[iii].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);//End
			}
			//------</Effects>------
			//------</RandomEnviromentalEffect>------
			pc.MaxValue++;
		}
		//----------------IBinFileSerialize--------------------
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// With a progress tracker, the total is computed first so the saver can report
			// progress against it.
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] ar = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root is written with its class name, a fixed class ID string, and the
				// unsigned form of GetHashCode as its hash; the text is built in memory and
				// written to the file in one call.
				Save(fs, "RandomEnviromentalEffect", "663463B07001411C", ((uint)GetHashCode()).ToString(), "");
				ar = fs.ToArray();
			}
			File.WriteAllBytes(fileName, ar);
		}
		//---------------------------------
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			// Here the saver is given the file name directly, so output goes through it instead of
			// a byte array.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "RandomEnviromentalEffect", "663463B07001411C", ((uint)GetHashCode()).ToString(), "");
			}
		}
		//------------------------------------------------------------------
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// Writes an 'O' opening item, the fields as 'P' items or nested blocks, then an 'E'
			// closing item with objName and objID; Load stops at that closing item.
			FSItem item;
			//------------------------
			if (objID != "")
			{ item = new FSItem('O'); item.Name = objName; item.FieldType = "Class"; item.ClassID = "663463B07001411C"; item.FieldID = objID; item.KeyValue = key; item.Hash = objHash; fs.Write(item); }
			else
			{ item = new FSItem('O'); item.Name = objName; item.KeyValue = key; item.Hash = objHash; fs.Write(item); }
			{
				//------<RandomEnviromentalEffect>------
				//------<Abilities>------
				if (Abilities != null)
				{//[List<Ability>]
					// A list becomes an 'O' item with list and element class IDs, a Count item,
					// one item per entry, and an 'E' item with the same FieldID.
					item = new FSItem('O'); item.Name = "Abilities"; item.FieldID = "1788D8FE0C024AAB"; item.ListType = "List"; item.FieldType = "Class"; item.ClassID = "1580C6FF8F171529"; item.Hash = ((uint)Abilities.GetHashCode()).ToString(); fs.Write(item);
					//---------------	
					item = new FSItem('P'); item.Name = "Count"; item.FieldType = "Int"; item.Value = Abilities.Count.ToString(); fs.Write(item);
					for (int i = 0; i < Abilities.Count; ++i)
					{
						if (Abilities[i] != null)
						{
							if (Abilities[i].Ability_ObjectID != 0)
							{//static a1
								// Static entries are written as their static ID only.
								item = new FSItem('P'); item.Name = "Abilities[" + i + "]"; item.StaticID = Abilities[i].Ability_ObjectID.ToString(); fs.Write(item);
							}
							else if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
							{//class a1
								// First occurrence in this save: the full object is written under
								// the name 'Abilities[i]' and its hash is remembered, so later
								// occurrences become references.
								fs.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].Save(fs, "Abilities[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString(), "");
							}
							else
							{//rclass a1
								// Repeat occurrence: a 'P' item with only the hash, which Load
								// resolves through its object table.
								item = new FSItem('P'); item.Name = "Abilities[" + i + "]"; item.Hash = ((uint)Abilities[i].GetHashCode()).ToString(); fs.Write(item);
							}
						}
						else
						{//null a1
							// Null entries are written as an explicit "null" value so list indexes
							// survive the round trip.
							item = new FSItem('P'); item.Name = "Abilities[" + i + "]"; item.Value = "null"; fs.Write(item);
						}
					}
					//---------------
					item = new FSItem('E'); item.Name = "Abilities"; item.FieldID = "1788D8FE0C024AAB"; fs.Write(item);
				}
				//------</Abilities>------
				if (Effect_TagID != 0)
				{
					// Scalars equal to zero or false are not written; Load then leaves that field
					// alone, so it keeps whatever value the object held before loading.
					item = new FSItem('P'); item.Name = "Effect"; item.FieldType = "Long"; item.FieldID = "2774E4DEC701B1D7"; item.Value = Effect_TagID.ToString(); fs.Write(item);
				}
				if (Period != 0)
				{
					item = new FSItem('P'); item.Name = "Period"; item.FieldType = "Int"; item.FieldID = "6682160D5F02705B"; item.Value = Period.ToString(); fs.Write(item);
				}
				if (TriggerImmediately)
				{
					// Written only when the flag is true, so a false value never appears in the
					// file.
					item = new FSItem('P'); item.Name = "TriggerImmediately"; item.FieldType = "Bool"; item.FieldID = "3F8234E650048A21"; item.Value = TriggerImmediately.ToString(); fs.Write(item);
				}
				if (DefaultValue != 0)
				{
					item = new FSItem('P'); item.Name = "DefaultValue"; item.FieldType = "Int"; item.FieldID = "77A953F4FA037602"; item.Value = DefaultValue.ToString(); fs.Write(item);
				}
				//------<TokenType>------
				if (TokenType != null)
				{//[ConditionTokenType]
					if (TokenType.ConditionTokenType_ObjectID != 0)
					{//static a1
						item = new FSItem('P'); item.Name = "TokenType"; item.ClassID = "577FCB6CB4060168"; item.FieldType = "Class"; item.FieldID = "6FA953FA5A0377EE"; item.StaticID = TokenType.ConditionTokenType_ObjectID.ToString(); fs.Write(item);
					}
					else if (!fs.ObjSet.Contains(TokenType.GetHashCode()))
					{//class a1
						fs.ObjSet.Add(TokenType.GetHashCode());
						// The nested block is given this field's ID, so Load can dispatch it to
						// the TokenType case.
						TokenType.Save(fs, "TokenType", "6FA953FA5A0377EE", ((uint)TokenType.GetHashCode()).ToString(), "");
					}
					else
					{//rclass a1
						// The repeat reference carries ClassID and FieldType so that Load's
						// TokenType class check accepts it.
						item = new FSItem('P'); item.Name = "TokenType"; item.Hash = ((uint)TokenType.GetHashCode()).ToString(); item.ClassID = "577FCB6CB4060168"; item.FieldType = "Class"; item.FieldID = "6FA953FA5A0377EE"; fs.Write(item);
					}
				}
				//------</TokenType>------
				if (ID != 0)
				{
					item = new FSItem('P'); item.Name = "ID"; item.FieldType = "Long"; item.FieldID = "357FA9A67F0609F1"; item.Value = ID.ToString(); fs.Write(item);
				}
				if (Name_TagID != 0)
				{
					item = new FSItem('P'); item.Name = "Name"; item.FieldType = "Long"; item.FieldID = "6F7FA9A2B20607D9"; item.Value = Name_TagID.ToString(); fs.Write(item);
				}
				if (Description_TagID != 0)
				{
					item = new FSItem('P'); item.Name = "Description"; item.FieldType = "Long"; item.FieldID = "17976768E706B668"; item.Value = Description_TagID.ToString(); fs.Write(item);
				}
				//------<Effects>------
				if (Effects != null)
				{//[List<ChanceAsset>]
					item = new FSItem('O'); item.Name = "Effects"; item.FieldID = "67F90DAE0D01E6C9"; item.ListType = "List"; item.FieldType = "Class"; item.ClassID = "05F9109EDC01F6F3"; item.Hash = ((uint)Effects.GetHashCode()).ToString(); fs.Write(item);
					//---------------	
					item = new FSItem('P'); item.Name = "Count"; item.FieldType = "Int"; item.Value = Effects.Count.ToString(); fs.Write(item);
					for (int i = 0; i < Effects.Count; ++i)
					{
						if (Effects[i] != null)
						{
							if (Effects[i].ChanceAsset_ObjectID != 0)
							{//static a1
								item = new FSItem('P'); item.Name = "Effects[" + i + "]"; item.StaticID = Effects[i].ChanceAsset_ObjectID.ToString(); fs.Write(item);
							}
							else if (!fs.ObjSet.Contains(Effects[i].GetHashCode()))
							{//class a1
								fs.ObjSet.Add(Effects[i].GetHashCode());
								Effects[i].Save(fs, "Effects[" + i + "]", "", ((uint)Effects[i].GetHashCode()).ToString(), "");
							}
							else
							{//rclass a1
								item = new FSItem('P'); item.Name = "Effects[" + i + "]"; item.Hash = ((uint)Effects[i].GetHashCode()).ToString(); fs.Write(item);
							}
						}
						else
						{//null a1
							item = new FSItem('P'); item.Name = "Effects[" + i + "]"; item.Value = "null"; fs.Write(item);
						}
					}
					//---------------
					item = new FSItem('E'); item.Name = "Effects"; item.FieldID = "67F90DAE0D01E6C9"; fs.Write(item);
				}
				//------</Effects>------
				//------</RandomEnviromentalEffect>------
			}
			//------------------------
			item = new FSItem('E'); item.Name = objName; item.FieldID = objID; fs.Write(item);
		}
		//--------------------------------------------
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// A missing file is ignored; the whole file is read into memory before parsing.
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		//---------------------------------
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		//------------------------------------------------------------------
		public override void Load(FileStringLoader sr)
		{
			FSItem item;
			// Reads items until the first 'E' at this level and dispatches on FieldID; nested
			// lists and objects consume their own end items, so that 'E' is this object's closing
			// item. Fields with no item keep their current values.
			while (!sr.EndFile)
			{
				item = sr.Read();
				if (item.Mode == 'E') { return; }
				switch (item.FieldID)
				{
					//------<RandomEnviromentalEffect>------
					//------<Abilities>------
					case "1788D8FE0C024AAB":
						// Accepted only when list type, element type and element class ID all
						// match; otherwise the block is skipped to its end item below.
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "1580C6FF8F171529")
						{
							item = sr.Read();
							int count;
							// A count that does not parse becomes 0.
							int.TryParse(item.Value, out count);
							// Pre-filled with nulls so entries can be set by index; slots not
							// filled stay null.
							Abilities = new List<Ability>(new Ability[count]);
							for (int iii = 0; iii < count; ++iii)
							{
								item = sr.Read();
								// An early end item means fewer entries than the count; the
								// remaining slots stay null.
								if (item.Mode == 'E' && item.FieldID == "1788D8FE0C024AAB")
								{ break; }
								long objID = 0;
								uint objHash = 0;
								Ability tmp = null;
								// Resolution order: a registered static ID, then a hash already
								// loaded by this reader, then a nested block (any mode other than
								// 'P') loaded as a new Ability. A 'P' item with neither, such as a
								// "null" entry, leaves the slot null.
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
								{
									long.TryParse(item.StaticID, out objID);
								}
								if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								{//static a1
									tmp = ClassCreator.StaticObjects[objID] as Ability;
								}
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
									{
										uint.TryParse(item.Hash, out objHash);
									}
									if (objHash != 0 && sr.Exists(objHash))
									{//reclass a1
										tmp = sr.Objects[objHash] as Ability;
									}
									else if (item.Mode != 'P')
									{//class a1
										tmp = new Ability();
										// Registered before its body is loaded so references back
										// to it resolve to this instance.
										if (objHash != 0)
										{ sr.Objects[objHash] = tmp; }
										tmp.Load(sr);
									}
								}
								Abilities[iii] = tmp;
							}
						}
						// If the loop did not stop on this list's end item, reading continues to
						// it so the outer loop resumes after the list.
						if (!(item.Mode == 'E' && item.FieldID == "1788D8FE0C024AAB"))
						{
							do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "1788D8FE0C024AAB") { break; } } while (!sr.EndFile);
						}
						continue;
					//------</Abilities>------
					case "2774E4DEC701B1D7":
						// The value is taken only when the declared type matches; otherwise
						// reading skips forward to this field's end item.
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "2774E4DEC701B1D7") break;
							Effect_TagID = item.AsLong();
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "2774E4DEC701B1D7") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "2774E4DEC701B1D7")) break;
						continue;
					case "6682160D5F02705B":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "6682160D5F02705B") break;
							Period = item.AsInt();
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "6682160D5F02705B") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "6682160D5F02705B")) break;
						continue;
					case "3F8234E650048A21":
						if (item.FieldType == "Bool")
						{
							if (item.Mode == 'E' && item.FieldID == "3F8234E650048A21") break;
							TriggerImmediately = item.AsBool();
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "3F8234E650048A21") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "3F8234E650048A21")) break;
						continue;
					case "77A953F4FA037602":
						if (item.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "77A953F4FA037602") break;
							DefaultValue = item.AsInt();
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "77A953F4FA037602") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "77A953F4FA037602")) break;
						continue;
					//------<TokenType>------
					case "6FA953FA5A0377EE":
						// Same resolution order as list entries, applied to the single TokenType
						// reference.
						if (item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168")
						{
							if (item.Mode == 'E' && item.FieldID == "6FA953FA5A0377EE") break;
							long objID = 0;
							uint objHash = 0;
							ConditionTokenType tmp = null;
							if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
							{
								long.TryParse(item.StaticID, out objID);
							}
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							{//static a1
								tmp = ClassCreator.StaticObjects[objID] as ConditionTokenType;
							}
							else
							{
								if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
								{
									uint.TryParse(item.Hash, out objHash);
								}
								if (objHash != 0 && sr.Exists(objHash))
								{//reclass a1
									tmp = sr.Objects[objHash] as ConditionTokenType;
								}
								else if (item.Mode != 'P')
								{//class a1
									tmp = new ConditionTokenType();
									if (objHash != 0)
									{ sr.Objects[objHash] = tmp; }
									tmp.Load(sr);
								}
							}
							// Set whenever the class check passes, so an item that resolves to
							// nothing leaves TokenType null.
							TokenType = tmp;
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "6FA953FA5A0377EE") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "6FA953FA5A0377EE")) break;
						continue;
					//------</TokenType>------
					case "357FA9A67F0609F1":
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
							ID = item.AsLong();
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1")) break;
						continue;
					case "6F7FA9A2B20607D9":
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
							Name_TagID = item.AsLong();
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9")) break;
						continue;
					case "17976768E706B668":
						if (item.FieldType == "Long")
						{
							if (item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
							Description_TagID = item.AsLong();
						}
						else { do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "17976768E706B668") { break; } } while (!sr.EndFile); }
						if (item.Mode == 'E' && (item.Mode == 'E' && item.FieldID == "17976768E706B668")) break;
						continue;
					//------<Effects>------
					case "67F90DAE0D01E6C9":
						if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "05F9109EDC01F6F3")
						{
							item = sr.Read();
							int count;
							int.TryParse(item.Value, out count);
							// Effects uses the same scheme as Abilities, with its own field and
							// element class IDs.
							Effects = new List<ChanceAsset>(new ChanceAsset[count]);
							for (int iii = 0; iii < count; ++iii)
							{
								item = sr.Read();
								if (item.Mode == 'E' && item.FieldID == "67F90DAE0D01E6C9")
								{ break; }
								long objID = 0;
								uint objHash = 0;
								ChanceAsset tmp = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
								{
									long.TryParse(item.StaticID, out objID);
								}
								if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								{//static a1
									tmp = ClassCreator.StaticObjects[objID] as ChanceAsset;
								}
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
									{
										uint.TryParse(item.Hash, out objHash);
									}
									if (objHash != 0 && sr.Exists(objHash))
									{//reclass a1
										tmp = sr.Objects[objHash] as ChanceAsset;
									}
									else if (item.Mode != 'P')
									{//class a1
										tmp = new ChanceAsset();
										if (objHash != 0)
										{ sr.Objects[objHash] = tmp; }
										tmp.Load(sr);
									}
								}
								Effects[iii] = tmp;
							}
						}
						if (!(item.Mode == 'E' && item.FieldID == "67F90DAE0D01E6C9"))
						{
							do { item = sr.Read(); if (item.Mode == 'E' && item.FieldID == "67F90DAE0D01E6C9") { break; } } while (!sr.EndFile);
						}
						continue;
						//------</Effects>------
						//------</RandomEnviromentalEffect>------
				}
			}
		}
		//----------------ILoadMod-------------------------
		public override void LoadMod(string data)
		{
			// Parses the text, finds the "RandomEnviromentalEffect" object and overlays it onto
			// this instance; an absent or empty object changes nothing. The parsed tree is freed
			// even when applying the overlay throws.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("RandomEnviromentalEffect");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0) LoadMod(item);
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
		//----------------ILoadMod-------------------------
		public override void LoadMod(ReadItem sr)
		{
			// Applies only the fields present in sr and leaves the rest as they are, so a mod can
			// change a few values of an existing object.
			if (sr == null) return;
			long objID = 0;
			ReadItem item = null;
			//------------------------
			{
				//Abilities
				item = sr.ReadObject("Abilities");
				if (item != null)
				{
					// Each entry is matched by StaticObjectID; entries without one, or with zero,
					// are ignored.
					foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
					{
						long objectID = 0;
						if (kvp.Value.Exists("StaticObjectID"))
						{
							objectID = kvp.Value.ReadInt64("StaticObjectID");
						}
						if (objectID != 0)
						{
							Ability item2 = null;
							// Looks for the existing element with the same static ID; the first
							// match is updated in place.
							foreach (Ability item3 in Abilities)
							{
								if (item3.Static_ObjectID == objectID)
								{
									item2 = item3;
									break;
								}
							}
							if (item2 != null)
							{
								item2.LoadMod(kvp.Value);
							}
							else if (sr.Exists("Abilities"))
							{
								// No match: a new Ability is built from the entry, appended, and
								// registered under its static ID in both StaticObjects and
								// AllStaticObjects, replacing whatever was registered there.
								item2 = new Ability();
								item2.LoadMod(kvp.Value);
								Abilities.Add(item2);
								if (kvp.Value.Exists("StaticObjectID"))
								{
									item2.Ability_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[item2.Ability_ObjectID] = item2;
									ClassCreator.AllStaticObjects[item2.Ability_ObjectID] = item2;
								}
							}
						}
					}
				}
			}
			// Scalars are overwritten only when the mod supplies them.
			if (sr.Exists("Effect"))
			{
				Effect_TagID = sr.ReadInt64("Effect");
			}
			if (sr.Exists("Period"))
			{
				Period = sr.ReadInt32("Period");
			}
			if (sr.Exists("TriggerImmediately"))
			{
				TriggerImmediately = sr.ReadBoolean("TriggerImmediately");
			}
			if (sr.Exists("DefaultValue"))
			{
				DefaultValue = sr.ReadInt32("DefaultValue");
			}
			{
				//TokenType
				if (sr.Exists("TokenType"))
				{
					item = sr.ReadObject("TokenType");
					if (item != null)
					{
						// A ValueID refers to a registered object, looked up in AllStaticObjects;
						// a zero or unknown ID leaves TokenType unchanged. Without ValueID, the
						// mod's fields are applied to the current TokenType, creating one if it is
						// null.
						if (item.Exists("ValueID"))
						{
							objID = item.ReadInt64("ValueID");
							if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
							{
								TokenType = ClassCreator.AllStaticObjects[objID] as ConditionTokenType;
							}
						}
						else
						{
							if (TokenType == null) TokenType = new ConditionTokenType();
							TokenType.LoadMod(item);
						}
					}
				}
			}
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
			{
				//Effects
				item = sr.ReadObject("Effects");
				if (item != null)
				{
					// Effects entries follow the same match-or-append rule as Abilities.
					foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
					{
						long objectID = 0;
						if (kvp.Value.Exists("StaticObjectID"))
						{
							objectID = kvp.Value.ReadInt64("StaticObjectID");
						}
						if (objectID != 0)
						{
							ChanceAsset item2 = null;
							foreach (ChanceAsset item3 in Effects)
							{
								if (item3.Static_ObjectID == objectID)
								{
									item2 = item3;
									break;
								}
							}
							if (item2 != null)
							{
								item2.LoadMod(kvp.Value);
							}
							else if (sr.Exists("Effects"))
							{
								item2 = new ChanceAsset();
								item2.LoadMod(kvp.Value);
								Effects.Add(item2);
								if (kvp.Value.Exists("StaticObjectID"))
								{
									item2.ChanceAsset_ObjectID = kvp.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[item2.ChanceAsset_ObjectID] = item2;
									ClassCreator.AllStaticObjects[item2.ChanceAsset_ObjectID] = item2;
								}
							}
						}
					}
				}
			}
		}
		//----------------IInitMod-------------------------
		public override void InitMod(string data)
		{
			// Same parsing and cleanup as LoadMod(string), but applies InitMod.
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("RandomEnviromentalEffect");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0) InitMod(item);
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
		//----------------IInitMod-------------------------
		public override void InitMod(ReadItem sr)
		{
			// Narrower than LoadMod: it never sets scalars, never adds list entries and never
			// creates a TokenType; it only passes entries to existing elements with the same
			// static ID and swaps TokenType for a registered object named by ValueID.
			if (sr == null) return;
			long objID = 0;
			ReadItem item = null;
			//------------------------
			{
				//Abilities
				item = sr.ReadObject("Abilities");
				if (item != null)
				{
					foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
					{
						long objectID = 0;
						if (kvp.Value.Exists("StaticObjectID"))
						{
							objectID = kvp.Value.ReadInt64("StaticObjectID");
						}
						if (objectID != 0)
						{
							Ability item2 = null;
							foreach (Ability item3 in Abilities)
							{
								if (item3.Static_ObjectID == objectID)
								{
									item2 = item3;
									break;
								}
							}
							if (item2 != null)
							{
								// Passed on as InitMod, so nested objects follow the same narrower
								// rules.
								item2.InitMod(kvp.Value);
							}
						}
					}
				}
			}
			{
				//TokenType
				if (sr.Exists("TokenType"))
				{
					item = sr.ReadObject("TokenType");
					if (item != null)
					{
						if (item.Exists("ValueID"))
						{
							objID = item.ReadInt64("ValueID");
							if (objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID))
							{
								TokenType = ClassCreator.AllStaticObjects[objID] as ConditionTokenType;
							}
						}
					}
				}
			}
			{
				//Effects
				item = sr.ReadObject("Effects");
				if (item != null)
				{
					foreach (KeyValuePair<string, ReadItem> kvp in item.Fields)
					{
						long objectID = 0;
						if (kvp.Value.Exists("StaticObjectID"))
						{
							objectID = kvp.Value.ReadInt64("StaticObjectID");
						}
						if (objectID != 0)
						{
							ChanceAsset item2 = null;
							foreach (ChanceAsset item3 in Effects)
							{
								if (item3.Static_ObjectID == objectID)
								{
									item2 = item3;
									break;
								}
							}
							if (item2 != null)
							{
								item2.InitMod(kvp.Value);
							}
						}
					}
				}
			}
		}
		//----------------ISerialize-------------------------
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to the class name; the text itself is produced by the
			// overload below.
			if (tag_name == "") tag_name = "RandomEnviromentalEffect";
			string res;
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				res = sw.ToString();
			}
			return res;
		}
		//----------------ISerialize-------------------------
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "RandomEnviromentalEffect";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// ClassID lets Deserialize confirm that the data belongs to this class before reading
			// it.
			sw.WriteField("ClassID", 7364620900102127900L);
			{
				//------<RandomEnviromentalEffect>------
				{
					//abilities
					if (Abilities != null)
					{
						//memberInfo.FieldType.Name = List
						sw.WriteObject("Abilities");
						//---------------	
						sw.WriteField("Count", Abilities.Count);
						// Static entries are written as "[i].ObjectID"; others as "[i].Hash"
						// followed, the first time this writer sees that hash, by the full object.
						// Null entries write nothing, and Deserialize leaves those slots null.
						for (int i = 0; i < Abilities.Count; ++i)
						{
							if (Abilities[i] != null)
							{
								if (Abilities[i].Ability_ObjectID != 0)
								{
									sw.WriteField("Abilities[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
								}
								else
								{
									//class
									sw.WriteField("Abilities[" + i + "].Hash", Abilities[i].GetHashCode());
									// Identity within one writer is by GetHashCode, so later
									// entries with the same hash code write only the hash.
									if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
									{
										Abilities[i].Serialize(sw, "Abilities[" + i + "]");
										sw.ObjSet.Add(Abilities[i].GetHashCode());
									}
								}
							}
						}
						//---------------
						sw.WriteEndObject("Abilities");
					}
				}
				{
					//Effect
					sw.WriteField("Effect", Effect_TagID);
				}
				{
					//Period
					sw.WriteField("Period", Period);
				}
				{
					//TriggerImmediately
					sw.WriteField("TriggerImmediately", TriggerImmediately, false);
				}
				{
					//DefaultValue
					sw.WriteField("DefaultValue", DefaultValue);
				}
				{
					//tokenType
					if (TokenType != null)
					{
						// TokenType follows the same ObjectID-or-Hash scheme as list entries.
						if (TokenType.ConditionTokenType_ObjectID != 0)
						{
							sw.WriteField("TokenType.ObjectID", TokenType.ConditionTokenType_ObjectID);
						}
						else
						{
							//class
							sw.WriteField("TokenType.Hash", TokenType.GetHashCode());
							if (!sw.ObjSet.Contains(TokenType.GetHashCode()))
							{
								TokenType.Serialize(sw, "TokenType");
								sw.ObjSet.Add(TokenType.GetHashCode());
							}
						}
					}
				}
				{
					//ID
					sw.WriteField("ID", ID);
				}
				{
					//Name
					sw.WriteField("Name", Name_TagID);
				}
				{
					//Description
					sw.WriteField("Description", Description_TagID);
				}
				{
					//Effects
					if (Effects != null)
					{
						//memberInfo.FieldType.Name = List
						sw.WriteObject("Effects");
						//---------------	
						sw.WriteField("Count", Effects.Count);
						for (int i = 0; i < Effects.Count; ++i)
						{
							if (Effects[i] != null)
							{
								if (Effects[i].ChanceAsset_ObjectID != 0)
								{
									sw.WriteField("Effects[" + i + "].ObjectID", Effects[i].ChanceAsset_ObjectID);
								}
								else
								{
									//class
									sw.WriteField("Effects[" + i + "].Hash", Effects[i].GetHashCode());
									if (!sw.ObjSet.Contains(Effects[i].GetHashCode()))
									{
										Effects[i].Serialize(sw, "Effects[" + i + "]");
										sw.ObjSet.Add(Effects[i].GetHashCode());
									}
								}
							}
						}
						//---------------
						sw.WriteEndObject("Effects");
					}
				}
				//------</RandomEnviromentalEffect>------
			}
			//------------------------
			sw.WriteEndObject(tag_name);
		}
		//----------------ISerialize-------------------------
		static public RandomEnviromentalEffect Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// Returns null when the text has no root or no non-empty object under tag_name. When
			// the ClassID field does not match, a new instance with default values is returned
			// unfilled.
			if (tag_name == "") tag_name = "RandomEnviromentalEffect";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							RandomEnviromentalEffect tmp = new RandomEnviromentalEffect();
							if (item.ReadInt64("ClassID") == 7364620900102127900)
							{
								tmp.Deserialize(item, isStatic);
							}
							return tmp;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						// The parsed tree is freed whether reading succeeds or throws.
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		//---------------------------------
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// References are reset first, so a null sr yields empty lists and a null TokenType,
			// and lists absent from sr come back empty rather than null.
			Abilities = new List<Ability>();
			TokenType = null;
			Effects = new List<ChanceAsset>();
			//------------------------
			if (sr != null)
			{
				int hash = 0;
				long objectID = 0;
				ReadItem item = null;
				// Registration happens only when isStatic is set; the first object registered
				// under an ID keeps its place in AllStaticObjects.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					RandomEnviromentalEffect_ObjectID = sr.ReadInt64("StaticObjectID");
					if (RandomEnviromentalEffect_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(RandomEnviromentalEffect_ObjectID))
					{
						ClassCreator.AllStaticObjects[RandomEnviromentalEffect_ObjectID] = this;
					}
				}
				{
					//Abilities
					item = sr.ReadObject("Abilities");
					if (item != null)
					{
						//memberInfo.FieldType.Name = List
						//---------------	
						int count = item.ReadInt32("Count");
						// Pre-filled with nulls; entries with neither an ObjectID nor a Hash or
						// object key stay null, which is how null entries skipped by Serialize
						// come back.
						Abilities = new List<Ability>(new Ability[count]);
						for (int i = 0; i < count; ++i)
						{
							if (item.Exists("Abilities[" + i + "].ObjectID"))
							{
								objectID = item.ReadInt64("Abilities[" + i + "].ObjectID");
								// A static ID that is zero or not in StaticObjects leaves the slot
								// null.
								if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
								{
									//Find static object
									Abilities[i] = ClassCreator.StaticObjects[objectID] as Ability;
								}
							}
							else if (item.Exists("Abilities[" + i + "]") || item.Exists("Abilities[" + i + "].Hash"))
							{
								//class
								hash = item.ReadInt32("Abilities[" + i + "].Hash");
								// A hash already seen by this string reader gives the shared
								// instance; otherwise the nested object is read and, when its hash
								// is nonzero, registered afterwards for later references.
								if (hash != 0 && item.StringReader.Exists(hash))
								{
									Abilities[i] = item.StringReader.Objects[hash] as Ability;
								}
								else
								{
									Abilities[i] = new Ability();
									ReadItem item2 = item.ReadObject("Abilities[" + i + "]");
									Abilities[i].Deserialize(item2, isStatic);
									if (hash != 0)
									{
										item.StringReader.Objects[hash] = Abilities[i];
									}
								}
							}
						}
						//---------------
					}
				}
				{
					//Effect
					Effect_TagID = sr.ReadInt64("Effect");
				}
				{
					//Period
					Period = sr.ReadInt32("Period");
				}
				{
					//TriggerImmediately
					TriggerImmediately = sr.ReadBoolean("TriggerImmediately");
				}
				{
					//DefaultValue
					DefaultValue = sr.ReadInt32("DefaultValue");
				}
				{
					//TokenType
					if (sr.Exists("TokenType.ObjectID"))
					{
						// TokenType is resolved in the same order as list entries: static ID,
						// shared hash, then nested object.
						objectID = sr.ReadInt64("TokenType.ObjectID");
						if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
						{
							//Find static object
							TokenType = ClassCreator.StaticObjects[objectID] as ConditionTokenType;
						}
					}
					else if (sr.Exists("TokenType") || sr.Exists("TokenType.Hash"))
					{
						//class
						hash = sr.ReadInt32("TokenType.Hash");
						if (hash != 0 && sr.StringReader.Exists(hash))
						{
							TokenType = sr.StringReader.Objects[hash] as ConditionTokenType;
						}
						else
						{
							TokenType = new ConditionTokenType();
							ReadItem item2 = sr.ReadObject("TokenType");
							TokenType.Deserialize(item2, isStatic);
							if (hash != 0)
							{
								sr.StringReader.Objects[hash] = TokenType;
							}
						}
					}
				}
				{
					//ID
					ID = sr.ReadInt64("ID");
				}
				{
					//Name
					Name_TagID = sr.ReadInt64("Name");
				}
				{
					//Description
					Description_TagID = sr.ReadInt64("Description");
				}
				{
					//Effects
					item = sr.ReadObject("Effects");
					if (item != null)
					{
						//memberInfo.FieldType.Name = List
						//---------------	
						int count = item.ReadInt32("Count");
						// Effects mirrors Abilities, with ChanceAsset elements.
						Effects = new List<ChanceAsset>(new ChanceAsset[count]);
						for (int i = 0; i < count; ++i)
						{
							if (item.Exists("Effects[" + i + "].ObjectID"))
							{
								objectID = item.ReadInt64("Effects[" + i + "].ObjectID");
								if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
								{
									//Find static object
									Effects[i] = ClassCreator.StaticObjects[objectID] as ChanceAsset;
								}
							}
							else if (item.Exists("Effects[" + i + "]") || item.Exists("Effects[" + i + "].Hash"))
							{
								//class
								hash = item.ReadInt32("Effects[" + i + "].Hash");
								if (hash != 0 && item.StringReader.Exists(hash))
								{
									Effects[i] = item.StringReader.Objects[hash] as ChanceAsset;
								}
								else
								{
									Effects[i] = new ChanceAsset();
									ReadItem item2 = item.ReadObject("Effects[" + i + "]");
									Effects[i].Deserialize(item2, isStatic);
									if (hash != 0)
									{
										item.StringReader.Objects[hash] = Effects[i];
									}
								}
							}
						}
						//---------------
					}
				}
			}
		}
		//------------------------------------
	}
}
