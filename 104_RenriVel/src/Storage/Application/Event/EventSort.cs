/*
 * Sort keys for event queries, each pairing a column name with an SQL expression evaluated per
 * event row.
 */
using System.Linq;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Categories;

namespace RenriVel.Storage.Application.Event
{
	public static class EventSort
	{
		/// <summary>
		/// Non-zero when the flag bit is set on the row or on its parent row; coalesce yields 0
		/// when there is no parent.
		/// </summary>
		public static readonly SortField HasAttachments = new SortField("flags",
			  "("
				+ "coalesce(EventItems.flags & 131072, 0) OR "
				+ "coalesce((select flags from EventItems as ParentItems where ParentItems.id = EventItems.parentId) "
				+ "& 131072, 0)"
				+ ")",
		SortField.SortOrder.Ascending);

		/// <summary>
		/// True when the row or its parent has a reminder advance other than -1.
		/// </summary>
		public static readonly SortField HasReminder = new SortField("flags", "("
			  + "coalesce(EventItems.reminderAdvance != -1, 0) OR "
			  + "coalesce((select ParentItems.reminderAdvance != -1 from "
			  + "EventItems as ParentItems where ParentItems.id = "
			  + "EventItems.parentId), 0)"
			  + ")", SortField.SortOrder.Ascending);

		/// <summary>
		/// Comma-joined category ids ordered by priority descending then id, or an empty string
		/// when there are none; sorted via CategorySort.LocalizeCategories.
		/// </summary>
		public static readonly SortField Category = new SortField("category",
			"(COALESCE((SELECT group_concat(categoryId, \",\") FROM (SELECT category_index.CategoryRelations.categoryId AS categoryId FROM category_index.CategoryRelations"
				+ " JOIN category_index.Categories ON category_index.CategoryRelations.categoryId"
				+ " = category_index.Categories.id WHERE category_index.CategoryRelations.parentId = event_index.EventItems.id AND category_index.CategoryRelations.parentType = 16384"
				+ " ORDER BY category_index.Categories.priority DESC, category_index.Categories.id ASC)),''))",
			SortField.SortOrder.Ascending, CategorySort.LocalizeCategories);
		
	}
}
