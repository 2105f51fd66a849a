/*
 * Gives a record of three long values (ID, Name tag and Description tag) several interchangeable
 * storage forms: a pack list of dictionaries linked by "TypeName#index" references, a fixed-order
 * binary layout, a self-describing binary layout with per-field hashes and skip offsets, an item
 * stream through FileStringSaver and FileStringLoader, and a tagged text form through
 * GStringWriter and GStringReader. Each writer has a matching reader, and field order must stay in
 * step between each pair. The static ReadField table is shared by every instance and is filled
 * once, by the static constructor, before any version-safe read. Static objects registered with
 * ClassCreator are written as references by their ObjectID instead of being copied.
 */
using System;
using System.IO;

namespace LogicEngine {
    /// <summary>
    /// Clones made here through the copy constructor get a fresh ID from Uin.NewUIN but keep the
    /// Name and Description tags.
    /// </summary>
    public class ModifierCheck : Asset, IPackable, IClonable {
        public override string EditorObjectName {
            get;
            set;
        }
        /// <summary>
        /// Raised only by the parameterless constructor, so objects built by UnPack,
        /// DeserializeObject and the static Deserialize fire it, while clones do not.
        /// </summary>
        public static System.Action<ModifierCheck> OnObjectCreated;
        /// <summary>
        /// Pack_Num and Pack_ID together record where this object sits in the pack list of the pass
        /// identified by Pack_ID.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        /// <summary>
        /// Set only by Deserialize when isStatic is true and the text carries StaticObjectID; zero
        /// means the object is not treated as static.
        /// </summary>
        public long ModifierCheck_ObjectID;
        public override long Static_ObjectID {
            get {
                return ModifierCheck_ObjectID;
            }
        }
        /// <summary>
        /// Maps a field key read from a version-safe stream to the code that reads that field's
        /// value into an object.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, ModifierCheck.DReadModifierCheckField> ReadField;
        /// <summary>
        /// Each field reader is stored under two keys, a numeric hash and a name-plus-type hash.
        /// The reader can then resolve a field by either of the two hashes SerializeBinVersionSafe
        /// writes for it.
        /// </summary>
        static ModifierCheck() {
            ModifierCheck.ReadField = new System.Collections.Generic.Dictionary<string, ModifierCheck.DReadModifierCheckField>();
            // The chained assignment gives both keys the same delegate instance. This one reads
            // one Int64 into ID.
            ModifierCheck.ReadField[Utils.GetHash("ID", "long")] = (ModifierCheck.ReadField[Utils.GetHash(3854986338613201393L, 8L)] = delegate (GBufferReader br, ModifierCheck obj) {
                obj.ID = br.ReadInt64();
                return;
            });
            ModifierCheck.ReadField[Utils.GetHash("Name", "long")] = (ModifierCheck.ReadField[Utils.GetHash(8034326776488789977L, 8L)] = delegate (GBufferReader br, ModifierCheck obj) {
                obj.Name_TagID = br.ReadInt64();
                return;
            });
            ModifierCheck.ReadField[Utils.GetHash("Description", "long")] = (ModifierCheck.ReadField[Utils.GetHash(1699941084605888104L, 8L)] = delegate (GBufferReader br, ModifierCheck obj) {
                obj.Description_TagID = br.ReadInt64();
                return;
            });
        }
        /// <summary>
        /// Notifies OnObjectCreated after the object is built, so a subscriber sees fields still at
        /// their defaults.
        /// </summary>
        public ModifierCheck() {
            if (ModifierCheck.OnObjectCreated != null) {
                ModifierCheck.OnObjectCreated(this);
            }
        }
        public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~ModifierCheck() {
        }
        /// <summary>
        /// Copies only ID from the source and leaves the Name and Description tags unchanged; a
        /// null source is a no-op.
        /// </summary>
        public void CopyFrom(ModifierCheck obj) {
            if (obj == null) {
                return;
            }
            ID = obj.ID;
        }
        /// <summary>
        /// Copy constructor used by all three clone methods. It does not chain to the parameterless
        /// constructor, so OnObjectCreated is not raised. A null source leaves every field at its
        /// default, including a zero ID.
        /// </summary>
        public ModifierCheck(ModifierCheck obj) {
            if (obj == null) {
                return;
            }
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
        }
        public override void Clear() {
            base.Clear();
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent all return a new instance through the copy
        /// constructor, differing only in static return type.
        /// </summary>
        public ModifierCheck Clone() {
            return new ModifierCheck(this);
        }
        public object CloneObject() {
            return new ModifierCheck(this);
        }
        public Asset CloneParent() {
            return new ModifierCheck(this);
        }
        /// <summary>
        /// Entry point for packing. The list it returns holds this object's dictionary at index 0,
        /// which is the index UnPackObject starts from.
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject() {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> result = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            // ClassCreator.NewPackID gives each PackObject call a new pass id, so Pack_ID values
            // left over from an earlier pass do not count as already packed.
            long packID = ClassCreator.NewPackID();
            this.Pack(result, packID);
            return result;
        }
        /// <summary>
        /// Returns a reference string rather than the data. The data goes into packList as a
        /// dictionary, at most once per pass.
        /// </summary>
        public override object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID) {
            string id = base.GetType().Name;
            // A registered static object is referenced by its ObjectID, whose upper 32 bits UnPack
            // uses to tell it apart from a list index, and nothing is added to the list.
            if (Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
                return string.Concat(id, "#", Static_ObjectID);
            }
            // Already packed in this pass: it reuses the earlier slot. For example, two calls with
            // the same packID both return "ModifierCheck#0" and add only one dictionary.
            if (Pack_ID == packID) {
                return string.Concat(id, "#", Pack_Num);
            }
            // The dictionary is added before it is filled and the slot is stamped with packID, so
            // any re-entry during this pass finds the existing slot.
            System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
            int num = Global.AddItem<System.Collections.Generic.Dictionary<string, object>>(packList, dictionary);
            Pack_ID = packID;
            Pack_Num = num;
            dictionary["Pack_Num"] = num;
            // Values are stored as strings. UnPack turns them back with Convert.ToInt64, so "42"
            // becomes 42.
            dictionary["ID"] = ID.ToString();
            if (Name != null) {
                dictionary["Name"] = Name_TagID.ToString();
            }
            if (Description != null) {
                dictionary["Description"] = Description_TagID.ToString();
            }
            return string.Concat(id, "#", num);
        }
        /// <summary>
        /// Starts from index 0 with an empty cache and returns null for a null or empty list or a
        /// null first entry.
        /// </summary>
        public static ModifierCheck UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList) {
            if (packList != null && packList.Count > 0 && packList[0] != null) {
                System.Collections.Generic.Dictionary<int, object> objList = new System.Collections.Generic.Dictionary<int, object>();
                return (ModifierCheck)ModifierCheck.UnPack(packList, 0L, objList);
            }
            return null;
        }
        /// <summary>
        /// Resolves one reference id to an object. Ids with non-zero upper 32 bits are looked up
        /// among static objects; anything else is an index into packList.
        /// </summary>
        public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList) {
            // For example, id 0x100000000 is a static lookup and returns null if it is not
            // registered, while id 2 reads packList[2].
            if (id >> 32 != 0L) {
                if (ClassCreator.StaticObjects.ContainsKey(id)) {
                    return ClassCreator.StaticObjects[id];
                }
                return null;
            } else {
                // The cast keeps the low 32 bits, which the branch above has shown to be the whole
                // value.
                int key = (int)id;
                object result;
                // objList caches objects by index, so the same index always yields the same
                // instance within one unpack.
                if (objList.TryGetValue(key, out result)) {
                    return result;
                }
                // An index past the end yields null: with three entries, index 3 returns null.
                if (key < packList.Count) {
                    System.Collections.Generic.Dictionary<string, object> dictionary = packList[key];
                    ModifierCheck modifierCheck = new ModifierCheck();
                    // The object is cached before its fields are read, so a reference back to this
                    // index during the read resolves to this instance.
                    objList[key] = modifierCheck;
                    // Each key is optional, and a missing one leaves the field at its default.
                    if (dictionary.TryGetValue("Pack_Num", out result)) {
                        modifierCheck.Pack_Num = Convert.ToInt32(result);
                    }
                    if (dictionary.TryGetValue("ID", out result)) {
                        modifierCheck.ID = Convert.ToInt64(result);
                    }
                    if (dictionary.TryGetValue("Name", out result)) {
                        modifierCheck.Name_TagID = Convert.ToInt64(result);
                    }
                    if (dictionary.TryGetValue("Description", out result)) {
                        modifierCheck.Description_TagID = Convert.ToInt64(result);
                    }
                    return modifierCheck;
                }
                return null;
            }
        }
        /// <summary>
        /// Writes the fixed-order layout straight to disk, replacing any existing file.
        /// </summary>
        public override void SerializeToBinFile(string fileName) {
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        /// <summary>
        /// Same bytes as SerializeToBinFile but passed through Utils.CompressData. Reading it back
        /// needs the Zip variant of the loader.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        /// <summary>
        /// The writer is disposed after ToArray, so the returned array is all that survives.
        /// </summary>
        public override byte[] SerializeBin() {
            byte[] result;
            using (GBufferWriter gbufferWriter = new GBufferWriter()) {
                this.SerializeBin(gbufferWriter);
                result = gbufferWriter.ToArray();
            }
            return result;
        }
        public override byte[] SerializeBinZip() {
            byte[] result;
            using (GBufferWriter gbufferWriter = new GBufferWriter()) {
                this.SerializeBin(gbufferWriter);
                result = Utils.CompressData(gbufferWriter.ToArray());
            }
            return result;
        }
        /// <summary>
        /// Fixed-order layout with no field markers: the type name string, then ID, Name_TagID and
        /// Description_TagID as longs. Readers must use the same order.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw) {
            bw.Write("ModifierCheck");
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
        }
        public override void SerializeToBinFileVersionSafe(string fileName) {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }
        public override byte[] SerializeBinVersionSafe() {
            byte[] result;
            using (GBufferWriter gbufferWriter = new GBufferWriter()) {
                this.SerializeBinVersionSafe(gbufferWriter);
                result = gbufferWriter.ToArray();
            }
            return result;
        }
        public override byte[] SerializeBinVersionSafeZip() {
            byte[] result;
            using (GBufferWriter gbufferWriter = new GBufferWriter()) {
                this.SerializeBinVersionSafe(gbufferWriter);
                result = Utils.CompressData(gbufferWriter.ToArray());
            }
            return result;
        }
        /// <summary>
        /// Self-describing layout: type name, field count 3, then per field two hash keys, an int
        /// end offset and the value.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw) {
            bw.Write("ModifierCheck");
            bw.Write(3);
            bw.Write(Utils.GetHash(3854986338613201393L, 8L));
            bw.Write(Utils.GetHash("ID", "long"));
            // Records where the offset slot begins and writes a placeholder there, to be replaced
            // once the value's length is known.
            int position = bw.Position;
            bw.Write(position);
            bw.Write(ID);
            // After the value is written, the current position is the field's end. The writer
            // jumps back to overwrite the placeholder with it and then returns to the end to
            // continue.
            int num = bw.Position;
            bw.Position = position;
            bw.Write(num);
            bw.Position = num;
            // Same offset back-patch for the Name field; the key pair matches the one registered
            // for Name in the static constructor.
            bw.Write(Utils.GetHash(8034326776488789977L, 8L));
            bw.Write(Utils.GetHash("Name", "long"));
            position = bw.Position;
            bw.Write(position);
            bw.Write(Name_TagID);
            num = bw.Position;
            bw.Position = position;
            bw.Write(num);
            bw.Position = num;
            // Same back-patch for Description. This is the last field, so the stream ends at its
            // end offset.
            bw.Write(Utils.GetHash(1699941084605888104L, 8L));
            bw.Write(Utils.GetHash("Description", "long"));
            position = bw.Position;
            bw.Write(position);
            bw.Write(Description_TagID);
            num = bw.Position;
            bw.Position = position;
            bw.Write(num);
            bw.Position = num;
        }
        /// <summary>
        /// A missing file is silently ignored and leaves the object unchanged.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeFromBinFileZip(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeBin(byte[] data) {
            using (GBufferReader gbufferReader = new GBufferReader(data, 0)) {
                this.DeserializeBin(gbufferReader);
            }
        }
        public override void DeserializeBinZip(byte[] data) {
            using (GBufferReader gbufferReader = new GBufferReader(Utils.DecompressData(data), 0)) {
                this.DeserializeBin(gbufferReader);
            }
        }
        /// <summary>
        /// Reads the three longs in the same order SerializeBin writes them after the type name,
        /// with no checks on field identity.
        /// </summary>
        public override void DeserializeBin(GBufferReader br) {
            ID = br.ReadInt64();
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
        }
        /// <summary>
        /// Builds a new object through the parameterless constructor, so OnObjectCreated fires
        /// before the fields are read.
        /// </summary>
        public static ModifierCheck DeserializeObject(byte[] data) {
            ModifierCheck result;
            using (GBufferReader gbufferReader = new GBufferReader(data, 0)) {
                result = ModifierCheck.DeserializeObject(gbufferReader);
            }
            return result;
        }
        public static ModifierCheck DeserializeObject(GBufferReader br) {
            ModifierCheck modifierCheck = new ModifierCheck();
            modifierCheck.DeserializeBin(br);
            return modifierCheck;
        }
        /// <summary>
        /// Reads a field count, then that many fields. Any exception stops the loop, is recorded
        /// through Error.AddError and makes the result false. Fields already read keep their new
        /// values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br) {
            bool result = true;
            try {
                int num = br.ReadInt32();
                for (int i = 0; i < num; i++) {
                    this.DeserializeFieldVersionSafe(br);
                }
            } catch (Exception e) {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }
        /// <summary>
        /// Reads the two keys and the end offset written by SerializeBinVersionSafe, then tries the
        /// first key, then the second.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br) {
            string text = br.ReadString();
            string text2 = br.ReadString();
            // The end offset is used only when neither key is known, to skip the value without
            // knowing its type.
            int num = br.ReadInt32();
            // A known key runs its reader, which consumes exactly the value bytes, so the stream
            // is left at the next field.
            if (ModifierCheck.ReadField.ContainsKey(text)) {
                ModifierCheck.ReadField[text](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID ModifierCheck." + text2 + " not found. Try load by hashName...", "");
            // Fallback to the name-plus-type hash, which still matches when the first hash differs
            // but the field name and type are unchanged.
            if (ModifierCheck.ReadField.ContainsKey(text2)) {
                ModifierCheck.ReadField[text2](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName ModifierCheck." + text2 + " not found. Goto next field.", "");
            // Unknown field: the reader jumps to the recorded end offset, so one unrecognised
            // field does not stop the rest from loading.
            br.Position = num;
        }
        /// <summary>
        /// Unlike the plain Zip loader, this decompresses the whole file before the version-safe
        /// read.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName) {
            if (File.Exists(fileName)) {
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        public override void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader gbufferReader = new GBufferReader(data, 0)) {
                this.DeserializeBinVersionSafe(gbufferReader);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data) {
            using (GBufferReader gbufferReader = new GBufferReader(Utils.DecompressData(data), 0)) {
                this.DeserializeBinVersionSafe(gbufferReader);
            }
        }
        public static ModifierCheck DeserializeObjectVersionSafe(byte[] data) {
            ModifierCheck result;
            using (GBufferReader gbufferReader = new GBufferReader(data, 0)) {
                result = ModifierCheck.DeserializeObjectVersionSafe(gbufferReader);
            }
            return result;
        }
        public static ModifierCheck DeserializeObjectVersionSafe(GBufferReader br) {
            ModifierCheck modifierCheck = new ModifierCheck();
            modifierCheck.DeserializeBinVersionSafe(br);
            return modifierCheck;
        }
        /// <summary>
        /// Grows the progress maximum in step with the items Save writes: one for the opening item,
        /// one per non-zero field through IncMax, and one for the closing item. For example, ID 7,
        /// Name 0 and Description 9 give two MaxValue steps and two IncMax calls.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue++;
            if (ID != 0L) {
                pc.IncMax(1);
            }
            if (Name_TagID != 0L) {
                pc.IncMax(1);
            }
            if (Description_TagID != 0L) {
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }
        /// <summary>
        /// Builds the whole output in memory and writes the file only after the saver is disposed,
        /// whereas SaveStr hands the file name to the saver.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null) {
            if (prg != null) {
                this.CalcMaxSize(prg);
            }
            byte[] bytes = null;
            using (FileStringSaver fileStringSaver = new FileStringSaver(prg)) {
                // Passes the class id as objID, so the opening item takes the longer form with
                // FieldType, ClassID and FieldID. The hash is the unsigned object hash code as
                // text.
                this.Save(fileStringSaver, "ModifierCheck", "5FE654B363034549", ((uint)GetHashCode()).ToString(), "");
                bytes = fileStringSaver.ToArray();
            }
            File.WriteAllBytes(fileName, bytes);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null) {
            if (prg != null) {
                this.CalcMaxSize(prg);
            }
            using (FileStringSaver fileStringSaver = new FileStringSaver(fileName, prg)) {
                this.Save(fileStringSaver, "ModifierCheck", "5FE654B363034549", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an opening 'O' item, one 'P' item per non-zero field and a closing 'E' item whose
        /// FieldID repeats objID.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
            if (objID != "") {
                fs.Write(new FSItem('O') {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "5FE654B363034549",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash
                });
            } else {
                // Short form of the opening item, used when no objID is given; it carries only
                // name, key and hash.
                fs.Write(new FSItem('O') {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash
                });
            }
            // Zero values are not written, so on load a zero field is just absent and keeps
            // whatever value the object had.
            if (ID != 0L) {
                fs.Write(new FSItem('P') {
                    Name = "ID",
                    FieldType = "Long",
                    FieldID = "357FA9A67F0609F1",
                    Value = ID.ToString()
                });
            }
            if (Name_TagID != 0L) {
                fs.Write(new FSItem('P') {
                    Name = "Name",
                    FieldType = "Long",
                    FieldID = "6F7FA9A2B20607D9",
                    Value = Name_TagID.ToString()
                });
            }
            if (Description_TagID != 0L) {
                fs.Write(new FSItem('P') {
                    Name = "Description",
                    FieldType = "Long",
                    FieldID = "17976768E706B668",
                    Value = Description_TagID.ToString()
                });
            }
            // The closing item is what Load stops at, so it must be written even when no fields
            // were.
            fs.Write(new FSItem('E') {
                Name = objName,
                FieldID = objID
            });
        }
        /// <summary>
        /// Reads the whole file into memory first; LoadStr instead passes the file name to the
        /// loader.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fileStringLoader = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
                    this.Load(fileStringLoader);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null) {
            if (File.Exists(fileName)) {
                using (FileStringLoader fileStringLoader = new FileStringLoader(fileName, prg)) {
                    this.Load(fileStringLoader);
                }
            }
        }
        /// <summary>
        /// Reads items until a closing 'E' item or end of file and matches each by FieldID against
        /// the three field ids Save writes. Items with a null or unknown FieldID are passed over.
        /// </summary>
        public override void Load(FileStringLoader sr) {
            while (!sr.EndFile) {
                FSItem fsitem = sr.Read();
                // Stops at the first closing item, which is expected to be the one Save writes for
                // this object.
                if (fsitem.Mode == 'E') {
                    break;
                }
                // Checks are nested by id: the outer test picks ID, the next Name and the
                // innermost Description.
                string fieldID = fsitem.FieldID;
                if (fieldID != null) {
                    if (fieldID != "357FA9A67F0609F1") {
                        if (fieldID != "6F7FA9A2B20607D9") {
                            if (fieldID == "17976768E706B668") {
                                FSItem fsitem2 = fsitem;
                                // A field of type "Long" is a single item, so its value is read
                                // and the loop moves to the next item.
                                if (fsitem.FieldType == "Long") {
                                    if (fsitem2.Mode == 'E' && fsitem2.FieldID == "17976768E706B668") {
                                        continue;
                                    }
                                    Description_TagID = fsitem2.AsLong();
                                    continue;
                                } else if (fsitem2.Mode != 'E' || (fsitem2.Mode == 'E' && fsitem2.FieldID != "17976768E706B668")) {
                                    do {
                                        fsitem2 = sr.Read();
                                        if (fsitem2.Mode == 'E' && fsitem2.FieldID == "17976768E706B668") {
                                            break;
                                        }
                                    } while (!sr.EndFile);
                                }
                            }
                        } else {
                            FSItem fsitem3 = fsitem;
                            if (fsitem.FieldType == "Long") {
                                if (fsitem3.Mode == 'E' && fsitem3.FieldID == "6F7FA9A2B20607D9") {
                                    continue;
                                }
                                Name_TagID = fsitem3.AsLong();
                                continue;
                            } else if (fsitem3.Mode != 'E' || (fsitem3.Mode == 'E' && fsitem3.FieldID != "6F7FA9A2B20607D9")) {
                                do {
                                    fsitem3 = sr.Read();
                                    if (fsitem3.Mode == 'E' && fsitem3.FieldID == "6F7FA9A2B20607D9") {
                                        break;
                                    }
                                } while (!sr.EndFile);
                            }
                        }
                    } else {
                        FSItem fsitem4 = fsitem;
                        if (fsitem.FieldType == "Long") {
                            if (fsitem4.Mode == 'E' && fsitem4.FieldID == "357FA9A67F0609F1") {
                                continue;
                            }
                            ID = fsitem4.AsLong();
                            continue;
                        } else if (fsitem4.Mode != 'E' || (fsitem4.Mode == 'E' && fsitem4.FieldID != "357FA9A67F0609F1")) {
                            do {
                                fsitem4 = sr.Read();
                                if (fsitem4.Mode == 'E' && fsitem4.FieldID == "357FA9A67F0609F1") {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finds the "ModifierCheck" object in the text and applies it only when it has at least
        /// one field. The reader's root is freed even if applying throws.
        /// </summary>
        public override void LoadMod(string data) {
            using (GStringReader gstringReader = new GStringReader(data)) {
                if (gstringReader.RootObject != null) {
                    ReadItem readItem = gstringReader.RootObject.ReadObject("ModifierCheck");
                    try {
                        if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0) {
                            this.LoadMod(readItem);
                        }
                    } finally {
                        gstringReader.RootObject.Free();
                    }
                }
            }
        }
        /// <summary>
        /// Partial update: only fields present in the text are overwritten, and the others keep
        /// their current values.
        /// </summary>
        public override void LoadMod(ReadItem sr) {
            if (sr == null) {
                return;
            }
            if (sr.Exists("ID")) {
                ID = sr.ReadInt64("ID");
            }
            if (sr.Exists("Name")) {
                Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description")) {
                Description_TagID = sr.ReadInt64("Description");
            }
        }
        /// <summary>
        /// Parses the same way as LoadMod but hands the object to InitMod(ReadItem), which changes
        /// nothing.
        /// </summary>
        public override void InitMod(string data) {
            using (GStringReader gstringReader = new GStringReader(data)) {
                if (gstringReader.RootObject != null) {
                    ReadItem readItem = gstringReader.RootObject.ReadObject("ModifierCheck");
                    try {
                        if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0) {
                            this.InitMod(readItem);
                        }
                    } finally {
                        gstringReader.RootObject.Free();
                    }
                }
            }
        }
        public override void InitMod(ReadItem sr) {
        }
        /// <summary>
        /// An empty tag name falls back to "ModifierCheck" so the object can be found under its
        /// type name on read.
        /// </summary>
        public override string Serialize(string tag_name) {
            if (tag_name == "") {
                tag_name = "ModifierCheck";
            }
            string result;
            using (GStringWriter gstringWriter = new GStringWriter()) {
                this.Serialize(gstringWriter, tag_name);
                result = gstringWriter.ToString();
            }
            return result;
        }
        /// <summary>
        /// Writes a ClassID field first; the static Deserialize compares it before reading the
        /// other fields. All three values are written even when zero.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name) {
            if (tag_name == "") {
                tag_name = "ModifierCheck";
            }
            if (sw == null) {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 6910303807683642697L);
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Returns null when the text has no root, no object under tag_name, or an object with no
        /// fields. With a ClassID that does not match it still returns a new object, with fields
        /// left at their defaults.
        /// </summary>
        public static ModifierCheck Deserialize(string data, string tag_name, bool isStatic = false) {
            if (tag_name == "") {
                tag_name = "ModifierCheck";
            }
            using (GStringReader gstringReader = new GStringReader(data)) {
                if (gstringReader.RootObject != null) {
                    ReadItem readItem = gstringReader.RootObject.ReadObject(tag_name);
                    try {
                        if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0) {
                            ModifierCheck modifierCheck = new ModifierCheck();
                            // Only a matching ClassID lets the fields be read into the new object.
                            if (readItem.ReadInt64("ClassID") == 6910303807683642697L) {
                                modifierCheck.Deserialize(readItem, isStatic);
                            }
                            return modifierCheck;
                        }
                    } finally {
                        gstringReader.RootObject.Free();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Unlike LoadMod this reads all three fields unconditionally, so fields missing from the
        /// text get whatever ReadInt64 returns for them.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false) {
            if (sr == null) {
                return;
            }
            // Registration needs both the isStatic flag and a StaticObjectID in the text. An id
            // already in AllStaticObjects keeps its first object, and zero is never registered.
            if (sr.Exists("StaticObjectID") && isStatic) {
                ModifierCheck_ObjectID = sr.ReadInt64("StaticObjectID");
                if (ModifierCheck_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(ModifierCheck_ObjectID)) {
                    ClassCreator.AllStaticObjects[ModifierCheck_ObjectID] = this;
                }
            }
            ID = sr.ReadInt64("ID");
            Name_TagID = sr.ReadInt64("Name");
            Description_TagID = sr.ReadInt64("Description");
        }
        /// <summary>
        /// Signature of the entries in ReadField; each reads one field's value from the reader into
        /// the given object.
        /// </summary>
        private delegate void DReadModifierCheckField(GBufferReader br, ModifierCheck obj);
    }
}
