/*
 * Shows a death type's icon, name and encounter prefab, all keyed by its ID. On hover it shows a
 * text tooltip with its name and the discovery card the discovery manager holds for it. InitData
 * stops when no death type is set.
 */
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;

public class UIDeathTypeView : UIBaseDataView<DeathType>
{
    public UIImageView Icon;
    public UITextView Name;
    public UIPrefabView EncounterObject;

    public override void InitData()
    {
        base.InitData();
        if (Data == null) return;

        Icon?.SetID(Data.ID);
        Name?.SetID(Data.Name_TagID);
        EncounterObject?.SetID(Data.ID);
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);

        Tooltip.SetData<TextTooltip>(new TextTooltip()
        {
            HeaderID = Data.Name_TagID,
            DiscoveryCard = DiscoveryManager.GetDiscoveryCard(Data)
        });

    }

}
