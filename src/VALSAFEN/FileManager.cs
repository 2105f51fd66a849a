/*
 * Reads and writes objects as JSON files, either at a given path or at one the user picks in a
 * native save or open panel. The dialogue methods only obtain a path and hand it to Save or
 * Load<T>, so all disk access goes through those two. Failures are logged with Debug.LogException
 * and reported as false or null instead of thrown. A cancelled panel gives the same false or null
 * as a failed read.
 */
using System;
using System.IO;
using SFB;
using UnityEngine;

namespace VALSAFEN
{
    public static class FileManager
    {
        public const string EditorMapExtension = "edat";
        public const string MapActionExtension = "mact";

        /// <summary>
        /// Root for editor saves inside the per-user persistent data folder; it ends in a slash so
        /// a file name can be appended directly.
        /// </summary>
        public static readonly string EditorSavePath;
        /// <summary>
        /// Offered as the second choice in every open panel, so files with other extensions can
        /// still be picked.
        /// </summary>
        public static readonly ExtensionFilter AllFilesFilter;

        static FileManager()
        {
            EditorSavePath = Application.persistentDataPath + "/Editor_Saves/";
            AllFilesFilter = new ExtensionFilter("All Files", new string[] { "*" });
        }

        public static string SaveFilePathDialogue(string path, string extension)
        {
            return StandaloneFileBrowser.SaveFilePanel("Save File", path, "", extension);
        }

        /// <summary>
        /// Returns the first chosen path, or an empty string when the panel yields nothing;
        /// multiselect is off, so at most one path is expected.
        /// </summary>
        public static string LoadFilePathDialogue(string path, ExtensionFilter filter)
        {
            ExtensionFilter[] filters = new ExtensionFilter[] { filter, AllFilesFilter };
            string[] files = StandaloneFileBrowser.OpenFilePanel("Open File", path, filters, false);

            if (files.IsNullOrEmpty())
            {
                return "";
            }

            return files[0];
        }

        public static bool SaveDialogue(object data, string path, string extension)
        {
            string filePath = SaveFilePathDialogue(path, extension);

            if (filePath.IsNullOrEmpty())
            {
                return false;
            }

            return Save(data, filePath);
        }

        public static T LoadDialogue<T>(string path, string extension) where T : class
        {
            // The filter has an empty label and lists only the given extension;
            // LoadFilePathDialogue adds AllFilesFilter after it.
            string filePath = LoadFilePathDialogue(path, new ExtensionFilter("", new string[] { extension }));

            if (filePath.IsNullOrEmpty())
            {
                return default(T);
            }

            return Load<T>(filePath);
        }

        public static bool Save(object data, string path)
        {
            string directory = Path.GetDirectoryName(path);

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            string json = null;

            try
            {
                json = JsonString.Serialize(data, true);
                // Creating and disposing first makes a new empty file, or truncates an existing
                // one, before the text is written.
                File.Create(path).Dispose();
                File.WriteAllText(path, json);
                return true;
            }
            catch (Exception e)
            {
                // A failed write leaves no partial file behind; a failed serialise leaves the file as it was.
                if (json != null && File.Exists(path))
                {
                    File.Delete(path);
                }

                Debug.LogException(e);
            }

            return false;
        }

        public static bool Save(object data, string path, string name, string extension)
        {
            // Plain concatenation with no separator or dot inserted, so path must end in a
            // separator and extension must carry its dot, e.g. EditorSavePath + "map1" + ".edat".
            string filePath = path + name + extension;
            return Save(data, filePath);
        }

        public static T Load<T>(string path) where T : class
        {
            // A missing file returns null without logging; only a read or parse failure is logged.
            if (!File.Exists(path))
            {
                return default(T);
            }

            try
            {
                return JsonString.Deserialize<T>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return default(T);
            }
        }

        public static T Load<T>(TextAsset textAsset) where T : class
        {
            if (textAsset == null)
            {
                return default(T);
            }

            try
            {
                return JsonString.Deserialize<T>(textAsset.text);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return default(T);
            }
        }
    }
}
