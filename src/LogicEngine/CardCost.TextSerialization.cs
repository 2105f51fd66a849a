/*
 * Reads and writes CardCost in three text forms. FileStringSaver output is an 'O' item, one 'P'
 * item per reference or scalar field with nested objects inline, and an 'E' item; Load dispatches
 * items by field id until the closing 'E'. LoadMod and InitMod apply a parsed node over an
 * existing object. Serialize and Deserialize write and read a tagged node with ClassID, Card and
 * Cost. Each form writes a shared card once per writer, keyed by its hash code, and later
 * occurrences refer to that hash or to a static id.
 */
using System;
using System.Linq;
using System.IO;
using System.Security;
#pragma warning disable 162
// ReSharper disable once CheckNamespace
namespace LogicEngine
{
    public partial class CardCost
    {

        /// <summary>
        /// Runs CalcMaxSize first when progress is given, so the maximum is known before any item
        /// is written.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "CardCost", "5F8A04D334096CF0", ((uint)GetHashCode()).ToString());
            }
        }

        /// <summary>
        /// Writes this object between an 'O' header and an 'E' footer that carries objID. Card is
        /// written as a 'P' item with its static id, inline as a full nested object the first time
        /// this saver sees its hash code, or as a 'P' item carrying that hash afterwards. Cost is
        /// written only when nonzero, so a load leaves Cost as it was when the saved value was 0.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With a nonempty objID the header also carries the class and field ids, which a
            // parent's Load uses to match this object to its field.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5F8A04D334096CF0", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            if (Card != null)
            {
                if (Card.CardType_ObjectID != 0L)
                {
                    fs.Write(new FSItem('P') { Name = "Card", ClassID = "5F7FA934F405FBD9", FieldType = "Class", FieldID = "258A04D8E209712C", StaticID = Card.CardType_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Card.GetHashCode()))
                    {
                        // The hash is recorded before the nested save, so a cycle back to this
                        // card emits a hash reference.
                        fs.ObjSet.Add(Card.GetHashCode());
                        Card.Save(fs, "Card", "258A04D8E209712C", ((uint)Card.GetHashCode()).ToString());
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Card", Hash = ((uint)Card.GetHashCode()).ToString(), ClassID = "5F7FA934F405FBD9", FieldType = "Class", FieldID = "258A04D8E209712C" });
                    }
                }
            }

            if (Cost != 0)
            {
                fs.Write(new FSItem('P') { Name = "Cost", FieldType = "Int", FieldID = "7F8A04E15A0977A8", Value = Cost.ToString() });
            }

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until an 'E' item or the end of input, and ignores items whose field id
        /// matches no case. The top-level 'O' header matches neither case and is passed over this
        /// way; nested objects are loaded after their header has been read.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fsitem = sr.Read();
                if (fsitem.Mode == 'E')
                {
                    break;
                }

                string field_id = fsitem.FieldID;
                switch (field_id)
                {
            
                    // A Card item is either a 'P' reference or the 'O' header of an inline
                    // CardType.
                    case "258A04D8E209712C":
                        {
                            FSItem fsr = fsitem;
                            if ((fsitem.FieldType == "Class") && (fsitem.ClassID == "5F7FA934F405FBD9"))
                            {
                                if ((fsr.Mode == 'E') && (fsr.FieldID == "258A04D8E209712C"))
                                {
                                    break;
                                }

                                long card_obj_id = 0L;
                                uint hash = 0U;
                                CardType card_val = null;
                                // A parsable nonzero StaticID that is found in StaticObjects takes
                                // priority over any hash.
                                if (!string.IsNullOrEmpty(fsr.StaticID) && (fsr.StaticID != "0"))
                                {
                                    long.TryParse(fsr.StaticID, out card_obj_id);
                                }

                                if ((card_obj_id != 0L) && ClassCreator.StaticObjects.ContainsKey(card_obj_id))
                                {
                                    card_val = (CardType)ClassCreator.StaticObjects[card_obj_id];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(fsr.Hash) && (fsr.Hash != "0"))
                                    {
                                        uint.TryParse(fsr.Hash, out hash);
                                    }

                                    // A hash already registered in this loader reuses that
                                    // instance. Otherwise only an inline 'O' item creates a new
                                    // CardType; a 'P' reference with an unknown hash leaves Card
                                    // null. The new card is registered under its hash before Load
                                    // runs, so references to it inside its own body resolve to the
                                    // same instance.
                                    if ((hash != 0U) && sr.Exists(hash))
                                    {
                                        card_val = (CardType)sr.Objects[hash];
                                    }
                                    else if (fsr.Mode != 'P')
                                    {
                                        card_val = new CardType();
                                        if (hash != 0U)
                                        {
                                            sr.Objects[hash] = card_val;
                                        }

                                        card_val.Load(sr);
                                    }
                                }

                                Card = card_val;
                            }
                            else
                            {
                                // The item carries this field id but an unexpected type or class,
                                // so items are skipped until the matching 'E' for this field id or
                                // the end of input.
                                if (((fsr.Mode == 'E') && (fsr.Mode == 'E'))
                                    && (fsr.FieldID == "258A04D8E209712C"))
                                {
                                    break;
                                }

                                do
                                {
                                    fsr = sr.Read();
                                    if ((fsr.Mode == 'E') && (fsr.FieldID == "258A04D8E209712C"))
                                    {
                                        break;
                                    }
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
         
                    case "7F8A04E15A0977A8":
                        {
                            FSItem fsr = fsitem;
                            // Cost is taken from the item's value through AsInt; an item of
                            // another type is skipped the same way as in the Card case.
                            if (fsitem.FieldType == "Int")
                            {
                                if ((fsr.Mode != 'E') || ((fsr.Mode == 'E') && (fsr.FieldID != "7F8A04E15A0977A8")))
                                {
                                    Cost = fsr.AsInt();
                                }
                            }
                            else if ((fsr.Mode != 'E') || ((fsr.Mode == 'E') && (fsr.FieldID != "7F8A04E15A0977A8")))
                            {
                                do
                                {
                                    fsr = sr.Read();
                                    if ((fsr.Mode == 'E') && (fsr.FieldID == "7F8A04E15A0977A8"))
                                    {
                                        break;
                                    }
                                }
                                while (!sr.EndFile);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses data and applies the first "CardCost" node if it has fields. The parsed root is
        /// freed in every case, including when LoadMod throws, and the exception is rethrown.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rr = sr.RootObject.ReadObject("CardCost");
                    try
                    {
                        if ((rr != null) && (rr.Fields != null) && (rr.Fields.Count > 0))
                        {
                            LoadMod(rr);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                } //if (sr.RootObject != null)
            } //using (GStringReader sr = new GStringReader(data))
        }

        /// <summary>
        /// Applies only the keys that are present and leaves other fields unchanged. A Card node
        /// with ValueID selects a card from AllStaticObjects; a zero or unregistered id leaves Card
        /// as it was.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
         
            if (sr.Exists("Card"))
            {
                ReadItem card = sr.ReadObject("Card");
                if (card != null )
                {
                    if (card.Exists("ValueID"))
                    {
                        long card_obj_id = card.ReadInt64("ValueID");
                        if (card_obj_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(card_obj_id))
                        {
                            Card = (CardType)ClassCreator.AllStaticObjects[card_obj_id];
                        }
                    }
                    else
                    {
                        // Without ValueID the "Card" sub-node is passed on to the current card,
                        // which is created first when there is none.
                        if (Card == null)
                        {
                            Card = new CardType();
                        }
                        Card.LoadMod(card);
                    }
                }
            }

            if (sr.Exists("Cost"))
            {
                Cost = sr.ReadInt32("Cost");
            }
          
        }

        /// <summary>
        /// Uses the same parse and cleanup as LoadMod(string), but applies only the static Card
        /// selection.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rr = sr.RootObject.ReadObject("CardCost");
                    try
                    {
                        if ((rr != null) && (rr.Fields != null) && (rr.Fields.Count > 0))
                        {
                            InitMod(rr);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                } //if (sr.RootObject != null)
            } //using (GStringReader sr = new GStringReader(data))
        }

        /// <summary>
        /// Unlike LoadMod, Cost is not read and a Card node without ValueID is ignored.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            if (sr.Exists("Card"))
            {
                ReadItem card = sr.ReadObject("Card");
                if (card != null)
                {
                    if (card.Exists("ValueID"))
                    {
                        long card_obj_id = card.ReadInt64("ValueID");
                        if (card_obj_id != 0L && ClassCreator.AllStaticObjects.ContainsKey(card_obj_id))
                        {
                            Card = (CardType)ClassCreator.AllStaticObjects[card_obj_id];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag_name defaults to "CardCost"; the writer's text is returned.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "") tag_name = "CardCost";
            using (GStringWriter strw = new GStringWriter())
            {
                Serialize(strw, tag_name);
                return strw.ToString();
            }
        }

        /// <summary>
        /// Writes ClassID, then Card, then Cost. A static card is written as Card.ObjectID. Any
        /// other card is written as Card.Hash, followed by the nested card under the tag Card the
        /// first time this writer sees that hash code. Cost is written even when zero, unlike in
        /// Save. The hash is added to ObjSet only after the nested write.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "CardCost";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 6884320285546867952L);
            if (Card != null)
            {
                if (Card.CardType_ObjectID != 0L)
                {
                    sw.WriteField("Card.ObjectID", Card.CardType_ObjectID);
                }
                else
                {
                    sw.WriteField("Card.Hash", Card.GetHashCode());
                    if (!sw.ObjSet.Contains(Card.GetHashCode()))
                    {
                        Card.Serialize(sw, "Card");
                        sw.ObjSet.Add(Card.GetHashCode());
                    }
                }
            }

            sw.WriteField("Cost", Cost);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root or no non-empty tag_name node. When the node's
        /// ClassID differs from the CardCost constant, a default CardCost is returned without its
        /// fields being read. The parsed root is freed in every case.
        /// </summary>
        public static CardCost Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "CardCost";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem rr = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if ((rr != null) && (rr.Fields != null) && (rr.Fields.Count > 0))
                        {
                            CardCost obj = new CardCost();
                            if (rr.ReadInt64("ClassID") == 6884320285546867952L)
                                obj.Deserialize(rr, isStatic);
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }// if (sr.RootObject != null)
            }// using (GStringReader sr = new GStringReader(data))
            return null;
        }

        /// <summary>
        /// Card is reset to null first, so it stays null when the node names neither a static card
        /// nor a Card entry. With isStatic, the node's StaticObjectID becomes this object's static
        /// id and registers it in AllStaticObjects unless that id is already taken.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Card = null;
            if (sr != null)
            {
                int hash = 0;
                long card_obj_id = 0L;
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    CardCost_ObjectID = sr.ReadInt64("StaticObjectID");
                    if (CardCost_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(CardCost_ObjectID))
                    {
                        ClassCreator.AllStaticObjects[CardCost_ObjectID] = this;
                    }
                }
                // The static card is looked up in StaticObjects; a zero or unknown id leaves Card
                // null.
                if (sr.Exists("Card.ObjectID"))
                {
                    card_obj_id = sr.ReadInt64("Card.ObjectID");
                    if (card_obj_id != 0L && ClassCreator.StaticObjects.ContainsKey(card_obj_id))
                    {
                        Card = (CardType)ClassCreator.StaticObjects[card_obj_id];
                    }
                }
                else if (sr.Exists("Card") || sr.Exists("Card.Hash"))
                {
                    // A hash already known to this reader's StringReader reuses that card.
                    // Otherwise a new card is read from the nested Card node and then registered
                    // under the hash for later references.
                    hash = sr.ReadInt32("Card.Hash");
                    if (hash != 0 && sr.StringReader.Exists(hash))
                    {
                        Card = (CardType)sr.StringReader.Objects[hash];
                    }
                    else
                    {
                        Card = new CardType();
                        ReadItem card = sr.ReadObject("Card");
                        Card.Deserialize(card, isStatic);
                        if (hash != 0)
                        {
                            sr.StringReader.Objects[hash] = Card;
                        }
                    }
                }
                Cost = sr.ReadInt32("Cost");
            }
        }

    }

}
