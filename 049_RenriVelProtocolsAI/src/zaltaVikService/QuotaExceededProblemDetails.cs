/*
 * Wraps a RemainingQuota value bound to the JSON property named quota.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

public class QuotaExceededProblemDetails
{
    [JsonPropertyName("quota")]
    public RemainingQuota Quota { get;  init; }
}
