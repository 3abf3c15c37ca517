using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Streams;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// Provides data representing a attachment in one or more data formats.
    /// </summary>
    public class CommonAttachmentDataObject : BaseDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonAttachmentDataObject"/> class with the specified attachment item.
        /// </summary>
        /// <param name="item">The attachment item to associate with this data object.</param>
        private CommonAttachmentDataObject(IndexedAttachmentItem item) : this(new List<IndexedAttachmentItem>  { item } )
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonAttachmentDataObject"/> class with the specified attachment items.
        /// </summary>
        /// <param name="items">The attachment items to associate with this data object.</param>
        /// <exception cref="ArgumentNullException"><paramref name="items"/> is <c>null</c>.</exception>
        private CommonAttachmentDataObject(IEnumerable<IndexedAttachmentItem> items)
        {
            // Items are split by whether their parent is a mail item, because mail attachments and
            // other item attachments are exported through different helpers and stored under
            // different keys.
            var groupByItemType = items.GroupBy(i => i.ParentItemType == ItemType.Mail);

            var fileDescriptors = new List<IFileDescriptor>();
            var sb = new StringBuilder();

            foreach (var itemByType in groupByItemType)
            {
                if (itemByType.Key) // {parentItem is MailItem}
                {
                    var mailAttachments = itemByType
                        .Where(i => i.Attachment is RenriVel.Mail.Attachment)
                        .Select(i => new { Attachment = (RenriVel.Mail.Attachment) i.Attachment!, IndexedAttachment = i});

                        if (mailAttachments.Any())
                        {
                            var attachments = mailAttachments.Select(p => p.Attachment);

                            // Descriptors are built per attachment so each one is paired with its
                            // own indexed item.
                            fileDescriptors.AddRange(mailAttachments.SelectMany(p => 
                                MailAttachmentDataObject.GetFileDescriptors(new[] { p.Attachment }, p.IndexedAttachment)));

                            sb.Append(MailAttachmentDataObject.GetTextRepresentation(attachments));

                            this.SetData(
                                "MailAttachmentItems",
                                new List<RenriVel.Mail.Attachment>(attachments));
                        }

                }
                else // { parentItem is some application item except MailItem }
                {
                    // Attachments of the item. Only IndexedAttachmentItem with Attachment != null
                    var itemAttachments = itemByType
                        .Where(i => i.Attachment is IAttachment)
                        .Select(i => new {Attachment = (IAttachment) i.Attachment!, IndexedAttachment = i});

                    if (itemAttachments.Any())
                    {
                        var attachments = itemAttachments.Select(p => p.Attachment);
                        fileDescriptors.AddRange(AttachmentDataObject.GetFileDescriptors(attachments));

                        // A blank line separates this block from any mail attachment text already
                        // added, so the two groups stay apart in the pasted text.
                        if (sb.Length > 0)
                        {
                            sb.AppendLine();
                        }

                        sb.Append(AttachmentDataObject.GetTextRepresentation(attachments));

                        SetData(
                            "AttachmentItems",
                            new List<IAttachment>(attachments));
                    }
                }

                // Attachments of the item with Attachment == null
                var itemAttachmentsNull = itemByType.Where(i => i.Attachment == null);

                if (itemAttachmentsNull.Any())
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }

                    var notDownloaded = " (" + Resources.UI.Forms.NotDownloaded + ")";
                    foreach (var itemAttachment in itemAttachmentsNull)
                    {
                        sb.AppendLine(itemAttachment.ItemTitle + notDownloaded);
                    }
                }
            }

            this.SetText(
                sb.ToString());

            // All file descriptors from both groups are set together in one array, so a drop
            // receives every downloadable attachment as a file.
            this.SetData(
                fileDescriptors.ToArray());

            this.SetDragAndDropImage(
                Resources_MultiResImages.Attachment_32);
        }

        /// <summary>
        /// Creates a new <see cref="CommonAttachmentDataObject"/> for the specified item.
        /// </summary>
        /// <param name="item">An item for which to create the data object.</param>
        /// <returns>A new instance of <see cref="CommonAttachmentDataObject"/>.</returns>
        public static CommonAttachmentDataObject Create(IndexedAttachmentItem item)
        {
            return new CommonAttachmentDataObject(item);
        }

        /// <summary>
        /// Creates a new <see cref="CommonAttachmentDataObject"/> for the specified items.
        /// </summary>
        /// <param name="items">An enumerable collection of items for which to create the data object.</param>
        /// <returns>A new instance of <see cref="CommonAttachmentDataObject"/>.</returns>
        public static CommonAttachmentDataObject Create(IEnumerable<IndexedAttachmentItem> items)
        {
            return new CommonAttachmentDataObject(items);
        }
    }
}
