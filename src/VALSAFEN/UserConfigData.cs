/*
 * Holds the persisted user settings, with defaults set in the constructor, along with a dictionary
 * of named boolean flags.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VALSAFEN
{
    [System.Serializable]
    public class UserConfigData
    {
        public SystemLanguage Language = SystemLanguage.English;
        public int FontSizeCoef;
        [Range(0f,1f)] public float SfxVolume;
        [Range(0f, 1f)] public float MusicVolume;
        
        public Vector2Int Resolution;
        public bool Fullscreen;
        public bool VSync;
        public int AutoSaveInterval;
        public bool SeenIntro;

        public Dictionary<string, bool> CustomFlags;
        public TutorialData Tutorial = new TutorialData();
        public AchievementData Achievements = new AchievementData();

        /// <summary>
        /// Defaults are English, font coefficient 0, both volumes at 0.5, and 1920x1080 fullscreen
        /// without VSync. AutoSaveInterval is not set here and stays 0.
        /// </summary>
        public UserConfigData()
        {
            Language = SystemLanguage.English;
            FontSizeCoef = 0;
            SfxVolume = 0.5f;
            MusicVolume = 0.5f;
            Resolution = new Vector2Int(1920, 1080);
            Fullscreen = true;
            VSync = false;
            SeenIntro = false;
            CustomFlags = new Dictionary<string, bool>();
            Tutorial = new TutorialData();
            Achievements = new AchievementData();
        }

        public bool GetFlag(string flagKey)
        {
            // A missing key reads as false; HasFlag tells a flag stored as false apart from one
            // that was never set.
            return CustomFlags.ContainsKey(flagKey) && CustomFlags[flagKey];
        }

        public void SetFlag(string flagKey, bool val)
        {
            // Adds the key on first use and overwrites its value afterwards.
            if (!CustomFlags.ContainsKey(flagKey))
            {
                CustomFlags.Add(flagKey, val);
            }
            else
            {
                CustomFlags[flagKey] = val;
            }
        }

        public bool HasFlag(string flagKey)
        {
            return CustomFlags.ContainsKey(flagKey);
        }
    }
}
