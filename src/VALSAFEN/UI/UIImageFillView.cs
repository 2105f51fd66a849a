/*
 * Animates an Image's fill amount toward a value clamped to 0..1 over TransitionDuration seconds
 * with a DOTween tween, skipping values equal to the current one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UIImageFillView : UIBaseView
    {
        public Image Image;
        public float TransitionDuration = 0.2f;

        /// <summary>
        /// Starts at -1, outside the clamped range, so the first SetValue always animates.
        /// </summary>
        private float _currentValue = -1f;

        void OnValidate()
        {
            if(Image == null)
                Image = GetComponent<Image>();
        }

        public override void SetValue(float value)
        {
            value = Mathf.Clamp01(value);

            if (_currentValue == value)
                return;

            _currentValue = value;

            base.SetValue(_currentValue);

            Image.DOFillAmount( _currentValue, TransitionDuration );
        }
    }
}
