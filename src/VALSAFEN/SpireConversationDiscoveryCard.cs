/*
 * Discovery card for a spire conversation; its source is looked up by ID in the game's spire
 * conversation list on each read, and the typed property casts that result.
 */
using System;
using LogicEngine;
namespace VALSAFEN
{
    [Serializable]
    public class SpireConversationDiscoveryCard : DiscoveryCard
    {
        public SpireConversation SpireConversation => Source as SpireConversation;

        public override IAsset Source => GameData.SpireConversations.Find(type => type.ID == ID);

        public SpireConversationDiscoveryCard(SpireConversation data) : base(data)
        {
        }
    }
}
