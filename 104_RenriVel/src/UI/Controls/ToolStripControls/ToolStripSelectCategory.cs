using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;

namespace RenriVel.UI.Controls.ToolStripControls
{
    /// <summary>
    /// Provides support for selecting a category from the categories manin ToolStrip menu
    /// </summary>
    public class ToolStripSelectCategory : ToolStripMenuItemEx
    {
        /// <summary>
        /// The Item type for which the categories will e filtered (shown)
        /// </summary>
        private ItemType categoryParentType;

        /// <summary>
        /// List of selected categories
        /// </summary>
        private List<string> selectedCategories = new List<string>();

        /// <summary>
        /// Indicates whether to rebuilt the submenu
        /// </summary>
        protected bool refreshSubmenu = true;

        /// <summary>
        /// Creates new instance of <see cref="ToolStripSelectCategory"/>
        /// </summary>
        public ToolStripSelectCategory()
        {
            // Subscribe for changes
            if (!UIUtils.DesignMode && Program.CategoryManager != null)
            {
                // Only subscribed outside design mode and when a category manager exists; Dispose
                // unsubscribes under the same condition, so the two guards must stay matched or
                // the manager keeps this item alive.
                Program.CategoryManager.RemoveItems += this.Instance_RemoveItems;
                Program.CategoryManager.RefreshItems += this.Instance_RefreshItems;
                Program.CategoryManager.NewItems += this.Instance_NewItems;
                // The placeholder item added below makes the item show as having a submenu, so
                // DropDownOpening fires and the real entries are built on first open.
                this.DropDownOpening += this.HandleDropDownOpening;
                // Add fake dropdown item
                this.DropDownItems.Add("");
            }
        }

        /// <summary>
        /// Releases all resources used by the <see cref="ToolStripSelectCategory"/>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Unhooks from the category manager's events, which would otherwise hold a reference
            // to this menu item after it is disposed.
            if (!UIUtils.DesignMode && disposing && Program.CategoryManager != null)
            {
                this.DropDownOpening -= this.HandleDropDownOpening;
                Program.CategoryManager.NewItems -= this.Instance_NewItems;
                Program.CategoryManager.RemoveItems -= this.Instance_RemoveItems;
                Program.CategoryManager.RefreshItems -= this.Instance_RefreshItems;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Indicates whether the submenu will be refreshed on next click 
        /// </summary>
        public void RefreshSubmenu()
        {
            // Rebuilding is deferred to the next drop-down opening, so several changes in a row
            // cost one rebuild.
            this.refreshSubmenu = true;
        }

        /// <summary>
        /// On change of item in CategoryManager - refresh the submenu
        /// </summary>
        void Instance_RefreshItems(object sender, Storage.ItemPropertyChangedEventArgs<RenriVel.Categories.Category> e)
        {
            // Any change in the category manager only marks the submenu stale;
            // HandleDropDownOpening rebuilds it.
            this.refreshSubmenu = true;
        }

        #region Category manager items events
        /// <summary>
        /// On removal of item from CategoryManager - refresh the submenu
        /// </summary>
        void Instance_RemoveItems(object sender, Storage.ItemEventArgs<RenriVel.Categories.Category> e)
        {
            this.refreshSubmenu = true;
        }

        /// <summary>
        /// On new item in CategoryManager - refresh the submenu
        /// </summary>
        void Instance_NewItems(object sender, Storage.ItemEventArgs<RenriVel.Categories.Category> e)
        {
            this.refreshSubmenu = true;
        }
        #endregion

        /// <summary>
        /// Rebuilds the submenu using the current focused control
        /// <remarks>If control implements <see cref="ICategoryAccount"/>
        /// the menu is filtered for suggested categories</remarks>
        /// </summary>
        protected virtual void FillSubmenu()
        {
            // Built from the current parent type and selection, so a change to either needs
            // RefreshSubmenu before the next open to show up.
            var categories = CommonOperations.GetUICategories(this.categoryParentType, this.SelectedCategories, null, true, true);
            // Clearing first replaces the placeholder or the previous entries instead of appending
            // to them.
            this.DropDownItems.Clear();
            this.DropDownItems.AddRange(CommonOperations.GetMenuItemsFromUICategories(categories, true, this.CategoryMenuItem_Clicked, this.ClearCategoryMenuItem_Clicked));
        }

        // Events

        /// <summary>
        /// Signals that the selected categories of the control have been changed by the user.
        /// </summary>
        public event EventHandler CategoriesChanged;

        #region Property Handlers
        /// <summary>
        /// Gets or sets the <see cref="RenriVel.Storage.Application.ItemType"/> to be checked for categories when filling menu
        /// </summary>
        public ItemType ParentItemType
        {
            get
            {
                return this.categoryParentType;
            }
            set
            {
                this.categoryParentType = value;
                // A different item type filters a different set of categories, so the cached
                // submenu is stale.
                this.RefreshSubmenu();
            }
        }

        /// <summary>
        /// Gets the selected categories of the control
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Collections.Generic.ICollection<string> SelectedCategories
        {
            get
            {
                return this.selectedCategories;
            }
            set
            {
                // Stores a copy, so later changes to the caller's collection do not reach this
                // control. A null value throws here.
                this.selectedCategories = new List<string>(value);
            }
        }

        #endregion property handlers

        #region Event Handlers

        /// <summary>
        /// Category menu item clicked - (un)select the category
        /// </summary>
        private void CategoryMenuItem_Clicked(object sender, EventArgs e)
        {
            var catMenuItem = (ToolStripMenuItem)sender;
            // Reads the state before the click toggles it; a category is revealed in the tree only
            // when it is being newly selected.
            var wasUnchecked = catMenuItem.CheckState == CheckState.Unchecked;
            if (wasUnchecked)
            {
                CommonOperations.ShowCategoryTreeNodeIfNeeded((RenriVel.Categories.ICategory)catMenuItem.Tag);
            }
            // Indeterminate counts as selected, so clicking a partly applied category removes it
            // rather than adding it.
            bool wasChecked = catMenuItem.CheckState == CheckState.Checked || catMenuItem.CheckState == CheckState.Indeterminate;
            var cat = catMenuItem.Tag as RenriVel.Categories.ICategory;

            if (wasChecked)
            {
                // Removes only the first match by name; Add below does not check for duplicates.
                this.selectedCategories.Remove(cat.Name);
            }
            else
            {
                this.selectedCategories.Add(cat.Name);
            }

            // Copies the delegate to a local so a handler detached between the check and the call
            // cannot cause a null invocation.
            var changed = CategoriesChanged;
            if (changed != null)
                changed.Invoke(this, e);
        }

        /// <summary>
        /// Clears all selected categories and raises CategoriesChanged even when the list was
        /// already empty.
        /// </summary>
        private void ClearCategoryMenuItem_Clicked(object sender, EventArgs e)
        {
            this.selectedCategories.Clear();
            var changed = CategoriesChanged;
            if (changed != null)
                changed.Invoke(this, e);
        }

        /// <summary>
        /// Handles dropdown opening of the control - checks whether there is need for resfresh fully or only visibility
        /// </summary>
        protected virtual void HandleDropDownOpening(object sender, EventArgs e)
        {
            if (this.refreshSubmenu)
            {
                var oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                // Reset before filling, so a change raised while filling marks the menu stale
                // again instead of being lost.
                this.refreshSubmenu = false;

                this.FillSubmenu();
                // Not in a finally block; if FillSubmenu throws, the wait cursor is not restored.
                Cursor.Current = oldCursor;
            }
        }
        #endregion Event Handlers
    }
}
