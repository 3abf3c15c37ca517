using System;
using RenriVel.Accounts;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Event
{
	/// <summary>
	/// A calendar event stored in a folder: a schedule item whose occurrences span from start to
	/// end.
	/// </summary>
	public class EventItem : ScheduleItem<EventItem>, IEvent, IItemCreation<EventItem, IScheduleRepositoryItem>, ITodoItem
	{
		// In the to-do list an event is due at its local start; an event is never completed.
		DateTime ITodoItem.Due => StartLocal;
		DateTime ITodoItem.Date2 => EndLocal;
		bool ITodoItem.DateOnly => IsAllDay();
		bool ITodoItem.IsCompleted { get => false; set { } }

		/// <summary>Virtual occurrence of parentItem at recurrenceId.</summary>
		internal EventItem(EventItem parentItem, DateTime recurrenceId, TimeZoneInfo recurrenceIdTimeZone)
			: base(parentItem, recurrenceId, recurrenceIdTimeZone)
		{
		}

		/// <summary>Wraps a stored event of folder.</summary>
		internal EventItem(Folder folder, IScheduleRepositoryItem storageItem)
			: base(folder, storageItem)
		{
		}

		/// <summary>A new, empty event.</summary>
		public EventItem()
		{
		}

		/// <summary>A new event copied from item.</summary>
		public EventItem(IEvent item)
			: base(item, null!, null!)
		{
		}

		/// <summary>A new event copied from item; makeSingleFromOccurrence detaches an occurrence into a single event.</summary>
		public EventItem(IEvent item, bool makeSingleFromOccurrence)
			: base(item, null!, null!, makeSingleFromOccurrence)
		{
		}

		/// <summary>A new event copied from item, carrying the server's unique and version ids.</summary>
		public EventItem(IEvent item, string uniqueId, string versionId, bool makeSingleFromOccurrence = false)
			: base(item, uniqueId, versionId, makeSingleFromOccurrence)
		{
		}

		/// <summary>
		/// A new event copied from item for an account's server ids. The item takes its account from
		/// the folder it is added to.
		/// </summary>
		public EventItem(IEvent item, IAccount account, string uniqueId, string versionId)
			: base(item, uniqueId, versionId)
		{
		}

		public static EventItem Create(Folder folder, IScheduleRepositoryItem storageItem) => new EventItem(folder, storageItem);

		public static EventItem CreatePlaceholder() => new EventItem();

		public override EventItem CreateOccurrenceItem(DateTime recurrenceId)
			=> new EventItem(this, recurrenceId, StartTimeZone);

		/// <summary>Whether the event's account lets the meeting invitation itself be forwarded.</summary>
		public bool CanForward() => Account is ISchedulingAccount schedulingAccount && schedulingAccount.SupportsMeetingInvitationForward(this);
	}
}
