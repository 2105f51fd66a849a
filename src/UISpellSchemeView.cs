/*
 * Binds a SpellScheme to its UI. InitData fills the spell type's card slots, element counters and
 * cast and selection state, and places the cards already in the scheme. DataEventsSubscribe then
 * listens to the scheme's reactive card list, element counters and completion flag, so later
 * changes update the same views. Card additions and removals find their slot in the spell type's
 * card slot group, and element changes recount which element icons are lit. Pointer and card-slot
 * hover events are passed on to callbacks that the owner assigns. All subscriptions live in one
 * CompositeDisposable, which is replaced each time the view subscribes.
 */
using System;
using System.Collections.Generic;
using UniRx;
using VALSAFEN.UI;
using Sirenix.Utilities;
using UnityEngine;
using Cards;
using System.Linq;
using UnityEngine.EventSystems;
using VALSAFEN;

public class UISpellSchemeView : UIBaseDataView<SpellScheme>, IPointerEnterHandler, IPointerExitHandler
{
    public UISpellTypeView SpellType;
    public UIElementCounterGroup ElementCounterGroup;

    public Action<UISpellSchemeView> OnPointerEnterAction { get; set;}
    public Action<UISpellSchemeView> OnPointerExitAction { get; set; }
    
    public Action<UICardSlotView> OnPointerEnterCardSlotView;
    public Action<UICardSlotView> OnPointerExitCardSlotView;

    public UIBaseElement CastActive;

    public UIBaseElement SelectionIndicator;

    private Mage _owner;

    private CompositeDisposable _subscriptions = new CompositeDisposable();

    public override void InitData()
    {
        base.InitData();

        if (Data == null)
        {
            return;
        }

        if (SpellType != null)
        {
            // Forced, so a new scheme of the same spell type gets empty slots again.
            SpellType.SetData(Data.SpellType, true);
            // Slot hover events from the nested spell type view go out through this view's own
            // callbacks. The callbacks are read when the event fires, so they can be assigned
            // after InitData.
            SpellType.OnPointerEnterCardSlotView = (view) => OnPointerEnterCardSlotView?.Invoke(view);
            SpellType.OnPointerExitCardSlotView = (view) => OnPointerExitCardSlotView?.Invoke(view);
        }

        ElementCounterGroup?.CreateGroup(Data.ElementCounters.ToList());
        CastActive?.SetVisible(Data.IsComplete.Value);

        SetSelected(Data.IsComplete.Value);
        
        // Cards already in the scheme are placed here, because ObserveAdd only reports cards added
        // after the subscription.
        Data.Cards.ForEach(AddCard);
    }

    public void SetOwner(Mage mage)
    {
        _owner = mage;
    }

    private void OnCardRemove(CollectionRemoveEvent<PlayableCard> obj)
    {
        var card = obj.Value;

        RemoveCard(card);
        CheckIfCanCombine();
    }

    private void RemoveCard(PlayableCard card)
    {
        // Finds the slot holding this card by reference. Clearing that slot frees it for a later
        // AddCard.
        var view = (UICardSlotView)SpellType.CardSlotGroup.ViewsList.Find(view => view.Data.Item == card);

        view.SetItem(null);
    }

    private void OnCardAdd(CollectionAddEvent<PlayableCard> obj)
    {
        var card = obj.Value;

        AddCard(card);
        CheckIfCanCombine();
    }

    private void AddCard(PlayableCard card)
    {
        // Takes the first empty slot, in list order, whose filter accepts the card. For example,
        // with slots [filled, empty fire-only, empty any] a card the fire filter rejects goes into
        // the third slot.
        var view = (UICardSlotView)SpellType.CardSlotGroup.ViewsList.Find(view => view.Data.Item == null && view.Data.CanAddDataFilter(card));

        view.SetItem(card);
    }

    internal override void DataEventsSubscribe()
    {
        base.DataEventsSubscribe();
        
        // A disposed CompositeDisposable disposes anything added to it afterwards, so a fresh
        // instance is needed before new subscriptions are added.
        _subscriptions.Dispose();
        _subscriptions = new CompositeDisposable();
        
        _subscriptions.Add(Data.IsComplete.Subscribe(OnIsComplete));
        
        _subscriptions.Add(Data.Cards.ObserveAdd().Subscribe(OnCardAdd));
        _subscriptions.Add(Data.Cards.ObserveRemove().Subscribe(OnCardRemove));
        
        _subscriptions.Add(Data.ElementCounters.ObserveAdd().Subscribe(OnElementAdd));
        _subscriptions.Add(Data.ElementCounters.ObserveRemove().Subscribe(OnElementRemove));

        // Only the counters present now get a CurrentVal subscription. Counters added later reach
        // the UI through OnElementAdd.
        Data.ElementCounters.ForEach((counter) =>
        {
            _subscriptions.Add(counter.CurrentVal.Subscribe(OnCurrentValChange));
        });
    }

    private void OnCurrentValChange(int val)
    {
        UpdateElementsUI();
    }

    internal override void DataEventsUnsubscribe()
    {
        base.DataEventsUnsubscribe();
        
        _subscriptions.Dispose();
    }

    private void OnIsComplete(bool val)
    {
        CastActive?.SetVisible(Data.IsComplete.Value);
        
        CheckIfCanCombine();
    }
    /// <summary>
    /// Gathers every player mage's scheme and the scheme views of the battle controller's mages.
    /// For each other scheme whose completion state differs from this one, it looks up a combo
    /// spell for the two spell types and updates the combine icon on both views.
    /// </summary>
    private void CheckIfCanCombine()
    {
        List<SpellScheme> allPlayerSchemes = CardBattleState.instance.PlayerMages.Select(mage => mage.SpellScheme.Value).ToList();

        List<UISpellSchemeView> allSchemeViews = Cards.BattleController.instance.Mages.Select(view => view.SpellSchemeView).ToList();
        
        foreach (var item in allPlayerSchemes)
        {
            if (item == null || item == Data)
            {
                continue;
            }
            
            if (item.IsComplete.Value != Data.IsComplete.Value)
            {
                var combo = LogicEngine.ComboSpellType.FindComboSpell(Data.SpellType, item.SpellType);

                var view = allSchemeViews.Find(view => view.Data == item);
                
                SpellType.CanBeCombinedIcon?.SetVisible(combo != null);
                view.SpellType.CanBeCombinedIcon?.SetVisible(combo != null);
                
                SpellType.CanBeCombinedIcon?.SetVisible(false);
                view.SpellType.CanBeCombinedIcon?.SetVisible(false);
            }
        }
    }

    private void OnElementAdd(CollectionAddEvent<ElementCounter> e)
    {
        ElementCounterGroup?.AddItem(e.Value);
        UpdateElementsUI();
    }

    private void OnElementRemove(CollectionRemoveEvent<ElementCounter> e)
    {
        ElementCounterGroup?.RemoveItem(e.Value);
        UpdateElementsUI();
    }

    private void UpdateElementsUI()
    {
        // Expands the counters into one entry per point. For example, Fire=2 and Water=1 give
        // [Fire, Fire, Water].
        List<LogicEngine.Element> elementsToLightUp = new List<LogicEngine.Element>();
        
        foreach (var item in Data.ElementCounters)
        {
            for (int i = 0; i < item.CurrentVal.Value; i++)
            {
                elementsToLightUp.Add(item.Element);
            }
        }

        if  (SpellType?.ElementsGroup != null)
        {
            // Each lit icon uses up one matching entry. With two Fire entries and three Fire
            // icons, the first two Fire icons light and the third does not.
            foreach (var item in SpellType.ElementsGroup.ViewsList)
            {
                if (elementsToLightUp.Contains(item.Data))
                {
                    item.SetSelected(true);
                    elementsToLightUp.Remove(item.Data);
                }
                else
                {
                    item.SetSelected(false);
                }
            }
        }
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        OnPointerEnterAction?.Invoke(this);
    }

     public void OnPointerExit(PointerEventData eventData)
     {
         OnPointerExitAction?.Invoke(this);
     }

    /// <summary>
    /// Only toggles SelectionIndicator, separately from SetSelected. Calling it with no argument
    /// shows the indicator.
    /// </summary>
    public void ShowSelection(bool selected = true)
    {
        SelectionIndicator?.SetVisible(selected);
    }
}
