/*
 * Declares category editing applied to many items at once: categorize, uncategorize, toggle or
 * clear, alongside the active and selected item sets.
 */
namespace RenriVel.Categories
{
    using System.Collections.Generic;

    public interface ICategoryGroupEditable
    {
        IEnumerable<ICategorizableItem> ActiveCategoriesItems { get;  }

        IEnumerable<ICategorizableItem> SelectedCategoriesItems { get; }

        void GroupCategorize( IEnumerable<ICategorizableItem> items, ICategory category);

        void GroupUncategorize(IEnumerable<ICategorizableItem> items, ICategory category);

        void GroupToggleCategory(IEnumerable<ICategorizableItem> items, ICategory category);

        void GroupClearCategories(IEnumerable<ICategorizableItem> items);
    }
}
