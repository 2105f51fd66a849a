// Stand-in for UniRx's ObserveEveryValueChanged: polls a value once per frame and sends it when it changes.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class ObserveExtensions
    {
        /// <summary>
        /// Sends the current value on the first poll, then every changed value. A Unity object source ends the stream once
        /// destroyed; any other source is held weakly and ends the stream once collected.
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class
        {
            if (source == null) return Observable.Empty<TProperty>();
            var unityObject = source as UnityEngine.Object;
            if (source is UnityEngine.Object)
            {
                if (unityObject == null) return Observable.Empty<TProperty>();
                return Observable.Create<TProperty>(observer =>
                    Poll(observer, propertySelector, () => unityObject == null ? null : source));
            }
            var reference = new WeakReference(source);
            source = null;
            return Observable.Create<TProperty>(observer =>
                Poll(observer, propertySelector, () => reference.Target as TSource));
        }

        static IDisposable Poll<TSource, TProperty>(IObserver<TProperty> observer, Func<TSource, TProperty> propertySelector, Func<TSource> getSource)
            where TSource : class
        {
            var comparer = EqualityComparer<TProperty>.Default;
            bool isFirst = true;
            TProperty previous = default(TProperty);
            return MainThreadDispatcher.EveryFrame(() =>
            {
                var target = getSource();
                if (target == null)
                {
                    observer.OnCompleted();
                    return false;
                }
                TProperty current;
                try
                {
                    current = propertySelector(target);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return false;
                }
                if (isFirst || !comparer.Equals(previous, current))
                {
                    isFirst = false;
                    previous = current;
                    observer.OnNext(current);
                }
                return true;
            });
        }
    }
}
