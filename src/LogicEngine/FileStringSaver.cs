using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
    /// <summary>
    /// Writes FSItem records, one line each (FSItem.ToString). Without a file name the records stay
    /// in memory for ToArray; with one they are written to the file on Dispose.
    /// </summary>
    public class FileStringSaver : IDisposable
    {
        /// <summary>
        /// Hash codes of the objects whose body is already written by this saver.
        /// </summary>
        public HashSet<int> ObjSet = new HashSet<int>();

        private StringBuilder buffer = new StringBuilder();
        private string fileName;
        private ProgressCalc progress;

        public FileStringSaver(ProgressCalc prg)
        {
            progress = prg;
        }

        public FileStringSaver(string fileName, ProgressCalc prg) : this(prg)
        {
            this.fileName = fileName;
        }

        public void Write(FSItem item)
        {
            buffer.Append(item.ToString()).Append('\n');
            if (progress != null)
                progress.Value++;
        }

        public byte[] ToArray()
        {
            return Encoding.UTF8.GetBytes(buffer.ToString());
        }

        public void Dispose()
        {
            if (buffer == null)
                return;
            if (fileName != null)
                File.WriteAllBytes(fileName, ToArray());
            buffer = null;
            ObjSet.Clear();
        }
    }
}
