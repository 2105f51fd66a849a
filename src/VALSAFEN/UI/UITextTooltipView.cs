/*
 * Fills a text tooltip from its TextTooltip data. Header and description each use a localized tag
 * ID with Variables when the ID is non-zero, and the literal text otherwise. In more-info mode the
 * additional content is hidden and the more-info marker appears only when there is a description
 * ID. Otherwise the additional content shows when there is a description ID or description text. A
 * discovery-card marker shows when the data carries a discovery card.
 */
using LogicEngine;

namespace VALSAFEN.UI {
    public class UITextTooltipView : UIBaseDataView<TextTooltip> {
        public UITextView Header;
        public UITextView Description;
        public UIBaseElement AdditionalContent;
        public UIBaseElement MoreInfo;
        public UIBaseElement DiscoveryCardIndicator;

        public override void InitData() {
            base.InitData();

            if (Data.UseMoreInfo) {
                AdditionalContent?.Hide();
            }
            else {
                AdditionalContent?.SetVisible(Data.DescriptionID != 0 || !Data.Description.IsNullOrEmpty());
            }

            if (Data.UseMoreInfo) {
                MoreInfo?.SetVisible(Data.DescriptionID != 0);
            }
            else {
                MoreInfo?.SetVisible(false);
            }

            if (Data.DiscoveryCard != null) {
                DiscoveryCardIndicator?.SetVisible(Data.DiscoveryCard != null);
            }
            else {
                DiscoveryCardIndicator?.SetVisible(false);
            }

            if (Data.HeaderID != 0) {
                Header?.SetID(Data.HeaderID, Data.Variables);
            }
            else {
                Header?.SetValue(Data.Header);
            }

            if (Data.DescriptionID != 0) {
                Description?.SetID(Data.DescriptionID, Data.Variables);
            }
            else {
                Description?.SetValue(Data.Description);
            }
        }
    }
}
