namespace RenriVel.Mail;

/// <summary>
/// An attachment held in a MIME part of a message. The name comes from the Content-Disposition
/// filename, else from the Content-Type name.
/// </summary>
public class MimePartAttachment : Attachment
{
    public MimePartAttachment(IMimePart mimePart, IMimePart? root, string? path)
    {
        MimePart = mimePart;
        Root = root;
        Path = path;
    }

    public IMimePart MimePart { get; }

    /// <summary>
    /// The top part of the message the attachment is in, when known.
    /// </summary>
    public IMimePart? Root { get; }

    /// <summary>
    /// The dotted position of the part in the message ("root.1.2"), when known.
    /// </summary>
    public string? Path { get; }

    /// <summary>
    /// Whether the part's content is stored locally; null for a part that is not a stored one
    /// (always complete).
    /// </summary>
    public bool? IsContentDownloaded => (MimePart as IStoredMimePart)?.IsContentDownloaded;

    public override string RawFileName => MimePart.ContentDisposition?.FileName ?? MimePart.ContentType.Name ?? string.Empty;

    public override long Size => MimePart.ContentLength;

    public override Stream ContentStream => MimePart.ContentStream;

    public override string ContentType => MimePart.ContentType.MediaType;

    public string? ContentId => MimePart.ContentId;
}
