/*
 * Two-sided inventory exchange form. Clicking an item in either view moves it to the other side
 * through ItemLogic.MoveItem, refreshes both views and raises OnComplete. How much moves depends
 * on the stack and the modifier keys: single items and bulk moves take the whole stack, Shift
 * takes it all, Control takes one, and otherwise a split form asks for an amount. Show binds both
 * inventories and shows each party view only when its inventory's owner is a MovingParty. Init and
 * Destroy add and remove the click handlers in pairs.
 */
using System;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{


    public class UIItemsExchangeForm : UIForm
    {
        public UIInventoryView Inventory01;
        public UIInventoryView Inventory02;

        public UIPartyView PartyView01;
        public UIPartyView PartyView02;

        /// <summary>
        /// Receives the moved item, the amount moved, and then the source and destination views.
        /// For whole-stack moves, the amount is read from item.Quantity after MoveItem has run.
        /// </summary>
        public Action<clItem, int, UIInventoryView, UIInventoryView> OnComplete;


        public UIInventoryItemsGroup ItemsGroup01 => Inventory01.ItemsGroup;
        public UIInventoryItemsGroup ItemsGroup02 => Inventory02.ItemsGroup;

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

        private void OnSelectItemGroup01(clItem item)
        {
            MoveToGroup(item, Inventory01, Inventory02);
        }

        private void OnSelectItemGroup02(clItem item)
        {
            MoveToGroup(item, Inventory02, Inventory01);
        }

        public void MoveAllToGroup02()
        {
            // Only items the group reports as visible are moved, each as a whole stack.
            foreach (var item in ItemsGroup01.GetVisibleDataList())
            {
                MoveToGroup(item, Inventory01, Inventory02, true);
            }
        }

        public void MoveAllToGroup01()
        {
            foreach (var item in ItemsGroup02.GetVisibleDataList())
            {
                MoveToGroup(item, Inventory02, Inventory01, true);
            }
        }

        private void MoveToGroup(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory, bool allStack = false)
        {
            // A stack of one has nothing to split, so it is moved whole without asking.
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
                // Whole pile
                MoveAll(item, fromInventory, toInventory);
                return;
            }

            if (GM.InputManager.IsHolding(KeyCode.LeftControl) || GM.InputManager.IsHolding(KeyCode.RightControl))
            {
                // One unit
                Move(item, fromInventory, toInventory, 1);
                return;
            }

            // The split form is added as a child form, and an amount of 0 cancels the move.
            // Example: with a stack of 10, no modifier held and 3 chosen, Move passes 3 to
            // MoveItem and reports 3.
            var form = GM.UIManager.CreateForm<UIItemSplitForm>();
            AddChildForm(form);
            form.Show(item, (splitAmount) =>
            {
                if (splitAmount == 0)
                {
                    return;
                }

                Move(item, fromInventory, toInventory, splitAmount);
            });
        }

        private void MoveAll(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory)
        {
            LogicEngine.ItemLogic.MoveItem(item, fromInventory.Data, toInventory.Data);

            fromInventory.Refresh();
            toInventory.Refresh();

            OnComplete?.Invoke(item, item.Quantity, fromInventory, toInventory);
        }

        private void Move(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory, int splitAmount)
        {
            LogicEngine.ItemLogic.MoveItem(item, splitAmount, fromInventory.Data, toInventory.Data);

            fromInventory.Refresh();
            toInventory.Refresh();

            OnComplete?.Invoke(item, splitAmount, fromInventory, toInventory);
        }

        /// <summary>
        /// A null item is ignored. When quantity equals the stack size, the whole item is moved
        /// with the MoveItem overload that takes no count; otherwise only quantity units are moved.
        /// </summary>
        private void MoveToGroup(clItem item, UIInventoryView fromInventory, UIInventoryView toInventory, int quantity)
        {
            if (item == null)
            {
                return;
            }

            if (item.Quantity == quantity)
            {
                LogicEngine.ItemLogic.MoveItem(item, fromInventory.Data, toInventory.Data);

                fromInventory.Refresh();
                toInventory.Refresh();

                OnComplete?.Invoke(item, item.Quantity, fromInventory, toInventory);

                return;
            }

            LogicEngine.ItemLogic.MoveItem(item, quantity, fromInventory.Data, toInventory.Data);

            fromInventory.Refresh();
            toInventory.Refresh();

            OnComplete?.Invoke(item, quantity, fromInventory, toInventory);
        }

        public void Show(Inventory inventory1, Inventory inventory2)
        {
            Show();

            Inventory01?.SetData(inventory1);
            Inventory02?.SetData(inventory2);

            // When an inventory has no MovingParty owner, its party view is hidden, and SetData
            // still receives null.
            var party1 = inventory1.Owner as MovingParty;
            PartyView01?.SetData(party1);
            PartyView01?.SetVisible(party1 != null, false);

            var party2 = inventory2.Owner as MovingParty;
            PartyView02?.SetData(party2);
            PartyView02?.SetVisible(party2 != null, false);
        }
    }
}
