/*
 * Carries a natural-language search query, item type, available tags and optional lookup results
 * under snake_case JSON names. Because three properties are required, object initializers must set
 * them, so their empty defaults are always overwritten.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

internal class ConvertSearchQueryRequest {
    [JsonPropertyName("item_type")]
    public required SearchItemType ItemType { get; set; }

    [JsonPropertyName("natural_language_query")]
    public required string NaturalLanguageQuery { get; set; } = string.Empty;

    [JsonPropertyName("available_tags")]
    public required string[] AvailableTags { get; set; } = [];

    [JsonPropertyName("lookup_results")]
    public List<RulePromptEntityLookupResult>? LookupResults { get; set; }
}
