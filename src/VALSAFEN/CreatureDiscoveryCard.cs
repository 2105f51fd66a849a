/*
 * A discovery card for one creature type. When the card is built, it gathers entries from the
 * creature's biomes, its encounter attacks and effects, its loot, its lore and its realm. The
 * helper queries derive these lists from GameData and from the creature's encounter entity.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALSAFEN
{
    [Serializable]
    public class CreatureDiscoveryCard : DiscoveryCard
    {
        /// <summary>
        /// Looks the creature up again by ID on every access. Data is null when no creature has
        /// this ID.
        /// </summary>
        public override IAsset Source => GameData.Creatures.Find(type => type.ID == ID);
        public CreatureType Data => Source as CreatureType;

        public CreatureDiscoveryCard(CreatureType creatureType) : base(creatureType)
        {

        }

        /// <summary>
        /// Runs from the base constructor through Init. AddEntry skips null assets and IDs already
        /// present, so a spell shared by two attacks yields only one entry.
        /// </summary>
        public override void CreateEntries()
        {
            base.CreateEntries();

            foreach(var biome in GetBiomes())
            {
                AddEntry(biome);
            }

            // Creatures without an encounter entity get no attack, effect or loot entries.
            var entity = Data.EncounterEntity;
            if (entity != null)
            {
                foreach(var attack in entity.Attacks)
                {
                    AddEntry(attack.Spell);
                }

                foreach(var effect in entity.Effects)
                {
                    AddEntry(effect.Token);
                }

                foreach (var item in GetLoot())
                {
                    AddEntry(item);
                }
            }

            // Lore is added and revealed at once, so every creature card starts with at least one
            // discovered entry.
            AddEntry(Lore);
            RevealEntry(Lore);
            AddEntry(Data.Realm);
        }

        /// <summary>
        /// Returns an empty list when there is no encounter entity. Otherwise it takes abilities of
        /// the GetLoot type whose object is a LootTable, then flattens every loot row into its item
        /// types. Duplicates can remain.
        /// </summary>
        public List<clItemType> GetLoot()
        {
            if (Data?.EncounterEntity == null)
            {
                return new List<clItemType>();
            }

            return Data?.EncounterEntity?.Effects.SelectMany(effect => effect.Abilities)
                   .Where(ability => ability.Type == GameData.AbilityBases_Obj.GetLoot)
                   .Select(ability => ability.Object)
                   .Where(obj => obj is LootTable)
                   .Cast<LootTable>()
                   .SelectMany(table => table.Loot)
                   .SelectMany(loot => loot.GetItemTypes())
                   .ToList();
        }

        public List<EncounterAttack> GetAttacks()
        {
            return Data.EncounterEntity.Attacks;
        }

        /// <summary>
        /// Keeps biomes where the creature's speed value is above zero, and of those only biomes
        /// flagged HasDiscovery.
        /// </summary>
        public List<clBiomeType> GetBiomes()
        {
            return Data.Speed
                       .Where(b => b.Value > 0)
                       .Select(b => b.Biome)
                       .Where(type => type.HasDiscovery)
                       .ToList();
        }

        public List<EncounterEffect> GetEncounterEffects()
        {
            return Data.EncounterEntity.Effects;
        }

        /// <summary>
        /// Returns dwellings whose creature family contains this creature.
        /// </summary>
        public List<clLocationType> GetSpawnLocations()
        {
            return GameData.Dwellings
                           .FindAll(dwelling => dwelling.CreatureFamily.Creatures.Contains(Data))
                           .Cast<clLocationType>().ToList();
        }
    }
}
