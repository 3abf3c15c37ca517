/*
 * Builds the SortField values for schedule items. Most map directly to a column, and some names
 * differ from their columns, such as Uid, RecurrenceId and Updated.
 */
using RenriVel.Storage.Query;
using static RenriVel.Storage.Query.SortField;

namespace RenriVel.Storage.Application.Schedule
{
    public static class ScheduleSort
    {
        public static readonly SortField Start = new SortField("start");
        public static readonly SortField End = new SortField("end");
        public static readonly SortField Description = new SortField("description");
        public static readonly SortField Summary = new SortField("summary");
        public static readonly SortField Location = new SortField("location");
        public static readonly SortField Created = new SortField("created");
        public static readonly SortField Account = new SortField("account");
        /// <summary>
        /// Yields 0 when bit 4 of flags is set and 1 otherwise.
        /// </summary>
        public static readonly SortField Flagged = new SortField("flags", "(flags & 4) = 0");
        public static readonly SortField Type = new SortField("type");
        /// <summary>
        /// Sorts on an empty expression, and the displayed value is produced by
        /// FolderSort.LocalizeFolder.
        /// </summary>
        public static readonly SortField Folder = new SortField("folder", "", SortField.SortOrder.Ascending, FolderSort.LocalizeFolder);
        public static readonly SortField Uid = new SortField("componentUid");
        public static readonly SortField RecurrenceId = new SortField("recurrenceIdUtc");
        public static readonly SortField Updated = new SortField("lastModified");
        /// <summary>
        /// The constant "2" gives every row the same key.
        /// </summary>
        public static readonly SortField TodoGroup = new SortField("todoGroup", "2");
    }
}
