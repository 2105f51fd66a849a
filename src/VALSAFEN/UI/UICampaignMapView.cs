/*
 * Shows one campaign map's icon, localized name and description, and toggles the complete and
 * not-complete indicators from the current game's campaign.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using UnityEngine;
using Cards;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UICampaignMapView : UIBaseDataView<CampaignMap>
    {
        public UIImageView Icon;
        public UITextView Name;
        public UITextView Description;

        public GameObject CompleteIndicator;
        public GameObject NotCompleteIndicator;
        public GameObject PartyIndicator;

        public override void InitData()
        {
            base.InitData();
            if (Data == null)
                return;

            Icon?.SetID(Data.ID);
            Name?.SetID(Data.Name_TagID);
            Description?.SetID(Data.Description_TagID);

            // With no current game both indicators are hidden: null ?? false hides the complete
            // one, and null == false evaluates to false.
            CompleteIndicator?.SetVisible(SM.Game?.Campaign.IsComplete(Data) ?? false);
            NotCompleteIndicator?.SetVisible(SM.Game?.Campaign.IsComplete(Data) == false);
        }
    }
}
