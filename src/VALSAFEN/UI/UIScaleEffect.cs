/*
 * Show/hide effect that scales the object. Showing returns it to unit scale and hiding shrinks it
 * by ScalePower, either tweened over Duration or applied at once.
 */
using DG.Tweening;
using UnityEngine;

namespace VALSAFEN.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    [DisallowMultipleComponent]
    public class UIScaleEffect : UIBaseEffect
    {
        /// <summary>
        /// The hidden scale is one minus this value on each axis: the default (1, 1) hides at zero
        /// scale, while (0.2, 0.2) hides at 0.8.
        /// </summary>
        public Vector2 ScalePower = Vector2.one;

        private Tween _tween;
        protected override void HideEffect(bool immediate)
        {
            base.HideEffect(immediate);
            if (_tween != null && _tween.IsActive()) _tween.Kill();
            if (immediate == false)
            {
                // The running scale tween is killed first, so calls do not overlap.
                _tween = transform.DOScale(Vector2.one - ScalePower, Duration);
            }
            else
            {
                transform.localScale = Vector2.one - ScalePower;
            }
        }

        protected override void ShowEffect(bool immediate)
        {
            base.ShowEffect(immediate);
            if (_tween != null && _tween.IsActive()) _tween.Kill();
            if (immediate == false)
            {
                _tween = transform.DOScale(Vector3.one, Duration);
            }
            else
            {
                transform.localScale = Vector2.one;
            }
        }
    }
}
