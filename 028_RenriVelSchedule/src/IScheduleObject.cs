/*
 * Defines the members a schedule item exposes on top of recurrence and attachment support: timing
 * and text fields, attendees and organizer, classification, reminder state with dismiss and snooze
 * operations, component identity values such as UID, sequence and timestamp, and conversion to and
 * from a Calendar. Attendees, reminders and category names are get-only collections, so callers
 * change their contents rather than replace them.
 */
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using System;
using System.Collections.Generic;

namespace RenriVel.Schedule
{
    public interface IScheduleObject : IRecurringItem, IAttachmentsItem
    {
        DateTime Created { get; set; }
        TimeSpan Duration { get; set; }
        string Summary { get; set; }
        string Description { get; set; }
        string Location { get; set; }
        ICollection<Attendee.Attendee> Attendees { get; }
        string OrganizerDisplayName { get; set; }
        Uri OrganizerAddress { get; set; }
        Uri OrganizerSentBy { get; set; }
        ScheduleClass Class { get; set; }
        ScheduleStatus Status { get; set; }
        ScheduleTransparency Transparency { get; set; }
        IList<ScheduleReminder> ScheduleReminders { get; }
        TimeSpan ReminderAdvance { get; set; }
        DateTime NextReminder { get; set; }
        DateTime NextReminderLocal { get; set; }
        /// <summary>
        /// Read-only, unlike the settable next-reminder times above it.
        /// </summary>
        DateTime RemindedStart { get; }
        bool HasReminder { get; set; }
        void DismissReminder();
        void SnoozeReminder(TimeSpan snoozeTime);
        bool IsSnoozed();
        void UpdateNextReminder(DateTime boundary, ReminderBoundaryType type);
        string ComponentUid { get; }
        int ComponentSequence { get; }
        DateTime ComponentDtStamp { get; }
        DateTime LastModified { get; }
        Calendar OriginalCalendar { get; }
        string Method { get; }
        bool IsInvitation { get; }
        void UpdateSequence();
        /// <summary>
        /// The callback defaults to null and the options to None, so callers may pass only the
        /// calendar and the component to apply.
        /// </summary>
        void UpdateObject(Calendar calendarObject, ScheduleComponent updatingComponent, Action updateCallback = null, ScheduleConvertOptions options = ScheduleConvertOptions.None);
        /// <summary>
        /// Member that builds the calendar with instance scope and no convert options on
        /// every read, so each access may return a new object.
        /// </summary>
        Calendar Calendar { get; }
        /// <summary>
        /// Calling this with no arguments requests the same scope and options that the Calendar
        /// property uses.
        /// </summary>
        Calendar GetCalendar(CalendarScope scope = CalendarScope.Instance, ScheduleConvertOptions convertOptions = ScheduleConvertOptions.None);
        bool HasAttachments { get; }
        bool PreviouslyScheduled { get; set; }
        string OnlineMeetingConfigurationUid { get; set; }
        object OnlineMeetingId { get; set; }
        Uri OnlineMeetingUri { get; set; }
        string Comment { get; set; }
        ISynchronizedSet<string> CategoryNames { get; }

        /// <summary>
        /// Lets implementers react to reminder changes; those that need no reaction leave it empty.
        /// </summary>
        void OnScheduleRemindersChanged();
    }
}
