/*
 * Holds the sent emails for a writing-style analysis; the list starts empty, not null.
 */
namespace RenriVel.Protocols.AI.zaltaVikService;

internal sealed class AnalyzeWritingStyleRequest {
    public string[] SentEmails { get; set; } = [];
}
