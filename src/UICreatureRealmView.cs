/*
 * Shows a creature realm's icon and name. On hover it shows a text tooltip with its name and
 * description but no discovery card. Both methods do nothing beyond the base call when no realm is
 * set.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UICreatureRealmView : UIBaseDataView<CreatureRealm>
{
    public UIImageView Icon;
    public UITextView Name;

    public override void InitData()
    {
        base.InitData();
        if (Data == null) return;

        Icon?.SetID(Data.ID);
        Name?.SetID(Data.Name_TagID);
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);
        if (Data == null) return;

        Tooltip.SetData<TextTooltip>(new TextTooltip()
        {
            HeaderID = Data.Name_TagID,
            DescriptionID = Data.Description_TagID,
        });

    }

}
