/*
 * Group view of discovery cards, with all behaviour inherited from UIBaseGroupView.
 */
namespace VALSAFEN.UI
{
    using UnityEngine;

    public class UISpireConversationDiscoveryCardsGroup : UIBaseGroupView<SpireConversationDiscoveryCard>
    {
    }
}
