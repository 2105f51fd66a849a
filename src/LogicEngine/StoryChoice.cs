/*
 * Holds one selectable story option and converts it to and from several storage forms. The option
 * has a next story line, a driving force and an optional required item type, and IsAvailable
 * checks that item against a party's inventory. The storage forms are packed dictionaries, a plain
 * binary stream, a field-tagged binary stream, a POUCH item file and a POUCH string, and mod text
 * can patch the option too. Every format handles the three references the same way. A registered
 * static object is written as its ID and found again through ClassCreator's registries; any other
 * object is written in full the first time and as a key after that. The writer tracks these keys
 * per pass and the reader keeps a matching key-to-instance table, so shared and cyclic graphs are
 * written once and rebuilt as the same instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;


namespace LogicEngine
{
    /// <summary>
    /// ID, Name_TagID, Description_TagID, Name, Description and HashID are used throughout but not
    /// declared here; they come from the base class chain.
    /// </summary>
    public class StoryChoice : Asset, IPackable, IClonable
	{
        /// <summary>
        /// Runs once before the type is first used and fills ReadField, the dispatch table of the
        /// field-tagged binary reader. Each field is stored under two keys, one hashed from a
        /// numeric pair and one from its name and type text. DeserializeFieldVersionSafe can
        /// therefore match a record by either of the two keys SerializeBinVersionSafe writes.
        /// </summary>
        static StoryChoice()
		{
            /*Инициализация таблицы наследования для StoryChoice ReadField*/
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate(GBufferReader br, LogicEngine.StoryChoice obj) {	obj.ID = br.ReadInt64();};
			// Name and Description travel as tag IDs (longs), not as text; only Name_TagID and
			// Description_TagID are filled.
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate(GBufferReader br, LogicEngine.StoryChoice obj) {	obj.Name_TagID = br.ReadInt64();};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate(GBufferReader br, LogicEngine.StoryChoice obj) {	obj.Description_TagID = br.ReadInt64();};
			// A reference field starts with an Int32 marker. -1 means null, -2 means a static
			// object ID follows, and any other value is the key the writer took from the object's
			// HashID.
			ReadField[Utils.GetHash("NextLine", "BaseStoryLine")] = ReadField[Utils.GetHash(7861379904095581940, 3177641179135253157)] = delegate(GBufferReader br, LogicEngine.StoryChoice obj) { 
                int startReadPosition = 0;
                startReadPosition = br.ReadInt32();
                if (startReadPosition == -1) obj.NextLine = null;
                else if (startReadPosition == -2)
                {
                    var oid = br.ReadInt64();
                    // A zero ID, or one missing from ClassCreator.StaticObjects, gives null rather
                    // than an exception, so the link loads empty.
                    if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid))
                        obj.NextLine = (LogicEngine.BaseStoryLine)ClassCreator.StaticObjects[oid];
                    else
                        obj.NextLine = null;
                }
                else if (br.ContainReadObject(startReadPosition))
                    obj.NextLine = (LogicEngine.BaseStoryLine)br.GetReadObject(startReadPosition);
                else
                {
                    // The key has not been seen yet in this stream, so the body follows: its type
                    // name string, then its tagged fields. If ClassCreator.Create does not return
                    // a BaseStoryLine, the field stays null.
                    obj.NextLine = ClassCreator.Create(br.ReadString()) as LogicEngine.BaseStoryLine;
                    if (obj.NextLine != null)
                    {
                        // Registered before the body is read, so a nested object that refers back
                        // to the same key gets this instance instead of a second one.
                        br.AddToReadObject(startReadPosition, obj.NextLine);
                        obj.NextLine.DeserializeBinVersionSafe(br);
                    }
                }
			};
			// Same marker layout and registration order as the NextLine reader, cast to
			// DrivingForce; the RequiredItemType reader below repeats it for clItemType.
			ReadField[Utils.GetHash("DrivingForce", "DrivingForce")] = ReadField[Utils.GetHash(8958279996166805709, 7434365836770562037)] = delegate(GBufferReader br, LogicEngine.StoryChoice obj) { 
                int startReadPosition = 0;
                startReadPosition = br.ReadInt32();
                if (startReadPosition == -1) obj.DrivingForce = null;
                else if (startReadPosition == -2)
                {
                    var oid = br.ReadInt64();
                    if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid))
                        obj.DrivingForce = (LogicEngine.DrivingForce)ClassCreator.StaticObjects[oid];
                    else
                        obj.DrivingForce = null;
                }
                else if (br.ContainReadObject(startReadPosition))
                    obj.DrivingForce = (LogicEngine.DrivingForce)br.GetReadObject(startReadPosition);
                else
                {
                    obj.DrivingForce = ClassCreator.Create(br.ReadString()) as LogicEngine.DrivingForce;
                    if (obj.DrivingForce != null)
                    {
                        br.AddToReadObject(startReadPosition, obj.DrivingForce);
                        obj.DrivingForce.DeserializeBinVersionSafe(br);
                    }
                }
			};
			ReadField[Utils.GetHash("RequiredItemType", "clItemType")] = ReadField[Utils.GetHash(1713982405347630504, 1405742100731796767)] = delegate(GBufferReader br, LogicEngine.StoryChoice obj) { 
                int startReadPosition = 0;
                startReadPosition = br.ReadInt32();
                if (startReadPosition == -1) obj.RequiredItemType = null;
                else if (startReadPosition == -2)
                {
                    var oid = br.ReadInt64();
                    if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid))
                        obj.RequiredItemType = (LogicEngine.clItemType)ClassCreator.StaticObjects[oid];
                    else
                        obj.RequiredItemType = null;
                }
                else if (br.ContainReadObject(startReadPosition))
                    obj.RequiredItemType = (LogicEngine.clItemType)br.GetReadObject(startReadPosition);
                else
                {
                    obj.RequiredItemType = ClassCreator.Create(br.ReadString()) as LogicEngine.clItemType;
                    if (obj.RequiredItemType != null)
                    {
                        br.AddToReadObject(startReadPosition, obj.RequiredItemType);
                        obj.RequiredItemType.DeserializeBinVersionSafe(br);
                    }
                }
			};
			/*Конец*/
		}
		/// <summary>
		/// Static hook called for each instance built by the parameterless constructor, which
		/// includes the instances made by UnPack, DeserializeObject and
		/// DeserializeObjectVersionSafe. The copy constructor does not call it.
		/// </summary>
		public static Action<StoryChoice> OnObjectCreated;
		
		/// <summary>
		/// Нужно для сохранения
		/// </summary>
		public int Pack_Num = 0;
		/// <summary>
		/// Stamp of the last Pack pass that emitted this object. With Pack_Num it lets a second
		/// visit in the same pass return a reference string instead of adding another entry.
		/// </summary>
		public long Pack_ID = 0;
		/// <summary>
		/// Идентификатор статического объекта
		/// </summary>
		public long StoryChoice_ObjectID = 0;
		
		/// <summary>
		/// Signature of the ReadField entries: each one reads one field's value from the stream
		/// into obj.
		/// </summary>
		private delegate void DReadStoryChoiceField(GBufferReader br, LogicEngine.StoryChoice obj);
		
		/// <summary>
		/// Shared by all instances and filled only by the static constructor. Its keys are the
		/// strings DeserializeFieldVersionSafe reads as HashName or Name.
		/// </summary>
		private static  Dictionary<string, DReadStoryChoiceField> ReadField = new Dictionary<string, DReadStoryChoiceField>();
		


		
		
		

        #region Global
        /// <summary>
        /// Следующая сюжетная линия
        /// </summary>
        public BaseStoryLine NextLine;

        /// <summary>
        /// Побуждение направляющее игрока к выбору этого варианта.
        /// </summary>
        public DrivingForce DrivingForce;

        /// <summary>
        /// Необходимый для выполнения выбора клиентом предмет.
        /// </summary>
        public clItemType RequiredItemType;
        #endregion

        /// <summary>
        /// Определяет возможность выбора StoryChoice из перечня
        /// </summary>
        public bool IsAvailable(MovingParty gamePlayerParty)
        {
            // Starts true, so a choice with no required item is always available. With an item
            // set, the result is true only when the party inventory's FindItem returns non-null.
            // Example: RequiredItemType null gives true; an item type the party does not carry
            // gives false.
            bool Result = true;
            if (RequiredItemType != null)
                Result = Result & (gamePlayerParty.Inventory.FindItem(RequiredItemType) != null);

            return Result;
        }

        /*Шаблонные методы Asset*/
        #region Asset
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Pack compares a nonzero value against ClassCreator.StaticObjects and, when it is found
        /// there, writes only a reference string instead of this object's fields.
        /// </summary>
        public override long Static_ObjectID { get { return StoryChoice_ObjectID; } }

        /// <summary>
        /// Инициализация данных
        /// </summary>
        public StoryChoice()
        {
            // With no subscriber nothing happens. A subscriber sees the object before any
            // deserializer that built it has filled its fields.
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        
        
        
        
        
        
        
        
        
        /// <summary>
        /// Получение массива ссылок на значимые поля объекта. В основном значимые поля это варианты AssetRef и производных на них.
        /// Если goInDeep = true - то список ассетов дополняется всеми дочерними объектами, у которых есть ссылки
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Adds no fields of this type; the base call always gets goInDeep as false.
            base.GetFieldList(list, false);
        }
        /// <summary>
        /// Получение массива ссылок на игровые спосбности: заклинания, особые свойства юнитов и тд
        /// Если goInDeep = true - то список ассетов дополняется всеми дочерними объектами, у которых есть ссылки
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Adds nothing of its own and passes goInDeep to the base unchanged.
            base.GetAbilityFieldList(list, goInDeep);
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        ~StoryChoice()
        {
        }
        /// <summary>
        /// Копирование
        /// </summary>
		public void CopyFrom(StoryChoice obj)
        {
        	// A null source leaves this object untouched. The ID is copied, so both objects carry
        	// the same ID, while Name_TagID and Description_TagID keep this object's values. The
        	// references are shared, not cloned.
        	if (obj == null) return;
        	
			this.ID = obj.ID;
			NextLine = obj.NextLine;
			DrivingForce = obj.DrivingForce;
			RequiredItemType = obj.RequiredItemType;
        }

        /// <summary>
        /// Копирующий конструктор
        /// </summary>
		public StoryChoice(StoryChoice obj)
        {
        	// A null source leaves a default object. Unlike CopyFrom, the copy gets a fresh ID
        	// from Uin.NewUIN, and the name and description tag IDs are copied.
        	if (obj == null) return;
        	
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
			// Both branches assign the same instance, so the copy shares NextLine, DrivingForce
			// and RequiredItemType with the source whether or not they are registered static
			// objects.
			if (obj.NextLine != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.NextLine.Static_ObjectID))
					this.NextLine = obj.NextLine;//не клонируем ссылки
				else
					this.NextLine = obj.NextLine;
			}
			else
    			this.NextLine = null;
			if (obj.DrivingForce != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.DrivingForce.Static_ObjectID))
					this.DrivingForce = obj.DrivingForce;//не клонируем ссылки
				else
					this.DrivingForce = obj.DrivingForce;
			}
			else
    			this.DrivingForce = null;
			if (obj.RequiredItemType != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.RequiredItemType.Static_ObjectID))
					this.RequiredItemType = obj.RequiredItemType;//не клонируем ссылки
				else
					this.RequiredItemType = obj.RequiredItemType;
			}
			else
    			this.RequiredItemType = null;
        }
        /// <summary>
        /// Очищает все ссылки на другие объекты для облегчения работы сборщика мусора
        /// А так же включает сборку мусора для этого объекта
        /// </summary>
		public override void Clear()
		{
    		// Clear goes to each non-null reference first; base Clear for this object runs last.
    		if (NextLine != null) NextLine.Clear();
    		if (DrivingForce != null) DrivingForce.Clear();
    		if (RequiredItemType != null) RequiredItemType.Clear();
        	base.Clear();
		}
        
		/// <summary>
        /// Клонирующий конструктор
        /// </summary>
		public StoryChoice Clone()
        {
        	// Clone, CloneObject and CloneParent all return the copy constructor's result: a new
        	// ID with shared references.
        	return new StoryChoice(this);
        }
        
        /// <summary>
        /// Клонирующий конструктор
        /// </summary>
		public object CloneObject()
        {
        	return new StoryChoice(this);
        }

        /// <summary>
        /// Клонирующий конструктор
        /// </summary>
		public Asset CloneParent()
        {
        	return new StoryChoice(this);
        }
        #endregion




        #region Pack
        /// <summary>
        /// Метод упаковки объектов и ссылок
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            // Entry point for dictionary packing: the list gets one dictionary per non-static
            // object reached from here.
            var packList = new List<Dictionary<string, object>>();
            // The clock ticks serve as the stamp for this pass; any object whose Pack_ID equals it
            // has already been emitted in this pass.
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);   
            return packList;
        }
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string clName = GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return clName + "#" + Static_ObjectID;

            // Second visit in the same pass: returns the index reference recorded earlier, which
            // also stops recursion on cycles.
            if (Pack_ID == packID)
                return clName + "#" + Pack_Num;

            var dict = new Dictionary<string, object>();
            // The entry is added, and Pack_ID set, before the references are packed. A reference
            // chain that comes back to this object therefore hits the check above instead of
            // recursing.
            int count = Global.AddItem(packList, dict);
            Pack_ID = packID;
            Pack_Num = count;
            dict["Pack_Num"] = count;
            dict["ID"] = ID.ToString();
            // Name and Description are emitted only when the inherited text properties are
            // non-null. The value written is the tag ID as a decimal string, which UnPack reads
            // back with Convert.ToInt64.
            if (Name != null) dict["Name"] = Name_TagID.ToString();
            if (Description != null) dict["Description"] = Description_TagID.ToString();
            // Each reference stores what its own Pack returns: the reference string of a static
            // object or of its packed entry.
            if (NextLine != null)
                dict["NextLine"] = NextLine.Pack(packList, packID);
            if (DrivingForce != null)
                dict["DrivingForce"] = DrivingForce.Pack(packList, packID);
            if (RequiredItemType != null)
                dict["RequiredItemType"] = RequiredItemType.Pack(packList, packID);

            // This "StoryChoice#n" string is what a parent stores in its dictionary for this
            // field.
            return clName + "#" + count;
        }

        /// <summary>
        /// Unpacking starts at entry 0, so the root object is read from the first entry. An empty
        /// list or a null first entry gives null.
        /// </summary>
        public static StoryChoice UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>(); 
                return (StoryChoice)UnPack(packList, 0, objList);
            }
            return null;
        }
        /// <summary>
        /// id is either a static object ID or an index into packList. objList maps indexes already
        /// rebuilt in this unpack call to their instances.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // Any set bit above bit 31 marks a static object ID (for example 1L << 32), which is
            // looked up in ClassCreator.StaticObjects and gives null if absent. Smaller values are
            // taken as indexes.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                var n = (int)id;
                object obj;
                // An index that has already been rebuilt returns the same instance, so shared and
                // cyclic references end up as one object.
                if (objList.TryGetValue(n, out obj))
                    return obj;
                else if (n < packList.Count)
                {
                    var dict = packList[n];
                    var result = new StoryChoice();
                    // Registered before its fields are read, so a nested object that points back
                    // to index n gets this instance.
                    objList[n] = result;//Регистрируем созданный объект
                    // A missing key keeps the default. Values go through Convert, so both the
                    // strings Pack writes and boxed numbers are accepted.
                    if (dict.TryGetValue("Pack_Num", out obj)) result.Pack_Num = Convert.ToInt32(obj);
                    if (dict.TryGetValue("ID", out obj)) result.ID = Convert.ToInt64(obj);
                    if (dict.TryGetValue("Name", out obj)) result.Name_TagID = Convert.ToInt64(obj);
                    if (dict.TryGetValue("Description", out obj)) result.Description_TagID = Convert.ToInt64(obj);
                    // Nested references are rebuilt by ClassCreator.UnPack with the same objList,
                    // so back-reference tracking is shared across types.
                    if (dict.TryGetValue("NextLine", out obj)) result.NextLine = (BaseStoryLine)ClassCreator.UnPack(obj, packList, objList);
                    if (dict.TryGetValue("DrivingForce", out obj)) result.DrivingForce = (DrivingForce)ClassCreator.UnPack(obj, packList, objList);
                    if (dict.TryGetValue("RequiredItemType", out obj)) result.RequiredItemType = (clItemType)ClassCreator.UnPack(obj, packList, objList);
                    return result;
                }
            }
            // Reached for a static ID that is not registered, or for an index past the end of
            // packList.
            return null;
        }
        #endregion


        /*Быстрая версия функций записи и чтения объекта*/
		#region Binary
        /// <summary>
        /// Запись в бинарный файл
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the plain binary form; File.WriteAllBytes replaces any existing file of that
            // name.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// The same bytes passed through Utils.CompressData; DeserializeFromBinFileZip reads them
        /// back.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        /// <summary>
        /// Each call uses a fresh writer, so tracking of saved objects starts empty every time.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Plain layout: the type name, the three longs in fixed order, then each reference as a
        /// marker. There are no field tags, so DeserializeBin must read in exactly this order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The reader's caller consumes this name (ClassCreator.Create(br.ReadString()) in the
            // reference readers), not DeserializeBin itself.
            bw.Write("StoryChoice");
            /*ID*/
            bw.Write(ID);
            /*Name_TagID*/
            bw.Write(Name_TagID);
            /*Description_TagID*/
            bw.Write(Description_TagID);
            /*NextLine*/
            if (NextLine == null)
                bw.Write(-1);
            else if (NextLine.Static_ObjectID != 0)
            {
                // -2 followed by the static ID; the reader resolves it through
                // ClassCreator.StaticObjects.
                bw.Write(-2);
                bw.Write(NextLine.Static_ObjectID);
            }
            else
            {
                // HashID is written as the key, and the body follows only on its first occurrence
                // in this writer. Example: two choices sharing one line write its body once and
                // its key twice.
                var h = NextLine.HashID;
                bw.Write(h);
                if (!bw.ContainSavedObject(h))
                {
                    // Marked before recursing, so a cycle back to this object writes only the key.
                    bw.AddToSaveObject(h);
                    NextLine.SerializeBin(bw);
                }
            }
            /*DrivingForce*/
            if (DrivingForce == null)
                bw.Write(-1);
            else if (DrivingForce.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(DrivingForce.Static_ObjectID);
            }
            else
            {
                var h = DrivingForce.HashID;
                bw.Write(h);
                if (!bw.ContainSavedObject(h))
                {
                    bw.AddToSaveObject(h);
                    DrivingForce.SerializeBin(bw);
                }
            }
            /*RequiredItemType*/
            if (RequiredItemType == null)
                bw.Write(-1);
            else if (RequiredItemType.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(RequiredItemType.Static_ObjectID);
            }
            else
            {
                var h = RequiredItemType.HashID;
                bw.Write(h);
                if (!bw.ContainSavedObject(h))
                {
                    bw.AddToSaveObject(h);
                    RequiredItemType.SerializeBin(bw);
                }
            }
        }

        #region SafeVersion
        /// <summary>
        /// Запись в бинарный файл
        /// </summary>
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
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Field-tagged layout: type name, field count, then for each field a hashed key, a name
        /// key, an end-position slot and the value. The end position lets a reader jump over a
        /// field it does not know.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("StoryChoice");

            // Must equal the number of field records written below (six), because the reader loops
            // exactly that many times.
            int count = 6;
            /*Записываем количество Field*/
            bw.Write(count);             
            /*Записываем ID поля, смещение и данные*/
            bw.Write(Utils.GetHash(3854986338613201393,8));bw.Write(Utils.GetHash("ID","long"));var sposID = bw.Position;bw.Write(sposID);/*ID*/ bw.Write(ID);var eposID = bw.Position;bw.Position = sposID;bw.Write(eposID);bw.Position = eposID;
            // Each record, like the one above it, first fills the end slot with its own start
            // position and then writes the value. It then seeks back to overwrite the slot with
            // the position after the value and returns to the end. Example: slot at 40, value
            // ending at 52, so 52 is stored at 40.
            bw.Write(Utils.GetHash(8034326776488789977,8));bw.Write(Utils.GetHash("Name","long"));var sposName_TagID = bw.Position;bw.Write(sposName_TagID);/*Name_TagID*/ bw.Write(Name_TagID);var eposName_TagID = bw.Position;bw.Position = sposName_TagID;bw.Write(eposName_TagID);bw.Position = eposName_TagID;
            bw.Write(Utils.GetHash(1699941084605888104,8));bw.Write(Utils.GetHash("Description","long"));var sposDescription_TagID = bw.Position;bw.Write(sposDescription_TagID);/*Description_TagID*/ bw.Write(Description_TagID);var eposDescription_TagID = bw.Position;bw.Position = sposDescription_TagID;bw.Write(eposDescription_TagID);bw.Position = eposDescription_TagID;
            /*NextLine*/
            bw.Write(Utils.GetHash(7861379904095581940,3177641179135253157));bw.Write(Utils.GetHash("NextLine","BaseStoryLine"));var sposNextLine = bw.Position;bw.Write(sposNextLine);
            // Reference records use the same markers as SerializeBin, but nested bodies are
            // written in the field-tagged form so the ReadField readers can parse them.
            if (NextLine == null)
                bw.Write(-1);
            else if (NextLine.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(NextLine.Static_ObjectID);
            }
            else
            {
                var h = NextLine.HashID;
                bw.Write(h);
                if (!bw.ContainSavedObject(h))
                {
                    bw.AddToSaveObject(h);
                    NextLine.SerializeBinVersionSafe(bw);
                }
            }
            // The end slot is patched after the nested body, so skipping this field also skips any
            // nested object written inline.
            var eposNextLine = bw.Position;bw.Position = sposNextLine;bw.Write(eposNextLine);bw.Position = eposNextLine;
            /*DrivingForce*/
            bw.Write(Utils.GetHash(8958279996166805709,7434365836770562037));bw.Write(Utils.GetHash("DrivingForce","DrivingForce"));var sposDrivingForce = bw.Position;bw.Write(sposDrivingForce);
            if (DrivingForce == null)
                bw.Write(-1);
            else if (DrivingForce.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(DrivingForce.Static_ObjectID);
            }
            else
            {
                var h = DrivingForce.HashID;
                bw.Write(h);
                if (!bw.ContainSavedObject(h))
                {
                    bw.AddToSaveObject(h);
                    DrivingForce.SerializeBinVersionSafe(bw);
                }
            }
            var eposDrivingForce = bw.Position;bw.Position = sposDrivingForce;bw.Write(eposDrivingForce);bw.Position = eposDrivingForce;
            /*RequiredItemType*/
            bw.Write(Utils.GetHash(1713982405347630504,1405742100731796767));bw.Write(Utils.GetHash("RequiredItemType","clItemType"));var sposRequiredItemType = bw.Position;bw.Write(sposRequiredItemType);
            if (RequiredItemType == null)
                bw.Write(-1);
            else if (RequiredItemType.Static_ObjectID != 0)
            {
                bw.Write(-2);
                bw.Write(RequiredItemType.Static_ObjectID);
            }
            else
            {
                var h = RequiredItemType.HashID;
                bw.Write(h);
                if (!bw.ContainSavedObject(h))
                {
                    bw.AddToSaveObject(h);
                    RequiredItemType.SerializeBinVersionSafe(bw);
                }
            }
            var eposRequiredItemType = bw.Position;bw.Position = sposRequiredItemType;bw.Write(eposRequiredItemType);bw.Position = eposRequiredItemType;
        }
        #endregion
        /// <summary>
        /// Чтение из бинарного файла
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and this object keeps its current values.
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// Decompresses with Utils.DecompressData before reading; a missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// The reader made here holds the back-reference table, so that table covers only this
        /// call.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data))
                DeserializeBin(br);
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBin(br);
        }


        /// <summary>
        /// Reads the plain layout starting at ID. The type name SerializeBin writes first must
        /// already have been read by whoever chose this type.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int tmpVarStartReadPosition = 0;
            /*ID*/
            ID = br.ReadInt64();
            /*Name_TagID*/
            Name_TagID = br.ReadInt64();
            /*Description_TagID*/
            Description_TagID = br.ReadInt64();
            /*NextLine*/
            tmpVarStartReadPosition = br.ReadInt32();
            // -1 is null, -2 is a static ID, and any other value is the writer's HashID key.
            if (tmpVarStartReadPosition == -1)
                NextLine = null;
            else if (tmpVarStartReadPosition == -2)
            {
                var oid = br.ReadInt64();
                // A zero or unregistered static ID sets the field to null.
                if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid))
                    NextLine = (LogicEngine.BaseStoryLine)ClassCreator.StaticObjects[oid];
                else
                    NextLine = null;
            }
            else if (br.ContainReadObject(tmpVarStartReadPosition))
                NextLine = (LogicEngine.BaseStoryLine)br.GetReadObject(tmpVarStartReadPosition);
            else
            {
                // First occurrence of the key: the type name string picks the concrete class
                // through ClassCreator.Create. A result that is not a BaseStoryLine leaves the
                // field null.
                NextLine = ClassCreator.Create(br.ReadString()) as LogicEngine.BaseStoryLine;
                if (NextLine != null)
                {
                    // Registered before its body is read, so cycles back to this key resolve to
                    // this instance.
                    br.AddToReadObject(tmpVarStartReadPosition, NextLine);
                    // Nested objects are read in the plain format, matching how the plain writer
                    // saves them.
                    NextLine.DeserializeBin(br);
                }
            }
            /*DrivingForce*/
            tmpVarStartReadPosition = br.ReadInt32();
            // Same scheme for DrivingForce, and below it for RequiredItemType.
            if (tmpVarStartReadPosition == -1)
                DrivingForce = null;
            else if (tmpVarStartReadPosition == -2)
            {
                var oid = br.ReadInt64();
                if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid))
                    DrivingForce = (LogicEngine.DrivingForce)ClassCreator.StaticObjects[oid];
                else
                    DrivingForce = null;
            }
            else if (br.ContainReadObject(tmpVarStartReadPosition))
                DrivingForce = (LogicEngine.DrivingForce)br.GetReadObject(tmpVarStartReadPosition);
            else
            {
                DrivingForce = ClassCreator.Create(br.ReadString()) as LogicEngine.DrivingForce;
                if (DrivingForce != null)
                {
                    br.AddToReadObject(tmpVarStartReadPosition, DrivingForce);
                    DrivingForce.DeserializeBin(br);
                }
            }
            /*RequiredItemType*/
            tmpVarStartReadPosition = br.ReadInt32();
            if (tmpVarStartReadPosition == -1)
                RequiredItemType = null;
            else if (tmpVarStartReadPosition == -2)
            {
                var oid = br.ReadInt64();
                if (oid != 0 && ClassCreator.StaticObjects.ContainsKey(oid))
                    RequiredItemType = (LogicEngine.clItemType)ClassCreator.StaticObjects[oid];
                else
                    RequiredItemType = null;
            }
            else if (br.ContainReadObject(tmpVarStartReadPosition))
                RequiredItemType = (LogicEngine.clItemType)br.GetReadObject(tmpVarStartReadPosition);
            else
            {
                RequiredItemType = ClassCreator.Create(br.ReadString()) as LogicEngine.clItemType;
                if (RequiredItemType != null)
                {
                    br.AddToReadObject(tmpVarStartReadPosition, RequiredItemType);
                    RequiredItemType.DeserializeBin(br);
                }
            }
        }

        /// <summary>
        /// Чтение объекта
        /// </summary>
        public static StoryChoice DeserializeObject(byte[] data)
        {
            // Builds a new instance, which fires OnObjectCreated, and fills it with
            // DeserializeBin.
            using (var br = new GBufferReader(data))
                return DeserializeObject(br);
        }
        public static StoryChoice DeserializeObject(GBufferReader br)
        {
            var result = new StoryChoice();
            result.DeserializeBin(br);
            return result;
        }

		#region SafeVersion
        /// <summary>
        /// Чтение из бинарного файла
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns false instead of throwing when a field read fails. The exception message
            // goes to Error, and fields read before the failure keep their new values.
            bool result = true;
            try
            {
                // This is the field count written by SerializeBinVersionSafe. Each record carries
                // its own keys, so the records may arrive in any order.
                var count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch(Exception er)
            {
                result = false;
                Error.AddError(er.Message);
            }
            return result;
        }
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // HashName and Name are the two keys at the start of each record; pos is the record's
            // end position.
            var HashName = br.ReadString();
            var Name = br.ReadString();
            var pos = br.ReadInt32();
            // The hashed key is tried first, then the name key, and each miss adds an entry to
            // Error.
            if (ReadField.ContainsKey(HashName))
            	ReadField[HashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID StoryChoice." + Name + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(Name))
                	ReadField[Name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName StoryChoice." + Name + " not found. Goto next field.");
                    // When neither key is known, the reader jumps to the end position so the next
                    // record starts in the right place, and this field's value is dropped.
                    br.Position = pos;
                    return;
                }
            }
        }
        /// <summary>
        /// Decompresses, then reads the field-tagged form; a missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }
        /// <summary>
        /// Чтение из бинарного файла
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }
        /// <summary>
        /// A fresh reader per call keeps back-reference tracking local to these bytes; the bool
        /// result of the inner call is discarded.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
                DeserializeBinVersionSafe(br);
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBinVersionSafe(br);
        }

        /// <summary>
        /// Чтение объекта
        /// </summary>
        public static StoryChoice DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data))
                return DeserializeObjectVersionSafe(br);
        }
        /// <summary>
        /// A new instance, firing OnObjectCreated, is filled by the field-tagged reader. A failed
        /// read still returns the partly filled object.
        /// </summary>
        public static StoryChoice DeserializeObjectVersionSafe(GBufferReader br)
        {
            var result = new StoryChoice();
            result.DeserializeBinVersionSafe(br);
            return result;
        }
        #endregion
        #endregion

        #region POUCH
		/// <summary>
		/// Рассчет колличества циклов загрузки/записи для отображения прогресса
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Counts the items Save will write. That is one for this object's opening item, one
			// per nonzero scalar, one per static or repeated reference, a recursive count for each
			// reference met for the first time, and one for the closing item. Example: ID set,
			// both tags zero, NextLine static, others null gives MaxValue +2 and IncMax twice.
			pc.MaxValue++;
			if (ID != 0) pc.IncMax();
			if (Name_TagID != 0) pc.IncMax();
			if (Description_TagID != 0) pc.IncMax();
			if (NextLine != null)
			{
				// Uses pc.ObjSet the same way Save uses fs.ObjSet, so an object reached twice is
				// counted in full once and as a single step afterwards.
				if (NextLine.BaseStoryLine_ObjectID != 0)
                	pc.IncMax();
            	else if (!pc.ObjSet.Contains(NextLine.GetHashCode()))
            	{
                	pc.ObjSet.Add(NextLine.GetHashCode());
                	NextLine.CalcMaxSize(pc);
            	}
            	else
                	pc.IncMax();
			}
			if (DrivingForce != null)
			{
				if (DrivingForce.DrivingForce_ObjectID != 0)
                	pc.IncMax();
            	else if (!pc.ObjSet.Contains(DrivingForce.GetHashCode()))
            	{
                	pc.ObjSet.Add(DrivingForce.GetHashCode());
                	DrivingForce.CalcMaxSize(pc);
            	}
            	else
                	pc.IncMax();
			}
			if (RequiredItemType != null)
			{
				if (RequiredItemType.clItemType_ObjectID != 0)
                	pc.IncMax();
            	else if (!pc.ObjSet.Contains(RequiredItemType.GetHashCode()))
            	{
                	pc.ObjSet.Add(RequiredItemType.GetHashCode());
                	RequiredItemType.CalcMaxSize(pc);
            	}
            	else
                	pc.IncMax();
			}
			pc.MaxValue++;
		}
        /// <summary>
        /// Запись в файл POUCH STRING
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
			// Progress totals are computed first so the saver can report against them; prg may be
			// null.
			if (prg != null) CalcMaxSize(prg);
			byte[] buf = null;
			using (var fsa = new FileStringSaver(prg))
			{
            	// Root call: this type's name and class ID string, with the unsigned GetHashCode
            	// as the hash. The whole output is buffered in memory and written to the file
            	// once.
            	Save(fsa, "StoryChoice", "3C193B543E02F3D1", ((uint)GetHashCode()).ToString());
            	buf = fsa.ToArray();
			}
            File.WriteAllBytes(fileName, buf);
        }
        /// <summary>
        /// Same item stream as Save, but FileStringSaver gets the file name instead of collecting a
        /// byte array.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
			if (prg != null) CalcMaxSize(prg);
			using (var fsa = new FileStringSaver(fileName, prg))
            	Save(fsa, "StoryChoice", "3C193B543E02F3D1", ((uint)GetHashCode()).ToString());
        }
        /// <summary>
        /// Writes an 'O' item that opens this object, one 'P' item per stored field, and an 'E'
        /// item that closes it. Load stops at that 'E'.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
			// When objID is empty, the opening item carries only the name, key and hash.
			if (objID != "")
				fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "3C193B543E02F3D1", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash });
			{
				// Zero scalars are left out entirely; on load the field then keeps its current
				// value.
				if (ID != 0) fs.Write(new FSItem('P') {Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
				if (Name_TagID != 0) fs.Write(new FSItem('P') {Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
				if (Description_TagID != 0) fs.Write(new FSItem('P') {Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
				if (NextLine != null)
				{
					// Static reference: a single 'P' item carrying the static ID.
					if (NextLine.BaseStoryLine_ObjectID != 0)
						fs.Write(new FSItem('P') {Name = "NextLine", ClassID = "2C193FD10A029AA5", FieldType = "Class", FieldID = "6D193B5F1402F6F4", StaticID = NextLine.BaseStoryLine_ObjectID.ToString()});
					else if (!fs.ObjSet.Contains(NextLine.GetHashCode()))
					{
    					// First sight in this save: the object is added to fs.ObjSet before
    					// nesting, so a cycle back to it writes the hash-only item below. The
    					// nested object is written as its own 'O'…'E' block under this field ID.
    					fs.ObjSet.Add(NextLine.GetHashCode());
						NextLine.Save(fs, "NextLine", "6D193B5F1402F6F4", ((uint)NextLine.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') {Name = "NextLine",  Hash = ((uint)NextLine.GetHashCode()).ToString(), ClassID = "2C193FD10A029AA5", FieldType = "Class", FieldID = "6D193B5F1402F6F4"});
				}
				// Same three cases for DrivingForce, and below it for RequiredItemType.
				if (DrivingForce != null)
				{
					if (DrivingForce.DrivingForce_ObjectID != 0)
						fs.Write(new FSItem('P') {Name = "DrivingForce", ClassID = "672C2C56EF024FF5", FieldType = "Class", FieldID = "7C5234318A0298CD", StaticID = DrivingForce.DrivingForce_ObjectID.ToString()});
					else if (!fs.ObjSet.Contains(DrivingForce.GetHashCode()))
					{
    					fs.ObjSet.Add(DrivingForce.GetHashCode());
						DrivingForce.Save(fs, "DrivingForce", "7C5234318A0298CD", ((uint)DrivingForce.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') {Name = "DrivingForce",  Hash = ((uint)DrivingForce.GetHashCode()).ToString(), ClassID = "672C2C56EF024FF5", FieldType = "Class", FieldID = "7C5234318A0298CD"});
				}
				if (RequiredItemType != null)
				{
					if (RequiredItemType.clItemType_ObjectID != 0)
						fs.Write(new FSItem('P') {Name = "RequiredItemType", ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "17C949EAA603DDA8", StaticID = RequiredItemType.clItemType_ObjectID.ToString()});
					else if (!fs.ObjSet.Contains(RequiredItemType.GetHashCode()))
					{
    					fs.ObjSet.Add(RequiredItemType.GetHashCode());
						RequiredItemType.Save(fs, "RequiredItemType", "17C949EAA603DDA8", ((uint)RequiredItemType.GetHashCode()).ToString());
					}
					else
						fs.Write(new FSItem('P') {Name = "RequiredItemType",  Hash = ((uint)RequiredItemType.GetHashCode()).ToString(), ClassID = "138232FE1FEE1D1F", FieldType = "Class", FieldID = "17C949EAA603DDA8"});
				}
			}
			// The closing item carries the same objID as the opening one.
			fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
        }
        /// <summary>
        /// Чтение POUCH STRING
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // Reads the whole file into memory, whereas LoadStr hands the name to
            // FileStringLoader. A missing file is ignored.
            if (File.Exists(fileName))
			using (var fsa = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                Load(fsa);
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
			using (var fsa = new FileStringLoader(fileName, prg))
				Load(fsa);
        }
        /// <summary>
        /// Reads items until this object's 'E' item or the end of input, and routes each one by
        /// FieldID. An item with an unknown field ID is passed over one item at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fItem = sr.Read();
                // The first 'E' ends this object. Nested objects consume their own 'E' inside
                // their Load calls, so it is not seen here.
                if (fItem.Mode == 'E') return;
                switch (fItem.FieldID)
                {
					case "357FA9A67F0609F1":
						{
                			var f = fItem;
							// The value is taken only when FieldType matches. Otherwise items are
							// read until an 'E' with this field ID or the end of input.
							if (fItem.FieldType == "Long")
							{
                                if (f.Mode == 'E' && f.FieldID == "357FA9A67F0609F1") continue;
								ID = f.AsLong();
							}
							else
								while ((f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "357FA9A67F0609F1")) && !sr.EndFile) f = sr.Read();
							break;
						}
					case "6F7FA9A2B20607D9":
						{
                			var f = fItem;
							if (fItem.FieldType == "Long")
							{
                                if (f.Mode == 'E' && f.FieldID == "6F7FA9A2B20607D9") continue;
								Name_TagID = f.AsLong();
							}
							else
								while ((f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "6F7FA9A2B20607D9")) && !sr.EndFile) f = sr.Read();
							break;
						}
					case "17976768E706B668":
						{
                			var f = fItem;
							if (fItem.FieldType == "Long")
							{
                                if (f.Mode == 'E' && f.FieldID == "17976768E706B668") continue;
								Description_TagID = f.AsLong();
							}
							else
								while ((f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "17976768E706B668")) && !sr.EndFile) f = sr.Read();
							break;
						}
					case "6D193B5F1402F6F4":
						{
                			var f = fItem;
							// Accepted only when both FieldType and ClassID match what Save writes
							// for this field.
							if (fItem.FieldType == "Class" && fItem.ClassID == "2C193FD10A029AA5")
							{
                                if (f.Mode == 'E' && f.FieldID == "6D193B5F1402F6F4") continue;
			                    long fStaticID = 0;
			                    uint pos = 0;
			                    LogicEngine.BaseStoryLine newObj = null;
			                    // Lookup order: the static ID in ClassCreator.StaticObjects, then
			                    // an object already loaded under the hash, then an inline block.
			                    if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0")
			                    	long.TryParse(f.StaticID, out fStaticID);
                                if (fStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(fStaticID))
                                    newObj = (LogicEngine.BaseStoryLine)ClassCreator.StaticObjects[fStaticID];
                                else
                                {
    			                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0")
    			                    	uint.TryParse(f.Hash, out pos);
    			                    // A known hash reuses the instance registered earlier in this
    			                    // load.
    			                    if (pos != 0 && sr.Exists(pos))
    			                        newObj = (LogicEngine.BaseStoryLine)sr.Objects[pos];
    			                    else if (f.Mode != 'P')
    									{
			                            // Reached only for a non-'P' item, that is, one that opens
			                            // a nested block. A 'P' item with an unknown hash leaves
			                            // NextLine null.
			                            newObj = new LogicEngine.BaseStoryLine();
			                            // Registered before Load, so a nested reference back by
			                            // this hash resolves to this instance.
			                            if (pos != 0) sr.Objects[pos] = newObj;
			                            newObj.Load(sr);
    									}
                                }
			                    // Assigned even when null, so an unresolved reference clears the
			                    // current value.
			                    NextLine = newObj;
							}
							else
								while ((f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "6D193B5F1402F6F4")) && !sr.EndFile) f = sr.Read();
							break;
						}
					case "7C5234318A0298CD":
						{
                			var f = fItem;
							if (fItem.FieldType == "Class" && fItem.ClassID == "672C2C56EF024FF5")
							{
                                if (f.Mode == 'E' && f.FieldID == "7C5234318A0298CD") continue;
			                    long fStaticID = 0;
			                    uint pos = 0;
			                    LogicEngine.DrivingForce newObj = null;
			                    if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0")
			                    	long.TryParse(f.StaticID, out fStaticID);
                                if (fStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(fStaticID))
                                    newObj = (LogicEngine.DrivingForce)ClassCreator.StaticObjects[fStaticID];
                                else
                                {
    			                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0")
    			                    	uint.TryParse(f.Hash, out pos);
    			                    if (pos != 0 && sr.Exists(pos))
    			                        newObj = (LogicEngine.DrivingForce)sr.Objects[pos];
    			                    else if (f.Mode != 'P')
    									{
			                            newObj = new LogicEngine.DrivingForce();
			                            if (pos != 0) sr.Objects[pos] = newObj;
			                            newObj.Load(sr);
    									}
                                }
			                    DrivingForce = newObj;
							}
							else
								while ((f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "7C5234318A0298CD")) && !sr.EndFile) f = sr.Read();
							break;
						}
					case "17C949EAA603DDA8":
						{
                			var f = fItem;
							if (fItem.FieldType == "Class" && fItem.ClassID == "138232FE1FEE1D1F")
							{
                                if (f.Mode == 'E' && f.FieldID == "17C949EAA603DDA8") continue;
			                    long fStaticID = 0;
			                    uint pos = 0;
			                    LogicEngine.clItemType newObj = null;
			                    if (!string.IsNullOrEmpty(f.StaticID) && f.StaticID != "0")
			                    	long.TryParse(f.StaticID, out fStaticID);
                                if (fStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(fStaticID))
                                    newObj = (LogicEngine.clItemType)ClassCreator.StaticObjects[fStaticID];
                                else
                                {
    			                    if (!string.IsNullOrEmpty(f.Hash) && f.Hash != "0")
    			                    	uint.TryParse(f.Hash, out pos);
    			                    if (pos != 0 && sr.Exists(pos))
    			                        newObj = (LogicEngine.clItemType)sr.Objects[pos];
    			                    else if (f.Mode != 'P')
    									{
			                            newObj = new LogicEngine.clItemType();
			                            if (pos != 0) sr.Objects[pos] = newObj;
			                            newObj.Load(sr);
    									}
                                }
			                    RequiredItemType = newObj;
							}
							else
								while ((f.Mode != 'E' || (f.Mode == 'E' && f.FieldID != "17C949EAA603DDA8")) && !sr.EndFile) f = sr.Read();
							break;
						}
                }
            }
        }

        /// <summary>
        /// Загрузка параметров из XML
        /// </summary>
        /// <param name="data"></param>
        public override void LoadMod(string data)
        {
            // Mod text is parsed with GStringReader, and only a "StoryChoice" object with at least
            // one field is applied. The parse tree is freed whether or not applying throws.
            using (var sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("StoryChoice");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            LoadMod(item);
                    }
                    catch (Exception er) { throw er; }
                    finally 
					{
						sr.RootObject.Free();
					}
                }
        }
        /// <summary>
        /// Загрузка параметров из XML
        /// </summary>
        /// <param name="sr"></param>
        public override void LoadMod(ReadItem sr)
        {
            // Patches in place: only keys present in the mod change this object, and absent keys
            // keep their current values.
            if (sr == null) return;
            long id = 0;
            ReadItem tmp = null;
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
            if (sr.Exists("NextLine"))
            {
                tmp = sr.ReadObject("NextLine");
                // Without ValueID, the nested mod is applied to the current referenced object;
                // nothing happens when that field is null.
                if (tmp != null)
                {
                    // A ValueID swaps the reference for a static object from
                    // ClassCreator.AllStaticObjects. A zero or unknown ID leaves the field as it
                    // was; for example, ValueID 0 changes nothing.
                    if (tmp.Exists("ValueID"))
                    {
                        id = tmp.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            NextLine = (LogicEngine.BaseStoryLine)ClassCreator.AllStaticObjects[id];
                    }
                    else if (NextLine != null)
                        NextLine.LoadMod(tmp);
                }
            }
            if (sr.Exists("DrivingForce"))
            {
                tmp = sr.ReadObject("DrivingForce");
                if (tmp != null)
                {
                    if (tmp.Exists("ValueID"))
                    {
                        id = tmp.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            DrivingForce = (LogicEngine.DrivingForce)ClassCreator.AllStaticObjects[id];
                    }
                    else if (DrivingForce != null)
                        DrivingForce.LoadMod(tmp);
                }
            }
            if (sr.Exists("RequiredItemType"))
            {
                tmp = sr.ReadObject("RequiredItemType");
                if (tmp != null)
                {
                    if (tmp.Exists("ValueID"))
                    {
                        id = tmp.ReadInt64("ValueID");
                        if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                            RequiredItemType = (LogicEngine.clItemType)ClassCreator.AllStaticObjects[id];
                    }
                    else if (RequiredItemType != null)
                        RequiredItemType.LoadMod(tmp);
                }
            }
        }
        /// <summary>
        /// Загрузка SO ссылок в моде
        /// </summary>
        public override void InitMod(string data)
        {
            // Same parsing and freeing as LoadMod(string), but the item goes to InitMod.
            using (var sr = new GStringReader(data))
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("StoryChoice");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            InitMod(item);
                    }
                    catch (Exception er) { throw er; }
                    finally 
					{
						sr.RootObject.Free();
					}
                }
        }
        /// <summary>
        /// Загрузка SO ссылок в моде
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            // Only relinks references given by ValueID through ClassCreator.AllStaticObjects;
            // scalar fields and nested objects are left alone.
            if (sr == null) return;
            long id = 0;
            ReadItem tmp = null;
            if (sr.Exists("NextLine"))
            {
                tmp = sr.ReadObject("NextLine");
                if (tmp != null && tmp.Exists("ValueID"))
                {
                    id = tmp.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        NextLine = (LogicEngine.BaseStoryLine)ClassCreator.AllStaticObjects[id];
                }
            }
            if (sr.Exists("DrivingForce"))
            {
                tmp = sr.ReadObject("DrivingForce");
                if (tmp != null && tmp.Exists("ValueID"))
                {
                    id = tmp.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        DrivingForce = (LogicEngine.DrivingForce)ClassCreator.AllStaticObjects[id];
                }
            }
            if (sr.Exists("RequiredItemType"))
            {
                tmp = sr.ReadObject("RequiredItemType");
                if (tmp != null && tmp.Exists("ValueID"))
                {
                    id = tmp.ReadInt64("ValueID");
                    if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
                        RequiredItemType = (LogicEngine.clItemType)ClassCreator.AllStaticObjects[id];
                }
            }
        }

        /// <summary>
        /// Запись в строку POUCH string формат
        /// </summary>
		public override string Serialize(string tag_name)
		{
			// An empty tag name falls back to the type name; a null tag_name is not replaced.
			if (tag_name == "") tag_name = "StoryChoice";
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
			    return sw.ToString();
            }
		}
        /// <summary>
        /// Запись в строку POUCH string формат
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
			if (tag_name == "") tag_name = "StoryChoice";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The class ID field lets Deserialize(string, ...) check the type before reading.
            sw.WriteField("ClassID", 4330557749697115089);/*Class ID for StoryChoice*/
            {
                // Unlike Save, the three longs are written even when zero.
                sw.WriteField("ID", ID);
                sw.WriteField("Name", Name_TagID);
                sw.WriteField("Description", Description_TagID);
				if (NextLine != null) {
					// A static reference stores only its ID under "<field>.ObjectID". Any other
					// reference stores "<field>.Hash" and, the first time in this writer, the
					// nested object under the field name.
					if (NextLine.BaseStoryLine_ObjectID != 0)
						sw.WriteField("NextLine.ObjectID", NextLine.BaseStoryLine_ObjectID);
				    else {
						sw.WriteField("NextLine.Hash", NextLine.GetHashCode());
				        if (!sw.ObjSet.Contains(NextLine.GetHashCode()))
				        {
				            // Added to the set before serializing, so a child that reaches back to
				            // this same object writes only its hash.
				            sw.ObjSet.Add(NextLine.GetHashCode());
							NextLine.Serialize(sw, "NextLine");
				        }
				    }
				}
				if (DrivingForce != null) {
					if (DrivingForce.DrivingForce_ObjectID != 0)
						sw.WriteField("DrivingForce.ObjectID", DrivingForce.DrivingForce_ObjectID);
				    else {
						sw.WriteField("DrivingForce.Hash", DrivingForce.GetHashCode());
				        if (!sw.ObjSet.Contains(DrivingForce.GetHashCode()))
				        {
				            sw.ObjSet.Add(DrivingForce.GetHashCode());
							DrivingForce.Serialize(sw, "DrivingForce");
				        }
				    }
				}
				if (RequiredItemType != null) {
					if (RequiredItemType.clItemType_ObjectID != 0)
						sw.WriteField("RequiredItemType.ObjectID", RequiredItemType.clItemType_ObjectID);
				    else {
						sw.WriteField("RequiredItemType.Hash", RequiredItemType.GetHashCode());
				        if (!sw.ObjSet.Contains(RequiredItemType.GetHashCode()))
				        {
				            sw.ObjSet.Add(RequiredItemType.GetHashCode());
							RequiredItemType.Serialize(sw, "RequiredItemType");
				        }
				    }
				}
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Чтение из строки POUCH string формат
        /// </summary>
		public static StoryChoice Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "StoryChoice";
			using (var sr = new GStringReader(data))
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject(tag_name);
					try
					{
						// With no matching object, or one with no fields, the method returns null;
						// otherwise it returns a new instance.
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							var result = new StoryChoice();
							// A class ID mismatch still returns the new instance, with default
							// fields and null references.
							if (item.ReadInt64("ClassID") == 4330557749697115089) //Class ID for StoryChoice
								result.Deserialize(item, isStatic);
							return result;
						}
					}
					catch (Exception er) { throw er; }
					finally 
					{
						// The parse tree is freed on every path, including when a read throws.
						sr.RootObject.Free();
					}
				}
			return null;
		}
        /// <summary>
        /// Чтение из строки POUCH string формат
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // References are reset first, so a reference missing from the input ends up null,
            // while the three scalars are read unconditionally.
            NextLine = null;
            DrivingForce = null;
            RequiredItemType = null;
            // A null item leaves the references null and the scalars unchanged.
            if (sr == null) return;
            int tmpVarHash = 0;
            long tmpVarStaticObjectID = 0;
            // With isStatic, this object claims its StaticObjectID in
            // ClassCreator.AllStaticObjects. An ID that is already claimed keeps its first owner,
            // but StoryChoice_ObjectID is set either way.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                StoryChoice_ObjectID = sr.ReadInt64("StaticObjectID");
                if (StoryChoice_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(StoryChoice_ObjectID))
                    ClassCreator.AllStaticObjects[StoryChoice_ObjectID] = this;
            }
            ID = sr.ReadInt64("ID");
            Name_TagID = sr.ReadInt64("Name");
            Description_TagID = sr.ReadInt64("Description");
            // Static references resolve through ClassCreator.StaticObjects, not AllStaticObjects;
            // an unknown ID leaves the field null.
            if (sr.Exists("NextLine.ObjectID"))
            {
                tmpVarStaticObjectID = sr.ReadInt64("NextLine.ObjectID");
                if (tmpVarStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpVarStaticObjectID))
                    NextLine = (LogicEngine.BaseStoryLine)ClassCreator.StaticObjects[tmpVarStaticObjectID];
            }
            else if (sr.Exists("NextLine") || sr.Exists("NextLine.Hash"))
            {
                // A nonzero hash already known to sr.StringReader reuses that instance. Otherwise
                // the nested object under the field name is read into a new BaseStoryLine.
                tmpVarHash = sr.ReadInt32("NextLine.Hash");
                if (tmpVarHash != 0 && sr.StringReader.Exists(tmpVarHash))
                    NextLine = (LogicEngine.BaseStoryLine)sr.StringReader.Objects[tmpVarHash];
                else
                {
                    NextLine = new LogicEngine.BaseStoryLine();
                    var item = sr.ReadObject("NextLine");
                    NextLine.Deserialize(item, isStatic);
                    // Registered only after its own Deserialize returns, so later siblings
                    // carrying the same hash reuse it.
                    if (tmpVarHash != 0) sr.StringReader.Objects[tmpVarHash] = NextLine;
                }
            }
            if (sr.Exists("DrivingForce.ObjectID"))
            {
                tmpVarStaticObjectID = sr.ReadInt64("DrivingForce.ObjectID");
                if (tmpVarStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpVarStaticObjectID))
                    DrivingForce = (LogicEngine.DrivingForce)ClassCreator.StaticObjects[tmpVarStaticObjectID];
            }
            else if (sr.Exists("DrivingForce") || sr.Exists("DrivingForce.Hash"))
            {
                tmpVarHash = sr.ReadInt32("DrivingForce.Hash");
                if (tmpVarHash != 0 && sr.StringReader.Exists(tmpVarHash))
                    DrivingForce = (LogicEngine.DrivingForce)sr.StringReader.Objects[tmpVarHash];
                else
                {
                    DrivingForce = new LogicEngine.DrivingForce();
                    var item = sr.ReadObject("DrivingForce");
                    DrivingForce.Deserialize(item, isStatic);
                    if (tmpVarHash != 0) sr.StringReader.Objects[tmpVarHash] = DrivingForce;
                }
            }
            if (sr.Exists("RequiredItemType.ObjectID"))
            {
                tmpVarStaticObjectID = sr.ReadInt64("RequiredItemType.ObjectID");
                if (tmpVarStaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(tmpVarStaticObjectID))
                    RequiredItemType = (LogicEngine.clItemType)ClassCreator.StaticObjects[tmpVarStaticObjectID];
            }
            else if (sr.Exists("RequiredItemType") || sr.Exists("RequiredItemType.Hash"))
            {
                tmpVarHash = sr.ReadInt32("RequiredItemType.Hash");
                if (tmpVarHash != 0 && sr.StringReader.Exists(tmpVarHash))
                    RequiredItemType = (LogicEngine.clItemType)sr.StringReader.Objects[tmpVarHash];
                else
                {
                    RequiredItemType = new LogicEngine.clItemType();
                    var item = sr.ReadObject("RequiredItemType");
                    RequiredItemType.Deserialize(item, isStatic);
                    if (tmpVarHash != 0) sr.StringReader.Objects[tmpVarHash] = RequiredItemType;
                }
            }
        }

        #endregion
    }
}
