using System.Collections.Generic;
using Cards;
using DG.Tweening;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;

using LogicEngine;

public class UISpellTypeView : 
    UIBaseDataView<SpellType>,
    IPointerEnterHandler,
    IPointerExitHandler
{
    public UIImageView Icon;

    public UITextView Name;

    public UITargetTypeView Target;

    public UIElementsGroup ElementsGroup;

    public UIAbilityGroup AbilityGroup;

    [UnityEngine.Serialization.FormerlySerializedAs("SplashAbilityGroup")]
    public UIAbilityGroup SplashAbilityRightGroup;
    public UIAbilityGroup SplashAbilityLeftGroup;

    public UIAbilityGroup SelfAbilityGroup;

    public UICardSlotGroup CardSlotGroup;
    private List<UICardSlot> _elementSlots = new List<UICardSlot>();

    public System.Action<UICardSlotView> OnPointerEnterCardSlotView;
    public System.Action<UICardSlotView> OnPointerExitCardSlotView;

    public GameObject SpellIsUnknown;

    [UnityEngine.Serialization.FormerlySerializedAs("NotEnoughMemory")]
    public GameObject SpellBlocker;


    public GameObject ComboSpellBackground;
    public GameObject ComboSpellIcon;

    public GameObject CanBeCombinedIcon;

    public UIComboSpellTypeView UIComboSpellTypeView;

    public UIBaseElement UnlockPanel;
    public UIEssenceValueView UnlockCostView;
    public UIButton UnlockSpellButton;
    public UIBaseElement UnlockedIndicator;

    public override void InitData()
    {
        base.InitData();

        if (Data == null)
        {
            return;
        }

        Icon?.SetID(Data.ID);
        Name?.SetID(Data.Name_TagID);
        Target?.SetData((int)Data.SpellTarget);

        AbilityGroup?.CreateGroup(Data.Abilities);
        AbilityGroup?.SetVisible(!Data.Abilities.IsNullOrEmpty());

        SplashAbilityRightGroup?.CreateGroup(Data.SplashAbilities);
        SplashAbilityRightGroup?.SetVisible(!Data.SplashAbilities.IsNullOrEmpty());

        SplashAbilityLeftGroup?.CreateGroup(Data.SplashAbilities);
        SplashAbilityLeftGroup?.SetVisible(!Data.SplashAbilities.IsNullOrEmpty() && Data.SpellTarget == eTarget.Triple);

        SelfAbilityGroup?.CreateGroup(Data.SelfAbilities);
        SelfAbilityGroup?.SetVisible(!Data.SelfAbilities.IsNullOrEmpty());

        if (CardSlotGroup != null)
        {
            CardSlotGroup.CreateGroup(GetSlots());
            CardSlotGroup.OnClickItem +=
                delegate(UICardSlot slot) {

                };

            foreach (UICardSlotView slotView in CardSlotGroup.ViewsList)
            {
                slotView.OnPointerEnterAction = (UICardSlotView view) => { OnPointerEnterCardSlotView?.Invoke(view); };
                slotView.OnPointerExitAction = (UICardSlotView view) => { OnPointerExitCardSlotView?.Invoke(view); };
            }
        }

        ComboSpellBackground?.SetVisible(Data is ComboSpellType);
        ComboSpellIcon?.SetVisible(Data is ComboSpellType);

        if (Data is ComboSpellType comboSpellType)
        {
            UIComboSpellTypeView?.SetData(comboSpellType);
        }

        CanBeCombinedIcon?.Hide();

        if (Data.EssenceCost.Count > 0)
        {
            UnlockCostView?.SetData(Data.EssenceCost[0]);
        }
        else
        {
            UnlockCostView?.Hide();
        }
    }

    List<UICardSlot> GetSlots()
    {
        _elementSlots.Clear();

        foreach (var element in GetElementsList(Data.ElementCosts))
        {
            _elementSlots.Add(
                new UICardSlot(element)
                {
                    CanAddDataFilter = (PlayableCard c) => c.CardType.ElementCosts.Find(cost => cost.Element == element) != null
                }
            );
        }

        return _elementSlots;
    }

    List<Element> GetElementsList(List<ElementCost> elementCosts)
    {
        List<Element> elementList = new List<Element>();

        foreach (var cost in elementCosts)
        {
            for (int i = 0; i < cost.Cost; i++)
            {
                elementList.Add(cost.Element);
            }
        }

        return elementList;
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);

        if (Data == null)
        {
            return;
        }

        Tooltip.SetData(new TextTooltip()
        {
            HeaderID = Data.Name_TagID
        });

#if UNITY_EDITOR
        Tooltip.SetMessage($"{Data.Name_TagID}");
#endif
    }

    public System.Action<UISpellTypeView> OnPointerEnterAction { get; set; }
    public System.Action<UISpellTypeView> OnPointerExitAction { get; set; }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnPointerEnterAction?.Invoke(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerExitAction?.Invoke(this);
    }
}
