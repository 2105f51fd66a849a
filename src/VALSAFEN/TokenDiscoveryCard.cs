/*
 * Discovery card for a condition token; its source is found by ID in the game's condition token
 * list on each read.
 */
using System;
using LogicEngine;
namespace VALSAFEN
{
    [Serializable]
    public class TokenDiscoveryCard : DiscoveryCard
    {
        public ConditionTokenType TokenType => Source as ConditionTokenType;

        public override IAsset Source => GameData.ConditionTokens.Find(type => type.ID == ID);

        public TokenDiscoveryCard(ConditionTokenType data) : base(data)
        {
        }
    }
}
