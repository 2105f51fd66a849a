using System;
using System.IO;               
using LogicEngine;
    
// ReSharper disable once CheckNamespace
namespace LogicEngine
{
	public partial class Asset  
	{
        #region Ver. 1. Сериализация в Бинарном режиме, режим сохранения по идентификаторам. 

        /// <summary>
        /// Сохранение данных объекта в бинарном режиме в файл
        /// </summary>
        /// <param name="fileName">Имя файла в котором сохраняется объект</param>
		public virtual void SerializeToBinFile(string fileName)
		{
            File.WriteAllBytes(fileName, SerializeBin());
        }
        
        /// <summary>
        /// Сохранение данных объекта в бинарном режиме в файл со сжатием
        /// </summary>
        /// <param name="fileName">Имя файла в котором сохраняется объект</param>
		public virtual void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Сериализация данных объекта в бинарном режиме
        /// </summary>
        /// <returns>Массив байтов с данными бинарного объекта</returns>
		public virtual byte[] SerializeBin()
        {
            using(GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        
        /// <summary>
        /// Сериализация данных объекта в бинарном режиме со сжатием
        /// </summary>
        /// <returns>Массив байтов с данными бинарного объекта</returns>
		public virtual byte[] SerializeBinZip()
		{
            using(GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Добавление бинарных данных об объекте в тек. сохранение
        /// </summary>
        /// <param name="bw"></param>
		public virtual void SerializeBin(GBufferWriter bw)
		{
            // Writes the class name, then three longs in a fixed order; DeserializeBin reads only
            // the three longs, so a reader must skip the name string first (the byte[] overloads
            // do), and any change of order breaks older files.
            bw.Write("Asset");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
        }
        #endregion

        #region Ver. 3. SafeVersion - безопасное, т.е. (может быть) медленнее, но безопаясней с точки зрения версии класса сериалзиации.
        
        /// <summary>
        /// Сохранение данных объекта в бинарном режиме в файл, в безопасной версии
        /// </summary>
        /// <param name="fileName">Имя файла в котором сохраняется объект</param>
		public virtual void SerializeToBinFileVersionSafe(string fileName)
		{
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        
        /// <summary>
        /// Сохранение данных объекта в бинарном режиме в файл со сжатием, в безопасной версии
        /// </summary>
        /// <param name="fileName">Имя файла в котором сохраняется объект</param>
		public virtual void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Сохранение данных объекта в бинарном режиме в поток, в безопасной версии
        /// </summary>
        /// <returns>массив байтов - рассматриваемый поток данных</returns>
		public virtual byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
            }
        }

        /// <summary>
        /// Сохранение данных объекта в бинарном режиме в поток, в безопасной версии
        /// </summary>
        /// <returns>массив байтов - рассматриваемый поток данных</returns>
		public virtual byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
            }
        }
        
        /// <summary>
        /// Добавление бинарных данных об объекте в тек. сохранение, в безопасной версии
        /// </summary>
        /// <param name="bw"></param>
		public virtual void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("Asset");
			// This 3 is read back as the field count by DeserializeBinVersionSafe, so it must
			// equal the number of field blocks written below, here ID, Name and Description.
			bw.Write(3);
			bw.Write(Utils.GetHash(0x357FA9A67F0609F1, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Each field block is: ID hash, name hash, a 4-byte slot, then the value. The slot
			// first holds its own position and is then overwritten with the end position of the
			// value, which readers use to skip unknown fields.
			int len = bw.Position;
			bw.Write(len); // Размер блока данных
			bw.Write(ID) ;
			int endDataPos = bw.Position;
			// Moving back to patch the slot and then returning to the end keeps the next block
			// after the value; skipping the return would overwrite the value.
			bw.Position = len;
			bw.Write(endDataPos);
			bw.Position = endDataPos;
			bw.Write(Utils.GetHash(0x6F7FA9A2B20607D9, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			len = bw.Position;
			bw.Write(len); // Размер блока данных
			bw.Write(Name_TagID) ;
			endDataPos = bw.Position;
			bw.Position = len;
			bw.Write(endDataPos);
			bw.Position = endDataPos;
			bw.Write(Utils.GetHash(0x17976768E706B668, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			len = bw.Position;
			bw.Write(len); // Размер блока данных
			bw.Write(Description_TagID) ;
			endDataPos = bw.Position;
			bw.Position = len;
			bw.Write(endDataPos);
			bw.Position = endDataPos;
        }
        #endregion

        #region Ver. 1. Десериализация Бинарный режим, режим загрузки по идентификаторам. 
        
        /// <summary>
        /// Загрузка данных объекта из файла в бинарном режиме
        /// </summary>
        /// <param name="fileName">Имя файла из которого загружается объект</param>
		public virtual void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        
        /// <summary>
        /// Загрузка данных объекта из файла в бинарном режиме со сжатием
        /// </summary>
        /// <param name="fileName">Имя файла из которого загружается объект</param>
		public virtual void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        
        /// <summary>
        /// Десериализация объекта из бинарного потока
        /// </summary>
        /// <param name="data">Массив данных - поток для загрузки объекта</param>
		public virtual void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBin(br);
            }
        }

        /// <summary>
        /// Десериализация объекта из бинарного потока со сжатием
        /// </summary>
        /// <param name="data">Массив данных - поток для загрузки объекта</param>
		public virtual void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBin(br);
            }
        }

        /// <summary>
        /// Десериализация объекта из бинарного потока
        /// </summary>
        /// <param name="br">GBufferReader - вспомогательный объект работы с документом</param>
		public virtual void DeserializeBin(GBufferReader br)
		{
			// Reads three longs only; the class-name string that SerializeBin writes first has to
			// be taken off the stream before this call.
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
        }
        
        /// <summary>
        /// Десериализация объекта из бинарного потока
        /// </summary>
        /// <param name="data">Массив данных - поток для загрузки объекта</param>
		public static Asset DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
            }
        }
        
        /// <summary>
        /// Десериализация объекта из бинарного потока
        /// </summary>
        /// <param name="br">GBufferReader - вспомогательный объект работы с документом</param>
		public static Asset DeserializeObject(GBufferReader br)
		{
            var obj = new Asset();
			obj.DeserializeBin(br);
            return obj;
        }
        #endregion        
        
        #region Ver. 3. Десериализация Бинарный режим, режим загрузки по Хэш кодам, безопасный режим (версионность классов). 

        /// <summary>
        /// Загрузка данных объекта из файла в бинарном режиме (версия SafeVersion)
        /// </summary>
        /// <param name="fileName">Имя файла из которого загружается объект</param>	
		public virtual void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Загрузка данных объекта из файла в бинарном режиме (версия SafeVersion)
        /// </summary>
        /// <param name="fileName">Имя файла из которого загружается объект</param>		
		public virtual void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        
        /// <summary>
        /// Десериализация объекта из бинарного потока (версия SafeVersion)
        /// </summary>
        /// <param name="data">Массив данных - поток для загрузки объекта</param>
		public virtual void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализация объекта из бинарного потока (версия SafeVersion)
        /// </summary>
        /// <param name="data">Массив данных - поток для загрузки объекта</param>		
		public virtual void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
            }
        }
        
        /// <summary>
        /// Десериализация объекта из бинарного потока (версия SafeVersion)
        /// </summary>
        /// <param name="data">Массив данных - поток для загрузки объекта</param>
		public static Asset DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
            }
        }
        
        /// <summary>
        /// Десериализация объекта из бинарного потока (версия SafeVersion)
        /// </summary>
        /// <param name="br">GBufferReader - вспомогательный объект работы с документом</param>
		public static Asset DeserializeObjectVersionSafe(GBufferReader br)
		{
            var obj = new Asset();
			obj.DeserializeBinVersionSafe(br);
            return obj;
        }

		public virtual bool DeserializeBinVersionSafe(GBufferReader br)
		{
            bool isRead = true;
			try
			{
				// Expects the field count as the first value; the class-name string written ahead
				// of it by SerializeBinVersionSafe is not read here.
				int count = br.ReadInt32();
				for(int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception ex)
			{
				// Any read error stops the loop and returns false; fields read before the error
				// keep their new values.
				isRead = false;
				Error.AddError(ex.Message);
			}
			return isRead;
		}

		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var asset_field_hash = br.ReadString();
			var asset_field_hashstr = br.ReadString();
			// Absolute stream position just past this field's value, used only to skip a field no
			// delegate knows.
			int nextPos = br.ReadInt32();

			if (ReadField.ContainsKey(asset_field_hash))
			{
				ReadField[asset_field_hash](br, this);
			}
			else
			{
				// The ID hash is tried first and the name hash second, so a field still loads
				// after one of the two keys has changed.
				Error.AddError("DeserializeBinVersionSafe: HashID Asset." + asset_field_hashstr + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(asset_field_hashstr))
					ReadField[asset_field_hashstr](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName Asset." + asset_field_hashstr + " not found. Goto next field.");
					br.Position = nextPos;
				}
			}
		}

        #endregion

        #region Ver. 2. Сериализация Строковый режим, режим сохранения по идентификаторам. 
        
        /// <summary>
        /// Вычисление максимального размера объекта при сериализации
        /// </summary>
        /// <param name="pc"></param>
        public virtual void CalcMaxSize(ProgressCalc pc)
		{
			// Adds two steps for the object open and end items, plus one for each nonzero field,
			// matching the items Save writes.
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			pc.MaxValue++;
		}
        
        /// <summary>
        /// Бинарная сериализация объекта в файл
        /// </summary>
        /// <param name="fileName">Имя для сохранения файла</param>
		/// <param name="prg">Отслеживание процесса записи</param>
        public virtual void Save(string fileName, ProgressCalc prg = null)
		{
            if (prg != null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
                // The hash attribute is the unsigned text of GetHashCode, so it is not stable
                // between runs.
                Save(fs, "Asset", "657FA99E660603D5", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

        /// <summary>
        /// Строковая сериализация объекта в файл
        /// </summary>
        /// <param name="fileName">Имя для сохранения файла</param>
		/// <param name="prg">Отслеживание процесса записи</param>
        public virtual void SaveStr(string fileName, ProgressCalc prg = null)
		{
            if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
                Save(fs, "Asset", "657FA99E660603D5", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Сериализация объекта в сетевой или файловый поток
        /// </summary>
        /// <param name="fs">Объект интерфейса к сетевому или файловому потоку</param>
        /// <param name="objName">Имя тега объекта</param>
        /// <param name="objID">Идентификатор класса объекта</param>
        /// <param name="objHash">Имя класса объекта</param>
        /// <param name="key">Имя ключа объекта в хэш таблице коллекции</param>
        public virtual void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			
			// An empty objID writes the header without class and field IDs; the end item then
			// carries an empty FieldID.
			if (objID != "")
			{
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "657FA99E660603D5", FieldID = objID, KeyValue = key, Hash = objHash });
			}
			else
			{
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
            // Zero fields are left out, so a loader keeps whatever value the object already had
            // for them.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            }
            if (Name_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            }
            if (Description_TagID != 0)
            {
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});

		}
        #endregion

        #region Ver. 2. Десериализация Строковый режим, режим загрузки по идентификаторам. 

        /// <summary>
        /// Бинарная десериализация объекта из файла
        /// </summary>
        /// <param name="fileName">Имя файла, для загрузки объекта</param>
		/// <param name="prg">Отслеживание процесса чтения</param>
        public virtual void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
                }
            }
        }

        /// <summary>
        /// Строковая десериализация объекта из файла
        /// </summary>
        /// <param name="fileName">Имя файла, для загрузки объекта</param>
		/// <param name="prg">Отслеживание процесса чтения</param>
        public virtual void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
                }
            }
        }

        /// <summary>
        /// Десериализация объекта из сетевого или файлового потока
        /// </summary>
        /// <param name="sr">Объект строкового десереализатора объекта</param>
        public virtual void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem FS = sr.Read();
				// Any end item stops reading, so nested objects must consume their own end items
				// before control comes back here.
				if (FS.Mode == 'E') return;
				switch (FS.FieldID)
				{
case "357FA9A67F0609F1": // ID, long, 
{
                            FSItem tagLine = FS;
                            if (FS.FieldType == "Long")
                            {
                                // The starting item comes from the case match and is never an end
                                // item, so this check is not expected to hit.
                                if(tagLine.Mode == 'E' && tagLine.FieldID == "357FA9A67F0609F1")
                                {
                                    continue;
                                }
                                ID = tagLine.AsLong();
                            }
                            else
                            {
                                // A field of an unexpected type is skipped by reading on to its
                                // matching end item or to the end of the file.
                                if (tagLine.Mode != 'E' || (tagLine.Mode == 'E' && tagLine.FieldID != "357FA9A67F0609F1"))
                                {                    
                                    do
                                    {
                                        tagLine = sr.Read();
                                        if (tagLine.Mode == 'E' && tagLine.FieldID == "357FA9A67F0609F1")
                                            break;
                                    } while (!sr.EndFile);
                                }

                            }

} 
break; 
case "6F7FA9A2B20607D9": // Name, long, 
{
                            FSItem tagLine = FS;
                            if (FS.FieldType == "Long")
                            {
                                if(tagLine.Mode == 'E' && tagLine.FieldID == "6F7FA9A2B20607D9")
                                {
                                    continue;
                                }
                                Name_TagID = tagLine.AsLong();
                            }
                            else
                            {
                                if (tagLine.Mode != 'E' || (tagLine.Mode == 'E' && tagLine.FieldID != "6F7FA9A2B20607D9"))
                                {                    
                                    do
                                    {
                                        tagLine = sr.Read();
                                        if (tagLine.Mode == 'E' && tagLine.FieldID == "6F7FA9A2B20607D9")
                                            break;
                                    } while (!sr.EndFile);
                                }

                            }

} 
break; 
case "17976768E706B668": // Description, long, 
{
                            FSItem tagLine = FS;
                            if (FS.FieldType == "Long")
                            {
                                // Reads the value under the same condition the ID and Name cases
                                // test; any order change must keep the three cases alike.
                                if (tagLine.Mode != 'E' || (tagLine.Mode == 'E' && tagLine.FieldID != "17976768E706B668"))
                                {
                                    Description_TagID = tagLine.AsLong();
                                }
                                
                            }
                            else
                            {
                                if (tagLine.Mode != 'E' || (tagLine.Mode == 'E' && tagLine.FieldID != "17976768E706B668"))
                                {                    
                                    do
                                    {
                                        tagLine = sr.Read();
                                        if (tagLine.Mode == 'E' && tagLine.FieldID == "17976768E706B668")
                                            break;
                                    } while (!sr.EndFile);
                                }

                            }

} 
break; 

				}
			}
        }
        #endregion

        #region Ver. 2. Десериализация из текстового файла или потока, по имени параметра (файл с одним объектом: начинается с префикса [Object] и заканчивается: [End Object]).
        
        /// <summary>
        /// Загрузка объекта из полного потока текста, ориентированного к загрузке модов
        /// </summary>
        /// <param name="data">Полный поток текста с данными объекта</param>
        public virtual void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					// Only an object tagged "Asset" is read; an item with no fields leaves this
					// object unchanged.
					var item = sr.RootObject.ReadObject("Asset");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							LoadMod(item);
					}
					catch (Exception ex)
					{
						// Rethrowing this way resets the stack trace to this line.
						throw ex;
					}
					finally
					{
						// The root object is freed even when LoadMod throws.
						sr.RootObject.Free();
					}
                }
            }
        }

        /// <summary>
        /// Загрузка объекта из блока текста входящего в состояние коллекции, или из полного потока (потока с объектом )
        /// </summary>
        /// <param name="sr">Объект интерфейса к файлу или потоку</param>
        public virtual void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
            if (sr.Exists("ID"))
            {
                // Each field is set only when present, so a mod can override some fields and keep
                // the rest.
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
        }
            
        /// <summary>
        /// Инициализация объекта из данных полного потока текста, ориентированного к загрузке модов (работает после завершения инициализации всех объектов)
        /// </summary>
        /// <param name="data">Полный поток текста с данными инициализации объекта</param>
        public virtual void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject("Asset");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
							InitMod(item);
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

        /// <summary>
        /// Инициализация объекта из блока текста входящего в состояние коллекции, или из полного потока (потока с объектом )
        /// </summary>
        /// <param name="sr">Объект интерфейса к файлу или потоку</param>
        public virtual void InitMod(ReadItem sr)
		{
		}
        #endregion

        #region Ver. 3. Set Methods For Serialize And Deserialize. JSON. JTOKEN.
        public virtual string Serialize(string tag_name)
		{
			// An empty tag falls back to "Asset"; a null tag does not.
			if (tag_name == "") tag_name = "Asset";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
            }
        }

        public virtual void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "Asset";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
            // The class ID is written first, and Deserialize loads fields only when it matches
            // this value.
            sw.WriteField("ClassID", 0x657FA99E660603D5);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteEndObject(tag_name);
		}

		public static Asset Deserialize(string data, string tag_name, bool isStatic = false)
        {
			if (tag_name == "") tag_name = "Asset";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							Asset newObj = new Asset();
							// When the class ID does not match, the object is still returned, with
							// its fresh ID and zero tags.
							if(item.ReadInt64("ClassID") == 0x657FA99E660603D5)
								newObj.Deserialize(item, isStatic);
							return newObj;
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
			return null;
		}
		
		public virtual void Deserialize(ReadItem sr, bool isStatic = false)
        {
			if (sr == null) return;
            // The non-short-circuit & means Exists runs even when isStatic is false.
            if(sr.Exists("StaticObjectID") & isStatic) 
            {
                Asset_ObjectID = sr.ReadInt64("StaticObjectID");
                // The first registration of a static ID wins; a later object with the same ID is
                // not added.
                if(Asset_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Asset_ObjectID))
                    ClassCreator.AllStaticObjects[Asset_ObjectID] = this;
            }
            // Unlike LoadMod, every field is read without a presence check, so missing fields take
            // whatever ReadInt64 returns for a missing key.
            ID = sr.ReadInt64("ID");
            Name_TagID = sr.ReadInt64("Name");
            Description_TagID = sr.ReadInt64("Description");
		}        

        #endregion        

    }
}
