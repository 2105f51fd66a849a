using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A shared look for components of type T; UISkin applies it to the component on its object.
    /// </summary>
    public abstract class UISkinPreset<T> : ScriptableObject
    {
        public abstract void Apply(T target);
    }
}
