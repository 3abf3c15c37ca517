/*
 * Binds a JSON title and an errors map from each key to its message array.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

public class ValidationProblemDetails
{
    [JsonPropertyName("title")]
    public string Title { get; init; }

    [JsonPropertyName("errors")]
    public Dictionary<string, string[]> Errors { get; init; }
}
