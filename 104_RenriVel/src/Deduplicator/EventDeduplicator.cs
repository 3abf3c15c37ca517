/*
 * Finds calendar events that look like copies of each other, then moves or deletes the extra
 * copies. DeduplicatePrepareWorkerInternal narrows all events of the given folders by start time,
 * then end time, then summary. It picks one event per matching group to keep and records the group
 * in duplicatedEventItems. DuplicatesMoveWorker reads that list, so it must run after preparation
 * has filled it, and GetDuplicatedEventItems exposes the same list to callers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Deduplicator
{
    public class EventDeduplicator : Deduplicator
    {
        /// <summary>
        /// One entry per set of matching events. Each entry lists its keeper first, marked Keep,
        /// followed by the other copies marked Delete.
        /// </summary>
        private List<DuplicatedItemGroup<EventItem>> duplicatedEventItems = new List<DuplicatedItemGroup<EventItem>>();

        public EventDeduplicator(IEnumerable<Folder> folders) : base(folders)
        {
        }

        protected override void DeduplicatePrepareWorkerInternal(IEnumerable<Folder> folders,
            DoWorkEventArgs e)
        {
            var allData = new List<EventItem>();
            // Progress is reported against the first folder in the sequence, whatever its type.
            Folder? currentFolder = null;

            foreach (var folder in folders)
            {
                if (currentFolder == null)
                {
                    currentFolder = folder;
                }

                // Type is a set of flags, so a folder holding events alongside other kinds still
                // contributes its events.
                if ((folder.Type & FolderType.Event) != 0)
                {
                    allData.AddRange(folder.EventItems);
                }
            }

            // Grouping runs in stages so each later stage only looks at groups that already have
            // more than one member. A start time seen once can never be a duplicate, so it is
            // dropped before the End grouping.
            var byDates = allData.GroupBy(item => item.Start);

            ReportProgressForFolder(currentFolder!, 40);

            var byDates2 = new List<IGrouping<DateTime, EventItem>>();
            foreach (var pair in byDates)
            {
                if (pair.Count() > 1)
                {
                    byDates2.AddRange(pair.GroupBy(item => item.End));
                }
            }

            ReportProgressForFolder(currentFolder!, 60);

            var mailsWithDuplicates = new List<IGrouping<string, EventItem>>();
            foreach (var pair in byDates2)
            {
                if (pair.Count() > 1)
                {
                    // Events end up in the same final group only when Start, End and Summary all
                    // match.
                    mailsWithDuplicates.AddRange(pair.GroupBy(item => item.Summary));
                }
            }

            ReportProgressForFolder(currentFolder!, 80);

            var count = 0;
            foreach (var duplicateItem in mailsWithDuplicates)
            {
                if (duplicateItem.Count() > 1)
                {
                    var list = duplicateItem.ToList();
                    // The first copy that is not Cancelled is kept. If every copy is cancelled,
                    // the first one with a non-empty Location is kept, and failing both, the first
                    // in the group. For example, copies A (cancelled), B and C keep B, mark A and
                    // C for deletion, and add 2 to the count.
                    var keep = list.Where(item => item.Status != RenriVel.Schedule.ScheduleStatus.Cancelled).ToList();

                    if (keep.Count == 0)
                    {
                        keep = list.Where(item => item.Location != string.Empty).ToList();
                    }

                    EventItem mailToKeep;
                    if (keep.Count > 0)
                    {
                        mailToKeep = keep[0];
                    }
                    else
                    {
                        mailToKeep = list[0];
                    }

                    // Once the keeper is removed, only the copies to delete are left, so
                    // list.Count is the number of duplicates this group adds.
                    list.Remove(mailToKeep);
                    count += list.Count;
                    var duplicatedItems = new List<DuplicatedItem<EventItem>>();
                    duplicatedItems.Add(new DuplicatedItem<EventItem>(mailToKeep, DuplicatedItemAction.Keep));
                    foreach (var item in list)
                    {
                        duplicatedItems.Add(new DuplicatedItem<EventItem>(item, DuplicatedItemAction.Delete));
                    }

                    duplicatedEventItems.Add(new DuplicatedItemGroup<EventItem>(mailToKeep, duplicatedItems));
                }
            }

            ReportProgressForFolder(currentFolder!, 100);
            this.DuplicatedItemsCount += count;
        }

        public override void DuplicatesMoveWorker(IWin32Window owner, BackgroundWorker worker,
            DoWorkEventArgs e, CancellationToken cancellationToken)
        {
            // Buckets every entry not marked Keep by the folder it lives in, so each folder gets
            // one batched move or remove call.
            Dictionary<Folder, List<EventItem>> foldersToMailsInformation = new Dictionary<Folder, List<EventItem>>();

            foreach (var duplicated in duplicatedEventItems)
            {
                foreach (var duplicatedItems in duplicated.DuplicatedItemsGeneric)
                {
                    if (duplicatedItems.Action != DuplicatedItemAction.Keep)
                    {
                        if (foldersToMailsInformation.TryGetValue(duplicatedItems.ItemGeneric.Folder,
                            out List<EventItem>? existingMails))
                        {
                            existingMails.Add(duplicatedItems.ItemGeneric);
                        }
                        else
                        {
                            foldersToMailsInformation.Add(duplicatedItems.ItemGeneric.Folder,
                                new List<EventItem> { duplicatedItems.ItemGeneric });
                        }
                    }
                }
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // totalCount is only used as a divisor inside the loops below. Those loops do not run
            // when nothing was collected, so a zero total is never divided by.
            int totalCount = 0;
            foreach (var duplicated in foldersToMailsInformation)
            {
                totalCount += duplicated.Value.Count;
            }

            int done = 0;
            // Items are moved only when a custom folder is set. With MoveToCustomFolder but no
            // folder, or with any option other than the two handled here, nothing is moved or
            // removed.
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
                    // An OperationException from one folder's batch is ignored. The loop goes on
                    // to the next folder and still counts that batch as done.
                    try
                    {
                        duplicated.Key.EventItems.MoveRange(duplicated.Value, folder, cancellationToken, null);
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
                        duplicated.Key.EventItems.RemoveRangeWithoutScheduling(duplicated.Value, cancellationToken);
                    }
                    catch (OperationException)
                    {
                    }

                    done += duplicated.Value.Count;
                }
            }
        }

        public override IEnumerable<DuplicatedItemGroup<EventItem>> GetDuplicatedEventItems()
        {
            // Returns the field itself rather than a copy.
            return this.duplicatedEventItems;
        }
    }
}
