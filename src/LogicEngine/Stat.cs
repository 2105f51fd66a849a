/*
 * Holds one character stat and converts it to and from several storage formats. The stat is a base
 * Value, a Modifier added on top, a Potential that can cap it, a StatType reference and a list of
 * Trait objects, and its clamped value is turned into a gender-specific tag ID. The formats are a
 * dictionary list for JSON (Pack/UnPack), a compact binary stream, a tagged binary stream whose
 * fields carry hashes and end positions, an FSItem stream (Save/Load), mod text (LoadMod/InitMod)
 * and a string tree (Serialize/Deserialize). Most formats write a nested StatType or Trait either
 * as a static ID found in ClassCreator's registries or in full once, with later occurrences as a
 * back-reference. Each reader must consume fields in exactly the order and shape its matching
 * writer produces.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	// -------- DEE Class ---------------------------------
	public class Stat : StatInt, IPackable, IClonable
	{
		/// <summary>
		/// Raised by the parameterless constructor with the new instance. The copying constructor
		/// does not raise it, so clones made through Clone never reach subscribers.
		/// </summary>
		public static Action<Stat> OnObjectCreated;

		// ---------- Variables ------------------
		
		// Стат ---
		// ---------- Packing Variables ------------------
		public int Pack_Num;
		/// <summary>
		/// Pack_ID holds the packID of the last Pack pass that wrote this object, and Pack_Num
		/// holds its index in that pass's list. A second visit in the same pass returns a
		/// "Stat#num" reference instead of packing again.
		/// </summary>
		public long Pack_ID;

		/// <summary>
		/// Registry ID exposed through Static_ObjectID. When it is nonzero and present in
		/// ClassCreator.StaticObjects, Pack emits only a reference. Deserialize sets it only when
		/// isStatic is true.
		/// </summary>
		public long Stat_ObjectID;
		
		// ----- Obj Variables --------
		
		// СтатПотенциалПерсонажа ---
		public int /* Int */ Potential;
		
		// СтатВремяНаВыполнениеДействия ---
		public int /* Int */ Modifier;
		
		// Список Объектов : Модификаторы Статов от Характера ---
		public List<Trait> ModifierTraits = new List<Trait>();
		
		// --------- Variables -------------------------

		// ---------- Get Local Variables ------------------
		public long GetTag(bool isMale)
		{
			// Picks, among Type.StatTags, the tag with the highest threshold (tag.Value plus
			// Type.Default) that ClampValue() reaches. Example: Default 5 and tag Values 0, 3 and
			// 6 give thresholds 5, 8 and 11; a clamped value of 9 passes 5 and 8 and selects the
			// second tag. Starting at -1 lets a threshold of 0 qualify, while negative thresholds
			// never do. Ties keep the earlier tag because the test is strictly greater.
			int maxValue = -1;
			StatTag maxTag = null;
			for (int i = 0; i < Type.StatTags.Count; i++)
			{
				StatTag tag = Type.StatTags[i];
				int tagValue = tag.Value + Type.Default;
				if (ClampValue() >= tagValue && tagValue > maxValue)
				{
					maxValue = tagValue;
					maxTag = tag;
				}
			}

			// No threshold was reached, so 0 is returned as the no-tag result.
			if (maxTag == null)
				return 0;

			// A zero female ID means the tag has one variant, and the male ID serves both genders.
			// Otherwise isMale chooses between the two IDs.
			if (maxTag.TagF_TagID != 0)
			{
				if (!isMale)
					return maxTag.TagF_TagID;
				else
					return maxTag.TagM_TagID;
			}
			else
			{
				return maxTag.TagM_TagID;
			}
		}

		public long GetTag(clGender gender)
		{
			// Any gender that does not compare equal to Dictionary.Gender_Obj.Male, including
			// null, is passed on as isMale false and gets the female ID when one exists.
			return GetTag(gender == Dictionary.Gender_Obj.Male);
		}

		public int ClampValueWithoutModifiers()
		{
			// Clamps the base Value alone, ignoring Modifier, to the same bounds that ClampValue()
			// uses.
			return ClampValue(Value);
		}

		public int ClampValue()
		{
			// Clamps Value plus Modifier; GetTag compares tag thresholds against this result.
			return ClampValue(Value + Modifier);
		}

		public int ClampValue(int value)
		{
			int v = value;
			// The upper bound is Type.MaxValue, or DM.GetMin(MaxValue, Potential) when the type
			// uses Potential. The lower bound is applied last, so if MinValue exceeds the upper
			// bound the result is MinValue. Example without Potential: MaxValue 10, MinValue 0,
			// Value 12 and Modifier -1 give 11, which is clamped to 10. Type must be non-null,
			// because its bounds are read unconditionally.
			int top = base.Type.MaxValue;
			if (base.Type.UsePotential)
			{
				top = DM.GetMin(base.Type.MaxValue, Potential);
			}

			if (v > top)
			{
				v = top;
			}

			int bot = base.Type.MinValue;
			if (v < bot)
			{
				v = bot;
			}

			return v;
		}
		// ---------- Get Local Variables ------------------
		
		// Override Editor Object Name ---
		public override string EditorObjectName { get; set; }

		/// <summary>
		/// Reports Stat_ObjectID as the static ID that Pack checks against
		/// ClassCreator.StaticObjects.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return Stat_ObjectID; }
		}
		
		// ---------- Reader ------------------
		private delegate void DReadStatField(GBufferReader br, Stat obj);
		/// <summary>
		/// Maps a field hash to a reader lambda for the version-safe format. Each field is
		/// registered under two keys, one hashed from the name and type strings and one from
		/// numeric IDs. These are the two hashes the writer puts in front of each field block.
		/// </summary>
		private static Dictionary<string, DReadStatField> ReadField = new Dictionary<string, DReadStatField>();
		/// <summary>
		/// Fills ReadField once, when the type is first used. The lambdas mirror DeserializeBin
		/// field by field, but nested StatType and Trait bodies are read with
		/// DeserializeBinVersionSafe.
		/// </summary>
		static Stat()
		{
			// Type Type
			ReadField[Utils.GetHash("Type", "StatType")] = ReadField[Utils.GetHash(0x671BFB89BC077B3E, 0x771BBB68C0061EC5)] = (br, obj) => 
			{
				int packNum = 0;
				packNum = br.ReadInt32();
				
				// Reference codes: -1 means null. -2 is followed by a static ID taken from
				// ClassCreator.StaticObjects, and an unknown ID gives null. Any other number is a
				// per-stream object number: it is reused if already read, otherwise it is followed
				// by a class name and the object's body.
				if (packNum == -1)
				{
					obj.Type = null;
				}
				else if (packNum == -2)
				{
					long static_id = br.ReadInt64();
					
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						obj.Type = (StatType)ClassCreator.StaticObjects[static_id];
					else
						obj.Type = null;
				}
				else
				{
					if (br.ContainReadObject(packNum))
					{
						obj.Type = (StatType)br.GetReadObject(packNum);
					}
					else
					{
						obj.Type = ClassCreator.Create(br.ReadString()) as StatType;
						if (obj.Type != null)
						{
							// The new object is registered under its number before its body is
							// read, so references back to it from inside that body resolve to this
							// same instance.
							br.AddToReadObject(packNum, obj.Type);
							obj.Type.DeserializeBinVersionSafe(br);
						}
					}
				}
				return;
			};

			
			// int Value
			ReadField[Utils.GetHash("Value", "int")] = ReadField[Utils.GetHash(0x431BFB915E077E02, 0x0000000000000001)] = (br, obj) => {obj.Value = br.ReadInt32(); return;};

			
			// int Potential
			ReadField[Utils.GetHash("Potential", "int")] = ReadField[Utils.GetHash(0x6D289AD26301CAF4, 0x0000000000000001)] = (br, obj) => {obj.Potential = br.ReadInt32(); return;};

			
			// int Modifier
			ReadField[Utils.GetHash("Modifier", "int")] = ReadField[Utils.GetHash(0x27289B15B501CD62, 0x0000000000000001)] = (br, obj) => {obj.Modifier = br.ReadInt32(); return;};

			
			// ModifierTraits : List`1
			ReadField[Utils.GetHash("ModifierTraits", "List<Trait>")] = ReadField[Utils.GetHash(0x3F28A034F701FA31, 0x0FA1FB5B6409987C)] = (br, obj) => 
			{
				int count, i;
				int packNum = 0;
				count = br.ReadInt32();
				// A count of -1 restores a null list, which differs from an empty one. Null
				// entries inside the list are kept as null, so indices line up with the written
				// list.
				if (count == -1)
				{
					obj.ModifierTraits = null;
				}
				else
				{
					obj.ModifierTraits = new List<Trait>();
					for (i = 0; i < count; i++)
					{
						packNum = br.ReadInt32();
						if (packNum == -1)
						{
							obj.ModifierTraits.Add(null);
						}
						else if (packNum == -2)
						{
							long static_id = br.ReadInt64();
					
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								obj.ModifierTraits.Add((Trait)ClassCreator.StaticObjects[static_id]);
							else
								obj.ModifierTraits.Add(null);
						}
						else
						{
							if (br.ContainReadObject(packNum))
							{
								obj.ModifierTraits.Add((Trait)br.GetReadObject(packNum));
							}
							else
							{
								Trait o = ClassCreator.Create(br.ReadString()) as Trait;
								if (o != null)
								{
									br.AddToReadObject(packNum, o);
									o.DeserializeBinVersionSafe(br);
								}
								obj.ModifierTraits.Add(o);
							}
						}
					}
					
				}
				return;
			};

			
		}

		// ---------- UObject ------------------
		public Stat() : base()
		{
			// Subscribers are called after base construction, before any copying or
			// deserialization fills the fields, so they see default values.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~Stat()
		{
		}
		
        #region Copy

		/// <summary>
		/// Makes a shallow copy: Type and the ModifierTraits list object itself are shared with the
		/// source, so adding to or removing from one stat's list changes the other. A null source
		/// leaves this object unchanged. Pack bookkeeping and Stat_ObjectID are not copied.
		/// </summary>
		public void CopyFrom(Stat obj)
        {
			if (obj == null) return;

			Type = obj.Type;
			Value = obj.Value;
			Potential = obj.Potential;
			Modifier = obj.Modifier;
			ModifierTraits = obj.ModifierTraits;
        } 

        /// <summary>
        /// Copies Type by reference and builds a new ModifierTraits list. Traits whose
        /// Static_ObjectID is registered in ClassCreator.StaticObjects are shared, other traits are
        /// cloned through new Trait(...), and null entries stay null. A null source leaves the
        /// field defaults. Stat_ObjectID and the pack fields are not carried over, and
        /// OnObjectCreated is not raised.
        /// </summary>
        public Stat(Stat obj)
        {
			if (obj == null) return;

			if (obj.Type != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
					Type = obj.Type;
				else
					Type = obj.Type;
			} 
			else
				Type = null;

			Value = obj.Value;
			Potential = obj.Potential;
			Modifier = obj.Modifier;
			if (obj.ModifierTraits != null)
			{
				ModifierTraits = new List<Trait>();

				for (int i = 0; i < obj.ModifierTraits.Count; i++)
				{
					if (obj.ModifierTraits[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.ModifierTraits[i].Static_ObjectID))
							ModifierTraits.Add(obj.ModifierTraits[i]);
						else
							ModifierTraits.Add(new Trait(obj.ModifierTraits[i]));
					}
					else
						ModifierTraits.Add(null);
				}
			}
			else
				ModifierTraits = null;
        }

		/// <summary>
		/// Resets Potential and Modifier and empties the trait list in place, while a null list
		/// stays null. Type and Value are not touched here before the base Clear runs.
		/// </summary>
		public override void Clear()
		{
			Potential = 0;
			Modifier = 0;
			if (ModifierTraits != null) ModifierTraits.Clear();
			base.Clear();
		}
        #endregion

		/// <summary>
		/// Clone, CloneObject and CloneParent all run the copying constructor and differ only in
		/// their static return type.
		/// </summary>
		public Stat Clone()
		{
			return new Stat(this);
		}

		public object CloneObject()
		{
			return new Stat(this);
		}
		
		public StatInt CloneParent()
		{
			return new Stat(this);
		}
		
		#region Pack / UnPack
		// Запоковать класс в список словарей для JSon ---------------
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The current tick count serves as the pass ID, so any Pack_ID left over from an
			// earlier pass differs and every object is packed afresh in this pass.
			long packID = System.DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		
		// Запаковать поле Pack  ---------------
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			// A registered static object is written only as a "Stat#<static ID>" reference and
			// adds no dictionary to the list.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return className + "#" + Static_ObjectID;
			// Already packed in this same pass: a reference to the earlier entry is returned,
			// which also ends recursion on cyclic links.
			if (Pack_ID == packID) return className + "#" + Pack_Num;
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// The dictionary is added to the list and its number recorded before any field is
			// packed. Nested objects that point back here during the recursive Pack calls
			// therefore get a reference instead of recursing.
			int num = Global.AddItem<Dictionary<string, object>>(packList, dict);
			Pack_ID = packID;
			Pack_Num = num;
			dict["Pack_Num"] = num;
			
			// Запаковать поле Type  ---------------
			if (Type != null)
			{
				dict["Type"] = Type.Pack(packList, packID);
			}
			
			// Запаковать поле Value  ---------------
			if (Value != 0)
			{
				// Zero values are left out of the dictionary. UnPack skips missing keys, so the
				// field keeps whatever a freshly constructed Stat holds.
				dict["Value"] = Value;
			}
			
			// Запаковать поле Potential  ---------------
			if (Potential != 0)
			{
				dict["Potential"] = Potential;
			}
			
			// Запаковать поле Modifier  ---------------
			if (Modifier != 0)
			{
				dict["Modifier"] = Modifier;
			}
			
			// Запаковать поле ModifierTraits  ---------------
			if (ModifierTraits != null)
			{
				List<object> list = new List<object>();
				foreach(Trait obj in ModifierTraits)
				{
					 list.Add(obj.Pack(packList, packID));
				}
				dict["ModifierTraits"] = list;
			}
			// The reference string for this entry is returned for the caller to store in its own
			// dictionary.
			return className + "#" + num;
		}
		
		// Распаковать класс из списка словарей Json ---------------
		public static Stat UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Requires a non-empty list whose first entry is present. The root is rebuilt from
			// index 0 with a fresh table of already built objects.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (Stat)UnPack(packList, 0, objList);
			}
			return null;
		}
		
		// Распаковать поле UnPack  ---------------
		public new static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// IDs with nonzero high 32 bits are treated as static registry IDs, and an unknown one
			// falls through to null. Other IDs are indices into packList. Example: 7 reads
			// packList[7], while an ID of 2^32 or more is only looked up in
			// ClassCreator.StaticObjects.
			if (id >> 32 != 0) 
			{ 
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id]; 
			}
			else
			{
				int num = (int)id;
				object obj;
				// Objects already rebuilt come back from objList, so shared and cyclic references
				// keep a single instance.
				if (objList.TryGetValue(num, out obj)) return obj;
				// An index past the end of packList returns null.
				if (num < packList.Count)
				{
					Dictionary<string, object> dict = packList[num];
					Stat cls_obj = new Stat();
					// The new object is entered in objList before its fields are read, so a nested
					// reference back to this index returns this instance instead of recursing.
					objList[num] = cls_obj;
					
					// Распаковать поле Pack_Num ---------------
					if (dict.TryGetValue("Pack_Num", out obj)) cls_obj.Pack_Num = Convert.ToInt32(obj);
					
					// Распаковать поле Type ---------------
					if (dict.TryGetValue("Type", out obj)) cls_obj.Type = (StatType)ClassCreator.UnPack(obj, packList, objList);
					
					// Распаковать поле Value ---------------
					if (dict.TryGetValue("Value", out obj)) cls_obj.Value = Convert.ToInt32(obj);
					
					// Распаковать поле Potential ---------------
					if (dict.TryGetValue("Potential", out obj)) cls_obj.Potential = Convert.ToInt32(obj);
					
					// Распаковать поле Modifier ---------------
					if (dict.TryGetValue("Modifier", out obj)) cls_obj.Modifier = Convert.ToInt32(obj);
					
					// Распаковать поле ModifierTraits ---------------
					if (dict.TryGetValue("ModifierTraits", out obj))
					{
						// The stored value must be a List<object>. Each element is a reference
						// value passed to ClassCreator.UnPack, and the list keeps whatever comes
						// back, including null.
						List<object> list = (List<object>)obj;
						cls_obj.ModifierTraits = new List<Trait>(list.Count);
						foreach(object itm in list)
						{
							
							cls_obj.ModifierTraits.Add((Trait)ClassCreator.UnPack(itm, packList, objList));
						}
						
					}
					return cls_obj;
				}
			}
			return null;
		}
		#endregion

		#region Serializing
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			// Compressed variants pass the same bytes through Utils.CompressData, so they must be
			// read back with the Zip loaders.
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return bw.ToArray(); }
		}

		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBin(bw); return Utils.CompressData(bw.ToArray()); }
		}

		public override void SerializeBin(GBufferWriter bw)
		{
			// Compact layout, which DeserializeBin reads back in the same order: class name, Type
			// reference, Value, Potential, Modifier, then the trait count (-1 for null) and one
			// reference per trait. A reference is -1 for null, -2 plus the static ID, or the
			// HashID followed by the full body the first time that hash appears in this writer.
			// The stream has no field tags, so reader and writer must agree on every field.
			bw.Write("Stat");
			// Write Object Type Type
			if (Type == null) 
				bw.Write(-1);
			else if (Type.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Type.Static_ObjectID);
			}
			else
			{
				// HashID keys the writer's saved set. A later object with the same HashID is
				// written as the number alone, and the reader maps it back through its read-object
				// table.
				int hash = Type.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Type.SerializeBin(bw);
				}
			}

			bw.Write(Value);
			bw.Write(Potential);
			bw.Write(Modifier);
			if (ModifierTraits == null)
				bw.Write(-1);
			else
			{
				bw.Write(ModifierTraits.Count);
				for (int i = 0; i < ModifierTraits.Count; i++)
				{
					if (ModifierTraits[i] == null)
						bw.Write(-1);
					else if (ModifierTraits[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(ModifierTraits[i].Static_ObjectID);
					}
					else
					{
						int hash = ModifierTraits[i].HashID;
						bw.Write(hash);
						if (!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							ModifierTraits[i].SerializeBin(bw);
						}
					}
				}
			}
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
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return bw.ToArray(); }
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw); return Utils.CompressData(bw.ToArray()); }
		}

		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Stat");
			// Save Class Fields Object Type Stat
			
			// Save Fields for Object Stat
			bw.Write(5); // Fields count for Stat object
			
			// Save Field Fields for Stat.Type
			
				bw.Write(Utils.GetHash(0x671BFB89BC077B3E, 0x771BBB68C0061EC5)); // Hash ID 
				// Each field block holds an ID hash, a name hash, a placeholder int, then the
				// value. The placeholder is later overwritten with the absolute buffer position
				// just past the field, which the reader jumps to when it cannot recognise the
				// field.
				bw.Write(Utils.GetHash("Type", "StatType")); // Hash Name 
				int sizePos = bw.Position; 
				// The value written here only reserves the slot; it is replaced once the field's
				// end is known.
				bw.Write(sizePos); // Size
				if (Type == null) 
				{
					bw.Write(-1);
				} 
				else if (Type.Static_ObjectID != 0) 
				{ 
					bw.Write(-2); 
					bw.Write(Type.Static_ObjectID);
				}
				else 
				{ 				
					int hash = Type.HashID; 
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) 
					{ 
						bw.AddToSaveObject(hash); 
						// Nested objects also use the version-safe writer, so their bodies carry
						// their own field blocks.
						Type.SerializeBinVersionSafe(bw); 
					} 					
				} 
				// Backpatch: seek to the slot, store the end position, then return to the end so
				// the next block follows directly.
				int curPos = bw.Position;
				bw.Position = sizePos; 
				bw.Write(curPos); // Write actual size of field 
				bw.Position = curPos; 
			
			
			// Save Field Fields for Stat.Value
			
				bw.Write(Utils.GetHash(0x431BFB915E077E02, 0x0000000000000001)); // Hash ID 
				bw.Write(Utils.GetHash("Value", "int")); // Hash Name 
				sizePos = bw.Position; 
				bw.Write(sizePos); // Size 
				bw.Write(Value); // Class : Type int 
				curPos = bw.Position;
				bw.Position = sizePos; 
				bw.Write(curPos); // Write actual size of field 
				bw.Position = curPos; 
			
			
			// Save Field Fields for Stat.Potential
			
				bw.Write(Utils.GetHash(0x6D289AD26301CAF4, 0x0000000000000001)); // Hash ID 
				bw.Write(Utils.GetHash("Potential", "int")); // Hash Name 
				sizePos = bw.Position; 
				bw.Write(sizePos); // Size 
				bw.Write(Potential); // Class : Type int 
				curPos = bw.Position;
				bw.Position = sizePos; 
				bw.Write(curPos); // Write actual size of field 
				bw.Position = curPos; 
			
			
			// Save Field Fields for Stat.Modifier
			
				bw.Write(Utils.GetHash(0x27289B15B501CD62, 0x0000000000000001)); // Hash ID 
				bw.Write(Utils.GetHash("Modifier", "int")); // Hash Name 
				sizePos = bw.Position; 
				bw.Write(sizePos); // Size 
				bw.Write(Modifier); // Class : Type int 
				curPos = bw.Position;
				bw.Position = sizePos; 
				bw.Write(curPos); // Write actual size of field 
				bw.Position = curPos; 
			
			
			// Save Field Fields for Stat.ModifierTraits
			
				bw.Write(Utils.GetHash(0x3F28A034F701FA31, 0x0FA1FB5B6409987C)); // Hash ID 
				bw.Write(Utils.GetHash("ModifierTraits", "List<Trait>")); // Hash Name 
				sizePos = bw.Position; 
				bw.Write(sizePos); // Size
				// Uses the same reference scheme as Type, repeated for each trait after a count,
				// or -1 for a null list.
				if (ModifierTraits == null)
				{
					bw.Write(-1);
				}
				else
				{
					bw.Write(ModifierTraits.Count);
					for (int i = 0; i < ModifierTraits.Count; i++)
					{
						if (ModifierTraits[i] == null)
						{
							bw.Write(-1);
						}
						else if (ModifierTraits[i].Static_ObjectID != 0)
						{ 
							bw.Write(-2); 
							bw.Write(ModifierTraits[i].Static_ObjectID);
						}
						else
						{ 
						
							int hash = ModifierTraits[i].HashID; 
							bw.Write(hash);
							if (!bw.ContainSavedObject(hash)) 
							{ 
								bw.AddToSaveObject(hash); 
								ModifierTraits[i].SerializeBinVersionSafe(bw); 
							} 
						
						}
					}
				} 
				curPos = bw.Position;
				bw.Position = sizePos; 
				bw.Write(curPos); // Write actual size of field 
				bw.Position = curPos; 
			
			
			// -----------------------------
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

		public override void DeserializeBin(byte[] data)
		{
			// Skips the leading class name written by SerializeBin before reading the body.
			using (GBufferReader br = new GBufferReader(data)) { br.ReadString(); DeserializeBin(br); }
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) { br.ReadString(); DeserializeBin(br); }
		}

		/// <summary>
		/// Reads exactly what SerializeBin writes after the class name. For a new object number,
		/// the nested class name is read and handed to ClassCreator.Create, which supplies the
		/// instance that then reads its own body.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int count, i;
			int packNum = 0;
			packNum = br.ReadInt32();
			
			if (packNum == -1)
			{
				Type = null;
			}
			else if (packNum == -2)
			{
				long static_id = br.ReadInt64();
				
				if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
					Type = (StatType)ClassCreator.StaticObjects[static_id];
				else
					Type = null;
			}
			else
			{
				if (br.ContainReadObject(packNum))
				{
					Type = (StatType)br.GetReadObject(packNum);
				}
				else
				{
					Type = ClassCreator.Create(br.ReadString()) as StatType;
					if (Type != null)
					{
						br.AddToReadObject(packNum, Type);
						Type.DeserializeBin(br);
					}
				}
			}
			// The fixed order after Type is Value, Potential, Modifier, then the trait count and
			// references.
			Value = br.ReadInt32();
			Potential = br.ReadInt32();
			Modifier = br.ReadInt32();
			count = br.ReadInt32();
			if (count == -1)
			{
				ModifierTraits = null;
			}
			else
			{
				ModifierTraits = new List<Trait>();
				packNum = 0;
				for (i = 0; i < count; i++)
				{
					packNum = br.ReadInt32();
					if (packNum == -1)
					{
						ModifierTraits.Add(null);
					}
					else if (packNum == -2)
					{
						long static_id = br.ReadInt64();
				
						if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							ModifierTraits.Add((Trait)ClassCreator.StaticObjects[static_id]);
						else
							ModifierTraits.Add(null);					
					}
					else
					{
						if (br.ContainReadObject(packNum))
						{
							ModifierTraits.Add((Trait)br.GetReadObject(packNum));
						}
						else
						{
							Trait o = ClassCreator.Create(br.ReadString()) as Trait;
							if (o != null)
							{
								br.AddToReadObject(packNum, o);
								o.DeserializeBin(br);
							}
							ModifierTraits.Add(o);
						}
					}
				}
				
			}
		}

		/// <summary>
		/// Builds a new Stat. The byte[] overload drops the leading class name first, while the
		/// reader overload expects it to be consumed already.
		/// </summary>
		public new static Stat DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data)) 
			{
			br.ReadString();
			return DeserializeObject(br); 
			}
		}

		public new static Stat DeserializeObject(GBufferReader br)
		{
			Stat obj = new Stat();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Reads a field count and then that many field blocks. Any exception stops reading, is
		/// logged through Error.AddError and makes the result false, leaving the fields read so far
		/// in place.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{ 
				int i, count = br.ReadInt32();
				for (i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}

		/// <summary>
		/// Finds a block's reader by its ID hash, then by its name hash, so a field that matches
		/// only one of the two keys still loads. When a reader is found, it must consume exactly
		/// the field's bytes, because the stored end position is then not used.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int size = br.ReadInt32();
			
			if (ReadField.ContainsKey(hashID))
			{
				ReadField[hashID](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID Stat." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName))
				{
					ReadField[hashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Stat." + hashName + " not found. Goto next field.");
					// size holds the absolute end position stored by the writer's backpatch, not a
					// length, so assigning it directly skips the unknown field's bytes.
					br.Position = size;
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
			// Drops the leading class name written by SerializeBinVersionSafe. The success flag
			// from the reader overload is discarded here.
			using (GBufferReader bw = new GBufferReader(data)) { bw.ReadString(); DeserializeBinVersionSafe(bw); }
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(Utils.DecompressData(data))) { bw.ReadString(); DeserializeBinVersionSafe(bw); }
		}

		public new static Stat DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader bw = new GBufferReader(data)) 
			{
				bw.ReadString();
				return DeserializeObjectVersionSafe(bw);
			}
		}

		public new static Stat DeserializeObjectVersionSafe(GBufferReader br)
		{
			Stat obj = new Stat();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Adds to the ProgressCalc total the number of items Save will write. That is one for this
		/// object's opening item and one for its closing item, one per non-default scalar, three
		/// for the list's open, count and close items, and one per trait entry, while unseen nested
		/// objects add their own counts. pc.ObjSet uses GetHashCode the same way fs.ObjSet does, so
		/// an object written once is counted once.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			
			// Calc max size for Stat.Type StatType
			if (Type != null)
			{
				if (Type.StatType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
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
			} 
			
			// Calc max size for Stat.Value int
			if (Value != 0)
			{
				pc.IncMax(1);
			}
			
			// Calc max size for Stat.Potential int
			if (Potential != 0)
			{
				pc.IncMax(1);
			}
			
			// Calc max size for Stat.Modifier int
			if (Modifier != 0)
			{
				pc.IncMax(1);
			}
			
			// Calc max size for Stat.ModifierTraits List`1
			if (ModifierTraits != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < ModifierTraits.Count; i++)
				{
					if (ModifierTraits[i] != null)
					{
						if (ModifierTraits[i].Trait_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else 
						{
							if (!pc.ObjSet.Contains(ModifierTraits[i].GetHashCode()))
							{
								pc.ObjSet.Add(ModifierTraits[i].GetHashCode());
								ModifierTraits[i].CalcMaxSize(pc);
							}
							else
							{
								pc.IncMax(1);
							}
						}
					}
					else
					{
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			} 
			
			pc.MaxValue++;
		}

		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// When a ProgressCalc is given, its total is computed before writing starts, and the
			// same object is handed to the FileStringSaver.
			if (prg != null) CalcMaxSize(prg);

			byte[] buffer = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root is saved as "Stat" with its GetHashCode, cast to uint, as its hash.
				// Save builds the bytes in memory and then writes the file, while SaveStr gives
				// the file name to FileStringSaver.
				Save(fs, "Stat", "0D289AC53101C8A2", ((uint)GetHashCode()).ToString());
				buffer = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, buffer);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "Stat", "0D289AC53101C8A2", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an 'O' item opening the object, one 'P' item per non-default scalar or referenced
		/// object, and an 'E' item closing it. Load walks the same items and returns at the first
		/// 'E' it meets at its own level. The FieldID and ClassID strings must match the ones in
		/// Load's switch.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0D289AC53101C8A2", FieldID = objID, KeyValue = key, Hash = objHash} );
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash} );
			}

			if (Type != null)
			{
				if (Type.StatType_ObjectID != 0)
				{
					// A StatType with a StatType_ObjectID is written only as a static ID
					// reference.
					fs.Write(new FSItem('P') { Name = "Type", ClassID = "771BBB68C0061EC5", FieldType = "Class", FieldID = "671BFB89BC077B3E", StaticID = Type.StatType_ObjectID.ToString()} );
				}
				else
				{
					// fs.ObjSet keys objects by GetHashCode. The first occurrence is written in
					// full, and later ones only as a 'P' item carrying the hash, which Load
					// resolves through sr.Objects.
					if (!fs.ObjSet.Contains(Type.GetHashCode()))
					{
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "671BFB89BC077B3E", ((uint)Type.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "771BBB68C0061EC5", FieldType = "Class", FieldID = "671BFB89BC077B3E"} );
					}
				}
			}

			if (Value != 0)
			{
				fs.Write(new FSItem('P') { Name = "Value", FieldType = "Int", FieldID = "431BFB915E077E02", Value = Value.ToString() } );
			}

			if (Potential != 0)
			{
				fs.Write(new FSItem('P') { Name = "Potential", FieldType = "Int", FieldID = "6D289AD26301CAF4", Value = Potential.ToString() } );
			}

			if (Modifier != 0)
			{
				fs.Write(new FSItem('P') { Name = "Modifier", FieldType = "Int", FieldID = "27289B15B501CD62", Value = Modifier.ToString() } );
			}

			if (ModifierTraits != null)
			{
				// The list forms its own 'O' to 'E' block: a Count item, then one item per entry
				// in order, with null entries written as Value "null".
				fs.Write(new FSItem('O') { Name = "ModifierTraits" , FieldID = "3F28A034F701FA31", ListType = "List", FieldType = "Class", ClassID = "0FA1FB5B6409987C", Hash = ((uint)ModifierTraits.GetHashCode()).ToString() } );
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ModifierTraits.Count.ToString() } );
				for (int i = 0; i < ModifierTraits.Count; i++)
				{
					if (ModifierTraits[i] != null)
					{
						if (ModifierTraits[i].Trait_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "ModifierTraits[" + i + "]", StaticID = ModifierTraits[i].Trait_ObjectID.ToString()} );
						}
						else
						{
							if (!fs.ObjSet.Contains(ModifierTraits[i].GetHashCode()))
							{
								fs.ObjSet.Add(ModifierTraits[i].GetHashCode());
								// Full traits are saved with an empty objID, so their opening item
								// carries no FieldID or ClassID.
								ModifierTraits[i].Save(fs, "ModifierTraits[" + i + "]", "", ((uint)ModifierTraits[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "ModifierTraits[" + i + "]", Hash = ((uint)ModifierTraits[i].GetHashCode()).ToString() });
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "ModifierTraits[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "ModifierTraits", FieldID = "3F28A034F701FA31" } );
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID } );
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until an 'E' item or end of file and dispatches on FieldID, ignoring unknown
		/// FieldIDs one item at a time. When a known FieldID arrives with an unexpected FieldType
		/// or ClassID, items are skipped up to its matching 'E', so a changed field does not
		/// disturb the rest.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			FSItem readItem;
			while (!sr.EndFile)
			{
				readItem = sr.Read(); 
				if (readItem.Mode == 'E') return;

				switch (readItem.FieldID)
				{
					// Fields of Class Fields of object Stat

					case "671BFB89BC077B3E": // Object Type
						{
						FSItem item = readItem;
						if (readItem.FieldType == "Class" && readItem.ClassID == "771BBB68C0061EC5")
						{
							if (item.Mode == 'E' && item.FieldID == "671BFB89BC077B3E") continue;
							long static_id = 0;
							uint hash = 0;
							StatType val = null;
							// Resolution order: a static ID in ClassCreator.StaticObjects, then an
							// object already loaded under the hash, then a new StatType loaded
							// from the following items when this is an opening item rather than a
							// 'P'. A 'P' item that cannot be resolved leaves Type null.
							if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
								long.TryParse(item.StaticID, out static_id);
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								val = (StatType)ClassCreator.StaticObjects[static_id];
							else
							{
								if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
									uint.TryParse(item.Hash, out hash);
								if (hash != 0 && sr.Exists(hash))
								val = (StatType)sr.Objects[hash];
								else
								{
									if (item.Mode != 'P' )
									{
										val = new StatType();
										// Stored under its hash before its fields are loaded, so
										// later back-references in the stream find this instance.
										if (hash != 0) sr.Objects[hash] = val;
										val.Load(sr);
									}
								}
							}
							Type = val;
						}
						else
						{
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "671BFB89BC077B3E"))
							{
								while (true)
								{
									item = sr.Read(); 
									if (item.Mode == 'E' && item.FieldID == "671BFB89BC077B3E") break; 
									if (sr.EndFile) break;
								}
							}
						}
						}
						break;
					case "431BFB915E077E02": // Field Int Value
						{
						FSItem item = readItem;
						if(readItem.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "431BFB915E077E02") continue;
							Value = item.AsInt();
						}
						else
						{
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "431BFB915E077E02"))
							{
								while (true)
								{
									item = sr.Read(); 
									if (item.Mode == 'E' && item.FieldID == "431BFB915E077E02") break; 
									if (sr.EndFile) break;
								}
							}
						}
						}
						break;
					case "6D289AD26301CAF4": // Field Int Potential
						{
						FSItem item = readItem;
						if(readItem.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "6D289AD26301CAF4") continue;
							Potential = item.AsInt();
						}
						else
						{
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6D289AD26301CAF4"))
							{
								while (true)
								{
									item = sr.Read(); 
									if (item.Mode == 'E' && item.FieldID == "6D289AD26301CAF4") break; 
									if (sr.EndFile) break;
								}
							}
						}
						}
						break;
					case "27289B15B501CD62": // Field Int Modifier
						{
						FSItem item = readItem;
						if(readItem.FieldType == "Int")
						{
							if (item.Mode == 'E' && item.FieldID == "27289B15B501CD62") continue;
							Modifier = item.AsInt();
						}
						else
						{
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "27289B15B501CD62"))
							{
								while (true)
								{
									item = sr.Read(); 
									if (item.Mode == 'E' && item.FieldID == "27289B15B501CD62") break; 
									if (sr.EndFile) break;
								}
							}
						}
						}
						break;
					case "3F28A034F701FA31": // List Modifier Traits
						{
						FSItem item = readItem;
						if (readItem.ListType == "List" && readItem.FieldType == "Class" && readItem.ClassID == "0FA1FB5B6409987C")
						{
							int i, iCount;
							// The item right after the list's opening item is the Count item. A
							// missing or unparsable count gives 0 entries.
							item = sr.Read(); 
							int.TryParse(item.Value, out iCount);
							// Pre-sized with nulls so entries are assigned by index. Entries
							// written as Value "null" carry no static ID or hash and stay null.
							ModifierTraits = new List<Trait>(new Trait[iCount]);
							for(i = 0; i < iCount; i++)
							{
								item = sr.Read();
								// An early closing item for the list ends the loop, leaving the
								// remaining slots null.
								if (item.Mode == 'E' && item.FieldID == "3F28A034F701FA31") break;
								long static_id = 0;
								uint hash = 0;
								Trait val = null;
								if (!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									long.TryParse(item.StaticID, out static_id);
								if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
									val = (Trait)ClassCreator.StaticObjects[static_id];
								else
								{
									if (!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										val = (Trait)sr.Objects[hash];
									else
									{
										if (item.Mode != 'P' )
										{
											val = new Trait();
											if (hash != 0) sr.Objects[hash] = val;
											val.Load(sr);
										}
									}
								}
								ModifierTraits[i] = val;
							}
						}
						// Consumes items through the list's closing 'E', which after a fully read
						// list is still unread. A list header with unexpected types is skipped the
						// same way.
						if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "3F28A034F701FA31"))
						{
							while (true)
							{
								item = sr.Read(); 
								if (item.Mode == 'E' && item.FieldID == "3F28A034F701FA31") break; 
								if (sr.EndFile) break;
							}
						}
						}
						break;
				}
			}
		}
		
		/// <summary>
		/// Parses mod text and looks for a "Stat" object under the root, applying it with
		/// LoadMod(ReadItem) only when it has fields. The root is freed even if applying throws,
		/// and the exception is passed on.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(@"Stat");
			    
					try 
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							LoadMod(item);
						}
					}
					catch (Exception e)
					{
						throw (e);		        
					}
					finally 
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Applies a mod on top of the current state, so only the keys present in the mod change
		/// anything.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{	
			if (sr == null) return;
			
			long static_id = 0;
			ReadItem item = null;
			ReadItem list = null;
			
			// Modding logic for Type
			if (sr.Exists("Type"))
			{
				item = sr.ReadObject("Type");
				if (item != null)
				{
					// A ValueID swaps in a type registered in ClassCreator.AllStaticObjects, and
					// an unknown ID leaves Type as it is. Without a ValueID, the mod is applied to
					// the current Type in place, if there is one.
					if (item.Exists("ValueID"))
					{
						static_id = item.ReadInt64("ValueID");
						if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
							this.Type = (StatType)ClassCreator.AllStaticObjects[static_id];
					}
					else 
					{
						if (this.Type != null) this.Type.LoadMod(item);
					}
				}
			}
			
			// Modding logic for Value
			if (sr.Exists("Value"))
			{
				this.Value = sr.ReadInt32("Value");
			}
			
			// Modding logic for Potential
			if (sr.Exists("Potential"))
			{
				this.Potential = sr.ReadInt32("Potential");
			}
			
			// Modding logic for Modifier
			if (sr.Exists("Modifier"))
			{
				this.Modifier = sr.ReadInt32("Modifier");
			}
			
			// Modding logic for ModifierTraits
			list = sr.ReadObject("ModifierTraits");
			if (list != null)
			{
				foreach (var f in list.Fields)
				{
					static_id = 0;
					if (f.Value.Exists("StaticObjectID"))
					{
						static_id = f.Value.ReadInt64("StaticObjectID");
					}
					if (static_id != 0)
					{
						Trait c = null;
						foreach (Trait cFind in ModifierTraits)
						{
							if (cFind.Static_ObjectID == static_id)
							{
								c = cFind;
								break;
							}
						}
						if (c != null)
							c.LoadMod(f.Value);
						else
						{
							if (sr.Exists("ModifierTraits"))
							{
								c = new Trait();
								c.LoadMod(f.Value);
								this.ModifierTraits.Add(c);
								if (f.Value.Exists("StaticObjectID"))
								{
									c.Trait_ObjectID = f.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[c.Trait_ObjectID] = c;
									ClassCreator.AllStaticObjects[c.Trait_ObjectID] = c;
								}
							}
						}
					}
				}
			}
		}

		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(@"Stat");
			    
					try 
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							InitMod(item);
						}
					}
					catch (Exception e)
					{
						throw (e);		        
					}
					finally 
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Narrower than LoadMod: it only rebinds Type by ValueID and calls InitMod on traits
		/// already in the list with a matching StaticObjectID. Scalars are not read and no traits
		/// are added.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			
			long static_id = 0;
			ReadItem item = null;
			ReadItem list = null;
			
			// Modding logic for Type
			if (sr.Exists("Type"))
			{
				item = sr.ReadObject("Type");
				if (item != null && item.Exists("ValueID"))
				{
					static_id = item.ReadInt64("ValueID");
					if (static_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_id))
						this.Type = (StatType)ClassCreator.AllStaticObjects[static_id];
				}
			}
			
			// Modding logic for ModifierTraits
			list = sr.ReadObject("ModifierTraits");
			if (list != null)
			{
				foreach (var f in list.Fields)
				{
					static_id = 0;
					if (f.Value.Exists("StaticObjectID"))
					{
						static_id = f.Value.ReadInt64("StaticObjectID");
					}
					if (static_id != 0)
					{
						Trait c = null;
						foreach (Trait cFind in ModifierTraits)
						{
							if (cFind.Static_ObjectID == static_id)
							{
								c = cFind;
								break;
							}
						}
						if (c != null)
							c.InitMod(f.Value);
					}
				}
			}
		}

		/// <summary>
		/// An empty tag_name falls back to "Stat", the same name that Deserialize defaults to.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "Stat"; 
			string result;
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				result = sw.ToString();
			}
			return result;
		}

		/// <summary>
		/// Writes ClassID 0, which Deserialize checks. Type is written as an ObjectID, or as a hash
		/// plus a nested object the first time that hash appears in sw.ObjSet. Value, Potential and
		/// Modifier are written even when zero. The traits go in a ModifierTraits object with Count
		/// and per-index keys, and a null trait gets no key, which Deserialize reads back as null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "Stat"; 
			if (sw == null) sw = new GStringWriter(); 
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0);

			// Serialize for Type
			if (Type != null)
			{
				if (Type.StatType_ObjectID != 0)
				{
					sw.WriteField("Type.ObjectID", Type.StatType_ObjectID);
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

			// Serialize for Value
			sw.WriteField("Value", Value);

			// Serialize for Potential
			sw.WriteField("Potential", Potential);

			// Serialize for Modifier
			sw.WriteField("Modifier", Modifier);

			// Serialize for ModifierTraits
			if (ModifierTraits != null)
			{
				sw.WriteObject("ModifierTraits");
				sw.WriteField("Count", ModifierTraits.Count);
				for (int i = 0; i < ModifierTraits.Count; i++)
				{
					if (ModifierTraits[i] != null)
					{
						if (ModifierTraits[i].Trait_ObjectID != 0)
						{
							sw.WriteField("ModifierTraits[" + i + "].ObjectID", ModifierTraits[i].Trait_ObjectID);
						}
						else
						{
							sw.WriteField("ModifierTraits[" + i + "].Hash", ModifierTraits[i].GetHashCode());
							if (!sw.ObjSet.Contains(ModifierTraits[i].GetHashCode()))
							{
								ModifierTraits[i].Serialize(sw, "ModifierTraits[" + i + "]");
								sw.ObjSet.Add(ModifierTraits[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ModifierTraits");
			}
			sw.WriteEndObject(tag_name);
		}
		
		/// <summary>
		/// Returns null when the named object is missing or has no fields. A nonzero ClassID yields
		/// a Stat with its default fields.
		/// </summary>
		public static Stat Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "Stat";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(tag_name);
			    
					try 
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							Stat obj = new Stat();
							if (item.ReadInt64("ClassID") == 0)
								obj.Deserialize(item, isStatic);
							return obj;
						}
					}
					catch (Exception e)
					{
						throw (e);		        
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
		/// Resets Type to null and ModifierTraits to an empty list first, so missing keys leave
		/// those defaults rather than old values. A null item gives exactly this reset state.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Type = null;
			ModifierTraits = new List<Trait>();
			if (sr != null)
			{
				int hash = 0;
				long static_id = 0;
				ReadItem item = null;
				// With isStatic, a StaticObjectID makes this instance the registered object for
				// that ID in AllStaticObjects, unless another object is already registered there.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					this.Stat_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Stat_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Stat_ObjectID))
						ClassCreator.AllStaticObjects[Stat_ObjectID] = this;
				}

				// Deserialize for Type
				if (sr.Exists("Type.ObjectID"))
				{
					static_id = sr.ReadInt64("Type.ObjectID");
					if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
						this.Type = (StatType)ClassCreator.StaticObjects[static_id];
				}
				else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
				{
					// A hash the string reader has already seen reuses that object. Otherwise a
					// new StatType is read from the nested "Type" object and cached under a
					// nonzero hash.
					hash = sr.ReadInt32("Type.Hash");
					if (hash != 0 && sr.StringReader.Exists(hash))
						this.Type = (StatType)sr.StringReader.Objects[hash];
					else
					{
						this.Type = new StatType();
						item = sr.ReadObject("Type");
						this.Type.Deserialize(item, isStatic);
						if (hash != 0) sr.StringReader.Objects[hash] = this.Type;
					}
				}

				// Deserialize for Value
				this.Value = sr.ReadInt32("Value");
				
				// Deserialize for Potential
				this.Potential = sr.ReadInt32("Potential");
				
				// Deserialize for Modifier
				this.Modifier = sr.ReadInt32("Modifier");

				// Deserialize for ModifierTraits
				item = sr.ReadObject("ModifierTraits");
				if (item != null)
				{
					// Slots start as null. Each index is resolved by ObjectID, then by hash or
					// nested object in the same way as Type, and an index with neither key stays
					// null.
					int iCount = item.ReadInt32("Count");
					ModifierTraits = new List<Trait>(new Trait[iCount]);
					for (int i = 0; i < iCount; i++)
					{
						if (item.Exists("ModifierTraits[" + i + "].ObjectID"))
						{
							static_id = item.ReadInt64("ModifierTraits[" + i + "].ObjectID");
							if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								ModifierTraits[i] = (Trait) ClassCreator.StaticObjects[static_id];
						}
						else if (item.Exists("ModifierTraits[" + i + "]") || item.Exists("ModifierTraits[" + i + "].Hash"))
						{
							hash = item.ReadInt32("ModifierTraits[" + i + "].Hash");
							if (hash != 0 && item.StringReader.Exists(hash))
								ModifierTraits[i] = (Trait)item.StringReader.Objects[hash];
							else
							{
								this.ModifierTraits[i] = new Trait();
								ReadItem sr2 = item.ReadObject("ModifierTraits[" + i + "]");
								this.ModifierTraits[i].Deserialize(sr2, isStatic);
								if (hash != 0) item.StringReader.Objects[hash] = ModifierTraits[i];
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
