/*
 * Schedule-item collection bound to a folder's event repository: it wraps storage rows and
 * recurrence occurrences as EventItem objects, converts incoming schedule objects into stored
 * events with a defaulted reminder and copied attachments, removes events in bulk, and exposes a
 * free/busy view over itself.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Event
{
	public class EventItemCollection : ScheduleItemCollection<EventItem>
	{
		/// <summary>
		/// Throws InvalidOperationException when the folder has no event repository, so a
		/// constructed collection always has one.
		/// </summary>
		internal EventItemCollection(Folder folder) : base(folder, FolderType.Event,
			folder.ItemRepositories.EventRepository ?? throw new InvalidOperationException($"Folder {folder.DisplayPath} does not have events repository.")) { }

		public override ItemType ItemType => ItemType.Event;

		protected internal  override EventItem CreateItemObject(IScheduleRepositoryItem storageItem)
		{
			return new EventItem(GetItemFolder(storageItem), storageItem);
		}

		/// <summary>
		/// Builds an in-memory occurrence of a recurring parent at recurrenceId, reusing the
		/// parent's start time zone.
		/// </summary>
		protected internal EventItem CreateVirtualObject(EventItem parentItem, DateTime recurrenceId)
		{
			return new EventItem(parentItem, recurrenceId, parentItem.StartTimeZone);
		}

		public IFreebusyInfo FreebusyInformation
		{
			get { return new FreebusyInfo(this); }
		}

		public override IScheduleObject AddScheduleObject(IScheduleObject item)
		{
			EventItem e = new EventItem((object)item as RenriVel.Schedule.Event.IEvent);
			// A reminder advance of exactly minus one tick is replaced by the folder's default
			// before the item is stored.
			if (e.ReminderAdvance == new TimeSpan(-1))
			{
				e.ReminderAdvance = folder.DefaultReminderAdvance;
			}
			Add(e);

			// don't add attachments in constructor, as it won't be possible to save them to folder then
			e.SuspendScheduling();
			foreach (RenriVel.Attachments.IAttachment a in item.Attachments) 
				e.Attachments.Add(a);
			e.ResumeScheduling();

			return e;
		}

		public override void RemoveScheduleObject(IEnumerable<IScheduleObject> items, bool addExceptions)
		{
			List<EventItem> itemsToRemove = new List<EventItem>();
			foreach (IScheduleObject o in items)
			{
				itemsToRemove.Add(o as EventItem);
			}

			// Removal is not cancellable here, and addExceptions is forwarded unchanged.
			RemoveRange(itemsToRemove, System.Threading.CancellationToken.None, false, addExceptions);
		}

		public void RemoveScheduleObject(IScheduleObject item)
		{
			RemoveScheduleObject(new IScheduleObject[] { item }, false);
		}
	}
}
