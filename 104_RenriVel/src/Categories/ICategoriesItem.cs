using System.Collections.Generic;

namespace RenriVel.Categories
{
	/// <summary>
	/// An item that carries categories and relations, and reports which parent type it belongs to.
	/// </summary>
	public interface ICategoriesItem
	{
		/// <summary>
		/// gets the collection of ItemCategories attached to this item.
		/// </summary>
		ItemCategoryCollection Categories { get; }

		/// <summary>
		/// gets the collection of CategoryRelations for this item.
		/// </summary>
		ICollection<ICategoryRelation> CategoryRelations { get; }

		/// <summary>
		/// gets the CategoryParent type for this item.
		/// </summary>
		CategoryParentTypes CategoryParentType { get; }
	}
}
