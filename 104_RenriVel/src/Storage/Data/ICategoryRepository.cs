/*
 * Declares storage for category items and for the relations that link them to categorizable parent
 * items. The relation methods take the parent item, and adding also takes a target collection that
 * receives the added relations. The relation events come in -ing and -ed pairs for adding,
 * removing and modifying. The bulk methods at the end apply sets of categories to many items at
 * once, either by item instances or by parent type and oids.
 */
using System;
using System.Collections.Generic;
using RenriVel.Categories;
using RenriVel.Storage.Category.Data;
namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Storage interface for category objects.
	/// </summary>
	public interface ICategoryRepository : IRepository<ICategoryRepositoryItem>
	{
		#region Private methods

		/// <summary>
		/// Returns the relations that were added, and targetList receives them as well.
		/// </summary>
		IEnumerable<CategoryRelation> AddRelation(ICategorizableRepositoryItem parentItem, IEnumerable<CategoryRelation> items, ICollection<CategoryRelation> targetList);

		CategoryRelationList LoadRelations(ICategorizableRepositoryItem parentItem);

		int GetRelationsCount(ICategorizableRepositoryItem parentItem);

		/// <summary>
		/// The propertyNames argument names the relation properties being changed, in the same
		/// shape as the ModifyingRelations and ModifiedRelations event arguments.
		/// </summary>
		void ModifyRelation(IEnumerable<CategoryRelation> items, IEnumerable<string> propertyNames);

		/// <summary>
		/// Returns a bool for the outcome, in the same way that
		/// ICategorizableRepositoryItem.RemoveCategoryRelation does.
		/// </summary>
		bool RemoveRelations(IEnumerable<CategoryRelation> relations);

		void RemoveItemRelations<TItem>(IEnumerable<TItem> items) 
			where TItem : ICategorizableRepositoryItem;
		
		/// <summary>
		/// Updates the collection of categories to the repository.
		/// </summary>
		/// <param name="parentItem">The parent to store categories for.</param>
		/// <param name="relations">The collection of categories to store.</param>
		CategoryRelationList StoreRelations(ICategorizableRepositoryItem parentItem, IEnumerable<CategoryRelation> relations);
		
		#endregion

		#region Events
		
		event EventHandler<ItemEventArgs<CategoryRelation>> AddingRelations;
		event EventHandler<ItemEventArgs<CategoryRelation>> AddedRelations;
		event EventHandler<ItemEventArgs<CategoryRelation>> RemovingRelations;
		event EventHandler<ItemEventArgs<CategoryRelation>> RemovedRelations;
		event EventHandler<ItemPropertyChangedEventArgs<CategoryRelation>> ModifyingRelations;
		event EventHandler<ItemPropertyChangedEventArgs<CategoryRelation>> ModifiedRelations;

		/// <summary>
		/// Maps relations back to the oids of their parents, restricted to one parent type.
		/// </summary>
		IList<ulong> GetParentOidsForRelations(ICollection<CategoryRelation> relations, CategoryParentTypes parentType);

        IList<ulong> GetParentOidsForCategories(IEnumerable<ICategoryRepositoryItem> categories, CategoryParentTypes parentType);
		#endregion

		void AddItemsCategories<TItem>(IEnumerable<TItem> items, IEnumerable<ICategoryRepositoryItem> categories) 
			where TItem : ICategorizableRepositoryItem;
		void SetItemsCategories<TItem>(IEnumerable<TItem> items, IEnumerable<ICategoryRepositoryItem> categories) 
			where TItem : ICategorizableRepositoryItem;
		void RemoveItemsCategories<TItem>(IEnumerable<TItem> items, IEnumerable<ICategoryRepositoryItem> categories)
			where TItem : ICategorizableRepositoryItem;
		void ClearItemsCategories<TItem>(IEnumerable<TItem> items)
			where TItem : ICategorizableRepositoryItem;

		/// <summary>
		/// This overload takes raw oids with an explicit parent type instead of item instances.
		/// </summary>
		void ClearItemsCategories(CategoryParentTypes type, IEnumerable<ulong> itemsOids);
	}
}
