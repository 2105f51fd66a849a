/*
 * Holds a weighted reference to a CreatureType (Chance defaults to 100) and converts it to and
 * from several storage forms. These are dictionary packs, a plain binary stream, a field-tagged
 * binary stream that tolerates added or removed fields, a line-item file format through
 * FileStringSaver and FileStringLoader, and a tagged text form through GStringWriter and
 * GStringReader. The binary, line-item and text forms encode Creature in one of three ways:
 * absent, as the ID of a registered static object in ClassCreator, or as an identity key. The
 * first occurrence of a key carries the full nested object and later occurrences repeat only the
 * key. Writers track keys already written and readers map keys to rebuilt objects, so a shared
 * Creature is written once and restored as one shared instance; the file, byte-array and zip
 * overloads only wrap the stream-level methods.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;

namespace LogicEngine
{
	public class CreatureChance : IPackable, IClonable
	{
		/// <summary>
		/// Raised from the parameterless constructor with the new instance; the copy constructor
		/// does not raise it.
		/// </summary>
		public static Action<CreatureChance> OnObjectCreated;

		/// <summary>
		/// Index of this object in the last pack it was added to; meaningful only while Pack_ID
		/// still matches that pack's marker.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Marker of the pack this object was last added to; Pack compares it with the current
		/// marker so the object is not added twice to one pack.
		/// </summary>
		public long Pack_ID;

		public string EditorObjectName { get; set; }
		public CreatureChance PrototypeObject;

		/// <summary>
		/// When nonzero and found in ClassCreator.StaticObjects, Pack emits only a reference token
		/// instead of the fields; Deserialize sets it from StaticObjectID when loading static data.
		/// </summary>
		public long CreatureChance_ObjectID;
		public long Static_ObjectID { get { return CreatureChance_ObjectID; } }

		/// <summary>
		/// Each field reader is stored under both its ID hash and its name-and-type hash, so
		/// DeserializeFieldVersionSafe can match a field by either key.
		/// </summary>
		static private Dictionary<string, DReadCreatureChanceField> ReadField = new Dictionary<string, DReadCreatureChanceField>();
		private delegate void DReadCreatureChanceField(GBufferReader br, CreatureChance obj);

		public CreatureType Creature;

		int hashID = 0;
		/// <summary>
		/// Identity key the binary writers use for back-references. The parameterless constructor
		/// assigns it, but the copy constructor leaves it 0, so this getter assigns a fresh value
		/// on first read.
		/// </summary>
		public int HashID
		{
			get { if (hashID == 0) { Interlocked.Exchange(ref hashID, ClassCreator.NewHash); } return hashID; }
		}


		public int Chance = 100; 
		
		/// <summary>
		/// Registers one reader per serialized field, each lambda stored under two keys so either
		/// the ID hash or the name hash finds it.
		/// </summary>
		static CreatureChance()
		{
			ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(5033923693206665006, 1)] =
			(br, obj) =>
			{
				obj.Chance = br.ReadInt32();
			};
			
			ReadField[Utils.GetHash("Creature", "CreatureType")] = ReadField[Utils.GetHash(5754499650681927756, 1315760028363062114)] =
			(br, obj) =>
			{
				// Same Creature encoding as DeserializeBin: -1 means null, -2 is followed by a
				// static ID, and any other value is a back-reference key.
				int num = 0;
				num = br.ReadInt32();
				if (num == -1) { obj.Creature = null; return; }
				if (num == -2)
				{
					long id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) { obj.Creature = (CreatureType)ClassCreator.StaticObjects[id]; }
					else { obj.Creature = null; }
					return;
				}
				// A key already seen in this stream resolves to the instance rebuilt earlier, so
				// shared creatures stay shared.
				if (br.ContainReadObject(num)) { obj.Creature = (CreatureType)br.GetReadObject(num); return; }
				// First occurrence: the type name precedes the body, and the instance is
				// registered before its body is read so nested references back to it resolve.
				obj.Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
				if (obj.Creature != null)
				{
					br.AddToReadObject(num, obj.Creature);
					obj.Creature.DeserializeBinVersionSafe(br);
				}
			};

		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }
		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) { }

		public CreatureChance() { hashID = ClassCreator.NewHash; if (OnObjectCreated != null) { OnObjectCreated(this); } }
		~CreatureChance() { }

		/// <summary>
		/// Copies Chance and shares the same Creature reference rather than cloning it; a null
		/// source leaves this object unchanged.
		/// </summary>
		public void CopyFrom(CreatureChance obj)
		{
			if (obj == null) { return; }
			this.Chance = obj.Chance;
			this.Creature = obj.Creature;
		}

		public CreatureChance Clone() { return new CreatureChance(this); }
		public object CloneObject() { return new CreatureChance(this); }
		/// <summary>
		/// Copy constructor behind Clone and CloneObject. It does not assign hashID or raise
		/// OnObjectCreated, Creature is shared by reference, and a null source leaves the defaults
		/// with Chance 100.
		/// </summary>
		public CreatureChance(CreatureChance obj)
		{
			if (obj == null) { return; }
			this.Chance = obj.Chance;
			if (obj.Creature != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Creature.Static_ObjectID)) 
				{
					this.Creature = obj.Creature;
				}
				else
				{
					this.Creature = obj.Creature;
				}
			}
			else { this.Creature = null; }
		}

		/// <summary>
		/// Sets Chance to 0, not the default 100, and clears the referenced Creature in place,
		/// which any other holder of that same instance also sees.
		/// </summary>
		public void Clear()
		{
			this.Chance = 0;
			if (this.Creature != null) { this.Creature.Clear(); }
		}

		
		//Пакет объектов, содержит цепочки объектов с указанием типа.
		//Для десериализации используется только тип object. (как тип корневого элемента)
		//тип корневого элемента должен быть указан всегда в стринг форме "CreatureChance#СНОМЕР"
		//нулевой элемент содержит сам указанный объект.
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The tick count is this pack's marker; objects still stamped with a marker from an
			// earlier call are packed again.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		//этот метод добавляет объект в пакет и возвращает его в виде ключевого слова, по которому объект потом можно опознать.
		//objList - список пакетов
		//packID - признак пакета. если у объекта стоит метка пакета и она соотвествует данному значению, то объект не пакуется 
		//а возвращает прошлое значение с его номером в списке объектов.
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string t = this.GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) //если объект статический, то нет смысла паковать статический объект.
			{
				return t + "#" + Static_ObjectID;
			}
			if (Pack_ID == packID) //если у объекта в пакете метка пакета стоит - то вернуть старый объект из пакета.
			{
				return t + "#" + Pack_Num;
			}
			// The entry is added and Pack_ID and Pack_Num are stamped before Creature is packed,
			// so a cycle back to this object returns its token instead of recursing.
			Dictionary<string, object> itemList = new Dictionary<string, object>();
			int num = Global.AddItem<Dictionary<string, object>>(packList, itemList);
			this.Pack_ID = packID;
			this.Pack_Num = num;
			itemList["Pack_Num"] = num;
			itemList["Chance"] = Chance;
			
			if (this.Creature != null) 
			{
				itemList["Creature"] = (this.Creature as IPackable).Pack(packList, packID);
			}
			// Returns a token such as "CreatureChance#3" for entry 3; a parent stores this token
			// as its field value.
			return t + "#" + num;
		}

		//десериализация описанного выше Пакета объекта.
		public static CreatureChance UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Entry 0 is taken as the root; a null or empty list or a null first entry yields
			// null.
			if (packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (CreatureChance)CreatureChance.UnPack(packList, 0, objList);
			}
			return null;
		}

		//десериализация одного объекта из пакета
		//packList - список объектов десериализации.
		//id - индификатор текущего объекта десериализации, номер его в packList.
		//objList - список десериализованных объектов.
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit above the low 32 set is treated as a static object ID; smaller
			// values index packList. An unknown static ID or an index past the end returns null.
			if ((id >> 32) != 0) 
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else 
			{
				int num = (int)id;
				object obj;
				if (objList.TryGetValue(num, out obj)) { return obj; }
				if (num < packList.Count)
				{
					Dictionary<string, object> itemList = packList[num];
					CreatureChance instance = new CreatureChance();
					// Recorded before the fields are read so a reference back to index num
					// resolves to this same instance.
					objList[num] = instance;
					if (itemList.TryGetValue("Pack_Num", out obj)) { instance.Pack_Num = Convert.ToInt32(obj); }
					if (itemList.TryGetValue("Chance", out obj)) { instance.Chance = Convert.ToInt32(obj); }
					// ClassCreator.UnPack turns the stored token back into an object, reusing
					// objList for entries already rebuilt.
					if (itemList.TryGetValue("Creature", out obj)) { instance.Creature = (CreatureType)ClassCreator.UnPack(obj, packList, objList); }
					return instance;
				}
			}
			return null;
		}


		/// <summary>
		/// All file, byte-array and zip variants go through SerializeBin(GBufferWriter); the zip
		/// ones compress the same bytes with Utils.CompressData.
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw); return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw); 
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the type name, Chance, then Creature: -1 for null, -2 and the static ID for a
		/// static creature, otherwise its HashID followed by the full body only the first time this
		/// writer sees that key.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			bw.Write("CreatureChance");
			bw.Write(Chance);
			
			if (Creature == null) { bw.Write(-1); }
			else if (Creature.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Creature.Static_ObjectID); }
			else
			{
				int hc = Creature.HashID;
				bw.Write(hc);
				// The writer's saved set makes repeated or cyclic references write just the key.
				if (!bw.ContainSavedObject(hc))
				{
					bw.AddToSaveObject(hc);
					Creature.SerializeBin(bw);
				}
			}
		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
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
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes the type name, the field count, then each field as ID hash, name hash, an
		/// end-position slot and the value. The slot first receives its own position and is then
		/// overwritten with the position after the value; a slot at 40 with a value ending at 48
		/// ends up holding 48, which lets a reader skip an unknown field.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("CreatureChance");
			// Must equal the number of fields written below, since DeserializeBinVersionSafe reads
			// exactly this many.
			bw.Write(2);
			int pos_fields_in_buffer = 0;
			int len_fields_in_buffer = 0;

			//Chance
			bw.Write(Utils.GetHash(5033923693206665006, 1)); //hashID
			bw.Write(Utils.GetHash("Chance", "int")); //hashName
			pos_fields_in_buffer = bw.Position; bw.Write(pos_fields_in_buffer);
			//Chance
			bw.Write(Chance);
			
			// Back-patches the slot, then returns to the end so the next field is appended after
			// this one.
			len_fields_in_buffer = bw.Position; bw.Position = pos_fields_in_buffer; bw.Write(len_fields_in_buffer); bw.Position = len_fields_in_buffer;

			//Creature
			bw.Write(Utils.GetHash(5754499650681927756, 1315760028363062114)); //hashID
			bw.Write(Utils.GetHash("Creature", "CreatureType")); //hashName
			pos_fields_in_buffer = bw.Position; bw.Write(pos_fields_in_buffer);
			//Creature
			if (this.Creature == null) { bw.Write(-1); }
			else if (Creature.Static_ObjectID != 0) { bw.Write(-2); bw.Write(Creature.Static_ObjectID); }
			else
			{
				int hc = Creature.HashID;
				bw.Write(hc);
				if (!bw.ContainSavedObject(hc))
				{
					bw.AddToSaveObject(hc);
					Creature.SerializeBinVersionSafe(bw);
				}
			}


			len_fields_in_buffer = bw.Position; bw.Position = pos_fields_in_buffer; bw.Write(len_fields_in_buffer); bw.Position = len_fields_in_buffer;

		}



		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName)) { DeserializeBin(File.ReadAllBytes(fileName)); }
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}



		/// <summary>
		/// Starts reading at Chance, so the reader must already be past the type name that
		/// SerializeBin writes first; the Creature branch reads that name itself before
		/// ClassCreator.Create.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int num = 0;
			Chance = br.ReadInt32();
			num = br.ReadInt32();
			if (num == -1) { this.Creature = null; return; }
			// A static reference that is zero or not registered leaves Creature null.
			if (num == -2)
			{
				long id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) { this.Creature = (CreatureType)ClassCreator.StaticObjects[id]; }
				else { this.Creature = null; }
				return;
			}
			if (br.ContainReadObject(num)) { this.Creature = (CreatureType)br.GetReadObject(num); return; }
			this.Creature = ClassCreator.Create(br.ReadString()) as CreatureType;
			if (this.Creature != null)
			{
				br.AddToReadObject(num, this.Creature);
				this.Creature.DeserializeBinVersionSafe(br);
			}
		}

		public static CreatureChance DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}

		public static CreatureChance DeserializeObject(GBufferReader br)
		{
			CreatureChance obj = new CreatureChance();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Returns false when any field read throws; the message goes to Error and fields read
		/// before the failure stay applied.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int cnt = br.ReadInt32();
				for (int i = 0; i < cnt; i++) { DeserializeFieldVersionSafe(br); }
			}
			catch (Exception e) { result = false; Error.AddError(e.Message); }
			return result;
		}

		/// <summary>
		/// Lookup order is ID hash, then name hash, then skipping to posNext, so a field whose ID
		/// hash changed still loads by name, and a field known by neither is logged and passed
		/// over.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int posNext = br.ReadInt32();

			if (ReadField.ContainsKey(hashID)) { ReadField[hashID](br, this); return; }

			Error.AddError("DeserializeBinVersionSafe: HashID CreatureChance." + hashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(hashName)) { ReadField[hashName](br, this); return; }

			Error.AddError("DeserializeBinVersionSafe: HashName CreatureChance." + hashName + " not found. Goto next field.");
			// Jumps to the end position the writer back-patched, keeping the stream aligned for
			// the next field.
			br.Position = posNext;
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName)) 
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName)) 
			{    
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName)); 
			}
		}

		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static CreatureChance DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static CreatureChance DeserializeObjectVersionSafe(GBufferReader br)
		{
			CreatureChance obj = new CreatureChance();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		
		/// <summary>
		/// Counts the items Save writes: one for the start, one for a nonzero Chance, one per
		/// static or repeated Creature, a recursive count for a first-seen Creature, and one for
		/// the end item.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;

			if (Chance != 0) { pc.IncMax(1); }
			if (Creature != null) 
			{ 
				if (Creature.CreatureType_ObjectID != 0) { pc.IncMax(1); }
				else if (!pc.ObjSet.Contains(Creature.GetHashCode())) { pc.ObjSet.Add(Creature.GetHashCode()); Creature.CalcMaxSize(pc); }
				else { pc.IncMax(1); }
			}

			pc.MaxValue++;
		}

		/// <summary>
		/// Counts progress first when a tracker is given, builds the whole output in memory, then
		/// writes the file; SaveStr hands the file name to FileStringSaver instead.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) { CalcMaxSize(prg); }
			Byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				this.Save(fs, "CreatureChance", "47DC16E7EC017524", (((uint)GetHashCode()).ToString()));
				data = fs.ToArray();            
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{ 
			if (prg != null) { CalcMaxSize(prg); }
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				this.Save(fs, "CreatureChance", "47DC16E7EC017524", (((uint)GetHashCode()).ToString()));
			}
		}

		/// <summary>
		/// Writes an 'O' start item, 'P' items for fields, and an 'E' end item that Load stops on.
		/// Creature goes out as a StaticID when CreatureType_ObjectID is nonzero, in full the first
		/// time its GetHashCode enters fs.ObjSet, and afterwards as a 'P' item carrying only that
		/// hash.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") { fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "47DC16E7EC017524", FieldID = objID, KeyValue = key, Hash = objHash }); }
			else
			{ fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash }); }
			
			// Chance is written only when nonzero; a load that finds no Chance item keeps the
			// target's current value.
			if (Chance != 0) { fs.Write(new FSItem('P') { Name = "Chance", FieldType = "Int", FieldID = "45DC16ED9801772E", Value = Chance.ToString() }); }
			
			if (Creature != null) 
			{
				if (Creature.CreatureType_ObjectID != 0) 
				{ fs.Write(new FSItem('P') { Name = "Creature", ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "4FDC16F19301784C", StaticID = Creature.CreatureType_ObjectID.ToString() }); }
				else if (!fs.ObjSet.Contains(Creature.GetHashCode()))
				{
					// Added before the nested save so a reference back to it inside the nested
					// object writes just the hash.
					fs.ObjSet.Add(Creature.GetHashCode());
					Creature.Save(fs, "Creature", "4FDC16F19301784C", (((uint)Creature.GetHashCode()).ToString()));
				}
				else
				{ fs.Write(new FSItem('P') { Name = "Creature", Hash = ((uint)Creature.GetHashCode()).ToString(), ClassID = "124284C64C3CFB62", FieldType = "Class", FieldID = "4FDC16F19301784C" }); }
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName)) 
			{
				using (FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					this.Load(fs);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName)) 
			{                
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					this.Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until this object's 'E' item or the end of input, dispatching on FieldID;
		/// items with other IDs are passed over one by one.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{ 
				FSItem FSI = sr.Read(); if (FSI.Mode == 'E') { return; } 
				switch (FSI.FieldID) 
				{

					//Chance
					case "45DC16ED9801772E": //hashID
					{
						FSItem FSI2 = FSI;
						if (FSI.FieldType == "Int")
						{
							if (FSI2.Mode == 'E' && FSI2.FieldID == "45DC16ED9801772E") { continue; }
							Chance = FSI2.AsInt(); 
						}
						else
						{
							if (FSI2.Mode == 'E' && (FSI2.Mode != 'E' || FSI2.FieldID == "45DC16ED9801772E")) { continue; }
							// A Chance item of an unexpected type is skipped by reading forward to
							// its matching end item.
							do { FSI2 = sr.Read(); if (FSI2.Mode == 'E' && FSI2.FieldID == "45DC16ED9801772E") { break; } }
							while (!sr.EndFile);
						}
					}; break;
					
					//Creature
					case "4FDC16F19301784C": //hashID
					{
						FSItem FSI2 = FSI;
						if (FSI.FieldType == "Class" && FSI.ClassID == "124284C64C3CFB62")
						{                                                    
							if (FSI2.Mode != 'E' || FSI2.FieldID != "4FDC16F19301784C")
							{
								// Resolution order: static ID in ClassCreator.StaticObjects, then
								// a hash this reader already loaded, then, for a full 'O' item, a
								// new CreatureType loaded from the following items. A 'P' item
								// with an unknown hash leaves Creature null.
								long staticID = 0;
								uint tmpHash = 0;
								CreatureType val = null;
								if (!string.IsNullOrEmpty(FSI2.StaticID) && FSI2.StaticID != "0") { long.TryParse(FSI2.StaticID, out staticID); }
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) { val = (CreatureType)(ClassCreator.StaticObjects[staticID]); }
								else
								{
									if (!string.IsNullOrEmpty(FSI2.Hash) && FSI2.Hash != "0") { uint.TryParse(FSI2.Hash, out tmpHash); }
									if (tmpHash != 0 && sr.Exists(tmpHash)) { val = (CreatureType)(sr.Objects[tmpHash]); }
									else if (FSI2.Mode != 'P')
									{
										val = new CreatureType();
										// Registered before its body loads so nested references to
										// the same hash resolve to this instance.
										if (tmpHash != 0) { sr.Objects[tmpHash] = val; }
										val.Load(sr);
									}
								}
								Creature = val;
							}
						}
						else
						{
							// A Creature item of another type or class is skipped up to its
							// matching end item.
							if (FSI2.Mode != 'E' || (FSI2.Mode == 'E' && FSI2.FieldID != "4FDC16F19301784C"))
							{
								do { FSI2 = sr.Read(); if (FSI2.Mode == 'E' && FSI2.FieldID == "4FDC16F19301784C") { break; } }
								while (!sr.EndFile);
							}
						}
					}; break;

				}
			}
		}

		/// <summary>
		/// Parses the text, applies the CreatureChance section as a partial change, and frees the
		/// parsed tree even when applying throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem RI = sr.RootObject.ReadObject("CreatureChance");
					try
					{
						if (RI != null && RI.Fields != null && RI.Fields.Count > 0) { LoadMod(RI); }
						return;
					}
					catch (Exception e) { throw e; }
					finally { sr.RootObject.Free(); }
				}
			}
		}

		/// <summary>
		/// Changes only the fields present. A ValueID replaces Creature with a registered object
		/// from AllStaticObjects, leaving it unchanged if unknown; otherwise nested values are
		/// applied to the current Creature in place, creating one when null, so other holders of
		/// that instance see the change.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			if (sr == null) { return; }
			long staticObjectID = 0;
			ReadItem RDI;
			if (sr.Exists("Chance")) { Chance = sr.ReadInt32("Chance"); }

			if (sr.Exists("Creature")) 
			{
				RDI = sr.ReadObject("Creature");
				if (RDI != null)
				{
					if (RDI.Exists("ValueID")) 
					{
						staticObjectID = RDI.ReadInt64("ValueID");
						if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID)) { this.Creature = (CreatureType)ClassCreator.AllStaticObjects[staticObjectID]; }
					}
					else
					{
						if (Creature == null) { Creature = new CreatureType(); }
						Creature.LoadMod(RDI);
					}
				}
			}
		}

		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem RI = sr.RootObject.ReadObject("CreatureChance");
					try
					{
						if (RI != null && RI.Fields != null && RI.Fields.Count > 0) { InitMod(RI); }
						return;
					}
					catch (Exception e) { throw e; }
					finally { sr.RootObject.Free(); }
				}
			}
		}

		/// <summary>
		/// Resolves only a Creature ValueID against AllStaticObjects; Chance and nested creature
		/// values are not applied here.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) { return; }
			long staticObjectID = 0;
			ReadItem RDI;

			if (sr.Exists("Creature"))
			{
				RDI = sr.ReadObject("Creature");
				if (RDI != null && RDI.Exists("ValueID"))
				{
					staticObjectID = RDI.ReadInt64("ValueID");
					if (staticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjectID)) { this.Creature = (CreatureType)ClassCreator.AllStaticObjects[staticObjectID]; }
				}
			}
		}

		public string Serialize(string tag_name)
		{
			if (tag_name == "") { tag_name = "CreatureChance"; }
			using (GStringWriter sw = new GStringWriter())
			{
				this.Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes a ClassID that Deserialize checks, then Chance, then Creature as an ObjectID, or
		/// as a Hash followed by the nested object the first time this writer sees that hash.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") { tag_name = "CreatureChance"; }
			if (sw == null) { sw = new GStringWriter(); }
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 5178038856922002724);
			
			sw.WriteField("Chance", this.Chance);
			if (Creature != null)
			{
				if (Creature.CreatureType_ObjectID != 0) { sw.WriteField("Creature.ObjectID", this.Creature.CreatureType_ObjectID); }
				else
				{
					sw.WriteField("Creature.Hash", this.Creature.GetHashCode());
					if (!sw.ObjSet.Contains(this.Creature.GetHashCode()))
					{
						this.Creature.Serialize(sw, "Creature");
						sw.ObjSet.Add(this.Creature.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or the tag is missing or empty; when the ClassID
		/// differs it returns a new object with default values rather than null.
		/// </summary>
		public static CreatureChance Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") { tag_name = "CreatureChance"; }
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem RI = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (RI != null && RI.Fields != null && RI.Fields.Count > 0)
						{
							CreatureChance obj = new CreatureChance();
							if (RI.ReadInt64("ClassID") == 5178038856922002724) { obj.Deserialize(RI, isStatic); }
							return obj;
						}
					}
					catch (Exception e) { throw e; }
					finally { sr.RootObject.Free(); }
				}
			}
			return null;
		}

		/// <summary>
		/// Creature is reset first, so an absent or unresolved reference leaves it null. With
		/// isStatic set and a StaticObjectID present, this object registers itself in
		/// AllStaticObjects unless that ID is already taken; Chance is read unconditionally.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.Creature = null;
			if (sr != null)
			{
				int tmpHash = 0;
				long staticObjectID = 0;
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					CreatureChance_ObjectID = sr.ReadInt64("StaticObjectID");
					if (CreatureChance_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CreatureChance_ObjectID)) { ClassCreator.AllStaticObjects[CreatureChance_ObjectID] = this; }
				}
				
				Chance = sr.ReadInt32("Chance");
				if (sr.Exists("Creature.ObjectID"))
				{
					staticObjectID = sr.ReadInt64("Creature.ObjectID");
					// Static creature references are looked up in StaticObjects here, while the
					// static registration above uses AllStaticObjects.
					if (staticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjectID)) { this.Creature = (CreatureType)ClassCreator.StaticObjects[staticObjectID]; }
				}
				else if (sr.Exists("Creature") || sr.Exists("Creature.Hash"))
				{
					// A hash this reader already saw yields the shared instance; otherwise a new
					// creature is built from the nested object and registered under the hash after
					// it is read.
					tmpHash = sr.ReadInt32("Creature.Hash");
					if (tmpHash != 0 && sr.StringReader.Exists(tmpHash)) { this.Creature = (CreatureType)sr.StringReader.Objects[tmpHash]; }
					else
					{
						this.Creature = new CreatureType();
						ReadItem tmpRI = sr.ReadObject("Creature");
						this.Creature.Deserialize(tmpRI, isStatic);
						if (tmpHash != 0) { sr.StringReader.Objects[tmpHash] = this.Creature; }
					}
				}
			}
		}



	}
}
