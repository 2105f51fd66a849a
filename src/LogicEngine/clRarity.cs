/*
 * Holds one record made of an ID, two tag IDs (Name_TagID and Description_TagID) and five integer
 * settings, and converts it between memory and several storage forms. PackObject and Pack flatten
 * it into a list of dictionaries and hand back "clRarity#n" reference strings, which UnPack
 * resolves back into shared instances. SerializeBin and DeserializeBin use a bare fixed field
 * order, while the version-safe pair tags each field with two hash keys and an end offset so a
 * reader can skip fields it does not know. Save and Load exchange a stream of FSItem records, and
 * LoadMod, Serialize and Deserialize go through the G string reader and writer. Each format lists
 * the same eight fields, so adding a field means changing every writer together with its matching
 * reader.
 */
namespace LogicEngine {
    using System;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.IO;
    
    
    /// <summary>
    /// Besides its data, each instance carries Pack_ID and Pack_Num, working state for the last
    /// Pack pass it took part in; the binary, FSItem and string formats never write these two.
    /// </summary>
    public class clRarity : Asset, IPackable, IClonable {
        
        /// <summary>
        /// Raised by the parameterless constructor for each new instance, including those built by
        /// UnPack and the Deserialize helpers. The copy constructor does not chain to it, so
        /// objects made by Clone, CloneObject or CloneParent never raise this callback.
        /// </summary>
        public static Action<clRarity> OnObjectCreated;
        
        /// <summary>
        /// Index of this object's dictionary in the list of the pass named by Pack_ID; it only
        /// means something while Pack_ID still matches that pass.
        /// </summary>
        public int Pack_Num;

        /// <summary>
        /// Pack ID of the last pass that packed this object. Pack compares it with the current pass
        /// ID and returns a reference instead of adding a second dictionary for the same object.
        /// </summary>
        public long Pack_ID;
        
        /// <summary>
        /// Static identity exposed through Static_ObjectID. Only Deserialize sets it, and only when
        /// asked for a static load; zero means the object is not static and Pack copies its values.
        /// </summary>
        public long clRarity_ObjectID;
        
        /// <summary>
        /// Maps each version-safe field key to the delegate that reads that field's value. The
        /// static constructor fills it, storing every delegate under two keys, and
        /// DeserializeFieldVersionSafe looks keys up here.
        /// </summary>
        private static Dictionary<string, DReadclRarityField> ReadField = new Dictionary<string, DReadclRarityField>();
        
        public int ResourceCount;
        
        public int ResourceBonus;
        
        public int Possibility;
        
        public int Number;

        public int MinLootDifficulty;
        
        public override string EditorObjectName { get; set; }
        
        public override long Static_ObjectID {
            get {
                return this.clRarity_ObjectID;
            }
        }
        
        /// <summary>
        /// Only this constructor raises OnObjectCreated, after field initialisers have run but
        /// before any caller sets values, so a handler sees an object with default fields.
        /// </summary>
        public clRarity() {
            if ((OnObjectCreated != null)) {
                OnObjectCreated(this);
            }
        }
        
        public override void GetFieldList(List<object> list, bool goInDeep = false) {
            // The base call gets goInDeep, so a deep listing request is passed on from here.
            base.GetFieldList(list, goInDeep);
        }
        
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }
        
        ~clRarity() {
        }

        /// <summary>
        /// Copies ID as well, so both objects end up with the same identity. Name_TagID and
        /// Description_TagID are copied too, as in the copy constructor. A null source
        /// leaves this object unchanged.
        /// </summary>
        public void CopyFrom(clRarity obj) {
            if ((obj == null)) {
                return;
            }
            this.ID = obj.ID;
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            this.ResourceCount = obj.ResourceCount;
            this.ResourceBonus = obj.ResourceBonus;
            this.Possibility = obj.Possibility;
            this.Number = obj.Number;
            this.MinLootDifficulty = obj.MinLootDifficulty;
        }

        /// <summary>
        /// Copies every value but gives the copy a fresh ID from Uin.NewUIN, unlike CopyFrom, which
        /// keeps the source ID. With a null source it returns at once and leaves all values at
        /// their defaults. It does not run the parameterless constructor, so OnObjectCreated is not
        /// raised.
        /// </summary>
        public clRarity(clRarity obj) {
            if ((obj == null)) {
                return;
            }
            this.ID = Uin.NewUIN;
            this.Name_TagID = obj.Name_TagID;
            this.Description_TagID = obj.Description_TagID;
            this.ResourceCount = obj.ResourceCount;
            this.ResourceBonus = obj.ResourceBonus;
            this.Possibility = obj.Possibility;
            this.Number = obj.Number;
            this.MinLootDifficulty = obj.MinLootDifficulty;
        }
        
        /// <summary>
        /// The five integer fields declared in this class are zeroed here; ID and the tag IDs are
        /// left to whatever base.Clear does.
        /// </summary>
        public override void Clear() {
            this.ResourceCount = 0;
            this.ResourceBonus = 0;
            this.Possibility = 0;
            this.Number = 0;
            this.MinLootDifficulty = 0;
            base.Clear();
        }
        
        /// Clone Member
        public clRarity Clone() {
            // All three clone entry points go through the copy constructor, so each clone has
            // equal values but a new ID and raises no OnObjectCreated.
            return new clRarity(this);
        }
        
        public object CloneObject() {
            return new clRarity(this);
        }
        
        public Asset CloneParent() {
            return new clRarity(this);
        }
        
        public override List<Dictionary<string, object>> PackObject() {
            // Init the object list:
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            // Create a ticks value to identify the packed objects:
            long packID = ClassCreator.NewPackID();
            // A new pack ID is taken on every call, so Pack_ID stamps left from earlier calls
            // never match and each object is packed afresh into this call's list.
            this.Pack(packList, packID);
            return packList;
        }
        
        // Pack method
        public override object Pack(List<Dictionary<string, object>> packList, long packID) {
            // The returned reference is the type name, "#", then a number: the Static_ObjectID for
            // a static object, otherwise the index of the object's dictionary in packList.
            // Example: if Global.AddItem puts the dictionary at position 2, the result is
            // "clRarity#2", and a second Pack of the same object with the same packID returns
            // "clRarity#2" again without adding an entry.
            string packType = this.GetType().Name;
            // Verify Static Object:
            if (((this.Static_ObjectID != 0) 
                        && (ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID) == true))) {
                // A static object known to ClassCreator.StaticObjects is never copied into the
                // list; only its static ID travels, and UnPack looks it up in the same table.
                return (packType + ("#" + this.Static_ObjectID));
            }
            // Verify if Object is already packed:
            if ((this.Pack_ID == packID)) {
                // Already packed in this pass, so the earlier position is reused and the list
                // holds one dictionary per object.
                return (packType + ("#" + this.Pack_Num));
            }
            // Create Dictionary to store the object
            Dictionary<string, object> packObj = new Dictionary<string, object>();
            // Add the object to the packlist
            int position = Global.AddItem<Dictionary<string, object>>(packList, packObj);
            // Set the Pack_Num and Pack_ID
            this.Pack_ID = packID;
            // The stamps are set as soon as the dictionary is in the list, before its fields are
            // filled, so any later Pack call with this packID sees the object as packed.
            this.Pack_Num = position;
            // ID is stored as a string; UnPack turns it back with Convert.ToInt64.
            packObj["Pack_Num"] = position;
            packObj["ID"] = this.ID.ToString();
            // The test is on Name, but the value stored is Name_TagID; Description below works the
            // same way with Description_TagID.
            if ((this.Name != null)) {
                packObj["Name"] = this.Name_TagID.ToString();
            }
            if ((this.Description != null)) {
                packObj["Description"] = this.Description_TagID.ToString();
            }
            // Zero values are left out of the dictionary. UnPack keeps the constructor default for
            // a missing key, which is zero, so the value survives the round trip.
            if ((this.ResourceCount != 0)) {
                packObj["ResourceCount"] = this.ResourceCount;
            }
            if ((this.ResourceBonus != 0)) {
                packObj["ResourceBonus"] = this.ResourceBonus;
            }
            if ((this.Possibility != 0)) {
                packObj["Possibility"] = this.Possibility;
            }
            if ((this.Number != 0)) {
                packObj["Number"] = this.Number;
            }
            if ((this.MinLootDifficulty != 0)) {
                packObj["MinLootDifficulty"] = this.MinLootDifficulty;
            }
            return (packType + ("#" + position));
        }
        
        /// <summary>
        /// Returns null for a null or empty list or a null first entry. Otherwise it decodes entry
        /// 0 with a new objList, so references are resolved within this one list.
        /// </summary>
        public static clRarity UnPackObject(List<Dictionary<string, object>> packList) {
            if (((packList != null) 
                        && ((packList.Count > 0) 
                        && (packList[0] != null)))) {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return ((clRarity)(UnPack(packList, 0, objList)));
            }
            return null;
        }
        
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
            // A reference with any bit set above the low 32 is taken as a static object ID and
            // looked up in ClassCreator.StaticObjects, giving null if it is not there; smaller
            // values are list indexes.
            if (((id >> 32) != 0)) {
                // Static Object:
                if ((ClassCreator.StaticObjects.ContainsKey(id) == true)) {
                    return ClassCreator.StaticObjects[id];
                }
                return null;
            }
            // Example: id 3 becomes index 3. If objList already holds an object for 3 it is
            // returned, so several references to one entry share one instance.
            int num = ((int)(id));
            if ((objList.TryGetValue(num, out var result) == true)) {
                return result;
            }
            // An index past the end of the list gives null rather than an exception.
            if ((num < packList.Count)) {
                Dictionary<string, object> valDictionary = packList[num];
                clRarity tmp_obj = new clRarity();
                // The new object is recorded in objList before its values are read, so any later
                // reference to this index gets this same instance.
                objList[num] = tmp_obj;
                // Every key is optional; a missing key, such as a zero value Pack left out, keeps
                // the default. Pack_ID is not restored, so the object will be packed afresh in any
                // later pass.
                if ((valDictionary.TryGetValue("Pack_Num", out result) == true)) {
                    tmp_obj.Pack_Num = Convert.ToInt32(result);
                }
                if ((valDictionary.TryGetValue("ID", out result) == true)) {
                    tmp_obj.ID = Convert.ToInt64(result);
                }
                if ((valDictionary.TryGetValue("Name", out result) == true)) {
                    tmp_obj.Name_TagID = Convert.ToInt64(result);
                }
                if ((valDictionary.TryGetValue("Description", out result) == true)) {
                    tmp_obj.Description_TagID = Convert.ToInt64(result);
                }
                if ((valDictionary.TryGetValue("ResourceCount", out result) == true)) {
                    tmp_obj.ResourceCount = Convert.ToInt32(result);
                }
                if ((valDictionary.TryGetValue("ResourceBonus", out result) == true)) {
                    tmp_obj.ResourceBonus = Convert.ToInt32(result);
                }
                if ((valDictionary.TryGetValue("Possibility", out result) == true)) {
                    tmp_obj.Possibility = Convert.ToInt32(result);
                }
                if ((valDictionary.TryGetValue("Number", out result) == true)) {
                    tmp_obj.Number = Convert.ToInt32(result);
                }
                if ((valDictionary.TryGetValue("MinLootDifficulty", out result) == true)) {
                    tmp_obj.MinLootDifficulty = Convert.ToInt32(result);
                }
                return tmp_obj;
            }
            return null;
        }
        
        /// SerializeBin Member
        public override void SerializeToBinFile(string fileName) {
            // SerializeBin starts with the type name, which DeserializeFromBinFile skips when
            // reading the file back.
            File.WriteAllBytes(fileName, this.SerializeBin());
        }
        
        /// SerializeBin Member
        public override void SerializeToBinFileZip(string fileName) {
            // The compressed variant must be read with DeserializeFromBinFileZip, which
            // decompresses before skipping the type name.
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
        }
        
        /// SerializeBin Member
        public override byte[] SerializeBin() {
            // The writer is disposed after ToArray has copied its contents out, so the returned
            // array stays valid.
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
                
        /// SerializeBin + Zip Member
        public override byte[] SerializeBinZip() {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                byte[] result = Utils.CompressData(bw.ToArray());
                return result;
            }
        }

        /// SerializeBin Member
        public override void SerializeBin(GBufferWriter bw) {
            // Fixed-order format: the type name, then ID, the two tag IDs and the five ints with
            // no markers or lengths. DeserializeBin(GBufferReader) reads in exactly this order, so
            // any change here has to be made there too, and data written in the old order will
            // then be read into the wrong fields.
            bw.Write("clRarity");
			//savefield Field=ID Type=long;
			bw.Write(this.ID);
			//savefield Field=Name Type=LText;
			bw.Write(this.Name_TagID);
			//savefield Field=Description Type=LText;
			bw.Write(this.Description_TagID);
			//savefield Field=ResourceCount Type=int;
			bw.Write(this.ResourceCount);
			//savefield Field=ResourceBonus Type=int;
			bw.Write(this.ResourceBonus);
			//savefield Field=Possibility Type=int;
			bw.Write(this.Possibility);
			//savefield Field=Number Type=int;
			bw.Write(this.Number);
			//savefield Field=MinLootDifficulty Type=int;
			bw.Write(this.MinLootDifficulty);
        }

        /// SerializeBinVersionSafe Member
        public override void SerializeToBinFileVersionSafe(string fileName) {
            File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
        }

        /// SerializeBinVersionSafe  + Zip Member
        public override void SerializeToBinFileVersionSafeZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
        }

        /// SerializeBinVersionSafe Member
        public override byte[] SerializeBinVersionSafe() {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// SerializeBinVersionSafe + Zip Member
        public override byte[] SerializeBinVersionSafeZip() {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                byte[] result = Utils.CompressData(bw.ToArray());
                return result;
            }
        }
        
        /// SerializeBinVersionSafe Member
        public override void SerializeBinVersionSafe(GBufferWriter bw) {
            // Writes the type name, the field count, then one block per field. The count must
            // equal the number of blocks that follow, because DeserializeBinVersionSafe reads
            // exactly that many. Each block holds an ID hash key, a name/type hash key, an int
            // giving the position just after the value, and the value.
            bw.Write("clRarity");
            //Save field count:
            bw.Write(8);
                //savefield Field=ID Type=long;
                bw.Write(Utils.GetHash(3854986338613201393, 8));
                bw.Write(Utils.GetHash("ID", "long"));
                // curPos marks a placeholder int. Once the value is written the writer jumps back,
                // overwrites the placeholder with endPos and returns to endPos. A reader that does
                // not know the field sets its Position to the stored value and lands on the next
                // block's first key.
                int curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.ID);
				int endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
                //savefield Field=Name Type=LText;
                bw.Write(Utils.GetHash(8034326776488789977, 8));
                bw.Write(Utils.GetHash("Name", "long"));
                curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.Name_TagID);
				endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
                //savefield Field=Description Type=LText;
                bw.Write(Utils.GetHash(1699941084605888104, 8));
                bw.Write(Utils.GetHash("Description", "long"));
                curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.Description_TagID);
				endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
                //savefield Field=ResourceCount Type=int;
                bw.Write(Utils.GetHash(3891924149062415374, 1));
                bw.Write(Utils.GetHash("ResourceCount", "int"));
                curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.ResourceCount);
				endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
                //savefield Field=ResourceBonus Type=int;
                bw.Write(Utils.GetHash(8036806374723914359, 1));
                bw.Write(Utils.GetHash("ResourceBonus", "int"));
                curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.ResourceBonus);
				endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
                //savefield Field=Possibility Type=int;
                bw.Write(Utils.GetHash(7622664833573466951, 1));
                bw.Write(Utils.GetHash("Possibility", "int"));
                curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.Possibility);
				endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
                //savefield Field=Number Type=int;
                bw.Write(Utils.GetHash(4722156866459896017, 1));
                bw.Write(Utils.GetHash("Number", "int"));
                curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.Number);
				endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
                //savefield Field=MinLootDifficulty Type=int;
                bw.Write(Utils.GetHash(6212485814745048534, 1));
                bw.Write(Utils.GetHash("MinLootDifficulty", "int"));
                curPos = bw.Position;
                bw.Write(curPos);
				bw.Write(this.MinLootDifficulty);
				endPos = bw.Position;
                bw.Position = curPos;
                bw.Write(endPos);
                bw.Position = endPos;
        }

        /// DeserializeBin Member
        public override void DeserializeFromBinFile(string fileName) {
            // A missing file is ignored and the object keeps its current values; the same holds
            // for every file loader below.
            if (File.Exists(fileName) == true) {
                this.DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        
        /// DeserializeBin Member
        public override void DeserializeFromBinFileZip(string fileName) {
            if (File.Exists(fileName) == true) {
                this.DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// DeserializeBin Member
        public override void DeserializeBin(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // Skips the type name that SerializeBin writes first; the name is read but not
                // compared with anything.
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        
        /// DeserializeBinZip Member
        public override void DeserializeBinZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                // The data is decompressed into a new buffer first, then read exactly like the
                // plain form.
                br.ReadString();
                this.DeserializeBin(br);
            }
        }
        
        /// DeserializeBin Member
        public override void DeserializeBin(GBufferReader br) {
            //loadfield Field=ID Type=long;
			this.ID = br.ReadInt64();
			//loadfield Field=Name Type=LText;
			this.Name_TagID = br.ReadInt64();
			//loadfield Field=Description Type=LText;
			this.Description_TagID = br.ReadInt64();
			//loadfield Field=ResourceCount Type=int;
			this.ResourceCount = br.ReadInt32();
			//loadfield Field=ResourceBonus Type=int;
			this.ResourceBonus = br.ReadInt32();
			//loadfield Field=Possibility Type=int;
			this.Possibility = br.ReadInt32();
			//loadfield Field=Number Type=int;
			this.Number = br.ReadInt32();
			//loadfield Field=MinLootDifficulty Type=int;
			this.MinLootDifficulty = br.ReadInt32();
        }
        
        /// DeserializeBin Member
        public static clRarity DeserializeObject(byte[] data) {
            clRarity obj;
            using (GBufferReader dataStream = new GBufferReader(data, 0))
            {
                dataStream.ReadString();
                // The type name is skipped before the fields, matching the layout of SerializeBin.
                obj = clRarity.DeserializeObject(dataStream);
            }
            return obj;
        }

        /// DeserializeBin Member
        public static clRarity DeserializeObject(GBufferReader br) {
            // A new object is built through the parameterless constructor, so OnObjectCreated
            // fires before any value is read.
            clRarity obj = new clRarity();
            obj.DeserializeBin(br);
            return obj;
        }
                
        /// DeserializeBinVersionSafe Member
        public override bool DeserializeBinVersionSafe(GBufferReader br) {
            // Returns false when any read throws; the message is passed to Error.AddError, and
            // fields read before the failure keep their new values.
            bool result = true;
            try {
                // The count comes from the data, not from this class, so a stream written with
                // more or fewer fields is still walked block by block.
                int fieldCount = br.ReadInt32();
                for (int n = 0; (n < fieldCount); n++) {
                    this.DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex) {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }
        
        private delegate void DReadclRarityField(GBufferReader br, clRarity obj);

        private void DeserializeFieldVersionSafe(GBufferReader br) {
            // Both keys are read as strings. The first key is tried first and the name/type key is
            // the fallback; if neither is registered, the reader jumps to nextField and the field
            // is skipped.
            string fieldIDHash = br.ReadString();
            string FieldHasName = br.ReadString();
            int nextField = br.ReadInt32();
            if ((clRarity.ReadField.ContainsKey(fieldIDHash) == true)) {
                clRarity.ReadField[fieldIDHash](br, this);
                return;
            }
            // A miss on the first key is logged even when the name/type lookup that follows
            // succeeds.
            Error.AddError(("DeserializeBinVersionSafe: HashID clRarity." 
                            + (FieldHasName + " not found. Try load by hashName...")), "");
            if ((clRarity.ReadField.ContainsKey(FieldHasName) == true)) {
                clRarity.ReadField[FieldHasName](br, this);
                return;
            }
            Error.AddError(("DeserializeBinVersionSafe: HashName clRarity." 
                            + (FieldHasName + " not found. Goto next field.")), "");
            // Relies on the end position stored by SerializeBinVersionSafe. When a key does match,
            // nextField is not used and the delegate's own read must leave the reader at the next
            // block.
            br.Position = nextField;
        }
        
        /// <summary>
        /// Each chained assignment stores one delegate under both the name/type key and the ID-hash
        /// key, matching the two keys SerializeBinVersionSafe writes for that field. The arguments
        /// here must stay identical to those in the writer, or version-safe loads fall through to
        /// skipping the field.
        /// </summary>
        static clRarity() {
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=ID Type=long;
                        obj.ID = br.ReadInt64();}));
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=Name Type=LText;
                        obj.Name_TagID = br.ReadInt64();}));
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=Description Type=LText;
                        obj.Description_TagID = br.ReadInt64();}));
            ReadField[Utils.GetHash("ResourceCount", "int")] = ReadField[Utils.GetHash(3891924149062415374, 1)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=ResourceCount Type=int;
                        obj.ResourceCount = br.ReadInt32();}));
            ReadField[Utils.GetHash("ResourceBonus", "int")] = ReadField[Utils.GetHash(8036806374723914359, 1)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=ResourceBonus Type=int;
                        obj.ResourceBonus = br.ReadInt32();}));
            ReadField[Utils.GetHash("Possibility", "int")] = ReadField[Utils.GetHash(7622664833573466951, 1)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=Possibility Type=int;
                        obj.Possibility = br.ReadInt32();}));
            ReadField[Utils.GetHash("Number", "int")] = ReadField[Utils.GetHash(4722156866459896017, 1)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=Number Type=int;
                        obj.Number = br.ReadInt32();}));
            ReadField[Utils.GetHash("MinLootDifficulty", "int")] = ReadField[Utils.GetHash(6212485814745048534, 1)] =  new DReadclRarityField(( (GBufferReader br, clRarity obj) => {
                        //DeserializeBinVersionSafe field=MinLootDifficulty Type=int;
                        obj.MinLootDifficulty = br.ReadInt32();}));
                }
        
        public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (File.Exists(fileName) == true) {
                // The file is decompressed and then read like DeserializeFromBinFileVersionSafe;
                // the bool result of the stream reader is not passed on.
                this.DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// DeserializeBinVersionSafe Member
        public override void DeserializeFromBinFileVersionSafe(string fileName) {
            if (File.Exists(fileName) == true) {
                // The byte overload skips the type name before the version-safe field walk begins.
                this.DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// DeserializeBinVersionSafe Member
        public override void DeserializeBinVersionSafe(byte[] data) {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                // Skips the type name; the success flag returned by
                // DeserializeBinVersionSafe(GBufferReader) is dropped here.
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// DeserializeBinVersionSafeZip Member
        public override void DeserializeBinVersionSafeZip(byte[] data) {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                this.DeserializeBinVersionSafe(br);
            }
        }

        /// DeserializeBinVersionSafe Member
        public static clRarity DeserializeObjectVersionSafe(byte[] data) {
            clRarity obj;
            using (GBufferReader dataStream = new GBufferReader(data, 0))
            {
                // The type name is skipped before the field count and blocks are read.
                dataStream.ReadString();
                obj = clRarity.DeserializeObjectVersionSafe(dataStream);
            }
            return obj;
        }

        /// DeserializeBinVersionSafe Member
        public static clRarity DeserializeObjectVersionSafe(GBufferReader br) {
            // Built through the parameterless constructor, so OnObjectCreated fires; on a read
            // error the object is still returned with whatever values were read.
            clRarity obj = new clRarity();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// CalcMaxSize Member
        public override void CalcMaxSize(ProgressCalc pc) {
            // Counts the items Save will write: one for the object header, one for each field
            // holding a non-default value, and one for the end item. Example: with only ID and
            // Possibility non-zero, MaxValue rises by 2 and IncMax is called twice, so the total
            // grows by 4.
            pc.MaxValue++;
		    //SaveCounter field=ID Type=long;
            if (ID != default(long)){
                pc.IncMax(1);
            }
		    //SaveCounter field=Name Type=LText;
            if (Name_TagID != default(long)){
                pc.IncMax(1);
            }
		    //SaveCounter field=Description Type=LText;
            if (Description_TagID != default(long)){
                pc.IncMax(1);
            }
		    //SaveCounter field=ResourceCount Type=int;
            if (ResourceCount != default(int)){
                pc.IncMax(1);
            }
		    //SaveCounter field=ResourceBonus Type=int;
            if (ResourceBonus != default(int)){
                pc.IncMax(1);
            }
		    //SaveCounter field=Possibility Type=int;
            if (Possibility != default(int)){
                pc.IncMax(1);
            }
		    //SaveCounter field=Number Type=int;
            if (Number != default(int)){
                pc.IncMax(1);
            }
		    //SaveCounter field=MinLootDifficulty Type=int;
            if (MinLootDifficulty != default(int)){
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }
        
        /// <summary>
        /// The progress maximum is set before saving so prg can follow the items the saver writes.
        /// The whole output is built in memory and written to the file in one step at the end.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null ) {
            if ( prg != null ) {
                CalcMaxSize(prg);
            }
            byte[] data = null;
            using(FileStringSaver fs = new FileStringSaver(prg)) {
                // The object's hash code, taken as unsigned, fills the Hash of the header item.
                Save(fs, "clRarity", "77828969CB76869F", ((uint)this.GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null ) {
            if ( prg != null ) {
                CalcMaxSize(prg);
            }
            // Here the file name goes to FileStringSaver itself, so this path writes through the
            // saver rather than building a byte array here.
            using(FileStringSaver fs = new FileStringSaver(fileName, prg)) {
                Save(fs, "clRarity", "77828969CB76869F", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
        
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "" ) {
            // A non-empty objID gives a header with class type, class ID and field ID; an empty
            // one writes only name, key and hash.
            if ( objID != "" ) {
                fs.Write(new FSItem('O') {Name=objName, FieldType="Class", ClassID="77828969CB76869F", FieldID=objID, KeyValue=key, Hash=objHash});
            }else {
                fs.Write(new FSItem('O') {Name=objName, KeyValue=key, Hash=objHash});
            }
		    //SaveStr field=ID Type=long;
            if (ID != default(long)){
                // Only non-default values are written, the same set CalcMaxSize counts. Load
                // leaves absent fields untouched, so loading into an object that already holds
                // values keeps them wherever the file is silent.
                fs.Write(new FSItem('P') {Name="ID", FieldType="Long", FieldID="357FA9A67F0609F1", Value=ID.ToString()});
            }
		    //SaveStr field=Name Type=LText;
            if (Name_TagID != default(long)){
                fs.Write(new FSItem('P') {Name="Name", FieldType="Long", FieldID="6F7FA9A2B20607D9", Value=Name_TagID.ToString()});
            }
		    //SaveStr field=Description Type=LText;
            if (Description_TagID != default(long)){
                fs.Write(new FSItem('P') {Name="Description", FieldType="Long", FieldID="17976768E706B668", Value=Description_TagID.ToString()});
            }
		    //SaveStr field=ResourceCount Type=int;
            if (ResourceCount != default(int)){
                fs.Write(new FSItem('P') {Name="ResourceCount", FieldType="Int", FieldID="3602E464ADA1340E", Value=ResourceCount.ToString()});
            }
		    //SaveStr field=ResourceBonus Type=int;
            if (ResourceBonus != default(int)){
                fs.Write(new FSItem('P') {Name="ResourceBonus", FieldType="Int", FieldID="6F8878D126038A77", Value=ResourceBonus.ToString()});
            }
		    //SaveStr field=Possibility Type=int;
            if (Possibility != default(int)){
                fs.Write(new FSItem('P') {Name="Possibility", FieldType="Int", FieldID="69C925478F023347", Value=Possibility.ToString()});
            }
		    //SaveStr field=Number Type=int;
            if (Number != default(int)){
                fs.Write(new FSItem('P') {Name="Number", FieldType="Int", FieldID="418878A6A70388D1", Value=Number.ToString()});
            }
		    //SaveStr field=MinLootDifficulty Type=int;
            if (MinLootDifficulty != default(int)){
                fs.Write(new FSItem('P') {Name="MinLootDifficulty", FieldType="Int", FieldID="56372EEEF00825D6", Value=MinLootDifficulty.ToString()});
            }
		    // The 'E' item closes the object; Load returns as soon as it reads an item of that
		    // mode.
		    fs.Write(new FSItem('E') {Name=objName, FieldID=objID});
        }
        
        public override void Load(string fileName, ProgressCalc prg = null ) {
            if (System.IO.File.Exists(fileName) == true) {
                // The whole file is read into memory and handed to the loader with the optional
                // progress tracker.
                using(FileStringLoader fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) {
                    Load(fs);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null ) {
            if (System.IO.File.Exists(fileName) == true ) {
                using(FileStringLoader fs = new FileStringLoader(fileName, prg)) {
                    // LoadStr gives the file name to FileStringLoader instead of reading the bytes
                    // here.
                    Load(fs);
                }
            }
        }

        /// LoadStr Member
        public override void Load(FileStringLoader sr) {
            // Reads items until an 'E' item or the end of input. Items are matched by FieldID
            // alone; an ID with no case below is ignored and the next item is read.
            while((sr.EndFile == false)) {
                FSItem fsItem = sr.Read();
                if ((fsItem.Mode == 'E')) {
                    //end object
                    return;
                }
                switch (fsItem.FieldID) {
                    case "357FA9A67F0609F1":
                    {
                        FSItem fsItem2 = fsItem;
                        // ID
                        if ((fsItem.FieldType == "Long")) {
                            if (((fsItem2.Mode == 'E') 
                                        && (fsItem2.FieldID == "357FA9A67F0609F1"))) {
                                //end object
                                continue;
                            }
                            this.ID = fsItem2.AsLong();
                            continue;
                        }
                        if (((fsItem2.Mode != 'E') 
                                    || ((fsItem2.Mode == 'E') 
                                    && (fsItem2.FieldID != "357FA9A67F0609F1")))) {
                            // Stops on the matching end item or at end of input, so a block that
                            // has no such end item consumes the rest of the data.
                            while(true) {
                                fsItem2 = sr.Read();
                                if (((fsItem2.Mode == 'E') 
                                            && (fsItem2.FieldID == "357FA9A67F0609F1"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                    case "6F7FA9A2B20607D9":
                    {
                        FSItem fsItem3 = fsItem;
                        // Name
                        if ((fsItem.FieldType == "Long")) {
                            if (((fsItem3.Mode == 'E') 
                                        && (fsItem3.FieldID == "6F7FA9A2B20607D9"))) {
                                //end object
                                continue;
                            }
                            // Name and Description are loaded as their tag IDs, the same long
                            // values Save wrote for them.
                            this.Name_TagID = fsItem3.AsLong();
                            continue;
                        }
                        if (((fsItem3.Mode != 'E') 
                                    || ((fsItem3.Mode == 'E') 
                                    && (fsItem3.FieldID != "6F7FA9A2B20607D9")))) {
                            while(true) {
                                fsItem3 = sr.Read();
                                if (((fsItem3.Mode == 'E') 
                                            && (fsItem3.FieldID == "6F7FA9A2B20607D9"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                    case "17976768E706B668":
                    {
                        FSItem fsItem4 = fsItem;
                        // Description
                        if ((fsItem.FieldType == "Long")) {
                            if (((fsItem4.Mode == 'E') 
                                        && (fsItem4.FieldID == "17976768E706B668"))) {
                                //end object
                                continue;
                            }
                            this.Description_TagID = fsItem4.AsLong();
                            continue;
                        }
                        if (((fsItem4.Mode != 'E') 
                                    || ((fsItem4.Mode == 'E') 
                                    && (fsItem4.FieldID != "17976768E706B668")))) {
                            while(true) {
                                fsItem4 = sr.Read();
                                if (((fsItem4.Mode == 'E') 
                                            && (fsItem4.FieldID == "17976768E706B668"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                    case "3602E464ADA1340E":
                    {
                        FSItem fsItem5 = fsItem;
                        // ResourceCount
                        if ((fsItem.FieldType == "Int")) {
                            if (((fsItem5.Mode == 'E') 
                                        && (fsItem5.FieldID == "3602E464ADA1340E"))) {
                                //end object
                                continue;
                            }
                            // The Int cases use AsInt where the Long cases above use AsLong; the
                            // conversion must match the FieldType tested just before.
                            this.ResourceCount = fsItem5.AsInt();
                            continue;
                        }
                        if (((fsItem5.Mode != 'E') 
                                    || ((fsItem5.Mode == 'E') 
                                    && (fsItem5.FieldID != "3602E464ADA1340E")))) {
                            while(true) {
                                fsItem5 = sr.Read();
                                if (((fsItem5.Mode == 'E') 
                                            && (fsItem5.FieldID == "3602E464ADA1340E"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                    case "6F8878D126038A77":
                    {
                        FSItem fsItem6 = fsItem;
                        // ResourceBonus
                        if ((fsItem.FieldType == "Int")) {
                            if (((fsItem6.Mode == 'E') 
                                        && (fsItem6.FieldID == "6F8878D126038A77"))) {
                                //end object
                                continue;
                            }
                            this.ResourceBonus = fsItem6.AsInt();
                            continue;
                        }
                        if (((fsItem6.Mode != 'E') 
                                    || ((fsItem6.Mode == 'E') 
                                    && (fsItem6.FieldID != "6F8878D126038A77")))) {
                            while(true) {
                                fsItem6 = sr.Read();
                                if (((fsItem6.Mode == 'E') 
                                            && (fsItem6.FieldID == "6F8878D126038A77"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                    case "69C925478F023347":
                    {
                        FSItem fsItem7 = fsItem;
                        // Possibility
                        if ((fsItem.FieldType == "Int")) {
                            if (((fsItem7.Mode == 'E') 
                                        && (fsItem7.FieldID == "69C925478F023347"))) {
                                //end object
                                continue;
                            }
                            this.Possibility = fsItem7.AsInt();
                            continue;
                        }
                        if (((fsItem7.Mode != 'E') 
                                    || ((fsItem7.Mode == 'E') 
                                    && (fsItem7.FieldID != "69C925478F023347")))) {
                            while(true) {
                                fsItem7 = sr.Read();
                                if (((fsItem7.Mode == 'E') 
                                            && (fsItem7.FieldID == "69C925478F023347"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                    case "418878A6A70388D1":
                    {
                        FSItem fsItem8 = fsItem;
                        // Number
                        if ((fsItem.FieldType == "Int")) {
                            if (((fsItem8.Mode == 'E') 
                                        && (fsItem8.FieldID == "418878A6A70388D1"))) {
                                //end object
                                continue;
                            }
                            this.Number = fsItem8.AsInt();
                            continue;
                        }
                        if (((fsItem8.Mode != 'E') 
                                    || ((fsItem8.Mode == 'E') 
                                    && (fsItem8.FieldID != "418878A6A70388D1")))) {
                            while(true) {
                                fsItem8 = sr.Read();
                                if (((fsItem8.Mode == 'E') 
                                            && (fsItem8.FieldID == "418878A6A70388D1"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                    case "56372EEEF00825D6":
                    {
                        FSItem fsItem9 = fsItem;
                        // MinLootDifficulty
                        if ((fsItem.FieldType == "Int")) {
                            // This case tests the end-item condition the other way round from the
                            // cases above: the value is stored unless the item is an 'E' item with
                            // this FieldID.
                            if (((fsItem9.Mode != 'E') 
                                        || ((fsItem9.Mode == 'E') 
                                        && (fsItem9.FieldID != "56372EEEF00825D6")))) {
                                this.MinLootDifficulty = fsItem9.AsInt();
                            }
                            continue;
                        }
                        if (((fsItem9.Mode != 'E') 
                                    || ((fsItem9.Mode == 'E') 
                                    && (fsItem9.FieldID != "56372EEEF00825D6")))) {
                            while(true) {
                                fsItem9 = sr.Read();
                                if (((fsItem9.Mode == 'E') 
                                            && (fsItem9.FieldID == "56372EEEF00825D6"))) {
                                    //end object
                                    break;
                                }
                                if (sr.EndFile) {
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                }
            }
        }
        
        /// LoadMod Member
        public override void LoadMod(string data) {
            // Fields are applied only when a "clRarity" object with at least one field is found.
            // The root object is freed in every case, including when LoadMod throws.
            using (GStringReader sr = new GStringReader(data))
            {
                if ((sr.RootObject != null))
                {
                    ReadItem readIt = sr.RootObject.ReadObject("clRarity");
                    try
                    {
                        if (((readIt != null) 
                                    && ((readIt.Fields != null) 
                                    && (readIt.Fields.Count > 0))))
                        {
                            this.LoadMod(readIt);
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
        }

        /// LoadMod Member
        public override void LoadMod(ReadItem sr) {
            // Unlike Deserialize, only fields present in the data are changed, so a mod can
            // override single values and keep the rest.
            if ((sr == null)) {
                return;
            }
            if (sr.Exists("ID") == true) {
                this.ID = sr.ReadInt64("ID");
            }
            if (sr.Exists("Name") == true) {
                this.Name_TagID = sr.ReadInt64("Name");
            }
            if (sr.Exists("Description") == true) {
                this.Description_TagID = sr.ReadInt64("Description");
            }
            if (sr.Exists("ResourceCount") == true) {
                this.ResourceCount = sr.ReadInt32("ResourceCount");
            }
            if (sr.Exists("ResourceBonus") == true) {
                this.ResourceBonus = sr.ReadInt32("ResourceBonus");
            }
            if (sr.Exists("Possibility") == true) {
                this.Possibility = sr.ReadInt32("Possibility");
            }
            if (sr.Exists("Number") == true) {
                this.Number = sr.ReadInt32("Number");
            }
            if (sr.Exists("MinLootDifficulty") == true) {
                this.MinLootDifficulty = sr.ReadInt32("MinLootDifficulty");
            }
        }
        
        /// LoadMod Member
        public override void InitMod(string data) {
            using (GStringReader sr = new GStringReader(data))
            {
                if ((sr.RootObject != null))
                {
                    ReadItem readIt = sr.RootObject.ReadObject("clRarity");
                    try
                    {
                        if (((readIt != null) 
                                    && ((readIt.Fields != null) 
                                    && (readIt.Fields.Count > 0))))
                        {
                            // InitMod(ReadItem) has an empty body here, so this call only parses
                            // the text and frees the root object.
                            this.InitMod(readIt);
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
        }

        /// LoadMod Member
        public override void InitMod(ReadItem sr) {
        }
        
        /// Serialize Member
        public override string Serialize( string tag_name ) {
            // An empty tag name falls back to the class name, the same default Deserialize uses,
            // so the two meet when both are given "".
            if (tag_name == "") {
                tag_name = "clRarity";
            }
            using (GStringWriter sw = new GStringWriter()) {
            this.Serialize(sw, tag_name);
            return sw.ToString();
            }
        }
        
        /// Serialize Member
        public override void Serialize( GStringWriter sw, string tag_name ) {
            if (tag_name == "") {
                tag_name = "clRarity";
            }
            if ((sw == null)) {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            // ClassID marks the record as this class; the static Deserialize loads the fields only
            // when it reads back this value. All fields are written, zero or not.
            sw.WriteField("ClassID", 8611596524963923615);
			sw.WriteField("ID", this.ID);
			sw.WriteField("Name", this.Name_TagID);
			sw.WriteField("Description", this.Description_TagID);
			sw.WriteField("ResourceCount", this.ResourceCount);
			sw.WriteField("ResourceBonus", this.ResourceBonus);
			sw.WriteField("Possibility", this.Possibility);
			sw.WriteField("Number", this.Number);
			sw.WriteField("MinLootDifficulty", this.MinLootDifficulty);
			sw.WriteEndObject(tag_name);
        }
        
        /// <summary>
        /// Returns null when the data has no root or no fields under tag_name.
        /// </summary>
        public static clRarity Deserialize( string data, string tag_name, bool isStatic=false ) {
            if (tag_name == "") {
                tag_name = "clRarity";
            }
            using (GStringReader sr = new GStringReader(data)) {
                if ((sr.RootObject != null)) {
                    ReadItem readIt = sr.RootObject.ReadObject(tag_name);
                    try {
                        if (((readIt != null) 
                                    && ((readIt.Fields != null) 
                                    && (readIt.Fields.Count > 0)))) {
                            clRarity obj = new clRarity();
                            // When ClassID differs, no fields are read and the new object is
                            // returned with default values instead of null.
                            if ((readIt.ReadInt64("ClassID") == 8611596524963923615)) {
                                obj.Deserialize(readIt, isStatic);
                            }
                            return obj;
                        }
                    }
                    catch (Exception ex) {
                        throw ex;
                    }
                    finally {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        
        public override void Deserialize(ReadItem sr, bool isStatic=false ) {
            if ((sr != null)) {
                // The static ID is taken only when isStatic is true and the data holds
                // StaticObjectID. A zero ID is not registered, and an existing entry in
                // ClassCreator.AllStaticObjects is kept, so the first object stored under an ID
                // stays there.
                if ((sr.Exists("StaticObjectID") & isStatic)) {
                    this.clRarity_ObjectID = sr.ReadInt64("StaticObjectID");
                    if ((this.clRarity_ObjectID != 0)) {
                        if ((ClassCreator.AllStaticObjects.ContainsKey(this.clRarity_ObjectID) == false)) {
                            ClassCreator.AllStaticObjects[this.clRarity_ObjectID] = this;
                        }
                    }
                }
                // Every field is read without an Exists check, unlike LoadMod, so what ReadInt64
                // and ReadInt32 return for a missing name decides the value.
                this.ID = sr.ReadInt64("ID");
                this.Name_TagID = sr.ReadInt64("Name");
                this.Description_TagID = sr.ReadInt64("Description");
                this.ResourceCount = sr.ReadInt32("ResourceCount");
                this.ResourceBonus = sr.ReadInt32("ResourceBonus");
                this.Possibility = sr.ReadInt32("Possibility");
                this.Number = sr.ReadInt32("Number");
                this.MinLootDifficulty = sr.ReadInt32("MinLootDifficulty");
            }
        }
    }
}
