/*
 * Save entry holding a name, path and date; the constructor leaves Date at its default value.
 */
using System;

namespace VALSAFEN.UI
{
    public class SaveData
    {
        public string Name;
        public DateTime Date;
        public string Path;

        public SaveData(string fileName, string path)
        {
            Name = fileName;
            Path = path;
        }
    }
}
