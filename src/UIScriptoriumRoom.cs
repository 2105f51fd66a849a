/*
 * Scriptorium room form where a character forgets one of its spell schools for a magic-score cost,
 * or opens the unlock form to gain one. The flow is stepwise: Show lists characters, a character
 * click lists its schools, and a school click prices the RemoveMagicSchool action and enables the
 * room button if it can be paid. The button then removes the school, queues a
 * ChangeMagicScoreCommand, and calls Show again to reset the selection.
 */
using Cards;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DeInspektor.Attributes;

public class UIScriptoriumRoom : UISpireRoomForm
{
    [AutoReference]
    public UICharactersGroup CharactersGroup;

    public UISpellSchoolItemGroupView SchoolItemGroup;
    public UIIntValueView MagicEnergyCost;
    public UIButton RoomButton;

    /// <summary>
    /// Looked up from the spire on every access rather than cached.
    /// </summary>
    BaseRoom _room => SM.Game.Spire.GetRoom(GameData.Rooms_Obj.Scriptorium);
        
    /// <summary>
    /// Selection state filled by the click handlers; OnRoomClick reads all three.
    /// </summary>
    Character _selectedCharacter;
    SpellClass _selectedSpellClass;
    RoomActionCost _selectedCost;
     
    public override void Awake()
    {
        base.Awake();

        
        CharactersGroup.OnClickItem += OnCharacterClick;
        CharactersGroup.OnCreateItem += OnCharacterViewCreated;

        SchoolItemGroup.OnClickItem += OnSpellSchoolItemClick;

        // The button starts unavailable until a school with an affordable cost is picked.
        RoomButton.onClick.AddListener(OnRoomClick);

        RoomButton.SetAvailable(false);
    }

    /// <summary>
    /// Runs for each character view the group creates and wires its add-school button to the unlock
    /// form for that character.
    /// </summary>
    private void OnCharacterViewCreated(UIBaseDataView<Character> view)
    {
        Debug.Log("UIScriptoriumRoom.OnCharacterViewCreated");
        (view as UICharacterView).AddSpellSchoolButton.onClick.AddListener(() =>
        {
            ShowAddSpellClassForm(view.GetData() as Character);
        });
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);
        ShowCharacters();
    }

    /// <summary>
    /// Resets the form to its first step: every character listed, no schools, button off and cost
    /// shown as 0.
    /// </summary>
    void ShowCharacters()
    {
        CharactersGroup.CreateGroup(SM.Game.Characters);

        SchoolItemGroup?.SetDataList(new List<SpellSchoolItem>());
        SchoolItemGroup?.SetAvailable(false);

        RoomButton.SetAvailable(false);

        MagicEnergyCost.SetValue(0);
    }

    void ShowCharacter()
    {
        RoomButton.SetAvailable(false);

        ShowSchools(_selectedCharacter);

        MagicEnergyCost.SetValue(0);
    }

    /// <summary>
    /// Price is the room's cost for the RemoveMagicSchool action; the button is available only when
    /// that cost can be paid.
    /// </summary>
    void ShowSchool()
    {
        var action = GameData.RoomActions_Obj.RemoveMagicSchool;

        _selectedCost = _room.GetActionCost(action);

        MagicEnergyCost.SetValue(_selectedCost.ScoreCost);

        RoomButton.SetAvailable(_selectedCost.CanPay());
    }

    void OnCharacterClick(Character character)
    {
        _selectedCharacter = character;
        ShowCharacter();
    }

    void OnSpellSchoolItemClick(SpellSchoolItem spellSchool)
    {
        _selectedSpellClass = spellSchool.SpellClass;
        ShowSchool();
    }

    /// <summary>
    /// A character with one spell class or none gets an empty, unavailable list, so its last school
    /// can never be selected for removal. With two classes, two items are created, both marked as
    /// present in the party.
    /// </summary>
    void ShowSchools(Character character)
    {
        if (character.SpellSystem.SpellClasses.Count <= 1)
        {
            SchoolItemGroup?.SetDataList(new List<SpellSchoolItem>());
            SchoolItemGroup?.SetAvailable(false);
            return;
        }

        SchoolItemGroup?.SetAvailable(true);
        SchoolItemGroup.CreateGroup(character.SpellSystem.SpellClasses.Select(spellclass =>
        {
            return new SpellSchoolItem
            {
                Character = character,
                SpellClass = spellclass,
                IsPresentInParty = true,
            };
        }).ToList());
    }

    /// <summary>
    /// The selection is copied to locals before being cleared below. After a successful forget,
    /// Show rebuilds the character list.
    /// </summary>
    void OnRoomClick()
    {
        var character = _selectedCharacter;
        var spellclass = _selectedSpellClass;
        var cost = _selectedCost;

        if (CanForget(cost) == false)
            return;

        ForgetSchool(character, spellclass, cost);

        _selectedSpellClass = null;
        _selectedCost = null;
        RoomButton.SetAvailable(false);

        Show();
    }

    /// <summary>
    /// When the unlock form reports a class unlocked, this form re-runs Show so the character list
    /// reflects the new school.
    /// </summary>
    void ShowAddSpellClassForm(Character character)
    {
        var addSpell = GM.UIManager.CreateForm<UIMagicSchoolUnlockForm>();
        addSpell.OnSpellClassUnlocked = _ =>
        {
            Show();
        };
        addSpell.Show(character);
    }

    /// <summary>
    /// Checks again before acting, then removes the class. It queues the score change as a negative
    /// amount: a ScoreCost of 5 queues a change of -5.
    /// </summary>
    void ForgetSchool(Character character, SpellClass spellClass, RoomActionCost cost)
    {
        if (CanForget(cost) == false)
            return;

        character.SpellSystem.RemoveSpellClass(spellClass);
        
        SM.GameLogic.AddCommand(new ChangeMagicScoreCommand(-cost.ScoreCost, SM.Game.ScoreContainer, spellClass));
    }

    /// <summary>
    /// Returns false when the Scriptorium is not built or no cost was selected; otherwise the
    /// result follows payability.
    /// </summary>
    bool CanForget(RoomActionCost cost)
    {
        var room = GameData.Rooms_Obj.Scriptorium;

        if (room.IsBuilt() == false)
            return false;

        if (cost == null)
            return false;

        var hasMagicEnergy = _selectedCost.CanPay();

        return room.IsBuilt() & hasMagicEnergy;

    }
}
