// Stand-in for Sirenix Odin Inspector: its inspector attributes (markers only), dropdown lists and serialized base classes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ShowInInspectorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class HideInEditorModeAttribute : Attribute { }

    public struct ValueDropdownItem<T>
    {
        public string Text;
        public T Value;

        public ValueDropdownItem(string text, T value)
        {
            Text = text;
            Value = value;
        }

        public override string ToString() { return Text ?? (Value == null ? "" : Value.ToString()); }
    }

    /// <summary>A list of (text, value) pairs for an inspector dropdown.</summary>
    public class ValueDropdownList<T> : List<ValueDropdownItem<T>>
    {
        public void Add(string text, T value)
        {
            Add(new ValueDropdownItem<T>(text, value));
        }
    }

    /// <summary>A MonoBehaviour whose fields Odin serializes; here an ordinary MonoBehaviour.</summary>
    public abstract class SerializedMonoBehaviour : MonoBehaviour { }

    /// <summary>A ScriptableObject whose fields Odin serializes; here an ordinary ScriptableObject.</summary>
    public abstract class SerializedScriptableObject : ScriptableObject { }
}

namespace Sirenix.Serialization
{
    /// <summary>Marks a field for Odin's serializer (marker only).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class OdinSerializeAttribute : Attribute { }
}
