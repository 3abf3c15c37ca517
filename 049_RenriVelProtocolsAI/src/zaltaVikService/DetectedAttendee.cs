/*
 * Defines an attendee record with lowercase JSON names and a converter for its role. The converter
 * reads leniently: only a case-insensitive "optional" string gives Optional, and every other token
 * gives Required.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService
{
    public sealed record DetectedAttendee(
        [property: JsonPropertyName("name")] string Name,
        [property: JsonPropertyName("email")] string Email,
        [property: JsonPropertyName("role")] DetectedAttendeeRole Role);

    internal sealed class DetectedAttendeeRoleJsonConverter : JsonConverter<DetectedAttendeeRole>
    {
        public override DetectedAttendeeRole Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.String)
            {
                // Skip consumes the whole non-string value, such as an object or number, leaving
                // the reader correctly positioned.
                reader.Skip();
                return DetectedAttendeeRole.Required;
            }

            return string.Equals(reader.GetString(), "optional", StringComparison.OrdinalIgnoreCase)
                ? DetectedAttendeeRole.Optional
                : DetectedAttendeeRole.Required;
        }

        public override void Write(Utf8JsonWriter writer, DetectedAttendeeRole value, JsonSerializerOptions options)
        {
            // Any value other than Optional is written as "required", matching the two outcomes
            // Read can produce.
            writer.WriteStringValue(value == DetectedAttendeeRole.Optional ? "optional" : "required");
        }
    }
}
