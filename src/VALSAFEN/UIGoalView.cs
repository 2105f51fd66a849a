/*
 * Goal marker view. InitData hides the configured ObjectsToHide, then fills the shared state, name
 * and description. It then passes the goal to the sub-view that matches its runtime type and, for
 * goals tied to a map coordinate, moves this view to that hex's world position. Completion
 * visibility is set last, after the type-specific work.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace VALSAFEN
{
    public class UIGoalView : UIBaseDataView<Goal>
    {
        public List<UIBaseElement> ObjectsToHide = new List<UIBaseElement>(); 
        
        public UIBaseElement CanComplete;
        public UIGoalStateView GoalStateView;
        [FormerlySerializedAs("TextView")]
        public UITextView Name;
        public UITextView Description;
        
        [AutoReference]
        public UIItemGoalView ItemGoalView;
        [AutoReference]
        public UIConsumeItemGoalView ConsumeItemGoalView;
        [AutoReference]
        public UIEncounterGoalView EncounterGoalView;
        [AutoReference]
        public UILocationGoalView LocationGoalView;
        [AutoReference]
        public UIAnyLocationGoalView AnyLocationGoalView;
        [AutoReference]
        public UIKillCreatureGoalView KillCreatureGoalView;
        
        public override void InitData()
        {
            base.InitData();

            ObjectsToHide?.ForEach(element =>
                                       {
                                           // Casting to object makes this a plain reference check,
                                           // bypassing any equality operator the element type
                                           // overloads.
                                           if ((object)element != null)
                                           {
                                               element.Hide();
                                           }
                                       });

            GoalStateView?.SetData(Data.State);
            Name?.SetID(Data.Type.Name_TagID);
            // A tag ID of 0 hides the name, so goals without one show no empty label; the
            // description below follows the same rule.
            Name?.SetVisible(Data.Type.Name_TagID != 0, false);
            Description?.SetID(Data.Type.Description_TagID);
            Description?.SetVisible(Data.Type.Description_TagID != 0, false);

            // Each type test is independent, so a goal matching more than one pattern runs every
            // matching SetGoal.
            if (Data is ItemGoal itemGoal)
            {
                SetGoal(itemGoal);
            }

            if (Data is ConsumeItemGoal consumeItemGoal)
            {
                SetGoal(consumeItemGoal);
            }

            if (Data is LocationGoal locationGoal)
            {
                SetGoal(locationGoal);
            }
            
            if (Data is AnyLocationGoal anyLocationGoal)
            {
                SetGoal(anyLocationGoal);
            }

            if (Data is KillCreatureGoal killCreatureGoal)
            {
                SetGoal(killCreatureGoal);
            }

            if (Data is WinEncounterGoal winEncounterGoal)
            {
                SetGoal(winEncounterGoal);
            }

            CanComplete?.SetVisible(Data.CheckCanComplete(), false);
        }

        private void SetGoal(ConsumeItemGoal consumeItemGoal)
        {
            ConsumeItemGoalView?.SetData(consumeItemGoal);
        }

        private void SetGoal(KillCreatureGoal killCreatureGoal)
        {
            KillCreatureGoalView?.SetData(killCreatureGoal);
        }

        private void SetGoal(AnyLocationGoal anyLocationGoal)
        {
            // Without a location type this returns before moving the view and before filling the
            // sub-view.
            if (anyLocationGoal.LocationType == null)
            {
                return;
            }

            Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(anyLocationGoal.Coordinate);
            // The Vector2 widens to a Vector3 with z = 0, so this also resets any depth offset the
            // view had.
            transform.localPosition = pos;
            
            AnyLocationGoalView?.SetData(anyLocationGoal);
        }

        private void SetGoal(LocationGoal locationGoal)
        {
            IHasCoord hasCoord = locationGoal.Location;
            
            // A goal without a location still fills its sub-view, but the view stays where it was.
            if (hasCoord != null)
            {
                Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(hasCoord.Coordinate);
                transform.localPosition = pos;
            }
            
            LocationGoalView?.SetData(locationGoal);
        }

        private void SetGoal(WinEncounterGoal winEncounterGoal)
        {
            // Encounter goals are always repositioned, using the goal's own coordinate rather than
            // a location's.
            EncounterGoalView?.Show();
            EncounterGoalView?.SetData(winEncounterGoal);
            
            Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(winEncounterGoal.Coordinate);
            transform.localPosition = pos;
        }

        private void SetGoal(ItemGoal itemGoal)
        {
            // Item, consume-item and kill-creature goals only fill their sub-view and do not move
            // the marker.
            ItemGoalView?.SetData(itemGoal);
        }
    }
}
