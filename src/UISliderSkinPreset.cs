using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fill colour shared by the sliders that use this preset.
/// </summary>
[CreateAssetMenu]
public class UISliderSkinPreset : VALSAFEN.UI.UISkinPreset<Slider>
{
    public Color FillColor = Color.white;

    public override void Apply(Slider target)
    {
        if (target == null || target.fillRect == null)
            return;

        var fill = target.fillRect.GetComponent<Image>();
        if (fill != null)
            fill.color = FillColor;
    }
}
