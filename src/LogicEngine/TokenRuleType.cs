/*
 * TokenRuleType holds an ID plus tag IDs for Name, Description and Effect, and moves these values
 * between memory and several storage forms. Those forms are a fixed-order binary layout, a keyed
 * binary layout whose per-field end positions let a reader skip unknown fields, and a pack form of
 * dictionary lists with back-references for shared objects. There is also an 'O'/'P'/'E' record
 * stream handled by FileStringSaver and FileStringLoader, and OXML text handled by GStringWriter
 * and GStringReader. Each writer has a matching reader in this class, and each reader expects the
 * layout its own writer produced. The Effect text is never stored: it is looked up from
 * Effect_TagID each time it is read.
 */
namespace LogicEngine {
    using System;
    using System.Collections.Generic;
    using System.IO;
    /// <summary>
    /// Implements IPackable and IClonable; Clone, CloneObject and CloneParent all go through the
    /// copy constructor.
    /// </summary>
    public class TokenRuleType : Asset, IPackable, IClonable {

        /* Required section for inherited classes */

        public static System.Action<TokenRuleType> OnObjectCreated;

        /// <summary>
        /// Index of this object's dictionary in the pack list from the most recent Pack; it is
        /// meaningful only while Pack_ID equals that packing's ID.
        /// </summary>
        public int Pack_Num = 0;
        /// <summary>
        /// ID of the packing run that last stored this object; Pack compares it with its packID
        /// argument to emit a back-reference instead of a second copy.
        /// </summary>
        public long Pack_ID = 0;

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Pack treats a non-zero value that is present in ClassCreator.StaticObjects as a shared
        /// object and writes only a reference to it.
        /// </summary>
        public override long Static_ObjectID {
            get {
                return this.TokenRuleType_ObjectID;
            }
        }

        /// <summary>
        /// Stays 0 unless Deserialize is called with isStatic set and the OXML carries a
        /// StaticObjectID.
        /// </summary>
        public long TokenRuleType_ObjectID = 0;


        /// <summary>
        /// Field readers for the keyed binary format, looked up by the strings that precede each
        /// value. Every field has two entries, one under the key built from its name and type
        /// strings and one under the key built from a pair of numbers. Both entries read the same
        /// Int64 into the same member, so a record tagged with either key loads. A new field needs
        /// both entries here and a matching block in SerializeBinVersionSafe.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, DReadTokenRuleTypeField> ReadField = new System.Collections.Generic.Dictionary<string, DReadTokenRuleTypeField>() {
            [Utils.GetHash("ID", "long")] = (GBufferReader br, TokenRuleType obj) => {
                obj.ID = br.ReadInt64();

            },
            [Utils.GetHash(3854986338613201393L, 8L)] = (GBufferReader br, TokenRuleType obj) => {
                obj.ID = br.ReadInt64();

            },
            [Utils.GetHash("Name", "long")] = (GBufferReader br, TokenRuleType obj) => {
                obj.Name_TagID = br.ReadInt64();

            },
            [Utils.GetHash(8034326776488789977L, 8L)] = (GBufferReader br, TokenRuleType obj) => {
                obj.Name_TagID = br.ReadInt64();

            },
            [Utils.GetHash("Description", "long")] = (GBufferReader br, TokenRuleType obj) => {
                obj.Description_TagID = br.ReadInt64();

            },
            [Utils.GetHash(1699941084605888104L, 8L)] = (GBufferReader br, TokenRuleType obj) => {
                obj.Description_TagID = br.ReadInt64();

            },
            [Utils.GetHash("Effect", "long")] = (GBufferReader br, TokenRuleType obj) => {
                obj.Effect_TagID = br.ReadInt64();

            },
            [Utils.GetHash(1137105820031822561L, 8L)] = (GBufferReader br, TokenRuleType obj) => {
                obj.Effect_TagID = br.ReadInt64();

            },

        }; /* End of Required section for inherited classes */

        /// <summary>
        /// Signature shared by the ReadField entries: read one value from br and store it on obj.
        /// </summary>
        private delegate void DReadTokenRuleTypeField(GBufferReader br, TokenRuleType obj);



        /// <summary>
        /// Optional per-instance hook; when set, Effect passes the object and the looked-up text
        /// through it and returns the hook's result.
        /// </summary>
        public DOnGetTagValue<TokenRuleType> OnGetTag_Effect;
        /// <summary>
        /// Only this ID is stored and serialized by every format below; the text comes from
        /// TagValues on each read.
        /// </summary>
        public long Effect_TagID;
        public string Effect {
            get {
                // Without a hook the text from TagValues.GetValue is returned unchanged.
                if (OnGetTag_Effect == null) {
                    return TagValues.GetValue(Effect_TagID);
                } else {
                    return OnGetTag_Effect(this, TagValues.GetValue(Effect_TagID));
                }
            }
        }



        /// <summary>
        /// Runs the base constructor first, then the OnObjectCreated hook if one is registered.
        /// </summary>
        public TokenRuleType() : base() {
            if (OnObjectCreated != null) {
                OnObjectCreated(this);
            }
        }

        
        #region Enumerating fields
        /// <summary>
        ///  The enumeration of fields
        /// </summary>
        /// <param name="list">List of objects</param>
        public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) {
            // This override only forwards to the base version and adds no entries of its own.
            base.GetFieldList(list, goInDeep);
        }

        /// <summary>
        /// Get List of ability fields
        /// </summary>
        /// <param name="list">List fields</param>
        public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }
        #endregion Enumerating fields


        

        ~TokenRuleType () {
        }

        /// <summary>
        /// Procedure copy from obj to current
        /// </summary>
        /// <param name="obj"></param>
        public void CopyFrom(TokenRuleType obj) {
            // A null source is ignored, and all values stay as they were.
            if (obj == null) return;
            // Unlike the copy constructor, CopyFrom takes the source ID too, so both objects end
            // up with the same ID.
            this.ID = obj.ID;
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            this.Effect_TagID = obj.Effect_TagID;
        }



        /// <summary>
        ///  Конструктор копирования
        /// </summary>
        public TokenRuleType(TokenRuleType obj) {
            // A null source yields an object with default values; OnObjectCreated is not raised in
            // either case.
            if (obj == null) return;

            // The copy gets a fresh ID from Uin.NewUIN instead of the source ID; only the three
            // tag IDs are copied, while the pack state and TokenRuleType_ObjectID start at 0.
            this.ID = Uin.NewUIN;
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            this.Effect_TagID = obj.Effect_TagID;
        }

        /// <summary>
        /// Очистка полей объекта
        /// </summary>
        public override void Clear() {
            // Only the base Clear runs; Effect_TagID is not changed here.
            base.Clear();
        }

        /// <summary>
        /// Получить глубокую копию объекта
        /// </summary>
        public TokenRuleType Clone() {
            // Goes through the copy constructor, so the clone carries a new ID rather than this
            // object's ID.
            return new TokenRuleType(this);
        }

        /// <summary>
        /// Получить глубокую копию объекта
        /// </summary>
        /// <returns>Скопированный объект</returns>
        public object CloneObject() {
            // Same result as Clone, returned as object.
            return new TokenRuleType(this);
        }

        /// <summary>
        /// Получить глубокую копию объекта
        /// </summary>
        /// <returns>Скопированный объект</returns>
        public Asset CloneParent() {
            // Same result as Clone, returned as Asset.
            return new TokenRuleType(this);
        }


        #region Pack
        /// <summary>
        /// Упаковать объект в список словарей
        /// </summary>
        public override List<Dictionary<string, object>> PackObject() {
            // Each call makes a new list and a new pack ID, so marks left on objects by earlier
            // packings do not match and each object is written again.
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            // The root's dictionary is the first one added to the fresh list, which is the entry
            // UnPackObject later reads as the root.
            Pack(packList, packID);

            return packList;
        }

        /// <summary>
        /// Упаковать объект
        /// </summary>
        /// <param name="packList">Список словарей. В него будут добавлены новые объекты если ещё не существуют</param>
        /// <param name="packID">Идентификатор упаковки</param>
        public override object Pack(List<Dictionary<string, object>> packList, long packID) {
            // Every reference string returned below is the runtime type name, a '#', and a number.
            var hashClassName = GetType().Name;
            // A registered shared object is never copied into the list; the reference carries its
            // static ID instead of a list index.
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID)) {
                return hashClassName + "#" + Static_ObjectID;
            }

            // Already packed in this run, so the earlier reference is returned. For example, two
            // holders pack the same object with packID 9: the first call stores it and sets
            // Pack_Num, and the second returns 'TokenRuleType#' plus that number without adding
            // anything.
            if (Pack_ID == packID) {
                return hashClassName + "#" + Pack_Num;
            }

            var dict = new Dictionary<string, object>();
            // Pack_ID and Pack_Num are set right after the dictionary is added and before any
            // field is written, so a repeat visit during this packing takes the branch above.
            int refNum = Global.AddItem(packList, dict);
            Pack_ID = packID;
            Pack_Num = refNum;

            dict["Pack_Num"] = refNum;
            // Values are stored as decimal strings, and UnPack turns them back with
            // Convert.ToInt64.
            dict["ID"] = this.ID.ToString();
            // The text properties decide whether a tag ID is written: a key is left out when its
            // looked-up text is null, and UnPack then leaves that ID at 0.
            if (this.Name != null) {
                dict["Name"] = this.Name_TagID.ToString();
            }
            if (this.Description != null) {
                dict["Description"] = this.Description_TagID.ToString();
            }
            if (this.Effect != null) {
                dict["Effect"] = this.Effect_TagID.ToString();
            }


            return hashClassName + "#" + refNum;
        }
        #endregion Pack

        #region UnPack
        /// <summary>
        /// Распаковать список в один объект
        /// </summary>
        static public TokenRuleType UnPackObject(List<Dictionary<string, object>> packList) {
            // A null or empty list, or a null first entry, gives null; otherwise entry 0 is
            // unpacked as the root with a fresh object cache.
            if (packList != null && packList.Count > 0 && packList[0] != null) {
                System.Collections.Generic.Dictionary<int, object> objList = new Dictionary<int, object>();
                return (TokenRuleType)UnPack(packList, 0, objList);
            }

            return null;
        }

        /// <summary>
        /// Распаковать объект
        /// </summary>
        /// <param name="packList">Список словарей, полученный ранее при упаковке</param>
        /// <param name="id">Идентификатор распаковываемого объекта</param>
        /// <param name="objList">Список объектов, распаковываемых из packList</param>
        static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {

            // An ID with any of its upper 32 bits set names a shared object in
            // ClassCreator.StaticObjects and is returned from there, or null if it is not
            // registered; smaller IDs are list indexes. For example, id 3 reads packList[3], while
            // 0x100000003 is looked up as a static object.
            if ((id >> 32 & 0xFFFFFFFF) != 0) {
                if (ClassCreator.StaticObjects.ContainsKey(id)) {
                    return ClassCreator.StaticObjects[id];
                } else {
                    return null;
                }
            }

            // The cast to int keeps the lower 32 bits, which here hold the whole value.
            var objID = (int)id;
            object obj;
            // An index that was already unpacked returns the same instance, so repeated references
            // share one object.
            if (objList.TryGetValue(objID, out obj)) return obj;
            // An index past the end of the list yields null.
            if (objID < packList.Count) {
                Dictionary<string, object> dict = packList[objID];
                TokenRuleType resultObj = new TokenRuleType();
                // The object is cached before its fields are read, so any reference met while
                // filling it resolves to this instance.
                objList[objID] = resultObj;

                // Keys missing from the dictionary leave the matching value at its default.
                if (dict.TryGetValue("Pack_Num", out obj)) resultObj.Pack_Num = Convert.ToInt32(obj);
                if (dict.TryGetValue("ID", out obj)) resultObj.ID = Convert.ToInt64(obj);
                if (dict.TryGetValue("Name", out obj)) resultObj.Name_TagID = Convert.ToInt64(obj);
                if (dict.TryGetValue("Description", out obj)) resultObj.Description_TagID = Convert.ToInt64(obj);
                if (dict.TryGetValue("Effect", out obj)) resultObj.Effect_TagID = Convert.ToInt64(obj);


                return resultObj;
            }
            return null;
        }
        #endregion UnPack
        #region Serialize

        #region SerializeBin
        /// <summary>
        /// Сериализовать в файл fileName
        /// </summary>
        public override void SerializeToBinFile(string fileName) {
            // Writes the fixed-order layout, which begins with the class name string.
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin());
        }

        /// <summary>
        /// Сериализовать в файл fileName ZIP архив
        /// </summary>
        public override void SerializeToBinFileZip(string fileName) {
            // Same bytes as SerializeToBinFile, passed through Utils.CompressData;
            // DeserializeFromBinFileZip reads them back.
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }

        /// <summary>
        /// Сериализовать объект в массив байт
        /// </summary>
        public override byte[] SerializeBin() {
            // ToArray produces the result before the using block disposes the writer.
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Сериализовать объект в массив байт ZIP архив
        /// </summary>
        public override byte[] SerializeBinZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Сериализовать объект в GBufferWriter
        /// </summary>
        public override void SerializeBin(GBufferWriter bw) {
            // Layout: the class name string, then ID, Name_TagID, Description_TagID and
            // Effect_TagID in that order, with no keys or lengths. DeserializeBin must read the
            // values in the same order, and adding a field changes the layout for every reader.
            bw.Write("TokenRuleType");
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            bw.Write(Effect_TagID);

        }
        #endregion SerializeBin

        #region SerializeBinVersionSafe
        /// <summary>
        /// Сериализовать объект в файл fileName
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName) {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        /// <summary>
        /// Сериализовать объект в файл fileName в ZIP архив
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName) {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Сериализовать объект в массив байт
        /// </summary>
        public override byte[] SerializeBinVersionSafe() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Сериализовать объект в массив байт в ZIP архив
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Сериализовать объект в GBufferWriter
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw) {
            // Layout: the class name and the field count, then for each field the numeric-pair
            // key, the name-and-type key, an int holding the position just past the value, and the
            // value itself.
            bw.Write("TokenRuleType"); // ClassName
            // Must equal the number of field blocks written below, because the reader loops
            // exactly this many times.
            bw.Write((int)4); // Количество полей
            bw.Write(Utils.GetHash(3854986338613201393L, 8L)); // Hash FieldName
            bw.Write(Utils.GetHash("ID", "long")); // Hash FieldName + Type
            // Remembers where the placeholder sits, since its real value is known only after the
            // field value is written.
            int posIndex  = bw.Position;
            bw.Write(posIndex); // Position index

            bw.Write(this.ID);
            // Back-patch step: jump to the placeholder, overwrite it with the end-of-value
            // position, then return to the end and continue. For example, with the placeholder at
            // P and the value ending at Q, Q is written at P and writing resumes at Q, so a reader
            // that does not know the field can jump straight to Q.
            int posIndex2 = bw.Position;
            bw.Position = posIndex;
            bw.Write(posIndex2);
            bw.Position = posIndex2;
            bw.Write(Utils.GetHash(8034326776488789977L, 8L)); // Hash FieldName
            bw.Write(Utils.GetHash("Name", "long")); // Hash FieldName + Type
            posIndex  = bw.Position;
            bw.Write(posIndex); // Position index

            bw.Write(this.Name_TagID);
            // Same back-patch as for ID; each later field repeats it.
            posIndex2 = bw.Position;
            bw.Position = posIndex;
            bw.Write(posIndex2);
            bw.Position = posIndex2;
            bw.Write(Utils.GetHash(1699941084605888104L, 8L)); // Hash FieldName
            bw.Write(Utils.GetHash("Description", "long")); // Hash FieldName + Type
            posIndex  = bw.Position;
            bw.Write(posIndex); // Position index

            bw.Write(this.Description_TagID);
            posIndex2 = bw.Position;
            bw.Position = posIndex;
            bw.Write(posIndex2);
            bw.Position = posIndex2;
            bw.Write(Utils.GetHash(1137105820031822561L, 8L)); // Hash FieldName
            bw.Write(Utils.GetHash("Effect", "long")); // Hash FieldName + Type
            posIndex  = bw.Position;
            bw.Write(posIndex); // Position index

            bw.Write(this.Effect_TagID);
            posIndex2 = bw.Position;
            bw.Position = posIndex;
            bw.Write(posIndex2);
            bw.Position = posIndex2;

        }
        #endregion SerializeBinVersionSafe
        #endregion Serialize

        #region Deserialize

        #region DeserializeBin
        /// <summary>
        /// Десериализовать из файла fileName
        /// </summary>
        public override void DeserializeFromBinFile(string fileName) {
            // A missing file is silently ignored and the object stays unchanged.
            if (System.IO.File.Exists(fileName)) {
                this.DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Десериализовать из файла fileName ZIP архива
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName) {
            if (System.IO.File.Exists(fileName)) {
                this.DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }


        /// <summary>
        /// Десериализовать объект из массива байт
        /// </summary>
        public override void DeserializeBin(byte[] data) {
            // The reader starts at offset 0 of data.
            using (GBufferReader br = new GBufferReader(data, 0)) {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Десериализовать объект из массива байт ZIP архива
        /// </summary>
        public override void DeserializeBinZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Десериализовать объект из массива байт
        /// </summary>
        public override void DeserializeBin(GBufferReader br) {
            // Reads the four values in the order SerializeBin wrote them, starting at the reader's
            // current position; the class name written first is not read here, so the reader must
            // already be past it.
            this.ID = br.ReadInt64();
            this.Name_TagID = br.ReadInt64();
            this.Description_TagID = br.ReadInt64();
            this.Effect_TagID = br.ReadInt64();

        }

        /// <summary>
        /// Десериализация объекта из массива байт
        /// </summary>
        public static TokenRuleType DeserializeObject(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Десериализация объекта из GBufferReader
        /// </summary>
        public static TokenRuleType DeserializeObject(GBufferReader br) {
            // Built with the parameterless constructor, so OnObjectCreated fires before any field
            // is read.
            var obj = new TokenRuleType();
            obj.DeserializeBin(br);
            return obj;
        }
        #endregion DeserializeBin

        #region DeserializeBinVersionSafe

        /// <summary>
        /// Десериализовать объект из GBufferReader по версии без последовательности полей
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br) {
            // The field count is read at the current position, so the class-name string written
            // first by SerializeBinVersionSafe must already have been consumed.
            bool isOk = true;
            try {
                var fieldCount = br.ReadInt32();
                // Fields may arrive in any order and unknown ones are skipped, because each field
                // is found by key and carries its own end position.
                for (int i = 0; i < fieldCount; i++) {
                    DeserializeFieldVersionSafe(br);
                }
            } catch (Exception ex) {
                isOk = false;
                Error.AddError(ex.Message, "");
            }
            return isOk;
        }

        /// <summary>
        /// Десериализовать поле из GBufferReader по версии без последовательности полей
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br) {
            // The first key read is the numeric-pair one and the second is the name-and-type one,
            // matching the order SerializeBinVersionSafe writes them.
            var hashFieldName = br.ReadString();
            var fieldName     = br.ReadString();
            // Position just past this field's value, used only when the field has to be skipped.
            var index = br.ReadInt32();
            // The first key is tried first; when it misses, an error is logged even if the second
            // key then succeeds.
            if (ReadField.ContainsKey(hashFieldName)) {
                ReadField[hashFieldName](br, this);
            } else {
                Error.AddError("DeserializeBinVersionSafe: HashID TokenRuleType." + fieldName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(fieldName)) {
                    ReadField[fieldName](br, this);
                } else {
                    Error.AddError("DeserializeBinVersionSafe: HashName TokenRuleType." + fieldName + " not found. Goto next field.", "");
                    // When neither key is known, the reader jumps to the stored end position,
                    // skipping a value whose size this class cannot tell.
                    br.Position = index;
                    return;
                }
            }
        }
        #endregion DeserializeBinVersionSafe

        #region DeserializeFromBinFile
        ///<summary>
        /// Десериализовать из файла fileName
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (System.IO.File.Exists(fileName)) {
                // Decompresses the file bytes and then runs the keyed binary reader; a missing
                // file is ignored.
                this.DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Десериализовать из файла fileName
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName) {
            if (System.IO.File.Exists(fileName)) {
                this.DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Десериализовать данные объекта из массива байт по версии без последовательности полей
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализовать данные объекта из массива байт ZIP архива по версии без последовательности полей
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализация объекта из массива байт по версии без последовательности полей
        /// </summary>
        public static TokenRuleType DeserializeObjectVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0)) {
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Десериализация объекта из GBufferReader по версии без последовательности полей
        /// </summary>
        public static TokenRuleType DeserializeObjectVersionSafe(GBufferReader br) {
            // OnObjectCreated fires first; the reader's boolean result is not checked, so a partly
            // read object is still returned.
            var obj = new TokenRuleType();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        #endregion DeserializeFromBinFile
        #endregion Deserialize

        /// <summary>
        /// Sets the progress maximum to match what Save writes: one step for the object header, one
        /// IncMax per non-zero value because Save leaves zeros out, and one step for the end mark.
        /// For example, with ID 5, Name_TagID 7 and the others 0, this gives two MaxValue
        /// increments and two IncMax(1) calls.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue++; // число полей объекта
            if (this.ID != 0) {
                pc.IncMax(1);
            }
            if (this.Name_TagID != 0) {
                pc.IncMax(1);
            }
            if (this.Description_TagID != 0) {
                pc.IncMax(1);
            }
            if (this.Effect_TagID != 0) {
                pc.IncMax(1);
            }
            pc.MaxValue++; // метка конца Класса
        }

        #region LoadSave

        #region Save

        /// <summary>
        /// Сохранить объект Asset в fileName
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null) {
            // The progress maximum is set before anything is written, so the saver can report
            // progress against it.
            if (prg != null) CalcMaxSize(prg);
            byte[] buf = null;
            using (FileStringSaver fs = new FileStringSaver(prg)) {
                // The object hash passed on is GetHashCode cast to uint and printed in decimal, so
                // it never carries a minus sign; the class ID string matches the one Save writes
                // into the header.
                this.Save(fs, "TokenRuleType", "3F7CA19E9807B96A", ((uint)GetHashCode()).ToString());
                // The whole output is built in memory and written to the file in one call after
                // the saver is disposed.
                buf = fs.ToArray();
            }
            File.WriteAllBytes(fileName, buf);
        }

        /// <summary>
        /// Сохранить объект Asset в c file
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);
            // Unlike Save, this hands the file name to the saver itself, which deals with the
            // output.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                this.Save(fs, "TokenRuleType", "3F7CA19E9807B96A", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Сохранить объект Asset в fs
        /// </summary>
        ///<param name="fs">File stream</param>
        ///<param name="objName">Object name</param>
        ///<param name="objID">Object ID</param>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") { // TokenRuleType
            // With an objID, the 'O' header also carries the field type, class ID and object ID;
            // without one it has only the name, key and hash.
            if (objID != "") {
                fs.Write(new FSItem('O') { 
                    Name = objName, 
                    FieldType = "Class", 
                    ClassID = "3F7CA19E9807B96A", 
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            } else {
                fs.Write(new FSItem('O') { 
                    Name = objName, 
                    KeyValue = key,
                    Hash = objHash
                });
            }
            // Zero values are left out, and Load then keeps whatever value the target object
            // already holds for such fields.
            if (this.ID != 0) {
                fs.Write(new FSItem('P') { 
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "357FA9A67F0609F1",
                    Value = this.ID.ToString() 
                });
            }
            if (this.Name_TagID != 0) {
                fs.Write(new FSItem('P') { 
                    Name = "Name",
                    FieldType = "Long",
                    FieldID = "6F7FA9A2B20607D9",
                    Value = this.Name_TagID.ToString() 
                });
            }
            if (this.Description_TagID != 0) {
                fs.Write(new FSItem('P') { 
                    Name = "Description",
                    FieldType = "Long",
                    FieldID = "17976768E706B668",
                    Value = this.Description_TagID.ToString() 
                });
            }
            if (this.Effect_TagID != 0) {
                fs.Write(new FSItem('P') { 
                    Name = "Effect",
                    FieldType = "Long",
                    FieldID = "0FC7CFB7FB06AAE1",
                    Value = this.Effect_TagID.ToString() 
                });
            }

            // The 'E' record closes the object, and Load stops at the first 'E' record it reads.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        #endregion Save

        #region Load
        /// <summary>
        ///  Загрузить объект из fileName
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void Load(string fileName, ProgressCalc prg = null) {
            // A missing file is silently ignored.
            if (File.Exists(fileName)) {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
                    Load(fs);
                }
            }
        }

        /// <summary>
        ///  Загрузить объект из fileName
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public override void LoadStr(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Загрузить объект из fs
        /// </summary>
        /// <param name="sr">Поток чтения</param>
        public override void Load(FileStringLoader sr) {
            // Records are read until an 'E' record or the end of input; a record whose FieldID
            // matches none of the cases below is passed over.
            while (!sr.EndFile) {
                FSItem cr = sr.Read();
                if (cr.Mode == 'E') return;
                // Matching uses the FieldID constants written by Save rather than field names.
                switch (cr.FieldID) {
                    case "357FA9A67F0609F1":
                        {
                            // Only a 'Long' record is assigned; a record of any other type starts
                            // a block that is read past until an 'E' record with the same FieldID
                            // or the end of input.
                            if (cr.FieldType == "Long") {
                                if (cr.Mode == 'E' && cr.FieldID == "357FA9A67F0609F1") break;
                                this.ID = cr.AsLong();
                            } else {
                                if (cr.Mode == 'E' && cr.FieldID == "357FA9A67F0609F1") break;
                                do {
                                    cr = sr.Read();
                                    if (cr.Mode == 'E' && cr.FieldID == "357FA9A67F0609F1") break;
                                } while (!sr.EndFile);
                            }
                        }
                        break;
                    case "6F7FA9A2B20607D9":
                        {
                            if (cr.FieldType == "Long") {
                                if (cr.Mode == 'E' && cr.FieldID == "6F7FA9A2B20607D9") break;
                                this.Name_TagID = cr.AsLong();
                            } else {
                                if (cr.Mode == 'E' && cr.FieldID == "6F7FA9A2B20607D9") break;
                                do {
                                    cr = sr.Read();
                                    if (cr.Mode == 'E' && cr.FieldID == "6F7FA9A2B20607D9") break;
                                } while (!sr.EndFile);
                            }
                        }
                        break;
                    case "17976768E706B668":
                        {
                            if (cr.FieldType == "Long") {
                                if (cr.Mode == 'E' && cr.FieldID == "17976768E706B668") break;
                                this.Description_TagID = cr.AsLong();
                            } else {
                                if (cr.Mode == 'E' && cr.FieldID == "17976768E706B668") break;
                                do {
                                    cr = sr.Read();
                                    if (cr.Mode == 'E' && cr.FieldID == "17976768E706B668") break;
                                } while (!sr.EndFile);
                            }
                        }
                        break;
                    case "0FC7CFB7FB06AAE1":
                        {
                            if (cr.FieldType == "Long") {
                                if (cr.Mode == 'E' && cr.FieldID == "0FC7CFB7FB06AAE1") break;
                                this.Effect_TagID = cr.AsLong();
                            } else {
                                if (cr.Mode == 'E' && cr.FieldID == "0FC7CFB7FB06AAE1") break;
                                do {
                                    cr = sr.Read();
                                    if (cr.Mode == 'E' && cr.FieldID == "0FC7CFB7FB06AAE1") break;
                                } while (!sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }
        #endregion Load

        #region LoadMod
        /// <summary>
        /// Convert OXML text to object (load properties to current exist object)
        /// </summary>
        /// <param name="data">OXML text</param>
        public override void LoadMod(string data) {
            // The OXML is parsed, the 'TokenRuleType' object is read from its root, and it is
            // applied only when it has at least one field; the parsed root is freed whether or not
            // that succeeds.
            using (var sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    var root = sr.RootObject.ReadObject("TokenRuleType");
                    try {
                        if (root != null && root.Fields != null && root.Fields.Count > 0) {
                            LoadMod(root);
                        }
                    } catch (Exception e) {
                        throw e;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Convert ReadItem of OXML to object (load properties to current exist object)
        /// </summary>
        /// <param name="sr">ReadItem of OXML</param>
        public override void LoadMod(ReadItem sr) {
            // Only keys present in the input are assigned, so this works as a partial update on
            // top of the current values; a null item is ignored.
            if (sr == null) return;
            if (sr.Exists("ID"))
                this.ID = sr.ReadInt64("ID");
            if (sr.Exists("Name")) {
                Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description")) {
                Description_TagID = sr.ReadInt64("Description");
            }
            if (sr.Exists("Effect")) {
                Effect_TagID = sr.ReadInt64("Effect");
            }

        }
        #endregion LoadMod

        #region InitMod
        /// <summary>
        /// Initialize current object with OXML text
        /// </summary>
        /// <param name="data">OXML text</param>
        public override void InitMod(string data) {
            // Same parsing, field check and freeing as LoadMod(string), handing the object to
            // InitMod(ReadItem).
            using (var sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    var root = sr.RootObject.ReadObject("TokenRuleType");
                    try {
                        if (root != null && root.Fields != null && root.Fields.Count > 0) {
                            InitMod(root);
                        }
                    } catch (Exception e) {
                        throw e;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Initialize current object with properties from ReadItem
        /// </summary>
        /// <param name="sr">ReadItem of OXML</param>
        public override void InitMod(ReadItem sr) {



        }
        #endregion InitMod

        #region Serialize
        /// <summary>
        /// Serialize object to xml
        /// </summary>
        /// <param name="tag_name">Name of tag</param>
        /// <returns>String OXML</returns>
        public override string Serialize(string tag_name) {
            // An empty tag name falls back to 'TokenRuleType'.
            if (tag_name == "") tag_name = "TokenRuleType";

            using (GStringWriter sw = new GStringWriter()) {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }


        /// <summary>
        /// Serialize object fields to GStringWriter
        /// </summary>
        /// <param name="sw">Object GStringWriter</param>
        /// <param name="tag_name">Tag Name</param>
        public override void Serialize(GStringWriter sw, string tag_name) {
            if (tag_name == "") tag_name = "TokenRuleType";
            if (sw == null) {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            // The ClassID constant written here is the value Deserialize checks before it reads
            // the fields.
            sw.WriteField("ClassID", 4574709024029129066L);
            // All four values are written, including zeros.
            sw.WriteField("ID", this.ID);
            sw.WriteField("Name", this.Name_TagID);
            sw.WriteField("Description", this.Description_TagID);
            sw.WriteField("Effect", this.Effect_TagID);

            sw.WriteEndObject(tag_name);
        }
        #endregion Serialize

        #region Deserialize
        /// <summary>
        /// Deserialize OXML to TokenRuleType
        /// </summary>
        /// <param name="data">OXML text</param>
        /// <param name="tag_name">Object tag name</param>
        static public TokenRuleType Deserialize(string data, string tag_name, bool isStatic = false) {
            // Returns null when the text has no root, when the named object is missing, or when
            // that object has no fields.
            if (tag_name == "") tag_name = "TokenRuleType";

            using (var sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    var root = sr.RootObject.ReadObject(tag_name);
                    try {
                        if (root != null && root.Fields != null && root.Fields.Count > 0) {
                            var obj = new TokenRuleType();
                            // A ClassID other than this constant leaves the new object at its
                            // defaults, and that object is still returned.
                            if (root.ReadInt64("ClassID") == 4574709024029129066L) {
                                obj.Deserialize(root, isStatic);
                            }
                            return obj;
                        }
                    } catch (Exception e) {
                        throw e;
                    } finally {
                        // The parsed root is freed whether reading succeeds or throws.
                        sr.RootObject.Free();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Deserialize ReadItem of OXML to current TokenRuleType
        /// </summary>
        /// <param name="sr">ReadItem of OXML</param>
        public override void Deserialize(ReadItem sr, bool isStatic = false) {
            if (sr != null) {
                // The static ID is taken only when isStatic is set. The object is then registered
                // in ClassCreator.AllStaticObjects unless the ID is 0 or already present, in which
                // case the existing entry stays.
                if (sr.Exists("StaticObjectID") && isStatic) {
                    TokenRuleType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (TokenRuleType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TokenRuleType_ObjectID)) {
                        ClassCreator.AllStaticObjects[TokenRuleType_ObjectID] = this;
                    }
                }

                // Unlike LoadMod, every value is assigned whether or not its key exists; what
                // ReadInt64 returns for a missing key is up to ReadItem.
                this.ID = sr.ReadInt64("ID");
                this.Name_TagID = sr.ReadInt64("Name");
                this.Description_TagID = sr.ReadInt64("Description");
                this.Effect_TagID = sr.ReadInt64("Effect");

            }
        }
        #endregion Deserialize
        #endregion LoadSave
    }



} // end LogicEngine namespace
