// Part of the DateOnly replacement: the JSON form of a DateOnly ("yyyy-MM-dd"), which System.Text.Json
// only has built in on .NET 6+ (its source generator's own DateOnly converter is missing on net48).
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel
{
    public sealed class DateOnlyJsonConverter : JsonConverter<DateOnly>
    {
        public override DateOnly Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            DateOnly.FromDateTime(DateTime.ParseExact(reader.GetString(), "yyyy-MM-dd", CultureInfo.InvariantCulture));

        public override void Write(Utf8JsonWriter writer, DateOnly value, JsonSerializerOptions options) =>
            writer.WriteStringValue(value.ToDateTime(TimeOnly.MinValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
    }
}
