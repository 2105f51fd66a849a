/*
 * Tracks tutorial progress and starts or stops the tutorial run as maps load. The constructor
 * subscribes to engine events and loads saved flags. Loading a map whose ID equals TutorialMapID
 * creates and starts a new Tutorial, while loading any other map or unloading game data stops it
 * and drops it. Tutorial pages are shown once each: their IDs go into
 * TutorialData.CompletedTutorials, which is saved through the user config manager before the page
 * form opens. Tutorial canvas controllers register here so scenario steps can reach them.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace VALSAFEN
{
    /// <summary>
    /// Saved tutorial state: whether the tutorial is finished, and the IDs of pages already shown.
    /// </summary>
    [Serializable]
    public class TutorialData
    {
        public bool IsComplete;

        public List<string> CompletedTutorials = new();
    }
    
    public class TutorialManager
    {
        public Tutorial Tutorial;

        public const long TutorialMapID = 999;
        
        public string TutorialSaveData;
        
        public TutorialData TutorialData = new ();

        public List<TutorialCanvasController> TutorialCanvasControllers = new List<TutorialCanvasController>();
        
        public TutorialManager()
        {
            Init();
        }

        private void Init()
        {
            MainLogic.OnNewGameStart += OnNewGameStart;
            
            GM.EventManager.OnGameDataLoaded += OnGameDataLoaded;
            GM.EventManager.OnStateSet += OnStateSet;
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnGameDataUnloaded += OnGameDataUnloaded;
            
            // Loaded after the subscriptions; it replaces the default TutorialData that the field
            // initializer created before the constructor body ran.
            TutorialData = GM.UserConfigManager.GetTutorialFlags();
        }

        private void OnGameDataUnloaded()
        {
            StopTutorial();
        }

        private void OnMapDataLoaded(HexMap hexMap)
        {
            // Loading any other map stops a running tutorial, so leaving the tutorial map ends it.
            if (hexMap.ID == TutorialMapID)
            {
                StartTutorial();
            }
            else
            {
                StopTutorial();
            }
        }

        private void StopTutorial()
        {
            Tutorial?.Stop();
            // Cleared after Stop so a later StopTutorial or map load doesn't stop the same
            // instance again.
            Tutorial = null;
        }

        public void LoadTutorialMap()
        {
            // WaitForCompletion blocks until the addressable text asset is loaded, so its text can
            // be used right away; the raw save text is kept in TutorialSaveData.
            TutorialSaveData = Addressables.LoadAssetAsync<TextAsset>("tutorial_map").WaitForCompletion().text;
            GM.SaveLoadManager.LoadByData(TutorialSaveData);
        }

        public void StartTutorial()
        {
            // Hides every map coordinate, then reveals only the field of view around the player
            // party, so the tutorial begins on a mostly hidden map.
            SM.Game.Map.SetCoordsVisibility(SM.Game.Map.Coords, eVisibility.Hidden);
            SM.Game.Map.RevealArea(SM.Game.PlayerParty.Coord, CONST.FIELD_OF_VIEW, true, true);
            
            GM.UserConfigManager.SetFlag("DO_NOT_ASK_TUTORIAL_START", true);
         
            Tutorial = new Tutorial();
            Tutorial.Start();
        }

        private void OnLocationCreate(Location location, VALSAFEN.Map.MapLocationObject locationObject)
        {
        }   
        
        private void OnStateSet(State state)
        {
        }

        private void OnNewGameStart(NewGameData newGameData)
        {
        }

        /// <summary>
        /// Clears the list in memory only; nothing is saved here, so the stored list changes only
        /// at the next ShowTutorialPage save.
        /// </summary>
        public void ResetTutorial()
        {
            TutorialData.CompletedTutorials.Clear();
        }

        private void OnGameDataLoaded()
        {
        }
        
        private void SubscribeToTriggers()
        {
            GM.MapManager.OnLocationAdd += OnLocationCreate;
            GM.UIManager.OnFormShow += OnFormShow;
            GM.UIManager.OnFormHide += OnFormHide;
            GameLogic.OnCommandExecute += OnCommandExecute;
            SM.Game.PlayerParty.OnMovePointsLeftChanged += OnMovePointsLeftChanged;
        }

        private void OnCommandExecute(ICommand command)
        {
        }

        private void OnMovePointsLeftChanged(MovingParty sender, int oldvalue, int newvalue)
        {
            
        }

        private void OnFormShow(UIForm form)
        {
        }

        private bool CanShowTutorial()
        {
            if (SM.Game == null)
            {
                return false;
            }

            return true;
        }

        private void OnFormHide(UIForm form)
        {
            if (form == null)
            {
                return;
            }

            // Both quest forms pass their goal view's data; a missing goal view gives OnQuestHide
            // a null goal.
            if (form is UIQuestForm questForm)
            {
                OnQuestHide(questForm.questGoalView?.Data);
            }

            if (form is UINewQuestNotification newQuestNotification)
            {
                OnQuestHide(newQuestNotification.QuestGoalView?.Data);
            }
        }

        private void OnQuestHide(QuestGoal quest)
        {
        }

        private void TryShowTutorialPage(string pageID)
        {
            if (!CanShowTutorial())
            {
                return;
            }
            
            // Pages already shown are skipped, so each page ID opens at most once through this
            // path.
            if (TutorialData.CompletedTutorials.Contains(pageID))
            {
                return;
            }
            
            ShowTutorialPage(pageID);
        }

        public void ShowTutorialPage(string pageID)
        {
            // The page is recorded and saved before the form opens; calling this directly with an
            // ID already in the list adds it again.
            TutorialData.CompletedTutorials.Add(pageID);
            GM.UserConfigManager.SetTutorial(TutorialData);
            
            UITutorialForm tutorialForm = GM.UIManager.CreateForm<UITutorialForm>();
            tutorialForm.Show(pageID);
        }

        public void CompleteTutorial()
        {
            // Only the in-memory flag is set; no save happens here.
            TutorialData.IsComplete = true;
        }

        public void AddCanvas(TutorialCanvasController canvasController)
        {
            TutorialCanvasControllers.Add(canvasController);
            // Pruning after adding drops every controller that compares equal to null, including
            // the new one if it was null.
            TutorialCanvasControllers.RemoveAll(controller => controller == null);
        }
    }
}
