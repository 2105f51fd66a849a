/*
 * Group view typed for quest goal data, adding nothing to its base.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIQuestGoalGroup : UIBaseGroupView<QuestGoal>
{
}
