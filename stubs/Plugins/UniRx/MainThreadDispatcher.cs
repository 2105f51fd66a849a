// Stand-in for UniRx's MainThreadDispatcher: a hidden MonoBehaviour whose Update drives per-frame and timed work.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        sealed class Entry : IDisposable
        {
            public Func<bool> Tick;
            public bool Disposed;
            public void Dispose() { Disposed = true; }
        }

        static MainThreadDispatcher instance;
        static readonly List<Entry> entries = new List<Entry>();

        static void EnsureInstance()
        {
            if (instance != null) return;
            var go = new GameObject("MainThreadDispatcher");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MainThreadDispatcher>();
        }

        /// <summary>Calls tick once per frame (from the dispatcher's next Update) until it returns false or the handle is disposed.</summary>
        internal static IDisposable EveryFrame(Func<bool> tick)
        {
            EnsureInstance();
            var entry = new Entry { Tick = tick };
            entries.Add(entry);
            return entry;
        }

        /// <summary>Runs action once, on the first frame whose Time.time is at least dueTime after now.</summary>
        internal static IDisposable Schedule(TimeSpan dueTime, Action action)
        {
            float dueAt = Time.time + (float)dueTime.TotalSeconds;
            return EveryFrame(() =>
            {
                if (Time.time < dueAt) return true;
                action();
                return false;
            });
        }

        void Update()
        {
            if (instance != this) return;
            foreach (var entry in entries.ToArray())
            {
                if (entry.Disposed) continue;
                bool keep;
                try
                {
                    keep = entry.Tick();
                }
                catch (Exception ex)
                {
                    keep = false;
                    Debug.LogException(ex);
                }
                if (!keep) entry.Disposed = true;
            }
            entries.RemoveAll(e => e.Disposed);
        }

        void OnDestroy()
        {
            if (instance != this) return;
            instance = null;
            entries.Clear();
        }
    }
}
