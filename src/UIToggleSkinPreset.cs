using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Check mark colour shared by the toggles that use this preset.
/// </summary>
[CreateAssetMenu]
public class UIToggleSkinPreset : VALSAFEN.UI.UISkinPreset<Toggle>
{
    public Color CheckmarkColor = Color.white;

    public override void Apply(Toggle target)
    {
        if (target == null || target.graphic == null)
            return;

        target.graphic.color = CheckmarkColor;
    }
}
