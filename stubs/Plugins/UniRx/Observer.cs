// Stand-in for UniRx's observer helpers and the Subscribe(...) extensions on IObservable<T>.
using System;

namespace UniRx
{
    public static class Observer
    {
        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return new AnonymousObserver<T>(onNext, onError, onCompleted);
        }

        /// <summary>Stops after the first OnError or OnCompleted.</summary>
        sealed class AnonymousObserver<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            readonly Action<Exception> onError;
            readonly Action onCompleted;
            bool isStopped;

            public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError;
                this.onCompleted = onCompleted;
            }

            public void OnNext(T value)
            {
                if (!isStopped) onNext(value);
            }

            public void OnError(Exception error)
            {
                if (isStopped) return;
                isStopped = true;
                onError(error);
            }

            public void OnCompleted()
            {
                if (isStopped) return;
                isStopped = true;
                onCompleted();
            }
        }
    }

    public static class ObservableExtensions
    {
        static readonly Action<Exception> Throw = ex => { throw ex; };
        static readonly Action Nop = () => { };

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create(onNext, Throw, Nop));
        }
    }
}
