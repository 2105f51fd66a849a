using System;

/// <summary>
/// Marks a serialized field that the editor fills with the matching child component by name; it
/// does nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class AutoReferenceAttribute : Attribute
{
}
