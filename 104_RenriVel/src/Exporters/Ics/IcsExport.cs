/*
 * Exports schedule items to iCalendar text files written as UTF-8 with no byte-order mark. An
 * instance is built either from an explicit item list, which always uses the SeparatedItems mode,
 * or from a set of folders plus a chosen mode. ImportDataWorker runs on a BackgroundWorker and
 * calls CalculateTotalCount first, because every later progress percentage divides by totalCount.
 * It then writes one file per item into per-folder directories through ExportFolder, merges all
 * folder items into one file, or merges the listed items into one file. The totalCount and
 * alreadyDone fields are shared with ExportFolder, and cancellation is reported through e.Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.Schedule;
using RenriVel.Utils;
using RenriVel.VObject;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Exporters.Ics
{
    /// <summary>
    /// TItem decides which item type is read from the folders with GetItems.
    /// </summary>
    public class IcsExport<TItem> : IExporterJob
         where TItem : IScheduleObject
    {
        /// <summary>
        /// This constructor always uses SeparatedItems mode. folderType keeps its default value and
        /// sourceFolders stays the empty array, so only scheduleItems is used afterwards.
        /// </summary>
        public IcsExport(ICollection<IScheduleObject> scheduleItems, string destination, bool setMethodPublish = false)
        {
            exportType = ItemExportType.SeparatedItems;
            this.setMethodPublish = setMethodPublish;
            this.scheduleItems = scheduleItems;
            this.destination = destination;
        }

        /// <summary>
        /// Only EventItem and TaskItem are accepted, and each maps to the FolderType flag used to
        /// pick matching folders. Any other TItem throws before a field is set. setMethodPublish
        /// stays false on this path.
        /// </summary>
        public IcsExport(ICollection<Folder> checkedfolders,
            ItemExportType exportType, string destination
            )
        {
            if (typeof(TItem) == typeof(EventItem))
            {
                folderType = FolderType.Event;
            }
            else if (typeof(TItem) == typeof(TaskItem))
            {
                folderType = FolderType.Task;
            }
            else
                throw new NotSupportedException();
            this.exportType = exportType;
            this.destination = destination;

            sourceFolders = checkedfolders;
        }


        /// <summary>
        /// In folder modes each matching folder gets a filtered view that admits the Single and
        /// Recurring types. The view's count is added inside a Synchronize callback, and a
        /// CountdownEvent waits until every folder has signalled. For example, matching folders
        /// with 3 and 5 such items plus one non-matching folder start the countdown at 3 and return
        /// 8.
        /// </summary>
        private long CalculateTotalCount(BackgroundWorker worker, DoWorkEventArgs workEventArgs, CancellationToken cancellationToken)
        {
            // для одного элемента возвращаем его число
            if (exportType == ItemExportType.SeparatedItems)
                return scheduleItems.Count;

            long ret = 0;
            using (var completedEvent = new CountdownEvent(sourceFolders.Count))
            {
                //всего элементов в папках
                foreach (var sourceFolder in sourceFolders)
                {
                    if ((sourceFolder.Type & folderType) != 0)
                    {
                        QueryCondition typeCondition = new RecurringItemTypeQuery(RecurringItemType.Single, RecurringItemType.Recurring);

                        var folder = sourceFolder.CreateFilteredFolder(typeCondition, false);
                        sourceFolder.GetItems<TItem>().Synchronize((e) =>
                        {
                            // Callbacks can run on other threads, so the sum uses Interlocked.Add.
                            // The empty catch absorbs the exceptions CountdownEvent throws when it
                            // is signalled past zero or after it has been disposed. The second
                            // case happens if a callback arrives after a cancelled wait has left
                            // the using block.
                            Interlocked.Add(ref ret, folder.GetItems<TItem>().Count);
                            try
                            {
                                completedEvent.Signal();
                            }
                            catch
                            {
                            }
                        });
                    }
                    else
                    {
                        // Non-matching folders signal at once, so the wait does not hang on them.
                        completedEvent.Signal();
                    }
                }

                // If the token is cancelled, this throws OperationCanceledException, which
                // ImportDataWorker turns into e.Cancel.
                completedEvent.Wait(cancellationToken);
                return ret;
            }
        }

        private readonly string destination;
        /// <summary>
        /// totalCount is the denominator for all progress percentages. alreadyDone is never reset,
        /// so a second run on the same instance continues from the earlier count.
        /// </summary>
        private long totalCount = 0;
        private long alreadyDone = 0;

        private readonly bool setMethodPublish;
        private readonly ItemExportType exportType;
        private readonly FolderType folderType;

        //если singleitem - teperr хранит тут все элементы для сохранения
        private readonly ICollection<Folder> sourceFolders = Array.Empty<Folder>();
        /// <summary>
        /// Both collections default to empty arrays, so the one the chosen constructor leaves unset
        /// is never null.
        /// </summary>
        private readonly ICollection<IScheduleObject> scheduleItems = Array.Empty<IScheduleObject>();

        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
        {
            try
            {
                totalCount = CalculateTotalCount(worker, e, cancellationToken);

                // With nothing to export, a 0-of-0 completion is reported and the method returns.
                // This also keeps the divisions by totalCount below from seeing zero.
                if (totalCount == 0)
                {
                    var message = string.Format(Resources.Exporters.Eml.ExportCompleted01, 0, 0);
                    worker.ReportProgress(100, message);
                    return;
                }
                switch (exportType)
                {
                    // A directory is created for each matching folder under destination. The loop
                    // stops at the first folder that ExportFolder reports as cancelled.
                    case ItemExportType.SeparatedFiles:
                        {
                            Directory.CreateDirectory(destination);

                            foreach (var folder in sourceFolders)
                            {
                                if ((folder.Type & folderType) != 0)
                                {
                                    var directory = ExportUtils.CreateDirectoryForFolder(folder, destination);

                                    // ExportFolder returns false only when cancellation is
                                    // pending.
                                    e.Cancel = !ExportFolder(worker, folder, directory);

                                    if (e.Cancel)
                                    {
                                        var message = string.Format(Resources.Exporters.Eml.CancelledCompleted01, alreadyDone, totalCount);
                                        // For example, 30 done out of 120 gives 25. Math.Min keeps
                                        // the value at most 100 when more items are processed than
                                        // were counted.
                                        int percents = (int)Math.Min(alreadyDone * 100 / totalCount, 100);
                                        worker.ReportProgress(percents, message);
                                        break;
                                    }
                                }
                            }

                            break;
                        }
                    // All matching items from all folders are merged into one Calendar. Progress
                    // uses a 20 to 80 band: 20 at the start, 20 plus up to 60 while merging, 80
                    // before writing and 100 at the end.
                    case ItemExportType.SingleFile:
                        {
                            try
                            {

                                worker.ReportProgress(20, string.Format(Resources.Exporters.Ics_base.ExportingItemProgress, alreadyDone, totalCount));

                                var lastReported = DateTime.UtcNow;

                                Calendar calendar = new Calendar();
                                if (setMethodPublish)
                                {
                                    calendar.Method = VObject.CalendarProperties.Method.Publish;
                                }

                                foreach (var folder in sourceFolders)
                                {
                                    if (worker.CancellationPending)
                                        break;

                                    if ((folder.Type & folderType) != 0)
                                    {
                                        // This item list is unfiltered, so occurrences are merged
                                        // too. They do not raise alreadyDone, which matches a
                                        // count that covers only Single and Recurring items.
                                        foreach (var scheduleItem in folder.GetItems<TItem>())
                                        {
                                            if (worker.CancellationPending)
                                                break;
                                            ScheduleUtils.MergeCalendars(calendar, scheduleItem.Calendar);
                                            if (scheduleItem.Type != RecurringItemType.Occurrence)
                                                alreadyDone++;

                                            // Progress reports are throttled to at most about one
                                            // every 500 milliseconds. For example, 45 of 90 done
                                            // reports 20 + 30 = 50.
                                            if ((DateTime.UtcNow - lastReported).TotalMilliseconds > 500)
                                            {
                                                worker.ReportProgress((int)Math.Min((alreadyDone * 60) / totalCount, 60) + 20, string.Format(Resources.Exporters.Ics_base.ExportingItemProgress, alreadyDone, totalCount));
                                                lastReported = DateTime.UtcNow;
                                            }
                                        }
                                    }
                                }

                                // On cancellation the file is never opened, so an existing file at
                                // destination is left untouched.
                                if (worker.CancellationPending)
                                    e.Cancel = true;
                                else
                                {
                                    worker.ReportProgress(80, string.Format(Resources.Exporters.Ics_base.WritingCalendarFile, destination));

                                    // FileMode.Create truncates any existing file. The
                                    // UTF8Encoding(false) argument omits the byte-order mark.
                                    using (var writer = new StreamWriter(File.Open(destination, FileMode.Create, FileAccess.Write), new UTF8Encoding(false)))
                                    {
                                        calendar.Write(writer);
                                    }
                                }
                            }
                            catch (SystemException exp)
                            {
                                // IO failures are shown to the user without setting e.Cancel, so
                                // the completion message below is still reported.
                                MessageBox.Show(String.Format(Resources.Exporters.Ics_base.ErrorWhenSavingCalendar, destination, exp.Message),
                                    Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            break;
                        }
                    // Overridden items and occurrences are replaced by their parent, so a series
                    // is merged once as a whole. The dictionary serves as a set of parents already
                    // merged. alreadyDone still rises for every input item, including duplicates.
                    // For example, a master plus two of its occurrences merges one calendar and
                    // reports 3 of 3.
                    case ItemExportType.SeparatedItems:
                        {
                            try
                            {
                                worker.ReportProgress(20, string.Format(Resources.Exporters.Ics_base.ExportingItemProgress, alreadyDone, totalCount));
                                var lastReported = DateTime.UtcNow;

                                Calendar calendar = new Calendar();
                                if (setMethodPublish)
                                {
                                    calendar.Method = VObject.CalendarProperties.Method.Publish;
                                }

                                Dictionary<IScheduleObject, object?> checkDuplicate = new Dictionary<IScheduleObject, object?>();
                                foreach (IScheduleObject scheduleItem in scheduleItems)
                                {
                                    if (worker.CancellationPending)
                                        break;

                                    IScheduleObject objectToaadd = scheduleItem;
                                    if (scheduleItem.Type == RecurringItemType.Overridden || scheduleItem.Type == RecurringItemType.Occurrence)
                                    {
                                        objectToaadd = (IScheduleObject)scheduleItem.ParentItem;
                                    }
                                    if (!checkDuplicate.ContainsKey(objectToaadd))
                                    {
                                        checkDuplicate.Add(objectToaadd, null);
                                        // Unlike the SingleFile mode, this path builds each
                                        // calendar with GetCalendar rather than reading the
                                        // Calendar property.
                                        ScheduleUtils.MergeCalendars(calendar, objectToaadd.GetCalendar(CalendarScope.Graph, ScheduleConvertOptions.None));
                                    }

                                    alreadyDone++;
                                    if ((DateTime.UtcNow - lastReported).TotalMilliseconds > 500)
                                    {
                                        worker.ReportProgress((int)Math.Min((alreadyDone * 60) / totalCount, 60) + 20, string.Format(Resources.Exporters.Ics_base.ExportingItemProgress, alreadyDone, totalCount));
                                        lastReported = DateTime.UtcNow;
                                    }
                                }

                                if (worker.CancellationPending)
                                    e.Cancel = true;
                                else
                                {
                                    worker.ReportProgress(80, string.Format(Resources.Exporters.Ics_base.WritingCalendarFile, destination));

                                    using (var writer = new StreamWriter(File.Open(destination, FileMode.Create, FileAccess.Write), new UTF8Encoding(false)))
                                    {
                                        calendar.Write(writer);
                                    }
                                }
                            }
                            catch (SystemException exp)
                            {
                                // The error handling matches SingleFile: a message is shown and
                                // the run is not marked cancelled.
                                MessageBox.Show(String.Format(Resources.Exporters.Ics_base.ErrorWhenSavingCalendar, destination, exp.Message),
                                    Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                            break;
                        }
                }

                // A cancelled SeparatedFiles run has already reported its own cancellation
                // message, so completion is reported only when nothing was cancelled.
                if (!e.Cancel)
                {
                    var message = string.Format(Resources.Exporters.Eml.ExportCompleted01, alreadyDone, totalCount);
                    worker.ReportProgress(100, message);
                }
            }
            catch (OperationCanceledException)
            {
                // This is reached when the counting wait is cancelled.
                e.Cancel = true;
            }
            catch (Exception exc)
            {
                // Any other failure ends the run as cancelled after the user is told.
                e.Cancel = true;
                MessageBox.Show(String.Format(Resources.Exporters.Eml.AnErrorOccurredDuringTheExport0, exc.Message), Resources.Exporters.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The first pass groups each occurrence under its parent and registers every recurring
        /// master. The second pass writes one file per non-occurrence item, so a master's file also
        /// carries its collected occurrences. The method returns false as soon as cancellation is
        /// seen and true after the folder is finished.
        /// </summary>
        private bool ExportFolder(BackgroundWorker worker, Folder folder, string directory)
        {
            //для унаследованных элементов не делаем ".ics"-файлы - вначале все их запишем по мастеру

            var parentsOccurences = new Dictionary<IScheduleObject, List<IScheduleObject>>();

            // Starting at MinValue forces a progress report on the first item.
            var lastReported = DateTime.MinValue;

            // This is the overall fraction already completed when the folder starts. For example,
            // 40 of 100 gives 0.4.
            float progress = Math.Min((float)alreadyDone / totalCount, 1.0f);
            long doneItems = 0;

            foreach (var scheduleItem in folder.GetItems<TItem>())
            {
                if (worker.CancellationPending)
                {
                    return false;
                }

                if (scheduleItem.Type == RecurringItemType.Occurrence)
                {
                    var parentItem = (IScheduleObject)scheduleItem.ParentItem;
                    if (parentsOccurences.ContainsKey(parentItem))
                    {
                        parentsOccurences[parentItem].Add(scheduleItem);
                    }
                    else
                    {
                        // An occurrence may come before its master, so the list can be created
                        // here. The ContainsKey check below then keeps the master from replacing
                        // it.
                        parentsOccurences.Add(parentItem, new List<IScheduleObject>(new IScheduleObject[] { scheduleItem }));
                    }
                }
                else if (scheduleItem.Type == RecurringItemType.Recurring)
                {
                    if (!parentsOccurences.ContainsKey(scheduleItem))
                    {
                        // A master with no separate occurrences still gets an entry, so it is
                        // written through the merge path as well.
                        parentsOccurences.Add(scheduleItem, []);
                    }
                    doneItems++;
                }
                else if (scheduleItem.Type == RecurringItemType.Single)
                {
                    doneItems++;
                }

                if ((DateTime.UtcNow - lastReported).TotalMilliseconds >= 500)
                {
                    // The preparation pass is weighted at 0.2 of each item's share. For example,
                    // with progress 0.4, 10 items prepared and a total of 100, this reports 100 ×
                    // (0.4 + 0.02) = 42.
                    worker.ReportProgress(Math.Min(100, (int)(100.0 * (progress + 0.2 * doneItems / totalCount))), string.Format(Resources.Exporters.Ics_base.PreparingFolder, alreadyDone + doneItems, totalCount, folder.DisplayName));
                    lastReported = DateTime.UtcNow;
                }
            }
            // The 0.2 preparation weight and the 0.8 writing weight add up to one full share per
            // item. The next folder then starts again from alreadyDone divided by totalCount.
            progress += (float)0.2 * doneItems / totalCount;
            doneItems = 0;

            // doneItems has just been reset to zero, so the message shows alreadyDone alone.
            worker.ReportProgress(Math.Min(100, (int)(100.0 * progress)), string.Format(Resources.Exporters.Ics_base.ExportingFolder, alreadyDone + doneItems, totalCount, folder.DisplayName));
            lastReported = DateTime.UtcNow;

            foreach (var scheduleItem in folder.GetItems<TItem>())
            {
                if (worker.CancellationPending)
                {
                    return false;
                }


                if (scheduleItem.Type != RecurringItemType.Occurrence)
                {
                    var filename = CommonOperations.GenerateFilename(scheduleItem);

                    // A unique path keeps items that produce the same file name from overwriting
                    // each other in the directory.
                    var fullPath = PathUtils.GenerateUnique(directory, filename);

                    try
                    {
                        using (var writer = new StreamWriter(File.Open(fullPath, FileMode.Create, FileAccess.Write), new UTF8Encoding(false)))
                        {
                            Calendar calendar;
                            List<IScheduleObject>? occurrences;
                            // A master gets a fresh Calendar made from its own calendar merged
                            // with every occurrence gathered in the first pass. Other items use
                            // their calendar as it is.
                            if (parentsOccurences.TryGetValue(scheduleItem, out occurrences))
                            {
                                calendar = new Calendar();

                                ScheduleUtils.MergeCalendars(calendar, scheduleItem.Calendar);
                                foreach (var occurence in occurrences)
                                {
                                    ScheduleUtils.MergeCalendars(calendar, occurence.Calendar);
                                }
                            }
                            else
                                calendar = scheduleItem.Calendar;

                            if (setMethodPublish)
                            {
                                calendar.Method = VObject.CalendarProperties.Method.Publish;
                            }

                            calendar.Write(writer);
                        }
                    }
                    catch (SystemException exp)
                    {
                        // A failed write is reported for that item only. The loop goes on, and the
                        // item still counts as done.
                        MessageBox.Show(String.Format(Resources.UI.Schedule_base.ErrorOccurredWhenSavingItem, fullPath, exp.Message),
                            Resources.UI.Schedule_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    doneItems++;
                    alreadyDone++;

                    if ((DateTime.UtcNow - lastReported).TotalMilliseconds >= 500)
                    {
                        worker.ReportProgress(Math.Min(100, (int)(100.0 * (progress + 0.8 * doneItems / totalCount))), string.Format(Resources.Exporters.Ics_base.ExportingFolder, alreadyDone, totalCount, folder.DisplayName));
                        lastReported = DateTime.UtcNow;
                    }
                }
            }

            var message = string.Format(Resources.Exporters.Eml.ExportingFolder0Completed12, folder.DisplayPath, alreadyDone, totalCount);
            // alreadyDone can go past totalCount, because items other than Single and Recurring
            // are written and counted here. The percentage is therefore capped at 100.
            int percents = (int)Math.Min(alreadyDone * 100 / totalCount, 100);
            worker.ReportProgress(percents, message);

            return true;
        }

        /// <summary>
        /// The display title depends on the mode: SeparatedFiles shows the folder title and every
        /// other mode the file title.
        /// </summary>
        public string Name
        {
            get
            {
                if (exportType == ItemExportType.SeparatedFiles)
                    return Resources.Exporters.Eml.ExportingToFolder;

                return Resources.Exporters.Exporters_base.ExportingToFile;
            }
        }
    }
}
