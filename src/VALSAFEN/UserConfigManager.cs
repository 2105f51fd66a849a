/*
 * Owns the runtime UserConfig: on first access it loads the asset from Resources at
 * Data/UserConfig, then reads the file's contents into it. Each setter changes Config.Data and
 * raises the matching event. Graphics changes are applied immediately, while language, flag,
 * tutorial and achievement changes also save the file. The volume, resolution, fullscreen and
 * VSync setters do not save, so SaveConfig must be called to keep them.
 */
using Unity.Profiling;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Diagnostics;
using Sirenix.OdinInspector;
using TMPro;
using Debug = UnityEngine.Debug;

namespace VALSAFEN
{
    public class UserConfigManager
    {
        private UserConfig _config = null;
        public UserConfig Config
        {
            get
            {
                // A failed load leaves _config null, so every later access tries Resources again.
                if (_config == null)
                {
                    LoadConfig();
                }

                return _config;
            }
            set => _config = value;
        }
        
        public float FontCoefConst = 0.05f;
        
        public Action OnLoad;
        public Action OnSave;
        public Action OnVolumeChange;
        public Action OnResolutionChange;
        public Action OnVSyncChange;

        [RuntimeInitializeOnLoadMethod]
        public void Init()
        {
            LoadConfig();
            ApplyGraphicsSettings();
            ApplyFontSize();
        }

        void ApplyFontSize()
        {
            SetFontSize(Config.Data.FontSizeCoef);
        }

        void LoadConfig()
        {
            var watch = new Stopwatch();
            watch.Start();
            _config = Resources.Load<UserConfig>("Data/UserConfig");
            // LoadFromFile runs only when the asset was found, but OnLoad fires either way.
            _config?.LoadFromFile();
            watch.Stop();
            // The elapsed time is logged in seconds.
            Debug.Log("Config loaded - " + (watch.ElapsedMilliseconds / 1000f) + "s");
            
            OnLoad?.Invoke();
        }

        public void SaveConfig()
        {
            Config?.SaveToFile();
            OnSave?.Invoke();
        }

        public void SetMusicVolume(float val)
        {
            Config.Data.MusicVolume = val;
            OnVolumeChange?.Invoke();
        }

        public void SetSfxVolume(float val)
        {
            Config.Data.SfxVolume = val;
            OnVolumeChange?.Invoke();
        }

        public void SetResolution(Vector2Int res)
        {
            Config.Data.Resolution = res;
            ApplyGraphicsSettings();
            OnResolutionChange?.Invoke();
        }

        public void SetFullscreen(bool val)
        {
            Config.Data.Fullscreen = val;

            ApplyGraphicsSettings();
            OnResolutionChange?.Invoke();
        }

        public void ApplyGraphicsSettings()
        {
            // 1 waits for every vertical blank; 0 turns VSync off.
            QualitySettings.vSyncCount = Config.Data.VSync ? 1 : 0;
            Screen.fullScreen = Config.Data.Fullscreen;
            // Fullscreen uses the borderless FullScreenWindow mode rather than exclusive
            // fullscreen.
            if (Config.Data.Fullscreen)
            {
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            }
            else
            {
                Screen.fullScreenMode = FullScreenMode.Windowed;
            }
            // Requests the stored resolution in the same fullscreen state.
            Screen.SetResolution(Config.Data.Resolution.x, Config.Data.Resolution.y, Config.Data.Fullscreen);
        }

        public void SetVSync(bool val)
        {
            Config.Data.VSync = val;
            ApplyGraphicsSettings();
            OnVSyncChange?.Invoke();
        }

        public void SetLanguage(SystemLanguage language)
        {
            Config.Data.Language = language;
            // Saves at once but applies nothing else here.
            SaveConfig();
        }

        public void SetFontSize(int val)
        {
            Config.Data.FontSizeCoef = val;
            // With the default FontCoefConst each step adds 5%, so val 2 gives 1.1 and val -4
            // gives 0.8. This scale is then set on every font asset in Config.FontAssets.
            float fontScale = 1f + val * FontCoefConst;

            foreach (var fontAsset in Config.FontAssets)
            {
                fontAsset.fontInfo.Scale = fontScale;
            }

            // Only canvases under the active scene's roots are touched; other loaded scenes are
            // skipped.
            var scene = SceneManager.GetActiveScene();
            var roots = scene.GetRootGameObjects();
            foreach (var root in roots)
            {
                var canvasList = root.GetComponentsInChildren<Canvas>();
                foreach (var canvas in canvasList)
                {
                    // Every such canvas ends with pixelPerfect false, whatever it was before.
                    canvas.pixelPerfect = true;
                    canvas.pixelPerfect = false;
                }
            }
        }

        public bool GetFlag(string flagKey)
        {
            return Config.Data.GetFlag(flagKey);
        }

        public void SetFlag(string flagKey, bool val)
        {
            Config.Data.SetFlag(flagKey, val);
            SaveConfig();
        }

        public void SetTutorial(TutorialData completedTutorials)
        {
            Config.Data.Tutorial = completedTutorials;
            SaveConfig();
        }

        public void SetAchievements(AchievementData completedAchievements)
        {
            Config.Data.Achievements = completedAchievements;
            SaveConfig();
        }

        public TutorialData GetTutorialFlags()
        {
            return Config.Data.Tutorial;
        }

        public AchievementData GetAchievements()
        {
            return Config.Data.Achievements;
        }

        public bool HasFlag(string flagKey)
        {
            return Config.Data.HasFlag(flagKey);
        }
    }
}
