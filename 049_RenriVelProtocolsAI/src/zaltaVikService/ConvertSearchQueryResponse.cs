/*
 * Holds a converted query, an optional target folder and entity lookup requests under snake_case
 * JSON names. All three can be null.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

public class ConvertSearchQueryResponse {
    [JsonPropertyName("query")]
    public string? Query { get; init; }

    [JsonPropertyName("folder")]
    public ConvertSearchQueryFolder? Folder { get; init; }

    [JsonPropertyName("lookup_requests")]
    public List<RulePromptEntityLookupRequest>? LookupRequests { get; init; }
}

/// <summary>
/// Type is marked required and must be set whenever a folder object is created. The display name
/// may be absent.
/// </summary>
public class ConvertSearchQueryFolder {
    [JsonPropertyName("type")]
    public required ConvertSearchQueryFolderType Type { get; init; }

    [JsonPropertyName("display_name")]
    public string? DisplayName { get; init; }
}
