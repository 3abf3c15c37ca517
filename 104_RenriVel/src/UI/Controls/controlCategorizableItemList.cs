/*
 * Adds category editing to a generic item list grid: Ctrl plus a category shortcut key toggles
 * that category on the selected items, and grid edits that set a category value ask
 * CommonOperations to show that category's tree node if needed. The three group methods share one
 * guard before passing the items and category names on to CommonOperations. When
 * DataGrid.SelectRowsOfSelectedGroupHeaders returns true, the parent form must approve the
 * selection change, or the whole operation is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;


namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Items collection control, which supports categorization.
    /// </summary>
    /// <typeparam name="TBaseItem">Base type of items in the items collection.</typeparam>
    /// <typeparam name="TBaseItemCollection">Type of items collection</typeparam>
    public class controlCategorizableItemList<TBaseItem, TBaseItemCollection> : controlItemListGeneric<TBaseItem, TBaseItemCollection>,
        ICategoryGroupEditable
        where TBaseItem : class, ICategorizableItem, new()
        where TBaseItemCollection : IItemCollection<TBaseItem>
    {

        protected controlCategorizableItemList() : base()
        {
            // Subscribed once, at construction, so every value change in the grid reaches the
            // category check below.
            DataGrid.ValueChanged += DataGrid_ValueChanged;
        }

        private void DataGrid_ValueChanged(object sender, DataGridValueChangedEventArgs e)
        {
            // Values that are not categories, including null, are ignored.
            if (e.Value is RenriVel.Categories.ICategory category)
            {
                CommonOperations.ShowCategoryTreeNodeIfNeeded(category);
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var keyEventArgs = new KeyEventArgs(keyData);
            // Modifiers must equal Control exactly, so Ctrl+Shift with a shortcut key gives
            // Control|Shift, fails the test and goes to the base handler.
            if (keyEventArgs.Modifiers == Keys.Control && CommonOperations.IsAShortcut(keyEventArgs.KeyCode))
            {
                // A null result means no category is bound to this key, and the key falls through
                // to the base handling.
                var category = Program.CategoryManager.GetCategory(keyEventArgs.KeyCode);
                if (category != null)
                {
                    // Keeps only items whose item type is a flag in the category's ParentTypes.
                    // The query is deferred, so it is enumerated only after GroupToggleCategory's
                    // header check.
                    var selectedCategoriesItems = SelectedCategoriesItems.Where(i => category.ParentTypes.HasFlag(ItemTypeCommon.GetItemType(i)));

                    GroupToggleCategory(selectedCategoriesItems, category.Name);
                    // Returning true marks the key as handled, so the base class does not process
                    // it.
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public virtual IEnumerable<ICategorizableItem> ActiveCategoriesItems => ActiveItems.Cast<ICategorizableItem>();

        public virtual IEnumerable<ICategorizableItem> SelectedCategoriesItems => SelectedItems.Cast<ICategorizableItem>();

        public virtual void GroupCategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
        {
            // If the user declines the selection change, the method returns without changing any
            // categories.
            if (DataGrid.SelectRowsOfSelectedGroupHeaders())
            {
                if (!UIUtils.AllowSelectionChangesBySelectedGroupHeaders(this.ParentForm))
                {
                    return;
                }
            }
            CommonOperations.AddCategories(items, categoryNames);
        }

        public virtual void GroupUncategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
        {
            if (DataGrid.SelectRowsOfSelectedGroupHeaders())
            {
                if (!UIUtils.AllowSelectionChangesBySelectedGroupHeaders(this.ParentForm))
                {
                    return;
                }
            }
            CommonOperations.RemoveCategories(items, categoryNames);
        }

        public virtual void GroupToggleCategory(IEnumerable<ICategorizableItem> items, string categoryName)
        {
            if (DataGrid.SelectRowsOfSelectedGroupHeaders())
            {
                if (!UIUtils.AllowSelectionChangesBySelectedGroupHeaders(this.ParentForm))
                {
                    return;
                }
            }
            // Unlike the add and remove methods, this takes a single category name.
            CommonOperations.ToggleCategory(items, categoryName);
        }
    }
}
