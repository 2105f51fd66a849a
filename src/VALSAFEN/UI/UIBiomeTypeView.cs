/*
 * Fills a biome type panel with its localized name and description, an icon and illustration keyed
 * by the biome ID, item types sorted by rarity, creatures, move cost and vision difficulty. Its
 * tooltip pairs the name with a discovery card.
 */
using LogicEngine;
using Sirenix.OdinInspector;

namespace VALSAFEN.UI
{
    public class UIBiomeTypeView : UIBaseDataView<clBiomeType>
    {
        public UIImageView Illustration;
        public UIImageView Icon;
        public UIBaseView Name;
        public UIBaseView Description;

        public UIItemTypeGroup ItemTypesGroup;
        public UICreatureGroup CreatureGroup;

        public UIActionPointsView MoveCostView;
        public UITextView VisiblityRangeView;

        public UIEncounterModifierGroup EncounterModifierGroup;

        public override void InitData()
        {
            base.InitData();

            if (Data == null)
                return;

            Name?.SetID(Data.Name_TagID);
            Description?.SetID(Data.Description_TagID);
            Icon?.SetID(Data.ID);
            Illustration?.SetID(Data.ID);

            ItemTypesGroup?.CreateGroup(Data.GetItemTypes().SortByRarity());
            // A group is hidden when CreateGroup produced no entries, so a biome without items or
            // creatures shows no blank section.
            ItemTypesGroup?.SetVisible(!ItemTypesGroup.IsEmpty);
            CreatureGroup?.CreateGroup(Data.GetCreatures());
            CreatureGroup?.SetVisible(!CreatureGroup.IsEmpty);
            MoveCostView?.SetData(Data.MoveCost, true);
            VisiblityRangeView?.SetValue(Data.VisionDifficulty);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            // Unlike InitData, this reads Data without a null check, so Data has to be set before
            // the tooltip is shown.
            Tooltip.SetData(new TextTooltip()
            {
                HeaderID = Data.Name_TagID,
                DiscoveryCard = GM.DiscoveryManager.GetDiscoveryCard(Data)
            });
        }
    }
}
