namespace RenriVel.Schedule
{
	using System;
	using System.Collections.Generic;

	using RenriVel.Attachments;
	using RenriVel.Categories;
	using RenriVel.iCalendar;
	using RenriVel.Schedule.Attendee;
	using RenriVel.Schedule.Recurrence;
	using System.ComponentModel;


	/// <summary>
	/// Scheduled object interface. Scheduled objects are all objects, that are about to occur at time-span
	/// in future. They usually have alarms/reminder set. Standard scheduled objects are events and tasks.
	/// </summary>
    public interface IScheduleObject : IRecurringItem, IAttachmentsItem, ICategorizableItem
    {
		/// <summary>
		/// When object was created
		/// </summary>
		DateTime Created { get; set; }
		/// <summary>
		/// Gets object duration
		/// </summary>
		TimeSpan Duration { get; set; }
		/// <summary>
		/// Gets or sets object title/basic description.
		/// </summary>
		string Summary { get; set; }
		/// <summary>
		/// Gets or sets object basic description.
		/// </summary>
		string Description { get; set; }
		/// <summary>
		/// Gets or sets object location.
		/// </summary>
		string Location { get; set; }
        /// <summary>
        /// Gets attendees collection. Attendees are not organizer. Organizer is accessible via OrganizerDisplayName,
        /// OrganizerEmail and OrganizerSentBy.
        /// </summary>
        ICollection<IAttendee> Attendees { get; }
        /// <summary>
        /// Gets or sets organizer display name.
        /// </summary>
        string OrganizerDisplayName { get; set; }
        /// <summary>
        /// Gets or sets organizer e-mail address.
        /// </summary>
        Uri OrganizerAddress { get; set; }
		/// <summary>
		/// Gets or sets organizer who represents original organizer. Organizer should not send
		/// invitations to attendees and should send invitation to this address instead.
		/// </summary>
		Uri OrganizerSentBy { get; set; }
		/// <summary>
		/// Gets or sets object privacy classification.
		/// </summary>
		ScheduleClass Class { get; set; }
		/// <summary>
		/// Gets or sets object progress status.
		/// </summary>
		ScheduleStatus Status { get; set; }
		/// <summary>
		/// Object transparency to other agents. Busy or Free in some other terms.
		/// </summary>
		ScheduleTransparency Transparency { get; set; }
		/// <summary>
		/// Gets or sets object reminder/alarm time.
		/// </summary>
        TimeSpan ReminderAdvance { get; set; }
		/// <summary>
		/// Gets next alarm time. Returns DateTime.MinValue if reminder has expired.
		/// </summary>
		DateTime NextReminder { get; set; }
		/// <summary>
		/// Gets next alarm time converted to local time. Returns DateTime.MinValue if reminder has expired.
		/// </summary>
		DateTime NextReminderLocal { get; set; }
		/// <summary>
		/// When is the reminder set to occur;
		/// </summary>
		DateTime RemindedStart { get; }
		/// <summary>
		/// Determines whether object has reminder at all.
		/// </summary>
		bool HasReminder { get; set; }
		/// <summary>
		/// Dismisses reminder (does not have repeat action)
		/// </summary>
		void DismissReminder();
		/// <summary>
		/// Sets next reminded occurrence in future.
		/// </summary>
		/// <param name="snoozeTime">Time span for how long reminder should be postponed. This is then added to "Now" property.</param>
		void SnoozeReminder(TimeSpan snoozeTime);
		/// <summary>
		/// Determines, whether object is snoozed.
		/// </summary>
		/// <returns></returns>
		bool IsSnoozed();
		/// <summary>
		/// Updates next reminder information, taking into account snooze reminders.
		/// </summary>
		/// <param name="remindedStartRange"></param>
		void UpdateNextReminder(DateTime remindedStartRange);

		/// <summary>
		/// Gets object unique identifier.
		/// </summary>
		string ComponentUid { get; }
		/// <summary>
		/// Gets object sequence. This number is incremented every time when object is modified.
		/// Organizer sets initial sequence of object to: 0. High sequence numbers take precedense over lower
		/// sequence values.
		/// </summary>
		int ComponentSequence { get; }
		/// <summary>
		/// Time Instance indicates time stamp of the state of original iCalendar object preferably when it is created.
		/// It is used to determine different states of the object.
		/// </summary>
		DateTime ComponentDtStamp { get; }
		/// <summary>
		/// Gets local time stamp when the object state was last modified.
		/// </summary>
		DateTime LastModified { get; }

		/// <summary>
		/// Gets original scheduler object. This object contains unbrocken chain of schedule component properties.
		/// </summary>
		Calendar OriginalCalendar { get; }

		/// <summary>
		/// Gets calendaring method of iTIP object.
		/// </summary>
		string Method { get; }

		/// <summary>
		/// Updates object sequence. To be used only by organizer. Organizer sets initial sequence of object to: 0.
		/// Only modification, that is important for agents other that organizer should be made. E.g. Summary,
		/// Description, Location, Start (RecurrenceId) time etc. Only RSVP status changes should not cause sequence
		/// to be updated. Status changes are not important for organizer, since organizers counts replies anyway.
		/// </summary>
		void UpdateSequence();

		/// <summary>
		/// Updates schedule object with calendar component values that are important for other agents.
		/// </summary>
		void UpdateObject(Calendar calendarObject, ScheduleComponent updatingComponent);

		/// <summary>
		/// Gets standard calendar object, containing all properties, that are transferred in scheduling.
		/// </summary>
		/// <remarks>
		///	Contains VTODO/VEVENT and VTIMEZONE objects.
		/// </remarks>
		Calendar Calendar { get; }
		/// <summary>
		/// Gets calendar with data based on specified scope.
		/// </summary>
		/// <param name="scope"></param>
		/// <returns></returns>
		Calendar GetCalendar(CalendarScope scope);

		/// <summary>
		/// Determines whether item has any attachments.
		/// </summary>
		bool HasAttachments { get; }

		/// <summary>
		/// Gets or sets, whether iTip message was ever scheduled. After scheduling of object is done, this should be set to
		/// true.
		/// </summary>
		bool PreviouslyScheduled { get; set; }
	}

	/// <summary>
	/// Defines which calendar parts should be returned.
	/// </summary>
	public enum CalendarScope
	{
		/// <summary>
		/// Only instance in question
		/// </summary>
		Instance,
		/// <summary>
		/// Requested instance with all following instances
		/// </summary>
		Maximum
	}

	/// <summary>
	/// Defines generation options.
	/// </summary>
	[Flags]
	public enum ScheduleConvertOptions
	{
		/// <summary>
		/// Indicates that the master event RRule or RDates have been updated in the schedule object and are used to
		/// update the recurrence ID of the scheduled component.
		/// </summary>
		UpdateRecurrenceId = 0x0001,
		/// <summary>
		/// Indicates whether last modified time of the scheduled object should always be set to schedule object master component,
		/// or should be set to the component being last updated.
		/// </summary>
		LastAckInMainComponent = 0x0002,
		/// <summary>
		/// Prevents creating absolute alarms on task components. Instead generates relative alarms.
		/// </summary>
		AvoidAbsoluteAlarms = 0x0004,
		/// <summary>
		/// Emits the Outlook busy-status property alongside transparency.
		/// </summary>
		XOutlookBusyStatus = 0x0008,
		/// <summary>
		/// Writes all-day items as DATE values rather than DATE-TIME.
		/// </summary>
		AllDayAsDate = 0x0010,
		AvoidAcknowledgedFutureValue = 0x0020,
		RenameTimezonesToOlson = 0x0040,
		AvoidRelativeTaskAlarms = 0x0080,
	}

	/// <summary>
	/// The local user's role toward the object; Independent means an item with no scheduling
	/// partners.
	/// </summary>
	public enum ScheduleUserRole
	{
		Independent,
		Attendee,
		Organizer
	}
	/// <summary>
	/// Privacy classification.
	/// </summary>
	public enum StandardScheduleClass
	{
		/// <summary>
		/// Unspecified
		/// </summary>
		None,
		/// <summary>
		/// Publicly available object details
		/// </summary>
		Public,
		/// <summary>
		/// Object visible only to owners
		/// </summary>
		Private,
		/// <summary>
		/// Only private or public stripped data (not implemented)
		/// </summary>
		Confidential
	}
	/// <summary>
	/// Describes status of schedule object
	/// </summary>
	public enum ScheduleStatus
	{
		/// <summary>
		/// Unspecified status.
		/// </summary>
		NoStatus = 1,
		/// <summary>
		/// Indicates event in calendar pending response of an "Attendee". Only used by "VTODO".
		/// </summary>
		NeedsAction,
		/// <summary>
		/// Indicates certain, completed event. Only used by "VTODO".
		/// </summary>
		Completed,
		/// <summary>
		/// Indicates event that has begun - but has not yet been completed. Only used by "VTODO".
		/// </summary>
		InProcess,
		/// <summary>
		/// Indicates cancelled event
		/// </summary>
		Cancelled,
		/// <summary>
		/// Indicates tentative event
		/// </summary>
		Tentative,
		/// <summary>
		/// Indicates confirmed event
		/// </summary>
		Confirmed
	}

	/// <summary>
	/// Describes Free/Busy status of scheduled object.
	/// </summary>
	public enum ScheduleTransparency
	{
		/// <summary>
		/// No information specified
		/// </summary>
		None,
		/// <summary>
		/// Object visible in free/busy calendar
		/// </summary>
		Opaque,
		/// <summary>
		/// Object transparent in free/busy calendar
		/// </summary>
		Transparent,
		/// <summary>
		/// Object visible in free/busy calendar as tentative item
		/// </summary>
		Tentative,
		/// <summary>
		/// Block as out of office
		/// </summary>
		OutOfOffice
	}
}
