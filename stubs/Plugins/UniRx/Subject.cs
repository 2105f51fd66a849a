// Stand-in for UniRx's Subject<T>: a hot observable that forwards each value to its current observers, synchronously.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class Subject<T> : IObservable<T>, IObserver<T>, IDisposable
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool isStopped;
        bool isDisposed;

        public void OnNext(T value)
        {
            if (isStopped) return;
            // A copy, so an observer may subscribe or unsubscribe while being notified.
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (isStopped) return;
            isStopped = true;
            var list = observers.ToArray();
            observers.Clear();
            foreach (var o in list) o.OnError(error);
        }

        public void OnCompleted()
        {
            if (isStopped) return;
            isStopped = true;
            var list = observers.ToArray();
            observers.Clear();
            foreach (var o in list) o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            if (isDisposed) throw new ObjectDisposedException("Subject");
            // After OnError a later subscriber still gets OnCompleted here; UniRx's Subject passes
            // it the stored error instead.
            if (isStopped)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }

        public void Dispose()
        {
            isDisposed = true;
            isStopped = true;
            observers.Clear();
        }
    }
}
