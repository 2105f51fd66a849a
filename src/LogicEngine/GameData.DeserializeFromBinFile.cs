/*
 * Loads game data from a binary file or byte array by wrapping the bytes in a reader for the
 * reader-taking overload.
 */
using LogicEngine;
using System.IO;

namespace LogicEngine
{
    public static partial class GameData
    {
      public static void DeserializeFromBinFile(string fileName)
      {
        // A missing file is skipped silently rather than throwing.
        if (File.Exists(fileName))
          DeserializeBin(File.ReadAllBytes(fileName));
      }
      public static void DeserializeBin(byte[] data)
      {
        using (GBufferReader reader = new GBufferReader(data, 0))
          DeserializeBin(reader);

      }
    }
}
