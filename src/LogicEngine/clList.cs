/*
 * Extends List<T> so that Add and Insert call OnAddItem, and Remove calls OnRemoveItem, after the
 * list changes. These methods hide the base ones rather than override them, so calls through a
 * List<T> or interface reference raise no callback. Other mutators, such as AddRange or RemoveAt,
 * raise none either.
 */
using System;
using System.Collections.Generic;
namespace LogicEngine
{
    [Serializable]
    public class clList<T> : List<T>
    {
        public clList(System.Collections.Generic.IEnumerable<T> collection) : base(collection)
        {
        }

        public clList(int n) : base(n)
        {
        }

        public clList() : base()
        {
        }

        public new void Add(T item)
        {
            base.Add(item);
            if (OnAddItem != null)
                OnAddItem(item);
        }

        public new void Insert(int num, T item)
        {
            base.Insert(num, item);
            if (OnAddItem != null)
                OnAddItem(item);
        }

        public new void Remove(T item)
        {
            // The callback runs whether or not the item was found and removed.
            base.Remove(item);
            if (OnRemoveItem != null)
                OnRemoveItem(item);
        }

        public delegate void OnChangeItem(T item);

        public OnChangeItem OnAddItem;
        public OnChangeItem OnRemoveItem;

    }
}
