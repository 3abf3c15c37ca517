namespace RenriVel.AI.Attachments;

/// <summary>How an attachment reaches a provider, the media type it travels as, and
/// why.</summary>
internal sealed record AttachmentDeliveryDecision(
    AttachmentDeliveryMethod Method, string? MediaType, string Reason);
