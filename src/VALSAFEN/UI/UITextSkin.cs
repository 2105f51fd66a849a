/*
 * Text skin for a TextMeshProUGUI. Validate copies the serialized _preset into Preset before
 * applying it, so Awake and OnEnable apply it only once a Validate call has run.
 */
using DG.DeInspektor.Attributes;
using TMPro;
using UnityEngine;

namespace VALSAFEN.UI
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    [DisallowMultipleComponent]
    public class UITextSkin : UISkin<TextMeshProUGUI>
    {
        [SerializeField] [DeButton(typeof(UITextSkin), "ApplyPreset")]
        private UITextSkinPreset _preset;

        public override void Validate()
        {
            Preset = _preset;
            base.Validate();
        }
    }
}
