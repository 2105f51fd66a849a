/*
 * Fills an item discovery card from its ItemDiscoveryCard data. InitData first sets the icon,
 * name, lore entry, description and the toxicity and taste panels. It then builds five groups in
 * turn: biomes, encounter abilities, consume abilities, equipment modifiers and recipes. Each
 * group's visibility follows whether its list is non-empty, and each child view gets its matching
 * discovery entry from Data.GetEntry. Only after every entry is bound does it call
 * Data.UserSawAllEntries, and Hide turns the same widgets off again.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIItemDiscoveryCardView : UIBaseDataView<ItemDiscoveryCard>
{
    public UIImageView         Icon;
    public UITextView          Name;
    public UITextView          Description;
    public UIDiscoveryEntryView LoreDiscoveryEntryView;

    public GameObject          ToxicityPanel;
    public UITextView          Toxicity;

    public GameObject          TastePanel;
    public UITextView          Taste;

    public GameObject          MoodPanel;
    public UITextView          Mood;

    [AutoReference]
    public  UIBiomeTypesGroup        BiomeTypesGroup;
    [AutoReference]
    public UIAbilityGroup            EncounterAbilitiesGroup;
    [AutoReference]
    public UIAbilityGroup            ConsumeAbilitiesGroup;
    [AutoReference]
    public UIEncounterModifierGroup  EquipmentModifiersGroup;
    [AutoReference]
    public UIRecipeGroup             RecipeGroup;

    /// <summary>
    /// Re-read from the card on every access rather than cached, so it always reflects the current
    /// Data.
    /// </summary>
    private clItemType _itemType => Data.Data;
    
    public override void InitData()
    {
        base.InitData();

        Icon?.Show();
        Description?.Show();
        
        Icon?.SetID(_itemType.ID);
        Name?.SetID(_itemType.Name_TagID);
        LoreDiscoveryEntryView?.SetData(Data.GetEntry(DiscoveryCard.Lore), true);

        Description?.Show();
        Description?.SetID(_itemType.Description_TagID);
        
        // The panel's visibility comes from the item type's ShowToxicity check, but the value is
        // written either way, so a hidden panel still holds the current number.
        ToxicityPanel?.SetVisible(_itemType.ShowToxicity());
        Toxicity?.SetValue(_itemType.Toxicity);

        TastePanel?.SetVisible(_itemType.ShowTaste());
        Taste?.SetValue(_itemType.Taste);

        // The mood panel is only ever hidden here; nothing in this view fills the Mood text.
        MoodPanel?.Hide();

        var biomeTypes = Data.GetBiomes();
        
        
        BiomeTypesGroup?.SetVisible(!biomeTypes.IsNullOrEmpty(), false);
        BiomeTypesGroup?.CreateGroup(biomeTypes);

        if (BiomeTypesGroup?.ViewsList != null)
        {
            // Each biome view is paired with the entry keyed by that biome's own ID.
            foreach (var view in BiomeTypesGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                var entry = Data.GetEntry(view.Data.ID);
                card.SetData(entry, true);
            }    
        }
        
        var encounterAbilities = Data.GetEncounterEffects();

        EncounterAbilitiesGroup?.SetVisible(!encounterAbilities.IsNullOrEmpty(), false);
        EncounterAbilitiesGroup?.CreateGroup(encounterAbilities);

        if (EncounterAbilitiesGroup?.ViewsList != null)
        {
            foreach (var view in EncounterAbilitiesGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                // Every encounter ability view binds the same card-level Use entry rather than an
                // entry per ability, so all of them show one discovery state.
                var entry = Data.GetEntry(ItemDiscoveryCard.Use);
                card?.SetData(entry, true);
            }    
        }
        
        var consumeAbilities = Data.GetConsumeAbilities();

        ConsumeAbilitiesGroup?.SetVisible(!consumeAbilities.IsNullOrEmpty(), false);
        ConsumeAbilitiesGroup?.CreateGroup(consumeAbilities);
        
        if (ConsumeAbilitiesGroup?.ViewsList != null)
        {
            foreach (var view in ConsumeAbilitiesGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                // As with encounter abilities, every consume view shares the single Consume entry.
                var entry = Data.GetEntry(ItemDiscoveryCard.Consume);
                card?.SetData(entry, true);
            }    
        }
        
        var equipmentModifiers = Data.GetEquipmentModifiers();

        EquipmentModifiersGroup?.SetVisible(!equipmentModifiers.IsNullOrEmpty(), false);
        EquipmentModifiersGroup?.CreateGroup(equipmentModifiers);
        
        if (EquipmentModifiersGroup?.ViewsList != null)
        {
            foreach (var view in EquipmentModifiersGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                // The `as` cast yields null for view data that is not an IAsset, and that null is
                // what reaches GetEntry.
                var entry = Data.GetEntry(view.Data as IAsset);
                card?.SetData(entry, true);
            }    
        }
        
        
        var recipes = Data.GetRecipes();

        RecipeGroup?.SetVisible(!recipes.IsNullOrEmpty(), false);
        RecipeGroup?.CreateGroup(recipes);
        
        if (RecipeGroup?.ViewsList != null)
        {
            foreach (var view in RecipeGroup?.ViewsList)
            {
                var card = view.GetComponent<UIDiscoveryEntryView>();
                // Recipes are matched to entries by the recipe's ID, one entry per view.
                var entry = Data.GetEntry(view.Data.ID);
                card?.SetData(entry, true);
            }    
        }
        

        // Runs last, after every group has bound its entries.
        Data.UserSawAllEntries();
    }

    /// <summary>
    /// Groups are only hidden here, not destroyed, so their child views remain until the next
    /// CreateGroup call.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        
        Icon?.Hide();
        Description?.Hide();

        BiomeTypesGroup?.Hide();
        ToxicityPanel?.Hide();
        TastePanel?.Hide();
        MoodPanel?.Hide();

        EncounterAbilitiesGroup?.Hide();
        ConsumeAbilitiesGroup?.Hide();
        RecipeGroup?.Hide();
    }
}
