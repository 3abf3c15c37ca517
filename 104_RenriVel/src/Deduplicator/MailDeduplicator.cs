/*
 * Finds mail messages that are copies of one another, then moves, deletes or trashes the extra
 * copies. Preparation pools the mails of the given folders and groups them by Message-ID in
 * batches. It then narrows each group by subject and by the set of attachment names and sizes,
 * keeps one message per final group and stores the group in duplicatedMailItems.
 * DuplicatesMoveWorker acts on that list afterwards, so preparation must run first.
 * GetAttachmentNames and the nested AttachmentNameAndSize class build the attachment key used by
 * the last grouping stage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.UI.Commands;

namespace RenriVel.Deduplicator
{
    public class MailDeduplicator : Deduplicator
    {
        /// <summary>
        /// Each group lists its keeper first, marked Keep, and the remaining copies marked Delete.
        /// readonly fixes the list instance, not its contents.
        /// </summary>
        private readonly List<DuplicatedItemGroup<MailItem>> duplicatedMailItems = new List<DuplicatedItemGroup<MailItem>>();

        public MailDeduplicator(IEnumerable<Folder> folders) : base(folders)
        {
        }

        protected override void DeduplicatePrepareWorkerInternal(IEnumerable<Folder> folders,
            DoWorkEventArgs e)
        {
            var allMails = new List<MailItem>();
            // Progress is reported against the first folder in the sequence, whatever its type.
            Folder? currentFolder = null;

            foreach (var folder in folders)
            {
                if (currentFolder == null)
                {
                    currentFolder = folder;
                }

                if ((folder.Type & FolderType.Mail) != 0)
                {
                    allMails.AddRange(folder.MailItems);
                }
            }

            // Drops repeated entries by MailItem's equality, so the same item pulled in twice is
            // not paired with itself as a duplicate.
            allMails = allMails.Distinct().ToList();

            // read by for performance
            var skipMails = 15000;
            Dictionary<MessageId, List<MailItem>> mailsByMessageId = new Dictionary<MessageId, List<MailItem>>();

            // The number of batches is rounded up: 32000 mails give 3 batches of 15000, 15000 and
            // 2000.
            var maxIterations = (int)Math.Ceiling((float)allMails.Count / skipMails);
            for (var i = 0; i < maxIterations; i++)
            {
                // Each batch groups its own mails by Message-ID and merges them into
                // mailsByMessageId, so copies split across batches still land in one list. Mails
                // without a Message-ID are skipped and are never flagged as duplicates.
                foreach (var pair in allMails
                             .Skip(i * skipMails)
                             .Take(Math.Min(allMails.Count - (i * skipMails), skipMails))
                             .Where(item => !item.Envelope.MessageId.Id.IsNullOrEmpty())
                             .GroupBy(item => item.Envelope.MessageId))
                {
                    if (mailsByMessageId.TryGetValue(pair.Key, out List<MailItem>? exists))
                    {
                        exists.AddRange(pair.ToList());
                    }
                    else
                    {
                        mailsByMessageId.Add(pair.Key, pair.ToList());
                    }
                }

                // Spreads the first 40 percent of progress over the batches. With 3 batches,
                // integer division gives reports of 13, 26 and 40.
                ReportProgressForFolder(currentFolder!, 40 * (i + 1) / maxIterations);
            }

            ReportProgressForFolder(currentFolder!, 60);

            // This is the only cancellation check in preparation. Setting e.Cancel marks the
            // BackgroundWorker run as cancelled before anything is added to duplicatedMailItems or
            // the count.
            if (this.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            List<IGrouping<string, MailItem>> mailsWithDuplicates = new List<IGrouping<string, MailItem>>();
            foreach (var pair in mailsByMessageId.Values)
            {
                if (pair.Count > 1)
                {
                    // Within one Message-ID, copies with different subjects are split apart and
                    // never treated as duplicates of each other.
                    mailsWithDuplicates.AddRange(pair.GroupBy(item => item.Envelope.Subject));
                }
            }

            ReportProgressForFolder(currentFolder!, 80);

            List<IGrouping<HashSet<AttachmentNameAndSize>, MailItem>> mailsWithAttachments =
                new List<IGrouping<HashSet<AttachmentNameAndSize>, MailItem>>();
            foreach (var duplicateItem in mailsWithDuplicates)
            {
                if (duplicateItem.Count() > 1)
                {
                    // CreateSetComparer compares the attachment sets by contents, ignoring order,
                    // so two mails match when they carry the same name-and-size pairs. Mails with
                    // no attachments all share the empty set.
                    mailsWithAttachments.AddRange(duplicateItem.GroupBy(item => GetAttachmentNames(item),
                        HashSet<AttachmentNameAndSize>.CreateSetComparer()));
                }
            }

            ReportProgressForFolder(currentFolder!, 100);

            int count = 0;
            foreach (var duplicateItem in mailsWithAttachments)
            {
                if (duplicateItem.Count() > 1)
                {
                    var list = duplicateItem.ToList();
                    // The first copy whose ReplyDate is later than DateTime.MinValue is kept. If
                    // there is none, the earliest-received copy is kept, and on a tie the first of
                    // them. For example, copies received at 09:00 and 08:00 with no reply date
                    // keep the 08:00 one.
                    var keep = list.Where(item => item.ReplyDate > DateTime.MinValue).ToList();
                    if (keep.Count == 0)
                    {
                        var minDate = list.Min(item => item.ReceivedDate);
                        keep = list.Where(item => item.ReceivedDate == minDate).ToList();
                    }

                    MailItem mailToKeep;
                    if (keep.Count > 0)
                    {
                        mailToKeep = keep[0];
                    }
                    else
                    {
                        mailToKeep = list[0];
                    }

                    // After the keeper is removed, the rest are the copies to delete, and their
                    // number is added to DuplicatedItemsCount.
                    list.Remove(mailToKeep);
                    count += list.Count;
                    var duplicatedItems = new List<DuplicatedItem<MailItem>>();
                    duplicatedItems.Add(new DuplicatedItem<MailItem>(mailToKeep, DuplicatedItemAction.Keep));
                    foreach (var item in list)
                    {
                        duplicatedItems.Add(new DuplicatedItem<MailItem>(item, DuplicatedItemAction.Delete));
                    }

                    duplicatedMailItems.Add(new DuplicatedItemGroup<MailItem>(mailToKeep, duplicatedItems));
                }
            }

            ReportProgressForFolder(currentFolder!, 100);
            this.DuplicatedItemsCount += count;
        }

        /// <summary>
        /// Builds the attachment key for one mail. A mail without attachments returns an empty set
        /// at once. Otherwise a MailView is created to read each attachment's file name and size.
        /// Because the result is a set, two attachments with the same name and size count once.
        /// </summary>
        private static HashSet<AttachmentNameAndSize> GetAttachmentNames(MailItem item)
        {
            var attachmentNames = new HashSet<AttachmentNameAndSize>();
            if (!item.HasAttachments)
            {
                return attachmentNames;
            }

            var mailView = new MailView(item, null);
            foreach (var attachment in mailView.Attachments)
            {
                // A missing file name becomes empty, so Equals and GetHashCode never see null.
                attachmentNames.Add(new AttachmentNameAndSize { FileName = attachment.FileName ?? string.Empty, Size = attachment.Size });
            }

            return attachmentNames;
        }

        public override void DuplicatesMoveWorker(IWin32Window owner, BackgroundWorker worker,
            DoWorkEventArgs e, CancellationToken cancellationToken)
        {
            // Groups every entry not marked Keep by its folder, so each folder is handled with one
            // batched call.
            Dictionary<Folder, List<MailItem>> foldersToMailsInformation = new Dictionary<Folder, List<MailItem>>();

            foreach (var duplicated in duplicatedMailItems)
            {
                foreach (var duplicatedItems in duplicated.DuplicatedItemsGeneric)
                {
                    if (duplicatedItems.Action != DuplicatedItemAction.Keep)
                    {
                        if (foldersToMailsInformation.TryGetValue(duplicatedItems.ItemGeneric.Folder,
                            out List<MailItem>? existingMails))
                        {
                            existingMails.Add(duplicatedItems.ItemGeneric);
                        }
                        else
                        {
                            foldersToMailsInformation.Add(duplicatedItems.ItemGeneric.Folder,
                                new List<MailItem> { duplicatedItems.ItemGeneric });
                        }
                    }
                }
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // totalCount is only a divisor inside the loops below, which do not run when nothing
            // was collected, so zero is never divided by.
            int totalCount = 0;
            foreach (var duplicated in foldersToMailsInformation)
            {
                totalCount += duplicated.Value.Count;
            }

            int done = 0;
            // With MoveToCustomFolder but no custom folder set, or with an option not handled
            // below, nothing is moved or removed.
            if (this.DuplicatedOption == DuplicatedItemOptions.MoveToCustomFolder &&
                this.DuplicateItemsCustomFolder != null)
            {
                foreach (var duplicated in foldersToMailsInformation)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    var folder = this.DuplicateItemsCustomFolder;
                    // Progress is computed before each folder's batch from items already handled,
                    // so the first report is 0. With 30 of 120 done, it reports 25.
                    worker.ReportProgress(done * 100 / totalCount,
                        string.Format(Resources.Deduplicator_base.MovingDuplicatedItemsFromTo, duplicated.Key.DisplayName, folder.DisplayName));
                    // An OperationException from one folder is ignored. The loop continues and
                    // still counts that folder's items as done.
                    try
                    {
                        duplicated.Key.MailItems.MoveRange(duplicated.Value, folder, cancellationToken, null);
                    }
                    catch (OperationException)
                    {
                    }

                    done += duplicated.Value.Count;
                }
            }
            else if (this.DuplicatedOption == DuplicatedItemOptions.DeletePermanently)
            {
                foreach (var duplicated in foldersToMailsInformation)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    worker.ReportProgress(done * 100 / totalCount,
                        string.Format(Resources.Deduplicator_base.RemovingDuplicatedItemsFrom, duplicated.Key.DisplayName));
                    try
                    {
                        duplicated.Key.MailItems.RemoveRange(duplicated.Value, cancellationToken);
                    }
                    catch (OperationException)
                    {
                    }

                    done += duplicated.Value.Count;
                }
            }
            else if (this.DuplicatedOption == DuplicatedItemOptions.MoveToTrash)
            {
                foreach (var duplicated in foldersToMailsInformation)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    worker.ReportProgress(done * 100 / totalCount,
                        string.Format(Resources.Deduplicator_base.RemovingDuplicatedItemsFrom, duplicated.Key.DisplayName));
                    try
                    {
                        // Trashing runs a command built by BaseMoveToTrashCommandFactory and
                        // passes the read-marking setting from Program.Settings. The filter below
                        // unwraps a TargetInvocationException to its inner exception, so an
                        // OperationException thrown through a reflective call is ignored as in the
                        // other branches. Any other exception propagates.
                        BaseMoveToTrashCommandFactory.Create(duplicated.Value, false, false, Program.Settings.MarkMessagesReadMovedToTrash, Program.LongOperationService, null, false, null).Execute();
                    }
                    catch (Exception err) when ((err is System.Reflection.TargetInvocationException tie
                                                    ? tie.InnerException ?? tie
                                                    : err) is OperationException)
                    {
                    }

                    done += duplicated.Value.Count;
                }
            }
        }

        /// <summary>
        /// Key for one attachment, equal by file name and size, as HashSet and the set comparer
        /// used in grouping require.
        /// </summary>
        private class AttachmentNameAndSize
        {
            public long Size { get; init; }

            public string FileName { get; init; } = string.Empty;

            public override bool Equals(object? other)
            {
                return other is AttachmentNameAndSize otherAttachment &&
                       this.FileName == otherAttachment.FileName && this.Size == otherAttachment.Size;
            }

            public override int GetHashCode()
            {
                // Combines both fields, so equal instances hash alike. It computes (91 + name
                // hash) × 7 + size hash.
                return (((13 * 7) + this.FileName.GetHashCode())*7) + Size.GetHashCode();
            }
        }

        public override IEnumerable<DuplicatedItemGroup<MailItem>> GetDuplicatedMailItems()
        {
            // Returns the field itself rather than a copy.
            return this.duplicatedMailItems;
        }
    }
}
