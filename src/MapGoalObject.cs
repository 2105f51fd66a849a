/*
 * Shows the quest a goal belongs to next to that goal's view. Whenever GoalView receives data, the
 * game's quests are searched for one containing the goal, and the main-quest or side-quest view is
 * shown with it while the other is hidden.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class MapGoalObject : MonoBehaviour
{
    [AutoReference] public UIGoalView GoalView;
    [AutoReference] public UIQuestGoalView MainQuestGoalView;
    [AutoReference] public UIQuestGoalView SideQuestGoalView;

    private void Awake()
    {
        GoalView.OnSet += OnDataSet;
    }

    private void OnDestroy()
    {
        GoalView.OnSet -= OnDataSet;
    }

    private void OnDataSet(UIBaseDataView<Goal> view)
    {
        // Goals are matched by ==, so the first quest holding this goal wins; if none matches,
        // both views are hidden.
        var quest = SM.Game.Quests.Find((goal)=>goal.Goals.Find((g)=>g==GoalView.Data)!=null);
        if (quest == null)
        {
            MainQuestGoalView?.Hide();
            SideQuestGoalView?.Hide();
            return;
        }
        if (quest.Stage.QuestType==GameData.QuestType_Obj.Main)
        {
            SideQuestGoalView?.Hide();
            MainQuestGoalView?.Show();
            MainQuestGoalView?.SetData(quest, true);
        }
        else
        {
            MainQuestGoalView?.Hide();
            SideQuestGoalView?.Show();
            SideQuestGoalView?.SetData(quest, true);
        }
    }
}
