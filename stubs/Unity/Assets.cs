// Stands in for Unity's asset side: Resources, TextAsset, Instantiate's deep copy and the serializer's field rules.
// A prefab (GameObject asset) is a .json file:
//   {"name": "...", "active": true, "components": [{"$type": "Namespace.Type, Assembly", "Field": value, ...}], "children": [ same form ]}
// Fields are read as in a ScriptableObject asset (asset references are string keys); a reference to an object inside the
// prefab itself is {"$ref": "TypeName"} (the first such component, root first) or {"$ref": "ObjectName"} (that object, or
// its component of the field's type).
// The loaded prefab is an inactive template outside every scene (no Awake/Start); Instantiate makes an active copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text
        {
            get
            {
                var b = m_Bytes;
                if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
                return Encoding.UTF8.GetString(b);
            }
        }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        internal static void ClearCache() => s_Cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Cache.TryGetValue((path, systemTypeInstance), out var cached) && cached != null) return cached;
            var obj = AssetFiles.Load(Player.s_ResourcesPath, path, systemTypeInstance, Load);
            if (obj != null) s_Cache[(path, systemTypeInstance)] = obj;
            return obj;
        }

        /// <summary>
        /// Completes at once and frees nothing, and the Resources cache keeps every loaded object;
        /// Unity unloads the assets nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    // Reads assets by name from a folder: a TextAsset from <path>.<any ext>, other objects from <path>.json;
    // media (a texture, sprite, audio clip, ...) with no .json is made bare from any <path>.<ext>, since nothing plays or draws.
    // Asset references inside the .json are keys in the same folder, loaded through references (by default this lookup).
    internal static class AssetFiles
    {
        internal static Object Load(string root, string path, Type type, Func<string, Type, Object> references = null)
        {
            if (string.IsNullOrEmpty(root) || path == null) return null;
            var full = Path.Combine(root, path);
            var dir = Path.GetDirectoryName(full);
            var fileName = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string Find()
            {
                var f = Directory.GetFiles(dir, fileName + ".*").OrderBy(x => x, StringComparer.Ordinal).FirstOrDefault(x => !x.EndsWith(".meta"));
                // A path that already ends in the file's extension is found as well, whereas
                // Unity's Resources.Load wants the extension left off and returns null for such a
                // path.
                return f ?? (File.Exists(full) ? full : null);
            }
            // Asking for plain Object always gives the file's bytes as a TextAsset, even for a
            // prefab or ScriptableObject .json; Unity's Resources.Load(path) returns the asset as
            // its own type.
            if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
            {
                var file = Find();
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = fileName };
            }
            var json = full + ".json";
            if (!File.Exists(json) && full.EndsWith(".json") && File.Exists(full)) json = full;
            if (File.Exists(json) && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                var prefab = UnitySerializer.ReadPrefab(json, fileName, references ?? ((key, t) => Load(root, key, t)));
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (File.Exists(json))
                return UnitySerializer.ReadAsset(type, json, fileName, references ?? ((key, t) => Load(root, key, t)));
            if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            var media = Find();
            return media == null ? null : Media(type, File.ReadAllBytes(media), fileName);
        }

        static Object Media(Type type, byte[] data, string name)
        {
            Object obj;
            if (typeof(Texture2D).IsAssignableFrom(type) || type == typeof(Sprite))
            {
                // Only a size is made and no pixels are read; when Web.PngSize returns false the
                // texture is 2 by 2, whereas Unity imports the image itself.
                var tex = Web.PngSize(data, out int w, out int h) ? new Texture2D(w, h) : new Texture2D(2, 2);
                tex.name = name;
                obj = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : (Object)tex;
            }
            else if (type.IsAbstract) return null;
            else
            {
                try { obj = (Object)Activator.CreateInstance(type, true); }
                catch (Exception) { return null; }
            }
            obj.name = name;
            return obj;
        }
    }

    // Unity's serializer rules, as far as the stand-in needs them.
    internal static class UnitySerializer
    {
        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = base.GetSerializableMembers(objectType);
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsMarkedSerialized(f) && !members.Contains(f)) members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo f && IsMarkedSerialized(f)) { p.Readable = true; p.Writable = true; }
                if (member is FieldInfo of && IsOdinSerialized(of)) p.Ignored = false;
                return p;
            }
        }

        // An asset reference is written as a string key; the asset is loaded by it (null if there is none).
        // An object written in place is read as before.
        sealed class AssetReferenceConverter : JsonConverter
        {
            readonly Func<string, Type, Object> m_Load;

            internal AssetReferenceConverter(Func<string, Type, Object> load) { m_Load = load; }

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                switch (reader.TokenType)
                {
                    case JsonToken.Null:
                        return null;
                    case JsonToken.String:
                        var key = (string)reader.Value;
                        return string.IsNullOrEmpty(key) ? null : m_Load(key, objectType);
                    default:
                        var creator = serializer.ContractResolver.ResolveContract(objectType).DefaultCreator;
                        if (creator == null)
                        {
                            reader.Skip();
                            return null;
                        }
                        var obj = creator();
                        serializer.Populate(reader, obj);
                        return obj;
                }
            }
        }

        static readonly UnityContractResolver s_Resolver = new UnityContractResolver();

        // Assets being read, by file: a reference back to one of them gets that same object.
        static readonly Dictionary<string, Object> s_Reading = new Dictionary<string, Object>();

        internal static Object ReadAsset(Type type, string file, string name, Func<string, Type, Object> references)
        {
            if (s_Reading.TryGetValue(file, out var reading)) return type.IsInstanceOfType(reading) ? reading : null;
            if (type.IsAbstract) return null;
            var obj = (Object)Activator.CreateInstance(type, true);
            obj.name = name;
            var settings = new JsonSerializerSettings
            {
                ContractResolver = s_Resolver,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                TypeNameHandling = TypeNameHandling.Auto,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                Converters = { new AssetReferenceConverter(references) },
            };
            s_Reading[file] = obj;
            try { JsonConvert.PopulateObject(File.ReadAllText(file), obj, settings); }
            finally { s_Reading.Remove(file); }
            obj.name = name;
            FillDefaults(obj);
            if (obj is ScriptableObject)
            {
                Player.Invoke(obj, "Awake");
                Player.Invoke(obj, "OnEnable");
            }
            return obj;
        }

        // A prefab asset: see the format at the top of this file.
        internal static GameObject ReadPrefab(string file, string name, Func<string, Type, Object> references)
        {
            var fields = new List<(Component, Newtonsoft.Json.Linq.JObject)>();
            var root = BuildPrefabObject(Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file)), null, name, fields);
            root.m_Asset = true;
            var settings = new JsonSerializerSettings
            {
                ContractResolver = s_Resolver,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                TypeNameHandling = TypeNameHandling.Auto,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                Converters = { new PrefabReferenceConverter(root, new AssetReferenceConverter(references)) },
            };
            var serializer = JsonSerializer.Create(settings);
            foreach (var (component, json) in fields)
            {
                using (var reader = json.CreateReader()) serializer.Populate(reader, component);
                FillDefaults(component);
            }
            return root;
        }

        static GameObject BuildPrefabObject(Newtonsoft.Json.Linq.JObject json, Transform parent, string name, List<(Component, Newtonsoft.Json.Linq.JObject)> fields)
        {
            var go = new GameObject((string)json["name"] ?? name);
            go.m_ActiveSelf = parent != null && (bool?)json["active"] != false;
            go.m_Scene = null;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Newtonsoft.Json.Linq.JObject c in json["components"] ?? new Newtonsoft.Json.Linq.JArray())
            {
                var typeName = (string)c["$type"];
                var type = Type.GetType(typeName) ?? throw new InvalidDataException("Prefab " + name + ": unknown component type " + typeName);
                c.Remove("$type");
                fields.Add((go.AddComponent(type), c));
            }
            foreach (Newtonsoft.Json.Linq.JObject child in json["children"] ?? new Newtonsoft.Json.Linq.JArray())
                BuildPrefabObject(child, go.transform, null, fields);
            return go;
        }

        // {"$ref": ...} points into the prefab being read; anything else is read as an asset reference.
        sealed class PrefabReferenceConverter : JsonConverter
        {
            readonly GameObject m_Root;
            readonly AssetReferenceConverter m_Assets;

            internal PrefabReferenceConverter(GameObject root, AssetReferenceConverter assets) { m_Root = root; m_Assets = assets; }

            // A field of an interface type (Odin writes it) may point at a component of the prefab too: {"$ref": ...}.
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType) || objectType.IsInterface;
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType != JsonToken.StartObject) return m_Assets.ReadJson(reader, objectType, existingValue, serializer);
                var json = Newtonsoft.Json.Linq.JObject.Load(reader);
                var target = (string)json["$ref"];
                if (target == null)
                {
                    var inner = json.CreateReader();
                    inner.Read();
                    return m_Assets.ReadJson(inner, objectType, existingValue, serializer);
                }
                if (objectType == typeof(GameObject))
                    return m_Root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == target);
                return m_Root.GetComponentsInChildren(objectType, true).FirstOrDefault(c => c.GetType().Name == target || c.GetType().FullName == target || c.gameObject.name == target);
            }
        }

        /// <summary>
        /// [SerializeReference] is not counted, so a private field carrying only that attribute is
        /// neither read nor copied here, while Unity serializes it.
        /// </summary>
        static bool IsMarkedSerialized(FieldInfo f)
            => f.GetCustomAttributes(true).Any(a => a is SerializeField || a.GetType().Name == "OdinSerializeAttribute");

        // Odin writes an [OdinSerialize] field even when it is [NonSerialized] for Unity.
        static bool IsOdinSerialized(FieldInfo f)
            => f.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute");

        internal static bool IsOdin(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace != null && t.Namespace.StartsWith("Sirenix")) return true;
            return false;
        }

        // The engine's own components (renderers, cameras, animators, ...) keep their whole state in their fields;
        // the UI ones mark theirs with [SerializeField], like game scripts.
        internal static bool IsEngineState(Type t)
            => t.Assembly == typeof(Object).Assembly && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
               && t != typeof(MonoBehaviour) && !typeof(EventSystems.UIBehaviour).IsAssignableFrom(t);

        // Fields Unity writes: public or [SerializeField], not static, not readonly, not [NonSerialized], not delegates;
        // withOdin adds the [NonSerialized, OdinSerialize] ones, which Odin writes.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool withOdin = true)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngineState(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (engine) { yield return f; continue; }
                    // An auto-property's backing field marked [field: SerializeField] is skipped
                    // here too, so Instantiate does not copy it and it gets no default, though
                    // Unity serializes such a field.
                    if ((f.IsNotSerialized && !(withOdin && IsOdinSerialized(f))) || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    if (f.IsPublic || IsMarkedSerialized(f)) yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t)
            => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
               && t != typeof(string) && (t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false))
               && !t.IsGenericTypeDefinition && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
               && !(t.Namespace ?? "").StartsWith("System");

        // Unity's serializer never leaves a serialized string, array, List or serializable class null.
        internal static void FillDefaults(object obj) => FillDefaults(obj, 0);

        static void FillDefaults(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType(), false))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v != null)
                {
                    if (depth < 7 && IsSerializableClass(t) && !(v is UnityEventBase)) FillDefaults(v, depth + 1);
                    continue;
                }
                object def = null;
                if (t == typeof(string)) def = "";
                else if (t.IsArray && t.GetArrayRank() == 1) def = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) def = Activator.CreateInstance(t);
                else if (IsSerializableClass(t) && depth < 7)
                {
                    try { def = Activator.CreateInstance(t, true); }
                    catch (Exception) { def = null; }
                }
                if (def == null) continue;
                f.SetValue(obj, def);
                if (!(def is UnityEventBase) && IsSerializableClass(t)) FillDefaults(def, depth + 1);
            }
        }

        static readonly object Skip = new object();

        // The value a clone gets for a serialized field: references into the copied hierarchy are re-pointed.
        internal static object CloneValue(object value, Type declared, Dictionary<object, object> map, bool odin, int depth)
        {
            if (value == null) return null;
            if (value is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (t.IsValueType) return value;
            if (value is Delegate) return Skip;
            if (value is UnityEventBase ev)
            {
                var evCopy = (UnityEventBase)Activator.CreateInstance(t, true);
                foreach (var call in ev.m_PersistentCalls)
                    evCopy.m_PersistentCalls.Add(new PersistentCall { m_Target = (MonoBehaviour)CloneValue(call.m_Target, typeof(MonoBehaviour), map, odin, depth + 1), m_MethodName = call.m_MethodName, m_IntArgument = call.m_IntArgument });
                return evCopy;
            }
            if (depth > 10) return null;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    var e = CloneValue(arr.GetValue(i), t.GetElementType(), map, odin, depth + 1);
                    copy.SetValue(e == Skip ? arr.GetValue(i) : e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                var et = t.GetGenericArguments()[0];
                foreach (var item in (IList)value)
                {
                    var e = CloneValue(item, et, map, odin, depth + 1);
                    list.Add(e == Skip ? item : e);
                }
                return list;
            }
            if (odin && value is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry kv in dict)
                {
                    var k = CloneValue(kv.Key, typeof(object), map, odin, depth + 1);
                    var v = CloneValue(kv.Value, typeof(object), map, odin, depth + 1);
                    copy[k == Skip ? kv.Key : k] = v == Skip ? kv.Value : v;
                }
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy;
                try { copy = Activator.CreateInstance(t, true); }
                catch (Exception) { return value; }
                CopyFields(value, copy, map, odin, depth + 1);
                return copy;
            }
            // An Odin field holding any other class keeps the same instance in the clone, where
            // Odin's own serialization would give the clone its own copy.
            return odin ? value : Skip;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map, bool odin, int depth)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                var v = CloneValue(f.GetValue(from), f.FieldType, map, odin || IsEngineState(f.DeclaringType), depth);
                if (v != Skip) f.SetValue(to, v);
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentNullException(nameof(original));
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var clone = CloneObject(go, map, pairs);
            clone.name = go.name + "(Clone)";
            if (go.m_Asset) clone.m_ActiveSelf = true;

            foreach (var (from, to) in pairs)
            {
                if (from is Transform) continue;
                UnitySerializer.CopyFields(from, to, map, UnitySerializer.IsOdin(from.GetType()), 0);
                if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
                UnitySerializer.FillDefaults(to);
            }

            var src = go.transform;
            var ct = clone.transform;
            Vector3 worldPos = position ?? src.position;
            Quaternion worldRot = rotation ?? src.rotation;
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
                clone.MoveToScene(parent.gameObject.m_Scene);
            }
            if (position.HasValue || parent == null || worldPositionStays)
            {
                ct.rotation = worldRot;
                ct.position = worldPos;
            }

            if (clone.activeInHierarchy) Player.HierarchyActivated(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneObject(GameObject go, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var t = (Transform)go.transform.ShallowCopy();
            t.NewIdentity();
            t.m_Parent = null;
            t.m_Children = new List<Transform>();
            t.m_Destroyed = false;
            t.m_DestroyQueued = false;
            t.m_Dying = false;
            var clone = new GameObject(go.name, t);
            clone.m_ActiveSelf = go.m_ActiveSelf;
            clone.tag = go.tag;
            clone.layer = go.layer;
            map[go] = clone;
            map[go.transform] = t;
            foreach (var c in go.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = clone;
                clone.m_Components.Add(nc);
                if (nc is MonoBehaviour mb) Player.Track(mb);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var child in go.transform.m_Children)
            {
                if (child.m_Destroyed || child.gameObject.m_Destroyed) continue;
                var cc = CloneObject(child.gameObject, map, pairs);
                cc.transform.m_Parent = t;
                t.m_Children.Add(cc.transform);
            }
            return clone;
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                UnitySerializer.CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), UnitySerializer.IsOdin(original.GetType()), 0);
                UnitySerializer.FillDefaults(copy);
                copy.name = original.name + "(Clone)";
                Player.Invoke(copy, "Awake");
                Player.Invoke(copy, "OnEnable");
                return copy;
            }
            // Arrays, Lists and dictionaries in the copy's fields become new containers holding
            // the same elements, and other references stay shared with the original; Unity's
            // Instantiate copies the object's serialized data.
            copy = original.ShallowCopy();
            copy.NewIdentity();
            copy.m_DestroyQueued = false;
            copy.m_Dying = false;
            for (var t = copy.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    var v = f.GetValue(copy);
                    if (v is Array a) f.SetValue(copy, a.Clone());
                    else if (v is IDictionary d && v.GetType().GetConstructor(new[] { v.GetType() }) != null) f.SetValue(copy, Activator.CreateInstance(v.GetType(), d));
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(copy, Activator.CreateInstance(v.GetType(), l));
                }
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
