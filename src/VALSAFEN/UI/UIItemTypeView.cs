/*
 * Renders an item type card with its icon, name, first recipe, toxicity, taste, encounter
 * modifiers, sustenance for food, and food and encounter-use markers. It also lists only the
 * abilities whose discovery entry is marked discovered. Discovery is looked up through the item's
 * discovery card, which is also attached to the tooltip.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIItemTypeView : UIBaseDataView<clItemType>
    {
        public UIImageView Icon;
        public UITextView Name;
        public UICreatureGroup CreatureGroup;
        public UIBiomeTypesGroup BiomeTypesGroup;
        public UIRecipeView RecipeView;
        public UIAbilityGroup AbilityGroup;
        public UIIntValueView ToxicityView;
        public UIIntValueView TasteView;
        public UIEncounterModifierGroup EncounterModifierGroup;
        public UIIntValueView SustenenceView;
        public GameObject FoodIndicator;
        public GameObject EncounterIndicator;

        /// <summary>
        /// Fetched from the discovery manager on every access, so each ability check and the
        /// tooltip see the card as it is at that moment.
        /// </summary>
        DiscoveryCard discoveryCard
        {
            get
            {

                return GM.DiscoveryManager.GetDiscoveryCard((IAsset)this.Data);

            }
        }

        public override void InitData()
        {
            base.InitData();
            
            // An ID set on the view gives the icon a value even without Data; when Data exists,
            // its own ID then overrides it.
            if (ID != 0)
                {
                    Icon?.SetID(ID);
                }
                if (Data == null)
                    return;

                Icon?.SetID(Data.ID);
                Name?.SetID(Data.Name_TagID);

                // Only the first recipe is shown, and the recipe view is hidden when the list is
                // null or empty.
                if (!Data.Recipes.IsNullOrEmpty())
                {
                    RecipeView?.SetData(Data.Recipes[0]);
                }

                RecipeView?.SetVisible(!Data.Recipes.IsNullOrEmpty(), false);

                ToxicityView?.SetVisible(Data.ShowToxicity(), false);
                ToxicityView?.SetData(Data.Toxicity);

                TasteView?.SetVisible(Data.ShowTaste(), false);
                TasteView?.SetData(Data.Taste);

                if (AbilityGroup != null)
                {
                    // Consume abilities come before use abilities, and an ability in both lists
                    // appears twice.
                    var abilities =
                        Data.ConsumeAbilities.Concat(Data.UseAbilities).ToList();
                    var knownAbilities = new List<Ability>();

                    foreach (var ability in abilities)
                    {
                        DiscoveryEntry entry;

                        // An ability found in the consume list is judged by the consume entry,
                        // even if it is also a use ability.
                        if (Data.ConsumeAbilities.Contains(ability))
                        {
                            entry = discoveryCard?.GetEntry(ItemDiscoveryCard.Consume);
                        }
                        else
                        {
                            entry = discoveryCard?.GetEntry(ItemDiscoveryCard.Use);
                        }

                        // The list collects abilities whose entry has been
                        // discovered; with no card or entry the ability is left out.
                        if (entry?.Discovered ?? false)
                        {
                            knownAbilities.Add(ability);
                        }
                    }

                    AbilityGroup.CreateGroup(knownAbilities);
                }

                if (EncounterModifierGroup != null)
                {
                    EncounterModifierGroup.CreateGroup(Data.Modifiers);

                }

                // Only FoodType items show sustenance; every other type hides that view.
                if (Data is FoodType foodType)
                {                    
                    SetFoodType(foodType);
                }
                else
                {
                    SustenenceView?.Hide();
                }

                // Markers reflect membership in the game's Food and EncounterUse item groups.
                FoodIndicator?.SetVisible(Data.Groups.Contains(GameData.ItemGroups_Obj.Food));
                EncounterIndicator?.SetVisible(Data.Groups.Contains(GameData.ItemGroups_Obj.EncounterUse));
            }

        private void SetFoodType(FoodType foodType)
        { 
            SustenenceView?.Show();
            SustenenceView?.SetData(foodType.Sustenance);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            if (t != Tooltip)
                return;
            
            // Stays 0 when Data is null, so a tooltip is still built, only without a name header.
            long nameID = 0;

            base.OnTooltipShow(t);

            if (Data != null)
                nameID = Data.Name_TagID;

            t.SetData(new TextTooltip
            {
                HeaderID = nameID,
                DiscoveryCard = discoveryCard
            });
        }
    }
}
