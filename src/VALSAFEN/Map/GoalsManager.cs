/*
 * Keeps goal markers on the map in step with map loading and quest commands. Init subscribes once,
 * guarded by isInit, to map load and unload and to executed commands. A map load creates markers
 * for every goal of the current game's quests, and an AddQuestCommand adds markers for the new
 * quest's goals. Each marker also subscribes to its goal's state changes: reaching Completed or
 * ReadyToComplete removes that goal's markers, and a map unload destroys them all.
 */
using LogicEngine;
using System;
using System.Collections.Generic;

namespace VALSAFEN.Map
{
    public class GoalsManager
    {
        private bool isInit;
        private List<UIGoalView> _mapGoalViews = new List<UIGoalView>();

        public GoalsManager() => Init();

        public void Init()
        {
            if(isInit) return;
            
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;
            GameLogic.OnCommandExecute += OnCommandExecute;

            isInit = true;
        }
        
        private void OnCommandExecute(ICommand command)
        {
            switch (command)
            {
                case AddQuestCommand addQuestCmd:
                    foreach (var quest in addQuestCmd.QuestGoal.Goals)
                        CreateGoalMapMarker(quest);
                    break;
            }
        }
        
        private void OnMapDataLoaded(HexMap hexMap)
        {
            // With no running game there are no quests to mark, so the load creates nothing.
            if(SM.Game == null) return;
            
            CreateGoalMapMarkers();
            
        }
        
        private void CreateGoalMapMarkers()
        {
            foreach (var quest in SM.Game.Quests)
                foreach (var goal in quest.Goals)
                    CreateGoalMapMarker(goal);
            
        }
        private void CreateGoalMapMarker(Goal goal)
        {
            // Goals whose type hides markers get no view and no state-change subscription.
            if (goal.Type.ShowMarker == false) return;
            
            var goalView = PrefabManager.Create("Map_Hex_Goal").GetComponent<UIGoalView>();
            goalView.SetData(goal, true);
            goal.OnStateChanged += CheckGoalMapMarker;
            _mapGoalViews.Add(goalView);
        }

        private void CheckGoalMapMarker(Goal sender, eGoalState oldvalue, eGoalState newvalue)
        {
            if (newvalue == eGoalState.Completed || newvalue == eGoalState.ReadyToComplete)
            {
                // Walking backwards keeps Remove from shifting entries that have not been checked
                // yet, so every view tied to the goal is found.
                for (int i = _mapGoalViews.Count-1; i >= 0; i--)
                {
                    var view = _mapGoalViews[i];
                    if (view.Data == sender)
                    {
                        view.Destroy();
                        _mapGoalViews.Remove(view);
                    }
                }
            }
        }

        private void OnMapDataUnloaded()
        {
            DestroyGoalMapMarkers();
        }
        private void DestroyGoalMapMarkers()
        {
            foreach (var goalView in _mapGoalViews)
            {
                // Unsubscribing first means later state changes on this goal stop calling back for
                // views that are already destroyed.
                goalView.Data.OnStateChanged -= CheckGoalMapMarker;

                goalView.Destroy();
            }
            
            // Clearing after the loop leaves the list empty, ready for the next map load.
            _mapGoalViews.Clear();
        }

    }
}
