/*
 * Ready-made ascending sort fields for task queries. Several of them also look at the task's
 * parent row.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Categories;

namespace RenriVel.Storage.Application.Task
{
	public static class TaskSort
	{

		public static readonly SortField Completed = new SortField("completed", SortField.SortOrder.Ascending);
		public static readonly SortField PercentComplete = new SortField("percentComplete", SortField.SortOrder.Ascending);
		/// <summary>
		/// True when flag 131072 is set on the task or on its parent. coalesce turns the
		/// missing-parent NULL into 0.
		/// </summary>
		public static readonly SortField HasAttachments = new SortField("flags", "(coalesce(TaskItems.flags & 131072, 0) OR coalesce((select flags from TaskItems as ParentItems where ParentItems.id = TaskItems.parentId) & 131072, 0))", SortField.SortOrder.Ascending);
		/// <summary>
		/// Same pattern as HasAttachments, but for flag bit 16.
		/// </summary>
		public static readonly SortField IsCompleted = new SortField("flags", "(coalesce(TaskItems.flags & 16, 0) OR coalesce((select flags from TaskItems as ParentItems where ParentItems.id = TaskItems.parentId) & 16, 0))", SortField.SortOrder.Ascending);
		/// <summary>
		/// True when the task or its parent has a reminderAdvance other than -1.
		/// </summary>
		public static readonly SortField HasReminder = new SortField("flags", "(coalesce(TaskItems.reminderAdvance != -1, 0) OR coalesce((select ParentItems.reminderAdvance != -1 from TaskItems as ParentItems where ParentItems.id = TaskItems.parentId), 0))", SortField.SortOrder.Ascending);
        /// <summary>
        /// Sorts on a comma-joined string of category ids linked to the task with parentType 8192.
        /// The ids are ordered by category priority descending, then id ascending. A task with no
        /// categories gets an empty string. CategorySort.LocalizeCategories is passed along.
        /// </summary>
        public static readonly SortField Category = new SortField("category", "(COALESCE((SELECT group_concat(categoryId, \",\") FROM (SELECT category_index.CategoryRelations.categoryId AS categoryId FROM category_index.CategoryRelations JOIN category_index.Categories ON category_index.CategoryRelations.categoryId = category_index.Categories.id WHERE category_index.CategoryRelations.parentId = task_index.TaskItems.id AND category_index.CategoryRelations.parentType = 8192 ORDER BY category_index.Categories.priority DESC, category_index.Categories.id ASC)),''))", SortField.SortOrder.Ascending, CategorySort.LocalizeCategories);
	}
}
