/*
 * Slider skin component: Validate copies the inspector-assigned preset into Preset before the base
 * validation runs, and the inspector button calls ApplyPreset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.DeInspektor.Attributes;

[RequireComponent(typeof(UnityEngine.UI.Slider))]
[DisallowMultipleComponent]
public class UISliderSkin : VALSAFEN.UI.UISkin<UnityEngine.UI.Slider>
{
    [SerializeField, DeButton(typeof(UISliderSkin), nameof(ApplyPreset))]
    private UISliderSkinPreset _preset;

    public override void Validate()
    {
        Preset = _preset;
        base.Validate();
    }
}
