/*
 * Builds the discovery card for a general item, looked up by ID in GameData.Items. It lists the
 * item's biomes, recipes and modifiers around the Lore, Consume and Use entries.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;

[System.Serializable]
public class ItemDiscoveryCard : DiscoveryCard
{
    public clItemType Data => Source as clItemType;

    /// <summary>
    /// Searched again on every access, and Data is null when the asset found is not a clItemType.
    /// </summary>
    public override IAsset Source => GameData.Items.Find(type => type.ID == ID);

    public ItemDiscoveryCard(clItemType data) : base(data)
    {
        // All three fixed entries are revealed at construction, unlike the food card, which
        // reveals only Lore.
        RevealEntry(Lore);
        RevealEntry(Consume);
        RevealEntry(Use);
    }

    public override void CreateEntries()
    {
        base.CreateEntries();

        Data.Biomes.ForEach(type => { AddEntry(type); });
        AddEntry(Lore);
        AddEntry(Consume);
        Data.Recipes.ForEach(recipe => { AddEntry(recipe); });
        AddEntry(Use);
        Data.Modifiers.ForEach(modifier => { AddEntry(modifier); });
    }


    public List<clBiomeType> GetBiomes()
    {
        return Data.Biomes;
    }

    public List<Ability> GetEncounterEffects()
    {
        return Data.UseAbilities;
    }

    public List<Ability> GetConsumeAbilities()
    {
        return Data.ConsumeAbilities;
    }

    public List<EncounterModifier> GetEquipmentModifiers()
    {
        return Data.Modifiers;
    }

    public List<Recipe> GetRecipes()
    {
        return Data.Recipes;
    }

    public new static IAsset Use = new DiscoverableObject("Use", 2);

    /// <summary>
    /// Consume builds a new object each time it is read, while Use is one shared instance.
    /// </summary>
    public new static IAsset Consume => new DiscoverableObject("Consume", 1);
}
