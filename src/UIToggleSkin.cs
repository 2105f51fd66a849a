/*
 * Toggle skin component: Validate copies the inspector-assigned preset into Preset before the base
 * validation runs, and the inspector button calls ApplyPreset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.DeInspektor.Attributes;

[RequireComponent(typeof(UnityEngine.UI.Toggle))]
[DisallowMultipleComponent]
public class UIToggleSkin : VALSAFEN.UI.UISkin<UnityEngine.UI.Toggle>
{
    [SerializeField, DeButton(typeof(UIToggleSkin), nameof(ApplyPreset))]
    private UIToggleSkinPreset _preset;

    public override void Validate()
    {
        Preset = _preset;
        base.Validate();
    }
}
