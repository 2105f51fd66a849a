/*
 * View for a quest reward, showing its localized name and description and its abilities in a
 * nested group.
 */
using LogicEngine;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIQuestRewardView : UIBaseDataView<QuestReward>
    {
        public UITextView Name;
        public UITextView Description;
        public UIAbilityGroup AbilityGroup;

        public override void InitData()
        {
            base.InitData();

            // Null data leaves the child views unchanged.
            if (Data == null)
            {
                return;
            }
            
            Name?.SetID(Data.Name_TagID);
            Description?.SetID(Data.Description_TagID);
            AbilityGroup?.CreateGroup(Data.Abilities);
        }
    }
}
