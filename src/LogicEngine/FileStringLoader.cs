using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
    /// <summary>
    /// Reads the records written by FileStringSaver. Read never returns null: past the last record
    /// it returns an empty 'E' item, because the generated loops read once more after EndFile.
    /// </summary>
    public class FileStringLoader : IDisposable
    {
        /// <summary>
        /// Hash to instance cache of this load, filled by the generated readers.
        /// </summary>
        public Dictionary<uint, object> Objects = new Dictionary<uint, object>();

        private List<FSItem> items = new List<FSItem>();
        private int index;
        private ProgressCalc progress;

        public FileStringLoader(byte[] data, ProgressCalc prg)
        {
            progress = prg;
            parse(Encoding.UTF8.GetString(data));
        }

        public FileStringLoader(string fileName, ProgressCalc prg)
        {
            progress = prg;
            parse(File.ReadAllText(fileName, Encoding.UTF8));
        }

        private void parse(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                FSItem item = FSItem.Parse(line.TrimEnd('\r'));
                if (item != null)
                    items.Add(item);
            }
        }

        public bool EndFile
        {
            get { return index >= items.Count; }
        }

        public FSItem Read()
        {
            if (index >= items.Count)
                return new FSItem(FSMode.End);
            if (progress != null)
                progress.Value++;
            return items[index++];
        }

        public bool Exists(uint hash)
        {
            return Objects.ContainsKey(hash);
        }

        public void Dispose()
        {
            items.Clear();
            Objects.Clear();
        }
    }
}
