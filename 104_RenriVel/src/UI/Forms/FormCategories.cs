/*
 * Lets the user view and edit the categories of the local store and of each account, then write
 * the changes back when saving. allData holds the wrapper of every loaded category in display
 * order. data is the subset for the active tab's item type and the selected account, and it is
 * what the grid shows. LoadCategories rebuilds data from scratch, and allData_CollectionChanged
 * keeps it in step with later inserts and removals in allData. Adding, editing, moving and
 * removing change allData and set changed, so closing prompts to save; SaveCategories then writes
 * removals first and afterwards every remaining category per account, with a priority taken from
 * its position. Clashing shortcuts are resolved through the ShortcutChanged event and
 * MakeShortcutUnique.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Contact;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.MSGraph;
using RenriVel.RestoreState;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Shortcuts;
using MessageBox = RenriVel.Common.UI.MessageBox;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Form to present the categories [Outlook user tags].
	/// </summary>
	public partial class FormCategories : BorderlessBaseFormWithToolbar
	{
		/// <summary>
		/// The current bound source of all categories to be presented in the data grid.
		/// </summary>
		private BindableList<UICategory> data = new BindableList<UICategory>();

		/// <summary>
		/// A list of categories that are currently available and are being presented in the datagrid.
		/// </summary>
		private readonly BindableList<UICategory> allData = new BindableList<UICategory>();

		/// <summary>
		/// Categories deleted in this session; SaveCategories removes them from their accounts by
		/// name, grouped per account, before writing the rest.
		/// </summary>
		private readonly List<UICategory> removed = new List<UICategory>();

		// specificly designed for dragging of the category items
		private List<object> savedSelection;
		/// <summary>
		/// Focused row object captured together with savedSelection, restored by LoadFocusSelection
		/// after reordering or a tab switch.
		/// </summary>
		private object savedFocus;
		/// <summary>
		/// Set by ItemDrag and cleared by the drop, so DragEnter accepts a move only for a drag
		/// that began in this grid and refuses data dragged in from elsewhere.
		/// </summary>
		private bool dragging;
		/// <summary>
		/// Chosen when the context menu opens: true with more than one selected row, so the menu
		/// handlers act on the whole selection instead of the focused row.
		/// </summary>
		private bool toolStripContextSelected;

		/// <summary>
		/// Indicates whether the shortcut differences are reported to the user.
		/// Setting this true will enable the warning to be given.
		/// </summary>
		/// <remarks>
		/// This is due to the fact that when initializing the shortcut the first will be given "rightfully" and the
		/// rest will be removed -- the initalizing is the first shortcut remains and the rest are removed.
		/// </remarks>
		private bool shortcutChangedUI;

		/// <summary>
		/// Indicates whether the dialog should alert user of changes when clicking cancel/X.
		/// </summary>
		private bool changed;

		/// <summary>
		/// Kept so DataGridCategories_SavingEditedValue can tell in-place name edits from edits in
		/// the other columns.
		/// </summary>
		private DataGridColumn categoryNameColumn;

		/// <summary>
		/// Initializes a new instance of the <see cref="FormCategories"/> class.
		/// </summary>
		public FormCategories()
			: base()
		{
			// Creates the grid and the toolbar buttons, which InitializeDatagrid and the image
			// assignments below rely on.
			InitializeComponent();

			// Adds the columns in code; their order (color, name, shortcut) is what
			// CellDoubleClicked's DisplayIndex switch depends on.
			InitializeDatagrid();

			//
			// Load graphics resources
			//

			stripButton_Add.ImageList = MultiResImageResources.New;
			stripButton_Edit.ImageList = MultiResImageResources.Edit;
			stripButton_Delete.ImageList = MultiResImageResources.Trash;
			stripButton_MoveUp.ImageList = MultiResImageResources.Up;
			stripButton_MoveDown.ImageList = MultiResImageResources.Down;

			// The item-type tab buttons get their icons here; the tab each one activates comes
			// from its Tag set in InitializeComponent.
			stripButton_Mails.ImageList = MultiResImageResources.Mail;
			stripButton_Events.ImageList = MultiResImageResources.Month;
			stripButton_Tasks.ImageList = MultiResImageResources.Task;
			stripButton_Contacts.ImageList = MultiResImageResources.UserOutline;
			stripButton_Notes.ImageList = MultiResImageResources.Note;
		}

		/// <summary>
		/// The attribute tells nullable analysis that categoryNameColumn is assigned once this
		/// method returns, which the constructor relies on.
		/// </summary>
		[MemberNotNull(nameof(categoryNameColumn))]
		private void InitializeDatagrid()
		{
			// BeginUpdate/EndUpdate bracket the three column additions so the grid lays itself out
			// once instead of after each column.
			dataGridCategories.BeginUpdate();

			// Column 0: a fixed 24-pixel, read-only column showing the tag image tinted with the
			// category color; it is empty for categories without a color.
			DataGridColumn column = new DataGridColumn("", 24)
			{
				UseFixedWidth = true,
				EditMode = EditModeType.ReadOnly
			};

			column.SetBindingImage<UICategory>(item => item.ColorPresetPreview);
			column.ContentVerticalAlign = VerticalAlignment.Center;
			column.ContentHorizontalAlign = HorizontalAlignment.Center;

			dataGridCategories.Columns.Add(column);

			// Column 1, the only editable column; its edits are checked in
			// DataGridCategories_SavingEditedValue before they reach the bound object.
			column = categoryNameColumn = new DataGridColumn(Resources.UI.Forms.CategoriesColumnName, 150)
			{
				EditMode = EditModeType.Editable,
			};

			column.SetBinding<UICategory>(
				item => item.DisplayName,
				(item, value) =>
				{
					// A null from the editor is stored as an empty string, so DisplayName is never
					// null.
					item.DisplayName = value as string ?? string.Empty;
				});

			column.MayContainEmoji = true;

			dataGridCategories.Columns.Add(column);

			// Hooked after the name column exists, because the handler compares e.Column against
			// categoryNameColumn.
			dataGridCategories.SavingEditedValue += DataGridCategories_SavingEditedValue;

			// Column 2 shows the shortcut's cached text and is read-only; shortcuts change through
			// key presses in the grid or the shortcut box instead.
			DataGridColumn shortcutColumn = new DataGridColumn(Resources.UI.Forms.Shortcut, 70);
			shortcutColumn.SetBinding<UICategory>(item => item.UIShortcut.Text);
			shortcutColumn.EditMode = EditModeType.ReadOnly;

			dataGridCategories.Columns.Add(shortcutColumn);

			dataGridCategories.EndUpdate();
		}

		/// <summary>
		/// Checks an in-place rename before the grid stores it, and restores the old name by
		/// writing it back into e.Value with Handled set.
		/// </summary>
		private void DataGridCategories_SavingEditedValue(object sender, DataGridSavingEditedValueEventArgs e)
		{
			if (e.Column == categoryNameColumn)
			{
				if (e.BoundObject is UICategory category)
				{
					string oldDisplayName = category.DisplayName;

					// Leading and trailing spaces are dropped before comparing, so "Work " versus
					// "Work" counts as unchanged.
					string? value = (e.Value as string)?.Trim();

					// Rejects empty names, unchanged names and system categories. For a local
					// category it also asks TryChangeLocalCategoryName about renaming same-named
					// tags in other accounts, and keeps the old name if that returns false, for
					// example when the user picks Cancel.
					if (
						string.IsNullOrWhiteSpace(value)
						|| value == category.DisplayName
						|| category.IsSystemCategory
						|| category.Account is AccountManager && !TryChangeLocalCategoryName(category, category.DisplayName, value)
					)
					{
						e.Value = oldDisplayName;
						e.Handled = true;
					}

					// This check runs separately from the one above; a name the shared validator
					// refuses brings up an error and the old name is restored.
					if (!BaseCommonOperations.IsValidCategoryName(value))
					{
						MessageBox.Show(this, Resources.Categories.Categories_UI.CategoryBoxCommaOrSemicolonInName, Resources.Categories.Categories_UI.CategoryBoxEmptyCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						e.Value = oldDisplayName;
						e.Handled = true;
					}
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Skipped in the designer, where the account list and category manager are not
			// available.
			if (!UIUtils.DesignMode)
			{
				stripButton_Accounts.AccountChanged += StripButton_Accounts_AccountChanged;
				// With at most one entry in the accounts drop-down there is nothing to switch to,
				// so the button is hidden; LoadAllCategories makes the same test.
				if (stripButton_Accounts.DropDown.Items.Count <= 1)
				{
					stripButton_Accounts.Visibility = ToolStripItemVisibility.Hide;
				}

				stripButton_ActionButton.ImageList = MultiResImageResources.Save;

				// allData must be filled first, because LoadCategories only filters it into data.
				// Mail is the starting type because the Mail tab is the one checked in
				// InitializeComponent.
				LoadAllCategories();
				LoadCategories(ItemType.Mail, stripButton_Accounts.SelectedAccount);
				UpdateButtons();
			}
		}

		/// <summary>
		/// Only the wrappers in the current view drop their cached preview; ColorPresetPreview
		/// rebuilds it at the new scale on the next paint.
		/// </summary>
		protected override void OnDpiChanged(EventArgs e)
		{
			base.OnDpiChanged(e);

			foreach (UICategory category in data)
			{
				category.RefreshPreview();
			}
		}

		/// <summary>
		/// Runs for the Save button, for Escape and for the window's close box alike; after a
		/// successful save changed is false and no prompt appears.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (changed)
			{
				DialogResult res = MessageBox.Show(this, Resources.UI.Forms.SomeItemsHasBeenChanged, Resources.UI.Forms.SaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				// Yes saves and keeps the form open if saving fails, No closes and discards the
				// edits, and Cancel keeps the form open.
				if (res == DialogResult.Yes)
				{
					if (!SaveCategoriesWithCheck())
					{
						e.Cancel = true;
					}
				}
				else if (res == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Shows only the tabs the newly selected account supports and reloads the grid for that
		/// account. With no account, or the local manager, all five tabs are shown.
		/// </summary>
		private void StripButton_Accounts_AccountChanged(object sender, EventArgs e)
		{
			var account = stripButton_Accounts.SelectedAccount;
			if (account is null or AccountManager)
			{
				stripButton_Mails.Visibility = stripButton_Events.Visibility = stripButton_Contacts.Visibility = stripButton_Notes.Visibility = stripButton_Tasks.Visibility = ToolStripItemVisibility.Show;
			}
			else
			{
				ItemType types = stripButton_Accounts.SelectedAccount.SupportedCategoryTypes;
				ItemType current = GetCurrentCategoryType();
				// If the active tab's type is not supported by the new account (or no tab is
				// active), current becomes 0, which triggers the tab switch below.
				if ((types & current) == 0)
				{
					current = 0;
				}

				// Each tab button is shown only if its bit is set in the account's supported
				// types; for example an account supporting Mail and Event hides Contacts, Notes
				// and Tasks.
				stripButton_Mails.Visibility = (types & ItemType.Mail) != 0 ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
				stripButton_Events.Visibility = (types & ItemType.Event) != 0 ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
				stripButton_Contacts.Visibility = (types & ItemType.Contact) != 0 ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
				stripButton_Notes.Visibility = (types & ItemType.Note) != 0 ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
				stripButton_Tasks.Visibility = (types & ItemType.Task) != 0 ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;

				// Each supported type activates its panel in turn, so the one left active is the
				// last supported type in the order Mail, Event, Contact, Note, Task.
				if (current == 0)
				{
					// If the current type is not supported, then activate a tab the account supports
					if ((types & ItemType.Mail) != 0)
					{
						tabSwitcher.ActivatePanel(tabMails);
					}

					if ((types & ItemType.Event) != 0)
					{
						tabSwitcher.ActivatePanel(tabEvents);
					}

					if ((types & ItemType.Contact) != 0)
					{
						tabSwitcher.ActivatePanel(tabContacts);
					}

					if ((types & ItemType.Note) != 0)
					{
						tabSwitcher.ActivatePanel(tabNotes);
					}

					if ((types & ItemType.Task) != 0)
					{
						tabSwitcher.ActivatePanel(tabTasks);
					}
				}
			}

			// The buttons are refreshed first because the new account may be read-only, then the
			// grid is rebuilt for the tab that is now active.
			UpdateButtons();
			LoadCategories(GetCurrentCategoryType(), stripButton_Accounts.SelectedAccount);
		}

		/// <summary>
		/// Fills allData once with the local categories and, when several accounts exist, with each
		/// account's categories, then sorts the whole list with the shared category comparer.
		/// </summary>
		private void LoadAllCategories()
		{
			// These are the local categories from the category manager; their wrappers carry the
			// manager as Account, which makes them the ones TryChangeLocalCategoryName treats as
			// local.
			foreach (CategoryItem category in Program.CategoryManager.GetInstanceList())
			{
				UICategory uiCategory = new UICategory(this, category);

				allData.Add(uiCategory);
				uiCategory.ShortcutChanged += item_ShortcutChanged;
				// During this initial fill shortcutChangedUI is still false, so a later category
				// whose shortcut clashes with an earlier one loses it silently instead of
				// prompting.
				MakeShortcutUnique(uiCategory);
			}

			// if there is only one account, no other account categories will be visible however
			// so avoid loading them if not needed
			if (stripButton_Accounts.DropDown.Items.Count > 1)
			{
				// The local manager also appears in the account list; it is skipped because its
				// categories were already loaded from the category manager above.
				foreach (IAccountWithCategoriesManagement account in stripButton_Accounts.Accounts)
				{
					if (account is AccountManager)
					{
						continue;
					}

					LoadCategoriesFromAccount(account);
				}
			}

			// sort the entire list
			allData.Sort(Comparer<UICategory>.Create((x, y) => CategoryComparer.Instance.Compare(x.Category, y.Category)));

			// The account and collection handlers are attached only after the initial fill and
			// sort, so the sort and the adds above do not reach allData_CollectionChanged.
			stripButton_Accounts.AccountAdded += StripButton_Accounts_AccountAdded;
			stripButton_Accounts.AccountRemoved += StripButton_Accounts_AccountRemoved;

			// From here on every insert or removal in allData is mirrored into data by
			// allData_CollectionChanged.
			allData.CollectionChanged += allData_CollectionChanged;
		}

		/// <summary>
		/// Categories of an account added while the form is open are appended to allData; the
		/// collection handler places them in the grid if they belong to the current view.
		/// </summary>
		private void StripButton_Accounts_AccountAdded(object sender, AccountEventArgs e)
		{
			if (e.Account is IAccountWithCategoriesManagement account)
			{
				LoadCategoriesFromAccount(account);
			}
		}

		private void StripButton_Accounts_AccountRemoved(object sender, AccountEventArgs e)
		{
			if (e.Account is IAccountWithCategoriesManagement account)
			{
				// ToList takes a snapshot first, because removing from allData while enumerating
				// the same list would change it underneath the loop.
				foreach (UICategory category in allData.Where(c => c.Account == account).ToList())
				{
					allData.Remove(category);
				}
			}
		}

		/// <summary>
		/// Wraps the categories an account reports, skipping those the UI hides. For Gmail accounts
		/// system labels are skipped too, except the one named "Important", which stays editable.
		/// </summary>
		private void LoadCategoriesFromAccount(IAccountWithCategoriesManagement account)
		{
			foreach (CategoryItem category in account.GetCategories())
			{
				if (CategoryUtils.IsCategoryVisibleInUI(category.Name))
				{
					// A category passes if it is not a system category, or the account is not a
					// Gmail account, or its name is "Important" in any case.
					if (!category.IsSystemCategory
						|| !(account is GdataAccount)
						|| category.Name.Equals("Important", StringComparison.OrdinalIgnoreCase))
					{
						UICategory uiCategory = new UICategory(this, category);

						allData.Add(uiCategory);
						uiCategory.ShortcutChanged += item_ShortcutChanged;
						MakeShortcutUnique(uiCategory);
					}
				}
			}
		}

		/// <summary>
		/// Builds up the datagrid data-source with only the categories for the selected itemtype given.
		/// </summary>
		/// <param name="type">A bitfield determining which categories to load and allow to editor.</param>
		/// <param name="account">Account to load categories from.</param>
		private void LoadCategories(ItemType type, IAccountWithCategoriesManagement account)
		{
			// Cleared while the view is rebuilt and set again afterwards, so MakeShortcutUnique
			// only prompts once the form is loaded.
			shortcutChangedUI = false;

			// A fresh list is built instead of clearing the old one, and the grid is pointed at it
			// with SetDataSource.
			data = new BindableList<UICategory>();
			foreach (UICategory category in allData)
			{
				// A category is shown if it belongs to the selected account and has the flag for
				// the requested type; a category flagged for several types appears under each of
				// those tabs.
				if (IsCategoryType(category, type) && category.Account == account)
				{
					data.Add(category);
				}
			}

			dataGridCategories.SetDataSource(data);

			shortcutChangedUI = true;
		}

		/// <summary>
		/// Mirrors changes of allData into the current view so reordering, adding and removing do
		/// not need a full LoadCategories.
		/// </summary>
		private void allData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<UICategory> e)
		{
			if (e.NewItems != null)
			{
				var currentType = GetCurrentCategoryType();
				var currentAccount = stripButton_Accounts.SelectedAccount;
				foreach (UICategory newItem in e.NewItems)
				{
					// Every category inserted into allData gets its shortcut hooked and checked,
					// including those moved by remove-and-insert, which were unhooked in the
					// removal branch below.
					newItem.ShortcutChanged += item_ShortcutChanged;
					MakeShortcutUnique(newItem);

					// Only items for the current tab and account go into data; others stay in
					// allData alone.
					if (data != null && IsCategoryType(newItem, currentType) && newItem.Account == currentAccount)
					{
						int newIndex = allData.IndexOf(newItem);
						bool insertedIntoDataAlready = false;
						// Looks back for the nearest earlier item that is in the view and inserts
						// right after it in data. Example: allData [A mail, B task, N, C mail] on
						// the Mail tab with data [A, C]; B is skipped, A is found at data index 0,
						// so N goes to index 1, giving [A, N, C].
						for (int i = newIndex - 1; i >= 0; i--)
						{
							UICategory previous = allData[i];
							if (IsCategoryType(previous, currentType) && previous.Account == currentAccount)
							{
								int index = data.IndexOf(previous);
								if (index >= 0)
								{
									data.Insert(index + 1, newItem);
								}
								else
								{
									data.Add(newItem);
								}

								insertedIntoDataAlready = true;
								break;
							}
						}

						// No earlier visible item exists, so the new category belongs at the top
						// of the view.
						if (!insertedIntoDataAlready)
						{
							data.Insert(0, newItem);
						}
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (UICategory oldItem in e.OldItems)
				{
					// Unhooking here keeps a single subscription per item, since a move removes
					// and reinserts the same object.
					oldItem.ShortcutChanged -= item_ShortcutChanged;

					if (data != null)
					{
						data.Remove(oldItem);
					}
				}
			}
		}

		/// <summary>
		/// Raised by a category whose shortcut changed; the check runs against all of allData, not
		/// only the rows in view.
		/// </summary>
		private void item_ShortcutChanged(object? sender, EventArgs e)
		{
			if (sender is not UICategory category)
			{
				return;
			}

			MakeShortcutUnique(category);
		}

		/// <summary>
		/// Makes sure that the shortcut of the given category is not shared by one of the other categories.
		/// </summary>
		/// <remarks>
		/// If a shortcut is assigned to an existing shortcut, the user is warned and asked if he want's to
		/// remove the shared shortcut elsewhere to favor the given category.
		/// </remarks>
		private void MakeShortcutUnique(UICategory category)
		{
			// Keys.None means no shortcut, so nothing can clash; this is also why the clearing
			// assignments below, which raise ShortcutChanged again, end here on re-entry.
			if (category.Shortcut != Keys.None)
			{
				// Collects every other category, in any account, that already uses this key.
				List<UICategory> elsewhere = new List<UICategory>();

				foreach (UICategory otherCategory in allData)
				{
					if (otherCategory.Shortcut == category.Shortcut && !category.Equals(otherCategory))
					{
						elsewhere.Add(otherCategory);
					}
				}

				// A key already used elsewhere in the application cannot be assigned to a
				// category, so it is cleared.
				if (UIUtils.FindExistingShortcut(this, category.Shortcut))
				{
					category.Shortcut = Keys.None;
				}

				// During the initial load and LoadCategories this is false and the branch at the
				// bottom applies: the category being checked loses its shortcut without a prompt.
				if (shortcutChangedUI)
				{
					if (elsewhere.Count > 0)
					{
						string? keyString = ShortcutManager.GetSequenceString((int)category.Shortcut, out _);
						// Only the first other holder is named in the message, even when several
						// categories share the key.
						DialogResult result = MessageBox.Show(this, string.Format(Resources.UI.Forms.ShortcutAlreadyAssignedToCategory, keyString, elsewhere[0].DisplayName, category.DisplayName), Resources.UI.Forms.ShortcutAlreadyAssignedCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						// Yes strips the key from every other holder so this category keeps it; No
						// clears it on this category instead.
						if (result == DialogResult.Yes)
						{
							foreach (UICategory otherCategory in elsewhere)
							{
								otherCategory.Shortcut = Keys.None;
							}
						}
						else
						{
							category.Shortcut = Keys.None;
							return;
						}
					}
				}
				else if (elsewhere.Count > 0)
				{
					// Without prompting, the category checked later loses the key; since
					// LoadAllCategories checks in load order, the earlier category keeps it.
					category.Shortcut = Keys.None;
				}
			}
		}

		/// <summary>
		/// Takes a copy of the selected objects, not row indexes, so they can be found again after
		/// rows move in data.
		/// </summary>
		private void SaveFocusSelection()
		{
			savedSelection = new List<object>(dataGridCategories.SelectedItems);
			savedFocus = dataGridCategories.FocusedItem;
		}

		private void LoadFocusSelection()
		{
			// A null saved selection becomes an empty list, which leaves nothing selected.
			dataGridCategories.SelectedItems = savedSelection ?? new List<object>();
			dataGridCategories.FocusedItem = savedFocus;
		}

		/// <summary>
		/// Moves the category at this grid row above the previous row that is in the view. The move
		/// happens in allData (before that row, skipping hidden ones in between), and the
		/// collection handler repositions it in data.
		/// </summary>
		protected void MoveUpIfPossible(int rowIndex)
		{
			// Row 0 cannot move up, and a row index at or past the end of data is ignored;
			// MoveDownSelection relies on that to leave the last row alone.
			if (rowIndex > 0 && rowIndex < data.Count)
			{
				UICategory category = data[rowIndex];

				int index = allData.IndexOf(category);

				if (index > 0)
				{
					var currentType = GetCurrentCategoryType();
					var currentAccount = stripButton_Accounts.SelectedAccount;
					// Example: allData [A mail, B task, C mail] on the Mail tab, moving C: B is
					// skipped, A is found at 0, so C is removed from 2 and inserted at 0, giving
					// [C, A, B].
					for (int i = index - 1; i >= 0; i--)
					{
						UICategory previous = allData[i];
						if (IsCategoryType(previous, currentType) && previous.Account == currentAccount)
						{
							// Removal comes first, and the target index is below the old one, so
							// it is unchanged by the removal.
							allData.RemoveAt(index);
							allData.Insert(i, category);
							changed = true;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Moves each selected row up by one, processing rows from the top so a block of adjacent
		/// rows moves together without overtaking itself.
		/// </summary>
		protected void MoveUpSelection()
		{
			dataGridCategories.BeginUpdate();

			SaveFocusSelection();

			// SelectedRows is copied because each move changes the rows of data while the loop
			// runs.
			List<int> selection = new List<int>(dataGridCategories.SelectedRows);
			for (int i = 0; i < selection.Count; i++)
			{
				MoveUpIfPossible(selection[i]);
			}

			LoadFocusSelection();

			dataGridCategories.EndUpdate();
			dataGridCategories.EnsureVisible();
		}

		/// <summary>
		/// Moving a row down is done by moving the row below it up, processed from the bottom.
		/// Example: rows [A, B, C] with B selected calls MoveUpIfPossible(2), which lifts C above
		/// B, giving [A, C, B].
		/// </summary>
		protected void MoveDownSelection()
		{
			dataGridCategories.BeginUpdate();

			SaveFocusSelection();

			List<int> selection = new List<int>(dataGridCategories.SelectedRows);
			for (int i = selection.Count - 1; i >= 0; i--)
			{
				// For the last row the index equals data.Count, which MoveUpIfPossible ignores.
				MoveUpIfPossible(selection[i] + 1);
			}

			LoadFocusSelection();

			dataGridCategories.EndUpdate();
			dataGridCategories.EnsureVisible();
		}

		/// <summary>
		/// Opens a color picker matching the account kind and stores the chosen color; returns true
		/// only if the user confirmed a different color.
		/// </summary>
		private bool EditColor(int rowIndex)
		{
			UICategory category = data[rowIndex];
			// Stored colors keep only the RGB bits; adding the opaque alpha byte turns them into a
			// usable Color, and a category without a color starts the picker at Transparent.
			Color oldColor = category.Color.HasValue ? Color.FromArgb(unchecked((int)0xff000000) | category.Color.Value) : Color.Transparent;
			Color color = oldColor;
			DialogResult res;

			if (category.Account is GdataAccount)
			{
				using FormGmailLabelColorPicker f = new FormGmailLabelColorPicker
				{
					SelectedColor = color
				};
				res = f.ShowDialog();
				color = f.SelectedColor;
			}
			else if ((object)category.Account is ExchangeAccount or MSGraphAccount)
			{
				using FormEWSLabelColorPicker f = new FormEWSLabelColorPicker
				{
					SelectedColor = color
				};
				res = f.ShowDialog();
				color = f.SelectedColor;
			}
			else
			{
				using FormLocalLabelColorPicker f = new FormLocalLabelColorPicker
				{
					SelectedColor = color
				};
				// Only the local-category picker is given this form as owner.
				res = f.ShowDialog(this);
				color = f.SelectedColor;
			}

			if (res == DialogResult.OK && color != oldColor)
			{
				// The alpha byte is stripped back off for storage; choosing Transparent or Empty
				// removes the color entirely.
				category.Color = (color != Color.Transparent && color != Color.Empty) ? (color.ToArgb() & ~unchecked((int)0xff000000)) : null;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Removes the selected non-system categories after one confirmation and lists nothing
		/// else; system categories stay and a notice says they cannot be removed.
		/// </summary>
		private void RemoveSelectedItems()
		{
			dataGridCategories.BeginUpdate();
			SaveFocusSelection();

			// The selection is copied first because removing from allData also removes rows from
			// the grid.
			List<UICategory> category = new List<UICategory>();

			foreach (UICategory item in dataGridCategories.SelectedItems)
			{
				category.Add(item);
			}

			bool allowRemove = true;
			bool acceptConfirm = false;

			foreach (UICategory cat in category)
			{
				// System categories are skipped and remembered so the notice below appears.
				if (cat.IsSystemCategory)
				{
					allowRemove = false;
					continue;
				}

				// The question is asked once, before the first removable category; after Yes the
				// rest go without asking.
				if (!acceptConfirm)
				{
					if (MessageBox.Show(this, Resources.Categories.Categories_UI.CategoriesBoxRemoveSelectionText, Resources.Categories.Categories_UI.CategoriesBoxRemoveSelectionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						acceptConfirm = true;
					}
					else
					{
						// Declining stops the loop and also suppresses the notice about system
						// categories.
						allowRemove = true;
						break;
					}
				}

				// Remembered in removed so SaveCategories deletes it from its account; removing
				// from allData also drops it from data through the collection handler.
				removed.Add(cat);
				allData.Remove(cat);
				changed = true;
			}

			LoadFocusSelection();
			dataGridCategories.EndUpdate();

			if (!allowRemove)
			{
				MessageBox.Show(this, Resources.Categories.Categories_UI.CategoriesBoxCannotRemoveText, Resources.Categories.Categories_UI.CategoriesBoxCannotRemoveCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Single-row removal for the context menu and the Delete key when the focused row is not
		/// selected; a system category is silently left as it is.
		/// </summary>
		private void RemoveFocusedItem()
		{
			UICategory category = dataGridCategories.FocusedItem as UICategory;
			if (category != null && !category.IsSystemCategory)
			{
				if (MessageBox.Show(this, Resources.Categories.Categories_UI.CategoriesBoxRemoveSelectionText, Resources.Categories.Categories_UI.CategoriesBoxRemoveSelectionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					removed.Add(category);
					allData.Remove(category);
					changed = true;
				}
			}
		}

		/// <summary>
		/// Enables the toolbar, grid editing and shortcut box from the selected account and the
		/// current selection; the context menu copies these states when it opens.
		/// </summary>
		protected void UpdateButtons()
		{
			// Editing is blocked only when the account reports read-only categories; with no
			// account selected everything stays editable.
			bool editable = stripButton_Accounts.SelectedAccount?.ReadOnlyCategoryAccount != true;

			// Move buttons need at least one selected row; otherwise both are disabled.
			if (data != null && data.Count > 0 && dataGridCategories.SelectedItemsCount > 0)
			{
				// top item
				bool dataGridTop = false;

				// bottom item
				bool dataGridBottom = false;

				// Move up is disabled if any selected row is the first row of the view, and move
				// down if any is the last. Example: with rows [A, B, C] and A and C selected, both
				// buttons are disabled.
				foreach (object obj in dataGridCategories.SelectedItems)
				{
					// top item
					if (obj == data[0])
					{
						dataGridTop = true;
					}

					// bottom item
					if (obj == data[data.Count - 1])
					{
						dataGridBottom = true;
					}
				}

				stripButton_MoveUp.Enabled = editable && !dataGridTop;
				stripButton_MoveDown.Enabled = editable && !dataGridBottom;
			}
			else
			{
				stripButton_MoveUp.Enabled = false;
				stripButton_MoveDown.Enabled = false;
			}

			// Delete requires a selection free of system categories, matching what
			// RemoveSelectedItems actually removes.
			stripButton_Delete.Enabled = editable && dataGridCategories.SelectedItemsCount > 0 && !dataGridCategories.SelectedItems.Cast<UICategory>().Any(c => c.IsSystemCategory);
			stripButton_Edit.Enabled = editable && dataGridCategories.FocusedItem != null;
			stripButton_Add.Enabled = editable;
			// Read-only accounts make the whole grid non-editable, including the in-place name
			// column.
			dataGridCategories.EditableMode = editable ? ControlDataGrid.EditableModeType.All : ControlDataGrid.EditableModeType.Nothing;
			text_Shortcuts_Input.Enabled = editable;
		}

		/// <summary>
		/// Shows the category dialog for an existing or new category and copies the results back
		/// only on OK, so Cancel leaves the wrapper untouched.
		/// </summary>
		private bool EditCategory(UICategory category, bool newCategory)
		{
			using FormCategory formCategory = new FormCategory(newCategory);
			// Shortcuts can be edited only for local categories.
			bool enableShortcut = category.Account is AccountManager;

			formCategory.Color = category.Color;
			formCategory.DisplayName = category.DisplayName;
			formCategory.EnableNameEdit = !category.IsSystemCategory;
			formCategory.EnableShortcut = enableShortcut;
			formCategory.Shortcut = category.Shortcut;

			formCategory.Account = category.Account;

			formCategory.UseContact = category.Contact;
			// Each type checkbox is enabled only if the account allows editing that type; its
			// state comes from the category's current flags.
			formCategory.EnableContact = category.Account.EditableCategoryTypes.HasFlag(ItemType.Contact);
			formCategory.UseMail = category.Email;
			formCategory.EnableMail = category.Account.EditableCategoryTypes.HasFlag(ItemType.Mail);
			formCategory.UseEvent = category.Calendar;
			formCategory.EnableEvent = category.Account.EditableCategoryTypes.HasFlag(ItemType.Event);
			formCategory.UseTask = category.Task;
			formCategory.EnableTask = category.Account.EditableCategoryTypes.HasFlag(ItemType.Task);
			formCategory.UseNote = category.Note;
			formCategory.EnableNote = category.Account.EditableCategoryTypes.HasFlag(ItemType.Note);

			// Runs when the dialog is confirmed; setting e.Valid to false keeps the dialog open so
			// the user can correct the name.
			formCategory.ValidateResult += (object _, FormCategory.ValidationEventArgs e) =>
			{
				// Existing categories whose name did not change skip the checks.
				if (newCategory || category.DisplayName != formCategory.DisplayName)
				{
					IAccountWithCategoriesManagement account = stripButton_Accounts.SelectedAccount;
					string newCategoryName = formCategory.DisplayName;

					// Validation that a visible tag with the name does not already exist in the same account
					if (allData.Any(c =>
						c.Account == account && (c.Category == null || c.Category.ParentTypes > 0) && (c.Category != category.Category)
						&& (
							newCategoryName.Equals(c.Name, StringComparison.OrdinalIgnoreCase)
							|| newCategoryName.Equals(c.DisplayName, StringComparison.CurrentCultureIgnoreCase)
						)
					))
					{
						// A visible category of the selected account (new, or with at least one
						// type flag) already uses the name, compared ordinally against Name and
						// culture-aware against DisplayName, both ignoring case.
						MessageBox.Show(this, string.Format(Resources.Categories.Categories_UI.CategoriesBoxDuplicateCategoryText2, newCategoryName), Resources.Categories.Categories_UI.CategoriesBoxDuplicateCategoryName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						e.Valid = false;
					}
					else if (!newCategory && category.DisplayName != newCategoryName && category.Account is AccountManager && !TryChangeLocalCategoryName(category, category.DisplayName, newCategoryName))
					{
						// Renaming a local category may propagate to other accounts; a Cancel in
						// that question rejects the dialog result.
						e.Valid = false;
					}
				}
			};

			if (formCategory.ShowDialog(this) == DialogResult.OK)
			{
				// Every field is written back; assigning an unchanged DisplayName or Shortcut
				// raises no change because both setters compare first.
				category.Color = formCategory.Color;
				category.DisplayName = formCategory.DisplayName;
				category.Contact = formCategory.UseContact;
				category.Email = formCategory.UseMail;
				category.Calendar = formCategory.UseEvent;
				category.Task = formCategory.UseTask;
				category.Note = formCategory.UseNote;
				// A new key raises ShortcutChanged, so MakeShortcutUnique may prompt and clear it
				// again.
				category.Shortcut = formCategory.Shortcut;

				UpdateButtons();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Tries to update the name of local category also by querying if it should be propagated to other accounts.
		/// </summary>
		/// <returns>`false` if the user decided not to do the propagation</returns>
		private bool TryChangeLocalCategoryName(UICategory localCategory, string oldDisplayName, string newDisplayName)
		{
			// Only local, non-system categories take part in propagation; false here makes the
			// callers keep the old name.
			if (localCategory.Account is not AccountManager)
			{
				return false;
			}

			if (localCategory.IsSystemCategory)
			{
				return false;
			}

			// The local manager; categories of all other accounts are candidates.
			IAccountWithCategoriesManagement manager = localCategory.Account;

			// A candidate is a non-system category in another account with the old name
			// (case-insensitive), skipped if its account already has a visible category with the
			// new name, so a rename can never create a duplicate there.
			List<UICategory> candidates = allData
				.Where(c => c.Account != manager
							&& c.DisplayName.Equals(oldDisplayName, StringComparison.OrdinalIgnoreCase)
							&& !c.IsSystemCategory
							&& !allData.Any(c2 =>
								c2.Account == c.Account
								&& c2.Category?.ParentTypes is null or not 0
								&& c2.DisplayName.Equals(newDisplayName, StringComparison.OrdinalIgnoreCase)
								   )
						   )
				.ToList();

			// No other account has a matching tag, so the local rename proceeds alone.
			if (candidates.Count == 0)
			{
				return true;
			}

			string question;
			// With one candidate the message names its account; with several it gives the count.
			if (candidates.Count == 1)
			{
				UICategory account = candidates[0];
				question = string.Format(Resources.Categories.Categories_UI.AlsoRenameTagInAccount, oldDisplayName, AccountUtils.GetLocalizedAccountName(account.Account.Configuration), newDisplayName);
			}
			else
			{
				question = string.Format(Resources.Categories.Categories_UI.AlsoRenameTagsInAccounts, oldDisplayName, candidates.Count, newDisplayName);
			}

			var response = MessageBox.Show(this, question, Resources.Categories.Categories_UI.CategoriesBoxDuplicateCategoryName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

			// Cancel restores the local name and rejects the rename.
			if (response == DialogResult.Cancel)
			{
				localCategory.DisplayName = oldDisplayName;
				return false;
			}

			// Yes renames the local category and every candidate; No falls through, so only the
			// local one is renamed by the caller.
			if (response == DialogResult.Yes)
			{
				localCategory.DisplayName = newDisplayName;
				foreach (UICategory candidate in candidates)
				{
					candidate.DisplayName = newDisplayName;
				}
			}

			return true;
		}

		/// <summary>
		/// Edits the focused row in the dialog and rebuilds the view afterwards, since changed type
		/// flags can move the category in or out of the current tab.
		/// </summary>
		protected void EditFocusedCategory()
		{
			UICategory category = dataGridCategories.FocusedItem as UICategory;

			if (category != null)
			{
				// Commits any in-place edit still open in the grid so the dialog starts from the
				// current name.
				dataGridCategories.SaveChanges();

				if (EditCategory(category, false))
				{
					LoadCategories(GetCurrentCategoryType(), stripButton_Accounts.SelectedAccount);
					dataGridCategories.FocusedItem = category;
					// FocusedItem stays null if the edited category no longer belongs to the view,
					// so no row is selected then.
					if (dataGridCategories.FocusedItem != null)
					{
						dataGridCategories.SelectedRows.Add(dataGridCategories.FocusedRow);
					}

					UpdateButtons();
					changed = true;
				}
			}
		}

		/// <summary>
		/// Creates a category for the selected account, lets the user fill it in, and places it
		/// before the focused category in allData or at the end.
		/// </summary>
		protected void AddCategory()
		{
			IAccountWithCategoriesManagement account = stripButton_Accounts.SelectedAccount;
			// The new wrapper has no underlying CategoryItem, so SaveCategories will add it rather
			// than modify it.
			UICategory category = new UICategory(this, account);

			if (EditCategory(category, true))
			{
				// No focused row (index below 0) means an empty view, so the category is appended.
				if (dataGridCategories.FocusedIndex < 0)
				{
					allData.Add(category);
				}
				else if (dataGridCategories.FocusedItem is UICategory focused)
				{
					// Inserting at the focused item's position in allData puts the new category
					// just above it; the collection handler places it in data if it matches the
					// current tab.
					int index = allData.IndexOf(focused);
					allData.Insert(index, category);
				}
				else
				{
					allData.Add(category);
				}

				changed = true;
			}

			// Focus and selection are moved to the wrapper after the dialog closes.
			dataGridCategories.FocusedItem = category;
			dataGridCategories.SelectedItems = new[] { category };

			dataGridCategories.EnsureVisible();
		}

		/// <summary>
		/// Gets the currently selected category type.
		/// </summary>
		/// <returns>The category type that is currently selected. If none is selected, then zero is returned.</returns>
		private ItemType GetCurrentCategoryType()
		{
			// Maps the active panel to its single item type; callers treat 0 as "no tab", which
			// makes IsCategoryType match nothing.
			if (tabSwitcher.CurrentPanel == tabContacts)
			{
				return ItemType.Contact;
			}
			if (tabSwitcher.CurrentPanel == tabMails)
			{
				return ItemType.Mail;
			}
			if (tabSwitcher.CurrentPanel == tabTasks)
			{
				return ItemType.Task;
			}
			if (tabSwitcher.CurrentPanel == tabEvents)
			{
				return ItemType.Event;
			}
			if (tabSwitcher.CurrentPanel == tabNotes)
			{
				return ItemType.Note;
			}

			// No tab is selected.
			return 0;
		}

		/// <summary>
		/// True if the category has the flag for any bit set in type. Example: type Mail with
		/// category.Email true gives true; type 0 gives false for every category.
		/// </summary>
		private bool IsCategoryType(UICategory category, ItemType type)
		{
			// All four non-note checks failed, so the result rests on the Note bit alone.
			if (((type & ItemType.Mail) == 0 || !category.Email) && ((type & ItemType.Contact) == 0 || !category.Contact) && ((type & ItemType.Event) == 0 || !category.Calendar) && ((type & ItemType.Task) == 0 || !category.Task))
			{
				return (type & ItemType.Note) != 0 && category.Note;
			}

			return true;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			KeyEventArgs keyArgs = new KeyEventArgs(keyData);
			if (keyArgs.KeyCode == Keys.Escape)
			{
				// Escape closes the form through the normal close path, so unsaved changes still
				// bring up the save prompt.
				Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Starts an internal drag of the current selection; the list of selected objects is the
		/// drag data.
		/// </summary>
		private void dataGridCategories_ItemDrag(object sender, DataGridItemDragEventArgs e)
		{
			dragging = true;
			SaveFocusSelection();
			if (savedSelection != null)
			{
				// DoDragDrop returns only after the drop or cancel, at which point DragDrop has
				// already run.
				DoDragDrop(savedSelection, DragDropEffects.Scroll | DragDropEffects.Move | DragDropEffects.Copy);
			}
		}

		/// <summary>
		/// Moves the dragged categories in allData to just before the category under the drop
		/// point; the view follows through the collection handler.
		/// </summary>
		private void dataGridCategories_DragDrop(object sender, DragEventArgs e)
		{
			if (dragging)
			{
				dragging = false;

				// The drop point comes in screen coordinates and is converted to the grid's client
				// coordinates to find the row.
				int rowIndex = dataGridCategories.GetRow(dataGridCategories.PointToClient(new Point(e.X, e.Y)));
				// A point off any row becomes row 0. A row index equal to data.Count passes this
				// test but fails the next one, so such a drop leaves the order as it is.
				if (rowIndex < 0 || rowIndex > data.Count)
				{
					rowIndex = 0;
				}

				if (data.Count > rowIndex)
				{
					dataGridCategories.BeginUpdate();

					UICategory category = data[rowIndex];

					// The target position is taken before the dragged items are removed.
					int index = allData.IndexOf(category);

					if (index >= 0)
					{
						// Removes the selected items from list.
						if (savedSelection != null)
						{
							// All dragged items leave allData first, then are reinserted at the
							// target.
							foreach (UICategory item in savedSelection)
							{
								allData.Remove(item);
							}

							// Place the selected items at the new location.
							for (int i = savedSelection.Count - 1; i >= 0; i--)
							{
								// Inserting from the last item backwards at one index keeps their
								// original order. Example: dragging [X, Y] inserts Y and then X at
								// the index, leaving X before Y.
								if (savedSelection[i] is UICategory selectedCategory)
								{
									allData.Insert(index, selectedCategory);
								}
							}
						}

						// Selection and focus are restored from the objects saved when the drag
						// started.
						changed = true;
						LoadFocusSelection();
						dataGridCategories.EndUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Only a drag started by this grid is accepted, and only as a move.
		/// </summary>
		private void dataGridCategories_DragEnter(object sender, DragEventArgs e)
		{
			if (dragging)
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void stripButtonMoveUp_Click(object sender, EventArgs e)
		{
			MoveUpSelection();
		}

		private void stripButtonMoveDown_Click(object sender, EventArgs e)
		{
			MoveDownSelection();
		}

		/// <summary>
		/// Refreshes the buttons and shows the focused category's shortcut in the shortcut box.
		/// </summary>
		private void dataGridCategories_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
		{
			UpdateButtons();

			// update shortcut box
			if (dataGridCategories.FocusedItem is not UICategory category)
			{
				return;
			}

			// lastShortcutString is set before the text, because text_Shortcut_Input_TextChanged
			// forces the box back to that value.
			lastShortcutString = category.UIShortcut.Text;
			text_Shortcuts_Input.Text = lastShortcutString;
		}

		private void stripButtonRemove_Click(object sender, EventArgs e)
		{
			RemoveSelectedItems();
		}

		private void stripButtonEdit_Click(object sender, EventArgs e)
		{
			EditFocusedCategory();
		}

		private void stripButtonAdd_Click(object sender, EventArgs e)
		{
			AddCategory();
		}

		/// <summary>
		/// Closes only when the save succeeded; otherwise the form stays open with the edits kept.
		/// </summary>
		private void stripButton_Save_Click(object sender, EventArgs e)
		{
			// Set focus to action button to finish editing in the DataGrid
			stripButton_ActionButton.Focus();

			if (SaveCategoriesWithCheck())
			{
				Close();
			}
		}

		private void contextMenuCategory_Opening(object sender, CancelEventArgs e)
		{
			// With several rows selected the menu acts on the selection, otherwise on the focused
			// row; the items follow the toolbar buttons.
			toolStripContextSelected = dataGridCategories.SelectedItemsCount > 1;
			UpdateButtons();
			menuItem_Context_Add.Enabled = stripButton_Add.Enabled;
			menuItem_Context_Edit.Enabled = stripButton_Edit.Enabled;
			menuItem_Context_Remove.Enabled = stripButton_Delete.Enabled;
			menuItem_Context_MoveUp.Enabled = stripButton_MoveUp.Enabled;
			menuItem_Context_MoveDown.Enabled = stripButton_MoveDown.Enabled;
			IEnumerable<UICategory> targets = toolStripContextSelected
				? dataGridCategories.SelectedItems.Cast<UICategory>()
				: dataGridCategories.FocusedItem is UICategory focused ? new[] { focused } : Enumerable.Empty<UICategory>();
			// Removing a color is offered when editing is allowed and at least one target row has
			// a color.
			menuItem_Context_RemoveColor.Enabled = stripButton_Add.Enabled && targets.Any(c => c.Color != null);
		}

		/// <summary>
		/// Saves the changes unless two categories of one account would share a name; false when
		/// nothing was saved.
		/// </summary>
		private bool SaveCategoriesWithCheck()
		{
			// Only visible categories (new, or with some type flag) are checked, grouped per
			// account, so hidden entries with a same name do not block saving.
			foreach (var group in allData.Where(c => c.Category == null || c.Category.ParentTypes != 0).GroupBy(c => c.Account))
			{
				// Names are compared culture-aware ignoring case; for example "Work" and "work" in
				// one account block the save and the first such name is reported.
				string? duplicate = group.GroupBy(c => c.DisplayName, StringComparer.CurrentCultureIgnoreCase).FirstOrDefault(g => g.Count() > 1)?.Key;
				if (duplicate != null)
				{
					MessageBox.Show(this, string.Format(Resources.Categories.Categories_UI.CategoriesBoxDuplicateCategoryText2, duplicate), Resources.Categories.Categories_UI.CategoriesBoxDuplicateCategoryName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}

			try
			{
				// Any exception from the account writes is shown to the user and the form stays
				// open with changed still set.
				SaveCategories();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Resources.UI.Forms.SaveChanges, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Cleared only after a successful write, so closing afterwards does not ask again.
			changed = false;
			return true;
		}

		private void addToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddCategory();
		}

		private void addToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			AddCategory();
		}

		private void editToolStripMenuItem_Click(object sender, EventArgs e)
		{
			EditFocusedCategory();
		}

		private void removeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// A context menu opened on a multi-row selection removes all of it; otherwise only the
			// focused row.
			if (toolStripContextSelected)
			{
				RemoveSelectedItems();
			}
			else
			{
				RemoveFocusedItem();
			}
		}

		private void removeColorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (toolStripContextSelected)
			{
				foreach (UICategory category in dataGridCategories.SelectedItems)
				{
					// System categories keep their color, except the Gmail "Important" label.
					if (category.IsSystemCategory && category.Category?.IsGmailLabelImportant() != true)
					{
						continue;
					}

					category.Color = null;
				}
			}
			else
			{
				if (dataGridCategories.FocusedItem is UICategory category && (!category.IsSystemCategory || category.Category?.IsGmailLabelImportant() == true))
				{
					category.Color = null;
				}
			}
		}

		private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (toolStripContextSelected)
			{
				MoveUpSelection();
			}
			else
			{
				dataGridCategories.BeginUpdate();
				SaveFocusSelection();
				// Single-row move for the focused row, wrapped in the same selection save and
				// restore that MoveUpSelection uses.
				MoveUpIfPossible(dataGridCategories.FocusedIndex);
				LoadFocusSelection();
				dataGridCategories.EndUpdate();
			}
		}

		private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (toolStripContextSelected)
			{
				MoveDownSelection();
			}
			else
			{
				dataGridCategories.BeginUpdate();
				SaveFocusSelection();
				// Moving down is done by lifting the row below the focused one, as in
				// MoveDownSelection.
				MoveUpIfPossible(dataGridCategories.FocusedIndex + 1);
				LoadFocusSelection();
				dataGridCategories.EndUpdate();
			}
		}

		/// <summary>
		/// Double-clicking the color cell opens the color picker and the name cell opens the edit
		/// dialog; nothing happens for read-only accounts or other columns.
		/// </summary>
		private void dataGridCategories_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			if (stripButton_Accounts.SelectedAccount?.ReadOnlyCategoryAccount ?? false)
			{
				return;
			}

			// DisplayIndex 0 and 1 are the color and name columns added in InitializeDatagrid.
			switch (e.Column!.DisplayIndex)
			{
				case 0:
					if (EditColor(e.RowIndex))
					{
						changed = true;
					}

					break;
				case 1:
					if (e.BoundObject is not UICategory category)
					{
						return;
					}

					if (EditCategory(category, false))
					{
						changed = true;
					}

					// The view is rebuilt even when the dialog was cancelled, then the category is
					// focused and selected again if it is still in view.
					LoadCategories(GetCurrentCategoryType(), stripButton_Accounts.SelectedAccount);
					dataGridCategories.FocusedItem = category;
					if (dataGridCategories.FocusedItem != null)
					{
						dataGridCategories.SelectedRows.Add(dataGridCategories.FocusedRow);
					}

					break;
			}
		}

		/// <summary>
		/// Implements copy and paste for categories in the grid.
		/// </summary>
		private void DataGridCategories_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			// Handles copy (C or Insert with the modifier test) and paste (V with it, or
			// Shift+Insert) on the grid.
			Keys keyData = e.KeyData;
			if (keyData.HasDisjointModifier() && (keyData.Code() == Keys.C || keyData.Code() == Keys.Insert))
			{
				// Only name, display name and color of each selected row are copied; type flags
				// and shortcuts are not.
				var categories = new List<CategoryDataObject.CategoryDataHolder>();
				foreach (UICategory category in dataGridCategories.SelectedItems)
				{
					categories.Add(new CategoryDataObject.CategoryDataHolder(category.Name, category.DisplayName, category.Color));
				}

				CategoryDataObject o = CategoryDataObject.Create(categories);

				try
				{
					// A clipboard error from the system is ignored, and the key still counts as
					// handled.
					Clipboard.SetDataObject(o.AsIDataObject());
				}
				catch (ExternalException)
				{
					// Copy failed
				}

				e.Handled = true;
				return;
			}

			// && binds tighter than ||, so this is (modified V) or (Shift alone with Insert).
			if (keyData.HasDisjointModifier() && keyData.Code() == Keys.V
				|| (keyData & Keys.Modifiers) == Keys.Shift && keyData.Code() == Keys.Insert)
			{
				// Inside this block data is the clipboard object and hides the grid list field.
				IDataObject? data = Clipboard.GetDataObject();
				// Other clipboard content is ignored, but the key is still marked handled.
				if (data is not null && CategoryDataObject.IsCategoryDataObject(data))
				{
					IEnumerable<CategoryDataObject.CategoryDataHolder> categories = CategoryDataObject.GetCategories(data);
					var account = stripButton_Accounts.SelectedAccount;
					var nativeType = GetCurrentCategoryType();
					foreach (CategoryDataObject.CategoryDataHolder cat in categories)
					{
						// Looks for a visible category of the selected account with the pasted
						// name, compared against Name ordinally and DisplayName culture-aware,
						// both ignoring case.
						IEnumerable<UICategory> maybeCats = allData.Where(c => c.Account == account
																			   && (c.Category is null || c.Category.ParentTypes > 0)
																			   && // don't paste outside of the visible ones
																			   (cat.DisplayName.Equals(c.Name, StringComparison.OrdinalIgnoreCase) || cat.DisplayName.Equals(c.DisplayName, StringComparison.CurrentCultureIgnoreCase)));

						if (!maybeCats.Any())
						{
							// A pasted category that does not exist yet is created with all type
							// flags off, then given only the flag of the current tab.
							UICategory newCategory = new UICategory(this, account)
							{
								DisplayName = cat.DisplayName,
								Calendar = false, Email = false, Note = false, Task = false, Contact = false
							};

							setCategoryType(nativeType, newCategory);
							allData.Add(newCategory);
						}
						else
						{
							// An existing match is not duplicated; it only gains the current tab's
							// type, so it appears under this tab too.
							setCategoryType(nativeType, maybeCats.First());
						}

						changed = true;

						// Sets the flag matching itemType; for 0 or any other value nothing is
						// set.
						static void setCategoryType(ItemType itemType, UICategory category)
						{
							switch (itemType)
							{
								case ItemType.Mail:
									category.Email = true;
									break;
								case ItemType.Task:
									category.Task = true;
									break;
								case ItemType.Event:
									category.Calendar = true;
									break;
								case ItemType.Note:
									category.Note = true;
									break;
								case ItemType.Contact:
									category.Contact = true;
									break;
							}
						}
					}
				}

				e.Handled = true;
			}
		}

		private void dataGridCategories_KeyDown(object sender, KeyEventArgs e)
		{
			if (stripButton_Accounts.SelectedAccount?.ReadOnlyCategoryAccount ?? false)
			{
				return;
			}

			// Enter edits, Delete removes, Ctrl+A selects all; any other key goes to
			// ChangeCurrentShortcut and may become the selected category's shortcut.
			switch (e.KeyCode.Compat())
			{
				case Keys.Enter:
					EditFocusedCategory();
					e.Handled = true;
					break;
				case Keys.Delete:
					// Delete acts on the whole selection when the focused row is part of it, and
					// on the focused row alone otherwise.
					if (dataGridCategories.IsFocusedItemSelected)
					{
						RemoveSelectedItems();
					}
					else
					{
						RemoveFocusedItem();
					}

					e.Handled = true;
					break;
				case Keys.A:
					if (e.Modifiers == Keys.Control)
					{
						dataGridCategories.SelectAll();
					}

					e.Handled = true;
					break;
				default:
					ChangeCurrentShortcut(e);
					break;
			}
		}

		/// <summary>
		/// The grid is a single control moved into whichever panel becomes active, after its data
		/// is rebuilt for the new tab's type.
		/// </summary>
		private void tabSwitcher_AfterPanelActivated(object sender, PanelEventArgs e)
		{
			if (tabSwitcher.CurrentPanel != null)
			{
				LoadCategories(GetCurrentCategoryType(), stripButton_Accounts.SelectedAccount);
				// Adding the grid to the new panel takes it out of the previous one.
				tabSwitcher.CurrentPanel.Controls.Add(dataGridCategories);
				// The one-pixel padding leaves room around the grid for the rectangle tab_Paint
				// draws.
				tabSwitcher.CurrentPanel.Padding = new Padding(1);
				LoadFocusSelection();
			}
		}

		/// <summary>
		/// Selection is saved before the switch and restored after it; rows that are not in the new
		/// tab's view simply remain unselected.
		/// </summary>
		private void tabSwitcher_BeforePanelActivated(object sender, PanelActivatingEventArgs e)
		{
			SaveFocusSelection();
		}

		/// <summary>
		/// Each panel draws a rectangle based on the grid's bounds, since the grid itself is
		/// created with rounded corners turned off.
		/// </summary>
		private void tab_Paint(object sender, PaintEventArgs e)
		{
			CommonPaintUtils.DrawControlRectangle(e.Graphics, dataGridCategories);
		}

		/// <summary>
		/// The text the shortcut box must show; it is set only when a shortcut is shown or
		/// assigned, so typing cannot change the box.
		/// </summary>
		private string lastShortcutString = string.Empty;

		/// <summary>
		/// Forces the shortcut string to remain the same when attempting to change it; so only the shortcup text-box event is used.
		/// </summary>
		private void text_Shortcut_Input_TextChanged(object sender, TextChangedEventArgs e)
		{
			(sender as ControlTextBox)!.Text = lastShortcutString;
		}

		/// <summary>
		/// Keys pressed in the shortcut box go through the same assignment as keys pressed in the
		/// grid.
		/// </summary>
		private void text_Shortcuts_Input_KeyDown(object sender, KeyEventArgs e)
		{
			ChangeCurrentShortcut(e);
		}

		/// <summary>
		/// Assigns a shortcut from a key press, or clears it when e is null, to the single selected
		/// category; with no or several rows selected nothing is assigned.
		/// </summary>
		private void ChangeCurrentShortcut(KeyEventArgs? e)
		{
			if (dataGridCategories.SelectedItems.Count() == 1)
			{
				if (e != null)
				{
					// Only the out flag of GetSequenceString is used here; when it is false the
					// key is ignored and the shortcut stays as it was.
					ShortcutManager.GetSequenceString((int)e.KeyData, out bool blocked);
					if (!blocked)
					{
						return;
					}
				}

				UICategory category = (UICategory)dataGridCategories.SelectedItems.First();
				// Setting UIShortcut raises ShortcutChanged, so MakeShortcutUnique may prompt and
				// clear the key before the box is updated.
				category.UIShortcut = new UIShortcut(e == null ? Keys.None : e.KeyData);
				// The box shows the shortcut as it stands after the uniqueness check, for example
				// empty if the user declined to take the key from another category.
				text_Shortcuts_Input.Text = lastShortcutString = category.UIShortcut.Text;
				changed = true;
				dataGridCategories.Refresh();
			}
			else
			{
				// Clearing the cached text makes the box's TextChanged handler empty the box.
				lastShortcutString = string.Empty;
			}
		}

		/// <summary>
		/// The box's remove button clears the shortcut through the same path as a key press.
		/// </summary>
		private void text_Shortcut_Removable_ButtonClicked(object sender, EventArgs e)
		{
			ChangeCurrentShortcut(null);
		}

		/// <summary>
		/// Writes the removed, added and modified categories to their accounts.
		/// </summary>
		private void SaveCategories()
		{
			// Removals come first and are batched per account.
			foreach (var group in removed.GroupBy(c => c.Account))
			{
				using (group.Key.StartCategoriesBatch())
				{
					foreach (UICategory category in group)
					{
						group.Key.RemoveCategory(category.Name);
					}
				}
			}

			// Hidden categories replaced during the loop are collected and only taken out of
			// allData after the loop, so the groups being enumerated stay untouched.
			List<UICategory> replaced = new List<UICategory>();
			foreach (var group in allData.GroupBy(c => c.Account))
			{
				IAccountWithCategoriesManagement account = group.Key;
				using (account.StartCategoriesBatch())
				{
					// Priority counts down from the account's category count in allData order.
					// Example: three categories get 3, 2 and 1, so the first in the list has the
					// highest.
					int priority = group.Count();
					foreach (UICategory uiCategory in group)
					{
						CategoryItem? category = uiCategory.Category;
						// The type bits are rebuilt from the five flags; a category with none of
						// them is saved with types 0, as a hidden category.
						ItemType types = (uiCategory.Contact ? ItemType.Contact : 0)
							| (uiCategory.Email ? ItemType.Mail : 0)
							| (uiCategory.Calendar ? ItemType.Event : 0)
							| (uiCategory.Task ? ItemType.Task : 0)
							| (uiCategory.Note ? ItemType.Note : 0);

						// For the local manager, a hidden category with the same name as a visible
						// one is removed from the account so the visible one takes its place.
						if (account is IAccountManagerAsAccountWithCategoriesManagement)
						{
							// A hidden category with the same name is replaced by the visible one
							UICategory? hidden = group.FirstOrDefault(c =>
								c != uiCategory
								&& c.Category is not null && c.Category.ParentTypes == 0
								&& (uiCategory.Name.Equals(c.Name, StringComparison.OrdinalIgnoreCase) || uiCategory.Name.Equals(c.DisplayName, StringComparison.CurrentCultureIgnoreCase)));

							if (hidden != null)
							{
								account.RemoveCategory(hidden.Name);
								replaced.Add(hidden);
							}
						}

						if (category == null)
						{
							// New categories are created under their Name, which the DisplayName
							// setter keeps equal to the display name.
							account.AddCategory(uiCategory.Name, uiCategory.Color, (int)uiCategory.Shortcut, priority--, types);
						}
						else
						{
							// Existing categories are addressed by their original name, and system
							// categories keep that name even if the display name differs.
							string newName = category.Name;
							if (category.DisplayName != uiCategory.DisplayName && !category.IsSystemCategory)
							{
								newName = uiCategory.DisplayName;
							}

							account.ModifyCategory(category.Name, newName, uiCategory.Color, (int)uiCategory.Shortcut, priority--, types);
						}
					}
				}
			}

			// The replaced hidden categories leave allData too, so a later save does not write
			// them again.
			if (replaced.Count > 0)
			{
				foreach (UICategory category in replaced)
				{
					allData.Remove(category);
				}
			}
		}

		/// <summary>
		/// This is the data class of a category row element in the data grid.
		///
		/// Direct changes, such as name, will notify the datagrid, but the other
		/// elements will be saved once the Save-button is clicked.
		/// </summary>
		private class UICategory
		{
			/// <summary>
			/// Gets name of the category.
			/// </summary>
			public string Name
			{
				get => name;
			}

			/// <summary>
			/// Starts as the stored category name and is overwritten by every change of
			/// DisplayName.
			/// </summary>
			private string name;

			/// <summary>
			/// Gets or sets display name of the category.
			/// </summary>
			/// <remarks>
			/// Setting display name to something else than the current one,
			/// will alter the <see cref="DisplayNameChanged"/> member.
			/// </remarks>
			public string DisplayName
			{
				get => displayName;

				set
				{
					if (value != displayName)
					{
						displayName = value;
						DisplayNameChanged = true;
						// After any rename Name follows the display name; for example renaming
						// "Work" to "Office" makes both "Office", while Category.Name still holds
						// "Work" for ModifyCategory.
						name = value;
					}
				}
			}

			private string displayName;

			/// <summary>
			/// Gets a value indicating whether the display name has been changed.
			/// </summary>
			public bool DisplayNameChanged
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether the category is a system category.
			/// </summary>
			public bool IsSystemCategory
			{
				get;
				set;
			}

			/// <summary>
			/// Gets priority of the category -- how categories are sorted.
			/// </summary>
			public int Priority
			{
				get;
			}

			/// <summary>
			/// Gets or sets color of the category.
			/// </summary>
			public int? Color
			{
				get;
				set;
			}

			/// <summary>
			/// Gets or sets shortcut associated with the category.
			/// </summary>
			public UIShortcut UIShortcut
			{
				get => uiShortcut;
				set
				{
					// UIShortcut overloads no operators, so != compares references and assigning a
					// new object with the same key still raises ShortcutChanged.
					if (uiShortcut != value)
					{
						uiShortcut = value;
						ShortcutChanged?.Invoke(this, new EventArgs());
					}
				}
			}

			private UIShortcut uiShortcut;

			/// <summary>
			/// Shortcut of the category.
			/// </summary>
			public Keys Shortcut
			{
				get => UIShortcut.Shortcut;
				set
				{
					// Comparing keys first means assigning the same key raises no ShortcutChanged.
					if (Shortcut != value)
					{
						UIShortcut = new UIShortcut(value);
					}
				}
			}

			/// <summary>
			/// Gets account which this category belongs to.
			/// </summary>
			public IAccountWithCategoriesManagement Account
			{
				get;
			}

			/// <summary>
			/// Gets the underlying category, if the category already existed. Can return null.
			/// </summary>
			public CategoryItem? Category
			{
				get;
			}

			public bool Email
			{
				get;
				set;
			}

			public bool Task
			{
				get;
				set;
			}

			public bool Calendar
			{
				get;
				set;
			}

			public bool Contact
			{
				get;
				set;
			}

			public bool Note
			{
				get;
				set;
			}

			/// <summary>
			/// Cached tag image and the color it was drawn with; the cache is rebuilt when Color
			/// changes or RefreshPreview clears it.
			/// </summary>
			private Image? colorPresetPreview;
			private int? colorPresetColor = null;
			private Control parent;

			public Image? ColorPresetPreview
			{
				get
				{
					if (Color == null)
					{
						return null;
					}

					// Color is checked against the cached one so changing a category's color
					// updates the image on the next paint.
					if (colorPresetPreview == null || colorPresetColor != Color)
					{
						colorPresetColor = Color;
						var scaleFactor = parent.GetScaleFactor();

						// The provider builds the tag image at the requested size, recolored to
						// the stored color made opaque.
						Func<Size, Image> colorPresetPreviewProvider = (size) => MultiResImageResources.Tag.GetSuitableImageForSizeRecolored(null, size, System.Drawing.Color.Black, System.Drawing.Color.FromArgb(unchecked((int)0xff000000) | Color!.Value))!;

						// The base size of 16x16 is scaled by the parent form's factor, so the
						// image matches the display's DPI.
						var baseSize = new Size(16, 16);

						var size = scaleFactor.Scale(baseSize);

						colorPresetPreview = colorPresetPreviewProvider(size);
					}

					return colorPresetPreview;
				}
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="UICategory"/> class for use with new categories.
			/// </summary>
			public UICategory(Control parent, IAccountWithCategoriesManagement account)
			{
				this.parent = parent;
				Account = account;
				Category = null;
				DisplayNameChanged = false;
				displayName = string.Empty;
				name = string.Empty;
				// New categories start with a random color and with every type flag the account
				// supports set.
				Color = CategoryManager.GetRandomColor();
				uiShortcut = new UIShortcut(Keys.None);
				Email = account.SupportedCategoryTypes.HasFlag(ItemType.Mail);
				Task = account.SupportedCategoryTypes.HasFlag(ItemType.Task);
				Calendar = account.SupportedCategoryTypes.HasFlag(ItemType.Event);
				Contact = account.SupportedCategoryTypes.HasFlag(ItemType.Contact);
				Note = account.SupportedCategoryTypes.HasFlag(ItemType.Note);
				IsSystemCategory = false;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="UICategory"/> class with values from a already existing category.
			/// </summary>
			public UICategory(Control parent, CategoryItem category)
			{
				this.parent = parent;
				Category = category;
				Account = category.Account;
				DisplayNameChanged = false;
				displayName = category.DisplayName;
				name = category.Name;
				// Existing categories without a color get null, which hides the preview and the
				// Remove color option.
				Color = category.HasColor ? category.Color : (int?)null;
				Priority = category.Priority;
				uiShortcut = new UIShortcut(((ICategory)category).Shortcut);
				// Each flag reflects one bit of the category's ParentTypes; a category with
				// ParentTypes 0 is the hidden kind that the checks elsewhere skip.
				Email = (category.ParentTypes & ItemType.Mail) != 0;
				Task = (category.ParentTypes & ItemType.Task) != 0;
				Calendar = (category.ParentTypes & ItemType.Event) != 0;
				Contact = (category.ParentTypes & ItemType.Contact) != 0;
				Note = (category.ParentTypes & ItemType.Note) != 0;
				IsSystemCategory = category.IsSystemCategory;
			}

			/// <summary>
			/// Occurs whenever the shortcut changes.
			/// </summary>
			public event EventHandler<EventArgs>? ShortcutChanged;

			/// <summary>
			/// Gets display name of category.
			/// </summary>
			public override string ToString()
			{
				return DisplayName;
			}

			public void RefreshPreview()
			{
				// Clearing the cache makes the next ColorPresetPreview call draw the image again
				// at the current scale.
				colorPresetPreview = null;
			}
		}

		/// <summary>
		/// Immutable wrapper of one key combination; the grid binds to Text, and the class's
		/// equality compares the key.
		/// </summary>
		public class UIShortcut
		{
			public UIShortcut(Keys shortcut)
			{
				Shortcut = shortcut;
			}

			/// <summary>
			/// Text is produced on first use and kept, since the key never changes after
			/// construction.
			/// </summary>
			private string? textCache = null;

			public Keys Shortcut
			{
				get;
			}

			public string Text
			{
				get
				{
					if (textCache == null)
					{
						Keys key = Shortcut;
						textCache = ShortcutManager.GetSequenceString((int)key, out _)!;
					}

					return textCache;
				}
			}

			public override int GetHashCode()
			{
				return Shortcut.GetHashCode();
			}

			public override bool Equals(object? obj)
			{
				if (obj is UIShortcut shortcut)
				{
					return Shortcut.Equals(shortcut.Shortcut);
				}

				// Objects of any other type fall back to reference equality, which is never true
				// for a non-UIShortcut.
				return base.Equals(obj);
			}

			public override string ToString()
			{
				return Text;
			}
		}
	}
}
