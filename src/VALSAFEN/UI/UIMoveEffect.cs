/*
 * Slides a RectTransform between two anchored positions as a show/hide effect. Hide and Show
 * either tween to HidePos or ShowPos over Duration with DOTween, or jump there at once. Both paths
 * report each position change through OnChange.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace VALSAFEN.UI
{
    [DisallowMultipleComponent]
    public class UIMoveEffect : UIBaseEffect
    {
        public Ease EaseType = Ease.InOutSine;
        /// <summary>
        /// Invoked on every tween update and once more on completion, or a single time for an
        /// immediate move, so listeners can follow the moving rect.
        /// </summary>
        public Action OnChange;
        public Vector2 ShowPos;
        public Vector2 HidePos;
        private RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Copies the rect's current anchored position into ShowPos; SetHidePos does the same for
        /// HidePos.
        /// </summary>
        private void SetShowPos()
        {
            ShowPos = rectTransform.anchoredPosition;
        }

        private void SetHidePos()
        {
            HidePos = rectTransform.anchoredPosition;
        }
        
        /// <summary>
        /// Held so that a later Show or Hide can kill the running slide, leaving only one slide
        /// active at a time.
        /// </summary>
        private Tween _tween;
        protected override void HideEffect(bool immediate)
        {
            base.HideEffect(immediate);
            // A tween still running is stopped, so a new Hide or Show call can reverse direction
            // mid-animation.
            if (_tween != null && _tween.IsActive()) _tween.Kill();
            if (immediate == false)
            {
                _tween = rectTransform.DOAnchorPos(HidePos, Duration)
                    .SetEase(EaseType).OnUpdate(() =>
                    {
                        OnChange?.Invoke();
                    })
                    .OnComplete(() =>
                    {
                        OnChange?.Invoke();
                    });
            }
            else
            {
                // An immediate hide skips DOTween entirely, so OnChange fires once instead of on
                // every frame.
                rectTransform.anchoredPosition = HidePos;
                OnChange?.Invoke();
            }
        }

        protected override void ShowEffect(bool immediate)
        {
            base.ShowEffect(immediate);
            if (_tween != null && _tween.IsActive()) _tween.Kill();
            if (immediate == false)
            {
                _tween = rectTransform.DOAnchorPos(ShowPos, Duration)
                    .SetEase(EaseType).OnUpdate(() =>
                    {
                        OnChange?.Invoke();
                    })
                    .OnComplete(() =>
                    {
                        OnChange?.Invoke();
                    });;
            }
            else
            {
                rectTransform.anchoredPosition = ShowPos;
                OnChange?.Invoke();
            }
        }
    }
}
