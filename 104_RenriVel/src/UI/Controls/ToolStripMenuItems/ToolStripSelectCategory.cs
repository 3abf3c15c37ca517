/*
 * A drop-down menu item that lets the user check and uncheck categories. It keeps a list of
 * selected names and a list of UICategory entries in step, and raises change events on each toggle
 * or clear. The submenu is built lazily: category-manager events, account changes and source
 * changes only set a dirty flag, and the next DropDownOpening rebuilds the items. Without a
 * source, the items come synchronously from the account-aware category list. With a source set
 * through SetSource, a background task walks the supplied items, gathers their distinct categories
 * and posts them in batches to the UI thread, and closing the drop-down cancels that work.
 */
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.UI.Categories;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Category;
using RenriVel.UI.Controls.ToolStripMenuItems;

namespace RenriVel.UI.Controls.ToolStripMenuItems
{
	public class ToolStripSelectCategory : RenriVel.Common.UI.Controls.ToolStripMenuItemEx
	{
		/// <summary>
		/// When true, checking a category that was unchecked asks CommonOperations to reveal it in
		/// the category tree if needed.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(true)]
		public bool ShowCategoryTreeOnFirstUse
		{
			get;
			set;
		} = true;

		/// <summary>
		/// Raised when selected category names have changed
		/// </summary>
		public event EventHandler CategoryNamesChanged;

		/// <summary>
		/// Raised when selected categories have changed
		/// </summary>
		public event EventHandler<CategoryChangedEventArgs> CategoriesChanged;

		/// <summary>
		/// Setting the type only marks the submenu dirty. The value is read only when the submenu
		/// is next filled without a source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemType ParentItemType
		{
			get => categoryParentType;
			set
			{
				categoryParentType = value;
				RefreshSubmenu();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ICollection<string> SelectedCategoryNames
		{
			// Returns the live internal list, which menu clicks change in place.
			get => selectedCategoryNames;
			// Copies the names, then rebuilds selectedCategories from them, marking each one
			// Checked. With exactly one account that manages its own categories, each name is
			// resolved through that account first. With no accounts, or more than one, every name
			// goes to the global category manager.
			set
			{
				var categoryManager = Program.CategoryManager;
				selectedCategoryNames = new List<string>(value);

				selectedCategories.Clear();
				if (accounts?.Count == 1 && accounts.FirstOrDefault() is IAccountWithCategoriesManagement categoriesMananagementAccount)
				{
					selectedCategories.Clear();

					List<string> unknownNames = null;
					foreach (var selectedCategoryName in value)
					{
						if (categoriesMananagementAccount.TryGetCategoryItem(selectedCategoryName, out var ci))
							selectedCategories.Add(new(ci, UICheckState.Checked));
						else
							(unknownNames ??= []).Add(selectedCategoryName);
					}
					// unknownNames stays null unless at least one name was unresolved, so the
					// fallback lookup through the global manager runs only when needed.
					if (unknownNames is { })
						selectedCategories.AddRange(Program.CategoryManager.GetCategories(unknownNames).Select(ci => new UICategory(ci, UICheckState.Checked)));
				}
				else
					selectedCategories.AddRange(categoryManager.GetCategories(value).Select(ci => new UICategory(ci, UICheckState.Checked)));
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ICollection<UICategory> SelectedCategories
		{
			get => selectedCategories;
			// Copies the categories and rebuilds the names from them. Entries whose CategoryName
			// is null are skipped, so the names list can be shorter than the category list.
			set
			{
				selectedCategories = new(value);

				selectedCategoryNames.Clear();
				foreach (var c in value)
				{
					if (c.CategoryName is { })
						selectedCategoryNames.Add(c.CategoryName);
				}
			}
		}

		#region Get / Set

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISet<IAccount> Accounts
		{
			get => accounts;
			// Only a real change marks the submenu dirty: null replacing null returns at once, and
			// two sets with the same members count as equal. If the new set holds any
			// DummyAccount, it is replaced by every account from the account manager.
			set
			{
				if (value is null && accounts is null)
					return;

				if (value is null || accounts is null || !value.SetEquals(accounts))
				{
					if (value is { } && value.Any(a => a is DummyAccount))
						accounts = Program.AccountManager.AllAccounts.ToHashSet();
					else
						accounts = value;
					RefreshSubmenu();
				}
			}
		}

		#endregion

		#region Variables

		/// <summary>
		/// Dirty flag: true means the next DropDownOpening rebuilds the submenu. It starts true, so
		/// the first opening fills it.
		/// </summary>
		protected bool refreshSubmenu = true;

		private ItemType categoryParentType;
		private ICollection<string> selectedCategoryNames = [];
		private List<UICategory> selectedCategories = [];
		/// <summary>
		/// Optional item source from SetSource. When set, the submenu lists only the categories
		/// found on these items instead of the full category list.
		/// </summary>
		private Func<CancellationToken, IEnumerable<ICategorizableItem>> getItems;
		/// <summary>
		/// Cancels the background fill. It is created lazily in FillSubmenu, then disposed and
		/// cleared when the drop-down closes or the item is disposed.
		/// </summary>
		private CancellationTokenSource cts;
		private ISet<IAccount> accounts;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ToolStripSelectCategory()
		{
			// In the designer, or with no category manager, nothing is hooked up, so no
			// placeholder child is added and openings do not trigger a rebuild.
			if (UIUtils.DesignMode == false && Program.CategoryManager is { })
			{
				Program.CategoryManager.RemoveItems += Instance_RemoveItems;
				Program.CategoryManager.RefreshItems += Instance_RefreshItems;
				Program.CategoryManager.NewItems += Instance_NewItems;

				DropDownOpening += HandleDropDownOpening;
				DropDownClosed += HandleDropDownClosed;

				// Dummy submenu item, so that this submenu item shows up as a submenu.
				// Submenu gets filled when the submenu item is expanded for the first time.
				DropDownItems.Add("");
			}
		}

		/// <summary>
		/// Cancels any background fill still running. Exceptions from Cancel are ignored so that
		/// disposal and the reset to null still happen, and the next fill creates a fresh source.
		/// </summary>
		private void HandleDropDownClosed(object sender, EventArgs e)
		{
			try
			{
				cts?.Cancel();
			}
			catch { }
			cts?.Dispose();
			cts = null;
		}

		#endregion

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			// Unhooks under the same conditions the constructor hooked up, so the shared category
			// manager stops holding references to this item.
			if ((UIUtils.DesignMode == false) && disposing && Program.CategoryManager is { })
			{
				DropDownClosed -= HandleDropDownClosed;
				try
				{
					cts?.Cancel();
				}
				catch { }
				cts?.Dispose();
				cts = null;

				DropDownOpening -= HandleDropDownOpening;
				Program.CategoryManager.NewItems -= Instance_NewItems;
				Program.CategoryManager.RemoveItems -= Instance_RemoveItems;
				Program.CategoryManager.RefreshItems -= Instance_RefreshItems;
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Passing null returns to the full category list. Either way the submenu is only marked
		/// dirty and is rebuilt on the next opening.
		/// </summary>
		public void SetSource(Func<CancellationToken, IEnumerable<ICategorizableItem>> getItems)
		{
			this.getItems = getItems;
			RefreshSubmenu();
		}

		public void RefreshSubmenu()
		{
			refreshSubmenu = true;
		}

		/// <summary>
		/// Any add, remove or change in the category manager invalidates the submenu, which is
		/// rebuilt on the next opening rather than at once.
		/// </summary>
		private void Instance_RefreshItems(object sender, ItemPropertyChangedEventArgs<CategoryItem> e)
		{
			refreshSubmenu = true;
		}

		private void Instance_RemoveItems(object sender, ItemEventArgs<CategoryItem> e)
		{
			refreshSubmenu = true;
		}

		private void Instance_NewItems(object sender, ItemEventArgs<CategoryItem> e)
		{
			refreshSubmenu = true;
		}

		protected virtual void FillSubmenu()
		{
			if (getItems is null)
			{
				// Without a source, the category list for the parent type and accounts is built
				// synchronously, with the current selection checked and both click handlers wired
				// in.
				var uiCategories = CommonOperations.GetUICategories(categoryParentType, SelectedCategoryNames, accounts);
				CommonUIUtils.ClearAndDispose(DropDownItems);
				DropDownItems.AddRange(
					CommonOperations.GetMenuItemsFromUICategories(
						uiCategories,
						true,
						ScaleUtils.OSScaleFactor,
						CategoryMenuItem_Clicked,
						ClearCategoryMenuItem_Clicked));
			}
			else
			{
				CommonUIUtils.ClearAndDispose(DropDownItems);
				// With a source, the menu starts as a disabled Loading item, a separator and
				// Select None. Category items are later inserted above the last two, so Loading
				// stays at index 0 until the fill ends.
				DropDownItems.Add(new ToolStripMenuItem(UI_base.Loading)
				{
					Enabled = false
				});
				var miClearCategories = new ClearCategoriesToolStripItem(RenriVel.Resources.UI.Controls.ToolStripControls_base.SelectNone);
				miClearCategories.Click += ClearCategoryMenuItem_Clicked;
				DropDownItems.Add(new ClearCategoriesToolStripSeparator());
				DropDownItems.Add(miClearCategories);

				// Reuses a token source that is still open, so this fill shares cancellation with
				// any earlier fill that has not been closed.
				var token = (cts ??= new()).Token;
				_ = Task.Run(() =>
				{
					try
					{
						var categoryManager = Program.CategoryManager;
						var hasSetNoImportantFilter = false;
						var filterAdded = false;
						// A snapshot of the names, taken on the worker thread and matched
						// case-insensitively.
						var selectedNames = new HashSet<string>(SelectedCategoryNames, StringComparer.OrdinalIgnoreCase);
						// Deduplicates across all items and all three branches, so each category
						// gets at most one menu entry even when many items share it.
						var categoryItems = new HashSet<CategoryItem>();
						var count = 0;
						var newItems = new List<ToolStripItem>();
						var items = getItems(token) ?? Array.Empty<ICategorizableItem>();
						var scaleFactor = ScaleUtils.OSScaleFactor;
						foreach (var item in items)
						{
							// Checked per item so that closing the drop-down stops the walk
							// promptly. The exception is swallowed by the filter at the end of the
							// task.
							token.ThrowIfCancellationRequested();

							var account = (item as IItemWithFolder)?.Folder?.Account;
							var ima = account as ImapAccount;
							// First case: a bindable account whose binding account manages
							// categories supporting this item, unless it is IMAP with local tags
							// only. Names resolve through that account, and categories flagged
							// HiddenFromUser are hidden. The next case handles local-tags-only
							// IMAP through the global manager, keeping only Mail categories.
							if (account is IBindableAccount ba && ba.BindingAccount is { CategoriesManagementAccount: IAccountWithCategoriesManagement cma } && cma.SupportsTypeOf(item)
								&& ima?.IMAPConfiguration.ShowLocalTagsOnly != true)
							{
								foreach (var ci in cma.GetCategories(item.CategoryNames))
								{
									if (categoryItems.Add(ci))
									{
										if (CategoryUtils.IsCategoryVisibleInUI(ci.Name) && !ci.Flags.HasFlag(RenriVel.Storage.Category.CategoryObjectFlags.HiddenFromUser))
										{
											newItems.Add(CommonOperations.CreateCategoryMenuItem(
												ci,
												selectedNames.Contains(ci.Name) ? CheckState.Checked : CheckState.Unchecked,
												CategoryMenuItem_Clicked,
												scaleFactor));
										}
									}
								}
							}
							else if (ima?.IMAPConfiguration.ShowLocalTagsOnly == true)
							{
								item.CategoryNames.ForEach(cn =>
								{
									if (categoryManager.TryGetCategory(cn, out var categoryItem)
										&& categoryItem.ParentTypes.HasFlag(ItemType.Mail)
										&& categoryItems.Add(categoryItem))
									{
										newItems.Add(CommonOperations.CreateCategoryMenuItem(
											categoryItem,
											selectedNames.Contains(categoryItem.Name) ? CheckState.Checked : CheckState.Unchecked,
											CategoryMenuItem_Clicked,
											scaleFactor));
									}
								});
							}
							else
							{
								// The IMAP HideTagImportant setting applies only while no flush
								// has found an Important category in categoryItems.
								var hideTagImportant = !hasSetNoImportantFilter && ima?.IMAPConfiguration.HideTagImportant == true;
								foreach (var ci in categoryManager.GetCategories(item.CategoryNames))
								{
									if (categoryItems.Add(ci))
									{
										// The category is added to categoryItems before this
										// check, so a skipped Important is never offered later for
										// any other item either.
										if (hideTagImportant && ci.Name.Equals("Important", StringComparison.OrdinalIgnoreCase))
											continue;
										if (CategoryUtils.IsCategoryVisibleInUI(ci.Name))
										{
											newItems.Add(CommonOperations.CreateCategoryMenuItem(
												ci,
												selectedNames.Contains(ci.Name) ? CheckState.Checked : CheckState.Unchecked,
												CategoryMenuItem_Clicked,
												scaleFactor));
										}
									}
								}
							}

							// This counts items, not menu entries. newItems is reset only at a
							// flush, so once it holds one entry every later item counts, giving a
							// flush about every 1000 items.
							if (newItems.Count > 0)
								count++;

							if (count >= 1000)
							{
								if (!hasSetNoImportantFilter)
									hasSetNoImportantFilter = categoryItems.Any(ci => ci.Name.Equals("Important", StringComparison.OrdinalIgnoreCase));
								count = 0;
								AddItems(newItems);
								// A new list rather than Clear, because the posted delegate still
								// enumerates the old list on the UI thread.
								newItems = new();
							}
						}
						if (newItems.Count > 0)
							AddItems(newItems);

						// The final UI step removes Loading. If only the separator and Select None
						// remain, no category was added, so the separator goes too.
						Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
						{
							DropDownItems.RemoveAt(0); // Remove "Loading" item
							// Remove the item separator if nothing was added
							if (DropDownItems.Count == 2)
								DropDownItems.RemoveAt(0);
						});

						void AddItems(List<ToolStripItem> newItems)
						{
							Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
							{
								foreach (var item in newItems)
								{
									// Count - 2 places each entry just above the separator and
									// Select None, keeping those two at the bottom.
									DropDownItems.Insert(DropDownItems.Count - 2, item);

									// Add filter after a specified number of items
									if (!filterAdded && DropDownItems.Count > 8)
									{
										// Once the menu passes eight items, a search box is
										// inserted a single time at index 1, just after Loading.
										// filterAdded is read and written only inside this
										// UI-thread delegate.
										filterAdded = true;
										var tbSearch = CommonOperations.CreateCategorySearchMenuItem(DropDownItems, CategoryMenuItem_Clicked, scaleFactor, false);
										DropDownItems.Insert(1, tbSearch);
									}
								}
							});
						}
					}
					catch (OperationCanceledException) when (token.IsCancellationRequested) { }
				});
			}
		}

		/// <summary>
		/// Only menu items tagged with a CategoryItem change the selection. Both collections are
		/// updated before either event fires, and both events carry the same change type, category
		/// and click args.
		/// </summary>
		private void CategoryMenuItem_Clicked(object sender, CategoryMenuItemClickedEventArgs e)
		{
			if (!(sender is ToolStripMenuItem mi))
			{
				return;
			}

			// Invert "is checked" because will be when this event finishes
			bool prevChecked = mi.CheckState == CheckState.Checked || mi.CheckState == CheckState.Indeterminate;

			if (mi.Tag is CategoryItem c)
			{
				// The tree is revealed only when adding, and only if the option is on.
				if (ShowCategoryTreeOnFirstUse && mi.CheckState == CheckState.Unchecked)
				{
					CommonOperations.ShowCategoryTreeNodeIfNeeded(c);
				}

				if (prevChecked)
				{
					selectedCategoryNames.Remove(c.Name);
					// Remove on the names list drops one matching name, while RemoveAll drops
					// every UICategory that compares equal to the category.
					selectedCategories.RemoveAll(uc => uc.Equals(c));
				}
				else
				{
					selectedCategoryNames.Add(c.Name);
					selectedCategories.Add(new UICategory(c, UICheckState.Checked));
				}

				CategoryNamesChanged?.Invoke(this, new CategoryChangedEventArgs(prevChecked ? CategoryChangeType.Removed : CategoryChangeType.Added, c)
				{
					InnerEvent = e
				});
				CategoriesChanged?.Invoke(this, new CategoryChangedEventArgs(prevChecked ? CategoryChangeType.Removed : CategoryChangeType.Added, c)
				{
					InnerEvent = e
				});
			}
		}

		/// <summary>
		/// Raises the <see cref="CategoriesChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		public void RaiseCategoriesChanged(CategoryChangedEventArgs e)
		{
			// Raises CategoriesChanged with the caller's own args and leaves the selection
			// collections unchanged.
			this.CategoriesChanged?.Invoke(this, e);
		}

		private void ClearCategoryMenuItem_Clicked(object sender, EventArgs e)
		{
			// Snapshots the selected CategoryItems before clearing, so the Removed event can list
			// what was deselected. Entries whose Category is not a CategoryItem are left out.
			var c = selectedCategories
						.Select(c => c.Category)
						.OfType<CategoryItem>()
						.ToArray();
			selectedCategoryNames.Clear();
			selectedCategories.Clear();

			CategoriesChanged?.Invoke(
					this,
					new CategoryChangedEventArgs(CategoryChangeType.Removed, c) { InnerEvent = e });

			// Here CategoryNamesChanged receives the raw click args, not a
			// CategoryChangedEventArgs as it does for a single toggle.
			CategoryNamesChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Rebuilds only when dirty. The flag is cleared before FillSubmenu, so a change signalled
		/// during the fill marks it dirty again. The wait cursor covers only the synchronous part,
		/// and background filling continues after the cursor is restored.
		/// </summary>
		protected virtual void HandleDropDownOpening(object sender, EventArgs e)
		{
			if (refreshSubmenu)
			{
				var prevCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				refreshSubmenu = false;
				FillSubmenu();
				Cursor.Current = prevCursor;
			}
		}
	}
}
