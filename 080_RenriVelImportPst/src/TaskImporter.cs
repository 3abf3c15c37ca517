/*
 * Turns a pst task dto into a stored task item, including its recurrence exceptions.
 * CreateTaskItem maps the dto's dates, status, categories, attachments, attendees and body into a
 * TaskComposer, then parses the recurrence blob and returns the parsed pattern through an out
 * parameter. The caller passes that item and pattern to CreateRecurringTaskItem. It appends each
 * deleted date to the parent's exception ids and builds one child item per modified instance
 * through ImportTaskItem, pushing each into the import queue. So CreateTaskItem must run first,
 * because its pattern is what the recurring step consumes.
 */
using System;
using System.Collections.Generic;
using RenriVel.Attachments;
using RenriVel.Import.Pst.Dto;
using RenriVel.Logging;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Import.Pst
{
	#region Task Importer
	/// <summary>
	/// Imports pst task items into storage
	/// </summary>
	static class TaskImporter
	{
		#region Public Method

		/// <summary>
		/// Creates a task item from the pst task dto
		/// </summary>
		/// <param name="task">The pst task dto to use as values for the item</param>
		/// <param name="pattern">The optional recurrence pattern generated from the task</param>
		/// <returns>A task item instance</returns>
		public static TaskItem CreateTaskItem(TaskDto task, out RecurrencePattern pattern)
		{
			ReportTrace("Creating task");

			var start = task.StartDate;
			// A set due date is pushed one day later, so a due of midnight on day D becomes
			// midnight on D+1. The MinValue sentinel for an unset due date is kept as is.
			var due = task.DueDate != DateTime.MinValue ? task.DueDate.AddDays(1) : DateTime.MinValue;
			// A MinValue completion date means the task was never completed, so it is stored as
			// MaxValue.
			var doneDate = task.DateCompleted == DateTime.MinValue ? DateTime.MaxValue : task.DateCompleted;

			// Floating time zone is used for both the start and due UTC conversions below.
			// ImportTaskItem instead uses the local zone.
			var currentTimeZone = TimeZoneConvert.Floating;

			// Deferred maps to Cancelled, and any status not listed falls back to NoStatus.
			// ImportTaskItem repeats this same mapping as a switch statement.
			var status = task.Status switch
			{
				XstReader.TaskStatus.NotStarted => ScheduleStatus.NoStatus,
				XstReader.TaskStatus.InProgress => ScheduleStatus.InProcess,
				XstReader.TaskStatus.Complete => ScheduleStatus.Completed,
				XstReader.TaskStatus.WaitingForOthers => ScheduleStatus.WaitingOnOthers,
				XstReader.TaskStatus.Deferred => ScheduleStatus.Cancelled,
				_ => ScheduleStatus.NoStatus
			};

			// The set ignores case, so categories that differ only in letter case collapse into
			// one entry.
			var source = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			ReportTrace("Fetching task categories");
			Helper.FetchCategories(task, source);

			ReportTrace("Fetching task attachments");
			var attachments = Helper.FetchAttachments(task, null, null, out _);

			ReportTrace("Fetching Attendees");
			var attendee = new List<Attendee>();
			Helper.FetchAttendee(task, attendee);

			Uri? from = null;
			// The result of TryCreate is not checked. When the sender address does not form an
			// absolute URI, from stays null and is passed on as null.
			Uri.TryCreate("mailto:" + task.SenderEmailAddress, UriKind.Absolute, out from);

			var description = Helper.ComposeBodyHtml(task, true);

			// PercentComplete is a fraction that is scaled and truncated, so 0.5 becomes 50 and
			// 0.999 becomes 99. Without a reminder, the advance is a one-tick negative TimeSpan
			// and the reminder time is default.
			var composer = new TaskComposer(null, null,
				// Properties from ISchedule
				task.CreationTime, start, TimeZoneConvert.ConvertTimeToUtc(start, currentTimeZone), currentTimeZone,
				due, TimeZoneConvert.ConvertTimeToUtc(due, currentTimeZone), currentTimeZone,
				doneDate, (int)(task.PercentComplete * 100.0f), status,
				task.Subject ?? string.Empty,
				description, string.Empty,
				null, source,
				attendee,
				task.SenderName ?? string.Empty, from, new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque,
				task.IsReminderSet
					? TimeSpan.FromMinutes(task.ReminderMinutesBeforeStart)
					: new TimeSpan(-1),
				task.IsReminderSet ? task.ReminderTime : default,
				DateTime.MinValue,
				DateTime.MinValue,
				TimeZoneConvert.Floating,
				attachments, task.LastModificationTime);

			ReportTrace("Task Composer created");
			var item = new TaskItem(composer);
			// The out pattern is always assigned and is null when the dto has no recurrence blob.
			pattern = CreateRecurrencePattern(task);
			if (pattern != null)
			{
				// The recurrence start is marked Unspecified, matching the floating zone used for
				// the item. A duration is set only when an end date exists and the series is not
				// NeverEnd.
				item.Recurrence.RecurrenceStart = DateTime.SpecifyKind(pattern.StartDate, DateTimeKind.Unspecified);
				if (pattern.EndDate != null && pattern.EndType != EndType.NeverEnd)
					item.Recurrence.RecurrenceDuration = pattern.EndDate.Value - pattern.StartDate;
				Helper.SetRecurrence(item, pattern);
			}

			return item;
		}

		#endregion

		#region Private static Methods

		/// <summary>
		/// Returns null when the dto carries no recurrence data. Otherwise it parses the blob and
		/// removes from the deleted list every date that shares a calendar day with a modified
		/// instance's original start.
		/// </summary>
		private static RecurrencePattern? CreateRecurrencePattern(TaskDto item)
		{
			if (item.Recurrence != null)
			{
				int offset;
				var pattern = RecurrencePatternParser.Parse(item.Recurrence, out offset);

				ReportTrace("TASK : removing modified items from deleted");
				// This pruning matters because CreateRecurringTaskItem turns every remaining
				// deleted date into an exception id. Without it, a modified occurrence would also
				// be hidden as deleted. The comparison uses year, month and day only, so differing
				// times of day still match.
				if (pattern.ModifiedDates != null && pattern.DeletedDates != null && pattern.ModifiedInstances != null)
				{
					for (int idx = 0; idx < pattern.ModifiedInstances.Length; ++idx)
					{
						var modifiedStartDate = pattern.ModifiedInstances[idx].OriginalStartDate;
						pattern.DeletedDates.RemoveAll(deleted => deleted.Year == modifiedStartDate.Year
														&& deleted.Month == modifiedStartDate.Month
														&& deleted.Day == modifiedStartDate.Day);
					}
				}
				return pattern;
			}
			return null;
		}

		/// <summary>
		/// Handles deleted and modified items in for task series
		/// </summary>
		/// <param name="task">The pst task dto to use as values for the item</param>
		/// <param name="importQueue">Queue to push modified item to</param>
		/// <param name="parent">Recurring parent of this item</param>
		/// <param name="recurrencePattern">thr recurrence pattern of this item</param>
		public static void CreateRecurringTaskItem(TaskDto task, ImportQueue importQueue, TaskItem parent, RecurrencePattern recurrencePattern)
		{
			// A null pattern adds neither exceptions nor child items.
			if (recurrencePattern != null)
			{
				ReportTrace("TASK : adding deleted ");
				// add the deleted items the the exception id list
				if (recurrencePattern.DeletedDates != null)
				{
					foreach (var deletedDate in recurrencePattern.DeletedDates)
					{

						// The exception array grows by one slot per deleted date. With 2 existing
						// ids it is resized to 3 and index 2 receives the new value. The id
						// combines the deleted day with the time of day of the task start.
						var rowCount = parent.Recurrence.ExceptionRecurrenceIds.Length;
						var exceptionRecurrenceIds = parent.Recurrence.ExceptionRecurrenceIds;
						Array.Resize(ref exceptionRecurrenceIds, rowCount + 1);
						exceptionRecurrenceIds[rowCount] = new DateTime(deletedDate.Year, deletedDate.Month,
							deletedDate.Day, task.StartDate.Hour, task.StartDate.Minute, task.StartDate.Second);
						parent.Recurrence.ExceptionRecurrenceIds = exceptionRecurrenceIds;
					}
				}

				ReportTrace("TASK : adding modified items");
				if (recurrencePattern.ModifiedDates != null && recurrencePattern.ModifiedInstances != null)
				{
					// Each modified instance becomes its own child item, added to the queue with
					// the value 100.
					foreach (var modified in recurrencePattern.ModifiedInstances)
					{
						//for a modified item the stored start and end dates in the modified item are normally incorrect, so the values need to be generated
						var modifiedItem = ImportTaskItem(task, modified, parent, modified.OriginalStartDate);
						importQueue.Add(modifiedItem, 100);
					}
				}
			}
		}

		/// <summary>
		/// Provided a pst task item with modified values imports a calendar item applying the modifications
		/// </summary>
		/// <param name="originalItem">The original task item</param>
		/// <param name="modified">The modified values</param>
		/// <param name="parent">The parent of the recurring series</param>
		/// <param name="originalDate">The original date</param>
		/// <returns></returns>
		public static TaskItem ImportTaskItem(TaskDto originalItem, RecurrencePatternModified modified, TaskItem parent, DateTime originalDate)
		{
			// Times here are converted with the machine's local zone, not the floating zone used
			// by the parent.
			var timeZone = TimeZoneInfo.Local;

			ReportTrace("Creating modified task");

			var start = originalItem.StartDate;
			// Unlike CreateTaskItem, an unset due date becomes MaxValue and a set one is not
			// shifted by a day.
			var due = originalItem.DueDate == DateTime.MinValue ? DateTime.MaxValue : originalItem.DueDate;
			var doneDate = originalItem.DateCompleted == DateTime.MinValue ? DateTime.MaxValue : originalItem.DateCompleted;
			ScheduleStatus status;

			switch (originalItem.Status)
			{
				case XstReader.TaskStatus.NotStarted:
					status = ScheduleStatus.NoStatus;
					break;
				case XstReader.TaskStatus.InProgress:
					status = ScheduleStatus.InProcess;
					break;
				case XstReader.TaskStatus.Complete:
					status = ScheduleStatus.Completed;
					break;
				case XstReader.TaskStatus.WaitingForOthers:
					status = ScheduleStatus.WaitingOnOthers;
					break;
				case XstReader.TaskStatus.Deferred:
					status = ScheduleStatus.Cancelled;
					break;
				default:
					status = ScheduleStatus.NoStatus;
					break;
			}

			ReportTrace("Changing modified values");
			// Each field takes the instance's modified value when present and otherwise falls back
			// to the parent item's value.
			var subject = modified.ModifiedValues.ContainsKey(ModifiedItemType.Subject)
				? modified.ModifiedValues[ModifiedItemType.Subject].ToString()
				: parent.Summary;
			var body = modified.ModifiedValues.ContainsKey(ModifiedItemType.ExceptionalBody)
				? modified.ModifiedValues[ModifiedItemType.ExceptionalBody].ToString()
				: parent.Description;
			var location = modified.ModifiedValues.ContainsKey(ModifiedItemType.Location)
				? modified.ModifiedValues[ModifiedItemType.Location].ToString()
				: parent.Location;
			var reminderMinutes = modified.ModifiedValues.ContainsKey(ModifiedItemType.ReminderDelta)
				? (int)modified.ModifiedValues[ModifiedItemType.ReminderDelta]
				: parent.ReminderAdvance.Minutes;
			// Reminder stays null when not modified. Only an explicit true, or a reminder set on
			// the original dto, enables the reminder advance below.
			var reminder = modified.ModifiedValues.ContainsKey(ModifiedItemType.Reminder)
				? (bool?)modified.ModifiedValues[ModifiedItemType.Reminder]
				: null;
			var busyStatus = modified.ModifiedValues.ContainsKey(ModifiedItemType.BusyStatus) ? (BusyStatus?)modified.ModifiedValues[ModifiedItemType.BusyStatus] : null;
			Uri.TryCreate("mailto:" + originalItem.SenderEmailAddress, UriKind.Absolute, out var from);

			// The parent is passed as the first argument, and categories, attendees and
			// attachments are taken from it. The original occurrence date, with its UTC
			// conversion, identifies which instance this item replaces.
			var composer = new TaskComposer(parent, null,
				// Properties from ISchedule
				originalItem.CreationTime, start, TimeZoneConvert.ConvertTimeToUtc(start, timeZone), timeZone, due, TimeZoneConvert.ConvertTimeToUtc(due, timeZone), timeZone,
				doneDate, (int)(originalItem.PercentComplete * 100.0f), status, subject,
				body, location, null,
				parent.CategoryNames, parent.Attendees, originalItem.SenderName ?? string.Empty, from,
				new ScheduleClass(StandardScheduleClass.Public), busyStatus != null ? Helper.GetScheduleTransparency(busyStatus) : parent.Transparency,
				originalItem.IsReminderSet || reminder is true
					? new TimeSpan(0, reminderMinutes, 0)
					: new TimeSpan(-1),
				originalItem.IsReminderSet ? originalItem.ReminderTime : default,
				originalDate,
				TimeZoneConvert.ConvertTimeToUtc(originalDate, timeZone), timeZone,
				parent.Attachments, default);

			ReportTrace("TaskComposer for modified item created");

			var item = new TaskItem(composer);

			// When the original task has a reminder, the child item's reminder is dismissed right
			// after creation.
			if (originalItem.IsReminderSet)
				item.DismissReminder();

			return item;
		}


		/// <summary>
		/// Writes only when the Import trace switch is at verbose level, under the TaskImporter
		/// category.
		/// </summary>
		static void ReportTrace(string message)
		{
			System.Diagnostics.Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, message, "PST Import - TaskImporter");
		}
		#endregion
	}
	#endregion
}
