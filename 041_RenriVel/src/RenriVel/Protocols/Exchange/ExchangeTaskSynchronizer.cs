using RenriVel.Storage.Application.Schedule;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Attachments;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Streams;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RenriVel.Protocols.Exchange;

/// <summary>
/// Synchronizes Exchange Web Services tasks with the local task repository.
/// </summary>
internal class ExchangeTaskSynchronizer : ExchangeScheduleSynchronizer<TaskItem>
{
    private static ExtendedPropertyDefinition ReminderSignalTimeProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Common, 0x8560, MapiPropertyType.SystemTime);
    private static ExtendedPropertyDefinition ReminderTimeProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Common, 0x8502, MapiPropertyType.SystemTime);
    private static ExtendedPropertyDefinition IsReminderSetProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Common, 0x8503, MapiPropertyType.Boolean);

    private static ExtendedPropertyDefinition StartDateProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Task, 0x8104, MapiPropertyType.SystemTime);
    private static ExtendedPropertyDefinition DueDateProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Task, 0x8105, MapiPropertyType.SystemTime);

    /// <summary>
    /// Initializes a new instance of the <see cref="ExchangeTaskSynchronizer"/> class.
    /// </summary>
    /// <param name="account">The Exchange account that owns the task data.</param>
    public ExchangeTaskSynchronizer(ExchangeAccount account) : base(account)
    {
    }

    /// <summary>
    /// Returns the Exchange properties to fetch for task item class operations.
    /// </summary>
    /// <param name="service">The Exchange Web Services client.</param>
    /// <param name="itemClass">The Exchange item class to inspect.</param>
    /// <returns>The Exchange properties requested for the item class.</returns>
    protected override PropertySet GetPropertySet(ExchangeService service, string itemClass)
        => new PropertySet(BasePropertySet.IdOnly,
            ItemSchema.Attachments, ItemSchema.Sensitivity, ItemSchema.Categories, ItemSchema.Subject, ItemSchema.Body,
            TaskSchema.CompleteDate, TaskSchema.DueDate, TaskSchema.Recurrence, TaskSchema.StartDate, TaskSchema.Status, ItemSchema.DateTimeCreated, ItemSchema.LastModifiedTime, TaskSchema.PercentComplete, TaskSchema.IsRecurring,
            IsReminderSetProperty, ReminderTimeProperty, ReminderSignalTimeProperty, StartDateProperty, DueDateProperty);

    /// <summary>
    /// Converts an Exchange task item representation into RenriVel task items.
    /// </summary>
    /// <param name="service">The Exchange Web Services client.</param>
    /// <param name="folder">The folder associated with the data mapping.</param>
    /// <param name="item">The remote item to convert.</param>
    /// <param name="cancellationToken">A cancellation token for the asynchronous operation.</param>
    /// <returns>The converted items.</returns>
    protected override IEnumerable<TaskItem> ConvertApplicationData(ExchangeService service, RenriVel.Storage.Application.Folder folder, Item item, CancellationToken cancellationToken)
    {
        if (item is Microsoft.Exchange.WebServices.Data.Task i)
        {
            // Do not sync recurring tasks that are generated via regeneration,
            // because they are recreated as a new task, and not made as recurrence exceptions.
            if (i.IsRecurring && i.Recurrence != null)
            {
                // Regenerating series create a new task each time one is completed. Such tasks
                // produce no local item at all, so callers can receive an empty sequence.
                if (i.Recurrence is Microsoft.Exchange.WebServices.Data.Recurrence.DailyRegenerationPattern || i.Recurrence is Microsoft.Exchange.WebServices.Data.Recurrence.MonthlyRegenerationPattern || i.Recurrence is Microsoft.Exchange.WebServices.Data.Recurrence.WeeklyRegenerationPattern)
                    yield break;
            }

            // Any server status not matched below stays NotStarted.
            var scheduleStatus = ScheduleStatus.NoStatus;

            switch (i.Status)
            {
                case Microsoft.Exchange.WebServices.Data.TaskStatus.WaitingOnOthers:
                    scheduleStatus = ScheduleStatus.WaitingOnOthers;
                    break;
                case Microsoft.Exchange.WebServices.Data.TaskStatus.Deferred:
                    scheduleStatus = ScheduleStatus.Deferred;
                    break;
                case Microsoft.Exchange.WebServices.Data.TaskStatus.InProgress:
                    scheduleStatus = ScheduleStatus.InProcess;
                    break;
                case Microsoft.Exchange.WebServices.Data.TaskStatus.NotStarted:
                    scheduleStatus = ScheduleStatus.NoStatus;
                    break;
                case Microsoft.Exchange.WebServices.Data.TaskStatus.Completed:
                    scheduleStatus = ScheduleStatus.Completed;
                    break;
                default:
                    break;
            }

            // Some task dates are stored as extended properties rather than on
            // the main Task object, especially in Outlook deployments.
            var reminderDate = DateTime.MinValue;
            var isReminderSet = false;
            var start = DateTime.MinValue;
            var startTimeZone = TimeZoneConvert.Floating;
            var end = DateTime.MinValue;
            var endTimeZone = TimeZoneConvert.Floating;

            // If a property appears more than once, the last value read wins. Unknown extended
            // properties are ignored.
            foreach (var property in i.ExtendedProperties)
            {
                if (property.PropertyDefinition.Equals(IsReminderSetProperty))
                    isReminderSet = (bool)property.Value;
                else if (property.PropertyDefinition.Equals(ReminderTimeProperty))
                    reminderDate = (DateTime)property.Value;
                else if (property.PropertyDefinition.Equals(StartDateProperty))
                {
                    var endDate = (DateTime)property.Value;
                    // Only the date part of the extended start is kept. Such tasks are treated as
                    // whole-day values in the floating time zone.
                    start = endDate.Date;
                }
                else if (property.PropertyDefinition.Equals(DueDateProperty))
                {
                    var startDate2 = (DateTime)property.Value;
                    startDate2 = startDate2.Date;
                    // The extended due date holds the last day of the task, and the local end is
                    // exclusive, so a task due on day D gets an end of D plus one day. Upload
                    // reverses this by subtracting a day.
                    end = startDate2.AddDays(1);
                }
            }

            // The task's StartDate is used only when no extended start property was found.
            // Extended properties win whenever both are present.
            if (start == DateTime.MinValue)
            {
                if (i.StartDate.HasValue)
                    start = i.StartDate.Value;
            }

            // As with the start, DueDate is a fallback. It gets the same one-day shift to an
            // exclusive end.
            if (end == DateTime.MinValue)
            {
                if (i.DueDate.HasValue)
                {
                    var date = i.DueDate.Value;
                    end = date.AddDays(1);
                }
            }

            // The recurrence end is never allowed to fall before its start: a task with no due
            // date passes its start as both start and end.
            var recurrence = i.IsRecurring == false ? null : ConvertRecurrence(service.RequestedServerVersion, i.Recurrence, null, null, start, (end > start ? end : start), startTimeZone, startTimeZone);
            var taskItem = new TaskComposer
            (
                null/*origin*/,
                recurrence,
                i.DateTimeCreated,
                DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                TimeZoneConvert.ConvertTimeToUtc(start, startTimeZone),
                startTimeZone,
                DateTime.SpecifyKind(end, DateTimeKind.Unspecified),
                TimeZoneConvert.ConvertTimeToUtc(end, endTimeZone),
                endTimeZone,
                i.CompleteDate.GetValueOrDefault(DateTime.MaxValue),
                (int)i.PercentComplete,
                scheduleStatus,
                i.Subject ?? string.Empty,
                GetBody(i),
                string.Empty,
                null,
                i.Categories?.Select(a => a.Replace('，', ',').Replace('﹔', ';')).ToList(),
                null,
                string.Empty,
                null,
                SensitivityToScheduleClass(i.Sensitivity),
                ScheduleTransparency.Opaque,
                new TimeSpan(-1),
                DateTime.MaxValue,
                DateTime.MinValue,
                DateTime.MinValue,
                TimeZoneConvert.Floating,
                null,
                i.LastModifiedTime
            );

            if (taskItem.Recurrence != null)
                taskItem.Recurrence.CalculateRuleBoundaries();

            // The reminder is applied only when it is set and its time came back as UTC. Other
            // kinds are dropped so that a time of unknown zone is never treated as absolute.
            if (isReminderSet && reminderDate.Kind == DateTimeKind.Utc)
                taskItem.NextReminder = reminderDate;

            // The Select is lazy, so attachment content is loaded only when the loop below
            // enumerates it. A failing attachment yields null and is filtered out, and the task is
            // still produced without it.
            var collection = i.Attachments.OfType<FileAttachment>().Select(a =>
            {
                var contentStream = new ScatteredMemoryStream();

                try
                {
                    a.Load(contentStream);
                }
                catch (ServiceResponseException)
                {
                    return null;
                }

                // The stream is rewound after loading so that readers start at the first byte
                // rather than at the end.
                contentStream.Position = 0;

                return new AttachmentComposer(AttachmentType.Local, a.Name, a.Id, contentStream, null, a.ContentType);
            })
                .Where(a => a != null);

            foreach (var attachment in collection)
                taskItem.Attachments.Add(attachment);

            var dataItem = new TaskItem(taskItem, item.Id.UniqueId, item.Id.ChangeKey);
            yield return dataItem;
        }
    }

    /// <summary>
    /// Converts a task item to the remote Exchange item representation and returns any additional
    /// properties that should be loaded after the upload.
    /// </summary>
    /// <param name="service">The Exchange Web Services client.</param>
    /// <param name="item">The item to upload.</param>
    /// <param name="getChildren">A delegate that returns the current child data items.</param>
    /// <param name="additionalProperties">Additional remote properties that should be loaded after the upload.</param>
    /// <returns>The remote item representation.</returns>
    protected override Item ConvertApplicationData(ExchangeService service, TaskItem item, Func<TaskItem, IEnumerable<TaskItem>> getChildren, out List<string> additionalProperties)
    {
        additionalProperties = new List<string>();
        var properties = GetPropertySet(service, "IPM.Task");

        Microsoft.Exchange.WebServices.Data.Task task;

        // A task with a UniqueId is bound from the server so that only changed properties are
        // sent. Otherwise a new task is created.
        if (item.DataObject.UniqueId != null)
            task = Microsoft.Exchange.WebServices.Data.Task.Bind(service, new ItemId((string)item.DataObject.UniqueId), properties);
        else
            task = new Microsoft.Exchange.WebServices.Data.Task(service);

        if (item.Type == RecurringItemType.Occurrence)
        {
            var startDate = item.Recurrence.RecurrenceStart;
            var count = item.Recurrence.Count;

            if (item.Recurrence.ExceptionRecurrenceIds.Length > 0 || item.Recurrence.OverriddenRecurrenceIds.Length > 0)
            {
                // The series restarts on the server after the latest exception or override. One
                // second is added so that instance itself is not generated again. If no later
                // occurrence exists, the original start is kept.
                var remainingStart = item.Recurrence.OverriddenRecurrenceIds.Concat(item.Recurrence.ExceptionRecurrenceIds).Max();
                startDate = item.Recurrence.GenerateOccurrences(new TimeInterval[] { new TimeInterval(remainingStart.AddSeconds(1), DateTime.MaxValue) }, null, 1, false).FirstOrDefault(startDate);

                // A count of zero means the series has no count and is left alone. Otherwise, a
                // count of 10 with 2 exceptions and 1 override becomes 7.
                if (count != 0)
                {
                    // Remove count for each exception and override that has already been created.
                    // The count is a count for the whole series not for each occurrence.
                    count -= item.Recurrence.ExceptionRecurrenceIds.Length + item.Recurrence.OverriddenRecurrenceIds.Length;
                }

                // Clamped so that more exceptions than the count never yield a negative number of
                // occurrences.
                if (count < 0)
                    count = 0;
            }

            var rule = ConvertRecurrence(item.StartTimeZone, item.Recurrence);
            var end = rule.EndDate;

            // With no end date, SmarterMail always gets the remaining count written, or null when
            // there is none. Other servers only have the count cleared when it is zero.
            if (end == null && this.ExchangeAccount.ExchangeConfiguration.KnownServerType == ExchangeAccount.EwsKnownServerType.SmarterMail)
            {
                // SmarterMail needs the count set via NumberOfOccurrences.
                rule.NumberOfOccurrences = (count != 0 ? count : null);
            }
            else if (end == null)
            {
                // Clear the number of occurrences when the series has no count.
                if (count == 0)
                    rule.NumberOfOccurrences = null;
            }

            rule.StartDate = startDate;

            DateTime dueDate;
            if (item.Recurrence.RecurrenceDuration >= TimeSpan.FromDays(1))
            {
                // The due date is inclusive, so a 3-day occurrence starting on day S is due on S
                // plus 2 days. Durations under a day are due on the start day.
                var chunkDueDate = startDate + item.Recurrence.RecurrenceDuration;
                dueDate = chunkDueDate.AddDays(-1);
            }
            else
            {
                dueDate = startDate;
            }

            UpdateProperty(task, TaskSchema.StartDate, (i, v) =>
            {
                i.StartDate = v;
                i.SetExtendedProperty(StartDateProperty, DateTime.SpecifyKind(v.Date, DateTimeKind.Unspecified));
            }, TimeZoneConvert.ConvertTimeToUtc(startDate, item.StartTimeZone));
            // The due value is computed from task.StartDate, which the start update above has
            // already set. These two calls must stay in this order.
            UpdateProperty(task, TaskSchema.DueDate, (i, v) =>
            {
                i.DueDate = v;
                task.SetExtendedProperty(DueDateProperty, DateTime.SpecifyKind(dueDate, DateTimeKind.Unspecified));
            }, task.StartDate.GetValueOrDefault() + item.Recurrence.RecurrenceDuration - TimeSpan.FromDays(1));
            UpdateProperty(task, TaskSchema.Recurrence, (i, v) => i.Recurrence = v, rule);
            
        }
        else
        {
            UpdateProperty(task, TaskSchema.StartDate, (i, v) =>
            {
                i.StartDate = v;

                if (v != null)
                    i.SetExtendedProperty(StartDateProperty, DateTime.SpecifyKind(item.StartLocal.Date, DateTimeKind.Unspecified));
            }, (item.Start == DateTime.MinValue ? null : new DateTime?(item.StartUtc)));
            UpdateProperty(task, TaskSchema.DueDate, (i, v) =>
            {
                i.DueDate = v;

                if (v != null)
                    i.SetExtendedProperty(DueDateProperty, DateTime.SpecifyKind(item.EndLocal.Date.AddDays(-1), DateTimeKind.Unspecified));
            }, (item.End == DateTime.MinValue ? null : new DateTime?(item.EndUtc.AddDays(-1))));
            UpdateProperty(task, TaskSchema.Recurrence, (i, v) => i.Recurrence = v, (Microsoft.Exchange.WebServices.Data.Recurrence)null);
        }

        // DateTime.MaxValue marks a task that is not completed. It is sent as a null CompleteDate.
        UpdateProperty(task, TaskSchema.CompleteDate, (i, v) => i.CompleteDate = v, (item.Completed == DateTime.MaxValue ? null : new DateTime?(item.Completed)));
        UpdateProperty(task, ItemSchema.Subject, (i, v) => i.Subject = v, NullIfEmpty(item.Summary));

        // New tasks always get a body. Existing ones are rewritten only when the text differs,
        // which avoids an update for an unchanged body.
        if (task.IsNew || !object.Equals(NullIfEmpty(item.Description), task.Body.Text))
            task.Body = new MessageBody(BodyType.HTML, NullIfEmpty(item.Description));

        // ASCII commas and semicolons are replaced with full-width forms, and NULs are removed,
        // before categories reach the server. Removal uses the same mapping so it matches the
        // value that was added.
        UpdateListProperty(task.Categories, item.CategoryNames.ToList(), a => task.Categories.Add(a.Replace(',', '，').Replace(';', '﹔').Replace("\0", string.Empty)), a => task.Categories.Remove(a.Replace(',', '，').Replace(';', '﹔').Replace("\0", string.Empty)), EqualityComparer<string>.Default);

        UpdateProperty(task, ItemSchema.Sensitivity, (i, v) => i.Sensitivity = v, ScheduleClassToSensitivity(item.Class));
        UpdateProperty(task, TaskSchema.PercentComplete, (i, v) => i.PercentComplete = v, (double)item.PercentComplete);

        if (HasActiveDisplayReminder(item))
        {
            var primaryReminder = item.ScheduleReminders.GetPrimaryDisplayReminder();
            // Floating reminders are marked Local so that the service interprets them in the
            // machine's zone rather than as UTC.
            var nextReminder = item.StartTimeZone == TimeZoneConvert.Floating ?
                DateTime.SpecifyKind(primaryReminder!.NextReminder, DateTimeKind.Local) :
                primaryReminder!.NextReminder;

            // Since Exchange 2007 the proper way seems to be using these extended properties
            // to set the reminders instead of the extended MAPI properties.
            task.SetExtendedProperty(IsReminderSetProperty, true);
            task.SetExtendedProperty(ReminderTimeProperty, nextReminder);
            task.SetExtendedProperty(ReminderSignalTimeProperty, nextReminder);
        }
        else
        {
            // Only the flag is cleared. Any previous reminder times stay on the server but are
            // inactive.
            task.SetExtendedProperty(IsReminderSetProperty, false);
        }

        // Statuses without a server counterpart are sent as NotStarted.
        var taskStatus = item.UserStatus switch
        {
            ScheduleStatus.WaitingOnOthers => Microsoft.Exchange.WebServices.Data.TaskStatus.WaitingOnOthers,
            ScheduleStatus.Completed => Microsoft.Exchange.WebServices.Data.TaskStatus.Completed,
            ScheduleStatus.InProcess => Microsoft.Exchange.WebServices.Data.TaskStatus.InProgress,
            ScheduleStatus.Deferred => Microsoft.Exchange.WebServices.Data.TaskStatus.Deferred,
            _ => Microsoft.Exchange.WebServices.Data.TaskStatus.NotStarted,
        };
        UpdateProperty(task, TaskSchema.Status, (i, v) => i.Status = v, taskStatus);

        return task;
    }

    private static bool HasActiveDisplayReminder(IScheduleObject item)
    {
        var primaryReminder = item.ScheduleReminders.GetPrimaryDisplayReminder();
        // Without a primary display reminder the task is treated as having no reminder.
        if (primaryReminder is null)
            return false;

        return primaryReminder.HasValidNextReminder();
    }

    /// <summary>
    /// Carries out the local data item attachment conversion without saving the item itself.
    /// </summary>
    /// <param name="service">The Exchange Web Services client.</param>
    /// <param name="item">The local data item whose attachments should be converted.</param>
    /// <param name="exchangeItem">The remote Exchange item.</param>
    /// <param name="getChildren">A delegate that returns the current child data items.</param>
    /// <param name="cancellationToken">A cancellation token for the asynchronous operation.</param>
    /// <returns>The storage keys of the stored attachments.</returns>
    protected override IEnumerable<string> ConvertApplicationDataAttachments(ExchangeService service, TaskItem item, Item exchangeItem, Func<TaskItem, IEnumerable<TaskItem>> getChildren, CancellationToken cancellationToken)
    {
        base.ConvertApplicationDataAttachments(service, item, exchangeItem, getChildren, cancellationToken);
        var appointment = (Microsoft.Exchange.WebServices.Data.Task)exchangeItem;
        // All server attachments are removed and every local one is re-added. The server set
        // always mirrors the local list, at the cost of re-uploading unchanged files.
        appointment.Attachments.Clear();

        foreach (var attachment in item.Attachments)
            exchangeItem.Attachments.AddFileAttachment(attachment.Filename, attachment.ContentStream);

        // We have to save the task in case we have something in the attachment because it isn't saved with
        // the other job on the item.
        appointment.Update(ConflictResolutionMode.AutoResolve, false);

        // No storage keys are produced here, so callers always receive an empty sequence.
        return Array.Empty<string>();
    }

    /// <summary>
    /// Commits a completed upload operation.
    /// </summary>
    /// <param name="uploadContext">The item upload context for repository updates.</param>
    /// <param name="folder">The folder to commit.</param>
    /// <param name="item">The local data item that is being committed.</param>
    /// <param name="exchangeItem">The remote item that is being committed.</param>
    /// <param name="wasNew">A value indicating whether the item was uploaded as a new remote item.</param>
    /// <param name="additionalProperties">The additional remote properties to load during the commit.</param>
    protected override void CommitUpload(IItemUploadContext<TaskItem> uploadContext, RenriVel.Storage.Application.Folder folder, TaskItem item, Item exchangeItem, bool wasNew, IEnumerable<string>? additionalProperties = null)
    {
        // Exchange Server destroys recurrence exceptions when an item is updated.
        // Work around this by replacing the local data object with the
        // updated item downloaded from the server.
        if (item.DataObject.UniqueId != null && ((wasNew && item.Type == RecurringItemType.Overridden) || (!wasNew && item.Type == RecurringItemType.Occurrence)))
        {
            var exchangeService = ((ExchangeAccount)account).ExchangeService;
            var properties = GetPropertySet(exchangeService, "IPM.Task");
            var changedItem = Microsoft.Exchange.WebServices.Data.Task.Bind(exchangeService, new ItemId((string)item.DataObject.UniqueId), properties);
            // The conversion can yield nothing, for instance for a regenerating series. In that
            // case the ordinary commit runs instead of a revert.
            var taskItem = ConvertApplicationData(exchangeService, folder, changedItem, CancellationToken.None).SingleOrDefaultNoThrow();

            if (taskItem != null)
            {
                // The local item is replaced with the server's version, so exceptions the server
                // kept or dropped are reflected locally.
                uploadContext.Revert(item, i => taskItem);
            }
            else
            {
                base.CommitUpload(uploadContext, folder, item, exchangeItem, wasNew, additionalProperties);
            }
        }
        else
        {
            base.CommitUpload(uploadContext, folder, item, exchangeItem, wasNew, additionalProperties);
        }
    }
}
