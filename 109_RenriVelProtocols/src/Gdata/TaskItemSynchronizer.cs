/*
 * Synchronizes the tasks of one Google task list with application TaskItems. Synchronize pages
 * through the list. It runs incrementally from a stored tick timestamp when that is at most 29
 * days old, and otherwise runs a slow full pass. Each page goes to the context along with
 * callbacks that build new items (TasksToItems), update existing ones (UpdateTask), compare ETags
 * and flag deleted or empty tasks. Upload converts each item to an API Task, inserts or updates it
 * and stores the returned id and ETag. Delete removes items one at a time. Both check cancellation
 * before each item and throw CommandAbortedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Google.Apis.Requests;
using Google.Apis.Tasks.v1;
using Google.Apis.Tasks.v1.Data;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using Task = Google.Apis.Tasks.v1.Data.Task;

namespace RenriVel.Protocols.Gdata
{
    class TaskItemSynchronizer : ItemSynchronizer<TaskItem, IScheduleRepositoryItem>
    {
        public TaskItemSynchronizer(GdataAccount account) 
            : base(account)
        {}

        /// <summary>
        /// Every request goes through this client, so it must be set before any synchronizer method
        /// runs.
        /// </summary>
        public TasksService Service { get; set; }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
        }

        protected override void Delete(IItemDeleteContext<TaskItem> deleteContext, Storage.Application.Folder folder, IEnumerable<TaskItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new CommandAbortedException();
                }

                try
                {
                    Service.Tasks.Delete((string)folder.dataObject.UniqueId, (string)item.DataObject.UniqueId).FetchWithCancellation(
                        cancellationToken);
                }
                catch (Google.GoogleApiRequestException exception)
                {
                    // Tasks that are already missing (404) or gone (410) are skipped with
                    // continue, so those items are not committed.
                    if (exception.HttpStatusCode == System.Net.HttpStatusCode.NotFound || 
                        exception.HttpStatusCode == System.Net.HttpStatusCode.Gone)
                    {
                        continue;
                    }
                    throw;
                }

                deleteContext.Commit(item);
            }
        }

        protected override void Upload(IItemUploadContext<TaskItem> uploadContext, Storage.Application.Folder folder, IEnumerable<TaskItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                // Fake-flagged items are skipped before the cancellation check and are never sent
                // or committed.
                if ((item.Flags & global::RenriVel.Storage.Schedule.ScheduleObjectFlags.Fake) != 0)
                {
                    continue;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    throw new CommandAbortedException();
                }

                Task task;
                Task arg = ConvertTask(item);
                // With logging enabled, the serialized request body is written to the trace before
                // sending.
                if (account.Configuration.EnableLog)
                {
                    Trace.WriteLine("Task: " + Service.SerializeObject(arg));
                }

                // An item with a UniqueId is fully replaced through Update in the folder's list;
                // an item without one is inserted as new.
                if (item.DataObject.UniqueId != null)
                {
                    task = Service.Tasks.Update(arg, (string) folder.dataObject.UniqueId, (string) item.DataObject.UniqueId).FetchWithCancellation(
                       cancellationToken);
                }
                else
                {
                    task = Service.Tasks.Insert(arg, (string) folder.dataObject.UniqueId).FetchWithCancellation(
                        cancellationToken);
                }

                // The server id and ETag are stored on the item before Commit, so the next upload
                // updates it instead of inserting it again.
                item.DataObject.UniqueId = task.Id;
                item.DataObject.VersionId = task.ETag;

                uploadContext.Commit(item);
            }
        }

        Task ConvertTask(TaskItem task)
        {
            // Completed status maps to "completed" and any other status to "needsAction"; an empty
            // description is sent as null notes. Due is left out for recurring items and for an
            // EndUtc of MinValue. Otherwise End is formatted with a literal Z whatever its kind,
            // while Completed uses K, which writes the offset of its kind. A Completed of MaxValue
            // means not completed and is sent as null.
            return new Task
            {
                Status = task.Status == RenriVel.Schedule.ScheduleStatus.Completed ? "completed" : "needsAction",
                Title = task.Summary,
                Notes = String.IsNullOrEmpty(task.Description) ? null : task.Description,
                Due = task.EndUtc == DateTime.MinValue || task.Type == RecurringItemType.Recurring ? null : task.End.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ", (IFormatProvider) CultureInfo.InvariantCulture),
                Completed = task.Completed == DateTime.MaxValue ? null : task.Completed.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK", (IFormatProvider) CultureInfo.InvariantCulture),
                Id = task.DataObject.UniqueId?.StringValue,
                Kind = "tasks#task"
            };
        }

        RenriVel.Schedule.Task.ITask ConvertTask(Task task)
        {
            // A missing Due becomes MinValue and a missing Completed becomes MaxValue, the same
            // values ConvertTask(TaskItem) treats as absent, so they stay unset across a round
            // trip.
            var due = task.Due == null ? DateTime.MinValue : DateTime.Parse(task.Due, (IFormatProvider) CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            var completed = task.Completed == null ? DateTime.MaxValue : DateTime.Parse(task.Completed, (IFormatProvider)CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

            // The due value is passed twice, once with Unspecified kind and once with Utc kind,
            // together with a floating time zone. Any status other than "needsAction" is read as
            // Completed.
            return new RenriVel.Schedule.Task.TaskComposer(null, null, DateTime.MinValue, DateTime.MinValue, DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc), TimeZoneInfo.Utc, DateTime.SpecifyKind(due, DateTimeKind.Unspecified), DateTime.SpecifyKind(due, DateTimeKind.Utc), RenriVel.Schedule.TimeZone.TimeZoneConvert.Floating, completed, 0, task.Status == "needsAction" ? RenriVel.Schedule.ScheduleStatus.NoStatus : RenriVel.Schedule.ScheduleStatus.Completed, task.Title, task.Notes, String.Empty, null, null, null, null, null, RenriVel.Schedule.ScheduleClass.None, 0, new TimeSpan(-1), DateTime.MaxValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Utc, null);
        }

        void UpdateTask(TaskItem taskItem, Task task)
        {
            var due = task.Due == null ? DateTime.MinValue : DateTime.Parse(task.Due, (IFormatProvider)CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            var completed = task.Completed == null ? DateTime.MaxValue : DateTime.Parse(task.Completed, (IFormatProvider)CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

            // All field changes happen between BeginUpdate and EndUpdate, so they are applied as
            // one update.
            taskItem.BeginUpdate();

            // Recurring items keep their own end, which matches ConvertTask never sending a Due
            // for them.
            if (taskItem.Type != RecurringItemType.Recurring)
            {
                taskItem.EndUtc = due;
            }

            taskItem.Completed = completed;
            taskItem.Status = task.Status == "needsAction" ? RenriVel.Schedule.ScheduleStatus.NoStatus : RenriVel.Schedule.ScheduleStatus.Completed;
            taskItem.Summary = task.Title;
            taskItem.Description = task.Notes;

            taskItem.EndUpdate();
        }

        bool IsEmptyTask(Task task)
        {
            // A task counts as empty only when its title is exactly "" rather than null, its
            // status is needsAction, and it has no completed time, due date, links or notes.
            // Synchronize handles such tasks like deleted ones.
            return task.Completed == null && task.Due == null &&
                   task.Links == null && task.Notes == null && task.Status == "needsAction" && task.Title == "";
        }

        IEnumerable<TaskItem> TasksToItems(IEnumerable<Task> tasks)
        {
            foreach (var task in tasks)
            {
                // The iterator is lazy, so each task is converted only when the context enumerates
                // it.
                yield return new TaskItem(ConvertTask(task), task.Id, task.ETag);
            }
        }

        protected override void Synchronize(IItemSynchronizeContext<TaskItem> synchronizeContext, Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            var request = Service.Tasks.List((string) folder.dataObject.UniqueId);

            DateTime dt;
            SynchronizationType type;
            // ContentVersionId holds the ticks of the newest Updated time seen. If it is a long
            // and at most 29 days old (stored 10 days ago: incremental; 30 days ago: slow), only
            // tasks updated since then are requested, including deleted ones.
            if (folder.dataObject.ContentVersionId is long &&
                    ((dt = new DateTime((long)folder.dataObject.ContentVersionId, DateTimeKind.Utc)).AddDays(29) >= DateTime.UtcNow))
            {
                request.UpdatedMin = dt.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK", (IFormatProvider) CultureInfo.InvariantCulture);
                request.ShowDeleted = true;
                type = SynchronizationType.Incremental;
            }
            else
            {
                type = SynchronizationType.Slow;
            }

            for (;;)
            {
                var response = request.FetchWithCancellation(cancellationToken);
                if (response.Items != null)
                {
                    synchronizeContext.ItemCountEstimate += response.Items.Count;
                    // Items are keyed by Id and versioned by ETag; a differing ETag marks a
                    // change, and Deleted == true or an empty task marks a removal.
                    synchronizeContext.Synchronize(type, response.Items, e => e.Id, e => e.ETag, (e, v) => !Equals((VersionId)e.ETag, v),
                        e => (e.Deleted == true) || IsEmptyTask(e), TasksToItems, UpdateTask);

                    // The newest Updated time of this page's items, in ticks, becomes the
                    // UpdatedMin of the next incremental pass; an empty page leaves it as it is.
                    if (response.Items.Count > 0)
                    synchronizeContext.ContentVersionId = response.Items.Select(i => 
                        DateTime.Parse(i.Updated, (IFormatProvider) CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal)
                        ).Max().Ticks;
                }

                if (response.NextPageToken == null)
                {
                    break;
                }

                // Only the first page can be slow; later pages of the same pass are handed over as
                // Incremental.
                type = SynchronizationType.Incremental;
                request.PageToken = response.NextPageToken;
            }
        }
    }
}
