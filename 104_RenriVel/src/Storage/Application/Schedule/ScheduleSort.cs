/*
 * Ready-made ascending sort fields for schedule queries. Each one names a column, and some also
 * give an SQL expression to order by.
 */
using System;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Categories;

namespace RenriVel.Storage.Application.Schedule
{
	public static class ScheduleSort
	{
		public static readonly SortField Start = new SortField("start", SortField.SortOrder.Ascending);
		public static readonly SortField End = new SortField("end", SortField.SortOrder.Ascending);
		public static readonly SortField Description = new SortField("description", SortField.SortOrder.Ascending);
		public static readonly SortField Summary = new SortField("summary", SortField.SortOrder.Ascending);
        public static readonly SortField Location = new SortField("location", SortField.SortOrder.Ascending);
		public static readonly SortField Created = new SortField("created", SortField.SortOrder.Ascending);
		public static readonly SortField Account = new SortField("account", SortField.SortOrder.Ascending);
		/// <summary>
		/// The expression is 0 when bit 4 of flags is set and 1 otherwise, so an ascending sort
		/// puts items with that bit first.
		/// </summary>
		public static readonly SortField Flagged = new SortField("flags", "(flags & 4) = 0", SortField.SortOrder.Ascending);
        public static readonly SortField Type = new SortField("type", SortField.SortOrder.Ascending);
        /// <summary>
        /// Orders by a subquery on folders.Folders. FolderSort.LocalizeFolder is passed as the
        /// fourth argument.
        /// </summary>
        public static readonly SortField Folder = new SortField("folder", "(select id from folders.Folders where id=folder)", SortField.SortOrder.Ascending, FolderSort.LocalizeFolder);
	}
}
