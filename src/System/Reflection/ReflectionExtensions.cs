/*
 * Adds an extension that exposes whether a TypeInfo is a constructed generic type.
 */
namespace System.Reflection
{
	internal static class ReflectionExtensions
	{
		public static bool IsConstructedGenericType(this TypeInfo type) => type.IsConstructedGenericType;
	}
}
