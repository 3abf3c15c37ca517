/*
 * Declares an attachment's kind, file name, description, size, content stream, reference URI and
 * owning item.
 */
namespace RenriVel.Attachments
{
    using System.IO;

    public interface IAttachment
    {
        AttachmentType AttachmentType { get; }

        string Filename { get; set; }

        string Description { get; set; }

        long Size { get; }

        Stream ContentStream { get; }

        string ReferenceUri { get; }

        IAttachmentsItem ParentItem { get; }
    }
}
