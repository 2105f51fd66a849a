using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Second fill layer of a slider: BaseFill shows the current value and NewFill the value it
    /// will change to, both on the range of the slider on the same object.
    /// </summary>
    public class UIAdvancedSlider : MonoBehaviour
    {
        public Image BaseFill;
        public Image NewFill;

        public void SetFill(float baseValue, float newValue)
        {
            var slider = GetComponent<Slider>();
            float min = slider != null ? slider.minValue : 0f;
            float max = slider != null ? slider.maxValue : 1f;

            if (BaseFill != null)
            {
                BaseFill.fillAmount = Mathf.InverseLerp(min, max, baseValue);
            }

            if (NewFill != null)
            {
                NewFill.fillAmount = Mathf.InverseLerp(min, max, newValue);
            }
        }
    }
}
