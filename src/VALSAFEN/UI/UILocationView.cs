/*
 * Shows a map location's type icon and image, a name, and its level as a Roman numeral. Depending
 * on the subtype, it also shows the creature of a dwelling or the resource of a deposit. The
 * tooltip uses the type's name and the location's discovery card.
 */
using System;
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UILocationView : UIBaseDataView<Location>
    {
        public UITextView Name;
        public UIImageView TypeIcon;
        public UIImageView TypeImage;
        public UITextView DifficultyTextView;
        public UILocationTypeView LocationTypeView;
        public UIItemView ResourceItemView;
        public UIItemTypeView ResourceItemTypeView;
        public UICreatureView CreatureView;

        public override void InitData()
        {
            base.InitData();

            if (Data == null)
                return;

            var type = Data.Type;

            TypeIcon?.SetID(type.ID);
            TypeImage?.SetID(type.ID);

            long nameID = Data.GetNameTagID();

            // All subtype views are hidden first, so a reused view shows only the one matching the
            // current location.
            CreatureView?.Hide();
            ResourceItemTypeView?.Hide();
            ResourceItemView?.Hide();

            if (Data is Dwelling dwelling)
            {
                // Only the first creature of the dwelling's creature family is shown; a missing
                // dwelling type or family yields null.
                var creatureType = dwelling.DwellingType?.CreatureFamily?.Creatures[0];

                CreatureView?.SetData(creatureType);
                CreatureView?.Show();
            }
            else if (Data is Deposit deposit)
            {   
                var res = deposit.ResourceItem;
                // A deposit is named after its resource item, falling back to the location type's
                // name when there is no resource.
                nameID = res?.Name_TagID ?? type.Name_TagID;

                ResourceItemTypeView?.SetData(res);
                ResourceItemTypeView?.Show();
            }

            Name?.SetID(nameID);
            DifficultyTextView?.SetValue(Data.Level.ToRoman());
        }
        
        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);

            Tooltip.SetData(new TextTooltip
            {
                HeaderID = Data.Type.Name_TagID,
                DiscoveryCard = GM.DiscoveryManager.GetDiscoveryCard(Data)
            });
        }
    }
}
