/*
 * Shows a creature family's icon, name and description. On hover it shows a text tooltip with the
 * same name and description, plus the family's discovery card from the discovery manager. Both
 * methods return early when no family is set.
 */
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;

public class UICreatureFamilyView : UIBaseDataView<CreatureFamily>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;


    public override void InitData()
    {
        base.InitData();
        if (Data == null) return;

        Icon?.SetID(Data.ID);
        Name?.SetID(Data.Name_TagID);
        Description?.SetID(Data.Description_TagID);
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);
        if (Data == null) return;

        Tooltip.SetData<TextTooltip>(new TextTooltip()
        {
            HeaderID = Data.Name_TagID,
            DescriptionID = Data.Description_TagID,
            DiscoveryCard = DiscoveryManager.GetDiscoveryCard(Data)
        });

    }

}
