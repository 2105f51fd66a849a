/*
 * Marker attribute with no data, allowed once per constructor and inherited.
 */
using System;

namespace Utf8Json
{
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
    public class SerializationConstructorAttribute : Attribute
    {
        public SerializationConstructorAttribute()
        {
        }
    }
}
