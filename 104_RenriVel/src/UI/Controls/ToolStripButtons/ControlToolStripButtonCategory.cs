/*
 * Shows a toolbar button whose drop-down lists categories for the current items and lets the user
 * check or uncheck them, reporting each change through CategoriesChanged. SetSource stores the
 * items, parent type and category account, and decides whether the "Important" tag must be hidden.
 * The menu itself is rebuilt from that source only when a drop-down opens, or when
 * category-manager events arrive while it is visible. selectedCategories is the shared selection:
 * ReloadCategories resets it from the checked UI categories, while toggling and clearing edit it
 * directly. Subscriptions made in the constructor outside design mode are released in Dispose.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Categories;
using RenriVel.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Categories;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	/// <summary>
	/// ToolStripButton with menu containing categories
	/// </summary>
	public class ControlToolStripButtonCategory : ControlToolStripButton
	{
		private ItemType parentType;
		/// <summary>
		/// Current checked categories; reset by ReloadCategories, edited by ToggleCategory, emptied
		/// by ClearCategories, and used as the category source when items is null.
		/// </summary>
		private List<UICategory> selectedCategories = new List<UICategory>();
		private IAccount categoryAccount;
		/// <summary>
		/// Cached result of HideTagImportant; either set directly by SetSource or recomputed by the
		/// getter when updateHideTagImportant is true.
		/// </summary>
		private bool hideTagImportant;
		private bool updateHideTagImportant;

		private readonly ContextMenuStripEx dropDownMenu;
		private IEnumerable<ICategorizableItem> items;

		/// <summary>
		/// Create a new instance
		/// </summary>
		public ControlToolStripButtonCategory()
		{
			this.DropDownSplit = false;
			// In design mode only the empty menu is created and no events are subscribed, which is
			// why Dispose skips unsubscribing in that mode.
			if (UIUtils.DesignMode)
			{
				this.dropDownMenu = new ContextMenuStripEx();
				return;
			}
			Program.CategoryManager.NewItems += this.CategoryManager_NewItems;
			Program.CategoryManager.RemoveItems += this.CategoryManager_RemoveItems;
			Program.CategoryManager.RefreshItems += this.CategoryManager_RefreshItems;
			this.dropDownMenu = new ContextMenuStripEx();
			// An empty-text entry is placed in the drop-down before any categories have been
			// loaded.
			DropDown.Items.Add("");

			CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;
		}

		/// <summary>
		/// The category menu is the button's drop-down.
		/// </summary>
		protected override ToolStripDropDown CreateDropDown() => this.dropDownMenu;

		/// <inheritdoc />
		[DefaultValue(false)]
		public override bool DropDownSplit
		{
			get
			{
				return base.DropDownSplit;
			}
			set
			{
				base.DropDownSplit = value;
			}
		}

		private bool HideTagImportant
		{
			get
			{
				// Recomputes once per SetSource that requested it, then serves the cached value.
				// It is true only if at least one IMAP account hides the tag and no account shows
				// it. For example, items from two IMAP accounts that both hide the tag give true,
				// while adding one non-IMAP item gives false.
				if (updateHideTagImportant)
				{
					updateHideTagImportant = false;

					bool shouldHideTagImportant = false;
					bool shouldShowTagImportant = false;
					// When no categories are Selected, this will be null, so we don't do any hiding of the tag.
					if (items != null)
					{
						IAccountWithFolder previousAccount = null;
						// At most the first 2000 items are inspected, so very large selections are
						// judged by that prefix.
						foreach (ICategorizableItem item in items.Take(2000))
						{
							// Items that are neither conversations nor mails yield a null account;
							// a leading run of them matches the initial null and is skipped.
							IAccountWithFolder currentAccount = (item as ConversationItem)?.Folder.Account ?? (item as MailItem)?.Folder.Account;
							// Only a change from the previous item's account is evaluated, so a
							// run of items from one account costs one check; an account seen again
							// after another one is checked again.
							if (previousAccount != currentAccount)
							{
								previousAccount = currentAccount;
								if (currentAccount is ImapAccount imapAccount)
								{
									if (imapAccount.IMAPConfiguration.HideTagImportant)
										shouldHideTagImportant = true;
									else
										shouldShowTagImportant = true;
								}
								else
								{
									// it's not Imap.
									shouldShowTagImportant = true;
								}

								if (shouldShowTagImportant)
								{
									break; // One account does not support hiding the tag, will show it
								}
							}
						}
					}

					// Stores the computed value in the cache and returns it in the same step.
					return hideTagImportant = shouldHideTagImportant && !shouldShowTagImportant;
				}

				return hideTagImportant;
			}
		}

		/// <summary>
		/// Set the source of the control
		/// </summary>
		/// <param name="items">Items for which to display categories</param>
		/// <param name="parentType">Parent type</param>
		public void SetSource(
			IEnumerable<ICategorizableItem> items,
			ItemType parentType,
			IAccount categoryAccount
			)
		{
			// For an IMAP category account the flag comes straight from its configuration; for any
			// other account the getter derives it from the items on next read.
			if (categoryAccount is ImapAccount imapAccount)
			{
				hideTagImportant = imapAccount.IMAPConfiguration.HideTagImportant;
			}
			else
			{
				updateHideTagImportant = true;
			}
			// Nothing is rebuilt here; the menu reflects the new source the next time it is opened
			// or toggled.
			this.items = items;
			this.parentType = parentType;
			this.categoryAccount = categoryAccount;
		}

		/// <summary>
		/// This will also update the categories in the ContextMenuStripEx
		/// </summary>
		private void ReloadCategories()
		{
			IList<UICategory> uiCategories;
			// With no items, the previous selection is the source, so existing checks carry over
			// into the reloaded list.
			if (items != null)
			{

				uiCategories =
				CommonOperations.GetUICategories(
					parentType,
					items,
					new[] { categoryAccount }
					).ToList();
			}
			else
			{

				uiCategories =
				CommonOperations.GetUICategories(
					parentType,
					selectedCategories,
					new[] { categoryAccount }
					).ToList();
			}

			// Only checked UI categories remain selected; indeterminate or unchecked ones are
			// dropped.
			selectedCategories = uiCategories.Where(c => c.IsChecked).ToList();
			CreateMenuItems(this.dropDownMenu.Items);
		}

		/// <summary>
		/// Set the source of the control
		/// </summary>
		/// <param name="item">Item for which to display categories</param>
		/// <param name="parentType">Parent type</param>
		public void SetSource(
			ICategorizableItem item,
			ItemType parentType,
			IAccount categoryAccount
			)
		{
			// A null item becomes a null collection, which makes ReloadCategories fall back to
			// selectedCategories.
			SetSource(item == null ? null : new[] { item }, parentType, categoryAccount);
		}

		/// <summary>
		/// Add or remove a category, by category name, to or from selectedCategories,
		/// and update its associated ToolStripMenuItem display as needed
		/// </summary>
		/// <param name="category">The category to add or remove</param>
		public void ToggleCategory(CategoryItem category)
		{
			// Reloads first so the menu and selection match the current source, then looks up the
			// menu entry whose Tag equals the category; if none is found, nothing changes and no
			// event is raised.
			ReloadCategories();
			ToolStripMenuItem toolStripMenuItem = null;
			foreach (ToolStripItem menuItem in this.dropDownMenu.Items)
			{
				CategoryItem categoryItem = menuItem.Tag as CategoryItem;
				Debug.Assert(menuItem is ToolStripMenuItem);
				if (category.Equals(categoryItem))
				{
					toolStripMenuItem = (ToolStripMenuItem)menuItem;
					break;
				}
			}

			if (toolStripMenuItem != null)
			{
				ToggleCategory(category, toolStripMenuItem);
			}
		}

		/// <summary>
		/// Adds the category as Checked, making its tree node visible, when it is not selected;
		/// otherwise removes every equal entry. The event type follows the item's new Checked
		/// state.
		/// </summary>
		private void ToggleCategory(CategoryItem category, ToolStripMenuItem item)
		{
			if (!selectedCategories.Any(uiCat => uiCat.Equals(category)))
			{
				CommonOperations.ShowCategoryTreeNodeIfNeeded(category);
				selectedCategories.Add(new UICategory(category, UICheckState.Checked));
				item.Checked = true;
			}
			else
			{
				selectedCategories.RemoveAll(c => c.Equals(category));
				item.Checked = false;
			}
			OnCategoriesChanged(new CategoryChangedEventArgs(item.Checked ? CategoryChangeType.Added : CategoryChangeType.Removed, new CategoryItem[] { category }));
		}

		private void ClearCategories()
		{
			// Reports the categories that were selected before clearing, leaving out "Important"
			// when that tag is hidden.
			IEnumerable<CategoryItem> changedCategories = selectedCategories.Select(c => c.Category).OfType<CategoryItem>();
			if (this.HideTagImportant)
			{
				changedCategories = changedCategories.Where(c => !c.Name.Equals("Important", StringComparison.OrdinalIgnoreCase));
			}
			// Materialised before Clear, because the lazy query reads selectedCategories and would
			// otherwise yield nothing.
			CategoryItem[] changedCategoriesArray = changedCategories.ToArray();
			selectedCategories.Clear();
			foreach (ToolStripItem menuItem in this.dropDownMenu.Items)
			{
				if (menuItem is ToolStripMenuItem mi)
				{
					// Indeterminate entries, which are partly applied across the items, are
					// unchecked as well.
					if (mi.CheckState == CheckState.Checked || mi.CheckState == CheckState.Indeterminate)
					{
						mi.Checked = false;
					}
				}
			}

			// Raised even when no categories were selected, with an empty array.
			OnCategoriesChanged(new CategoryChangedEventArgs(CategoryChangeType.Removed, changedCategoriesArray));
		}

		/// <summary>
		/// Dispose managed and unmanaged resources
		/// if parameter <i>disposing</i> is true
		/// </summary>
		/// <param name="disposing">If true, managed resources should be disposed; otherwise, only unmanaged resources should be released.</param>
		protected override void Dispose(bool disposing)
		{
			// Mirrors the constructor: subscriptions only exist outside design mode.
			if (!UIUtils.DesignMode && disposing)
			{
				Program.CategoryManager.NewItems -= this.CategoryManager_NewItems;
				Program.CategoryManager.RemoveItems -= this.CategoryManager_RemoveItems;
				Program.CategoryManager.RefreshItems -= this.CategoryManager_RefreshItems;
				CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;
				this.dropDownMenu?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <inheritdoc />
		protected override void OnDropDownOpening(System.ComponentModel.CancelEventArgs e)
		{
			// The menu is repopulated before the base opening logic runs, so it appears with fresh
			// content.
			this.ReloadCategories();
			base.OnDropDownOpening(e);
		}

		/// <summary>
		/// Occurs when the application wants to be notified (or better said: the application logic).
		/// </summary>
		public event EventHandler<CategoryChangedEventArgs> CategoriesChanged;

		/// <summary>
		/// Raise the CategoriesChanged event
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnCategoriesChanged(CategoryChangedEventArgs e)
		{
			CategoriesChanged?.Invoke(this, e);
		}

		private void CategoryManager_RefreshItems(object sender, ItemPropertyChangedEventArgs<CategoryItem> e)
		{
			// Category-manager events are marshalled onto the UI thread through the parent, or the
			// shared invoke form when there is no parent. Hidden drop-downs are skipped because
			// opening reloads them anyway.
			Marshalling.SafeBeginInvoke(Parent ?? Marshalling.InvokeForm, () =>
			{
				if (DropDown?.Visible != true)
				{
					// No need to update
					return;
				}

				string[] interestingProperties = new[] { "flags", "name", "color", "priority" };
				// Rebuilds only when a displayed property changed and at least one changed
				// category shares a flag with this button's parent type.
				if (e.PropertyNames.Any(p => interestingProperties.Contains(p)) && e.Items.Any(c => (c.ParentTypes & this.parentType) != 0))
				{
					this.CreateMenuItems(this.dropDownMenu.Items);
				}
			});
		}

		private void CategoryManager_RemoveItems(object sender, ItemEventArgs<CategoryItem> e)
		{
			Marshalling.SafeBeginInvoke(Parent ?? Marshalling.InvokeForm, () =>
			{
				if (DropDown?.Visible != true)
				{
					// No need to update
					return;
				}

				bool removedAtLeastOneItem = false;
				// Each removed category relevant to this parent type loses its menu entry and its
				// selection.
				foreach (CategoryItem category in e.Items)
				{
					if ((category.ParentTypes & parentType) != 0)
					{
						removedAtLeastOneItem |= RemoveCategoryIfPresent(category);
					}
				}
			});
		}

		private void CategoryManager_NewItems(object sender, ItemEventArgs<CategoryItem> e)
		{
			Marshalling.SafeBeginInvoke(Parent ?? Marshalling.InvokeForm, () =>
			{
				if (DropDown?.Visible != true)
				{
					// No need to update
					return;
				}

				// Any new category relevant to this parent type triggers a full rebuild of the
				// menu.
				if (e.Items.Any(category => ((category.ParentTypes & parentType) != 0)))
				{
					CreateMenuItems(this.dropDownMenu.Items);
				}
			});
		}

		private ToolStripMenuItem GetCategoryMenuItem(CategoryItem category)
		{
			// Returns the first menu entry whose Tag equals the category, or null if none matches.
			foreach (ToolStripItem item in this.dropDownMenu.Items)
			{
				if (item is ToolStripMenuItem menuItem)
				{
					CategoryItem categoryItem = (CategoryItem)menuItem.Tag.EnsureNotNull();
					if (categoryItem != null && category.Equals(categoryItem))
					{
						return menuItem;
					}
				}
			}
			return null;
		}

		private bool RemoveCategoryIfPresent(CategoryItem category)
		{
			// The menu entry is removed and disposed whenever it exists; the return value is true
			// only if the category was also selected.
			ToolStripMenuItem toolStripMenuItem = GetCategoryMenuItem(category);
			if (toolStripMenuItem != null)
			{
				int count = selectedCategories.RemoveAll(c => c.Equals(category));
				this.dropDownMenu.Items.Remove(toolStripMenuItem);
				toolStripMenuItem.Dispose();
				return count > 0;
			}
			return false;
		}

		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			// A culture change only relabels existing entries from their categories' display
			// names, without rebuilding the menu.
			foreach (ToolStripMenuItem item in this.dropDownMenu.Items.OfType<ToolStripMenuItem>())
			{
				CategoryItem cat = item.Tag as CategoryItem;
				item.Text = cat?.DisplayName;
			}
		}

		private void CategoryMenuItem_Clicked(object sender, EventArgs e)
		{
			// Clicks from entries that are not menu items or lack a CategoryItem tag are ignored.
			if (!(sender is ToolStripMenuItem item) ||
				!(item.Tag is CategoryItem category))
			{
				return;
			}

			ToggleCategory(category, item);
		}

		private void ClearCategoryMenuItem_Clicked(object sender, EventArgs e)
		{
			ClearCategories();
		}

		/// <inheritdoc />
		protected override ToolStripItem CreateDropDownMenuItem()
		{
			// Builds a "Tag" submenu entry that is filled once here and refilled, after a reload,
			// every time it opens.
			ToolStripMenuItemEx menuItem =
				new ToolStripMenuItemEx(global::RenriVel.Resources.UI_base.Tag);

			menuItem.ImageList = ImageList;

			menuItem.DropDownOpening += (sender, e) =>
			{
				this.ReloadCategories();
				this.CreateMenuItems(menuItem.DropDownItems);
			};

			this.CreateMenuItems(menuItem.DropDownItems);

			return menuItem;
		}

		private void CreateMenuItems(ToolStripItemCollection items)
		{
			// Categories are computed from the items, not from selectedCategories, and "Important"
			// is removed when the tag is hidden.
			BaseCommonOperations.UICategories categories =
					CommonOperations.GetUICategories(
						this.parentType,
						this.items,
						new[] { this.categoryAccount }
						);

			if (HideTagImportant)
			{
				categories.RemoveImportant();
			}
			// On the first OutOfMemoryException, the code requests a one-time large-object-heap
			// compaction and a full collection, then retries the rebuild; a second such exception
			// propagates.
			bool triedToCompactLargeObjectHeap = false;
			while (true)
			{
				try
				{
					// Existing entries are cleared and disposed before new ones wired to the click
					// and clear handlers are added.
					CommonUIUtils.ClearAndDispose(items);
					items.AddRange(CommonOperations.GetMenuItemsFromUICategories(categories, true, this.GetScaleFactor(), this.CategoryMenuItem_Clicked, this.ClearCategoryMenuItem_Clicked, true).ToArray());
					break;
				}
				catch (OutOfMemoryException) when (!triedToCompactLargeObjectHeap)
				{
					// For the .NET definition of OutOfMemory, only CLR needs to be in a working state after raising this exception.
					// This is directly mentioned here: https://learn.microsoft.com/en-us/dotnet/api/system.outofmemoryexception.-ctor?view=net-6.0#remarks
					triedToCompactLargeObjectHeap = true;
					GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
					GC.Collect();
					continue;
				}
			}
		}
	}
}
