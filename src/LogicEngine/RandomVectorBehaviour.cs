/*
 * A movement behaviour that lets its owner try at most one move per game round, one step toward
 * the neighbour in direction Vector, with the try decided by a random roll against the owner's
 * MoveChance. Each instance that runs InitCreate subscribes to the game logic's state-start event.
 * Entering a GameRoundState arms MoveAllowed, and GetCommand uses it up. The rest of the class
 * saves and restores the single Vector field in several formats: a packed list of dictionaries
 * with object numbering, plain and version-safe binary streams (optionally compressed), a tagged
 * FSItem stream, and a GStringWriter/GStringReader object format that mod data also uses.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public class RandomVectorBehaviour : MoveBehaviour, IPackable, IClonable
	{
		/// <summary>
		/// Set when a GameRoundState starts. The first GetCommand call that gets past the owner's
		/// CanMove check clears it, whether or not a command results, so each round gives at most
		/// one roll.
		/// </summary>
		private bool MoveAllowed;
		public static Action<RandomVectorBehaviour> OnObjectCreated;
		/// <summary>
		/// Pack_Num and Pack_ID record this object's slot in the latest pack pass. Packing it again
		/// in the same pass returns a reference instead of adding a second entry.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;

		/// <summary>
		/// Filled from "StaticObjectID" only when deserialized as static. It is exposed through
		/// Static_ObjectID, and a nonzero value makes Pack emit a reference.
		/// </summary>
		public long RandomVectorBehaviour_ObjectID;

		/// <summary>
		/// Direction index passed to Coordinate.Neighbor. Its default is 0, and Pack and Save omit
		/// it at that value.
		/// </summary>
		public int Vector;

		public override MoveBehaviour GetBehaviour()
		{
			// Returns a copy carrying Vector that registers its own state-start handler, so each
			// owner keeps its own MoveAllowed flag.
			return new RandomVectorBehaviour(this);
		}

		private void OnStateStart(State state)
		{
			if (state is GameRoundState)
			{
				MoveAllowed = true;
			}
		}

		public override IPlayerCommand GetCommand(ICanMove owner)
		{
			// This check runs before the flag is cleared, so an owner that cannot move yet keeps
			// its chance for the rest of the round.
			if (!owner.CanMove() || !MoveAllowed)
			{
				return null;
			}

			MoveAllowed = false;

			// Because the flag is already cleared, a failed roll costs the whole round. For
			// example, with MoveChance 30 a roll of 45 gives no move, while a roll of 30 or lower
			// moves.
			if (DM.Random(0, 100) > owner.MoveChance)
			{
				return null;
			}

			// The command is issued on behalf of the AI player and targets the owner's current
			// coordinate stepped once in direction Vector.
			return new MoveCommand(SM.GameLogic.AIPlayer, owner, owner.Coordinate.Neighbor(Vector));

		}

		private void InitCreate()
		{
			// SM.GameLogic must exist when an instance is created. The event then holds a
			// reference to this instance.
			SM.GameLogic.OnStateStart += OnStateStart;
		}

		/// <summary>
		/// Version-safe field readers keyed by field identifier. They are used by
		/// DeserializeFieldVersionSafe.
		/// </summary>
		private static Dictionary<string, DReadRandomVectorBehaviourField> ReadField;

		static RandomVectorBehaviour()
		{
			ReadField = new Dictionary<string, DReadRandomVectorBehaviourField>();
			// The same reader is stored under both hashes that SerializeBinVersionSafe writes for
			// the field, so a field is found by its ID or by its name hash.
			ReadField[Utils.GetHash("Vector", "int")] = ReadField[Utils.GetHash(1575487567736962772L, 1L)] =

					   delegate (GBufferReader br, RandomVectorBehaviour obj)
					   {
						   obj.Vector = br.ReadInt32();
					   };
		}

		public RandomVectorBehaviour() : base()
		{
			// The hook runs before the state subscription. The copy constructor does not invoke
			// it.
			OnObjectCreated?.Invoke(this);
			InitCreate();
		}
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~RandomVectorBehaviour()
		{
		}

		public void CopyFrom(RandomVectorBehaviour obj)
		{
			if (obj == null)
			{
				return;
			}
			// Copies only Vector. MoveAllowed, the pack bookkeeping and the event subscription
			// stay as they are.
			Vector = obj.Vector;
		}

		public RandomVectorBehaviour(RandomVectorBehaviour obj)
		{
			// A null source yields a default instance with no state-start subscription.
			if (obj == null)
			{
				return;
			}
			Vector = obj.Vector;
			InitCreate();
		}

		public override void Clear()
		{
			// Resets Vector to 0, the value that packing and saving leave out.
			Vector = 0;
			base.Clear();
		}

		public RandomVectorBehaviour Clone()
		{
			return new RandomVectorBehaviour(this);
		}
		public object CloneObject()
		{
			return new RandomVectorBehaviour(this);
		}
		public MoveBehaviour CloneParent()
		{
			return new RandomVectorBehaviour(this);
		}

		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The tick count tags this pack pass. Objects already packed in it are recognised by
			// their matching Pack_ID.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string name = GetType().Name;

			// A registered static object is written only as a "Name#StaticID" reference, never as
			// its own entry.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return $"{name}#{Static_ObjectID}";
			}
			if (Pack_ID == packID)
			{
				return $"{name}#{Pack_Num}";
			}
			Dictionary<string, object> packObject = new Dictionary<string, object>();

			int objNum = Global.AddItem(packList, packObject);

			// These are set before the fields are written, so any later reference to this object
			// in the same pass resolves to "Name#objNum".
			Pack_ID = packID;
			Pack_Num = objNum;

			packObject["Pack_Num"] = objNum;

			// When Vector is 0 the key is absent, and UnPack then leaves the default 0.
			if (Vector != 0)
				packObject["Vector"] = Vector;

			return $"{name}#{objNum}";
		}
		public static RandomVectorBehaviour UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();

				// The root object is always entry 0 of the pack list.
				return (RandomVectorBehaviour)UnPack(packList, 0, objList);
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bits above the low 32 is a static object ID, and null is returned if
			// it is not registered. Otherwise the id indexes packList: id 3 reads packList[3].
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				int objNum = (int)id;
				// objList caches by number, so repeated references yield the same instance.
				if (objList.TryGetValue(objNum, out object o))
				{
					return o;
				}
				if (objNum < packList.Count)
				{
					Dictionary<string, object> packObject = packList[objNum];
					// The parameterless constructor runs here, so OnObjectCreated fires and the
					// subscription is made.
					RandomVectorBehaviour obj = new();

					// The object is cached before its fields are read, so any nested reference
					// back to this number resolves to it.
					objList[objNum] = obj;

					if (packObject.TryGetValue("Pack_Num", out o))
					{
						obj.Pack_Num = Convert.ToInt32(o);
					}

					if (packObject.TryGetValue("Vector", out o))
					{
						obj.Vector = Convert.ToInt32(o);
					}

					return obj;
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
			using GBufferWriter bw = new();
			SerializeBin(bw);
			return bw.ToArray();
		}

		public override byte[] SerializeBinZip()
		{
			using GBufferWriter bw = new();
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}

		/// <summary>
		/// Plain layout is the type name followed by Vector as an int. The byte[] readers skip the
		/// name, and DeserializeBin(GBufferReader) reads only the int, so the order must match.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("RandomVectorBehaviour");
			bw.Write(Vector);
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
			using GBufferWriter bw = new();
			SerializeBinVersionSafe(bw);
			return bw.ToArray();
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using GBufferWriter bw = new();
			SerializeBinVersionSafe(bw);
			return Utils.CompressData(bw.ToArray());
		}

		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// Version-safe layout is the type name, a field count of 1, and then for each field
			// its ID hash, name hash, end position and value.
			bw.Write("RandomVectorBehaviour");
			bw.Write((int)1);
			bw.Write(Utils.GetHash(1575487567736962772L, 1L));
			bw.Write(Utils.GetHash("Vector", "int"));
			// A placeholder int is written and later overwritten with the absolute end position of
			// the field, which readers use to skip unknown fields.
			int sizeFieldPosition = bw.Position;
			bw.Write((int)0);

			bw.Write(Vector);

			int endFieldPosition = bw.Position;
			bw.Position = sizeFieldPosition;
			bw.Write(endFieldPosition);
			bw.Position = endFieldPosition;
		}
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
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeBin(byte[] data)
		{
			using GBufferReader br = new(data);
			br.ReadString();
			DeserializeBin(br);
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using GBufferReader br = new(Utils.DecompressData(data));
			br.ReadString();
			DeserializeBin(br);
		}
		public override void DeserializeBin(GBufferReader br)
		{
			Vector = br.ReadInt32();
		}

		public static RandomVectorBehaviour DeserializeObject(byte[] data)
		{
			using GBufferReader br = new(data);
			br.ReadString();
			return DeserializeObject(br);
		}
		public static RandomVectorBehaviour DeserializeObject(GBufferReader br)
		{
			RandomVectorBehaviour newobj = new();
			newobj.DeserializeBin(br);
			return newobj;
		}
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				// On any exception the error is logged and false is returned. Fields read before
				// the failure stay applied.
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex)
			{
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// The field is looked up first by ID and then by name hash. If neither matches, the
			// reader seeks to the stored end position and the next field is read.
			string fieldID = br.ReadString();
			string fieldName = br.ReadString();
			int endFieldPosition = br.ReadInt32();
			if (ReadField.ContainsKey(fieldID))
			{
				ReadField[fieldID](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID RandomVectorBehaviour." + fieldName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldName))
				{
					ReadField[fieldName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName RandomVectorBehaviour." + fieldName + " not found. Goto next field.");
					br.Position = endFieldPosition;
				}
			}
		}


		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using GBufferReader br = new(data);
			// Skips the type name written first by SerializeBinVersionSafe.
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using GBufferReader br = new(Utils.DecompressData(data));
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
		public static RandomVectorBehaviour DeserializeObjectVersionSafe(byte[] data)
		{
			using GBufferReader br = new(data);
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
		public static RandomVectorBehaviour DeserializeObjectVersionSafe(GBufferReader br)
		{
			RandomVectorBehaviour newobj = new();
			newobj.DeserializeBinVersionSafe(br);
			return newobj;
		}
		private delegate void DReadRandomVectorBehaviourField(GBufferReader br, RandomVectorBehaviour obj);

		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Adds one unit for each FSItem that Save writes: the opening item, the Vector item
			// when it is nonzero, and the end item.
			pc.MaxValue++;
			if (Vector != 0)
				pc.IncMax(1);

			pc.MaxValue++;
		}
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] data = null;
			using (FileStringSaver fs = new(prg))
			{
				// The hash argument is this instance's GetHashCode, written as an unsigned number.
				Save(fs, "RandomVectorBehaviour", "7DDD415D3F01722B", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			using FileStringSaver fs = new(fileName, prg);
			Save(fs, "RandomVectorBehaviour", "7DDD415D3F01722B", ((uint)GetHashCode()).ToString());
		}
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// With an empty objID the opening item carries no class or field ID.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7DDD415D3F01722B", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if (Vector != 0)
				fs.Write(new FSItem('P') { Name = "Vector", FieldType = "Int", FieldID = "15DD419877017ED4", Value = Vector.ToString() });


			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using FileStringLoader fs = new(File.ReadAllBytes(fileName), prg);
				Load(fs);
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using FileStringLoader fs = new(fileName, prg);
				Load(fs);
			}
		}
		public override void Load(FileStringLoader sr)
		{
			// Reads items until an 'E' item or the end of the file. Items with other field IDs are
			// ignored.
			while (!sr.EndFile)
			{
				FSItem fi = sr.Read();
				if (fi.Mode == 'E')
				{
					return;
				}
				string fieldID = fi.FieldID;
				switch (fieldID)
				{
					case "15DD419877017ED4":
						FSItem nextItem = fi;
						// An Int item sets Vector. Any other type of item is skipped by reading
						// forward to the 'E' item with the same field ID.
						if (fi.FieldType == "Int")
						{
							if (nextItem.Mode != 'E' || nextItem.FieldID != "15DD419877017ED4")
							{
								Vector = nextItem.AsInt();
							}
						}
						else
						if (nextItem.Mode != 'E' || (nextItem.Mode == 'E' && nextItem.FieldID != "15DD419877017ED4"))
						{
							do
							{
								nextItem = sr.Read();
								if (nextItem.Mode == 'E' && nextItem.FieldID == "15DD419877017ED4")
									break;
							} while (!sr.EndFile);
						}
						break;
				}
			}
		}
		/// <summary>
		/// Applies only the fields present in the mod data, so a missing Vector keeps its current
		/// value. The root object is freed even when loading throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using GStringReader sr = new(data);
			if (sr.RootObject != null)
			{
				ReadItem obj = sr.RootObject.ReadObject("RandomVectorBehaviour");
				try
				{
					if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
					{
						LoadMod(obj);
					}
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
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null)
			{
				return;
			}
			if (sr.Exists("Vector"))
			{
				Vector = sr.ReadInt32("Vector");
			}
		}
		public override void InitMod(string data)
		{
			using GStringReader sr = new(data);
			if (sr.RootObject != null)
			{
				ReadItem obj = sr.RootObject.ReadObject("RandomVectorBehaviour");
				try
				{
					if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
					{
						InitMod(obj);
					}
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

		/// <summary>
		/// Applies nothing, so InitMod(string) only parses the data and frees it.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
		}

		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "RandomVectorBehaviour";
			}
			using GStringWriter sw = new();
			Serialize(sw, tag_name);
			return sw.ToString();
		}
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
			{
				tag_name = "RandomVectorBehaviour";
			}
			sw ??= new GStringWriter();
			// Object layout is the tag, ClassID, Vector and the closing tag. Deserialize accepts
			// the data only when ClassID matches.
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 9069477093338870315L);
			sw.WriteField("Vector", Vector);
			sw.WriteEndObject(tag_name);
		}
		public static RandomVectorBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
			{
				tag_name = "RandomVectorBehaviour";
			}
			using GStringReader sr = new(data);
			if (sr.RootObject != null)
			{
				ReadItem obj = sr.RootObject.ReadObject(tag_name);
				try
				{
					if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
					{
						RandomVectorBehaviour newobj = new();
						// On a ClassID mismatch a default instance, with Vector 0, is still
						// returned.
						if (obj.ReadInt64("ClassID") == 9069477093338870315L)
							newobj.Deserialize(obj, isStatic);
						return newobj;
					}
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
			return null;
		}
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			if (sr != null)
			{
				// Only with isStatic set and the key present is the ID recorded. The instance is
				// then registered in AllStaticObjects unless that ID is already taken, so the
				// first object registered under an ID keeps it.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					RandomVectorBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
					if (RandomVectorBehaviour_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(RandomVectorBehaviour_ObjectID))
						ClassCreator.AllStaticObjects[RandomVectorBehaviour_ObjectID] = this;
				}
				// Unlike LoadMod, Vector is read whether or not it is present.
				Vector = sr.ReadInt32("Vector");
			}
		}

		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID
		{
			get { return RandomVectorBehaviour_ObjectID; }
		}
	}
}
