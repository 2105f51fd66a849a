/*
 * Shows one quest goal at a time and queues the rest. Calling Show while a goal is on screen
 * stores the new goal unless immediate is set. Hide clears the current goal and shows the next
 * queued one, closing only when the queue is empty. Buttons complete the goal or move the map
 * camera to its first goal, and clicks in QuestListController show a quest at once.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestForm : UIForm
{
    public QuestListController QuestListController = null;

    public UIQuestGoalView questGoalView;
    public UIButton CompleteQuestButton;
    public UIButton FocusOnGoalButton;

    public List<GameObject> ShowIfShowQuest;
    public List<GameObject> HideIfShowQuest;
    public List<GameObject> ShowIfNewQuest;
    public List<GameObject> HideIfNewQuest;

    private QuestGoal _quest;

    /// <summary>
    /// Goals waiting to be shown: with A on screen, Show(B) and Show(C) queue both, and each Hide
    /// then shows B, then C, then closes.
    /// </summary>
    private Queue<QuestGoal> _questGoals = new Queue<QuestGoal>();

    public override void Init()
    {
        base.Init();
        FocusOnGoalButton?.onClick.RemoveAllListeners();
        FocusOnGoalButton?.onClick.AddListener(OnFocusOnGoalButtonClick);

        CompleteQuestButton?.onClick.RemoveAllListeners();
        CompleteQuestButton?.onClick.AddListener(OnCompleteQuestClick);

        if (this.QuestListController != null)
        {
            this.QuestListController.OnQuestClick += OnQuestClick;
        }
    }

    private void OnFocusOnGoalButtonClick()
    {
        FocusOnGoal();
        // Hide may bring up the next queued goal instead of closing.
        Hide();
    }

    private void FocusOnGoal()
    {
        // Acts only when the first goal has a coordinate: the camera focuses there and zooms in.
        if (this._quest.Goals[0] is IHasCoord hasCoord)
        {
            MapCameraManager.MapCameraNavigation.FocusOn(hasCoord.Coordinate);
            MapCameraManager.MapCameraNavigation.ZoomIn();
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        if (this.QuestListController != null)
        {
            this.QuestListController.OnQuestClick -= OnQuestClick;
        }
    }

    private void OnQuestClick(QuestGoal quest)
    {
        Show(quest, true);
    }

    private void OnCompleteQuestClick()
    {
        _quest?.CompleteGoal();
        GM.AudioManager.PlaySFX("Quest_Completed");

        Hide();
    }

    public override void Hide()
    {
        _quest = null;
        if (_questGoals.IsNullOrEmpty())
        {
            base.Hide();
            return;
        }
        Show(_questGoals.Dequeue());
    }

    public void Show(QuestGoal quest, bool immediate = false)
    {
        base.Show();
        // base.Show runs even when the goal is only queued.
        if (_quest != null && !immediate)
        {
            _questGoals.Enqueue(quest);
            return;
        }
        _quest = quest;
        // A null quest hides the goal view; the focus button needs a first goal with a coordinate
        // and a quest that is not completed.
        FocusOnGoalButton?.SetVisible(_quest != null && _quest.Goals[0] is IHasCoord && !IsComplete(_quest));
        questGoalView?.SetVisible(_quest != null);

        if (_quest != null)
        {
            questGoalView?.SetData(_quest);
            CompleteQuestButton?.SetAvailable(_quest.CheckCanComplete());
            CompleteQuestButton?.SetVisible(!IsComplete(_quest));
        }

        ShowIfShowQuest.ForEach(o => o.Show());
        HideIfShowQuest.ForEach(o => o.Hide());
    }

    private bool IsComplete(QuestGoal quest)
    {
        if (SM.Game.CompletedQuests.Contains(quest))
        {
            return true;
        }

        return false;
    }

    public void Show(AddQuestCommand addQuestCommand)
    {
        Show(addQuestCommand.QuestGoal);

        // The new-quest objects are toggled even when the goal went into the queue.
        ShowIfNewQuest.ForEach(o => o.Show());
        HideIfNewQuest.ForEach(o => o.Hide());
    }

    public void ShowFirstQuest()
    {
        // Picks the first active quest, else the first completed one, else null.
        QuestGoal quest = null;
        if (!SM.Game.Quests.IsNullOrEmpty())
        {
            quest = SM.Game.Quests[0];
        }
        else if (!SM.Game.CompletedQuests.IsNullOrEmpty())
        {
            quest = SM.Game.CompletedQuests[0];
        }

        Show(quest);
    }
}
