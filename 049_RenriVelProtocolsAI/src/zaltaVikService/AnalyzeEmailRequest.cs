/*
 * Carries one email as JSON with fixed property names. Body, subject and code language must be
 * set, while the date, sender, recipients and analysis types can be left null and omitted.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

internal class AnalyzeEmailRequest {
    [JsonPropertyName("MailBody")]
    public required string MailBody { get; init; }

    [JsonPropertyName("MailSubject")]
    public required string MailSubject { get; init; }

    [JsonPropertyName("MailDate")]
    public DateTime? MailDate { get; init; }

    [JsonPropertyName("Sender")]
    public string? Sender { get; init; }

    [JsonPropertyName("Recipients")]
    public string[]? Recipients { get; init; }

    [JsonPropertyName("Analyses")]
    public EmailAnalysisType[]? Analyses { get; init; }

    [JsonPropertyName("CodeLanguage")]
    public required string CodeLanguage { get; init; }
}
