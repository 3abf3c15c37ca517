using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Categories;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Item list whose items can be categorized: the selected items take or lose categories as a group,
    /// and a category's keyboard shortcut toggles it on them.
    /// </summary>
    /// <typeparam name="TBaseItem">Type of the items in the list.</typeparam>
    public class controlCategorizableItemList<TBaseItem> : controlItemListGeneric<TBaseItem>, ICategoryGroupEditable
        where TBaseItem : class, ICategorizableItem, new()
    {
        protected controlCategorizableItemList() : base()
        {
            DataGrid.ValueChanged += DataGrid_ValueChanged;
        }

        private void DataGrid_ValueChanged(object sender, DataGridValueChangedEventArgs e)
        {
            // Only category values bring the category's node into the folder tree.
            if (e.Value is CategoryItem category)
            {
                CommonOperations.ShowCategoryTreeNodeIfNeeded(category);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            CategoryItem? category = Program.CategoryManager.GetCategory((int)keyData);
            if (category != null)
            {
                // Items whose type the category does not apply to are left out; the key is consumed
                // even when none remain.
                IEnumerable<ICategorizableItem> items = SelectedCategoriesItems
                    .Where(i => category.ParentTypes.HasFlag(ItemTypeCommon.GetItemType(i)));
                GroupToggleCategory(items, category);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public virtual IEnumerable<ICategorizableItem> ActiveCategoriesItems => ActiveItems.Cast<ICategorizableItem>();

        public virtual IEnumerable<ICategorizableItem> SelectedCategoriesItems => SelectedItems.Cast<ICategorizableItem>();

        public virtual void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            if (!confirmSelectedGroupHeaders())
                return;
            CommonOperations.AddCategories(items, categories);
        }

        public virtual void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            if (!confirmSelectedGroupHeaders())
                return;
            CommonOperations.RemoveCategories(items, categories);
        }

        public virtual void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            if (!confirmSelectedGroupHeaders())
                return;
            CommonOperations.ToggleCategory(items, category);
        }

        /// <summary>
        /// When group headers are selected, their rows are selected too and the user has to agree;
        /// declining leaves every category as it was.
        /// </summary>
        private bool confirmSelectedGroupHeaders()
        {
            return !DataGrid.SelectRowsOfSelectedGroupHeaders()
                || UIUtils.AllowSelectionChangesBySelectedGroupHeaders(this.ParentForm);
        }
    }
}
