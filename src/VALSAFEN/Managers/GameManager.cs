using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LogicEngine;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using VALSAFEN.UI;
using Debug = UnityEngine.Debug;

namespace VALSAFEN.Managers
{
    /// <summary>
    /// Owns the game's life cycle: the static data load, the game scenes, starting, loading and
    /// unloading a game and the way back to the main menu. While a game is loaded it drives the
    /// command and state queue once per frame.
    /// </summary>
    public class GameManager
    {
        public string CampaignScene => "CampaignScene";
        public string MapScene => "MapScene";
        public string EncounterScene => "EncounterScene";
        public string EditorScene => "EditorScene";
        public string MainMenuScene => "MainMenuScene";

        /// <summary>
        /// The static data (Dictionary, GameData, CONST) is read from this folder.
        /// </summary>
        public string StaticDataPath => Application.streamingAssetsPath + "/Data/";

        public BuildSettings BuildSettings { get; private set; }

        /// <summary>
        /// Static data loaded.
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// True between OnGameDataLoaded and OnGameDataUnloaded, whoever raises them.
        /// </summary>
        public bool IsGameLoaded { get; private set; }

        /// <summary>
        /// Subscriptions made by views for the current game; disposed when the game unloads.
        /// </summary>
        public CompositeDisposable CompositeDisposable { get; private set; } = new CompositeDisposable();

        private List<string> _pendingScenes = new List<string>();
        private Action _onScenesLoaded;

        public GameManager()
        {
            BuildSettings = Resources.Load<BuildSettings>("Data/BuildSettings");
            // The cheat manager and its console come with development builds.
            if (BuildSettings != null)
                BuildSettings.LoadCheatManager = BuildSettings.Debug;

            GM.EventManager.OnGameDataLoaded += () => IsGameLoaded = true;
            GM.EventManager.OnGameDataUnloaded += () => IsGameLoaded = false;
            GM.EventManager.OnUpdate += OnUpdate;
        }

        /// <summary>
        /// Loads the static data once; later calls return at once. ProxyDSP.LoadStatic reads the
        /// three data files and runs InitValues and AfterInitValues, which must not run twice.
        /// </summary>
        public void Init()
        {
            if (IsLoaded)
                return;

            var watch = Stopwatch.StartNew();
            ProxyDSP.LoadStatic(StaticDataPath);
            IsLoaded = true;
            watch.Stop();
            Debug.Log("Static data loaded - " + (watch.ElapsedMilliseconds / 1000f) + "s");

            GM.EventManager.OnStaticDataLoaded?.Invoke();
        }

        /// <summary>
        /// States queued from callbacks (a move that arrives after a delay, a battle started from a
        /// form, a notice that unpauses) wait for the next Execute; this gives them one every frame.
        /// </summary>
        private void OnUpdate()
        {
            if (IsGameLoaded && SM.GameLogic != null)
            {
                SM.GameLogic.Execute();
            }
        }

        /// <summary>
        /// Each scene has a root object named like the scene; null when the scene is not loaded.
        /// </summary>
        public GameObject GetRootObject(string sceneName)
        {
            foreach (Scene scene in Utilities.GetLoadedScenes())
            {
                if (scene.name == sceneName)
                {
                    return scene.GetRootGameObjects().FirstOrDefault(o => o.name == sceneName);
                }
            }

            return null;
        }

        /// <summary>
        /// The campaign scene replaces whatever is loaded (menu, loading screen, editor); the map
        /// and encounter scenes are added to it. onLoaded runs once all three are in.
        /// </summary>
        public void LoadGameScenes(Action onLoaded)
        {
            _onScenesLoaded = onLoaded;
            _pendingScenes = new List<string> { CampaignScene, MapScene, EncounterScene };
            SceneManager.sceneLoaded += OnGameSceneLoaded;

            SceneManager.LoadScene(CampaignScene, LoadSceneMode.Single);
            SceneManager.LoadScene(MapScene, LoadSceneMode.Additive);
            SceneManager.LoadScene(EncounterScene, LoadSceneMode.Additive);
        }

        private void OnGameSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            _pendingScenes.Remove(scene.name);
            if (_pendingScenes.Count > 0)
                return;

            SceneManager.sceneLoaded -= OnGameSceneLoaded;
            var onLoaded = _onScenesLoaded;
            _onScenesLoaded = null;
            onLoaded?.Invoke();
        }

        /// <summary>
        /// Every new Game replaces SM.GameLogic, so the game is announced only after it is built.
        /// </summary>
        public void CreateNewGame(NewGameData newGameData)
        {
            GM.UIManager.HideAllForms();
            LoadGameScenes(() =>
            {
                MainLogic.NewGame(newGameData);
                GM.EventManager.OnGameDataLoaded?.Invoke();
                GM.EventManager.OnNewGameCreated?.Invoke();
            });
        }

        /// <summary>
        /// Called when a save has been unpacked into SM.Game. A loaded map is announced as well,
        /// since it was not generated in this session.
        /// </summary>
        public void GameLoaded()
        {
            GM.EventManager.OnGameDataLoaded?.Invoke();

            if (SM.Game?.Map != null)
            {
                GM.EventManager.OnMapDataLoaded?.Invoke(SM.Game.Map);
            }

            GM.UIManager.SetLoading(false);
        }

        /// <summary>
        /// Drops the current game: the map first, then the game data, then the game itself.
        /// </summary>
        public void UnloadGame()
        {
            if (IsGameLoaded)
            {
                if (SM.Game?.Map != null)
                {
                    MainLogic.UnloadMap();
                }

                GM.EventManager.OnGameDataUnloaded?.Invoke();
            }

            CompositeDisposable.Dispose();
            CompositeDisposable = new CompositeDisposable();
            SM.Clear();
            // A map editor opened next reads MapUtils' coordinates from MapLogic.Map.
            MapLogic.Map = null;
        }

        /// <summary>
        /// The menu scene replaces the game or editor scenes; the menu form is on the persistent
        /// canvas.
        /// </summary>
        public void ShowMainMenu()
        {
            UnloadGame();
            SceneManager.LoadScene(MainMenuScene, LoadSceneMode.Single);

            GM.UIManager.HideAllForms();
            GM.UIManager.SetLoading(false);
            GM.UIManager.CreateForm<UIMainMenuForm>().Show();
        }

        public void LoadMapEditor()
        {
            UnloadGame();
            GM.UIManager.HideAllForms();
            SceneManager.LoadScene(EditorScene, LoadSceneMode.Single);
        }

        /// <summary>
        /// Debug summary of a map: size, content counts and the locations by type.
        /// </summary>
        public void MapStats(HexMap map)
        {
            if (map == null)
            {
                Debug.Log("Map stats: no map");
                return;
            }

            var text = new System.Text.StringBuilder();
            text.AppendLine($"Map stats: {map.EditorObjectName} (ID {map.ID}), size {map.SizeX}x{map.SizeY}");
            text.AppendLine($"Coords: {map.Coords.Count}, biomes: {map.Biomes.Count}, areas: {map.Areas.Count}, triggers: {map.Triggers.Count}");
            text.AppendLine($"Player parties: {map.PlayerParties.Count}, AI parties: {map.AIParties.Count}, locations: {map.Locations.Count}");
            foreach (var group in map.Locations.GroupBy(location => location.Type?.EditorObjectName ?? "none").OrderByDescending(g => g.Count()))
            {
                text.AppendLine($"  {group.Key}: {group.Count()}");
            }

            Debug.Log(text.ToString());
        }
    }
}
