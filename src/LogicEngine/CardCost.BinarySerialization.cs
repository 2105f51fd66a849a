/*
 * Converts a CardCost to and from binary through GBufferWriter and GBufferReader, with optional
 * compression and file wrappers that delegate to the byte-array forms. The plain layout writes the
 * Card reference and then Cost. The version-safe layout prefixes each field with two hash keys and
 * its end position, so a reader can find the field in ReadField or skip it. Both layouts encode
 * Card the same way: -1 for null, -2 plus a static id, or HashID with the card body written only
 * on its first occurrence for that writer.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
#pragma warning disable 162
// ReSharper disable once CheckNamespace
namespace LogicEngine
{
    public partial class CardCost
    {
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Each call creates its own writer, so tracking of which cards have already been written
        /// is kept by that writer for this one call.
        /// </summary>
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Writes the type name, then the Card marker, then Cost as an int. A nonzero
        /// Static_ObjectID is written after -2 instead of the card. Otherwise HashID is written,
        /// and the card's own body follows only if this writer has not saved that id yet. A card
        /// shared by several objects is therefore written once, and later occurrences carry just
        /// its id.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            bw.Write("CardCost");
            if (Card == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (Card.Static_ObjectID != 0L)
                {
                    bw.Write(-2);
                    bw.Write(Card.Static_ObjectID);
                }
                else
                {
                    int hc = Card.HashID;
                    bw.Write(hc);
                    // The id is registered before the card is serialized, so a reference back to
                    // the same id while the card is being written emits only the id.
                    if (!bw.ContainSavedObject(hc))
                    {
                        bw.AddToSaveObject(hc);
                        Card.SerializeBin(bw);
                    }
                }
            }
            bw.Write(Cost);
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
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Version-safe layout: type name, field count 2, and then for each field an id hash, a
        /// name-and-type hash, a placeholder int, and the field data. The placeholder is finally
        /// overwritten with the end position. Example: if the placeholder sits at offset 40 and the
        /// Card data ends at 57, the value 57 is stored at offset 40 and writing resumes at 57.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("CardCost");
            bw.Write(2);
            // These two keys must match the ones registered in ReadField by the static
            // constructor; otherwise the reader falls back to the other key or skips the field.
            bw.Write(Utils.GetHash(2704979855741120812L, 6881404800542833625L));
            bw.Write(Utils.GetHash("Card", "CardType"));
            int fpos = bw.Position;
            bw.Write(fpos);
            if (Card == null)
            {
                bw.Write(-1);
            }
            else
            {
                if (Card.Static_ObjectID != 0L)
                {
                    bw.Write(-2);
                    bw.Write(Card.Static_ObjectID);
                }
                else
                {
                    int hc = Card.HashID;
                    bw.Write(hc);
                    if (!bw.ContainSavedObject(hc))
                    {
                        bw.AddToSaveObject(hc);
                        Card.SerializeBinVersionSafe(bw);
                    }
                }
            }
            // Seeks back to patch the placeholder, then returns to the end so the next field
            // follows the Card data.
            int epos = bw.Position;
            bw.Position = fpos;
            bw.Write(epos);
            bw.Position = epos;
            bw.Write(Utils.GetHash(9190163355527641000L, 1L));
            bw.Write(Utils.GetHash("Cost", "int"));
            fpos = bw.Position;
            bw.Write(fpos);
            bw.Write(Cost);
            epos = bw.Position;
            bw.Position = fpos;
            bw.Write(epos);
            bw.Position = epos;
        }

        /// <summary>
        /// Leaves the object unchanged when the file does not exist.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                DeserializeBin(Utils.DecompressData(data));
            }
        }

        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Expects the stream to be positioned at the Card marker, because it reads an int first,
        /// and then reads Cost.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int t = 0;
            t = br.ReadInt32();
            if (t == -1)
            {
                Card = null;
            }
            else
            {
                if (t == -2)
                {
                    long card_obj_id = br.ReadInt64();
                    // A zero or unregistered static id leaves Card null instead of throwing.
                    if (card_obj_id != 0L && ClassCreator.StaticObjects.ContainsKey(card_obj_id))
                        Card = (CardType)ClassCreator.StaticObjects[card_obj_id];
                    else Card = null;
                }
                else
                {
                    // A known id reuses the instance this reader already created. For a new id,
                    // the next string is a class name passed to ClassCreator.Create. The instance
                    // is registered before its fields are read in the version-safe layout, so
                    // nested references to the same id resolve to it.
                    if (br.ContainReadObject(t))
                        Card = (CardType)br.GetReadObject(t);
                    else
                    {
                        // If the created object is not a CardType, Card stays null and no card
                        // body is read.
                        Card = ClassCreator.Create(br.ReadString()) as CardType;
                        if (Card != null)
                        {
                            br.AddToReadObject(t, Card);
                            Card.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            }
            Cost = br.ReadInt32();
        }

        public static CardCost DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds the object through the default constructor, so OnObjectCreated fires before any
        /// field is read.
        /// </summary>
        public static CardCost DeserializeObject(GBufferReader br)
        {
            CardCost obj = new CardCost();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Reads the field count and then that many field records. Any exception stops reading, is
        /// logged through Error.AddError and makes the method return false; fields read before the
        /// failure stay applied. In the Card path, the leading type name has already been consumed
        /// by ClassCreator.Create(br.ReadString()) before this method is called.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int field_count = br.ReadInt32();
                for (int field_num = 0; field_num < field_count; field_num++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message, "");
            }
            return result;
        }

        /// <summary>
        /// Each record holds an id hash, a name hash, an end position and the data. Lookup tries
        /// the id hash first and then the name hash, so a record matches if either key is
        /// registered. If neither key is registered, both misses are logged and the data is
        /// skipped.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int fpos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID CardCost." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName CardCost." + hashName + " not found. Goto next field.", "");
                    // fpos holds the patched end position, so this jumps exactly past the unknown
                    // field's data.
                    br.Position = fpos;
                    return;
                }
            }
        }

        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                DeserializeBinVersionSafe(Utils.DecompressData(data));
            }
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                DeserializeBinVersionSafe(data);
            }
        }

        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        public static CardCost DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// Returns the new object even when reading failed, because the bool from
        /// DeserializeBinVersionSafe is not checked.
        /// </summary>
        public static CardCost DeserializeObjectVersionSafe(GBufferReader br)
        {
            CardCost obj = new CardCost();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }
    }
}
