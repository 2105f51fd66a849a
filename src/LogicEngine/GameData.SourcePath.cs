/*
 * Builds the directory of the current process's main executable, ending in a backslash, each time
 * the property is read.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LogicEngine
{
    public static partial class GameData
    {
        public static string SourcePath
        {
            get { string Source_Path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                if (Source_Path.IndexOf("file:\\") > -1)
                {
                    // Drops the first six characters, the length of the matched prefix text.
                    Source_Path = Source_Path.Substring(6);
                }

                return Source_Path;
            }
        }
    }
}
