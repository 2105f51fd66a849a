/*
 * Shows a driving force's localized name, description and icon. For its own tooltip it builds a
 * multi-text tooltip whose header joins a fixed localized prefix to the force's name.
 */
using LogicEngine;
using UnityEngine;
using VALSAFEN.UI;

namespace VALSAFEN.UI
{
    public class UIDrivingForceView : UIBaseDataView<DrivingForce>
    {
        public UITextView Name;
        public UITextView Description;
        public UIImageView Icon;
        
        public override void InitData()
        {
            base.InitData();

            Name?.SetID(Data.Name_TagID);
            Description?.SetID(Data.Description_TagID);
            Icon?.SetID(Data.ID);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            // Only the view's own tooltip target is handled; any other target returns before the
            // base method runs.
            if (t != Tooltip)
                return;
            
            base.OnTooltipShow(t);
            t.SetData(new MultiTextTooltip
            {
                Header = GetHeader(),
                DescriptionID = Data.Description_TagID,
                ShiftID = 1092648760296420814L
            });
        }

        string GetHeader()
        {
            var statuString = LocalizationManager.GetTagValue(7433717022559843788L);
            var nameString = LocalizationManager.GetTagValue( Data.Name_TagID);

            // Prefix first, then one space, then the localized name.
            return statuString + " " + nameString;
        }

    }
}
