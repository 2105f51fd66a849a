/*
 * Serializable generic slot that holds one item and notifies OnSetItem listeners on SetItem; its
 * add filter rejects everything until it is replaced.
 */
using System;

namespace VALSAFEN.UI {
    [Serializable]
    public class UIBaseSlot<T> {
        public T Item;

        public void SetItem(T item) {
            Item = item;
            OnSetItem?.Invoke(this);
        }

        public Action<UIBaseSlot<T>> OnSetItem;

        public Func<T, bool> CanAddDataFilter = (item) => false;
    }
}
