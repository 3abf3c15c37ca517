using System.Collections.Generic;
using RenriVel.Storage.Category.Data;
namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Describes the requirements of a repository in order to store category items together with 
	/// instances.
	/// </summary>
	/// <typeparam name="TItem">The type of the items suppored by this repository.</typeparam>
	public interface ICategoriesItemRepository<TItem> 
		where TItem : ICategorizableRepositoryItem
	{
		/// <summary>
		/// Returns the items that carry a relation to the given category.
		/// </summary>
		IEnumerable<TItem> FindItemsByCategory(ICategoryRepositoryItem category);
		/// <summary>
		/// Adds, removes, replaces or clears category relations for a batch of items in one call.
		/// </summary>
		void AddItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategoryRepositoryItem> categories);
		void RemoveItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategoryRepositoryItem> categories);
		void SetItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategoryRepositoryItem> categories);
		void ClearItemsCategories(IEnumerable<TItem> items);
	}
}
