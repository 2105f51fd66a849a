/*
 * Serializable slot for one clItem: SetItem stores the item and fires OnSetItem, and the default
 * filter refuses every item.
 */
using System;
using LogicEngine;

namespace VALSAFEN.UI {
    [Serializable]
    public class UIItemSlot {
        public clItem Item;

        public void SetItem(clItem item) {
            Item = item;
            OnSetItem?.Invoke(this);
        }

        public Action<UIItemSlot> OnSetItem;

        public Func<clItem, bool> CanAddDataFilter = (item) => false;
    }
}
