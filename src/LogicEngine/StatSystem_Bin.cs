/*
 * Writes a StatSystem's stat list to a byte buffer and reads it back, in two layouts. The plain
 * layout writes a type name and then the list. The version-safe layout wraps the list in a field
 * record that carries two lookup keys and the offset where the record ends, so a reader that knows
 * neither key can jump past it. Both layouts write each entry as a marker or an object hash, and
 * write a Stat body only the first time it appears in the buffer, which keeps shared references
 * and cycles intact. The file and byte-array wrappers, compressed or not, all end up in the
 * GBufferWriter and GBufferReader overloads.
 */
using DeInspektor.Attributes;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using DeExtensions;
using VALSAFEN;

namespace LogicEngine
{
    //PackStructBin StatSystem 771BFB5A500775C0
    public partial class StatSystem //PackStruct StatSystem XY 771BFB5A500775C0
    {
        /// <summary>
        /// Field readers for the version-safe layout, shared by all instances and filled by the
        /// static constructor. Each field's reader is stored under two keys, and
        /// DeserializeFieldVersionSafe tries one key and then the other.
        /// </summary>
        private static Dictionary<string, DReadStatSystemField> ReadField = new Dictionary<string, DReadStatSystemField>();
        private int hashID;

        //771BFB5A500775C0
        public int HashID
        {
            get
            {
                // The instance constructor sets hashID but the copy constructor does not, so a
                // clone gets its value here the first time it is read; once nonzero it is never
                // reassigned.
                if (hashID == 0)
                {
                    var v = ClassCreator.NewHash;
                    System.Threading.Interlocked.Exchange(ref hashID, v);
                }
                return hashID;
            }
        }
        //771BFB5A500775C0
        public void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }
        //771BFB5A500775C0
        public void SerializeToBinFileZip(string fileName)
        {
            // Compresses the whole plain buffer with CompressData; DeserializeFromBinFileZip and
            // DeserializeBinZip reverse it with DecompressData.
            File.WriteAllBytes(fileName, SerializeBin().CompressData());
        }

        //771BFB5A500775C0
        public byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                // ToArray is taken inside the using block, before the writer is disposed.
                return  bw.ToArray();
            }
        }

        //771BFB5A500775C0
        public byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray().CompressData();
            }
        }

        //771BFB5A500775C0
        public void SerializeBin(GBufferWriter bw)
        {
			int hash;
            // Both layouts write the name first, but DeserializeBin and DeserializeBinVersionSafe
            // start reading at the count. In the same way, the Stat branches read a nested
            // object's class name through ClassCreator.Create(br.ReadString()) before calling that
            // object's own reader.
            bw.Write("StatSystem");
            //Stats 4B1BFBC8EF078310 0D289AC53101C8A2 120863994
            if (Stats != null)
            {
                // List layout: the count, or -1 for a null list, then for each entry -1 for null,
                // -2 plus a long static id for a registered object, or the object's hash followed
                // by its body the first time that hash is written. Example: [a, null, a] writes 3,
                // hashA, bodyA, -1, hashA.
                bw.Write(Stats.Count);
                for (int i = 0; i < Stats.Count; i++)
                {
                    if (Stats[i] != null)
                    {
                        // Registered objects are written by id only and are resolved through
                        // ClassCreator.StaticObjects on reading, so their bodies never enter the
                        // buffer.
                        if (Stats[i].Static_ObjectID != 0)
                        {
                            bw.Write((int)-2);
                            bw.Write(Stats[i].Static_ObjectID);
                        }
                        else
                        {
                            hash = Stats[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                // The hash is marked before the body is written, so a path from
                                // the body back to this Stat writes only the hash instead of
                                // recursing.
                                bw.AddToSaveObject(hash);
                                // The nested Stat body uses plain SerializeBin, and the plain
                                // reader decodes it with DeserializeBin.
                                Stats[i].SerializeBin(bw);
                            }
                        }
                    }
                    else
                    {
                        bw.Write((int) -1);
                    }
                }
            }
            else
            {
                bw.Write((int) -1);
            }
        }
        //771BFB5A500775C0
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        //771BFB5A500775C0
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe().CompressData());
        }
        //771BFB5A500775C0
        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }
        //771BFB5A500775C0
        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray().CompressData();
            }
        }
        //771BFB5A500775C0
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
			int pos;
			int pos2;
            int hash;
            bw.Write("StatSystem");
            // Field count: the reader calls DeserializeFieldVersionSafe this many times, once per
            // field record.
            bw.Write((int) 1);
            // Two keys for the same field. The static constructor registers the Stats reader under
            // both, so either key finds it.
            bw.Write(Utils.GetHash(0x4B1BFBC8EF078310, 0x0D289AC53101C8A2));//hashID
            bw.Write(Utils.GetHash("Stats", "List<Stat>")); //hashName

            // Placeholder for the record's end offset, overwritten once the body is written. A
            // reader that has no handler for either key jumps to that offset.
            pos = bw.Position;
            bw.Write(pos);
            //Stats 4B1BFBC8EF078310 0D289AC53101C8A2 120863994
            if (Stats != null)
            {
                bw.Write(Stats.Count);
                for (int i = 0; i < Stats.Count; i++)
                {
                    if (Stats[i] != null)
                    {
                        if (Stats[i].Static_ObjectID != 0)
                        {
                            bw.Write((int) -2);
                            bw.Write(Stats[i].Static_ObjectID);
                        }
                        else
                        {
                            hash = Stats[i].HashID;
                            bw.Write(hash);
                            if (!bw.ContainSavedObject(hash))
                            {
                                bw.AddToSaveObject(hash);
                                // Nested bodies use the version-safe form here, matching the
                                // registered field reader, which calls DeserializeBinVersionSafe
                                // on each new Stat.
                                Stats[i].SerializeBinVersionSafe(bw);
                            }
                        }
                    }
                    else
                    {
                        bw.Write((int) -1);
                    }
                }
            }
            else
            {
                bw.Write((int) -1);
            }

            // Back-patch: if the placeholder sits at offset 40 and the body ends at 100, offset 40
            // is rewritten to 100 and the writer returns to 100, so later writes append after the
            // record.
            pos2 = bw.Position;
            bw.Position = pos;
            bw.Write(pos2);
            bw.Position = pos2;
        }
        //771BFB5A500775C0
        public void DeserializeFromBinFile(string fileName)
        {
            // A missing file leaves the object unchanged and reports nothing; the other file
            // readers behave the same way.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        //771BFB5A500775C0
        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName).DecompressData());
            }
        }
        //771BFB5A500775C0
        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }
        }
        //771BFB5A500775C0
        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data.DecompressData()))
            {
                DeserializeBin(br);
            }
        }
        //771BFB5A500775C0
        public void DeserializeBin(GBufferReader br)
        {
            int id;
            int count;
            //Stats 4B1BFBC8EF078310 0D289AC53101C8A2 120863994
            count = br.ReadInt32();
            // -1 means the list itself was null. Any other count builds a new list that replaces
            // the current one.
            if (count == -1)
            {
                Stats = null;
            }
            else
            {
                Stats = new List<Stat>();
                for (int i = 0; i < count; ++i)
                {
                    id = br.ReadInt32();

                    // Markers mirror the writer: -1 is null, -2 is a static id, and anything else
                    // is a hash that is either already registered with the reader or followed by a
                    // class name and a body.
                    if (id == -1)
                    {
                        Stats.Add(null);
                    }
                    else if (id == -2)
                    {
                        long objID;
                        objID = br.ReadInt64();

                        // An id of zero, or one missing from StaticObjects, gives a null entry
                        // rather than an error.
                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        {
                            Stats.Add((Stat) ClassCreator.StaticObjects[objID]);
                        }
                        else
                        {
                            Stats.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(id))
                    {
                        // A hash seen earlier in this buffer gives back the same instance, so
                        // shared references survive the round trip.
                        Stats.Add((Stat) br.GetReadObject(id));
                    }
                    else
                    {
                        {
                            // A class name comes before the body. If the created object is not a
                            // Stat, the entry is null and no body is read.
                            Stats.Add(ClassCreator.Create(br.ReadString()) as Stat);
                            if (Stats[i] != null)
                            {
                                // The Stat is registered before its body is read, so a reference
                                // back to it inside the body resolves to this instance.
                                br.AddToReadObject(id, Stats[i]);
                                Stats[i].DeserializeBin(br);
                            }
                        }
                    }
                }
            }
        }

        //771BFB5A500775C0
        public static StatSystem DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObject(br);
            }
        }

        //771BFB5A500775C0
        public static StatSystem DeserializeObject(GBufferReader br)
        {
            // The new instance gets a fresh hash and raises OnObjectCreated before any data is
            // read.
            StatSystem mobj = new StatSystem();
            mobj.DeserializeBin(br);
            return mobj;
        }
        //771BFB5A500775C0
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool isAllOk = true;
            try
            {
                // Reads the field count, then one record per field. Any exception stops reading,
                // is logged through Error.AddError and makes the result false; fields read before
                // the failure keep their values.
                int TablesCount = br.ReadInt32();
                for (int i = 0; i < TablesCount; ++i)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (System.Exception ex)
            {
                isAllOk = false;
                Error.AddError(ex.Message, "");
            }
            return isAllOk;
        }

        /// <summary>
        /// Record layout: key string, name-key string, end offset, then body. A known key runs its
        /// reader. Otherwise the body is skipped by jumping to the end offset, so a field with no
        /// reader does not stop the load.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashID = br.ReadString();
            string hashName;
            int pos;
            DReadStatSystemField readField;

            hashName = br.ReadString();
            pos = br.ReadInt32();

            if (ReadField.ContainsKey(hashID))
            {
                readField = ReadField[hashID];
                readField(br, this);
            }
            else
            {
                // The hashID miss is logged even when the name key then succeeds.
                Error.AddError("DeserializeBinVersionSafe: HashID StatSystem." + hashName + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashName))
                {
                    readField = ReadField[hashName];
                    readField(br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName StatSystem." + hashName + " not found. Goto next field.", "");
                    br.Position = pos;
                }
            }
        }

        //771BFB5A500775C0
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName).DecompressData());
            }
        }
        //771BFB5A500775C0
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        //771BFB5A500775C0
        public void DeserializeBinVersionSafe(byte[] data)
        {
            // The success flag from the reader overload is discarded here and in the other
            // byte-array and file overloads.
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        //771BFB5A500775C0
        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data.DecompressData()))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        //771BFB5A500775C0
        public static StatSystem DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                return DeserializeObjectVersionSafe(br);
            }
        }

        //771BFB5A500775C0
        public static StatSystem DeserializeObjectVersionSafe(GBufferReader br)
        {
            StatSystem mobj = new StatSystem();
            mobj.DeserializeBinVersionSafe(br);
            return mobj;
        }

        /// <summary>
        /// Signature of the ReadField entries: reads one field's body from br into obj.
        /// </summary>
        private delegate void DReadStatSystemField(GBufferReader br, StatSystem obj);
    }
}
