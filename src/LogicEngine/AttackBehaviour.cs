/*
 * Defines an AI move behaviour that steers its owner one step at a time toward a target Party,
 * plus the code that saves and restores that single reference in several formats. GetCommand and
 * GetCommands ask the map for a path and turn its first step into a MoveCommand. The formats are
 * pack dictionaries, plain binary, field-tagged binary, the FSItem item stream and the
 * GStringWriter tag format. The binary, FSItem and tag readers look for a static-object ID first,
 * then a party already read in the same pass, and only then build a new party. Static objects come
 * from ClassCreator tables, and per-pass sets or maps track the parties already written or read.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace LogicEngine {
    public class AttackBehaviour : MoveBehaviour, IPackable, IClonable {
        /// <summary>
        /// Raised from the parameterless constructor with the new instance. It therefore fires for
        /// objects built by UnPack and the DeserializeObject methods, but not for copies made
        /// through the copy constructor.
        /// </summary>
        public static Action<AttackBehaviour> OnObjectCreated;
        // ------ Pack
        public int Pack_Num;
        /// <summary>
        /// Pack_ID holds the packID of the last Pack pass that emitted this object, and Pack_Num
        /// holds its entry number in that pass. Together they let a second reference in the same
        /// pass write only the type name, '#' and that number.
        /// </summary>
        public long Pack_ID;
        // ------ StaticObject
        public long AttackBehaviour_ObjectID;
        // ------ ReadField
        static private Dictionary<string, DReadAttackBehaviourField> ReadField = new Dictionary<string, DReadAttackBehaviourField>();

        public Party TargetParty;

        /// <summary>
        /// Returns null when the owner cannot move, already stands on the target's coordinate, or
        /// no path is found. Otherwise it returns one MoveCommand for the AI player toward path[0],
        /// the first step. The owner is cast to Party for the path search, so it must be one, and
        /// TargetParty must be set before this is called.
        /// </summary>
        public override IPlayerCommand GetCommand(ICanMove owner)
        {
            if (!owner.CanMove()) return null;
            if (owner.Coordinate == TargetParty.Coord) return null;
            var path = SM.Game.Map.FindPathForAIParty((Party)owner, owner.Coordinate, TargetParty.Coord);
            if (path.Count == 0 ) return null;
            return new MoveCommand(SM.GameLogic.AIPlayer, owner, path[0]);
        }

        /// <summary>
        /// Makes the same decision as GetCommand but wraps the command in a list, and also returns
        /// null when TargetParty is null. Every no-move case returns null rather than an empty
        /// list, so callers must check for null.
        /// </summary>
        public override List<IPlayerCommand> GetCommands(ICanMove owner)
        {
            if (!owner.CanMove() || TargetParty == null) return null;
            List<IPlayerCommand> cmds = new List<IPlayerCommand>();
            if (owner.Coordinate == TargetParty.Coord) return null;
            var path = SM.Game.Map.FindPathForAIParty((Party)owner, owner.Coordinate, TargetParty.Coord);
            if (path.Count == 0 ) return null;
            cmds.Add(new MoveCommand(SM.GameLogic.AIPlayer, owner, path[0]));
            return cmds;
        }
        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Returns the ID read from StaticObjectID in Deserialize. Pack writes a nonzero value that
        /// is registered in ClassCreator.StaticObjects as a reference instead of writing data.
        /// </summary>
        public override long Static_ObjectID {
            get {
                return AttackBehaviour_ObjectID;
            }
        }
        /// <summary>
        /// Registers the TargetParty reader used by DeserializeFieldVersionSafe under two keys from
        /// Utils.GetHash: one built from the field and type names, one from two numbers. A stored
        /// field then matches on either key. The reader mirrors DeserializeBin's marker handling
        /// but fills a newly created party through DeserializeBinVersionSafe.
        /// </summary>
        static AttackBehaviour() {
            ReadField[Utils.GetHash("TargetParty", "Party")] = ReadField[Utils.GetHash(9172472575102910819, 3106272860860454435)] = (br, obj) => {
                int hash = 0;
                hash = br.ReadInt32();
                // A marker of -1 stands for a null party.
                if (hash == -1)
                    obj.TargetParty = null;
                else if (hash == -2) {
                    long data = br.ReadInt64();
                    if (data != 0 && ClassCreator.StaticObjects.ContainsKey(data))
                        obj.TargetParty = (Party)ClassCreator.StaticObjects[data];
                    else
                        obj.TargetParty = null; }
                else if (br.ContainReadObject(hash))
                    obj.TargetParty = (Party)br.GetReadObject(hash);
                else {
                    // On first sight of this hash, the type name stored in the stream picks the
                    // class to create. A result that is not a Party leaves the field null, and
                    // nothing more is read for it.
                    obj.TargetParty = ClassCreator.Create(br.ReadString()) as Party;
                    if (obj.TargetParty != null) {
                        // The party is registered before its own fields are read, so a reference
                        // back to the same hash inside them resolves to this instance.
                        br.AddToReadObject(hash, obj.TargetParty);
                        obj.TargetParty.DeserializeBinVersionSafe(br);
                    } } };
        }
        public AttackBehaviour() : base() {
            if (AttackBehaviour.OnObjectCreated != null)
                AttackBehaviour.OnObjectCreated(this);
        }
        // ------ GetFieldList
        public override void GetFieldList(List<object> list, bool goInDeep = false) {
            // The base call always gets goInDeep false, whatever the caller passes.
            // AttackBehaviour adds no entries of its own.
            base.GetFieldList(list, false);
        }
        // ------ GetAbilityFieldList
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~AttackBehaviour() {}

        /// <summary>
        /// This is a shallow copy: the same Party instance is shared, unlike the copy constructor,
        /// which duplicates non-static parties.
        /// </summary>
        public void CopyFrom(AttackBehaviour obj) {
            if (obj == null) return;
            TargetParty = obj.TargetParty;
        }

        // ------ Clone
        public AttackBehaviour(AttackBehaviour obj) {
            // This copy constructor backs all three clone methods. A party registered in
            // ClassCreator.StaticObjects under its Static_ObjectID is shared, while any other
            // party is duplicated with Party's copy constructor.
            if (obj == null) return;
            // Type: ClassName
            if (obj.TargetParty != null) {
                if (ClassCreator.StaticObjects.ContainsKey(obj.TargetParty.Static_ObjectID))
                    this.TargetParty = obj.TargetParty;
                else
                    this.TargetParty = new Party(obj.TargetParty);
            } else 
                this.TargetParty = null; 
        }

        /// <summary>
        /// Clears the referenced party object itself before clearing the base class, so TargetParty
        /// must be non-null when this is called.
        /// </summary>
        public override void Clear() {
            TargetParty.Clear();
            base.Clear();
        }

        /// <summary>
        /// Clone, CloneObject and CloneParent differ only in return type; each builds its copy
        /// through the copy constructor.
        /// </summary>
        public AttackBehaviour Clone() {
            return new AttackBehaviour(this);
        }

        public object CloneObject() {
            return new AttackBehaviour(this);
        }
        public MoveBehaviour CloneParent() {
            return new AttackBehaviour(this);
        }
        // ------ PackObject
        public override List<Dictionary<string, object>> PackObject() {
            List<Dictionary<string, object>> obj = new List<Dictionary<string, object>>();
            // A fresh tick value marks this pass, so Pack_ID stamps left by an earlier pass with a
            // different tick do not count as already packed.
            long packID = DateTime.Now.Ticks;
            Pack(obj, packID);
            return obj;
        }
        // ------ Pack
        public override object Pack(List<Dictionary<string, object>> packList, long packID) {
            // The return value is a reference string made of the type name, '#' and a number. The
            // parent stores this string in its dictionary in place of nested data.
            string data = GetType().Name;
            // Registered static objects are written by ID only and add no entry to packList.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey((System.Int64)Static_ObjectID))
                return data + "#" + Static_ObjectID;
            // If this object was already packed in the same pass, the reference points at the
            // existing entry, which also ends cycles.
            if (Pack_ID == packID)
                return data + "#" + Pack_Num;
            Dictionary<string, object> val = new Dictionary<string, object>();
            // The result of Global.AddItem becomes the entry number, for example
            // "AttackBehaviour#3". UnPack later reads that entry back as packList[3], so the
            // number must be the entry's index.
            int hash = Global.AddItem(packList, val);
            // The object is stamped before TargetParty is packed, so a path that leads back to
            // this object finds it already packed.
            Pack_ID = packID;
            Pack_Num = hash;
            val["Pack_Num"] = hash;
            if (TargetParty != null)
                val["TargetParty"] = TargetParty.Pack(packList, packID);
            return data + "#" + hash;
        }
        // ------ UnPackObject
        static public AttackBehaviour UnPackObject(List<Dictionary<string, object>> packList) {
            // Entry 0 is the root, the first dictionary added by PackObject's pass. An empty list,
            // which a static root produces, gives null.
            if (packList != null && packList.Count > 0 && packList[0] != null) {
                Dictionary<System.Int32, object> oList = new Dictionary<System.Int32, object>();
                return (AttackBehaviour)UnPack(packList, 0, oList);
            }
            return null;
        }
        // ------ UnPack
        static public object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<System.Int32, object> objList) {
            // IDs with any of the upper 32 bits set are static-object IDs; all others are packList
            // indexes. For example, id 3 reads packList[3], while 4294967296 has bit 32 set and is
            // looked up in ClassCreator.StaticObjects, with an unknown ID giving null.
            if (id >> 32 != 0) {
                if (ClassCreator.StaticObjects.ContainsKey((System.Int64)id))
                    return ClassCreator.StaticObjects[(System.Int64)id];
            } else {
                int hash = (int)id;
                object oval;
                if (objList.TryGetValue(hash, out oval))
                    return oval;
                // An index outside packList falls through to null.
                if (hash < packList.Count) {
                    Dictionary<string, object> vals = packList[hash];
                    AttackBehaviour obj = new AttackBehaviour();
                    // The object is registered before its fields are read, so references back to
                    // this entry return the same object.
                    objList[hash] = obj;
                    if (vals.TryGetValue("Pack_Num", out oval))
                        { obj.Pack_Num = Convert.ToInt32(oval); };
                    if (vals.TryGetValue("TargetParty", out oval))
                        { obj.TargetParty = (Party)ClassCreator.UnPack(oval, packList, objList); };
                    return obj;
                }
            }
            return null;
        }
        // ------ SerializeToBinFile
        public override void SerializeToBinFile(string fileName) {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        // ------ SerializeToBinFileZip
        public override void SerializeToBinFileZip(string fileName) {
            // The zip variants compress the same bytes with Utils.CompressData; the matching
            // readers decompress them with Utils.DecompressData.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
        // ------ SerializeBin
        public override byte[] SerializeBin() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }
        // ------ SerializeBinZip
        public override byte[] SerializeBinZip() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        // ------ SerializeBin ClassType:None
        public override void SerializeBin(GBufferWriter bw) {
            // The type name is written first; DeserializeBin(GBufferReader) starts after it, at the
            // reference marker, so the byte[] readers skip it.
            bw.Write("AttackBehaviour");
            // TargetParty is written with a leading int marker: -1 for null, -2 followed by the
            // 64-bit Static_ObjectID, or otherwise the party's HashID. The party's full data
            // follows only the first time that HashID is saved through this writer, so shared or
            // cyclic references are written once.
            if (TargetParty == null)
                bw.Write(-1);
            else if (TargetParty.Static_ObjectID != 0) {
                bw.Write(-2);
                bw.Write(TargetParty.Static_ObjectID);
            } else {
                int hashID = TargetParty.HashID;
                bw.Write(hashID);
                if (!bw.ContainSavedObject(hashID)) {
                    // The HashID is recorded before the party is written, so a reference back to
                    // it inside its own data writes just the HashID.
                    bw.AddToSaveObject(hashID);
                    TargetParty.SerializeBin(bw);
                }
            }
        }
        // ------ SerializeToBinFile
        public override void SerializeToBinFileVersionSafe(string fileName) {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        // ------ SerializeToBinFileZip
        public override void SerializeToBinFileVersionSafeZip(string fileName) {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        // ------ SerializeBin
        public override byte[] SerializeBinVersionSafe() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        // ------ SerializeBinZip
        public override byte[] SerializeBinVersionSafeZip() {
            using(GBufferWriter bw = new GBufferWriter()) {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        // ------ SerializeBin ClassType:None
        public override void SerializeBinVersionSafe(GBufferWriter bw) {
            // The version-safe layout is the type name, a field count of 1, then for each field
            // two lookup keys, an end offset and the value. The reader uses the end offset to skip
            // fields it has no reader for.
            bw.Write("AttackBehaviour");
            bw.Write(1);
            bw.Write(Utils.GetHash(9172472575102910819, 3106272860860454435));
            bw.Write(Utils.GetHash("TargetParty", "Party"));
            // A placeholder is written at the field start. Once the value is written, it is
            // overwritten with the position just past the field, and the writer then returns to
            // that end position.
            int iStartPos0 = bw.Position;
            bw.Write(iStartPos0);
            if (TargetParty == null)
                bw.Write(-1);
            else if (TargetParty.Static_ObjectID != 0) {
                bw.Write(-2);
                bw.Write(TargetParty.Static_ObjectID);
            } else {
                int hashID = TargetParty.HashID;
                bw.Write(hashID);
                if (!bw.ContainSavedObject(hashID)) {
                    bw.AddToSaveObject(hashID);
                    TargetParty.SerializeBinVersionSafe(bw);
                } }
            int iEndPos0 = bw.Position;
            bw.Position = iStartPos0;
            bw.Write(iEndPos0);
            bw.Position = iEndPos0;
        }

        // ------ DeserializeFromBinFile
        public override void DeserializeFromBinFile(string fileName) {
            // A missing file is ignored and leaves the object unchanged; the other file readers
            // below do the same.
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        // ------ DeserializeFromBinFileZip
        public override void DeserializeFromBinFileZip(string fileName) {
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        // ------ DeserializeBin
        public override void DeserializeBin(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        // ------ DeserializeBinZip
        public override void DeserializeBinZip(byte[] data) {
            using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        // ------ DeserializeBin ClassType:None
        public override void DeserializeBin(GBufferReader br) {
            // Reads the marker written by SerializeBin(GBufferWriter) and handles the same four
            // cases in the same order.
            int hash = 0;
            hash = br.ReadInt32();
            if (hash == -1)
                this.TargetParty = null;
            else if (hash == -2) {
                long data = br.ReadInt64();
                if (data != 0 && ClassCreator.StaticObjects.ContainsKey((System.Int64)data))
                    this.TargetParty = (Party)ClassCreator.StaticObjects[(System.Int64)data];
                else
                    this.TargetParty = null; }
            else if (br.ContainReadObject(hash))
                this.TargetParty = (Party)br.GetReadObject(hash);
            else {
                // A new party is registered under the stored hash before its data is read, so
                // nested references back to it resolve to this instance.
                this.TargetParty = ClassCreator.Create(br.ReadString()) as Party;
                if (this.TargetParty != null) {
                    br.AddToReadObject(hash, this.TargetParty);
                    this.TargetParty.DeserializeBin(br);
                } } }
        // ------ DeserializeObject
        static public AttackBehaviour DeserializeObject(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Builds a fresh instance, which fires OnObjectCreated, and fills it from the reader's
        /// current position. That position must be just past the type name.
        /// </summary>
        static public AttackBehaviour DeserializeObject(GBufferReader br) {
            AttackBehaviour obj = new AttackBehaviour();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count, then each field in turn. Any exception stops reading, is reported
        /// through Error.AddError with its message and turns into a false result; fields read
        /// before the failure are kept.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br) {
            bool result = true;
            try {
                int iSCount = br.ReadInt32();
                for (int i = 0; i < iSCount; i++) {
                    DeserializeFieldVersionSafe(br);
                } }
            catch (Exception ex)
            {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }

        // ------ DeserializeField
        private void DeserializeFieldVersionSafe(GBufferReader br) {
            // Each stored field starts with two keys and the position just past its value. The
            // first key is tried, then the second, and each miss is reported. When neither key has
            // a reader, the position jumps to the end offset so the next field can still be read.
            string hash_name = br.ReadString();
            string name = br.ReadString();
            int iEndPos = br.ReadInt32();
            if (ReadField.ContainsKey(hash_name))
                ReadField[hash_name](br, this);
            else {
                // ---- Not Found HashID
                Error.AddError("DeserializeBinVersionSafe: HashID AttackBehaviour." + name + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(name)) {
                    ReadField[name](br, this);
                }
                else {
                    Error.AddError("DeserializeBinVersionSafe: HashName AttackBehaviour." + name + " not found. Goto next field.", "");
                    br.Position = iEndPos;
                }
            }
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName) {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        public override void DeserializeFromBinFileVersionSafe(string fileName) {
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        public override void DeserializeBinVersionSafe(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                DeserializeBinVersionSafe(br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data) {
            using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
                DeserializeBinVersionSafe(br);
            }
        }
        // ------ DeserializeObject
        static public AttackBehaviour DeserializeObjectVersionSafe(byte[] data) {
            using(GBufferReader br = new GBufferReader(data, 0)) {
                return DeserializeObjectVersionSafe(br);
            }
        }
        static public AttackBehaviour DeserializeObjectVersionSafe(GBufferReader br) {
            AttackBehaviour obj = new AttackBehaviour();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        /// <summary>
        /// Counts progress steps to match Save: one for the opening item and one for the closing
        /// item. TargetParty adds one step if it is static or already counted; otherwise, the first
        /// time it is seen, it adds its own full CalcMaxSize count on top of these two.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) {
            pc.MaxValue++;
            if (TargetParty != null) {
                if (TargetParty.Party_ObjectID != 0)
                    pc.IncMax(1);
                else {
                    // ObjSet is keyed by GetHashCode, the same key Save uses in fs.ObjSet, so both
                    // passes treat the same party as repeated.
                    if (!pc.ObjSet.Contains(TargetParty.GetHashCode())) {
                        pc.ObjSet.Add(TargetParty.GetHashCode());
                        TargetParty.CalcMaxSize(pc);
                    } else
                        pc.IncMax(1);
                }
            }
            pc.MaxValue++;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The progress total is computed up front only when a tracker is given. The data is
            // built in memory and written in one call, whereas SaveStr hands the file name to
            // FileStringSaver.
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The hash string is GetHashCode cast to uint, the form that Load parses back with
                // UInt32.TryParse.
                this.Save(fs, "AttackBehaviour", "2F4B2B2BC9057E99", ((uint)GetHashCode()).ToString());
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "AttackBehaviour", "2F4B2B2BC9057E99", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' item that opens the object, then TargetParty, then an 'E' item that closes
        /// it. A non-empty objID adds the class and field IDs that Load compares before using a
        /// field.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash , string key = "")
        {
            // Type: ClassName
            if (objID != "")
                fs.Write(new FSItem('O') {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "2F4B2B2BC9057E99",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash });
            else
                fs.Write(new FSItem('O') {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash});
            if (TargetParty != null)
            {
                // A static party is written as one 'P' item carrying StaticID. A party already
                // written in this save becomes a 'P' item with only its hash. Otherwise the full
                // nested object is written, and it is added to ObjSet first so a cycle back to it
                // becomes a 'P' item.
                if (TargetParty.Party_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "TargetParty", ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "7F4B2B358F058163", StaticID = TargetParty.Party_ObjectID.ToString() });
                else
                {
                    if (!fs.ObjSet.Contains(TargetParty.GetHashCode()))
                    {
                        fs.ObjSet.Add(TargetParty.GetHashCode());
                        TargetParty.Save(fs, "TargetParty", "7F4B2B358F058163", ((uint)TargetParty.GetHashCode()).ToString());
                    } else
                        fs.Write(new FSItem('P') { Name = "TargetParty", Hash = ((uint)TargetParty.GetHashCode()).ToString(), ClassID = "2B1BB2B58F061623", FieldType = "Class", FieldID = "7F4B2B358F058163"});
                }
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    this.Load(fs);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var fs = new FileStringLoader(fileName, prg))
                {
                    this.Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads items until the 'E' item that closes this object. Items whose FieldID is not
        /// TargetParty's fall through the switch and are dropped one item at a time.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while(!sr.EndFile)
            {
                FSItem fItem = sr.Read();
                if (fItem.Mode == 'E') break;
                // Type: LogicEngine.Party
                // fName:TargetParty FieldID: 7F4B2B358F058163 fCID:2F4B2B2BC9057E99
                string FieldID = fItem.FieldID;
                switch(FieldID){
                    case "7F4B2B358F058163":
                    {
                        FSItem fItem2 = fItem;
                        // The field and class IDs must both match before the value is used.
                        // Otherwise the loop below discards items up to the 'E' item carrying this
                        // field's ID.
                        if (fItem.FieldType == "Class" && fItem.ClassID == "2B1BB2B58F061623") {
                        if (!(fItem2.Mode == 'E' && fItem2.FieldID == "7F4B2B358F058163")) {
                            long static_data = 0;
                            uint key = 0;
                            Party data = null;
                            // StaticID is tried first; an empty, "0" or unparsable value leaves
                            // static_data at 0.
                            if (!String.IsNullOrEmpty(fItem2.StaticID) && (fItem2.StaticID != "0"))
                                Int64.TryParse(fItem2.StaticID, out static_data);
                            if (static_data != 0 && ClassCreator.StaticObjects.ContainsKey(static_data))
                                data = (Party)ClassCreator.StaticObjects[static_data];
                            else {
                                if (!String.IsNullOrEmpty(fItem2.Hash) && (fItem2.Hash != "0"))
                                    UInt32.TryParse(fItem2.Hash, out key);
                                // Next, a nonzero hash already seen in this load reuses that
                                // party. A 'P' item with an unknown hash leaves data null, so
                                // TargetParty becomes null.
                                if (key != 0 && sr.Exists(key))
                                    data = (Party) sr.Objects[key];
                                else if (fItem2.Mode != 'P') { // Attribute - Object:ClassName
                                    // An 'O' item starts a new party, which is stored under its
                                    // hash before Load reads its nested items. Later 'P' items
                                    // naming that hash then resolve to it.
                                    data = new Party();
                                    if (key != 0)
                                        sr.Objects[key] = data;
                                    data.Load(sr);
                                }
                            }
                            this.TargetParty = data;
                        } } else
                        if (fItem2.Mode != 'E' || (fItem2.Mode == 'E' && fItem2.FieldID != "7F4B2B358F058163")) { // Miss Atrribute
                            do {
                                fItem2 = sr.Read();
                                if (fItem2.Mode == 'E' && fItem2.FieldID == "7F4B2B358F058163")
                                    break;
                            } while(!sr.EndFile);
                            }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only an "AttackBehaviour" root with at least one field is applied. The parsed tree is
        /// freed in every case, and exceptions are rethrown.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("AttackBehaviour");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            LoadMod(root);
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

        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long sval = 0;
            ReadItem ri = null;
            // Type: ClassName
            if (sr.Exists("TargetParty")) {
                // Other fields are ignored, and a missing TargetParty entry leaves the field as it
                // is.
                ri = sr.ReadObject("TargetParty");
                if (ri != null) {
                // With a ValueID, only a known static party is assigned and anything else leaves
                // TargetParty unchanged; without one, the existing party is patched in place from
                // the nested item, and a null TargetParty is left null.
                if (ri.Exists("ValueID")) {
                    sval = ri.ReadInt64("ValueID");
                    // Static IDs for mods are looked up in ClassCreator.AllStaticObjects rather
                    // than StaticObjects.
                    if (sval != 0 && ClassCreator.AllStaticObjects.ContainsKey(sval))
                        TargetParty = (Party)ClassCreator.AllStaticObjects[sval]; }
                else
                    if (TargetParty != null) TargetParty.LoadMod(ri);
                } }
        }
        
        /// <summary>
        /// Uses the same wrapper as LoadMod(string) but applies InitMod, which only assigns by
        /// ValueID.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject("AttackBehaviour");
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            InitMod(root);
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
        
        /// <summary>
        /// Unlike LoadMod, an entry without ValueID changes nothing. Only a nonzero ID found in
        /// ClassCreator.AllStaticObjects replaces TargetParty.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long sval = 0;
            ReadItem ri = null;
            // Type: ClassName
            if (sr.Exists("TargetParty"))
            {
                ri = sr.ReadObject("TargetParty");
                if (ri != null && ri.Exists("ValueID"))
                {
                    sval = ri.ReadInt64("ValueID");
                    if (sval != 0 && ClassCreator.AllStaticObjects.ContainsKey(sval))
                        TargetParty = (Party)ClassCreator.AllStaticObjects[sval];
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to "AttackBehaviour".
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "AttackBehaviour";
            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "AttackBehaviour";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // The ClassID field is what Deserialize(string, ...) checks before reading any fields.
            sw.WriteField("ClassID", 3407865010092080793);
            // Type: ClassName
            if (TargetParty != null)
            {
                // A static party is written as its ObjectID. Otherwise its hash is written,
                // followed by the nested object only the first time that hash appears in this
                // writer's ObjSet.
                if (TargetParty.Party_ObjectID != 0)
                    sw.WriteField("TargetParty.ObjectID", TargetParty.Party_ObjectID);
                else
                {
                    sw.WriteField("TargetParty.Hash", TargetParty.GetHashCode());
                    if (!sw.ObjSet.Contains(TargetParty.GetHashCode()))
                    {
                        TargetParty.Serialize(sw, "TargetParty");
                        sw.ObjSet.Add(TargetParty.GetHashCode());
                    }
                }
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or the tag has no fields. When ClassID differs, no
        /// fields are read and an empty instance is still returned.
        /// </summary>
        static public AttackBehaviour Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "AttackBehaviour";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                            var o = new LogicEngine.AttackBehaviour();
                            // Type: ClassName
                            if (root.ReadInt64("ClassID") == 3407865010092080793)
                                o.Deserialize(root, isStatic);
                            return o;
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

        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // TargetParty is cleared first, so an item without TargetParty fields leaves it null
            // rather than keeping the old value.
            TargetParty = null;
            if (sr != null)
            {
                int iVal = 0;
                long sval = 0;
                // This object is registered under StaticObjectID only when isStatic is set and no
                // object already holds that ID, so the first registration wins.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    AttackBehaviour_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (AttackBehaviour_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(AttackBehaviour_ObjectID))
                        ClassCreator.AllStaticObjects[AttackBehaviour_ObjectID] = this;
                }
                if (sr.Exists("TargetParty.ObjectID"))
                {
                    // An ObjectID entry is resolved through ClassCreator.StaticObjects only. An
                    // unknown ID leaves TargetParty null, and no nested data is read.
                    sval = sr.ReadInt64("TargetParty.ObjectID");
                    if (sval != 0 && ClassCreator.StaticObjects.ContainsKey(sval))
                        TargetParty = (Party)ClassCreator.StaticObjects[sval];
                }
                else
                if (sr.Exists("TargetParty") || sr.Exists("TargetParty.Hash"))
                {
                    // A hash already mapped in the shared StringReader reuses that party.
                    // Otherwise a new party is read from the nested "TargetParty" item and mapped
                    // under the hash afterwards, so later entries with the same hash share it. A
                    // zero hash is never mapped.
                    iVal = sr.ReadInt32("TargetParty.Hash");
                    if (iVal!= 0 && sr.StringReader.Exists(iVal))
                        TargetParty = (Party)sr.StringReader.Objects[iVal];
                    else
                    {
                        TargetParty = new LogicEngine.Party();
                        ReadItem istr = sr.ReadObject("TargetParty");
                        TargetParty.Deserialize(istr, isStatic);
                        if (iVal != 0) sr.StringReader.Objects[iVal] = TargetParty;
                    }
                }
            }
        }

        /// <summary>
        /// This is the signature of the per-field readers stored in ReadField. Each is called with
        /// the reader positioned at the field's value and the object to fill.
        /// </summary>
        private delegate void DReadAttackBehaviourField(GBufferReader br, AttackBehaviour obj);
    }
}
