namespace RenriVel.Attachments;

/// <summary>
/// Where an attachment's content lives; Reference and WebReference use ReferenceUri.
/// </summary>
public enum AttachmentType
{
    Local,
    Reference,
    WebReference,
    // A meeting invitation or an event update carried as an attachment.
    Invite,
    EventUpdate
}

public interface IAttachmentBase
{
    Stream ContentStream { get; }
    string ContentType { get; }
}

public interface IAttachment : IAttachmentBase
{
    ulong Oid { get; }
    AttachmentType AttachmentType { get; }
    string Filename { get; }
    string Description { get; }
    long Size { get; }
    string ReferenceUri { get; }
    IAttachmentsItem ParentItem { get; }
    string ContentId { get; } //relevant if referenced in an html
}

/// <summary>
/// Item owning attachments; each attachment points back through ParentItem.
/// </summary>
public interface IAttachmentsItem
{
    public ICollection<IAttachment> Attachments { get; }
}
