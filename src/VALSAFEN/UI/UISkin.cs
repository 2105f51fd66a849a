/*
 * Base for components that apply a UISkinPreset to a component of type T on the same object. The
 * preset is applied on Awake, on every enable and through Validate, and nothing happens while
 * Preset is null.
 */
using UnityEngine;

namespace VALSAFEN.UI
{
    public abstract class UISkin<T> : MonoBehaviour
    {
        public UISkinPreset<T> Preset;

        private void Awake()
        {
            ApplyPreset();
        }

        private void OnEnable()
        {
            ApplyPreset();
        }

        public virtual void Validate()
        {
            ApplyPreset();
        }

        public virtual void ApplyPreset()
        {
            if (Preset != null)
                Preset.Apply(GetComponent<T>());
        }
    }
}
