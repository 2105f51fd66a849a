/*
 * Serializable slot for one clItemType: SetItem stores the type and fires OnSetItemType, and the
 * default filter refuses every type.
 */
using System;
using LogicEngine;

namespace VALSAFEN.UI {
    [Serializable]
    public class UIItemTypeSlot {
        public clItemType ItemType;

        public void SetItem(clItemType itemType) {
            ItemType = itemType;
            OnSetItemType?.Invoke(this);
        }

        public Action<UIItemTypeSlot> OnSetItemType;

        public Func<clItemType, bool> CanAddDataFilter = (item) => false;
    }
}
