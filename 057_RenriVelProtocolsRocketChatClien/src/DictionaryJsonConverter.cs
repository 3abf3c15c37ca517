using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client;

/// <summary>
/// Reads a string-to-string map whose values may come as any JSON value (numbers, booleans, objects): strings
/// as they are, anything else as its JSON text, null as null.
/// </summary>
internal class DictionaryJsonConverter : JsonConverter<Dictionary<string, string>>
{
    public override Dictionary<string, string>? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
            return null;

        using var doc = JsonDocument.ParseValue(ref reader);
        var result = new Dictionary<string, string>();
        foreach (var property in doc.RootElement.EnumerateObject())
        {
            result[property.Name] = property.Value.ValueKind switch
            {
                JsonValueKind.String => property.Value.GetString()!,
                JsonValueKind.Null => null!,
                _ => property.Value.GetRawText()
            };
        }

        return result;
    }

    public override void Write(Utf8JsonWriter writer, Dictionary<string, string> value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        foreach (var pair in value)
            writer.WriteString(pair.Key, pair.Value);
        writer.WriteEndObject();
    }
}
