/*
 * Card view showing a playable card's type and, for each displayed element cost, how many of that
 * element the owning mage has. Pointer enter and exit are passed on to callbacks assigned by
 * whoever owns the view.
 */
using System;
using LogicEngine;
using VALSAFEN;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using VALSAFEN.UI;
using UnityEngine.EventSystems;

public class UIPlayableCardView : UIBaseDataView<PlayableCard>, IPointerEnterHandler, IPointerExitHandler
{
    public UICardTypeView CardTypeView;
    public VisualSelector VisualSelector;
    public Action<UIPlayableCardView> OnPointerEnterAction { get; set; }
    public Action<UIPlayableCardView> OnPointerExitAction { get; set; }


    public override void InitData()
    {
        base.InitData();
        if(Data == null)
            return;
        
        CardTypeView?.SetData(Data.CardType, true);

        // Stops when the cost group or its view list is absent, so the loop runs only over an
        // existing list.
        if (CardTypeView?.ElementCostGroup?.ViewsList == null)
            return;
        
        foreach (UIElementCostView costView in CardTypeView?.ElementCostGroup?.ViewsList)
        {
            costView.SetCount(GetElementCount(costView.Data.Element));
        }
    }

    private int GetElementCount(Element element)
    {
        // Assumes the card's Owner is a Mage; for any other owner the as cast gives null.
        return (Data.Owner as Mage).GetElementCount(element);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnPointerEnterAction?.Invoke(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerExitAction?.Invoke(this);
    }
}
