/*
 * TokenGroup is a condition token that holds child tokens, rules, states, integer parameters and
 * tag IDs, and it persists itself in five parallel formats. These are a pack list of dictionaries,
 * a fixed-order binary stream, a self-describing version-tolerant binary stream, an FSItem
 * line-item file and a tagged text form read through ReadItem. In every format a registered static
 * element is written as a reference to its static ID, and any other nested object is written in
 * full once per writer, with later occurrences written as a hash or index. Each reader keeps a
 * matching cache, so data must be read back with the reader that pairs with the writer.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;

namespace LogicEngine
{
    /// <summary>
    /// Of the persisted data, only Tokens is declared in this class. OnlyEncounter, Params,
    /// Invisible, HasDiscovery, Rules, States, ID, Name_TagID and Description_TagID are inherited.
    /// Every format below lists all ten, so adding or renaming one means changing each writer and
    /// its reader together.
    /// </summary>
    [Serializable]
    public class TokenGroup : ConditionTokenType, IPackable, IClonable
    {
        /// <summary>
        /// Hook that the parameterless constructor calls with each new instance, when a subscriber
        /// exists. That includes instances built by UnPack, DeserializeObject,
        /// DeserializeObjectVersionSafe and the text Deserialize. The copy constructor does not
        /// chain to that constructor, so clones are not reported here.
        /// </summary>
        public static Action<TokenGroup> OnObjectCreated;

        /// <summary>
        /// Pack_Num and Pack_ID remember the last Pack run that reached this object. Pack_ID holds
        /// that run's ID and Pack_Num the index the object received in that run's list. A second
        /// visit in the same run therefore returns "TokenGroup#&lt;Pack_Num&gt;" instead of adding
        /// a duplicate entry.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Pack compares this with the packID it is given. A different run ID makes the object pack
        /// itself again and overwrite Pack_Num.
        /// </summary>
        public long Pack_ID;

        /// <summary>
        /// Nonzero only for a group that acts as a shared static object. Static_ObjectID exposes
        /// it, and Pack returns a reference by this ID instead of the fields when the ID is
        /// registered in ClassCreator.StaticObjects. The text Deserialize sets it from
        /// "StaticObjectID" when isStatic is true.
        /// </summary>
        public long TokenGroup_ObjectID;

        /// <summary>
        /// Signature of one ReadField entry. It reads a single field's payload from the reader into
        /// the target object and leaves the reader just past that payload.
        /// </summary>
        private delegate void DReadTokenGroupField(GBufferReader br, TokenGroup obj);
        /// <summary>
        /// Field readers for the version-tolerant format, keyed by strings built with
        /// Utils.GetHash. Each field is registered under two keys: one from a numeric pair and one
        /// from the field's name and type. DeserializeFieldVersionSafe can therefore fall back to
        /// the name key when the first key is unknown. The static constructor fills the table once;
        /// instances only read it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string,DReadTokenGroupField> ReadField;

        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Routes the base type's static-ID accessor to this class's own TokenGroup_ObjectID. Code
        /// holding a ConditionTokenType reference then sees the group's static identity.
        /// </summary>
        public override long Static_ObjectID { get { return TokenGroup_ObjectID; } }

        /// <summary>
        /// Registers a reader for each of the ten fields that SerializeBinVersionSafe writes. A key
        /// must be built with exactly the same Utils.GetHash arguments as the writer uses.
        /// Otherwise the field falls through to the name lookup, and if that also fails it is
        /// skipped.
        /// </summary>
        static TokenGroup()
        {
            ReadField = new System.Collections.Generic.Dictionary<string,DReadTokenGroupField>();
            // The chained assignment stores one lambda under both keys, so either header resolves
            // to the same reader.
            ReadField[Utils.GetHash("OnlyEncounter", "bool")] = ReadField[Utils.GetHash(3279960049216526631L, 3)] = (GBufferReader br, TokenGroup obj) => { obj.OnlyEncounter = br.ReadBool(); };
            ReadField[Utils.GetHash("Params", "List<int>")] = ReadField[Utils.GetHash(5149305752422272857L, 1)] = (GBufferReader br, TokenGroup obj) =>
            {
                // A list starts with an Int32 count, and -1 encodes a null list. A null Params
                // therefore comes back null, while a count of 0 gives an empty list.
                int count_Params = 0;
                count_Params = br.ReadInt32();
                if (count_Params == -1)
                    obj.Params = null;
                else
                {
                    obj.Params = new System.Collections.Generic.List<int>();
                    for (int i = 0; i < count_Params; i++)
                    {
                        obj.Params.Add(br.ReadInt32());
                    }
                }
            };
            ReadField[Utils.GetHash("Invisible", "bool")] = ReadField[Utils.GetHash(3998414670502441582L, 3)] = (GBufferReader br, TokenGroup obj) => { obj.Invisible = br.ReadBool(); };
            ReadField[Utils.GetHash("HasDiscovery", "bool")] = ReadField[Utils.GetHash(6883867754672271054L, 3)] = (GBufferReader br, TokenGroup obj) => { obj.HasDiscovery = br.ReadBool(); };
            // Each Rules element starts with an Int32 tag. The tag is -1 for a null slot, or -2
            // followed by an Int64 static ID, or otherwise the element's hash ID. If that hash was
            // already read by this reader, the cached object is reused. If not, a class name
            // follows, the object is created from that name, cached, and read in version-tolerant
            // form.
            ReadField[Utils.GetHash("Rules", "List<TokenRule>")] = ReadField[Utils.GetHash(2845328732032552277L, 8033466432648357892L)] = (GBufferReader br, TokenGroup obj) =>
            {
                int hashID_Rules = 0;
                int count_Rules = 0;
                count_Rules = br.ReadInt32();
                if (count_Rules == -1)
                    obj.Rules = null;
                else
                {
                    obj.Rules = new System.Collections.Generic.List<TokenRule>();
                    for (int i = 0; i < count_Rules; i++)
                    {
                        hashID_Rules = br.ReadInt32();
                        if (hashID_Rules == -1)
                            obj.Rules.Add(null);
                        else if (hashID_Rules == -2)
                        {
                            long staticID_Rules = br.ReadInt64();
                            // A static ID of 0, or one not registered in
                            // ClassCreator.StaticObjects, gives a null slot instead of an error.
                            // The list length still equals the written count.
                            if (staticID_Rules != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_Rules))
                                obj.Rules.Add((TokenRule)ClassCreator.StaticObjects[staticID_Rules]);
                            else obj.Rules.Add(null);
                        }
                        else if (br.ContainReadObject(hashID_Rules))
                            obj.Rules.Add((TokenRule)br.GetReadObject(hashID_Rules));
                        else
                        {
                            // ClassCreator.Create picks the concrete class from the written name,
                            // so a subclass of TokenRule comes back with its own type. If the
                            // created object is not a TokenRule, the slot receives null and
                            // nothing more is read for it.
                            TokenRule new_Rules = ClassCreator.Create(br.ReadString()) as TokenRule;
                            if (new_Rules != null)
                            {
                                // The object is cached under its hash before its fields are read.
                                // A nested reference back to the same hash then resolves to this
                                // instance instead of starting another copy.
                                br.AddToReadObject(hashID_Rules, new_Rules);
                                new_Rules.DeserializeBinVersionSafe(br);
                            }
                            obj.Rules.Add(new_Rules);
                        }
                    }
                }
            };
            // States uses the same element encoding as Rules: -1 for null, -2 with a static ID, a
            // cached hash, or a class name followed by the object's version-tolerant data.
            ReadField[Utils.GetHash("States", "List<StringValue>")] = ReadField[Utils.GetHash(1129596355111790910L, 6806624919212973961L)] = (GBufferReader br, TokenGroup obj) =>
            {
                int hashID_States = 0;
                int count_States = 0;
                count_States = br.ReadInt32();
                if (count_States == -1)
                    obj.States = null;
                else
                {
                    // A fresh list replaces any existing States, so the previous contents are
                    // dropped rather than merged.
                    obj.States = new System.Collections.Generic.List<StringValue>();
                    for (int i = 0; i < count_States; i++)
                    {
                        hashID_States = br.ReadInt32();
                        if (hashID_States == -1)
                            obj.States.Add(null);
                        else if (hashID_States == -2)
                        {
                            long staticID_States = br.ReadInt64();
                            if (staticID_States != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_States))
                                obj.States.Add((StringValue)ClassCreator.StaticObjects[staticID_States]);
                            else obj.States.Add(null);
                        }
                        else if (br.ContainReadObject(hashID_States))
                            obj.States.Add((StringValue)br.GetReadObject(hashID_States));
                        else
                        {
                            StringValue new_States = ClassCreator.Create(br.ReadString()) as StringValue;
                            if (new_States != null)
                            {
                                br.AddToReadObject(hashID_States, new_States);
                                new_States.DeserializeBinVersionSafe(br);
                            }
                            obj.States.Add(new_States);
                        }
                    }
                }
            };
            // Scalar fields are plain values. The block named "Name" fills Name_TagID and the
            // block named "Description" fills Description_TagID, so the stored values are tag IDs,
            // not text.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8)] = (GBufferReader br, TokenGroup obj) => { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8)] = (GBufferReader br, TokenGroup obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8)] = (GBufferReader br, TokenGroup obj) => { obj.Description_TagID = br.ReadInt64(); };
            // Tokens uses the same encoding as Rules. Because Create uses the written class name,
            // a child token can itself be a TokenGroup, and it is read through that class's own
            // reader.
            ReadField[Utils.GetHash("Tokens", "List<ConditionTokenType>")] = ReadField[Utils.GetHash(1023550827622649390L , 6304981671079182696L)] = (GBufferReader br, TokenGroup obj) =>
            {
                int hashID_Tokens = 0;
                int count_Tokens = 0;
                count_Tokens = br.ReadInt32();
                if (count_Tokens == -1)
                    obj.Tokens = null;
                else
                {
                    obj.Tokens = new System.Collections.Generic.List<ConditionTokenType>();
                    for (int i = 0; i < count_Tokens; i++)
                    {
                        hashID_Tokens = br.ReadInt32();
                        if (hashID_Tokens == -1)
                            obj.Tokens.Add(null);
                        else if (hashID_Tokens == -2)
                        {
                            long staticID_Tokens = br.ReadInt64();
                            if (staticID_Tokens != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_Tokens))
                                obj.Tokens.Add((ConditionTokenType)ClassCreator.StaticObjects[staticID_Tokens]);
                            else obj.Tokens.Add(null);
                        }
                        else if (br.ContainReadObject(hashID_Tokens))
                            obj.Tokens.Add((ConditionTokenType)br.GetReadObject(hashID_Tokens));
                        else
                        {
                            ConditionTokenType new_Tokens = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                            if (new_Tokens != null)
                            {
                                br.AddToReadObject(hashID_Tokens, new_Tokens);
                                // A nested group read here runs its own DeserializeBinVersionSafe
                                // on the same reader. Its field count and blocks follow directly,
                                // and the shared hash cache spans parent and child.
                                new_Tokens.DeserializeBinVersionSafe(br);
                            }
                            obj.Tokens.Add(new_Tokens);
                        }
                    }
                }
            };

        }

        /// <summary>
        /// Starts as an empty list, so a freshly built group can be iterated at once. The binary
        /// readers can still set it to null when the stream holds -1.
        /// </summary>
        public System.Collections.Generic.List<ConditionTokenType> Tokens = new System.Collections.Generic.List<ConditionTokenType>();
        
        /// <summary>
        /// The only work done beyond the field initializers is raising OnObjectCreated with the new
        /// instance.
        /// </summary>
        public TokenGroup() 
        { 
        
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

                
        /// <summary>
        /// Always passes false to the base, so a deep request is not forwarded from this override.
        /// The ability list below passes goInDeep through unchanged.
        /// </summary>
        public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) { base.GetFieldList(list, false);  }

        public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false) { base.GetAbilityFieldList(list, goInDeep);  }

        ~TokenGroup() { }


        /// <summary>
        /// Copies field by field, and the four lists are assigned by reference. Afterwards both
        /// groups share the same Params, Rules, States and Tokens list objects, so a change through
        /// either is seen by both. ID is copied as well, while Name_TagID and Description_TagID
        /// keep their previous values.
        /// </summary>
        public void CopyFrom(TokenGroup obj)
        {
            if (obj == null) return;
            OnlyEncounter = obj.OnlyEncounter;
            Params = obj.Params;
            Invisible = obj.Invisible;
            HasDiscovery = obj.HasDiscovery;
            Rules = obj.Rules;
            States = obj.States;
            ID = obj.ID;
            Tokens = obj.Tokens;
        }

        /// <summary>
        /// Builds a copy with new list objects. Params values are copied, and a non-static rule is
        /// copied through the TokenRule copy constructor. The new States and Tokens lists refer to
        /// the same element objects as the source. An element registered under its Static_ObjectID
        /// in ClassCreator.StaticObjects is always shared. A null source leaves the defaults,
        /// including an empty Tokens list.
        /// </summary>
        public TokenGroup (TokenGroup obj)
        {
            if (obj == null) return;
            this.OnlyEncounter = obj.OnlyEncounter;

            if (obj.Params != null)
            {
                this.Params = new System.Collections.Generic.List<int>();
                for (int i = 0; i < obj.Params.Count; i++)
                {
                    this.Params.Add(obj.Params[i]);
                }
            }
            else this.Params = null;

            this.Invisible = obj.Invisible;

            this.HasDiscovery = obj.HasDiscovery;

            // A null Rules list stays null in the copy; a null element keeps its position as a
            // null slot.
            if (obj.Rules != null)
            {
                this.Rules = new System.Collections.Generic.List<TokenRule>();
                for (int i = 0; i < obj.Rules.Count; i++)
                {
                    if (obj.Rules[i] != null)
                    {
                        // A rule registered under its static ID is shared by reference. Any other
                        // rule is copied, so editing the copy's rules leaves the source's rules
                        // unchanged.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Rules[i].Static_ObjectID)) this.Rules.Add((TokenRule)obj.Rules[i]);
                        else this.Rules.Add(new TokenRule(obj.Rules[i]));
                    }
                    else this.Rules.Add(null);
                }
            }
            else this.Rules = null;

            if (obj.States != null)
            {
                this.States = new System.Collections.Generic.List<StringValue>();
                for (int i = 0; i < obj.States.Count; i++)
                {
                    if (obj.States[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.States[i].Static_ObjectID)) this.States.Add((StringValue)obj.States[i]);
                        else this.States.Add(obj.States[i]);
                    }
                    else this.States.Add(null);
                }
            }
            else this.States = null;

            // ID is not copied: each clone receives a new value from Uin.NewUIN, while Name_TagID
            // and Description_TagID are carried over.
            this.ID = Uin.NewUIN;

            this.Name_TagID = obj.Name_TagID;

            this.Description_TagID = obj.Description_TagID;

            if (obj.Tokens != null)
            {
                this.Tokens = new System.Collections.Generic.List<ConditionTokenType>();
                for (int i = 0; i < obj.Tokens.Count; i++)
                {
                    if (obj.Tokens[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Tokens[i].Static_ObjectID)) this.Tokens.Add((ConditionTokenType)obj.Tokens[i]);
                        else this.Tokens.Add(obj.Tokens[i]);
                    }
                    else this.Tokens.Add(null);
                }
            }
            else this.Tokens = null;
        }

        /// <summary>
        /// Empties the Tokens list in place before the base clear. A list shared through CopyFrom
        /// is emptied for the other holder too.
        /// </summary>
        public override void Clear()
        {
            if (Tokens != null) Tokens.Clear();
            base.Clear();
        }

        /// <summary>
        /// All three clone entry points go through the copy constructor. Each clone therefore gets
        /// a new ID and the list sharing described there.
        /// </summary>
        public TokenGroup Clone()
        {
            return new TokenGroup(this);
        }

        public object CloneObject()
        {
            return new TokenGroup(this);
        }

        public ConditionTokenType CloneParent()
        {
            return new TokenGroup (this);
        }

        /// <summary>
        /// Starts a pack run whose ID is the current DateTime.Now tick count. A new run ID makes
        /// every object pack itself again instead of reusing Pack_Num from an earlier run. Returns
        /// the flat list that holds this group and everything reachable from it.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Flattens the object graph into packList and returns a reference string "ClassName#N". A
        /// registered static object returns "ClassName#&lt;staticID&gt;" and adds no entry, and an
        /// object already packed in this run returns its stored index. Otherwise a new dictionary
        /// is appended and filled. For example, a group first packed at index 4 returns
        /// "TokenGroup#4", and a later visit in the same run returns the same string.
        /// </summary>
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            String className = this.GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return className + "#" + Static_ObjectID.ToString();
            }
            // Checked before anything is added, so a group that appears in several lists, or that
            // contains itself, gets a single dictionary per run.
            if (Pack_ID == packID) return className + "#" + (Pack_Num);
            Dictionary<string, object> pack_obj = new Dictionary<string, object>();
            // Global.AddItem's result becomes this object's index. It is recorded before any child
            // is packed, so a child that refers back to this group during the same run receives
            // this index.
            int new_item = Global.AddItem(packList, pack_obj);
            Pack_ID = packID;
            Pack_Num = new_item;
            pack_obj["Pack_Num"] = new_item;

            // OnlyEncounter and Invisible are stored only when true, and UnPack leaves them at
            // their default when the key is absent. HasDiscovery is always stored.
            if (OnlyEncounter != false)
            {
                pack_obj["OnlyEncounter"] = OnlyEncounter;
            }
            if (Params != null)
            {
                // Values are copied into a List<object>, which is the list type UnPack casts to
                // when it reads them back.
                List<object> pack_Params = new List<object>();
                foreach (int key_Params in Params)
                {
                    pack_Params.Add(key_Params);
                }
                pack_obj["Params"] = pack_Params;
            }
            if (Invisible != false)
            {
                pack_obj["Invisible"] = Invisible;
            }
            pack_obj["HasDiscovery"] = HasDiscovery;
            if (Rules != null)
            {
                List<object> pack_Rules = new List<object>();
                foreach (TokenRule key_Rules in Rules)
                {
                    // Each rule is replaced by the reference string its own Pack returns. The
                    // dictionary holds links into packList, not nested dictionaries.
                    pack_Rules.Add(key_Rules.Pack(packList, packID));
                }
                pack_obj["Rules"] = pack_Rules;
            }
            if (States != null)
            {
                List<object> pack_States = new List<object>();
                foreach (StringValue key_States in States)
                {
                    pack_States.Add(key_States.Pack(packList, packID));
                }
                pack_obj["States"] = pack_States;
            }
            // ID is stored as a decimal string, and UnPack converts it back with Convert.ToInt64.
            pack_obj["ID"] = ID.ToString();
            // Whether the entry is written depends on the Name and Description properties, but the
            // stored value is the tag ID.
            if (Name != null)
            {
                pack_obj["Name"] = Name_TagID.ToString();
            }
            if (Description != null)
            {
                pack_obj["Description"] = Description_TagID.ToString();
            }
            if (Tokens != null)
            {
                List<object> pack_Tokens = new List<object>();
                foreach (ConditionTokenType key_Tokens in Tokens)
                {
                    // Child tokens are packed into the same list under the same run ID, so a token
                    // shared with another group is stored once.
                    pack_Tokens.Add(key_Tokens.Pack(packList, packID));
                }
                pack_obj["Tokens"] = pack_Tokens;
            }

            return className + "#" + new_item;
        }

        /// <summary>
        /// Treats entry 0 of the list as the root group and unpacks from there with a new cache.
        /// Returns null for a null or empty list or a null first entry.
        /// </summary>
        public static TokenGroup UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                System.Collections.Generic.Dictionary<int, object> objList = new System.Collections.Generic.Dictionary<int, object>();
                object res = UnPack(packList, 0, objList);

                 return (TokenGroup)res;
            }
            return null;
        }

        /// <summary>
        /// id selects the source. A value with any bit set above the low 32 is a static object ID,
        /// looked up in ClassCreator.StaticObjects, with null if absent. Otherwise the low 32 bits
        /// index packList. For example, 3 reads packList[3], while 4294967301 (bit 32 set) is
        /// looked up as a static ID. objList caches built objects by index, so shared and cyclic
        /// links resolve to one instance.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList)
        {

            if (id >> 32 != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else return null;
            }

            // The upper 32 bits are zero here, so the cast keeps the whole value.
            int lid = (int)id;
            object res;
            if (objList.TryGetValue(lid, out res))
            {
                return res;
            }

            // An index at or beyond the end of packList gives null.
            if (lid < packList.Count)
            {
                Dictionary<string, object> packObj = packList[lid];
                TokenGroup newObj = new TokenGroup();
                // The new group is cached before its fields are read, so a child linking back to
                // this index receives this instance.
                objList[lid] = newObj;

                // Pack_Num is restored but Pack_ID is not, so the next Pack run still packs this
                // object afresh.
                if (packObj.TryGetValue("Pack_Num", out res))
                    newObj.Pack_Num = Convert.ToInt32(res);

                if (packObj.TryGetValue("OnlyEncounter", out res))
                    newObj.OnlyEncounter = Convert.ToBoolean(res);

                if (packObj.TryGetValue("Params", out res))
                {
                    // Values arrive as boxed objects and are converted with Convert.ToInt32. A
                    // numeric string is accepted as well as an integer.
                    List<object> list_Params = (List<object>)res;
                    newObj.Params = new List<int>(list_Params.Count);
                    foreach (object val_Params in list_Params)
                        newObj.Params.Add(Convert.ToInt32(val_Params));
                }

                if (packObj.TryGetValue("Invisible", out res))
                    newObj.Invisible = Convert.ToBoolean(res);

                if (packObj.TryGetValue("HasDiscovery", out res))
                    newObj.HasDiscovery = Convert.ToBoolean(res);

                if (packObj.TryGetValue("Rules", out res))
                {
                    List<object> list_Rules = (List<object>)res;
                    newObj.Rules = new List<TokenRule>(list_Rules.Count);
                    foreach (object val_Rules in list_Rules)
                        newObj.Rules.Add((TokenRule)ClassCreator.UnPack(val_Rules, packList, objList));
                }

                if (packObj.TryGetValue("States", out res))
                {
                    List<object> list_States = (List<object>)res;
                    newObj.States = new List<StringValue>(list_States.Count);
                    foreach (object val_States in list_States)
                        newObj.States.Add((StringValue)ClassCreator.UnPack(val_States, packList, objList));
                }

                // The string written by Pack is parsed back into a long. A missing key leaves the
                // ID produced by the parameterless constructor.
                if (packObj.TryGetValue("ID", out res))
                    newObj.ID = Convert.ToInt64(res);

                if (packObj.TryGetValue("Name", out res))
                    newObj.Name_TagID = Convert.ToInt64(res);

                if (packObj.TryGetValue("Description", out res))
                    newObj.Description_TagID = Convert.ToInt64(res);

                if (packObj.TryGetValue("Tokens", out res))
                {
                    List<object> list_Tokens = (List<object>)res;
                    newObj.Tokens = new List<ConditionTokenType>(list_Tokens.Count);
                    // Tokens resolve like Rules, so a child group built earlier in this unpack is
                    // reused rather than rebuilt.
                    foreach (object val_Tokens in list_Tokens)
                        newObj.Tokens.Add((ConditionTokenType)ClassCreator.UnPack(val_Tokens, packList, objList));
                }
                return newObj;
            }
            return null;
        }


        /// <summary>
        /// записывает объект в бинарный файл
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            // Writes the fixed-order form uncompressed. The Zip variant below writes the same
            // bytes passed through Utils.CompressData, so each file must be read by the matching
            // loader.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// записывает объект в бинарный файл
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            // Compression covers the whole serialized buffer, so DeserializeFromBinFileZip must
            // decompress it before any field can be read.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// сериализует объект в массив байт
        /// </summary>
        public override byte[] SerializeBin()
        {
            // A fresh writer means a fresh record of saved hashes, so every nested object is
            // written in full the first time this call reaches it.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // This method returns raw bytes and SerializeBinZip returns compressed ones;
                // DeserializeBin(byte[]) does not decompress, so its input must come from
                // SerializeBin.
                return bw.ToArray();
            }
        }

        /// <summary>
        /// сериализует объект в массив байт
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // The buffer is compressed only after the whole graph has been written;
                // DeserializeBinZip reverses this before reading.
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Сохраняет объект в GBufferWriter
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // classID
            bw.Write("TokenGroup");
            // After the class name, the fields follow in a fixed order with no names or end
            // positions. DeserializeBin reads them purely by position, so a change to the order or
            // encoding here needs the same change there.
            bw.Write(OnlyEncounter);
            // A null list is written as -1 and any other list as its count followed by the values.
            // A null list therefore stays distinct from an empty one.
            if (Params == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Params.Count);
                for (int i_Params = 0; i_Params < Params.Count; i_Params++)
                {
                    bw.Write(Params[i_Params]);
                }
            }

            // Invisible and HasDiscovery follow Params in this order, which DeserializeBin
            // assumes.
            bw.Write(Invisible);
            bw.Write(HasDiscovery);
            if (Rules == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Rules.Count);
                for (int i_Rules = 0; i_Rules < Rules.Count; i_Rules++)
                {
                    if (Rules[i_Rules] == null)
                        bw.Write(-1);
                    else
                    {
                        // A nonzero static ID writes -2 and the ID, without the object's fields.
                        // Any other rule writes its HashID, and its full data follows only the
                        // first time this writer sees that hash.
                        if (Rules[i_Rules].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Rules[i_Rules].Static_ObjectID);
                        }
                        else
                        {
                            int hashID_Rules = Rules[i_Rules].HashID;
                            bw.Write(hashID_Rules);
                            // The saved-hash record belongs to the writer and is passed down into
                            // nested calls. An element reached twice anywhere in the graph is
                            // written in full once, and afterwards only as its hash.
                            if (!bw.ContainSavedObject(hashID_Rules))
                            {
                                bw.AddToSaveObject(hashID_Rules);
                                // Nested items are written in the version-tolerant form here, as
                                // the readers of this form read them with DeserializeBinVersionSafe.
                                Rules[i_Rules].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
            // States follows Rules with the same element tags; a repeated string value is written
            // as its hash only.
            if (States == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(States.Count);
                for (int i_States = 0; i_States < States.Count; i_States++)
                {
                    if (States[i_States] == null)
                        bw.Write(-1);
                    else
                    {
                        if (States[i_States].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(States[i_States].Static_ObjectID);
                        }
                        else
                        {
                            int hashID_States = States[i_States].HashID;
                            bw.Write(hashID_States);
                            if (!bw.ContainSavedObject(hashID_States))
                            {
                                bw.AddToSaveObject(hashID_States);
                                States[i_States].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }

            // ID, Name_TagID and Description_TagID are written as raw longs, zero included,
            // between States and Tokens.
            bw.Write(ID);
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            // Tokens comes last, with the same element tags. Nested groups are written in their
            // version-tolerant form on this same writer.
            if (Tokens == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Tokens.Count);
                for (int i_Tokens = 0; i_Tokens < Tokens.Count; i_Tokens++)
                {
                    if (Tokens[i_Tokens] == null)
                        bw.Write(-1);
                    else
                    {
                        if (Tokens[i_Tokens].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Tokens[i_Tokens].Static_ObjectID);
                        }
                        else
                        {
                            int hashID_Tokens = Tokens[i_Tokens].HashID;
                            bw.Write(hashID_Tokens);
                            if (!bw.ContainSavedObject(hashID_Tokens))
                            {
                                bw.AddToSaveObject(hashID_Tokens);
                                Tokens[i_Tokens].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// записывает объект в бинарный файл
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // Writes the version-tolerant form uncompressed; the Zip variant compresses the same
            // bytes.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// записывает объект в бинарный файл
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// сериализует объект в массив байт
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            // Each call uses a new writer, so nested objects are deduplicated only within this one
            // output.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// сериализует объект в массив байт
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                // The Zip variant compresses the whole version-tolerant buffer, so the reader must
                // decompress it first.
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Сохраняет объект в GBufferWriter
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // classID
            bw.Write("TokenGroup");

            // total fields
            bw.Write(10);

            // The count written above must equal the number of blocks that follow, ten here. Each
            // block has an ID key, a name key, a placeholder Int32 that is later overwritten with
            // the position where the block ends, and the payload. The reader uses the keys to find
            // a ReadField entry and the end position to skip blocks it does not recognise.
            bw.Write(Utils.GetHash(3279960049216526631L, 3));

            bw.Write(Utils.GetHash("OnlyEncounter", "bool"));


            // Records where the placeholder goes. Writing the current position there only reserves
            // the space until the real end position is known.
            int lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            bw.Write(OnlyEncounter);

            // Despite its name, fieldLength holds the absolute end position of the block, not a
            // length. For example, if the placeholder was written at 120 and the payload ends at
            // 125, the writer seeks to 120, writes 125, then returns to 125.
            int fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            // Returning to the end position is needed before the next block. Without it the next
            // field would be written over this payload.
            bw.Position = fieldLength;

            // The Params block has the same layout, and its payload is the count (or -1) followed
            // by the values.
            bw.Write(Utils.GetHash(5149305752422272857L, 1));

            bw.Write(Utils.GetHash("Params", "List<int>"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            if (Params == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Params.Count);
                for (int i = 0; i < Params.Count; i++)
                {
                    bw.Write(Params[i]);
                }
            }

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            // The Invisible block: a single bool payload.
            bw.Write(Utils.GetHash(3998414670502441582L, 3));

            bw.Write(Utils.GetHash("Invisible", "bool"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            bw.Write(Invisible);

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            // The HasDiscovery block: a single bool payload, always written regardless of value.
            bw.Write(Utils.GetHash(6883867754672271054L, 3));

            bw.Write(Utils.GetHash("HasDiscovery", "bool"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            bw.Write(HasDiscovery);

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            // The Rules block. The end position is patched after all nested content, so a reader
            // that skips this block also skips every object written inside it.
            bw.Write(Utils.GetHash(2845328732032552277L, 8033466432648357892L));

            bw.Write(Utils.GetHash("Rules", "List<TokenRule>"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            if (Rules == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Rules.Count);
                for (int i = 0; i < Rules.Count; i++)
                {
                    if (Rules[i] == null)
                        bw.Write(-1);
                    else
                    {
                        // Element tags match the fixed-order writer: -1 for null, -2 with a static
                        // ID, otherwise the hash ID followed by the object on its first
                        // occurrence.
                        if (Rules[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Rules[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashID = Rules[i].HashID;
                            bw.Write(hashID);
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                Rules[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            // The States block, built like Rules.
            bw.Write(Utils.GetHash(1129596355111790910L, 6806624919212973961L));

            bw.Write(Utils.GetHash("States", "List<StringValue>"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            if (States == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(States.Count);
                for (int i = 0; i < States.Count; i++)
                {
                    if (States[i] == null)
                        bw.Write(-1);
                    else
                    {
                        if (States[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(States[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashID = States[i].HashID;
                            bw.Write(hashID);
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                States[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            // ID, Name and Description each get their own block holding one long. The block names
            // are "Name" and "Description", while the values written are the tag IDs.
            bw.Write(Utils.GetHash(3854986338613201393L, 8));

            bw.Write(Utils.GetHash("ID", "long"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            bw.Write(ID);

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            bw.Write(Utils.GetHash(8034326776488789977L, 8));

            bw.Write(Utils.GetHash("Name", "long"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            bw.Write(Name_TagID);

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            bw.Write(Utils.GetHash(1699941084605888104L, 8));

            bw.Write(Utils.GetHash("Description", "long"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

            bw.Write(Description_TagID);

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            bw.Position = fieldLength;

            // The Tokens block. A nested TokenGroup writes its own field count and blocks inside
            // this block's payload.
            bw.Write(Utils.GetHash(1023550827622649390L , 6304981671079182696L));

            bw.Write(Utils.GetHash("Tokens", "List<ConditionTokenType>"));


            lenghtPosition = bw.Position;

            bw.Write(lenghtPosition);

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
                        bw.Write(-1);
                    else
                    {
                        if (Tokens[i].Static_ObjectID != 0)
                        {
                            bw.Write(-2);
                            bw.Write(Tokens[i].Static_ObjectID);
                        }
                        else
                        {
                            int hashID = Tokens[i].HashID;
                            bw.Write(hashID);
                            if (!bw.ContainSavedObject(hashID))
                            {
                                bw.AddToSaveObject(hashID);
                                Tokens[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                }
            }

            fieldLength = bw.Position;

            bw.Position = lenghtPosition;

            bw.Write(fieldLength);

            // Leaves the writer after the last block, so a parent writer can continue with its
            // next field.
            bw.Position = fieldLength;
        }

        /// <summary>
        /// десериализует объект из файла, если файл существует
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            // A missing file leaves the object unchanged, without an error.
            if (File.Exists(fileName))
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// десериализует объект из файла, если файл существует
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            // The file is read whole, decompressed, then parsed in fixed order.
            if (File.Exists(fileName))
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            // The reader exists only for this call, so its hash cache does not carry over to later
            // reads.
            using (GBufferReader br = new GBufferReader(data))
                DeserializeBin(br);
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBin(br);
        }

        /// <summary>
        /// Reads the fields by position in the order SerializeBin writes them, starting with
        /// OnlyEncounter. Each list is rebuilt from scratch, and a count of -1 gives null.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int count_Params;
            int hashID_Rules;
            int count_Rules;
            int hashID_States;
            int count_States;
            int hashID_Tokens;
            int count_Tokens;
            OnlyEncounter = br.ReadBool();
            count_Params = br.ReadInt32();
            if (count_Params == -1)
                Params = null;
            else
            {
                Params = new System.Collections.Generic.List<int>();
                for (int i = 0; i < count_Params; i++)
                {
                    Params.Add(br.ReadInt32());
                }
            }
            Invisible = br.ReadBool();
            HasDiscovery = br.ReadBool();
            count_Rules = br.ReadInt32();
            if (count_Rules == -1)
                Rules = null;
            else
            {
                Rules = new System.Collections.Generic.List<TokenRule>();
                for (int i = 0; i < count_Rules; i++)
                {
                    // Element tags are handled as in the version-tolerant readers: -1 null, -2 a
                    // static ID, a hash already cached by this reader, or a class name followed by
                    // a new object.
                    hashID_Rules = br.ReadInt32();
                    if (hashID_Rules == -1)
                        Rules.Add(null);
                    else if (hashID_Rules == -2)
                    {
                        long staticID_Rules = br.ReadInt64();
                        if (staticID_Rules != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_Rules))
                            Rules.Add((TokenRule)ClassCreator.StaticObjects[staticID_Rules]);
                        else Rules.Add(null);
                    }
                    else if (br.ContainReadObject(hashID_Rules))
                        Rules.Add((TokenRule)br.GetReadObject(hashID_Rules));
                    else
                    {
                        // Create consumes the class name that the nested object's writer put
                        // first, and the object is cached before its fields are read.
                        TokenRule new_Rules = ClassCreator.Create(br.ReadString()) as TokenRule;
                        if (new_Rules != null)
                        {
                            br.AddToReadObject(hashID_Rules, new_Rules);
                            new_Rules.DeserializeBinVersionSafe(br);
                        }
                        Rules.Add(new_Rules);
                    }
                }
            }
            count_States = br.ReadInt32();
            if (count_States == -1)
                States = null;
            else
            {
                // States is rebuilt the same way; an unregistered static ID leaves a null slot.
                States = new System.Collections.Generic.List<StringValue>();
                for (int i = 0; i < count_States; i++)
                {
                    hashID_States = br.ReadInt32();
                    if (hashID_States == -1)
                        States.Add(null);
                    else if (hashID_States == -2)
                    {
                        long staticID_States = br.ReadInt64();
                        if (staticID_States != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_States))
                            States.Add((StringValue)ClassCreator.StaticObjects[staticID_States]);
                        else States.Add(null);
                    }
                    else if (br.ContainReadObject(hashID_States))
                        States.Add((StringValue)br.GetReadObject(hashID_States));
                    else
                    {
                        StringValue new_States = ClassCreator.Create(br.ReadString()) as StringValue;
                        if (new_States != null)
                        {
                            br.AddToReadObject(hashID_States, new_States);
                            new_States.DeserializeBinVersionSafe(br);
                        }
                        States.Add(new_States);
                    }
                }
            }
             // The three longs sit between States and Tokens, matching the writer's order.
             ID = br.ReadInt64();
             Name_TagID = br.ReadInt64();
             Description_TagID = br.ReadInt64();
            count_Tokens = br.ReadInt32();
            if (count_Tokens == -1)
                Tokens = null;
            else
            {
                // Tokens is read last, and a nested group reads its own blocks from the same
                // reader.
                Tokens = new System.Collections.Generic.List<ConditionTokenType>();
                for (int i = 0; i < count_Tokens; i++)
                {
                    hashID_Tokens = br.ReadInt32();
                    if (hashID_Tokens == -1)
                        Tokens.Add(null);
                    else if (hashID_Tokens == -2)
                    {
                        long staticID_Tokens = br.ReadInt64();
                        if (staticID_Tokens != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_Tokens))
                            Tokens.Add((ConditionTokenType)ClassCreator.StaticObjects[staticID_Tokens]);
                        else Tokens.Add(null);
                    }
                    else if (br.ContainReadObject(hashID_Tokens))
                        Tokens.Add((ConditionTokenType)br.GetReadObject(hashID_Tokens));
                    else
                    {
                        ConditionTokenType new_Tokens = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                        if (new_Tokens != null)
                        {
                            br.AddToReadObject(hashID_Tokens, new_Tokens);
                            new_Tokens.DeserializeBinVersionSafe(br);
                        }
                        Tokens.Add(new_Tokens);
                    }
                }
            }
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public static TokenGroup DeserializeObject(byte[] data)
        {
            // The reader is disposed once the object has been read.
            using (GBufferReader br = new GBufferReader(data))
                return DeserializeObject(br);
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public static TokenGroup DeserializeObject(GBufferReader br)
        {
            // Builds a new group, which raises OnObjectCreated, and fills it from the fixed-order
            // stream.
            TokenGroup obj = new TokenGroup();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads a field count, then that many blocks in whatever order they were written. Any
        /// exception stops the read, is logged through Error.AddError, and makes the method return
        /// false. Fields read before the failure keep their new values, and the rest keep their old
        /// ones. The class name is not read here; for a nested element, ClassCreator.Create has
        /// already consumed it.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool readState = true;
            try
            {
                int count_fields = br.ReadInt32();
                for (int i = 0; i < count_fields; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch(Exception exc)
            {
                readState = false;
                Error.AddError(exc.Message, "");
            }
            return readState;
        }

        /// <summary>
        /// Each block header holds an ID key, a name key and the block's absolute end position. The
        /// ID key is tried first, then the name key with a logged notice. If neither is registered,
        /// the reader jumps to the end position. For example, a block for a field this class no
        /// longer has that ends at 300 sets br.Position to 300, and the next header is read from
        /// there. A known field is read by its delegate without checking the end position.
        /// </summary>
        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashIDString = br.ReadString();
            string hashNameString = br.ReadString();
            int dataLength = br.ReadInt32();
            if (ReadField.ContainsKey(hashIDString))
                ReadField[hashIDString](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID TokenGroup." + hashNameString + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashNameString))
                    ReadField[hashNameString](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName TokenGroup." + hashNameString + " not found. Goto next field.", "");
                    br.Position = dataLength;
                }
            }
        }

        /// <summary>
        /// десериализует объект из файла, если файл существует
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // The file is decompressed whole before the version-tolerant read begins.
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// десериализует объект из файла, если файл существует
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            // A missing file leaves the object unchanged.
            if (File.Exists(fileName))
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            // The bool result of the read is not passed back through this overload.
            using (GBufferReader br = new GBufferReader(data))
                DeserializeBinVersionSafe(br);
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            // The data is decompressed before reading; a failure during the read is logged rather
            // than thrown.
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
                DeserializeBinVersionSafe(br);
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public static TokenGroup DeserializeObjectVersionSafe(byte[] data)
        {
            // The reader is disposed after the object is read.
            using (GBufferReader br = new GBufferReader(data))
                return DeserializeObjectVersionSafe(br);
        }

        /// <summary>
        /// десиреализует объект из массива байт
        /// </summary>
        public static TokenGroup DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Builds a new group and fills it from the version-tolerant stream. A read failure is
            // logged, and the partly filled group is still returned.
            TokenGroup obj = new TokenGroup();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        /// <summary>
        /// расчет предельных размеров ProgressCalc
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Counts the progress steps that Save will write, so a ProgressCalc can scale its
            // progress. One step covers the object's opening item and the last line adds one for
            // its closing item. Every other item that Save writes adds one more.
            pc.MaxValue++;
            // A scalar adds a step only under the same condition Save uses to write it. That means
            // OnlyEncounter, Invisible and HasDiscovery when true, and the three longs when
            // nonzero.
            if (OnlyEncounter == true)
                pc.IncMax(1);
            // A list adds two steps for its opening and Count items, one per value, and one for
            // its closing item. Params with three values adds 2 + 3 + 1 = 6, matching the six
            // items Save writes for it.
            if (Params != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Params.Count; i++)
                {
                    pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Invisible == true)
                pc.IncMax(1);
            if (HasDiscovery == true)
                pc.IncMax(1);
            if (Rules != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Rules.Count; i++)
                {
                    if (Rules[i] != null)
                    {
                        // A static element is one reference item and costs one step. The first
                        // occurrence of another element counts recursively. A repeated one,
                        // written as a hash, costs one step, and so does a null.
                        if (Rules[i].TokenRule_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Rules[i].GetHashCode()))
                        {
                            // pc.ObjSet is the same set across all nested calls, so an object
                            // reached twice is counted in full only once. Save keeps the same rule
                            // through fs.ObjSet.
                            pc.ObjSet.Add(Rules[i].GetHashCode());
                            Rules[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (States != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < States.Count; i++)
                {
                    if (States[i] != null)
                    {
                        if (States[i].StringValue_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(States[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(States[i].GetHashCode());
                            States[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (ID != 0)
                pc.IncMax(1);
            if (Name_TagID != 0)
                pc.IncMax(1);
            if (Description_TagID != 0)
                pc.IncMax(1);
            // Tokens is counted like Rules, recursing into each child token the first time its
            // hash code is seen.
            if (Tokens != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Tokens.Count; i++)
                {
                    if (Tokens[i] != null)
                    {
                        if (Tokens[i].ConditionTokenType_ObjectID != 0)
                            pc.IncMax(1);
                        else if (!pc.ObjSet.Contains(Tokens[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Tokens[i].GetHashCode());
                            Tokens[i].CalcMaxSize(pc);
                        }
                        else pc.IncMax(1);
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            // The final step stands for the 'E' item that closes this object in Save.
            pc.MaxValue++;
        }

        /// <summary>
        /// When a ProgressCalc is given, the maximum is computed first. The whole object is then
        /// written into an in-memory FileStringSaver, and the bytes are written to the file at the
        /// end.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            byte[] data = null;
            using (FileStringSaver cw = new FileStringSaver(prg))
            {
                // The root is saved under the name "TokenGroup" with this class's class ID and the
                // unsigned form of its hash code.
                Save(cw, "TokenGroup", "573461B2C20141F6", ((uint)GetHashCode()).ToString());
                data = cw.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            // Unlike Save, SaveStr passes the file name to the saver, which writes to the file
            // directly.
            if (prg != null)
                CalcMaxSize(prg);
            using (FileStringSaver cw = new FileStringSaver(fileName, prg))
                Save(cw, "TokenGroup", "573461B2C20141F6", ((uint)GetHashCode()).ToString());
        }

        /// <summary>
        /// сохранение данных объекта в файл
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // 'O' opens an object, 'P' writes one property and 'E' closes what the matching 'O'
            // opened. A non-empty objID marks a typed entry with class and field IDs. Nested
            // elements are saved with an empty objID and get the short form.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "573461B2C20141F6", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            // Each field carries a fixed FieldID, and Load switches on these IDs. The IDs here and
            // in Load must stay identical, or the field is ignored on load.
            if (OnlyEncounter != false)
                fs.Write(new FSItem('P') { Name = "OnlyEncounter", FieldType = "Bool", FieldID = "2D84C2496B061927", Value = OnlyEncounter.ToString() });
            if (Params != null)
            {
                // A list is written as an 'O' item carrying ListType and FieldType, then a Count
                // property, one property per value, and an 'E' item with the same FieldID. Load
                // uses that 'E' to find the end of the list.
                fs.Write(new FSItem('O') { Name = "Params", FieldID = "4776024CB5014F59", ListType = "List", FieldType = "Int", Hash = ((uint)Params.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Params.Count.ToString() });
                for (int i = 0; i < Params.Count; i++)
                    fs.Write(new FSItem('P') { Name = "Params[" + i + "]", Value = Params[i].ToString() });
                fs.Write(new FSItem('E') { Name = "Params", FieldID = "4776024CB5014F59" });
            }
            if (Invisible != false)
                fs.Write(new FSItem('P') { Name = "Invisible", FieldType = "Bool", FieldID = "377D38F55402326E", Value = Invisible.ToString() });
            if (HasDiscovery != false)
                fs.Write(new FSItem('P') { Name = "HasDiscovery", FieldType = "Bool", FieldID = "5F8869402601AECE", Value = HasDiscovery.ToString() });
            if (Rules != null)
            {
                fs.Write(new FSItem('O') { Name = "Rules", FieldID = "277CA36816034D55", ListType = "List", FieldType = "Class", ClassID = "6F7C9B284907A804", Hash = ((uint)Rules.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Rules.Count.ToString() });
                for (int i = 0; i < Rules.Count; i++)
                {
                    // A rule with a nonzero TokenRule_ObjectID writes only StaticID. The first
                    // occurrence of a hash code in this saver writes the whole rule, and later
                    // occurrences write only the Hash. A null writes the value "null".
                    if (Rules[i] != null)
                    {
                        if (Rules[i].TokenRule_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Rules[" + i + "]", StaticID = Rules[i].TokenRule_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Rules[i].GetHashCode()))
                        {
                            // The hash is added before the nested Save. A rule reached again while
                            // its own data is being written is then emitted as a Hash item.
                            fs.ObjSet.Add(Rules[i].GetHashCode());
                            Rules[i].Save(fs, "Rules[" + i + "]", "", ((uint)Rules[i].GetHashCode()).ToString());
                        }
                        else fs.Write(new FSItem('P') { Name = "Rules[" + i + "]", Hash = ((uint)Rules[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Rules[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Rules", FieldID = "277CA36816034D55" });
            }
            if (States != null)
            {
                // States is written like Rules, using StringValue_ObjectID as the static marker.
                fs.Write(new FSItem('O') { Name = "States", FieldID = "0FAD21E66E03A93E", ListType = "List", FieldType = "Class", ClassID = "5E75FD4D0D02DF89", Hash = ((uint)States.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = States.Count.ToString() });
                for (int i = 0; i < States.Count; i++)
                {
                    if (States[i] != null)
                    {
                        if (States[i].StringValue_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "States[" + i + "]", StaticID = States[i].StringValue_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(States[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(States[i].GetHashCode());
                            States[i].Save(fs, "States[" + i + "]", "", ((uint)States[i].GetHashCode()).ToString());
                        }
                        else fs.Write(new FSItem('P') { Name = "States[" + i + "]", Hash = ((uint)States[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "States[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "States", FieldID = "0FAD21E66E03A93E" });
            }
            // ID, Name and Description are omitted when zero, so Load leaves their current values
            // in place.
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            if (Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
            if (Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
            if (Tokens != null)
            {
                // Tokens is written like Rules. A child group's Save writes its own fields between
                // its 'O' and 'E'.
                fs.Write(new FSItem('O') { Name = "Tokens", FieldID = "0E34620E02014E2E", ListType = "List", FieldType = "Class", ClassID = "577FCB6CB4060168", Hash = ((uint)Tokens.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Tokens.Count.ToString() });
                for (int i = 0; i < Tokens.Count; i++)
                {
                    if (Tokens[i] != null)
                    {
                        if (Tokens[i].ConditionTokenType_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Tokens[" + i + "]", StaticID = Tokens[i].ConditionTokenType_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(Tokens[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Tokens[i].GetHashCode());
                            Tokens[i].Save(fs, "Tokens[" + i + "]", "", ((uint)Tokens[i].GetHashCode()).ToString());
                        }
                        else fs.Write(new FSItem('P') { Name = "Tokens[" + i + "]", Hash = ((uint)Tokens[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Tokens[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "Tokens", FieldID = "0E34620E02014E2E" });
            }
            // Closes the object with its own name and objID; this 'E' is what ends the matching
            // Load loop.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // A missing file leaves the object unchanged. Load reads the whole file into memory
            // first, while LoadStr lets the loader open the file by name.
            if (File.Exists(fileName))
            {
                using (FileStringLoader cr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                    Load(cr);
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader cr = new FileStringLoader(fileName, prg))
                    Load(cr);
            }
        }

        /// <summary>
        /// Reads items until the 'E' that closes this object or the end of the file, and assigns
        /// each item by its FieldID. Fields absent from the file keep their current values. An item
        /// with an unknown FieldID is passed over one item at a time. A nested object is loaded by
        /// calling its own Load, which consumes items up to its own 'E', so this loop resumes at
        /// the parent's next field.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            int count_Params;
            int count_Rules;
            int count_States;
            int count_Tokens;
            while (!sr.EndFile)
            {
                FSItem fs = sr.Read();
                // The first 'E' seen at this level ends this object. Nested content must therefore
                // be consumed entirely by the case that reads it.
                if (fs.Mode == 'E')
                    return;
                switch (fs.FieldID)
                {
                    case "2D84C2496B061927":
                        {
                            FSItem fs_OnlyEncounter = fs;
                            // A FieldType other than the one Save writes means the item is not the
                            // expected kind. The reader then scans forward to the 'E' carrying
                            // this FieldID instead of assigning a value.
                            if (fs.FieldType == "Bool")
                            {
                                // For a 'P' item this test always passes; it only excludes an 'E'
                                // item for this same field.
                                if (fs_OnlyEncounter.Mode != 'E' || (fs_OnlyEncounter.Mode == 'E' && fs_OnlyEncounter.FieldID != "2D84C2496B061927"))
                                    OnlyEncounter = fs_OnlyEncounter.AsBool();
                            }
                            else
                            {
                                while (!(fs_OnlyEncounter.Mode == 'E' && fs_OnlyEncounter.FieldID == "2D84C2496B061927") && !sr.EndFile)
                                    fs_OnlyEncounter = sr.Read();
                            }
                        }; break;
                    case "4776024CB5014F59":
                        {
                            FSItem fs_Params = fs;
                            // The layout must match Save: the item after the header is Count,
                            // followed by one item per value.
                            if (fs.ListType == "List" && fs.FieldType == "Int")
                            {
                                fs_Params = sr.Read();
                                // A missing or non-numeric Count leaves count_Params at 0, because
                                // TryParse yields 0 on failure, and the list is empty.
                                int.TryParse(fs_Params.Value, out count_Params);
                                // Preallocated with zeros so values can be assigned by index. If
                                // an 'E' arrives early, the remaining slots stay 0.
                                Params = new System.Collections.Generic.List<int>(new int[count_Params]);
                                for (int i_Params = 0; i_Params < count_Params; i_Params++)
                                {
                                    fs_Params = sr.Read();
                                    if (fs_Params.Mode != 'E' || (fs_Params.Mode == 'E' && fs_Params.FieldID != "4776024CB5014F59"))
                                        Params[i_Params] = fs_Params.AsInt();
                                    else break;
                                }

                            }
                            // After the last value the current item is still a value, so this scan
                            // reads on to the list's closing 'E'. If the loop already stopped at
                            // that 'E', no scan is done. On a type mismatch the header itself is
                            // current, so the scan skips the whole list.
                            if (fs_Params.Mode != 'E' || (fs_Params.Mode == 'E' && fs_Params.FieldID != "4776024CB5014F59"))
                                while (!(fs_Params.Mode == 'E' && fs_Params.FieldID == "4776024CB5014F59") && !sr.EndFile)
                                    fs_Params = sr.Read();
                        }; break;
                    case "377D38F55402326E":
                        {
                            FSItem fs_Invisible = fs;
                            if (fs.FieldType == "Bool")
                            {
                                if (fs_Invisible.Mode != 'E' || (fs_Invisible.Mode == 'E' && fs_Invisible.FieldID != "377D38F55402326E"))
                                    Invisible = fs_Invisible.AsBool();
                            }
                            else
                            {
                                while (!(fs_Invisible.Mode == 'E' && fs_Invisible.FieldID == "377D38F55402326E") && !sr.EndFile)
                                    fs_Invisible = sr.Read();
                            }
                        }; break;
                    case "5F8869402601AECE":
                        {
                            FSItem fs_HasDiscovery = fs;
                            if (fs.FieldType == "Bool")
                            {
                                if (fs_HasDiscovery.Mode != 'E' || (fs_HasDiscovery.Mode == 'E' && fs_HasDiscovery.FieldID != "5F8869402601AECE"))
                                    HasDiscovery = fs_HasDiscovery.AsBool();
                            }
                            else
                            {
                                while (!(fs_HasDiscovery.Mode == 'E' && fs_HasDiscovery.FieldID == "5F8869402601AECE") && !sr.EndFile)
                                    fs_HasDiscovery = sr.Read();
                            }
                        }; break;
                    case "277CA36816034D55":
                        {
                            FSItem fs_Rules = fs;
                            // Besides the list shape, the element ClassID must match the one Save
                            // writes for Rules, or the whole list is skipped.
                            if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "6F7C9B284907A804")
                            {
                                fs_Rules = sr.Read();
                                int.TryParse(fs_Rules.Value, out count_Rules);
                                // Preallocated with nulls, so slots for "null" items or unresolved
                                // references stay null.
                                Rules = new System.Collections.Generic.List<TokenRule>(new TokenRule[count_Rules]);
                                for (int i_Rules = 0; i_Rules < count_Rules; i_Rules++)
                                {
                                    fs_Rules = sr.Read();
                                    if (fs_Rules.Mode != 'E' || (fs_Rules.Mode == 'E' && fs_Rules.FieldID != "277CA36816034D55"))
                                    {
                                        long staticID_Rules = 0;
                                        uint arrayID_Rules = 0;
                                        TokenRule newObject_Rules = null;
                                        // An element is resolved in this order. First a registered
                                        // static ID. Then an object already loaded under the same
                                        // hash in sr.Objects. Finally, only for an item that opens
                                        // an object rather than a 'P', a new TokenRule read with
                                        // its own Load.
                                        if (!String.IsNullOrEmpty(fs_Rules.StaticID) && fs_Rules.StaticID != "0")
                                            long.TryParse(fs_Rules.StaticID, out staticID_Rules);
                                        if (staticID_Rules != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_Rules))
                                            newObject_Rules = (TokenRule)ClassCreator.StaticObjects[staticID_Rules];
                                        else
                                        {
                                            if (!String.IsNullOrEmpty(fs_Rules.Hash) && fs_Rules.Hash != "0")
                                                uint.TryParse(fs_Rules.Hash, out arrayID_Rules);
                                            if (arrayID_Rules != 0 && sr.Exists(arrayID_Rules))
                                                newObject_Rules = (TokenRule)sr.Objects[arrayID_Rules];
                                            else if (fs_Rules.Mode != 'P')
                                            {
                                                newObject_Rules = new TokenRule();
                                                // The new rule is registered under its hash before
                                                // its fields load, so later Hash items with that
                                                // value resolve to it, including items inside it.
                                                if (arrayID_Rules != 0)
                                                    sr.Objects[arrayID_Rules] = newObject_Rules;
                                                newObject_Rules.Load(sr);
                                            }
                                        }
                                        Rules[i_Rules] = (TokenRule)newObject_Rules;
                                    }
                                    else break;
                                }

                            }
                            // Same closing scan as for Params; it consumes the list's 'E' after a
                            // complete read.
                            if (fs_Rules.Mode != 'E' || (fs_Rules.Mode == 'E' && fs_Rules.FieldID != "277CA36816034D55"))
                                while (!(fs_Rules.Mode == 'E' && fs_Rules.FieldID == "277CA36816034D55") && !sr.EndFile)
                                    fs_Rules = sr.Read();
                        }; break;
                    case "0FAD21E66E03A93E":
                        {
                            FSItem fs_States = fs;
                            if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "5E75FD4D0D02DF89")
                            {
                                fs_States = sr.Read();
                                int.TryParse(fs_States.Value, out count_States);
                                States = new System.Collections.Generic.List<StringValue>(new StringValue[count_States]);
                                for (int i_States = 0; i_States < count_States; i_States++)
                                {
                                    fs_States = sr.Read();
                                    if (fs_States.Mode != 'E' || (fs_States.Mode == 'E' && fs_States.FieldID != "0FAD21E66E03A93E"))
                                    {
                                        long staticID_States = 0;
                                        uint arrayID_States = 0;
                                        StringValue newObject_States = null;
                                        if (!String.IsNullOrEmpty(fs_States.StaticID) && fs_States.StaticID != "0")
                                            long.TryParse(fs_States.StaticID, out staticID_States);
                                        if (staticID_States != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_States))
                                            newObject_States = (StringValue)ClassCreator.StaticObjects[staticID_States];
                                        else
                                        {
                                            if (!String.IsNullOrEmpty(fs_States.Hash) && fs_States.Hash != "0")
                                                uint.TryParse(fs_States.Hash, out arrayID_States);
                                            // A Hash item whose object has not been loaded yet,
                                            // and is not an opening item, leaves the slot null.
                                            if (arrayID_States != 0 && sr.Exists(arrayID_States))
                                                newObject_States = (StringValue)sr.Objects[arrayID_States];
                                            else if (fs_States.Mode != 'P')
                                            {
                                                newObject_States = new StringValue();
                                                if (arrayID_States != 0)
                                                    sr.Objects[arrayID_States] = newObject_States;
                                                newObject_States.Load(sr);
                                            }
                                        }
                                        States[i_States] = (StringValue)newObject_States;
                                    }
                                    else break;
                                }

                            }
                            if (fs_States.Mode != 'E' || (fs_States.Mode == 'E' && fs_States.FieldID != "0FAD21E66E03A93E"))
                                while (!(fs_States.Mode == 'E' && fs_States.FieldID == "0FAD21E66E03A93E") && !sr.EndFile)
                                    fs_States = sr.Read();
                        }; break;
                    case "357FA9A67F0609F1":
                        {
                            FSItem fs_ID = fs;
                            // ID, Name and Description are single 'P' items of type Long; any
                            // other type skips forward instead of assigning.
                            if (fs.FieldType == "Long")
                            {
                                if (fs_ID.Mode != 'E' || (fs_ID.Mode == 'E' && fs_ID.FieldID != "357FA9A67F0609F1"))
                                    ID = fs_ID.AsLong();
                            }
                            else
                            {
                                while (!(fs_ID.Mode == 'E' && fs_ID.FieldID == "357FA9A67F0609F1") && !sr.EndFile)
                                    fs_ID = sr.Read();
                            }
                        }; break;
                    case "6F7FA9A2B20607D9":
                        {
                            FSItem fs_Name = fs;
                            if (fs.FieldType == "Long")
                            {
                                if (fs_Name.Mode != 'E' || (fs_Name.Mode == 'E' && fs_Name.FieldID != "6F7FA9A2B20607D9"))
                                    Name_TagID = fs_Name.AsLong();
                            }
                            else
                            {
                                while (!(fs_Name.Mode == 'E' && fs_Name.FieldID == "6F7FA9A2B20607D9") && !sr.EndFile)
                                    fs_Name = sr.Read();
                            }
                        }; break;
                    case "17976768E706B668":
                        {
                            FSItem fs_Description = fs;
                            if (fs.FieldType == "Long")
                            {
                                if (fs_Description.Mode != 'E' || (fs_Description.Mode == 'E' && fs_Description.FieldID != "17976768E706B668"))
                                    Description_TagID = fs_Description.AsLong();
                            }
                            else
                            {
                                while (!(fs_Description.Mode == 'E' && fs_Description.FieldID == "17976768E706B668") && !sr.EndFile)
                                    fs_Description = sr.Read();
                            }
                        }; break;
                    case "0E34620E02014E2E":
                        {
                            FSItem fs_Tokens = fs;
                            if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "577FCB6CB4060168")
                            {
                                fs_Tokens = sr.Read();
                                int.TryParse(fs_Tokens.Value, out count_Tokens);
                                // Tokens are read like Rules. An inline token here is rebuilt as a
                                // ConditionTokenType.
                                Tokens = new System.Collections.Generic.List<ConditionTokenType>(new ConditionTokenType[count_Tokens]);
                                for (int i_Tokens = 0; i_Tokens < count_Tokens; i_Tokens++)
                                {
                                    fs_Tokens = sr.Read();
                                    if (fs_Tokens.Mode != 'E' || (fs_Tokens.Mode == 'E' && fs_Tokens.FieldID != "0E34620E02014E2E"))
                                    {
                                        long staticID_Tokens = 0;
                                        uint arrayID_Tokens = 0;
                                        ConditionTokenType newObject_Tokens = null;
                                        if (!String.IsNullOrEmpty(fs_Tokens.StaticID) && fs_Tokens.StaticID != "0")
                                            long.TryParse(fs_Tokens.StaticID, out staticID_Tokens);
                                        if (staticID_Tokens != 0 && ClassCreator.StaticObjects.ContainsKey(staticID_Tokens))
                                            newObject_Tokens = (ConditionTokenType)ClassCreator.StaticObjects[staticID_Tokens];
                                        else
                                        {
                                            if (!String.IsNullOrEmpty(fs_Tokens.Hash) && fs_Tokens.Hash != "0")
                                                uint.TryParse(fs_Tokens.Hash, out arrayID_Tokens);
                                            if (arrayID_Tokens != 0 && sr.Exists(arrayID_Tokens))
                                                newObject_Tokens = (ConditionTokenType)sr.Objects[arrayID_Tokens];
                                            else if (fs_Tokens.Mode != 'P')
                                            {
                                                newObject_Tokens = new ConditionTokenType();
                                                if (arrayID_Tokens != 0)
                                                    sr.Objects[arrayID_Tokens] = newObject_Tokens;
                                                newObject_Tokens.Load(sr);
                                            }
                                        }
                                        Tokens[i_Tokens] = (ConditionTokenType)newObject_Tokens;
                                    }
                                    else break;
                                }

                            }
                            if (fs_Tokens.Mode != 'E' || (fs_Tokens.Mode == 'E' && fs_Tokens.FieldID != "0E34620E02014E2E"))
                                while (!(fs_Tokens.Mode == 'E' && fs_Tokens.FieldID == "0E34620E02014E2E") && !sr.EndFile)
                                    fs_Tokens = sr.Read();
                        }; break;
                    // Unknown IDs just move on to the next item.
                    default: continue;
                }
            }
        }

        /// <summary>
        /// Applies a modification text. It parses the text, takes the object named "TokenGroup"
        /// under the root, and applies it only when that object has fields. The root item is freed
        /// whether or not the apply throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fieldReadItem = sr.RootObject.ReadObject("TokenGroup");
                    try
                    {
                        if (fieldReadItem != null && fieldReadItem.Fields != null && fieldReadItem.Fields.Count > 0)
                            LoadMod(fieldReadItem);
                    }
                    catch (Exception exc) { throw (exc); }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays only the fields present in the item and leaves the rest; Params is not touched.
        /// For Rules, States and Tokens, each entry with a nonzero StaticObjectID is matched by
        /// static ID against the current elements and modified in place. An unmatched entry is
        /// created, appended, and registered in ClassCreator.StaticObjects and
        /// ClassCreator.AllStaticObjects under that ID. Entries without a StaticObjectID are
        /// ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem fieldReadItem = null;
            if (sr.Exists("OnlyEncounter"))
                OnlyEncounter = sr.ReadBoolean("OnlyEncounter");
            if (sr.Exists("Invisible"))
                Invisible = sr.ReadBoolean("Invisible");
            if (sr.Exists("HasDiscovery"))
                HasDiscovery = sr.ReadBoolean("HasDiscovery");
            fieldReadItem = sr.ReadObject("Rules");
            if (fieldReadItem != null)
            {
                foreach (var key_Rules in fieldReadItem.Fields)
                {
                    long staticID_Rules = 0;
                    if (key_Rules.Value.Exists("StaticObjectID"))
                        staticID_Rules = key_Rules.Value.ReadInt64("StaticObjectID");
                    if (staticID_Rules != 0)
                    {
                        TokenRule find_Rules = null;
                        // Linear search by static ID; the first element whose Static_ObjectID
                        // matches is the one modified.
                        foreach (var obj_Rules in Rules)
                        {
                            if (obj_Rules.Static_ObjectID == staticID_Rules)
                            {
                                find_Rules = obj_Rules;
                                break;
                            }
                        }
                        if (find_Rules != null)
                            find_Rules.LoadMod(key_Rules.Value);
                        else if (sr.Exists("Rules"))
                        {
                            find_Rules = new TokenRule();
                            find_Rules.LoadMod(key_Rules.Value);
                            Rules.Add(find_Rules);
                            if (key_Rules.Value.Exists("StaticObjectID"))
                            {
                                // Assignment into both registries replaces any object registered
                                // earlier under the same ID.
                                find_Rules.TokenRule_ObjectID = key_Rules.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[find_Rules.TokenRule_ObjectID] = find_Rules;
                                ClassCreator.AllStaticObjects[find_Rules.TokenRule_ObjectID] = find_Rules;
                            }
                        }
                    }
                }
            }
            fieldReadItem = sr.ReadObject("States");
            if (fieldReadItem != null)
            {
                foreach (var key_States in fieldReadItem.Fields)
                {
                    // States follows the same rules as Rules: modify the element with a matching
                    // static ID, otherwise append and register a new StringValue.
                    long staticID_States = 0;
                    if (key_States.Value.Exists("StaticObjectID"))
                        staticID_States = key_States.Value.ReadInt64("StaticObjectID");
                    if (staticID_States != 0)
                    {
                        StringValue find_States = null;
                        foreach (var obj_States in States)
                        {
                            if (obj_States.Static_ObjectID == staticID_States)
                            {
                                find_States = obj_States;
                                break;
                            }
                        }
                        if (find_States != null)
                            find_States.LoadMod(key_States.Value);
                        else if (sr.Exists("States"))
                        {
                            find_States = new StringValue();
                            find_States.LoadMod(key_States.Value);
                            States.Add(find_States);
                            if (key_States.Value.Exists("StaticObjectID"))
                            {
                                find_States.StringValue_ObjectID = key_States.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[find_States.StringValue_ObjectID] = find_States;
                                ClassCreator.AllStaticObjects[find_States.StringValue_ObjectID] = find_States;
                            }
                        }
                    }
                }
            }
            // ID, Name and Description are replaced only when their key is present in the
            // modification.
            if (sr.Exists("ID"))
                ID = sr.ReadInt64("ID");
            if (sr.Exists("Name"))
                Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description"))
                Description_TagID = sr.ReadInt64("Description");
            fieldReadItem = sr.ReadObject("Tokens");
            if (fieldReadItem != null)
            {
                foreach (var key_Tokens in fieldReadItem.Fields)
                {
                    // Tokens are matched by Static_ObjectID; a new one is built as a
                    // ConditionTokenType and registered under the entry's ID.
                    long staticID_Tokens = 0;
                    if (key_Tokens.Value.Exists("StaticObjectID"))
                        staticID_Tokens = key_Tokens.Value.ReadInt64("StaticObjectID");
                    if (staticID_Tokens != 0)
                    {
                        ConditionTokenType find_Tokens = null;
                        foreach (var obj_Tokens in Tokens)
                        {
                            if (obj_Tokens.Static_ObjectID == staticID_Tokens)
                            {
                                find_Tokens = obj_Tokens;
                                break;
                            }
                        }
                        if (find_Tokens != null)
                            find_Tokens.LoadMod(key_Tokens.Value);
                        else if (sr.Exists("Tokens"))
                        {
                            find_Tokens = new ConditionTokenType();
                            find_Tokens.LoadMod(key_Tokens.Value);
                            Tokens.Add(find_Tokens);
                            if (key_Tokens.Value.Exists("StaticObjectID"))
                            {
                                find_Tokens.ConditionTokenType_ObjectID = key_Tokens.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[find_Tokens.ConditionTokenType_ObjectID] = find_Tokens;
                                ClassCreator.AllStaticObjects[find_Tokens.ConditionTokenType_ObjectID] = find_Tokens;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but routed to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fieldReadItem = sr.RootObject.ReadObject("TokenGroup");
                    try
                    {
                        if (fieldReadItem != null && fieldReadItem.Fields != null && fieldReadItem.Fields.Count > 0)
                            InitMod(fieldReadItem);
                    }
                    catch (Exception exc) { throw (exc); }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }
    
        /// <summary>
        /// Forwards InitMod to existing Rules, States and Tokens elements matched by
        /// StaticObjectID. Unlike LoadMod, it never adds elements and changes no field of the group
        /// itself.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            ReadItem fieldReadItem = null;
            fieldReadItem = sr.ReadObject("Rules");
            if (fieldReadItem != null)
            {
                foreach (var key_Rules in fieldReadItem.Fields)
                {
                    long staticID_Rules = 0;
                    if (key_Rules.Value.Exists("StaticObjectID"))
                        staticID_Rules = key_Rules.Value.ReadInt64("StaticObjectID");
                    if (staticID_Rules != 0)
                    {
                        TokenRule find_Rules = null;
                        foreach (var obj_Rules in Rules)
                        {
                            if (obj_Rules.Static_ObjectID == staticID_Rules)
                            {
                                find_Rules = obj_Rules;
                                break;
                            }
                        }
                        // An entry with no matching element is dropped silently.
                        if (find_Rules != null)
                            find_Rules.InitMod(key_Rules.Value);
                    }
                }
            }
            fieldReadItem = sr.ReadObject("States");
            if (fieldReadItem != null)
            {
                foreach (var key_States in fieldReadItem.Fields)
                {
                    long staticID_States = 0;
                    if (key_States.Value.Exists("StaticObjectID"))
                        staticID_States = key_States.Value.ReadInt64("StaticObjectID");
                    if (staticID_States != 0)
                    {
                        StringValue find_States = null;
                        foreach (var obj_States in States)
                        {
                            if (obj_States.Static_ObjectID == staticID_States)
                            {
                                find_States = obj_States;
                                break;
                            }
                        }
                        if (find_States != null)
                            find_States.InitMod(key_States.Value);
                    }
                }
            }
            fieldReadItem = sr.ReadObject("Tokens");
            if (fieldReadItem != null)
            {
                foreach (var key_Tokens in fieldReadItem.Fields)
                {
                    long staticID_Tokens = 0;
                    if (key_Tokens.Value.Exists("StaticObjectID"))
                        staticID_Tokens = key_Tokens.Value.ReadInt64("StaticObjectID");
                    if (staticID_Tokens != 0)
                    {
                        ConditionTokenType find_Tokens = null;
                        foreach (var obj_Tokens in Tokens)
                        {
                            if (obj_Tokens.Static_ObjectID == staticID_Tokens)
                            {
                                find_Tokens = obj_Tokens;
                                break;
                            }
                        }
                        if (find_Tokens != null)
                            find_Tokens.InitMod(key_Tokens.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes this group to a string in the tagged text form, using "TokenGroup" as the tag
        /// when none is given.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "TokenGroup";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "TokenGroup";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize compares this exact constant before reading any field, so it must stay
            // in step with the value checked there.
            sw.WriteField("ClassID", 6283754800475619830L);
            // The third argument is passed for the three bool fields only; the list counts and
            // longs are written without it.
            sw.WriteField("OnlyEncounter", OnlyEncounter, false);
            if (Params != null)
            {
                sw.WriteObject("Params");
                sw.WriteField("Count", Params.Count);
                for (int i_Params = 0; i_Params < Params.Count; i_Params++)
                {
                    sw.WriteField("Params[" + i_Params + "]", Params[i_Params]);
                }
                sw.WriteEndObject("Params");
            }
            sw.WriteField("Invisible", Invisible, false);
            sw.WriteField("HasDiscovery", HasDiscovery, false);
            if (Rules != null)
            {
                sw.WriteObject("Rules");
                sw.WriteField("Count", Rules.Count);
                // A static element writes the key "Rules[i].ObjectID". Any other element writes
                // "Rules[i].Hash", plus a nested object tagged "Rules[i]" the first time that hash
                // code appears in sw.ObjSet. A null element writes no key, and Deserialize leaves
                // its slot null.
                for (int i_Rules = 0; i_Rules < Rules.Count; i_Rules++)
                {
                    if (Rules[i_Rules] != null)
                    {
                        if (Rules[i_Rules].TokenRule_ObjectID != 0)
                        {
                            sw.WriteField("Rules[" + i_Rules + "].ObjectID", Rules[i_Rules].TokenRule_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Rules[" + i_Rules + "].Hash", Rules[i_Rules].GetHashCode());
                            if (!sw.ObjSet.Contains(Rules[i_Rules].GetHashCode()))
                            {
                                Rules[i_Rules].Serialize(sw, "Rules[" + i_Rules + "]");
                                sw.ObjSet.Add(Rules[i_Rules].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Rules");
            }
            if (States != null)
            {
                sw.WriteObject("States");
                sw.WriteField("Count", States.Count);
                // States uses the same keys with StringValue_ObjectID as the static marker.
                for (int i_States = 0; i_States < States.Count; i_States++)
                {
                    if (States[i_States] != null)
                    {
                        if (States[i_States].StringValue_ObjectID != 0)
                        {
                            sw.WriteField("States[" + i_States + "].ObjectID", States[i_States].StringValue_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("States[" + i_States + "].Hash", States[i_States].GetHashCode());
                            if (!sw.ObjSet.Contains(States[i_States].GetHashCode()))
                            {
                                States[i_States].Serialize(sw, "States[" + i_States + "]");
                                sw.ObjSet.Add(States[i_States].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("States");
            }
            // ID, Name and Description are always written, zero included, under the keys "ID",
            // "Name" and "Description".
            sw.WriteField("ID", ID);
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Description", Description_TagID);
            if (Tokens != null)
            {
                sw.WriteObject("Tokens");
                sw.WriteField("Count", Tokens.Count);
                // Tokens uses the same keys; a nested group writes its own ClassID and fields
                // inside its tag.
                for (int i_Tokens = 0; i_Tokens < Tokens.Count; i_Tokens++)
                {
                    if (Tokens[i_Tokens] != null)
                    {
                        if (Tokens[i_Tokens].ConditionTokenType_ObjectID != 0)
                        {
                            sw.WriteField("Tokens[" + i_Tokens + "].ObjectID", Tokens[i_Tokens].ConditionTokenType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Tokens[" + i_Tokens + "].Hash", Tokens[i_Tokens].GetHashCode());
                            if (!sw.ObjSet.Contains(Tokens[i_Tokens].GetHashCode()))
                            {
                                Tokens[i_Tokens].Serialize(sw, "Tokens[" + i_Tokens + "]");
                                sw.ObjSet.Add(Tokens[i_Tokens].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Tokens");
            }
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses the text, finds the object under tag_name and returns a new group. If ClassID
        /// differs from this class's constant, the group is returned without its fields read. If
        /// the root or the tagged object is missing or empty, null is returned. The root item is
        /// freed in every case.
        /// </summary>
        public static new TokenGroup Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "TokenGroup";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fieldReadItem = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (fieldReadItem != null && fieldReadItem.Fields != null && fieldReadItem.Fields.Count > 0)
                        {
                            var res = new TokenGroup ();
                            long classID = fieldReadItem.ReadInt64("ClassID");
                            if (classID == 6283754800475619830L)
                                res.Deserialize(fieldReadItem, isStatic);

                            return res;
                        }
                            
                    }
                    catch (Exception exc) { throw (exc); }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resets all four lists to empty first, so a list missing from the text comes back empty
        /// rather than null. A null sr yields a group with empty lists and untouched scalars. With
        /// isStatic, a StaticObjectID is adopted and the group is registered in
        /// ClassCreator.AllStaticObjects, unless that ID is already taken, in which case the
        /// earlier entry stays.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Params = new System.Collections.Generic.List<int>();
            Rules = new System.Collections.Generic.List<TokenRule>();
            States = new System.Collections.Generic.List<StringValue>();
            Tokens = new System.Collections.Generic.List<ConditionTokenType>();
            if (sr != null)
            {
                int arrayID = 0;
                long staticID = 0;
                ReadItem fieldReadItem = null;
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    TokenGroup_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (TokenGroup_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(TokenGroup_ObjectID))
                        ClassCreator.AllStaticObjects[TokenGroup_ObjectID] = this;
                }
                OnlyEncounter = sr.ReadBoolean("OnlyEncounter");
                fieldReadItem = sr.ReadObject("Params");
                int count;
                if (fieldReadItem != null)
                {
                    count = fieldReadItem.ReadInt32("Count");
                    // The Count key sizes the list. Each value is then read by its indexed key,
                    // "Params[0]", "Params[1]" and so on.
                    Params = new System.Collections.Generic.List<int>(new int[count]);
                    for (int i_Params = 0; i_Params < count; i_Params++)
                        Params[i_Params] = fieldReadItem.ReadInt32("Params[" + i_Params + "]");
                }
                Invisible = sr.ReadBoolean("Invisible");
                HasDiscovery = sr.ReadBoolean("HasDiscovery");
                fieldReadItem = sr.ReadObject("Rules");
                if (fieldReadItem != null)
                {
                    count = fieldReadItem.ReadInt32("Count");
                    // Preallocated with nulls, so elements with no key, or with an unregistered
                    // ObjectID, stay null.
                    Rules = new System.Collections.Generic.List<TokenRule>(new TokenRule[count]);
                    for (int i_Rules = 0; i_Rules < count; i_Rules++)
                    {
                        // An ObjectID key uses the registered static object. Otherwise a Hash key
                        // reuses an object already read under that hash in the string reader's
                        // cache. Otherwise a new TokenRule is read from the nested "Rules[i]"
                        // object and cached under its hash once it has been read. A hash of 0
                        // means nothing is cached.
                        if (fieldReadItem.Exists("Rules[" + i_Rules + "].ObjectID"))
                        {
                            staticID = fieldReadItem.ReadInt64("Rules[" + i_Rules + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                Rules[i_Rules] = (TokenRule)ClassCreator.StaticObjects[staticID];
                        }
                        else if (fieldReadItem.Exists("Rules[" + i_Rules + "]") || fieldReadItem.Exists("Rules[" + i_Rules + "].Hash"))
                        {
                            arrayID = fieldReadItem.ReadInt32("Rules[" + i_Rules + "].Hash");
                            if (arrayID != 0 && fieldReadItem.StringReader.Exists(arrayID))
                                Rules[i_Rules] = (TokenRule)fieldReadItem.StringReader.Objects[arrayID];
                            else
                            {
                                Rules[i_Rules] = new TokenRule();
                                ReadItem newFieldReadItem = fieldReadItem.ReadObject("Rules[" + i_Rules + "]");
                                // isStatic is passed down, so nested elements register their own
                                // static IDs under the same rule.
                                Rules[i_Rules].Deserialize(newFieldReadItem, isStatic);
                                if (arrayID != 0)
                                    fieldReadItem.StringReader.Objects[arrayID] = Rules[i_Rules];
                            }
                        }
                    }
                }
                fieldReadItem = sr.ReadObject("States");
                if (fieldReadItem != null)
                {
                    count = fieldReadItem.ReadInt32("Count");
                    // States resolve the same way, creating a StringValue for an inline entry.
                    States = new System.Collections.Generic.List<StringValue>(new StringValue[count]);
                    for (int i_States = 0; i_States < count; i_States++)
                    {
                        if (fieldReadItem.Exists("States[" + i_States + "].ObjectID"))
                        {
                            staticID = fieldReadItem.ReadInt64("States[" + i_States + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                States[i_States] = (StringValue)ClassCreator.StaticObjects[staticID];
                        }
                        else if (fieldReadItem.Exists("States[" + i_States + "]") || fieldReadItem.Exists("States[" + i_States + "].Hash"))
                        {
                            arrayID = fieldReadItem.ReadInt32("States[" + i_States + "].Hash");
                            if (arrayID != 0 && fieldReadItem.StringReader.Exists(arrayID))
                                States[i_States] = (StringValue)fieldReadItem.StringReader.Objects[arrayID];
                            else
                            {
                                States[i_States] = new StringValue();
                                ReadItem newFieldReadItem = fieldReadItem.ReadObject("States[" + i_States + "]");
                                States[i_States].Deserialize(newFieldReadItem, isStatic);
                                if (arrayID != 0)
                                    fieldReadItem.StringReader.Objects[arrayID] = States[i_States];
                            }
                        }
                    }
                }
                // The three tag and ID values are read by the same keys Serialize writes.
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                fieldReadItem = sr.ReadObject("Tokens");
                if (fieldReadItem != null)
                {
                    count = fieldReadItem.ReadInt32("Count");
                    // Tokens resolve like Rules. An inline entry is rebuilt as a
                    // ConditionTokenType and read with its own Deserialize.
                    Tokens = new System.Collections.Generic.List<ConditionTokenType>(new ConditionTokenType[count]);
                    for (int i_Tokens = 0; i_Tokens < count; i_Tokens++)
                    {
                        if (fieldReadItem.Exists("Tokens[" + i_Tokens + "].ObjectID"))
                        {
                            staticID = fieldReadItem.ReadInt64("Tokens[" + i_Tokens + "].ObjectID");
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                Tokens[i_Tokens] = (ConditionTokenType)ClassCreator.StaticObjects[staticID];
                        }
                        else if (fieldReadItem.Exists("Tokens[" + i_Tokens + "]") || fieldReadItem.Exists("Tokens[" + i_Tokens + "].Hash"))
                        {
                            arrayID = fieldReadItem.ReadInt32("Tokens[" + i_Tokens + "].Hash");
                            if (arrayID != 0 && fieldReadItem.StringReader.Exists(arrayID))
                                Tokens[i_Tokens] = (ConditionTokenType)fieldReadItem.StringReader.Objects[arrayID];
                            else
                            {
                                Tokens[i_Tokens] = new ConditionTokenType();
                                ReadItem newFieldReadItem = fieldReadItem.ReadObject("Tokens[" + i_Tokens + "]");
                                Tokens[i_Tokens].Deserialize(newFieldReadItem, isStatic);
                                if (arrayID != 0)
                                    fieldReadItem.StringReader.Objects[arrayID] = Tokens[i_Tokens];
                            }
                        }
                    }
                }
            }
        }

    }
}
