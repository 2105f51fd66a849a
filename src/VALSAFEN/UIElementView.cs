/*
 * Shows an element's icon and localized name, both looked up by ID. The tooltip uses the name as
 * its header and a fixed description tag. Null data leaves both the view and the tooltip unfilled.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIElementView : UIBaseDataView<Element>
    {
        public UIImageView Icon;
        public UITextView Name;

        public override void InitData()
        {
            base.InitData();
            if (Data == null)
                return;

            Icon?.SetID(Data.ID);
            Name?.SetID(Data.Name_TagID);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            if (Data == null)
                return;
            
            Tooltip.SetData(new TextTooltip
            {
                HeaderID = Data.Name_TagID, 
                DescriptionID = 8058812990847331861L
            });
        }
    }
}
