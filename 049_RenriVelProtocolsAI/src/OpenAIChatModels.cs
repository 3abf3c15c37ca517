/*
 * Defines JSON shapes for turning a natural-language rule into UI rule XML. A response can carry
 * lookup requests, and a request can carry lookup results, each pairing an entity type and query
 * with an optional match. ComposedChatPrompt bundles the instructions, user input and output
 * settings for one chat call.
 */
using RenriVel.Mail;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

public sealed class RulePromptToUiRuleRequest
{
    /// <summary>
    /// Explicit snake_case names fix the JSON keys whatever naming policy the serializer uses.
    /// </summary>
    [JsonPropertyName("natural_language_rule")]
    public string NaturalLanguageRule { get; set; } = string.Empty;

    [JsonPropertyName("lookup_results")]
    public List<RulePromptEntityLookupResult>? LookupResults { get; set; }
}

public sealed class RulePromptToUiRuleResponse
{
    [JsonPropertyName("ui_rule_xml")]
    public string? UiRuleXml { get; set; }

    [JsonPropertyName("lookup_requests")]
    public List<RulePromptEntityLookupRequest>? LookupRequests { get; set; }
}

public sealed class RulePromptEntityLookupRequest
{
    [JsonPropertyName("entity_type")]
    public string EntityType { get; set; } = string.Empty;

    [JsonPropertyName("query")]
    public string Query { get; set; } = string.Empty;
}

public sealed class RulePromptEntityLookupResult
{
    [JsonPropertyName("entity_type")]
    public string EntityType { get; set; } = string.Empty;

    [JsonPropertyName("query")]
    public string Query { get; set; } = string.Empty;

    [JsonPropertyName("match")]
    public RulePromptEntityLookupMatch? Match { get; set; }
}

public sealed class RulePromptEntityLookupMatch
{
    [JsonPropertyName("exact_value")]
    public string ExactValue { get; set; } = string.Empty;

    [JsonPropertyName("display_name")]
    public string DisplayName { get; set; } = string.Empty;

    [JsonPropertyName("description")]
    public string? Description { get; set; }
}

/// <summary>
/// Required members must be set in the object initializer; the others have defaults or may stay
/// null.
/// </summary>
public sealed record ComposedChatPrompt
{
    public required string Instructions { get; init; }
    public required string UserInput { get; init; }
    public required int MaxOutputTokens { get; init; }
    public required bool Streaming { get; init; }
    public string? ResponseFormatName { get; init; }
    public JsonElement? ResponseSchema { get; init; }
    /// <summary>
    /// Defaults to true, so strictness must be turned off explicitly.
    /// </summary>
    public bool StrictResponseSchema { get; init; } = true;
    /// <summary>
    /// Defaults to a single attempt.
    /// </summary>
    public int MaxAttempts { get; init; } = 1;
    public Func<JsonElement, bool>? IsValidResponse { get; init; }
}
