/*
 * Shows and hides UI objects by fading their CanvasGroup alpha over FadeDuration. The object is
 * activated before the fade-in and deactivated after the fade-out.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class FadePreset : ShowHidePreset
    {
        public float FadeDuration = 0.3f;
        public Ease FadeEaseType = Ease.InOutSine;

        public override void Show(GameObject o, bool immediate = false, Action onComplete = null)
        {
            o.Show();
            var cg = o.GetComponent<CanvasGroup>();

            if (cg != null)
            {
                cg.alpha = 0;
            }

            Sequence show = DOTween.Sequence();
            // Without a CanvasGroup the sequence is empty, so the object appears without a visible
            // fade.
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

            Sequence hide = DOTween.Sequence();
            if (cg != null)
            {
                hide.Insert(0, cg.DOFade(0, FadeDuration).SetEase(FadeEaseType));
            }

            // Deactivating in the completion callback keeps the object visible for the whole fade;
            // with immediate, this runs at once.
            hide.OnComplete(() => { o.Hide(); onComplete?.Invoke(); });
            if (immediate) hide.Complete();
        }
    }
}
