/*
 * Shows one party's members and food: Show stores the party, opens the form, then binds PartyView
 * and FoodController to it, and Hide clears PartyView by binding null.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIPartyInfoForm : UIForm
{
    [AutoReference]
    public UIPartyView PartyView;

    [AutoReference]
    public UIFoodController FoodController;
    
    private Party _party;

    public override void Init()
    {
        base.Init();

        // The click handler is wired once in Init only when the party view has a characters group,
        // and Destroy removes it under the same check.
        if (PartyView?.CharactersGroup != null)
        {
            PartyView.CharactersGroup.OnClickItem += OnCharacterClick;
        }
    }
    
    public override void Destroy()
    {
        base.Destroy();
        if (PartyView?.CharactersGroup != null)
        {
            PartyView.CharactersGroup.OnClickItem -= OnCharacterClick;
        }
    }

    private void OnCharacterClick(Character character)
    {
    }

    public void Show(Party party)
    {
        _party = party;
        Show();
        PartyView?.SetData(_party);
        FoodController?.Show(_party);
    }

    public override void Hide()
    {
        base.Hide();
        PartyView?.SetData(null);
    }
}
