/*
 * Deserializes a JsonElement by re-reading its raw JSON text with the given type metadata.
 */
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Push.Extensions;

public static class JsonElementExtensions
{
    public static T? ToObject<T>(this ref JsonElement element, JsonTypeInfo<T> typeInfo)
        => JsonSerializer.Deserialize(json: element.GetRawText(), jsonTypeInfo: typeInfo);
}
