/*
 * Card slots that each accept a playable card for one required element. UICardSlot is the slot
 * data, and UICardSlotGroup keeps its views ordered by each slot's element position in
 * GameData.Elements, resorting after creation, additions and removals. UICardSlotView shows the
 * element icon, the slotted card and two indicators that start hidden, and it forwards pointer
 * enter and exit to assignable callbacks.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using VALSAFEN;

public class UICardSlot : UIBaseSlot<PlayableCard>
{
    public Element RequiredElement;

    public UICardSlot(Element requiredElement)
    {
        RequiredElement = requiredElement;
    }
}

public class UICardSlotGroup : UIBaseGroupView<UICardSlot>
{
    public override void CreateGroup(List<UICardSlot> dataList)
    {
        base.CreateGroup(dataList);
        
        // The comparison is assigned after the base creation and then applied with an explicit
        // sort.
        SortingComparison = GetSortingComparison;
        SortItems();
    }

    public override UIBaseDataView<UICardSlot> AddItem(UICardSlot data)
    {
        UIBaseDataView<UICardSlot> result = base.AddItem(data);
        SortItems();
        return result;
    }

    public override bool RemoveItem(UICardSlot data)
    {
        bool result = base.RemoveItem(data);
        SortItems();
        return result;
    }

    /// <summary>
    /// Orders slots by index difference: with Elements [A, B], a B slot compared with an A slot
    /// gives 1 - 0 = 1, so B sorts after A. An element missing from the list has index -1 and sorts
    /// first.
    /// </summary>
    int GetSortingComparison(UICardSlot x, UICardSlot y)
    {
        int indX = GameData.Elements.IndexOf(x.RequiredElement);
        int indY = GameData.Elements.IndexOf(y.RequiredElement);
        return indX - indY;
    }

    public override void SortItems()
    {
        base.SortItems();
    }
}

public class UICardSlotView : UIBaseDataView<UICardSlot>, IPointerEnterHandler, IPointerExitHandler {
    public UIElementView ElementIcon;
    public UIPlayableCardView PlayableCard;

    public UIElementView CanAddElementIndicator;
    public UIElementView CanNotAddElementIndicator;

    public override void Init() {
        base.Init();
        if (PlayableCard != null)
            PlayableCard.OnClick += Click;
    }

    public override void Destroy() {
        base.Destroy();
        if (PlayableCard != null)
            PlayableCard.OnClick -= Click;
    }
    
    public override void InitData() {
        base.InitData();

        if (Data == null) {
            return;
        }
        
        CanAddElementIndicator?.SetData(Data.RequiredElement);
        CanAddElementIndicator?.Hide();
        
        CanNotAddElementIndicator?.SetData(Data.RequiredElement);
        CanNotAddElementIndicator?.Hide();
        
        ElementIcon?.SetData(Data.RequiredElement);
        
        PlayableCard?.SetData(Data.Item);

        // An empty slot hides the card view but keeps the element icon.
        if (Data.Item == null) {
            PlayableCard?.Hide();
            return;
        }
        
        PlayableCard?.Show();
    }

    public void SetItem(PlayableCard item) {
        Data.SetItem(item);
        Refresh();
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        // Only a PlayableCard that passes the slot's filter is stored as the slot's item.
        if (data is PlayableCard item && Data.CanAddDataFilter(item)) {
            Data.Item = item;
            Refresh();
        }
    }

    public Action<UICardSlotView> OnPointerEnterAction { get; set; }
    public Action<UICardSlotView> OnPointerExitAction { get; set; }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnPointerEnterAction?.Invoke(this);   
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerExitAction?.Invoke(this);   
    }

   

    public bool CanSetItem(PlayableCard playableCard)
    {
        // True when the card's type has an element cost for this slot's element; a null card gives
        // false.
        ElementCost cost = playableCard?.CardType.ElementCosts.Find(cost => cost.Element == Data?.RequiredElement);
        return cost != null;
    }
}
