namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Internal inteface for managing category relations. This interface is not to be accessed by end users.
	/// </summary>
	/// <seealso cref="RenriVel.Storage.Data.ICategorizableRepositoryItem" />
	public interface ICategorizableRepositoryItemInternal : ICategorizableRepositoryItem
	{
		/// <summary>
		/// Attempts to add a relation without calling the parent category repository.
		/// </summary>
		/// <param name="relation">The <see cref="CategoryRelation"/> instance to add.</param>
		void AddCategoryRelationInternal(CategoryRelation relation);

		/// <summary>
		/// Attempts to modify a relation without calling the parent category repository.
		/// </summary>
		/// <param name="relation">The relation to modify.</param>
		void ModifyCategoryRelationInternal(CategoryRelation relation);

		/// <summary>
		/// Attempts to remove a relation without calling the parent category repository.
		/// </summary>
		/// <param name="relation">The relation to remove.</param>
		void RemoveCategoryRelationInternal(CategoryRelation relation);

		/// <summary>
		/// Sorts the categories in the item by their set priority.
		/// </summary>
		void SortCategories();
	}
}
