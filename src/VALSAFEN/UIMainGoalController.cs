/*
 * Shows the game's first quest as the main goal. When a sub-goal is clicked, it moves the map
 * camera to that goal if it is a location goal whose location has coordinates.
 */
using LogicEngine;
using VALSAFEN.Map;
using UnityEngine;

namespace VALSAFEN
{
    public class UIMainGoalController : MonoBehaviour
    {
        public UIMasterGoalView MasterGoalView;

        private void Awake()
        {
            // Needs SM.Game set up before this Awake, with at least one quest.
            QuestGoal mainGoal = SM.Game.Quests[0];
            MasterGoalView?.SetData(mainGoal, true);

            if (MasterGoalView?.SubGoalsGroup != null)
            {
                MasterGoalView.SubGoalsGroup.OnClickItem += OnGoalClick;
            }
            
        }

        private void OnGoalClick(Goal goal)
        {
            if (goal is LocationGoal locationGoal)
            {
                Location location = locationGoal.Location;
                if (location is IHasCoord coords)
                {
                    MapCameraManager.MapCameraNavigation.FocusOn(coords.Coordinate);
                }
            }
        }
    }
}
