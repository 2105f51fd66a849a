/*
 * Discovery card for a biome. The biome is looked up by ID on every access, and CreateEntries adds
 * the lore, then encounter modifiers, creatures, resources and location types whose biome lists
 * contain that biome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeInspektor.Attributes;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN
{
    [Serializable]
    public class BiomeDiscoveryCard : DiscoveryCard
    {
        public clBiomeType Data => Source as clBiomeType;

        /// <summary>
        /// Find returns the first biome with a matching ID, or null when none matches, which makes
        /// Data null as well.
        /// </summary>
        public override IAsset Source => GameData.Biomes.Find(type => type.ID == ID);

        public BiomeDiscoveryCard(clBiomeType data) : base(data)
        {
        }

        public override void CreateEntries()
        {
            base.CreateEntries();
            
            AddEntry(Lore);
            // Lore is the only entry passed to RevealEntry here; the others are only added.
            RevealEntry(Lore);

            foreach (EncounterModifier encounterModifier in GetModifiers())
            {
                AddEntry(encounterModifier);
            }

            foreach (CreatureType creatureType in GetCreatures())
            {
                AddEntry(creatureType);
            }
            
            foreach (clItemType resources in GetResources())
            {
                AddEntry(resources);
            }

            foreach (clLocationType locationType in GetLocations())
            {
                AddEntry(locationType);
            }
        }
        
        public List<CreatureType> GetCreatures()
        {
            return GameData.Creatures.Where(c => c.Biomes.Contains(Data)).ToList();
        }

        public List<clLocationType> GetLocations()
        {
            return GameData.LocationTypes.Where(c => c.Biomes.Contains(Data)).ToList();
        }

        public List<clItemType> GetResources()
        {
            return GameData.Items.FindAll(type => type.Biomes.Contains(Data));
        }

        public List<EncounterModifier> GetModifiers()
        {
            return new List<EncounterModifier>();
        }
    }
}
