/*
 * Shows a creature family's discovery card: the icon, name and description come from the family,
 * plus one view for each creature in the family. Each creature's discovery state comes from the
 * global discovery manager. Hide hides and destroys the creature group, so the next InitData
 * rebuilds it.
 */
using VALSAFEN;
using VALSAFEN.UI;
using LogicEngine;
using UnityEngine;

public class UICreatureFamilyDiscoveryCardView : UIBaseDataView<CreatureFamilyDiscoveryCard>
{
    public UIImageView Icon;
    public UITextView Name;
    public UITextView Description;
    public UICreatureGroup CreatureGroup;

    public override void InitData()
    {
        base.InitData();

        Icon?.Show();
        Icon?.SetID(Data.CreatureFamily.ID);
        Name?.SetID(Data.CreatureFamily.Name_TagID);

        Description?.Show();
        Description?.SetID(Data.CreatureFamily.Description_TagID);

        var creatures = Data.GetCreatures();
        CreatureGroup?.SetVisible(!creatures.IsNullOrEmpty(), false);
        CreatureGroup?.CreateGroup(creatures);
        if (CreatureGroup?.ViewsList != null)
        {
            foreach (var item in CreatureGroup?.ViewsList)
            {
                var discoveryEntryView = item.GetComponent<UIDiscoveryEntryView>();
                // Each creature's state is read from the card the discovery manager holds for that
                // creature's ID, not from this family card.
                var card = GM.DiscoveryManager.GetDiscoveryCard(item.Data.ID);
                //if cards are stripped, assume not discovered
                card ??= new CreatureDiscoveryCard(item.Data) { Discovered = false };

                // A new DiscoveryEntry copies only the source, Discovered and IsShown, so the view
                // gets the creature card's state; with a fallback card, Discovered is false.
                discoveryEntryView.SetData(new DiscoveryEntry(card.Source) { Discovered = card.Discovered, IsShown = card.IsShown }); 
            }
        }


    }

    public override void Hide()
    {
        base.Hide();
        Icon.Hide();
        Description?.Hide();
        CreatureGroup?.Hide();
        CreatureGroup?.DestroyGroup();
    }
}
