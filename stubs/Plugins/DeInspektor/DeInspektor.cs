// Stand-in for Demigiant's DeInspektor and DeExtensions: the [DeButton] inspector attribute; the other namespaces are imported but unused.
using System;

namespace DG.DeInspektor.Attributes
{
    /// <summary>Inspector button that calls a method of the given type (marker only).</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class DeButtonAttribute : Attribute
    {
        public Type targetType;
        public string methodName;

        public DeButtonAttribute(Type targetType, string methodName)
        {
            this.targetType = targetType;
            this.methodName = methodName;
        }
    }
}

namespace DG.DeInspektor
{
    static class NamespaceHolder { }
}

namespace DeInspektor
{
    static class NamespaceHolder { }
}

namespace DeInspektor.Attributes
{
    static class NamespaceHolder { }
}

namespace DeInspektor.Attributes.Object
{
    static class NamespaceHolder { }
}

namespace DG.DeExtensions
{
    static class NamespaceHolder { }
}
