/*
 * Discovery card for an environmental condition that keeps only an ID and finds its source data by
 * matching that ID against GameData.EnvironmentConditions on every access.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;
using Random = UnityEngine.Random;

namespace VALSAFEN
{
    
    [Serializable]
    public class EnviromentalConditionDiscoveryCard : DiscoveryCard
    {
        
        /// <summary>
        /// The as-cast gives null when Source finds nothing or finds an asset of another type.
        /// </summary>
        public EnviromentalConditionType EnviromentalConditionType => Source as EnviromentalConditionType;
        public override IAsset Source => GameData.EnvironmentConditions.Find(type => type.ID == ID);

        
        public EnviromentalConditionDiscoveryCard(EnviromentalConditionType data) : base(data)
        {
        }

        public List<EncounterModifier> GetModifiers()
        {
            // Returns a new empty list on each call, so callers can add to it without changing the
            // card.
            return new List<EncounterModifier>();
        }
    }
}
