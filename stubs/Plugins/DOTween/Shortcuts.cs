// Stand-in for DOTween's shortcut tweens: ShortcutExtensions (Transform, Material, Component), DOTweenModuleUI and DOTweenModuleSprite.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here and in every other shortcut of this file that
        /// takes it; in DOTween, passing true makes the tween round its values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector3(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector3(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Float(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenFactory.Vector3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Rotates to (or, with LocalAxisAdd, by) the given euler angles.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Only LocalAxisAdd gets its own path here; Fast, FastBeyond360 and WorldAxisAdd all
            // fall to the default slerp toward the target rotation. In DOTween, FastBeyond360 can
            // turn past 360 degrees and WorldAxisAdd adds the angles around world axes.
            return TweenFactory.Create<Quaternion, Vector3, QuaternionOptions>(target, duration, tw =>
            {
                switch (mode)
                {
                    case RotateMode.LocalAxisAdd:
                    {
                        Quaternion start = target.localRotation;
                        return t => target.localRotation = start * Quaternion.Euler(endValue * t);
                    }
                    default:
                    {
                        Quaternion start = target.rotation;
                        Quaternion end = tw.isRelative ? start * Quaternion.Euler(endValue) : Quaternion.Euler(endValue);
                        return t => target.rotation = Quaternion.SlerpUnclamped(start, end, t);
                    }
                }
            });
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return TweenFactory.Punch(target, () => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity);
        }

        /// <summary>
        /// Only duration, strength and vibrato reach the factory here; randomness, snapping and
        /// fadeOut are ignored, whereas DOTween uses randomness to vary the shake direction and
        /// fadeOut to let the shake die down toward the end.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return TweenFactory.Shake(target, () => target.position, x => target.position = x, duration, new Vector3(strength, strength, strength), vibrato);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            return TweenFactory.Color(target, () => target.color, x => target.color = x, endValue, duration);
        }

        /// <summary>Kills the tweens started on this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenFactory.Float(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenFactory.Alpha(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector2(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector2(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration);
        }

        /// <summary>Tweens preferredWidth (x) and preferredHeight (y).</summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector2(target, () => new Vector2(target.preferredWidth, target.preferredHeight), x =>
            {
                target.preferredWidth = x.x;
                target.preferredHeight = x.y;
            }, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1) endValue = 1;
            else if (endValue < 0) endValue = 0;
            return TweenFactory.Float(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Float(target, () => target.verticalNormalizedPosition, x => target.verticalNormalizedPosition = x, endValue, duration);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return TweenFactory.Color(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return TweenFactory.Alpha(target, () => target.color, x => target.color = x, endValue, duration);
        }
    }
}
