/*
 * Lets message attachments use the item attachment operations by wrapping them.
 * MailAttachmentsItem turns a set of RenriVel.Mail.Attachment into MailAttachmentWrapper objects
 * whose ParentItem is that same item. Single-attachment methods build a one-element item and pass
 * its first wrapper. Multi-attachment methods pass the whole item or its attachment list. Each
 * call builds a fresh item, so no wrapper is kept between calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Mail;
using Attachment = RenriVel.Mail.Attachment;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region attachments

        // The attachments of a message (RenriVel.Mail.Attachment) are opened, saved and previewed by
        // the attachment operations (RenriVel.UI.Attachments.CommonOperations), which read them
        // through MailAttachmentWrapper from their content stream.

        public static void OpenOrSaveAttachment(IWin32Window owner, Attachment attachment, string fromAddress = null, IMail mail = null)
        {
            // First() returns this attachment's wrapper, and its ParentItem is this one-element
            // item, which the attachment operations receive as the parent.
            var item = new MailAttachmentsItem(new[] { attachment });
            global::RenriVel.UI.Attachments.CommonOperations.OpenOrSaveAttachment(owner, item, item.Attachments.First(), fromAddress);
        }

        public static void OpenAttachment(IWin32Window owner, Attachment attachment, string fromAddress = null, IMail mail = null)
        {
            var item = new MailAttachmentsItem(new[] { attachment });
            global::RenriVel.UI.Attachments.CommonOperations.OpenAttachment(owner, item, item.Attachments.First(), fromAddress);
        }

        public static void OpenAttachments(IWin32Window owner, IEnumerable<Attachment> attachments, string fromAddress)
        {
            foreach (var attachment in attachments)
                OpenAttachment(owner, attachment, fromAddress, null);
        }

        public static bool PreviewAttachments(IWin32Window owner, IEnumerable<Attachment> attachments)
        {
            // All wrappers share one parent item, so the preview receives them as a single set.
            return global::RenriVel.UI.Attachments.CommonOperations.PreviewAttachments(owner, new MailAttachmentsItem(attachments).Attachments);
        }

        public static Task SaveAttachmentAsync(IWin32Window owner, Attachment attachment, IMail mail = null)
        {
            var item = new MailAttachmentsItem(new[] { attachment });
            return global::RenriVel.UI.Attachments.CommonOperations.SaveAttachmentAsync(owner, item, item.Attachments.First());
        }

        /// <summary>
        /// Saves the attachment under the given file name, without asking.
        /// </summary>
        public static void SaveAttachment(IWin32Window owner, Attachment attachment, string fileName)
        {
            var item = new MailAttachmentsItem(new[] { attachment });
            global::RenriVel.UI.Attachments.CommonOperations.SaveAttachment(owner, item, item.Attachments.First(), fileName);
        }

        /// <summary>
        /// Saves the attachments into a folder the user picks.
        /// </summary>
        public static Task SaveAttachmentsAsync(IWin32Window owner, IEnumerable<Attachment> attachments)
        {
            return global::RenriVel.UI.Attachments.CommonOperations.SaveAttachmentsAsync(owner, new MailAttachmentsItem(attachments));
        }

        public static Task SaveAttachmentsAsync(IWin32Window owner, IEnumerable<(Attachment Attachment, IMail Mail)> items)
        {
            // Only the attachment of each pair is passed on to the save.
            return SaveAttachmentsAsync(owner, items.Select(i => i.Attachment));
        }

        /// <summary>
        /// Saves every attachment of the messages into a folder the user picks.
        /// </summary>
        public static Task SaveAttachmentsAsync<T>(IWin32Window owner, IEnumerable<T> mails) where T : IMail
        {
            // MailView(m, null) lists each message's attachments. ToList gathers them from every
            // message into one list before the save, and messages without attachments add nothing.
            return SaveAttachmentsAsync(owner, mails.SelectMany(m => new MailView(m, null).Attachments).ToList());
        }

        /// <summary>
        /// A message attachment seen as an IAttachment.
        /// </summary>
        private sealed class MailAttachmentWrapper : IAttachment
        {
            private readonly Attachment attachment;

            public MailAttachmentWrapper(Attachment attachment, IAttachmentsItem parentItem)
            {
                this.attachment = attachment;
                this.ParentItem = parentItem;
                // The file name is copied once here, so changing Filename later does not rename
                // the message attachment.
                this.Filename = attachment.FileName;
            }

            // Not a stored attachment item, so it has no object id.
            public ulong Oid => 0;

            public AttachmentType AttachmentType => AttachmentType.Local;

            public string Filename { get; set; }

            public string Description { get; set; }

            /// <summary>
            /// Size, stream and content type are read from the message attachment on every access.
            /// </summary>
            public long Size => attachment.Size;

            public Stream ContentStream => attachment.ContentStream;

            public string ContentType => attachment.ContentType;

            /// <summary>
            /// Only a MIME part attachment has a content id; any other attachment gives null.
            /// </summary>
            public string ContentId => (attachment as MimePartAttachment)?.MimePart.ContentId;

            public string ReferenceUri => null;

            public IAttachmentsItem ParentItem { get; }
        }

        /// <summary>
        /// Message attachments gathered as one attachments item.
        /// </summary>
        private sealed class MailAttachmentsItem : IAttachmentsItem
        {
            public MailAttachmentsItem(IEnumerable<Attachment> attachments)
            {
                // Passing this from the constructor makes each wrapper's ParentItem the item that
                // holds it. ToList builds the wrappers once, so every read of Attachments returns
                // the same wrapper objects.
                Attachments = attachments.Select(a => (IAttachment)new MailAttachmentWrapper(a, this)).ToList();
            }

            public ICollection<IAttachment> Attachments { get; }
        }

        #endregion
    }
}
