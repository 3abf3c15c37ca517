/*
 * Shapes the JSON request for summarizing a user from a name and an email address, with an empty
 * parameters object.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI;

internal sealed class UserSummaryPromptInput
{
    [JsonPropertyName("parameters")]
    public required EmptyPromptParameters Parameters { get; init; }

    [JsonPropertyName("content")]
    public required UserSummaryPromptContent Content { get; init; }
}

internal sealed class UserSummaryPromptContent
{
    [JsonPropertyName("name")]
    public required string Name { get; init; }

    /// <summary>
    /// Holds only the Address string taken from the caller's MailAddress.
    /// </summary>
    [JsonPropertyName("email_address")]
    public required string EmailAddress { get; init; }
}
