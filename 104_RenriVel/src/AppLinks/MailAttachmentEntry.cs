using RenriVel.Mail;

namespace RenriVel.AppLinks;

/// <summary>
/// One addressable attachment of a mail as <see cref="MailAttachmentEnumerator"/> lists it: its
/// 1-based index, the attachment, whether it is a linked resource and whether it is a TNEF
/// container whose content was unpacked after the tree entries.
/// </summary>
record MailAttachmentEntry
{
    public MailAttachmentEntry(int index, Attachment attachment, bool isLinkedResource, bool isUnpackedContainer)
    {
        Index = index;
        Attachment = attachment;
        IsLinkedResource = isLinkedResource;
        IsUnpackedContainer = isUnpackedContainer;
    }

    public int Index { get; }

    public Attachment Attachment { get; }

    public bool IsLinkedResource { get; }

    public bool IsUnpackedContainer { get; init; }
}
