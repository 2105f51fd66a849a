// Stand-in for DOTween's tween manager and its hidden DOTweenComponent, whose Update advances every running tween each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Core.DOTweenComponent component;

        internal static void Add(Tween t)
        {
            EnsureComponent();
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        static void EnsureComponent()
        {
            if (component != null) return;
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            component = go.AddComponent<Core.DOTweenComponent>();
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.active && !t.isSequenced) t.Advance(t.ignoreTimeScale ? unscaledDeltaTime : deltaTime);
            }
        }

        /// <summary>The component was destroyed (e.g. every object was destroyed): the running tweens go with it.</summary>
        internal static void ComponentDestroyed(Core.DOTweenComponent destroyed)
        {
            if (component != destroyed && !ReferenceEquals(component, destroyed)) return;
            component = null;
            foreach (var t in tweens.ToArray())
            {
                t.active = false;
                t.isPlaying = false;
            }
            tweens.Clear();
        }

        /// <summary>Kills the running tweens whose target (or id) is the given object; returns how many.</summary>
        internal static int KillBy(object targetOrId, bool complete)
        {
            int count = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.isSequenced) continue;
                if (!Equals(t.target, targetOrId) && !Equals(t.id, targetOrId)) continue;
                if (complete) t.Complete(false);
                t.Kill();
                count++;
            }
            return count;
        }

        /// <summary>A Unity object target that was destroyed: its tweens stop without callbacks.</summary>
        internal static bool TargetGone(object target)
        {
            return target is UnityEngine.Object && (UnityEngine.Object)target == null;
        }

        internal static void TargetFailed(Tween t, Exception ex)
        {
            Debug.LogWarning("DOTween: a tween's target could not be read or set, so the tween was dropped: " + ex.Message);
        }

        /// <summary>Runs a tween callback; an exception is logged and the tween goes on.</summary>
        internal static void SafeInvoke(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden object that drives the tweens from its Update.</summary>
    [AddComponentMenu("")]
    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        void OnDestroy()
        {
            TweenManager.ComponentDestroyed(this);
        }
    }
}
