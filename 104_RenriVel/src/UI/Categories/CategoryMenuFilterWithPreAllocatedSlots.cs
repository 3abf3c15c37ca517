using RenriVel.Categories;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.ToolStripMenuItems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Categories
{
    /// <summary>
    /// Filters a category menu by the text of its search box without inserting or disposing items
    /// while typing: up to ten item slots are created once above the single overflow submenu and
    /// take over the matching categories of that submenu, so that up to ten results show at the
    /// top level.
    /// </summary>
    public class CategoryMenuFilterWithPreAllocatedSlots
    {
        private const int MaxTopLevelResults = 10;

        private readonly IList items;
        private readonly Func<CategoryToolStripMenuItem> createItemSlot;
        private readonly Action<CategoryToolStripMenuItem, CategoryToolStripMenuItem> updateItemSlot;
        private readonly List<CategoryToolStripMenuItem> slots = new List<CategoryToolStripMenuItem>();

        public CategoryMenuFilterWithPreAllocatedSlots(
            IList items,
            ToolStripSearchTextBox searchTBox,
            Func<CategoryToolStripMenuItem> createItemSlot,
            Action<CategoryToolStripMenuItem, CategoryToolStripMenuItem> updateItemSlot)
        {
            this.items = items;
            this.createItemSlot = createItemSlot;
            this.updateItemSlot = updateItemSlot;
        }

        /// <summary>
        /// Shows only the categories whose display name contains the filter text; an empty filter
        /// shows the menu as it was.
        /// </summary>
        public void Apply(string filterText)
        {
            string filter = filterText.Trim();

            if (string.IsNullOrEmpty(filter))
            {
                Restore();
                return;
            }

            Filter(items, filter, 0);
        }

        /// <summary>
        /// Shows every item again and hides the slots.
        /// </summary>
        public void Restore()
        {
            foreach (CategoryToolStripMenuItem slot in slots)
                slot.Available = false;

            RestoreItems(items);
        }

        /// <summary>
        /// Removes the slots from the menu and disposes them.
        /// </summary>
        public void Discard()
        {
            foreach (CategoryToolStripMenuItem slot in slots)
                slot.Dispose();

            slots.Clear();
        }

        private static void RestoreItems(IList menuItems)
        {
            foreach (ToolStripItem item in menuItems.OfType<ToolStripItem>())
            {
                if (item is CategoryToolStripMenuItem || item is MoreAccountCategoriesToolStripItem || item is ToolStripSeparator)
                    item.Available = true;

                if (item is MoreAccountCategoriesToolStripItem accountItem)
                    RestoreItems(accountItem.DropDownItems);
            }
        }

        private (bool found, List<CategoryToolStripMenuItem> taken) Filter(IList menuItems, string filter, int requested)
        {
            var taken = new List<CategoryToolStripMenuItem>(requested);
            bool found = false;
            int other = 0;
            bool prevIsSeparator = false;

            ToolStrip? parent = menuItems.Count > 0 ? ((ToolStripItem)menuItems[0]).GetCurrentParent() : null;
            parent?.SuspendLayout();

            // A copy of the list, because slots may be inserted into it.
            foreach (object entry in menuItems.Cast<object>().ToList())
            {
                switch (entry)
                {
                    case CategoryToolStripMenuItem item when slots.Contains(item):
                        break;

                    case CategoryToolStripMenuItem item:
                        if (item.Tag is CategoryItem category)
                        {
                            item.Available = category.DisplayName.Contains(filter, StringComparison.CurrentCultureIgnoreCase);

                            if (!item.Available)
                                continue;

                            // The first "requested" matches are shown by the caller's slots and
                            // are hidden here, so that no category appears twice.
                            if (taken.Count < requested)
                            {
                                taken.Add(item);
                                item.Available = false;
                            }
                            else
                            {
                                found = true;
                                if (item.Other)
                                    other++;
                                prevIsSeparator = false;
                            }
                        }
                        break;

                    case MoreAccountCategoriesToolStripItem accountItem:
                        {
                            int desired = accountItem.Single && other < MaxTopLevelResults ? MaxTopLevelResults - other : 0;

                            (bool accountFound, List<CategoryToolStripMenuItem> accountTaken) = Filter(accountItem.DropDownItems, filter, desired);

                            if (accountItem.Single)
                            {
                                FillSlots(menuItems, accountItem, accountTaken);
                                if (accountTaken.Count > 0)
                                    found = true;
                            }

                            accountItem.Available = accountFound;
                            if (accountFound)
                            {
                                found = true;
                                prevIsSeparator = false;
                            }
                        }
                        break;

                    case ToolStripSeparator separator:
                        // Collapses runs of separators left next to each other.
                        separator.Available = !prevIsSeparator;
                        prevIsSeparator = true;
                        break;
                }
            }

            parent?.ResumeLayout();

            return (found, taken);
        }

        /// <summary>
        /// Shows the taken categories of the overflow submenu in the slots above it, creating the
        /// slots the first time; the slots not needed are hidden.
        /// </summary>
        private void FillSlots(IList menuItems, MoreAccountCategoriesToolStripItem accountItem, List<CategoryToolStripMenuItem> taken)
        {
            while (slots.Count < taken.Count)
            {
                CategoryToolStripMenuItem slot = createItemSlot();
                slot.TempSearchResult = true;
                slot.Available = false;
                menuItems.Insert(menuItems.IndexOf(accountItem), slot);
                slots.Add(slot);
            }

            for (int i = 0; i < slots.Count; i++)
            {
                if (i < taken.Count)
                {
                    updateItemSlot(slots[i], taken[i]);
                    slots[i].Available = true;
                }
                else
                {
                    slots[i].Available = false;
                }
            }
        }
    }
}
