/*
 * Holds one environmental condition record: its abilities, modifiers, a condition token, tag ids
 * for effect, name and description, timing values and a remove-after-trigger flag. The record can
 * be copied and converted through several formats: a fixed-order binary stream, a keyed binary
 * stream that can skip fields, a list of dictionaries, an item stream of FSItem entries and a
 * GStringWriter object tree. Mod data can also be laid over it. In every format, a child with a
 * nonzero static object id that is registered in ClassCreator.StaticObjects is written as that id
 * only. Other children are written in full the first time and as a back-reference after that,
 * using a per-pass table on the writer and reader. Each reader has to consume fields in the same
 * order and shape as its matching writer, so the two sides of a format must be changed together.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine {
    /// <summary>
    /// Inherits Abilities, Effect, Period, TriggerImmediately, DefaultValue, TokenType, ID, Name
    /// and Description from EnviromentalEffectType, and adds Modifiers and RemoveAfterTrigger;
    /// every serializer below handles the inherited and added fields together in one fixed order.
    /// </summary>
    public class EnviromentalConditionType : EnviromentalEffectType, IPackable, IClonable {
        /// <summary>
        /// Slot index this object received in the pack list during the most recent Pack pass; it is
        /// read together with Pack_ID to return a reference string when the same object is reached
        /// again.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Id of the Pack pass that last stored this object; it is compared with the current pass
        /// id so an object packed in an earlier pass is packed again instead of being treated as
        /// already present.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Registry id for this instance, returned through Static_ObjectID. Zero means the object
        /// is written in full by every serializer. Only Deserialize with isStatic assigns it here;
        /// the copy constructor leaves it at zero.
        /// </summary>
        public long EnviromentalConditionType_ObjectID = 0;

        /// <summary>
        /// Pack and Save write this flag only when it is true, so a reader that finds no entry
        /// leaves it false; Clear resets it to false.
        /// </summary>
        public bool RemoveAfterTrigger;

        /// <summary>
        /// Starts as an empty list, but the binary readers set it to null when the stored count is
        /// -1, so code that reads it must handle null.
        /// </summary>
        public List<EncounterModifier> Modifiers = new List<EncounterModifier>();

        /// <summary>
        /// Hook raised for each instance built through the parameterless constructor, including the
        /// ones made by UnPack and the deserializers; the copy constructor does not raise it, so
        /// clones are not reported.
        /// </summary>
        public static Action<EnviromentalConditionType> OnObjectCreated;

		/// <summary>
		/// Fills the ReadField table once per process with one reader per field for
		/// DeserializeFieldVersionSafe. Each reader is stored under two keys: GetHash of a number
		/// pair and GetHash of the field and type names. The keyed writer emits both keys for every
		/// field, so a field can be found by either one.
		/// </summary>
		static EnviromentalConditionType()
		{
		    // Reads a list written by SerializeBinVersionSafe: an int count, where -1 means null.
		    // Each element starts with an int: -1 for null, -2 followed by an int64 registry id,
		    // which gives null if the id is zero or not registered, or else a back-reference key
		    // for this stream. If the key is new, a type name string follows, and
		    // ClassCreator.Create builds the object from it; a null result, or one that is not an
		    // Ability, is added as null.
		    ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(1695843845339761323L, 1549457072735065385L)] = (br, obj) => {
		        int refType = 0;
		        int countType = 0;
		        countType = br.ReadInt32();
		        if (countType == -1) {
		            obj.Abilities = null;
		        } else {
		            obj.Abilities = new List<Ability>();
		            for (int i = 0; i < countType; i++) {
		                refType = br.ReadInt32();
		                if (refType == -1) {
		                    obj.Abilities.Add(null);
		                } else if (refType == -2) {
		                    Int64 objectID = br.ReadInt64();
		                    if ((objectID != 0) && (ClassCreator.StaticObjects.ContainsKey (objectID))) {
		                        obj.Abilities.Add((Ability)ClassCreator.StaticObjects[objectID]);
		                    } else {
		                        obj.Abilities.Add(null);
		                    }
		                } else {
		                    if (br.ContainReadObject(refType)) {
		                        obj.Abilities.Add ((Ability)br.GetReadObject(refType));
		                    } else {
		                        var refObj = ClassCreator.Create(br.ReadString()) as Ability;
		                        if (refObj != null) {
                                    // The new object is stored under its key before its fields are
                                    // read, so a back-reference to the same key inside its own
                                    // data resolves to this instance rather than creating a second
                                    // one.
                                    br.AddToReadObject(refType, refObj);
                                    refObj.DeserializeBinVersionSafe(br);
		                        }
		                        obj.Abilities.Add(refObj);
		                    }
		                }
		            }
		        }
		    };
		    // Effect, Name and Description are stored as int64 tag ids, not as the objects
		    // themselves, so each of these readers only assigns the id.
		    ReadField[Utils.GetHash("Effect", "long")] = ReadField[Utils.GetHash(2843148910250275287L, 8L)] = (br, obj) => {
		        obj.Effect_TagID = br.ReadInt64();
		    };
		    ReadField[Utils.GetHash("Period", "int")] = ReadField[Utils.GetHash(7386490585525416027L, 1L)] = (br, obj) => {
		        obj.Period = br.ReadInt32();
		    };
		    ReadField[Utils.GetHash("TriggerImmediately", "bool")] = ReadField[Utils.GetHash(4576278335151442465L, 3L)] = (br, obj) => {
		        obj.TriggerImmediately = br.ReadBool ();
		    };
		    ReadField[Utils.GetHash("DefaultValue", "int")] = ReadField[Utils.GetHash(8622515273209181698L, 1L)] = (br, obj) => {
		        obj.DefaultValue = br.ReadInt32();
		    };
		    // A single reference uses the same prefix scheme as one list element: -1 for null, -2
		    // with a registry id, or a stream key followed by a type name and body the first time
		    // that key appears.
		    ReadField[Utils.GetHash("TokenType", "ConditionTokenType")] = ReadField[Utils.GetHash(8046054543991207918L, 6304981671079182696L)] = (br, obj) => {
		        int refType = 0;
		        refType = br.ReadInt32();
		        if (refType == -1) {
		            obj.TokenType = null;
		        } else if (refType == -2) {
		            Int64 objectID = br.ReadInt64();
		            if ((objectID != 0) && (ClassCreator.StaticObjects.ContainsKey (objectID))) {
		                obj.TokenType = (ConditionTokenType)ClassCreator.StaticObjects[objectID];
		            } else {
		                obj.TokenType = null;
		            }
		        } else {
		            if (br.ContainReadObject(refType)) {
		                obj.TokenType = (ConditionTokenType)br.GetReadObject(refType);
		            } else {
		                obj.TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
		                if (obj.TokenType != null) {
                            br.AddToReadObject(refType, obj.TokenType);
                            obj.TokenType.DeserializeBinVersionSafe(br);
		                }
		            }
		        }
		    };
		    ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393L, 8L)] = (br, obj) => {
		        obj.ID = br.ReadInt64();
		    };
		    ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977L, 8L)] = (br, obj) => {
		        obj.Name_TagID = br.ReadInt64();
		    };
		    ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104L, 8L)] = (br, obj) => {
		        obj.Description_TagID = br.ReadInt64();
		    };
		    // Same encoding as the Abilities reader. Resolved elements are EncounterModifier; a
		    // missing registry entry or a failed creation adds a null element, so the list length
		    // still matches the stored count.
		    ReadField[Utils.GetHash("Modifiers", "List<EncounterModifier>")] = ReadField[Utils.GetHash(5591385684637227483L, 6162353374760494304L)] = (br, obj) => {
		        int refType = 0;
		        int countType = 0;
		        countType = br.ReadInt32();
		        if (countType == -1) {
		            obj.Modifiers = null;
		        } else {
		            obj.Modifiers = new List<EncounterModifier>();
		            for (int i = 0; i < countType; i++) {
		                refType = br.ReadInt32();
		                if (refType == -1) {
		                    obj.Modifiers.Add(null);
		                } else if (refType == -2) {
		                    Int64 objectID = br.ReadInt64();
		                    if ((objectID != 0) && (ClassCreator.StaticObjects.ContainsKey (objectID))) {
		                        obj.Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[objectID]);
		                    } else {
		                        obj.Modifiers.Add(null);
		                    }
		                } else {
		                    if (br.ContainReadObject(refType)) {
		                        obj.Modifiers.Add ((EncounterModifier)br.GetReadObject(refType));
		                    } else {
		                        var refObj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
		                        if (refObj != null) {
                                    br.AddToReadObject(refType, refObj);
                                    refObj.DeserializeBinVersionSafe(br);
		                        }
		                        obj.Modifiers.Add(refObj);
		                    }
		                }
		            }
		        }
		    };
		    ReadField[Utils.GetHash("RemoveAfterTrigger", "bool")] = ReadField[Utils.GetHash(6811517171504642677L, 3L)] = (br, obj) => {
		        obj.RemoveAfterTrigger = br.ReadBool ();
		    };
		}


        /// <summary>
        /// Signature shared by all field readers: each one consumes exactly its field's bytes from
        /// the reader and assigns the result to the given instance.
        /// </summary>
        private delegate void DReadEnviromentalConditionTypeField(GBufferReader br, EnviromentalConditionType obj);
        /// <summary>
        /// Static table keyed by the hash strings read from the stream, shared by every instance;
        /// once the static constructor has run it is only read.
        /// </summary>
        private static Dictionary<string, DReadEnviromentalConditionTypeField> ReadField = new Dictionary<string, DReadEnviromentalConditionTypeField>();

        public override string EditorObjectName
        {
            get; set;
        } = "EnviromentalConditionType";

        /// <summary>
        /// The serializers check this value to decide whether a child is written as a registry id
        /// or in full; it returns this class's own id field.
        /// </summary>
        public override long Static_ObjectID
        {
            get { return EnviromentalConditionType_ObjectID; }
        }

        /// <summary>
        /// base() runs first, so the hook receives an instance whose base state is already set up.
        /// </summary>
        public EnviromentalConditionType () : base()
        {
            OnObjectCreated?.Invoke(this);
        }

        /// <summary>
        /// Always asks the base for a shallow list; the goInDeep argument is not passed on, unlike
        /// in GetAbilityFieldList.
        /// </summary>
        public override void GetFieldList (List<object> list, bool goInDeep = false) {
            base.GetFieldList(list, false);
        }

		public override void GetAbilityFieldList (List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
		}

        ~EnviromentalConditionType () {
        }

        /// <summary>
        /// Shallow copy. The Abilities and Modifiers lists and TokenType become the same instances
        /// as in the source, so a later change to a list is seen through both objects. Fields not
        /// assigned here, such as the effect, name and description tag ids, keep their current
        /// values. A null argument changes nothing.
        /// </summary>
        public void CopyFrom (EnviromentalConditionType obj) {
            if (obj == null) {
                return;
            }
			this.Abilities = obj.Abilities;
			this.Period = obj.Period;
			this.TriggerImmediately = obj.TriggerImmediately;
			this.DefaultValue = obj.DefaultValue;
			this.TokenType = obj.TokenType;
			this.ID = obj.ID;
			this.Modifiers = obj.Modifiers;
			this.RemoveAfterTrigger = obj.RemoveAfterTrigger;
        }

        /// <summary>
        /// Copy constructor used by all three Clone methods. It builds new lists and copies each
        /// element: elements whose Static_ObjectID is registered are shared, others are copied with
        /// their own copy constructor, and null entries stay null. For example, a source list of [A
        /// with a registered id, null, B unregistered] becomes [the same A, null, new Ability(B)].
        /// </summary>
        public EnviromentalConditionType (EnviromentalConditionType obj) {
            if (obj == null) {
                return;
            }
			if (obj.Abilities != null) {
				this.Abilities = new List<Ability>();
				for (int i = 0; i < obj.Abilities.Count; i++)
				{
					if (obj.Abilities[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i].Static_ObjectID)) {
							this.Abilities.Add(obj.Abilities[i]);
						} else {
							this.Abilities.Add(new Ability(obj.Abilities[i]));
						}
					} else {
						this.Abilities.Add(null);
					}
				}
			} else {
				this.Abilities = null;
			}
			this.Effect_TagID = obj.Effect_TagID;
			this.Period = obj.Period;
			this.TriggerImmediately = obj.TriggerImmediately;
			this.DefaultValue = obj.DefaultValue;
			// TokenType is shared with the source in both branches, so the copy and the source
			// point to the same ConditionTokenType whether or not it is registered.
			if (obj.TokenType != null) {
				if (ClassCreator.StaticObjects.ContainsKey(obj.TokenType.Static_ObjectID)) {
					this.TokenType = obj.TokenType;
				} else {
					this.TokenType = obj.TokenType;
				}
			} else {
				this.TokenType = null;
			}
			// The copy gets a new identity from Uin.NewUIN instead of the source ID, so saving
			// both does not produce two records with the same ID.
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
			if (obj.Modifiers != null) {
				this.Modifiers = new List<EncounterModifier>();
				for (int i = 0; i < obj.Modifiers.Count; i++)
				{
					if (obj.Modifiers[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.Modifiers[i].Static_ObjectID)) {
							this.Modifiers.Add(obj.Modifiers[i]);
						} else {
							this.Modifiers.Add(new EncounterModifier(obj.Modifiers[i]));
						}
					} else {
						this.Modifiers.Add(null);
					}
				}
			} else {
				this.Modifiers = null;
			}
			this.RemoveAfterTrigger = obj.RemoveAfterTrigger;
        }

        /// <summary>
        /// Modifiers is emptied in place rather than replaced, so another object that shares this
        /// list instance, such as one filled by CopyFrom, sees it emptied too; base.Clear then
        /// resets the inherited fields.
        /// </summary>
        public override void Clear ()
        {
			if (Modifiers != null) {
				Modifiers.Clear();
			}
			RemoveAfterTrigger = false;

            base.Clear();
        }
            
        /// <summary>
        /// Clone, CloneObject and CloneParent all delegate to the copy constructor and differ only
        /// in their return type.
        /// </summary>
        public EnviromentalConditionType Clone ()
        {
            return new EnviromentalConditionType(this);
        }

        public object CloneObject ()
        {
            return new EnviromentalConditionType(this);
        }

        public EnviromentalEffectType CloneParent ()
        {
            return new EnviromentalConditionType(this);
        }

        /// <summary>
        /// Starts a new pack pass. The current tick count is used as the pass id, so Pack_ID values
        /// left over from earlier passes do not match and every object reached is stored again.
        /// UnPackObject later reads the root from slot 0.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            var packID = DateTime.Now.Ticks;

            this.Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string of the form type name, '#', number. A registered static
        /// object returns its registry id. An object already stored in this pass returns its slot.
        /// Otherwise a new dictionary is appended, and its slot and pass id are recorded before the
        /// children are packed, so a cycle back to this object gets the short form. For example, a
        /// first visit that lands in slot 3 returns "EnviromentalConditionType#3".
        /// </summary>
        public override object Pack (List<Dictionary<string, object>> packList, long packID)
        {
            var typeName = this.GetType().Name;

            if ((Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
                return typeName + "#" + Static_ObjectID;
            } else if (Pack_ID == packID) {
                return typeName + "#" + Pack_Num;
            }

            var dict = new Dictionary<string, object>();

            // The dictionary is added to the list before it is filled, so child objects packed
            // during the fill take later slots and this object keeps the slot number returned
            // here.
            int num = packList.AddItem<Dictionary<string, object>>(dict);
            Pack_ID = packID;
            Pack_Num = num;

            dict["Pack_Num"] = num;
			// Each list element is replaced by the reference string its own Pack returns. A null
			// list adds no key at all, so UnPack leaves that list as it was after construction.
			if (Abilities != null) {
				var list0 = new List<object>();
				foreach (var item0 in Abilities)
				{
					list0.Add(item0.Pack(packList, packID));
				}
				dict["Abilities"] = list0;
			}
			// Tag-id fields are stored as decimal strings, and only when the matching object
			// resolves to non-null; UnPack converts the strings back with Convert.ToInt64.
			if (Effect != null) {
				dict["Effect"] = Effect_TagID.ToString();
			}
			dict["Period"] = Period;
			dict["TriggerImmediately"] = TriggerImmediately;
			dict["DefaultValue"] = DefaultValue;
			if (TokenType != null) {
				dict["TokenType"] = TokenType.Pack(packList, packID);
			}
			dict["ID"] = ID.ToString();
			if (Name != null) {
				dict["Name"] = Name_TagID.ToString();
			}
			if (Description != null) {
				dict["Description"] = Description_TagID.ToString();
			}
			if (Modifiers != null) {
				var list0 = new List<object>();
				foreach (var item0 in Modifiers)
				{
					list0.Add(item0.Pack(packList, packID));
				}
				dict["Modifiers"] = list0;
			}
			// The key is present only when the flag is true, which keeps the dictionaries small;
			// absence means false on unpack.
			if (RemoveAfterTrigger) {
				dict["RemoveAfterTrigger"] = RemoveAfterTrigger;
			}

            return typeName + "#" + num;
        }

        /// <summary>
        /// Returns null for a null list, an empty list or a null first slot. Otherwise it unpacks
        /// from slot 0 with a fresh object table, so shared references are resolved only within
        /// this one call.
        /// </summary>
        public static EnviromentalConditionType UnPackObject(List<Dictionary<string, object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                var objList = new Dictionary<int, object>();
                return (EnviromentalConditionType)UnPack(packList, 0, objList);
            } else {
                return null;
            }
        }

        /// <summary>
        /// The id is a registry id when its upper 32 bits are nonzero, and a slot index otherwise.
        /// For example, 3 &gt;&gt; 32 is 0, so id 3 reads slot 3, while (1L &lt;&lt; 32) + 7 is
        /// looked up in ClassCreator.StaticObjects, and an unregistered id gives null. An index at
        /// or past the end of the list also gives null.
        /// </summary>
        public static object UnPack (List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if((id >> 32) != 0) {
                if (ClassCreator.StaticObjects.ContainsKey(id)) {
                    return ClassCreator.StaticObjects[id];
                } else {
                    return null;
                }
            } else {
                var num = (int)id;
                object outObj = null;

                // A slot already unpacked in this call is returned as the same instance, so two
                // references to one slot share one object.
                if (objList.TryGetValue(num, out outObj)) {
                    return outObj;
                }

                if (num < packList.Count) {
                    Dictionary<string, object> dict = packList[num];

                    var obj = new EnviromentalConditionType();
                    // The new object is cached before its fields are read, so a reference back to
                    // this slot from inside its children returns this instance instead of
                    // recursing.
                    objList[num] = obj;

					if (dict.TryGetValue("Pack_Num", out outObj)) {
						obj.Pack_Num = Convert.ToInt32(outObj);
					}
					// Each stored element is the reference string written by Pack, and it is
					// resolved through ClassCreator.UnPack with the same object table.
					if (dict.TryGetValue("Abilities", out outObj)) {
						var list0 = (List<object>)outObj;
						obj.Abilities = new List<Ability>(list0.Count);
						foreach (var item0 in list0)
						{
							obj.Abilities.Add((Ability)ClassCreator.UnPack (item0, packList, objList));
						}
					}
					if (dict.TryGetValue("Effect", out outObj)) {
						obj.Effect_TagID = Convert.ToInt64(outObj);
					}
					if (dict.TryGetValue("Period", out outObj)) {
						obj.Period = Convert.ToInt32(outObj);
					}
					if (dict.TryGetValue("TriggerImmediately", out outObj)) {
						obj.TriggerImmediately = Convert.ToBoolean(outObj);
					}
					if (dict.TryGetValue("DefaultValue", out outObj)) {
						obj.DefaultValue = Convert.ToInt32(outObj);
					}
					// TokenType is resolved the same way as list elements, from the single
					// reference string stored under its key.
					if (dict.TryGetValue("TokenType", out outObj)) {
						obj.TokenType = (ConditionTokenType)ClassCreator.UnPack (outObj, packList, objList);
					}
					if (dict.TryGetValue("ID", out outObj)) {
						obj.ID = Convert.ToInt64(outObj);
					}
					if (dict.TryGetValue("Name", out outObj)) {
						obj.Name_TagID = Convert.ToInt64(outObj);
					}
					if (dict.TryGetValue("Description", out outObj)) {
						obj.Description_TagID = Convert.ToInt64(outObj);
					}
					if (dict.TryGetValue("Modifiers", out outObj)) {
						var list0 = (List<object>)outObj;
						obj.Modifiers = new List<EncounterModifier>(list0.Count);
						foreach (var item0 in list0)
						{
							obj.Modifiers.Add((EncounterModifier)ClassCreator.UnPack (item0, packList, objList));
						}
					}
					if (dict.TryGetValue("RemoveAfterTrigger", out outObj)) {
						obj.RemoveAfterTrigger = Convert.ToBoolean(outObj);
					}
                    return obj; 
                } else {
                    return null;
                }
            }
        }

        public override void SerializeToBinFile (string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
        }
        
        public override void SerializeToBinFileZip (string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// The writer is disposed when the using block ends, so the byte array has to be taken with
        /// ToArray inside the block.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (var bw = new GBufferWriter ()) {
                this.SerializeBin (bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter ()) {
                this.SerializeBin (bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Fixed-order binary format: the type name, then every field in the order shown, with no
        /// keys or lengths. DeserializeBin reads the same sequence with no checks, so adding,
        /// removing or reordering a field here needs the same change there, and breaks data that
        /// was already written.
        /// </summary>
        public override void SerializeBin( GBufferWriter bw)
        {
            // For a nested object, this leading name is what the parent's reader passes to
            // ClassCreator.Create; DeserializeBin(byte[]) skips it at the top level.
            bw.Write("EnviromentalConditionType");

			if (Abilities == null) {
				bw.Write(-1);
			} else {
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] == null) {
						bw.Write(-1);
					} else if (Abilities[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					} else {
					    // HashID is the back-reference key. The body is written only the first
					    // time a key appears in this writer; later occurrences write the key
					    // alone, and the reader's ContainReadObject table mirrors this.
					    int hashID = Abilities[i].HashID;
						bw.Write(hashID);
					    if (bw.ContainSavedObject(hashID) == false) {
					        bw.AddToSaveObject(hashID);
							Abilities[i].SerializeBin(bw);
						}
					}
				}
			}
			// Effect, Name and Description are written as raw int64 tag ids; Period and
			// DefaultValue as int32; the flags as bool.
			bw.Write(Effect_TagID);
			bw.Write(Period);
			bw.Write(TriggerImmediately);
			bw.Write(DefaultValue);
			if (TokenType == null) {
				bw.Write(-1);
			} else if (TokenType.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			} else {
			    int hashID = TokenType.HashID;
				bw.Write(hashID);
			    if (bw.ContainSavedObject(hashID) == false) {
			        bw.AddToSaveObject(hashID);
					TokenType.SerializeBin(bw);
				}
			}
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if (Modifiers == null) {
				bw.Write(-1);
			} else {
				bw.Write(Modifiers.Count);
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] == null) {
						bw.Write(-1);
					} else if (Modifiers[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					} else {
					    int hashID = Modifiers[i].HashID;
						bw.Write(hashID);
					    if (bw.ContainSavedObject(hashID) == false) {
					        bw.AddToSaveObject(hashID);
							Modifiers[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(RemoveAfterTrigger);

        }

        public override void SerializeToBinFileVersionSafe (string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        
        public override void SerializeToBinFileVersionSafeZip (string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public override byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter ()) {
                this.SerializeBinVersionSafe (bw);
                return bw.ToArray();
            }
        }

        public override byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter ()) {
                this.SerializeBinVersionSafe (bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Keyed binary format: the type name, the field count, then for each field two key
        /// strings, an int end position and the value. The count written next must equal the number
        /// of field blocks; adding a field needs a new block, a higher count and a matching
        /// ReadField entry.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("EnviromentalConditionType");

            bw.Write(11);

            #region Field "Abilities" class type

        // The number-pair key is written first and is the one DeserializeFieldVersionSafe tries
        // first; the name-and-type key is its fallback.
        bw.Write(Utils.GetHash(1695843845339761323L, 1549457072735065385L));
        bw.Write (Utils.GetHash("Abilities", "List<Ability>"));
        // Reserves space for the end position: the current position is written as a placeholder
        // and is overwritten once the value's size is known.
        int posFieldSize0 = bw.Position;
        bw.Write(posFieldSize0);

			if (Abilities == null) {
				bw.Write(-1);
			} else {
				bw.Write(Abilities.Count);
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] == null) {
						bw.Write(-1);
					} else if (Abilities[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Abilities[i].Static_ObjectID);
					} else {
					    int hashID = Abilities[i].HashID;
						bw.Write(hashID);
					    if (bw.ContainSavedObject(hashID) == false) {
					        bw.AddToSaveObject(hashID);
							// Nested objects are written with their keyed writer too, to match the
							// keyed readers in the ReadField table.
							Abilities[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
        // Back-patch: for example, if the placeholder was written at position 40 and the value
        // ends at 95, the writer seeks to 40, writes 95 there and returns to 95. A reader that
        // does not know the field can then jump straight to 95.
        int posEndField0 = bw.Position;
        bw.Position = posFieldSize0;
        bw.Write(posEndField0);
        bw.Position = posEndField0;



            #endregion

            #region Field "Effect" 'long' type

        bw.Write(Utils.GetHash(2843148910250275287L, 8L));
        bw.Write (Utils.GetHash("Effect", "long"));
        int posFieldSize2 = bw.Position;
        bw.Write(posFieldSize2);

			bw.Write(Effect_TagID);
        int posEndField2 = bw.Position;
        bw.Position = posFieldSize2;
        bw.Write(posEndField2);
        bw.Position = posEndField2;



            #endregion

            #region Field "Period" 'int' type

        bw.Write(Utils.GetHash(7386490585525416027L, 1L));
        bw.Write (Utils.GetHash("Period", "int"));
        int posFieldSize3 = bw.Position;
        bw.Write(posFieldSize3);

			bw.Write(Period);
        int posEndField3 = bw.Position;
        bw.Position = posFieldSize3;
        bw.Write(posEndField3);
        bw.Position = posEndField3;



            #endregion

            #region Field "TriggerImmediately" 'bool' type

        bw.Write(Utils.GetHash(4576278335151442465L, 3L));
        bw.Write (Utils.GetHash("TriggerImmediately", "bool"));
        int posFieldSize4 = bw.Position;
        bw.Write(posFieldSize4);

			bw.Write(TriggerImmediately);
        int posEndField4 = bw.Position;
        bw.Position = posFieldSize4;
        bw.Write(posEndField4);
        bw.Position = posEndField4;



            #endregion

            #region Field "DefaultValue" 'int' type

        bw.Write(Utils.GetHash(8622515273209181698L, 1L));
        bw.Write (Utils.GetHash("DefaultValue", "int"));
        int posFieldSize5 = bw.Position;
        bw.Write(posFieldSize5);

			bw.Write(DefaultValue);
        int posEndField5 = bw.Position;
        bw.Position = posFieldSize5;
        bw.Write(posEndField5);
        bw.Position = posEndField5;



            #endregion

            #region Field "TokenType" class type

        // A single reference uses the same prefix scheme as one list element: -1, -2 with a
        // registry id, or a back-reference key with the body only on its first appearance.
        bw.Write(Utils.GetHash(8046054543991207918L, 6304981671079182696L));
        bw.Write (Utils.GetHash("TokenType", "ConditionTokenType"));
        int posFieldSize6 = bw.Position;
        bw.Write(posFieldSize6);

			if (TokenType == null) {
				bw.Write(-1);
			} else if (TokenType.Static_ObjectID != 0) {
				bw.Write(-2);
				bw.Write(TokenType.Static_ObjectID);
			} else {
			    int hashID = TokenType.HashID;
				bw.Write(hashID);
			    if (bw.ContainSavedObject(hashID) == false) {
			        bw.AddToSaveObject(hashID);
					TokenType.SerializeBinVersionSafe(bw);
				}
			}
        int posEndField6 = bw.Position;
        bw.Position = posFieldSize6;
        bw.Write(posEndField6);
        bw.Position = posEndField6;



            #endregion

            #region Field "ID" 'long' type

        bw.Write(Utils.GetHash(3854986338613201393L, 8L));
        bw.Write (Utils.GetHash("ID", "long"));
        int posFieldSize7 = bw.Position;
        bw.Write(posFieldSize7);

			bw.Write(ID);
        int posEndField7 = bw.Position;
        bw.Position = posFieldSize7;
        bw.Write(posEndField7);
        bw.Position = posEndField7;



            #endregion

            #region Field "Name" 'long' type

        bw.Write(Utils.GetHash(8034326776488789977L, 8L));
        bw.Write (Utils.GetHash("Name", "long"));
        int posFieldSize8 = bw.Position;
        bw.Write(posFieldSize8);

			bw.Write(Name_TagID);
        int posEndField8 = bw.Position;
        bw.Position = posFieldSize8;
        bw.Write(posEndField8);
        bw.Position = posEndField8;



            #endregion

            #region Field "Description" 'long' type

        bw.Write(Utils.GetHash(1699941084605888104L, 8L));
        bw.Write (Utils.GetHash("Description", "long"));
        int posFieldSize9 = bw.Position;
        bw.Write(posFieldSize9);

			bw.Write(Description_TagID);
        int posEndField9 = bw.Position;
        bw.Position = posFieldSize9;
        bw.Write(posEndField9);
        bw.Position = posEndField9;



            #endregion

            #region Field "Modifiers" class type

        bw.Write(Utils.GetHash(5591385684637227483L, 6162353374760494304L));
        bw.Write (Utils.GetHash("Modifiers", "List<EncounterModifier>"));
        int posFieldSize10 = bw.Position;
        bw.Write(posFieldSize10);

			if (Modifiers == null) {
				bw.Write(-1);
			} else {
				bw.Write(Modifiers.Count);
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] == null) {
						bw.Write(-1);
					} else if (Modifiers[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Modifiers[i].Static_ObjectID);
					} else {
					    int hashID = Modifiers[i].HashID;
						bw.Write(hashID);
					    if (bw.ContainSavedObject(hashID) == false) {
					        bw.AddToSaveObject(hashID);
							Modifiers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
        int posEndField10 = bw.Position;
        bw.Position = posFieldSize10;
        bw.Write(posEndField10);
        bw.Position = posEndField10;



            #endregion

            #region Field "RemoveAfterTrigger" 'bool' type

        // Last field block; anything written after it would not be counted in the field count and
        // would break the reader.
        bw.Write(Utils.GetHash(6811517171504642677L, 3L));
        bw.Write (Utils.GetHash("RemoveAfterTrigger", "bool"));
        int posFieldSize11 = bw.Position;
        bw.Write(posFieldSize11);

			bw.Write(RemoveAfterTrigger);
        int posEndField11 = bw.Position;
        bw.Position = posFieldSize11;
        bw.Write(posEndField11);
        bw.Position = posEndField11;



            #endregion


        }

        /// <summary>
        /// A missing file is a silent no-op, and the object keeps its current values.
        /// </summary>
        public override void DeserializeFromBinFile (string fileName)
        {
            if (System.IO.File.Exists(fileName)) {
                DeserializeBin(System.IO.File.ReadAllBytes(fileName));
            }
        }
        
        public override void DeserializeFromBinFileZip (string fileName)
        {
            if (System.IO.File.Exists(fileName)) {
                DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Skips the type name written by SerializeBin, then reads the fields; the name is not
        /// checked against this class.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (var br = new GBufferReader (data)) {
                br.ReadString();
                DeserializeBin (br);
            }
        }

        public override void DeserializeBinZip(byte[] data)
        {
            using (var br = new GBufferReader (Utils.DecompressData(data))) {
                br.ReadString();
                DeserializeBin (br);
            }
        }

        /// <summary>
        /// Expects the type name to have already been consumed, and reads the fields in exactly the
        /// order SerializeBin writes them. Reading stops at no marker, so reading data from another
        /// layout misaligns every later field.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int refType;
            int countType;

				countType = br.ReadInt32();
				if (countType == -1) {
					Abilities = null;
				} else {
					Abilities = new List<Ability>();
					for (int i = 0; i < countType; i++)
					{
						refType = br.ReadInt32();
						if (refType == -1) {
							Abilities.Add(null);
						} else if (refType == -2) {
							Int64 objectID = br.ReadInt64();
							if ((objectID != 0) && (ClassCreator.StaticObjects.ContainsKey (objectID))) {
								Abilities.Add((Ability)ClassCreator.StaticObjects[objectID]);
							} else {
								Abilities.Add(null);
							}
						} else {
							if (br.ContainReadObject(refType)) {
								Abilities.Add ((Ability)br.GetReadObject(refType));
							} else {
								// A new key is followed by a type name string. The object is
								// stored under the key before its body is read, so references back
								// to it from inside its own data resolve to this instance.
								var refObj = ClassCreator.Create(br.ReadString()) as Ability;
								if (refObj != null) {
		                            br.AddToReadObject(refType, refObj);
		                            // Nested bodies use the fixed-order reader here, matching
		                            // SerializeBin, which writes them with the fixed-order writer.
		                            refObj.DeserializeBin(br);
								}
								Abilities.Add(refObj);
							}
						}
					}
				}
			Effect_TagID = br.ReadInt64();
			Period = br.ReadInt32();
			TriggerImmediately = br.ReadBool ();
			DefaultValue = br.ReadInt32();
				// Same reference prefixes as list elements: -1 for null, -2 with a registry id, or
				// a key with the type name and body when the key is new.
				refType = br.ReadInt32();
				if (refType == -1) {
					TokenType = null;
				} else if (refType == -2) {
					Int64 objectID = br.ReadInt64();
					if ((objectID != 0) && (ClassCreator.StaticObjects.ContainsKey (objectID))) {
						TokenType = (ConditionTokenType)ClassCreator.StaticObjects[objectID];
					} else {
						TokenType = null;
					}
				} else {
					if (br.ContainReadObject(refType)) {
						TokenType = (ConditionTokenType)br.GetReadObject(refType);
					} else {
						TokenType = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
						if (TokenType != null) {
		                    br.AddToReadObject(refType, TokenType);
		                    TokenType.DeserializeBin(br);
						}
					}
				}
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
				countType = br.ReadInt32();
				if (countType == -1) {
					Modifiers = null;
				} else {
					Modifiers = new List<EncounterModifier>();
					for (int i = 0; i < countType; i++)
					{
						refType = br.ReadInt32();
						if (refType == -1) {
							Modifiers.Add(null);
						} else if (refType == -2) {
							Int64 objectID = br.ReadInt64();
							if ((objectID != 0) && (ClassCreator.StaticObjects.ContainsKey (objectID))) {
								Modifiers.Add((EncounterModifier)ClassCreator.StaticObjects[objectID]);
							} else {
								Modifiers.Add(null);
							}
						} else {
							if (br.ContainReadObject(refType)) {
								Modifiers.Add ((EncounterModifier)br.GetReadObject(refType));
							} else {
								var refObj = ClassCreator.Create(br.ReadString()) as EncounterModifier;
								if (refObj != null) {
		                            br.AddToReadObject(refType, refObj);
		                            refObj.DeserializeBin(br);
								}
								Modifiers.Add(refObj);
							}
						}
					}
				}
			// The flag is the last value in the fixed-order format, so nothing may be read after
			// it for this object.
			RemoveAfterTrigger = br.ReadBool ();
        }

        /// <summary>
        /// Skips the leading type name and builds a fresh instance, which raises OnObjectCreated,
        /// then fills it with the fixed-order reader.
        /// </summary>
        public static EnviromentalConditionType DeserializeObject(byte[] data)
        {
            using (var br = new GBufferReader (data)) {
                br.ReadString();
                return DeserializeObject (br);
            }
        }
            
        public static EnviromentalConditionType DeserializeObject(GBufferReader br)
        {
            var ret = new EnviromentalConditionType();
            
            ret.DeserializeBin (br);
            return ret;
        }

        /// <summary>
        /// Reads the field count, then that many keyed fields. Any exception stops reading, records
        /// the message through Error.AddError and returns false; fields read before the failure
        /// keep their new values, and the rest keep their old ones.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool res = true;
            try {
                int countField = br.ReadInt32();
                for (int i = 0; i < countField; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            } catch (Exception ex) {
                res = false;
                Error.AddError(ex.Message);
            }
            return res;
        }
        
        /// <summary>
        /// Reads the two key strings and the field's end position, then looks up a reader by the
        /// first key and, failing that, by the second. A reader that is found must consume exactly
        /// the field's bytes, because no seek to the end follows it. Only when both lookups miss
        /// does the position jump to the end, so a field this class does not know is skipped and
        /// the next one is read.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashStr = br.ReadString();
            string nameHash = br.ReadString();
            int posEnd = br.ReadInt32();

            if (ReadField.ContainsKey(hashStr)) {
                ReadField[hashStr](br, this);
                return;
            }
            // This message is recorded whenever the first key misses, even if the fallback lookup
            // below then succeeds.
            Error.AddError("DeserializeBinVersionSafe: HashID EnviromentalConditionType." + nameHash + " not found. Try load by hashName...");

            if (ReadField.ContainsKey(nameHash)) {
                ReadField[nameHash](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName EnviromentalConditionType." + nameHash + " not found. Goto next field.");
            br.Position = posEnd;
        }
        
        public override void DeserializeFromBinFileVersionSafeZip (string fileName)
        {
            if (System.IO.File.Exists(fileName)) {
                DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
            }
        }

        public override void DeserializeFromBinFileVersionSafe (string fileName)
        {
            if (System.IO.File.Exists(fileName)) {
                DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the leading type name and runs the keyed reader; its true or false result is
        /// discarded here, so callers only learn of failures through Error.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader (data)) {
                br.ReadString();
                DeserializeBinVersionSafe (br);
            }
        }

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var br = new GBufferReader (Utils.DecompressData(data))) {
                br.ReadString();
                DeserializeBinVersionSafe (br);
            }
        }

        public static EnviromentalConditionType DeserializeObjectVersionSafe(byte[] data)
        {
            using (var br = new GBufferReader (data)) {
                br.ReadString();
                return DeserializeObjectVersionSafe (br);
            }
        }

        /// <summary>
        /// Returns the new instance even when the keyed read failed partway through, so it may be
        /// only partly filled.
        /// </summary>
        public static EnviromentalConditionType DeserializeObjectVersionSafe(GBufferReader br)
        {
            var ret = new EnviromentalConditionType();
            
            ret.DeserializeBinVersionSafe (br);
            return ret;
        }

        /// <summary>
        /// Counts progress steps for Save. It adds one at the start and one at the end, one per
        /// nonzero scalar to match the zero values Save skips, and for each list two steps plus its
        /// elements plus one. An unregistered child is counted in full the first time its hash code
        /// is seen, and as one step after that. For example, with only Period and ID nonzero, no
        /// lists and no TokenType, there are four increments.
        /// </summary>
        public override void CalcMaxSize (ProgressCalc pc)
        {
            pc.MaxValue++;
            #region Field Abilities of List_Class type CalcMaxSize

			if (Abilities != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null) {
						// The check uses the element's own Ability_ObjectID, the same field Save
						// tests, so the counts follow the same branches Save takes.
						if (Abilities[i].Ability_ObjectID != 0) {
							pc.IncMax(1);
						} else {
							// pc.ObjSet is keyed by hash code, like fs.ObjSet in Save, so a shared
							// child is counted in full only once.
							if (!pc.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								pc.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].CalcMaxSize(pc);
							} else {
								pc.IncMax(1);
							} 
						}
					} else {
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
            #endregion
            
            #region Field Effect of Long type CalcMaxSize

			if (Effect_TagID != 0) {
				pc.IncMax(1);
			}
            #endregion
            
            #region Field Period of Int type CalcMaxSize

			if (Period != 0) {
				pc.IncMax(1);
			}
            #endregion
            
            #region Field TriggerImmediately of Bool type CalcMaxSize

			if (TriggerImmediately != false) {
				pc.IncMax(1);
			}
            #endregion
            
            #region Field DefaultValue of Int type CalcMaxSize

			if (DefaultValue != 0) {
				pc.IncMax(1);
			}
            #endregion
            
            #region Field TokenType of Class_Class type CalcMaxSize

			if (TokenType != null) {
				if (TokenType.ConditionTokenType_ObjectID != 0) {
					pc.IncMax(1);
				} else {
					if (!pc.ObjSet.Contains(TokenType.GetHashCode()))
					{
						pc.ObjSet.Add(TokenType.GetHashCode());
						TokenType.CalcMaxSize(pc);
					} else {
						pc.IncMax(1);
					} 
				}
			}
            #endregion
            
            #region Field ID of Long type CalcMaxSize

			if (ID != 0) {
				pc.IncMax(1);
			}
            #endregion
            
            #region Field Name of Long type CalcMaxSize

			if (Name_TagID != 0) {
				pc.IncMax(1);
			}
            #endregion
            
            #region Field Description of Long type CalcMaxSize

			if (Description_TagID != 0) {
				pc.IncMax(1);
			}
            #endregion
            #region Field Modifiers of List_Class type CalcMaxSize

			if (Modifiers != null) {
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] != null) {
						if (Modifiers[i].EncounterModifier_ObjectID != 0) {
							pc.IncMax(1);
						} else {
							if (!pc.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								pc.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].CalcMaxSize(pc);
							} else {
								pc.IncMax(1);
							} 
						}
					} else {
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
            #endregion
            
            #region Field RemoveAfterTrigger of Bool type CalcMaxSize

			if (RemoveAfterTrigger != false) {
				pc.IncMax(1);
			}
            #endregion
            pc.MaxValue++;
        }

        /// <summary>
        /// Computes the progress total first when a tracker is given, builds the whole item stream
        /// in memory, and writes the file only after the saver has been disposed.
        /// </summary>
        public override void Save (string fileName, ProgressCalc prg = null)
        {
            if (prg != null) {
                this.CalcMaxSize (prg);
            }
            byte[] bytes = null;
            using (var fs = new FileStringSaver (prg))
            {
                // The root item is written with this object's hash code cast to uint, so the text
                // is never negative; Load uses the same unsigned form when matching
                // back-references.
                Save(fs, "EnviromentalConditionType", "3D9896D269018FE1", ((uint)this.GetHashCode()).ToString());
                bytes = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// Same as Save, but the saver is given the file name and writes to it itself, so nothing
        /// is collected in memory here.
        /// </summary>
        public override void SaveStr (string fileName, ProgressCalc prg = null)
        {
            if (prg != null) {
                this.CalcMaxSize (prg);
            }
            using (var fs = new FileStringSaver (fileName, prg))
            {
                Save(fs, "EnviromentalConditionType", "3D9896D269018FE1", ((uint)this.GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes an 'O' item to open the object, then one item per field, then an 'E' item to
        /// close it. Class metadata is added to the opening item only when objID is non-empty; list
        /// elements pass an empty objID. Zero numbers and false flags are skipped, so Load leaves
        /// those fields at the values they already had.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "") {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "3D9896D269018FE1", FieldID = objID, KeyValue = key, Hash = objHash });
            } else {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

			#region Field Abilities of List_Class type Save

			// A list is written as an 'O' header carrying ListType, a 'P' Count item, one entry
			// per element, and an 'E' item with the same FieldID. Load relies on that closing item
			// to find the end of the list.
			if (Abilities != null) {
				fs.Write(new FSItem('O') { Name = "Abilities", FieldID = "1788D8FE0C024AAB", ListType = "List", FieldType = "Class", ClassID = "1580C6FF8F171529" , Hash = ((uint)Abilities.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString()});

				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null) {
						// A registered element becomes a 'P' item carrying only its static id;
						// Load looks it up in ClassCreator.StaticObjects.
						if (Abilities[i].Ability_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Abilities" + "[" + i + "]", StaticID = Abilities[i].Ability_ObjectID.ToString()});
						} else {
							// The first time a hash code is seen, the full object is written;
							// later ones write a 'P' item with only the hash, which Load resolves
							// through its object table. This keeps shared children shared after
							// loading.
							if (!fs.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								fs.ObjSet.Add(Abilities[i].GetHashCode());
								Abilities[i].Save(fs, "Abilities" + "[" + i + "]", "", ((uint)Abilities[i].GetHashCode()).ToString());
							} else {
								fs.Write(new FSItem('P') { Name = "Abilities" + "[" + i + "]", Hash = ((uint)Abilities[i].GetHashCode()).ToString()});
							} 
						}
					} else {
						// A null element is written as a 'P' item with Value "null"; Load turns a
						// 'P' item with no resolvable static id or hash into null.
						fs.Write(new FSItem('P') { Name = "Abilities" + "[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Abilities" , FieldID = "1788D8FE0C024AAB"});
			}
            #endregion
            
            #region Field Effect of Long type Save

			if (Effect_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Effect", FieldType = "Long", FieldID = "2774E4DEC701B1D7", Value = Effect_TagID.ToString()});
			}
            #endregion
            
            #region Field Period of Int type Save

			if (Period != 0) {
				fs.Write(new FSItem('P') { Name = "Period", FieldType = "Int", FieldID = "6682160D5F02705B", Value = Period.ToString()});
			}
            #endregion
            
            #region Field TriggerImmediately of Bool type Save

			if (TriggerImmediately != false) {
				fs.Write(new FSItem('P') { Name = "TriggerImmediately", FieldType = "Bool", FieldID = "3F8234E650048A21", Value = TriggerImmediately.ToString()});
			}
            #endregion
            
            #region Field DefaultValue of Int type Save

			if (DefaultValue != 0) {
				fs.Write(new FSItem('P') { Name = "DefaultValue", FieldType = "Int", FieldID = "77A953F4FA037602", Value = DefaultValue.ToString()});
			}
            #endregion
            
            #region Field TokenType of Class_Class type Save

			// A single reference follows the same three cases as a list element: static id, first
			// full write, or hash back-reference. Its items carry the field's class metadata,
			// which Load checks.
			if (TokenType != null) {
				if (TokenType.ConditionTokenType_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "TokenType", ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "6FA953FA5A0377EE", StaticID = TokenType.ConditionTokenType_ObjectID.ToString()});
				} else {
					if (!fs.ObjSet.Contains(TokenType.GetHashCode()))
					{
						fs.ObjSet.Add(TokenType.GetHashCode());
						TokenType.Save(fs, "TokenType", "6FA953FA5A0377EE", ((uint)TokenType.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P') { Name = "TokenType", Hash = ((uint)TokenType.GetHashCode()).ToString(), ClassID = "577FCB6CB4060168", FieldType = "Class", FieldID = "6FA953FA5A0377EE"});
					} 
				}
			}
            #endregion
            
            #region Field ID of Long type Save

			if (ID != 0) {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
			}
            #endregion
            
            #region Field Name of Long type Save

			if (Name_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
			}
            #endregion
            
            #region Field Description of Long type Save

			if (Description_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
			}
            #endregion
            #region Field Modifiers of List_Class type Save

			if (Modifiers != null) {
				fs.Write(new FSItem('O') { Name = "Modifiers", FieldID = "4D9897A7DF0199DB", ListType = "List", FieldType = "Class", ClassID = "558513BEAB0764E0" , Hash = ((uint)Modifiers.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Modifiers.Count.ToString()});

				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] != null) {
						if (Modifiers[i].EncounterModifier_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Modifiers" + "[" + i + "]", StaticID = Modifiers[i].EncounterModifier_ObjectID.ToString()});
						} else {
							if (!fs.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								fs.ObjSet.Add(Modifiers[i].GetHashCode());
								Modifiers[i].Save(fs, "Modifiers" + "[" + i + "]", "", ((uint)Modifiers[i].GetHashCode()).ToString());
							} else {
								fs.Write(new FSItem('P') { Name = "Modifiers" + "[" + i + "]", Hash = ((uint)Modifiers[i].GetHashCode()).ToString()});
							} 
						}
					} else {
						fs.Write(new FSItem('P') { Name = "Modifiers" + "[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Modifiers" , FieldID = "4D9897A7DF0199DB"});
			}
            #endregion
            
            #region Field RemoveAfterTrigger of Bool type Save

			if (RemoveAfterTrigger != false) {
				fs.Write(new FSItem('P') { Name = "RemoveAfterTrigger", FieldType = "Bool", FieldID = "5E875EC74D01FA75", Value = RemoveAfterTrigger.ToString()});
			}
            #endregion


            // Closes the object with the same name and objID it was opened with; the parent's Load
            // stops at this 'E' item.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
        }

        /// <summary>
        /// Reads the whole file into memory for the loader; a missing file changes nothing.
        /// </summary>
        public override void Load (string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName)) {
                using (var fl = new FileStringLoader (System.IO.File.ReadAllBytes(fileName), prg))
                {
                     this.Load (fl);
                }
            }
        }

        public override void LoadStr (string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName)) {
                using (var fl = new FileStringLoader (fileName, prg))
                {
                     this.Load (fl);
                }
            }
        }

		/// <summary>
		/// Reads items until an 'E' item or the end of the file and dispatches on FieldID. Nested
		/// objects consume their own closing item inside their own Load, so the first 'E' seen at
		/// this level is this object's end. An item whose FieldID matches no case is passed over.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{

            while (!sr.EndFile) {
                var curItem = sr.Read();
                if (curItem.Mode == 'E') {
                    break;
                }

                switch (curItem.FieldID) {
                    case "1788D8FE0C024AAB": {

							// The list is read only when its list type, field type and class id
							// all match. Otherwise every item up to this list's 'E' is skipped, so
							// a mismatch never misreads elements.
							if ((curItem.ListType == "List") && (curItem.FieldType == "Class") && (curItem.ClassID == "1580C6FF8F171529")) {
							FSItem nextItem = sr.Read();
							int count;
							// A Count that does not parse leaves count at 0, and the list ends up
							// empty.
							int.TryParse(nextItem.Value, out count);
							// Filling the list with count null entries lets elements be assigned
							// by index; any slot that never receives an item stays null.
							Abilities = new List<Ability>(new Ability[count]);
							for (int i = 0; i < count; i++) {
								nextItem = sr.Read();
								// An early closing item ends the loop. For example, a Count of 3
								// with only two element items leaves slot 2 null, and nothing more
								// is skipped.
								if ((nextItem.Mode == 'E') && (nextItem.FieldID == "1788D8FE0C024AAB")) {
									break;
								}
								long objID = 0;
								uint hash = 0;
								Ability value = null;
								if (!string.IsNullOrEmpty(nextItem.StaticID) && (nextItem.StaticID != "0")) {
									long.TryParse(nextItem.StaticID, out objID);
								} 
								// Resolution order: registered static id first, then a hash
								// already loaded in this stream, then a new nested object. A 'P'
								// item that matches none of these, such as the "null" entry, gives
								// null.
								if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID)) {
									value = (Ability)(ClassCreator.StaticObjects[objID]);
								} else {
									if (!string.IsNullOrEmpty(nextItem.Hash) && (nextItem.Hash != "0")) {
										uint.TryParse(nextItem.Hash, out hash);
									} 
									if ((hash != 0) && sr.Exists(hash)) {
										value = (Ability)sr.Objects[hash];
									} else {
										if (nextItem.Mode != 'P') {
											value = new Ability();
											// The new object is stored under its hash before Load
											// reads it, so back-references inside it resolve to
											// this instance.
											if (hash != 0) {
												sr.Objects[hash] = value;
											}
											value.Load(sr);
										}
									}
								}
								Abilities[i] = value;
							}
							// If the loop stopped at Count, the list's closing item has not been
							// read yet, so items are read until it. With a Count of 0 and a normal
							// list, that item is the next one.
							if ((nextItem.Mode != 'E') || (nextItem.FieldID != "1788D8FE0C024AAB")) {
								while (!sr.EndFile) {
									nextItem = sr.Read();
									if ((nextItem.Mode == 'E') && (nextItem.FieldID == "1788D8FE0C024AAB")) {
										break;
									}
								}
							}
						} else {
							while (!sr.EndFile) {
								curItem = sr.Read();
								if ((curItem.Mode == 'E') && (curItem.FieldID == "1788D8FE0C024AAB")) {
									break;
								}
							}	
						}
                    break;
                    }
                    case "2774E4DEC701B1D7": {
						if (curItem.FieldType == "Long") {
							// 'E' items end the loop before the switch, so this test passes for
							// every item that reaches it, and the value is taken from the 'P'
							// item.
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "2774E4DEC701B1D7")) {
								Effect_TagID = curItem.AsLong();
							}
						} else {
							// When the field type does not match, items are read forward until an
							// 'E' item with this FieldID.
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "2774E4DEC701B1D7")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "2774E4DEC701B1D7")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "6682160D5F02705B": {
						if (curItem.FieldType == "Int") {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "6682160D5F02705B")) {
								Period = curItem.AsInt();
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "6682160D5F02705B")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "6682160D5F02705B")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "3F8234E650048A21": {
						if (curItem.FieldType == "Bool") {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "3F8234E650048A21")) {
								TriggerImmediately = curItem.AsBool();
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "3F8234E650048A21")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "3F8234E650048A21")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "77A953F4FA037602": {
						if (curItem.FieldType == "Int") {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "77A953F4FA037602")) {
								DefaultValue = curItem.AsInt();
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "77A953F4FA037602")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "77A953F4FA037602")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "6FA953FA5A0377EE": {

							// A single reference, resolved like a list element but from the
							// field's own item. A nested 'O' item is loaded into a new
							// ConditionTokenType that is stored under its hash first; a 'P' item
							// that resolves to nothing sets TokenType to null.
							if ((curItem.FieldType == "Class") && (curItem.ClassID == "577FCB6CB4060168")) {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "6FA953FA5A0377EE")) {
								long objID = 0;
								uint hash = 0;
								ConditionTokenType value = null;
								if (!string.IsNullOrEmpty(curItem.StaticID) && (curItem.StaticID != "0")) {
									long.TryParse(curItem.StaticID, out objID);
								} 
								if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID)) {
									value = (ConditionTokenType)(ClassCreator.StaticObjects[objID]);
								} else {
									if (!string.IsNullOrEmpty(curItem.Hash) && (curItem.Hash != "0")) {
										uint.TryParse(curItem.Hash, out hash);
									} 
									if ((hash != 0) && sr.Exists(hash)) {
										value = (ConditionTokenType)sr.Objects[hash];
									} else {
										if (curItem.Mode != 'P') {
											value = new ConditionTokenType();
											if (hash != 0) {
												sr.Objects[hash] = value;
											}
											value.Load(sr);
										}
									}
								}
								TokenType = value;
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "6FA953FA5A0377EE")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "6FA953FA5A0377EE")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "357FA9A67F0609F1": {
						if (curItem.FieldType == "Long") {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "357FA9A67F0609F1")) {
								ID = curItem.AsLong();
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "357FA9A67F0609F1")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "357FA9A67F0609F1")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "6F7FA9A2B20607D9": {
						if (curItem.FieldType == "Long") {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "6F7FA9A2B20607D9")) {
								Name_TagID = curItem.AsLong();
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "6F7FA9A2B20607D9")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "6F7FA9A2B20607D9")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "17976768E706B668": {
						if (curItem.FieldType == "Long") {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "17976768E706B668")) {
								Description_TagID = curItem.AsLong();
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "17976768E706B668")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "17976768E706B668")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }
                    case "4D9897A7DF0199DB": {

							// Same procedure as Abilities: class metadata check, Count, a list
							// pre-filled with nulls, per-element resolution, then skipping to the
							// list's closing item.
							if ((curItem.ListType == "List") && (curItem.FieldType == "Class") && (curItem.ClassID == "558513BEAB0764E0")) {
							FSItem nextItem = sr.Read();
							int count;
							int.TryParse(nextItem.Value, out count);
							Modifiers = new List<EncounterModifier>(new EncounterModifier[count]);
							for (int i = 0; i < count; i++) {
								nextItem = sr.Read();
								if ((nextItem.Mode == 'E') && (nextItem.FieldID == "4D9897A7DF0199DB")) {
									break;
								}
								long objID = 0;
								uint hash = 0;
								EncounterModifier value = null;
								if (!string.IsNullOrEmpty(nextItem.StaticID) && (nextItem.StaticID != "0")) {
									long.TryParse(nextItem.StaticID, out objID);
								} 
								if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID)) {
									value = (EncounterModifier)(ClassCreator.StaticObjects[objID]);
								} else {
									if (!string.IsNullOrEmpty(nextItem.Hash) && (nextItem.Hash != "0")) {
										uint.TryParse(nextItem.Hash, out hash);
									} 
									if ((hash != 0) && sr.Exists(hash)) {
										value = (EncounterModifier)sr.Objects[hash];
									} else {
										if (nextItem.Mode != 'P') {
											value = new EncounterModifier();
											if (hash != 0) {
												sr.Objects[hash] = value;
											}
											value.Load(sr);
										}
									}
								}
								Modifiers[i] = value;
							}
							if ((nextItem.Mode != 'E') || (nextItem.FieldID != "4D9897A7DF0199DB")) {
								while (!sr.EndFile) {
									nextItem = sr.Read();
									if ((nextItem.Mode == 'E') && (nextItem.FieldID == "4D9897A7DF0199DB")) {
										break;
									}
								}
							}
						} else {
							while (!sr.EndFile) {
								curItem = sr.Read();
								if ((curItem.Mode == 'E') && (curItem.FieldID == "4D9897A7DF0199DB")) {
									break;
								}
							}	
						}
                    break;
                    }
                    case "5E875EC74D01FA75": {
						if (curItem.FieldType == "Bool") {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "5E875EC74D01FA75")) {
								RemoveAfterTrigger = curItem.AsBool();
							}
						} else {
							if ((curItem.Mode != 'E') || (curItem.Mode == 'E') && (curItem.FieldID != "5E875EC74D01FA75")) {
								while (!sr.EndFile) {
									curItem = sr.Read();
									if ((curItem.Mode == 'E') && (curItem.FieldID == "5E875EC74D01FA75")) {
                                        break;
                                    }
                                }
                             }
                        }
                    break;
                    }

                }
            }
		}

        /// <summary>
        /// Parses the text, takes the child object named after this class, and applies it only if
        /// that object has fields. The parsed tree is freed in the finally block whether or not
        /// LoadMod throws, and exceptions are passed on to the caller.
        /// </summary>
        public override void LoadMod (string data)
        {
            using (var sr = new GStringReader(data)) {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("EnviromentalConditionType");
                    try {
                        if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0)) {
                            LoadMod (item);
                        }
                    } catch (Exception ex) {
                        throw ex;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

		/// <summary>
		/// Applies a partial overlay: only keys present in the mod change anything. List entries
		/// are matched by StaticObjectID, and entries with no id or a zero id are ignored. A
		/// matching existing element receives the overlay in place. Otherwise a new element is
		/// built from the entry, appended and registered under that id. For example, an entry with
		/// id 42 and no current ability with 42 adds a new Ability, registered as 42.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) {
				return;
			}

			long objID = 0;
			ReadItem objItem = null;

			var nextItem = sr.ReadObject("Abilities");
			if (nextItem != null) {
				foreach (var item in nextItem.Fields)
				{
					var subObjectID = 0l;
					if (item.Value.Exists("StaticObjectID")) {
						subObjectID = item.Value.ReadInt64("StaticObjectID");
					}
					if (subObjectID != 0l) {
						Ability obj = null;
						// The search uses Static_ObjectID on each element, so only elements that
						// already carry a registry id can be matched by a mod entry.
						foreach (Ability item0 in Abilities) {
							if (item0.Static_ObjectID == subObjectID) {
								obj = item0;
								break;
							}
						}
						if (obj != null) {
							obj.LoadMod(item.Value);
						} else {
							if (sr.Exists("Abilities")) {
								obj = new Ability();
								obj.LoadMod(item.Value);
								Abilities.Add(obj);
								if (item.Value.Exists("StaticObjectID")) {
									obj.Ability_ObjectID = item.Value.ReadInt64("StaticObjectID");
									// Registration puts the new element in both registries, so
									// later binary, pack and item-stream readers resolve id
									// references to it, and so do ValueID lookups in mods.
									ClassCreator.StaticObjects[obj.Ability_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.Ability_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Effect")) {
				Effect_TagID = sr.ReadInt64("Effect");
			}
			if (sr.Exists("Period")) {
				Period = sr.ReadInt32("Period");
			}
			if (sr.Exists("TriggerImmediately")) {
				TriggerImmediately = sr.ReadBoolean("TriggerImmediately");
			}
			if (sr.Exists("DefaultValue")) {
				DefaultValue = sr.ReadInt32("DefaultValue");
			}
			// With ValueID, TokenType is switched to the object registered under that id in
			// AllStaticObjects, and an unknown or zero id leaves it unchanged. Without ValueID,
			// the overlay goes to the current TokenType in place, and nothing happens if it is
			// null.
			if (sr.Exists("TokenType")) {
				objItem = sr.ReadObject ("TokenType");
				if (objItem != null) {
					if (objItem.Exists("ValueID")) {
						objID = objItem.ReadInt64("ValueID");
						if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) {
							TokenType = (ConditionTokenType)ClassCreator.AllStaticObjects[objID];
						}
					} else if (TokenType != null) {
						TokenType.LoadMod(objItem);
					}
				}
			}

			// ID, Name and Description tag ids are replaced only when the mod names them.
			if (sr.Exists("ID")) {
				ID = sr.ReadInt64("ID");
			}
			if (sr.Exists("Name")) {
				Name_TagID = sr.ReadInt64("Name");
			}
			if (sr.Exists("Description")) {
				Description_TagID = sr.ReadInt64("Description");
			}
			// Modifiers are matched, overlaid, added and registered exactly as Abilities are.
			nextItem = sr.ReadObject("Modifiers");
			if (nextItem != null) {
				foreach (var item in nextItem.Fields)
				{
					var subObjectID = 0l;
					if (item.Value.Exists("StaticObjectID")) {
						subObjectID = item.Value.ReadInt64("StaticObjectID");
					}
					if (subObjectID != 0l) {
						EncounterModifier obj = null;
						foreach (EncounterModifier item0 in Modifiers) {
							if (item0.Static_ObjectID == subObjectID) {
								obj = item0;
								break;
							}
						}
						if (obj != null) {
							obj.LoadMod(item.Value);
						} else {
							if (sr.Exists("Modifiers")) {
								obj = new EncounterModifier();
								obj.LoadMod(item.Value);
								Modifiers.Add(obj);
								if (item.Value.Exists("StaticObjectID")) {
									obj.EncounterModifier_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.EncounterModifier_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.EncounterModifier_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("RemoveAfterTrigger")) {
				RemoveAfterTrigger = sr.ReadBoolean("RemoveAfterTrigger");
			}
		}

        /// <summary>
        /// Same parsing and cleanup as the string LoadMod, but it runs InitMod on the matching
        /// child object.
        /// </summary>
        public override void InitMod (string data)
        {
            using (var sr = new GStringReader(data)) {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject("EnviromentalConditionType");
                    try {
                        if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0)) {
                            InitMod (item);
                        }
                    } catch (Exception ex) {
                        throw ex;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
        }

		/// <summary>
		/// A narrower pass than LoadMod. It only forwards InitMod to list elements that already
		/// exist with a matching static id, and only switches TokenType by ValueID. It never adds
		/// elements and never touches scalar fields.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) {
				return;
			}

			long objID = 0;
			ReadItem objItem = null;

			var nextItem = sr.ReadObject("Abilities");
			if (nextItem != null) {
				foreach (var item in nextItem.Fields)
				{
					var subObjectID = 0l;
					if (item.Value.Exists("StaticObjectID")) {
						subObjectID = item.Value.ReadInt64("StaticObjectID");
					}
					if (subObjectID != 0l) {
						Ability obj = null;
						foreach (Ability item0 in Abilities) {
							if (item0.Static_ObjectID == subObjectID) {
								obj = item0;
								break;
							}
						}
						if (obj != null) {
							obj.InitMod(item.Value);
						} 
					}
				}
			}
			if (sr.Exists("TokenType")) {
				objItem = sr.ReadObject ("TokenType");
				if (objItem != null) {
					if (objItem.Exists("ValueID")) {
						objID = objItem.ReadInt64("ValueID");
						if ((objID != 0) && ClassCreator.AllStaticObjects.ContainsKey(objID)) {
							TokenType = (ConditionTokenType)ClassCreator.AllStaticObjects[objID];
						}
					}
				}
			}

			nextItem = sr.ReadObject("Modifiers");
			if (nextItem != null) {
				foreach (var item in nextItem.Fields)
				{
					var subObjectID = 0l;
					if (item.Value.Exists("StaticObjectID")) {
						subObjectID = item.Value.ReadInt64("StaticObjectID");
					}
					if (subObjectID != 0l) {
						EncounterModifier obj = null;
						foreach (EncounterModifier item0 in Modifiers) {
							if (item0.Static_ObjectID == subObjectID) {
								obj = item0;
								break;
							}
						}
						if (obj != null) {
							obj.InitMod(item.Value);
						} 
					}
				}
			}
		}

        /// <summary>
        /// An empty tag name is replaced by the class name, and Deserialize makes the same
        /// substitution, so the two agree by default.
        /// </summary>
        public override string Serialize (string tag_name)
        {
            if(tag_name == "") tag_name = "EnviromentalConditionType";
            using (var sw = new GStringWriter()) {
                Serialize (sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if(tag_name == "") tag_name = "EnviromentalConditionType";
            if (sw == null) {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            // Writes the class id that Deserialize compares before it reads any field; data
            // carrying a different id is not read into the object.
            sw.WriteField("ClassID", (long)4438463263222632417UL);

			// Each element writes either "[i].ObjectID" or "[i].Hash", and the full nested object
			// under "Abilities[i]" only the first time its hash code appears. A null element
			// writes nothing, and Deserialize leaves that slot null.
			if (Abilities != null) {
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);

				for (int i = 0; i < Abilities.Count; i++)
				{
					if (Abilities[i] != null) {
						if (Abilities[i].Ability_ObjectID != 0) {
							sw.WriteField("Abilities" + "[" + i + "].ObjectID", Abilities[i].Ability_ObjectID);
						} else {
							sw.WriteField("Abilities" + "[" + i + "].Hash", Abilities[i].GetHashCode());
							if (!sw.ObjSet.Contains(Abilities[i].GetHashCode()))
							{
								Abilities[i].Serialize(sw, "Abilities" + "[" + i + "]");
								sw.ObjSet.Add(Abilities[i].GetHashCode());
							} 
						}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			// Unlike Save, scalars are written even when they are zero or false, so Deserialize
			// always finds these keys.
			sw.WriteField("Effect", Effect_TagID);
			sw.WriteField("Period", Period);
			sw.WriteField("TriggerImmediately", TriggerImmediately);
			sw.WriteField("DefaultValue", DefaultValue);
			// A registered TokenType writes only its id. Otherwise it writes its hash and, the
			// first time that hash is seen, the full object under "TokenType".
			if (TokenType != null) {
				if (TokenType.ConditionTokenType_ObjectID != 0) {
					sw.WriteField("TokenType.ObjectID", TokenType.ConditionTokenType_ObjectID);
				} else {
					sw.WriteField("TokenType.Hash", TokenType.GetHashCode());
					if (!sw.ObjSet.Contains(TokenType.GetHashCode()))
					{
						TokenType.Serialize(sw, "TokenType");
						sw.ObjSet.Add(TokenType.GetHashCode());
					} 
				}
			}
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if (Modifiers != null) {
				sw.WriteObject("Modifiers");
				sw.WriteField("Count", Modifiers.Count);

				for (int i = 0; i < Modifiers.Count; i++)
				{
					if (Modifiers[i] != null) {
						if (Modifiers[i].EncounterModifier_ObjectID != 0) {
							sw.WriteField("Modifiers" + "[" + i + "].ObjectID", Modifiers[i].EncounterModifier_ObjectID);
						} else {
							sw.WriteField("Modifiers" + "[" + i + "].Hash", Modifiers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Modifiers[i].GetHashCode()))
							{
								Modifiers[i].Serialize(sw, "Modifiers" + "[" + i + "]");
								sw.ObjSet.Add(Modifiers[i].GetHashCode());
							} 
						}
					}
				}
				sw.WriteEndObject("Modifiers");
			}
			sw.WriteField("RemoveAfterTrigger", RemoveAfterTrigger);


            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or the named object has no fields. If the class id
        /// does not match, it returns a new instance with default values and skips reading.
        /// Exceptions are passed on after the parsed tree is freed.
        /// </summary>
        public static EnviromentalConditionType Deserialize (string data, string tag_name, bool isStatic = false)
        {
            if(tag_name == "") tag_name = "EnviromentalConditionType";
            using (var sr = new GStringReader(data)) {
                if (sr.RootObject != null)
                {
                    var item = sr.RootObject.ReadObject(tag_name);
                    try {
                        if ((item != null) && (item.Fields != null) && (item.Fields.Count > 0)) {
                            var obj = new EnviromentalConditionType();
                            if (item.ReadInt64("ClassID") == 4438463263222632417L) {
                                obj.Deserialize (item, isStatic);
                            }
                            return obj;
                        }
                    } catch (Exception ex) {
                        throw ex;
                    } finally {
                        sr.RootObject.Free();
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// The lists are reset to empty and TokenType to null first, so a list missing from the
        /// data ends up empty rather than null. With isStatic and a nonzero StaticObjectID, the id
        /// is stored and added to AllStaticObjects only if no object holds it yet, so the first
        /// registration is kept; StaticObjects is not changed here.
        /// </summary>
        public override void Deserialize (ReadItem sr, bool isStatic = false)
        {
 			Abilities = new List<Ability>();
 			TokenType = null;
 			Modifiers = new List<EncounterModifier>();
            if (sr != null) {
                int hash;
                long objID;
                ReadItem objItem;

                if (sr.Exists("StaticObjectID") && isStatic) {
					EnviromentalConditionType_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (EnviromentalConditionType_ObjectID != 0) {
                        if (!ClassCreator.AllStaticObjects.ContainsKey (EnviromentalConditionType_ObjectID)) {
                            ClassCreator.AllStaticObjects[EnviromentalConditionType_ObjectID] = this; 
                        }
                    }
                }

				objItem = sr.ReadObject ("Abilities");
				if (objItem != null) {
					int len = objItem.ReadInt32("Count");
					// Pre-filled with len null entries. A slot with neither an ObjectID key nor a
					// hash or object key stays null, which matches how Serialize writes null
					// elements.
					Abilities = new List<Ability>(new Ability[len]);

					for (int i = 0; i < len; i++) {
						// An ObjectID key is resolved only through StaticObjects; a zero or
						// unregistered id leaves the slot null.
						if (objItem.Exists ("Abilities" + "[" + i + "].ObjectID")) {
							objID = objItem.ReadInt64 ("Abilities" + "[" + i + "].ObjectID");
							if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey (objID)) {
								Abilities[i] = (Ability)ClassCreator.StaticObjects[objID];
							}
						} else if (objItem.Exists ("Abilities" + "[" + i + "]")|| objItem.Exists ("Abilities" + "[" + i + "].Hash")) {
							hash = objItem.ReadInt32 ("Abilities" + "[" + i + "].Hash");
							// A hash already seen in this reader reuses that instance. Otherwise
							// the nested object "Abilities[i]" is deserialized into a new
							// instance, which is stored under its hash only after it has been
							// read.
							if ((hash != 0) && objItem.StringReader.Exists (hash)) {
							Abilities[i] = (Ability)objItem.StringReader.Objects [hash];
							} else {
									Abilities[i] = new Ability();
									ReadItem item0 = objItem.ReadObject("Abilities" + "[" + i + "]");
									Abilities[i].Deserialize(item0, isStatic);
									if (hash != 0) {
										objItem.StringReader.Objects[hash] = Abilities[i];
									}
							}
						}
					}
				}
				Effect_TagID = sr.ReadInt64("Effect");
				Period = sr.ReadInt32("Period");
				TriggerImmediately = sr.ReadBoolean("TriggerImmediately");
				DefaultValue = sr.ReadInt32("DefaultValue");
				// An ObjectID key takes precedence; the hash path otherwise mirrors list elements,
				// reusing an instance already read or deserializing the nested "TokenType" object.
				if (sr.Exists("TokenType.ObjectID")) {
					objID = sr.ReadInt64("TokenType.ObjectID");
					if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey(objID)) {
						TokenType = (ConditionTokenType)ClassCreator.StaticObjects[objID];
					}
				} else if (sr.Exists("TokenType") || sr.Exists("TokenType.Hash")) {
					hash = sr.ReadInt32("TokenType.Hash");
					if ((hash != 0) && sr.StringReader.Exists(hash)) {
					TokenType = (ConditionTokenType)sr.StringReader.Objects[hash];
					} else {
							TokenType = new ConditionTokenType();
							ReadItem objItem0 = sr.ReadObject("TokenType");
							TokenType.Deserialize(objItem0, isStatic);
							if (hash != 0) {
								sr.StringReader.Objects[hash] = TokenType;
							}
					}
				}
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");

				objItem = sr.ReadObject ("Modifiers");
				if (objItem != null) {
					int len = objItem.ReadInt32("Count");
					// Same index-based filling as Abilities, so any slot that is not resolved
					// stays null.
					Modifiers = new List<EncounterModifier>(new EncounterModifier[len]);

					for (int i = 0; i < len; i++) {
						if (objItem.Exists ("Modifiers" + "[" + i + "].ObjectID")) {
							objID = objItem.ReadInt64 ("Modifiers" + "[" + i + "].ObjectID");
							if ((objID != 0) && ClassCreator.StaticObjects.ContainsKey (objID)) {
								Modifiers[i] = (EncounterModifier)ClassCreator.StaticObjects[objID];
							}
						} else if (objItem.Exists ("Modifiers" + "[" + i + "]")|| objItem.Exists ("Modifiers" + "[" + i + "].Hash")) {
							hash = objItem.ReadInt32 ("Modifiers" + "[" + i + "].Hash");
							if ((hash != 0) && objItem.StringReader.Exists (hash)) {
							Modifiers[i] = (EncounterModifier)objItem.StringReader.Objects [hash];
							} else {
									Modifiers[i] = new EncounterModifier();
									ReadItem item0 = objItem.ReadObject("Modifiers" + "[" + i + "]");
									Modifiers[i].Deserialize(item0, isStatic);
									if (hash != 0) {
										objItem.StringReader.Objects[hash] = Modifiers[i];
									}
							}
						}
					}
				}
				// Last field read; the values read here come from the keys Serialize writes in the
				// same object.
				RemoveAfterTrigger = sr.ReadBoolean("RemoveAfterTrigger");

            }
        }

    }
}
