/*
 * Moves items between two inventory views. Clicking an item in one group moves it to the other,
 * and the move-all methods move every visible item of one group across. Each move calls
 * ItemLogic.MoveItem on the two inventories' data and then refreshes both views. It then reports
 * the item, the amount, the source view and the target view through OnComplete.
 */
#region

using System;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

#endregion

public class ItemsExchangeController : UIBaseElement
{
    public UIInventoryView Inventory01;
    public UIInventoryView Inventory02;

    public Action<clItem, int, UIInventoryView, UIInventoryView> OnComplete;

    public UIInventoryItemsGroup ItemsGroup01 => Inventory01.ItemsGroup;

    public UIInventoryItemsGroup ItemsGroup02 => Inventory02.ItemsGroup;

    /// <summary>
    /// Click handlers are attached here and detached in Destroy, so these two methods must stay
    /// paired.
    /// </summary>
    public override void Init()
    {
        base.Init();

        ItemsGroup01.OnClickItem += OnSelectItemGroup01;
        ItemsGroup02.OnClickItem += OnSelectItemGroup02;
    }

    public override void Destroy()
    {
        base.Destroy();

        ItemsGroup01.OnClickItem -= OnSelectItemGroup01;
        ItemsGroup02.OnClickItem -= OnSelectItemGroup02;
    }

    void OnSelectItemGroup01(clItem item)
    {
        MoveToInventory(item, Inventory01, Inventory02);
    }

    void OnSelectItemGroup02(clItem item)
    {
        MoveToInventory(item, Inventory02, Inventory01);
    }

    public void MoveAllToGroup02()
    {
        foreach (clItem item in ItemsGroup01.GetVisibleDataList())
        {
            // Passing true moves whole stacks without checking modifier keys or opening the split
            // form.
            MoveToInventory(item, Inventory01, Inventory02, true);
        }
    }

    public void MoveAllToGroup01()
    {
        foreach (clItem item in ItemsGroup02.GetVisibleDataList())
        {
            MoveToInventory(item, Inventory02, Inventory01, true);
        }
    }

    /// <summary>
    /// Decides how much of the stack moves. A single item, or allStack, moves the whole stack.
    /// Otherwise, Shift moves the whole stack, and this check comes before Control. Control alone
    /// moves exactly one. With neither key held, a split form asks for the amount: for a stack of
    /// 10, entering 4 moves 4, and entering 0 moves nothing.
    /// </summary>
    void MoveToInventory(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory, bool allStack = false)
    {
        if (item.Quantity == 1)
        {
            allStack = true;
        }

        if (allStack)
        {
            MoveAll(item, fromInventory, toInventory);

            return;
        }

        if (GM.InputManager.IsHolding(KeyCode.LeftShift) || GM.InputManager.IsHolding(KeyCode.RightShift))
        {
            MoveAll(item, fromInventory, toInventory);

            return;
        }
        else if (GM.InputManager.IsHolding(KeyCode.LeftControl) || GM.InputManager.IsHolding(KeyCode.RightControl))
        {
            Move(item, fromInventory, toInventory, 1);

            return;
        }

        GM.UIManager.CreateForm<UIItemSplitForm>()
            .Show(item,
                  splitAmount =>
                  {
                      if (splitAmount == 0)
                      {
                          return;
                      }

                      Move(item, fromInventory, toInventory, splitAmount);
                  });
    }

    void MoveAll(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory)
    {
        ItemLogic.MoveItem(item, fromInventory.Data, toInventory.Data);

        fromInventory.Refresh();
        toInventory.Refresh();

        // The amount reported here is item.Quantity as read after ItemLogic.MoveItem has run.
        OnComplete?.Invoke(item, item.Quantity, fromInventory, toInventory);
    }

    void Move(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory, int splitAmount)
    {
        ItemLogic.MoveItem(item, splitAmount, fromInventory.Data, toInventory.Data);

        fromInventory.Refresh();
        toInventory.Refresh();

        OnComplete?.Invoke(item, splitAmount, fromInventory, toInventory);
    }

    /// <summary>
    /// Moves the whole stack when quantity equals the item's quantity, and otherwise moves only
    /// that amount. A null item does nothing.
    /// </summary>
    void MoveToInventory(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory, int quantity)
    {
        if (item == null)
        {
            return;
        }

        if (item.Quantity == quantity)
        {
            ItemLogic.MoveItem(item, fromInventory.Data, toInventory.Data);

            fromInventory.Refresh();
            toInventory.Refresh();

            OnComplete?.Invoke(item, item.Quantity, fromInventory, toInventory);
        }
        else
        {
            ItemLogic.MoveItem(item, quantity, fromInventory.Data, toInventory.Data);

            fromInventory.Refresh();
            toInventory.Refresh();

            OnComplete?.Invoke(item, quantity, fromInventory, toInventory);
        }
    }

    /// <summary>
    /// Either view may be unassigned; the null-conditional calls skip any that are missing.
    /// </summary>
    public void SetInventories(Inventory inventory1, Inventory inventory2)
    {
        Inventory01?.SetData(inventory1);
        Inventory02?.SetData(inventory2);
    }
}
