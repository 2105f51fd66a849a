/*
 * Fills a creature card from a CreatureType: the description is hidden, the name, icon and visual
 * are set by ID, the biome group is built and the encounter entity view is filled. Its tooltip
 * carries the creature's name and its discovery card.
 */
using LogicEngine;
using TMPro;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UICreatureView : UIBaseDataView<CreatureType>
    {
        public UIImageView Icon;
        public UIImageView UnknownIcon;
        public UIBaseView VisualView;
        public UITextView Name;
        public UITextView Description;
        public UIItemTypeGroup ItemTypesGroup;
        public UIBiomeTypesGroup BiomeTypesGroup;
        public UIEncounterEntityTypeView EntityTypeView;

        public override void InitData()
        {
            base.InitData();

            if (Data == null)
                return;

            Description?.Hide();

            Name?.SetID(Data.Name_TagID);
            Icon?.SetID(Data.ID);
            VisualView?.SetID(Data.ID);

            // This group is not filled here, so its visibility follows whatever it currently
            // holds.
            ItemTypesGroup?.SetVisible(!ItemTypesGroup.IsEmpty, false);

            BiomeTypesGroup?.CreateGroup(Data.Biomes);
            // Runs after CreateGroup so visibility reflects the biomes just added; an empty biome
            // list hides the group.
            BiomeTypesGroup?.SetVisible(!BiomeTypesGroup.IsEmpty, false);

            EntityTypeView?.SetData(Data.EncounterEntity);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);

            Tooltip.SetData(new TextTooltip
            {
                HeaderID=Data.Name_TagID,
                DiscoveryCard = GM.DiscoveryManager.GetDiscoveryCard(Data)
            });
        }
    }
}
