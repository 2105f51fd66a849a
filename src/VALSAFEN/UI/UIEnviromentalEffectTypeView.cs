/*
 * Shows an environmental effect type as an icon and a name. When its tooltip opens, it hands the
 * shared Tooltip a text tooltip keyed by the type's name and description tag IDs, together with
 * the _variables map.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Shows an environmental effect type's icon and name; its tooltip gives the name and
    /// description.
    /// </summary>
    public class UIEnviromentalEffectTypeView : UIBaseDataView<EnviromentalEffectType>
    {
        public UIImageView Icon;
        public UITextView Name;

        Dictionary<string, System.Func<string>> _variables;

        public override void InitData()
        {
            base.InitData();
            Icon?.SetID(Data.ID);
            Name?.SetID(Data.Name_TagID);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            // The base tooltip handling still runs when no type is bound; only the text tooltip is
            // skipped.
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
}
