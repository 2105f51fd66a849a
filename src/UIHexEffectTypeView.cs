/*
 * Shows a hex effect type with its icon, name and effect text, and on hover shows a tooltip built
 * from its name and description tags.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;

public class UIHexEffectTypeGroup : UIBaseGroupView<HexEffectType> { }

public class UIHexEffectTypeView : UIBaseDataView<HexEffectType>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Effect;
    public UIAbilityGroup AbilityGroup;

    Dictionary<string, System.Func<string>> _variables;

    public override void InitData()
    {
        base.InitData();
        Icon?.SetID(Data.ID);
        Name?.SetID(Data.Name_TagID);
        Effect?.SetID(Data.Effect_TagID);
        // A zero effect tag hides the effect text and lists the type's abilities in its place.
        if (Data.Effect_TagID == 0)
        {
            Effect?.Hide();
            AbilityGroup?.CreateGroup(Data.Abilities);
        }
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);
        // Hovering before any data is set shows only the base tooltip.
        if (Data == null)
            return;

        Tooltip.SetData(new TextTooltip()
        {
            HeaderID = Data.Name_TagID,
            DescriptionID = Data.Description_TagID,
            Variables = _variables
        });
    }
}
