using DG.Tweening;
using UnityEngine;

namespace VALSAFEN.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    [DisallowMultipleComponent]
    public class UIScaleEffect : UIBaseEffect
    {
        /// <summary>
        /// Hidden scale is one minus this; the default (1,1) shrinks to zero on x and y.
        /// </summary>
        public Vector2 ScalePower = Vector2.one;

        protected override void HideEffect(bool immediate)
        {
            base.HideEffect(immediate);
            if (immediate == false)
            {
                // Scale tweens run without tracking, so overlapping calls run against each other.
                transform.DOScale(Vector2.one - ScalePower, Duration);
            }
            else
            {
                // Vector2 converts with z set to 0.
                transform.localScale = Vector2.one - ScalePower;
            }
        }

        protected override void ShowEffect(bool immediate)
        {
            base.ShowEffect(immediate);
            if (immediate == false)
            {
                transform.DOScale(Vector3.one, Duration);
            }
            else
            {
                transform.localScale = Vector2.one;
            }
        }
    }
}
