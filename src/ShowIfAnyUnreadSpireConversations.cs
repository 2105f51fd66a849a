/*
 * Every frame, shows the target while any spire conversation card whose unlocking chapter is among
 * the campaign's completed maps has not been shown yet. Cards with no unlocking chapter never
 * count.
 */
using VALSAFEN;

using System.Linq;

using UnityEngine;

public class ShowIfAnyUnreadSpireConversations : MonoBehaviour
{
    public GameObject Target;

    // Update is called once per frame
    void Update()
    {
        if (Target != null)
        {
            bool isNew = IsNewSpireConversations();

            // SetActive is called only when the state differs, so nothing changes on steady
            // frames.
            if (Target.activeSelf != isNew)
                Target.SetActive(isNew);
        }
    }

    bool IsNewSpireConversations()
    {
        return GM.DiscoveryManager.GetCardsByCategory(EDiscoveryCategory.SPIRE_CONVERSATIONS)
            .Cast<SpireConversationDiscoveryCard>()
            .Where(x => x.SpireConversation.UnlockingChapter != null && LogicEngine.SM.Game.Campaign.CompletedMaps.Contains(x.SpireConversation.UnlockingChapter))
            .Any(x => !x.IsShown);
    }
}
