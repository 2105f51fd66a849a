/*
 * Runs the healing altar screen. It lists characters that have ailments, then a chosen character's
 * ailments, prices the chosen ailment through the altar room, and issues a heal command after
 * confirmation. The selection lives in three fields that the click handlers set in order:
 * character, then trait and cost. After a heal command executes for the selected character, the
 * ailment list is rebuilt, and the character list is rebuilt too once that character has none
 * left.
 */
using Cards;
using DG.Tweening;
using LogicEngine;
using static LogicEngine.GameData;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Events;

public class UIAltarOfRestorationRoom : UISpireRoomForm
{
    [AutoReference]
    public UICharactersGroup CharactersGroup;
    [AutoReference]
    public UITraitsGroup TraitsGroup;

    public UIIntValueView MagicEnergyCost;

    public VALSAFEN.UI.UIButton HealButton;

    Character _selectedCharacter;
    Trait _selectedTrait;
    RoomActionCost _selectedCost;

    /// <summary>
    /// Looked up from the spire on every access rather than cached.
    /// </summary>
    BaseRoom _altar
    {
        get
        {
            return SM.Game.Spire.GetRoom(Rooms_Obj.AltarOfRestoration);
        }
    }

    public override void Awake()
    {
        base.Awake();

        CharactersGroup.OnClickItem += OnCharacterClick;
        TraitsGroup.OnClickItem += OnTraitClick;

        GameLogic.OnCommandExecute += OnCommandExecute;

        HealButton.onClick.AddListener(OnHealClick);
        // Stays disabled until an ailment is clicked.
        HealButton.SetAvailable(false);
    }

    public override void Destroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;

        base.Destroy();
    }

    void OnCommandExecute(ICommand command)
    {
        HealAilmentCommand healCommand = command as HealAilmentCommand;

        if(healCommand != null && healCommand.Character == _selectedCharacter)
        {
            ShowAilments(_selectedCharacter);

            if(_selectedCharacter.TraitSystem.GetAilments().Count == 0)
            {
                ShowCharacters();
            }
        }
    }

    public override void Show(RectTransform parent = null)
    {
        base.Show(parent);

        // Filter characters that have ailments
        ShowCharacters();
    }

    void ShowCharacters()
    {
        CharactersGroup.CreateGroup(SM.Game.Characters.FindAll(character => character.TraitSystem.GetAilments().Count > 0));
    }

    void OnCharacterClick(Character character)
    {
        _selectedCharacter = character;
        // Choosing a new character invalidates any earlier ailment choice, so healing waits for a
        // fresh trait click.
        HealButton.SetAvailable(false);
        ShowAilments(_selectedCharacter);
    }

    void OnTraitClick(Trait trait)
    {
        _selectedTrait = trait;
        HealButton.SetAvailable(true);

        // The price depends on the ailment's trait group, not on the single trait.
        var cost = _altar.GetActionCost(trait.GetAilmentTraitGroup());

        _selectedCost = cost;

        MagicEnergyCost.SetValue(_selectedCost.ScoreCost);
    }

    void ShowAilments(Character character)
    {
        TraitsGroup.CreateGroup(character.TraitSystem.GetAilments());
    }

    void OnHealClick()
    {
        // Copies taken now, so the confirmation acts on the selection as it was at click time even
        // if the fields change before OK.
        var character = _selectedCharacter;
        var trait = _selectedTrait;
        var cost = _selectedCost;

        if(CanHeal(cost) == false)
        {
            return;
        }

        var confirmForm = VALSAFEN.GM.UIManager.CreateForm<UIHealTraitConfirmationForm>();
        confirmForm?.Show(new ModalDialogData
        {
            TitleTagID = 5083799898408626560,
            DescriptionTagID = 2755674277080476525,
            OnCancel = () => confirmForm?.Hide(),
            OnOK = () => DOVirtual.DelayedCall(0.5f, () =>
            {
                HealAilment(character, trait, cost);
                _selectedTrait = null;
                _selectedCost = null;
                HealButton.SetAvailable(false);
            })
        });
        confirmForm?.SetData(trait);
    }

    void HealAilment(Character character, Trait trait, RoomActionCost cost)
    {
        if(CanHeal(cost) == false)
        {
            return;
        }

        SM.GameLogic.AddCommand(new HealAilmentCommand(character, trait, _selectedCost));
    }

    bool CanHeal(RoomActionCost cost)
    {
        var room = Rooms_Obj.AltarOfRestoration;
        // Healing needs the altar built, a non-null cost and a payable selected cost; any failed
        // check returns false.
        if(room.IsBuilt() == false)
        {
            return false;
        }

        if(cost == null)
        {
            return false;
        }

        bool canPay = _selectedCost.CanPay();

        return room.IsBuilt() && canPay;
    }
}
