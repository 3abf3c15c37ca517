using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Attachments;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// The clipboard and drag forms of the attachments of application items other than mails (the
    /// mail attachments have <see cref="MailAttachmentDataObject"/>).
    /// </summary>
    public static class AttachmentDataObject
    {
        /// <summary>
        /// One file per attachment, read from the attachment only when its contents are asked for.
        /// </summary>
        public static IEnumerable<IFileDescriptor> GetFileDescriptors(IEnumerable<IAttachment> attachments)
        {
            foreach (var attachment in attachments)
            {
                var attachmentCopy = attachment;
                yield return new FileDescriptor
                {
                    Name = attachmentCopy.Filename,
                    Length = attachmentCopy.Size > 0 ? attachmentCopy.Size : null,
                    GetStream = () => attachmentCopy.ContentStream
                };
            }
        }

        /// <summary>The attachments' file names, one a line.</summary>
        public static string GetTextRepresentation(IEnumerable<IAttachment> attachments) =>
            string.Join(Environment.NewLine, attachments.Select(a => a.Filename));
    }
}
