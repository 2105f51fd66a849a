/*
 * Shows a stat type's icon and localized name by ID and fills a name tooltip from its tag IDs.
 */
using LogicEngine;
using Sirenix.OdinInspector;

namespace VALSAFEN.UI {
    public class UIStatTypeView : UIBaseDataView<StatType> {
        public UIImageView Icon;
        public UITextView Name;

        public override void InitData() {
            base.InitData();
            if (Data == null) return;
            Icon?.SetID(Data.ID);
            Name?.SetID(Data.Name_TagID);

            // Forces the name visible when the icon yields no sprite or there is no icon view, so
            // the label stands in for a missing icon.
            if (Icon?.GetSprite == null) {
                Name?.SetVisible(true, false);
            }
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t) {
            base.OnTooltipShow(t);

            Tooltip.SetData(new TextTooltip() {
                HeaderID = Data.Name_TagID,
                DescriptionID = Data.Description_TagID,
            });

            Tooltip.SetData(new MultiTextTooltip() {
                HeaderID = Data.Name_TagID,
                DescriptionID = Data.Description_TagID
            });
        }
    }
}
