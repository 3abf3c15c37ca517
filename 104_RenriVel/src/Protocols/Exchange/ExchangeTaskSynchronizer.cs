/*
 * Converts between Exchange tasks and the application's TaskItem for the schedule synchronizer
 * base. GetPropertySet names the fields to load, including three extended reminder properties
 * declared as static fields. The inbound ConvertApplicationData maps status, categories, dates,
 * recurrence and the reminder into a TaskComposer and wraps it in a TaskItem. The outbound
 * overload binds an existing task with that same property set, or creates a new one. It then
 * writes values back through UpdateProperty and sets the reminder properties directly. Sentinels
 * tie the two directions together: a missing completion date becomes DateTime.MaxValue inbound,
 * and MaxValue becomes null outbound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Categories;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.Recurrence;
using RenriVel.TimeZone;
using System.Threading;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Schedule.Attendee;
using RenriVel.iCalendar;
using RenriVel.Attachments;

namespace RenriVel.Protocols.Exchange
{
    internal class ExchangeTaskSynchronizer : ExchangeScheduleSynchronizer<TaskItem>
    {
        /// <summary>
        /// Extended properties in the common MAPI property set, addressed by numeric id;
        /// GetPropertySet requests them and both conversions read or write them.
        /// </summary>
        private static ExtendedPropertyDefinition ReminderSignalTimeProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Common, 0x8560, MapiPropertyType.SystemTime);
        private static ExtendedPropertyDefinition ReminderTimeProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Common, 0x8502, MapiPropertyType.SystemTime);
        private static ExtendedPropertyDefinition IsReminderSetProperty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Common, 0x8503, MapiPropertyType.Boolean);

        public ExchangeTaskSynchronizer(ExchangeAccount account)
            : base(account)
        {
        }

        protected override PropertySet GetPropertySet(ExchangeService service, string itemClass)
        {
            return new PropertySet(
                BasePropertySet.IdOnly,
                ItemSchema.Sensitivity,
                ItemSchema.Categories,
                ItemSchema.Subject,
                ItemSchema.Body,
                TaskSchema.CompleteDate,
                TaskSchema.DueDate,
                TaskSchema.Recurrence,
                TaskSchema.StartDate,
                TaskSchema.Status,
                ItemSchema.DateTimeCreated,
                TaskSchema.PercentComplete,
                TaskSchema.IsRecurring,
                IsReminderSetProperty,
                ReminderTimeProperty,
                ReminderSignalTimeProperty
                );
        }

        /// <summary>
        /// Yields at most one TaskItem. It yields nothing when the item is not an Exchange task or
        /// its recurrence is a daily, weekly or monthly regeneration pattern.
        /// </summary>
        protected override IEnumerable<TaskItem> ConvertApplicationData(ExchangeService service, Item item, CancellationToken cancellationToken)
        {
            Microsoft.Exchange.WebServices.Data.Task exchangeTask = item as Microsoft.Exchange.WebServices.Data.Task;

            if (exchangeTask != null)
            {
                // Any status not matched by the switch below keeps NoStatus.
                var status = Schedule.ScheduleStatus.NoStatus;
                var categories = new List<ICategory>();
                if (exchangeTask.Categories != null)
                    categories.AddRange(exchangeTask.Categories.Select(
                        c => CategoriesManager.Instance.GetCategory(c, CategoryParentTypes.Task)));
                // Deferred maps to Cancelled and WaitingOnOthers maps to NeedsAction; NotStarted
                // maps explicitly to NoStatus.
                switch (exchangeTask.Status)
                {
                    case Microsoft.Exchange.WebServices.Data.TaskStatus.Completed:
                        status = Schedule.ScheduleStatus.Completed;
                        break;
                    case Microsoft.Exchange.WebServices.Data.TaskStatus.Deferred:
                        status = Schedule.ScheduleStatus.Cancelled;
                        break;
                    case Microsoft.Exchange.WebServices.Data.TaskStatus.InProgress:
                        status = Schedule.ScheduleStatus.InProcess;
                        break;
                    case Microsoft.Exchange.WebServices.Data.TaskStatus.NotStarted:
                        status = Schedule.ScheduleStatus.NoStatus;
                        break;
                    case Microsoft.Exchange.WebServices.Data.TaskStatus.WaitingOnOthers:
                        status = Schedule.ScheduleStatus.NeedsAction;
                        break;
                }

                // Don't synchronize regenerating rules into the internal model
                if (!exchangeTask.IsRecurring ||
                    exchangeTask.Recurrence == null ||
                    !((exchangeTask.Recurrence is Recurrence.DailyRegenerationPattern) ||
                      (exchangeTask.Recurrence is Recurrence.MonthlyRegenerationPattern) ||
                      (exchangeTask.Recurrence is Recurrence.WeeklyRegenerationPattern))
                    )
                {
                    // The recurrence is converted with a fixed one-second window starting at
                    // DateTime.MinValue in the local zone. Start and due dates are passed both
                    // converted from UTC to local time and as UTC. A missing start or due date
                    // becomes default(DateTime), while a missing completion date becomes MaxValue.
                    var composer = new TaskComposer(null, (exchangeTask.IsRecurring ?
                        ConvertRecurrence(service.RequestedServerVersion, exchangeTask.Recurrence, null, null, DateTime.MinValue, DateTime.MinValue.AddSeconds(1), System.TimeZoneInfo.Local) : null),
                        exchangeTask.DateTimeCreated, 
                        TimeZoneConvert.ConvertTimeFromUtc(System.TimeZoneInfo.Local, exchangeTask.StartDate.GetValueOrDefault()),
                        exchangeTask.StartDate.GetValueOrDefault(),
                        System.TimeZoneInfo.Local,
                        TimeZoneConvert.ConvertTimeFromUtc(System.TimeZoneInfo.Local, exchangeTask.DueDate.GetValueOrDefault()),
                        exchangeTask.DueDate.GetValueOrDefault(),
                        System.TimeZoneInfo.Local,
                        exchangeTask.CompleteDate.GetValueOrDefault(DateTime.MaxValue),
                        (int)exchangeTask.PercentComplete,
                        status,
                        exchangeTask.Subject ?? string.Empty,
                        GetBody(exchangeTask),
                        string.Empty,
                        (Calendar)null,
                        categories,
                        null,
                        string.Empty, 
                        null,
                        SensitivityToScheduleClass(exchangeTask.Sensitivity),
                        Schedule.ScheduleTransparency.None,
                        new TimeSpan(-1),
                        DateTime.MaxValue,
                        DateTime.MinValue,
                        DateTime.MinValue,
                        TimeZone.TimeZoneConvert.Floating,
                        (IList<IAttachment>)null);
                    // Rule boundaries are computed only when a recurrence was converted;
                    // non-recurring tasks have none.
                    if (composer.Recurrence != null)
                        composer.Recurrence.CalculateRuleBoundaries();
                    // Keeps the Exchange unique id and change key alongside the composed task.
                    var taskItem = new TaskItem(composer, account, item.Id.UniqueId, item.Id.ChangeKey);

                    // The reminder comes from the extended properties. When a property appears
                    // more than once, the last matching value wins.
                    var nextReminder = DateTime.MinValue;
                    var reminderSet = false;
                    foreach (var extendedProperty in exchangeTask.ExtendedProperties)
                    { 
                        if (extendedProperty.PropertyDefinition.Equals(IsReminderSetProperty))
                        {
                            reminderSet = (bool)extendedProperty.Value;
                        }
                        else if (extendedProperty.PropertyDefinition.Equals(ReminderTimeProperty))
                        {
                            nextReminder = (DateTime)extendedProperty.Value;
                        }
                    }
                    // NextReminder is set only when the flag is true and the time is UTC;
                    // otherwise it keeps whatever TaskItem assigned.
                    if (reminderSet && nextReminder.Kind == DateTimeKind.Utc)
                        taskItem.NextReminder = nextReminder;

                    yield return taskItem;
                }
            }
        }

        /// <summary>
        /// Builds the Exchange task to send for an application task and returns it without saving.
        /// </summary>
        protected override Item ConvertApplicationData(ExchangeService service, TaskItem item, Func<TaskItem, IEnumerable<TaskItem>> getChildren)
        {
            PropertySet propertySet = this.GetPropertySet(service, "IPM.Task");
            // An existing task is loaded with the same property set so its current values can be
            // compared; a task without a unique id starts as a new item.
            Microsoft.Exchange.WebServices.Data.Task task = item.DataObject.UniqueId != null ? Microsoft.Exchange.WebServices.Data.Task.Bind(service, new ItemId((string)item.DataObject.UniqueId), propertySet) :
                new Microsoft.Exchange.WebServices.Data.Task(service);
            if (item.Type == RecurringItemType.Recurring)
            {
                // For recurring tasks the dates come from the rule. The start is the recurrence
                // start converted to UTC in the item's start zone, and the due date is start plus
                // duration. For example, 09:00 UTC with a two-day duration gives a due date two
                // days later at 09:00.
                this.UpdateProperty(task, TaskSchema.StartDate, (i, v) => i.StartDate = v, TimeZoneConvert.ConvertTimeToUtc(item.Recurrence.RecurrenceStart, item.StartTimeZone));
                // Reads task.StartDate, so it must follow the start update above.
                this.UpdateProperty(task, TaskSchema.DueDate, (i, v) => i.DueDate = v, task.StartDate + item.Recurrence.RecurrenceDuration);
                this.UpdateProperty(task, TaskSchema.Recurrence, (i, v) => i.Recurrence = v,
                    ConvertRecurrence(item.StartTimeZone, item.Recurrence));
            }
            else
            {
                // DateTime.MinValue marks an absent date and is written as null, clearing the
                // server value; the recurrence is cleared too.
                this.UpdateProperty(task, TaskSchema.StartDate, (i, v) => i.StartDate = v, item.StartUtc != DateTime.MinValue ? item.StartUtc : (DateTime?)null);
                this.UpdateProperty(task, TaskSchema.DueDate, (i, v) => i.DueDate = v, item.EndUtc != DateTime.MinValue ? item.EndUtc : (DateTime?)null);
                this.UpdateProperty(task, TaskSchema.Recurrence, (i, v) => i.Recurrence = v, (Recurrence)null);
            }
            // MaxValue is the same sentinel the inbound conversion uses for a missing completion
            // date, so it round-trips to null.
            this.UpdateProperty(task, TaskSchema.CompleteDate, (i, v) => i.CompleteDate = v, item.Completed != DateTime.MaxValue ? item.Completed : (DateTime?)null);
            this.UpdateProperty(task, ItemSchema.Subject, (i, v) => i.Subject = v, ExchangeScheduleSynchronizer<TaskItem>.NullIfEmpty(item.Summary));
            // Only a new task or a changed text replaces the body; an empty description is
            // compared and stored as null.
            if (task.IsNew || !object.Equals((object)ExchangeScheduleSynchronizer<TaskItem>.NullIfEmpty(item.Description), (object)task.Body.Text))
                task.Body = new MessageBody(BodyType.Text, NullIfEmpty(item.Description));
            // Category names are compared with the default, case-sensitive string comparer and
            // passed with add and remove delegates on task.Categories.
            UpdateListProperty(task.Categories, item.Categories.Select(c => c.Name).ToArray(), a => task.Categories.Add(a), a => task.Categories.Remove(a), EqualityComparer<string>.Default);
            this.UpdateProperty(task, ItemSchema.Sensitivity, (i, v) => i.Sensitivity = v, ScheduleClassToSensitivity(item.Class));
            this.UpdateProperty(task, TaskSchema.PercentComplete, (i, v) => i.PercentComplete = v, (double)item.PercentComplete);

            // With a reminder, both time properties get NextReminder. Without one, only the flag
            // is cleared and the stored times stay as they were.
            if (item.HasReminder)
            {
                task.SetExtendedProperty(IsReminderSetProperty, true);
                task.SetExtendedProperty(ReminderTimeProperty, item.NextReminder);
                task.SetExtendedProperty(ReminderSignalTimeProperty, item.NextReminder);
            }
            else
            {
                task.SetExtendedProperty(IsReminderSetProperty, false);
            }

            return (Item)task;
        }
    }
}
