/*
 * Keeps a list of condition tokens for an owner and merges them by type: adding raises an existing
 * token's power, removing lowers it and drops the token at zero or below, and each change fires a
 * callback. At a new turn, a Character owner that carries Poison may hand a propagation command to
 * the game logic. The rest converts the list to and from a dictionary pack list, a plain binary
 * layout, a field-keyed version-safe binary layout, an item stream for FileStringSaver, and a
 * tagged text form. The binary, item-stream and text formats share one scheme: null entries,
 * registered static tokens written by id, and other tokens written in full once and then only by
 * hash. When reading, a token is registered under its key so that later entries with the same key
 * return the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cards;
using UniRx;

namespace LogicEngine
{
    /// <summary>
    /// Implements IPackable and IClonable; the parameterless constructor draws a hash and fires
    /// OnObjectCreated, while the copy constructor does neither.
    /// </summary>
    public class TokenSystem : IPackable, IClonable
    {
        /// <summary>
        /// Set only through Init here; NewTurn reads it to decide whether poison applies and passes
        /// it as both source and target of the command.
        /// </summary>
        public IHasTokenSystem Owner;

        /// <summary>
        /// Both callbacks receive the token and the amount passed in, not the token's resulting
        /// power; the removed callback still fires when the token has just been taken out of the
        /// list.
        /// </summary>
        public Action<ConditionToken, int> OnTokenPowerAdded;
        public Action<ConditionToken, int> OnTokenPowerRemoved;

        /// <summary>
        /// Static hook invoked by the parameterless constructor with each new instance; the copy
        /// constructor and Clone do not reach it.
        /// </summary>
        public static Action<TokenSystem> OnObjectCreated;
        /// <summary>
        /// Pack_ID records the pack session that last packed this object and Pack_Num its number in
        /// that session; Pack compares them to return a back-reference instead of packing twice.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        public TokenSystem PrototypeObject;
        /// <summary>
        /// Set from StaticObjectID when Deserialize runs with isStatic; Static_ObjectID exposes it,
        /// and Pack writes only a reference when this id is registered in
        /// ClassCreator.StaticObjects.
        /// </summary>
        public long TokenSystem_ObjectID;

        /// <summary>
        /// Maps field key strings to readers for the version-safe binary layout; it is filled once
        /// in the static constructor, where the same reader is stored under two keys.
        /// </summary>
        private static Dictionary<string, DReadTokenSystemField> ReadField;
        /// <summary>
        /// Assigned in the parameterless constructor; stays zero for copies until HashID is first
        /// read.
        /// </summary>
        private int hashID;

        /// <summary>
        /// Entries may be null, and the readers may set the whole list to null, so most serializers
        /// check both.
        /// </summary>
        public clList<ConditionToken> Tokens = new clList<ConditionToken>();

        private delegate void DReadTokenSystemField(GBufferReader br, TokenSystem obj);

        public void Init(IHasTokenSystem owner)
        {
            Owner = owner;
        }

        public ConditionToken AddToken(ConditionTokenType tokenType, int power)
        {
            // Merges by type, so as long as tokens enter only through this method there is at most
            // one token per type. Example: an existing token at power 2 plus AddToken with 3
            // leaves power 5 and fires OnTokenPowerAdded with 3.
            var ct = FindToken(tokenType);
            if (ct == null)
            {
                ct = new ConditionToken()
                {
                    Type = tokenType,
                    Power = power,
                };
                Tokens.Add(ct);
            }
            else
            {
                ct.Power += power;
            }
            OnTokenPowerAdded?.Invoke(ct, power);
            return ct;
        }
        public ConditionToken RemoveToken(ConditionTokenType tokenType, int power)
        {
            var ct = FindToken(tokenType);
            // A missing type returns null and fires nothing. Example: power 3 minus 5 gives -2, so
            // the token leaves the list, yet it is still returned and passed to
            // OnTokenPowerRemoved with 5.
            if (ct != null)
            {
                ct.Power -= power;
                if (ct.Power <= 0)
                {
                    Tokens.Remove(ct);
                }
                OnTokenPowerRemoved?.Invoke(ct, power);
            }
            return ct;
        }
        public ConditionToken FindToken(ConditionTokenType tokenType)
        {
            foreach (var tok in Tokens)
            {
                // Casting both sides to object forces a reference comparison, so types match only
                // when they are the same instance, and any overloaded == is bypassed; the first
                // match wins.
                if ((object)tok.Type == (object)tokenType) return tok;
            }
            return null;
        }

        public void RemoveEncounterTokens()
        {
            // FindAll's result is copied into a new list so the loop walks a snapshot; RemoveToken
            // takes entries out of Tokens, which would otherwise change the collection being
            // enumerated. Passing the token's full power drives each encounter-only token to zero,
            // which removes it.
            foreach (var ct in new List<ConditionToken>(Tokens.FindAll(token => token.Type.OnlyEncounter)))
            {
                RemoveToken(ct.Type, ct.Power);
            }
        }

        public void NewTurn()
        {
            // Only Character owners are considered, and only when a Poison token is present; in
            // every other case a new turn changes nothing.
            if (Owner is Character owner)
            {
                if (FindToken(GameData.ConditionTokens_Obj.Poison) != null)
                {
                    // Params[0] feeds the chance check and Params[1] supplies the base power.
                    if (DM.RollChance(GameData.ConditionTokens_Obj.Poison.Params[0]))
                    {
                        var power = GameData.ConditionTokens_Obj.Poison.Params[1];
                        if (Owner is IHasModifiers hasModifiers)
                        {
                            // Each filtered modifier multiplies the power in turn; for example, a
                            // base of 2 with modifier values 2 and 3 becomes 12.
                            foreach (var mod in GameUtils.FilterModifiers(hasModifiers, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.PoisonPropagation))
                            {
                                power *= mod.Modifier.Value;
                            }
                        }
                        // The owner is passed as both source and target; the token itself is not
                        // changed here, and the command is only handed to AddCommand.
                        SM.GameLogic.AddCommand(new PropagateTokenCommand(Owner, GameData.ConditionTokens_Obj.Poison, Owner, power));
                    }
                }
            }
        }

        public string EditorObjectName { get; set; }

        public long Static_ObjectID
        {
            get { return TokenSystem_ObjectID; }
        }

        static TokenSystem()
        {
            ReadField = new Dictionary<string, DReadTokenSystemField>();
            // The same reader is stored under both keys: the first is matched against the hash
            // written first in the stream, and the name-and-type hash serves as the fallback, so a
            // field found under either key is read.
            ReadField[Utils.GetHash("Tokens", "clList<ConditionToken>")] = ReadField[Utils.GetHash(396633947977069779L, 8466713696906120586L)] = new DReadTokenSystemField((br, obj) =>
            {
                int objectKey = 0;
                int count = br.ReadInt32();
                // Mirrors the Tokens part of SerializeBinVersionSafe: -1 means a null list,
                // otherwise a count and one key per entry.
                if (count == -1)
                {
                    obj.Tokens = null;
                    return;
                }
                obj.Tokens = new clList<ConditionToken>();
                for (int i = 0; i < count; i++)
                {
                    objectKey = br.ReadInt32();
                    if (objectKey == -1)
                    {
                        obj.Tokens.Add(null);
                    }
                    else if (objectKey == -2)
                    {
                        // Key -2 is followed by a static id; an id of zero, or one not registered
                        // in ClassCreator.StaticObjects, yields a null entry rather than an error.
                        long staticId = br.ReadInt64();
                        if (staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId))
                        {
                            obj.Tokens.Add((ConditionToken)ClassCreator.StaticObjects[staticId]);
                        }
                        else
                        {
                            obj.Tokens.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(objectKey))
                    {
                        // A key already seen by this reader returns the same token instance, so
                        // tokens shared between lists stay shared.
                        obj.Tokens.Add((ConditionToken)br.GetReadObject(objectKey));
                    }
                    else
                    {
                        // A first-seen key is followed by a type name and a body; the token is
                        // registered under its key before the body is read, so any reference back
                        // to it from inside resolves to this instance. An unrecognised type name
                        // adds null.
                        var token = ClassCreator.Create(br.ReadString()) as ConditionToken;
                        if (token != null)
                        {
                            br.AddToReadObject(objectKey, token);
                            token.DeserializeBinVersionSafe(br);
                        }
                        obj.Tokens.Add(token);
                    }
                }
            });
        }

        public int HashID
        {
            get
            {
                // Zero for objects built by the copy constructor, which assigns no hash; the first
                // read then draws one through an atomic exchange.
                if (hashID == 0)
                {
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }
                return hashID;
            }
        }

        public TokenSystem()
        {
            // Draws a fresh hash, then announces the instance through OnObjectCreated if a handler
            // is set.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
            {
                OnObjectCreated.Invoke(this);
            }
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~TokenSystem()
        {
        }

        public void CopyFrom(TokenSystem obj)
        {
            // Takes obj's Tokens as is, without the per-token copying the copy constructor does;
            // the other fields keep their values. A null obj changes nothing.
            if (obj == null) return;
            Tokens = obj.Tokens;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so no hash is drawn and OnObjectCreated
        /// is not fired; Owner, the callbacks and the pack fields start at their defaults.
        /// </summary>
        public TokenSystem(TokenSystem obj)
        {
            if (obj == null) return;
            if (obj.Tokens != null)
            {
                Tokens = new clList<ConditionToken>();
                for (int i = 0; i < obj.Tokens.Count; i++)
                {
                    if (obj.Tokens[i] != null)
                    {
                        // Tokens registered in ClassCreator.StaticObjects under their
                        // Static_ObjectID are shared with the source, and all others are copied
                        // with ConditionToken's copy constructor. Null entries stay null at the
                        // same index.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Tokens[i].Static_ObjectID))
                        {
                            Tokens.Add(obj.Tokens[i]);
                        }
                        else
                        {
                            Tokens.Add(new ConditionToken(obj.Tokens[i]));
                        }
                    }
                    else
                    {
                        Tokens.Add(null);
                    }
                }
                return;
            }
            // Reached only when the source list is null, so copying a null list gives a null list.
            Tokens = null;
        }

        public void Clear()
        {
            // Keeps the list instance and empties it; a null list stays null.
            if (Tokens != null)
            {
                Tokens.Clear();
            }
        }

        public TokenSystem Clone()
        {
            return new TokenSystem(this);
        }

        public object CloneObject()
        {
            return new TokenSystem(this);
        }

        /// <summary>
        /// ClassCreator.NewPackID gives each call a new pack session id. An object already packed in this
        /// session is written only as a reference, so shared objects and cycles are packed once.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string typeName = GetType().Name;
            // A registered static object is never packed in full; the returned reference carries
            // its static id instead of a pack number.
            if (Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return typeName + "#" + Static_ObjectID;
            }
            // If this object was already packed in this session, the earlier entry is referenced
            // by its number.
            if (Pack_ID == packID)
            {
                return typeName + "#" + Pack_Num;
            }
            var packed = new Dictionary<string, object>();
            int num = Global.AddItem<Dictionary<string, object>>(packList, packed);
            // Pack_ID and Pack_Num are stamped before the tokens are packed, so a token that leads
            // back to this object gets a reference instead of recursing.
            Pack_ID = packID;
            Pack_Num = num;
            packed["Pack_Num"] = num;
            if (Tokens != null)
            {
                var tokenList = new List<object>();
                foreach (var token in Tokens)
                {
                    // Each token packs itself and returns the value stored here, which UnPack
                    // later passes to ClassCreator.UnPack.
                    tokenList.Add(token.Pack(packList, packID));
                }
                packed["Tokens"] = tokenList;
            }
            return typeName + "#" + num;
        }

        public static TokenSystem UnPackObject(List<Dictionary<string, object>> packList)
        {
            // The root is always the first dictionary, so unpacking starts at index 0; an empty
            // list or a null first entry returns null.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (TokenSystem)UnPack(packList, 0L, objList);
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // An id with any of the upper 32 bits set is treated as a static object id, and any
            // other id as an index into packList. Example: 5 reads packList[5], while 4294967296
            // is looked up in ClassCreator.StaticObjects and gives null if it is not registered.
            if (id >> 32 != 0L)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int index = (int)id;
                object value;
                // objList caches every object built during this unpack run by its index, so
                // repeated references return the same instance.
                if (objList.TryGetValue(index, out value))
                {
                    return value;
                }
                // An index past the end of packList falls through and returns null.
                if (index < packList.Count)
                {
                    var packed = packList[index];
                    var result = new TokenSystem();
                    // The new object is cached before its tokens are unpacked, so a reference back
                    // to this index resolves to it instead of building another.
                    objList[index] = result;
                    if (packed.TryGetValue("Pack_Num", out value))
                    {
                        result.Pack_Num = Convert.ToInt32(value);
                    }
                    if (packed.TryGetValue("Tokens", out value))
                    {
                        var tokenList = (List<object>)value;
                        result.Tokens = new clList<ConditionToken>(tokenList.Count);
                        foreach (var item in tokenList)
                        {
                            result.Tokens.Add((ConditionToken)ClassCreator.UnPack(item, packList, objList));
                        }
                    }
                    return result;
                }
            }
            return null;
        }

        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            // The Zip variants pass the same bytes through Utils.CompressData, and the matching
            // readers call Utils.DecompressData before parsing.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        public void SerializeBin(GBufferWriter bw)
        {
            // Layout: the type name, then the count (or -1 for a null list), then for each entry
            // -1 for null, -2 plus the id when Static_ObjectID is non-zero, or otherwise the
            // token's HashID.
            bw.Write("TokenSystem");
            if (Tokens == null)
            {
                bw.Write(-1);
                return;
            }
            bw.Write(Tokens.Count);
            for (int i = 0; i < Tokens.Count; i++)
            {
                if (Tokens[i] == null)
                {
                    bw.Write(-1);
                }
                else if (Tokens[i].Static_ObjectID != 0L)
                {
                    bw.Write(-2);
                    bw.Write(Tokens[i].Static_ObjectID);
                }
                else
                {
                    int tokenHash = Tokens[i].HashID;
                    bw.Write(tokenHash);
                    // A token's body follows its hash only the first time this writer sees that
                    // hash; later entries with the same hash carry only the key. Example: one
                    // token listed twice is written as hash, body, hash.
                    if (!bw.ContainSavedObject(tokenHash))
                    {
                        bw.AddToSaveObject(tokenHash);
                        Tokens[i].SerializeBin(bw);
                    }
                }
            }
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Writes exactly one field, hence the count 1, keyed by the two hash strings that the
            // static constructor registers in ReadField, followed by a slot for the field's end
            // position.
            bw.Write("TokenSystem");
            bw.Write(1);
            bw.Write(Utils.GetHash(396633947977069779L, 8466713696906120586L));
            bw.Write(Utils.GetHash("Tokens", "clList<ConditionToken>"));
            // The current position is written as a placeholder and later overwritten with the
            // field's end, so a reader that does not know the key can jump past it. Example: a
            // slot at 40 and a field ending at 95 leave 95 stored at 40 and the writer back at 95.
            int startPosition = bw.Position;
            bw.Write(startPosition);
            if (Tokens == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Tokens.Count);
                for (int i = 0; i < Tokens.Count; i++)
                {
                    if (Tokens[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Tokens[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(Tokens[i].Static_ObjectID);
                    }
                    else
                    {
                        int tokenHash = Tokens[i].HashID;
                        bw.Write(tokenHash);
                        if (!bw.ContainSavedObject(tokenHash))
                        {
                            bw.AddToSaveObject(tokenHash);
                            // Nested tokens are written with their version-safe method, matching
                            // the static constructor's reader, which calls
                            // DeserializeBinVersionSafe on them.
                            Tokens[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int endPosition = bw.Position;
            bw.Position = startPosition;
            bw.Write(endPosition);
            bw.Position = endPosition;
        }

        public void DeserializeFromBinFile(string fileName)
        {
            // Like the other file readers here, a missing file is silently skipped and the current
            // state is kept.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads only the list data, with no type-name header. The header written by SerializeBin
        /// has to be consumed by the caller beforehand. Nested tokens are read in the plain binary
        /// layout.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int objectKey = 0;
            // Counterpart of SerializeBin, using the same -1, -2 and hash key scheme.
            int count = br.ReadInt32();
            if (count == -1)
            {
                Tokens = null;
                return;
            }
            // Any previous list is replaced by a new one rather than cleared in place.
            Tokens = new clList<ConditionToken>();
            for (int i = 0; i < count; i++)
            {
                objectKey = br.ReadInt32();
                if (objectKey == -1)
                {
                    Tokens.Add(null);
                }
                else if (objectKey == -2)
                {
                    long staticId = br.ReadInt64();
                    if (staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId))
                    {
                        Tokens.Add((ConditionToken)ClassCreator.StaticObjects[staticId]);
                    }
                    else
                    {
                        Tokens.Add(null);
                    }
                }
                else if (br.ContainReadObject(objectKey))
                {
                    Tokens.Add((ConditionToken)br.GetReadObject(objectKey));
                }
                else
                {
                    // A new token is registered under its key before its body is read, so
                    // references to it inside that body resolve to the same object; an
                    // unrecognised type name adds null.
                    var token = ClassCreator.Create(br.ReadString()) as ConditionToken;
                    if (token != null)
                    {
                        br.AddToReadObject(objectKey, token);
                        token.DeserializeBin(br);
                    }
                    Tokens.Add(token);
                }
            }
        }

        public static TokenSystem DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                return DeserializeObject(br);
            }
        }

        public static TokenSystem DeserializeObject(GBufferReader br)
        {
            // A fresh instance is built first, so a hash is drawn and OnObjectCreated fires before
            // any data is read.
            var result = new TokenSystem();
            result.DeserializeBin(br);
            return result;
        }

        /// <summary>
        /// Starts at the field count, so the type-name header must already be consumed, as the
        /// static constructor's reader does. If any field read throws, the error is logged through
        /// Error.AddError and false is returned, while fields read before the failure stay applied.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool success = true;
            try
            {
                int fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                success = false;
                Error.AddError(ex.Message, "");
            }
            return success;
        }

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // The first key is tried, then the second as a fallback, and each miss is logged; if
            // neither key is known the reader jumps to the stored end position. When a handler
            // runs, the end position is read but not used, and the handler alone decides where
            // reading stops.
            string hashId = br.ReadString();
            string hashName = br.ReadString();
            int nextPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashId))
            {
                ReadField[hashId].Invoke(br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID TokenSystem." + hashName + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName].Invoke(br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName TokenSystem." + hashName + " not found. Goto next field.", "");
            br.Position = nextPosition;
        }

        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public static TokenSystem DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        public static TokenSystem DeserializeObjectVersionSafe(GBufferReader br)
        {
            var result = new TokenSystem();
            result.DeserializeBinVersionSafe(br);
            return result;
        }

        /// <summary>
        /// Adds one step to the progress maximum for each item Save writes: one each for the
        /// object's start and end, two for the list start and Count, one for the list end, one per
        /// null, static or repeated entry, and the nested token's own steps for each first-seen
        /// one. Example: a list holding one null counts 6.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Tokens != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Tokens.Count; i++)
                {
                    if (Tokens[i] != null)
                    {
                        // Static and repeated entries are detected with the same tests as Save:
                        // ConditionToken_ObjectID, and GetHashCode values recorded in pc.ObjSet.
                        if (Tokens[i].ConditionToken_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(Tokens[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Tokens[i].GetHashCode());
                            Tokens[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }

        public void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is computed before writing, so prg already holds it when it is passed to
            // the saver.
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The root is written with the class id as its field id, so Save emits the full
                // class header; the hash is GetHashCode cast to unsigned, so -1 becomes
                // 4294967295.
                Save(fs, "TokenSystem", "3D8120708308B0A3", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            // The whole output is built in memory and written to disk in one call, whereas SaveStr
            // gives the file name to the saver.
            File.WriteAllBytes(fileName, data);
        }

        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "TokenSystem", "3D8120708308B0A3", ((uint)GetHashCode()).ToString(), "");
            }
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID writes the full header with field type and class id; nested tokens
            // are saved with an empty objID and get the short header of name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    FieldType = "Class",
                    ClassID = "3D8120708308B0A3",
                    FieldID = objID,
                    KeyValue = key,
                    Hash = objHash,
                });
            }
            else
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName,
                    KeyValue = key,
                    Hash = objHash,
                });
            }
            // A null list writes no Tokens block at all, and Load then leaves Tokens as it was.
            if (Tokens != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "Tokens",
                    FieldID = "058120796708B4D3",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "757FCF3FAF060D8A",
                    Hash = ((uint)Tokens.GetHashCode()).ToString(),
                });
                fs.Write(new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = Tokens.Count.ToString(),
                });
                for (int i = 0; i < Tokens.Count; i++)
                {
                    string itemName = "Tokens[" + i + "]";
                    if (Tokens[i] != null)
                    {
                        // For each entry: a static id writes only that id; a first-seen hash
                        // writes the full token and records it in fs.ObjSet; a repeated hash
                        // writes only the hash, which Load resolves; null writes the value "null".
                        if (Tokens[i].ConditionToken_ObjectID != 0L)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = itemName,
                                StaticID = Tokens[i].ConditionToken_ObjectID.ToString(),
                            });
                        }
                        else if (!fs.ObjSet.Contains(Tokens[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Tokens[i].GetHashCode());
                            Tokens[i].Save(fs, itemName, "", ((uint)Tokens[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = itemName,
                                Hash = ((uint)Tokens[i].GetHashCode()).ToString(),
                            });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = itemName,
                            Value = "null",
                        });
                    }
                }
                fs.Write(new FSItem('E')
                {
                    Name = "Tokens",
                    FieldID = "058120796708B4D3",
                });
            }
            fs.Write(new FSItem('E')
            {
                Name = objName,
                FieldID = objID,
            });
        }

        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var loader = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(loader);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var loader = new FileStringLoader(fileName, prg))
                {
                    Load(loader);
                }
            }
        }

        public void Load(FileStringLoader sr)
        {
            // Reads items until the first 'E' at this level, which ends the object; items whose
            // FieldID does not match Tokens, including the object's own opening item, are passed
            // over.
            while (!sr.EndFile)
            {
                var item = sr.Read();
                if (item.Mode == 'E')
                {
                    return;
                }
                if (item.FieldID == "058120796708B4D3")
                {
                    var current = item;
                    if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "757FCF3FAF060D8A")
                    {
                        current = sr.Read();
                        int count;
                        int.TryParse(current.Value, out count);
                        // The list is pre-sized with count nulls so entries are filled by index; a
                        // Count that fails to parse gives an empty list. Entries that resolve to
                        // nothing stay null.
                        Tokens = new clList<ConditionToken>(new ConditionToken[count]);
                        for (int i = 0; i < count; i++)
                        {
                            current = sr.Read();
                            // Reaching the list's end item early stops the loop and leaves the
                            // remaining slots null.
                            if (current.Mode == 'E' && current.FieldID == "058120796708B4D3")
                            {
                                break;
                            }
                            long staticId = 0L;
                            uint hash = 0u;
                            ConditionToken token = null;
                            if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0")
                            {
                                long.TryParse(current.StaticID, out staticId);
                            }
                            // A registered static id is used first; otherwise the hash is used to
                            // reuse a token this loader has already built.
                            if (staticId != 0L && ClassCreator.StaticObjects.ContainsKey(staticId))
                            {
                                token = (ConditionToken)ClassCreator.StaticObjects[staticId];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0")
                                {
                                    uint.TryParse(current.Hash, out hash);
                                }
                                if (hash != 0u && sr.Exists(hash))
                                {
                                    token = (ConditionToken)sr.Objects[hash];
                                }
                                else if (current.Mode != 'P')
                                {
                                    // A non-'P' item opens a nested token body, and the token is
                                    // registered under its hash before loading so later entries
                                    // carrying only that hash resolve to it. A 'P' item with an
                                    // unknown hash, or the "null" item, leaves the slot null.
                                    token = new ConditionToken();
                                    if (hash != 0u)
                                    {
                                        sr.Objects[hash] = token;
                                    }
                                    token.Load(sr);
                                }
                            }
                            Tokens[i] = token;
                        }
                    }
                    // If the loop used up its full count, the list's end item is still ahead, so
                    // items are read up to it; this also skips a Tokens block whose list type or
                    // class id did not match.
                    if (current.Mode != 'E' || current.FieldID != "058120796708B4D3")
                    {
                        do
                        {
                            current = sr.Read();
                            if (current.Mode == 'E' && current.FieldID == "058120796708B4D3")
                            {
                                break;
                            }
                        } while (!sr.EndFile);
                    }
                }
            }
        }

        public void LoadMod(string data)
        {
            using (var reader = new GStringReader(data))
            {
                // Acts only on a root object named TokenSystem that has at least one field; the
                // root is freed in the finally block whether or not loading throws.
                if (reader.RootObject != null)
                {
                    var item = reader.RootObject.ReadObject("TokenSystem");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            LoadMod(item);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            // Only entries with a non-zero StaticObjectID are used. A token already in the list
            // with that static id is updated in place; otherwise, when sr reports a Tokens entry,
            // a new token is loaded from the entry, appended, and registered under the id in both
            // ClassCreator.StaticObjects and AllStaticObjects.
            var tokensItem = sr.ReadObject("Tokens");
            if (tokensItem != null)
            {
                foreach (var field in tokensItem.Fields)
                {
                    long staticId = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticId = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticId != 0L)
                    {
                        ConditionToken found = null;
                        foreach (var token in Tokens)
                        {
                            if (token.Static_ObjectID == staticId)
                            {
                                found = token;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("Tokens"))
                        {
                            found = new ConditionToken();
                            found.LoadMod(field.Value);
                            Tokens.Add(found);
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                // The id is assigned after LoadMod, and the entry's StaticObjectID
                                // is the key used in both registrations, replacing anything stored
                                // there before.
                                found.ConditionToken_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[found.ConditionToken_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.ConditionToken_ObjectID] = found;
                            }
                        }
                    }
                }
            }
        }

        public void InitMod(string data)
        {
            using (var reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    var item = reader.RootObject.ReadObject("TokenSystem");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            InitMod(item);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same matching as LoadMod(ReadItem), but only tokens already in the list are
        /// touched; unmatched entries are ignored, and nothing is added or registered.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            var tokensItem = sr.ReadObject("Tokens");
            if (tokensItem != null)
            {
                foreach (var field in tokensItem.Fields)
                {
                    long staticId = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticId = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticId != 0L)
                    {
                        ConditionToken found = null;
                        foreach (var token in Tokens)
                        {
                            if (token.Static_ObjectID == staticId)
                            {
                                found = token;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }
        }

        public string Serialize(string tag_name)
        {
            // An empty tag name falls back to TokenSystem here, in the writer overload, and in
            // Deserialize.
            if (tag_name == "")
            {
                tag_name = "TokenSystem";
            }
            using (var sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "TokenSystem";
            }
            if (sw == null)
            {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            // Deserialize checks this class id constant and skips reading the fields when it
            // differs.
            sw.WriteField("ClassID", 4431859175916089507L);
            if (Tokens != null)
            {
                sw.WriteObject("Tokens");
                sw.WriteField("Count", Tokens.Count);
                for (int i = 0; i < Tokens.Count; i++)
                {
                    // Null entries write nothing; Deserialize leaves their slots null because it
                    // pre-sizes the list from Count.
                    if (Tokens[i] != null)
                    {
                        if (Tokens[i].ConditionToken_ObjectID != 0L)
                        {
                            sw.WriteField("Tokens[" + i + "].ObjectID", Tokens[i].ConditionToken_ObjectID);
                        }
                        else
                        {
                            // The hash field is written for every non-static entry, but the body
                            // only the first time that hash appears in this writer's ObjSet;
                            // Deserialize reuses the first instance for the rest.
                            sw.WriteField("Tokens[" + i + "].Hash", Tokens[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Tokens[i].GetHashCode()))
                            {
                                Tokens[i].Serialize(sw, "Tokens[" + i + "]");
                                sw.ObjSet.Add(Tokens[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Tokens");
            }
            sw.WriteEndObject(tag_name);
        }

        public static TokenSystem Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
            {
                tag_name = "TokenSystem";
            }
            using (var reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    var item = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        // Returns null when the tag is missing or has no fields; a wrong ClassID
                        // instead returns a new object with an empty list.
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            var result = new TokenSystem();
                            if (item.ReadInt64("ClassID") == 4431859175916089507L)
                            {
                                result.Deserialize(item, isStatic);
                            }
                            return result;
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // The list is reset first, so even a null item leaves an empty, non-null list.
            Tokens = new clList<ConditionToken>();
            if (sr == null) return;
            int hash = 0;
            long objectId = 0L;
            // Static registration happens only when isStatic is set, and an id already in
            // AllStaticObjects keeps its earlier object.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                TokenSystem_ObjectID = sr.ReadInt64("StaticObjectID");
                if (TokenSystem_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(TokenSystem_ObjectID))
                {
                    ClassCreator.AllStaticObjects[TokenSystem_ObjectID] = this;
                }
            }
            var tokensItem = sr.ReadObject("Tokens");
            if (tokensItem != null)
            {
                int count = tokensItem.ReadInt32("Count");
                Tokens = new clList<ConditionToken>(new ConditionToken[count]);
                for (int i = 0; i < count; i++)
                {
                    string itemName = "Tokens[" + i + "]";
                    // An entry with an ObjectID field resolves only through
                    // ClassCreator.StaticObjects and stays null if that id is not registered.
                    if (tokensItem.Exists(itemName + ".ObjectID"))
                    {
                        objectId = tokensItem.ReadInt64(itemName + ".ObjectID");
                        if (objectId != 0L && ClassCreator.StaticObjects.ContainsKey(objectId))
                        {
                            Tokens[i] = (ConditionToken)ClassCreator.StaticObjects[objectId];
                        }
                    }
                    else if (tokensItem.Exists(itemName) || tokensItem.Exists(itemName + ".Hash"))
                    {
                        // A hash the shared string reader already knows returns that instance;
                        // otherwise a new token reads its body and is stored under the hash
                        // afterwards. Entries with neither field stay null; for example, Count 3
                        // with only entries 0 and 2 present leaves index 1 null.
                        hash = tokensItem.ReadInt32(itemName + ".Hash");
                        if (hash != 0 && tokensItem.StringReader.Exists(hash))
                        {
                            Tokens[i] = (ConditionToken)tokensItem.StringReader.Objects[hash];
                        }
                        else
                        {
                            Tokens[i] = new ConditionToken();
                            var tokenItem = tokensItem.ReadObject(itemName);
                            Tokens[i].Deserialize(tokenItem, isStatic);
                            if (hash != 0)
                            {
                                tokensItem.StringReader.Objects[hash] = Tokens[i];
                            }
                        }
                    }
                }
            }
        }
    }
}
