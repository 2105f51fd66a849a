/*
 * Exchange form that moves whole stacks between two inventory views. Selecting an item on one side
 * removes its full quantity of that type from that side's inventory and adds it to the other, then
 * refreshes both views. The handlers are attached in Unity's Awake, so both views and their item
 * groups must be assigned before that point.
 */
using System;
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UIItemsExchangeStacksForm : UIForm
    {
        public UIInventoryView Inventory01;
        public UIInventoryView Inventory02;

        public Action<clItem> OnComplete;

        /// <summary>
        /// These properties read through the views at call time, so Inventory01 and Inventory02
        /// must be set when Awake runs.
        /// </summary>
        private UIInventoryItemsGroup ItemsGroup01 => Inventory01.ItemsGroup;
        private UIInventoryItemsGroup ItemsGroup02 => Inventory02.ItemsGroup;

        void Awake()
        {
            ItemsGroup01.OnSelectItem += OnSelectItemGroup01;
            ItemsGroup02.OnSelectItem += OnSelectItemGroup02;
        }

        private void OnSelectItemGroup01(clItem item)
        {
            MoveToInventory(item, Inventory01.Data, Inventory02.Data);
        }

        private void OnSelectItemGroup02(clItem item)
        {
            MoveToInventory(item, Inventory02.Data, Inventory01.Data);
        }

        /// <summary>
        /// Works by item type and count, not by item instance. For example, selecting a stack of 5
        /// removes 5 of that type from inventory1 and adds 5 to inventory2. OnComplete is not
        /// raised on this path.
        /// </summary>
        private void MoveToInventory(clItem item, Inventory inventory1, Inventory inventory2)
        {
            inventory1.RemoveItem(item.ItemType, item.Quantity);
            inventory2.AddItem(item.ItemType, item.Quantity);
            Inventory01.Refresh();
            Inventory02.Refresh();
        }

        private void MoveToGroup(clItem item, UIInventoryItemsGroup fromGroup, UIInventoryItemsGroup toGroup)
        {
            if (item.Quantity > 1)
            {
                var form = GM.UIManager.CreateForm<UIItemSplitForm>();
                AddChildForm(form);
                form.Show(item, (splitAmount) =>
                {
                    if (splitAmount == 0)
                    {
                        return;
                    }

                    var newItem = new clItem(item);
                    item.Quantity -= splitAmount;
                    newItem.Quantity = splitAmount;

                    if (item.Quantity <= 0)
                    {
                        fromGroup.RemoveItem(item);
                    }

                    fromGroup.Refresh();
                    toGroup.AddItem(newItem);

                    OnComplete?.Invoke(newItem);
                });

                return;
            }

            fromGroup.RemoveItem(item);
            toGroup.AddItem(item);

            OnComplete?.Invoke(item);
        }

        public void Show(Inventory inventory1, Inventory inventory2)
        {
            Show();

            Inventory01.SetData(inventory1);
            Inventory02.SetData(inventory2);
        }
    }
}
