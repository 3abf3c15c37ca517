/*
 * Fills a toolbar button's drop-down with category menu items for the selected items and account,
 * and reports clicks as CategoryChanged events. RefreshMenu adds items and RemoveCategories strips
 * them, so a refresh pairs a removal with an add.
 */
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Categories
{
	public class MarkButtonCategoriesHelper
	{
		private ToolStripItemCollection dropDownItems;
		private ControlToolStripButton button;

		public event EventHandler<CategoryChangedEventArgs>? CategoryChanged;

		public MarkButtonCategoriesHelper(ControlToolStripButton button)
		{
			this.button = button;
			dropDownItems = button.DropDownItems;
			button.DropDownOpening += Button_DropDownOpening;
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not shift unvisited indices. Only category-tagged
		/// items, the more/clear entries, clear separators and text boxes are removed and disposed;
		/// other items remain.
		/// </summary>
		public void RemoveCategories()
		{
			for (int i = dropDownItems.Count - 1; i >= 0; i--)
			{
				var item = dropDownItems[i];
				if (item.Tag is CategoryItem ||
					item is MoreAccountCategoriesToolStripItem ||
					item is ClearCategoriesToolStripItem ||
					item is ClearCategoriesToolStripSeparator ||
					item is ToolStripTextBox)
				{
					dropDownItems.RemoveAt(i);
					item.Dispose();
				}
			}
		}

		/// <summary>
		/// Appends without clearing, so earlier category items remain unless RemoveCategories ran
		/// first.
		/// </summary>
		public void RefreshMenu(ItemType itemType, IEnumerable<ICategorizableItem> selectedItems, ICategoryAccount? account)
		{
			var items = CommonOperations.GetMenuItemsFromUICategories(
				CommonOperations.GetUICategories(itemType, selectedItems,
				[account]),
				true, ScaleUtils.GetScaleFactor(button),
				CategoryItem_Click, ClearAllCategories_Click, true);
			dropDownItems.AddRange(items);
		}

		/// <summary>
		/// Before opening, each text box is sized to the drop-down's display width minus 10 px.
		/// </summary>
		private void Button_DropDownOpening(object? sender, CancelEventArgs e)
		{
			var toolStripButton = sender as ControlToolStripButton;
			if (toolStripButton is not null)
			{
				foreach (object dropDownItem in toolStripButton.DropDown.Items)
				{
					if (dropDownItem is ToolStripTextBox toolStripTextBox)
					{
						toolStripTextBox.TextBox.Width = toolStripButton.DropDown.DisplayRectangle.Width - 10;
					}
				}
			}
		}

		/// <summary>
		/// Reports every currently checked category as removed in one event.
		/// </summary>
		private void ClearAllCategories_Click(object? sender, EventArgs e)
		{
			var checkedCategories = CommonOperations.GetCheckedCategories(dropDownItems);
			CategoryChanged?.Invoke(this, new CategoryChangedEventArgs(CategoryChangeType.Removed, checkedCategories)
			{
				InnerEvent = e
			});
		}

		private void CategoryItem_Click(object? sender, EventArgs e)
		{
			var ni = (ToolStripMenuItem)sender!;
			// Checked or indeterminate means the click removes the category; unchecked means it
			// adds it.
			var changeType = ni.CheckState == CheckState.Checked || ni.CheckState == CheckState.Indeterminate ? CategoryChangeType.Removed : CategoryChangeType.Added;

			CommonOperations.ShowCategoryTreeNodeIfNeeded((CategoryItem)ni.Tag.EnsureNotNull());
			CategoryChanged?.Invoke(this, new CategoryChangedEventArgs(changeType, new[] { (CategoryItem)ni.Tag.EnsureNotNull() })
			{
				InnerEvent = e
			});
		}
	}

	/// <summary>
	/// Menu item type that RemoveCategories recognises and strips.
	/// </summary>
	public class MoreAccountCategoriesToolStripItem : ToolStripMenuItemEx
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Single { get; set; }

		public MoreAccountCategoriesToolStripItem(string text) : base(text)
		{
		}
	}
}
