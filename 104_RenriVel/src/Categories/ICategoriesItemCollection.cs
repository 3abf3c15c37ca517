using System.Collections.Generic;
using RenriVel.Storage.Application.Categories;

namespace RenriVel.Categories
{
	/// <summary>
	/// Lookup of items by category; the result is a lazy sequence, possibly empty.
	/// </summary>
	public interface ICategoriesItemCollection
	{
		/// <summary>
		/// Finds items with a supplied category,
		/// </summary>
		IEnumerable<ICategoriesItem> FindItemsByCategory(CategoryItem category);
	}
}
