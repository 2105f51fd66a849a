using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
    /// <summary>
    /// Binary writer of the GBuffer format. Values are little-endian with fixed widths (int 4 bytes,
    /// long 8, bool 1); a string is an int byte length (-1 for null) followed by its UTF-8 bytes.
    /// Position is an absolute, seekable offset, so a placeholder can be written and patched later.
    /// </summary>
    public class GBufferWriter : IDisposable
    {
        private MemoryStream stream = new MemoryStream();
        private BinaryWriter writer;
        private string fileName;
        private HashSet<int> savedObjects = new HashSet<int>();

        public GBufferWriter()
        {
            writer = new BinaryWriter(stream, Encoding.UTF8, true);
        }

        /// <summary>
        /// The data is collected in memory and written to the file on Close or Dispose.
        /// </summary>
        public GBufferWriter(string fileName) : this()
        {
            this.fileName = fileName;
        }

        public int Position
        {
            get { return (int)stream.Position; }
            set { stream.Position = value; }
        }

        public void Write(string value)
        {
            if (value == null)
            {
                writer.Write(-1);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        public void Write(int value) { writer.Write(value); }
        public void Write(long value) { writer.Write(value); }
        public void Write(bool value) { writer.Write(value); }
        public void Write(float value) { writer.Write(value); }
        public void Write(double value) { writer.Write(value); }
        public void Write(byte value) { writer.Write(value); }
        public void Write(short value) { writer.Write(value); }
        public void Write(ushort value) { writer.Write(value); }
        public void Write(uint value) { writer.Write(value); }
        public void Write(ulong value) { writer.Write(value); }
        public void Write(DateTime value) { writer.Write(value.ToBinary()); }

        /// <summary>
        /// HashIDs of the objects whose body is already in this buffer.
        /// </summary>
        public bool ContainSavedObject(int hashID)
        {
            return savedObjects.Contains(hashID);
        }

        public void AddToSaveObject(int hashID)
        {
            savedObjects.Add(hashID);
        }

        public byte[] ToArray()
        {
            writer.Flush();
            return stream.ToArray();
        }

        public void Close()
        {
            if (stream == null)
                return;
            writer.Flush();
            if (fileName != null)
                File.WriteAllBytes(fileName, stream.ToArray());
            writer.Dispose();
            stream.Dispose();
            stream = null;
            savedObjects.Clear();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
