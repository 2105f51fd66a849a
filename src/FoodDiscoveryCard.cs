/*
 * Builds the discovery card for a food item. The card keeps only an ID and looks its item up again
 * in GameData.Food, then fills its entries from that item's biomes, recipes and modifiers, placed
 * around the fixed Lore, Consume and Use entries.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

[System.Serializable]
public class FoodDiscoveryCard : DiscoveryCard
{
    public clItemType Data => Source as clItemType;

    /// <summary>
    /// Searched again on every access, and Data is null when the asset found is not a clItemType.
    /// </summary>
    public override IAsset Source => GameData.Food.Find(type => type.ID == ID);

    public FoodDiscoveryCard(FoodType data) : base(data)

    {
    }

    public override void CreateEntries()
    {
        base.CreateEntries();

        Data.Biomes.ForEach(type => { AddEntry(type); });
        AddEntry(Lore);
        // Only Lore is revealed here; the other entries are just added.
        RevealEntry(Lore);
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
    /// Unlike Use, this builds a new object each time it is read.
    /// </summary>
    public new static IAsset Consume => new DiscoverableObject("Consume", 1);
}
