/*
 * Show/hide effect that resizes a RectTransform's sizeDelta. Init records the starting size;
 * showing restores that size, and hiding scales it on each axis by one minus SizeDeltaPower.
 * Either change is tweened over Duration or set at once.
 */
using DG.Tweening;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    [DisallowMultipleComponent]
    public class UISizeEffect : UIBaseEffect
    {
        public Vector2 SizeDeltaPower;
        private RectTransform _rectTransform => transform as RectTransform;
        private Vector2 _originalSizeDelta;
        public override void Init()
        {
            // Captured before the base setup runs, so the reference size exists before any show or
            // hide effect reads it.
            _originalSizeDelta = _rectTransform.sizeDelta;
            base.Init();
        }

        private Tween _tween;
        protected override void HideEffect(bool immediate)
        {
            base.HideEffect(immediate);
            if (_tween != null && _tween.IsActive()) _tween.Kill();
            if (immediate == false)
            {
                // The multiplication is per axis: an original size of (200, 100) with a power of
                // (0.5, 1) hides at (100, 0).
                _tween = _rectTransform.DOSizeDelta(_originalSizeDelta * (Vector2.one - SizeDeltaPower), Duration);
            }
            else
            {
                _rectTransform.sizeDelta = _originalSizeDelta * (Vector2.one - SizeDeltaPower);
            }
        }

        protected override void ShowEffect(bool immediate)
        {
            base.ShowEffect(immediate);
            if (_tween != null && _tween.IsActive()) _tween.Kill();
            if (immediate == false)
            {
                _tween = _rectTransform.DOSizeDelta(_originalSizeDelta, Duration);
            }
            else
            {
                _rectTransform.sizeDelta = _originalSizeDelta;
            }
        }
    }
}
