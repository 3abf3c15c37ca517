/*
 * Adapts the shared SQLite schedule repository to events by supplying event table names and
 * attachment type, and files event categories under calendar.
 */
using System.Data.SQLite;

namespace RenriVel.Storage.Data.SQLite
{
    class DbEventRepository : DbScheduleRepository
    {
        /// <summary>
        /// Only the compactor comes from the caller.
        /// </summary>
        public DbEventRepository(Compactor compactor)
            : base(compactor, "event_index", "event_data", "EventItems", "EventItemContents",
                "EventAttendees", AttachmentsItemType.Event)
        {
        }

        protected override Categories.CategoryParentTypes CategoryParentType
        {
            get { return Categories.CategoryParentTypes.Calendar; }
        }

    }
}
