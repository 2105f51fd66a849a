// Stand-in for UniRx's ReactiveCollection<T>: a Collection<T> that reports adds, removes, resets and count changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UniRx
{
    /// <summary>The item an add put in the collection.</summary>
    public struct CollectionAddEvent<T>
    {
        public T Value { get; }
        public CollectionAddEvent(T value) { Value = value; }
    }

    /// <summary>The item a remove took out of the collection.</summary>
    public struct CollectionRemoveEvent<T>
    {
        public T Value { get; }
        public CollectionRemoveEvent(T value) { Value = value; }
    }

    /// <summary>
    /// Setting an item through the indexer sends no event here, since SetItem is not overridden;
    /// UniRx reports it through ObserveReplace.
    /// </summary>
    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IDisposable
    {
        /// <summary>
        /// Nothing here assigns countChanged, so the count reports below are never sent; UniRx
        /// creates it in ObserveCountChanged.
        /// </summary>
        [NonSerialized] Subject<int> countChanged;
        [NonSerialized] Subject<Unit> collectionReset;
        [NonSerialized] Subject<CollectionAddEvent<T>> collectionAdd;
        [NonSerialized] Subject<CollectionRemoveEvent<T>> collectionRemove;
        [NonSerialized] bool isDisposed;

        public ReactiveCollection() { }

        public ReactiveCollection(IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");
            foreach (var item in collection) Add(item);
        }

        protected override void ClearItems()
        {
            var beforeCount = Count;
            base.ClearItems();
            collectionReset?.OnNext(Unit.Default);
            if (beforeCount > 0) countChanged?.OnNext(Count);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            collectionAdd?.OnNext(new CollectionAddEvent<T>(item));
            countChanged?.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            T oldItem = this[index];
            base.RemoveItem(index);
            collectionRemove?.OnNext(new CollectionRemoveEvent<T>(oldItem));
            countChanged?.OnNext(Count);
        }

        public IObservable<Unit> ObserveReset()
        {
            if (isDisposed) return Observable.Empty<Unit>();
            return collectionReset ?? (collectionReset = new Subject<Unit>());
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd()
        {
            if (isDisposed) return Observable.Empty<CollectionAddEvent<T>>();
            return collectionAdd ?? (collectionAdd = new Subject<CollectionAddEvent<T>>());
        }

        public IObservable<CollectionRemoveEvent<T>> ObserveRemove()
        {
            if (isDisposed) return Observable.Empty<CollectionRemoveEvent<T>>();
            return collectionRemove ?? (collectionRemove = new Subject<CollectionRemoveEvent<T>>());
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            DisposeSubject(ref collectionReset);
            DisposeSubject(ref collectionAdd);
            DisposeSubject(ref collectionRemove);
            DisposeSubject(ref countChanged);
        }

        static void DisposeSubject<TSubject>(ref Subject<TSubject> subject)
        {
            if (subject == null) return;
            subject.OnCompleted();
            subject.Dispose();
            subject = null;
        }
    }
}
