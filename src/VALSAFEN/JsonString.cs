using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace VALSAFEN
{
    /// <summary>
    /// JSON text of the game's data classes (user config, editor maps, discovery and portrait
    /// data), with the rules of FullSerializer, whose [fsIgnore] these classes carry: public
    /// fields and fields marked [SerializeField] or [fsProperty], and auto-properties; members
    /// marked [NonSerialized] or [fsIgnore] and delegates are left out; enums are written by name; a value whose
    /// type differs from the declared one carries "$type" with the full type name, so lists of
    /// subclasses (List&lt;MapAction&gt;) come back as the same subclasses; an object met again is
    /// written as a reference ("$id"/"$ref"), so shared and looping references come back as one.
    /// </summary>
    public static class JsonString
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new FieldsResolver(),
            SerializationBinder = new TypeNameBinder(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            Converters = new List<JsonConverter> { new StringEnumConverter() }
        };

        public static string Serialize(object data, bool pretty)
        {
            return Serialize(data == null ? typeof(object) : data.GetType(), data, pretty);
        }

        public static string Serialize(Type type, object data, bool pretty)
        {
            return JsonConvert.SerializeObject(data, type, pretty ? Formatting.Indented : Formatting.None, settings);
        }

        public static object Deserialize(Type type, string json)
        {
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static T Deserialize<T>(string json)
        {
            return (T)Deserialize(typeof(T), json);
        }

        private static bool hasAttribute(MemberInfo member, string name)
        {
            return member.GetCustomAttributes(true).Any(a => a.GetType().Name == name);
        }

        private class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                // Base class members first, as FullSerializer lists them.
                List<Type> chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    chain.Insert(0, t);
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        if (f.IsDefined(typeof(CompilerGeneratedAttribute), false))
                            continue;
                        if (f.IsNotSerialized || hasAttribute(f, "fsIgnoreAttribute") || typeof(Delegate).IsAssignableFrom(f.FieldType))
                            continue;
                        if (f.IsPublic || hasAttribute(f, "SerializeField") || hasAttribute(f, "SerializeFieldAttribute") || hasAttribute(f, "fsPropertyAttribute"))
                            members.Add(f);
                    }
                    foreach (PropertyInfo p in t.GetProperties(flags))
                    {
                        if (p.GetIndexParameters().Length > 0 || !p.CanRead || !p.CanWrite)
                            continue;
                        if (hasAttribute(p, "fsIgnoreAttribute") || typeof(Delegate).IsAssignableFrom(p.PropertyType))
                            continue;
                        bool auto = t.GetField("<" + p.Name + ">k__BackingField", flags) != null;
                        if ((auto && p.GetGetMethod() != null) || hasAttribute(p, "fsPropertyAttribute"))
                            members.Add(p);
                    }
                }
                return members;
            }

            /// <summary>
            /// A class without a parameterless constructor (e.g. SetBiomeAction) is created
            /// uninitialized and then filled from its members, as FullSerializer does.
            /// </summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    contract.OverrideCreator = null;
                    contract.CreatorParameters.Clear();
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }
        }

        /// <summary>
        /// Writes "$type" as the full type name without the assembly and finds such a name in the
        /// loaded assemblies.
        /// </summary>
        private class TypeNameBinder : ISerializationBinder
        {
            private readonly DefaultSerializationBinder fallback = new DefaultSerializationBinder();

            public Type BindToType(string assemblyName, string typeName)
            {
                if (!string.IsNullOrEmpty(assemblyName))
                    return fallback.BindToType(assemblyName, typeName);
                Type type = Type.GetType(typeName);
                if (type != null)
                    return type;
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(typeName);
                    if (type != null)
                        return type;
                }
                throw new JsonSerializationException("Type not found: " + typeName);
            }

            public void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = serializedType.FullName;
            }
        }
    }
}
