// The AI quota the vendor's AI service reports (in its quota-exceeded problem details and its quota query),
// which the first commit names but does not declare; the members are the ones the code reads.
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

/// <summary>What a quota counts, or whether it is used up.</summary>
[JsonConverter(typeof(JsonStringEnumConverter<RenriVel.Protocols.AI.zaltaVikService.AiQuotaType>))]
public enum AiQuotaType
{
    OK,
    Tokens,
    Credits,
    TokensUsed,
    KeysUsed,
}

public class RemainingQuota
{
    [JsonPropertyName("type")]
    public AiQuotaType Type { get; init; }

    [JsonPropertyName("remainingAiTokens")]
    public long RemainingAiTokens { get; init; }

    /// <summary>When the quota is filled again; null when the service names no date.</summary>
    [JsonPropertyName("refillDate")]
    public DateTime? RefillDate { get; init; }
}
