/*
 * Holds a logic token with two tag ids (SourceText, ResultText), a Character reference, a
 * ConditionTokenType reference, a Power value and an Added flag, and moves it through several
 * persistence formats: dictionary packing, a fixed-order binary stream, a version-safe binary
 * stream whose fields carry name keys and end offsets, an item-based
 * FileStringSaver/FileStringLoader format, and a tagged string format with mod patching. Every
 * format treats the two nested references the same way. A static object is written as its id and
 * resolved through ClassCreator. A non-static object is written in full the first time it is met
 * in one pass, and later only as a back reference (hash or pack index). Each reader registers a
 * new nested object before or after filling it, so the same shared instance comes back on load.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	/// <summary>
	/// Character and TokenType may point at shared static objects held by ClassCreator rather than
	/// objects owned by this token, so the copy and load paths below keep those references shared
	/// instead of duplicating them.
	/// </summary>
	public class LogToken : LogBlockWithSource, IPackable, IClonable
	{
		/// <summary>
		/// Hook invoked with each new instance, but only by the parameterless constructor; the copy
		/// constructor does not raise it.
		/// </summary>
		public static Action<LogToken> OnObjectCreated;

		/// <summary>
		/// Index of this object's entry in the pack list during the pass identified by Pack_ID; it
		/// is reused as the back reference when the same object is met again in that pass.
		/// </summary>
		public int Pack_Num = 0;

		/// <summary>
		/// Id of the last Pack pass that stored this object; a match with the current packID means
		/// the object is already in the list.
		/// </summary>
		public long Pack_ID = 0L;

		/// <summary>
		/// Static object id, non-zero only once set by Deserialize with isStatic; Pack and
		/// Static_ObjectID use it to write an id reference instead of the field values.
		/// </summary>
		public long LogToken_ObjectID = 0L;

		private delegate void DReadLogTokenField(GBufferReader br, LogToken obj);

		/// <summary>
		/// Field readers for the version-safe binary format, keyed by the field keys the writer
		/// emits; shared by all instances and filled once in the static constructor.
		/// </summary>
		private static Dictionary<string, DReadLogTokenField> ReadField;

		public ConditionTokenType  TokenType;
		public int  Power;
		public bool  Added;

		public override string EditorObjectName
		{
			get; set;
		}
		public override long Static_ObjectID
		{
			get
			{
				return LogToken_ObjectID;
			}
		}
		static LogToken()
		{
			ReadField = new Dictionary<string, DReadLogTokenField>();
			// Each chained assignment stores the same reader delegate under two keys, the hash key
			// written first in a field header and the name key written second, so a field can be
			// found by either key.
			ReadField[Utils.GetHash("SourceText","long")] = 
			ReadField[Utils.GetHash(524049041827546710L,8L)] = (GBufferReader br, LogToken obj)=>
				{
					obj.SourceText_TagID = br.ReadInt64();
				};
			ReadField[Utils.GetHash("Character","Character")] = 
			ReadField[Utils.GetHash(8311126239889301049L,1088662511630555345L)] = (GBufferReader br, LogToken obj)=>
				{
					// The leading int is a reference tag: -1 means null, -2 means a static id
					// follows, and any other value is an object hash that may already have been
					// read in this stream.
					int hash_id=0;
					hash_id= br.ReadInt32();
					if (hash_id== -1) obj.Character = null;
					else if (hash_id== -2)
					{
						long st_id = br.ReadInt64();
						// A static id that is zero or not registered in StaticObjects leaves the
						// field null instead of failing.
						if (st_id!= 0L && ClassCreator.StaticObjects.ContainsKey(st_id)) obj.Character = (Character)ClassCreator.StaticObjects[st_id];
						else obj.Character = null;
					}
					else if (br.ContainReadObject(hash_id)) obj.Character = (Character)br.GetReadObject(hash_id);
					else
					{
						// A new object starts with its class name string, so the concrete type is
						// created from that name; if ClassCreator cannot produce a Character, the
						// field stays null and nothing more is read for it.
						obj.Character = ClassCreator.Create(br.ReadString()) as Character;
						if (obj.Character != null)
						{
							// The object is registered under its hash before its own fields are
							// read, so a later reference to the same hash inside that nested data
							// resolves to this instance.
							br.AddToReadObject(hash_id,obj.Character);
							obj.Character.DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("ResultText","long")] = 
			ReadField[Utils.GetHash(2829862674236663344L,8L)] = (GBufferReader br, LogToken obj)=>
				{
					obj.ResultText_TagID = br.ReadInt64();
				};
			ReadField[Utils.GetHash("TokenType","ConditionTokenType")] = 
			ReadField[Utils.GetHash(538048212397827952L,6304981671079182696L)] = (GBufferReader br, LogToken obj)=>
				{
					int hash_id=0;
					hash_id= br.ReadInt32();
					if (hash_id== -1) obj.TokenType = null;
					else if (hash_id== -2)
					{
						long st_id = br.ReadInt64();
						if (st_id!= 0L && ClassCreator.StaticObjects.ContainsKey(st_id)) obj.TokenType = (ConditionTokenType)ClassCreator.StaticObjects[st_id];
						else obj.TokenType = null;
					}
					else if (br.ContainReadObject(hash_id)) obj.TokenType = (ConditionTokenType)br.GetReadObject(hash_id);
					else
					{
						obj.TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
						if (obj.TokenType != null)
						{
							br.AddToReadObject(hash_id,obj.TokenType);
							obj.TokenType.DeserializeBinVersionSafe(br);
						}
					}
				};
			ReadField[Utils.GetHash("Power","int")] = 
			ReadField[Utils.GetHash(4573273532611537806L,1L)] = (GBufferReader br, LogToken obj)=>
				{
					obj.Power = br.ReadInt32();
				};
			ReadField[Utils.GetHash("Added","bool")] = 
			ReadField[Utils.GetHash(5006024745913799716L,3L)] = (GBufferReader br, LogToken obj)=>
				{
					obj.Added = br.ReadBool();
				};
		}


		
		public LogToken()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~LogToken()
		{
		}
		/// <summary>
		/// Shallow copy that assigns the Character and TokenType references as they are; a null
		/// source leaves this object unchanged.
		/// </summary>
		public void CopyFrom(LogToken obj)
		{
			if (obj == null) return ;
			Source = obj.Source;
			Character = obj.Character;
			TokenType = obj.TokenType;
			Power = obj.Power;
			Added = obj.Added;			
		}
		/// <summary>
		/// Deep copy: a nested object registered in StaticObjects is shared by reference, any other
		/// nested object is duplicated through its own copy constructor, so two tokens never share
		/// a non-static Character or TokenType after cloning.
		/// </summary>
		public LogToken(LogToken obj) // CopyConstructor
		{
			if (obj == null) return ;
			SourceText_TagID = obj.SourceText_TagID;
			Source = obj.Source;
			if (obj.Character != null) 
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID)) Character = obj.Character;
				else Character = new Character(obj.Character);
			}
			else Character = null;
			ResultText_TagID = obj.ResultText_TagID;
			if (obj.TokenType != null) 
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.TokenType.Static_ObjectID)) TokenType = obj.TokenType;
				else TokenType = new ConditionTokenType(obj.TokenType);
			}
			else TokenType = null;
			Power = obj.Power;
			Added = obj.Added;			
		}
		public override void Clear()
		{
			TokenType.Clear();
			Power = 0;
			Added = false;
			base.Clear();
		}
		/// <summary>
		/// Clone, CloneObject and CloneParent all go through the copy constructor and differ only
		/// in their return type.
		/// </summary>
		public LogToken Clone()
		{
			return new LogToken(this);
		}
		public object CloneObject()
		{
			return new LogToken(this);
		}
		public LogBlockWithSource CloneParent()
		{
			return new LogToken(this);
		}
		/// <summary>
		/// Starts a new pack pass: the current tick count is the pass id, so an object packed by an
		/// earlier call is not mistaken for one already in this list.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>>  packList = new  List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(packList,packID);
			return packList;
		}
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string arrayName = GetType().Name;
			// A registered static object is never expanded; it packs as "LogToken#<static id>",
			// which UnPack tells apart from a list index by its upper 32 bits.
			if (Static_ObjectID!= 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return arrayName + "#" + Static_ObjectID;
			// Already stored in this pass, so only a back reference to its list index is returned;
			// this also ends recursion when objects refer to each other.
			if (Pack_ID == packID) return arrayName + "#" + Pack_Num;
			Dictionary<string, object>  item = new  Dictionary<string, object>();
			// Pack_ID and Pack_Num are set right after the entry is added and before the nested
			// objects are packed, so a nested object pointing back here gets the back reference
			// instead of a second entry.
			int index = Global.AddItem(packList,item);
			Pack_ID = packID;
			Pack_Num = index;
			item["Pack_Num"] = index;
			// Zero, false and null values are left out of the dictionary; UnPack then keeps the
			// constructor defaults, so a token with Power 0 round-trips as Power 0.
			if (SourceText != null) item["SourceText"] = SourceText_TagID.ToString();
			if (Character != null) item["Character"] = Character.Pack(packList, packID);
			if (ResultText != null) item["ResultText"] = ResultText_TagID.ToString();
			if (TokenType != null) item["TokenType"] = TokenType.Pack(packList, packID);
			if (Power != 0) item["Power"] = Power;
			if (Added != false) item["Added"] = Added;
			return arrayName + "#" + index;
		}
		public static LogToken UnPackObject(List<Dictionary<string, object>> packList)
		{
			// The root object is always entry 0, because the first Pack call in a pass adds it
			// before any nested object.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (LogToken)UnPack(packList,0,objList);
			}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit set in its upper 32 bits is a static object id; smaller ids are
			// pack list indices. For example, id 3 selects packList[3], while an id of 1 << 32 or
			// more is only looked up in StaticObjects, and null is returned if it is not there.
			if (((id >> 32) != 0)) 
			{
				if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			}
			else
			{
				int index = (int)id;
				object  obj;
				// objList caches objects already rebuilt in this unpack, so every back reference
				// to one index yields the same instance.
				if (objList.TryGetValue(index,out obj)) return obj;
				if (index < packList.Count)
				{
					Dictionary<string, object> item = packList[index];
					LogToken obj_v = new LogToken();
					// The new object is cached before its fields are read, so a nested entry that
					// refers back to this index gets this instance rather than starting another
					// rebuild.
					objList[index] = obj_v;
					if (item.TryGetValue("Pack_Num",out obj)) obj_v.Pack_Num = Convert.ToInt32(obj);
					if (item.TryGetValue("SourceText",out obj)) obj_v.SourceText_TagID = Convert.ToInt64(obj);
					if (item.TryGetValue("Character",out obj)) obj_v.Character = (Character)ClassCreator.UnPack(obj,packList,objList);
					if (item.TryGetValue("ResultText",out obj)) obj_v.ResultText_TagID = Convert.ToInt64(obj);
					if (item.TryGetValue("TokenType",out obj)) obj_v.TokenType = (ConditionTokenType)ClassCreator.UnPack(obj,packList,objList);
					if (item.TryGetValue("Power",out obj)) obj_v.Power = Convert.ToInt32(obj);
					if (item.TryGetValue("Added",out obj)) obj_v.Added = Convert.ToBoolean(obj);
					return obj_v;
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
		/// <summary>
		/// Writes the fixed-order layout: type name, SourceText id, Character reference, ResultText
		/// id, TokenType reference, Power, Added. There are no field keys, so DeserializeBin must
		/// read exactly this order; any change in fields breaks older data, which the version-safe
		/// variant is for.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("LogToken");
			bw.Write(SourceText_TagID);
			// Same reference tags the readers expect: -1 for null, -2 plus the static id,
			// otherwise the hash, followed by the full nested object only the first time that hash
			// is written to this writer.
			if (Character == null) bw.Write(-1);
			else if (Character.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(Character.Static_ObjectID);
			}
			else
			{
				// The nested object's own SerializeBin begins with its type name, which the reader
				// uses with ClassCreator.Create to build the right type.
				int hash_id = Character.HashID;
				bw.Write(hash_id);
				if (!bw.ContainSavedObject(hash_id)) 
				{
					bw.AddToSaveObject(hash_id);
					Character.SerializeBin(bw);
				}
			}
			bw.Write(ResultText_TagID);
			if (TokenType == null) bw.Write(-1);
			else if (TokenType.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			}
			else
			{
				int hash_id = TokenType.HashID;
				bw.Write(hash_id);
				if (!bw.ContainSavedObject(hash_id)) 
				{
					bw.AddToSaveObject(hash_id);
					TokenType.SerializeBin(bw);
				}
			}
			bw.Write(Power);
			bw.Write(Added);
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
		/// Each field is written as hash key, name key, an int placeholder, then the value, after
		/// which the placeholder is overwritten with the offset just past the value. A reader that
		/// does not know a field can set Position to that offset and land on the next field's
		/// header.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("LogToken");
			// Field count read back by DeserializeBinVersionSafe; it has to match the number of
			// field blocks written below.
			bw.Write(6);
		
			bw.Write(Utils.GetHash(524049041827546710L,8L));
			bw.Write(Utils.GetHash("SourceText","long"));
			int pos = bw.Position;
			bw.Write(pos);
			bw.Write(SourceText_TagID);
			int new_pos = bw.Position;
			// Jumps back to overwrite the placeholder with the end offset, then returns to the end
			// so the next field is written after this one.
			bw.Position = pos;
			bw.Write(new_pos);
			bw.Position = new_pos;

			bw.Write(Utils.GetHash(8311126239889301049L,1088662511630555345L));
			bw.Write(Utils.GetHash("Character","Character"));
			pos = bw.Position;
			bw.Write(pos);
			if (Character == null) bw.Write(-1);
			else if (Character.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(Character.Static_ObjectID);
			}
			else
			{
				int hash_id = Character.HashID;
				bw.Write(hash_id);
				if (!bw.ContainSavedObject(hash_id)) 
				{
					bw.AddToSaveObject(hash_id);
					Character.SerializeBinVersionSafe(bw);
				}
			}
			new_pos = bw.Position;
			bw.Position = pos;
			bw.Write(new_pos);
			bw.Position = new_pos;

			bw.Write(Utils.GetHash(2829862674236663344L,8L));
			bw.Write(Utils.GetHash("ResultText","long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(ResultText_TagID);
			new_pos = bw.Position;
			bw.Position = pos;
			bw.Write(new_pos);
			bw.Position = new_pos;

			bw.Write(Utils.GetHash(538048212397827952L,6304981671079182696L));
			bw.Write(Utils.GetHash("TokenType","ConditionTokenType"));
			pos = bw.Position;
			bw.Write(pos);
			if (TokenType == null) bw.Write(-1);
			else if (TokenType.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			}
			else
			{
				int hash_id = TokenType.HashID;
				bw.Write(hash_id);
				if (!bw.ContainSavedObject(hash_id)) 
				{
					bw.AddToSaveObject(hash_id);
					TokenType.SerializeBinVersionSafe(bw);
				}
			}
			new_pos = bw.Position;
			bw.Position = pos;
			bw.Write(new_pos);
			bw.Position = new_pos;

			bw.Write(Utils.GetHash(4573273532611537806L,1L));
			bw.Write(Utils.GetHash("Power","int"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Power);
			new_pos = bw.Position;
			bw.Position = pos;
			bw.Write(new_pos);
			bw.Position = new_pos;

			bw.Write(Utils.GetHash(5006024745913799716L,3L));
			bw.Write(Utils.GetHash("Added","bool"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Added);
			new_pos = bw.Position;
			bw.Position = pos;
			bw.Write(new_pos);
			bw.Position = new_pos;

		}
		/// <summary>
		/// A missing file is silently ignored and leaves the object unchanged.
		/// </summary>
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
		/// Skips the leading type name, since DeserializeBin(GBufferReader) expects to start at the
		/// first field.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Expects the stream to be positioned after the "LogToken" name. Nested objects that are
		/// new to the stream are read with DeserializeBin, matching the writer.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int hash_id=0;
			// The order of reads must stay identical to SerializeBin(GBufferWriter); a read out of
			// order shifts every later value.
			SourceText_TagID = br.ReadInt64();
			hash_id= br.ReadInt32();
			if (hash_id== -1) Character = null;
			else if (hash_id== -2)
			{
				long st_id = br.ReadInt64();
				if (st_id!= 0L && ClassCreator.StaticObjects.ContainsKey(st_id)) Character = (Character)ClassCreator.StaticObjects[st_id];
				else Character = null;
			}
			else if (br.ContainReadObject(hash_id)) Character = (Character)br.GetReadObject(hash_id);
			else
			{
				Character = ClassCreator.Create(br.ReadString()) as Character;
				if (Character != null)
				{
					// Registration before reading the nested fields lets a back reference to this
					// hash inside them resolve to this instance.
					br.AddToReadObject(hash_id,Character);
					Character.DeserializeBin(br);
				}
			}
			ResultText_TagID = br.ReadInt64();
			hash_id= br.ReadInt32();
			if (hash_id== -1) TokenType = null;
			else if (hash_id== -2)
			{
				long st_id = br.ReadInt64();
				if (st_id!= 0L && ClassCreator.StaticObjects.ContainsKey(st_id)) TokenType = (ConditionTokenType)ClassCreator.StaticObjects[st_id];
				else TokenType = null;
			}
			else if (br.ContainReadObject(hash_id)) TokenType = (ConditionTokenType)br.GetReadObject(hash_id);
			else
			{
				TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
				if (TokenType != null)
				{
					br.AddToReadObject(hash_id,TokenType);
					TokenType.DeserializeBin(br);
				}
			}
			Power = br.ReadInt32();
			Added = br.ReadBool();
		}
		public static LogToken DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static LogToken DeserializeObject(GBufferReader br)
		{
			LogToken obj = new LogToken();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads the field count and then one keyed field block per count. Any exception stops the
		/// loop, is logged through Error.AddError, and makes the result false; fields read before
		/// the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
			int fieldCount = br.ReadInt32();
			for(int i=0;i<fieldCount;i++)
			{
				DeserializeFieldVersionSafe(br);
			}
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return  result;
		}

		/// <summary>
		/// Reads one field header: hash key, name key and the end offset the writer patched in. The
		/// field is read by hash key first and by name key second. If neither is known, Position is
		/// moved to the end offset so the next field's header can still be read.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hash_name = br.ReadString();
			string text_name = br.ReadString();
			int pos = br.ReadInt32();
			if (ReadField.ContainsKey(hash_name)) ReadField[hash_name](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID LogToken."+text_name+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(text_name)) ReadField[text_name](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName LogToken."+text_name+" not found. Goto next field.");
					// Skipping relies on the stored offset being absolute within this buffer,
					// which the writer ensures by patching in its own Position.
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
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static LogToken DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static LogToken DeserializeObjectVersionSafe(GBufferReader br)
		{
			LogToken obj = new LogToken();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Adds to the progress maximum the number of items Save will write. The two MaxValue
		/// increments stand for the opening and closing items, and each IncMax(1) for one field
		/// item. For example, a token with only Power = 3 and Added = true adds 4: open, Power,
		/// Added, end.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (SourceText_TagID != 0L)
			{
				pc.IncMax(1);
			}
			if (Character != null)
			{
				if (Character.Character_ObjectID != 0L)
				{
					pc.IncMax(1);
				}
				else
				if (!pc.ObjSet.Contains(Character.GetHashCode()))
				{
					pc.ObjSet.Add( Character.GetHashCode() );
					// A nested object seen for the first time is counted by its own CalcMaxSize,
					// matching the full block Save writes for it. Later sightings count one item,
					// matching the single back reference Save writes.
					Character.CalcMaxSize(pc);
				}
				else
				pc.IncMax(1);
			}
			if (ResultText_TagID != 0L)
			{
				pc.IncMax(1);
			}
			if (TokenType != null)
			{
				if (TokenType.ConditionTokenType_ObjectID != 0L)
				{
					pc.IncMax(1);
				}
				else
				if (!pc.ObjSet.Contains(TokenType.GetHashCode()))
				{
					pc.ObjSet.Add( TokenType.GetHashCode() );
					TokenType.CalcMaxSize(pc);
				}
				else
				pc.IncMax(1);
			}
			if (Power != 0)
			{
				pc.IncMax(1);
			}
			if (Added != false)
			{
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		/// <summary>
		/// The progress maximum is computed first so the saver can report progress against it. The
		/// whole output is built in memory and only written to the file once the save finishes.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root is saved with its class name, a fixed object id and its hash code as an
				// unsigned string, which is the hash nested references use.
				Save(fs, "LogToken", "4F7787ADF701A410", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "LogToken", "4F7787ADF701A410", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an 'O' item opening the object, one 'P' item per non-default field or a nested
		/// 'O'…'E' block, and an 'E' item closing it. With an empty objID, the opening item carries
		/// only the name, key and hash.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			// An empty objID marks an object saved without field identity, so its opening item
			// omits the class and field ids.
			if (objID != "")
				fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "4F7787ADF701A410", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});

			if (SourceText_TagID != 0L)
			{
				fs.Write(new FSItem('P'){Name="SourceText", FieldType = "Long", FieldID = "0745CBD3B703C656", Value = SourceText_TagID.ToString()});
			}
			if (Character != null)
			{
				// A static Character is written only by its static id and is resolved from
				// ClassCreator on load.
				if (Character.Character_ObjectID != 0L)
				{
					fs.Write(new FSItem('P'){Name="Character", ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39", StaticID = Character.Character_ObjectID.ToString()});
				}
				else
				if (!fs.ObjSet.Contains(Character.GetHashCode()))
				{
					// fs.ObjSet tracks hash codes already written in this save, so a Character
					// shared by several objects is written in full once and as a hash reference
					// afterwards.
					fs.ObjSet.Add( Character.GetHashCode() );
					Character.Save(fs, "Character", "73570D47EC079E39", ((uint)Character.GetHashCode()).ToString());
				}
				else
				fs.Write(new FSItem('P'){Name="Character", Hash = ((uint)Character.GetHashCode()).ToString(), ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39"});
			}
			if (ResultText_TagID != 0L)
			{
				fs.Write(new FSItem('P'){Name="ResultText", FieldType = "Long", FieldID = "2745B11BE5036630", Value = ResultText_TagID.ToString()});
			}
			if (TokenType != null)
			{
				if (TokenType.ConditionTokenType_ObjectID != 0L)
				{
					fs.Write(new FSItem('P'){Name="TokenType", ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "077787FF9C01A770", StaticID = TokenType.ConditionTokenType_ObjectID.ToString()});
				}
				else
				if (!fs.ObjSet.Contains(TokenType.GetHashCode()))
				{
					fs.ObjSet.Add( TokenType.GetHashCode() );
					TokenType.Save(fs, "TokenType", "077787FF9C01A770", ((uint)TokenType.GetHashCode()).ToString());
				}
				else
				fs.Write(new FSItem('P'){Name="TokenType", Hash = ((uint)TokenType.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "077787FF9C01A770"});
			}
			if (Power != 0)
			{
				fs.Write(new FSItem('P'){Name="Power", FieldType = "Int", FieldID = "3F77880C3401AB8E", Value = Power.ToString()});
			}
			if (Added != false)
			{
				fs.Write(new FSItem('P'){Name="Added", FieldType = "Bool", FieldID = "4578F8FBBD01D424", Value = Added.ToString()});
			}
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}
		/// <summary>
		/// A missing file is ignored. Otherwise the bytes are handed to a loader that reads this
		/// object's items from the start.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName),prg))
				{
					Load(fs);
				}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
				using(FileStringLoader fs = new FileStringLoader(fileName,prg))
				{
					Load(fs);
				}
		}
		/// <summary>
		/// Consumes items until this object's 'E' item or the end of input, and dispatches each
		/// item by its field id. Unknown field ids are ignored and the loop moves on to the next
		/// item.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				// Reaching an 'E' ends this object; the closing item of a nested object is
				// consumed by that object's own Load, so the first 'E' seen here belongs to this
				// object.
				if (item.Mode == 'E') return ;
				switch (item.FieldID)
				{
					case	"0745CBD3B703C656" :
					{
						if (item.FieldType == "Long")
						{
							FSItem xxx = item;
							if (xxx.Mode == 'E' && xxx.FieldID == "0745CBD3B703C656") continue;
							SourceText_TagID = xxx.AsLong();
						}
						else
						{
							// The field id is known but its stored type differs, so its data is
							// skipped by reading on until the 'E' item carrying the same field id.
							FSItem xxx = item;
							if (xxx.Mode != 'E' || (xxx.Mode == 'E' && xxx.FieldID != "0745CBD3B703C656"))
							do
							{
								xxx = sr.Read();
								if (xxx.Mode == 'E' && xxx.FieldID == "0745CBD3B703C656") break;
							}
							while (!sr.EndFile);						
						}
					}
					break;
					case	"73570D47EC079E39" :
					{
						if (item.FieldType == "Class" && item.ClassID == "0F1BB4C94E0618D1") 
						{
							FSItem xxx = item;
							if (xxx.Mode == 'E' && xxx.FieldID == "73570D47EC079E39") continue;
							long static_id = 0L;
							uint hash_id = 0;
							Character obj = null;
							// Resolution order is static id first, then a hash already registered
							// in the loader, and finally a new object read from the nested block
							// that follows.
							if (!string.IsNullOrEmpty(xxx.StaticID) && xxx.StaticID != "0") long.TryParse(xxx.StaticID, out static_id);
							if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id)) obj = (Character)ClassCreator.StaticObjects[static_id];
							else
							{
								if (!string.IsNullOrEmpty(xxx.Hash) && xxx.Hash != "0") uint.TryParse(xxx.Hash, out hash_id);
								// A 'P' item whose hash is not registered has no nested block to
								// read, so the field ends up null.
								if (hash_id != 0 && sr.Exists(hash_id)) obj = (Character)sr.Objects[hash_id];
								else
								if (xxx.Mode != 'P')
								{
									obj = new Character();
									// The new object is registered under its hash before its items
									// are read, so back references inside its block resolve to it.
									if (hash_id != 0) sr.Objects[hash_id] = obj;
									obj.Load(sr);
								}
							}
							Character = obj;
						}
						else
						{
							FSItem xxx = item;
							if (xxx.Mode != 'E' || (xxx.Mode == 'E' && xxx.FieldID != "73570D47EC079E39"))
							do
							{
								xxx = sr.Read();
								if (xxx.Mode == 'E' && xxx.FieldID == "73570D47EC079E39") break;
							}
							while (!sr.EndFile);						
						}
					}
					break;
					case	"2745B11BE5036630" :
					{
						if (item.FieldType == "Long")
						{
							FSItem xxx = item;
							if (xxx.Mode == 'E' && xxx.FieldID == "2745B11BE5036630") continue;
							ResultText_TagID = xxx.AsLong();
						}
						else
						{
							FSItem xxx = item;
							if (xxx.Mode != 'E' || (xxx.Mode == 'E' && xxx.FieldID != "2745B11BE5036630"))
							do
							{
								xxx = sr.Read();
								if (xxx.Mode == 'E' && xxx.FieldID == "2745B11BE5036630") break;
							}
							while (!sr.EndFile);						
						}
					}
					break;
					case	"077787FF9C01A770" :
					{
						if (item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168") 
						{
							FSItem xxx = item;
							if (xxx.Mode == 'E' && xxx.FieldID == "077787FF9C01A770") continue;
							long static_id = 0L;
							uint hash_id = 0;
							ConditionTokenType obj = null;
							if (!string.IsNullOrEmpty(xxx.StaticID) && xxx.StaticID != "0") long.TryParse(xxx.StaticID, out static_id);
							if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id)) obj = (ConditionTokenType)ClassCreator.StaticObjects[static_id];
							else
							{
								if (!string.IsNullOrEmpty(xxx.Hash) && xxx.Hash != "0") uint.TryParse(xxx.Hash, out hash_id);
								if (hash_id != 0 && sr.Exists(hash_id)) obj = (ConditionTokenType)sr.Objects[hash_id];
								else
								if (xxx.Mode != 'P')
								{
									obj = new ConditionTokenType();
									if (hash_id != 0) sr.Objects[hash_id] = obj;
									obj.Load(sr);
								}
							}
							TokenType = obj;
						}
						else
						{
							FSItem xxx = item;
							if (xxx.Mode != 'E' || (xxx.Mode == 'E' && xxx.FieldID != "077787FF9C01A770"))
							do
							{
								xxx = sr.Read();
								if (xxx.Mode == 'E' && xxx.FieldID == "077787FF9C01A770") break;
							}
							while (!sr.EndFile);						
						}
					}
					break;
					case	"3F77880C3401AB8E" :
					{
						if (item.FieldType == "Int")
						{
							FSItem xxx = item;
							if (xxx.Mode == 'E' && xxx.FieldID == "3F77880C3401AB8E") continue;
							Power = xxx.AsInt();
						}
						else
						{
							FSItem xxx = item;
							if (xxx.Mode != 'E' || (xxx.Mode == 'E' && xxx.FieldID != "3F77880C3401AB8E"))
							do
							{
								xxx = sr.Read();
								if (xxx.Mode == 'E' && xxx.FieldID == "3F77880C3401AB8E") break;
							}
							while (!sr.EndFile);						
						}
					}
					break;
					case	"4578F8FBBD01D424" :
					{
						if (item.FieldType == "Bool")
						{
							FSItem xxx = item;
							if (xxx.Mode != 'E' || xxx.FieldID != "4578F8FBBD01D424") Added = xxx.AsBool();
						}
						else
						{
							FSItem xxx = item;
							if (xxx.Mode != 'E' || (xxx.Mode == 'E' && xxx.FieldID != "4578F8FBBD01D424"))
							do
							{
								xxx = sr.Read();
								if (xxx.Mode == 'E' && xxx.FieldID == "4578F8FBBD01D424") break;
							}
							while (!sr.EndFile);						
						}
					}
					break;
				}
			}
		}
		/// <summary>
		/// Parses the text, takes the "LogToken" object from the root, and applies it only if it
		/// has at least one field. The parsed root is freed in every case, including when the patch
		/// throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject("LogToken");
					try
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
							LoadMod(obj);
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
		}
		/// <summary>
		/// A "ValueID" entry selects a static object from AllStaticObjects. Without one, the
		/// existing object loads its values from its own ReadItem in place.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return ;
			long static_id = 0L;
			ReadItem obj = null;
			// Each field changes only when its key is present in the patch; missing keys leave the
			// current values untouched.
			if (sr.Exists("SourceText"))
			{
				SourceText_TagID = sr.ReadInt64("SourceText");
			}
			if (sr.Exists("Character"))
			{
				obj = sr.ReadObject("Character");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(static_id)) Character = (Character) ClassCreator.AllStaticObjects[static_id];
					}
					else if (Character != null) Character.LoadMod(obj);
				}
			}
			if (sr.Exists("ResultText"))
			{
				ResultText_TagID = sr.ReadInt64("ResultText");
			}
			if (sr.Exists("TokenType"))
			{
				obj = sr.ReadObject("TokenType");
				if (obj != null)
				{
					if (obj.Exists("ValueID"))
					{
						static_id = obj.ReadInt64("ValueID");
						if (static_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(static_id)) TokenType = (ConditionTokenType) ClassCreator.AllStaticObjects[static_id];
					}
					else if (TokenType != null) TokenType.LoadMod(obj);
				}
			}
			if (sr.Exists("Power"))
			{
				Power = sr.ReadInt32("Power");
			}
			if (sr.Exists("Added"))
			{
				Added = sr.ReadBoolean("Added");
			}
		}

		public override void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject("LogToken");
					try
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
							InitMod(obj);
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
		}
		/// <summary>
		/// Re-links the two nested references to static objects named by a "ValueID" entry;
		/// SourceText, ResultText, Power and Added are not touched here, and a missing or unknown
		/// id keeps the current reference.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return ;
			long static_id = 0L;
			ReadItem obj = null;
			if (sr.Exists("Character"))
			{
				obj = sr.ReadObject("Character");
				if (obj != null && obj.Exists("ValueID"))
				{
					static_id = obj.ReadInt64("ValueID");
					if (static_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(static_id)) Character = (Character) ClassCreator.AllStaticObjects[static_id];
				}
			}
			if (sr.Exists("TokenType"))
			{
				obj = sr.ReadObject("TokenType");
				if (obj != null && obj.Exists("ValueID"))
				{
					static_id = obj.ReadInt64("ValueID");
					if (static_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(static_id)) TokenType = (ConditionTokenType) ClassCreator.AllStaticObjects[static_id];
				}
			}
		}

		/// <summary>
		/// An empty tag name falls back to "LogToken"; both overloads apply this default.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "LogToken";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Unlike Save, this writes SourceText, ResultText, Power and Added every time, even when
		/// they are zero or false, so Deserialize can read them without existence checks.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "LogToken";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// The fixed class id is checked by the static Deserialize before it fills a new
			// LogToken.
			sw.WriteField("ClassID", 5726194632468046864L);
			sw.WriteField("SourceText", SourceText_TagID);
			if (Character != null)
			{
				if (Character.Character_ObjectID != 0L)
				{
					sw.WriteField("Character.ObjectID", Character.Character_ObjectID);
				}
				else
				{
					// A non-static nested object is keyed by its hash code; its full block is
					// written only if that hash is not yet in sw.ObjSet, and it is added to the
					// set after the block is written.
					sw.WriteField("Character.Hash", Character.GetHashCode());
					if (!sw.ObjSet.Contains(Character.GetHashCode()))
					{
						Character.Serialize(sw, "Character");
						sw.ObjSet.Add( Character.GetHashCode() );
					}
				}
			}
			sw.WriteField("ResultText", ResultText_TagID);
			if (TokenType != null)
			{
				if (TokenType.ConditionTokenType_ObjectID != 0L)
				{
					sw.WriteField("TokenType.ObjectID", TokenType.ConditionTokenType_ObjectID);
				}
				else
				{
					sw.WriteField("TokenType.Hash", TokenType.GetHashCode());
					if (!sw.ObjSet.Contains(TokenType.GetHashCode()))
					{
						TokenType.Serialize(sw, "TokenType");
						sw.ObjSet.Add( TokenType.GetHashCode() );
					}
				}
			}
			sw.WriteField("Power", Power);
			sw.WriteField("Added", Added);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when there is no root or the tag holds no fields. When the ClassID differs
		/// from this class's id, a LogToken with default values is returned instead of null.
		/// </summary>
		public static LogToken Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "LogToken";
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem obj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							LogToken dd = new LogToken();
							long class_id = obj.ReadInt64("ClassID");
							if (class_id == 5726194632468046864L)
								dd.Deserialize(obj, isStatic);
							return dd;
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
		/// Both references are cleared first, so a reference missing from the input does not keep a
		/// value from an earlier load.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Character = null;
			TokenType = null;
			if (sr == null) return ;
			int hash_id = 0;
			long static_id = 0L;
			// With isStatic, the object takes the stored static id and registers itself in
			// AllStaticObjects, unless that id is zero or another object already holds it.
			if (sr.Exists("StaticObjectID") && isStatic)
			{
				LogToken_ObjectID = sr.ReadInt64("StaticObjectID");
				if (LogToken_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(LogToken_ObjectID)) ClassCreator.AllStaticObjects[LogToken_ObjectID] = this;
			}
			SourceText_TagID = sr.ReadInt64("SourceText");
			if (sr.Exists("Character.ObjectID"))
			{
				static_id = sr.ReadInt64("Character.ObjectID");
				if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id)) Character = (Character) ClassCreator.StaticObjects[static_id];
			}
			else
			if (sr.Exists("Character") || sr.Exists("Character.Hash"))
			{
				// Reused when the hash is already known to the string reader. Otherwise a new
				// Character is filled from the nested "Character" object and registered under the
				// hash only after it has been read.
				hash_id = sr.ReadInt32("Character.Hash");
				if (hash_id != 0 && sr.StringReader.Exists(hash_id))
				{
					Character = (Character)sr.StringReader.Objects[hash_id];
				}
				else
				{
					Character = new Character();
					ReadItem item_Character = sr.ReadObject("Character");
					Character.Deserialize(item_Character, isStatic);
					if (hash_id != 0) sr.StringReader.Objects[hash_id] = Character;
				}
			}
			ResultText_TagID = sr.ReadInt64("ResultText");
			if (sr.Exists("TokenType.ObjectID"))
			{
				static_id = sr.ReadInt64("TokenType.ObjectID");
				if (static_id != 0L && ClassCreator.StaticObjects.ContainsKey(static_id)) TokenType = (ConditionTokenType) ClassCreator.StaticObjects[static_id];
			}
			else
			if (sr.Exists("TokenType") || sr.Exists("TokenType.Hash"))
			{
				hash_id = sr.ReadInt32("TokenType.Hash");
				if (hash_id != 0 && sr.StringReader.Exists(hash_id))
				{
					TokenType = (ConditionTokenType)sr.StringReader.Objects[hash_id];
				}
				else
				{
					TokenType = new ConditionTokenType();
					ReadItem item_TokenType = sr.ReadObject("TokenType");
					TokenType.Deserialize(item_TokenType, isStatic);
					if (hash_id != 0) sr.StringReader.Objects[hash_id] = TokenType;
				}
			}
			// Power and Added are read unconditionally, matching Serialize, which always writes
			// them.
			Power = sr.ReadInt32("Power");
			Added = sr.ReadBoolean("Added");
		}
	}
}
