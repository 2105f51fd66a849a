using System.IO;
using System.IO.Compression;
using Sirenix.Serialization;
using UnityEngine;

namespace LogicEngine
{ 
    public static partial class GameData
    {
        /// <summary>
        /// Serializes the game data into the in-memory saver, then writes the collected bytes to
        /// fileName in one call.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            // Runs before the saver is built, so prg is set up before any data is written.
            if (prg != null)
                CalcMaxSize(prg);
            
            byte[] buf = null;
            using (FileStringSaver bw = new FileStringSaver(prg))
            {
                Save(bw, "GameData", "70C226738F768244", "");
                buf = bw.ToArray();
            }

            // Runs only after the saver is disposed, using the array copied out inside the using
            // block.
            File.WriteAllBytes(fileName, buf);
        }

        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                CalcMaxSize(prg);
            
            // Unlike Save, the saver gets fileName itself, so no byte array is collected here.
            using (FileStringSaver bw = new FileStringSaver(fileName, prg))
            {
                Save(bw, "GameData", "70C226738F768244", "");
            }
        }
    }
}
