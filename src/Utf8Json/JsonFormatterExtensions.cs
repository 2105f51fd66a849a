/*
 * Serializes one value into a new JsonWriter using the given formatter and resolver, and returns
 * the writer's ToString result as the JSON text.
 */
namespace Utf8Json
{
    public static class JsonFormatterExtensions
    {
        public static string ToJsonString<T>(this IJsonFormatter<T> formatter, T value, IJsonFormatterResolver formatterResolver)
        {
            JsonWriter writer = new JsonWriter();
            formatter.Serialize(ref writer, value, formatterResolver);
            return writer.ToString();
        }
    }
}
