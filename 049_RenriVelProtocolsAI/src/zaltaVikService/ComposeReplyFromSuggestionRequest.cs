/*
 * Bundles an email, a chosen suggestion and context emails for composing a reply. Only
 * SendingAddress is required, and the text fields default to empty rather than null.
 */
namespace RenriVel.Protocols.AI.zaltaVikService;

internal class ComposeReplyFromSuggestionRequest {
    public string EmailText { get; set; } = string.Empty;
    public string Suggestion { get; set; } = string.Empty;
    public string? CodeLanguage { get; set; }
    public required string SendingAddress { get; set; }
    public string[] ContextEmails { get; set; } = [];
    public AIPersonalization? Personalization { get; set; }
}
