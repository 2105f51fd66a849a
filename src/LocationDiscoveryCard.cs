/*
 * Builds the discovery card for a location, matching its ID against location types first and
 * dwellings second. It lists the biomes, encounter effect tokens, hex effects and every item the
 * location's encounter can drop.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using UnityEngine.Sprites;

[System.Serializable]
public class LocationDiscoveryCard : DiscoveryCard
{
	public clLocationType Data => Source as clLocationType;

	public override IAsset Source => GameData.LocationTypes.Find(type => type.ID == ID) ??
	                                 GameData.Dwellings.Find(type => type.ID == ID) as IAsset;

	public LocationDiscoveryCard(clLocationType data) : base(data)
	{
	}

	public override void CreateEntries()
	{
		base.CreateEntries();

		// Null lists are skipped, and GetLoot returns an empty list rather than null when there is
		// no encounter entity.
		GetBiomes()?.ForEach(type => { AddEntry(type); });
		GetEncounterEffects()?.ForEach(type => { AddEntry(type.Token); });
		GetHexEffects()?.ForEach(type => { AddEntry(type); });
		foreach (clItemType item in GetLoot())
		{
			AddEntry(item);
		}
	}

	public List<clItemType> GetLoot()
	{
		if (Data?.EncounterEntity == null)
		{
			return new List<clItemType>();
		}

		// Follows the effects to their loot abilities, keeps the ability objects that are
		// LootTables, and flattens each table's loot into item types. An item found in several
		// places appears once per occurrence.
		return Data?.EncounterEntity?.Effects
			.SelectMany(effect => effect.Abilities)
			.Where(ability => ability.Type == GameData.AbilityBases_Obj.GetLoot)
			.Select(ability => ability.Object)
			.Where(obj => obj is LootTable)
			.Cast<LootTable>()
			.SelectMany(table => table.Loot)
			.SelectMany(loot => loot.GetItemTypes()).ToList();
	}

	public List<clBiomeType> GetBiomes()
	{
		return Data?.Biomes;
	}

	public List<EncounterEffect> GetEncounterEffects()
	{
		return Data?.EncounterEntity?.Effects;
	}

	public List<HexEffectType> GetHexEffects()
	{
		return Data?.HexEffects;
	}

	public List<EncounterAttack> GetAttacks()
	{
		return Data?.EncounterEntity?.Attacks;
	}
}
