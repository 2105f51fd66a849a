/*
 * Splits the player party between three pointmen slots, filled with party members by index, and a
 * party group that shows everyone else. Awake needs SM.Game.PlayerParty to exist. It sets the
 * static instance and hooks command, click and party-member events, and any party change or
 * character death refreshes both groups. Clicking a character raises OnCharacterSelected and opens
 * its profile form, and a click in one group clears the selection in the other. In swap mode,
 * picking two characters swaps them in the party member list, which moves them between slots.
 */
using System;
using System.Linq;
using Cards;
using DG.Tweening;
using LogicEngine;
using Sirenix.Utilities;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIPointMenController : MonoBehaviour
{
    public static UIPointMenController instance;

    [AutoReference]
    public UIButton SwapModeButton;

    [AutoReference] public UICharactersGroup PointmenCharactersGroup;
    [AutoReference] public UICharactersGroup PartyCharactersGroup;

    public Action<Character> OnCharacterSelected;

    private bool _interactable = true;

    private bool _isSwapMode = false;

    /// <summary>
    /// First character picked in swap mode; null while no pick is pending.
    /// </summary>
    private Character _selectedCharacter = null;

    private MovingParty _party => SM.Game?.PlayerParty;

    private void Awake()
    {
        instance = this;
        GameLogic.OnCommandExecute += OnCommand;
        PartyCharactersGroup.OnClickItem += OnCharacterClick;
        PointmenCharactersGroup.OnClickItem += OnCharacterClick;

        PartyCharactersGroup.OnClickItem += OnSelectCharacterInPartyGroup;
        PointmenCharactersGroup.OnClickItem += OnSelectCharacterInPointmenGroup;

        PointmenCharactersGroup.SortingComparison = SortingComparison;
        PartyCharactersGroup.SortingComparison = SortingComparison;
        SwapModeButton.onClick.AddListener(SwitchSwapMode);

        _party.Members.OnAddItem += OnCharactersChange;
        _party.Members.OnRemoveItem += OnCharactersChange;
    }

    private void OnSelectCharacterInPointmenGroup(Character character)
    {
        if (character != null)
        {
            PartyCharactersGroup.DeselectAll();
        }
    }

    private void OnSelectCharacterInPartyGroup(Character character)
    {
        if (character != null)
        {
            PointmenCharactersGroup.DeselectAll();
        }
    }

    private void OnCharactersChange(IPartyMember item)
    {
        UpdatePointmen();
        UpdateCharacterList();
    }

    private void SwitchSwapMode()
    {
        _isSwapMode = !_isSwapMode;

        SetSwapMode(_isSwapMode);
    }

    private void SetSwapMode(bool isSwapMode)
    {
        _isSwapMode = isSwapMode;

        // The selection is cleared on every mode change. Each view in both groups must be a
        // UICharacterView; its swap button is reset and rebound, and RemoveAllListeners keeps
        // repeated toggles from stacking handlers.
        _selectedCharacter = null;

        (PartyCharactersGroup.ViewsList.Cast<UIBaseDataView<Character>>()
            .Concat(PointmenCharactersGroup.ViewsList)).Cast<UICharacterView>().ForEach(view =>
        {
            view.SwapButton.SetSelected(false);
            view.SwapButton.SetVisible(_isSwapMode);
            view.SwapButton.onClick.RemoveAllListeners();
            view.SwapButton.onClick.AddListener(() => OnSwapCharacters(view.Data));
        });

        SwapModeButton.SetSelected(_isSwapMode);
    }

    private void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommand;
        PartyCharactersGroup.OnClickItem -= OnCharacterClick;
        PointmenCharactersGroup.OnClickItem -= OnCharacterClick;

        PartyCharactersGroup.OnSelectItem -= OnSelectCharacterInPartyGroup;
        PointmenCharactersGroup.OnSelectItem -= OnSelectCharacterInPointmenGroup;
        if (_party != null)
        {
            _party.Members.OnAddItem -= OnCharactersChange;
            _party.Members.OnRemoveItem -= OnCharactersChange;
        }
    }

    private void Start()
    {
        SetPointmen();

        UpdatePointmen();
        UpdateCharacterList();
    }

    private void SetPointmen()
    {
        // Creates the three pointmen slots once, with null data for slots past the member count;
        // later updates reuse these views.
        for (int i = 0, count = 3; i < count; i++)
        {
            Character character = null;

            if (_party.Members.Count > i)
            {
                character = (Character)_party.Members[i];
            }

            PointmenCharactersGroup.AddData(character);
        }
    }

    private void OnCommand(ICommand command)
    {
        if (command is CharacterDeathCommand characterDeathCommand)
        {
            // When a pointman dies, each slot is reloaded with the member now at its index and
            // refreshed; both groups are then updated after any death.
            if (IsPointmen(characterDeathCommand.Owner))
            {
                for (var i = 0; i < PointmenCharactersGroup.ViewsList.Count; i++)
                {
                    Character character = null;

                    if (_party.Members.Count > i)
                    {
                        character = (Character)_party.Members[i];
                    }

                    var view = PointmenCharactersGroup.ViewsList[i];
                    view.SetData(character);
                    view.Refresh();
                }
            }

            UpdatePointmen();
            UpdateCharacterList();
        }
    }

    /// <summary>
    /// Slot i takes party member i or null, and it is visible only when that member exists: with
    /// two members, slot 2 gets null and is hidden. SetDataListFromViews then rebuilds the group's
    /// data from its views.
    /// </summary>
    private void UpdatePointmen()
    {
        for (var i = 0; i < PointmenCharactersGroup.ViewsList.Count; i++)
        {
            Character character = null;

            if (_party.Members.Count > i)
            {
                character = (Character)_party.Members[i];
            }

            PointmenCharactersGroup.ViewsList[i].SetData(character);
        }

        for (var i = 0; i < PointmenCharactersGroup.ViewsList.Count; i++)
        {
            PointmenCharactersGroup.ViewsList[i].SetVisible(_party.Members.Count > i);
        }

        PointmenCharactersGroup.SetDataListFromViews();
    }

    private void OnCharacterClick(Character character)
    {
        OnCharacterSelected?.Invoke(character);
        GM.UIManager.CreateForm<UICharacterProfileForm>().Show(character);
    }

    private void OnSwapCharacters(Character character)
    {
        // A second, different pick swaps the two characters and applies the change; picking the
        // selected one again cancels; any other pick becomes the selection. Afterwards only the
        // selected character's swap button stays marked.
        if (_selectedCharacter != null && _selectedCharacter != character)
        {
            _party.Members.Swap(_selectedCharacter, character);
            _selectedCharacter = null;
            ApplyChanges();
        }
        else if (_selectedCharacter == character)
        {
            _selectedCharacter = null;
        }
        else
        {
            _selectedCharacter = character;
        }
        (PartyCharactersGroup.ViewsList.Cast<UIBaseDataView<Character>>()
            .Concat(PointmenCharactersGroup.ViewsList)).Cast<UICharacterView>().ForEach(view =>
        {
            view.SwapButton.SetSelected(_selectedCharacter == view.Data);
        });
    }

    private void ApplyChanges()
    {
        UpdatePointmen();

        // The character list updates 0.1 s later through DOTween, not in this call, after
        // UpdatePointmen has already run.
        DOVirtual.DelayedCall(0.1f,
            UpdateCharacterList);

        PointmenCharactersGroup.DeselectAll();
        PartyCharactersGroup.DeselectAll();
    }

    /// <summary>
    /// Shows slot i only when a member exists at that index and sorts both groups by party index.
    /// It then hides each party view whose character holds a pointmen slot, so each character is
    /// listed in one group only.
    /// </summary>
    private void UpdateCharacterList()
    {
        for (var i = 0; i < PointmenCharactersGroup.ViewsList.Count; i++)
        {
            var view = PointmenCharactersGroup.ViewsList[i];

            if (_party.Members.Count <= i)
            {
                view.Hide();
            }
            else
            {
                view.Show();
                view.SetData(_party.Members[i]);
            }
        }

        PointmenCharactersGroup.SetDataListFromViews();
        PointmenCharactersGroup.SortItems();
        PartyCharactersGroup.SortItems();

        PartyCharactersGroup.ViewsList.ForEach(view =>
        {
            view.SetVisible(!IsPointmen(view.Data));
        });
    }

    /// <summary>
    /// Negative, zero or positive by party index; an empty slot (null) sorts after the members, a
    /// character absent from the party (index -1) first.
    /// </summary>
    private int SortingComparison(Character x, Character y)
    {
        // With members [A, B, C], comparing B with an empty slot gives 1 - 3 = -2, so B sorts
        // first.
        return (x == null ? _party.Members.Count : _party.Members.IndexOf(x)) - (y == null ? _party.Members.Count : _party.Members.IndexOf(y));
    }

    private bool IsPointmen(Character character)
    {
        // Matches by view data, so a null character counts as a pointman whenever a slot is empty.
        return PointmenCharactersGroup.ViewsList.Any(view => view.Data == character);
    }
}
