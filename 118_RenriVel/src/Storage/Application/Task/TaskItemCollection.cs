/*
 * Wraps a folder's task repository as a typed collection of TaskItem on top of the generic
 * schedule item collection. Incoming schedule objects are wrapped in a new TaskItem, given the
 * folder's default reminder lead time when theirs is unset, and then added. Removal keeps only the
 * TaskItem instances from the input and hands them to the base range removal in one call.
 */
using RenriVel.Collections;
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Application.Schedule;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.Storage.Application.Task
{
    public class TaskItemCollection : ScheduleItemCollection<TaskItem>
    {
        /// <summary>
        /// Throws when the folder has no task repository, so an instance cannot exist without one.
        /// </summary>
        internal TaskItemCollection(Folder folder) :
            base(folder, FolderType.Task,
                folder.ItemRepositories.TaskRepository ??
                    throw new System.InvalidOperationException($"Folder {folder.DisplayPath} does not have tasks repository."))
        {
        }

        public override ItemType ItemType => ItemType.Task;

        protected internal override IScheduleRepositoryItem CreateStorageObject(TaskItem item)
            => base.CreateStorageObject(item);

        public override IScheduleObject AddScheduleObject(IScheduleObject item)
        {
            var taskItem = new TaskItem(item as ITask ??
                throw new System.InvalidOperationException("Item is not task."));

            // A negative one-tick span marks an unset reminder; only that exact value is replaced,
            // so zero or any other span passes through unchanged.
            if (taskItem.ReminderAdvance == new System.TimeSpan(-1))
            {
                taskItem.ReminderAdvance = folder.DefaultReminderAdvance;
            }
            Add(taskItem);
            return taskItem;
        }

        public override void RemoveScheduleObject(IEnumerable<IScheduleObject> items, bool addExceptions)
        {
            var taskItems = new List<TaskItem>();

            foreach (var i in items)
            {
                // Objects of any other type are skipped silently, so input without TaskItem
                // instances removes nothing.
                if (i is TaskItem t)
                {
                    taskItems.Add(t);
                }
            }
            RemoveRange(taskItems, CancellationToken.None, false, addExceptions);
        }
    }
}
