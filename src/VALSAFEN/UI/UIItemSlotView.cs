/*
 * Shows one UIItemSlot. InitData draws its item or hides the item view, shows the remove button
 * only while an item is present, and subscribes to the slot's OnSetItem so that changes made
 * through the slot refresh the view; Destroy unsubscribes. An item arrives by a direct SetItem, by
 * a drop that passes the slot filter, or by a pick from an item-select form. That form is built
 * from the Inventory last passed to SetData, with filtered-out items removed.
 */
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN.UI {
    public class UIItemSlotView : UIBaseDataView<UIItemSlot> {
        public UIItemView ItemView;
        public UIButton RemoveItemButton;

        Inventory _inventory;

        public override void Init() {
            base.Init();
            if (ItemView != null) {
                ItemView.OnClick += Click;
            }
        }

        public override void Destroy() {
            base.Destroy();
            if (ItemView != null) {
                ItemView.OnClick -= Click;
            }

            if (Data != null) {
                Data.OnSetItem -= OnSetItem;
            }
        }

        public override void InitData() {
            base.InitData();
            if (Data == null) return;

            ItemView?.SetData(Data.Item);
            ItemView?.SetVisible(Data.Item != null, false);

            if (Data.Item == null) {
                ItemView?.Hide();
            }
            else {
                ItemView?.Show();
            }

            RemoveButtonSetVisibility();
            Data.OnSetItem += OnSetItem;
        }

        void RemoveButtonSetVisibility() {
            if (Data.Item == null) {
                RemoveItemButton?.SetVisible(false, false);
            }
            else {
                RemoveItemButton?.SetVisible(true, false);
            }
        }

        void OnSetItem(UIItemSlot slot) {
            Refresh();
            RemoveButtonSetVisibility();
        }

        public void SetItem(clItem item) {
            Data.SetItem(item);
            RemoveButtonSetVisibility();
        }

        public void RemoveItem() {
            Data?.SetItem(null);
            RemoveButtonSetVisibility();
            Refresh();
        }

        public override void SetData(object data) {
            base.SetData(data);

            if (data is clItem item && Data.CanAddDataFilter(item)) {
                // Assigned directly, which bypasses OnSetItem, so the button update and refresh
                // are done here.
                Data.Item = item;
                RemoveButtonSetVisibility();
                Refresh();
            }
            // An Inventory is only remembered as the source for ShowItemSelectForm and is not
            // displayed.
            if (data is Inventory inventory) {
                _inventory = inventory;
            }
        }

        public void ShowItemSelectForm() {
            UIInventoryItemSelectForm form = GM.UIManager.CreateForm<UIInventoryItemSelectForm>();
            // Copied so that removing filtered items leaves the inventory's own list untouched.
            // SetData must have received an Inventory first.
            List<clItem> items = new List<clItem>(_inventory.Items);

            List<clItem> itemsToIgnore = new List<clItem>();
            // For example, with items A, B and C where only B passes the filter, A and C are
            // ignored and the form offers only B.
            itemsToIgnore = items.FindAll(item => !Data.CanAddDataFilter(item));

            items.RemoveAll((c) => itemsToIgnore.Contains(c));

            form.Show(items, OnItemsSelected);
        }

        public void OnItemsSelected(List<clItem> items) {
            // Only the first selected item is used; a null or empty selection changes nothing.
            if (!items.IsNullOrEmpty())
                SetItem(items[0]);
        }
    }
}
