// Stand-in for UniRx's ReactiveProperty<T>: a value cell that notifies its subscribers (with the current value on subscribe).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        static readonly IEqualityComparer<T> defaultEqualityComparer = EqualityComparer<T>.Default;

        T value;
        Subject<T> publisher;
        bool isDisposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        protected virtual IEqualityComparer<T> EqualityComparer { get { return defaultEqualityComparer; } }

        public bool HasValue { get { return true; } }

        /// <summary>Setting an equal value does nothing; a different one is stored and sent to the subscribers.</summary>
        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer.Equals(this.value, value)) return;
                SetValueAndForceNotify(value);
            }
        }

        /// <summary>Stores the value and notifies even if it equals the current one.</summary>
        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            if (isDisposed) return;
            publisher?.OnNext(this.value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (isDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            if (publisher == null) publisher = new Subject<T>();
            var subscription = publisher.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            var p = publisher;
            publisher = null;
            if (p != null)
            {
                p.OnCompleted();
                p.Dispose();
            }
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }
    }

    public static class ReactivePropertyExtensions
    {
        /// <summary>Skips the current value a ReactiveProperty sends on subscribe; later changes pass.</summary>
        public static IObservable<T> SkipLatestValueOnSubscribe<T>(this IReadOnlyReactiveProperty<T> source)
        {
            return source.HasValue ? source.Skip(1) : source;
        }
    }
}
