/*
 * Shapes the JSON request for expanding a chosen suggestion into a reply. The only parameter is
 * the output language. The content holds the original email, the suggestion text, related context
 * emails, the sending address and optional personalization.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class SuggestionReplyPromptInput
{
    [JsonPropertyName("parameters")]
    public required SuggestionReplyPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required SuggestionReplyPromptContent Content { get; init; }
}

internal sealed class SuggestionReplyPromptParameters
{
    [JsonPropertyName("output_language")]
    public required string OutputLanguage { get; init; }
}

internal sealed class SuggestionReplyPromptContent
{
    [JsonPropertyName("main_email")]
    public required string MainEmail { get; init; }

    [JsonPropertyName("suggestion")]
    public required string Suggestion { get; init; }

    /// <summary>
    /// Passed through from the caller without filtering, unlike the sent emails in the
    /// writing-style payload.
    /// </summary>
    [JsonPropertyName("context_emails")]
    public required string[] ContextEmails { get; init; }

    [JsonPropertyName("sending_address")]
    public required string SendingAddress { get; init; }

    /// <summary>
    /// Null when the user's profile is null or empty.
    /// </summary>
    [JsonPropertyName("personalization")]
    public required PromptPersonalizationInput? Personalization { get; init; }
}
