// Stand-in for UniRx's ReactiveProperty<T>: a value cell that notifies its subscribers (with the current value on subscribe).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
    }

    [Serializable]
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        T m_Value;
        Subject<T> m_Subscribers; // made on the first subscription
        bool m_Disposed;

        public ReactiveProperty() { }

        public ReactiveProperty(T initialValue)
        {
            m_Value = initialValue;
        }

        /// <summary>Setting an equal value does nothing; a different one is stored and sent to the subscribers.</summary>
        public T Value
        {
            get { return m_Value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(m_Value, value)) return;
                SetValueAndForceNotify(value);
            }
        }

        /// <summary>Stores the value and notifies even if it equals the current one.</summary>
        public void SetValueAndForceNotify(T value)
        {
            m_Value = value;
            if (!m_Disposed) m_Subscribers?.OnNext(value);
        }

        /// <summary>The new subscriber gets the current value at once; after Dispose it is only told the sequence ended.</summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (m_Disposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            if (m_Subscribers == null) m_Subscribers = new Subject<T>();
            var subscription = m_Subscribers.Subscribe(observer);
            observer.OnNext(m_Value);
            return subscription;
        }

        /// <summary>Ends the subscribers' sequence and drops them.</summary>
        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            var subscribers = m_Subscribers;
            m_Subscribers = null;
            if (subscribers != null)
            {
                subscribers.OnCompleted();
                subscribers.Dispose();
            }
        }

        public override string ToString() => Convert.ToString(m_Value);
    }

    public static class ReactivePropertyExtensions
    {
        /// <summary>Skips the current value a ReactiveProperty sends on subscribe; later changes pass.</summary>
        public static IObservable<T> SkipLatestValueOnSubscribe<T>(this IReadOnlyReactiveProperty<T> source)
        {
            return source.Skip(1);
        }
    }
}
