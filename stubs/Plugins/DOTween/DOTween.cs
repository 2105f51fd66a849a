// Stand-in for DOTween's static entry points: DOTween (To, Sequence, Kill) and DOVirtual (DelayedCall, Float).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenFactory.Float(null, getter, setter, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenFactory.Color(null, getter, setter, endValue, duration);
        }

        /// <summary>Kills the tweens with this target or id; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.KillBy(targetOrId, complete);
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls callback once after delay seconds of game time.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.duration = delay > 0 ? delay : 0;
            s.onStepComplete = callback;
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }

        /// <summary>Tweens a float from one value to another, handing each value to the callback.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, x =>
            {
                value = x;
                onVirtualUpdate(x);
            }, to, duration);
        }
    }

    /// <summary>Builds tweeners of the common value types.</summary>
    static class TweenFactory
    {
        internal static TweenerCore<T1, T2, TPlugOptions> Create<T1, T2, TPlugOptions>(object target, float duration, Func<Tweener, Action<float>> startup)
            where TPlugOptions : struct
        {
            var t = new TweenerCore<T1, T2, TPlugOptions>();
            t.target = target;
            t.duration = duration > 0 ? duration : 0;
            t.easeType = Ease.OutQuad;
            t.startup = startup;
            TweenManager.Add(t);
            return t;
        }

        internal static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            // These startup functions never read the plug options, so settings such as snapping
            // have no effect in this stub, unlike DOTween, where snapping rounds the values to
            // whole numbers.
            return Create<float, float, FloatOptions>(target, duration, tw =>
            {
                float start = getter();
                float end = tw.isRelative ? start + endValue : endValue;
                return t => setter(start + (end - start) * t);
            });
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> Vector2(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Create<Vector2, Vector2, VectorOptions>(target, duration, tw =>
            {
                Vector2 start = getter();
                Vector2 end = tw.isRelative ? new Vector2(start.x + endValue.x, start.y + endValue.y) : endValue;
                return t => setter(new Vector2(start.x + (end.x - start.x) * t, start.y + (end.y - start.y) * t));
            });
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Create<Vector3, Vector3, VectorOptions>(target, duration, tw =>
            {
                Vector3 start = getter();
                Vector3 end = tw.isRelative ? new Vector3(start.x + endValue.x, start.y + endValue.y, start.z + endValue.z) : endValue;
                return t => setter(new Vector3(start.x + (end.x - start.x) * t, start.y + (end.y - start.y) * t, start.z + (end.z - start.z) * t));
            });
        }

        internal static TweenerCore<Color, Color, ColorOptions> Color(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Create<Color, Color, ColorOptions>(target, duration, tw =>
            {
                Color start = getter();
                Color end = tw.isRelative ? new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a) : endValue;
                return t => setter(new Color(start.r + (end.r - start.r) * t, start.g + (end.g - start.g) * t, start.b + (end.b - start.b) * t, start.a + (end.a - start.a) * t));
            });
        }

        /// <summary>Tweens only the alpha of a color; the other channels are read from the target at each step.</summary>
        internal static TweenerCore<Color, Color, ColorOptions> Alpha(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Create<Color, Color, ColorOptions>(target, duration, tw =>
            {
                float start = getter().a;
                float end = tw.isRelative ? start + endValue : endValue;
                return t =>
                {
                    Color c = getter();
                    c.a = start + (end - start) * t;
                    setter(c);
                };
            });
        }

        /// <summary>
        /// Punch: the value swings around its start by up to punch, vibrato times, fading out, and ends where it began.
        /// elasticity (0..1) scales the swings to the opposite side.
        /// </summary>
        internal static Tweener Punch(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var tweener = Create<Vector3, Vector3[], VectorOptions>(target, duration, tw =>
            {
                Vector3 start = getter();
                return t => setter(Offset(start, punch, Swing(t, vibrato, elasticity)));
            });
            tweener.easeType = Ease.OutQuad;
            return tweener;
        }

        /// <summary>Shake: the value moves around its start by up to strength, vibrato times per second, fading out; ends at the start.</summary>
        internal static Tweener Shake(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato)
        {
            var tweener = Create<Vector3, Vector3[], VectorOptions>(target, duration, tw =>
            {
                Vector3 start = getter();
                float cycles = Math.Max(1, vibrato * duration);
                return t =>
                {
                    if (t >= 1)
                    {
                        setter(start);
                        return;
                    }
                    // The offset follows a fixed sine and cosine pattern, so a shake with the same
                    // arguments always traces the same path, unlike DOTween, whose shake picks
                    // random directions.
                    float fade = 1 - t;
                    double angle = t * cycles * 2 * Math.PI;
                    setter(new Vector3(
                        start.x + strength.x * fade * (float)Math.Sin(angle),
                        start.y + strength.y * fade * (float)Math.Cos(angle * 1.3),
                        start.z + strength.z * fade * (float)Math.Sin(angle * 0.7)));
                };
            });
            tweener.easeType = Ease.Linear;
            return tweener;
        }

        static float Swing(float t, int vibrato, float elasticity)
        {
            if (t <= 0 || t >= 1) return 0;
            int swings = Math.Max(1, vibrato);
            float s = (float)Math.Sin(t * swings * Math.PI) * (1 - t);
            if (s < 0) s *= Mathf.Clamp01(elasticity);
            return s;
        }

        static Vector3 Offset(Vector3 start, Vector3 by, float f)
        {
            return new Vector3(start.x + by.x * f, start.y + by.y * f, start.z + by.z * f);
        }
    }
}
