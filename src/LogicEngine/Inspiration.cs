/*
 * Keeps a point counter tied to a MoodTrait: points are stored up to the trait's PowerCost, and
 * Activate spends them all to gather the commands of the trait's abilities. Most of the class
 * saves and restores that state in several formats: a packed list of dictionaries, a plain binary
 * stream, a version-safe binary stream with per-field keys and skip offsets, a line-item text
 * file, and a string tree that also drives partial mod updates. Every format writes a registered
 * static Trait as a bare ID, and writes any other Trait in full once, then refers to it by hash or
 * index. Every state change goes through the CurrentPoints setter, so OnCurrentPointsChanged also
 * fires while loading, copying and clearing.
 */
namespace LogicEngine
{
    public class Inspiration : IPackable, IClonable
    {
        /// <summary>
        /// Invoked only by the parameterless constructor, so instances made by the copy
        /// constructor, Clone or CloneObject never raise it, while every deserializer that builds a
        /// new instance does.
        /// </summary>
        public static System.Action<Inspiration> OnObjectCreated;
        /// <summary>
        /// Pack_ID stamps the pack pass that last visited this object and Pack_Num its index in
        /// that pass's list; Pack compares them to the current pass ID to emit a back-reference
        /// instead of packing the object twice.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        public Inspiration PrototypeObject;

        /// <summary>
        /// Returns an empty list when not enough points are stored; otherwise it returns the
        /// commands of every ability on Trait, in ability order, passing Trait and owner and null
        /// for the two remaining arguments.
        /// </summary>
        public System.Collections.Generic.List<ICommand> Activate(IHasTokenSystem owner) {
            System.Collections.Generic.List<ICommand> gComList = new System.Collections.Generic.List<ICommand>();
            if (CanActivate) {
                // Points are zeroed before any command is built, so the change callback fires with
                // the old total first, and the inspiration cannot be activated again until it is
                // refilled.
                CurrentPoints = 0;
                foreach (Ability gAb in Trait.Abilities) {
                    gComList.AddRange(gAb.GetCommands(Trait, owner, null, null));
                }
            }
            return gComList;
        }

        /// <summary>
        /// Requires Trait to be set, because PowerCost is read from it; with PowerCost 5, totals of
        /// 5 or more allow activation and 4 does not.
        /// </summary>
        public bool CanActivate {
            get {
                return CurrentPoints >= Trait.PowerCost;
            }
        }

        public int MaxPoints {
            get {
                return Trait.PowerCost;
            }
        }

        /// <summary>
        /// Adds a signed delta to the stored total and passes the sum through DM.LimitToRange with
        /// 0 and Trait.PowerCost as bounds before storing the result through the setter.
        /// </summary>
        public void ChangePoints(int value)
        {
            int gNewValue = CurrentPoints + value;
            CurrentPoints = DM.LimitToRange(ref gNewValue, 0, Trait.PowerCost);
        }

        public string EditorObjectName { get; set; }
        /// <summary>
        /// A nonzero value marks this instance as a registered static object; Pack then writes only
        /// a "Inspiration#id" reference when that ID is found in ClassCreator.StaticObjects.
        /// </summary>
        public long Inspiration_ObjectID = 0;

        public long Static_ObjectID {
            get {
                return Inspiration_ObjectID;
            }
        }

        public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }
        public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }

        public MoodTrait Trait;
        int f_CurrentPoints = 0;
        /// <summary>
        /// Receives the instance, the previous value and the new value on every assignment to
        /// CurrentPoints.
        /// </summary>
        public DCBAction<Inspiration, int, int> OnCurrentPointsChanged;
        public int CurrentPoints
        {
            get
            {
                return f_CurrentPoints;
            }
            // There is no equality check, so assigning the same value still invokes the callback.
            set
            {
                int gOldValue = f_CurrentPoints;
                f_CurrentPoints = value;
                if (OnCurrentPointsChanged != null)
                {
                    OnCurrentPointsChanged(this, gOldValue, value);
                }
            }
        }

        /// <summary>
        /// Maps each field key to a reader that consumes that field's bytes in the version-safe
        /// binary format; filled once by the static constructor.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DReadInspirationField> ReadField = new System.Collections.Generic.Dictionary<string, DReadInspirationField>();
        delegate void DReadInspirationField(GBufferReader br, Inspiration obj);

        static Inspiration()
        {
            // Each field is registered under two keys, one built from a pair of numbers and one
            // from the field and type names, both sharing one reader through the chained
            // assignment, so a stream can be matched by either key.
            ReadField[Utils.GetHash("Trait", "MoodTrait")] =
            ReadField[Utils.GetHash(576156870801457805L, 6307498877859760945L)] =
            (GBufferReader br, Inspiration obj) =>
            {
                int gClassHash = 0;
                gClassHash = br.ReadInt32();
                // -1 is the null marker written by SerializeBinVersionSafe.
                if (gClassHash == -1)
                {
                    obj.Trait = null;
                    return;
                }
                // -2 means a static object ID follows; when that ID is zero or not registered,
                // Trait ends up null, but the eight ID bytes are still consumed.
                if (gClassHash == -2)
                {
                    long gStaticID = br.ReadInt64();
                    if ((gStaticID != 0) && ClassCreator.StaticObjects.ContainsKey(gStaticID))
                    {
                        obj.Trait = (MoodTrait)ClassCreator.StaticObjects[gStaticID];
                    }
                    else
                        obj.Trait = null;
                    return;
                }
                // Any other value is the trait's HashID; a hash already seen in this stream means
                // the full object came earlier, so the same instance is shared.
                if (br.ContainReadObject(gClassHash))
                {
                    obj.Trait = (MoodTrait)br.GetReadObject(gClassHash);
                    return;
                }
                // A first occurrence carries a class-name string; the new object is registered
                // under its hash before its own fields are read, so nested references back to it
                // resolve to this instance.
                obj.Trait = ClassCreator.Create(br.ReadString()) as MoodTrait;
                if (obj.Trait != null) {
                    br.AddToReadObject(gClassHash, obj.Trait);
                    obj.Trait.DeserializeBinVersionSafe(br);
                }
            };
            ReadField[Utils.GetHash("CurrentPoints", "int")] =
            ReadField[Utils.GetHash(2305539221278263278L, 1L)] =
            (GBufferReader br, Inspiration obj) =>
            {
                // Goes through the setter, so the change callback fires during loading.
                obj.CurrentPoints = br.ReadInt32();
            };
        }

        public System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>
        PackObject()
        {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> gPackList =
                new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            // The current tick count serves as the pass ID, so objects still stamped from an
            // earlier pass are packed again rather than treated as already visited.
            long gPackID = System.DateTime.Now.Ticks;
            Pack(gPackList, gPackID);
            return gPackList;
        }

        public object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
        {
            string gClassName = GetType().Name;
            // A registered static object is never expanded; only "ClassName#StaticID" is returned.
            if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return gClassName + "#" + Static_ObjectID;
            // Already packed in this pass: return a reference to the existing entry, which also
            // ends any cycle through Trait.
            if (Pack_ID == packID)
                return gClassName + "#" + Pack_Num;

            System.Collections.Generic.Dictionary<string, object> gClass = new System.Collections.Generic.Dictionary<string, object>();
            int gPack_Num = Global.AddItem(packList, gClass);
            // The stamp is set before Trait is packed, so if Trait leads back to this object, the
            // recursion meets the check above instead of looping.
            Pack_ID = packID;
            Pack_Num = gPack_Num;

            gClass["Pack_Num"] = gPack_Num;
            if (Trait != null)
                gClass["Trait"] = Trait.Pack(packList, packID);
            // Default values are left out; UnPack leaves a missing key at its default, so a null
            // Trait or zero points round-trips.
            if (CurrentPoints != 0)
                gClass["CurrentPoints"] = CurrentPoints;

            return gClassName + "#" + gPack_Num;
        }

        public static Inspiration UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
        {
            if (packList != null) {
                if (packList.Count > 0) {
                    if (packList[0] != null) {
                        System.Collections.Generic.Dictionary<int, object> gPackDecoder = new System.Collections.Generic.Dictionary<int, object>();
                        // Entry 0 is taken as the root; the decoder map is shared by the whole
                        // unpack so that repeated references resolve to one instance.
                        return (Inspiration)UnPack(packList, 0, gPackDecoder);
                    }
                }
            }
            return null;
        }

        public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList)
        {
            // IDs with any bit set above the low 32 are looked up as static object IDs; others are
            // list indexes, for example id 3 gives (3 >> 32) == 0 and reads packList[3].
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
            }
            else
            {
                int gClassNum = (int)id;
                object gResult;
                // An index that is already decoded returns the same instance, which keeps shared
                // and cyclic references intact.
                if (objList.TryGetValue(gClassNum, out gResult))
                    return gResult;

                if (gClassNum < packList.Count)
                {
                    System.Collections.Generic.Dictionary<string, object> gClass = packList[gClassNum];
                    Inspiration gv = new Inspiration();
                    // Registered before its fields are read, so a Trait that refers back to index
                    // gClassNum gets this partly filled instance.
                    objList[gClassNum] = gv;

                    if (gClass.TryGetValue("Pack_Num", out gResult))
                        gv.Pack_Num = System.Convert.ToInt32(gResult);
                    if (gClass.TryGetValue("Trait", out gResult))
                        gv.Trait = (MoodTrait)ClassCreator.UnPack(gResult, packList, objList);
                    if (gClass.TryGetValue("CurrentPoints", out gResult))
                        gv.CurrentPoints = System.Convert.ToInt32(gResult);

                    return gv;
                }
            }
            // Reached for an unknown static ID or an index past the end of the list.
            return null;
        }

        public void SerializeToBinFile(string fileName) {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName) {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte[] SerializeBin() {
            using (GBufferWriter gbw = new GBufferWriter()) {
                SerializeBin(gbw);
                return gbw.ToArray();
            }
        }

        public byte[] SerializeBinZip() {
            using (GBufferWriter gbw = new GBufferWriter()) {
                SerializeBin(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }

        public void SerializeBin(GBufferWriter bw) {
            // The class name comes first; when this object is nested, the reader consumes that
            // string through ClassCreator.Create(br.ReadString()) before calling DeserializeBin.
            bw.Write("Inspiration");
            if (Trait == null)
                bw.Write((int)-1);
            else
            {
                // Trait is written as one of three forms: -1 for null, -2 plus the 64-bit static
                // ID, or its HashID, with the full object following only the first time that hash
                // appears in this writer.
                if (Trait.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Trait.Static_ObjectID);
                }
                else
                {
                    int gHashID = Trait.HashID;
                    bw.Write(gHashID);
                    if (!bw.ContainSavedObject(gHashID))
                    {
                        bw.AddToSaveObject(gHashID);
                        Trait.SerializeBin(bw);
                    }
                }
            }
            // Written unconditionally, so DeserializeBin always reads a final Int32 after the
            // Trait part.
            bw.Write(CurrentPoints);
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return gbw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }

        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("Inspiration");
            // The number of fields that follow; DeserializeBinVersionSafe loops exactly this many
            // times, so it must match the number of field blocks written below.
            bw.Write(2);

            // Each field block starts with both lookup keys, the numeric-pair key first and the
            // name key second, the order DeserializeFieldVersionSafe reads them.
            bw.Write(Utils.GetHash(576156870801457805L, 6307498877859760945L));
            bw.Write(Utils.GetHash("Trait", "MoodTrait"));
            // A placeholder slot is written here and later overwritten with the offset where the
            // field's bytes end, so a reader without a handler for this field can jump past it.
            int gFieldPos0 = bw.Position;
            int gFieldPos1;
            bw.Write(gFieldPos0);
            if (Trait == null)
                bw.Write((int)-1);
            else
            {
                if (Trait.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Trait.Static_ObjectID);
                }
                else
                {
                    int gHashID = Trait.HashID;
                    bw.Write(gHashID);
                    if (!bw.ContainSavedObject(gHashID))
                    {
                        bw.AddToSaveObject(gHashID);
                        Trait.SerializeBinVersionSafe(bw);
                    }
                }
            }
            // Back-patching: seek to the slot, write the end offset, return to the end; if the
            // slot is at offset 40 and the Trait bytes end at 120, 120 is stored at 40 and writing
            // continues from 120.
            gFieldPos1 = bw.Position;
            bw.Position = gFieldPos0;
            bw.Write(gFieldPos1);
            bw.Position = gFieldPos1;

            bw.Write(Utils.GetHash(2305539221278263278L, 1L));
            bw.Write(Utils.GetHash("CurrentPoints", "int"));
            gFieldPos0 = bw.Position;
            bw.Write(gFieldPos0);
            bw.Write(CurrentPoints);
            gFieldPos1 = bw.Position;
            bw.Position = gFieldPos0;
            bw.Write(gFieldPos1);
            bw.Position = gFieldPos1;
        }

        public void DeserializeFromBinFile(string fileName) {
            // A missing file is ignored silently and leaves the current state untouched.
            if (System.IO.File.Exists(fileName))
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
        }

        public void DeserializeFromBinFileZip(string fileName) {
            if (System.IO.File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        public void DeserializeBin(byte[] data) {
            using (GBufferReader gbr = new GBufferReader(data, 0)) {
                DeserializeBin(gbr);
            }
        }

        public void DeserializeBinZip(byte[] data) {
            using (GBufferReader gbr = new GBufferReader(Utils.DecompressData(data), 0)) {
                DeserializeBin(gbr);
            }
        }

        /// <summary>
        /// Mirrors SerializeBin after its class-name string: the Trait markers -1 and -2, a known
        /// hash or a new object, then a final Int32 for the points.
        /// </summary>
        public void DeserializeBin(GBufferReader br) {
            int gClassHash = 0;
            gClassHash = br.ReadInt32();
            if (gClassHash == -1)
                Trait = null;
            else
            {
                if (gClassHash == -2)
                {
                    long gStaticID = br.ReadInt64();
                    if ((gStaticID != 0) && ClassCreator.StaticObjects.ContainsKey(gStaticID))
                    {
                        Trait = (MoodTrait)ClassCreator.StaticObjects[gStaticID];
                    }
                    else
                        Trait = null;
                }
                else
                {
                    if (br.ContainReadObject(gClassHash))
                    {
                        Trait = (MoodTrait)br.GetReadObject(gClassHash);
                    }
                    else
                    {
                        Trait = ClassCreator.Create(br.ReadString()) as MoodTrait;
                        if (Trait != null) {
                            br.AddToReadObject(gClassHash, Trait);
                            Trait.DeserializeBin(br);
                        }
                    }
                }
            }
            CurrentPoints = br.ReadInt32();
        }

        public static Inspiration DeserializeObject(byte[] data) {
            using (GBufferReader gbr = new GBufferReader(data, 0)) {
                return DeserializeObject(gbr);
            }
        }

        public static Inspiration DeserializeObject(GBufferReader br) {
            // Built with the parameterless constructor, so a fresh hash is assigned and
            // OnObjectCreated fires before any data is read.
            Inspiration gv = new Inspiration();
            gv.DeserializeBin(br);
            return gv;
        }

        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Any exception ends the loop, is logged through Error.AddError and turns into a false
            // result; fields read before the failure keep their new values.
            bool gResult = true;
            try
            {
                int gFieldCount = br.ReadInt32();
                for (int gFieldIdx = 0; gFieldIdx < gFieldCount; gFieldIdx++)
                {
                    DeserializeFieldVersionSafe(br);
                }

            }
            catch (System.Exception e)
            {
                gResult = false;
                Error.AddError(e.Message, "");
            }
            return gResult;
        }

        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string gHashID = br.ReadString();
            string gHashName = br.ReadString();
            int gMove = br.ReadInt32();
            // The numeric-pair key is tried first and the name key second; when either matches,
            // the stored end offset is not used, so the handler must consume exactly the field's
            // own bytes.
            if (ReadField.ContainsKey(gHashID)) {
                ReadField[gHashID](br, this);
            } else {
                Error.AddError("DeserializeBinVersionSafe: HashID Inspiration." + gHashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(gHashName)) {
                    ReadField[gHashName](br, this);
                } else {
                    Error.AddError("DeserializeBinVersionSafe: HashName Inspiration." + gHashName + " not found. Goto next field.", "");
                    // With no handler at all, the field is skipped by seeking to the end offset
                    // stored with it.
                    br.Position = gMove;
                }
            }
        }

        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists(fileName))
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
        }

        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(gbr);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(gbr);
            }
        }

        public static Inspiration DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(gbr);
            }
        }

        public static Inspiration DeserializeObjectVersionSafe(GBufferReader br)
        {
            Inspiration gv = new Inspiration();
            gv.DeserializeBinVersionSafe(br);
            return gv;
        }

        public void CalcMaxSize(ProgressCalc pc) {
            // Counts the progress steps that Save will produce: one for the opening item, one per
            // written Trait reference or recursively for a newly written Trait, one for nonzero
            // points, and one for the closing item.
            pc.MaxValue++;
            if (Trait != null)
            {
                // Uses the same static-ID test and GetHashCode set as Save, so repeated traits are
                // counted as one reference step and not expanded twice.
                if (Trait.MoodTrait_ObjectID != 0)
                    pc.IncMax();
                else if (!pc.ObjSet.Contains(Trait.GetHashCode()))
                {
                    pc.ObjSet.Add(Trait.GetHashCode());
                    Trait.CalcMaxSize(pc);
                }
                else
                    pc.IncMax();
            }
            if (CurrentPoints != 0)
                pc.IncMax();
            pc.MaxValue++;
        }

        public void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is computed before writing so the progress object knows its range;
            // without a progress object nothing is counted.
            if (prg != null) CalcMaxSize(prg);
            byte[] gData = null;
            using (FileStringSaver gfs = new FileStringSaver(prg))
            {
                // The object's GetHashCode, cast to uint and written as text, serves as its hash
                // in the file; Load uses such hashes to match later references to the same object.
                Save(gfs, "Inspiration", "47FEEB99F7057F9B", ((uint)GetHashCode()).ToString(), "");
                gData = gfs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, gData);
        }

        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (FileStringSaver gfs = new FileStringSaver(fileName, prg))
            {
                Save(gfs, "Inspiration", "47FEEB99F7057F9B", ((uint)GetHashCode()).ToString(), "");
            }
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An opening item; with a field ID it is written as a class-typed field of an
            // enclosing object, otherwise as a plain top-level object.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "47FEEB99F7057F9B", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (Trait != null)
            {
                // A static Trait becomes a single 'P' item carrying only its ID; Load resolves it
                // through ClassCreator.StaticObjects.
                if (Trait.MoodTrait_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Trait", ClassID = "5788BCCF94018B31", FieldType = "Class", FieldID = "07FEEB9F1305828D", StaticID = Trait.MoodTrait_ObjectID.ToString() });
                else
                {
                    // The first time a trait's hash appears it is saved in full as a nested
                    // object; later occurrences become a 'P' item holding only the hash.
                    if (!fs.ObjSet.Contains(Trait.GetHashCode()))
                    {
                        fs.ObjSet.Add(Trait.GetHashCode());
                        Trait.Save(fs, "Trait", "07FEEB9F1305828D", ((uint)Trait.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Trait", Hash = ((uint)Trait.GetHashCode()).ToString(), ClassID = "5788BCCF94018B31", FieldType = "Class", FieldID = "07FEEB9F1305828D" });
                }
            }
            if (CurrentPoints != 0)
                fs.Write(new FSItem('P') { Name = "CurrentPoints", FieldType = "Int", FieldID = "1FFEEBB4DC0587EE", Value = CurrentPoints.ToString() });
            // The closing 'E' item tells Load (the overload that reads items) to stop reading this
            // object.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader gfs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    Load(gfs);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader gfs = new FileStringLoader(fileName, prg))
                {
                    Load(gfs);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's 'E' item or the end of the file; items whose FieldID
        /// matches neither case are passed over one at a time.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // Any 'E' item returns here, which ends this object's read and hands control back
                // to the caller that read its opening item.
                if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    case "07FEEB9F1305828D": // Inspiration.Trait
                        if ((item.FieldType == "Class") && (item.ClassID == "5788BCCF94018B31"))
                        {
                            FSItem gItem = item;
                            if ((gItem.Mode == 'E') && (gItem.FieldID == "07FEEB9F1305828D"))
                                break;

                            long gStaticID = 0;
                            uint gHashID = 0;
                            MoodTrait gvalue = null;

                            // A nonzero static ID wins; when the ID is absent or unregistered, the
                            // hash path below is tried.
                            if (!string.IsNullOrEmpty(gItem.StaticID) && (gItem.StaticID != "0"))
                                long.TryParse(gItem.StaticID, out gStaticID);
                            if ((gStaticID != 0) && ClassCreator.StaticObjects.ContainsKey(gStaticID))
                                gvalue = (MoodTrait)ClassCreator.StaticObjects[gStaticID];
                            else
                            {
                                if (!string.IsNullOrEmpty(gItem.Hash) && (gItem.Hash != "0"))
                                    uint.TryParse(gItem.Hash, out gHashID);
                                // A hash that is already loaded reuses that instance, so a trait
                                // saved once and then referenced by hash is shared again.
                                if ((gHashID != 0) && sr.Exists(gHashID))
                                {
                                    gvalue = (MoodTrait)sr.Objects[gHashID];
                                }
                                else
                                {
                                    // Only a nested opening item carries the trait's fields; a 'P'
                                    // reference whose hash is unknown leaves gvalue null.
                                    if (gItem.Mode != 'P')
                                    {
                                        gvalue = new MoodTrait();
                                        // Registered under its hash before loading, so references
                                        // to it inside its own nested items resolve to this
                                        // instance.
                                        if (gHashID != 0)
                                            sr.Objects[gHashID] = gvalue;
                                        gvalue.Load(sr);
                                    }
                                }
                            }

                            // Trait is always overwritten, so an unresolved reference clears any
                            // earlier value.
                            Trait = gvalue;
                            break;
                        }
                        else
                        {
                            FSItem gItem = item;
                            if ((gItem.Mode == 'E') && (gItem.FieldID == "07FEEB9F1305828D"))
                                break;

                            // On a type or class mismatch, items are discarded up to the matching
                            // 'E' item for this field or the end of the file.
                            while (true)
                            {
                                gItem = sr.Read();
                                if ((gItem.Mode == 'E') && (gItem.FieldID == "07FEEB9F1305828D"))
                                    break;
                                if (sr.EndFile) break;
                            }
                            break;
                        }


                    case "1FFEEBB4DC0587EE": // Inspiration.CurrentPoints
                        {
                         FSItem gItem = item;
                         // Only an Int-typed item is read; any other type is discarded together
                         // with its nested items.
                         if (item.FieldType == "Int")
                         {
                             if ((gItem.Mode != 'E') || (gItem.FieldID != "1FFEEBB4DC0587EE"))
                             {
                                 CurrentPoints = gItem.AsInt();
                             }
                         }
                         else
                         {
                             if ((gItem.Mode != 'E') || ((gItem.Mode == 'E') && (gItem.FieldID != "1FFEEBB4DC0587EE")))
                             {
                                 while (true)
                                 {
                                     gItem = sr.Read();
                                     if ((gItem.Mode == 'E') && (gItem.FieldID == "1FFEEBB4DC0587EE")) break;
                                     if (sr.EndFile) break;
                                 }
                             }
                         }
                         break;
                        }


                }
            }
        }

        /// <summary>
        /// Parses the text, looks for an "Inspiration" object under the root and applies it only
        /// when it has at least one field; the parsed root is released in the finally block even
        /// when the update throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader gsd = new GStringReader(data))
            {
                if (gsd.RootObject != null)
                {
                    ReadItem sr = gsd.RootObject.ReadObject("Inspiration");
                    try
                    {
                        if ((sr != null) && (sr.Fields != null) && (sr.Fields.Count > 0))
                        {
                            LoadMod(sr);
                        }
                        return;
                    }
                    catch (System.Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsd.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Partial update: only fields present in the item change. A Trait entry with ValueID swaps
        /// in the object registered in ClassCreator.AllStaticObjects, while one without ValueID
        /// edits the current Trait in place and is ignored when Trait is null.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long val_id = 0;
            ReadItem gTemp = null;
            if (sr.Exists("Trait"))
            {
                gTemp = sr.ReadObject("Trait");
                if (gTemp != null)
                {
                    if (gTemp.Exists("ValueID"))
                    {
                        val_id = gTemp.ReadInt64("ValueID");
                        if ((val_id != 0) && ClassCreator.AllStaticObjects.ContainsKey(val_id))
                            Trait = (MoodTrait)ClassCreator.AllStaticObjects[val_id];
                    }
                    else if (Trait != null)
                        Trait.LoadMod(gTemp);
                }
            }
            // Points change only when the key is present, unlike Deserialize, which always reads
            // them.
            if (sr.Exists("CurrentPoints"))
                CurrentPoints = sr.ReadInt32("CurrentPoints");
        }

        /// <summary>
        /// Same parsing and release steps as LoadMod, but it calls the InitMod overload that takes
        /// a ReadItem.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader gsd = new GStringReader(data))
            {
                if (gsd.RootObject != null)
                {
                    ReadItem sr = gsd.RootObject.ReadObject("Inspiration");
                    try
                    {
                        if ((sr != null) && (sr.Fields != null) && (sr.Fields.Count > 0))
                        {
                            InitMod(sr);
                        }
                        return;
                    }
                    catch (System.Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsd.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Reassigns Trait only from a ValueID found in ClassCreator.AllStaticObjects; it never
        /// edits a trait in place and never touches CurrentPoints.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long val_id = 0;
            ReadItem gTemp = null;
            if (sr.Exists("Trait"))
            {
                gTemp = sr.ReadObject("Trait");
                if ((gTemp != null) && gTemp.Exists("ValueID"))
                {
                    val_id = gTemp.ReadInt64("ValueID");
                    if ((val_id != 0) && ClassCreator.AllStaticObjects.ContainsKey(val_id))
                        Trait = (MoodTrait)ClassCreator.AllStaticObjects[val_id];
                }
            }
        }

        /// <summary>
        /// An empty tag name falls back to "Inspiration", the name Deserialize also uses by
        /// default.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "Inspiration";
            using (GStringWriter gsw = new GStringWriter())
            {
                Serialize(gsw, tag_name);
                return gsw.ToString();
            }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "Inspiration";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // This class ID is checked by Deserialize; data tagged with a different ID produces a
            // blank instance.
            sw.WriteField("ClassID", 5187842867284246427);
            if (Trait != null)
            {
                if (Trait.MoodTrait_ObjectID != 0)
                    sw.WriteField("Trait.ObjectID", Trait.MoodTrait_ObjectID);
                else
                {
                    // The hash is written on every occurrence, while the nested object is written
                    // only on the first one recorded in sw.ObjSet.
                    sw.WriteField("Trait.Hash", Trait.GetHashCode());
                    if (!sw.ObjSet.Contains(Trait.GetHashCode()))
                    {
                        Trait.Serialize(sw, "Trait");
                        sw.ObjSet.Add(Trait.GetHashCode());
                    }
                }
            }

            // Written even when zero, unlike Pack and Save, which leave out zero points.
            sw.WriteField("CurrentPoints", CurrentPoints);
            sw.WriteEndObject(tag_name);
        }

        public static Inspiration Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Inspiration";
            using (GStringReader gsd = new GStringReader(data))
            {
                if (gsd.RootObject != null)
                {
                    ReadItem sr = gsd.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((sr != null) && (sr.Fields != null) && (sr.Fields.Count > 0))
                        {
                            Inspiration gc = new Inspiration();
                            // A nonempty object with a different ClassID still returns a new
                            // default instance rather than null.
                            if (sr.ReadInt64("ClassID") == 5187842867284246427)
                            {
                                gc.Deserialize(sr, isStatic);
                            }
                            return gc;
                        }
                        return null;
                    }
                    catch (System.Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        gsd.RootObject.Free();
                    }
                }
            }
            return null;
        }

        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Cleared first, so data without any Trait key leaves Trait null instead of keeping an
            // earlier value.
            Trait = null;
            if (sr == null) return;
            int gHashID = 0;
            long gStaticObjectID = 0;
            // With isStatic set, a nonzero StaticObjectID registers this instance in
            // ClassCreator.AllStaticObjects only if no object already holds that ID.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                Inspiration_ObjectID = sr.ReadInt64("StaticObjectID");
                if ((Inspiration_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(Inspiration_ObjectID))
                    ClassCreator.AllStaticObjects[Inspiration_ObjectID] = this;
            }
            // Note that this lookup uses ClassCreator.StaticObjects, while LoadMod and InitMod use
            // AllStaticObjects; an ID that is zero or unregistered leaves Trait null.
            if (sr.Exists("Trait.ObjectID"))
            {
                gStaticObjectID = sr.ReadInt64("Trait.ObjectID");
                if (gStaticObjectID != 0)
                    if (ClassCreator.StaticObjects.ContainsKey(gStaticObjectID))
                        Trait = (MoodTrait)ClassCreator.StaticObjects[gStaticObjectID];
            }
            else
                if (sr.Exists("Trait") || sr.Exists("Trait.Hash"))
            {
                // A hash already present in the shared string reader reuses that instance;
                // otherwise a new MoodTrait is built from the nested "Trait" object.
                gHashID = sr.ReadInt32("Trait.Hash");
                if ((gHashID != 0) && sr.StringReader.Exists(gHashID))
                    Trait = (MoodTrait)sr.StringReader.Objects[gHashID];
                else
                {
                    Trait = new MoodTrait();
                    ReadItem sr1 = sr.ReadObject("Trait");
                    Trait.Deserialize(sr1, isStatic);
                    // Registered only after its own Deserialize returns, and only for a nonzero
                    // hash.
                    if (gHashID != 0)
                        sr.StringReader.Objects[gHashID] = Trait;
                }
            }
            // Read without an Exists check, so the result for a missing key depends on
            // ReadItem.ReadInt32.
            CurrentPoints = sr.ReadInt32("CurrentPoints");
        }

        /// <summary>
        /// Assigns a fresh hash from ClassCreator.NewHash and then notifies OnObjectCreated, so
        /// subscribers see an instance with its hash set but its fields still at their defaults.
        /// </summary>
        public Inspiration() {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }

        int hashID;
        /// <summary>
        /// Instances made by the copy constructor start with hashID 0; the first read assigns a
        /// fresh value and later reads return that same value.
        /// </summary>
        public int HashID { get { if (hashID == 0) System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash); return hashID; } }

        ~Inspiration()
        {
        }

        /// <summary>
        /// Shallow copy: the Trait reference itself is shared, and the points go through the
        /// setter, so the change callback fires.
        /// </summary>
        public void CopyFrom(Inspiration obj) {
            if (obj == null) return;
            Trait = obj.Trait;
            CurrentPoints = obj.CurrentPoints;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so no hash is assigned up front and
        /// OnObjectCreated is not raised.
        /// </summary>
        public Inspiration(Inspiration obj) {
            if (obj == null) return;
            if (obj.Trait != null)
            {
                // A trait whose Static_ObjectID is registered is shared; any other trait is
                // deep-copied with the MoodTrait copy constructor.
                if (ClassCreator.StaticObjects.ContainsKey(obj.Trait.Static_ObjectID))
                    Trait = obj.Trait;
                else
                    Trait = new MoodTrait(obj.Trait);
            }
            else
                Trait = null;
            CurrentPoints = obj.CurrentPoints;
        }

        /// <summary>
        /// Trait.Clear is called on the instance itself and the reference is kept, so the same
        /// MoodTrait is still shared with any other holder; points drop to 0 through the setter.
        /// </summary>
        public void Clear() {
            if (Trait != null)
                Trait.Clear();
            CurrentPoints = 0;
        }

        /// <summary>
        /// Both cloning methods go through the copy constructor, so static traits are shared, other
        /// traits are copied, and OnObjectCreated is not raised.
        /// </summary>
        public Inspiration Clone()
        {
            return new Inspiration(this);
        }

        public object CloneObject()
        {
            return new Inspiration(this);
        }
    }
}
