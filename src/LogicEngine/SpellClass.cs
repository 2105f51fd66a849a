/*
 * Holds a spell class made of tag IDs, a condition token and lists of starting spells and deck
 * card costs, and moves it between memory and five storage forms: dictionary pack lists, compact
 * binary, tagged binary that skips unknown fields, an item stream saved to files, and a text tree
 * that mod data can also overlay. Every writer stores a nested object in one of three ways: as a
 * static ID found through ClassCreator, as a back-reference to an object already written in the
 * same pass, or in full. Each reader undoes these, so each writer and its reader must change
 * together.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
namespace LogicEngine {
    /// <summary>
    /// Asset subclass whose content fields are public so the readers below can assign them
    /// directly; ID, Name_TagID and Description_TagID are inherited from Asset. The three clone
    /// methods satisfy IClonable, and Pack and PackObject serve IPackable.
    /// </summary>
    public class SpellClass : Asset, IPackable, IClonable {
        /// <summary>
        /// Static hook raised by the parameterless constructor for every instance it creates,
        /// including those built by DeserializeObject, DeserializeObjectVersionSafe, UnPack and
        /// Deserialize, before any field has been read. The copy constructor does not raise it.
        /// </summary>
        public static Action<SpellClass> OnObjectCreated;
        /// <summary>
        /// Index this object received in the pack list during the pack pass identified by Pack_ID;
        /// an object reached again in the same pass is referenced by this index instead of being
        /// packed twice.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// ID of the last pack pass that wrote this object; each PackObject call starts a pass with
        /// a fresh tick value, so a match means this object is already in the current list.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Static object ID of this instance, zero when it is not a static object. Pack stores only
        /// this ID for the object when it is nonzero and registered in ClassCreator.StaticObjects,
        /// and Deserialize sets it when isStatic is true.
        /// </summary>
        public long SpellClass_ObjectID;
        /// <summary>
        /// Field readers for the version-safe binary format, keyed by the hash strings written
        /// ahead of each field. Each field is registered under two keys, one hashed from a number
        /// pair and one from its name and type text, and DeserializeFieldVersionSafe tries the
        /// number-pair key first and the name key as a fallback.
        /// </summary>
        private static Dictionary<string, DReadSpellClassField> ReadField = new Dictionary<string, DReadSpellClassField>();
        /// <summary>
        /// Fills ReadField once for the type. Each lambda reads exactly the bytes
        /// SerializeBinVersionSafe writes for its field, so a field's writer and its lambda must
        /// change together or every later field in the stream is misread.
        /// </summary>
        static SpellClass() {
            // ID, Name and Description are stored as raw 64-bit values with no null marker, so a
            // reader only has to take eight bytes.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8)] = (br, obj) => {
                obj.ID = br.ReadInt64();
            };
            // Name is carried as a tag ID, not as text; Description below works the same way.
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8)] = (br, obj) => {
                obj.Name_TagID = br.ReadInt64();
            };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8)] = (br, obj) => {
                obj.Description_TagID = br.ReadInt64();
            };
            // A list is stored as a 32-bit count, or -1 for a null list, then one entry per
            // element. Each entry starts with a 32-bit marker: -1 for a null element, -2 followed
            // by a 64-bit static object ID, or an object hash that either refers back to an
            // element already read from this stream or precedes the element's type name and its
            // own version-safe body.
            ReadField[Utils.GetHash("StartSpells", "List<SpellType>")] = ReadField[Utils.GetHash(1083924515404301126L, 7313750913502808668L)] = (br, obj) => {
                int BinVersion = 0;
                int Size = 0;
                Size = br.ReadInt32();
                // A count of -1 restores null, which differs from an empty list written as count
                // 0.
                if (Size != -1) {
                    obj.StartSpells = new List<SpellType>();
                    for (int i = 0; i < Size; i++) {
                        BinVersion = br.ReadInt32();
                        if (BinVersion == -1) {
                            obj.StartSpells.Add(null);
                        }
                        else if (BinVersion == -2) {
                            // A static reference whose ID is zero or not registered in
                            // ClassCreator.StaticObjects becomes a null element, so the list keeps
                            // its written length even when a static object is missing at load
                            // time.
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
                                obj.StartSpells.Add((SpellType)ClassCreator.StaticObjects[id]);
                            }
                            else {
                                obj.StartSpells.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(BinVersion)) {
                            obj.StartSpells.Add((SpellType)br.GetReadObject(BinVersion));
                        }
                        else {
                            // ClassCreator.Create builds an instance from the type name written
                            // before the body; when the result is not a SpellType the body is not
                            // read and a null element is added.
                            SpellType element = ClassCreator.Create(br.ReadString()) as SpellType;
                            if (element != null) {
                                // The element is registered under its hash before its body is
                                // read, so a reference back to it from inside its own body
                                // resolves to this same instance.
                                br.AddToReadObject(BinVersion, element);
                                element.DeserializeBinVersionSafe(br);
                            }
                            obj.StartSpells.Add(element);
                        }
                    }
                }
                else {
                    // Sets the field to null explicitly, replacing the empty list the constructor
                    // created.
                    obj.StartSpells = null;
                }
            };
            // Same layout and resolution rules as StartSpells, applied to CardCost elements.
            ReadField[Utils.GetHash("DeckElements", "List<CardCost>")] = ReadField[Utils.GetHash(6276626661895352615L, 6884320285546867952L)] = (br, obj) => {
                int BinVersion = 0;
                int Size = 0;
                Size = br.ReadInt32();
                if (Size != -1) {
                    obj.DeckElements = new List<CardCost>();
                    for (int i = 0; i < Size; i++) {
                        BinVersion = br.ReadInt32();
                        if (BinVersion == -1) {
                            obj.DeckElements.Add(null);
                        }
                        else if (BinVersion == -2) {
                            long id = br.ReadInt64();
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
                                obj.DeckElements.Add((CardCost)ClassCreator.StaticObjects[id]);
                            }
                            else {
                                obj.DeckElements.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(BinVersion)) {
                            obj.DeckElements.Add((CardCost)br.GetReadObject(BinVersion));
                        }
                        else {
                            CardCost element = ClassCreator.Create(br.ReadString()) as CardCost;
                            if (element != null) {
                                br.AddToReadObject(BinVersion, element);
                                element.DeserializeBinVersionSafe(br);
                            }
                            obj.DeckElements.Add(element);
                        }
                    }
                }
                else {
                    obj.DeckElements = null;
                }
            };
            // A single object reference uses the same marker scheme as a list entry, only without
            // a count in front.
            ReadField[Utils.GetHash("Token", "ConditionTokenType")] = ReadField[Utils.GetHash(3987514250938764184L, 6304981671079182696L)] = (br, obj) => {
                int BinVersion = 0;
                BinVersion = br.ReadInt32();
                if (BinVersion == -1) {
                    obj.Token = null;
                }
                else if (BinVersion == -2) {
                    long id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
                        obj.Token = (ConditionTokenType)ClassCreator.StaticObjects[id];
                    }
                    else {
                        obj.Token = null;
                    }
                }
                else if (br.ContainReadObject(BinVersion)) {
                    obj.Token = (ConditionTokenType)br.GetReadObject(BinVersion);
                }
                else {
                    // Token is assigned before its body is read, so the instance registered in the
                    // reader and the field are the same object.
                    obj.Token = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                    if (obj.Token != null) {
                        br.AddToReadObject(BinVersion, obj.Token);
                        obj.Token.DeserializeBinVersionSafe(br);
                    }
                }
            };
        }
        /// <summary>
        /// Plain auto-property; none of the readers or writers in this class store it.
        /// </summary>
        public override string EditorObjectName {
            get;
            set;
        }
        /// <summary>
        /// Exposes SpellClass_ObjectID through the Asset member, so callers holding an Asset can
        /// test it for static identity.
        /// </summary>
        public override long Static_ObjectID {
            get {
                return this.SpellClass_ObjectID;
            }
        }
        /// <summary>
        /// Condition token reference; null is accepted by every writer and restored by every
        /// reader.
        /// </summary>
        public ConditionTokenType Token;
        /// <summary>
        /// Both lists start empty rather than null; the binary readers, Load and the copy
        /// constructor can set them to null, while Deserialize always leaves them non-null.
        /// </summary>
        public List<SpellType> StartSpells = new List<SpellType>();
        public List<CardCost> DeckElements = new List<CardCost>();
        /// <summary>
        /// Runs after the field initializers have created the empty lists and after Asset's
        /// constructor, then raises OnObjectCreated.
        /// </summary>
        public SpellClass() : base() {
            if (OnObjectCreated != null) {
                OnObjectCreated(this);
            }
        }
        ~SpellClass() {
        }
        /// <summary>
        /// Builds a copy with a new ID from Uin.NewUIN and the source's tag IDs.
        /// SpellClass_ObjectID is not copied, so the copy is not a static object. SpellType
        /// elements and Token are taken by reference whether or not they are registered, so the
        /// copy shares them with the source; null lists and null elements stay null. A null source
        /// returns before anything is copied, leaving the empty lists from the field initializers.
        /// </summary>
        public SpellClass(SpellClass obj) {
            if (obj == null) {
                return;
            }
            this.ID = Uin.NewUIN;
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            if (obj.StartSpells != null) {
                this.StartSpells = new List<SpellType>();
                for (int i = 0; i < obj.StartSpells.Count; i++) {
                    if (obj.StartSpells[i] != null) {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.StartSpells[i].Static_ObjectID)) {
                            this.StartSpells.Add((SpellType)obj.StartSpells[i]);
                        }
                        else {
                            this.StartSpells.Add((SpellType)obj.StartSpells[i]);
                        }
                    }
                    else {
                        this.StartSpells.Add(null);
                    }
                }
            }
            else {
                this.StartSpells = null;
            }
            if (obj.DeckElements != null) {
                this.DeckElements = new List<CardCost>();
                for (int i = 0; i < obj.DeckElements.Count; i++) {
                    if (obj.DeckElements[i] != null) {
                        // A registered CardCost is shared so lookups by its static ID still find
                        // the same instance; an unregistered one is copied through the CardCost
                        // copy constructor, so changes to it do not reach the source's entry.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.DeckElements[i].Static_ObjectID)) {
                            this.DeckElements.Add((CardCost)obj.DeckElements[i]);
                        }
                        else {
                            this.DeckElements.Add(new CardCost(obj.DeckElements[i]));
                        }
                    }
                    else {
                        this.DeckElements.Add(null);
                    }
                }
            }
            else {
                this.DeckElements = null;
            }
            if (obj.Token != null) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Token.Static_ObjectID)) {
                    this.Token = (ConditionTokenType)obj.Token;
                }
                else {
                    this.Token = (ConditionTokenType)obj.Token;
                }
            }
            else {
                this.Token = null;
            }
        }
        /// <summary>
        /// Shallow overwrite: takes the source's ID unchanged and its list and Token references, so
        /// both objects then hold the same list instances and a change to one list shows in the
        /// other. Name_TagID, Description_TagID and SpellClass_ObjectID keep this object's values.
        /// A null source leaves this object untouched.
        /// </summary>
        public void CopyFrom(SpellClass obj) {
            if (obj == null) {
                return;
            }
            this.ID = obj.ID;
            this.StartSpells = obj.StartSpells;
            this.DeckElements = obj.DeckElements;
            this.Token = obj.Token;
        }
        /// <summary>
        /// Passes false to the base regardless of goInDeep, and adds none of the lists or Token
        /// itself.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false) {
            base.GetFieldList(list, false);
        }
        /// <summary>
        /// Forwards goInDeep unchanged to the base implementation; nothing specific to this type is
        /// added.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }
        /// <summary>
        /// Empties the lists in place rather than replacing them, so any other holder of the same
        /// list instance, for example after CopyFrom, sees them empty too. Token.Clear runs on
        /// whatever instance is referenced, even when it is shared. Asset's own state is cleared
        /// last.
        /// </summary>
        public override void Clear() {
            if (this.StartSpells != null) {
                this.StartSpells.Clear();
            }
            if (this.DeckElements != null) {
                this.DeckElements.Clear();
            }
            if (this.Token != null) {
                this.Token.Clear();
            }
            base.Clear();
        }
        /// <summary>
        /// All three clone entry points go through the copy constructor, so they share its rules: a
        /// new ID, shared SpellType and Token references, and no static identity.
        /// </summary>
        public SpellClass Clone() {
            return new SpellClass(this);
        }
        public object CloneObject() {
            return (object)new SpellClass(this);
        }
        public Asset CloneParent() {
            return (Asset)new SpellClass(this);
        }
        /// <summary>
        /// Starts a pack pass: the current tick count becomes the pass ID, and Pack fills packList
        /// with one dictionary per non-static object reached. This object's dictionary is added
        /// before any object it references, and UnPackObject reads the root from index 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject() {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            this.Pack(packList, packID);
            return packList;
        }
        /// <summary>
        /// Returns a reference string made of the type name, '#', and a number, and adds this
        /// object's fields to packList only the first time it is reached in a pass. A registered
        /// static object returns its static ID and adds nothing; an object already packed in this
        /// pass returns its stored Pack_Num. Example: if this SpellClass got index 0 and is reached
        /// again later in the same pass, the second call returns 'SpellClass#0' without adding
        /// anything.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID) {
            string type_name = GetType().Name;
            if (this.Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID)) {
                return type_name + "#" + this.Static_ObjectID.ToString();
            }
            if (this.Pack_ID == packID) {
                return type_name + "#" + this.Pack_Num.ToString();
            }
            Dictionary<string, object> dic1 = new Dictionary<string, object>();
            int Num = Global.AddItem(packList, dic1);
            // Pack_ID and Pack_Num are set before any child is packed, so a child that refers back
            // to this object gets the index instead of recursing again.
            this.Pack_ID = packID;
            this.Pack_Num = Num;
            // Values are stored as ints or strings; UnPack reads them back with Convert, which
            // accepts either form.
            dic1["Pack_Num"] = Num;
            dic1["ID"] = this.ID.ToString();
            // The Name and Description members decide whether the keys are written, but the stored
            // value is the tag ID; when a key is absent, UnPack leaves that tag ID at its default.
            if (this.Name != null) {
                dic1["Name"] = this.Name_TagID.ToString();
            }
            if (this.Description != null) {
                dic1["Description"] = this.Description_TagID.ToString();
            }
            // Each element is packed recursively and replaced in the list by the reference string
            // it returns; a null list is left out, so UnPack keeps the empty list its new instance
            // starts with.
            if (this.StartSpells != null) {
                List<object> StartSpellsList = new List<object>();
                foreach (SpellType o in this.StartSpells) {
                    StartSpellsList.Add(o.Pack(packList, packID));
                }
                dic1["StartSpells"] = StartSpellsList;
            }
            if (this.DeckElements != null) {
                List<object> DeckElementsList = new List<object>();
                foreach (CardCost o in this.DeckElements) {
                    DeckElementsList.Add(o.Pack(packList, packID));
                }
                dic1["DeckElements"] = DeckElementsList;
            }
            // Token is stored as the reference string returned by its own Pack.
            if (this.Token != null) {
                dic1["Token"] = this.Token.Pack(packList, packID);
            }
            return type_name + "#" + Num.ToString();
        }
        /// <summary>
        /// Rebuilds the object graph from a pack list, treating entry 0 as the root. A null or
        /// empty list, or a null first entry, gives null. objList caches instances by index for the
        /// whole call, so shared and cyclic references come back as the same objects.
        /// </summary>
        public static SpellClass UnPackObject(List<Dictionary<string, object>> packList) {
            if (packList == null || packList.Count <= 0) {
                return null;
            }
            if (packList[0] == null) {
                return null;
            }
            Dictionary<int, object> objList = new Dictionary<int, object>();
            return (SpellClass)UnPack(packList, 0, objList);
        }
        /// <summary>
        /// Resolves one reference. An id with any of its upper 32 bits set is a static object ID
        /// looked up in ClassCreator.StaticObjects; otherwise it is an index into packList.
        /// Example: id 3 returns the cached instance for index 3 if there is one, or builds it from
        /// packList[3]. An unregistered static ID, or an index at or past the end of the list,
        /// returns null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
            if (id >> 32 != 0) {
                if (ClassCreator.StaticObjects.ContainsKey(id)) {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else {
                int num = (int)id;
                object obj;
                if (objList.TryGetValue(num, out obj)) {
                    return obj;
                }
                if (num < packList.Count) {
                    Dictionary<string, object> dic1 = packList[num];
                    SpellClass res = new SpellClass();
                    // The new instance is cached before its fields are read, so a child that
                    // refers back to this index gets this instance instead of building a second
                    // one.
                    objList[num] = res;
                    if (dic1.TryGetValue("Pack_Num", out obj)) {
                        res.Pack_Num = Convert.ToInt32(obj);
                    }
                    if (dic1.TryGetValue("ID", out obj)) {
                        res.ID = Convert.ToInt64(obj);
                    }
                    if (dic1.TryGetValue("Name", out obj)) {
                        res.Name_TagID = Convert.ToInt64(obj);
                    }
                    if (dic1.TryGetValue("Description", out obj)) {
                        res.Description_TagID = Convert.ToInt64(obj);
                    }
                    // List entries are the reference values Pack produced; ClassCreator.UnPack
                    // resolves each, and an entry resolving to another non-null type throws
                    // InvalidCastException at the cast.
                    if (dic1.TryGetValue("StartSpells", out obj)) {
                        List<object> ListPack = (List<object>)obj;
                        res.StartSpells = new List<SpellType>(ListPack.Count);
                        foreach (object o in ListPack) {
                            res.StartSpells.Add((SpellType)ClassCreator.UnPack(o, packList, objList));
                        }
                    }
                    if (dic1.TryGetValue("DeckElements", out obj)) {
                        List<object> ListPack = (List<object>)obj;
                        res.DeckElements = new List<CardCost>(ListPack.Count);
                        foreach (object o in ListPack) {
                            res.DeckElements.Add((CardCost)ClassCreator.UnPack(o, packList, objList));
                        }
                    }
                    // Token is resolved the same way as a single list entry.
                    if (dic1.TryGetValue("Token", out obj)) {
                        res.Token = (ConditionTokenType)ClassCreator.UnPack(obj, packList, objList);
                    }
                    return res;
                }
            }
            return null;
        }
        /// <summary>
        /// Writes the compact binary form straight to the file, replacing any file already there.
        /// </summary>
        public override void SerializeToBinFile(string fileName) {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        /// <summary>
        /// Same as SerializeToBinFile but passes the bytes through Utils.CompressData;
        /// DeserializeFromBinFileZip reads it back.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        /// <summary>
        /// Writes the compact binary form into a buffer and returns it as it is.
        /// </summary>
        public override byte[] SerializeBin() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Returns the compact binary form passed through Utils.CompressData.
        /// </summary>
        public override byte[] SerializeBinZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Compact layout with no field tags: type name, ID, Name_TagID, Description_TagID, then
        /// StartSpells, DeckElements and Token in the marker scheme also used by the version-safe
        /// readers. DeserializeBin reads the same sequence by position, so adding, removing or
        /// reordering a field here needs the same change there and makes earlier data unreadable.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw) {
            // The type name comes first so a reader meeting this object as a nested element can
            // pass it to ClassCreator.Create; the top-level readers read and discard it.
            bw.Write("SpellClass");
            bw.Write(this.ID);
            bw.Write(this.Name_TagID);
            bw.Write(this.Description_TagID);
            if (this.StartSpells == null) {
                bw.Write(-1);
            }
            else {
                bw.Write(this.StartSpells.Count);
                for (int i = 0; i < this.StartSpells.Count; i++) {
                    if (this.StartSpells[i] == null) {
                        bw.Write(-1);
                    }
                    else if (this.StartSpells[i].Static_ObjectID != 0) {
                        bw.Write(-2);
                        bw.Write(this.StartSpells[i].Static_ObjectID);
                    }
                    else {
                        // Other elements are keyed by HashID. The first occurrence in this writer
                        // writes the key followed by the full body; later occurrences write only
                        // the key, which the reader resolves from the objects it has already read.
                        int hashCode = this.StartSpells[i].HashID;
                        bw.Write(hashCode);
                        if (!bw.ContainSavedObject(hashCode)) {
                            bw.AddToSaveObject(hashCode);
                            this.StartSpells[i].SerializeBin(bw);
                        }
                    }
                }
            }
            if (this.DeckElements == null) {
                bw.Write(-1);
            }
            else {
                bw.Write(this.DeckElements.Count);
                for (int i = 0; i < this.DeckElements.Count; i++) {
                    if (this.DeckElements[i] == null) {
                        bw.Write(-1);
                    }
                    else if (this.DeckElements[i].Static_ObjectID != 0) {
                        bw.Write(-2);
                        bw.Write(this.DeckElements[i].Static_ObjectID);
                    }
                    else {
                        int hashCode = this.DeckElements[i].HashID;
                        bw.Write(hashCode);
                        if (!bw.ContainSavedObject(hashCode)) {
                            bw.AddToSaveObject(hashCode);
                            this.DeckElements[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // The single Token reference uses the same three-way scheme as a list element.
            if (this.Token == null) {
                bw.Write(-1);
            }
            else if (this.Token.Static_ObjectID != 0) {
                bw.Write(-2);
                bw.Write(this.Token.Static_ObjectID);
            }
            else {
                int hashCode = this.Token.HashID;
                bw.Write(hashCode);
                if (!bw.ContainSavedObject(hashCode)) {
                    bw.AddToSaveObject(hashCode);
                    this.Token.SerializeBin(bw);
                }
            }
        }
        /// <summary>
        /// Version-safe counterpart of SerializeToBinFile; each field carries an end offset, so a
        /// reader can skip fields it does not know.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName) {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Uncompressed version-safe bytes, starting with the type name.
        /// </summary>
        public override byte[] SerializeBinVersionSafe() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        /// <summary>
        /// Version-safe bytes compressed with Utils.CompressData; pair with
        /// DeserializeBinVersionSafeZip.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip() {
            using (GBufferWriter bw = new GBufferWriter()) {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Writes the type name, a field count, then each field as: a hash string from a number
        /// pair, a hash string from the field's name and type text, a 32-bit end offset, and the
        /// value. The offset slot first gets a placeholder, then the writer seeks back, overwrites
        /// it with the position after the value, and returns there.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw) {
            bw.Write("SpellClass");
            // The count must equal the number of fields written below, since the reader loops
            // exactly this many times; with the six fields here, adding one means writing 7.
            bw.Write(6);
            bw.Write(Utils.GetHash(3854986338613201393L, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // Example: if the slot starts at position 100 and the ID value ends at position 112,
            // the slot ends up holding 112, the first byte of the next field header.
            int BackPos = bw.Position;
            bw.Write(BackPos);
            bw.Write(this.ID);
            int CurPos = bw.Position;
            bw.Position = BackPos;
            bw.Write(CurPos);
            bw.Position = CurPos;
            bw.Write(Utils.GetHash(8034326776488789977L, 8));
            bw.Write(Utils.GetHash("Name", "long"));
            BackPos = bw.Position;
            bw.Write(BackPos);
            bw.Write(this.Name_TagID);
            CurPos = bw.Position;
            bw.Position = BackPos;
            bw.Write(CurPos);
            bw.Position = CurPos;
            bw.Write(Utils.GetHash(1699941084605888104L, 8));
            bw.Write(Utils.GetHash("Description", "long"));
            BackPos = bw.Position;
            bw.Write(BackPos);
            bw.Write(this.Description_TagID);
            CurPos = bw.Position;
            bw.Position = BackPos;
            bw.Write(CurPos);
            bw.Position = CurPos;
            // A list field's offset points past the last element body, nested objects included, so
            // skipping an unknown list also skips everything inside it.
            bw.Write(Utils.GetHash(1083924515404301126L, 7313750913502808668L));
            bw.Write(Utils.GetHash("StartSpells", "List<SpellType>"));
            BackPos = bw.Position;
            bw.Write(BackPos);
            if (this.StartSpells == null) {
                bw.Write(-1);
            }
            else {
                bw.Write(this.StartSpells.Count);
                for (int i = 0; i < this.StartSpells.Count; i++) {
                    if (this.StartSpells[i] == null) {
                        bw.Write(-1);
                    }
                    else if (this.StartSpells[i].Static_ObjectID != 0) {
                        bw.Write(-2);
                        bw.Write(this.StartSpells[i].Static_ObjectID);
                    }
                    else {
                        int hashCode = this.StartSpells[i].HashID;
                        bw.Write(hashCode);
                        if (!bw.ContainSavedObject(hashCode)) {
                            bw.AddToSaveObject(hashCode);
                            // Nested elements are written in their own version-safe form, which is
                            // what the StartSpells reader lambda expects to find.
                            this.StartSpells[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // The end offset is patched only after the whole list is written, because its length
            // depends on how many elements were written in full.
            CurPos = bw.Position;
            bw.Position = BackPos;
            bw.Write(CurPos);
            bw.Position = CurPos;
            bw.Write(Utils.GetHash(6276626661895352615L, 6884320285546867952L));
            bw.Write(Utils.GetHash("DeckElements", "List<CardCost>"));
            BackPos = bw.Position;
            bw.Write(BackPos);
            if (this.DeckElements == null) {
                bw.Write(-1);
            }
            else {
                bw.Write(this.DeckElements.Count);
                for (int i = 0; i < this.DeckElements.Count; i++) {
                    if (this.DeckElements[i] == null) {
                        bw.Write(-1);
                    }
                    else if (this.DeckElements[i].Static_ObjectID != 0) {
                        bw.Write(-2);
                        bw.Write(this.DeckElements[i].Static_ObjectID);
                    }
                    else {
                        int hashCode = this.DeckElements[i].HashID;
                        bw.Write(hashCode);
                        if (!bw.ContainSavedObject(hashCode)) {
                            bw.AddToSaveObject(hashCode);
                            this.DeckElements[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            CurPos = bw.Position;
            bw.Position = BackPos;
            bw.Write(CurPos);
            bw.Position = CurPos;
            bw.Write(Utils.GetHash(3987514250938764184L, 6304981671079182696L));
            bw.Write(Utils.GetHash("Token", "ConditionTokenType"));
            BackPos = bw.Position;
            bw.Write(BackPos);
            if (this.Token == null) {
                bw.Write(-1);
            }
            else if (this.Token.Static_ObjectID != 0) {
                bw.Write(-2);
                bw.Write(this.Token.Static_ObjectID);
            }
            else {
                int hashCode = this.Token.HashID;
                bw.Write(hashCode);
                if (!bw.ContainSavedObject(hashCode)) {
                    bw.AddToSaveObject(hashCode);
                    this.Token.SerializeBinVersionSafe(bw);
                }
            }
            // The final patch leaves the writer at the end of this object, so a caller can
            // continue with its next field or object.
            CurPos = bw.Position;
            bw.Position = BackPos;
            bw.Write(CurPos);
            bw.Position = CurPos;
        }
        /// <summary>
        /// A missing file is ignored and the object keeps its current values; an existing file must
        /// hold the uncompressed compact binary form.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Same as DeserializeFromBinFile for files written by SerializeToBinFileZip.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Skips the leading type name without checking it, then reads the fields by position.
        /// </summary>
        public override void DeserializeBin(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        /// <summary>
        /// Decompresses first; otherwise the same as DeserializeBin(byte[]).
        /// </summary>
        public override void DeserializeBinZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        /// <summary>
        /// Reads fields in the exact order SerializeBin writes them and replaces every content
        /// field, so no earlier value survives. The reader's object cache fills as nested objects
        /// are created, which lets later markers in the same stream resolve to those instances.
        /// Nested elements are read with their own DeserializeBin, matching the compact writer.
        /// </summary>
        public override void DeserializeBin(GBufferReader br) {
            int BinVersion = 0;
            int Size = 0;
            this.ID = br.ReadInt64();
            this.Name_TagID = br.ReadInt64();
            this.Description_TagID = br.ReadInt64();
            Size = br.ReadInt32();
            // -1 means the list was null when written; a count of 0 gives an empty list.
            if (Size == -1) {
                this.StartSpells = null;
            }
            else {
                this.StartSpells = new List<SpellType>();
                for (int i = 0; i < Size; i++) {
                    BinVersion = br.ReadInt32();
                    if (BinVersion == -1) {
                        this.StartSpells.Add(null);
                    }
                    else if (BinVersion == -2) {
                        // As in the version-safe reader, a zero or unregistered static ID yields a
                        // null element rather than an error.
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
                            this.StartSpells.Add((SpellType)ClassCreator.StaticObjects[id]);
                        }
                        else {
                            this.StartSpells.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(BinVersion)) {
                        this.StartSpells.Add((SpellType)br.GetReadObject(BinVersion));
                    }
                    else {
                        // The element's type name precedes its body; a created element is
                        // registered under its marker value before the body is read, so references
                        // from inside it back to itself resolve.
                        SpellType element = ClassCreator.Create(br.ReadString()) as SpellType;
                        if (element != null) {
                            br.AddToReadObject(BinVersion, element);
                            element.DeserializeBin(br);
                        }
                        this.StartSpells.Add(element);
                    }
                }
            }
            Size = br.ReadInt32();
            if (Size == -1) {
                this.DeckElements = null;
            }
            else {
                this.DeckElements = new List<CardCost>();
                for (int i = 0; i < Size; i++) {
                    BinVersion = br.ReadInt32();
                    if (BinVersion == -1) {
                        this.DeckElements.Add(null);
                    }
                    else if (BinVersion == -2) {
                        long id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
                            this.DeckElements.Add((CardCost)ClassCreator.StaticObjects[id]);
                        }
                        else {
                            this.DeckElements.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(BinVersion)) {
                        this.DeckElements.Add((CardCost)br.GetReadObject(BinVersion));
                    }
                    else {
                        CardCost element = ClassCreator.Create(br.ReadString()) as CardCost;
                        if (element != null) {
                            br.AddToReadObject(BinVersion, element);
                            element.DeserializeBin(br);
                        }
                        this.DeckElements.Add(element);
                    }
                }
            }
            // The Token marker follows directly after the last DeckElements entry, with no count.
            BinVersion = br.ReadInt32();
            if (BinVersion == -1) {
                this.Token = null;
            }
            else if (BinVersion == -2) {
                long id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
                    this.Token = (ConditionTokenType)ClassCreator.StaticObjects[id];
                }
                else {
                    this.Token = null;
                }
            }
            else if (br.ContainReadObject(BinVersion)) {
                this.Token = (ConditionTokenType)br.GetReadObject(BinVersion);
            }
            else {
                this.Token = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                if (this.Token != null) {
                    br.AddToReadObject(BinVersion, this.Token);
                    this.Token.DeserializeBin(br);
                }
            }
        }
        /// <summary>
        /// Skips the leading type name and builds a new instance from the compact form;
        /// OnObjectCreated fires before any field is read.
        /// </summary>
        public static SpellClass DeserializeObject(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                return SpellClass.DeserializeObject(br);
            }
        }
        /// <summary>
        /// Expects the reader to be positioned just after the type name.
        /// </summary>
        public static SpellClass DeserializeObject(GBufferReader br) {
            SpellClass result = new SpellClass();
            result.DeserializeBin(br);
            return result;
        }
        /// <summary>
        /// Reads the field count, then that many tagged fields. Any exception stops reading, is
        /// recorded through Error.AddError with its message, and makes the method return false;
        /// fields read before it keep their new values and the rest keep their old ones. A complete
        /// read returns true.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br) {
            bool isnullResult = true;
            try {
                int fieldsCount = br.ReadInt32();
                for (int i = 0; i < fieldsCount; i++) {
                    this.DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex) {
                isnullResult = false;
                Error.AddError(ex.Message);
            }
            return isnullResult;
        }
        /// <summary>
        /// Signature of the ReadField entries: read one field's value from the stream into the
        /// given object.
        /// </summary>
        private delegate void DReadSpellClassField(GBufferReader br, SpellClass obj);
        /// <summary>
        /// Reads one field header: the number-pair hash, the name hash and the end offset. The
        /// number-pair hash is tried first; if unknown, an error is logged and the name hash is
        /// tried, so a field whose number-pair hash differs but whose name and type match is still
        /// read. If neither is known, a second error is logged and the reader jumps to the end
        /// offset, skipping the value and any nested objects in it.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br) {
            string hashIDStr = br.ReadString();
            string hashNameStr = br.ReadString();
            int goPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashIDStr)) {
                DReadSpellClassField Read = ReadField[hashIDStr];
                // A known field's reader consumes the value itself and ignores goPosition, so it
                // must read exactly what the writer wrote.
                Read(br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID SpellClass." + hashNameStr + @" not found. Try load by hashName...");
            if (ReadField.ContainsKey(hashNameStr)) {
                DReadSpellClassField Read = ReadField[hashNameStr];
                Read(br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName SpellClass." + hashNameStr + @" not found. Goto next field.");
            br.Position = goPosition;
        }
        /// <summary>
        /// Decompresses the file and reads it with DeserializeBinVersionSafe(byte[]); a missing
        /// file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Reads an uncompressed version-safe file; a missing file is ignored.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Discards the leading type name; this overload returns nothing, so failure shows only in
        /// the errors recorded through Error.AddError.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Decompresses, then behaves like DeserializeBinVersionSafe(byte[]).
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data))) {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }
        /// <summary>
        /// Builds a new instance from version-safe bytes after skipping the type name.
        /// </summary>
        public static SpellClass DeserializeObjectVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data)) {
                br.ReadString();
                return SpellClass.DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Returns the instance even when reading stopped partway; the failure is recorded only
        /// through Error.AddError.
        /// </summary>
        public static SpellClass DeserializeObjectVersionSafe(GBufferReader br) {
            SpellClass result = new SpellClass();
            result.DeserializeBinVersionSafe(br);
            return result;
        }
        /// <summary>
        /// Adds to the progress maximum one step for each item Save writes for this object: one for
        /// the opening item and one for the closing item, one per nonzero scalar, and for each list
        /// one for its header, one for Count and one for its end item. Elements add one each,
        /// except a first-seen nested object, which adds its own count. Example: ID and Name set,
        /// no Description, one static spell, DeckElements null, no Token gives 1 + 2 + 2 + 1 + 1 +
        /// 1 = 8.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue++;
            if (this.ID != 0) {
                pc.IncMax();
            }
            if (this.Name_TagID != 0) {
                pc.IncMax();
            }
            if (this.Description_TagID != 0) {
                pc.IncMax();
            }
            if (this.StartSpells != null) {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < this.StartSpells.Count; i++) {
                    if (this.StartSpells[i] != null) {
                        if (this.StartSpells[i].SpellType_ObjectID != 0) {
                            pc.IncMax();
                        }
                        else if (!pc.ObjSet.Contains(this.StartSpells[i].GetHashCode())) {
                            pc.ObjSet.Add(this.StartSpells[i].GetHashCode());
                            this.StartSpells[i].CalcMaxSize(pc);
                        }
                        else {
                            pc.IncMax();
                        }
                    }
                    else {
                        pc.IncMax();
                    }
                }
                pc.IncMax();
            }
            if (this.DeckElements != null) {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < this.DeckElements.Count; i++) {
                    if (this.DeckElements[i] != null) {
                        if (this.DeckElements[i].CardCost_ObjectID != 0) {
                            pc.IncMax();
                        }
                        else if (!pc.ObjSet.Contains(this.DeckElements[i].GetHashCode())) {
                            pc.ObjSet.Add(this.DeckElements[i].GetHashCode());
                            this.DeckElements[i].CalcMaxSize(pc);
                        }
                        else {
                            pc.IncMax();
                        }
                    }
                    else {
                        pc.IncMax();
                    }
                }
                pc.IncMax();
            }
            if (this.Token != null) {
                if (this.Token.ConditionTokenType_ObjectID != 0) {
                    pc.IncMax();
                }
                else if (!pc.ObjSet.Contains(this.Token.GetHashCode())) {
                    pc.ObjSet.Add(this.Token.GetHashCode());
                    this.Token.CalcMaxSize(pc);
                }
                else {
                    pc.IncMax();
                }
            }
            pc.MaxValue++;
        }
        /// <summary>
        /// Builds the whole item stream in memory, then writes it to the file in one call; when a
        /// progress calculator is given, its maximum is first computed by CalcMaxSize. The root
        /// header carries the class ID and this object's hash code as an unsigned number.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null) {
            if (prg != null) {
                this.CalcMaxSize(prg);
            }
            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg)) {
                this.Save(fs, "SpellClass", "0E0ADF8A0102C037", ((uint)this.GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Same item stream as Save, but the FileStringSaver is given the file name instead of the
        /// bytes being collected here.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null) {
            if (prg != null) {
                this.CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                this.Save(fs, "SpellClass", "0E0ADF8A0102C037", ((uint)this.GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes this object as a sequence of items: 'O' opens an object or list, 'P' holds one
        /// property, 'E' closes the object or list with the same FieldID. Load finds fields by
        /// FieldID, so the IDs used here must match the cases in Load.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
            // An empty objID marks a list element: its header carries no class or field ID, since
            // Load reaches it through the list loop rather than by FieldID.
            if (objID != "") {
                fs.Write(new FSItem('O') {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "0E0ADF8A0102C037",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            else {
                fs.Write(new FSItem('O') {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            // Zero scalars are left out entirely, so Load keeps whatever value the object already
            // has for them.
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
            // List layout: header, a Count property, one item or nested object per element, then
            // an end item with the list's FieldID.
            if (this.StartSpells != null) {
                fs.Write(new FSItem('O') {
                    Name = "StartSpells",
                    FieldID = "0F0ADF9A9802C346",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "657FA9B4B7060A5C",
                    Hash = ((uint)this.StartSpells.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.StartSpells.Count.ToString()
                });
                for (int i = 0; i < this.StartSpells.Count; i++) {
                    if (this.StartSpells[i] != null) {
                        // Static elements are saved by ID only; Load looks the ID up again in
                        // ClassCreator.StaticObjects.
                        if (this.StartSpells[i].SpellType_ObjectID != 0) {
                            fs.Write(new FSItem('P') {
                                Name = "StartSpells[" + i + "]",
                                StaticID = this.StartSpells[i].SpellType_ObjectID.ToString()
                            });
                        }
                        else if (!fs.ObjSet.Contains(this.StartSpells[i].GetHashCode())) {
                            fs.ObjSet.Add(this.StartSpells[i].GetHashCode());
                            this.StartSpells[i].Save(fs, "StartSpells[" + i + "]", "", ((uint)this.StartSpells[i].GetHashCode()).ToString());
                        }
                        else {
                            fs.Write(new FSItem('P') {
                                Name = "StartSpells[" + i + "]",
                                Hash = ((uint)this.StartSpells[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else {
                        fs.Write(new FSItem('P') {
                            Name = "StartSpells[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                fs.Write(new FSItem('E') {
                    Name = "StartSpells",
                    FieldID = "0F0ADF9A9802C346"
                });
            }
            if (this.DeckElements != null) {
                fs.Write(new FSItem('O') {
                    Name = "DeckElements",
                    FieldID = "571B0EB1AA04B127",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "5F8A04D334096CF0",
                    Hash = ((uint)this.DeckElements.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') {
                    Name = "Count",
                    FieldType = "Int",
                    Value = this.DeckElements.Count.ToString()
                });
                for (int i = 0; i < this.DeckElements.Count; i++) {
                    if (this.DeckElements[i] != null) {
                        if (this.DeckElements[i].CardCost_ObjectID != 0) {
                            fs.Write(new FSItem('P') {
                                Name = "DeckElements[" + i + "]",
                                StaticID = this.DeckElements[i].CardCost_ObjectID.ToString()
                            });
                        }
                        else if (!fs.ObjSet.Contains(this.DeckElements[i].GetHashCode())) {
                            fs.ObjSet.Add(this.DeckElements[i].GetHashCode());
                            this.DeckElements[i].Save(fs, "DeckElements[" + i + "]", "", ((uint)this.DeckElements[i].GetHashCode()).ToString());
                        }
                        else {
                            fs.Write(new FSItem('P') {
                                Name = "DeckElements[" + i + "]",
                                Hash = ((uint)this.DeckElements[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else {
                        fs.Write(new FSItem('P') {
                            Name = "DeckElements[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                fs.Write(new FSItem('E') {
                    Name = "DeckElements",
                    FieldID = "571B0EB1AA04B127"
                });
            }
            // Token items carry Token's FieldID in every branch, so Load's Token case sees them
            // however the token was written.
            if (this.Token != null) {
                if (this.Token.ConditionTokenType_ObjectID != 0) {
                    fs.Write(new FSItem('P') {
                        Name = "Token",
                        ClassID = "577FCB6CB4060168",
                        FieldType = "Class",
                        FieldID = "37567F15A0034B98",
                        StaticID = this.Token.ConditionTokenType_ObjectID.ToString()
                    });
                }
                else if (!fs.ObjSet.Contains(this.Token.GetHashCode())) {
                    fs.ObjSet.Add(this.Token.GetHashCode());
                    this.Token.Save(fs, "Token", "37567F15A0034B98", ((uint)this.Token.GetHashCode()).ToString());
                }
                else {
                    fs.Write(new FSItem('P') {
                        Name = "Token",
                        Hash = ((uint)this.Token.GetHashCode()).ToString(),
                        ClassID = "577FCB6CB4060168",
                        FieldType = "Class",
                        FieldID = "37567F15A0034B98"
                    });
                }
            }
            // Closes this object with the FieldID it was opened with; Load returns as soon as it
            // reads an 'E' item at this level.
            fs.Write(new FSItem('E') {
                Name = objName,
                FieldID = objID
            });
        }
        /// <summary>
        /// A missing file is ignored; otherwise the bytes go to a FileStringLoader together with
        /// the progress calculator.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
                    this.Load(fs);
                }
            }
        }
        /// <summary>
        /// Like Load(fileName, prg), but the loader opens the file from its name.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg)) {
                    this.Load(fs);
                }
            }
        }
        /// <summary>
        /// Reads items until the first 'E' item at this level or the end of the stream, dispatching
        /// on FieldID. Items whose FieldID matches no case are ignored, including the root header
        /// read at the start of a file. Each case consumes its whole field, nested objects and end
        /// item included, so the next Read starts at the following field.
        /// </summary>
        public override void Load(FileStringLoader sr) {
            while (!sr.EndFile) {
                FSItem fsItem = sr.Read();
                if (fsItem.Mode == 'E') {
                    return;
                }
                switch (fsItem.FieldID) {
                    case "357FA9A67F0609F1":
                        FSItem fsItemID = fsItem;
                        // A Long property sets ID directly; any other field type under this
                        // FieldID is skipped by reading ahead to an end item with the same
                        // FieldID.
                        if (fsItem.FieldType == "Long") {
                            if (!(fsItemID.Mode == 'E' && fsItemID.FieldID == "357FA9A67F0609F1")) {
                                this.ID = fsItemID.AsLong();
                            }
                        }
                        else if (!(fsItemID.Mode == 'E' && (fsItemID.Mode != 'E' || fsItemID.FieldID == "357FA9A67F0609F1"))) {
                            do {
                                fsItemID = sr.Read();
                                if (fsItemID.Mode == 'E' && fsItemID.FieldID == "357FA9A67F0609F1") {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    case "6F7FA9A2B20607D9":
                        FSItem fsItemName = fsItem;
                        if (fsItem.FieldType == "Long") {
                            if (!(fsItemName.Mode == 'E' && fsItemName.FieldID == "6F7FA9A2B20607D9")) {
                                this.Name_TagID = fsItemName.AsLong();
                            }
                        }
                        else if (!(fsItemName.Mode == 'E' && (fsItemName.Mode != 'E' || fsItemName.FieldID == "6F7FA9A2B20607D9"))) {
                            do {
                                fsItemName = sr.Read();
                                if (fsItemName.Mode == 'E' && fsItemName.FieldID == "6F7FA9A2B20607D9") {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    case "17976768E706B668":
                        FSItem fsItemDescription = fsItem;
                        if (fsItem.FieldType == "Long") {
                            if (!(fsItemDescription.Mode == 'E' && fsItemDescription.FieldID == "17976768E706B668")) {
                                this.Description_TagID = fsItemDescription.AsLong();
                            }
                        }
                        else if (!(fsItemDescription.Mode == 'E' && (fsItemDescription.Mode != 'E' || fsItemDescription.FieldID == "17976768E706B668"))) {
                            do {
                                fsItemDescription = sr.Read();
                                if (fsItemDescription.Mode == 'E' && fsItemDescription.FieldID == "17976768E706B668") {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    case "0F0ADF9A9802C346":
                        FSItem fsItemStartSpells = fsItem;
                        // The header must declare a List of Class with the SpellType class ID; the
                        // item after it is the Count property.
                        if (fsItemStartSpells.ListType == "List" & (fsItemStartSpells.FieldType == "Class" && fsItemStartSpells.ClassID == "657FA9B4B7060A5C")) {
                            fsItemStartSpells = sr.Read();
                            int Count;
                            int.TryParse(fsItemStartSpells.Value, out Count);
                            // The list is filled with Count nulls first so each element can be
                            // stored by index, and slots not reached stay null. A Count that does
                            // not parse becomes 0 and gives an empty list.
                            this.StartSpells = new List<SpellType>(new SpellType[Count]);
                            for (int i = 0; i < Count; i++) {
                                fsItemStartSpells = sr.Read();
                                // An early end item for this list stops the loop, leaving the
                                // remaining slots null.
                                if (fsItemStartSpells.Mode == 'E' && fsItemStartSpells.FieldID == "0F0ADF9A9802C346") {
                                    break;
                                }
                                long readObjectID = 0;
                                uint readHash = 0;
                                SpellType val = null;
                                // Resolution order per element: a static ID registered in
                                // ClassCreator.StaticObjects, then a hash already in the loader's
                                // object table, then a nested object read in full. A property item
                                // matching none of these, such as the 'null' placeholder, leaves
                                // the slot null.
                                if (!string.IsNullOrEmpty(fsItemStartSpells.StaticID) && fsItemStartSpells.StaticID != "0") {
                                    long.TryParse(fsItemStartSpells.StaticID, out readObjectID);
                                }
                                if (readObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(readObjectID)) {
                                    val = (SpellType)ClassCreator.StaticObjects[readObjectID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsItemStartSpells.Hash) && fsItemStartSpells.Hash != "0") {
                                        uint.TryParse(fsItemStartSpells.Hash, out readHash);
                                    }
                                    if (readHash != 0 && sr.Exists(readHash)) {
                                        val = (SpellType)sr.Objects[readHash];
                                    }
                                    else if (fsItemStartSpells.Mode != 'P') {
                                        val = new SpellType();
                                        if (readHash != 0) {
                                            sr.Objects[readHash] = val;
                                        }
                                        val.Load(sr);
                                    }
                                }
                                this.StartSpells[i] = val;
                            }
                        }
                        // After the loop, items are read up to and including this list's end item
                        // unless the last item read was already it. Example: with Count 2 and two
                        // property elements, the last item read is element 1, so one more Read
                        // consumes the end item.
                        if (fsItemStartSpells.Mode != 'E'
                                || (fsItemStartSpells.Mode == 'E' && fsItemStartSpells.FieldID != "0F0ADF9A9802C346")) {
                            do {
                                fsItemStartSpells = sr.Read();
                                if (fsItemStartSpells.Mode == 'E' && fsItemStartSpells.FieldID == "0F0ADF9A9802C346") {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    case "571B0EB1AA04B127":
                        FSItem fsItemDeckElements = fsItem;
                        // Same layout and resolution rules as the StartSpells case, with CardCost
                        // elements and their class ID.
                        if (fsItemDeckElements.ListType == "List" & (fsItemDeckElements.FieldType == "Class" && fsItemDeckElements.ClassID == "5F8A04D334096CF0")) {
                            fsItemDeckElements = sr.Read();
                            int Count;
                            int.TryParse(fsItemDeckElements.Value, out Count);
                            this.DeckElements = new List<CardCost>(new CardCost[Count]);
                            for (int i = 0; i < Count; i++) {
                                fsItemDeckElements = sr.Read();
                                if (fsItemDeckElements.Mode == 'E' && fsItemDeckElements.FieldID == "571B0EB1AA04B127") {
                                    break;
                                }
                                long readObjectID = 0;
                                uint readHash = 0;
                                CardCost val = null;
                                if (!string.IsNullOrEmpty(fsItemDeckElements.StaticID) && fsItemDeckElements.StaticID != "0") {
                                    long.TryParse(fsItemDeckElements.StaticID, out readObjectID);
                                }
                                if (readObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(readObjectID)) {
                                    val = (CardCost)ClassCreator.StaticObjects[readObjectID];
                                }
                                else {
                                    if (!string.IsNullOrEmpty(fsItemDeckElements.Hash) && fsItemDeckElements.Hash != "0") {
                                        uint.TryParse(fsItemDeckElements.Hash, out readHash);
                                    }
                                    if (readHash != 0 && sr.Exists(readHash)) {
                                        val = (CardCost)sr.Objects[readHash];
                                    }
                                    else if (fsItemDeckElements.Mode != 'P') {
                                        val = new CardCost();
                                        if (readHash != 0) {
                                            sr.Objects[readHash] = val;
                                        }
                                        val.Load(sr);
                                    }
                                }
                                this.DeckElements[i] = val;
                            }
                        }
                        if (fsItemDeckElements.Mode != 'E'
                                || (fsItemDeckElements.Mode == 'E' && fsItemDeckElements.FieldID != "571B0EB1AA04B127")) {
                            do {
                                fsItemDeckElements = sr.Read();
                                if (fsItemDeckElements.Mode == 'E' && fsItemDeckElements.FieldID == "571B0EB1AA04B127") {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    case "37567F15A0034B98": {
                            FSItem fsItemToken = fsItem;
                            // Token is a single item, so no Count follows: the item itself is a
                            // static property, a hash property, or the header of the nested
                            // object, and Token becomes null when none of these resolves. An item
                            // with another class ID is skipped ahead to its end item.
                            if (fsItemToken.FieldType == "Class" & fsItemToken.ClassID == "577FCB6CB4060168") {
                                if (!(fsItemToken.Mode == 'E' && fsItemToken.FieldID == "37567F15A0034B98")) {
                                    long readObjectID = 0;
                                    uint readHash = 0;
                                    ConditionTokenType val = null;
                                    if (!string.IsNullOrEmpty(fsItemToken.StaticID) && fsItemToken.StaticID != "0") {
                                        long.TryParse(fsItemToken.StaticID, out readObjectID);
                                    }
                                    if (readObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(readObjectID)) {
                                        val = (ConditionTokenType)ClassCreator.StaticObjects[readObjectID];
                                    }
                                    else {
                                        if (!string.IsNullOrEmpty(fsItemToken.Hash) && fsItemToken.Hash != "0") {
                                            uint.TryParse(fsItemToken.Hash, out readHash);
                                        }
                                        if (readHash != 0 && sr.Exists(readHash)) {
                                            val = (ConditionTokenType)sr.Objects[readHash];
                                        }
                                        else if (fsItemToken.Mode != 'P') {
                                            val = new ConditionTokenType();
                                            if (readHash != 0) {
                                                sr.Objects[readHash] = val;
                                            }
                                            val.Load(sr);
                                        }
                                    }
                                    this.Token = val;
                                }
                            }
                            else if (fsItemToken.Mode != 'E' || (fsItemToken.Mode == 'E' && fsItemToken.FieldID != "37567F15A0034B98")) {
                                do {
                                    fsItemToken = sr.Read();
                                    if (fsItemToken.Mode == 'E' && fsItemToken.FieldID == "37567F15A0034B98") {
                                        break;
                                    }
                                } while (!sr.EndFile);
                            }
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Parses the text, finds the top-level SpellClass object and applies it as an overlay only
        /// if it has at least one field. The parsed tree is freed in every case, including when the
        /// overlay throws; the exception is then passed on to the caller.
        /// </summary>
        public override void LoadMod(string data) {
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem mainObject = sr.RootObject.ReadObject("SpellClass");
                    try {
                        if (mainObject != null && mainObject.Fields != null && mainObject.Fields.Count > 0) {
                            this.LoadMod(mainObject);
                        }
                    }
                    catch (Exception e) {
                        throw e;
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Overlays mod data on the current state, changing only what the data contains. Scalars
        /// are replaced when present. List entries are matched to existing elements by static
        /// object ID and updated in place through their own LoadMod; an entry whose ID matches no
        /// element is appended as a new element and registered under that ID in both static tables.
        /// Entries with a zero or missing StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr) {
            if (sr == null) {
                return;
            }
            long readObjectID = 0;
            ReadItem item = null;

            if (sr.Exists("ID")) {
                this.ID = sr.ReadInt64("ID");
            }
            if (sr.Exists("Name")) {
                this.Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description")) {
                this.Description_TagID = sr.ReadInt64("Description");
            }
            item = sr.ReadObject("StartSpells");
            if (item != null) {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields) {
                    long structID = 0;
                    if (items.Value.Exists("StaticObjectID")) {
                        structID = items.Value.ReadInt64("StaticObjectID");
                    }
                    if (structID != 0) {
                        SpellType structField = null;
                        // Matching compares each existing element's Static_ObjectID with the
                        // entry's ID and stops at the first match.
                        foreach (SpellType itemStructList in this.StartSpells) {
                            if (itemStructList.Static_ObjectID == structID) {
                                structField = itemStructList;
                                break;
                            }
                        }
                        if (structField != null) {
                            structField.LoadMod(items.Value);
                        }
                        else if (sr.Exists("StartSpells")) {
                            structField = new SpellType();
                            structField.LoadMod(items.Value);
                            this.StartSpells.Add(structField);
                            if (items.Value.Exists("StaticObjectID")) {
                                structField.SpellType_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[structField.SpellType_ObjectID] = structField;
                                ClassCreator.AllStaticObjects[structField.SpellType_ObjectID] = structField;
                            }
                        }
                    }
                }
            }
            item = sr.ReadObject("DeckElements");
            if (item != null) {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields) {
                    long structID = 0;
                    if (items.Value.Exists("StaticObjectID")) {
                        structID = items.Value.ReadInt64("StaticObjectID");
                    }
                    if (structID != 0) {
                        CardCost structField = null;
                        foreach (CardCost itemStructList in this.DeckElements) {
                            if (itemStructList.Static_ObjectID == structID) {
                                structField = itemStructList;
                                break;
                            }
                        }
                        if (structField != null) {
                            structField.LoadMod(items.Value);
                        }
                        else if (sr.Exists("DeckElements")) {
                            structField = new CardCost();
                            structField.LoadMod(items.Value);
                            this.DeckElements.Add(structField);
                            if (items.Value.Exists("StaticObjectID")) {
                                structField.CardCost_ObjectID = items.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[structField.CardCost_ObjectID] = structField;
                                ClassCreator.AllStaticObjects[structField.CardCost_ObjectID] = structField;
                            }
                        }
                    }
                }
            }
            // A Token entry with ValueID replaces the reference with the object registered in
            // ClassCreator.AllStaticObjects, and a zero or unknown ValueID leaves Token unchanged.
            // Without ValueID the entry is applied to the current Token, and nothing happens when
            // Token is null.
            if (sr.Exists("Token")) {
                item = sr.ReadObject("Token");
                if (item != null) {
                    if (item.Exists("ValueID")) {
                        readObjectID = item.ReadInt64("ValueID");
                        if (readObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(readObjectID)) {
                            this.Token = (ConditionTokenType)ClassCreator.AllStaticObjects[readObjectID];
                        }
                    }
                    else {
                        if (this.Token != null) this.Token.LoadMod(item);
                    }
                }
            }
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but hands the object to InitMod.
        /// </summary>
        public override void InitMod(string data) {
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem mainObject = sr.RootObject.ReadObject("SpellClass");
                    try {
                        if (mainObject != null && mainObject.Fields != null && mainObject.Fields.Count > 0) {
                            this.InitMod(mainObject);
                        }
                    }
                    catch (Exception e) {
                        throw e;
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Narrower than LoadMod: scalars are not read, list entries update only elements that
        /// already exist with the matching static ID, nothing is appended or registered, and Token
        /// can only be replaced through ValueID, never edited in place.
        /// </summary>
        public override void InitMod(ReadItem sr) {
            if (sr == null) {
                return;
            }
            long readObjectID = 0;
            ReadItem item = null;

            item = sr.ReadObject("StartSpells");
            if (item != null) {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields) {
                    long structID = 0;
                    if (items.Value.Exists("StaticObjectID")) {
                        structID = items.Value.ReadInt64("StaticObjectID");
                    }
                    if (structID != 0) {
                        SpellType structField = null;
                        foreach (SpellType itemStructList in this.StartSpells) {
                            if (itemStructList.Static_ObjectID == structID) {
                                structField = itemStructList;
                                break;
                            }
                        }
                        if (structField != null) {
                            structField.InitMod(items.Value);
                        }
                    }
                }
            }
            item = sr.ReadObject("DeckElements");
            if (item != null) {
                foreach (KeyValuePair<string, ReadItem> items in item.Fields) {
                    long structID = 0;
                    if (items.Value.Exists("StaticObjectID")) {
                        structID = items.Value.ReadInt64("StaticObjectID");
                    }
                    if (structID != 0) {
                        CardCost structField = null;
                        foreach (CardCost itemStructList in this.DeckElements) {
                            if (itemStructList.Static_ObjectID == structID) {
                                structField = itemStructList;
                                break;
                            }
                        }
                        if (structField != null) {
                            structField.InitMod(items.Value);
                        }
                    }
                }
            }
            if (sr.Exists("Token")) {
                item = sr.ReadObject("Token");
                if (item != null) {
                    if (item.Exists("ValueID")) {
                        readObjectID = item.ReadInt64("ValueID");
                        if (readObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(readObjectID)) {
                            this.Token = (ConditionTokenType)ClassCreator.AllStaticObjects[readObjectID];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the text form; an empty tag name becomes 'SpellClass', which is also the default
        /// that Deserialize looks for.
        /// </summary>
        public override string Serialize(string tag_name) {
            if (tag_name == "") {
                tag_name = "SpellClass";
            }
            using (GStringWriter sw = new GStringWriter()) {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        /// <summary>
        /// Writes the text tree read by Deserialize: a ClassID constant that Deserialize checks,
        /// the three scalars even when zero, then each list with its Count and per-index fields,
        /// then Token. Static elements become an '.ObjectID' field; others become a '.Hash' field,
        /// followed the first time by the nested object under the element's indexed name. Null
        /// elements write nothing, so Deserialize leaves that index null.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name) {
            if (tag_name == "") {
                tag_name = "SpellClass";
            }
            if (sw == null) {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 1011866850113536055L);
            sw.WriteField("ID", this.ID);
            sw.WriteField("Name", this.Name_TagID);
            sw.WriteField("Description", this.Description_TagID);
            if (this.StartSpells != null) {
                sw.WriteObject("StartSpells");
                sw.WriteField("Count", this.StartSpells.Count);
                for (int i = 0; i < this.StartSpells.Count; i++) {
                    if (this.StartSpells[i] != null) {
                        if (this.StartSpells[i].SpellType_ObjectID != 0) {
                            sw.WriteField("StartSpells[" + i + "].ObjectID", this.StartSpells[i].SpellType_ObjectID);
                        }
                        else {
                            sw.WriteField("StartSpells[" + i + "].Hash", this.StartSpells[i].GetHashCode());
                            // sw.ObjSet is keyed by hash code; the nested object is written only
                            // on first sight, and later references carry just the Hash field.
                            if (!sw.ObjSet.Contains(this.StartSpells[i].GetHashCode())) {
                                this.StartSpells[i].Serialize(sw, "StartSpells[" + i + "]");
                                sw.ObjSet.Add(this.StartSpells[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("StartSpells");
            }
            if (this.DeckElements != null) {
                sw.WriteObject("DeckElements");
                sw.WriteField("Count", this.DeckElements.Count);
                for (int i = 0; i < this.DeckElements.Count; i++) {
                    if (this.DeckElements[i] != null) {
                        if (this.DeckElements[i].CardCost_ObjectID != 0) {
                            sw.WriteField("DeckElements[" + i + "].ObjectID", this.DeckElements[i].CardCost_ObjectID);
                        }
                        else {
                            sw.WriteField("DeckElements[" + i + "].Hash", this.DeckElements[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.DeckElements[i].GetHashCode())) {
                                this.DeckElements[i].Serialize(sw, "DeckElements[" + i + "]");
                                sw.ObjSet.Add(this.DeckElements[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("DeckElements");
            }
            if (this.Token != null) {
                if (this.Token.ConditionTokenType_ObjectID != 0) {
                    sw.WriteField("Token.ObjectID", this.Token.ConditionTokenType_ObjectID);
                }
                else {
                    sw.WriteField("Token.Hash", this.Token.GetHashCode());
                    if (!sw.ObjSet.Contains(this.Token.GetHashCode())) {
                        this.Token.Serialize(sw, "Token");
                        sw.ObjSet.Add(this.Token.GetHashCode());
                    }
                }
            }
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Parses text and returns a new SpellClass built from the object under tag_name. It
        /// returns null when parsing yields no root or the object is missing or has no fields. When
        /// ClassID differs from this class's constant, a new instance with default values is
        /// returned without reading the fields. The parsed tree is freed in every case.
        /// </summary>
        public static SpellClass Deserialize(string data, string tag_name, bool isStatic = false) {
            if (tag_name == "") {
                tag_name = "SpellClass";
            }
            using (GStringReader sr = new GStringReader(data)) {
                if (sr.RootObject != null) {
                    ReadItem mainObject = sr.RootObject.ReadObject(tag_name);
                    try {
                        if (mainObject != null && mainObject.Fields != null && mainObject.Fields.Count > 0) {
                            SpellClass spellClassObj = new SpellClass();
                            long tagID = mainObject.ReadInt64("ClassID");
                            if (tagID == 1011866850113536055L) {
                                spellClassObj.Deserialize(mainObject, isStatic);
                            }
                            return spellClassObj;
                        }
                    }
                    catch (Exception e) {
                        throw e;
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Resets both lists to empty and Token to null first, so a list or Token absent from the
        /// data ends up empty or null rather than keeping old contents. With isStatic and a
        /// StaticObjectID field, this instance takes that ID.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false) {
            this.StartSpells = new List<SpellType>();
            this.DeckElements = new List<CardCost>();
            this.Token = null;
            if (sr != null) {
                int readClassHashID = 0;
                long readObjectID = 0;
                ReadItem item = null;

                if (sr.Exists("StaticObjectID") & isStatic) {
                    this.SpellClass_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.SpellClass_ObjectID != 0) {
                        // The first object registered under an ID keeps the slot in
                        // ClassCreator.AllStaticObjects; a later one with the same ID still takes
                        // the ID but is not registered.
                        if (!ClassCreator.AllStaticObjects.ContainsKey(this.SpellClass_ObjectID)) {
                            ClassCreator.AllStaticObjects[this.SpellClass_ObjectID] = this;
                        }
                    }
                }
                this.ID = sr.ReadInt64("ID");
                this.Name_TagID = sr.ReadInt64("Name");
                this.Description_TagID = sr.ReadInt64("Description");
                item = sr.ReadObject("StartSpells");
                if (item != null) {
                    int count = item.ReadInt32("Count");
                    // Example: Count 3 with StartSpells[0].Hash plus a nested StartSpells[0]
                    // object, nothing for index 1, and StartSpells[2].ObjectID gives a nested
                    // spell, a null and a static spell, provided that ID is registered.
                    this.StartSpells = new List<SpellType>(new SpellType[count]);
                    for (int i = 0; i < count; i++) {
                        // A static ID that is zero or unregistered leaves the slot null.
                        if (item.Exists("StartSpells[" + i + "].ObjectID")) {
                            readObjectID = item.ReadInt64("StartSpells[" + i + "].ObjectID");
                            if (readObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(readObjectID)) {
                                this.StartSpells[i] = (SpellType)ClassCreator.StaticObjects[readObjectID];
                            }
                        }
                        else if (item.Exists("StartSpells[" + i + "]") || item.Exists("StartSpells[" + i + "].Hash")) {
                            readClassHashID = item.ReadInt32("StartSpells[" + i + "].Hash");
                            if (readClassHashID != 0 && item.StringReader.Exists(readClassHashID)) {
                                this.StartSpells[i] = (SpellType)item.StringReader.Objects[readClassHashID];
                            }
                            else {
                                this.StartSpells[i] = new SpellType();
                                ReadItem subItem = item.ReadObject("StartSpells[" + i + "]");
                                this.StartSpells[i].Deserialize(subItem, isStatic);
                                if (readClassHashID != 0) {
                                    item.StringReader.Objects[readClassHashID] = this.StartSpells[i];
                                }
                            }
                        }
                    }
                }
                // DeckElements follows the same rules, with CardCost elements.
                item = sr.ReadObject("DeckElements");
                if (item != null) {
                    int count = item.ReadInt32("Count");
                    this.DeckElements = new List<CardCost>(new CardCost[count]);
                    for (int i = 0; i < count; i++) {
                        if (item.Exists("DeckElements[" + i + "].ObjectID")) {
                            readObjectID = item.ReadInt64("DeckElements[" + i + "].ObjectID");
                            if (readObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(readObjectID)) {
                                this.DeckElements[i] = (CardCost)ClassCreator.StaticObjects[readObjectID];
                            }
                        }
                        else if (item.Exists("DeckElements[" + i + "]") || item.Exists("DeckElements[" + i + "].Hash")) {
                            readClassHashID = item.ReadInt32("DeckElements[" + i + "].Hash");
                            if (readClassHashID != 0 && item.StringReader.Exists(readClassHashID)) {
                                this.DeckElements[i] = (CardCost)item.StringReader.Objects[readClassHashID];
                            }
                            else {
                                this.DeckElements[i] = new CardCost();
                                ReadItem subItem = item.ReadObject("DeckElements[" + i + "]");
                                this.DeckElements[i].Deserialize(subItem, isStatic);
                                if (readClassHashID != 0) {
                                    item.StringReader.Objects[readClassHashID] = this.DeckElements[i];
                                }
                            }
                        }
                    }
                }
                // Token follows the same three-way resolution, read from fields directly on this
                // object rather than from a list object.
                if (sr.Exists("Token.ObjectID")) {
                    readObjectID = sr.ReadInt64("Token.ObjectID");
                    if (readObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(readObjectID)) {
                        this.Token = (ConditionTokenType)ClassCreator.StaticObjects[readObjectID];
                    }
                }
                else if (sr.Exists("Token") || sr.Exists("Token.Hash")) {
                    readClassHashID = sr.ReadInt32("Token.Hash");
                    if (readClassHashID != 0 && sr.StringReader.Exists(readClassHashID)) {
                        this.Token = (ConditionTokenType)sr.StringReader.Objects[readClassHashID];
                    }
                    else {
                        this.Token = new ConditionTokenType();
                        ReadItem subItem = sr.ReadObject("Token");
                        this.Token.Deserialize(subItem, isStatic);
                        if (readClassHashID != 0) {
                            sr.StringReader.Objects[readClassHashID] = this.Token;
                        }
                    }
                }
            }
        }
    }
}
