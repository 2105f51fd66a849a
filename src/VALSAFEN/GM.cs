using LogicEngine;
using Papae.UnitySDK.Managers;
using UnityEngine;
using VALSAFEN.Managers;

namespace VALSAFEN
{
    /// <summary>
    /// Service locator: one instance of every manager, built once by Init. MapManager and
    /// SteamClient are scene objects and register themselves when they wake.
    /// </summary>
    public static class GM
    {
        public static UIManager UIManager { get; set; }
        public static AudioManager AudioManager { get; set; }
        public static GameManager GameManager { get; set; }
        public static EventManager EventManager { get; set; }
        public static global::VALSAFEN.Map.MapManager MapManager { get; set; }
        public static InputManager InputManager { get; set; }
        public static DiscoveryManager DiscoveryManager { get; set; }
        public static MapEditorManager MapEditorManager { get; set; }
        public static UserConfigManager UserConfigManager { get; set; }
        public static SteamManager SteamManager { get; set; }
        public static PortraitDataManager PortraitDataManager { get; set; }
        public static SaveLoadManager SaveLoadManager { get; set; }
        public static LocalizationManager LocalizationManager { get; set; }
        public static TutorialManager TutorialManager { get; set; }
        public static PlayerPartyManager PlayerPartyManager { get; set; }
        public static FocusManager FocusManager { get; set; }
        public static global::VALSAFEN.UI.DragNDropManager DragNDropManager { get; set; }
        public static PartyManager PartyManager { get; set; }
        public static GameLogManager GameLogManager { get; set; }
        public static AssetManager AssetManager { get; set; }
        public static global::VALSAFEN.Map.MapObjectsManager MapObjectsManager { get; set; }
        public static FOWManager FOWManager { get; set; }
        public static CommandManager CommandManager { get; set; }
        public static SteamClientController SteamClient { get; set; }
        public static HotkeyManager HotkeyManager { get; set; }
        public static LoadingManager LoadingManager { get; set; }
        public static AchievementsManager AchievementsManager { get; set; }
        public static MapTagsManager MapTagsManager { get; set; }

        private static bool _isInit;

        /// <summary>
        /// Runs before the first scene loads, so the scene objects find every manager in place;
        /// editor tools call it too. Only the first call builds anything. The order follows the
        /// constructors: most subscribe to EventManager, some to InputManager, the user config or
        /// DiscoveryManager, and MapTagsManager listens for the static data that GameManager.Init
        /// loads. The managers after that read the loaded data.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Init()
        {
            if (_isInit)
                return;
            _isInit = true;

            EventManager = new EventManager();
            UserConfigManager = new UserConfigManager();
            UserConfigManager.Init();
            LocalizationManager = new LocalizationManager();

            InputManager = new InputManager();
            UIManager = new UIManager();
            GameManager = new GameManager();

            SteamManager = new SteamManager();
            AudioManager = new AudioManager();
            AudioManager.AudioController = AudioController.Instance;
            SaveLoadManager = new SaveLoadManager();
            DiscoveryManager = new DiscoveryManager();

            TutorialManager = new TutorialManager();
            PlayerPartyManager = new PlayerPartyManager();
            PartyManager = new PartyManager();
            MapObjectsManager = new global::VALSAFEN.Map.MapObjectsManager();
            FocusManager = new FocusManager();
            DragNDropManager = new global::VALSAFEN.UI.DragNDropManager();
            CommandManager = new CommandManager();
            HotkeyManager = new HotkeyManager();
            LoadingManager = new LoadingManager();
            PortraitDataManager = new PortraitDataManager();
            MapEditorManager = new MapEditorManager();
            FOWManager = new FOWManager();
            GameLogManager = new GameLogManager();
            AchievementsManager = new AchievementsManager();

            MapTagsManager = new MapTagsManager();

            GameManager.Init();

            AssetManager = new AssetManager();
            DiscoveryManager.Init();
            new CutsceneManager();
            new GameLogicEventsManager();
            new CampaignProgressManager();
            new MapAreaManager();
            new BugReportManager();
            new ModsManager();

            if (GameManager.BuildSettings.LoadCheatManager)
            {
                new CheatManager();
            }
        }

        /// <summary>
        /// A game is active from the moment its data is announced loaded until it is unloaded.
        /// </summary>
        public static bool IsGameActive()
        {
            return GameManager != null && GameManager.IsGameLoaded && SM.Game != null;
        }

        /// <summary>
        /// The active game has a map and the map scene is the one shown.
        /// </summary>
        public static bool IsMapActive()
        {
            if (!IsGameActive() || SM.Game.Map == null)
                return false;

            var mapRoot = GameManager.GetRootObject(GameManager.MapScene);
            return mapRoot != null && mapRoot.activeSelf;
        }

        /// <summary>
        /// Called when an asynchronous data set arrives. Once the static data and the sound data
        /// are both in, the boot is over: the loading screen goes and the main menu shows.
        /// </summary>
        public static void CheckDataLoadStatus()
        {
            if (!GameManager.IsLoaded || !AudioManager.IsLoaded)
                return;

            GameManager.ShowMainMenu();
        }
    }
}
