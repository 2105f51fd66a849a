/*
 * Quantity picker that keeps a current value between a minimum and a maximum. It mirrors the three
 * numbers in optional views and a slider, and reports each change through OnQuantityChange. Init
 * sets everything up; slider moves and OnAddClick steps go through SetSplit; SetMax and SetCurrent
 * rerun Init with the stored callback.
 */
using System;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIQuantityControls : MonoBehaviour
    {
        public Action<int> OnQuantityChange;
        public UIBaseView MinValueView;
        public UIBaseView MaxValueView;
        public UIBaseView CurrentValueView;
        public UISliderController Slider;
        public int MinValue;
        public int MaxValue;
        public int CurrentValue;
        public void Init(int min, int max, int curr, Action<int> onQuantityAction)
        {
            // Min is clamped into 0..max, then curr into min..max. For example, Init(-5, 10, 20,
            // cb) stores min 0, max 10 and current 10.
            min = Mathf.Clamp(min, 0, max);
            curr = Mathf.Clamp(curr, min, max);
            MinValue = min;
            MaxValue = max;
            CurrentValue = curr;
            MinValueView?.SetValue(MinValue);
            MaxValueView?.SetValue(MaxValue);
            CurrentValueView?.SetValue(CurrentValue);
            OnQuantityChange = onQuantityAction;
            if (Slider != null)
            {
                Slider.SetRange(MinValue,MaxValue);
                // Assignment replaces any earlier slider handler, so only this control receives
                // the slider's changes.
                Slider.OnValueChanged = SetSplit;
                Slider.SetValue(CurrentValue, true);
            }
        }
        
        private void SetSplit(int val)
        {
            CurrentValue = val;
            CurrentValueView?.SetValue(CurrentValue);
            Slider?.SetValue(CurrentValue, false);
            OnQuantityChange?.Invoke(CurrentValue);
        }

        public void OnAddClick(int val)
        {
            var value = CurrentValue + val;
            // Steps are clamped to the range: with a range of 0..10 and a current value of 8,
            // OnAddClick(5) gives 10.
            value = Mathf.Clamp(value, MinValue, MaxValue);
            SetSplit(value);
        }
        public void SetMax(int max)
        {
            // Reruns Init, so the current value is clamped again and the existing callback is
            // kept.
            Init(MinValue, max, CurrentValue, OnQuantityChange);
        }
        public void SetCurrent(int val)
        {
            Init(MinValue, MaxValue, val, OnQuantityChange);
        }
    }
}
