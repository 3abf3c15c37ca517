/*
 * Read-only view of one attachment: its metadata, content stream, reference URI and owning item.
 */
using System.IO;

namespace RenriVel.Attachments
{
    public interface IAttachment
    {
        AttachmentType AttachmentType { get; }

        string Filename { get; }

        string Description { get; }

        long Size { get; }

        Stream ContentStream { get; }

        string ReferenceUri { get; }

        IAttachmentsItem ParentItem { get; }
    }
}
