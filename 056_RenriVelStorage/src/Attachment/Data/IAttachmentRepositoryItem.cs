/*
 * Read-only view of one attachment, as stored and returned by the attachment repository. It
 * exposes the owning item's oid and kind, the file metadata, and the content as a stream.
 */
using RenriVel.Attachments;
using RenriVel.Storage.Data;
using System.IO;

namespace RenriVel.Storage.Attachment.Data
{
    public interface IAttachmentRepositoryItem : IRepositoryItem
    {
        ulong AttachmentsItemOid { get; }

        AttachmentsItemType Type { get; }

        AttachmentType AttachmentType { get; }

        string Filename { get; }

        long Size { get; }

        string Description { get; }

        string ReferenceUri { get; }

        Stream ContentStream { get; }

        string ContentType { get; }
    }
}
