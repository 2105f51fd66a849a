/*
 * Keeps an ordered list of completed CampaignMap objects and derives from it which maps can be
 * played next. Most of the code converts that list to and from five forms: a pack list of
 * dictionaries, a plain binary stream, a version-tolerant binary stream whose field records carry
 * hashes and end positions, a stream of FSItem records, and a tagged string read back through
 * ReadItem. Maps registered in ClassCreator.StaticObjects are written as their id only. Other maps
 * shared by several entries are written in full once and then referenced by a key (pack number,
 * HashID or GetHashCode), so reading them back yields one shared instance. Each reader consumes
 * records in the order its matching writer produces them.
 */
namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	/// <summary>
	/// Кампания - игровой объект, который хранит список пройденных карт.
	/// </summary>
	public class Campaign : IPackable, IClonable
	{
		/// <summary>
		/// Raised by the parameterless constructor with the new instance. The copy constructor does
		/// not chain to that constructor, so copies do not raise it.
		/// </summary>
		public static System.Action<Campaign> OnObjectCreated;
		
		/// <summary>
		/// Index of this object's dictionary in the pack list from the most recent Pack pass. It
		/// only has meaning while Pack_ID equals that pass's id.
		/// </summary>
		public int Pack_Num;
		
		/// <summary>
		/// Id of the pack pass that last stored this object. When a repeated visit finds a match,
		/// Pack returns a reference instead of packing again, which ends recursion on shared or
		/// cyclic references.
		/// </summary>
		public long Pack_ID;
		
		public Campaign PrototypeObject;
		
		/// <summary>
		/// Binary writers and readers use this as the per-stream key for writing each map body
		/// once. A zero value means no id has been assigned yet.
		/// </summary>
		public int HashID
		{
			get
			{
				// The copy constructor leaves hashID at zero, so copies get their id here on first
				// read. Interlocked.Exchange makes the store itself atomic.
				if(hashID == 0)
				{
					System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}
		
		/// <summary>
		/// CompletedMaps - пройденные карты кампании.
		/// </summary>
		public List<CampaignMap> CompletedMaps = new List<CampaignMap>();
		
		public Campaign()
		{
			// The field initializer has already created the empty CompletedMaps list, so handlers
			// of OnObjectCreated see a usable list.
			hashID = ClassCreator.NewHash;
			if(OnObjectCreated != null)
			{
				OnObjectCreated(this);
			}
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}
		
		~Campaign()
		{
		}

		/// <summary>
		/// Всегда должна быть копия объекта не полная
		/// </summary>
		public void CopyFrom(Campaign obj)
		{
			if(obj == null) return;
			// Assigns the same list reference, so both campaigns share one list and an Add or
			// Clear through either is seen by both.
			CompletedMaps = obj.CompletedMaps;
		}

		/// <summary>
		/// Создать полную копию объекта
		/// </summary>
		public Campaign(Campaign obj)
		{
			// For a null source, CompletedMaps keeps the empty list from its field initializer. In
			// all cases hashID stays zero until HashID is read.
			if(obj == null) return;
				if(obj.CompletedMaps != null)
				{
					CompletedMaps = new List<CampaignMap>();
					for(int i = 0; i < obj.CompletedMaps.Count; i++)
					{
						if(obj.CompletedMaps[i] != null)
						{
							// Maps registered as static objects are shared by reference, and all
							// other maps are copied with CampaignMap's copy constructor. Null
							// entries are kept so that indices line up with the source.
							if(ClassCreator.StaticObjects.ContainsKey(obj.CompletedMaps[i].Static_ObjectID))
								CompletedMaps.Add(obj.CompletedMaps[i]);
							else
								CompletedMaps.Add(new CampaignMap(obj.CompletedMaps[i]));
						}
						else
						{
							CompletedMaps.Add(null);
						}
					}
				}
				else
					CompletedMaps = null;
		}

		/// <summary>
		/// Очистить поля объекта
		/// </summary>
		public void Clear()
		{
			// Empties the existing list in place rather than replacing it, so a list shared
			// through CopyFrom is emptied for both owners.
			if(CompletedMaps != null)
				CompletedMaps.Clear();
		}
		

		/// <summary>
		/// Клонирование объекта
		/// </summary>
		public Campaign Clone()
		{
			// Returns a deep copy that follows the copy constructor's rules for static and null
			// entries.
			return new Campaign(this);
		}
		
		public object CloneObject()
		{
			return new Campaign(this);
		}

		/// <summary>
		/// Упаковать объект в общий список значений
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			var packList = new List<Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each pass a new id. Any object whose Pack_ID is left
			// over from an earlier pass gets packed again.
			var packID = ClassCreator.NewPackID();
			// The root is packed first into an empty list. UnPackObject starts reading at index 0,
			// so it relies on this first call adding the first entry.
			Pack(packList, packID);
			return packList;        
		}

		/// <summary>
		/// Упаковать объект в общий список значений
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			var className = GetType().Name;
			
			// Pack returns a reference string "ClassName#number" rather than the dictionary
			// itself. For static objects the number is the static id, and for others it is the
			// pack index, so a campaign stored at index 3 returns "Campaign#3".
			if(( Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return className+"#"+Static_ObjectID;
			
			// The object was already stored earlier in this same pass, so only a reference to that
			// entry is returned.
			if(Pack_ID == packID)
				return className+"#"+Pack_Num;
				
			var newDic = new Dictionary<string, object>();

			// The entry is reserved and Pack_ID and Pack_Num are stamped before any child is
			// packed. A child that refers back to this campaign therefore gets a reference instead
			// of causing a second copy.
			var id = Global.AddItem(packList, newDic);
			Pack_ID = packID;
			Pack_Num = id;
			
			newDic["Pack_Num"] = id;
			
			// A null list writes no "CompletedMaps" key. UnPack then leaves the new object's empty
			// list in place, so null comes back as empty.
			if(CompletedMaps != null)
			{
				var tempList = new List<object>();
				foreach (CampaignMap item in CompletedMaps)
				{
					// Each element contributes its reference string, so the list holds references
					// resolved later by ClassCreator.UnPack.
					tempList.Add(item.Pack(packList, packID));
				}
			newDic["CompletedMaps"] = tempList;
			}
			return className+"#"+id;
		}

		/// <summary>
		/// Распаковать объект из списка значений
		/// </summary>
		public static Campaign UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Returns null for a null list, an empty list or a null root entry. objCache lives for
			// the whole unpack, so each index is built only once.
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objCache = new Dictionary<int, object>();
				return UnPack(packList, 0, objCache) as Campaign;
			}
			return null;
		}

		/// <summary>
		/// Распаковать объект из списка значений
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// An id with any bit set above the low 32 bits is treated as a static object id and
			// looked up in the registry, and an unknown id gives null. An id such as 5 falls
			// through and is read as pack index 5.
			if((id >> 32) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
				return null;
			}
			int intID = (int)id;
			object obj;
			// A cached index returns the instance built earlier, which keeps shared references and
			// cycles intact.
			if(objList.TryGetValue(intID, out obj))
				return obj;
			//создаем объект
		    if(intID >= packList.Count) return null;

			var oldDic = packList[intID];
			var result = new Campaign();
			// The object is cached before its fields are read, so nested references back to this
			// index resolve to this same instance.
			objList[intID] = result;
					
			if(oldDic.TryGetValue("Pack_Num", out obj))
				result.Pack_Num = Convert.ToInt32(obj);
			
			if(oldDic.TryGetValue("CompletedMaps", out obj))
			{
				var objList2 = (List<object>)obj;
				result.CompletedMaps = new List<CampaignMap>(objList2.Count);
				foreach(var item in objList2)
				{
					// Elements are resolved through the same cache, so a map referenced twice
					// comes back as one instance.
					result.CompletedMaps.Add((CampaignMap)ClassCreator.UnPack(item, packList, objList));
				}
			}
			return result;
		}

		//--------------------------------------------------------

		/// <summary>
		/// Сериализовать объект в BIN-файл
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Сериализовать объект в BIN-файл
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			// The bytes are compressed with Utils.CompressData, so the file must be read back
			// through DeserializeFromBinFileZip.
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Сериализовать объект в массив
		/// </summary>
		public byte[] SerializeBin()
		{
			// A fresh writer per call means its saved-object set starts empty, so each non-static
			// map body is written once per call.
			using(var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				// This method returns raw bytes; SerializeBinZip returns them compressed.
				return bw.ToArray();
			}
		}
		
		/// <summary>
		/// Сериализовать объект в массив
		/// </summary>
		public byte[] SerializeBinZip()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Сериализовать объект в BW
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			// Layout: the name string, then the list count or -1 for a null list. Each element is
			// then written as -1 for null, as -2 followed by a long static id, or as its HashID
			// followed by the map body on its first occurrence only. For example, [A, A, null]
			// with A non-static writes 3, A.HashID, A's body, A.HashID, -1.
			bw.Write("Campaign"); //ObjName
			if(CompletedMaps != null)
			{
				bw.Write(CompletedMaps.Count);
				for(int i = 0; i < CompletedMaps.Count; i++)
				{
					if(CompletedMaps[i] != null)
					{
						// Static maps are written as an id only, and readers resolve that id
						// through ClassCreator.StaticObjects.
						if(CompletedMaps[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(CompletedMaps[i].Static_ObjectID);
						}
						else
						{
							int hashCode = CompletedMaps[i].HashID;
							bw.Write(hashCode);
							if(!bw.ContainSavedObject(hashCode))
							{
								// The hash is recorded before the body is written, so a map that
								// refers back to an object already being written emits only its
								// hash.
								bw.AddToSaveObject(hashCode);
								CompletedMaps[i].SerializeBin(bw);
							}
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

		//---------------------------------

		/// <summary>
		/// Сериализовать объект в BIN-файл
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary>
		/// Сериализовать объект в BIN-файл
		/// </summary>
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary>
		/// Сериализовать объект в массив
		/// </summary>
		public byte[] SerializeBinVersionSafe()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Сериализовать объект в массив
		/// </summary>
		public byte[] SerializeBinVersionSafeZip()
		{
			using(var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сериализовать объект в BW
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Campaign"); //ObjName
			// The version-safe reader takes the int written here as the number of field records
			// that follow, and there is exactly one record.
			bw.Write(1); // версия
			// Each field record holds a hash string qualified by class, a hash string of the
			// field's name and type, an end position, and then the field body. ReadField is keyed
			// by both hashes.
			bw.Write(Utils.GetHash(0x2629DF2BF10255A9, 0x2E29DF12740250A6)); // класс
			
			bw.Write(Utils.GetHash("CompletedMaps", "List<CampaignMap>")); // Поле
			// ss marks an int slot written with a dummy value. It is overwritten below with the
			// position just past the field body.
			int ss = bw.Position;
			bw.Write(ss);
			
			if(CompletedMaps != null)
			{
				bw.Write(CompletedMaps.Count);
				for(int i = 0; i < CompletedMaps.Count; i++)
				{
					if(CompletedMaps[i] != null)
					{
						if(CompletedMaps[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(CompletedMaps[i].Static_ObjectID);
						}
						else
						{
							int hashCode = CompletedMaps[i].HashID;
							bw.Write(hashCode);
							if(!bw.ContainSavedObject(hashCode))
							{
								bw.AddToSaveObject(hashCode);
								// Nested maps are written in their own version-safe format,
								// matching the reader in ReadField.
								CompletedMaps[i].SerializeBinVersionSafe(bw);
							}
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
				
				// The slot at ss is back-patched with the end position, and then the writer
				// returns to the end so later writes append. If the slot sits at 40 and the body
				// ends at 120, the slot holds 120, and a reader that does not know the field jumps
				// straight to 120.
				int ss2 = bw.Position;
				bw.Position = ss;
				bw.Write(ss2);
				bw.Position = ss2;
		}
		
		private delegate void DReadCampaignField(GBufferReader br, Campaign obj);
		
		/// <summary>
		/// Static table, shared by all instances and filled once in the static constructor, that
		/// maps field hash strings to reader delegates.
		/// </summary>
		private static Dictionary<string, DReadCampaignField> ReadField;
		
		static Campaign()
		{
			ReadField = new Dictionary<string, DReadCampaignField>();
			// One delegate is registered under both hashes of the field, so a record can be
			// matched by either of its two keys.
			ReadField[Utils.GetHash("CompletedMaps", "List<CampaignMap>")] = ReadField[Utils.GetHash(0x2629DF2BF10255A9, 0x2E29DF12740250A6)] = (GBufferReader br, Campaign obj) => 
			{
				int id;
				int count = 0;
				count = br.ReadInt32();
				// A count of -1 restores a null list, as the writer produces for a null
				// CompletedMaps.
				if(count == -1)
				{
					obj.CompletedMaps = null;
				}
				else
				{
					obj.CompletedMaps = new List<CampaignMap>();
					for(int i = 0; i < count; i++)
					{
						id = br.ReadInt32();
						if(id == -1)
						{
							obj.CompletedMaps.Add(null);
						}
						else if(id == -2)
						{
							long staticID = br.ReadInt64();
							if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							{
								obj.CompletedMaps.Add((CampaignMap)ClassCreator.StaticObjects[staticID]);
							}
							else
							{
								obj.CompletedMaps.Add(null);
							}
						}
						else if(br.ContainReadObject(id))
						{
							obj.CompletedMaps.Add((CampaignMap)br.GetReadObject(id));
						}
						else
						{
							// On a first occurrence a type name string is read and the object is
							// built through ClassCreator.Create. If the result is not a
							// CampaignMap, the entry becomes null and no body is read.
							var tempObj = ClassCreator.Create(br.ReadString()) as CampaignMap;
							if(tempObj != null)
							{
								// The new map is registered before its body is read, so references
								// back to this id inside the body resolve to it.
								br.AddToReadObject(id, tempObj);
								tempObj.DeserializeBinVersionSafe(br);
							}
							obj.CompletedMaps.Add(tempObj);
						}
					}
				}
			};
		}

		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file leaves the object unchanged.
			if(System.IO.File.Exists(fileName))
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public void DeserializeBinZip(byte[] data)
		{
			using(var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализовать объект из BW
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int id = 0;
			int count = 0;
			// Reads the list encoding starting at the count. -1 means a null list, and for
			// elements -1 means null, -2 means a long static id follows, and any other value is a
			// hash id.
			count = br.ReadInt32();
			if(count == -1)
			{
				CompletedMaps = null;
			}
			else
			{
				CompletedMaps = new List<CampaignMap>();
				for(int i = 0; i < count; i++)
				{
					id = br.ReadInt32();
					if(id == -1)
					{
						CompletedMaps.Add(null);
					}
					else if(id == -2)
					{
						long staticID = br.ReadInt64();
						// A zero or unregistered static id gives a null entry rather than an
						// error.
						if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
						{
							CompletedMaps.Add((CampaignMap)ClassCreator.StaticObjects[staticID]);
						}
						else
						{
							CompletedMaps.Add(null);
						}
					}
					else if(br.ContainReadObject(id))
					{
						CompletedMaps.Add((CampaignMap)br.GetReadObject(id));
					}
					else
					{
						// The new map is registered under its id before its body is read, so later
						// and nested references to that id reuse it.
						var tempObj = ClassCreator.Create(br.ReadString()) as CampaignMap;
						if(tempObj != null)
						{
							br.AddToReadObject(id, tempObj);
							tempObj.DeserializeBinVersionSafe(br);
						}
						CompletedMaps.Add(tempObj);
					}
				}
			}
		}

		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public static Campaign DeserializeObject(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				return DeserializeObject(br);
			}
		}
		
		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public static Campaign DeserializeObject(GBufferReader br)
		{
			// The new instance raises OnObjectCreated before it is filled.
			var tempObj = new Campaign();
			tempObj.DeserializeBin(br);
			return tempObj;
		}

		/// <summary>
		/// Десериализовать объект из BW
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Any exception while reading fields is logged through Error.AddError and reported as
			// false. Fields read before the failure keep their new values.
			bool sucsess = true;
			try
			{
			int count = br.ReadInt32();
			
				for(int i = 0; i < count; i++)
				{
					// поле
					DeserializeFieldVersionSafe(br);
				}
		}catch(System.Exception ex)
		{
			sucsess = false;
			Error.AddError(ex.Message, "");
		}
			return sucsess;
		}
		
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// Each record header gives two lookup keys and the end position of the record's body.
			// If neither key is known, the reader jumps to that position so the records that
			// follow can still be read.
			string hashName = br.ReadString();
			string nextHashName = br.ReadString();
			int position = br.ReadInt32();			
			if(ReadField.ContainsKey(hashName))
			{
				ReadField[hashName].Invoke(br, this);
				return;
			}
			else
			{
				// The first key missed, so the failure is logged and the second key is tried.
				Error.AddError("DeserializeBinVersionSafe: HashID Campaign."+nextHashName+" not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(nextHashName))
				{
					ReadField[nextHashName].Invoke(br, this);
					return;
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Campaign."+nextHashName+" not found. Goto next field.", "");
					br.Position = position;
				}
			}
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(System.IO.File.Exists(fileName))
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(var br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public static Campaign DeserializeObjectVersionSafe(byte[] data)
		{
			using(var br = new GBufferReader(data, 0))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public static Campaign DeserializeObjectVersionSafe(GBufferReader br)
		{
			var tempObj = new Campaign();
			tempObj.DeserializeBinVersionSafe(br);
			return tempObj;
		}

		

		//----------------------------------

		/// <summary>
		/// Размер объекта при сериализации
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			// Adds to pc.MaxValue the number of records Save will write, for progress reporting:
			// one for the object start and one for its end. A non-null list adds one for its
			// header, one for Count, one per element and one for its end.
			++pc.MaxValue;
			if(CompletedMaps != null)
			{
				pc.IncMax(1); // свойство
				pc.IncMax(1);  // размер
				
				for(int i = 0; i < CompletedMaps.Count; i++)
				{
					if(CompletedMaps[i] != null)
					{
						// элемент
						if(CompletedMaps[i].CampaignMap_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else if(!pc.ObjSet.Contains(CompletedMaps[i].GetHashCode()))
						{
							pc.ObjSet.Add(CompletedMaps[i].GetHashCode());
							CompletedMaps[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						// элемент
						pc.IncMax(1);
					}
				}
				pc.IncMax(1); // конечный элемент
			}
			++pc.MaxValue;
		}

		public void Save(string fileName, ProgressCalc prg = null)
		{
			// Counting runs before writing so the progress maximum is known from the start.
			if(prg != null)
				CalcMaxSize(prg);
			
			byte[] data = null;
			using(FileStringSaver fw = new FileStringSaver(prg))
			{
				// The whole record stream is built in memory and written to the file in one call
				// afterward.
				Save(fw, "Campaign", "1E29DEFBB5024A51", ((uint)GetHashCode()).ToString(), "");
				data = fw.ToArray();
			}
			
			System.IO.File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// сохранение данных в строковый файл
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
			
			// This saver is opened on the file name itself, unlike Save, which writes the buffer
			// out after building it.
			using(FileStringSaver fw = new FileStringSaver(fileName, prg))
			{
				Save(fw, "Campaign", "1E29DEFBB5024A51", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Сериализовать объект в FileStringSaver.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// объект
			if(objID != "")
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "1E29DEFBB5024A51", FieldID = objID, 
					KeyValue = key, Hash = objHash});
			else
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});

			// Writes a list header record, a Count record, one record or nested object per
			// element, and then a list end record. A null list writes none of these, so Load
			// leaves CompletedMaps unchanged.
			if(this.CompletedMaps != null)
			{
				// свойство
				fs.Write(new FSItem('O'){Name = "CompletedMaps", FieldID = "2629DF2BF10255A9", ListType = "List", FieldType = "Class", ClassID = "2E29DF12740250A6", 
				Hash = ((uint)CompletedMaps.GetHashCode()).ToString()});
				
				// элемент
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = CompletedMaps.Count.ToString()});
				
				for(int i = 0; i < this.CompletedMaps.Count; i++)
				{
					// элемент
					if(CompletedMaps[i] != null)
					{
						if(CompletedMaps[i].CampaignMap_ObjectID != 0)
						{
							// Static maps are written as a StaticID record only, and Load resolves
							// them through ClassCreator.StaticObjects.
							fs.Write(new FSItem('P'){Name = "CompletedMaps["+i+"]", StaticID = CompletedMaps[i].CampaignMap_ObjectID.ToString()});
						}
						else if(!fs.ObjSet.Contains(CompletedMaps[i].GetHashCode()))
						{
							// The hash is recorded before the nested Save, so the body appears
							// inline on the first occurrence only. Later occurrences write just
							// the Hash.
							fs.ObjSet.Add(CompletedMaps[i].GetHashCode());
							CompletedMaps[i].Save(fs, "CompletedMaps["+i+"]", "", ((uint)CompletedMaps[i].GetHashCode()).ToString(), "");
						}
						else
						{
							fs.Write(new FSItem('P'){Name = "CompletedMaps["+i+"]", Hash = ((uint)CompletedMaps[i].GetHashCode()).ToString()});
						}
					}
					else
					{
						// A null entry is a 'P' record with no static id and no hash, which Load
						// turns back into a null slot.
						fs.Write(new FSItem('P'){Name = "CompletedMaps["+i+"]", Value = "null"});
					}
				}
				
				// конечный элемент
				fs.Write(new FSItem('E'){Name = "CompletedMaps", FieldID = "2629DF2BF10255A9"});
			}

			// конечный элемент
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(FileStringLoader fr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(fr);
				}
			}
		}
		
		/// <summary>
		/// Десериализовать объект из файла
		/// </summary>
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(FileStringLoader fr = new FileStringLoader(fileName, prg))
				{
					Load(fr);
				}
			}
		}

		/// <summary>
		/// Десериализовать объект из массива
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			// Reads records until this object's end record or the end of the input. Records whose
			// FieldID does not match are skipped one at a time.
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();
				// конечный элемент
				if(item.Mode == 'E') break;
				
				var fieldID = item.FieldID;
				//--- CompletedMaps
				if(fieldID == "2629DF2BF10255A9")
				{
					// If the list, type or class marker does not match, nothing is read here, and
					// the scan below skips to the list's end record.
					if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "2E29DF12740250A6") // читаем объект
					{
					item = sr.Read(); // количество
					int count;
					// A count that fails to parse becomes 0.
					int.TryParse(item.Value, out count);
					// The list is pre-sized with nulls so elements are stored by index, and slots
					// not reached because the list ended early stay null.
					this.CompletedMaps = new List<CampaignMap>(new CampaignMap[count]);
					
					for(int i = 0; i < count; i++)
					{
						item = sr.Read();
						// конечный элемент
						if(item.Mode == 'E' && item.FieldID == "2629DF2BF10255A9") break;
						
						long staticObjID = 0;
						uint tempHashCode = 0;
						CampaignMap tempObj = null;
						
						// если это StaticObject
						if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
						{
							long.TryParse(item.StaticID, out staticObjID);
						}
						// A registered static id wins. An unknown static id falls through to the
						// hash lookup.
						if(staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))
						{
							// static объект
							tempObj = (CampaignMap)ClassCreator.StaticObjects[staticObjID];
						}
						else
						{
							if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
							{
								uint.TryParse(item.Hash, out tempHashCode);
							}
							// A hash already loaded in this reader yields the shared instance.
							if(tempHashCode != 0 && sr.Exists(tempHashCode))
							{
								// object
								tempObj = (CampaignMap)sr.Objects[tempHashCode];
							}
							else
							{
								// в item - лежит значение поля
								if(item.Mode != 'P')
								{
									// Only a non-'P' record, the header of an inline body, creates
									// a new map, so a 'P' record with an unknown hash leaves the
									// slot null. The map is registered under its hash before Load,
									// so back-references inside it resolve.
									tempObj = new LogicEngine.CampaignMap();
									if(tempHashCode != 0)
										sr.Objects[tempHashCode] = tempObj;
									tempObj.Load(sr);
								}
							}
						}
						//----------------
						this.CompletedMaps[i] = tempObj;
					}
					}
					// Unless the last record read was this list's end record, records are read
					// until that end record, so the outer loop resumes after the list.
					if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2629DF2BF10255A9"))
					{
						// ищем конечный элемент
						do
						{
							item = sr.Read();
							if(item.Mode == 'E' && item.FieldID == "2629DF2BF10255A9")
								break;
						}
						while(!sr.EndFile);
					}
				}
			}
		}
		
		/// <summary>
		/// LoadMod - загружает структуру. Заполняет существующие поля по HashID если поле List - то длина внутреннего списка не меняется
		/// </summary>
		public void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					// Only a non-empty "Campaign" object is applied, and the parsed root is freed
					// in the finally block whether or not applying it throws.
					var loadItem = sr.RootObject.ReadObject("Campaign");
					try
					{
						if(loadItem != null && loadItem.Fields != null && loadItem.Fields.Count > 0)
							LoadMod(loadItem);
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
		/// LoadMod - загружает структуру. Заполняет существующие поля по HashID
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			// Merges entries into the existing list by static id. An entry with a nonzero
			// StaticObjectID updates the map in CompletedMaps that has the same Static_ObjectID,
			// otherwise a new map is built and appended. Entries without a static id are ignored.
			if(sr == null) return;
			ReadItem tempLoadItem = null;
			//--- CompletedMaps // List<CampaignMap>
			tempLoadItem = sr.ReadObject("CompletedMaps");
			if(tempLoadItem != null)
			{
				foreach(var tempReadItem in tempLoadItem.Fields)
				{
					long staticID = 0;
					if(tempReadItem.Value.Exists("StaticObjectID"))
					{
						staticID = tempReadItem.Value.ReadInt64("StaticObjectID");
					}
					if(staticID != 0)
					{
						// поиск объекта c static объекта в списке
						LogicEngine.CampaignMap tempObj = null;
						foreach(var item in CompletedMaps)
						{
							if(item.Static_ObjectID == staticID)
							{
								tempObj = item;
								break;
							}
						}
						
						if(tempObj != null)
						{
							// объект есть в списке
							tempObj.LoadMod(tempReadItem.Value);
						}
						else
						{
							// объекта нет в списке - создаем новый и добавляем в список
							if(sr.Exists("CompletedMaps"))
							{
								tempObj = new LogicEngine.CampaignMap();
								tempObj.LoadMod(tempReadItem.Value);
								CompletedMaps.Add(tempObj);
								
								if(tempReadItem.Value.Exists("StaticObjectID"))
								{
									// The new map takes the entry's static id and is registered
									// under it in both static registries, so later lookups by that
									// id find it.
									tempObj.CampaignMap_ObjectID = tempReadItem.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tempObj.CampaignMap_ObjectID] = tempObj;
									ClassCreator.AllStaticObjects[tempObj.CampaignMap_ObjectID] = tempObj;
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// InitMod - загружает структуру. Привязывает static объекты к переменным из состава объекта описанных в файле
		/// </summary>
		public void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var loadItem = sr.RootObject.ReadObject("Campaign");
					try
					{
						if(loadItem != null && loadItem.Fields != null && loadItem.Fields.Count > 0)
							InitMod(loadItem);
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
		/// InitMod - загружает структуру. Привязывает static объекты к переменным из состава объекта описанных в файле
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			// Like LoadMod it matches entries to existing maps by static id, but it only updates
			// maps already in the list and never adds new ones.
			if(sr == null) return;
			ReadItem tempLoadItem = null;
			//--- CompletedMaps // List<CampaignMap>
			tempLoadItem = sr.ReadObject("CompletedMaps");
			if(tempLoadItem != null)
			{
				foreach(var tempReadItem in tempLoadItem.Fields)
				{
					long staticID = 0;
					if(tempReadItem.Value.Exists("StaticObjectID"))
					{
						staticID = tempReadItem.Value.ReadInt64("StaticObjectID");
					}
					if(staticID != 0)
					{
						// поиск объекта c static объекта в списке
						LogicEngine.CampaignMap tempObj = null;
						foreach(var item in CompletedMaps)
						{
							if(item.Static_ObjectID == staticID)
							{
								tempObj = item;
								break;
							}
						}
						
						if(tempObj != null)
						{
							// объект есть в списке
							tempObj.InitMod(tempReadItem.Value);
						}
					}
				}
			}
		}
		
		// временное свойство
		private int hashID;
		
		/// <summary>
		/// EditorObjectName - имя объекта из редактора UI.
		/// </summary>
		public string EditorObjectName { get; set; }
		/// <summary>
		/// Static_ObjectID - Вернуть ObjectID объекта
		/// </summary>
		public long Static_ObjectID
		{ 
			get
			{
				// A nonzero value marks a static object. Pack writes such an object as a reference
				// only when the id is also in ClassCreator.StaticObjects.
				return Campaign_ObjectID;
			}
		}
		
		/// <summary>
		/// Campaign_ObjectID - ID static объекта, 0 - объект без ID
		/// </summary>
		public long Campaign_ObjectID; 
		
		/// <summary>
		/// Serialize - Сериализация объекта. Необходима для сохранения подправленных полей для static
		/// объекта. tag_name - имя тега.
		/// </summary>
		public string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "Campaign";
			using(var sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		/// <summary>
		/// Serialize - Сериализация объекта. Необходима для сохранения подправленных полей для static
		/// объекта. tag_name - имя тега.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "Campaign";
			if(sw == null) sw = new GStringWriter();
			
			sw.WriteObject(tag_name); // объект "Campaign"
			
			// Deserialize(string) reads ClassID back and only fills the object when it equals the
			// constant it expects.
			sw.WriteField("ClassID", 2173513467837958737);
			
			if(CompletedMaps != null)
			{
				sw.WriteObject("CompletedMaps"); // объект
				
				sw.WriteField("Count", CompletedMaps.Count); // количество
				
				for(int i = 0; i < CompletedMaps.Count; i++)
				{
					if(CompletedMaps[i] != null)
					{
						// Static maps are written as an ObjectID field only.
						if(CompletedMaps[i].CampaignMap_ObjectID != 0)
							sw.WriteField("CompletedMaps["+ i + "].ObjectID", CompletedMaps[i].CampaignMap_ObjectID);
						else
						{
							// Non-static maps always get a Hash field, but their body is written
							// only on first occurrence, as tracked by sw.ObjSet. Null entries
							// write nothing, and Deserialize leaves those slots null.
							sw.WriteField("CompletedMaps["+ i + "].Hash", CompletedMaps[i].GetHashCode());
							if(!sw.ObjSet.Contains(CompletedMaps[i].GetHashCode()))
							{
								CompletedMaps[i].Serialize(sw, "CompletedMaps["+ i + "]");
								sw.ObjSet.Add(CompletedMaps[i].GetHashCode());
							}
						}
					}
				}
					sw.WriteEndObject("CompletedMaps"); // конец объекта
			}
			sw.WriteEndObject(tag_name); // конец объекта "Campaign"
		}
		
		/// <summary>
		/// Deserialize - объект типа Campaign. tag_name - имя тега.
		/// </summary>
		public static Campaign Deserialize(string data, string tag_name, bool isStatic = false)
		{
			// Returns null when there is no root, the tag is missing or it has no fields. A
			// ClassID mismatch still returns a new Campaign that holds only its empty list.
			if(tag_name == "") tag_name = "Campaign";
			using (GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var loadItem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if(loadItem != null && loadItem.Fields != null && loadItem.Fields.Count > 0)
						{
							// если не совпадают ClassID - выходим - это не тот объект
							Campaign tempObj = new Campaign();
							if(loadItem.ReadInt64("ClassID") == 0x1E29DEFBB5024A51)
								tempObj.Deserialize(loadItem, isStatic);
							return tempObj;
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
		/// Deserialize - Десериализация объекта.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// The list is reset first, so a null sr leaves an empty list rather than the previous
			// contents.
			CompletedMaps = new List<CampaignMap>();
			if(sr != null)
			{
				int tempHashcode = 0;
				long tempObjectID = 0;
				
				ReadItem itemObj = null;
				
				// читается только свойство static_ObjectID - остальные свойства не читаются если установлен флаг isStatic!
				// если объект не static- тогда поля читаются полностью
				if(sr.Exists("StaticObjectID") && isStatic)
				{
					// The first registration of an id in AllStaticObjects is kept, and later
					// objects with the same id do not replace it. The CompletedMaps section below
					// runs whatever isStatic is.
					Campaign_ObjectID = sr.ReadInt64("StaticObjectID");
					
					if(Campaign_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Campaign_ObjectID))
						ClassCreator.AllStaticObjects[Campaign_ObjectID] = this;
				}
				
				//--- CompletedMaps // List<CampaignMap>
				itemObj = sr.ReadObject("CompletedMaps");
				if(itemObj != null)
				{
					int count = itemObj.ReadInt32("Count");
					// The list is pre-sized with nulls, so missing or unresolved indices stay
					// null.
					CompletedMaps = new List<CampaignMap>(new CampaignMap[count]);
					for(int i = 0; i < count; i++)
					{
						if(itemObj.Exists("CompletedMaps["+i+"].ObjectID"))
						{
							tempObjectID = itemObj.ReadInt64("CompletedMaps["+i+"].ObjectID");
							if(tempObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tempObjectID))
							{
								// static объект
								CompletedMaps[i] = (CampaignMap)ClassCreator.StaticObjects[tempObjectID];
							}
						}
						else if(
							itemObj.Exists("CompletedMaps["+i+"]")// это может быть объект без ID
							|| itemObj.Exists("CompletedMaps["+i+"].Hash")
							)
						{
							// The hash lookup goes through itemObj.StringReader.Objects, which is
							// shared across the whole read, so a map seen again resolves to one
							// instance.
							tempHashcode = itemObj.ReadInt32("CompletedMaps["+i+"].Hash");
							if(tempHashcode != 0 && itemObj.StringReader.Exists(tempHashcode))
							{
								// object
								CompletedMaps[i] = (CampaignMap)itemObj.StringReader.Objects[tempHashcode];
							}
							else
							{
								CompletedMaps[i] = new CampaignMap();
								ReadItem subReadItem = itemObj.ReadObject("CompletedMaps["+i+"]");
								CompletedMaps[i].Deserialize(subReadItem, isStatic);
								// The new map is registered after it has been filled, so later
								// entries with the same hash reuse it.
								if(tempHashcode != 0)
									itemObj.StringReader.Objects[tempHashcode] = CompletedMaps[i];
							}
						}
					}
				}
			} // if(sr != null)
		}
		
		/// <summary>
		/// GetAvailableMaps - Свойство которое возвращает список карт.
		/// </summary>
		public List<CampaignMap> GetAvailableMaps
		{
			get
			{
				// With no completed maps, or a null last entry, only Chapter1 is offered.
				// Otherwise the result joins every completed map's UnlockedMaps in completion
				// order, keeping duplicates and without removing completed maps. For example,
				// completed [A, B] with A unlocking [B, C] and B unlocking [D] gives [B, C, D].
				if (GetLastMapComplete() == null)
					return new List<CampaignMap> {GameData.CampaignMaps_Obj.Chapter1};
				
				return CompletedMaps.SelectMany(map => map.UnlockedMaps).ToList();
			}
		}

		public bool IsComplete(CampaignMap map)
		{
			// List.Contains decides membership through the map's Equals.
			return CompletedMaps.Contains(map);
		}

		public CampaignMap GetLastMapComplete()
		{
			if (CompletedMaps.Count == 0)
				return null;

			// Maps are appended as they are completed, so the last element is the most recent one.
			return CompletedMaps[CompletedMaps.Count - 1];
		}

		public void CompletedMap(CampaignMap map)
		{
			// There is no duplicate check, so completing a map twice lists it twice and
			// GetAvailableMaps repeats its unlocks.
			CompletedMaps.Add(map);
		}
	}
}
