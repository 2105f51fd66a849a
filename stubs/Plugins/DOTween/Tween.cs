// Stand-in for DOTween's Tween, Tweener, TweenerCore and Sequence: timed value changes driven by the frame loop (DG.Tweening).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool ignoreTimeScale;
        /// <summary>
        /// These callback fields are internal in this stub, while DOTween declares them public on
        /// Tween; code outside this assembly can only set them through OnComplete, OnUpdate and the
        /// other chained setters.
        /// </summary>
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal bool isSequenced;
        internal bool delayComplete;
        internal float elapsedDelay;
        /// <summary>Time played since the delay ended, over all loops.</summary>
        internal float fullPosition;
        /// <summary>The loop last rendered.</summary>
        internal int renderedLoop;

        /// <summary>Duration of all loops; infinite loops give +infinity.</summary>
        internal float FullDuration
        {
            get
            {
                if (duration <= 0) return 0;
                return loops < 0 ? float.PositiveInfinity : duration * loops;
            }
        }

        /// <summary>Captures the start values; false if the target is gone (the tween is then dropped).</summary>
        internal abstract bool Startup();

        /// <summary>Renders the loop with the given index at a position inside it (0..duration).</summary>
        internal abstract void RenderLoop(int loopIndex, float loopPosition, bool forward, bool runNestedCallbacks);

        /// <summary>Called when a new loop begins (after the previous one was rendered to its end).</summary>
        internal virtual void OnLoopRestart() { }

        /// <summary>Frame step of a tween run by the manager.</summary>
        internal void Advance(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            dt *= timeScale;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            GotoPosition(fullPosition + dt, true, true);
        }

        /// <summary>Moves to an absolute position (time since the delay, over all loops) and renders it.</summary>
        internal void GotoPosition(float position, bool runCallbacks, bool runNestedCallbacks)
        {
            if (!active) return;
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup())
                {
                    Drop();
                    return;
                }
                if (runCallbacks) TweenManager.SafeInvoke(onStart);
                if (!active) return;
            }
            float full = FullDuration;
            if (position > full) position = full;
            if (position < 0) position = 0;
            bool forward = position >= fullPosition;
            bool wasComplete = isComplete;
            fullPosition = position;
            isComplete = position >= full;

            int loopIndex;
            float loopPosition;
            LoopAt(position, out loopIndex, out loopPosition);
            int stepsCompleted = 0;
            if (forward)
            {
                while (renderedLoop < loopIndex)
                {
                    RenderLoop(renderedLoop, duration, true, runNestedCallbacks);
                    if (!active) return;
                    renderedLoop++;
                    stepsCompleted++;
                    OnLoopRestart();
                }
            }
            else
            {
                renderedLoop = loopIndex;
            }
            RenderLoop(loopIndex, loopPosition, forward, runNestedCallbacks);
            if (!active) return;
            if (isComplete && !wasComplete) stepsCompleted++;

            if (runCallbacks)
            {
                TweenManager.SafeInvoke(onUpdate);
                for (int i = 0; i < stepsCompleted && active; i++) TweenManager.SafeInvoke(onStepComplete);
                if (isComplete && !wasComplete && active) TweenManager.SafeInvoke(onComplete);
            }
            if (isComplete && !wasComplete && autoKill && !isSequenced && active) Kill();
        }

        void LoopAt(float position, out int loopIndex, out float loopPosition)
        {
            if (duration <= 0)
            {
                loopIndex = 0;
                loopPosition = 0;
                return;
            }
            loopIndex = (int)Math.Floor(position / duration);
            loopPosition = position - loopIndex * duration;
            if (loops >= 0 && loopIndex >= loops)
            {
                loopIndex = loops - 1;
                loopPosition = duration;
            }
        }

        /// <summary>Progress 0..1 inside a loop, mirrored on the way back of a yoyo loop.</summary>
        internal float LoopProgress(int loopIndex, float loopPosition)
        {
            float t = duration <= 0 ? 1 : loopPosition / duration;
            if (t > 1) t = 1;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) t = 1 - t;
            return t;
        }

        internal void Complete(bool withCallbacks)
        {
            if (!active || isSequenced || loops < 0) return;
            delayComplete = true;
            if (!isComplete) GotoPosition(FullDuration, true, withCallbacks);
        }

        internal void Kill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            OnKilled();
            TweenManager.SafeInvoke(onKill);
        }

        /// <summary>Removes the tween without callbacks (its target is gone).</summary>
        internal void Drop()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
        }

        internal virtual void OnKilled() { }
    }

    public class Tweener : Tween
    {
        /// <summary>Reads the start value and returns the function that applies an eased progress to the target.</summary>
        internal Func<Tweener, Action<float>> startup;
        Action<float> apply;

        internal override bool Startup()
        {
            if (TweenManager.TargetGone(target)) return false;
            try
            {
                apply = startup(this);
            }
            catch (Exception ex)
            {
                TweenManager.TargetFailed(this, ex);
                return false;
            }
            return true;
        }

        internal override void RenderLoop(int loopIndex, float loopPosition, bool forward, bool runNestedCallbacks)
        {
            if (TweenManager.TargetGone(target))
            {
                Drop();
                return;
            }
            try
            {
                apply(EaseCurves.Evaluate(easeType, LoopProgress(loopIndex, loopPosition)));
            }
            catch (Exception ex)
            {
                TweenManager.TargetFailed(this, ex);
                Drop();
            }
        }
    }

    /// <summary>
    /// The body is empty in this stub: DOTween's TweenerCore exposes startValue, endValue, getter,
    /// setter and plugOptions, but here the class only fixes the generic types returned by the
    /// shortcuts, and all behaviour comes from Tweener.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override bool Startup() { return true; }

        internal void Insert(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.isSequenced) return;
            TweenManager.Remove(t);
            atPosition += t.delay;
            t.delay = 0;
            t.delayComplete = true;
            t.isSequenced = true;
            t.autoKill = false;
            if (t.loops < 0) t.loops = 1;
            lastTweenInsertTime = atPosition;
            AddItem(new Item { at = atPosition, tween = t });
            float end = atPosition + t.FullDuration;
            if (end > duration) duration = end;
        }

        internal void InsertCallback(float atPosition, TweenCallback callback)
        {
            AddItem(new Item { at = atPosition, callback = callback });
            if (atPosition > duration) duration = atPosition;
        }

        /// <summary>Keeps the items ordered by start time (in insertion order for equal times).</summary>
        void AddItem(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
        }

        internal override void RenderLoop(int loopIndex, float loopPosition, bool forward, bool runNestedCallbacks)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            float p = backwards ? duration - loopPosition : loopPosition;
            foreach (var item in items.ToArray())
            {
                if (!active) return;
                if (item.callback != null)
                {
                    if (!backwards && forward && !item.fired && p >= item.at)
                    {
                        item.fired = true;
                        if (runNestedCallbacks) TweenManager.SafeInvoke(item.callback);
                    }
                    continue;
                }
                var t = item.tween;
                if (!t.active) continue;
                if (p >= item.at)
                {
                    float local = p - item.at;
                    float full = t.FullDuration;
                    if (local > full) local = full;
                    if (t.isComplete && local >= full) continue;
                    t.GotoPosition(local, runNestedCallbacks && !backwards, runNestedCallbacks && !backwards);
                }
                else if (t.startupDone && t.fullPosition > 0)
                {
                    t.GotoPosition(0, false, false);
                }
            }
        }

        internal override void OnLoopRestart()
        {
            foreach (var item in items) item.fired = false;
        }

        internal override void OnKilled()
        {
            foreach (var item in items)
            {
                if (item.tween != null) item.tween.Kill();
            }
        }
    }
}
