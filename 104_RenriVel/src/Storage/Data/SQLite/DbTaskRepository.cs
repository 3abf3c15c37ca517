/*
 * Specializes the shared SQLite schedule repository for tasks by passing it the task table names
 * and attachment type, and tags category relations with the Task parent type.
 */
using RenriVel.Calendar;
using RenriVel.DataAccess;
using RenriVel.UI;

namespace RenriVel.Storage.Data.SQLite
{
    class DbTaskRepository : DbScheduleRepository
    {
        public DbTaskRepository(Compactor compactor)
            : base(compactor, "task_index", "task_data", "TaskItems", "TaskItemContents", "TaskAttendees", AttachmentsItemType.Task)
        {
        }

        protected override RenriVel.Categories.CategoryParentTypes CategoryParentType
        {
            get { return RenriVel.Categories.CategoryParentTypes.Task; }
        }
    }
}
