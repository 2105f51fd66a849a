// Stand-in for Utf8Json's JsonSerializer, JsonWriter and formatter interfaces (the project holds the rest in src/Utf8Json); the JSON work is handed to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Utf8Json
{
    public interface IJsonFormatterResolver
    {
    }

    public interface IJsonFormatter
    {
    }

    public interface IJsonFormatter<T> : IJsonFormatter
    {
        void Serialize(ref JsonWriter writer, T value, IJsonFormatterResolver formatterResolver);
    }

    /// <summary>Collects written JSON text; ToString returns it.</summary>
    public struct JsonWriter
    {
        StringBuilder buffer;

        public override string ToString() { return buffer == null ? "" : buffer.ToString(); }
    }

    /// <summary>
    /// Serializes public fields and properties to UTF-8 JSON (byte[] as Base64 strings). Values typed as object come back as
    /// plain values: string, bool, long or double, null, List&lt;object&gt; for arrays and Dictionary&lt;string,object&gt; for objects.
    /// </summary>
    public static class JsonSerializer
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            Converters = { new PlainObjectConverter() },
        };

        public static byte[] Serialize<T>(T obj)
        {
            return Encoding.UTF8.GetBytes(ToJsonString(obj));
        }

        public static string ToJsonString<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj, typeof(T), settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            return Deserialize<T>(Encoding.UTF8.GetString(bytes));
        }

        /// <summary>Reads values declared as object into plain CLR values instead of JTokens.</summary>
        sealed class PlainObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return objectType == typeof(object); }
            public override bool CanWrite { get { return false; } }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                return ToPlain(JToken.ReadFrom(reader));
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            static object ToPlain(JToken token)
            {
                switch (token.Type)
                {
                    case JTokenType.Object:
                        var dictionary = new Dictionary<string, object>();
                        foreach (var property in ((JObject)token).Properties()) dictionary[property.Name] = ToPlain(property.Value);
                        return dictionary;
                    case JTokenType.Array:
                        var list = new List<object>();
                        foreach (var item in (JArray)token) list.Add(ToPlain(item));
                        return list;
                    case JTokenType.Null:
                    case JTokenType.Undefined:
                        return null;
                    default:
                        return ((JValue)token).Value;
                }
            }
        }
    }
}
