using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cards;
using LogicEngine;
using UnityEngine;
using VALSAFEN;
using VALSAFEN.UI;
using Xunit;
using Player = UnityEngine.StandIn.Player;
using static GameTests.GameBoot;

namespace GameTests
{
    /// <summary>The menus' features (settings, language, autosave, pause, encyclopedia, bug report, DLC, mods, hotkeys).</summary>
    public class MenuTests
    {
        static UserConfigData ReadConfigFile()
        {
            var text = File.ReadAllText(Application.persistentDataPath + "/UserConfig.cfg");
            return (UserConfigData)JsonString.Deserialize(typeof(UserConfigData), text);
        }

        /// <summary>The map screen's pause button.</summary>
        static void OpenPause() => Click(GM.UIManager.GetForm<UIGameCoreForm>(), "PauseButton");

        /// <summary>The main menu's Settings button: the settings form.</summary>
        static UISettingsForm OpenSettings()
        {
            if (GM.IsGameActive())
                ShellTests.BackToMainMenu();
            Click(GM.UIManager.GetForm<UIMainMenuForm>().SettingsButton);
            var form = GM.UIManager.GetForm<UISettingsForm>();
            Assert.True(form != null && form.Visible);
            return form;
        }

        /// <summary>
        /// The settings form opens on the config's values (the volume sliders run 0..100 for the config's
        /// 0..1); its controls reach the user config, the volumes the audio too, and Apply keeps it in UserConfig.cfg.
        /// </summary>
        [Fact]
        public void SettingsAreAppliedAndKeptInUserConfig()
        {
            GameBoot.Ensure();
            var data = GM.UserConfigManager.Config.Data;
            var before = new { data.MusicVolume, data.SfxVolume, data.FontSizeCoef, data.Resolution, data.Fullscreen, data.VSync };
            bool notificationsHidden = GM.UserConfigManager.GetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION");
            var audio = GM.AudioManager.AudioController;
            Assert.Equal(before.MusicVolume, audio.MusicVolume, 3);

            var form = OpenSettings();
            try
            {
                Assert.Contains(form, GM.UIManager.ActiveForms);
                // Opening changes nothing.
                Assert.Equal(before.MusicVolume, data.MusicVolume, 3);
                Assert.Equal(before.SfxVolume, data.SfxVolume, 3);
                Assert.Equal(before.MusicVolume * 100, form.musicSlider.value, 3);
                form.musicSlider.value = 30;
                form.sfxSlider.value = 70;
                form.FontSizeSlider.value = 2;
                form.vsyncToggle.isOn = !before.VSync;
                form.windowedScreenToggle.isOn = before.Fullscreen;
                int hd = form.ScreenResDropdown.options.FindIndex(option => option.text == "1280 x 720");
                Assert.True(hd >= 0);
                form.ScreenResDropdown.value = hd;
                form.NotificationsToggle.isOn = notificationsHidden;

                Assert.Equal(0.3f, data.MusicVolume, 3);
                Assert.Equal(0.7f, data.SfxVolume, 3);
                Assert.Equal(0.3f, audio.MusicVolume, 3);
                Assert.Equal(0.7f, audio.SoundVolume, 3);
                Assert.Equal("30", form.musicVolText.text);
                Assert.Equal(2, data.FontSizeCoef);
                Assert.Equal(!before.VSync ? 1 : 0, QualitySettings.vSyncCount);
                Assert.Equal(!before.Fullscreen, Screen.fullScreen);
                Assert.Equal(1280, Screen.width);
                Assert.Equal(new Vector2Int(1280, 720), data.Resolution);
                // The notifications flag is written at once.
                Assert.Equal(!notificationsHidden, ReadConfigFile().CustomFlags["DO_NOT_SHOW_CONSUMTION_CONFIRMATION"]);

                Click(form.ApplyButton);
                Assert.DoesNotContain(form, GM.UIManager.ActiveForms);

                var saved = ReadConfigFile();
                Assert.Equal(0.3f, saved.MusicVolume, 3);
                Assert.Equal(0.7f, saved.SfxVolume, 3);
                Assert.Equal(2, saved.FontSizeCoef);
                Assert.Equal(!before.VSync, saved.VSync);
                Assert.Equal(!before.Fullscreen, saved.Fullscreen);
                Assert.Equal(new Vector2Int(1280, 720), saved.Resolution);
            }
            finally
            {
                if (form != null)
                    form.Hide();
                GM.UserConfigManager.SetMusicVolume(before.MusicVolume);
                GM.UserConfigManager.SetSfxVolume(before.SfxVolume);
                GM.UserConfigManager.SetFontSize(before.FontSizeCoef);
                data.VSync = before.VSync;
                data.Fullscreen = before.Fullscreen;
                GM.UserConfigManager.SetResolution(before.Resolution);
                GM.UserConfigManager.SetFlag("DO_NOT_SHOW_CONSUMTION_CONFIRMATION", notificationsHidden);
                GM.UserConfigManager.SaveConfig();
            }
        }

        /// <summary>
        /// The settings form's language select lists the shipped languages; French picked there is kept in
        /// the config and shows its texts, a text French.lang lacks comes from the English fallback, and
        /// English picked again brings the English texts back.
        /// </summary>
        [Fact]
        public void LanguageChangeKeepsEnglishAsTheFallback()
        {
            GameBoot.Ensure();
            var localization = GM.LocalizationManager;
            Assert.Equal(SystemLanguage.English, localization.CurrentLanguage);
            var english = localization.LangDB.GetData(SystemLanguage.English);
            var french = localization.LangDB.GetData(SystemLanguage.French);
            const long portal = 536454711009949875, treasure = 511996147194739637;
            var changed = new List<SystemLanguage>();
            System.Action<SystemLanguage> onChanged = changed.Add;
            localization.OnLangChanged += onChanged;
            UISettingsForm form = null;
            try
            {
                form = OpenSettings();
                var dropdown = form.GetComponentInChildren<UILangSelect>().Dropdown;
                Assert.Equal(new[] { "English", "French" }, dropdown.options.Select(option => option.text));
                Assert.Equal(localization.LangDB.Languages.IndexOf(english), dropdown.value);

                dropdown.value = localization.LangDB.Languages.IndexOf(french);
                Assert.Equal(SystemLanguage.French, localization.CurrentLanguage);
                Assert.Equal(SystemLanguage.French, ReadConfigFile().Language);
                Assert.Equal("Portail", LocalizationManager.GetTagValue(portal));
                Assert.Equal("Win the treasure.", LocalizationManager.GetTagValue(treasure));
                Assert.EndsWith("English.lang", TagValues.CurrDefFile);

                dropdown.value = localization.LangDB.Languages.IndexOf(english);
                Assert.Equal(new[] { SystemLanguage.French, SystemLanguage.English }, changed.Distinct());
                Assert.Equal(SystemLanguage.English, ReadConfigFile().Language);
                Assert.Equal("Portal", LocalizationManager.GetTagValue(portal));
            }
            finally
            {
                form?.Hide();
                localization.OnLangChanged -= onChanged;
                if (localization.CurrentLanguage != SystemLanguage.English)
                    localization.SetLanguage(SystemLanguage.English);
            }
        }

        /// <summary>The settings form's autosave dropdown stores the chosen interval in the config file.</summary>
        [Fact]
        public void AutosaveIntervalIsStored()
        {
            GameBoot.Ensure();
            int before = GM.SaveLoadManager.AutoSaveInterval;
            var form = OpenSettings();
            try
            {
                var dropdown = form.GetComponentInChildren<UIAutosaveSelect>().Dropdown;
                // Options: never, 5, 10, 15, 20, 30 minutes; the stored interval is shown.
                Assert.Equal(6, dropdown.options.Count);
                Assert.Equal(new List<int> { 0, 5, 10, 15, 20, 30 }.IndexOf(before), dropdown.value);
                dropdown.value = before == 15 ? 4 : 3;
                int expected = before == 15 ? 20 : 15;
                Assert.Equal(expected, GM.SaveLoadManager.AutoSaveInterval);
                Assert.Equal(expected, ReadConfigFile().AutoSaveInterval);
            }
            finally
            {
                form.Hide();
                GM.SaveLoadManager.SetAutosaveInterval(before);
            }
        }

        /// <summary>The map screen's pause button opens the pause menu over a running game, and its Exit brings back the main menu.</summary>
        [Fact]
        public void PauseMenuExitsToTheMainMenu()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            OpenPause();
            var pause = GM.UIManager.GetForm<UIPauseForm>();
            Assert.NotNull(pause);
            Assert.True(pause.Visible);
            Assert.Same(pause, GM.UIManager.ActiveForms.Last());

            // Continue closes it.
            Click(pause.ContinueButton);
            Assert.Null(GM.UIManager.GetForm<UIPauseForm>());
            Assert.True(GM.IsGameActive());

            OpenPause();
            pause = GM.UIManager.GetForm<UIPauseForm>();
            Click(pause.ExitButton);
            Player.Frame();
            Assert.Null(SM.Game);
            Assert.False(GM.IsGameActive());
            Assert.Null(GM.UIManager.GetForm<UIPauseForm>());
            Assert.True(GM.UIManager.GetForm<UIMainMenuForm>().Visible);
        }

        /// <summary>
        /// On the map of a new game the discovery notices play the cards found (an effect on each found
        /// place's hex) and show the count of unseen entries; their button, as the main menu's Wiki, opens the
        /// discovery book, with the default cards discovered. A card view clicked opens that card with its name and description; a category
        /// of the book's list leads back to the contents, where a conversation card shows the Spire's answer.
        /// </summary>
        [Fact]
        public void EncyclopediaOpensWithItsCards()
        {
            GameBoot.Ensure();
            if (GM.IsGameActive())
                ShellTests.BackToMainMenu();
            // The terminal's ClearDiscovery leaves the default cards only, so the new map's finds are new.
            CommandTerminal.Terminal.Shell.RunCommand("ClearDiscovery");
            ShellTests.StartNewGame();
            UIDiscoveryForm form = null;
            try
            {
                var notices = UIDiscoveryController.instance;
                // Two steps towards the nearest creatures, whose hex the party then sees: their card plays on the map.
                var map = SM.Game.Map;
                var party = map.PlayerParties.Single();
                var creatures = map.AIParties.OfType<CreatureParty>().OrderBy(p => HexCoord.Distance(p.Coord, party.Coord)).First();
                for (int step = 0; step < 2; step++)
                {
                    var next = party.Coord.Neighbors().Where(c => map.IsAccessible(c) && map.GetCoordData(c).Party == null && map.GetCoordData(c).Location == null)
                        .OrderBy(c => HexCoord.Distance(c, creatures.Coord)).First();
                    GM.EventManager.OnMapCoordLeftClick(party.Coord);
                    GM.EventManager.OnMapCoordLeftClick(next);
                    Assert.True(Player.RunUntil(() => party.Coord == next && Idle(), 300));
                }
                Assert.True(Player.RunUntil(() => Object.FindObjectsOfType<Transform>().Any(t => t.name.StartsWith("Map_Discovery_FX")), 300));
                Assert.True(notices.NotificationButton.gameObject.activeInHierarchy);
                Assert.NotNull(GM.DiscoveryManager.GetDiscoveryCard(creatures.Members.OfType<Creature>().First().Type));
                int unseen = GM.DiscoveryManager.GetUnseenEntriesCount();
                Assert.True(unseen > 0);
                Assert.Equal(unseen.ToString(), notices.NotificationCount.TextMeshProUGUI.text);
                Click(notices.NotificationButton);
                form = GM.UIManager.GetForm<UIDiscoveryForm>();
                Assert.True(form != null && form.Visible);
                Assert.Contains(form, GM.UIManager.ActiveForms);
                Assert.True(GM.DiscoveryManager.GetDiscoveryCard(GameData.Items_Obj.RawMeat).Discovered);
                Assert.True(File.Exists(Application.persistentDataPath + "/Discovery/Discovery.data"));

                Player.Frame();
                var categories = form.DiscoveryCategoriesController;
                Assert.NotEmpty(categories.DiscoveryCategoryContent.ViewsList);
                var cardViews = categories.DiscoveryCategoryExpanded.ViewsList
                    .SelectMany(view => ((UIDiscoveryCategoryView)view).DiscoveryCardGroup.ViewsList).ToList();
                var mushroom = GM.DiscoveryManager.GetDiscoveryCard(GameData.Items_Obj.DemonMushroom);
                Click(cardViews.First(view => view.Data == mushroom));
                Assert.Same(mushroom, form.DiscoveryCardView.Data);
                Assert.False(form.ContentPanel.activeSelf);
                Assert.Equal("Demon mushroom", form.DiscoveryCardView.Name.TextMeshProUGUI.text);
                Assert.Equal("A mushroom of the dark places, prized by alchemists.", form.DiscoveryCardView.Description.TextMeshProUGUI.text);
                // Back to the book's contents by its category list: a conversation card clicked shows the Spire's answer.
                Click(categories.DiscoveryCategoryContent.ViewsList.First());
                Assert.True(form.ContentPanel.activeSelf);
                Click(cardViews.First(view => view.Data is SpireConversationDiscoveryCard));
                var answer = form.DiscoveryCardView.SpireConversationDiscoveryCardView.Description;
                Assert.True(answer.gameObject.activeInHierarchy);
                Assert.Equal("The voice of the Spire, and its memory.", answer.TextMeshProUGUI.text);
                form.Hide();
                // The main menu's Wiki opens the book too.
                ShellTests.BackToMainMenu();
                Click(GM.UIManager.GetForm<UIMainMenuForm>().WikiButton);
                form = GM.UIManager.GetForm<UIDiscoveryForm>();
                Assert.True(form.Visible);
            }
            finally
            {
                form?.Hide();
                if (GM.IsGameActive())
                    ShellTests.BackToMainMenu();
            }
        }

        /// <summary>
        /// A logged error opens the bug report, and so does the pause menu's bug report button; the
        /// report's Submit closes it. Hotkeys are off while it is open.
        /// </summary>
        [Fact]
        public void BugReportOpensOnAnErrorAndFromThePauseMenu()
        {
            GameBoot.Ensure();
            if (GM.IsGameActive())
                ShellTests.BackToMainMenu();
            Debug.LogError("menu test error");
            var report = GM.UIManager.GetForm<UIBugReportForm>();
            Assert.True(report != null && report.Visible);
            Assert.False(GM.HotkeyManager.Active);
            report.Hide();
            Assert.True(GM.HotkeyManager.Active);

            ShellTests.StartNewGame();
            OpenPause();
            Click(GM.UIManager.GetForm<UIPauseForm>(), "BugReportButton");
            Assert.Null(GM.UIManager.GetForm<UIPauseForm>());
            report = GM.UIManager.GetForm<UIBugReportForm>();
            Assert.True(report != null && report.Visible);
            Assert.False(GM.HotkeyManager.Active);

            Click(report, "SubmitButton");
            Assert.Null(GM.UIManager.GetForm<UIBugReportForm>());
            Assert.True(GM.HotkeyManager.Active);

            ShellTests.BackToMainMenu();
        }

        /// <summary>The settings form's switch of one content of the supporter DLC.</summary>
        static UnityEngine.UI.ExtensionsToggle DlcSwitch(UISettingsForm form, string content) =>
            form.GetComponentsInChildren<DLCActivationControls>().Single(control => control.Content == content).Toggle;

        /// <summary>
        /// With no Steam client no DLC is owned, and the settings form's DLC switches show off. A DLC the
        /// test marks owned shows on; its item switch turned off and on again is kept in the config, and a new
        /// game gets the DLC's items.
        /// </summary>
        [Fact]
        public void DlcContentAppliesOnlyWhenOwned()
        {
            GameBoot.Ensure();
            int dlc = SteamManager.DLC_Support_Developer;
            string items = DLC_Support_Developer_Content.Items;
            Assert.False(GM.SteamManager.HasDLC(dlc));
            var form = OpenSettings();
            Assert.False(DlcSwitch(form, items).IsOn);
            Assert.False(GM.SteamManager.GetActiveDLC_Content(dlc, items));
            form.Hide();

            Steamworks.SteamApps.SetOwnedForTest((uint)dlc);
            try
            {
                Assert.True(GM.SteamManager.HasDLC(dlc));
                form = OpenSettings();
                var toggle = DlcSwitch(form, items);
                Assert.True(toggle.IsOn);
                // The switch turns the content off, and back on.
                toggle.IsOn = false;
                Assert.False(GM.SteamManager.GetActiveDLC_Content(dlc, items));
                Assert.False(ReadConfigFile().CustomFlags["DLC" + dlc + "_" + items]);
                toggle.IsOn = true;
                Assert.True(GM.SteamManager.GetActiveDLC_Content(dlc, items));
                Click(form.ApplyButton);

                ShellTests.StartNewGame();
                var inventory = SM.Game.PlayerParty.Inventory.Items.Select(item => item.ItemType).ToList();
                Assert.Contains(GameData.Items_Obj.DeckOfCards, inventory);
                Assert.Contains(GameData.Items_Obj.Glasses, inventory);
                ShellTests.BackToMainMenu();
            }
            finally
            {
                Steamworks.SteamApps.ResetForTest();
            }
            Assert.False(GM.SteamManager.GetActiveDLC_Content(dlc, items));
        }

        /// <summary>The .mod files under the mods folder load; the sample mod adds its texts.</summary>
        [Fact]
        public void ModsAreLoaded()
        {
            GameBoot.Ensure();
            const long sampleTag = 7199999999999999999;
            TagValues.Values.Remove(sampleTag);
            var log = new List<string>();
            Application.LogCallback record = (text, trace, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                new ModsManager();
            }
            finally
            {
                Application.logMessageReceived -= record;
            }
            Assert.Contains("MOD LOADED: Sample.mod", log);
            Assert.Equal("The sample mod is loaded.", TagValues.GetValue(sampleTag));
        }

        /// <summary>After a switch to French and back to English the sample mod's text is there again.</summary>
        [Fact]
        public void ModTextsComeBackAfterALanguageChange()
        {
            GameBoot.Ensure();
            const long sampleTag = 7199999999999999999;
            var localization = GM.LocalizationManager;
            try
            {
                localization.SetLanguage(SystemLanguage.French);
                localization.SetLanguage(SystemLanguage.English);
                Assert.Equal(SystemLanguage.English, localization.CurrentLanguage);
                Assert.Equal("The sample mod is loaded.", TagValues.GetValue(sampleTag));
            }
            finally
            {
                if (localization.CurrentLanguage != SystemLanguage.English)
                    localization.SetLanguage(SystemLanguage.English);
            }
        }

        /// <summary>InputManager's key events drive the hotkeys: Esc hides the top form (the pause menu), F5 quick-saves, Space ends the turn.</summary>
        [Fact]
        public void HotkeysReactToKeyPresses()
        {
            GameBoot.Ensure();
            ShellTests.StartNewGame();
            try
            {
                Assert.True(GM.HotkeyManager.Active);
                OpenPause();
                Assert.NotNull(GM.UIManager.GetForm<UIPauseForm>());
                GM.InputManager.OnKeyPress?.Invoke(KeyCode.Escape);
                Assert.Null(GM.UIManager.GetForm<UIPauseForm>());

                bool saved = false;
                System.Action onSaved = () => saved = true;
                GM.EventManager.OnGameSaveComplete += onSaved;
                GM.InputManager.OnKeyPress?.Invoke(KeyCode.F5);
                Assert.True(Player.RunUntil(() => saved, 600));
                GM.EventManager.OnGameSaveComplete -= onSaved;
                Assert.True(File.Exists(GM.SaveLoadManager.savePath + "QuickSave.dat"));

                var executed = new List<ICommand>();
                System.Action<ICommand> onCommand = executed.Add;
                GameLogic.OnCommandExecute += onCommand;
                GM.InputManager.OnKeyPress?.Invoke(KeyCode.Space);
                Player.RunFrames(5);
                GameLogic.OnCommandExecute -= onCommand;
                Assert.Contains(executed, command => command is EndPlayerTurnCommand);
            }
            finally
            {
                ShellTests.BackToMainMenu();
            }
        }
    }
}
