/*
 * Applies, removes or toggles categories on many items at once and exposes the active and selected
 * item sets; params lets callers list categories inline.
 */
using RenriVel.Categories;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using System.Collections.Generic;

namespace RenriVel.UI.Categories
{
    public interface ICategoryGroupEditable
    {
        IEnumerable<ICategorizableItem> ActiveCategoriesItems { get; }
        IEnumerable<ICategorizableItem> SelectedCategoriesItems { get; }
        void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories);
        void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories);
        void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category);
    }
}
