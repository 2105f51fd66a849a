/*
 * Runs once the assemblies have loaded and builds a FastMember TypeAccessor for each non-static
 * type in the LogicEngine namespace of the executing assembly. Readable type names are required,
 * and compiler-generated types are left out. The accessors are keyed by type, so members can be
 * read by name without repeating the reflection setup. The class also holds per-type field and
 * property lists, with helpers that search them by name.
 */
using FastMember;

using LogicEngine;

using VALSAFEN;

using Sirenix.Utilities;

using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

using UnityEngine;

/// <summary>
/// Bundles a PropertyInfo with getter and setter delegates for it.
/// </summary>
public class PropertyInfoData
{
    public PropertyInfo PropertyInfo;

    public Action<object, object> Setter;

    public Func<object, object> Getter;
}

public static class ReflectionCache
{
    public static Dictionary<Type, List<FieldInfo>> FieldsCache = new Dictionary<Type, List<FieldInfo>>();

    public static Dictionary<Type, List<PropertyInfo>> PropertiesCache = new Dictionary<Type, List<PropertyInfo>>();

    public static Dictionary<PropertyInfo, PropertyInfoData> PropertyInfoDataDict = new Dictionary<PropertyInfo, PropertyInfoData>();

    public static Dictionary<Type, TypeAccessor> TypeAccessors = new Dictionary<Type, TypeAccessor>();

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
    public static void CreateCache()
    {
        FieldsCache.Clear();
        PropertiesCache.Clear();

        Type[] types = GetTypesInNamespace(Assembly.GetExecutingAssembly(), "LogicEngine");
        // Type names with other characters, such as the backtick and brackets of generic names or
        // the plus sign of nested types, are skipped.
        Regex rgx = new Regex("^[a-zA-Z0-9 ._]*$");
        foreach (Type type in types)
        {
            if (!rgx.IsMatch(type.ToString()))
                continue;
            // Static classes get no accessor.
            if (type.IsClass && type.IsStatic())
            {
                // static class
            }
            else
            {
                if (Attribute.GetCustomAttribute(type, typeof(CompilerGeneratedAttribute)) != null)
                    continue;

                // Dictionary.Add throws if the same type is added twice.
                TypeAccessors.Add(type, TypeAccessor.Create(type));
            }

        }
    }

    static Type[] GetTypesInNamespace(Assembly assembly, string nameSpace)
    {
        return assembly.GetTypes()
                .Where(t => String.Equals(t.Namespace, nameSpace, StringComparison.Ordinal))
                .ToArray();
    }

    public static FieldInfo GetFieldInfo(Type type, string name)
    {
        // Returns null when no listed field has that name; a type with no list in the cache throws
        // KeyNotFoundException.
        return FieldsCache[type].Find((FieldInfo info) => info.Name == name);
    }

    public static PropertyInfo GetPropertyInfo(Type type, string name)
    {
        return PropertiesCache[type].Find((PropertyInfo info) => info.Name == name);
    }
}
