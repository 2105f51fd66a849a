/*
 * Lets the player move characters between the spire list and the player party, which is capped at
 * five members. Start trims the party, builds both character groups, and wires the clicks, party
 * member events, profile form event and buttons; OnDestroy removes these handlers. A single click
 * selects a character and shows the add or remove button for its side, while a double click moves
 * it at once. Every transfer changes SM.Game.PlayerParty, rebuilds both groups and clears the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

public class UIPartyManagmentController : MonoBehaviour
{
    public UICharactersGroup SpireCharactersGroup;
    public UICharactersGroup PartyCharactersGroup;
    public UIButton AddToPartyButton;
    public UIButton RemoveFromPartyButton;
    private Character _character;

    void Start()
    {
        // Trimming runs before CreateGroups so both lists are built from a party that already fits
        // the limit.
        RemoveExcessiveCharactersFromParty();
        CreateGroups();
        SpireCharactersGroup.OnClickItem += OnClickCharacter;
        PartyCharactersGroup.OnClickItem += OnClickCharacter;
        SM.Game.PlayerParty.Members.OnAddItem += OnPartyMemberAdded;
        SM.Game.PlayerParty.Members.OnRemoveItem += OnPartyMemberRemoved;
        UICharacterProfileForm.OnProfileShow += OnProfileShow;
        AddToPartyButton.onClick.AddListener(AddToParty);
        RemoveFromPartyButton.onClick.AddListener(RemoveFromParty);
        OnClickCharacter(null);
        AddToPartyButton.Hide();
        RemoveFromPartyButton.Hide();
        
        DoubleClickSetup();
        SetupAddToPartyButtonState();
    }

    private void RemoveExcessiveCharactersFromParty()
    {
        // Drops members from the end until five remain; seven members, for example, lose the last
        // two.
        while (SM.Game.PlayerParty.Members.Count > 5)
        {
            SM.Game.PlayerParty.RemoveMember(SM.Game.PlayerParty.Members.Last());
        }
    }

    void OnProfileShow(Character character)
    {
        Debug.Log($"UIPartyManagementController.cs.OnProfileShow");
        OnClickCharacter(character);
    }

    private void OnDestroy()
    {
        SM.Game.PlayerParty.Members.OnAddItem -= OnPartyMemberAdded;
        SM.Game.PlayerParty.Members.OnRemoveItem -= OnPartyMemberRemoved;
        SpireCharactersGroup.OnClickItem -= OnClickCharacter;
        PartyCharactersGroup.OnClickItem -= OnClickCharacter;
        UICharacterProfileForm.OnProfileShow -= OnProfileShow;
    }

    void DoubleClickSetup()
    {
        // Both groups feed one property, and SetValueAndForceNotify makes a repeated click on the
        // same character emit again.
        var itemClicked = new ReactiveProperty<Character>();
        SpireCharactersGroup.OnClickItem += item =>
        {
            itemClicked.SetValueAndForceNotify(item);
        };
        PartyCharactersGroup.OnClickItem += item =>
        {
            itemClicked.SetValueAndForceNotify(item);
        };

        // Clicks are collected until 300 ms pass with no further non-null click, and a batch of
        // two or more clicks on one character counts as a double click. For example, A clicked
        // twice within 300 ms gives [A, A] and fires, while A then B is dropped.
        Observable
            .Buffer(itemClicked.SkipLatestValueOnSubscribe(),
                itemClicked
                    .Where(l => l != null)
                    .Throttle(TimeSpan.FromMilliseconds(300)))
            .Where(xs => xs.Count >= 2 && xs.Distinct().Count() == 1)
            .Subscribe(xs =>
            {
                OnItemDoubleClick(xs[0]);
            });
    }

    void SetupAddToPartyButtonState()
    {
        if (AddToPartyButton == null)
        {
            return;
        }

        // The party member add and remove handlers rerun this, so the button becomes unavailable
        // at five members and available again below five.
        AddToPartyButton.SetAvailable(SM.Game.PlayerParty.Members.Count < 5);
    }

    void OnItemDoubleClick(Character character)
    {
        TransferCharacter(character);
    }

    void RemoveFromParty()
    {
        if (_character == null)
        {
            return;
        }
        
        TransferToSpire(_character);
    }

    /// <summary>
    /// Unlike TransferCharacter, this path does not check the member count itself.
    /// </summary>
    void AddToParty()
    {
        if (_character == null)
        {
            return;
        }
        
        TransferToParty(_character);
    }

    void CreateGroups()
    {
        SpireCharactersGroup.CreateGroup(GetSpireCharacters());
        PartyCharactersGroup.CreateGroup(GetPartyCharacters());
    }

    void OnClickCharacter(Character character)
    {
        // Choosing the character that is already selected, including null when nothing is
        // selected, does nothing.
        if (character == _character)
        {
            return;
        }
        
        SelectCharacter(character);
    }

    void SelectCharacter(Character character)
    {
        _character = character;

        AddToPartyButton.Hide();
        RemoveFromPartyButton.Hide();

        // The side is decided by whether the spire group's data holds the character; any other
        // character is treated as a party member and gets the remove button.
        if (character == null)
        {
            PartyCharactersGroup.DeselectAll();
            SpireCharactersGroup.DeselectAll();
            AddToPartyButton.Hide();
            RemoveFromPartyButton.Hide();
        }
        else if (SpireCharactersGroup.DataList.Contains(_character))
        {
            PartyCharactersGroup.DeselectAll();
            SpireCharactersGroup.Select(character);
            AddToPartyButton.Show();
        }
        else
        {
            SpireCharactersGroup.DeselectAll();
            PartyCharactersGroup.Select(character);
            RemoveFromPartyButton.Show();
        }

        if (character != null)
        {
            // If a character profile form is open, it is switched to the newly selected character.
            if (GM.UIManager.ActiveForms.Any(form => form.GetComponent<UICharacterProfileForm>()))
            {
                (GM.UIManager.ActiveForms.Find(form => form.GetComponent<UICharacterProfileForm>()) as
                    UICharacterProfileForm).Show(character);
            }
        }
    }

    void TransferCharacter(Character character)
    {
        // A double click moves the character to the other side. Joining the party through a double
        // click respects the 5-member limit.
        if (GetSpireCharacters().Contains(character))
        {
            if (SM.Game.PlayerParty.Members.Count < 5)
            {
                TransferToParty(character);
            }
        }
        else
        {
            TransferToSpire(character);
        }
    }

    void TransferToParty(Character character)
    {
        // Both groups are rebuilt from the changed party, and then the selection is cleared.
        SM.Game.PlayerParty.AddMember(character);
        CreateGroups();
        OnClickCharacter(null);
    }

    void TransferToSpire(Character character)
    {
        SM.Game.PlayerParty.RemoveMember(character);
        CreateGroups();
        OnClickCharacter(null);
    }

    List<Character> GetPartyCharacters()
    {
        List<Character> characters = new List<Character>();
        characters.AddRange(SM.Game.PlayerParty.Members.Cast<Character>());

        return characters;
    }

    List<Character> GetSpireCharacters()
    {
        List<Character> charactersInSpire = new List<Character>();
        // Spire characters are all game characters not currently in the player party, so the two
        // lists share no character.
        charactersInSpire.AddRange(
            SM.Game.Characters.FindAll(character => !SM.Game.PlayerParty.Members.Contains(character))
        );

        return charactersInSpire;
    }

    void OnPartyMemberAdded(IPartyMember member)
    {
        SetupAddToPartyButtonState();
    }

    void OnPartyMemberRemoved(IPartyMember member)
    {
        SetupAddToPartyButtonState();
    }
}
