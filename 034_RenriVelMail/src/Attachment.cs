namespace RenriVel.Mail;

/// <summary>
/// A file attached to a message. A subclass says where the file comes from (a MIME part, a link,
/// a cloud share); this base gives the file name rules shared by all.
/// </summary>
public abstract class Attachment : RenriVel.Attachments.IAttachmentBase
{
    /// <summary>
    /// The name as the sender gave it, which may hold characters no file system takes.
    /// </summary>
    public abstract string RawFileName { get; }

    /// <summary>
    /// The raw name made safe for saving: characters invalid in file names become '_', and a
    /// missing name becomes "attachment.bin".
    /// </summary>
    public virtual string FileName
    {
        get
        {
            string filename = RawFileName;

            if (string.IsNullOrEmpty(filename))
                return "attachment.bin";

            foreach (var invalidChar in Path.GetInvalidFileNameChars())
                filename = filename.Replace(invalidChar, '_');

            return filename;
        }
    }

    public virtual string DisplayName => FileName;

    /// <summary>
    /// The size of the content held here; an attachment whose file lives elsewhere (a cloud
    /// share) holds none.
    /// </summary>
    public virtual long Size => 0;

    /// <summary>
    /// The content; empty for an attachment whose file lives elsewhere.
    /// </summary>
    public virtual Stream ContentStream => Stream.Null;

    /// <summary>
    /// The media type ("type/subtype") of the content.
    /// </summary>
    public virtual string ContentType => "application/octet-stream";

    public virtual bool CanBeUploadedToCloud => true;

    /// <summary>
    /// The upload of this attachment to cloud storage while a message is composed; null when none runs.
    /// </summary>
    public Task? UpdateTask { get; set; }

    public virtual void Save(Stream outputStream)
    {
        using Stream stream = ContentStream;
        stream.CopyTo(outputStream);
    }

    /// <summary>
    /// The attachment that a MIME part of a message is; root is the message's top part and path
    /// the part's dotted position in it.
    /// </summary>
    public static MimePartAttachment Create(IMimePart part, IMimePart? root = null, string? path = null) => new MimePartAttachment(part, root, path);

    /// <summary>
    /// The whole message as an attachment (message/rfc822), named after its subject.
    /// </summary>
    public static MimePartAttachment Create(IMail mail)
    {
        var content = new AggregatedStream();
        content.AddStream(mail.MimeStructure.HeaderStream);
        mail.MimeStructure.GetSeekableEncodedStream(content);

        var name = (string.IsNullOrWhiteSpace(mail.Envelope.Subject) ? "message" : mail.Envelope.Subject) + ".eml";
        var part = new MailComposer.MimePart(content)
        {
            ContentType = new ContentType("message/rfc822") { Name = name },
            ContentDisposition = new ContentDisposition("attachment") { FileName = name },
        };
        return Create(part);
    }
}
