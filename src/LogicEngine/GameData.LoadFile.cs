using System.IO;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Silently does nothing if the file is missing; otherwise reads all its bytes into a
        /// loader, which is disposed after the inner Load returns.
        /// </summary>
        public static void       Load(string fileName, ProgressCalc prg = null)  { if(File.Exists(fileName)) { using (FileStringLoader t = new FileStringLoader(File.ReadAllBytes(fileName), prg))    Load(t); } }
        /// <summary>
        /// Same check, but the loader gets the file name instead of its bytes.
        /// </summary>
        public static void    LoadStr(string fileName, ProgressCalc prg = null)  { if(File.Exists(fileName)) { using (FileStringLoader t = new FileStringLoader(fileName, prg))                Load(t); } }
    }
}
