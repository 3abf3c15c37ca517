using System;
using System.Security;
using System.Collections.Generic;
using RenriVel.Storage.Data;
using RenriVel.iCalendar;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Contact;
using RenriVel.Security.Cryptography;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a schedule object as stored in a repository.
	/// </summary>
	public interface IScheduleRepositoryItem : IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem, ICategorizableRepositoryItemInternal
	{
		/// <summary>
		/// Gets the underlying lock object instance.
		/// </summary>
		object InstanceLock { get;}

		/// <summary>
		/// Gets or sets the parent item for this instance.
		/// </summary>
		ulong ParentItem { get; set; }

		/// <summary>
		/// Gets or sets an implementation defined start date for either <see cref="IScheduleRepositoryItem"/> or 
		/// <see cref="Recurrence"/> depending on this instance is a schedule item or within a recurring item 
		/// according to the <see cref="ScheduleObjectFlags.RecurringMask"/>.
		/// </summary>
		DateTime Start { get; set;}
		/// <summary>
		/// UTC and local forms of Start, with the zone that links them.
		/// </summary>
		DateTime StartUtc { get; set;}
		DateTime StartLocal { get; set;}
		TimeZoneInfo StartTimeZone { get; set;}

		/// <summary>
		/// Gets or sets an implementation defined end date for either <see cref="IScheduleRepositoryItem"/> or 
		/// <see cref="Recurrence"/> depending on this instance is a schedule item or within a recurring item 
		/// according to the <see cref="ScheduleObjectFlags.RecurringMask"/>.
		/// </summary>
		DateTime End { get; set;}
		/// <summary>
		/// UTC and local forms of End.
		/// </summary>
		DateTime EndUtc { get; set;}
		DateTime EndLocal { get; set;}
		/// <summary>
		/// Gets or sets the time zone for the current instance.
		/// </summary>
		TimeZoneInfo EndTimeZone { get;set;}

		/// <summary>
		/// Whether this is a plain item, a master or an instance of a recurring series.
		/// </summary>
		RecurringItemType Type { get;set;}
		/// <summary>
		/// Rule of the series when the item is recurring.
		/// </summary>
		IRepositoryRecurrenceRule Recurrence { get;}
		/// <summary>
		/// Identifies the occurrence this instance overrides, with its UTC form and zone.
		/// </summary>
		DateTime RecurrenceId { get;set;}
		DateTime RecurrenceIdUtc { get; set;}
		TimeZoneInfo RecurrenceIdTimeZone { get; set;}
		
		/// <summary>
		/// State flags, including the recurring mask that decides how Start and End are read.
		/// </summary>
		ScheduleObjectFlags Flags { get;set;}
		
		/// <summary>
		/// Creation and completion times.
		/// </summary>
		DateTime Created { get; set;}
		DateTime Completed { get; set;}
		
		/// <summary>
		/// Gets or sets a short summary of the schedule item.
		/// </summary>
		string Summary {get;set;}
		
		/// <summary>
		/// Gets or sets a long descriptive body.
		/// </summary>
		string Description { get; set;}

		/// <summary>
		/// Gets or sets a descriptive location.
		/// </summary>
		string Location { get; set;}
		
		/// <summary>
		/// Gets or sets an <see cref="TimeSpan"/> representing the time ahead of when 
		/// <see cref="ReminderAdvance"/> taking place.
		/// </summary>
		TimeSpan ReminderAdvance { get; set;}
		
		/// <summary>
		/// Gets or sets the next time a reminder action should take place.
		/// </summary>
		DateTime NextReminder { get; set;}
		
		/// <summary>
		/// Gets the attendees belonging to the schedule item.
		/// </summary>
		ICollection<Attendee> Attendees { get;}
		
		/// <summary>
		/// Organizer name, address and sent-by address.
		/// </summary>
		string OrganizerDisplayName { get; set;}
		Uri OrganizerAddress { get; set;}
		Uri OrganizerSentBy { get; set;}

		/// <summary>
		/// Sensitivity and free-busy transparency.
		/// </summary>
		ScheduleClass Class { get;set;}
		ScheduleTransparency Transparency { get; set;}
		
		/// <summary>
		/// Gets or sets a value determining tentative completion of the schedule item.
		/// </summary>
		byte PercentComplete { get; set;}
		
		/// <summary>
		/// Gets or sets the state of the scheduled object instance.
		/// </summary>
		ScheduleStatus Status { get;set;}

		/// <summary>
		/// iCalendar uid, sequence and stamp used to match updates to this component.
		/// </summary>
		string ComponentUid { get; set; }
		int ComponentSequence { get;set;}
		DateTime ComponentDtStamp { get;set;}
		DateTime LastModified { get; set;}

		/// <summary>
		/// Calendar object this item belongs to.
		/// </summary>
		Calendar Calendar { get; set; }

		/// <summary>
		/// iCalendar method that came with the item.
		/// </summary>
		string Method { get;set;}

		/// <summary>
		/// Adds attendees through the repository and returns them; the Remove method returns
		/// whether they were removed.
		/// </summary>
		IEnumerable<Attendee> AddAttendee(IEnumerable<Attendee> items);
		bool RemoveAttendee(IEnumerable<Attendee> items);
	}
}
