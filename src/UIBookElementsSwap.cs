/*
 * Panel for swapping one card type in a character's spell deck for another type offered by an
 * AllowSwapElementsCommand. The old card is chosen by clicking an element in the character's
 * element group, and the new one is chosen from the command's card types. Three reactive
 * properties hold the character, old and new picks, and every change re-checks whether Confirm is
 * available. Confirm queues a SwapElementsCommand and refreshes the profile form's element deck,
 * and both showing and hiding clear all picks.
 */
using LogicEngine;
using VALSAFEN.UI;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using VALSAFEN;

public class UIBookElementsSwap : UIBaseElement
{
    public UIElementsGroup CharacterElementsGroup;
    public UIItemTypeView ItemTypeView;
    public UICardTypeGroup CardTypeGroup;
    
    public VALSAFEN.UI.UIButton ConfirmButton, CancelButton;
    
   ReactiveProperty<Character> Character = new ReactiveProperty<Character>();
   ReactiveProperty<CardType> OldElement = new ReactiveProperty<CardType>();
   ReactiveProperty<CardType> NewElement = new ReactiveProperty<CardType>();

   clItemType ItemType;
   
    public override void Init()
    {
        base.Init();

        // Reset runs before the subscriptions, so the immediate first emission of each property
        // sees null and the button starts unavailable.
        Reset();
        OldElement.Subscribe(OnOldElementSelected);
        NewElement.Subscribe(OnNewElementSelected);
        Character.Subscribe(OnCharacterSelected);
        
        ConfirmButton?.onClick.AddListener(OnConfirm);
        CancelButton?.onClick.AddListener(OnCancel);

        CheckConfirmButtonState();

        CardTypeGroup.OnClickItem += OnCardTypeClick;
        CharacterElementsGroup.OnClickItem += OnElementClick;
    }

    void Reset() {
        OldElement.Value = null;
        NewElement.Value = null;
        Character.Value = null;
        ItemType = null;
    }

    void OnElementClick(Element element) {
        if (!Visible) {
            return;
        }

        // Takes the first spell card whose element costs include the clicked element; if none has
        // it, Find yields null and Confirm stays unavailable.
        CardType type = Character.Value.SpellSystem.SpellCards.Find(type => type.ElementCosts.Find(cost => cost.Element == element) != null);

        OldElement.Value = type;
    }

    public override void Destroy()
    {
        base.Destroy();
        CardTypeGroup.OnClickItem -= OnCardTypeClick;
        CharacterElementsGroup.OnClickItem -= OnElementClick;
    }

    void OnCardTypeClick(CardType cardType)
    {
        if (!Visible) {
            return;
        }

        CardTypeGroup.DeselectAll();
        CardTypeGroup.Select(cardType);
        
        NewElement.Value = cardType;
    }


    public void OnCancel() {
        Hide();
    }

    /// <summary>
    /// Any new character invalidates both picks. ReactiveProperty only notifies on a different
    /// value, so assigning the same character again keeps them.
    /// </summary>
    void OnCharacterSelected(Character character) {
        OldElement.Value = null;
        NewElement.Value = null;
        CheckConfirmButtonState();
    }
    
    void CheckConfirmButtonState() {
        ConfirmButton?.SetAvailable(CanConfirm());
    }

    void OnNewElementSelected(CardType element) {
        CheckConfirmButtonState();
    }

    void OnOldElementSelected(CardType element) {
        CheckConfirmButtonState();
    }

    public bool CanConfirm() {
        if (OldElement.Value != null && NewElement.Value != null && Character.Value != null) {
            return true;
        }

        return false;
    }

    void OnConfirm() {
        Confirm();
        Hide();
    }

    void Confirm() {
        if (CanConfirm())
        {
            SM.GameLogic.AddCommand(new SwapElementsCommand(Character.Value, OldElement.Value, NewElement.Value));
            VALSAFEN.GM.UIManager.GetForm<UICharacterProfileForm>()?.CharacterView?.ShowElementsDeck();
        }
    }

    public void Show(Character character, AllowSwapElementsCommand command) {
        // Show() resets every property, so it must run before the character and item type are
        // assigned.
        Show();
        _command = command;
        Character.Value = character;
        ItemType = command.Source as clItemType;
        ItemTypeView?.SetData(ItemType, true);
        CardTypeGroup?.CreateGroup(command.Elements);
    }

    public override void Show() {
        base.Show();
        
        Reset();
        CharacterElementsGroup.DeselectAll();
    }

    public override void Hide() {
        base.Hide();
        
        Reset();
        CharacterElementsGroup.DeselectAll();
    }

    /// <summary>
    /// Clears the new pick directly; the old pick is cleared through OnCharacterSelected only when
    /// the character actually differs.
    /// </summary>
    public void SetCharacter(Character character) {
        CardTypeGroup.DeselectAll();
        NewElement.Value = null;
        Character.Value = character;
    }

    AllowSwapElementsCommand _command;
}
