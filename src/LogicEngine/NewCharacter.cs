/*
 * Holds a character asset made of name and description tag IDs, an optional origin deck and a list
 * of starting trait rolls, and moves it through several persistence forms: a packed dictionary
 * list, a fixed-order binary stream, a tagged binary stream, an item-based string save and load,
 * and key/value text with mod patching. Each form encodes an object reference the same way: a
 * registered static object is written as its static ID, an object already seen in the same pass as
 * a back-reference, and any other object as its full nested body. Readers record a new object in
 * the pass's lookup table before reading its body, so later references resolve to the same
 * instance. ClassCreator.StaticObjects is the shared registry used throughout, while mod loading
 * and static text deserialization also write to ClassCreator.AllStaticObjects.
 */
namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    /// <summary>
    /// ID, Name_TagID and Description_TagID are not declared here and the class is not partial, so
    /// they are inherited from Asset; every persistence method reads and writes them alongside Deck
    /// and StartTraits.
    /// </summary>
    public class NewCharacter : Asset, IPackable, IClonable
    {
        /// <summary>
        /// Static hook raised by the parameterless constructor for each new instance. The copy
        /// constructor does not chain to it, so copies made by Clone, CloneObject or CloneParent
        /// are not reported.
        /// </summary>
        public static Action<NewCharacter> OnObjectCreated;
        /// <summary>
        /// Index of this object's dictionary in the pack list of the last Pack pass; it is
        /// meaningful only while Pack_ID equals that pass's ID.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// ID of the last Pack pass that wrote this object. Pack compares it with the current pass
        /// ID and returns a back-reference instead of packing the object twice.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Registry ID of this character as a static object, with zero meaning not static;
        /// Static_ObjectID returns it, and the text Deserialize fills it when isStatic is set.
        /// </summary>
        public long NewCharacter_ObjectID;

        public override string EditorObjectName { get; set; }
        public override long Static_ObjectID => NewCharacter_ObjectID;
        #region "Object Variable"

        /// <summary>
        /// May hold null entries. The binary readers set the whole list to null when the stream
        /// marks it with count -1, so code that walks the list must allow for both cases.
        /// </summary>
        public List<TraitRoll> StartTraits = new List<TraitRoll>();
        #endregion
        /// <summary>
        /// Null when absent. Copies made by the copy constructor and by CopyFrom share this same
        /// instance.
        /// </summary>
        public OriginDeck Deck;
        /// <summary>
        /// Reads one field value from the reader's current position into the given object; the
        /// field's end offset has already been consumed by DeserializeFieldVersionSafe.
        /// </summary>
        private delegate void DReadNewCharacterField(GBufferReader br, NewCharacter obj);
        /// <summary>
        /// Field readers for the tagged binary form, keyed by the two strings that
        /// SerializeBinVersionSafe writes before each field: a hashed key and a name-plus-type key.
        /// Both keys of a field map to identical readers, so a field is still found when only one
        /// of its keys matches. Each reader consumes exactly the bytes of its value.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DReadNewCharacterField> ReadField = new System.Collections.Generic.Dictionary<string, DReadNewCharacterField>()
        {
            {Utils.GetHash(3854986338613201393L, 8L), (br, obj) => {obj.ID = br.ReadInt64();}},
            {Utils.GetHash("ID", "long"), (br, obj) => {obj.ID = br.ReadInt64();}},
            {Utils.GetHash(8034326776488789977L, 8L), (br, obj) => {obj.Name_TagID = br.ReadInt64();}},
            {Utils.GetHash("Name", "long"), (br, obj) => {obj.Name_TagID = br.ReadInt64();}},
            {Utils.GetHash(1699941084605888104L, 8L), (br, obj) => {obj.Description_TagID = br.ReadInt64();}},
            {Utils.GetHash("Description", "long"), (br, obj) => {obj.Description_TagID = br.ReadInt64();}},
            {Utils.GetHash(2293831329457986258L, 2846191786014417139L), (br, obj) => {
          int hash = 0;
                    // Reference tag: -1 means null, -2 means a long static object ID follows, and
                    // any other value is the writer's HashID for the object.
                    switch(hash=br.ReadInt32())
                    {
                        case -1:
                            obj.Deck = null;
                        break;
                        case -2:
                            {
                                long objectID = br.ReadInt64();
                                // A zero ID, or one missing from the registry, resolves to null
                                // instead of failing.
                                if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                    obj.Deck = (OriginDeck)ClassCreator.StaticObjects[objectID];
                                else
                                    obj.Deck = null;
                            }
                        break;
                        default:
                            // A hash already seen in this read pass is a back-reference to a body
                            // read earlier, so that same instance is reused.
                            if(br.ContainReadObject(hash))
                            {
                                obj.Deck = (OriginDeck)(br.GetReadObject(hash));
                            }
                            else
                            {
                              // First occurrence: the body begins with its class name, which
                              // ClassCreator.Create uses to build the instance. If the result is
                              // not an OriginDeck, Deck stays null and the body is not read.
                              obj.Deck = ClassCreator.Create(br.ReadString()) as OriginDeck;
                                if(obj.Deck != null)
                                {
                                // Recorded before the body is read, so references back to this
                                // deck from inside its own body resolve to this instance.
                                br.AddToReadObject(hash, obj.Deck);
                                  obj.Deck.DeserializeBinVersionSafe(br);
                                }
                            }
                        break;
                    }
    }},
            {Utils.GetHash("Deck", "OriginDeck"), (br, obj) => {
          // Same decoding as the hashed-key entry above; this entry is reached when only the
          // name-plus-type key matches.
          int hash = 0;
                    switch(hash=br.ReadInt32())
                    {
                        case -1:
                            obj.Deck = null;
                        break;
                        case -2:
                            {
                                long objectID = br.ReadInt64();
                                if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                    obj.Deck = (OriginDeck)ClassCreator.StaticObjects[objectID];
                                else
                                    obj.Deck = null;
                            }
                        break;
                        default:
                            if(br.ContainReadObject(hash))
                            {
                                obj.Deck = (OriginDeck)(br.GetReadObject(hash));
                            }
                            else
                            {
                              obj.Deck = ClassCreator.Create(br.ReadString()) as OriginDeck;
                                if(obj.Deck != null)
                                {
                                br.AddToReadObject(hash, obj.Deck);
                                  obj.Deck.DeserializeBinVersionSafe(br);
                                }
                            }
                        break;
                    }
    }},
            {Utils.GetHash(1717372019424725326L, 3306736024008335001L), (br, obj) => {
          int hash = 0;int num1 = 0;
                    // Element count, where -1 marks a null list and ends the read with StartTraits
                    // set to null.
                    num1=br.ReadInt32();
                    if(num1 == -1)
					{
						obj.StartTraits = null;
						return;
					}
                    // The list is replaced rather than appended to, so any earlier contents are
                    // dropped.
                    obj.StartTraits = new System.Collections.Generic.List<TraitRoll>();
                    for(int i= 0; i < num1; i++)
                    {
                        // Each element carries its own reference tag, decoded the same way as
                        // Deck.
                        switch(hash=br.ReadInt32())
                        {
                            case -1:
                                obj.StartTraits.Add(null);
                            break;
                            case -2:
                                {
                                    long objectID = br.ReadInt64();
                                    if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                        obj.StartTraits.Add((TraitRoll)ClassCreator.StaticObjects[objectID]);
                                    else
                                        obj.StartTraits.Add(null);
                                }
                            break;
                            default:
                                if(br.ContainReadObject(hash))
                                {
                                    obj.StartTraits.Add((TraitRoll)(br.GetReadObject(hash)));
                                }
                                else
                                {
                                  // A class name that does not yield a TraitRoll still adds a null
                                  // element, so the list keeps the written count.
                                  TraitRoll readObj = ClassCreator.Create(br.ReadString()) as TraitRoll;
                                    if(readObj != null)
                                    {
                                    br.AddToReadObject(hash, readObj);
                                      readObj.DeserializeBinVersionSafe(br);
                                    }
                                    obj.StartTraits.Add(readObj);
                                }
                            break;
                        }
                    }
    }},
            {Utils.GetHash("StartTraits", "List<TraitRoll>"), (br, obj) => {
          // Same decoding as the hashed StartTraits entry above, reached through the
          // name-plus-type key.
          int hash = 0;int num1 = 0;
                    num1=br.ReadInt32();
                    if(num1 == -1)
					{
						obj.StartTraits = null;
						return;
					}
                    obj.StartTraits = new System.Collections.Generic.List<TraitRoll>();
                    for(int i= 0; i < num1; i++)
                    {
                        switch(hash=br.ReadInt32())
                        {
                            case -1:
                                obj.StartTraits.Add(null);
                            break;
                            case -2:
                                {
                                    long objectID = br.ReadInt64();
                                    if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                        obj.StartTraits.Add((TraitRoll)ClassCreator.StaticObjects[objectID]);
                                    else
                                        obj.StartTraits.Add(null);
                                }
                            break;
                            default:
                                if(br.ContainReadObject(hash))
                                {
                                    obj.StartTraits.Add((TraitRoll)(br.GetReadObject(hash)));
                                }
                                else
                                {
                                  TraitRoll readObj = ClassCreator.Create(br.ReadString()) as TraitRoll;
                                    if(readObj != null)
                                    {
                                    br.AddToReadObject(hash, readObj);
                                      readObj.DeserializeBinVersionSafe(br);
                                    }
                                    obj.StartTraits.Add(readObj);
                                }
                            break;
                        }
                    }
    }},
        };
        #region "Object ReadWrite"
        /// <summary>
        /// Field initializers run before this body, so StartTraits is already an empty list when
        /// the hook receives the object.
        /// </summary>
        public NewCharacter()
        {
            if (NewCharacter.OnObjectCreated != null)
                NewCharacter.OnObjectCreated(this);
        }
        /// <summary>
        /// Always passes false to the base, whatever goInDeep is; GetAbilityFieldList below
        /// forwards goInDeep unchanged.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~NewCharacter()
        {
        }
        #endregion
        #region "Clone and Copy"
        /// <summary>
        /// Shallow copy into this object. ID, the Deck reference and the StartTraits list reference
        /// are taken from obj, so afterwards both objects share one list. Name and Description tag
        /// IDs are left as they were, and a null obj changes nothing.
        /// </summary>
        public void CopyFrom(NewCharacter obj)
        {
            if (obj == null)
                return;
            ID = obj.ID;
            Deck = obj.Deck;
            StartTraits = obj.StartTraits;

        }
        /// <summary>
        /// Copy constructor behind all three clone methods. The copy gets a fresh ID from
        /// Uin.NewUIN and the source's tag IDs. Deck and each trait are shared by reference, while
        /// StartTraits becomes a new list holding the same elements in the same order, nulls
        /// included. With a null obj, the field initializers alone apply: Deck is null and
        /// StartTraits is empty.
        /// </summary>
        public NewCharacter(NewCharacter obj)
        {
            if (obj == null)
                return;

            ID = LogicEngine.Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            if (obj.Deck != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Deck.Static_ObjectID))
                    Deck = obj.Deck;
                else
                    Deck = obj.Deck;
            }
            else
                Deck = null;
            if (obj.StartTraits != null)
            {
                // A new list, so adding or removing traits on the copy does not change the
                // source's list, although the trait objects themselves are shared.
                StartTraits = new List<TraitRoll>();
                for (int i = 0; i < obj.StartTraits.Count; i++)
                {
                    if (obj.StartTraits[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.StartTraits[i].Static_ObjectID))
                            StartTraits.Add(obj.StartTraits[i]);
                        else
                            StartTraits.Add(obj.StartTraits[i]);
                    }
                    else
                        StartTraits.Add(null);
                }
            }
            else
                StartTraits = null;    }
        /// <summary>
        /// Clears the deck in place and empties the trait list before the base clear. Because Deck
        /// is shared with copies, the deck those copies hold is cleared too.
        /// </summary>
        public override void Clear()
        {
            if (Deck != null)
                Deck.Clear();
            if (StartTraits != null)
                StartTraits.Clear();
            base.Clear();
        }
        /// <summary>
        /// Clone, CloneObject and CloneParent differ only in return type; each one builds a copy
        /// through the copy constructor.
        /// </summary>
        public NewCharacter Clone()
        {
            return new NewCharacter(this);
        }
        public object CloneObject()
        {
            return new NewCharacter(this);
        }
        public Asset CloneParent()
        {
            return new NewCharacter(this);
        }
        #endregion
        #region "PackObject"

        /// <summary>
        /// Packs this object and everything it references into a fresh list of dictionaries. The
        /// current tick count is used as the pass ID, so stamps left by earlier passes do not match
        /// and objects from those passes are packed again. If this object is static, the list stays
        /// empty and only a reference string is produced.
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject()
        {
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            var time = DateTime.Now.Ticks;
            // The returned reference string is not kept. When this object is not static it is
            // appended first, at index 0, which is where UnPackObject begins.
            object objName = this.Pack(packList, time);
            return packList;
        }
        /// <summary>
        /// Returns the reference string TypeName#n that a parent stores in place of the object,
        /// using the runtime type name. Static objects use their static ID as n, an object already
        /// packed in this pass uses its stored index, and any other object gets a new dictionary
        /// appended with n set to its index. Example: the first call in a pass appends at index 0
        /// and returns NewCharacter#0; a second call with the same packID finds Pack_ID equal and
        /// returns NewCharacter#0 without appending.
        /// </summary>
        public override object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
        {
            string typeName = this.GetType().Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return typeName + "#" + Static_ObjectID;
            else
            {
                if (this.Pack_ID == packID)
                    return typeName + "#" + Pack_Num;
                else
                {
                    System.Collections.Generic.Dictionary<string, object> res = new System.Collections.Generic.Dictionary<string, object>();
                    // The index returned by Global.AddItem becomes n; the stamp is set before any
                    // child is packed, so a cycle back to this object during the nested Pack calls
                    // stops at the Pack_ID check instead of recursing.
                    int num = Global.AddItem<System.Collections.Generic.Dictionary<string, object>>(packList, res);
                    Pack_ID = packID;
                    Pack_Num = num;
                    res["Pack_Num"] = num;
                    // Numbers are stored as strings, and UnPack converts them back with
                    // Convert.ToInt64.
                    res["ID"] = this.ID.ToString();
                    // Whether the entry is written depends on the Name and Description properties,
                    // but the value stored is the tag ID.
                    if (this.Name != null)
                        res["Name"] = this.Name_TagID.ToString();
                    if (this.Description != null)
                        res["Description"] = this.Description_TagID.ToString();
                    if (this.Deck != null)
                        res["Deck"] = this.Deck.Pack(packList, packID);
                    if (this.StartTraits != null)
                    {
                        List<object> listStartTraits = new List<object>();
                        // Each element becomes its own reference string, in list order.
                        foreach (TraitRoll val in StartTraits)
                        {
                            listStartTraits.Add(val.Pack(packList, packID));
                        }
                        res["StartTraits"] = listStartTraits;
                    }
                    return typeName + "#" + num;
                }
            }
        }
        /// <summary>
        /// Rebuilds an object graph from a pack list, starting at index 0. A null or empty list, or
        /// a null first entry, gives null. objList maps pack indexes to objects already built in
        /// this call, so references shared in the packed data come back as shared instances.
        /// </summary>
        public static NewCharacter UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                System.Collections.Generic.Dictionary<int, object> objList = new System.Collections.Generic.Dictionary<int, object>();
                return (NewCharacter)UnPack(packList, 0, objList);
            }
            else
                return null;
        }
        /// <summary>
        /// Resolves an ID to an object. A value with any bit set above the low 32 bits is a static
        /// object ID, looked up in ClassCreator.StaticObjects with null when absent; any other
        /// value is an index into packList. Example: id 3 returns objList[3] if it was already
        /// built, otherwise it builds a NewCharacter from packList[3]; an index at or beyond
        /// packList.Count gives null.
        /// </summary>
        public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0) 
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else
                    return null;
            }
            else
            {
                int num = (int)id;
                object res;
                if (objList.TryGetValue(num, out res))
                    return res;
                else
                {
                    if (num < packList.Count)
                    {
                        System.Collections.Generic.Dictionary<string, object> packItem = packList[num];
                        // The entry is built as a NewCharacter whatever type packed it.
                        NewCharacter item = new NewCharacter();
                        // Recorded before the fields are read, so references back to this index
                        // from nested objects resolve to this instance.
                        objList[num] = item;

                        if (packItem.TryGetValue("Pack_Num", out res))
                            item.Pack_Num = Convert.ToInt32(res);

                        if (packItem.TryGetValue("ID", out res))
                            item.ID = Convert.ToInt64(res);

                        if (packItem.TryGetValue("Name", out res))
                            item.Name_TagID = Convert.ToInt64(res);

                        if (packItem.TryGetValue("Description", out res))
                            item.Description_TagID = Convert.ToInt64(res);

                        if (packItem.TryGetValue("Deck", out res))
                            item.Deck = (OriginDeck)ClassCreator.UnPack(res, packList, objList);

                        if (packItem.TryGetValue("StartTraits", out res))
                        {
                            // Elements are resolved in list order through the same objList, so
                            // repeated references give the same instance.
                            var readList = (List<object>)res;
                            item.StartTraits = new List<TraitRoll>(readList.Count);
                            foreach (var val in readList)
                            {
                                item.StartTraits.Add((TraitRoll)ClassCreator.UnPack(val, packList, objList));
                            }
                        }
                        return item;
                    }
                    else
                        return null;
                }
            }
        }
        #endregion
        #region "SerializeBin"

    /// <summary>
    /// Writes the fixed-order binary form to the file without compression.
    /// </summary>
    public override void SerializeToBinFile(string fileName)
    {
        System.IO.File.WriteAllBytes(fileName, SerializeBin());
    }
    public override void SerializeToBinFileZip(string fileName)
    {
        // Same bytes as SerializeToBinFile, compressed with Utils.CompressData;
        // DeserializeFromBinFileZip reverses it.
        System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
    }
    public override byte[] SerializeBin()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return bw.ToArray();
        }
    }
    public override byte[] SerializeBinZip()
    {
        using (GBufferWriter bw = new GBufferWriter())
        {
            SerializeBin(bw);
            return Utils.CompressData(bw.ToArray());
        }
    }
    /// <summary>
    /// Fixed-order layout: class name, ID, Name tag ID, Description tag ID, Deck reference, then
    /// the StartTraits count and element references. There are no field tags or lengths, so
    /// DeserializeBin must read in exactly this order, and adding, removing or reordering a field
    /// makes earlier data unreadable.
    /// </summary>
    public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write(nameof(NewCharacter));
            bw.Write(ID);
            bw.Write(this.Name_TagID);
            bw.Write(this.Description_TagID);
            // Reference encoding shared with the readers: -1 for null, -2 plus the long static ID
            // for a static deck, and otherwise the deck's HashID followed by its full body the
            // first time that hash is written by this writer.
            if(this.Deck == null)
            bw.Write((int)-1);
            else if(this.Deck.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.Deck.Static_ObjectID);
            }
            else
            {
              var hash = this.Deck.HashID;
              bw.Write(hash);
              if (!bw.ContainSavedObject(hash))
              {
                // Recorded before the body is written, so a cycle back to this deck writes only
                // its hash.
                bw.AddToSaveObject(hash);
    this.Deck.SerializeBin(bw);
              }
            }
            // -1 marks a null list, while an empty list writes count 0 and no elements.
            if(this.StartTraits == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)this.StartTraits.Count);
                for (int i = 0; i < this.StartTraits.Count; i++)
                {
                    // Each element uses the same three-way reference encoding as Deck.
                    if (this.StartTraits[i] == null)
                        bw.Write((int)-1);
                    else if(this.StartTraits[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(this.StartTraits[i].Static_ObjectID);
                    }
                    else 
                    {
                      var hash = this.StartTraits[i].HashID;
                      bw.Write(hash);
                      if (!bw.ContainSavedObject(hash))
                      {
                        bw.AddToSaveObject(hash);
    this.StartTraits[i].SerializeBin(bw);
                      }
                    }
                }
            }
        }

        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Each call uses its own writer, so the set of saved objects starts empty and a shared
        /// object's body is written in full once per call.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        /// <summary>
        /// Tagged layout: class name, field count, then for each field two key strings, an int end
        /// offset and the value. The end offset lets a reader skip a field it does not recognise.
        /// Objects nested by reference are written in their own tagged form with the class name
        /// first, which is what the ReadField entries expect.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write(nameof(NewCharacter)); //Class Name
            // Field count, which must equal the number of field blocks written below, because the
            // reader loops exactly this many times.
            bw.Write((int)5);
int pos = 0;
    
//ID
bw.Write(Utils.GetHash(3854986338613201393L, 8L));
    // Fallback key built from the field name and type, used when the hashed key is unknown to the
    // reader.
    bw.Write(Utils.GetHash("ID", "long"));
	// Placeholder for the field's end offset, filled in once the value is written. Example: if pos
	// is 40, the int placeholder takes bytes 40 to 43 and the long ID takes 44 to 51, so curPos is
	// 52. 52 is then written at 40 and the writer returns to 52. A reader that does not know this
	// field sets its position to 52.
	pos = bw.Position;
bw.Write((int)pos);
            bw.Write(ID);
	// Back-patch step: jump to the placeholder, write the end offset, then return to the end so
	// the next field follows directly.
	var curPos = bw.Position;
bw.Position = pos;
bw.Write((int)curPos);
bw.Position = curPos;
    
//Name
bw.Write(Utils.GetHash(8034326776488789977L, 8L));
    bw.Write(Utils.GetHash("Name", "long"));
	pos = bw.Position;
bw.Write((int)pos);
            bw.Write(this.Name_TagID);
	curPos = bw.Position;
bw.Position = pos;
bw.Write((int)curPos);
bw.Position = curPos;
    
//Description
bw.Write(Utils.GetHash(1699941084605888104L, 8L));
    bw.Write(Utils.GetHash("Description", "long"));
	pos = bw.Position;
bw.Write((int)pos);
            bw.Write(this.Description_TagID);
	curPos = bw.Position;
bw.Position = pos;
bw.Write((int)curPos);
bw.Position = curPos;
    
//Deck
bw.Write(Utils.GetHash(2293831329457986258L, 2846191786014417139L));
    bw.Write(Utils.GetHash("Deck", "OriginDeck"));
	// This field's end offset covers the whole deck reference, including a nested deck body
	// written for its first occurrence.
	pos = bw.Position;
bw.Write((int)pos);
            if(this.Deck == null)
            bw.Write((int)-1);
            else if(this.Deck.Static_ObjectID != 0)
            {
                bw.Write((int)-2);
                bw.Write(this.Deck.Static_ObjectID);
            }
            else
            {
              var hash = this.Deck.HashID;
              bw.Write(hash);
              if (!bw.ContainSavedObject(hash))
              {
                bw.AddToSaveObject(hash);
    // The nested deck is written in tagged form as well, so it can be read back through
    // DeserializeBinVersionSafe.
    this.Deck.SerializeBinVersionSafe(bw);
              }
            }
	curPos = bw.Position;
bw.Position = pos;
bw.Write((int)curPos);
bw.Position = curPos;
    
//StartTraits
bw.Write(Utils.GetHash(1717372019424725326L, 3306736024008335001L));
    bw.Write(Utils.GetHash("StartTraits", "List<TraitRoll>"));
	// This field's end offset covers the count and every element, including nested trait bodies.
	pos = bw.Position;
bw.Write((int)pos);
            if(this.StartTraits == null)
                bw.Write((int)-1);
            else
            {
                bw.Write((int)this.StartTraits.Count);
                for (int i = 0; i < this.StartTraits.Count; i++)
                {
                    if (this.StartTraits[i] == null)
                        bw.Write((int)-1);
                    else if(this.StartTraits[i].Static_ObjectID != 0)
                    {
                        bw.Write((int)-2);
                        bw.Write(this.StartTraits[i].Static_ObjectID);
                    }
                    else 
                    {
                      var hash = this.StartTraits[i].HashID;
                      bw.Write(hash);
                      if (!bw.ContainSavedObject(hash))
                      {
                        bw.AddToSaveObject(hash);
    this.StartTraits[i].SerializeBinVersionSafe(bw);
                      }
                    }
                }
            }
	curPos = bw.Position;
bw.Position = pos;
bw.Write((int)curPos);
bw.Position = curPos;
    
        }
        #endregion
        #region "DeserializeBin"

    /// <summary>
    /// A missing file is ignored and the object is left unchanged.
    /// </summary>
    public override void DeserializeFromBinFile(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBin(System.IO.File.ReadAllBytes(fileName));
    }
    public override void DeserializeFromBinFileZip(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
    }
    /// <summary>
    /// Skips the leading class name, then reads the fields from ID onward.
    /// </summary>
    public override void DeserializeBin(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    public override void DeserializeBinZip(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            br.ReadString();
            DeserializeBin(br);
        }
    }
    /// <summary>
    /// Reads the fixed-order layout written by SerializeBin(GBufferWriter), starting after the
    /// class name; each read here must mirror that writer step for step.
    /// </summary>
    public override void DeserializeBin(GBufferReader br)
        {
            int hash = 0;
            int refLen1 = 0;
            this.ID = (br.ReadInt64()); //ID
            this.Name_TagID = (br.ReadInt64()); //Name
            this.Description_TagID = (br.ReadInt64()); //Description
            // Same reference tags as the writer: -1 is null, -2 is a static ID, and any other
            // value is a hash that is either a back-reference or is followed by a class name and
            // body.
            switch(hash = br.ReadInt32())
                {
                    case -1:
                        this.Deck = null;
                    break;
                    case -2:
                        {
                            long objectID = br.ReadInt64();
                            if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                this.Deck = (OriginDeck)ClassCreator.StaticObjects[objectID];
                            else
                                this.Deck = null;
                        }
                    break;
                    default:
                        if(br.ContainReadObject(hash))
                        {
                            this.Deck = (OriginDeck)(br.GetReadObject(hash));
                        }
                        else
                        {
                          // The nested deck is read with the fixed-order DeserializeBin, matching
                          // the fixed-order writer that produced it.
                          this.Deck = ClassCreator.Create(br.ReadString()) as OriginDeck;
                            if(this.Deck != null)
                            {
                            br.AddToReadObject(hash, this.Deck);
                              this.Deck.DeserializeBin(br);
                            }
                        }
                    break;
                }
            // -1 means a null list; any other value is the number of elements that follow.
            refLen1=br.ReadInt32();
            if(refLen1 == -1) //StartTraits
                this.StartTraits = null;
            else
            {
                this.StartTraits = new System.Collections.Generic.List<LogicEngine.TraitRoll>();
                for(int i = 0; i < refLen1; i++)
                {
                    switch(hash = br.ReadInt32())
                    {
                        case -1:
                            this.StartTraits.Add(null);
                        break;
                        case -2:
                            {
                                long objectID = br.ReadInt64();
                                if(objectID != 0 && ClassCreator.StaticObjects.ContainsKey(objectID))
                                    this.StartTraits.Add((TraitRoll)ClassCreator.StaticObjects[objectID]);
                                else
                                    this.StartTraits.Add(null);
                            }
                        break;
                        default:
                            if(br.ContainReadObject(hash))
                            {
                                this.StartTraits.Add((TraitRoll)(br.GetReadObject(hash)));
                            }
                            else
                            {
                              // A class name that does not yield a TraitRoll still adds null,
                              // which keeps the element count.
                              TraitRoll readObj = ClassCreator.Create(br.ReadString()) as TraitRoll;
                                if(readObj != null)
                                {
                                br.AddToReadObject(hash, readObj);
                                  readObj.DeserializeBin(br);
                                }
                                this.StartTraits.Add(readObj);
                            }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a new character from fixed-order bytes that begin with the class name.
        /// </summary>
        public static NewCharacter DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        /// <summary>
        /// Expects the reader to be positioned just after the class name.
        /// </summary>
        public static NewCharacter DeserializeObject(GBufferReader br)
        {
            NewCharacter obj = new NewCharacter();
            obj.DeserializeBin(br);
            return obj;
        }
		/// <summary>
		/// Reads the field count, then that many tagged fields in whatever order they appear. Any
		/// exception stops the read, is logged through Error.AddError, and makes the method return
		/// false; fields read before the failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool res = true;
			try
			{
				int fieldCount = br.ReadInt32();
				for (int i = 0; i < fieldCount; i++)
				{
					this.DeserializeFieldVersionSafe(br);
				}
			}
			catch(System.Exception e)
			{
				res = false;
				Error.AddError(e.Message);
			}
			return res;
		}
	void DeserializeFieldVersionSafe(GBufferReader br)
	{
        // Hashed key first, then the name-plus-type key, then the absolute end offset of the
        // field's value.
        string hashName = br.ReadString(); //fieldHashName
		string WriteHashName = br.ReadString(); //nameAndClass
        var len = br.ReadInt32();
        // A known hashed key lets its reader consume the value itself, so the end offset is not
        // used.
        if (ReadField.ContainsKey(hashName))
			ReadField[hashName]?.Invoke(br, this);
		else
		{
			// A miss on the hashed key is logged even when the fallback key then succeeds.
			Error.AddError("DeserializeBinVersionSafe: HashID NewCharacter." + WriteHashName + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(WriteHashName))
				ReadField[WriteHashName]?.Invoke(br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName NewCharacter." + WriteHashName + " not found. Goto next field.");
				// Unknown under both keys: jump to the end offset written by the serializer and
				// continue with the next field.
				br.Position = len;
			}
		}
	}

    /// <summary>
    /// A missing file does nothing; otherwise the bytes are decompressed and read like
    /// DeserializeBinVersionSafe(byte[]), which skips the class name.
    /// </summary>
    public override void DeserializeFromBinFileVersionSafeZip(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
    }
    public override void DeserializeFromBinFileVersionSafe(string fileName)
    {
        if (System.IO.File.Exists(fileName))
            DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
    }
    /// <summary>
    /// Skips the class name SerializeBinVersionSafe puts first, then calls
    /// DeserializeBinVersionSafe(GBufferReader), which starts at the field count.
    /// </summary>
    public override void DeserializeBinVersionSafe(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(data))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }
    /// <summary>
    /// Decompresses first, then skips the class name just as the uncompressed variant does.
    /// </summary>
    public override void DeserializeBinVersionSafeZip(byte[] data)
    {
        using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
        {
            br.ReadString();
            DeserializeBinVersionSafe(br);
        }
    }

		/// <summary>
		/// Builds a new character from tagged bytes that begin with the class name. The bool result
		/// of the read is discarded, so a failed read still returns the partly filled object.
		/// </summary>
		public static NewCharacter DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static NewCharacter DeserializeObjectVersionSafe(GBufferReader br)
		{
			NewCharacter obj = new NewCharacter();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
        #endregion
        #region "SaveLoad"
        /// <summary>
        /// Adds to pc's maximum the number of progress units Save will produce. Nested decks and
        /// traits are walked once each, tracked in pc.ObjSet by GetHashCode; a static or
        /// already-counted object counts as one reference unit instead.
        /// </summary>
        public override void CalcMaxSize(LogicEngine.ProgressCalc pc)
        {
            pc.MaxValue++;//Head
            if (ID != 0)//ID
                pc.IncMax();
            if (Name_TagID != 0)//Name
                pc.IncMax();
            if (Description_TagID != 0)//Description
                pc.IncMax();
            if (Deck != null)
            {
                if (Deck.OriginDeck_ObjectID != 0)
                    pc.IncMax();
                else if (!pc.ObjSet.Contains(Deck.GetHashCode()))
                {
                    pc.ObjSet.Add(Deck.GetHashCode());
                    Deck.CalcMaxSize(pc);
                }
                else
                    pc.IncMax();
            }
            // The trait list adds one unit each for its head, count and tail, plus one per null,
            // static or repeated element, or the element's own total.
            if (StartTraits != null)//StartTraits
            {
                pc.IncMax();//Head
                pc.IncMax();//Count
                for (int i = 0; i < StartTraits.Count; i++)
                {
                    if (StartTraits[i] != null)
                    {
                        if (StartTraits[i].TraitRoll_ObjectID != 0)
                            pc.IncMax();
                        else if (!pc.ObjSet.Contains(StartTraits[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(StartTraits[i].GetHashCode());
                            StartTraits[i].CalcMaxSize(pc);
                        }
                        else
                            pc.IncMax();
                        }
                    else
                        pc.IncMax();
                }
                pc.IncMax();//Tail
            }
            pc.MaxValue++;//Tail
        }

        /// <summary>
        /// When a tracker is given, the progress maximum is sized first; the item stream is then
        /// built in memory and all bytes are written to the file at once.
        /// </summary>
        public override void Save(string fileName, LogicEngine.ProgressCalc prg = null)
        {
            byte[] data = null;
            if (prg != null)
                this.CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The top-level object is saved with the constant class ID as its field ID and its
                // unsigned hash code as its hash.
                this.Save(fs, "NewCharacter", "7DD5535590015954", ((uint)this.GetHashCode()).ToString());
                data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }
        /// <summary>
        /// Same as Save, except the saver is opened on the file name, so output goes through
        /// FileStringSaver directly.
        /// </summary>
        public override void SaveStr(string fileName, LogicEngine.ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "NewCharacter", "7DD5535590015954", ((uint)this.GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an 'O' header, one 'P' item per non-zero number, the deck and the trait list,
        /// then an 'E' marker matching objName and objID. Zero values are omitted, so Load leaves
        /// those fields holding whatever they had. The FieldID strings are the keys that Load's
        /// switch matches and must stay identical on both sides. An empty objID marks a list
        /// element, whose header has no class or field ID.
        /// </summary>
        public override void Save(LogicEngine.FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem objItem;
            if (objID != "")
                fs.Write(objItem = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7DD5535590015954", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(objItem = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (ID != 0)
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
            if (this.Name_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = this.Name_TagID.ToString() });
            if (this.Description_TagID != 0)
                fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = this.Description_TagID.ToString() });
            // A static deck is written as a 'P' item with its static ID, the first sighting in
            // this save writes the full nested object, and a later sighting writes a 'P' item
            // carrying only the hash, which Load resolves from the objects it has already read.
            if (this.Deck != null)
            {
                if (this.Deck.OriginDeck_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Deck", ClassID = "277FB459800620F3", FieldType = "Class", FieldID = "1FD55370DF015AD2", StaticID = this.Deck.OriginDeck_ObjectID.ToString() });
                else if (!fs.ObjSet.Contains(Deck.GetHashCode()))
                {
                    // Marked before the nested save, so a cycle through this deck ends as a hash
                    // reference.
                    fs.ObjSet.Add(Deck.GetHashCode());
                    this.Deck.Save(fs, "Deck", "1FD55370DF015AD2", ((uint)this.Deck.GetHashCode()).ToString());
                }
                else
                    fs.Write(new FSItem('P') { Name = "Deck", ClassID = "277FB459800620F3", FieldType = "Class", FieldID = "1FD55370DF015AD2", Hash = ((uint)Deck.GetHashCode()).ToString() });
            }
            // Trait list: an 'O' header, a Count item, one item per element and an 'E' marker with
            // the list's field ID. Null elements are written as a 'P' item with the value "null".
            if (this.StartTraits != null)
            {
                fs.Write(objItem = new FSItem('O') { Name = "StartTraits", FieldID = "17D554C0AD01894E", ListType = "List", FieldType = "Class", ClassID = "2DE3E2E4DD011E99", Hash = ((uint)this.StartTraits.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = this.StartTraits.Count.ToString() });
                for (int i = 0; i < this.StartTraits.Count; i++)
                {
                    if(this.StartTraits[i] != null)
                    {
                        if (StartTraits[i].TraitRoll_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "StartTraits[" + i + "]", StaticID = StartTraits[i].TraitRoll_ObjectID.ToString() });
                        else if (!fs.ObjSet.Contains(StartTraits[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(StartTraits[i].GetHashCode());
                            this.StartTraits[i].Save(fs, "StartTraits[" + i + "]", "", ((uint)StartTraits[i].GetHashCode()).ToString());
                        }
                        else
                            fs.Write(new FSItem('P') { Name = "StartTraits[" + i + "]", Hash = ((uint)StartTraits[i].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "StartTraits[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "StartTraits", FieldID = "17D554C0AD01894E" });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
        /// <summary>
        /// Reads the whole file into memory and loads from it; a missing file leaves the object
        /// unchanged.
        /// </summary>
        public override void Load(string fileName, LogicEngine.ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                {
                    this.Load(sr);
                }
            }
        }
        public override void LoadStr(string fileName, LogicEngine.ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    this.Load(sr);
                }
            }
        }
        /// <summary>
        /// Reads items until an 'E' end marker or the end of data, dispatching on FieldID. Items
        /// with unknown field IDs are passed over one at a time, and a known field ID with an
        /// unexpected type is skipped by reading ahead to its own 'E' marker. Fields absent from
        /// the stream keep their current values.
        /// </summary>
        public override void Load(LogicEngine.FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
              FSItem t = sr.Read();
              if(t.Mode == 'E')
                break;
                switch (t.FieldID)
                {
                case "357FA9A67F0609F1":
                    if (t.FieldType == "Long")
                        this.ID = t.AsLong();
                    else
                    {
                        // Type mismatch: discard items up to this field's end marker or the end of
                        // data.
                        while (true)
                        {
                            t = sr.Read();
                            if (t.Mode == 'E' && t.FieldID == "357FA9A67F0609F1")
                                break;
                            if (sr.EndFile)
                                break;
                        }
                    }
                    break;
                case "6F7FA9A2B20607D9":
                    if (t.FieldType == "Long")
                        this.Name_TagID = t.AsLong();
                    else
                    {
                        while (true)
                        {
                            t = sr.Read();
                            if (t.Mode == 'E' && t.FieldID == "6F7FA9A2B20607D9")
                                break;
                            if (sr.EndFile)
                                break;
                        }
                    }
                    break;
                case "17976768E706B668":
                    if (t.FieldType == "Long")
                        this.Description_TagID = t.AsLong();
                    else
                    {
                        while (true)
                        {
                            t = sr.Read();
                            if (t.Mode == 'E' && t.FieldID == "17976768E706B668")
                                break;
                            if (sr.EndFile)
                                break;
                        }
                    }
                    break;
                case "1FD55370DF015AD2":
                    if (t.FieldType == "Class" && t.ClassID == "277FB459800620F3")
                    {
                        // Deck references are resolved in this order: the static registry by
                        // StaticID, then objects already read by hash, and only for an 'O' header
                        // a new nested deck loaded from the following items. A 'P' item whose
                        // reference cannot be resolved leaves Deck null.
                        long staticID = 0;
                        uint readHash = 0;
                        OriginDeck readDeck = null;
                        if (!string.IsNullOrEmpty(t.StaticID) && t.StaticID != "0")
                            long.TryParse(t.StaticID, out staticID);
                        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                            readDeck = (OriginDeck)ClassCreator.StaticObjects[staticID];
                        else
                        {
                            if (!string.IsNullOrEmpty(t.Hash) && t.Hash != "0")
                                uint.TryParse(t.Hash, out readHash);
                            if (readHash != 0 && sr.Exists(readHash))
                                readDeck = (OriginDeck)sr.Objects[readHash];
                            else
                            {
                                if (t.Mode != 'P')
                                {
                                    readDeck = new OriginDeck();
                                    // Recorded before the nested load, so later hash references,
                                    // including ones inside this deck, get the same instance.
                                    if (readHash != 0)
                                        sr.Objects[readHash] = readDeck;
                                    readDeck.Load(sr);
                                }
                            }
                        }
                        this.Deck = readDeck;
                    }
                    else
                    {
                        while (true)
                        {
                            t = sr.Read();
                            if (t.Mode == 'E' && t.FieldID == "1FD55370DF015AD2")
                                break;
                            if (sr.EndFile)
                                break;
                        }
                    }
                    break;
                case "17D554C0AD01894E":
                    if (t.ListType == "List" && t.FieldType == "Class" && t.ClassID == "2DE3E2E4DD011E99")
                    {
                        // The item right after the list header holds the count; a value that
                        // cannot be parsed gives 0.
                        t = sr.Read();
                        int _len2 = 0;
                        int.TryParse(t.Value, out _len2);
                        // Pre-sized with nulls so elements are assigned by index. A null element
                        // item resolves to nothing and its slot stays null.
                        this.StartTraits = new System.Collections.Generic.List<LogicEngine.TraitRoll>(new LogicEngine.TraitRoll[_len2]);
                        for (int _i2 = 0; _i2 < _len2; _i2++)
                        {
                            t = sr.Read();
                            // An early end marker stops the loop and leaves the remaining slots
                            // null.
                            if (t.Mode == 'E' && t.FieldID == "17D554C0AD01894E")
                                break;//Empty StartTraits[]
                            long staticID = 0;
                            uint readHash = 0;
                            TraitRoll readStartTraits = null;
                            if (!string.IsNullOrEmpty(t.StaticID) && t.StaticID != "0")
                                long.TryParse(t.StaticID, out staticID);
                            if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
                                readStartTraits = (TraitRoll)ClassCreator.StaticObjects[staticID];
                            else
                            {
                                if (!string.IsNullOrEmpty(t.Hash) && t.Hash != "0")
                                    uint.TryParse(t.Hash, out readHash);
                                if (readHash != 0 && sr.Exists(readHash))
                                    readStartTraits = (TraitRoll)sr.Objects[readHash];
                                else
                                {
                                    if (t.Mode != 'P')
                                    {
                                        readStartTraits = new TraitRoll();
                                        if (readHash != 0)
                                            sr.Objects[readHash] = readStartTraits;
                                        readStartTraits.Load(sr);
                                    }
                                }
                            }
                            this.StartTraits[_i2] = readStartTraits;
                        }
                    }
                    // After the loop, t is the last item read. Unless that item is the list's end
                    // marker, reading continues up to it, which also covers a list header of the
                    // wrong type.
                    if (t.Mode != 'E' || t.FieldID != "17D554C0AD01894E")
                    {
                        while (true)
                        {
                            t = sr.Read();
                            if (t.Mode == 'E' && t.FieldID == "17D554C0AD01894E")
                                break;
                            if (sr.EndFile)
                                break;
                        }
                    }
                    break;
                }
            }
        }

    /// <summary>
    /// Parses mod text, looks for a root object named NewCharacter, and patches this object only
    /// when that object has fields. The root is freed whether or not patching succeeds.
    /// </summary>
    public override void LoadMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem root = sr.RootObject.ReadObject("NewCharacter");
                try
                {
                    if (root != null && root.Fields != null && root.Fields.Count > 0)
                    {
                        this.LoadMod(root);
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
    /// Mod patch: only keys present in the mod data change the object. A deck ValueID switches to a
    /// registered static deck; otherwise the current deck, if any, is patched from its own Deck
    /// item. Traits are matched by StaticObjectID.
    /// </summary>
    public override void LoadMod(ReadItem sr)
    {
        if (sr == null)
            return;

        long LocalValueID = 0;
        ReadItem readTemp = null;
        ReadItem readTempArray = null;
        //ID
            if (sr.Exists("ID"))
            {this.ID = sr.ReadInt64("ID");}
        //Name
            if (sr.Exists("Name"))
            {this.Name_TagID = sr.ReadInt64("Name");}
        //Description
            if (sr.Exists("Description"))
            {this.Description_TagID = sr.ReadInt64("Description");}
        //Deck
            if (sr.Exists("Deck"))
            {
                // A Deck item with ValueID replaces the deck with the object registered in
                // AllStaticObjects, if one is found. Without ValueID the current deck is patched
                // in place, and a null deck stays null.
                readTemp = sr.ReadObject("Deck");
	            if (readTemp != null)
	            {
	                if (readTemp.Exists("ValueID"))
	                {
	                    LocalValueID = readTemp.ReadInt64("ValueID");
	                    if (LocalValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(LocalValueID))
	                        this.Deck = (OriginDeck)ClassCreator.AllStaticObjects[LocalValueID];
	                }
	                else
	                    if (this.Deck != null) this.Deck.LoadMod(readTemp);
	            }
	        }
        //StartTraits
            readTempArray = sr.ReadObject("StartTraits");
            // Each entry of the StartTraits mod object is matched to an existing trait by
            // StaticObjectID; entries without a non-zero StaticObjectID are ignored.
            if(readTempArray != null)
            {
                foreach (var add in readTempArray.Fields)
                {
                    long arrayStaticObjectID = 0;
                    if (add.Value.Exists("StaticObjectID"))
                        arrayStaticObjectID = add.Value.ReadInt64("StaticObjectID");
                    if (arrayStaticObjectID != 0)
                    {
                        TraitRoll StartTraitsItemObj = null;
                        foreach (var item in this.StartTraits)
                        {
                            if (item.Static_ObjectID == arrayStaticObjectID)
                            {
                                StartTraitsItemObj = item;
                                break;
                            }
                        }
                        // With no match, a new TraitRoll is built from the entry, appended, and
                        // registered under its StaticObjectID in both static registries, replacing
                        // any object already registered under that ID.
                        if (StartTraitsItemObj != null)
                            StartTraitsItemObj.LoadMod(add.Value);
                        else if (sr.Exists("StartTraits"))
                        {
                            StartTraitsItemObj = new TraitRoll();
                            StartTraitsItemObj.LoadMod(add.Value);
                            this.StartTraits.Add(StartTraitsItemObj);
                            if (add.Value.Exists("StaticObjectID"))
                            {
                                StartTraitsItemObj.TraitRoll_ObjectID = add.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[StartTraitsItemObj.TraitRoll_ObjectID] = StartTraitsItemObj;
                                ClassCreator.AllStaticObjects[StartTraitsItemObj.TraitRoll_ObjectID] = StartTraitsItemObj;
                            }
                        }
                    }
                }
            }

    }
    /// <summary>
    /// Same parsing and root lookup as LoadMod(string), but applies InitMod to the root.
    /// </summary>
    public override void InitMod(string data)
    {
        using (GStringReader sr = new GStringReader(data))
        {
            if (sr.RootObject != null)
            {
                ReadItem root = sr.RootObject.ReadObject("NewCharacter");
                try
                {
                    if (root != null && root.Fields != null && root.Fields.Count > 0)
                    {
                        this.InitMod(root);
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
    /// Narrower than LoadMod: only a Deck ValueID is resolved, and existing traits matched by
    /// StaticObjectID receive InitMod. ID, Name and Description are untouched, and no traits are
    /// added.
    /// </summary>
    public override void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long LocalValueID = 0;
            ReadItem readTemp = null;
            ReadItem readTempArray = null;
//Deck
        if (sr.Exists("Deck"))
        {
            readTemp = sr.ReadObject("Deck");
            if (readTemp != null && readTemp.Exists("ValueID"))
            {
                LocalValueID = readTemp.ReadInt64("ValueID");
                    if (LocalValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(LocalValueID))
                        this.Deck = (OriginDeck)ClassCreator.AllStaticObjects[LocalValueID];
            }
        }
//StartTraits
            readTempArray = sr.ReadObject("StartTraits");
            if(readTempArray != null)
            {
                foreach (var add in readTempArray.Fields)
                {
                    long arrayStaticObjectID = 0;
                    if (add.Value.Exists("StaticObjectID"))
                        arrayStaticObjectID = add.Value.ReadInt64("StaticObjectID");
                    if (arrayStaticObjectID != 0)
                    {
                        TraitRoll StartTraitsItemObj = null;
                        foreach (var item in this.StartTraits)
                        {
                            if (item.Static_ObjectID == arrayStaticObjectID)
                            {
                                StartTraitsItemObj = item;
                                break;
                            }
                        }
                        if (StartTraitsItemObj != null)
                            StartTraitsItemObj.InitMod(add.Value);
                    }
                }
            }

    }

    /// <summary>
    /// An empty tag name defaults to NewCharacter, and the text is produced with a fresh writer.
    /// </summary>
    public override string Serialize(string tag_name)
    {
      if(tag_name == "")
        tag_name = "NewCharacter";
        using (GStringWriter sw = new GStringWriter())
        {
            this.Serialize(sw, tag_name);
            return sw.ToString();
        }
    }

    /// <summary>
    /// Writes a text object holding a ClassID constant that Deserialize checks, then the numeric
    /// fields, then Deck and StartTraits. Each reference is either a static ObjectID field or a
    /// Hash field; the first time a hash appears in this writer, the Hash field is followed by the
    /// nested object under the same name.
    /// </summary>
    public override void Serialize(GStringWriter sw, string tag_name)
        {
        if(tag_name == "")
        tag_name = "NewCharacter";
        // With a null writer the output goes to a new writer that the caller never sees.
        if(sw == null)
            sw = new GStringWriter();
        sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 9067245051733694804L);
            sw.WriteField("ID", this.ID);
            sw.WriteField("Name", this.Name_TagID);
            sw.WriteField("Description", this.Description_TagID);
            if (this.Deck != null )
            {
                if( this.Deck.OriginDeck_ObjectID != 0)
                   sw.WriteField("Deck.ObjectID", Deck.OriginDeck_ObjectID);
			   else
               {
                   sw.WriteField("Deck.Hash", this.Deck.GetHashCode());
                   if (!sw.ObjSet.Contains(this.Deck.GetHashCode()))
                   {
                       Deck.Serialize(sw, "Deck");
                       sw.ObjSet.Add(this.Deck.GetHashCode());
                   }
               }
           } 
            // Count includes null elements, but a null element writes no key, so Deserialize
            // leaves that slot null.
            if (this.StartTraits != null )
            {
	            sw.WriteObject("StartTraits");
                sw.WriteField("Count", this.StartTraits.Count);
                for (int i = 0; i < this.StartTraits.Count; i++)
                {
                    if (this.StartTraits[i] != null)
                    {
                        if( this.StartTraits[i].TraitRoll_ObjectID != 0)
                           sw.WriteField("StartTraits[" + i + "].ObjectID", StartTraits[i].TraitRoll_ObjectID);
			           else
                       {
                           sw.WriteField("StartTraits[" + i + "].Hash", this.StartTraits[i].GetHashCode());
                           if (!sw.ObjSet.Contains(this.StartTraits[i].GetHashCode()))
                           {
                               this.StartTraits[i].Serialize(sw, "StartTraits[" + i + "]");
                               sw.ObjSet.Add(this.StartTraits[i].GetHashCode());
                           }
                       }
                    }
                }
	            sw.WriteEndObject("StartTraits");
            } 
            sw.WriteEndObject(tag_name);
        }
        /// <summary>
        /// Finds the object under tag_name and deserializes it only when its ClassID matches; on a
        /// mismatch a fresh, unfilled character is still returned. Returns null when the text has
        /// no root or the tagged object has no fields.
        /// </summary>
        public static NewCharacter Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if(tag_name == "")
            tag_name = "NewCharacter";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem root = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (root != null && root.Fields != null && root.Fields.Count > 0)
                        {
                          NewCharacter obj = new NewCharacter();
                          if (root.ReadInt64("ClassID") == 9067245051733694804L)
                              obj.Deserialize(root, isStatic);
                            return obj;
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
    /// <summary>
    /// Resets Deck to null and StartTraits to an empty list before reading, so keys missing from
    /// the text leave those values rather than the old ones.
    /// </summary>
    public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
        this.Deck = null;
        this.StartTraits = new System.Collections.Generic.List<LogicEngine.TraitRoll>();
        if (sr != null)
            {
                int objectHashID = 0;
                long objectStaticID = 0;
                ReadItem objectReadItem = null;
                //StaticObjectID Читаем идентификатор объекта
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    // With isStatic, the StaticObjectID becomes this object's registry ID and is
                    // added to AllStaticObjects unless that ID is already taken.
                    this.NewCharacter_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (this.NewCharacter_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.NewCharacter_ObjectID))
                        ClassCreator.AllStaticObjects[this.NewCharacter_ObjectID] = this;
                }

            // ID and both tag IDs are read whether or not their keys are present.
            this.ID = sr.ReadInt64("ID");
            this.Name_TagID = sr.ReadInt64("Name");
            this.Description_TagID = sr.ReadInt64("Description");
            // Deck resolution: a static ObjectID takes the registered object, or leaves Deck null
            // if none is registered. Otherwise a hash already seen by this reader reuses that
            // instance, or a new deck is read from the nested Deck object and recorded under its
            // hash.
            if(sr.Exists("Deck.ObjectID"))
            {
                objectStaticID = sr.ReadInt64("Deck.ObjectID");
                        if (objectStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objectStaticID))
                            this.Deck = (OriginDeck)ClassCreator.StaticObjects[objectStaticID];
	        }
            else if(sr.Exists("Deck") || sr.Exists("Deck.Hash"))
            {
                objectHashID = sr.ReadInt32("Deck.Hash"); //Если не нашли уже десериализованный объект, десериализуем новый объект
                    if (objectHashID != 0 && sr.StringReader.Exists(objectHashID))
                        this.Deck = (OriginDeck)sr.StringReader.Objects[objectHashID];
                    else
                    {
                        this.Deck = new OriginDeck(); //Создаем объект
                        objectReadItem = sr.ReadObject("Deck");	//Считываем данные для объекта					
                        this.Deck.Deserialize(objectReadItem, isStatic);
                        if (objectHashID != 0)	//Если объект считан по HashID записываем в читанные объекты
                            sr.StringReader.Objects[objectHashID] = this.Deck;
                    }
            }
    objectReadItem = sr.ReadObject("StartTraits");
        if (objectReadItem != null)
        {
            // The list is rebuilt with Count null slots. Each slot is filled by static ObjectID,
            // by hash, or from its nested object, and stays null when none of those keys exist.
            int objectArrayLen = objectReadItem.ReadInt32("Count"); //Если нашли (несколько) элементы создаем новый массив
            {
                    this.StartTraits = new System.Collections.Generic.List<LogicEngine.TraitRoll>(new LogicEngine.TraitRoll[objectArrayLen]);
                for (int i = 0; i < objectArrayLen; i++)
                {
                    if (objectReadItem.Exists("StartTraits[" + i + "].ObjectID"))
                    {
                        objectStaticID = objectReadItem.ReadInt64("StartTraits[" + i + "].ObjectID");
                        if (objectStaticID != 0 && ClassCreator.StaticObjects.ContainsKey(objectStaticID))
                            this.StartTraits[i] = (TraitRoll)ClassCreator.StaticObjects[objectStaticID];
                    }
                    else if (objectReadItem.Exists("StartTraits[" + i + "]") || objectReadItem.Exists("StartTraits[" + i + "].Hash"))
                    {
                        objectHashID = objectReadItem.ReadInt32("StartTraits[" + i + "].Hash"); //Если не нашли уже десериализованный объект, десериализуем новый объект
                        if (objectHashID != 0 && objectReadItem.StringReader.Exists(objectHashID))
                            this.StartTraits[i] = (TraitRoll)objectReadItem.StringReader.Objects[objectHashID];
                        else
                        {
                            this.StartTraits[i] = new TraitRoll(); //Создаем объект
                            ReadItem itemTraitRoll = objectReadItem.ReadObject("StartTraits[" + i + "]");	//Считываем данные для объекта					
                                    this.StartTraits[i].Deserialize(itemTraitRoll, isStatic);
                            if (objectHashID != 0)	//Если объект считан по HashID записываем в читанные объекты
                                objectReadItem.StringReader.Objects[objectHashID] = this.StartTraits[i];
                        }
                    }
                }
            }
        }

            }
        }
    #endregion
    }
}
