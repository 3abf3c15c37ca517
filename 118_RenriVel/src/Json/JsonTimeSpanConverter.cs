using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Json;

/// <summary>
/// Writes a TimeSpan as its invariant constant ("c") text, e.g. "30.00:00:00", and reads it back
/// from that text.
/// </summary>
public class JsonTimeSpanConverter : JsonConverter<TimeSpan>
{
    public override TimeSpan Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => TimeSpan.ParseExact(reader.GetString()!, "c", CultureInfo.InvariantCulture);

    public override void Write(Utf8JsonWriter writer, TimeSpan value, JsonSerializerOptions options)
        => writer.WriteStringValue(value.ToString("c", CultureInfo.InvariantCulture));
}
