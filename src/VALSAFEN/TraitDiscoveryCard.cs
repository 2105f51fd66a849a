/*
 * Discovery card for a trait; its source is looked up by ID among the disease traits only, on each
 * read.
 */
using System;
using LogicEngine;
namespace VALSAFEN
{
    [Serializable]
    public class TraitDiscoveryCard : DiscoveryCard
    {
        public LogicEngine.Trait Trait => Source as LogicEngine.Trait;

        public override IAsset Source => GameData.DiseaseTraits.Find(type => type.ID == ID);

        public TraitDiscoveryCard(LogicEngine.Trait data) : base(data)
        {
        }
    }
}
