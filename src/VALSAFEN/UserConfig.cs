/*
 * Loads and saves the user's settings as JSON in Application.persistentDataPath, in a file named
 * FileName plus '.cfg'. A missing or empty file yields default UserConfigData, which is written
 * out at once so the file exists afterwards. Otherwise the file's contents replace Data
 * completely.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using TMPro;

namespace VALSAFEN
{
    public class UserConfig : SerializedScriptableObject
    {
        public UserConfigData Data;
        public string FileName = "UserConfig";
        public List<TMP_FontAsset> FontAssets;

        FileStream fileStream;
        /// <summary>
        /// With the default FileName this is &lt;persistentDataPath&gt;/UserConfig.cfg.
        /// </summary>
        string _filePath => Application.persistentDataPath + "/" + FileName + ".cfg";

        public void LoadFromFile()
        {
            if (Data == null)
            {
                Data = new UserConfigData();
            }
            
            if (!File.Exists(_filePath))
            {
                Data = new UserConfigData();
                SaveToFile();
                return;
            }
            
            var textFile = File.ReadAllText(_filePath);
            if (textFile.IsNullOrEmpty())
            {
                Data = new UserConfigData();
                SaveToFile();
                return;
            }

            Data = (UserConfigData) JsonString.Deserialize(typeof(UserConfigData), textFile);
        }

        public void SaveToFile()
        {
            // Null Data is replaced by defaults, so there is always something to serialize.
            if (Data == null)
            {
                Data = new UserConfigData();
            }
            
            var json = JsonString.Serialize(typeof(UserConfigData), Data, true);
            File.WriteAllText(_filePath, json);
        }
    }
}
