/*
 * Holds one attachment entry: file name, date, direction, the mail it came from, its index among
 * that mail's attachments and an ordering id. Attachment resolves the index against a new MailView
 * on each read and falls back to an empty attachment built from the mail's MIME structure when the
 * index is out of range. CreatePlaceholder builds such an out-of-range item around one shared
 * empty parsed mail. CompareTo orders newer dates first, then higher orderId first.
 */
using System;
using System.IO;

using RenriVel.Filters;
using RenriVel.Mail;

namespace RenriVel.UI.History
{
    public class AttachmentHistoryItem : IComparable, RenriVel.Storage.Application.IItemPlaceholderCreation<AttachmentHistoryItem>
    {
        private string fileName;
        private DateTime date;

        private HistoryItemDirection direction;

        private IMail mail;
        private int attachmentId;
        private int orderId;

        public AttachmentHistoryItem(string fileName, DateTime date, HistoryItemDirection direction, IMail mail, int attachmentId, int orderId)
        {
            this.fileName = fileName;
            this.date = date;

            this.direction = direction;

            this.mail = mail;
            this.attachmentId = attachmentId;
            this.orderId = orderId;
        }

        public RenriVel.Mail.Attachment Attachment
        {
            get
            {
                RenriVel.Mail.MailView view = new RenriVel.Mail.MailView(mail);
                // Placeholder items use -1, so they always take the fallback branch.
                if (attachmentId >= 0 && attachmentId < view.Attachments.Count)
                {
                    return view.Attachments[attachmentId];
                }
                else
                {
                    return RenriVel.Mail.Attachment.Create(RenriVel.Mail.MailComposer.MimePart.Empty, mail.MimeStructure, null);
                }
            }
        }

        public string Filename
        {
            get
            {
                return fileName;
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }
        }

        public HistoryItemDirection Direction
        {
            get
            {
                return direction;
            }
        }

        public RenriVel.Mail.IMail Mail
        {
            get
            {
                return mail;
            }
        }

        public static AttachmentHistoryItem CreatePlaceholder()
        {
            // The empty mail is created once on first use and shared by every placeholder.
            if(null == placeholderMail)
            {
                placeholderMail = new MailParser(ReadOnlySpan<byte>.Empty);
            }
            return new AttachmentHistoryItem(String.Empty, DateTime.MinValue, HistoryItemDirection.Incoming, placeholderMail, -1, -1);
        }

        private static IMail placeholderMail;
        #region IComparable Members

        public int CompareTo(object obj)
        {
            AttachmentHistoryItem otherItem = obj as AttachmentHistoryItem;
            if (otherItem == null)
            {
                // A null or non-item argument compares as smaller, so this item sorts after it.
                return 1;
            }

            // Arguments are reversed: if this item is newer than the other, the result is negative
            // and it sorts earlier.
            int result = otherItem.date.CompareTo(this.date);
            if (result != 0)
            {
                return result;
            }

            // Items with equal dates fall back to orderId, also reversed, so the higher id sorts
            // first.
            result = otherItem.orderId.CompareTo(this.orderId);
            return result;
        }

        #endregion
    }
}
