/*
 * A discovery card for a danger type, with entries for its environmental effects and its hex
 * effects.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALSAFEN
{
    [Serializable]
    public class DangerDiscoveryCard : DiscoveryCard
    {
        public DangerType Data => Source as DangerType;
        public override IAsset Source => GameData.Dangers.Find(type => type.ID == ID);

        public DangerDiscoveryCard(DangerType data) : base(data)
        {

        }

        /// <summary>
        /// Environmental effects are added as hidden entries. Hex effects are revealed at once.
        /// </summary>
        public override void CreateEntries()
        {
            base.CreateEntries();

            GetEnviromentalEffects()?.ForEach(type => AddEntry(type));
            GetHexEffects()?.ForEach(type =>
            {
                // AddEntry returns null when the hex effect is already an entry, and that null is
                // passed on to RevealEntry.
                var entry = AddEntry(type);
                RevealEntry(entry);
            });
        }

        public List<EnviromentalEffectType> GetEnviromentalEffects()
        {
            return Data.EnvironmentalEffects.Select(x => x.EnviromentalEffect).ToList();
        }

        public List<HexEffectType> GetHexEffects()
        {
            return Data.HexEffects;
        }
    }
}
