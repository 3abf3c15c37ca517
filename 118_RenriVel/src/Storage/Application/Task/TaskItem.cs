using System;
using RenriVel.Accounts;
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Task
{
	/// <summary>
	/// A task stored in a folder: a schedule item that also keeps its completion time and how much
	/// of it is done.
	/// </summary>
	public class TaskItem : ScheduleItem<TaskItem>, ITask, IItemCreation<TaskItem, IScheduleRepositoryItem>, ITodoItem
	{
		// In the to-do list a task is due at its local end.
		DateTime ITodoItem.Due => EndLocal;
		DateTime ITodoItem.Date2 => StartLocal;
		bool ITodoItem.DateOnly => IsAllDay();

		/// <summary>Virtual occurrence of parentItem at recurrenceId.</summary>
		internal TaskItem(TaskItem parentItem, DateTime recurrenceId, TimeZoneInfo recurrenceIdTimeZone)
			: base(parentItem, recurrenceId, recurrenceIdTimeZone)
		{
		}

		/// <summary>Wraps a stored task of folder.</summary>
		internal TaskItem(Folder folder, IScheduleRepositoryItem storageItem)
			: base(folder, storageItem)
		{
		}

		/// <summary>A new, empty task.</summary>
		public TaskItem()
		{
		}

		/// <summary>A new task copied from item.</summary>
		public TaskItem(ITask item)
			: this(item, null!, null!)
		{
		}

		/// <summary>A new task copied from item; makeSingleFromOccurrence detaches an occurrence into a single task.</summary>
		public TaskItem(ITask item, bool makeSingleFromOccurrence)
			: this(item, null!, null!, makeSingleFromOccurrence)
		{
		}

		/// <summary>
		/// A new task copied from item, carrying the server's unique and version ids. The schedule
		/// copy leaves the task fields empty, so completion and progress are copied here.
		/// </summary>
		public TaskItem(ITask item, string uniqueId, string versionId, bool makeSingleFromOccurrence = false)
			: base(item, uniqueId, versionId, makeSingleFromOccurrence)
		{
			dataObject.Completed = item.Completed;
			dataObject.PercentComplete = (byte)item.PercentComplete;
		}

		/// <summary>
		/// A new task copied from item for an account's server ids. The item takes its account from
		/// the folder it is added to.
		/// </summary>
		public TaskItem(ITask item, IAccount account, string uniqueId, string versionId)
			: this(item, uniqueId, versionId)
		{
		}

		public static TaskItem Create(Folder folder, IScheduleRepositoryItem storageItem) => new TaskItem(folder, storageItem);

		public static TaskItem CreatePlaceholder() => new TaskItem();

		/// <summary>
		/// The sort keys of the task lists' own columns (completion, progress, status, the to-do order of the due
		/// date with an unset date last); the other fields are the schedule item's.
		/// </summary>
		public override IComparable? GetKeyFromObject(RenriVel.Storage.Query.SortField? field)
		{
			if (field?.Expression == RenriVel.Storage.Task.Query.TaskSort.Completed.Expression)
				return Completed;
			if (field?.Expression == RenriVel.Storage.Task.Query.TaskSort.PercentComplete.Expression)
				return (long)PercentComplete;
			if (field?.Expression == RenriVel.Storage.Task.Query.TaskSort.Status.Expression)
				return (long)Status;
			if (field?.Expression == RenriVel.Storage.Task.Query.TaskSort.TodoSort.Expression)
				return End == DateTime.MinValue ? DateTime.MaxValue : End;
			return base.GetKeyFromObject(field);
		}

		public override TaskItem CreateOccurrenceItem(DateTime recurrenceId)
			=> new TaskItem(this, recurrenceId, StartTimeZone);

		/// <summary>
		/// When the task was completed; DateTime.MinValue while it is not. An occurrence without
		/// its own value shows the master's.
		/// </summary>
		public DateTime Completed
		{
			get
			{
				if (parentItem != null && dataObject?.Completed is null or { Ticks: 0 })
					return parentItem.dataObject.Completed;

				return dataObject!.Completed;
			}
			set
			{
				if (Completed != value)
				{
					BeginUpdate();
					dataObject!.Completed = value;
					UpdateField("completed");
					EndUpdate();
				}
			}
		}

		/// <summary>
		/// The task is done (the IsCompleted flag, which TaskSort reads); completing it records when
		/// and makes its status Completed, reopening a completed one leaves it without a status.
		/// </summary>
		public bool IsCompleted
		{
			get => (Flags & RenriVel.Storage.Schedule.ScheduleObjectFlags.IsCompleted) != 0;
			set
			{
				if (IsCompleted != value)
				{
					BeginUpdate();
					SetFlags(value ? Flags | RenriVel.Storage.Schedule.ScheduleObjectFlags.IsCompleted : Flags & ~RenriVel.Storage.Schedule.ScheduleObjectFlags.IsCompleted);
					Completed = value ? DateTime.UtcNow : DateTime.MinValue;
					if (value)
						Status = ScheduleStatus.Completed;
					else if (Status == ScheduleStatus.Completed)
						Status = ScheduleStatus.NoStatus;
					EndUpdate();
				}
			}
		}

		/// <summary>
		/// The status the user gives the task: its <see cref="ScheduleItem{T}.Status"/>; the task is
		/// completed exactly while it is Completed.
		/// </summary>
		public ScheduleStatus UserStatus
		{
			get => Status;
			set
			{
				BeginUpdate();
				Status = value;
				IsCompleted = value == ScheduleStatus.Completed;
				EndUpdate();
			}
		}

		/// <summary>How much of the task is done, 0 to 100.</summary>
		public int PercentComplete
		{
			get
			{
				if (parentItem != null && dataObject == null)
					return parentItem.dataObject.PercentComplete;

				return dataObject!.PercentComplete;
			}
			set
			{
				if (PercentComplete != value)
				{
					BeginUpdate();
					dataObject!.PercentComplete = (byte)value;
					UpdateField("percentComplete");
					EndUpdate();
				}
			}
		}
	}
}
