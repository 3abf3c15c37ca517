/*
 * Holds the shapes shared by several prompt payloads: an empty parameters object for prompts
 * without options, the user's personalization, and entity lookup results with their optional
 * match.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

/// <summary>
/// Has no members, so it serializes as {} and the parameters key is still present in payloads that
/// have no options.
/// </summary>
internal sealed class EmptyPromptParameters;

internal sealed class PromptPersonalizationInput
{
    [JsonPropertyName("user_summary")]
    public required string UserSummary { get; init; }

    [JsonPropertyName("writing_style")]
    public required string WritingStyle { get; init; }
}

internal sealed class PromptLookupResultInput
{
    [JsonPropertyName("entity_type")]
    public required string EntityType { get; init; }

    [JsonPropertyName("query")]
    public required string Query { get; init; }

    /// <summary>
    /// The factory sets this to null when the lookup result has no match.
    /// </summary>
    [JsonPropertyName("match")]
    public required PromptLookupMatchInput Match { get; init; }
}

internal sealed class PromptLookupMatchInput
{
    [JsonPropertyName("exact_value")]
    public required string ExactValue { get; init; }

    [JsonPropertyName("display_name")]
    public required string DisplayName { get; init; }

    [JsonPropertyName("description")]
    public required string Description { get; init; }
}
