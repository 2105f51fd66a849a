/*
 * Holds a list of TraitChoice entries and an optional TraitGroup, and Roll picks one trait from
 * the choices whose trait the given character does not have yet. Everything else saves and
 * restores that state in several paired formats: dictionary packing (Pack/UnPack), a plain binary
 * layout (SerializeBin/DeserializeBin), a keyed binary layout read through the static ReadField
 * table, an FSItem stream (Save/Load), tagged text (Serialize/Deserialize), and mod overlays
 * (LoadMod/InitMod). In every format a nested object with a nonzero static ID is written as a
 * lookup into ClassCreator's static tables. Other nested objects are written in full once and then
 * referenced by hash or pack number, so shared instances come back shared. Each writer's layout
 * only matches its own paired reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using VALSAFEN;
using UnityEngine;


namespace LogicEngine
{ public class TraitRoll : IPackable, IClonable
	{ public static Action<TraitRoll> OnObjectCreated = null;

		/// <summary>
		/// Builds a candidate list from Rolls, skipping each choice whose Trait is already in the
		/// character's TraitSystem.Traits, and pairs each Trait with its Chance as the Possibility.
		/// For example, with Rolls {A:10, B:30} and a character that already has A, only B goes to
		/// DM.Roll.
		/// </summary>
		public Trait Roll(Character character)
		{ List<clRollObj> rolls = new List<clRollObj>();
			foreach (var choice in Rolls)
				if (!character.TraitSystem.Traits.Contains(choice.Trait))
					rolls.Add(new clRollObj {Object = choice.Trait, Possibility = choice.Chance});

			// When every choice is already owned, the result is null and DM.Roll is not called.
			return rolls.IsNullOrEmpty() ? null : (Trait)DM.Roll(rolls, false);
		}

		#region 	=============== EditorObjectName =============== 

		public string EditorObjectName { get; set; }

		#endregion 	=============== EditorObjectName =============== 
	
		#region 	=============== StaticObjectID =============== 
		/// <summary>
		/// A nonzero value marks this roll as a registered static object; Pack then emits a
		/// reference to it instead of its fields. Deserialize sets it only when isStatic is true.
		/// </summary>
		public long TraitRoll_ObjectID;

		public long Static_ObjectID { get { return TraitRoll_ObjectID; } }
		#endregion 	=============== StaticObjectID ===============

		#region 	=============== ReadField =============== 
        	private delegate void DReadTraitRollField(GBufferReader br, TraitRoll obj);
        	/// <summary>
        	/// Maps a field key string to the reader for that field. Each field is stored under two
        	/// keys: one hashed from its name and type, and one hashed from a pair of numbers.
        	/// DeserializeFieldVersionSafe can therefore match either of the two key strings
        	/// written before each field.
        	/// </summary>
        	private static Dictionary<string, DReadTraitRollField> ReadField;
        	/// <summary>
        	/// Runs once per type, before first use, so ReadField is filled before any version-safe
        	/// read.
        	/// </summary>
        	static TraitRoll()
        	{
        		ReadField = new Dictionary<string, DReadTraitRollField>();
        		// Mirrors the Rolls block of SerializeBinVersionSafe. A count of -1 restores a
        		// null list. Each entry tag is -1 for null, or -2 followed by an Int64 static ID.
        		// Otherwise it is the writer's HashID, which is either already in the reader's
        		// table or followed by a class name and that object's own keyed data.
        		ReadField[Utils.GetHash("Rolls", "List<TraitChoice>")] = ReadField[Utils.GetHash(3883196842799865919L, 424431930671437427L)] = (GBufferReader br, TraitRoll obj) =>
        		{
        			int objType = 0;
        			int count = 0;
        			count = br.ReadInt32();
        			if (count == -1)
        				obj.Rolls = null;
        			else
        			{
        				obj.Rolls = new List<TraitChoice>();
        				for (int i = 0; i < count; i++)
        				{
        					objType = br.ReadInt32();
        					if (objType == -1)
        						obj.Rolls.Add(null);
        					else if (objType == -2)
        					{
        						// A zero or unregistered static ID yields a null entry rather than
        						// an error.
        						long staticObjectID = br.ReadInt64();
        						if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
        							obj.Rolls.Add((TraitChoice)ClassCreator.StaticObjects[staticObjectID]);
        						else
        							obj.Rolls.Add(null);
        					}
        					else if (br.ContainReadObject(objType))
        						obj.Rolls.Add((TraitChoice)br.GetReadObject(objType));
        					else
        					{
        						// The class name read here picks the type to build; a name that
        						// does not produce a TraitChoice leaves a null entry.
        						TraitChoice newObj = ClassCreator.Create(br.ReadString()) as TraitChoice;
        						if (newObj != null)
        						{
        							// Registered before its own data is read, so any later tag
        							// with the same hash, even inside its nested data, resolves to
        							// this instance.
        							br.AddToReadObject(objType, newObj);
        							newObj.DeserializeBinVersionSafe(br);
        						}
        						obj.Rolls.Add(newObj);
        					}
        				}
        			}
        		};
        		// Same tag scheme as a Rolls entry, applied to the single TraitGroup reference.
        		ReadField[Utils.GetHash("TraitGroup", "TraitGroup")] = ReadField[Utils.GetHash(1722514953958741741L, 2275279621849198821L)] = (GBufferReader br, TraitRoll obj) =>
        		{
        			int objType = 0;
        			objType = br.ReadInt32();
        			if (objType == -1)
        				obj.TraitGroup = null;
        			else if (objType == -2)
        			{
        				long staticObjectID = br.ReadInt64();
        				if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
        					obj.TraitGroup = (TraitGroup)ClassCreator.StaticObjects[staticObjectID];
        				else
        					obj.TraitGroup = null;
        			}
        			else if (br.ContainReadObject(objType))
        				obj.TraitGroup = (TraitGroup)br.GetReadObject(objType);
        			else
        			{
        				obj.TraitGroup = ClassCreator.Create(br.ReadString()) as TraitGroup;
        				if (obj.TraitGroup != null)
        				{
        					br.AddToReadObject(objType, obj.TraitGroup);
        					obj.TraitGroup.DeserializeBinVersionSafe(br);
        				}
        			}
        		};
        	}
		#endregion 	=============== ReadField ===============  

		#region   =============== HashID =============== 
		/// <summary>
		/// Zero means no hash has been assigned yet. The parameterless constructor assigns one at
		/// once, but the copy constructor leaves it at zero until HashID is first read.
		/// </summary>
		private int hashID = 0;

		/// <summary>
		/// The binary writers use this value as the tag that identifies an object within one
		/// writer, so it must stay fixed once read.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
					Interlocked.Exchange(ref this.hashID, ClassCreator.NewHash);
				return hashID;
			}
		}
		#endregion  =============== HashID =============== 
		/// <summary>
		/// Starts as an empty list; deserializers can set it to null when they read a count of -1.
		/// </summary>
		public List<TraitChoice> Rolls = new List<TraitChoice>();
		/// <summary>
		/// Pack_Num is this object's index in the pack list, and Pack_ID is the pack run that index
		/// belongs to. Pack uses the two together to avoid packing the same object twice in one
		/// run.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public TraitRoll PrototypeObject;
		public TraitGroup TraitGroup;
		/// <summary>
		/// Every deserializing factory builds through this constructor, so OnObjectCreated also
		/// fires for loaded objects.
		/// </summary>
		public TraitRoll()
		{ this.hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
		
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}
		~TraitRoll()
		{
		}
		/// <summary>
		/// Shares rather than copies: Rolls afterwards refers to the same list object as the
		/// source, so later edits to either list appear in both. A null source leaves this object
		/// unchanged.
		/// </summary>
		public void CopyFrom(TraitRoll obj)
		{
			if (obj == null) return;
			Rolls = obj.Rolls;
			this.TraitGroup = obj.TraitGroup;
		}
		/// <summary>
		/// Deep-copies the list structure. Entries registered in StaticObjects are shared, other
		/// entries are copied through the TraitChoice copy constructor, and null entries stay null.
		/// The TraitGroup is assigned by reference in both branches. A null source leaves the
		/// default empty list in place.
		/// </summary>
		public TraitRoll(TraitRoll obj)
		{ 
			if (obj == null) return;
			if (obj.Rolls != null)
			{
				Rolls = new List<TraitChoice>();
				for (int i = 0; i < obj.Rolls.Count; i++)
					if (obj.Rolls[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Rolls[i].Static_ObjectID))
							Rolls.Add(obj.Rolls[i]);
						else
							Rolls.Add(new TraitChoice(obj.Rolls[i]));
					}
					else
						Rolls.Add(null);
			}
			else
				Rolls = null;
			if (obj.TraitGroup != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.TraitGroup.Static_ObjectID))
				{
					this.TraitGroup = obj.TraitGroup;
				}
				else
				{
					this.TraitGroup = obj.TraitGroup;
				}
			}
			else
				this.TraitGroup = null;
		}
		/// <summary>
		/// Clears the shared TraitGroup instance itself, so any other roll that holds the same
		/// group sees it cleared too.
		/// </summary>
		public void Clear()
		{
			if(Rolls!=null) Rolls.Clear();
			if (this.TraitGroup != null) this.TraitGroup.Clear();
		}
		public TraitRoll Clone()
		{
			return new TraitRoll(this);
		}

		public object CloneObject()
		{
			return new TraitRoll(this);
		}

		/// <summary>
		/// Each call takes a fresh pack ID, so Pack_ID values left over from earlier runs never
		/// match. The root's dictionary is added before any child's, which puts it at index 0,
		/// where UnPackObject starts.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();

			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}
		/// <summary>
		/// Returns a reference string "ClassName#N". N is the static ID for a registered static
		/// object, or the existing Pack_Num when this object was already packed in this run;
		/// otherwise N is the index of a newly appended dictionary. For example, packing the same
		/// roll twice in one run adds one dictionary and returns "TraitRoll#3" both times.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string packClassName = this.GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return packClassName + "#" + Static_ObjectID;
			else if (Pack_ID == packID)
				return packClassName + "#" + Pack_Num;
			Dictionary<string, object> po = new Dictionary<string, object>();
			int num = Global.AddItem(packList, po);
			// Set before the children are packed, so a child that refers back to this roll stops
			// at the Pack_ID check instead of recursing.
			Pack_ID = packID;
			Pack_Num = num;
			po["Pack_Num"] = num;
			{
				if (this.Rolls != null)
				{
					List<object> __objDataTraitChoice = new List<object>();
					foreach (var obj in this.Rolls)
					{
						// Each child returns its own reference string; the strings are kept in
						// list order for UnPack.
						__objDataTraitChoice.Add(obj.Pack(packList, packID));
					}
					po["Rolls"] = __objDataTraitChoice;
				}
			}
			{
				if (this.TraitGroup != null)
				{
					po["TraitGroup"] = this.TraitGroup.Pack(packList, packID);
				}
			}
			return packClassName + "#" + num;
		}
		/// <summary>
		/// Returns null for a null or empty list or a null first entry. objList collects every
		/// object built during this call, keyed by index.
		/// </summary>
		public static TraitRoll UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0)
				if (packList[0] != null)
				{
					Dictionary<int, object> objList = new Dictionary<int, object>();
					return (TraitRoll) UnPack(packList, 0, objList);
				}
			return null;
		}
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with nonzero upper 32 bits is treated as a static object ID, and an
			// unregistered one yields null. A smaller id is an index into packList; for example,
			// id 5 reads packList[5].
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int num = (int) id;
				object res = null;
				// An index already built in this call returns the same instance, which keeps
				// shared and cyclic references intact.
				if (objList.TryGetValue(num, out res))
					return res;
				else if (num < packList.Count)
				{				
					var po = packList[num];
					var obj = new TraitRoll();
					// Registered before the fields are read, so a child reference back to this
					// index gets this instance.
					objList[num] = obj;
				{
					if (po.TryGetValue("Pack_Num", out res))
						obj.Pack_Num = Convert.ToInt32(res);
				}
				{
					if (po.TryGetValue("Rolls", out res))
					{
						var objDataTraitChoice = (List<object>) res;
						// Presized to the stored count; each entry is resolved from its reference
						// string by ClassCreator.UnPack. A missing "Rolls" key keeps the default
						// empty list.
						obj.Rolls = new List<TraitChoice>(objDataTraitChoice.Count);
						foreach (var objData in objDataTraitChoice)
							obj.Rolls.Add((TraitChoice) ClassCreator.UnPack(objData, packList, objList));
					}
				}
				{
					if (po.TryGetValue("TraitGroup", out res))
						obj.TraitGroup = (TraitGroup) ClassCreator.UnPack(res, packList, objList);
				}
					return obj;
				}
			}
			return null;
		}
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin());
		}
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBin().CompressData());
		}
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				// This variant returns the raw bytes, while SerializeBinZip compresses its output.
				// Readers must use the matching DeserializeBin or DeserializeBinZip.
				return bw.ToArray();
			}
		}
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{			
				SerializeBin(bw);
				return bw.ToArray().CompressData();
			}
		}
		/// <summary>
		/// The plain layout has no field keys: the class name, then Rolls, then TraitGroup, in
		/// exactly the order DeserializeBin reads them. Rolls is -1 or a count followed by entries;
		/// each entry, like the group, is -1, or -2 plus an Int64 static ID, or an Int32 HashID.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("TraitRoll");
			int i = 0;
			int h = 0;
			if (this.Rolls == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.Rolls.Count);
				for (i = 0; i < this.Rolls.Count; i++)
				if (this.Rolls[i] == null)
					bw.Write(-1);
				else if (this.Rolls[i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(this.Rolls[i].Static_ObjectID);
				}
				else
				{
					h = this.Rolls[i].HashID;
					bw.Write(h);
					// Nested data follows a HashID only the first time this writer sees it; a
					// repeat writes just the hash, which the reader resolves from its table of
					// objects already read.
					if (!bw.ContainSavedObject(h))
					{
						bw.AddToSaveObject(h);
						// Nested objects are written in the plain layout here, which DeserializeBin
						// reads back with DeserializeBin for new objects.
						this.Rolls[i].SerializeBin(bw);
					}
				}
			}
			if (this.TraitGroup == null)
				bw.Write(-1);
			else if (this.TraitGroup.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.TraitGroup.Static_ObjectID);
			}
			else
			{
				h = this.TraitGroup.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					this.TraitGroup.SerializeBin(bw);
				}
			}
		}
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe().CompressData());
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
				return bw.ToArray().CompressData();
			}
		}
		/// <summary>
		/// Keyed layout: the class name, then a field count, then for each field two key strings,
		/// an Int32 end position and the field data. The end position is first written as a
		/// placeholder and back-patched once the data is written, so a reader that does not know
		/// the key can jump past the field.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("TraitRoll");
			// The field count must equal the number of field blocks written below, because the
			// reader loops exactly that many times.
			bw.Write(2);
			bw.Write(Utils.GetHash(3883196842799865919L, 424431930671437427L));
			bw.Write(Utils.GetHash("Rolls", "List<TraitChoice>"));
			// For example, if the placeholder lands at 40 and the Rolls data ends at 95, the Int32
			// at 40 is later overwritten with 95 and writing resumes at 95.
			int pos = bw.Position;
			bw.Write(pos);
			if (this.Rolls == null)
				bw.Write(-1);
			else
			{
				bw.Write(this.Rolls.Count);
				for (int i = 0; i < this.Rolls.Count; i++)
				if (this.Rolls[i] == null)
					bw.Write(-1);
				else if (this.Rolls[i].Static_ObjectID != 0)
				{
					bw.Write(-2);
					bw.Write(this.Rolls[i].Static_ObjectID);
				}
				else
				{
					int h = this.Rolls[i].HashID;
					bw.Write(h);
					if (!bw.ContainSavedObject(h))
					{
						bw.AddToSaveObject(h);
						// Nested entries use their own keyed layout, matching the
						// DeserializeBinVersionSafe call made by the ReadField readers.
						this.Rolls[i].SerializeBinVersionSafe(bw);
					}
				}
			}
			// Jumps back to the placeholder, stores the end offset, then returns to the end so the
			// next field follows it.
			int pos2 = bw.Position;
			bw.Position = pos;
			bw.Write(pos2);
			bw.Position = pos2;
			bw.Write(Utils.GetHash(1722514953958741741L, 2275279621849198821L));
			bw.Write(Utils.GetHash("TraitGroup", "TraitGroup"));
			pos = bw.Position;
			bw.Write(pos);
			if (this.TraitGroup == null)
				bw.Write(-1);
			else if (this.TraitGroup.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.TraitGroup.Static_ObjectID);
			}
			else
			{
				int h = this.TraitGroup.HashID;
				bw.Write(h);
				if (!bw.ContainSavedObject(h))
				{
					bw.AddToSaveObject(h);
					this.TraitGroup.SerializeBinVersionSafe(bw);
				}
			}
			pos2 = bw.Position;
			bw.Position = pos;
			bw.Write(pos2);
			bw.Position = pos2;
		}
		/// <summary>
		/// A missing file is a no-op and leaves the current state untouched; the same holds for the
		/// other file readers.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBin(File.ReadAllBytes(fileName));
		}
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
		}
		/// <summary>
		/// Reads and discards the leading class name that SerializeBin(GBufferWriter) writes, then
		/// reads the fields.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data.DecompressData()))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Expects the reader to sit just after the class name. It replaces Rolls and TraitGroup
		/// from the stream in the writer's order, and uses the same -1/-2/hash tags as the keyed
		/// readers, but reads nested objects in the plain layout.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int objType = 0;
			int count = 0;
			count = br.ReadInt32();
			if (count == -1)
				this.Rolls = null;
			else
			{
				this.Rolls = new List<TraitChoice>();
				for (int i = 0; i < count; i++)
				{
					objType = br.ReadInt32();
					if (objType == -1)
						this.Rolls.Add(null);
					else if (objType == -2)
					{
						long staticObjectID = br.ReadInt64();
						if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
							this.Rolls.Add((TraitChoice)ClassCreator.StaticObjects[staticObjectID]);
						else
							this.Rolls.Add(null);
					}
					else if (br.ContainReadObject(objType))
						this.Rolls.Add((TraitChoice)br.GetReadObject(objType));
					else
					{
						TraitChoice newObj = ClassCreator.Create(br.ReadString()) as TraitChoice;
						if (newObj != null)
						{
							br.AddToReadObject(objType, newObj);
							newObj.DeserializeBin(br);
						}
						this.Rolls.Add(newObj);
					}
				}
			}
			objType = br.ReadInt32();
			if (objType == -1)
				this.TraitGroup = null;
			else if (objType == -2)
			{
				long staticObjectID = br.ReadInt64();
				if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
					this.TraitGroup = (TraitGroup)ClassCreator.StaticObjects[staticObjectID];
				else
					this.TraitGroup = null;
			}
			else if (br.ContainReadObject(objType))
				this.TraitGroup = (TraitGroup)br.GetReadObject(objType);
			else
			{
				this.TraitGroup = ClassCreator.Create(br.ReadString()) as TraitGroup;
				if (this.TraitGroup != null)
				{
					br.AddToReadObject(objType, this.TraitGroup);
					this.TraitGroup.DeserializeBin(br);
				}
			}
		}
		public static TraitRoll DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
				return TraitRoll.DeserializeObject(br);
		}
		/// <summary>
		/// Builds a new instance through the parameterless constructor and fills it from the
		/// reader's current position.
		/// </summary>
		public static TraitRoll DeserializeObject(GBufferReader br)
		{
			var obj = new TraitRoll();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads the field count, then one keyed field block per count. Any exception stops
		/// reading, is recorded through Error.AddError, and makes the result false; fields read
		/// before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool Res = true;
			try
			{
				int c = br.ReadInt32();
				for (int i = 0; i < c; i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception e)
			{
				Res = false;
				Error.AddError(e.Message);
			}
			return Res;
		}
		/// <summary>
		/// The first key string is tried first, then the second. When neither matches, both misses
		/// are logged and the reader seeks to the stored end position, skipping the field. A field
		/// written by a writer with an extra member is skipped this way, and reading continues with
		/// the next field.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			int pos = 0;
			string hashName = br.ReadString();
        		string hashID = br.ReadString();
        		pos = br.ReadInt32();
        		if (ReadField.ContainsKey(hashName))
        			ReadField[hashName](br, this);
        		else
        		{

				Error.AddError("DeserializeBinVersionSafe: HashID TraitRoll." +hashID+  " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashID))
        				ReadField[hashID](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName TraitRoll."+hashID+ " not found. Goto next field.");
					br.Position = pos;
				}

			}
		}
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
		}
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
				DeserializeBinVersionSafe(br);
		}
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data.DecompressData()))
				DeserializeBinVersionSafe(br);
		}
		public static TraitRoll DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
				return TraitRoll.DeserializeObjectVersionSafe(br);
		}
		public static TraitRoll DeserializeObjectVersionSafe(GBufferReader br)
		{
			var obj = new TraitRoll();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Adds to pc the progress steps that follow Save's branches, and walks each nested
		/// non-static object only once, tracked by GetHashCode in pc.ObjSet. For example, two
		/// static choices and no group give two MaxValue increments and five IncMax(1) calls.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (this.Rolls != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < this.Rolls.Count; i++)
				if (this.Rolls[i] != null)
				{
					if (this.Rolls[i].TraitChoice_ObjectID != 0)
						pc.IncMax(1);
					else if (!pc.ObjSet.Contains(this.Rolls[i].GetHashCode()))
					{
						pc.ObjSet.Add(this.Rolls[i].GetHashCode());
						this.Rolls[i].CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
				else
					pc.IncMax(1);
				pc.IncMax(1);
			}
			if (this.TraitGroup != null)
			{
				if (this.TraitGroup.TraitGroup_ObjectID != 0)
					pc.IncMax(1);
				else if (!pc.ObjSet.Contains(this.TraitGroup.GetHashCode()))
				{
					pc.ObjSet.Add(this.TraitGroup.GetHashCode());
					this.TraitGroup.CalcMaxSize(pc);
				}
				else
					pc.IncMax(1);
			}
			pc.MaxValue++;
		}
		/// <summary>
		/// Sizes the progress first when a ProgressCalc is given, builds the whole item stream in
		/// memory, then writes it to the file in one call. SaveStr instead hands the file name to
		/// the saver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] buf = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "TraitRoll", "2DE3E2E4DD011E99", ((UInt32)GetHashCode()).ToString());
				buf = fs.ToArray();
			}
			File.WriteAllBytes(fileName, buf);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
				Save(fs, "TraitRoll", "2DE3E2E4DD011E99", ((UInt32)GetHashCode()).ToString());
		}
		/// <summary>
		/// Writes an 'O' item, the field items, and a closing 'E' item. With an empty objID the
		/// opening item carries no class or field IDs, which is how list entries are written. Load
		/// dispatches on the FieldID strings used here, so the two must stay in step.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{ FSItem it;
			
			if (objID != "")
				fs.Write(it = new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "2DE3E2E4DD011E99", FieldID = objID, KeyValue = key, Hash = objHash});
			else
				fs.Write(it = new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
			{
				if (this.Rolls != null)
				{
					// Rolls becomes an 'O' header, a 'P' Count item, one item per entry and an 'E'
					// item. An entry is a 'P' with a static ID, a full nested object on its first
					// occurrence, a 'P' with only the hash on a repeat, or a 'P' with Value
					// "null".
					fs.Write(it = new FSItem('O') {Name = "Rolls", FieldID = "35E3E2F45801203F", ListType = "List", FieldType = "Class", ClassID = "05E3E2979B011673", Hash = ((UInt32)this.Rolls.GetHashCode()).ToString()});

					fs.Write(it = new FSItem('P') {Name = "Count", FieldType = "Int", Value = this.Rolls.Count.ToString()});
					for (int i = 0; i < this.Rolls.Count; i++)
					if (this.Rolls[i] != null)
					{
						if (this.Rolls[i].TraitChoice_ObjectID != 0)
							fs.Write(it = new FSItem('P') {Name = "Rolls[" + i + "]", StaticID = this.Rolls[i].TraitChoice_ObjectID.ToString()});
						else if (!fs.ObjSet.Contains(this.Rolls[i].GetHashCode()))
						{
							fs.ObjSet.Add(this.Rolls[i].GetHashCode());
							this.Rolls[i].Save(fs, "Rolls[" + i + "]", "", ((UInt32)this.Rolls[i].GetHashCode()).ToString());
						}
						else
							fs.Write(it = new FSItem('P') {Name = "Rolls[" + i + "]", Hash = ((UInt32)this.Rolls[i].GetHashCode()).ToString()});
					}
					else
						fs.Write(it = new FSItem('P') {Name = "Rolls[" + i + "]", Value = "null"});
					fs.Write(it = new FSItem('E') {Name = "Rolls", FieldID = "35E3E2F45801203F"});
				}
			}
			{
				// The group follows the same static, first-occurrence or repeat-hash choice as a
				// list entry, and is tagged with the group's field ID so Load can find it.
				if (this.TraitGroup != null)
				{
					if (this.TraitGroup.TraitGroup_ObjectID != 0)
						fs.Write(it = new FSItem('P') {Name = "TraitGroup", ClassID = "1F936AC2D901B0E5", FieldType = "Class", FieldID = "17E79A396F0256ED", StaticID = this.TraitGroup.TraitGroup_ObjectID.ToString()});
					else if (!fs.ObjSet.Contains(this.TraitGroup.GetHashCode()))
					{
						fs.ObjSet.Add(this.TraitGroup.GetHashCode());
						this.TraitGroup.Save(fs, "TraitGroup", "17E79A396F0256ED", ((UInt32)this.TraitGroup.GetHashCode()).ToString());
					}
					else
						fs.Write(it = new FSItem('P') {Name = "TraitGroup", Hash = ((UInt32)this.TraitGroup.GetHashCode()).ToString(), ClassID = "1F936AC2D901B0E5", FieldType = "Class", FieldID = "17E79A396F0256ED"});
				}
			}
			fs.Write(it = new FSItem('E') {Name = objName, FieldID = objID});
		}
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) 
			using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				Load(fs);
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName)) 
			using(FileStringLoader fs = new FileStringLoader(fileName, prg))
				Load(fs);
		}
		/// <summary>
		/// Reads items until its own 'E' item or the end of the file, dispatching on FieldID; items
		/// with other IDs are read past and ignored. For example, Rolls entries [static 7, new
		/// object hashed 123, repeat 123] resolve to StaticObjects[7], a new TraitChoice registered
		/// under 123, and then that same instance again.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{ FSItem it = sr.Read();
				if (it.Mode == 'E') return;
			switch (it.FieldID)
			{
				case "35E3E2F45801203F":
				{
					if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "05E3E2979B011673")
					{
						it = sr.Read();
						int count = 0;
						int.TryParse(it.Value, out count);
						// Prefilled with count nulls so entries can be assigned by index; an
						// unparsable count gives an empty list.
						this.Rolls = new List<TraitChoice>((new TraitChoice[count]));
						for (int i = 0; i < count; i++)
						{
							it = sr.Read();
							// An early end item for the list stops the loop, and the remaining
							// entries stay null.
							if (it.Mode == 'E' && it.FieldID == "35E3E2F45801203F") break;
							long staticId = 0;
							uint objectId = 0;
							TraitChoice newObj = null;
							
							// 'P' entries whose static ID and hash both fail to resolve, including
							// the "null" entries, leave the slot null.
							if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out staticId);
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
								newObj = (TraitChoice)ClassCreator.StaticObjects[staticId];
							else
							{
								if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out objectId);
								if (objectId != 0 && sr.Exists(objectId))
									newObj = (TraitChoice)sr.Objects[objectId];
								else if (it.Mode != 'P')
								{
									newObj = new TraitChoice();
									// Registered before Load, so references to the same hash
									// inside its nested data find this instance.
									if(objectId != 0) sr.Objects[objectId] = newObj;
									newObj.Load(sr);
								}
							}
							this.Rolls[i] = newObj;
						}
					}
					// When the list's end item has already been consumed, continue skips the scan.
					// Otherwise items are read until that end item, which also drops a header
					// whose class metadata did not match.
					if (it.Mode == 'E' && it.FieldID == "35E3E2F45801203F")
						continue;
					do
					{
						it = sr.Read();
						if (it.Mode == 'E' && it.FieldID == "35E3E2F45801203F") break;
					}
					while (!sr.EndFile);
				}
				break;
				// The group's own item carries the reference: a static ID or a known hash resolves
				// directly, while an 'O' item is loaded as a new TraitGroup that reads up to its
				// own end item. If the class metadata does not match, items are skipped until the
				// group's end item.
				case "17E79A396F0256ED":
				{
					if (it.FieldType == "Class" && it.ClassID == "1F936AC2D901B0E5")
					{
						if (it.Mode != 'E' || it.FieldID != "17E79A396F0256ED")
						{

							long staticId = 0;
							uint objectId = 0;
							TraitGroup newObj = null;
							
							if (!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0") long.TryParse(it.StaticID, out staticId);
							if (staticId != 0 && ClassCreator.StaticObjects.ContainsKey(staticId))
								newObj = (TraitGroup)ClassCreator.StaticObjects[staticId];
							else
							{
								if (!string.IsNullOrEmpty(it.Hash) && it.Hash != "0") uint.TryParse(it.Hash, out objectId);
								if (objectId != 0 && sr.Exists(objectId))
									newObj = (TraitGroup)sr.Objects[objectId];
								else if (it.Mode != 'P')
								{
									newObj = new TraitGroup();
									if(objectId != 0) sr.Objects[objectId] = newObj;
									newObj.Load(sr);
								}
							}
							this.TraitGroup = newObj;
						}
					}
					else
					{
						if (it.Mode != 'E' || it.FieldID != "17E79A396F0256ED")
						{
							do
							{
								it = sr.Read();
								if (it.Mode == 'E' && it.FieldID == "17E79A396F0256ED") break;
							}
							while (!sr.EndFile);
						}
					}
				}
				break;
			}
			}
		}
		/// <summary>
		/// Applies the overlay only when a "TraitRoll" object with at least one field is found. The
		/// parsed root is freed in finally even when the overlay throws, and the exception is
		/// rethrown.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("TraitRoll");
					try
					{
						if (ri != null)
							if (ri.Fields != null)
								if (ri.Fields.Count > 0)
								LoadMod(ri);
						return;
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
				
			return;
		}
		/// <summary>
		/// Overlays mod data onto the current state. A Rolls entry with a nonzero StaticObjectID
		/// updates the existing choice with that ID, or is created, appended and registered in both
		/// static tables. Entries without such an ID are ignored. For example, mod IDs 5 and 9
		/// against a list holding 5 update choice 5 and append choice 9.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long objectId = 0;
			ReadItem r = null;
			ReadItem ri_t;
			{ri_t = sr.ReadObject("Rolls");
				if (ri_t != null)
				{
					foreach (var ri_f in ri_t.Fields)
					{
						long staticId = 0;
						if (ri_f.Value.Exists("StaticObjectID"))
							staticId = ri_f.Value.ReadInt64("StaticObjectID");
						if (staticId != 0)
						{
							TraitChoice newObj = null;
							foreach (var item in Rolls)
							{
								if (item.Static_ObjectID == staticId)
								{
									newObj = item;
									break;
								}
							}
							if (newObj != null)
				
								newObj.LoadMod(ri_f.Value);
							else if (sr.Exists("Rolls"))
							{
								newObj = new TraitChoice();
								newObj.LoadMod(ri_f.Value);
								this.Rolls.Add(newObj);
								if (ri_f.Value.Exists("StaticObjectID"))
								{
									newObj.TraitChoice_ObjectID = ri_f.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[newObj.TraitChoice_ObjectID] = newObj;
									ClassCreator.AllStaticObjects[newObj.TraitChoice_ObjectID] = newObj;
								}
							}
						}
					}
				}
			}
			{
				if (sr.Exists("TraitGroup"))
				{
					r = sr.ReadObject("TraitGroup");
					if (r != null)
					{
						// ValueID swaps in a different registered group. Without it, the mod data
						// is applied to the current group, created first when there is none.
						if (r.Exists("ValueID"))
						{
							// A zero or unregistered ValueID leaves the current group unchanged.
							objectId = r.ReadInt64("ValueID");
							if (objectId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectId))
								this.TraitGroup = (TraitGroup)ClassCreator.AllStaticObjects[objectId];
						}
						else (this.TraitGroup ?? (this.TraitGroup = new TraitGroup())).LoadMod(r);
					}
				}
			}
		}
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("TraitRoll");
					try
					{
						if (ri != null)
							if (ri.Fields != null)
								if (ri.Fields.Count > 0)
								InitMod(ri);
						return;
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
				
			return;
		}
		/// <summary>
		/// Unlike LoadMod, this never appends choices; it only forwards data to existing choices
		/// with a matching static ID. The group is only swapped by ValueID, and no nested group
		/// data is applied.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null)
				return;
			long objectId = 0;
			ReadItem r = null;
			ReadItem ri_t;
			{ri_t = sr.ReadObject("Rolls");
				if (ri_t != null)
				{
					foreach (var ri_f in ri_t.Fields)
					{
						long staticId = 0;
						if (ri_f.Value.Exists("StaticObjectID"))
							staticId = ri_f.Value.ReadInt64("StaticObjectID");
						if (staticId != 0)
						{
							TraitChoice newObj = null;
							foreach (var item in Rolls)
							{
								if (item.Static_ObjectID == staticId)
								{
									newObj = item;
									break;
								}
							}
							if (newObj != null)
				
								newObj.InitMod(ri_f.Value);
						}
					}
				}
			}
			{
				if (sr.Exists("TraitGroup"))
				{
					r = sr.ReadObject("TraitGroup");
					if (r != null)
					{
						if (r.Exists("ValueID"))
						{
							objectId = r.ReadInt64("ValueID");
							if (objectId != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectId))
								this.TraitGroup = (TraitGroup)ClassCreator.AllStaticObjects[objectId];
						}
					}
				}
			}
		}
		/// <summary>
		/// An empty tag name defaults to "TraitRoll"; the text is built in a GStringWriter and
		/// returned.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "TraitRoll";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a ClassID field, which Deserialize checks before reading anything else. Each
		/// non-null entry is written as ".ObjectID" when static, otherwise as ".Hash" plus the full
		/// nested object the first time that hash enters sw.ObjSet. Null entries write nothing and
		/// are read back as null.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "TraitRoll";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 3306736024008335001L);
			{
				if (this.Rolls != null)
				{
					sw.WriteObject("Rolls");
					sw.WriteField("Count", this.Rolls.Count);
					for (int i = 0; i < this.Rolls.Count; i++)
					if (this.Rolls[i] != null)
					{
						if (this.Rolls[i].TraitChoice_ObjectID != 0)
							sw.WriteField("Rolls[" + i + "].ObjectID", this.Rolls[i].TraitChoice_ObjectID);
						else
						{
							sw.WriteField("Rolls[" + i + "].Hash", this.Rolls[i].GetHashCode());
							if (!sw.ObjSet.Contains(this.Rolls[i].GetHashCode()))
							{
								this.Rolls[i].Serialize(sw, "Rolls[" + i + "]");
								sw.ObjSet.Add(this.Rolls[i].GetHashCode());
							}
						}
					}
					sw.WriteEndObject("Rolls");
				}
			}
			{
				if (this.TraitGroup != null)
				{
					if (this.TraitGroup.TraitGroup_ObjectID != 0)
						sw.WriteField("TraitGroup.ObjectID", this.TraitGroup.TraitGroup_ObjectID);
					else
					{
						sw.WriteField("TraitGroup.Hash", this.TraitGroup.GetHashCode());
						if (!sw.ObjSet.Contains(this.TraitGroup.GetHashCode()))
						{
							this.TraitGroup.Serialize(sw, "TraitGroup");
							sw.ObjSet.Add(this.TraitGroup.GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is missing or has no fields. When the ClassID differs, it
		/// still returns a new instance, left at its defaults of an empty Rolls list and no group.
		/// </summary>
		public static TraitRoll Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "TraitRoll";
			using (GStringReader sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (ri != null)
							if (ri.Fields != null)
								if (ri.Fields.Count > 0)
								{
									var obj = new TraitRoll();
									if (ri.ReadInt64("ClassID") == 3306736024008335001)
										obj.Deserialize(ri, isStatic);
									return obj;
								}
						return null;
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
		/// <summary>
		/// Resets Rolls and TraitGroup first, so fields absent from the data end up empty.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.Rolls = new List<TraitChoice>();
			this.TraitGroup = null;
			if (sr == null)
				return;
			int hashCode;
			long objectId;
			ReadItem r;

			// With isStatic true, this roll takes the stored StaticObjectID and is added to
			// AllStaticObjects unless that ID is already taken there; the first object registered
			// keeps the ID.
			if (sr.Exists("StaticObjectID") & isStatic)
			{
				TraitRoll_ObjectID = sr.ReadInt64("StaticObjectID");
				if (TraitRoll_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TraitRoll_ObjectID))
				{
					ClassCreator.AllStaticObjects[TraitRoll_ObjectID] = this;
				}
			}
			
			ReadItem ri_t = sr.ReadObject("Rolls");
			if (ri_t != null)
			{
				int count = ri_t.ReadInt32("Count");
				// Prefilled with nulls; an entry with none of the expected keys, or an
				// unregistered ObjectID, stays null.
				this.Rolls = new List<TraitChoice>((new TraitChoice[count]));
				for (int i = 0; i < count; i++)
					if (ri_t.Exists("Rolls[" + i + "].ObjectID"))
					{
						objectId = ri_t.ReadInt64("Rolls[" + i + "].ObjectID");
						if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
							this.Rolls[i] = (TraitChoice)ClassCreator.StaticObjects[objectId];
					}
					else if (ri_t.Exists("Rolls[" + i + "]") || ri_t.Exists("Rolls[" + i + "].Hash"))
					{
						hashCode = ri_t.ReadInt32("Rolls[" + i + "].Hash");
						// A hash already seen in this reader reuses that instance. Otherwise a new
						// choice is read and registered under the hash after its own data is read.
						// For example, two entries both hashed 42 with data stored only under the
						// first share one instance.
						if (hashCode != 0 && ri_t.StringReader.Exists(hashCode))
							this.Rolls[i] = (TraitChoice)ri_t.StringReader.Objects[hashCode];
						else
						{
							this.Rolls[i] = new TraitChoice();
							r = ri_t.ReadObject("Rolls[" + i + "]");
							this.Rolls[i].Deserialize(r, isStatic);
							if (hashCode != 0)
								ri_t.StringReader.Objects[hashCode] = this.Rolls[i];
						}
					}
			}
			
			// The group uses the same ObjectID-then-hash resolution as a Rolls entry.
			if (sr.Exists("TraitGroup.ObjectID"))
			{
				objectId = sr.ReadInt64("TraitGroup.ObjectID");
				if (objectId != 0 && ClassCreator.StaticObjects.ContainsKey(objectId))
					this.TraitGroup = (TraitGroup)ClassCreator.StaticObjects[objectId];
			}
			else if (sr.Exists("TraitGroup") || sr.Exists("TraitGroup.Hash"))
			{
				hashCode = sr.ReadInt32("TraitGroup.Hash");
				if (hashCode != 0 && sr.StringReader.Exists(hashCode))
					this.TraitGroup = (TraitGroup)sr.StringReader.Objects[hashCode];
				else
				{
					this.TraitGroup = new TraitGroup();
					r = sr.ReadObject("TraitGroup");
					this.TraitGroup.Deserialize(r, isStatic);
					if (hashCode != 0)
						sr.StringReader.Objects[hashCode] = this.TraitGroup;
				}
			}
		}
    }
}
