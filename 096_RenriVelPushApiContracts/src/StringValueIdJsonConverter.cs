using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// Writes a <see cref="StringValueId"/> as its plain string value and reads it back.
/// </summary>
public class StringValueIdJsonConverter<T> : JsonConverter<T> where T : StringValueId, new() {
    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        new T { Value = reader.GetString() ?? string.Empty };

    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.Value);
}
