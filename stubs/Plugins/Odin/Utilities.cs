// Stand-in for Sirenix.Utilities (Odin's helper extensions): the ForEach and IsStatic extensions the game calls.
using System;
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        /// <summary>Calls action on each element, in order; returns the source.</summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source) action(item);
            return source;
        }
    }

    public static class TypeExtensions
    {
        /// <summary>True for a static class (abstract and sealed).</summary>
        public static bool IsStatic(this Type type)
        {
            return type.IsAbstract && type.IsSealed;
        }
    }
}

namespace Sirenix.Serialization.Utilities
{
    // Imported by the game; nothing in it is used.
    static class NamespaceHolder { }
}
