using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Attachments;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// Attachments of application items other than mails in a drag or clipboard transfer: one file
    /// per attachment, their names as text and the attachments themselves under "AttachmentItems"
    /// (the mail attachments have <see cref="MailAttachmentDataObject"/>).
    /// </summary>
    public class AttachmentDataObject : BaseDataObject
    {
        private const string AttachmentsFormat = "AttachmentItems";

        public AttachmentDataObject(IEnumerable<IAttachment> attachments)
        {
            var list = attachments.ToList();

            SetText(GetTextRepresentation(list));
            SetData(GetFileDescriptors(list).ToArray());
            SetData(AttachmentsFormat, list);
        }

        public static bool IsAttachmentDataObject(IDataObject dataObject) => dataObject.GetDataPresent(AttachmentsFormat);

        public static IEnumerable<IAttachment> GetAttachments(IDataObject dataObject) =>
            dataObject.GetData(AttachmentsFormat) as IEnumerable<IAttachment> ?? Enumerable.Empty<IAttachment>();

        /// <summary>
        /// One file per attachment, read from the attachment only when its contents are asked for.
        /// </summary>
        public static List<FileDescriptor> GetFileDescriptors(IEnumerable<IAttachment> attachments) =>
            attachments.Select(attachment => new FileDescriptor
            {
                Name = attachment.Filename,
                Length = attachment.Size > 0 ? attachment.Size : null,
                GetStream = () => attachment.ContentStream
            }).ToList();

        /// <summary>The attachments' file names, one a line.</summary>
        public static string GetTextRepresentation(IEnumerable<IAttachment> attachments) =>
            string.Join(Environment.NewLine, attachments.Select(a => a.Filename));
    }
}
