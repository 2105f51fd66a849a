// Stand-in for FullSerializer's [fsIgnore]: marks a field or property the serializer leaves out.
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute
    {
    }
}
