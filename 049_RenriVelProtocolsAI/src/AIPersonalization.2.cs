/*
 * Holds a user's AI personalization settings as a mutable record with explicit camelCase JSON
 * names; every field except Regenerate may be null.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

public record AIPersonalization
{
    [JsonPropertyName("nickname")] public string? Nickname { get; set; }

    [JsonPropertyName("roles")] public string? Roles { get; set; }

    [JsonPropertyName("summary")] public string? Summary { get; set; }

    /// <summary>
    /// A JSON payload that omits this property deserializes it as false.
    /// </summary>
    [JsonPropertyName("regenerate")] public bool Regenerate { get; set; }

    [JsonPropertyName("cultureInfo")] public string? CultureInfo { get; set; }
}
