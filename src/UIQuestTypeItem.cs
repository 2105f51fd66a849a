/*
 * Shows a quest type's icon, name and description, set in InitData from its ID and text tag IDs.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIQuestTypeItem : UIBaseDataView<QuestType>
{
    [AutoReference] public UIImageView Icon;
    [AutoReference] public UITextView Name;
    [AutoReference] public UITextView Description;

    public override void InitData()
    {
        base.InitData();

        Icon?.SetID(this.Data.ID);
        Name?.SetID(this.Data.Name_TagID);
        Description?.SetID(this.Data.Description_TagID);
    }
}
