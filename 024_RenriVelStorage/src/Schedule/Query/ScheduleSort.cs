/*
 * Holds ready-made ascending sort fields for schedule items, each naming the stored field that the
 * sort is ordered by.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    public static class ScheduleSort
    {
        /// <summary>
        /// The date fields (start, end, created, recurrence id, last modified) also carry
        /// ItemSort.FixupDate, which the text and id fields do not.
        /// </summary>
        public static readonly SortField Start = new("start", SortField.SortOrder.Ascending,
            ItemSort.FixupDate);

        public static readonly SortField End = new("end", SortField.SortOrder.Ascending,
            ItemSort.FixupDate);

        public static readonly SortField Description = new("description", SortField.SortOrder.Ascending);
        public static readonly SortField Summary = new("summary", SortField.SortOrder.Ascending);
        public static readonly SortField Location = new("location", SortField.SortOrder.Ascending);

        public static readonly SortField Created = new("created", SortField.SortOrder.Ascending,
            ItemSort.FixupDate);

        public static readonly SortField Account = new("account", SortField.SortOrder.Ascending);
        public static readonly SortField Type = new("type", SortField.SortOrder.Ascending);
        public static readonly SortField Folder = new("folder", "", SortField.SortOrder.Ascending);
        /// <summary>
        /// Sorts on "componentUid", the same field that UidQuery filters on.
        /// </summary>
        public static readonly SortField Uid = new("componentUid", SortField.SortOrder.Ascending);

        public static readonly SortField RecurrenceId = new("recurrenceIdUtc", SortField.SortOrder.Ascending,
            ItemSort.FixupDate);

        public static readonly SortField Updated = new("lastModified", SortField.SortOrder.Ascending,
            ItemSort.FixupDate);

        public static readonly SortField TodoGroup = new("todoGroup", "2", SortField.SortOrder.Ascending);
    }
}
