/*
 * Works like the condition card, but for an environmental effect. InitData binds the views to the
 * effect type's ID and tag IDs and marks the entries as seen. Hide hides the icon and description
 * with the base view.
 */
using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Discovery card for an environmental effect; showing it marks its entries as seen.
    /// </summary>
    public class UIEnviromentalEffectDiscoveryCardView : UIBaseDataView<EnviromentalEffectDiscoveryCard>
    {
        public UIImageView Icon;
        public UITextView Name;
        public UITextView Description;

        private EnviromentalEffectType _effectType => Data.EnviromentalEffectType;

        public override void InitData()
        {
            base.InitData();
            // Any of the three views may be left unassigned, and the ?. calls then skip it; Data
            // and its effect type must still be non-null.
            Icon?.Show();
            Description?.Show();

            Icon?.SetID(_effectType.ID);
            Name?.SetID(_effectType.Name_TagID);
            Description?.SetID(_effectType.Description_TagID);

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
