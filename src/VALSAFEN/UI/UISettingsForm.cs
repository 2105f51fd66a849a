/*
 * Builds the settings screen from the stored user config and the current screen state: volume and
 * font sliders, windowed and vsync toggles, a notifications toggle and a resolution dropdown. Each
 * control change is passed straight to the config manager. ApplyChanges saves the config, applies
 * the graphics settings and closes the form. Init sets each control's starting value before adding
 * its listener. As a result, the starting values do not trigger font or resolution changes, and
 * only the explicit UpdateVol call writes volumes back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Serialization;


namespace VALSAFEN.UI
{
    public class UISettingsForm : UIForm
    {
        public Slider musicSlider;
        public TextMeshProUGUI musicVolText;

        public Slider sfxSlider;
        public TextMeshProUGUI sfxVolText;
        
        public Slider FontSizeSlider;
        public TextMeshProUGUI FontSizeValText;
       /// <summary>
       /// The font slider runs from -Steps to +Steps, so the default 3 gives seven whole sizes.
       /// </summary>
       public int Steps = 3;
        
        public TMP_Dropdown ScreenResDropdown;
        
        public List<ResolutionItem> resolutions = new List<ResolutionItem>();
        public List<ResolutionItem> availableResolutions = new List<ResolutionItem>();
        
        [FormerlySerializedAs("fullScreenToggle")] 
        public Toggle windowedScreenToggle;
        
        public Toggle vsyncToggle;
        public Toggle NotificationsToggle;

        public Button ApplyButton;
        
        public int selectedRes;

        public override void Init()
        {
            base.Init();
            
            // The last entry of Screen.resolutions is taken as the largest mode. Preset sizes
            // bigger in either dimension are left out, so with 1920x1080, a 2560x1440 preset is
            // dropped and 1280x720 is kept.
            var largestResolution = Screen.resolutions.Last();
            foreach (var res in resolutions)
            {
                if (res.height <= largestResolution.height && res.width <= largestResolution.width)
                { 
                   availableResolutions.Add(res);
                }
            }
            
            ApplyButton.onClick.AddListener(ApplyChanges);

            // Volumes are stored as 0 to 1 and the sliders use 0 to 100.
            musicSlider.value = GM.UserConfigManager.Config.Data.MusicVolume * 100;
            sfxSlider.value = GM.UserConfigManager.Config.Data.SfxVolume * 100;

            /* Font Size settings */
            {
                // The scale is 1 plus the stored coefficient times FontCoefConst. A coefficient of
                // 2 with a constant of 0.1 gives 1.2, shown as "120%".
                float mod = 1f + GM.UserConfigManager.Config.Data.FontSizeCoef * GM.UserConfigManager.FontCoefConst;
                
                FontSizeValText.text = ((mod) * 100) + "%";
                FontSizeSlider.minValue = -Steps;
                FontSizeSlider.maxValue = Steps;
                FontSizeSlider.value = GM.UserConfigManager.Config.Data.FontSizeCoef;

                musicSlider.onValueChanged.AddListener(val => UpdateVol());
                sfxSlider.onValueChanged.AddListener(val => UpdateVol());
                FontSizeSlider.onValueChanged.AddListener(val => UpdateFontSize());
                
                UpdateVol();
            }


            windowedScreenToggle.isOn = !Screen.fullScreen;
            
            vsyncToggle.isOn = QualitySettings.vSyncCount != 0;


            windowedScreenToggle.onValueChanged.AddListener(SetFullScreen);
            vsyncToggle.onValueChanged.AddListener(SetVsync);

            // The stored flag means "do not show", so the toggle holds its inverse.
            NotificationsToggle.isOn = !GM.UserConfigManager.GetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION");
            NotificationsToggle.onValueChanged.AddListener(SetNotifications);
            
            //Populate Resolution Options
            bool currentAvailable = false;
                            
            for (int i = 0; i < availableResolutions.Count; i++)
            {
                // If several entries match the current screen size, the last match becomes the
                // selected one.
                if (Screen.width == availableResolutions[i].width && Screen.height == availableResolutions[i].height)
                {
                    selectedRes = i;
                    currentAvailable = true;
                }
            }
            
            // If the current window size is not in the list, it is added as an extra option so the
            // dropdown can still show it.
            if (!currentAvailable)
            {
                availableResolutions.Add(new ResolutionItem(Screen.width, Screen.height));
                selectedRes = availableResolutions.Count - 1;
            }
            
            foreach (var res in availableResolutions)
            {
                ScreenResDropdown.options.Add(new TMP_Dropdown.OptionData(res.Name));
            }

            ScreenResDropdown.value = selectedRes;
            ScreenResDropdown.onValueChanged.AddListener(OnScreenResSelected);
        }

        void SetNotifications(bool active)
        {
            GM.UserConfigManager.SetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION", !active);
        }

        void UpdateFontSize()
        {
            float selected = FontSizeSlider.value;

            // The cast drops any fraction, so a value of 1.7 is stored as size step 1.
            GM.UserConfigManager.SetFontSize((int)selected);

            float mod = 1f + (int)selected * GM.UserConfigManager.FontCoefConst;
            FontSizeValText.text = ((mod) * 100) + "%";
        }

        void OnScreenResSelected(int resIndex)
        {
            selectedRes = resIndex;
            SetResolution();
        }

        public void UpdateVol()
        {
            // Refreshes both labels and pushes both volumes on any slider change, so the Adjust
            // methods below all do the same work.
            musicVolText.text = Mathf.Round(musicSlider.value).ToString();
            sfxVolText.text = Mathf.Round(sfxSlider.value).ToString();
            
            GM.UserConfigManager.SetMusicVolume(musicSlider.value / 100);
            GM.UserConfigManager.SetSfxVolume(sfxSlider.value / 100);
        }

        public void AdjustMusicVol()
        {
            UpdateVol();
        }
        
        public void AdjustSFXVol()
        {
            UpdateVol();
        }
        
        public void AdjustUIVol()
        {
            UpdateVol();
        }
        
        public void SetResolution()
        {
            Vector2Int res = new Vector2Int(availableResolutions[selectedRes].width, availableResolutions[selectedRes].height);
            GM.UserConfigManager.SetResolution(res);
        }

        /// <summary>
        /// The argument is ignored. The toggle is read directly and inverted because it means
        /// windowed.
        /// </summary>
        public void SetFullScreen(bool val)
        {
            GM.UserConfigManager.SetFullscreen(!windowedScreenToggle.isOn);
        }

        public void SetVsync(bool val)
        {
            GM.UserConfigManager.SetVSync(vsyncToggle.isOn);
        }

        /// <summary>
        /// Saves the config before applying graphics settings, then closes the form.
        /// </summary>
        public void ApplyChanges()
        {
            GM.UserConfigManager.SaveConfig();
            GM.UserConfigManager.ApplyGraphicsSettings();
            Hide();
        }
    }
}
