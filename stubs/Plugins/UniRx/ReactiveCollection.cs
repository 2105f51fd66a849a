// Stand-in for UniRx's ReactiveCollection<T>: a Collection<T> that reports adds, removes, resets and count changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UniRx
{
    public struct CollectionAddEvent<T> : IEquatable<CollectionAddEvent<T>>
    {
        public int Index { get; private set; }
        public T Value { get; private set; }

        public CollectionAddEvent(int index, T value) : this()
        {
            Index = index;
            Value = value;
        }

        public override string ToString() { return string.Format("Index:{0} Value:{1}", Index, Value); }
        public bool Equals(CollectionAddEvent<T> other) { return Index == other.Index && EqualityComparer<T>.Default.Equals(Value, other.Value); }
    }

    public struct CollectionRemoveEvent<T> : IEquatable<CollectionRemoveEvent<T>>
    {
        public int Index { get; private set; }
        public T Value { get; private set; }

        public CollectionRemoveEvent(int index, T value) : this()
        {
            Index = index;
            Value = value;
        }

        public override string ToString() { return string.Format("Index:{0} Value:{1}", Index, Value); }
        public bool Equals(CollectionRemoveEvent<T> other) { return Index == other.Index && EqualityComparer<T>.Default.Equals(Value, other.Value); }
    }

    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IDisposable
    {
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
            collectionAdd?.OnNext(new CollectionAddEvent<T>(index, item));
            countChanged?.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            T oldItem = this[index];
            base.RemoveItem(index);
            collectionRemove?.OnNext(new CollectionRemoveEvent<T>(index, oldItem));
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
