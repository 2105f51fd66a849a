/*
 * Shows a quest originator's icon, looked up by the originator's ID.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;

public class UIQuestOriginatorView : UIBaseDataView<QuestOriginator>
{
    public UIImageView Icon;

    public override void InitData()
    {
        base.InitData();

        Icon?.SetID(this.Data.ID);
    }
}
