using System.Collections.Generic;
using RenriVel.Categories;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Declares the requirements of an item in order to support Categories.
	/// </summary>
	public interface ICategorizableRepositoryItem :IRepositoryItem
	{
		/// <summary>
		/// Provides information about the parent type that this item wants to associate 
		/// category relations with.
		/// </summary>
		CategoryParentTypes CategoryParentType { get;}
		
		/// <summary>
		/// Provides a read only collection of the relations attached to the item.
		/// </summary>
		ICollection<CategoryRelation> CategoryRelations { get;}
		
		/// <summary>
		/// Attempts to add the specified collection of relations to the item.
		/// </summary>
		/// <param name="items">An enumerable set of the items to be added.</param>
		/// <returns>The set of added items.</returns>
		IEnumerable<CategoryRelation> AddCategoryRelation(IEnumerable<CategoryRelation> items);
		
		/// <summary>
		/// Attempts to remove the given set of relations from the item.
		/// </summary>
		/// <param name="items">An enumerable set of the relations to be removed.</param>
		/// <returns><code>True</code> if the remove operation succeeded otherwise <code>false</code>.</returns>
		bool RemoveCategoryRelation(IEnumerable<CategoryRelation> items);
	}
}
