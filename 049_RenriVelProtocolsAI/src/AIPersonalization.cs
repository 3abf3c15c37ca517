/*
 * Holds two optional personalization texts.
 */
namespace RenriVel.Protocols.AI;

public sealed class AIPersonalization
{
    public string? UserSummary { get; set; }
    public string? WritingStyle { get; set; }

    /// <summary>
    /// True only when both texts are null, empty or whitespace.
    /// </summary>
    public bool IsEmpty => string.IsNullOrWhiteSpace(this.UserSummary) && string.IsNullOrWhiteSpace(this.WritingStyle);
}
