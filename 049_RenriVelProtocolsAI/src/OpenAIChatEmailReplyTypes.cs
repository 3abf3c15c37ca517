/*
 * Shapes the JSON request for drafting a reply to one email. The parameters carry the reply kind
 * and the output language. The content carries the email text, extra data, earlier context emails,
 * the sending address and optional personalization. The factory's CreateEmailReplyInput always
 * sets ContextEmails to an empty array.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class EmailReplyPromptInput
{
    [JsonPropertyName("parameters")]
    public required EmailReplyPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required EmailReplyPromptContent Content { get; init; }
}

internal sealed class EmailReplyPromptParameters
{
    [JsonPropertyName("reply_type")]
    public required string ReplyType { get; init; }

    [JsonPropertyName("output_language")]
    public required string OutputLanguage { get; init; }
}

internal sealed class EmailReplyPromptContent
{
    [JsonPropertyName("main_email")]
    public required string MainEmail { get; init; }

    [JsonPropertyName("additional_data")]
    public required string AdditionalData { get; init; }

    [JsonPropertyName("context_emails")]
    public required string[] ContextEmails { get; init; }

    /// <summary>
    /// Holds only the Address string taken from the caller's MailAddress.
    /// </summary>
    [JsonPropertyName("sending_address")]
    public required string SendingAddress { get; init; }

    /// <summary>
    /// CreatePersonalization leaves this null when the profile is null or reports IsEmpty.
    /// </summary>
    [JsonPropertyName("personalization")]
    public required PromptPersonalizationInput? Personalization { get; init; }
}
