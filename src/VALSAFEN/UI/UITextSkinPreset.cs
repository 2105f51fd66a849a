using TMPro;
using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Text colour shared by the texts that use this preset.
    /// </summary>
    [CreateAssetMenu]
    public class UITextSkinPreset : UISkinPreset<TextMeshProUGUI>
    {
        public Color Color = Color.white;

        public override void Apply(TextMeshProUGUI target)
        {
            if (target == null)
                return;

            target.color = Color;
        }
    }
}
