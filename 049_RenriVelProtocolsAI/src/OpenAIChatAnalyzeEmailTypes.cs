/*
 * Shapes the JSON request for email analysis, as a parameters object and a content object. The
 * parameters hold three detection switches, a yyyy-MM-dd reference date with a label naming where
 * it came from, and an output language. The content holds the message text and its addresses. The
 * factory fills these objects and serializes them, and each JsonPropertyName fixes the snake_case
 * key used.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class AnalyzeEmailPromptInput
{
    [JsonPropertyName("parameters")]
    public required AnalyzeEmailPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required AnalyzeEmailPromptContent Content { get; init; }
}

internal sealed class AnalyzeEmailPromptParameters
{
    [JsonPropertyName("perform_event_detection")]
    public required bool PerformEventDetection { get; init; }

    [JsonPropertyName("perform_task_detection")]
    public required bool PerformTaskDetection { get; init; }

    [JsonPropertyName("perform_quick_reply_suggestions")]
    public required bool PerformQuickReplySuggestions { get; init; }

    /// <summary>
    /// The factory formats this with the invariant culture as a four-digit year, two-digit month
    /// and two-digit day, whatever the thread's culture is.
    /// </summary>
    [JsonPropertyName("reference_date")]
    public required string ReferenceDate { get; init; }

    /// <summary>
    /// The factory writes "email_sent_date" when the mail had a date and "current_date" when the
    /// clock was used instead.
    /// </summary>
    [JsonPropertyName("reference_date_source")]
    public required string ReferenceDateSource { get; init; }

    [JsonPropertyName("output_language")]
    public required string OutputLanguage { get; init; }
}

internal sealed class AnalyzeEmailPromptContent
{
    [JsonPropertyName("body")]
    public required string Body { get; init; }

    [JsonPropertyName("subject")]
    public required string Subject { get; init; }

    [JsonPropertyName("sender")]
    public required string Sender { get; init; }

    /// <summary>
    /// The factory writes an empty array here when the caller passes null recipients.
    /// </summary>
    [JsonPropertyName("recipients")]
    public required string[] Recipients { get; init; }
}
