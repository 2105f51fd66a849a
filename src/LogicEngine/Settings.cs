/*
 * Holds a list of StringValue difficulty modifiers and moves it through several formats: copying,
 * pack lists of dictionaries, a plain binary stream, a field-tagged binary stream that can skip
 * unknown fields, a FileStringSaver item stream, and GStringWriter/GStringReader text. Every
 * format has the same three cases for a list slot: a null slot, a reference to a registered static
 * object by its ID, and an object written in full the first time it is seen and by hash after
 * that. Each format also uses a per-pass set or map so that an object shared by several slots
 * comes back as one instance. The static tables in ClassCreator are shared by every pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;

namespace LogicEngine
{
	public partial class Settings : IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, so copies made with the copy constructor
		/// or Clone do not trigger it.
		/// </summary>
		public static Action<Settings> OnObjectCreated;

		public List<StringValue>		DifficultyModifiers	= new List<StringValue>();

		#region DReadSettingsField
		/// <summary>
		/// Reader for one field in the field-tagged binary format; ReadField maps a field hash to
		/// one of these.
		/// </summary>
		private delegate void DReadSettingsField(GBufferReader br, Settings obj);
		#endregion

		/// <summary>
		/// Index of this object in the pack list of the most recent Pack pass whose ID is stored in
		/// Pack_ID.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public Settings PrototypeObject;

		/// <summary>
		/// Registry ID read from text data when Deserialize runs with isStatic; exposed as
		/// Static_ObjectID, and a nonzero value with a matching StaticObjects entry makes Pack emit
		/// a reference instead of the body.
		/// </summary>
		public long Settings_ObjectID;
		static Dictionary<string, DReadSettingsField> ReadField = new Dictionary<string, DReadSettingsField>();
		static Settings()
		{
			// Registers one reader under two keys, the hash of the field name and type and the
			// hash of the two numbers. SerializeBinVersionSafe writes both hashes, so
			// DeserializeFieldVersionSafe finds this reader by either key. The reader reads the
			// same layout as DeserializeBin, except that nested bodies go through
			// DeserializeBinVersionSafe.
			ReadField[Utils.GetHash("DifficultyModifiers", "List<StringValue>")] = ReadField[Utils.GetHash(1618478332058461162, 6806624919212973961)] = (GBufferReader br, Settings obj) =>
			{
				int typeTag = 0;
				int count = 0;
				count = br.ReadInt32();
				// A count of -1 stands for a null list, which is a different state from an empty
				// one.
				if (count == -1)
				{
					obj.DifficultyModifiers = null;
					return;
				}
				obj.DifficultyModifiers = new List<StringValue>();
				for (int i = 0; i < count; i++)
				{
					typeTag = br.ReadInt32();
					if (typeTag == -1)
					{
						obj.DifficultyModifiers.Add(null);
						continue;
					}
					else if (typeTag == -2)
					{
						// A -2 tag is followed by an Int64 registry ID; an ID that is not
						// registered gives a null slot rather than an error.
						long ObjectID = br.ReadInt64();
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						{
							obj.DifficultyModifiers.Add((StringValue)ClassCreator.StaticObjects[ObjectID]);
						}
						else
						{
							obj.DifficultyModifiers.Add(null);
						}
						continue;
					}
					else if(br.ContainReadObject(typeTag))
					{
						obj.DifficultyModifiers.Add((StringValue)br.GetReadObject(typeTag));
						continue;
					}
					// On first sight, the type name string comes before the body; ClassCreator
					// builds the object, and a name that does not build a StringValue leaves a
					// null slot.
					StringValue objDifficultyModifiers = ClassCreator.Create(br.ReadString()) as StringValue;
					if (objDifficultyModifiers != null)
					{
						// Registered before its body is read so that later references to the same
						// hash inside the stream resolve to this instance.
						br.AddToReadObject(typeTag,objDifficultyModifiers);
						objDifficultyModifiers.DeserializeBinVersionSafe(br);
					}
					obj.DifficultyModifiers.Add(objDifficultyModifiers);
				}

			};
		}
		#region Hash

		private int hashID;

		/// <summary>
		/// The parameterless constructor sets the value; the copy constructor does not, so copies
		/// get one lazily here on first read.
		/// </summary>
		public int HashID
		{
			get
			{
				if (hashID == 0)
				{
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}
		#endregion

		#region Simple BODY

		#region Constructors
		public Settings()
		{
			hashID = ClassCreator.NewHash;
			OnObjectCreated?.Invoke(this);
		}
		#endregion

		#region GetFieldList
		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{

		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{

		}
		#endregion

		#endregion

		#region Clone_BODY

		#region Destructor
		~Settings()
		{
		}
		#endregion

		#region CopyFrom
		/// <summary>
		/// Shallow copy: this object then shares the other's list instance, so Clear or Add on
		/// either one changes both.
		/// </summary>
		public void CopyFrom(Settings obj)
		{
			if (obj == null) return;
			DifficultyModifiers	= obj.DifficultyModifiers;
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Deep copy of the list: items registered in StaticObjects are shared by reference, other
		/// items are copied through the StringValue copy constructor, and null slots stay null.
		/// </summary>
		public Settings(Settings obj)
		{
			if (obj == null) return;
			if (obj.DifficultyModifiers != null)
			{
				DifficultyModifiers = new List<StringValue>();
				for (int i = 0; i < obj.DifficultyModifiers.Count; i++)
				{
					if (obj.DifficultyModifiers[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.DifficultyModifiers[i].Static_ObjectID))
						{
							DifficultyModifiers.Add(obj.DifficultyModifiers[i]);
						}
						else
						{
							DifficultyModifiers.Add(new StringValue(obj.DifficultyModifiers[i]));
						}
					}
					else
					{
						DifficultyModifiers.Add(null);
					}
				}
			}
			else
			{
				DifficultyModifiers = null;
			}
		}
		#endregion

		#region DeepCopy
		/// <summary>
		/// Empties the list in place and keeps the instance; a null list stays null.
		/// </summary>
		public void Clear()
		{
			if (DifficultyModifiers != null)
			{
				DifficultyModifiers.Clear();
			}
		}
		#endregion

		#region Clone
		public Settings Clone()
		{
			return new Settings(this);
		}

		public object CloneObject()
		{
			return new Settings(this);
		}
		#endregion

		#endregion

		#region Packable_BODY

		#region PackObject
		/// <summary>
		/// Entry point for packing; the returned list holds this object at index 0, which is where
		/// UnPackObject starts reading.
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pack id, so objects stamped by an
			// earlier pack are written again rather than treated as already packed.
			long packID = ClassCreator.NewPackID();
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string "TypeName#n" and appends this object's dictionary the first
		/// time it is met in a pass. For example, the first object packed gets "Settings#0". A
		/// registered static object returns "Settings#&lt;registry ID&gt;" and adds no entry.
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string thisTypeName = this.GetType().Name;
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return thisTypeName + "#" + Static_ObjectID;
			}
			// Already packed in this pass, so refer back to the earlier entry; this stops shared
			// or cyclic references from being written twice.
			if (Pack_ID == packID)
			{
				return thisTypeName + "#" + Pack_Num;
			}

			Dictionary<string, object> packObject = new Dictionary<string, object>();
			int n = Global.AddItem(packList, packObject);
			// The stamp is set before the items are packed, so an item that points back to this
			// object gets a reference instead of recursion.
			Pack_ID = packID;
			Pack_Num = n;

			packObject["Pack_Num"] = n;
			if (DifficultyModifiers != null)
			{
				List<object> DifficultyModifiersList = new List<object>();
				foreach (var item in DifficultyModifiers)
				{
					DifficultyModifiersList.Add(item.Pack(packList,packID));
					
				}
				packObject["DifficultyModifiers"] = DifficultyModifiersList;
			}

			return thisTypeName + "#" + n;
		}
		#endregion

		#region UnPackObject
		/// <summary>
		/// Starts unpacking at index 0 with an empty map of objects; a null or empty list, or a
		/// null first entry, gives null.
		/// </summary>
		public static Settings UnPackObject(List<Dictionary<string, object>> packList)
		{
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> unPackObjList = new Dictionary<int, object>();
				return (Settings)UnPack(packList, 0, unPackObjList);
			}
			return null;
		}

		/// <summary>
		/// Resolves an ID to an object. An ID with any bit set above the low 32 bits is a registry
		/// ID: for example 1L&lt;&lt;32 is looked up in StaticObjects, and a miss returns null. Any
		/// other ID is an index into packList. For example, id 3 reads packList[3], and an index
		/// past the end returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if(id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
				else return null;
			}
			int i = (int)id;
			object findObject;
			if (objList.TryGetValue(i, out findObject)) return findObject;
			if (i < packList.Count)
			{
				Dictionary<string, object> packObj = packList[i];
				Settings obj = new Settings();
				// Stored in the map before its fields are read so that cyclic references back to
				// this index return this same instance.
				objList[i] = obj;
				if (packObj.TryGetValue("Pack_Num", out findObject))
				{
					obj.Pack_Num = Convert.ToInt32(findObject);
				}

				if (packObj.TryGetValue("DifficultyModifiers", out findObject))
				{
					List<object> DifficultyModifiersList = (List<object>)findObject;
					obj.DifficultyModifiers = new List<StringValue>(DifficultyModifiersList.Count);
					foreach (var item in DifficultyModifiersList)
					{
						// Each element is a reference value as produced by Pack, which
						// ClassCreator.UnPack turns back into an object.
						obj.DifficultyModifiers.Add((StringValue)ClassCreator.UnPack(item, packList, objList));
					}

				}

				return obj;
			}
			return null;
		}
		#endregion

		#endregion

		#region BinarySerialization_BODY

		#region SerializeToBinFile
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		#endregion

		#region SerializeToBinFileZip
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		#endregion

		#region SerializeBin
		public byte[] SerializeBin()
		{
			using (GBufferWriter buff = new GBufferWriter())
			{
				SerializeBin(buff);
				return buff.ToArray();
			}
		}
		#endregion

		#region SerializeBinZip
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter buff = new GBufferWriter())
			{
				SerializeBin(buff);
				return Utils.CompressData(buff.ToArray());
			}
		}
		#endregion

		#region SerializeBin
		/// <summary>
		/// Layout: type name, then the item count or -1 for a null list, then one tag per slot. The
		/// tag is -1 for null, -2 plus an Int64 registry ID for a static item, or the item's
		/// HashID. The HashID is followed by the item's own output only the first time this writer
		/// sees that hash.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("Settings");
			if (DifficultyModifiers != null)
			{
				bw.Write(DifficultyModifiers.Count);
				for(int i = 0; i < DifficultyModifiers.Count; i++)
				{
					if (DifficultyModifiers[i] != null)
					{
						if(DifficultyModifiers[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(DifficultyModifiers[i].Static_ObjectID);
							continue;
						}
						int objHash = DifficultyModifiers[i].HashID;
						bw.Write(objHash);
						if (!bw.ContainSavedObject(objHash))
						{
							bw.AddToSaveObject(objHash);
							// A nested item is written with SerializeBin, and DeserializeBin reads
							// a nested body back with DeserializeBin.
							DifficultyModifiers[i].SerializeBin(bw);
						}
					}
					else
					{
						bw.Write(-1);
					}
				}
			}
			else
			{
				bw.Write(-1);
			}
		}
		#endregion

		#region SerializeToBinFileVersionSafe
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		#endregion

		#region SerializeToBinFileVersionSafeZip
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		#endregion

		#region SerializeBinVersionSafe
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter buff = new GBufferWriter())
			{
				SerializeBinVersionSafe(buff);
				return buff.ToArray();
			}
		}
		#endregion

		#region SerializeBinVersionSafeZip
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter buff = new GBufferWriter())
			{
				SerializeBinVersionSafe(buff);
				return Utils.CompressData(buff.ToArray());
			}
		}
		#endregion

		#region SerializeBinVersionSafe
		/// <summary>
		/// Writes the type name, a field count of 1, and the field's numeric hash and name hash.
		/// Next comes a placeholder Int32 and then the same payload as SerializeBin. At the end the
		/// placeholder is patched with the absolute stream position just past the field.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Settings");
			bw.Write(1);
			bw.Write(Utils.GetHash(1618478332058461162, 6806624919212973961));
			bw.Write(Utils.GetHash("DifficultyModifiers", "List<StringValue>"));
			int fieldSizePosition = bw.Position;
			// Holds the field's start for now; it is overwritten below once the end is known.
			bw.Write(fieldSizePosition); // Size of field
			if (DifficultyModifiers != null)
			{
				bw.Write(DifficultyModifiers.Count);
				for (int i = 0; i < DifficultyModifiers.Count; i++)
				{
					if (DifficultyModifiers[i] != null)
					{
						if(DifficultyModifiers[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(DifficultyModifiers[i].Static_ObjectID);
							continue;
						}
						int objHash = DifficultyModifiers[i].HashID;
						bw.Write(objHash);
						if (!bw.ContainSavedObject(objHash))
						{
							bw.AddToSaveObject(objHash);
							DifficultyModifiers[i].SerializeBinVersionSafe(bw);
						}
					}
					else
					{
						bw.Write(-1);
					}
				}
			}
			else
			{
				bw.Write(-1);
			}
			// The patched value is the end position, not a length. DeserializeFieldVersionSafe
			// jumps to it to skip a field it has no reader for.
			int currentPosition = bw.Position;
			bw.Position = fieldSizePosition;
			bw.Write(currentPosition); // Size of field
			bw.Position = currentPosition;
		}
		#endregion

		#region DeserializeFromBinFile
		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}
		#endregion

		#region DeserializeFromBinFileZip
		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		#endregion

		#region DeserializeBin
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}
		#endregion

		#region DeserializeBinZip
		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}
		#endregion

		#region DeserializeBin
		/// <summary>
		/// Reads only the count-and-tags payload. The leading type name written by SerializeBin is
		/// read by the caller, which for nested items is the ReadString before ClassCreator.Create.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int typeTag = 0;
			int count = 0;
			count = br.ReadInt32();
			if (count == -1)
			{
				DifficultyModifiers = null;
			}
			else
			{
				DifficultyModifiers = new List<StringValue>();
				for (int i = 0; i < count; i++)
				{
					typeTag = br.ReadInt32();
					if (typeTag == -1)
					{
						DifficultyModifiers.Add(null);
						continue;
					}
					else if (typeTag == -2)
					{
						long ObjectID = br.ReadInt64();
						if (ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						{
							DifficultyModifiers.Add((StringValue)ClassCreator.StaticObjects[ObjectID]);
						}
						else
						{
							DifficultyModifiers.Add(null);
						}
						continue;
					}
					else if(br.ContainReadObject(typeTag))
					{
						DifficultyModifiers.Add((StringValue)br.GetReadObject(typeTag));
						continue;
					}

					StringValue objDifficultyModifiers = ClassCreator.Create(br.ReadString()) as StringValue;
					if (objDifficultyModifiers != null)
					{
						br.AddToReadObject(typeTag,objDifficultyModifiers);
						objDifficultyModifiers.DeserializeBin(br);
					}
					DifficultyModifiers.Add(objDifficultyModifiers);
				}
			}
		}
		#endregion

		#region DeserializeObject
		public static Settings DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return (Settings)DeserializeObject(br);
			}
		}
		#endregion
		
		#region DeserializeObject
		public static Settings DeserializeObject(GBufferReader br)
		{
			Settings obj = new Settings();
			obj.DeserializeBin(br);
			return obj;
		}
		#endregion

		#region DeserializeBinVersionSafe
		/// <summary>
		/// Reads the field count and dispatches each field. Any exception stops the read and is
		/// reported through Error.AddError; the method then returns false, and fields already read
		/// keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int countFields = br.ReadInt32();
				for (int n = 0; n < countFields; n++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}

		/// <summary>
		/// Each field header holds two hash strings and the end position of the field. The first
		/// string is tried first, then the second, and if neither is known the reader jumps to the
		/// end position. That lets data with unknown fields load without losing alignment.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hash = br.ReadString();
			string hashName = br.ReadString();
			int errorPosition = br.ReadInt32();
			if (ReadField.ContainsKey(hash))
			{
				ReadField[hash](br,this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID Settings." + hashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br,this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName Settings." + hashName + " not found. Goto next field.");
			br.Position = errorPosition; //Go to next field
		}
		#endregion

		#region DeserializeFromBinFileVersionSafeZip
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}
		#endregion

		#region DeserializeFromBinFileVersionSafe
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		#endregion

		#region DeserializeBinVersionSafe
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		#endregion

		#region DeserializeBinVersionSafeZip
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		#endregion

		#region DeserializeObjectVersionSafe
		public static Settings DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return (Settings)DeserializeObjectVersionSafe(br);
			}
		}
		#endregion

		#region DeserializeObjectVersionSafe
		public static Settings DeserializeObjectVersionSafe(GBufferReader br)
		{
			Settings obj = new Settings();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion

		#endregion

		#region FloatWriter_BODY

		#region CalcMaxSize
		/// <summary>
		/// Counts the progress steps that Save(fs, ...) will report, mirroring its writes. That is
		/// one for the object header, two for the list header and Count, and one per static,
		/// repeated or null slot. A first-seen item is counted through its own CalcMaxSize. One
		/// more step covers the list end and one the object end.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (DifficultyModifiers != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int n = 0; n < DifficultyModifiers.Count; n++)
				{
					if (DifficultyModifiers[n] != null)
					{
						if(DifficultyModifiers[n].StringValue_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(DifficultyModifiers[n].GetHashCode()))
						{
							pc.ObjSet.Add(DifficultyModifiers[n].GetHashCode());
							DifficultyModifiers[n].CalcMaxSize(pc);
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
				pc.IncMax(1);
			}

			pc.MaxValue++;
		}
		#endregion

		#region Save
		/// <summary>
		/// Builds the whole output in memory through FileStringSaver and then writes the file in
		/// one call. When a progress object is given, its maximum is computed first.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			byte[] result = null;

			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "Settings", "1775FD3FEA02DCF3", ((uint)GetHashCode()).ToString());
				result = fs.ToArray();
			}

			File.WriteAllBytes(fileName, result);
		}
		#endregion

		#region SaveStr
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			// Unlike Save, this passes the file name to FileStringSaver, which then handles the
			// output itself.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "Settings", "1775FD3FEA02DCF3", ((uint)GetHashCode()).ToString());
			}
		}
		#endregion

		#region Save
		/// <summary>
		/// Writes an 'O' item to open the object, 'P' items for properties and an 'E' item to close
		/// it. A non-empty objID marks a top-level object with class and field IDs; nested items
		/// pass "" and get a short header.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1775FD3FEA02DCF3", FieldID = objID,KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if(DifficultyModifiers != null)
			{
				fs.Write(new FSItem('O') { Name = "DifficultyModifiers" , FieldID = "1675FD77CB02E3EA" , ListType = "List", FieldType = "Class", ClassID = "5E75FD4D0D02DF89", Hash = ((uint)DifficultyModifiers.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = DifficultyModifiers.Count.ToString() });
				for(int n = 0; n < DifficultyModifiers.Count; n++)
				{
					if (DifficultyModifiers[n] != null)
					{
						if(DifficultyModifiers[n].StringValue_ObjectID != 0)
						{
							// A static item is written as a 'P' with its ID only; Load resolves it
							// from StaticObjects.
							fs.Write(new FSItem('P') { Name = "DifficultyModifiers[" + n + "]" , StaticID = DifficultyModifiers[n].StringValue_ObjectID.ToString()});
						}
						else if (!fs.ObjSet.Contains(DifficultyModifiers[n].GetHashCode()))
						{
							fs.ObjSet.Add(DifficultyModifiers[n].GetHashCode());
							DifficultyModifiers[n].Save(fs, "DifficultyModifiers[" + n + "]","", ((uint)DifficultyModifiers[n].GetHashCode()).ToString());
						}
						else
						{
							// An item already written earlier in this save is written as a 'P'
							// carrying only its hash; Load maps the hash back to the earlier
							// instance.
							fs.Write(new FSItem('P') { Name = "DifficultyModifiers[" + n + "]" , Hash = ((uint)DifficultyModifiers[n].GetHashCode()).ToString()});
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "DifficultyModifiers[" + n + "]" , Value = "null"});
					}
				}
				fs.Write(new FSItem('E') {Name = "DifficultyModifiers", FieldID = "1675FD77CB02E3EA" });
			}
			fs.Write(new FSItem('E') {Name = objName, FieldID = objID });
		}
		#endregion

		#region Load
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
			}
		}
		#endregion

		#region LoadStr
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		#endregion

		#region Load
		/// <summary>
		/// Reads items until the 'E' that closes this object and matches fields by FieldID; unknown
		/// fields are read past one item at a time.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E') break;

				string fieldID = item.FieldID;
				if (fieldID == "1675FD77CB02E3EA")
				{
					FSItem itemlist = item;
					if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5E75FD4D0D02DF89" )
					{
						itemlist = sr.Read();
						int count;
						// A Count that does not parse leaves count at 0, so the list ends up
						// empty.
						int.TryParse(itemlist.Value, out count);
						
						// Pre-sized with nulls, so a slot written as "null", or a hash reference
						// that does not resolve, stays null.
						DifficultyModifiers = new List<StringValue>(new StringValue[count]);
						
						for (int i = 0; i < count; i++)
						{
							itemlist = sr.Read();
							if (itemlist.Mode == 'E' && itemlist.FieldID == "1675FD77CB02E3EA") break;
							long staticID = 0;
							uint hash = 0;
							StringValue obj = null;
							if (!string.IsNullOrEmpty(itemlist.StaticID) && itemlist.StaticID != "0")
							{
								long.TryParse(itemlist.StaticID, out staticID);
							}
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							{
								obj = (StringValue)ClassCreator.StaticObjects[staticID];
							}
							else
							{
								if (!string.IsNullOrEmpty(itemlist.Hash) && itemlist.Hash != "0")
								{
									uint.TryParse(itemlist.Hash, out hash);
								}
								if (hash != 0 && sr.Exists(hash))
								{
									obj = (StringValue)sr.Objects[hash];
								}
								else if (itemlist.Mode != 'P')
								{
									obj = new StringValue();
									if (hash != 0)
									{
										// Registered under its hash before loading so that later
										// references to the hash in the file return this instance.
										sr.Objects[hash] = obj;
									}
									obj.Load(sr);
								}
							}
							DifficultyModifiers[i] = obj;
						}
					}
					// Skips ahead to the list's closing 'E' unless it was already read. For
					// example, with Count 0 the last item read is the Count 'P', so this loop
					// consumes the 'E'. The same happens when the list header has a different
					// type.
					if (itemlist.Mode != 'E' || (itemlist.Mode == 'E' && itemlist.FieldID != "1675FD77CB02E3EA"))
					{
						do
						{
							itemlist = sr.Read();
							if (itemlist.Mode == 'E' && itemlist.FieldID == "1675FD77CB02E3EA") break;
						} while (!sr.EndFile);
					}
				}
			}
		}
		#endregion

		#region LoadMod
		/// <summary>
		/// Applies mod text to the existing object. The root is released in the finally block even
		/// when LoadMod throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("Settings");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							LoadMod(item);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only entries with a nonzero StaticObjectID are used. A match on Static_ObjectID in the
		/// current list is updated in place. With no match, a new item is built, added and
		/// registered in StaticObjects and AllStaticObjects under that ID, provided the mod item
		/// has a DifficultyModifiers entry.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem subItem = null;
			subItem = sr.ReadObject("DifficultyModifiers");
			if (subItem != null)
			{
				foreach (var item in subItem.Fields)
				{
					long staticID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{
						staticID = item.Value.ReadInt64("StaticObjectID");
					}
					if (staticID != 0)
					{
						StringValue obj = null;
						foreach (var DifficultyModifiersItem in DifficultyModifiers)
						{
							if (DifficultyModifiersItem.Static_ObjectID == staticID)
							{
								obj = DifficultyModifiersItem;
								break;
							}
						}
						if(obj != null)
						{
							obj.LoadMod(item.Value);
						}
						else if(sr.Exists("DifficultyModifiers"))
						{
							obj = new StringValue();
							obj.LoadMod(item.Value);
							DifficultyModifiers.Add(obj);
							if(item.Value.Exists("StaticObjectID"))
							{
								obj.StringValue_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.StringValue_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.StringValue_ObjectID] = obj;
							}
						}
					}
				}
			}
		}
		#endregion

		#region InitMod
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject("Settings");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							InitMod(item);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		#endregion

		#region InitMod
		/// <summary>
		/// Same matching as LoadMod(ReadItem), but it only updates items already in the list and
		/// never adds new ones.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			ReadItem subItem = null;
			subItem = sr.ReadObject("DifficultyModifiers");
			if (subItem != null)
			{
				foreach (var item in subItem.Fields)
				{
					long staticID = 0;
					if(item.Value.Exists("StaticObjectID"))
					{
						staticID = item.Value.ReadInt64("StaticObjectID");
					}
					if (staticID != 0)
					{
						StringValue obj = null;
						foreach (var DifficultyModifiersItem in DifficultyModifiers)
						{
							if (DifficultyModifiersItem.Static_ObjectID == staticID)
							{
								obj = DifficultyModifiersItem;
								break;
							}
						}
						if(obj != null)
						{
							obj.InitMod(item.Value);
						}
					}
				}
			}
		}
		#endregion

		#endregion

		#region XmlWriter_BODY

		#region Serialize
		public string Serialize(string tag_name)
		{
			tag_name = (tag_name == "") ? "Settings" : tag_name;
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes the ClassID, the list Count, and per slot either ".ObjectID" for a static item or
		/// ".Hash" followed by the item body the first time its hash is seen. A null slot writes
		/// nothing, and Deserialize then leaves that index null.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			tag_name = (tag_name == "") ? "Settings" : tag_name;
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 1690535686098312435);
			if (DifficultyModifiers != null)
			{
				sw.WriteObject("DifficultyModifiers");
				sw.WriteField("Count", DifficultyModifiers.Count);
				for (int n = 0; n < DifficultyModifiers.Count; n++)
				{
					if (DifficultyModifiers[n] != null)
					{
						if(DifficultyModifiers[n].StringValue_ObjectID != 0)
						{
							sw.WriteField("DifficultyModifiers[" + n + "].ObjectID", DifficultyModifiers[n].StringValue_ObjectID);
						}
						else
						{
							sw.WriteField("DifficultyModifiers[" + n + "].Hash", DifficultyModifiers[n].GetHashCode());
							if (!sw.ObjSet.Contains(DifficultyModifiers[n].GetHashCode()))
							{
								DifficultyModifiers[n].Serialize(sw, "DifficultyModifiers[" + n + "]");
								sw.ObjSet.Add(DifficultyModifiers[n].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("DifficultyModifiers");
			}
			sw.WriteEndObject(tag_name);
		}
		#endregion

		#region Deserialize
		/// <summary>
		/// Returns null when there is no root or the tag has no fields. When the ClassID differs,
		/// the result is a new Settings object whose fields have not been read.
		/// </summary>
		static public Settings Deserialize(string data, string tag_name, bool isStatic = false)
		{
			tag_name = (tag_name == "") ? "Settings" : tag_name;
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							Settings obj = new Settings();
							if (item.ReadInt64("ClassID") == 1690535686098312435)
							{
								obj.Deserialize(item, isStatic);
							}
							return obj;
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		#endregion

		#region Deserialize
		/// <summary>
		/// Resets the list first, so a null reader leaves an empty list rather than null.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			DifficultyModifiers = new List<StringValue>();
			if (sr != null)
			{
				int hash;
				long staticID;
				ReadItem subItem;
				
				// The registry ID is taken only when isStatic is set and the key exists. The first
				// object registered under an ID keeps that entry.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					Settings_ObjectID = sr.ReadInt64("StaticObjectID");
					if (Settings_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Settings_ObjectID))
					{
						ClassCreator.AllStaticObjects[Settings_ObjectID] = this;
					}
				}

				subItem = sr.ReadObject("DifficultyModifiers");
				if (subItem != null)
				{
					int countDifficultyModifiers = subItem.ReadInt32("Count");
					// Pre-sized with nulls; an index with an unregistered ObjectID or with no keys
					// at all stays null.
					this.DifficultyModifiers = new List<StringValue>(new StringValue[countDifficultyModifiers]);
					for(int i = 0; i < countDifficultyModifiers; i++)
					{ 
						if (subItem.Exists("DifficultyModifiers[" + i + "].ObjectID"))
						{
							staticID = subItem.ReadInt64("DifficultyModifiers[" + i + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							{
								DifficultyModifiers[i] = (StringValue)ClassCreator.StaticObjects[staticID];
							}
						}
						else if (subItem.Exists("DifficultyModifiers[" + i + "]") || subItem.Exists("DifficultyModifiers[" + i + "].Hash"))
						{
							hash = subItem.ReadInt32("DifficultyModifiers[" + i + "].Hash");
							// A hash already seen by this reader yields the shared instance.
							// Otherwise a new item is read from the nested object and then
							// registered under its hash.
							if (hash != 0 && subItem.StringReader.Exists(hash))
							{
								DifficultyModifiers[i] = (StringValue)subItem.StringReader.Objects[hash];
							}
							else
							{
								DifficultyModifiers[i] = new StringValue();
								ReadItem subSubItem = subItem.ReadObject("DifficultyModifiers[" + i + "]");
								DifficultyModifiers[i].Deserialize(subSubItem, isStatic);
								if (hash != 0)
								{
									subItem.StringReader.Objects[hash] = DifficultyModifiers[i];
								}
							}
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Linear search that returns the Value of the first item whose Key equals the tag's Key,
		/// or 0 when no item matches.
		/// </summary>
		public int GetDifficultyModifier(StringValue tag)
		{
			foreach(StringValue item in DifficultyModifiers)
			{
				if(item.Key == tag.Key)
				{
					return item.Value;
				}
			}
			return 0;
		}

		#endregion
		#region EditorObject

		public string EditorObjectName {
			get;
			set;
		}

		/// <summary>
		/// Read-only view of Settings_ObjectID; Pack uses it to decide whether to emit a registry
		/// reference.
		/// </summary>
		public long Static_ObjectID {
			get {
			return Settings_ObjectID;
			}
		}

		#endregion
	}
}
