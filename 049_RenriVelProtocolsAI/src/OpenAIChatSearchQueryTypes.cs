/*
 * Shapes the JSON request for a natural-language search over one item type. The parameters name
 * the item type. The content carries the query text, the tags the model may refer to and optional
 * entity lookups.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class SearchQueryPromptInput
{
    [JsonPropertyName("parameters")]
    public required SearchQueryPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required SearchQueryPromptContent Content { get; init; }
}

internal sealed class SearchQueryPromptParameters
{
    /// <summary>
    /// Holds one of the strings from SearchItemType.ToPromptValue, for example
    /// "indexed-attachment".
    /// </summary>
    [JsonPropertyName("item_type")]
    public required string ItemType { get; init; }
}

internal sealed class SearchQueryPromptContent
{
    [JsonPropertyName("natural_language_query")]
    public required string NaturalLanguageQuery { get; init; }

    [JsonPropertyName("available_tags")]
    public required string[] AvailableTags { get; init; }

    [JsonPropertyName("lookup_results")]
    public required PromptLookupResultInput[]? LookupResults { get; init; }
}
