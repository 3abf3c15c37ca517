/*
 * Turns indexed attachment records back into the attachments they were indexed from and hands them
 * to the mail or item attachment operations. GetParentItem finds the parent in the repositories of
 * the record's folder, using ParentItemType and ParentItemId. GetAttachment uses the record's own
 * Attachment when one is set, and otherwise searches the parent's attachments by
 * OriginalAttachmentId. Open, Preview and the save methods then split the results by kind: mail
 * attachments go to Mail.CommonOperations and IAttachment ones go to Attachments.CommonOperations.
 * Records whose parent or attachment resolves to null are skipped. Delete acts on the records
 * themselves, grouped by folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Forms;
using MailAttachment = RenriVel.Mail.Attachment;

namespace RenriVel.UI.IndexedAttachments
{
    /// <summary>
    /// Opening, previewing, saving and deleting of indexed attachments: each record is traced back to
    /// the attachment of its parent item (a mail's MIME part by its path, another item's attachment by
    /// its oid), which the attachment operations then act on.
    /// </summary>
    public static partial class CommonOperations
    {
        /// <summary>
        /// The stored parent item of the record (mail, event, task, contact or note); null when it is gone.
        /// </summary>
        private static object GetParentItem(IndexedAttachmentItem item)
        {
            // A record with no folder, or a folder with no repositories, has no parent to look up.
            var folder = item.ParentItemFolder;
            var repositories = folder?.ItemRepositories;
            if (repositories == null)
                return null;
            // Each kind reads its own repository. A missing repository or an unknown oid gives
            // null, and a found item is wrapped together with the folder it came from.
            switch (item.ParentItemType)
            {
                case ItemType.Mail:
                    var mail = repositories.MailRepository?.FindByOid(item.ParentItemId);
                    return mail == null ? null : new MailItem(folder, mail);
                case ItemType.Event:
                    var evnt = repositories.EventRepository?.FindByOid(item.ParentItemId);
                    return evnt == null ? null : new EventItem(folder, evnt);
                case ItemType.Task:
                    var task = repositories.TaskRepository?.FindByOid(item.ParentItemId);
                    return task == null ? null : new TaskItem(folder, task);
                case ItemType.Contact:
                    var contact = repositories.ContactRepository?.FindByOid(item.ParentItemId);
                    return contact == null ? null : new ContactItem(folder, contact);
                case ItemType.Note:
                    var note = repositories.NoteRepository?.FindByOid(item.ParentItemId);
                    return note == null ? null : new NoteItem(folder, note);
                // Item types other than the five listed have no parent here.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The attachment the record was made from: a mail attachment or an item's IAttachment; null
        /// when the parent or the attachment is gone.
        /// </summary>
        private static IAttachmentBase GetAttachment(IndexedAttachmentItem item)
        {
            // A record that already carries its attachment skips the parent lookup.
            if (item.Attachment != null)
                return item.Attachment;
            switch (GetParentItem(item))
            {
                case MailItem mail:
                    // For a mail, OriginalAttachmentId holds the MIME part path, compared ignoring
                    // case. Only MimePartAttachment entries of the mail view are searched, so
                    // other attachments never match.
                    return new RenriVel.Mail.MailView(mail).Attachments.OfType<RenriVel.Mail.MimePartAttachment>()
                        .FirstOrDefault(a => string.Equals(a.Path, item.OriginalAttachmentId, StringComparison.OrdinalIgnoreCase));
                // The MailItem case is tested first, so a mail is always searched by path.
                case IAttachmentsItem attachmentsItem:
                    // Other items keep the attachment oid as text, compared ordinally. For
                    // example, an oid of 42 matches the id "42" and nothing else.
                    return attachmentsItem.Attachments.FirstOrDefault(a => a.Oid.ToString() == item.OriginalAttachmentId);
                default:
                    return null;
            }
        }

        public static void Open(IWin32Window owner, IndexedAttachmentItem item, string fromAddress)
        {
            // The MailAttachment case is tested before IAttachment. A null attachment matches
            // neither case, so nothing opens.
            switch (GetAttachment(item))
            {
                case MailAttachment mailAttachment:
                    Mail.CommonOperations.OpenAttachment(owner, mailAttachment, fromAddress);
                    break;
                case IAttachment attachment:
                    Attachments.CommonOperations.OpenAttachment(owner, attachment.ParentItem, attachment, fromAddress);
                    break;
            }
        }

        public static void OpenMultiple(IWin32Window owner, List<IndexedAttachmentItem> items, string fromAddress)
        {
            // An empty list does nothing, and so does declining the prompt that AskMultipleOpening
            // shows for the item count.
            if (items.Count == 0 || !UIUtils.AskMultipleOpening(owner, items.Count))
                return;
            foreach (var item in items)
                Open(owner, item, fromAddress);
        }

        /// <summary>
        /// Opens the item each attachment belongs to, in the window of its kind.
        /// </summary>
        public static void OpenParent(IWin32Window owner, List<IndexedAttachmentItem> items)
        {
            // The prompt is asked once for the whole list, even when several records share one
            // parent.
            if (items.Count == 0 || !UIUtils.AskMultipleOpening(owner, items.Count))
                return;
            foreach (var item in items)
            {
                // Each kind opens in its own form, and a note goes through the generic opener as a
                // one-item list. A parent that resolves to null matches no case and is skipped.
                switch (GetParentItem(item))
                {
                    case MailItem mail:
                        Mail.CommonOperations.Open(owner, mail);
                        break;
                    case EventItem evnt:
                        formEvent.ShowEventForm(evnt);
                        break;
                    case TaskItem task:
                        formTask.ShowTaskForm(task, null, null);
                        break;
                    case ContactItem contact:
                        Contacts.CommonOperations.OpenContactDetails(contact);
                        break;
                    case NoteItem note:
                        UIUtils.OpenMultipleItems(owner, new List<NoteItem> { note });
                        break;
                }
            }
        }

        public static bool Preview(IWin32Window owner, List<IndexedAttachmentItem> items)
        {
            // Records that resolve to no attachment are dropped before the attachments are split
            // by kind.
            var attachments = items.Select(GetAttachment).Where(a => a != null).ToList();
            var mailAttachments = attachments.OfType<MailAttachment>().ToList();
            var otherAttachments = attachments.OfType<IAttachment>().ToList();
            bool shown = mailAttachments.Count > 0 && Mail.CommonOperations.PreviewAttachments(owner, mailAttachments);
            // Placing shown after || makes the IAttachment preview run even when the mail preview
            // already showed something. The result is true when either group was shown.
            return (otherAttachments.Count > 0 && Attachments.CommonOperations.PreviewAttachments(owner, otherAttachments)) || shown;
        }

        public static Task SaveAsync(IWin32Window owner, IndexedAttachmentItem item)
        {
            switch (GetAttachment(item))
            {
                case MailAttachment mailAttachment:
                    return Mail.CommonOperations.SaveAttachmentAsync(owner, mailAttachment);
                case IAttachment attachment:
                    return Attachments.CommonOperations.SaveAttachmentAsync(owner, attachment.ParentItem, attachment);
                // A record that resolves to nothing completes at once without saving anything.
                default:
                    return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Saves the attachments into a folder the user picks.
        /// </summary>
        public static async Task SaveMultipleAsync(IWin32Window owner, IEnumerable<IndexedAttachmentItem> items)
        {
            var attachments = items.Select(GetAttachment).Where(a => a != null).ToList();
            var mailAttachments = attachments.OfType<MailAttachment>().ToList();
            // All mail attachments go to one save call together. Each IAttachment is then saved by
            // its own call, one after another, each awaited before the next starts.
            if (mailAttachments.Count > 0)
                await Mail.CommonOperations.SaveAttachmentsAsync(owner, mailAttachments);
            foreach (var attachment in attachments.OfType<IAttachment>())
                await Attachments.CommonOperations.SaveAttachmentAsync(owner, attachment.ParentItem, attachment);
        }

        /// <summary>
        /// Removes the records from their folders.
        /// </summary>
        public static void Delete(IEnumerable<IndexedAttachmentItem> items)
        {
            // Records without a folder are skipped. The rest are removed with one RemoveRange per
            // folder, with no way to cancel.
            foreach (var group in items.Where(i => i.Folder != null).GroupBy(i => i.Folder))
                group.Key.GetItems<IndexedAttachmentItem>().RemoveRange(group.ToList(), CancellationToken.None);
        }
    }
}
