namespace RenriVel.AI.Attachments;

/// <summary>
/// How an attachment reaches the provider (see <see cref="AttachmentDelivery"/>).
/// </summary>
internal enum AttachmentDeliveryMethod
{
    /// <summary>Sent as the file it is, under an accepted media type.</summary>
    File,
    /// <summary>Sent as an image the provider accepts.</summary>
    Image,
    /// <summary>An image the provider does not take as it is, converted to PNG.</summary>
    ConvertedImage,
    /// <summary>Sent as the plain text it already is.</summary>
    Text,
    /// <summary>Sent as a description of its content (message, certificate, archive listing).</summary>
    Description,
    /// <summary>Sent as the text zaltaVik extracted when it indexed the attachment.</summary>
    IndexedText,
    /// <summary>Not sent; the model gets the reason.</summary>
    Refused,
}
