/*
 * Shapes the JSON request for a natural-language rule prompt, with an empty parameters object and
 * content holding the rule text and optional entity lookup results.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class RulePromptInput
{
    [JsonPropertyName("parameters")]
    public required EmptyPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required RulePromptContent Content { get; init; }
}

internal sealed class RulePromptContent
{
    [JsonPropertyName("natural_language_rule")]
    public required string NaturalLanguageRule { get; init; }

    /// <summary>
    /// Null when the caller gave no lookup list, and an empty array when the caller gave an empty
    /// list.
    /// </summary>
    [JsonPropertyName("lookup_results")]
    public required PromptLookupResultInput[]? LookupResults { get; init; }
}
