/*
 * Presents one Mage in the battle UI. InitData pushes the mage's character, token system, spell
 * schools, action costs, deck counters and alive or dead state into child views.
 * DataEventsSubscribe then keeps those views current as the mage's observable values and token
 * collections change. Each handler re-runs one of the update helpers that InitData also calls, so
 * the first display and live updates share one code path. Subscriptions are paired one for one
 * with removals in DataEventsUnsubscribe, so the view can be rebound to another mage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LogicEngine;
using Sirenix.OdinInspector;
using VALSAFEN;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#pragma warning disable 0108

public class UIMageView : UIBaseDataView<Mage>
{
    public UITokenSystemView TokenSystemView;
    public UICharacterView CharacterView;
    public UIObservableIntView Health;
    public UISliderController Health_Slider;
    public UIButton DeckInfoButton;
    public UITextView DeckCount;
    public UITextView DiscardCount;
    public UITextView ExpireCount;
    public UIPlayableCardView PredictedCard;
    public UIPlayableCardGroup PredictedCardsGroup;
    public UISpellSchemeView SpellSchemeView;
    public UIButton Spellbook_Button;
    public UIButton DiscardSpell_Button;
    public UIButton DrawNewHand_Button;
    public UIButton Retreat_Button;
    public UIButton UseItem_Button;
    public UIButton SpecialPower_Button;

    [AutoReference]
    public UIActionCostGroup ActionCostGroup;

    public UIBaseElement DeckInfoPanel;
    public UIElementCostGroup DeckElementsGroup;
    public UIElementCostGroup DiscardElementsGroup;
    public UIDeckPreviewForm DeckPreviewForm;

    public UIBaseElement Alive_Panel;
    public UIBaseElement Dead_Panel;

    public List<UIPlayableCardView> Cards = new List<UIPlayableCardView>();

    public UIBehaviour PointerTriggerArea;
    public Action<UIMageView> OnPointerEnterAction { get; set; }
    public Action<UIMageView> OnPointerExitAction { get; set; }

    public GameObject HasDispelTokenIndicator;
    public GameObject HasBlindnessTokenIndicator;

    public UISpellTargetDataGroup SpellTargetDataGroupUpcoming;
    public UISpellTargetDataGroup SpellTargetDataGroup;
    public UIEnviromentalEffectTargetDataGroup EnviromentalEffectTargetDataGroup;
    public UISpellTargetHighlight SpellTargetHighlight;
    public GameObject SpellBookOpenIdicator;

    public UISpellClassGroupView SpellSchoolsView;
    public UIConditionTokenTypeGroup ActiveTokensGroup;
    public UIConditionTokenTypeGroup ActiveTokensFXGroup;

    private List<ElementCost> _deckElements;
    /// <summary>
    /// Handle for the SpellScheme subscription. Disposing it in DataEventsUnsubscribe stops
    /// OnSpellChange from being called.
    /// </summary>
    private IDisposable spellChangeDisposable;
    /// <summary>
    /// A new instance is created on each subscribe, so a disposed one is never added to again.
    /// </summary>
    private CompositeDisposable activeTokensDisposables;

    public override void Init()
    {
        base.Init();

        // Listeners are cleared before adding, so repeated Init calls leave one toggle handler
        // instead of stacking several.
        DeckInfoButton?.onClick.RemoveAllListeners();
        DeckInfoButton?.onClick.AddListener(() =>
        {
            if (DeckInfoPanel.Visible)
                HideDeckInfo();
            else
                ShowDeckInfo();
        });
    }

    public void ShowDeckInfo()
    {
        // With no mage bound there is nothing to preview, so the panel stays hidden.
        if (Data == null)
            return;

        DeckInfoPanel?.SetVisible(true);
        DeckPreviewForm?.SetMage(Data);
    }

    public void HideDeckInfo()
    {
        DeckInfoPanel?.SetVisible(false);
    }

    public override void InitData()
    {
        base.InitData();
        
        if (Data == null)
        {
            CharacterView.SetData(null);
            return;
        }

        CharacterView?.SetData(Data.Character);
        if (TokenSystemView != null)
        {
            // The token view is told to skip these six condition types. The list is rebuilt on
            // every InitData.
            TokenSystemView.IgnoreTokenTypesList = new List<ConditionTokenType>()
            {
                GameData.ConditionTokens_Obj.Damage,
                GameData.ConditionTokens_Obj.Poison,
                GameData.ConditionTokens_Obj.Fear,
                GameData.ConditionTokens_Obj.Fatigue,
                GameData.ConditionTokens_Obj.Infection,
                GameData.ConditionTokens_Obj.Toxicity
            };
        }

        TokenSystemView.SetData(Data.GetTokenSystem);

        SpellSchoolsView.SetDataList(Data.Character.SpellSystem.SpellClasses);
        CreateActionCosts();
        UpdateDeckCounters();
        UpdateHasActionIndication();
        // Predicted cards from a previously bound mage are cleared rather than carried over. The
        // target groups below are cleared for the same reason.
        PredictedCardsGroup?.DestroyGroup();
        SetDeadVisuals(Data.IsDead.Value);

        SpellSchemeView.SetOwner(Data);
        SpellTargetDataGroup?.DestroyGroup();
        EnviromentalEffectTargetDataGroup?.DestroyGroup();
        UpdateBlindnessAndDispelTokenIndicators();

        // The FX group is filled with the tokens that are already active. Later additions,
        // removals and resets arrive through the ActiveTokens subscriptions.
        ActiveTokensFXGroup?.CreateGroup(Data.ActiveTokens.ToList());
    }

    /// <summary>
    /// Builds exactly four cost entries, one for each slot index from 0 to 3, from the mage's extra
    /// action cost for that slot. UpdateActionCostIndicators then marks which slots are available
    /// and which one is selected.
    /// </summary>
    private void CreateActionCosts()
    {
        List<ActionCost> actionCostsList = new List<ActionCost>();
        for (int i = 0; i < 4; i++)
        {
            ConditionToken actionCost = Data.GetExtraActionCost(i);
            actionCostsList.Add(new ActionCost(actionCost));
        }

        if (ActionCostGroup != null)
        {
            ActionCostGroup.CreateGroup(actionCostsList);
            UpdateActionCostIndicators();
        }
    }

    /// <summary>
    /// Slots with an index below ActionsPerformed count as spent and are shown unavailable, and the
    /// first unspent slot is selected. For example, with four views and ActionsPerformed at 2,
    /// views 0 and 1 are unavailable, views 2 and 3 are available, and view 2 is selected. At 4 or
    /// more, the count check fails and nothing is selected.
    /// </summary>
    private void UpdateActionCostIndicators()
    {
        if (ActionCostGroup == null)
            return;

        // Clearing every selection first leaves only the slot chosen below selected.
        ActionCostGroup.DeselectAll();
        for (int i = 0; i < ActionCostGroup.ViewsList.Count; i++)
        {
            // Cost data is refreshed per slot as well, because the base cost may have changed
            // since the group was created.
            ConditionToken actionCost = Data.GetExtraActionCost(i);
            ActionCostGroup.ViewsList[i].SetData(new ActionCost(actionCost));
            ActionCostGroup.ViewsList[i].SetAvailable(i > Data.ActionsPerformed.Value - 1);
        }

        if (ActionCostGroup.ViewsList.Count > Data.ActionsPerformed.Value)
            ActionCostGroup.ViewsList[Data.ActionsPerformed.Value].Select();
    }

    /// <summary>
    /// Each handler added here has a matching removal in DataEventsUnsubscribe. Keep the two lists
    /// in step, or a previous mage's events will keep updating this view.
    /// </summary>
    internal override void DataEventsSubscribe()
    {
        base.DataEventsSubscribe();

        Data.Health.OnChanged += OnHealthChange;
        Data.Poison.OnChanged += OnPoisonChange;
        Data.HasAction.OnChanged += OnHasActionChange;
        Data.ActionsPerformed.OnChanged += OnActionPerformedChange;
        Data.IsDead.OnChanged += OnDeadChange;
        Data.TokenSystem.OnTokenPowerAdded += OnTokenPowerChange;
        Data.TokenSystem.OnTokenPowerRemoved += OnTokenPowerChange;
        // This observable returns a disposable instead of using +=, so the handle is kept for
        // disposal later.
        spellChangeDisposable = Data.SpellScheme.Subscribe(OnSpellChange);
        Data.ActionBaseCost.OnChanged += OnBaseCostChange;

        // These collection subscriptions are kept together and disposed in
        // DataEventsUnsubscribe.
        activeTokensDisposables = new CompositeDisposable();
        activeTokensDisposables.Add(Data.ActiveTokens.ObserveAdd().Subscribe(OnActiveTokenAdded));
        activeTokensDisposables.Add(Data.ActiveTokens.ObserveRemove().Subscribe(OnActiveTokenRemoved));
        activeTokensDisposables.Add(Data.ActiveTokens.ObserveReset().Subscribe(OnActiveTokenClear));
    }

    /// <summary>
    /// A reset of the ActiveTokens collection empties both token groups.
    /// </summary>
    private void OnActiveTokenClear(Unit obj)
    {
        ActiveTokensGroup?.DestroyGroup();
        ActiveTokensFXGroup?.DestroyGroup();
    }

    private void OnBaseCostChange(Observable<int> arg1, int arg2, int arg3)
    {
        UpdateActionCostIndicators();
    }

    /// <summary>
    /// Adding or removing any token power re-checks the blindness and dispel indicators.
    /// </summary>
    private void OnTokenPowerChange(ConditionToken arg1, int arg2)
    {
        UpdateBlindnessAndDispelTokenIndicators();
    }

    private void UpdateBlindnessAndDispelTokenIndicators()
    {
        // Each indicator is shown while FindToken returns a token of that type, and hidden while
        // it returns null.
        HasBlindnessTokenIndicator?.SetVisible(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Blindness) != null);
        HasDispelTokenIndicator?.SetVisible(Data.TokenSystem.FindToken(GameData.ConditionTokens_Obj.Dispel) != null);
    }

    private void OnDeadChange(Observable<bool> obj, bool oldVal, bool newVal)
    {
        SetDeadVisuals(Data.IsDead.Value);
    }

    /// <summary>
    /// Exactly one of the two panels is visible for a given state.
    /// </summary>
    private void SetDeadVisuals(bool isDead)
    {
        Alive_Panel?.SetVisible(!isDead);
        Dead_Panel?.SetVisible(isDead);
    }

    private void OnActionPerformedChange(Observable<int> obj, int oldVal, int newVal)
    {
        UpdateActionCostIndicators();
    }

    private void OnHasActionChange(Observable<bool> obj, bool oldVal, bool newVal)
    {
        UpdateHasActionIndication();
    }

    private void UpdateHasActionIndication()
    {
        // All card views and the draw-new-hand button take their availability from this same
        // HasAction flag.
        var hasAction = Data.HasAction.Value;
        Cards.ForEach(view => view.SetAvailable(hasAction));
        DrawNewHand_Button.SetAvailable(hasAction);
    }

    private void OnSpellChange(SpellScheme spell)
    {
        SpellSchemeView?.SetData(spell);
        // A null scheme clears the view's data and then hides it.
        SpellSchemeView?.SetVisible(spell != null);
    }

    internal override void DataEventsUnsubscribe()
    {
        base.DataEventsUnsubscribe();

        Data.Health.OnChanged -= OnHealthChange;
        Data.Poison.OnChanged -= OnPoisonChange;
        Data.HasAction.OnChanged -= OnHasActionChange;
        Data.ActionsPerformed.OnChanged -= OnActionPerformedChange;
        Data.IsDead.OnChanged -= OnDeadChange;
        Data.TokenSystem.OnTokenPowerAdded -= OnTokenPowerChange;
        Data.TokenSystem.OnTokenPowerRemoved -= OnTokenPowerChange;
        // These two are disposed rather than removed with -=. The null checks cover an unsubscribe
        // that runs before any subscribe.
        spellChangeDisposable?.Dispose();
        activeTokensDisposables?.Dispose();
        Data.ActionBaseCost.OnChanged -= OnBaseCostChange;
    }

    private void OnActiveTokenRemoved(CollectionRemoveEvent<ConditionTokenType> obj)
    {
        // Removals and additions are mirrored into both token groups, so the plain list and the FX
        // list hold the same tokens.
        ActiveTokensGroup?.RemoveData(obj.Value);
        ActiveTokensFXGroup?.RemoveData(obj.Value);
    }

    private void OnActiveTokenAdded(CollectionAddEvent<ConditionTokenType> obj)
    {
        ActiveTokensGroup?.AddData(obj.Value);
        ActiveTokensFXGroup?.AddData(obj.Value);
    }

    private void OnPoisonChange(Observable<int> obj, int oldVal, int newVal)
    {
    }

    private void OnHealthChange(Observable<int> obj, int oldVal, int newVal)
    {
        // The slider is given the new health value directly.
        Health_Slider?.SetValue(newVal);
    }

    /// <summary>
    /// Public so that callers can refresh the three pile counts. Apart from InitData, nothing in
    /// this class calls it.
    /// </summary>
    public void UpdateDeckCounters()
    {
        DeckCount?.SetValue(Data.Deck.Count);
        DiscardCount?.SetValue(Data.Discard.Count);
        ExpireCount?.SetValue(Data.Expire.Count);
    }

    public void ShowSelection(bool visible = true)
    {
        // Passes the flag straight to the base view's selection state.
        SetSelected(visible);
    }

    public void OnPointerEnter()
    {
        // Forwards to whichever callback the owner assigned. Nothing happens if none is set.
        OnPointerEnterAction?.Invoke(this);
    }

    public void OnPointerExit()
    {
        OnPointerExitAction?.Invoke(this);
    }

    public override void RightClick()
    {
        base.RightClick();

        // After the base handling, this opens a profile form for the mage's character. If
        // CreateForm yields null, no form is shown.
        UICharacterProfileForm characterProfileForm = GM.UIManager.CreateForm<UICharacterProfileForm>();
        characterProfileForm?.Show(Data.Character);
    }
}
