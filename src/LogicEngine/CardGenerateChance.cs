/*
 * Holds a card reference (Card) and a list of per-element chance entries (Chances), and moves them
 * through several storage forms: a dictionary tree (Pack/UnPack), a plain binary graph, a
 * field-tagged binary form that can skip unknown fields, a line-item file form (Save/Load), and a
 * tagged text form (Serialize/Deserialize, LoadMod, InitMod). Every writer handles nested objects
 * the same way. An object registered in ClassCreator's static tables is written only as its static
 * ID. An object already written in the current pass is written as a back-reference, and anything
 * else is written in full once. Readers rebuild this by checking the static tables, then a
 * per-reader table of objects already read, and only then creating and filling a new instance.
 * They register that instance so later references resolve to it. Each writer and its reader must
 * stay in step field by field, since the plain binary graph carries no field tags.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    public class CardGenerateChance: IPackable, IClonable
    {
        /// <summary>
        /// Index this object received in the pack list during the pass named by Pack_ID; Pack
        /// returns a reference built from it when the same object is reached again in that pass.
        /// </summary>
        public int Pack_Num = 0;
        /// <summary>
        /// ID of the last pack pass that visited this object; Pack compares it with the pass ID it
        /// is given to tell whether this object was already packed in that pass.
        /// </summary>
        public long Pack_ID = 0;
        /// <summary>
        /// Raised by the parameterless constructor for each new instance, including those made by
        /// DeserializeObject, DeserializeObjectVersionSafe, UnPack and Deserialize; the copy
        /// constructor does not raise it.
        /// </summary>
        public static System.Action<CardGenerateChance> OnObjectCreated;
        
        public string EditorObjectName { get; set; }
        public CardGenerateChance PrototypeObject = null;
        /// <summary>
        /// Nonzero marks a shared static object; Pack and the binary writers of this class test the
        /// same kind of ID on Card and on Chances elements to write a reference instead of the
        /// object's body.
        /// </summary>
        public long Static_ObjectID
        {
            get {
                    return CardGenerateChance_ObjectID;
                    }
        }
        /// <summary>
        /// Static ID behind Static_ObjectID; set by Deserialize only when isStatic is true and the
        /// input carries StaticObjectID.
        /// </summary>
        public long CardGenerateChance_ObjectID = 0;
        /// <summary>
        /// Reader for one field of the version-safe binary form; it consumes that field's payload
        /// from the buffer and stores the value on obj.
        /// </summary>
        delegate void DReadCardGenerateChanceField(GBufferReader br, CardGenerateChance obj);

        /// <summary>
        /// Maps a field key to its reader. Each field is registered under two keys, the hash of its
        /// name and type strings and the hash of two numeric constants, because
        /// SerializeBinVersionSafe writes both and DeserializeFieldVersionSafe tries one and then
        /// the other.
        /// </summary>
        static Dictionary<string, DReadCardGenerateChanceField> ReadField = new Dictionary<string, DReadCardGenerateChanceField>();

        public CardType Card;

        /// <summary>
        /// Fills ReadField once per process. Both readers follow the reference encoding of
        /// SerializeBinVersionSafe: -1 means null, -2 is followed by an Int64 static ID, and any
        /// other int is an object ID that either names an object already read from this buffer or
        /// is followed by a class name and that object's version-safe body.
        /// </summary>
        static CardGenerateChance() {
           ReadField[Utils.GetHash("Card", "CardType")] = ReadField[Utils.GetHash(5611484609654111685, 6881404800542833625)] = (br, obj) =>
           {
            int id = 0;
            id = br.ReadInt32();
            if (id == -1)
            {
                obj.Card = null;
                return;
            }
            if (id == -2)
            {
                // A zero or unknown static ID yields null rather than an error, so a missing
                // static object simply leaves the field empty.
                long uid = br.ReadInt64();
                if (uid != 0 && ClassCreator.StaticObjects.ContainsKey(uid))
                    obj.Card = (CardType)ClassCreator.StaticObjects[uid];
                else
                    obj.Card = null;
                return;
            }

            if (br.ContainReadObject(id))
                obj.Card = (CardType)br.GetReadObject(id);
            else
            {
                // The class name comes from the stream so a subclass of CardType can be created;
                // if ClassCreator does not produce a CardType the field stays null.
                obj.Card = ClassCreator.Create(br.ReadString()) as CardType;
                if (obj.Card != null)
                {
                    // Registering before reading the body means a reference to this ID inside the
                    // body resolves to this same instance instead of building a second one.
                    br.AddToReadObject(id, obj.Card); 

                        obj.Card.DeserializeBinVersionSafe(br); 

                }
            }
            return;
           };
           // A count of -1 means a null list; otherwise each element uses the same encoding as
           // Card, so null slots, static elements and repeated elements keep their positions. For
           // example a count of 3 followed by -1, then -2 with a known static ID, then an ID read
           // earlier gives [null, the static object, the earlier object].
           ReadField[Utils.GetHash("Chances", "List<CardElementChance>")] = ReadField[Utils.GetHash(9070249108089945311, 5151884827687206652)] = (br, obj) =>
           {
            int new_size = 0;
            int listCount = 0;
            listCount = br.ReadInt32();

            if (listCount == -1)
            { obj.Chances = null; return;}
            // A fresh list replaces the existing one, so elements present before loading are
            // dropped.
            obj.Chances = new List<CardElementChance>();
            for(int ii = 0; ii < listCount; ii++)
            {
            new_size = br.ReadInt32();
            if (new_size == -1)
            {
                obj.Chances.Add(null);
                continue;
            }

            if (new_size == -2)
            {
                long uid = br.ReadInt64();
                if (uid != 0 && ClassCreator.StaticObjects.ContainsKey(uid))
                    obj.Chances.Add((CardElementChance)ClassCreator.StaticObjects[uid]);
                else
                    obj.Chances.Add(null);
                continue;
            }

            if (br.ContainReadObject(new_size))
                obj.Chances.Add((CardElementChance)br.GetReadObject(new_size));
            else
            {
                CardElementChance new_obj = ClassCreator.Create(br.ReadString()) as CardElementChance;
                if (new_obj != null)
                {
                    br.AddToReadObject(new_size,new_obj);

                        new_obj.DeserializeBinVersionSafe(br); 

                }
                    // The element is appended even when ClassCreator returned null, so the slot
                    // count still equals the stored count.
                    obj.Chances.Add(new_obj);
                }
            }
            return;

            
            };
        
        }



        /// <summary>
        /// Per-instance identity that the binary writers use as the object ID; zero means not yet
        /// assigned.
        /// </summary>
        private int hashID = 0;

        /// <summary>
        /// Assigns a new hash on first read while the field is still zero, which is the case for
        /// instances made by the copy constructor because it does not run the parameterless
        /// constructor.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }
        /// <summary>
        /// Starts as an empty list, but several readers set it to null when the input says so, so
        /// code reading it must handle null.
        /// </summary>
        public List<CardElementChance> Chances = new List<CardElementChance>();

        public CardGenerateChance()
        {
            // Each new instance gets its own hash so the binary writers can tell distinct objects
            // apart within one buffer.
            hashID = ClassCreator.NewHash;
            OnObjectCreated?.Invoke(this);
            return;
        }

        /// <summary>
        /// Adds nothing in this class; it is virtual so a subclass can report its own fields.
        /// goInDeep is not used here.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        /// <summary>
        /// Adds nothing in this class; virtual for subclasses, like GetFieldList.
        /// </summary>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        
        
        ~CardGenerateChance()
        {

        }
        
        /// <summary>
        /// Copy all data to another object
        /// </summary>
        public void CopyFrom(CardGenerateChance obj)
        {
            // Shallow copy: afterwards both objects share the same Card and the same Chances list
            // instance, so adding to or clearing the list through one is seen through the other. A
            // null source leaves this object unchanged.
            if (obj==null)
                return;
            this.Card = obj.Card;
            this.Chances = obj.Chances;
        }
        
        /// <summary>
        /// Constructor for copy data from another object
        /// </summary>
        public CardGenerateChance(CardGenerateChance obj)
        {
            // With a null source the new object has Card null and an empty Chances list from the
            // field initializer.
            if (obj==null)
                return;
            // Card is shared by reference in both branches, whether or not it is a registered
            // static object; only the list is rebuilt.
            if (obj.Card!=null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Card.Static_ObjectID))
                {
                    Card = obj.Card;
                }
                else
                {
                    Card = obj.Card;
                }
            }
            else
                Card = null;
            // The list is rebuilt element by element: registered static elements are shared, other
            // non-null elements are copied through CardElementChance's copy constructor, and nulls
            // stay null at the same index. A null source list gives a null list.
            if (obj.Chances!=null)
            {
                Chances = new List<CardElementChance>();
                for(int ii = 0; ii < obj.Chances.Count; ii++)
                {
                    if (obj.Chances[ii]!=null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Chances[ii].Static_ObjectID))
                        {
                            this.Chances.Add(obj.Chances[ii]);
                        }
                        else
                        {
                            this.Chances.Add(new CardElementChance(obj.Chances[ii]));
                        }
                    }
                    else
                       this.Chances.Add(null);
                }
            }
            else
                Chances = null;
        }

        /// <summary>
        /// Clear all fields in object
        /// </summary>
        public void Clear()
        {
            // Clears the referenced Card itself, so any other object sharing that Card, for
            // example through CopyFrom or the copy constructor, sees it cleared too; Card stays
            // assigned.
            if (Card != null)
                this.Card.Clear();
            if (Chances!=null)
            {
                // The list instance is emptied, not replaced, which also empties it for any object
                // that shares it through CopyFrom.
                Chances.Clear();
            }
        }

        /// <summary>
        /// function for colning object
        /// </summary>
        public CardGenerateChance Clone()
        {
            // Goes through the copy constructor, so Card is shared and Chances is copied as
            // described there.
            return new CardGenerateChance(this);
        }

        /// <summary>
        /// function for colning object
        /// </summary>
        public object CloneObject()
        {
            // Untyped Clone for callers that only hold the object as object; same copy rules.
            return new CardGenerateChance(this);
        }
        /// <summary>
        /// Packs this object and everything it reaches into a flat list of dictionaries, using the
        /// current tick count as the pass ID that Pack compares with each object's Pack_ID.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            var treeObj = new List<Dictionary<string, object>>();
            var id = System.DateTime.Now.Ticks;
            Pack(treeObj, id);
            return treeObj;
        }
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string className = this.GetType().Name;
            // A registered static object is never expanded: the result is a 'ClassName#staticID'
            // reference, e.g. 'CardGenerateChance#42' for static ID 42.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return className + "#" + Static_ObjectID;

            // Already packed in this pass: return a reference to the earlier entry, which keeps a
            // shared object single and stops a cycle from recursing forever.
            if (Pack_ID == packID)
            {
                return className + "#" + Pack_Num;
            }

            var pobject = new Dictionary<string, object>();
            // Pack_ID and Pack_Num are set before the children are packed, so a child that points
            // back at this object gets the reference above instead of re-entering.
            int id = Global.AddItem(packList, pobject);
            Pack_ID = packID;
            Pack_Num = id;

            pobject["Pack_Num"] = id;
            // Each child value is whatever the child's Pack returns, such as a 'Type#n' reference
            // string. A null Card or list leaves its key absent; UnPack then keeps the defaults,
            // Card null and an empty Chances list.
            if (Card != null)
            {
                pobject["Card"] = Card.Pack(packList, packID);
            }
            if (Chances != null)
            {
                var Chances_list = new List<object>();
                foreach(var item in Chances)
                {
                    Chances_list.Add(item.Pack(packList, packID));
                }
                pobject["Chances"] = Chances_list;
            }

            return className + "#" + id;
        }
        /// <summary>
        /// Treats entry 0 as the root. Returns null for a null or empty list or a null first entry;
        /// objList is shared through the whole unpack so each index is built once.
        /// </summary>
        public static CardGenerateChance UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (CardGenerateChance)UnPack(packList, 0, objList);
            }
            return null;
        }

        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            // IDs with any bit set above the low 32 are static object IDs looked up in
            // ClassCreator.StaticObjects; smaller ones are indexes into packList. For example id 5
            // selects packList[5], while 4294967296 (1 << 32) is looked up as a static ID.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                else
                    return null;// format Error
            }
            else
            {
                int i_id = (int)id;
                object obj;
                // An index already built in this unpack returns the same instance, so shared and
                // cyclic references come back as one object.
                if (objList.TryGetValue(i_id, out obj))
                    return obj;
                else if (i_id >= packList.Count)
                    return null;// format Error
                else
                {
                    var pobject = packList[i_id];
                    var newobj = new CardGenerateChance();
                    // Registered before its fields are read so a child that points back at this
                    // index gets this instance.
                    objList[i_id] = newobj;

                    // Pack_Num is restored from the entry; Pack_ID is left at zero.
                    if (pobject.TryGetValue("Pack_Num", out obj))
                        newobj.Pack_Num = Convert.ToInt32(obj);

                    if (pobject.TryGetValue("Card", out obj))
                        newobj.Card = (CardType)ClassCreator.UnPack(obj, packList, objList);

                    if (pobject.TryGetValue("Chances", out obj))
                    {
                        // Each stored item is handed to ClassCreator.UnPack as it is, so element
                        // order and count follow the packed list.
                        var list = (List<object>)obj;
                        newobj.Chances = new List<CardElementChance>(list.Count);
                        foreach (var item in list)
                        {
                            newobj.Chances.Add((CardElementChance)(ClassCreator.UnPack(item, packList, objList)));
                        }
                    }
                    return newobj;
                }
            }
        }

        /// <summary>
        /// serialize object to binary file graph style
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            // Writes the plain binary graph form, replacing any existing file.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// serialize object to binary file graph style
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            // Same bytes as SerializeToBinFile passed through Utils.CompressData; read them back
            // with DeserializeFromBinFileZip.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// serialize object to binary  graph style
        /// </summary>
        public byte[] SerializeBin()
        {
            // A fresh writer per call means its set of saved object IDs starts empty, so every
            // reachable non-static object is written in full once in this buffer.
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw); 
                    
                return bw.ToArray();
            }
        }

        /// <summary>
        /// serialize object to binary  graph style
        /// </summary>
        public byte[] SerializeBinZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBin(bw);
                    
                // Compression is applied to the finished buffer; DeserializeBinZip reverses it.
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// serialize object to binary  graph style
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            // Plain binary layout: class name, then Card, then Chances, with no field tags, so
            // DeserializeBin must read in exactly this order. The class name is consumed by the
            // caller of DeserializeBin, or for a nested object by the parent's ClassCreator.Create
            // call, not by DeserializeBin itself.
            bw.Write("CardGenerateChance");
            if (Card == null)
                bw.Write((int)-1);
            else
                if (Card.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Card.Static_ObjectID);
                }
                else
                {
                    // A non-static Card is written as its HashID; its body follows only the first
                    // time that ID appears in this buffer, so a Card shared by several parents is
                    // stored once.
                    var hashid = Card.HashID;
                    bw.Write(hashid);
                    if (!bw.ContainSavedObject(hashid))
                    {
                        bw.AddToSaveObject(hashid);
                        Card.SerializeBin(bw); 
                    }
                }
            // A null list writes -1 and returns; nothing follows because Chances is the last
            // field.
            if (Chances == null)
            {
                bw.Write((int)-1);
                return;
            }
            else
                bw.Write(Chances.Count);
            for (int ii = 0; ii < Chances.Count; ii++)
            {
            // Each element uses the same -1, -2 with static ID, or HashID encoding as Card.
            if (Chances[ii] == null)
            {
                bw.Write((int)-1);
            }
            else
                if (Chances[ii].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Chances[ii].Static_ObjectID);
                }
                else
                {
                    var hashid = Chances[ii].HashID;
                    bw.Write(hashid);
                    // An element already written earlier in the buffer contributes only its ID.
                    if (bw.ContainSavedObject(hashid))
                        continue;

                    bw.AddToSaveObject(hashid);
                    Chances[ii].SerializeBin(bw); 
                        
                }
            }
        }

        /// <summary>
        /// serialize object to binary version insensitive graph style
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// serialize object to binary version insensitive graph style
        /// </summary>
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// serialize object to binary version safe graph style
        /// </summary>
        public byte[] SerializeBinVersionSafe()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw); 
                return bw.ToArray();
            }
        }

        /// <summary>
        /// serialize object to binary version safe graph style
        /// </summary>
        public byte[] SerializeBinVersionSafeZip()
        {
            using (var bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw); 
                    
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Version-safe layout: class name, field count, then per field two key strings, a position
        /// slot and the payload. The slot is first written with its own position and then
        /// overwritten with the position after the payload, so a reader that does not know the
        /// field can jump past it. For example if the slot sits at 40 and the payload ends at 57,
        /// the slot ends up holding 57 and writing continues at 57.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("CardGenerateChance");
            // The count must match the number of field blocks written below, since the reader
            // loops exactly this many times.
            bw.Write(2); // 2 fields total in class CardGenerateChance
            // The numeric-key hash comes first and the name hash second;
            // DeserializeFieldVersionSafe reads them as fieldID and fieldName in that order.
            bw.Write(Utils.GetHash(5611484609654111685, 6881404800542833625));
            bw.Write(Utils.GetHash("Card", "CardType"));
            var pos1 = bw.Position;
            bw.Write(pos1);
            if (Card == null)
            {
                bw.Write((int)-1);
            }
            else
                if (Card.Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Card.Static_ObjectID);
                }
                else
                {
                    var hashid = Card.HashID;
                    bw.Write(hashid);
                    if (!bw.ContainSavedObject(hashid))
                    {
                        bw.AddToSaveObject(hashid);
                        Card.SerializeBinVersionSafe(bw); 
                            
                    }
                }
            // Back-patch: go to the slot, store the end of the Card payload there, and return to
            // the end to continue writing.
            var pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;
            bw.Write(Utils.GetHash(9070249108089945311, 5151884827687206652));
            bw.Write(Utils.GetHash("Chances", "List<CardElementChance>"));
            pos1 = bw.Position;
            bw.Write(pos1);
            {
            // A null list writes only -1; its block still gets its end position patched below.
            if (Chances==null)
            {
            bw.Write((int)-1);
            }
            else
            {
                bw.Write(Chances.Count);
            for (int ii = 0; ii < Chances.Count; ii++)
            {
            if (Chances[ii] == null)
            {
                bw.Write((int)-1);
            }
            else
                if (Chances[ii].Static_ObjectID != 0)
                {
                    bw.Write((int)-2);
                    bw.Write(Chances[ii].Static_ObjectID);
                }
                else
                {
                    var hashid = Chances[ii].HashID;
                    bw.Write(hashid);
                    if (!bw.ContainSavedObject(hashid))
                    {
                        bw.AddToSaveObject(hashid);
                        Chances[ii].SerializeBinVersionSafe(bw); 
                            
                    }
                }
            }
            }
            }
            pos2 = bw.Position;
            bw.Position = pos1;
            bw.Write(pos2);
            bw.Position = pos2;
        }

        /// <summary>
        /// Deserialize object from binary file graph style
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and this object is left unchanged.
            if (!File.Exists(fileName))
                return;
            else
                DeserializeBin(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Deserialize object from binary file graph style
        /// </summary>
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            else
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Deserialize object from binary data graph style
        /// </summary>
        public void DeserializeBin(byte[] data)
        {
            using (var binReader = new GBufferReader(data))
            {
                // Skips the class name string that SerializeBin writes first.
                binReader.ReadString();
                DeserializeBin(binReader); 
            }
        }

        /// <summary>
        /// Deserialize object from zip binary data graph style
        /// </summary>
        public void DeserializeBinZip(byte[] data)
        {
            using (var binReader = new GBufferReader(Utils.DecompressData(data)))
            {
                binReader.ReadString();
                DeserializeBin(binReader); 
            }
        }

        /// <summary>
        /// Deserialize object from binary data graph style
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            // Reads fields in the order SerializeBin wrote them. Card and each element use the
            // reference encoding: -1 null, -2 then an Int64 static ID, otherwise an object ID that
            // either was already read from this buffer or is followed by a class name and a body.
            int new_size = 0;
            int listCount = 0; 
            new_size = br.ReadInt32();
            if (new_size == -1)
                Card = null;
            else
            if (new_size == -2)
            {
                long uid = br.ReadInt64();
                if (uid != 0 && ClassCreator.StaticObjects.ContainsKey(uid))
                    Card = (CardType)ClassCreator.StaticObjects[uid];
                else
                    Card = null;
            }
            else
            if (br.ContainReadObject(new_size))
                Card = (CardType)br.GetReadObject(new_size);
            else
            {
                // Registering the new Card under its ID before reading its body lets a reference
                // back to it from inside the body resolve to this instance.
                Card = ClassCreator.Create(br.ReadString()) as CardType;
                if (Card != null)
                {
                    br.AddToReadObject(new_size, Card); 
                        Card.DeserializeBin(br); 
                }
            }
            listCount = br.ReadInt32();

            // A -1 count sets Chances to null and ends reading, matching the early return in
            // SerializeBin.
            if (listCount == -1)
            { Chances = null; return;}
            Chances = new List<CardElementChance>();
            for(int ii = 0; ii < listCount; ii++)
            {
            new_size = br.ReadInt32();
            if (new_size == -1)
            {
                Chances.Add(null);
                continue;
            }

            if (new_size == -2)
            {
                long uid = br.ReadInt64();
                if (uid != 0 && ClassCreator.StaticObjects.ContainsKey(uid))
                    Chances.Add((CardElementChance)ClassCreator.StaticObjects[uid]);
                else
                    Chances.Add(null);
            }
            else
            if (br.ContainReadObject(new_size))
                Chances.Add((CardElementChance)br.GetReadObject(new_size));
            else
            {
                CardElementChance new_obj = ClassCreator.Create(br.ReadString()) as CardElementChance;
                if (new_obj != null)
                {
                    br.AddToReadObject(new_size, new_obj); 
                        new_obj.DeserializeBin(br); 
                }
                // Appended whether or not creation succeeded, keeping indexes aligned with the
                // stored list.
                Chances.Add(new_obj);
            }
            }
        }

        /// <summary>
        /// Skips the class name and returns a new instance filled from the plain binary graph.
        /// </summary>
        public static CardGenerateChance DeserializeObject(byte[] data)
        {
            using (var binReader = new GBufferReader(data))
            {
                binReader.ReadString();
                return DeserializeObject(binReader); 
            }
        }

        public static CardGenerateChance DeserializeObject(GBufferReader br)
        {
            // Uses the parameterless constructor, so OnObjectCreated fires before the fields are
            // filled.
            var newobj = new CardGenerateChance();
            newobj.DeserializeBin(br); 
            return newobj;
        }

        /// <summary>
        /// Reads the field count and then that many field blocks. Any exception is caught, its
        /// message recorded through Error.AddError, and false returned; fields read before the
        /// failure stay applied.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            var res = true;
            try
            {
                var fields_count = br.ReadInt32();
                for (int i = 0; i < fields_count; i++)
                {
                    DeserializeFieldVersionSafe(br); 
                }
            }
            catch (Exception ex)
            {

                res = false;
                Error.AddError(ex.Message);
            }
            return res;
        }

        void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // fieldPos is the end-of-payload position that the writer back-patched into the slot.
            var fieldID = br.ReadString();
            var fieldName = br.ReadString();
            var fieldPos = br.ReadInt32();
            // Looks up the numeric-key hash first, then the name hash; both keys reach the same
            // reader because each field is registered under both.
            if (ReadField.ContainsKey(fieldID))
            {
                ReadField[fieldID](br, this); 
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID CardGenerateChance." + fieldName + " not found. Try load by hashName...");
            if (ReadField.ContainsKey(fieldName))
            {
                ReadField[fieldName](br, this); 
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName CardGenerateChance." + fieldName + " not found. Goto next field.");
            // Unknown field: both misses are recorded and the reader jumps to the field's end so
            // the following fields still line up.
            br.Position = fieldPos;
        }

        /// <summary>
        /// Deserialize object from binary file graph style
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // A missing file is ignored; otherwise the bytes are decompressed before reading.
            if (!File.Exists(fileName))
                return;
            else
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Deserialize object from binary file graph style
        /// </summary>
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            else
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Deserialize object from binary data graph style
        /// </summary>
        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (var binReader = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(binReader); 
            }
        }

        /// <summary>
        /// Deserialize object from zip binary data graph style
        /// </summary>
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (var binReader = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(binReader); 
            }
        }

        /// <summary>
        /// Reads from a new reader over data and returns a new instance.
        /// </summary>
        public static CardGenerateChance DeserializeObjectVersionSafe(byte[] data)
        {
            using (var binReader = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(binReader); 
            }
        }

        /// <summary>
        /// The bool result of DeserializeBinVersionSafe is not passed on, so a read that fails
        /// partway still returns an object, with the error recorded only through Error.
        /// </summary>
        public static CardGenerateChance DeserializeObjectVersionSafe(GBufferReader br)
        {
            var newobj = new CardGenerateChance();
            newobj.DeserializeBinVersionSafe(br); 
            return newobj;
        }

        /// <summary>
        /// Adds to the progress maximum the number of items Save writes for this object: one for
        /// the opening item, one for the end item, one per static or repeated reference, and for a
        /// list one each for its opening, Count and end items plus one per element. For example
        /// Card null and two static elements give 1 + 1 + 1 + 2 + 1 + 1 = 7, matching Save's seven
        /// items.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Card != null)
            {
                if (Card.CardType_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                    if (!pc.ObjSet.Contains(Card.GetHashCode()))
                    {
    // Keyed by GetHashCode, the same key Save puts in its own set, so an object counted in full
    // once counts as a single reference item afterwards.
    pc.ObjSet.Add(Card.GetHashCode());
                        Card.CalcMaxSize(pc);
                    }
                    else
                        pc.IncMax(1);
            }
            if (Chances!=null)
            {
                pc.IncMax(1);
                var maxi = Chances.Count;
                pc.IncMax(1);
                
                for (int ii = 0; ii < maxi; ii++)
                {
                    if (Chances[ii]!=null)
                    {
                        if (Chances[ii].CardElementChance_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                            if (!pc.ObjSet.Contains(Chances[ii].GetHashCode()))
                            {
            pc.ObjSet.Add(Chances[ii].GetHashCode());
                                Chances[ii].CalcMaxSize(pc);
                            }
                            else
                                pc.IncMax(1);
                    }
                    else
                        pc.IncMax(1);
                }
                
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }

        /// <summary>
        /// Computes the progress maximum first when a tracker is given, builds the whole item
        /// stream in memory, then writes it to the file in one call; SaveStr differs only in
        /// letting the saver write to the file itself.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            byte[] data = null;
            using (var sw = new FileStringSaver(prg))
            {
                this.Save(sw, "CardGenerateChance", "0FDFFF715C013B45", ((uint)this.GetHashCode()).ToString());
                data = sw.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);

        }


        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            using (var sw = new FileStringSaver(fileName, prg))
            {
                this.Save(sw, "CardGenerateChance", "0FDFFF715C013B45", ((uint)this.GetHashCode()).ToString());
            }
        }
        /// <summary>
        /// Writes an opening 'O' item, the fields, and an 'E' item whose FieldID matches objID;
        /// Load stops at the first 'E' item at its level. With an empty objID, as used for list
        /// elements, the opening item carries only name, key and hash.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0FDFFF715C013B45", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }
            // Card is written one of three ways: a 'P' item with StaticID for a registered static
            // Card, a full nested object the first time its GetHashCode is seen in this saver, or
            // a 'P' item with only Hash afterwards. The hash enters ObjSet before recursing, so a
            // cycle back to this Card ends as a hash reference.
            if (Card != null)
            {
                if (Card.CardType_ObjectID != 0)
                    fs.Write(new FSItem('P') { Name = "Card", ClassID = "5F7FA934F405FBD9", FieldType = "Class", FieldID = "4DDFFF8585013DC5", StaticID = Card.CardType_ObjectID.ToString() });
                else
                    if (!fs.ObjSet.Contains(Card.GetHashCode()))
                    {
                    fs.ObjSet.Add(Card.GetHashCode());
                    Card.Save(fs, "Card", "4DDFFF8585013DC5", ((uint)Card.GetHashCode()).ToString());
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Card", ClassID = "5F7FA934F405FBD9", FieldType = "Class", FieldID = "4DDFFF8585013DC5", Hash = ((uint)Card.GetHashCode()).ToString() });
            }
            // The list is an 'O' item, a Count item, one item or nested object per element, and an
            // 'E' item with the list's FieldID. A null element is a 'P' item with Value 'null',
            // which Load turns back into null because it has neither StaticID nor Hash.
            if (Chances != null)
            {
                fs.Write(new FSItem('O') { Name = "Chances", FieldID = "7DDFFF81F0013CDF", ListType = "List", FieldType = "Class", ClassID = "477F2BF476053EFC", Hash = ((uint)(Chances as Object).GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Chances.Count.ToString()});
                for(int ii = 0; ii < Chances.Count; ii++)
                {
                    if(Chances[ii] != null)
                    {
                        if (Chances[ii].CardElementChance_ObjectID != 0)
                            fs.Write(new FSItem('P') { Name = "Chances["+ii+"]", StaticID = Chances[ii].CardElementChance_ObjectID.ToString() });
                        else
                            if (!fs.ObjSet.Contains(Chances[ii].GetHashCode()))
                            {
                        fs.ObjSet.Add(Chances[ii].GetHashCode());
                                Chances[ii].Save(fs, "Chances["+ii+"]","", ((uint)Chances[ii].GetHashCode()).ToString());
                            }
                            else
                                fs.Write(new FSItem('P') { Name = "Chances["+ii+"]", Hash = ((uint)Chances[ii].GetHashCode()).ToString() });
                    }
                    else
                        fs.Write(new FSItem('P') { Name = "Chances["+ii+"]", Value = "null" });

                }
                fs.Write(new FSItem('E') { Name = "Chances", FieldID = "7DDFFF81F0013CDF" });
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// A missing file is ignored; the whole file is read into memory for the loader.
        /// </summary>
        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            using (var sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
            {
                this.Load(sr);
            }

        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
                using (var sr = new FileStringLoader(fileName, prg))
                {
                    this.Load(sr);
                }

        }

        /// <summary>
        /// Reads items until the end of input or the first 'E' item at this level, which is this
        /// object's closing item. Items are dispatched by FieldID, and those matching neither field
        /// are read and ignored.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var item = sr.Read();
                if (item.Mode == 'E')
                    return;
                switch(item.FieldID)
                {
                    case "4DDFFF8585013DC5": 
                    {
                    
                    var item2 = item;
                    // Accepted only with the expected class ID. Card is then resolved from a
                    // StaticID in ClassCreator.StaticObjects, else from a Hash already loaded by
                    // this loader, else, for an opening item, by creating a CardType and loading
                    // its nested items; a 'P' item that matches neither lookup leaves Card null.
                    if (item.FieldType == "Class" && item.ClassID == "5F7FA934F405FBD9")
                    {
                    if (item2.Mode == 'E' && item2.FieldID == "4DDFFF8585013DC5")
                        continue;

                        long uID2 = 0;
                        uint hash2 = 0;
                        CardType obj2 = null;
                        if (!string.IsNullOrEmpty(item2.StaticID) && item2.StaticID != "0")
                            long.TryParse(item2.StaticID, out uID2);
                        if (uID2 != 0 && ClassCreator.StaticObjects.ContainsKey(uID2))
                        {
                            obj2 = (CardType)ClassCreator.StaticObjects[uID2];
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item2.Hash) && item2.Hash != "0")
                                uint.TryParse(item2.Hash, out hash2);
                            if (hash2 != 0 && sr.Exists(hash2))
                            {
                                obj2 = (CardType)sr.Objects[hash2];
                            }
                            else if (item2.Mode != 'P')
                            {
                                obj2 = new CardType();
                                // Registering the hash before loading the body lets references
                                // back to this Card inside the body resolve to the same instance.
                                if (hash2 != 0)
                                    sr.Objects[hash2] = obj2;
                                obj2.Load(sr);
                            }
                        }
                        Card = obj2;
                    }
                    else
                    {
                        // A Card item with another class ID is skipped by reading up to the 'E'
                        // item carrying the Card's FieldID.
                        if (!(item.Mode == 'E' && item.FieldID == "4DDFFF8585013DC5"))
                        {
                            do
                            {
                                item = sr.Read();
                                if (item.Mode == 'E' && item.FieldID == "4DDFFF8585013DC5")
                                    break;
                            }
                            while (!sr.EndFile);
                        }
                    }
                }
                    break;

                    case "7DDFFF81F0013CDF": 
                    {
                    
                    var item2 = item;
                    // Count comes from the item after the list's opening item; a value that does
                    // not parse gives 0. The list is pre-filled with that many nulls and each slot
                    // is set from the next item, using the same lookup order as Card.
                    if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "477F2BF476053EFC")
                    {
                        item2 = sr.Read();
                        int count;
                        int.TryParse(item2.Value, out count);
                        Chances = new List<CardElementChance>(new CardElementChance[count]);
                        for (int ii = 0; ii < count; ii++)
                        {
                        item2 = sr.Read();
                        // An early end item for the list stops filling; the remaining slots stay
                        // null.
                        if (item2.Mode == 'E' && item2.FieldID == "7DDFFF81F0013CDF")
                        break;
                    
                        long uID2 = 0;
                        uint hash2 = 0;
                        CardElementChance obj2 = null;
                        if (!string.IsNullOrEmpty(item2.StaticID) && item2.StaticID != "0")
                            long.TryParse(item2.StaticID, out uID2);
                        if (uID2 != 0 && ClassCreator.StaticObjects.ContainsKey(uID2))
                        {
                            obj2 = (CardElementChance)ClassCreator.StaticObjects[uID2];
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item2.Hash) && item2.Hash != "0")
                                uint.TryParse(item2.Hash, out hash2);
                            if (hash2 != 0 && sr.Exists(hash2))
                            {
                                obj2 = (CardElementChance)sr.Objects[hash2];
                            }
                            else if (item2.Mode != 'P')
                            {
                                obj2 = new CardElementChance();
                                if (hash2 != 0)
                                    sr.Objects[hash2] = obj2;
                                obj2.Load(sr);
                            }
                        }
                        Chances[ii] = obj2;
                        }
                    }
                    // Reads forward to the list's closing item so the outer loop resumes after it;
                    // when the last item read was already that closing item, nothing more is read.
                    if (!(item2.Mode == 'E' && item2.FieldID == "7DDFFF81F0013CDF"))
                    {
                        do
                        {
                            item2 = sr.Read();
                            if (item2.Mode == 'E' && item2.FieldID == "7DDFFF81F0013CDF")
                                break;
                        }

                        while (!sr.EndFile);
                    }
                    
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Parses the text, takes the root's 'CardGenerateChance' object and applies it as a patch
        /// only when it has fields. The parsed root is freed in every case, including when the
        /// patch throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (var sw = new GStringReader(data))
            {
                if (sw.RootObject != null)
                {
                    var sr = sw.RootObject.ReadObject("CardGenerateChance");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                            this.LoadMod(sr);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sw.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches this object in place. Card is swapped for a static object when the patch gives a
        /// ValueID found in ClassCreator.AllStaticObjects; a zero or unknown ValueID leaves Card
        /// unchanged. Without ValueID the existing Card, if any, is patched with the sub-item.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long addrUID;
            ReadItem subitem;
            if (sr.Exists("Card"))
            {
                subitem = sr.ReadObject("Card");
                if (subitem != null)
                {
                    if (subitem.Exists("ValueID"))
                    {
                        addrUID = subitem.ReadInt64("ValueID");
                        if (addrUID !=0 && ClassCreator.AllStaticObjects.ContainsKey(addrUID))
                            Card = (CardType)ClassCreator.AllStaticObjects[addrUID];
                    }
                    else
                    {
                        if (Card != null) Card.LoadMod(subitem);
                    }
                }
            }

            // List entries are matched to existing elements by StaticObjectID. A match is patched
            // in place; an entry with no match becomes a new element that is patched, appended and
            // registered under its ID in both StaticObjects and AllStaticObjects. Entries without
            // a nonzero StaticObjectID are ignored, and no element is removed.
            subitem = sr.ReadObject("Chances");
            if (subitem != null)
            {
                foreach(var item in subitem.Fields)
                {
                    long staticID = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        CardElementChance curObj = null;
                        foreach (var item2 in this.Chances)
                        {
                            if (item2.Static_ObjectID == staticID)
                            {
                                curObj = item2;
                                break;
                            }
                        }
                        if (curObj != null)
                        {
                            curObj.LoadMod(item.Value);
                        }
                        else if (sr.Exists("Chances"))
                        {
                            curObj = new CardElementChance();
                            curObj.LoadMod(item.Value);
                            Chances.Add(curObj);
                            if (item.Value.Exists("StaticObjectID")) {
                                curObj.CardElementChance_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[curObj.CardElementChance_ObjectID] = curObj;
                                ClassCreator.AllStaticObjects[curObj.CardElementChance_ObjectID] = curObj;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same parsing, field check and freeing of the root as LoadMod(string), but applies
        /// InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (var sw = new GStringReader(data))
            {
                if (sw.RootObject != null)
                {
                    var sr = sw.RootObject.ReadObject("CardGenerateChance");
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0)
                            this.InitMod(sr);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sw.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Narrower than LoadMod: Card can only be switched to a static object by ValueID, never
        /// patched in place, and list entries only update existing elements with a matching
        /// StaticObjectID; unmatched entries are dropped.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
                return;
            long addrUID;
            ReadItem subitem;
            if (sr.Exists("Card"))
            {
                subitem = sr.ReadObject("Card");
                if (subitem != null)
                {
                    if (subitem.Exists("ValueID"))
                    {
                        addrUID = subitem.ReadInt64("ValueID");
                        if (addrUID !=0 && ClassCreator.AllStaticObjects.ContainsKey(addrUID))
                            Card = (CardType)ClassCreator.AllStaticObjects[addrUID];
                    }
                }
            }

            subitem = sr.ReadObject("Chances");
            if (subitem != null)
            {
                foreach(var item in subitem.Fields)
                {
                    long staticID = 0;
                    if (item.Value.Exists("StaticObjectID"))
                        staticID = item.Value.ReadInt64("StaticObjectID");
                    if (staticID != 0)
                    {
                        CardElementChance curObj = null;
                        foreach (var item2 in this.Chances)
                        {
                            if (item2.Static_ObjectID == staticID)
                            {
                                curObj = item2;
                                break;
                            }
                        }
                        if (curObj != null)
                        {
                            curObj.InitMod(item.Value);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// An empty tag name falls back to the class name. A new writer is used per call, so its
        /// set of written objects starts empty.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "CardGenerateChance";
            using (var sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object block with a fixed ClassID that Deserialize checks before reading
        /// fields. A static Card is written only as Card.ObjectID; any other Card is written as
        /// Card.Hash from GetHashCode, with its full block following only the first time that hash
        /// is seen by this writer.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "CardGenerateChance";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 1143913692715367237L);//: class name

            if (Card != null)
            {
                if (Card.CardType_ObjectID != 0)
                {
                    sw.WriteField("Card.ObjectID", Card.CardType_ObjectID);
                }
                else
                {
                    sw.WriteField("Card.Hash", Card.GetHashCode());
                    if (!sw.ObjSet.Contains(Card.GetHashCode()))
                    {
                        Card.Serialize(sw,"Card");
                        sw.ObjSet.Add(Card.GetHashCode());
                    }
                }
            }
            if (Chances != null)
            {
                sw.WriteObject("Chances");
                sw.WriteField("Count", Chances.Count);
                for (int ii = 0; ii < Chances.Count; ii++)
                {
                    // Null elements write nothing; on reading their slots stay null because the
                    // list is pre-sized from Count.
                    if (Chances[ii] != null)
                    {
                        if (Chances[ii].CardElementChance_ObjectID != 0)
                        {
                            sw.WriteField("Chances["+ii+"].ObjectID", Chances[ii].CardElementChance_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Chances["+ii+"].Hash", Chances[ii].GetHashCode());
                            if (!sw.ObjSet.Contains(Chances[ii].GetHashCode()))
                            {
                                Chances[ii].Serialize(sw,"Chances["+ii+"]");
                                sw.ObjSet.Add(Chances[ii].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Chances");
            }

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or no fields under tag_name. A block with fields
        /// but a different ClassID still produces a new object, left at its defaults.
        /// </summary>
        public static CardGenerateChance Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "CardGenerateChance";
            using (var sw = new GStringReader(data))
            {
                if (sw.RootObject != null)
                {
                    var sr = sw.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (sr != null && sr.Fields != null && sr.Fields.Count > 0) {
                            var newObj = new CardGenerateChance();
                            if (sr.ReadInt64("ClassID") == 1143913692715367237L)
                            {
                                newObj.Deserialize(sr, isStatic);
                            }
                            return newObj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sw.RootObject.Free();
                    }
                }
            }
            return null;
        }

        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Both fields are reset first, so anything the input lacks ends up as a null Card and
            // an empty list; a Chances list written as null by Serialize comes back empty.
            this.Card = null;
            this.Chances = new List<CardElementChance>();
            if (sr != null)
            {
                int addr;
                long addrUID;
                ReadItem sr2;
                ReadItem subitem;

                // Only with isStatic does StaticObjectID make this object static; it is registered
                // in AllStaticObjects unless that ID is already taken, in which case the earlier
                // object stays registered.
                if (sr.Exists("StaticObjectID") & isStatic)
                {
                    this.CardGenerateChance_ObjectID = sr.ReadInt64("StaticObjectID");

                    if (CardGenerateChance_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CardGenerateChance_ObjectID))
                        ClassCreator.AllStaticObjects[CardGenerateChance_ObjectID] = this;
                }

                // Card.ObjectID is resolved only against ClassCreator.StaticObjects; an unknown ID
                // leaves Card null.
                if (sr.Exists("Card.ObjectID"))
                {
                    addrUID = sr.ReadInt64("Card.ObjectID");
                    if (addrUID !=0 && ClassCreator.StaticObjects.ContainsKey(addrUID))
                        this.Card = (CardType)ClassCreator.StaticObjects[addrUID];
                }
                else
                if (sr.Exists("Card") || sr.Exists("Card.Hash"))
                {
                    // A hash this reader already knows reuses that instance; otherwise a new
                    // CardType is filled from the 'Card' block and then registered under the hash
                    // so later references share it.
                    addr = sr.ReadInt32("Card.Hash");
                    if (addr !=0 && sr.StringReader.Exists(addr))
                        this.Card = (CardType)sr.StringReader.Objects[addr];
                    else
                    {
                        this.Card = new CardType();
                        subitem = sr.ReadObject("Card");
                        this.Card.Deserialize(subitem, isStatic);
                        if (addr != 0)
                            sr.StringReader.Objects[addr] = this.Card;
                    }
                }

                subitem = sr.ReadObject("Chances");
                if (subitem != null)
                {
                    // The list is pre-sized with Count nulls; each index is then filled by
                    // ObjectID, by a known hash, or by reading its own block, checked in the same
                    // order as Card.
                    int total = subitem.ReadInt32("Count");
                    this.Chances = new List<CardElementChance>(new CardElementChance[total]);
                    for(int ii = 0; ii < total; ii++)
                    {
                        if (subitem.Exists("Chances[" + ii + "].ObjectID"))
                        {
                            addrUID = subitem.ReadInt64("Chances[" + ii + "].ObjectID");
                            if (addrUID !=0 && ClassCreator.StaticObjects.ContainsKey(addrUID))
                                this.Chances[ii] = (CardElementChance)ClassCreator.StaticObjects[addrUID];
                        }
                        else
                        if (subitem.Exists("Chances[" + ii + "]") || subitem.Exists("Chances[" + ii + "].Hash"))
                        {
                            addr = subitem.ReadInt32("Chances[" + ii + "].Hash");
                            if (addr !=0 && subitem.StringReader.Exists(addr))
                                this.Chances[ii] = (CardElementChance)subitem.StringReader.Objects[addr];
                            else
                            {
                                this.Chances[ii] = new CardElementChance();
                                sr2 = subitem.ReadObject("Chances[" + ii + "]");
                                this.Chances[ii].Deserialize(sr2, isStatic);
                                if (addr != 0)
                                    subitem.StringReader.Objects[addr] = this.Chances[ii];
                            }
                        }
                    }
                }
            }
        }
    }
}
