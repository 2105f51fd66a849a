/*
 * Shows and hides UI objects by scaling and fading them in one DOTween sequence. Both tweens start
 * at time zero, so the sequence lasts as long as the longer of ScaleDuration and FadeDuration. The
 * fade runs only when the object has a CanvasGroup, and immediate mode jumps to the end, firing
 * onComplete at once.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class FadeAndScalePreset : ShowHidePreset
    {
        public float ScaleDuration = 0.3f;
        public Ease ScaleEaseType = Ease.InOutSine;

        [Space]
        public float FadeDuration = 0.3f;
        public Ease FadeEaseType = Ease.InOutSine;

        public override void Show(GameObject o, bool immediate = false, Action onComplete = null)
        {
            o.Show();
            var cg = o.GetComponent<CanvasGroup>();
            var el = o.GetComponent<UIBaseElement>();

            if(cg != null)
            {
                // Alpha starts at 0 so the fade-in always begins from invisible.
                cg.alpha = 0;
            }

            Sequence show = DOTween.Sequence();
            show.Insert(0, o.transform.DOScale(Vector3.one, ScaleDuration).SetEase(ScaleEaseType));
            if (cg != null)
            {
                show.Insert(0, cg.DOFade(1, FadeDuration).SetEase(FadeEaseType));
            }
            show.OnComplete(() => { onComplete?.Invoke(); });
            if (immediate) show.Complete();
        }

        public override void Hide(GameObject o, bool immediate = false, Action onComplete = null)
        {
            var cg = o.GetComponent<CanvasGroup>();
            var el = o.GetComponent<UIBaseElement>();

            Sequence hide = DOTween.Sequence();
            // Hide scales to zero with FadeEaseType and leaves the object active; it disappears
            // only through scale and alpha.
            hide.Insert(0, o.transform.DOScale(Vector3.zero, ScaleDuration).SetEase(FadeEaseType));
            if (cg != null)
            {
                hide.Insert(0, cg.DOFade(0, FadeDuration).SetEase(FadeEaseType));
            }

            hide.OnComplete(() => { onComplete?.Invoke(); });
            if (immediate) hide.Complete();
        }
    }
}
