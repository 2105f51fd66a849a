/*
 * Drives a SliderExtended and an optional UIAdvancedSlider from code, and reports slider changes
 * as integer callbacks. Init runs once, called lazily from each setter. It wires the slider's
 * change event to OnValueChanged and, if a tooltip target sits on the same object, subscribes to a
 * static tooltip event whose handler filters for that target. The setters cache the shown value
 * and the range max for the "current/max" tooltip header and for GetRange. Destroy removes the
 * static subscription.
 */
using System;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.Utilities;

namespace VALSAFEN.UI
{
    public class UISliderController : UIBaseView {
        [HideInInspector] 
        public Action<int> OnValueChanged;
        
        [HideInInspector] 
        public Action OnRangeChanged;

        private SliderExtended _slider;
        private float _maxValue;
        private UIAdvancedSlider _advancedSlider;
        private UITooltipTarget _tooltipTarget;
        /// <summary>
        /// Can differ from the slider's value: SetValue(baseValue, newValue) stores newValue here
        /// while the slider shows baseValue.
        /// </summary>
        private float _currentValue;

        public override void Init() {
            if ( isInit ) 
                return;
            
            base.Init();
            _slider = GetComponent<SliderExtended>();
            _slider.onValueChanged.AddListener( OnValueChange );
        
            _advancedSlider = GetComponent<UIAdvancedSlider>();
            _tooltipTarget = GetComponent<UITooltipTarget>();
            if ( _tooltipTarget != null ) {
                UIBaseTooltipTarget.OnTooltipShow += CheckTooltip; 
            }
        }

        private void CheckTooltip( UIBaseTooltipTarget t ) {
            if ( t != _tooltipTarget )
                return; 
            OnTooltipShow( t ); 
        }

        private void OnTooltipShow( UIBaseTooltipTarget tooltip ) {
            _tooltipTarget.SetData( new TextTooltip() {
                Header = $"{_currentValue}/{_maxValue}"
            } ); 
        }
        
        private void OnValueChange( float value)
        {
            // The cast truncates, e.g. 2.9 is reported as 2.
            OnValueChanged?.Invoke( (int)value);
        }

        public void SetValue(int value, bool sendEvent = true)
        {
            Init(); 
            _currentValue = value; 
            // An unchanged value skips the slider call, but _currentValue has already been
            // updated.
            if ( value == _slider.value )
                return;
            
            _slider.SetValue(value, sendEvent); 
        }

        public override void SetValue( int value ) {
            Init(); 
            _currentValue = value; 
            _slider.value = value;
            _advancedSlider?.SetFill(value, value);
        }

        public override void SetValue( float value ) {
            Init(); 
            
            _currentValue = value; 
            _slider.value = value; 
            _advancedSlider?.SetFill( value, value ); 
        }
        
        public void SetValue(float baseValue, float newValue) {
            Init(); 
            _currentValue = newValue; 
            _slider.value = baseValue; 
            _advancedSlider?.SetFill( baseValue, newValue ); 
        }

        public void SetRange(float min, float max) {
            Init(); 
            _maxValue = max; 
            // An unchanged range returns early, so OnRangeChanged fires only on a real change,
            // while _maxValue is still refreshed.
            if (min == _slider.minValue && max == _slider.maxValue) 
                return; 

            _slider.minValue = min;
            _slider.maxValue = max;
            OnRangeChanged?.Invoke(); 
        }

        public override void Destroy() {
            base.Destroy();
            UIBaseTooltipTarget.OnTooltipShow -= CheckTooltip;
        }

        public int GetRange()
        {
            // Rounds the cached max, e.g. 99.6 gives 100.
            return Mathf.RoundToInt(_maxValue);
        }
    }
}
