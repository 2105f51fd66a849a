/*
 * Holds one log record that links a Character and a Trait with an integer Power and an Added flag,
 * plus the source and result text tag IDs it inherits from LogBlockWithSource. It converts that
 * record to and from five formats: a pack list of dictionaries, a positional binary stream, a
 * field-tagged binary stream that can skip unknown fields, a FileStringSaver item stream, and a
 * tagged string format. Each writer handles a referenced Character or Trait in one of two ways. A
 * registered static object is written as an ID and resolved through ClassCreator when read. Any
 * other object is written in full the first time, and later occurrences refer back to it by index
 * or hash. Each reader must consume exactly the shape its matching writer produced.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace LogicEngine
{
	public class LogTrait: LogBlockWithSource, IPackable, IClonable
	{
		/// <summary>
		/// Index of this object's dictionary in the pack list, valid only for the packing run whose
		/// stamp is held in Pack_ID.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Stamp of the last Pack run that wrote this object. When it equals the current run's
		/// packID, Pack returns a reference to Pack_Num instead of adding a second dictionary.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Static identity of this record. Deserialize sets it when isStatic is true, and Pack
		/// emits it as a reference when ClassCreator.StaticObjects holds it.
		/// </summary>
		public long LogTrait_ObjectID;
		public Trait Trait;
		public int Power;
		public bool Added;
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Pack compares this value with zero and checks it against ClassCreator.StaticObjects to
		/// decide whether to write only an ID reference.
		/// </summary>
		public override long Static_ObjectID
		{
			get { return LogTrait_ObjectID; }
		}
		/// <summary>
		/// Every parameterless construction reports the new instance to OnObjectCreated, including
		/// instances made by UnPack and by the deserializers. The copy constructor does not chain
		/// here, so clones are not reported.
		/// </summary>
		public LogTrait()
		{
			if(OnObjectCreated != null) OnObjectCreated(this);
		}
		#region ConstructorCopy
		/// <summary>
		/// Optional static hook; the parameterless constructor invokes it with each new instance
		/// when it is set.
		/// </summary>
		public static Action<LogTrait> OnObjectCreated;
		/// <summary>
		/// The base call receives false whatever the caller passes in goInDeep.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~LogTrait()
		{
		}
		/// <summary>
		/// Assigns the Character and Trait references directly, so both records then share the same
		/// objects. The two text tag IDs are not copied. A null argument leaves this object
		/// unchanged.
		/// </summary>
		public void CopyFrom(LogTrait obj)
		{
			if(obj == null) return;
			this.Source = obj.Source;
			this.Character = obj.Character;
			this.Trait = obj.Trait;
			this.Power = obj.Power;
			this.Added = obj.Added;
		}
		/// <summary>
		/// Reuses a Character or Trait registered in ClassCreator.StaticObjects and builds a new
		/// copy of any other through its own copy constructor. The copy therefore shares static
		/// objects but owns separate copies of the rest, while scalar fields and tag IDs are copied
		/// by value.
		/// </summary>
		public LogTrait(LogTrait obj)
		{
			if(obj == null) return;
			this.SourceText_TagID = obj.SourceText_TagID;
			this.Source = obj.Source;
			if(obj.Character != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID))
				{
					this.Character = obj.Character;
				}
				else
				{
					this.Character = new Character(obj.Character);
				}
			}
			else
			{
				this.Character = null;
			}
			this.ResultText_TagID = obj.ResultText_TagID;
			if(obj.Trait != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Trait.Static_ObjectID))
				{
					this.Trait = obj.Trait;
				}
				else
				{
					this.Trait = new Trait(obj.Trait);
				}
			}
			else
			{
				this.Trait = null;
			}
			this.Power = obj.Power;
			this.Added = obj.Added;
		}
		/// <summary>
		/// Clears the existing Trait in place rather than replacing it, so Trait must be non-null
		/// here. The record's own fields are reset before the base class clears the fields it owns.
		/// </summary>
		public override void Clear()
		{
			
			this.Trait.Clear();
			this.Power = 0;
			this.Added = false;
			base.Clear();
		}
		
		/// <summary>
		/// Clone, CloneObject and CloneParent all return the same copy-constructor result and
		/// differ only in their declared return type.
		/// </summary>
		public LogTrait Clone()
		{
			return new LogTrait(this);
		}
		public object CloneObject()
		{
			return new LogTrait(this);
		}
		public LogBlockWithSource CloneParent()
		{
			return new LogTrait(this);
		}
		/// <summary>
		/// The current tick count stamps this packing run, so a Pack_ID left over from an earlier
		/// run never matches and every object is packed afresh. UnPackObject starts reading at
		/// index 0, where the root's dictionary is expected.
		/// </summary>
		public override System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject()
		{
			System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> list = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			Pack(list, packID);
			return list;
		}
		/// <summary>
		/// Returns a reference string of the form "LogTrait#n". A static object yields its static
		/// ID. An object already packed in this run yields its stored index. Otherwise a new
		/// dictionary is added and its index returned. For example, packing an unseen record into
		/// an empty list returns "LogTrait#0", and packing it again with the same packID returns
		/// "LogTrait#0" without adding an entry.
		/// </summary>
		public override object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
		{
			string objName = this.GetType().Name;
			if(this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
			{
				return objName + "#" + this.Static_ObjectID;
			}
			if(this.Pack_ID == packID)
			{
				return objName + "#" + this.Pack_Num;
			}
			System.Collections.Generic.Dictionary<string, object> dict = new System.Collections.Generic.Dictionary<string, object> ();
			int index = Global.AddItem(packList, dict);
			// The stamp and index are stored before the nested Pack calls, so a nested object that
			// refers back to this record receives a reference instead of recursing.
			this.Pack_ID = packID;
			this.Pack_Num = index;
			dict["Pack_Num"] = index;
			// Only non-default values are stored; zero, false or null fields are left out of the
			// dictionary, and UnPack leaves them at their defaults. The text entries test the text
			// object but store its tag ID.
			if(this.SourceText != null) dict["SourceText"] = this.SourceText_TagID.ToString();
			if(this.Character != null) dict["Character"] = this.Character.Pack(packList, packID);
			if(this.ResultText != null) dict["ResultText"] = this.ResultText_TagID.ToString();
			if(this.Trait != null) dict["Trait"] = this.Trait.Pack(packList, packID);
			if(this.Power != 0) dict["Power"] = this.Power;
			if(this.Added) dict["Added"] = this.Added;
			return objName + "#" + index;
		}
		/// <summary>
		/// Returns null for a null or empty list or a null first entry. A fresh objList memoizes
		/// every object built during this single unpack.
		/// </summary>
		public static LogTrait UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				System.Collections.Generic.Dictionary<int, object> objList = new System.Collections.Generic.Dictionary<int, object>();
				return (LogTrait)UnPack (packList, 0, objList);
			}
			return null;
		}
		/// <summary>
		/// An id whose upper 32 bits are nonzero is a static object ID and is resolved only through
		/// ClassCreator.StaticObjects. Any other id is a list index. For example, id 3 reads
		/// packList[3], and id (1L &lt;&lt; 32) is looked up as a static ID. An index past the end
		/// of the list yields null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if ((id >> 32) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
				return null;
			}
			int num = (int)id;
			object obj = null;
			// An index that has already been built returns the same instance, so shared references
			// stay shared.
			if (objList.TryGetValue(num, out obj)) return obj;
			if (num < packList.Count)
			{
				System.Collections.Generic.Dictionary<string, object> dict = packList[num];
				LogTrait res = new LogTrait ();
				// The instance is registered before its fields are read, so a nested entry that
				// refers back to index num resolves to this same object.
				objList[num] = res;
				if (dict.TryGetValue("Pack_Num", out obj)) res.Pack_Num = Convert.ToInt32 (obj);
				if (dict.TryGetValue("SourceText", out obj)) res.SourceText_TagID = Convert.ToInt64 (obj);
				if (dict.TryGetValue("Character", out obj)) res.Character = (Character)ClassCreator.UnPack (obj, packList, objList);
				if (dict.TryGetValue("ResultText", out obj)) res.ResultText_TagID = Convert.ToInt64 (obj);
				if (dict.TryGetValue("Trait", out obj)) res.Trait = (Trait)ClassCreator.UnPack (obj, packList, objList);
				if (dict.TryGetValue("Power", out obj)) res.Power = Convert.ToInt32 (obj);
				if (dict.TryGetValue("Added", out obj)) res.Added = Convert.ToBoolean (obj);
				return res;
			}
			return null;
		}
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin());
		}
		
		/// <summary>
		/// Writes the same bytes as SerializeToBinFile, compressed with Utils.CompressData.
		/// </summary>
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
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
		/// Writes the type name and then the fields in a fixed order that DeserializeBin reads back
		/// positionally. A reference is written as -1 for null, as -2 followed by the 64-bit static
		/// ID, or as the object's HashID followed by its full serialization. The full serialization
		/// appears only the first time that hash is written to this writer.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("LogTrait");
			bw.Write(this.SourceText_TagID);
			if(this.Character == null)
			{
				bw.Write(-1);
			}
			else if(this.Character.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Character.Static_ObjectID);
			}
			else
			{
				int h = this.Character.HashID;
				bw.Write(h);
				if(!bw.ContainSavedObject(h))
				{
					// The hash is marked before recursing, so a nested path that reaches the same
					// object again writes only the hash.
					bw.AddToSaveObject(h);
					this.Character.SerializeBin(bw);
				}
			}
			bw.Write(this.ResultText_TagID);
			if(this.Trait == null)
			{
				bw.Write(-1);
			}
			else if(this.Trait.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Trait.Static_ObjectID);
			}
			else
			{
				int h = this.Trait.HashID;
				bw.Write(h);
				if(!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					this.Trait.SerializeBin(bw);
				}
			}
			// Power and Added come last; reordering any of these writes would misalign
			// DeserializeBin.
			bw.Write(this.Power);
			bw.Write(this.Added);
		}
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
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
		/// Writes each field as a self-describing record: two key strings, a 32-bit slot holding
		/// the record's end position, and then the value. A reader can therefore skip a record it
		/// does not recognise.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("LogTrait");
			// Number of field records that follow; it must equal the six records written below,
			// and each record needs a matching reader registered in the static constructor.
			bw.Write(6);
			bw.Write(Utils.GetHash(524049041827546710L, 8L));
			bw.Write(Utils.GetHash("SourceText", "long"));
			// The end slot is reserved first. Once the value is written, the writer seeks back to
			// patch the slot with the current position and then returns to that position to
			// continue.
			int pos = bw.Position;
			bw.Write(pos);
			bw.Write(this.SourceText_TagID);
			int e = bw.Position;
			bw.Position = pos;
			bw.Write(e);
			bw.Position = e;
			bw.Write(Utils.GetHash(8311126239889301049L, 1088662511630555345L));
			bw.Write(Utils.GetHash("Character", "Character"));
			pos = bw.Position;
			bw.Write(pos);
			if(this.Character == null)
			{
				bw.Write(-1);
			}
			else if(this.Character.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Character.Static_ObjectID);
			}
			else
			{
				int h = this.Character.HashID;
				bw.Write(h);
				if(!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					this.Character.SerializeBinVersionSafe(bw);
				}
			}
			e = bw.Position;
			bw.Position = pos;
			bw.Write(e);
			bw.Position = e;
			bw.Write(Utils.GetHash(2829862674236663344L, 8L));
			bw.Write(Utils.GetHash("ResultText", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(this.ResultText_TagID);
			e = bw.Position;
			bw.Position = pos;
			bw.Write(e);
			bw.Position = e;
			bw.Write(Utils.GetHash(7441578258765958156L, 1126457751758280828L));
			bw.Write(Utils.GetHash("Trait", "Trait"));
			pos = bw.Position;
			bw.Write(pos);
			if(this.Trait == null)
			{
				bw.Write(-1);
			}
			else if(this.Trait.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Trait.Static_ObjectID);
			}
			else
			{
				int h = this.Trait.HashID;
				bw.Write(h);
				if(!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					this.Trait.SerializeBinVersionSafe(bw);
				}
			}
			e = bw.Position;
			bw.Position = pos;
			bw.Write(e);
			bw.Position = e;
			bw.Write(Utils.GetHash(4559274533168860768L, 1L));
			bw.Write(Utils.GetHash("Power", "int"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(this.Power);
			e = bw.Position;
			bw.Position = pos;
			bw.Write(e);
			bw.Position = e;
			bw.Write(Utils.GetHash(7455981860720591775L, 3L));
			bw.Write(Utils.GetHash("Added", "bool"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(this.Added);
			e = bw.Position;
			bw.Position = pos;
			bw.Write(e);
			bw.Position = e;
		}
		/// <summary>
		/// A missing file leaves this object unchanged and raises no error.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Skips the leading type name written by SerializeBin, because
		/// DeserializeBin(GBufferReader) expects to start at SourceText.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads the fields in the order SerializeBin writes them. The nested objects are read with
		/// DeserializeBin.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			// h holds the reference marker for each nested object: -1 means null, -2 means a
			// static ID follows, and any other value is a hash.
			int h = 0;
			this.SourceText_TagID = br.ReadInt64();
			h = br.ReadInt32();
			if(h == -1)
			{
				this.Character = null;
			}
			else if(h == -2)
			{
				long static_objectid = br.ReadInt64();
				// A static ID that is zero or not registered in StaticObjects leaves the field
				// null.
				if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
				{
					this.Character = (Character)ClassCreator.StaticObjects[static_objectid];
				}
				else
				{
					this.Character = null;
				}
			}
			else if(br.ContainReadObject(h))
			{
				this.Character = (Character)br.GetReadObject(h);
			}
			else
			{
				// The class is chosen from the type name that starts the nested data. The instance
				// is registered under h before its fields are read, so later references with the
				// same hash resolve to it.
				this.Character = ClassCreator.Create(br.ReadString()) as Character;
				if(this.Character != null)
				{
					br.AddToReadObject(h, this.Character);
					this.Character.DeserializeBin(br);
				}
			}
			this.ResultText_TagID = br.ReadInt64();
			h = br.ReadInt32();
			if(h == -1)
			{
				this.Trait = null;
			}
			else if(h == -2)
			{
				long static_objectid = br.ReadInt64();
				if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
				{
					this.Trait = (Trait)ClassCreator.StaticObjects[static_objectid];
				}
				else
				{
					this.Trait = null;
				}
			}
			else if(br.ContainReadObject(h))
			{
				this.Trait = (Trait)br.GetReadObject(h);
			}
			else
			{
				this.Trait = ClassCreator.Create(br.ReadString()) as Trait;
				if(this.Trait != null)
				{
					br.AddToReadObject(h, this.Trait);
					this.Trait.DeserializeBin(br);
				}
			}
			// Power and Added are read last, matching their position in SerializeBin.
			this.Power = br.ReadInt32();
			this.Added = br.ReadBool();
		}
		/// <summary>
		/// The byte overload skips the type-name header; the reader overload expects a reader
		/// already positioned past it.
		/// </summary>
		public static LogTrait DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		public static LogTrait DeserializeObject(GBufferReader br)
		{
			LogTrait obj = new LogTrait();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads the record count and then that many field records. Any exception is logged through
		/// Error.AddError and turns the result into false, and fields read before the failure keep
		/// their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try
			{
				int c = br.ReadInt32();
				for(int i = 0; i < c; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (System.Exception ex)
			{
				res = false;
				Error.AddError(ex.Message);
			}
			return res;
		}
		private delegate void DReadLogTraitField(GBufferReader br, LogTrait obj);
		/// <summary>
		/// Maps each of the two key strings written for a field to the delegate that reads that
		/// field's value.
		/// </summary>
		private static Dictionary<string, DReadLogTraitField> ReadField;
		/// <summary>
		/// Every field is registered under both keys the writer emits, the numeric-pair key and the
		/// name-and-type key, so either one can locate the reader.
		/// </summary>
		static LogTrait()
		{
			ReadField = new Dictionary<string, DReadLogTraitField>();
			ReadField[Utils.GetHash("SourceText", "long")] = ReadField[Utils.GetHash(524049041827546710L, 8L)] = delegate(GBufferReader br, LogTrait obj) { obj.SourceText_TagID = br.ReadInt64(); };
			// Reads the same reference markers as DeserializeBin, but reads a newly created nested
			// object through DeserializeBinVersionSafe.
			ReadField[Utils.GetHash("Character", "Character")] = ReadField[Utils.GetHash(8311126239889301049L, 1088662511630555345L)] = delegate(GBufferReader br, LogTrait obj) { 
				int h = 0;
				h = br.ReadInt32();
				if(h == -1)
				{
					obj.Character = null;
				}
				else if(h == -2)
				{
					long static_objectid = br.ReadInt64();
					if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
					{
						obj.Character = (Character)ClassCreator.StaticObjects[static_objectid];
					}
					else
					{
						obj.Character = null;
					}
				}
				else if(br.ContainReadObject(h))
				{
					obj.Character = (Character)br.GetReadObject(h);
				}
				else
				{
					obj.Character = ClassCreator.Create(br.ReadString()) as Character;
					if(obj.Character != null)
					{
						br.AddToReadObject(h, obj.Character);
						obj.Character.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("ResultText", "long")] = ReadField[Utils.GetHash(2829862674236663344L, 8L)] = delegate(GBufferReader br, LogTrait obj) { obj.ResultText_TagID = br.ReadInt64(); };
			ReadField[Utils.GetHash("Trait", "Trait")] = ReadField[Utils.GetHash(7441578258765958156L, 1126457751758280828L)] = delegate(GBufferReader br, LogTrait obj) { 
				int h = 0;
				h = br.ReadInt32();
				if(h == -1)
				{
					obj.Trait = null;
				}
				else if(h == -2)
				{
					long static_objectid = br.ReadInt64();
					if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
					{
						obj.Trait = (Trait)ClassCreator.StaticObjects[static_objectid];
					}
					else
					{
						obj.Trait = null;
					}
				}
				else if(br.ContainReadObject(h))
				{
					obj.Trait = (Trait)br.GetReadObject(h);
				}
				else
				{
					obj.Trait = ClassCreator.Create(br.ReadString()) as Trait;
					if(obj.Trait != null)
					{
						br.AddToReadObject(h, obj.Trait);
						obj.Trait.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Power", "int")] = ReadField[Utils.GetHash(4559274533168860768L, 1L)] = delegate(GBufferReader br, LogTrait obj) { obj.Power = br.ReadInt32(); };
			ReadField[Utils.GetHash("Added", "bool")] = ReadField[Utils.GetHash(7455981860720591775L, 3L)] = delegate(GBufferReader br, LogTrait obj) { obj.Added = br.ReadBool(); };
		}
		/// <summary>
		/// The first string, held in fieldName, is the numeric-pair key, and the second, held in
		/// fieldHash, is the name-and-type key. If the first misses, an error is logged and the
		/// second is tried. If both miss, the reader jumps to the record's end position. When a
		/// delegate is found, nextFieldPos is not used, so the delegate must consume exactly the
		/// record's value.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldName = br.ReadString();
			string fieldHash = br.ReadString();
			int nextFieldPos = br.ReadInt32();
			if(ReadField.ContainsKey(fieldName))
			{
				ReadField[fieldName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID LogTrait." + fieldHash + " not found. Try load by hashName...");
				if(ReadField.ContainsKey(fieldHash))
				{
					ReadField[fieldHash](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName LogTrait." + fieldHash + " not found. Goto next field.");
					br.Position = nextFieldPos;
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Skips the type-name header before reading the record count.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static LogTrait DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Returns the new object even when reading failed; failures are visible only through
		/// Error.
		/// </summary>
		public static LogTrait DeserializeObjectVersionSafe(GBufferReader br)
		{
			LogTrait obj = new LogTrait();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		
		/// <summary>
		/// Adds to the progress maximum one unit per item that Save writes: the opening item, each
		/// non-default field, and the closing item. A nested object written in full is counted by
		/// its own CalcMaxSize, and pc.ObjSet ensures each such object is counted once; repeats and
		/// static references count as a single item.
		/// </summary>
		public override void CalcMaxSize(LogicEngine.ProgressCalc pc)
		{
			pc.MaxValue++;
			if(this.SourceText_TagID != 0)
			{
				pc.IncMax(1);
			}
			if(this.Character != null)
			{
				if(this.Character.Character_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else if(!pc.ObjSet.Contains(this.Character.GetHashCode()))
				{
					pc.ObjSet.Add(this.Character.GetHashCode());
					this.Character.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			if(this.ResultText_TagID != 0)
			{
				pc.IncMax(1);
			}
			if(this.Trait != null)
			{
				if(this.Trait.Trait_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else if(!pc.ObjSet.Contains(this.Trait.GetHashCode()))
				{
					pc.ObjSet.Add(this.Trait.GetHashCode());
					this.Trait.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			if(this.Power != 0)
			{
				pc.IncMax(1);
			}
			if(this.Added)
			{
				pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		/// <summary>
		/// Computes the progress maximum before writing. The items are built in memory and written
		/// to the file in one step, with this object's hash code, taken as unsigned, as its hash.
		/// </summary>
		public override void Save(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] data = null;
			using(var fs = new FileStringSaver(prg))
			{
				Save(fs, "LogTrait", "0545CB8EF603C1EE", ((uint)this.GetHashCode()).ToString());
				data = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}
		/// <summary>
		/// Unlike Save, this streams the items through a saver opened on the file itself.
		/// </summary>
		public override void SaveStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(prg != null)
			{
				CalcMaxSize(prg);
			}
			using(var fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "LogTrait", "0545CB8EF603C1EE", ((uint)this.GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Emits an 'O' item to open the object, a 'P' item for each non-default field, and an 'E'
		/// item to close it. The FieldID strings must match the case labels in Load. An empty objID
		/// produces an opening item without class or field IDs.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName , FieldType = "Class", ClassID = "0545CB8EF603C1EE", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if(SourceText_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "SourceText", FieldType = "Long", FieldID = "0745CBD3B703C656", Value = SourceText_TagID.ToString() });
			}
			if(this.Character != null)
			{
				if(this.Character.Character_ObjectID != 0)
				{
					// A static Character is written as its ID alone and is resolved through
					// ClassCreator.StaticObjects on load.
					fs.Write(new FSItem('P') { Name = "Character", ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39", StaticID = this.Character.Character_ObjectID.ToString() });
				}
				else if(!fs.ObjSet.Contains(this.Character.GetHashCode()))
				{
					// The hash is added before recursing, so a nested path that reaches the same
					// Character writes a hash reference.
					fs.ObjSet.Add(this.Character.GetHashCode());
					this.Character.Save(fs, "Character", "73570D47EC079E39", ((uint)this.Character.GetHashCode()).ToString());
				}
				else
				{
					// A repeated Character is written as a 'P' item carrying only its hash; Load
					// resolves it from sr.Objects.
					fs.Write(new FSItem('P') { Name = "Character", Hash = ((uint)this.Character.GetHashCode()).ToString(), ClassID = "0F1BB4C94E0618D1", FieldType = "Class", FieldID = "73570D47EC079E39" });
				}
			}
			if(ResultText_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ResultText", FieldType = "Long", FieldID = "2745B11BE5036630", Value = ResultText_TagID.ToString() });
			}
			if(this.Trait != null)
			{
				if(this.Trait.Trait_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Trait", ClassID = "0FA1FB5B6409987C", FieldType = "Class", FieldID = "6745CBFFCA03CC0C", StaticID = this.Trait.Trait_ObjectID.ToString() });
				}
				else if(!fs.ObjSet.Contains(this.Trait.GetHashCode()))
				{
					fs.ObjSet.Add(this.Trait.GetHashCode());
					this.Trait.Save(fs, "Trait", "6745CBFFCA03CC0C", ((uint)this.Trait.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "Trait", Hash = ((uint)this.Trait.GetHashCode()).ToString(), ClassID = "0FA1FB5B6409987C", FieldType = "Class", FieldID = "6745CBFFCA03CC0C" });
				}
			}
			if(Power != 0)
			{
				fs.Write(new FSItem('P') { Name = "Power", FieldType = "Int", FieldID = "3F45CC082703CE60", Value = Power.ToString() });
			}
			if(Added)
			{
				fs.Write(new FSItem('P') { Name = "Added", FieldType = "Bool", FieldID = "6778F7FFB401C39F", Value = Added.ToString() });
			}
			fs.Write(new FSItem('E') { Name = objName , FieldID = objID });
		}
		public override void Load(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		public override void LoadStr(string fileName, LogicEngine.ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		/// <summary>
		/// Dispatches on each item's FieldID until it reads an 'E' item, which closes this object.
		/// An item with an unknown FieldID is skipped on its own. A known FieldID with an
		/// unexpected type makes the loader read ahead to the 'E' item carrying the same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();
				if(item.Mode == 'E') return;
				switch(item.FieldID)
				{
					case "0745CBD3B703C656":{
					if (item.FieldType == "Long")
					{
						var i = item;
						if(i.Mode == 'E' && i.FieldID == "0745CBD3B703C656") { break; }
						this.SourceText_TagID = i.AsLong();
						break;
					}
					if(item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "0745CBD3B703C656")
					{
						do
						{
							var i = sr.Read();
							if(i.Mode == 'E' && i.FieldID == "0745CBD3B703C656")
							{
								break;
							}
						}
						while(!sr.EndFile);
					}
					break;
					}
					case "73570D47EC079E39":{
					if (item.FieldType == "Class" && item.ClassID == "0F1BB4C94E0618D1")
					{
						var i = item;
						if(i.Mode == 'E' && i.FieldID == "73570D47EC079E39") { break; }
						long static_objectid = 0;
						uint objHash = 0;
						Character fieldValue = null;
						// A StaticID that is missing, "0" or unparsable leaves static_objectid at
						// zero, so the hash path is used.
						if(!string.IsNullOrEmpty(i.StaticID) && i.StaticID != "0") long.TryParse(i.StaticID, out static_objectid);
						if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
						{
							fieldValue = (Character)ClassCreator.StaticObjects[static_objectid];
						}
						else
						{
							// A hash already seen in this load returns the existing instance.
							// Otherwise only an 'O' item creates a new Character. A 'P' reference
							// to an unseen hash leaves the field null.
							if(!string.IsNullOrEmpty(i.Hash) && i.Hash != "0") uint.TryParse(i.Hash, out objHash);
							if(objHash != 0 && sr.Exists(objHash))
							{
								fieldValue = (Character)sr.Objects[objHash];
							}
							else
							{
								if(i.Mode != 'P')
								{
									fieldValue = new Character();
									// The new object is registered before Load reads its items, so
									// back-references inside it resolve to this instance.
									if(objHash != 0) sr.Objects[objHash] = fieldValue;
									fieldValue.Load(sr);
								}
							}
						}
						this.Character = fieldValue;
						break;
					}
					if(item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "73570D47EC079E39")
					{
						do
						{
							var i = sr.Read();
							if(i.Mode == 'E' && i.FieldID == "73570D47EC079E39")
							{
								break;
							}
						}
						while(!sr.EndFile);
					}
					break;
					}
					case "2745B11BE5036630":{
					if (item.FieldType == "Long")
					{
						var i = item;
						if(i.Mode == 'E' && i.FieldID == "2745B11BE5036630") { break; }
						this.ResultText_TagID = i.AsLong();
						break;
					}
					if(item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "2745B11BE5036630")
					{
						do
						{
							var i = sr.Read();
							if(i.Mode == 'E' && i.FieldID == "2745B11BE5036630")
							{
								break;
							}
						}
						while(!sr.EndFile);
					}
					break;
					}
					case "6745CBFFCA03CC0C":{
					if (item.FieldType == "Class" && item.ClassID == "0FA1FB5B6409987C")
					{
						var i = item;
						if(i.Mode == 'E' && i.FieldID == "6745CBFFCA03CC0C") { break; }
						long static_objectid = 0;
						uint objHash = 0;
						Trait fieldValue = null;
						if(!string.IsNullOrEmpty(i.StaticID) && i.StaticID != "0") long.TryParse(i.StaticID, out static_objectid);
						if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
						{
							fieldValue = (Trait)ClassCreator.StaticObjects[static_objectid];
						}
						else
						{
							if(!string.IsNullOrEmpty(i.Hash) && i.Hash != "0") uint.TryParse(i.Hash, out objHash);
							if(objHash != 0 && sr.Exists(objHash))
							{
								fieldValue = (Trait)sr.Objects[objHash];
							}
							else
							{
								if(i.Mode != 'P')
								{
									fieldValue = new Trait();
									if(objHash != 0) sr.Objects[objHash] = fieldValue;
									fieldValue.Load(sr);
								}
							}
						}
						this.Trait = fieldValue;
						break;
					}
					if(item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "6745CBFFCA03CC0C")
					{
						do
						{
							var i = sr.Read();
							if(i.Mode == 'E' && i.FieldID == "6745CBFFCA03CC0C")
							{
								break;
							}
						}
						while(!sr.EndFile);
					}
					break;
					}
					case "3F45CC082703CE60":{
					if (item.FieldType == "Int")
					{
						var i = item;
						if(i.Mode == 'E' && i.FieldID == "3F45CC082703CE60") { break; }
						this.Power = i.AsInt();
						break;
					}
					if(item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "3F45CC082703CE60")
					{
						do
						{
							var i = sr.Read();
							if(i.Mode == 'E' && i.FieldID == "3F45CC082703CE60")
							{
								break;
							}
						}
						while(!sr.EndFile);
					}
					break;
					}
					case "6778F7FFB401C39F":{
					if (item.FieldType == "Bool")
					{
						var i = item;
						// The bool case is laid out differently from the other cases but follows
						// the same rules.
						if(i.Mode != 'E' || i.FieldID != "6778F7FFB401C39F") this.Added = i.AsBool();
					}
					else if(item.Mode != 'E' || item.Mode == 'E' && item.FieldID != "6778F7FFB401C39F")
					{
						do
						{
							var i = sr.Read();
							if(i.Mode == 'E' && i.FieldID == "6778F7FFB401C39F")
							{
								break;
							}
						}
						while(!sr.EndFile);
					}
					break;
					}
				}
			}
		}
		/// <summary>
		/// Applies LoadMod only when a "LogTrait" object with at least one field exists. The root
		/// object is freed in the finally block whether or not LoadMod throws, and any exception is
		/// rethrown.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(var gs = new GStringReader(data))
			{
				if(gs.RootObject != null)
				{
					var sr = gs.RootObject.ReadObject("LogTrait");
					try
					{
						if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							LoadMod(sr);
						}
					}
					catch(Exception ex)
					{
						
						throw ex;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Overlays only the fields present in sr, so absent fields keep their current values. For
		/// Character and Trait, a ValueID switches to the matching object in
		/// ClassCreator.AllStaticObjects, and an unknown ID changes nothing. Without a ValueID, the
		/// existing object is patched in place, and nothing happens when the field is null.
		/// </summary>
		public override void LoadMod(LogicEngine.ReadItem sr)
		{
			if(sr == null) return;
			long static_objectid = 0;
			ReadItem Item = null;
			if(sr.Exists("SourceText"))
			{
				SourceText_TagID = sr.ReadInt64("SourceText");
			}
			if(sr.Exists("Character"))
			{
				Item = sr.ReadObject("Character");
				if(Item != null)
				{
					if(Item.Exists("ValueID"))
					{
						static_objectid = Item.ReadInt64("ValueID");
						if(static_objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_objectid))
						{
							this.Character = (Character)ClassCreator.AllStaticObjects[static_objectid];
						}
					}
					else
					{
						if (this.Character != null) this.Character.LoadMod(Item);
					}
				} 
			}
			if(sr.Exists("ResultText"))
			{
				ResultText_TagID = sr.ReadInt64("ResultText");
			}
			if(sr.Exists("Trait"))
			{
				Item = sr.ReadObject("Trait");
				if(Item != null)
				{
					if(Item.Exists("ValueID"))
					{
						static_objectid = Item.ReadInt64("ValueID");
						if(static_objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_objectid))
						{
							this.Trait = (Trait)ClassCreator.AllStaticObjects[static_objectid];
						}
					}
					else
					{
						if (this.Trait != null) this.Trait.LoadMod(Item);
					}
				} 
			}
			if(sr.Exists("Power"))
			{
				Power = sr.ReadInt32("Power");
			}
			if(sr.Exists("Added"))
			{
				Added = sr.ReadBoolean("Added");
			}
		}
		/// <summary>
		/// Same parsing and cleanup as LoadMod, but it hands the object to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using(var gs = new GStringReader(data))
			{
				if(gs.RootObject != null)
				{
					var sr = gs.RootObject.ReadObject("LogTrait");
					try
					{
						if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							InitMod(sr);
						}
					}
					catch(Exception ex)
					{
						
						throw ex;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Only reassigns Character and Trait from a ValueID found in AllStaticObjects. The scalar
		/// fields and tag IDs are left untouched.
		/// </summary>
		public override void InitMod(LogicEngine.ReadItem sr)
		{
			if(sr == null) return;
			long static_objectid = 0;
			ReadItem Item = null;
			if(sr.Exists("Character"))
			{
				Item = sr.ReadObject("Character");
				if(Item != null && Item.Exists("ValueID"))
				{
					static_objectid = Item.ReadInt64("ValueID");
					if(static_objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_objectid))
					{
						this.Character = (Character)ClassCreator.AllStaticObjects[static_objectid];
					}
				}
			}
			if(sr.Exists("Trait"))
			{
				Item = sr.ReadObject("Trait");
				if(Item != null && Item.Exists("ValueID"))
				{
					static_objectid = Item.ReadInt64("ValueID");
					if(static_objectid != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_objectid))
					{
						this.Trait = (Trait)ClassCreator.AllStaticObjects[static_objectid];
					}
				}
			}
		}
		#endregion
		#region SerializeString
		/// <summary>
		/// An empty tag name falls back to "LogTrait"; the same default applies in the writer
		/// overload and in Deserialize.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "LogTrait";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes every scalar field even when it is zero. A static reference becomes "X.ObjectID".
		/// Any other reference becomes "X.Hash", and the nested object's own block is written only
		/// the first time this writer sees that hash.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "LogTrait";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize compares against this exact ClassID before filling fields.
			sw.WriteField("ClassID", 379933558455910894L);
			sw.WriteField("SourceText", this.SourceText_TagID);
			if(this.Character != null)
			{
				if(this.Character.Character_ObjectID != 0)
				{
					sw.WriteField("Character.ObjectID", this.Character.Character_ObjectID);
				}
				else
				{
					sw.WriteField("Character.Hash", this.Character.GetHashCode());
					if(!sw.ObjSet.Contains(this.Character.GetHashCode()))
					{
						this.Character.Serialize(sw, "Character");
						sw.ObjSet.Add(this.Character.GetHashCode());
					}
				}
			}
			sw.WriteField("ResultText", this.ResultText_TagID);
			if(this.Trait != null)
			{
				if(this.Trait.Trait_ObjectID != 0)
				{
					sw.WriteField("Trait.ObjectID", this.Trait.Trait_ObjectID);
				}
				else
				{
					sw.WriteField("Trait.Hash", this.Trait.GetHashCode());
					if(!sw.ObjSet.Contains(this.Trait.GetHashCode()))
					{
						this.Trait.Serialize(sw, "Trait");
						sw.ObjSet.Add(this.Trait.GetHashCode());
					}
				}
			}
			sw.WriteField("Power", this.Power);
			sw.WriteField("Added", this.Added, false);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when there is no root or the tag holds no fields. When the ClassID does not
		/// match, it returns a new LogTrait with every field at its default.
		/// </summary>
		public static LogTrait Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "LogTrait";
			using(var gs = new GStringReader(data))
			{
				if(gs.RootObject != null)
				{
					var sr = gs.RootObject.ReadObject(tag_name);
					try
					{
						if(sr != null && sr.Fields != null && sr.Fields.Count > 0)
						{
							LogTrait obj = new LogTrait();
							if(sr.ReadInt64("ClassID") == 379933558455910894L)
							{
								obj.Deserialize(sr, isStatic);
							}
							return obj;
						}
					}
					catch(Exception ex)
					{
						
						throw ex;
					}
					finally
					{
						gs.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Character and Trait are cleared first, so a reference absent from the data ends up null.
		/// With isStatic set and a StaticObjectID present, this record is registered in
		/// AllStaticObjects unless that ID is already taken.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.Character = null;
			this.Trait = null;
			if(sr != null)
			{
				int h = 0;
				long static_objectid = 0;
				if(sr.Exists("StaticObjectID") & isStatic)
				{
					this.LogTrait_ObjectID = sr.ReadInt64("StaticObjectID");
					if(this.LogTrait_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.LogTrait_ObjectID))
					{
						ClassCreator.AllStaticObjects[this.LogTrait_ObjectID] = this;
					}
				}
				this.SourceText_TagID = sr.ReadInt64("SourceText");
				if(sr.Exists("Character.ObjectID"))
				{
					static_objectid = sr.ReadInt64("Character.ObjectID");
					if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
					{
						this.Character = (Character)ClassCreator.StaticObjects[static_objectid];
					}
				}
				else if(sr.Exists("Character") || sr.Exists("Character.Hash"))
				{
					// A hash already present in the string reader's Objects reuses that instance.
					// Otherwise a new Character is read from the nested block and then stored
					// under a nonzero hash for later references.
					h = sr.ReadInt32("Character.Hash");
					if(h != 0 && sr.StringReader.Exists(h))
					{
						this.Character = (Character)sr.StringReader.Objects[h];
					}
					else
					{
						this.Character = new Character();
						ReadItem sr2 = sr.ReadObject("Character");
						this.Character.Deserialize(sr2, isStatic);
						if(h != 0) sr.StringReader.Objects[h] = this.Character;
					}
				}
				this.ResultText_TagID = sr.ReadInt64("ResultText");
				if(sr.Exists("Trait.ObjectID"))
				{
					static_objectid = sr.ReadInt64("Trait.ObjectID");
					if(static_objectid != 0 && ClassCreator.StaticObjects.ContainsKey(static_objectid))
					{
						this.Trait = (Trait)ClassCreator.StaticObjects[static_objectid];
					}
				}
				else if(sr.Exists("Trait") || sr.Exists("Trait.Hash"))
				{
					// Same hash rules as Character: reuse a known instance, otherwise read the
					// nested block and store the result under a nonzero hash.
					h = sr.ReadInt32("Trait.Hash");
					if(h != 0 && sr.StringReader.Exists(h))
					{
						this.Trait = (Trait)sr.StringReader.Objects[h];
					}
					else
					{
						this.Trait = new Trait();
						ReadItem sr2 = sr.ReadObject("Trait");
						this.Trait.Deserialize(sr2, isStatic);
						if(h != 0) sr.StringReader.Objects[h] = this.Trait;
					}
				}
				this.Power = sr.ReadInt32("Power");
				this.Added = sr.ReadBoolean("Added");
			}
		}
		#endregion
	}
}
