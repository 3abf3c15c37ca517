/*
 * Hosts the contacts main view. It swaps between a grid list with a detail pane and a
 * business-card view, and routes main-form commands, category edits, selection and item counts to
 * whichever of the two is showing. The last folder, new-item folder and columns folder are cached,
 * so ResetSearch can restore them after SetSearch has swapped in a search provider. A filter
 * chosen in the grid is layered over the search provider when a search is active, and over the
 * cached folder otherwise. The splitter beside the detail pane is saved in 96-DPI units and
 * rescaled when it is restored.
 */
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.SplitterEx;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Attachments;
using RenriVel.UI.Categories;
using RenriVel.UI.CommandPalette;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.MainViewControls
{
	public class ControlMainViewContact : AutomationViewUserControl, IMainViewControl, IItemsCountObserver, IDataGridContainer, ICategoryGroupEditable, IItemsViewControl
	{
		// A click on the already selected folder changes nothing in this view.
		void IItemsViewControl.SelectedFolderClicked(Folder folder) { }

		public const string Event_ContactChange = "ContactChange";

		/// <summary>
		/// Set to true between the splitter's SplitterMoving and SplitterMoved events, so that
		/// OnLayout does not reapply the saved position while the user drags.
		/// </summary>
		private bool splitterMoving;

		/// <summary>
		/// Becomes true once the splitter reports a real position, after which OnLayout stops
		/// restoring the saved position on every layout pass.
		/// </summary>
		private bool splitterSet;

		/// <summary>
		/// A nesting counter that is above zero while code sets SplitPosition, so that
		/// SplitterMoved does not save a position the code itself just applied.
		/// </summary>
		private int settingSplitterPosition;

		/// <summary>
		/// The filter last reported by the grid. SetFolder clears it unless keepFilter is set, and
		/// ResetSearch passes keepFilter, so the filter outlives a search.
		/// </summary>
		private Filter filter;

		/// <summary>
		/// The search provider while a search is active and null after ResetSearch; FilterChanged
		/// and SetView use it ahead of cachedProvider.
		/// </summary>
		private IViewProvider activeFilterFolder;

		/// <summary>
		/// The unfiltered provider last given to SetFolder; ResetSearch reloads it and
		/// setFolderNameAndCount falls back on it.
		/// </summary>
		private IViewProvider cachedProvider;

		/// <summary>
		/// Cached separately because SetSearch writes its own folders straight to the child
		/// controls; ResetSearch pushes these values back.
		/// </summary>
		private Folder cachedFolderNew;

		private Folder cachedFolderColumns;

		public RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid DataGrid => controlContacts.DataGrid;

		/// <summary>
		/// Returns 0 unless the detail pane is shown beside a left-docked list, which only happens
		/// in the People view; otherwise it is the distance to the list's right edge.
		/// </summary>
		public int MinimumContentWidth
		{
			get
			{
				if (!controlContactDetail.Visible || tableLayout.Dock != DockStyle.Left)
				{
					return 0;
				}

				return panel_ContactsContainer.Left + tableLayout.Right;
			}
		}

		public IViewProvider ViewProvider
		{
			get
			{
				return controlContacts.Folder;
			}
		}

		public bool ShowSearchBox
		{
			get
			{
				return true;
			}
		}

		public const string View_People = "People";

		public const string View_PhoneList = "Phone List";

		public const string View_ByCompany = "By Company";

		public const string View_ByLocation = "By Location";

		public const string View_Custom = "Custom";

		public const string View_BusinessCards = "BusinessCards";

		protected override bool ShowFocusCues => false;

		internal ContactViewCommandContext CreateContactViewCommandContext()
		{
			// The WinForms Visible getter also reflects hidden parents, so hiding
			// panel_ContactsContainer makes the business cards the source here.
			var focusedContact = controlContacts.Visible ? controlContacts.FocusedContact : controlContactBusinessCards.FocusedItem;
			var activeContacts = controlContacts.Visible ? controlContacts.ActiveItems.ToArray() : controlContactBusinessCards.ActiveItems.ToArray();
			var folderNew = controlContacts.Visible ? controlContacts.FolderNew : controlContactBusinessCards.FolderNew;
			return new ContactViewCommandContext(this, FindForm(), folderNew, focusedContact, SelectedItems.ToArray(), activeContacts, Program.Settings.ContactsDefaultView);
		}

		/// <summary>
		/// Handlers attached here are detached again in Dispose; the ItemsCountChanged, letter
		/// selector and splitter handlers are wired in InitializeComponent.
		/// </summary>
		public ControlMainViewContact()
		{
			InitializeComponent();
			controlContacts.DataGrid.UseLetterLookup = false;
			controlContactBusinessCards.UseLetterLookup = false;
			controlContacts.FilterChanged += ControlContacts_FilterChanged;
			controlContacts.DataGrid.SortChanged += DataGrid_SortChanged;
			controlContacts.SelectedContactChanged += ControlContacts_SelectedContactChanged;
			controlContacts.SelectedItemsRefreshed += controlContacts_SelectedItemsRefreshed;
			controlContactBusinessCards.FocusedItemChanged += ControlContactBusinessCards_FocusedItemChanged;

			controlContacts.DataGrid.ShowSelectFilterHeaderRowInSingleLineView = false;
			controlContacts.DataGrid.ShowSelectFilterHeaderRowInMultiLineView = false;

			filterAndFolderHeader.FilterContextMenu = controlContacts.FilterContextMenuStrip;
			filterAndFolderHeader.ContextMenuStrip = controlContacts.ColumnHeaderContextMenuStrip;

			filterAndFolderHeader.DataGrid = DataGrid;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				controlContacts.FilterChanged -= ControlContacts_FilterChanged;
				controlContacts.DataGrid.SortChanged -= DataGrid_SortChanged;
				controlContacts.SelectedContactChanged -= ControlContacts_SelectedContactChanged;
				controlContactBusinessCards.FocusedItemChanged -= ControlContactBusinessCards_FocusedItemChanged;
				controlContacts.SelectedItemsRefreshed -= controlContacts_SelectedItemsRefreshed;

				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void DataGrid_SortChanged(object sender, DataGridSortChangedEventArgs e)
		{
			// With a null sort column the comparison is true, so the letter selector shows for any
			// sort except Birthday.
			controlLetterSelectorBusinessCards.Visible = e.NewSortColumn?.Name != nameof(ContactItem.Birthday);
		}

		public event EventHandler<MainViewControlEventArgs> EventOccurred;

		/// <summary>
		/// BeginUpdate, EndUpdate and RefreshData are empty; this view has no batching or explicit
		/// refresh of its own.
		/// </summary>
		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}

		public void RefreshData()
		{
		}

		public void RefreshView()
		{
			controlContacts.ReloadSettings();
		}

		public void RefreshGroups()
		{
			controlContacts.RefreshGroups();
		}

		/// <summary>
		/// Reapplies the saved view, which also reloads the current folder into the matching
		/// control, and then reports the current contact.
		/// </summary>
		public void Activated()
		{
			PerformCommand(FormMainCommand.SetView, Program.Settings.ContactsDefaultView);
			RefreshCurrentContact();
		}

		public void Deactivated()
		{
		}

		public CommandArgs QueryCommandState(FormMainCommand command)
		{
			// Only SaveAttachments gets computed state; every other command falls back to
			// CommandArgs.Default.
			if (command == FormMainCommand.SaveAttachments)
				return new CommandArgs { Enabled = HasAttachments(false) };
			return CommandArgs.Default;
		}

		/// <summary>
		/// Most commands go to the grid while it is visible and to the business cards otherwise; in
		/// the card view the move and copy commands ignore value.
		/// </summary>
		public void PerformCommand(FormMainCommand command, object? value = null)
		{
			switch (command)
			{
				case FormMainCommand.MoveToFolder:
					if (controlContacts.Visible)
						controlContacts.MoveToFolder(value as Folder);
					else
						controlContactBusinessCards.MoveToFolder();
					break;
				case FormMainCommand.CopyToFolder:
					if (controlContacts.Visible)
						controlContacts.CopyToFolder(value as Folder);
					else
						controlContactBusinessCards.CopyToFolder();
					break;
				case FormMainCommand.Delete:
					if (controlContacts.Visible)
						controlContacts.Delete(UIUtils.IsFusePressed, false);
					else
						controlContactBusinessCards.Delete(deleteForever: UIUtils.IsFusePressed);
					break;
				case FormMainCommand.Cut:
					if (controlContacts.Visible)
						controlContacts.CutToClipboard();
					else
						controlContactBusinessCards.CutToClipboard();
					break;
				case FormMainCommand.Copy:
					if (controlContacts.Visible)
						controlContacts.CopyToClipboard();
					else
						controlContactBusinessCards.CopyToClipboard();
					break;
				case FormMainCommand.Paste:
					if (controlContacts.Visible)
						controlContacts.PasteFromClipboard();
					else
						controlContactBusinessCards.PasteFromClipboard();
					break;
				case FormMainCommand.Print:
					if (controlContacts.Visible)
						controlContacts.PrintAll();
					else
						controlContactBusinessCards.PrintAll();
					break;
				case FormMainCommand.SelectAll:
					if (controlContacts.Visible)
						controlContacts.SelectAll();
					else
						controlContactBusinessCards.SelectAll();
					break;
				case FormMainCommand.SetView:
					if (value is string viewName)
					{
						// Any string is saved as the default view, even one that matches no case
						// below. A non-string value leaves the setting unchanged.
						Program.Settings.ContactsDefaultView = viewName;
					}

					var isBusinessCards = (value as string) == View_BusinessCards;
					if (isBusinessCards)
					{
						// Only the card view forces the letter selector on. Other views keep
						// whatever DataGrid_SortChanged last set.
						controlLetterSelectorBusinessCards.Visible = true;
					}

					controlContactBusinessCards.Visible = isBusinessCards;
					panel_ContactsContainer.Visible = !isBusinessCards;

					// An unknown name or a null value shows the grid without changing its
					// ViewType; BusinessCards also falls through and keeps the previous grid type.
					switch (value as string)
					{
						case View_People:
							controlContacts.ViewType = ControlContacts.ContactViewType.People;
							break;
						case View_PhoneList:
							controlContacts.ViewType = ControlContacts.ContactViewType.PhoneList;
							break;
						case View_ByCompany:
							controlContacts.ViewType = ControlContacts.ContactViewType.ByCompany;
							break;
						case View_ByLocation:
							controlContacts.ViewType = ControlContacts.ContactViewType.ByLocation;
							break;
						case View_Custom:
							controlContacts.ViewType = ControlContacts.ContactViewType.Custom;
							break;
					}

					// The detail pane and splitter exist only in People; the list then docks left
					// to leave room for them, and otherwise fills the panel.
					var peopleView = controlContacts.ViewType == ControlContacts.ContactViewType.People;
					splitter_Contact.Visible = controlContactDetail.Visible = peopleView;
					tableLayout.Dock = peopleView ? DockStyle.Left : DockStyle.Fill;

					OnEventOccurred(this, new MainViewControlEventArgs("ViewChanged", value));
					// SetFolderToVisibleControl reads the setting written above, so this reload
					// has to come after it.
					SetFolderToVisibleControl(activeFilterFolder ?? cachedProvider);
					break;
				case FormMainCommand.SaveAs:
					if (controlContacts.Visible)
						controlContacts.SaveAs();
					else
						controlContactBusinessCards.SaveAs();
					break;
				// Column configuration applies only to the grid; in the card view this command
				// does nothing.
				case FormMainCommand.ShowColumnsConfigForm:
					if (controlContacts.Visible)
						controlContacts.ShowColumnsConfigForm();
					break;
				case FormMainCommand.Open:
					if (controlContacts.Visible)
						controlContacts.Open();
					else
						controlContactBusinessCards.Open();
					break;
				case FormMainCommand.SaveAttachments:
					SaveAttachments();
					break;
			}
		}

		protected bool HasAttachments(bool fromContextMenu)
		{
			// Stops at the first selected contact with attachments; an empty selection gives
			// false.
			var firstItem = SelectedItems.FirstOrDefault(x => x.HasAttachments);
			return firstItem != null;
		}

		protected async void SaveAttachments()
		{
			await global::RenriVel.UI.Attachments.CommonOperations.SaveAttachmentsAsync(FindForm(), SelectedItems);
		}

		/// <summary>
		/// Returns an empty array when neither child is visible, for example before the view is
		/// shown.
		/// </summary>
		protected IEnumerable<ContactItem> SelectedItems
		{
			get
			{
				if (controlContacts.Visible)
				{
					return controlContacts.SelectedItems;
				}
				else if (controlContactBusinessCards.Visible)
				{
					return controlContactBusinessCards.SelectedItems;
				}
				else
				{
					return Array.Empty<ContactItem>();
				}
			}
		}

		public void SetHeaderHeight(int value)
		{
		}

		public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;

		/// <summary>
		/// Both counts come from the grid while it is visible and from the business cards
		/// otherwise.
		/// </summary>
		public void GetItemsCount(out int unread, out int total)
		{
			if (controlContacts.Visible)
				controlContacts.GetItemsCount(out unread, out total);

			else
				controlContactBusinessCards.GetItemsCount(out unread, out total);
		}

		public IEnumerable<ICategorizableItem> ActiveCategoriesItems
		{
			get
			{
				return getCategorizableControl().ActiveCategoriesItems;
			}
		}


		public IEnumerable<ICategorizableItem> SelectedCategoriesItems
		{
			get
			{
				return getCategorizableControl().SelectedCategoriesItems;
			}
		}

		public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
		{
			getCategorizableControl().GroupCategorize(items, categories);
		}

		public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
		{
			getCategorizableControl().GroupUncategorize(items, categories);
		}

		public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
		{
			getCategorizableControl().GroupToggleCategory(items, category);
		}

		private ICategoryGroupEditable getCategorizableControl()
		{
			// The test here runs the other way from the other routing: the grid is chosen whenever
			// the cards are hidden, even if the grid is hidden too.
			ICategoryGroupEditable control = controlContactBusinessCards.Visible ? controlContactBusinessCards : controlContacts;
			return control;
		}

		private void OnEventOccurred(object sender, MainViewControlEventArgs e)
		{
			if (EventOccurred != null)
			{
				EventOccurred(sender, e);
			}
		}

		public event EventHandler SelectedItemsRefreshed;

		public event EventHandler SelectedItemsChanged;
		private void OnSelectedItemsChanged(object sender, EventArgs e)
		{
			if (SelectedItemsChanged != null)
			{
				SelectedItemsChanged(sender, e);
			}
		}

		public event EventHandler<ViewProviderEventArgs> FolderChanged;

		private void OnFolderChanged(object sender, ViewProviderEventArgs e)
		{
			if (FolderChanged != null)
			{
				FolderChanged(sender, e);
			}
		}

		public void SetFolder(IViewProvider provider, object tag = null)
		{
			SetFolder(provider, tag, keepFilter: false);
		}

		/// <summary>
		/// Caches the unfiltered provider first, so a later filter change or ResetSearch can
		/// rebuild from it. A kept filter wraps the provider only if the provider supports
		/// filtering.
		/// </summary>
		public void SetFolder(IViewProvider provider, object tag = null, bool keepFilter = false)
		{
			cachedProvider = provider;
			if (!keepFilter)
			{
				filter = null;
			}

			var p = provider;
			if (filter != null)
			{
				if (p is IFilterableViewProvider filterable)
				{
					p = filterable.CreateFilteredViewProvider(filter.Query);
				}
			}

			SetFolderToVisibleControl(p);

			setFolderNameAndCount();
		}

		public void SetFolderNew(Folder folderNew)
		{
			// Sent to both children so that switching views needs no re-send; the cache lets
			// ResetSearch restore it after a search.
			cachedFolderNew = folderNew;
			controlContacts.FolderNew = folderNew;
			controlContactBusinessCards.FolderNew = folderNew;
			setFolderNameAndCount();
		}

		public void SetFolderColumns(Folder folderColumns)
		{
			cachedFolderColumns = folderColumns;
			controlContacts.FolderColumns = folderColumns;
			controlContactBusinessCards.FolderColumns = folderColumns;
		}

		public void WaitForSetFolderAsync()
		{
			controlContacts.WaitForSetFolderAsync();
		}

		/// <summary>
		/// Chooses by the saved view rather than by Visible, so this works before the children are
		/// shown; SetFolderAsync is not awaited.
		/// </summary>
		private void SetFolderToVisibleControl(IViewProvider provider)
		{
			if (Program.Settings.ContactsDefaultView == View_BusinessCards)
			{
				controlContactBusinessCards.SetFolderAsync(provider);
			}
			else
			{
				controlContacts.SetFolderAsync(provider, filterName: null);
			}
		}

		public bool CanPrintAll()
		{
			if (controlContacts.Visible)
				return controlContacts.CanPrintAll;

			return controlContactBusinessCards.CanPrintAll;
		}

		public bool CanPaste(IDataObject clipboardObject)
		{
			return ContactDataObject.IsContactDataObject(clipboardObject);
		}

		public bool IsAnyItemSelected()
		{
			if (controlContacts.Visible)
				return controlContacts.SelectedItemsCount > 0;

			return controlContactBusinessCards.SelectedItems.Count > 0;
		}

		public void GetFlaggedState(out bool hasFlagged, out bool hasUnflagged)
		{
			hasFlagged = hasUnflagged = false;
		}

		/// <summary>
		/// Search results replace the shown folder without touching the cached folders; the new and
		/// columns folders go only to the children, and the current grid filter is layered on top.
		/// </summary>
		public void SetSearch(string searchTerm, IViewProvider? provider, Folder? folderNew, Folder? folderColumns)
		{
			filterAndFolderHeader.IsMainFormFiltered = true;
			activeFilterFolder = provider;

			var p = activeFilterFolder;
			if (filter != null)
			{
				if (p is IFilterableViewProvider filterable)
				{
					p = filterable.CreateFilteredViewProvider(filter.Query);
				}
			}

			controlContacts.FolderNew = folderNew;
			controlContactBusinessCards.FolderNew = folderNew;
			controlContacts.FolderColumns = folderColumns;
			controlContactBusinessCards.FolderColumns = folderColumns;
			SetFolderToVisibleControl(p);

			try
			{
				// The search text is parsed into a condition used only for highlighting; a null
				// conversion result leaves the highlight empty.
				QueryCondition query = QueryTextConverter.StringToQuery(searchTerm, ItemType.Contact, ((formMain)FindForm()).GetDefaultCondition())?.Condition;

				// A null folderNew gives default flags, so highlighting stays on; folders flagged
				// as leads get no highlight.
				if ((folderNew?.Flags).GetValueOrDefault().HasFlag(FolderFlags.Leads))
				{
					controlContacts.HighlightQuery = null;
				}
				else
				{
					controlContacts.HighlightQuery = query;
				}
			}
			catch (QueryTextConverter.QueryConversionException)
			{
				// Unparseable search text clears the highlight and the exception goes no further.
				controlContacts.HighlightQuery = null;
			}
		}

		public void ResetSearch()
		{
			filterAndFolderHeader.IsMainFormFiltered = false;
			activeFilterFolder = null;

			// Carries the last active contact from the search columns folder back into the cached
			// one, so the selection survives leaving the search.
			if (cachedFolderColumns != null)
				cachedFolderColumns.LastActiveContact = controlContacts.FolderColumns?.LastActiveContact;

			controlContacts.HighlightQuery = null;
			// Restores in the order new folder, columns, then provider, so the header and columns
			// are in place before the reload; keepFilter keeps the grid filter.
			SetFolderNew(cachedFolderNew!);
			SetFolderColumns(cachedFolderColumns!);
			SetFolder(cachedProvider!, keepFilter: true);
		}

		private void ControlLetterSelectorContacts_ItemClicked(object sender, LetterSelectorEventArgs e)
		{
			// Both children are scrolled, so the position matches whichever view becomes visible.
			controlContacts.DataGrid.ScrollToLetter(e.Letter);
			controlContactBusinessCards.ScrollToLetter(e.Letter);
		}

		private void itemsCountObserver_ItemsCountChanged(object sender, ItemsCountChangedEventArgs e)
		{
			if (ItemsCountChanged != null)
			{
				ItemsCountChanged(sender, e);
			}

			// The header count is rebuilt on every count change, after the event has been
			// forwarded.
			setFolderNameAndCount();
		}

		/// <summary>
		/// In the grid only the first selected contact is reported; if items exist but none is
		/// selected, nothing is raised. The card view reports null only when it holds no items.
		/// </summary>
		private void RefreshCurrentContact()
		{
			if (controlContacts.Visible)
			{
				if (controlContacts.ItemsCount > 0)
				{
					foreach (ContactItem contact in controlContacts.SelectedItems)
					{
						OnEventOccurred(this, new MainViewControlEventArgs(Event_ContactChange, contact));
						break;
					}
				}
				else
				{
					OnEventOccurred(this, new MainViewControlEventArgs(Event_ContactChange, null));
				}
			}
			else
			{
				var focusedContact = controlContactBusinessCards.FocusedItem;
				if (focusedContact != null)
				{
					OnEventOccurred(this, new MainViewControlEventArgs(Event_ContactChange, focusedContact));
				}
				else if (controlContactBusinessCards.ItemsCount <= 0)
				{
					OnEventOccurred(this, new MainViewControlEventArgs(Event_ContactChange, null));
				}
			}
		}

		private void splitter_Contact_Paint(object sender, PaintEventArgs e)
		{
			using (var pen = new System.Drawing.Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
			{
				// Draws a one-pixel line along the splitter's left edge in the active theme's
				// light line colour.
				e.Graphics.DrawLine(pen, 0, 0, 0, splitter_Contact.Height);
			}
		}

		/// <summary>
		/// Clears the drag flag before the guard, so an ignored move still ends dragging.
		/// </summary>
		private void splitter_Contact_SplitterMoved(object sender, SplitterEventArgs e)
		{
			splitterMoving = false;

			if (settingSplitterPosition > 0)
				return;

			if (splitter_Contact.Visible)
			{
				// Stored at 96 DPI with integer division, e.g. SplitPosition 450 at 144 DPI gives
				// 450 * 96 / 144 = 300.
				Program.Settings.SetContactSplitterPosition(splitter_Contact.SplitPosition * 96 / splitter_Contact.GetDeviceDpi());
			}
		}

		private void splitter_Contact_SplitterMoving(object sender, SplitterEventArgs e)
		{
			splitterMoving = true;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			// Until the splitter gets a position, each layout reapplies the saved one, except
			// during a drag or while the code itself is setting it.
			if (splitterSet == false && settingSplitterPosition == 0)
			{
				if (!splitterMoving)
				{
					refreshContactSplitterPosition();
				}

				// The WinForms Splitter reports -1 while it has no control to size, so the restore
				// keeps retrying until one is found.
				if (splitter_Contact.SplitPosition != -1)
				{
					splitterSet = true;
				}
			}

			// Keeps the folder header as tall as the main form's shared header on every layout.
			if (FindForm() is formMain f)
			{
				filterAndFolderHeader.Height = f.GetCommonHeaderHeight();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			refreshContactSplitterPosition();
		}

		/// <summary>
		/// Scales the saved 96-DPI value back to device pixels, e.g. 300 at a 1.5 scale gives 450.
		/// It uses the control's scale factor once a handle exists and the DPI ratio before that.
		/// </summary>
		private void refreshContactSplitterPosition()
		{
			if (UIUtils.DesignMode)
				return;

			// The counter rises before the assignment so that the SplitterMoved and OnLayout
			// triggered by it are ignored; finally lowers it even on failure.
			settingSplitterPosition++;
			try
			{
				splitter_Contact.SplitPosition = (int)(Program.Settings.GetContactSplitterPosition(Width / 2) * (IsHandleCreated ? this.GetScaleFactor().Width : this.GetDeviceDpi() / 96f));
			}
			finally
			{
				settingSplitterPosition--;
			}
		}

		/// <summary>
		/// This view has no sub-view query.
		/// </summary>
		public QueryCondition? SubViewQuery => null;

		public void SetViewModifiers(ViewModifiers viewModifiers)
		{
			controlContacts.ViewModifiers = viewModifiers;
		}

		/// <summary>
		/// A filter affects only the grid. A null filter, or a provider that cannot filter, loads
		/// unfiltered with no filter name.
		/// </summary>
		private void ControlContacts_FilterChanged(object sender, Filter f)
		{
			filter = f;

			var p = activeFilterFolder ?? cachedProvider;

			if (filter == null)
			{
				controlContacts.SetFolderAsync(p, filterName: null);
			}
			else if (p is IFilterableViewProvider filterable)
			{
				controlContacts.SetFolderAsync(filterable.CreateFilteredViewProvider(filter.Query), filterName: filter.Name);
			}
			else
			{
				controlContacts.SetFolderAsync(p, filterName: null);
			}
		}

		/// <summary>
		/// Card focus and grid selection changes both raise SelectedItemsChanged and then announce
		/// the current contact.
		/// </summary>
		private void ControlContactBusinessCards_FocusedItemChanged(object sender, EventArgs e)
		{
			OnSelectedItemsChanged(this, EventArgs.Empty);
			RefreshCurrentContact();
		}

		private void ControlContacts_SelectedContactChanged(object sender, EventArgs e)
		{
			OnSelectedItemsChanged(this, EventArgs.Empty);
			RefreshCurrentContact();
		}

		private void controlContacts_SelectedItemsRefreshed(object? sender, System.EventArgs e)
		{
			SelectedItemsRefreshed?.Invoke(this, e);
		}

		/// <summary>
		/// Keeps the grid's avatar in step when the name is edited in the detail pane.
		/// </summary>
		private void ControlContactDetail_ContactNameChanged(object sender, EventArgs e)
		{
			if (controlContactDetail.Contact != null)
			{
				controlContacts.UpdateContactAvatar(controlContactDetail.Contact);
			}
		}

		private void setFolderNameAndCount()
		{
			// Prefers the new-item folder over the shown provider, so the header names the folder
			// that new contacts go to.
			IViewProvider? provider = cachedFolderNew ?? cachedProvider;

			if (provider is Folder folder)
			{
				GetItemsCount(out _, out var total);
				filterAndFolderHeader.FolderName = folder.DisplayName;
				// N0 adds group separators and no decimals, e.g. 1234 gives "(1,234)" under an
				// English culture.
				filterAndFolderHeader.FolderCount = $"({total:N0})";
				return;
			}
			else if (provider is AggregatedFolderHelper aggregated)
			{
				GetItemsCount(out _, out var total);
				// Uses the first aggregated folder's name, or the resource fallback when there is
				// none.
				filterAndFolderHeader.FolderName = aggregated.AggregatedFolders.FirstOrDefault()?.DisplayName ?? Resources.UI.Forms.Event;
				filterAndFolderHeader.FolderCount = $"({total:N0})";
				return;
			}

			// Any other provider, null included, leaves the header name and count blank.
			filterAndFolderHeader.FolderName = filterAndFolderHeader.FolderCount = String.Empty;
		}

		private System.ComponentModel.IContainer components;

		private ControlContactBusinessCards controlContactBusinessCards;

		private ControlLetterSelector controlLetterSelectorBusinessCards;

		private ControlContacts controlContacts;

		private AutomationViewPanel panel_ContactsContainer;

		private SlimSplitter splitter_Contact;

		private ControlContactDetail controlContactDetail;

		private ControlFilterAndFolderHeader filterAndFolderHeader;

		private TableLayoutPanelEx tableLayout;

		/// <summary>
		/// The contact panel holds the detail pane, the splitter and the table with the header and
		/// grid; the card view and letter selector sit beside the panel at the top level.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewContact));
			controlContactBusinessCards = new ControlContactBusinessCards();
			controlLetterSelectorBusinessCards = new ControlLetterSelector();
			controlContacts = new ControlContacts();
			controlContactDetail = new ControlContactDetail();
			panel_ContactsContainer = new AutomationViewPanel();
			splitter_Contact = new SlimSplitter();
			tableLayout = new TableLayoutPanelEx();
			filterAndFolderHeader = new ControlFilterAndFolderHeader();
			panel_ContactsContainer.SuspendLayout();
			tableLayout.SuspendLayout();
			SuspendLayout();
			// 
			// controlContactBusinessCards
			// 
			resources.ApplyResources(controlContactBusinessCards, "controlContactBusinessCards");
			controlContactBusinessCards.AllowDrop = true;
			controlContactBusinessCards.BackColor = System.Drawing.SystemColors.ControlLightLight;
			controlContactBusinessCards.CardSelectedInactiveBackground = System.Drawing.SystemColors.Control;
			controlContactBusinessCards.HandleShortcuts = false;
			controlContactBusinessCards.Name = "controlContactBusinessCards";
			controlContactBusinessCards.RestoreLastSelectedItem = true;
			controlContactBusinessCards.ItemsCountChanged += itemsCountObserver_ItemsCountChanged;
			// 
			// controlLetterSelectorBusinessCards
			// 
			resources.ApplyResources(controlLetterSelectorBusinessCards, "controlLetterSelectorBusinessCards");
			controlLetterSelectorBusinessCards.ForeColor = System.Drawing.Color.FromArgb(141, 141, 141);
			controlLetterSelectorBusinessCards.MinItemHeight = 26f;
			controlLetterSelectorBusinessCards.Name = "controlLetterSelectorBusinessCards";
			controlLetterSelectorBusinessCards.ItemClicked += ControlLetterSelectorContacts_ItemClicked;
			// 
			// controlContacts
			// 
			controlContacts.AllowContactsMultiSelect = true;
			controlContacts.AllowDrop = true;
			controlContacts.AutomaticallyResizeColumnsToFit = false;
			resources.ApplyResources(controlContacts, "controlContacts");
			controlContacts.BoundContactDetail = controlContactDetail;
			controlContacts.Editable = true;
			controlContacts.FirstColumn = null;
			controlContacts.FullRowSelect = false;
			controlContacts.GridRowHeight = 19;
			controlContacts.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
			controlContacts.HandleShortcuts = false;
			controlContacts.HighLightedFontStyle = FontStyleEx.Bold;
			controlContacts.HighlightQuery = null;
			controlContacts.Name = "controlContacts";
			controlContacts.RestoreLastSelectedItem = true;
			controlContacts.ShowAddItemRow = true;
			controlContacts.ShowInAutomationControlView = false;
			controlContacts.SubItemsContextMenuStrip = null;
			controlContacts.ViewType = ControlContacts.ContactViewType.Custom;
			controlContacts.ItemsCountChanged += itemsCountObserver_ItemsCountChanged;
			// 
			// controlContactDetail
			// 
			resources.ApplyResources(controlContactDetail, "controlContactDetail");
			controlContactDetail.Name = "controlContactDetail";
			controlContactDetail.ContactNameChanged += ControlContactDetail_ContactNameChanged;
			// 
			// panel_ContactsContainer
			// 
			panel_ContactsContainer.Controls.Add(controlContactDetail);
			panel_ContactsContainer.Controls.Add(splitter_Contact);
			panel_ContactsContainer.Controls.Add(tableLayout);
			resources.ApplyResources(panel_ContactsContainer, "panel_ContactsContainer");
			panel_ContactsContainer.Name = "panel_ContactsContainer";
			// 
			// splitter_Contact
			// 
			resources.ApplyResources(splitter_Contact, "splitter_Contact");
			splitter_Contact.Name = "splitter_Contact";
			splitter_Contact.TabStop = false;
			splitter_Contact.SplitterMoving += splitter_Contact_SplitterMoving;
			splitter_Contact.SplitterMoved += splitter_Contact_SplitterMoved;
			splitter_Contact.Paint += splitter_Contact_Paint;
			// 
			// tableLayout
			// 
			tableLayout.Controls.Add(controlContacts, 0, 1);
			tableLayout.Controls.Add(filterAndFolderHeader, 0, 0);
			resources.ApplyResources(tableLayout, "tableLayout");
			tableLayout.Name = "tableLayout";
			// 
			// filterAndFolderHeader
			// 
			resources.ApplyResources(filterAndFolderHeader, "filterAndFolderHeader");
			filterAndFolderHeader.Name = "filterAndFolderHeader";
			filterAndFolderHeader.ShowInAutomationContentView = false;
			filterAndFolderHeader.ShowInAutomationControlView = false;
			filterAndFolderHeader.ShowToolStrip = false;
			// 
			// ControlMainViewContact
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(panel_ContactsContainer);
			Controls.Add(controlContactBusinessCards);
			Controls.Add(controlLetterSelectorBusinessCards);
			Name = "ControlMainViewContact";
			panel_ContactsContainer.ResumeLayout(false);
			tableLayout.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
