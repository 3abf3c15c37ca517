/*
 * Finds duplicate task items across the task folders it is given, then moves or deletes the
 * extras. Preparation narrows candidates in three grouping stages: start time, then end time, then
 * summary. Each stage discards groups of one. Every surviving group gets one kept item and the
 * rest are marked for deletion. These groups accumulate in duplicatedTaskItems and increase
 * DuplicatedItemsCount. The move worker later reads those groups, buckets the deletions by folder
 * and applies the chosen option per folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Deduplicator
{
    public class TaskDeduplicator : Deduplicator
    {
        /// <summary>
        /// Filled by preparation and never cleared here, so repeated preparation adds further
        /// groups to the existing ones.
        /// </summary>
        private List<DuplicatedItemGroup<TaskItem>> duplicatedTaskItems = new List<DuplicatedItemGroup<TaskItem>>();
        public TaskDeduplicator(IEnumerable<Storage.Application.Folder> folders) : base(folders) { }

        protected override void DeduplicatePrepareWorkerInternal(IEnumerable<Storage.Application.Folder> folders, DoWorkEventArgs e)
        {
            List<TaskItem> taskItems = new List<TaskItem>();
            // The first folder enumerated, whatever its type, serves only as the subject of
            // progress reports; it stays null when no folders are given.
            Storage.Application.Folder? inboxFolder = null;
            foreach (var folder in folders)
            {
                if (inboxFolder is null)
                {
                    inboxFolder = folder;
                }

                if ((folder.Type & FolderType.Task) != 0)
                {
                    taskItems.AddRange(folder.TaskItems);
                }
            }

            var startGroups = taskItems.GroupBy((item) =>
            {
                return item.Start;
            });

            ReportProgressForFolder(inboxFolder, 40);

            // Group by end
            var endGroups = new List<IGrouping<DateTime, TaskItem>>();
            foreach (var startGroup in startGroups)
            {
                // Dropping singletons at each stage means only items matching on start, end and
                // summary end up together. For example, tasks A, B and C share a start, but only A
                // and B share an end, so C drops out.
                if (startGroup.Count() > 1)
                {
                    endGroups.AddRange(startGroup.GroupBy((item) =>
                    {
                        return item.End;
                    }));
                }
            }

            ReportProgressForFolder(inboxFolder, 60);

            // Group by summary
            var summaryGroups = new List<IGrouping<string, TaskItem>>();
            foreach (var endGroup in endGroups)
            {
                if (endGroup.Count() > 1)
                {
                    summaryGroups.AddRange(endGroup.GroupBy((item) =>
                    {
                        return item.Summary;
                    }));
                }
            }

            ReportProgressForFolder(inboxFolder, 80);

            int count = 0;
            foreach (var summaryGroup in summaryGroups)
            {
                if (summaryGroup.Count() > 1)
                {
                    var items = summaryGroup.ToList();

                    // Keep rule: the first item that is not completed wins. If all are completed,
                    // the first with a Location other than the empty string wins. Otherwise the
                    // first item wins. For example, [A completed, B active, C active] keeps B,
                    // deletes A and C, and adds 2 to count.
                    var duplicatesKeeped = items.Where(item => item.Status != Schedule.ScheduleStatus.Completed).ToList();
                    if(duplicatesKeeped.Count == 0)
                        duplicatesKeeped = items.Where(item => item.Location != string.Empty).ToList();

                    TaskItem itemToKeep;
                    if (duplicatesKeeped.Count > 0)
                        itemToKeep = duplicatesKeeped[0];
                    else
                        itemToKeep = items[0];
                    items.Remove(itemToKeep);

                    count += items.Count;

                    var group = new List<DuplicatedItem<TaskItem>>();
                    group.Add(new DuplicatedItem<TaskItem>(itemToKeep, DuplicatedItemAction.Keep));
                    foreach (var item in items)
                    {
                        group.Add(new DuplicatedItem<TaskItem>(item, DuplicatedItemAction.Delete));
                    }
                    duplicatedTaskItems.Add(new DuplicatedItemGroup<TaskItem>(itemToKeep, group));
                }
            }

            ReportProgressForFolder(inboxFolder, 100);

            // Only the items marked for deletion are counted, never the kept one.
            DuplicatedItemsCount += count;
        }

        public override void DuplicatesMoveWorker(System.Windows.Forms.IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e,
            CancellationToken cancellationToken)
        {
            // Deletions are bucketed by each item's own folder, so a group spanning several
            // folders is split across several buckets.
            var dict = new Dictionary<Storage.Application.Folder, List<TaskItem>>();
            foreach(var taskItemGroup in duplicatedTaskItems)
            {
                foreach(var duplicatedItem in taskItemGroup.DuplicatedItemsGeneric)
                {
                    if(duplicatedItem.Action == DuplicatedItemAction.Keep)
                    {
                        continue;
                    }

                    if (dict.TryGetValue(duplicatedItem.ItemGeneric.Folder, out List<TaskItem>? itemsToDelete))
                    {
                        itemsToDelete.Add(duplicatedItem.ItemGeneric);
                    }
                    else
                    {
                        dict.Add(duplicatedItem.ItemGeneric.Folder, new List<TaskItem>()
                        {
                            duplicatedItem.ItemGeneric
                        });
                    }
                }
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Every bucket holds at least one item, so totalCount is zero only when dict is empty.
            // In that case neither loop below runs and the percentage division never divides by
            // zero.
            int totalCount = 0;
            foreach (var item in dict)
            {
                totalCount += item.Value.Count;
            }

            int i = 0;
            
            // When the custom-folder option is chosen but no folder is set, neither branch applies
            // and nothing is moved or deleted.
            if (DuplicatedOption == DuplicatedItemOptions.MoveToCustomFolder &&
                DuplicateItemsCustomFolder is not null)
            {
                foreach (var item in dict)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    var destinationFolder = DuplicateItemsCustomFolder;
                    // The percentage counts items handled before this folder. For example, buckets
                    // of 4 and 6 items report 0 and then 40.
                    worker.ReportProgress((i * 100) / totalCount, string.Format(Deduplicator_base.MovingDuplicatedItemsFromTo, item.Key.DisplayName, destinationFolder.DisplayName));

                    try
                    {
                        // An OperationException from one folder is caught below, and the loop goes
                        // on to the next folder.
                        item.Key.TaskItems.MoveRange((IReadOnlyList<TaskItem>)item.Value, destinationFolder, cancellationToken, null);
                    }
                    catch(OperationException)
                    { }

                    i += item.Value.Count;
                }
            }
            else if (DuplicatedOption == DuplicatedItemOptions.DeletePermanently)
            {
                foreach (var item in dict)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    worker.ReportProgress((i * 100) / totalCount, string.Format(Deduplicator_base.RemovingDuplicatedItemsFrom, item.Key.DisplayName));

                    try
                    {
                        // As in the move branch, an OperationException is caught and processing
                        // continues with the remaining folders.
                        item.Key.TaskItems.RemoveRangeWithoutScheduling((IReadOnlyList<TaskItem>)item.Value, cancellationToken);
                    }
                    catch (OperationException)
                    { }

                    i += item.Value.Count;
                }
            }
        }

        /// <summary>
        /// Returns the live list itself, so later preparation runs change what a caller already
        /// holds.
        /// </summary>
        public override IEnumerable<DuplicatedItemGroup<TaskItem>> GetDuplicatedTaskItems()
        {
            return duplicatedTaskItems;
        }
    }
}
