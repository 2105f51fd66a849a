using System.Collections.Generic;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;

/// <summary>
/// Shows new quests one at a time. The queue is static, so it is shared by every instance of this
/// form.
/// </summary>
public class UINewQuestNotification : UIForm
{
    private static Queue<QuestGoal> _questsQueue = new Queue<QuestGoal>();
    public UIQuestGoalView QuestGoalView;

    private QuestGoal _quest;

    public void Show(QuestGoal quest)
    {
        // If a quest is already on screen, the quest is queued and waits until the next Hide.
        if (_quest != null)
        {
            _questsQueue.Enqueue(quest);
            return;
        }

        _quest = quest;

        base.Show();
        GM.AudioManager.PlaySFX("Quest_New_Available");
        // The view shows the same quest that is held as the one on screen.
        QuestGoalView?.SetData(_quest);
    }

    public override void Hide()
    {
        // Clearing first lets the Show call below pass its busy check.
        _quest = null;

        if (_questsQueue.Count > 0)
        {
            Show(_questsQueue.Dequeue());
        }
        else
        {
            base.Hide();
        }
    }

    public void ShowQuest()
    {
        // Opens the full quest form for the quest on screen, then moves on to any queued quest.
        UIQuestForm questForm = GM.UIManager.CreateForm<UIQuestForm>();
        questForm.Show(_quest, false);

        Hide();
    }
}
