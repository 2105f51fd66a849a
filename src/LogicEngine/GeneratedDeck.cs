/*
 * Holds a deck's Cards and Rolls lists, its ID, name and description tag IDs and a Count, and
 * converts it through several formats: a fixed-order binary stream, a versioned binary stream with
 * per-field keys and skip offsets, packed dictionaries, a tagged item stream through
 * FileStringSaver and FileStringLoader, and a text tree through GStringWriter and GStringReader.
 * It also applies mod data onto an existing instance. In the fixed-order formats each writer must
 * stay in step with its reader, while the versioned reader finds fields through the static
 * ReadField table. Nested elements are written in full once per pass and referenced afterwards,
 * and elements registered in ClassCreator.StaticObjects are stored only by ID and resolved back to
 * the shared instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Object = System.Object;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;
using Mathf = UnityEngine.Mathf;
using Color = UnityEngine.Color;
using Matrix4x4 = UnityEngine.Matrix4x4;
using RenderTexture = UnityEngine.RenderTexture;
namespace LogicEngine
{
    /// <summary>
    /// Cards, ID, Name_TagID, Description_TagID, Name and Description are used here but not
    /// declared in this class, so they come from OriginDeck. Every format below reads and writes
    /// the fields in the order Cards, ID, Name_TagID, Description_TagID, Rolls, Count.
    /// </summary>
    public class GeneratedDeck : OriginDeck,IPackable,IClonable
    {
        
        /// <summary>
        /// The parameterless constructor raises this static hook for each new instance, including
        /// those built by UnPack, DeserializeObject, DeserializeObjectVersionSafe and the static
        /// Deserialize. The copy constructor does not chain to that constructor, so clones do not
        /// raise it.
        /// </summary>
        public static Action<GeneratedDeck> OnObjectCreated;
        /// <summary>
        /// Pack stores this deck's index in the pack list here, and stores the pass identifier in
        /// Pack_ID below. When a later Pack call in the same pass finds a matching Pack_ID, it
        /// returns a reference built from this index instead of packing the deck again.
        /// </summary>
        public Int32 Pack_Num; // Источник - Реализация IPackable 
        public Int64 Pack_ID;  // Источник - Реализация IPackable 

        // SERIALIZE BIN VERSION SAFE
        public Int64 GeneratedDeck_ObjectID; // Идентификатор статического объекта
        // SERIALIZE BIN VERSION SAFE

        // SERIALIZE BIN VERSION SAFE
        private delegate void DReadGeneratedDeckField(GBufferReader br, GeneratedDeck obj);
        /// <summary>
        /// Maps a field key read from a versioned stream to the delegate that reads that field's
        /// value into a deck. The static constructor registers each field under two keys, and
        /// DeserializeFieldVersionSafe looks up the first key and falls back to the second.
        /// </summary>
        private static Dictionary<string, DReadGeneratedDeckField> ReadField = new Dictionary<string, DReadGeneratedDeckField>();
        // SERIALIZE BIN VERSION SAFE

        public List<CardGenerateChance> Rolls = new List<CardGenerateChance>() { };
        /// <summary>
        /// All formats carry this value, but Pack, Save and CalcMaxSize skip it when it is zero.
        /// Clear resets it to zero.
        /// </summary>
        public Int32 Count = 0;

        public override string EditorObjectName
        {
            get; set;
        }

        // SERIALIZE BIN VERSION SAFE
        public override  Int64 Static_ObjectID
        {
            // Other objects' serializers read this value. A non-zero value makes them write this
            // deck as a -2 marker followed by the ID, and makes Pack emit a "GeneratedDeck#id"
            // reference when the ID is also registered in ClassCreator.StaticObjects.
            get { return GeneratedDeck_ObjectID; }
        }
        // SERIALIZE BIN VERSION SAFE

        static GeneratedDeck()
        {
            // Each field's reader is stored twice: once under the hash of its name and type
            // strings, and once under the hash of two numbers. SerializeBinVersionSafe writes the
            // same two hashes in front of each field, so either key finds the delegate. There are
            // six fields, which matches the field count that the writer records.
            ReadField[Utils.GetHash("Cards", "List<CardCost>")] = ReadField[Utils.GetHash(5007919654413673731,6884320285546867952)] = delegate (GBufferReader br, GeneratedDeck obj)
            {
                int t = 0;
                int count_0 = 0;
                count_0 = (br.ReadInt32());
                // A count of -1 stands for a null list, and the field becomes null instead of an
                // empty list. A count of 0 gives an empty list.
                if (count_0 == -1) { obj.Cards = null; return; }
                obj.Cards = new List<CardCost>(); ;
                for (int i = 0; i < count_0; i++)
                {
                    // Each element begins with an Int32 marker: -1 for null, -2 for a static
                    // reference followed by an Int64 ID, and any other value for the HashID the
                    // writer used for that object.
                    t = br.ReadInt32();
                    if (t == -1)
                    {
                        obj.Cards.Add(null);
                        continue;
                    }
                    if (t == -2)
                    {
                        Int64 staticObjectID = br.ReadInt64();
                        // An ID of zero, or an ID not registered in ClassCreator.StaticObjects,
                        // adds null in place of the element, so the list keeps its length.
                        if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                        {
                            obj.Cards.Add((CardCost)ClassCreator.StaticObjects[staticObjectID]);
                        }
                        else
                        {
                            obj.Cards.Add(null);
                        }
                        continue;
                    }
                    // A HashID already seen in this read means the writer stored only the marker
                    // because it had written the object earlier in the stream. The element reuses
                    // that same instance, so shared references survive the round trip.
                    if (br.ContainReadObject(t))
                    {
                        obj.Cards.Add((CardCost)br.GetReadObject(t));
                        continue;
                    }

                    // The class name read here selects the type through ClassCreator.Create. The
                    // new object is registered under its marker before its body is read, so
                    // references back to it from inside that body resolve to it. If Create yields
                    // null, null is added.
                    CardCost CardCost0 = ClassCreator.Create(br.ReadString()) as CardCost;
                    if (CardCost0 != null)
                    {
                        br.AddToReadObject(t, CardCost0);
                        CardCost0.DeserializeBinVersionSafe(br);
                    }
                    obj.Cards.Add(CardCost0);
                }
            };
            // The scalar readers take the value straight from the stream. The writer placed it
            // right after the field header and offset.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate (GBufferReader br, GeneratedDeck obj)
            {
                obj.ID = (br.ReadInt64());
            };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate (GBufferReader br, GeneratedDeck obj)
            {
                obj.Name_TagID = (br.ReadInt64());
            };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate (GBufferReader br, GeneratedDeck obj)
            {
                obj.Description_TagID = (br.ReadInt64());
            };
            // Rolls uses the same marker scheme as Cards: -1 means a null list or element, -2
            // means a static ID, and any other value is a HashID that is either reused or followed
            // by a class name and the element's versioned body.
            ReadField[Utils.GetHash("Rolls", "List<CardGenerateChance>")] = ReadField[Utils.GetHash(1576258917741181208, 1143913692715367237)] = delegate (GBufferReader br, GeneratedDeck obj)
            {
                int t = 0;
                int count_0 = 0;
                count_0 = (br.ReadInt32());
                if (count_0 == -1) { obj.Rolls = null; return; }
                obj.Rolls = new List<CardGenerateChance>(); ;
                for (int i = 0; i < count_0; i++)
                {
                    t = br.ReadInt32();
                    if (t == -1)
                    {
                        obj.Rolls.Add(null);
                        continue;
                    }
                    if (t == -2)
                    {
                        Int64 staticObjectID = br.ReadInt64();
                        if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                        {
                            obj.Rolls.Add((CardGenerateChance)ClassCreator.StaticObjects[staticObjectID]);
                        }
                        else
                        {
                            obj.Rolls.Add(null);
                        }
                        continue;
                    }
                    if (br.ContainReadObject(t))
                    {
                        obj.Rolls.Add((CardGenerateChance)br.GetReadObject(t));
                        continue;
                    }

                    CardGenerateChance CardGenerateChance1 = ClassCreator.Create(br.ReadString()) as CardGenerateChance;
                    if (CardGenerateChance1 != null)
                    {
                        br.AddToReadObject(t, CardGenerateChance1);
                        CardGenerateChance1.DeserializeBinVersionSafe(br);
                    }
                    obj.Rolls.Add(CardGenerateChance1);
                }
            };
            ReadField[Utils.GetHash("Count", "int")] = ReadField[Utils.GetHash(9214365941608039839, 1)] = delegate (GBufferReader br, GeneratedDeck obj)
            {
                obj.Count = (br.ReadInt32());
            };
        }

        /// <summary>
        /// Constructors that call this one notify OnObjectCreated subscribers after base
        /// construction. At that point the field initializers have already given an empty Rolls
        /// list and a Count of 0.
        /// </summary>
        public GeneratedDeck() : base()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // Passes false for goInDeep whatever the caller asked for. GetAbilityFieldList below
            // passes the caller's value through.
            base.GetFieldList(list, false);
        }
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~GeneratedDeck()
        {
        }

        /// <summary>
        /// Assigns the source's list references without copying them, so afterwards both decks
        /// share the same Cards and Rolls lists and a change to one list's contents shows in both.
        /// A null source leaves this deck unchanged.
        /// </summary>
        public void CopyFrom(GeneratedDeck obj)
        {
            if (obj == null) return;

            Cards = obj.Cards;
            ID = obj.ID;
            Rolls = obj.Rolls;
            Count = obj.Count;
        }
 
        // Конструктор копирования для префаба GeneratedDeck#Почему это важно(генерация уникального ID)
        public GeneratedDeck(GeneratedDeck obj)
        {
            // A null source leaves every field at its default. Rolls stays the initializer's empty
            // list and Count stays 0, and no new ID is assigned.
            if (obj == null) return;
            // Клонирование массива
            if (obj.Cards != null)
            {
                Cards = new List<CardCost>() { };
                for (int i = 0; i < obj.Cards.Count; i++)
                {
                    if (obj.Cards[i] != null)
                    {
                        // Elements whose Static_ObjectID is registered as a static object are
                        // shared by reference. Any other element is deep-copied through its own
                        // copy constructor, so editing the clone's non-static elements does not
                        // touch the source.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Cards[i].Static_ObjectID))
                        {
                             Cards.Add(obj.Cards[i]);
                        }
                        else
                        {
                             Cards.Add(new CardCost(obj.Cards[i]));
                        }
                   
                    }
                    else Cards.Add(null);
                }       
            }
            else Cards = null;
           
            // The copy gets a fresh ID from Uin.NewUIN instead of the source's ID. Clone,
            // CloneObject and CloneParent all use this constructor, so each clone has its own ID.
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
            // Клонирование массива
            if (obj.Rolls != null)
            {
                Rolls = new List<CardGenerateChance>() { };
                for (int i = 0; i < obj.Rolls.Count; i++)
                {
                    if (obj.Rolls[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Rolls[i].Static_ObjectID))
                        {
                             Rolls.Add(obj.Rolls[i]);
                        }
                        else
                        {
                             Rolls.Add(new CardGenerateChance(obj.Rolls[i]));
                        }
                   
                    }
                    else Rolls.Add(null);
                }       
            }
            else Rolls = null;
           
            Count = obj.Count;
        }
        /// <summary>
        /// Empties the Rolls list in place, so any holder of the same list reference sees it empty,
        /// and resets Count before base.Clear runs. Cards is not touched here.
        /// </summary>
        public override void Clear()
        {
            // Очистка массива
            if (Rolls != null) Rolls.Clear();
            Count = 0;
            base.Clear();
        }


        /// <summary>
        /// Clone, CloneObject and CloneParent are the same deep copy, returned as different static
        /// types for the interfaces and the base class.
        /// </summary>
        public GeneratedDeck Clone()
        {
            return new GeneratedDeck(this);
        }
        public Object CloneObject()
        {
            return new GeneratedDeck(this);
        }
        public OriginDeck CloneParent()
        {
            return new GeneratedDeck(this);
        }
        // Реализация IPackable 
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            // The current tick count marks this packing pass. Pack compares it with each object's
            // Pack_ID to tell objects already packed in this pass from ones packed in earlier
            // passes.
            Int64 packID = DateTime.Now.Ticks;
            Pack(result, packID);
            return result;
        }
        public override object Pack(List<Dictionary<string, object>> packList, Int64 packID)
        {
            // Returns a reference string of the form type name, "#", then a number. For example, a
            // deck with Static_ObjectID 42 registered as a static object yields "GeneratedDeck#42"
            // and adds nothing to packList.
            string name = (this.GetType()).Name;
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
                return name + "#" + Static_ObjectID;
            // A second visit in the same pass returns the index stored on the first visit, so
            // shared or cyclic references produce one dictionary per object.
            if (Pack_ID == packID)
                return name + "#" + Pack_Num;

            Dictionary<string, object> packObj = new Dictionary<string, object>();
            // The deck's own dictionary is added and its Pack_ID and Pack_Num are stamped before
            // any child is packed. A child that refers back to this deck therefore gets the stored
            // reference instead of recursing without end.
            Int32 i = Global.AddItem(packList, packObj);
            Pack_ID = packID;
            Pack_Num = i;
            packObj["Pack_Num"] = i;
            if (Cards != null)
            {
                List<object> array = new List<object>();
                foreach (var item in Cards)
                {
                    // Each element's Pack returns a reference string, so the array holds
                    // references into packList and not the elements' data.
                    array.Add(item.Pack(packList, packID));
                }
                packObj["Cards"] = array;
            }
            // The long IDs are stored as strings. UnPack converts them back with Convert.ToInt64.
            packObj["ID"] = ID.ToString();
            // The tag IDs are written only when the matching Name or Description value is
            // non-null. When the key is missing, UnPack leaves the tag ID at its default.
            if (Name != null) packObj["Name"] = Name_TagID.ToString();
            if (Description != null) packObj["Description"] = Description_TagID.ToString();
            if (Rolls != null)
            {
                List<object> array = new List<object>();
                foreach (var item in Rolls)
                {
                    array.Add(item.Pack(packList, packID));
                }
                packObj["Rolls"] = array;
            }
            if (Count != 0) packObj["Count"] = Count;
            return name + "#" + i;
        }
        public static GeneratedDeck UnPackObject(List<Dictionary<string, object>> packList)
        {
            // The root deck is read from entry 0. Pack adds the deck's own dictionary before any
            // child's, so in the fresh list that PackObject creates it is the first entry added.
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<Int32, object> objList = new Dictionary<Int32, object>() { };
                return (GeneratedDeck)UnPack(packList, 0L, objList);
            }
            return null;
        }
        public static object UnPack(List<Dictionary<string, object>> packList, Int64 id, Dictionary<Int32, object> objList)
        {
            // An ID with any of its upper 32 bits set is treated as a static object ID and looked
            // up in ClassCreator.StaticObjects. If it is missing there, null is returned. Smaller
            // IDs are indexes into packList.
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id)) return ClassCreator.StaticObjects[id];
            }
            else
            {
                Int32 index = (Int32)id;
                object result = null;
                // objList caches the object built for each index during one UnPackObject call, so
                // a dictionary referenced several times produces one shared instance.
                if (objList.TryGetValue(index, out result)) return result;
                if (packList.Count > index)
                {
                    Dictionary<string, object> packObj = packList[index];
                    GeneratedDeck obj = new GeneratedDeck();
                    // The new deck is cached before its fields are read, so an element that refers
                    // back to index 0 during the loops below gets this same deck.
                    objList[index] = obj;
                    if (packObj.TryGetValue("Pack_Num", out result)) obj.Pack_Num = Convert.ToInt32(result);
                    if (packObj.TryGetValue("Cards", out result))
                    {
                        List<object> packArray = (List<object>)result;
                        obj.Cards = new List<CardCost>(packArray.Count);
                        foreach (var item in packArray)
                        {
                            // ClassCreator.UnPack turns each stored reference back into an object,
                            // using the same packList and objList so that the sharing is kept.
                            obj.Cards.Add((CardCost)ClassCreator.UnPack(item, packList, objList));
                        }
                    }
                    if (packObj.TryGetValue("ID", out result)) obj.ID = Convert.ToInt64(result);
                    if (packObj.TryGetValue("Name", out result)) obj.Name_TagID = Convert.ToInt64(result);
                    if (packObj.TryGetValue("Description", out result)) obj.Description_TagID = Convert.ToInt64(result);
                    if (packObj.TryGetValue("Rolls", out result))
                    {
                        List<object> packArray = (List<object>)result;
                        obj.Rolls = new List<CardGenerateChance>(packArray.Count);
                        foreach (var item in packArray)
                        {
                            obj.Rolls.Add((CardGenerateChance)ClassCreator.UnPack(item, packList, objList));
                        }
                    }
                    if (packObj.TryGetValue("Count", out result)) obj.Count = Convert.ToInt32(result);
                    return obj;
                }
            }
            return null;
        }
        // Реализация IPackable 

        // SERIALIZE BIN VERSION SAFE

        // SERIALIZE BIN
        //для файлов
       
        // SERIALIZE BIN VERSION SAFE
        public override void SerializeToBinFile(string fileName)
        {
            // This file form and the byte form below hold the fixed-order stream with no field
            // keys, so they must be read back with DeserializeBin and not with the versioned
            // readers.
            File.WriteAllBytes(fileName, SerializeBin());
        }
       
        //Архивированный
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }
       
        //массив байт
        public override byte[] SerializeBin()
        {
            // The writer is disposed by the using block after ToArray has copied out the bytes.
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        //Архивированный массив байт
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        //для всех
       
        // SERIALIZE BIN VERSION SAFE
        public override void SerializeBin(GBufferWriter bw)
        {  
            // The class name goes first so that a reader can choose the type.
            // DeserializeBin(byte[]) and DeserializeObject(byte[]) read this string and discard
            // it, while nested readers pass it to ClassCreator.Create.
            bw.Write("GeneratedDeck"); // Имя класса
            
            // SERIALIZE BIN VERSION SAFE
            // CardCost Cards
            if (Cards == null)
            {
                // A null Cards list is written as a count of -1, which the readers turn back into
                // null.
                bw.Write((Int32)(-1));
            }
            else
            {
                bw.Write(Cards.Count);
                for (int i = 0; i < Cards.Count; i++)
                {
                    if ((Cards[i] == null))
                    {

                        bw.Write((Int32)(-1));
                    }
                    else if (Cards[i].Static_ObjectID != 0)
                    {
                        // A static element is written as the -2 marker followed by its ID, without
                        // its body, and the reader resolves it through ClassCreator.StaticObjects.
                        bw.Write((Int32)(-2));
                        bw.Write(Cards[i].Static_ObjectID);
                    }
                    else
                    {
                        // HashID serves as the element's key within this writer. The body follows
                        // only the first time a key is seen in this stream, and later occurrences
                        // write just the key.
                        Int32 t = Cards[i].HashID;
                        bw.Write(t);
                        if (!bw.ContainSavedObject(t))
                        {

                            bw.AddToSaveObject(t);
                            Cards[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // SERIALIZE BIN VERSION SAFE
            bw.Write(ID);
            // ID, Name_TagID and Description_TagID are written with no markers or names, so
            // DeserializeBin must read them in this same order and with the same widths.
            bw.Write(Name_TagID);
            bw.Write(Description_TagID);
            // CardGenerateChance Rolls
            if (Rolls == null)
            {
                bw.Write((Int32)(-1));
            }
            else
            {
                bw.Write(Rolls.Count);
                for (int i = 0; i < Rolls.Count; i++)
                {
                    if ((Rolls[i] == null))
                    {

                        bw.Write((Int32)(-1));
                    }
                    else if (Rolls[i].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Rolls[i].Static_ObjectID);
                    }
                    else
                    {
                        Int32 t = Rolls[i].HashID;
                        bw.Write(t);
                        if (!bw.ContainSavedObject(t))
                        {

                            bw.AddToSaveObject(t);
                            Rolls[i].SerializeBin(bw);
                        }
                    }
                }
            }
            // Count is the last value of the fixed-order stream, and DeserializeBin reads it last.
            bw.Write(Count);
            // SERIALIZE BIN VERSION SAFE
        }
        // SERIALIZE BIN VERSION SAFE



        // SERIALIZE BIN VERSION SAFE
        //для файлов
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            // This file form and the versioned byte forms below write a stream that can be read
            // even after fields have been added, removed or reordered, because each field carries
            // its key and the position where the next field starts.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        //Архивированный
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        //массив байт
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        //Архивированный массив байт
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        //для всех
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {  
            // Layout: the class name, the field count, then for each field two hash strings, an
            // Int32 holding the stream position where the next field starts, and the field's
            // value.
            bw.Write("GeneratedDeck"); // Имя класса
            // The number written here is the number of field blocks that DeserializeBinVersionSafe
            // loops over. It must change whenever a field block is added to or removed from this
            // method.
            bw.Write(6); // Количество полей класса
            int p = 0;
            int p2 = 0;
            // CardCost Cards
            bw.Write(Utils.GetHash(5007919654413673731,6884320285546867952));  // HashName Поля - hash(5007919654413673731,6884320285546867952) = Cards, hash(5007919654413673731,6884320285546867952) = List<CardCost> 
            // The first hash written is the one DeserializeFieldVersionSafe tries first. This
            // second hash is its fallback key, and ReadField holds both.
            bw.Write(Utils.GetHash("Cards","List<CardCost>"));       // HashName Типа   - hash("Cards","List<CardCost>") = List<CardCost>, hash("Cards","List<CardCost>") = Cards
            // The current position is written as a placeholder Int32, and after the value is
            // written the placeholder is overwritten with the end position.
            p = bw.Position;
            bw.Write(p); // Резервуриуем для смещения
            if (Cards == null)
            {
                bw.Write((Int32)(-1));
            }
            else
            {
                bw.Write(Cards.Count);
                for (int i = 0; i < Cards.Count; i++)
                {
                    if ((Cards[i] == null))
                    {

                        bw.Write((Int32)(-1));
                    }
                    else if (Cards[i].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Cards[i].Static_ObjectID);
                    }
                    else
                    {
                        Int32 t = Cards[i].HashID;
                        bw.Write(t);
                        if (!bw.ContainSavedObject(t))
                        {

                            bw.AddToSaveObject(t);
                            Cards[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            // Back-patching: for example, if the placeholder sat at position 100 and the Cards
            // data ends at 240, then 240 is written at position 100 and writing resumes at 240. A
            // reader that does not know the field jumps straight to 240.
            p2 = bw.Position;
            bw.Position = p;
            bw.Write(p2); // Устанавливаем смещение
            bw.Position = p2;
           
            // long ID
            bw.Write(Utils.GetHash(3854986338613201393,8));  // HashName Поля - hash(3854986338613201393,8) = ID, hash(3854986338613201393,8) = long 
            // The scalar fields use the same header, placeholder and back-patch steps, with the
            // value between them.
            bw.Write(Utils.GetHash("ID","long"));       // HashName Типа   - hash("ID","long") = long, hash("ID","long") = ID
            p = bw.Position;
            bw.Write(p); // Резервуриуем для смещения
            bw.Write(ID);
            p2 = bw.Position;
            bw.Position = p;
            bw.Write(p2); // Устанавливаем смещение
            bw.Position = p2;
           
            // long Name_TagID
            bw.Write(Utils.GetHash(8034326776488789977,8));  // HashName Поля - hash(8034326776488789977,8) = Name, hash(8034326776488789977,8) = long 
            bw.Write(Utils.GetHash("Name","long"));       // HashName Типа   - hash("Name","long") = long, hash("Name","long") = Name
            p = bw.Position;
            bw.Write(p); // Резервуриуем для смещения
            bw.Write(Name_TagID);
            p2 = bw.Position;
            bw.Position = p;
            bw.Write(p2); // Устанавливаем смещение
            bw.Position = p2;
           
            // long Description_TagID
            bw.Write(Utils.GetHash(1699941084605888104,8));  // HashName Поля - hash(1699941084605888104,8) = Description, hash(1699941084605888104,8) = long 
            bw.Write(Utils.GetHash("Description","long"));       // HashName Типа   - hash("Description","long") = long, hash("Description","long") = Description
            p = bw.Position;
            bw.Write(p); // Резервуриуем для смещения
            bw.Write(Description_TagID);
            p2 = bw.Position;
            bw.Position = p;
            bw.Write(p2); // Устанавливаем смещение
            bw.Position = p2;
           
            // CardGenerateChance Rolls
            bw.Write(Utils.GetHash(1576258917741181208,1143913692715367237));  // HashName Поля - hash(1576258917741181208,1143913692715367237) = Rolls, hash(1576258917741181208,1143913692715367237) = List<CardGenerateChance> 
            bw.Write(Utils.GetHash("Rolls","List<CardGenerateChance>"));       // HashName Типа   - hash("Rolls","List<CardGenerateChance>") = List<CardGenerateChance>, hash("Rolls","List<CardGenerateChance>") = Rolls
            p = bw.Position;
            bw.Write(p); // Резервуриуем для смещения
            // Rolls elements are written with the same marker scheme as Cards, and their bodies go
            // through the versioned writer, so nested objects are readable field by field as well.
            if (Rolls == null)
            {
                bw.Write((Int32)(-1));
            }
            else
            {
                bw.Write(Rolls.Count);
                for (int i = 0; i < Rolls.Count; i++)
                {
                    if ((Rolls[i] == null))
                    {

                        bw.Write((Int32)(-1));
                    }
                    else if (Rolls[i].Static_ObjectID != 0)
                    {
                        bw.Write((Int32)(-2));
                        bw.Write(Rolls[i].Static_ObjectID);
                    }
                    else
                    {
                        Int32 t = Rolls[i].HashID;
                        bw.Write(t);
                        if (!bw.ContainSavedObject(t))
                        {

                            bw.AddToSaveObject(t);
                            Rolls[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            p2 = bw.Position;
            bw.Position = p;
            bw.Write(p2); // Устанавливаем смещение
            bw.Position = p2;
           
            // int Count
            bw.Write(Utils.GetHash(9214365941608039839,1));  // HashName Поля - hash(9214365941608039839,1) = Count, hash(9214365941608039839,1) = int 
            bw.Write(Utils.GetHash("Count","int"));       // HashName Типа   - hash("Count","int") = int, hash("Count","int") = Count
            p = bw.Position;
            bw.Write(p); // Резервуриуем для смещения
            // After the last field is patched, the writer is left at the end of the data. Nothing
            // marks the end of the object other than the field count written at the start.
            bw.Write(Count);
            p2 = bw.Position;
            bw.Position = p;
            bw.Write(p2); // Устанавливаем смещение
            bw.Position = p2;
        }
        // SERIALIZE BIN VERSION SAFE

        //Десериализация
        //Бинарный файл
       
        // SERIALIZE BIN
        public override void DeserializeFromBinFile(string fileName)
        {
            // When the file does not exist, nothing happens and the deck keeps its current values.
            // No error is reported.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        //Архивированный
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
       
        //массив байт
        public override void DeserializeBin(byte[] data)
        {
            // Skips the class name that SerializeBin wrote, because the stream version of
            // DeserializeBin starts at the Cards count.
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        //Архивированный массив байт
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
       
        //потоковый вариант основной функции
        public override void DeserializeBin(GBufferReader br)
        {  
            // SERIALIZE BIN VERSION SAFE
            // CardCost Cards
            int t = 0;
            int count_0 = 0;
            // The reads must mirror SerializeBin exactly: the Cards block, three Int64 values, the
            // Rolls block, then the Int32 Count. Any change in order or width on one side misreads
            // every later value.
            count_0 = (br.ReadInt32());
            if (count_0 == -1) { this.Cards = null; } 
            else {
            this.Cards = new List<CardCost>(); ;
                for (int i = 0; i < count_0; i++)
                {
                    t = br.ReadInt32();
                    if (t == -1)
                    {
                        this.Cards.Add(null);
                        continue;
                    }
                    if (t == -2)
                    {
                        Int64 staticObjectID = br.ReadInt64();
                        if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                        {
                            this.Cards.Add((CardCost)ClassCreator.StaticObjects[staticObjectID]);
                        }
                        else
                        {
                            this.Cards.Add(null);
                        }
                        continue;
                    }
                    if (br.ContainReadObject(t))
                    {
                        this.Cards.Add((CardCost)br.GetReadObject(t));
                        continue;
                    }

                    // A new nested element is registered under its HashID before its body is read,
                    // matching the writer, which stored the key before writing the body.
                    // References back to it inside the body therefore resolve.
                    CardCost Cards_2 = ClassCreator.Create(br.ReadString()) as CardCost;
                    if (Cards_2 != null)
                    {
                        br.AddToReadObject(t, Cards_2);
                        Cards_2.DeserializeBin(br);
                    }
                    this.Cards.Add(Cards_2);
                }
            }
            // SERIALIZE BIN VERSION SAFE
            ID = br.ReadInt64();
            // ID was read just above, and these tag IDs follow it in SerializeBin's order.
            Name_TagID = br.ReadInt64();
            Description_TagID = br.ReadInt64();
            // CardGenerateChance Rolls
            t = 0;
            int count_1 = 0;
            count_1 = (br.ReadInt32());
            if (count_1 == -1) { Rolls = null; } 
            else {
            Rolls = new List<CardGenerateChance>(); ;
                for (int i = 0; i < count_1; i++)
                {
                    t = br.ReadInt32();
                    if (t == -1)
                    {
                        Rolls.Add(null);
                        continue;
                    }
                    if (t == -2)
                    {
                        Int64 staticObjectID = br.ReadInt64();
                        if ((staticObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(staticObjectID))
                        {
                            Rolls.Add((CardGenerateChance)ClassCreator.StaticObjects[staticObjectID]);
                        }
                        else
                        {
                            Rolls.Add(null);
                        }
                        continue;
                    }
                    if (br.ContainReadObject(t))
                    {
                        Rolls.Add((CardGenerateChance)br.GetReadObject(t));
                        continue;
                    }

                    CardGenerateChance Rolls_3 = ClassCreator.Create(br.ReadString()) as CardGenerateChance;
                    if (Rolls_3 != null)
                    {
                        br.AddToReadObject(t, Rolls_3);
                        Rolls_3.DeserializeBin(br);
                    }
                    Rolls.Add(Rolls_3);
                }
            }
            // Count is the last value of the fixed-order stream.
            Count = br.ReadInt32();
        }
        /// <summary>
        /// Builds a new deck through the parameterless constructor, so OnObjectCreated fires, and
        /// skips the leading class name before reading the fields.
        /// </summary>
        public static GeneratedDeck DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static GeneratedDeck DeserializeObject(GBufferReader br)
        {
            GeneratedDeck obj = new GeneratedDeck();
            obj.DeserializeBin(br);
            return obj;
        }
        // SERIALIZE BIN


        // SERIALIZE BIN VERSION SAFE

        // Потоковый вариант основной функции
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Returns false when reading throws. Fields assigned before the exception keep their
            // new values, and the message is passed to Error.AddError instead of being thrown.
            bool result = true;
            try
            {
                // The field count written by SerializeBinVersionSafe controls the loop, so a
                // stream from a class with more or fewer fields still reads the right number of
                // blocks.
                int len = br.ReadInt32();
                for (int i = 0; i < len; i++)
                    DeserializeFieldVersionSafe(br);
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message);
            }
            return result;
        }
        
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Reads the header in the order the writer produced it: the primary key, the fallback
            // key, then the end offset. Known fields are read by their delegate, which leaves the
            // reader at the end of the value.
            string FieldHashName = br.ReadString();
            string FieldName = br.ReadString();
            Int32 offsetNext = br.ReadInt32();
            if (ReadField.ContainsKey(FieldHashName))
            {
                // Читаем поле по имени
                ReadField[FieldHashName](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID GeneratedDeck."+FieldName+ " not found. Try load by hashName...");

                // If the primary key is not found, the second string is tried as a key. Both
                // attempts are logged through Error.AddError.
                if (ReadField.ContainsKey(FieldName))
                {
                    // Читаем поле по HashName, для версий < 4.7 
                    ReadField[FieldName](br, this);
                }
                else
                {
                    // Если и HashName не прокатил, смещаем указатель чтения на следующее поле.
                    Error.AddError("DeserializeBinVersionSafe: HashName GeneratedDeck."+FieldName+" not found. Goto next field.");
                    // For a field no delegate knows, the back-patched offset moves the reader past
                    // the value, so the remaining fields still line up.
                    br.Position = offsetNext;
                }
            }
        }        
        
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The versioned file readers do nothing when the file is missing. The zip variant
                // decompresses the bytes before parsing them.
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Skips the leading class name before the field count is read, which matches the layout
        /// written by SerializeBinVersionSafe.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public static GeneratedDeck DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// Creates the deck through the parameterless constructor. A read failure is only logged
        /// and the boolean result is dropped, so the returned deck may be only partly filled.
        /// </summary>
        public static GeneratedDeck DeserializeObjectVersionSafe(GBufferReader br)
        {
            GeneratedDeck obj = new GeneratedDeck();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
        // SERIALIZE BIN VERSION SAFE


        public override void CalcMaxSize(ProgressCalc pc)
        {
            // Tallies, step for step, the items that Save writes, so that the ProgressCalc maximum
            // matches the work ahead. For example, a deck with two static Cards, a non-zero ID, a
            // null Rolls list and everything else zero counts 1 + 2 + 2 + 1 + 1 + 1 = 8: the
            // header, the list header and count, two elements, the list end, ID, and the final
            // end.
            pc.MaxValue++;
            if (Cards != null)
            {
                // These two count the list's opening item and its Count item, and the one after
                // the loop counts the list's end item.
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Cards.Count; i++)
                {
                    if (Cards[i] != null)
                    {
                        // A static element is saved as a single reference item, so it counts once.
                        if (Cards[i].CardCost_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            // The first occurrence of a non-static element recurses into its own
                            // tally and marks it in ObjSet. Later occurrences count once, as Save
                            // writes only a hash reference for them.
                            if (!pc.ObjSet.Contains(Cards[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Cards[i].GetHashCode());
                                Cards[i].CalcMaxSize(pc);
                            }
                            else
                            {
                                pc.IncMax();
                            }
                        }
                    }
                    else
                    {
                        pc.IncMax();
                    }
                }

                pc.IncMax();
            }
            // Each scalar counts only when non-zero, because Save skips zero values.
            if (ID != 0) pc.IncMax();
            if (Name_TagID != 0) pc.IncMax();
            if (Description_TagID != 0) pc.IncMax();
            if (Rolls != null)
            {
                pc.IncMax();
                pc.IncMax();
                for (int i = 0; i < Rolls.Count; i++)
                {
                    if (Rolls[i] != null)
                    {
                        if (Rolls[i].CardGenerateChance_ObjectID != 0)
                        {
                            pc.IncMax();
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Rolls[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Rolls[i].GetHashCode());
                                Rolls[i].CalcMaxSize(pc);
                            }
                            else
                            {
                                pc.IncMax();
                            }
                        }
                    }
                    else
                    {
                        pc.IncMax();
                    }
                }

                pc.IncMax();
            }
            if (Count != 0) pc.IncMax();
            // Counts the closing item that Save writes for the deck itself.
            pc.MaxValue++;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            // The maximum is computed before any writing starts, and only when a progress object
            // is supplied.
            if (prg != null)
                CalcMaxSize(prg);

            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))         //Объект ответственный за правильное сохранение данных.свое для каждого языка(задается параметрами конструктора)
            {
                // The deck's own GetHashCode, cast to uint and written as a string, labels this
                // object in the item stream. The data is built in memory and written to the file
                // once the saver has finished.
                this.Save(fs, "GeneratedDeck", "67DFFF17DE013782", ((uint)this.GetHashCode()).ToString(), ""); //Рекурсивное сохранение данных
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);

            // Unlike Save, the saver here is given the file name and writes to it itself, so no
            // byte array is returned or written afterwards.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))         //Объект ответственный за правильное сохранение данных.свое для каждого языка(задается параметрами конструктора)
            {
                this.Save(fs, "GeneratedDeck", "67DFFF17DE013782", ((uint)this.GetHashCode()).ToString(), ""); //Рекурсивное сохранение данных
            }
        }

        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID writes a full class header carrying the deck's ClassID. A nested
            // call passes an empty objID and writes a header with just the name, key and hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "67DFFF17DE013782", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            if (this.Cards != null)
            {
                // A list is saved as an opening 'O' item, a 'P' item with the element count, one
                // entry per element, and a closing 'E' item. Load matches this exact sequence
                // through the FieldID and ClassID values.
                fs.Write(new FSItem('O') { Name = "Cards", FieldID = "457FB46481062503", ListType = "List", FieldType = "Class", ClassID = "5F8A04D334096CF0", Hash = ((uint)(this.Cards).GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + (this.Cards.Count) });

                for (int i = 0; i < this.Cards.Count; i++)
                {
                    if (this.Cards[i] != null)
                    {
                        // A static element is written as a single 'P' item carrying StaticID. Load
                        // then resolves it through ClassCreator.StaticObjects.
                        if (this.Cards[i].CardCost_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Cards[" + (i) + "]", StaticID = "" + (this.Cards[i].CardCost_ObjectID) });
                        }
                        else
                        {
                            // ObjSet is keyed by GetHashCode. The first occurrence writes the full
                            // nested object, and repeats write a 'P' item with only the hash,
                            // which Load maps back to the instance it already built.
                            if (!fs.ObjSet.Contains(this.Cards[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Cards[i].GetHashCode());
                                this.Cards[i].Save(fs, "Cards[" + (i) + "]", "", ((uint)this.Cards[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Cards[" + (i) + "]", Hash = ((uint)this.Cards[i].GetHashCode()).ToString() });
                            }

                        }
                    }
                    else
                    {
                        // A null element is written as a 'P' item with Value "null" and no
                        // StaticID or hash. Load leaves that slot null because the item is a 'P'.
                        fs.Write(new FSItem('P') { Name = "Cards[" + (i) + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Cards", FieldID = "457FB46481062503" });
            }

            // Zero scalars are not written, so after Load a deck that was zero before saving keeps
            // whatever value it held before loading.
            if (ID != (Int64)0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = "" + (ID) });
            if (Name_TagID != (Int64)0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = "" + (Name_TagID) });
            if (Description_TagID != (Int64)0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = "" + (Description_TagID) });
            if (this.Rolls != null)
            {
                fs.Write(new FSItem('O') { Name = "Rolls", FieldID = "15DFFF2262013918", ListType = "List", FieldType = "Class", ClassID = "0FDFFF715C013B45", Hash = ((uint)(this.Rolls).GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = "" + (this.Rolls.Count) });

                for (int i = 0; i < this.Rolls.Count; i++)
                {
                    if (this.Rolls[i] != null)
                    {
                        if (this.Rolls[i].CardGenerateChance_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P') { Name = "Rolls[" + (i) + "]", StaticID = "" + (this.Rolls[i].CardGenerateChance_ObjectID) });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(this.Rolls[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(this.Rolls[i].GetHashCode());
                                this.Rolls[i].Save(fs, "Rolls[" + (i) + "]", "", ((uint)this.Rolls[i].GetHashCode()).ToString());
                            }
                            else
                            {
                                fs.Write(new FSItem('P') { Name = "Rolls[" + (i) + "]", Hash = ((uint)this.Rolls[i].GetHashCode()).ToString() });
                            }

                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Rolls[" + (i) + "]", Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Rolls", FieldID = "15DFFF2262013918" });
            }

            if (Count != 0) fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", FieldID = "7FE001010C01459F", Value = "" + (Count) });
            // This end item is what makes a parent's Load, or the loop below, stop reading this
            // deck's fields.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            // Missing files are ignored, and the deck keeps its current state.
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fs);
                }
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        public override void Load(FileStringLoader sr)
        {
            // Reads items until the deck's closing 'E' item or the end of the file. Each item is
            // routed by its FieldID, and items with an unrecognised FieldID fall through the
            // switch and are skipped.
            while (!sr.EndFile)
            {
                FSItem fi = sr.Read();
                if (fi.Mode == 'E') break;
                switch (fi.FieldID)
                {
                    case "457FB46481062503":
                        {
                            FSItem fs = fi;
                            if ((fi.ListType == "List") && (fi.FieldType == "Class") && (fi.ClassID == "5F8A04D334096CF0"))
                            {
                                // The item after the list header is the Count item written by
                                // Save. A value that does not parse leaves count0 at 0, which
                                // gives an empty list.
                                fs = sr.Read();
                                int count0;
                                int.TryParse(fs.Value, out count0);
                                // The list is pre-filled with that many nulls, so slots whose
                                // items end early or hold a null stay null.
                                this.Cards = new List<CardCost>(new CardCost[count0]);
                                //Описание элементов массива
                                for (int i = 0; i < count0; i++)
                                {
                                    fs = sr.Read();
                                    // An early closing item for this list stops the loop. The
                                    // check after the loop then sees the 'E' and skips nothing
                                    // more.
                                    if ((fs.Mode == 'E') && (fs.FieldID == "457FB46481062503")) break;

                                    long objid0 = 0;
                                    uint hash0 = 0;
                                    CardCost fv0 = null;
                                    // A StaticID of "0", or one that is empty or does not parse,
                                    // leaves objid0 at 0 and falls through to the hash lookup.
                                    if (!String.IsNullOrEmpty(fs.StaticID) && (fs.StaticID != "0")) long.TryParse(fs.StaticID, out objid0);
                                    if ((objid0 != 0) && ClassCreator.StaticObjects.ContainsKey(objid0))
                                    {
                                        fv0 = (CardCost)ClassCreator.StaticObjects[objid0];
                                    }
                                    else
                                    {
                                        // A hash that is already known reuses the instance built
                                        // earlier in this load, which restores the sharing that
                                        // Save recorded through ObjSet.
                                        if (!String.IsNullOrEmpty(fs.Hash) && (fs.Hash != "0")) uint.TryParse(fs.Hash, out hash0);
                                        if ((hash0 != 0) && sr.Exists(hash0))
                                        {
                                            fv0 = (CardCost)sr.Objects[hash0];
                                        }
                                        else
                                        {
                                            // Only an 'O' item starts a nested object. A 'P' item
                                            // with an unknown hash, or with Value "null", leaves
                                            // the slot null.
                                            if (fs.Mode != 'P')
                                            {
                                                fv0 = new CardCost();
                                                // The new element is registered under its hash
                                                // before its fields are loaded, so references back
                                                // to it from inside its own data resolve to this
                                                // instance.
                                                if (hash0 != 0) sr.Objects[hash0] = fv0;
                                                fv0.Load(sr);
                                            }

                                        }
                                    }
                                    this.Cards[i] = fv0;
                                }
                            }
                            // Unless the last item read was this list's own end, items are
                            // consumed up to that end marker. This covers a list whose elements
                            // finished normally and a header whose type did not match.
                            if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "457FB46481062503"))
                            {
                                while (!sr.EndFile)
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "457FB46481062503")) break;
                                }
                            }
                            break;
                        }
                    case "357FA9A67F0609F1":
                        {
                            FSItem fs = fi;
                            // The value is taken only when the stored type matches. An item of
                            // another type is treated as the start of a block and skipped up to
                            // its end marker.
                            if (fi.FieldType == "Long")
                            {
                                if ((fs.Mode != 'E') || (fs.FieldID != "357FA9A67F0609F1"))
                                {
                                    this.ID = fs.AsLong();
                                }
                            }
                            else if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "357FA9A67F0609F1"))
                            {
                                while (!sr.EndFile)
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "357FA9A67F0609F1")) break;
                                }
                            }
                            break;
                        }
                    case "6F7FA9A2B20607D9":
                        {
                            FSItem fs = fi;
                            if (fi.FieldType == "Long")
                            {
                                if ((fs.Mode != 'E') || (fs.FieldID != "6F7FA9A2B20607D9"))
                                {
                                    this.Name_TagID = fs.AsLong();
                                }
                            }
                            else if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "6F7FA9A2B20607D9"))
                            {
                                while (!sr.EndFile)
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "6F7FA9A2B20607D9")) break;
                                }
                            }
                            break;
                        }
                    case "17976768E706B668":
                        {
                            FSItem fs = fi;
                            if (fi.FieldType == "Long")
                            {
                                if ((fs.Mode != 'E') || (fs.FieldID != "17976768E706B668"))
                                {
                                    this.Description_TagID = fs.AsLong();
                                }
                            }
                            else if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "17976768E706B668"))
                            {
                                while (!sr.EndFile)
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "17976768E706B668")) break;
                                }
                            }
                            break;
                        }
                    case "15DFFF2262013918":
                        {
                            FSItem fs = fi;
                            // Rolls follows the same sequence and rules as Cards, matched here
                            // through its own FieldID and ClassID.
                            if ((fi.ListType == "List") && (fi.FieldType == "Class") && (fi.ClassID == "0FDFFF715C013B45"))
                            {
                                fs = sr.Read();
                                int count0;
                                int.TryParse(fs.Value, out count0);
                                this.Rolls = new List<CardGenerateChance>(new CardGenerateChance[count0]);
                                //Описание элементов массива
                                for (int i = 0; i < count0; i++)
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "15DFFF2262013918")) break;

                                    long objid0 = 0;
                                    uint hash0 = 0;
                                    CardGenerateChance fv0 = null;
                                    if (!String.IsNullOrEmpty(fs.StaticID) && (fs.StaticID != "0")) long.TryParse(fs.StaticID, out objid0);
                                    if ((objid0 != 0) && ClassCreator.StaticObjects.ContainsKey(objid0))
                                    {
                                        fv0 = (CardGenerateChance)ClassCreator.StaticObjects[objid0];
                                    }
                                    else
                                    {
                                        if (!String.IsNullOrEmpty(fs.Hash) && (fs.Hash != "0")) uint.TryParse(fs.Hash, out hash0);
                                        if ((hash0 != 0) && sr.Exists(hash0))
                                        {
                                            fv0 = (CardGenerateChance)sr.Objects[hash0];
                                        }
                                        else
                                        {
                                            if (fs.Mode != 'P')
                                            {
                                                fv0 = new CardGenerateChance();
                                                if (hash0 != 0) sr.Objects[hash0] = fv0;
                                                fv0.Load(sr);
                                            }

                                        }
                                    }
                                    this.Rolls[i] = fv0;
                                }
                            }
                            if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "15DFFF2262013918"))
                            {
                                while (!sr.EndFile)
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "15DFFF2262013918")) break;
                                }
                            }
                            break;
                        }
                    case "7FE001010C01459F":
                        {
                            FSItem fs = fi;
                            // Count is taken only when the item is typed Int, following the same
                            // matching rule as the Long fields.
                            if (fi.FieldType == "Int")
                            {
                                if ((fs.Mode != 'E') || (fs.FieldID != "7FE001010C01459F"))
                                {
                                    this.Count = fs.AsInt();
                                }
                            }
                            else if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "7FE001010C01459F"))
                            {
                                while (!sr.EndFile)
                                {
                                    fs = sr.Read();
                                    if ((fs.Mode == 'E') && (fs.FieldID == "7FE001010C01459F")) break;
                                }
                            }
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Parses the text and applies the root object named "GeneratedDeck" when it has fields.
        /// The root is freed in the finally block whether or not applying throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fr = sr.RootObject.ReadObject("GeneratedDeck");
                    try
                    {
                        if (fr != null && fr.Fields != null && fr.Fields.Count > 0)
                        {
                            LoadMod(fr);
                        }
                    }
                    catch (Exception e)
                    {
                        throw (e);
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
            // Patches the current deck instead of replacing it. Fields missing from the mod data
            // keep their values, and mod entries for list elements are matched by static ID.
            if (sr == null) return;

            ReadItem sr2 = null;
            sr2 = sr.ReadObject("Cards");
            if (sr2 != null)
                foreach (var it2 in sr2.Fields)
                {
                    Int64 objectID = 0;
                    // An entry without a StaticObjectID, or with zero, is ignored, so mod data can
                    // change only elements that carry a static ID.
                    if (it2.Value.Exists("StaticObjectID")) objectID = it2.Value.ReadInt64("StaticObjectID");
                    if (objectID != 0)
                    {
                        CardCost cc = null;
                        // The existing element is found by comparing Static_ObjectID. With an
                        // existing match, the mod values are applied onto that instance, and any
                        // other holder of the same static instance sees the change.
                        for (int k = 0; k < Cards.Count; k++)
                        {
                            if (Cards[k].Static_ObjectID == objectID)
                            {
                                cc = Cards[k];
                                break;
                            }
                        }

                        if (cc != null)
                        {
                            cc.LoadMod(it2.Value);
                        }
                        else
                        {
                            if (sr.Exists("Cards"))
                            {
                                // An unmatched ID adds a new CardCost built from the mod data and
                                // registers it in both StaticObjects and AllStaticObjects under
                                // that ID. Later lookups by the ID then find this instance.
                                cc = new CardCost();
                                cc.LoadMod(it2.Value);
                                Cards.Add(cc);
                                if (it2.Value.Exists("StaticObjectID"))
                                {
                                    cc.CardCost_ObjectID = it2.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[cc.CardCost_ObjectID] = cc;
                                    ClassCreator.AllStaticObjects[cc.CardCost_ObjectID] = cc;
                                }
                            }
                        }
                    }
                }
            // Each scalar changes only when the mod data names it.
            if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
            if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
            if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
            // Rolls entries are matched, patched or added under the same rules as Cards, with new
            // ones registered under their static ID.
            sr2 = sr.ReadObject("Rolls");
            if (sr2 != null)
                foreach (var it2 in sr2.Fields)
                {
                    Int64 objectID = 0;
                    if (it2.Value.Exists("StaticObjectID")) objectID = it2.Value.ReadInt64("StaticObjectID");
                    if (objectID != 0)
                    {
                        CardGenerateChance cgc = null;
                        for (int k = 0; k < Rolls.Count; k++)
                        {
                            if (Rolls[k].Static_ObjectID == objectID)
                            {
                                cgc = Rolls[k];
                                break;
                            }
                        }

                        if (cgc != null)
                        {
                            cgc.LoadMod(it2.Value);
                        }
                        else
                        {
                            if (sr.Exists("Rolls"))
                            {
                                cgc = new CardGenerateChance();
                                cgc.LoadMod(it2.Value);
                                Rolls.Add(cgc);
                                if (it2.Value.Exists("StaticObjectID"))
                                {
                                    cgc.CardGenerateChance_ObjectID = it2.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[cgc.CardGenerateChance_ObjectID] = cgc;
                                    ClassCreator.AllStaticObjects[cgc.CardGenerateChance_ObjectID] = cgc;
                                }
                            }
                        }
                    }
                }
            if (sr.Exists("Count")) Count = sr.ReadInt32("Count");
        }

        /// <summary>
        /// Same parsing and cleanup as LoadMod, but the data goes to InitMod.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fr = sr.RootObject.ReadObject("GeneratedDeck");
                    try
                    {
                        if (fr != null && fr.Fields != null && fr.Fields.Count > 0)
                        {
                            InitMod(fr);
                        }
                    }
                    catch (Exception e)
                    {
                        throw (e);
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike LoadMod, this only forwards mod data to elements that already exist with a
        /// matching static ID. It adds no elements and leaves ID, the tag IDs and Count alone.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

            ReadItem sr2 = null;
            sr2 = sr.ReadObject("Cards");
            if (sr2 != null)
                foreach (var it2 in sr2.Fields)
                {
                    Int64 objectID = 0;
                    if (it2.Value.Exists("StaticObjectID")) objectID = it2.Value.ReadInt64("StaticObjectID");
                    if (objectID != 0)
                    {
                        CardCost cc = null;
                        for (int k = 0; k < Cards.Count; k++)
                        {
                            if (Cards[k].Static_ObjectID == objectID)
                            {
                                cc = Cards[k];
                                break;
                            }
                        }

                        if (cc != null)
                        {
                            cc.InitMod(it2.Value);
                        }
                    }
                }
            sr2 = sr.ReadObject("Rolls");
            if (sr2 != null)
                foreach (var it2 in sr2.Fields)
                {
                    Int64 objectID = 0;
                    if (it2.Value.Exists("StaticObjectID")) objectID = it2.Value.ReadInt64("StaticObjectID");
                    if (objectID != 0)
                    {
                        CardGenerateChance cgc = null;
                        for (int k = 0; k < Rolls.Count; k++)
                        {
                            if (Rolls[k].Static_ObjectID == objectID)
                            {
                                cgc = Rolls[k];
                                break;
                            }
                        }

                        if (cgc != null)
                        {
                            cgc.InitMod(it2.Value);
                        }
                    }
                }
        }


        /// <summary>
        /// An empty tag name is replaced by the class name, both here and in the stream overload.
        /// </summary>
        public override String Serialize(String tag_name)
        {
            if (tag_name == "") { tag_name = "GeneratedDeck"; }
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        public override void Serialize(GStringWriter sw, String tag_name)
        {
            if (tag_name == "") { tag_name = "GeneratedDeck"; }
            if (sw == null) sw = new GStringWriter();

            sw.WriteObject(tag_name);
            // Deserialize compares this class ID with the same constant and reads the fields only
            // when they match.
            sw.WriteField("ClassID", 7484981583687006082);
            if (this.Cards != null)
            {
                sw.WriteObject("Cards");
                // Count tells the reader how many indexed entries to look for. A null element
                // writes no entry, so its slot stays null when read back.
                sw.WriteField("Count", this.Cards.Count);
                for (int i = 0; i < this.Cards.Count; i++)
                {
                    if (this.Cards[i] != null)
                    {
                        // A static element is written as an indexed ObjectID entry only, and the
                        // reader looks it up in ClassCreator.StaticObjects.
                        if (this.Cards[i].CardCost_ObjectID != 0) { sw.WriteField("Cards[" + (i) + "].ObjectID", this.Cards[i].CardCost_ObjectID); }
                        else
                        {
                            // Non-static elements always write their hash. The full object follows
                            // only the first time that hash appears in ObjSet, so repeats become
                            // references to it.
                            sw.WriteField("Cards[" + (i) + "].Hash", this.Cards[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.Cards[i].GetHashCode()))
                            {
                                this.Cards[i].Serialize(sw, "Cards[" + (i) + "]");
                                sw.ObjSet.Add(this.Cards[i].GetHashCode());
                            }

                        }
                    }

                }

                sw.WriteEndObject("Cards");
            }
            // Unlike Save, these scalars are written even when zero, so reading this form sets
            // them explicitly.
            sw.WriteField("ID", this.ID);
            sw.WriteField("Name", this.Name_TagID);
            sw.WriteField("Description", this.Description_TagID);
            if (this.Rolls != null)
            {
                sw.WriteObject("Rolls");
                sw.WriteField("Count", this.Rolls.Count);
                for (int i = 0; i < this.Rolls.Count; i++)
                {
                    if (this.Rolls[i] != null)
                    {
                        if (this.Rolls[i].CardGenerateChance_ObjectID != 0) { sw.WriteField("Rolls[" + (i) + "].ObjectID", this.Rolls[i].CardGenerateChance_ObjectID); }
                        else
                        {
                            sw.WriteField("Rolls[" + (i) + "].Hash", this.Rolls[i].GetHashCode());
                            if (!sw.ObjSet.Contains(this.Rolls[i].GetHashCode()))
                            {
                                this.Rolls[i].Serialize(sw, "Rolls[" + (i) + "]");
                                sw.ObjSet.Add(this.Rolls[i].GetHashCode());
                            }

                        }
                    }

                }

                sw.WriteEndObject("Rolls");
            }
            sw.WriteField("Count", this.Count);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the text has no root or no object under the tag. If the ClassID does
        /// not match, it returns a new deck left at its constructor defaults and reads nothing.
        /// </summary>
        public static GeneratedDeck Deserialize(String data, String tag_name, bool isStatic = false)
        {
            if (tag_name == "") { tag_name = "GeneratedDeck"; }
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fr = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (fr != null && fr.Fields != null && fr.Fields.Count > 0)
                        {
                            GeneratedDeck obj = new GeneratedDeck();
                            // isStatic is passed down so that the deck and its nested elements
                            // register themselves in AllStaticObjects.
                            if (fr.ReadInt64("ClassID") == 7484981583687006082) obj.Deserialize(fr, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw (e);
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
            // Both lists are replaced before reading, so sections missing from the text leave
            // empty lists and no elements from earlier.
            Cards = new List<CardCost>();
            Rolls = new List<CardGenerateChance>();
            if (sr != null)
            {
                int hash0 = 0;
                long objid0 = 0;
                ReadItem sr2 = null;
                // The deck records its static ID, and it adds itself to AllStaticObjects only if
                // no object is already registered there under that ID.
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    GeneratedDeck_ObjectID = sr.ReadInt64("StaticObjectID");
                    if ((GeneratedDeck_ObjectID != 0) && !ClassCreator.AllStaticObjects.ContainsKey(GeneratedDeck_ObjectID))
                        ClassCreator.AllStaticObjects[GeneratedDeck_ObjectID] = this;
                }
                sr2 = sr.ReadObject("Cards");
                if (sr2 != null)
                {
                    int cont = sr2.ReadInt32("Count");
                    // The list is pre-filled with Count nulls. Indexes with no entry, or with a
                    // static ID that cannot be found, stay null.
                    Cards = new List<CardCost>(new CardCost[cont]);
                    for (int i = 0; i < cont; i++)
                    {
                        if (sr2.Exists("Cards[" + (i) + "].ObjectID"))
                        {
                            objid0 = sr2.ReadInt64("Cards[" + (i) + "].ObjectID");
                            if ((objid0 != 0) && ClassCreator.StaticObjects.ContainsKey(objid0))
                            {
                                Cards[i] = (CardCost)ClassCreator.StaticObjects[objid0];
                            }

                        }
                        else if (sr2.Exists("Cards[" + (i) + "]") || sr2.Exists("Cards[" + (i) + "].Hash"))
                        {
                            // A hash that is already known reuses that instance. Otherwise a new
                            // element is read from the indexed sub-object and registered under its
                            // hash after it has been read.
                            hash0 = sr2.ReadInt32("Cards[" + (i) + "].Hash");
                            if ((hash0 != 0) && sr2.StringReader.Exists(hash0))
                            {
                                Cards[i] = (CardCost)sr2.StringReader.Objects[hash0];
                            }
                            else
                            {
                                Cards[i] = new CardCost();
                                ReadItem sr0 = sr2.ReadObject("Cards[" + (i) + "]");
                                Cards[i].Deserialize(sr0, isStatic);
                                if (hash0 != 0) sr2.StringReader.Objects[hash0] = Cards[i];
                            }

                        }
                    }
                }
                // These values are read with no existence check, in the order Serialize wrote
                // them.
                ID = sr.ReadInt64("ID");
                Name_TagID = sr.ReadInt64("Name");
                Description_TagID = sr.ReadInt64("Description");
                sr2 = sr.ReadObject("Rolls");
                if (sr2 != null)
                {
                    int cont = sr2.ReadInt32("Count");
                    // Rolls elements are resolved by ObjectID or by hash under the same rules as
                    // Cards.
                    Rolls = new List<CardGenerateChance>(new CardGenerateChance[cont]);
                    for (int i = 0; i < cont; i++)
                    {
                        if (sr2.Exists("Rolls[" + (i) + "].ObjectID"))
                        {
                            objid0 = sr2.ReadInt64("Rolls[" + (i) + "].ObjectID");
                            if ((objid0 != 0) && ClassCreator.StaticObjects.ContainsKey(objid0))
                            {
                                Rolls[i] = (CardGenerateChance)ClassCreator.StaticObjects[objid0];
                            }

                        }
                        else if (sr2.Exists("Rolls[" + (i) + "]") || sr2.Exists("Rolls[" + (i) + "].Hash"))
                        {
                            hash0 = sr2.ReadInt32("Rolls[" + (i) + "].Hash");
                            if ((hash0 != 0) && sr2.StringReader.Exists(hash0))
                            {
                                Rolls[i] = (CardGenerateChance)sr2.StringReader.Objects[hash0];
                            }
                            else
                            {
                                Rolls[i] = new CardGenerateChance();
                                ReadItem sr0 = sr2.ReadObject("Rolls[" + (i) + "]");
                                Rolls[i].Deserialize(sr0, isStatic);
                                if (hash0 != 0) sr2.StringReader.Objects[hash0] = Rolls[i];
                            }

                        }
                    }
                }
                // Count is the last field Serialize writes before it closes the tag.
                Count = sr.ReadInt32("Count");
            }
        }
    }
}
