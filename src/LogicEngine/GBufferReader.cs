/*
 * Reads little-endian primitives and length-prefixed UTF-8 strings from an in-memory byte array,
 * beginning at a caller-given offset. A BinaryReader over a read-only MemoryStream does the
 * decoding. A dictionary keyed by hash ID lets callers record objects already built from this
 * buffer and fetch the same instance when that ID recurs. Dispose releases the reader and the
 * stream and empties that dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
    /// <summary>
    /// Reads what GBufferWriter writes, in the same widths. Position is relative to the start
    /// offset (position) given to the constructor, so it matches the writer's offsets.
    /// </summary>
    public class GBufferReader : IDisposable
    {
        private MemoryStream stream;
        private BinaryReader reader;
        private int start;
        private Dictionary<int, object> readObjects = new Dictionary<int, object>();

        public GBufferReader(byte[] data) : this(data, 0)
        {
        }

        public GBufferReader(byte[] data, int position)
        {
            start = position;
            stream = new MemoryStream(data, false);
            stream.Position = position;
            // leaveOpen is true, so disposing the BinaryReader does not close the MemoryStream.
            // Dispose closes the stream itself right afterwards.
            reader = new BinaryReader(stream, Encoding.UTF8, true);
        }

        public GBufferReader(string fileName) : this(File.ReadAllBytes(fileName), 0)
        {
        }

        public int Position
        {
            // Example: built with position 16, after one ReadInt32 the stream sits at 20 and
            // Position returns 4.
            get { return (int)stream.Position - start; }
            set { stream.Position = start + value; }
        }

        public string ReadString()
        {
            // The prefix counts UTF-8 bytes, not characters. Any negative prefix gives null, and 0
            // gives an empty string.
            int length = reader.ReadInt32();
            if (length < 0)
                return null;
            return Encoding.UTF8.GetString(reader.ReadBytes(length));
        }

        public int ReadInt32() { return reader.ReadInt32(); }
        public long ReadInt64() { return reader.ReadInt64(); }
        public bool ReadBool() { return reader.ReadBoolean(); }
        public float ReadFloat() { return reader.ReadSingle(); }
        public double ReadDouble() { return reader.ReadDouble(); }
        public byte ReadByte() { return reader.ReadByte(); }
        public short ReadInt16() { return reader.ReadInt16(); }
        public ushort ReadUInt16() { return reader.ReadUInt16(); }
        public uint ReadUInt32() { return reader.ReadUInt32(); }
        public ulong ReadUInt64() { return reader.ReadUInt64(); }
        public DateTime ReadDateTime() { return DateTime.FromBinary(reader.ReadInt64()); }

        /// <summary>
        /// HashID to the instance already created from this buffer.
        /// </summary>
        public bool ContainReadObject(int hashID)
        {
            return readObjects.ContainsKey(hashID);
        }

        public object GetReadObject(int hashID)
        {
            object obj;
            readObjects.TryGetValue(hashID, out obj);
            return obj;
        }

        public void AddToReadObject(int hashID, object obj)
        {
            // The indexer is used, so recording the same ID twice replaces the earlier object
            // instead of throwing.
            readObjects[hashID] = obj;
        }

        public void Dispose()
        {
            // A second call finds stream null and returns at once.
            if (stream == null)
                return;
            reader.Dispose();
            stream.Dispose();
            stream = null;
            readObjects.Clear();
        }
    }
}
