/*
 * Fills three quest groups: main and side goals filtered by quest type from the game's active
 * quests, plus completed quests. A click in any group deselects all groups, asks each to select
 * the clicked goal, and raises OnQuestClick so another view can show it. Unassigned groups are
 * skipped.
 */
using System;

using LogicEngine;

using UnityEngine;



public class QuestListController : MonoBehaviour
{
    public UIQuestGoalGroup MainQuestsGroup, SideQuestsGroup, CompleteQuestsGroup;

    public Action<QuestGoal> OnQuestClick;

    // Start is called before the first frame update
    void Start()
    {
        MainQuestsGroup?.CreateGroup(SM.Game.Quests.FindAll((QuestGoal goal) => goal.Stage.QuestType == GameData.QuestType_Obj.Main));
        SideQuestsGroup?.CreateGroup(SM.Game.Quests.FindAll((QuestGoal goal) => goal.Stage.QuestType == GameData.QuestType_Obj.Side));
        CompleteQuestsGroup?.CreateGroup(SM.Game.CompletedQuests);

        // Handlers are attached after the groups are built, so creating the groups raises no
        // clicks here.
        if (MainQuestsGroup != null) MainQuestsGroup.OnClickItem += OnClickItem;
        if (SideQuestsGroup != null) SideQuestsGroup.OnClickItem += OnClickItem;
        if (CompleteQuestsGroup != null) CompleteQuestsGroup.OnClickItem += OnClickItem;
    }

    public void SelectQuest(QuestGoal quest)
    {
        MainQuestsGroup?.DeselectAll();
        SideQuestsGroup?.DeselectAll();
        CompleteQuestsGroup?.DeselectAll();

        MainQuestsGroup?.Select(quest);
        SideQuestsGroup?.Select(quest);
        CompleteQuestsGroup?.Select(quest);

        OnQuestClick?.Invoke(quest);
    }

    private void OnClickItem(QuestGoal quest)
    {
        SelectQuest(quest);
    }
}
