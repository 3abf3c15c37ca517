using RenriVel.UI.Categories;
using RenriVel.Categories;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using System.ComponentModel;

namespace RenriVel.UI.Controls.ToolStripMenuItems;

/// <summary>
/// Represents a tool strip menu item to categorize items and respond to set new categories.
/// </summary>
public class ToolStripCategorize : ToolStripSelectCategory
{
    /// <summary>
    /// Null until SetCategoryGroup is called; every use goes through a null check, so an unset
    /// group yields no items and no changes.
    /// </summary>
    private ICategoryGroupEditable categoryGroupEditable;
    private ItemType categoryParentType;
    private bool useActiveItems;

    /// <summary>
    /// Initializes a new instance of the RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize class.
    /// </summary>
    public ToolStripCategorize() : base()
    {
    }

    /// <summary>
    /// Determines if the categorize operation will consider the selected items
    /// or just the items that contain the focus.
    /// </summary>
    [DefaultValue(false)]
    public bool UseActiveItems
    {
        get
        {
            return useActiveItems;
        }

        set
        {
            useActiveItems = value;
        }
    }

    private IEnumerable<ICategorizableItem> CategoriesItems
    {
        get
        {
            // With no group set this yields an empty sequence, which leaves the menu item disabled
            // in RefreshState.
            return useActiveItems
                ? categoryGroupEditable?.ActiveCategoriesItems ?? []
                : categoryGroupEditable?.SelectedCategoriesItems ?? [];
        }
    }

    /// <summary>
    /// Sets the category group to apply the new categories to the selected items.
    /// </summary>
    /// <param name="group">the category group.</param>
    /// <param name="parentType">the type of the parent for the category tree nodes.</param>
    public void SetCategoryGroup(ICategoryGroupEditable group, ItemType parentType, bool useActiveItems)
    {
        categoryGroupEditable = group;
        categoryParentType = parentType;
        UseActiveItems = useActiveItems;
    }

    /// <summary>
    /// Refreshes the state of the tool strip menu item.
    /// </summary>
    public void RefreshState()
    {
        // The submenu is marked for refresh before Enabled is set; Enabled is then true only when
        // at least one item would be affected.
        RefreshSubmenu();
        Enabled = isSelectedItem;
    }

    private bool isSelectedItem => CategoriesItems.Any();

    private void FillSubmenu(IEnumerable<ICategorizableItem> selectedItems, ItemType parentType)
    {
        var uiCategories = CommonOperations.GetUICategories(parentType, selectedItems, null);

        // Old entries are disposed, not just removed, because the whole submenu is rebuilt every
        // time it is refilled.
        CommonUIUtils.ClearAndDispose(DropDownItems);

        DropDownItems.AddRange(
            CommonOperations.GetMenuItemsFromUICategories(
                uiCategories,
                true,
                ScaleUtils.GetScaleFactor(Owner),
                CategoryMenuItem_Clicked,
                ClearCategoryMenuItem_Clicked,
                true));
    }

    private void CategoryMenuItem_Clicked(object sender, EventArgs e)
    {
        if (sender is not ToolStripMenuItem menu)
        {
            return;
        }

        // Only a category that is not yet applied may need its tree node shown, since clicking it
        // applies the category.
        if (menu.CheckState == CheckState.Unchecked)
        {
            CommonOperations.ShowCategoryTreeNodeIfNeeded((CategoryItem)menu.Tag);
        }

        // The items are copied into a list so the set acted on stays fixed for the whole click.
        var selectedItems = new List<ICategorizableItem>(CategoriesItems);

        if (selectedItems.Count > 0)
        {
            if (menu.Tag is CategoryItem category)
            {
                // A checked or indeterminate category (applied to all or some items) is removed
                // from every item; an unchecked one is added to all.
                if (menu.CheckState == CheckState.Indeterminate || menu.CheckState == CheckState.Checked)
                {
                    categoryGroupEditable?.GroupUncategorize(selectedItems, [category]);
                }
                else
                {
                    categoryGroupEditable?.GroupCategorize(selectedItems, [category]);
                }
            }
        }
    }

    private void ClearCategoryMenuItem_Clicked(object sender, EventArgs e)
    {
        var selectedItems = new List<ICategorizableItem>(CategoriesItems);

        if (selectedItems.Count > 0)
        {
            // Only the categories currently checked in the submenu are removed from the items.
            var categories = CommonOperations.GetCheckedCategories(DropDownItems);

            categoryGroupEditable?.GroupUncategorize(selectedItems, categories);
        }
    }

    /// <summary>
    /// Gets a value indicating whether the item displays a submenu.
    /// </summary>
    public override bool HasDropDownItems => true;

    /// <summary>
    /// Handles the opening of the submenu. Start the fill with the categories of the selected messages.
    /// </summary>
    protected override void HandleDropDownOpening(object sender, EventArgs e)
    {
        // The flag is cleared before filling, so a failure while filling does not make every later
        // opening retry.
        if (refreshSubmenu)
        {
            var cursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                refreshSubmenu = false;

                FillSubmenu(CategoriesItems, categoryParentType);
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }
    }

    /// <inheritdoc/>
    protected override void OnDropDownHide(EventArgs e)
    {
        base.OnDropDownHide(e);
    }
}
