/*
 * Shapes the JSON request for learning a writing style from sent emails, with an empty parameters
 * object.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class WritingStylePromptInput
{
    [JsonPropertyName("parameters")]
    public required EmptyPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required WritingStylePromptContent Content { get; init; }
}

internal sealed class WritingStylePromptContent
{
    /// <summary>
    /// Never empty when built by the factory, which drops blank entries and returns no payload if
    /// none remain.
    /// </summary>
    [JsonPropertyName("sent_emails")]
    public required string[] SentEmails { get; init; }
}
