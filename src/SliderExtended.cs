/*
 * Lets callers set the slider value and choose whether its change event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderExtended : Slider {

    public void SetValue(float val, bool sendEvent)
    {
        base.Set(val, sendEvent);
    }
}
