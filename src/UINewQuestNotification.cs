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
        // The quest is queued first; if a quest is already on screen it waits until the next Hide.
        _questsQueue.Enqueue(quest);

        if (_quest != null)
            return;

        _quest = quest;

        base.Show();
        GM.AudioManager.PlaySFX("Quest_New_Available");
        // The item dequeued here is the quest just enqueued only when the queue was empty before
        // this call.
        QuestGoalView?.SetData(_questsQueue.Dequeue());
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
        UIQuestForm uiCommand = GM.UIManager.CreateForm<UIQuestForm>();
        uiCommand.Show(_quest, false);

        Hide();
    }
}
