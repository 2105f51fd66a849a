/*
 * Pops up for a quest goal that can be completed: Show stores the goal, plays a sound, fills the
 * goal view and wires the complete button. Completing calls CompleteGoal and hides the form;
 * ShowQuest instead hides it and opens UIQuestForm on the same goal.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestCanCompleteNotification : UIForm
{
    public UIQuestGoalView QuestGoalView;
    public UIButton CompleteButton;

    private QuestGoal _quest;

    public void Show(QuestGoal quest)
    {
        _quest = quest;
        base.Show();

        GM.AudioManager.PlaySFX("Quest_Can_Complete");
        QuestGoalView?.SetData(quest);

        // Each Show replaces any listener added by an earlier Show.
        CompleteButton?.onClick.RemoveListener(OnCompleteClick);
        CompleteButton?.onClick.AddListener(OnCompleteClick);
    }

    private void OnCompleteClick()
    {
        _quest?.CompleteGoal();
        GM.AudioManager.PlaySFX("Quest_Completed");

        Hide();
    }

    public void ShowQuest()
    {
        Hide();
        GM.UIManager.CreateForm<UIQuestForm>().Show(_quest);
    }
}
