/*
 * Problem payload whose computed Code is fixed to content_filter and is ignored when reading JSON.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

public class ResponsibleAIPolicyViolationProblemDetails
{
    [JsonPropertyName("code")]
    public string Code => "content_filter";

    public string? Detail { get; set; }

    /// <summary>
    /// Starts empty, so it stays non-null when JSON omits it.
    /// </summary>
    [JsonPropertyName("content_filter_result")]
    public Dictionary<string, object> ContentFilterResult { get; init; } = [];
}
