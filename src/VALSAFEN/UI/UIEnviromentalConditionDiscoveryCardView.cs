/*
 * Fills a discovery card for an environmental condition. InitData points the icon, name and
 * description views at the condition type's ID and tag IDs, then marks the card's entries as seen.
 * Hide hides the icon and description along with the base view.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Discovery card for an environmental condition; showing it marks its entries as seen.
    /// </summary>
    public class UIEnviromentalConditionDiscoveryCardView : UIBaseDataView<EnviromentalConditionDiscoveryCard>
    {
        public UIImageView Icon;
        public UITextView Name;
        public UITextView Description;

        /// <summary>
        /// Read through Data on every access, so it follows whichever card is bound when InitData
        /// runs.
        /// </summary>
        private EnviromentalConditionType _conditionType => Data.EnviromentalConditionType;

        public override void InitData()
        {
            base.InitData();
            Icon?.Show();
            Description?.Show();

            Icon?.SetID(_conditionType.ID);
            Name?.SetID(_conditionType.Name_TagID);
            Description?.SetID(_conditionType.Description_TagID);

            // Called after the views are bound and on every InitData, so each showing of the card
            // marks its entries again.
            Data.UserSawAllEntries();
        }

        public override void Hide()
        {
            base.Hide();
            Icon?.Hide();
            Description?.Hide();
        }
    }
}
