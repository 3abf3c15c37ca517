/*
 * Imports tasks from the XML records of an Outlook for Mac archive into the task import queue.
 * GetItemsCount sums the elementCount attribute of the first tasks element in each record entry.
 * Import walks the same entries, hands the reader to ReadTask at every task element and queues the
 * composed task. ReadTask starts from a composer filled with fixed defaults and overwrites fields
 * as OPF elements appear, pulling attachments from the cached archive. Read errors are traced and
 * skipped per entry, and per task inside ReadTask.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Linq;
using System.Threading;

using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Logging;
using RenriVel.Schedule.Task;

namespace RenriVel.Import.OutlookMac
{
    public class OlmTaskImporter : Importer
    {
        private OlmCachedEntry cachedEntry;

        /// <summary>
        /// Create new task item importer
        /// </summary>
        /// <param name="cachedEntry"></param>
        public OlmTaskImporter(OlmCachedEntry cachedEntry)
        {
            this.cachedEntry = cachedEntry;
        }

        /// <summary>
        /// Get task items count
        /// </summary>
        /// <returns>Items count</returns>
        public long GetItemsCount()
        {
            long count = 0;
            foreach (var entry in GetItemEntries())
            {
                try
                {
                    using (var stream = entry.Open())
                    {
                        var reader = XmlReader.Create(stream);

                        while (reader.Read())
                        {
                            // Only the first tasks element in each entry is read before the loop
                            // stops.
                            if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("tasks", StringComparison.InvariantCultureIgnoreCase))
                            {
                                long i;

                                // Get task item count
                                long.TryParse(reader.GetAttribute("elementCount"), out i);

                                // TryParse leaves i at 0 for a missing or non-numeric attribute,
                                // so such an entry adds nothing to the total. For counts of 2 and
                                // 4 in two entries, the result is 6.
                                count += i;

                                break;
                            }
                        }
                    }
                }
                // Ignore read error
                catch (Exception exc)
                {
                    // An unreadable entry is traced and contributes nothing, and counting
                    // continues with the next entry.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading items count " + entry.FullName + Environment.NewLine + exc.ToString(), "OUTLOOK_MAC");
                }
            }

            return count;
        }

        /// <summary>
        /// Import task items into the task import queue
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="importTarget">Import target</param>
        /// <param name="progress">Progress callback</param>
        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            long count = 0;

            using (var queue = importTarget.GetImportQueue(FolderType.Task))
            {
                // A null task queue logs one warning and ends the import before any entry is
                // opened.
                if (queue == null)
                {
                    progress.LogWarning(String.Empty, Resources.Olm.ErrorFailedToGetTaskImportQueue);
                    
                    return;
                }
                foreach (var entry in GetItemEntries())
                {
                    try
                    {
                        using (var stream = entry.Open())
                        {
                            var reader = XmlReader.Create(stream);

                            while (reader.Read())
                            {
                                // ReadTask advances the shared reader to the closing task tag, so
                                // each task element is handled once.
                                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("task", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Read taks item
                                    var task = new RenriVel.Storage.Application.Task.TaskItem(ReadTask(reader));
                                    
                                    // Write taks item
                                    queue.Add(task, 100);
                                    count++;
                                }
                            }
                        }
                    }
                    // Ignore read error
                    catch (Exception exc)
                    {
                        // An exception ends only the current entry; tasks already queued from it
                        // before the failure remain.
                        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading tasks " + entry.FullName + Environment.NewLine + exc.ToString(), "OUTLOOK_MAC");
                    }
                }
            }
        }

        /// <summary>
        /// Read task from task reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>Task</returns>
        private TaskComposer ReadTask(XmlReader reader)
        {
            // Init new task item
            var task = new TaskComposer(null, null, DateTime.MinValue, DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Unspecified), DateTime.MinValue.ToUniversalTime(), TimeZoneConvert.Floating, DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Unspecified), DateTime.MinValue.ToUniversalTime(), TimeZoneConvert.Floating, DateTime.MaxValue, 0, ScheduleStatus.NoStatus, String.Empty, String.Empty, String.Empty, null, null, null, String.Empty, null, new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque, new TimeSpan(-1L), default(DateTime), DateTime.MinValue, DateTime.MinValue, TimeZoneConvert.Floating, null, default(DateTime));

            // The defaults from the constructor above stay in place for any element the XML lacks;
            // for example, the status stays NoStatus unless a completed time is found. Because
            // errors are caught here, a task that fails partway is still returned and queued.
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (String.Equals(reader.Name, "OPFTaskCopyDueDateTime", StringComparison.OrdinalIgnoreCase))
                        {
                            task.End = OlmUtils.ReadDateTime(reader);
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyStartDateTime", StringComparison.OrdinalIgnoreCase))
                        {
                            task.Start = OlmUtils.ReadDateTime(reader);
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyCompletedDateTime", StringComparison.OrdinalIgnoreCase))
                        {
                            // A completed time on its own marks the task as done: percent complete
                            // becomes 100 and the status becomes Completed.
                            task.Completed = OlmUtils.ReadDateTime(reader);
                            task.PercentComplete = 100;
                            task.Status = ScheduleStatus.Completed;
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyName", StringComparison.OrdinalIgnoreCase))
                        {
                            task.Summary = OlmUtils.ReadString(reader) ?? String.Empty;
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyNote", StringComparison.OrdinalIgnoreCase))
                        {
                            task.Description = OlmUtils.ReadString(reader) ?? String.Empty;
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyNotePlain", StringComparison.OrdinalIgnoreCase))
                        {
                            // The plain-text note is used only when no description has been set
                            // yet. If it comes before OPFTaskCopyNote, the later note element
                            // replaces it.
                            if (String.IsNullOrEmpty(task.Description))
                            {
                                task.Description = OlmUtils.ReadString(reader) ?? String.Empty;
                            }
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyReminderTime", StringComparison.OrdinalIgnoreCase))
                        {
                            // Set as UTC
                            task.NextReminder = DateTime.SpecifyKind(OlmUtils.ReadDateTime(reader), DateTimeKind.Utc);
                        }
                        else if (String.Equals(reader.Name, "OPFTaskGetPriority", StringComparison.OrdinalIgnoreCase))
                        {
                            // Priority is not imported
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyAttachmentList", StringComparison.OrdinalIgnoreCase))
                        {
                            // Add new attachments
                            foreach (var attachment in OlmUtils.ReadAttachments(cachedEntry.Archive, reader, "taskAttachment"))
                            {
                                // OlmUtils reads the attachments from taskAttachment elements and
                                // resolves them against the cached archive, and they are added in
                                // order.
                                task.Attachments.Add(attachment);
                            }

                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyRecurrence", StringComparison.OrdinalIgnoreCase))
                        {
                            // The recurrence is filled in place on the composer's existing
                            // Recurrence object rather than assigned.
                            OlmUtils.ReadRecurrence(task.Recurrence, reader);
                        }
                        else if (String.Equals(reader.Name, "OPFTaskCopyCategoryList", StringComparison.OrdinalIgnoreCase))
                        {
                            // Add categories
                            task.CategoryNames.UnionWith(OlmUtils.ReadCategories(reader));
                        }
                    }

                    // Break if readching end of element
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("task", StringComparison.OrdinalIgnoreCase))
                    {
                        // This stops at the closing task tag so the caller's loop resumes after
                        // this task.
                        break;
                    }
                }
            }
            // Ingore read error
            catch (Exception exc)
            {
                // The error is traced without the entry name, and the partly filled task is still
                // returned.
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading task item " + exc.ToString(), "OUTLOOK_MAC");
            }

            return task;
        }

        /// <summary>
        /// Get OPF task items
        /// </summary>
        /// <returns>List of task elements</returns>
        private IEnumerable<ZipArchiveEntry> GetItemEntries()
        {
            // Only top-level records that have an entry are used; no subfolder is searched.
            return cachedEntry.Records.Where(r => r.Entry != null).Select(r => r.Entry);
        }
    }
}
