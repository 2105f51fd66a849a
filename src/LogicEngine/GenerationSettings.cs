using System;
using System.IO;
using System.Collections.Generic;

namespace LogicEngine
{
	/// <summary>
	/// Placement rules for one kind of map object. Besides field copying, it handles four storage
	/// forms: pack lists, binary (plain and field-tagged), tagged text files, and string trees.
	/// Asset and Protection are held by reference. Each form writes a shared or static reference
	/// once and refers back to it afterwards.
	/// </summary>
	public class GenerationSettings : IPackable, IClonable
	{
		/// <summary>
		/// Raised from the parameterless constructor for every new instance, including those made
		/// during unpacking and loading, before any field is filled.
		/// </summary>
		public static Action<GenerationSettings> OnObjectCreated;
		/// <summary>
		/// Index of this object in the last pack list it was written to. It is only meaningful
		/// while Pack_ID equals that pass's packID.
		/// </summary>
		public int Pack_Num = 0;
		/// <summary>
		/// Stamp of the last pack pass that wrote this object. A matching stamp makes Pack return a
		/// back reference instead of a second copy.
		/// </summary>
		public long Pack_ID = 0;
		public GenerationSettings PrototypeObject = null;
		/// <summary>
		/// Nonzero only for objects deserialized with isStatic and a StaticObjectID field. Pack and
		/// the binary writers of containing objects then refer to it by this id.
		/// </summary>
		public long GenerationSettings_ObjectID = 0;
		public Asset Asset;
		public int Density;
		public int MinValue;
		public int MaxValue;
		public int MinDifficulty;
		public int MaxDifficulty;
		public ComplexSpawnRuleList Protection;
		public string EditorObjectName { get; set; } = null;
		public long Static_ObjectID => GenerationSettings_ObjectID;
		private delegate void DReadGenerationSettingsField(GBufferReader br, GenerationSettings obj);
		/// <summary>
		/// Field readers for the version-safe binary form. Each is registered under two keys, the
		/// key hash and the name hash, so a field still loads when only one of the two written
		/// strings matches.
		/// </summary>
		static Dictionary<string, DReadGenerationSettingsField> ReadField = new Dictionary<string, DReadGenerationSettingsField>();
		static GenerationSettings()
		{
			// The reader expects the same reference encoding that SerializeBin writes. -1 means
			// null. -2 means an Int64 static id follows. Any other value is a per-stream object
			// number, followed by a class name and body only the first time it appears.
			ReadField[Utils.GetHash("Asset", "Asset")] = ReadField[Utils.GetHash(8588826975282531494, 7313750817654571989)] = (GBufferReader br, GenerationSettings obj) =>
			{
				int type = 0;
				type = br.ReadInt32();
				if (type == -1) obj.Asset = null;
				else if (type == -2)
				{
					long objectID = br.ReadInt64();
					// A static id that is zero or not registered loads as null rather than
					// failing.
					if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) obj.Asset = (Asset)ClassCreator.StaticObjects[objectID];
					else obj.Asset = null;
				}
				else if (br.ContainReadObject(type)) obj.Asset = (Asset)br.GetReadObject(type);
				else
				{
					// The class name is read only for an object number the reader has not seen. A
					// name ClassCreator cannot turn into an Asset leaves the field null, and the
					// body is not consumed.
					obj.Asset = ClassCreator.Create(br.ReadString()) as Asset;
					if (obj.Asset != null)
					{
						// Registered before its body is read, so a nested back reference to the
						// same number resolves to this instance instead of creating another.
						br.AddToReadObject(type, obj.Asset);
						obj.Asset.DeserializeBinVersionSafe(br);
					}
				}
			};
			ReadField[Utils.GetHash("Density", "int")] = ReadField[Utils.GetHash(6859444828934116766, 1)] = (GBufferReader br, GenerationSettings obj) =>
			{
				obj.Density = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MinValue", "int")] = ReadField[Utils.GetHash(2247758831193036528, 1)] = (GBufferReader br, GenerationSettings obj) =>
			{
				obj.MinValue = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxValue", "int")] = ReadField[Utils.GetHash(1094837352154667074, 1)] = (GBufferReader br, GenerationSettings obj) =>
			{
				obj.MaxValue = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MinDifficulty", "int")] = ReadField[Utils.GetHash(5728424274981682233, 1)] = (GBufferReader br, GenerationSettings obj) =>
			{
				obj.MinDifficulty = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxDifficulty", "int")] = ReadField[Utils.GetHash(3422581288450784771, 1)] = (GBufferReader br, GenerationSettings obj) =>
			{
				obj.MaxDifficulty = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Protection", "ComplexSpawnRuleList")] = ReadField[Utils.GetHash(2219863804249135623, 7984120744353948090)] = (GBufferReader br, GenerationSettings obj) =>
			{
				// Same encoding as Asset: -1 null, -2 static id, otherwise an object number whose
				// body follows only on first use.
				int type = 0;
				type = br.ReadInt32();
				if (type == -1) obj.Protection = null;
				else if (type == -2)
				{
					long objectID = br.ReadInt64();
					if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) obj.Protection = (ComplexSpawnRuleList)ClassCreator.StaticObjects[objectID];
					else obj.Protection = null;
				}
				else if (br.ContainReadObject(type)) obj.Protection = (ComplexSpawnRuleList)br.GetReadObject(type);
				else
				{
					obj.Protection = ClassCreator.Create(br.ReadString()) as ComplexSpawnRuleList;
					if (obj.Protection != null)
					{
						br.AddToReadObject(type, obj.Protection);
						obj.Protection.DeserializeBinVersionSafe(br);
					}
				}
			};
		}
		/// <summary>
		/// Zero means not yet assigned. The getter fills it lazily.
		/// </summary>
		private int hashID = 0;
		public int HashID
		{
			get 
			{ 
				// Interlocked.Exchange makes the store atomic. Two threads racing on a zero value
				// may still each call NewHash, and the last write is kept.
				if(hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID; 
			}
		}
		/// <summary>
		/// Gets a hash id at once, so HashID is normally already nonzero. OnObjectCreated sees the
		/// object before any field is set.
		/// </summary>
		public GenerationSettings()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<Object> list, bool goInDeep = false) { }

		public virtual void GetAbilityFieldList(List<Object> list, bool goInDeep = false) { }

		~GenerationSettings()
		{
		}

		/// <summary>
		/// Копирует члены данного объекта в себя
		/// </summary>
		/// <param name="obj">Копируемый объект</param>
		public void CopyFrom(GenerationSettings obj)
		{
			// A null source leaves this object unchanged.
			if(obj == null) return;
			// Asset and Protection are shared with the source, not copied. Changes made through
			// either object show in both.
			this.Asset = obj.Asset;
			Density = obj.Density;
			MinValue = obj.MinValue;
			MaxValue = obj.MaxValue;
			MinDifficulty = obj.MinDifficulty;
			MaxDifficulty = obj.MaxDifficulty;
			Protection = obj.Protection;
		}

		/// <summary>
		/// Создает копию экземпляра
		/// </summary>
		/// <param name="obj">Клонируемый объект</param>
		public GenerationSettings(GenerationSettings obj)
		{
			// A null source yields an object with default fields. Both branches of each reference
			// check assign the same instance, so the copy always shares Asset and Protection with
			// the source.
			if (obj != null)
			{
				if (obj.Asset != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.Asset.Static_ObjectID)) this.Asset = obj.Asset;
					else this.Asset = obj.Asset;
				}
				else this.Asset = null;
				Density = obj.Density;
				MinValue = obj.MinValue;
				MaxValue = obj.MaxValue;
				MinDifficulty = obj.MinDifficulty;
				MaxDifficulty = obj.MaxDifficulty;
				if (obj.Protection != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.Protection.Static_ObjectID)) Protection = obj.Protection;
					else Protection = obj.Protection;
				}
				else Protection = null;
			}
		}

		/// <summary>
		/// Очищает содержимое объекта
		/// </summary>
		public void Clear()
		{
			this.Asset.Clear();
			Density = 0;
			MinValue = 0;
			MaxValue = 0;
			MinDifficulty = 0;
			MaxDifficulty = 0;
			Protection.Clear();
		}

		/// <summary>
		/// Создает копию экземпляра
		/// </summary>
		public GenerationSettings Clone()
		{
			// Shallow copy through the copy constructor. The copy gets a new HashID, but the
			// referenced objects are shared.
			return new GenerationSettings(this);
		}

		/// <summary>
		/// Создает копию экземпляра
		/// </summary>
		public object CloneObject()
		{
			return new GenerationSettings(this);
		}

		#region UnPack/Pack
 
		/// <summary>
		/// Упаковывает данные объекта в список словарей. Объекты содержащиеся внутри данного объекта будут упакованы в список заново
		/// </summary>
		public List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			// Every object stamped with this value during the pass is written once. Later
			// references to it become "Name#number" back references.
			long packID = DateTime.Now.Ticks; // Получаем уникальный упаковочный ID
			Pack(list, packID);
			return list;
		}

		/// <summary>
		/// Упаковывает данные объекта в список словарей
		/// </summary>
		public object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string class_name = GetType().Name;
			// Registered static objects are never expanded. They are written as
			// "ClassName#staticId", and unpacking looks the id up again.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) return class_name + "#" + Static_ObjectID;
			// Already written in this pass: a back reference stops duplicates and endless
			// recursion on cycles.
			if(Pack_ID == packID) return class_name + "#" + this.Pack_Num;
			Dictionary<string, object> map = new Dictionary<string, object>();
			// The map is added to the list before the children are packed, so this object's index
			// is fixed before nested objects take later indexes.
			int Pack_Num = Global.AddItem<Dictionary<string, object>>(packList, map);
			// The stamp is set before Asset and Protection are packed, so a cycle leading back
			// here gets a back reference.
			Pack_ID = packID; // Устанавливаем уникальный упаковочный ID объекту
			this.Pack_Num = Pack_Num; // Сохраняем номер объекта в пакете
			map["Pack_Num"] = Pack_Num;
		// Zero integers and null references are left out of the map. UnPack leaves absent keys at
		// their defaults, 0 and null, so a round trip still gives equal values.
		if(Asset != null) map["Asset"] = Asset.Pack(packList, packID);		if(Density != 0) map["Density"] = Density;		if(MinValue != 0) map["MinValue"] = MinValue;		if(MaxValue != 0) map["MaxValue"] = MaxValue;		if(MinDifficulty != 0) map["MinDifficulty"] = MinDifficulty;		if(MaxDifficulty != 0) map["MaxDifficulty"] = MaxDifficulty;		if(Protection != null) map["Protection"] = Protection.Pack(packList, packID);

			// Возвращаем упакованную строку с именем класса и номером объекта в пакете
			return class_name + "#" + Pack_Num;
		}

		/// <summary>
		/// Распаковывает данные из списка словарей
		/// </summary>
		public static GenerationSettings UnPackObject(List<Dictionary<string, object>> packList)
		{
			// Проверяем, что packList не равен null и имеет хотя бы один элемент, 
			// а также что первый элемент packList содержит данные.
			if (packList != null && packList.Count > 0 && packList[0] != null) 
			{
				// Создаем словарь для хранения распакованных объектов
				Dictionary<int, object> objList = new Dictionary<int, object>();
				// Распаковываем объект
				return UnPack(packList, 0, objList) as GenerationSettings;
			}
			else return null;
		}

		/// <summary>
		/// Вспомогательная функция, вызывается из UnPackObject
		/// id - упакованная ссылка на объект, objList - словарь распакованных ранее объектов.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			// Ids with any of the upper 32 bits set are treated as static object ids. Smaller ids
			// are pack-list indexes. For example, 3 means packList[3], while 1L << 32 is looked up
			// in StaticObjects.
			if((id >> 32) != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
			}
			else
			{
				// The index is cached in objList, so several references to the same packed object
				// unpack to one instance.
				int obj_num = (int) id;
				// Если объект с таким номером в пакете уже распакован, то получим его из словаря и вернем
				object obj;
				if (objList.TryGetValue(obj_num, out obj)) return obj;
				// Если номер объекта валиден...
				if (obj_num < packList.Count) 
				{
					// ..., то получаем ссылку на него
					Dictionary<string, object> map = packList[obj_num];
					// Создаем желаемый тип объекта
					GenerationSettings new_obj = new GenerationSettings();
					// и добавляем его в словарь с номером объекта в качестве ключа
					objList[obj_num] = new_obj;
					// Заполняем его члены значениями из упакованного массива, должно быть зеркально сериализации
					if(map.TryGetValue("Pack_Num", out obj)) new_obj.Pack_Num = Convert.ToInt32(obj);
					// ClassCreator.UnPack receives the same packList and objList, so shared and
					// cyclic references between nested objects are kept.
					if(map.TryGetValue("Asset", out obj)) new_obj.Asset = (Asset)ClassCreator.UnPack(obj, packList, objList);
					if(map.TryGetValue("Density", out obj)) new_obj.Density = Convert.ToInt32(obj);
					if(map.TryGetValue("MinValue", out obj)) new_obj.MinValue = Convert.ToInt32(obj);
					if(map.TryGetValue("MaxValue", out obj)) new_obj.MaxValue = Convert.ToInt32(obj);
					if(map.TryGetValue("MinDifficulty", out obj)) new_obj.MinDifficulty = Convert.ToInt32(obj);
					if(map.TryGetValue("MaxDifficulty", out obj)) new_obj.MaxDifficulty = Convert.ToInt32(obj);
					if(map.TryGetValue("Protection", out obj)) new_obj.Protection = (ComplexSpawnRuleList)ClassCreator.UnPack(obj, packList, objList);
					return new_obj;
				}
			}
			// Reached for an unknown static id or an index beyond the list. The caller gets null.
			return null;
		}
		#endregion

		#region Serialize/Deserialize
		/// <summary>
		/// Сериализует объект в бинарный файл
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Сериализует объект в бинарный сжатый файл
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Сериализует объект в бинарный массив
		/// </summary>
		
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Сериализует объект в бинарный сжатый массив
		/// </summary>
		
		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сериализует объект в бинарном формате
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			// The class name is written first. DeserializeBin does not read it back, so whoever
			// reads this stream must consume it first.
			bw.Write("GenerationSettings");
			// Reference encoding: -1 null, -2 plus Int64 static id, otherwise HashID as the object
			// number. The body follows only the first time this writer sees that number.
			if(this.Asset == null) bw.Write(-1);
			else if(Asset.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Asset.Static_ObjectID);
			}
			else
			{
				// HashID serves as the per-stream object number. ContainSavedObject makes a shared
				// Asset written once, and later occurrences carry only the number.
				int obj_num = Asset.HashID;
				 bw.Write(obj_num);
			    if(!bw.ContainSavedObject(obj_num))
			    {
				    // Marked as saved before the body is written, so a cycle leading back to this
				    // object writes only the number.
				    bw.AddToSaveObject(obj_num);		
				    Asset.SerializeBin(bw);
			    }
			}
			// Plain binary has no field tags. The order Density, MinValue, MaxValue,
			// MinDifficulty, MaxDifficulty must match DeserializeBin exactly.
			bw.Write(Density);
			bw.Write(MinValue);
			bw.Write(MaxValue);
			bw.Write(MinDifficulty);
			bw.Write(MaxDifficulty);
			if(Protection == null) bw.Write(-1);
			else if(Protection.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Protection.Static_ObjectID);
			}
			else
			{
				int obj_num = Protection.HashID;
				 bw.Write(obj_num);
			    if(!bw.ContainSavedObject(obj_num))
			    {
				    bw.AddToSaveObject(obj_num);		
				    Protection.SerializeBin(bw);
			    }
			}
		}

		/// <summary>
		/// Сериализует объект в бинарный файл с информацией полей/классов
		/// </summary>
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary>
		/// Сериализует объект в бинарный сжатый файл с информацией полей/классов
		/// </summary>
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary>
		/// Сериализует объект в бинарный массив с информацией полей/классов
		/// </summary>
		
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Сериализует объект в бинарный сжатый массив с информацией полей/классов
		/// </summary>
		
		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сериализует объект в бинарном формате с информацией полей/классов
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			
			bw.Write("GenerationSettings");
			// Field count. DeserializeBinVersionSafe reads exactly this many field blocks, so it
			// must equal the number of blocks written below, which is 7.
			bw.Write(7);

			// Each block is: key hash, name hash, end offset, value. The reader tries the key
			// first and the name second. If neither is known, it jumps to the end offset.
			bw.Write(Utils.GetHash(8588826975282531494,7313750817654571989));
			bw.Write(Utils.GetHash("Asset","Asset"));
			
			// Записываем позицию для смещения
			int prev_pos = bw.Position;
			// Записываем начальное смещение = 0, потом запишем в него правильное. Это смещение для того, 
			// чтобы можно было пропустить данное поле с помощью Position = Position + смещение
			bw.Write(prev_pos);
			if(this.Asset == null) bw.Write(-1);
			else if(Asset.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Asset.Static_ObjectID);
			}
			else
			{
				int obj_num = Asset.HashID;
				 bw.Write(obj_num);
			    if(!bw.ContainSavedObject(obj_num))
			    {
				    bw.AddToSaveObject(obj_num);		
				    Asset.SerializeBinVersionSafe(bw);
			    }
			}
			// Back-patches the placeholder with the absolute stream position where this field
			// ends. For example, a placeholder at 40 followed by a 4-byte Int32 value gets 48
			// written into it. A reader that does not know the field sets Position = 48.
			int cur_pos = bw.Position;  //Запоминаем текущее смещение
			bw.Position = prev_pos;       //Позиционируемся на записанное смещение
			bw.Write(cur_pos);            //Записываем правильное смещение
			// Returns to the end of the field, so the next block follows the value and not the
			// patched slot.
			bw.Position = cur_pos;        //Возвращаем указатель назад

			bw.Write(Utils.GetHash(6859444828934116766,1));
			bw.Write(Utils.GetHash("Density","int"));
			
			// Записываем позицию для смещения
			prev_pos = bw.Position;
			// Записываем начальное смещение = 0, потом запишем в него правильное. Это смещение для того, 
			// чтобы можно было пропустить данное поле с помощью Position = Position + смещение
			bw.Write(prev_pos);
			bw.Write(Density);
			cur_pos = bw.Position;  //Запоминаем текущее смещение
			bw.Position = prev_pos;       //Позиционируемся на записанное смещение
			bw.Write(cur_pos);            //Записываем правильное смещение
			bw.Position = cur_pos;        //Возвращаем указатель назад

			bw.Write(Utils.GetHash(2247758831193036528,1));
			bw.Write(Utils.GetHash("MinValue","int"));
			
			// Записываем позицию для смещения
			prev_pos = bw.Position;
			// Записываем начальное смещение = 0, потом запишем в него правильное. Это смещение для того, 
			// чтобы можно было пропустить данное поле с помощью Position = Position + смещение
			bw.Write(prev_pos);
			bw.Write(MinValue);
			cur_pos = bw.Position;  //Запоминаем текущее смещение
			bw.Position = prev_pos;       //Позиционируемся на записанное смещение
			bw.Write(cur_pos);            //Записываем правильное смещение
			bw.Position = cur_pos;        //Возвращаем указатель назад

			bw.Write(Utils.GetHash(1094837352154667074,1));
			bw.Write(Utils.GetHash("MaxValue","int"));
			
			// Записываем позицию для смещения
			prev_pos = bw.Position;
			// Записываем начальное смещение = 0, потом запишем в него правильное. Это смещение для того, 
			// чтобы можно было пропустить данное поле с помощью Position = Position + смещение
			bw.Write(prev_pos);
			bw.Write(MaxValue);
			cur_pos = bw.Position;  //Запоминаем текущее смещение
			bw.Position = prev_pos;       //Позиционируемся на записанное смещение
			bw.Write(cur_pos);            //Записываем правильное смещение
			bw.Position = cur_pos;        //Возвращаем указатель назад

			bw.Write(Utils.GetHash(5728424274981682233,1));
			bw.Write(Utils.GetHash("MinDifficulty","int"));
			
			// Записываем позицию для смещения
			prev_pos = bw.Position;
			// Записываем начальное смещение = 0, потом запишем в него правильное. Это смещение для того, 
			// чтобы можно было пропустить данное поле с помощью Position = Position + смещение
			bw.Write(prev_pos);
			bw.Write(MinDifficulty);
			cur_pos = bw.Position;  //Запоминаем текущее смещение
			bw.Position = prev_pos;       //Позиционируемся на записанное смещение
			bw.Write(cur_pos);            //Записываем правильное смещение
			bw.Position = cur_pos;        //Возвращаем указатель назад

			bw.Write(Utils.GetHash(3422581288450784771,1));
			bw.Write(Utils.GetHash("MaxDifficulty","int"));
			
			// Записываем позицию для смещения
			prev_pos = bw.Position;
			// Записываем начальное смещение = 0, потом запишем в него правильное. Это смещение для того, 
			// чтобы можно было пропустить данное поле с помощью Position = Position + смещение
			bw.Write(prev_pos);
			bw.Write(MaxDifficulty);
			cur_pos = bw.Position;  //Запоминаем текущее смещение
			bw.Position = prev_pos;       //Позиционируемся на записанное смещение
			bw.Write(cur_pos);            //Записываем правильное смещение
			bw.Position = cur_pos;        //Возвращаем указатель назад

			bw.Write(Utils.GetHash(2219863804249135623,7984120744353948090));
			bw.Write(Utils.GetHash("Protection","ComplexSpawnRuleList"));
			
			// Записываем позицию для смещения
			prev_pos = bw.Position;
			// Записываем начальное смещение = 0, потом запишем в него правильное. Это смещение для того, 
			// чтобы можно было пропустить данное поле с помощью Position = Position + смещение
			bw.Write(prev_pos);
			if(Protection == null) bw.Write(-1);
			else if(Protection.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Protection.Static_ObjectID);
			}
			else
			{
				int obj_num = Protection.HashID;
				 bw.Write(obj_num);
			    if(!bw.ContainSavedObject(obj_num))
			    {
				    bw.AddToSaveObject(obj_num);		
				    // The nested object is written in its own version-safe form, which is what the
				    // -2/object-number readers in ReadField expect.
				    Protection.SerializeBinVersionSafe(bw);
			    }
			}
			cur_pos = bw.Position;  //Запоминаем текущее смещение
			bw.Position = prev_pos;       //Позиционируемся на записанное смещение
			bw.Write(cur_pos);            //Записываем правильное смещение
			bw.Position = cur_pos;        //Возвращаем указатель назад

		}

		/// <summary>
		/// Десериализует объект из бинарного файла
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			// A missing file is ignored silently, and the object keeps its current values.
			if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Десериализует объект из бинарного сжатого файла
		/// </summary>
		public void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// Десериализует объект из бинарного массива
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализует объект из бинарного сжатого массива
		/// </summary>
		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Десериализует объект из бинарного формата
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int type = 0;
			type = br.ReadInt32();
			if (type == -1) this.Asset = null;
			else if (type == -2)
			{
				long objectID = br.ReadInt64();
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) this.Asset = (Asset)ClassCreator.StaticObjects[objectID];
				else this.Asset = null;
			}
			else if (br.ContainReadObject(type)) this.Asset = (Asset)br.GetReadObject(type);
			else
			{
				this.Asset = ClassCreator.Create(br.ReadString()) as Asset;
				if (this.Asset != null)
				{
					br.AddToReadObject(type, this.Asset);
					this.Asset.DeserializeBin(br);
				}
			}
			// Integers are read positionally, in the order SerializeBin wrote them.
			Density = br.ReadInt32();
			MinValue = br.ReadInt32();
			MaxValue = br.ReadInt32();
			MinDifficulty = br.ReadInt32();
			MaxDifficulty = br.ReadInt32();
			type = br.ReadInt32();
			if (type == -1) Protection = null;
			else if (type == -2)
			{
				long objectID = br.ReadInt64();
				if (objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) Protection = (ComplexSpawnRuleList)ClassCreator.StaticObjects[objectID];
				else Protection = null;
			}
			else if (br.ContainReadObject(type)) Protection = (ComplexSpawnRuleList)br.GetReadObject(type);
			else
			{
				Protection = ClassCreator.Create(br.ReadString()) as ComplexSpawnRuleList;
				if (Protection != null)
				{
					br.AddToReadObject(type, Protection);
					Protection.DeserializeBin(br);
				}
			}
		}

		/// <summary>
		/// Десериализует объект из бинарного массива
		/// </summary>
		public static GenerationSettings DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Десериализует объект из бинарного массива
		/// </summary>
		public static GenerationSettings DeserializeObject(GBufferReader br)
		{
			GenerationSettings res = new GenerationSettings();
			res.DeserializeBin(br);
			return res;
		}

		/// <summary>
		/// Десериализует объект из бинарным в формате с информацией полей/классов
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Any exception is logged through Error and reported as false. Fields read before the
			// failure keep their new values.
			bool isSucceed = true;
			try
			{
				// Field count written by SerializeBinVersionSafe. Fields not in the stream keep
				// their current values.
				int length = br.ReadInt32();
				for (int i = 0; i < length; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e)
			{
				isSucceed = false;
				Error.AddError(e.Message, "");
			}
			return isSucceed;
		}
 
		/// <summary>
		/// Десериализует одно поле объекта
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashKey = br.ReadString();
			string hashName = br.ReadString();
			// Absolute end position of this field's value, used only when the field cannot be
			// matched.
			int offset = br.ReadInt32();
			// A match on either key runs the reader, which consumes the value and leaves the
			// position after it.
			if (ReadField.ContainsKey(hashKey)) ReadField[hashKey](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID GenerationSettings." + hashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName GenerationSettings." + hashName + " not found. Goto next field.", "");
					// An unknown field is skipped by jumping to its recorded end, so newer files
					// load in older code.
					br.Position = offset;
				}
			}
		}

		/// <summary>
		/// Десериализует объект из бинарного сжатого файла с информацией полей/классов
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		
		/// <summary>
		/// Десериализует объект из бинарного файла с информацией полей/классов
		/// </summary>
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// Десериализует объект из бинарного массива с информацией полей/классов
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализует объект из бинарного сжатого массива с информацией полей/классов
		/// </summary>
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
 
		/// <summary>
		/// Десериализует объект из бинарного массива с информацией полей/классов
		/// </summary>
		public static GenerationSettings DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализует объект из бинарного массива с информацией полей/классов
		/// </summary>
		public static GenerationSettings DeserializeObjectVersionSafe(GBufferReader br)
		{
			GenerationSettings res = new GenerationSettings();
			res.DeserializeBinVersionSafe(br);
			return res;
		}
		#endregion

		#region Save/Load


		/// <summary>
		/// Рассчитывает размер объекта в "шагах"
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			// One step is counted for the opening tag here and one for the end tag at the bottom,
			// matching the 'O' and 'E' items that Save writes.
			pc.MaxValue++;
			if (Asset != null) 
			{
				// A static reference counts as a single step, because Save writes it as one 'P'
				// item.
				if (Asset.Asset_ObjectID != 0) pc.IncMax(1);
				else
				{
					// The GetHashCode set mirrors fs.ObjSet in Save. An object already counted
					// adds one step for its back-reference item instead of its full size.
					if (! pc.ObjSet.Contains(Asset.GetHashCode()))
					{
						pc.ObjSet.Add(Asset.GetHashCode());
						Asset.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			// Zero integers are not written by Save, so they add no step.
			if(Density != 0) pc.IncMax(1);
			if(MinValue != 0) pc.IncMax(1);
			if(MaxValue != 0) pc.IncMax(1);
			if(MinDifficulty != 0) pc.IncMax(1);
			if(MaxDifficulty != 0) pc.IncMax(1);
			if (Protection != null) 
			{
				if (Protection.ComplexSpawnRuleList_ObjectID != 0) pc.IncMax(1);
				else
				{
					if (! pc.ObjSet.Contains(Protection.GetHashCode()))
					{
						pc.ObjSet.Add(Protection.GetHashCode());
						Protection.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Сохраняет объект в бинарном формате в файле
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			// The maximum is computed before any writing, so the progress bar knows the total from
			// the start.
			if(prg != null) CalcMaxSize(prg);
			byte[] res = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				// The object's own GetHashCode, taken as unsigned, becomes its Hash. Loaders use
				// that hash to resolve back references to this object.
				Save(fs, "GenerationSettings", "6F31A48A93020A34", ((uint)GetHashCode()).ToString());
				res = fs.ToArray();
			}
			File.WriteAllBytes(fileName, res);
		}

		/// <summary>
		/// Сохраняет объект в текстовом формате в файле
		/// </summary>
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "GenerationSettings", "6F31A48A93020A34", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Сохраняет объект в бинарном или текстовом формате
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// With an empty objID, the opening item carries no class or field id. This form is
			// used for the top-level object.
			if(objID != "") fs.Write( new FSItem('O'){ Name = objName, FieldType = "Class", ClassID = "6F31A48A93020A34", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write( new FSItem('O'){ Name = objName, KeyValue = key, Hash = objHash });
			if (Asset != null) 
			{
				// Static Assets are written only as a StaticID 'P' item. Loading resolves them
				// from ClassCreator.StaticObjects.
				if (Asset.Asset_ObjectID != 0) fs.Write( new FSItem('P'){ Name = "Asset", ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "7731A4A0E3020CA6", StaticID = Asset.Asset_ObjectID.ToString() });
				else
				{
					// The first occurrence writes the full nested object. Later occurrences in the
					// same file write a 'P' item with only the hash.
					if (! fs.ObjSet.Contains(Asset.GetHashCode()))
					{
						fs.ObjSet.Add(Asset.GetHashCode());
						Asset.Save(fs, "Asset", "7731A4A0E3020CA6", ((uint)Asset.GetHashCode()).ToString());
					}
					else fs.Write( new FSItem('P'){ Name = "Asset", Hash = ((uint)Asset.GetHashCode()).ToString(), ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "7731A4A0E3020CA6" });
				}
			}
			// Zero values are left out. Load leaves the fields of absent items unchanged, so
			// loading into a used instance can keep old nonzero values.
			if(Density != 0) fs.Write( new FSItem('P'){ Name = "Density", FieldType = "Int", FieldID = "5F31A4BAA102159E", Value = Density.ToString() });
			if(MinValue != 0) fs.Write( new FSItem('P'){ Name = "MinValue", FieldType = "Int", FieldID = "1F31A4BF720216F0", Value = MinValue.ToString() });
			if(MaxValue != 0) fs.Write( new FSItem('P'){ Name = "MaxValue", FieldType = "Int", FieldID = "0F31A4C566021842", Value = MaxValue.ToString() });
			if(MinDifficulty != 0) fs.Write( new FSItem('P'){ Name = "MinDifficulty", FieldType = "Int", FieldID = "4F7F73871101FC39", Value = MinDifficulty.ToString() });
			if(MaxDifficulty != 0) fs.Write( new FSItem('P'){ Name = "MaxDifficulty", FieldType = "Int", FieldID = "2F7F738C5901FE03", Value = MaxDifficulty.ToString() });
			if (Protection != null) 
			{
				if (Protection.ComplexSpawnRuleList_ObjectID != 0) fs.Write( new FSItem('P'){ Name = "Protection", ClassID = "6ECD4B83EB0B61BA", FieldType = "Class", FieldID = "1ECE8A5E5E045A07", StaticID = Protection.ComplexSpawnRuleList_ObjectID.ToString() });
				else
				{
					if (! fs.ObjSet.Contains(Protection.GetHashCode()))
					{
						fs.ObjSet.Add(Protection.GetHashCode());
						Protection.Save(fs, "Protection", "1ECE8A5E5E045A07", ((uint)Protection.GetHashCode()).ToString());
					}
					else fs.Write( new FSItem('P'){ Name = "Protection", Hash = ((uint)Protection.GetHashCode()).ToString(), ClassID = "6ECD4B83EB0B61BA", FieldType = "Class", FieldID = "1ECE8A5E5E045A07" });
				}
			}
			// The end item closes this object. Load stops at the first 'E' it reads at this level.
			fs.Write( new FSItem('E'){  Name = objName, FieldID = objID });

		}

		/// <summary>
		/// Загружает объект из файла, заполняя члены экземпляра
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg)) Load(sr);
			}
		}

		/// <summary>
		/// Загружает объект из файла, заполняя члены экземпляра
		/// </summary>
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(FileStringLoader sr = new FileStringLoader(fileName, prg)) Load(sr);
			}
		}

		/// <summary>
		/// Загружает объект из массива, заполняя члены экземпляра
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			// Items whose FieldID is not listed are ignored, so unknown fields in a file do not
			// stop loading.
			while(!sr.EndFile)
			{
				FSItem tag = sr.Read();
				if(tag.Mode == 'E') break;
				switch (tag.FieldID)
				{
				case "7731A4A0E3020CA6":
					{
						// Asset

						FSItem tag1 = tag; 
						if (tag.FieldType == "Class" && tag.ClassID == "657FA99E660603D5")
						{
							// An end item for this field carries no value and is skipped.
							if (tag1.Mode == 'E' && tag1.FieldID == "7731A4A0E3020CA6") continue;
							long objectID = 0;
							uint hash = 0;
							Asset obj = null;
							// Resolution order: first the static id from
							// ClassCreator.StaticObjects, then an object already loaded under the
							// same hash, then a new object. An unparsable id or hash stays 0 and
							// falls through to the next step.
							if(!String.IsNullOrEmpty(tag1.StaticID) && tag1.StaticID != "0") Int64.TryParse(tag1.StaticID, out objectID);
							if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) obj = (Asset)ClassCreator.StaticObjects[objectID];
							else 
							{
								if(!String.IsNullOrEmpty(tag1.Hash) && tag1.Hash != "0") UInt32.TryParse(tag1.Hash, out hash);
								if(hash != 0 && sr.Exists(hash)) obj = (Asset)sr.Objects[hash];
								else 
								{
									// A 'P' item that resolves to nothing leaves obj null, so
									// Asset is set to null. Only an opening item has a nested body
									// to load.
									if(tag1.Mode != 'P')
									{
										obj = new Asset();
										// Registered before its body loads, so back references
										// inside the body resolve to this instance.
										if(hash != 0) sr.Objects[hash] = obj;
										obj.Load(sr);
									}
								}
							}
							Asset = obj;
						}
						else
						{
							// A field whose type or class does not match is skipped by reading
							// items up to its own end item or the end of the file.
							if (tag1.Mode != 'E' || tag1.Mode == 'E' && tag1.FieldID != "7731A4A0E3020CA6")
								do
								{
									tag1 = sr.Read(); 
									if (tag1.Mode == 'E' && tag1.FieldID == "7731A4A0E3020CA6") break;
								}
								while(!sr.EndFile);
						}
					} 
					break;
				case "5F31A4BAA102159E":
					{
						// Density

						FSItem tag1 = tag; 
						if (tag.FieldType == "Int")
						{
							if (tag1.Mode == 'E' && tag1.FieldID == "5F31A4BAA102159E") continue;
							// The type check guards the conversion, so a field stored with another
							// type is skipped rather than parsed.
							Density = tag1.AsInt();
						}
						else
						{
							if (tag1.Mode != 'E' || tag1.Mode == 'E' && tag1.FieldID != "5F31A4BAA102159E")
								do
								{
									tag1 = sr.Read(); 
									if (tag1.Mode == 'E' && tag1.FieldID == "5F31A4BAA102159E") break;
								}
								while(!sr.EndFile);
						}
					} 
					break;
				case "1F31A4BF720216F0":
					{
						// MinValue

						FSItem tag1 = tag; 
						if (tag.FieldType == "Int")
						{
							if (tag1.Mode == 'E' && tag1.FieldID == "1F31A4BF720216F0") continue;
							MinValue = tag1.AsInt();
						}
						else
						{
							if (tag1.Mode != 'E' || tag1.Mode == 'E' && tag1.FieldID != "1F31A4BF720216F0")
								do
								{
									tag1 = sr.Read(); 
									if (tag1.Mode == 'E' && tag1.FieldID == "1F31A4BF720216F0") break;
								}
								while(!sr.EndFile);
						}
					} 
					break;
				case "0F31A4C566021842":
					{
						// MaxValue

						FSItem tag1 = tag; 
						if (tag.FieldType == "Int")
						{
							if (tag1.Mode == 'E' && tag1.FieldID == "0F31A4C566021842") continue;
							MaxValue = tag1.AsInt();
						}
						else
						{
							if (tag1.Mode != 'E' || tag1.Mode == 'E' && tag1.FieldID != "0F31A4C566021842")
								do
								{
									tag1 = sr.Read(); 
									if (tag1.Mode == 'E' && tag1.FieldID == "0F31A4C566021842") break;
								}
								while(!sr.EndFile);
						}
					} 
					break;
				case "4F7F73871101FC39":
					{
						// MinDifficulty

						FSItem tag1 = tag; 
						if (tag.FieldType == "Int")
						{
							if (tag1.Mode == 'E' && tag1.FieldID == "4F7F73871101FC39") continue;
							MinDifficulty = tag1.AsInt();
						}
						else
						{
							if (tag1.Mode != 'E' || tag1.Mode == 'E' && tag1.FieldID != "4F7F73871101FC39")
								do
								{
									tag1 = sr.Read(); 
									if (tag1.Mode == 'E' && tag1.FieldID == "4F7F73871101FC39") break;
								}
								while(!sr.EndFile);
						}
					} 
					break;
				case "2F7F738C5901FE03":
					{
						// MaxDifficulty

						FSItem tag1 = tag; 
						if (tag.FieldType == "Int")
						{
							if (tag1.Mode == 'E' && tag1.FieldID == "2F7F738C5901FE03") continue;
							MaxDifficulty = tag1.AsInt();
						}
						else
						{
							if (tag1.Mode != 'E' || tag1.Mode == 'E' && tag1.FieldID != "2F7F738C5901FE03")
								do
								{
									tag1 = sr.Read(); 
									if (tag1.Mode == 'E' && tag1.FieldID == "2F7F738C5901FE03") break;
								}
								while(!sr.EndFile);
						}
					} 
					break;
				case "1ECE8A5E5E045A07":
					{
						// Protection

						FSItem tag1 = tag; 
						if (tag.FieldType == "Class" && tag.ClassID == "6ECD4B83EB0B61BA")
						{
							// Same rules as Asset. An end item for this field is skipped, and
							// otherwise the reference resolves by static id, then hash, then a new
							// object.
							if (tag1.Mode != 'E' || tag1.FieldID != "1ECE8A5E5E045A07")
							{
								long objectID = 0;
								uint hash = 0;
								ComplexSpawnRuleList obj = null;
								if(!String.IsNullOrEmpty(tag1.StaticID) && tag1.StaticID != "0") Int64.TryParse(tag1.StaticID, out objectID);
								if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) obj = (ComplexSpawnRuleList)ClassCreator.StaticObjects[objectID];
								else 
								{
									if(!String.IsNullOrEmpty(tag1.Hash) && tag1.Hash != "0") UInt32.TryParse(tag1.Hash, out hash);
									if(hash != 0 && sr.Exists(hash)) obj = (ComplexSpawnRuleList)sr.Objects[hash];
									else 
									{
										if(tag1.Mode != 'P')
										{
											obj = new ComplexSpawnRuleList();
											if(hash != 0) sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
								}
								Protection = obj;
							}
						}
						else
						{
							if (tag1.Mode != 'E' || tag1.Mode == 'E' && tag1.FieldID != "1ECE8A5E5E045A07")
								do
								{
									tag1 = sr.Read(); 
									if (tag1.Mode == 'E' && tag1.FieldID == "1ECE8A5E5E045A07") break;
								}
								while(!sr.EndFile);
						}
					} 
					break;
				}
			}
		}

		#endregion

		#region Mod

		/// <summary>
		/// Загружает отличия объекта от базового объекта из текстового формата. 
		/// Если data пуст, то объект получает значения базового объекта.
		/// </summary>
		public void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					// Only the "GenerationSettings" root is applied. An empty or missing one
					// leaves the object unchanged. The reader's root is freed even when LoadMod
					// throws.
					ReadItem tag = sr.RootObject.ReadObject("GenerationSettings");
					try
					{
						if(tag != null && tag.Fields != null && tag.Fields.Count > 0)
						{
							LoadMod(tag);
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
		}

		/// <summary>
		/// Загружает отличия объекта от базового объекта из текстового формата. 
		/// Если data пуст, то объект получает значения базового объекта.
		/// </summary>
		public void LoadMod(ReadItem sr)
		{
			// Only the fields present in the data change. Absent fields keep their current values,
			// which is how a mod states differences from the base.
			if(sr == null) return;
			long objectID = 0;
			ReadItem tag = null;
			if(sr.Exists("Asset"))
			{
				tag = sr.ReadObject("Asset");
				if(tag != null)
				{
					if(tag.Exists("ValueID"))
					{
						objectID = tag.ReadInt64("ValueID");
						// Mods resolve ids through AllStaticObjects, not StaticObjects. An unknown
						// or zero ValueID leaves the current Asset unchanged.
						if(objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Asset = (Asset)ClassCreator.AllStaticObjects[objectID];
					}
					else if (Asset != null) Asset.LoadMod(tag);
				}
			}
			// Integer fields are overwritten only when named in the data.
			if(sr.Exists("Density")) Density = sr.ReadInt32("Density");
			if(sr.Exists("MinValue")) MinValue = sr.ReadInt32("MinValue");
			if(sr.Exists("MaxValue")) MaxValue = sr.ReadInt32("MaxValue");
			if(sr.Exists("MinDifficulty")) MinDifficulty = sr.ReadInt32("MinDifficulty");
			if(sr.Exists("MaxDifficulty")) MaxDifficulty = sr.ReadInt32("MaxDifficulty");
			if(sr.Exists("Protection"))
			{
				tag = sr.ReadObject("Protection");
				if(tag != null)
				{
					if(tag.Exists("ValueID"))
					{
						objectID = tag.ReadInt64("ValueID");
						if(objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Protection = (ComplexSpawnRuleList)ClassCreator.AllStaticObjects[objectID];
					}
					else if (Protection != null) Protection.LoadMod(tag);
				}
			}
		}

		/// <summary>
		/// Инициализация меняемых объектом ссылок (стандартный, долговременный способ)
		/// </summary>
		public void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem tag = sr.RootObject.ReadObject("GenerationSettings");
					try
					{
						if(tag != null && tag.Fields != null && tag.Fields.Count > 0)
						{
							InitMod(tag);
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
		}

		/// <summary>
		/// Инициализация меняемых объектом ссылок (стандартный, долговременный способ)
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			// Applies only reference replacements by ValueID. Integer fields and nested changes
			// are left to LoadMod.
			if(sr == null) return;
			long objectID = 0;
			ReadItem tag = null;
			if(sr.Exists("Asset"))
			{
				tag = sr.ReadObject("Asset");
				if(tag != null && tag.Exists("ValueID"))
				{
					objectID = tag.ReadInt64("ValueID");
					if(objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) this.Asset = (Asset)ClassCreator.AllStaticObjects[objectID];
				}
			}
			if(sr.Exists("Protection"))
			{
				tag = sr.ReadObject("Protection");
				if(tag != null && tag.Exists("ValueID"))
				{
					objectID = tag.ReadInt64("ValueID");
					if(objectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objectID)) Protection = (ComplexSpawnRuleList)ClassCreator.AllStaticObjects[objectID];
				}
			}
		}
		#endregion

		#region Serialize

		/// <summary>
		/// Сериализует объект в строку
		/// </summary>
		public string Serialize(string tag_name)
		{
			// An empty tag name falls back to the class name. The same default is used in
			// Serialize and Deserialize, so both sides agree.
			if(tag_name == "") tag_name = "GenerationSettings";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Сериализует объект
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "GenerationSettings";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize compares this class id. A tree with a different value yields a
			// default-constructed object and not null.
			sw.WriteField("ClassID", 8012366127147649588L);
			if (Asset != null) 
			{
				// A static Asset is written as its id only. Anything else writes its hash, then
				// its body the first time the hash is seen.
				if (Asset.Asset_ObjectID != 0) sw.WriteField("Asset.ObjectID", Asset.Asset_ObjectID);
				else
				{
					sw.WriteField("Asset.Hash", Asset.GetHashCode());
					if (! sw.ObjSet.Contains(Asset.GetHashCode()))
					{
						Asset.Serialize(sw, "Asset");
						sw.ObjSet.Add(Asset.GetHashCode());
					}
				}
			}
			// Unlike Save, zero integers are written too, and Deserialize reads all five back
			// unconditionally.
			sw.WriteField("Density", Density);
			sw.WriteField("MinValue", MinValue);
			sw.WriteField("MaxValue", MaxValue);
			sw.WriteField("MinDifficulty", MinDifficulty);
			sw.WriteField("MaxDifficulty", MaxDifficulty);
			if (Protection != null) 
			{
				if (Protection.ComplexSpawnRuleList_ObjectID != 0) sw.WriteField("Protection.ObjectID", Protection.ComplexSpawnRuleList_ObjectID);
				else
				{
					sw.WriteField("Protection.Hash", Protection.GetHashCode());
					if (! sw.ObjSet.Contains(Protection.GetHashCode()))
					{
						Protection.Serialize(sw, "Protection");
						sw.ObjSet.Add(Protection.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name); 
		}

		/// <summary>
		/// Десериализует объект из строки
		/// </summary>
		public static GenerationSettings Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "GenerationSettings";
			using(GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem tag = sr.RootObject.ReadObject(tag_name);
					try
					{
						if(tag != null && tag.Fields != null && tag.Fields.Count > 0)
						{
							GenerationSettings res = new GenerationSettings();
							// A ClassID mismatch still returns res, with every field at its
							// default.
							if(tag.ReadInt64("ClassID") == 8012366127147649588L) res.Deserialize(tag, isStatic);
							return res;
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
		/// Десериализует объект из дерева объектов
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// References are cleared first, so a tree with no Asset or Protection entries leaves
			// them null rather than keeping old values.
			Asset = null;
			Protection = null;
			if(sr != null)
			{
				int hash = 0;
				long objectID = 0;
				// Registration under StaticObjectID happens only when isStatic is set. The
				// non-short-circuit & still evaluates sr.Exists either way.
				if(sr.Exists("StaticObjectID") & isStatic)
				{
					GenerationSettings_ObjectID = sr.ReadInt64("StaticObjectID");
					// The first object registered under an id keeps it. Later ones with the same
					// id are not put into AllStaticObjects.
					if(GenerationSettings_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(GenerationSettings_ObjectID)) ClassCreator.AllStaticObjects[GenerationSettings_ObjectID] = this;
				}
				if(sr.Exists("Asset.ObjectID"))
				{
					objectID = sr.ReadInt64("Asset.ObjectID");
					if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) Asset = (Asset)ClassCreator.StaticObjects[objectID];
				}
				else if (sr.Exists("Asset") || sr.Exists("Asset.Hash"))
				{
					// A missing hash reads as 0, which forces a new Asset built from the nested
					// "Asset" object.
					hash = sr.ReadInt32("Asset.Hash");
					if(hash != 0 && sr.StringReader.Exists(hash)) Asset = (Asset)sr.StringReader.Objects[hash];
					else
					{
						Asset = new Asset();
						ReadItem tag = sr.ReadObject("Asset");
						Asset.Deserialize(tag, isStatic);
						// Cached only after its body is read, so later siblings with the same hash
						// share this instance.
						if(hash != 0) sr.StringReader.Objects[hash] = Asset;
					}
				}
				// Read without an Exists check, so whatever ReadInt32 gives for a missing name
				// becomes the value.
				Density = sr.ReadInt32("Density");
				MinValue = sr.ReadInt32("MinValue");
				MaxValue = sr.ReadInt32("MaxValue");
				MinDifficulty = sr.ReadInt32("MinDifficulty");
				MaxDifficulty = sr.ReadInt32("MaxDifficulty");
				if(sr.Exists("Protection.ObjectID"))
				{
					objectID = sr.ReadInt64("Protection.ObjectID");
					if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID)) Protection = (ComplexSpawnRuleList)ClassCreator.StaticObjects[objectID];
				}
				else if (sr.Exists("Protection") || sr.Exists("Protection.Hash"))
				{
					// Same rules as Asset. A static id comes first, then a cached hash, then a new
					// object read from the nested "Protection" entry.
					hash = sr.ReadInt32("Protection.Hash");
					if(hash != 0 && sr.StringReader.Exists(hash)) Protection = (ComplexSpawnRuleList)sr.StringReader.Objects[hash];
					else
					{
						Protection = new ComplexSpawnRuleList();
						ReadItem tag = sr.ReadObject("Protection");
						Protection.Deserialize(tag, isStatic);
						if(hash != 0) sr.StringReader.Objects[hash] = Protection;
					}
				}
			}
		}
		#endregion

	}
}
