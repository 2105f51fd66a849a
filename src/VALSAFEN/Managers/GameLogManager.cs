using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VALSAFEN.Managers
{
    /// <summary>
    /// Plain text log of the session: every executed command and the battle's round and phase
    /// headings. It is written to GameLogFilePath on demand, for bug reports.
    /// </summary>
    public class GameLogManager
    {
        public string GameLogFilePath => Application.persistentDataPath + "/GameLog.txt";

        private readonly List<string> _lines = new List<string>();

        /// <summary>
        /// A heading starts a new section of the log, set off by an empty line.
        /// </summary>
        public void AddLog(string msg, bool isHeader = false)
        {
            if (isHeader)
            {
                _lines.Add("");
                _lines.Add($"[{DateTime.Now:HH:mm:ss}] === {msg} ===");
            }
            else
            {
                _lines.Add($"[{DateTime.Now:HH:mm:ss}] {msg}");
            }
        }

        public void SaveToFile()
        {
            File.WriteAllLines(GameLogFilePath, _lines);
        }
    }
}
