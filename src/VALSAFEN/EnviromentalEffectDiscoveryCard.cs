/*
 * Discovery card for an environmental effect whose source data is looked up by ID in
 * GameData.EnviromentalEffects each time Source is read.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;
using Random = UnityEngine.Random;

namespace VALSAFEN
{
    
    [Serializable]
    public class EnviromentalEffectDiscoveryCard : DiscoveryCard
    {
        
        /// <summary>
        /// Becomes null whenever the lookup finds no entry with this ID or the entry isn't an
        /// EnviromentalEffectType.
        /// </summary>
        public EnviromentalEffectType EnviromentalEffectType => Source as EnviromentalEffectType;
        public override IAsset Source => GameData.EnviromentalEffects.Find(type => type.ID == ID);

        
        public EnviromentalEffectDiscoveryCard(EnviromentalEffectType data) : base(data)
        {
        }

        public List<EncounterModifier> GetModifiers()
        {
            // A fresh empty list on every call, so nothing a caller adds to it persists on the
            // card.
            return new List<EncounterModifier>();
        }

    }
}
