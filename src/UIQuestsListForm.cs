/*
 * Lists the game's active quests. Start builds the group from SM.Game.Quests and then mirrors each
 * added or removed quest through the collection's events. Clicking a quest opens UIQuestForm,
 * which may queue it behind a quest already shown.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIQuestsListForm : UIForm
{
    public UIQuestGoalGroup QuestGoalGroup;

    public void Start()
    {
        QuestGoalGroup.OnClickItem += OnQuestClick;
        QuestGoalGroup.CreateGroup(SM.Game.Quests);

        SM.Game.Quests.OnAddItem += OnAddItem;
        SM.Game.Quests.OnRemoveItem += OnRemoveItem;
    }

    private void OnRemoveItem(QuestGoal item)
    {
        QuestGoalGroup?.RemoveData(item);
    }

    private void OnAddItem(QuestGoal item)
    {
        QuestGoalGroup?.AddData(item);
    }

    public override void Destroy()
    {
        base.Destroy();
        QuestGoalGroup.OnClickItem -= OnQuestClick;
        // Game events are unhooked only while SM.Game still exists.
        if (SM.Game != null)
        {
            SM.Game.Quests.OnAddItem -= OnAddItem;
            SM.Game.Quests.OnRemoveItem -= OnRemoveItem;
        }    
    }

    private void OnQuestClick(QuestGoal questGoal)
    {
        GM.UIManager.CreateForm<UIQuestForm>()?.Show(questGoal);
    }
}
