// Stand-in for UniRx's Observable factory and the operators the game calls (Where, Skip, Buffer, Throttle, EveryUpdate).
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>An observable built from a subscribe function.</summary>
    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        /// <summary>
        /// The observer reaches subscribe as it is; UniRx's Create wraps it so that the
        /// subscription is disposed once OnError or OnCompleted has been sent, which does not
        /// happen here.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer) ?? Disposable.Empty; }
    }

    public static partial class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe);
        }

        public static IObservable<T> Empty<T>()
        {
            return Create<T>(observer =>
            {
                observer.OnCompleted();
                return Disposable.Empty;
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(observer => source.Subscribe(Observer.Create<T>(
                x =>
                {
                    bool pass;
                    try { pass = predicate(x); }
                    catch (Exception ex) { observer.OnError(ex); return; }
                    if (pass) observer.OnNext(x);
                },
                observer.OnError, observer.OnCompleted)));
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            return Create<T>(observer =>
            {
                int remaining = count;
                return source.Subscribe(Observer.Create<T>(
                    x =>
                    {
                        if (remaining > 0) { remaining--; return; }
                        observer.OnNext(x);
                    },
                    observer.OnError, observer.OnCompleted));
            });
        }

        /// <summary>Collects the source's values and sends them as one list each time the boundary fires.</summary>
        public static IObservable<IList<TSource>> Buffer<TSource, TWindowBoundary>(this IObservable<TSource> source, IObservable<TWindowBoundary> windowBoundaries)
        {
            return Create<IList<TSource>>(observer =>
            {
                var list = new List<TSource>();
                var gate = new object();
                var group = new CompositeDisposable();
                group.Add(source.Subscribe(Observer.Create<TSource>(
                    x => { lock (gate) list.Add(x); },
                    ex => { lock (gate) observer.OnError(ex); },
                    () =>
                    {
                        lock (gate)
                        {
                            var last = list;
                            list = new List<TSource>();
                            observer.OnNext(last);
                            observer.OnCompleted();
                        }
                    })));
                group.Add(windowBoundaries.Subscribe(Observer.Create<TWindowBoundary>(
                    _ =>
                    {
                        List<TSource> current;
                        lock (gate)
                        {
                            current = list;
                            list = new List<TSource>();
                        }
                        observer.OnNext(current);
                    },
                    ex => { lock (gate) observer.OnError(ex); },
                    () =>
                    {
                        lock (gate)
                        {
                            var last = list;
                            list = new List<TSource>();
                            observer.OnNext(last);
                            observer.OnCompleted();
                        }
                    })));
                return group;
            });
        }

        /// <summary>Sends a value only after dueTime has passed with no newer value (game time, advanced each frame).</summary>
        public static IObservable<TSource> Throttle<TSource>(this IObservable<TSource> source, TimeSpan dueTime)
        {
            return Create<TSource>(observer =>
            {
                var gate = new object();
                TSource latest = default(TSource);
                bool hasValue = false;
                ulong id = 0;
                IDisposable timer = null;
                var sourceSubscription = source.Subscribe(Observer.Create<TSource>(
                    x =>
                    {
                        ulong currentId;
                        lock (gate)
                        {
                            hasValue = true;
                            latest = x;
                            id = unchecked(id + 1);
                            currentId = id;
                        }
                        timer?.Dispose();
                        timer = MainThreadDispatcher.Schedule(dueTime, () =>
                        {
                            lock (gate)
                            {
                                if (hasValue && id == currentId) observer.OnNext(latest);
                                hasValue = false;
                            }
                        });
                    },
                    ex =>
                    {
                        timer?.Dispose();
                        lock (gate)
                        {
                            hasValue = false;
                            id = unchecked(id + 1);
                            observer.OnError(ex);
                        }
                    },
                    () =>
                    {
                        timer?.Dispose();
                        lock (gate)
                        {
                            if (hasValue) observer.OnNext(latest);
                            hasValue = false;
                            id = unchecked(id + 1);
                            observer.OnCompleted();
                        }
                    }));
                return Disposable.Create(() =>
                {
                    sourceSubscription.Dispose();
                    timer?.Dispose();
                });
            });
        }

        /// <summary>Sends the frame count once per frame, from the frame after subscribing.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return Create<long>(observer =>
            {
                long count = 0;
                return MainThreadDispatcher.EveryFrame(() =>
                {
                    observer.OnNext(count++);
                    return true;
                });
            });
        }
    }
}
