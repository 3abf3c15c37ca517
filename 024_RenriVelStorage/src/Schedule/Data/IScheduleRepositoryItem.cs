using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Data;
using RenriVel.VObject;

namespace RenriVel.Storage.Schedule.Data;

public interface IScheduleRepositoryItem : 
    IRepositoryItemWithFolder,
    ISynchronizableRepositoryItem,
    ICategorizableRepositoryItem
{
    /// <summary>
    /// Lock held while reading or changing several related fields, so that Start, StartUtc and
    /// StartLocal stay consistent with each other.
    /// </summary>
    Lock InstanceLock { get; }

    /// <summary>
    /// Zero-based? No: identifier of the item this one belongs to, such as the master of an
    /// overridden occurrence.
    /// </summary>
    ulong ParentItem { get; set; }

    /// <summary>
    /// Start date/time of the event in UTC.
    /// </summary>
    DateTime Start { get; set; }

    /// <summary>
    /// Start and StartUtc, StartLocal and StartTimeZone describe one instant; changing one without
    /// the others leaves them disagreeing.
    /// </summary>
    DateTime StartUtc { get; set; }

    DateTime StartLocal { get; set; }

    TimeZoneInfo StartTimeZone { get; set; }

    /// <summary>
    /// End date/time of the event in UTC.
    /// </summary>
    DateTime End { get; set; }

    DateTime EndUtc { get; set; }

    DateTime EndLocal { get; set; }

    TimeZoneInfo EndTimeZone { get; set; }

    RecurringItemType Type { get; set; }

    // Recurrence rule.
    IRepositoryRecurrenceRule Recurrence { get; }

    /// <summary>
    /// The start date/time of the change, used to identify the change.
    /// The start time must be the original event's start time/date.
    /// This is set via the "RECURRENCE-ID" property.
    /// </summary>
    DateTime RecurrenceId { get; set; }

    /// <summary>
    /// RecurrenceId must equal the master's original occurrence start, not the moved start, or the
    /// override no longer matches.
    /// </summary>
    DateTime RecurrenceIdUtc { get; set; }

    TimeZoneInfo RecurrenceIdTimeZone { get; set; }

    // A mask with flags that are indicating some special attributes of the event.
    ScheduleObjectFlags Flags { get; set; }

    // The time the object was first created on the client.
    DateTime Created { get; set; }

    /// <summary>
    /// The time at which a task was completed. Only used in TODO items.
    /// </summary>
    DateTime Completed { get; set; }

    // Short summary of event.
    string Summary { get; set; }

    // Full description of event.
    string Description { get; set; }

    // Location of object.
    string Location { get; set; }

    // Associated reminders.
    IList<ScheduleReminder> ScheduleReminders { get; }

    // The advance duration time of the reminder.
    TimeSpan ReminderAdvance { get; }

    // The date time of the next reminder instance.
    DateTime NextReminder { get; set; }

    // List of Attendees
    ICollection<Attendee> Attendees { get; }

    // Name of organizer.
    string? OrganizerDisplayName { get; set; }

    // Email address of organizer.
    Uri? OrganizerAddress { get; set; }

    Uri? OrganizerSentBy { get; set; }

    // The semantic classification of the object
    ScheduleClass Class { get; set; }

    // The semantic transparency of the object
    ScheduleTransparency Transparency { get; set; }

    /// <summary>
    /// Percentage of a task done, expected in the range 0 to 100.
    /// </summary>
    byte PercentComplete { get; set; }

    // The overall workflow status of the event.
    ScheduleStatus Status { get; set; }

    string ComponentUid { get; set; }

    /// <summary>
    /// Sequence number of the component; a higher value marks a newer revision of the same
    /// ComponentUid.
    /// </summary>
    int ComponentSequence { get; set; }

    DateTime ComponentDtStamp { get; set; }

    DateTime LastModified { get; set; }

    // https://datatracker.ietf.org/doc/html/draft-ietf-calext-ical-online-meetings
    string OnlineMeetingConfigurationUid { get; set; }

    // Used by event providers to identify
    // the online meeting.
    object OnlineMeetingId { get; set; }

    // Used by event providers to join the online meeting.
    Uri? OnlineMeetingUri { get; set; }

    string Comment { get; set; }

    Calendar? Calendar { get; set; }

    string Method { get; set; }

    void HackForOrphanedItems();
}
