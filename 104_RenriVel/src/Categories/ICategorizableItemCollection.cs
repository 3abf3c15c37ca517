/*
 * Declares bulk category operations over categorizable items: finding items by category, and
 * adding, setting, removing or clearing categories across many items at once.
 */
namespace RenriVel.Categories
{
    using System.Collections.Generic;

    public interface ICategorizableItemCollection<TItem> where TItem : ICategorizableItem
    {
        IEnumerable<TItem> FindItemsByCategory(ICategory category);

        void AddItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategory> categories);

        void SetItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategory> categories);

        void RemoveItemsCategories(IEnumerable<TItem> items, IEnumerable<ICategory> categories);

        void ClearItemsCategories(IEnumerable<TItem> items);
    }
}
