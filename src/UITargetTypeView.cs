/*
 * Shows an icon for a target type stored as an int. Its tooltip shows a header plus a description
 * chosen by that target type.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UITargetTypeView : UIBaseDataView<int>
{
    public UIImageView Icon;

    private eTarget _target;

    public override void InitData()
    {
        // Keeps the data as an eTarget for GetDescriptionTag; the same int also serves as the icon
        // ID.
        _target = (eTarget)Data;
        base.InitData();
        Icon?.SetID(Data);
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);
        long headerTag = 6341063295256046178;
        // The localized header text gets a colon appended in the tooltip.
        string header = LocalizationManager.GetTagValue(headerTag);

        Tooltip.SetData(new TextTooltip()
        {
            Header = header + ":",
            DescriptionID = GetDescriptionTag(),
            UseMoreInfo = false
        });

    }

    private long GetDescriptionTag()
    {
        // Side and any unlisted target return 0 as the description tag.
        switch (_target)
        {
            case eTarget.Single:
                return 4435550947016584946;
            case eTarget.Pair:
                return 7317854734797844212;
            case eTarget.Triple:
                return 3859090233978334966;
            case eTarget.Side:
                return 0;
            case eTarget.All:
                return 5732587695035723512;
            case eTarget.Random:
                return 2870309154284121845;
            default:
                return 0;
        }
    }
}
