/*
 * Synchronizes a Google Tasks list with a local task folder through the Tasks v1 service, which
 * must be assigned to Service before any operation. Delete and Upload send local changes one task
 * at a time, check for cancellation between tasks and commit each task to its context after the
 * server call returns. Synchronize lists the server's tasks, incrementally from the stored time
 * when that time is under 29 days old, and passes each page to the synchronize context together
 * with converters. Dates travel as strings: a missing due date maps to DateTime.MinValue and a
 * missing completion time to DateTime.MaxValue.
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
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using Task = Google.Apis.Tasks.v1.Data.Task;

namespace RenriVel.Protocols.Gdata
{
	internal class TaskItemSynchronizer : ItemSynchronizer<TaskItem, IScheduleRepositoryItem>
	{
		public TasksService Service { get; set; }
		
		public TaskItemSynchronizer(GdataAccount account) : 
			base(account)
		{
			
		}

		/// <summary>
		/// Requests run inside a GenericGapiCommand built for this account, with the caller's error
		/// format and parameters.
		/// </summary>
		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
		}

		protected override void Delete(IItemDeleteContext<TaskItem> deleteContext, Folder folder, IEnumerable<TaskItem> items, CancellationToken cancellationToken)
		{
			foreach (var item in items)
			{
				if (cancellationToken.IsCancellationRequested)
					throw new CommandAbortedException();
				
				try
				{
					Service.Tasks.Delete((string) folder.dataObject.UniqueId, (string)item.DataObject.UniqueId).FetchWithCancellation(cancellationToken);
				}
				catch (Google.GoogleApiRequestException ex)
				{
					// A 404 or 410 is not treated as an error, but the loop moves on without
					// calling Commit for that item.
					if (ex.HttpStatusCode == System.Net.HttpStatusCode.NotFound || ex.HttpStatusCode == System.Net.HttpStatusCode.Gone)
					{
						// Item to be deleted does not exist, no problem
						continue;
					}
					else
						throw;
				}

				deleteContext.Commit(item);
			}
		}

		protected override void Upload(IItemUploadContext<TaskItem> uploadContext, Folder folder, IEnumerable<TaskItem> items, CancellationToken cancellationToken)
		{
			foreach (var item in items)
			{
				// Items flagged Deleted are skipped here and are not committed.
				if ((item.Flags & ScheduleObjectFlags.Deleted) != 0)
					continue;
				
				if (cancellationToken.IsCancellationRequested)
					throw new CommandAbortedException();
                                    
				Task task;

                                    var gTask = ConvertTask(item);
                                    if (account.Configuration.EnableLog)
                                        Trace.WriteLine("Task: " + Service.SerializeObject(gTask));
                                    // An existing UniqueId means the task is already on the
                                    // server, so it is updated; otherwise it is inserted.
                                    if (item.DataObject.UniqueId != null)
                                    {
					task = Service.Tasks.Update(gTask, (string) folder.dataObject.UniqueId, (string) item.DataObject.UniqueId).FetchWithCancellation(cancellationToken);
				}
				else
				{
					task = Service.Tasks.Insert(gTask, (string) folder.dataObject.UniqueId).FetchWithCancellation(cancellationToken);
				}

				// The server's id and ETag are stored before committing, so a later Update targets
				// this task and later change checks compare against this ETag.
				item.DataObject.UniqueId = task.Id;
				item.DataObject.VersionId = task.ETag;

				uploadContext.Commit(item);
			}
		}

		private Task ConvertTask(TaskItem task)
		{
			var gTask = new Task
			{
				Status = task.Status == Schedule.ScheduleStatus.Completed ? "completed" : "needsAction",
				Title = task.Summary,
				Notes = string.IsNullOrEmpty(task.Description) ? null : task.Description,
				Due = task.EndUtc == DateTime.MinValue || task.Type == RecurringItemType.Recurring ? null : task.End.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ", CultureInfo.InvariantCulture),
				Completed = task.Completed == DateTime.MaxValue ? null : task.Completed.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK", CultureInfo.InvariantCulture),
				Id = task.DataObject.UniqueId as string,
				Kind = "tasks#task"
			};

			return gTask;
		}

		private ITask ConvertTask(Task task)
		{
			// Missing Due and Completed become the same MinValue and MaxValue used by the upload
			// conversion.
			var due = task.Due == null ? DateTime.MinValue : DateTime.Parse(task.Due, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
			var completed = task.Completed == null ? DateTime.MaxValue : DateTime.Parse(task.Completed, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

			// Any status other than "needsAction" is read as Completed, and the due date is passed
			// both as a local-kind and a UTC-kind value.
			var t = new TaskComposer(null, null, DateTime.MinValue, DateTime.MinValue, DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc), TimeZoneInfo.Utc, DateTime.SpecifyKind(due, DateTimeKind.Local), DateTime.SpecifyKind(due, DateTimeKind.Utc), RenriVel.TimeZone.TimeZoneConvert.Floating, completed, 0, task.Status == "needsAction" ? ScheduleStatus.NeedsAction : ScheduleStatus.Completed, task.Title, task.Notes, string.Empty, null, null, null, null, null, ScheduleClass.None, ScheduleTransparency.None, new TimeSpan(-1), DateTime.MaxValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Utc, null);
			return t;
		}

		private void UpdateTask(TaskItem taskItem, Task task)
		{
			var due = task.Due == null ? DateTime.MinValue : DateTime.Parse(task.Due, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
			var completed = task.Completed == null ? DateTime.MaxValue : DateTime.Parse(task.Completed, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

			// The changes are wrapped in BeginUpdate and EndUpdate; recurring tasks keep their own
			// EndUtc, and only Due is ignored for them.
			taskItem.BeginUpdate();
			if (taskItem.Type != RecurringItemType.Recurring)
				taskItem.EndUtc = due;

			taskItem.Completed = completed;
			taskItem.Status = task.Status == "needsAction" ? ScheduleStatus.NeedsAction : ScheduleStatus.Completed;

			taskItem.Summary = task.Title;
			taskItem.Description = task.Notes;
			
			taskItem.EndUpdate();
		}

		private bool IsEmptyTask(Task task)
		{
			// Only a task with no dates, links or notes, status "needsAction" and an empty title
			// counts as empty; Synchronize treats such tasks as deleted.
			return task.Completed == null && task.Due == null && task.Links == null && task.Notes == null && task.Status == "needsAction" &&
			       task.Title == "";
		}

		private IEnumerable<TaskItem> TasksToItems(IEnumerable<Task> tasks)
		{
			foreach (var task in tasks)
			{
				// Items are produced lazily, one per server task, carrying its id and ETag.
				yield return new TaskItem(ConvertTask(task), account, task.Id, task.ETag);
			}
		}

		protected override void Synchronize(IItemSynchronizeContext<TaskItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
		{
			var listRequest = Service.Tasks.List((string) folder.dataObject.UniqueId);
			
			SynchronizationType synchronizationType;
			
			var versionDate = folder.dataObject.ContentVersionId as long?;
			if (versionDate != null)
			{
				// ContentVersionId holds UTC ticks. A time 10 days old gives an incremental
				// request with UpdatedMin and deleted tasks included; a time 30 days old falls
				// back to slow.
				var time = new DateTime(versionDate.Value, DateTimeKind.Utc);

				if (time.AddDays(29) >= DateTime.UtcNow)
				{
					listRequest.UpdatedMin = time.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK", CultureInfo.InvariantCulture);
					listRequest.ShowDeleted = true;
					synchronizationType = SynchronizationType.Incremental;
				}
				else
					synchronizationType = SynchronizationType.Slow;
			}
			else
				synchronizationType = SynchronizationType.Slow;

			for(;;)
			{
				var tasks = listRequest.FetchWithCancellation(cancellationToken);

				if (tasks.Items != null)
				{
					// The estimate grows page by page, since the total is not known in advance.
					synchronizeContext.ItemCountEstimate += tasks.Items.Count;

					synchronizeContext.Synchronize(synchronizationType,
						tasks.Items,
						e => e.Id,
						(e, v) => !Equals(e.ETag, v),
						e => (e.Deleted ?? false) || IsEmptyTask(e),
						TasksToItems,
						UpdateTask);
						
					// The version becomes the newest Updated time on this page, so after the loop
					// it reflects the last page that had items.
					synchronizeContext.ContentVersionId = tasks.Items.Select(i => DateTime.Parse(i.Updated, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal)).Max().Ticks;
				}

				if (tasks.NextPageToken == null)
					break;

				// Pages after the first are reported as Incremental, and the page token continues
				// the same listing.
				synchronizationType = SynchronizationType.Incremental;
				listRequest.PageToken = tasks.NextPageToken;
			}
		}
	}
}
