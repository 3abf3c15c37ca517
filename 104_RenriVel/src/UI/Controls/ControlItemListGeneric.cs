/*
 * Shows the items of a folder-like view provider in a ControlDataGrid and keeps the grid's
 * columns, sorting, selection, clipboard, drag and drop, filters and export in step with that
 * provider. Per-item-type work (building the collection view, cell text and images, sort fields,
 * editing, swipes, category painting) goes to the nested ItemBehaviour, and building columns and
 * reacting to header sort, resize and reorder goes to the nested ListViewController. Setting a
 * folder tears the old view down through BeforeCreateView and DestroyView, then builds the new one
 * either at once or on a thread-pool thread guarded by asyncCreateViewLock, a cancellation token
 * and asyncCreateViewCount. AfterCreatedView then runs on the UI thread to restore focus,
 * selection and scroll position and to report item counts. Column configurations exist separately
 * for single-line and multiline mode; they are derived from the folder's default kind and saved
 * back to FolderColumns whenever sorting, widths or order change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.UI.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Mail;
using RenriVel.Common.UI.Themes;
using RenriVel.Categories;
using RenriVel.UI.Categories;
using RenriVel.Objects;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.UI.Controls.Folders;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;

namespace RenriVel.UI.Controls
{
	public partial class controlItemListGeneric<TBaseItem> : controlItemList, IUIDispatcher, IItemsCountObserver
	where TBaseItem : class, new()
	{
		public event System.EventHandler<RenriVel.Storage.Application.ViewProviderEventArgs> FolderChanged;
		public event System.EventHandler<System.EventArgs> SelectedItemsRefreshed;
		public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;
		public event System.EventHandler<System.EventArgs> SelectedItemsChanged;
		public event System.EventHandler<RenriVel.Storage.Filter.Filter> FilterChanged;

		private readonly ListViewController controller;
		private IViewProvider folder;
		private object viewVersionId;
		private IViewProvider lastBaseFolder;
		private string dragAndDropKey;
		private Folder folderNew, folderColumns, folderColumnConfig, folderColumnConfigMultiline;
		protected ICollectionView<TBaseItem> itemsView;
		private ColumnConfig columnConfig, columnConfigMultiline, defaultColumnConfig,
			defaultColumnConfigMultiline;
		private int updateCounter;
		private bool delayedUpdateItemCount;
		protected ColumnDefaultConfigPair columnDefaultConfigPair;
		protected ItemBehaviour behaviourHandler;
		private TBaseItem lastFocusedItem;
		private int lastFirstVisibleColumn;
		private string cachedNoItemsText, cachedNoItemsSubtitle;
		private IEnumerable<TBaseItem> selectedItemsAfterCreateView;
		private TBaseItem currentItemAfterCreateView;
		private QueryCondition highlightQuery;
		protected FilterName appliedFilterName;
		protected int creatingViewCount;
		private ViewModifiers viewModifiers;
		private int asyncCreateViewCount;
		private readonly object asyncCreateViewLock = new object();
		private CancellationTokenSource asyncCreateViewTokenSource;
		private bool settingDefaultItem;
		private bool fullRowSelect = true, resizeColumnsToFit = true;

		/// <summary>
		/// Gets or sets whether or not shortcuts like Delete, Ctrl+C are handled;
		/// for scenarios where you're using the component as part of a larger console
		/// where the behaviours differ from what we're doing here.
		/// </summary>
		[DefaultValue(true)]
		public bool HandleShortcuts { get; set; } = true;

		public event EventHandler<NotifyCollectionChangedEventArgs<TBaseItem>> CollectionChanged;
		protected virtual void OnItemsCountChanged(ItemsCountChangedEventArgs e)
		{
			// Called from UpdateItemCount, which holds the event back while a BeginUpdate is open
			// and raises it once at the matching EndUpdate.
			ItemsCountChanged?.Invoke(this, e);
		}

		protected virtual void OnSelectedItemsChanged(EventArgs e)
		{
			// Raised after ControlDataGrid_SelectedIndicesChanged has passed the change to the
			// behaviour handler, so subscribers see the behaviour's state already updated.
			if (SelectedItemsChanged != null)
				SelectedItemsChanged(this, e);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected controlItemListGeneric()
		{
			// IMPORTANT: The order affects the behaviour!
			ShowInAutomationControlView = false;
			// The controller's constructor attaches its own grid handlers, measures the multiline
			// line height from the grid font and calls SetMultiline; behaviourHandler is still
			// null at this point, so the controller starts in single-line mode.
			controller = new ListViewController(this);
			// The controller events drive the rest of the control: FieldsChanging repaints the
			// grid, SortFieldChanging saves the focused item and first visible column,
			// SortFieldChanged rebuilds the view for the new sort, and MultilineChanged tells the
			// behaviour.
			controller.FieldsChanging += controller_FieldsChanging;
			controller.SortFieldChanged += controller_SortFieldChanged;
			controller.SortFieldChanging += controller_SortFieldChanging;
			controller.MultilineChanged += controller_MultilineChanged;
			// These grid callbacks are forwarded to behaviourHandler without a null check, so a
			// derived list must set BehaviourHandler before the grid asks for cell text, group
			// titles or edit values.
			controlDataGrid.CellNeedText += controlDataGrid_CellNeedText;
			controlDataGrid.NeedGroupTitle += controlDataGrid_NeedGroupTitle;
			controlDataGrid.FocusedIndexChanged += controlDataGrid_FocusedIndexChanged;
			controlDataGrid.SelectedIndicesChanged += ControlDataGrid_SelectedIndicesChanged;
			controlDataGrid.LoadingValueForEdit += controlDataGrid_LoadingValueForEdit;
			controlDataGrid.SavingEditedValue += controlDataGrid_SavingEditedValue;
			controlDataGrid.FilterDismissed += ControlDataGrid_FilterDismissed;
			controlDataGrid.SelectedItemsReplaced += ControlDataGrid_SelectedItemsReplaced;
			controlDataGrid.RowSwipeActionPerformed += ControlDataGrid_RowSwipeActionPerformed;
			controlDataGrid.RowSwipeStart += ControlDataGrid_RowSwipeStart;
			// The process-wide managers are subscribed only at run time. Dispose unsubscribes
			// under the same condition, so the two blocks must stay matched, or the managers keep
			// a reference to a disposed list.
			if (!UIUtils.DesignMode)
			{
				Program.CategoryManager.RefreshItems += Categories_RefreshItems;
				Program.CategoryManager.RemoveItems += Categories_RemoveItems;
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
			}
		}

		protected ItemBehaviour BehaviourHandler
		{
			get { return behaviourHandler; }
			set
			{
				// UseCustomLayout comes from the behaviour, so replacing it re-evaluates multiline
				// mode; on a change the controller switches the grid mode and rebuilds the
				// columns.
				behaviourHandler = value;
				controller.SetMultiline();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// A pending asynchronous creation is cancelled first, so its UI callback sees the
			// cancellation and disposes the view it built. The wait then blocks until every worker
			// has passed its finally block and decremented asyncCreateViewCount.
			CancelAsyncCreateView();
			WaitForSetFolderAsync();
			base.Dispose(disposing);
			// DestroyView unbinds and disposes the current view; the handlers removed below are
			// the ones the constructor added.
			if (disposing) // Prevent InvalidOperationException when calling the property (the component is in e.g. Sealed state if disposing == false)
			{
				DestroyView();
				if (folder != null)
					folder.ViewVersionIdChanged -= Folder_ViewVersionIdChanged;
				behaviourHandler?.Dispose();
				controller.FieldsChanging -= controller_FieldsChanging;
				controller.SortFieldChanged -= controller_SortFieldChanged;
				controller.SortFieldChanging -= controller_SortFieldChanging;
				controller.MultilineChanged -= controller_MultilineChanged;
				if (!UIUtils.DesignMode)
				{
					Program.CategoryManager.RefreshItems -= Categories_RefreshItems;
					Program.CategoryManager.RemoveItems -= Categories_RemoveItems;
					ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
				}
			}
		}

		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			// Both scaling paths only clear the behaviour's scale-dependent caches; ScaleControl
			// clears them before base scaling recomputes sizes.
			base.OnDpiChangedAfterParent(e);
			if (behaviourHandler != null)
				behaviourHandler.Scale();
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			if (behaviourHandler != null)
				behaviourHandler.Scale();
			base.ScaleControl(factor, specified);
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			// The list itself draws nothing theme-specific here; it only tells the behaviour,
			// which owns the cell painting.
			if (behaviourHandler != null)
				behaviourHandler.OnThemeChanged();
		}

		private void Categories_RefreshItems(object sender, ItemPropertyChangedEventArgs<CategoryItem> e)
		{
			// A category change alters what category cells draw but not which items are listed, so
			// only a repaint is requested, not a view rebuild.
			controlDataGrid.BeginInvalidateSafe();
		}

		private void Categories_RemoveItems(object sender, ItemEventArgs<CategoryItem> e)
		{
			controlDataGrid.BeginInvalidateSafe();
		}

		private void ControlDataGrid_SelectedIndicesChanged(object sender, EventArgs e)
		{
			// While disposing, the behaviour is not told about the selection, but the public
			// SelectedItemsChanged event still fires.
			if (!Disposing)
				behaviourHandler?.OnSelect(sender, e);
			OnSelectedItemsChanged(e);
		}

		private void ControlDataGrid_SelectedItemsReplaced(object sender, EventArgs e)
		{
			if (SelectedItemsRefreshed != null)
				SelectedItemsRefreshed(this, e);
		}

		/// <summary>
		/// Event handler for focused index changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void controlDataGrid_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
		{
			// SelectDefaultItem sets settingDefaultItem while it moves focus, so the focus it
			// restores from FolderColumnsLastItem is not written back into that same store
			// mid-restore.
			if (RestoreLastSelectedItem && !settingDefaultItem)
				FolderColumnsLastItem = controlDataGrid.FocusedItem as TBaseItem;
		}

		/// <summary>
		/// Need cell image handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void ControlDataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
		{
			// Only rows bound to TBaseItem reach the behaviour; for any other bound object e.Value
			// stays as the grid set it.
			if (e.BoundObject is TBaseItem boundObject)
				e.Value = behaviourHandler.GetCellImage(e.RowIndex, e.Column.EnsureNotNull(), boundObject);
		}

		/// <summary>
		/// Need cell text handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void controlDataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
		{
			// Same rule as for images: cell text for a TBaseItem row comes from the behaviour's
			// GetCellText, with the row index and the column passed through.
			if (e.BoundObject is TBaseItem boundObject)
				e.Value = behaviourHandler.GetCellText(e.RowIndex, e.Column.EnsureNotNull(), boundObject);
		}

		/// <summary>
		/// Need group title handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void controlDataGrid_NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
		{
			behaviourHandler.NeedGroupTitle(sender, e);
		}

		/// <summary>
		/// Saving edited value handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void controlDataGrid_SavingEditedValue(object sender, DataGridSavingEditedValueEventArgs e)
		{
			// A failure while the behaviour saves an edited value is shown to the user and marked
			// handled, so it does not escape from the grid's event.
			try
			{
				behaviourHandler.SavingEditedValue(sender, e);
			}
			catch (Exception ex)
			{
				e.Handled = true;
				MessageBox.Show(ParentForm, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Loading value for edits.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void controlDataGrid_LoadingValueForEdit(object sender, DataGridLoadingValueForEditEventArgs e)
		{
			behaviourHandler.LoadingValueForEdit(sender, e);
		}

		/// <summary>
		/// Row swipe start event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ControlDataGrid_RowSwipeStart(object sender, DataGridRowSwipeEventArgs e)
		{
			// The behaviour decides which action, colours and image a swipe offers; the default
			// ItemBehaviour offers Delete for a left swipe on a bound row.
			behaviourHandler.RowSwipeStart(sender, e);
		}

		/// <summary>
		/// Row swipe action performed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ControlDataGrid_RowSwipeActionPerformed(object sender, DataGridRowSwipeActionEventArgs e)
		{
			// The behaviour's action is queued onto the UI thread, so it runs after the grid's own
			// swipe handling has returned.
			this.SafeBeginInvokeNoCheck(() => behaviourHandler.RowSwipeActionPerformed(sender, e));
		}

		protected void ResetFilterContextChecked()
		{
			// Without a filter menu there is nothing to uncheck; otherwise every
			// ToolStripMenuItemEx in it is unchecked, while other item types keep their state.
			if (DataGrid.FilterContextMenuStrip == null)
				return;
			foreach (ToolStripMenuItemEx menuItem in DataGrid.FilterContextMenuStrip.Items.OfType<ToolStripMenuItemEx>())
				menuItem.Checked = false;
		}

		private void ControlDataGrid_FilterDismissed(object sender, EventArgs e)
		{
			// Dismissing the grid's filter clears the menu checks and raises FilterChanged with
			// null, which subscribers read as no filter.
			ResetFilterContextChecked();
			ChangeFilter(null);
		}

		protected void DismissFilter()
		{
			DataGrid.DismissFilter();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataGridColumn FirstColumn
		{
			get { return controller.FirstColumn; }
			set { controller.FirstColumn = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IViewProvider Folder
		{
			get { return folder; }
			// Assigning the property builds the new view synchronously; SetFolderAsync takes the
			// same path but builds the view on a worker thread.
			set { SetFolderInternal(value, true); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Folder FolderNew
		{
			get { return folderNew; }
			set { folderNew = value; }
		}

		/// <summary>
		/// The item last focused in <see cref="FolderColumns"/> and whether it was in view, kept by the
		/// folder so that the list focuses it again; a list that keeps none leaves these as they are.
		/// </summary>
		protected virtual TBaseItem? FolderColumnsLastItem { get => null; set { } }
		protected virtual bool FolderColumnsEnsureVisible { get => false; set { } }

		/// <remarks>
		/// Think again before you change its type to <see cref="IViewProvider"/>:
		/// see <see cref="CommonOperations.GetQueryColumnConfig"/>.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Folder FolderColumns
		{
			get { return folderColumns; }
			set
			{
				// All three folder fields take the same value; the lazy ColumnConfig and
				// ColumnConfigMultiline getters merge saved settings from folderColumnConfig, and
				// their setters clear it.
				folderColumns = folderColumnConfig = folderColumnConfigMultiline = value;
				// GetDefaultFolderColumnConfig reads FolderColumns, which already holds the new
				// folder here, so both configs start from the new folder's default kind merged
				// with its saved settings.
				columnConfig = new ColumnConfig(GetDefaultFolderColumnConfig(false, true), value);
				columnConfigMultiline = new ColumnConfig(GetDefaultFolderColumnConfig(true, true), value);
				OnColumnConfigChanged();
				// When the stored last item is the one focused now, the flag records whether it
				// should be scrolled back into view: yes if its row is visible, or if the edge row
				// default selection would jump to is not visible. Example: focused row 40 is
				// scrolled off, row 0 is visible and the sort selects first, so the flag is false
				// and SelectDefaultItem leaves the view at row 0. A different stored item always
				// sets the flag.
				if (RestoreLastSelectedItem)
				{
					if (Equals(FolderColumnsLastItem, controlDataGrid.FocusedItem as TBaseItem))
					{
						SortField[] sortFields = GetCurrentSortFields();
						if (sortFields.Length > 0 && behaviourHandler.ShouldSelectFirst(sortFields))
							FolderColumnsEnsureVisible = controlDataGrid.IsRowVisible(controlDataGrid.FocusedRow) || !controlDataGrid.IsRowVisible(0);
						else
							FolderColumnsEnsureVisible = controlDataGrid.IsRowVisible(controlDataGrid.FocusedRow) || !controlDataGrid.IsRowVisible(controlDataGrid.LastRow);
					}
					else
						FolderColumnsEnsureVisible = true;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ViewModifiers ViewModifiers
		{
			// The getter never returns null: without a stored value it hands out a fresh instance
			// on each call, so changes made to that returned instance are not kept.
			get { return viewModifiers ?? new ViewModifiers(); }
			set { viewModifiers = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TBaseItem CurrentItem
		{
			// Null when no view exists, no row is focused, or the focused object is not a
			// TBaseItem.
			get { return itemsView != null && controlDataGrid.FocusedItem is object obj ? obj as TBaseItem : default(TBaseItem); }
			set
			{
				// With no data source bound yet, the value is parked; AfterCreatedView applies it
				// when the next view for a new folder is bound, and BeforeCreateView discards it.
				if (controlDataGrid.DataSource == null)
					currentItemAfterCreateView = value;
				else if (value != null)
				{
					// An item that is not in the current view gives index -1 and is ignored,
					// leaving focus and selection unchanged.
					int index = ((IList<TBaseItem>)itemsView).IndexOf(value);
					if (index >= 0)
					{
						// The item becomes the single selected row, is focused and is scrolled
						// into view.
						controlDataGrid.SelectedRows.Clear();
						controlDataGrid.FocusedIndex = index;
						controlDataGrid.SelectedRows.Add(controlDataGrid.FocusedRow);
						controlDataGrid.EnsureVisible();
					}
				}
				else
				{
					// Null clears the selection and moves focus off any row.
					controlDataGrid.SelectedRows.Clear();
					if (controlDataGrid.FocusedItem != null)
						controlDataGrid.FocusedRow = -1;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<TBaseItem> SelectedItems
		{
			get { return controlDataGrid.SelectedItems.OfType<TBaseItem>(); }
			set
			{
				// Same parking rule as CurrentItem; AfterCreatedView applies a parked selection
				// only when no current item was parked.
				if (controlDataGrid.DataSource == null)
					selectedItemsAfterCreateView = value;
				else
					controlDataGrid.SelectedItems = value.Cast<object>();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<TBaseItem> Items
		{
			// Empty before a data source is bound; otherwise every bound item, cast to TBaseItem.
			get { return DataGrid.DataSource != null ? DataGrid.DataSource.Cast<TBaseItem>() : Enumerable.Empty<TBaseItem>(); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<TBaseItem> ActiveItems
		{
			// The selection is returned when the focused row is part of it; otherwise only the
			// focused item, or nothing. Example: three rows selected while focus sits on a fourth,
			// unselected row gives just that fourth item.
			get
			{
				if (IsFocusedItemSelected)
				{
					foreach (var item in SelectedItems)
						yield return item;
				}
				else if (CurrentItem != null)
					yield return CurrentItem;
				yield break;
			}
		}

		[Browsable(false)]
		public bool IsFocusedItemSelected
		{
			get { return controlDataGrid.IsFocusedItemSelected; }
		}

		[Browsable(false)]
		public long SelectedItemsCount
		{
			get { return DataGrid.SelectedItemsCount; }
		}

		[Browsable(false)]
		public int ItemsCount
		{
			get { return DataGrid.ItemsCount; }
		}

		[Browsable(true)]
		[DefaultValue(19)]
		public int GridRowHeight
		{
			get { return controlDataGrid.RowHeight; }
			set { controlDataGrid.RowHeight = value; }
		}

		[Browsable(true), DefaultValue(RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.None)]
		public RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat GridStyle
		{
			get { return controlDataGrid.GridStyle; }
			set { controlDataGrid.GridStyle = value; }
		}

		[Browsable(true), DefaultValue(true)]
		public bool CacheVisibleItems
		{
			get { return controlDataGrid.CacheVisibleItems; }
			set { controlDataGrid.CacheVisibleItems = value; }
		}

		[Browsable(true), DefaultValue(true)]
		public bool FullRowSelect
		{
			get { return controlDataGrid.FullRowSelect; }
			set
			{
				// The value is kept as well because SetMultiline forces full-row select in
				// multiline mode and falls back to this value when the list returns to single
				// line.
				fullRowSelect = value;
				controlDataGrid.FullRowSelect = value;
			}
		}

		[Browsable(true), DefaultValue(null)]
		public ContextMenuStrip NoDataContextMenuStrip
		{
			get { return controlDataGrid.NoDataContextMenuStrip; }
			set { controlDataGrid.NoDataContextMenuStrip = value; }
		}

		[Browsable(true), DefaultValue(null)]
		public ContextMenuStrip ColumnHeaderContextMenuStrip
		{
			get { return controlDataGrid.ColumnHeaderContextMenuStrip; }
			set { controlDataGrid.ColumnHeaderContextMenuStrip = value; }
		}

		[Browsable(true), DefaultValue(null)]
		public ContextMenuStrip GroupHeaderContextMenuStrip
		{
			get { return controlDataGrid.GroupHeaderContextMenuStrip; }
			set { controlDataGrid.GroupHeaderContextMenuStrip = value; }
		}

		public override ContextMenuStrip ContextMenuStrip
		{
			get { return controlDataGrid.ContextMenuStrip; }
			set { controlDataGrid.ContextMenuStrip = value; }
		}

		[Browsable(true), DefaultValue(null)]
		public ContextMenuStrip SubItemsContextMenuStrip
		{
			get { return controlDataGrid.SubItemsContextMenuStrip; }
			set { controlDataGrid.SubItemsContextMenuStrip = value; }
		}

		[Browsable(true), DefaultValue(null)]
		public ContextMenuStrip FilterContextMenuStrip
		{
			get { return controlDataGrid.FilterContextMenuStrip; }
			set { controlDataGrid.FilterContextMenuStrip = value; }
		}

		[Browsable(true), DefaultValue(true)]
		public bool AutomaticallyResizeColumnsToFit
		{
			get { return controlDataGrid.AutomaticallyResizeColumnsToFit; }
			set
			{
				// Kept for the same reason as fullRowSelect: multiline mode forces resizing to
				// fit, and single-line mode goes back to this value.
				resizeColumnsToFit = value;
				controlDataGrid.AutomaticallyResizeColumnsToFit = value;
			}
		}

		[Browsable(true), DefaultValue(FontStyleEx.Bold)]
		public FontStyleEx HighLightedFontStyle
		{
			get { return controlDataGrid.HighlightedFontStyle; }
			set { controlDataGrid.HighlightedFontStyle = value; }
		}

		[Browsable(true), DefaultValue(false)]
		public bool UseStaticColumnConfig { get; set; } = false;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string NoItemsText
		{
			get { return controlDataGrid.NoItemsText; }
			set
			{
				// While the texts are stashed between hideNoItemsText and showNoItemsText, a new
				// value goes into the stash, so it appears only once the view is ready.
				if (cachedNoItemsText != null || cachedNoItemsSubtitle != null)
					cachedNoItemsText = value;
				else
					controlDataGrid.NoItemsText = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string NoItemsSubtitle
		{
			get { return controlDataGrid.NoItemsSubtitle; }
			set
			{
				// Same stash rule as NoItemsText, for the subtitle.
				if (cachedNoItemsText != null || cachedNoItemsSubtitle != null)
					cachedNoItemsSubtitle = value;
				else
					controlDataGrid.NoItemsSubtitle = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnDefaultConfigPair ColumnDefaultConfigPair
		{
			get { return columnDefaultConfigPair; }
			set
			{
				// Only a different pair triggers work: ColumnDefaultConfigChanged discards both
				// cached configs and starts an asynchronous rebuild of the view.
				if (!Equals(columnDefaultConfigPair, value))
				{
					columnDefaultConfigPair = value;
					ColumnDefaultConfigChanged();
				}
			}
		}

		/// <summary>
		/// Whether to remember the last selected item after FolderColumns setter.
		/// </summary>
		[Browsable(true), DefaultValue(false)]
		public bool RestoreLastSelectedItem { get; set; }

		/// <summary>
		/// Reloads column config (using <see cref="ColumnDefaultConfigChanged"/>).
		/// </summary>
		public void RefreshColumnConfig()
		{
			// The default configs are reloaded and the view rebuilt first, then derived lists are
			// notified through OnColumnConfigChanged.
			ColumnDefaultConfigChanged();
			OnColumnConfigChanged();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public QueryCondition HighlightQuery
		{
			get { return highlightQuery; }
			set
			{
				// The grid re-reads highlight words; behaviours take their words from this query
				// through GetValueFromSearchQuery.
				highlightQuery = value;
				DataGrid.RefreshHighlightWord();
			}
		}

		private void hideNoItemsText()
		{
			// The texts are stashed only when at least one is non-empty, so the grid shows no
			// empty-list message while a view is still being built. Otherwise both stash fields
			// stay null and the setters keep writing straight to the grid.
			if (!string.IsNullOrEmpty(controlDataGrid.NoItemsText) || !string.IsNullOrEmpty(controlDataGrid.NoItemsSubtitle))
			{
				cachedNoItemsText = controlDataGrid.NoItemsText;
				cachedNoItemsSubtitle = controlDataGrid.NoItemsSubtitle;
				controlDataGrid.NoItemsText = string.Empty;
				controlDataGrid.NoItemsSubtitle = string.Empty;
			}
		}

		private void showNoItemsText()
		{
			// A stashed null half comes back as an empty string; clearing the stash makes the
			// setters write straight to the grid again.
			if (cachedNoItemsText != null || cachedNoItemsSubtitle != null)
			{
				controlDataGrid.NoItemsText = cachedNoItemsText ?? string.Empty;
				controlDataGrid.NoItemsSubtitle = cachedNoItemsSubtitle ?? string.Empty;
				cachedNoItemsText = null;
				cachedNoItemsSubtitle = null;
			}
		}

		protected virtual void ColumnDefaultConfigChanged()
		{
			// Counts one view creation in progress (the asynchronous callback decrements it),
			// tears the current view down and drops both cached configs, so the getters rebuild
			// them from the new defaults.
			creatingViewCount++;
			BeforeCreateView();
			columnConfig = columnConfigMultiline = null;
			AsyncCreateView();
		}

		public ColumnConfigKind GetFolderColumnDefaultConfig(Folder folder)
		{
			ColumnDefaultConfigPair pair = GetActiveColumnDefaultConfigPair(folder);
			// The Searching kind is used for folders without a physical data object or belonging
			// to the search-folder account; a null folder, as passed when UseStaticColumnConfig is
			// set, always gives the Usual kind.
			return (folder != null && (!folder.HasPhysicalDataObject || folder.Account == Program.AccountManager.SearchFolderAccount)) ? pair.Searching : pair.Usual;
		}

		public ColumnConfig GetDefaultFolderColumnConfig(bool multiline, bool onlyVisibleByDefault)
		{
			// The behaviour's last parameter means all columns, so it is the inverse of
			// onlyVisibleByDefault: true asks only for the columns shown by default.
			return behaviourHandler.GetColumnConfig(GetFolderColumnDefaultConfig(UseStaticColumnConfig ? null : FolderColumns), multiline, !onlyVisibleByDefault);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnConfig ColumnConfig
		{
			// An explicitly set config wins; otherwise the config is built once from the defaults
			// merged with folderColumnConfig and cached until the FolderColumns setter or
			// ColumnDefaultConfigChanged replaces or clears it.
			get { return columnConfig ?? (columnConfig = defaultColumnConfig ?? new ColumnConfig(GetDefaultFolderColumnConfig(false, true), folderColumnConfig)); }
			set
			{
				// An explicit config detaches the list from the folder's saved settings; later
				// lazy rebuilds start from this value instead of the folder.
				folderColumnConfig = null;
				columnConfig = defaultColumnConfig = value;
				OnColumnConfigChanged();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColumnConfig ColumnConfigMultiline
		{
			// Same lazy rule as ColumnConfig, for the multiline pair of fields.
			get { return columnConfigMultiline ?? (columnConfigMultiline = defaultColumnConfigMultiline ?? new ColumnConfig(GetDefaultFolderColumnConfig(true, true), folderColumnConfigMultiline)); }
			set
			{
				folderColumnConfigMultiline = null;
				columnConfigMultiline = defaultColumnConfigMultiline = value;
				OnColumnConfigChanged();
			}
		}

		[Browsable(false)]
		public ColumnConfig CurrentColumnConfig => DataGrid.MultiLine ? ColumnConfigMultiline : ColumnConfig;

		protected virtual ColumnDefaultConfigPair GetActiveColumnDefaultConfigPair(Folder folder)
		{
			// Derived lists may pick a pair per folder; GetFolderColumnDefaultConfig then chooses
			// its Usual or Searching kind.
			return ColumnDefaultConfigPair;
		}

		public ControlDataGrid DataGrid => controlDataGrid;

		/// <summary>
		/// Gets or sets the data grid's accessible name.
		/// </summary>
		[Localizable(true), DefaultValue(null)]
		public string DataGridAccessibleName
		{
			get { return DataGrid.AccessibleName; }
			set { DataGrid.AccessibleName = value; }
		}

		/// <summary>
		/// Occurs when the control is loaded.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// The empty-list text stays hidden until the first view arrives, and columns are built
			// in check mode, which replaces the grid's columns only when they differ from the
			// config.
			base.OnLoad(e);
			if (!DesignMode)
			{
				hideNoItemsText();
				controller.RefreshColumns();
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only the Delete key is taken here, with Shift meaning delete permanently; returning
			// true keeps the key from reaching the grid.
			if (HandleShortcuts) // To support using this component in a console e.g. with Ctrl+C
			{
				var e = new KeyEventArgs(keyData);
				switch (e.KeyCode.Compat())
				{
					case Keys.Delete:
						Delete(e.Shift, false);
						return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		internal void RefreshColumns()
		{
			controller.RefreshColumns();
		}

		/// <summary>
		/// Deletes the selected items (the Delete key; Shift deletes permanently). The lists whose
		/// items can be deleted override it.
		/// </summary>
		public virtual void Delete(bool permanently, bool fromContextMenu, bool noConfirmation = false)
		{
		}

		/// <summary>
		/// Reloads settings.
		/// </summary>
		public void ReloadSettings()
		{
			// Behaviour caches are reloaded before SetMultiline, since UseCustomLayout may change
			// with the settings, and swipe options are re-read from program settings.
			if (behaviourHandler != null)
				behaviourHandler.ReloadSettings();
			controller.SetMultiline();
			DataGrid.FullLeftRowSwipeToPerformAction = Program.Settings.AllowLongLeftSwipe;
			DataGrid.FullRightRowSwipeToPerformAction = Program.Settings.AllowLongRightSwipe;
		}

		/// <summary>
		/// Reloads group info.
		/// </summary>
		public void RefreshGroups()
		{
			if (DataGrid.UseGroups && itemsView != null)
			{
				// Regrouping resets the grid's collection, so the first visible column, the
				// focused item and the expanded sub-item row are captured before the reset and
				// restored inside one update.
				var firstVisibleColumnIndex = controlDataGrid.FirstVisibleColumnIndex;
				object focusedItem = controlDataGrid.FocusedItem;
				// When focus sits on a row that is not a TBaseItem, the item whose sub-items are
				// expanded is refocused instead.
				if (!(focusedItem is TBaseItem))
					focusedItem = controlDataGrid.SubItemsExpandedItem;
				var subItemExpandedItem = controlDataGrid.SubItemsExpandedItem;
				controlDataGrid.BeginUpdate();
				DataGrid.ResetCollection<TBaseItem>();
				if (focusedItem != null)
				{
					controlDataGrid.FocusedItem = focusedItem;
					if (controlDataGrid.FocusedRow != -1)
						controlDataGrid.SelectedRows.Add(controlDataGrid.FocusedRow);
					controlDataGrid.EnsureVisible();
				}
				if (subItemExpandedItem != null)
					controlDataGrid.SubItemsExpandedItem = subItemExpandedItem;
				controlDataGrid.FirstVisibleColumnIndex = firstVisibleColumnIndex;
				controlDataGrid.EndUpdate();
			}
		}

		/// <summary>
		/// Sets folder asynchronously.
		/// </summary>
		/// <param name="folder">Folder.</param>
		public void SetFolderAsync(IViewProvider folder, FilterName filterName = null)
		{
			SetFolderInternal(folder, false, filterName);
		}

		/// <summary>
		/// Waits until <see cref="Folder"/> is set (result of the setter is asynchronous).
		/// </summary>
		/// <remarks>
		/// You must call this synchronous blocking method only <b>from the UI thread</b>!
		/// If using asynchronous setter <see cref="SetFolderAsync"/>, the result of
		/// the setter is asynchronous. There is certain time window when the new folder
		/// is being created (items for the provider are being created). So if this
		/// method is called from the UI thread, pump is workable, otherwise it blocks
		/// waiting for another thread!
		/// </remarks>
		public void WaitForSetFolderAsync()
		{
			// Blocks the caller until every queued worker has decremented asyncCreateViewCount;
			// each worker pulses the lock after its decrement, which wakes this loop to re-check
			// the count.
			lock (asyncCreateViewLock)
				while (asyncCreateViewCount > 0)
					Monitor.Wait(asyncCreateViewLock);
		}

		/// <summary>
		/// Begins data grid update - suppresses data source refresh (<see cref="ControlDataGrid.UpdateData"/>).
		/// </summary>
		public void BeginUpdate()
		{
			// Calls nest: only the outermost pair touches the grid, and count events raised inside
			// are deferred. Example: BeginUpdate, BeginUpdate, UpdateItemCount, EndUpdate,
			// EndUpdate raises ItemsCountChanged once, at the last EndUpdate.
			if (++updateCounter == 1)
			{
				controlDataGrid.BeginUpdate();
				delayedUpdateItemCount = false;
			}
		}

		/// <summary>
		/// Ends data grid update.
		/// </summary>
		public void EndUpdate()
		{
			if (--updateCounter == 0)
			{
				controlDataGrid.EndUpdate();
				if (delayedUpdateItemCount)
					UpdateItemCount();
			}
		}

		public void SelectFirst()
		{
			controlDataGrid.SelectFirst();
		}

		public void SelectLast()
		{
			controlDataGrid.SelectLast();
		}

		public void SelectAll()
		{
			controlDataGrid.SelectAll();
		}

		private BaseDataObject GetDataObject()
		{
			// Null when nothing is selected. The selected items and columns are copied now because
			// the HTML form is produced later, only when a reader asks for it.
			if (controlDataGrid.SelectedItems.Any())
			{
				List<object> boundItems = new List<object>(controlDataGrid.SelectedItems);
				var columns = new List<DataGridColumn>(controlDataGrid.Columns);
				var dataObject = GetSelectedItemsDataObject();
				// The copying thread's UI culture is captured and applied around the export, then
				// the thread's own culture is put back, so headers and values come out as they
				// looked when copied.
				var cultureInfo = Thread.CurrentThread.CurrentUICulture;
				dataObject.SetData((short)DataFormats.GetFormat(DataFormats.Html).Id, () =>
				{
					var threadCulture = Thread.CurrentThread.CurrentUICulture;
					try
					{
						Thread.CurrentThread.CurrentUICulture = cultureInfo;
						return BaseDataObject.BuildHtmlFragment(controlDataGrid.Export(boundItems.OfType<TBaseItem>().ToList(), columns, ControlDataGrid.ExportFormat.HTML, true));
					}
					finally
					{
						Thread.CurrentThread.CurrentUICulture = threadCulture;
					}
				});
				// The key is the folder's path or a per-folder GUID; UpdateDragDropEffect compares
				// it to refuse dropping items onto the list they came from.
				dataObject.SetData("DragAndDropKey", dragAndDropKey);
				return dataObject;
			}
			return null;
		}

		/// <summary>
		/// Gets data object containing selected items for the type, so it can be transfered.
		/// </summary>
		/// <returns>Data object with selected items.</returns>
		protected virtual BaseDataObject GetSelectedItemsDataObject()
		{
			// Derived lists can supply a different data object; the default asks the behaviour,
			// passing the selection as a list.
			return behaviourHandler.GetDataObject(SelectedItems.ToList());
		}

		/// <summary>
		/// Copies data to the data object and copies it to the system clipboard.
		/// </summary>
		private void CopyOrCutToClipboard(DragDropEffects effect)
		{
			// Nothing is put on the clipboard when nothing is selected, and a clipboard that
			// cannot be opened is ignored.
			var dataObject = GetDataObject();
			if (dataObject != null)
			{
				dataObject.PreferredDropEffect = effect;
				try
				{
					Clipboard.SetDataObject(dataObject.AsIDataObject());
				}
				catch (ExternalException) // clipboard access error (e.g. app already using clipboard)
				{
				}
			}
		}

		public void CopyToClipboard() => CopyOrCutToClipboard(DragDropEffects.Copy);

		private DragDropEffects PasteFromDataObject(IDataObject dataObject, DragDropEffects dropEffect)
		{
			try
			{
				// Pasting needs a writable FolderNew. Each data-object type tries the data in
				// turn, and the combined result keeps the latest non-None effect until a Move has
				// been recorded. Example: Mail gives Copy, then Contact gives Move, so the result
				// is Move; Mail gives Move, then Schedule gives Copy, so Move stays.
				if (FolderNew != null && !FolderNew.IsReadOnly)
				{
					var ok = DragDropEffects.None;
					var result = MailDataObject.PasteFromDataObject(ParentForm, dataObject, FolderNew, dropEffect);
					ok = result != DragDropEffects.None && ok != DragDropEffects.Move ? result : ok;
					result = ScheduleDataObject.PasteFromDataObject(ParentForm, dataObject, FolderNew, dropEffect);
					ok = result != DragDropEffects.None && ok != DragDropEffects.Move ? result : ok;
					result = ContactDataObject.PasteFromDataObject(ParentForm, dataObject, FolderNew, dropEffect);
					ok = result != DragDropEffects.None && ok != DragDropEffects.Move ? result : ok;
					result = NoteDataObject.PasteFromDataObject(dataObject, FolderNew, dropEffect);
					ok = result != DragDropEffects.None && ok != DragDropEffects.Move ? result : ok;
					result = MailAttachmentDataObject.PasteFromDataObject(ParentForm, dataObject, FolderNew, dropEffect);
					ok = result != DragDropEffects.None && ok != DragDropEffects.Move ? result : ok;
					return ok;
				}
			}
			catch (TargetInvocationException ex)
			{
				// Only an OperationException wrapped by reflection is shown to the user as a
				// warning; any other inner exception is rethrown.
				var operationException = ex.InnerException as OperationException;
				if (operationException != null)
					MessageBox.Show(ParentForm, operationException.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				else
					throw;
			}
			return DragDropEffects.None;
		}

		/// <summary>
		/// Pastes the contents of the clipboard if available.
		/// </summary>
		public void PasteFromClipboard()
		{
			bool clearClipboard = false;
			try
			{
				var result = BaseDataObject.GetClipboardDataObject(out var effect);
				// A Move result means cut items were pasted, so the clipboard is cleared
				// afterwards; a failure to clear is ignored.
				clearClipboard = PasteFromDataObject(result, effect) == DragDropEffects.Move;
			}
			catch (ExternalException) // clipboard access error (e.g. app already using clipboard)
			{
				MessageBox.Show(ParentForm, Resources.UI.Forms.PasteOperationFailed, Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (clearClipboard)
			{
				try
				{
					Clipboard.Clear();
				}
				catch (ExternalException) // clipboard access error (e.g. app already using clipboard)
				{
				}
			}
		}

		public void CutToClipboard() => CopyOrCutToClipboard(DragDropEffects.Move);

		public void ShowColumnsConfigForm()
		{
			// The editor gets the current config, the visible-by-default config and the full
			// default config, plus a lookup from column to header text. On OK, the same
			// CurrentColumnConfig instance is saved to the folder unless the static config is in
			// use.
			bool multiLine = DataGrid.MultiLine;
			Folder columnsFolder = UseStaticColumnConfig ? null : FolderColumns;
			using (var formEditColumns = new FormEditColumns(this.CurrentColumnConfig, GetDefaultFolderColumnConfig(multiLine, true), GetDefaultFolderColumnConfig(multiLine, false), c => behaviourHandler.CreateDataGridColumn(c.Name)?.Text ?? string.Empty))
			{
				if (formEditColumns.ShowDialog(this) == DialogResult.OK)
				{
					if (columnsFolder != null)
						this.CurrentColumnConfig.SaveToFolder(columnsFolder);
					// The focused item is kept for AfterCreatedView's same-folder branch to
					// refocus after the next rebuild.
					lastFocusedItem = DataGrid.FocusedItem as TBaseItem;
					controller.RefreshColumns();
				}
			}
		}

		protected override void columnsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowColumnsConfigForm();
		}

		protected override void Application_CultureChanged(object sender, EventArgs e)
		{
			// After a culture change the columns are rebuilt without the equality check, and the
			// existing view is re-sorted in place rather than rebuilt.
			base.Application_CultureChanged(sender, e);
			controller.RefreshColumns(false);
			if (itemsView != null)
				itemsView.Resort();
		}

		private void controller_FieldsChanging(object sender, EventArgs e)
		{
			controlDataGrid.Invalidate();
		}

		private void controller_SortFieldChanged(object sender, EventArgs e)
		{
			// Rebuilds the view only when one exists or is being created; see
			// refreshColumnConfigWithCheck.
			refreshColumnConfigWithCheck();
		}

		private void controller_SortFieldChanging(object sender, EventArgs e)
		{
			// Focus and horizontal scroll are saved before the sort changes so AfterCreatedView
			// can restore them after the rebuild.
			SaveFocusedExpandedItem();
		}

		private void controller_MultilineChanged(object sender, EventArgs e)
		{
			behaviourHandler.OnMultilineChanged();
		}

		protected virtual SortOrder GetDefaultSortOrder(string columnName)
		{
			// Derived lists override this to give a column its natural direction; SortOrder.None
			// in a config falls back to it.
			return SortOrder.Ascending;
		}

		protected SortField[] GetCurrentSortFields()
		{
			ColumnConfig config = this.CurrentColumnConfig;
			// Without a sort field from the behaviour for the primary column, the list sorts
			// ascending by "id". A primary order of None takes the column's default order, and
			// Descending reverses the field.
			SortField primary = behaviourHandler.GetSortField(config.PrimarySortColumn) ?? new SortField("id", SortField.SortOrder.Ascending);
			var sortOrder = config.PrimarySortOrder;
			if (sortOrder == SortOrder.None && config.PrimarySortColumn != null)
				sortOrder = GetDefaultSortOrder(config.PrimarySortColumn);
			if (sortOrder == SortOrder.Descending)
				primary = primary.ReverseDirection();

			// The secondary field follows the same order rules. It is dropped when it is null or
			// equals the primary one, so the result holds one or two fields; with no secondary
			// column only the primary field is returned.
			SortField secondary = behaviourHandler.GetSortField(config.SecondarySortColumn);
			sortOrder = config.SecondarySortOrder;
			if (sortOrder == SortOrder.None && config.SecondarySortColumn != null)
				sortOrder = GetDefaultSortOrder(config.SecondarySortColumn);
			if (sortOrder == SortOrder.Descending)
				secondary = secondary.ReverseDirection();

			if (secondary != null && !Equals(primary, secondary))
				return new[] { primary, secondary };
			return new[] { primary };
		}

		/// <summary>
		/// Sets folder.
		/// </summary>
		/// <param name="newFolder">Folder.</param>
		/// <param name="synchronous">Whether to set folder synchronously.</param>
		private void SetFolderInternal(IViewProvider newFolder, bool synchronous, FilterName filterName = null)
		{
			// Runs when the folder changes, or when the same folder reports a new ViewVersionId;
			// that second case is how Folder_ViewVersionIdChanged forces a rebuild for the current
			// folder. Otherwise nothing happens.
			if (folder != newFolder || (folder != null && !Equals(folder.ViewVersionId, viewVersionId)))
			{
				if (folder != null)
					folder.ViewVersionIdChanged -= Folder_ViewVersionIdChanged;
				try
				{
					// Restore state is reset on every rebuild that passes through here, and the
					// version id is recorded to compare against the next change.
					lastFirstVisibleColumn = -1;
					lastFocusedItem = default(TBaseItem);
					folder = newFolder;
					viewVersionId = folder?.ViewVersionId;
					if (folder != null)
						folder.ViewVersionIdChanged += Folder_ViewVersionIdChanged;
					// A provider that is not a Folder gets a fresh GUID each time, so drags
					// between two such lists are never mistaken for drags within one.
					dragAndDropKey = (newFolder as Folder)?.Path ?? Guid.NewGuid().ToString();
				}
				catch (Exception)
				{
					// If reading the new provider fails, the list falls back to having no folder
					// and no drag key.
					folder = null;
					viewVersionId = -1;
					dragAndDropKey = null;
				}
				// A disposed list stops after the fields are updated; no view is built.
				if (IsDisposed || Disposing)
					return;
				// Switching without a filter name clears the checks left from the previous filter
				// in the filter menu.
				if (appliedFilterName != null && filterName == null)
					ResetFilterContextChecked();
				if (DataGrid.InSelectMode)
					DataGrid.CancelSelectMode();
				appliedFilterName = filterName;
				// The synchronous path decrements creatingViewCount right away; the asynchronous
				// path decrements it in its UI callback, or when that callback finds the creation
				// cancelled.
				creatingViewCount++;
				BeforeCreateView();
				behaviourHandler.OnFolderChanged(this, EventArgs.Empty);
				// A null folder is always handled synchronously, since there is nothing to load,
				// and the behaviour is then told of the now empty selection.
				if (synchronous || newFolder == null)
				{
					CreateView();
					creatingViewCount--;
					AfterCreatedView();
					if (newFolder == null)
						behaviourHandler.OnSelect(this, EventArgs.Empty);
				}
				else
					AsyncCreateView();
			}
		}

		private void Folder_ViewVersionIdChanged(object sender, EventArgs e)
		{
			// The change is handled later on the UI thread and ignored if the list has moved to
			// another folder in between; the applied filter name is passed again so the filter
			// survives the rebuild.
			var folder = this.folder;
			this.SafeBeginInvoke(() =>
			{
				if (folder == this.folder)
					SetFolderInternal(this.folder, false, appliedFilterName);
			});
		}

		protected virtual void BeforeCreateView()
		{
			// Parked selection is dropped, pending grid edits are saved and the add-item row is
			// cleared before the old view goes away. Hiding the empty text first keeps an
			// empty-list message from flashing while the grid is unbound.
			selectedItemsAfterCreateView = null;
			currentItemAfterCreateView = default(TBaseItem);
			controlDataGrid.SaveChanges();
			controlDataGrid.ClearAddItemRow();
			hideNoItemsText();
			DestroyView();
		}

		protected virtual void AfterCreatedView()
		{
			// A view for a new folder raises FolderChanged and applies any parked current item or
			// selection; a rebuild for the same folder restores the saved column scroll and focus
			// instead.
			if (lastBaseFolder != folder)
			{
				// New folder was set.
				OnFolderChanged(new ViewProviderEventArgs(folder));
				// Recording the folder makes the next rebuild for it take the restore branch.
				lastBaseFolder = folder;
				// A parked current item wins over a parked selection; only one of them is applied.
				if (currentItemAfterCreateView != null)
					CurrentItem = currentItemAfterCreateView;
				else if (selectedItemsAfterCreateView != null)
					SetSelectedItemsAfterCreatedView();
			}
			else
			{
				// The current folder changed (maybe other folders' properties, columns, etc.),
				// so we have to restore as much as possible the previous state of the items list,
				// select again, focus again etc.
				if (lastFirstVisibleColumn >= 0)
				{
					// -1 marks that no first visible column was saved.
					controlDataGrid.FirstVisibleColumnIndex = lastFirstVisibleColumn;
					lastFirstVisibleColumn = -1;
				}
				if (lastFocusedItem != null)
				{
					// FocusedRow stays -1 when the saved item is no longer in the new view; then
					// nothing is selected, and the saved item is cleared either way.
					controlDataGrid.FocusedItem = lastFocusedItem;
					if (controlDataGrid.FocusedRow != -1)
						controlDataGrid.SelectedRows.Add(controlDataGrid.FocusedRow);
					controlDataGrid.EnsureVisible();
					lastFocusedItem = default(TBaseItem);
				}
				else if (CurrentItem == null && itemsView != null)
					SelectDefaultItem();
			}
			// Counts are reported after each rebuild, before the stashed empty-list text comes
			// back.
			UpdateItemCount();
			showNoItemsText();
		}

		protected virtual void SetSelectedItemsAfterCreatedView()
		{
			SelectedItems = selectedItemsAfterCreateView ?? Array.Empty<TBaseItem>();
		}

		protected virtual void OnFolderChanged(ViewProviderEventArgs args)
		{
			FolderChanged?.Invoke(this, args);
			// Subscribers to FolderChanged run first and may set CurrentItem; the default item is
			// chosen only if nothing is focused afterwards.
			if (folder != null && CurrentItem == null)
				SelectDefaultItem();
		}

		protected virtual void OnColumnConfigChanged()
		{
		}

		private void DestroyView()
		{
			// Any pending asynchronous build is cancelled. The grid is unbound before the view is
			// disposed, and the collection handler removed, so neither the grid nor this list
			// touches a disposed view.
			CancelAsyncCreateView();
			if (itemsView != null)
			{
				controlDataGrid.SetDataSource<object>(null, null);
				itemsView.CollectionChanged -= itemsView_CollectionChanged;
				itemsView.Dispose();
				itemsView = null;
			}
		}

		private void CreateView()
		{
			// The synchronous build rebuilds columns without the equality check and keeps an
			// existing view; only a missing view is created, with no cancellation.
			controller.RefreshColumns(false);
			if (itemsView == null)
			{
				if (folder != null)
				{
					var sortFields = GetCurrentSortFields();
					itemsView = behaviourHandler.CreateView(folder, this, CancellationToken.None, sortFields.ToArray());
					controlDataGrid.BindingFontSelectionProperty = behaviourHandler.GetFontSelectionBindingProperty();
					controlDataGrid.PinnedGroupAtEnd = behaviourHandler.IsPinnedGroupAtEnd(sortFields);
					// The applied filter name goes to the grid as text, or null when no filter is
					// applied.
					controlDataGrid.SetDataSource(itemsView, appliedFilterName?.ToString());
					itemsView.CollectionChanged += itemsView_CollectionChanged;
				}
				else
					controlDataGrid.SetDataSource<TBaseItem>(null, null);
				UpdateItemCount();
			}
		}

		private void AsyncCreateView()
		{
			// The caller's stack trace, folder, sort fields and cultures are captured on the
			// calling thread for the worker. A new token source replaces the field, which
			// CancelAsyncCreateView and the UI callback both read under the lock.
			var debugStackTrace = Environment.StackTrace;
			var newFolder = folder;
			lock (asyncCreateViewLock)
			{
				asyncCreateViewTokenSource = new CancellationTokenSource();
				var cancellationToken = asyncCreateViewTokenSource.Token;
				var sortFields = GetCurrentSortFields();
				var currentCulture = Thread.CurrentThread.CurrentCulture;
				var currentUiCulture = Thread.CurrentThread.CurrentUICulture;
				// The count rises only for a non-null folder because the matching decrement sits
				// in the finally block that runs only for a non-null folder.
				if (newFolder != null)
					asyncCreateViewCount++;
				ThreadPool.QueueUserWorkItem(state =>
					{
						// The worker adopts the caller's cultures so the view sorts and formats as
						// it would on the UI thread.
						Thread.CurrentThread.CurrentCulture = currentCulture;
						Thread.CurrentThread.CurrentUICulture = currentUiCulture;
						ICollectionView<TBaseItem> newItemsView = null;
						if (newFolder != null)
							try
							{
								// Returning here skips the UI callback; the finally block still
								// decrements asyncCreateViewCount and pulses waiters.
								if (cancellationToken.IsCancellationRequested)
									return;
								try { newItemsView = behaviourHandler.CreateView(newFolder, this, cancellationToken, sortFields.ToArray()); }
								// A view cancelled while it is made stops with OperationCanceledException; the
								// continuation below sees the cancellation.
								catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) { }
								catch (Exception ex)
								{
									// Context for diagnosing a failed build is attached before the
									// exception is rethrown on the worker thread.
									ex.Data.Add("AsyncCreateViewStackTrace", debugStackTrace);
									ex.Data.Add("asyncCreateViewCount", asyncCreateViewCount);
									ex.Data.Add("IsDisposed", IsDisposed);
									throw;
								}
							}
							finally
							{
								lock (asyncCreateViewLock)
								{
									asyncCreateViewCount--;
									// Pulse for WaitForSetFolderAsync: WaitForSetFolderAsync is used when
									// a view cannot return to use this asynchronous one (new delegate is
									// created on UI thread every time), and another BeginInvoke could be
									// enqueued after the actual one would be finished, so WaitForSetFolderAsync
									// would have no chance to stop waiting.
									Monitor.Pulse(asyncCreateViewLock);
								}
							}
						// The UI callback re-checks the token under the lock: a cancelled build
						// disposes the view it made and gives back its creatingViewCount, and
						// nothing is bound.
						lock (asyncCreateViewLock)
							this.SafeBeginInvoke(() =>
							{
								lock (asyncCreateViewLock)
								{
									if (cancellationToken.IsCancellationRequested)
									{
										newItemsView?.Dispose();
										creatingViewCount--;
										return;
									}
									// The token source is cleared only here, so
									// CancelAsyncCreateView finds nothing to cancel once the
									// result has been accepted.
									asyncCreateViewTokenSource = null;
								}
								controller.RefreshColumns(false);
								if (newItemsView != null)
								{
									// The new view replaces itemsView without disposing the old
									// one here; BeforeCreateView has already destroyed the old
									// view before the build started.
									itemsView = newItemsView;
									controlDataGrid.BindingFontSelectionProperty = behaviourHandler.GetFontSelectionBindingProperty();
									controlDataGrid.PinnedGroupAtEnd = behaviourHandler.IsPinnedGroupAtEnd(sortFields);
									controlDataGrid.SetDataSource(itemsView, appliedFilterName?.ToString());
									itemsView.CollectionChanged += itemsView_CollectionChanged;
								}
								else
									controlDataGrid.SetDataSource<TBaseItem>(null, null);
								// A new data source resets the horizontal scrollbar again; sort
								// changes switch this off just before the rebuild they trigger.
								controlDataGrid.ResetHorizontalScrollbarOnDataSourceChange = true;
								creatingViewCount--;
								// The waiting indicator is hidden and its timer stopped whether or
								// not the build produced a view.
								controlWaiting1.Visible = false;
								timerCreateView.Enabled = false;
								AfterCreatedView();
							});
					});
			}
			// The timer shows the waiting indicator only if the build is still pending when it
			// ticks, so a fast build shows no indicator.
			timerCreateView.Enabled = true;
		}

		private void CancelAsyncCreateView()
		{
			// Cancelling marks the captured token, which the worker and the UI callback both
			// check, and hides the waiting indicator.
			lock (asyncCreateViewLock)
			{
				if (asyncCreateViewTokenSource != null)
				{
					asyncCreateViewTokenSource.Cancel();
					timerCreateView.Enabled = false;
					controlWaiting1.Visible = false;
					asyncCreateViewTokenSource = null;
				}
			}
		}

		protected override void timerCreateView_Tick(object sender, EventArgs e)
		{
			// The indicator appears only while a build is still pending; the timer fires once per
			// build.
			lock (asyncCreateViewLock)
				if (asyncCreateViewTokenSource != null)
				{
					controlWaiting1.Visible = true;
					timerCreateView.Enabled = false;
				}
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<TBaseItem> e)
		{
			// Adds and removes change the count. An add that brings the view from empty to the
			// added items selects the default item. Example: an empty view receives 5 items in one
			// add, so Count 5 equals NewItems.Count 5 and a default item is chosen.
			if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
				UpdateItemCount();
			// A view made while its folder was still empty (the first sync) gets its default item
			// with its first items, as a folder switch gives it.
			if (e.Action == NotifyCollectionChangedAction.Add && CurrentItem == null && itemsView.Count == e.NewItems.Count)
				SelectDefaultItem();
			if (CollectionChanged != null)
				CollectionChanged(this, e);
		}

		private void itemsView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TBaseItem> e)
		{
			OnCollectionChanged(e);
		}

		protected void ResetMultiline()
		{
			controller.SetMultiline();
		}

		protected void SelectDefaultItem()
		{
			// Without a view or behaviour, or while disposing, there is nothing to select.
			if (itemsView == null || behaviourHandler == null || IsDisposed || Disposing)
				return;
			settingDefaultItem = true;
			// An empty view tells the behaviour of the empty selection right away; the rest then
			// finds no row to select.
			if (itemsView.Count == 0)
				behaviourHandler.OnSelect(this, EventArgs.Empty);
			// The item stored for this folder is refocused when the list restores the last
			// selected item.
			if (RestoreLastSelectedItem)
				controlDataGrid.FocusedItem = FolderColumnsLastItem;
			var sortFields = GetCurrentSortFields();
			if (controlDataGrid.FocusedItem != null)
			{
				// The focused item becomes the selection; the list first scrolls to the edge
				// default selection would use, then back to the focused row when
				// FolderColumnsEnsureVisible is set.
				controlDataGrid.SelectedItems = new[] { controlDataGrid.FocusedItem };
				if (sortFields.Length > 0 && behaviourHandler.ShouldSelectFirst(sortFields))
					controlDataGrid.EnsureVisibleRow(0);
				else
					controlDataGrid.EnsureVisibleRow(controlDataGrid.LastRow);
				if (FolderColumnsEnsureVisible)
					controlDataGrid.EnsureVisible();
			}
			else if (behaviourHandler.ShouldSelectRow())
			{
				// With nothing focused the behaviour decides whether a row is selected at all and
				// whether it is the first or the last, depending on the current sort.
				if (sortFields.Length > 0 && behaviourHandler.ShouldSelectFirst(sortFields))
					SelectFirst();
				else
					SelectLast();
			}
			settingDefaultItem = false;
		}

		/// <summary>
		/// <b>WARINING:</b> Do not use synchronous counting if <see cref="ItemsCountChanged"/> can be invoked asynchronously!
		/// </summary>
		/// <param name="unread"></param>
		/// <param name="total"></param>
		public virtual void GetItemsCount(out int unread, out int total)
		{
			// -1 means unread items are not counted here; derived lists override this to supply
			// them.
			unread = -1;
			total = (itemsView == null) ? 0 : itemsView.Count;
		}

		/// <summary>
		/// Invokes <see cref="ItemsCountChanged"/> event with counts returned by <see cref="GetItemsCount"/>.
		/// </summary>
		protected void UpdateItemCount()
		{
			// Inside a BeginUpdate block the event is deferred and raised by the outermost
			// EndUpdate.
			if (updateCounter == 0)
			{
				GetItemsCount(out var unread, out var total);
				OnItemsCountChanged(new ItemsCountChangedEventArgs(unread, total));
			}
			else
				delayedUpdateItemCount = true;
		}

		private void refreshColumnConfigWithCheck()
		{
			// Without a view the config is reloaded only while an asynchronous build is pending,
			// so a list without a folder does not start a pointless rebuild.
			if (itemsView != null)
				RefreshColumnConfig();
			else
			{
				lock (asyncCreateViewLock)
				{
					if (asyncCreateViewTokenSource != null)
						RefreshColumnConfig();
				}
			}
		}

		/// <summary>
		/// Saves the focused item and the first visible column to the members.
		/// </summary>
		protected virtual void SaveFocusedExpandedItem()
		{
			// AfterCreatedView's same-folder branch consumes these two values after the next
			// rebuild.
			lastFocusedItem = DataGrid.FocusedItem as TBaseItem;
			lastFirstVisibleColumn = DataGrid.FirstVisibleColumnIndex;
		}


		#region ItemBehaviour class
		/// <summary>
		/// Class used for deleting list view item operations according to its type (Mail, Note etc.)
		/// </summary>
		public abstract partial class ItemBehaviour : IDisposable
		{
			public readonly Color GridImageMiddleColor = Color.FromArgb(199, 199, 199);
			public readonly Color GridImageHeaderFallbackColor = Color.FromArgb(180, 180, 180);
			/// <summary>
			/// Measured widths of category strings, shared with CategoryPaintUtils; Scale clears it
			/// because widths depend on the DPI.
			/// </summary>
			protected Dictionary<string, int> cachedStringWidths = new Dictionary<string, int>();
			private System.Windows.Forms.Timer selectTimer;
			public const string CATEGORY_COLUMN_NAME = "Category";
			public const int CATEGORY_RIGHT_MARGIN = 7;
			protected Font categoryFont;
			protected controlItemListGeneric<TBaseItem> parentItemList;
			protected Pen foregroundPen;
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="parentControl">Parent control.</param>
			public ItemBehaviour(controlItemListGeneric<TBaseItem> parentControl)
			{
				// Every handler attached here is removed in Dispose, which the list calls from its
				// own Dispose.
				parentItemList = parentControl;
				parentControl.DataGrid.DrawCell += DataGrid_DrawCell;
				parentControl.DataGrid.CellNeedWidth += DataGrid_CellNeedWidth;
				parentControl.DataGrid.FontChanged += DataGrid_FontChanged;
				parentControl.DataGrid.ColumnNeedHighlightWord += DataGrid_ColumnNeedHighlightWord;
				parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;
				// The timer debounces selection changes; see OnSelect.
				selectTimer = new System.Windows.Forms.Timer();
				selectTimer.Tick += selectTimer_Tick;
				try
				{
					// The interval follows the keyboard repeat speed setting. Example: speed 31
					// gives 1000 / (33 × 0.5) ≈ 60 ms and speed 0 gives 1000 ms, so a held arrow
					// key settles before UpdateSelectedItem runs; 100 ms is used when the setting
					// is not available.
					selectTimer.Interval = (int)(1000m / ((decimal)(SystemInformation.KeyboardSpeed + 2) * 0.5m));
				}
				catch (NotImplementedException)
				{
					selectTimer.Interval = 100;
				}
			}

			#region Adding items methods
			/// <summary>
			/// Called on the UI thread without cancellation and on a worker thread with a token;
			/// the list itself is passed as the dispatcher for changes made later by the view.
			/// </summary>
			public abstract ICollectionView<TBaseItem> CreateView(IViewProvider viewProvider, IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields);
			/// <summary>
			/// Called with the config's primary and secondary column names; the list falls back to
			/// an "id" field when this returns null for the primary.
			/// </summary>
			public abstract SortField GetSortField(string columnName);
			#endregion

			#region Grid image/text methods
			public abstract Image GetCellImage(int rowIndex, DataGridColumn column, TBaseItem boundObject);

			#region font
			public abstract string GetFontSelectionBindingProperty();

			/// <summary>Meant for overriding.</summary>
			/// <param name="multiline">Whether to use multiline display (<see cref="ColumnConfigKind"/> pairs exist for single line and multiline).</param>
			/// <param name="all">Whether to display all columns or only default ones (hinted by its name).</param>
			/// <returns>The specified column configuration.</returns>
			public abstract ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all);

			public abstract DataGridColumn CreateDataGridColumn(string name);
			#endregion

			#endregion

			#region Get action methods
			public abstract BaseDataObject GetDataObject(IEnumerable<TBaseItem> items);
			#endregion

			#region Delete methods
			/// <summary>
			/// Used by the controller for the grid's add-item row: this supplies the blank item,
			/// and OnAddingNewItem stores it.
			/// </summary>
			public abstract object OnNeedItemToAdd();

			public abstract object OnAddingNewItem(object itemToAdd);

			#endregion

			#region Open methods
			public virtual void OnOpen(object sender, EventArgs e) { }
			#endregion

			#region On methods [bool]
			/// <summary>
			/// Defaults for SelectDefaultItem: select a row, and pick the first row rather than the
			/// last.
			/// </summary>
			public virtual bool ShouldSelectRow()
			{
				return true;
			}

			public virtual bool ShouldSelectFirst(SortField[] sortField)
			{
				return true;
			}

			public virtual bool IsPinnedGroupAtEnd(SortField[] sortFields)
			{
				return false;
			}
			#endregion

			#region On methods [void]
			public virtual void OnPreview(object sender, EventArgs e) { }

			public virtual void OnFolderChanged(object sender, EventArgs e) { }

			public virtual void OnKeyDown(object sender, KeyEventArgs e) { }

			public virtual void OnRefreshItems(object sender, NotifyCollectionChangedEventArgs<TBaseItem> e) { }
			#endregion

			public virtual bool UseCustomLayout => false;

			public virtual bool UseCompactCategories => false;

			public virtual void LayoutFields(ControlDataGrid controlDataGrid, DataGridRefreshMultilineContentPositionsEventArgs e)
			{
				// default
			}

			public virtual void LayoutSubitemFields(ControlDataGrid controlDataGrid, DataGridRefreshMultilineContentPositionsEventArgs e)
			{
				// default
			}

			public virtual void OnNeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
			{
				// default
			}

			public virtual void OnUseGroupsChanged(bool useGroups)
			{
				// default
			}

			public virtual void OnSetPropertyError(object sender, DataGridSetPropertyErrorHandlerEventArgs e)
			{
				// default
			}

			public virtual void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
			{
			}

			public virtual void SavingEditedValue(object sender, DataGridSavingEditedValueEventArgs e)
			{
			}

			public virtual void LoadingValueForEdit(object sender, DataGridLoadingValueForEditEventArgs e)
			{
			}

			public virtual void OnValueChanging(object sender, DataGridValueChangingEventArgs e)
			{
				// default
			}

			public virtual void OnValueChanged(object sender, DataGridValueChangedEventArgs e)
			{
				// default
			}

			/// <summary>
			/// Event triggered when row swipe should start
			/// </summary>
			/// <param name="sender">Sender.</param>
			/// <param name="e">Event arguments.</param>
			public virtual void RowSwipeStart(object sender, DataGridRowSwipeEventArgs e)
			{
				// Default - single ActionRow action for Delete operation
				if (e.SwipeDirection == ControlDataGrid.RowSwipeDirection.Left && e.BoundObject != null)
				{
					// The default swipe offers only Delete, and only for a left swipe on a row
					// with a bound object.
					SetSwipe(sender, e, RowSwipeAction.Delete);
				}
			}

			/// <summary>
			/// Row swipe action performed.
			/// </summary>
			/// <param name="sender">Event sender.</param>
			/// <param name="e">Event arguments.</param>
			public virtual void RowSwipeActionPerformed(object sender, DataGridRowSwipeActionEventArgs e)
			{
				// default - no action
			}

			/// <summary>
			/// Resets in-memory caches of the inner strings used by classes implementing this interface.
			/// This method should be overridden with care in inheriting classes for optimum results.
			/// </summary>
			public virtual void ReloadSettings()
			{
				// Default: nothing to do.
			}

			/// <summary>
			/// This method is called if the scale factor (DPI) of the parent form changes.
			/// The classes inheriting from this behavior should strive solving their
			/// in-memory caches of strings that are scale-dependent. THe DataGridView will
			/// scale the columns, but not any strings (such as <see cref="categoryFont"/>
			/// and <see cref="cachedStringWidths"/>). This will cause scaling the behaviour
			/// here.
			/// We reset <see cref="cachedStringWidths"/> here as the base behaviour,
			/// but all inheriting classes should define their own member variable caches
			/// and reset them in their <see cref="Scale"/> override.
			/// </summary>
			public virtual void Scale()
			{
				// The base cache is cleared here; derived behaviours clear their own
				// scale-dependent caches in their overrides.
				cachedStringWidths.Clear();
			}

			public virtual void OnMultilineChanged()
			{
			}

			public virtual void OnSelect(object sender, EventArgs e)
			{
				// With a folder, each selection change restarts the timer, so a burst of changes
				// ends in one UpdateSelectedItem call; without a folder it runs at once.
				if (parentItemList.Folder != null)
				{
					selectTimer.Stop();
					selectTimer.Start();
				}
				else
					UpdateSelectedItem();
			}

			private void selectTimer_Tick(object sender, EventArgs e)
			{
				selectTimer.Stop();
				UpdateSelectedItem();
			}

			protected virtual void UpdateSelectedItem()
			{
			}

			public virtual void OnThemeChanged()
			{
			}

			private void DataGrid_FontChanged(object sender, EventArgs e)
			{
				// Cleared so the next use creates the category font again from the list's current
				// font.
				categoryFont = null;
			}

			#region Categories
			private void DataGrid_CellNeedWidth(object sender, DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
			{
				// Only the category column is measured here; the available width loses the
				// column's scaled horizontal margin before the preferred width is computed.
				if (e.Column != null && e.Column.Name == CATEGORY_COLUMN_NAME)
				{
					var margin = e.Column.MultiLineContentPosition?.Margin ?? Padding.Empty;
					GetCategoriesPreferredWidth(e.Column, e.Graphics, e.DataObject, e.MaximumWidth - ScaleUtils.Scale(parentItemList, margin.Horizontal),
						out int preferredWidth, out _);
					e.PreferredWidth = preferredWidth;
				}
			}

			protected virtual void DataGrid_ColumnNeedHighlightWord(object sender, DataGridColumnNeedHighlightWordEventArgs e)
			{ }

			/// <summary>
			/// The values of every <typeparamref name="TQuery"/> in the list's highlight query, looked up through
			/// nested boolean queries; null when the query holds none.
			/// </summary>
			protected IEnumerable<string> GetValueFromSearchQuery<TQuery>() where TQuery : FieldQuery<string>
			{
				// Collects every value of the wanted query type from the list's highlight query.
				// Null rather than an empty list tells callers there is nothing to highlight.
				var values = new List<string>();
				collectSearchQueryValues<TQuery>(parentItemList.HighlightQuery, values);
				return values.Count > 0 ? values : null;
			}

			private static void collectSearchQueryValues<TQuery>(QueryCondition query, List<string> values) where TQuery : FieldQuery<string>
			{
				// A matching query with a non-empty value is collected; boolean queries are
				// searched through all their conditions. Example: a boolean of A:"x" and another
				// boolean of A:"y" and B:"z" gives "x" and "y" for A.
				if (query is TQuery fieldQuery && !string.IsNullOrEmpty(fieldQuery.Value))
					values.Add(fieldQuery.Value);
				else if (query is BooleanQuery booleanQuery)
					foreach (var condition in booleanQuery.Conditions)
						collectSearchQueryValues<TQuery>(condition, values);
			}

			public virtual string GetCellText(int rowIndex, DataGridColumn column, TBaseItem boundObject)
			{
				// Only the category column has text in the base behaviour; it shows the item's
				// category display names, and every other column gets an empty string.
				if ((column?.Name) == CATEGORY_COLUMN_NAME)
					if (boundObject is ICategorizableItem categorizableItem)
						return RenriVel.UI.Categories.CommonOperations.GetCategoryDisplayNames(categorizableItem, parentItemList.Folder);
				return string.Empty;
			}

			private void DataGrid_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
			{
				// The tooltip is shown only when the categories together are wider than the cell,
				// that is when some are cut off.
				if (e.Column != null && e.Column.Name == CATEGORY_COLUMN_NAME)
				{
					var categories = RenriVel.UI.Categories.CommonOperations.GetDisplayCategories((ICategorizableItem)e.BoundObject, parentItemList.Folder, true, false);
					if (categories.Count > 0)
					{
						// The category font is 90 % of the list font's size and is created lazily,
						// once per font.
						if (categoryFont == null)
							categoryFont = FontCache.CreateFont(parentItemList.Font.FontFamily, parentItemList.Font.SizeInPoints * 0.9f);
						if (CategoryPaintUtils.GetTotalCategoryWidth(categories, categoryFont, parentItemList.GetScaleFactor(), cachedStringWidths) > e.Bounds.Width)
							e.Action = CustomToolTipAction.Show;
						else
							e.Action = CustomToolTipAction.Ignore;
					}
				}
			}

			/// <summary>
			/// The full width is used when it fits, otherwise the compact width. Example: 120 px
			/// available minus 10 px of multiline margins leaves 110; full categories need 150, so
			/// compact is set and the compact width returned.
			/// </summary>
			protected virtual void GetCategoriesPreferredWidth(DataGridColumn column, System.Drawing.Graphics gr, object item, int availableSpace, out int preferredWidth, out bool compact)
			{
				var categories = RenriVel.UI.Categories.CommonOperations.GetDisplayCategories((ICategorizableItem)item, parentItemList.Folder, !column.IsSubItemColumn, column.IsSubItemColumn);
				if (categories.Count > 0)
				{
					if (!UseCompactCategories)
					{
						if (categoryFont == null)
							categoryFont = FontCache.CreateFont(parentItemList.Font.FontFamily, parentItemList.Font.SizeInPoints * 0.9f);

						var maxCategoryWidth = CategoryPaintUtils.GetTotalCategoryWidth(categories, categoryFont, parentItemList.GetScaleFactor(), cachedStringWidths);
						var width = availableSpace;
						if (parentItemList.DataGrid.MultiLine)
							width -= ScaleUtils.Scale(parentItemList, column.MultiLineContentPosition.Margin.Left + column.MultiLineContentPosition.Margin.Right);
						compact = width < maxCategoryWidth;
						if (!compact)
						{
							preferredWidth = maxCategoryWidth;
							return;
						}
					}
					compact = true;
					preferredWidth = CategoryPaintUtils.GetTotalCategoryCompactWidth(categories, parentItemList.GetScaleFactor());
					return;
				}
				// An item without displayed categories wants no width.
				compact = false;
				preferredWidth = 0;
			}

			public virtual void DataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
			{
				if (e.Column.Name == CATEGORY_COLUMN_NAME)
					DrawCategories(e, out _);
			}

			/// <summary>
			/// Draw the categories.
			/// </summary>
			/// <param name="e">Event args.</param>
			/// <param name="xPos">Horizontal position after the drawn categories.</param>
			protected virtual void DrawCategories(DrawDataGridCellEventArgs e, out int xPos)
			{
				// Categories fill the whole cell background before the bubbles are drawn.
				var categories = RenriVel.UI.Categories.CommonOperations.GetDisplayCategories((ICategorizableItem)e.BoundObject, parentItemList.Folder, !e.Column.IsSubItemColumn, e.Column.IsSubItemColumn);
				if (categories.Count > 0)
				{
					e.Handled = true;
					e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
					if (categoryFont == null)
						categoryFont = FontCache.CreateFont(parentItemList.Font.FontFamily, parentItemList.Font.SizeInPoints * 0.9f);

					// The pen is recreated only when the text colour changes, and the old one is
					// disposed.
					if (foregroundPen?.Color != e.TextColor)
					{
						foregroundPen?.Dispose();
						foregroundPen = new Pen(e.TextColor);
					}

					var bounds = e.ClientBounds;
					if (parentItemList.DataGrid.MultiLine)
					{
						if (e.Column.MultiLineContentPosition != null)
						{
							// Bottom-aligned categories take one bubble height at the bottom of
							// the cell. Vertically centred categories keep the top but
							// shrink to one bubble height.
							if ((e.Column.MultiLineContentPosition.TextFlags & TextFormatFlags.Bottom)
								== TextFormatFlags.Bottom)
							{
								bounds.Height = CategoryPaintUtils.GetCategoryBubbleHeight(categoryFont);
								// Moving Y down by the bubble height pins the single bubble row to
								// the cell's bottom edge.
								bounds.Y = bounds.Bottom - bounds.Height;
							}
							else if ((e.Column.MultiLineContentPosition.TextFlags & TextFormatFlags.VerticalCenter)
								!= 0)
							{
								bounds.Height = CategoryPaintUtils.GetCategoryBubbleHeight(categoryFont);
							}
						}
					}
					// xPos is the horizontal position just past the last drawn category, for
					// overrides that draw more after them.
					xPos = CategoryPaintUtils.DrawCategories(e.Graphics, bounds, categories, categoryFont, cachedStringWidths, parentItemList.GetScaleFactor(), foregroundPen, parentItemList, UseCompactCategories);
				}
				else
				{
					// Without categories, single-line mode draws the "none" text and handles the
					// cell; multiline mode leaves it unhandled.
					xPos = e.ClientBounds.X;
					if (!parentItemList.DataGrid.MultiLine)
					{
						e.Handled = true;
						e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
						TextRenderer.DrawText(e.Graphics, Resources.Categories.Categories_UI.SelectNone, e.Font, e.ClientBounds, e.TextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping);
					}
				}
			}
			#endregion
			public virtual void Dispose()
			{
				// Detaches everything the constructor attached and releases the timer and pen.
				parentItemList.DataGrid.DrawCell -= DataGrid_DrawCell;
				parentItemList.DataGrid.CellNeedWidth -= DataGrid_CellNeedWidth;
				parentItemList.DataGrid.FontChanged -= DataGrid_FontChanged;
				parentItemList.DataGrid.ColumnNeedHighlightWord -= DataGrid_ColumnNeedHighlightWord;
				parentItemList.DataGrid.CellNeedToolTip -= DataGrid_CellNeedToolTip;
				if (selectTimer != null)
				{
					selectTimer.Tick -= selectTimer_Tick;
					selectTimer?.Dispose();
				}
				foregroundPen?.Dispose();
				foregroundPen = null;
			}

			public virtual void AfterColumnsRefreshed()
			{
			}

			public virtual bool ShouldDisplaySortColumn(string column)
			{
				return true;
			}

			#region Row swipe
			/// <summary>
			/// Sets the swipe when it is triggered.
			/// Helper method that is usually called from <see cref="RowSwipeStart"/> event override.
			/// </summary>
			/// <param name="sender">Sender.</param>
			/// <param name="e">Data grid row swipe event arguments.</param>
			/// <param name="action">Swipe action.</param>
			/// <param name="value">Action value.</param>
			protected void SetSwipe(object sender, DataGridRowSwipeEventArgs e, RowSwipeAction action, object value = null)
			{
				// Swipe icons are 20×20 scaled to the sending control.
				Size imageSize = ScaleUtils.Scale(sender as Control, new Size(20, 20));

				// No parent form yet here, so ScaleFactor for image loader set fallback here
				if (action == RowSwipeAction.Delete)
				{
					e.BackColor = Color.FromArgb(255, 1, 60);
					e.BackColorHover = Color.FromArgb(255, 110, 94);
					e.Image = RenriVel.MultiResImageResources.Trash.GetSuitableImageForSize(imageSize).EnsureNotNull();
				}
				else
				{
					e.BackColor = Color.FromArgb(245, 166, 35);
					e.BackColorHover = Color.FromArgb(255, 110, 94);
					switch (action)
					{
						case RowSwipeAction.Flag:
							// For Flag, a true value picks the cross-flag image and anything else
							// the outline flag.
							e.Image = (true.Equals(value) ? RenriVel.MultiResImageResources.Flag2Cross.GetSuitableImageForSize(imageSize) : RenriVel.MultiResImageResources.FlagOutline.GetSuitableImageForSize(imageSize)).EnsureNotNull();
							break;
						case RowSwipeAction.MarkAsCompleted:
							e.Image = RenriVel.MultiResImageResources.Tick.GetSuitableImageForSize(imageSize).EnsureNotNull();
							break;
						case RowSwipeAction.Archive:
							e.Image = RenriVel.MultiResImageResources.Archive.GetSuitableImageForSize(imageSize).EnsureNotNull();
							break;
						case RowSwipeAction.MarkAsRead:
							e.Image = RenriVel.MultiResImageResources.Read.GetSuitableImageForSize(imageSize).EnsureNotNull();
							break;
						case RowSwipeAction.MarkAsUnread:
							e.Image = RenriVel.MultiResImageResources.Unread.GetSuitableImageForSize(imageSize).EnsureNotNull();
							break;
						case RowSwipeAction.MoveToJunk:
							e.Image = RenriVel.MultiResImageResources.Junk.GetSuitableImageForSize(imageSize).EnsureNotNull();
							break;
						case RowSwipeAction.Forward:
							e.Image = RenriVel.MultiResImageResources.Forward.GetSuitableImageForSize(imageSize).EnsureNotNull();
							break;
						case RowSwipeAction.Snooze:
							e.Image = RenriVel.MultiResImageResources.Snooze.GetSuitableImageForSize(imageSize).EnsureNotNull();
							break;
					}
				}
				// The chosen action travels with the swipe so the later performed event can tell
				// which action fired.
				e.ActionTag = action;
			}

			/// <inheritdoc cref="controlMailData.ItemBehaviour.GetSubItemsColumns"/>
			public virtual IEnumerable<DataGridColumn> GetSubItemsColumns(List<DataGridColumn> columns)
			{
				// The base behaviour has no sub-item columns.
				return Enumerable.Empty<DataGridColumn>();
			}
			#endregion
		}
		#endregion


		#region ListViewController class

		/// <summary>
		/// Used for controlling columns with either <see cref="ControlDataGrid"/> or <see cref="ListViewItem"/> lists on form.
		/// </summary>
		private class ListViewController
		{
			private readonly controlItemListGeneric<TBaseItem> itemList;
			/// <summary>
			/// Snapshot of the current config taken by RefreshColumns; the resize and reorder
			/// handlers edit this instance and save it to FolderColumns.
			/// </summary>
			private ColumnConfig columnConfig;
			private ColumnConfig defaultColumnConfig;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="itemList">List control.</param>
			public ListViewController(controlItemListGeneric<TBaseItem> itemList)
			{
				this.itemList = itemList;
				// Height of one text line in the grid font, used for multiline rows; measured
				// once, when the controller is created.
				this.itemList.controlDataGrid.MultilineLineHeight = TextRenderer.MeasureText(" ", itemList.controlDataGrid.Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.Left | TextFormatFlags.Top).Height;
				this.itemList.Resize += controller_Resize;
				this.itemList.controlDataGrid.ColumnReordered += controlDataGrid_ColumnReordered;
				this.itemList.controlDataGrid.ColumnResized += controlDataGrid_ColumnResized;
				this.itemList.controlDataGrid.SortChanged += controlDataGrid_SortChanged;
				this.itemList.controlDataGrid.SortChanging += controlDataGrid_SortChanging;
				this.itemList.controlDataGrid.NeedSortOrder += controlDataGrid_NeedSortOrder;
				this.itemList.controlDataGrid.NeedItemToAdd += controlDataGrid_NeedItemToAdd;
				this.itemList.controlDataGrid.AddingNewItem += controlDataGrid_AddingNewItem;
				this.itemList.controlDataGrid.ValueChanging += controlDataGrid_ValueChanging;
				this.itemList.controlDataGrid.ValueChanged += controlDataGrid_ValueChanged;
				SetMultiline();
			}

			/// <summary>
			/// Event handler for a value changing.
			/// </summary>
			/// <param name="sender">Sender.</param>
			/// <param name="e">Event data.</param>
			private void controlDataGrid_ValueChanging(object sender, DataGridValueChangingEventArgs e)
			{
				itemList.behaviourHandler?.OnValueChanging(this, e);
			}

			/// <summary>
			/// Event handler for a value changed event.
			/// </summary>
			/// <param name="sender">Sender.</param>
			/// <param name="e">Event data.</param>
			private void controlDataGrid_ValueChanged(object sender, DataGridValueChangedEventArgs e)
			{
				itemList.behaviourHandler?.OnValueChanged(this, e);
			}

			private void controlDataGrid_AddingNewItem(object sender, DataGridAddingNewItemEventArgs e)
			{
				try
				{
					// An OperationException from the behaviour is shown and the add marked failed;
					// with no behaviour the added item is null.
					e.AddedItem = itemList.behaviourHandler?.OnAddingNewItem(e.ItemToAdd);
				}
				catch (OperationException ex)
				{
					MessageBox.Show(itemList, string.Format(Resources.UI.Controls_base.AddItemFailedWithError, ex.Message), Resources.UI.Controls_base.TransferErrorOccurred, MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.FailedToAdd = true;
				}
			}

			private void controlDataGrid_NeedItemToAdd(object sender, DataGridNeedItemToAddEventArgs e)
			{
				e.Item = itemList.behaviourHandler?.OnNeedItemToAdd();
			}

			private void controlDataGrid_SortChanging(object sender, EventArgs e)
			{
				if (SortFieldChanging != null)
					SortFieldChanging(this, EventArgs.Empty);
			}

			private void controlDataGrid_SortChanged(object sender, DataGridSortChangedEventArgs e)
			{
				(sender as ControlDataGrid).ResetHorizontalScrollbarOnDataSourceChange = false;
				// A header click on a new column sets it as primary with its default order; a
				// click on the same column with a new direction changes only the order. Saving is
				// skipped while RefreshColumns itself applies the sort, because refreshingColumns
				// is set then.
				if (e.NewSortColumn != null)
				{
					if (e.NewSortColumn.Tag is ColumnItem columnItem)
					{
						if (sortColumn == null || sortColumn.Name != columnItem.Name)
						{
							sortColumn = columnItem;
							itemList.setSortOrder(sortColumn.Name, true, !refreshingColumns);
						}
						else if (sortOrder != e.NewSortOrder)
						{
							sortOrder = e.NewSortOrder;
							itemList.setSortOrder(e.NewSortOrder, true, !refreshingColumns);
						}
						// SortFieldChanged makes the list rebuild its view for the new sort.
						if (SortFieldChanged != null)
							SortFieldChanged(this, EventArgs.Empty);
					}
				}
			}

			private void controlDataGrid_NeedSortOrder(object sender, DataGridNeedSortOrderEventArgs e)
			{
				if (e.NewSortColumn != null)
				{
					// Clicking the fixed first column keeps the old sort; switching to another
					// column starts with the default config's primary order, or ascending without
					// one.
					if (Equals(e.NewSortColumn, FirstColumn))
					{
						e.NewSortColumn = e.OldSortColumn;
						e.NewSortOrder = e.OldSortOrder;
					}
					else if (!Equals(e.NewSortColumn, e.OldSortColumn))
					{
						if (defaultColumnConfig != null)
							e.NewSortOrder = defaultColumnConfig.PrimarySortOrder;
						else
							e.NewSortOrder = SortOrder.Ascending;
					}
				}
			}

			private void controlDataGrid_ColumnResized(object sender, DataGridColumnResizedEventArgs e)
			{
				// For each column tagged with a ColumnItem, the config entry of the same name gets
				// a new ColumnItem with the current width, which also becomes the column's tag.
				// Example: Subject resized from 200 to 260 replaces its entry; the whole config is
				// then saved to FolderColumns.
				foreach (DataGridColumn column in (sender as ControlDataGrid).Columns)
				{
					ColumnItem columnItem = column.Tag as ColumnItem;
					if (columnItem != null)
					{
						for (int i = 0; i < columnConfig.Columns.Length; i++)
						{
							if (columnConfig.Columns[i].Name == columnItem.Name && columnConfig.Columns[i].Width != column.Width)
							{
								column.Tag = columnConfig.Columns[i] = new ColumnItem(columnItem.Name, column.Width);
								break;
							}
						}
					}
				}
				if (itemList.FolderColumns != null)
					columnConfig.SaveToFolder(itemList.FolderColumns);
			}

			private void controlDataGrid_ColumnReordered(object sender, DataGridColumnReorderedEventArgs e)
			{
				// The fixed first column is moved back to index 0. Another column dropped at index
				// 0 while a fixed first column exists goes to index 1, or is appended when it is
				// the only other column.
				if (Equals(e.Column, FirstColumn))
				{
					itemList.controlDataGrid.BeginUpdate();
					itemList.controlDataGrid.Columns.Remove(FirstColumn);
					itemList.controlDataGrid.Columns.Insert(0, FirstColumn);
					itemList.controlDataGrid.EndUpdate();
				}
				else
				{
					if (FirstColumn != null && e.NewDisplayIndex == 0)
					{
						itemList.controlDataGrid.BeginUpdate();
						itemList.controlDataGrid.Columns.Remove(e.Column);
						if (itemList.controlDataGrid.Columns.Count > 1)
							itemList.controlDataGrid.Columns.Insert(1, e.Column);
						else
							itemList.controlDataGrid.Columns.Add(e.Column);
						itemList.controlDataGrid.EndUpdate();
					}
					if (e.NewDisplayIndex != e.OldDisplayIndex)
					{
						// The new order is read from the column tags; columns without a ColumnItem
						// tag are left out of the saved order.
						columnConfig.Columns = itemList.controlDataGrid.Columns.Select(c => c.Tag).OfType<ColumnItem>().ToArray();
						if (itemList.FolderColumns != null)
							columnConfig.SaveToFolder(itemList.FolderColumns);
					}
				}
				// Sub-item columns are recomputed from the new column order.
				itemList.controlDataGrid.SubItemsColumns.Clear();
				foreach (var column in itemList.behaviourHandler?.GetSubItemsColumns(itemList.controlDataGrid.Columns.ToList()) ?? Array.Empty<DataGridColumn>())
					itemList.controlDataGrid.SubItemsColumns.Add(column);
			}

			private void controller_Resize(object sender, EventArgs e)
			{
				try
				{
					// Resizing may switch the layout mode; ObjectDisposedException is swallowed
					// only while the application shuts down.
					SetMultiline();
				}
				catch (ObjectDisposedException) when (RenriVel.Common.UI.Marshalling.ShuttingDown)
				{ }
			}

			public void SetMultiline()
			{
				// Multiline follows the behaviour's UseCustomLayout. Only a change does work:
				// multiline forces resize-to-fit and full-row select, editing comes from
				// MultilineEditable or Editable, and the columns are rebuilt before
				// MultilineChanged fires.
				bool multiline = itemList.behaviourHandler?.UseCustomLayout ?? false;
				if (multiline != itemList.controlDataGrid.MultiLine)
				{
					itemList.controlDataGrid.MultiLine = multiline;
					itemList.controlDataGrid.AutomaticallyResizeColumnsToFit = multiline || itemList.resizeColumnsToFit;
					itemList.controlDataGrid.FullRowSelect = multiline || itemList.fullRowSelect;
					itemList.controlDataGrid.EditableMode = multiline ? (itemList.MultilineEditable ? ControlDataGrid.EditableModeType.All : ControlDataGrid.EditableModeType.EnabledButBlocked) : (itemList.Editable ? ControlDataGrid.EditableModeType.All : ControlDataGrid.EditableModeType.Nothing);
					RefreshColumns();
					if (MultilineChanged != null)
						MultilineChanged(this, EventArgs.Empty);
				}
			}

			public event EventHandler<EventArgs> SortFieldChanged;
			public event EventHandler<EventArgs> SortFieldChanging;
			public event EventHandler<EventArgs> FieldsChanging;
			public event EventHandler<EventArgs> MultilineChanged;

			public DataGridColumn FirstColumn
			{
				get { return firstColumn; }
				set
				{
					// A non-null column is inserted at index 0; setting null removes the current
					// one.
					if (!Equals(firstColumn, value))
					{
						if (value != null)
							itemList.controlDataGrid.Columns.Insert(0, value);
						else if (firstColumn != null)
							itemList.controlDataGrid.Columns.Remove(firstColumn);
						firstColumn = value;
					}
				}
			}

			public void RefreshColumns()
			{
				RefreshColumns(true);
			}

			public void RefreshColumns(bool checkMode)
			{
				// refreshingColumns stops controlDataGrid_SortChanged from saving the config while
				// SetSort below raises sort events.
				refreshingColumns = true;
				itemList.controlDataGrid.BeginUpdate();
				sortColumn = null;
				bool multiline = itemList.controlDataGrid.MultiLine;
				// With no folder both configs are null and the grid's columns are cleared.
				columnConfig = itemList.Folder == null ? null : itemList.CurrentColumnConfig;
				defaultColumnConfig = itemList.Folder == null ? null : itemList.GetDefaultFolderColumnConfig(multiline, false);
				if (FieldsChanging != null)
					FieldsChanging(this, EventArgs.Empty);
				if (columnConfig == null)
				{
					itemList.controlDataGrid.Columns.Clear();
				}
				else
				{
					DataGridColumn dataGridSortColumn = null;
					SortOrder dataGridSortOrder = 0;
					List<DataGridColumn> cols = new List<DataGridColumn>();
					foreach (ColumnItem c in columnConfig.Columns)
					{
						// Names the behaviour cannot turn into a column are skipped; widths come
						// from the config unless the column has a fixed width.
						var dgc = itemList.behaviourHandler?.CreateDataGridColumn(c.Name);
						if (dgc != null)
						{
							if (!dgc.UseFixedWidth)
								dgc.PreferredWidth = dgc.Width = c.Width;
							dgc.Tag = c;
							cols.Add(dgc);
							if (c.Name == columnConfig.PrimarySortColumn)
							{
								sortColumn = c;
								dataGridSortColumn = dgc;
								dataGridSortOrder = sortOrder = columnConfig.PrimarySortOrder;
							}
						}
					}
					// With no stored order the grid shows the column's default direction, matching
					// GetCurrentSortFields.
					if (dataGridSortOrder == default(SortOrder) && dataGridSortColumn !=
						null)
						dataGridSortOrder = itemList.GetDefaultSortOrder(dataGridSortColumn.Name);
					bool equal = false;

					// In check mode the columns are replaced only when count, column at each index
					// or sort differ, and also when neither side has a sort column; without check
					// mode they are always replaced.
					if (checkMode)
					{
						if (cols.Count != itemList.controlDataGrid.Columns.Count)
							equal = true;
						else
						{
							if (cols.Where((t, i) => !t.Equals(itemList.controlDataGrid.Columns[i])).Any())
								equal = true;

							if (dataGridSortColumn == null && itemList.DataGrid.SortColumn == null)
								equal = true;
							else if (!Equals(dataGridSortColumn, itemList.DataGrid.SortColumn) || dataGridSortOrder !=
								itemList.DataGrid.SortOrder)
								equal = true;
						}
					}
					else
						equal = true;

					if (equal)
					{
						itemList.controlDataGrid.Columns.Clear();
						foreach (DataGridColumn column in cols)
							itemList.controlDataGrid.Columns.Add(column);
						if (dataGridSortColumn != null)
							itemList.controlDataGrid.SetSort(dataGridSortColumn, dataGridSortOrder);
						else
							itemList.controlDataGrid.SortColumn = null;
						itemList.controlDataGrid.SubItemsColumns.Clear();
						foreach (var column in itemList.behaviourHandler?.GetSubItemsColumns(cols) ?? Array.Empty<DataGridColumn>())
							itemList.controlDataGrid.SubItemsColumns.Add(column);
					}
				}
				// The fixed first column is put back at index 0 if the rebuild removed it.
				if (FirstColumn != null && !itemList.controlDataGrid.Columns.Contains(FirstColumn))
					itemList.controlDataGrid.Columns.Insert(0, FirstColumn);
				if (columnConfig != null)
					itemList.behaviourHandler?.AfterColumnsRefreshed();
				// Multiline content positions are recomputed on every refresh, even when the
				// columns stayed the same.
				itemList.controlDataGrid.ForceMultilineContentPositionRefresh();
				itemList.controlDataGrid.EndUpdate();
				refreshingColumns = false;
			}

			/// <summary>
			/// The sort column and order last applied; repeated SortChanged events for the same
			/// state leave the config alone.
			/// </summary>
			private ColumnItem sortColumn;
			private SortOrder sortOrder;
			private DataGridColumn firstColumn;
			private bool refreshingColumns;
		}
		#endregion

		void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
		{
			this.SafeBeginInvoke(() =>
			{
				// Calls queued from the view run inside one BeginUpdate/EndUpdate, so the grid
				// refreshes and reports counts once per call; a call that throws still ends it.
				BeginUpdate();
				try { methodDelegate.DynamicInvoke(parameters); }
				finally { EndUpdate(); }
			});
		}

		bool IUIDispatcher.CheckAccess()
		{
			// True on the thread that owns the control, so the view can call directly instead of
			// dispatching.
			return !this.SafeInvokeRequired();
		}

		protected override void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// The behaviour gets the key first. If it does not handle it, Ctrl+Insert copies,
			// Shift+Insert pastes, Shift+Delete cuts, Enter opens and Space previews.
			behaviourHandler.OnKeyDown(this, e);
			if (!e.Handled)
            {
				switch (e.KeyCode)
				{
					case Keys.Insert when e.Modifiers == Keys.Control: CopyToClipboard(); break;
					case Keys.Insert when e.Modifiers == Keys.Shift: PasteFromClipboard(); break;
					case Keys.Delete when e.Modifiers == Keys.Shift: CutToClipboard(); break;
					case Keys.Return: behaviourHandler.OnOpen(sender, e); break;
					case Keys.Space: behaviourHandler.OnPreview(sender, e); break;
				};
            }
		}

		protected override void controlDataGrid_CellDoubleClicked(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
		{
			behaviourHandler.OnOpen(this, EventArgs.Empty);
		}

		protected override void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
		{
			// A drag starts only with a selection, and offers every effect plus Link.
			BaseDataObject dataObject = GetDataObject();
			if (dataObject != null)
				BaseDataObject.DoDragDrop(this, dataObject, DragDropEffects.All | DragDropEffects.Link);
		}

		protected override void controlDataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
			// Both field layouts come from the behaviour, for item rows and for sub-item rows.
			behaviourHandler.LayoutFields(controlDataGrid, e);
			behaviourHandler.LayoutSubitemFields(controlDataGrid, e);
		}

		protected override void controlDataGrid_NeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
		{
			behaviourHandler.OnNeedMasterDetailDataSource(this, e);
		}

		protected override void controlDataGrid_SetPropertyError(object sender, DataGridSetPropertyErrorHandlerEventArgs e)
		{
			behaviourHandler.OnSetPropertyError(this, e);
		}

		protected override void controlDataGrid_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
		{
			// Columns drawn with binding images get no tooltip. The "Folder" column shows the
			// folder path of the known item types, conversations through the shared helper; any
			// other column leaves the tooltip as the grid set it.
			if (e.Column.UseBindingImages)
			{
				e.Action = CustomToolTipAction.Ignore;
				return;
			}
			if (e.Column.Name == "Folder")
			{
				e.Action = CustomToolTipAction.Show;
				var mail = e.BoundObject as MailItem;
				if (mail != null)
				{
					e.Text = mail.Folder.DisplayPath;
					return;
				}
				var conversation = e.BoundObject as ConversationItem;
				if (conversation != null)
				{
					e.Text = GetFolderTextConversation(conversation, displayPath: true);
					return;
				}
				var eventItem = e.BoundObject as EventItem;
				if (eventItem != null)
				{
					e.Text = eventItem.Folder.DisplayPath;
					return;
				}
				var taskItem = e.BoundObject as TaskItem;
				if (taskItem != null)
				{
					e.Text = taskItem.Folder.DisplayPath;
					return;
				}
				var contactItem = e.BoundObject as ContactItem;
				if (contactItem != null)
				{
					e.Text = contactItem.Folder.DisplayPath;
					return;
				}
				var noteItem = e.BoundObject as NoteItem;
				if (noteItem != null)
				{
					e.Text = noteItem.Folder.DisplayPath;
					return;
				}
			}
		}

		public string GetFolderTextConversation(ConversationItem conversation, bool displayPath = false)
		{
			return RenriVel.UI.Mail.BaseCommonOperations.GetFolderTextConversation(conversation, Folder as Folder, displayPath);
		}

		protected override void controlDataGrid_NeedGroupKeys(object sender, DataGridNeedGroupKeysEventArgs e)
		{
			// Group keys come from the view's sort keys. Values are compared in ascending
			// direction even when the primary sort is descending, because a descending field is
			// reversed first.
			e.GroupKeys = new SortKeyToGroupKeyListAdaptor(itemsView.SortKeys, e.HasPinnedGroup);
			var sortField = GetCurrentSortFields().FirstOrDefault();
			if (sortField != null)
			{
				if (sortField.Sort == SortField.SortOrder.Descending)
					sortField = sortField.ReverseDirection();
				e.Comparison = (x, y) => sortField.CompareValues((IComparable)x, (IComparable)y);
			}
		}

		protected override void controlDataGrid_CreatingCustomEditControl(object sender, DataGridCellCreatingCustomEditControlEventArgs e)
		{
			// Only the Category column has a custom editor; editing any other column through this
			// path is cancelled.
			if (e.Column.Name != "Category")
			{
				e.Cancel = true;
				return;
			}

			var categoryEditor = new ComboBoxCategory
			{
				BorderStyle = BorderStyle.None,
				BackColor = controlDataGrid.BackColor,
				ForeColor = controlDataGrid.ForeColor,
				Padding = new Padding(2),
				AutoSize = false
			};
			// Each change in the category picker saves the grid's edit right away.
			categoryEditor.SelectionChanged += comboBoxCategory_SelectionChanged;
			categoryEditor.DataGrid.RowHeight = categoryEditor.DataGrid.RowHeight;
			e.EditControl = categoryEditor;
		}

		protected override void comboBoxCategory_SelectionChanged(object sender, EventArgs e)
		{
			DataGrid.SaveChanges();
		}

		protected override void controlDataGrid_CustomEditControlNeedValue(object sender, DataGridCellCustomEditControlNeedValueEventArgs e)
		{
			var comboBoxCategory = (ComboBoxCategory)e.EditControl;

			// The picker loads the edited item's categories and opens its list at once.
			comboBoxCategory.SetItemAsSource((ICategorizableItem)e.BoundObject.EnsureNotNull());
			comboBoxCategory.ForceDropDown();
		}

		protected override void controlDataGrid_SavingCustomEditControlValue(object sender, DataGridCellSavingCustomEditControlValueEventArgs e)
		{
			var comboBoxCategory = (ComboBoxCategory)e.EditControl;
			// The save counts as handled only when the categories actually changed.
			if (e.BoundObject is ICategorizableItem categorizableObj)
				e.Handled = UpdateCategories(categorizableObj, comboBoxCategory.AllSelectedItemsNotNull);
		}

		protected virtual bool UpdateCategories(ICategorizableItem categorizableItem, ICollection<string> selectedCategories)
		{
			bool updated;
			// Equal sets return false with no write. Otherwise the names are replaced between
			// BeginUpdate and EndUpdate when the item supports it, and any exception yields false.
			if (!categorizableItem.CategoryNames.SetEquals(selectedCategories))
			{
				try
				{
					(categorizableItem as RenriVel.Objects.IUpdatableObject)?.BeginUpdate();
					categorizableItem.CategoryNames.ReplaceWith(selectedCategories);
					(categorizableItem as RenriVel.Objects.IUpdatableObject)?.EndUpdate();
					updated = true;
				}
				catch
				{
					updated = false;
				}
			}
			else
				return false;
			return updated;
		}

		protected override void ControlDataGrid_NeedStringCompare(object sender, DataGridNeedStringCompare e)
		{
			// Only the common-length prefix of the two strings is compared. Example: "Apple"
			// against "Ap" compares "Ap" with "Ap" and gives 0; without a localization callback
			// the comparison ignores case.
			var sortField = GetCurrentSortFields().FirstOrDefault();
			var length = Math.Min(e.String1.Length, e.String2.Length);
			if (sortField != null && sortField.LocalizationCallback != null)
			{
				var str1 = sortField.LocalizationCallback(e.String1.Substring(0, length));
				var str2 = sortField.LocalizationCallback(e.String2.Substring(0, length));
				e.Result = str1.CompareTo(str2);
			}
			else
				e.Result = string.Compare(e.String1, 0, e.String2, 0, length, true);
		}

		protected override void contextMenu_ShowInGroups_Click(object sender, EventArgs e)
		{
			// The menu check drives the grid's grouping, and the behaviour is told the new state.
			menuItem_Context_ShowInGroups.Checked = !menuItem_Context_ShowInGroups.Checked;
			DataGrid.UseGroups = menuItem_Context_ShowInGroups.Checked;
			behaviourHandler.OnUseGroupsChanged(menuItem_Context_ShowInGroups.Checked);
		}

		protected override void menuColumns_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The menu is rebuilt each time it opens. The other-folders item shows only with
			// FolderColumns, the select item's text follows the grid's mode, and the sort submenu
			// and the filter submenu copied from FilterContextMenuStrip are refilled.
			menuItem_Context_ShowInGroups.Checked = DataGrid.UseGroups;
			menuItem_Context_ApplyColumnConfigurationOtherFolders.Visible = FolderColumns != null;
			if (controlDataGrid.CurrentOperation != ControlDataGrid.DataGridOperation.Selecting)
				menuItem_Context_Select.Text = Resources.UI.Controls_base.EnterSelectModeInDataGridHeaderContextMenu;
			else
				menuItem_Context_Select.Text = Resources.UI.Controls_base.ExitSelectModeInDataGridHeaderContextMenu;
			fillContextMenuWithColumns(menuItem_Context_Sort.DropDownItems, true);
			if (FilterContextMenuStrip != null)
			{
				menuItem_Context_Filter.Visible = true;
				menuItem_Context_Filter.DropDownItems.Clear();
				foreach (object item in FilterContextMenuStrip.Items)
				{
					if (item is ToolStripSelectCategory menuItem_Filter_Tag)
					{
						// The tag filter is rebuilt as a new item that reports changes to
						// OnMenuItem_Filter_Tag_CategoriesChanged and starts with the applied tag
						// filter's category preselected.
						var menuItem_Filter_Tag_New = new ToolStripSelectCategory
						{
							Text = menuItem_Filter_Tag.Text,
							ParentItemType = menuItem_Filter_Tag.ParentItemType,
							ImageList = menuItem_Filter_Tag.ImageList
						};
						menuItem_Filter_Tag_New.CategoriesChanged += (s, ea) => OnMenuItem_Filter_Tag_CategoriesChanged(menuItem_Filter_Tag_New, ea);
						var activeCategories = new List<string>();

						// If we got an existing filter name, append the category that's given by that filter to
						// the list of active categories displayed
						if (appliedFilterName != null && appliedFilterName.Type == FilterType.Tag)
						{
							activeCategories.Add(appliedFilterName.Name);
						}

						menuItem_Filter_Tag_New.SelectedCategoryNames = activeCategories;
						menuItem_Filter_Tag_New.Accounts = menuItem_Filter_Tag.Accounts;
						menuItem_Filter_Tag_New.RefreshSubmenu();
						menuItem_Context_Filter.DropDownItems.Add(menuItem_Filter_Tag_New);
					}
					else if (item is ToolStripSeparator)
						menuItem_Context_Filter.DropDownItems.Add(new ToolStripSeparator());
					else if (item is ToolStripMenuItemEx menuItem && !(item is ToolStripSelectCategory))
					{
						// A plain filter entry becomes a copy. Clicking it clears every check,
						// copies the checked state onto the original and clicks the original,
						// whose handler applies the filter.
						var menuItemParent = new ToolStripMenuItemEx(menuItem.Text.EnsureNotNull())
						{
							Enabled = menuItem.Enabled,
							ImageList = menuItem.ImageList,
							Checked = menuItem.Checked
						};
						var menuItemNew = menuItemParent;
						EventHandler onClickEntry;
						onClickEntry = (s, ea) =>
						{
							ResetFilterContextChecked();
							menuItem.Checked = menuItemNew.Checked;
							menuItem.PerformClick();
						};
						menuItemNew.Click += onClickEntry;
						menuItem_Context_Filter.DropDownItems.Add(menuItemNew);
					}
					// This is because is it possible to emit multiple ToolStripSeparator from
					// the method OnMenuItem_Filter_Tag_CategoriesChanged, which may occur between,
					// remove the ToolStripSeparator:
					if (menuItem_Context_Filter.DropDownItems[menuItem_Context_Filter.DropDownItems.Count - 1] is ToolStripSeparator separator)
						menuItem_Context_Filter.DropDownItems.Remove(separator);

				}
			}
			else
			{
				// Without a filter menu the submenu is hidden rather than left empty.
				menuItem_Context_Filter.Visible = false;
			}
		}

		/// <summary>
		/// On opening the filter menu, the tag filter lists the categories of the items of a view
		/// of the shown folder, created by <paramref name="createView"/> and disposed after reading.
		/// </summary>
		protected void OnMenuStripFilterContext_Opening(ContextMenuStrip menuStrip, ToolStripSelectCategory menuItem_Filter_Tag, Func<IViewProvider, CancellationToken, IEnumerable<ICategorizableItem>> createView)
		{
			// The folder is captured when the menu opens. Each read creates a view through
			// createView and ReadView disposes it when the enumeration ends or is abandoned; with
			// no folder the source is empty.
			var viewProvider = Folder;
			menuItem_Filter_Tag.SetSource(ct => viewProvider == null ? Array.Empty<ICategorizableItem>() : ReadView(createView(viewProvider, ct)));

			static IEnumerable<ICategorizableItem> ReadView(IEnumerable<ICategorizableItem> view)
			{
				using (view as IDisposable)
				{
					foreach (var item in view)
						yield return item;
				}
			}
		}

		protected void OnMenuItem_Filter_Tag_CategoriesChanged(ToolStripSelectCategory menuItem_Filter_Tag, EventArgs e)
		{
			// Other filter-menu checks are cleared, and the tag item is marked checked below.
			ResetFilterContextChecked();
			List<string> selectedCategories = menuItem_Filter_Tag.SelectedCategoryNames.ToList();

			// If the filter wasn't something that we actively changed through the fall down context
			// menu (such as if we entered the system through opening a filter), we need to handle
			// the possibility that the category that this filter refers to is actually the category
			// that was last checked in the submenu. In that case we need to add one more category
			// to the selected ones
			if (appliedFilterName != null
				&& appliedFilterName.Type == FilterType.Tag)
			{
				// The Tag of an applied tag filter holds its category names, set when the filter
				// was built below.
				if (appliedFilterName.Tag is IEnumerable<string> tag)
				{
					if (e is CategoryChangedEventArgs categoryEventArgs)
					{
						if (categoryEventArgs.InnerEvent is CategoryMenuItemClickedEventArgs categoryMenuItemEvent)
						{
							if (categoryMenuItemEvent.CloseDropDown) // A category was clicked
							{
								// After a category click, the categories of the applied filter are
								// removed from the selected ones.
								foreach (var cat in tag)
								{
									selectedCategories.Remove(cat);
								}
							}
						}
					}
				}
			}

			QueryCondition query;
			// No categories filters for untagged items, one uses a single category query, several
			// must all match. Example: "A" and "B" give MatchAll(A, B).
			if (selectedCategories.Count == 0)
				query = new NoCategoryQuery();
			else if (selectedCategories.Count == 1)
				query = new CategoryNameQuery(selectedCategories);
			else
			{
				var queries = selectedCategories.Select(t => new CategoryNameQuery(t)).ToArray();
				query = BooleanQuery.MatchAll(queries);
			}

			menuItem_Filter_Tag.Checked = true;

			// Names are turned into category items for their display names.
			var categories = Program.CategoryManager.GetCategories(selectedCategories);

			// The filter's name joins the display names with ", ", or uses the no-tag text; its
			// Tag keeps the raw names for the next change.
			ChangeFilter(new RenriVel.Storage.Filter.Filter(query, new FilterName(selectedCategories.Count > 0
				? string.Join(", ", categories.Select(ci => ci.DisplayName))
				: Resources.Storage.Application.Categories_base.NoTag, FilterType.Tag)
			{
				Tag = selectedCategories
			}));
		}

		protected override void controlDataGrid_MultilineContextMenuOpening(object sender, DataGridMultilineContextMenuOpeningEventArgs e)
		{
			// The multiline context menu holds only the sort entries.
			e.ContextMenu.Items.Clear();
			fillContextMenuWithColumns(e.ContextMenu.Items, true);
		}

		/// <summary>
		/// Fills the stated <see cref="ToolStripItemCollection"/> with <see cref="ToolStripMenuItemEx"/>:
		/// for sort order ascending, order descending, column sorting order.
		/// </summary>
		/// <param name="items">Menu items.</param>
		/// <param name="isPrimary">Whether is primary order menu.</param>
		protected void fillContextMenuWithColumns(ToolStripItemCollection items, bool isPrimary)
		{
			// Both orders are listed with the stored one checked (None falls back to the column
			// default), then the columns the behaviour allows in ContextMenuOrder with the current
			// sort column checked. The primary menu adds a secondary submenu filled the same way,
			// which does not nest further.
			items.Clear();
			List<ToolStripItem> newItems = new List<ToolStripItem>();

			// Add sort order menu options
			ColumnConfig config = CurrentColumnConfig;
			SortOrder sortOrder = (isPrimary ? config.PrimarySortOrder : config.SecondarySortOrder);
			if (sortOrder == SortOrder.None)
				sortOrder = GetDefaultSortOrder(isPrimary ? config.PrimarySortColumn : config.SecondarySortColumn);

			// The "Primary" suffix in the tag is what sortOrderItem_Click reads to decide which
			// order to reverse.
			ToolStripMenuItemEx item = new ToolStripMenuItemEx(Resources.UI.Controls_base.Ascending) { Tag = "sortAscending" + (isPrimary ? "Primary" : string.Empty), Checked = sortOrder == SortOrder.Ascending };
			item.Click += sortOrderItem_Click;
			newItems.Add(item);
			item = new ToolStripMenuItemEx(Resources.UI.Controls_base.Descending) { Tag = "sortDescending" + (isPrimary ? "Primary" : string.Empty), Checked = sortOrder == SortOrder.Descending };
			item.Click += sortOrderItem_Click;
			newItems.Add(item);

			// Add separator
			newItems.Add(new ToolStripSeparator());

			// Add columns
			foreach (var column in DataGrid.Columns.OrderBy(dgc => dgc.ContextMenuOrder))
			{
				if (behaviourHandler?.ShouldDisplaySortColumn(column.Name) != false)
				{
					item = new ToolStripMenuItemEx(column.Text) { Tag = column };
					if (isPrimary)
						item.Click += contextMenu_Sort_Click;
					else
						item.Click += contextMenu_SecondarySort_Click;
					if (column.Name == (isPrimary ? config.PrimarySortColumn : config.SecondarySortColumn))
						item.Checked = true;
					newItems.Add(item);
				}
			}

			// If primary - add secondary order options
			if (isPrimary)
			{
				newItems.Add(new ToolStripSeparator());
				var secondaryItems = new ToolStripMenuItemEx(Resources.UI.Controls_base.SecondarySort);
				newItems.Add(secondaryItems);
				fillContextMenuWithColumns(secondaryItems.DropDownItems, false);
			}

			items.AddRange(newItems.ToArray());
		}

		private void sortOrderItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			// Clicking the order that is already checked does nothing.
			if (!item.Checked)
			{
				bool primary = ((string)item.Tag.EnsureNotNull()).EndsWith("Primary");
				reverseSort(primary);
			}
		}

		/// <summary>
		/// Context menu sort click event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contextMenu_Sort_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			changeSort(item, true);
		}

		/// <summary>
		/// Context menu secondarySort click event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contextMenu_SecondarySort_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			changeSort(item, false);
		}

		/// <summary>
		/// Changes sort order by clicked menu item.
		/// </summary>
		/// <param name="item">Menu item.</param>
		/// <param name="primary">Whether is primary order menu.</param>
		private void changeSort(ToolStripMenuItem item, bool primary)
		{
			// Focus and horizontal scroll are saved first; the view is rebuilt only when a
			// different column was chosen.
			SaveFocusedExpandedItem();
			DataGrid.ResetHorizontalScrollbarOnDataSourceChange = false;
			string column = (item.Tag as DataGridColumn).EnsureNotNull().Name;
			bool needSave = false;
			ColumnConfig config = CurrentColumnConfig;
			if (primary)
			{
				if (column != config.PrimarySortColumn)
				{
					setSortOrder(column, true);
					needSave = true;
				}
			}
			else if (column != config.SecondarySortColumn)
			{
				setSortOrder(column, false);
				needSave = true;
			}
			if (needSave)
				refreshColumnConfigWithCheck();
		}

		/// <summary>
		/// Reverses sort order - changes from ascending to descendings and vice versa.
		/// </summary>
		/// <param name="primary">Whether is primary order menu.</param>
		private void reverseSort(bool primary)
		{
			// After the default fallback a None order is left as it is, but the config is still
			// refreshed.
			SaveFocusedExpandedItem();
			DataGrid.ResetHorizontalScrollbarOnDataSourceChange = false;
			ColumnConfig config = CurrentColumnConfig;
			SortOrder order = primary ? config.PrimarySortOrder : config.SecondarySortOrder;
			if (order == SortOrder.None)
				order = GetDefaultSortOrder(primary ? config.PrimarySortColumn : config.SecondarySortColumn);
			switch (order)
			{
				case SortOrder.None:
					break;
				case SortOrder.Ascending:
					order = SortOrder.Descending;
					setSortOrder(order, primary);
					break;
				default:
					order = SortOrder.Ascending;
					setSortOrder(order, primary);
					break;
			}
			refreshColumnConfigWithCheck();
		}

		/// <summary>
		/// Sets sort order to the current column config.
		/// </summary>
		/// <param name="order">Sort order.</param>
		/// <param name="primary">Whether is primary order menu.</param>
		/// <param name="save">Whether to save the column config to schema or not.</param>
		private void setSortOrder(SortOrder order, bool primary, bool save = true)
		{
			// The order is written to the current mode's config and, when that config's sort
			// column also exists in the other mode's config, to that one too; with save set both
			// are saved to FolderColumns.
			ColumnConfig config = CurrentColumnConfig;
			ColumnConfig other = (DataGrid.MultiLine ? ColumnConfig : ColumnConfigMultiline);
			if (primary)
				config.PrimarySortOrder = order;
			else
				config.SecondarySortOrder = order;
			if (save)
			{
				if (FolderColumns != null)
					config.SaveToFolder(FolderColumns);
			}
			if (other.Columns.Select(c => c.Name).Contains(primary ? config.PrimarySortColumn : config.SecondarySortColumn))
			{
				if (primary)
					other.PrimarySortOrder = order;
				else
					other.SecondarySortOrder = order;
				if (save)
				{
					if (FolderColumns != null)
						other.SaveToFolder(FolderColumns);
				}
			}
		}

		/// <summary>
		/// Sets sort column to the current column config.
		/// </summary>
		/// <param name="column">Column name.</param>
		/// <param name="primary">Whether is primary order menu.</param>
		/// <param name="save">Whether to save the column config to schema or not.</param>
		private void setSortOrder(string column, bool primary, bool save = true)
		{
			// Setting a column also resets its order to the column's default, in the current
			// config and in the other mode's config when that config has the column.
			ColumnConfig config = CurrentColumnConfig;
			ColumnConfig other = (DataGrid.MultiLine ? ColumnConfig : ColumnConfigMultiline);
			if (primary)
			{
				config.PrimarySortColumn = column;
				config.PrimarySortOrder = GetDefaultSortOrder(column);
			}
			else
			{
				config.SecondarySortColumn = column;
				config.SecondarySortOrder = GetDefaultSortOrder(column);
			}
			if (save)
			{
				if (FolderColumns != null)
					config.SaveToFolder(FolderColumns);
			}
			if (other.Columns.Select(c => c.Name).Contains(column))
			{
				if (primary)
				{
					other.PrimarySortColumn = column;
					other.PrimarySortOrder = GetDefaultSortOrder(column);
				}
				else
				{
					other.SecondarySortColumn = column;
					other.SecondarySortOrder = GetDefaultSortOrder(column);
				}
				if (save)
				{
					if (FolderColumns != null)
						other.SaveToFolder(FolderColumns);
				}
			}
		}

		protected override void customizeCurrentViewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			UISettingsManager.ShowSettings("ListsAppearance");
		}

		protected override void contextMenu_ApplyColumnConfigurationOtherFolders_Click(object sender, EventArgs e)
		{
			// The folder picker shows only folders of this list's item type.
			var itemType = GetItemTypeFromColumnConfig();
			using (var formSelectFolder = new RenriVel.UI.Forms.formSelectFolder(new RenriVel.UI.Forms.formSelectFolder.FormSelectFolderOptions()
				{
					FolderType = (FolderType)itemType,
					SpecialFoldersType = RenriVel.UI.Forms.formSelectFolder.SpecialFoldersType.None,
					Checkboxes = true,
					CheckSubfolders = true,
					DefaultTypeOnly = true,
					ShowArchive = true,
					ShowAccountNodes = true
				}))
			{
				if (formSelectFolder.ShowDialog(ParentForm) == DialogResult.OK)
				{
					var defaultConfig = GetFolderColumnDefaultConfig(FolderColumns);
					bool applyDifferentType = false;
					bool dontAsk = false;
					int count = 0;

					var checkedFolders = new List<Folder>(formSelectFolder.SelectedFolders);

					// Runs as a long operation and asks questions through SafeInvoke. A folder
					// with a different default kind is asked about unless "don't ask" was checked,
					// which fixes the answer for the rest.
					RenriVel.UI.Forms.FormLongOperation.InitOperation(Resources.UI.Controls_base.UpdatingColumnConfiguration, () =>
					{
						foreach (var checkedFolder in checkedFolders)
						{
							if ((checkedFolder.Type & (FolderType)itemType) != 0)
							{
								// Example: copying from an inbox-kind folder to a sent-kind folder
								// differs in default kind, so it asks; a second folder of the
								// inbox kind is applied without asking.
								bool apply = GetFolderColumnDefaultConfig(checkedFolder) == defaultConfig || applyDifferentType;
								if (!apply && !dontAsk)
								{
									this.SafeInvoke(() =>
									{
										var taskDialog = new TaskDialog()
										{
											WindowTitle = Resources.UI.Controls_base.DifferentFolderTypeFoundTitle,
											MainIcon = MessageBoxIcon.Question,
											MainInstruction = string.Format(
												Resources.UI.Controls_base.DifferentFolderTypeFoundInstruction,
												checkedFolder.DisplayName),
											Content = string.Format(Resources.UI.Controls_base.
																											DifferentFolderTypeFoundContent,
												checkedFolder.DisplayName, FolderColumns.DisplayName),
											CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
											VerificationFlagChecked = false,
											VerificationText = Resources.UI.Controls_base.
												DifferentFolderTypeFoundVerification,
											DefaultButton = (int)DialogResult.Yes
										};
										if (taskDialog.Show(ParentForm) == (int)DialogResult.Yes)
											apply = true;
										if (taskDialog.VerificationFlagChecked)
										{
											dontAsk = true;
											applyDifferentType = apply;
										}
									});
								}
								bool refreshIcons = false;
								if (apply)
								{
									UI.ColumnConfig.Copy(FolderColumns, checkedFolder, defaultConfig, GetFolderColumnDefaultConfig(checkedFolder), Program.Settings);
									// A folder tied to a category has its folder-tree node
									// appearance reset in every main form.
									if (checkedFolder.AssociatedCategoryName != null)
										refreshIcons = true;
									count++;
								}
								if (refreshIcons)
								{
									foreach (var form in UIUtils.FindMainForms())
									{
										if (form.GetActiveControlFolders() is controlFolders controlFolders)
											controlFolders.ResetCategoryNodesAppearance(false);
									}
								}
							}
						}
					});
					// The summary appears only if at least one folder was updated.
					if (count > 0)
						MessageBox.Show(ParentForm, String.Format(Resources.UI.Controls_base.UpdatingColumnConfigurationCompleteText, count), Resources.UI.Controls_base.UpdatingColumnConfigurationCompleteCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		private ItemType GetItemTypeFromColumnConfig()
		{
			// Maps the Usual kind to the item type used for the folder picker; any kind not listed
			// throws NotSupportedException.
			ColumnConfigKind kind = ColumnDefaultConfigPair.Usual;
			switch (kind)
			{
				case ColumnConfigKind.Mailbox:
				case ColumnConfigKind.MailboxMultiline:
				case ColumnConfigKind.Junk:
				case ColumnConfigKind.JunkMultiline:
				case ColumnConfigKind.Drafts:
				case ColumnConfigKind.DraftsMultiline:
				case ColumnConfigKind.Sent:
				case ColumnConfigKind.SentMultiline:
				case ColumnConfigKind.Trash:
				case ColumnConfigKind.TrashMultiline:
				case ColumnConfigKind.Archive:
				case ColumnConfigKind.ArchiveMultiline:
				case ColumnConfigKind.Searching:
				case ColumnConfigKind.SearchingMultiline:
				case ColumnConfigKind.Templates:
				case ColumnConfigKind.TemplatesMultiline:
				case ColumnConfigKind.NoSelect:
				case ColumnConfigKind.NoSelectMultiline:
					return ItemType.Mail;
				case ColumnConfigKind.AddressBook:
				case ColumnConfigKind.AddressBookMultiline:
					return ItemType.Contact;
				case ColumnConfigKind.Tasks:
				case ColumnConfigKind.TasksMultiline:
				case ColumnConfigKind.Notes:
				case ColumnConfigKind.NotesMultiline:
				case ColumnConfigKind.GAL:
				case ColumnConfigKind.GALMultiline:
					return ItemType.Task;
				case ColumnConfigKind.Calendar:
				case ColumnConfigKind.CalendarMultiline:
				case ColumnConfigKind.PublicCalendar:
				case ColumnConfigKind.PublicCalendarMultiline:
					return ItemType.Event;
				case ColumnConfigKind.Notifications:
				case ColumnConfigKind.NotificationsMultiline:
					return ItemType.Mail;
				case ColumnConfigKind.Conversation:
				case ColumnConfigKind.ConversationMultiline:
					return ItemType.Mail;
			}
			throw new NotSupportedException();
		}
		#region Drag and drop

		protected override void OnDragDrop(DragEventArgs e)
		{
			(e.Data as BaseDataObject)?.PreferredDropEffect = e.Effect;
			// After base handling the data is pasted only when the target accepted some effect.
			base.OnDragDrop(e);
			if (e.Effect != DragDropEffects.None)
			{
				PasteFromDataObject(e.Data, e.Effect);
			}
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			UpdateDragDropEffect(e);
			base.OnDragEnter(e);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			UpdateDragDropEffect(e);
			base.OnDragOver(e);
		}

		protected virtual void UpdateDragDropEffect(DragEventArgs e)
		{
			// Drops need a FolderNew, and drops from this same list are refused. Files and mail
			// attachments copy; other data moves when the item types fit the folder, or copies
			// with Ctrl held (KeyState bit 8).
			if (FolderNew != null)
			{
				if (Equals(e.Data.GetData("DragAndDropKey"), dragAndDropKey))
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				if (e.Data.GetDataPresent(DataFormats.FileDrop) || MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data.EnsureNotNull()))
				{
					e.Effect = DragDropEffects.Copy;
					return;
				}
				else
				{
					// The folder type's lowest bit is masked off before it is compared with the
					// data's item types.
					ItemType folderType = (ItemType)FolderNew.Type & (ItemType)~1;
					ItemType dataType = MailDataObject.GetCompatibleItemTypes(e.Data) | ScheduleDataObject.GetCompatibleItemTypes(e.Data) | ContactDataObject.GetCompatibleItemTypes(e.Data);
					if ((folderType & dataType) != 0)
					{
						e.Effect = ((e.KeyState & 8) != 0) ? DragDropEffects.Copy : DragDropEffects.Move;
						return;
					}
					else if ((folderType & ItemType.Mail) != 0 && (dataType & ItemType.IndexedAttachment) != 0)
					{
						// Indexed attachments are copied into mail folders even though they are
						// not mail items.
						e.Effect = DragDropEffects.Copy;
						return;
					}
					else
					{
						e.Effect = DragDropEffects.None;
						return;
					}
				}
			}
			e.Effect = DragDropEffects.None;
		}
		#endregion

		#region Export

		public void ExportWithGUI(RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat format, bool exportHeaders)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				string fileName = String.Empty;
				string filter = String.Empty;
				string defaultExtension = String.Empty;

				// Only CSV and HTML set a file name and filter; other formats open the dialog with
				// both empty.
				switch (format)
				{
					case ControlDataGrid.ExportFormat.CSV:
						fileName = "export";
						defaultExtension = "csv";
						filter = Resources.UI.Forms.CSVFile + " (*.csv)|*.csv";
						break;
					case ControlDataGrid.ExportFormat.HTML:
						fileName = "export";
						defaultExtension = "html";
						filter = Resources.UI.Forms.HTMLFile + " (*.html)|*.html";
						break;
				}

				saveFileDialog.FileName = fileName;
				saveFileDialog.Filter = filter;
				saveFileDialog.DefaultExt = defaultExtension;
				saveFileDialog.RestoreDirectory = true;
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						Cursor.Current = Cursors.WaitCursor;
						// The whole grid is exported and written as UTF-8; a SystemException
						// resets the cursor and is shown to the user.
						System.IO.File.WriteAllText(saveFileDialog.FileName, controlDataGrid.Export(format, exportHeaders), Encoding.UTF8);
						Cursor.Current = Cursors.Default;
					}
					catch (SystemException ex)
					{
						Cursor.Current = Cursors.Default;
						MessageBox.Show(ParentForm, string.Format(Resources.UI.Controls_base.ErrorOccurredWhenExportingTableData, ex.Message), Resources.UI.Controls_base.ExportError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Occurs when dropdown button is clicked.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		protected override void menuItem_Context_Select_Click(object sender, EventArgs e)
		{
			// The same menu item both enters and leaves the grid's select mode.
			if (controlDataGrid.CurrentOperation != ControlDataGrid.DataGridOperation.Selecting)
				controlDataGrid.EnterSelectMode();
			else
				controlDataGrid.CancelSelectMode();
		}

		#region Filters
		public void ChangeFilter(RenriVel.Storage.Filter.Filter filter)
		{
			// This only raises FilterChanged; applying or clearing the filter is left to
			// subscribers, and null means no filter.
			if (FilterChanged != null)
				FilterChanged(this, filter);
		}
		#endregion
	}
}
