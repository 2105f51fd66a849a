using System;
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN
{
    /// <summary>
    /// Card for a hex effect.
    /// </summary>
    [Serializable]
    public class HexEffectDiscoveryCard : DiscoveryCard
    {
        /// <summary>
        /// Null when no hex effect has this card's ID.
        /// </summary>
        public HexEffectType HexEffectType => Source as HexEffectType;

        /// <summary>
        /// Looked up by ID on every access.
        /// </summary>
        public override IAsset Source => GameData.HexEffects.Find(type => type.ID == ID);

        public HexEffectDiscoveryCard(HexEffectType data) : base(data)
        {
        }

        /// <summary>
        /// The abilities the effect applies on the map; throws when Source found no hex effect.
        /// </summary>
        public List<Ability> GetAbilitites()
        {
            return HexEffectType.Abilities;
        }
    }
}
