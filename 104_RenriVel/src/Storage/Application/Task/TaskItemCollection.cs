/*
 * Holds the tasks of one folder as a schedule collection backed by the task repository, wrapping
 * stored records and recurrence instances as TaskItem objects. A new schedule object becomes a
 * task; it takes the folder's default reminder when its reminder advance is one negative tick, is
 * stored, and then receives its attachments. Removals are forwarded to RemoveRange.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Schedule;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Task
{
	public class TaskItemCollection : ScheduleItemCollection<TaskItem>
	{
		internal TaskItemCollection(Folder folder) : base(folder, FolderType.Task, RepositoryFactory.TaskRepository)
		{
			occurrenceCount = 1;
		}

		protected internal override TaskItem CreateItemObject(IScheduleRepositoryItem storageItem)
		{
			return new TaskItem(GetItemFolder(storageItem), storageItem);
		}

		protected internal override TaskItem CreateVirtualObject(TaskItem parentItem, DateTime recurrenceId)
		{
			return new TaskItem(parentItem, recurrenceId, parentItem.StartTimeZone);
		}

		internal override void RecurringItemOccurrenceRemoved(object sender, TaskItem item)
		{
			// this method allows us to signal to the view that the single occurrence has been removed
			if (recurringItemsList.ContainsKey(item))
			{
				// Only the first generated occurrence is reported, as a removal followed by an
				// addition of the same item, so a listening view replaces it; nothing fires when
				// the task is not tracked as recurring or no occurrences result.
				List<TaskItem> items = GenerateOccurrences(item, false);
	
				if (items.Count > 0)
				{
					TaskItem[] itemsChanged = new TaskItem[] { items[0] };
	
					// fire the events
					OnRemoveItems(sender, new ItemEventArgs<TaskItem>(itemsChanged));
					OnNewItems(sender, new ItemEventArgs<TaskItem>(itemsChanged));
				}
			}
		}

		public override IScheduleObject AddScheduleObject(IScheduleObject item)
		{
			TaskItem task = new TaskItem(item as RenriVel.Schedule.Task.ITask);

			// Only a value of exactly one negative tick is replaced by the folder default; any
			// other value is kept.
			if (task.ReminderAdvance == new TimeSpan(-1))
			{
				task.ReminderAdvance = this.folder.DefaultReminderAdvance;
			}
			
			// The task is stored before the source object's attachments are copied onto it.
			Add(task);

			// suspend events while copying attachments
			task.SuspendScheduling();
			foreach (RenriVel.Attachments.IAttachment attachment in item.Attachments)
			{
				task.Attachments.Add(attachment);
			}
			task.ResumeScheduling();

			return task;
		}

		public override void RemoveScheduleObject(IEnumerable<IScheduleObject> items)
		{
			List<TaskItem> itemsToRemove = new List<TaskItem>();
			foreach (IScheduleObject item in items)
			{
				itemsToRemove.Add(item as TaskItem);
			}
			RemoveRange(itemsToRemove, false, false);
		}

		/// <summary>
		/// The single-item overload wraps the item in an array and reuses the batch removal.
		/// </summary>
		public override void RemoveScheduleObject(IScheduleObject item)
		{
			RemoveScheduleObject(new IScheduleObject[] { item }); ;
		}
	}
}
