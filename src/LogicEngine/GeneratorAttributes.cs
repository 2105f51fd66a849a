/*
 * Declares marker attribute classes for fields and properties in two namespaces, with
 * SerializeIgnore also allowed on methods. Most of them keep one or two constructor arguments in
 * public fields. IgnoreCopy, SkipCopy, SerializeIgnore, DOmit, DNotCopy and DEditor take no
 * arguments and hold no state. Switcher keeps none of its arguments.
 */
using System;

namespace LogicEngine
{
    // Markers read by the code generator of the data classes; they have no effect at run time.

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DC : Attribute
    {
        /// <summary>
        /// A public, writable field, so code that holds the attribute instance can change the value
        /// set by the constructor.
        /// </summary>
        public int Value;
        public DC(int value) { Value = value; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class FieldAddr : Attribute
    {
        public int Address;
        public string ID;
        /// <summary>
        /// Both arguments are stored as given, with no check, so ID may be null.
        /// </summary>
        public FieldAddr(int address, string id) { Address = address; ID = id; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CGenerate : Attribute
    {
        public string TypeName;
        public CGenerate(string typeName) { TypeName = typeName; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class MTEditable : Attribute
    {
        public bool Editable;
        public MTEditable(bool editable) { Editable = editable; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class IgnoreCopy : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SkipCopy : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class SerializeIgnore : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class Switcher : Attribute
    {
        /// <summary>
        /// The constructor body is empty, so none of these nine arguments can be read back from an
        /// instance.
        /// </summary>
        public Switcher(bool p1, bool p2, bool p3, bool p4, string s1, int n, bool p5, string s2, string[] values)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DisplayName : Attribute
    {
        public string Name;
        public DisplayName(string name) { Name = name; }
    }
}

namespace DeExtensions
{
    /// <summary>
    /// These three markers take no arguments and hold no state.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DOmit : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DNotCopy : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DEditor : Attribute
    {
    }
}
