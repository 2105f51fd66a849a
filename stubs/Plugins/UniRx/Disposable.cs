// Stand-in for UniRx's Disposable helpers and CompositeDisposable.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new ActionDisposable(null);

        public static IDisposable Create(Action disposeAction)
        {
            return new ActionDisposable(disposeAction);
        }

        sealed class ActionDisposable : IDisposable
        {
            Action action;
            public ActionDisposable(Action action) { this.action = action; }
            public void Dispose()
            {
                var a = action;
                action = null;
                a?.Invoke();
            }
        }
    }

    /// <summary>A group of disposables disposed together. Once disposed, anything added is disposed at once.</summary>
    public sealed class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();
        bool isDisposed;

        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (isDisposed)
            {
                item.Dispose();
                return;
            }
            disposables.Add(item);
        }

        /// <summary>Disposes every item and empties the group; the group stays usable.</summary>
        public void Clear()
        {
            var list = disposables.ToArray();
            disposables.Clear();
            foreach (var d in list) d.Dispose();
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            Clear();
        }
    }
}
