/*
 * Central hub of Action properties that UI and game code subscribe to. Init runs from the
 * constructor and forwards engine events (map load and unload, coordinate and location visibility
 * changes, Unity scene loads) into the matching properties. It also hooks OnGameDataLoaded and
 * OnGameDataUnloaded so that state callbacks from SM.GameLogic are relayed only between those two
 * raises. This class raises no other properties itself; it only stores whatever handlers are
 * assigned.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using UnityEngine.SceneManagement;

namespace VALSAFEN
{
    public class EventManager
    {
        public Action<HexCoord> OnMapCoordRightClick { get; set; }
        public Action<HexCoord> OnMapCoordLeftClick { get; set; }
        public Action<HexCoord> OnEditorCoordLeftClick { get; set; }
        public Action<HexCoord> OnEditorCoordRightClick { get; set; }
        public Action<HexCoord> OnEditorCoordEnter { get; set; }
        public Action<HexCoord> OnEditorCoordExit { get; set; }
        public Action OnNewGameCreated { get; set; }
        
        public Action OnGameDataLoaded { get; set; }
        public Action OnGameDataUnloaded { get; set; }
        public Action<HexMap> OnMapDataLoaded { get; set; }
        public Action OnMapDataUnloaded { get; set; }
        public Action OnGameSaveStart { get; set; }
        public Action OnGameSaveComplete { get; set; }
        public Action OnMapGenerateComplete { get; set; }
        public Action<long> OnPortraitCreated { get; set; }
        public Action<int> OnGameTimeChanged { get; set; }
        public Action<List<HexCoord>> OnCoordsVisibilityChanged { get; set; }
        public Action<Location> OnLocationVisibilityChanged { get; set; }
        public Action<int, int> OnSaveProgress { get; set; }
        public Action<int, int> OnLoadProgress { get; set; }

        public Action OnUpdate { get; set; }
        public Action<bool> OnApplicationPause { get; set; }
        public Action OnApplicationQuit { get; set; }
        public Action OnApplicationStart { get; set; }
        public Action<long> OnPortraitChanged { get; set; }
        public Action<Scene> OnSceneLoaded { get; set; }
        
        
        public Action<State> OnStateBeforeExecute { get; set; }
        public Action<State> OnStateStart { get; set; }
        public Action<State> OnStateSet { get; set; }

        public Action OnStaticDataLoaded { get; set; }

        /// <summary>
        /// Set at the end of Init; nothing in this class reads it.
        /// </summary>
        private bool isInit;

        public EventManager()
        {
            Init();
        }

        /// <summary>
        /// Runs from the constructor; calling it again attaches a second set of forwarders, and
        /// none are detached in this class, so each event would then reach listeners twice.
        /// </summary>
        public void Init()
        {
            // Each lambda reads the property when the event fires, not when it is subscribed, so
            // listeners added or replaced after Init still receive events; ?. makes an unassigned
            // property a no-op.
            MainLogic.OnMapLoaded += (map) => OnMapDataLoaded?.Invoke(map);

            MainLogic.OnMapUnloaded += () => OnMapDataUnloaded?.Invoke();
            
            HexMap.OnCoordsVisibilityChange += async (List<HexCoord> coords) => OnCoordsVisibilityChanged?.Invoke(coords);
            
            HexMap.OnLocationVisibilityChange += async (Location location) => OnLocationVisibilityChanged?.Invoke(location);

            // Only the Scene is passed on; the LoadSceneMode argument is dropped.
            SceneManager.sceneLoaded += (scene, mode) => OnSceneLoaded?.Invoke(scene);

            // Added with +=, so these handlers sit next to outside listeners; assigning either
            // property with = elsewhere would drop them and stop the state relays from being
            // attached or removed.
            OnGameDataLoaded += GameDataLoaded;
            OnGameDataUnloaded += GameDataUnloaded;

            isInit = true;
        }

        private void GameDataUnloaded()
        {
            UnsubscribeFromGameEvents();
        }

        private void GameDataLoaded()
        {
            SubscribeToGameEvents();
        }

        private void UnsubscribeFromGameEvents()
        {
            // Removing a delegate that was never added is a no-op for C# events, so an unload
            // without a prior load does no harm.
            if (SM.GameLogic == null) return;
            
            SM.GameLogic.OnStateBeforeExecute -= StateBeforeExecute;
            SM.GameLogic.OnStateStart -= StateStart;
            SM.GameLogic.OnStateSet -= StateSet;
        }
        
        private void SubscribeToGameEvents()
        {
            // With no GameLogic at that moment the subscription is skipped, and state events stay
            // silent until OnGameDataLoaded is raised again.
            if (SM.GameLogic == null) return;
            
            SM.GameLogic.OnStateBeforeExecute += StateBeforeExecute;
            SM.GameLogic.OnStateStart += StateStart;
            SM.GameLogic.OnStateSet += StateSet;
        }

        /// <summary>
        /// The three relays are named methods so UnsubscribeFromGameEvents can remove the same
        /// delegate it added; an anonymous lambda could not be detached that way.
        /// </summary>
        private void StateStart(State state)
        {
            OnStateStart?.Invoke(state);
        }

        private void StateSet(State state)
        {
            OnStateSet?.Invoke(state);
        }

        private void StateBeforeExecute(State state)
        {
            OnStateBeforeExecute?.Invoke(state);
        }
    }
}
