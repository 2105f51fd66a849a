/*
 * Finds every .mod file in the mods folder and its subfolders and hands each path to
 * GameData.LoadMod. It logs each mod that loads. An exception from a single mod is logged as a
 * warning, and the rest still load.
 */
using System;
using System.IO;
using LogicEngine;
using VALSAFEN;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.TextCore;

namespace VALSAFEN
{
    /// <summary>
    /// Loads every .mod file under Resources/Mods when it is built, and again after each language
    /// load.
    /// </summary>
    public class ModsManager
    {
        #region EngineMethods
        /// <summary>
        /// In Unity, Application.dataPath is the Assets folder in the editor and the player's data
        /// folder in a build, so the mods folder sits under one of those.
        /// </summary>
        private readonly string modsFolder = Application.dataPath + "/Resources/Mods/";
        public ModsManager()
        {
            LoadMods();
            // A language load clears every text, the mods' texts among them.
            GM.LocalizationManager.OnLangChanged += language => LoadMods();
        }
        #endregion

        #region Public

        public void LoadMods()
        {
            // A missing folder means there are no mods, so the method returns without logging.
            if (!Directory.Exists(modsFolder))
            {
                return;
            }
            DirectoryInfo dirInfo = new DirectoryInfo(modsFolder);
            DirectoryInfo[] dirInfos = dirInfo.GetDirectories();

            foreach (var path in Directory.GetFiles(modsFolder, "*.mod", SearchOption.AllDirectories))
            {
                // Windows backslashes are turned into forward slashes before the path is logged
                // and loaded.
                var rightPath = path.Replace("\\", "/");
                var fileName = Path.GetFileName(rightPath);
                LoadMod(rightPath);
            }
        }

        #endregion

        #region Private

        private void LoadMod(string path)
        {
            // GetFiles has just listed this path, so this check only fails if the file goes away
            // between listing and loading.
            if (!File.Exists(path))
            {
                Debug.LogError($"No files exist for this Mod");
                return;
            }
            
            // The exception is caught per file, so one failing mod does not stop the foreach in
            // LoadMods.
            try
            {
                GameData.LoadMod(path);
                Debug.Log($"MOD LOADED: {Path.GetFileName(path)}");
            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
            }
        }

        #endregion
    }
}
