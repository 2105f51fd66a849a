/*
 * A discovery card for a creature family. Its source is resolved by ID from
 * GameData.CreatureFamilies, and it can list the creatures belonging to that family.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN
{
    public class CreatureFamilyDiscoveryCard : DiscoveryCard
    {
        public CreatureFamily CreatureFamily => Source as CreatureFamily;

        public override IAsset Source => GameData.CreatureFamilies.Find(type => type.ID == ID);

        public CreatureFamilyDiscoveryCard(IAsset data) : base(data)
        {

        }

        /// <summary>
        /// Scans every creature type and compares its Family with the family this card resolves to.
        /// </summary>
        public List<CreatureType> GetCreatures()
        {
            return GameData.Creatures.FindAll(type => type.Family == CreatureFamily);
        }
    }
}
